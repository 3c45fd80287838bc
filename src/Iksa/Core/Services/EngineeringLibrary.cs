/*
 * Serves fixed engineering catalogues as shared read-only lists: concrete, rebar and steel grades,
 * pile diameters, strand types, sheet-pile sections and steel profiles. It also supplies the
 * default soil layers, and some values are derived once during static initialisation, such as
 * strand capacities and hollow box section properties. The soil library is read a single time from
 * a JSON file under the application base directory, and the built-in list is used if that fails.
 * Loading the soils also fills the name-to-category map that CategoryOf reads and sets the load
 * flag and reason that callers inspect. Static initialisers run in textual order, so fields that
 * others depend on must stay declared above them.
 */
using System.Text.Json;
using Renvefen.Core;
using Iksa.Core.Domain;
using SoilLayer = Iksa.Core.Domain.SoilLayer;

namespace Iksa.Core.Services;

/// <summary>
/// Ortak mühendislik veri katmanı: beton/rebar/çelik sınıfları, kazık çapları,
/// halat (prestresli tendon) tipleri, çelik profiller, zemin koleksiyonları.
/// </summary>
public static class EngineeringLibrary
{
    #region Beton / Rebar / Çelik sınıfları

    /// <summary>
    /// Values are passed to ConcreteGrade in its constructor order; the list is built once and
    /// shared by every caller through ConcreteGrades.
    /// </summary>
    private static readonly IReadOnlyList<ConcreteGrade> _concreteGrades =
    [
        new("C20/25", 20000, 1600, 28e6),
        new("C25/30", 25000, 1800, 30e6),
        new("C30/37", 30000, 1900, 32e6),
        new("C35/45", 35000, 2100, 33e6),
        new("C40/50", 40000, 2200, 34e6),
        new("C45/55", 45000, 2300, 36e6),
        new("C50/60", 50000, 2500, 37e6),
    ];
    /// <summary>
    /// Returns the same instance on every call, so callers must not cast it back to a mutable type
    /// and change it.
    /// </summary>
    public static IReadOnlyList<ConcreteGrade> ConcreteGrades => _concreteGrades;

    /// <summary>
    /// Two rebar grades; both use the same value in the last constructor slot.
    /// </summary>
    private static readonly IReadOnlyList<RebarGrade> _rebarGrades =
    [
        new("B420C", 420000, 200e6),
        new("B500C", 500000, 200e6),
    ];
    public static IReadOnlyList<RebarGrade> RebarGrades => _rebarGrades;

    /// <summary>
    /// Three structural steel grades, built once like the concrete list.
    /// </summary>
    private static readonly IReadOnlyList<SteelGrade> _steelGrades =
    [
        new("S235", 235000, 200e6),
        new("S275", 275000, 200e6),
        new("S355", 355000, 200e6),
    ];
    public static IReadOnlyList<SteelGrade> SteelGrades => _steelGrades;

    /// <summary>
    /// Each entry pairs a display label with the diameter in metres; the label text and the number
    /// are kept in step by hand.
    /// </summary>
    private static readonly IReadOnlyList<PileDiameter> _pileDiameters =
    [
        new("4,0 dm (0,40 m)", 0.4),
        new("6,5 dm (0,65 m)", 0.65),
        new("8,0 dm (0,80 m)", 0.8),
        new("10,0 dm (1,00 m)", 1.0),
        new("11,0 dm (1,10 m)", 1.1),
        new("12,0 dm (1,20 m)", 1.2),
        new("14,0 dm (1,40 m)", 1.4),
    ];
    public static IReadOnlyList<PileDiameter> PileDiameters => _pileDiameters;

    #endregion

    #region Halat (Strand) Tipleri

    /// <summary>Halat malzemesi çekme dayanımı (kPa).</summary>
    public const double HalatCekmeDayanimiKpa = 1.86e6;

    /// <summary>
    /// Capacity is strength times area, with the strength in kPa and the area in m², so the result
    /// is in kN; for Ø8.6 mm, 1.86e6 × 1.40e-4 = 260.4.
    /// </summary>
    private static StrandType Strand(string name, double alanM2)
        => new(name, HalatCekmeDayanimiKpa * alanM2, alanM2);

    /// <summary>
    /// This field is declared after the constant it uses through Strand, and a const needs no
    /// initialisation order, so the capacities are always computed from 1.86e6.
    /// </summary>
    private static readonly IReadOnlyList<StrandType> _strandTypes =
    [
        Strand("Ø5.48 mm", 5.48e-5),
        Strand("Ø6.15 mm", 7.42e-5),
        Strand("Ø7.0 mm", 9.871e-5),
        Strand("Ø8.6 mm", 1.40e-4),
    ];
    public static IReadOnlyList<StrandType> StrandTypes => _strandTypes;

    #endregion

    #region Sheetpile profil veritabanı

    /// <summary>
    /// Each row's numbers map to SheetPileSection's constructor order; the per-metre helpers below
    /// divide the section's values by WidthPerElement.
    /// </summary>
    public static IReadOnlyList<SheetPileSection> SheetPileSections { get; } = new SheetPileSection[]
    {
        new("PU12", 0.204, 0.750, 1.0e-2, 1.32e-2, 2.868e-04, 1.405e-3, 1.663e-3),
        new("PU18", 0.2055, 0.750, 1.15e-2, 1.47e-2, 3.285e-04, 1.600e-3, 1.891e-3),
        new("PU22", 0.2205, 0.750, 1.05e-2, 1.50e-2, 3.930e-04, 1.780e-3, 2.082e-3),
        new("PU28", 0.2220, 0.750, 1.2e-2, 1.65e-2, 4.444e-04, 2.000e-3, 2.339e-3),
        new("PU32", 0.2250, 0.750, 1.45e-2, 1.88e-2, 5.624e-04, 2.500e-3, 2.866e-3),
        new("AZ 12-770", 0.210, 0.600, 1.00e-2, 1.36e-2, 2.941e-04, 1.400e-3, 1.685e-3),
        new("AZ 13-770", 0.215, 0.600, 1.02e-2, 1.542e-2, 3.595e-04, 1.670e-3, 1.988e-3),
        new("AZ 14-770", 0.215, 0.600, 1.12e-2, 1.633e-2, 3.865e-04, 1.800e-3, 2.134e-3),
        new("AZ 17-770", 0.215, 0.600, 1.22e-2, 1.723e-2, 4.132e-04, 1.920e-3, 2.280e-3),
        new("AZ 18-770", 0.225, 0.600, 1.21e-2, 1.829e-2, 4.946e-04, 2.200e-3, 2.580e-3),
        new("AZ 25-770", 0.227, 0.600, 1.52e-2, 2.16e-2, 6.446e-04, 2.840e-3, 3.269e-3),
        new("AZ 26-770", 0.226, 0.600, 1.95e-2, 2.423e-2, 7.232e-04, 3.200e-3, 3.687e-3),
        new("HZ-300A-700", 0.2245, 0.800, 8.50e-3, 1.29e-2, 4.132e-04, 1.840e-3, 2.135e-3),
        new("HZ-300B-700", 0.2330, 0.800, 9.50e-3, 1.41e-2, 4.505e-04, 2.000e-3, 2.330e-3),
        new("HZ-380A-700", 0.2255, 0.800, 1.05e-2, 1.53e-2, 4.879e-04, 2.165e-3, 2.330e-3),
        new("HZ-380B-700", 0.2370, 0.800, 1.15e-2, 1.51e-2, 5.526e-04, 2.330e-3, 2.680e-3),
        new("HZ-460A-700", 0.2375, 0.800, 1.25e-2, 1.63e-2, 5.941e-04, 2.500e-3, 2.890e-3),
        new("HZ-460B-700", 0.2380, 0.800, 1.35e-2, 1.76e-2, 6.357e-04, 2.670e-3, 3.100e-3),
        new("HZ-460M-700", 0.0750, 0.600, 9.50e-3, 1.198e-2, 3.900e-05, 5.10e-4, 5.51e-4),
        new("HZ-490Y-700", 0.0750, 0.600, 1.00e-2, 1.261e-2, 4.160e-05, 5.40e-4, 5.80e-4),
        new("HZ-565B-700", 0.1400, 0.600, 9.50e-3, 8.96e-3, 5.460e-05, 6.40e-4, 7.27e-4),
        new("HZ-558Y-700", 0.1500, 0.600, 6.00e-3, 9.342e-3, 1.051e-04, 6.90e-4, 7.89e-4),
        new("HZ-670A-700", 0.1700, 0.600, 6.00e-3, 9.81e-3, 1.327e-04, 7.45e-4, 8.70e-4),
        new("HZ-670Y-700", 0.1700, 0.600, 6.50e-3, 1.0334e-2, 1.475e-04, 7.80e-4, 9.18e-4),
        new("HZ-645Y-700", 0.1625, 0.600, 7.00e-3, 1.0998e-2, 1.500e-04, 8.25e-4, 9.60e-4),
        new("HZ-795A-700", 0.1850, 0.600, 7.00e-3, 1.44e-2, 1.908e-04, 1.060e-3, 1.216e-3),
        new("HZ-770B-700", 0.1900, 0.600, 7.50e-3, 1.234e-2, 1.606e-04, 1.170e-3, 1.343e-3),
        new("HZ-925A-700", 0.1800, 0.600, 8.00e-3, 1.316e-2, 1.606e-04, 1.110e-3, 1.282e-3),
        new("HZ-880B-700", 0.1900, 0.600, 8.50e-3, 1.403e-2, 2.294e-04, 1.200e-3, 1.405e-3),
        new("HZ-1035A-700", 0.1550, 0.600, 9.00e-3, 1.376e-2, 2.070e-04, 1.200e-3, 1.330e-3),
        new("HSP 22-770", 0.2225, 0.750, 8.0e-3, 1.32e-2, 3.137e-04, 1.410e-3, 1.623e-3),
        new("HSP 24-700", 0.2100, 0.680, 8.5e-3, 1.42e-2, 3.192e-04, 1.250e-3, 1.729e-3),
        new("HSP 25-770", 0.2200, 0.750, 9.0e-3, 1.464e-2, 3.531e-04, 1.605e-3, 1.833e-3),
        new("HSP 26-770", 0.2300, 0.750, 1.0e-2, 1.644e-2, 4.612e-04, 2.005e-3, 2.266e-3),
        new("HSP 28-600", 0.2400, 0.600, 1.2e-2, 2.16e-2, 6.816e-04, 2.840e-3, 3.223e-3),
        new("HSP 34-600", 0.2260, 0.600, 1.4e-2, 2.44e-2, 7.232e-04, 3.200e-3, 3.509e-3),
        new("HSP 32-800", 0.3075, 0.750, 1.6e-2, 3.02e-2, 1.4283e-03, 4.645e-3, 5.306e-3),
    };

    /// <summary>SheetPile "Faydalı Kesit Alanı" = A / pafta_genisligi (m²/m).</summary>
    public static double SheetPileAreaPerMeter(SheetPileSection section)
        => section.WidthPerElement > 1e-6 ? section.Area / section.WidthPerElement : 0.0;

    /// <summary>
    /// Uses the same width guard as the area helper: a width of 1e-6 or less, including zero or
    /// negative, gives 0 instead of a division by zero or a negative stiffness. For example, an
    /// inertia of 6e-4 over a width of 0.6 gives 1e-3 per metre.
    /// </summary>
    public static double SheetPileInertiaPerMeter(SheetPileSection section)
        => section.WidthPerElement > 1e-6 ? section.Inertia / section.WidthPerElement : 0.0;

    /// <summary>
    /// Elastic section modulus per metre of wall, with the same zero-width fallback.
    /// </summary>
    public static double SheetPileSectionModulusPerMeter(SheetPileSection section)
        => section.WidthPerElement > 1e-6 ? section.ElasticSectionModulus / section.WidthPerElement : 0.0;

    /// <summary>
    /// Plastic section modulus per metre of wall, with the same zero-width fallback.
    /// </summary>
    public static double SheetPilePlasticModulusPerMeter(SheetPileSection section)
        => section.WidthPerElement > 1e-6 ? section.PlasticSectionModulus / section.WidthPerElement : 0.0;

    #endregion

    #region Çelik Profiller

    public static IReadOnlyList<SteelBeamSection> SteelBeamSections { get; } = new[]
    {
        new SteelBeamSection("İPE200", 0.200, 0.200, 0.009, 0.015, 7.81e-3, 5.696e-5, 2.003e-5, 5.700e-4),
        new SteelBeamSection("İPE220", 0.220, 0.220, 0.0095, 0.016, 9.10e-3, 8.091e-5, 2.843e-5, 7.36e-4),
        new SteelBeamSection("İPE240", 0.240, 0.240, 0.010, 0.017, 1.06e-2, 1.126e-4, 3.923e-5, 9.38e-4),
        new SteelBeamSection("İPE260", 0.260, 0.260, 0.010, 0.0175, 1.184e-2, 1.492e-4, 5.135e-5, 1.15e-3),
        new SteelBeamSection("İPE280", 0.280, 0.280, 0.0105, 0.018, 1.314e-2, 1.927e-4, 6.595e-5, 1.38e-3),
        new SteelBeamSection("İPE300", 0.300, 0.300, 0.011, 0.019, 1.491e-2, 2.517e-4, 8.563e-5, 1.68e-3),
        new SteelBeamSection("İPE320", 0.320, 0.300, 0.0115, 0.0205, 1.613e-2, 3.082e-4, 9.239e-5, 1.93e-3),
        new SteelBeamSection("İPE340", 0.340, 0.300, 0.012, 0.0215, 1.709e-2, 3.666e-4, 9.690e-5, 2.16e-3),
        new SteelBeamSection("İPE360", 0.360, 0.300, 0.0125, 0.0225, 1.806e-2, 4.319e-4, 1.014e-4, 2.40e-3),
        new SteelBeamSection("İPE400", 0.400, 0.300, 0.0135, 0.024, 1.978e-2, 5.768e-4, 1.082e-4, 2.884e-3),

        new SteelBeamSection("HE100A", 0.190, 0.200, 0.0065, 0.010, 5.38e-3, 3.692e-5, 1.336e-5, 3.89e-4),
        new SteelBeamSection("HE120A", 0.210, 0.220, 0.007, 0.011, 6.43e-3, 5.41e-5, 1.955e-5, 5.15e-4),
        new SteelBeamSection("HE140A", 0.230, 0.240, 0.0075, 0.012, 7.68e-3, 7.763e-5, 2.769e-5, 6.75e-4),
        new SteelBeamSection("HE160A", 0.250, 0.260, 0.0075, 0.0125, 8.68e-3, 1.045e-4, 3.668e-5, 8.36e-4),
        new SteelBeamSection("HE180A", 0.270, 0.280, 0.008, 0.013, 9.73e-3, 1.367e-4, 4.763e-5, 1.01e-3),
        new SteelBeamSection("HE200A", 0.290, 0.300, 0.0085, 0.014, 1.125e-2, 1.826e-4, 6.310e-5, 1.26e-3),
        new SteelBeamSection("HE220A", 0.310, 0.300, 0.009, 0.0155, 1.244e-2, 2.293e-4, 6.985e-5, 1.48e-3),
        new SteelBeamSection("HE240A", 0.330, 0.300, 0.0095, 0.0165, 1.335e-2, 2.769e-4, 7.436e-5, 1.68e-3),
        new SteelBeamSection("HE260A", 0.350, 0.300, 0.010, 0.0175, 1.428e-2, 3.309e-4, 7.887e-5, 1.89e-3),
        new SteelBeamSection("HE300A", 0.390, 0.300, 0.011, 0.019, 1.59e-2, 4.507e-4, 8.564e-5, 2.31e-3),
    };

    /// <summary>
    /// Built once when the type is first used; every read returns the same list.
    /// </summary>
    public static IReadOnlyList<SteelBeamSection> SteelBoxSections { get; } = BuildBoxProfiles();

    /// <summary>
    /// Derives thin-walled rectangular hollow section properties from the outer height, outer width
    /// and wall thickness, all in metres, instead of reading them from a table.
    /// </summary>
    private static List<SteelBeamSection> BuildBoxProfiles()
    {
        (string label, double h, double b, double t)[] kesitler =
        [
            ("2100H 15x10x0.8", 0.150, 0.100, 0.0080),
            ("2100H 20x10x0.8", 0.200, 0.100, 0.0080),
            ("2100H 20x15x1.0", 0.200, 0.150, 0.0100),
            ("2100H 25x15x1.0", 0.250, 0.150, 0.0100),
            ("2100H 30x20x1.2", 0.300, 0.200, 0.0120),
            ("2100H 35x25x1.2", 0.350, 0.250, 0.0120),
            ("2100H 40x30x1.6", 0.400, 0.300, 0.0160),
        ];
        var list = new List<SteelBeamSection>();
        foreach (var (label, h, b, t) in kesitler)
        {
            // Clamping at zero turns a wall thicker than half the outer size into a solid
            // rectangle instead of giving a negative cavity.
            double innerH = Math.Max(0, h - 2 * t);
            double innerB = Math.Max(0, b - 2 * t);
            // Area is the outer rectangle minus the cavity; for 15x10x0.8: 0.15 × 0.10 − 0.134 ×
            // 0.084 = 0.003744 m².
            double area = h * b - innerH * innerB;
            // Major-axis inertia is bh³/12 of the outer rectangle minus that of the cavity; for
            // 15x10x0.8 this gives about 1.128e-5 m⁴. Iy on the next line swaps the roles of h and
            // b.
            double Ix = (b * Math.Pow(h, 3) - innerB * Math.Pow(innerH, 3)) / 12.0;
            double Iy = (h * Math.Pow(b, 3) - innerH * Math.Pow(innerB, 3)) / 12.0;
            // Elastic modulus about the major axis is Ix over half the height; for 15x10x0.8,
            // 1.128e-5 / 0.075 ≈ 1.504e-4 m³.
            double Sx = Ix / (h / 2.0);
            // The single wall thickness t fills both thickness arguments, since the box has one
            // wall thickness all round.
            list.Add(new SteelBeamSection(label, h, b, t, t, area, Ix, Iy, Sx));
        }
        return list;
    }

    /// <summary>
    /// Hand-entered IPN profiles; like SteelBeamSections, this must stay above
    /// SoldierProfileSections.
    /// </summary>
    public static IReadOnlyList<SteelBeamSection> IpnSections { get; } = new[]
    {
        new SteelBeamSection("IPN080", 0.080, 0.042, 0.0039, 0.0059, 0.758e-3, 7.8e-7, 6.29e-8, 1.95e-5),
        new SteelBeamSection("IPN100", 0.100, 0.050, 0.0045, 0.0068, 1.086e-3, 1.75e-6, 1.425e-7, 3.5e-5),
        new SteelBeamSection("IPN120", 0.120, 0.058, 0.0051, 0.0077, 1.42e-3, 3.28e-6, 2.15e-7, 5.47e-5),
        new SteelBeamSection("IPN140", 0.140, 0.066, 0.0057, 0.0086, 1.83e-3, 5.73e-6, 3.52e-7, 8.19e-5),
        new SteelBeamSection("IPN160", 0.160, 0.074, 0.0063, 0.0095, 2.28e-3, 9.35e-6, 5.47e-7, 1.17e-4),
        new SteelBeamSection("IPN180", 0.180, 0.082, 0.0069, 0.0104, 2.79e-3, 1.45e-5, 8.13e-7, 1.61e-4),
        new SteelBeamSection("IPN200", 0.200, 0.090, 0.0075, 0.0113, 3.34e-3, 2.14e-5, 1.17e-6, 2.14e-4),
        new SteelBeamSection("IPN220", 0.220, 0.098, 0.0081, 0.0122, 3.95e-3, 3.06e-5, 1.62e-6, 2.78e-4),
        new SteelBeamSection("IPN240", 0.240, 0.106, 0.0087, 0.0131, 4.61e-3, 4.25e-5, 2.21e-6, 3.54e-4),
        new SteelBeamSection("IPN260", 0.260, 0.113, 0.0094, 0.0141, 5.33e-3, 5.74e-5, 2.88e-6, 4.42e-4),
        new SteelBeamSection("IPN280", 0.280, 0.119, 0.0101, 0.0152, 6.10e-3, 7.59e-5, 3.64e-6, 5.42e-4),
        new SteelBeamSection("IPN300", 0.300, 0.125, 0.0108, 0.0162, 6.90e-3, 9.80e-5, 4.51e-6, 6.53e-4),
        new SteelBeamSection("IPN320", 0.320, 0.131, 0.0115, 0.0173, 7.77e-3, 1.251e-4, 5.55e-6, 7.82e-4),
        new SteelBeamSection("IPN340", 0.340, 0.137, 0.0122, 0.0183, 8.67e-3, 1.57e-4, 6.74e-6, 9.23e-4),
        new SteelBeamSection("IPN360", 0.360, 0.143, 0.0130, 0.0195, 9.70e-3, 1.961e-4, 8.18e-6, 1.09e-3),
        new SteelBeamSection("IPN380", 0.380, 0.149, 0.0137, 0.0205, 10.7e-3, 2.401e-4, 9.75e-6, 1.26e-3),
        new SteelBeamSection("IPN400", 0.400, 0.155, 0.0144, 0.0216, 11.8e-3, 2.921e-4, 1.16e-5, 1.46e-3),
    };

    /// <summary>
    /// Standart profiller (İPE/HE + IPN).
    /// </summary>
    public static IReadOnlyList<SteelBeamSection> SoldierProfileSections { get; }
        = SteelBeamSections.Concat(IpnSections).ToList();

    #endregion

    #region Zemin Koleksiyonu

    /// <summary>
    /// Zemin sınıfı.
    /// </summary>
    public enum SoilCategory
    {
        /// <summary>
        /// Bilinmiyor is the zero value, so a default SoilCategory means unknown.
        /// </summary>
        Bilinmiyor, Cakil, Kum, Silt, Kil, Kaya,
        // Names of the soil library filters: coarse soils count as cohesionless, fine soils as cohesive.
        CohesionlessDense = Cakil, CohesionlessLoose = Kum, CohesiveSoft = Silt, CohesiveHard = Kil, Rock = Kaya,
    }

    /// <summary>
    /// Mirrors one record of the soil library JSON; it is deserialised with case-insensitive
    /// property names, and a property missing from the file keeps the initial value given here.
    /// </summary>
    public sealed class SoilLibraryRecord
    {
        public string Name { get; set; } = string.Empty;
        /// <summary>
        /// The value 2 marks rock in CategoryFromRecord, which overrides SoilType.
        /// </summary>
        public int SoilRockType { get; set; }
        public int SoilType { get; set; }
        public double NaturalUnitWeight { get; set; }
        public double SaturatedUnitWeight { get; set; }
        /// <summary>
        /// Read as 0 for drained; any other value becomes undrained in LoadSoils.
        /// </summary>
        public int SoilStressStateIndex { get; set; }
        public double SoilFrictionAngle { get; set; }
        public double EffectiveCohesion { get; set; }
        public double UndrainedShearStrength { get; set; }
        public double WallSoilFrictionAngle { get; set; }
        public double WallSoilAdhesion { get; set; }
        public double PoissonRatio { get; set; }
        public double K0 { get; set; }
        /// <summary>
        /// Ocr and CohesionFactor default to 1 rather than 0 when the JSON omits them.
        /// </summary>
        public double Ocr { get; set; } = 1;
        public double OedometricModulus { get; set; }
        public double CohesionFactor { get; set; } = 1;
        public double YoungModulus { get; set; }
        public string? SoilColor { get; set; }
    }

    /// <summary>
    /// Filled only by a successful file load, so names from the built-in fallback list are never
    /// registered and CategoryOf returns Bilinmiyor for them. Keys are case-sensitive, and a
    /// repeated name keeps the category of its last record. It is declared above DefaultSoils so
    /// that it exists when LoadSoils runs.
    /// </summary>
    private static readonly Dictionary<string, SoilCategory> _soilCategories = new(StringComparer.Ordinal);

    /// <summary>Bilinmeyen zemin adı için <see cref="SoilCategory.Bilinmiyor"/> döner (hata üretmez).</summary>
    public static SoilCategory CategoryOf(string? soilName)
        => soilName != null && _soilCategories.TryGetValue(soilName, out var c) ? c : SoilCategory.Bilinmiyor;

    /// <summary>
    /// Maps the library's integer codes to a category: SoilType 1 to 4 become Cakil, Kum, Silt and
    /// Kil, and any other code becomes Bilinmiyor.
    /// </summary>
    private static SoilCategory CategoryFromRecord(int soilRockType, int soilType)
    {
        // Rock is tested first, so a rock record is Kaya whatever its SoilType.
        if (soilRockType == 2) return SoilCategory.Kaya;
        return soilType switch
        {
            1 => SoilCategory.Cakil,
            2 => SoilCategory.Kum,
            3 => SoilCategory.Silt,
            4 => SoilCategory.Kil,
            _ => SoilCategory.Bilinmiyor,
        };
    }

    /// <summary>
    /// True only when the layers in DefaultSoils came from the JSON file; it has no initialiser, so
    /// it reads false until LoadSoils assigns it.
    /// </summary>
    public static bool SoilLibraryLoadedFromFile { get; private set; }

    /// <summary>Unit or label text of the library in the active language.</summary>
    public static string Dil(string metin) => global::Iksa.Core.Services.Dil.C(metin);

    /// <summary>
    /// This initialiser must stay above DefaultSoils; if it ran after LoadSoils, the reason
    /// recorded there would be reset to an empty string.
    /// </summary>
    public static string SoilLibraryFallbackReason { get; private set; } = string.Empty;

    /// <summary>
    /// Bir <see cref="SoilLayer"/>'ı kopyalar.
    /// </summary>
    public static SoilLayer CloneSoil(SoilLayer source) => new SoilLayer
    {
        Number = source.Number, Thickness = source.Thickness, Name = source.Name, StressState = source.StressState,
        NaturalUnitWeight = source.NaturalUnitWeight, SaturatedUnitWeight = source.SaturatedUnitWeight,
        FrictionAngle = source.FrictionAngle, EffectiveCohesion = source.EffectiveCohesion,
        UndrainedShearStrength = source.UndrainedShearStrength, WallFrictionRatio = source.WallFrictionRatio,
        WallAdhesion = source.WallAdhesion, PoissonRatio = source.PoissonRatio, Ocr = source.Ocr,
        K0 = source.K0, UseManualK0 = source.UseManualK0, OedometricModulus = source.OedometricModulus,
        YoungModulus = source.YoungModulus, CohesionFactor = source.CohesionFactor, ColorHex = source.ColorHex,
    };

    /// <summary>
    /// Runs once from the DefaultSoils initialiser. It returns the file's layers on success and
    /// otherwise records a reason and returns the built-in list, so it never throws to the caller.
    /// </summary>
    private static IReadOnlyList<SoilLayer> LoadSoils()
    {
        try
        {
            // The location depends only on the application base directory, not on the working
            // directory.
            string exeJsonPath = Path.Combine(AppContext.BaseDirectory, TelleriaMetadata.EngineeringData.FolderName,
                TelleriaMetadata.EngineeringData.Schema1LiteralAdi);
            // Records the missing path in the reason text; control then falls past the next block
            // to the fallback.
            if (!File.Exists(exeJsonPath)) SoilLibraryFallbackReason = global::Iksa.Core.Services.Dil.C(TelleriaMetadata.Messages.SoilLibraryNotFoundFormat, new object[] { exeJsonPath });

            if (File.Exists(exeJsonPath))
            {
                // Deserialisation or read errors thrown here are caught below and become the
                // fallback reason.
                var records = JsonSerializer.Deserialize<List<SoilLibraryRecord>>(File.ReadAllText(exeJsonPath), new JsonSerializerOptions { PropertyNameCaseInsensitive = true });
                // A file holding only "null" or "[]" counts as unusable, the same as a missing
                // file.
                if (records == null || records.Count == 0) SoilLibraryFallbackReason = TelleriaMetadata.Messages.SoilLibraryEmptyOrUnreadable;

                if (records != null && records.Count > 0)
                {
                    // Set before the projection runs; if that projection throws, the catch path
                    // and the reset below make the flag false again.
                    SoilLibraryLoadedFromFile = true;
                    foreach (var r in records)
                    {
                        // Registers every name, including names that are repeated, before the
                        // layers are built.
                        _soilCategories[r.Name] = CategoryFromRecord(r.SoilRockType, r.SoilType);
                    }
                    // Each record becomes a layer three units thick, with moduli normalised by
                    // ToKpa. The index sets the fallback palette colour when the record has no
                    // usable colour.
                    return records.Select((r, index) => new SoilLayer
                    {
                        Name = r.Name,
                        Thickness = 3,
                        StressState = r.SoilStressStateIndex == 0 ? StressState.Drained : StressState.Undrained,
                        NaturalUnitWeight = r.NaturalUnitWeight,
                        SaturatedUnitWeight = r.SaturatedUnitWeight,
                        FrictionAngle = r.SoilFrictionAngle,
                        EffectiveCohesion = r.EffectiveCohesion,
                        UndrainedShearStrength = r.UndrainedShearStrength,
                        WallFrictionRatio = SoilLayer.DeltaOrani(r.WallSoilFrictionAngle, r.SoilFrictionAngle),
                        WallAdhesion = SoilLayer.AdezyonKirp(r.WallSoilAdhesion, r.SoilStressStateIndex == 0 ? StressState.Drained : StressState.Undrained, r.EffectiveCohesion, r.UndrainedShearStrength),
                        PoissonRatio = r.PoissonRatio,
                        K0 = r.K0,
                        Ocr = r.Ocr,
                        OedometricModulus = ToKpa(r.OedometricModulus),
                        YoungModulus = ToKpa(r.YoungModulus),
                        CohesionFactor = r.CohesionFactor,
                        ColorHex = ToColorHex(r.SoilColor, index),
                    }).ToList();
                }
            }
        }
        catch (Exception ex)
        {
            // Keeps the exception message so the user sees why the built-in list was used.
            SoilLibraryFallbackReason = TelleriaMetadata.Messages.SoilLibraryLoadFailedPrefix + ex.Message;
        }

        // Reached on every failed path, so the flag cannot stay true when the returned layers are
        // the fallback ones.
        SoilLibraryLoadedFromFile = false;
        // A specific reason set earlier is kept; the general message fills in only when none was
        // set.
        if (string.IsNullOrEmpty(SoilLibraryFallbackReason)) SoilLibraryFallbackReason = TelleriaMetadata.Messages.SoilLibraryFallbackUsed;
        return BuildFallbackSoils();
    }

    /// <summary>
    /// 0 ile 1000 arasındaki değerleri MPa kabul edip kPa'ya çevirir (* 1000); diğer değerler olduğu gibi kalır.
    /// </summary>
    private static double ToKpa(double value)
        => value > 0 && value < 1000 ? value * 1000 : value;

    /// <summary>
    /// Evaluated once when the type is first used, so the JSON file is read at most once for the
    /// whole process; changes to the file after that are not seen.
    /// </summary>
    public static IReadOnlyList<Iksa.Core.Domain.SoilLayer> DefaultSoils { get; } = LoadSoils();

    /// <summary>
    /// Uygulama dosyayı bulamazsa veya okuyamazsa kullanılan örnek zemin listesi.
    /// </summary>
    public static IReadOnlyList<Iksa.Core.Domain.SoilLayer> FallbackSoilsForVerification => BuildFallbackSoils();

    /// <summary>
    /// Builds a new list and new SoilLayer objects on each call, so FallbackSoilsForVerification
    /// hands every caller its own copies.
    /// </summary>
    private static IReadOnlyList<Iksa.Core.Domain.SoilLayer> BuildFallbackSoils() =>
    [
        Make("Index1", 17.8, 18.3, 27.5, 0, 0, 18.3333, 0.3, 0.5383, 11442.3, 08500, TelleriaMetadata.Colors.Green),
        Make("Index2", 18.7, 19.2, 31, 0, 0, 20.6667, 0.3, 0.485, 20192.3, 15000, TelleriaMetadata.Colors.Green),
        Make("Index3", 19.7, 20.2, 36, 0, 0, 24.0000, 0.3, 0.4122, 60576.9, 45000, TelleriaMetadata.Colors.Green),
        Make("Index4", 17.8, 18.3, 27.5, 0.5, 0, 18.3333, 0.35, 0.5383, 06419.75, 04000, TelleriaMetadata.Colors.Blue),
        Make("Index5", 18.5, 19.1, 30, 1, 0, 20.0000, 0.35, 0.5, 16851.9, 10500, TelleriaMetadata.Colors.Blue),
        Make("Index6", 19.4, 19.8, 34, 0.5, 0, 22.6667, 0.3, 0.4408, 44961.5, 33400, TelleriaMetadata.Colors.Blue),
        Make("Index7", 20, 20.8, 38, 0, 0, 25.0000, 0.24, 0.384, 70000, 52000, TelleriaMetadata.Colors.Blue),
        Make("Index8", 19.4, 19.7, 30, 0.5, 0, 20.0000, 0.3, 0.5, 22480.8, 16700, TelleriaMetadata.Colors.Blue),
        Make("Index9", 17.5, 18, 20, 5, 25, 13.0000, 0.4, 0.6580, 05000, 03500, TelleriaMetadata.Colors.Gold, StressState.Undrained),
        Make("Index10", 18.3, 18.8, 23, 7, 45, 15.0000, 0.36, 0.6090, 15000, 11000, TelleriaMetadata.Colors.Gold, StressState.Undrained),
        Make("Index11", 19, 19.5, 25, 10, 75, 16.0000, 0.35, 0.5770, 30000, 22000, TelleriaMetadata.Colors.Gold, StressState.Undrained),
        Make("Index12", 19.5, 20, 27, 15, 120, 18.0000, 0.33, 0.5460, 60000, 45000, TelleriaMetadata.Colors.Gold, StressState.Undrained),
        Make("Index13", 20d, 20.5, 28d, 25, 150d, 018d, 0.3, 0.5310, 90000, 65000, TelleriaMetadata.Colors.Blue1),
    ];

    /// <summary>
    /// The k argument goes with phi into DeltaOrani as the wall friction value. Ocr and
    /// CohesionFactor are fixed at 1, and the default adhesion comes from the stress state and the
    /// strength values. The moduli are stored as passed, without ToKpa.
    /// </summary>
    private static Iksa.Core.Domain.SoilLayer Make(string name, double nat, double sat, double phi, double c, double cu, double k, double mu, double k0, double oedModulusMPa, double youngModulusMPa, string color, Iksa.Core.Domain.StressState stressState = Iksa.Core.Domain.StressState.Drained)
        => new()
        {
            Name = name, Thickness = 3, StressState = stressState, NaturalUnitWeight = nat, SaturatedUnitWeight = sat, FrictionAngle = phi,
            EffectiveCohesion = c, UndrainedShearStrength = cu, WallFrictionRatio = SoilLayer.DeltaOrani(k, phi),
            WallAdhesion = SoilLayer.VarsayilanAdezyon(stressState, c, cu), PoissonRatio = mu, Ocr = 1, K0 = k0,
            OedometricModulus = oedModulusMPa, YoungModulus = youngModulusMPa, CohesionFactor = 1, ColorHex = color
        };

    /// <summary>
    /// Produces the stored colour string from the record's text or, failing that, from the shared
    /// palette by position.
    /// </summary>
    private static string ToColorHex(string? source, int i)
    {
        const string StableArgbPrefix = "AA";
        string[] p = TelleriaMetadata.SoilColorPalette;
        if (!string.IsNullOrWhiteSpace(source))
        {
            var v = source.Trim();
            // A nine-character value such as "#FF12AB34" loses the '#' and its first two hex
            // digits and gets the fixed prefix, giving "AA12AB34", which has no '#'.
            if (v.Length == 9 && v[0] == '#') return StableArgbPrefix + v[3..];
            // A seven-character "#RRGGBB" value, after trimming, is returned unchanged with its
            // '#'.
            if (v.Length == 7 && v[0] == '#') return v;
        }
        // Anything else, including null, blank or other lengths, cycles through the palette; with
        // ten palette entries, record 13 would get entry 3.
        return p[i % p.Length];
    }
    #endregion
}
