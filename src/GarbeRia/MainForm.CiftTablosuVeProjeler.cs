/*
 * Lets the user build two-record pairs of ground motions, either typed into a grid or produced
 * automatically by BuildPairs, and validates them into the shared markers list with per-row
 * warnings kept in labels. ScorePairs fits each pair's combined spectrum to a target spectrum and
 * stores the set-wide figures in the alternativeSpectral fields, and ResetScaling clears them
 * whenever the pairs change. ShowSummary refuses to report until IsDirectionalMatch is set.
 * BuildFitResult turns one scored scenario into plot series and error statistics. The later
 * handlers analyze soil layers, recalculate projects and react to damping changes, clearing the
 * cached results that depend on them.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Dialogs;
using QuadeLin.Ortak;

namespace GarbeRia
{
    public partial class MainForm : Form
    {
        private void UpdatePairGrid()
        {
            if (ReportDataGrid == null)
            {
                return;
            }
            // Keys are record names under ordinal comparison; ToDictionary throws if two ground
            // motions share a name.
            Dictionary<string, SeismicRecord> recordLookup = groundMotions.ToDictionary(motion => motion.Name, motion => motion, StringComparer.Ordinal);
            // Maps each record name that an accepted row has already claimed to the number of that
            // pair, so one record cannot appear in two pairs.
            Dictionary<string, int> usedNames = new Dictionary<string, int>(StringComparer.Ordinal);
            List<CurvePairing> pairs = new List<CurvePairing>();
            List<string> warnings = new List<string>();
            IsTargetFixed = true;
            try
            {
                // Only accepted rows take a number, so pair ids stay consecutive: for rows valid,
                // invalid, valid the ids are 1 and 2.
                int pairNumber = 1;
                foreach (DataGridViewRow row in ReportDataGrid.Rows)
                {
                    if (row.IsNewRow)
                    {
                        continue;
                    }
                    string firstName = Convert.ToString(row.Cells[Resources.Messages.Bit()].Value);
                    string secondName = Convert.ToString(row.Cells[Resources.Messages.BiU()].Value);
                    string pairTag = Convert.ToString(row.Cells[Resources.Messages.Biu()].Value) ?? Resources.Messages.BPW();
                    string problem = string.Empty;
                    // The checks run in a fixed order and the first failure wins, so each rejected
                    // row reports exactly one problem.
                    if (string.IsNullOrWhiteSpace(firstName) || string.IsNullOrWhiteSpace(secondName))
                    {
                        problem = Resources.Messages.asx();
                    }
                    else if (string.Equals(firstName, secondName, StringComparison.Ordinal))
                    {
                        problem = Resources.Messages.XY();
                    }
                    else if (!recordLookup.TryGetValue(firstName, out SeismicRecord firstRecord) || !recordLookup.TryGetValue(secondName, out SeismicRecord secondRecord))
                    {
                        problem = Resources.Messages.aTc();
                    }
                    else if (usedNames.ContainsKey(firstName) || usedNames.ContainsKey(secondName))
                    {
                        problem = Resources.Messages.asa();
                    }
                    else
                    {
                        // Names are recorded only once the row is accepted, so a rejected row
                        // never blocks later rows.
                        usedNames[firstName] = pairNumber;
                        usedNames[secondName] = pairNumber;
                        CurvePairing pairing = new CurvePairing
                        {
                            Id = pairNumber,
                            Start = firstRecord,
                            End = secondRecord,
                            Tag = pairTag,
                        };
                        pairs.Add(pairing);
                        // Writes the assigned pair number back into the grid's BiT column, so the
                        // grid shows the same id as the CurvePairing.
                        row.Cells[Resources.Messages.BiT()].Value = pairNumber.ToString(NumberCulture());
                        pairNumber++;
                    }
                    if (problem.Length > 0)
                    {
                        // The warning points at the 1-based visible row position, not at a pair
                        // id, because rejected rows have no id.
                        warnings.Add($"{Resources.Messages.gA()}{row.Index + 1}{Resources.Messages.Bx()}{problem}");
                        // A rejected row is tinted pale red and its number cell is overwritten.
                        // Accepted rows are set back to white, which clears any tint left over
                        // from an earlier pass.
                        row.DefaultCellStyle.BackColor = Color.FromArgb(255, 235, 235);
                        row.Cells[Resources.Messages.BiT()].Value = Resources.Messages.ah();
                    }
                    else
                    {
                        row.DefaultCellStyle.BackColor = Color.White;
                    }
                }
            }
            finally
            {
                // IsTargetFixed is held true only while this method writes cells, and the finally
                // block resets it even if a write throws.
                IsTargetFixed = false;
            }
            // The pair list is replaced wholesale and labels now refers to this pass's warnings.
            // Any earlier scoring is discarded because the pairs it described may have changed.
            markers.Clear();
            markers.AddRange(pairs);
            labels = warnings;
            ResetScaling();
            UpdateControlStates2();
        }

        /// <summary>
        /// True only when the second mode is active and the first entry of the format combo is
        /// selected.
        /// </summary>
        private bool IsSingleMode()
        {
            return IsSecondMode && ReportFormatCombo != null && ReportFormatCombo.SelectedIndex == 0;
        }

        /// <summary>
        /// Enables the report controls and writes a status line whose cases take precedence in this
        /// order: mode off, single mode, row warnings, then pair count against 11.
        /// </summary>
        private void UpdateControlStates2()
        {
            if (ReportTemplateCombo == null)
            {
                return;
            }
            bool enabled = IsSecondMode;
            if (ReportBrowseButton != null)
            {
                // Browsing needs at least one ground motion, and opening needs at least two, since
                // a pair takes two records.
                ReportBrowseButton.Enabled = enabled && groundMotions.Count > 0;
            }
            if (ReportDataGrid != null)
            {
                ReportDataGrid.Enabled = enabled;
            }
            if (ReportOpenButton != null)
            {
                ReportOpenButton.Enabled = enabled && !(groundMotions.Count < 2);
            }
            if (ReportCancelButton != null)
            {
                ReportCancelButton.Enabled = enabled && ReportDataGrid != null && ReportDataGrid.Rows.Count > 0;
            }
            if (ReportDetailLabel == null)
            {
                return;
            }
            if (!enabled)
            {
                ReportDetailLabel.ForeColor = Color.DimGray;
                ReportDetailLabel.Text = Lang.Translate(Resources.Messages.aVp());
                return;
            }
            if (IsSingleMode())
            {
                ReportDetailLabel.ForeColor = Color.Firebrick;
                ReportDetailLabel.Text = Lang.Translate(Resources.Messages.LZ());
                return;
            }
            if (labels.Count > 0)
            {
                ReportDetailLabel.ForeColor = Color.Firebrick;
                string summary = $"{markers.Count}{Resources.Messages.BPw()}{labels.Count}{Resources.Messages.BPX()}";
                // Shows the counts and at most the first two warnings, adding a suffix only when
                // more than two exist.
                ReportDetailLabel.Text = Lang.Translate(summary + string.Join(Resources.Messages.BfY(), labels.Take(2)) + (labels.Count > 2 ? Resources.Messages.BPx() : Resources.Messages.ai()));
                return;
            }
            // Green once there are at least 11 pairs, orange below that, including zero. For
            // example, 8 pairs gives orange text with 8 and the threshold 11.
            ReportDetailLabel.ForeColor = markers.Count >= 11 ? Color.DarkGreen : Color.DarkOrange;
            string statusText;
            if (markers.Count != 0)
            {
                statusText = $"{markers.Count}{Resources.Messages.BPY()}{Resources.Messages.BPy()}{11}{Resources.Messages.BPZ()}";
            }
            else
            {
                statusText = Resources.Messages.aVr();
            }
            ReportDetailLabel.Text = Lang.Translate(statusText);
        }

        /// <summary>
        /// Throws away the current pairs, grid rows and scoring, then rebuilds pairs automatically
        /// with BuildPairs. When showMessage is false, all dialogs are suppressed.
        /// </summary>
        private void RefreshPairs(bool showMessage)
        {
            markers.Clear();
            ResetScaling();
            if (ReportDataGrid != null)
            {
                ReportDataGrid.Rows.Clear();
            }
            // With no ground motions the controls are still refreshed, so the buttons reflect the
            // empty state before the optional error appears.
            if (groundMotions.Count == 0)
            {
                UpdateControlStates2();
                if (showMessage)
                {
                    ShowError(Resources.Messages.aws());
                }
                return;
            }
            List<CurvePairing> builtPairs = BuildPairs(groundMotions, out List<SeismicRecord> unmatchedRecords);
            markers.AddRange(builtPairs);
            IsTargetFixed = true;
            try
            {
                foreach (CurvePairing pairing in markers)
                {
                    // If the grid is absent, markers still holds the built pairs even though no
                    // rows are shown.
                    if (ReportDataGrid == null)
                    {
                        break;
                    }
                    // The row is added with its id and tag and empty name cells. The two record
                    // names are written only after FillRowOptions has been called on that row.
                    int rowIndex = ReportDataGrid.Rows.Add(new object[]
                    {
                        pairing.Id.ToString(NumberCulture()),
                        null,
                        null,
                        pairing.Tag
                    });
                    FillRowOptions(ReportDataGrid.Rows[rowIndex]);
                    ReportDataGrid.Rows[rowIndex].Cells[Resources.Messages.Bit()].Value = pairing.Start.Name;
                    ReportDataGrid.Rows[rowIndex].Cells[Resources.Messages.BiU()].Value = pairing.End.Name;
                }
            }
            finally
            {
                IsTargetFixed = false;
            }
            // Automatically built pairs carry no row warnings, so any earlier ones are dropped
            // before the status refresh.
            labels.Clear();
            UpdateControlStates2();
            if (!showMessage)
            {
                return;
            }
            if (unmatchedRecords.Count == 0)
            {
                MessageDialogs.ShowMessage(this, Lang.Translate($"{markers.Count}{Resources.Messages.BPz()}"), Lang.Translate(Resources.Messages.LN()), MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            // The warning lists at most 12 unmatched names and then the number left over; with 15
            // unmatched records, 12 names appear followed by 3.
            string header = $"{markers.Count}{Resources.Messages.BpA()}{Resources.Messages.Bpa()}{unmatchedRecords.Count}{Resources.Messages.BpB()}";
            string names = string.Join(Resources.Messages.Bgc(), unmatchedRecords.Take(12).Select(record => record.Name));
            string more = unmatchedRecords.Count <= 12
                ? string.Empty
                : $"{Resources.Messages.Bpb()}{unmatchedRecords.Count - 12}{Resources.Messages.cO()}";
            MessageDialogs.ShowMessage(this, Lang.Translate(header + names + more + Resources.Messages.HS()), Lang.Translate(Resources.Messages.LN()), MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        /// <summary>
        /// Clears the scoring state. The mean goes back to 1, the range and the period go to NaN,
        /// and IsDirectionalMatch is cleared, so ShowSummary refuses until scoring runs again.
        /// </summary>
        private void ResetScaling()
        {
            alternativeScenarios.Clear();
            alternativeSpectralMean = 1d;
            alternativeSpectralRange = double.NaN;
            alternativeSpectralMax = double.NaN;
            IsDirectionalMatch = false;
        }

        /// <summary>
        /// For each pair, computes both records' spectra at the given periods with the target's
        /// damping, combines them with ComputeMagnitudes, and fits a scale to the target values
        /// with FitScale. Values holds a new list of the periods, and Gains, Biases and Ratios hold
        /// the first, second and combined spectra.
        /// </summary>
        private List<AlternativeScenario> ScorePairs(IReadOnlyList<CurvePairing> pairs, TargetSpectrumDefinition target, IReadOnlyList<double> periods)
        {
            SpectrumScaler scaler = new SpectrumScaler();
            scaler.Target = target;
            List<AlternativeScenario> scenarios = new List<AlternativeScenario>();
            List<double> targetValues = periods.Select(scaler.TargetValueAtB).ToList();
            foreach (CurvePairing pairing in pairs)
            {
                List<double> firstSpectrum = ComputeRecordSpectrum(pairing.Start, periods, scaler.Target.DampingPercent);
                List<double> secondSpectrum = ComputeRecordSpectrum(pairing.End, periods, scaler.Target.DampingPercent);
                List<double> combined = ComputeMagnitudes(firstSpectrum, secondSpectrum);
                AlternativeScenario scenario = new AlternativeScenario
                {
                    Edge = pairing,
                    Values = periods.ToList(),
                    Gains = firstSpectrum,
                    Biases = secondSpectrum,
                    Ratios = combined,
                };
                scenario.Scale = FitScale(combined, targetValues);
                scenarios.Add(scenario);
            }
            // With no pairs, the empty list comes back before any shared field is written, so the
            // previous scoring state is left as it was.
            if (scenarios.Count == 0)
            {
                return scenarios;
            }
            List<IReadOnlyList<double>> combinedSpectra = scenarios.Select<AlternativeScenario, IReadOnlyList<double>>(scenario => scenario.Ratios).ToList();
            (double minRatio, double meanRatio, int minIndex) = AbsoluteVelocityIntegral(combinedSpectra, targetValues);
            foreach (AlternativeScenario scenario in scenarios)
            {
                scenario.Weight = minRatio;
            }
            alternativeSpectralMean = minRatio;
            alternativeSpectralRange = meanRatio;
            // The index is turned into the period at that position; an index outside the list,
            // such as -1, gives NaN instead.
            alternativeSpectralMax = minIndex >= 0 && minIndex < periods.Count ? periods[minIndex] : double.NaN;
            IsDirectionalMatch = true;
            return scenarios;
        }

        /// <summary>
        /// Applies the scenario's WeightedScale, not its fitted Scale, to the record, and names the
        /// scaled copy after the pair id, the file name and the factor. Dense series on the grid
        /// from BuildPeriodGrid go to the result for plotting. Error statistics use only the given
        /// periods.
        /// </summary>
        private AnalysisResult2 BuildFitResult(SeismicRecord record, TargetSpectrumDefinition target, IReadOnlyList<double> periods, AlternativeScenario scenario, string fileName)
        {
            ScaleContext scale = new ScaleContext();
            scale.Target = target;
            scale.Factor = scenario.WeightedScale;
            SeismicRecord scaledRecord = CreateScaledRecord(record, scale.Factor);
            scaledRecord.Name = $"{record.Name}{Resources.Messages.BpC()}{scenario.Edge.Id}{Resources.Messages.Dj()}{fileName}{Resources.Messages.Bpc()}{FormatValue2(scale.Factor)}{Resources.Messages.CB()}";
            List<double> gridPeriods = BuildPeriodGrid(scale.Target);
            List<double> gridSpectrum = ComputeRecordSpectrum(record, gridPeriods, scale.Target.DampingPercent);
            List<double> gridTarget = gridPeriods.Select(scale.TargetAtA).ToList();
            List<double> gridScaled = gridSpectrum.Select(scale.ScaleByGain).ToList();
            List<double> targetValues = periods.Select(scale.TargetAtB).ToList();
            List<double> recordSpectrum = ComputeRecordSpectrum(record, periods, scale.Target.DampingPercent);
            double sumSquares = 0d;
            double sumSquaredPercent = 0d;
            double sumPercent = 0d;
            double maxPercent = 0d;
            int percentCount = 0;
            // For each period the difference is the scaled record value minus the target. For
            // example, a record value of 0.5, a factor of 1.2 and a target of 0.5 give a
            // difference of 0.1 and a percent error of 20.
            for (int i = 0; i < periods.Count; i++)
            {
                double difference = recordSpectrum[i] * scale.Factor - targetValues[i];
                sumSquares += difference * difference;
                // Percent errors skip periods whose target is at most 1e-12, which avoids dividing
                // by a near-zero target. Squared differences still count every period.
                if (targetValues[i] > 1e-12)
                {
                    double percent = Math.Abs(difference) / targetValues[i] * 100d;
                    sumPercent += percent;
                    sumSquaredPercent += percent * percent;
                    maxPercent = Math.Max(maxPercent, percent);
                    percentCount++;
                }
            }
            AnalysisResult2 result = new AnalysisResult2();
            result.First = record;
            result.Second = scaledRecord;
            // Alpha keeps the unweighted fitted scale and Beta the factor actually applied, so
            // both can be compared.
            result.Alpha = scenario.Scale;
            result.Beta = scale.Factor;
            result.Gamma = periods.Min();
            result.Delta = periods.Max();
            result.Samples = gridPeriods;
            result.Depths = gridSpectrum;
            result.Frequencies = gridTarget;
            result.ScaledTargets = gridScaled;
            result.Tolerance = sumSquares;
            // Threshold is the root-mean-square difference; Max(1, ...) keeps the divisor above
            // zero. Ratio, Weight and Spacing are the RMS, mean and maximum percent errors, and
            // each is 0 when no period qualified.
            result.Threshold = Math.Sqrt(sumSquares / Math.Max(1, periods.Count));
            result.Ratio = percentCount > 0 ? Math.Sqrt(sumSquaredPercent / percentCount) : 0d;
            result.Weight = percentCount > 0 ? sumPercent / percentCount : 0d;
            result.Spacing = maxPercent;
            result.Unit = Resources.Messages.WY();
            result.TargetValues = targetValues;
            result.Note = Resources.Messages.LP();
            return result;
        }

        private void ShowSummary()
        {
            // A report is only possible after scoring has stored scenarios and set
            // IsDirectionalMatch.
            if (alternativeScenarios.Count == 0 || !IsDirectionalMatch)
            {
                ShowError(Resources.Messages.awe());
                return;
            }
            // The first scenario's periods serve for all scenarios, and its targets come from
            // ScaleAt.
            List<double> periods = alternativeScenarios[0].Values;
            List<double> targetValues = alternativeScenarios[0].Values.Select(ScaleAt).ToList();
            List<IReadOnlyList<double>> scaledSpectra = alternativeScenarios.Select<AlternativeScenario, IReadOnlyList<double>>(scenario => scenario.ScaledValues).ToList();
            double minRatio = double.PositiveInfinity;
            double maxRatio = 0d;
            double ratioSum = 0d;
            int ratioCount = 0;
            for (int i = 0; i < periods.Count; i++)
            {
                if (targetValues[i] <= 1e-12)
                {
                    continue;
                }
                // Averages every scenario's scaled value at this period and divides by the target.
                // For example, 1.4 and 1.2 against a target of 1.0 give 1.3. A spectrum shorter
                // than the index yields NaN, which makes the average NaN, so the IsFinite check
                // drops that period.
                double ratio = scaledSpectra.Average(spectrum =>
                {
                    if (i < 0 || i >= spectrum.Count)
                    {
                        return double.NaN;
                    }
                    return spectrum[i];
                }) / targetValues[i];
                if (double.IsFinite(ratio))
                {
                    if (ratio < minRatio)
                    {
                        minRatio = ratio;
                    }
                    maxRatio = Math.Max(maxRatio, ratio);
                    ratioSum += ratio;
                    ratioCount++;
                }
            }
            StringBuilder report = new StringBuilder();
            report.AppendLine(Resources.Messages.amD());
            report.AppendLine();
            report.AppendLine(Resources.Messages.BpD());
            report.AppendLine(Resources.Messages.IW());
            report.AppendLine(Resources.Messages.iE());
            report.AppendLine(Resources.Messages.iG());
            report.AppendLine(Resources.Messages.iH());
            report.AppendLine();
            report.AppendLine($"{Resources.Messages.Bpd()}{alternativeScenarios.Count}");
            report.AppendLine($"{Resources.Messages.BpE()}{FormatValue2(periods.Min())}{Resources.Messages.Bpe()}{FormatValue2(periods.Max())}{Resources.Messages.Bcl()}");
            report.AppendLine($"{Resources.Messages.BpF()}{records2.Count}");
            report.AppendLine();
            report.AppendLine($"{Resources.Messages.Bpf()}{FormatValue2(alternativeSpectralRange)}");
            report.AppendLine($"{Resources.Messages.BpG()}{FormatValue2(alternativeSpectralMean)}");
            report.AppendLine($"{Resources.Messages.Bpg()}{FormatValue2(alternativeSpectralMax)}{Resources.Messages.Bcl()}");
            report.AppendLine();
            report.AppendLine($"{Resources.Messages.BpH()}{FormatValue2(minRatio)}{Resources.Messages.Bph()}");
            report.AppendLine($"{Resources.Messages.BpI()}{FormatValue2(ratioCount > 0 ? ratioSum / ratioCount : double.NaN)}");
            report.AppendLine($"{Resources.Messages.Bpi()}{FormatValue2(maxRatio)}");
            report.AppendLine();
            // The comparison against 1.299999999 lets a ratio that comes out as 1.3 after
            // rounding, as in the example above, choose the first message.
            report.AppendLine(minRatio >= 1.299999999 ? Resources.Messages.aJv() : Resources.Messages.aJw());
            report.AppendLine();
            report.AppendLine(Resources.Messages.alR());
            foreach (AlternativeScenario scenario in alternativeScenarios)
            {
                // Ids are right-aligned in two characters and labels left-aligned in 24, so the
                // per-pair lines form columns.
                report.AppendLine($"{Resources.Messages.BpJ()}{scenario.Edge.Id,2}{Resources.Messages.b()}{scenario.Edge.Label,-24}{Resources.Messages.Bpj()}{FormatValue2(scenario.Scale)}{Resources.Messages.BpK()}{FormatValue2(scenario.Weight)}{Resources.Messages.Bpk()}{FormatValue2(scenario.WeightedScale)}");
            }
            report.AppendLine();
            report.AppendLine(Resources.Messages.BpL());
            // An extra note is added when there are fewer than 11 scenarios, the same threshold
            // the status label uses.
            if (alternativeScenarios.Count < 11)
            {
                report.AppendLine($"{Resources.Messages.Bpl()}{alternativeScenarios.Count}{Resources.Messages.BpM()}{11}{Resources.Messages.Bpm()}" + Resources.Messages.po());
            }
            // Any damping that differs from 5 percent by more than 1e-9 adds the damping note.
            if (targetSpectrum != null && Math.Abs(targetSpectrum.DampingPercent - 5d) > 1e-09)
            {
                report.AppendLine(Resources.Messages.BpN() + FormatValue2(targetSpectrum.DampingPercent) + Resources.Messages.Bpn());
            }
            if (targetSpectrum != null && Math.Abs(targetSpectrum.DampingPercent - 5d) > 1e-09)
            {
                report.AppendLine(Resources.Messages.EK() + OrtakDil.Sec(Resources.Messages.BGk(), Resources.Messages.BGL()));
            }
            report.AppendLine(Resources.Messages.BpO());
            report.AppendLine(Resources.Messages.Bpo());
            report.AppendLine(Resources.Messages.BpP());
            report.AppendLine(Resources.Messages.iQ());
            report.AppendLine(Resources.Messages.iJ());
            // The full text goes to AppendStatus, while InfoLabel gets a one-line summary with the
            // same 1.3 test on the lowest ratio.
            AppendStatus(report.ToString());
            string statusText = $"{Resources.Messages.Bpp()}{alternativeScenarios.Count}{Resources.Messages.BpQ()}{FormatValue2(alternativeSpectralMean)}{Resources.Messages.HN()}{Resources.Messages.Bpq()}{FormatValue2(minRatio)}{Resources.Messages.Dj()}";
            InfoLabel.Text = Lang.Translate(statusText + (minRatio >= 1.299999999 ? Resources.Messages.aZV() : Resources.Messages.aZW()));
            RefreshResultsView();
        }

        /// <summary>
        /// Returns early only when there is nothing to clear, that is, no pairs and either no grid
        /// or an empty one. Otherwise it clears the pairs, the grid rows and the scoring.
        /// </summary>
        private void ClearPairs()
        {
            if (markers.Count == 0)
            {
                if (ReportDataGrid == null || ReportDataGrid.Rows.Count == 0)
                {
                    return;
                }
            }
            markers.Clear();
            ReportDataGrid?.Rows.Clear();
            ResetScaling();
        }

        private bool CanAnalyzeProjects()
        {
            // Layers.Count > 0 is needed because All returns true on an empty collection.
            return HasData && Layers.Count > 0 && Layers.All(HasLayer);
        }

        private void RefreshAllViews()
        {
            UpdateSummaryRows();
            RefreshProjectCharts();
            InvalidateAllControls();
        }

        private void UpdateProjectButtons()
        {
            // Copy and paste are enabled only with data loaded and at least one layer.
            bool enabled = HasData && Layers.Count > 0;
            PrintCopyButton.Enabled = enabled;
            PrintPasteButton.Enabled = enabled;
        }

        private void OnAnalyzeClick(object sender, EventArgs e)
        {
            // The selected index must point inside Layers, and a selection of -1 is refused here.
            if (!HasData || PrintLayoutCombo.SelectedIndex < 0 || PrintLayoutCombo.SelectedIndex >= Layers.Count)
            {
                MessageDialogs.ShowMessage(this, Lang.Translate(Resources.Messages.awc()), Lang.Translate(Resources.Messages.BpR()), MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            SoilLayer3 layer = Layers[PrintLayoutCombo.SelectedIndex];
            // The user can cancel at the ConfirmRemoveLayer step before any work starts.
            if (!ConfirmRemoveLayer(layer))
            {
                return;
            }
            // The cursor is restored in the finally block, so a thrown exception or an early
            // return never leaves the wait cursor showing.
            Cursor previousCursor = this.Cursor;
            try
            {
                this.Cursor = Cursors.WaitCursor;
                if (!TryAnalyzeLayer(layer, out AnalysisResult4 result, out string error) || result == null)
                {
                    MessageDialogs.ShowMessage(this, Lang.Translate(error), Lang.Translate(Resources.Messages.BpR()), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                // The result is stored under the layer's number, replacing any earlier result for
                // that layer.
                resultsById[layer.GetLayerNumber()] = result;
                FillSegmentGrid();
                RefreshResultsGrid();
                RefreshResults();
                RefreshAllViews();
                ClearPanelImage(GreenDetailPanel);
                ClearPanelImage(PanelMiddle);
                ClearPanelImage(summaryPanel);
                if (CanAnalyzeProjects())
                {
                    // Shows how many layers have results against the total, but only when every
                    // layer passes CanAnalyzeProjects.
                    PrintFormatLabel.Text = Lang.Translate($"{Resources.Messages.Bpr()}{resultsById.Count}{Resources.Messages.GF()}{Layers.Count}{Resources.Messages.BpS()}");
                    PrintFormatLabel.ForeColor = Color.DarkGreen;
                }
            }
            finally
            {
                this.Cursor = previousCursor;
            }
        }

        private void OnRecalculateClick(object sender, EventArgs e)
        {
            if (!HasData || Layers.Count == 0)
            {
                MessageDialogs.ShowMessage(this, Lang.Translate(Resources.Messages.awc()), Lang.Translate(Resources.Messages.BpR()), MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            // The count of column info entries is taken before the confirmation so that a change
            // made by ConfirmDiscardSaved can be detected afterwards.
            int previousCount = columnInfoById.Count;
            if (!ConfirmDiscardSaved(out _))
            {
                return;
            }
            bool changed = columnInfoById.Count != previousCount;
            RecalculateProjects(true, true);
            // Only when that count changed are the grouped results, keyed results, active
            // strategy, current result and bitmap cache dropped, after recalculation has run.
            if (changed)
            {
                groupsByName.Clear();
                resultsByKey.Clear();
                ActiveScalingStrategy = null;
                currentResult = null;
                DisposeBitmapCache();
                RefreshProjectSummary();
            }
        }

        private void OnDampingChanged2(object sender, EventArgs e)
        {
            // Changes that happen before the window handle exists or while loading are ignored.
            if (!IsHandleCreated || isLoading)
            {
                return;
            }
            // The input is clamped to the range 0.01 to 10, and a change smaller than 1e-12 is
            // ignored, so the caches are not wiped when the value is unchanged.
            double factor = Math.Clamp((double)PrintCountInput.Value, 0.01, 10d);
            if (Math.Abs(factor - dampingFactor) < 1e-12)
            {
                return;
            }
            dampingFactor = factor;
            // Every cached result depends on the factor, so all of them are cleared before the
            // views are refreshed.
            resultsById.Clear();
            groupsByName.Clear();
            resultsByKey.Clear();
            ActiveScalingStrategy = null;
            currentResult = null;
            DisposeBitmapCache();
            // A factor above 0.05, allowing a tiny tolerance, takes the first suffix. For example,
            // 0.06 takes the first and 0.05 the second.
            PrintFormatLabel.Text = Lang.Translate(factor > 0.050000000001
                ? Resources.Messages.Bps() + factor.ToString(Resources.Messages.Cw(), NumberCulture()) + Resources.Messages.Bpt()
                : Resources.Messages.Bps() + factor.ToString(Resources.Messages.Cw(), NumberCulture()) + Resources.Messages.BpT());
            PrintFormatLabel.ForeColor = Color.DarkOrange;
            FillSegmentGrid();
            RefreshResultsGrid();
            RefreshAllViews();
            RefreshProjectCharts();
            RefreshProjectSummary();
            ClearPanelImage(GreenDetailPanel);
            ClearPanelImage(PanelMiddle);
            ClearPanelImage(summaryPanel);
        }
    }
}
