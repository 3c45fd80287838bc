/*
 * Checks how the net base stress of a retaining wall footing spreads down into the layers below
 * it, comparing each layer's net stress increase with its net bearing resistance. Hesapla returns
 * early if the check is switched off, if the base has no contact, or if the net base stress is not
 * positive. Otherwise it builds a sorted list of levels: the base level plus each retained-profile
 * layer top below it. For each level it computes the spread width, overburden, stress increase,
 * resistance and ratio. The worst row below the base sets the verdict, with notes and a summary
 * line added.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QuadeLin.Ortak;

namespace BrireVio.RetainingStructures;

/// <summary>
/// Temel altındaki DAHA ZAYIF TABAKALARA aktarılan gerilmenin ve o tabakanın taşıma
/// kapasitesinin kontrolü.
///
/// Yayılma oranı sabittir: B(z) = B'+2z/k. Karşılaştırılan oran net gerilme artışının
/// (qt−q0/γR) net direncine oranıdır.
/// </summary>
public sealed record RetainingAltTabakaSonucu(
    bool Basarili,
    string Mesaj,
    double EnKritikOran,
    string EnKritikTabaka,
    double EnKritikZ,
    IReadOnlyList<RetainingAltTabakaSatiri> Satirlar,
    IReadOnlyList<string> Notlar);

/// <summary>
/// One scanned level: Z is depth below the base, Kot the absolute depth, BEsdeger the spread width
/// B(z), DfEsdeger the equivalent embedment, Qt the resistance, QtNet its net reference and Oran =
/// DeltaSigma / QtNet.
/// </summary>
public sealed record RetainingAltTabakaSatiri(
    string Tabaka,
    double Z,
    double Kot,
    double BEsdeger,
    double DfEsdeger,
    double OrtuYuku,
    double DeltaSigma,
    double SigmaBrut,
    double Qt,
    double QtNet,
    double Oran);

public static class RetainingAltTabaka
{
    public static RetainingAltTabakaSonucu Hesapla(
        RetainingWallAlternative wall,
        RetainingModuleSettings settings,
        RetainingAnalysisResult r)
    {
        var notlar = new List<string>();
        var satirlar = new List<RetainingAltTabakaSatiri>();

        if (!settings.AltTabakaKontrolu)
        {
            return new RetainingAltTabakaSonucu(false,
                "Alt tabaka kontrolü ayarlardan KAPALI.", 0, "", 0, satirlar, notlar);
        }

        // Temas yoksa yayılma yükü alacak bir σ hesabı da yok — kontrol anlamsız.
        var b0 = r.EffectiveBaseWidth;
        // A width of at most 0.02, a near-zero net vertical load, or a qmax of 9998 or more are
        // all treated here as no base contact.
        if (b0 <= 0.02 || r.VerticalNet <= 1e-6 || r.QMax >= 9998.0)
        {
            return new RetainingAltTabakaSonucu(false,
                "Taban teması kurulamadığı için alt tabaka taraması anlamsız (önce eksantrisiteyi düzeltin).",
                0, "", 0, satirlar, notlar);
        }

        var onYuzey = RetainingGeometry.PassiveSurfaceDepth(wall);
        var df = RetainingGeometry.TemelTabanDerinligi(wall);
        // Embedment is measured from the front (passive) surface and floored at 0, so a front
        // surface below the base gives df1 = 0.
        var df1 = Math.Max(0, df - onYuzey);
        // double.MaxValue stands for no groundwater, and the later `>= double.MaxValue` checks
        // rely on it.
        var suKot = wall.HasGroundwater
            ? RetainingGeometry.SuDerinlikleriDuvarUstunden(wall).WaterDepth
            : double.MaxValue;
        var onProfil = wall.PassiveSoils.Count > 0 ? wall.PassiveSoils : wall.Soils;
        double Ortu(double kot) => RetainingAnalysisService.EfektifOrtuYuku(
            onProfil, kot, onYuzey, suKot, settings.GammaWater);
        // Overburden uses the front profile, but the layers under the base are taken from the
        // retained profile; each falls back to wall.Soils when empty.
        var arkaProfil = wall.RetainedSoils.Count > 0 ? wall.RetainedSoils : wall.Soils;

        var qOrtuDf = Ortu(df);
        // Uniform base stress V_net/B' minus the overburden at the base. For example, V_net = 30
        // t/m and B' = 2 m give 15 t/m²; with q0 = 3, σ_net = 12.
        var netTaban = r.VerticalNet / b0;
        var netTabanGerilme = netTaban - qOrtuDf;

        if (netTabanGerilme <= 1e-6)
        {
            notlar.Add(OrtakDil.K("Net gerilme sıfır ya da negatif (σ_taban {0:0.00} ≤ q0 {1:0.00} t/m²): temel kazılan zeminden daha hafif, alt tabakaya YENİ yük gitmiyor.",
                netTaban, qOrtuDf));
            return new RetainingAltTabakaSonucu(true,
                "Alt tabakaya net yük aktarılmıyor — kontrol gereksiz.", 0, "", 0, satirlar, notlar);
        }
        // k is clamped to [1, 4]; B grows by 2/k per metre of depth, so with k = 2, B(z) = B' + z.
        var yayilma = Math.Clamp(settings.AltTabakaYayilma, 1.0, 4.0);
        var profilDerinligi = arkaProfil.Count > 0 ? arkaProfil.Max(x => x.BottomDepth) : df;

        // Taban kotu ve tabanın altındaki tabaka üst kotları taranır.
        var kotlar = new List<double> { df };
        foreach (var t in arkaProfil.OrderBy(x => x.TopDepth))
            if (t.TopDepth > df + 1e-6 && t.TopDepth <= profilDerinligi + 1e-9) kotlar.Add(t.TopDepth);
        // Distinct removes layers that share a top, so each level gets one row.
        kotlar = kotlar.Distinct().OrderBy(x => x).ToList();

        if (kotlar.Count == 1)
            notlar.Add(OrtakDil.K("Temel taban kotunun altında BAŞKA TABAKA YOK — profil tek malzemeyle bitiyor. Zayıf bir ara tabaka varsa profile girilmelidir; program giremediğini kontrol edemez."));

        // Eğik tabanda z=0 satırı ana tahkikle aynı girdiyle (N/T ve |η|) kurulur.
        var etaDegBicim = RetainingGeometry.TabanEgimiIsaretliDeg(wall);
        // The sloped-base reference is used only when the base is inclined and the main bearing
        // check produced its detail and finite N and T.
        var egikEtaRef = Math.Abs(etaDegBicim) > 1e-6
                         && r.TasimaAyrinti is not null
                         && double.IsFinite(r.TasimaEgiklikN)
                         && double.IsFinite(r.TasimaEgiklikT);
        foreach (var kot in kotlar)
        {
            var z = kot - df;
            // The lookup is 0.01 m below the level, so a level on a layer boundary resolves to the
            // layer starting there.
            var tabaka = RetainingAnalysisService.TabakaDerinlikte(arkaProfil, kot + 0.01);
            // Continuing the example: b0 = 2, z = 3, k = 2 gives bz = 5 and Δσ = 12·2/5 = 4.8
            // t/m².
            var bz = b0 + 2.0 * z / yayilma;
            var dfz = df1 + z;
            var qov = Ortu(kot);
            // Δσ = σ_net·B'/B(z) — net gerilme yayılmayla söner.
            double nb = netTabanGerilme * b0 / bz;
            var sig = nb + qov;
            // Örtünün su altında kalan kısmı.
            var gomuluDf1Alt = suKot >= double.MaxValue
                ? 0.0
                : Math.Clamp(kot - suKot, 0, dfz);
            double? gwDerinlik = suKot >= double.MaxValue
                ? null
                : Math.Max(0, suKot - kot);
            double qa;
            // Only the z = 0 row can take this branch.
            if (egikEtaRef && z <= 1e-9)
            {
                // z=0: ana tahkikle aynı taban normal kuvveti N/B'.
                var tabanNTz0 = r.TasimaAyrinti!.TabanN / b0;
                // Here nb is replaced by N/B' minus the overburden, floored at 0, instead of the
                // spread value.
                nb = Math.Max(0, tabanNTz0 - qov);
                sig = nb + qov;
                qa = RetainingAnalysisService.TasimaDirenci(tabaka, dfz, bz,
                    r.TasimaEgiklikN, r.TasimaEgiklikT, settings,
                    gomuluDf1Alt, qov, 0,
                    Math.Abs(etaDegBicim), gwDerinlik);
            }
            else
            {
                // Eşdeğer YATAY temel kabulü: tam yatay yük H, η=0.
                qa = RetainingAnalysisService.TasimaDirenci(tabaka, dfz, bz, sig * bz, r.HorizontalDemand,
                    settings, gomuluDf1Alt, qov, 0, 0, gwDerinlik);
            }
            // The net reference subtracts q0/γR from qa, with γR floored at 0.1. The result is
            // floored at 1e-6 so the ratio never divides by zero.
            var qNetRef = Math.Max(1e-6, qa - qov / Math.Max(0.1, settings.GammaRBearing));
            satirlar.Add(new RetainingAltTabakaSatiri(tabaka.Name, z, kot, bz, dfz, qov, nb, sig, qa, qNetRef, nb / qNetRef));
        }

        // Because kotlar is sorted and starts at df, the first row is always the z = 0 reference.
        var sinirlAlt = satirlar[0];
        var digerler = satirlar.Where(x => x.Z > 1e-6).ToList();
        // The verdict comes from the highest ratio among rows below the base; the z = 0 row is
        // used only when there are none.
        var enKritik = digerler.Count > 0
            ? digerler.OrderByDescending(x => x.Oran).First()
            : sinirlAlt;
        var yeterli = enKritik.Oran <= 1.0;

        // The note text depends on whether the main bearing check is set to net or gross.
        notlar.Add(settings.TasimaNetKontrol
            ? "z=0 satırı REFERANSTIR, ana tahkikin yerini almaz. " +
              FormattableString.Invariant($"Fark: bu tarama üniform σ = V_net/B' = {r.VerticalNet / b0:0.00} t/m² yayar, ana tahkik qmax = {r.QMax:0.00} t/m² tepesini kontrol eder (oran {r.BearingUtilization:0.000}). ") +
              "İkisi de NET kurulur (tarama Δσ ≤ (qult−q0)/γR; ana tahkik (qmax−q0) ≤ (qult−q0)/γR). Taban kotunda YÖNETEN sayı ana tahkiktir."
            : "z=0 satırı REFERANSTIR, ana tahkikin yerini almaz. " +
              FormattableString.Invariant($"İki fark var: (1) bu tarama üniform σ = V_net/B' = {r.VerticalNet / b0:0.00} t/m² yayar, ana tahkik qmax = {r.QMax:0.00} t/m² tepesini kontrol eder (oran {r.BearingUtilization:0.000}); ") +
              "(2) bu tarama NET (Δσ ≤ (qult−q0)/γR), ana tahkik BRÜT kurulur (ayar: brüt kontrol). Taban kotunda YÖNETEN sayı ana tahkiktir.");

        // This repeats the slope value held in etaDegBicim.
        var egimDeg = RetainingGeometry.TabanEgimiIsaretliDeg(wall);
        if (Math.Abs(egimDeg) > 1e-6)
            notlar.Add(OrtakDil.K("Taban EĞİK (η = {0:0.0}°): z=0 referans satırı ana tahkikle AYNI girdiyle kuruldu (yükler taban eksenine ayrılmış N/T, b katsayıları |η| ile, ilgili ayar açıksa statik yükler). z>0 satırları ise eşdeğer YATAY temel kabulüyle (tam yatay yük H, η=0) hesaplanır — muhafazakârdır. YÖNETEN sayı taban kotunda ana tahkiktir.", egimDeg));

        // This note is added only when the governing level lies below the base.
        if (enKritik.Z > 1e-6)
            notlar.Add(
                FormattableString.Invariant($"En kritik kot taban DEĞİL, {enKritik.Z:0.00} m altındaki \"{enKritik.Tabaka}\" tabakasıdır. ") +
                "Taban kotundaki tahkik tek başına yanıltıcıdır.");
        notlar.Add(FormattableString.Invariant($"Yayılma {yayilma:0.#}V:1H → B(z) = {b0:0.00} + {2.0 / yayilma:0.##}·z. Taban net gerilmesi σ_net = {netTabanGerilme:0.00} t/m² (σ_taban {netTaban:0.00} − örtü {qOrtuDf:0.00})."));
        notlar.Add(OrtakDil.K("Derinlikte güvenlik iki sebeple artar: örtü yükü q0(Df+z) Nq ile çarpılıp direnci büyütür, ve Δσ yayılmayla söner. Örtü yükü tek γ ile değil, tabaka tabaka (su altında γ') integre edilir — 20 m'yi tek bir γ ile çarpmak kaba bir hata olurdu."));
        notlar.Add(FormattableString.Invariant($"Tarama girilen profilin bittiği {profilDerinligi:0.0} m kotunda durur. Daha derinde zayıf tabaka varsa profile eklenmelidir."));

        // The summary has three cases: no separate layer below the base, all layers adequate, or a
        // weak layer found.
        var ozet = digerler.Count == 0
            ? FormattableString.Invariant($"Taban altında ayrı tabaka yok — tek malzeme. Referans oran (üniform σ) {sinirlAlt.Oran:0.00}.")
            : yeterli
                ? FormattableString.Invariant($"Alt tabakalar YETERLİ — en kritik: \"{enKritik.Tabaka}\", z = {enKritik.Z:0.00} m, σ/qt = {enKritik.Oran:0.00}")
                : FormattableString.Invariant($"ZAYIF ALT TABAKA — \"{enKritik.Tabaka}\", z = {enKritik.Z:0.00} m, σ/qt = {enKritik.Oran:0.00} > 1,00");

        // On this path Basarili is always true, even when a weak layer is found. The adequacy
        // verdict is carried by the message and EnKritikOran.
        return new RetainingAltTabakaSonucu(true, ozet, enKritik.Oran, enKritik.Tabaka, enKritik.Z, satirlar, notlar);
    }
}
