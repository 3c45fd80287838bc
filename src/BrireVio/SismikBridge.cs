/*
 * Turns borehole soil layers and shear-wave velocity records into a DisZeminProfili for the
 * seismic analysis module. Skipped, assumed or inconsistent values do not throw; each one adds a
 * warning to the profile's Uyarilar list. ZeminProfiliKur is the entry point. It walks the layers
 * in input order, parses LL/PL text with SayiCoz, classifies SoilCode with SinifGrubu and picks a
 * reference curve with ReferansEgrisiSec. It then builds Vs points from the records sorted by
 * start depth and reconciles the two depth ranges, using DfSeviyesindekiVs for a surface gap and
 * adding a placeholder layer when Vs reaches below the last layer.
 */
using QuadeLin.Ortak;
using GarbeRia;
using BrireVio.Models;
using System.Globalization;
using System.Text.RegularExpressions;

namespace BrireVio;

/// <summary>
/// Zemin Editörü'nün (BrireVio) verilerini Sismik Analiz modülüne
/// aktarır. Kaynak veri hiç değiştirilmez.
///   - Zemin profili (SoilLayer) → modülün "Zemin Profili" tablosu (<see cref="DisZeminTabakasi"/>)
///   - Vs ölçümü (VsProfileRecord) → Vs derinlik basamakları.
/// </summary>
public static class SismikBridge
{
    /// <summary>
    /// Multiplier applied to both unit weights and cohesion to produce the kN/m³ and kPa values
    /// written to the module.
    /// </summary>
    private const double G = 9.807;

    /// <summary>
    /// A non-finite input becomes 0, so a NaN thickness is skipped later as non-positive. Halves
    /// round away from zero, e.g. 0.125 with two digits gives 0.13.
    /// </summary>
    private static double Yuvarla(double deger, int basamak)
        => double.IsFinite(deger) ? Math.Round(deger, basamak, MidpointRounding.AwayFromZero) : 0;

    #region Zemin profili
    /// <summary>
    /// Zemin profilini ve Vs ölçüm noktalarını Sismik Analiz modülünün profil
    /// yapısına aktarır. Aktarılamayan veya kabul edilen her değer için
    /// <c>Uyarilar</c> listesine bir uyarı eklenir.
    /// </summary>
    public static DisZeminProfili ZeminProfiliKur(
        IEnumerable<SoilLayer> tabakalar,
        IEnumerable<VsProfileRecord> vsKayitlari,
        bool yeraltiSuyuYok, decimal yeraltiSuyuDerinligiM,
        decimal temelDerinligiDfM, string sondajAdi)
    {
        // YeraltiSuyuBilgisiVar is set true on every call. The depth inputs are decimals,
        // converted to double before rounding.
        var profil = new DisZeminProfili
        {
            Kaynak = sondajAdi,
            YeraltiSuyuBilgisiVar = true,
            YeraltiSuyuYok = yeraltiSuyuYok,
            YeraltiSuyuDerinligiM = Yuvarla((double)yeraltiSuyuDerinligiM, 2),
            TemelDerinligiDfM = Yuvarla((double)temelDerinligiDfM, 2),
        };

        // Materialised once so the loop can index it; the index i also builds the default "Tabaka
        // n" name.
        var liste = tabakalar as IList<SoilLayer> ?? tabakalar.ToList();
        for (int i = 0; i < liste.Count; i++)
        {
            var katman = liste[i];
            // Thickness is BottomElevation minus TopElevation, rounded to 0.01 m. For example, top
            // 0 and bottom 3.456 give 3.46. A layer whose bottom value is not larger, or that
            // rounds to 0, is left out of the profile.
            double kalinlik = Yuvarla((double)(katman.BottomElevation - katman.TopElevation), 2);
            if (kalinlik <= 0)
            {
                // Skipped layers are not counted in the later zeminBitis sum, so the depths of the
                // layers after them shift up.
                profil.Uyarilar.Add(OrtakDil.K("{0}: kalınlık sıfır veya negatif ({1:0.00} m) — tabaka AKTARILMADI.", TabakaAdi(katman, i), kalinlik));
                continue;
            }

            // SayiCoz also accepts a comma decimal separator. "NP", blank or other text yields
            // false.
            bool llVar = SayiCoz(katman.LiquidLimit, out double ll);
            bool plVar = SayiCoz(katman.PlasticLimit, out double pl);

            // Sınıf grubu SoilCode'dan (USCS "GW" gibi ya da ESCS "Gr"/"Sa" ön ekli kod) belirlenir.
            var grup = SinifGrubu(katman.SoilCode);
            bool inceDaneli = grup is ZeminSinifGrubu.Kil or ZeminSinifGrubu.Silt or ZeminSinifGrubu.Organik;
            // NP on either limit is enough to mark the layer non-plastic.
            bool npVar = NpMi(katman.LiquidLimit) || NpMi(katman.PlasticLimit);

            // PI: LL/PL varsa (LL − PL); NP işaretli kil/organik olmayan tabakada PI = 0.
            // İnce daneli tabakada PI bulunamazsa PI = 15 kabul edilir (LL = 35, PL = 20 yazılır).
            double? pi = llVar && plVar ? Math.Max(0, ll - pl)
                       : npVar && grup is not (ZeminSinifGrubu.Kil or ZeminSinifGrubu.Organik) ? 0 : null;
            // Traced PI cases: LL 40 and PL 25 give 15. LL 20 and PL 25 clamp to 0. NP on a sand
            // or silt gives 0. NP or missing limits on a clay or organic code give null, which
            // triggers the PI = 15 branch below.
            bool pi15Kabul = false;
            // Only one branch runs. A fine-grained layer with null PI gets LL 35 and PL 20. Any
            // other layer missing a numeric LL or PL, including an NP silt with PI 0, gets LL = PL
            // = 0.
            if (inceDaneli && pi is null)
            {
                pi15Kabul = true;
                profil.Uyarilar.Add(OrtakDil.K("{0}: ince daneli tabakada LL/PL yok (\"{1}\" / \"{2}\") — PI = 15 kabul edildi (LL = 35, PL = 20 yazıldı); Roblee & Chiou (2004) sınıfı bu kabulle seçildi. Laboratuvar değeri varsa profil tablosunda düzeltiniz.", TabakaAdi(katman, i), katman.LiquidLimit, katman.PlasticLimit));
                ll = 35;
                pl = 20;
            }
            else if (!llVar || !plVar)
            {
                // Also reached by coarse layers marked NP, so they get this warning as well as PI
                // 0.
                profil.Uyarilar.Add(OrtakDil.K("{0}: LL/PL sayısal değil (\"{1}\" / \"{2}\") — plastik olmayan kabul edildi (LL = PL = 0).", TabakaAdi(katman, i), katman.LiquidLimit, katman.PlasticLimit));
                ll = 0; pl = 0;
            }
            else if (ll + 1e-9 < pl)
            {
                // Tutarsız değerler düzeltilmeden aktarılır.
                profil.Uyarilar.Add(OrtakDil.K("{0}: LL ({1:0.0}) < PL ({2:0.0}) — veri tutarsız. Değerler olduğu gibi aktarıldı; modül analizi başlatmadan önce uyaracaktır.", TabakaAdi(katman, i), ll, pl));
            }

            // Birim hacim ağırlık × 9.807 → kN/m³; modül 2 ondalık yazar.
            double gammaDogal = Yuvarla((double)katman.NaturalUnitWeight * G, 2);
            double gammaDoygun = Yuvarla((double)katman.SaturatedUnitWeight * G, 2);
            // The 1e-9 tolerance keeps equal values from being reported after rounding.
            if (gammaDoygun + 1e-9 < gammaDogal)
            {
                profil.Uyarilar.Add(OrtakDil.K("{0}: γsat ({1:0.00}) < γnat ({2:0.00}) kN/m³ — veri tutarsız, olduğu gibi aktarıldı.", TabakaAdi(katman, i), gammaDoygun, gammaDogal));
            }

            // φ' (derece) ve c' tek değerdir: üst ve alt sınıra aynı atanır.
            double phi = Yuvarla((double)katman.FrictionAngle, 2);
            // Cohesion is scaled by G like the unit weights. Friction angle is only rounded.
            double koh = Yuvarla((double)katman.Cohesion * G, 2);
            // The rounded fine content drives the curve choice; the same rounding is written to
            // IdiP200Yuzde below.
            double ice = Yuvarla((double)katman.FineContent, 2);

            // Only changes the wording of the conflict warning and of the curve reason text. It
            // does not change which class is chosen.
            bool inceDaneElledi = katman.ElleGirildiMi("FineContent");
            // PI = 15 kabulünde PI girilmemiş sayılır; referans eğrisi kabulü kendisi yapar.
            var referansEgrisi = ReferansEgrisiSec(grup, pi15Kabul ? null : pi, ice, inceDaneElledi);
            // Set when SinifGrubu returned Bilinmiyor, for example an empty code or one neither
            // pattern accepts.
            if (referansEgrisi.SinifTaninmadi)
            {
                profil.Uyarilar.Add(OrtakDil.K("{0}: zemin sınıfı (\"{1}\") kil/silt/kum/çakıl olarak tanınmadı — referans eğrisi Roblee & Chiou (2004) seçildi, sınıf PI ve IDI/P200'den. Profil tablosunda gözden geçiriniz.", TabakaAdi(katman, i), katman.SoilCode));
            }
            // Raised for a clay, silt or organic code whose PI and fines lead RobleeChiouSinifi to
            // "PCA".
            if (referansEgrisi.IdiSinifCelisiyor)
            {
                profil.Uyarilar.Add(OrtakDil.K("{0}: USCS/ESCS sınıfı ince daneli (\"{1}\") ama IDI/P200 = %{2:0.#}{3} — Roblee & Chiou GeoIndex sınıfı IDI ≤ %30 olduğu için PCA (iri daneli) seçilir. İnce dane oranını ana programda ya da modülün IDI/P200 sütununda düzeltiniz; program değer uydurmaz.", TabakaAdi(katman, i), katman.SoilCode, ice, inceDaneElledi ? "" : OrtakDil.K(" (girilmemiş, tabaka varsayılanı)")));
            }

            // MenqCu and MenqD50Mm are always null here, because ReferansEgrisiSec passes null for
            // both.
            profil.Tabakalar.Add(new DisZeminTabakasi
            {
                Ad = TabakaAdi(katman, i),
                ReferansEgrisi = referansEgrisi.Model,
                ReferansEgrisiGerekcesi = referansEgrisi.Gerekce,
                MenqCu = referansEgrisi.MenqCu,
                MenqD50Mm = referansEgrisi.MenqD50Mm,
                KalinlikM = kalinlik,
                ZeminTuru = ZeminTuru(katman.SoilCode),
                GamaDogalKNm3 = gammaDogal,
                GamaDoygunKNm3 = gammaDoygun,
                PhiUstDerece = phi,
                PhiAltDerece = phi,
                KohezyonUstKPa = koh,
                KohezyonAltKPa = koh,
                LikitLimitYuzde = Yuvarla(ll, 2),
                PlastikLimitYuzde = Yuvarla(pl, 2),
                IdiP200Yuzde = Yuvarla((double)katman.FineContent, 2),
            });
        }

        // Vs basamakları: aynı başlangıç derinliğinde SON ölçüm kullanılır;
        // en alttaki ölçümün bitiş derinliğine bir kapanış satırı eklenir.
        double enDerinErisim = double.NaN;
        // Both stay NaN until a record is accepted. After the loop they hold the end depth and Vs
        // of the last accepted record in start-depth order, which may not be the record that
        // reaches deepest.
        double enSondErisim = double.NaN;
        var basamaklar = new List<(double ust, double alt, double vs)>();
        // OrderBy is stable, so records with equal StartDepth keep their input order and the later
        // one wins below.
        foreach (var rec in vsKayitlari.OrderBy(x => x.StartDepth))
        {
            // The decimal fields are converted to double before validation.
            double ust = (double)rec.StartDepth, alt = (double)rec.EndDepth, vs = (double)rec.ShearWaveVelocity;
            // Geçersiz ölçüm atlanır.
            if (!double.IsFinite(ust) || !double.IsFinite(alt) || !double.IsFinite(vs) || vs <= 0 || alt <= ust)
                continue;
            double dUst = Yuvarla(ust, 2);
            // Every valid record goes into basamaklar, duplicates included, for DfSeviyesindekiVs.
            // Only VsNoktalari merges equal start depths.
            basamaklar.Add((dUst, Yuvarla(alt, 2), Yuvarla(vs, 2)));
            // Example: (5–10 m, 200) followed by (5–12 m, 250) leaves one point at 5.00 m with 250
            // and adds a warning.
            if (profil.VsNoktalari.Count > 0
                && Math.Abs(profil.VsNoktalari[^1].DerinlikM - dUst) <= 1e-9)
            {
                profil.Uyarilar.Add(OrtakDil.K("Vs basamakları {0:0.00} m'de çakışıyor (aynı başlangıç derinliği). Bu derinlik için SON ölçüm kullanıldı; Vs tablosunu kontrol ediniz.", dUst));
                profil.VsNoktalari[^1] = new DisVsNoktasi { DerinlikM = dUst, VsMs = Yuvarla(vs, 2) };
            }
            else
                profil.VsNoktalari.Add(new DisVsNoktasi { DerinlikM = dUst, VsMs = Yuvarla(vs, 2) });
            // Overwritten on every accepted record, so a shallower-ending final record can shorten
            // the closing row.
            enDerinErisim = Yuvarla(alt, 2);
            enSondErisim = Yuvarla(vs, 2);
        }

        // Kapanış satırı: son ölçümün bitiş derinliği, son ölçümün Vs'i ile.
        if (profil.VsNoktalari.Count > 0 && double.IsFinite(enDerinErisim)
            && enDerinErisim > profil.VsNoktalari[^1].DerinlikM + 1e-9)
        {
            // Example: if the last record is 10–20 m at 300 m/s, a point at 20 m with 300 is added
            // so the last step has a bottom.
            profil.VsNoktalari.Add(new DisVsNoktasi { DerinlikM = enDerinErisim, VsMs = enSondErisim });
        }

        // When no record is valid, only the warning is added and no depth reconciliation runs.
        if (profil.VsNoktalari.Count == 0)
        {
            profil.Uyarilar.Add(OrtakDil.K("Vs ölçümü bulunamadı — modüldeki Vs tablosuna DOKUNULMADI. BrireVio > Vs profili bölümünden ölçüm giriniz veya Vs'yi modülde elle tanımlayınız."));
        }
        else
        {
            // Assumes the exported layers stack from 0 m downward with no gaps.
            double zeminBitis = profil.Tabakalar.Sum(t => t.KalinlikM);
            // vsMin is the depth of the first point; vsMax includes the closing row.
            double vsMin = profil.VsNoktalari.Min(p => p.DerinlikM);
            double vsMax = profil.VsNoktalari.Max(p => p.DerinlikM);

            // Ölçüm yüzeyden başlamıyorsa: Df seviyesindeki basamağın Vs'i
            // 0,00 m'ye kadar yukarı doğru SABİT uzatılır ve tabloya yazılır.
            if (vsMin > 1e-6)
            {
                // Example: steps 2–6 m at 180 and 6–15 m at 320. Df 1.5 lies above every step, so
                // the result is 180; Df 8 gives 320. The value is inserted as a new 0 m point.
                double vsDf = DfSeviyesindekiVs(basamaklar, (double)temelDerinligiDfM);
                profil.VsNoktalari.Insert(0, new DisVsNoktasi { DerinlikM = 0, VsMs = vsDf });
                // The gap bottom and its Vs are also stored on the profile, apart from the
                // inserted point.
                profil.UstBoslukAltDerinligiM = vsMin;
                profil.UstBoslukVsMs = vsDf;
                profil.Uyarilar.Add(OrtakDil.K("Vs ölçümü {0:0.00} m'den başlıyor (Df = {1:0.00} m); 0,00 - {2:0.00} m arası ÖLÇÜM YOK. Df seviyesindeki tabakanın Vs'i ({3:0.00} m/s) bu aralığa yukarı doğru SABİT uzatıldı; değer modülün Vs tablosunun ilk satırından değiştirilebilir. DİKKAT: üst zemin genelde daha yumuşaktır; bu varsayım Vs'i olduğundan büyük gösterir ve yüzey ivmesini genelde AZ tahmin ettirir. Elinizde MASW/ReMi ham verisi varsa bu aralığı Vs tablosunda ELLE düzeltiniz.", vsMin, (double)temelDerinligiDfM, vsMin, vsDf));
            }

            // Jeofizik sondajdan derine iniyorsa Vs verisi atılmaz: sondaj altına
            // modül varsayılanlarıyla doldurulması gereken bir tabaka eklenir.
            if (vsMax > zeminBitis + 1e-6 && profil.Tabakalar.Count > 0)
            {
                // Example: layers summing to 12 m with Vs reaching 20 m give an 8.00 m extra
                // layer.
                double ekKalinlik = Yuvarla(vsMax - zeminBitis, 2);
                // The placeholder curve uses the sand group with PI 0 and 10% fines, matching the
                // IdiP200Yuzde of 10 written below.
                var egriEk = ReferansEgrisiSec(ZeminSinifGrubu.Kum, 0, 10);
                const string tabAdi =
                    "SONDAJ ALTI - YALNIZ JEOFIZIK - PARAMETRELERI DOLDURUN";
                // These fixed values are the same ones the following warning lists, so changing
                // one requires changing the text too.
                profil.Tabakalar.Add(new DisZeminTabakasi
                {
                    Ad = tabAdi,
                    ReferansEgrisi = egriEk.Model,
                    ReferansEgrisiGerekcesi = egriEk.Gerekce,
                    KalinlikM = ekKalinlik,
                    ZeminTuru = "Kum",
                    GamaDogalKNm3 = 18,
                    GamaDoygunKNm3 = 20,
                    PhiUstDerece = 30,
                    PhiAltDerece = 30,
                    KohezyonUstKPa = 0,
                    KohezyonAltKPa = 0,
                    LikitLimitYuzde = 0,
                    PlastikLimitYuzde = 0,
                    IdiP200Yuzde = 10,
                });
                profil.Uyarilar.Add(OrtakDil.K("Jeofizik {0:0.00} m'ye kadar var, sondaj {1:0.00} m'de bitiyor. Vs verisi ATILMADI: {2:0.00} - {3:0.00} m arası için \"SONDAJ ALTI\" adlı {4:0.00} m kalınlığında bir tabaka EKLENDİ ve Vs'i jeofizikten alındı. Bu tabakanın gamma / phi' / c' / LL-PL / ince dane değerleri UYDURULMADI; modülün varsayılanları (18,00 - 20,00 kN/m3, phi'=30, c'=0, IDI=10) konuldu. ANALIZDEN ONCE BU SATIRI DOLDURUNUZ; aksi halde alt tabakanın gerilmesi ve dayanimi gercegi yansitmaz.", vsMax, zeminBitis, zeminBitis, vsMax, ekKalinlik));
            }
            else if (vsMax + 1e-6 < zeminBitis)
            {
                // No layer is added here; only the warning records the shorter Vs range.
                profil.Uyarilar.Add(OrtakDil.K("Vs ölçümü {0:0.00} m'de bitiyor, zemin profili {1:0.00} m. En alttaki Vs değeri profil tabanına kadar UZATILDI.", vsMax, zeminBitis));
            }
        }

        // Reached even after Vs processing. With no layers, zeminBitis is 0 and neither depth
        // branch above adds anything.
        if (profil.Tabakalar.Count == 0)
            profil.Uyarilar.Add("Aktarılabilir tabaka bulunamadı.");
        return profil;
    }

    /// <summary>
    /// Df derinliğini içeren Vs basamağının Vs'ini döndürür. Hiçbir basamağa
    /// düşmüyorsa Df ilk basamağın üstündeyse ilk, aksi halde son basamağın Vs'i alınır.
    /// </summary>
    public static double DfSeviyesindekiVs(IReadOnlyList<(double ust, double alt, double vs)> basamaklar, double dfM)
    {
        // With no steps there is no Vs to pick, so 0 is returned.
        if (basamaklar.Count == 0)
            return 0;
        // A sorted copy, so the caller's list order is left untouched; equal starts keep input
        // order.
        var sirali = basamaklar.OrderBy(b => b.ust).ToList();
        // A NaN or infinite Df is treated as the surface.
        double derinlik = double.IsFinite(dfM) ? dfM : 0;
        // Steps are treated as [ust, alt). Scanning from the end lets the deepest-starting step
        // win when steps overlap, and the later record win on equal starts.
        for (int i = sirali.Count - 1; i >= 0; i--)
        {
            if (sirali[i].ust <= derinlik + 1e-9 && derinlik < sirali[i].alt - 1e-9)
                return sirali[i].vs;
        }
        // Df above every step gets the first Vs. Df below all steps, or in a gap between steps,
        // gets the last step's Vs.
        return derinlik < sirali[0].ust ? sirali[0].vs : sirali[^1].vs;
    }

    /// <summary>
    /// Zemin sınıf grubu; USCS kodu (GW, SP, CL, ...) veya ESCS ön eki
    /// (Gr, Sa, Si, Cl, Or) ile belirlenir.
    /// </summary>
    public enum ZeminSinifGrubu
    {
        Cakil,
        Kum,
        Silt,
        Kil,
        Organik,
        /// <summary>
        /// Returned for an empty code or one that neither the ESCS nor the USCS pattern accepts.
        /// </summary>
        Bilinmiyor,
    }

    /// <summary>
    /// Tabaka için Roblee & Chiou (2004) referans eğrisi sınıfını seçer.
    /// Sınıf PI ve ince dane oranından (IDI/P200) belirlenir; ince daneli
    /// zeminde PI yoksa PI = 15 kabul edilir. İnce daneli zemine PCA (iri daneli)
    /// sınıfı düşerse <c>IdiSinifCelisiyor</c> işaretlenir.
    /// </summary>
    public static EgriSecimi ReferansEgrisiSec(ZeminSinifGrubu grup, double? pi, double? inceDaneYuzde, bool inceDaneGirildi = true)
    {
        // Must match the inceDaneli test in ZeminProfiliKur, which decides whether PI 15 was
        // already assumed there.
        bool inceDaneli = grup is ZeminSinifGrubu.Kil or ZeminSinifGrubu.Silt
            or ZeminSinifGrubu.Organik;
        bool piGirildi = pi is not null && double.IsFinite(pi.Value);
        // PI girilmemiş ince daneli zeminde PI = 15, diğerlerinde 0 kabul edilir.
        double pichEffective = piGirildi ? Math.Max(0, pi.Value) : (inceDaneli ? 15.0 : 0.0);
        // A null or non-finite fines value becomes 0, and a negative one is clamped to 0.
        double iceEffective = inceDaneYuzde is not null && double.IsFinite(inceDaneYuzde.Value)
            ? Math.Max(0, inceDaneYuzde.Value) : 0.0;
        // Only the "PCA" result is checked here; the returned string is also copied into the
        // reason text and the record.
        var grupRc = GarbeRia.DisReferansEgrisi.RobleeChiouSinifi(pichEffective, iceEffective);
        bool idiSinifCelisiyor = inceDaneli && grupRc == "PCA";
        bool bilinmiyor = grup == ZeminSinifGrubu.Bilinmiyor;
        string zeminFiltresi = inceDaneli ? OrtakDil.K("ince daneli (kil/silt)") : bilinmiyor ? OrtakDil.K("zemin sınıfı tanınmadı") : OrtakDil.K("kum/çakıl");
        string gerekce = OrtakDil.K("{0}, PI = {1:0.#}{2}, IDI/P200 = %{3:0.#}{4} → Roblee & Chiou (2004) {5} (varsayılan; derinlik bandı modülde)", zeminFiltresi, pichEffective, piGirildi ? "" : OrtakDil.K(" (kabul)"), iceEffective, inceDaneGirildi ? "" : OrtakDil.K(" (girilmemiş)"), grupRc);
        // Pi carries the effective PI actually used, such as 15 when it was assumed.
        // SinifTaninmadi mirrors the Bilinmiyor group.
        return new EgriSecimi("Roblee & Chiou (2004)", gerekce, pichEffective, null, null, bilinmiyor, grupRc, idiSinifCelisiyor);
    }

    /// <summary>
    /// Trims and ignores case, so " np " matches; null is treated as empty and gives false.
    /// </summary>
    private static bool NpMi(string? metin)
        => string.Equals((metin ?? string.Empty).Trim(), "NP", StringComparison.OrdinalIgnoreCase);

    /// <summary>
    /// RcSinifi and IdiSinifCelisiyor default to empty and false when a caller omits them.
    /// </summary>
    public sealed record EgriSecimi(
        string Model, string Gerekce, double? Pi, double? MenqCu,
        double? MenqD50Mm, bool SinifTaninmadi,
        string RcSinifi = "", bool IdiSinifCelisiyor = false);

    /// <summary>Tabaka adı: açıklama varsa o; yoksa USCS kodunun adı,
    /// kod da yoksa "Tabaka n".</summary>
    public static string TabakaAdi(SoilLayer katman, int sira)
    {
        // A non-blank Description wins and is trimmed. Otherwise the trimmed, upper-cased code is
        // mapped, e.g. "sm" becomes "Siltli kum". An unlisted code such as "sm-sc" is returned as
        // "SM-SC", and a missing code at index 0 gives "Tabaka 1".
        return string.IsNullOrWhiteSpace(katman.Description)
            ? ((katman.SoilCode ?? string.Empty).Trim().ToUpperInvariant() switch
            {
                "GW" => "İyi derecelenmiş çakıl",
                "GP" => "Kötü derecelenmiş çakıl",
                "GM" => "Siltli çakıl",
                "GC" => "Killi çakıl",
                "SW" => "İyi derecelenmiş kum",
                "SP" => "Kötü derecelenmiş kum",
                "SM" => "Siltli kum",
                "SC" => "Killi kum",
                "ML" => "Düşük plastisiteli silt",
                "CL" => "Düşük plastisiteli kil",
                "MH" => "Yüksek plastisiteli silt",
                "CH" => "Yüksek plastisiteli kil",
                "OL" => "Düşük plastisiteli organik zemin",
                "OH" => "Yüksek plastisiteli organik zemin",
                "PT" => "Turba",
                "" => $"Tabaka {sira + 1}",
                var unknown => unknown,
            })
            : katman.Description.Trim();
    }

    /// <summary>Zemin türü (ZeminTuru alanı): çakıl → "Çakıl", kum → "Kum",
    /// silt → "Silt", kil ve organik → "Kil"; tanınmayan kodda "Kum".</summary>
    public static string ZeminTuru(string? uscsKodu)
        => SinifGrubu(uscsKodu) switch
        {
            ZeminSinifGrubu.Cakil => "Çakıl",
            ZeminSinifGrubu.Kum => "Kum",
            ZeminSinifGrubu.Kil => "Kil",
            ZeminSinifGrubu.Silt => "Silt",
            ZeminSinifGrubu.Organik => "Kil",
            _ => "Kum",
        };
    #endregion

    #region Ayrık yardımcılar
    public static bool SayiCoz(string? metin, out double deger)
    {
        deger = 0;
        if (string.IsNullOrWhiteSpace(metin)) return false;
        // Commas become dots before parsing with the invariant culture, so "12,5" gives 12.5. A
        // non-finite parse result returns false.
        return double.TryParse(metin.Trim().Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out deger)
            && double.IsFinite(deger);
    }

    /// <summary>SoilCode'dan <see cref="ZeminSinifGrubu"/> belirler: önce ESCS
    /// ön eki (Gr/Sa/Si/Cl/Or), sonra USCS kodunun ilk harfi (G/S/M/C/O) ve Pt.</summary>
    public static ZeminSinifGrubu SinifGrubu(string? kod)
    {
        // Trimming means a whitespace-only code is also Bilinmiyor.
        var k = (kod ?? string.Empty).Trim();
        if (k.Length == 0) return ZeminSinifGrubu.Bilinmiyor;

        // ESCS kodu: isteğe bağlı küçük harfli ön ek ve ana zemin kısaltması.
        var onEk = System.Text.RegularExpressions.Regex.Match(
            k, @"^(?:si|cl|sa|gr|or)?(Gr|Sa|Si|Cl|Or)");
        // The match is case-sensitive and anchored at the start. "saGr" yields Cakil through the
        // main part after the lowercase prefix. Upper-case USCS codes such as "CL" or "SM" do not
        // match and fall through.
        if (onEk.Success)
            return onEk.Groups[1].Value switch
            {
                "Gr" => ZeminSinifGrubu.Cakil,
                "Sa" => ZeminSinifGrubu.Kum,
                "Si" => ZeminSinifGrubu.Silt,
                "Cl" => ZeminSinifGrubu.Kil,
                _ => ZeminSinifGrubu.Organik,
            };

        // USCS kodu; ikili semboller ("SM-SC", "CL/ML") ilk harfe göre.
        var kisaltma = k.ToUpperInvariant();
        // Checked on its own because P is not one of the letters the USCS pattern accepts.
        if (kisaltma == "PT") return ZeminSinifGrubu.Organik; // turba
        // Accepts one letter, two letters, or a dual symbol joined by "-" or "/". Only the first
        // letter decides, so "SM-SC" is Kum and "CL/ML" is Kil; something like "GWX" gives
        // Bilinmiyor.
        return System.Text.RegularExpressions.Regex.IsMatch(kisaltma, @"^[GSMCO][A-Z]?([-/][GSMCO][A-Z])?$")
                    ? kisaltma[0] switch
                    {
                        'G' => ZeminSinifGrubu.Cakil,
                        'S' => ZeminSinifGrubu.Kum,
                        'M' => ZeminSinifGrubu.Silt,
                        'C' => ZeminSinifGrubu.Kil,
                        _ => ZeminSinifGrubu.Organik,
                    }
                    : ZeminSinifGrubu.Bilinmiyor;
    }
    #endregion
}
