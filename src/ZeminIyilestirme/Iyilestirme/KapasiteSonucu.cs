/*
 * Holds the inputs and results of one column's capacity calculation, and derives length, area and
 * capacities from the stored values. ToplamKn adds shaft and tip, GeoteknikKn divides that by the
 * safety factor, and TasarimKn takes the smaller of that and the structural design value.
 */
using ZeminIyilestirme.Domain;

namespace ZeminIyilestirme.Iyilestirme;

/// <summary>
/// Tek bir kolonun ayrintili kapasite sonucu.
/// </summary>
public sealed class KapasiteSonucu
{
    public int KolonNo { get; set; }
    public IyilestirmeYontemi Yontem { get; set; }

    public double CapM { get; set; }
    public double UstKotM { get; set; }
    public double AltKotM { get; set; }
    public double BoyM => Math.Max(0, UstKotM - AltKotM);
    public double AlanM2 => Math.PI * CapM * CapM / 4.0;

    public List<TabakaKatkisi> Tabakalar { get; } = new();

    public double SurtunmeKn { get; set; }

    public double UcSigmaVefKpa { get; set; }
    public double Nq { get; set; }
    public double NcCarpani { get; set; }
    public double UcCuKpa { get; set; }
    public bool UcDrenajsiz { get; set; }
    public double UcSigmaVToplamKpa { get; set; }
    public double UcSptOrt { get; set; }
    /// <summary>
    /// Returns 0 for a near-zero area instead of dividing by it; e.g. 100 kN on a 0.6 m column
    /// (about 0.283 m2) gives about 354 kPa.
    /// </summary>
    public double UcBirimKpa => AlanM2 < 1e-9 ? 0 : UcKn / AlanM2;
    public double UcKn { get; set; }

    /// <summary>Uc direncine uygulanan idi carpani.</summary>
    public double UcIdiCarpani { get; set; } = 1.0;
    public string UcNotu { get; set; } = string.Empty;

    public double ToplamKn => SurtunmeKn + UcKn;

    public double GuvenlikFaktoru { get; set; } = 3.0;
    /// <summary>
    /// The 1e-9 floor stands in for a zero or negative safety factor; e.g. 900 kN with factor 3
    /// gives 300 kN.
    /// </summary>
    public double GeoteknikKn => ToplamKn / Math.Max(1e-9, GuvenlikFaktoru);

    public double YapisalKirilmaKn { get; set; }
    public double YapisalTavanKn { get; set; }

    public double MalzemeGuvenlikFs { get; set; } = 2.0;
    public double YapisalTasarimKn { get; set; }

    public double TasarimKn => Math.Min(GeoteknikKn, YapisalTasarimKn);
    /// <summary>
    /// A tie counts as geotechnical because the test uses &lt;=.
    /// </summary>
    public string Belirleyici => GeoteknikKn <= YapisalTasarimKn
        ? "geoteknik"
        : "yapisal";

    public double BoyCapOrani => CapM < 1e-9 ? 0 : BoyM / CapM;

    public static double Ton(double kn) => kn / 9.807;

    public List<string> Notlar { get; } = new();
}
