using QuadeLin.Ortak;

namespace KazikTemelleri.Plan;

/// <summary>
/// Üçgen ağı: düğümler, düğüm indisleriyle üçgenler, alan bilgileri ve notlar.
/// </summary>
public sealed class UcgenAgi
{
    public List<Nk> Dugumler { get; } = new();
    public List<(int A, int B, int C)> Ucgenler { get; } = new();
    /// <summary>Ağın kapsadığı alan (m²).</summary>
    public double KapsananAlanM2 { get; set; }
    /// <summary>Gerçek alan (m²).</summary>
    public double GercekAlanM2 { get; set; }
    public double HedefKenarM { get; set; }
    /// <summary>
    /// Triangle indices are not checked against Dugumler here.
    /// </summary>
    public bool Gecerli => Dugumler.Count >= 3 && Ucgenler.Count >= 1;
    public List<string> Notlar { get; } = new();

    /// <summary>Verilen noktaya en yakın düğümün indisi ve uzaklığı; düğüm yoksa (-1, NaN).</summary>
    public (int Indis, double Uzaklik) EnYakin(double x, double y)
    {
        // Squared distances are compared, and the root is taken once at the end. With no nodes, en
        // stays -1 and the distance is NaN.
        int en = -1; double en2 = double.MaxValue;
        for (int i = 0; i < Dugumler.Count; i++)
        {
            var dx = Dugumler[i].X - x; var dy = Dugumler[i].Y - y;
            var d2 = dx * dx + dy * dy;
            // A strict < keeps the first node among equal distances.
            if (d2 < en2) { en2 = d2; en = i; }
        }
        return (en, en < 0 ? double.NaN : Math.Sqrt(en2));
    }
}
