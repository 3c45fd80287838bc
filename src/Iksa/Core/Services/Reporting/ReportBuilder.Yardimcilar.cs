using System.Globalization;
using Iksa.Core.Domain;
using Iksa.Core.Services.ConcreteDesign;

namespace Iksa.Core.Services.Reporting;

/// <summary>Helpers that the input, stage and design chapters call.</summary>
public sealed partial class ReportBuilder
{
    /// <summary>Resets with each section; the design sub-sections count on the section's calculation counter.</summary>
    private int _additionalStageCounter { get => _calcCounterInSection; set => _calcCounterInSection = value; }
    private int _subsectionNumber => stabilityChapterNumber;
    private int _modelReportNumber => secondChapterNumber;
    /// <summary>Set by the anchor block: the anchor tables follow the EC7 DA2 presentation.</summary>
    private bool _isRusse2023;

    private void AddParagraph(string title, string text) => AddNote(title, text);
    private void SubSection(string text) => AddHeading2(text);
    private static string Sanitize(string text) => OrDash(text);

    private static class ReportTable
    {
        /// <summary>A value for a table cell: NaN or infinity shows as 0.</summary>
        internal static double Number(double value) => double.IsNaN(value) || double.IsInfinity(value) ? 0.0 : value;
    }

    private sealed record LayerInterval(SoilLayer Layer, double TopElevation, double BottomElevation);

    /// <summary>Layers stacked from the wall top down: elevations are minus the depth.</summary>
    private static IEnumerable<LayerInterval> LayerIntervals(IReadOnlyList<SoilLayer> layers)
    {
        double depth = 0.0;
        foreach (var layer in layers)
        {
            double bottom = depth + Math.Max(0.0, layer.Thickness);
            yield return new LayerInterval(layer, -depth, -bottom);
            depth = bottom;
        }
    }

    /// <summary>Mean of a node value over the layer's depth range in the stage; the dash when no node lies there.</summary>
    private static string SubgradeText(StageAnalysisResult stage, LayerInterval layer, Func<StressNodeResult, double?> value)
    {
        var values = stage.Analysis.RetainedSide
            .Where(n => n.Depth >= -layer.TopElevation - 1e-9 && n.Depth <= -layer.BottomElevation + 1e-9)
            .Select(value).Where(v => v.HasValue).Select(v => v!.Value).ToList();
        return values.Count == 0 ? OrDash(string.Empty) : values.Average().ToString("0", CultureInfo.InvariantCulture);
    }

    /// <summary>Value of the profile at a fraction (0..1) along the node list, interpolated between nodes.</summary>
    private static double ProfileValueAt(IReadOnlyList<StressNodeResult> nodes, double ratio, Func<StressNodeResult, double> value)
    {
        if (nodes.Count == 1) return value(nodes[0]);
        double t = Math.Clamp(ratio, 0.0, 1.0) * (nodes.Count - 1);
        int i = Math.Min((int)Math.Floor(t), nodes.Count - 2);
        double f = t - i;
        return value(nodes[i]) + (value(nodes[i + 1]) - value(nodes[i])) * f;
    }

    /// <summary>Slope of the profile against depth at a fraction along the node list; 0 over a zero depth step.</summary>
    private static double ProfileSlopeAt(IReadOnlyList<StressNodeResult> nodes, double ratio, Func<StressNodeResult, double> value)
    {
        if (nodes.Count < 2) return 0.0;
        int i = Math.Min((int)Math.Floor(Math.Clamp(ratio, 0.0, 1.0) * (nodes.Count - 1)), nodes.Count - 2);
        double dz = nodes[i + 1].Depth - nodes[i].Depth;
        return Math.Abs(dz) < 1e-12 ? 0.0 : (value(nodes[i + 1]) - value(nodes[i])) / dz;
    }

    /// <summary>Where the envelope reaches the value: the depth of the first node that holds it.</summary>
    private static string Format(StagedAnalysisResult result, Func<EnvelopeNodeResult, double> value, double target)
    {
        var node = result.Envelope.FirstOrDefault(n => value(n) == target);
        return node is null ? OrDash(string.Empty) : Format(node.Depth);
    }

    /// <summary>Supports installed in the stage, e.g. "A1, A2, S1"; the dash when none.</summary>
    private static string StageSupportText(ConstructionStage stage)
    {
        var names = stage.ActiveAnchorNumbers.Select(n => "A" + n.ToString(CultureInfo.InvariantCulture))
            .Concat(stage.ActiveStrutNumbers.Select(n => "S" + n.ToString(CultureInfo.InvariantCulture)));
        return OrDash(string.Join(", ", names));
    }

    /// <summary>Active surcharges as "name q" pairs; the dash when none.</summary>
    private static string SurchargeSummary(IEnumerable<SurchargeModel> surcharges)
        => OrDash(string.Join(", ", surcharges.Where(s => s.Active)
            .Select(s => $"{s.Name} {s.Load.ToString("0.#", CultureInfo.InvariantCulture)}")));

    /// <summary>Water depths behind / in front of the wall; the dash without groundwater.</summary>
    private static string WaterSummary(ExcavationModel excavation)
        => excavation.HasGroundwater
            ? $"{Format(excavation.BackWaterDepth)} / {Format(excavation.FrontWaterDepth)}"
            : OrDash(string.Empty);

    /// <summary>Excavation reached in the stage after the one before, and the supports it adds.</summary>
    private static string StageStateText(ShoringSection section, StageAnalysisResult stage, double previousExcavation,
        HashSet<int> installedAnchors, HashSet<int> installedStruts)
    {
        var added = stage.Stage.ActiveAnchorNumbers.Where(n => !installedAnchors.Contains(n)).Select(n => "A" + n)
            .Concat(stage.Stage.ActiveStrutNumbers.Where(n => !installedStruts.Contains(n)).Select(n => "S" + n)).ToList();
        string text = $"{Format(previousExcavation)} → {Format(stage.Stage.ExcavationDepth)} m";
        return added.Count == 0 ? text : text + "; " + string.Join(", ", added);
    }

    /// <summary>The anchor's free length against the one the free zone needs.</summary>
    private static string FreeZoneCheckText(AnchorFreeZoneCalculator.FreeZone zone, AnchorModel anchor)
    {
        var required = AnchorFreeZoneCalculator.RequiredFreeLength(zone, anchor.Depth, anchor.Inclination);
        if (!required.HasValue) return OrDash(string.Empty);
        return $"{Format(anchor.FreeLength)} / {Format(required.Value)} " + (anchor.FreeLength >= required.Value ? aya.bcb.mx() : aya.bcb.ig());
    }

    /// <summary>Lock-off force of each prestressed anchor against its tendon's breaking strength.</summary>
    private void AddPreStressAnchorageCheckTables(ShoringSection section)
    {
        var anchors = section.Anchors.Where(a => !a.Passive).OrderBy(a => a.Depth).ToList();
        if (anchors.Count == 0) return;
        AddTable(Values(aya.bcb.y(), aya.bcb.ob(), aya.bcb.Yh(), aya.bcb.mQ(), aya.bcb.oD()),
            from a in anchors
            select Values(a.Number.ToString(CultureInfo.InvariantCulture), Format(a.ElevationZ), FormatAxialForce(a.PrestressForce),
                FormatAxialForce(a.BreakingStrength), a.BreakingStrength > 1e-9 ? Format(a.PrestressForce / a.BreakingStrength) : OrDash(string.Empty)),
            aya.bcb.al());
    }

    /// <summary>DA2 detail rows of one anchor: steel, pull-out and (when checked) strand–grout bond.</summary>
    private IEnumerable<IReadOnlyList<string>> AnchorRows(AnchorCapacityRow r)
    {
        yield return Row(r.ZoneText, Format(r.DepthM), FormatAxialForce(r.DesignLoadKn), FormatAxialForce(r.SteelRuptureCapacityKn), Format(r.SteelSafetyFactor), Format(r.PulloutCapacityKn), Format(r.PulloutSafetyFactor), r.FinalSatisfied ? aya.bcb.mx() : aya.bcb.ig());
        if (r.StrandGroutBondChecked)
            yield return Row(r.ZoneText, Format(r.DepthM), FormatAxialForce(r.DesignLoadKn), FormatAxialForce(r.StrandGroutBondCapacityKn), Format(r.StrandGroutBondSafetyFactor), OrDash(string.Empty), OrDash(string.Empty), r.StrandGroutBondSatisfied ? aya.bcb.mx() : aya.bcb.ig());
    }

    /// <summary>Main anchor table row; the last column shows the usage ratio in DA2 mode, else the verdict.</summary>
    private IReadOnlyList<string> AnchorRow(AnchorCapacityRow r)
        => Row(r.ZoneText, Format(r.DepthM), FormatAxialForce(r.DesignLoadKn), FormatAxialForce(r.SteelRuptureCapacityKn), Format(r.SteelSafetyFactor),
            FormatAxialForce(r.PulloutCapacityKn), Format(r.PulloutSafetyFactor),
            _isRusse2023 ? Format(r.KullanimOrani) : (r.Acceptable ? aya.bcb.mx() : aya.bcb.ig()));

    private IReadOnlyList<string> AnchorUsageRow(AnchorCapacityRow r) => Row(r.ZoneText, Format(r.KullanimOrani));
}

public sealed partial class ReportBuilder
{
    /// <summary>Width of the wall in plan: a diaphragm's thickness, else the pile diameter.</summary>
    private static double WallWidth(ShoringSection s)
        => s.WallType == WallType.DiaphragmWall ? s.Wall.Thickness : s.Wall.PileDiameter;
}
