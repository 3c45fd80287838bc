/*
 * Fits a three-parameter degradation curve to a layer's borehole samples by grid search, fills the
 * per-layer detail grid and the all-layers table from resultsById, draws chart panels, and tracks
 * unsaved changes against a stored settings digest. FindLayerAt scores every candidate with
 * ComputeMisfit, and both go through ComputeAttenuation, so the search and the scoring share one
 * model. ShowInputDetails records which detail rows hold editable values, ApplyRowTags turns that
 * into row tags and per-cell read-only flags, and OnCellBeginEdit refuses edits on untagged rows.
 * BuildStepSeries must run first to store the baseline SettingsMap and its digest in
 * LastErrorMessage; until then HasPendingChanges reports nothing, and the summary and
 * discard-confirmation methods compare the current settings against that baseline.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using Dialogs;
using QuadeLin.Ortak;

namespace GarbeRia
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Returns (offset, first, second, third) from an exhaustive search over 12 × 15 × 40 =
        /// 7200 candidate triples. The offset is not searched on its own; it is derived from
        /// data[0] for each triple. Null or empty data, or a search where no score is finite,
        /// yields the fallback offset clamped at zero with 0.65, 0.25 and 10.0, which are all
        /// points on the search grid.
        /// </summary>
        private static (double, double, double, double) FindLayerAt(IReadOnlyList<(BoreholeSample Sample, double Strain, double Value, double Weight)> data, double fallbackOffset)
        {
            if (data == null || data.Count == 0)
            {
                return (System.Math.Max(0.0, fallbackOffset), 0.65, 0.25, 10.0);
            }
            // The first parameter is tried at 0.10, 0.15, … 0.65 (12 values), the second at 0.1 to 0.8
            // in 0.05 steps, and the third at 0.5 to 20 in 0.5 steps.
            double[] candidates = Enumerable.ToArray(Enumerable.Select(Enumerable.Range(0, 12), (int q) => (10.0 + 5.0 * (double)q) / 100.0));
            // The capacity 12 × 15 × 40 = 7200 equals the number of loop iterations, so the list
            // never has to grow.
            List<(double Score, double Offset, double First, double Second, double Third)> fits = new List<(double, double, double, double, double)>(candidates.Length * 15 * 40);
            foreach (double first in candidates)
            {
                for (int i = 0; i <= 14; i++)
                {
                    double second = 0.1 + 0.05 * (double)i;
                    for (int j = 1; j <= 40; j++)
                    {
                        double third = 0.5 * (double)j;
                        (BoreholeSample Sample, double Strain, double Value, double Weight) reference = data[0];
                        double attenuation = ComputeAttenuation(reference.Strain, first, second, third);
                        double offset = reference.Sample.GetCenterFrequency() - 0.75 * attenuation * reference.Weight;
                        // ComputeMisfit rejects a negative offset with +∞, so clamping to zero
                        // keeps this candidate scorable instead of dropping it.
                        offset = System.Math.Max(0.0, offset);
                        double score = ComputeMisfit(data, offset, first, second, third);
                        // Infinite and NaN scores are both excluded, so NaN never reaches the
                        // ordering below.
                        if (double.IsFinite(score))
                        {
                            fits.Add((score, offset, first, second, third));
                        }
                    }
                }
            }
            if (fits.Count == 0)
            {
                return (System.Math.Max(0.0, fallbackOffset), 0.65, 0.25, 10.0);
            }
            // Ranks by lowest score, then smaller offset, first and second. OrderBy and ThenBy are
            // stable, and third rises fastest in the loops, so a tie on all four keys goes to the
            // smallest third.
            var best = Enumerable.First(Enumerable.ThenBy(Enumerable.ThenBy(Enumerable.ThenBy(Enumerable.OrderBy(fits, static t => t.Score), static t => t.Offset), static t => t.First), static t => t.Second));
            return (best.Offset, best.First, best.Second, best.Third);
        }

        /// <summary>
        /// Returns the mean squared residual of the model offset + attenuation(strain) × weight
        /// against each sample's center frequency. For example, residuals of 1 and −3 give (1 + 9)
        /// / 2 = 5. Parameters outside offset ≥ 0, 0 &lt; first ≤ 1, 0 ≤ second ≤ 1 and third &gt;
        /// 0 score +∞, and every grid point from FindLayerAt falls inside these ranges.
        /// </summary>
        private static double ComputeMisfit(IReadOnlyList<(BoreholeSample Sample, double Strain, double Value, double Weight)> data, double offset, double first, double second, double third)
        {
            if (offset < 0.0 || first <= 0.0 || first > 1.0 || second < 0.0 || second > 1.0 || third <= 0.0)
            {
                return double.PositiveInfinity;
            }
            double sum = 0.0;
            int count = 0;
            foreach (var entry in data)
            {
                double attenuation = ComputeAttenuation(entry.Strain, first, second, third);
                double residual = offset + attenuation * entry.Weight - entry.Sample.GetCenterFrequency();
                sum += residual * residual;
                count++;
            }
            // Empty data would otherwise divide 0 by 0 and give NaN; +∞ makes the candidate
            // rejected instead.
            if (count == 0)
            {
                return double.PositiveInfinity;
            }
            return sum / (double)count;
        }

        /// <summary>
        /// Single point through which every attenuation in the fit passes, so the offset anchoring
        /// and the misfit both use SegmentMath.ApplyDegradation with the same arguments.
        /// </summary>
        private static double ComputeAttenuation(double strain, double first, double second, double third)
        {
            return SegmentMath.ApplyDegradation(strain, first, second, third);
        }

        /// <summary>
        /// Returns false and leaves the label and grid untouched when the layer number has no entry
        /// in resultsById. Otherwise it sets PrintFormatLabel, appends rows to resultsGrid without
        /// clearing it, applies the edit tags and refreshes the recalculate button.
        /// </summary>
        private bool ShowInputDetails(SoilLayer3 layer)
        {
            if (!resultsById.TryGetValue(layer.GetLayerNumber(), out var result))
            {
                return false;
            }
            double stiffness = result.Stiffness;
            PrintFormatLabel.Text = (result.IsLocked ? GetText(Resources.Messages.BQl(), Resources.Messages.BQM()) : string.Empty) + Lang.Translate(Resources.Messages.BQm() + layer.GetLayerNumber() + Resources.Messages.BQN() + result.PeakStrain.ToString(Resources.Messages.gd(), FormatCulture()) + Resources.Messages.HN() + Resources.Messages.BQn() + result.BiasOffset.ToString(Resources.Messages.cI(), FormatCulture()) + Resources.Messages.BQO() + result.Weight.ToString(Resources.Messages.es(), FormatCulture()));
            // Label colour signals result.IsValid: dark green when valid, dark orange when not.
            PrintFormatLabel.ForeColor = (result.IsValid ? System.Drawing.Color.DarkGreen : System.Drawing.Color.DarkOrange);
            // Maps the index returned by Rows.Add to the parameter that row edits. ApplyRowTags
            // later matches it against row.Index, so these indexes stay correct only while rows
            // are appended in order.
            Dictionary<int, ParameterKey> editableRows = new Dictionary<int, ParameterKey>();
            resultsGrid.Rows.Add(new object[4]
            {
                Resources.Messages.adT(),
                Resources.Messages.BQo(),
                layer.Label(),
                result.IsLocked ? GetText(Resources.Messages.BQp(), Resources.Messages.BQQ()) : Resources.Messages.BQP()
            });
            resultsGrid.Rows.Add(new object[4]
            {
                Resources.Messages.BQq(),
                result.Thickness.ToString(Resources.Messages.eN(), FormatCulture()) + Resources.Messages.BDm(),
                Resources.Messages.ah(),
                Resources.Messages.BQR()
            });
            // Rows.Add returns the new row's index, which becomes the key. Eight rows are
            // registered this way (shear modulus, density, depth, velocity, damping, porosity,
            // saturation and yield strain), each with its value in column 2.
            editableRows[resultsGrid.Rows.Add(new object[4]
            {
                Resources.Messages.ed(),
                Resources.Messages.ah(),
                result.ShearModulus.ToString(Resources.Messages.eN(), FormatCulture()),
                Resources.Messages.BJm()
            })] = ParameterKey.ShearModulus;
            editableRows[resultsGrid.Rows.Add(new object[4]
            {
                Resources.Messages.eE(),
                Resources.Messages.ah(),
                result.Density.ToString(Resources.Messages.eN(), FormatCulture()),
                DescribeModulusCheck(result.ShearModulus, result.Density, result.Damping)
            })] = ParameterKey.Density;
            editableRows[resultsGrid.Rows.Add(new object[4]
            {
                Resources.Messages.ee(),
                Resources.Messages.ah(),
                result.Depth.ToString(Resources.Messages.eN(), FormatCulture()),
                Resources.Messages.aXq()
            })] = ParameterKey.Depth;
            editableRows[resultsGrid.Rows.Add(new object[4]
            {
                Resources.Messages.eF(),
                Resources.Messages.ah(),
                result.Velocity.ToString(Resources.Messages.eN(), FormatCulture()),
                Resources.Messages.BQr()
            })] = ParameterKey.Velocity;
            editableRows[resultsGrid.Rows.Add(new object[4]
            {
                Resources.Messages.ef(),
                Resources.Messages.ah(),
                result.Damping.ToString(Resources.Messages.eN(), FormatCulture()),
                Resources.Messages.BQS()
            })] = ParameterKey.Damping;
            resultsGrid.Rows.Add(new object[4]
            {
                Resources.Messages.ES(),
                Resources.Messages.ah(),
                result.PoissonRatio.ToString(Resources.Messages.eN(), FormatCulture()),
                Resources.Messages.BQs()
            });
            resultsGrid.Rows.Add(new object[4]
            {
                Resources.Messages.BKy(),
                stiffness.ToString(Resources.Messages.eN(), FormatCulture()) + Resources.Messages.BDm(),
                Resources.Messages.ah(),
                Resources.Messages.aiY()
            });
            // Last column shows MassFactor minus Stiffness, the same stiffness value printed in
            // column 1.
            resultsGrid.Rows.Add(new object[4]
            {
                Resources.Messages.BKz(),
                stiffness.ToString(Resources.Messages.eN(), FormatCulture()) + Resources.Messages.BDm(),
                result.MassFactor.ToString(Resources.Messages.eN(), FormatCulture()) + Resources.Messages.BDm(),
                (result.MassFactor - stiffness).ToString(Resources.Messages.BQT(), FormatCulture()) + Resources.Messages.BQt()
            });
            editableRows[resultsGrid.Rows.Add(new object[4]
            {
                Resources.Messages.BQU(),
                Resources.Messages.ah(),
                result.Porosity.ToString(Resources.Messages.eN(), FormatCulture()),
                Resources.Messages.BQu()
            })] = ParameterKey.Porosity;
            editableRows[resultsGrid.Rows.Add(new object[4]
            {
                Resources.Messages.BQV(),
                Resources.Messages.ah(),
                result.Saturation.ToString(Resources.Messages.eN(), FormatCulture()),
                Resources.Messages.BQu()
            })] = ParameterKey.Saturation;
            editableRows[resultsGrid.Rows.Add(new object[4]
            {
                Resources.Messages.BQv(),
                Resources.Messages.ah(),
                result.YieldStrain.ToString(Resources.Messages.eN(), FormatCulture()),
                Resources.Messages.BQu()
            })] = ParameterKey.YieldStrain;
            resultsGrid.Rows.Add(new object[4]
            {
                Resources.Messages.VB(),
                Resources.Messages.BQW() + result.Tolerance.ToString(Resources.Messages.Cw(), FormatCulture()) + Resources.Messages.BDm(),
                Resources.Messages.ah(),
                (System.Math.Abs(result.Tolerance - 0.05) < 1E-12) ? Resources.Messages.qg() : Resources.Messages.aCH()
            });
            resultsGrid.Rows.Add(new object[4]
            {
                Resources.Messages.BQw(),
                Resources.Messages.eX(),
                result.PeakStrain.ToString(Resources.Messages.eN(), FormatCulture()),
                Resources.Messages.BQX() + result.StrainLimit.ToString(Resources.Messages.eN(), FormatCulture())
            });
            resultsGrid.Rows.Add(new object[4]
            {
                Resources.Messages.aiH(),
                Resources.Messages.eX(),
                result.ErrorRatio.ToString(Resources.Messages.eN(), FormatCulture()),
                Resources.Messages.BQX() + result.Compliance.ToString(Resources.Messages.eN(), FormatCulture()) + Resources.Messages.BQx() + result.Confidence.ToString(Resources.Messages.eN(), FormatCulture())
            });
            resultsGrid.Rows.Add(new object[4]
            {
                Resources.Messages.UU(),
                Resources.Messages.ah(),
                result.IsAcceptable ? Resources.Messages.BQY() : Resources.Messages.aXn(),
                result.IsMeasured ? Resources.Messages.ayY() : (result.IsAcceptable ? Resources.Messages.qv() : Resources.Messages.qw())
            });
            resultsGrid.Rows.Add(new object[4]
            {
                Resources.Messages.BQy(),
                Resources.Messages.eX(),
                result.BiasOffset.ToString(Resources.Messages.es(), FormatCulture()) + Resources.Messages.BQt(),
                Resources.Messages.BQX() + result.Scale.ToString(Resources.Messages.es(), FormatCulture()) + Resources.Messages.BQt()
            });
            // Column 2 is Weight × layer.Distance(); for example, a weight of 0.4 and a distance
            // of 25 give 10.
            resultsGrid.Rows.Add(new object[4]
            {
                Resources.Messages.BQZ() + 10.0.ToString(Resources.Messages.cD()) + Resources.Messages.eZ(),
                layer.Distance().ToString(Resources.Messages.cI(), FormatCulture()) + Resources.Messages.BQz(),
                (result.Weight * layer.Distance()).ToString(Resources.Messages.cI(), FormatCulture()) + Resources.Messages.BQz(),
                result.Weight.ToString(Resources.Messages.es(), FormatCulture()) + Resources.Messages.BqA() + (result.IsValid ? Resources.Messages.BqB() : Resources.Messages.Bqa())
            });
            resultsGrid.Rows.Add(new object[4]
            {
                Resources.Messages.aZP(),
                Resources.Messages.CG(),
                Resources.Messages.Bqb(),
                Resources.Messages.UI()
            });
            // Each neighbour sample adds two read-only rows. The first row's last column is
            // Coefficient2 − Coefficient1.
            foreach (ColumnSample sample in result.Neighbours)
            {
                resultsGrid.Rows.Add(new object[4]
                {
                    Resources.Messages.BqC() + sample.Porosity.ToString(Resources.Messages.CL(), FormatCulture()) + Resources.Messages.eZ(),
                    sample.Coefficient1.ToString(Resources.Messages.gd(), FormatCulture()),
                    sample.Coefficient2.ToString(Resources.Messages.gd(), FormatCulture()),
                    (sample.Coefficient2 - sample.Coefficient1).ToString(Resources.Messages.Ck(), FormatCulture())
                });
                resultsGrid.Rows.Add(new object[4]
                {
                    Resources.Messages.Bqc() + sample.Porosity.ToString(Resources.Messages.CL(), FormatCulture()) + Resources.Messages.eZ(),
                    sample.Coefficient3.ToString(Resources.Messages.es(), FormatCulture()) + Resources.Messages.BDm(),
                    sample.Coefficient5.ToString(Resources.Messages.es(), FormatCulture()) + Resources.Messages.BDm(),
                    Resources.Messages.BqD() + sample.Coefficient8.ToString(Resources.Messages.es(), FormatCulture()) + Resources.Messages.Bqd() + sample.Coefficient4.ToString(Resources.Messages.es(), FormatCulture()) + Resources.Messages.BDm()
                });
            }
            // Runs after every row exists so that each index in editableRows refers to a real row.
            ApplyRowTags(editableRows, result.IsLocked);
            UpdateRecalculateButton();
            return true;
        }

        /// <summary>
        /// Clears and rebuilds PrintTextGrid with one 22-cell row per entry in Layers, in list
        /// order. A layer without a result still gets a row: its number, depths, distance and any
        /// SoilFactor are filled in, and every other cell uses the same placeholder message.
        /// </summary>
        private void RefreshResultsGrid()
        {
            if (PrintTextGrid == null)
            {
                return;
            }
            PrintTextGrid.Rows.Clear();
            foreach (SoilLayer3 item in Layers)
            {
                if (!resultsById.TryGetValue(item.GetLayerNumber(), out var result))
                {
                    PrintTextGrid.Rows.Add(new object[]
                    {
                        item.GetLayerNumber().ToString(),
                        item.GetTopDepth().ToString(Resources.Messages.es(), FormatCulture()),
                        item.GetBottomDepth().ToString(Resources.Messages.es(), FormatCulture()),
                        Resources.Messages.ah(),
                        Resources.Messages.ah(),
                        Resources.Messages.ah(),
                        Resources.Messages.ah(),
                        Resources.Messages.ah(),
                        Resources.Messages.ah(),
                        Resources.Messages.ah(),
                        item.SoilFactor().HasValue ? item.SoilFactor().Value.ToString(Resources.Messages.eN(), FormatCulture()) : Resources.Messages.ah(),
                        Resources.Messages.ah(),
                        Resources.Messages.BqE(),
                        Resources.Messages.ah(),
                        Resources.Messages.ah(),
                        Resources.Messages.ah(),
                        item.Distance().ToString(Resources.Messages.es(), FormatCulture()),
                        Resources.Messages.ah(),
                        Resources.Messages.ah(),
                        Resources.Messages.ah(),
                        Resources.Messages.ah(),
                        Resources.Messages.ah()
                    });
                    continue;
                }
                // The maximum Porosity across neighbours, or NaN when there are none, so the
                // matching cells fall back to the placeholder.
                double maxDepth = ((result.Neighbours.Count > 0) ? Enumerable.Max(result.Neighbours, (ColumnSample q) => q.Porosity) : double.NaN);
                // The ratio is computed only when the maximum is finite and Distance exceeds
                // 1e-12, which avoids dividing by zero; for example, 30 / 12 = 2.5.
                double depthRatio = ((double.IsFinite(maxDepth) && item.Distance() > 1E-12) ? (maxDepth / item.Distance()) : double.NaN);
                PrintTextGrid.Rows.Add(new object[]
                {
                    item.GetLayerNumber().ToString(),
                    item.GetTopDepth().ToString(Resources.Messages.es(), FormatCulture()),
                    item.GetBottomDepth().ToString(Resources.Messages.es(), FormatCulture()),
                    result.Thickness.ToString(Resources.Messages.eN(), FormatCulture()),
                    result.ShearModulus.ToString(Resources.Messages.eN(), FormatCulture()),
                    result.Density.ToString(Resources.Messages.eN(), FormatCulture()),
                    result.Depth.ToString(Resources.Messages.eN(), FormatCulture()),
                    result.Velocity.ToString(Resources.Messages.eN(), FormatCulture()),
                    result.Damping.ToString(Resources.Messages.eN(), FormatCulture()),
                    result.PoissonRatio.ToString(Resources.Messages.eN(), FormatCulture()),
                    result.Stiffness.ToString(Resources.Messages.eN(), FormatCulture()),
                    result.MassFactor.ToString(Resources.Messages.eN(), FormatCulture()),
                    Resources.Messages.BqE(),
                    result.Porosity.ToString(Resources.Messages.eN(), FormatCulture()),
                    result.Saturation.ToString(Resources.Messages.eN(), FormatCulture()),
                    result.YieldStrain.ToString(Resources.Messages.eN(), FormatCulture()),
                    item.Distance().ToString(Resources.Messages.es(), FormatCulture()),
                    double.IsFinite(maxDepth) ? maxDepth.ToString(Resources.Messages.es(), FormatCulture()) : Resources.Messages.ah(),
                    double.IsFinite(depthRatio) ? depthRatio.ToString(Resources.Messages.eN(), FormatCulture()) : Resources.Messages.ah(),
                    result.PeakStrain.ToString(Resources.Messages.eN(), FormatCulture()),
                    result.BiasOffset.ToString(Resources.Messages.eN(), FormatCulture()),
                    result.IsLocked ? Resources.Messages.Bhy() : Resources.Messages.aGG()
                });
            }
        }

        /// <summary>
        /// Copies the whole PrintTextGrid to the clipboard, or shows a message and copies nothing
        /// when the grid is null or has no rows.
        /// </summary>
        private void CopyResultsToClipboard(object sender, EventArgs e)
        {
            if (PrintTextGrid == null || PrintTextGrid.Rows.Count == 0)
            {
                MessageDialogs.ShowMessage((IWin32Window)this, Lang.Translate(Resources.Messages.awf()), Lang.Translate(Resources.Messages.US()), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            try
            {
                // GetClipboardContent copies only selected cells, so every cell is selected first.
                // The finally block clears that selection even when the clipboard call throws.
                PrintTextGrid.SelectAll();
                DataObject clipboardContent = PrintTextGrid.GetClipboardContent();
                if (clipboardContent != null)
                {
                    // copy: true asks the clipboard to keep the data after the application exits.
                    Clipboard.SetDataObject(clipboardContent, copy: true);
                }
            }
            finally
            {
                PrintTextGrid.ClearSelection();
            }
        }

        /// <summary>
        /// Writes status text into row 3 of PrintTargetGrid, and next-step text into row 4 when
        /// that row exists. With fewer than four rows it does nothing.
        /// </summary>
        private void UpdateSummaryRows()
        {
            if (PrintTargetGrid.Rows.Count < 4)
            {
                return;
            }
            int resultCount = resultsById.Count;
            int layerCount = Layers.Count;
            int lockedCount = Enumerable.Count(resultsById.Values, (AnalysisResult4 r) => r.IsLocked);
            // "Complete" compares counts only: at least one layer, as many results as layers, and
            // CanAnalyzeProjects() true.
            bool complete = layerCount > 0 && resultCount == layerCount && CanAnalyzeProjects();
            DataGridViewRow statusRow = PrintTargetGrid.Rows[3];
            statusRow.Cells[0].Value = Resources.Messages.Bqe();
            statusRow.Cells[1].Value = (complete ? Resources.Messages.YH() : ((resultCount > 0) ? Resources.Messages.aCx() : Resources.Messages.BqF()));
            // The counts appear in a fixed order: results over layers, then locked over results.
            // For example, 3 results for 5 layers with 1 locked gives 3, 5, 1 and 3 between the
            // message pieces.
            statusRow.Cells[2].Value = ((resultCount > 0) ? (Resources.Messages.Bqf() + resultCount + Resources.Messages.GF() + layerCount + Resources.Messages.BqG() + lockedCount + Resources.Messages.GF() + resultCount) : Resources.Messages.WS());
            if (PrintTargetGrid.Rows.Count >= 5)
            {
                DataGridViewRow nextStepRow = PrintTargetGrid.Rows[4];
                nextStepRow.Cells[0].Value = Resources.Messages.NZ();
                nextStepRow.Cells[1].Value = (complete ? Resources.Messages.UY() : Resources.Messages.Bqg());
                nextStepRow.Cells[2].Value = (complete ? Resources.Messages.qa() : Resources.Messages.aOX());
            }
        }

        /// <summary>
        /// Draws the sample curve and the fitted neighbour curve for one of three known panels,
        /// with the distance line added on the summary panel. Any other panel returns false and
        /// nothing is drawn. layer.Layers() must be non-empty, because Min and Max throw on an
        /// empty sequence, and for the two non-green panels result.Neighbours must be non-empty
        /// too.
        /// </summary>
        private bool DrawChartPanel(Panel panel, Graphics graphics, RectangleF bounds, Font font, Brush brush, SoilLayer3 layer, AnalysisResult4 result)
        {
            float left = bounds.Left;
            float top = bounds.Top;
            float width = bounds.Width;
            float height = bounds.Height;
            bool isGreen = ReferenceEquals(panel, GreenDetailPanel);
            bool isMiddle = ReferenceEquals(panel, PanelMiddle);
            bool isSummary = ReferenceEquals(panel, summaryPanel);
            if (!isGreen && !isMiddle && !isSummary)
            {
                return false;
            }
            // Vertical scale: the green panel is fixed at 1. The middle panel uses the largest
            // sample center frequency or Coefficient2, but at least 5. The summary panel also
            // includes the layer distance, with a floor of 1.
            double valueMax = (isGreen ? 1.0 : isMiddle ? System.Math.Max(5.0, System.Math.Max(Enumerable.Max(layer.Layers(), (BoreholeSample q) => q.GetCenterFrequency()), Enumerable.Max(result.Neighbours, (ColumnSample q) => q.Coefficient2))) : System.Math.Max(1.0, System.Math.Max(layer.Distance(), System.Math.Max(Enumerable.Max(layer.Layers(), (BoreholeSample q) => q.GetCenterFrequency()), Enumerable.Max(result.Neighbours, (ColumnSample q) => q.Coefficient2)))));
            double axisMax = (isGreen ? 1.0 : NiceRange(0.0, valueMax, true).Item2);
            // The horizontal axis spans whole decades. A smallest start frequency of 0.3 gives
            // floor(−0.52) = −1, and a largest end frequency of 40 gives ceil(1.60) = 2. Values
            // are floored at 1e-8 so that Log10 never sees zero or a negative number.
            double logMin = System.Math.Floor(System.Math.Log10(System.Math.Max(1E-08, Enumerable.Min(layer.Layers(), (BoreholeSample q) => q.GetStartFrequency()))));
            double logMax = System.Math.Ceiling(System.Math.Log10(System.Math.Max(1E-08, Enumerable.Max(layer.Layers(), (BoreholeSample q) => q.GetEndFrequency()))));
            // When every frequency falls in one decade the range would be zero wide, and the x
            // mapping would divide by zero, so it is widened by one decade.
            if (logMax <= logMin)
            {
                logMax = logMin + 1.0;
            }
            DrawLinearAxis(graphics, bounds, font, brush, 0.0, axisMax, isGreen ? Resources.Messages.cK() : (isMiddle ? Resources.Messages.eX() : Resources.Messages.eX()), logMin, logMax);
            // x is the log-scaled start frequency's fraction of the decade range; with a range of
            // −1 to 2, a start of 1 lands a third of the way across. y is flipped so that zero
            // sits at the bottom edge and axisMax at the top.
            PointF[] samplePoints = Enumerable.ToArray(Enumerable.Select(layer.Layers(), (BoreholeSample q) => new PointF(left + (float)((System.Math.Log10(System.Math.Max(1E-08, q.GetStartFrequency())) - logMin) / (logMax - logMin)) * width, top + height - (float)(q.GetCenterFrequency() / axisMax) * height)));
            // Neighbour points use Coefficient1 as frequency and Coefficient2 as value, on the
            // same axes as the samples.
            PointF[] fitPoints = Enumerable.ToArray(Enumerable.Select(result.Neighbours, (ColumnSample q) => new PointF(left + (float)((System.Math.Log10(System.Math.Max(1E-08, q.Coefficient1)) - logMin) / (logMax - logMin)) * width, top + height - (float)(q.Coefficient2 / axisMax) * height)));
            using Pen pen = new Pen(System.Drawing.Color.DeepPink, 2f);
            using Pen pen2 = new Pen(System.Drawing.Color.RoyalBlue, 2.2f);
            // DrawLines needs at least two points, so a single point draws nothing.
            if (samplePoints.Length > 1)
            {
                graphics.DrawLines(pen, samplePoints);
            }
            if (fitPoints.Length > 1)
            {
                graphics.DrawLines(pen2, fitPoints);
            }
            if (isSummary)
            {
                // The dashed line sits at the layer distance as a fraction of axisMax, clamped to
                // 0 through 1 so that it stays inside the panel.
                float lineY = bounds.Bottom - (float)(System.Math.Clamp(layer.Distance() / axisMax, 0.0, 1.0) * bounds.Height);
                using Pen pen3 = new Pen(System.Drawing.Color.Firebrick, 1.5f)
                {
                    DashStyle = DashStyle.Dash
                };
                graphics.DrawLine(pen3, bounds.Left, lineY, bounds.Right, lineY);
                // Max keeps the label's top edge from rising above the panel when the line is near
                // the top.
                graphics.DrawString(Lang.Translate(Resources.Messages.BqH() + layer.Distance().ToString(Resources.Messages.cK(), FormatCulture()) + Resources.Messages.BQz()), font, Brushes.Firebrick, bounds.Left + 5f, System.Math.Max(bounds.Top, lineY - 16f));
            }
            // Legend labels sit at fixed offsets of 5 and 75 px from the left edge, in the same
            // colours as their curves.
            graphics.DrawString(Lang.Translate(Resources.Messages.CG()), font, Brushes.DeepPink, bounds.Left + 5f, bounds.Top + 4f);
            graphics.DrawString(Lang.Translate(Resources.Messages.BkO()), font, Brushes.RoyalBlue, bounds.Left + 75f, bounds.Top + 4f);
            return true;
        }

        /// <summary>
        /// Stores the baseline for change tracking. RecentFiles must be assigned first because
        /// BuildSettingsMap reads it. The map and its digest are kept in SettingsMap and
        /// LastErrorMessage.
        /// </summary>
        private void BuildStepSeries(IEnumerable<string> keys)
        {
            RecentFiles = keys.ToList();
            SettingsMap = ProfileDigest.BuildSettingsMap(CollectSettings(), RecentFiles);
            LastErrorMessage = ProfileDigest.DigestFromMap(SettingsMap);
        }

        /// <summary>
        /// Built from the same inputs as the baseline in BuildStepSeries, so the two maps can be
        /// compared entry by entry.
        /// </summary>
        private Dictionary<string, string> BuildEntryMap()
        {
            return ProfileDigest.BuildSettingsMap(CollectSettings(), RecentFiles);
        }

        private string ComputeFingerprint()
        {
            return ProfileDigest.DigestFromMap(BuildEntryMap());
        }

        /// <summary>
        /// False when groupsByName is empty or no baseline digest has been stored yet; otherwise it
        /// compares the stored digest with a freshly computed one.
        /// </summary>
        private bool HasPendingChanges()
        {
            if (groupsByName.Count > 0 && LastErrorMessage != null)
            {
                return ProfileDigest.IsDifferent(true, LastErrorMessage, ComputeFingerprint());
            }
            return false;
        }

        private List<string> BuildKeyReport()
        {
            // Pairs each result's Name with its Notes joined by newlines, and lets SelectByStamp
            // choose from them using the baseline digest.
            return ProfileDigest.SelectByStamp(resultsByKey.Values.Select((AnalysisResult3 v) => (v.Name, (string?)string.Join(Environment.NewLine, v.Notes))), LastErrorMessage);
        }

        /// <summary>
        /// When changes are pending but no individual mismatching entry is found, only the heading
        /// is returned. Otherwise the status text is built from the mismatches (an empty list when
        /// nothing is pending) plus the key report.
        /// </summary>
        private string BuildChangeSummary()
        {
            bool pending = HasPendingChanges();
            List<string> mismatches = (pending ? ProfileDigest.CollectMismatches(SettingsMap, BuildEntryMap()) : new List<string>());
            if (pending && mismatches.Count == 0)
            {
                return ProfileDigest.GetHeading();
            }
            return ProfileDigest.BuildStatusText(mismatches, BuildKeyReport());
        }

        /// <summary>
        /// Does nothing while isLoading is set. Labels change only for non-empty text, and any
        /// exception is swallowed, so the labels keep their previous text.
        /// </summary>
        private void RefreshStatusMessage(object sender, EventArgs e)
        {
            if (isLoading)
            {
                return;
            }
            try
            {
                string text = BuildChangeSummary();
                if (!string.IsNullOrEmpty(text))
                {
                    ModeDescriptionLabel.Text = text;
                    ModeDescriptionLabel.ForeColor = System.Drawing.Color.DarkOrange;
                    statusLabel.Text = text;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Returns true when the caller may go ahead. That happens when there is no summary, when
        /// building it throws, or when the user answers No. Yes shows the summary in statusLabel,
        /// triggers runButton and returns false; Cancel also returns false.
        /// </summary>
        private bool ConfirmDiscardChanges(string title)
        {
            string summary;
            try
            {
                summary = (HasPendingChanges() ? BuildChangeSummary() : string.Empty);
            }
            catch
            {
                summary = string.Empty;
            }
            if (string.IsNullOrEmpty(summary))
            {
                return true;
            }
            DialogResult dialogResult = MessageDialogs.ShowMessage((IWin32Window)this, summary + Environment.NewLine + Environment.NewLine + OrtakDil.Sec(Resources.Messages.Bqh(), Resources.Messages.BqI()) + Environment.NewLine + Environment.NewLine + OrtakDil.Sec(Resources.Messages.Bqi(), Resources.Messages.BqJ()), title, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
            if (dialogResult == DialogResult.No)
            {
                return true;
            }
            if (dialogResult == DialogResult.Yes)
            {
                statusLabel.Text = summary;
                runButton.PerformClick();
            }
            return false;
        }

        /// <summary>
        /// Adds the disabled BrowseButton to the footer panel and shifts three controls right by
        /// 143 px, the button's 135 px width plus 8. It then makes resultsGrid editable only in
        /// column 2, where ApplyRowTags decides row by row.
        /// </summary>
        private void InitializeCustomControls()
        {
            BrowseButton = new Button
            {
                Text = Resources.Messages.Bqj(),
                Location = new Point(588, 11),
                Size = new Size(135, 31),
                Enabled = false
            };
            BrowseButton.Click += OnRecalculateClick2;
            PrintFooterPanel.Controls.Add(BrowseButton);
            PrintCountLabel.Left += 143;
            PrintCountInput.Left += 143;
            PrintFormatLabel.Left += 143;
            resultsGrid.ReadOnly = false;
            resultsGrid.AllowUserToAddRows = false;
            resultsGrid.AllowUserToDeleteRows = false;
            resultsGrid.EditMode = DataGridViewEditMode.EditOnKeystrokeOrF2;
            resultsGrid.Columns[0].ReadOnly = true;
            resultsGrid.Columns[1].ReadOnly = true;
            resultsGrid.Columns[3].ReadOnly = true;
            resultsGrid.CellBeginEdit += OnCellBeginEdit;
            // Edits committed in column 2 are handled by HandleInputCellClick.
            resultsGrid.CellEndEdit += HandleInputCellClick;
            PrintChartGrid.CellClick += OnLayerGridCellClick;
            if (DetailLabel != null)
            {
                DetailLabel.Cursor = System.Windows.Forms.Cursors.Hand;
                DetailLabel.Click += OnRefresh;
            }
        }

        /// <summary>
        /// Tagged rows get their ParameterKey as Tag and an editable, highlighted column 2, with a
        /// blue text colour when the result is locked. Every other row has its Tag cleared and
        /// column 2 locked, so tags left from earlier rows cannot make a row editable.
        /// </summary>
        private void ApplyRowTags(Dictionary<int, ParameterKey> editableRows, bool isLocked)
        {
            foreach (DataGridViewRow row in resultsGrid.Rows)
            {
                if (editableRows.TryGetValue(row.Index, out var value))
                {
                    row.Tag = value;
                    DataGridViewCell dataGridViewCell = row.Cells[2];
                    dataGridViewCell.ReadOnly = false;
                    dataGridViewCell.Style.BackColor = WarningFill;
                    dataGridViewCell.Style.ForeColor = (isLocked ? System.Drawing.Color.FromArgb(20, 70, 160) : System.Drawing.Color.Black);
                    dataGridViewCell.ToolTipText = GetText(Resources.Messages.BqK(), Resources.Messages.Bqk());
                }
                else
                {
                    row.Tag = null;
                    row.Cells[2].ReadOnly = true;
                }
            }
        }

        /// <summary>
        /// Passes both strings to OrtakDil.Sec in the same order.
        /// </summary>
        private static string GetText(string turkish, string english)
        {
            return OrtakDil.Sec(turkish, english);
        }

        /// <summary>
        /// A second guard beyond the ReadOnly flags: it cancels edits on header indexes below zero,
        /// on any column other than 2, and on rows without a ParameterKey tag.
        /// </summary>
        private void OnCellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            if (e.RowIndex < 0 || e.ColumnIndex != 2 || !(resultsGrid.Rows[e.RowIndex].Tag is ParameterKey))
            {
                e.Cancel = true;
            }
        }
    }
}
