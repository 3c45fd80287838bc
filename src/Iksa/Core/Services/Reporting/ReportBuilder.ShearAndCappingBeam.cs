/*
 * Writes report sections for member shear capacity, design force summaries and bored-pile capping
 * beams. Each method first computes its values from its arguments and project materials, then
 * writes a heading, a parameter/value/unit table, formula paragraphs and any warnings in that
 * order. All text comes from TP() and is formatted through Dil.C. The capping-beam section gets
 * its required moment, minimum steel areas and stirrup checks from ReinforcementDesigner.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Iksa.Core.Domain;
using Iksa.Core.Services.ConcreteDesign;
namespace Iksa.Core.Services.Reporting;

public sealed partial class ReportBuilder
{
    /// <summary>
    /// Concrete and stirrup shear resistance are added into vRd, and vRdMax caps the section. b and
    /// d are in metres, barDiaMm is in millimetres and s is in centimetres.
    /// </summary>
    private void ShearCapacitySection(double vEdKn, double b, double d, double barDiaMm, int legs,
        double s, string locationLabel)
    {
        double fck = this.project.Materials.ConcreteFck;
        double fcd = fck / 1.5;
        double vRdc = 0.35 * Math.Sqrt(Math.Max(1, fck / 1000.0)) * 1000.0 / 1.5;
        double fywd = this.project.Materials.RebarFyk / 1.15;
        double vRdc1 = 0.52 * vRdc * b * d;
        // Area of one bar in m² times the number of legs; for example, Ø10 with 2 legs gives
        // 1.571e-4 m², which the table shows as 1.571 cm².
        double av = Math.PI * Math.Pow(barDiaMm / 1000.0, 2) / 4.0 * legs;
        // s/100 turns centimetres into metres, so av/(s/100) is the steel area per metre; for
        // example, 1.571e-4 / 0.15 = 1.047e-3 m²/m.
        double vRdwS = av / (s / 100.0) * fywd * d;
        double vRd = vRdc1 + vRdwS;
        double vRdMax = 0.22 * fcd * b * d;

        Subheading(Dil.C(TP().ShCalcTitle, locationLabel));
        Paragraph(TP().ShIntro);
        Paragraph(TP().ShIntroNote);
        AddTable1(new[] { TP().ParamHeader, TP().ValueHeader, TP().UnitHeader },
        [
            [TP().ShFck, $"{fck:F1}", TP().UnitMpa],
            [TP().ShFctd, $"{fcd:F1}", TP().UnitMpa],
            [TP().ShTauCRd, $"{vRdc:F1}", TP().UnitMpa],
            [TP().ShB, $"{b:F3}", TP().UmMeter],
            [TP().ShD, $"{d:F3}", TP().UmMeter],
            [TP().ShStirrup, Dil.C(TP().ShStirrupLine, barDiaMm, s, legs), TP().Dash],
            [TP().ShAsw, $"{av * 10000:F3}", TP().CmSquare],
            [TP().ShVRdc1, $"{vRdc1:F1}", TP().UnitKn],
            [TP().ShVRds, $"{vRdwS:F1}", TP().UnitKn],
            [TP().ShVRd, $"{vRd:F1}", TP().UnitKn],
            [TP().ShVRdMax, $"{vRdMax:F1}", TP().UnitKn],
            [TP().ShVEd, $"{vEdKn:F1}", TP().UnitKn],
            [TP().ShUtilization, $"{(vRd > 1e-9 ? vEdKn / vRd : 0):F2}", TP().Dash],
            [TP().ShCheck, vEdKn <= Math.Min(vRd, vRdMax) ? TP().ShPass : TP().ShFail, TP().Dash]
        ], TP().TableStyle);

        Paragraph($"{TP().ShVrdc1Formula}{vRdc:F1}{TP().Times}{b:F3}{TP().Times}{d:F3}{TP().Eq}{vRdc1:F1}{TP().KnSuffix}");
        Paragraph($"{TP().ShVrdsFormula}{av * 10000:F3}{TP().ShPerSpacing}{s:F1}{TP().ShTimesFywd}{fywd:F1}{TP().Times}{d:F3}{TP().Eq}{vRdwS:F1}{TP().KnSuffix}");
        Paragraph($"{TP().ShVrdFormula}{vRdc1:F1}{TP().Plus}{vRdwS:F1}{TP().Eq}{vRd:F1}{TP().ShVedSep}{vEdKn:F1}{TP().KnSuffix}");

        // The cap is tested first, so at most one shear warning is written: for crushing when
        // vRdMax is exceeded, otherwise for missing resistance.
        if (vEdKn > vRdMax)
            AddWarning(TP().FailDmCaption, Dil.C(TP().FailVedVrdMax, vEdKn, vRdMax));
        else if (vEdKn > vRd)
            AddWarning(TP().FailStPerdCaption, Dil.C(TP().FailVedVrd3, vRd, vEdKn));
    }

    /// <summary>
    /// Manually adjusted reinforcement gets only a note and no force table.
    /// </summary>
    private void AddReinfSection(SectionReinforcement i)
    {
        if (i.ManuallyAdjusted)
        {
            AddNote(TP().ManualOptCaption, TP().ManualOptText);
            return;
        }

        // Negative moment or shear counts as absent, while axial force counts in either sign. If
        // all three are near zero, nothing at all is written.
        bool hasTech = i.DesignMomentKnm > 1e-6 || i.DesignShearKn > 1e-6 || Math.Abs(i.DesignAxialKn) > 1e-6;
        if (!hasTech)
            return;

        Subheading(TP().TechValsCaption);
        AddTable1(new[] { TP().TechParamHeader, TP().ValueHeader, TP().UnitHeader },
        [
            [TP().DmValueCell, $"{i.DesignMomentKnm:F2}", TP().DmGroupHint],
            [TP().DvValueCell, $"{i.DesignShearKn:F2}", TP().DvGroupHint],
            [TP().NEdValueCell, $"{i.DesignAxialKn:F2}", TP().DvGroupHint]
        ], TP().TechValsTable);
    }

    private void AddTableCapitel(int i, ShoringSection section, SectionReinforcement r)
    {
        // Capping-beam output exists only for bored pile walls; other wall types write nothing.
        if (section.WallType != WallType.BoredPileWall)
            return;

        double bEff = section.Wall.EtkinBaslikB;
        double hEff = section.Wall.EtkinBaslikH;
        // The cover is converted from cm and a further 0.02 m is taken off; for example, 0.80 −
        // 0.05 − 0.02 = 0.73 m.
        double d = hEff - r.CappingCoverCm / 100.0 - 0.02;
        double ab = Math.PI * Math.Pow(r.CappingBarDiameterMm / 1000.0, 2) / 4.0;
        // Only the top bars count toward the provided area; for example, 4 Ø16 gives 4 × 2.011e-4
        // = 8.04e-4 m².
        double asMevcut = r.CappingTopBarCount * ab;
        double fyd = this.project.Materials.RebarFyk / 1.15;
        // Lever arm taken as 0.9·d for the provided moment capacity.
        double mRdMevcut = 0.9 * d * fyd * asMevcut;
        // Used as a multiplier on the design moment, never below 1, before the required moment is
        // computed.
        double mEd = Math.Max(1, GlobalSettings.Load().PartialFactorSectionForce);
        var (mRdGereken, _, asMin, asDesign, bwMin, hMin, _, (minKaynak, asSargin, sarginUygulandi))
            = ReinforcementDesigner.BaslikKirisiGereksinimi(this.project, section, r.CappingCoverCm, r.DesignMomentKnm * mEd, null);
        bool flexRequired = r.DesignMomentKnm > 1e-6;
        // Without a design moment the flexure check passes automatically. The small tolerance
        // keeps equal values from failing.
        bool flexOk = !flexRequired || mRdMevcut >= mRdGereken - 1e-9;
        // The governing minimum top steel is the larger of the required minimum and the pile-based
        // minimum.
        double topMin = Math.Max(asMin, asSargin);
        bool areaOk = asMevcut >= topMin - 1e-12;
        var ts500 = ReinforcementDesigner.BaslikKirisiTs500(
            this.project, section, r.CappingCoverCm, r.CappingStirrupDiameterMm, r.CappingStirrupSpacingCm);

        AddHeading3(Dil.C(TP().IndividualCapCaption, i));
        Subheading(TP().CapSectionCaption);
        Paragraph(TP().DesignPointText);
        AddTable1(new[] { TP().ParamHeader, TP().ValueHeader, TP().UnitHeader },
        [
            [TP().CapWidth, $"{bEff:F3}", TP().UmMeter],
            [TP().CapHeight, $"{hEff:F3}", TP().UmMeter],
            [TP().Cover, $"{r.CappingCoverCm:F1}", TP().UnitCm],
            [TP().ShD, $"{d:F3}", TP().UmMeter],
            [TP().TopBars, Dil.C(TP().BarSetMm, r.CappingTopBarCount, r.CappingBarDiameterMm), TP().Dash],
            [TP().BottomBars, Dil.C(TP().BarSetMm, r.CappingBottomBarCount, r.CappingBarDiameterMm), TP().Dash],
            [TP().SideBars, r.CappingSideCount > 0 ? Dil.C(TP().BarSetMm, r.CappingSideCount, r.CappingSideDiameterMm) : TP().None, TP().Dash],
            [TP().TopSteel, $"{asMevcut * 10000:F2}", TP().CmSquare],
            [TP().MRdCap, $"{mRdMevcut:F1}", TP().KKnMEd],
            [TP().ShStirrup, $"Ø{r.CappingStirrupDiameterMm:F1}/{r.CappingStirrupSpacingCm:F1}{TP().StirrupSuffix}", TP().Dash],
            [TP().MRdRequired, flexRequired ? $"{mRdGereken:F1}" : TP().Dash, TP().KKnMEd],
            [Dil.C(TP().MinAsTopReq, minKaynak), $"{asMin * 10000:F2}", TP().CmSquare],
            [TP().MinAsTopPile, $"{asSargin * 10000:F2}", TP().CmSquare],
            [TP().DesignAs, $"{asDesign * 10000:F2}", TP().CmSquare],
            [TP().AswSMinCaption, $"{ts500.AswSMin * 10000:F2}", TP().Cm2PerM],
            [Dil.C(TP().AswSMevcutCaption, ts500.KolSayisi), $"{ts500.AswSMevcut * 10000:F2}", TP().Cm2PerM],
            [TP().SMaxCaption, $"{ts500.SMaxCm:F1}", TP().UnitCm],
            [TP().ShoreCheckCaption, flexRequired ? (flexOk ? TP().CltPass : TP().CltFail) : TP().Dash, TP().Dash],
            [TP().ShoreCheckTitle, areaOk ? TP().CltPass : TP().CltFail, TP().Dash],
            [TP().EdgeDist, ts500.EtriyeAlanUygun && ts500.EtriyeAralikUygun ? TP().CltPass : TP().CltFail, TP().Dash]
        ], TP().TableStyle);

        // Written only when ReinforcementDesigner reports that the pile-based minimum was applied.
        if (sarginUygulandi)
            Subheading(Dil.C(TP().ShoreSarginCaption, minKaynak, asMin * 10000, asSargin * 10000, asDesign * 10000));
        // The stirrup and dimension warnings appear only when the wall has a capping beam, even
        // though the table rows above are always written.
        if (section.Wall.HasCappingBeam)
        {
            if (!ts500.EtriyeAlanUygun || !ts500.EtriyeAralikUygun)
                AddWarning(
                    TP().EtriyeWarn,
                    Dil.C(TP().EtriyeWarnLine2,
                        r.CappingStirrupDiameterMm, r.CappingStirrupSpacingCm,
                        ts500.AswSMevcut * 10000, ts500.AswSMin * 10000, ts500.SMaxCm));
        }
        if (section.Wall.HasCappingBeam)
        {
            if (!ts500.GenislikUygun || !ts500.YukseklikUygun)
                AddWarning(
                    TP().BaslikKirisiG,
                    Dil.C(TP().BaslikGenislik,
                        bEff, hEff, 0.20, 0.30, bwMin, hMin));
        }

        Paragraph($"{TP().TopSteelFmt}{r.CappingTopBarCount}{TP().Times}{ab * 10000:F3}{TP().Eq}{asMevcut * 10000:F2}{TP().CmSquareSuffix}");
        Paragraph($"{TP().MrdCapFmt}{d:F3}{TP().Times}{fyd:F1}{TP().Times}{asMevcut:F6}{TP().Eq}{mRdMevcut:F1}{TP().KnMEd}");
        // The required-moment derivation is shown only when a design moment exists.
        if (flexRequired)
            Paragraph(Dil.C(TP().MrdReqFmt, r.DesignMomentKnm, mEd, Math.Max(0.1, section.Wall.PileSpacing), mRdGereken, mRdMevcut, flexOk ? TP().AreaPass : TP().AreaFail));
        // The message depends on what governs. If the pile-based rule is the source or governs,
        // the provided area is compared against topMin; otherwise it is compared against asMin
        // together with its source.
        if (!areaOk)
            AddWarning(TP().Uyari, minKaynak == Dil.C(TP().MinRuleSargin) || asSargin >= asMin - 1e-12
                ? Dil.C(TP().AsGrossCheck, asMevcut * 10000, topMin * 10000)
                : Dil.C(TP().AsCapacityCheck, asMevcut * 10000, asMin * 10000, minKaynak));
        // flexOk can only be false when flexRequired is true, so this warning never appears for
        // beams without a design moment.
        if (!flexOk)
            AddWarning(TP().DiUy, Dil.C(TP().MrdCapacityCheck, mRdMevcut, mRdGereken));
    }
}
