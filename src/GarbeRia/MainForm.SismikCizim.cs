/*
 * Chooses and draws one chart for the given print or chart panel, and returns whether a chart was
 * drawn. Six project panels take their data only from the record returned by GetSelectedRecord2.
 * Every other panel needs the selected result. From it the method picks a sample set by key, that
 * set's source record, layer values scaled by layer stiffness, a channel series or a layer model
 * found in resultsById. Each panel returns at its first matching branch, so branch order matters.
 * Missing data, or a panel no branch handles, gives false.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace GarbeRia;

public partial class MainForm : Form
{
    /// <summary>
    /// Each branch returns the bool from the drawing helper it calls. Later branches assume the
    /// earlier ones found their data, because any earlier lookup that comes back null returns false
    /// first.
    /// </summary>
    private bool DrawSeismicPlot(Panel panel, Graphics g, RectangleF bounds, Font font, Brush brush)
    {
        // ReferenceKey must be set before the key-distance ordering at the fallback runs. The same
        // key is used again for the transfer-ratio test and the sounding lookup.
        KeyDistanceSelector keySelector = new KeyDistanceSelector();
        AnalysisResult5 result;
        SoilLayer layer;
        SeismicRecord record;
        double lastDepth;
        SoilLayer3 sounding;
        Series series;
        AnalysisResult4 layerModel;

        // These six panels never use the selected result. They plot only the record from
        // GetSelectedRecord2.
        bool IsProject = panel == PrintRegion2Panel || panel == PrintRegion3Panel || panel == PrintRegion4Panel || panel == PrintRegion5Panel || panel == PrintRegion6Panel || panel == PrintRegion7Panel;
        if (IsProject)
        {
            SeismicRecord selected = GetSelectedRecord2();
            // With no selected record these panels return false here and do not fall through to
            // the result-based branches.
            if (selected == null) return false;

            // Samples give the x values. The y list is built by mapping each Offsets value through
            // a cached delegate into a new list.
            if (panel == PrintRegion2Panel) return DrawTimeHistoryPlot(g, bounds, font, brush, selected.Samples, selected.Offsets.Select(DelegateCache.Instance.DivideByGravityValue).ToList(), Resources.Messages.TimeLabel(), Resources.Messages.AccelerationLabel(), Color.RoyalBlue, null, null, false, false, null, null);
            if (panel == PrintRegion3Panel) return DrawTimeHistoryPlot(g, bounds, font, brush, selected.Samples, selected.Amplitudes.Select(DelegateCache.Instance.ConvertAmplitude1).ToList(), Resources.Messages.TimeLabel(), Resources.Messages.VelocityLabel(), Color.DarkOrange, null, null, false, false, null, null);
            if (panel == PrintRegion4Panel) return DrawTimeHistoryPlot(g, bounds, font, brush, selected.Samples, selected.Residuals.Select(DelegateCache.Instance.ConvertResidual1).ToList(), Resources.Messages.TimeLabel(), Resources.Messages.DisplacementLabel(), Color.SeaGreen, null, null, false, false, null, null);
            if (panel == PrintRegion5Panel) return DrawTimeHistoryPlot(g, bounds, font, brush, selected.Samples, CumulativeIntensityPercent(selected), Resources.Messages.TimeLabel(), Resources.Messages.IntensityLabel(), Color.MediumPurple, null, null, false, false, null, null);

            if (panel == PrintRegion6Panel)
            {
                // Spectra are refreshed only when the record's IsVisible flag is false, before
                // BackSettings is read below.
                if (!selected.IsVisible)
                {
                    UpdateRecordSpectra(selected);
                }
                
                // The curve is positions against velocities from BackSettings. The marker sits at
                // the bias value, with a label formatted with NumberFormat between the prefix and
                // suffix strings.
                return DrawTimeHistoryPlot(g, bounds, font, brush, selected.BackSettings.GetPositions(), selected.BackSettings.GetVelocities(), Resources.Messages.FrequencyLabel(), Resources.Messages.AmplitudeRatioLabel(), Color.RoyalBlue, 100.0, null, false, false, selected.BackSettings.GetBias(), 
                    $"{Resources.Messages.MarkerLabelPrefix()}{selected.BackSettings.GetBias().ToString(Resources.Messages.NumberFormat())}{Resources.Messages.MarkerLabelSuffix()}");
            }
            if (panel == PrintRegion7Panel)
            {
                // If HasStandardGrid rejects the record, nothing is drawn for this panel.
                if (!HasStandardGrid(selected)) return false;
                return DrawTimeHistoryPlot(g, bounds, font, brush, selected.Spectrum, selected.Fit, Resources.Messages.TimeLabel(), Resources.Messages.AccelerationLabel(), Color.Firebrick, 4.0, null, false, false, null, null);
            }
        }

        // All remaining panels depend on the selected result and return false without one.
        result = GetSelectedResult();
        if (result == null) return false;

        // The rounded key is first tried as an exact dictionary key into SampleSets.
        keySelector.ReferenceKey = RoundSixDecimals(this.GetReferenceKey(result));
        if (!result.SampleSets.TryGetValue(keySelector.ReferenceKey, out layer))
        {
            // If there is no exact match, entries are ordered by KeyDistance from ReferenceKey.
            // The nearest entry is projected through EntryHasRecords and the first one is taken.
            // If SampleSets is empty, FirstOrDefault gives null and the method returns false.
            layer = result.SampleSets.OrderBy(keySelector.KeyDistance).Select(DelegateCache.Instance.EntryHasRecords).FirstOrDefault();
        }
        
        if (layer == null) return false;

        // The set's Source record feeds the three slot plots, the slot 6 and slot 7 spectra and
        // the cumulative-intensity comparisons.
        record = layer.Source;

        if (panel == PrintSheetSlot1Panel) return DrawTimeHistoryPlot(g, bounds, font, brush, record.Samples, record.Offsets.Select(DelegateCache.Instance.ConvertOffset1).ToList(), Resources.Messages.TimeLabel(), Resources.Messages.AccelerationLabel(), Color.RoyalBlue, null, null, false, false, null, null);
        if (panel == PrintSheetSlot2Panel) return DrawTimeHistoryPlot(g, bounds, font, brush, record.Samples, record.Amplitudes.Select(DelegateCache.Instance.ConvertAmplitude2).ToList(), Resources.Messages.TimeLabel(), Resources.Messages.VelocityLabel(), Color.DarkOrange, null, null, false, false, null, null);
        if (panel == PrintSheetSlot3Panel) return DrawTimeHistoryPlot(g, bounds, font, brush, record.Samples, record.Residuals.Select(DelegateCache.Instance.ConvertResidual2).ToList(), Resources.Messages.TimeLabel(), Resources.Messages.DisplacementLabel(), Color.SeaGreen, null, null, false, false, null, null);
        // Overlays the result's Location record on the chosen set's record, both as time against
        // converted offsets.
        if (panel == PrintSheetSlot4Panel) return DrawComparisonPlot(g, bounds, font, brush, result.Location.Samples, result.Location.Offsets.Select(DelegateCache.Instance.ConvertOffset2).ToList(), record.Samples, record.Offsets.Select(DelegateCache.Instance.ConvertOffset3).ToList(), Resources.Messages.TimeLabel(), Resources.Messages.AccelerationLabel(), null, null, false, false, null, null);

        if (panel == GridlessPanel)
        {
            // Combo index 0 gives min 10.0, step 0.010 and flag true. Any other index gives 4.0,
            // no step and false.
            bool vIsVsDist = PrintSheetAlignCombo.SelectedIndex == 0;
            double vMinDist = vIsVsDist ? 10.0 : 4.0;
            double? vStepDist = vIsVsDist ? 0.010 : null;
            return DrawComparisonPlot(g, bounds, font, brush, result.Zs, result.Offsets, layer.Stresses, layer.Strains, Resources.Messages.TimeLabel(), Resources.Messages.AccelerationLabel(), vMinDist, vStepDist, vIsVsDist, false, 0.1, 0.05);
        }
        if (panel == PrintSheetSlot6Panel)
        {
            // As in the project branch, spectra are refreshed only when IsVisible is false.
            if (!record.IsVisible) UpdateRecordSpectra(record);
            bool vIsVsDist = PrintSheetStyleCombo.SelectedIndex == 0;
            // The Filtered and Smoothed lists are used only when they hold more than one point.
            // Otherwise the BackSettings curves are plotted instead.
            ComputeSpectrum(record, 4);
            IReadOnlyList<double> dispAft = record.Filtered.Count > 1 ? record.Filtered : record.BackSettings.GetPositions();
            IReadOnlyList<double> velAft = record.Smoothed.Count > 1 ? record.Smoothed : record.BackSettings.GetVelocities();
            return DrawTimeHistoryPlot(g, bounds, font, brush, dispAft, velAft, Resources.Messages.FrequencyLabel(), Resources.Messages.AmplitudeRatioLabel(), Color.RoyalBlue, 100.0, vIsVsDist ? 0.1 : null, vIsVsDist, PrintSheetUnitCombo.SelectedIndex == 0, record.BackSettings.GetBias(), $"{Resources.Messages.MarkerLabelPrefix()}{record.BackSettings.GetBias().ToString(Resources.Messages.NumberFormat())}{Resources.Messages.MarkerLabelSuffix()}");
        }
        if (panel == PrintSheetSlot7Panel)
        {
            bool vIsVsDist = PrintSheetStyleCombo.SelectedIndex == 0;
            var reliefDist = result.Xs;
            var reliefVal = result.Ys;
            // Only when the reference key is above 1e-08 is the ratio computed from Location and
            // the record. For a key at or near zero, the result's own Xs and Ys are plotted.
            if (keySelector.ReferenceKey > 1e-08)
            {
                var relief = this.ComputeTransferRatio(result.Location, record);
                reliefDist = relief.Item1;
                reliefVal = relief.Item2;
            }
            // The marker is at 0.5 / Depth, so a depth of 2 puts it at 0.25. A zero or negative
            // depth passes null for both the marker and its label.
            return DrawTimeHistoryPlot(g, bounds, font, brush, reliefDist, reliefVal,
                Resources.Messages.FrequencyLabel(), Resources.Messages.TransferRatioLabel(), Color.Firebrick, 100.0, vIsVsDist ? 0.1 : null, vIsVsDist, PrintSheetUnitCombo.SelectedIndex == 0,
                result.Location.Depth > 0 ? 0.5 / result.Location.Depth : null,
                result.Location.Depth > 0 ? $"{Resources.Messages.MarkerLabelPrefix()}{(0.5 / result.Location.Depth).ToString(Resources.Messages.NumberFormat())}{Resources.Messages.MarkerLabelSuffix()}" : null);
        }

        // NaN when there are no layers. It is computed only after every record-based panel above
        // has had its chance to return.
        lastDepth = Layers.Count > 0 ? Layers[Layers.Count - 1].GetBottomDepth() : double.NaN;

        // Depth-profile panels plot result arrays against Levels, for the first three charts, or
        // against Widths, for the rest.
        if (panel == ChartPanel1) return DrawScatterPlot(g, bounds, font, brush, result.Factors, result.Levels, Resources.Messages.AccelerationLabel(), Color.RoyalBlue, lastDepth, ChartStyle.Bar);
        if (panel == ChartPanel22) return DrawScatterPlot(g, bounds, font, brush, result.Limits, result.Levels, Resources.Messages.VelocityLabel(), Color.DarkOrange, lastDepth, ChartStyle.Spectrum);
        if (panel == ChartPanel3) return DrawScatterPlot(g, bounds, font, brush, result.Areas, result.Levels, Resources.Messages.DisplacementLabel(), Color.SeaGreen, lastDepth, ChartStyle.Profile);
        if (panel == ChartPanel4) return DrawScatterPlot(g, bounds, font, brush, result.Velocities, result.Widths, Resources.Messages.IntensityLabel(), Color.MediumPurple, lastDepth, ChartStyle.Line);
        if (panel == ChartPanel5) return DrawScatterPlot(g, bounds, font, brush, result.Damping, result.Widths, Resources.Messages.DampingLabel(), Color.Firebrick, lastDepth, ChartStyle.Line);
        if (panel == ChartPanel6) return DrawScatterPlot(g, bounds, font, brush, result.Frequencies, result.Widths, Resources.Messages.FrequencyResponseLabel(), Color.RoyalBlue, lastDepth, ChartStyle.Line);
        if (panel == ChartPanel7) return DrawScatterPlot(g, bounds, font, brush, result.Amplitudes, result.Widths, Resources.Messages.IntensityLabel(), Color.DarkOrange, lastDepth, ChartStyle.Line);
        if (panel == ChartPanel8) return DrawScatterPlot(g, bounds, font, brush, result.Phases, result.Widths, Resources.Messages.PhaseLabel(), Color.SeaGreen, lastDepth, ChartStyle.Line);
        
        if (panel == PrintSheetZone07Panel) return DrawScatterPlot(g, bounds, font, brush, result.Damping, result.Widths, Resources.Messages.DampingLabel(), Color.RoyalBlue, lastDepth, ChartStyle.Line);
        if (panel == PrintSheetZone08Panel)
        {
            var magDisp = new List<double>();
            // n is the shorter of Damping and Layers, so both indexes stay in range. Extra entries
            // are dropped while Widths is passed on unchanged.
            int n = Math.Min(result.Damping.Count, Layers.Count);
            for (int i = 0; i < n; i++)
            {
                double pgaVal = Layers[i].GetStiffness();
                // A stiffness at or below 1e-9 gives NaN, not a division. For example, damping 0.3
                // over stiffness 0.6 gives 0.5.
                magDisp.Add(pgaVal > 1e-9 ? result.Damping[i] / pgaVal : double.NaN);
            }
            return DrawScatterPlot(g, bounds, font, brush, magDisp, result.Widths, Resources.Messages.AmplificationLabel(), Color.RoyalBlue, lastDepth, ChartStyle.Line);
        }
        if (panel == PrintSheetZone09Panel)
        {
            var tafList = new List<double>();
            int n = Math.Min(result.Damping.Count, Layers.Count);
            for (int i = 0; i < n; i++)
            {
                double pgaVal = Layers[i].GetStiffness();
                double rawDa = pgaVal > 1e-9 ? result.Damping[i] / pgaVal : double.NaN;
                // Negative ratios are clamped to 0 and the ratio is turned into degrees with atan.
                // A ratio of 1.0 gives 45, a negative ratio gives 0, and NaN stays NaN.
                tafList.Add(double.IsFinite(rawDa) ? Math.Atan(Math.Max(0, rawDa)) * 180.0 / Math.PI : double.NaN);
            }
            return DrawScatterPlot(g, bounds, font, brush, tafList, result.Widths, Resources.Messages.TransferAngleLabel(), Color.RoyalBlue, lastDepth, ChartStyle.Line);
        }
        if (panel == PrintSheetZone10Panel) return this.DrawProfilePlot(g, bounds, font, brush, result, lastDepth);
        // The selected sounding is preferred. When there is none, FindSampleAt is tried with the
        // same rounded reference key.
        sounding = GetSelectedSounding() ?? FindSampleAt(keySelector.ReferenceKey);
        series = this.BuildChannelGroup(result);
        // Series panels need a sounding, a series and more than one offset. Zones 2 and 3 also
        // need matching list lengths, and otherwise fall through, normally ending in false.
        if (sounding != null && series != null && series.Offsets.Count > 1)
        {
            if (panel == PrintSheetZone01Panel) return this.DrawSeriesPlot(g, bounds, font, brush, series);
            if (panel == PrintSheetZone02Panel && series.FirstArrivals.Count == series.Offsets.Count) return DrawTimeHistoryPlot(g, bounds, font, brush, series.FirstArrivals, series.Offsets, Resources.Messages.TimeLabel(), Resources.Messages.IntensityLabel(), Color.RoyalBlue, null, null, false, false, null, null);
            if (panel == PrintSheetZone03Panel && series.FirstArrivals.Count == series.Times.Count) return DrawTimeHistoryPlot(g, bounds, font, brush, series.FirstArrivals, series.Times, Resources.Messages.TimeLabel(), Resources.Messages.DampingLabel(), Color.Firebrick, null, null, false, false, null, null);

        }

        // The layer model is found by the sounding's layer number. If it is missing, zones 4 to 6
        // draw nothing.
        if (sounding != null && resultsById.TryGetValue(sounding.GetLayerNumber(), out layerModel))
        {
            // Four cached column selectors turn Neighbours into two x/y series for one comparison
            // chart. Zones 5 and 6 repeat this with other columns.
            if (panel == PrintSheetZone04Panel) return DrawComparisonPlot(g, bounds, font, brush, layerModel.Neighbours.Select(DelegateCache.Instance.ColumnValue1).ToList(), layerModel.Neighbours.Select(DelegateCache.Instance.ColumnValue2).ToList(), layerModel.Neighbours.Select(DelegateCache.Instance.ColumnValue3).ToList(), layerModel.Neighbours.Select(DelegateCache.Instance.ColumnValue4).ToList(), Resources.Messages.IntensityLabel(), Resources.Messages.FrequencyResponseLabel(), null, null, false, false, null, null);
            if (panel == PrintSheetZone05Panel) return DrawComparisonPlot(g, bounds, font, brush, layerModel.Neighbours.Select(DelegateCache.Instance.ColumnValue5).ToList(), layerModel.Neighbours.Select(DelegateCache.Instance.ColumnValue6).ToList(), layerModel.Neighbours.Select(DelegateCache.Instance.ColumnValue7).ToList(), layerModel.Neighbours.Select(DelegateCache.Instance.ColumnValue8).ToList(), Resources.Messages.IntensityLabel(), Resources.Messages.IntensityLabel(), null, null, false, false, null, null);
            if (panel == PrintSheetZone06Panel) return DrawComparisonPlot(g, bounds, font, brush, layerModel.Neighbours.Select(DelegateCache.Instance.ColumnValue9).ToList(), layerModel.Neighbours.Select(DelegateCache.Instance.ColumnValue10).ToList(), layerModel.Neighbours.Select(DelegateCache.Instance.ColumnValue11).ToList(), layerModel.Neighbours.Select(DelegateCache.Instance.ColumnValue12).ToList(), Resources.Messages.IntensityLabel(), Resources.Messages.DampingLabel(), null, null, false, false, null, null);
        }

        // Compares cumulative intensity as a percentage for the Location record and the chosen
        // record, each on its own time axis.
        if (panel == PrintSheetZone11Panel)
            return DrawComparisonPlot(g, bounds, font, brush, result.Location.Samples, CumulativeIntensityPercent(result.Location), record.Samples, CumulativeIntensityPercent(record), Resources.Messages.TimeLabel(), Resources.Messages.IntensityLabel(), null, null, false, false, null, null);
            
        if (panel == PrintSheetZone12Panel)
            return DrawComparisonPlot(g, bounds, font, brush, result.Location.Samples, CumulativeIntensityFraction(result.Location), record.Samples, CumulativeIntensityFraction(record), Resources.Messages.TimeLabel(), Resources.Messages.CumulativeFractionLabel(), null, null, false, false, null, null);

        // Reached when the panel matches no branch, or its data checks failed above.
        return false;
    }
}
