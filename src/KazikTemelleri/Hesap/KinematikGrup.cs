using QuadeLin.Ortak;
using KazikTemelleri.Domain;

namespace KazikTemelleri.Hesap;

/// <summary>Nikolaou 1997 sırası koşusu — bir sıradaki tüm kazıkların momentleri.</summary>
public sealed class KinematikSiraKosusu
{
    public int SiraNo { get; set; }
    public int ToplamSira { get; set; }
    public double SiraAralikM { get; set; }
    /// <summary>
    /// The default of 1.0 means no group reduction.
    /// </summary>
    public double BetaG { get; set; } = 1.0;   // sıraya uygulanan grup katsayısı
    public List<int> KazikNolari { get; } = new();
    public CokluKinematikSonucu Sonuc { get; set; }
}

/// <summary>
/// Nikolaou 1997 kinematik sonucunun sıralara dağıtılmış hali.
/// </summary>
public sealed class KinematikDagitimSonucu
{
    public bool Hesaplandi { get; set; }
    public double AciDerece { get; set; }
    public List<KinematikSiraKosusu> Siralar { get; } = new();
    /// <summary>
    /// Keyed by pile number; several rows may point to the same result object.
    /// </summary>
    public Dictionary<int, CokluKinematikSonucu> KazigaGore { get; } = new();   // kazık no → hesap sonucu
    /// <summary>
    /// Returns null for a pile number that has no result.
    /// </summary>
    public CokluKinematikSonucu Kazik(int no) => KazigaGore.TryGetValue(no, out var s) ? s : null;
    public CokluKinematikSonucu EnKotu { get; set; }   // en büyük hesaplı M_kazik
    public List<string> Notlar { get; } = new();
}
