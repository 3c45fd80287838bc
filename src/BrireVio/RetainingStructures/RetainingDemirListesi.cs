/*
 * Builds the bar schedule of a retaining wall from its reinforcement positions, using the TS 500
 * anchorage and lap rules quoted in the class remarks. Olustur reads the section geometry once
 * into a G record. It then turns each position into one or more DemirSatiri rows by element and
 * direction, adds starter, lap-confinement, tie and chair rows under fresh marks, and collects
 * notes and warnings. TumDuvar rescales that one-metre-strip list to the full wall over its
 * expansion-joint segments and swaps the closing note, so it needs a list whose last note came
 * from SonNot. PozlaraIsle feeds the schedule back into the positions as bar length and kg, and
 * TabloSirasi orders rows by mark number.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using QuadeLin.Ortak;

namespace BrireVio.RetainingStructures;

/// <summary>Dayanma yapısı donatı listesi motoru (TS 500).</summary>
/// <remarks>
/// Boylar dış ölçü esasıdır. 135° kanca kuyruğu 10Φ (en az 70 mm); 90° kanca kolu 12Φ.
/// ℓb = max(0,12·(f_yd/f_ctd)·Φ; 20Φ); f_ctd = 0,35·√fck/1,5, f_yd = fyk/1,15 (TS 500 Md. 9.1).
/// </remarks>
public static class RetainingDemirListesi
{
    /// <summary>Kanca kolu: 90° kanca 12Φ, 135° kanca 10Φ.</summary>
    public const double Kanca90CapKati = 12.0;
    /// <summary>
    /// Tail multiple for 135° hooks; Kanca135KuyrukM adds the 70 mm floor on top of it.
    /// </summary>
    public const double Kanca135CapKati = 10.0;
    /// <summary>135° kanca kuyruğu 10Φ — ama en az 70 mm.</summary>
    public static double Kanca135KuyrukM(double capMm) => Math.Max(Kanca135CapKati * capMm / 1000.0, 0.07);
    /// <summary>
    /// Mass per metre of a round bar from steel density 7850 kg/m³ and area πΦ²/4, with Φ in mm
    /// turned into m² by the 10⁶ divisor; Φ16 gives 7850·π·256/4/10⁶ ≈ 1.58 kg/m.
    /// </summary>
    public static double KgPerMetre(int capMm) => 7850.0 * Math.PI * capMm * capMm / 4.0 / 1_000_000.0;

    /// <summary>Kancalı kenetlenme indirimi (3/4) — TS 500 Md. 9.1.2.2.</summary>
    public const double KancaAzaltma = 0.75;
    /// <summary>Şaşırtmalı bindirmede kademeler arası uzaklık: 1,3·ℓ0.</summary>
    public const double KademeAraligiL0Kati = 1.3;
    /// <summary>Şaşırtmalı bindirmede aynı kesitte eklenen çubuk oranı (%).</summary>
    public const double SasirtmaOraniYuzde = 50.0;
    /// <summary>Bütün kesit çekmedeyken α1 = 1,8 (TS 500 Md. 9.2.5).</summary>
    public const double TumKesitCekmeAlfa1 = 1.8;

    /// <summary>Konum I üst çubuklarda ℓ0 × 1,40 (TS 500 Md. 9.2.5).</summary>
    public const double KonumICarpani     = 1.4;
    /// <summary>Çubuğun altındaki beton kalınlığı bu değeri aşarsa çubuk Konum I sayılır.</summary>
    public const double KonumIBetonM      = 0.3;
    /// <summary>Kancalı bindirme katsayısı.</summary>
    public const double KancaliBindirmeCarpani = 0.75;
    /// <summary>30 mm üzeri çap bindirmeyle eklenmez (manşonla eklenir).</summary>
    public const int BindirmeEnBuyukCapMm = 30;
    /// <summary>Basınç bağlantısı altı: ℓ0 ≥ 300 mm (TS 500 Md. 9.2.6).</summary>
    public const double BasincBindirmeEnAzM = 0.3;

    /// <summary>
    /// Element label of an extra lap-zone horizontal position; Olustur matches it by prefix to find
    /// bars that densify the transverse reinforcement along a stem lap.
    /// </summary>
    public const string BindirmeEkEleman = "BİNDİRME (GÖVDE)";
    /// <summary>
    /// Position code asking for the extra lap bars to sit midway between the existing stem
    /// horizontals rather than at their own even spacing.
    /// </summary>
    public const string BindirmeAraKod = "BINDIRME_ARA";
    public const string BindirmeBagimsizKod = "BINDIRME";

    /// <summary>
    /// Invariant culture for marks and count texts, so marks read the same on every locale and
    /// TabloSirasi can parse them back.
    /// </summary>
    private static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

    /// <summary>
    /// Design tensile strength in MPa; fck below 1e-9 is raised to 1e-9 so the root never sees a
    /// negative and Lb never divides by zero. fck = 25 gives 0.35·5/1.5 ≈ 1.167 MPa.
    /// </summary>
    public static double Fctd(double fck) => 0.35 * Math.Sqrt(Math.Max(1e-9, fck)) / 1.5;

    /// <summary>
    /// Design yield strength with material factor 1.15; fyk = 420 gives about 365.2 MPa.
    /// </summary>
    public static double Fyd(double fyk) => fyk / 1.15;

    /// <summary>
    /// Basic anchorage length in metres for a bar given in mm. Φ16 with fck 25 and fyk 420:
    /// 0.12·(365.2/1.167)·0.016 ≈ 0.601 m, which beats 20Φ = 0.32 m, so 0.601 m is returned.
    /// </summary>
    public static double Lb(int capMm, double fck, double fyk)
    {
        double capM = capMm / 1000.0;
        return Math.Max(0.12 * (Fyd(fyk) / Fctd(fck)) * capM, 20.0 * capM);
    }

    /// <summary>
    /// Lap factor 1 + 0.5·r from the share r of bars spliced at one section: 50 % gives 1.25, 100 %
    /// gives 1.5. A NaN share counts as 100 % and any share is clamped to 0–100 %, so the result
    /// stays within 1.0–1.5 unless whole-section tension forces 1.8.
    /// </summary>
    public static double Alfa1(double ayniKesitOraniYuzde, bool tumKesitCekme = false)
    {
        if (tumKesitCekme)
            return TumKesitCekmeAlfa1;
        double oran = Math.Clamp(double.IsNaN(ayniKesitOraniYuzde) ? 100.0 : ayniKesitOraniYuzde, 0.0, 100.0) / 100.0;
        return 1.0 + 0.5 * oran;
    }

    public static double L0(int capMm, double fck, double fyk, double ayniKesitOraniYuzde, bool konumI = false, bool tumKesitCekme = false, bool kancali = false)
        => Alfa1(ayniKesitOraniYuzde, tumKesitCekme) * Lb(capMm, fck, fyk) * (konumI ? KonumICarpani : 1.0) * (kancali ? KancaliBindirmeCarpani : 1.0);

    /// <summary>
    /// Compression lap: ℓb, but never under 300 mm, so a small bar whose ℓb is short still gets
    /// 0.30 m.
    /// </summary>
    public static double L0Basinc(int capMm, double fck, double fyk) => Math.Max(Lb(capMm, fck, fyk), BasincBindirmeEnAzM);

    /// <summary>
    /// True above Φ30; Olustur then warns that the starter-to-stem joint needs a coupler or weld
    /// instead of a lap.
    /// </summary>
    public static bool BindirmeYasak(int capMm) => capMm > BindirmeEnBuyukCapMm;

    /// <summary>
    /// Concrete below the bar is thickness minus cover minus one bar diameter; more than 0.30 m
    /// makes it Konum I. A 0.60 m slab with 0.05 m cover and Φ16 leaves 0.534 m and qualifies; a
    /// 0.35 m slab leaves 0.284 m and does not.
    /// </summary>
    public static bool KonumI(double elemanKalinligiM, double pasM, int capMm)
        => elemanKalinligiM - pasM - capMm / 1000.0 > KonumIBetonM + 1e-9;

    /// <summary>
    /// Checks the transverse bars along a lap of length l0M and returns the failed conditions as
    /// localized texts; an empty list means every condition holds. Zero diameter or spacing returns
    /// a single 'no transverse bars' entry at once, so the other checks never divide by a zero
    /// spacing.
    /// </summary>
    public static List<string> SargiEksikleri(int ekCapMm, double l0M, int sargiCapMm, double sargiAralikCm, double kesitHM)
    {
        var eksikler = new List<string>();
        if (sargiCapMm <= 0 || sargiAralikCm <= 1e-9)
        {
            eksikler.Add(OrtakDil.K("bindirme bölgesinde enine donatı yok"));
            return eksikler;
        }
        // Minimum tie diameter is the larger of 8 mm and a third of the spliced bar: 8 mm for Φ16,
        // about 10.7 mm for Φ32.
        double capEnAz = Math.Max(8.0, ekCapMm / 3.0);
        if (sargiCapMm + 1e-9 < capEnAz)
            eksikler.Add(OrtakDil.K("enine çap Φ{0} < max(Φ/3; Φ8) = {1:0.#} mm", sargiCapMm, capEnAz));
        double aralikM = sargiAralikCm / 100.0;
        // Ties inside the lap counted by whole spacings; 0.75 m at 15 cm gives floor(5.0) = 5,
        // which fails the six-tie rule. The 1e-9 keeps exact multiples such as 0.90/0.15 from
        // rounding down to 5.
        int adet = (int)Math.Floor(l0M / aralikM + 1e-9);
        if (adet < 6)
            eksikler.Add(OrtakDil.K("ℓ0 = {0:0} cm boyunca {1} adet < 6", l0M * 100.0, adet));
        // Spacing limit is h/4 capped at 20 cm; for a 0.40 m section it is 10 cm, so 15 cm ties
        // would also fail here.
        double aralikEnCok = Math.Min(0.2, kesitHM / 4.0);
        if (aralikM > aralikEnCok + 1e-9)
            eksikler.Add(OrtakDil.K("aralık {0:0.#} cm > min(h/4; 20 cm) = {1:0.#} cm", sargiAralikCm, aralikEnCok * 100.0));
        return eksikler;
    }

    /// <summary>
    /// Returns the heights of extra lap bars for every lap start in bolgeAlt, sorted upward.
    /// Heights above tavanY are dropped and heights within 1e-6 of one already listed are added
    /// once, so overlapping staggered stages share bars.
    /// </summary>
    public static List<double> BindirmeEkKotlari(IReadOnlyList<double> bolgeAlt, double l0M, double tavanY, double plakUstY, double aralikCm, bool araya)
    {
        var kotlar = new List<double>();
        void Ekle(double y)
        {
            if (y > tavanY - 1e-9)
                return;
            if (kotlar.Any(k => Math.Abs(k - y) < 1e-6))
                return;
            kotlar.Add(y);
        }

        // Spacing is held at 2 cm or more so a zero or tiny input cannot make the loops run
        // without end.
        double aralikM = Math.Max(0.02, aralikCm / 100.0);
        foreach (double alt in bolgeAlt)
        {
            if (araya)
            {
                // Between mode: existing horizontals sit at plakUstY + i·s, so extra bars take the
                // midpoints plakUstY + (i − 0.5)·s, keeping those from alt to alt + l0M. With s =
                // 0.20 m and a 0.75 m lap starting at the slab top this gives 0.10, 0.30, 0.50 and
                // 0.70 m.
                for (int i = 1; plakUstY + (i - 0.5) * aralikM <= alt + l0M + 1e-9; i++)
                {
                    double y = plakUstY + (i - 0.5) * aralikM;
                    if (y >= alt - 1e-9)
                        Ekle(y);
                }
            }
            else
            {
                // Own-spacing mode: enough bars to keep spacing within s, each at the centre of an
                // equal slice; 0.75 m at 0.20 m gives 4 bars at alt + 0.094, 0.281, 0.469 and
                // 0.656 m.
                int adet = (int)Math.Ceiling(l0M / aralikM - 1e-9);
                for (int i = 0; i < adet; i++)
                    Ekle(alt + l0M * (i + 0.5) / adet);
            }
        }
        kotlar.Sort();
        return kotlar;
    }

    /// <summary>
    /// Suggests lap-zone transverse bars as (diameter mm, spacing cm, whether the current ties
    /// already suffice). The spacing limit is the least of 20 cm, h/4 and ℓ0/6, rounded down to
    /// whole cm or, on request, to a multiple of 5 cm, and never under 5 cm; h = 0.40 m with ℓ0 =
    /// 0.90 m gives min(20, 10, 15) = 10 cm.
    /// </summary>
    public static (int, double, bool) BindirmeEkOnerisi(BindirmeBolgesi b, bool aralik5Kati = false)
    {
        double capEnAz = Math.Max(8.0, b.DuseyCapMm / 3.0);
        double aralikEnCok = Math.Min(Math.Min(20.0, b.KesitHM * 100.0 / 4.0), b.L0M * 100.0 / 6.0);
        double aralik = aralik5Kati ? Math.Floor(aralikEnCok / 5.0 + 1e-9) * 5.0 : Math.Floor(aralikEnCok + 1e-9);
        aralik = Math.Max(5.0, aralik);
        // Keeps the current ties when their diameter is large enough and the checks pass at half
        // their spacing, the same halving Olustur uses when extra bars go between the horizontals.
        if (b.SargiCapMm + 1e-9 >= capEnAz && b.SargiAralikCm > 1e-9
            && SargiEksikleri(b.DuseyCapMm, b.L0M, b.SargiCapMm, b.SargiAralikCm / 2.0, b.KesitHM).Count == 0)
            return (b.SargiCapMm, b.SargiAralikCm, true);
        // Otherwise the first stock diameter not below both the minimum and the current tie is
        // chosen; FirstOrDefault yields 0 when none qualifies, and that falls back to the largest,
        // 32 mm.
        int[] caplar = { 8, 10, 12, 14, 16, 18, 20, 22, 25, 28, 32 };
        int cap = caplar.FirstOrDefault(c => c + 1e-9 >= Math.Max(capEnAz, b.SargiCapMm));
        if (cap == 0)
            cap = caplar[caplar.Length - 1];
        return (cap, aralik, false);
    }

    /// <summary>
    /// Lap length for bars running along the wall, with its label: a fixed 40Φ when the setting
    /// asks for it, otherwise a 100 % tension lap (α1 = 1.5), times 1.4 in Konum I, labelled "1,5
    /// lb" or "2,1 lb" with a decimal comma.
    /// </summary>
    public static (double, string) YatayBindirme(RetainingWallAlternative wall, RetainingModuleSettings s, int capMm, bool konumI)
    {
        if (s.YatayBindirme40Fi)
            return (40.0 * capMm / 1000.0, "40Φ");
        var (fck, fyk) = Malzeme(wall, s);
        double katsayi = Alfa1(100.0) * (konumI ? KonumICarpani : 1.0);
        return (L0(capMm, fck, fyk, 100.0, konumI), FormattableString.Invariant($"{katsayi:0.##}").Replace('.', ',') + " lb");
    }

    public static bool YatayKonumI(RetainingWallAlternative wall, RetainingModuleSettings s, string eleman, string yuz, int capMm)
    {
        if (!Bas(yuz, "ÜST"))
            return false;
        double pas = Math.Clamp(s.MalzemeIle(wall).PasPayi, 0.02, 0.1);
        if (Bas(eleman, "TEMEL"))
            return KonumI(wall.WallType == RetainingWallType.ReinforcedConcrete ? wall.BaseThickness : wall.ConcreteBaseThickness, pas, capMm);
        return Bas(eleman, "YÜK AZALTMA") && KonumI(wall.ReliefSlabThickness, pas, capMm);
    }

    /// <summary>
    /// Short form with the standard 3/4 hook reduction and no confinement reduction; the confined
    /// requirement then equals the hooked one, so only DuzYeter, KancaGerekli or Yetersiz can come
    /// out.
    /// </summary>
    public static (FilizKarari, double) KenetlenmeKarari(double mevcutM, int capMm, double fck, double fyk)
    {
        KenetlenmeSonucu sonuc = KenetlenmeDegerlendir(mevcutM, capMm, fck, fyk, KancaAzaltma, 1.0);
        return (sonuc.Karar, sonuc.KancaliGerekenM);
    }

    /// <summary>
    /// Grades an available straight length against three falling thresholds: ℓb, hooked k·ℓb and
    /// hooked-and-confined k·c·ℓb, the last two never under 20Φ. NaN or non-positive reductions
    /// take 0.75 and 1.0 and are clamped to 0.5–1.0 and 0.7–1.0. Φ16, ℓb 0.601 m, k 0.75, c 0.8:
    /// hooked 0.451 m, confined 0.361 m, so 0.40 m available gives KancaSarimGerekli.
    /// </summary>
    public static KenetlenmeSonucu KenetlenmeDegerlendir(double mevcutM, int capMm, double fck, double fyk, double kancaInd, double sarimInd)
    {
        double lb = Lb(capMm, fck, fyk);
        double enAz = 20.0 * capMm / 1000.0;
        double kanca = Math.Clamp(double.IsNaN(kancaInd) || kancaInd <= 0.0 ? KancaAzaltma : kancaInd, 0.5, 1.0);
        double sarim = Math.Clamp(double.IsNaN(sarimInd) || sarimInd <= 0.0 ? 1.0 : sarimInd, 0.7, 1.0);
        double kancaliGereken = Math.Max(enAz, kanca * lb);
        double kancaSarimGereken = Math.Max(enAz, kanca * sarim * lb);
        // Negative lengths count as zero, which keeps the shortfall at most 100 %.
        double mevcut = Math.Max(0.0, mevcutM);
        if (mevcut + 1e-9 >= lb)
            return new KenetlenmeSonucu(FilizKarari.DuzYeter, lb, kancaliGereken, kancaSarimGereken, 0.0);
        if (mevcut + 1e-9 >= kancaliGereken)
            return new KenetlenmeSonucu(FilizKarari.KancaGerekli, lb, kancaliGereken, kancaSarimGereken, 0.0);
        if (mevcut + 1e-9 >= kancaSarimGereken)
            return new KenetlenmeSonucu(FilizKarari.KancaSarimGerekli, lb, kancaliGereken, kancaSarimGereken, 0.0);
        // Shortfall is measured against the most reduced requirement; with 0.30 m available in the
        // example it is (0.361 − 0.30)/0.361 ≈ 17 %.
        double eksikYuzde = 100.0 * (kancaSarimGereken - mevcut) / Math.Max(1e-9, kancaSarimGereken);
        return new KenetlenmeSonucu(FilizKarari.Yetersiz, lb, kancaliGereken, kancaSarimGereken, eksikYuzde);
    }

    /// <summary>
    /// Hook and confinement reductions from the settings with the same defaults and clamps as
    /// KenetlenmeDegerlendir, so texts quote the values the check used.
    /// </summary>
    public static (double, double) Indirimler(RetainingModuleSettings s)
        => (Math.Clamp(s.KancaIndirimi <= 0.0 || double.IsNaN(s.KancaIndirimi) ? KancaAzaltma : s.KancaIndirimi, 0.5, 1.0),
            Math.Clamp(s.SarimIndirimi <= 0.0 || double.IsNaN(s.SarimIndirimi) ? 1.0 : s.SarimIndirimi, 0.7, 1.0));

    /// <summary>
    /// One-line verdict per anchorage grade; the default arm covers Yetersiz.
    /// </summary>
    public static string FilizHukmuKisa(FilizKarari k) => k switch
    {
        FilizKarari.DuzYeter => OrtakDil.Sec("düz yeter (kanca konstrüktif)", "straight length sufficient (hook constructional)"),
        FilizKarari.KancaGerekli => OrtakDil.Sec("kancayla sağlandı", "satisfied with hook"),
        FilizKarari.KancaSarimGerekli => OrtakDil.Sec("kanca + sarım indirimiyle sağlandı", "satisfied with hook + confinement reduction"),
        _ => OrtakDil.Sec("kancayla da kısa", "short even with hook"),
    };

    /// <summary>
    /// Full starter-bar explanation in the UI language: single-piece bars get their own sentence,
    /// others the available depth, the three requirements and the verdict. Lengths here use the
    /// current culture, unlike the invariant texts in rows.
    /// </summary>
    public static string FilizHukmu(FilizBilgisi f)
    {
        string yuz = OrtakDil.Sec(f.Yuz == "ARKA" ? "arka" : "ön", f.Yuz == "ARKA" ? "rear" : "front");
        string Boy3(double v) => v.ToString("0.###", CultureInfo.CurrentCulture);
        string Boy2(double v) => v.ToString("0.##", CultureInfo.CurrentCulture);

        if (f.TekParca)
            return OrtakDil.Sec(
                $"Gövde {yuz} yüz Φ{f.CapMm}: gövde bindirmeye yetecek kadar uzun değil — çubuk temelden tepeye tek parça (filiz kenetlenmesi aranmaz).",
                $"Stem {yuz} face Φ{f.CapMm}: stem too short for a lap — single bar from footing to top (no starter anchorage check).");

        string giris = OrtakDil.Sec(
            $"Gövde {yuz} yüz filizi Φ{f.CapMm}: mevcut düşey boy {Boy3(f.MevcutM)} m; ℓb = {Boy3(f.LbM)} m, kancalı {Boy2(f.KancaInd)}·ℓb = {Boy3(f.KancaliGerekenM)} m, kanca + sarım {Boy2(f.KancaInd)}·{Boy2(f.SarimInd)}·ℓb = {Boy3(f.KancaSarimGerekenM)} m (≥ 20Φ) → ",
            $"Stem {yuz} face starter bar Φ{f.CapMm}: available vertical length {Boy3(f.MevcutM)} m; ℓb = {Boy3(f.LbM)} m, hooked {Boy2(f.KancaInd)}·ℓb = {Boy3(f.KancaliGerekenM)} m, hook + confinement {Boy2(f.KancaInd)}·{Boy2(f.SarimInd)}·ℓb = {Boy3(f.KancaSarimGerekenM)} m (≥ 20Φ) → ");
        string hukum = f.Karar switch
        {
            FilizKarari.DuzYeter => OrtakDil.Sec("DÜZ KENETLENME YETER (kanca konstrüktif).", "STRAIGHT ANCHORAGE SUFFICIENT (hook constructional)."),
            FilizKarari.KancaGerekli => OrtakDil.Sec("KANCAYLA SAĞLANDI (TS 500 Md. 9.1.2.2).", "SATISFIED WITH HOOK (TS 500 Cl. 9.1.2.2)."),
            FilizKarari.KancaSarimGerekli => OrtakDil.Sec(
                "KANCA + SARIM İNDİRİMİYLE SAĞLANDI (kanca bölgesi plak alt hasırıyla sarılı; sarım indirimi TS 500'de yok — Ayarlar › Betonarme).",
                "SATISFIED WITH HOOK + CONFINEMENT REDUCTION (hook zone enclosed by the footing bottom mesh; confinement reduction not in TS 500 — Settings › Reinforced concrete)."),
            _ => OrtakDil.Sec(
                $"KANCAYLA DA KISA: %{f.EksikYuzde:0} eksik — plak (temel) kalınlığını artırın (donatı çapı küçültülmez).",
                $"SHORT EVEN WITH HOOK: {f.EksikYuzde:0}% short — increase the footing thickness (bar diameter is not reduced)."),
        };
        return giris + hukum;
    }

    /// <summary>
    /// Concrete and steel strengths from this wall's material settings, each held at 1 MPa or more
    /// so later ratios stay finite.
    /// </summary>
    public static (double, double) Malzeme(RetainingWallAlternative wall, RetainingModuleSettings s)
    {
        RetainingModuleSettings malzeme = s.MalzemeIle(wall);
        return (Math.Max(1.0, malzeme.Fck), Math.Max(1.0, malzeme.Fyk));
    }

    /// <summary>
    /// Validates tie input: returns a message when the count per m² lies outside 2–6 or the
    /// diameter outside 8–32 mm, NaN included, and null when both are allowed. The tiny tolerances
    /// let values a hair off 2, 6, 8 or 32 pass.
    /// </summary>
    public static string CirozGirdiHatasi(double adetM2, double capMm)
    {
        if (double.IsNaN(adetM2) || adetM2 < 1.999999999 || adetM2 > 6.000000001)
            return OrtakDil.K("Çiroz adedi {0:0.##} adet/m² izinli aralığın dışında (2–6 adet/m²). Kayıt yapılmadı.", adetM2);
        if (double.IsNaN(capMm) || capMm < 7.999999999 || capMm > 32.000000001)
            return OrtakDil.K("Çiroz çapı Φ{0:0} izinli değil (en az Φ8). Kayıt yapılmadı.", capMm);
        return null;
    }

    /// <summary>
    /// Collects the section dimensions Olustur needs into one G record. The footing underside is
    /// the bounding minimum raised by the key depth when a key hangs below. Thickness, toe and stem
    /// come from RC fields or from the stone wall's concrete-base fields; a stone wall's stem is
    /// the base width less both extensions and is prismatic. Heel is the width left after toe and
    /// stem, and stem height runs from slab top to wall top.
    /// </summary>
    private static G Geometri(RetainingWallAlternative wall, RetainingModuleSettings s)
    {
        var (minX, maxX, minY, _) = RetainingGeometry.WallBounds(wall);
        bool rc = wall.WallType == RetainingWallType.ReinforcedConcrete;
        var g = new G
        {
            Rc = rc,
            TasPlak = wall.WallType == RetainingWallType.Stone && wall.HasConcreteBase,
            Pas = Math.Clamp(s.MalzemeIle(wall).PasPayi, 0.02, 0.1),
            TabanY = minY + (wall.HasBaseKey ? wall.BaseKeyDepth : 0.0),
            MinY = minY,
            MinX = minX,
            MaxX = maxX,
            Top = RetainingGeometry.WallTopY(wall),
            B = RetainingGeometry.BaseWidthFromPolygon(wall),
        };
        g.Tb = rc ? wall.BaseThickness : wall.ConcreteBaseThickness;
        g.PlakUst = g.TabanY + g.Tb;
        g.Toe = rc ? Math.Max(0.0, wall.ToeWidth) : Math.Max(0.0, wall.ConcreteBaseToeExt);
        g.C2 = rc ? Math.Max(0.1, wall.StemThicknessBottom) : Math.Max(0.1, g.B - wall.ConcreteBaseToeExt - wall.ConcreteBaseHeelExt);
        g.C1 = rc ? Math.Max(0.1, wall.StemThicknessTop) : g.C2;
        g.Heel = Math.Max(0.0, g.B - g.Toe - g.C2);
        g.Hg = Math.Max(0.1, g.Top - g.PlakUst);
        return g;
    }

    /// <summary>
    /// Ordinal prefix test used for every position label, so the Turkish capitals match exactly
    /// with no culture rules.
    /// </summary>
    private static bool Bas(string s, string onek) => s.StartsWith(onek, StringComparison.Ordinal);

    /// <summary>
    /// Stem tie lengths: clear thickness less both covers plus two 135° tails. Returns shortest,
    /// longest, the length at mean thickness and whether they differ by at least 1 cm. C1 0.25, C2
    /// 0.40, cover 0.05, Φ8: tails 0.16 m, lengths 0.31, 0.46 and 0.385 m, so variable.
    /// </summary>
    public static (double, double, double, bool) GovdeCirozBoyAraligi(RetainingWallAlternative wall, RetainingModuleSettings s)
    {
        G g = Geometri(wall, s);
        int cap = Math.Max(8, s.CirozCapMm);
        double kuyruk = 2.0 * Kanca135KuyrukM(cap);
        double Boy(double kalinlik) => Math.Max(0.05, kalinlik - 2.0 * g.Pas) + kuyruk;
        double enKisa = Boy(Math.Min(g.C1, g.C2));
        double enUzun = Boy(Math.Max(g.C1, g.C2));
        return (enKisa, enUzun, Boy(0.5 * (g.C1 + g.C2)), enUzun - enKisa >= 0.009999999);
    }

    /// <summary>
    /// A heel exists only on RC walls, when base width minus toe minus bottom stem thickness
    /// exceeds 1 cm, using the same floors as Geometri.
    /// </summary>
    public static bool TopukVar(RetainingWallAlternative wall)
    {
        if (wall.WallType != RetainingWallType.ReinforcedConcrete)
            return false;
        return RetainingGeometry.BaseWidthFromPolygon(wall) - Math.Max(0.0, wall.ToeWidth) - Math.Max(0.1, wall.StemThicknessBottom) > 0.01;
    }

    /// <summary>
    /// Builds the one-metre-strip schedule. Positions without diameter or spacing are skipped; the
    /// rest add rows by element prefix and direction, and combinations not matched add nothing.
    /// Derived rows take marks above the highest input mark through YeniNo in the order they are
    /// made, so the same input yields the same marks.
    /// </summary>
    public static DemirListesiSonucu Olustur(RetainingWallAlternative wall, RetainingModuleSettings s, IReadOnlyList<RetainingDonatiPoz> pozlar)
    {
        if (pozlar == null || pozlar.Count == 0)
            return DemirListesiSonucu.Bos;

        G g = Geometri(wall, s);
        var (fck, fyk) = Malzeme(wall, s);
        var satirlar = new List<DemirSatiri>();
        var filizler = new List<FilizBilgisi>();
        var notlar = new List<string>();
        var uyarilar = new List<string>();
        var bindirmeler = new List<BindirmeBolgesi>();
        // Starting at the highest input mark keeps generated marks from colliding with any
        // existing one.
        int sonrakiNo = pozlar.Max(p => p.Poz);

        string No(int poz) => "P" + poz.ToString(Inv);
        string YeniNo()
        {
            sonrakiNo++;
            return "P" + sonrakiNo.ToString(Inv);
        }
        double M(int cap) => cap / 1000.0;
        // Diameter of the first footing position with the given face and direction, 0 when there
        // is none; used for starter depth and chair height.
        int TemelCap(string yuz, string dogrultu)
            => pozlar.FirstOrDefault(p => Bas(p.Eleman, "TEMEL") && Bas(p.Dogrultu, dogrultu) && Bas(p.Yuz, yuz))?.CapMm ?? 0;
        // Adds a tie row: count is ties per m² (clamped to 2–6) times the area per strip, and the
        // shape is the clear length with a 135° tail at each end.
        void CirozEkle(string ad, string grup, double kalinlik, double alanM2, string boyNotu = "")
        {
            int cirozCap = Math.Max(8, s.CirozCapMm);
            double adet = Math.Clamp(s.CirozAdetM2, 2.0, 6.0);
            double net = Math.Max(0.05, kalinlik - 2.0 * g.Pas);
            double kuyruk = Kanca135KuyrukM(cirozCap);
            satirlar.Add(new DemirSatiri(YeniNo(), 0, ad, grup, cirozCap, 0.0, adet * alanM2, net + 2.0 * kuyruk,
                new[] { new DemirKol(kuyruk, 135.0), new DemirKol(net, 0.0), new DemirKol(kuyruk, 225.0) },
                false, false, double.NaN, "Z",
                FormattableString.Invariant($"{adet:0.#} adet/m2, sasirtmali, iki ucu 135 derece kanca") + boyNotu, ""));
        }

        int temelAltX = TemelCap("ALT", "YATAY-X");
        int temelAltY = TemelCap("ALT", "YATAY-Y");

        foreach (RetainingDonatiPoz poz in pozlar)
        {
            if (poz.CapMm <= 0 || poz.AralikCm <= 1e-6)
                continue;

            double aralikM = poz.AralikCm / 100.0;
            // Bars per metre strip; 20 cm spacing gives 5.
            double adetM = 100.0 / poz.AralikCm;
            double cap = M(poz.CapMm);
            bool yatayY = Bas(poz.Dogrultu, "YATAY-Y");
            bool ust = Bas(poz.Yuz, "ÜST");
            bool onYuz = Bas(poz.Yuz, "ÖN");
            bool arka = Bas(poz.Yuz, "ARKA");

            if (Bas(poz.Eleman, "GÖVDE") && g.Rc)
            {
                if (yatayY)
                {
                    int sira = 0;
                    // Zone limits are measured from the slab top; NaN means the whole stem, and
                    // the top is held under the cover line.
                    double zonAlt = double.IsNaN(poz.ZonAltM) ? g.PlakUst : g.PlakUst + poz.ZonAltM;
                    double zonUst = double.IsNaN(poz.ZonUstM) ? g.Top - g.Pas : Math.Min(g.Top - g.Pas, g.PlakUst + poz.ZonUstM);
                    // Counts horizontal levels above the zone bottom, strictly below the top; a
                    // 0–3 m zone at 0.20 m gives 14 levels, and at least one level is always
                    // listed.
                    for (double y = zonAlt + aralikM; y < zonUst - 1e-9; y += aralikM)
                        sira++;
                    sira = Math.Max(1, sira);
                    string ad = (onYuz ? "Gövde ön yüz yatay" : "Gövde arka yüz yatay")
                        + (double.IsNaN(poz.ZonAltM) ? "" : FormattableString.Invariant($" ({poz.ZonAltM:0.00}–{poz.ZonUstM:0.00} m)"));
                    // Longitudinal row: count is levels in the section and length 1 m per strip;
                    // TumDuvar later replaces both with whole-wall values.
                    satirlar.Add(new DemirSatiri(No(poz.Poz), poz.Poz, ad, "GOVDE", poz.CapMm, poz.AralikCm, sira, 1.0,
                        new[] { new DemirKol(1.0, 0.0) }, true, false, double.NaN, "DUZ", "", ""));
                }
                else if (Bas(poz.Dogrultu, "DÜŞEY"))
                {
                    string yuzAdi = arka ? "arka" : "ön";
                    string yuzDil = OrtakDil.Sec(yuzAdi, arka ? "rear" : "front");
                    string yuzKod = arka ? "ARKA" : "ÖN";
                    double lb = Lb(poz.CapMm, fck, fyk);
                    // Depth for the starter inside the footing: thickness less bottom cover and
                    // the two bottom mesh layers; 0.50 m with 0.05 m cover, Φ14 and Φ12 meshes
                    // leaves 0.424 m.
                    double mevcut = Math.Max(0.0, g.Tb - g.Pas - M(temelAltX) - M(temelAltY));
                    var (kancaInd, sarimInd) = Indirimler(s);
                    KenetlenmeSonucu kenet = KenetlenmeDegerlendir(mevcut, poz.CapMm, fck, fyk, kancaInd, sarimInd);
                    FilizKarari karar = kenet.Karar;
                    double kancaliGereken = kenet.KancaliGerekenM;
                    // Rear bars bend toward the heel when there is one; front bars bend toward the
                    // toe, or toward the heel when there is no toe.
                    bool topugaBukulur = arka ? g.Heel > 0.01 : !(g.Toe > 0.01);
                    double kancaKolu = Kanca90CapKati * cap;
                    double filizX = arka ? g.MinX + g.Toe + g.C2 - g.Pas : g.MinX + g.Toe + g.Pas;
                    // Room for the 12Φ hook from the bar line to the far cover on the bending
                    // side; a longer hook adds a warning.
                    double kancaYeri = topugaBukulur ? g.MaxX - g.Pas - filizX : filizX - (g.MinX + g.Pas);

                    string filizUyari = "";
                    if (karar == FilizKarari.Yetersiz)
                        filizUyari = OrtakDil.K("Temel kalınlığı gövde {0} yüz filizinin kenetlenmesine kancayla da yetmiyor: mevcut düşey boy {1:0.###} m < kanca + sarım indirimli gereken {2:0.###} m (Φ{3}; %{4:0} eksik). Temel (plak) kalınlığını artırın — donatı çapı küçültülmez.",
                            yuzDil, mevcut, kenet.KancaSarimGerekenM, poz.CapMm, kenet.EksikYuzde);
                    // Joined to any anchorage warning so both findings for one face reach the user
                    // as a single warning.
                    if (kancaKolu > kancaYeri + 1e-9)
                        filizUyari = filizUyari + (filizUyari.Length > 0 ? " " : "")
                            + OrtakDil.K("Gövde {0} yüz filiz kancası (12Φ = {1:0.###} m) pabuç içine sığmıyor (yer {2:0.###} m).",
                                yuzDil, kancaKolu, Math.Max(0.0, kancaYeri));
                    if (filizUyari.Length > 0)
                        uyarilar.Add(filizUyari);

                    // Top hooks are 12Φ but no longer than the clear top width. When the two
                    // faces' hooks cannot fit side by side, the front bar stops one diameter lower
                    // so the hooks cross; the note is added only while the rear face is processed,
                    // so it appears once.
                    double netGenislik = Math.Max(0.05, g.C1 - 2.0 * g.Pas);
                    double tepeKancasi = Math.Min(Kanca90CapKati * cap, netGenislik);
                    bool kancalarSigmiyor = 2.0 * tepeKancasi > netGenislik + 1e-9;
                    double tepeDusurme = kancalarSigmiyor && !arka ? cap : 0.0;
                    if (kancalarSigmiyor && arka)
                        notlar.Add(OrtakDil.K("Gövde tepesinde ön ve arka yüz kancaları (her biri {0:0.###} m) net genişliğe ({1:0.###} m) iki yüz için sığmıyor: arka yüz kancası en üstte, ön yüz kancası bir çubuk çapı altında sonlandırılmıştır (kancalar çakışmadan birbirinin üstünden geçer).",
                            tepeKancasi, netGenislik));

                    double govdeBoyu = g.Hg - g.Pas - tepeDusurme;
                    double altKancaAci = topugaBukulur ? 0.0 : 180.0;
                    double tepeKancaAci = arka ? 180.0 : 0.0;
                    double l0Sasirtmali = L0(poz.CapMm, fck, fyk, SasirtmaOraniYuzde);
                    double l0Tek = L0(poz.CapMm, fck, fyk, 100.0);
                    // Staggering needs room for both stages, 1.3·ℓ0 + ℓ0, plus 0.30 m; with ℓ0 =
                    // 0.751 m the stem bar must be about 2.03 m or longer. A stem bar no longer
                    // than the 100 % lap plus 0.30 m, about 1.20 m for Φ16, runs as one piece from
                    // footing to top; lengths in between use a single-stage lap at 100 %.
                    bool sasirtmali = !s.DusayBindirmeTekil && KademeAraligiL0Kati * l0Sasirtmali + l0Sasirtmali <= govdeBoyu - 0.3;
                    bool tekParca = !sasirtmali && l0Tek >= govdeBoyu - 0.3;
                    double l0 = sasirtmali ? l0Sasirtmali : l0Tek;
                    double kademe2 = sasirtmali ? KademeAraligiL0Kati * l0Sasirtmali : 0.0;

                    // Single-piece bars record zero α1 and ℓ0, as they have no lap.
                    filizler.Add(new FilizBilgisi(yuzKod, poz.CapMm, lb,
                        tekParca ? 0.0 : Alfa1(sasirtmali ? SasirtmaOraniYuzde : 100.0),
                        tekParca ? 0.0 : l0, mevcut, kancaliGereken, karar, kancaKolu, topugaBukulur, sasirtmali, kademe2, tekParca,
                        filizUyari, kenet.KancaSarimGerekenM, kenet.EksikYuzde, kancaInd, sarimInd));

                    // Bottom of the starter bars, the reference height of their rows.
                    double filizAltY = g.PlakUst - mevcut;

                    if (!tekParca)
                    {
                        if (BindirmeYasak(poz.CapMm))
                            uyarilar.Add(OrtakDil.K("Gövde {0} yüz Φ{1}: Φ > 30 mm çubuk bindirmeyle eklenemez (TS 500 Md. 9.2.5) — filiz–gövde eki MANŞONLA (ya da kaynaklı ek) yapılmalı.",
                                yuzDil, poz.CapMm));

                        // Lap transverse bars are the stem horizontals on the same face; with
                        // none, the check reports missing transverse reinforcement.
                        RetainingDonatiPoz yatayPoz = pozlar.FirstOrDefault(q =>
                            Bas(q.Eleman, "GÖVDE") && Bas(q.Dogrultu, "YATAY-Y") && (arka ? Bas(q.Yuz, "ARKA") : Bas(q.Yuz, "ÖN")));
                        List<string> eksikler = SargiEksikleri(poz.CapMm, l0, yatayPoz?.CapMm ?? 0, yatayPoz?.AralikCm ?? 0.0, g.C2);
                        // Lap zones start at the slab top and, when staggered, also 1.3·ℓ0 higher.
                        List<double> bolgeAlt = (sasirtmali ? new[] { 0.0, kademe2 } : new[] { 0.0 }).Select(k => g.PlakUst + k).ToList();
                        RetainingDonatiPoz ekPoz = pozlar.FirstOrDefault(q =>
                            Bas(q.Eleman, BindirmeEkEleman) && (arka ? Bas(q.Yuz, "ARKA") : Bas(q.Yuz, "ÖN")));
                        List<double> ekKotlar = null;
                        bool ekleSaglandi = false;
                        // Extra lap bars are tried only when the horizontals fail and an extra
                        // position has diameter and spacing. In between mode the check uses half
                        // the horizontal spacing and the smaller of the two diameters; otherwise
                        // the extra bars are checked alone at their own spacing.
                        if (eksikler.Count > 0 && ekPoz is not null && ekPoz.CapMm > 0 && ekPoz.AralikCm > 1e-9)
                        {
                            bool araya = ekPoz.KonumKod == BindirmeAraKod && yatayPoz is not null;
                            ekKotlar = BindirmeEkKotlari(bolgeAlt, l0, g.Top - g.Pas, g.PlakUst, araya ? yatayPoz.AralikCm : ekPoz.AralikCm, araya);
                            List<string> ekliEksikler = araya
                                ? SargiEksikleri(poz.CapMm, l0, Math.Min(yatayPoz.CapMm, ekPoz.CapMm), yatayPoz.AralikCm / 2.0, g.C2)
                                : SargiEksikleri(poz.CapMm, l0, ekPoz.CapMm, ekPoz.AralikCm, g.C2);
                            // Solved only when the check passes and at least one bar height lies
                            // under the top cover; otherwise the failures left after the extra
                            // bars, when any, replace the original ones in the warning.
                            ekleSaglandi = ekliEksikler.Count == 0 && ekKotlar.Count > 0;
                            if (ekleSaglandi)
                                notlar.Add(OrtakDil.K("Gövde {0} yüz Φ{1} bindirmesi (ℓ0 = {2:0} cm) boyunca enine donatı mevcut yatay donatıyla TS 500 Md. 9.2.5 koşulunu sağlamıyordu ({3}); bindirme bölgesine ek yatay donatı P{4} Φ{5}/{6:0.#} konarak sağlandı ({7} çubuk/m).",
                                    yuzDil, poz.CapMm, l0 * 100.0, string.Join("; ", eksikler), ekPoz.Poz, ekPoz.CapMm,
                                    araya ? yatayPoz.AralikCm / 2.0 : ekPoz.AralikCm, ekKotlar.Count));
                            else
                                eksikler = ekliEksikler.Count > 0 ? ekliEksikler : eksikler;
                        }

                        // The recorded zone always carries the check against the existing
                        // horizontals alone, alongside the extra bar heights and whether they
                        // solved it.
                        bindirmeler.Add(new BindirmeBolgesi(yuzKod, poz.Poz, poz.CapMm, l0, bolgeAlt,
                            yatayPoz?.Poz ?? 0, yatayPoz?.CapMm ?? 0, yatayPoz?.AralikCm ?? 0.0, g.C2,
                            SargiEksikleri(poz.CapMm, l0, yatayPoz?.CapMm ?? 0, yatayPoz?.AralikCm ?? 0.0, g.C2),
                            ekPoz?.Poz ?? 0, ekKotlar, ekleSaglandi));

                        if (!ekleSaglandi)
                        {
                            // An empty list here implies a horizontal position was found, since a
                            // missing one yields the 'no transverse bars' entry.
                            if (eksikler.Count > 0)
                                uyarilar.Add(OrtakDil.K("Gövde {0} yüz Φ{1} bindirmesi (ℓ0 = {2:0} cm) boyunca enine donatı TS 500 Md. 9.2.5 koşulunu sağlamıyor: {3}. Bindirme bölgesinde yatay donatı sıklaştırılmalı (ya da ek enine çubuk konmalı).",
                                    yuzDil, poz.CapMm, l0 * 100.0, string.Join("; ", eksikler)));
                            else
                                notlar.Add(OrtakDil.K("Gövde {0} yüz Φ{1} bindirmesi boyunca enine donatı Φ{2}/{3:0.#} TS 500 Md. 9.2.5 koşulunu sağlıyor (çap ≥ max(Φ/3; Φ8), ≥ 6 adet, aralık ≤ min(h/4; 20 cm)).",
                                    yuzDil, poz.CapMm, yatayPoz.CapMm, yatayPoz.AralikCm));
                        }
                    }

                    if (tekParca)
                    {
                        // A single bar spans the footing depth and the whole stem; its legs are
                        // bottom hook, vertical, top hook.
                        double duseyBoy = mevcut + govdeBoyu;
                        satirlar.Add(new DemirSatiri(No(poz.Poz), poz.Poz, "Gövde " + yuzAdi + " yüz düşeyi (tek parça, filizsiz)", "GOVDE",
                            poz.CapMm, poz.AralikCm, adetM, kancaKolu + duseyBoy + tepeKancasi,
                            new[] { new DemirKol(kancaKolu, altKancaAci + 180.0), new DemirKol(duseyBoy, 90.0), new DemirKol(tepeKancasi, tepeKancaAci) },
                            false, true, filizAltY, "U", "", yuzKod));
                    }
                    else
                    {
                        // Staggered laps split the bars into two stages of half the count at
                        // double spacing. Each stage has a starter of depth + offset + ℓ0 and a
                        // stem bar from the offset up; with a 3.0 m stem bar, 0.424 m depth, ℓ0
                        // 0.751 m and offset 0.976 m, stage 2 gets a 2.151 m starter and a 2.024 m
                        // stem bar.
                        double[] kademeler = sasirtmali ? new[] { 0.0, kademe2 } : new[] { 0.0 };
                        double kademeAdet = sasirtmali ? adetM / 2.0 : adetM;
                        double kademeAralik = sasirtmali ? poz.AralikCm * 2.0 : poz.AralikCm;
                        for (int k = 0; k < kademeler.Length; k++)
                        {
                            double ofset = kademeler[k];
                            string kademeAdi = sasirtmali ? (k == 0 ? " (kademe 1)" : " (kademe 2)") : "";
                            double filizBoyu = mevcut + ofset + l0;
                            satirlar.Add(new DemirSatiri(YeniNo(), poz.Poz, "Gövde " + yuzAdi + " yüz filizi" + kademeAdi, "FILIZ",
                                poz.CapMm, kademeAralik, kademeAdet, kancaKolu + filizBoyu,
                                new[] { new DemirKol(kancaKolu, altKancaAci + 180.0), new DemirKol(filizBoyu, 90.0) },
                                false, true, filizAltY, "L", "", yuzKod));
                            double duseyBoy = govdeBoyu - ofset;
                            // Only the first stage's stem bar keeps the input mark; starters and
                            // second-stage stem bars take new marks.
                            satirlar.Add(new DemirSatiri(k == 0 ? No(poz.Poz) : YeniNo(), poz.Poz, "Gövde " + yuzAdi + " yüz düşeyi" + kademeAdi, "GOVDE",
                                poz.CapMm, kademeAralik, kademeAdet, duseyBoy + tepeKancasi,
                                new[] { new DemirKol(duseyBoy, 90.0), new DemirKol(tepeKancasi, tepeKancaAci) },
                                false, true, g.PlakUst + ofset, "L", "", yuzKod));
                        }
                    }
                }
            }
            else if (Bas(poz.Eleman, "TEMEL"))
            {
                // Clear base width between end covers, at least 0.10 m.
                double netB = Math.Max(0.1, g.B - 2.0 * g.Pas);
                if (Bas(poz.Dogrultu, "YATAY-X"))
                {
                    // Main footing bars end in 12Φ hooks cut to the clear footing thickness; top
                    // bars hook down and bottom bars up. A 3.0 m base, 0.05 m cover and Φ14 give
                    // 2.9 + 2·0.168 = 3.236 m.
                    double kanca = Math.Min(Kanca90CapKati * cap, Math.Max(0.05, g.Tb - 2.0 * g.Pas));
                    double aci = ust ? 270.0 : 90.0;
                    satirlar.Add(new DemirSatiri(No(poz.Poz), poz.Poz, ust ? "Temel üst donatı" : "Temel alt donatı", "TEMEL",
                        poz.CapMm, poz.AralikCm, adetM, netB + 2.0 * kanca,
                        new[] { new DemirKol(kanca, aci + 180.0), new DemirKol(netB, 0.0), new DemirKol(kanca, aci) },
                        false, false, double.NaN, "U", "", ""));
                }
                else if (yatayY)
                {
                    // Distribution bars across the base: whole spacings plus one, so 2.9 m at 0.20
                    // m gives 15 bars.
                    int adet = (int)Math.Floor(netB / Math.Max(0.05, aralikM) + 1e-9) + 1;
                    satirlar.Add(new DemirSatiri(No(poz.Poz), poz.Poz, ust ? "Temel üst dağıtma" : "Temel alt dağıtma", "TEMEL",
                        poz.CapMm, poz.AralikCm, adet, 1.0, new[] { new DemirKol(1.0, 0.0) }, true, false, double.NaN, "DUZ", "", ""));
                }
                else if (Bas(poz.Dogrultu, "DÜŞEY"))
                {
                    // Footing stirrups: clear thickness with 135° tails, counted per metre strip
                    // times the rows across the base.
                    double netH = Math.Max(0.05, g.Tb - 2.0 * g.Pas);
                    double kuyruk = Kanca135KuyrukM(poz.CapMm);
                    int sira = (int)Math.Floor(netB / Math.Max(0.05, aralikM) + 1e-9) + 1;
                    satirlar.Add(new DemirSatiri(No(poz.Poz), poz.Poz, "Temel pabuç etriyesi", "TEMEL",
                        poz.CapMm, poz.AralikCm, adetM * sira, netH + 2.0 * kuyruk,
                        new[] { new DemirKol(kuyruk, 315.0), new DemirKol(netH, 90.0), new DemirKol(kuyruk, 225.0) },
                        false, false, double.NaN, "Z", "", ""));
                }
            }
            else if (Bas(poz.Eleman, "ANAHTAR") && wall.HasBaseKey)
            {
                // Key bar length from the key bottom cover up to the slab top cover.
                double disBoyu = Math.Max(0.1, g.PlakUst - g.Pas - (g.MinY + g.Pas));
                if (yatayY)
                {
                    int adet = (int)Math.Floor(disBoyu / Math.Max(0.05, aralikM) + 1e-9) + 1;
                    satirlar.Add(new DemirSatiri(No(poz.Poz), poz.Poz, onYuz ? "Diş ön yüz yatay" : "Diş arka yüz yatay", "DIS",
                        poz.CapMm, poz.AralikCm, adet, 1.0, new[] { new DemirKol(1.0, 0.0) }, true, false, double.NaN, "DUZ", "", ""));
                }
                else
                {
                    // Key verticals end in a 12Φ hook limited to the clear key width, turned the
                    // opposite way for front and rear faces.
                    double kanca = Math.Min(Kanca90CapKati * cap, Math.Max(0.05, wall.BaseKeyWidth - 2.0 * g.Pas));
                    satirlar.Add(new DemirSatiri(No(poz.Poz), poz.Poz, onYuz ? "Diş ön yüz düşeyi" : "Diş arka yüz düşeyi", "DIS",
                        poz.CapMm, poz.AralikCm, adetM, disBoyu + kanca,
                        new[] { new DemirKol(disBoyu, 270.0), new DemirKol(kanca, onYuz ? 0.0 : 180.0) },
                        false, true, g.MinY + g.Pas, "L", "", ""));
                }
            }
            else if (Bas(poz.Eleman, "YÜK AZALTMA") && wall.HasReliefSlab)
            {
                double kalinlik = Math.Max(0.1, wall.ReliefSlabThickness);
                double uzunluk = Math.Max(0.1, wall.ReliefSlabLength);
                if (yatayY)
                {
                    int adet = (int)Math.Floor(Math.Max(0.05, uzunluk - 2.0 * g.Pas) / Math.Max(0.05, aralikM) + 1e-9) + 1;
                    satirlar.Add(new DemirSatiri(No(poz.Poz), poz.Poz, ust ? "Döşeme üst dağıtma" : "Döşeme alt dağıtma", "YAD",
                        poz.CapMm, poz.AralikCm, adet, 1.0, new[] { new DemirKol(1.0, 0.0) }, true, false, double.NaN, "DUZ", "", ""));
                }
                else
                {
                    // Relief slab main bars run from the passive boundary at slab mid-depth to the
                    // retained face and on over the slab length, less cover at each end; the end
                    // inside the stem keeps a full 12Φ hook, the free end's hook is limited by
                    // slab thickness.
                    double dosemeY = g.Top - wall.ReliefSlabDepth;
                    double netBoy = Math.Max(0.1, RetainingGeometry.RetainedFaceX(wall) - RetainingGeometry.PassiveBoundaryXAtY(wall, dosemeY - kalinlik / 2.0))
                        - g.Pas + (uzunluk - g.Pas);
                    double gomuluKanca = Kanca90CapKati * cap;
                    double uctaKanca = Math.Min(Kanca90CapKati * cap, Math.Max(0.05, kalinlik - 2.0 * g.Pas));
                    double aci = ust ? 270.0 : 90.0;
                    satirlar.Add(new DemirSatiri(No(poz.Poz), poz.Poz, ust ? "Döşeme üst donatı" : "Döşeme alt donatı", "YAD",
                        poz.CapMm, poz.AralikCm, adetM, gomuluKanca + netBoy + uctaKanca,
                        new[] { new DemirKol(gomuluKanca, aci + 180.0), new DemirKol(netBoy, 0.0), new DemirKol(uctaKanca, aci) },
                        false, false, double.NaN, "U", "", ""));
                }
            }
            else if (Bas(poz.Eleman, "PAYANDA") && (wall.HasRearButtress || wall.HasFrontButtress))
            {
                // A buttress position counts as rear unless its name holds (ÖN) or the wall has no
                // rear buttress; web thickness is clamped to 0.15–1.0 m and axis spacing is at
                // least 0.5 m.
                bool arkaPayanda = !poz.Eleman.Contains("(ÖN)", StringComparison.Ordinal) && wall.HasRearButtress;
                double webKal = Math.Clamp(arkaPayanda ? wall.RearButtressWebThickness : wall.FrontButtressWebThickness, 0.15, 1.0);
                double aks = Math.Max(0.5, arkaPayanda ? wall.RearButtressSpacing : wall.FrontButtressSpacing);
                PayandaGeometri pg = RetainingGeometry.Payanda(wall, !arkaPayanda);
                // No geometry for this buttress means no rows for the position.
                if (pg is null)
                    continue;

                double sirtBoyu = pg.SirtBoyu;
                double cikma = pg.Cikma;
                // Slope of the buttress back edge in degrees, from the outer top point to the top
                // of the tab.
                double sirtAci = Math.Atan2(pg.TabUst.Y - pg.TepeDis.Y, pg.TabUst.X - pg.TepeDis.X) * 180.0 / Math.PI;
                double kanca = Kanca90CapKati * cap;
                double plakNet = Math.Max(0.05, g.Tb - 2.0 * g.Pas);

                if (!arkaPayanda && Bas(poz.Yuz, "ÇEKME"))
                {
                    // Bars per buttress are the web width over the spacing, at least 2, then per
                    // metre strip as count over axis spacing; a 0.40 m web at 15 cm gives 3 bars,
                    // and with buttresses every 3 m that is 1 bar per metre.
                    int adet = Math.Max(2, (int)Math.Round(100.0 * webKal / Math.Max(1.0, poz.AralikCm)));
                    double yukseklik = pg.Yukseklik;
                    // Front buttress tension bars run up the buttress height plus ℓb, but not past
                    // the stem top cover, and down through the slab.
                    double boy = Math.Min(g.Hg - g.Pas, yukseklik + Lb(poz.CapMm, fck, fyk)) + plakNet;
                    satirlar.Add(new DemirSatiri(No(poz.Poz), poz.Poz, "Ön payanda çekme donatısı (gövde arka yüzü)", "PAYANDA",
                        poz.CapMm, poz.AralikCm, adet / aks, kanca + boy,
                        new[] { new DemirKol(kanca, g.Heel > 0.01 ? 180.0 : 0.0), new DemirKol(boy, 90.0) },
                        false, true, double.NaN, "L",
                        FormattableString.Invariant($"on payanda basina {adet} adet, aks araligi {aks:0.00} m"), ""));
                }
                else if (Bas(poz.Yuz, "SIRT"))
                {
                    int adet = Math.Max(2, (int)Math.Round(100.0 * webKal / Math.Max(1.0, poz.AralikCm)));
                    double sirtNet = sirtBoyu - g.Pas;
                    // Without an end connection the back bar is hook, back edge, down through the
                    // slab, hook. With a connection a horizontal step leg may come first and the
                    // down leg also crosses the tab, so the length is the sum of whichever legs
                    // exist.
                    if (!pg.BaglantiVar)
                    {
                        satirlar.Add(new DemirSatiri(No(poz.Poz), poz.Poz, "Payanda sırt donatısı", "PAYANDA",
                            poz.CapMm, poz.AralikCm, adet / aks, kanca + sirtNet + plakNet + kanca,
                            new[]
                            {
                                new DemirKol(kanca, sirtAci + 90.0), new DemirKol(sirtNet, sirtAci),
                                new DemirKol(plakNet, 270.0), new DemirKol(kanca, arkaPayanda ? 180.0 : 0.0),
                            },
                            false, true, double.NaN, "Z",
                            FormattableString.Invariant($"payanda basina {adet} adet, aks araligi {aks:0.00} m"), ""));
                    }
                    else
                    {
                        double basamak = pg.Basamak > 1e-6 ? Math.Max(0.05, pg.Basamak) : 0.0;
                        double tabBoyu = pg.Tab + plakNet;
                        var kollar = new List<DemirKol> { new DemirKol(kanca, basamak > 0.0 ? 270.0 : sirtAci + 90.0) };
                        if (basamak > 0.0)
                            kollar.Add(new DemirKol(basamak, arkaPayanda ? 0.0 : 180.0));
                        kollar.Add(new DemirKol(sirtNet, sirtAci));
                        kollar.Add(new DemirKol(tabBoyu, 270.0));
                        kollar.Add(new DemirKol(kanca, arkaPayanda ? 180.0 : 0.0));
                        satirlar.Add(new DemirSatiri(No(poz.Poz), poz.Poz, "Payanda sırt donatısı", "PAYANDA",
                            poz.CapMm, poz.AralikCm, adet / aks, kollar.Sum(k => k.BoyM), kollar.ToArray(),
                            false, true, double.NaN, "Z",
                            FormattableString.Invariant($"payanda basina {adet} adet, aks araligi {aks:0.00} m; uc baglanti bolgesi: basamak {pg.Basamak:0.00} m, tab {pg.Tab:0.00} m"), ""));
                    }
                }
                else if (arkaPayanda && Bas(poz.Yuz, "Gövde bağı"))
                {
                    // Ties fall into three zones chosen by label suffix, any other suffix meaning
                    // bottom. Each zone is a third of the buttress height, and its centre sets how
                    // far the U-bar legs reach into the buttress: the measured width when
                    // connected, otherwise the projection tapering linearly to zero at the top.
                    int bolgeNo = Bas(poz.Yuz, "Gövde bağı — üst") ? 0 : Bas(poz.Yuz, "Gövde bağı — orta") ? 1 : 2;
                    double tepeY = pg.Tepe.Y;
                    double kokY = pg.Kok.Y;
                    double ustDerinlik = Math.Max(0.0, wall.Height - tepeY);
                    double altDerinlik = wall.Height - kokY;
                    double bolgeYuksekligi = Math.Max(0.1, (altDerinlik - ustDerinlik) / 3.0);
                    double bolgeY = tepeY - (bolgeNo + 0.5) * (tepeY - kokY) / 3.0;
                    double payandaIci = Math.Max(0.15, (pg.BaglantiVar
                        ? pg.Genislik(bolgeY)
                        : cikma * (1.0 - Math.Clamp((bolgeY - kokY) / Math.Max(0.1, tepeY - kokY), 0.0, 1.0))) - g.Pas);
                    // Leg length into the stem: ℓb limited to the stem thickness less cover, with
                    // a 0.30 m floor.
                    double govdeIci = Math.Max(0.3, Math.Min(Lb(poz.CapMm, fck, fyk), Math.Max(0.3, g.C2 - g.Pas)));
                    int adet = Math.Max(1, (int)Math.Floor(bolgeYuksekligi / Math.Max(0.05, aralikM) + 1e-9) + 1);
                    double bacak = payandaIci + govdeIci;
                    double taban = Math.Max(0.05, webKal - 2.0 * g.Pas);
                    string bolgeAdi = bolgeNo == 0 ? "üst" : bolgeNo == 1 ? "orta" : "alt";
                    satirlar.Add(new DemirSatiri(No(poz.Poz), poz.Poz, "Payanda gövde bağı (yatay U) — " + bolgeAdi + " bölge", "PAYANDA",
                        poz.CapMm, poz.AralikCm, adet / aks, 2.0 * bacak + taban,
                        new[] { new DemirKol(bacak, 270.0), new DemirKol(taban, 0.0), new DemirKol(bacak, 90.0) },
                        false, true, double.NaN, "U",
                        FormattableString.Invariant($"payanda basina {adet} adet, bolge yuksekligi {bolgeYuksekligi:0.00} m, aks araligi {aks:0.00} m"), ""));
                }
                else
                {
                    // Ties across the buttress projection, one per spacing from the cover. Each
                    // leg is slab depth plus local buttress height there; legs shorter than ℓb
                    // inside the buttress are counted for a warning. The schedule uses the mean
                    // leg, the drawn shape the longest, and the note gives the range when legs
                    // differ by over 2 cm.
                    int adet = (int)Math.Floor(Math.Max(0.05, cikma - 2.0 * g.Pas) / Math.Max(0.05, aralikM) + 1e-9) + 1;
                    double lb = Lb(poz.CapMm, fck, fyk);
                    double yukseklik = Math.Max(0.1, pg.Yukseklik);
                    var bacaklar = new List<double>();
                    int kisaAdet = 0;
                    for (int k = 0; k < adet; k++)
                    {
                        double x = g.Pas + k * aralikM;
                        double yerelYukseklik = pg.BaglantiVar
                            ? pg.YukseklikKoktenUzakta(x)
                            : yukseklik * (1.0 - Math.Clamp(x / Math.Max(0.1, cikma), 0.0, 1.0));
                        double icBoy = Math.Max(0.05, yerelYukseklik - g.Pas);
                        if (icBoy < lb - 1e-9)
                            kisaAdet++;
                        bacaklar.Add(plakNet + icBoy);
                    }
                    double enUzun = bacaklar.Max();
                    double ortalama = bacaklar.Average();
                    double enKisa = bacaklar.Min();
                    double taban = Math.Max(0.05, webKal - 2.0 * g.Pas);
                    string aciklama = FormattableString.Invariant($"payanda basina {adet} adet, aks araligi {aks:0.00} m");
                    if (enUzun - enKisa > 0.02)
                        aciklama += FormattableString.Invariant($"; bacak L = {(2.0 * enKisa + taban) * 100.0:0}-{(2.0 * enUzun + taban) * 100.0:0} cm (degisken, payanda egik kenarini izler), metrajda ortalama boy");
                    if (kisaAdet > 0)
                        uyarilar.Add(OrtakDil.K("{0}: {1} etriyenin payanda içindeki düşey boyu ℓb = {2:0.###} m'den kısa (payanda ucuna doğru yükseklik azalıyor). Etriye aralığını/çapını ya da payanda yüksekliğini gözden geçirin.",
                            arkaPayanda
                                ? OrtakDil.Sec("Payanda bağ etriyesi", "Counterfort tie stirrup")
                                : OrtakDil.Sec("Ön payanda bağ etriyesi", "Front counterfort tie stirrup"),
                            kisaAdet, lb));
                    satirlar.Add(new DemirSatiri(No(poz.Poz), poz.Poz, arkaPayanda ? "Payanda bağ etriyesi" : "Ön payanda bağ etriyesi", "PAYANDA",
                        poz.CapMm, poz.AralikCm, adet / aks, 2.0 * ortalama + taban,
                        new[] { new DemirKol(enUzun, 270.0), new DemirKol(taban, 0.0), new DemirKol(enUzun, 90.0) },
                        false, true, double.NaN, "U", aciklama, ""));
                }
            }
        }

        // Stem ties cover the stem height per metre strip at mean thickness, with a length range
        // in the note when the stem tapers.
        if (g.Rc && s.GovdeCirozu && pozlar.Any(p => Bas(p.Eleman, "GÖVDE")))
        {
            var (enKisa, enUzun, _, degisken) = GovdeCirozBoyAraligi(wall, s);
            CirozEkle("Gövde çirozu", "CIROZ", 0.5 * (g.C1 + g.C2), g.Hg,
                degisken ? FormattableString.Invariant($"; L = {enKisa * 100.0:0}-{enUzun * 100.0:0} cm (degisken), metrajda ortalama boy") : "");
        }
        if (g.Rc && s.DosemeCirozu && wall.HasReliefSlab && pozlar.Any(p => Bas(p.Eleman, "YÜK AZALTMA")))
            CirozEkle("Döşeme çirozu", "CIROZ", wall.ReliefSlabThickness, Math.Max(0.1, wall.ReliefSlabLength));
        if (s.TemelCirozu && pozlar.Any(p => Bas(p.Eleman, "TEMEL")))
            CirozEkle("Temel çirozu", "CIROZ", g.Tb, g.B);

        // Chairs sit between the footing meshes: clear height is thickness less both covers and
        // both mesh layers, and under 4 cm only a warning is issued. Count is chairs per m²
        // (0.5–6) times base width; the shape is two 0.10 m feet, two legs and a 0.40 m top.
        if (s.SehpaVar && (g.Rc || g.TasPlak) && pozlar.Any(p => Bas(p.Eleman, "TEMEL")))
        {
            double altHasir = M(TemelCap("ALT", "YATAY-X")) + M(TemelCap("ALT", "YATAY-Y"));
            double ustHasir = M(TemelCap("ÜST", "YATAY-X")) + M(TemelCap("ÜST", "YATAY-Y"));
            int sehpaCap = Math.Max(8, s.SehpaCapMm);
            double sehpaYuksekligi = g.Tb - 2.0 * g.Pas - altHasir - ustHasir;
            if (sehpaYuksekligi < 0.04)
            {
                uyarilar.Add(OrtakDil.K("Sehpa: alt ve üst donatı arası net aralık {0:0.###} m — sehpa sığmıyor.", sehpaYuksekligi));
            }
            else
            {
                double sehpaAdet = Math.Clamp(s.SehpaAdetM2, 0.5, 6.0);
                satirlar.Add(new DemirSatiri(YeniNo(), 0, "Sehpa donatısı", "TEMEL", sehpaCap, 0.0, sehpaAdet * g.B,
                    2.0 * 0.1 + 0.4 + 2.0 * sehpaYuksekligi,
                    new[]
                    {
                        new DemirKol(0.1, 0.0), new DemirKol(sehpaYuksekligi, 90.0), new DemirKol(0.4, 0.0),
                        new DemirKol(sehpaYuksekligi, 270.0), new DemirKol(0.1, 0.0),
                    },
                    false, false, double.NaN, "SEHPA",
                    FormattableString.Invariant($"{sehpaAdet:0.#} adet/m2; alt donatinin ustune oturur, ust donatinin altina gelir; yukseklik {sehpaYuksekligi * 100.0:0} cm"), ""));
            }
        }

        // Extra lap bars get rows only for zones with computed heights, under the extra position's
        // mark; count is the number of heights, as a longitudinal row.
        foreach (BindirmeBolgesi bolge in bindirmeler.Where(x => x.EkPoz > 0 && x.EkKotlarM is { Count: > 0 }))
        {
            RetainingDonatiPoz ekPoz = pozlar.First(q => q.Poz == bolge.EkPoz);
            satirlar.Add(new DemirSatiri(No(ekPoz.Poz), ekPoz.Poz,
                bolge.Yuz == "ARKA" ? "Gövde arka yüz bindirme bölgesi ek yatay" : "Gövde ön yüz bindirme bölgesi ek yatay", "GOVDE",
                ekPoz.CapMm, ekPoz.AralikCm, bolge.EkKotlarM.Count, 1.0, new[] { new DemirKol(1.0, 0.0) },
                true, false, bolge.BolgeAltKotlariM[0], "DUZ",
                string.Format(Inv, OrtakDil.Sec("bindirme bolgesi l0 = {0:0} cm, {1} kademe; TS 500 Md. 9.2.5 enine donati", "lap zone l0 = {0:0} cm, {1} stage(s); TS 500 Cl. 9.2.5 transverse bars"),
                    bolge.L0M * 100.0, bolge.BolgeAltKotlariM.Count),
                bolge.Yuz));
        }

        // Wastage factor is at least 1; net weight sums every row and the total multiplies it by
        // the factor.
        double fire = Math.Max(1.0, s.DonatiBindirmePayi);
        double netKg = satirlar.Sum(r => r.AgirlikKg);

        notlar.Add(OrtakDil.K("Kenetlenme ℓb = max(0,12·(fyd/fctd)·Φ; 20Φ) — TS 500 Md. 9.1 (fck = {0:0} MPa, fyk = {1:0} MPa: fctd = {2:0.00} MPa, fyd = {3:0.0} MPa). Çekme bindirmesi ℓ0 = α1·ℓb, α1 = 1 + 0,5·r (r = aynı kesitte eklenen oranı: %50 → 1,25 · %100 → 1,50; bütün kesiti çekmedeki elemanda 1,8); Konum I üst çubukta × 1,4 — TS 500 Md. 9.2.5. Basınç bindirmesi ℓ0 ≥ ℓb ve ≥ 300 mm (Md. 9.2.6). Φ > 30 mm bindirmeyle eklenmez (manşon).",
            fck, fyk, Fctd(fck), Fyd(fyk)));

        // One note per starter face with depth, requirement, verdict, hook direction and lap
        // layout.
        foreach (FilizBilgisi filiz in filizler)
        {
            string yuzDil = OrtakDil.Sec(filiz.Yuz, filiz.Yuz == "ARKA" ? "REAR" : "FRONT");
            if (filiz.TekParca)
            {
                notlar.Add(OrtakDil.K("Gövde {0} yüz Φ{1}: gövde bindirmeye yetecek kadar uzun değil — çubuk temelden tepeye tek parça.",
                    yuzDil, filiz.CapMm));
                continue;
            }
            string hukum = filiz.Karar switch
            {
                FilizKarari.DuzYeter => OrtakDil.K("düz kenetlenme yeter, kanca konstrüktif"),
                FilizKarari.KancaGerekli => OrtakDil.K("kancayla sağlandı"),
                FilizKarari.KancaSarimGerekli => OrtakDil.K("kanca + sarım indirimiyle sağlandı ({0:0.##}·{1:0.##}·ℓb = {2:0.###} m)",
                    filiz.KancaInd, filiz.SarimInd, filiz.KancaSarimGerekenM),
                _ => OrtakDil.K("kancayla da kısa, %{0:0} eksik", filiz.EksikYuzde),
            };
            notlar.Add(OrtakDil.K("Gövde {0} yüz Φ{1}: filiz temel alt donatısına iner (mevcut {2:0.###} m; ℓb = {3:0.###} m, kancalı gereken {4:0.###} m → {5}); 90° kanca kolu 12Φ = {6:0.###} m, {7} yönüne bükülür. Bindirme ℓ0 = {8:0.##}·ℓb = {9:0.###} m, {10}.",
                yuzDil, filiz.CapMm, filiz.MevcutM, filiz.LbM, filiz.KancaliGerekenM, hukum, filiz.KancaKoluM,
                filiz.TopugaBukulur ? OrtakDil.K("topuk") : OrtakDil.K("burun"),
                filiz.Alfa1, filiz.L0M,
                filiz.Sasirtmali
                    ? OrtakDil.K("çubukların %50'si şaşırtmalı iki kademe (kademe arası 1,3·ℓ0 = {0:0.###} m)", filiz.Kademe2OfsetM)
                    : OrtakDil.K("tek kademe (bütün çubuklar aynı kesitte)")));
        }

        // The closing note must stay last: TumDuvar drops the last note and appends its whole-wall
        // version.
        notlar.Add(SonNot(s, fire, null));
        return new DemirListesiSonucu(satirlar, filizler, netKg, fire, netKg * fire, fck, fyk, notlar, uyarilar, bindirmeler);
    }

    /// <summary>
    /// Closing note. Without whole-wall data it says the list is per 1 m strip; with it, the tuple
    /// carries total length, the segment-length text and the commercial bar length.
    /// </summary>
    private static string SonNot(RetainingModuleSettings s, double fire, (double, string, double)? tumDuvar)
    {
        var (kancaInd, sarimInd) = Indirimler(s);
        if (!tumDuvar.HasValue)
            return OrtakDil.K("Boylar dış ölçü toplamıdır. 90° kanca kolu 12Φ, 135° kanca kuyruğu max(10Φ; 70 mm). Gövde filizinin plak içindeki ucuna 90° kanca her zaman yapılır ve metraja girer; kenetlenme gereken = max(20Φ; {1:0.##}·{2:0.##}·ℓb) — kanca indirimi {1:0.##} (TS 500 Md. 9.1.2.2, 3/4), plak alt hasırıyla sarım indirimi {2:0.##} (Ayarlar › Betonarme). Liste 1 m duvar şeridi içindir (duvar toplam uzunluğu girilmedi); duvar boyunca giden çubuklar 1 m şerit başınadır. Toplam ağırlık = net × fire payı {0:0.00}.",
                fire, kancaInd, sarimInd);
        var (uzunluk, parcalar, ticariBoy) = tumDuvar.Value;
        return OrtakDil.K("Boylar dış ölçü toplamıdır. 90° kanca kolu 12Φ, 135° kanca kuyruğu max(10Φ; 70 mm). Gövde filizinin plak içindeki ucuna 90° kanca her zaman yapılır ve metraja girer; kenetlenme gereken = max(20Φ; {1:0.##}·{2:0.##}·ℓb) — kanca indirimi {1:0.##} (TS 500 Md. 9.1.2.2, 3/4), plak alt hasırıyla sarım indirimi {2:0.##} (Ayarlar › Betonarme). Liste duvarın TAMAMI içindir: L = {3:0.##} m (dilatasyon parçaları {4} m); kesitteki çubuk adedi her parçada ⌈ℓ/s⌉ + 1, duvar boyunca giden çubuklar {5:0.##} m ticari boyda gelir ve bindirmeyle eklenir (adet = parça sayısı, tek boy = ortalama parça boyu). Toplam ağırlık = net × fire payı {0:0.00}.",
            fire, kancaInd, sarimInd, uzunluk, parcalar, ticariBoy);
    }

    /// <summary>
    /// Turns a strip schedule into the whole wall. Longitudinal rows get per-segment laps from
    /// RetainingMaliyet.BindirmeSayisi: bars are laps + 1 and length is segment plus laps × lap,
    /// times the strip count, and the single length becomes their mean. Other rows keep shape and
    /// get a rounded-up total count. Without a positive total length or any rows the input is
    /// returned unchanged.
    /// </summary>
    public static DemirListesiSonucu TumDuvar(RetainingWallAlternative wall, RetainingModuleSettings s, IReadOnlyList<RetainingDonatiPoz> pozlar, DemirListesiSonucu dl)
    {
        double toplamUzunluk = wall.DuvarToplamUzunlukM;
        if (!(toplamUzunluk > 1e-9) || dl.Satirlar.Count == 0)
            return dl;

        // Segments between expansion joints; when none come back, the whole wall is one segment.
        List<double> parcalar = RetainingAno.Boylar(wall, s.DilatasyonAraligiM).Where(x => x > 1e-9).ToList();
        if (parcalar.Count == 0)
            parcalar.Add(toplamUzunluk);
        double ticariBoy = s.DonatiTicariBoyM;

        var yeniSatirlar = new List<DemirSatiri>(dl.Satirlar.Count);
        foreach (DemirSatiri satir in dl.Satirlar)
        {
            if (satir.Boyuna)
            {
                RetainingDonatiPoz kaynak = pozlar?.FirstOrDefault(p => p.Poz == satir.KaynakPoz);
                bool konumI = kaynak is not null && YatayKonumI(wall, s, kaynak.Eleman, kaynak.Yuz, satir.CapMm);
                double bindirme = YatayBindirme(wall, s, satir.CapMm, konumI).Item1;
                int cubukSayisi = 0;
                double toplamBoy = 0.0;
                foreach (double parca in parcalar)
                {
                    int ekSayisi = RetainingMaliyet.BindirmeSayisi(parca, ticariBoy, bindirme);
                    cubukSayisi += ekSayisi + 1;
                    toplamBoy += parca + ekSayisi * bindirme;
                }
                double adet = Math.Max(0.0, satir.AdetM) * cubukSayisi;
                double boy = Math.Max(0.0, satir.AdetM) * toplamBoy;
                double tekBoy = adet > 1e-9 ? boy / adet : 0.0;
                yeniSatirlar.Add(satir with { AdetM = adet, TekBoyM = tekBoy, Kollar = new[] { new DemirKol(tekBoy, 0.0) } });
            }
            else
            {
                double adet;
                if (satir.AralikCm > 1e-9)
                {
                    // Transverse rows: bars per section row is count per metre times spacing, rows
                    // per segment whole spacings plus one, summed over segments. 5 per metre at
                    // 0.20 m is one bar per row, and a 10 m segment gives 51 rows.
                    double aralikM = satir.AralikCm / 100.0;
                    double siraBasinaAdet = satir.AdetM * aralikM;
                    double siraSayisi = parcalar.Sum(x => Math.Ceiling(x / aralikM - 1e-9) + 1.0);
                    adet = Math.Ceiling(siraBasinaAdet * siraSayisi - 1e-6);
                }
                else
                {
                    // Rows without spacing, such as ties and chairs, scale their per-metre count
                    // by the total length.
                    adet = Math.Ceiling(satir.AdetM * toplamUzunluk - 1e-6);
                }
                yeniSatirlar.Add(satir with { AdetM = Math.Max(0.0, adet) });
            }
        }

        double netKg = yeniSatirlar.Sum(r => r.AgirlikKg);
        // Drops the strip closing note, which Olustur appends last, before adding the whole-wall
        // version.
        List<string> notlar = dl.Notlar.Take(Math.Max(0, dl.Notlar.Count - 1)).ToList();
        notlar.Add(SonNot(s, dl.FireKat,
            (toplamUzunluk, string.Join(" + ", parcalar.Select(x => x.ToString("0.##", CultureInfo.CurrentCulture))), ticariBoy)));
        return dl with { Satirlar = yeniSatirlar, NetKg = netKg, ToplamKg = netKg * dl.FireKat, Notlar = notlar };
    }

    /// <summary>
    /// Orders rows by the number after the P of their mark, marks that do not parse going last;
    /// OrderBy is stable, so rows sharing a mark keep their build order.
    /// </summary>
    public static IReadOnlyList<DemirSatiri> TabloSirasi(DemirListesiSonucu dl)
        => dl.Satirlar
            .OrderBy(r => int.TryParse(r.Poz.TrimStart('P'), NumberStyles.Integer, Inv, out int no) ? no : int.MaxValue)
            .ToList();

    /// <summary>
    /// Writes the schedule back into the positions: each gets kg with wastage from all rows sourced
    /// from it, and for transverse rows an average bar length of summed row lengths over bars per
    /// metre, buttress rows using the first row's count. Positions with no rows, and rows with no
    /// source such as ties and chairs, leave positions unchanged.
    /// </summary>
    public static IReadOnlyList<RetainingDonatiPoz> PozlaraIsle(RetainingWallAlternative wall, RetainingModuleSettings s, IReadOnlyList<RetainingDonatiPoz> pozlar)
    {
        if (pozlar.Count == 0)
            return pozlar;
        DemirListesiSonucu liste = Olustur(wall, s, pozlar);
        if (liste.Satirlar.Count == 0)
            return pozlar;

        var sonuc = new List<RetainingDonatiPoz>(pozlar.Count);
        foreach (RetainingDonatiPoz poz in pozlar)
        {
            List<DemirSatiri> satirlar = liste.Satirlar.Where(r => r.KaynakPoz == poz.Poz).ToList();
            if (satirlar.Count == 0)
            {
                sonuc.Add(poz);
                continue;
            }
            double kg = satirlar.Sum(r => r.AgirlikKg) * liste.FireKat;
            double boy = poz.Boy;
            if (!satirlar[0].Boyuna)
            {
                double metreBasina = Bas(poz.Eleman, "PAYANDA") ? satirlar[0].AdetM : 100.0 / poz.AralikCm;
                boy = satirlar.Sum(r => r.ToplamBoyM) / Math.Max(1e-9, metreBasina);
            }
            sonuc.Add(poz with { Boy = boy, KgPerM = kg });
        }
        return sonuc;
    }

    /// <summary>
    /// Mutable section record filled once by Geometri; lengths in metres, levels as y coordinates
    /// of the wall polygon.
    /// </summary>
    private sealed class G
    {
        public double Pas;
        public double TabanY;
        public double Tb;
        /// <summary>
        /// Top of the footing slab, the level stems, starters and lap zones are measured from.
        /// </summary>
        public double PlakUst;
        public double Top;
        public double B;
        public double Toe;
        public double C1;
        public double C2;
        /// <summary>
        /// Heel width left after toe and bottom stem thickness, never negative.
        /// </summary>
        public double Heel;
        /// <summary>
        /// Stem height from slab top to wall top, at least 0.1 m.
        /// </summary>
        public double Hg;
        public double MinY;
        public double MaxX;
        public double MinX;
        public bool Rc;
        public bool TasPlak;
    }
}
