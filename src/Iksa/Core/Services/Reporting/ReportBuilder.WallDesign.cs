/*
 * Writes the wall design-check part of a shoring report for one section, as either a reinforced
 * diaphragm-wall check or a steel sheet-pile or soldier-pile check. Both paths first scale the
 * given moment and shear by the same factor to get design forces. These forces are then set
 * against a capacity. For a diaphragm wall, the capacity comes from DiaphragmWallEngine and
 * ShearCapacitySection. For steel, it comes from a profile found by name in EngineeringLibrary and
 * checked against the project's SteelFy. Results are added in document order through AddFormula,
 * AddParagraph, AddTable, AddListItem, AddMechanismFigure and AddWarning.
 */
using QuadeLin.Cizim;
using Iksa.Core.Domain;
using Iksa.Core.Services;
using Iksa.Core.Services.ConcreteDesign;
using Renvefen;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.IO.Compression;
using System.Linq;
using System.Text.Json;

namespace Iksa.Core.Services.Reporting;

public sealed partial class ReportBuilder
{
    /// <summary>
    /// Writes the concrete wall check in a fixed order: bar and ratio table, bending capacity from
    /// DiaphragmWallEngine, then shear capacity. section.Wall.Thickness is used in metres, as the
    /// effective-depth step at the end shows.
    /// </summary>
    private void AddDiaphragmDesign(int sectionNo, ShoringSection section, SectionReinforcement reinforcement, double moment, double shear, double factor)
    {
        double durKisim = section.Wall.Thickness;
        double istMomentKnm = moment * factor;
        double istSheardaMkm = shear * factor;

        AddFormula(Dil.C(aya.bcb.vY(), sectionNo));
        AddParagraph(aya.bcb.vy());
        // Cross-section area of one vertical bar in m², from a diameter in mm. For example, 16 mm
        // gives π·0.016²/4 ≈ 2.011e-4 m², or about 2.01 cm².
        double vertikalCetveltSm = Math.PI * Math.Pow(reinforcement.DiaphragmVerticalBarDiameterMm / 1000d, 2) / 4d;
        // Bars per metre run. A spacing below 1 cm is clamped to 1, so zero spacing cannot divide
        // by zero and the count tops out at 100. For example, 20 cm spacing gives 5 bars per
        // metre.
        double vertikalCetveltAdimi = 100d / Math.Max(1d, reinforcement.DiaphragmVerticalSpacingCm);
        // Steel area per metre strip, in m² per metre. With 16 mm bars at 20 cm, this is 5 ×
        // 2.011e-4 ≈ 1.005e-3 m², or 10.05 cm² per metre.
        double vertCetveltAlani = vertikalCetveltSm * vertikalCetveltAdimi;
        // Gross concrete area of a 1 m wide strip, which is simply the thickness in m².
        double vertOranTumden = durKisim * 1d;
        // Reinforcement ratio, or 0 for a zero thickness. For example, 1.005e-3 / 0.6 ≈ 0.00168,
        // which the table shows as 0.168 % after the ×100 below.
        double vertOranTum = vertOranTumden > 1e-9 ? (vertCetveltAlani / vertOranTumden) : 0d;
        AddFormula(Dil.C(aya.bcb.vZ(), sectionNo));
        // Three-column header that each table in this file reuses.
        IReadOnlyList<string> header = Row(new[] { aya.bcb.mp(), aya.bcb.mQ(), aya.bcb.mq() });
        IReadOnlyList<string>[] rows =
        {
            Row(new[] { aya.bcb.vz(), durKisim.ToString(aya.bcb.at()), aya.bcb.mr() }),
            Row(new[] { aya.bcb.WA(), aya.bcb.Wa(), aya.bcb.mr() }),
            Row(new[] { aya.bcb.vm(), reinforcement.DiaphragmCoverCm.ToString(aya.bcb.au()), aya.bcb.vN() }),
            Row(new[]
            {
                aya.bcb.WB(),
                string.Concat(
                    aya.bcb.Wb(),
                    reinforcement.DiaphragmVerticalBarDiameterMm.ToString(aya.bcb.au()),
                    aya.bcb.WC(),
                    reinforcement.DiaphragmVerticalSpacingCm.ToString(aya.bcb.au()),
                    aya.bcb.Wc()),
                aya.bcb.t()
            }),
            Row(new[] { aya.bcb.WD(), vertikalCetveltAdimi.ToString(aya.bcb.Ib()), aya.bcb.Wd() }),
            Row(new[] { aya.bcb.WE(), (vertCetveltAlani * 10_000d).ToString(aya.bcb.Ib()), aya.bcb.We() }),
            Row(new[] { aya.bcb.WF(), (vertOranTum * 100d).ToString(aya.bcb.at()), aya.bcb.NB() }),
            Row(new[]
            {
                aya.bcb.Wf(),
                string.Concat(
                    aya.bcb.Wb(),
                    reinforcement.DiaphragmHorizontalBarDiameterMm.ToString(aya.bcb.au()),
                    aya.bcb.WC(),
                    reinforcement.DiaphragmHorizontalSpacingCm.ToString(aya.bcb.au()),
                    aya.bcb.Wc()),
                aya.bcb.t()
            })
        };
        AddTable(header, rows, aya.bcb.al());
        // Summary line that restates the spacing, single-bar area and total area per metre, all
        // converted from m² to cm² with ×10 000.
        AddListItem(string.Concat(
            aya.bcb.WG(),
            reinforcement.DiaphragmVerticalSpacingCm.ToString(aya.bcb.au()),
            aya.bcb.Wg(),
            (vertikalCetveltSm * 10_000d).ToString(aya.bcb.at()),
            aya.bcb.OV(),
            (vertCetveltAlani * 10_000d).ToString(aya.bcb.Ib()),
            aya.bcb.WH()));
        AddMechanismFigure(SemaKimlik.EgilmeMafsal);
        AddFormula(Dil.C(aya.bcb.Wh(), sectionNo));
        // Any exception from building the input or running the analysis is caught. In that case
        // the capacity table and the bending warning are replaced by one paragraph, and the shear
        // section below still runs.
        try
        {
            // Passes the cover, the factored moment and shear, and the vertical and horizontal bar
            // diameters and spacings.
            var wallInput = ConcreteDesignAdapter.BuildDiaphragmInput(this.project, section, reinforcement.DiaphragmCoverCm, istMomentKnm, istSheardaMkm, 0d, false, reinforcement.DiaphragmVerticalBarDiameterMm, reinforcement.DiaphragmVerticalSpacingCm, false, reinforcement.DiaphragmHorizontalBarDiameterMm, reinforcement.DiaphragmHorizontalSpacingCm);
            var diaResult = new DiaphragmWallEngine().Analyze(wallInput);
            double macPozitifMomentKnm = diaResult.Capacity.MomentCapacityKnm;
            // Bending utilisation, or 0 when the capacity is not positive. For example, 240 / 300
            // = 0.80.
            double diaFlexMoranPozPozitifMoment = macPozitifMomentKnm > 1e-9 ? istMomentKnm / macPozitifMomentKnm : 0d;
            IReadOnlyList<string> capacityHeader = Row(new[] { aya.bcb.mp(), aya.bcb.mQ(), aya.bcb.mq() });
            IReadOnlyList<string>[] capacityRows =
            {
                Row(new[] { aya.bcb.WI(), istMomentKnm.ToString(aya.bcb.au()), aya.bcb.mu() }),
                Row(new[] { aya.bcb.Wi(), diaResult.Capacity.NeutralAxisCm.ToString(aya.bcb.Ib()), aya.bcb.vN() }),
                Row(new[] { aya.bcb.WJ(), macPozitifMomentKnm.ToString(aya.bcb.au()), aya.bcb.mu() }),
                Row(new[] { aya.bcb.nN(), diaFlexMoranPozPozitifMoment.ToString(aya.bcb.mW()), aya.bcb.t() }),
                Row(new[] { aya.bcb.Wj(), diaResult.MinimumVerticalTotalCm2PerM.ToString(aya.bcb.Ib()), aya.bcb.We() }),
                Row(new[] { aya.bcb.WK(), diaResult.MinimumHorizontalTotalCm2PerM.ToString(aya.bcb.Ib()), aya.bcb.We() }),
                Row(new[] { aya.bcb.Wk(), diaResult.MaximumCodeSpacingCm.ToString(aya.bcb.au()), aya.bcb.vN() }),
                Row(new[]
                {
                    aya.bcb.mX(),
                    macPozitifMomentKnm >= istMomentKnm ? aya.bcb.mx() : aya.bcb.ig(),
                    aya.bcb.t()
                })
            };
            AddTable(capacityHeader, capacityRows, aya.bcb.al());
            AddListItem(string.Concat(
                aya.bcb.WL(),
                istMomentKnm.ToString(aya.bcb.au()),
                aya.bcb.Ia(),
                macPozitifMomentKnm.ToString(aya.bcb.au()),
                aya.bcb.OV(),
                diaFlexMoranPozPozitifMoment.ToString(aya.bcb.mW())));
            // Warns only for bending. The shear result is reported separately by
            // ShearCapacitySection.
            if (macPozitifMomentKnm < istMomentKnm)
            {
                AddWarning(aya.bcb.iK(), aya.bcb.Wl());
            }
        }
        catch
        {
            AddParagraph(aya.bcb.WM());
        }
        AddMechanismFigure(SemaKimlik.KesmeGocmesi);
        AddFormula(Dil.C(aya.bcb.Wm(), sectionNo));
        // Effective depth is thickness minus cover (converted from cm to m) minus a further 0.02
        // m. For example, 0.60 − 0.05 − 0.02 = 0.53 m. A width of 1 is passed, matching the
        // per-metre strip used above.
        ShearCapacitySection(istSheardaMkm, 1d, durKisim - reinforcement.DiaphragmCoverCm / 100d - 0.02, reinforcement.DiaphragmStirrupDiameterMm, 2, reinforcement.DiaphragmStirrupSpacingCm, Dil.C(aya.bcb.WN()));
    }

    /// <summary>
    /// Writes a steel wall check and takes one of two mutually exclusive paths. The sheet-pile
    /// branch returns before the soldier-pile code.
    /// </summary>
    private void AddSteelWallDesign(int sectionNo, ShoringSection section, double moment, double shear, double factor)
    {
        AddFormula(Dil.C(aya.bcb.Wn(), sectionNo));
        bool isSheetPile = section.WallType == WallType.SheetPileWall;
        // SteelFy serves directly as the allowable bending stress, and SteelFy/√3 as the allowable
        // shear stress in both branches. For example, 355 / 1.732 ≈ 205.
        double adim = this.project.Materials.SteelFy;
        double istMomentKnm = moment * factor;
        double istSheardaMkm = shear * factor;
        if (isSheetPile)
        {
            // Matches the profile name without regard to case. If no name matches, a paragraph is
            // written and the method returns without any table.
            SheetPileSection sheetPileSection = EngineeringLibrary.SheetPileSections.FirstOrDefault((SheetPileSection item) => string.Equals(item.Name, section.Wall.SheetProfile, StringComparison.OrdinalIgnoreCase));
            if (sheetPileSection == null)
            {
                AddParagraph(aya.bcb.WO());
                return;
            }
            // Section modulus per metre of wall in m³; the table shows it ×1 000 000, which
            // converts it to cm³.
            double arSpiralGenisligiM3XM = EngineeringLibrary.SheetPileSectionModulusPerMeter(sheetPileSection);
            // Bending stress as the factored moment over the modulus, or 0 when the modulus is
            // effectively zero.
            double sheetPileWallM2M3Governing = arSpiralGenisligiM3XM > 1e-12 ? istMomentKnm / arSpiralGenisligiM3XM : 0d;
            // Shear area per metre is height × thickness divided by the element width, with the
            // width clamped to at least 0.1 m. For example, 0.4 × 0.01 / 0.6 ≈ 0.00667 m², or 66.7
            // cm² after the ×10 000 shown in the table.
            double shearArea = sheetPileSection.Height * sheetPileSection.Thickness / Math.Max(0.1, sheetPileSection.WidthPerElement);
            double sheetPileWallM2M3ShearGoverning = shearArea > 1e-12 ? istSheardaMkm / shearArea : 0d;
            double sheetPileWallM2M3ShearAllowable = adim / Math.Sqrt(3.0);
            IReadOnlyList<string> header = Row(new[] { aya.bcb.mp(), aya.bcb.mQ(), aya.bcb.mq() });
            IReadOnlyList<string>[] rows =
            {
                Row(new[] { aya.bcb.rm(), sheetPileSection.Name, aya.bcb.t() }),
                Row(new[] { aya.bcb.Wo(), (sheetPileSection.Height * 1000d).ToString(aya.bcb.CD()), aya.bcb.oU() }),
                Row(new[] { aya.bcb.WP(), (sheetPileSection.WidthPerElement * 1000d).ToString(aya.bcb.CD()), aya.bcb.oU() }),
                Row(new[] { aya.bcb.Wp(), (arSpiralGenisligiM3XM * 1000000.0).ToString(aya.bcb.CD()), aya.bcb.WQ() }),
                Row(new[] { aya.bcb.WI(), istMomentKnm.ToString(aya.bcb.au()), aya.bcb.mu() }),
                Row(new[] { aya.bcb.Wq(), sheetPileWallM2M3Governing.ToString(aya.bcb.au()), aya.bcb.f() }),
                Row(new[] { aya.bcb.WR(), adim.ToString(aya.bcb.CD()), aya.bcb.f() }),
                Row(new[] { aya.bcb.Wr(), ((adim > 1e-9) ? (sheetPileWallM2M3Governing / adim) : 0.0).ToString(aya.bcb.mW()), aya.bcb.t() }),
                Row(new[] { aya.bcb.WS(), (shearArea * 10000.0).ToString(aya.bcb.au()), aya.bcb.We() }),
                Row(new[] { aya.bcb.Ws(), sheetPileWallM2M3ShearGoverning.ToString(aya.bcb.au()), aya.bcb.f() }),
                Row(new[] { aya.bcb.WT(), sheetPileWallM2M3ShearAllowable.ToString(aya.bcb.au()), aya.bcb.f() }),
                Row(new[] { aya.bcb.Wt(), ((sheetPileWallM2M3ShearAllowable > 1e-9) ? (sheetPileWallM2M3ShearGoverning / sheetPileWallM2M3ShearAllowable) : 0.0).ToString(aya.bcb.mW()), aya.bcb.t() }),
                Row(new[]
                {
                    aya.bcb.mX(),
                    (sheetPileWallM2M3Governing <= adim && sheetPileWallM2M3ShearGoverning <= sheetPileWallM2M3ShearAllowable) ? aya.bcb.mx() : aya.bcb.ig(),
                    aya.bcb.t()
                })
            };
            AddTable(header, rows, aya.bcb.al());
            AddListItem(string.Concat(
                aya.bcb.WU(),
                istMomentKnm.ToString(aya.bcb.au()),
                aya.bcb.Ia(),
                arSpiralGenisligiM3XM.ToString(aya.bcb.fm()),
                aya.bcb.OV(),
                sheetPileWallM2M3Governing.ToString(aya.bcb.au()),
                aya.bcb.Wu(),
                adim.ToString(aya.bcb.CD())));
            AddListItem(string.Concat(
                aya.bcb.WV(),
                istSheardaMkm.ToString(aya.bcb.au()),
                aya.bcb.Ia(),
                shearArea.ToString(aya.bcb.fm()),
                aya.bcb.OV(),
                sheetPileWallM2M3ShearGoverning.ToString(aya.bcb.au()),
                aya.bcb.Wv(),
                aya.bcb.WW(),
                sheetPileWallM2M3ShearAllowable.ToString(aya.bcb.au())));
            // Only a bending exceedance raises a warning here. A shear exceedance appears only in
            // the pass/fail row.
            if (sheetPileWallM2M3Governing > adim)
            {
                AddWarning(aya.bcb.iK(), aya.bcb.Ww());
            }
            return;
        }
        // Soldier profiles are found through the same SheetProfile name field, but in the
        // SoldierProfileSections list.
        SteelBeamSection steelBeamSection = EngineeringLibrary.SoldierProfileSections.FirstOrDefault((SteelBeamSection item) => string.Equals(item.Name, section.Wall.SheetProfile, StringComparison.OrdinalIgnoreCase));
        if (steelBeamSection == null)
        {
            AddParagraph(aya.bcb.WX());
            return;
        }
        // Spacing is clamped to at least 0.1 m. Per-metre forces times spacing give the force on
        // one soldier. For example, 150 kNm/m × 2.0 m = 300 kNm.
        double soldierSpacing = Math.Max(0.1, section.Wall.SoldierSpacing);
        double soldierMoment = istMomentKnm * soldierSpacing;
        double soldierShear = istSheardaMkm * soldierSpacing;
        // Bending stress is the soldier moment over the elastic section modulus, or 0 when the
        // modulus is effectively zero.
        double bendingStress = (steelBeamSection.ElasticSectionModulus > 1E-12) ? (soldierMoment / steelBeamSection.ElasticSectionModulus) : 0.0;
        // Shear is taken by the web alone, so the area is full height × web thickness.
        double webArea = steelBeamSection.Height * steelBeamSection.WebThickness;
        double soldierWebM2M3Governing = (webArea > 1E-12) ? (soldierShear / webArea) : 0.0;
        double soldierWebM2M3ShearAllowable = adim / Math.Sqrt(3.0);
        AddParagraph(aya.bcb.Wx());
        // Shows how the soldier moment was derived from the per-metre moment and the spacing.
        AddListItem(Dil.C(aya.bcb.WY(), istMomentKnm, soldierSpacing, soldierMoment));
        IReadOnlyList<string> soldierHeader = Row(new[] { aya.bcb.mp(), aya.bcb.mQ(), aya.bcb.mq() });
        IReadOnlyList<string>[] soldierRows =
        {
            Row(new[] { aya.bcb.rm(), steelBeamSection.Name, aya.bcb.t() }),
            Row(new[] { aya.bcb.Wy(), soldierSpacing.ToString(aya.bcb.Ib()), aya.bcb.mr() }),
            Row(new[] { aya.bcb.Wp(), (steelBeamSection.ElasticSectionModulus * 1000000.0).ToString(aya.bcb.CD()), aya.bcb.WZ() }),
            Row(new[] { aya.bcb.WI(), soldierMoment.ToString(aya.bcb.au()), aya.bcb.Nm() }),
            Row(new[] { aya.bcb.Wz(), bendingStress.ToString(aya.bcb.au()), aya.bcb.f() }),
            Row(new[] { aya.bcb.WR(), adim.ToString(aya.bcb.CD()), aya.bcb.f() }),
            Row(new[] { aya.bcb.Wr(), ((adim > 1e-9) ? (bendingStress / adim) : 0.0).ToString(aya.bcb.mW()), aya.bcb.t() }),
            Row(new[] { aya.bcb.WS(), (webArea * 10000.0).ToString(aya.bcb.au()), aya.bcb.vP() }),
            Row(new[] { aya.bcb.wA(), soldierWebM2M3Governing.ToString(aya.bcb.au()), aya.bcb.f() }),
            Row(new[] { aya.bcb.wa(), soldierWebM2M3ShearAllowable.ToString(aya.bcb.au()), aya.bcb.f() }),
            Row(new[]
            {
                aya.bcb.mX(),
                (bendingStress <= adim && soldierWebM2M3Governing <= soldierWebM2M3ShearAllowable) ? aya.bcb.mx() : aya.bcb.ig(),
                aya.bcb.t()
            })
        };
        AddTable(soldierHeader, soldierRows, aya.bcb.al());
        // As in the sheet-pile branch, a warning is added only for bending overstress.
        if (bendingStress > adim)
        {
            AddWarning(aya.bcb.iJ(), aya.bcb.wB());
        }
    }
}
