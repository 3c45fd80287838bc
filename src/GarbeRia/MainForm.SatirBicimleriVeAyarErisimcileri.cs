/*
 * Turns soil layers and their analysis results into rows of display strings, derives per-layer
 * values by dividing by layer properties, and interpolates over an (X, Y) table. It also draws a
 * centred axis label and computes a discrete Fourier transform of any length. The row builders and
 * helpers read the shared Layers list and the resultsById map, so they reflect whatever those hold
 * at call time. The transform precomputes its tables once per length, so one instance can be
 * reused for many inputs of that length. CurveStatistics is a plain store of double and list
 * values behind get/set pairs.
 */
using Dialogs;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Messages = global::GarbeRia.Resources.Messages;
using NumberFormatting = global::Dialogs.NumberFormatting;
using SeriesRange = global::Dialogs.SeriesRange;
using TickGenerator = global::Dialogs.TickGenerator;

namespace GarbeRia
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Builds the ten summary columns for one layer: six values the layer always has, then four
        /// optional ones. An optional value with no value is written as Messages.Es() instead of a
        /// number, so the row keeps a fixed length.
        /// </summary>
        private IReadOnlyList<string> FormatSummaryRow(SoilLayer3 layer)
        {
            // The maximum thickness and the angle are each fetched once, so the HasValue test and
            // the Value read below use the same result.
            var maxThickness = GetMaxLayerThickness(layer); var angle = GetAngleDegrees(layer);
            return new[] {
                layer.GetLayerNumber().ToString(b()), layer.GetStiffness().ToString(Messages.cI(), b()), layer.GetFrictionAngle().ToString(Messages.cI(), b()), layer.GetCompaction().ToString(Messages.es(), b()), layer.GetYield().ToString(Messages.cK(), b()), layer.Distance().ToString(Messages.cI(), b()),
                layer.Stiffness().HasValue ? layer.Stiffness().Value.ToString(Messages.cI(), b()) : Messages.Es(), maxThickness.HasValue ? maxThickness.Value.ToString(Messages.cI(), b()) : Messages.Es(), angle.HasValue ? angle.Value.ToString(Messages.cI(), b()) : Messages.Es(), layer.Width().HasValue ? layer.Width().Value.ToString(Messages.cI(), b()) : Messages.Es()
            };
        }

        /// <summary>
        /// Builds the fifteen detail columns for one layer from its entry in resultsById. The layer
        /// number is always printed. Every other column falls back to Messages.Es() when the layer
        /// has no result, so the row length never changes. Stiffness and MassFactor go through
        /// NumberFormatting.FormatNumber with 4 as its last argument. The other values use ToString
        /// with a format from Messages.
        /// </summary>
        private IReadOnlyList<string> FormatDetailRow(SoilLayer3 layer)
        {
            // When no result is stored under this layer number, TryGetValue leaves result null,
            // and every null-conditional below then yields the fallback text.
            resultsById.TryGetValue(layer.GetLayerNumber(), out var result);
            return new[] {
                layer.GetLayerNumber().ToString(b()),
                result?.ShearModulus.ToString(Messages.Bwh(), b()) ?? Messages.Es(),
                result?.Density.ToString(Messages.Bwh(), b()) ?? Messages.Es(),
                result?.Depth.ToString(Messages.Bwh(), b()) ?? Messages.Es(),
                result?.Velocity.ToString(Messages.Bwh(), b()) ?? Messages.Es(),
                result?.Damping.ToString(Messages.Bwh(), b()) ?? Messages.Es(),
                result?.PoissonRatio.ToString(Messages.Bwh(), b()) ?? Messages.Es(),
                result != null ? NumberFormatting.FormatNumber(result.Stiffness, b(), 4) : Messages.Es(),
                result != null ? NumberFormatting.FormatNumber(result.MassFactor, b(), 4) : Messages.Es(),
                result?.Porosity.ToString(Messages.Bwh(), b()) ?? Messages.Es(),
                result?.Saturation.ToString(Messages.Bwh(), b()) ?? Messages.Es(),
                result?.YieldStrain.ToString(Messages.Bwh(), b()) ?? Messages.Es(),
                result?.PeakStrain.ToString(Messages.Bwh(), b()) ?? Messages.Es(),
                result?.BiasOffset.ToString(Messages.es(), b()) ?? Messages.Es(),
                result?.Weight.ToString(Messages.es(), b()) ?? Messages.Es()
            };
        }

        /// <summary>
        /// Finds the first layer whose number equals point.Id and returns its thickness, or 0.0
        /// when no layer matches. If numbers repeat, the earliest layer in Layers wins.
        /// </summary>
        private double LookupPointC(AnalysisResult6 point) => Layers.FirstOrDefault(layer => layer.GetLayerNumber() == point.Id)?.GetThickness() ?? 0.0;
        /// <summary>
        /// Same lookup as LookupPointC, with the same first-match rule and the same 0.0 fallback.
        /// </summary>
        private double LookupPointCAlt(AnalysisResult6 point) => Layers.FirstOrDefault(layer => layer.GetLayerNumber() == point.Id)?.GetThickness() ?? 0.0;
        /// <summary>
        /// Divides value by the stiffness of the layer at index. It returns NaN when index is past
        /// the end of Layers or when the stiffness is at most 1e-9, which avoids dividing by zero.
        /// For example, value 10 with stiffness 4 gives 2.5.
        /// </summary>
        private double ComputeSlowness(double value, int index) => index >= Layers.Count || Layers[index].GetStiffness() <= 1e-9 ? double.NaN : value / Layers[index].GetStiffness();
        /// <summary>
        /// Returns, in degrees, the arctangent of value divided by the stiffness of the layer at
        /// index. A negative ratio is clamped to 0, so the result lies between 0 and 90. Value 4
        /// with stiffness 4 gives atan(1), which is 45 degrees. It has the same NaN cases as
        /// ComputeSlowness.
        /// </summary>
        private double ComputeAngle(double value, int index) => index >= Layers.Count || Layers[index].GetStiffness() <= 1e-9 ? double.NaN : Math.Atan(Math.Max(0.0, value / Layers[index].GetStiffness())) * 180.0 / Math.PI;
        /// <summary>
        /// Divides value by the layer's Distance(). It returns NaN when index is past the end of
        /// Layers or when the distance is at most 1e-9.
        /// </summary>
        private double ComputeRatio(double value, int index) => index >= Layers.Count || Layers[index].Distance() <= 1e-9 ? double.NaN : value / Layers[index].Distance();

        /// <summary>
        /// Piecewise-linear lookup of Y at x. An empty table returns 200. Below the smallest X or
        /// above the largest X it returns the Y at that end, so it never extrapolates. With points
        /// (0,10) and (10,30), x = 2.5 gives t = 0.25 and a result of 15.
        /// </summary>
        internal static double InterpolateTable(System.Collections.Generic.List<(double X, double Y)> src, double x)
        {
            if (src.Count == 0)
                return 200;
            // Sorting into a new list, and reassigning the parameter to it, leaves the caller's
            // list in its original order. The points may be given in any order.
            src = System.Linq.Enumerable.ToList(System.Linq.Enumerable.OrderBy(src, p => p.X));
            if (x <= src[0].X)
                return src[0].Y;
            if (x >= src[src.Count - 1].X)
                return src[src.Count - 1].Y;
            var i = 0;
            while (i < src.Count - 1)
            {
                // A segment matches when x lies between its two ends, allowing 1e-9 either way. An
                // x that sits exactly on an inner point is claimed by the first segment that
                // touches it.
                if (!(x < src[i].X - 1e-9) && !(x > src[i + 1].X + 1e-9))
                {
                    var denom = src[i + 1].X - src[i].X;
                    // Two points with the same X would make a zero divisor, so the left point's Y
                    // is returned instead.
                    if (denom <= 1e-12)
                        return src[i].Y;
                    // The 1e-9 tolerance can put t slightly below 0 or above 1, so it is clamped
                    // to keep the result between the two Y values.
                    var t = global::System.Math.Clamp((x - src[i].X) / denom, 0.0, 1.0);
                    return src[i].Y + (src[i + 1].Y - src[i].Y) * t;
                }
                i++;
            }
            // Reached only if the loop matched no segment. It returns the last Y, like the upper
            // end case.
            return src[src.Count - 1].Y;
        }

        private void RefreshAll()
        {
            // The curve combos are refreshed first, then hng() runs.
            RefreshCurveCombos();
            hng();
        }

        /// <summary>
        /// Draws context.Text, translated, centred horizontally in TextBounds and 22 pixels above
        /// the bottom of ClipBounds. Blank or whitespace text draws nothing.
        /// </summary>
        private void DrawLabel(ref PaintContext context)
        {
            if (string.IsNullOrWhiteSpace(context.Text))
                return;
            string text = Lang.Translate(context.Text);
            // When a selection is pending, its two items are passed to TickGenerator.ReplaceUnit
            // to rewrite the unit in the already translated text.
            if (PendingSelection.HasValue)
            {
                var selection = PendingSelection.Value;
                text = TickGenerator.ReplaceUnit(text, selection.Item1, selection.Item2);
            }
            SizeF sizeF = context.Graphics.MeasureString(text, context.Font);
            // The Math.Max keeps the left offset at zero or more, so text wider than TextBounds
            // starts at its left edge instead of moving further left.
            context.Graphics.DrawString(text, context.Font, context.Brush, context.TextBounds.Left + Math.Max(0f, (context.TextBounds.Width - sizeF.Width) / 2f), context.ClipBounds.Height - 22f);
        }

        /// <summary>
        /// Discrete Fourier transform for one fixed length. A power-of-two length goes straight to
        /// MainForm.FftInPlace. Any other length uses the chirp (Bluestein) method: multiply the
        /// input by a chirp, convolve it with the conjugate chirp through zero-padded power-of-two
        /// FFTs, then multiply by the chirp again. As a result, FftInPlace and InverseFft are only
        /// ever given power-of-two arrays.
        /// </summary>
        private sealed class FourierTransform
        {
            /// <summary>
            /// Transform length, at least 1. Every input array must have exactly this length.
            /// </summary>
            private readonly int size;
            private readonly bool isPowerOfTwo;
            /// <summary>
            /// For a power-of-two size this equals size. Otherwise it is the smallest power of two
            /// that is at least 2*size-1, which is long enough for the circular convolution to
            /// match the linear one. For size 5 this gives 9, rounded up to 16.
            /// </summary>
            private readonly int paddedSize;
            /// <summary>
            /// Holds exp(-i*pi*k*k/size) for each k. It is filled only for sizes that are not
            /// powers of two, and the power-of-two path never reads it.
            /// </summary>
            private readonly global::System.Numerics.Complex[] chirpForward;
            /// <summary>
            /// Holds the forward FFT of the wrapped conjugate chirp, computed once in the
            /// constructor. It is empty for power-of-two sizes.
            /// </summary>
            private readonly global::System.Numerics.Complex[] chirpKernel;

            public FourierTransform(int length)
            {
                // A length of zero or less is treated as 1.
                this.size = global::System.Math.Max(1, length);
                // n & (n-1) is zero only when n is a power of two. Size 1 counts as one and takes
                // the direct path.
                this.isPowerOfTwo = (this.size & (this.size - 1)) == 0;
                this.chirpForward = new global::System.Numerics.Complex[this.size];
                if (this.isPowerOfTwo)
                {
                    this.paddedSize = this.size;
                    this.chirpKernel = global::System.Array.Empty<global::System.Numerics.Complex>();
                    return;
                }

                this.paddedSize = 1;
                while (this.paddedSize < 2 * this.size - 1)
                    this.paddedSize <<= 1;
                var kernel = new global::System.Numerics.Complex[this.paddedSize];
                for (int i = 0; i < this.size; i++)
                {
                    // The chirp repeats when k*k grows by 2*size, so k*k is reduced modulo 2*size
                    // first. This keeps the angle small and accurate, and the long arithmetic
                    // stops k*k overflowing for large sizes. For size 5 and i = 3, 9 mod 10 = 9,
                    // giving an angle of 9*pi/5.
                    var angle = global::System.Math.PI * ((long)i * i % (2L * this.size)) / this.size;
                    this.chirpForward[i] = global::System.Numerics.Complex.FromPolarCoordinates(1.0, -angle);
                    var chirp = global::System.Numerics.Complex.FromPolarCoordinates(1.0, angle);
                    kernel[i] = chirp;
                    // The chirp is mirrored into the top of the array so the circular convolution
                    // also sees negative offsets. Index 0 has no mirror and is stored once.
                    if (i != 0)
                        kernel[this.paddedSize - i] = chirp;
                }

                // The kernel is transformed once here, so each call to Transform needs only one
                // forward and one inverse FFT of the padded data.
                MainForm.FftInPlace(kernel);
                this.chirpKernel = kernel;
            }

            public global::System.Numerics.Complex[] Transform(global::System.Numerics.Complex[] input, bool inverse)
            {
                // An input of any other length is rejected with an ArgumentException carrying the
                // text from Messages.qk().
                if (input.Length != this.size)
                    throw new global::System.ArgumentException(Messages.qk());
                if (inverse)
                {
                    // The inverse is computed as conj(forward(conj(x))) / size, so the inverse
                    // direction reuses the forward path, including the chirp path for sizes that
                    // are not powers of two.
                    var conjugated = global::System.Linq.Enumerable.ToArray(global::System.Linq.Enumerable.Select(input, static x => global::System.Numerics.Complex.Conjugate(x)));
                    var transformed = this.Transform(conjugated, false);
                    for (var k = 0; k < size; k++)
                        transformed[k] = global::System.Numerics.Complex.Conjugate(transformed[k]) / size;
                    return transformed;
                }
                if (this.isPowerOfTwo)
                { var copy = (global::System.Numerics.Complex[])input.Clone(); MainForm.FftInPlace(copy); return copy; }
                global::System.Numerics.Complex[] padded = new global::System.Numerics.Complex[this.paddedSize];
                // Only the first size entries are set. The rest of padded stays zero as padding
                // for the convolution.
                for (var k = 0; k < this.size; k++)
                    padded[k] = input[k] * this.chirpForward[k];
                MainForm.FftInPlace(padded);
                // Multiplying pointwise by the kernel's spectrum performs the circular convolution
                // with the conjugate chirp.
                for (var k = 0; k < this.paddedSize; k++)
                    padded[k] *= this.chirpKernel[k];
                MainForm.InverseFft(padded);
                var result = new global::System.Numerics.Complex[this.size];
                // Only the first size entries of the convolution are kept, each multiplied by the
                // chirp once more to give output bin k.
                for (var k = 0; k < size; k++)
                    result[k] = padded[k] * this.chirpForward[k];
                return result;
            }
        }

        private sealed partial class CurveStatistics
        {
            private double setting01;

            private double setting02;

            private double setting03;

            private double setting04;

            private double setting05;

            private double setting06;

            private double setting07;

            private double setting08;

            private double setting09;

            private double setting10;

            private double setting11;

            private double setting12;

            private double setting13;

            private double setting14;

            private double setting15;

            private double setting16;

            private double setting17;

            private double setting18;

            private double setting19;

            private double setting20;

            private double setting21;

            private double setting22;

            private double setting23;

            private double setting24;

            private double setting25;

            private double setting26;

            private double setting27;

            private double setting28;

            private double setting29;

            private double setting30;

            private double setting31;

            private double setting32;

            private double setting33;

            private double setting34;

            private double setting35;

            private double setting38;

            private double setting45;

            private double setting46;

            private double setting47;

            private double offsetValue;

            private double reserve01;

            private double frequencyValue;

            /// <summary>
            /// Every getter and setter in this class returns or stores its field unchanged, with no
            /// range check and no derived value. A maintainer adding a rule must add it here.
            /// </summary>
            public double GetSetting01()
            {
                return setting01;
            }

            public void SetSetting01(double value)
            {
                setting01 = value;
            }

            public double GetSetting02()
            {
                return setting02;
            }

            public void SetSetting02(double value)
            {
                setting02 = value;
            }

            public double GetSetting03()
            {
                return setting03;
            }

            public void SetSetting03(double value)
            {
                setting03 = value;
            }

            public double GetSetting04()
            {
                return setting04;
            }

            public void SetSetting04(double value)
            {
                setting04 = value;
            }

            public double GetSetting05()
            {
                return setting05;
            }

            public void SetSetting05(double value)
            {
                setting05 = value;
            }

            public double GetSetting06()
            {
                return setting06;
            }

            public void SetSetting06(double value)
            {
                setting06 = value;
            }

            public double GetSetting07()
            {
                return setting07;
            }

            public void SetSetting07(double value)
            {
                setting07 = value;
            }

            public double GetSetting08()
            {
                return setting08;
            }

            public void SetSetting08(double value)
            {
                setting08 = value;
            }

            public double GetSetting09()
            {
                return setting09;
            }

            public void SetSetting09(double value)
            {
                setting09 = value;
            }

            public double GetSetting10()
            {
                return setting10;
            }

            public void SetSetting10(double value)
            {
                setting10 = value;
            }

            public double GetSetting11()
            {
                return setting11;
            }

            public void SetSetting11(double value)
            {
                setting11 = value;
            }

            public double GetSetting12()
            {
                return setting12;
            }

            public void SetSetting12(double value)
            {
                setting12 = value;
            }

            public double GetSetting13()
            {
                return setting13;
            }

            public void SetSetting13(double value)
            {
                setting13 = value;
            }

            public double GetSetting14()
            {
                return setting14;
            }

            public void SetSetting14(double value)
            {
                setting14 = value;
            }

            public double GetSetting15()
            {
                return setting15;
            }

            public void SetSetting15(double value)
            {
                setting15 = value;
            }

            public double GetSetting16()
            {
                return setting16;
            }

            public void SetSetting16(double value)
            {
                setting16 = value;
            }

            public double GetSetting17()
            {
                return setting17;
            }

            public void SetSetting17(double value)
            {
                setting17 = value;
            }

            public double GetSetting18()
            {
                return setting18;
            }

            public void SetSetting18(double value)
            {
                setting18 = value;
            }

            public double GetSetting19()
            {
                return setting19;
            }

            public void SetSetting19(double value)
            {
                setting19 = value;
            }

            public double GetSetting20()
            {
                return setting20;
            }

            public void SetSetting20(double value)
            {
                setting20 = value;
            }

            public double GetSetting21()
            {
                return setting21;
            }

            public void SetSetting21(double value)
            {
                setting21 = value;
            }

            public double GetSetting22()
            {
                return setting22;
            }

            public void SetSetting22(double value)
            {
                setting22 = value;
            }

            public double GetSetting23()
            {
                return setting23;
            }

            public void SetSetting23(double value)
            {
                setting23 = value;
            }

            public double GetSetting24()
            {
                return setting24;
            }

            public void SetSetting24(double value)
            {
                setting24 = value;
            }

            public double GetSetting25()
            {
                return setting25;
            }

            public void SetSetting25(double value)
            {
                setting25 = value;
            }

            public double GetSetting26()
            {
                return setting26;
            }

            public void SetSetting26(double value)
            {
                setting26 = value;
            }

            public double GetSetting27()
            {
                return setting27;
            }

            public void SetSetting27(double value)
            {
                setting27 = value;
            }

            public double GetSetting28()
            {
                return setting28;
            }

            public void SetSetting28(double value)
            {
                setting28 = value;
            }

            public double GetSetting29()
            {
                return setting29;
            }

            public void SetSetting29(double value)
            {
                setting29 = value;
            }

            public double GetSetting30()
            {
                return setting30;
            }

            public void SetSetting30(double value)
            {
                setting30 = value;
            }

            public double GetSetting31()
            {
                return setting31;
            }

            public void SetSetting31(double value)
            {
                setting31 = value;
            }

            public double GetSetting32()
            {
                return setting32;
            }

            public void SetSetting32(double value)
            {
                setting32 = value;
            }

            public double GetSetting33()
            {
                return setting33;
            }

            public void SetSetting33(double value)
            {
                setting33 = value;
            }

            public double GetSetting34()
            {
                return setting34;
            }

            public void SetSetting34(double value)
            {
                setting34 = value;
            }

            public double GetSetting35()
            {
                return setting35;
            }

            public void SetSetting35(double value)
            {
                setting35 = value;
            }

            /// <summary>
            /// This pair and the following named pairs (end time, delays, peak, base, sample rate)
            /// follow the same pass-through pattern as the numbered settings.
            /// </summary>
            public double GetSetting36()
            {
                return setting36;
            }

            public void SetSetting36(double value)
            {
                setting36 = value;
            }

            public double GetEndTime()
            {
                return endTime;
            }

            public void SetEndTime(double value)
            {
                endTime = value;
            }

            public double GetSetting38()
            {
                return setting38;
            }

            public void SetSetting38(double value)
            {
                setting38 = value;
            }

            public double GetSetting39()
            {
                return setting39;
            }

            public void SetSetting39(double value)
            {
                setting39 = value;
            }

            public double GetPreDelay()
            {
                return preDelay;
            }

            public void SetPreDelay(double value)
            {
                preDelay = value;
            }

            public double GetPostDelay()
            {
                return postDelay;
            }

            public void SetPostDelay(double value)
            {
                postDelay = value;
            }

            public double GetPeakValue()
            {
                return peakValue;
            }

            public void SetPeakValue(double value)
            {
                peakValue = value;
            }

            public double GetBaseValue()
            {
                return baseValue;
            }

            public void SetBaseValue(double value)
            {
                baseValue = value;
            }

            public double GetSampleRate()
            {
                return sampleRate;
            }

            public void SetSampleRate(double value)
            {
                sampleRate = value;
            }

            public double GetSetting45()
            {
                return setting45;
            }

            public void SetSetting45(double value)
            {
                setting45 = value;
            }

            public double GetSetting46()
            {
                return setting46;
            }

            public void SetSetting46(double value)
            {
                setting46 = value;
            }

            public double GetSetting47()
            {
                return setting47;
            }

            public void SetSetting47(double value)
            {
                setting47 = value;
            }

            /// <summary>
            /// Returns the stored list itself, not a copy, so changes the caller makes are seen by
            /// this object and by anyone else holding it.
            /// </summary>
            public List<SeriesRange> SegmentList()
            {
                return samples;
            }

            /// <summary>
            /// Stores the caller's list reference as given. Later changes to that list show up
            /// through SegmentList.
            /// </summary>
            public void SetOffsets(List<SeriesRange> value)
            {
                samples = value;
            }

            /// <summary>
            /// Returns offsetValue. No setter for that field is shown alongside it.
            /// </summary>
            public double Setting48()
            {
                return offsetValue;
            }
        }
    }
}
