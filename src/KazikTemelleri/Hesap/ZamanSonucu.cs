/*
 * Holds the output of OturmaZamani.Hesapla: averaged soil values, t50, t90, the time–settlement
 * curve and the notes.
 */
using QuadeLin.Ortak;

namespace KazikTemelleri.Hesap;

public sealed class ZamanSonucu
{
    /// <summary>
    /// Stays false when Hesapla returns early, and the notes then give the reason.
    /// </summary>
    public bool Hesaplandi { get; set; } = false;
    public double CvM2Yil { get; set; } = 0;
    public double DrenajYoluM { get; set; } = 0;
    public double ToplamKalinlikM { get; set; } = 0;
    public bool CiftDrenaj { get; set; } = false;
    public double NihaiOturmaM { get; set; } = 0;
    public double T50Yil { get; set; } = 0;
    public double T90Yil { get; set; } = 0;
    public List<ZamanNoktasi> Egri { get; } = new();
    public List<string> Notlar { get; } = new();
}
