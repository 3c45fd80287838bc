/*
 * Lets the user hand-edit a layer's model parameters in a grid, check them for warnings and save
 * them as a fixed fit, and keeps those saved fits in columnInfoById while the computed results sit
 * in resultsById, both keyed by layer number. Saved fits can be recomputed, dropped, turned into
 * snapshots and read back from them, and most changes to resultsById are followed by
 * RefreshAllViews2, which clears cached groups, results and bitmaps before the views are redrawn.
 * The file also runs the iterative equivalent-linear style inversion that updates per-layer
 * modulus and damping until their percent change falls within a limit. It also writes a
 * fixed-width text summary and progress lines to the status output, and sizes an FFT-style sample
 * count as a power of two.
 */
using Dialogs;
namespace GarbeRia
{
    using System;
    using System.Linq;
    using System.Text;
    using Dialogs;
    #region MainForm
    public partial class MainForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Formats the value with the invariant culture, trims it and turns commas into dots before
        /// parsing, so a cell holding "1,5" parses as 1.5; a null value becomes an empty string and
        /// parsing fails. NumberStyles.Float accepts a sign, one decimal point and an exponent but
        /// no thousands separators.
        /// </summary>
        private static bool TryParseInvariant(object value, out double result)
        {
            return double.TryParse((System.Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture) ?? string.Empty).Trim().Replace(',', '.'), 
                System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out result);
        }

        private void HandleInputCellClick(object sender, System.Windows.Forms.DataGridViewCellEventArgs e)
        {
            var form = this;
            // Only clicks on column 2, the editable value column, of a real data row go further;
            // header clicks arrive with RowIndex -1.
            if (e.RowIndex < 0 || e.ColumnIndex != 2)
                return;
            // Rows tagged with a ParameterKey are the parameter rows; any other row in the grid is
            // ignored.
            if (!(form.resultsGrid.Rows[e.RowIndex].Tag is ParameterKey))
                return;
            var selectedIndex = form.PrintLayoutCombo.SelectedIndex;
            // The selected print-layout entry doubles as the index into Layers, so it must be in
            // range and a stored result for that layer must exist.
            if (!form.HasData || selectedIndex < 0 || selectedIndex >= form.Layers.Count)
                return;
            var layer = form.Layers[selectedIndex];
            if (!form.resultsById.TryGetValue(layer.GetLayerNumber(), out var result))
                return;
                // Starts from the stored result so that a parameter with no grid row still has a
                // value; the loop below then overwrites each key that has a row.
                var values = new System.Collections.Generic.Dictionary<ParameterKey, double>
                {
                    [ParameterKey.ShearModulus] = result.ShearModulus,
                    [ParameterKey.Density] = result.Density,
                    [ParameterKey.Depth] = result.Depth,
                    [ParameterKey.Velocity] = result.Velocity,
                    [ParameterKey.Damping] = result.Damping,
                    [ParameterKey.Porosity] = result.Porosity,
                    [ParameterKey.Saturation] = result.Saturation,
                    [ParameterKey.YieldStrain] = result.YieldStrain
                };
                var rows = new System.Collections.Generic.Dictionary<ParameterKey, System.Windows.Forms.DataGridViewRow>();
                    // Every tagged row records both its row and its parsed value; a cell that does
                    // not parse gives NaN, which is handed on to CollectWarnings. If two rows
                    // carry the same key, the later row wins.
                    foreach (System.Windows.Forms.DataGridViewRow gridRow in form.resultsGrid.Rows)
                {
                    if (gridRow.Tag is not ParameterKey key)
                        continue;
                    rows[key] = gridRow;
                    values[key] = TryParseInvariant(gridRow.Cells[2].Value, out var parsed) ? parsed : double.NaN;
                }
                // The constructor arguments follow a fixed order (shear modulus, density, depth,
                // velocity, damping, porosity, saturation, yield strain), which ExtractPeaks also
                // relies on.
                var parameters = new ModelParameters(values[ParameterKey.ShearModulus], values[ParameterKey.Density], values[ParameterKey.Depth], values[ParameterKey.Velocity], values[ParameterKey.Damping], values[ParameterKey.Porosity], values[ParameterKey.Saturation], values[ParameterKey.YieldStrain]);
                // Warnings are judged against the layer's yield and distance values, the same
                // checks RecalculateSavedShots applies to saved fits.
                var warnings = ChartCalculations.CollectWarnings(parameters, layer.GetYield(), layer.Distance());
                // Every parameter cell first returns to the plain warning fill with no error text,
                // so marks left by an earlier check disappear before the new warnings are applied.
                foreach (var row in rows.Values)
                {
                    row.Cells[2].Style.BackColor = WarningFill;
                    row.Cells[2].ErrorText = string.Empty;
                }
                // Any warning blocks the save: the offending cells are marked, the label lists the
                // warning titles, and the method returns before StoreLayerFit runs.
                if (warnings.Count > 0)
                {
                    foreach (var warning in warnings)
                    {
                        var message = GetText(warning.TextTr(), warning.TextEn());
                        // One warning can name several parameters, and one parameter can be named
                        // by several warnings; in that case the message of the last warning stays
                        // in the cell.
                        foreach (var key in warning.Parameters())
                        {
                            if (!rows.TryGetValue(key, out var row))
                                continue;
                            row.Cells[2].Style.BackColor = ErrorFill;
                            row.Cells[2].ErrorText = message;
                            row.Cells[2].ToolTipText = message;
                            row.Cells[3].Value = message;
                        }
                    }
                    // The label text is a localized prefix followed by each warning's title,
                    // joined with a separator string.
                    form.PrintFormatLabel.Text = GetText(Resources.Messages.BqL(), Resources.Messages.Bql()) 
                                    + string.Join(Resources.Messages.HN(), warnings.Select(warning => warning.Title()));
                    form.PrintFormatLabel.ForeColor = System.Drawing.Color.Firebrick;
                    return;
                }
                form.StoreLayerFit(layer, parameters);
                // BeginInvoke posts RefreshAll2 to the form's message queue, so it runs after this
                // click handler has returned, not during the grid event.
                form.BeginInvoke(new Action(form.RefreshAll2));
            }

        private void StoreLayerFit(MainForm.SoilLayer3 layer, ModelParameters parameters)
        {
            var form = this;
            // The lower bound comes from the layer's SoilFactor when set, otherwise from the
            // smallest sample centre frequency, and is floored at zero; with no SoilFactor the
            // layer must have at least one sample, since Min throws on an empty sequence.
            var minimum = Math.Max(0.0, layer.SoilFactor() ?? layer.Layers().Min(sample => sample.GetCenterFrequency()));
            var fitValue = ChartCalculations.ComputeSingleResult(GetLayerPoints(layer), layer.GetYield(), layer.Distance(), parameters);
            // The form-wide damping factor is clamped to 0.01–10 before use; a stored 25 becomes
            // 10.
            var damping = Math.Clamp(form.dampingFactor, 0.01, 10.0);
            // The last two flags passed to CreateLayerResult are false and true here and in
            // RecalculateSavedShots, which keeps the saved-fit results built the same way in both
            // places.
            form.resultsById[layer.GetLayerNumber()] = form.CreateLayerResult(layer, parameters, minimum, fitValue, damping, false, true);
            // SampleCount stores the layer number; RecalculateSavedShots uses it to find the layer
            // again, and CaptureSnapshots uses it to sort.
            form.columnInfoById[layer.GetLayerNumber()] = new MainForm.ColumnInfo
            {
                SampleCount = layer.GetLayerNumber(),
                StartTime = layer.GetTopDepth(),
                EndTime = layer.GetBottomDepth(),
                Label = layer.Label(),
                Matrix = parameters
            };
            form.RefreshAllViews2();
        }

        /// <summary>
        /// Clears the grouped results, keyed results, scaling strategy, current result and bitmap
        /// cache before refilling the grids, so the refresh calls build from resultsById instead of
        /// stale caches; the three panel images are cleared last.
        /// </summary>
        private void RefreshAllViews2()
        {
            this.groupsByName.Clear();
            this.resultsByKey.Clear();
            this.ActiveScalingStrategy = null;
            this.currentResult = null;
            this.DisposeBitmapCache();
            this.FillSegmentGrid();
            this.RefreshResultsGrid();
            this.RefreshAllViews();
            this.RefreshSummaryView();
            this.ClearPanelImage(this.GreenDetailPanel);
            this.ClearPanelImage(this.PanelMiddle);
            this.ClearPanelImage(this.summaryPanel);
        }

        /// <summary>
        /// The button is enabled only when the selected layer has a saved manual fit in
        /// columnInfoById; OnRecalculateClick2 removes that entry, which disables the button again.
        /// </summary>
        private void UpdateRecalculateButton()
        {
            // Can be reached before BrowseButton exists, so a null button is skipped.
            if (BrowseButton is null)
                return;
            var selectedIndex = PrintLayoutCombo.SelectedIndex;
            BrowseButton.Enabled = HasData && selectedIndex >= 0 && selectedIndex < Layers.Count
                          && columnInfoById.ContainsKey(Layers[selectedIndex].GetLayerNumber());
        }

        private void OnRecalculateClick2(object sender, System.EventArgs e)
        {
            var selectedIndex = PrintLayoutCombo.SelectedIndex;
            if (!HasData || selectedIndex < 0 || selectedIndex >= Layers.Count)
                return;
            var layer = Layers[selectedIndex];
            // A failed recompute, or one that reports success with a null result, shows the
            // returned message translated, and leaves the stored result and the saved fit
            // unchanged.
            if (!this.TryRecomputeLayer(layer, out var result, out var message) || result is null)
            {
                MessageDialogs.ShowMessage(this, Lang.Translate(message), Lang.Translate(Resources.Messages.BpR()), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                return;
            }
            // A successful recompute replaces the result and drops the layer's saved manual
            // parameters, so later bulk recalculations no longer use them for this layer.
            this.resultsById[layer.GetLayerNumber()] = result;
            this.columnInfoById.Remove(layer.GetLayerNumber());
            this.RefreshAllViews2();
            this.RefreshResults();
            UpdateRecalculateButton();
        }

        /// <summary>
        /// Sorts the ids in ascending order and joins them with a separator string; duplicates are
        /// kept, so {5, 2, 5} gives 2, 5, 5.
        /// </summary>
        private string BuildStepSeries(System.Collections.Generic.IEnumerable<int> ids)
        {
            return string.Join(Resources.Messages.Fn(), ids.OrderBy(id => id).Select(id => id.ToString()));
        }

        /// <summary>
        /// Returns false only when the user cancels. Yes clears all saved fits, No keeps them and
        /// sets keepChanges, and with nothing saved the method returns true at once with
        /// keepChanges false, without asking.
        /// </summary>
        private bool ConfirmDiscardSaved(out bool keepChanges)
        {
            keepChanges = false;
            if (this.columnInfoById.Count == 0)
                return true;
            var ids = this.BuildStepSeries(this.columnInfoById.Keys);
            // The message is built from the count of saved fits, the sorted list of their layer
            // numbers and fixed text, once in each language; GetText picks one.
            var turkishText = this.columnInfoById.Count + Resources.Messages.BqM() + ids + Resources.Messages.Bqm()
                     + Resources.Messages.BqN();
            var englishText = this.columnInfoById.Count + Resources.Messages.Bqn() + ids + Resources.Messages.Bqm()
                     + Resources.Messages.BqO();
            // The second button, No, is the default, so pressing Enter keeps the saved fits
            // instead of clearing them.
            var answer = MessageDialogs.ShowMessage(this, GetText(turkishText, englishText), GetText(Resources.Messages.Bqo(), Resources.Messages.BqP()), System.Windows.Forms.MessageBoxButtons.YesNoCancel, System.Windows.Forms.MessageBoxIcon.Question, System.Windows.Forms.MessageBoxDefaultButton.Button2);
            if (answer == System.Windows.Forms.DialogResult.Cancel)
                return false;
            if (answer == System.Windows.Forms.DialogResult.Yes)
                this.columnInfoById.Clear();
            keepChanges = answer == System.Windows.Forms.DialogResult.No;
            return true;
        }

        /// <summary>
        /// Asks only when the layer has a saved fit; without one, removal goes ahead at once. Any
        /// answer other than Yes stops the removal.
        /// </summary>
        private bool ConfirmRemoveLayer(MainForm.SoilLayer3 layer)
        {
            if (!this.columnInfoById.ContainsKey(layer.GetLayerNumber()))
                return true;
            var turkishText = Resources.Messages.BpW() + layer.GetLayerNumber() + Resources.Messages.Bqp();
            var englishText = Resources.Messages.BqQ() + layer.GetLayerNumber() + Resources.Messages.Bqq();
            var answer = MessageDialogs.ShowMessage(this, GetText(turkishText, englishText), GetText(Resources.Messages.BqR(), Resources.Messages.Bqr()), System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question, System.Windows.Forms.MessageBoxDefaultButton.Button2);
            if (answer != System.Windows.Forms.DialogResult.Yes)
                return false;
            // Removes the saved fit and clears the same caches RefreshAllViews2 clears, but only
            // the summary view is redrawn here.
            this.columnInfoById.Remove(layer.GetLayerNumber());
            this.groupsByName.Clear();
            this.resultsByKey.Clear();
            this.ActiveScalingStrategy = null;
            this.currentResult = null;
            this.DisposeBitmapCache();
            this.RefreshSummaryView();
            return true;
        }

        /// <summary>
        /// Rebuilds the result of each saved fit from its stored parameters and returns the layer
        /// numbers that could not be rebuilt; those fits are removed from columnInfoById, and their
        /// entries in resultsById stay untouched.
        /// </summary>
        private System.Collections.Generic.List<int> RecalculateSavedShots()
        {
            var failedIds = new System.Collections.Generic.List<int>();
            // Loops over a copied list because failed entries are removed from the dictionary
            // inside the loop, and changing a Dictionary while enumerating it throws.
            foreach (var info in this.columnInfoById.Values.ToList())
            {
                var layer = this.Layers.FirstOrDefault(item => item.GetLayerNumber() == info.SampleCount);
                // A fit fails when its layer is gone, the layer has fewer than 4 samples, yield or
                // distance is not positive (the negated form also rejects NaN), or its parameters
                // now raise warnings.
                if (layer == null || layer.Layers().Count < 4 || !(layer.GetYield() > 0.0) || !(layer.Distance() > 0.0)
                    || ChartCalculations.CollectWarnings(info.Matrix, layer.GetYield(), layer.Distance()).Count > 0)
                {
                    failedIds.Add(info.SampleCount);
                    this.columnInfoById.Remove(info.SampleCount);
                    continue;
                }
                // Uses the same lower-bound and damping rules as StoreLayerFit, so a rebuilt
                // result matches one saved by hand with the same parameters.
                var minimum = Math.Max(0.0, layer.SoilFactor() ?? layer.Layers().Min(sample => sample.GetCenterFrequency()));
                var fitValue = ChartCalculations.ComputeSingleResult(this.GetLayerPoints(layer), layer.GetYield(), layer.Distance(), info.Matrix);
                this.resultsById[layer.GetLayerNumber()] = this.CreateLayerResult(layer, info.Matrix, minimum, fitValue, Math.Clamp(this.dampingFactor, 0.01, 10.0), false, true);
            }
            return failedIds;
        }

        /// <summary>
        /// Snapshots come out ordered by layer number, one per saved fit.
        /// </summary>
        private System.Collections.Generic.List<MainForm.ChannelSettings> CaptureSnapshots()
        {
            return this.columnInfoById.Values.OrderBy(info => info.SampleCount).Select(info => new ChannelSettings(info)).ToList();
        }

        /// <summary>
        /// Turns snapshots back into saved fits. The table is cleared first, so a null list leaves
        /// no saved fits; a null Unit becomes an empty label, and of two snapshots for the same
        /// Channel the later one wins.
        /// </summary>
        private void ExtractPeaks(System.Collections.Generic.List<MainForm.ChannelSettings> list)
        {
            this.columnInfoById.Clear();
            if (list == null)
                return;
            foreach (var item in list)
                this.columnInfoById[item.Channel] = new MainForm.ColumnInfo()
                {
                    SampleCount = item.Channel,
                    StartTime = item.Gain,
                    EndTime = item.Offset,
                    Label = item.Unit ?? string.Empty,
                    Matrix = new ModelParameters(item.MinValue, item.MaxValue, item.StepSize, item.Resolution, item.Threshold, item.Window, item.Smoothing, item.Delay)
                };
        }

        /// <summary>
        /// Collects the layer indexes of results not marked acceptable, sorted ascending; these are
        /// the entries SelectFirstPending and the row colouring treat as pending.
        /// </summary>
        private System.Collections.Generic.List<int> GetSelectedShotIds()
        {
            return this.resultsById.Values.Where(result => !result.IsAcceptable).Select(result => result.LayerIndex).OrderBy(id => id).ToList();
        }

        /// <summary>
        /// Each grid row index is taken as an index into Layers. A row with no result is reset; an
        /// unacceptable result gets the caution fill, which wins over the locked fill when both
        /// flags hold.
        /// </summary>
        private void ColorGridRows()
        {
            foreach (System.Windows.Forms.DataGridViewRow gridRow in this.PrintChartGrid.Rows)
            {
                var rowIndex = gridRow.Index;
                if (rowIndex < 0 || rowIndex >= Layers.Count)
                    continue;
                var layer = Layers[rowIndex];
                if (!resultsById.TryGetValue(layer.GetLayerNumber(), out var result))
                {
                    gridRow.DefaultCellStyle.BackColor = System.Drawing.Color.Empty;
                    gridRow.Cells[0].ToolTipText = string.Empty;
                    continue;
                }
                if (!result.IsAcceptable)
                {
                    gridRow.DefaultCellStyle.BackColor = CautionFill;
                    gridRow.Cells[0].ToolTipText = GetText(Resources.Messages.BqS(), Resources.Messages.Bqs());
                }
                else if (result.IsLocked)
                {
                    gridRow.DefaultCellStyle.BackColor = InfoFill;
                    gridRow.Cells[0].ToolTipText = GetText(Resources.Messages.BqT(), Resources.Messages.Bqt());
                }
                else
                {
                    gridRow.DefaultCellStyle.BackColor = System.Drawing.Color.Empty;
                    gridRow.Cells[0].ToolTipText = string.Empty;
                }
            }
        }

        /// <summary>
        /// Jumps to the layer's chart only when its result exists and is not acceptable; clicks on
        /// other rows do nothing here.
        /// </summary>
        private void OnLayerGridCellClick(object sender, System.Windows.Forms.DataGridViewCellEventArgs e)
        {
            var rowIndex = e.RowIndex;
            if (rowIndex < 0 || rowIndex >= this.Layers.Count)
                return;
            var layer = this.Layers[rowIndex];
            if (this.resultsById.TryGetValue(layer.GetLayerNumber(), out var result) && !result.IsAcceptable)
                this.SelectLayerRow(rowIndex);
        }

        /// <summary>
        /// Bounds are checked against the combo items, so the -1 that FindIndex returns when
        /// nothing matches is ignored; the index is assigned only when it differs, then the chart
        /// tab is shown.
        /// </summary>
        private void SelectLayerRow(int index)
        {
            if (index < 0 || index >= this.PrintLayoutCombo.Items.Count)
                return;
            if (this.PrintLayoutCombo.SelectedIndex != index)
                this.PrintLayoutCombo.SelectedIndex = index;
            this.ShortcutTabs.SelectedTab = this.PrintChartTab;
        }

        /// <summary>
        /// Picks the first entry in Layers order whose number is pending, not the lowest pending
        /// number, because FindIndex walks Layers.
        /// </summary>
        private void SelectFirstPending()
        {
            var ids = this.GetSelectedShotIds();
            if (ids.Count == 0)
                return;
            var index = this.Layers.FindIndex(layer => ids.Contains(layer.GetLayerNumber()));
            this.SelectLayerRow(index);
        }

        /// <summary>
        /// Lists at most 12 ids and adds a suffix when more exist; the 12 are taken in input order
        /// and then sorted, so 15 ids show 12 of them plus the suffix.
        /// </summary>
        private string FormatShotIds(System.Collections.Generic.IReadOnlyList<int> ids)
        {
            var text = this.BuildStepSeries(ids.Take(12));
            if (ids.Count <= 12)
                return text;
            return text + Resources.Messages.BqU();
        }

        private MainForm.AnalysisResult5 RunInversion(MainForm.SeismicRecord record, MainForm.AnalysisOptions2 options, System.Threading.CancellationToken cancellationToken = default)
        {
            // Requires at least 4 offsets and a positive depth; otherwise an
            // InvalidOperationException carries the record name.
            if (record.Offsets.Count < 4 || record.Depth <= 0.0)
                throw new System.InvalidOperationException(record.Name + Resources.Messages.Bqu());
            // Amplitude and residual series of the wrong length are rebuilt from the record before
            // use.
            if (record.Amplitudes.Count != record.Offsets.Count || record.Residuals.Count != record.Offsets.Count)
                RebuildSeries(record);
            var layerCount = this.Layers.Count;
            var maxIterations = options.Iterations;
            var strainFactor = options.Tolerance;
            var limitPercent = options.Frequency;
            // Layers must not be empty: Layers[^1] throws on an empty list, so the method fails
            // here before any iteration.
            this.Layers[^1].GetBottomDepth();
            var optionFlag = options.Converged;
            var optionDepth = options.Depth;
            var states = new System.Collections.Generic.List<MainForm.LayerState>(layerCount);
            foreach (var layer in this.Layers)
            {
                // Starting damping comes from an existing result's MassFactor, else the layer's
                // SoilFactor, else its first sample's centre frequency, else 2.0, and is then
                // clamped to 0.01–30. Every layer starts with Alpha 1.0.
                var initialDamping = !this.resultsById.TryGetValue(layer.GetLayerNumber(), out var layerResult) || layerResult == null
                    ? (layer.SoilFactor() is not null ? layer.SoilFactor()!.Value : (layer.Layers().Count > 0 ? layer.Layers()[0].GetCenterFrequency() : 2.0))
                    : layerResult.MassFactor;
                states.Add(new MainForm.LayerState()
                {
                    Alpha = 1.0,
                    Beta = Math.Clamp(initialDamping, 0.01, 30.0)
                });
            }
            var iterationLog = new System.Collections.Generic.List<MainForm.Event>();
            var converged = false;
            var iterationsRun = 0;
            var seriesByLayer = new System.Collections.Generic.Dictionary<int, MainForm.Series>();
            // If Iterations is zero or less the loop never runs: iterationsRun stays 0, converged
            // stays false and the final response uses the starting states.
            for (var iteration = 1; iteration <= maxIterations; ++iteration)
            {
                cancellationToken.ThrowIfCancellationRequested();
                var response = this.ComputeSiteResponse(record, states, options);
                seriesByLayer = response.Samples;
                var maxChange = 0.0;
                var newModuli = new double[layerCount];
                var newDamping = new double[layerCount];
                for (var index = 0; index < layerCount; ++index)
                {
                    var layer = this.Layers[index];
                    // Negative response values are floored at zero, and the effective strain is
                    // that peak scaled by options.Tolerance; with Tolerance 0.65 a peak of 0.002
                    // gives 0.0013.
                    var peakStrain = Math.Max(0.0, response.Values[index]);
                    var effectiveStrain = strainFactor * peakStrain;
                    var (modulusRatio, dampingRatio) = this.LayerResponseAt(layer, effectiveStrain);
                    var clampedModulus = Math.Clamp(modulusRatio, 0.01, 1.0);
                    var clampedDamping = Math.Clamp(dampingRatio, 0.01, 30.0);
                    // Previous values are floored at 1e-8 so the percent change never divides by
                    // zero. Example: Alpha 0.80 going to 0.72 is a change of 0.08 / 0.80 × 100 =
                    // 10 percent.
                    var previousModulus = Math.Max(1E-08, states[index].Alpha);
                    var previousDamping = Math.Max(1E-08, states[index].Beta);
                    var modulusChange = Math.Abs(clampedModulus - previousModulus) / previousModulus * 100.0;
                    var dampingChange = Math.Abs(clampedDamping - previousDamping) / previousDamping * 100.0;
                    maxChange = Math.Max(maxChange, Math.Max(modulusChange, dampingChange));
                    newModuli[index] = clampedModulus;
                    newDamping[index] = clampedDamping;
                    // Logs one event per layer and iteration, flagged when that layer's larger
                    // change is within the percent limit.
                    iterationLog.Add(new MainForm.Event()
                    {
                        Rows = iteration,
                        Columns = layer.GetLayerNumber(),
                        Width = peakStrain,
                        Height = effectiveStrain,
                        Spacing = clampedModulus,
                        Offset = clampedDamping,
                        Radius = modulusChange,
                        Angle = dampingChange,
                        IsEnabled = Math.Max(modulusChange, dampingChange) <= limitPercent
                    });
                }
                // New moduli and damping are written back only after every layer has been
                // evaluated. Gamma, Delta and Epsilon come from the response computed before this
                // update.
                for (var index = 0; index < layerCount; ++index)
                {
                    states[index].Alpha = newModuli[index];
                    states[index].Beta = newDamping[index];
                    states[index].Gamma = response.Values[index];
                    states[index].Delta = strainFactor * response.Values[index];
                    states[index].Epsilon = response.Weights[index];
                }
                iterationsRun = iteration;
                // Convergence needs the largest change over all layers and both quantities to be
                // at or below options.Frequency; with a limit of 2 the 10 percent change above
                // forces another pass.
                if (maxChange <= limitPercent)
                {
                    converged = true;
                    break;
                }
            }
            // The response is computed once more with the final states, so the strain fields
            // stored in each state match the moduli and damping the loop ended with.
            var finalResponse = this.ComputeSiteResponse(record, states, options);
            for (var index = 0; index < layerCount; ++index)
            {
                states[index].Gamma = finalResponse.Values[index];
                states[index].Delta = strainFactor * finalResponse.Values[index];
                states[index].Epsilon = finalResponse.Weights[index];
            }
            // The sorted set merges the requested frequencies, the periods, each layer top and the
            // bottom of the last layer, and drops duplicates; depths are rounded to six decimals
            // so they match the profile keys looked up later.
            var depths = new System.Collections.Generic.SortedSet<double>(options.Frequencies);
            depths.UnionWith(options.Periods);
            foreach (var layer in this.Layers)
                depths.Add(RoundSixDecimals(layer.GetTopDepth()));
            depths.Add(RoundSixDecimals(this.Layers[^1].GetBottomDepth()));
            var transfer = this.ComputeTransferSpectra(record, states, options, depths);
            var profile = transfer.Item1;
            var transferValues = transfer.Item2;
            var transferRatios = transfer.Item3;
            // The default frequency list uses options.Damping, while the reference list is always
            // computed with 5.0.
            var frequencies = DefaultFrequencyList();
            var frequencySpectrum = ComputeRecordSpectrum(record, frequencies, options.Damping);
            var referenceFrequencies = ReferenceFrequencyList();
            var referenceSpectrum = ComputeRecordSpectrum(record, referenceFrequencies, 5.0);
            var result = new MainForm.AnalysisResult5()
            {
                Title = Resources.Messages.tM(),
                Description = record.Name,
                Location = record,
                IsEnabled = optionFlag,
                Scale = optionDepth,
                IsLocked = converged,
                Count = iterationsRun,
                Layers = states,
                Points = iterationLog,
                SampleSets = profile,
                Xs = transferValues,
                Ys = transferRatios,
                Zs = frequencies,
                Offsets = frequencySpectrum,
                Forces = referenceFrequencies,
                Moments = referenceSpectrum,
                Loads = options.Frequencies.ToList<double>(),
                Heights = options.Periods.ToList<double>()
            };
            for (var index = 0; index < layerCount; ++index)
            {
                var layer = this.Layers[index];
                var depthKey = RoundSixDecimals(layer.GetTopDepth());
                result.Levels.Add(layer.GetTopDepth());
                // Each layer reads the profile point at its rounded top depth; a missing point
                // puts NaN into all three lists so every list keeps one entry per layer.
                if (profile.TryGetValue(depthKey, out var point))
                {
                    result.Factors.Add(point.Energy);
                    result.Limits.Add(point.Power);
                    result.Areas.Add(point.Frequency);
                }
                else
                {
                    result.Factors.Add(double.NaN);
                    result.Limits.Add(double.NaN);
                    result.Areas.Add(double.NaN);
                }
                result.Widths.Add(layer.GetMidpoint());
                result.Velocities.Add(states[index].Gamma);
                result.Periods.Add(states[index].Delta);
                result.Damping.Add(states[index].Epsilon);
                result.Frequencies.Add(states[index].Alpha);
                result.Amplitudes.Add(states[index].Beta);
                // The last column scales each layer's velocity by the square root of its final
                // Alpha; with Alpha 0.25 a velocity of 300 gives 150. A negative Alpha is floored
                // at zero first.
                result.Phases.Add(layer.GetVelocity() * Math.Sqrt(Math.Max(0.0, states[index].Alpha)));
            }
            // Time series come from the last in-loop response, not from the final response
            // computed after the loop.
            foreach (var keyValuePair in seriesByLayer)
            {
                var layerNumber = keyValuePair.Key;
                var series = keyValuePair.Value;
                result.LayerMap[layerNumber] = series;
            }
            result.Index = this.CurrentRecordIndex;
            result.Total = this.CurrentLayerIndex;
            result.MinValue = this.PeriodLimit;
            result.MaxValue = this.LowerBound;
            result.Tolerance = this.ReferenceDepth;
            return result;
        }

        private void ExportReport()
        {
            // Produces nothing when there are no grouped results; otherwise the report goes to the
            // status output, not to a file.
            if (groupsByName.Count == 0)
                return;
            var stringBuilder = new StringBuilder();
            stringBuilder.AppendLine(Resources.Messages.aSs());
            stringBuilder.AppendLine(Resources.Messages.rt());
            stringBuilder.AppendLine(Resources.Messages.lZ());
            stringBuilder.AppendLine(Resources.Messages.KM());
            stringBuilder.AppendLine();
            var flag = false;
            // The header and each row use fixed widths of 34, 8, 9, 10, 11, 11 and 7 characters
            // between separators, under a 96-dash rule.
            stringBuilder.AppendLine(
                $"{Resources.Messages.gF().PadRight(34)}{Resources.Messages.Dj()}{Resources.Messages.BHZ().PadLeft(8)}{Resources.Messages.Dj()}{Resources.Messages.BqV().PadLeft(9)}{Resources.Messages.Dj()}{Resources.Messages.Bqv().PadLeft(10)}{Resources.Messages.Dj()}{Resources.Messages.BqW().PadLeft(11)}{Resources.Messages.Dj()}{Resources.Messages.Bqw().PadLeft(11)}{Resources.Messages.Dj()}{Resources.Messages.BqX().PadLeft(7)}");
            stringBuilder.AppendLine(new string('-', 96));
            foreach (var group in this.groupsByName.Values.OrderBy(item => item.Description))
            {
                // The ratio is Tolerance over MaxValue, or NaN when MaxValue is at or below 1e-12;
                // Tolerance 1.2 over MaxValue 1.0 gives 1.2, which is above 1.0005 and sets the
                // flag.
                var ratio = group.MaxValue <= 1E-12 ? double.NaN : group.Tolerance / group.MaxValue;
                if (double.IsFinite(ratio) && ratio > 1.0005)
                    flag = true;
                // Names longer than 34 characters are cut to 31 and given a suffix so the columns
                // stay aligned.
                var name = group.Description.Length <= 34 ? group.Description : group.Description.Substring(0, 31) + Resources.Messages.BpV();
                stringBuilder.AppendLine(
                    $"{name.PadRight(34)}{Resources.Messages.Dj()}{group.Index.ToString().PadLeft(8)}{Resources.Messages.Dj()}{group.Total.ToString().PadLeft(9)}{Resources.Messages.Dj()}{group.MinValue.ToString(Resources.Messages.cI(), GetNumberFormat()).PadLeft(10)}{Resources.Messages.Dj()}{group.MaxValue.ToString(Resources.Messages.es(), GetNumberFormat()).PadLeft(11)}{Resources.Messages.Dj()}{group.Tolerance.ToString(Resources.Messages.es(), GetNumberFormat()).PadLeft(11)}{Resources.Messages.Dj()}{ratio.ToString(Resources.Messages.es(), GetNumberFormat()).PadLeft(7)}");
            }
            stringBuilder.AppendLine();
            // The closing line depends on whether any group's ratio exceeded 1.0005.
            stringBuilder.AppendLine(flag ? Resources.Messages.aJy() : Resources.Messages.aja());
            this.AppendStatus(stringBuilder.ToString());
        }

        private void ReportProgress()
        {
            // Writes nothing when FailedCount is zero or less, and a separate message when
            // ProcessedCount is zero or less.
            if (this.FailedCount <= 0)
                return;
            if (this.ProcessedCount <= 0)
            {
                this.AppendStatus($"{Resources.Messages.Bqx()}{this.FailedCount}{Resources.Messages.BqY()}{Resources.Messages.Bqy()}");
            }
            else
            {
                // The percentage is ProcessedCount over FailedCount; 3 and 12 give 25.
                var percent = (100.0 * this.ProcessedCount) / this.FailedCount;
                this.AppendStatus($"{Resources.Messages.BqZ()}{this.ProcessedCount}{Resources.Messages.Bqz()}" +
                        $"{Resources.Messages.BRA()}{this.FailedCount}{Resources.Messages.BRa()}" +
                        $"{Resources.Messages.eZ()}{percent.ToString(Resources.Messages.cI(), GetNumberFormat())}{Resources.Messages.BRB()}" +
                        $"{Resources.Messages.BRb()}");
            }
        }

        /// <summary>
        /// Same count as EstimateIterationsDetailed, with its three period and duration outputs
        /// discarded.
        /// </summary>
        private int EstimateIterations(
            int sampleCount,
            double timeStep,
            System.Collections.Generic.IReadOnlyList<MainForm.LayerState> props = null)
        {
            return EstimateIterationsDetailed(sampleCount, timeStep, props, out _, out _, out _);
        }

        private int EstimateIterationsDetailed(int sampleCount, double timeStep, System.Collections.Generic.IReadOnlyList<MainForm.LayerState> props, out double elasticPeriod, out double reducedPeriod, out double duration)
        {
            elasticPeriod = 0.0; reducedPeriod = 0.0; duration = 0.0;
            // A count of zero or less returns 1, and a time step that is not positive (or NaN)
            // returns the count unchanged, with all outputs left at zero.
            if (sampleCount <= 0 || !(timeStep > 0.0))
                    return Math.Max(1, sampleCount);
                var elasticTravelTime = 0.0;
                var reducedTravelTime = 0.0;
                for (var index = 0; index < Layers.Count; ++index)
                {
                    var layer = Layers[index];
                    var velocity = Math.Max(1E-09, layer.GetVelocity());
                    elasticTravelTime += layer.GetThickness() / velocity;
                    // Each layer adds thickness over velocity to the elastic travel time; the
                    // reduced time divides by velocity times the square root of Alpha clamped to
                    // 0.02–1, or 1 when no state exists for that index.
                    var modulusRatio = props != null && index < props.Count ? Math.Clamp(props[index].Alpha, 0.02, 1.0) : 1.0;
                    reducedTravelTime += layer.GetThickness() / (velocity * Math.Sqrt(modulusRatio));
                }
                // Four times each travel time gives a period. Example: one 30 m layer at 300 m/s
                // takes 0.1 s, so 0.4 s elastic, and with Alpha 0.25 it takes 0.2 s, so 0.8 s
                // reduced.
                elasticPeriod = 4.0 * elasticTravelTime;
                reducedPeriod = 4.0 * reducedTravelTime;
                var longestPeriod = Math.Max(elasticPeriod, reducedPeriod);
                // The duration is five longest periods but at least 5 s; 5 × 0.8 = 4 s is raised
                // to 5 s.
                duration = Math.Max(5.0 * longestPeriod, 5.0);
                var paddingSamples = (int)Math.Ceiling(duration / timeStep);
                // Padding is the larger of the duration in samples and half the count; with a step
                // of 0.01 s and 1000 samples: 500 versus 500, so 1500 required. The total is
                // capped at 2^24.
                long required = (long)sampleCount + Math.Max(paddingSamples, sampleCount / 2);
                required = Math.Min(required, 16777216L);
                long result = 1;
                // Doubles from 1 to the next power of two at or above the requirement; 1500 gives
                // 2048, and a count above the cap is returned as is.
                for (; result < required; result <<= 1)
                {
                }
                return (int)Math.Max(result, sampleCount);
        }
    }
    #endregion
}
