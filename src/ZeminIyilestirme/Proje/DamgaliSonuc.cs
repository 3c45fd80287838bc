using System.Text.Json.Nodes;
using QuadeLin.Ortak;
using ZeminIyilestirme.Domain;

namespace ZeminIyilestirme.Proje;

/// <summary>
/// Girdi damgalı sonuç — <see cref="GeoteknikPro.Ortak.DamgaliSonuc{T}"/>'un proje modeline
/// bağlı ince kabuğu. Damga, modeldeki girdi kümesinden üretilir. Son damgalanan küme
/// saklanır; böylece sonuç eskidiğinde hangi girdilerin değiştiği çıkarılabilir.
/// </summary>
public sealed class DamgaliSonuc<T> where T : class
{
    private readonly QuadeLin.Ortak.DamgaliSonuc<T> _kabuk = new();
    /// <summary>
    /// The input set that was last stamped. It is null after loading a stamp in the new format, so
    /// Degisenler cannot compare sets and returns the generic phrase.
    /// </summary>
    private JsonObject? _damgaNesnesi;

    public T? Deger => _kabuk.Deger;
    public string? Damga => _kabuk.Damga;

    /// <summary>Sonuç + girdi damgası birlikte yazılır (tek atama, kopuk alanlar yok).</summary>
    public void Yaz(ProjeModeli proje, T deger)
    {
        ArgumentNullException.ThrowIfNull(deger);
        // The set is built once and the stamp is hashed from that same object, so the stored set
        // always matches the stamp written beside it.
        _damgaNesnesi = GirdiDamgasi.Kume(proje);
        _kabuk.Yaz(GirdiDamgasi.Ozet(_damgaNesnesi), deger);
    }

    /// <summary>
    /// Proje yüklenirken kullanılır. Kayıtlı damga yeni biçimdeyse olduğu gibi alınır.
    /// Değilse sonuç, güncel girdilerle damgalanır.
    /// </summary>
    public void DamgaylaYukle(ProjeModeli proje, string? damga, T deger)
    {
        ArgumentNullException.ThrowIfNull(deger);
        if (GirdiDamgasi.YeniBicim(damga))
        {
            // This stamp came from storage and has no set attached. Clearing the set prevents a
            // comparison against an earlier, unrelated set.
            _damgaNesnesi = null;
            _kabuk.Yaz(damga!, deger);
            return;
        }
        // A stamp in the old format cannot be compared. The result is restamped with the current
        // inputs and then counts as current.
        Yaz(proje, deger);
    }

    /// <summary>
    /// Without a value, the result is neither current nor stale.
    /// </summary>
    public bool Guncel(ProjeModeli proje) => Deger is not null && _kabuk.Guncel(GirdiDamgasi.Hesapla(proje));

    public bool Eskidi(ProjeModeli proje) => Deger is not null && !Guncel(proje);

    /// <summary>
    /// Sonuç eskidiyse hangi girdilerin değiştiğini verir. Fark çıkarılamazsa tek bir genel
    /// ibare döner.
    /// </summary>
    public IReadOnlyList<string> Degisenler(ProjeModeli proje)
    {
        if (!Eskidi(proje)) return Array.Empty<string>();
        var farklar = _damgaNesnesi is null ? Array.Empty<string>() : GirdiDamgasi.Farklar(_damgaNesnesi, GirdiDamgasi.Kume(proje), 3);
        return farklar.Count > 0 ? farklar : new[] { OrtakDil.K(S.DamgaFarkCikmadi) };
    }

    public void Temizle()
    {
        _kabuk.Temizle();
        _damgaNesnesi = null;
    }
}
