/*
 * Fills the results tab of the main form. It keeps a combo of groups, a combo of the profiles in
 * the chosen group, a grid with one row per entry of that group, a summary label and ten plot
 * panels in step with each other. The isLoading flag is shared state: while the combos are rebuilt
 * it is true, and the selection handlers return at once, so a rebuild does not trigger more
 * rebuilds. RefreshSites has to set the group combo first, because RefreshProfiles,
 * FillResultsGrid, UpdateSummary and DrawPanel all read the selected group name back from it. The
 * drawing helpers drop non-finite points, map the rest into the bounds, draw one clipped polyline
 * and then draw the axes.
 */
using Dialogs;
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Drawing;
using System.IO.Compression;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Text.Json;
using System.Windows.Forms;
using System.Numerics;

namespace GarbeRia
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Rebuilds the group combo, then the profile combo, then the grid, and tries to keep the
        /// user's earlier group and profile selection. It returns without changing anything if any
        /// of the three controls is still null.
        /// </summary>
        private void RefreshSites()
        {
            if (PrintSheetSizeCombo == null || PrintSheetSourceCombo == null || PrintSheetGrid == null)
            {
                return;
            }

            // Both selections are read before Items.Clear wipes them. A missing profile becomes
            // -1, and RefreshProfiles then treats it as "select the first item".
            var seciliRun = PrintSheetSizeCombo.SelectedItem?.ToString() ?? string.Empty;
            var seciliReceiver = (PrintSheetSourceCombo.SelectedItem as ProfileItem)?.Index ?? -1;

            // The old value is saved and restored instead of being reset to false, so that a call
            // made inside another loading block does not switch the guard off too early.
            var oncekiYukleniyor = isLoading;
            // Setting SelectedIndex below raises the combos' change events. With the flag set,
            // OnSiteSelectionChanged and OnProfileSelectionChanged return at once, which avoids a
            // second rebuild partway through this one.
            isLoading = true;
            try
            {
                PrintSheetSizeCombo.Items.Clear();
                // Only groups whose Lookup has entries are listed, sorted by key. For example,
                // keys C, A, B with C empty give the list A, B.
                foreach (var run in groupsByName.Where(kvp => kvp.Value.Lookup.Count > 0).OrderBy(kvp => kvp.Key).Select(kvp => kvp.Key))
                {
                    PrintSheetSizeCombo.Items.Add(run);
                }

                // The earlier group name is kept if it still exists after the rebuild. If it does
                // not, the first item is selected, or -1 when the list is empty.
                var secim = PrintSheetSizeCombo.Items.IndexOf(seciliRun);
                PrintSheetSizeCombo.SelectedIndex = secim >= 0 ? secim : (PrintSheetSizeCombo.Items.Count > 0 ? 0 : -1);

                RefreshProfiles(seciliReceiver);
                FillResultsGrid();
            }
            finally
            {
                isLoading = oncekiYukleniyor;
            }

            // These run after the flag has been restored, once both combos and the grid have their
            // final contents.
            UpdateSummary();
            RefreshPlotPanels();
        }

        /// <summary>
        /// Clears the profile combo and returns with it empty when the selected group name is not a
        /// key in groupsByName, which includes the empty string used when nothing is selected. Each
        /// entry becomes a ProfileItem, sorted by Id. If several entries share selectedId, the last
        /// one added is the one selected.
        /// </summary>
        private void RefreshProfiles(int selectedId = -1)
        {
            PrintSheetSourceCombo.Items.Clear();
            var runAdi = PrintSheetSizeCombo.SelectedItem?.ToString() ?? string.Empty;
            if (!groupsByName.TryGetValue(runAdi, out var run))
            {
                return;
            }

            var secilenIndex = -1;
            foreach (var receiver in run.Lookup.Values.OrderBy(v => v.Id))
            {
                var model = new ProfileItem();
                model.Index = receiver.Id;
                model.Value = receiver.Depth;

                // Items.Add returns the position of the new item, so that position can be used as
                // SelectedIndex directly.
                var eklenenIndex = PrintSheetSourceCombo.Items.Add(model);
                if (receiver.Id == selectedId)
                {
                    secilenIndex = eklenenIndex;
                }
            }

            // If no Id matched, the first profile is selected, or -1 when the group has no
            // entries.
            PrintSheetSourceCombo.SelectedIndex = secilenIndex >= 0 ? secilenIndex : (PrintSheetSourceCombo.Items.Count > 0 ? 0 : -1);
        }

        /// <summary>
        /// Runs when the user picks another group. RefreshProfiles is called without an Id, so the
        /// first profile of the new group is selected. The guard keeps the profile combo's own
        /// change event from updating the summary a second time.
        /// </summary>
        private void OnSiteSelectionChanged(object? sender, EventArgs e)
        {
            if (isLoading)
            {
                return;
            }

            var oncekiYukleniyor = isLoading;
            isLoading = true;
            try
            {
                RefreshProfiles();
                FillResultsGrid();
            }
            finally
            {
                isLoading = oncekiYukleniyor;
            }

            UpdateSummary();
            RefreshPlotPanels();
        }

        /// <summary>
        /// The grid lists the whole group, so a change of profile only needs the summary and the
        /// plots redrawn.
        /// </summary>
        private void OnProfileSelectionChanged(object? sender, EventArgs e)
        {
            if (isLoading)
            {
                return;
            }

            UpdateSummary();
            RefreshPlotPanels();
        }

        /// <summary>
        /// Does work only when PrintSheetTab11 is the tab that became selected. It rebuilds
        /// everything, clears the image of each of the ten panels, hidden ones included, and
        /// repaints only the panels that are visible.
        /// </summary>
        private void OnResultsTabSelected(object? sender, EventArgs e)
        {
            if (isLoading || ExportTabs == null || ExportTabs.SelectedTab != PrintSheetTab11)
            {
                return;
            }

            RefreshSites();

            var panels = new[] { NotePanel1, NotePanel2, NotePanel3, NotePanel4, NotePanel5, NotePanel6, NotePanel7, NotePanel8, NotePanel9, NotePanel10 };
            foreach (var panel in panels)
            {
                ClearPanelImage(panel);
                if (panel.Visible)
                {
                    panel.Refresh();
                }
            }
        }

        /// <summary>
        /// Checks the conditions in a fixed order and returns the message of the first one that
        /// fails. The order is: mode index 1, enabled check on, auto depth off, at least one
        /// enabled input record, threshold inside a layer, at least one group, at least one
        /// non-empty group. If all pass, the last message is returned. Reordering the checks
        /// changes which message the user sees.
        /// </summary>
        private string GetValidationMessage()
        {
            if (ModeSelector == null || ModeSelector.SelectedIndex != 1)
            {
                return Resources.Messages.WH();
            }

            if (ModeEnabledCheck == null || !ModeEnabledCheck.Checked)
            {
                return Resources.Messages.VH();
            }

            if (AutoDepthCheck != null && AutoDepthCheck.Checked)
            {
                return Resources.Messages.aQX();
            }

            var candidates = ReadInputRecords();
            if (!candidates.Any(m => m.IsEnabled))
            {
                return Resources.Messages.WA();
            }

            double? threshold = AutoDepthCheck == null || !AutoDepthCheck.Checked
                ? (double?)thresholdInput.Value
                : null;

            // The threshold must fall between the top and bottom depth of at least one layer, ends
            // included. With layers 0–5 and 5–12, a threshold of 5 passes and 12.5 fails. When
            // there are no layers this check is skipped.
            if (threshold != null && Layers.Count > 0 && !Layers.Any(layer => threshold.Value >= layer.GetTopDepth() && threshold.Value <= layer.GetBottomDepth()))
            {
                return Resources.Messages.aQY();
            }

            if (groupsByName.Count == 0)
            {
                return Resources.Messages.vJ();
            }

            if (groupsByName.Values.All(run => run.Lookup.Count == 0))
            {
                return Resources.Messages.nM();
            }

            return Resources.Messages.akm();
        }

        /// <summary>
        /// Clears the grid and adds one row per entry of the selected group, sorted by Height.
        /// Rows.Add fills the cells in column order, so the 27 values below must stay in the same
        /// order as the grid's columns.
        /// </summary>
        private void FillResultsGrid()
        {
            PrintSheetGrid.Rows.Clear();
            var runAdi = PrintSheetSizeCombo.SelectedItem?.ToString() ?? string.Empty;
            if (!groupsByName.TryGetValue(runAdi, out var run))
            {
                return;
            }

            foreach (var qc in run.Lookup.Values.OrderBy(q => q.Height))
            {
                // Optional values that are missing are shown with the same placeholder text used
                // for invalid stress and strain.
                var vpText = qc.MinRatio.HasValue ? qc.MinRatio.Value.ToString(Resources.Messages.es(), b()) : Resources.Messages.ah();
                var svpText = qc.MaxRatio.HasValue ? qc.MaxRatio.Value.ToString(Resources.Messages.es(), b()) : Resources.Messages.ah();
                var accText = qc.ExpectedValue.HasValue ? qc.ExpectedValue.Value.ToString(Resources.Messages.es(), b()) : Resources.Messages.ah();
                // Maps Bias to a band: 0.95 and up, 0.8 and up, 0.5 and up, or anything lower. For
                // example, 0.85 falls in the second band. NaN fails every comparison and gets the
                // last label, and values above 1 get the first. This copy does no clamping, unlike
                // GetQualityLabel.
                var kaliteEtiket = qc.Bias >= 0.95 ? Resources.Messages.BtL() : qc.Bias >= 0.8 ? Resources.Messages.Btk() : qc.Bias >= 0.5 ? Resources.Messages.BtK() : Resources.Messages.Btj();
                // Completed entries get an extra suffix added to their band label.
                if (qc.IsCompleted)
                {
                    kaliteEtiket += Resources.Messages.Btl();
                }

                // Height minus Limit, never below zero. Height 20 with Limit 15 gives 5, and
                // Height 12 with Limit 15 gives 0.
                var yuklenmisAralik = Math.Max(0d, qc.Height - qc.Limit);
                // The smallest finite sample, or 1 when the list is empty or holds no finite
                // values, the same rule as GetMinFiniteL and GetMinFiniteM. For example, [0.9,
                // NaN, 0.7] gives 0.7.
                var vpPenceVisible = qc.Samples.Count > 0 ? qc.Samples.Where(double.IsFinite).DefaultIfEmpty(1d).Min() : 1d;
                var sgPenceVisible = qc.Spectrum.Count > 0 ? qc.Spectrum.Where(double.IsFinite).DefaultIfEmpty(1d).Min() : 1d;

                PrintSheetGrid.Rows.Add(
                    qc.Id,
                    qc.Name,
                    qc.Depth.ToString(Resources.Messages.es(), b()),
                    qc.Porosity.ToString(Resources.Messages.cK(), b()),
                    qc.IsValid ? Resources.Messages.BtM() : Resources.Messages.aDF(),
                    qc.Pressure.ToString(Resources.Messages.cK(), b()),
                    qc.IsValid && double.IsFinite(qc.Stress) ? qc.Stress.ToString(Resources.Messages.cK(), b()) : Resources.Messages.ah(),
                    qc.IsValid && double.IsFinite(qc.Strain) ? qc.Strain.ToString(Resources.Messages.cK(), b()) : Resources.Messages.ah(),
                    qc.UnitWeight.ToString(Resources.Messages.cK(), b()),
                    qc.Friction.ToString(Resources.Messages.gd(), b()),
                    qc.Period.ToString(Resources.Messages.Btm(), b()),
                    DescribeReferenceMode(qc.Settings) + Resources.Messages.BtN() + qc.Amplitude.ToString(Resources.Messages.cI(), b()) + Resources.Messages.BQz(),
                    qc.Acceleration.ToString(Resources.Messages.es(), b()),
                    qc.ShearVelocity.ToString(Resources.Messages.es(), b()),
                    qc.Height.ToString(Resources.Messages.cI(), b()),
                    qc.Thickness.ToString(Resources.Messages.cI(), b()),
                    qc.Ratio.ToString(Resources.Messages.eN(), b()),
                    qc.Bias.ToString(Resources.Messages.gd(), b()),
                    qc.Limit.ToString(Resources.Messages.cI(), b()),
                    yuklenmisAralik.ToString(Resources.Messages.cI(), b()),
                    vpPenceVisible.ToString(Resources.Messages.gd(), b()),
                    sgPenceVisible.ToString(Resources.Messages.gd(), b()),
                    vpText,
                    svpText,
                    accText,
                    qc.RunCount,
                    kaliteEtiket);
            }
        }

        /// <summary>
        /// Non-finite input becomes 0, and the value is then clamped to 0..1 before the bands are
        /// checked. So NaN and negative values get the lowest label, and 1.3 counts as 1 and gets
        /// the highest.
        /// </summary>
        private static string GetQualityLabel(double quality)
        {
            var q = Math.Clamp(double.IsFinite(quality) ? quality : 0, 0.0, 1.0);
            if (q >= 0.95)
            {
                return Resources.Messages.aTw();
            }

            if (q >= 0.8)
            {
                return Resources.Messages.aXl();
            }

            if (q >= 0.5)
            {
                return Resources.Messages.Btn();
            }

            return Resources.Messages.asp();
        }

        /// <summary>
        /// Writes one summary line for the entry chosen by SelectGroupSection. When no entry or
        /// group is chosen, the label shows GetValidationMessage in dark orange instead, so the
        /// user sees why nothing is shown.
        /// </summary>
        private void UpdateSummary()
        {
            if (PrintSheetNoteLabel == null)
            {
                return;
            }

            var qc = SelectGroupSection(out var run);
            if (qc == null || run == null)
            {
                PrintSheetNoteLabel.Text = Lang.Translate(Resources.Messages.WF() + GetValidationMessage());
                PrintSheetNoteLabel.ForeColor = Color.DarkOrange;
                return;
            }

            // The derived values below use the same rules as FillResultsGrid, so the label and the
            // grid row agree.
            var durum = qc.IsRunning ? Resources.Messages.Ow() : Resources.Messages.Ou();
            var vpPenceVisible = qc.Samples.Count > 0 ? qc.Samples.Where(double.IsFinite).DefaultIfEmpty(1d).Min() : 1d;
            var sgPenceVisible = qc.Spectrum.Count > 0 ? qc.Spectrum.Where(double.IsFinite).DefaultIfEmpty(1d).Min() : 1d;
            var yuklenmisAralik = Math.Max(0d, qc.Height - qc.Limit);
            // The pressure, stress and strain part is left out entirely for invalid entries. The
            // whole text goes through Lang.Translate as a single string.
            PrintSheetNoteLabel.Text = Lang.Translate(
                durum +
                Resources.Messages.BoY() + qc.Depth.ToString(Resources.Messages.Cw(), b()) + Resources.Messages.BtO() +
                (qc.IsValid ? Resources.Messages.Bto() : Resources.Messages.ai()) + qc.Porosity.ToString(Resources.Messages.cf(), b()) + Resources.Messages.BtP() +
                (!qc.IsValid ? string.Empty : Resources.Messages.Btp() + qc.Pressure.ToString(Resources.Messages.cf(), b()) +
                 Resources.Messages.BtQ() + qc.Stress.ToString(Resources.Messages.cf(), b()) + Resources.Messages.Btq() +
                 qc.Strain.ToString(Resources.Messages.cf(), b()) + Resources.Messages.HN()) +
                Resources.Messages.BtR() + qc.UnitWeight.ToString(Resources.Messages.cf(), b()) + Resources.Messages.Btr() +
                qc.Friction.ToString(Resources.Messages.CL(), b()) + Resources.Messages.BtS() +
                qc.Period.ToString(Resources.Messages.aO(), b()) + Resources.Messages.cu() + DescribeReferenceMode(qc.Settings) + Resources.Messages.Bts() +
                qc.Acceleration.ToString(Resources.Messages.Cw(), b()) + Resources.Messages.HN() +
                Resources.Messages.BtT() + qc.ShearVelocity.ToString(Resources.Messages.Cw(), b()) + Resources.Messages.Btt() +
                qc.Bias.ToString(Resources.Messages.Cw(), b()) + Resources.Messages.BtU() +
                qc.Attenuation.ToString(Resources.Messages.cD(), b()) + Resources.Messages.Btu() +
                Resources.Messages.BtV() + qc.Limit.ToString(Resources.Messages.cD(), b()) + Resources.Messages.Btv() +
                yuklenmisAralik.ToString(Resources.Messages.cD(), b()) + Resources.Messages.BtW() +
                Resources.Messages.Btw() + vpPenceVisible.ToString(Resources.Messages.Cw(), b()) + Resources.Messages.BtX() +
                sgPenceVisible.ToString(Resources.Messages.Cw(), b()) + Resources.Messages.HN() +
                GetQualityLabel(qc.Bias) + Resources.Messages.HN() + (qc.IsRunning ? Resources.Messages.ayU() : Resources.Messages.ayV()));

            // Running is checked before completed, so an entry that is both shows Firebrick. Any
            // other entry shows DarkGreen.
            PrintSheetNoteLabel.ForeColor = qc.IsRunning ? Color.Firebrick : qc.IsCompleted ? Color.DarkOrange : Color.DarkGreen;
        }

        /// <summary>
        /// Returns false for any panel other than the ten, or when no entry is chosen. Otherwise it
        /// returns what the drawing helper reports, and the helpers return false when fewer than
        /// two finite points remain. Panels 1 to 6 plot series of the chosen entry against its
        /// Layers values on x. Panels 7 to 10 plot one value per entry of the group against Height.
        /// </summary>
        private bool DrawPanel(Panel panel, Graphics graphics, RectangleF bounds, Font font, Brush brush)
        {
            var panelGecerli = panel == NotePanel1 || panel == NotePanel2 || panel == NotePanel3 || panel == NotePanel4 || panel == NotePanel5 || panel == NotePanel6 || panel == NotePanel7 || panel == NotePanel8 || panel == NotePanel9 || panel == NotePanel10;
            if (!panelGecerli)
            {
                return false;
            }

            var stage = SelectGroupSection(out var run);
            if (stage == null || run == null)
            {
                return false;
            }

            if (panel == NotePanel1)
            {
                return DrawTimeHistoryPlot(graphics, bounds, font, brush, stage.Layers, stage.Displacements, Resources.Messages.Ep(), Resources.Messages.BTn(), Color.Firebrick, null, null, false, false, null, null);
            }

            if (panel == NotePanel2)
            {
                return DrawTimeHistoryPlot(graphics, bounds, font, brush, stage.Layers, stage.Forces, Resources.Messages.Ep(), Resources.Messages.aP(), Color.DarkOrange, null, null, false, false, null, null);
            }

            if (panel == NotePanel3)
            {
                // Panel 3 plots Height minus each force value. For example, Height 30 with forces
                // [2, 5] gives [28, 25].
                var hamKonilifte = stage.Forces.Select(v => stage.Height - v).ToList();
                return DrawLineSeries(graphics, bounds, font, brush, stage.Layers, hamKonilifte, Resources.Messages.Ep(), Resources.Messages.aP(), Color.SeaGreen);
            }

            if (panel == NotePanel4)
            {
                return DrawTimeHistoryPlot(graphics, bounds, font, brush, stage.Layers, stage.Accelerations, Resources.Messages.Ep(), Resources.Messages.Blj(), Color.MediumPurple, null, null, false, false, null, null);
            }

            if (panel == NotePanel5)
            {
                return DrawClampedSeries(graphics, bounds, font, brush, stage.Layers, stage.Samples, Resources.Messages.BTo(), Color.RoyalBlue);
            }

            if (panel == NotePanel6)
            {
                return DrawClampedSeries(graphics, bounds, font, brush, stage.Layers, stage.Spectrum, Resources.Messages.BTP(), Color.DarkCyan);
            }

            // Sorting by Height makes the line-style plots join the entries in height order.
            var receiverlar = run.Lookup.Values.OrderBy(q => q.Height).ToList();
            // This uses the form's Layers, not the entry's own. The bottom depth of the last layer
            // is passed to the plots, or null when there are no layers.
            double? alt = Layers.Count > 0
                ? Layers[Layers.Count - 1].GetBottomDepth()
                : null;

            if (panel == NotePanel7)
            {
                return DrawScatterPlot(graphics, bounds, font, brush, receiverlar.Select(q => q.Bias).ToList(), receiverlar.Select(q => q.Height).ToList(),
                    Resources.Messages.Blk(), Color.Firebrick, alt, ChartStyle.Line);
            }

            if (panel == NotePanel8)
            {
                return DrawScatterPlot(graphics, bounds, font, brush, receiverlar.Select(q => q.Limit).ToList(), receiverlar.Select(q => q.Height).ToList(),
                    Resources.Messages.aP(), Color.DarkOrange, alt, ChartStyle.Line);
            }

            if (panel == NotePanel9)
            {
                return DrawCurve(graphics, bounds, font, brush, receiverlar.Select(GetMinFiniteL).ToList(), receiverlar.Select(q => q.Height).ToList(),
                    Resources.Messages.Bln(), Color.RoyalBlue, alt);
            }

            // Only NotePanel10 can get here, because the first check limited the panel to the ten
            // known ones and NotePanel1 to NotePanel9 returned above.
            return DrawCurve(graphics, bounds, font, brush, receiverlar.Select(GetMinFiniteM).ToList(), receiverlar.Select(q => q.Height).ToList(),
                Resources.Messages.Blo(), Color.DarkCyan, alt);
        }

        /// <summary>
        /// Same rule as the grid: the smallest finite sample, or 1 when the list is empty or holds
        /// no finite values.
        /// </summary>
        private static double GetMinFiniteL(AnalysisResult6 stage)
        {
            if (stage.Samples.Count <= 0)
            {
                return 1d;
            }

            return stage.Samples.Where(double.IsFinite).DefaultIfEmpty(1d).Min();
        }

        private static double GetMinFiniteM(AnalysisResult6 stage)
        {
            if (stage.Spectrum.Count <= 0)
            {
                return 1d;
            }

            return stage.Spectrum.Where(double.IsFinite).DefaultIfEmpty(1d).Min();
        }

        /// <summary>
        /// Pairs x and y by index up to the length of the shorter list and drops any pair with a
        /// non-finite part. At least two pairs must remain, or nothing is drawn. If all x values
        /// are equal, the range is widened to n..n+1 so that the division by o - n below is never
        /// by zero.
        /// </summary>
        private static bool DrawLineSeries(Graphics graphics, RectangleF bounds, Font font, Brush brush, IReadOnlyList<double> xValues, IReadOnlyList<double> yValues, string xLabel, string yLabel, Color color)
        {
            var dogrumuEsitle = Math.Min(xValues.Count, yValues.Count);

            var filtreliIndexler = Enumerable.Range(0, dogrumuEsitle)
                .Where(i => double.IsFinite(xValues[i]) && double.IsFinite(yValues[i]))
                .ToList();

            if (filtreliIndexler.Count < 2)
            {
                return false;
            }

            var n = filtreliIndexler.Min(i => xValues[i]);
            var o = filtreliIndexler.Max(i => xValues[i]);
            if (o <= n)
            {
                o = n + 1;
            }

            var yMin = filtreliIndexler.Min(i => yValues[i]);
            var yMax = filtreliIndexler.Max(i => yValues[i]);
            var (altSinir, ustSinir, _) = NiceRange(yMin, yMax, false);
            // If NiceRange returns an empty or inverted range, the raw y range padded by 0.5 on
            // each side is used instead.
            if (ustSinir <= altSinir)
            {
                altSinir = yMin - 0.5;
                ustSinir = yMax + 0.5;
            }

            using var kalem = new Pen(color, 1.6f);
            // The clip keeps the line inside the bounds. Restoring the saved state removes the
            // clip again before DrawGridAndAxes runs.
            var onceki = graphics.Save();
            graphics.SetClip(bounds);
            PointF? vanceki = null;

            // Thins the points to keep the number drawn down. With 10,000 points and a width of
            // 300, the step is 10000 / max(800, 900) = 11, so every 11th point is drawn; with
            // 1,000 points the step is 1 and all are drawn. When the step is above 1, the last
            // point may be skipped.
            var adim = Math.Max(1, filtreliIndexler.Count / Math.Max(800, (int)bounds.Width * 3));
            for (var k = 0; k < filtreliIndexler.Count; k += adim)
            {
                var i = filtreliIndexler[k];
                var x = bounds.Left + (float)((xValues[i] - n) / (o - n) * bounds.Width);
                // The y value is measured up from the bottom edge, because screen y grows
                // downward: altSinir maps to the bottom and ustSinir to the top.
                var y = bounds.Bottom - (float)((yValues[i] - altSinir) / (ustSinir - altSinir) * bounds.Height);
                var v = new PointF(x, y);
                if (vanceki.HasValue)
                {
                    graphics.DrawLine(kalem, vanceki.Value, v);
                }

                vanceki = v;
            }

            graphics.Restore(onceki);

            DrawGridAndAxes(graphics, bounds, font, brush, n, o, altSinir, ustSinir, xLabel, yLabel, false, false, false, null, null, null);
            return true;
        }

        /// <summary>
        /// Works like DrawLineSeries, but each y value is clamped to 0..1 and the vertical range is
        /// fixed at the top to 1. The lower bound is the smallest clamped y minus 0.05, rounded
        /// down to a multiple of 0.05 and kept at 0 or more. For example, a minimum of 0.83 gives
        /// 0.78 × 20 = 15.6, floor 15, so 0.75.
        /// </summary>
        private static bool DrawClampedSeries(Graphics graphics, RectangleF bounds, Font font, Brush brush, IReadOnlyList<double> xValues, IReadOnlyList<double> yValues, string yLabel, Color color)
        {
            var dogrumuEsitle = Math.Min(xValues.Count, yValues.Count);

            var filtreliIndexler = Enumerable.Range(0, dogrumuEsitle)
                .Where(i => double.IsFinite(xValues[i]) && double.IsFinite(yValues[i]))
                .ToList();

            if (filtreliIndexler.Count < 2)
            {
                return false;
            }

            var n = filtreliIndexler.Min(i => xValues[i]);
            var o = filtreliIndexler.Max(i => xValues[i]);
            if (o <= n)
            {
                o = n + 1;
            }

            var minR = Math.Clamp(filtreliIndexler.Min(i => yValues[i]), 0.0, 1.0);
            var visibleMinimum = Math.Max(0.0, Math.Floor((minR - 0.05) * 20.0) / 20.0);
            var visibleMaximum = 1.0;
            if (visibleMaximum <= visibleMinimum + 1e-09) visibleMinimum = Math.Max(0.0, visibleMaximum - 0.1);

            using var kalem = new Pen(color, 1.6f);
            var onceki = graphics.Save();
            graphics.SetClip(bounds);
            PointF? vanceki = null;

            var adim = Math.Max(1, filtreliIndexler.Count / Math.Max(800, (int)bounds.Width * 3));
            for (var k = 0; k < filtreliIndexler.Count; k += adim)
            {
                var i = filtreliIndexler[k];
                // Clamping here as well keeps values above 1 or below 0 from drawing outside the
                // vertical range.
                var qVisible = Math.Clamp(yValues[i], 0.0, 1.0);
                var x = bounds.Left + (float)((xValues[i] - n) / (o - n) * bounds.Width);
                var y = bounds.Bottom - (float)((qVisible - visibleMinimum) / (visibleMaximum - visibleMinimum) * bounds.Height);
                var v = new PointF(x, y);
                if (vanceki.HasValue)
                {
                    graphics.DrawLine(kalem, vanceki.Value, v);
                }

                vanceki = v;
            }

            graphics.Restore(onceki);

            // The x label is fixed, and the same 0.05 used to round the lower bound is passed
            // along to DrawGridAndAxes.
            DrawGridAndAxes(graphics, bounds, font, brush, n, o, visibleMinimum, visibleMaximum, Resources.Messages.Ep(), yLabel, false, false, false, 0.05, null, null);
            return true;
        }
    }
}
