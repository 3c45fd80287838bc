using System.Text.Json.Nodes;
using QuadeLin.Ortak;
using Iksa.Core.Domain;

namespace Iksa.Core.Services;

/// <summary>
/// Analiz ve tasarım sonuçlarının hangi girdilerle üretildiğini gösteren imzalar: kesit ve
/// proje girdilerinin düğümleri <see cref="OrtakDamga"/> ile tek bir özete indirgenir.
/// </summary>
public static class InputSignature
{
    // Kesit düğümü için alan listesi.
    private static readonly string[] KesitAlanlari = new[]
    {
        nameof(ShoringSection.Name), nameof(ShoringSection.WallType),
        nameof(ShoringSection.Excavation), nameof(ShoringSection.Wall),
        "CavityFillings", "DistributionLayer",
        nameof(ShoringSection.Stages), nameof(ShoringSection.Anchors),
        nameof(ShoringSection.Struts), nameof(ShoringSection.Surcharges),
        "WaterConditions", "WaterDrawdowns"
    };

    // Analiz ayarları düğümü için alan listesi.
    private static readonly string[] AnalizAyarAlanlari = new[]
    {
        "Mode", "MinimumDepth",
        "MaximumDepth", nameof(AnalysisOptions.MeshInterval),
        "WaterMode", nameof(AnalysisOptions.EarthquakeEnabled),
        "PgvNorth", "PgvEast",
        "EarthquakeZeroPeriod", "Vs30",
        "EarthquakePeriod", "Ss",
        "S1", nameof(AnalysisOptions.Sds),
        "Sd1", "EarthquakeReduction",
        "EarthquakeManualCoefficient",
        "EarthquakeSource"
    };

    /// <summary>
    /// Uses the listed section fields plus project options and materials, but not reinforcement.
    /// Reinforcement edits therefore leave the analysis signature unchanged.
    /// </summary>
    public static string Analysis(ProjectModel project, ShoringSection section)
    {
        ArgumentNullException.ThrowIfNull(project);
        ArgumentNullException.ThrowIfNull(section);
        return Ozet(Dugum(section, KesitAlanlari), ProjeDugumu(project));
    }

    /// <summary>
    /// Adds the reinforcement node after the same two nodes, so a reinforcement change marks only
    /// design results as stale.
    /// </summary>
    public static string Design(ProjectModel project, ShoringSection section)
    {
        ArgumentNullException.ThrowIfNull(project);
        ArgumentNullException.ThrowIfNull(section);
        return Ozet(Dugum(section, KesitAlanlari), ProjeDugumu(project),
            Dugum(section.Reinforcement, Array.Empty<string>()));
    }

    /// <summary>
    /// Only the options fields in AnalizAyarAlanlari are passed, so changes to other options
    /// properties are not passed in.
    /// </summary>
    private static JsonNode ProjeDugumu(ProjectModel project)
        => new JsonObject
        {
            [nameof(ProjectModel.AnalysisOptions)] = Dugum(project.AnalysisOptions, AnalizAyarAlanlari),
            [nameof(ProjectModel.Materials)] = Dugum(project.Materials, Array.Empty<string>())
        };

    /// <summary>
    /// The object's JSON node holding only the listed top-level fields; an empty list keeps every
    /// field. Listed names the object lacks are skipped.
    /// </summary>
    private static JsonNode Dugum(object nesne, string[] alanlar)
    {
        var dugum = OrtakDamga.Dugum(nesne)!;
        if (alanlar.Length > 0 && dugum is JsonObject nesneDugumu)
        {
            foreach (var ad in nesneDugumu.Select(alan => alan.Key).ToList())
            {
                if (Array.IndexOf(alanlar, ad) < 0) nesneDugumu.Remove(ad);
            }
        }
        return dugum;
    }

    private static string Ozet(params JsonNode[] dugumler)
        => OrtakDamga.Ozet(dugumler);
}
