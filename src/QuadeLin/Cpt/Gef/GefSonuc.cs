/*
 * Mutable result holder pairing a CptSondaj with a warning list, two integer counters, an
 * int-to-int map, a file path and an integer Surum.
 */
namespace QuadeLin.Cpt.Gef;

public sealed class GefSonuc
{
    public QuadeLin.Cpt.Veri.CptSondaj Sondaj { get; set; } = new();
    public List<string> Uyarilar { get; } = new();
    public int AtilanSatir { get; set; }
    public int BosOkuma { get; set; }
    public Dictionary<int, int> SutunHaritasi { get; } = new();
    public string DosyaYolu { get; set; } = string.Empty;
    public int Surum { get; set; }
}
