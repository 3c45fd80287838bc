/*
 * Runs the capping-beam and waler designs for the active section when their buttons are clicked.
 * Each handler reads bar choices from the panel's controls and geometry from the project, then
 * hands an input to an engine. It writes a formatted report into a result box, passes that text to
 * DonatiliLockOnChanged and gives the result to the section drawing. In automatic mode, and only
 * when the second checkbox of the panel is clear, the chosen bar sizes are written back to the
 * combos and the combos are disabled. The programmaticUpdate flag is raised only around those
 * writes.
 */
using Iksa.Core.Domain;
using Iksa.Core.Services;
using Iksa.Core.Services.ConcreteDesign;

namespace Iksa.Ui.DesignerPilot;

/// <summary>
/// Beton sekmesinde bağımsız temel hesabı olarak ölçülen iksa kiriş, ankraj
/// sistemi için waler ve tie-back aktarma kirişi panellerini barındırır.
/// </summary>
public sealed partial class ConcreteSteelDesignSectionControl : UserControl
{
    /// <summary>
    /// Builds the capping-beam input from the active section and the capping controls, runs
    /// CappingBeamEngine, then shows and draws the result.
    /// </summary>
    private void CappingRun_Click(object? sender, EventArgs e)
    {
        // The effective head sizes are multiplied by 100 to give the width and height the input
        // takes; for example, 0.4 and 0.6 become 40 and 60. The combo texts are parsed with the
        // invariant culture, so "16" parses the same under any UI culture, and text that is not a
        // number throws FormatException. The last three arguments are passed as zero.
        CappingBeamInput input = ConcreteDesignAdapter.BuildCappingBeamInput(
            project,
            project.ActiveSection,
            project.ActiveSection.Wall.EtkinBaslikB * 100,
            project.ActiveSection.Wall.EtkinBaslikH * 100,
            cappingFirstCheckbox.Checked,
            double.Parse(capMainCombo.Text, System.Globalization.CultureInfo.InvariantCulture),
            (int)capMainCountNumeric.Value,
            double.Parse(capSideCombo.Text, System.Globalization.CultureInfo.InvariantCulture),
            (int)capSideCountNumeric.Value,
            double.Parse(ajCapStirrupCombo.Text, System.Globalization.CultureInfo.InvariantCulture),
            (double)ajCapStirrupSpacingNumeric.Value,
            0.0,
            0.0,
            0.0);
        // The report, the text handed on and the drawing all come from this one result, so they
        // always describe the same analysis.
        CappingBeamResult result = new CappingBeamEngine().Analyze(input);
        cappingResultBox.Text = FormatCappingBeam(result);
        DonatiliLockOnChanged(Loc.Raporlar, cappingResultBox.Text);
        cappingSectionDrawing.SetResult(result);
        // Chosen bars are written back only in automatic mode and only when cappingSecondCheckbox is unchecked. programmaticUpdate
        // is true only while these values are written.
        if (cappingFirstCheckbox.Checked && !cappingSecondCheckbox.Checked)
        {
            // NumericUpDown and ComboBox setters raise change events. The flag is set here so
            // handlers that check programmaticUpdate can tell these writes from user edits.
            programmaticUpdate = true;
            SelectBarDiameter(capMainCombo, result.TopBottomBars.DiameterMm);
            // The count is only replaced when the engine picks at least 4 bars per face. It is
            // clamped to the control's range because NumericUpDown.Value throws
            // ArgumentOutOfRangeException outside Minimum and Maximum. For example, with limits 2
            // and 10, a count of 12 is stored as 10.
            if (result.TopBottomBars.CountPerFace >= 4)
                capMainCountNumeric.Value = Math.Clamp(result.TopBottomBars.CountPerFace, (int)capMainCountNumeric.Minimum, (int)capMainCountNumeric.Maximum);
            SelectBarDiameter(capSideCombo, result.SkinBarDiameterMm);
            SelectBarDiameter(ajCapStirrupCombo, result.Stirrup.DiameterMm);
            programmaticUpdate = false;
            // The combos stay disabled after an automatic run, so the engine's choice cannot be
            // edited until the mode changes.
            capMainCombo.Enabled = false;
            capSideCombo.Enabled = false;
            ajCapStirrupCombo.Enabled = false;
        }
    }

    /// <summary>
    /// Picks the combo item that matches a bar diameter written as a whole-number string; if none
    /// matches, the current selection is kept.
    /// </summary>
    private static void SelectBarDiameter(ComboBox comboBox, double diameter)
    {
        // A zero or negative diameter means no bar was chosen, so the selection is left alone.
        if (diameter <= 0.0) return;
        // The cast truncates, so 16.0 becomes "16" and 12.7 becomes "12". The match only works
        // when the items are strings with this exact text.
        string value = ((int)diameter).ToString(System.Globalization.CultureInfo.InvariantCulture);
        if (comboBox.Items.Contains(value)) comboBox.SelectedItem = value;
    }
    /// <summary>
    /// Renders a capping-beam result as a multi-line report: inputs, design forces, flexure, skin
    /// bars, shear, and a closing summary.
    /// </summary>
    private static string FormatCappingBeam(CappingBeamResult result)
    {
        string supportSystem = result.Input.SupportSystem == CappingBeamSupportSystem.SheetPile
            ? Loc.Sp : Loc.Dp;
        // A width above 39 or a height above 61 appends the NotOpt note to the size line; for
        // example, 40 x 60 gets the note and 35 x 60 does not.
        var lines = new List<string>
        {
            Loc.EqLine, Loc.Cb, Loc.EqLine, string.Empty,
            Loc.InpSection, Loc.Sh,
            Loc.St + supportSystem,
            Loc.Sm + result.ModelDescription,
            Loc.Fz + result.Input.WidthCm.ToString("0.###") + Loc.Ct +
                result.Input.HeightCm.ToString("0.###") + Loc.Ev4 + (result.Input.WidthCm > 39 || result.Input.HeightCm > 61 ? Loc.NotOpt : string.Empty),
            Loc.Fk + result.Input.Material.ConcreteClass + Loc.Ve + result.Input.Material.SteelClass,
            Loc.Rf + (result.Input.AutomaticReinforcementSelection ? Loc.ReinfAuto : Loc.ReinfManual),
            Dil.C(Loc.Sw, result.SelfWeightKnPerM)
        };
        // Support spacing, extra line load and design line load only exist for the accurate-waler
        // analysis, so they are printed only in that mode.
        if (result.Input.AnalysisMode == CappingBeamAnalysisMode.AccurateWaler)
        {
            lines.Add(Dil.C(Loc.WalS, result.Input.SupportSpacingM));
            lines.Add(Dil.C(Loc.ExtSv, result.Input.AdditionalLineLoadKnPerM));
            lines.Add(Dil.C(Loc.DesLd, result.DesignLineLoadKnPerM));
        }
        lines.Add(string.Empty); lines.Add(Loc.OrtProc); lines.Add(Loc.Sh);
        lines.Add(Loc.Na + result.DesignNdKn.ToString("0.###") + Loc.Kn);
        lines.Add(Loc.Ma + result.DesignMdKnm.ToString("0.###") + Loc.Lm);
        lines.Add(Loc.Va + result.DesignVdKn.ToString("0.###") + Loc.Kn);
        lines.Add(string.Empty); lines.Add(Loc.FlmProc); lines.Add(Loc.Sh);
        lines.Add(Dil.C(Loc.Asmin, result.MinimumAreaPerFaceCm2));
        // The lower and upper bar lines both print TopBottomBars, because the section uses the
        // same bars on both faces.
        lines.Add(Dil.C(Loc.LowBar, result.TopBottomBars.Description));
        lines.Add(Dil.C(Loc.UpBar, result.TopBottomBars.Description));
        lines.Add(Dil.C(Loc.AsmK, YesNo(result.TopBottomBars.MinimumAreaSatisfied)));
        lines.Add(Dil.C(Loc.SpaceK, YesNo(result.TopBottomBars.ClearSpacingSatisfied)));
        lines.Add(Loc.Mcap + result.Capacity.MomentCapacityKnm.ToString("0.###") + Loc.Lm);
        lines.Add(Dil.C(Loc.Us, result.TopBottomBars.Utilization));
        lines.Add(string.Empty); lines.Add(Loc.YanYuzeyProc); lines.Add(Loc.Sh);
        lines.Add(Dil.C(Loc.Acs, result.RequiredSkinAreaTotalCm2));
        lines.Add(Dil.C(Loc.YanDonati, result.SkinReinforcement));
        lines.Add(Dil.C(Loc.SkinK, YesNo(result.SkinReinforcementSatisfied)));
        lines.Add(string.Empty); lines.Add(Loc.KesmeProc); lines.Add(Loc.Sh);
        lines.Add(Dil.C(Loc.Stir, result.Stirrup.Description));
        lines.Add(Loc.Vc + result.Shear.VcKn.ToString("0.###") + Loc.Kn);
        lines.Add(Loc.Vw + result.Shear.VwKn.ToString("0.###") + Loc.Kn);
        lines.Add(Loc.Vr + result.Shear.VrKn.ToString("0.###") + Loc.Kn);
        lines.Add(Loc.Vmax + result.Shear.VmaxKn.ToString("0.###") + Loc.Kn);
        lines.Add(Loc.ShK + YesNo(result.Shear.FinalSatisfied));
        lines.Add(string.Empty); lines.Add(Loc.Rex); lines.Add(Loc.Sh);
        lines.Add(Dil.C(Loc.PrpB, result.TopBottomBars.Description));
        lines.Add(Dil.C(Loc.PrpT, result.TopBottomBars.Description));
        lines.Add(Dil.C(Loc.PrpY, result.SkinReinforcement));
        lines.Add(Loc.PrpS + result.Stirrup.Description);
        lines.Add(Loc.PrpD + (result.FinalSatisfied ? Loc.SeeOut : Loc.NotSat));
        // Recommendations are listed only for a failing design that has at least one of them.
        if (!result.FinalSatisfied && result.Recommendations.Count > 0)
        {
            lines.Add(string.Empty); lines.Add(Loc.Recs);
            lines.AddRange(result.Recommendations.Select(r => Loc.Dot + r));
        }
        // The lines are joined with the platform newline, so the text shows as separate lines in
        // the multi-line result box.
        return string.Join(Environment.NewLine, lines);
    }

    /// <summary>
    /// Designs a waler for each wall-connected support point and reports every point, with the
    /// highest combined biaxial utilization shown in full as the governing one.
    /// </summary>
    private void Waler_Design_Click(object? sender, EventArgs e)
    {
        ProjectModel project = this.project;
        WallType wallType = project.ActiveSection.WallType;
        // Capping and transfer-beam walls do not use the point scan and go to RunCappingBeamDesign
        // instead.
        if (wallType == WallType.CapingKiriş || wallType == WallType.TransferKiriş)
        {
            RunCappingBeamDesign();
            return;
        }
        // Anchors come before struts, so the single-point option below takes the first anchor when
        // there is one. Struts enter with a 0 degree angle, so the angle filter always keeps them,
        // and with the force the staged solution gives them (their preload when it gives none).
        var kuvvetler = DestekKuvvetleri.Hesapla(project, project.ActiveSection, getStagedResult?.Invoke());
        // Only points that are both active and wall-connected are kept. Anchors carry their
        // prestress force, test load and inclination; struts carry an SLS force only when it is
        // above 1e-9 kN.
        List<(string Name, double XCm, double YCm, double ForceKn, double TestForceKn, double AngleDeg)> definitions = project
            .ActiveSection.Anchors
            .Where(anchor => anchor.IsActive && anchor.WallConnected)
            .Select(anchor => (anchor.Name, anchor.LocalX, anchor.LocalY, anchor.PrestressForce, anchor.TestLoad, anchor.Inclination))
            .Concat(project.ActiveSection.Struts
                .Where(strut => strut.IsActive && strut.WallConnected)
                .Select(strut => (strut.Name, strut.LocalX, strut.LocalY, kuvvetler.Kuvvetler.FirstOrDefault(k => k.Tur == "Payanda" && k.No == strut.Number) is { SlsKn: > 1e-9 } kuvvet ? kuvvet.SlsKn : strut.Preload, strut.TestLoad, 0.0)))
            .ToList();
        // With no connected anchor or strut there is nothing to design, so only the NeedA message
        // is shown.
        if (definitions.Count == 0)
        {
            walerResultBox.Text = Loc.NeedA;
            DonatiliLockOnChanged(Loc.Waler, walerResultBox.Text);
            return;
        }
        if (walerThirdCheckbox.Checked)
        {
            // The single-point option keeps only the first point and replaces its force with walerInputNumeric.
            // Every other point is dropped.
            var first = definitions[0];
            definitions = [
                (first.Name + Loc.NegAngleSuffix, first.XCm, first.YCm, (double)walerInputNumeric.Value, first.TestForceKn, first.AngleDeg)
            ];
        }
        // Points with a test load are captured before the angle filter, so the messages below
        // still name points that the filter drops.
        var withTestLoad = definitions
            .Where(definition => definition.TestForceKn > 0.0)
            .ToList();
        // Only points whose absolute angle is under 45 degrees reach the design; a 50 degree
        // anchor is dropped, and a -30 degree one is kept.
        definitions = definitions
            .Where(definition => Math.Abs(definition.AngleDeg) < 45.0)
            .ToList();
        // If every point was filtered out, the message lists the test-loaded points gathered
        // above. That list can be empty when no point had a test load.
        if (definitions.Count == 0)
        {
            string names = string.Join(Loc.Cma, withTestLoad.Select(definition => definition.Name));
            walerResultBox.Text = Dil.C(Loc.NeedTest, names);
            DonatiliLockOnChanged(Loc.Waler, walerResultBox.Text);
            return;
        }
        WalerBeamEngine engine = new();
        // Each remaining point is designed on its own through Evaluate and keeps its name for the
        // report.
        List<(string Name, WalerBeamResult Result)> evaluated = definitions.Select(Evaluate).ToList();
        // The list is non-empty here, so First cannot throw. OrderByDescending is a stable sort,
        // so on equal utilization the earlier point wins, and anchors come before struts.
        var governing = evaluated.OrderByDescending(item => item.Result.CombinedBiaxialUtilization).First();
        walerSectionDrawing.SetResult(governing.Result);
        walerBeamDiagram.SetResult(governing.Result);
        var lines = new List<string> { Dil.C(Loc.WalerScanFmt, evaluated.Count) };
        // string.Format is used without a culture, so these numbers follow the current UI culture,
        // unlike the invariant parsing above.
        if (withTestLoad.Count > 0) lines.Add(Loc.WalerScanPts + string.Join(Loc.Cma, withTestLoad.Select(definition => string.Format(Loc.WalerScanPtFmt, definition.Name, definition.XCm, definition.YCm, definition.ForceKn, definition.TestForceKn, definition.AngleDeg))));
        // The rows use the same ordering as the governing pick, so the first row is the governing
        // point. The utilization is shown as a percentage, for example 0.87 as 87.
        lines.AddRange(evaluated.OrderByDescending(item => item.Result.CombinedBiaxialUtilization).Select(item =>
            string.Format(Loc.WalerScanRowFmt, item.Name, item.Result.CombinedBiaxialUtilization * 100.0, Yn(item.Result.FinalSatisfied), item.Result.Stirrup.Description)));
        lines.Add(string.Empty);
        lines.Add(Dil.C(Loc.WalerGovFmt, governing.Name));
        lines.Add(FormatResult(governing.Result));
        walerResultBox.Text = string.Join(Environment.NewLine, lines);
        DonatiliLockOnChanged(Loc.Waler, walerResultBox.Text);
        // Write-back follows the same rule as the capping panel: automatic mode only, and only
        // when walerSecondCheckbox is clear, with the flag raised only during the writes.
        if (walerFirstCheckbox.Checked && !walerSecondCheckbox.Checked)
        {
            WalerBeamResult result = governing.Result;
            programmaticUpdate = true;
            SelectBarDiameter(ajCapMainCombo, result.TopBottomBars.DiameterMm);
            // A count below 3 keeps the user's count. The second face (bursternTopNumeric) is set to the same
            // count so both faces stay equal.
            if (result.TopBottomBars.CountPerFace >= 3)
            {
                // Clamped to the control's limits for the same reason as the capping count.
                ajCapMainCountNumeric.Value = Math.Clamp(result.TopBottomBars.CountPerFace, (int)ajCapMainCountNumeric.Minimum, (int)ajCapMainCountNumeric.Maximum);
                bursternTopNumeric.Value = ajCapMainCountNumeric.Value;
            }
            // The side-face bar diameter goes to the side combo, and the stirrup diameter goes to
            // ajBursternCombo.
            SelectBarDiameter(ajCapSideCombo, result.SideFaceBars.DiameterMm);
            SelectBarDiameter(ajBursternCombo, result.Stirrup.DiameterMm);
            programmaticUpdate = false;
            ajCapMainCombo.Enabled = false;
            ajCapSideCombo.Enabled = false;
            ajBursternCombo.Enabled = false;
        }
    }

    /// <summary>
    /// Renders a waler result: model and assumptions, geometry and forces, flexure in both
    /// directions, shear in both directions, and a summary.
    /// </summary>
    private static string FormatResult(WalerBeamResult result)
    {
        string analysisModel = result.Input.AnalysisModel == WalerAnalysisModel.Simple
            ? Loc.SimpSpan : Loc.AccCont;
        // The size line uses the same 39 by 61 thresholds as the capping report.
        var lines = new List<string>
        {
            Loc.EqLine,
            Loc.WalP,
            Loc.EqLine,
            string.Empty,
            Loc.WalInp,
            Loc.Sh,
            Loc.Pla,
            Loc.Lay + (result.Input.AnalysisModel == WalerAnalysisModel.Simple ? Loc.ConSpanModel : Loc.ContinuousBeamModel),
            Dil.C(Loc.LayCase, analysisModel),
            Loc.Ass,
            Loc.Alw,
            Loc.WalRf + (result.Input.AutomaticReinforcementSelection ? Loc.ReinfAuto : Loc.ReinfManual),
            string.Empty,
            Loc.WalGeo,
            Loc.Sh,
            Loc.WalFz + result.Input.WidthCm.ToString("0.###") + Loc.Ct +
                result.Input.HeightCm.ToString("0.###") + Loc.Ev4 + (result.Input.WidthCm > 39 || result.Input.HeightCm > 61 ? Loc.NotOpt : string.Empty),
            Dil.C(Loc.RFz, result.Input.AnchorForceKn),
            Dil.C(Loc.Tst, DescribeOption(result.Input.CheckAnchorTestLoad))
        };
        // The test-force line is printed only when the test-load check is enabled; the governing
        // force and load case follow in either case.
        if (result.Input.CheckAnchorTestLoad)
            lines.Add(Loc.TcLine + result.Input.AnchorTestForceKn.ToString("0.###") + Loc.Kn);
        lines.Add(Loc.GovLine + result.GoverningAnchorForceKn.ToString("0.###") + Loc.KnSep + result.GoverningLoadCase);
        lines.Add(Dil.C(Loc.CC, result.Input.AnchorSpacingM));
        lines.Add(Dil.C(Loc.Ang, result.Input.AnchorAngleDegree));
        lines.Add(Loc.Mt + result.Input.Material.ConcreteClass + Loc.Ve + result.Input.Material.SteelClass);
        lines.Add(string.Empty); lines.Add(Loc.EqPrep); lines.Add(Loc.Sh);
        lines.Add(Dil.C(Loc.Tfkn, result.HorizontalComponentKn));
        lines.Add(Dil.C(Loc.Tqkn, result.VerticalComponentKn));
        lines.Add(Dil.C(Loc.DWkn, result.SelfWeightKnPerM));
        lines.Add(Dil.C(Loc.Agtkn, result.HorizontalLineLoadKnPerM));
        lines.Add(Dil.C(Loc.Aqgkn, result.VerticalLineLoadKnPerM));
        lines.Add(Dil.C(Loc.VTkn, result.HorizontalShearKn));
        lines.Add(Dil.C(Loc.VPkn, result.VerticalShearKn));
        lines.Add(Loc.MTlabel + result.HorizontalMomentKnm.ToString("0.###") + Loc.Lm);
        lines.Add(Dil.C(Loc.MPlabel, result.VerticalMomentKnm));
        lines.Add(string.Empty); lines.Add(Loc.DupProc); lines.Add(Loc.Sh);
        // Both the lower and upper lines print TopBottomBars, and both side lines print
        // SideFaceBars, since each pair of faces shares one bar set.
        lines.Add(Dil.C(Loc.UlsB, result.TopBottomBars.Description));
        lines.Add(Dil.C(Loc.UlsT, result.TopBottomBars.Description));
        lines.Add(Dil.C(Loc.MpkB, result.TopBottomCapacity.MomentCapacityKnm));
        lines.Add(Dil.C(Loc.UlsY, result.SideFaceBars.Description));
        lines.Add(Dil.C(Loc.UlsS, result.SideFaceBars.Description));
        lines.Add(Dil.C(Loc.MpkY, result.SideFaceCapacity.MomentCapacityKnm));
        lines.Add(Dil.C(Loc.BiaxU, result.CombinedBiaxialUtilization));
        lines.Add(Dil.C(Loc.BiaxK, CheckText(result.CombinedBiaxialSatisfied)));
        lines.Add(Dil.C(Loc.SkinU, result.SkinReinforcement, CheckText(result.SkinReinforcementSatisfied)));
        lines.Add(string.Empty); lines.Add(Loc.ShProc); lines.Add(Loc.Sh);
        lines.Add(Dil.C(Loc.StiU, result.Stirrup.Description));
        // Horizontal and vertical shear are checked separately, each with its own capacity and
        // pass flag.
        lines.Add(Loc.VuT + result.HorizontalShearCheck.VrKn.ToString("0.###") + Loc.KnSep + CheckText(result.HorizontalShearCheck.FinalSatisfied));
        lines.Add(Dil.C(Loc.VuP, result.VerticalShearCheck.VrKn, CheckText(result.VerticalShearCheck.FinalSatisfied)));
        lines.Add(Dil.C(Loc.VmxT, result.HorizontalShearCheck.VmaxKn));
        lines.Add(Dil.C(Loc.VmxP, result.VerticalShearCheck.VmaxKn));
        lines.Add(string.Empty); lines.Add(Loc.WalRex); lines.Add(Loc.Sh);
        lines.Add(Dil.C(Loc.SmB, result.TopBottomBars.Description));
        lines.Add(Dil.C(Loc.SmT, result.TopBottomBars.Description));
        lines.Add(Dil.C(Loc.UlsY, result.SideFaceBars.Description));
        lines.Add(Dil.C(Loc.UlsS, result.SideFaceBars.Description));
        lines.Add(Loc.SmC + result.Stirrup.Description);
        lines.Add(Loc.WalSum);
        lines.Add(Loc.Dek + (result.FinalSatisfied ? Loc.SeeOut : Loc.NotSat));
        // As in the capping report, recommendations appear only when the design fails and the list
        // is non-empty.
        if (!result.FinalSatisfied && result.Recommendations.Count > 0)
        {
            lines.Add(string.Empty);
            lines.Add(Loc.Recs);
            lines.AddRange(result.Recommendations.Select(line => Loc.Dot + line));
        }
        return string.Join(Environment.NewLine, lines);
    }
}
