/*
 * Builds per-layer site correction results from an input grid of soil rows and keeps an editable
 * mirror grid in step with it. ReadInputRecords turns each row of del into an AnalysisOptions3,
 * filling blank cells with defaults first. RefreshResults2 shows those records in PrintItemGrid,
 * and OnInputCellChanged writes edits there back into del. BuildResultRows joins the records to
 * Layers and runs the velocity and stress formulas on each layer. The isLoading flag is shared
 * across these methods: it is raised during rebuilds and write-backs so that grid events do not
 * re-enter the handlers.
 */
using Dialogs;
#pragma warning disable CA1416
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

namespace GarbeRia;

public partial class MainForm : Form
{
    /// <summary>
    /// Returns an empty list when there are no layers or the mode checkbox is missing or unchecked;
    /// otherwise it returns one row per layer that has a matching input record.
    /// </summary>
    private List<BlockRecord> BuildResultRows()
    {
        List<BlockRecord> rows = new();
        if (Layers.Count == 0 || ModeEnabledCheck is null || !ModeEnabledCheck.Checked)
            return rows;

        // Keys each record by its MethodId, which is its row index in del. The Last() call keeps
        // the later record if two share a key.
        Dictionary<int, AnalysisOptions3> recordsByIndex = ReadInputRecords().GroupBy(record => record.MethodId).ToDictionary(group => group.Key, group => group.Last());
        // A null threshold means automatic depth is on, and no layer is then tested against a
        // depth.
        double? threshold = !AutoDepthCheck.Checked ? (double?)(double)thresholdInput.Value : null;

        foreach (var layer in Layers)
        {
            // A layer joins the row whose index equals its GetSampleCount(); layers with no such
            // row are left out of the result.
            if (!recordsByIndex.TryGetValue(layer.GetSampleCount(), out var record))
                continue;

            var (measuredVs, modelVs, ve, vc, limited, drivers) = EvaluatePoint(layer, record);
            // The evaluated velocity is used when it is finite. A NaN, returned when the stress
            // correction fails, falls back to the row's stored measured value.
            double selectedVs = double.IsFinite(measuredVs) ? measuredVs : record.Scale;
            // With the formula flag set, the factor is recomputed from the selected velocity and
            // the row's clamped offset; otherwise the value already stored on the record is used.
            double factor = record.UseLogScale ? ComputeSiteFactor(selectedVs, record.MinValue) : record.Step;
            // The 1e-9 slack counts a layer whose midpoint sits exactly on the threshold as beyond
            // it.
            bool beyondThreshold = threshold.HasValue && layer.GetMidpoint() >= threshold.Value - 1e-9;

            // Status is picked in priority order: a disabled row, then no threshold, then a layer
            // short of the threshold, then, past the threshold, a plain message or one that has
            // the driver text appended.
            string status = !record.IsEnabled
                ? Resources.Messages.WB()
                : !threshold.HasValue
                    ? Resources.Messages.aQZ()
                    : !beyondThreshold
                        ? Resources.Messages.aqB()
                        : string.IsNullOrWhiteSpace(drivers) ? Resources.Messages.Btd() : Resources.Messages.BtD() + drivers;

            rows.Add(new BlockRecord
            {
                SampleCount = layer.GetLayerNumber(),
                Iterations = layer.GetSampleCount(),
                Label = layer.GetTag(),
                MinFrequency = layer.GetTopDepth(),
                MaxFrequency = layer.GetBottomDepth(),
                Step = layer.GetVelocity(),
                Tolerance = layer.GetYield(),
                Amplitude = layer.GetStiffness(),
                Damping = layer.GetFrictionAngle(),
                Stiffness = record.MinValue,
                Enabled = record.IsEnabled,
                Verbose = beyondThreshold,
                Reverse = record.ShowGrid,
                Offset = selectedVs,
                Scale = modelVs,
                Clipped = limited,
                Threshold = ve,
                Weight = vc,
                Smoothed = record.UseLogScale,
                Gain = factor,
                Bias = record.Weight,
                LowerBound = record.Factor,
                UpperBound = GetSummaryValueOrFallback(layer) ?? layer.SoilFactor().GetValueOrDefault(),
                Period = layer.Distance(),
                Unit = status
            });
        }
        // Rows come out in Layers order, not in input-row order.
        return rows;
    }

    /// <summary>
    /// Picks the value for the given unit system. Non-finite, zero or negative values become 1e-9,
    /// so callers can divide by the result without getting infinity.
    /// </summary>
    private static double SelectReferenceValue(FilterKind kind, double metricValue, double imperialValue)
    {
        double value = kind == FilterKind.Imperial ? imperialValue : metricValue;
        return double.IsFinite(value) && value > 1e-9 ? value : 1e-9;
    }

    /// <summary>
    /// Metric is returned only when the combo exists and its first entry is selected. A missing
    /// combo or any other index gives Imperial.
    /// </summary>
    private FilterKind GetReferenceMode() =>
        PrintColorCombo is null || PrintColorCombo.SelectedIndex != 0 ? FilterKind.Imperial : FilterKind.Metric;

    internal static string DescribeReferenceMode(FilterKind kind) =>
        kind != FilterKind.Imperial ? Resources.Messages.BsZ() : Resources.Messages.BtE();

    /// <summary>
    /// Both inputs are clamped to 0–100 before use. Example: vs 50, offset 0 gives exponent e^0.695
    /// − 1.021 ≈ 0.983 and a factor of about 2.67. From an offset of 35 upward, 0.597·offset^0.312
    /// is also subtracted from the exponent, which lowers the factor. The result is floored at
    /// 1e-9.
    /// </summary>
    private static double ComputeSiteFactor(double vs, double offset)
    {
        double clampedVs = Math.Clamp(vs, 0, 100);
        double clampedOffset = Math.Clamp(offset, 0, 100);
        double exponent = Math.Exp(0.0139 * clampedVs) - 1.021;
        if (clampedOffset >= 35)
            exponent += -0.597 * Math.Pow(clampedOffset, 0.312);

        return Math.Max(1e-9, Math.Exp(exponent));
    }

    /// <summary>
    /// Returns NaN for non-finite or non-positive inputs. The multiplier is (100/stress)^0.25,
    /// capped at 1.4: stress 100 leaves velocity unchanged, stress 50 scales it by about 1.19, and
    /// stress 25 would give 1.414, so the cap of 1.4 applies.
    /// </summary>
    private static double ComputeStressCorrection(double velocity, double stress)
    {
        if (!double.IsFinite(velocity) || velocity <= 0 || !double.IsFinite(stress) || stress <= 1e-9)
            return double.NaN;

        double correction = Math.Min(1.4, Math.Pow(100.0 / stress, 0.25));
        return velocity * correction;
    }

    /// <summary>
    /// Returns NaN for an unusable velocity. Fines of 5 or less give exactly 1. Above that, only
    /// fines up to 35 count. Example: corrected 100 gives ratio 1 and slope 0.0019; fines of 20
    /// give excess 15 and a factor of 1.0285. The result never drops below 0.5.
    /// </summary>
    private static double ComputeOverburdenFactor(double correctedVelocity, double fines)
    {
        if (!double.IsFinite(correctedVelocity) || correctedVelocity <= 0)
            return double.NaN;

        double clampedFines = Math.Clamp(fines, 0, 100);
        if (clampedFines <= 5)
            return 1;

        double ratio = correctedVelocity / 100.0;
        double slope = 0.0090 - 0.0109 * ratio + 0.0038 * ratio * ratio;
        double excess = Math.Min(clampedFines, 35.0) - 5;
        return Math.Max(0.5, 1 + excess * slope);
    }

    /// <summary>
    /// Flow is stress correction, then fines factor, then power law. The tuple names do not match
    /// their contents: the first slot holds the clamped value, the second the raw value, the third
    /// the corrected velocity and the fourth the fines-adjusted velocity.
    /// </summary>
    private static (double Vs100, double VsDiff, double Ve, double Vc, bool Limited, string Drivers) EvaluateLiquefaction(double velocity, double stress, double fines)
    {
        double corrected = ComputeStressCorrection(velocity, stress);
        // When the correction fails, the corrected value, NaN or non-positive, is passed out in
        // the third slot along with a fixed driver message.
        if (!double.IsFinite(corrected) || corrected <= 0)
            return (double.NaN, double.NaN, corrected, double.NaN, false, Resources.Messages.St());

        double factor = ComputeOverburdenFactor(corrected, fines);
        double adjusted = corrected * factor;
        // The base is floored at 1e-9 so that Math.Pow never sees zero or a negative number.
        // Example: adjusted 100 gives raw 17.974.
        double raw = 17.974 * Math.Pow(Math.Max(1e-9, adjusted) / 100.0, 1.976);
        double clamped = Math.Clamp(raw, 0, 100);
        // Flags any raw value that the clamp moved. Example: adjusted 240 gives raw ≈ 101.4, which
        // is clamped to 100 and so marked as limited.
        bool limited = Math.Abs(clamped - raw) > 1e-9;

        List<string> drivers = new();
        // Low stress below 10 is reported as a driver even when no clamping happened.
        if (stress < 10)
            drivers.Add(Resources.Messages.aZC());
        if (limited)
            drivers.Add(Resources.Messages.Bte() + raw.ToString(Resources.Messages.cf(), CultureInfo.InvariantCulture) + Resources.Messages.BtF());

        return (clamped, raw, corrected, adjusted, limited, string.Join(Resources.Messages.BDE(), drivers));
    }

    /// <summary>
    /// Rows whose flag is off skip the formulas: their stored value fills both velocity slots, the
    /// intermediates are NaN and there are no drivers. Otherwise the layer's GetStiffness() is used
    /// as stress and the row's clamped offset as fines.
    /// </summary>
    private (double MeasuredVs, double ModelVs, double Ve, double Vc, bool Limited, string Drivers) EvaluatePoint(SoilLayer3 layer, AnalysisOptions3 record)
    {
        if (!record.ShowGrid)
            return (record.Scale, record.Scale, double.NaN, double.NaN, false, string.Empty);

        return EvaluateLiquefaction(layer.GetVelocity(), layer.GetStiffness(), record.MinValue);
    }

    /// <summary>
    /// Collects every layer whose GetSampleCount() equals category, which is the input row index,
    /// and summarises their values at the given offset.
    /// </summary>
    private (double Value, string Compact, string Detail, bool UsedFallback) SummarizeGroup(int category, double offset, bool includeDetail)
    {
        var evaluations = Layers
            .Where(layer => layer.GetSampleCount() == category)
            .Select(layer =>
            {
                // Limited marks a layer read from the tabulated curve because it has no fitted model.
                (double, double) response = LayerResponseAt(layer, offset);
                return (response.Item1, response.Item2, Limited: !resultsById.ContainsKey(layer.GetLayerNumber()));
            })
            .ToList();
        // Only the layers marked Limited feed the statistics below.
        var capped = evaluations.Where(tuple => tuple.Limited).ToList();

        // With no such layers, a default value of 50 and fixed texts are returned, and
        // UsedFallback is set.
        if (capped.Count == 0)
            return (50, Resources.Messages.ML(), includeDetail ? Resources.Messages.Btf() : string.Empty, true);

        double min = capped.Min(tuple => tuple.Item1);
        double max = capped.Max(tuple => tuple.Item1);
        double avg = capped.Average(tuple => tuple.Item1);
        // A spread under 0.05 is shown as the average alone; otherwise it is shown as a min–max
        // range joined by a separator resource.
        string compact = Math.Abs(max - min) < 0.05 ? avg.ToString(Resources.Messages.cK(), DisplayCulture()) : min.ToString(Resources.Messages.cK(), DisplayCulture()) + Resources.Messages.BGg() + max.ToString(Resources.Messages.cK(), DisplayCulture());
        string detail = string.Empty;
        if (includeDetail)
        {
            // The same layers are run through ComputeSiteFactor, and a much tighter 0.00005
            // tolerance decides between a single value and a range.
            double detailMin = capped.Min(tuple => ComputeSiteFactor(tuple.Item1, offset));
            double detailMax = capped.Max(tuple => ComputeSiteFactor(tuple.Item1, offset));
            detail = Math.Abs(detailMax - detailMin) < 0.00005 ? ComputeSiteFactor(avg, offset).ToString(Resources.Messages.gd(), DisplayCulture()) : detailMin.ToString(Resources.Messages.gd(), DisplayCulture()) + Resources.Messages.BGg() + detailMax.ToString(Resources.Messages.gd(), DisplayCulture());
        }
        // True whenever any layer in the group was marked Limited.
        bool usedFallback = evaluations.Any(tuple => tuple.Limited);
        return (avg, compact, detail, usedFallback);
    }

    /// <summary>
    /// Rows with 28 or fewer cells are left untouched, because index 28 is the highest one written.
    /// Only blank cells are filled, so values the user entered are kept.
    /// </summary>
    private void FillDefaults(DataGridViewRow row)
    {
        if (row.Cells.Count <= 28)
            return;

        string material = Convert.ToString(row.Cells[5].Value)?.Trim() ?? string.Empty;
        double thickness = ParseDouble(row.Cells[14].Value, 0);
        // Eligibility needs the material to match one of two resource names, ignoring case, and a
        // thickness of 0.5 or less. A thickness that fails to parse counts as 0 and so passes.
        bool eligible = (material.Equals(Resources.Messages.q(), StringComparison.OrdinalIgnoreCase) || material.Equals(Resources.Messages.aky(), StringComparison.OrdinalIgnoreCase)) && thickness <= 0.5;

        if (string.IsNullOrWhiteSpace(Convert.ToString(row.Cells[22].Value)))
            row.Cells[22].Value = eligible ? Resources.Messages.ez() : Resources.Messages.eX();

        if (string.IsNullOrWhiteSpace(Convert.ToString(row.Cells[23].Value)))
            row.Cells[23].Value = Resources.Messages.BtG();
        if (string.IsNullOrWhiteSpace(Convert.ToString(row.Cells[24].Value)))
            row.Cells[24].Value = Resources.Messages.aGH();

        if (string.IsNullOrWhiteSpace(Convert.ToString(row.Cells[25].Value)))
        {
            double offset = ParseDouble(row.Cells[15].Value, 0);
            // The default stored factor is the site factor at velocity 50 for this row's offset.
            // ComputeSiteFactor clamps the unclamped offset itself.
            row.Cells[25].Value = ComputeSiteFactor(50, offset).ToString(Resources.Messages.gd(), DisplayCulture());
        }

        if (string.IsNullOrWhiteSpace(Convert.ToString(row.Cells[26].Value)))
            row.Cells[26].Value = Resources.Messages.Btg();
        if (string.IsNullOrWhiteSpace(Convert.ToString(row.Cells[27].Value)))
            row.Cells[27].Value = (3.5).ToString(Resources.Messages.es(), DisplayCulture());
        if (string.IsNullOrWhiteSpace(Convert.ToString(row.Cells[28].Value)))
            row.Cells[28].Value = Resources.Messages.aGI();

    }

    /// <summary>
    /// Calls FillDefaults on each row first, which writes defaults into del itself, so reading has
    /// a side effect on the input grid. The output list has one record per row, in row order, with
    /// MethodId equal to the row index; RefreshResults2 relies on that pairing.
    /// </summary>
    private List<AnalysisOptions3> ReadInputRecords()
    {
        List<AnalysisOptions3> result = new();

        for (int i = 0; i < del.Rows.Count; i++)
        {
            DataGridViewRow row = del.Rows[i];
            FillDefaults(row);

            string materialName = Convert.ToString(row.Cells[5].Value)?.Trim() ?? string.Empty;
            double thickness = Math.Max(0, ParseDouble(row.Cells[14].Value, 0));
            double xOffset = Math.Clamp(ParseDouble(row.Cells[15].Value, 0), 0, 100);
            // A measured velocity that is missing or unparsable defaults to 50 and is kept within
            // 0–100.
            double measuredVs = Math.Clamp(ParseDouble(row.Cells[23].Value, 50), 0, 100);

            // These two flags are true unless the cell equals the same "off" resource, ignoring
            // case. A blank cell cannot occur here because FillDefaults has just filled it.
            bool manualReportedHasAija = !string.Equals(Convert.ToString(row.Cells[28].Value), Resources.Messages.aDF(), StringComparison.OrdinalIgnoreCase);
            // Unlike the flags above, this one needs an exact, case-sensitive match with the "on"
            // resource.
            bool intrinsicCalcEnabled = Convert.ToString(row.Cells[22].Value) == Resources.Messages.ez();
            bool derivedByVelocityFormula = !string.Equals(
                Convert.ToString(row.Cells[24].Value),
                Resources.Messages.aDF(),
                StringComparison.OrdinalIgnoreCase);

            // With the flag set, the value comes from this row's layer group; otherwise the row's
            // measured velocity is used directly, with empty detail and no fallback.
            var compact = manualReportedHasAija
                ? SummarizeGroup(i, xOffset, derivedByVelocityFormula)
                : (Value: measuredVs, Compact: measuredVs.ToString(Resources.Messages.cI(), DisplayCulture()), Detail: string.Empty, UsedFallback: false);

            double aijaModelVs = manualReportedHasAija ? compact.Value : measuredVs;
            // The stored factor cell wins over the computed one; the computed value is used only
            // when the cell fails to parse. The result is floored at 1e-9.
            double reportedHasAijaVsCalc = Math.Max(1e-9, ParseDouble(row.Cells[25].Value, ComputeSiteFactor(aijaModelVs, xOffset)));
            // With the formula flag set, the stored cell is ignored and the factor is recomputed
            // from the chosen velocity.
            double derivedHasAijaVsCalc = derivedByVelocityFormula
                ? ComputeSiteFactor(aijaModelVs, xOffset)
                : reportedHasAijaVsCalc;

            string reportedHasAijaDetail = derivedByVelocityFormula
                ? manualReportedHasAija ? compact.Detail : derivedHasAijaVsCalc.ToString(Resources.Messages.gd(), DisplayCulture())
                : reportedHasAijaVsCalc.ToString(Resources.Messages.gd(), DisplayCulture());
            // Weight is clamped to 0.01–10 and the exponent to 0.05–10, with defaults of 1 and 3.5
            // when a cell fails to parse.
            double vsWeight = Math.Clamp(ParseDouble(row.Cells[26].Value, 1), 0.01, 10);
            double velocityExponent = Math.Clamp(ParseDouble(row.Cells[27].Value, 3.5), 0.05, 10);

            // Warnings set Visible, which RefreshResults2 uses to tint the row and to append text
            // to its status.
            var warnings = new List<string>();
            if (!materialName.Equals(Resources.Messages.q(), StringComparison.OrdinalIgnoreCase) &&
                !materialName.Equals(Resources.Messages.aky(), StringComparison.OrdinalIgnoreCase))
                warnings.Add(Resources.Messages.WO());
            if (thickness > 0.5)
                warnings.Add(Resources.Messages.BFf() + thickness.ToString(Resources.Messages.cD(), DisplayCulture()) + Resources.Messages.BtH());
            if (manualReportedHasAija && xOffset > 35)
                warnings.Add(Resources.Messages.UD());
            if (aijaModelVs >= 85)
                warnings.Add(Resources.Messages.Sz());
            if (manualReportedHasAija)
            {
                warnings.Add(Resources.Messages.Su());
                // This is checked only when the flag is set, so a group that fell back adds a
                // second warning.
                if (compact.UsedFallback)
                    warnings.Add(Resources.Messages.Ss());
            }

            result.Add(new AnalysisOptions3
            {
                MethodId = i,
                Label = Convert.ToString(row.Cells[1].Value) ?? $"{Resources.Messages.cV()}{i + 1}",
                Note = materialName,
                IsEnabled = intrinsicCalcEnabled,
                ShowGrid = manualReportedHasAija,
                Scale = measuredVs,
                Offset = aijaModelVs,
                Unit = manualReportedHasAija ? compact.Compact : measuredVs.ToString(Resources.Messages.cI(), DisplayCulture()),
                Format = reportedHasAijaDetail,
                MinValue = xOffset,
                MaxValue = thickness,
                UseLogScale = derivedByVelocityFormula,
                Step = derivedHasAijaVsCalc,
                Weight = vsWeight,
                Factor = velocityExponent,
                Visible = warnings.Count > 0,
                Caption = warnings.Count == 0 ? Resources.Messages.BGE() : string.Join(Resources.Messages.BDE(), warnings)
            });
        }

        return result;
    }

    /// <summary>
    /// Rebuilds PrintItemGrid from del and restores the selected cell afterwards. The default
    /// column 6 is used when no cell was current.
    /// </summary>
    private void RefreshResults2()
    {
        if (PrintItemGrid is null || del is null)
            return;

        int oldRow = PrintItemGrid.CurrentRow?.Index ?? -1;
        int oldCol = PrintItemGrid.CurrentCell?.ColumnIndex ?? 6;

        bool oldFlag = isLoading;
        // Holding isLoading true stops the CellValueChanged handler from writing cleared or new
        // grid values back into del. The previous value is restored rather than set to false, so
        // nested calls stay suppressed.
        isLoading = true;
        try
        {
            PrintItemGrid.Rows.Clear();
            List<AnalysisOptions3> layers = ReadInputRecords();
            double? chainage = !AutoDepthCheck.Checked ? (double?)(double)thresholdInput.Value : null;

            for (int i = 0; i < layers.Count; i++)
            {
                AnalysisOptions3 layer = layers[i];
                DataGridViewRow sourceRow = del.Rows[i];
                double startM = ParseDouble(sourceRow.Cells[3].Value, 0);
                // A missing end position defaults to the start, which makes the row a single
                // point.
                double endM = ParseDouble(sourceRow.Cells[4].Value, startM);
                string positionText;
                // Classifies the row against the threshold. It is wholly above when its end is at
                // or before it, crossing when its start is before it and its end is past it, and
                // otherwise wholly below. The 1e-9 slack settles exact ties.
                if (!chainage.HasValue)
                    positionText = Resources.Messages.aqA();
                else if (endM <= chainage.Value + 1e-9)
                    positionText = Resources.Messages.aqC();
                else if (startM < chainage.Value - 1e-9)
                    positionText = Resources.Messages.Bth() + chainage.Value.ToString(Resources.Messages.cD(), DisplayCulture()) + Resources.Messages.BtI();
                else
                    positionText = Resources.Messages.Bti();

                // Disabled rows show only a fixed text; warnings are appended only for enabled
                // rows.
                string status = layer.IsEnabled ? positionText : Resources.Messages.zW();

                if (layer.IsEnabled)
                {
                    if (layer.Visible)
                        status += Resources.Messages.BtJ() + layer.Caption;
                }

                int rowIndex = PrintItemGrid.Rows.Add(new object[]
                {
                    layer.IsEnabled,
                    (layer.MethodId + 1).ToString(DisplayCulture()),
                    layer.Label,
                    layer.Note,
                    layer.MaxValue.ToString(Resources.Messages.cI(), DisplayCulture()),
                    layer.MinValue.ToString(Resources.Messages.cI(), DisplayCulture()),
                    layer.Unit,
                    layer.UseLogScale ? Resources.Messages.aGH() : Resources.Messages.aDF(),
                    layer.Format,
                    layer.Weight.ToString(Resources.Messages.es(), DisplayCulture()),
                    layer.Factor.ToString(Resources.Messages.es(), DisplayCulture()),
                    layer.ShowGrid ? Resources.Messages.aGI() : Resources.Messages.aDF(),
                    status
                });
                // Values that are derived are made read-only: the velocity column while the group
                // flag is on, and the factor column while the formula flag is on.
                PrintItemGrid.Rows[rowIndex].Cells[6].ReadOnly = layer.ShowGrid;
                PrintItemGrid.Rows[rowIndex].Cells[8].ReadOnly = layer.UseLogScale;
                if (layer.Visible)
                    PrintItemGrid.Rows[rowIndex].DefaultCellStyle.BackColor = Color.FromArgb(255, 249, 225);
            }

            // The old row is restored only if it still exists, with the column clamped to the new
            // column count.
            if (oldRow >= 0 && oldRow < PrintItemGrid.Rows.Count)
            {
                int col = Math.Clamp(oldCol, 0, PrintItemGrid.ColumnCount - 1);
                PrintItemGrid.CurrentCell = PrintItemGrid.Rows[oldRow].Cells[col];
            }
        }
        finally
        {
            isLoading = oldFlag;
        }
        // Runs after isLoading is restored.
        UpdateControlStates3();
    }

    /// <summary>
    /// Off when the checkbox is missing or unchecked. Detailed needs the combo's second entry to be
    /// selected, and every other state gives Simple.
    /// </summary>
    private AnalysisMode2 GetResultMode()
    {
        if (ModeEnabledCheck is null || !ModeEnabledCheck.Checked)
            return AnalysisMode2.Off;

        if (ModeCombo is null || ModeCombo.SelectedIndex != 1)
            return AnalysisMode2.Simple;

        return AnalysisMode2.Detailed;
    }

    private void UpdateControlStates3()
    {
        if (PrintItemGrid is null || ModeEnabledCheck is null)
            return;

        // Everything depends on the second entry of ModeSelector: without it the checkbox, combo
        // and grid are disabled, and mode is forced to Off.
        bool sismik = ModeSelector is not null && ModeSelector.SelectedIndex == 1;
        ModeEnabledCheck.Enabled = sismik;
        if (ModeCombo is not null)
            ModeCombo.Enabled = ModeEnabledCheck.Checked && sismik;
        PrintItemGrid.Enabled = ModeEnabledCheck.Checked && sismik;

        AnalysisMode2 mode = sismik ? GetResultMode() : AnalysisMode2.Off;
        if (PrintUnitLabel is not null)
        {
            PrintUnitLabel.Text = Lang.Translate(mode switch
            {
                AnalysisMode2.Simple => Resources.Messages.Ov(),
                AnalysisMode2.Detailed => Resources.Messages.Ox(),
                _ => sismik ? Resources.Messages.WC() : Resources.Messages.WG(),
            });
            // Each mode gets its own label colour, with grey for Off.
            PrintUnitLabel.ForeColor = mode == AnalysisMode2.Detailed ? Color.Firebrick : mode == AnalysisMode2.Simple ? Color.DarkOrange : Color.DimGray;
        }
    }

    private void OnAnalysisToggled(object sender, EventArgs e)
    {
        if (isLoading)
            return;

        // Turning analysis on discards results that already exist, and the rows are rebuilt before
        // the control state and outputs are reset.
        if (ModeEnabledCheck!.Checked && HasData)
            ClearResults();

        RefreshResults2();
        UpdateControlStates3();
        ResetResults2();
    }

    private void OnModeChanged(object sender, EventArgs e)
    {
        if (isLoading)
            return;

        UpdateControlStates3();
        ResetResults2();
    }

    private void OnParameterInputChanged(object sender, EventArgs e)
    {
        if (isLoading)
            return;

        ResetResults2();
    }

    /// <summary>
    /// Each value is clamped to its range, and a fixed default is used when its control is missing:
    /// 0.95, 0.05 and 0.02.
    /// </summary>
    private void ReadParameters()
    {
        coefficient = ConfidenceInput is not null ? Math.Clamp((double)ConfidenceInput.Value, 0.5, 1.0) : 0.95;
        lowerRatio = PrintDeviceCountInput is not null ? Math.Clamp((double)PrintDeviceCountInput.Value, 0.001, 0.50) : 0.05;
        smallStep = PrintMediaCountInput is not null ? Math.Clamp((double)PrintMediaCountInput.Value, 0.001, 0.50) : 0.02;
    }

    private double GetLowerRatio() => lowerRatio;

    private double GetUpperRatio() => smallStep;

    private double GetCoefficient() => coefficient;

    private void OnSettingChanged(object sender, EventArgs e)
    {
        if (isLoading)
            return;

        UpdateControlStates3();
        ResetResults2();
    }

    private void OnTabChanged(object sender, EventArgs e)
    {
        if (isLoading)
            return;

        // The grid is rebuilt only when the layout tab becomes the one shown, so edits made
        // elsewhere appear there.
        if (ReferenceEquals(ColorTabs!.SelectedTab, PrintLayoutTab))
            RefreshResults2();
    }

    private void OnCurrentCellDirty(object sender, EventArgs e)
    {
        // Committing at once makes checkbox and combo edits raise CellValueChanged straight away
        // instead of when the cell loses focus.
        if (PrintItemGrid!.IsCurrentCellDirty)
            PrintItemGrid.CommitEdit(DataGridViewDataErrorContexts.Commit);
    }

    /// <summary>
    /// Writes one edited PrintItemGrid cell back into the matching row of del. Both grids share row
    /// indices because RefreshResults2 builds one row per input row.
    /// </summary>
    private void OnInputCellChanged(object sender, DataGridViewCellEventArgs e)
    {
        if (isLoading || e.RowIndex < 0 || e.RowIndex >= del!.Rows.Count)
            return;

        DataGridViewRow sourceRow = PrintItemGrid!.Rows[e.RowIndex];
        DataGridViewRow targetRow = del!.Rows[e.RowIndex];

        bool oldFlag = isLoading;
        isLoading = true;
        try
        {
            FillDefaults(targetRow);

            // Each editable column maps to a del cell: 0→22, 6→23, 7→24, 8→25, 9→26, 10→27 and
            // 11→28. Any other column returns early, and the finally block still restores
            // isLoading.
            if (e.ColumnIndex == 0)
            {
                targetRow.Cells[22].Value = Convert.ToBoolean(sourceRow.Cells[0].Value) ? Resources.Messages.ez() : Resources.Messages.eX();
            }
            else if (e.ColumnIndex == 6)
            {
                // The measured velocity is written back only when the group flag is off. Otherwise
                // the method returns without refreshing, because the cell is derived.
                if (!string.Equals(Convert.ToString(targetRow.Cells[28].Value), Resources.Messages.aDF(), StringComparison.OrdinalIgnoreCase))
                    return;

                double measured = Math.Clamp(ParseDouble(sourceRow.Cells[6].Value, 50), 0, 100);
                targetRow.Cells[23].Value = measured.ToString(Resources.Messages.cI(), DisplayCulture());
            }
            else if (e.ColumnIndex == 7)
            {
                string mode = Convert.ToString(sourceRow.Cells[7].Value) ?? Resources.Messages.aGH();
                targetRow.Cells[24].Value = mode;
                // When the formula is switched off, the current computed factor is saved into cell
                // 25 so that the manual value starts where the formula left off. Its velocity
                // comes from the group summary or from the stored measurement.
                if (string.Equals(mode, Resources.Messages.aDF(), StringComparison.OrdinalIgnoreCase))
                {
                    double offset = Math.Clamp(ParseDouble(targetRow.Cells[15].Value, 0), 0, 100);
                    double vs = !string.Equals(Convert.ToString(targetRow.Cells[28].Value), Resources.Messages.aDF(), StringComparison.OrdinalIgnoreCase)
                        ? Math.Clamp(SummarizeGroup(e.RowIndex, offset, true).Value, 0, 100)
                        : Math.Clamp(ParseDouble(targetRow.Cells[23].Value, 50), 0, 100);
                    targetRow.Cells[25].Value = ComputeSiteFactor(vs, offset).ToString(Resources.Messages.gd(), DisplayCulture());
                }
            }
            else if (e.ColumnIndex == 8)
            {
                // A factor edit is stored only while the formula is off, and it is floored at
                // 1e-9.
                if (string.Equals(Convert.ToString(sourceRow.Cells[7].Value), Resources.Messages.aDF(), StringComparison.OrdinalIgnoreCase))
                {
                    double vs = Math.Max(1e-9, ParseDouble(sourceRow.Cells[8].Value, 1));
                    targetRow.Cells[25].Value = vs.ToString(Resources.Messages.gd(), DisplayCulture());
                }
            }
            else if (e.ColumnIndex == 9)
            {
                double weight = Math.Clamp(ParseDouble(sourceRow.Cells[9].Value, 1), 0.01, 10);
                targetRow.Cells[26].Value = weight.ToString(Resources.Messages.es(), DisplayCulture());
            }
            else if (e.ColumnIndex == 10)
            {
                double exponent = Math.Clamp(ParseDouble(sourceRow.Cells[10].Value, 3.5), 0.05, 10);
                targetRow.Cells[27].Value = exponent.ToString(Resources.Messages.es(), DisplayCulture());
            }
            else if (e.ColumnIndex == 11)
            {
                string mode = Convert.ToString(sourceRow.Cells[11].Value) ?? Resources.Messages.aGI();
                targetRow.Cells[28].Value = mode;
            }
            else
            {
                return;
            }
        }
        finally
        {
            isLoading = oldFlag;
        }

        // Runs only after a write-back: old results are dropped, and the rows are rebuilt so that
        // clamped and derived values show.
        if (HasData)
            ClearResults();
        RefreshResults2();
        ResetResults2();
    }

    /// <summary>
    /// Does nothing while loading. When there are stored groups, it clears them along with the
    /// current result, the comparison view and both sheet grids, and disables the primary button.
    /// The sites and plot panels are refreshed either way.
    /// </summary>
    private void ResetResults2()
    {
        if (isLoading)
            return;

        if (groupsByName.Count > 0)
        {
            groupsByName.Clear();
            currentResult = null;
            ClearComparisonView();
            if (PrintSheetListGrid is not null) PrintSheetListGrid.Rows.Clear();
            if (PrintSheetMatrixGrid is not null) PrintSheetMatrixGrid.Rows.Clear();
            PrimaryButton.Enabled = false;
            ModeDescriptionLabel.Text = Lang.Translate(Resources.Messages.vI());
            ModeDescriptionLabel.ForeColor = Color.DarkOrange;
        }

        RefreshSites();
        RefreshPlotPanels();
    }

    /// <summary>
    /// Clears the image of each of the ten note panels that exists.
    /// </summary>
    private void RefreshPlotPanels()
    {
        if (NotePanel1 is not null)
            ClearPanelImage(NotePanel1);
        if (NotePanel2 is not null)
            ClearPanelImage(NotePanel2);
        if (NotePanel3 is not null)
            ClearPanelImage(NotePanel3);
        if (NotePanel4 is not null)
            ClearPanelImage(NotePanel4);
        if (NotePanel5 is not null)
            ClearPanelImage(NotePanel5);
        if (NotePanel6 is not null)
            ClearPanelImage(NotePanel6);
        if (NotePanel7 is not null)
            ClearPanelImage(NotePanel7);
        if (NotePanel8 is not null)
            ClearPanelImage(NotePanel8);
        if (NotePanel9 is not null)
            ClearPanelImage(NotePanel9);
        if (NotePanel10 is not null)
            ClearPanelImage(NotePanel10);
    }

    /// <summary>
    /// Prefers the group named in the size combo and, failing that, the non-empty group with the
    /// lowest Title. When no group has entries, both the return value and group are null.
    /// </summary>
    private AnalysisResult6 SelectGroupSection(out AnalysisResult5? group)
    {
        group = null;
        string name = PrintSheetSizeCombo?.SelectedItem?.ToString() ?? string.Empty;
        if (!string.IsNullOrWhiteSpace(name))
            groupsByName.TryGetValue(name, out group);

        if (group is null || group.Lookup.Count == 0)
            group = groupsByName.Values.Where(candidate => candidate.Lookup.Count > 0).OrderBy(candidate => candidate.Title).FirstOrDefault();

        if (group is null || group.Lookup.Count == 0)
            return null!;

        int index = -1;
        // A ProfileItem selection gives the key directly. Otherwise the combo index is used as a
        // position in the group's keys sorted ascending.
        if (PrintSheetSourceCombo?.SelectedItem is ProfileItem item)
            index = item.Index;
        else if (PrintSheetSourceCombo?.SelectedIndex >= 0 && PrintSheetSourceCombo.SelectedIndex < group.Lookup.Count)
            index = group.Lookup.Keys.OrderBy(key => key).ElementAt(PrintSheetSourceCombo.SelectedIndex);

        // An index that is not found, including −1 when nothing is selected, falls back to the
        // section with the lowest Id.
        if (!group.Lookup.TryGetValue(index, out AnalysisResult6? section))
            return group.Lookup.Values.OrderBy(candidate => candidate.Id).FirstOrDefault()!;

        return section;
    }
}
