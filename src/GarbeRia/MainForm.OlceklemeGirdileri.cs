/*
 * Keeps the scaling inputs of the main form in step with the selected mode (index 0, 1 or 2 of
 * ReportFormatCombo), and scales a record's response spectrum to a target spectrum. Edits to the
 * title, range and mode controls go through RefreshInputState, which rewrites the range boxes,
 * while RestoreResults and ResetResults rebuild or clear the shared result state (records2,
 * pendingResults, the peak and scale fields and the preview grid). The flags ShowGrid and
 * IsCancelRequested are raised around programmatic text writes so that the edit handlers here skip
 * them. ScaleRecordToTarget fits one factor by least squares, passes it through the Karar decision
 * and returns fit errors together with spectra on a dense period grid.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Dialogs;
using Estimating;

namespace GarbeRia
{
    public partial class MainForm : Form
    {
        private void OnFormResized(object sender, EventArgs e)
        {
            // While ValidatePeriodInput is putting back the old title text, IsCancelRequested is
            // true, and this handler must not react to that write.
            if (IsCancelRequested)
            {
                return;
            }
            // With results present, a title edit waits until the box loses focus, where
            // ValidatePeriodInput can confirm it, instead of reacting to each keystroke.
            if (records2.Count > 0 && ReportTitleBox.Focused)
            {
                return;
            }
            RefreshInputState();
            // RefreshResultsView is skipped until the window handle exists, for example during
            // form construction.
            if (!IsHandleCreated)
            {
                return;
            }
            RefreshResultsView();
        }

        private void WireTextBoxEvents()
        {
            ReportTitleBox.Enter += OnNotesChanged;
            ReportTitleBox.Validating += OnFormClosing;
        }

        /// <summary>
        /// Accepts a new title value only after confirmation when results exist, because a change
        /// makes the current records2 invalid.
        /// </summary>
        private void ValidatePeriodInput()
        {
            string text = ReportTitleBox.Text;
            // Text that differs only in leading or trailing spaces counts as unchanged, so no
            // prompt appears.
            if (string.Equals(text.Trim(), defaultUnit.Trim(), StringComparison.Ordinal))
            {
                return;
            }
            // With nothing computed there is nothing to lose, so the new value is taken silently.
            if (records2.Count == 0)
            {
                defaultUnit = text;
                return;
            }
            string message = Resources.Messages.Bfe() + defaultUnit + Resources.Messages.BfF() + text + Resources.Messages.Bff();
            // The prompt defaults to Button2 (No), so pressing Enter keeps the old value and the
            // results.
            if (MessageDialogs.ShowMessage(this, Lang.Translate(message + Resources.Messages.BfG()), Lang.Translate(Resources.Messages.BBo()), MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
            {
                defaultUnit = text;
                RefreshInputState();
                ResetResults();
                return;
            }
            // On No the old text is written back, and the flag stops OnFormResized from treating
            // that write as a new edit; finally clears the flag even if the assignment throws.
            IsCancelRequested = true;
            try
            {
                ReportTitleBox.Text = defaultUnit;
            }
            finally
            {
                IsCancelRequested = false;
            }
        }

        private void OnRangeInputChanged(object sender, EventArgs e)
        {
            // Any change to a range input only recomputes the displayed range boxes; results are
            // left as they are.
            RefreshInputState();
        }

        private void OnPlaceholderClick(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Turns a user edit of the two range boxes into overrides, only in mode 0 and only for
        /// real user input.
        /// </summary>
        private void OnCustomRangeEdited(object sender, EventArgs e)
        {
            // ShowGrid is true while RefreshInputState writes these boxes itself, so those writes
            // return here without becoming overrides.
            if (ShowGrid || !IsHandleCreated || ReportFormatCombo.SelectedIndex != 0)
            {
                return;
            }
            // ShowLegend marks that overrides are now in force; RefreshInputState then shows them
            // in place of values derived from the title box.
            ShowLegend = true;
            // Only finite positive numbers replace an override, so text such as "0", "-1" or a
            // partial entry leaves the previous override in place.
            if (TryParseNumber(ReportAuthorBox.Text, out double scale) && double.IsFinite(scale) && scale > 0.0)
            {
                ScaleFactorOverride = scale;
            }
            if (TryParseNumber(ReportSiteBox.Text, out double period) && double.IsFinite(period) && period > 0.0)
            {
                PeriodOverride = period;
            }
            // When IsSpectrumValid is set, the records held in pendingResults are brought back and
            // the current scaling is dropped.
            if (IsSpectrumValid)
            {
                RestoreResults();
            }
            if (records2.Count > 0)
            {
                InfoLabel.Text = Lang.Translate(Resources.Messages.aDM());
            }
        }

        /// <summary>
        /// Moves pendingResults into records2, rebuilds the preview grid from them and clears the
        /// scale and peak state, but unlike ResetResults it does not call ResetScaling.
        /// </summary>
        private void RestoreResults()
        {
            // An empty pending list leaves records2 and the grid untouched.
            if (pendingResults.Count == 0)
            {
                return;
            }
            records2.Clear();
            records2.AddRange(pendingResults);
            // pendingResults is emptied after the copy, so a second call is a no-op.
            pendingResults.Clear();
            ReportPreviewGrid.Rows.Clear();
            foreach (AnalysisResult2 result in records2)
            {
                AppendResultRow(result);
            }
            IsSpectrumValid = false;
            HasResults = false;
            baseScale = 1.0;
            bestRatio = double.NaN;
            scaleFactor = 1.0;
            PeakAcceleration = 0.0;
            PeakVelocity = 0.0;
            PeakDisplacement = 0.0;
            historyValues.Clear();
        }

        /// <summary>
        /// Reacts to a change of calculation input by refreshing the range boxes and, if
        /// IsSpectrumValid is set, falling back to the pending unscaled results.
        /// </summary>
        private void OnCalculationChanged(object sender, EventArgs e)
        {
            if (!IsHandleCreated)
            {
                return;
            }
            RefreshInputState();
            if (IsSpectrumValid)
            {
                RestoreResults();
                // The button needs records to act on and stays disabled in mode 2.
                ClearCacheButton.Enabled = records2.Count > 0 && ReportFormatCombo.SelectedIndex != 2;
                ClearCacheButton.Text = Lang.Translate(Resources.Messages.aMO());
            }
            RefreshResultsView();
        }

        /// <summary>
        /// Rewrites ReportAuthorBox and ReportSiteBox to show the current range, choosing among
        /// user overrides, cleared boxes and values derived from the number in ReportTitleBox.
        /// </summary>
        private void RefreshInputState()
        {
            // Returns early when any of the three boxes is not yet created, so it can be called
            // during setup.
            if (ReportTitleBox == null || ReportAuthorBox == null || ReportSiteBox == null)
            {
                return;
            }
            // Mode 0 is the only mode where the range boxes are editable and where the range comes
            // from seismicModel.
            bool flag = ReportFormatCombo != null && ReportFormatCombo.SelectedIndex == 0;
            ReportAuthorBox.ReadOnly = !flag;
            ReportSiteBox.ReadOnly = !flag;
            QueueLabel.Text = Lang.Translate(flag ? Resources.Messages.BfH() : Resources.Messages.Bfg());
            ErrorLabel.Text = Lang.Translate(flag ? Resources.Messages.BfI() : Resources.Messages.Bfh());
            // In mode 0, once both overrides exist they are shown as entered; the ShowGrid guard
            // stops OnCustomRangeEdited from treating this write as a user edit.
            if (flag && ShowLegend && ScaleFactorOverride.HasValue && PeriodOverride.HasValue)
            {
                ShowGrid = true;
                try
                {
                    ReportAuthorBox.Text = ScaleFactorOverride.Value.ToString(Resources.Messages.Cw(), FormatCulture());
                    ReportSiteBox.Text = PeriodOverride.Value.ToString(Resources.Messages.Cw(), FormatCulture());
                }
                finally
                {
                    ShowGrid = false;
                }
                return;
            }
            // A title value that is missing, non-numeric, infinite or not positive gives no range
            // to derive.
            if (!TryParseNumber(ReportTitleBox.Text, out double value) || !double.IsFinite(value) || value <= 0.0)
            {
                // The boxes are cleared unless the user is editing overrides in mode 0, where
                // typed text is kept.
                if (!flag || !ShowLegend)
                {
                    ShowGrid = true;
                    try
                    {
                        ReportAuthorBox.Text = Resources.Messages.ah();
                        ReportSiteBox.Text = Resources.Messages.ah();
                    }
                    finally
                    {
                        ShowGrid = false;
                    }
                }
                return;
            }
            // Range bounds come from the two numeric inputs, or default to 0.2 and 1.5 when those
            // controls do not exist.
            double num = (CacheSizeInput != null) ? (double)CacheSizeInput.Value : 0.2;
            double num2 = (LogLimitInput != null) ? (double)LogLimitInput.Value : 1.5;
            // Bounds must satisfy 0 < min < max; otherwise both fall back to 0.2 and 1.5. The
            // negated comparisons also catch NaN.
            if (!(num > 0.0) || !(num2 > num))
            {
                num = 0.2;
                num2 = 1.5;
            }
            // Mode 0 takes its bounds from seismicModel.RangeMin and RangeMax instead of the
            // inputs.
            double num3 = flag ? seismicModel.RangeMin : num;
            double num4 = flag ? seismicModel.RangeMax : num2;
            ShowGrid = true;
            try
            {
                // Both bounds are multiplied by the title value, for example a title value of 2
                // with bounds 0.2 and 1.5 shows 0.4 and 3.
                ReportAuthorBox.Text = (num3 * value).ToString(Resources.Messages.Cw(), FormatCulture());
                ReportSiteBox.Text = (num4 * value).ToString(Resources.Messages.Cw(), FormatCulture());
            }
            finally
            {
                ShowGrid = false;
            }
        }

        /// <summary>
        /// A mode change updates the controls, redraws the layout for the new mode and then
        /// discards all results, since they belong to the previous mode.
        /// </summary>
        private void OnModeSelected(object sender, EventArgs e)
        {
            UpdateControlStates2();
            UpdateModeView();
            ResetResults();
        }

        /// <summary>
        /// Sets visibility, fixed layout positions, texts and the preview column header for the
        /// current mode (0, 1 or 2).
        /// </summary>
        private void UpdateModeView()
        {
            int mode = ReportFormatCombo.SelectedIndex;
            bool firstMode = mode == 0;
            bool secondMode = mode == 1;
            bool thirdMode = mode == 2;
            ReportMetaGroup.Visible = false;
            ReportClientBox.Enabled = firstMode;
            ReportClientBox.ReadOnly = true;
            if (firstMode)
            {
                // In mode 0 ReportClientBox shows damping and frequency joined by a separator; it
                // is always read-only here.
                ReportClientBox.Text = seismicModel.Damping.ToString(Resources.Messages.cD(), FormatCulture()) + Resources.Messages.Bfi() + seismicModel.Frequency.ToString(Resources.Messages.cD(), FormatCulture());
            }
            else
            {
                ReportClientBox.Text = Resources.Messages.ah();
            }
            // Calling this after the client box update makes the range boxes follow the new mode's
            // read-only state and bounds.
            RefreshInputState();
            WarningLabel.Text = Lang.Translate(firstMode ? Resources.Messages.anY() : Resources.Messages.BfJ());
            ResetReportButton.Location = new Point(12, 148);
            ExportProgress.Location = new Point(12, 190);
            InfoLabel.Location = new Point(12, 210);
            ReportPreviewGrid.Location = new Point(12, 248);
            ReportPreviewGrid.Size = new Size(258, 145);
            ReportChartGroup.Size = new Size(286, 408);
            ExportGroup.Location = new Point(6, 1022);
            ResetReportButton.Text = Lang.Translate(Resources.Messages.avz());
            // Each mode branch returns after setting its own header and ClearCacheButton state; an
            // index outside 0 to 2 leaves both unchanged.
            if (firstMode)
            {
                ReportPreviewValueColumn.HeaderText = Lang.Translate(Resources.Messages.axO());
                ClearCacheButton.Enabled = records2.Count > 0;
                string methodText = seismicModel.MethodIndex == 1 ? Resources.Messages.BfK() : Resources.Messages.Bfk();
                // The info text summarises the method, the iteration count and the depth from
                // seismicModel.
                string text = Resources.Messages.Bfj() + methodText + Resources.Messages.HN() + Resources.Messages.BfL() + seismicModel.IterationCount + Resources.Messages.Bfl() + FormatValue2(seismicModel.Depth);
                InfoLabel.Text = Lang.Translate(text);
                return;
            }
            if (secondMode)
            {
                ReportPreviewValueColumn.HeaderText = Lang.Translate(Resources.Messages.BfM());
                ClearCacheButton.Enabled = records2.Count > 0;
                return;
            }
            if (thirdMode)
            {
                ReportPreviewValueColumn.HeaderText = Lang.Translate(Resources.Messages.aAG());
                // Mode 2 never allows ClearCacheButton, matching the checks in
                // OnCalculationChanged and ResetResults.
                ClearCacheButton.Enabled = false;
                InfoLabel.Text = Lang.Translate(Resources.Messages.aSf());
            }
        }

        /// <summary>
        /// Copies seismicModel into the numeric and check controls, null-checking each one so a
        /// partly built form is not a problem.
        /// </summary>
        private void LoadSettingsIntoControls()
        {
            if (ReportLanguageCombo != null)
            {
                // MethodIndex is clamped to 0..1 because the combo offers two entries.
                ReportLanguageCombo.SelectedIndex = Math.Clamp(seismicModel.MethodIndex, 0, 1);
            }
            if (ReportCopiesInput != null)
            {
                // Each value is clamped into the control's Minimum..Maximum because
                // NumericUpDown.Value throws ArgumentOutOfRangeException outside that range; an
                // out-of-range setting is shown at the nearest limit.
                ReportCopiesInput.Value = Math.Clamp((decimal)seismicModel.Depth, ReportCopiesInput.Minimum, ReportCopiesInput.Maximum);
            }
            if (ReportPageInput != null)
            {
                ReportPageInput.Value = Math.Clamp(seismicModel.LayerCount, (int)ReportPageInput.Minimum, (int)ReportPageInput.Maximum);
            }
            if (ReportMarginInput != null)
            {
                ReportMarginInput.Value = Math.Clamp((decimal)seismicModel.Tolerance, ReportMarginInput.Minimum, ReportMarginInput.Maximum);
            }
            if (ReportDpiInput != null)
            {
                ReportDpiInput.Value = Math.Clamp(seismicModel.IterationCount, (int)ReportDpiInput.Minimum, (int)ReportDpiInput.Maximum);
            }
            if (ReportWidthInput != null)
            {
                ReportWidthInput.Value = Math.Clamp(seismicModel.Seed, (int)ReportWidthInput.Minimum, (int)ReportWidthInput.Maximum);
            }
            if (ReportHeightInput != null)
            {
                ReportHeightInput.Value = Math.Clamp((decimal)seismicModel.Strain, ReportHeightInput.Minimum, ReportHeightInput.Maximum);
            }
            if (ReportScaleInput != null)
            {
                ReportScaleInput.Value = Math.Clamp(seismicModel.MaxSteps, (int)ReportScaleInput.Minimum, (int)ReportScaleInput.Maximum);
            }
            if (ReportIncludeGridCheck != null)
            {
                ReportIncludeGridCheck.Checked = seismicModel.UseDamping;
            }
            if (ReportIncludeNotesCheck != null)
            {
                ReportIncludeNotesCheck.Checked = seismicModel.UseSecondary;
            }
            // The damping and frequency text is written only in mode 0, matching UpdateModeView.
            if (ReportClientBox != null && ReportFormatCombo?.SelectedIndex == 0)
            {
                ReportClientBox.Text = seismicModel.Damping.ToString(Resources.Messages.cD(), FormatCulture()) + Resources.Messages.Bfi() + seismicModel.Frequency.ToString(Resources.Messages.cD(), FormatCulture());
            }
        }

        private void OnEditAlphaList(object sender, EventArgs e)
        {
            // The editor is offered only the names of the loaded groundMotions, so it cannot run
            // while none are loaded.
            List<string> names = groundMotions.Select(record => record.Name).ToList();
            if (names.Count == 0)
            {
                MessageDialogs.ShowMessage(this, Lang.Translate(Resources.Messages.Bfm()), Lang.Translate(Resources.Messages.BfN()), MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            using (AlphaEditorForm editor = new AlphaEditorForm(names, alphaList))
            {
                if (editor.ShowDialog(this) != DialogResult.OK)
                {
                    return;
                }
                // The edited list replaces alphaList and all results are reset, since the factors
                // chosen in ScaleRecordToTarget depend on it.
                alphaList = editor.Alphas;
                ResetResults();
                // The info text reports the number of entries in Sayi, or a different message when
                // the list is empty.
                if (alphaList.Sayi != 0)
                {
                    InfoLabel.Text = Lang.Translate(Resources.Messages.Bfn() + alphaList.Sayi + Resources.Messages.BfO());
                }
                else
                {
                    InfoLabel.Text = Lang.Translate(Resources.Messages.Bfo());
                }
            }
        }

        private void OnEditSettings(object sender, EventArgs e)
        {
            using (SeismicSettingsForm settingsForm = new SeismicSettingsForm(seismicModel))
            {
                if (settingsForm.ShowDialog(this) != DialogResult.OK)
                {
                    return;
                }
                // The dialog's settings are cloned, so seismicModel does not share its object with
                // the dialog after disposal.
                seismicModel = settingsForm.Settings.Clone();
                try
                {
                    // A failed save only warns; the new settings still take effect in memory for
                    // this session.
                    SettingsStorage.SaveSettings(seismicModel);
                }
                catch (Exception ex)
                {
                    MessageDialogs.ShowMessage(this, Lang.Translate(Resources.Messages.apK() + ex.Message), Lang.Translate(Resources.Messages.apH()), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                // The controls are reloaded before UpdateModeView so the mode 0 texts use the new
                // damping, frequency, method, iteration count and depth.
                LoadSettingsIntoControls();
                UpdateModeView();
                // Existing mode 0 results were computed with the old settings, so the user is
                // told, but they are not cleared.
                if (records2.Count > 0 && ReportFormatCombo.SelectedIndex == 0)
                {
                    InfoLabel.Text = Lang.Translate(Resources.Messages.apT());
                }
            }
        }

        /// <summary>
        /// Switches many captions between a scaled and an unscaled wording, depending on whether a
        /// factor other than 1 is in effect.
        /// </summary>
        private void UpdateLabels()
        {
            // The directional mean counts only when it differs from 1 by more than 1e-9, so a mean
            // of 1.0000000001 still reads as unscaled.
            bool alternative = IsDirectionalMatch && Math.Abs(alternativeSpectralMean - 1.0) > 1E-09;
            // Scaled wording is used when results exist with scaleFactor away from 1, or when the
            // directional mean applies.
            bool flag = (HasResults && Math.Abs(scaleFactor - 1.0) > 1E-09) || alternative;
            // The status line shows the directional mean when it applies and scaleFactor
            // otherwise, with an extra marker text in the directional case.
            double shownFactor = alternative ? alternativeSpectralMean : scaleFactor;
            if (UpdateTab != null)
            {
                UpdateTab.Text = Lang.Translate(flag ? Resources.Messages.aei() : Resources.Messages.aWu());
            }
            if (ImportOptionsTab != null)
            {
                ImportOptionsTab.Text = Lang.Translate(flag ? Resources.Messages.aeh() : Resources.Messages.aWu());
            }
            if (ShortcutActionColumn != null)
            {
                ShortcutActionColumn.HeaderText = Lang.Translate(flag ? Resources.Messages.aeg() : Resources.Messages.aWd());
            }
            if (UpdateGroup != null)
            {
                UpdateGroup.Text = Lang.Translate(flag ? Resources.Messages.aen() : Resources.Messages.aWz());
            }
            if (BackupGroup != null)
            {
                BackupGroup.Text = Lang.Translate(flag ? Resources.Messages.aee() : Resources.Messages.aWt());
            }
            if (ScheduleGroup != null)
            {
                ScheduleGroup.Text = Lang.Translate(flag ? Resources.Messages.aed() : Resources.Messages.aWs());
            }
            if (LogLevelColumn != null)
            {
                LogLevelColumn.HeaderText = Lang.Translate(flag ? Resources.Messages.aep() : Resources.Messages.aWe());
            }
            if (LogMessageColumn != null)
            {
                LogMessageColumn.HeaderText = Lang.Translate(flag ? Resources.Messages.aef() : Resources.Messages.aWc());
            }
            if (PluginNameColumn != null)
            {
                PluginNameColumn.HeaderText = Lang.Translate(flag ? Resources.Messages.aec() : Resources.Messages.aWb());
            }
            if (ReportNoteGroup != null)
            {
                ReportNoteGroup.Text = Lang.Translate(flag ? Resources.Messages.aeo() : Resources.Messages.aWr());
            }
            if (ReportPreviewValueColumn != null)
            {
                ReportPreviewValueColumn.HeaderText = Lang.Translate(flag ? Resources.Messages.aek() : Resources.Messages.BfM());
            }
            if (ReportPreviewUnitColumn != null)
            {
                ReportPreviewUnitColumn.HeaderText = Lang.Translate(flag ? Resources.Messages.Bfp() : Resources.Messages.BfP());
            }
            if (ReportPreviewStatusColumn != null)
            {
                ReportPreviewStatusColumn.HeaderText = Lang.Translate(flag ? Resources.Messages.BfQ() : Resources.Messages.afO());
            }
            if (ReportPreviewNoteColumn != null)
            {
                ReportPreviewNoteColumn.HeaderText = Lang.Translate(flag ? Resources.Messages.Bfq() : Resources.Messages.acI());
            }
            if (ExportStatusLabel != null)
            {
                ExportStatusLabel.Text = Lang.Translate(flag ? (Resources.Messages.BfR() + FormatValue2(shownFactor) + (alternative ? Resources.Messages.Bfr() : Resources.Messages.ai()) + Resources.Messages.BfS()) : Resources.Messages.amO());
            }
        }

        /// <summary>
        /// Clears all scaling and result state, including pendingResults, empties the grid and
        /// resets labels; callers use it whenever inputs make results stale.
        /// </summary>
        private void ResetResults()
        {
            ResetScaling();
            records2.Clear();
            IsSpectrumValid = false;
            HasResults = false;
            baseScale = 1.0;
            bestRatio = double.NaN;
            scaleFactor = 1.0;
            PeakAcceleration = 0.0;
            PeakVelocity = 0.0;
            PeakDisplacement = 0.0;
            historyValues.Clear();
            pendingResults.Clear();
            if (ReportPreviewGrid != null)
            {
                ReportPreviewGrid.Rows.Clear();
            }
            if (InfoLabel != null)
            {
                InfoLabel.Text = Lang.Translate(Resources.Messages.aLI());
            }
            if (ClearCacheButton != null)
            {
                // records2 was just cleared, so this evaluates to false, and short-circuiting
                // means ReportFormatCombo is not read here.
                ClearCacheButton.Enabled = records2.Count > 0 && ReportFormatCombo.SelectedIndex != 2;
                ClearCacheButton.Text = Lang.Translate(Resources.Messages.aMO());
            }
            if (SettingsHintLabel != null)
            {
                SettingsHintLabel.Text = Lang.Translate(Resources.Messages.abN());
            }
            RefreshResultsView();
        }

        /// <summary>
        /// Adds one preview row, formatting manual entries differently from fitted ones.
        /// </summary>
        private void AppendResultRow(AnalysisResult2 result)
        {
            // A title starting with the Bfs resource prefix, ignoring case, marks a manual row;
            // such rows show SampleCount and a summary instead of the factor.
            bool isManual = result.Title.StartsWith(Resources.Messages.Bfs(), StringComparison.OrdinalIgnoreCase);
            // Fitted rows show Beta, the factor actually applied, plus a marker when Enabled is
            // set.
            object alphaCell = isManual
                ? result.SampleCount.ToString(FormatCulture())
                : FormatValue2(result.Beta) + (result.Enabled ? Resources.Messages.BfT() : string.Empty);
            // Period, Frequency and Tension hold the RMS, mean and maximum percent errors set by
            // ScaleRecordToTarget.
            ReportPreviewGrid.Rows.Add(
                result.First.Name,
                alphaCell,
                FormatValue2(result.Period),
                FormatValue2(result.Frequency),
                FormatValue2(result.Tension),
                isManual ? FormatSummary(result) : Resources.Messages.ah(),
                result.Label);
        }

        /// <summary>
        /// Returns a sorted, duplicate-free period list from start to end: both ends, every
        /// multiple of 0.01 strictly inside, and every target period strictly inside.
        /// </summary>
        private static List<double> BuildPeriodGridBetween(TargetSpectrumDefinition target, double start, double end)
        {
            SortedSet<double> periods = new SortedSet<double>();
            // Values are rounded to 10 decimals so equal periods computed different ways collapse
            // into one entry of the SortedSet.
            periods.Add(Math.Round(start, 10));
            // The 1e-10 nudges keep floating error, such as a quotient of 7.000000000000001 that
            // should be 7, from skipping or adding a grid step.
            int first = (int)Math.Ceiling(start / 0.01 - 1E-10);
            int last = (int)Math.Floor(end / 0.01 + 1E-10);
            for (int i = first; i <= last; i++)
            {
                double period = Math.Round(i * 0.01, 10);
                // Strict bounds keep near-duplicates of start and end out; for start 0.253 and end
                // 0.3 the loop adds 0.26 to 0.29, and 0.3 comes from the final Add.
                if (period > start + 1E-10 && period < end - 1E-10)
                {
                    periods.Add(period);
                }
            }
            foreach (double period in target.Periods)
            {
                if (period > start + 1E-10 && period < end - 1E-10)
                {
                    periods.Add(Math.Round(period, 10));
                }
            }
            periods.Add(Math.Round(end, 10));
            return periods.ToList();
        }

        /// <summary>
        /// Builds the dense 0.01-step period grid over the target's own range, clamped to 0 to 10,
        /// with the target periods merged in.
        /// </summary>
        private static List<double> BuildPeriodGrid(TargetSpectrumDefinition target)
        {
            // Min and Max throw InvalidOperationException when the target has no periods.
            double start = Math.Max(0.0, target.Periods.Min());
            double end = Math.Min(10.0, target.Periods.Max());
            SortedSet<double> periods = new SortedSet<double>();
            // A target whose range collapses, or lies entirely above 10, gives an empty list.
            if (end <= start)
            {
                return periods.ToList();
            }
            periods.Add(Math.Round(start, 10));
            int first = (int)Math.Ceiling(start / 0.01 - 1E-10);
            int last = (int)Math.Floor(end / 0.01 + 1E-10);
            // Unlike BuildPeriodGridBetween, the grid points here include the ends, and the
            // SortedSet removes duplicates.
            for (int i = first; i <= last; i++)
            {
                periods.Add(Math.Round(i * 0.01, 10));
            }
            foreach (double period in target.Periods)
            {
                if (period >= start - 1E-10 && period <= end + 1E-10)
                {
                    periods.Add(Math.Round(period, 10));
                }
            }
            periods.Add(Math.Round(end, 10));
            return periods.ToList();
        }

        /// <summary>
        /// True for finite periods below 0.25 or above 4.0, with a 1e-9 tolerance, so 0.25 and 4.0
        /// count as inside and NaN or infinity count as not outside.
        /// </summary>
        private static bool IsOutsideDesignRange(double period)
        {
            return double.IsFinite(period) && (period < 0.249999999 || period > 4.000000001);
        }

        /// <summary>
        /// Replaces any previous cancellation source before a run and enables the cancel button;
        /// EndRun must follow to dispose it.
        /// </summary>
        private void BeginRun()
        {
            AnalysisCancellation?.Dispose();
            AnalysisCancellation = new CancellationTokenSource();
            if (CloseReportButton != null)
            {
                CloseReportButton.Enabled = true;
            }
        }

        /// <summary>
        /// Disables the cancel button and disposes the source; setting it to null makes later
        /// cancel clicks return early.
        /// </summary>
        private void EndRun()
        {
            if (CloseReportButton != null)
            {
                CloseReportButton.Enabled = false;
            }
            AnalysisCancellation?.Dispose();
            AnalysisCancellation = null;
        }

        private void OnCancelRequested(object sender, EventArgs e)
        {
            // Clicks with no active run, or after cancellation was already requested, are ignored.
            if (AnalysisCancellation == null || AnalysisCancellation.IsCancellationRequested)
            {
                return;
            }
            // The button is disabled and the labels updated before Cancel, so the user sees at
            // once that the request was taken.
            CloseReportButton.Enabled = false;
            InfoLabel.Text = Lang.Translate(Resources.Messages.Bft());
            InfoLabel.ForeColor = Color.DarkOrange;
            statusLabel.Text = Lang.Translate(Resources.Messages.BfU());
            AnalysisCancellation.Cancel();
        }

        /// <summary>
        /// Fits one scale factor to bring the record's spectrum onto the target, then measures the
        /// fit and returns it as an AnalysisResult2.
        /// </summary>
        private static AnalysisResult2 ScaleRecordToTarget(SeismicRecord record, TargetSpectrumDefinition target, IReadOnlyList<double> periods, ElleAlfaListesi elleAlfa = null)
        {
            // At least two offsets and a positive depth are required to compute a spectrum.
            if (record.Offsets.Count < 2 || record.Depth <= 0.0)
            {
                throw new InvalidOperationException(Resources.Messages.co());
            }
            List<double> recordSpectrum = ComputeRecordSpectrum(record, periods, target.DampingPercent);
            List<double> targetValues = periods.Select(period => InterpolateSpectrum(target, period)).ToList();
            double numerator = 0.0;
            double denominator = 0.0;
            // Least squares: ratio = Σ S·T / Σ S² minimises Σ(ratio·S − T)². For S = [1, 2] and T
            // = [2, 4], 10 / 5 gives 2.
            for (int i = 0; i < periods.Count; i++)
            {
                numerator += recordSpectrum[i] * targetValues[i];
                denominator += recordSpectrum[i] * recordSpectrum[i];
            }
            // A zero, tiny or non-finite record spectrum cannot be fitted and throws.
            if (!double.IsFinite(denominator) || denominator <= 1E-20)
            {
                throw new InvalidOperationException(Resources.Messages.aam());
            }
            double ratio = numerator / denominator;
            if (!double.IsFinite(ratio) || ratio <= 0.0)
            {
                throw new InvalidOperationException(Resources.Messages.yZ());
            }
            // Karar may replace the fitted ratio with an entry from the list; without a list an
            // empty ElleAlfaListesi is used. Alfa is the factor applied, and Elle and Satir are
            // stored on the result.
            AlfaKarari decision = (elleAlfa ?? new ElleAlfaListesi()).Karar(record.Name, ratio);
            double alpha = decision.Alfa;
            List<double> scaledSpectrum = recordSpectrum.Select(value => value * alpha).ToList();
            double sumSquares = 0.0;
            double sumPercentSquares = 0.0;
            double sumPercent = 0.0;
            double maxPercent = 0.0;
            int percentCount = 0;
            // Errors are measured on the fitting periods; percent errors skip target values at or
            // below 1e-12 to avoid dividing by near zero.
            for (int i = 0; i < periods.Count; i++)
            {
                double difference = scaledSpectrum[i] - targetValues[i];
                sumSquares += difference * difference;
                if (targetValues[i] > 1E-12)
                {
                    double percent = Math.Abs(difference) / targetValues[i] * 100.0;
                    sumPercent += percent;
                    sumPercentSquares += percent * percent;
                    maxPercent = Math.Max(maxPercent, percent);
                    percentCount++;
                }
            }
            // A scaled copy of the record is stored beside the original on the result.
            SeismicRecord scaledRecord = CreateScaledRecord(record, alpha);
            // The spectra are recomputed on the dense grid of the whole target range and stored on
            // the result; the error figures come only from the fitting periods.
            List<double> grid = BuildPeriodGrid(target);
            List<double> gridRecordSpectrum = ComputeRecordSpectrum(record, grid, target.DampingPercent);
            List<double> gridTarget = grid.Select(period => InterpolateSpectrum(target, period)).ToList();
            List<double> gridScaled = gridRecordSpectrum.Select(value => value * alpha).ToList();
            AnalysisResult2 result = new AnalysisResult2();
            result.First = record;
            result.Second = scaledRecord;
            // Alpha keeps the raw least-squares ratio, while Beta keeps the factor actually
            // applied after Karar.
            result.Alpha = ratio;
            result.Beta = alpha;
            result.Enabled = decision.Elle;
            result.Label = decision.Satir;
            result.Gamma = periods.Min();
            result.Delta = periods.Max();
            result.Samples = grid;
            result.Depths = gridRecordSpectrum;
            result.Frequencies = gridTarget;
            result.Amplitudes = gridScaled;
            result.Density = sumSquares;
            // Stiffness is the RMS absolute error; Period, Frequency and Tension are the RMS, mean
            // and maximum percent errors, or 0 when no target value was usable.
            result.Stiffness = Math.Sqrt(sumSquares / periods.Count);
            result.Period = percentCount > 0 ? Math.Sqrt(sumPercentSquares / percentCount) : 0.0;
            result.Frequency = percentCount > 0 ? sumPercent / percentCount : 0.0;
            result.Tension = maxPercent;
            result.Title = decision.Elle ? Resources.Messages.Bfu() : Resources.Messages.WX();
            return result;
        }

        /// <summary>
        /// Returns a new record whose readings and offsets are multiplied by factor, with its name
        /// suffixed by the factor; the source record's lists are not modified.
        /// </summary>
        private static SeismicRecord CreateScaledRecord(SeismicRecord record, double factor)
        {
            SeismicRecord scaled = new SeismicRecord();
            scaled.Name = record.Name + Resources.Messages.BfV() + factor.ToString(Resources.Messages.gd(), FormatCulture());
            scaled.Code = record.Code;
            scaled.Depth = record.Depth;
            scaled.Remark = record.Remark;
            scaled.Samples = new List<double>(record.Samples);
            scaled.Readings = record.Readings.Select(value => value * factor).ToList();
            scaled.Offsets = record.Offsets.Select(value => value * factor).ToList();
            scaled.HighlightColor = record.HighlightColor;
            // RebuildSeries runs last, after all scaled values are set.
            RebuildSeries(scaled);
            return scaled;
        }

        /// <summary>
        /// Reads the target spectrum at a period, using log-log interpolation between neighbouring
        /// points when all values are positive and linear interpolation otherwise.
        /// </summary>
        private static double InterpolateSpectrum(TargetSpectrumDefinition target, double period)
        {
            IReadOnlyList<double> periods = target.Periods;
            IReadOnlyList<double> values = target.SpectralAccelerations;
            if (periods.Count == 0 || periods.Count != values.Count)
            {
                throw new InvalidOperationException(Resources.Messages.YZ());
            }
            // Periods up to 1e-10 outside the table are allowed and clamped to the end values;
            // anything farther throws.
            if (period < periods[0] - 1E-10 || period > periods[periods.Count - 1] + 1E-10)
            {
                throw new ArgumentOutOfRangeException(Resources.Messages.Bfv(), Resources.Messages.ahF());
            }
            if (period <= periods[0])
            {
                return values[0];
            }
            if (period >= periods[periods.Count - 1])
            {
                return values[values.Count - 1];
            }
            int low = 0;
            int high = periods.Count - 1;
            // Binary search assumes ascending periods and ends with periods[low] <= period <
            // periods[high].
            while (high - low > 1)
            {
                int mid = (low + high) / 2;
                if (periods[mid] <= period)
                {
                    low = mid;
                }
                else
                {
                    high = mid;
                }
            }
            double span = periods[high] - periods[low];
            // Two equal neighbouring periods would divide by zero, so the lower value is returned.
            if (Math.Abs(span) < 1E-14)
            {
                return values[low];
            }
            // Log-log needs every quantity positive; for periods 0.1 and 1 with values 1 and 0.1,
            // period 0.316 gives 0.316, whereas linear would give 0.784.
            if (periods[low] > 1E-12 && periods[high] > 1E-12 && values[low] > 1E-12 && values[high] > 1E-12 && period > 1E-12)
            {
                double logLow = Math.Log(periods[low]);
                double logSpan = Math.Log(periods[high]) - logLow;
                if (Math.Abs(logSpan) > 1E-14)
                {
                    double t = (Math.Log(period) - logLow) / logSpan;
                    return Math.Exp(Math.Log(values[low]) + t * (Math.Log(values[high]) - Math.Log(values[low])));
                }
            }
            double fraction = (period - periods[low]) / span;
            return values[low] + fraction * (values[high] - values[low]);
        }

        /// <summary>
        /// Computes the response spectrum from the record's offsets and depth at the given periods
        /// and damping.
        /// </summary>
        private static List<double> ComputeRecordSpectrum(SeismicRecord record, IReadOnlyList<double> periods, double dampingPercent)
        {
            return ResponseSpectra.ComputeResponseSpectrum(record.Offsets, record.Depth, periods, dampingPercent);
        }
    }
}
