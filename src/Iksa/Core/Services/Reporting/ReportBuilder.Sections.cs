/*
 * Builds the per-section chapters of a shoring report by appending headings, paragraphs, notes,
 * tables and images through the shared ReportBuilder helpers (AddHeading, AddTable, AddImage and
 * others), in the order each method calls them. Each method reads a ShoringSection and, where
 * relevant, a StagedAnalysisResult. The methods turn support layouts, stage lists, per-stage
 * spring solutions and the result envelope into rows. Several helpers, such as KonsolSinirlari,
 * AnkrajKusakTutarliligi, AnchorFreeZoneCalculator and SeismicDesignFactors, supply checks whose
 * outcomes decide which notes or paragraphs follow a table. The builder's opts and project fields
 * control which content appears and which soil and analysis settings are reported.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Iksa.Core.Domain;

namespace Iksa.Core.Services.Reporting;

public sealed partial class ReportBuilder
{
    /// <summary>
    /// Emits the mechanism block only when the option is on. The text first depends on how many
    /// distinct support levels the section has, then on whether the KonsolSinirlari check applies.
    /// The closing deformation image and paragraph are added whenever the block is emitted at all.
    /// </summary>
    private void AddMechanismFigures(int number, ShoringSection section)
    {
        // Returning here skips the whole block, including the image, so nothing of it appears in
        // the report.
        if (!this.opts.IncludeMechanismFigures)
        {
            return;
        }

        AddSubheading(Dil.C(aya.bcb.xt(), number));
        // The count chooses the title and notes below: 0 and 1 have their own texts, and any
        // larger count goes into the title text, e.g. 3 levels passes 3 to Dil.C.
        int supportCount = MechanismSupportCount(section);
        (string title, string notes) = supportCount switch
        {
            0 => (aya.bcb.xU(), aya.bcb.xu()),
            1 => (aya.bcb.xV(), aya.bcb.xv()),
            _ => (Dil.C(aya.bcb.xW(), supportCount), aya.bcb.xw())
        };

        AddTable(
        Values
        (
            aya.bcb.QT(),
            aya.bcb.mQ()
        ),
        [
            Values
            (
                aya.bcb.xX(),
                title
            ),
            Values
            (
                aya.bcb.xx(),
                $"{supportCount}"
            ),
            Values(aya.bcb.xY(), Dil.C(aya.bcb.xy(), section.Anchors.Count, section.Struts.Count))
        ], aya.bcb.al());
        AddParagraph(notes);

        // The returned Sonuc is used only when Uygulanabilir is true; otherwise no limit table or
        // follow-up text is written.
        KonsolSinirlari.Sonuc serviceLimit = KonsolSinirlari.Degerlendir(section);

        if (serviceLimit.Uygulanabilir)
        {
            AddTable
            (
                Values
                (
                    aya.bcb.Oq(),
                    aya.bcb.mQ(),
                    aya.bcb.mq()
                ),
                [
                    Values
                    (
                        aya.bcb.xZ(),
                        $"{serviceLimit.KaziM.ToString(aya.bcb.Ib())}",
                        aya.bcb.mr()
                    ),
                    Values
                    (
                        Dil.C(aya.bcb.xz(), KonsolSinirlari.TipAdi(section.WallType)),
                        $"{serviceLimit.AzamiM.ToString(aya.bcb.Ib())}",
                        aya.bcb.mr()
                    ),
                    Values
                    (
                        aya.bcb.YA(),
                        $"{serviceLimit.DuseylikEnIyiMm.ToString(aya.bcb.CD())}{aya.bcb.ty()}{serviceLimit.DuseylikEnKotuMm.ToString(aya.bcb.CD())}",
                        aya.bcb.oU()
                    ),
                    Values
                    (
                        aya.bcb.mX(),
                        serviceLimit.SinirAsildi ? aya.bcb.YB() : aya.bcb.Ya(),
                        aya.bcb.t()
                    )
                ], aya.bcb.Yb());

            // A note carrying the check's own message is added when the limit is exceeded.
            // Otherwise a paragraph restates the wall height with the best and worst values
            // already shown in the table.
            if (serviceLimit.SinirAsildi)
            {
                AddNote(aya.bcb.YC(), serviceLimit.Mesaj);
            }
            else
            {
                AddParagraph(aya.bcb.Yc(), Dil.C(aya.bcb.YD(), section.Wall.Height, serviceLimit.DuseylikEnIyiMm,
                    serviceLimit.DuseylikEnKotuMm));
            }
        }

        AddImage(SemaPng.Uret(SemaKimlik.DeformasyonBicimleri));
        AddParagraph(aya.bcb.Yd(), aya.bcb.YE());
    }

    /// <summary>
    /// Counts support levels rather than supports by merging anchor and strut elevations and
    /// removing duplicates. For example, anchors at -2 and -5 with a strut at -5 give 2. Distinct
    /// uses exact double equality, so -5.0 and -5.0001 count as two levels.
    /// </summary>
    private static int MechanismSupportCount(ShoringSection section)
    {
        return section.Anchors
            .Select(static anchor => anchor.ElevationZ)
            .Concat(section.Struts.Select(static strut => strut.ElevationZ))
            .Distinct()
            .ToList()
            .Count;
    }

    /// <summary>
    /// Writes the input tables for anchors and then struts, so a section with both gets both blocks
    /// in that order. A section with neither gets only an explanatory paragraph.
    /// </summary>
    private void AddInputSectionTables(int number, ShoringSection section)
    {
        AddHeading(Dil.C(aya.bcb.Ye(), number));

        if (section.Anchors.Count == 0 && section.Struts.Count == 0)
        {
            AddParagraph(aya.bcb.YF());
            // The extra note needs an excavation height strictly above 6, so a height of exactly 6
            // gets none.
            if (section.Excavation.Height > 6)
            {
                AddNote(aya.bcb.Yf(), Dil.C(aya.bcb.YG(), section.Excavation.Height));
            }

            // Returning prevents the anchor and strut blocks, which both need at least one
            // support.
            return;
        }

        if (section.Anchors.Count > 0)
        {
            AddSubheading(Dil.C(aya.bcb.Yg(), number));
            string[] anchorHeadings =
            [
                aya.bcb.ql(),
                aya.bcb.ob(),
                aya.bcb.YH(),
                aya.bcb.Yh(),
                aya.bcb.YI(),
                aya.bcb.Yi(),
                aya.bcb.YJ(),
                aya.bcb.Yj(),
                aya.bcb.YK(),
                aya.bcb.Yk()
            ];
            // Rows are sorted by elevation, not by anchor number, so the table order can differ
            // from numbering. The activation column comes from the section's stage data for each
            // anchor number.
            AddTable(Values(anchorHeadings), from anchor in section.Anchors.OrderBy(static item => item.ElevationZ)
                select Values(anchor.Number.ToString(), Format(anchor.ElevationZ), Format(anchor.Spacing),
                    Format(anchor.HorizontalAngle), Format(anchor.Inclination),
                    FormatAxialForce(anchor.PrestressForce), Format(anchor.FreeLength), Format(anchor.RootLength),
                    section.AnchorActivation(anchor.Number).ToString(), anchor.RockAnchor ? aya.bcb.t() : aya.bcb.GV()), aya.bcb.al());

            AddPreStressAnchorageCheckTables(section);

            IReadOnlyList<AnkrajKusakTutarliligi.Bulgu> anchorConsistencyFindings =
                AnkrajKusakTutarliligi.Denetle(section);
            // The consistency table, its notes and its closing paragraph appear only when the
            // check returns at least one finding.
            if (anchorConsistencyFindings.Count > 0)
            {
                AddTable
                (
                    Values
                    (
                        aya.bcb.YL(),
                        aya.bcb.ql(),
                        aya.bcb.Yl(),
                        aya.bcb.YM(),
                        aya.bcb.mX()
                    ),
                    from bulgu in anchorConsistencyFindings
                    let ankraj = section.Anchors.FirstOrDefault(a => a.Number == bulgu.No)
                    select Values
                    (
                        bulgu.No.ToString(aya.bcb.Ym()),
                        ankraj is null ? OrDash(string.Empty) : Format(ankraj.ElevationZ),
                        ankraj is null ? OrDash(string.Empty) : Format(ankraj.PrestressForce),
                        ankraj is null ? OrDash(string.Empty) : Format(ankraj.FreeLength),
                        bulgu.Tutarli ? aya.bcb.mx() : aya.bcb.ig()
                    ), aya.bcb.Ym());

                // One note per inconsistent finding, each carrying that finding's own message.
                foreach (AnkrajKusakTutarliligi.Bulgu bulgu in anchorConsistencyFindings
                             .Where(static bulgu => !bulgu.Tutarli))
                {
                    AddNote(aya.bcb.YN(), bulgu.Mesaj);
                }

                // Reached only with a non-empty list, so this paragraph confirms that every
                // finding was consistent.
                if (anchorConsistencyFindings.All(static bulgu => bulgu.Tutarli))
                {
                    AddParagraph(aya.bcb.Yn(), aya.bcb.YO());
                }
            }

            // The free-zone result supplies the wedge angle and offset shown in the two notes and
            // is passed to FreeZoneCheckText for each anchor row.
            var freeZone = AnchorFreeZoneCalculator.Build(this.project, section);
            AddSubheading(Dil.C(aya.bcb.Yo(), number));
            AddParagraph(aya.bcb.YP());
            AddNote(Dil.C(aya.bcb.Yp(), freeZone.WedgeAngleDegrees));
            AddNote(Dil.C(aya.bcb.YQ(), freeZone.OffsetDistance));
            AddTable
            (
                Values
                (
                    aya.bcb.y(),
                    aya.bcb.ob(),
                    aya.bcb.YH(),
                    aya.bcb.Yq(),
                    aya.bcb.mX()
                ),
                from anchor in section.Anchors.OrderBy(static item => item.ElevationZ)
                select Values
                (
                    anchor.Number.ToString(),
                    Format(anchor.ElevationZ),
                    Format(anchor.Spacing),
                    Format(anchor.HorizontalAngle),
                    FreeZoneCheckText(freeZone, anchor)
                ), aya.bcb.al());

            // Rock anchors are listed by number in one joined note; the note is skipped when there
            // are none.
            List<AnchorModel> rockAnchors = section.Anchors.Where(static item => item.RockAnchor).ToList();
            if (rockAnchors.Count > 0)
            {
                AddNote(aya.bcb.YR(),
                    string.Join(aya.bcb.Hy(), rockAnchors.Select(static item => item.Number.ToString())) +
                    aya.bcb.Yr());
            }

            // The section drawing is added only inside the anchor branch, so a strut-only section
            // gets no drawing here.
            AddImage(ReportImageBuilder.SectionDrawing(this.project, section, true));
        }

        if (section.Struts.Count > 0)
        {
            AddSubheading(Dil.C(aya.bcb.YS(), number));
            string[] strutHeadings =
            [
                aya.bcb.ql(),
                aya.bcb.ob(),
                aya.bcb.Yi(),
                aya.bcb.rA(),
                aya.bcb.rc(),
                aya.bcb.Ys(),
                aya.bcb.YT(),
                aya.bcb.Yt()
            ];
            // Struts, like anchors, are ordered by elevation and take their activation from the
            // section's stage data.
            AddTable(Values(strutHeadings), from strut in section.Struts.OrderBy(static item => item.ElevationZ)
                select Values(strut.Number.ToString(), Format(strut.ElevationZ), Format(strut.Spacing),
                    Format(strut.LeftLength), Format(strut.RightLength), FormatAxialForce(strut.Preload),
                    Format(strut.Preload), section.StrutActivation(strut.Number).ToString()), aya.bcb.al());
        }
    }

    /// <summary>
    /// Only active stages appear, ordered by stage number. The surcharge and water columns come
    /// from the section, not the stage, so every row repeats the same text.
    /// </summary>
    private void AddConstructionStageTable(int number, ShoringSection section)
    {
        AddHeading(Dil.C(aya.bcb.YU(), number));
        AddParagraph(aya.bcb.Yu());

        AddTable
        (
            Values
            (
                aya.bcb.ql(),
                aya.bcb.Ne(),
                aya.bcb.YV(),
                aya.bcb.Yv(),
                aya.bcb.YW(),
                aya.bcb.Yw()
            ),
            from stage in section.Stages
                .Where(static item => item.Active)
                .OrderBy(static item => item.Number)
            select Values(stage.Number.ToString(), stage.Name, Format(stage.ExcavationDepth),
                StageSupportText(stage), SurchargeSummary(section.Surcharges), WaterSummary(section.Excavation)), aya.bcb.al());
    }

    /// <summary>
    /// Describes the analysis steps using the first entry of result.Stages, whether or not that
    /// stage is active. Without any stage result the whole heading is omitted.
    /// </summary>
    private void AddStageSteps(int number, ShoringSection section, StagedAnalysisResult result)
    {
        StageAnalysisResult nihai = result.Stages.FirstOrDefault();
        if (nihai == null)
        {
            return;
        }

        AddHeading(Dil.C(aya.bcb.YX(), number));
        AddParagraph(aya.bcb.Yx());

        AddSubheading(Dil.C(aya.bcb.YY(), number));
        AddParagraph(aya.bcb.Yy());
        AddNote(aya.bcb.YZ());
        // StageResults may return several images; only the first is added.
        AddImage(ReportImageBuilder.StageResults(this.project, section, nihai, [aya.bcb.Yz()])
            .FirstOrDefault());

        var retained = nihai.Analysis.RetainedSide;
        // The sampled pressure table needs retained-side nodes; with none it is skipped and the
        // rest of the chapter still follows.
        if (retained.Count > 0)
        {
            // Sampling points as fractions of the excavation height; a height of 8 gives rows at
            // 2, 4, 6 and 8.
            List<double>
                ratios = new[] { 0.25d, 0.5d, 0.75d, 1d }.ToList();
            AddTable
            (
                Values
                (
                    aya.bcb.ob(),
                    aya.bcb.yA(),
                    aya.bcb.ya(),
                    aya.bcb.yB()
                ),
                from item in ratios
                select new[]
                {
                    Format(section.Excavation.Height * item),
                    (Math.Atan(ProfileSlopeAt(retained, item, static node => node.Depth)) * 180 / Math.PI)
                    .ToString(aya.bcb.Ba()),
                    Format(ReportTable.Number(ProfileValueAt(retained, item, static node => node.Depth))),
                    Format(ReportTable.Number(ProfileValueAt(retained, item,
                        static node => node.ActiveTotalPressure ?? 0.0)))
                }, Dil.C(aya.bcb.yb(), section.Name));
        }

        AddSubheading(Dil.C(aya.bcb.yC(), number));
        AddParagraph(aya.bcb.yc());
        // Names the drained active, drained passive and undrained pressure methods from the
        // project's analysis options.
        AddParagraph(Dil.C(aya.bcb.yD(), DisplayText.PressureMethod(this.project.AnalysisOptions.DrainedActiveMethod),
            DisplayText.PressureMethod(this.project.AnalysisOptions.DrainedPassiveMethod),
            DisplayText.PressureMethod(this.project.AnalysisOptions.UndrainedMethod)));
        AddNote(aya.bcb.yd());
        AddTable
        (
            Values
            (
                aya.bcb.yE(),
                aya.bcb.ye(),
                aya.bcb.yF(),
                aya.bcb.yf(),
                aya.bcb.yG(),
                aya.bcb.yg()
            ),
            from layer in LayerIntervals(this.project.SoilFor(section)).OrderBy(static item => item.TopElevation)
            select Values(
                layer.Layer.Name,
                Format(layer.TopElevation),
                Format(layer.BottomElevation),
                layer.Layer.WallFrictionAngle.ToString(aya.bcb.BD()),
                SubgradeText(nihai, layer, static node => node.SelectedSubgradeModulus),
                SubgradeText(nihai, layer, static node => node.NodalSpringStiffness)), Dil.C(aya.bcb.yH(), section.Name));
        AddImage(ReportImageBuilder.StageResults(this.project, section, nihai, [aya.bcb.yh()])
            .FirstOrDefault());
        AddImage(ReportImageBuilder.StageResults(this.project, section, nihai, [aya.bcb.yI()])
            .FirstOrDefault());
    }

    /// <summary>
    /// Writes one subsection per active stage, in stage-number order. The subsection holds a state
    /// paragraph, a key-results table, a warning when the spring solution did not converge, a
    /// support table and the requested images.
    /// </summary>
    private void AddAnalysisStage(int number, ShoringSection section, StagedAnalysisResult result)
    {
        AddHeading(Dil.C(aya.bcb.yi(), number));
        AddParagraph(aya.bcb.yJ());

        // A non-empty option list limits and orders the stage images; otherwise every name the
        // image builder offers is used.
        List<string> imageNames = this.opts.StageResultNames.Count > 0
            ? this.opts.StageResultNames
            : ReportImageBuilder.StageResultNames.ToList();
        List<StageAnalysisResult> activeStages = result.Stages
            .Where(static item => item.Stage.Active)
            .OrderBy(static item => item.Stage.Number)
            .ToList();

        if (activeStages.Count == 0)
        {
            AddParagraph(aya.bcb.yj());
            return;
        }

        // State carried across stages. stageOrder numbers the subsections 1, 2, 3 regardless of
        // stage numbers. maxExcavation and the two sets hold what earlier stages reached.
        int stageOrder = 0;
        double maxExcavation = 0;
        HashSet<int> addedAnchors = [];
        HashSet<int> addedStruts = [];
        foreach (StageAnalysisResult stage in activeStages)
        {
            stageOrder++;
            AddBlock(ReportBlock.Break());
            AddSubheading($"{number}{aya.bcb.yK()}{stageOrder}{aya.bcb.ab()}{SafeStageName(stage.Stage.Name)}");
            // StageStateText is called before the running values are updated, so it sees only
            // earlier stages. For depths 2, 5, 4 the third stage receives 5, not 4.
            AddParagraph(StageStateText(section, stage, maxExcavation, addedAnchors, addedStruts));
            maxExcavation = Math.Max(maxExcavation, stage.Stage.ExcavationDepth);
            // Sets ignore repeats, so a support active in several stages is recorded once.
            foreach (int anchorNumber in stage.Stage.ActiveAnchorNumbers)
                addedAnchors.Add(anchorNumber);
            foreach (int strutNumber in stage.Stage.ActiveStrutNumbers)
                addedStruts.Add(strutNumber);
            WallSpringAnalysisResult spring = stage.Analysis.WallSpringSolution;
            double maxWallDisplacement = spring.MaximumDisplacement;
            double maxWallMoment = spring.MaximumMoment;
            double maxWallShear = spring.MaximumShear;
            AddTable
            (
                Values
                (
                    aya.bcb.mp(),
                    aya.bcb.mQ(),
                    aya.bcb.mq()
                ),
                [
                    Values
                    (
                        aya.bcb.yk(),
                        $"{stage.Stage.ExcavationDepth.ToString(aya.bcb.Ib())}",
                        aya.bcb.mr()
                    ),
                    Values
                    (
                        aya.bcb.yL(),
                        $"{(maxWallDisplacement * 1000).ToString(aya.bcb.au())}",
                        aya.bcb.oU()
                    ),
                    Values
                    (
                        aya.bcb.yl(),
                        $"{maxWallMoment.ToString(aya.bcb.au())}",
                        aya.bcb.mu()
                    ),
                    Values
                    (
                        aya.bcb.yM(),
                        $"{maxWallShear.ToString(aya.bcb.au())}",
                        aya.bcb.mT()
                    ),
                    Values(aya.bcb.ym(), spring.Converged ? aya.bcb.yn() : aya.bcb.yN(), aya.bcb.t()),
                    Values(aya.bcb.yO(), $"{spring.IterationCount}", aya.bcb.t())
                ], aya.bcb.al());
            if (!spring.Converged)
            {
                AddWarning(aya.bcb.yo(), Dil.C(aya.bcb.yP(), SafeStageName(stage.Stage.Name)));
            }

            if (spring.Supports.Count > 0)
            {
                AddTable
                (
                    Values(aya.bcb.gS(), aya.bcb.ql(), aya.bcb.ob(), aya.bcb.yp()),
                    from support in spring.Supports
                        select Values(support.Number.ToString(), support.Kind switch
                        {
                            WallSpringSupportKind.Anchor => aya.bcb.GV(),
                            WallSpringSupportKind.Strut => aya.bcb.mX(),
                            _ => aya.bcb.Gg()
                        }, Format(-support.Depth), Format(support.TotalHorizontalLoad)), aya.bcb.al());
            }

            // Every image returned for this stage is added, unlike the single first image taken in
            // AddStageSteps.
            foreach (ReportImage image in ReportImageBuilder.StageResults(this.project, section, stage, imageNames))
            {
                AddImage(image);
            }
        }
    }

    /// <summary>
    /// Summarises the envelope maxima, then compares the peak displacement with an allowed value
    /// derived from the seismic displacement limit and the excavation height.
    /// </summary>
    private void AddSummaryTable(int number, ShoringSection section, StagedAnalysisResult result)
    {
        AddHeading(Dil.C(aya.bcb.yQ(), number, _modelReportNumber));
        AddParagraph(aya.bcb.yq());

        // Enumerable.Max throws on an empty sequence, so an empty envelope must return before the
        // maxima are taken.
        if (result.Envelope.Count == 0)
        {
            AddParagraph(aya.bcb.yR());
            return;
        }

        double envelopeMaxDisplacement = result.Envelope.Max(static node => node.MaximumDisplacement);
        double envelopeMaxMoment = result.Envelope.Max(static node => node.MaximumMoment);
        double envelopeMaxShear = result.Envelope.Max(static node => node.MaximumShear);

        AddTable
        (
            Values
            (
                aya.bcb.mp(),
                aya.bcb.yr(),
                aya.bcb.mq(),
                aya.bcb.yS()
            ),
            [
                Values
                (
                    aya.bcb.yL(),
                    $"{(envelopeMaxDisplacement * 1000).ToString(aya.bcb.au())}",
                    aya.bcb.oU(),
                    Format(result, static node => node.MaximumDisplacement, envelopeMaxDisplacement)
                ),
                Values
                (
                    aya.bcb.yl(),
                    $"{envelopeMaxMoment.ToString(aya.bcb.au())}",
                    aya.bcb.mu(),
                    Format(result, static node => node.MaximumMoment, envelopeMaxMoment)
                ),
                Values
                (
                    aya.bcb.yM(),
                    $"{envelopeMaxShear.ToString(aya.bcb.au())}",
                    aya.bcb.mT(),
                    Format(result, static node => node.MaximumShear, envelopeMaxShear)
                )
            ], aya.bcb.al());

        DisplacementLimitResult displacementLimit =
            SeismicDesignFactors.CalculateDisplacementLimit(this.project, section);
        // The allowed displacement is the limit ratio times excavation height; a ratio of 0.005
        // with a height of 8 gives 0.04, shown as 40 after scaling.
        double allowed = displacementLimit.Ratio * section.Excavation.Height;
        AddTable
        (
            Values
            (
                aya.bcb.OY(),
                aya.bcb.ys(),
                aya.bcb.yT(),
                aya.bcb.mX()
            ),
            [
                Values(
                    aya.bcb.yt(),
                    $"{(envelopeMaxDisplacement * 1000).ToString(aya.bcb.au())}{aya.bcb.oX()}",
                    $"{(allowed * 1000).ToString(aya.bcb.au())}{aya.bcb.yU()}{displacementLimit.SystemLabel}{aya.bcb.Hy()}{displacementLimit.Basis}{aya.bcb.HZ()}",
                    envelopeMaxDisplacement <= allowed ? aya.bcb.mx() : aya.bcb.ig())
            ], aya.bcb.al());

        if (envelopeMaxDisplacement > allowed)
        {
            AddNote(aya.bcb.ii(),
                Dil.C(aya.bcb.yu(), envelopeMaxDisplacement * 1000, allowed * 1000));
        }
    }
}
