/*
 * Checks a soil-nailed wall's shotcrete facing, its mesh and its nail rows, and judges wall
 * displacement. Kaplama turns the largest nail force into a head force through BaslikKuvvetiTanimi
 * and spreads it as pressure over one nail cell. It then derives per-metre moments and compares
 * them with the mesh capacity, a TS 500 steel requirement and punching around the head plate.
 * KaplamaGirdisi.HasirUygula has to run before Kaplama so the mesh areas and HasirTanimli are set.
 * HasirKatalogu parses mesh names and loads its catalogue file once into static fields shared by
 * every call. SiraSonuclari walks each active nail row along its axis to the slip surface and
 * weighs pull-out and steel design forces against the factored demand.
 */
using System.Globalization;
using System.Text.Json;
using System.Text.RegularExpressions;

namespace Renvefen.Core;

/// <summary>Püskürtme beton kaplama tanımı (geçici ve nihai).</summary>
public sealed class PuskurtmeBetonKaplama
{
    public double GeciciKalinlikM { get; set; } = 0.10;
    public double KaliciKalinlikM { get; set; } = 0.20;
    public string BetonSinifi { get; set; } = "C25/30";
    /// <summary>
    /// The default is in the Q/R name form that HasirKatalogu.AdCozumle accepts: 'Q221/221' parses
    /// to 221 mm²/m in each direction.
    /// </summary>
    public string HasirTanimi { get; set; } = "Q221/221";
    public bool HasirBoyunaDusey { get; set; } = true;
    /// <summary>Başlık plakasının kenar boyu (m).</summary>
    public double PlakaKenarM { get; set; } = 0.20;
    public double PlakaKalinligiMm { get; set; } = 20;
    /// <summary>Taze püskürtme betonun elastisite modülü (PLAXIS aktarımı için).</summary>
    public double TazeEMpa { get; set; } = 10000;
    public double SertlesmisEMpa { get; set; } = 30000;
    public NihaiKaplamaTanimi? Nihai { get; set; } = new NihaiKaplamaTanimi();
}

/// <summary>Zemin çivisi kısmi katsayıları.</summary>
public sealed class CiviKismiKatsayilari
{
    /// <summary>Çelik kısmi katsayısı; 0 ya da negatif ise 1,15 kullanılır.</summary>
    public double GammaS { get; set; } = 1.15;
    public double GammaC { get; set; } = 1.5;
    /// <summary>Çeper (sıyrılma) direnci kısmi katsayısı.</summary>
    public double GammaTb { get; set; } = 1.4;
    /// <summary>Model katsayısı.</summary>
    public double GammaSd { get; set; } = 1.0;
    public double GammaK { get; set; } = 1.0;

    /// <summary>Olağan dışı risk: etki katsayıları %10 artırılır.</summary>
    public bool AnormalRisk { get; set; }
    /// <summary>Başlık plakası altında ezme tahkiki etkin mi.</summary>
    public bool EzmeEtkin { get; set; }

    /// <summary>
    /// A zero or negative entry falls back to 1.15 (GammaS = 0 gives 1.15), so divisions by this
    /// property never see zero.
    /// </summary>
    public double GammaSEtkin => GammaS > 0 ? GammaS : 1.15;

    /// <summary>Olağan dışı riskte katsayıyı 1,1 ile artırır.</summary>
    public double Artir(double katsayi) => AnormalRisk ? katsayi * 1.1 : katsayi;

    /// <summary>Talebe uygulanan etki katsayısı: kalıcı durumda 1,35, geçici/deprem durumunda 1,0 (risk artırımıyla).</summary>
    public double EtkiKatsayisi(bool gecici) => Artir(gecici ? 1.0 : 1.35);

    /// <summary>
    /// τbu kaynağına göre sıyrılma direnci zinciri: birleşik katsayı γtb·γsd. Deneyden gelen
    /// değerlerde deney değerlendirme esası ve zemin sınıfı açıklamaya yazılır; kaynağı tanımsız
    /// değer geçersizdir.
    /// </summary>
    public KatsayiZinciri Zincir(QsKaynagi kaynak, DeneyKsiEsasi ksi, DeneyZeminSinifi zemin)
    {
        // An undefined source returns an invalid chain whose Birlesik is NaN rather than the
        // default 1.0, so any product with it stays NaN instead of passing as an unfactored value.
        if (kaynak == QsKaynagi.Tanimsiz)
            return new KatsayiZinciri { Gecerli = false, Birlesik = double.NaN, Hata = Diagnostics.Pick("τbu kaynağı tanımsız", "τbu source undefined") };
        // γsd falls back to 1.0 when not positive; with the defaults the combined factor is
        // 1.4·1.0 = 1.4.
        double gsd = GammaSd > 0 ? GammaSd : 1.0;
        double birlesik = GammaTbEtkin * gsd;
        // Factors print with up to two decimals and the product with three. The test evaluation
        // basis and soil class are appended only for Deney, and the class is left out when it is
        // Secilmedi.
        string metin = string.Format(System.Globalization.CultureInfo.CurrentCulture, "γtb·γsd = {0:0.##}·{1:0.##} = {2:0.###} ({3}{4})",
            GammaTbEtkin, gsd, birlesik, kaynak,
            kaynak == QsKaynagi.Deney ? ", " + ksi + (zemin == DeneyZeminSinifi.Secilmedi ? string.Empty : ", " + zemin) : string.Empty);
        return new KatsayiZinciri { Gecerli = true, Birlesik = birlesik, Metin = metin };
    }
    /// <summary>
    /// Same fallback rule as GammaSEtkin: a non-positive γc gives 1.5 and a non-positive γtb gives
    /// 1.4.
    /// </summary>
    public double GammaCEtkin => GammaC > 0 ? GammaC : 1.5;
    public double GammaTbEtkin => GammaTb > 0 ? GammaTb : 1.4;

    /// <summary>
    /// MemberwiseClone is enough here because every field is a double or a bool, so the copy shares
    /// nothing with the original.
    /// </summary>
    public CiviKismiKatsayilari Kopya() => (CiviKismiKatsayilari)MemberwiseClone();
}

/// <summary>Sıyrılma direncinin kısmi katsayı zinciri.</summary>
public sealed class KatsayiZinciri
{
    public bool Gecerli { get; init; }
    /// <summary>
    /// Defaults to 1.0, so a chain built without setting Birlesik means no reduction; Zincir always
    /// sets it, to NaN when invalid.
    /// </summary>
    public double Birlesik { get; init; } = 1.0;
    public string Metin { get; init; } = string.Empty;
    public string Hata { get; init; } = string.Empty;
}

/// <summary>Kaplama eğilme ve zımbalama tahkikinin girdisi.</summary>
public sealed class KaplamaGirdisi
{
    /// <summary>
    /// With the defaults (0.10 m, 25 mm cover), FaydaliYukseklikMm is min(50, 75) = 50 mm; a 0.04 m
    /// facing gives min(20, 15) = 15 mm.
    /// </summary>
    public double KalinlikM { get; set; } = 0.10;
    public double FckMpa { get; set; } = 25;
    public double PasPayiMm { get; set; } = 25;
    public double PlakaKenarM { get; set; } = 0.20;
    public double GammaC { get; set; } = 1.5;
    public double GammaS { get; set; } = 1.15;
    public double HasirFyMpa { get; set; } = 500;
    public string HasirAdi { get; set; } = string.Empty;
    public double HasirAsDuseyMm2PerM { get; set; }
    public double HasirAsYatayMm2PerM { get; set; }
    /// <summary>
    /// Only HasirUygula sets this. Assigning the area properties directly leaves it false, so
    /// Kaplama still uses those areas for capacity but returns null adequacy verdicts.
    /// </summary>
    public bool HasirTanimli { get; private set; }
    public HasirOkuma? HasirOkumasi { get; private set; }
    /// <summary>Zımbalama dayanımı fctd (MPa).</summary>
    public double ZimbalamaDayanimiMpa { get; set; } = double.NaN;
    /// <summary>Zımbalama dayanımının nereden geldiği.</summary>
    public TahkikKaynagi ZimbalamaKaynagi { get; set; }

    /// <summary>Faydalı yükseklik: kalınlığın yarısı (hasır ortada varsayılır), en az kalınlık − pas payı.</summary>
    public double FaydaliYukseklikMm => Math.Max(0.0, Math.Min(KalinlikM * 1000.0 / 2.0, KalinlikM * 1000.0 - PasPayiMm));

    /// <summary>
    /// Copies the parsed mesh into the area fields and flags. A reading without a mesh clears them
    /// to zero, which gives Kaplama zero capacity and infinite flexure ratios.
    /// </summary>
    public void HasirUygula(HasirOkuma okuma)
    {
        HasirOkumasi = okuma;
        // okuma?.Hasir keeps a null argument from throwing; it lands in the else branch, with
        // HasirOkumasi set to null.
        if (okuma?.Hasir is { } h)
        {
            HasirTanimli = true;
            HasirAdi = h.Ad;
            HasirAsDuseyMm2PerM = h.AsDuseyMm2PerM;
            HasirAsYatayMm2PerM = h.AsYatayMm2PerM;
        }
        else
        {
            HasirTanimli = false;
            HasirAdi = string.Empty;
            HasirAsDuseyMm2PerM = 0;
            HasirAsYatayMm2PerM = 0;
        }
    }

    /// <summary>TS 500: fctd = 0,35·√fck / γc.</summary>
    public void ZimbalamayiTuret()
    {
        // Example: fck 25 MPa and γc 1.5 give 0.35·√25/1.5 ≈ 1.167 MPa. A non-positive input
        // yields NaN with source Yok, and Kaplama then applies the same formula itself.
        if (FckMpa > 0 && GammaC > 0)
        {
            ZimbalamaDayanimiMpa = 0.35 * Math.Sqrt(FckMpa) / GammaC;
            ZimbalamaKaynagi = TahkikKaynagi.Turetildi;
        }
        else
        {
            ZimbalamaDayanimiMpa = double.NaN;
            ZimbalamaKaynagi = TahkikKaynagi.Yok;
        }
    }
}

/// <summary>Bir tahkik değerinin kaynağı: yok, girildi ya da başka değerlerden türetildi.</summary>
public enum TahkikKaynagi
{
    Yok,
    Girildi,
    Turetildi
}

/// <summary>Kaplama tahkikinin sonucu.</summary>
public sealed class KaplamaSonucu
{
    /// <summary>
    /// False only when Kaplama rejects its input; every number then keeps its default, and
    /// Gecersizlik holds the reason.
    /// </summary>
    public bool Gecerli { get; init; }
    public string Gecersizlik { get; init; } = string.Empty;
    public double BaslikKuvvetiKn { get; init; }
    public double ZimbalamaYukuKn { get; init; }
    public double KaplamaBasinciKpa { get; init; }
    public double ToplamMomentKnm { get; init; }
    public double MesnetMomentiKnm { get; init; }
    public double AciklikMomentiKnm { get; init; }
    public double KolonSeridiMomentiKnm { get; init; }
    public double DuseyMomentKnmPerM { get; init; }
    public double YatayMomentKnmPerM { get; init; }
    public double MomentKapasitesiDuseyKnmPerM { get; init; }
    public double MomentKapasitesiYatayKnmPerM { get; init; }
    /// <summary>
    /// Ratios default to NaN, which Yeterli does not count as exceeding 1.
    /// </summary>
    public double DuseyEgilmeOrani { get; init; } = double.NaN;
    public double YatayEgilmeOrani { get; init; } = double.NaN;
    public double GerekliAsDuseyMm2PerM { get; init; } = double.NaN;
    public double GerekliAsYatayMm2PerM { get; init; } = double.NaN;
    public double ZimbalamaCevresiM { get; init; }
    public double ZimbalamaKapasitesiKn { get; init; }
    public double ZimbalamaOrani { get; init; } = double.NaN;
    /// <summary>İki yönün büyüğü: gereken donatı (mm²/m).</summary>
    public double GerekliAsMm2PerM => double.IsNaN(GerekliAsDuseyMm2PerM) ? GerekliAsYatayMm2PerM
        : double.IsNaN(GerekliAsYatayMm2PerM) ? GerekliAsDuseyMm2PerM : Math.Max(GerekliAsDuseyMm2PerM, GerekliAsYatayMm2PerM);
    /// <summary>Kaplamanın taşıyabildiği en büyük başlık kuvveti (kN): eğilme ve zımbalamanın küçüğü.</summary>
    public double TasinabilirBaslikKuvvetiKn
    {
        get
        {
            // Each ratio is demand over capacity, so head force divided by a ratio is the head
            // force that brings that check to exactly 1. Example: 70 kN with flexure 2.72 and
            // punching 1.20 gives min(25.7, 58.3) = 25.7 kN.
            double egilme = Math.Max(DuseyEgilmeOrani, YatayEgilmeOrani);
            // A non-positive, NaN or infinite ratio yields 0 for that check, so a missing mesh
            // (infinite ratio) makes the carriable force 0.
            double e = egilme > 0 && double.IsFinite(egilme) ? BaslikKuvvetiKn / egilme : 0.0;
            double z = ZimbalamaOrani > 0 && double.IsFinite(ZimbalamaOrani) ? BaslikKuvvetiKn / ZimbalamaOrani : 0.0;
            return Math.Min(e, z);
        }
    }
    /// <summary>Taşınabilir kuvveti sınırlayan tahkik.</summary>
    public string TasimayiSinirlayan => Math.Max(DuseyEgilmeOrani, YatayEgilmeOrani) >= ZimbalamaOrani
        ? Diagnostics.Pick("eğilme", "flexure") : Diagnostics.Pick("zımbalama", "punching");
    public bool HasirTanimli { get; init; }
    public HasirDegerlendirme? Hasir { get; init; }
    public Ts500EgilmeSonucu? Ts500 { get; init; }
    /// <summary>
    /// Get-only list filled after construction; Kaplama adds the TS 500 message here when that
    /// calculation fails.
    /// </summary>
    public List<string> Notlar { get; } = new List<string>();

    /// <summary>
    /// Each ratio may exceed 1 by at most 1e-12 to absorb rounding; a NaN ratio fails no
    /// comparison, so it does not mark the facing inadequate.
    /// </summary>
    public bool Yeterli => Gecerli
        && !(DuseyEgilmeOrani > 1.000000000001) && !(YatayEgilmeOrani > 1.000000000001)
        && !(ZimbalamaOrani > 1.000000000001);
}

/// <summary>
/// Kaplamaya etkiyen başlık kuvvetinin tanımı (KDYY): çivi aralığı 1 m'nin altında 0,6·T,
/// 1–3 m arasında (0,5 + (s − 0,5)/5)·T, 3 m ve üstünde T.
/// </summary>
public sealed class BaslikKuvvetiTanimi
{
    public double Oran { get; init; } = 1.0;
    public double AralikM { get; init; }

    /// <summary>
    /// Piecewise but continuous: s = 0.8 gives 0.6, s = 1.0 gives 0.5 + 0.5/5 = 0.6, s = 1.5 gives
    /// 0.7 and s = 3.0 gives 1.0, so the ratio never jumps at the breakpoints.
    /// </summary>
    public static double KdyyOrani(double aralikM) =>
        aralikM < 1.0 ? 0.6 : aralikM < 3.0 ? 0.5 + (aralikM - 0.5) / 5.0 : 1.0;

    public static BaslikKuvvetiTanimi Kdyy(double yatayAralikM, double duseyAralikM)
    {
        // The larger spacing governs: 1.2 m by 1.8 m uses s = 1.8 and a ratio of 0.5 + 1.3/5 =
        // 0.76.
        double s = Math.Max(yatayAralikM, duseyAralikM);
        return new BaslikKuvvetiTanimi { AralikM = s, Oran = KdyyOrani(s) };
    }

    /// <summary>
    /// Scales the largest nail force; with Oran 0.7, a 100 kN force gives a 70 kN head force.
    /// </summary>
    public double Kuvvet(double tmaksKn) => Oran * tmaksKn;
}

/// <summary>Zemin çivisi tahkikleri: kaplama, sıra sonuçları, deplasman ölçütü.</summary>
public static partial class ZeminCivisiTahkik
{
    /// <summary>
    /// Kaplama tahkiki: başlık kuvveti, kaplama basıncı, kolon şeridi momenti (direkt tasarım:
    /// M0 = p·s³/8, mesnet 0,65·M0, açıklık 0,35·M0, kolon şeridi 0,75·Mmesnet + 0,6·Maçıklık,
    /// s/2 genişliğe dağıtılır), TS 500 eğilme donatısı ve başlık plakası çevresinde zımbalama.
    /// </summary>
    public static KaplamaSonucu Kaplama(KaplamaGirdisi g, BaslikKuvvetiTanimi tanim, double tmaksKn, double yatayAralikM, double duseyAralikM)
    {
        // The negated comparisons also reject NaN inputs, which a plain '<= 0' test would let
        // through.
        if (g == null || !(g.KalinlikM > 0) || !(g.FckMpa > 0) || !(tmaksKn > 0) || !(yatayAralikM > 0) || !(duseyAralikM > 0))
        {
            return new KaplamaSonucu
            {
                Gecerli = false,
                Gecersizlik = Diagnostics.Pick("Kaplama tahkiki için kalınlık, beton sınıfı, kuvvet ve aralıklar pozitif olmalıdır.",
                    "Facing check needs positive thickness, concrete class, force and spacings.")
            };
        }
        // The larger spacing is the span. Example used below: 100 kN at 1.5 m by 1.5 m with Kdyy
        // gives a 70 kN head force.
        double s = Math.Max(yatayAralikM, duseyAralikM);
        // Without a definition, the full maximum force acts on the head.
        double baslik = tanim?.Kuvvet(tmaksKn) ?? tmaksKn;
        // Pressure is the head force over one nail's tributary area: 70/(1.5·1.5) ≈ 31.1 kPa.
        double basinc = baslik / (yatayAralikM * duseyAralikM);
        // Total panel moment p·s³/8 in kNm: 31.1·3.375/8 ≈ 13.1, split into support 8.53 and span
        // 4.59.
        double m0 = basinc * s * s * s / 8.0;
        double mesnet = 0.65 * m0, aciklik = 0.35 * m0;
        // Column strip moment 0.75·8.53 + 0.6·4.59 ≈ 9.15 kNm, spread over s/2 = 0.75 m, gives ≈
        // 12.2 kNm/m; the same value serves both directions.
        double kolon = 0.75 * mesnet + 0.6 * aciklik;
        double mPerM = kolon / (0.5 * s);
        double d = g.FaydaliYukseklikMm;
        // Max(…, 1e-9) keeps a zero or negative partial factor from dividing by zero; with the
        // defaults, fyd = 500/1.15 ≈ 435 MPa and fcd = 25/1.5 ≈ 16.7 MPa.
        double fyd = g.HasirFyMpa / Math.Max(g.GammaS, 1e-9);
        double fcd = g.FckMpa / Math.Max(g.GammaC, 1e-9);
        // When Ts500Egilme reports invalid, the requirement becomes NaN, which later turns off
        // both adequacy verdicts and the catalogue suggestion.
        var ts500 = Ts500Egilme.Hesapla(g.FckMpa, g.HasirFyMpa, g.GammaC, g.GammaS, d, mPerM);
        double gerekliAs = ts500.Gecerli ? ts500.AsMm2PerM : double.NaN;

        // Capacity of the provided mesh per metre: As·fyd·(d − a/2), a = As·fyd/(0.85·fcd·1000).
        double Kapasite(double asMm2) =>
            asMm2 > 0 && d > 0 && fcd > 0
                ? asMm2 * fyd * (d - asMm2 * fyd / (0.85 * fcd * 1000.0) / 2.0) / 1e6
                : 0.0;
        // Example: 221 mm²/m with fyd 435 and fcd 16.7 gives a ≈ 6.8 mm, a lever arm of 50 − 3.4 ≈
        // 46.6 mm and a capacity of ≈ 4.48 kNm/m; the 1e6 converts N·mm to kN·m.
        double mrDusey = Kapasite(g.HasirAsDuseyMm2PerM), mrYatay = Kapasite(g.HasirAsYatayMm2PerM);
        // No area or no depth gives zero capacity and an infinite ratio, so a missing mesh fails
        // flexure rather than dividing by zero; 12.2/4.48 ≈ 2.72.
        double oranDusey = mrDusey > 0 ? mPerM / mrDusey : double.PositiveInfinity;
        double oranYatay = mrYatay > 0 ? mPerM / mrYatay : double.PositiveInfinity;

        // Punching perimeter at d/2 from the plate edge: 4·(a + d).
        double plaka = Math.Max(0.0, g.PlakaKenarM);
        // The perimeter lies d/2 outside each plate edge, adding d to each side: a 0.20 m plate
        // and 50 mm depth give 4·0.25 = 1.0 m; a negative plate size counts as 0.
        double cevre = 4.0 * (plaka + d / 1000.0);
        // An entered or derived fctd is used when finite; otherwise the ZimbalamayiTuret formula
        // is applied here.
        double fctd = double.IsFinite(g.ZimbalamaDayanimiMpa) ? g.ZimbalamaDayanimiMpa : 0.35 * Math.Sqrt(g.FckMpa) / Math.Max(g.GammaC, 1e-9);
        // MPa·1000 is kPa, and times perimeter and depth in metres this gives kN: 1167·1.0·0.05 ≈
        // 58.3 kN, so a 70 kN head force gives a punching ratio ≈ 1.20.
        double zimbalamaKap = fctd * 1000.0 * cevre * (d / 1000.0);
        double zimbalamaYuku = baslik;

        // The single moment yields one requirement, so both directions share it. Verdicts are null
        // when no mesh was applied or the requirement is not finite, and a suggestion is sought
        // only for a finite requirement.
        var hasir = new HasirDegerlendirme
        {
            Okuma = g.HasirOkumasi ?? new HasirOkuma { Bos = true },
            GerekliDuseyMm2PerM = gerekliAs,
            GerekliYatayMm2PerM = gerekliAs,
            DuseyYeterli = g.HasirTanimli && double.IsFinite(gerekliAs) ? g.HasirAsDuseyMm2PerM >= gerekliAs - 1e-9 : null,
            YatayYeterli = g.HasirTanimli && double.IsFinite(gerekliAs) ? g.HasirAsYatayMm2PerM >= gerekliAs - 1e-9 : null,
            Oneri = double.IsFinite(gerekliAs) ? HasirKatalogu.Oner(gerekliAs, gerekliAs) : null,
        };

        // The punching ratio becomes infinite when capacity is zero, as with zero effective depth.
        var sonuc = new KaplamaSonucu
        {
            Gecerli = true,
            BaslikKuvvetiKn = baslik,
            ZimbalamaYukuKn = zimbalamaYuku,
            KaplamaBasinciKpa = basinc,
            ToplamMomentKnm = m0,
            MesnetMomentiKnm = mesnet,
            AciklikMomentiKnm = aciklik,
            KolonSeridiMomentiKnm = kolon,
            DuseyMomentKnmPerM = mPerM,
            YatayMomentKnmPerM = mPerM,
            MomentKapasitesiDuseyKnmPerM = mrDusey,
            MomentKapasitesiYatayKnmPerM = mrYatay,
            DuseyEgilmeOrani = oranDusey,
            YatayEgilmeOrani = oranYatay,
            GerekliAsDuseyMm2PerM = gerekliAs,
            GerekliAsYatayMm2PerM = gerekliAs,
            ZimbalamaCevresiM = cevre,
            ZimbalamaKapasitesiKn = zimbalamaKap,
            ZimbalamaOrani = zimbalamaKap > 0 ? zimbalamaYuku / zimbalamaKap : double.PositiveInfinity,
            HasirTanimli = g.HasirTanimli,
            Hasir = hasir,
            Ts500 = ts500,
        };
        // The TS 500 message is kept as a note only when that calculation failed and gave a
        // reason.
        if (!ts500.Gecerli && !string.IsNullOrEmpty(ts500.Metin))
            sonuc.Notlar.Add(ts500.Metin);
        return sonuc;
    }

    /// <summary>
    /// Deplasman ölçütü: ölçülen/hesaplanan yatay deplasmanın kazı derinliğine oranı ve
    /// izin verilen sınır (H/333 ≈ %0,3 H). Deplasman bilinmiyorsa oran NaN, sınır null.
    /// </summary>
    public static (double Oran, double? Sinir, string Explanation) DeplasmanKriteri(double kaziDerinligiM, double? yatayDeplasmanM)
    {
        // Limit as a fraction of excavation depth: 0.003 is 0.3 %.
        const double sinir = 0.003;
        // A non-positive or NaN depth, or a missing or non-finite displacement, returns a NaN
        // ratio and a null limit.
        if (!(kaziDerinligiM > 0) || yatayDeplasmanM is not { } dh || !double.IsFinite(dh))
        {
            return (double.NaN, null, Diagnostics.Pick(
                "Yatay deplasman verilmedi; δh/H ölçütü (≤ %0,3) değerlendirilemedi.",
                "No horizontal displacement given; the δh/H criterion (≤ 0.3%) was not evaluated."));
        }
        // The direction of movement is ignored: δh = −0.025 m over H = 10 m gives 0.0025, i.e.
        // 0.25 %, within the limit; equality also counts as satisfied.
        double oran = Math.Abs(dh) / kaziDerinligiM;
        string metin = string.Format(CultureInfo.CurrentCulture, Diagnostics.Pick(
            "δh/H = {0:0.###}% (sınır {1:0.###}%): {2}.", "δh/H = {0:0.###}% (limit {1:0.###}%): {2}."),
            oran * 100.0, sinir * 100.0,
            oran <= sinir ? Diagnostics.Pick("sağlanıyor", "satisfied") : Diagnostics.Pick("aşılıyor", "exceeded"));
        return (oran, sinir, metin);
    }
}

/// <summary>
/// Kaynak hasır kataloğu. Hasır adları "Q257/257" ya da "R257/126" biçimindedir (boyuna/enine
/// kesit alanı, mm²/m; Q kare, R dikdörtgen). Katalog satırları varsa uygulama klasöründeki
/// <c>data/hasir_katalogu.json</c> dosyasından okunur; ad biçimi katalogsuz da çözülür.
/// </summary>
public static class HasirKatalogu
{
    /// <summary>
    /// Accepts Q or R in either case, a first area and an optional '/second' area, each with a dot
    /// or comma decimal and optional spaces, so 'r 257 / 126' matches.
    /// </summary>
    private static readonly Regex AdDeseni = new Regex(@"^\s*([QRqr])\s*(\d+(?:[.,]\d+)?)\s*(?:/\s*(\d+(?:[.,]\d+)?))?\s*$", RegexOptions.CultureInvariant);
    /// <summary>
    /// Both caches live for the process: the first Katalog call fills them, and later changes to
    /// the file are not reread.
    /// </summary>
    private static List<HasirTipi>? _katalog;
    private static HasirKatalogDosyasi? _dosya;

    /// <summary>
    /// Resolved under the application base directory, with '.' used if that is null.
    /// </summary>
    public static string DosyaYolu => Path.Combine(AppDomain.CurrentDomain.BaseDirectory ?? ".", "data", "hasir_katalogu.json");

    private static List<HasirTipi> Katalog()
    {
        // An empty list is cached too, so a missing or unreadable file is tried only once.
        if (_katalog != null) return _katalog;
        var liste = new List<HasirTipi>();
        try
        {
            if (File.Exists(DosyaYolu))
            {
                _dosya = JsonSerializer.Deserialize<HasirKatalogDosyasi>(File.ReadAllText(DosyaYolu));
                // Rows whose name does not parse are skipped; areas come from the parsed name,
                // while diameters and spacings come from the row.
                foreach (var satir in _dosya?.Satirlar ?? new List<HasirKatalogSatiri>())
                {
                    var (gecerli, seri, boyuna, enine, _) = AdCozumle(satir.Ad);
                    if (!gecerli) continue;
                    liste.Add(new HasirTipi
                    {
                        Ad = satir.Ad.Trim(), Seri = seri, AsBoyunaMm2PerM = boyuna, AsEnineMm2PerM = enine,
                        CapBoyunaMm = satir.CapBoyunaMm, CapEnineMm = satir.CapEnineMm,
                        AralikBoyunaMm = satir.AralikBoyunaMm, AralikEnineMm = satir.AralikEnineMm, Katalogda = true
                    });
                }
            }
        }
        catch (Exception ex) when (ex is IOException or JsonException or UnauthorizedAccessException)
        {
            // A read, parse or access failure discards rows already collected, so the catalogue
            // ends up either complete or empty.
            liste.Clear();
        }
        _katalog = liste;
        return liste;
    }

    public static IReadOnlyList<HasirTipi> Hasirlar() => Katalog();

    /// <summary>Kataloğun durumu (satır sayısı ve doğrulama notu).</summary>
    public static string Durum()
    {
        // With no rows, explains the fallback to name parsing; otherwise gives the count plus the
        // file's verification note if that note is not blank.
        var k = Katalog();
        if (k.Count == 0)
            return Diagnostics.Pick("hasır kataloğu yüklenmedi; adlar Q/R biçiminden okunur.", "mesh catalogue not loaded; names are read from the Q/R form.");
        string not = Diagnostics.Pick(_dosya?.DogrulanmaNotu ?? string.Empty, _dosya?.DogrulanmaNotuEn ?? string.Empty);
        return string.Format(CultureInfo.CurrentCulture, Diagnostics.Pick("{0} hasır tipi", "{0} mesh types"), k.Count)
               + (string.IsNullOrWhiteSpace(not) ? string.Empty : " — " + not);
    }

    /// <summary>"Q257/257" → (true, 'Q', 257, 257, ""); tek değerli Q adı iki yönde aynı alanı verir.</summary>
    public static (bool Gecerli, char Seri, double BoyunaMm2PerM, double EnineMm2PerM, string Hata) AdCozumle(string tanim)
    {
        // A blank definition is invalid, with NaN areas.
        if (string.IsNullOrWhiteSpace(tanim))
            return (false, ' ', double.NaN, double.NaN, Diagnostics.Pick("hasır tanımı boş", "mesh definition is empty"));
        var m = AdDeseni.Match(tanim);
        if (!m.Success)
            return (false, ' ', double.NaN, double.NaN, string.Format(Diagnostics.Pick("'{0}' hasır adı olarak okunamadı (ör. Q257/257)", "'{0}' could not be read as a mesh name (e.g. Q257/257)"), tanim.Trim()));
        // The series letter is upper-cased, so 'q' and 'Q' are the same series.
        char seri = char.ToUpperInvariant(m.Groups[1].Value[0]);
        // Comma decimals become dots and are parsed invariantly, so '188,5' gives 188.5 in any
        // culture.
        double Sayi(string v) => double.Parse(v.Replace(',', '.'), CultureInfo.InvariantCulture);
        double boyuna = Sayi(m.Groups[2].Value);
        // Without a second number, Q repeats the first area ('Q257' → 257/257), while R gets NaN
        // and is rejected below.
        double enine = m.Groups[3].Success ? Sayi(m.Groups[3].Value) : (seri == 'Q' ? boyuna : double.NaN);
        // Zero areas such as 'Q0/0' are rejected too.
        if (!(boyuna > 0) || !(enine > 0))
            return (false, seri, double.NaN, double.NaN, string.Format(Diagnostics.Pick("'{0}' için iki yönün alanı verilmeli", "'{0}' needs the area in both directions"), tanim.Trim()));
        return (true, seri, boyuna, enine, string.Empty);
    }

    public static HasirOkuma Oku(string tanim, bool boyunaDusey)
    {
        // A blank definition is marked empty and carries no error text.
        if (string.IsNullOrWhiteSpace(tanim))
            return new HasirOkuma { Bos = true };
        var (gecerli, seri, boyuna, enine, hata) = AdCozumle(tanim);
        if (!gecerli)
            return new HasirOkuma { Hata = hata };
        string ad = tanim.Trim();
        // A catalogue row with the same trimmed name, ignoring case, wins over the parsed areas
        // and brings its wire data; otherwise a type is built from the name alone.
        HasirTipi? katalogda = Katalog().FirstOrDefault(h => string.Equals(h.Ad, ad, StringComparison.OrdinalIgnoreCase));
        HasirTipi tip = (katalogda ?? new HasirTipi { Ad = ad, Seri = seri, AsBoyunaMm2PerM = boyuna, AsEnineMm2PerM = enine }).Yonlu(boyunaDusey);
        return new HasirOkuma { Hasir = tip, Metin = ad };
    }

    /// <summary>İki yönde de gereken alanı sağlayan en küçük toplam alanlı katalog hasırı; yoksa null.</summary>
    public static HasirTipi? Oner(double gerekliDusey, double gerekliYatay)
    {
        // Every catalogue mesh is tried in both placements. A NaN requirement leaves that
        // direction unconstrained, and the strict '<' keeps the first candidate on equal total
        // area.
        HasirTipi? en = null;
        foreach (var h in Katalog())
        {
            foreach (bool yon in new[] { true, false })
            {
                var y = h.Yonlu(yon);
                if ((double.IsNaN(gerekliDusey) || y.AsDuseyMm2PerM >= gerekliDusey - 1e-9)
                    && (double.IsNaN(gerekliYatay) || y.AsYatayMm2PerM >= gerekliYatay - 1e-9)
                    && (en == null || y.ToplamAsMm2PerM < en.ToplamAsMm2PerM))
                    en = y;
            }
        }
        // Null when the catalogue is empty or no mesh is large enough.
        return en;
    }

    public static HasirDegerlendirme Degerlendir(string tanim, double gerekliDusey, double gerekliYatay, bool gereklilik)
    {
        // Always reads with longitudinal wires vertical, whatever placement other callers of Oku
        // choose.
        var okuma = Oku(tanim, true);
        var h = okuma.Hasir;
        // A verdict is null when no check is required, the mesh area is missing or the requirement
        // is not finite; the 1e-9 lets an exact match count as adequate.
        bool? Yeter(double? var, double gerek) =>
            !gereklilik || var is null || !double.IsFinite(gerek) ? null : var.Value >= gerek - 1e-9;
        // A suggestion is sought only if at least one requirement is finite; the no-match note
        // appears whenever a check is required and no suggestion exists.
        var oneri = gereklilik && (double.IsFinite(gerekliDusey) || double.IsFinite(gerekliYatay))
            ? Oner(gerekliDusey, gerekliYatay) : null;
        return new HasirDegerlendirme
        {
            Okuma = okuma,
            GerekliDuseyMm2PerM = gereklilik ? gerekliDusey : double.NaN,
            GerekliYatayMm2PerM = gereklilik ? gerekliYatay : double.NaN,
            DuseyYeterli = Yeter(h?.AsDuseyMm2PerM, gerekliDusey),
            YatayYeterli = Yeter(h?.AsYatayMm2PerM, gerekliYatay),
            Oneri = oneri,
            OneriNotu = oneri == null && gereklilik
                ? Diagnostics.Pick("katalogda uygun hasır bulunamadı", "no suitable mesh in the catalogue")
                : string.Empty,
        };
    }

    public static string Metin(HasirDegerlendirme d, IFormatProvider? bicim = null)
    {
        bicim ??= CultureInfo.CurrentCulture;
        // Without a parsed mesh, the text is either the not-selected message or the parse error.
        if (d.Okuma.Hasir is not { } h)
            return d.Okuma.Bos ? Diagnostics.Pick("hasır seçilmedi", "no mesh selected") : d.Okuma.Hata;
        // Null verdicts print as a dash.
        string Hukum(bool? b) => b is null ? "—" : b.Value ? Diagnostics.Pick("yeterli", "adequate") : Diagnostics.Pick("yetersiz", "inadequate");
        string s = string.Format(bicim, Diagnostics.Pick("{0}: düşey {1:0} mm²/m ({2}), yatay {3:0} mm²/m ({4})", "{0}: vertical {1:0} mm²/m ({2}), horizontal {3:0} mm²/m ({4})"),
            h.Ad, h.AsDuseyMm2PerM, Hukum(d.DuseyYeterli), h.AsYatayMm2PerM, Hukum(d.YatayYeterli));
        // A suggestion takes precedence over the no-match note.
        if (d.Oneri != null)
            s += string.Format(bicim, Diagnostics.Pick("; öneri {0}", "; suggested {0}"), d.Oneri.Ad);
        else if (!string.IsNullOrEmpty(d.OneriNotu))
            s += "; " + d.OneriNotu;
        return s;
    }

    /// <summary>Hasırın hangi doğrultuda yerleştirildiğinin kabul cümlesi.</summary>
    public static string KabulMetni(bool boyunaDusey) => boyunaDusey
        ? Diagnostics.Pick("Kabul: hasırın boyuna telleri düşey doğrultudadır.", "Assumption: the mesh's longitudinal wires are vertical.")
        : Diagnostics.Pick("Kabul: hasırın boyuna telleri yatay doğrultudadır.", "Assumption: the mesh's longitudinal wires are horizontal.");
}

/// <summary>Bir çivi sırasının tasarım kuvvetini hangi dirençin belirlediği.</summary>
public enum CiviDirenciBelirleyen
{
    Yok,
    Siyrilma,
    Celik
}

/// <summary>Kritik yüzeye göre bir çivi sırasının sonuçları (sıyrılma, çelik, talep, KDYY başlık kontrolü).</summary>
public sealed class CiviSirasiSonucu
{
    public int No { get; init; }
    public double BaslikKotu { get; init; }
    /// <summary>Çivi başı kayan kütlenin içinde mi (yüzey başın arkasından geçiyor).</summary>
    public bool BaslikIceride { get; init; }
    /// <summary>Çivi kayma yüzeyini kesmiyor (etkin boy yok).</summary>
    public bool YuzeyKesmiyor => !(EtkinBoyM > 1e-9 && IcerideKalanBoyM > 1e-9);
    /// <summary>Kayma yüzeyinin arkasında kalan (etkin) boy.</summary>
    public double EtkinBoyM { get; init; }
    /// <summary>Kayan kütle içinde kalan boy (baştan yüzeye kadar).</summary>
    public double IcerideKalanBoyM { get; init; }
    public double SiyrilmaKapasitesiKn { get; init; }
    public double SiyrilmaTasarimKn { get; init; }
    public double CelikKapasitesiKn { get; init; }
    public double CelikTasarimKn { get; init; }
    public double GammaSiyrilma { get; init; } = 1.0;
    public double GammaCelik { get; init; } = 1.0;
    public double EtkiKatsayisi { get; init; } = 1.0;
    public CiviDirenciBelirleyen Belirleyen { get; init; }
    /// <summary>Sıranın tasarım çekme kuvveti: sıyrılma ve çelik tasarım değerinin küçüğü.</summary>
    public double TasarimKuvvetiKn { get; init; }
    public double TalepTmaksKn { get; init; } = double.NaN;
    public double TalepTiMaksKn { get; init; } = double.NaN;
    /// <summary>Etki katsayısıyla çarpılmış talep (tasarım etkisi).</summary>
    public double EtkiTalep { get; init; } = double.NaN;
    public double TdMaksKopmaKn { get; init; }
    public double TdMaksSiyrilmaKn { get; init; }
    public double KopmaTahkikOrani { get; init; } = double.NaN;
    public double SiyrilmaTahkikOrani { get; init; } = double.NaN;
    /// <summary>Başlık kuvvetinin KDYY en az değerini sağlayıp sağlamadığı; talep yoksa null.</summary>
    public bool? KdyyYeterli { get; init; }
    /// <summary>Kaplama tahkikinde kullanılacak en büyük çivi kuvveti.</summary>
    public double KaplamaIcinTmaksKn { get; init; }

    public string BelirleyenMetni => ZeminCivisiTahkik.BelirleyenAdi(Belirleyen);

    public string KdyyHukumMetni => KdyyYeterli is null ? "—"
        : KdyyYeterli.Value ? Diagnostics.Pick("sağlanıyor", "satisfied") : Diagnostics.Pick("sağlanmıyor", "not satisfied");
}

public static partial class ZeminCivisiTahkik
{
    /// <summary>
    /// Yok and any undefined value print as a dash.
    /// </summary>
    public static string BelirleyenAdi(CiviDirenciBelirleyen b) => b switch
    {
        CiviDirenciBelirleyen.Siyrilma => Diagnostics.Pick("sıyrılma", "pull-out"),
        CiviDirenciBelirleyen.Celik => Diagnostics.Pick("çelik", "tendon"),
        _ => "—",
    };

    /// <summary>
    /// Kademede etkin sıraların kritik yüzeye göre sonuçları. Çivi ekseni başlıktan eğimiyle
    /// tutulan zemine ilerler; yüzeyi kestiği noktanın arkasındaki boy etkin boydur. Sıyrılma
    /// tasarım kuvveti = etkin boy × π·D·τbd, çelik tasarım kuvveti = As·fy/γs; talep verilmişse
    /// etki katsayısıyla çarpılıp iki dirençle oranlanır.
    /// </summary>
    public static List<CiviSirasiSonucu> SiraSonuclari(ZeminCivisiDuvari duvar, ZeminCivisiKademesi kademe, SlopeModel model,
        SlipSurface? yuzey, double xEntry, double xExit, bool gecici, double guvenlikSayisi)
    {
        // A null wall or stage returns an empty list.
        var liste = new List<CiviSirasiSonucu>();
        if (duvar == null || kademe == null) return liste;
        var yon = duvar.YonuCoz();
        double gammaS = duvar.Katsayilar.GammaSEtkin;
        // One action factor for all rows: 1.35 when permanent, 1.0 when temporary, each times 1.1
        // under AnormalRisk.
        double etki = duvar.Katsayilar.EtkiKatsayisi(gecici);
        // Entry and exit may come in either order; the x range bounds where the slip surface is
        // sampled.
        double xMin = Math.Min(xEntry, xExit), xMax = Math.Max(xEntry, xExit);
        foreach (int no in kademe.AktifSiralar)
        {
            // Active row numbers without a matching row are skipped.
            var s = duvar.Siralar.FirstOrDefault(z => z.No == no);
            if (s == null) continue;
            // The nail axis starts at the face x at the row's head level.
            double x0 = duvar.YuzXKotta(s.BaslikKotu);
            double a = s.EgimDerece * Math.PI / 180.0;
            // The horizontal sign turns with the excavation side so the axis runs into the
            // retained soil, and uy = −sin(a) makes a positive inclination point downward: 15°
            // gives (±0.966, −0.259).
            double ux = (yon == KaziYonu.Sagda ? -1 : 1) * Math.Cos(a), uy = -Math.Sin(a);
            // The surface is crossed where the nail point first drops below the slip surface.
            double iceride = 0.0;
            // Without a surface, the inside length stays 0, so the whole nail is effective.
            if (yuzey != null && s.BoyM > 0)
            {
                // With 400 steps, an 8 m nail is sampled every 0.02 m, so the crossing is located
                // to within one step.
                const int adim = 400;
                for (int k = 0; k <= adim; k++)
                {
                    double l = s.BoyM * k / adim;
                    double x = x0 + l * ux, y = s.BaslikKotu + l * uy;
                    // Outside the x range, the search ends at the current length, except at the
                    // head itself, which is only skipped.
                    if (x < xMin || x > xMax) { if (k > 0) { iceride = l; break; } continue; }
                    double ys = yuzey.YAt(x);
                    // The crossing is the first sampled point on or below the surface, or where
                    // the surface height is not finite; until then, the length inside the sliding
                    // mass keeps growing.
                    if (!double.IsFinite(ys) || y <= ys) { iceride = l; break; }
                    iceride = l;
                }
            }
            // If no crossing is found, the inside length equals the full length and the effective
            // length is 0.
            double etkin = Math.Max(0.0, s.BoyM - iceride);
            var siyrilma = ZeminCivisiKurucu.SiyrilmaTasarimi(duvar, s, model);
            double cevre = Math.PI * Math.Max(0.0, s.DelgiCapiM);
            // Capacity uses τbu and design uses τbd over the bond area beyond the surface: 5 m ×
            // π·0.1 m × 100 kPa ≈ 157 kN.
            double siyrilmaKap = etkin * cevre * siyrilma.TauBuKpa;
            double siyrilmaTas = etkin * cevre * siyrilma.TauBdKpa;
            double celikKap = s.CelikKapasitesiKn(duvar.Kullanim, duvar.Koruma);
            // Steel design force is capacity over effective γs; the 1e-9 only guards the division.
            double celikTas = celikKap / Math.Max(gammaS, 1e-9);
            double tasarim = Math.Min(siyrilmaTas, celikTas);
            // With no effective length and positive steel strength, pull-out governs outright;
            // otherwise the smaller design force decides, and a tie goes to pull-out.
            var belirleyen = etkin <= 1e-9 && celikTas > 0 ? CiviDirenciBelirleyen.Siyrilma
                : siyrilmaTas <= celikTas ? CiviDirenciBelirleyen.Siyrilma : CiviDirenciBelirleyen.Celik;
            // Demand counts only with a defined source and at least one positive force.
            bool talepVar = s.TalepKaynagi != QsKaynagi.Yok && (s.TalepTmaksKn > 0 || s.TalepTiMaksKn > 0);
            double tmaks = talepVar ? s.TalepTmaksKn : double.NaN;
            double tiMaks = talepVar ? s.TalepTiMaksKn : double.NaN;
            // The larger of Tmaks and Ti is factored: 80 and 60 kN in a permanent case give
            // 80·1.35 = 108 kN.
            double etkiTalep = talepVar ? Math.Max(s.TalepTmaksKn, s.TalepTiMaksKn) * etki : double.NaN;
            // The pull-out partial factor is recovered as τbu/τbd, or 1.0 when τbd is not
            // positive.
            double gammaTb = siyrilma.TauBdKpa > 0 ? siyrilma.TauBuKpa / siyrilma.TauBdKpa : 1.0;
            double aralik = Math.Max(s.YatayAralikM, s.DuseyAralikM);
            // KDYY head check: with s = 1.5 m the ratio is 0.7, so Ti 60 ≥ 0.7·80 = 56 passes;
            // without a positive Ti the verdict is null.
            bool? kdyy = talepVar && s.TalepTiMaksKn > 0
                ? s.TalepTiMaksKn >= BaslikKuvvetiTanimi.KdyyOrani(aralik) * s.TalepTmaksKn - 1e-9
                : null;
            // Ratios are NaN without demand or with a non-positive design force; the facing force
            // is the factored demand when given, else the row's design force.
            liste.Add(new CiviSirasiSonucu
            {
                No = s.No,
                BaslikKotu = s.BaslikKotu,
                EtkinBoyM = etkin,
                IcerideKalanBoyM = iceride,
                BaslikIceride = iceride > 1e-9,
                SiyrilmaKapasitesiKn = siyrilmaKap,
                SiyrilmaTasarimKn = siyrilmaTas,
                CelikKapasitesiKn = celikKap,
                CelikTasarimKn = celikTas,
                GammaSiyrilma = gammaTb,
                GammaCelik = gammaS,
                EtkiKatsayisi = etki,
                Belirleyen = belirleyen,
                TasarimKuvvetiKn = tasarim,
                TalepTmaksKn = tmaks,
                TalepTiMaksKn = tiMaks,
                EtkiTalep = etkiTalep,
                TdMaksKopmaKn = celikTas,
                TdMaksSiyrilmaKn = siyrilmaTas,
                KopmaTahkikOrani = talepVar && celikTas > 0 ? etkiTalep / celikTas : double.NaN,
                SiyrilmaTahkikOrani = talepVar && siyrilmaTas > 0 ? etkiTalep / siyrilmaTas : double.NaN,
                KdyyYeterli = kdyy,
                KaplamaIcinTmaksKn = talepVar ? etkiTalep : tasarim,
            });
        }
        return liste;
    }
}
