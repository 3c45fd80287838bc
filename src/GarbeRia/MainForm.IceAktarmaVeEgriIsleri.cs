/*
 * Imports ground-motion records from files, builds spectrum curves for each record against the
 * target spectrum, and analyzes marked record pairs. Each method runs on the UI thread and sends
 * heavy work to Task.Run, awaiting each result before the next step. ImportDataAsync adds records
 * to groundMotions and the report list, then calls ComputeAsync when a target spectrum is set.
 * ComputeCurvesAsync fills curveCache, and RunPairAnalysisAsync appends scenarios to
 * alternativeScenarios and results to records2. Between steps, Task.Yield lets labels and progress
 * bars repaint.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Dialogs;

namespace GarbeRia
{
	public partial class MainForm : Form
	{
		/// <summary>
		/// Files load one at a time. A failed load is stored as its file name plus the error text,
		/// and the loop goes on. An empty path list returns before any UI state changes.
		/// </summary>
		private async Task ImportDataAsync(ScalingImportDefinition definition)
		{
			ImportBatch batch = new ImportBatch();
			batch.Definition = definition;
			if (batch.Definition.FilePaths.Count == 0)
			{
				return;
			}
			ResetResults();
			AnalysisProgress.Visible = true;
			AnalysisProgress.Minimum = 0;
			AnalysisProgress.Maximum = batch.Definition.FilePaths.Count;
			AnalysisProgress.Value = 0;
			ProgressLabel.Text = Lang.Translate($"{Resources.Messages.bDZ()}{batch.Definition.FilePaths.Count}{Resources.Messages.bDz()}");
			PrintReportButton.Enabled = false;
			PreviewReportButton.Enabled = false;
			List<string> list = new List<string>();
			try
			{
				int index = 0;
				while (index < batch.Definition.FilePaths.Count)
				{
					FileImportItem item = new FileImportItem();
					item.ImportHolder = batch;
					item.FilePath2 = item.ImportHolder.Definition.FilePaths[index];
					string filePath = item.FilePath2;
					ProgressLabel.Text = Lang.Translate($"{index + 1}{Resources.Messages.Bfi()}{item.ImportHolder.Definition.FilePaths.Count}{Resources.Messages.Bx()}{Path.GetFileName(filePath)}{Resources.Messages.bdA()}");
					// Yielding lets the updated label paint before the load starts on a worker
					// thread.
					await Task.Yield();
					// A null record means the load failed, and the returned error text goes into
					// the failure list.
					var (record, error) = await Task.Run(() => item.LoadImport());
					if (record == null)
					{
						list.Add(Path.GetFileName(filePath) + Resources.Messages.Bx() + error);
					}
					else
					{
						record.Name = MakeUniqueDatasetName(Path.GetFileNameWithoutExtension(filePath));
						// The color index is the record count before the add, so colors cycle.
						// With 4 colors, the fifth record (count 4) reuses index 0.
						record.HighlightColor = seriesColors[groundMotions.Count % seriesColors.Length];
						RebuildSeries(record);
						SyncRecordData(record);
						groundMotions.Add(record);
						ReportSectionList.Items.Add(record, true);
						ClearPairs();
						// PendingMode is set only while it is null, so it holds the first record
						// loaded. After the loop, that record is selected if the list has no
						// selection.
						if (PendingMode == null)
						{
							PendingMode = record;
						}
					}
					// Math.Min keeps Value within Maximum, which a ProgressBar requires.
					AnalysisProgress.Value = Math.Min(AnalysisProgress.Maximum, index + 1);
					RefreshResultsView();
					index++;
				}
			}
			finally
			{
				// These lines run even if an exception leaves the loop. In that case the summary,
				// the selection step and ComputeAsync below are skipped.
				PrintReportButton.Enabled = true;
				PreviewReportButton.Enabled = true;
				AnalysisProgress.Visible = false;
			}
			// Successes are counted as total paths minus failures. With 5 paths and 2 failures,
			// the label reports 3 and 2.
			ProgressLabel.Text = Lang.Translate((list.Count != 0) ? $"{Resources.Messages.bda()}{batch.Definition.FilePaths.Count - list.Count}{Resources.Messages.bdB()}{list.Count}" : $"{batch.Definition.FilePaths.Count}{Resources.Messages.bdb()}{groundMotions.Count}{Resources.Messages.BfE()}");
			if (PendingMode != null && ReportSectionList.SelectedIndex < 0)
			{
				ReportSectionList.SelectedIndex = ReportSectionList.Items.IndexOf(PendingMode);
			}
			if (list.Count > 0)
			{
				AppendStatus(Resources.Messages.qj() + string.Join(Resources.Messages.GZ(), list));
			}
			RefreshResultsView();
			if (targetSpectrum != null)
			{
				await ComputeAsync();
			}
			AppendLogEntry(Resources.Messages.kH(), Resources.Messages.aWi());
		}

		/// <summary>
		/// With no target or no records, the method only refreshes the site list and canvas. With
		/// fewer than two usable periods, it returns without touching the UI.
		/// </summary>
		private async Task ComputeCurvesAsync()
		{
			ComputeContext context = new ComputeContext();
			if (targetSpectrum == null || groundMotions.Count == 0)
			{
				SyncSiteList();
				PrintSheetCanvasPanel?.Invalidate();
				return;
			}
			context.Target = targetSpectrum;
			// Periods are filtered by range, de-duplicated and sorted ascending, so every cached
			// curve shares one ordered period grid.
			context.Periods = BuildPeriodGrid(context.Target).Where(DelegateCache.Instance.IsWithinRange).Distinct().OrderBy(period => period)
				.ToList();
			if (context.Periods.Count < 2)
			{
				return;
			}
			bool wasProgressVisible = AnalysisProgress.Visible;
			AnalysisProgress.Visible = true;
			AnalysisProgress.Minimum = 0;
			AnalysisProgress.Maximum = Math.Max(1, groundMotions.Count);
			AnalysisProgress.Value = 0;
			// The current label text is turned back into its key, so the finishing message can
			// reuse it with a suffix.
			string titleKey = Lang.Key(ProgressLabel.Text);
			int index = 0;
			while (index < groundMotions.Count)
			{
				CurveContext curveContext = new CurveContext();
				curveContext.Input = context;
				curveContext.Record = groundMotions[index];
				// The key is built from record and target, so a record already computed for this
				// target is skipped. Only new combinations cost a worker-thread computation.
				string cacheKey = ComputeSpectrumHash(curveContext.Record, curveContext.Input.Target);
				if (!curveCache.ContainsKey(cacheKey))
				{
					ProgressLabel.Text = Lang.Translate($"{Resources.Messages.bdC()}{index + 1}{Resources.Messages.GF()}{groundMotions.Count}{Resources.Messages.HN()}{curveContext.Record.Name}");
					await Task.Yield();
					List<double> values = await Task.Run(() => curveContext.ComputeDampedList());
					// Primary is a new list, so later changes to context.Periods do not alter the
					// cached entry.
					curveCache[cacheKey] = new ProfileSection
					{
						Primary = new List<double>(curveContext.Input.Periods),
						Secondary = values
					};
				}
				AnalysisProgress.Value = Math.Min(AnalysisProgress.Maximum, index + 1);
				index++;
			}
			// The progress bar returns to the visibility it had on entry.
			AnalysisProgress.Visible = wasProgressVisible;
			ProgressLabel.Text = Lang.Translate((!string.IsNullOrWhiteSpace(titleKey)) ? (titleKey + Resources.Messages.JV()) : $"{Resources.Messages.Bfd()}{groundMotions.Count}{Resources.Messages.bdc()}");
			SyncSiteList();
			// Cached bitmaps are dropped before Invalidate, so the canvas repaints from the
			// updated curves.
			DisposeBitmaps();
			PrintSheetCanvasPanel?.Invalidate();
		}

		/// <summary>
		/// Only markers whose Start and End are both in records are analyzed. Markers with exactly
		/// one end in the set are listed in a warning, and markers with neither end are ignored
		/// silently.
		/// </summary>
		private async Task RunPairAnalysisAsync(TargetSpectrumDefinition target, List<double> periods, IReadOnlyCollection<SeismicRecord> records)
		{
			CompareContext context = new CompareContext();
			context.Form = this;
			context.Target = target;
			context.Periods = periods;
			if (markers.Count == 0)
			{
				ShowError(Resources.Messages.LW());
				return;
			}
			HashSet<SeismicRecord> hashSet = new HashSet<SeismicRecord>(records);
			context.Records = new List<CurvePairing>();
			List<CurvePairing> list2 = new List<CurvePairing>();
			foreach (CurvePairing item in markers)
			{
				bool flag = hashSet.Contains(item.Start);
				bool flag2 = hashSet.Contains(item.End);
				if (flag && flag2)
				{
					context.Records.Add(item);
				}
				else if (flag || flag2)
				{
					list2.Add(item);
				}
			}
			if (context.Records.Count == 0)
			{
				ShowError(Resources.Messages.aYL());
				return;
			}
			if (list2.Count > 0)
			{
				string text = string.Join(Resources.Messages.GZ(), list2.Select(DelegateCache.Instance.GetPairingLabel));
				MessageDialogs.ShowMessage(this, Lang.Translate($"{list2.Count}{Resources.Messages.bdD()}{text}{Resources.Messages.E()}" + Resources.Messages.aVq()), Lang.Translate(Resources.Messages.LT()), MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
			// Earlier results and scaling are cleared before new scenarios are appended.
			ResetResults();
			ResetScaling();
			ExportProgress.Minimum = 0;
			ExportProgress.Maximum = Math.Max(1, context.Records.Count);
			ExportProgress.Value = 0;
			ExportProgress.Visible = true;
			ResetReportButton.Enabled = false;
			InfoLabel.Text = Lang.Translate((context.Records.Count != markers.Count) ? $"{Resources.Messages.bdd()}{context.Records.Count}{Resources.Messages.GF()}{markers.Count}{Resources.Messages.bdE()}" : $"{Resources.Messages.bdd()}{context.Records.Count}{Resources.Messages.bde()}");
			try
			{
				// ComputeModes runs once for all matching pairs. Its scenarios go into
				// alternativeScenarios before any outcome is computed.
				List<AlternativeScenario> scenarios = await Task.Run(() => context.ComputeModes());
				alternativeScenarios.AddRange(scenarios);
				int done = 0;
				foreach (AlternativeScenario scenario in scenarios)
				{
					ModeState state = new ModeState();
					state.Context = context;
					state.Modes = scenario;
					(SeismicRecord, string)[] pairs = new (SeismicRecord, string)[2]
					{
						(state.Modes.Edge.Start, Resources.Messages.bdF()),
						(state.Modes.Edge.End, Resources.Messages.bdf())
					};
					// Each scenario gives two outcomes, one for the pair's Start record and one
					// for its End record, each with its own label. They are awaited one after the
					// other.
					foreach (var (record, label) in pairs)
					{
						OutcomeComputation outcome = new OutcomeComputation
						{
							State = state,
							Record = record,
							Label = label
						};
						AnalysisResult2 result = await Task.Run(() => outcome.ComputeOutcome());
						SyncRecordData(result.Second);
						records2.Add(result);
						AppendResultRow(result);
					}
					done++;
					ExportProgress.Value = Math.Min(ExportProgress.Maximum, done);
					InfoLabel.Text = Lang.Translate($"{Resources.Messages.bdG()}{done}{Resources.Messages.GF()}{scenarios.Count}");
					RefreshResultsView();
					await Task.Yield();
				}
				// The summary range is the smallest lower value and the largest upper value over
				// all scenarios. If there are no scenarios, Min throws InvalidOperationException,
				// and the catch below reports it.
				double num = scenarios.Min(DelegateCache.Instance.GetScenarioLowerValue);
				double num2 = scenarios.Max(DelegateCache.Instance.GetScenarioUpperValue);
				InfoLabel.Text = Lang.Translate($"{Resources.Messages.bdg()}{scenarios.Count}{Resources.Messages.bdH()}{records2.Count}{Resources.Messages.bdh()}{Resources.Messages.bdI()}{FormatValue2(num)}{Resources.Messages.BGg()}{FormatValue2(num2)}{Resources.Messages.bdi()}{FormatValue2(alternativeSpectralMean)}{Resources.Messages.HN()}{Resources.Messages.Bpq()}{FormatValue2(alternativeSpectralRange * alternativeSpectralMean)}");
			}
			catch (Exception ex)
			{
				// Any failure in the computation is shown as an error. The finally block still
				// re-enables the button and hides the progress bar.
				ShowError(Resources.Messages.LX() + ex.Message);
			}
			finally
			{
				ResetReportButton.Enabled = true;
				ExportProgress.Visible = false;
				UpdateControlStates2();
			}
		}
	}
}
