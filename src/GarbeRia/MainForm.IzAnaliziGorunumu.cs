/*
 * Fills the scaling panel of MainForm for the record being compared and its selected
 * AnalysisResult. It also draws two plot bitmaps from that result and computes an AnalysisResult
 * from a sampled trace. RefreshView rebuilds the record combo, the labels and the summary rows in
 * ScaleRecordGrid, and sets the row count of ScaleResultGrid. GridCellValueNeeded answers cell
 * requests by reading the same record and result again. RedrawPlots renders into ChartBitmap13 and
 * ChartBitmap14, which the two paint handlers only copy to the screen. AnalyzeTrace fits one
 * scaled wavelet kernel to the signal, first over a coarse scale list and then over a refined one,
 * and derives every field the views read from that fit.
 */
using Dialogs;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Numerics;
using System.Windows.Forms;

namespace GarbeRia
{
    public partial class MainForm : Form
    {
        private void RefreshView()
        {
            // The flag is raised only while the combo is rebuilt, and the finally block clears it
            // even if an Add or a selection assignment throws.
            IsScalingApplied = true;
            try
            {
                // The old selection is read before Clear, because Clear discards it.
                SeismicRecord? previous = ScaleTargetCombo!.SelectedItem as SeismicRecord;
                ScaleTargetCombo.Items.Clear();
                foreach (SeismicRecord item in records)
                    ScaleTargetCombo.Items.Add(item);

                // Order of choice: selectedRecord wins. Otherwise the previous item is kept if it
                // is still in records. Otherwise nothing is selected (-1).
                if (selectedRecord != null)
                    ScaleTargetCombo.SelectedItem = selectedRecord;
                else if (previous != null && records.Contains(previous))
                    ScaleTargetCombo.SelectedItem = previous;
                else
                    ScaleTargetCombo.SelectedIndex = -1;
            }
            finally
            {
                IsScalingApplied = false;
            }

            // The summary rows are rebuilt from scratch on each refresh, so AddResultRow never
            // piles rows onto those of an earlier result.
            ScaleRecordGrid!.Rows.Clear();
            SeismicRecord? record = GetComparisonRecord();
            AnalysisResult? result = GetSelectedQuality();
            ScaleNoteLabel!.Text = Lang.Translate(UsesPrimarySource() ? Resources.Messages.zZ() : Resources.Messages.ol());

            // With no record, the labels show placeholders and the value grid is emptied. The
            // plots are redrawn so they drop the bitmaps from the last record.
            if (record == null)
            {
                ScaleRangeLabel!.Text = Lang.Translate(Resources.Messages.aak());
                ScaleFactorLabel!.Text = Lang.Translate(Resources.Messages.ah());
                ScaleFactorLabel.ForeColor = Color.DimGray;
                ScaleUnitLabel!.Text = Lang.Translate(Resources.Messages.Pt());
                ScaleUnitLabel.ForeColor = Color.DimGray;
                ScaleResultGrid!.RowCount = 0;
                RedrawPlots();
                SpectrumToolPanel?.Invalidate();
                SpectrumStatusPanel?.Invalidate();
                return;
            }

            ScaleRangeLabel!.Text = Lang.Translate($"{record.Name}{Resources.Messages.BeQ()}{FormatValue(record.Depth)}{Resources.Messages.BeI()}{FormatValue2(record.SecondaryPick.b())}{Resources.Messages.BDn()}");
            // A missing result, or one with both GetShowGrid and GetShowLegend false, gets the
            // same placeholder treatment as a missing record.
            if (result == null || (!result.GetShowGrid() && !result.GetShowLegend()))
            {
                ScaleFactorLabel!.Text = Lang.Translate(Resources.Messages.amI());
                ScaleFactorLabel.ForeColor = Color.DimGray;
                ScaleUnitLabel!.Text = Lang.Translate(UsesPrimarySource() ? Resources.Messages.aAC() : Resources.Messages.oo());
                ScaleUnitLabel.ForeColor = Color.DimGray;
                ScaleResultGrid!.RowCount = 0;
                RedrawPlots();
                SpectrumToolPanel?.Invalidate();
                SpectrumStatusPanel?.Invalidate();
                return;
            }

            // The legend case colours both labels orange, empties the value grid and returns
            // before any plot redraw.
            if (result.GetShowLegend())
            {
                ScaleFactorLabel!.Text = Lang.Translate(Resources.Messages.Beq());
                ScaleFactorLabel.ForeColor = Color.DarkOrange;
                ScaleUnitLabel!.Text = Lang.Translate(UsesPrimarySource() ? Resources.Messages.aKh() : Resources.Messages.op());
                ScaleUnitLabel.ForeColor = Color.DarkOrange;
                ScaleResultGrid!.RowCount = 0;
                return;
            }

            string reliability = DescribeReliability(result);
            ScaleFactorLabel!.Text = Lang.Translate(reliability);
            // Colour rule, repeated for the unit label later: SeaGreen when IsLocked, DarkOrange
            // when GetShowAxes, slate grey otherwise.
            ScaleFactorLabel.ForeColor = result.IsLocked ? Color.SeaGreen : result.GetShowAxes() ? Color.DarkOrange : Color.FromArgb(85, 93, 105);
            if (UsesPrimarySource())
            {
                ScaleUnitLabel!.Text = Lang.Translate(result.IsLocked ? Resources.Messages.aHE() : (result.GetShowAxes() ? Resources.Messages.KF() : Resources.Messages.aHC()));
                // The 30.0 limit on GetLeft matches AnalyzeTrace, where IsLocked and GetShowAxes
                // both require GetLeft above 30. Values at or below it get the extra note.
                if (result.GetLeft() <= 30.0)
                    ScaleUnitLabel.Text += Lang.Translate(Resources.Messages.JA());
                if (result.GetHighlight())
                    ScaleUnitLabel.Text += Lang.Translate(Resources.Messages.iY());

                // On the primary source, eleven summary rows are listed, each with its own unit
                // and note. The notes for width and left depend on the same lock, axes and 30.0
                // tests as the labels.
                AddResultRow(Resources.Messages.BeR(), result.GetWidth(), Resources.Messages.Es(), result.IsLocked ? Resources.Messages.Bes() : (result.GetShowAxes() ? Resources.Messages.BeS() : Resources.Messages.Ber()));
                AddResultRow(Resources.Messages.acN(), result.GetScale(), Resources.Messages.Es(), Resources.Messages.BeT());
                AddResultRow(Resources.Messages.Bet(), result.GetHeight(), Resources.Messages.Ep(), Resources.Messages.BeU());
                AddResultRow(Resources.Messages.Beu(), result.GetRotation(), Resources.Messages.Bl(), Resources.Messages.acD());
                AddResultRow(Resources.Messages.acE(), result.GetSpacing(), Resources.Messages.Bl(), Resources.Messages.BeV());
                AddResultRow(Resources.Messages.acF(), result.GetPadding(), Resources.Messages.Es(), Resources.Messages.Bev());
                AddResultRow(Resources.Messages.aiF(), result.GetMargin(), Resources.Messages.Ep(), Resources.Messages.BeW());
                AddResultRow(Resources.Messages.Bew(), result.GetOpacity(), Resources.Messages.BeK(), Resources.Messages.BeX());
                AddResultRow(Resources.Messages.BL(), result.GetLeft(), Resources.Messages.Bl(), result.GetLeft() > 30.0 ? Resources.Messages.zI() : Resources.Messages.Bex());
                AddResultRow(Resources.Messages.BeY(), result.GetTop(), Resources.Messages.Bl(), Resources.Messages.ai());
                AddResultRow(Resources.Messages.Bey(), result.GetBottom(), Resources.Messages.Es(), Resources.Messages.anA());
            }
            else
            {
                // On the other source, ten rows are listed. Zoom is shown as a percentage (0.42
                // becomes 42), and IsValid is shown as 1 or 0 with a matching note.
                ScaleUnitLabel!.Text = Lang.Translate(result.IsLocked ? Resources.Messages.om() : (result.GetShowAxes() ? Resources.Messages.on() : Resources.Messages.os()));
                AddResultRow(Resources.Messages.BeZ(), result.GetWidth(), Resources.Messages.Es(), result.IsLocked ? Resources.Messages.BFa() : (result.GetShowAxes() ? Resources.Messages.BFA() : Resources.Messages.Bez()));
                AddResultRow(Resources.Messages.Bet(), result.GetHeight(), Resources.Messages.Ep(), Resources.Messages.BFB());
                AddResultRow(Resources.Messages.BL(), result.GetLeft(), Resources.Messages.Bl(), result.GetLeft() > 30.0 ? Resources.Messages.BFC() : Resources.Messages.BFb());
                AddResultRow(Resources.Messages.BeY(), result.GetTop(), Resources.Messages.Bl(), Resources.Messages.ai());
                AddResultRow(Resources.Messages.BFc(), result.GetRight(), Resources.Messages.Es(), Resources.Messages.ai());
                AddResultRow(Resources.Messages.Bey(), result.GetBottom(), Resources.Messages.Es(), Resources.Messages.ai());
                AddResultRow(Resources.Messages.aiE(), result.GetZoom() * 100.0, Resources.Messages.eZ(), Resources.Messages.ai());
                AddResultRow(Resources.Messages.wV(), result.IsValid ? 1.0 : 0.0, Resources.Messages.Es(), result.IsValid ? Resources.Messages.BFD() : Resources.Messages.YG());
                AddResultRow(Resources.Messages.BFd(), result.Vs, Resources.Messages.Ep(), Resources.Messages.ai());
                AddResultRow(Resources.Messages.BFE(), result.Vp, Resources.Messages.Ep(), Resources.Messages.ai());
            }

            // These three time rows are added in both branches, after the branch-specific rows.
            AddResultRow(Resources.Messages.BFe(), result.Thickness, Resources.Messages.Ep(), Resources.Messages.ai());
            AddResultRow(Resources.Messages.aiC(), result.Frequency, Resources.Messages.Ep(), Resources.Messages.ai());
            AddResultRow(Resources.Messages.aiD(), result.Damping, Resources.Messages.Ep(), Resources.Messages.ai());
            // The row count is the overlap of the two lists. For example, 1000 samples and 800
            // depths give 800 rows, so GridCellValueNeeded never indexes past either list.
            ScaleResultGrid!.RowCount = Math.Min(record.Samples.Count, result.Depths.Count);
            ScaleResultGrid.Invalidate();
            ScaleUnitLabel.ForeColor = result.IsLocked ? Color.SeaGreen : result.GetShowAxes() ? Color.DarkOrange : Color.FromArgb(85, 93, 105);
            // The plots are redrawn only while the profile tab is showing.
            if (mainTabs.SelectedTab == ProfileTab)
            {
                RedrawPlots();
                SpectrumToolPanel?.Invalidate();
                SpectrumStatusPanel?.Invalidate();
            }
        }

        private void AddResultRow(string name, double value, string unit, string note)
        {
            ScaleRecordGrid!.Rows.Add(name, FormatValue2(value), unit, note);
        }

        /// <summary>
        /// This returns without setting e.Value when data is missing, the grid flag is off, or the
        /// row lies beyond either list. Column 0 is the sample, 1 the depth, 2 the velocity and any
        /// later column the amplitude. Velocities and Amplitudes can be shorter than Depths, so
        /// their cells fall back to a fixed message.
        /// </summary>
        private void GridCellValueNeeded(object? sender, DataGridViewCellValueEventArgs e)
        {
            SeismicRecord? record = GetComparisonRecord();
            AnalysisResult? result = GetSelectedQuality();
            if (record == null || result == null || !result.GetShowGrid() || e.RowIndex < 0)
                return;
            int row = e.RowIndex;
            if (row >= record.Samples.Count || row >= result.Depths.Count)
                return;
            e.Value = e.ColumnIndex switch
            {
                0 => FormatValue(record.Samples[row]),
                1 => FormatAdaptive(result.Depths[row]),
                2 => row < result.Velocities.Count ? FormatAdaptive(result.Velocities[row]) : Resources.Messages.ai(),
                _ => row < result.Amplitudes.Count ? FormatAdaptive(result.Amplitudes[row]) : Resources.Messages.ai()
            };
        }

        /// <summary>
        /// The paint handlers do no rendering; they stretch or copy whatever RedrawPlots last
        /// cached.
        /// </summary>
        private void PaintPrimaryPlot(object? sender, PaintEventArgs e)
        {
            DrawCachedBitmap(e.Graphics, SpectrumToolPanel!.ClientRectangle, ChartBitmap13);
        }

        private void PaintSecondaryPlot(object? sender, PaintEventArgs e)
        {
            DrawCachedBitmap(e.Graphics, SpectrumStatusPanel!.ClientRectangle, ChartBitmap14);
        }

        /// <summary>
        /// Nothing is re-rendered while layout is suspended. Each bitmap takes the current client
        /// size of its panel.
        /// </summary>
        private void RedrawPlots()
        {
            if (isLayoutSuspended)
                return;
            ReplaceBitmap(ref ChartBitmap13, RenderPrimaryPlot(SpectrumToolPanel!.ClientSize));
            ReplaceBitmap(ref ChartBitmap14, RenderSecondaryPlot(SpectrumStatusPanel!.ClientSize));
        }

        private Bitmap RenderPrimaryPlot(Size size)
        {
            Bitmap bitmap = CreateBitmap(size);
            using Graphics graphics = Graphics.FromImage(bitmap);
            PrepareGraphics(graphics);
            Rectangle plotArea = GetPlotArea(bitmap.Size);
            DrawTitle(graphics, Resources.Messages.ZO());
            SeismicRecord? record = GetComparisonRecord();
            AnalysisResult? result = GetSelectedQuality();
            // Without usable data, fixed axes (0 to 10 by -50 to 50) and a message are drawn, so
            // the panel is never blank.
            if (record == null || result == null || !result.GetShowGrid())
            {
                DrawLinearAxes(graphics, plotArea, Resources.Messages.arn(), Resources.Messages.ZH(), 0.0, 10.0, -50.0, 50.0);
                using Font messageFont = new(Resources.Messages.k(), 9f, FontStyle.Bold);
                graphics.DrawString(Lang.Translate(Resources.Messages.aiA()), messageFont, Brushes.DimGray, plotArea.Left + 10, plotArea.Top + 10);
                return bitmap;
            }

            // The x range runs from the first sample to the sample at the last overlapping index.
            // With 1000 samples and 800 depths, the range ends at Samples[799].
            double minTime = record.Samples[0];
            double maxTime = record.Samples[Math.Min(record.Samples.Count, result.Depths.Count) - 1];
            NiceLinearRange(ref minTime, ref maxTime);
            // Both bounds start at 0, so the y range always contains zero. Non-finite values are
            // skipped. Only Depths and Velocities widen the range; Amplitudes are drawn within it.
            double minValue = 0.0;
            double maxValue = 0.0;
            foreach (double value in result.Depths)
                if (double.IsFinite(value))
                {
                    minValue = Math.Min(minValue, value);
                    maxValue = Math.Max(maxValue, value);
                }

            foreach (double value in result.Velocities)
                if (double.IsFinite(value))
                {
                    minValue = Math.Min(minValue, value);
                    maxValue = Math.Max(maxValue, value);
                }

            NiceLogRange(ref minValue, ref maxValue);
            DrawLinearAxes(graphics, plotArea, Resources.Messages.arn(), Resources.Messages.ZH(), minTime, maxTime, minValue, maxValue);
            // The shaded band spans Frequency to Damping on the time axis. Its alpha is 22 when
            // locked and 9 otherwise, and its width is at least one pixel.
            if (result.Damping > result.Frequency)
            {
                float left = ToPixelX(plotArea, result.Frequency, minTime, maxTime);
                float right = ToPixelX(plotArea, result.Damping, minTime, maxTime);
                using Brush bandBrush = new SolidBrush(Color.FromArgb(result.IsLocked ? 22 : 9, 220, 53, 69));
                graphics.FillRectangle(bandBrush, left, plotArea.Top, Math.Max(1f, right - left), plotArea.Height);
            }

            // The times are cut to the length of Depths, so each curve pairs its i-th value with
            // the i-th time.
            List<double> times = record.Samples.Take(result.Depths.Count).ToList();
            DrawSeriesCurve(graphics, plotArea, times, result.Depths, 1.0, Color.FromArgb(70, 110, 170), minTime, maxTime, minValue, maxValue, 1.25f, DashStyle.Solid);
            DrawSeriesCurve(graphics, plotArea, times, result.Amplitudes, 1.0, Color.FromArgb(125, 90, 90, 90), minTime, maxTime, minValue, maxValue, 1f, DashStyle.Dash);
            DrawSeriesCurve(graphics, plotArea, times, result.Velocities, 1.0, result.IsLocked ? Color.Crimson : Color.FromArgb(150, 220, 80, 90), minTime, maxTime, minValue, maxValue, result.IsLocked ? 2.3f : 1.4f, result.IsLocked ? DashStyle.Solid : DashStyle.Dash);
            DrawVerticalMarker(graphics, plotArea, result.Thickness, minTime, maxTime, result.IsLocked ? Resources.Messages.BFF() : Resources.Messages.aHN(), result.IsLocked ? Color.Crimson : Color.FromArgb(170, 200, 90, 100));
            using Font captionFont = new(Resources.Messages.k(), 8f, FontStyle.Bold);
            string caption = Lang.Translate($"{Resources.Messages.BFf()}{FormatValue2(result.GetWidth())}{Resources.Messages.BFG()}{FormatValue2(result.GetHeight())}{Resources.Messages.BeI()}{FormatValue2(result.GetLeft())}{Resources.Messages.BFg()}{DescribeReliability(result)}");
            graphics.DrawString(caption, captionFont, Brushes.DarkSlateGray, plotArea.Left + 8, plotArea.Bottom - 22);
            return bitmap;
        }

        private Bitmap RenderSecondaryPlot(Size size)
        {
            Bitmap bitmap = CreateBitmap(size);
            using Graphics graphics = Graphics.FromImage(bitmap);
            PrepareGraphics(graphics);
            Rectangle plotArea = GetPlotArea(bitmap.Size);
            DrawTitle(graphics, Resources.Messages.aIW());
            AnalysisResult? result = GetSelectedQuality();
            // This plot needs the primary source and at least two times. Otherwise placeholder
            // axes are drawn, with a message chosen by source.
            if (!UsesPrimarySource() || result == null || !result.GetShowGrid() || result.Times.Count < 2)
            {
                DrawLinearAxes(graphics, plotArea, Resources.Messages.BFH(), Resources.Messages.BFh(), 0.0, 10.0, 0.0, 1.0);
                using Font messageFont = new(Resources.Messages.k(), 8f);
                string message = UsesPrimarySource() ? Resources.Messages.zY() : Resources.Messages.aKg();
                graphics.DrawString(Lang.Translate(message), messageFont, Brushes.DimGray, plotArea.Left + 8, plotArea.Top + 8);
                return bitmap;
            }

            double minX = 0.0;
            double minSpan = 1.0;
            List<double> times = result.Times;
            // The x axis runs from 0 to the last time, with a span of at least 1. The y maximum is
            // floored at 1e-9 and padded by 8% before rounding: a peak of 2.5 becomes 2.7 before
            // NiceStepForSpan.
            double maxX = Math.Max(minSpan, times[times.Count - 1]);
            double maxY = Math.Max(1e-9, result.Frequencies.Max());
            maxY = NiceStepForSpan(maxY * 1.08);
            DrawLinearAxes(graphics, plotArea, Resources.Messages.BFH(), Resources.Messages.BFh(), minX, maxX, 0.0, maxY);
            DrawSeriesCurve(graphics, plotArea, result.Times, result.Frequencies, 1.0, Color.FromArgb(24, 73, 132), minX, maxX, 0.0, maxY, 1.8f, DashStyle.Solid);
            // The marker sits at GetHeight, which AnalyzeTrace sets to 1.4 × bestScale × timeStep.
            DrawVerticalMarker(graphics, plotArea, result.GetHeight(), minX, maxX, result.IsLocked ? Resources.Messages.Beh() + FormatValue2(result.GetHeight()) + Resources.Messages.Bcl() : Resources.Messages.BFI() + FormatValue2(result.GetHeight()) + Resources.Messages.Bcl(), result.IsLocked ? Color.Crimson : Color.FromArgb(170, 200, 90, 100));
            return bitmap;
        }

        /// <summary>
        /// Both sides get fresh default results, which drops any earlier analysis held by the
        /// record.
        /// </summary>
        private static void ResetSiteResults(SeismicRecord record)
        {
            record.LeftData = new AnalysisResult();
            record.RightData = new AnalysisResult();
        }

        /// <summary>
        /// Inputs with fewer than 64 samples or a non-positive step return a result whose only
        /// setting is its title.
        /// </summary>
        private static AnalysisResult AnalyzeTrace(List<double> samples, double timeStep, double startTime)
        {
            AnalysisResult result = new();
            result.SetTitle(Resources.Messages.BFi());
            if (samples.Count < 64 || timeStep <= 0.0)
                return result;
            double[] signal = samples.ToArray();
            // GetLeft holds the largest absolute sample, and Depths is a copy of the raw signal.
            double peak = signal.Max(v => Math.Abs(v));
            result.SetLeft(peak);
            result.Depths = signal.ToList();
            // For a trace that is essentially silent, no fit is made: the pulse is all zeros and
            // the residual is the signal itself.
            if (peak < 1e-12)
            {
                result.Velocities = Enumerable.Repeat(0.0, signal.Length).ToList();
                result.Amplitudes = signal.ToList();
                return result;
            }

            // Periods from 0.25 to min(15, duration) become integer scales via period / 1.4 /
            // timeStep. For example, a step of 0.01 with 2000 samples gives duration 20 and
            // maxPeriod 15. That yields minScale floor(17.86) = 17 and maxScale ceil(1071.4) =
            // 1072.
            double duration = (double)signal.Length * timeStep;
            double minPeriod = 0.25;
            double maxPeriod = Math.Min(15.0, Math.Max(minPeriod, duration));
            int minScale = Math.Max(1, (int)Math.Floor(minPeriod / 1.4 / timeStep));
            int maxScale = Math.Max(minScale, (int)Math.Ceiling(maxPeriod / 1.4 / timeStep));
            double[] wavelet = BuildWaveletKernel(4);
            int scaleSteps = 50;
            // The stride caps the coarse list at about 50 steps. In the example the stride is
            // ceil(1055 / 50) = 22, giving 17, 39, … 1051. Then 1072 is appended, so the list
            // always ends at maxScale.
            int scaleStride = Math.Max(1, (int)Math.Ceiling((double)(maxScale - minScale) / (double)scaleSteps));
            List<int> scales = new();
            for (int scale = minScale; scale <= maxScale; scale += scaleStride)
                scales.Add(scale);
            if (scales.Count == 0 || scales[scales.Count - 1] != maxScale)
                scales.Add(maxScale);

            int kernelLength = EstimateKernelLength(wavelet, maxScale);
            // The padded length covers the signal plus the longest kernel minus one, which is the
            // length a linear convolution of the two needs when computed through an FFT.
            int fftSize = NextPowerOfTwo(signal.Length + kernelLength - 1);
            Complex[] spectrum = ToComplexArray(signal, fftSize);
            (int bestScale, int bestShift, double bestAmplitude, int bestIndex) = FindBestFilterIndex(spectrum, fftSize, signal.Length, wavelet, scales);
            // The coarse winner's neighbours bound the refined search, which tries every integer
            // scale between them. If 39 wins in 17, 39, 61, the refined list holds the 45 scales
            // from 17 to 61.
            int lowScale = ((bestIndex > 0) ? scales[bestIndex - 1] : scales[bestIndex]);
            int highScale = ((bestIndex < scales.Count - 1) ? scales[bestIndex + 1] : scales[bestIndex]);
            List<int> refinedScales = Enumerable.Range(lowScale, Math.Max(1, highScale - lowScale + 1)).ToList();
            (bestScale, bestShift, bestAmplitude, _) = FindBestFilterIndex(spectrum, fftSize, signal.Length, wavelet, refinedScales);
            // The kernel at the refined best scale is placed at bestShift with bestAmplitude, and
            // what remains of the signal is the residual.
            double[] kernel = BuildSmoothingKernel(wavelet, bestScale);
            double[] pulse = new double[signal.Length];
            AddScaledKernel(pulse, kernel, bestShift, bestAmplitude);
            double[] residual = new double[signal.Length];
            for (int i = 0; i < signal.Length; i++)
                residual[i] = signal[i] - pulse[i];

            // The later passes search only within ±40% of the best scale around bestShift, clamped
            // to the signal. Nine passes follow, each adding one more scaled kernel to pulse and
            // recomputing the residual from the original signal.
            int searchWindow = Math.Max(1, (int)Math.Ceiling((double)bestScale * 0.4));
            int searchStart = Math.Max(0, bestShift - searchWindow);
            int searchEnd = Math.Min(signal.Length - 1, bestShift + searchWindow);
            for (int iteration = 1; iteration < 10; iteration++)
            {
                (int shift, double amplitude) = FindPeakSample(ToComplexArray(residual, fftSize), fftSize, signal.Length, kernel, searchStart, searchEnd);
                AddScaledKernel(pulse, kernel, shift, amplitude);
                for (int i = 0; i < signal.Length; i++)
                    residual[i] = signal[i] - pulse[i];
            }

            double signalEnergy = signal.Sum(v => v * v);
            double residualEnergy = residual.Sum(v => v * v);
            double pulseEnergy = pulse.Sum(v => v * v);
            double residualPeak = residual.Max(v => Math.Abs(v));

            // GetTop is the residual peak and GetRight that peak relative to the signal peak.
            // GetBottom is the residual's share of signal energy (1 for zero energy), and GetZoom
            // is the pulse's share.
            result.SetTop(residualPeak);
            result.SetRight(residualPeak / peak);
            result.SetBottom(signalEnergy > 0.0 ? residualEnergy / signalEnergy : 1.0);
            result.SetZoom(signalEnergy > 0.0 ? pulseEnergy / signalEnergy : 0.0);
            // A logistic score falls as both ratios rise. For GetRight = 0.8 and GetBottom = 0.6,
            // the exponent is 23.297 − 11.663 − 12.286 = −0.652, giving about 0.34.
            result.SetWidth(1.0 / (1.0 + Math.Exp(-(23.297 - 14.579 * result.GetRight() - 20.477 * result.GetBottom()))));
            // Height reverses the scale mapping, so it is the period of the chosen scale in time
            // units.
            result.SetHeight(1.4 * (double)bestScale * timeStep);
            // Vs and Vp are energy-based times of the signal (fraction 0.2) and the pulse
            // (fraction 0.1), shifted by startTime. IsValid holds when Vs comes first.
            result.Vs = ComputeEnergyTime(signal, timeStep, 0.2) + startTime;
            result.Vp = ComputeEnergyTime(pulse, timeStep, 0.1) + startTime;
            result.IsValid = result.Vs < result.Vp;
            // IsLocked and GetShowAxes cannot both be true. Both need GetLeft above 30 and IsValid
            // false; locked needs a score above 0.85, and axes needs a score from 0.15 to 0.85.
            result.IsLocked = result.GetWidth() > 0.85 && result.GetLeft() > 30.0 && !result.IsValid;
            result.SetShowAxes(!result.IsValid && result.GetLeft() > 30.0 && result.GetWidth() >= 0.15 && result.GetWidth() <= 0.85);
            int peakIndex = 0;
            double peakPulse = 0.0;
            // The strict comparison keeps the first index on ties. An all-zero pulse leaves index
            // 0.
            for (int i = 0; i < pulse.Length; i++)
            {
                double magnitude = Math.Abs(pulse[i]);
                if (magnitude > peakPulse)
                {
                    peakPulse = magnitude;
                    peakIndex = i;
                }
            }

            // The band is half a Height on each side of the pulse peak, clamped to the trace span.
            // With startTime 0, step 0.01, peak index 500 and Height 0.56, the result is Thickness
            // 5.0, Frequency 4.72 and Damping 5.28.
            result.Thickness = startTime + (double)peakIndex * timeStep;
            result.Frequency = Math.Max(startTime, result.Thickness - 0.5 * result.GetHeight());
            result.Damping = Math.Min(startTime + (double)(signal.Length - 1) * timeStep, result.Thickness + 0.5 * result.GetHeight());
            // The fitted pulse and the residual become the Velocities and Amplitudes curves that
            // the primary plot and the value grid show.
            result.Velocities = pulse.ToList();
            result.Amplitudes = residual.ToList();
            return result;
        }
    }
}
