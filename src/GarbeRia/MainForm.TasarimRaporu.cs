/*
 * Builds a ReportBuilder document from the form's current inputs, the Layers list and the result
 * collections, with most sections switched on or off by an ExportFlags selection. BuildReport
 * validates input first and throws if it fails. It then writes the title block, a table of which
 * flags are on, and the summary, project, appendix and coordinate sections. After that comes one
 * block per group in groupsByName, ordered by Code, followed by the detail, print-sheet and
 * closing numbered sections. Each chart is rendered to a bitmap, encoded to PNG, added to the
 * report and disposed inside a using scope. The optional progress callback fires at fixed
 * percentages, and bolumNo keeps section numbers contiguous by advancing only when a numbered
 * section is written.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Dialogs;
using Estimating;
using QuadeLin.Ortak;

namespace GarbeRia;

partial class MainForm
    {
          /// <summary>
          /// Returns the filled builder without saving it. Both parameters are optional: a null
          /// selection means every section, and a null progress means no progress reports are made.
          /// </summary>
          private ReportBuilder BuildReport(
              ExportFlags? selection = null,
              Action<int, string>? progress = null)
           {
              // A null selection is replaced here by the flags from ExportFlags.CreateAllEnabled,
              // so every later selection.Include check reads a non-null object.
              selection ??= ExportFlags.CreateAllEnabled();

               // On failure nothing is added to the report. The exception message is a fixed
               // prefix followed by at most the first five entries of eksik, joined by a separator
               // message; with eight missing items, the last three are left out of the message.
               if (!ValidateInput(out var bilgi, out var nokta, out var eksik))
                   throw new InvalidOperationException(Resources.Messages.aSp() + string.Join(Resources.Messages.BDE(), eksik.Take(5)));

               // The first progress report is made only after validation passes, so a caller that
               // sees 10 knows the input was accepted.
               progress?.Invoke(10, Resources.Messages.XG());

               // bismik is true when at least one group value in groupsByName satisfies the
               // NameStartsWithPrefixAlt predicate. It selects between paired messages and tables
               // throughout the summary section, so it is computed once here.
               bool bismik = groupsByName.Values.Any(DelegateCache.Instance.NameStartsWithPrefixAlt);
               // Reads the last entry of Layers by index, so Layers must hold at least one layer
               // by this point.
               var son = Layers[Layers.Count - 1];
               // The bottom depth of the last layer is shown later as a depth row in the settings
               // table.
               double sonZ = son.GetBottomDepth();
               // All later steps append to this one builder in call order, so the sequence of Add
               // calls below is the order of the finished report.
               var rapor = new ReportBuilder();

               // Only the title passes through Lang.Translate; the other fixed texts are added as
               // the message accessors return them.
               rapor.SetTitle(Lang.Translate(Resources.Messages.wI()));
               rapor.AddHeader(Resources.Messages.BfD());
               rapor.AddNote(Resources.Messages.ajj());
               // The footnote stamps the local time of the build, formatted with a format string
               // taken from the messages.
               rapor.AddFootnote(Resources.Messages.BHd() + DateTime.Now.ToString(Resources.Messages.BHE()));
               // The paragraph's suffix is one of two messages, chosen by bismik, appended to a
               // common prefix.
               rapor.AddParagraph(Resources.Messages.BwO() + (bismik ? Resources.Messages.Bwo() : Resources.Messages.tN()), false);
               rapor.AddParagraph(Resources.Messages.pp(), false);
               rapor.AddWarning(Resources.Messages.aiM());
               rapor.AddParagraph(Resources.Messages.oi(), false);

               // This table has one row per export flag, eleven in all. Each row pairs a label
               // with one of two messages depending on whether that flag is on, and the widths
               // 7000 and 2300 are passed for its two columns.
               rapor.AddTable(new[] { Resources.Messages.avr(), Resources.Messages.Cj() },
                   new List<IReadOnlyList<string>>
                   {
                       new[] { Resources.Messages.aIO(), selection.IncludeSummary ? Resources.Messages.qe() : Resources.Messages.YF() },
                       new[] { Resources.Messages.aJC(), selection.IncludeProject ? Resources.Messages.qe() : Resources.Messages.YF() },
                       new[] { Resources.Messages.aau(), selection.IncludeCoordinates ? Resources.Messages.qe() : Resources.Messages.YF() },
                       new[] { Resources.Messages.yO(), selection.IncludeNotes ? Resources.Messages.qe() : Resources.Messages.YF() },
                       new[] { Resources.Messages.aHT(), selection.IncludeLoads ? Resources.Messages.qe() : Resources.Messages.YF() },
                       new[] { Resources.Messages.anJ(), selection.IncludeDetails ? Resources.Messages.qe() : Resources.Messages.YF() },
                       new[] { Resources.Messages.yN(), selection.IncludeAppendix ? Resources.Messages.qe() : Resources.Messages.YF() },
                       new[] { Resources.Messages.aEb(), selection.IncludeComments ? Resources.Messages.qe() : Resources.Messages.YF() },
                       new[] { Resources.Messages.NI(), selection.IncludeHeaders ? Resources.Messages.qe() : Resources.Messages.YF() },
                       new[] { Resources.Messages.Qc(), selection.IncludeFooters ? Resources.Messages.qe() : Resources.Messages.YF() },
                       new[] { Resources.Messages.sR(), selection.IncludeFormulas ? Resources.Messages.qe() : Resources.Messages.YF() }
                   },
                   new[] { 7000, 2300 });

               // Everything up to the matching brace is written only when the summary flag is on,
               // including all charts and tables derived from bilgi, Layers and PointGrid.
               if (selection.IncludeSummary)
                {
                    rapor.AddWarning(Resources.Messages.KN());
                    // Settings rows are collected in a list first so that rows which depend on
                    // other checkboxes can be appended below before the table is emitted.
                    var ayarlar = new List<IReadOnlyList<string>>
                        {
                            new[] { Resources.Messages.nI(), bismik ? Resources.Messages.BJM() : Resources.Messages.tM() },
                            new[] { Resources.Messages.avl(), bismik ? Resources.Messages.arS() : Resources.Messages.uR() },
                            new[] { Resources.Messages.aOH(), sonZ.ToString(Resources.Messages.es(), ReportCulture()) + Resources.Messages.BCP() },
                            new[] { Resources.Messages.NV(), bilgi.Count.ToString(ReportCulture()) },
                            new[] { Resources.Messages.yU(), Layers.Count.ToString(ReportCulture()) },
                            new[] { Resources.Messages.adN(), ((double)PrintScaleInput.Value).ToString(Resources.Messages.cK(), ReportCulture()) + Resources.Messages.BEQ() },
                            new[] { Resources.Messages.aqx(), AutoDepthCheck.Checked ? Resources.Messages.aRb() : ((double)thresholdInput.Value).ToString(Resources.Messages.cI(), ReportCulture()) + Resources.Messages.BCP() },
                            new[] { Resources.Messages.BrE(), ((double)CurveSmoothingBox.Value).ToString(Resources.Messages.cK(), ReportCulture()) + Resources.Messages.ED() },
                            new[] { Resources.Messages.Pn(), ((double)IterationLimitBox.Value).ToString(Resources.Messages.cI(), ReportCulture()) + Resources.Messages.BwP() },
                            new[] { Resources.Messages.Bwp(), ((double)DampingOffsetBox.Value).ToString(Resources.Messages.cI(), ReportCulture()) + Resources.Messages.BDm() },
                            new[] { Resources.Messages.BwQ(), ManualRadio.Checked ? Resources.Messages.Bwq() : Resources.Messages.BLF() },
                            new[] { Resources.Messages.ZV(), ManualRadio.Checked ? Resources.Messages.aIE() : ((double)BedrockDepthBox.Value).ToString(Resources.Messages.es(), ReportCulture()) + Resources.Messages.BCP() }
                        };

                   // Three extra rows are added only when PrintSheetShowCheck is checked, so the
                   // settings table has twelve rows when it is clear and up to sixteen otherwise.
                   if (PrintSheetShowCheck.Checked)
                   {
                       ayarlar.Add(new[] { Resources.Messages.aBO(), Resources.Messages.MT() });
                       // Start and offset are joined into one cell with a separator message
                       // between them and a unit suffix after the second value.
                       ayarlar.Add(new[] { Resources.Messages.aBI(), ((double)PrintSheetStartInput.Value).ToString(Resources.Messages.Cw()) + Resources.Messages.Es() + ((double)PrintSheetOffsetInput.Value).ToString(Resources.Messages.Cw()) + Resources.Messages.BCP() });
                       ayarlar.Add(new[] { Resources.Messages.aBR(), ((double)PrintSheetIndexInput.Value).ToString(Resources.Messages.Cw(), ReportCulture()) + Resources.Messages.BCP() });
                   }

                    // The mode row exists only in the bismik case and is appended last, after the
                    // print-sheet rows.
                    if (bismik)
                    {
                        // This is a three-way choice: ModeEnabledCheck unchecked gives one
                        // message, index 1 in ModeCombo gives a second, and any other index gives
                        // the third.
                        string gauss = !ModeEnabledCheck.Checked ? Resources.Messages.zW() : ModeCombo.SelectedIndex == 1 ? Resources.Messages.oe() : Resources.Messages.oa();
                        ayarlar.Add(new[] { Resources.Messages.BJt(), gauss });
                    }

                    // The settings table is emitted only now, after every conditional row has been
                    // appended.
                    rapor.AddTable(new[] { Resources.Messages.aHY(), Resources.Messages.rl() }, ayarlar, new[] { 3700, 5600 });

                    // The two branches add different parameter tables under the same two column
                    // headers, and the bismik branch also adds a footnote.
                    if (bismik)
                    {
                        // First cannot fail here, because bismik was computed with Any over the
                        // same groupsByName.Values and is true only when that collection has at
                        // least one element.
                        var dt = groupsByName.Values.First();
                        rapor.AddInfo(Resources.Messages.aFu());
                        // Every value comes from a form control, a fixed message or the first
                        // group's Acceleration and Mode. A combo box with no selected item shows a
                        // fallback message instead of an empty cell.
                        rapor.AddTable(new[] { Resources.Messages.Oh(), Resources.Messages.rl() }, new List<IReadOnlyList<string>>
                        {
                            new[] { Resources.Messages.BLo(), Resources.Messages.BJm() },
                            new[] { Resources.Messages.ZC(), Resources.Messages.BwR() },
                            new[] { Resources.Messages.arX(), Resources.Messages.Bwr() },
                            new[] { Resources.Messages.BLp(), PrimaryModeCombo.SelectedItem?.ToString() ?? Resources.Messages.ah() },
                            new[] { Resources.Messages.BwS(), ((double)LimitInput.Value).ToString(Resources.Messages.gd(), ReportCulture()) + Resources.Messages.BDm() },
                            new[] { Resources.Messages.Bws(), PrintFlagCombo.SelectedItem?.ToString() ?? Resources.Messages.ah() },
                            new[] { Resources.Messages.uC(), OverrideCheck.Checked ? Resources.Messages.aGV() : Resources.Messages.BwT() + ((double)OverrideValueInput.Value).ToString(Resources.Messages.aO()) + Resources.Messages.Bcl() },
                            new[] { Resources.Messages.Bwt(), Resources.Messages.BwU() },
                            new[] { Resources.Messages.Bwu(), Resources.Messages.BLO() },
                            new[] { Resources.Messages.BwV(), 24.ToString(ReportCulture()) },
                            new[] { Resources.Messages.aea(), (2e-5).ToString(Resources.Messages.Bwv(), ReportCulture()) },
                            new[] { Resources.Messages.XU(), NumberFormatting.FormatNumber(dt.Acceleration, ReportCulture(), 4) + Resources.Messages.Bcl() },
                            new[] { Resources.Messages.acZ(), dt.Mode.ToString(ReportCulture()) },
                            new[] { Resources.Messages.BwW(), Resources.Messages.UZ() }
                        }, new[] { 4000, 5300 });
                        // The footnote follows the table it annotates; it is added only on this
                        // branch.
                        rapor.AddFootnote(Resources.Messages.Bbv());
                    }
                    else
                    {
                        // The non-bismik table reads MinLayerSplitBox as an integer but
                        // DampingRatioBox and PrintPaddingInput as doubles, each formatted with
                        // ReportCulture.
                        rapor.AddInfo(Resources.Messages.tW());
                        rapor.AddTable(new[] { Resources.Messages.Oh(), Resources.Messages.rl() }, new List<IReadOnlyList<string>>
                        {
                            new[] { Resources.Messages.aDA(), ((int)MinLayerSplitBox.Value).ToString(ReportCulture()) },
                            new[] { Resources.Messages.BLK(), ((double)DampingRatioBox.Value).ToString(Resources.Messages.cI(), ReportCulture()) },
                            new[] { Resources.Messages.aqi(), ((double)PrintPaddingInput.Value).ToString(Resources.Messages.cI(), ReportCulture()) + Resources.Messages.BDm() },
                            new[] { Resources.Messages.Bww(), Resources.Messages.uW() }
                        }, new[] { 4000, 5300 });
                    }

                   // The decimal control value is converted to double once and then formatted with
                   // its own format string inside the table below.
                   double hz = (double)FilterFrequencyBox.Value;
                   rapor.AddTable(new[] { Resources.Messages.Oh(), Resources.Messages.rl() },
                       new List<IReadOnlyList<string>>
                       {
                           new[] { Resources.Messages.j(), OrtakYonetmelik.RaporDegeri(defaultTitle, false) },
                           new[] { Resources.Messages.avw(), Resources.Messages.eZ() + hz.ToString(Resources.Messages.cD(), ReportCulture()) },
                           new[] { Resources.Messages.aMX(), Resources.Messages.xE() },
                           new[] { Resources.Messages.qh(), Resources.Messages.BwX() },
                           new[] { Resources.Messages.aLP(), Resources.Messages.aHL() }
                       },
                       new[] { 4000, 5300 });
                   // This warning heading separates the settings tables from the per-entry tables
                   // built from bilgi.
                   rapor.AddWarning(Resources.Messages.kC());

                   // Each bilgi entry becomes one row through DescribeSummaryA, so this table has
                   // exactly bilgi.Count rows and its eight headers must match the width of those
                   // rows.
                   var fayTablo = bilgi.Select(DelegateCache.Instance.DescribeSummaryA).ToList();
                   rapor.AddTable(new[] { Resources.Messages.Yg(), Resources.Messages.amP(), Resources.Messages.arg(), Resources.Messages.Brp(),
                       Resources.Messages.BKQ(), Resources.Messages.Bwx(), Resources.Messages.BwY(), Resources.Messages.Bwy() }, fayTablo, null);

                   // The second projection of bilgi uses DescribeSummaryB and keeps the same order
                   // as the first, giving one row per entry in both tables.
                   var boruTablo = bilgi.Select(DelegateCache.Instance.DescribeSummaryB).ToList();
                   rapor.AddInfo(Resources.Messages.qz());
                   rapor.AddTable(new[] { Resources.Messages.Yg(), Resources.Messages.aZO(), Resources.Messages.ash(), Resources.Messages.BwZ(), Resources.Messages.Bwz(),
                       Resources.Messages.BTe(), Resources.Messages.BXA(), Resources.Messages.CG() }, boruTablo, null);

                   // Only entries that pass SummaryHasPrefix are described here, so this list can
                   // be empty even when bilgi is not.
                   var kanalSuyu = bilgi.Where(DelegateCache.Instance.SummaryHasPrefix).Select(DelegateCache.Instance.DescribeSummaryC).ToList();
                   // The heading and table are skipped entirely when no entry passed the filter,
                   // rather than writing an empty table.
                   if (kanalSuyu.Count > 0)
                   {
                       rapor.AddInfo(Resources.Messages.qp());
                       rapor.AddTable(new[] { Resources.Messages.Yg(), Resources.Messages.amP(), Resources.Messages.BJx(), Resources.Messages.BrL(),
                           Resources.Messages.BKk(), Resources.Messages.ax(), Resources.Messages.BEX() }, kanalSuyu, null);
                    }

                    // The design-method block needs both bismik and ModeEnabledCheck, which are
                    // the same two conditions that produced the mode row in the settings table.
                    if (bismik && ModeEnabledCheck.Checked)
                    {
                        // tdv mirrors the index-1 test used for the mode row, so the heading and
                        // paragraph below match what that row shows.
                        bool tdv = ModeCombo.SelectedIndex == 1;
                        rapor.AddInfo(tdv ? Resources.Messages.VK() : Resources.Messages.VI());
                        rapor.AddParagraph(tdv ? Resources.Messages.oh() : Resources.Messages.Bbw(), false);
                        rapor.AddFootnote(Resources.Messages.Bbx());
                        rapor.AddInfo(Resources.Messages.VW());
                        rapor.AddFootnote(Resources.Messages.KK());
                        rapor.AddFootnote(Resources.Messages.kA());
                        rapor.AddFootnote(Resources.Messages.kQ());
                        // When ConfidenceInput is null, the footnote uses 0.95 instead of a
                        // control value; the number sits between two fixed message parts.
                        rapor.AddFootnote(Resources.Messages.BXa() + (ConfidenceInput != null ? (double)ConfidenceInput.Value : 0.95).ToString(Resources.Messages.cI(), ReportCulture()) + Resources.Messages.BXB());
                        rapor.AddFootnote(Resources.Messages.lE());
                        rapor.AddFootnote(Resources.Messages.Bby());
                        // The rows come from ReadInputRecords rather than bilgi, so this table's
                        // length follows that method's records, and the thirteen headers must
                        // match DescribeReading's output.
                        var tasarimTablo = ReadInputRecords().Select(DelegateCache.Instance.DescribeReading).ToList();
                        rapor.AddTable(new[] { Resources.Messages.Yg(), Resources.Messages.amP(), Resources.Messages.aSk(), Resources.Messages.BXb(), Resources.Messages.BJx(),
                            Resources.Messages.Blc(), Resources.Messages.Sx(), Resources.Messages.BJz(), Resources.Messages.BXC(), Resources.Messages.BjB(),
                            Resources.Messages.BfM(), Resources.Messages.Bjc(), Resources.Messages.BXc() }, tasarimTablo, null);
                    }

                    rapor.AddInfo(Resources.Messages.aPQ());
                    // Each grid row is copied as its first three cells. A null cell value becomes
                    // an empty string, so a partly filled row still yields three entries.
                    var fotoTablo = PointGrid.Rows.Cast<DataGridViewRow>().Select(r => (IReadOnlyList<string>)new[]
                    {
                        r.Cells[0].Value?.ToString() ?? "",
                        r.Cells[1].Value?.ToString() ?? "",
                        r.Cells[2].Value?.ToString() ?? ""
                    }).ToList();
                    rapor.AddTable(new[] { Resources.Messages.rf(), Resources.Messages.BKK() }, fotoTablo, new[] { 3500, 3500 });

                    // A page break comes before each full-width chart so that every image starts
                    // on its own page.
                    rapor.AddPageBreak();
                    // RenderSummaryChart is called with panel pairs (0, 1) here and (2, 3) below.
                    // The bitmap is disposed as soon as its PNG bytes and size have been passed to
                    // AddImage.
                    using (var georef = RenderSummaryChart(0, 1))
                        rapor.AddImage(EncodeBitmapToPng(georef), georef.Width, georef.Height, 6.65, Resources.Messages.ayF());
                    rapor.AddPageBreak();
                    using (var muayene = RenderSummaryChart(2, 3))
                        rapor.AddImage(EncodeBitmapToPng(muayene), muayene.Width, muayene.Height, 6.65, Resources.Messages.ayG());

                    // This block is nested in the summary section, so the result rows appear only
                    // when the summary flag is on and ModeEnabledCheck is checked.
                    if (ModeEnabledCheck != null && ModeEnabledCheck.Checked)
                    {
                        // BuildResultRows is called once, and its list gps is reused for the table
                        // and for every panel page below.
                        var gps = BuildResultRows();
                        // With no rows, the heading, table and all sample pages are skipped.
                        if (gps.Count > 0)
                        {
                            rapor.AddInfo(Resources.Messages.VF());
                            // IsStandardMode picks the middle part of the footnote between two
                            // fixed outer parts.
                            rapor.AddFootnote(Resources.Messages.BXD() + (IsStandardMode() ? Resources.Messages.BXE() : Resources.Messages.BXd()) + Resources.Messages.BXe());

                            // One row per gps entry is produced by DescribeBlockRecord; the
                            // seventeen headers below must line up with those rows.
                            var gpsRows = gps.Select(DelegateCache.Instance.DescribeBlockRecord).ToList();

                            rapor.AddTable(new[] { Resources.Messages.mC(), Resources.Messages.NP(), Resources.Messages.BXF(), Resources.Messages.BKr(),
                                Resources.Messages.Bsy(), Resources.Messages.BsZ(), Resources.Messages.Bsz(), Resources.Messages.BTA(),
                                Resources.Messages.BJz(), Resources.Messages.Blc(), Resources.Messages.BjB(), Resources.Messages.BfM(),
                                Resources.Messages.Bjc(), Resources.Messages.Bkb(), Resources.Messages.Bru(), Resources.Messages.BTc(),
                                Resources.Messages.Cj() }, gpsRows, null);

                            // The captions are stored in pairs, one for each panel drawn on a
                            // page, so the array length must stay even for the loop below.
                            string[] gpsSablon = { Resources.Messages.vP(), Resources.Messages.vZ(), Resources.Messages.vU(), Resources.Messages.vS(), Resources.Messages.vW(), Resources.Messages.vY(), Resources.Messages.vQ(), Resources.Messages.vR(), Resources.Messages.vN(), Resources.Messages.vM(), Resources.Messages.vV(), Resources.Messages.vX(), Resources.Messages.vT(), Resources.Messages.vO() };

                            // The step is two, so the fourteen captions give seven pages, with
                            // panel pairs (0,1), (2,3) up to (12,13). gpsSablon[r + 1] stays in
                            // range only because the length is even.
                            for (int r = 0; r < gpsSablon.Length; r += 2)
                            {
                                rapor.AddPageBreak();
                                // Each page's caption joins the two panel captions with a
                                // separator message.
                                using (var sablon = RenderSamplePanels(gps, r, r + 1))
                                    rapor.AddImage(EncodeBitmapToPng(sablon), sablon.Width, sablon.Height, 6.65,
                                        gpsSablon[r] + Resources.Messages.Dj() + gpsSablon[r + 1]);
                            }
                        }
                    }
                }

               // The heading is written once when either of the two sections that follow it is on.
               if (selection.IncludeSummary || selection.IncludeProject)
                   rapor.AddWarning(Resources.Messages.kU());

               if (selection.IncludeSummary)
               {
                   // The introductory paragraph depends on IsStandardMode, and the two tables
                   // below describe every layer in Layers order.
                   rapor.AddParagraph(IsStandardMode() ? (Resources.Messages.BXG()) : (Resources.Messages.BXf()), false);

                   // DescribeLayerRow gives one row per layer, so both layer tables here have
                   // Layers.Count rows.
                   var marshTablo = Layers.Select(DelegateCache.Instance.DescribeLayerRow).ToList();
                   rapor.AddTable(new[] { Resources.Messages.mC(), Resources.Messages.arg(), Resources.Messages.Brp(), Resources.Messages.BKQ(), Resources.Messages.BXg(),
                       Resources.Messages.BKr(), Resources.Messages.BKs(), Resources.Messages.Bkj() }, marshTablo, null);

                   // FormatSummaryRow is a method of this form, not of DelegateCache, and produces
                   // the ten-column soil table.
                   var marshZeminTablo = Layers.Select(FormatSummaryRow).ToList();
                   rapor.AddInfo(Resources.Messages.mn());
                   rapor.AddTable(new[] { Resources.Messages.mC(), Resources.Messages.BKt(), Resources.Messages.BKu(), Resources.Messages.BKk(), Resources.Messages.Bkb(),
                       Resources.Messages.BTc(), Resources.Messages.BXH(), Resources.Messages.BXh(), Resources.Messages.Brw(), Resources.Messages.BrX() }, marshZeminTablo, null);
                }

                if (selection.IncludeProject)
                {
                    // The project section adds two more per-layer tables, from DescribeLayerDetail
                    // and from the form's own FormatDetailRow.
                    var sizTablo = Layers.Select(DelegateCache.Instance.DescribeLayerDetail).ToList();
                    rapor.AddInfo(Resources.Messages.rr());
                    rapor.AddTable(new[] { Resources.Messages.mC(), Resources.Messages.CG(), Resources.Messages.alM(), Resources.Messages.BKX(),
                        Resources.Messages.BfM(), Resources.Messages.Bru(), Resources.Messages.BXI() }, sizTablo, null);

                    var siziTablo = Layers.Select(FormatDetailRow).ToList();
                    rapor.AddInfo(Resources.Messages.BXi());
                    rapor.AddTable(new[] { Resources.Messages.mC(), Resources.Messages.ed(), Resources.Messages.eE(), Resources.Messages.ee(), Resources.Messages.eF(),
                        Resources.Messages.ef(), Resources.Messages.ES(), Resources.Messages.BXJ(), Resources.Messages.BKz(), Resources.Messages.eG(),
                        Resources.Messages.eg(), Resources.Messages.eH(), Resources.Messages.BSB(), Resources.Messages.BSC(), Resources.Messages.BXj() }, siziTablo, null);

                    // Only processed results from resultsById are kept, ordered by GetLayerOrder,
                    // so the labels in the paragraph appear in that order.
                    var sonIslenmis = resultsById.Values.Where(DelegateCache.Instance.IsLayerProcessed).OrderBy(DelegateCache.Instance.GetLayerOrder).ToList();
                   // OrtakDil.Sec chooses between two built texts. Each non-empty variant embeds
                   // the count and the labels joined by a separator; for example, three processed
                   // results give the count 3 followed by three labels. When none are processed, a
                   // separate pair of fixed messages is passed instead.
                   rapor.AddParagraph(sonIslenmis.Count != 0
                       ? OrtakDil.Sec(
                           Resources.Messages.BXK() + sonIslenmis.Count + Resources.Messages.BcI() + string.Join(Resources.Messages.Fn(), sonIslenmis.Select(DelegateCache.Instance.GetLayerLabel)) + Resources.Messages.BXk(),
                           Resources.Messages.BXL() + sonIslenmis.Count + Resources.Messages.BcI() + string.Join(Resources.Messages.Fn(), sonIslenmis.Select(DelegateCache.Instance.GetLayerLabelEnglish)) + Resources.Messages.BXl())
                       : OrtakDil.Sec(Resources.Messages.BXM(), Resources.Messages.BXm()),
                       false);
               }

               // The appendix writes one heading, footnote and chart per layer, in the order of
               // the Layers list.
               if (selection.IncludeAppendix)
               {
                   rapor.AddWarning(Resources.Messages.lC());
                   foreach (var z in Layers)
                   {
                       // The heading line combines layer number, top and bottom depth and tag,
                       // with both depths using the same format string.
                       rapor.AddInfo(Resources.Messages.BXN() + z.GetLayerNumber() + Resources.Messages.HN() + z.GetTopDepth().ToString(Resources.Messages.Cw()) + Resources.Messages.Es() + z.GetBottomDepth().ToString(Resources.Messages.Cw()) + Resources.Messages.BvD() + z.GetTag());
                       // A layer with no entry in resultsById under its layer number gets a fixed
                       // message. Otherwise the text lists every result field, each after its own
                       // label message, so that one footnote holds the whole record.
                       string rh1 = !resultsById.TryGetValue(z.GetLayerNumber(), out var rhh)
                           ? Resources.Messages.pi()
                           : Resources.Messages.BXn() + rhh.ShearModulus.ToString(Resources.Messages.CL()) + Resources.Messages.BXO() + rhh.Density.ToString(Resources.Messages.CL()) + Resources.Messages.BXo() + rhh.Depth.ToString(Resources.Messages.CL()) + Resources.Messages.BXP() + rhh.Velocity.ToString(Resources.Messages.CL()) + Resources.Messages.BXp() + rhh.Damping.ToString(Resources.Messages.CL()) + Resources.Messages.BXQ() + rhh.PoissonRatio.ToString(Resources.Messages.CL()) + Resources.Messages.BXq() + rhh.Stiffness.ToString(Resources.Messages.aO()) + Resources.Messages.GF() + rhh.MassFactor.ToString(Resources.Messages.aO()) + Resources.Messages.BXR() + rhh.Porosity.ToString(Resources.Messages.CL()) + Resources.Messages.BXr() + rhh.Saturation.ToString(Resources.Messages.CL()) + Resources.Messages.BXS() + rhh.YieldStrain.ToString(Resources.Messages.CL()) + Resources.Messages.BXs() + rhh.Weight.ToString(Resources.Messages.Cw()) + Resources.Messages.FO();
                       // The footnote adds label, velocity, yield and distance from the layer
                       // itself before appending the result text rh1.
                       rapor.AddFootnote(Resources.Messages.BXT() + z.Label() + Resources.Messages.BXt() + z.GetVelocity().ToString(Resources.Messages.cK()) + Resources.Messages.BXU() + z.GetYield().ToString(Resources.Messages.cK()) + Resources.Messages.BXu() + z.Distance().ToString(Resources.Messages.cK()) + Resources.Messages.BvQ() + rh1);

                       // A using declaration inside the loop body disposes the bitmap at the end
                       // of each iteration, so only one layer chart is held at a time.
                       using var g = DrawSiteProfileChart(z);
                       // Layer profile charts are passed 5.05 instead of the 6.65 used for
                       // full-width charts.
                       rapor.AddImage(EncodeBitmapToPng(g), g.Width, g.Height, 5.05, Resources.Messages.BpW() + z.GetLayerNumber() + Resources.Messages.BXV());
                   }
               }

               // The progress value 30 marks the end of the layer-based sections, before the
               // per-group work begins.
               progress?.Invoke(30, Resources.Messages.Rx());

            // In the coordinate section, groups are visited by key in ascending order under the
            // default string comparer, so the order does not follow dictionary insertion.
            if (selection.IncludeCoordinates)
            {
               rapor.AddWarning(Resources.Messages.lF());
               foreach (var htf in groupsByName.Keys.OrderBy(htf => htf))
               {
                   var hsu = groupsByName[htf].Location;
                   // The series is rebuilt only when Amplitudes and Offsets have different counts,
                   // which keeps the two lists paired before the record is synchronised.
                   if (hsu.Amplitudes.Count != hsu.Offsets.Count) RebuildSeries(hsu);
                   // SyncRecordData runs for every group, after any rebuild and before the summary
                   // rows and charts read the record.
                   SyncRecordData(hsu);
                   // Spectra are recomputed only for records whose IsVisible is false, before
                   // BuildSummaryRows reads them.
                   if (!hsu.IsVisible) UpdateRecordSpectra(hsu);

                   rapor.AddInfo(htf);
                   // The first column holds names, the second values and the third a further
                   // column, with widths 3600, 2500 and 1800.
                   rapor.AddTable(new[] { Resources.Messages.aHY(), Resources.Messages.rl(), Resources.Messages.CF() }, BuildSummaryRows(hsu), new[] { 3600, 2500, 1800 });

                   // The bitmap lives until the end of the loop iteration and is encoded to PNG
                   // before that.
                   using var _mmi0 = DrawSummaryCharts(hsu);
                   rapor.AddImage(EncodeBitmapToPng(_mmi0), _mmi0.Width, _mmi0.Height, 6.65, htf + Resources.Messages.BXv());
               }
            }

            // The progress value 48 is reported before the per-group blocks, which are the longest
            // part of the build.
            progress?.Invoke(48, Resources.Messages.aAy());

            rapor.AddWarning(Resources.Messages.lM());
            // hdc numbers the groups in Code order and is printed in each group's heading.
            int hdc = 0;
            // Groups are visited by Code ascending, so the order of the group blocks does not
            // depend on dictionary order.
            foreach (var bor in groupsByName.Values.OrderBy(bor => bor.Code))
            {
               // The filter keeps a reference to the current group and is used later to select
               // that group's matching sample sets.
               var filtre = new FrequencyMatchFilter { FrequencyList = bor };
               // The counter advances before the empty check, so skipped groups still use a
               // number. If the second of three groups has no sample sets, the third is still
               // headed as 3.
               hdc++;

               // A group with no sample sets writes nothing at all, not even its page break or
               // heading.
               if (bor.SampleSets.Count == 0)
                   continue;

               rapor.AddPageBreak();
               // The heading is the group number and the group description, with a separator
               // message between them.
               rapor.AddWarning(Resources.Messages.BXW() + hdc + Resources.Messages.BCq() + bor.Description);

               // IsLocked and IsEnabled each choose one of two words in this summary paragraph
               // about the group's title.
               rapor.AddParagraph(Resources.Messages.BGM() + bor.Title + Resources.Messages.BXw() + (bor.IsLocked ? (Resources.Messages.BXx()) : (Resources.Messages.BXX())) + Resources.Messages.BXY() + (bor.IsEnabled ? (Resources.Messages.BSi()) : (Resources.Messages.BSI())) + Resources.Messages.FO(), false);

               // First is safe because the SampleSets.Count check above has already skipped empty
               // groups; the set with the lowest GetEntryKey is chosen.
               var _sa2 = bor.SampleSets.OrderBy(DelegateCache.Instance.GetEntryKey).First();
               var yer = _sa2.Value;
               var mah = yer.Source;
               // The source record of the chosen set is synchronised before the comparison rows
               // and charts read it.
               SyncRecordData(mah);

               if (selection.IncludeCoordinates)
               {
                   rapor.AddInfo(Resources.Messages.XD());
                   rapor.AddParagraph(Resources.Messages.arA(), false);

                   // BuildComparisonRows compares the group's Location with the chosen set's
                   // source, so both records must be synchronised first.
                   rapor.AddTable(new[]
                   {
                       Resources.Messages.aHY(), Resources.Messages.CF(), Resources.Messages.BSJ(), Resources.Messages.aRS(), Resources.Messages.afJ()
                   }, BuildComparisonRows(bor.Location, mah), null);

                   using (var hk = DrawComparisonCharts(bor, yer))
                       rapor.AddImage(EncodeBitmapToPng(hk), hk.Width, hk.Height, 6.65, Resources.Messages.XH());

                   // The profile chart is passed 5.05, like the appendix layer charts, rather than
                   // the full-width 6.65.
                   using (var _ctn1 = DrawComparisonProfile(bor, yer))
                       rapor.AddImage(EncodeBitmapToPng(_ctn1), _ctn1.Width, _ctn1.Height, 5.05, Resources.Messages.XI());
               }

               // The notes block draws six pages, each holding two graph kinds in order
               // Period01/03, 02/04, 05/06, 07/08, 09/10 and 11/12, with a page break before every
               // page after the first.
               if (selection.IncludeNotes)
               {
                   rapor.AddPageBreak();
                   using (var _cco4 = RenderStationScalePair(bor, GraphKind.Period01, GraphKind.Period03)) rapor.AddImage(EncodeBitmapToPng(_cco4), _cco4.Width, _cco4.Height, 6.65, Resources.Messages.agH());
                   rapor.AddPageBreak();

                   using (var _coy5 = RenderStationScalePair(bor, GraphKind.Period02, GraphKind.Period04)) rapor.AddImage(EncodeBitmapToPng(_coy5), _coy5.Width, _coy5.Height, 6.65, Resources.Messages.aHA());
                   rapor.AddPageBreak();

                   using (var _cqe6 = RenderStationScalePair(bor, GraphKind.Period05, GraphKind.Period06)) rapor.AddImage(EncodeBitmapToPng(_cqe6), _cqe6.Width, _cqe6.Height, 6.65, Resources.Messages.aDD());
                   rapor.AddPageBreak();

                   using (var hfg = RenderStationScalePair(bor, GraphKind.Period07, GraphKind.Period08)) rapor.AddImage(EncodeBitmapToPng(hfg), hfg.Width, hfg.Height, 6.65, Resources.Messages.qn());
                   rapor.AddPageBreak();

                   using (var _csm8 = RenderStationScalePair(bor, GraphKind.Period09, GraphKind.Period10)) rapor.AddImage(EncodeBitmapToPng(_csm8), _csm8.Width, _csm8.Height, 6.65, Resources.Messages.adS());
                   rapor.AddPageBreak();

                   using (var _cth9 = RenderStationScalePair(bor, GraphKind.Period11, GraphKind.Period12)) rapor.AddImage(EncodeBitmapToPng(_cth9), _cth9.Width, _cth9.Height, 6.65, Resources.Messages.tY());

                   rapor.AddInfo(Resources.Messages.akn());
                   rapor.AddParagraph(Resources.Messages.agI(), false);

                   // Only sample sets for which filtre.HasMatchingFrequency is true are described,
                   // so the row count can be lower than SampleSets.Count.
                   var _feat10 = bor.SampleSets.Where(filtre.HasMatchingFrequency).Select(DelegateCache.Instance.DescribeEntry).ToList();

                   rapor.AddTable(new[] { Resources.Messages.rf(), Resources.Messages.BsE(), Resources.Messages.agZ(), Resources.Messages.agR(), Resources.Messages.BXy(),
                       Resources.Messages.BXZ(), Resources.Messages.aHZ(), Resources.Messages.aHB(), Resources.Messages.agT() }, _feat10, null);

                   rapor.AddInfo(Resources.Messages.abA());

                   var _han11 = new List<IReadOnlyList<string>>();
                   // Rows are limited to the shortest of the four lists. With 10 levels, 8
                   // factors, 9 limits and 10 areas, only indices 0 to 7 become rows.
                   var _hdn12 = Math.Min(bor.Levels.Count, Math.Min(bor.Factors.Count, Math.Min(bor.Limits.Count, bor.Areas.Count)));
                   // Factors, Limits and Areas are read through FormatValueAt with the index, each
                   // with its own format string, while Levels goes through FormatNumber with four
                   // as the last argument.
                   for (int _htb13 = 0; _htb13 < _hdn12; _htb13++)
                       _han11.Add(new[]
                       {
                           NumberFormatting.FormatNumber(bor.Levels[_htb13], ReportCulture(), 4),
                           FormatValueAt(bor.Factors, _htb13, Resources.Messages.Bwh()),
                           FormatValueAt(bor.Limits, _htb13, Resources.Messages.es()),
                           FormatValueAt(bor.Areas, _htb13, Resources.Messages.es())
                       });
                   rapor.AddTable(new[] { Resources.Messages.atm(), Resources.Messages.BsE(), Resources.Messages.agZ(), Resources.Messages.agR() }, _han11, null);

                   rapor.AddInfo(Resources.Messages.aDE());
                   var _htn21 = new List<IReadOnlyList<string>>();
                   // This loop runs over Widths.Count, and the other five lists are read at the
                   // same index through FormatValueAt and FormatRoundedAt rather than by direct
                   // indexing.
                   for (int _ubu22 = 0; _ubu22 < bor.Widths.Count; _ubu22++)
                       _htn21.Add(new[]
                       {
                           NumberFormatting.FormatNumber(bor.Widths[_ubu22], ReportCulture(), 4),
                           FormatRoundedAt(bor.Velocities, _ubu22),
                           FormatValueAt(bor.Damping, _ubu22, Resources.Messages.es()),
                           FormatValueAt(bor.Frequencies, _ubu22, Resources.Messages.Bwh()),
                           FormatValueAt(bor.Amplitudes, _ubu22, Resources.Messages.es()),
                           FormatValueAt(bor.Phases, _ubu22, Resources.Messages.cI())
                       });
                   rapor.AddTable(new[] { Resources.Messages.BLY(), Resources.Messages.Bmi(), Resources.Messages.BsF(), Resources.Messages.BXz(), Resources.Messages.BxA(), Resources.Messages.Bxa() }, _htn21, null);

                   // The footnote is always added in the notes block, whether or not the series
                   // table below is written.
                   rapor.AddFootnote(Resources.Messages.jP());
                   // The extra table from BuildReportRows is written only when IsSeriesComplete
                   // returns true for the group.
                   if (IsSeriesComplete(bor))
                   {
                       rapor.AddInfo(Resources.Messages.Bbz());
                       rapor.AddParagraph(Resources.Messages.BCa(), false);
                       rapor.AddTable(new[] { Resources.Messages.BxB(), Resources.Messages.Bxb(), Resources.Messages.BxC(), Resources.Messages.CI(), Resources.Messages.Bxc(), Resources.Messages.agQ(), Resources.Messages.CI() }, BuildReportRows(bor), null);
                   }
               }

               // The comparison chart comes after the notes pages, so for each group the
               // coordinate material is split into two places.
               if (selection.IncludeCoordinates)
               {
                   rapor.AddPageBreak();
                   using (var _ivc32 = RenderComparisonChart(bor, yer)) rapor.AddImage(EncodeBitmapToPng(_ivc32), _ivc32.Width, _ivc32.Height, 6.65, Resources.Messages.XE());
               }
               // The prefix test uses the same message that labels the bismik settings row and
               // ignores case. Groups whose title matches get the full statistics and lookup
               // material; others can only get the mode table in the else-if branch.
               if (bor.Title.StartsWith(Resources.Messages.BJM(), StringComparison.OrdinalIgnoreCase))
               {
                   rapor.AddInfo(Resources.Messages.aFf());
                   // hgf counts the boreholes for which IsCheckNotSet is true.
                   int hgf = bor.Boreholes.Count(DelegateCache.Instance.IsCheckNotSet);
                   // LINQ Max throws on an empty sequence, so both maxima fall back to zero when
                   // the group has no boreholes.
                   int hde = bor.Boreholes.Count == 0 ? 0 : bor.Boreholes.Max(DelegateCache.Instance.GetCheckIndex);
                   double hdf = bor.Boreholes.Count == 0 ? 0 : bor.Boreholes.Max(DelegateCache.Instance.GetCheckValue);
                   // The paragraph chains acceleration, mode, borehole count, the unchecked count
                   // and both maxima between fixed message parts.
                   rapor.AddParagraph(Resources.Messages.BxD() + bor.Acceleration.ToString(Resources.Messages.aO()) + Resources.Messages.Bxd() + bor.Mode + Resources.Messages.BxE() + bor.Boreholes.Count + Resources.Messages.Bxe() + hgf + Resources.Messages.BxF() + hde + Resources.Messages.Bxf() + hdf.ToString(Resources.Messages.BRf()) + Resources.Messages.FO(), false);
                   var hso = bor.Settings;
                   // The settings table is skipped when Settings is null; the statistics rows
                   // further down are nested inside this check as well.
                   if (hso != null)
                   {
                       // Every row formats one setting or derived statistic. Values that may be
                       // NaN or infinite are tested with double.IsFinite and shown as a fallback
                       // message instead. Times are converted from milliseconds to seconds by
                       // dividing by 1000.
                       rapor.AddTable(new[] { Resources.Messages.aKb(), Resources.Messages.rl() }, new List<IReadOnlyList<string>>
                       {
                           new[] { Resources.Messages.BLp(), hso.ProjectName },
                           new[] { Resources.Messages.BSP(), hso.SiteName },
                           new[] { Resources.Messages.BxG(), NumberFormatting.FormatNumber(hso.Latitude, ReportCulture(), 4) + Resources.Messages.Bcl() },
                           new[] { Resources.Messages.adL(), NumberFormatting.FormatNumber(hso.Longitude, ReportCulture(), 4) + Resources.Messages.Bcl() },
                           new[] { Resources.Messages.aOF(), hso.BoreholeCount.ToString(ReportCulture()) },
                           new[] { Resources.Messages.pz(), hso.Rows.ToString(ReportCulture()) },
                           new[] { Resources.Messages.Bxg(), NumberFormatting.FormatNumber(hso.Temperature, ReportCulture(), 4) + Resources.Messages.BDm() },
                           new[] { Resources.Messages.BSq(), double.IsFinite(hso.PeakValue()) ? NumberFormatting.FormatNumber(hso.PeakValue(), ReportCulture(), 4) + Resources.Messages.BDm() : Resources.Messages.ah() },
                           new[] { Resources.Messages.BxH(), double.IsFinite(hso.PeakRatio()) ? hso.PeakRatio().ToString(Resources.Messages.es(), ReportCulture()) : Resources.Messages.ah() },
                           new[] { Resources.Messages.ayK(), hso.PageCount.ToString(ReportCulture()) },
                           new[] { Resources.Messages.aqm(), hso.Columns.ToString(ReportCulture()) },
                           new[] { Resources.Messages.Bxh(), (hso.TotalTimeMs() / 1000d).ToString(Resources.Messages.cI(), ReportCulture()) + Resources.Messages.Bcl() },
                           new[] { Resources.Messages.BxI(), (hso.SetupTimeMs() / 1000d).ToString(Resources.Messages.cI(), ReportCulture()) + Resources.Messages.Bcl() + (hso.TotalTimeMs() > 0 ? (Resources.Messages.Bxi() + (100.0 * hso.SetupTimeMs() / hso.TotalTimeMs()).ToString(Resources.Messages.cK(), ReportCulture()) + Resources.Messages.cO()) : Resources.Messages.ai()) },
                           new[] { Resources.Messages.BxJ(), (hso.SolveTimeMs() / 1000d).ToString(Resources.Messages.cI(), ReportCulture()) + Resources.Messages.Bcl() + (hso.TotalTimeMs() > 0 ? (Resources.Messages.Bxi() + (100.0 * hso.SolveTimeMs() / hso.TotalTimeMs()).ToString(Resources.Messages.cK(), ReportCulture()) + Resources.Messages.cO()) : Resources.Messages.ai()) },
                           new[] { Resources.Messages.Bxj(), (hso.OutputTimeMs() / 1000d).ToString(Resources.Messages.cI(), ReportCulture()) + Resources.Messages.Bcl() + (hso.TotalTimeMs() > 0 ? (Resources.Messages.Bxi() + (100.0 * hso.OutputTimeMs() / hso.TotalTimeMs()).ToString(Resources.Messages.cK(), ReportCulture()) + Resources.Messages.cO()) : Resources.Messages.ai()) },
                           new[] { Resources.Messages.BxK(), hso.CandidateCount().ToString(ReportCulture()) },
                           new[] { Resources.Messages.Bxk(), hso.EvaluationCount().ToString(ReportCulture()) },
                           new[] { Resources.Messages.BxL(), (hso.EvaluationCount() > 0) ? ((double)hso.StepCount() / hso.EvaluationCount()).ToString(Resources.Messages.cK(), ReportCulture()) : Resources.Messages.ah() },
                           new[] { Resources.Messages.Bxl(), hso.AcceptedCount().ToString(ReportCulture()) },
                           new[] { Resources.Messages.BxM(), hso.RejectedCount().ToString(ReportCulture()) },
                           new[] { Resources.Messages.Bxm(), (hso.MeanTimeMs() / 1000d).ToString(Resources.Messages.cI(), ReportCulture()) + Resources.Messages.Bcl() },
                           new[] { Resources.Messages.BxN(), (hso.MaxTimeMs() / 1000d).ToString(Resources.Messages.cI(), ReportCulture()) + Resources.Messages.Bcl() },
                           new[] { Resources.Messages.Bxn(), (hso.MinTimeMs() / 1000d).ToString(Resources.Messages.cI(), ReportCulture()) + Resources.Messages.Bcl() },
                           new[] { Resources.Messages.uD(), hso.Sequence.ToString(ReportCulture()) },
                           new[] { Resources.Messages.Pe(), hso.Pressure.ToString(Resources.Messages.BRf(), ReportCulture()) + Resources.Messages.BxO() },
                           new[] { Resources.Messages.TK(), hso.Index.ToString(ReportCulture()) },
                           new[] { Resources.Messages.ph(), hso.Rank2.ToString(ReportCulture()) },
                           new[] { Resources.Messages.Bxo(), hso.Retries.ToString(ReportCulture()) },
                           new[] { Resources.Messages.aNL(), hso.Status.ToString(Resources.Messages.cg(), ReportCulture()) + Resources.Messages.BxP() },
                           new[] { Resources.Messages.aNP(), hso.StartTicks.ToString(Resources.Messages.cg(), ReportCulture()) + Resources.Messages.Bfi() + hso.EndTicks.ToString(Resources.Messages.cg(), ReportCulture()) + Resources.Messages.Bfi() + hso.ElapsedTicks.ToString(Resources.Messages.cg(), ReportCulture()) },
                           new[] { Resources.Messages.aNN(), hso.Elevation.ToString(Resources.Messages.cK(), ReportCulture()) + Resources.Messages.Bxp() },
                           new[] { Resources.Messages.aNO(), hso.Revision.ToString(ReportCulture()) },
                           new[] { Resources.Messages.aNM(), hso.Priority.ToString(ReportCulture()) },
                           new[] { Resources.Messages.BxQ(), NumberFormatting.FormatNumber(hso.RangeLowerA(), ReportCulture(), 4) + Resources.Messages.Bfi() + NumberFormatting.FormatNumber(hso.RangeUpperA(), ReportCulture(), 4) + Resources.Messages.BDw() },
                           new[] { Resources.Messages.Bxq(), hso.RatioA().ToString(Resources.Messages.gd()) + Resources.Messages.Bfi() + hso.RatioB().ToString(Resources.Messages.gd()) },
                           new[] { Resources.Messages.aSq(), hso.RatioC().ToString(Resources.Messages.gd()) + Resources.Messages.Bfi() + hso.RatioD().ToString(Resources.Messages.gd()) },
                           new[] { Resources.Messages.BxR(), NumberFormatting.FormatNumber(hso.RangeLowerB(), ReportCulture(), 4) + Resources.Messages.Bfi() + NumberFormatting.FormatNumber(hso.RangeUpperB(), ReportCulture(), 4) + Resources.Messages.BDm() },
                           new[] { Resources.Messages.Bxr(), hso.LayerCount() + Resources.Messages.Bfi() + hso.LayerDepth().ToString(Resources.Messages.es()) + Resources.Messages.BCP() },
                           new[] { Resources.Messages.BxS(), hso.ScoreA().ToString(Resources.Messages.gd()) + Resources.Messages.Bfi() + hso.ScoreB().ToString(Resources.Messages.gd()) + Resources.Messages.Bfi() + hso.ScoreC().ToString(Resources.Messages.gd()) },
                           new[] { Resources.Messages.TQ(), hso.ModeCount() + Resources.Messages.Bfi() + NumberFormatting.FormatNumber(hso.ModeValue(), ReportCulture(), 4) + Resources.Messages.Bxs() + hso.ModeScore().ToString(Resources.Messages.gd()) },
                           new[] { Resources.Messages.BxT(), NumberFormatting.FormatNumber(hso.RangeUpperA(), ReportCulture(), 4) + Resources.Messages.Bfi() + NumberFormatting.FormatNumber(hso.RangeMiddle(), ReportCulture(), 4) + Resources.Messages.Bfi() + NumberFormatting.FormatNumber(hso.RangeTop(), ReportCulture(), 4) + Resources.Messages.BDw() },
                           new[] { Resources.Messages.Bxt(), double.IsFinite(hso.FitError()) ? hso.FitError().ToString(Resources.Messages.gd(), ReportCulture()) : Resources.Messages.ah() },
                           new[] { Resources.Messages.BxU(), double.IsFinite(hso.FitQuality()) ? hso.FitQuality().ToString(Resources.Messages.gd(), ReportCulture()) : Resources.Messages.ah() }
                       }, null);
                       // The statistics table is written only when the group has rows, each
                       // described by DescribeStatistics.
                       if (bor.Rows.Count > 0)
                       {
                           var turler = bor.Rows.Select(DelegateCache.Instance.DescribeStatistics).ToList();
                           rapor.AddTable(new[] { Resources.Messages.uT(), Resources.Messages.Bns(), Resources.Messages.aRw(), Resources.Messages.arb(), Resources.Messages.Bxu(), Resources.Messages.BsA() }, turler, null);
                       }
                   }

                   // Lookup-based sections need the group to be visible and at least one of the
                   // loads or footers flags to be on.
                   if (bor.IsVisible)
                   {
                       if (selection.IncludeLoads || selection.IncludeFooters)
                       {
                           // _zhl18 is read once from IsValid and then selects matching message
                           // pairs for every heading, paragraph, footnote and caption below.
                           bool _zhl18 = bor.IsValid;
                           rapor.AddInfo(_zhl18 ? Resources.Messages.VJ() : Resources.Messages.VL());
                           rapor.AddParagraph(_zhl18 ? Resources.Messages.WD() : Resources.Messages.BCb(), false);

                           // With an empty Lookup only a footnote is written. This also protects
                           // the First call further down, which would throw on an empty sequence.
                           if (bor.Lookup.Count == 0)
                           {
                               rapor.AddFootnote(Resources.Messages.vK());
                           }
                           else
                           {
                               // The selected table keeps only entries for which IsSampleDFlag is
                               // true, sorted by GetSampleGainAlt. It is written only if that
                               // filter keeps at least one row.
                               var secilenTablo = bor.Lookup.Values.Where(DelegateCache.Instance.IsSampleDFlag)
                                                        .OrderBy(DelegateCache.Instance.GetSampleGainAlt)
                                                        .Select(DelegateCache.Instance.ExportFullRow).ToList();
                               if (secilenTablo.Count > 0)
                               {
                                   rapor.AddInfo(Resources.Messages.VT());
                                   rapor.AddFootnote(Resources.Messages.ps());
                                   rapor.AddTable(new[] { Resources.Messages.mC(), Resources.Messages.NP(), Resources.Messages.BxB(), Resources.Messages.BKr(),
                                       Resources.Messages.Bsy(), Resources.Messages.Bsz(), Resources.Messages.BTA(), Resources.Messages.BTa(),
                                       Resources.Messages.Sw(), Resources.Messages.BTB(), Resources.Messages.BjB(), Resources.Messages.Cj() }, secilenTablo, null);
                               }

                               // The sorted list is built once by ReadPeriod and then reused for
                               // three tables, so their rows appear in the same order.
                               var sirali = bor.Lookup.Values.OrderBy(DelegateCache.Instance.ReadPeriod).ToList();

                               var boru_siniflari_raporu = sirali.Select(DelegateCache.Instance.ExportShortRow).ToList();
                               rapor.AddInfo(Resources.Messages.aHO());
                               rapor.AddTable(new[] { Resources.Messages.mC(), Resources.Messages.NP(), Resources.Messages.BxB(), Resources.Messages.BTE(), Resources.Messages.BTb(),
                                   Resources.Messages.Bld(), Resources.Messages.BTF(), Resources.Messages.Blf(), Resources.Messages.BTf(), Resources.Messages.BfM(), Resources.Messages.Bjc(),
                                   Resources.Messages.Blh(), Resources.Messages.Bli() }, boru_siniflari_raporu, null);

                               var boru_material_data_raporu = sirali.Select(DelegateCache.Instance.ExportDetailRow).ToList();
                               rapor.AddInfo(Resources.Messages.aHP());
                               rapor.AddTable(new[] { Resources.Messages.mC(), Resources.Messages.BxB(), Resources.Messages.Blj(), Resources.Messages.Blk(), Resources.Messages.BxV(), Resources.Messages.Bxv(),
                                   Resources.Messages.BxW(), Resources.Messages.Bxw(), Resources.Messages.Bln(), Resources.Messages.Blo() }, boru_material_data_raporu, null);

                               var boru_stiff_raporu = sirali.Select(DelegateCache.Instance.ExportSummaryRow).ToList();
                               rapor.AddInfo(Resources.Messages.aHQ());
                               rapor.AddTable(new[] { Resources.Messages.mC(), Resources.Messages.BxB(), Resources.Messages.BTK(), Resources.Messages.BTk(), Resources.Messages.BTL(), Resources.Messages.BTl(),
                                   Resources.Messages.BTM(), Resources.Messages.BTm(), Resources.Messages.Cj() }, boru_stiff_raporu, null);

                               // Two sums are taken over different confidence subsets, and the
                               // paragraph prints the medium-confidence sum before the
                               // high-confidence sum.
                               double _gst35 = bor.Lookup.Values.Where(DelegateCache.Instance.HasHighConfidence).Select(LookupPointC).Sum();
                               double _gkay36 = bor.Lookup.Values.Where(DelegateCache.Instance.HasMediumConfidence).Select(LookupPointCAlt).Sum();
                               rapor.AddParagraph(Resources.Messages.BxX() + _gkay36.ToString(Resources.Messages.Cw(), ReportCulture()) + Resources.Messages.Bxx() + _gst35.ToString(Resources.Messages.Cw(), ReportCulture()) + Resources.Messages.BxY(), false);

                               // The entry with the highest ReadConfidence is reported; First is
                               // safe because this branch runs only when Lookup is not empty.
                               var _tmf37 = bor.Lookup.Values.OrderByDescending(DelegateCache.Instance.ReadConfidence).First();
                               rapor.AddInfo(Resources.Messages.Bxy() + _tmf37.Id);
                               // The excess of Height over Limit is clamped at zero. With Height
                               // 3.2 and Limit 4.0 the paragraph shows 0, not a negative number.
                               rapor.AddParagraph(Resources.Messages.BxZ() + _tmf37.Depth.ToString(Resources.Messages.Cw(), ReportCulture()) + Resources.Messages.Bxz() + _tmf37.Bias.ToString(Resources.Messages.CL(), ReportCulture()) + Resources.Messages.BYA() + _tmf37.Limit.ToString(Resources.Messages.cI(), ReportCulture()) + Resources.Messages.BYa() + Math.Max(0d, _tmf37.Height - _tmf37.Limit).ToString(Resources.Messages.cI(), ReportCulture()) + Resources.Messages.BYB() + GetMinFiniteL(_tmf37).ToString(Resources.Messages.gd(), ReportCulture()) + Resources.Messages.BYb() + GetMinFiniteM(_tmf37).ToString(Resources.Messages.gd(), ReportCulture()) + Resources.Messages.FO(), false);

                               // GetQualityLabel maps the chosen entry's Bias to the word placed
                               // in this footnote.
                               rapor.AddFootnote(Resources.Messages.BYC() + GetQualityLabel(_tmf37.Bias) + Resources.Messages.jZ());

                               rapor.AddFootnote(_zhl18 ? Resources.Messages.og() : Resources.Messages.BCc());
                               rapor.AddFootnote(_zhl18 ? Resources.Messages.oj() : Resources.Messages.ok());

                               // With footers on, each lookup entry in ReadPeriodValue order gets
                               // three pages, showing trace panels 0–1, 2–3 and 4–5.
                               if (selection.IncludeFooters)
                               {
                                   rapor.AddInfo(Resources.Messages.Qb());
                                   foreach (var e in bor.Lookup.Values.OrderBy(DelegateCache.Instance.ReadPeriodValue))
                                   {
                                       rapor.AddPageBreak();
                                       using (var _jsy69 = RenderTracePanels(e, 0, 1)) rapor.AddImage(EncodeBitmapToPng(_jsy69), _jsy69.Width, _jsy69.Height, 6.65, Resources.Messages.BpW() + e.Id + Resources.Messages.BYc() + e.Depth.ToString(Resources.Messages.Cw(), ReportCulture()) + Resources.Messages.BYD());
                                       rapor.AddPageBreak();
                                       using (var _jui70 = RenderTracePanels(e, 2, 3)) rapor.AddImage(EncodeBitmapToPng(_jui70), _jui70.Width, _jui70.Height, 6.65, Resources.Messages.BpW() + e.Id + Resources.Messages.BYd());
                                       rapor.AddPageBreak();
                                       using (var _jwk71 = RenderTracePanels(e, 4, 5)) rapor.AddImage(EncodeBitmapToPng(_jwk71), _jwk71.Width, _jwk71.Height, 6.65, Resources.Messages.BpW() + e.Id + Resources.Messages.BYE());
                                   }
                               }

                               // The loads flag adds two station pages with captions chosen by
                               // _zhl18.
                               if (selection.IncludeLoads)
                               {
                                   rapor.AddPageBreak();
                                   using (var ts1 = RenderStationPanels(bor, 0, 1)) rapor.AddImage(EncodeBitmapToPng(ts1), ts1.Width, ts1.Height, 6.65, _zhl18 ? Resources.Messages.VQ() : Resources.Messages.VO());
                                   rapor.AddPageBreak();
                                   using (var ts3 = RenderStationPanels(bor, 2, 3)) rapor.AddImage(EncodeBitmapToPng(ts3), ts3.Width, ts3.Height, 6.65, _zhl18 ? Resources.Messages.adP() : Resources.Messages.adO());
                               }
                           }
                       }
                   }

                   // The comments table has one row per borehole from ExportComponentRow; an empty
                   // borehole list gives a table with headers only.
                   if (selection.IncludeComments)
                       rapor.AddTable(new[] { Resources.Messages.MM(), Resources.Messages.BsO(), Resources.Messages.Bso(), Resources.Messages.BsP(), Resources.Messages.Bsp(), Resources.Messages.BsQ(), Resources.Messages.Bsq(), Resources.Messages.Cj() },
                           bor.Boreholes.Select(DelegateCache.Instance.ExportComponentRow).ToList(), null);

                   if (selection.IncludeHeaders)
                   {
                       rapor.AddInfo(Resources.Messages.Qa());
                       // A layer gets a section chart only when the group's LayerMap holds its
                       // layer number and that entry has at least two offsets.
                       foreach (var z in Layers.OrderBy(DelegateCache.Instance.ReadSampleIndex))
                           if (bor.LayerMap.TryGetValue(z.GetLayerNumber(), out var trs) && trs.Offsets.Count >= 2)
                           {
                               rapor.AddPageBreak();
                               // The caption combines the layer tag, layer number and midpoint
                               // depth.
                               using (var trs2 = RenderSectionChart(z, trs)) rapor.AddImage(EncodeBitmapToPng(trs2), trs2.Width, trs2.Height, 6.65, z.GetTag() + Resources.Messages.BYe() + z.GetLayerNumber() + Resources.Messages.cu() + z.GetMidpoint().ToString(Resources.Messages.Cw()) + Resources.Messages.BYF());
                           }
                   }
               }
               else if (selection.IncludeFormulas)
               {
                   rapor.AddInfo(Resources.Messages.tP());
                   rapor.AddTable(new[] { Resources.Messages.axO(), Resources.Messages.mC(), Resources.Messages.Bsl(), Resources.Messages.BsM(), Resources.Messages.Bmk(), Resources.Messages.Bsm(), Resources.Messages.BsN(), Resources.Messages.Bsn(), Resources.Messages.Cj() },
                       bor.Points.Select(DelegateCache.Instance.ExportModeRow).ToList(), null);
               }
            }

            // The average chart comes once, after all group blocks, and only in the coordinate
            // section.
            if (selection.IncludeCoordinates)
            {
               rapor.AddPageBreak();
               rapor.AddWarning(Resources.Messages.lP());
               using (var horon = RenderAverageChart()) rapor.AddImage(EncodeBitmapToPng(horon), horon.Width, horon.Height, 6.65, Resources.Messages.aCO());
            }

            // The progress value 78 marks the end of the per-group work.
            progress?.Invoke(78, Resources.Messages.aGD());

            // Numbered sections start at 8 when the coordinate section was written and at 7
            // otherwise. Each optional section that is written below uses the current number and
            // then increments it.
            int bolumNo = selection.IncludeCoordinates ? (8) : (7);

            // The spectrum section needs both the details flag and at least one entry in
            // resultsByKey.
            if (selection.IncludeDetails && resultsByKey.Count > 0)
            {
               rapor.AddPageBreak();
               // The section number is printed first and increased immediately, so the next
               // section gets the following number; starting from 7 this heading is 7 and the next
               // one is 8.
               rapor.AddWarning(bolumNo + Resources.Messages.BYf());
               ++bolumNo;
               rapor.AddParagraph(Resources.Messages.BCd(), false);

               // The paragraph shows the first and second minimum-maximum ranges from chartState,
               // all with the same format string.
               rapor.AddParagraph(Resources.Messages.BYG() + chartState.FirstMin.ToString(Resources.Messages.cD(), ReportCulture()) + Resources.Messages.BYg() + chartState.FirstMax.ToString(Resources.Messages.cD(), ReportCulture()) + Resources.Messages.BYH() + Resources.Messages.BYh() + chartState.SecondMin.ToString(Resources.Messages.cD(), ReportCulture()) + Resources.Messages.BYg() + chartState.SecondMax.ToString(Resources.Messages.cD(), ReportCulture()) + Resources.Messages.BYI() + Resources.Messages.BYi(), false);

               rapor.AddTable(new[] { Resources.Messages.aSm(), Resources.Messages.BJr(), Resources.Messages.BJs(), Resources.Messages.BHF(), Resources.Messages.Bny(),
                   Resources.Messages.BHG(), Resources.Messages.BHg(), Resources.Messages.BHH(), Resources.Messages.gF(), Resources.Messages.nB() },
                   BuildSpectrumSummaryRows(), null);

               // The text rows follow ReadLabel order, while the plots below follow ReadName
               // order.
               foreach (var l3 in resultsByKey.Values.OrderBy(DelegateCache.Instance.ReadLabel))
               {
                   // The four messages cover each combination of IsReversed and IsEnabled.
                   string l3b = l3.IsReversed
                       ? (l3.IsEnabled ? Resources.Messages.aTp() : Resources.Messages.aTq())
                       : (l3.IsEnabled ? Resources.Messages.aTh() : Resources.Messages.aTg());
                   rapor.AddParagraph(l3.Name + Resources.Messages.BYJ() + l3.Velocity.ToString(Resources.Messages.cI(), ReportCulture()) + Resources.Messages.Fn() + Resources.Messages.BYj() + l3.MinDepth.ToString(Resources.Messages.Cw(), ReportCulture()) + Resources.Messages.Dj() + Resources.Messages.BYK() + l3.MaxDepth.ToString(Resources.Messages.cD(), ReportCulture()) + Resources.Messages.BYk() + l3b + Resources.Messages.FO(), false);

                   // Only results that carry notes get this paragraph. It takes the second item of
                   // the tuple returned by SismikTasarimSpektrumu.YakinsamamaNotu, called with the
                   // wrapped notes and the sample count.
                   if (l3.Notes.Count > 0)
                       rapor.AddParagraph(l3.Name + Resources.Messages.CA() + SismikTasarimSpektrumu.YakinsamamaNotu(l3.Notes.Select(DelegateCache.Instance.WrapLabel), l3.SampleCount).Item2, false);
                    }
                    rapor.AddParagraph(OrtakDil.Sec(Resources.Messages.BYL(), Resources.Messages.BYl()), false);
                    // Each result adds a heading and one spectrum plot; the using declaration
                    // disposes the bitmap at the end of each iteration.
                    foreach (var l17 in resultsByKey.Values.OrderBy(DelegateCache.Instance.ReadName))
                    {
                        rapor.AddInfo(l17.Name + Resources.Messages.iW());
                        using var unc16 = RenderSpectrumPlot(l17); rapor.AddImage(EncodeBitmapToPng(unc16), unc16.Width, unc16.Height, 6.65, Resources.Messages.BCe());
                    }
                }

               // The print-sheet section needs the details flag, PrintSheetShowCheck and a
               // non-null currentResult. It does not depend on resultsByKey being non-empty.
               if (selection.IncludeDetails && PrintSheetShowCheck.Checked && currentResult != null)
            {
                // The progress value 86 is reported only when this section is actually built.
                if (progress != null)
                    progress.Invoke(86, Resources.Messages.aBQ());

                rapor.AddPageBreak();
                rapor.AddWarning(bolumNo + Resources.Messages.BYM());
                ++bolumNo;
                rapor.AddParagraph(Resources.Messages.ZZ(), false);

                // The range, step and spacing come from currentResult; only the spacing is
                // formatted with ReportCulture.
                rapor.AddParagraph(Resources.Messages.BYm() + currentResult.RangeStart().ToString(Resources.Messages.Cw()) + Resources.Messages.Es() + currentResult.RangeEnd().ToString(Resources.Messages.Cw()) + Resources.Messages.BYN() + currentResult.Step().ToString(Resources.Messages.Cw()) + Resources.Messages.BYn() + currentResult.Spacing().ToString(Resources.Messages.Cw(), ReportCulture()) + Resources.Messages.BYO(), false);
                rapor.AddParagraph(Resources.Messages.BCf(), false);
                rapor.AddParagraph(Resources.Messages.BYo() + currentResult.Count + Resources.Messages.BYP(), false);
                rapor.AddParagraph(Resources.Messages.BYp() + currentResult.RangeStart().ToString(Resources.Messages.Cw()) + Resources.Messages.BYQ(), false);

                // A result with fewer than 11 entries gets an extra paragraph that states its
                // count.
                if (currentResult.Count < 11)
                    rapor.AddParagraph(Resources.Messages.BYq() + currentResult.Count + Resources.Messages.BYR(), false);

                // The export bitmap is passed 6.4, slightly less than the other full-width images.
                using (var bil = RenderExportBitmap()) rapor.AddImage(EncodeBitmapToPng(bil), bil.Width, bil.Height, 6.4, Resources.Messages.axd());
                rapor.AddInfo(Resources.Messages.BYr() + currentResult.Count + Resources.Messages.BYS());
                rapor.AddTable(new[] { Resources.Messages.rf(), Resources.Messages.BYs(), Resources.Messages.BYT() }, BuildExportRows(), new[] { 2400, 3400, 2800 });

                // EnumerateExportSheets yields pairs of a title and its rows; each pair becomes a
                // heading and a two-column table.
                foreach (var l3 in EnumerateExportSheets())
                {
                    string l17 = l3.Item1;
                    var l3b = l3.Item2;
                    rapor.AddInfo(l17);
                    rapor.AddTable(new[] { Resources.Messages.rf(), Resources.Messages.BYt() }, l3b, new[] { 3000, 5000 });
                }
            }

            var org26b = BuildReport();
            // The section is written, and bolumNo advanced, only when HasData is true, so the
            // closing sections keep contiguous numbers.
            if (org26b.HasData)
            {
                rapor.AddWarning(bolumNo + Resources.Messages.BYU());

                // The text has one message replaced by another before it is split on '\n'. Blank
                // lines are dropped, and TrimEnd removes any trailing whitespace, including a '\r'
                // left by a "\r\n" ending, before each line becomes a footnote.
                string org27 = FormatReportText(org26b).Replace(Resources.Messages.GZ(), Resources.Messages.Gz());
                foreach (var line in org27.Split('\n', StringSplitOptions.None))
                    if (!String.IsNullOrWhiteSpace(line))
                        rapor.AddFootnote(line.TrimEnd());
                ++bolumNo;
            }

            // The two closing sections are always written and take the next two numbers after the
            // last optional section.
            rapor.AddWarning(bolumNo + Resources.Messages.BYu());
            rapor.AddParagraph(Resources.Messages.aZT(), false);
            rapor.AddParagraph(Resources.Messages.aZY(), false);
            rapor.AddParagraph(Resources.Messages.BCg(), false);
            rapor.AddParagraph(Resources.Messages.aZS(), false);
            ++bolumNo;

            rapor.AddWarning(bolumNo + Resources.Messages.BYV());
            // Each entry of ReportTexts.HeaderTexts becomes a paragraph numbered from one, so
            // index 0 is printed as 1.
            for (int hdry = 0; hdry < ReportTexts.HeaderTexts.Length; hdry++)
                rapor.AddParagraph(Resources.Messages.BhD() + (hdry + 1) + Resources.Messages.Bhd() + ReportTexts.HeaderTexts[hdry], false);

           // The last progress report is 92, not 100, so a caller that saves the document can
           // report the rest itself.
           progress?.Invoke(92, Resources.Messages.Pr());
           return rapor;
       }
    }
