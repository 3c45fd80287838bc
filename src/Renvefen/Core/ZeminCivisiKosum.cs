using System.Collections.Generic;
using System.Linq;

namespace Renvefen.Core;

/// <summary>
/// Zemin çivisi yüzeyi üzerindeki tek bir kademenin karakteristik kayma
/// çözümünün özeti.
/// </summary>
public sealed class KademeKosumSonucu
{
    /// <summary>
    /// This must be set by whoever builds the result; nothing here checks it.
    /// </summary>
    public ZeminCivisiKademesi Kademe { get; init; } = default!;

    /// <summary>
    /// Kademe çözümü geçerli bir sonuç verdiyse true.
    /// </summary>
    public bool Gecerli { get; init; }

    /// <summary>
    /// Bu kademedeki KARAKTERİSTİK (ölçek katsayısız) kayma güvenliği;
    /// varsayılan <c>double.NaN</c>.
    /// </summary>
    public double GuvenlikSayisi { get; init; } = double.NaN;

    /// <summary>
    /// Kıyas için gerekli güvenlik; varsayılan <c>double.NaN</c>.
    /// </summary>
    public double GerekliGuvenlik { get; init; } = double.NaN;

    /// <summary>
    /// Güvenlik sayısı gerekli güvenliği sağlıyor mu?
    /// </summary>
    public bool Yeterli
    {
        get
        {
            // Unset safety values default to NaN and so fail the IsFinite test. Comparisons allow
            // a 1e-9 tolerance.
            return Gecerli && double.IsFinite(GuvenlikSayisi) && double.IsFinite(GerekliGuvenlik)
                && GuvenlikSayisi >= GerekliGuvenlik - 1e-9;
        }
    }

    /// <summary>
    /// Kritik yüzey.
    /// </summary>
    public SlipSurface? KritikYuzey { get; init; }

    /// <summary>
    /// Kritik yüzeyin giriş ve çıkış apsisleri.
    /// </summary>
    public double XEntry { get; init; }

    public double XExit { get; init; }

    /// <summary>
    /// Bu kademede kurulu çivi sırası sayısı.
    /// </summary>
    public int KuruluSiraSayisi { get; init; }

    /// <summary>
    /// Kademedeki her çivi sırası için ayrı sonuçlar.
    /// </summary>
    public List<CiviSirasiSonucu> SiraSonuclari { get; } = new List<CiviSirasiSonucu>();

    /// <summary>
    /// Kritik yüzeyi üreten yüzey üreteci.
    /// </summary>
    public SurfaceGenerator? KritikUretec { get; init; }

    /// <summary>
    /// Çivi sıralarındaki en büyük tasarım kuvveti; sıra yoksa 0.
    /// </summary>
    public double EnBuyukSiraKuvvetiKn
    {
        get
        {
            // The empty case is handled first because Max throws on an empty sequence.
            return SiraSonuclari.Count == 0 ? 0.0 : SiraSonuclari.Max(s => s.TasarimKuvvetiKn);
        }
    }

    public List<string> Notlar { get; } = new List<string>();

    /// <summary>
    /// Çekme çatlağı derinliği.
    /// </summary>
    public double CatlakDerinligiM { get; init; }

    /// <summary>
    /// Karakteristik hesapta hiçbir kayma mekanizması oluşmadı.
    /// </summary>
    public bool MekanizmaYok { get; init; }

    /// <summary>
    /// Yakınsamayan çözüm sayısı.
    /// </summary>
    public int YakinsamayanSayisi { get; init; }

    /// <summary>
    /// Kritik yüzey ailesi çözülemedi.
    /// </summary>
    public bool KritikAileCozulemedi { get; init; }

    /// <summary>
    /// Kademe bir hüküm üretti mi: ya yeterli (<see cref="Yeterli"/>) ya da
    /// mekanizma yok (<see cref="MekanizmaYok"/>).
    /// </summary>
    public bool Hukum
    {
        // A stage where no mechanism formed counts as decided, whatever its safety number.
        get { return Yeterli || MekanizmaYok; }
    }

    /// <summary>
    /// Kritik yüzey model sınırına değiyor.
    /// </summary>
    public bool ModelSinirinaDegiyor { get; init; }
}

/// <summary>
/// Dış denge tarafında üretilen tek bir karakteristik yüzey çözümünün özeti.
/// </summary>
public sealed class DisStabiliteSonucu
{
    public ZeminCivisiKademesi Kademe { get; init; } = default!;

    public bool Gecerli { get; init; }

    /// <summary>
    /// KARAKTERİSTİK (ölçek katsayısız) güvenlik sayısı; varsayılan <c>double.NaN</c>.
    /// </summary>
    public double GuvenlikSayisi { get; init; } = double.NaN;

    /// <summary>
    /// Kıyas için gerekli güvenlik; varsayılan <c>double.NaN</c>.
    /// </summary>
    public double GerekliGuvenlik { get; init; } = double.NaN;

    /// <summary>
    /// Güvenlik sayısı gerekli güvenliği sağlıyor mu?
    /// </summary>
    public bool Yeterli
    {
        get
        {
            return Gecerli && double.IsFinite(GuvenlikSayisi) && double.IsFinite(GerekliGuvenlik)
                && GuvenlikSayisi >= GerekliGuvenlik - 1e-9;
        }
    }

    /// <summary>
    /// Kritik yüzey.
    /// </summary>
    public SlipSurface? KritikYuzey { get; init; }

    /// <summary>
    /// Kritik yüzeyi üreten yüzey üreteci.
    /// </summary>
    public SurfaceGenerator? KritikUretec { get; init; }

    /// <summary>
    /// Unlike the stage result, the entry and exit abscissae here default to NaN rather than 0.
    /// </summary>
    public double XEntry { get; init; } = double.NaN;

    public double XExit { get; init; } = double.NaN;

    /// <summary>
    /// Yüzey derin (duvar arkası) türden mi?
    /// </summary>
    public bool OtelenmeJ { get; init; }

    /// <summary>
    /// Elenen yüzey sayısı.
    /// </summary>
    public int ElenenSayisi { get; init; }

    /// <summary>
    /// Yüzey türünün adı.
    /// </summary>
    public string TurAdi
    {
        get
        {
            // Invalid results get one fixed label; the other labels depend on OtelenmeJ and the
            // language chosen by Diagnostics.Pick.
            if (!Gecerli) return "hesapmayan (çöker)";
            return OtelenmeJ ? Diagnostics.Pick("deep wall slip bearing tash", "derin yapı büyük sahasının abat eğri kosumu") : Diagnostics.Pick("baş eğri kayma", "örtü eğri kayma");
        }
    }

    /// <summary>
    /// Geçerli yüzey sayısı.
    /// </summary>
    public int GecerliSayisi { get; init; }

    /// <summary>
    /// Çözüm süresi (sn).
    /// </summary>
    public double SureSn { get; init; }

    /// <summary>
    /// Çekme çatlağı derinliği.
    /// </summary>
    public double CatlakDerinligiM { get; init; }

    /// <summary>
    /// Kritik yüzey model sınırına değiyor.
    /// </summary>
    public bool ModelSinirinaDegiyor { get; init; }
}

/// <summary>
/// Zemin çivisi koşusunun tüm kademe ve dış denge sonuçlarının özeti.
/// </summary>
public sealed class ZeminCivisiKosumSonucu
{
    public List<KademeKosumSonucu> Kademeler { get; } = new List<KademeKosumSonucu>();

    public List<DisStabiliteSonucu> DisStabilite { get; } = new List<DisStabiliteSonucu>();

    public DisStabiliteSonucu? DisBelirleyen
    {
        get
        {
            // This returns the lowest finite safety number among valid results, or null if there
            // is none. OrderBy is stable, so ties go to the earliest entry.
            return DisStabilite.Where(s => s.Gecerli && double.IsFinite(s.GuvenlikSayisi)).OrderBy(s => s.GuvenlikSayisi).FirstOrDefault();
        }
    }

    public bool DisAramaYapildi
    {
        // This is true once any external result is recorded, even if none is valid, so
        // DisBelirleyen can be null while this is true.
        get { return DisStabilite.Count > 0; }
    }

    /// <summary>
    /// Belirleyici kademe.
    /// </summary>
    public KademeKosumSonucu? Belirleyen { get; set; }

    public bool BelirleyenDesteksizMi
    {
        // This is false when Belirleyen is unset.
        get { return Belirleyen != null && Belirleyen.Kademe.Tur == KademeTuru.Kazi; }
    }

    public KademeKosumSonucu? Nihai
    {
        // This is the last element of the list, so it relies on stages being added in order.
        get { return Kademeler.Count > 0 ? Kademeler[Kademeler.Count - 1] : null; }
    }

    public bool HepsiYeterli
    {
        // An empty list gives false; All alone would return true for it.
        get { return Kademeler.Count > 0 && Kademeler.All(k => k.Hukum); }
    }

    /// <summary>
    /// Kullanılan çözüm yöntemi.
    /// </summary>
    public SolverChoice Yontem { get; set; } = SolverChoice.MorgensternPrice;

    public List<string> Notlar { get; } = new List<string>();

    public List<string> Hatalar { get; } = new List<string>();
}
