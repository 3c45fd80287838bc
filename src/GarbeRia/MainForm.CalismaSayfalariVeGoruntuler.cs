/*
 * Turns the form's analysis results into spreadsheet sheets and PNG images for export.
 * WriteResultSheets and WriteBoreholeSheets build row arrays from groupsByName, resultsByKey and
 * currentResult. They pass each sheet to SpreadsheetExporter.AddSheets together with a header
 * array whose order matches the rows, and ExportFlags decides which result sheets are written.
 * SaveImages walks the same data and saves PNG files into a folder, naming them from message
 * resources, layer numbers, station ids and sanitized group descriptions. Many images are two
 * charts rendered separately and placed side by side by JoinImages, and the static helpers supply
 * derived cells such as a first depth at a level or null for a missing value.
 */
using System.Drawing.Imaging;
using Dialogs;
using Estimating;

namespace GarbeRia;

public partial class MainForm : Form
{
    /// <summary>
    /// Writes up to three result sheets. IncludeLoads adds the block sheet and the station sheet,
    /// and IncludeFooters adds the per-index series sheet. Station rows are always collected in the
    /// loop below, even when neither flag is set.
    /// </summary>
    private void WriteResultSheets(SpreadsheetExporter exporter, ExportFlags flags)
    {
        // BuildResultRows supplies one record per block row. The row array below is positional, so
        // its 24 values must stay in the same order as the 24 headers.
        if (flags.IncludeLoads)
        {
            List<BlockRecord> blockRecords = BuildResultRows();
            exporter.AddSheets(Resources.Messages.BlockResultsSheet(), new[]
            {
                Resources.Messages.NumberLabel(), Resources.Messages.NameHeader(), Resources.Messages.UnitHeader(), Resources.Messages.MinFrequencyHeader(), Resources.Messages.MaxFrequencyHeader(), Resources.Messages.StepHeader(), Resources.Messages.ToleranceHeader(), Resources.Messages.PressureHeader(), Resources.Messages.HeightHeader(), Resources.Messages.ThicknessHeader(), Resources.Messages.StressHeader(), Resources.Messages.StrainHeader(), Resources.Messages.ModulusHeader(), Resources.Messages.EnabledHeader(), Resources.Messages.SaturatedHeader(), Resources.Messages.UnitWeightHeader(), Resources.Messages.ThresholdValueHeader(), Resources.Messages.GainValueHeader(), Resources.Messages.AccelerationHeader(), Resources.Messages.ShearVelocityHeader(), Resources.Messages.LowerBoundHeader(), Resources.Messages.IterationsHeader(), Resources.Messages.SmoothedHeader(), Resources.Messages.NotesHeader()
            }, blockRecords.Select(x => (IReadOnlyList<object>)new object[]
            {
                x.SampleCount, x.Label, x.Unit, x.MinFrequency, x.MaxFrequency, x.Step, x.Tolerance, x.Amplitude, x.Midpoint, x.Stiffness, x.Damping, x.Offset, x.Scale, x.Enabled, x.Reverse, x.Weight, x.Threshold, x.Gain, x.Period, x.UpperBound, x.LowerBound, x.Iterations, x.Smoothed, x.Clipped
            }));
        }

        // rows feeds the station sheet and frequencyRows feeds the series sheet. Both are filled
        // in one pass, so their order matches: groups by Description, then stations by Depth.
        List<IReadOnlyList<object>> rows = new();
        List<IReadOnlyList<object>> frequencyRows = new();

        foreach (AnalysisResult5 group in groupsByName.Values.OrderBy(x => x.Description))
        {
            foreach (AnalysisResult6 station in group.Lookup.Values.OrderBy(x => x.Depth))
            {
                // Each station row has 38 cells, matched one for one to the 38 headers written at
                // the station sheet. Adding or moving a cell means editing both arrays in step.
                // Booleans become yes or no texts, and a station that is not completed shows the
                // empty-comment text instead of its Comment.
                rows.Add(new object[]
                {
                    group.Description,
                    group.Code,
                    station.IsRunning ? Resources.Messages.YesText() : Resources.Messages.NoText(),
                    station.Id,
                    station.Name,
                    station.Depth,
                    station.Pressure,
                    station.Height,
                    station.Thickness,
                    station.Stress,
                    station.Strain,
                    station.Modulus,
                    station.Porosity,
                    station.IsSaturated ? Resources.Messages.YesText() : Resources.Messages.NoText(),
                    station.UnitWeight,
                    station.Cohesion,
                    station.Friction,
                    station.Period,
                    DescribeReferenceMode(station.Settings),
                    station.Amplitude,
                    station.Acceleration,
                    station.ShearVelocity,
                    station.Ratio,
                    station.Bias,
                    station.Gain,
                    station.Limit,
                    station.Threshold,
                    Math.Max(0d, station.Height - station.Limit),
                    GetMinFiniteL(station),
                    GetMinFiniteM(station),
                    station.MinRatio,
                    station.MaxRatio,
                    FirstDepthAtLevel(station, 0.9),
                    station.ExpectedValue,
                    FirstDepthAtLevel(station, 0.99),
                    station.RunCount,
                    GetQualityLabel(station.Bias),
                    station.IsCompleted ? station.Comment : Resources.Messages.EmptyCommentText()
                });

                // Series rows are built only when the series sheet will be written.
                if (flags.IncludeFooters)
                {
                    // The row count is the shortest of the six per-station lists, so every index
                    // used below exists in all six. For example, counts of 10, 10, 8, 10, 10 and
                    // 10 give 8 rows for indexes 0 to 7. If any list is empty, no rows are
                    // produced.
                    int length = new[]
                    {
                        station.Layers.Count, station.Accelerations.Count, station.Displacements.Count, station.Forces.Count, station.Samples.Count, station.Spectrum.Count
                    }.Min();

                    for (int i = 0; i < length; i++)
                    {
                        // The clearance cell is Height minus the force at this index, floored at
                        // zero. With Height 5 and force 7 it is 0, and with Height 7 and force 5
                        // it is 2.
                        frequencyRows.Add(new object[]
                        {
                            group.Description,
                            station.Id,
                            station.Name,
                            station.Depth,
                            i,
                            station.Layers[i],
                            station.Accelerations[i],
                            station.Displacements[i],
                            station.Forces[i],
                            Math.Max(0d, station.Height - station.Forces[i]),
                            station.Samples[i],
                            station.Spectrum[i]
                        });
                    }
                }
            }
        }

        // The station sheet header list must stay aligned with the row array built above.
        if (flags.IncludeLoads)
        {
            exporter.AddSheets(Resources.Messages.StationResultsSheet(), new[]
            {
                Resources.Messages.ItemHeader(), Resources.Messages.CodeHeader(), Resources.Messages.RunningHeader(), Resources.Messages.NumberLabel(), Resources.Messages.NameHeader(), Resources.Messages.DepthHeader(), Resources.Messages.PressureHeader(), Resources.Messages.HeightHeader(), Resources.Messages.ThicknessHeader(), Resources.Messages.StressHeader(), Resources.Messages.StrainHeader(), Resources.Messages.ModulusHeader(), Resources.Messages.PorosityHeader(), Resources.Messages.SaturatedHeader(), Resources.Messages.UnitWeightHeader(), Resources.Messages.CohesionHeader(), Resources.Messages.FrictionHeader(), Resources.Messages.PeriodHeader(), Resources.Messages.ReferenceModeHeader(), Resources.Messages.AmplitudeHeader(), Resources.Messages.AccelerationHeader(), Resources.Messages.ShearVelocityHeader(), Resources.Messages.RatioHeader(), Resources.Messages.BiasHeader(), Resources.Messages.GainHeader(), Resources.Messages.LimitHeader(), Resources.Messages.ThresholdHeader(), Resources.Messages.MarginHeader(), Resources.Messages.LowestPrimaryHeader(), Resources.Messages.LowestSecondaryHeader(), Resources.Messages.MinRatioHeader(), Resources.Messages.MaxRatioHeader(), Resources.Messages.Level90Header(), Resources.Messages.ExpectedValueHeader(), Resources.Messages.Level99Header(), Resources.Messages.RunCountHeader(), Resources.Messages.QualityHeader(), Resources.Messages.NotesHeader()
            }, rows);
        }

        // Written with an empty row list if no station had series data.
        if (flags.IncludeFooters)
        {
            exporter.AddSheets(Resources.Messages.StationSeriesSheet(), new[]
            {
                Resources.Messages.ItemHeader(), Resources.Messages.NumberLabel(), Resources.Messages.NameHeader(), Resources.Messages.DepthHeader(), Resources.Messages.IndexHeader(), Resources.Messages.LayerValueHeader(), Resources.Messages.AccelerationValueHeader(), Resources.Messages.DisplacementHeader(), Resources.Messages.ForceHeader(), Resources.Messages.ClearanceHeader(), Resources.Messages.SampleHeader(), Resources.Messages.SpectrumHeader()
            }, frequencyRows);
        }
    }

    /// <summary>
    /// Writes the borehole summary, borehole curves and selection sheets regardless of ExportFlags.
    /// A sheet is added with no rows when there are no boreholes or no current result.
    /// </summary>
    private void WriteBoreholeSheets(SpreadsheetExporter exporter)
    {
        List<IReadOnlyList<object>> summaryRows = new();
        List<IReadOnlyList<object>> curveRows = new();

        // Boreholes are ordered by Name, so the summary and curve rows for each borehole appear in
        // the same sequence.
        foreach (AnalysisResult3 borehole in resultsByKey.Values.OrderBy(x => x.Name))
        {
            // These 19 cells line up with the 19 headers of the summary sheet. IsLocked is written
            // as the locked or unlocked text.
            summaryRows.Add(new object[]
            {
                borehole.Name,
                borehole.Offset,
                borehole.Spacing,
                borehole.Amplitude,
                borehole.Frequency,
                borehole.Velocity,
                borehole.SampleCount,
                borehole.Thickness,
                borehole.Depth,
                borehole.Weight,
                borehole.Damping,
                borehole.Gain,
                borehole.Bias,
                borehole.IsLocked ? Resources.Messages.LockedText() : Resources.Messages.UnlockedText(),
                borehole.Tolerance,
                borehole.Scale,
                borehole.Ratio,
                borehole.Exponent,
                borehole.CreatedAt
            });

            // Residual and prediction pairs are cut to the shorter list, so an extra residual
            // without a prediction is dropped.
            for (int i = 0; i < Math.Min(borehole.Residuals.Count, borehole.Predictions.Count); i++)
            {
                curveRows.Add(new object[] { borehole.Name, Resources.Messages.ResidualSeriesLabel(), Resources.Messages.DefaultSeriesLabel(), borehole.Residuals[i], borehole.Predictions[i] });
            }

            // Time and amplitude pairs are cut the same way, to the shorter of the two lists.
            for (int i = 0; i < Math.Min(borehole.Times.Count, borehole.Amplitudes.Count); i++)
            {
                curveRows.Add(new object[] { borehole.Name, Resources.Messages.AmplitudeSeriesLabel(), Resources.Messages.DefaultSeriesLabel(), borehole.Times[i], borehole.Amplitudes[i] });
            }

            // Each layer curve reuses the borehole's Times as its x values. A curve with more
            // values than Times loses the extra values.
            foreach (Curve curve in borehole.Layers)
            {
                for (int i = 0; i < Math.Min(borehole.Times.Count, curve.Values.Count); i++)
                {
                    curveRows.Add(new object[] { borehole.Name, Resources.Messages.ItemHeader(), curve.Caption, borehole.Times[i], curve.Values[i] });
                }
            }
        }

        exporter.AddSheets(Resources.Messages.BoreholeSummarySheet(), new[]
        {
            Resources.Messages.BoreholeHeader(), Resources.Messages.OffsetHeader(), Resources.Messages.SpacingHeader(), Resources.Messages.BoreholeAmplitudeHeader(), Resources.Messages.FrequencyHeader(), Resources.Messages.VelocityHeader(), Resources.Messages.ItemHeader(), Resources.Messages.BoreholeThicknessHeader(), Resources.Messages.BoreholeDepthHeader(), Resources.Messages.WeightHeader(), Resources.Messages.DampingHeader(), Resources.Messages.BoreholeGainHeader(), Resources.Messages.BoreholeBiasHeader(), Resources.Messages.LockedHeader(), Resources.Messages.BoreholeToleranceHeader(), Resources.Messages.ScaleHeader(), Resources.Messages.BoreholeRatioHeader(), Resources.Messages.ExponentHeader(), Resources.Messages.CreatedHeader()
        }, summaryRows);

        exporter.AddSheets(Resources.Messages.BoreholeCurvesSheet(), new[]
        {
            Resources.Messages.BoreholeHeader(), Resources.Messages.SeriesTypeHeader(), Resources.Messages.ItemHeader(), Resources.Messages.TimeHeader(), Resources.Messages.ValueHeader()
        }, curveRows);

        // Rows are grouped by sample index, not by series name. Each index gives one row per entry
        // in SamplesByName, then one per entry in ResidualsByName, both sorted by key. With 3
        // samples, 2 sample series and 1 residual series, that makes 9 rows.
        List<IReadOnlyList<object>> selectionRows = new();
        if (currentResult != null)
        {
            for (int i = 0; i < currentResult.Samples.Count; i++)
            {
                // ValueOrNull lets a series shorter than Samples, or holding non-finite numbers,
                // yield null instead of throwing or writing NaN. Samples[i] itself is always in
                // range.
                foreach ((string name, List<double> values) in currentResult.SamplesByName.OrderBy(x => x.Key))
                {
                    selectionRows.Add(new object[] { Resources.Messages.SamplesGroupLabel(), name, currentResult.Samples[i], ValueOrNull(values, i), ValueOrNull(currentResult.Highs, i), ValueOrNull(currentResult.Residuals, i) });
                }

                foreach ((string name, List<double> values) in currentResult.ResidualsByName.OrderBy(x => x.Key))
                {
                    selectionRows.Add(new object[] { Resources.Messages.ResidualsGroupLabel(), name, currentResult.Samples[i], ValueOrNull(values, i), ValueOrNull(currentResult.Peaks, i), ValueOrNull(currentResult.Lows, i) });
                }
            }
        }

        exporter.AddSheets(Resources.Messages.SelectionSheet(), new[]
        {
            Resources.Messages.GroupHeader(), Resources.Messages.ItemHeader(), Resources.Messages.SampleValueHeader(), Resources.Messages.SeriesValueHeader(), Resources.Messages.UpperValueHeader(), Resources.Messages.LowerValueHeader()
        }, selectionRows);
    }

    /// <summary>
    /// Saves PNG files into folder. The summary and appendix images are written once; the notes,
    /// loads, footers and headers images are written per group. Each bitmap is disposed right after
    /// it is saved, so only one rendered image is held at a time.
    /// </summary>
    private void SaveImages(string folder, ExportFlags flags)
    {
        if (flags.IncludeSummary)
        {
            // Panels 0 and 1 are velocity and stiffness, and panels 2 and 3 are cohesion and
            // attenuation (see RenderSummaryChart).
            using (Bitmap bmp0 = RenderSummaryChart(0, 1))
            {
                bmp0.Save(Path.Combine(folder, Resources.Messages.SummaryImageFile1()), ImageFormat.Png);
            }
            using (Bitmap bmp1 = RenderSummaryChart(2, 3))
            {
                bmp1.Save(Path.Combine(folder, Resources.Messages.SummaryImageFile2()), ImageFormat.Png);
            }
        }

        if (flags.IncludeAppendix)
        {
            // Writes one profile image per layer, in layer-number order. The name is the number
            // label, then the layer number in the resource number format, then the layer image
            // suffix.
            foreach (SoilLayer3 layer in Layers.OrderBy(x => x.GetLayerNumber()))
            {
                using Bitmap bitmap = DrawSiteProfileChart(layer);
                string fileName = Resources.Messages.NumberLabel() + layer.GetLayerNumber().ToString(Resources.Messages.NumberFormat()) + Resources.Messages.LayerImageSuffix();
                bitmap.Save(Path.Combine(folder, fileName), ImageFormat.Png);
            }
        }

        foreach (AnalysisResult5 group in groupsByName.Values.OrderBy(x => x.Description))
        {
            // The group description goes into file names, so any character the file system rejects
            // in a name is replaced first.
            string groupSuffix = SanitizeFileName(group.Description);

            if (flags.IncludeNotes)
            {
                // Saves six images per group, each pairing two graph kinds in a fixed order: 01
                // with 03, 02 with 04, then 05 with 06 up to 11 with 12. These images do not
                // depend on the group having stations.
                using (Bitmap bmp0 = RenderStationScalePair(group, GraphKind.Period01, GraphKind.Period03))
                {
                    bmp0.Save(Path.Combine(folder, $"{groupSuffix}{Resources.Messages.ScaleImageSuffix1()}"), ImageFormat.Png);
                }
                using (Bitmap bmp1 = RenderStationScalePair(group, GraphKind.Period02, GraphKind.Period04))
                {
                    bmp1.Save(Path.Combine(folder, $"{groupSuffix}{Resources.Messages.ScaleImageSuffix2()}"), ImageFormat.Png);
                }
                using (Bitmap bmp2 = RenderStationScalePair(group, GraphKind.Period05, GraphKind.Period06))
                {
                    bmp2.Save(Path.Combine(folder, $"{groupSuffix}{Resources.Messages.ScaleImageSuffix3()}"), ImageFormat.Png);
                }
                using (Bitmap bmp3 = RenderStationScalePair(group, GraphKind.Period07, GraphKind.Period08))
                {
                    bmp3.Save(Path.Combine(folder, $"{groupSuffix}{Resources.Messages.ScaleImageSuffix4()}"), ImageFormat.Png);
                }
                using (Bitmap bmp4 = RenderStationScalePair(group, GraphKind.Period09, GraphKind.Period10))
                {
                    bmp4.Save(Path.Combine(folder, $"{groupSuffix}{Resources.Messages.ScaleImageSuffix5()}"), ImageFormat.Png);
                }
                using (Bitmap bmp5 = RenderStationScalePair(group, GraphKind.Period11, GraphKind.Period12))
                {
                    bmp5.Save(Path.Combine(folder, $"{groupSuffix}{Resources.Messages.ScaleImageSuffix6()}"), ImageFormat.Png);
                }
            }

            // Station panel and trace images need at least one station in Lookup.
            if (group.Lookup.Count > 0)
            {
                if (flags.IncludeLoads)
                {
                    using (Bitmap bmp0 = RenderStationPanels(group, 0, 1))
                    {
                        bmp0.Save(Path.Combine(folder, $"{groupSuffix}{Resources.Messages.StationImageSuffix1()}"), ImageFormat.Png);
                    }
                    using (Bitmap bmp1 = RenderStationPanels(group, 2, 3))
                    {
                        bmp1.Save(Path.Combine(folder, $"{groupSuffix}{Resources.Messages.StationImageSuffix2()}"), ImageFormat.Png);
                    }
                }

                if (flags.IncludeFooters)
                {
                    foreach (AnalysisResult6 station in group.Lookup.Values.OrderBy(x => x.Depth))
                    {
                        using (Bitmap bmp0 = RenderTracePanels(station, 0, 1))
                        {
                            // The station Id is in the file name, so each station gets its own
                            // three trace files built from pages 0 to 5 in pairs.
                            bmp0.Save(Path.Combine(folder, $"{groupSuffix}{Resources.Messages.TraceInfix()}{station.Id}{Resources.Messages.TraceImageSuffix1()}"), ImageFormat.Png);
                        }
                        using (Bitmap bmp1 = RenderTracePanels(station, 2, 3))
                        {
                            bmp1.Save(Path.Combine(folder, $"{groupSuffix}{Resources.Messages.TraceInfix()}{station.Id}{Resources.Messages.TraceImageSuffix2()}"), ImageFormat.Png);
                        }
                        using (Bitmap bmp2 = RenderTracePanels(station, 4, 5))
                        {
                            bmp2.Save(Path.Combine(folder, $"{groupSuffix}{Resources.Messages.TraceInfix()}{station.Id}{Resources.Messages.TraceImageSuffix3()}"), ImageFormat.Png);
                        }
                    }
                }
            }

            if (flags.IncludeHeaders)
            {
                foreach (KeyValuePair<int, Series> entry in group.LayerMap.OrderBy(x => x.Key))
                {
                    // LayerMap keys are layer numbers and are matched to Layers through
                    // GetLayerNumber.
                    entry.Deconstruct(out int layerId, out Series series);
                    SoilLayer3? layer = Layers.FirstOrDefault(x => x.GetLayerNumber() == layerId);
                    // A map entry with no matching layer is skipped, and so is a series with fewer
                    // than two offsets. In both cases no section image is written.
                    if (layer != null && series.Offsets.Count >= 2)
                    {
                        using (Bitmap bmp = RenderSectionChart(layer, series))
                        {
                            string fileName = groupSuffix + Resources.Messages.SectionInfix() + layerId.ToString(Resources.Messages.NumberFormat()) + Resources.Messages.SectionImageSuffix();
                            bmp.Save(Path.Combine(folder, fileName), ImageFormat.Png);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Both source bitmaps are disposed when the method returns. That is fine because JoinImages
    /// has already drawn them onto a new bitmap. The caller owns and must dispose the returned
    /// image.
    /// </summary>
    private Bitmap RenderStationScalePair(AnalysisResult5 group, GraphKind first, GraphKind second)
    {
        using Bitmap firstBitmap = RenderKindChart(group, first);
        using Bitmap secondBitmap = RenderKindChart(group, second);
        return JoinImages(firstBitmap, secondBitmap);
    }

    /// <summary>
    /// Same pattern as RenderStationScalePair, joining two summary pages of one group by page
    /// index.
    /// </summary>
    private Bitmap RenderStationPanels(AnalysisResult5 group, int first, int second)
    {
        using Bitmap firstBitmap = RenderSummaryPage(group, first);
        using Bitmap secondBitmap = RenderSummaryPage(group, second);
        return JoinImages(firstBitmap, secondBitmap);
    }

    /// <summary>
    /// Same pattern for one station, joining two chart pages chosen by index.
    /// </summary>
    private Bitmap RenderTracePanels(AnalysisResult6 station, int first, int second)
    {
        using Bitmap firstBitmap = RenderChartPage(station, first);
        using Bitmap secondBitmap = RenderChartPage(station, second);
        return JoinImages(firstBitmap, secondBitmap);
    }

    /// <summary>
    /// The local CreatePanel maps 0 to velocity, 1 to stiffness and 2 to cohesion. Any other index,
    /// including 3, falls to the attenuation panel. Each layer contributes a tuple of top depth,
    /// bottom depth and value.
    /// </summary>
    private Bitmap RenderSummaryChart(int leftIndex, int rightIndex)
    {
        BuildResultRows();

        Bitmap CreatePanel(int index) => index switch
        {
            0 => RenderChart(Resources.Messages.VelocityChartTitle(), Resources.Messages.VelocityAxisLabel(), Color.RoyalBlue, Layers.Select(x => (x.GetTopDepth(), x.GetBottomDepth(), x.GetVelocity()))),
            1 => RenderChart(Resources.Messages.StiffnessChartTitle(), Resources.Messages.StiffnessAxisLabel(), Color.DarkOrange, Layers.Select(x => (x.GetTopDepth(), x.GetBottomDepth(), x.GetStiffness()))),
            2 => RenderChart(Resources.Messages.CohesionChartTitle(), Resources.Messages.ClearanceHeader(), Color.SeaGreen, Layers.Select(x => (x.GetTopDepth(), x.GetBottomDepth(), x.GetCohesion()))),
            _ => RenderChart(Resources.Messages.AttenuationChartTitle(), Resources.Messages.AttenuationAxisLabel(), Color.Firebrick, Layers.Select(x => (x.GetTopDepth(), x.GetBottomDepth(), x.GetAttenuation()))),
        };

        using Bitmap left = CreatePanel(leftIndex);
        using Bitmap right = CreatePanel(rightIndex);
        return JoinImages(left, right);
    }

    /// <summary>
    /// Joins two layer charts drawn from the same block records, selected by index.
    /// </summary>
    private Bitmap RenderSamplePanels(IReadOnlyList<BlockRecord> records, int first, int second)
    {
        using Bitmap firstBitmap = DrawLayerChart(records, first);
        using Bitmap secondBitmap = DrawLayerChart(records, second);
        return JoinImages(firstBitmap, secondBitmap);
    }

    /// <summary>
    /// Every chart is drawn on a fixed 820 by 1120 white canvas. BuildStepSeries turns the
    /// depth-range tuples into depth and value lists, which are drawn as a line plot over the whole
    /// canvas. Returning inside the using block disposes the Graphics but not the bitmap.
    /// </summary>
    private Bitmap RenderChart(string title, string axisLabel, Color color, IEnumerable<(double, double, double)> data)
    {
        Bitmap bitmap = new Bitmap(820, 1120);
        using (Graphics graphics = Graphics.FromImage(bitmap))
        {
            graphics.Clear(Color.White);
            (List<double> depths, List<double> values) = BuildStepSeries(data);
            DrawTitledPlot(graphics, new Rectangle(0, 0, bitmap.Width, bitmap.Height), title, depths, values, axisLabel, color, ChartStyle.Line);
            return bitmap;
        }
    }

    /// <summary>
    /// The result is left width plus a 20 pixel gap plus right width wide, and as tall as the
    /// taller input. Two 820 by 1120 charts give 1660 by 1120. Both images are top-aligned, and the
    /// space below the shorter one stays white.
    /// </summary>
    private static Bitmap JoinImages(Bitmap left, Bitmap right)
    {
        int gap = 20;
        int height = Math.Max(left.Height, right.Height);
        Bitmap combined = new Bitmap(left.Width + gap + right.Width, height);
        using (Graphics graphics = Graphics.FromImage(combined))
        {
            graphics.Clear(Color.White);
            graphics.DrawImage(left, 0, 0, left.Width, left.Height);
            graphics.DrawImage(right, left.Width + gap, 0, right.Width, right.Height);
            return combined;
        }
    }

    /// <summary>
    /// Scans the shared prefix of Displacements and Layers. It returns the Layers value at the
    /// first index whose displacement reaches level, or null if none does. With displacements 0.5,
    /// 0.92 and 0.99 and layers 1, 2 and 3, level 0.9 gives 2 and level 0.99 gives 3.
    /// </summary>
    private static double? FirstDepthAtLevel(AnalysisResult6 station, double level)
    {
        int count = Math.Min(station.Layers.Count, station.Displacements.Count);
        for (int i = 0; i < count; i++)
        {
            if (station.Displacements[i] >= level)
            {
                return station.Layers[i];
            }
        }

        return null;
    }

    /// <summary>
    /// Returns null for a negative or too-large index and for NaN or infinite values, so callers
    /// can pass lists of any length.
    /// </summary>
    private static object? ValueOrNull(IReadOnlyList<double> values, int index)
    {
        if (index < 0 || index >= values.Count || !double.IsFinite(values[index]))
        {
            return null;
        }

        return values[index];
    }

    /// <summary>
    /// Finds the index whose frequency is closest to target within the shared prefix of both lists.
    /// Because the comparison is strict, a tie keeps the earlier index: frequencies 1, 2 and 3 with
    /// target 2.5 give distances 1.5, 0.5 and 0.5, so index 1 is chosen. A NaN frequency never wins
    /// the comparison, and if all are NaN the index stays 0. A non-finite q value gives null, as do
    /// empty lists.
    /// </summary>
    private static double? ValueNearest(IReadOnlyList<double> frequency, IReadOnlyList<double> q, double target)
    {
        int count = Math.Min(frequency.Count, q.Count);
        if (count == 0)
        {
            return null;
        }

        int index = 0;
        double num = double.PositiveInfinity;
        for (int i = 0; i < count; i++)
        {
            double num2 = Math.Abs(frequency[i] - target);
            if (num2 < num)
            {
                num = num2;
                index = i;
            }
        }

        return double.IsFinite(q[index]) ? q[index] : null;
    }

    /// <summary>
    /// Replaces each character that is invalid in a file name with an underscore, keeping the
    /// string's length. For example, "A/B" becomes "A_B".
    /// </summary>
    private static string SanitizeFileName(string value)
    {
        return string.Concat(value.Select(c => Path.GetInvalidFileNameChars().Contains(c) ? '_' : c));
    }

    /// <summary>
    /// x is clamped to 0 to 1 and y to 0.05 to 10. Then t is the square root of 1 minus alpha, and
    /// h is 1 minus alpha raised to beta. With x 0.75 and y 2, t is 0.5 and h is 0.4375. Any x of 1
    /// or more gives t and h of 0.
    /// </summary>
    private static void ComputeRatios(double x, double y, out double t, out double h)
    {
        double alpha = Math.Clamp(x, 0d, 1d);
        double beta = Math.Clamp(y, 0.05d, 10d);
        t = Math.Sqrt(Math.Max(0d, 1d - alpha));
        h = Math.Max(0d, 1d - Math.Pow(alpha, beta));
    }
}
