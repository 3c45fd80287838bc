/*
 * Holds helper types nested in the main form. LayerStats thins its Points list in place and then
 * grows one of two sizing counters, depending on how much was removed. The other classes mostly
 * store values and keep no rules between fields. Several of them start floating values at NaN
 * instead of zero, so a reader can tell an unset value from a real zero. Compact works only on the
 * state of its own instance: Points, SkippedCount, Reserve, GrowthLimit and Version.
 */
using System;
using System.Text.Json;
using System.IO.Compression;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using QuadeLin.Cizim;

namespace GarbeRia
{
    public partial class MainForm : Form
    {
        private sealed partial class LayerStats
        {
            /// <summary>
            /// Keeps every key point and half of the other points, in their original order. It then
            /// doubles Reserve when at least a quarter of the list was removed; otherwise it
            /// doubles GrowthLimit and raises Version.
            /// </summary>
            private void Compact()
            {
                // The length is read once before the loop, because the later RemoveRange and the
                // quarter test both need the size before compaction.
                int count = Points.Count;
                int writeIndex = 0;
                int droppedCandidates = 0;
                // writeIndex never passes i, so writing back into Points only overwrites slots
                // already read, and kept points keep their relative order.
                for (int i = 0; i < count; i++)
                {
                    ListRecord point = Points[i];
                    if (IsKeyPoint(in point))
                    {
                        Points[writeIndex++] = point;
                    }
                    else if ((droppedCandidates++ & 1) == 0)
                    {
                        // The post-incremented counter alternates among non-key points only:
                        // values 0, 2, 4 keep a point and 1, 3 skip it. Of five non-key points,
                        // the first, third and fifth stay, whatever key points lie between them.
                        Points[writeIndex++] = point;
                    }
                    else
                    {
                        // SkippedCount grows by one per discarded point and is never reset here,
                        // so it totals drops across all calls.
                        SkippedCount = SkippedCount + 1L;
                    }
                }
                // Slots past writeIndex hold stale copies and are cut off. With 8 points of which
                // 2 are key, 3 of the 6 others are kept, writeIndex ends at 5 and 3 entries are
                // removed.
                Points.RemoveRange(writeIndex, count - writeIndex);
                // In that example 3 removed is at least 8 / 4 = 2, so Reserve doubles. Integer
                // division rounds down, and with an empty list 0 >= 0 holds, so Reserve doubles
                // even when nothing was there.
                if (count - writeIndex >= count / 4)
                {
                    // The early return means GrowthLimit and Version stay unchanged on this
                    // branch.
                    Reserve *= 2;
                    return;
                }
                // Reached only when fewer than a quarter of the points were dropped, for example 1
                // of 8. Only this branch moves Version.
                GrowthLimit *= 2;
                Version = Version + 1;
            }

            /// <summary>
            /// The setter is private, so only code inside LayerStats can move the value stored in
            /// Version2.
            /// </summary>
            public int Version
            {
                get { return Version2; }
                private set { Version2 = value; }
            }

            /// <summary>
            /// Gives read-only access to GrowthLimit, which only Compact changes in the code shown.
            /// </summary>
            public int GrowthLimit2
            {
                get { return GrowthLimit; }
            }
        }

        /// <summary>
        /// Holds the computed values for one layer. The properties are independent and are not
        /// checked against each other.
        /// </summary>
        private sealed class LayerResult
        {
            public double Thickness { get; set; }
            public double Depth { get; set; }
            /// <summary>
            /// Starts with a new BlockItem, so a new result never has a null Profile unless someone
            /// sets it to null.
            /// </summary>
            public BlockItem Profile { get; set; } = new BlockItem();
            public Evaluation Material { get; set; }
            public bool IsSaturated { get; set; }
            public int LayerIndex { get; set; }
            /// <summary>
            /// Density starts at NaN, so a layer whose density was never set is not mistaken for
            /// zero; Velocity and Damping start at 0.
            /// </summary>
            public double Density { get; set; } = double.NaN;
            public double Velocity { get; set; }
            public double Damping { get; set; }
        }

        /// <summary>
        /// Holds the data for one channel. The three lists are created once and exposed without
        /// setters, so callers can fill or clear them but cannot replace them.
        /// </summary>
        private sealed class Series
        {
            public int Channel { get; set; }
            public List<double> FirstArrivals { get; } = new List<double>();
            public List<double> Offsets { get; } = new List<double>();
            public List<double> Times { get; } = new List<double>();
        }

        /// <summary>
        /// Holds acquisition settings as plain values, with no checks on counts, spacing or time
        /// order.
        /// </summary>
        private sealed class Check
        {
            public int ShotCount { get; set; }
            public double Offset { get; set; }
            public int GeophoneCount { get; set; }
            public double Spacing { get; set; }
            public double StartTime { get; set; }
            public double EndTime { get; set; }
            public double Interval { get; set; }
            public bool Enabled { get; set; }
        }

        private sealed partial class AnalysisProgress2
        {
            public double Amplitude { get; set; }
            public string Label { get; set; } = string.Empty;
            public int ShotIndex { get; set; }
            public int ReceiverIndex { get; set; }
            public int TraceCount { get; set; }
            public double FirstBreak { get; set; }
            public double MaxOffset { get; set; }
            /// <summary>
            /// The NaN defaults here mark values not yet computed. The integer and boolean members
            /// start at 0 and false instead.
            /// </summary>
            public double MinOffset { get; set; } = double.NaN;
            public int SampleCount { get; set; }
            public double StackFold { get; set; } = double.NaN;
            public double Gain { get; set; } = double.NaN;
            public double Threshold { get; set; } = double.NaN;
            public int Channel { get; set; }
            public double Weight { get; set; } = double.NaN;
            public double Frequency { get; set; } = double.NaN;
            public double Bandwidth { get; set; } = double.NaN;
            public double Damping { get; set; } = double.NaN;
            public int Polarity { get; set; }
            public double Energy { get; set; } = double.NaN;
            public bool IsValid { get; set; }
        }

        private sealed partial class AnalysisSummary
        {
            /// <summary>
            /// Each of these backing fields is read and written only through a matching
            /// pass-through property below, which adds no validation.
            /// </summary>
            private double Latitude2;
            private double Longitude2;
            private int Zone2;
            private int BoreholeCount2;
            private int Rows2;
            private int Columns2;
            private int PageCount2;
            private long StartTicks2;
            private long EndTicks2;
            private long ElapsedTicks2;
            private int Revision2;
            private int Priority2;
            private int Status2;
            private double Elevation2;
            private int Sequence2;
            private int Retries2;
            private int Flags2;
            private int Rank;
            private int Index2;
            private double Pressure2;
            private double ShearWaveVelocity;
            private double DensityValue;
            private int Category;
            private double DepthTop;
            private double DepthBottom;
            private double Permeability;
            private double Conductivity;
            private double BulkModulus;
            private double DampingRatio;
            private double ElasticLimit;
            private double Acidity;
            private double CohesionValue;
            private double Carbon;
            private double Nitrogen;
            private double PorePressure;
            private double ConfiningStress;
            private double Calcium;
            private int Grade;
            private double Magnesium;
            private double Sodium;
            private double Potassium;
            private double Chloride;
            private int Bin;
            private double Sand;
            private double OffsetDistance;
            private double Clay;
            private double Gravel;
            private double Amplitude;
            private double Carbonate;
            private int FilterOrder;
            private double Bulk;
            private double Dry;
            private double SampleInterval;
            private int Cycle;
            private double StackFold;
            private double GainFactor;
            private double Modulus;
            private double Ratio;
            private long Began;
            private long EndTicks3;
            private long CreatedTicks;
            private long ModifiedTicks;
            private long Deadline;
            private double Offset;
            private double RiseTime;
            private double Bias;

            /// <summary>
            /// Like the properties after it, this only forwards to its backing field. Null and
            /// empty values are stored as given.
            /// </summary>
            public string ProjectName
            {
                get { return ProjectName2; }
                set { ProjectName2 = value; }
            }

            public string SiteName
            {
                get { return SiteName2; }
                set { SiteName2 = value; }
            }

            public double Latitude
            {
                get { return Latitude2; }
                set { Latitude2 = value; }
            }

            public double Longitude
            {
                get { return Longitude2; }
                set { Longitude2 = value; }
            }

            public int Zone
            {
                get { return Zone2; }
                set { Zone2 = value; }
            }

            public int BoreholeCount
            {
                get { return BoreholeCount2; }
                set { BoreholeCount2 = value; }
            }

            public int Rows
            {
                get { return Rows2; }
                set { Rows2 = value; }
            }

            public int Columns
            {
                get { return Columns2; }
                set { Columns2 = value; }
            }

            public int PageCount
            {
                get { return PageCount2; }
                set { PageCount2 = value; }
            }

            public long StartTicks
            {
                get { return StartTicks2; }
                set { StartTicks2 = value; }
            }

            public long EndTicks
            {
                get { return EndTicks2; }
                set { EndTicks2 = value; }
            }

            public long ElapsedTicks
            {
                get { return ElapsedTicks2; }
                set { ElapsedTicks2 = value; }
            }

            public int Revision
            {
                get { return Revision2; }
                set { Revision2 = value; }
            }

            public int Priority
            {
                get { return Priority2; }
                set { Priority2 = value; }
            }

            public int Status
            {
                get { return Status2; }
                set { Status2 = value; }
            }

            public double Elevation
            {
                get { return Elevation2; }
                set { Elevation2 = value; }
            }

            public int Sequence
            {
                get { return Sequence2; }
                set { Sequence2 = value; }
            }

            public int Retries
            {
                get { return Retries2; }
                set { Retries2 = value; }
            }

            public int Flags
            {
                get { return Flags2; }
                set { Flags2 = value; }
            }

            /// <summary>
            /// Here the property has the numbered name and the field Rank does not, the reverse of
            /// the pattern used by the other properties.
            /// </summary>
            public int Rank2
            {
                get { return Rank; }
                set { Rank = value; }
            }

            public int Index
            {
                get { return Index2; }
                set { Index2 = value; }
            }

            public double Pressure
            {
                get { return Pressure2; }
                set { Pressure2 = value; }
            }

            public double Temperature
            {
                get { return ShearWaveVelocity; }
            }
        }
    }
}
