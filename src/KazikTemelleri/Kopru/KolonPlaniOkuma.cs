/*
 * Holds one column's forces for a single load case, plus a result object that gathers such entries
 * with notes and lets callers filter or total them by case.
 */
using QuadeLin.Ortak;
using KazikTemelleri.Plan;

namespace KazikTemelleri.Kopru;

public sealed class KolonHalYuku
{
    public string Ad { get; set; } = "";
    public YukHali Hal { get; set; }
    public string HalAdi { get; set; } = "";
    public double XM { get; set; }
    public double YM { get; set; }
    public double NKn { get; set; }
    public double HxKn { get; set; }
    public double HyKn { get; set; }
    public double MxKnM { get; set; }
    public double MyKnM { get; set; }
}

public sealed class KolonHalSonucu
{
    public bool Hesaplandi { get; set; }
    public List<KolonHalYuku> Yukler { get; } = [];
    public List<string> Notlar { get; } = [];

    public string DuseySutun { get; set; } = "";
    public bool IsaretCevrildi { get; set; }
    public bool KonumVar { get; set; }
    public List<(string Metin, YukHali Hal)> Esleme { get; } = [];
    public string IstasyonKarari { get; set; } = "";

    public List<YukHali> IsaretsizHaller { get; } = [];
    public bool YerelEksen { get; set; }

    /// <summary>
    /// Only checks membership in IsaretsizHaller, which starts empty, so every case is false until
    /// a caller adds it.
    /// </summary>
    public bool Isaretsiz(YukHali h) => IsaretsizHaller.Contains(h);
    public IEnumerable<KolonHalYuku> Hal(YukHali h) => Yukler.Where(c => c.Hal == h);
    /// <summary>
    /// Returns 0 when the case has no entries, so use Var to tell a missing case from a zero total.
    /// </summary>
    public double ToplamN(YukHali h) => Hal(h).Sum(c => c.NKn);
    public bool Var(YukHali h) => Yukler.Any(c => c.Hal == h);
}
