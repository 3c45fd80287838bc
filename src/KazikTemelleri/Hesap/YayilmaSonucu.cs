/*
 * Holds a result as plain data: one row per depth with layer name, a flag, vertical stress and a
 * per-metre value, plus totals, a base moment, an arm and notes.
 */
namespace KazikTemelleri.Hesap;

public sealed record YayilmaSatiri(double DerinlikM, string Tabaka, bool Sivilasti, double SigmaVKpa, double QKnM);

public sealed class YayilmaSonucu
{
    public bool Hesaplandi { get; set; }
    public double KabukKalinligiM { get; set; }
    public double SivilasanKalinlikM { get; set; }
    public double ToplamKuvvetKn { get; set; }
    public double KabukKuvvetKn { get; set; }
    public double SivilasanKuvvetKn { get; set; }
    public double TabanMomentiKnM { get; set; }
    public double KolM { get; set; }
    /// <summary>
    /// Both lists start empty and are get-only, so callers add rows and notes but cannot replace
    /// the list.
    /// </summary>
    public List<YayilmaSatiri> Satirlar { get; } = [];
    public List<string> Notlar { get; } = [];
}
