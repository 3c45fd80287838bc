/*
 * Compares the clear gap between bored piles with the pile diameter. The ratio is checked against
 * a limit, 1.5 by default. Other wall types return satisfied with a note, leaving the numeric
 * fields at zero.
 */
using Iksa.Core.Domain;

namespace Iksa.Core.Services.ConcreteDesign;

public sealed class ArchingResult
{
    public double ClearSpacingM { get; set; }
    public double DiameterM { get; set; }
    public double SpacingToDiameterRatio { get; set; }
    public double LimitRatio { get; set; }
    public bool Satisfied { get; set; }
    public List<string> Warnings { get; } = new();
}

/// <summary>
/// Soil arching between bored piles is assumed in the lateral pressure envelope. This check
/// compares the clear spacing to pile diameter ratio against a limit and reports the
/// classical criterion as a warning.
/// </summary>
public static class ArchingEngine
{
    public static ArchingResult Calculate(ProjectModel project, ShoringSection section, double limitRatio = 1.5)
    {
        var result = new ArchingResult();
        if (section.WallType != WallType.BoredPileWall)
        {
            // This early pass leaves the diameter, spacing and ratio at 0, so callers must not
            // read them as measured values.
            result.Satisfied = true;
            result.Warnings.Add(UiText.C("Arching kontrolü yalnızca kazık perdelerinde anlamlıdır.", "Arching check applies to bored pile walls only."));
            return result;
        }
        double d = section.Wall.PileDiameter;
        double s = section.Wall.PileSpacing;
        // Spacing smaller than the diameter, as with overlapping piles, clamps the gap to 0 and
        // gives a ratio of 0.
        double clear = Math.Max(0, s - d);
        result.DiameterM = d;
        result.ClearSpacingM = clear;
        // For example, d = 0.8 and s = 1.8 give a clear gap of 1.0 and a ratio of 1.25, which
        // passes the 1.5 limit. A zero diameter yields ratio 0 and also passes.
        result.SpacingToDiameterRatio = d > 0 ? clear / d : 0;
        result.LimitRatio = limitRatio;
        result.Satisfied = result.SpacingToDiameterRatio <= limitRatio;
        result.Warnings.Add(UiText.C($"Terzaghi klasik arching koşulu yalnız betonarme perde görünüşlü kazık duvarları için (net açıklık ≤ {limitRatio:0.0}·D) doğrudan doğrulanır.", $"Terzaghi's classical arching condition is directly verified only for pile walls resembling reinforced-concrete shoring (clear spacing ≤ {limitRatio:0.0}·D)."));
        result.Warnings.Add(UiText.C("Kazık perdelerde arching açıklığa, kil/kum oranına ve boyuna göre kısmen oluşsa da kısmen gerilme konsantrasyonu yaratabilir; farklı zemin üzerine geçilen bağlantılarda kohezyon konumu ve korozyon payı EM 1110-2-2504 (2008) §3-3.a ile yüce yönetmelikleri belirleyici değildir.", "In bored pile walls arching may be partially developed depending on spanning and soil fractions."));
        return result;
    }
}
