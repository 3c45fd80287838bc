/*
 * Checks a circular pile section in concrete and shows the result in the pile panel's text box,
 * its interaction chart and its strain view. One material and one SectionAnalysisEngine serve
 * every analysis in the method. Without the confinement-zone option, one section is analysed with
 * either the manual forces or those from CreateDesignForceFs. With the option, a confinement
 * region and a general region are each analysed with their own forces from
 * CreateZonePileDesignForce and their own stirrup spacing. Each path reports its pass flag and
 * utilization through RecordCalculation.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Iksa.Core.Domain;
using Iksa.Core.Services;
using Iksa.Core.Services.ConcreteDesign;

namespace Iksa.Ui.DesignerPilot;

public sealed partial class ConcreteSteelDesignSectionControl : UserControl
{
    private void CalculateCircularDesign()
    {
        UpdateWallSection();
        // The material is built once, so in two-region mode both regions are checked against the
        // same concrete and steel.
        var material = ConcreteDesignAdapter.BuildMaterial(project);
        var engine = new SectionAnalysisEngine();

        if (!createConfinementZoneCheckbox.Checked)
        {
            var (Nd, Vd, Md) = manualForcesCheckbox.Checked ? ((double)manualMomentNumeric.Value, (double)manualShearNumeric.Value, (double)manualAxialNumeric.Value) : CreateDesignForceFs();
            // All-zero loads skip analysis and leave the chart and result view unchanged.
            if (Nd == 0 && Vd == 0 && Md == 0) { solidCapResultBox.Text = afx.ajt.Mr(); return; }
            // Bar and stirrup diameters here are parsed with the current culture, unlike the
            // invariant parse used elsewhere in this control, so the combo text must match that
            // culture's number format. The final false marks the general, non-confinement region.
            var s = ConcreteDesignAdapter.BuildCircularSection(project, project.ActiveSection, (double)pileCoverNumeric.Value, double.Parse(pileBarCombo.Text), (int)pileBarCountNumeric.Value, double.Parse(pileStirrupCombo.Text), (double)pileStirrupSpacingGeneralNumeric.Value, GetStirrupLegCount(), false);
            var lm = ConcreteDesignAdapter.BuildLoad(Nd, Vd, Md);
            var r = engine.Analyze(s, material, lm);
            solidCapResultBox.Text = afx.ajt.MS() + FormatAnalysisDetails(r);
            // Chart values are scaled: N by 1000 and M by 100000, so N = 250000 plots as 250 and M
            // = 3000000 as 30; the chart takes (M, N) pairs.
            var curve = r.Diagram.Select(a => (a.Moment / 100000.0, a.AxialForce / 1000.0)).ToList();
            var spec = r.SpecialPoints.Select(a => new PMChartControl.PMSpecialPoint(a.Moment / 100000.0, a.AxialForce / 1000.0, a.Label, string.Empty, a.NeutralAxis)).ToList();
            pileInteractionChart.SetCurve(curve, spec, lm.Md, lm.Nd, true, afx.ajt.Ms());
            pileStrainChart.SetResult(r);
            // The single-region pass flag needs the interaction, shear and longitudinal checks all
            // to pass, which is the same rule each region follows in two-region mode.
            RecordCalculation(afx.ajt.MT(), r.PMCapacitySatisfied && r.Shear.FinalSatisfied && r.Longitudinal.FinalSatisfied, Dil.C(afx.ajt.Mt(), r.PMUtilization));
            return;
        }

        var ((Nd1, Vd1, Md1), (Nd2, Vd2, Md2)) = CreateZonePileDesignForce();
        // The analysis runs if any of the six forces is non-zero. When all six are zero, neither
        // region is built or analysed.
        if (Nd1 == 0 && Vd1 == 0 && Md1 == 0 && Nd2 == 0 && Vd2 == 0 && Md2 == 0) { solidCapResultBox.Text = afx.ajt.Mr(); return; }
        // Region 1 uses pileStirrupSpacingConfinementNumeric with the flag true; region 2 uses pileStirrupSpacingGeneralNumeric with false, as the single-region
        // case does.
        var section1 = ConcreteDesignAdapter.BuildCircularSection(project, project.ActiveSection, (double)pileCoverNumeric.Value, double.Parse(pileBarCombo.Text), (int)pileBarCountNumeric.Value, double.Parse(pileStirrupCombo.Text), (double)pileStirrupSpacingConfinementNumeric.Value, GetStirrupLegCount(), true);
        var load1 = ConcreteDesignAdapter.BuildLoad(Nd1, Vd1, Md1);
        var r1 = engine.Analyze(section1, material, load1);
        var section2 = ConcreteDesignAdapter.BuildCircularSection(project, project.ActiveSection, (double)pileCoverNumeric.Value, double.Parse(pileBarCombo.Text), (int)pileBarCountNumeric.Value, double.Parse(pileStirrupCombo.Text), (double)pileStirrupSpacingGeneralNumeric.Value, GetStirrupLegCount(), false);
        var load2 = ConcreteDesignAdapter.BuildLoad(Nd2, Vd2, Md2);
        var r2 = engine.Analyze(section2, material, load2);
        // Region 1's details come first and region 2's second, each under its own header lines.
        var lines = new List<string> { afx.ajt.MU(), afx.ajt.Mu(), afx.ajt.MV(), afx.ajt.MU(), FormatAnalysisDetails(r1), afx.ajt.aC(), afx.ajt.MU(), afx.ajt.Mv(), afx.ajt.MW(), afx.ajt.MU(), FormatAnalysisDetails(r2) };
        solidCapResultBox.Text = string.Join(afx.ajt.Cj(), lines);
        // Unlike the single-region path, this path also passes the joined text to
        // DonatiliLockOnChanged.
        DonatiliLockOnChanged(afx.ajt.Mn(), solidCapResultBox.Text);
        // A region passes only when its interaction, shear and longitudinal checks all pass.
        var pass1 = r1.PMCapacitySatisfied && r1.Shear.FinalSatisfied && r1.Longitudinal.FinalSatisfied;
        var pass2 = r2.PMCapacitySatisfied && r2.Shear.FinalSatisfied && r2.Longitudinal.FinalSatisfied;
        // The overall flag needs both regions to pass. The message carries each region's status
        // and both interaction utilizations, with region 1 first.
        RecordCalculation(afx.ajt.MT(), pass1 && pass2, Dil.C(afx.ajt.Mw(), pass1 ? afx.ajt.Mx() : afx.ajt.MX(), pass2 ? afx.ajt.Mx() : afx.ajt.MX(), r1.PMUtilization, r2.PMUtilization));
        // In two-region mode only region 1 is plotted and shown in the result view; region 2
        // appears only in the text and the pass flag.
        var curve2 = r1.Diagram.Select(a => (a.Moment / 100000.0, a.AxialForce / 1000.0)).ToList();
        var spec2 = r1.SpecialPoints.Select(a => new PMChartControl.PMSpecialPoint(a.Moment / 100000.0, a.AxialForce / 1000.0, a.Label, string.Empty, a.NeutralAxis)).ToList();
        pileInteractionChart.SetCurve(curve2, spec2, load1.Md, load1.Nd, true, afx.ajt.MY());
        pileStrainChart.SetResult(r1);
    }
}
