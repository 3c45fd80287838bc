/*
 * Appends report blocks for a monitoring plan, instrument alarm thresholds, anchor testing and
 * corrosion protection to the report being built by this partial class. Blocks appear in the
 * report in the order their Add calls run, so reordering the calls reorders the document. All
 * methods read the shared `this.project` sections. Force-based tables also match entries in
 * `this.outcomes` by section name. `BuildMonitoringPlanBlocks` calls
 * `BuildInstrumentThresholdBlocks` partway through. `BuildAnchorTestBlocks` calls
 * `AddProofLoadBlock` and then `BuildCorrosionProtectionBlocks` before its closing paragraph.
 */
using Iksa.Core.Domain;
using Iksa.Core.Services.ConcreteDesign;

namespace Iksa.Core.Services.Reporting;

public sealed partial class ReportBuilder
{
    /// <summary>
    /// Writes the monitoring plan as one fixed sequence of blocks. Fixed text and tables come
    /// first, then per-section tables derived from `IzlemeDuzeni` and the displacement limits, then
    /// the threshold tables, and finally list items, some of which depend on project data.
    /// </summary>
    private void BuildMonitoringPlanBlocks()
    {
        // The break block goes ahead of the heading, so the plan begins on its own break.
        AddBlock(ReportBlock.Break());
        AddHeading1(aya.bcb.TH());
        AddParagraph(aya.bcb.Th());
        AddHeading2(aya.bcb.TI());
        AddListItem(aya.bcb.Ti());
        AddListItem(aya.bcb.TJ());
        AddListItem(aya.bcb.Tj());
        AddHeading2(aya.bcb.TK());
        // A fixed three-column table with seven body rows; none of its cells depend on the
        // project.
        AddTable(Row(new[] { aya.bcb.Tk(), aya.bcb.TL(), aya.bcb.oa() }),
            new[]
            {
                Row(new[] { aya.bcb.Tl(), aya.bcb.TM(), aya.bcb.Tm() }),
                Row(new[] { aya.bcb.TN(), aya.bcb.Tn(), aya.bcb.TO() }),
                Row(new[] { aya.bcb.To(), aya.bcb.TP(), aya.bcb.Tp() }),
                Row(new[] { aya.bcb.TQ(), aya.bcb.Tq(), aya.bcb.TR() }),
                Row(new[] { aya.bcb.Tr(), aya.bcb.TS(), aya.bcb.Ts() }),
                Row(new[] { aya.bcb.TT(), aya.bcb.Tt(), aya.bcb.TU() }),
                Row(new[] { aya.bcb.Tu(), aya.bcb.TV(), aya.bcb.Tv() })
            },
            aya.bcb.al());

        AddHeading2(aya.bcb.TW());
        // Sections for which `IzlemeDuzeni.Adet` returns 0 are collected here but only used in the
        // note after the total paragraph.
        var flaggedSections = this.project.Sections.Where(s => IzlemeDuzeni.Adet(s) == 0).ToList();
        AddListItem(aya.bcb.Tw());
        AddListItem(aya.bcb.TX());
        AddListItem(aya.bcb.Tx());
        AddListItem(aya.bcb.TY());
        AddListItem(aya.bcb.Ty());
        AddFormula(aya.bcb.TZ());
        // One row per section. The height is formatted with two decimals, so 7.5 prints as "7.50".
        AddTable(Row(new[] { aya.bcb.In(), aya.bcb.Ry(), aya.bcb.NF(), aya.bcb.Tz(), aya.bcb.tA() }),
            this.project.Sections.Select(s => Row(new[] { s.Name, DisplayText.WallType(s.WallType), $"{s.Excavation.Height:F2}", IzlemeDuzeni.Adet(s).ToString(), aya.bcb.t() })),
            aya.bcb.al());
        // Sums `IzlemeDuzeni.Adet` over all sections. With no sections the total is 0 and no note
        // follows.
        int totalPoints = this.project.Sections.Sum(s => IzlemeDuzeni.Adet(s));
        AddParagraph(Dil.C(aya.bcb.ta(), new object[] { totalPoints }));
        // The note lists the zero-count section names joined by `aya.bcb.Hy()`, and is skipped
        // when every section has a nonzero count.
        if (flaggedSections.Count > 0)
        {
            AddNote(aya.bcb.tB(), string.Join(aya.bcb.Hy(), flaggedSections.Select(s => s.Name)) + aya.bcb.tb());
        }

        AddFormula(aya.bcb.tC());
        // The third column is the wall top level minus the excavation height; for example 100.00 −
        // 8.00 gives 92.00, each formatted by `KotBicimi.Yaz`.
        AddTable(Row(new[] { aya.bcb.In(), aya.bcb.tc(), aya.bcb.tD(), aya.bcb.td() }),
            this.project.Sections.Select(s => Row(new[] { s.Name, KotBicimi.Yaz(s.DuvarUstKotu), KotBicimi.Yaz(s.DuvarUstKotu - s.Excavation.Height), IzlemeDuzeni.Adet(s).ToString() })),
            aya.bcb.al());
        AddParagraph(aya.bcb.tE());
        AddParagraph(aya.bcb.te());

        AddFormula(aya.bcb.tF());
        AddParagraph(aya.bcb.tf());
        AddParagraph(aya.bcb.tG());
        AddTable(Row(new[] { aya.bcb.In(), aya.bcb.NF(), aya.bcb.tg(), aya.bcb.tH(), aya.bcb.th() }),
            this.project.Sections.Select<ShoringSection, IReadOnlyList<string>>(InclinometerRow),
            aya.bcb.al());
        // Each ratio is formatted with "0.##", so 0.5 prints "0.5", 1.0 prints "1" and 0.333
        // prints "0.33"; the separator comes from `aya.bcb.X()`.
        string ratios = string.Join(aya.bcb.X(), IzlemeDuzeni.DiziOranlari.Select(r => r.ToString("0.##")));
        // Passes the number of ratios, the joined ratio text and the constant 20.0 as format
        // arguments.
        AddParagraph(Dil.C(aya.bcb.tI(), new object[] { IzlemeDuzeni.DiziOranlari.Length, ratios, 20.0 }));
        AddNote(aya.bcb.ti(), aya.bcb.tJ());
        AddParagraph(aya.bcb.tj());

        AddHeading2(aya.bcb.tK());
        // A second fixed table: six body rows that take nothing from the project.
        AddTable(Row(new[] { aya.bcb.tk(), aya.bcb.tL(), aya.bcb.tA() }),
            new[]
            {
                Row(new[] { aya.bcb.tl(), aya.bcb.tM(), aya.bcb.tm() }),
                Row(new[] { aya.bcb.tN(), aya.bcb.tn(), aya.bcb.tO() }),
                Row(new[] { aya.bcb.to(), aya.bcb.tP(), aya.bcb.tp() }),
                Row(new[] { aya.bcb.tQ(), aya.bcb.tq(), aya.bcb.tR() }),
                Row(new[] { aya.bcb.tr(), aya.bcb.tS(), aya.bcb.ts() }),
                Row(new[] { aya.bcb.tT(), aya.bcb.tt(), aya.bcb.tU() })
            },
            aya.bcb.al());

        AddHeading2(aya.bcb.tu());
        AddMechanismFigure(SemaKimlik.OturmaProfili);
        AddParagraph(aya.bcb.tV());
        // Builds one four-band table plus one paragraph per section, each from that section's own
        // displacement limit.
        foreach (var s in this.project.Sections)
        {
            var limit = SeismicDesignFactors.CalculateDisplacementLimit(this.project, s);
            // The limit ratio times the excavation height; every printed value multiplies this by
            // 1000. For example, ratio 0.004 and height 10 give 0.04, so the bands print at 20, 30
            // and 40.
            double limitM = limit.Ratio * s.Excavation.Height;
            string format = aya.bcb.au();
            // The bands are up to 50% of the limit, 50–75%, 75–100%, and above 100%. Adjacent rows
            // share their boundary values.
            AddTable(Row(new[] { Dil.C(aya.bcb.tv(), new object[] { s.Name }), aya.bcb.NG(), aya.bcb.tW() }),
                new[]
                {
                    Row(new[] { aya.bcb.tw(), aya.bcb.tX() + (limitM * 0.5 * 1000).ToString(format), aya.bcb.tx() }),
                    Row(new[] { aya.bcb.tY(), (limitM * 0.5 * 1000).ToString(format) + aya.bcb.ty() + (limitM * 0.75 * 1000).ToString(format), aya.bcb.tZ() }),
                    Row(new[] { aya.bcb.tz(), (limitM * 0.75 * 1000).ToString(format) + aya.bcb.ty() + (limitM * 1000).ToString(format), aya.bcb.UA() }),
                    Row(new[] { aya.bcb.Ua(), aya.bcb.UB() + (limitM * 1000).ToString(format), aya.bcb.Ub() })
                },
                aya.bcb.al());
            // Repeats the full limit (×1000) together with the limit's `SystemLabel` and `Basis`.
            AddParagraph(Dil.C(aya.bcb.UC(), new object[] { limit.SystemLabel, limit.Basis, limitM * 1000 }));
        }

        // The threshold tables are placed between the displacement tables and the note that
        // follows.
        BuildInstrumentThresholdBlocks();
        AddNote(aya.bcb.Uc(), aya.bcb.UD());

        AddHeading2(aya.bcb.Ud());
        AddFormula(aya.bcb.UE());
        // Only this list item carries a project value: `AnalysisOptions.ExcavationBelowSupport`.
        AddListItem(Dil.C(aya.bcb.Ue(), new object[] { this.project.AnalysisOptions.ExcavationBelowSupport }));
        AddListItem(aya.bcb.UF());
        AddListItem(aya.bcb.Uf());
        AddListItem(aya.bcb.UG());
        AddFormula(aya.bcb.Ug());
        AddListItem(aya.bcb.UH());
        AddListItem(aya.bcb.Uh());
        AddListItem(aya.bcb.UI());
        AddFormula(aya.bcb.Ui());
        // These items appear only when the dossier lists at least one building.
        if (this.project.Dossier.Buildings.Count > 0)
        {
            AddListItem(aya.bcb.UJ());
            AddListItem(aya.bcb.Uj());
        }
        // These items appear only when the dossier lists at least one utility.
        if (this.project.Dossier.Utilities.Count > 0)
        {
            AddListItem(aya.bcb.UK());
            AddListItem(aya.bcb.Uk());
        }
        AddFormula(aya.bcb.UL());
        AddListItem(aya.bcb.Ul());
        AddListItem(aya.bcb.UM());
        AddListItem(aya.bcb.Um());
    }

    /// <summary>
    /// Adds up to three optional tables: strut load thresholds, anchor load bands and piezometer
    /// levels. Each table is skipped when no section qualifies for it.
    /// </summary>
    private void BuildInstrumentThresholdBlocks()
    {
        // A single settings load supplies every percentage and rise used in all three tables.
        var settings = GlobalSettings.Load();
        // Selection relies on the text of the `WallType` value containing "ZS" or "MODERN",
        // ignoring case. Renaming those values changes which sections get strut rows.
        var withBraces = this.project.Sections.Where(s => s.WallType.ToString().Contains("ZS", StringComparison.OrdinalIgnoreCase) || s.WallType.ToString().Contains("MODERN", StringComparison.OrdinalIgnoreCase)).ToList();

        if (withBraces.Count > 0)
        {
            AddFormula(aya.bcb.UN());
            var strutRows = new List<IReadOnlyList<string>>();
            foreach (var s in withBraces)
            {
                // Takes the first outcome whose section name matches. If none matches,
                // `strutResult` is null and is passed on as such.
                var outcome = this.outcomes.FirstOrDefault(x => x.Section.Name == s.Name);
                var strutResult = outcome?.Result;
                // The safety factor handed to the engine comes from `settings.KaliciIle`, using
                // the configured strut factor and the wall's `PermanentShoring` flag.
                var res = Iksa.Core.Services.ConcreteDesign.StrutBucklingEngine.Calculate(this.project, s, settings.KaliciIle(settings.StrutBucklingSafetyFactor, s.Wall.PermanentShoring), strutResult);
                foreach (var r in res.Rows)
                {
                    // Thresholds are percentages of the design load; for example, q = 400 with a
                    // yellow percentage of 80 gives 320.
                    double q = r.DesignLoadKn;
                    strutRows.Add(Row(new[]
                    {
                        s.Name,
                        $"{aya.bcb.Un()}{r.StrutNumber}",
                        r.DepthM.ToString(aya.bcb.K()),
                        q.ToString(aya.bcb.au()),
                        (q * settings.YukHucresiSariYuzde / 100.0).ToString(aya.bcb.au()),
                        (q * settings.YukHucresiKirmiziYuzde / 100.0).ToString(aya.bcb.au())
                    }));
                }
            }
            AddTable(Row(new[] { aya.bcb.In(), aya.bcb.UO(), aya.bcb.ob(), aya.bcb.Uo(), Dil.C(aya.bcb.UP(), new object[] { settings.YukHucresiSariYuzde }), Dil.C(aya.bcb.Up(), new object[] { settings.YukHucresiKirmiziYuzde }) }),
                strutRows,
                aya.bcb.UQ());
            AddParagraph(aya.bcb.Uq());
            AddNote(aya.bcb.UR(), aya.bcb.Ur());
        }

        // Ankraj Test Yüke Dayanımı Tablosu
        var anchoredSections = this.project.Sections.Where(s => s.Anchors.Any(a => !a.Passive)).ToList();
        // Only sections with at least one non-passive anchor qualify. Within each, only the active
        // anchors are listed, shallowest first.
        if (anchoredSections.Count > 0)
        {
            AddFormula(aya.bcb.US());
            var testRows = new List<IReadOnlyList<string>>();
            foreach (var s in anchoredSections)
            {
                foreach (var a in s.Anchors.Where(x => !x.Passive).OrderBy(x => x.Depth))
                {
                    double tF = a.PrestressForce;
                    var p1 = settings.AnkrajYukSapmaSariYuzde / 100.0;
                    var p2 = settings.AnkrajYukSapmaKirmiziYuzde / 100.0;

                    // Each band is the prestress force ± the percentage; for example, 500 with 10%
                    // gives 450 to 550.
                    string overYellow = $"{(tF * (1.0 - p1)).ToString(aya.bcb.au())}{aya.bcb.ty()}{(tF * (1.0 + p1)).ToString(aya.bcb.au())}";
                    string overRed = $"{(tF * (1.0 - p2)).ToString(aya.bcb.au())}{aya.bcb.ty()}{(tF * (1.0 + p2)).ToString(aya.bcb.au())}";

                    testRows.Add(Row(new[] { s.Name, $"{aya.bcb.Us()}{a.Number}", tF.ToString(aya.bcb.au()), overYellow, overRed }));
                }
            }
            AddTable(Row(new[] { aya.bcb.In(), aya.bcb.UO(), aya.bcb.UT(), Dil.C(aya.bcb.Ut(), new object[] { settings.AnkrajYukSapmaSariYuzde }), Dil.C(aya.bcb.UU(), new object[] { settings.AnkrajYukSapmaKirmiziYuzde }) }),
                testRows,
                aya.bcb.Uu());
            AddParagraph(aya.bcb.UV());
        }

        // Requires a ground slope above 0.1 as well as the same wall-type text test used for
        // struts.
        var withSlopeStab = this.project.Sections.Where(s => s.Excavation.GroundSlope > 0.1 && (s.WallType.ToString().Contains("ZS", StringComparison.OrdinalIgnoreCase) || s.WallType.ToString().Contains("MODERN", StringComparison.OrdinalIgnoreCase))).ToList();
        if (withSlopeStab.Count > 0)
        {
            AddFormula(aya.bcb.Uv());
            var piezoRows = new List<IReadOnlyList<string>>();
            // The counter is not reset per section, so labels run consecutively across the whole
            // table.
            int pi = 1;
            foreach (var s in withSlopeStab)
            {
                // The level is the wall top level minus the back water depth; for example, 100 − 3
                // = 97. The yellow and red rows add the configured rises to it.
                double wt = s.DuvarUstKotu - s.Excavation.BackWaterDepth;
                piezoRows.Add(Row(new[] { s.Name, $"{aya.bcb.UW()}{pi++}", KotBicimi.Yaz(wt), KotBicimi.Yaz(wt + settings.PiyezometreSariYukselmeM), KotBicimi.Yaz(wt + settings.PiyezometreKirmiziYukselmeM) }));
            }
            AddTable(Row(new[] { aya.bcb.In(), aya.bcb.TT(), aya.bcb.Uw(), Dil.C(aya.bcb.UX(), new object[] { settings.PiyezometreSariYukselmeM }), Dil.C(aya.bcb.Ux(), new object[] { settings.PiyezometreKirmiziYukselmeM }) }),
                piezoRows,
                aya.bcb.UY());
            AddParagraph(aya.bcb.Uy());
        }
    }

    /// <summary>
    /// Writes the anchor test section. Nothing is added, not even the heading, when no section has
    /// an active anchor.
    /// </summary>
    private void BuildAnchorTestBlocks()
    {
        var anchoredPrestressSections = this.project.Sections.Where(s => s.Anchors.Any(a => !a.Passive)).ToList();
        if (anchoredPrestressSections.Count == 0) return;

        var settings = GlobalSettings.Load();
        AddHeading1(aya.bcb.UZ());
        // A factor above zero selects the paragraph variant that cites it. At zero or below, the
        // proof column stays blank for every anchor.
        double proofFactor = AnkrajDeneyProgrami.IspatYukuCarpani(settings.AnkrajDeneyTuruSecimi);
        // The upper-limit percentage is also passed as a multiplier, so 10 becomes 1.1.
        AddParagraph(proofFactor > 0
            ? Dil.C(aya.bcb.uA(), new object[] { proofFactor, settings.AnkrajDeneyYukuUstSiniriYuzde, 1.0 + settings.AnkrajDeneyYukuUstSiniriYuzde / 100.0, settings.AnkrajDeneyEnAzOranYuzde, settings.AnkrajDeneyEnAzAdet })
            : Dil.C(aya.bcb.Uz(), new object[] { settings.AnkrajDeneyYukuUstSiniriYuzde, 1.0 + settings.AnkrajDeneyYukuUstSiniriYuzde / 100.0, settings.AnkrajDeneyEnAzOranYuzde, settings.AnkrajDeneyEnAzAdet }));

        var heightRows = new List<IReadOnlyList<string>>();
        int totalAnchors = 0;
        int totalTests = 0;
        foreach (var s in anchoredPrestressSections)
        {
            int secAnchors = 0;
            // Counts only the active anchors of the section, since passive anchors are not
            // tested.
            foreach (var a in s.Anchors.Where(x => !x.Passive).OrderBy(x => x.Depth))
            {
                // The section total sums `AnkrajYerlesimi.Adet` for each active anchor; this total
                // feeds `settings.AnkrajDeneyAdedi`.
                int layer = AnkrajYerlesimi.Adet(this.project, s, a, null);
                secAnchors += layer;
            }
            int secTests = settings.AnkrajDeneyAdedi(secAnchors);
            totalAnchors += secAnchors;
            totalTests += secTests;

            // Forces exist only when an outcome matches the section name. Otherwise `supF` is null
            // and `AnkrajTasarimYuku` receives null.
            var stagesForForces = this.outcomes.FirstOrDefault(x => x.Section.Name == s.Name)?.Result;
            DestekKuvvetiSonucu? supF = stagesForForces != null ? DestekKuvvetleri.Hesapla(this.project, s, stagesForForces) : null;

            // This loop, unlike the counting loop, includes passive anchors. Their rows put
            // `aya.bcb.t()` in all load columns.
            foreach (var a in s.Anchors.OrderBy(x => x.Depth))
            {
                int layer = AnkrajYerlesimi.Adet(this.project, s, a, null);
                double prestDesign = DestekKuvvetleri.AnkrajTasarimYuku(a, supF).Item1;

                heightRows.Add(Row(new[]
                {
                    s.Name,
                    a.Number.ToString(),
                    Iksa.Core.Domain.KotBicimi.Yaz(s.DuvarUstKotu - a.Depth),
                    layer.ToString(),
                    a.Passive ? aya.bcb.t() : a.PrestressForce.ToString(aya.bcb.au()),
                    a.Passive ? aya.bcb.t() : prestDesign.ToString(aya.bcb.au()),
                    a.Passive || proofFactor <= 0 ? aya.bcb.t() : (proofFactor * prestDesign).ToString(aya.bcb.au()),
                    a.Passive ? aya.bcb.t() : settings.AnkrajDeneyYuku(a.PrestressForce).ToString(aya.bcb.au())
                }));
            }
            // A summary row follows each section's anchor rows and carries the section's anchor
            // and test counts.
            heightRows.Add(Row(new[] { s.Name, aya.bcb.t(), aya.bcb.t(), secAnchors.ToString(), aya.bcb.ua(), aya.bcb.t(), Dil.C(aya.bcb.uB(), new object[] { secTests }), aya.bcb.t() }));
        }
        AddTable(Row(new[] { aya.bcb.In(), aya.bcb.ri(), aya.bcb.ub(), aya.bcb.uC(), aya.bcb.UT(), aya.bcb.uc(), aya.bcb.uD(), aya.bcb.ud() }),
            heightRows,
            aya.bcb.uE());
        AddParagraph(Dil.C(aya.bcb.ue(), new object[] { totalAnchors, totalTests }));
        // The proof-load block, the corrosion blocks and the closing paragraph follow the table in
        // this order.
        AddProofLoadBlock();
        BuildCorrosionProtectionBlocks();
        AddParagraph(aya.bcb.uF());
    }

    /// <summary>
    /// Adds the corrosion section only when `KorozyonKorumaEngine.Hesapla` returns at least one
    /// row; its heading is skipped too.
    /// </summary>
    private void BuildCorrosionProtectionBlocks()
    {
        var corrosion = Iksa.Core.Services.ConcreteDesign.KorozyonKorumaEngine.Hesapla(this.project);
        if (corrosion.Satirlar.Count == 0) return;

        AddHeading2(aya.bcb.uf());
        // Settings are loaded again here. Only `OrtamAgresifligi.Agresif` selects the first text;
        // any other value selects the second.
        string environment = GlobalSettings.Load().OrtamAgresifligiSecimi == Iksa.Core.Services.ConcreteDesign.OrtamAgresifligi.Agresif ? aya.bcb.ug() : aya.bcb.uG();
        AddParagraph(Dil.C(aya.bcb.uH(), new object[] { environment }));
        // One row per engine row; the suitable systems are joined with ", ".
        AddTable(Row(new[] { aya.bcb.In(), aya.bcb.y(), aya.bcb.rJ(), aya.bcb.Tk(), aya.bcb.uh(), aya.bcb.uI() }),
            corrosion.Satirlar.Select(r => Row(new[] { r.CepheAdi, r.AnkrajNo.ToString(), r.GerekenSistemAdedi.ToString(), r.Agresiflik.ToString(), r.Duzey.ToString(), string.Join(", ", r.UygunSistemler) })).ToList(),
            aya.bcb.ui());
        // Each engine note becomes its own note block under the same label.
        foreach (var note in corrosion.Notlar)
        {
            AddNote(aya.bcb.uJ(), note);
        }
    }
}
