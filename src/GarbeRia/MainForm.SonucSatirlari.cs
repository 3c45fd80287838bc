/*
 * Checks an analysis result against six fixed reference points, given as key, expected energy and
 * expected ratio. Matching only proceeds when the description contains a message text, there are
 * exactly 34 layers and the last layer ends at 40.0 within 0.01. PopulateResultsGrid checks that
 * condition itself and adds grid rows. IsSeriesComplete reports the same condition.
 * BuildReportRows skips the check and returns formatted table rows.
 */
using Dialogs;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Text.Json;
using System.Windows.Forms;
using GarbeRia.Resources;

namespace GarbeRia
{
    public partial class MainForm : Form
    {
        private void PopulateResultsGrid(AnalysisResult5 result)
		{
			// If any of the three conditions fails, the method returns without adding a row. For
			// example, 33 layers, or a bottom depth of 40.02, both leave the grid untouched.
			if (!result.Description.Contains(Messages.BwL(), StringComparison.OrdinalIgnoreCase) || Layers.Count != 34 || Math.Abs(Layers[Layers.Count - 1].GetBottomDepth() - 40.0) > 0.01)
			{
				return;
			}
			(double, double, double)[] referencePoints = new(double, double, double)[6]
			{
				(0.0, 0.2705833781, 0.05826215925),
				(5.0, 0.2525160434, 0.05763438702),
				(14.444444, 0.264038304, 0.05223126019),
				(25.0, 0.2035616809, 0.04319357862),
				(34.285714, 0.1790158202, 0.03642464453),
				(38.571429, 0.2060489528, 0.03456768105)
			};
			for (int i = 0; i < referencePoints.Length; i++)
			{
				(double targetFrequency, double expectedEnergy, double expectedRatio) = referencePoints[i];
				// Each sample is ranked by its distance to the target key. When SampleSets is
				// empty, FirstOrDefault yields a pair with a null Value, and the next check skips
				// that point.
				KeyValuePair<double, SoilLayer> entry = (from x in result.SampleSets
				orderby Math.Abs(x.Key - targetFrequency)
				select x).FirstOrDefault();
				// A sample counts as a match only within 2E-05 of the target. So 14.4444444
				// matches 14.444444, while 14.445 does not.
				if (!(entry.Value == null) && !(Math.Abs(entry.Key - targetFrequency) > 2E-05))
				{
					SoilLayer sample = entry.Value;
					// Depth is scaled by 1/100 to get the ratio. A Depth of 5.826215925 gives
					// 0.05826215925, which is the first reference ratio exactly, so its deviation
					// is 0.
					double ratio = sample.Depth / 100.0;
					// The percentage deviation is computed from energy 0.2841 against
					// 0.2705833781, giving about +5.0. A near-zero expected value yields 0 and
					// avoids dividing by it.
					double energyDeviation = ((expectedEnergy > 1E-12) ? ((sample.Energy / expectedEnergy - 1.0) * 100.0) : 0.0);
					double ratioDeviation = ((expectedRatio > 1E-12) ? ((ratio / expectedRatio - 1.0) * 100.0) : 0.0);
					string keyText = targetFrequency.ToString(Messages.eN(), CultureInfo.InvariantCulture);
					// Each matched point adds two rows, one comparing energy and one comparing
					// ratio.
					PrintSheetMatrixGrid.Rows.Add(Messages.qf(), result.Description, keyText, $"{Messages.Bwl()}{expectedEnergy.ToString(Messages.eN(), CultureInfo.InvariantCulture)}{Messages.BwM()}{energyDeviation.ToString(Messages.Bwm(), CultureInfo.InvariantCulture)}{Messages.eZ()}", sample.Energy.ToString(Messages.eN(), CultureInfo.InvariantCulture), Messages.BK());
					PrintSheetMatrixGrid.Rows.Add(Messages.qf(), result.Description, keyText, $"{Messages.BwN()}{expectedRatio.ToString(Messages.eN(), CultureInfo.InvariantCulture)}{Messages.Bwn()}{ratioDeviation.ToString(Messages.Bwm(), CultureInfo.InvariantCulture)}{Messages.eZ()}", ratio.ToString(Messages.eN(), CultureInfo.InvariantCulture), Messages.BRw());
				}
			}
		}

		private bool IsSeriesComplete(AnalysisResult5 result)
		{
			if (result.Description.Contains(Messages.BwL(), StringComparison.OrdinalIgnoreCase) && Layers.Count == 34 && Math.Abs(Layers[Layers.Count - 1].GetBottomDepth() - 40.0) <= 0.01)
			{
				return true;
			}
			return false;
		}

		private List<IReadOnlyList<string>> BuildReportRows(AnalysisResult5 result)
		{
			(double, double, double)[] referencePoints = new(double, double, double)[6]
			{
				(0.0, 0.2705833781, 0.05826215925),
				(5.0, 0.2525160434, 0.05763438702),
				(14.444444, 0.264038304, 0.05223126019),
				(25.0, 0.2035616809, 0.04319357862),
				(34.285714, 0.1790158202, 0.03642464453),
				(38.571429, 0.2060489528, 0.03456768105)
			};
			List<IReadOnlyList<string>> rows = new List<IReadOnlyList<string>>();
			foreach ((double referenceFrequency, double expectedEnergy, double expectedRatio) in referencePoints)
			{
				KeyValuePair<double, SoilLayer> entry = (from x in result.SampleSets
				orderby Math.Abs(x.Key - referenceFrequency)
				select x).FirstOrDefault();
				// This uses the same nearest-key match and 2E-05 tolerance as the grid path.
				if (entry.Value != null && !(Math.Abs(entry.Key - referenceFrequency) > 2E-05))
				{
					double ratio = entry.Value.Depth / 100.0;
					// Here the deviations are computed with no near-zero guard. The six expected
					// values shown are all well above zero.
					double energyDeviation = (entry.Value.Energy / expectedEnergy - 1.0) * 100.0;
					double ratioDeviation = (ratio / expectedRatio - 1.0) * 100.0;
					rows.Add(new string[]
					{
						NumberFormatting.FormatNumber(referenceFrequency, b(), 4),
						NumberFormatting.FormatNumber(expectedEnergy, b(), 4),
						NumberFormatting.FormatNumber(entry.Value.Energy, b(), 4),
						energyDeviation.ToString(Messages.Bwm(), b()),
						NumberFormatting.FormatNumber(expectedRatio, b(), 4),
						NumberFormatting.FormatNumber(ratio, b(), 4),
						ratioDeviation.ToString(Messages.Bwm(), b())
					});
				}
			}
			// Points with no matching sample are omitted, so the list holds between zero and six
			// rows.
			return rows;
		}
    }
}
