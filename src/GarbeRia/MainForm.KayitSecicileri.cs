/*
 * Validates the analysis inputs, then compares the averaged record spectra with a target spectrum
 * over a period window that scales with an input value. From that comparison it derives a scale
 * factor and, if the user agrees, rebuilds every record at that scale. Reports go to the status
 * text and to several labels. The rest of the code keeps two record combo boxes in step with the
 * `groundMotions` list and the `PendingMode` selection. It sets `IsChartDirty` around programmatic
 * selection changes so the change handlers ignore them. `RefreshResultsView` redraws whichever tab
 * is visible and rewrites the apply button and note label from the shared result fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Dialogs;

namespace GarbeRia;

public partial class MainForm : Form
{
    /// <summary>
    /// Runs its checks in a fixed order, and each failing check shows an error and returns. The
    /// shared result fields are written only after the minimum-ratio step has succeeded, so an
    /// early return leaves them as they were.
    /// </summary>
    private void OnRunAnalysisClick(object sender, EventArgs e)
    {
        var functions = new SpectrumFunctionSet();
        // The form is handed to the function set before `Evaluate`, `ScaleValue`, `ScaleSample` or
        // `ScaleResult` are used as delegates below.
        functions.MainWindow2 = this;
        // In second mode only the summary is shown and none of the analysis runs.
        if (IsSecondMode)
        { ShowSummary(); return; }
        // Report format index 2 is rejected here; `RefreshResultsView` also keeps the apply button
        // disabled for this index.
        if (ReportFormatCombo.SelectedIndex == 2) { ShowError(Resources.Messages.InvalidModeError()); return; }
        // This restore runs before the record and input checks, so it still happens when a later
        // check fails.
        if (IsSpectrumValid) RestoreResults();

        if (records2.Count == 0)
        { ShowError(Resources.Messages.NoRecordsError()); return; }
        if (targetSpectrum == null)
        { ShowError(Resources.Messages.NoTargetSpectrumError()); return; }
        // The factor must parse, be finite and be strictly positive, so text such as "0" or "-1"
        // is rejected.
        if (!TryParseNumber(ReportTitleBox.Text, out var Tlife) || !double.IsFinite(Tlife) || Tlife <= 0)
        {
            ShowError(Resources.Messages.InvalidFactorError());
            return;
        }

        double tmin = (double)CacheSizeInput.Value;
        double tmax = (double)LogLimitInput.Value;
        // Both ratios come from numeric inputs: the lower must be above zero and the upper
        // strictly above the lower (0.5 and 0.5 fails).
        if (tmin <= 0 || tmax <= tmin)
        {
            ShowError(Resources.Messages.InvalidRatioRangeError());
            return;
        }

        // The period window is the ratio range times the factor. For example, ratios 0.2 and 1.5
        // with factor 2 give 0.4 to 3.0.
        double tTargetBottom = tmin * Tlife;
        double tTargetTop = tmax * Tlife;
        double availableMin = targetSpectrum.Periods.Min();
        double availableMax = targetSpectrum.Periods.Max();

        // The window must fit inside the target's period range. The 1e-10 slack lets an edge equal
        // to a tabulated period pass despite rounding.
        if (tTargetBottom < availableMin - 1e-10 || tTargetTop > availableMax + 1e-10)
        {
            ShowError(Resources.Messages.PeriodRangeErrorPrefix() +
                      FormatValue2(availableMin) + Resources.Messages.RangeSeparator() + FormatValue2(availableMax) +
                      Resources.Messages.PeriodRangeErrorSuffix());
            return;
        }
        var spektrum = records2[0];
        // The first record supplies the sample grid, and the step count is the shorter of its
        // sample and amplitude lists. Fewer than two steps cannot be analysed.
        int nstep = Math.Min(spektrum.Samples.Count, spektrum.Amplitudes.Count);
        if (nstep < 2)
        {
            ShowError(Resources.Messages.InsufficientSpectrumDataError());
            return;
        }

        var notes = new List<string>();
        // Having fewer than 11 records is not an error; it only adds a warning to the notes
        // printed in the final summary.
        if (records2.Count < 11)
        {
            notes.Add(Resources.Messages.RecordCountWarningPrefix() + records2.Count +
                      Resources.Messages.RecordCountWarningMiddle() +
                      Resources.Messages.RecordCountMinimumPrefix() + 11 +
                      Resources.Messages.RecordCountWarningSuffix());
        }
        // Damping differing from 5 by more than 1e-9 adds this numeric warning here and a
        // language-chosen note in the next check.
        if (Math.Abs(targetSpectrum.DampingPercent - 5d) > 1e-09)
        {
            notes.Add(Resources.Messages.DampingWarningPrefix() +
                      targetSpectrum.DampingPercent.ToString(Resources.Messages.DampingNumberFormat(), GetFormatProvider()) +
                      Resources.Messages.DampingWarningSuffix());
        }
        if (Math.Abs(targetSpectrum.DampingPercent - 5d) > 1e-09)
        {
            notes.Add(QuadeLin.Ortak.OrtakDil.Sec(Resources.Messages.DampingNoteTurkish(), Resources.Messages.DampingNoteEnglish()));
        }
        notes.Add(Resources.Messages.ScalingNote1());
        notes.Add(Resources.Messages.ScalingNote2());
        // The special-set test looks at the first record's title prefix, ignoring case, and the
        // same test later picks the scenario and report branch.
        if (records2[0].Title.StartsWith(Resources.Messages.SpecialSetPrefix(), StringComparison.OrdinalIgnoreCase))
        {
            notes.Add(Resources.Messages.SpecialSetNote());
        }
        if (records2[0].Title.StartsWith(Resources.Messages.SpecialSetPrefix(), StringComparison.OrdinalIgnoreCase))
            notes.Add(Resources.Messages.SpecialMethodNote());
        else
            notes.Add(Resources.Messages.StandardMethodNote());
        // The pending list is filled only while empty, so it keeps the records as they were on the
        // first run, before any rescaling replaces them.
        if (pendingResults.Count == 0)
        {
            pendingResults.AddRange(records2);
        }

        var ivedi_Average_Coeff = new List<double>(nstep);
        var columnFilter = new ColumnCountFilter();
        // `ColumnIndex` is the loop variable itself. `HasColumn` and `ReadColumn` read it, and
        // `ToList` runs the query inside each pass, so each average uses the current index. A
        // column no record has averages to 0.
        for (columnFilter.ColumnIndex = 0; columnFilter.ColumnIndex < nstep; columnFilter.ColumnIndex++)
        {
            List<double> values = records2.Where(columnFilter.HasColumn).Select(columnFilter.ReadColumn).ToList();
            ivedi_Average_Coeff.Add(values.Count > 0 ? values.Average() : 0d);
        }
        List<double> T_okumalari = BuildPeriodGridBetween(targetSpectrum, tTargetBottom, tTargetTop);
        // The target grid is evaluated through the function set at each period of the window grid.
        List<double> Ss_okumalari = T_okumalari.Select(functions.Evaluate).ToList();
        var satisDic = new Dictionary<AnalysisResult2, List<double>>();
        // Each record's spectrum is computed at the same grid periods with the target's damping. A
        // record instance listed twice overwrites its own entry and counts once in the averages.
        foreach (var specfor in records2)
        {
            satisDic[specfor] = ComputeRecordSpectrum(specfor.Second, T_okumalari, targetSpectrum.DampingPercent);
        }

        double min_DTS = double.PositiveInfinity;
        double T1_for_min = double.NaN;
        var indexReader = new ListIndexReader();
        // At each grid point, the mean of all record spectra is divided by the target value.
        // Points where the target is at or below 1e-12 are skipped. A strict less-than keeps the
        // earliest period on ties. Example: means 0.8 and 0.9 against target 1.0 give ratios 0.8
        // and 0.9, so the minimum is 0.8 at the first period.
        for (indexReader.Index = 0; indexReader.Index < T_okumalari.Count; indexReader.Index++)
        {
            // The records were checked to be non-empty, so this average always has at least one
            // spectrum.
            double altTwoplam = satisDic.Values.Average(indexReader.ReadAt);

            if (Ss_okumalari[indexReader.Index] <= 1e-12) continue;
            double DTS = altTwoplam / Ss_okumalari[indexReader.Index];

            if (double.IsFinite(DTS) && DTS > 0 && DTS < min_DTS)
            {
                min_DTS = DTS;
                T1_for_min = T_okumalari[indexReader.Index];
            }
        }
        // No finite positive ratio, for example when every target value was tiny, stops the run
        // before any result field is written.
        if (!double.IsFinite(min_DTS) || min_DTS <= 0)
        {
            ShowError(Resources.Messages.MinimumRatioError());
            return;
        }

        // The factor only ever scales up: a minimum of 0.8 gives 1.25, while a minimum of 1.1 or
        // more gives 1.
        functions.Coefficient = min_DTS < 1.0 ? 1.0 / min_DTS : 1.0;

        // ── Gevşetilmiş senaryo S_at ve etkilenen periyot ───────────────
        double S_at_min = double.PositiveInfinity;
        double T2_for_S_at_min = double.NaN;
        // The relaxed pass walks the first record's own sample periods rather than the window
        // grid. Non-positive periods and near-zero interpolated targets are skipped.
        var secondFilter = new SecondColumnFilter();
        for (secondFilter.SecondColumnIndex = 0; secondFilter.SecondColumnIndex < nstep; secondFilter.SecondColumnIndex++)
        {
            double Ts = spektrum.Samples[secondFilter.SecondColumnIndex];
            if (!(Ts > 0)) continue;
            double Ss_dts = InterpolateSpectrum(targetSpectrum, Ts);
            if (Ss_dts <= 1e-12) continue;
            // Only records that have the column are averaged. If none have it, the default 0 gives
            // a ratio of 0, which the positivity check then rejects.
            double S_at = records2.Where(secondFilter.HasSecondColumn)
                                  .Select(secondFilter.ReadSecondColumn)
                                  .DefaultIfEmpty(0d)
                                  .Average() / Ss_dts;
            if (double.IsFinite(S_at) && S_at > 0 && S_at < S_at_min)
            {
                S_at_min = S_at;
                T2_for_S_at_min = Ts;
            }
        }
        // The relaxed factor follows the same rule as the main factor. If no valid ratio was
        // found, infinity leaves it at 1.
        double f_relax = double.IsFinite(S_at_min) && S_at_min > 0 && S_at_min < 1.0 ? 1.0 / S_at_min : 1.0;

        bool specialScenario = spektrum.Title.StartsWith(Resources.Messages.SpecialSetPrefix(), StringComparison.OrdinalIgnoreCase);
        string scenario = specialScenario
            ? Resources.Messages.SpecialScenarioName() : Resources.Messages.StandardScenarioName();

        var sb = new StringBuilder();
        sb.AppendLine(Resources.Messages.ReportTitlePrefix() + scenario + Resources.Messages.ClosingSuffix());
        sb.AppendLine(Resources.Messages.ReportSetPrefix() + spektrum.Title + Resources.Messages.ReportCountPrefix() + records2.Count);
        sb.AppendLine();
        sb.AppendLine(Resources.Messages.ReportPeriodRangePrefix() + FormatValue2(tTargetBottom) +
                      Resources.Messages.RangeSeparator() + FormatValue2(tTargetTop) +
                      Resources.Messages.ReportPeriodRangeSuffix());
        sb.AppendLine(Resources.Messages.ReportMinimumRatioPrefix() + FormatValue2(min_DTS) +
                      Resources.Messages.ReportAtPeriodPrefix() + FormatValue2(T1_for_min) +
                      Resources.Messages.ReportFactorPrefix() + FormatValue2(functions.Coefficient));
        sb.AppendLine(Resources.Messages.ReportRelaxedHeader());
        sb.AppendLine(Resources.Messages.ReportMinimumRatioPrefix() + FormatValue2(S_at_min) +
                      Resources.Messages.ReportAtPeriodPrefix() + FormatValue2(T2_for_S_at_min) +
                      Resources.Messages.ReportFactorPrefix() + FormatValue2(f_relax));
        sb.AppendLine();
        if (specialScenario)
        {
            double reduction = spektrum.Cutoff;
            // The reduction is read as a percentage strictly between 0 and 100. For example, 20
            // gives 1 / 0.8 = 1.25. Other values print NaN.
            double reductionFactor = reduction > 0 && reduction < 100 ? 1.0 / (1.0 - reduction / 100.0) : double.NaN;
            sb.AppendLine(Resources.Messages.ReportSpecialHeader());
            sb.AppendLine(Resources.Messages.ReportReductionPrefix() + FormatValue2(reduction));
            sb.AppendLine(Resources.Messages.ReportReductionFactorPrefix() + FormatValue2(reductionFactor));
            sb.AppendLine(Resources.Messages.ReportSpecialNote1());
            sb.AppendLine(Resources.Messages.ReportSpecialNote2());
            sb.AppendLine(Resources.Messages.ReportCombinedPrefix() + FormatValue2(functions.Coefficient) +
                          Resources.Messages.ReportCombinedMiddle() + FormatValue2(reductionFactor) +
                          Resources.Messages.ReportCombinedSuffix());
            sb.AppendLine(Resources.Messages.ReportSpecialNote3());
            sb.AppendLine(Resources.Messages.ReportSpecialNote4());
            sb.AppendLine();
            sb.AppendLine(Resources.Messages.ReportSpecialNote5());
            sb.AppendLine(Resources.Messages.ReportSpecialNote6());
            sb.AppendLine(Resources.Messages.ReportSpecialNote7());
        }
        else
        {
            sb.AppendLine(Resources.Messages.ReportStandardNote1());
            sb.AppendLine(Resources.Messages.ReportStandardNote2());
        }
        // The report reaches the status text before any prompt, so it is shown whether or not
        // scaling is later applied.
        AppendStatus(sb.ToString());

        // Window edges go into `PeakAcceleration` and `PeakVelocity`, which `RefreshResultsView`
        // later prints as the range. `HasResults` stays false until the prompt is answered.
        historyValues = ivedi_Average_Coeff;
        scaleFactor = functions.Coefficient;
        PeakAcceleration = tTargetBottom;
        PeakVelocity = tTargetTop;
        PeakDisplacement = T1_for_min;
        IsSpectrumValid = true;
        HasResults = false;
        baseScale = f_relax;
        bestRatio = T2_for_S_at_min;

        bool applyScale = false;
        // The prompt appears only when the factor exceeds 1 by more than about 1e-12. A factor of
        // exactly 1 skips it and leaves scaling off.
        if (functions.Coefficient > 1.000000000001)
        {
            string prompt = sb.ToString() + Resources.Messages.ScalePromptPrefix() +
                            FormatValue2(functions.Coefficient) + Resources.Messages.ScalePromptSuffix();
            applyScale = MessageDialogs.ShowMessage(this, Lang.Translate(prompt),
                Lang.Translate(Resources.Messages.ScalePromptTitlePrefix() + scenario),
                MessageBoxButtons.YesNo,
                MessageBoxIcon.Question) == DialogResult.Yes;
        }
        HasResults = applyScale;
        // When scaling is declined or not needed, the stored scale is reset to 1, but the reports
        // and labels still show the computed factor.
        if (!applyScale)
        {
            scaleFactor = 1d;
        }

        if (applyScale)
        {
            var scaledRecords = new List<AnalysisResult2>(records2.Count);
            // Each record is rebuilt at the factor: a new scaled motion record named with the
            // factor, coloured like the original's first record, and synced before use.
            foreach (var rec in records2)
            {
                SeismicRecord newRec = CreateScaledRecord(rec.Second, functions.Coefficient);
                newRec.Name = rec.Second.Name + Resources.Messages.ScaledNamePrefix() +
                              functions.Coefficient.ToString(Resources.Messages.ScaleFactorFormat()) +
                              Resources.Messages.ClosingSuffix();
                newRec.HighlightColor = rec.First.HighlightColor;
                SyncRecordData(newRec);

                List<double> convertedAcc = rec.Amplitudes.Select(functions.ScaleValue).ToList();
                string modType = rec.Label;
                double spacing = rec.Spacing;
                double threshold = rec.Threshold;
                double ratio = rec.Ratio;
                double weight = rec.Weight;

                // Special-set records recompute their label, spacing, threshold, ratio and weight
                // from the original and scaled records; other records keep their old values.
                if (rec.Title.StartsWith(Resources.Messages.SpecialSetPrefix(), StringComparison.OrdinalIgnoreCase))
                {
                    var autoValues = ComputeCriteria(rec.First, newRec, rec.IsEnabled);
                    modType = autoValues.Item1;
                    spacing = autoValues.Item2;
                    threshold = autoValues.Item3;
                    ratio = autoValues.Item4;
                    weight = autoValues.Item5;
                }

                var metricPeriods = new List<double>();
                var metricValues = new List<double>();
                // Metric pairs take frequencies and scaled amplitudes only where the sample period
                // lies within Gamma to Delta (1e-12 slack). The loop stops at the shortest of the
                // three lists.
                for (int ii = 0; ii < rec.Samples.Count && ii < rec.Frequencies.Count && ii < convertedAcc.Count; ii++)
                {
                    double ts = rec.Samples[ii];
                    if (!(ts < rec.Gamma - 1e-12) && !(ts > rec.Delta + 1e-12))
                    {
                        metricPeriods.Add(rec.Frequencies[ii]);
                        metricValues.Add(convertedAcc[ii]);
                    }
                }
                // When there is more than one layer and the three layer lists have equal length,
                // residuals and scaled predictions replace the windowed pairs. If no pairs exist
                // at all, the record's old five metric values are kept.
                if (rec.Layers.Count > 1 && rec.Layers.Count == rec.Predictions.Count && rec.Layers.Count == rec.Residuals.Count)
                {
                    metricPeriods = new List<double>(rec.Residuals);
                    metricValues = rec.Predictions.Select(functions.ScaleSample).ToList();
                }
                (double, double, double, double, double) metrics = metricPeriods.Count > 0
                    ? ComputeMetrics(metricPeriods, metricValues)
                    : (rec.Density, rec.Stiffness, rec.Period, rec.Frequency, rec.Tension);
                // For special-set records with a positive cutoff, acceptance is recomputed from
                // the fifth and fourth metrics, with a non-positive limit treated as unbounded.
                // Otherwise the old acceptance flag is carried over.
                bool accepted = rec.Title.StartsWith(Resources.Messages.SpecialSetPrefix(), StringComparison.OrdinalIgnoreCase) && rec.Cutoff > 0
                    ? SpectrumMatcher.IsBelowBounds(metrics.Item5, metrics.Item4, rec.Cutoff, rec.Limit > 0 ? rec.Limit : double.PositiveInfinity)
                    : rec.IsEnabled;

                // List fields are copied into new lists, so the scaled record does not share them
                // with the one it replaces. Beta is multiplied by the factor, and predictions go
                // through `ScaleResult`.
                scaledRecords.Add(new AnalysisResult2
                {
                    First = rec.First,
                    Second = newRec,
                    Alpha = rec.Alpha,
                    Beta = rec.Beta * functions.Coefficient,
                    Gamma = rec.Gamma,
                    Delta = rec.Delta,
                    Samples = new List<double>(rec.Samples),
                    Depths = new List<double>(rec.Depths),
                    Frequencies = new List<double>(rec.Frequencies),
                    Offsets = new List<double>(rec.Offsets),
                    Amplitudes = convertedAcc,
                    Density = metrics.Item1,
                    Stiffness = metrics.Item2,
                    Period = metrics.Item3,
                    Frequency = metrics.Item4,
                    Tension = metrics.Item5,
                    Title = rec.Title,
                    Enabled = rec.Enabled,
                    Notes = rec.Notes,
                    SampleCount = rec.SampleCount,
                    IsEnabled = accepted,
                    Scale = rec.Scale,
                    Gain = rec.Gain,
                    Cutoff = rec.Cutoff,
                    Limit = rec.Limit,
                    Layers = new List<double>(rec.Layers),
                    Residuals = new List<double>(rec.Residuals),
                    Predictions = rec.Predictions.Select(functions.ScaleResult).ToList(),
                    Unit = rec.Unit,
                    Offset = rec.Offset,
                    Iterations = rec.Iterations,
                    Tolerance = rec.Tolerance,
                    Order = rec.Order,
                    WindowSize = rec.WindowSize,
                    Damping = rec.Damping,
                    MaxSamples = rec.MaxSamples,
                    IsAutoScale = rec.IsAutoScale,
                    UseSmoothing = rec.UseSmoothing,
                    Label = modType,
                    Spacing = spacing,
                    Threshold = threshold,
                    Ratio = ratio,
                    Weight = weight,
                    Names = new List<string>(rec.Names)
                });
            }
            // The record list is replaced in place, so other holders of `records2` see the scaled
            // set. The preview grid is then rebuilt from it.
            records2.Clear();
            records2.AddRange(scaledRecords);

            ReportPreviewGrid.Rows.Clear();
            foreach (var r in records2)
                AppendResultRow(r);
        }

        ClearCacheButton.Enabled = true;
        // The button text depends only on whether a factor above 1 was found, not on the user's
        // answer. The final `RefreshResultsView` recomputes its enabled state.
        ClearCacheButton.Text = Lang.Translate(functions.Coefficient > 1.000000000001
            ? Resources.Messages.ApplyScaleText()
            : Resources.Messages.ScaleNotNeededText());
        SettingsHintLabel.Text = Lang.Translate(Resources.Messages.HintRatioPrefix() + FormatValue2(tmin) +
                                                Resources.Messages.HintRatioSeparator() + FormatValue2(tmax) +
                                                Resources.Messages.HintPeriodPrefix() + FormatValue2(tTargetBottom) +
                                                Resources.Messages.RangeSeparator() + FormatValue2(tTargetTop) +
                                                Resources.Messages.HintPeriodSuffix() +
                                                Resources.Messages.HintMinimumPrefix() + FormatValue2(min_DTS) +
                                                Resources.Messages.HintAtPeriodPrefix() + FormatValue2(T1_for_min) +
                                                Resources.Messages.HintFactorPrefix() + FormatValue2(functions.Coefficient));
        // The status label reports the computed factor, worded for the special or standard set by
        // the first record's title.
        string warn = records2[0].Title.StartsWith(Resources.Messages.SpecialSetPrefix(), StringComparison.OrdinalIgnoreCase)
            ? Resources.Messages.SpecialFactorPrefix() + FormatValue2(functions.Coefficient)
            : Resources.Messages.StandardFactorPrefix() + FormatValue2(functions.Coefficient);
        InfoLabel.Text = Lang.Translate(Resources.Messages.StatusPrefix() + warn);
        // The summary ends with the collected notes joined by the note separator.
        AppendStatus(string.Concat(new[]
        {
            Resources.Messages.SummaryTitle(),
            Resources.Messages.SummaryRecordCountPrefix() + records2.Count + Resources.Messages.SummaryRecordCountSuffix(),
            Resources.Messages.SummaryDampingPrefix(),
            FormatValue2(targetSpectrum.DampingPercent),
            Resources.Messages.SummaryFactorPrefix(),
            FormatValue2(Tlife),
            Resources.Messages.LineEnd(),
            Resources.Messages.SummaryRatioPrefix() + FormatValue2(tmin) +
                Resources.Messages.SummaryRatioSeparator() + FormatValue2(tmax) +
                Resources.Messages.HintPeriodPrefix() + FormatValue2(tTargetBottom) +
                Resources.Messages.SummaryPeriodSeparator() + FormatValue2(tTargetTop) +
                Resources.Messages.LineEnd(),
            Resources.Messages.SummaryMinimumPrefix() + FormatValue2(min_DTS) +
                Resources.Messages.HintAtPeriodPrefix() + FormatValue2(T1_for_min) +
                Resources.Messages.LineEnd(),
            Resources.Messages.SummaryScalePrefix(),
            FormatValue2(functions.Coefficient),
            Resources.Messages.SummaryNotesHeader(),
            string.Join(Resources.Messages.NoteSeparator(), notes)
        }));
        RefreshResultsView();
    }

    /// <summary>
    /// The five values come back in the order the caller stores them: Density, Stiffness, Period,
    /// Frequency, Tension.
    /// </summary>
    private static (double, double, double, double, double) ComputeMetrics(IReadOnlyList<double> list1, IReadOnlyList<double> list2)
        => SpectrumMatcher.ComputeErrorMetrics(list1, list2);

    /// <summary>
    /// Nothing happens before both combos exist. `IsChartDirty` stays true while they are refilled,
    /// so their change handlers ignore the programmatic selection; `finally` clears it even if
    /// filling throws.
    /// </summary>
    private void RefreshRecordSelectors()
    {
        if (ThemeCombo == null || LanguageCombo == null) return;
        // The preferred record is the pending selection, or the first ground motion when none is
        // pending.
        var preferred = PendingMode ?? groundMotions.FirstOrDefault();
        IsChartDirty = true;
        try
        {
            PopulateComboBox(ThemeCombo, preferred);
            PopulateComboBox(LanguageCombo, preferred);
            SyncSiteList();
        }
        finally { IsChartDirty = false; }
    }

    private void PopulateComboBox(ComboBox combo, SeismicRecord preferred)
    {
        // Items are kept when they are the same instances in the same order, which preserves the
        // current selection; otherwise the list is rebuilt from `groundMotions`.
        bool sameItems = combo.Items.Count == groundMotions.Count;
        if (sameItems)
        {
            for (int i = 0; i < groundMotions.Count; i++)
            {
                if (combo.Items[i] != (object)groundMotions[i])
                {
                    sameItems = false;
                    break;
                }
            }
        }
        if (!sameItems)
        {
            combo.Items.Clear();
            foreach (var item in groundMotions)
                combo.Items.Add(item);
        }
        // Selection priority: the preferred record if listed, else the first item when nothing is
        // selected, else index -1 for an empty list. An existing valid selection is otherwise left
        // alone.
        if (preferred != null && combo.Items.Contains(preferred))
        {
            combo.SelectedItem = preferred;
            return;
        }
        if (combo.Items.Count > 0 && combo.SelectedIndex < 0)
        {
            combo.SelectedIndex = 0;
            return;
        }
        if (combo.Items.Count == 0)
            combo.SelectedIndex = -1;
    }

    /// <summary>
    /// A user choice in the left combo is mirrored into the right one; changes made while the guard
    /// flag is set are ignored.
    /// </summary>
    private void OnLeftRecordChanged(object sender, EventArgs ca)
    {
        if (IsChartDirty) return;
        SelectRecord(ThemeCombo.SelectedItem as SeismicRecord, LanguageCombo);
    }

    private void OnRightRecordChanged(object sender, EventArgs ca)
    {
        if (IsChartDirty) return;
        SelectRecord(LanguageCombo.SelectedItem as SeismicRecord, ThemeCombo);
    }

    /// <summary>
    /// A null choice is ignored. The record becomes the pending selection, and the other combo is
    /// set under the guard flag so its handler does not echo the change back.
    /// </summary>
    private void SelectRecord(SeismicRecord @record, ComboBox ca)
    {
        if (@record == null) return;
        PendingMode = @record;
        IsChartDirty = true;
        try
        {
            if (ca.Items.Contains(@record))
                ca.SelectedItem = @record;
        }
        finally { IsChartDirty = false; }
        RefreshResultsView();
    }

    /// <summary>
    /// Returns at most one record, using the same fallback as the combo refresh, and an empty list
    /// when there are no ground motions.
    /// </summary>
    private List<SeismicRecord> GetSelectedRecords()
    {
        var rec = PendingMode
                  ?? groundMotions.FirstOrDefault();
        return rec != null ? new List<SeismicRecord> { rec } : new List<SeismicRecord>();
    }

    /// <summary>
    /// Wraps the motion record of the chosen result series, or returns an empty list when no series
    /// is chosen.
    /// </summary>
    private List<SeismicRecord> GetSelectedRecordList()
    {
        var result = SelectResultSeries();
        return result != null ? new List<SeismicRecord> { result.Second } : new List<SeismicRecord>();
    }

    private void OnSettingChanged2(object sender, EventArgs ca) => RefreshResultsView();

    private void OnDampingChanged(object sender, EventArgs ca) => RefreshResultsView();

    private void OnScaleChanged(object sender, EventArgs ca) => RefreshResultsView();

    /// <summary>
    /// Does nothing until the window handle exists. Only the grid on the visible tab and sub-tab is
    /// rebuilt, while all the drawing panels are invalidated.
    /// </summary>
    private void RefreshResultsView()
    {
        if (!IsHandleCreated) return;
        UpdateControlStates2();
        RefreshRecordSelectors();
        if (SettingsTabs?.SelectedTab == DisplayTab)
        {
            if (OptionTabs?.SelectedTab == ScheduleTab)
                RefreshResultGrid2();
        }
        if (SettingsTabs?.SelectedTab == NetworkTab)
        {
            if (AdvancedTabs?.SelectedTab == TooltipTab)
                RefillSummaryGrid();
        }
        if (SettingsTabs?.SelectedTab == SecurityTab)
            BuildParameterGrid();

        ScaleInfoPanel?.Invalidate();
        ScaleLegendPanel?.Invalidate();
        ScaleNotePanel?.Invalidate();
        PrintSheetCanvasPanel?.Invalidate();
        CacheHostPanel?.Invalidate();
        SecurityHostPanel?.Invalidate();
        LogHostPanel?.Invalidate();
        UpdateHostPanel?.Invalidate();
        BackupHostPanel?.Invalidate();
        SchedulePanel?.Invalidate();
        PluginHostPanel?.Invalidate();
        ShortcutHostPanel?.Invalidate();
        ColorHostPanel?.Invalidate();
        PrintHostPanel?.Invalidate();
        ExportHostPanel?.Invalidate();
        ImportHostPanel?.Invalidate();
        GridHostPanel?.Invalidate();
        ChartHostPanel?.Invalidate();
        AuxiliaryHostPanel?.Invalidate();
        NoteHostPanel?.Invalidate();
        UpdateLabels();

        if (ClearCacheButton != null)
            ClearCacheButton.Enabled = records2.Count > 0 && ReportFormatCombo.SelectedIndex != 2;

        if (SettingsNoteLabel != null)
        {
            // With no records, only the hint is shown and the method returns before the averages,
            // which would fail on an empty list.
            if (records2.Count == 0)
            {
                SettingsNoteLabel.Text = Lang.Translate(Resources.Messages.NoRecordsHint());
                return;
            }
            // Both averages are taken over every record through shared cached delegates.
            double firstAverage = records2.Average(DelegateCache.Instance.GetFirstAverage);
            double secondAverage = records2.Average(DelegateCache.Instance.GetSecondAverage);
            bool special = records2[0].Title.StartsWith(Resources.Messages.SpecialSetPrefix(), StringComparison.OrdinalIgnoreCase);
            string text;
            // Before a valid analysis, the text shows record averages, with the special set
            // showing the first record's gain. After one, it shows the applied scale and the
            // stored period window.
            if (!IsSpectrumValid)
            {
                if (!special)
                {
                    text = Resources.Messages.RecordsHintPrefix() + records2.Count +
                           Resources.Messages.RecordsHintFirstAveragePrefix() + FormatValue2(firstAverage) +
                           Resources.Messages.RecordsHintSecondAveragePrefix() + FormatValue2(secondAverage);
                }
                else
                {
                    text = Resources.Messages.RecordsHintPrefix() + records2.Count +
                           Resources.Messages.RecordsHintGainPrefix() + FormatValue2(records2[0].Gain) +
                           Resources.Messages.RecordsHintSpecialSecondPrefix() + FormatValue2(secondAverage);
                }
            }
            else
            {
                text = Resources.Messages.RecordsHintPrefix() + records2.Count +
                       Resources.Messages.RecordsHintScalePrefix() + FormatValue2(GetAppliedScaleFactor()) +
                       Resources.Messages.RecordsHintRangePrefix() + FormatValue2(PeakAcceleration) +
                       Resources.Messages.RangeSeparator() + FormatValue2(PeakVelocity) +
                       Resources.Messages.RecordsHintRangeSuffix();
            }
            SettingsNoteLabel.Text = Lang.Translate(text);
        }
    }
}
