using System.Globalization;
using Iksa.Core.Domain;
using Iksa.Core.Services;
using Iksa.Core.Services.ConcreteDesign;

namespace Iksa.Ui.DesignerPilot;

/// <summary>Design loads taken from the staged analysis, and the helpers the design panels call.</summary>
public sealed partial class ConcreteSteelDesignSectionControl
{
    /// <summary>
    /// Wall forces per metre from the staged envelope: the largest positive and the largest
    /// negative moment. The envelope holds no out-of-plane moment or axial force, so those are 0.
    /// All zero without an analysis.
    /// </summary>
    private ((double Mxx, double Myy, double Nz) Positive, (double Mxx, double Myy, double Nz) Negative) DiaphragmSourceDemand()
    {
        var envelope = getStagedResult?.Invoke()?.Envelope;
        if (envelope is null || envelope.Count == 0) return ((0, 0, 0), (0, 0, 0));
        double positive = Math.Max(0.0, envelope.Max(n => n.MaximumMoment));
        double negative = Math.Min(0.0, envelope.Min(n => n.MaximumMoment));
        return ((positive, 0.0, 0.0), (negative, 0.0, 0.0));
    }

    /// <summary>Largest absolute moment and shear per metre from the staged envelope, and no axial force.</summary>
    private (double Moment, double Shear, double Axial) SteelWallSourceDemand()
    {
        var envelope = getStagedResult?.Invoke()?.Envelope;
        if (envelope is null || envelope.Count == 0) return (0, 0, 0);
        return (envelope.Max(n => Math.Abs(n.MaximumMoment)), envelope.Max(n => Math.Abs(n.MaximumShear)), 0.0);
    }

    /// <summary>The section-force factor of the settings, never below 1 (as the reinforcement designer uses it).</summary>
    private static double DiaphragmOutputFrameFactor() => Math.Max(1.0, GlobalSettings.Load().PartialFactorSectionForce);

    /// <summary>Keeps the panel's decision line with the section's result texts.</summary>
    private void ResultSummary(string key, bool satisfied, string text)
        => DonatiliLockOnChanged(key, (satisfied ? ReinforcementSolutionTrLanguage.SatisfactoryDecisionText : ReinforcementSolutionTrLanguage.UnsatisfiedDecisionText) + text);

    private void RunCappingBeamDesign() => CappingRun_Click(this, EventArgs.Empty);

    /// <summary>Concrete waler under one support point, with the bars chosen on the waler panel.</summary>
    private (string Name, WalerBeamResult Result) Evaluate((string Name, double XCm, double YCm, double ForceKn, double TestForceKn, double AngleDeg) point)
    {
        var section = project.ActiveSection;
        double spacing = section.Anchors.Where(a => a.Name == point.Name).Select(a => a.Spacing).Concat(section.Struts.Where(s => s.Name == point.Name).Select(s => s.Spacing))
            .Where(s => s > 0).DefaultIfEmpty(2.4).Max();
        var input = ConcreteDesignAdapter.BuildWalerBeamInput(project, point.XCm / 100.0, point.YCm / 100.0, point.ForceKn, spacing, point.AngleDeg,
            walerFirstCheckbox.Checked,
            double.Parse(ajCapMainCombo.Text, CultureInfo.InvariantCulture), (int)ajCapMainCountNumeric.Value,
            double.Parse(ajCapSideCombo.Text, CultureInfo.InvariantCulture), (int)ajCapSideCountNumeric.Value,
            double.Parse(ajBursternCombo.Text, CultureInfo.InvariantCulture), (double)ajBursternTopNumeric.Value);
        input.CheckAnchorTestLoad = point.TestForceKn > 0.0;
        input.AnchorTestForceKn = point.TestForceKn;
        return (point.Name, new WalerBeamEngine().Analyze(input));
    }
}
