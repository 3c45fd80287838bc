/*
 * Keeps a process-wide list of saved calculations, at most one per tool key. All list access is
 * done under a lock on the list, and Degisti is raised after each change.
 */
namespace QuadeLin.Araclar;

/// <summary>
/// Bir hesabın kaydedilmiş kopyası: hangi araç, hangi girdilerle.
/// </summary>
public sealed class AracRaporKaydi
{
    public required string AracAnahtari { get; init; }
    public required string Baslik { get; init; }
    public required AracGirdi Girdi { get; init; }
    public DateTime Zaman { get; init; } = DateTime.Now;
}

/// <summary>Raporlara eklenen hesaplar.</summary>
public static class AracKayitDeposu
{
    private static readonly List<AracRaporKaydi> _liste = [];

    /// <summary>
    /// Returns a copy taken under the lock, so callers can iterate it while other threads change
    /// the list.
    /// </summary>
    public static IReadOnlyList<AracRaporKaydi> Liste { get { lock (_liste) return [.. _liste]; } }

    public static event Action? Degisti;

    public static void Ekle(AracRaporKaydi k)
    {
        // An existing entry with the same key is replaced, and the new entry goes to the end of
        // the list.
        lock (_liste) { _liste.RemoveAll(x => x.AracAnahtari == k.AracAnahtari); _liste.Add(k); }
        // Raised after the lock is released, so handlers can read Liste without blocking.
        Degisti?.Invoke();
    }

    public static bool Cikar(string anahtar)
    {
        bool c;
        lock (_liste) c = _liste.RemoveAll(x => x.AracAnahtari == anahtar) > 0;
        if (c) Degisti?.Invoke();
        return c;
    }

    public static void Temizle()
    {
        lock (_liste) _liste.Clear();
        // Raised even when the list was already empty.
        Degisti?.Invoke();
    }
}
