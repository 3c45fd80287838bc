/*
 * Inverts each loaded borehole layer by fitting a two-coefficient model with an exponent, stores
 * one result per layer number, then refreshes the grids and views and reports the outcome.
 * RunDirectInversion drives the loop and calls TryInvertLayer for each layer; TryInvertLayer
 * checks the layer, picks its samples, gets the model from SearchModel and packs it with
 * CreateInversionResult. SearchModel scans exponents from 0.00 to 0.99 and seeds each one several
 * ways. Each seed is projected into the feasible region and refined by a pattern search scored
 * with ComputeModelMisfit. Feasibility combines fixed boxes, a velocity limit and bounds derived
 * from the distance/yield ratio.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Dialogs;

namespace GarbeRia
{
public partial class MainForm
{
        #region Direct Inversion UI

        /// <summary>
        /// Returns false when there is no data or no layer, when a run is already in progress, or
        /// when any layer fails; it returns true only when every layer was solved. Results for the
        /// layers that did solve stay in resultsById even when false is returned.
        /// </summary>
        private bool RunDirectInversion(bool showMessages, bool showProgress)
        {
            if (!HasData || Layers.Count == 0) return false;
            // IsSpectrumCached works as a re-entry guard: it is set for the whole loop, so a
            // second call made while Application.DoEvents pumps messages stops here.
            if (IsSpectrumCached) return false;
            // The loop iterates over this copied list, not over Layers itself.
            var layers = Layers.ToList();
            var previousCursor = this.Cursor;
            int solvedCount = 0;
            var failures = new List<string>();
            // The buttons' earlier enabled states are saved so the finally block restores them as
            // they were, instead of forcing them on.
            bool sampleEnabled = PrintSampleButton.Enabled;
            bool pasteEnabled = PrintPasteButton.Enabled;
            bool copyEnabled = PrintCopyButton.Enabled;

            IsSpectrumCached = true;
            try
            {
                PrintSampleButton.Enabled = false;
                PrintPasteButton.Enabled = false;
                PrintCopyButton.Enabled = false;
                this.Cursor = Cursors.WaitCursor;
                // Cleared before the loop, so a layer that fails this time keeps no result from an
                // earlier run.
                resultsById.Clear();

                if (showProgress && PrintCopyProgress != null)
                {
                    PrintCopyProgress.Minimum = 0;
                    PrintCopyProgress.Maximum = 100;
                    // The loop's progress starts at 25; Math.Max keeps a value that is already
                    // higher.
                    PrintCopyProgress.Value = Math.Max(PrintCopyProgress.Value, 25);
                    PrintCopyProgress.Refresh();
                }

                for (int index = 0; index < layers.Count; index++)
                {
                    var layer = layers[index];
                    PrintFormatLabel.Text = Lang.Translate($"Seçili kuyu {index + 1}/{layers.Count}: {layer.GetLayerNumber()} | Log / AMplituD / Derinlik başlatılıyor...");
                    PrintFormatLabel.Refresh();
                    if (DetailLabel != null)
                    {
                        DetailLabel.Text = Lang.Translate($"[Bağımsız Log-Sıralama] Kuyu {index + 1}/{layers.Count}: {layer.GetLayerNumber()}");
                        DetailLabel.ForeColor = Color.FromArgb(45, 90, 130);
                        DetailLabel.Refresh();
                    }
                    if (showProgress && PrintCopyProgress != null)
                    {
                        // Progress maps the finished layers onto 25..95. With 4 layers, after the
                        // second one (index 1) it is 25 + round(70 × 2 / 4) = 60, and after the
                        // last one it is 95. The value 100 is set only once the run finishes.
                        int progress = 25 + (int)Math.Round(70.0 * (index + 1) / Math.Max(1, layers.Count));
                        PrintCopyProgress.Value = Math.Clamp(progress, 0, 95);
                        PrintCopyProgress.Refresh();
                    }

                    // A layer counts as solved only when the call succeeds and its result is
                    // non-null; otherwise its error text is collected for the summary.
                    if (TryInvertLayer(layer, out var inversion, out var error) && inversion != null)
                    {
                        resultsById[layer.GetLayerNumber()] = inversion;
                        solvedCount++;
                    }
                    else
                    {
                        failures.Add($"Borehole {layer.GetLayerNumber()}: {error}");
                    }

                    // Pumps the message queue so the labels and progress bar repaint between
                    // layers. It is skipped before the form has a window handle.
                    if (IsHandleCreated) Application.DoEvents();
                }
            }
            finally
            {
                // Runs even if a layer throws, so the cursor, the buttons and the re-entry flag
                // are always restored.
                this.Cursor = previousCursor;
                PrintSampleButton.Enabled = sampleEnabled;
                PrintPasteButton.Enabled = pasteEnabled;
                PrintCopyButton.Enabled = copyEnabled;
                IsSpectrumCached = false;
            }

            // Runs after the loop. Its count feeds a note, in the UI language through GetText,
            // that is added only to the two success status texts below.
            var unsolvedShots = RecalculateSavedShots();
            string unsolvedNote = unsolvedShots.Count != 0
                ? GetText(
                    $"{Environment.NewLine}{unsolvedShots.Count} ters çözülemeyen kuyu(lar): {BuildStepSeries(unsolvedShots)}.",
                    $"{Environment.NewLine}{unsolvedShots.Count} borehole(s) could not be inverted: {BuildStepSeries(unsolvedShots)}.")
                : string.Empty;
            // Refreshes the grids and views from the new resultsById, then clears the three detail
            // panels' images.
            FillSegmentGrid();
            RefreshResultsGrid();
            RefreshResults();
            RefreshAllViews();
            ClearPanelImage(GreenDetailPanel);
            ClearPanelImage(PanelMiddle);
            ClearPanelImage(summaryPanel);

            // If any layer failed, the status turns orange, the message lists at most the first
            // ten failure lines, and false is returned before the warning summary below is built.
            if (failures.Count > 0)
            {
                PrintFormatLabel.Text = Lang.Translate($"İşlem tamamlandı: {solvedCount}/{layers.Count} kuyuda dalga hızları gerçek seçili kuyu içinde hesaplandı; bazı kuyular atlandı.");
                PrintFormatLabel.ForeColor = Color.DarkOrange;
                if (DetailLabel != null)
                {
                    DetailLabel.Text = Lang.Translate($"[Durum] {solvedCount}/{layers.Count} SN kuyusu ters çözüldü; {failures.Count} kuyu veri/model engeli nedeniyle atlandı.");
                    DetailLabel.ForeColor = Color.DarkOrange;
                }
                if (showProgress && PrintCopyProgress != null) { PrintCopyProgress.Value = 100; PrintCopyProgress.Refresh(); }
                if (showMessages) MessageDialogs.ShowMessage(this, Lang.Translate($"{solvedCount} kuyu işlendi, {failures.Count} kuyu atlandı.{Environment.NewLine}{string.Join(Environment.NewLine, failures.Take(10))}{Environment.NewLine}Ham deprem KAYIT dosyalarındaki sütun yapısı desteklenmiyor olabilir; önce demultiplex/picking/pre-stack ya da depremsel kuyu logu dönüşümü gerektirir."), Lang.Translate("Kuzey Proje Ofisi"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }

            // Of the solved results, only those flagged by HasWarning are summarized. They are
            // counted by shallow reversal and by high RMS, and their largest RMS is reported with
            // two decimals.
            var warned = resultsById.Values.Where(DelegateCache.Instance.HasWarning).ToList();
            if (warned.Count > 0)
            {
                int shallowReversalCount = warned.Count(DelegateCache.Instance.HasShallowReversal);
                int highRmsCount = warned.Count(DelegateCache.Instance.HasHighRms);
                // warned has at least one element in this branch, so Max has input.
                double maxRms = warned.Max(DelegateCache.Instance.GetRms);
                // The warned layer numbers are sorted in ascending order before FormatShotIds
                // turns them into text.
                string conflictingIds = FormatShotIds(warned.Select<AnalysisResult4, int>(DelegateCache.Instance.GetIndex).OrderBy<int, int>(DelegateCache.Instance.Identity).ToList());
                PrintFormatLabel.Text = Lang.Translate($"Hız çözümü tamamlandı: {solvedCount}/{layers.Count} kuyu hesaplandı, {warned.Count} uyarı üretti. 0-10 m ve lens/derin ters geçiş {shallowReversalCount} kuyu, zemin modeli yüksek RMS {highRmsCount} kuyu, en yüksek RMS {maxRms.ToString("F2", GetFormatCulture())}") + Environment.NewLine + conflictingIds + unsolvedNote;
                PrintFormatLabel.ForeColor = Color.DarkOrange;
                if (DetailLabel != null)
                {
                    DetailLabel.Text = GetText(
                        $"[Durum] 0-10 m ve lens/derin ters geçiş {warned.Count} kuyuda kaynak veriyle uyumlu geçiş depth limit üstüne taşındı; hız çözümü ve hata alanları hesaplandı. Log-çakışmalı kuyu/kuyular: {conflictingIds}",
                        $"[Status] Shallow (0-10 m) and lens/deep reversal in {warned.Count} borehole(s) was moved above the depth limit in line with the source data; velocity solution and error fields were computed. Log-conflicting borehole(s): {conflictingIds}") + unsolvedNote;
                    DetailLabel.ForeColor = Color.DarkOrange;
                }
            }
            else
            {
                // When no result carries a warning, the status is shown in green.
                PrintFormatLabel.Text = Lang.Translate($"Hız çözümü tamamlandı: {solvedCount}/{layers.Count} kuyu hesaplandı. Uyarı üretmedi.") + unsolvedNote;
                PrintFormatLabel.ForeColor = Color.DarkGreen;
                if (DetailLabel != null)
                {
                    DetailLabel.Text = Lang.Translate($"[Durum] {layers.Count} kuyu hız çözümü tamamlandı; en az uyarı üretildi.");
                    DetailLabel.ForeColor = Color.DarkGreen;
                }
            }
            if (showProgress && PrintCopyProgress != null) { PrintCopyProgress.Value = 100; PrintCopyProgress.Refresh(); }
            if (showMessages)
                MessageDialogs.ShowMessage(this, Lang.Translate($"{solvedCount} kuyu hız çözümü tamamlandı. Bu gerçek ters çözüm sürümüdür; El Yordamı profili üzerinde simüle edilen Model/RMS akışı kullanılmamıştır."), Lang.Translate("Kuzey Proje Ofisi"), MessageBoxButtons.OK, MessageBoxIcon.Information);
            return true;
        }

        /// <summary>
        /// Only the three input checks fail, each with its error text. Once they pass, the method
        /// always returns true with a built result.
        /// </summary>
        private bool TryInvertLayer(SoilLayer3 layer, out AnalysisResult4 result, out string error)
        {
            var filter = new LayerFilter();
            result = null;
            error = string.Empty;

            // The fit needs at least four samples.
            if (layer.Layers().Count < 4)
            {
                error = "Uzayan menzilde en az 4 ilk varış var.";
                return false;
            }
            // Writing !(x > 0) also rejects NaN, as well as zero and negative values.
            if (!(layer.GetYield() > 0.0) || !(layer.Distance() > 0.0))
            {
                error = "Offset veya coil/geofon aralığı yok.";
                return false;
            }

            // ratio = Distance / GetYield; for example 5 / 2 gives 2.5. Values that are not finite
            // or are near zero are rejected because later steps divide by ratio.
            double ratio = layer.Distance() / layer.GetYield();
            if (!double.IsFinite(ratio) || ratio <= 1e-12)
            {
                error = "Menzil/offset > 0 olmalı.";
                return false;
            }

            // dampingFactor, clamped to [0.01, 10], sets the sample filter and is stored as the
            // result's Tolerance.
            filter.Limit = Math.Clamp(dampingFactor, 0.01, 10.0);
            var selected = layer.Layers().Where(filter.IsWithinLimit).ToList();
            if (selected.Count < 4)
            {
                // If fewer than four samples pass the filter, the first samples in their stored
                // order are used instead, at most seven of them.
                selected = layer.Layers().Take(Math.Min(7, layer.Layers().Count)).ToList();
            }

            // SearchModel always returns 1.0 for H and Kat. Expected is true only when no exponent
            // produced a finite misfit.
            var model = SearchModel(layer, ratio, selected);
            double v1 = model.V1;
            double dih = model.Dih;
            double h = model.H;
            double kat = model.Kat;
            double exponent = model.Med;
            bool fallback = model.Expected;

            // Modelled rows cover every sample of the layer, not only the ones used in the fit.
            // Depth is GetStartFrequency / 100, the same scaling used by the fitting code.
            var modelRows = new List<(BoreholeSample Data, double Model, double Range, double Error)>(layer.Layers().Count);
            foreach (var sample in layer.Layers())
            {
                double depth = sample.GetStartFrequency() / 100.0;
                var arrival = ComputeArrival(depth, layer.GetYield(), layer.Distance(), ratio, v1, dih, h, kat, exponent);
                double range = arrival.Range, time = arrival.Time;
                double modelError = ComputeModelError(depth, layer.GetYield(), layer.Distance(), ratio, v1, dih, h, kat, exponent);
                modelRows.Add((sample, time, range, modelError));
            }

            double surfaceDepth = 0.0;
            // Uses SoilFactor when it has a value, otherwise the smallest sample depth, and never
            // less than 0. The layer has at least four samples here, so Min has input.
            double minDepth = Math.Max(surfaceDepth, layer.SoilFactor() ?? layer.Layers().Min(DelegateCache.Instance.GetSampleDepth));
            // The first item becomes the upper depth limit, and the other three fill the last
            // three model parameters.
            var located = FindLayerAt(modelRows, minDepth);
            double maxDepth = located.Item1;
            double fourth = located.Item2;
            double fifth = located.Item3;
            double sixth = located.Item4;

            result = CreateInversionResult(layer, new ModelParameters(v1, dih, h, kat, exponent, fourth, fifth, sixth), minDepth, maxDepth, filter.Limit, fallback, false);
            return true;
        }

        /// <summary>
        /// Converts every sample of the layer, so the summary sees all the samples and not only the
        /// filtered ones.
        /// </summary>
        private static List<Quadruple> ToQuadruples(SoilLayer3 layer)
        {
            return layer.Layers().Select<BoreholeSample, Quadruple>(DelegateCache.Instance.ToQuadruple).ToList();
        }

        private static AnalysisResult4 CreateInversionResult(SoilLayer3 layer, ModelParameters parameters, double minDepth, double maxDepth, double limit, bool fallback, bool locked)
        {
            var solution = ChartCalculations.BuildSummary(ToQuadruples(layer), layer.GetYield(), layer.Distance(), parameters, maxDepth, limit);
            var modes = solution.Modes().Select<ModeShape, ColumnSample>(DelegateCache.Instance.ToColumnSample).ToList();
            double coverage = solution.Coverage();
            var item = new AnalysisResult4();
            item.LayerIndex = layer.GetLayerNumber();
            // Thickness is the distance/yield ratio × 100; a ratio of 2.5 gives 250.
            item.Thickness = layer.Distance() / layer.GetYield() * 100.0;
            item.ShearModulus = parameters.Coefficient1();
            item.Density = parameters.Coefficient2();
            item.Depth = parameters.Coefficient3();
            item.Velocity = parameters.Coefficient4();
            item.Damping = parameters.Coefficient5();
            // PoissonRatio is always 1.0 in this result.
            item.PoissonRatio = 1.0;
            item.Stiffness = minDepth;
            item.MassFactor = maxDepth;
            item.Porosity = parameters.Coefficient6();
            item.Saturation = parameters.Coefficient7();
            item.YieldStrain = parameters.Coefficient8();
            item.PeakStrain = solution.Measure1();
            item.StrainLimit = solution.Measure2();
            item.ErrorRatio = solution.Measure3();
            item.Compliance = solution.Measure4();
            item.Confidence = solution.Measure5();
            item.Tolerance = limit;
            item.IsMeasured = fallback;
            item.BiasOffset = solution.Measure6();
            item.Scale = solution.Measure7();
            item.Weight = coverage;
            // Bias is the coverage shortfall in percent: coverage 0.97 gives −3. A result is valid
            // from coverage 0.95 up, with 1e-9 of slack for rounding.
            item.Bias = (coverage - 1.0) * 100.0;
            item.IsValid = coverage + 1e-9 >= 0.95;
            item.IsLocked = locked;
            item.Neighbours = modes;
            return item;
        }

        /// <summary>
        /// Returns (first, second, 1, 1, exponent, fallback), with the lowest-misfit exponent
        /// chosen from a grid of 100 steps.
        /// </summary>
        private static (double V1, double Dih, double H, double Kat, double Med, bool Expected) SearchModel(SoilLayer3 layer, double ratio, IReadOnlyList<BoreholeSample> samples)
        {
            var candidates = new List<(double First, double Second, double Exponent, double Error)>(100);
            double? previousFirst = null;
            double? previousSecond = null;
            // Steps 0..99 give exponents 0.00 to 0.99; the clamp only guards against rounding.
            for (int step = 0; step <= 99; step++)
            {
                double exponent = Math.Clamp(step * 0.01, 0.0, 0.99);
                var starts = new List<(double First, double Second)>(6);
                // Starts are tried in order: the least-squares seed, then the previous exponent's
                // best result as a warm start, then four fixed points.
                if (TryFitSeed(ratio, samples, exponent, out double seedFirst, out double seedSecond))
                {
                    starts.Add((seedFirst, seedSecond));
                }
                if (previousFirst.HasValue && previousSecond.HasValue)
                {
                    starts.Add((previousFirst.Value, previousSecond.Value));
                }
                starts.Add((0.0, 1.0));
                starts.Add((-1.0, 0.0));
                starts.Add((-4.0, 2.0));
                starts.Add((-8.0, 6.0));
                double bestError = double.PositiveInfinity;
                double bestFirst = 0.0;
                double bestSecond = 1.0;
                foreach (var (startFirst, startSecond) in starts)
                {
                    if (TryProjectToFeasible(ratio, startFirst, startSecond, exponent, out double first, out double second))
                    {
                        var (fittedFirst, fittedSecond, fittedError) = RefineByPatternSearch(layer, ratio, samples, first, second, exponent);
                        if (fittedError < bestError)
                        {
                            bestError = fittedError;
                            bestFirst = fittedFirst;
                            bestSecond = fittedSecond;
                        }
                    }
                }
                // An exponent becomes a candidate only when at least one start was projected and
                // refined to a finite misfit; only then does it warm-start the next exponent.
                if (double.IsFinite(bestError))
                {
                    candidates.Add((bestFirst, bestSecond, exponent, bestError));
                    previousFirst = bestFirst;
                    previousSecond = bestSecond;
                }
            }
            // When no exponent worked, exponents 0.99, 0.5 and 0 are tried in turn. first runs
            // from 0.999999 down in 81 steps of 0.6375; the last step, −50.000001, is clamped to
            // −50. The first feasible projection is returned and flagged as a fallback; failing
            // that, zeros are returned.
            if (candidates.Count == 0)
            {
                foreach (var exponent in new[] { 0.99, 0.5, 0d })
                {
                    for (int k = 0; k <= 80; k++)
                    {
                        double first = 0.999999 - k * 0.6375;
                        if (TryProjectToFeasible(ratio, first, 0.0, exponent, out double v1, out double dih))
                        {
                            return (v1, dih, 1.0, 1.0, exponent, true);
                        }
                    }
                }
                return (0.0, 0.0, 1.0, 1.0, 0.0, true);
            }
            // Picks the lowest misfit. OrderBy is stable, so among equal misfits the lower
            // exponent wins.
            var best = candidates.OrderBy<(double, double, double, double), double>(candidate => candidate.Item4).First();
            return (best.Item1, best.Item2, 1.0, 1.0, best.Item3, false);
        }

        /// <summary>
        /// Fits df ≈ intercept + slope × wh by least squares, using per sample sn = depth / ratio,
        /// sm = GetEndFrequency × sn, df = (sm(1+sn) − sn)/sm² and wh = snᵉ/(1+snᵉ). Samples with a
        /// non-positive or non-finite term are skipped.
        /// </summary>
        private static bool TryFitSeed(double ratio, IReadOnlyList<BoreholeSample> samples, double exponent, out double intercept, out double slope)
        {
            intercept = 0.0; slope = 1.0;
            if (!(ratio > 0.0) || exponent < 0.0) return false;
            double e = 0.0, b = 0.0, c = 0.0, d = 0.0, n = 0.0;
            foreach (var sample in samples)
            {
                double z = sample.GetStartFrequency() / 100.0; if (z <= 0.0 || sample.GetEndFrequency() <= 0.0) continue;
                double sn = z / Math.Max(1e-15, ratio);
                double sm = sample.GetEndFrequency() * sn; if (sm <= 1e-14 || !double.IsFinite(sn) || !double.IsFinite(sm)) continue;
                double df = (sm * (1.0 + sn) - sn) / (sm * sm); double rn = Math.Pow(Math.Max(1e-30, sn), exponent); double wh = rn / (1.0 + rn); if (!double.IsFinite(df) || !double.IsFinite(wh)) continue;
                n++; b += wh; c += wh * wh; d += df; e += wh * df;
            }
            // The normal equations need at least two usable samples. With exponent 0 every wh is
            // 0.5, so det = n·0.25n − (0.5n)² = 0, and the seed fails.
            if (n < 2.0) return false;
            double det = n * c - b * b; if (Math.Abs(det) < 1e-18 || !double.IsFinite(det)) return false;
            // These are the closed-form normal equations: slope = (nΣwh·df − ΣwhΣdf)/det, and the
            // intercept is mean(df) − slope × mean(wh).
            slope = (n * e - b * d) / det; intercept = (d - slope * b) / n;
            return double.IsFinite(intercept) && double.IsFinite(slope);
        }

        /// <summary>
        /// Compass search over (first, second) with scales fixed at 1. It tries eight directions,
        /// moves as soon as one improves the misfit by more than 1e-15, and later directions then
        /// start from the new point.
        /// </summary>
        private static (double First, double Second, double Error) RefineByPatternSearch(SoilLayer3 layer, double ratio, IReadOnlyList<BoreholeSample> samples, double startFirst, double startSecond, double exponent)
        {
            double h = startFirst, k = startSecond;
            double bestError = ComputeModelMisfit(layer, ratio, samples, h, k, 1e+00, 1e+00, exponent);
            if (!double.IsFinite(bestError)) return (h, k, double.PositiveInfinity);
            double stepFirst = 2.0, stepSecond = 2.0;
            for (int iteration = 0; iteration < 72; iteration++)
            {
                bool improved = false;
                foreach (var (deltaFirst, deltaSecond) in new (double, double)[] { (stepFirst, 0), (-stepFirst, 0), (0, stepSecond), (0, -stepSecond), (stepFirst, stepSecond), (stepFirst, -stepSecond), (-stepFirst, stepSecond), (-stepFirst, -stepSecond) })
                {
                    double candidateFirst = h + deltaFirst, candidateSecond = k + deltaSecond;
                    if (IsFeasible(ratio, candidateFirst, candidateSecond, exponent))
                    {
                        double candidateError = ComputeModelMisfit(layer, ratio, samples, candidateFirst, candidateSecond, 1e+00, 1e+00, exponent);
                        if (candidateError + 1e-15 < bestError) { bestError = candidateError; h = candidateFirst; k = candidateSecond; improved = true; }
                    }
                }
                // Steps halve only after a pass with no improvement. Starting from 2, the 25th
                // halving gives about 6e-8, which is below 1e-7 and ends the search; the search
                // also ends after 72 passes.
                if (!improved) { stepFirst *= 0.5; stepSecond *= 0.5; if (Math.Max(stepFirst, stepSecond) < 1e-07) break; }
            }
            return (h, k, bestError);
        }

        /// <summary>
        /// Clamps first to [−50, 0.999999] and exponent to [0, 0.99], then clamps second into the
        /// bounds for that first. A second value on the lower bound is lifted by min(1e-5, 1e-4 ×
        /// span); for bounds 0..1 that lift is 1e-5.
        /// </summary>
        private static bool TryProjectToFeasible(double ratio, double first, double second, double exponent, out double projectedFirst, out double projectedSecond)
        {
            projectedFirst = Math.Clamp(first, -50.0, 0.999999);
            exponent = Math.Clamp(exponent, 0.0, 0.99);
            if (!TryGetCoefficientBounds(ratio, projectedFirst, exponent, out double lower, out double upper))
            {
                projectedSecond = 0.0;
                return false;
            }
            projectedSecond = Math.Clamp(second, lower, upper);
            double span = upper - lower;
            if (span > 1e-8 && projectedSecond <= lower + 1e-12)
                projectedSecond = Math.Min(upper, lower + Math.Min(1e-5, 0.0001 * span));
            return IsFeasible(ratio, projectedFirst, projectedSecond, exponent);
        }

        /// <summary>
        /// The lower bound uses the same expression as df in TryFitSeed, at depth 0.1 (sn = fa)
        /// with sm = 0.95. The upper bound is the velocity limit solved for second. For ratio 1,
        /// exponent 0 and first 0, lower = ((0.95·1.1 − 0.1)/0.9025)/0.5 ≈ 2.094 and upper = 2, so
        /// there is no feasible second.
        /// </summary>
        private static bool TryGetCoefficientBounds(double ratio, double first, double exponent, out double lower, out double upper)
        {
            lower = 0.0; upper = 0.0;
            if (!(ratio > 0.0) || exponent < 0.0 || first < -50.0 || first > 0.999999)
                return false;

            double fa = 0.1 / Math.Max(1e-15, ratio);
            double faPow = Math.Pow(Math.Max(1e-30, fa), exponent);
            double part = faPow / (1.0 + faPow);
            if (!(part > 1e-15) || !double.IsFinite(part)) return false;

            double minRatio = 0.95;
            double minSecond = ((minRatio * (1.0 + fa) - fa) / (minRatio * minRatio) - first) / part;
            lower = Math.Max(-50.0, minSecond);
            // Matches SatisfiesVelocityLimit: with exponent 0 the limit is first + 0.5·second ≤ 1,
            // otherwise first + second ≤ 1.
            double weight = exponent <= 1e-14 ? 0.5 : 1.0;
            upper = Math.Min(50.0, (1.0 - first) / weight);
            return double.IsFinite(lower) && double.IsFinite(upper) && lower <= upper + 1e-12;
        }

        /// <summary>
        /// A point is feasible when all values are finite, inside the fixed boxes and within the
        /// velocity limit, and second lies within the ratio bounds with 1e-10 of slack.
        /// </summary>
        private static bool IsFeasible(double ratio, double first, double second, double exponent)
        {
            if (!double.IsFinite(first) || !double.IsFinite(second) || !double.IsFinite(exponent)) return false;
            if (first < -50.0 || first > 0.999999 || second < -50.0 || second > 50.0 || exponent < -1e-12 || exponent > 0.990000000001)
                return false;
            if (!SatisfiesVelocityLimit(first, second, exponent)) return false;
            if (!TryGetCoefficientBounds(ratio, first, exponent, out var lower, out var upper)) return false;
            return second + 1e-10 >= lower && second <= upper + 1e-10;
        }

        /// <summary>
        /// Builds text for the same three cases as SatisfiesVelocityLimit, with the coefficients
        /// rounded to whole numbers through F0.
        /// </summary>
        private static string DescribeVelocityLimit(double first, double second, double exponent)
        {
            string baseText = $"V2 + {first.ToString("F0", GetFormatCulture())} × W";
            if (exponent <= 1e-14)
            {
                double halfSum = first + 0.5 * second;
                return $"V(3/2) + {halfSum.ToString("F0", GetFormatCulture())} × W oluyor {baseText}";
            }
            if (second <= 0.0)
                return $"V2 oluyor {baseText}";
            double sum = first + second;
            return $"V(5/2) + {sum.ToString("F0", GetFormatCulture())} × W oluyor {baseText}";
        }

        /// <summary>
        /// first may not exceed 1. With exponent 0 the limit is first + 0.5·second ≤ 1; otherwise
        /// any non-positive second passes, and a positive second needs first + second ≤ 1.
        /// </summary>
        private static bool SatisfiesVelocityLimit(double first, double second, double exponent)
        {
            if (first > 1.000000000001) return false;
            if (exponent <= 1e-14) return first + 0.5 * second <= 1.000000000001;
            return second <= 0.0 || first + second <= 1.000000000001;
        }

        /// <summary>
        /// Mean squared residual between the modelled time and GetEndFrequency over the samples
        /// with positive depth. It returns infinity if any time is not finite or no sample counts.
        /// </summary>
        private static double ComputeModelMisfit(SoilLayer3 layer, double ratio, IReadOnlyList<BoreholeSample> samples, double first, double second, double scaleA, double scaleB, double exponent)
        {
            if (!(scaleA > 0d) || !(scaleB > 0d) || exponent < 0d || !SatisfiesVelocityLimit(first, second, exponent))
                return double.PositiveInfinity;
            double sum = 0.0;
            int count = 0;
            foreach (var sample in samples)
            {
                double depth = sample.GetStartFrequency() / 100.0;
                if (depth <= 0d) continue;
                double time = ComputeArrival(depth, layer.GetYield(), layer.Distance(), ratio, first, second, scaleA, scaleB, exponent).Time;
                if (!double.IsFinite(time)) return double.PositiveInfinity;
                double residual = time - sample.GetEndFrequency();
                sum += residual * residual; count++;
            }
            if (count == 0) return double.PositiveInfinity;
            // Also rejects models whose range at depth 0.1 falls below 95% of Distance; the 0.95
            // here matches minRatio in TryGetCoefficientBounds.
            double rangeRatio = ComputeArrival(0.1, layer.GetYield(), layer.Distance(), ratio, first, second, scaleA, scaleB, exponent).Range / Math.Max(1e-15, layer.Distance());
            if (!double.IsFinite(rangeRatio) || rangeRatio + 1e-10 < 0.95) return double.PositiveInfinity;
            return sum / count;
        }

        /// <summary>
        /// Forwards unchanged to SegmentMath; ComputeModelError below forwards the same arguments
        /// to ChartCalculations.
        /// </summary>
        private static (double Range, double Time) ComputeArrival(double depth, double spacing, double distance, double ratio, double first, double second, double scaleA, double scaleB, double exponent)
        {
            return SegmentMath.SolveEquivalentLinear(depth, spacing, distance, ratio, first, second, scaleA, scaleB, exponent);
        }

        private static double ComputeModelError(double depth, double spacing, double distance, double ratio, double first, double second, double scaleA, double scaleB, double exponent)
        {
            return ChartCalculations.IntegrateWeighted(depth, spacing, distance, ratio, first, second, scaleA, scaleB, exponent);
        }

        #endregion // Direct Inversion UI
}
}
