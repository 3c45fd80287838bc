using ZeminIyilestirme.Domain;
using ZeminIyilestirme.Plan;
using static QuadeLin.Ortak.OrtakDil;
using Geometri = KazikTemelleri.Plan.Geometri;

namespace ZeminIyilestirme.Iyilestirme;

/// <summary>
/// **Alan değiştirme oranı Ar** sonucu: kolon alanı / payda alanı, en çok 0,99. Oran, üst sınırla
/// yuvarlanmadan karşılaştırılır.
/// </summary>
public sealed class AlanDegistirmeSonucu
{
    /// <summary>Sonucun dayandığı Ar tanımı.</summary>
    public ArTanimi Tanim { get; set; }
    /// <summary>Paydanın hangi alan olduğu.</summary>
    public ArPaydasi Payda { get; set; }

    /// <summary>Alan değişikliğine uğrayan alan (m²) — KULLANILABİLİR modda ofsetli alan.</summary>
    public double AlanM2 { get; set; }

    /// <summary>Sütunların üzerine geldiği alan (m²).</summary>
    public double KolonAlaniM2 { get; set; }

    /// <summary>Ar (0..1).</summary>
    public double Ar { get; set; }

    /// <summary>0,99 üst sınırına geldi mi?</summary>
    public bool Kirpildi { get; set; }

    /// <summary>
    /// Ar stays 0 when there are no columns or the denominator is not positive, so this flags that
    /// no ratio was produced.
    /// </summary>
    public bool Hesaplandi => Ar > 1e-12;

    /// <summary>Yerleşimde hesaba iç ağ olarak katılmayan kutu-çevreleyici düzen var mı?</summary>
    public bool KutuDuzen { get; set; }

    public List<string> Notlar { get; } = new();
}

public static class AlanDegistirme
{
    public const double ArUstSiniri = 0.99;

    public static AlanDegistirmeSonucu Hesapla(ProjeModeli proje)
    {
        var s = new AlanDegistirmeSonucu { Tanim = proje.Ayarlar.ArTanimi, Payda = proje.Ayarlar.ArPaydasi };
        // With no columns the result keeps Ar = 0 and no notes.
        if (proje.Kolonlar.Count == 0) return s;
        s.KutuDuzen = KutuDuzenMi(proje);

        // Kural başına kolon adedi (iç ağ hesaba katılıyorsa yalnız iç ağ kolonları).
        var kurallar = proje.Kurallar.Select(k => (Kural: k,
            Adet: proje.Kolonlar.Count(c => c.KuralNo == k.No && (!IcAgHesapta(proje, k) || c.IcAg)))).Where(x => x.Adet > 0).ToList();
        // Hiçbir kurala kolon düşmediyse ilk kural tek kolonla alınır.
        if (kurallar.Count == 0)
        {
            // If no rule owns a column, the first rule is counted once. With no rules at all, the
            // grid case below falls through to the whole-area branch.
            var ilk = proje.Kurallar.FirstOrDefault();
            if (ilk != null) kurallar.Add((ilk, 1));
        }

        if (s.Tanim == ArTanimi.Karelaj && kurallar.Count > 0)
        {
            double alan = 0, kol = 0;
            foreach (var (k, n) in kurallar)
            {
                bool ag = IcAgHesapta(proje, k);
                // The results are count-weighted averages per column. For 10 columns at 4 m² plus
                // 5 at 2.25 m², the area is (40 + 11.25) / 15 ≈ 3.42 m².
                alan += n * (ag ? k.IcEtkiAlaniM2 : k.EtkiAlaniM2);
                // A counted inner grid uses the inner diameter and inner tributary area.
                double cap = ag ? k.IcCapM : k.CapM;
                kol += n * Math.PI * cap * cap / 4.0;
            }
            int adet = kurallar.Sum(x => x.Adet);
            s.AlanM2 = alan / adet;
            s.KolonAlaniM2 = kol / adet;
            if (kurallar.Count == 1)
                s.Notlar.Add(K(rn.sz.ii(), alan / kurallar[0].Adet, kol / kurallar[0].Adet));
            else
                s.Notlar.Add(K(rn.sz.iJ(), kurallar.Count, alan, kol));
        }
        else if (s.Tanim == ArTanimi.KullanilabilirAlan)
        {
            var of = proje.Alan.KullanilabilirAlan();
            // The offset area is used only if it is valid with at least 3 vertices. Otherwise the
            // full area is used.
            s.AlanM2 = of.Gecerli && of.Koseler.Count >= 3 ? Geometri.Alan(of.Koseler) : proje.Alan.AlanM2;
            s.KolonAlaniM2 = proje.Kolonlar.Sum(c => c.AlanM2);
            s.Notlar.Add(K(rn.sz.ij(), s.AlanM2, proje.Kolonlar.Count, s.KolonAlaniM2));
        }
        else
        {
            s.AlanM2 = proje.Alan.AlanM2;
            s.KolonAlaniM2 = proje.Kolonlar.Sum(c => c.AlanM2);
            s.Notlar.Add(K(rn.sz.iK(), s.AlanM2, proje.Kolonlar.Count, s.KolonAlaniM2));
        }

        // PAYDA: toplam alan ya da kalan zemin alanı (alan − kolon alanı).
        bool kalan = s.Payda == ArPaydasi.KalanZemin;
        // With KalanZemin the column area is taken off the denominator. For 0.283 m² of column on
        // 4 m², Ar is 0.283 / 3.717 ≈ 0.076 instead of 0.071.
        double payda = kalan ? s.AlanM2 - s.KolonAlaniM2 : s.AlanM2;
        // Returns before clamping, so Ar stays 0 and Kirpildi stays false.
        if (payda <= 1e-9) { s.Notlar.Add(rn.sz.ik()); return s; }

        double ham = s.KolonAlaniM2 / payda;
        // The flag is set from the raw ratio: a raw 1.2 gives Ar 0.99 and Kirpildi true.
        s.Kirpildi = ham > ArUstSiniri;
        s.Ar = Math.Clamp(ham, 0, ArUstSiniri);
        s.Notlar.Add(K(rn.sz.iL(), KgYontemiAdlari.Ad(s.Payda)));
        s.Notlar.Add(kalan
            ? rn.sz.cf() + s.KolonAlaniM2.ToString(rn.sz.r()) + rn.sz.iM() + s.AlanM2.ToString(rn.sz.r())
                + rn.sz.im() + s.KolonAlaniM2.ToString(rn.sz.r()) + rn.sz.iN() + ham.ToString(rn.sz.il())
            : rn.sz.cf() + s.KolonAlaniM2.ToString(rn.sz.r()) + rn.sz.cG() + s.AlanM2.ToString(rn.sz.r())
                + rn.sz.fc() + ham.ToString(rn.sz.il()));
        if (kalan) s.Notlar.Add(K(rn.sz.@in()));
        if (s.Kirpildi) s.Notlar.Add(K(rn.sz.iO(), ham, ArUstSiniri));
        if (s.KutuDuzen) s.Notlar.Add(KutuNotu());
        return s;
    }

    /// <summary>
    /// Kutu-çevreleyici kuralın iç ağı hesaba katılıyor mu: kural kutu-çevreleyici, iç ağı açık ve
    /// ayarlarda iç ağın hesaba katılması işaretli olmalı.
    /// </summary>
    public static bool IcAgHesapta(ProjeModeli proje, YerlesimKurali k)
        => k.Tip == YerlesimTipi.KutuCevreleyici && k.IcAgAcik && proje.Ayarlar.IcAgHesabaKat;

    /// <summary>
    /// İç ağı hesaba katılmayan kutu-çevreleyici kurallardan herhangi birine ait kolon var mı?
    /// </summary>
    public static bool KutuDuzenMi(ProjeModeli proje)
    {
        var kutulu = proje.Kurallar.Where(c => c.Tip == YerlesimTipi.KutuCevreleyici && !IcAgHesapta(proje, c)).Select(c => c.No).ToHashSet();
        return kutulu.Count > 0 && proje.Kolonlar.Any(c => kutulu.Contains(c.KuralNo));
    }

    /// <summary>Rapor + denetim notu metni tek kaynaktan.</summary>
    public static string KutuNotu() => K(rn.sz.io());
    public static string EnjeksiyonNotu() => K(rn.sz.iP());

    /// <summary>
    /// Bu projede raporda bildirilmesi gereken engel notu — yoksa null. Enjeksiyon yönteminde enjeksiyon notu,
    /// kutu düzeninde kutu notu döner.
    /// </summary>
    public static string? KompozitEngeli(ProjeModeli proje)
    {
        // Injection takes precedence, so a box layout's note is not returned for injection
        // projects.
        if (proje.Yontem == IyilestirmeYontemi.Enjeksiyon) return EnjeksiyonNotu();
        if (KutuDuzenMi(proje)) return KutuNotu();
        return null;
    }
}
