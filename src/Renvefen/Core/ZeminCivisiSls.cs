/*
 * Estimates the serviceability displacement of a soil-nailed excavation from a soil class and the
 * free excavation depth, and separately picks between the G1 and G2 analysis approaches. Tahmin
 * reads an SlsTahminGirdisi and takes the normalized ratio and the constant C from
 * SlsZeminSinifiTablosu. It derives δh+, δdef and the 0.005·H limit, then evaluates the
 * applicability conditions and nearness to a sensitive structure. It returns an SlsTahminSonucu
 * whose Notlar list carries the explanatory text in a fixed order. Yaklasim works independently of
 * Tahmin, and Metin only formats notes that Tahmin produced; every message is chosen through
 * Diagnostics.Pick from a Turkish/English pair.
 */
#nullable enable

using System;
using System.Collections.Generic;
using System.Linq;

namespace Renvefen.Core;

/// <summary>
/// BSTMR Madde 7.3.9: denge-tipi (plastik zemin) sığ aks sisteminde çivi ucu
/// deplasmanı için SLS tahmini.
/// </summary>
public static class ZeminCivisiSls
{
    /// <summary>Zemin sınıfı, geometri ve geçerlilik şartlarıyla doğrudan yatay deplasmanı tahmin eder.</summary>
    public static SlsTahminSonucu Tahmin(SlsTahminGirdisi g)
    {
        // A negative depth is clamped to 0, so it falls into the same invalid-input branch as a
        // zero depth. The limit scales with depth; for example, H = 8 m gives 0.005 × 8 = 0.04 m.
        double h = Math.Max(0, g.H);
        double sinir = 0.005 * h;

        // The `is not { } sinif` pattern both checks for null and unwraps the nullable class.
        // Depths at or below 1e-9 are treated as zero and return early, before any division by h.
        if (g.Sinif is not { } sinif || h <= 1e-9)
        {
            // The invalid result still carries the limit and flags GDA as required whenever a
            // sensitive structure is declared. Oran, DeltaHM and DdefM keep their NaN defaults,
            // and SinirSaglaniyor is false because Gecerli is false.
            var gecersiz = new SlsTahminSonucu
            {
                Gecerli = false,
                SinirM = sinir,
                GdaGerekli = g.DeplasmanaHassasYapi,
                Gecersizlik = g.Sinif is null
                    ? Diagnostics.Pick("SLS deplasman tahmini için zemin sınıfı (Tablo 2) seçilmeli.", "An SLS displacement estimate requires the soil class from Table 2.")
                    : Diagnostics.Pick("SLS deplasman tahmini için serbest kazı derinliği H>0 girilmeli.", "An SLS displacement estimate requires a free excavation depth H > 0.")
            };
            // The reason is also pushed as the first note so that Metin output shows why nothing
            // was computed.
            gecersiz.Notlar.Add(gecersiz.Gecersizlik);
            if (g.DeplasmanaHassasYapi)
                gecersiz.Notlar.Add(Diagnostics.Pick("Hassas yapı/altyapı varsa COBS/PLAXIS gibi yazılım gerekli (BSTMR Madde 7.3.9 ek uyarı).", "If a sensitive structure or utility is present, software such as COBS/PLAXIS is required (BSTMR Article 7.3.9 additional note)."));
            return gecersiz;
        }

        // The ratio and C depend only on the class; depth scales them. For example, a ratio of
        // 0.002 with H = 10 m gives δh+ = 0.02 m.
        double oran = SlsZeminSinifiTablosu.DeplasmanOrani(sinif);
        double c = SlsZeminSinifiTablosu.C(sinif);
        double deltaH = oran * h;

        // Negative angles are clamped to zero before the degree-to-radian conversion.
        double alfa = Math.Max(0, g.YuzDuseyAcisiDerece) * Math.PI / 180.0;
        // δdef = C(1 − tan α)H. For example, C = 0.7, α = 10° (tan ≈ 0.1763) and H = 10 m give 0.7
        // × 0.8237 × 10 ≈ 5.77 m. At α = 45°, tan α is 1 and δdef becomes 0.
        double ddef = c * (1.0 - Math.Tan(alfa)) * h;

        // h1 must be positive. The threshold sits just below 0.70 so that a ratio that is exactly
        // 0.70, such as 7/10, still passes despite floating-point rounding.
        bool lhSagliyor = g.UstSiraBoyuM > 0 && (g.UstSiraBoyuM / h) >= 0.699999999999;
        // Only a surcharge above 1e-9 kPa fails this check. A NaN surcharge makes the comparison
        // false, so it counts as satisfied.
        bool sursarjSagliyor = !(g.SursarjKpa > 1e-9);
        // This is a three-state result. A finite GS is compared with 1.0 under KismiEsas and with
        // 1.5 otherwise, within a 1e-9 tolerance; for example, 1.45 without KismiEsas gives false.
        // A non-finite GS (NaN by default) gives true when no mechanism could be formed, and null
        // (not evaluated) otherwise.
        bool? gsSagliyor = !double.IsFinite(g.NihaiGs)
            ? (g.NihaiMekanizmaYok ? true : (bool?)null)
            : g.NihaiGs >= (g.KismiEsas ? 1.0 : 1.5) - 1e-9;
        // Nearness matters only for a sensitive structure. It is true when the distance is unknown
        // (NaN or infinite) or when the distance is at most δdef.
        bool hassasMesafe = g.DeplasmanaHassasYapi
            && (!double.IsFinite(g.KomsuYapiMesafesiM) || g.KomsuYapiMesafesiM <= ddef + 1e-9);
        // A null GS result counts as not satisfied here, so an unevaluated GS alone makes GDA
        // required.
        bool bagintiSagliyor = lhSagliyor && sursarjSagliyor && gsSagliyor == true;

        // GDA is required when any applicability condition fails or when a sensitive structure
        // lies within δdef.
        var sonuc = new SlsTahminSonucu
        {
            Gecerli = true,
            Oran = oran,
            C = c,
            DeltaHM = deltaH,
            DdefM = ddef,
            SinirM = sinir,
            LhSagliyor = lhSagliyor,
            SursarjSagliyor = sursarjSagliyor,
            GsSagliyor = gsSagliyor,
            GdaGerekli = !bagintiSagliyor || hassasMesafe
        };

        // The ratio is shown as 1/x rounded to a whole number, and δh+ is shown both in metres and
        // in millimetres (× 1000).
        sonuc.Notlar.Add(string.Format(
            Diagnostics.Pick("{0} sınıfı; normalize çivi ucu deplasmanı δh/H=1/{1:0} (Tablo 2). Aksın dibinde deplasman δh+ = (1/{1:0}) x {2:0.00} m = {3:0.000} m = {4:0.0} mm (BSTMR Denklem 20).", "{0} class; normalized bond-zone displacement δh/H=1/{1:0} (Table 2). Displacement at the bottom of the sheet δh+ = (1/{1:0}) x {2:0.00} m = {3:0.000} m = {4:0.0} mm (BSTMR Equation 20)."),
            SlsZeminSinifiTablosu.Ad(sinif), 1.0 / oran, h, deltaH, deltaH * 1000.0));
        sonuc.Notlar.Add(string.Format(
            Diagnostics.Pick("Çivi deformasyon çizgisi uzunluğu δdef = C(1-tan α)H = {0:0.00} x (1 - tan {1:0.0} derece) x {2:0.00} = {3:0.0} m (BSTMR Denklem 18).", "Deformation-line length δdef = C(1-tan α)H = {0:0.00} x (1 - tan {1:0.0} deg) x {2:0.00} = {3:0.0} m (BSTMR Equation 18)."),
            c, g.YuzDuseyAcisiDerece, h, ddef));
        // The source note of the table is listed after the two derivation notes and before the
        // applicability summary.
        sonuc.Notlar.Add(SlsZeminSinifiTablosu.Kaynak);
        // Dividing by h is valid here because the early return guarantees h > 1e-9. The GS part
        // shows the numeric value when GS is finite, and the no-mechanism text when GS is not
        // finite but evaluated as true.
        sonuc.Notlar.Add(string.Format(
            Diagnostics.Pick("Uygulanabilirlik: h1/H = {0:0.00}/{1:0.00} = {2:0.00} {3} 0.70 ({4}); serbest üst yüzey sürşarjı q = {5}; nihai proje güvenlik sayısı = {6}.", "Applicability: h1/H = {0:0.00}/{1:0.00} = {2:0.00} {3} 0.70 ({4}); free-surface surcharge q = {5}; nihai project safety factor = {6}."),
            g.UstSiraBoyuM, h, g.UstSiraBoyuM / h,
            lhSagliyor ? "≥" : "<",
            lhSagliyor ? Diagnostics.Pick("sağlanıyor", "satisfied") : Diagnostics.Pick("sağlanmıyor -> Seçenek 2 (G2, UYGM+GDA) seçin", "not satisfied -> choose Option 2 (G2, ULS+GDA)"),
            sursarjSagliyor ? Diagnostics.Pick("sıfır/serbest (bağıntı geçerli)", "zero/free (relation applicable)") : string.Format(Diagnostics.Pick("{0:0.0} kPa -> sürşarj etkisi dahil edilmiş varsayılan bağıntı geçersiz, Seçenek 2 (G2, UYGM+GDA) seçin", "{0:0.0} kPa -> default relation including the surcharge effect is not applicable; choose Option 2 (G2, ULS+GDA)"), g.SursarjKpa),
            gsSagliyor is { } gsDegeri
                ? string.Format(Diagnostics.Pick("{0} {1} {2:0.0}; {3} ({4})", "{0} {1} {2:0.0}; {3} ({4})"), double.IsFinite(g.NihaiGs) ? g.NihaiGs.ToString("0.00") : Diagnostics.Pick("göçme mekanizması oluşturulamadı", "failure mechanism could not be generated"), gsDegeri ? "≥" : "<", g.KismiEsas ? 1.0 : 1.5, g.KismiEsas ? Diagnostics.Pick("LRFD kısmi emniyet (γM=1.30,γG=γQ=1.00)", "LRFD partial safety factors (γM=1.30,γG=γQ=1.00)") : Diagnostics.Pick("TC 207 kısmi emniyet (γM=1.50,γG=γQ=1.35)", "TSC 207 partial safety factors (γM=1.50,γG=γQ=1.35)"), gsDegeri ? Diagnostics.Pick("sağlanıyor", "satisfied") : Diagnostics.Pick("sağlanmıyor -> Seçenek 2 (G2, UYGM+GDA) seçin", "not satisfied -> choose Option 2 (G2, ULS+GDA)"))
                : Diagnostics.Pick("nihai/işletme GS verilmedi — şart değerlendirilmedi (en az 1.5 beklenir)", "nihai/service factor of safety not provided — condition not evaluated (at least 1.5 expected)")));
        // This verdict mirrors bagintiSagliyor, so a null GS also produces the "not applicable"
        // sentence.
        sonuc.Notlar.Add(bagintiSagliyor
            ? Diagnostics.Pick("Uygulanabilirlik şartları sağlanıyor; varsayılan bağıntı geçerli.", "Applicability conditions are satisfied; the default relation is applicable.")
            : Diagnostics.Pick("Varsayılan bağıntı geçersiz; SLS planındaki gibi uygulanabilirlik şartı sağlanmıyorsa Seçenek 2 (G2, UYGM+GDA) önerilir.", "Default relation not applicable; if the applicability conditions are not satisfied, Option 2 (G2, ULS+GDA) is recommended."));

        // The satisfied or not satisfied wording comes from SinirSaglaniyor, which compares δh+
        // with the limit using a 1e-12 tolerance.
        sonuc.Notlar.Add(string.Format(
            Diagnostics.Pick("±200 mm deplasmanın tolerans sınırı olup sınır 0.005·H = {0:0.000} m; deplasmanı kazı derinliğiyle oranlayıp iyi/kötü diye kıyaslamak bu kurala uygun değildir. Tahmin δh+ = {1:0.000} m; sınır {2}.", "The ±200 mm displacement is the tolerance limit, so the limit is 0.005·H = {0:0.000} m; expressing displacement relative to excavation depth and evaluating it as good/bad is not consistent with this rule. The estimate δh+ = {1:0.000} m; limit {2}."),
            sinir, deltaH,
            sonuc.SinirSaglaniyor
                ? Diagnostics.Pick("sağlanıyor", "satisfied")
                : Diagnostics.Pick("sağlanmıyor; kabul sınırlarına göre uygunluk incelenmeli", "not satisfied; suitability must be reviewed against the acceptance limits")));

        // Added only when δh+ exceeds 0.005·H.
        if (!sonuc.SinirSaglaniyor)
            sonuc.Notlar.Add(Diagnostics.Pick("Önerilen nihai çözüm: zemin seçeneğini (zemin sınıfı için üst değer) kullanıp kotbetonunda aksınınkine en yakın değer ±200 mm olanı seçin.", "Recommended final solution: using the soil option (upper value for the soil class) choose the top design value closest to that of the sheet pile within ±200 mm."));

        // A measured horizontal displacement is checked by ZeminCivisiTahkik.DeplasmanKriteri
        // against the same depth, and only the Explanation text of that check is kept.
        if (g.HesaplananYatayM is { } measured)
            sonuc.Notlar.Add(ZeminCivisiTahkik.DeplasmanKriteri(h, measured).Explanation);

        // Each layer adds at most one note, and layers are processed in list order.
        foreach (var tabaka in g.Tabakalar)
        {
            // When both PI and LI are finite, the note appears only if PI > 20 and LI > 0.2. The
            // Kohezyonlu flag is consulted only when either index is missing.
            if (double.IsFinite(tabaka.PI) && double.IsFinite(tabaka.LI))
            {
                if (tabaka.PI > 20 && tabaka.LI > 0.2)
                    sonuc.Notlar.Add(string.Format(
                        Diagnostics.Pick("{0}: yüksek plasticity kil/silt (PI={1:0} > 20, LI={2:0.00} > 0.2) — güçlü kohezif zemin (BSTMR Madde 7.3.9)", "{0}: high plasticity clay/silt (PI={1:0} > 20, LI={2:0.00} > 0.2) — strongly cohesive soil (BSTMR Article 7.3.9)"),
                        tabaka.Ad, tabaka.PI, tabaka.LI));
            }
            else if (tabaka.Kohezyonlu)
            {
                sonuc.Notlar.Add(string.Format(
                    Diagnostics.Pick("{0}: güçlü kohezif zemin için ayrı/özel şartlar sağlanacaksa nihai çözüm Su_u ile de değerlendirilebilir (BSTMR Madde 7.3.9)", "{0}: if separate/special conditions are satisfied for the strongly cohesive soil, the final solution can also be evaluated with Su_u (BSTMR Article 7.3.9)"),
                    tabaka.Ad));
            }
        }

        // One of three texts is chosen: a known distance within δdef, an unknown distance, or a
        // known distance beyond δdef.
        if (g.DeplasmanaHassasYapi)
        {
            sonuc.Notlar.Add(hassasMesafe
                ? (double.IsFinite(g.KomsuYapiMesafesiM)
                    ? string.Format(Diagnostics.Pick("Komşu yapı mesafesi {0:0.00} m ≤ δdef={1:0.00} m; hassas yapı/altyapı için ayrıca Seçenek 2 (G2, UYGM+GDA) ile müteakip/işletme aşaması g ve 1.25h+ tetkik edilmelidir (BSTMR Madde 7.3.9 ek uyarı, Madde 7.3.7.3).", "The distance to the adjacent structure is {0:0.00} m ≤ δdef={1:0.00} m; for sensitive structures/utilities, the later/service stage g and 1.25h+ must additionally be checked with Option 2 (G2, ULS+GDA) (BSTMR Article 7.3.9 additional note, Article 7.3.7.3)."), g.KomsuYapiMesafesiM, ddef)
                    : Diagnostics.Pick("Hassas yapı/altyapı için ayrıca Seçenek 2 (G2, UYGM+GDA) ile müteakip/işletme aşaması g ve 1.25h+ tetkik edilmelidir; hassas yapı/altyapı ile kazı arasında en yakın mesafe ölçülerek δdef, δh+ ve g değerleri arasındaki en büyükten üst sınır bulunmalıdır (BSTMR Madde 7.3.9 ek uyarı, Madde 7.3.7.3).", "For sensitive structures/utilities, the later/service stage g and 1.25h+ must additionally be checked with Option 2 (G2, ULS+GDA); the nearest distance must be measured between the sensitive structure/utility and the excavation to find the largest of δdef, δh+ and g values as the upper limit (BSTMR Article 7.3.9 additional note, Article 7.3.7.3)."))
                : string.Format(
                    Diagnostics.Pick("Komşu yapı mesafesi {0:0.00} m > δdef={1:0.00} m; komşu yapı deformasyon çizgisinin dışında kalıyor (BSTMR Madde 7.3.9 ek uyarı).", "The distance to the adjacent structure is {0:0.00} m > δdef={1:0.00} m; the adjacent structure lies outside the deformation line (BSTMR Article 7.3.9 additional note)."),
                    g.KomsuYapiMesafesiM, ddef));
        }

        // The note is added for the fine-grained class or when any layer is cohesive. It quotes
        // 1.5·H; for example, H = 10 m gives 15 m.
        if (sinif == SlsZeminSinifi.InceDaneliZemin || g.Tabakalar.Any(c => c.Kohezyonlu))
            sonuc.Notlar.Add(string.Format(
                Diagnostics.Pick("Kohezyonsuz inceli zeminlerde (sınıf 7-8) ve kohezyonlu zeminlerde, ankastre kabulüyle maksimum betona verilmiş yer değiştirmenin 1.5H'ı (={0:0.00} m) geçmeyecek şekilde çivi ucunun betonun içine alınması önerilir (BSTMR Madde 7.3.9; Şekil 13-14).", "In cohesionless fine soils (class 7-8) and cohesive soils, embedding the bond-zone top into the concrete so that, under the fixed-end assumption, the displacement imposed on the maximum concrete does not exceed 1.5H (= {0:0.00} m) is recommended (BSTMR Article 7.3.9; Figures 13-14)."),
                1.5 * h));

        // This closing note always lists 1·H, 2·H and 3·H; for example, H = 4 m gives 4, 8 and 12
        // m.
        sonuc.Notlar.Add(string.Format(
            Diagnostics.Pick("Nasıl öğrenilir: SLS planında {0:0.00} m, {1:0.00} m ve {2:0.00} m değerleri için '±200 mm olanı' filtresi; sınır aşılırsa zeminin en elverişli aralığına geçilir. COBS/PLAXIS ile tam çözüm gerekiyorsa Ayarlar > Önerilen SLS yazılımı seçilerek yazılım sonuç modülü kullanılmalı.", "How to find it: in the SLS plan, for the values {0:0.00} m, {1:0.00} m and {2:0.00} m, the 'the one with the ±200 mm' filter; if the limit is exceeded, the most favorable interval of the soil is used. If a full solution with COBS/PLAXIS is needed, the software result module must be used by selecting Settings > Recommended SLS software."),
            1.0 * h, 2.0 * h, 3.0 * h));

        return sonuc;
    }

    /// <summary>
    /// BSTMR Madde 7.3.7: kazı kategorisi, komşu yapı hassasiyeti ve maksimum deplasmanın
    /// sınırla karşılaştırmasından Ahm,y hesap yaklaşımı seçimi. Kategori 2'de hassas yapı
    /// varsa ya da maksimum deplasman sınırı aşıyorsa G2 (UYGM+GDA), aksi halde G1 seçilir.
    /// </summary>
    public static HesapYaklasimiSonucu Yaklasim(KaziKategorisi kategori, double maksimumDeplasmanM, double sinirlayiciM, bool hassas, TmaksKaynagi tmaks)
    {
        // A non-finite maximum displacement never counts as exceeding the limit, and exceeding
        // requires more than the limit plus 1e-12.
        bool deplasmanAsiyor = double.IsFinite(maksimumDeplasmanM) && maksimumDeplasmanM > sinirlayiciM + 1e-12;
        // G2 is possible only in Category 2. There it is chosen when a structure is sensitive or
        // when the displacement exceeds the limit. Every other category always yields G1.
        bool g2 = kategori == KaziKategorisi.Kategori2 && (hassas || deplasmanAsiyor);

        // The unspecified category and Category 3 get fixed reasons. In the default arm, the G2
        // reason quotes the displacement and the limit only when sensitivity triggered it.
        string kararGerekcesi = kategori switch
        {
            KaziKategorisi.Belirtilmedi => Diagnostics.Pick("Kazı kategorisi belirtilmemiş", "Excavation category is not specified"),
            KaziKategorisi.Kategori3 => Diagnostics.Pick("Kategori 3 (UYGM SLS planına dahil edilmedi — gerektiğinde ayrı deplasman analizi)", "Category 3 (not included in the SLS plan — separate displacement analysis if needed)"),
            _ => g2
                ? (hassas
                    ? string.Format(Diagnostics.Pick("Kategori 2, hassas zemin (Tmax={0:0.00} m, Yaymi={1:0.00} m) — 'zeminlerin deplasmanlara hassas olduğu durumlar' maddesi", "Category 2, sensitive soil (Tmax={0:0.00} m, Ydist={1:0.00} m) — 'situations where soils are sensitive to displacements' item"), maksimumDeplasmanM, sinirlayiciM)
                    : Diagnostics.Pick("Kategori 2, serbest üst yüzey (maYseviyesi -10'daki zemin seviyesi) sureklilik satiri degerlerinden birini asiyor", "Category 2, a value in the free-surface (ground-level) continuity row is exceeded"))
                : double.IsFinite(maksimumDeplasmanM)
                    ? string.Format(Diagnostics.Pick("Kategori 2, serbest üst yüzey sureklilik deplasmanları Sınır İçinde (Tmax={0:0.00} m ≤ δh+ sınırı {1:0.000} m)", "Category 2, free-surface continuity displacements are within the limit (Tmax={0:0.00} m ≤ δh+ limit {1:0.000} m)"), maksimumDeplasmanM, sinirlayiciM)
                    : Diagnostics.Pick("Kategori 2, sınırlayıcı deplasman sağlanıyor (deplasman değeri girilmedi; onaylanana kadar en kötü durum varsayıldı)", "Category 2, limiting displacement is satisfied (no displacement value entered; a worst-case assumption is used until confirmed)")
        };

        // The final Gerekce prefixes the approach sentence to the reason chosen above and ends
        // with a full stop.
        var sonuc = new HesapYaklasimiSonucu
        {
            Yaklasim = g2 ? HesapYaklasimi.G2UlsVeGda : HesapYaklasimi.G1StandartUyg,
            Gerekce = g2
                ? Diagnostics.Pick("Temel kalem Ahm,y en kötü koşulda G2 (UYGM+GDA) ile hesaplanır. Gerekçe: ", "The rakers base Ahm,y is computed with G2 (ULS+GDA) in the worst condition. Reason: ") + kararGerekcesi + "."
                : Diagnostics.Pick("Temel kalem Ahm,y standart UYGM (G1) ile hesaplanır; asgari kesit tahkiki için yeterlidir (BSTMR Madde 7.3.7.3). Gerekçe: ", "The rakers base Ahm,y is computed with standard ULS (G1); it is sufficient for the minimum section check (BSTMR Article 7.3.7.3). Reason: ") + kararGerekcesi + "."
        };

        // The warning to confirm that the maximum displacement stays within the limit is added for
        // G1 unless the maximum displacement source is TmaksKaynagi.PlaxisAktarim.
        if (!g2 && tmaks != TmaksKaynagi.PlaxisAktarim)
            sonuc.Uyarilar.Add(Diagnostics.Pick("Standart UYGM'de sadece sınırlayıcı deplasmanlar için kontrol yapıldığından, maksimum deplasmanın sınırı aşmadığından emin olunması gerekmektedir (BSTMR Madde 7.3.9 ilgili not).", "In the standard ULS, because the check is made only for the limiting displacements, it must be ensured that the maximum displacement does not exceed the limit (BSTMR Article 7.3.9 related note)."));
        // Choosing G2 always adds a warning that the Ahš,y value has to be set by the user, so a
        // G2 result is never without warnings.
        if (g2)
            sonuc.Uyarilar.Add(Diagnostics.Pick("Ahš,y değeri UYGM+GDA için otomatik verilmez (BSTMR Madde 7.3.7.2-7.3.7.3); kazıya/geoteknik problemin çözümüne ve yüksek lisanslı analiz yazılımına (PLAXIS/COBS/FLAC) göre kullanıcı/mühendislik tarafından belirlenmelidir.", "The Ahš,y value is not automatically supplied for ULS+GDA (BSTMR Article 7.3.7.2-7.3.7.3); it must be determined by the user/engineering, according to the excavation/geotechnical problem solution and the high-licensed analysis software (PLAXIS/COBS/FLAC)."));

        return sonuc;
    }

    /// <summary>
    /// Builds a new list with "- " prefixed to each note, in the same order as Notlar, and leaves
    /// the result object unchanged.
    /// </summary>
    public static List<string> Metin(SlsTahminSonucu s) => s.Notlar.Select(c => "- " + c).ToList();
}
