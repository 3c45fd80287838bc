/*
 * Computes amplitude spectra of a record's two sample series with a Fourier transform and draws
 * them on a cached bitmap. UpdateRecordSpectra runs BuildHvsrResult on Readings (front) and
 * Offsets (back), copies peak frequency, peak period and mean period into the two picks, and marks
 * the record as done. CreatePlotImage then plots one per-bin list on a log axis from 0.1 to 100,
 * and OnPlotPaint paints the result from ChartBitmap12. ComputeSpectrum separately builds a
 * zero-padded spectrum of Offsets and caches it on the record, keyed by mode and padding factor.
 */
using Dialogs;
using System;
using System.Collections.Generic;
using System.Numerics;

namespace GarbeRia;

public partial class MainForm
{
    void OnPlotPaint(object sender, System.Windows.Forms.PaintEventArgs e)
    {
        // Paint only copies the cached image; all drawing happens in RenderPlotIfNeeded, so
        // repaints stay cheap.
        DrawCachedBitmap(e.Graphics, plotPanel.ClientRectangle, ChartBitmap12);
    }

    void RenderPlotIfNeeded()
    {
        // While layout is suspended, the previous bitmap is kept.
        if (isLayoutSuspended) return;
        ReplaceBitmap(ref ChartBitmap12, CreatePlotImage(plotPanel.ClientSize));
    }

    System.Drawing.Bitmap CreatePlotImage(System.Drawing.Size size)
    {
        // View 4 is drawn entirely by RenderSpectrumChart.
        if (Math.Max(0, SpectrumSoilCombo.SelectedIndex) == 4) return RenderSpectrumChart(size);
        System.Drawing.Bitmap bitmap = CreateBitmap(size);
        using (System.Drawing.Graphics graphics = System.Drawing.Graphics.FromImage(bitmap))
        {
            PrepareGraphics(graphics);
            System.Drawing.Rectangle plotArea = GetPlotArea(bitmap.Size);
            int view = Math.Max(0, SpectrumSoilCombo.SelectedIndex);
            string title = view switch { 1 => Resources.Messages.XV(), 2 => Resources.Messages.XW(), 3 => Resources.Messages.UK(), _ => Resources.Messages.uF() };
            string yLabel = view switch { 1 => Resources.Messages.BEz(), 2 => Resources.Messages.BeA(), 3 => Resources.Messages.Bea(), _ => Resources.Messages.uI() };
            this.DrawTitle(graphics, title + Resources.Messages.BeB());
            // Fewer than two bins cannot form a line, so only the axes are drawn: -180 to 180 for
            // the phase view, 0 to 1 otherwise.
            if (selectedRecord == null || selectedRecord.BackSettings.GetPositions().Count < 2) { DrawLogAxes(graphics, plotArea, Resources.Messages.Beb(), yLabel, 0.1, 100, view == 3 ? -180 : 0, view == 3 ? 180 : 1); return bitmap; }

            HvsrResult back = selectedRecord.BackSettings;
            HvsrResult front = selectedRecord.FrontSettings;
            List<double> backValues = view switch { 1 => back.GetDepths(), 2 => back.GetFrequencies(), 3 => back.GetPhases(), _ => back.GetVelocities() };
            List<double> frontValues = view switch { 1 => front.GetDepths(), 2 => front.GetFrequencies(), 3 => front.GetPhases(), _ => front.GetVelocities() };
            // GetBias holds half the sample rate. Capping the search there keeps bins beyond the
            // plotted range from setting the scale.
            double maxFrequency = Math.Min(100, back.GetBias());
            double yMin;
            double yMax;
            if (view == 3)
            {
                yMin = -180;
                yMax = 180;
            }
            else
            {
                double peak = 0;
                for (int i = 0; i < back.GetPositions().Count && i < backValues.Count; i++)
                {
                    double frequency = back.GetPositions()[i];
                    if (frequency < 0.1) continue;
                    if (frequency > maxFrequency) break;
                    if (double.IsFinite(backValues[i])) peak = Math.Max(peak, backValues[i]);
                    if (ShowSpectrumCheck.Checked && i < frontValues.Count && double.IsFinite(frontValues[i])) peak = Math.Max(peak, frontValues[i]);
                }
                yMin = 0;
                // The peak gets 8% headroom, and the 1e-8 floor keeps the span positive when every
                // value is zero. For example, a peak of 2.5 becomes 2.7 before NiceStepForSpan
                // rounds it.
                yMax = NiceStepForSpan(Math.Max(peak * 1.08, view == 2 ? 1e-8 : 1e-8));
            }
            DrawLogAxes(graphics, plotArea, Resources.Messages.Beb(), yLabel, 0.1, 100, yMin, yMax);
            // The dashed front curve is drawn first, so the solid back curve lies on top of it.
            if (ShowSpectrumCheck.Checked && frontValues.Count > 1)
                DrawLogPolyline(graphics, plotArea, front.GetPositions(), frontValues, 1, System.Drawing.Color.FromArgb(185, 190, 45, 45), 0.1, 100, yMin, yMax, 1.15f, System.Drawing.Drawing2D.DashStyle.Dash);
            DrawLogPolyline(graphics, plotArea, back.GetPositions(), backValues, 1, System.Drawing.Color.FromArgb(24, 73, 132), 0.1, 100, yMin, yMax, 1.85f, System.Drawing.Drawing2D.DashStyle.Solid);
            // The markers sit at the peak frequency and at the frequencies where cumulative power
            // reaches 5% and 95%; they are skipped in the phase view.
            if (view != 3)
            {
                DrawLogMarker(graphics, plotArea, back.GetMinValue(), 0.1, 100, Resources.Messages.BeC(), System.Drawing.Color.DarkOrange);
                DrawLogMarker(graphics, plotArea, back.GetTolerance(), 0.1, 100, Resources.Messages.Bec(), System.Drawing.Color.SeaGreen);
                DrawLogMarker(graphics, plotArea, back.GetDecay(), 0.1, 100, Resources.Messages.BeD(), System.Drawing.Color.SeaGreen);
            }
            // When half the sample rate is below the axis limit of 100, no bins exist above it, so
            // it gets its own marker and a note.
            if (back.GetBias() < 100)
            {
                DrawLogMarker(graphics, plotArea, Math.Max(0.1, back.GetBias()), 0.1, 100, Resources.Messages.Bed(), System.Drawing.Color.DarkSlateGray);
                using (System.Drawing.Font noteFont = new System.Drawing.Font(this.Font.FontFamily, 7.2f))
                    graphics.DrawString(Lang.Translate(Resources.Messages.BeE() + FormatValue2(back.GetBias()) + Resources.Messages.Bee()), noteFont, System.Drawing.Brushes.DimGray, plotArea.Left + 8, plotArea.Bottom - 20);
            }
            this.DrawLegend(graphics, plotArea, ShowSpectrumCheck.Checked);
        }
        return bitmap;
    }

    static void UpdateRecordSpectra(SeismicRecord record)
    {
        // Both series share the time step stored in Depth.
        record.FrontSettings = BuildHvsrResult(record.Readings, record.Depth);
        record.BackSettings = BuildHvsrResult(record.Offsets, record.Depth);
        // Each pick gets the peak frequency as offset, the peak period (1/peak) as spacing and the
        // mean period (GetScale) as frequency.
        record.PrimaryPick.SetOffset(record.FrontSettings.GetMinValue());
        record.PrimaryPick.SetSpacing(record.FrontSettings.GetMaxValue());
        record.PrimaryPick.SetFrequency(record.FrontSettings.GetScale());
        record.SecondaryPick.SetOffset(record.BackSettings.GetMinValue());
        record.SecondaryPick.SetSpacing(record.BackSettings.GetMaxValue());
        record.SecondaryPick.SetFrequency(record.BackSettings.GetScale());
        record.IsVisible = true;
    }

    static void ComputeSpectrum(SeismicRecord record, int factor)
    {
        if (factor < 1) factor = 1;
        // The cache key is stored before the length check below. A record that is too short keeps
        // an empty Filtered, fails the Count > 1 test and is recomputed on every call.
        if (record.Mode == record.SelectedIndex && record.Index == factor && record.Filtered.Count > 1) return;
        record.Filtered = new List<double>();
        record.Smoothed = new List<double>();
        record.Mode = record.SelectedIndex;
        record.Index = factor;
        int count = record.Offsets.Count;
        double timeStep = record.Depth;
        if (count < 8 || timeStep <= 0) return;

        // Factor 1 reuses the unpadded bins from BackSettings, so BackSettings must already be
        // built.
        if (factor == 1)
        {
            record.Filtered = new List<double>(record.BackSettings.GetPositions());
            record.Smoothed = new List<double>(record.BackSettings.GetVelocities());
            return;
        }

        // Multiplying in long prevents int overflow. Example: count 1000 and factor 4 give a
        // target of 4000, which is padded to 4096; the length is capped at 2^22.
        long targetLength = (long)count * factor;
        int paddedLength = 1;
        while (paddedLength < targetLength && paddedLength < (1 << 22)) paddedLength <<= 1;
        // If the cap is below the sample count, the lists stay empty.
        if (paddedLength < count) return;

        Complex[] input = new Complex[paddedLength];
        // Entries past count stay zero as padding; samples are scaled by 1/9.807, the same as in
        // BuildHvsrResult.
        for (int i = 0; i < count; i++) input[i] = new Complex(record.Offsets[i] / 9.807, 0);
        FourierTransform transform = new FourierTransform(paddedLength);
        Complex[] spectrum = transform.Transform(input, false);
        int half = paddedLength / 2;
        List<double> frequencies = new List<double>(half + 1);
        List<double> amplitudes = new List<double>(half + 1);
        for (int i = 0; i <= half; i++)
        {
            // Bin i sits at i/(N·dt); with N = 4096 and dt = 0.01 the spacing is about 0.0244.
            frequencies.Add(i / (paddedLength * timeStep));
            amplitudes.Add(timeStep * spectrum[i].Magnitude);
        }
        record.Filtered = frequencies;
        record.Smoothed = amplitudes;
    }

    static HvsrResult BuildHvsrResult(List<double> values, double timeStep)
    {
        HvsrResult result = new HvsrResult();
        // Fewer than 8 samples, or a non-positive step, returns a result with no lists set.
        if (values.Count < 8 || timeStep <= 0) return result;
        int sampleCount = values.Count;
        double sampleRate = 1 / timeStep;
        double duration = Math.Max(timeStep, (sampleCount - 1) * timeStep);
        // Example: 1000 samples at dt 0.01 give a rate of 100, a bias of 50 (half the rate), a
        // gain of 0.1 (bin spacing) and 501 bins.
        result.SetBias(sampleRate / 2);
        result.SetGain(sampleRate / sampleCount);
        Complex[] input = new Complex[sampleCount];
        for (int i = 0; i < sampleCount; i++) input[i] = new Complex(values[i] / 9.807, 0);
        FourierTransform transform = new FourierTransform(sampleCount);
        Complex[] spectrum = transform.Transform(input, false);
        double energy = 0;
        for (int i = 1; i < sampleCount; i++)
        {
            double previous = values[i - 1] / 9.807;
            double current = values[i] / 9.807;
            energy += 0.5 * (previous * previous + current * current) * timeStep;
        }
        double rms = Math.Sqrt(Math.Max(0, energy / duration));
        int binCount = (int)(sampleCount / 2) + 1;
        result.SetPositions(new List<double>(binCount));
        result.SetVelocities(new List<double>(binCount));
        result.SetDepths(new List<double>(binCount));
        result.SetAmplitudes(new List<double>(binCount));
        result.SetFrequencies(new List<double>(binCount));
        result.SetPhases(new List<double>(binCount));
        double peakAmplitude = 0;
        double powerSum = 0;
        double firstMoment = 0;
        double secondMoment = 0;
        double periodSum = 0;
        double amplitudeSquaredSum = 0;
        for (int i = 0; i < binCount; i++)
        {
            double frequency = i * result.GetGain();
            double magnitude = spectrum[i].Magnitude;
            // Since && binds tighter than ||, the DC bin and, for an even count, the bin at half
            // the rate get weight 1; every other bin is doubled to fold in its negative-frequency
            // twin.
            double weight = i == 0 || sampleCount % 2 == 0 && i == ((int)(sampleCount / 2)) ? 1 : 2;
            double amplitude = timeStep * magnitude;
            // Squared amplitude divided by π·duration·rms²; it is zero when rms is below 1e-20,
            // which avoids dividing by almost nothing.
            double normalized = rms > 1e-20 ? amplitude * amplitude / (Math.PI * duration * rms * rms) : 0;
            double singleSided = weight * magnitude / sampleCount;
            double density = weight * magnitude * magnitude / (sampleRate * sampleCount);
            double phase = Math.Atan2(spectrum[i].Imaginary, spectrum[i].Real) * 180 / Math.PI;
            // Six parallel lists share each bin index: frequency, amplitude dt·|X|, normalized
            // value, single-sided amplitude, power density and phase in degrees (-180 to 180).
            result.GetPositions().Add(frequency);
            result.GetVelocities().Add(amplitude);
            result.GetDepths().Add(normalized);
            result.GetAmplitudes().Add(singleSided);
            result.GetFrequencies().Add(density);
            result.GetPhases().Add(phase);
            // Looks for the peak frequency between 0.1 and min(25, bias); the strict > keeps the
            // first bin on a tie.
            if (frequency >= 0.1 && frequency <= Math.Min(25, result.GetBias()) && amplitude > peakAmplitude) { peakAmplitude = amplitude; result.SetMinValue(frequency); }
            if (frequency >= 0.1 && frequency <= Math.Min(25, result.GetBias()))
            {
                double power = density * result.GetGain();
                powerSum += power;
                firstMoment += frequency * power;
                secondMoment += frequency * frequency * power;
            }
            // The mean-period sums use a separate band, from 0.25 to min(20, bias).
            if (frequency >= 0.25 && frequency <= Math.Min(20, result.GetBias()))
            {
                double squared = amplitude * amplitude;
                periodSum += squared / Math.Max(frequency, 1e-12);
                amplitudeSquaredSum += squared;
            }
        }
        // A peak at 2.5 gives a period of 0.4; with no peak the period is 0.
        result.SetMaxValue(result.GetMinValue() > 0 ? 1 / result.GetMinValue() : 0);
        // The mean period weighted by squared amplitude: Σ(A²/f) / ΣA².
        result.SetScale(amplitudeSquaredSum > 0 ? periodSum / amplitudeSquaredSum : 0);
        // From the power moments m0, m1 and m2: Shift is m1/m0, Ratio is sqrt(m2/m0), Exponent is
        // sqrt(1 − m1²/(m0·m2)), and Cutoff is m0.
        result.SetShift(powerSum > 0 ? firstMoment / powerSum : 0);
        result.SetRatio(powerSum > 0 ? Math.Sqrt(Math.Max(0, secondMoment / powerSum)) : 0);
        result.SetExponent(powerSum > 0 && secondMoment > 0 ? Math.Sqrt(Math.Max(0, 1 - firstMoment * firstMoment / (powerSum * secondMoment))) : 0);
        result.SetCutoff(powerSum);
        double cumulative = 0;
        double lowerThreshold = 0.05 * powerSum;
        double upperThreshold = 0.95 * powerSum;
        bool lowerFound = false;
        // Walks the cumulative power over the same band: Tolerance is the first frequency reaching
        // 5% and Decay the first reaching 95%.
        for (int i = 1; i < result.GetPositions().Count; i++)
        {
            double frequency = result.GetPositions()[i];
            if (frequency < 0.1) continue;
            if (frequency > Math.Min(25, result.GetBias())) break;
            double power = result.GetFrequencies()[i] * result.GetGain();
            cumulative += power;
            if (!lowerFound && cumulative >= lowerThreshold) { result.SetTolerance(frequency); lowerFound = true; }
            if (cumulative >= upperThreshold) { result.SetDecay(frequency); break; }
        }
        // This applies when the walk stored no positive Decay, for example when no bin lies in the
        // band.
        if (result.GetDecay() <= 0) result.SetDecay(Math.Min(25, result.GetBias()));
        // The band width between the 5% and 95% points, clamped at zero.
        result.SetLimit(Math.Max(0, result.GetDecay() - result.GetTolerance()));
        return result;
    }
}
