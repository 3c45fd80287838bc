/*
 * Builds the list of validation cases that RunValidation runs. Each Catalog carries descriptive
 * text, an optional Loader and Transaction items. The Loader takes a data folder and returns
 * computed values keyed by name. The items hold a reference value and a tolerance under the same
 * keys. Three cases compute values: an equivalent-linear and site-response check at fixed inputs,
 * a band-count and midpoint-value check on a piecewise velocity profile, and an
 * acceleration-record check read from a two-column file. The other four cases carry metadata only.
 * Shared static tables feed both the loaders and the expected items, so every key a loader writes
 * must match an item code exactly.
 */
using Resources = GarbeRia.Resources;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace Dialogs {
    /// <summary>Referans değerlerle otomatik karşılaştırma vakaları.</summary>
    internal static class ValidationCases {
        public const string BenchmarkLayer15DataPath = "ValidationData/DEEPSOIL_Benchmark2_Layer15_Eq49_Golden_Alpha12.txt";
        public const string MixedProfileDataPath = "ValidationData/DEEPSOIL_MixedProfile_VsInterpolation_Alpha10.txt";
        public const string FtaBenchmarkDataPath = "ValidationData/TZDRSN6_H1_FTA_Benchmark.txt";
        public const string ReportSourceNote = "GarbeRia/MainForm.cs · WriteBuiltInValidationReport (SeismoSignal referansı)";
        /// <summary>
        /// The mixed-profile loader repeats these reference inputs as literals. Modulus and stress
        /// are passed in as they are, and ReferenceDepth is the baseline the site response is
        /// differenced against. The two strains are 100 times the loader's gmax and strain, so they
        /// are in percent (1.22765826e-3 × 100 = 0.122765826).
        /// </summary>
        public const double ReferenceModulus = 114226.051144587;
        public const double ReferenceStress = 140.230555556;
        public const double ReferenceStrainA = 0.122765826;
        public const double ReferenceStrainB = 0.215484841266;
        public const double ReferenceDepth = 59.652302934957;

        /// <summary>
        /// The invariant culture keeps parsed columns, numbered keys and formatted labels
        /// independent of the machine locale, so the decimal separator is always '.'.
        /// </summary>
        private static readonly CultureInfo Culture = CultureInfo.InvariantCulture;

        /// <summary>
        /// A fresh list is built on each call, and its order is the order in which RunValidation
        /// processes and reports the cases. Only the first three entries get a Loader and items;
        /// the four pending ones are metadata only.
        /// </summary>
        public static List<Catalog> BuildCases() => new() {
            BuildMixedProfileCase(), BuildLayerBandsCase(), BuildBenchmarkCase(),
            CreatePendingCase(Resources.Messages.s(), Resources.Messages.T(), Resources.Messages.t(), Resources.Messages.U(), Resources.Messages.u(), Resources.Messages.V()),
            CreatePendingCase(Resources.Messages.v(), Resources.Messages.W(), Resources.Messages.w(), Resources.Messages.X(), Resources.Messages.x(), Resources.Messages.Y()),
            CreatePendingCase(Resources.Messages.y(), Resources.Messages.Z(), Resources.Messages.z(), Resources.Messages.U(), Resources.Messages.aA(), Resources.Messages.aa()),
            CreatePendingCase(Resources.Messages.aB(), Resources.Messages.ab(), Resources.Messages.aC(), Resources.Messages.U(), Resources.Messages.ac(), Resources.Messages.aD())
        };

        /// <summary>
        /// These are depth–velocity breakpoints. Seven points give six linear segments in
        /// BuildProfileLayers, e.g. 0–5 running from 180 to 220, and 25–30 held at 300.
        /// </summary>
        private static readonly (double, double)[] VelocityProfile = {
            (0, 180), (5, 220), (10, 235), (15, 255), (20, 268), (25, 300), (30, 300)
        };

        /// <summary>
        /// The five shape values and three degradation values are passed positionally to the
        /// SegmentMath calls by index, so reordering either array changes every result.
        /// </summary>
        private static readonly double[] ShapeParameters = { -4.03, 1.57, 1.0, 1.0, 0.1 };
        private static readonly double[] DegradationParameters = { 0.685, 0.4, 11.5 };

        /// <summary>
        /// Each tuple holds a name suffix, a strain in percent and the expected clamped response.
        /// The same tuple drives both the loader's keys and the expected items, which keeps them in
        /// step.
        /// </summary>
        private static readonly (string, double, double)[] StrainCases =
        {
            (Resources.Messages.BU(), 0.210231812617, 55.483653689755),
            (Resources.Messages.Bu(), 0.205343603632, 52.052068760237),
            (Resources.Messages.BV(), 0.201618802076, 49.6489352361),
            (Resources.Messages.Bv(), 0.193549791230, 44.911153384052)
        };

        /// <summary>
        /// Only descriptive fields are set here; no Loader and no Items are assigned.
        /// </summary>
        private static Catalog CreatePendingCase(
            string title, string author, string region, string category, string version, string source)
        {
            var item = new Catalog { Title = title, Author = author, Region = region, Category = category, Version = version, Source = source };
            return item;
        }

        /// <summary>
        /// There is one expected midpoint value per sublayer, 29 in all, matching the expected
        /// total count. The first entry fits the first segment: 180 + 40 × (5/12)/5 = 183.333333,
        /// the value at the centre of a 5/6 m slice. Likewise 221.25 = 220 + 15 × (5/12)/5 on the
        /// 5–10 segment.
        /// </summary>
        private static readonly double[] ExpectedLayerValues =
        {
            183.333333, 190.0, 196.666667, 203.333333, 210.0, 216.666667,
            221.25, 223.75, 226.25, 228.75, 231.25, 233.75,
            237.222222, 241.666667, 246.111111, 250.555556, 255.0, 257.888889,
            260.777778, 263.666667, 266.555556, 272.0, 280.0, 288.0, 296.0, 300.0, 300.0, 300.0, 300.0
        };

        private static Catalog BuildMixedProfileCase()
        {
            var item = new Catalog
            {
                Title = Resources.Messages.ad(), Author = Resources.Messages.aE(),
                Region = Resources.Messages.ae(), Category = Resources.Messages.U(),
                Subtitle = Resources.Messages.aF(), Description = Resources.Messages.af(), Status = Resources.Messages.aG(),
                Loader = folder =>
            {
                // gmax and strain are the reference strains in fractional form, i.e. percent ÷
                // 100.
                double gmax = 1.22765826e-3, strain = 2.15484841266e-3;
                double[] shape = ShapeParameters, degradation = DegradationParameters;

                var results = new Dictionary<string, double>();
                // Only the second tuple element is kept, and it is checked against 0.242351285236.
                double ratio = SegmentMath.SolveEquivalentLinear(strain, 114226.051144587, 140.230555556,
                    gmax, shape[0], shape[1], shape[2], shape[3], shape[4]).Item2;
                results[Resources.Messages.ag()] = ratio;
                // The ratio is clamped to [0, 1] before degradation, so a solver result outside
                // that range is capped rather than passed through.
                results[Resources.Messages.aJ()] = SegmentMath.ApplyDegradation(Math.Clamp(ratio, 0.0, 1.0), degradation[0], degradation[1], degradation[2]);
                // The baseline response is taken at a tiny negative offset. The next line turns it
                // into a one-sided difference quotient, (Item6 − ReferenceDepth) / −1e-9, and then
                // divides that by the modulus.
                var baseline = SegmentMath.ComputeSiteResponse(59.652302934957, -1e-9, strain,
                    114226.051144587, 140.230555556, gmax, shape[0], shape[1], shape[2], shape[3], shape[4],
                    degradation[0], degradation[1], degradation[2]);
                results[Resources.Messages.aK()] = (baseline.Item6 - 59.652302934957) / -1e-9 / 114226.051144587;
                foreach (var (name, percent, _) in StrainCases) {
                    // The offset is the target strain minus the base strain. For example,
                    // 0.210231812617/100 − 0.00215484841266 ≈ −5.253e-5, and all four cases
                    // therefore probe strains slightly below the base.
                    double offset = percent / 100.0 - strain;
                    var response = SegmentMath.ComputeSiteResponse(59.652302934957, offset, strain,
                        114226.051144587, 140.230555556, gmax, shape[0], shape[1], shape[2], shape[3],
                        shape[4], degradation[0], degradation[1], degradation[2]);
                    // The response is clamped to ±140.230555556, the reference stress. Its key is
                    // the same prefix call plus the case name, matching the item codes built
                    // below.
                    results[Resources.Messages.am() + name] = Math.Clamp(response.Item6, -140.230555556, 140.230555556);
                }
                return results;
            }
            };
            // The item codes reuse the loader keys. A tolerance of 0.1 is compared by BuildResult
            // against the percent deviation from the reference.
            item.Items.Add(new Transaction(Resources.Messages.ag(), Resources.Messages.aH(), Resources.Messages.aH(), Resources.Messages.ah(), 0.242351285236, 0.1,
                Resources.Messages.aI(), Resources.Messages.ai(), Resources.Messages.ai()));
            item.Items.Add(new Transaction(Resources.Messages.aJ(), Resources.Messages.aj(), Resources.Messages.aj(), Resources.Messages.ah(), 0.668558526525, 0.1,
                Resources.Messages.aI(), Resources.Messages.ai(), Resources.Messages.ai()));
            item.Items.Add(new Transaction(Resources.Messages.aK(), Resources.Messages.ak(), Resources.Messages.aL(), Resources.Messages.ah(), 0.748883793603, 0.1,
                Resources.Messages.aI(), Resources.Messages.al(), Resources.Messages.aM()));
            // The label text embeds the percent formatted with the invariant culture, so it reads
            // the same on any locale.
            foreach (var (name, percent, expected) in StrainCases) {
                item.Items.Add(new Transaction(Resources.Messages.am() + name, Resources.Messages.aN() + name + Resources.Messages.an() + percent.ToString(Resources.Messages.aO(), Culture) + Resources.Messages.ao(),
                    Resources.Messages.aN() + name + Resources.Messages.an() + percent.ToString(Resources.Messages.aO(), Culture) + Resources.Messages.ao(), Resources.Messages.aP(), expected, 0.1, Resources.Messages.aI(), Resources.Messages.ap(), Resources.Messages.aQ()));
            }
            return item;
        }

        /// <summary>
        /// Consecutive breakpoints become segments, so n points give n − 1 segments, and fewer than
        /// two points give an empty list.
        /// </summary>
        public static List<Segment> BuildProfileLayers()
        {
            var layers = new List<Segment>();
            for (int i = 0; i + 1 < VelocityProfile.Length; i++) {
                layers.Add(new Segment {
                    Start = VelocityProfile[i].Item1, End = VelocityProfile[i + 1].Item1,
                    StartValue = VelocityProfile[i].Item2, EndValue = VelocityProfile[i + 1].Item2
                });
            }
            return layers;
        }

        private static Catalog BuildLayerBandsCase()
        {
            var item = new Catalog
            {
                Title = Resources.Messages.aq(), Author = Resources.Messages.aR(),
                Region = Resources.Messages.ar(), Category = Resources.Messages.U(),
                Subtitle = Resources.Messages.aS(), Description = Resources.Messages.@as(), Status = Resources.Messages.aT(),
                Loader = folder =>
            {
                var layers = BuildProfileLayers();
                // The segments are subdivided at band boundaries 0, 10, 20 and 30, with 50.0 as
                // the third argument. Each sublayer is read as (top, bottom) through Item1 and
                // Item2.
                var sublayers = SegmentMath.SubdivideAll(new List<double> { 0, 10, 20, 30 }, layers, 50.0);
                // The band counts use 1e-9 of slack, so a boundary computed as 9.9999999999 or
                // 10.0000000001 still falls in the intended band. The expected counts are 12, 9
                // and 8, total 29, all with zero tolerance, so only an exact count passes.
                var results = new Dictionary<string, double>
                {
                    [Resources.Messages.at()] = sublayers.Count(s => s.Item2 <= 10.000000001),
                    [Resources.Messages.av()] = sublayers.Count(s => s.Item1 >= 9.999999999 && s.Item2 <= 20.000000001),
                    [Resources.Messages.aw()] = sublayers.Count(s => s.Item1 >= 19.999999999),
                    [Resources.Messages.ax()] = sublayers.Count
                };
                // There is one value per sublayer, in sublayer order. Keys are numbered from 1 so
                // that key n lines up with ExpectedLayerValues[n − 1].
                List<double> values = sublayers.Select(s => SegmentMath.MidpointValue(layers, s.Item1, s.Item2)).ToList();
                for (int i = 0; i < values.Count; i++) {
                    results[Resources.Messages.aZ() + (i + 1).ToString(Culture)] = values[i];
                }
                // The pairs passed in are (thickness, value), where thickness is bottom minus top
                // of each sublayer.
                results[Resources.Messages.BD()] = SegmentMath.EquivalentStiffness(sublayers.Select((s, i) => (s.Item2 - s.Item1, values[i])));
                return results;
            }
            };
            item.Items.Add(new Transaction(Resources.Messages.at(), Resources.Messages.aU(), Resources.Messages.aU(), Resources.Messages.au(), 12.000, 0.0,
                Resources.Messages.aV(), Resources.Messages.ai(), Resources.Messages.ai()));
            item.Items.Add(new Transaction(Resources.Messages.av(), Resources.Messages.aW(), Resources.Messages.aW(), Resources.Messages.au(), 9.000, 0.0,
                Resources.Messages.aV(), Resources.Messages.ai(), Resources.Messages.ai()));
            item.Items.Add(new Transaction(Resources.Messages.aw(), Resources.Messages.aX(), Resources.Messages.aX(), Resources.Messages.au(), 8.000, 0.0,
                Resources.Messages.aV(), Resources.Messages.ai(), Resources.Messages.ai()));
            item.Items.Add(new Transaction(Resources.Messages.ax(), Resources.Messages.aY(), Resources.Messages.ay(), Resources.Messages.au(), 29.000, 0.0,
                Resources.Messages.aV(), Resources.Messages.ai(), Resources.Messages.ai()));
            for (int i = 0; i < ExpectedLayerValues.Length; i++) {
                // Only entry 17 (index 16, expected 255.0) gets its own pair of note strings;
                // every other entry uses the default pair.
                bool flagged = i == 16;
                item.Items.Add(new Transaction(Resources.Messages.aZ() + (i + 1).ToString(Culture), Resources.Messages.az() + (i + 1) + Resources.Messages.BA(), Resources.Messages.Ba() + (i + 1) + Resources.Messages.BB(), Resources.Messages.Bb(), ExpectedLayerValues[i], 0.001,
                    Resources.Messages.aV(),
                    flagged ? Resources.Messages.BC() : Resources.Messages.ai(),
                    flagged ? Resources.Messages.Bc() : Resources.Messages.ai()));
            }
            // The tolerance of 0.05 is a percent, so the computed value must lie within about
            // ±0.001 of 2.068.
            item.Items.Add(new Transaction(Resources.Messages.BD(), Resources.Messages.Bd(), Resources.Messages.BE(), Resources.Messages.Be(), 2.068, 0.05, Resources.Messages.aV(), Resources.Messages.BF(), Resources.Messages.Bf()));
            return item;
        }

        private static Catalog BuildBenchmarkCase()
        {
            var item = new Catalog
            {
                Title = Resources.Messages.BG(), Author = Resources.Messages.Bg(),
                Region = Resources.Messages.BH(), Category = Resources.Messages.Bh(),
                Subtitle = Resources.Messages.BI(), Description = Resources.Messages.Bi(), Status = Resources.Messages.BJ(),
                Loader = folder =>
            {
                // The file name is joined to the folder passed by the runner. A missing or
                // unreadable file throws, and the runner then records an error on every item of
                // this case.
                var (time, acceleration) = ReadColumnsFromFile(Path.Combine(folder, Resources.Messages.bAt()));
                // The median positive spacing of the time column serves as the time step for the
                // spectrum.
                double step = ResponseSpectra.MedianPositiveStep(time);
                var (velocity, displacement) = ResponseSpectra.IntegrateTwice(time, acceleration);
                // Max throws InvalidOperationException if the file yielded no rows; the runner
                // catches it like any other loader exception.
                double peakAcceleration = acceleration.Max(Math.Abs);
                double peakVelocity = velocity.Max(Math.Abs);
                double peakDisplacement = displacement.Max(Math.Abs);
                // Only Item1 and Item4 of the summary are reported.
                var summary = ResponseSpectra.ComputeDisplacementSummary(acceleration, 2.0);
                List<double> periods = ResponseSpectra.BuildPeriodGrid();
                List<double> spectrum = ResponseSpectra.ComputeResponseSpectrum(acceleration, step, periods, 5.0);
                // Peak acceleration is divided by the same 9.807 the reader multiplied by, while
                // peak velocity and peak displacement are scaled by 100.
                return new Dictionary<string, double>
                {
                    [Resources.Messages.Bj()] = peakAcceleration / 9.807,
                    [Resources.Messages.BL()] = peakVelocity * 100.0,
                    [Resources.Messages.BM()] = peakDisplacement * 100.0,
                    [Resources.Messages.BN()] = ResponseSpectra.CumulativeAreaPeak(time, acceleration),
                    [Resources.Messages.Bn()] = ResponseSpectra.NormalizedPathLength(time, velocity, peakVelocity),
                    [Resources.Messages.Bo()] = summary.Item4,
                    [Resources.Messages.BS()] = summary.Item1,
                    [Resources.Messages.Bq()] = ResponseSpectra.GeometricMeanOverRange(periods, spectrum, 0.02, 2.47, 0.05)
                };
            }
            };
            // Tolerances are percents of the reference. The two null tolerances (on 10.6828 and
            // 7.00339) make those items Info rather than pass/fail.
            item.Items.Add(new Transaction(Resources.Messages.Bj(), Resources.Messages.Bj(), Resources.Messages.Bj(), Resources.Messages.BK(), 0.48801, 0.01, Resources.Messages.Bk(), Resources.Messages.ai(), Resources.Messages.ai()));
            item.Items.Add(new Transaction(Resources.Messages.BL(), Resources.Messages.BL(), Resources.Messages.BL(), Resources.Messages.Bl(), 54.71969, 0.5, Resources.Messages.Bk(), Resources.Messages.ai(), Resources.Messages.ai()));
            item.Items.Add(new Transaction(Resources.Messages.BM(), Resources.Messages.BM(), Resources.Messages.BM(), Resources.Messages.Bm(), 16.55115, 0.5, Resources.Messages.Bk(), Resources.Messages.ai(), Resources.Messages.ai()));
            item.Items.Add(new Transaction(Resources.Messages.BN(), Resources.Messages.BN(), Resources.Messages.BN(), Resources.Messages.Bl(), 70.95252, 0.5, Resources.Messages.Bk(), Resources.Messages.ai(), Resources.Messages.ai()));
            item.Items.Add(new Transaction(Resources.Messages.Bn(), Resources.Messages.BO(), Resources.Messages.BO(), Resources.Messages.ah(), 53.91422, 0.5, Resources.Messages.Bk(), Resources.Messages.ai(), Resources.Messages.ai()));
            item.Items.Add(new Transaction(Resources.Messages.Bo(), Resources.Messages.BP(), Resources.Messages.BP(), Resources.Messages.ah(), 10.6828, null, Resources.Messages.Bk(), Resources.Messages.Bp(), Resources.Messages.BQ()));
            item.Items.Add(new Transaction(Resources.Messages.Bq(), Resources.Messages.BR(), Resources.Messages.Br(), Resources.Messages.BK(), 0.49158, 1.0, Resources.Messages.Bk(), Resources.Messages.ai(), Resources.Messages.ai()));
            item.Items.Add(new Transaction(Resources.Messages.BS(), Resources.Messages.Bs(), Resources.Messages.Bs(), Resources.Messages.ah(), 7.00339, null, Resources.Messages.Bk(), Resources.Messages.BT(),
                Resources.Messages.Bt()));
            return item;
        }

        /// <summary>
        /// Rows may be separated by spaces, tabs or semicolons. Only the first two numbers are kept
        /// and further columns are ignored. Rows whose first two tokens don't parse, such as
        /// headers or blank lines, are skipped, so the two lists always stay parallel and equal in
        /// length.
        /// </summary>
        public static (List<double>, List<double>) ReadColumnsFromFile(string path)
        {
            var times = new List<double>();
            var accelerations = new List<double>();
            foreach (string line in File.ReadLines(path)) {
                var parts = line.Split(new[] { ' ', '\t', ';' }, StringSplitOptions.RemoveEmptyEntries);
                if (parts.Length >= 2
                    && double.TryParse(parts[0], NumberStyles.Float, Culture, out double time)
                    && double.TryParse(parts[1], NumberStyles.Float, Culture, out double accelerationG)) {
                    times.Add(time);
                    // The second column is multiplied by 9.807 as it is read; the benchmark loader
                    // divides the peak by the same factor.
                    accelerations.Add(accelerationG * 9.807);
                }
            }
            return (times, accelerations);
        }
    }
}
