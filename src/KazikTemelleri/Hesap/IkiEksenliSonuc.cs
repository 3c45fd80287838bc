/*
 * Holds the result of a pile analysis in two horizontal directions. It stores the head
 * displacements and per-level displacements and moments, with derived resultant, head angle and
 * deviation from the load direction, plus iteration status and notes.
 */
using QuadeLin.Ortak;
using KazikTemelleri.Domain;

namespace KazikTemelleri.Hesap;

public sealed class IkiEksenliSonuc
{
    public bool Hesaplandi { get; set; }
    public double Y0xM { get; set; }
    public double Y0yM { get; set; }
    public double R0M => Math.Sqrt(Y0xM * Y0xM + Y0yM * Y0yM);
    /// <summary>
    /// Atan2 gives the head displacement direction in degrees, in the range −180 to 180.
    /// </summary>
    public double BasAciDerece => Math.Atan2(Y0yM, Y0xM) * 180.0 / Math.PI;
    public double[] KotM = Array.Empty<double>();
    public double[] YxM = Array.Empty<double>();
    public double[] YyM = Array.Empty<double>();
    public double[] RM = Array.Empty<double>();
    public double[] MxKnM = Array.Empty<double>();
    public double[] MyKnM = Array.Empty<double>();
    public double[] MBileskeKnM = Array.Empty<double>();
    public double MaksMBileskeKnM { get; set; }
    public double MaksMKotM { get; set; }
    public double YukAciDerece { get; set; }
    // Baş yer değiştirme yönünün yük yönünden sapması (derece, 0–180)
    public double DogrultuSapmasiDerece => Math.Abs(((BasAciDerece - YukAciDerece + 540.0) % 360.0) - 180.0);
    public bool BasSabit { get; set; }
    public int Iterasyon { get; set; }
    public bool Yakinsadi { get; set; }
    public List<string> Notlar { get; } = new();
}
