/*
 * Helpers behind the PLAXIS export: they derive elevations from a slope model's ground surface,
 * layer tops and region profile, pick which soil materials get exported, and turn names, numbers,
 * polygons and anchors into command text. Elevation helpers read the model without changing it.
 * Text helpers share one invariant culture and number format, so every written coordinate looks
 * the same. Layer names pass through Identifier before the uniqueness check, and ASCII conversion
 * is separate. The two classes at the end carry tolerances and results for region building.
 */
using System.Globalization;
using System.Text;
using QuadeLin.Cizim;

namespace Renvefen.Core;

public static partial class PlaxisExport
{
    /// <summary>
    /// PLAXIS'te su seviyesini temsil eden kullanıcı su seviyesinin adı.
    /// </summary>
    public const string WaterLevelName = "UserWaterLevel_1";

    /// <summary>
    /// The invariant culture keeps the decimal separator a dot on any machine locale, so the
    /// written numbers parse the same everywhere.
    /// </summary>
    private static readonly CultureInfo Invariant = CultureInfo.InvariantCulture;

    internal const double Margin = 0.2;

    /// <summary>
    /// Returns 0.5 for c up to and including 3 and 0.8 above that, so c = 3 gives 0.5 and c = 3.1
    /// gives 0.8. The negated test also sends NaN to 0.8.
    /// </summary>
    internal static double ThresholdFactor(double c)
    {
        if (!(c <= 3.0))
        {
            return 0.8;
        }

            return 0.5;
    }

    /// <summary>
    /// Only the part above 30 counts: c = 45 gives 15 and c = 20 gives 0. NaN gives 0.
    /// </summary>
    internal static double ExcessOverThirty(double c) => c >= 30 ? c - 30.0 : 0;

    /// <summary>
    /// Yüzeyin ve tabaka üst sınırlarının en alçak noktasının, üst kotla arasındaki
    /// yüksekliğin %35'i (en az 1 m) kadar altında kalan model tabanı.
    /// </summary>
    public static double YigiliModelTabani(SlopeModel model, double topY)
    {
        // Enumerable.Min throws on an empty sequence, so the ground surface must have at least one
        // point.
        var taban = model.GroundSurface.Points.Min(e => e.Y);
        foreach (var layer in model.Layers)
        {
            var top = layer.TopBoundary;
            // Layers without a top boundary are skipped, so only real boundaries can lower the
            // base.
            if (top is null || top.Count == 0)
            {
                continue;
            }

            taban = Math.Min(taban, top.Points.Min(e => e.Y));
        }

        // The depth below the lowest point is 35% of the height span, clamped to at least 1 m.
        // With topY = 20 and lowest point 10 it is 3.5 and the base is 6.5. With topY = 11 it is 1
        // and the base is 9. A negative span counts as zero.
        var pay = Math.Max(1.0, 0.35 * Math.Max(topY - taban, 0.0));
        return taban - pay;
    }

    /// <summary>
    /// Tabakanın yüzey boyunca taranan kolonlarda görülen tavan kotlarının en küçüğü ve
    /// en büyüğü; tabaka hiçbir kolonda görülmezse null.
    /// </summary>
    public static (double, double)? TabakaTavanAraligi(SlopeModel model, SoilLayer layer)
    {
        // The layer is found by reference identity in the profile's materials. An equal but
        // separate instance is not matched and gives null.
        var indeks = -1;
        for (int k = 0; k < model.Profile.Materials.Count; k++)
        {
            if (ReferenceEquals(model.Profile.Materials[k], layer))
            {
                indeks = k;
                break;
            }
        }

        if (indeks < 0)
        {
            return null;
        }

        var minX = model.GroundSurface.MinX;
        var maxX = model.GroundSurface.MaxX;
        // The scan floor lies 1 m below the lowest ground point, region bottom and layer top, so
        // every column reaches past all material.
        var taban = model.GroundSurface.Points.Min(e => e.Y);
        if (model.Profile is RegionProfile profil && profil.Graph.Regions.Count > 0)
        {
            taban = Math.Min(taban, profil.Graph.Regions.Min(e => e.MinY));
        }

        foreach (var katman in model.Layers)
        {
            var top = katman.TopBoundary;
            if (top is not null && top.Count > 0)
            {
                taban = Math.Min(taban, top.Points.Min(e => e.Y));
            }
        }

        taban -= 1.0;
        var enAlcak = double.PositiveInfinity;
        var enYuksek = double.NegativeInfinity;
        var bantlar = new List<ColumnBand>();
        // Takes 401 samples across the surface. The first and last are moved just inside MinX and
        // MaxX instead of sitting exactly on them.
        for (int adim = 0; adim <= 400; adim++)
        {
            var oran = adim == 0 ? 1e-6 : adim == 400 ? 0.999999 : adim / 400.0;
            var x = minX + (maxX - minX) * oran;
            var yuzey = model.GroundSurface.YAt(x);
            // Columns where the surface has no height are skipped.
            if (double.IsNaN(yuzey))
            {
                continue;
            }

            // The band list is reused for each column, so it is cleared before ColumnBands fills
            // it.
            bantlar.Clear();
            model.Profile.ColumnBands(x, taban, yuzey, bantlar);
            // Sorting by YLow puts the bands in order from bottom to top, so the next index is the
            // band directly above.
            bantlar.Sort((p, q) => p.YLow.CompareTo(q.YLow));
            for (int r = 0; r < bantlar.Count; r++)
            {
                if (bantlar[r].MaterialIndex != indeks)
                {
                    continue;
                }

                // A band is not a top when the next band up has the same material and starts
                // within 1e-6 of its top. For stacked bands [2, 5] and [5, 8] only 8 is recorded.
                var bitisik = r + 1 < bantlar.Count && bantlar[r + 1].MaterialIndex == indeks &&
                              bantlar[r + 1].YLow <= bantlar[r].YHigh + 1e-6;
                if (!bitisik)
                {
                    enAlcak = Math.Min(enAlcak, bantlar[r].YHigh);
                    enYuksek = Math.Max(enYuksek, bantlar[r].YHigh);
                }
            }
        }

        // If no column held the layer, the minimum is still +∞ and the result is null.
        if (!double.IsFinite(enAlcak))
        {
            return null;
        }

        return (enAlcak, enYuksek);
    }

    /// <summary>
    /// PLAXIS'e yazılacak kullanılan zemin tabakaları. Bölge profili olmayan modellerde
    /// tüm zemin tabakaları döner. Dayanma yapısının gövde malzemesi de onlarla birlikte yazılır.
    /// </summary>
    public static List<SoilLayer> UsedSoilLayers(SlopeModel model)
    {
        // Candidates are soil and retaining-structure layers, kept in model.Layers order.
        var tum = model.Layers.Where(e => e.Kind is MaterialKind.Soil or MaterialKind.RetainingStructure).ToList();
        if (model.Profile is not RegionProfile profil)
        {
            return tum;
        }

        var kullanilan = new HashSet<SoilLayer>();
        var yapi = false;
        foreach (var region in profil.Graph.Regions)
        {
            // Ignored regions and regions with fewer than three points add nothing.
            if (region.Kind == RegionKind.Ignored || region.Points.Count < 3)
            {
                continue;
            }

            // Structure regions only set a flag and contribute no material of their own.
            if (region.Kind == RegionKind.Structure)
            {
                yapi = true;
                continue;
            }

            // The material index is bounds-checked, and only candidate layers are counted.
            if (region.MaterialIndex >= 0 && region.MaterialIndex < profil.Materials.Count &&
                tum.Contains(profil.Materials[region.MaterialIndex]))
            {
                kullanilan.Add(profil.Materials[region.MaterialIndex]);
            }
        }

        // If structure regions exist but no soil region matched, the first candidate is kept so a
        // material still gets exported.
        if (kullanilan.Count == 0 && yapi && tum.Count > 0)
        {
            kullanilan.Add(tum[0]);
        }

        // Filtering the candidate list keeps model order and drops duplicates, whatever order the
        // regions come in.
        return tum.Where(kullanilan.Contains).ToList();
    }

    /// <summary>
    /// Kullanılan zemin tabakalarından seçilen zemin modeli için rijitlik parametresi eksik olanlar.
    /// </summary>
    public static List<SoilLayer> LayersMissingStiffness(SlopeModel model, int soilModel = 2)
        => UsedSoilLayers(model).Where(e => soilModel == 3
            ? !(e.OedometricModulusMpa > 1e-9) && !e.HasElasticModulus
            : !e.HasElasticStiffness).ToList();

    /// <summary>
    /// Names are unique ignoring case, with suffixes counting from 2: "Kil", "kil", "KIL" become
    /// "Kil", "kil_2", "KIL_3". The first layer in input order keeps the bare name.
    /// </summary>
    private static Dictionary<SoilLayer, string> UniqueLayerNames(IReadOnlyList<SoilLayer> layers)
    {
        var names = new Dictionary<SoilLayer, string>();
        var used = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        foreach (var layer in layers)
        {
            var baslangic = Identifier(layer.Name);
            var name = baslangic;
            for (int suffix = 2; !used.Add(name); suffix++)
            {
                name = $"{baslangic}_{suffix}";
            }

            names[layer] = name;
        }

        return names;
    }

    /// <summary>
    /// PLAXIS komut dosyasına yazılacak ASCII dize hazırlığı: Türkçe ve tipografik
    /// karakterler ASCII karşılıklarına çevrilir.
    /// </summary>
    private static string ToAscii(string text)
    {
        var stringBuilder = new StringBuilder(text.Length);
        foreach (var ch in text)
        {
            // Characters not in the table become '?' when above '~'. Control characters below the
            // space pass through unchanged.
            stringBuilder.Append(ch switch
            {
                'ç' => 'c', 'Ç' => 'C', 'ğ' => 'g', 'Ğ' => 'G',
                'ı' => 'i', 'İ' => 'I', 'ö' => 'o', 'Ö' => 'O',
                'ş' => 's', 'Ş' => 'S', 'ü' => 'u', 'Ü' => 'U',
                'â' => 'a', 'î' => 'i', 'û' => 'u',
                '—' or '–' => '-', '’' or '‘' => '\'', '“' or '”' => '"',
                _ => ch > '~' ? '?' : ch
            });
        }

        return stringBuilder.ToString();
    }

    /// <summary>
    /// Writes one pattern line through writePattern, then the Geobar line and two NodeToNode lines
    /// through write, in that order. The bond diameter goes to three decimals in the pattern but up
    /// to eight elsewhere.
    /// </summary>
    private static void WriteAnchor(Action<string> write, Action<string> writePattern, string lineName, Anchor anchor)
    {
        var bondDiameter = anchor.BondDiameterForExport();
        writePattern(string.Format(Invariant, "SetPattern YBond 25 1.5 {0:0.###}", bondDiameter));
        write($"Geobar {lineName}  Mat2ShearStrenghSlope {Num(10000000.0)}  Mat2BondStiffness {Num(25.0)}  YBond {Num(anchor.HorizontalSpacing)}");
        write("NodeToNode " + lineName + " " + Num(bondDiameter) + "");
        write("NodeToNode " + lineName + " yes");
    }

    private static double AnchorStiffness(Anchor anchor)
    {
        // The factor scales the design force by 1116000 when it is positive, and otherwise falls
        // back to 0.0015. A force of 558000 gives 0.5 and a stiffness of 97,500,000. No force
        // gives 292,500.
        var factor = anchor.DesignForce > 1e-9 ? anchor.DesignForce / 1116000.0 : 0.0015;
        return 195000000.0 * factor;
    }

    /// <summary>
    /// Compares squared distances between bounding-box centres, so no square root is needed. Only
    /// soil regions other than the target count. Because the test is strict, the first of two
    /// equally near regions wins.
    /// </summary>
    private static SoilLayer? NearestSoilLayer(Region target, List<Region> regions, RegionProfile profile, List<SoilLayer> layers)
    {
        SoilLayer? layer = null;
        double nearest = double.MaxValue;
        for (int i = 0; i < regions.Count; i++)
        {
            Region region = regions[i];
            if (region == target || region.MaterialIndex < 0 || region.MaterialIndex >= profile.Materials.Count)
            {
                continue;
            }

            SoilLayer soilLayer = profile.Materials[region.MaterialIndex];
            if (soilLayer.Kind == MaterialKind.Soil)
            {
                double dx = (region.MinX + region.MaxX) / 2.0 - (target.MinX + target.MaxX) / 2.0;
                double dy = (region.MinY + region.MaxY) / 2.0 - (target.MinY + target.MaxY) / 2.0;
                double distance = dx * dx + dy * dy;
                if (distance < nearest)
                {
                    nearest = distance;
                    layer = soilLayer;
                }
            }
        }

        // With no soil region found, the first layer of layers is used, or null if layers is empty.
        return layer ?? ((layers.Count <= 0) ? null : layers[0]);
    }

    /// <summary>
    /// Bölge sınırını, art arda yinelenen ve kapanış noktaları atılmış bir köşe
    /// dizisi olarak PLAXIS koordinat metnine çevirir.
    /// </summary>
    private static string PolygonCoordinates(Region region)
    {
        // Consecutive points within 1e-4 of each other (squared 1e-8) collapse into one.
        List<Pt> list = new List<Pt>();
        foreach (Pt point in region.Points)
        {
            if (list.Count > 0)
            {
                Pt pt = list[list.Count - 1];
                if ((point.X - pt.X) * (point.X - pt.X) + (point.Y - pt.Y) * (point.Y - pt.Y) <= 1E-08)
                {
                    continue;
                }
            }

            list.Add(point);
        }

        // Trailing points that coincide with the first point are removed, but at least two points
        // always remain.
        while (list.Count > 2)
        {
            Pt pt2 = list[0];
            Pt pt3 = list[list.Count - 1];
            if ((pt3.X - pt2.X) * (pt3.X - pt2.X) + (pt3.Y - pt2.Y) * (pt3.Y - pt2.Y) > 1E-08)
            {
                break;
            }

            list.RemoveAt(list.Count - 1);
        }

        // Coordinate pairs are separated by two spaces.
        return string.Join("  ", list.Select((Pt p) => $"({Num(p.X)}, {Num(p.Y)})"));
    }

    /// <summary>
    /// Values below 1e-9 in magnitude print as "0", which also avoids "-0". Others keep up to eight
    /// decimals, so 1.23456789012 prints as "1.23456789".
    /// </summary>
    private static string Num(double value)
    {
        return (Math.Abs(value) < 1E-09) ? "0" : value.ToString("0.########", Invariant);
    }

    private static string Identifier(string name)
    {
        StringBuilder stringBuilder = new StringBuilder();
        foreach (char ch in name.ToCharArray())
        {
            char mapped = ch switch
            {
                'ç' => 'c',
                'Ç' => 'C',
                'ğ' => 'g',
                'Ğ' => 'G',
                'ı' => 'i',
                'İ' => 'I',
                'ö' => 'o',
                'Ö' => 'O',
                'ş' => 's',
                'Ş' => 'S',
                'ü' => 'u',
                'Ü' => 'U',
                _ => ch
            };
            // Only letters, digits and underscores survive. char.IsLetterOrDigit also accepts
            // non-ASCII letters, which are kept as they are.
            if (char.IsLetterOrDigit(mapped) || mapped == '_')
            {
                stringBuilder.Append(mapped);
            }
        }

        string identifier = stringBuilder.ToString();
        // A name with nothing left becomes "Katman". A name starting with a digit gets a "K"
        // prefix: "2. Kil" becomes "2Kil" and then "K2Kil".
        if (identifier.Length == 0)
        {
            return "Katman";
        }

        if (!char.IsDigit(identifier[0]))
        {
            return identifier;
        }

        return "K" + identifier;
    }

    /// <summary>
    /// Yüzey ve tabaka üst sınırı noktalarının x-konumlarını sıralı, tekil bir liste olarak verir.
    /// </summary>
    private static List<double> XPositions(SlopeModel model)
    {
        // Rounding to six decimals merges nearly equal x values, and the SortedSet drops
        // duplicates and keeps ascending order.
        var sortedSet = new SortedSet<double>();
        foreach (var point in model.GroundSurface.Points)
        {
            sortedSet.Add(Math.Round(point.X, 6));
        }

        foreach (var layer in model.Layers)
        {
            foreach (var point in layer.TopBoundary.Points)
            {
                sortedSet.Add(Math.Round(point.X, 6));
            }
        }

        return sortedSet.ToList();
    }
}

/// <summary>
/// Settings for region building. The defaults snap within 1e-4, report gaps up to 0.5, remove
/// dangles and set the minimum area to 1e-6.
/// </summary>
public sealed class RegionBuildOptions
{
    public double SnapTolerance { get; set; } = 0.0001;

    public double GapReportTolerance { get; set; } = 0.5;

    public bool RemoveDangles { get; set; } = true;

    public double MinimumArea { get; set; } = 1E-06;
}

/// <summary>
/// Outcome of region building. The lists default to empty arrays, but Graph stays null unless it is
/// set at construction.
/// </summary>
public sealed class RegionBuildResult
{
    public bool Success { get; init; }

    public GeometryGraph Graph { get; init; } = default!;

    public IReadOnlyList<Region> Regions { get; init; } = Array.Empty<Region>();

    public Region? OuterBoundary { get; init; }

    public IReadOnlyList<Pt> OpenEnds { get; init; } = Array.Empty<Pt>();

    public IReadOnlyList<(Pt A, Pt B, double Distance)> Gaps { get; init; } = Array.Empty<(Pt, Pt, double)>();

    public int InputSegmentCount { get; init; }

    public int NodedSegmentCount { get; init; }

    public int RemovedDangleCount { get; init; }

    public IReadOnlyList<string> Messages { get; init; } = Array.Empty<string>();
}
