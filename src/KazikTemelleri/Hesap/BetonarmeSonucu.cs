namespace KazikTemelleri.Hesap;
using System.Collections.Generic;

/// <summary>
/// Betonarme kazık gövde yeterliği sonucu.
/// </summary>
public sealed class BetonarmeSonucu
{
    /// <summary>
    /// Every member starts at zero, false or empty. Nothing here derives one value from another, so
    /// flags, ratios and capacities agree only as far as the filler sets them.
    /// </summary>
    public bool Hesaplandi { get; set; }

    /// <summary><c>Mr</c>: gövdenin moment kapasitesi (kN·m).</summary>
    public double MrKnM { get; set; }
    /// <summary>
    /// PmSagliyor is stored apart from PmOrani; nothing ties the flag to the ratio.
    /// </summary>
    public double PmOrani { get; set; }
    public bool PmSagliyor { get; set; }

    /// <summary><c>Vr</c>: gövdenin kesme kapasitesi (kN).</summary>
    public double VrKn { get; set; }
    public double KesmeOrani { get; set; }
    /// <summary>Kesit donatı oranı <c>ρ</c>.</summary>
    public double DonatiOrani { get; set; }
    /// <summary>Sarmal fret oranı <c>ρs</c>.</summary>
    public double FretOrani { get; set; }

    public double SafBasincKn { get; set; }
    public double SafCekmeKn { get; set; }

    /// <summary>Etkileşim diyagramı noktaları (N kN, Mr kN·m).</summary>
    public List<(double n, double mr)> Diyagram { get; } = new();

    public bool Guvenli { get; set; }

    /// <summary>
    /// Gövde betonarme hesabı notları.
    /// </summary>
    public List<string> Notlar { get; } = new();

    /// <summary>Talebin kaynağı.</summary>
    public string TalepKaynagi { get; set; } = "";

    public bool TalepVar { get; set; }
    public double NdKn { get; set; }
    public double MdKnM { get; set; }
    public double VdKn { get; set; }
}
