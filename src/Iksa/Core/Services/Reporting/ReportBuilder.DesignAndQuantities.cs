/*
 * Produces the concrete design chapter and the quantity summary chapter of the report, and
 * translates load-combination labels. Every method appends blocks in call order through the shared
 * Add helpers, so the sequence of calls is the order of the report. The data comes from the
 * sections of this.project and the analysis outcomes in this.outcomes, which are matched to a
 * section by reference identity. AddConcreteDesignChapter writes an overview table, calls
 * AddStrutBucklingBlock, then calls AddSectionDesignChapter once per section; that method picks a
 * design routine by wall type. AddQuantitySummary adds only the subsections that apply to the wall
 * types present.
 */
using System.Text.RegularExpressions;
using Iksa.Core.Domain;
using Iksa.Core.Services.ConcreteDesign;

namespace Iksa.Core.Services.Reporting;

public sealed partial class ReportBuilder
{
    /// <summary>
    /// Adds a strut buckling table listing each load combination of each strut, for every section
    /// that qualifies. If no section qualifies, nothing is added, not even the heading.
    /// </summary>
    private void AddStrutBucklingBlock()
    {
        // A section qualifies only with at least two support lines and a main bar area above
        // 1e-12, so a section with zero reinforcement area is left out.
        List<ShoringSection> bucklingSections = this.project.Sections
            .Where(section => SupportLineCount(section) >= 2 && MainBarArea(section.Reinforcement) > 1e-12)
            .ToList();
        if (bucklingSections.Count == 0)
        {
            return;
        }

        // The settings are loaded again here rather than passed in, so this block reads whatever
        // GlobalSettings.Load returns at the time of the call.
        GlobalSettings settings = GlobalSettings.Load();
        AddHeading2(aya.bcb.RH());
        // With load combinations switched off, the block ends after the heading and one paragraph,
        // and no table is built.
        if (!settings.YukKombinasyonlariUygulansin)
        {
            AddParagraph(aya.bcb.Rh());
            return;
        }

        AddListItem(aya.bcb.RI());
        AddListItem(aya.bcb.Ri());
        AddListItem(aya.bcb.RJ());
        AddListItem(aya.bcb.Rj());
        // The paragraph is given the accidental line load and the gamma value from the settings.
        AddParagraph(Dil.C(aya.bcb.RK(), settings.TesadufiCizgiselYukKnM, settings.GammaSdGecerli));

        List<IReadOnlyList<string>> rows = new List<IReadOnlyList<string>>();
        foreach (ShoringSection section in bucklingSections)
        {
            // The buckling safety factor from the settings goes through KaliciIle together with
            // the wall's permanent-shoring flag before it reaches the engine.
            double safetyFactor = settings.KaliciIle(settings.StrutBucklingSafetyFactor, section.Wall.PermanentShoring);
            // If no outcome matches this section, outcome is null and the engine gets a null
            // result.
            SectionAnalysisOutcome outcome = this.outcomes.FirstOrDefault(item => ReferenceEquals(item.Section, section));
            foreach (StrutBucklingRow row in StrutBucklingEngine.Calculate(this.project, section, safetyFactor, outcome?.Result).Rows)
            {
                foreach (YukKombinasyonuSonucu combination in row.Combinations)
                {
                    // One row per combination of each strut. Column seven shows the accidental
                    // term only for the combination named aya.bcb.kv() and shows the aya.bcb.t()
                    // placeholder for the others. The total column gets the aya.bcb.Rk() suffix on
                    // the governing combination and the aya.bcb.al() suffix on the rest.
                    rows.Add(Row(new string[8]
                    {
                        section.Name,
                        row.StrutNumber.ToString(),
                        combination.Ad,
                        combination.GkTerimi.ToString(aya.bcb.au()),
                        combination.GkGeoTerimi.ToString(aya.bcb.au()),
                        combination.IsilTerimi.ToString(aya.bcb.au()),
                        ((combination.Ad == aya.bcb.kv()) ? combination.TesadufiTerimi.ToString(aya.bcb.au()) : aya.bcb.t()),
                        combination.Toplam.ToString(aya.bcb.au()) + ((combination.Ad == row.GoverningCombination) ? aya.bcb.Rk() : aya.bcb.al())
                    }));
                }
            }
        }

        // The table is skipped when the engine returns no rows, for example when every strut has
        // no combinations.
        if (rows.Count > 0)
        {
            AddTable(Row(new string[8] { aya.bcb.In(), aya.bcb.gS(), aya.bcb.RL(), aya.bcb.Rl(), aya.bcb.RM(), aya.bcb.Rm(), aya.bcb.RN(), aya.bcb.Rn() }), rows, aya.bcb.RO());
        }
    }

    /// <summary>
    /// Starts a new page, then writes the chapter intro, the section-force factor, the section
    /// overview table and the buckling block, and then one design subchapter per section.
    /// </summary>
    private void AddConcreteDesignChapter()
    {
        AddBlock(ReportBlock.Break());
        AddHeading1(aya.bcb.Ro());
        AddParagraph(aya.bcb.RP());
        GlobalSettings settings = GlobalSettings.Load();
        // The factor is never below 1.0. A setting of 0.9 becomes 1.0, and 1.15 stays 1.15.
        double forceFactor = Math.Max(1.0, settings.PartialFactorSectionForce);
        AddHeading2(aya.bcb.Rp());
        AddParagraph(Dil.C(aya.bcb.RQ(), forceFactor));
        AddListItem($"{aya.bcb.Rq()}{forceFactor.ToString(aya.bcb.K())}{aya.bcb.RR()}{forceFactor.ToString(aya.bcb.K())}{aya.bcb.Rr()}");
        // The fourth column is the wall height minus the excavation height, the part of the wall
        // below excavation level. For example, 15.00 − 10.00 gives 5.00.
        AddTable(Row(new string[5] { aya.bcb.In(), aya.bcb.RS(), aya.bcb.Rs(), aya.bcb.RT(), aya.bcb.Rt() }), this.project.Sections.Select((ShoringSection section) => new string[5]
        {
            section.Name,
            $"{section.Wall.Height:N2}",
            $"{section.Wall.Thickness:N2}",
            $"{section.Wall.Height - section.Excavation.Height:N2}",
            aya.bcb.t()
        }), aya.bcb.al());
        AddStrutBucklingBlock();
        AddNote(aya.bcb.RU(), aya.bcb.Ru());
        // The counter is incremented before each call, so the value passed for a section is one
        // more than the count of sections handled before it.
        int sectionNumber = 1;
        foreach (ShoringSection section in this.project.Sections)
        {
            sectionNumber++;
            AddSectionDesignChapter(sectionNumber, section, forceFactor);
        }
    }

    /// <summary>
    /// Writes the subchapter for one section and sends it to the design routine for its wall type.
    /// The headline moments are taken from the analysis envelope of the matching outcome.
    /// </summary>
    private void AddSectionDesignChapter(int sectionNumber, ShoringSection section, double forceFactor)
    {
        AddBlock(ReportBlock.Break());
        AddHeading2(Dil.C(aya.bcb.RV(), sectionNumber, section.Name));
        SectionAnalysisOutcome outcome = this.outcomes.FirstOrDefault((SectionAnalysisOutcome item) => ReferenceEquals(item.Section, section));
        IReadOnlyList<EnvelopeNodeResult> envelope = outcome?.Result?.Envelope;
        // When there is no outcome, result or envelope, or the envelope is empty, both values fall
        // back to 0.0 instead of calling Max on an empty sequence.
        double maxNegativeMoment = ((envelope != null && envelope.Count > 0) ? envelope.Max((EnvelopeNodeResult n) => n.MaximumMoment) : 0.0);
        double maxPositiveMoment = ((envelope != null && envelope.Count > 0) ? envelope.Max((EnvelopeNodeResult n) => n.MaximumShear) : 0.0);
        SectionReinforcement reinforcement = section.Reinforcement;
        // The paragraph text depends on whether the reinforcement was adjusted manually.
        AddParagraph(Dil.C(aya.bcb.Rv(), DisplayText.WallType(section.WallType)) + Dil.C(reinforcement.ManuallyAdjusted ? aya.bcb.Rw() : aya.bcb.RW()));
        // Diaphragm and BoredPileWall get their own routines. Every other wall type goes to
        // AddSteelWallDesign, which gets no reinforcement argument.
        switch (section.WallType)
        {
        case WallType.Diaphragm:
            AddDiaphragmDesign(sectionNumber, section, reinforcement, maxNegativeMoment, maxPositiveMoment, forceFactor);
            break;
        case WallType.BoredPileWall:
            AddBoredPileDesign(sectionNumber, section, reinforcement, maxNegativeMoment, maxPositiveMoment, forceFactor, outcome?.Result);
            break;
        default:
            AddSteelWallDesign(sectionNumber, section, maxNegativeMoment, maxPositiveMoment, forceFactor);
            break;
        }

        AddTableCapitel(sectionNumber, section, reinforcement);
        anchors(sectionNumber, section, reinforcement, outcome?.Result);
    }

    /// <summary>
    /// Builds the quantity chapter. The wall table always appears. A concrete subsection is added
    /// only if a bored-pile section exists, an excavation subsection only for diaphragm sections,
    /// an anchor subsection only for multi-anchor sections with anchors, and a soldier subsection
    /// only for Berlin walls. Each subsection number comes from the pre-increment of subsection, so
    /// the numbering stays consecutive when a subsection is skipped.
    /// </summary>
    private void AddQuantitySummary()
    {
        AddBlock(ReportBlock.Break());
        AddHeading1(aya.bcb.RX());
        AddParagraph(aya.bcb.Rx());
        int subsection = 0;
        AddHeading2(Dil.C(aya.bcb.RY(), ++subsection));
        List<IReadOnlyList<string>> wallRows = new List<IReadOnlyList<string>>();
        double totalLength = 0.0;
        double totalPileLength = 0.0;
        int totalPileCount = 0;
        foreach (ShoringSection section in this.project.Sections)
        {
            totalLength += section.Length;
            WallType wallType = section.WallType;
            // Piled walls are counted in piles only when the pile spacing is above 1e-6. With a
            // zero spacing they fall through to the area row.
            if ((wallType == WallType.BoredPileWall || wallType == WallType.BerlinWall) && section.Wall.PileSpacing > 1E-06)
            {
                int pileCount = KazikDizilimi.Adet(this.project, section);
                // Total pile length is the pile count times the wall height. For example, 25 piles
                // × 12 m gives 300 m.
                double pileLength = ((double)pileCount * section.Wall.Height);
                totalPileCount += pileCount;
                totalPileLength += pileLength;
                wallRows.Add(Row(new string[7]
                {
                    section.Name,
                    DisplayText.WallType(section.WallType),
                    section.Length.ToString(aya.bcb.Ib()),
                    section.Wall.PileSpacing.ToString(aya.bcb.Ib()),
                    $"{pileCount}",
                    section.Wall.Height.ToString(aya.bcb.Ib()),
                    pileLength.ToString(aya.bcb.au())
                }));
            }
            else
            {
                // In non-pile rows, the spacing and count columns hold placeholders, and the last
                // column is length × height, the wall face area.
                wallRows.Add(Row(new string[7]
                {
                    section.Name,
                    DisplayText.WallType(section.WallType),
                    section.Length.ToString(aya.bcb.Ib()),
                    aya.bcb.t(),
                    aya.bcb.t(),
                    section.Wall.Height.ToString(aya.bcb.Ib()),
                    (section.Length * section.Wall.Height).ToString(aya.bcb.au()) + aya.bcb.qd()
                }));
            }
        }

        AddTable(Row(new string[7]
        {
            aya.bcb.In(),
            aya.bcb.RE(),
            aya.bcb.Ry(),
            aya.bcb.RZ(),
            aya.bcb.Rz(),
            aya.bcb.rA(),
            aya.bcb.QJ()
        }), wallRows, aya.bcb.al());
        // The pile totals are added to the paragraph only when at least one pile was counted.
        AddParagraph(Dil.C(aya.bcb.ra(), totalLength) + ((totalPileCount > 0) ? Dil.C(aya.bcb.rB(), totalPileCount, totalPileLength) : string.Empty));
        List<ShoringSection> pileSections = this.project.Sections.Where((ShoringSection section) => section.WallType == WallType.BoredPileWall).ToList();
        if (pileSections.Count > 0)
        {
            AddHeading2(Dil.C(aya.bcb.rb(), ++subsection));
            List<IReadOnlyList<string>> concreteRows = new List<IReadOnlyList<string>>();
            double totalConcrete = 0.0;
            foreach (ShoringSection section in pileSections)
            {
                // Sections with a pile spacing of 1e-6 or less are left out of the concrete rows.
                // The heading and the table are still added.
                if (!(section.Wall.PileSpacing <= 1E-06))
                {
                    int pileCount = KazikDizilimi.Adet(this.project, section);
                    // The volume is the pile count times the circle area πd²/4 times the wall
                    // height. For 10 piles of d = 0.8 m, 10 × 0.5027 × 12 m ≈ 60.3 m³.
                    double pileVolume = (((double)pileCount * System.Math.PI * System.Math.Pow(section.Wall.PileDiameter, 2.0) / 4.0) * section.Wall.Height);
                    // The cap beam volume is the section length times the effective cap width and
                    // height. For example, 20 × 1.0 × 0.8 = 16 m³.
                    double capBeamVolume = (section.Length * section.Wall.EtkinBaslikB * section.Wall.EtkinBaslikH);
                    totalConcrete += pileVolume + capBeamVolume;
                    concreteRows.Add(Row(new string[6]
                    {
                        section.Name,
                        $"{pileCount}",
                        section.Wall.PileDiameter.ToString(aya.bcb.Ib()),
                        pileVolume.ToString(aya.bcb.Ib()),
                        capBeamVolume.ToString(aya.bcb.Ib()),
                        (pileVolume + capBeamVolume).ToString(aya.bcb.Ib())
                    }));
                }
            }

            AddTable(Row(new string[6]
            {
                aya.bcb.In(),
                aya.bcb.rC(),
                aya.bcb.rc(),
                aya.bcb.rD(),
                aya.bcb.rd(),
                aya.bcb.rE()
            }), concreteRows, aya.bcb.al());
            AddParagraph(Dil.C(aya.bcb.re(), totalConcrete));
        }

        List<ShoringSection> diaphragmSections = this.project.Sections.Where((ShoringSection section) => section.WallType == WallType.Diaphragm).ToList();
        if (diaphragmSections.Count > 0)
        {
            AddHeading2(Dil.C(aya.bcb.rF(), ++subsection));
            AddTable(Row(new string[6]
            {
                aya.bcb.In(),
                aya.bcb.Ry(),
                aya.bcb.rA(),
                aya.bcb.rf(),
                aya.bcb.rG(),
                aya.bcb.rg()
            }), diaphragmSections.Select(delegate (ShoringSection section)
            {
                // The wall thickness is the second argument to every IcrlHesaplayici quantity in
                // this row.
                double depthn = section.Wall.Thickness;
                return new string[6]
                {
                    section.Name,
                    $"{section.Length:N2}" + aya.bcb.qd(),
                    $"{IcrlHesaplayici.PanoAlani(section.Length, depthn):N3}",
                    $"{IcrlHesaplayici.HacmiStandart(section.Length, depthn):N3}",
                    $"{IcrlHesaplayici.HacmiHizliCekim(section.Length, depthn):N3}",
                    $"{IcrlHesaplayici.SeritUzunlugu(section.Length, depthn):N2}"
                };
            }), aya.bcb.al());
        }

        // Only multi-anchor sections with at least one anchor are included.
        List<ShoringSection> anchoredSections = this.project.Sections.Where((ShoringSection section) => section.WallType == WallType.MultiAnchor && section.Anchors.Count > 0).ToList();
        if (anchoredSections.Count > 0)
        {
            AddHeading2(Dil.C(aya.bcb.rH(), ++subsection));
            List<IReadOnlyList<string>> anchorRows = new List<IReadOnlyList<string>>();
            double totalDrillLength = 0.0;
            double passiveDrillLength = 0.0;
            int totalAnchorCount = 0;
            int passiveAnchorCount = 0;
            foreach (ShoringSection section in anchoredSections)
            {
                // Sorting on !Passive puts passive anchors first, because false sorts before true.
                // Within each group, anchors go by increasing depth.
                foreach (AnchorModel anchor in section.Anchors.OrderBy((AnchorModel item) => !item.Passive).ThenBy((AnchorModel item) => item.Depth))
                {
                    // Anchors with a spacing of 1e-6 or less add no row and no count.
                    if (anchor.Spacing <= 1E-06)
                    {
                        continue;
                    }

                    int anchorCount = AnkrajYerlesimi.Adet(this.project, section, anchor);
                    // The 0.5 passed here is the same value reported in the paragraph after the
                    // table. If you change it, change both places.
                    double anchorLength = AnkrajYerlesimi.AnkrajBoyu(anchor, 0.5);
                    // The drill length is the anchor count times the drilling length of one
                    // anchor.
                    double drillLength = ((double)anchorCount * AnkrajYerlesimi.DelgiBoyu(anchor));
                    totalAnchorCount += anchorCount;
                    totalDrillLength += drillLength;
                    if (anchor.Passive)
                    {
                        passiveAnchorCount += anchorCount;
                        passiveDrillLength += drillLength;
                    }

                    anchorRows.Add(Row(new string[8]
                    {
                        section.Name,
                        $"{anchor.Number}",
                        anchor.Passive ? aya.bcb.rI() : aya.bcb.rh(),
                        anchor.Depth.ToString(aya.bcb.Ib()),
                        anchor.Spacing.ToString(aya.bcb.Ib()),
                        $"{anchorCount}",
                        anchorLength.ToString(aya.bcb.Ib()),
                        drillLength.ToString(aya.bcb.au())
                    }));
                }
            }

            AddTable(Row(new string[8]
            {
                aya.bcb.In(),
                aya.bcb.ri(),
                aya.bcb.rJ(),
                aya.bcb.ob(),
                aya.bcb.RZ(),
                aya.bcb.Rz(),
                aya.bcb.rA(),
                aya.bcb.rj()
            }), anchorRows, aya.bcb.al());
            AddParagraph(Dil.C(aya.bcb.rK(), totalAnchorCount, totalDrillLength));
            AddParagraph(Dil.C(aya.bcb.rk(), 0.5));
            // This second pass goes by depth only and adds a warning for each spaced anchor for
            // which KazikCakismasi returns a value.
            foreach (ShoringSection section in anchoredSections)
            {
                foreach (AnchorModel anchor in section.Anchors.OrderBy((AnchorModel item) => item.Depth))
                {
                    if (anchor.Spacing > 1E-06)
                    {
                        AnkrajYerlesimi.Cakisma? cakisma = AnkrajYerlesimi.KazikCakismasi(this.project, section, anchor);
                        if (cakisma.HasValue)
                        {
                            AddWarning(Dil.C(aya.bcb.rL()), section.Name + aya.bcb.Rg() + AnkrajYerlesimi.CakismaMesaji(section, anchor, cakisma.Value));
                        }
                    }
                }
            }

            // The passive totals paragraph appears only when at least one passive anchor was
            // counted.
            if (passiveAnchorCount > 0)
            {
                AddParagraph(Dil.C(aya.bcb.rl(), passiveAnchorCount, passiveDrillLength));
            }
        }

        List<ShoringSection> berlinSections = this.project.Sections.Where((ShoringSection section) => section.WallType == WallType.BerlinWall).ToList();
        if (berlinSections.Count > 0)
        {
            AddHeading2(Dil.C(aya.bcb.rM(), ++subsection));
            AddTable(Row(new string[5]
            {
                aya.bcb.In(),
                aya.bcb.rm(),
                aya.bcb.Ry(),
                aya.bcb.rA(),
                aya.bcb.rN()
            }), berlinSections.Select((ShoringSection section) => new string[5]
            {
                section.Name,
                $"{section.Length * section.Wall.Height:N3}" + aya.bcb.qd(),
                $"{SoldierWeightPerMeter(section):N3}",
                Dil.C(aya.bcb.Nw(), section.Length),
                Dil.C(aya.bcb.Nx(), section.Length * 2.0)
            }), aya.bcb.al());
            AddParagraph(aya.bcb.rn());
        }

        AddNote(aya.bcb.rO(), aya.bcb.ro());
    }

    /// <summary>
    /// Returns the label unchanged when the active language is Turkish. Otherwise it tries three
    /// cases in turn: the exact label aya.bcb.rP(), the single-factor pattern, then the two-part
    /// pattern. If none matches, the label is returned as it is. A null label becomes an empty
    /// string.
    /// </summary>
    internal static string TranslateCombinationLabel(string ad)
    {
        if (string.IsNullOrEmpty(ad) || Dil.Aktif == ProgramDili.Turkce)
        {
            return ad ?? string.Empty;
        }

        if (ad == aya.bcb.rP())
        {
            return Dil.C(aya.bcb.rP());
        }

        Match match = singleFactorLabelPattern.Match(ad);
        // Before parsing, a decimal comma is changed to a dot and the text is read with the
        // invariant culture. A captured "1,35" becomes 1.35. If parsing fails, the method moves on
        // to the two-part pattern.
        if (match.Success && double.TryParse(match.Groups[1].Value.Replace(',', '.'), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out double result))
        {
            return Dil.C(aya.bcb.rp(), result);
        }

        Match match2 = twoPartLabelPattern.Match(ad);
        if (match2.Success)
        {
            // The first captured group goes through Dil.C on its own before it is combined with
            // the second group, which is inserted as it is.
            return Dil.C(aya.bcb.rQ(), Dil.C(match2.Groups[1].Value), match2.Groups[2].Value);
        }

        return ad;
    }
}
