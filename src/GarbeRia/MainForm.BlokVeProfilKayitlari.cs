/*
 * Holds the plain record types that MainForm keeps nested inside itself: a read-only result
 * holder, a mutable settings record, formatted list items, layer entries that can be copied, and a
 * running point collector. BlockItem groups HistoryEntry layers and can be cloned or overwritten
 * from another BlockItem. LayerStats receives points one at a time through AddPoint. It counts
 * every point, tracks peak absolute values for some of them, and keeps all key points plus a
 * strided sample of the rest. Once the kept list grows past its limit, it calls Compact.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace GarbeRia
{
    public partial class MainForm : Form
    {
        private sealed partial class AnalysisResult6
        {
            /// <summary>
            /// Every field is readonly, so these initial values can only be replaced in a
            /// constructor. The lists below stay mutable through their references.
            /// </summary>
            private readonly string name = string.Empty;
            private readonly double amplitude = 1.0;
            private readonly double acceleration = 1.0;
            private readonly double magnitude = 3.5;
            private readonly double attenuation = 0.95;
            private readonly List<double> depths = new List<double>();
            private readonly List<double> spectrum = new List<double>();
            private readonly string comment = string.Empty;
            private readonly List<double> layers = new List<double>();
            private readonly List<double> accelerations = new List<double>();
            private readonly List<double> displacements = new List<double>();
            private readonly List<double> dampingRatios = new List<double>();
        }

        /// <summary>
        /// A mutable bag of settings in which every property reads and writes its own backing
        /// field. The only derived value is Midpoint.
        /// </summary>
        private sealed class BlockRecord
        {
            private int sampleCount;
            private int iterations;
            private double minFrequency;
            private double maxFrequency;
            private double step;
            private double tolerance;
            private double amplitude;
            private double damping;
            private double stiffness;
            private bool enabled;
            private bool verbose;
            private bool reverse;
            private double offset;
            private double scale;
            private bool clipped;
            private double threshold;
            private double weight;
            private bool smoothed;
            private double gain;
            private double bias;
            private double lowerBound;
            private double upperBound;
            private double period;
            private string label = string.Empty;
            private string unit = string.Empty;

            public int SampleCount { get => sampleCount; set => sampleCount = value; }

            public int Iterations { get => iterations; set => iterations = value; }

            public string Label { get => label; set => label = value; }

            public double MinFrequency { get => minFrequency; set => minFrequency = value; }

            public double MaxFrequency { get => maxFrequency; set => maxFrequency = value; }

            /// <summary>
            /// Computed on each read and never stored. For example, MinFrequency 2 and MaxFrequency
            /// 10 give 6.
            /// </summary>
            public double Midpoint => 0.5 * (MinFrequency + MaxFrequency);

            public double Step { get => step; set => step = value; }

            public double Tolerance { get => tolerance; set => tolerance = value; }

            public double Amplitude { get => amplitude; set => amplitude = value; }

            public double Damping { get => damping; set => damping = value; }

            public double Stiffness { get => stiffness; set => stiffness = value; }

            public bool Enabled { get => enabled; set => enabled = value; }

            public bool Verbose { get => verbose; set => verbose = value; }

            public bool Reverse { get => reverse; set => reverse = value; }

            public double Offset { get => offset; set => offset = value; }

            public double Scale { get => scale; set => scale = value; }

            public bool Clipped { get => clipped; set => clipped = value; }

            public double Threshold { get => threshold; set => threshold = value; }

            public double Weight { get => weight; set => weight = value; }

            public bool Smoothed { get => smoothed; set => smoothed = value; }

            public double Gain { get => gain; set => gain = value; }

            public double Bias { get => bias; set => bias = value; }

            public double LowerBound { get => lowerBound; set => lowerBound = value; }

            public double UpperBound { get => upperBound; set => upperBound = value; }

            public double Period { get => period; set => period = value; }

            public string Unit { get => unit; set => unit = value; }
        }

        private sealed class ProfileItem
        {
            private int index;
            private double value;

            public int Index { get => index; set => index = value; }

            public double Value { get => this.value; set => this.value = value; }

            /// <summary>
            /// Builds the text from resource strings placed around Index and the formatted Value.
            /// Value's format string and provider both come from calls, so changing them changes
            /// every listed item.
            /// </summary>
            public override string ToString()
            {
                return $"{Resources.Messages.BpW()}{Index}{Resources.Messages.BoY()}{Value.ToString(Resources.Messages.Cw(), MainForm.b())}{Resources.Messages.BCP()}";
            }
        }

        private sealed class LayerRecord
        {
            private int index;
            private int count;
            private double depth;
            private double thickness;
            private double density;

            public int Index { get => index; set => index = value; }

            public int Count { get => count; set => count = value; }

            public double Depth { get => depth; set => depth = value; }

            public double Thickness { get => thickness; set => thickness = value; }

            public double Density { get => density; set => density = value; }

            /// <summary>
            /// Shows Count rather than Index. Depth, Thickness and Density all use the same format
            /// string and provider.
            /// </summary>
            public override string ToString()
            {
                return $"{Resources.Messages.BpW()}{Count}{Resources.Messages.bDF()}{Depth.ToString(Resources.Messages.es(), MainForm.b())}{Resources.Messages.BGg()}{Thickness.ToString(Resources.Messages.es(), MainForm.b())}{Resources.Messages.bDf()}{Density.ToString(Resources.Messages.es(), MainForm.b())}{Resources.Messages.BCP()}";
            }
        }

        private sealed class HistoryEntry
        {
            private int layerNumber;
            private int pointCount;
            private double depth;
            private double thickness;
            private int materialCode;
            private double velocity;
            private double density;
            private double damping;

            public int LayerNumber { get => layerNumber; set => layerNumber = value; }

            public int PointCount { get => pointCount; set => pointCount = value; }

            public double Depth { get => depth; set => depth = value; }

            public double Thickness { get => thickness; set => thickness = value; }

            public int MaterialCode { get => materialCode; set => materialCode = value; }

            public double Velocity { get => velocity; set => velocity = value; }

            public double Density { get => density; set => density = value; }

            public double Damping { get => damping; set => damping = value; }

            /// <summary>
            /// Every property is a value type, so the copy shares no state with the original.
            /// </summary>
            public HistoryEntry Clone()
            {
                HistoryEntry copy = new HistoryEntry();
                copy.LayerNumber = LayerNumber;
                copy.PointCount = PointCount;
                copy.Depth = Depth;
                copy.Thickness = Thickness;
                copy.MaterialCode = MaterialCode;
                copy.Velocity = Velocity;
                copy.Density = Density;
                copy.Damping = Damping;
                return copy;
            }
        }

        private sealed class BlockItem
        {
            private double top;
            private double bottom;
            private int rank;
            private double scale;
            private double ratio;
            private double floor;
            private double limit;
            private int mode;
            private int spacing = 1;
            /// <summary>
            /// Starts as an empty list rather than null, so HasLayers and CopyFrom work on a fresh
            /// item without extra setup.
            /// </summary>
            private List<HistoryEntry> layers = new List<HistoryEntry>();
            /// <summary>
            /// NaN marks a bound that has not been set yet. Any comparison with NaN is false, so
            /// callers must test with double.IsNaN.
            /// </summary>
            private double minValue = double.NaN;
            private double maxValue = double.NaN;

            public double Top { get => top; set => top = value; }

            public double Bottom { get => bottom; set => bottom = value; }

            public int Rank { get => rank; set => rank = value; }

            public double Scale { get => scale; set => scale = value; }

            public double Ratio { get => ratio; set => ratio = value; }

            public double Floor { get => floor; set => floor = value; }

            public double Limit { get => limit; set => limit = value; }

            public int Mode { get => mode; set => mode = value; }

            public int Spacing { get => spacing; set => spacing = value; }

            public List<HistoryEntry> Layers { get => layers; set => layers = value; }

            public double MinValue { get => minValue; set => minValue = value; }

            public double MaxValue { get => maxValue; set => maxValue = value; }

            public bool HasLayers => Layers.Count > 0;

            /// <summary>
            /// Takes the larger magnitude of the two limits. For example, Floor -3 and Limit 2 give
            /// 3.
            /// </summary>
            public double MaxAbsExtent => Math.Max(Math.Abs(Floor), Math.Abs(Limit));

            /// <summary>
            /// The new list is separate, so adding or removing layers on the copy leaves the
            /// original list alone. However, both lists hold the same HistoryEntry objects, so
            /// editing an entry shows through both; use HistoryEntry.Clone for independent entries.
            /// </summary>
            public BlockItem Clone()
            {
                BlockItem copy = new BlockItem();
                copy.Top = Top;
                copy.Bottom = Bottom;
                copy.Rank = Rank;
                copy.Scale = Scale;
                copy.Ratio = Ratio;
                copy.Floor = Floor;
                copy.Limit = Limit;
                copy.Mode = Mode;
                copy.Spacing = Spacing;
                copy.Layers = new List<HistoryEntry>(Layers);
                copy.MinValue = MinValue;
                copy.MaxValue = MaxValue;
                return copy;
            }

            /// <summary>
            /// Overwrites this item in place. The existing Layers list instance is kept, so other
            /// code that holds a reference to it sees the new contents. As in Clone, the entries
            /// themselves are shared with other, not copied.
            /// </summary>
            public void CopyFrom(BlockItem other)
            {
                Top = other.Top;
                Bottom = other.Bottom;
                Rank = other.Rank;
                Scale = other.Scale;
                Ratio = other.Ratio;
                Floor = other.Floor;
                Limit = other.Limit;
                Mode = other.Mode;
                Spacing = other.Spacing;
                MinValue = other.MinValue;
                MaxValue = other.MaxValue;
                // Clearing before AddRange replaces the old layers instead of appending to them.
                Layers.Clear();
                Layers.AddRange(other.Layers);
            }
        }

        private sealed partial class LayerStats
        {
            private int GrowthLimit;
            private long seenCount;
            private readonly List<ListRecord> points;
            private long totalCount;
            private long skippedCount;
            private long measuredCount;
            private double maxAbsX;
            private double maxAbsY;
            private double maxAbsZ;
            private int maxCode;
            private int Version2;
            /// <summary>
            /// The sampling stride that AddPoint uses for non-key points, exposed as Stride. At its
            /// initial value of 1, every non-key point is kept.
            /// </summary>
            private int Reserve = 1;

            /// <summary>
            /// The threshold never drops below 256. The initial list capacity is capped at 4096.
            /// For example, capacity 100 gives GrowthLimit 256 with an initial capacity of 256.
            /// Capacity 10000 gives GrowthLimit 10000 but an initial capacity of 4096, and the list
            /// grows beyond that as points arrive.
            /// </summary>
            public LayerStats(int capacity)
            {
                GrowthLimit = Math.Max(256, capacity);
                points = new List<ListRecord>(Math.Min(GrowthLimit, 4096));
            }

            public List<ListRecord> Points => points;

            public long TotalCount { get => totalCount; private set => totalCount = value; }

            public long SkippedCount { get => skippedCount; private set => skippedCount = value; }

            public int Stride => Reserve;

            public long MeasuredCount { get => measuredCount; private set => measuredCount = value; }

            public double MaxAbsX { get => maxAbsX; private set => maxAbsX = value; }

            public double MaxAbsY { get => maxAbsY; private set => maxAbsY = value; }

            public double MaxAbsZ { get => maxAbsZ; private set => maxAbsZ = value; }

            public int MaxCode { get => maxCode; private set => maxCode = value; }

            /// <summary>
            /// The point is passed by read-only reference. TotalCount rises for every call,
            /// including points that are later skipped.
            /// </summary>
            public void AddPoint(in ListRecord point)
            {
                TotalCount++;
                // MeasuredCount and the peak values change only for points whose IsComplete is
                // false. The peaks start at 0 and use absolute values, so they only ever rise. A
                // NaN value fails the greater-than test and is ignored.
                if (!point.IsComplete)
                {
                    MeasuredCount++;
                    double absX = Math.Abs(point.DisplacementTop);
                    if (absX > MaxAbsX)
                    {
                        MaxAbsX = absX;
                    }
                    double absY = Math.Abs(point.Settlement);
                    if (absY > MaxAbsY)
                    {
                        MaxAbsY = absY;
                    }
                    double absZ = Math.Abs(point.BearingTop);
                    if (absZ > MaxAbsZ)
                    {
                        MaxAbsZ = absZ;
                    }
                    // MaxCode also starts at 0, so a negative Total is never recorded.
                    if (point.Total > MaxCode)
                    {
                        MaxCode = point.Total;
                    }
                }
                // Key points are always kept, and they do not advance seenCount. The sampling
                // pattern for ordinary points is therefore unaffected by how many key points
                // arrive between them.
                if (IsKeyPoint(in point))
                {
                    Points.Add(point);
                }
                else
                {
                    // The post-increment means the first ordinary point has seen equal to 0, which
                    // is always kept. For example, with a stride of 3, points numbered 0 and 3 are
                    // kept, and 1, 2, 4 and 5 are skipped.
                    long seen = seenCount++;
                    if (seen % Reserve != 0L)
                    {
                        SkippedCount++;
                        // Returning here skips the size check below. A skipped point never adds to
                        // the list, so no compaction can be needed.
                        return;
                    }
                    Points.Add(point);
                }
                // The check runs only after an add. Compact is called as soon as the count first
                // exceeds GrowthLimit, for example when the 257th point is kept under a limit of
                // 256.
                if (Points.Count > GrowthLimit)
                {
                    Compact();
                }
            }

            /// <summary>
            /// A point counts as key if it carries a warning or has a non-empty title. A null or
            /// empty Title with no warning makes it an ordinary point that can be skipped.
            /// </summary>
            private static bool IsKeyPoint(in ListRecord point)
            {
                return point.HasWarning || !string.IsNullOrEmpty(point.Title);
            }
        }
    }
}
