/*
 * Runs three retaining-wall checks for the active section and writes each as a text report into
 * its own result box. The checks are a reinforced diaphragm design for a positive and a suction
 * demand set, a steel wall moment, shear and buckling check, and a waler check over the included
 * anchors and struts. The diaphragm and steel wall checks read a source demand, scale it by
 * DiaphragmOutputFrameFactor and pass it to a core engine. Each check joins its lines with
 * newlines and hands the text to DonatiliLockOnChanged; the diaphragm and steel wall checks also
 * report a decision through ResultSummary. sectionLoadSourceChange reruns only the steel wall and
 * waler checks, and the waler check writes the chosen profile back into
 * project.ActiveSection.Wall.
 */
using Iksa.Core;
using Iksa.Core.Domain;
using Iksa.Core.Services;
using Iksa.Core.Services.ConcreteDesign;

namespace Iksa.Ui.DesignerPilot;

public sealed partial class ConcreteSteelDesignSectionControl : UserControl {

    /// <summary>
    /// Analyzes two inputs that differ only in their loads and one bool flag. It may preset and
    /// lock the bar controls from the positive result, then writes the report and the decision. It
    /// draws the interaction chart from the positive result alone.
    /// </summary>
    private void RunDiaphragmDesign() {
        // The first triple feeds the positive (pressure) run and the second feeds the suction run.
        var ((positiveMxx, positiveMyy, positiveNz), (negativeMxx, negativeMyy, negativeNz)) = DiaphragmSourceDemand();
        // The run stops only when all six values are exactly zero. A single nonzero value, even
        // one only in the negative set, lets the design proceed.
        if (positiveMxx == 0 && positiveMyy == 0 && positiveNz == 0
            && negativeMxx == 0 && negativeMyy == 0 && negativeNz == 0) {
            diaphragmResultBox.Text = ReinforcementSolutionTrLanguage.NoSourceDemandYet;
            return;
        }

        // One factor scales all six values: with a factor of 1.2, Mxx=50 becomes 60. The factor is
        // also printed in the first report line.
        double actualFrameFactor = DiaphragmOutputFrameFactor();
        double positiveMx = positiveMxx * actualFrameFactor;
        double positiveMy = positiveMyy * actualFrameFactor;
        double positiveN = positiveNz * actualFrameFactor;
        double negativeMx = negativeMxx * actualFrameFactor;
        double negativeMy = negativeMyy * actualFrameFactor;
        double negativeN = negativeNz * actualFrameFactor;
        // The bool before the horizontal bar arguments is the only input that differs from the
        // negative call (true here, false there). diaphragmBarCombo.Text and diaphragmStirrupCombo.Text must parse as numbers
        // under the current culture, or double.Parse throws.
        var positiveInput = Iksa.Core.Services.ConcreteDesign.ConcreteDesignAdapter.BuildDiaphragmInput(project, project.ActiveSection,
            (double)diaphragmInputNumeric.Value,
            positiveMx,
            positiveMy,
            positiveN,
            diaphragmFirstCheckbox.Checked, double.Parse(diaphragmBarCombo.Text), (double)diaphragmBarCountNumeric.Value, true,
            double.Parse(diaphragmStirrupCombo.Text), (double)diaphragmStirrupSpacingNumeric.Value);
        // Uses the same control readings as the positive input, so both runs share one bar layout
        // and only the loads and the flag differ.
        var negativeInput = Iksa.Core.Services.ConcreteDesign.ConcreteDesignAdapter.BuildDiaphragmInput(project, project.ActiveSection,
            (double)diaphragmInputNumeric.Value,
            negativeMx,
            negativeMy,
            negativeN,
            diaphragmFirstCheckbox.Checked, double.Parse(diaphragmBarCombo.Text), (double)diaphragmBarCountNumeric.Value, false,
            double.Parse(diaphragmStirrupCombo.Text), (double)diaphragmStirrupSpacingNumeric.Value);

        // A single engine instance serves both analyses.
        var engine = new Iksa.Core.Services.ConcreteDesign.DiaphragmWallEngine();
        var positiveResult = engine.Analyze(positiveInput);
        var negativeResult = engine.Analyze(negativeInput);

        // Auto-fill runs only when the first checkbox is checked, the second is unchecked and a
        // vertical solution was found. The controls it disables are then read back by the next
        // run's double.Parse calls.
        if (diaphragmFirstCheckbox.Checked && positiveResult.Vertical.Found && !diaphragmSecondCheckbox.Checked) {
            // The cast to int truncates, so 16.0 gives "16" and 12.7 gives "12". The selection
            // changes only if the combo holds that exact string; otherwise the current text stays,
            // but the combo is still disabled.
            string verticalDiameter = ((int)positiveResult.Vertical.DiameterMm).ToString();
            if (diaphragmBarCombo.Items.Contains(verticalDiameter))
                diaphragmBarCombo.SelectedItem = verticalDiameter;
            diaphragmBarCombo.Enabled = false;
            // If no horizontal solution is found, diaphragmStirrupCombo and diaphragmStirrupSpacingNumeric keep their current values but are
            // still disabled below.
            if (positiveResult.Horizontal.Found) {
                string horizontalDiameter = ((int)positiveResult.Horizontal.DiameterMm).ToString();
                if (diaphragmStirrupCombo.Items.Contains(horizontalDiameter))
                    diaphragmStirrupCombo.SelectedItem = horizontalDiameter;
                // Spacing is clamped into 7.5–30, so 35 becomes 30 and 5 becomes 7.5.
                // NumericUpDown throws if the clamped value falls outside the control's own
                // Minimum/Maximum.
                diaphragmStirrupSpacingNumeric.Value = (decimal)Math.Clamp(positiveResult.Horizontal.SpacingCm, 7.5, 30d);
            }
            diaphragmStirrupCombo.Enabled = false;
            diaphragmStirrupSpacingNumeric.Enabled = false;
        }

        // The header lines are followed by the positive block. EnvMaxMin is reused as a separator
        // between blocks.
        List<string> lines = new() {
            Dil.C(ReinforcementSolutionTrLanguage.StaticSectionInputs, actualFrameFactor),
            ReinforcementSolutionTrLanguage.EnvMaxMin,
            ReinforcementSolutionTrLanguage.SourceDesignLoads,
            ReinforcementSolutionTrLanguage.PositiveControls
        };
        // Prints the factored values with one decimal, the same values that were sent to the
        // engine.
        lines.Add($"Mxx={positiveMx:F1}; Myy={positiveMy:F1}; N={positiveN:F1} kN/m");
        lines.Add(ReinforcementSolutionTrLanguage.EnvMaxMin);
        lines.Add(DiaphragmResultSummary(positiveResult));
        lines.Add("");
        lines.Add(ReinforcementSolutionTrLanguage.EnvMaxMin);
        lines.Add(ReinforcementSolutionTrLanguage.SourceDesignLoads);
        // The suction block uses this literal label, while the positive block uses
        // PositiveControls from the language table.
        lines.Add("Suction controls MXX=Mmin; MYY=Mmax; N=Nmax");
        lines.Add($"Mxx={negativeMx:F1}; Myy={negativeMy:F1}; N={negativeN:F1} kN/m");
        lines.Add(ReinforcementSolutionTrLanguage.EnvMaxMin);
        lines.Add(DiaphragmResultSummary(negativeResult));
        diaphragmResultBox.Text = string.Join(Environment.NewLine, lines);
        // Uses the same ReinforcementReasoning key as RunSheetPileCheck, whereas the waler check
        // uses WalerReasoning.
        DonatiliLockOnChanged(ReinforcementSolutionTrLanguage.ReinforcementReasoning, diaphragmResultBox.Text);
        // The overall decision passes only when both the positive and the suction results are
        // satisfied. The message shows each run's status text and its interaction
        // DemandUtilization.
        ResultSummary(ReinforcementSolutionTrLanguage.Decision,
            positiveResult.FinalSatisfied && negativeResult.FinalSatisfied,
            Iksa.Core.Services.Dil.C(ReinforcementSolutionTrLanguage.CriticalNegativePositiveDiameters,
                positiveResult.FinalSatisfied ? ReinforcementSolutionTrLanguage.SatisfactoryDecisionText : ReinforcementSolutionTrLanguage.UnsatisfiedDecisionText,
                negativeResult.FinalSatisfied ? ReinforcementSolutionTrLanguage.SatisfactoryDecisionText : ReinforcementSolutionTrLanguage.UnsatisfiedDecisionText,
                positiveResult.Interaction.DemandUtilization,
                negativeResult.Interaction.DemandUtilization));

        // Positive points keep their order and negative points are appended reversed, so P1,P2,P3
        // with N1,N2,N3 become P1,P2,P3,N3,N2,N1. The plotted path therefore runs out along one
        // branch and back along the other. Only the positive result's points are used.
        var interactionPoints = positiveResult.Interaction.PositivePoints
            .Concat(Enumerable.Reverse(positiveResult.Interaction.NegativePoints))
            .ToList();
        var curve = interactionPoints.Select(point => (point.MomentKnm, point.AxialForceKn)).ToList();
        // Only points flagged IsSpecial become markers. Each carries its label and neutral-axis
        // depth in one fixed colour.
        var specialPoints = interactionPoints
            .Where(point => point.IsSpecial)
            .Select(point => new PMChartControl.PMSpecialPoint(point.MomentKnm, point.AxialForceKn, point.Label, "#FFD166", point.NeutralAxisCm))
            .ToList();
        // The demand marker is the factored positive moment and axial force; the suction demand is
        // not plotted.
        diaphragmInteractionChart.SetCurve(curve, specialPoints,
            positiveMx, positiveN, true,
            ReinforcementSolutionTrLanguage.PropertiesStressBlockInteractionHint);
    }

    /// <summary>
    /// Maps an engine status key to display text by string equality. Any other value, including
    /// null, falls through to SuitableStatus. The pattern variable names play no part in the match.
    /// </summary>
    private static string DiaphragmResultSummary(string status) => status switch {
        var capacity when capacity == ReinforcementSolutionTrLanguage.CrushingRiskStatusKey => ReinforcementSolutionTrLanguage.CrushingRiskNewtonRaphson,
        var results when results == ReinforcementSolutionTrLanguage.NotConvergedStatusKey => ReinforcementSolutionTrLanguage.SolutionNotConvergedStatus,
        var energy when energy == ReinforcementSolutionTrLanguage.UnsuitableStatusKey => ReinforcementSolutionTrLanguage.SectionUnsuitableStatus,
        _ => ReinforcementSolutionTrLanguage.SuitableStatus
    };

    /// <summary>
    /// This handler reruns the steel wall and waler checks only. The diaphragm design in RunDiaphragmDesign is not
    /// refreshed here.
    /// </summary>
    private void sectionLoadSourceChange(object? sender, EventArgs exception) {
        // The two checks run in this order and each one writes its own box independently.
        RunSheetPileCheck();
        RunWalerBucklingCheck();
    }

    /// <summary>
    /// Only moment and shear from the source demand are used; the third element is discarded.
    /// </summary>
    private void RunSheetPileCheck() {
        var (demandMoment, demandShear, _) = SteelWallSourceDemand();
        // The check stops only when both values are exactly zero, so negative demands still run.
        if (demandMoment == 0 && demandShear == 0) {
            sheetPileResultBox.Text = ReinforcementSolutionTrLanguage.NoSourceDemandYet;
            return;
        }

        // The factor scales both demands: 100 kNm/m with a factor of 1.1 becomes 110.
        double actualFrameFactor = DiaphragmOutputFrameFactor();
        var input = new SteelWallCapacityInput {
            DemandMomentKnmPerM = demandMoment * actualFrameFactor,
            DemandShearKnPerM = demandShear * actualFrameFactor
        };
        // If getStagedResult is null, null is passed in place of its result.
        var result = SteelWallCapacityEngine.Analyze(project, project.ActiveSection, input, getStagedResult?.Invoke());
        // Unit conversions: m² ×10⁴ gives cm² (0.0150 → 150.0), m⁴ ×10⁸ gives cm⁴, and m³ ×10⁶
        // gives cm³. Z_pl is printed only above 1e-12, and the ratio's denominator is floored at
        // 1e-12 to avoid division by zero. M_p is appended only above 1e-9. "constrained" shows
        // False when IsCantilever is true.
        List<string> lines = new() {
            Dil.C("{0} design → TS-HE moment + EC3 buckling engine active | EnvMax/EnvMin | Source design loads | Depth control={1} m | Md={2:F1} | Vd={3:F1}", result.ElementType, actualFrameFactor, input.DemandMomentKnmPerM, input.DemandShearKnPerM),
            $"Area={result.AreaM2PerUnit * 10000:F1} cm²/m; I={result.InertiaM4PerUnit * 100000000:F1} cm⁴/m; fy={result.Fy:F0} MPa",
            $"Elastic S_s={result.SectionModulusM3PerUnit * 1000000:F1} cm³/m — gross properties, no reduction factor; flexural safety factor ≥ 1.3" + (result.PlasticModulusM3PerUnit <= 1e-12 ? "; Z_pl not defined" : $"; Z_pl={result.PlasticModulusM3PerUnit * 1000000:F1} cm³/m; S_pl/S_s={result.PlasticModulusM3PerUnit / Math.Max(1e-12, result.SectionModulusM3PerUnit):F2}"),
            $"M_U={result.MomentCapacityKnm:F1} kNm/m" + (result.PlasticMomentCapacityKnm <= 1e-9 ? "" : $" (TS-HE plastic entry M_p={result.PlasticMomentCapacityKnm:F1} kNm/m)"),
            "Shear=Av·fyk/√3",
            "EC3 Annex A: Table A.1 curve a0/a blended interpolation",
            "Eq.A.7 smooth √term (no cliff between b/t ≤ 83 and 72)",
            "",
            $"M_d={result.MomentCapacityKnm:F1} kNm/m, Md/MU={result.MomentUtilization:F3} → {(result.MomentSatisfied ? PicturesAboveControlsSolutionCollectionExpressionText.SolutionTrCompatible : PicturesAboveControlsSolutionCollectionExpressionText.SolutionTrCritical)}",
            $"V_d={result.ShearCapacityKn:F1} kN/m, Vd/VU={result.ShearUtilization:F3} → {(result.ShearSatisfied ? PicturesAboveControlsSolutionCollectionExpressionText.SolutionTrCompatible : PicturesAboveControlsSolutionCollectionExpressionText.SolutionTrCritical)}",
            "",
            $"Segment-wise globally fixed-chord buckling (TS-HE LTB + EC3 Eqs.6.52–6.54): constrained={(result.IsCantilever ? PicturesAboveControlsSolutionCollectionExpressionText.SolutionTrFalse : PicturesAboveControlsSolutionCollectionExpressionText.SolutionTrTrue)}"
        };
        // The governing marker uses reference identity, so a segment is tagged only if it is the
        // same object as result.GoverningSegment, not merely equal in value.
        foreach (var segment in result.Segments)
            lines.Add($"Depth {segment.TopDepthM:F2}-{segment.BottomDepthM:F2} m, L={segment.LengthM:F2} m, K={segment.EffectiveLengthFactorK:F2} → N_cr={segment.CumulativeAxialKnPerM:F1} kN/m" + (ReferenceEquals(segment, result.GoverningSegment) ? " ← governing" : ""));
        lines.Add($"Elastic-critical axial load={result.CriticalBucklingLoadKn:F1} kN/m, N_safety={result.BucklingSafetyFactor:F3} → {(result.BucklingSatisfied ? PicturesAboveControlsSolutionCollectionExpressionText.SolutionTrCompatible : PicturesAboveControlsSolutionCollectionExpressionText.SolutionTrCritical)}");
        // The verdict is decided here at ≤ 1, not from an engine flag, so 1.000 is compatible and
        // 1.001 is critical.
        lines.Add($"M/M_c+V/V_c+F_c/F_c = {result.BeamColumnInteraction:F3} → {(result.BeamColumnInteraction <= 1 ? PicturesAboveControlsSolutionCollectionExpressionText.SolutionTrCompatible : PicturesAboveControlsSolutionCollectionExpressionText.SolutionTrCritical)}");
        lines.Add("");
        // The text decision and the ResultSummary call below both use result.FinalSatisfied.
        lines.Add("Decision: " + (result.FinalSatisfied ? ReinforcementSolutionTrLanguage.SatisfactoryDecisionText : ReinforcementSolutionTrLanguage.UnsatisfiedDecisionText));
        ResultSummary(ReinforcementSolutionTrLanguage.Decision, result.FinalSatisfied, Iksa.Core.Services.Dil.C("{0}: Md/MU={1:F3}, Vd/VU={2:F3}, N_cr/N_max={3:F3} (pent-general elastic safety ≥ 1.20)",
            result.ElementType, result.MomentUtilization, result.ShearUtilization, result.BucklingSafetyFactor));
        lines.Add("");
        lines.Add(PicturesAboveControlsSolutionCollectionExpressionLanguage.TrNotes);
        // Each warning is prefixed with " - ". With no warnings, the notes heading stands alone.
        lines.AddRange(result.Warnings.Select(item => $" - {item}"));
        sheetPileResultBox.Text = string.Join(Environment.NewLine, lines);
        DonatiliLockOnChanged(ReinforcementSolutionTrLanguage.ReinforcementReasoning, sheetPileResultBox.Text);
    }

    private void RunWalerBucklingCheck() {
        // Anchors contribute their prestress and struts the force the staged solution gives them
        // (their preload when it gives none). Excluded items are dropped from both.
        var kuvvetler = DestekKuvvetleri.Hesapla(project, project.ActiveSection, getStagedResult?.Invoke());
        // The tuple element names match those in the struts query so the two sequences can be
        // concatenated.
        var anchors = project.ActiveSection.Anchors
            .Where(item => item.Include)
            .Select(item => (Name: item.GlobalName, Force: item.PrestressForce, Elevation: item.Elevation, Spacing: item.Spacing));
        // The staged force is the first entry with Tur "Payanda" and the strut's number, and it is
        // used only when its SlsKn exceeds 1e-9. With SlsKn=0, or no match, the strut's Preload is
        // used.
        var struts = project.ActiveSection.Struts
            .Where(item => item.Include)
            .Select(item => (Name: item.GlobalName, Force: kuvvetler.Kuvvetler.FirstOrDefault(k => k.Tur == "Payanda" && k.No == item.Number) is { SlsKn: > 1e-9 } kuvvet ? kuvvet.SlsKn : item.Preload, Elevation: item.Elevation, Spacing: item.Spacing));
        // Anchors come before struts, so supports[0] is the first included anchor, or the first
        // strut when no anchor is included.
        var supports = anchors.Concat(struts).ToList();
        // On this path nothing is analyzed and the profile choice is not written to the project.
        if (supports.Count == 0) {
            steelWalerResultBox.Text = "Excavation depth controlled ankraj velegi veya destek connector bulunmadigi icin bükülme degisme kontrolu gosterilmiyor.";
            DonatiliLockOnChanged(ReinforcementSolutionTrLanguage.WalerReasoning, steelWalerResultBox.Text);
            return;
        }

        // With walerThirdCheckbox checked, every support is replaced by one entry: the first support's name,
        // elevation and spacing combined with walerInputNumeric's force.
        if (walerThirdCheckbox.Checked) {
            // The replacement entry's name gets the suffix "-Design max" so the report shows it
            // was built from walerInputNumeric.
            var firstSupport = supports[0];
            supports = new List<(string Name, double Force, double Elevation, double Spacing)> {
                (firstSupport.Name + "-Design max", (double)walerInputNumeric.Value, firstSupport.Elevation, firstSupport.Spacing)
            };
        }

        // Index 1 selects the single-layer type; any other index, including -1, selects double
        // layer. The profile name falls back to "IPE500" when no string item is selected.
        string profileType = steelTypeCombo.SelectedIndex == 1 ? ReinforcementSolutionTrLanguage.SingleLayerWalerType : ReinforcementSolutionTrLanguage.DoubleLayerWalerType;
        string profileName = steelSectionCombo.SelectedItem as string ?? "IPE500";
        // These writes store the selection on the section model on every run that has supports,
        // before any analysis.
        project.ActiveSection.Wall.SteelWalerProfileType = profileType;
        project.ActiveSection.Wall.SteelWalerProfileName = profileName;

        // Each support is analyzed with its own force and spacing; its elevation is not passed to
        // the engine.
        var results = supports.Select(item => (Name: item.Name, Result: WaleBucklingCalculationEngine.Analyze(project, profileType, profileName, item.Force, item.Spacing))).ToList();
        // The list is non-empty here, so First cannot throw. OrderBy is stable, so a tie
        // keeps the earlier support.
        var critical = results.OrderBy(item => item.Result.OverallSafetyFactor).First();
        List<string> lines = new() {
            Iksa.Core.Services.Dil.C("Graphic support source: {0} → {1} waler group. Designer support loads, no hand-entered reaction; optional filter limits display only, never governing DEMAND.", results.Count, profileName, profileType)
        };
        // The list is sorted by descending safety factor, so the critical support prints last.
        // OrderByDescending is stable, so ties keep their support order.
        lines.AddRange(results.OrderByDescending(item => item.Result.OverallSafetyFactor).Select(item => $"{item.Name}: Nw={item.Result.AxialCapacityKn:F1} kN, Mw={item.Result.MomentCapacityKnm:F1} kNm, Vw={item.Result.ShearCapacityKn:F1} kN, N_w={item.Result.AxialSafetyFactor:F3}, M_w={item.Result.MomentSafetyFactor:F3}, V_w={item.Result.ShearSafetyFactor:F3}, eq={item.Result.BeamColumnInteraction:F3}"));
        lines.Add("");
        lines.Add(Iksa.Core.Services.Dil.C("Critical support: {0}", critical.Name));
        // The profile details and warnings below come only from the critical support's result.
        var selected = critical.Result;
        lines.Add($"Profile: h={selected.HeightM:F3} m; b={selected.WidthM:F3} m; A={selected.AreaM2 * 10000:F1} cm²; Iy={selected.InertiaStrongM4 * 100000000:F1} cm⁴; Wy={selected.SectionModulusM3 * 1000000:F1} cm³");
        lines.Add(Iksa.Core.Services.Dil.C("fy={0:F0} MPa", selected.Fy));
        lines.Add($"Flexural moment: Mw={selected.MomentCapacityKnm:F1} kNm, Mw/Mpl={selected.MomentUtilization:F3} → {(selected.MomentSatisfied ? PicturesAboveControlsSolutionCollectionExpressionText.SolutionTrCompatible : PicturesAboveControlsSolutionCollectionExpressionText.SolutionTrCritical)}");
        lines.Add($"Shear: Vw={selected.ShearCapacityKn:F1} kN, Vw/Vpl={selected.ShearUtilization:F3} → {(selected.ShearSatisfied ? PicturesAboveControlsSolutionCollectionExpressionText.SolutionTrCompatible : PicturesAboveControlsSolutionCollectionExpressionText.SolutionTrCritical)}");
        lines.Add("");
        lines.Add(PicturesAboveControlsSolutionCollectionExpressionLanguage.TrNotes);
        lines.AddRange(selected.Warnings.Select(item => " - " + item));
        steelWalerResultBox.Text = string.Join(Environment.NewLine, lines);
        DonatiliLockOnChanged(ReinforcementSolutionTrLanguage.WalerReasoning, steelWalerResultBox.Text);
    }

    /// <summary>
    /// Utilizations use absolute demands and drop to 0 when the capacity is at or below 1e-6:
    /// Md=-120 with MR=150 gives 0.800 → OK. The moment verdict comes from this ratio at ≤ 1, but
    /// the shear verdict comes from result.Shear.FinalSatisfied, not from the printed Vd/VR.
    /// </summary>
    private static string DiaphragmResultSummary(DiaphragmWallResult result) {
        double momentUtilization = result.Capacity.MomentCapacityKnm > 1e-6 ? Math.Abs(result.Input.MdKnmPerM) / result.Capacity.MomentCapacityKnm : 0;
        double shearUtilization = result.Shear.VrKn > 1e-6 ? Math.Abs(result.Input.VdKnPerM) / result.Shear.VrKn : 0;
        List<string> lines = new() {
            Iksa.Core.Services.Dil.C("Vertical reinforcement: Ø{0:0.#} @ {1:F1} cm, asmin=0.0015b·h", result.Vertical.DiameterMm, result.Vertical.SpacingCm) + $" ({result.Vertical.TotalAreaCm2PerM:F1} cm²/m) → " + (result.Vertical.Found ? PicturesAboveControlsSolutionCollectionExpressionText.SolutionTrOK : ReinforcementSolutionTrLanguage.UnsatisfiedDecisionText),
            Iksa.Core.Services.Dil.C("Horizontal reinforcement: Ø{0:0.#} @ {1:F1} cm", result.Horizontal.DiameterMm, result.Horizontal.SpacingCm) + $" ({result.Horizontal.TotalAreaCm2PerM:F1} cm²/m) → " + (result.Horizontal.Found ? PicturesAboveControlsSolutionCollectionExpressionText.SolutionTrOK : ReinforcementSolutionTrLanguage.UnsatisfiedDecisionText),
            Iksa.Core.Services.Dil.C("shear-flexural capacity after strut deduction: MR={0:F1} kN.m/m, Md/MR={1:F3} → ", result.Capacity.MomentCapacityKnm, momentUtilization) + (momentUtilization <= 1 ? PicturesAboveControlsSolutionCollectionExpressionText.SolutionTrOK : PicturesAboveControlsSolutionCollectionExpressionText.SolutionTrCritical),
            Iksa.Core.Services.Dil.C("shear capacity after strut deduction: VR={0:F1} kN/m, Vd/VR={1:F3} → ", result.Shear.VrKn, shearUtilization) + (result.Shear.FinalSatisfied ? PicturesAboveControlsSolutionCollectionExpressionText.SolutionTrOK : PicturesAboveControlsSolutionCollectionExpressionText.SolutionTrCritical),
            Iksa.Core.Services.Dil.C("pent-general crossbow wire mesh: Al,ağ={0:F2} m²/m², Ø{1:0.#} → ", result.Tie.ProvidedQuantityPerM2, result.Tie.DiameterMm) + (result.Tie.FinalSatisfied ? PicturesAboveControlsSolutionCollectionExpressionText.SolutionTrOK : PicturesAboveControlsSolutionCollectionExpressionText.SolutionTrCritical),
            "Final: " + (result.FinalSatisfied ? PicturesAboveControlsSolutionCollectionExpressionText.SolutionTrOK : ReinforcementSolutionTrLanguage.UnsatisfiedDecisionText),
            ""
        };
        // Engine recommendations follow the blank line, one per line.
        lines.AddRange(result.Recommendations);
        return string.Join(Environment.NewLine, lines);
    }
}
