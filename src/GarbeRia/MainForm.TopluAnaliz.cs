/*
 * Runs one analysis per checked, known entry and shows the combined results. Guard checks reject
 * the run first, with a dialog. The code then disables part of the UI and clears earlier results.
 * Each entry's analysis runs on a thread-pool task, one after another, and its result is stored in
 * groupsByName under its key. Progress<T> callbacks update the label while an item runs. After the
 * loop, the result views are refreshed and a summary is written. The finally block re-enables the
 * disabled controls on every path that got past the guards.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Dialogs;
using Messages = GarbeRia.Resources.Messages;


namespace GarbeRia
{
    public partial class MainForm : Form
    {
        private async Task RunBatchAnalysisAsync()
        {
            // Each guard returns before any state changes, so a rejected call never reaches the
            // cleanup in finally.
            if (!HasData || Layers.Count == 0)
            {
                MessageDialogs.ShowMessage(this, Lang.Translate(Messages.awc()), Lang.Translate(Messages.ahV()), MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            if (!CanAnalyzeProjects())
            {
                // The warning text includes resultsById.Count and Layers.Count, so the user sees
                // both counts.
                MessageDialogs.ShowMessage(this, Lang.Translate(Messages.bdJ() + resultsById.Count + Messages.GF() + Layers.Count + Messages.bdj()), Lang.Translate(Messages.bdK()), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            if (Layers.Any(DelegateCache.Instance.HasFewPoints))
            {
                MessageDialogs.ShowMessage(this, Lang.Translate(Messages.aFi()), Lang.Translate(Messages.aiV()), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // Checked items are turned into text and filtered by IsKnownKey. Duplicates that
            // differ only in case are dropped, and the first occurrence keeps its place, so each
            // key is analysed once, in list order.
            List<string> keys = PrintSectionList.CheckedItems.Cast<object>().Select(ObjectToText).Where(IsKnownKey).Distinct(StringComparer.OrdinalIgnoreCase)
                .ToList();
            if (keys.Count == 0)
            {
                MessageDialogs.ShowMessage(this, Lang.Translate(Messages.LF()), Lang.Translate(Messages.Ro()), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // These controls are switched off before the try block, and finally switches the tabs
            // back on.
            runButton.Enabled = false;
            PrintGeneralTab.Enabled = false;
            PrintMarginTab.Enabled = false;
            PrintHeaderTab.Enabled = false;
            PrepareRun();
            ShowProgress(0, keys.Count);
            // Results from an earlier run are cleared so the new summary counts only this run's
            // keys.
            groupsByName.Clear();
            BuildStepSeries(keys);
            currentResult = null;
            RefreshSelection();
            PrintSheetListGrid.Rows.Clear();
            PrintSheetMatrixGrid.Rows.Clear();
            ModeDescriptionLabel.Text = Lang.Translate(Messages.aFd());
            ModeDescriptionLabel.ForeColor = Color.DarkOrange;
            statusLabel.Text = Lang.Translate(Messages.aFs());
            try
            {
                // The token is read once and passed both to Task.Run and to RunAnalysis. A
                // cancellation surfaces at the await as OperationCanceledException.
                CancellationToken cancelToken = ChartCancellation.Token;
                var runOptions = BuildAnalysisOptions();
                int index = 0;
                foreach (string code in keys)
                {
                    var source = entriesByName[code];
                    // Shows the progress reached before this item starts, e.g. index 2 of 5 keys
                    // gives 40. Math.Max guards against a zero divisor.
                    int percent = (int)Math.Round(index * 100.0 / Math.Max(1, keys.Count));
                    ModeDescriptionLabel.Text = Lang.Translate(Messages.JE()) + Messages.Bx() + code + Messages.cu() + (index + 1) + Messages.GF() + keys.Count + Messages.Btu() + Lang.Translate(Messages.JG()) + Messages.Dj() + index + Messages.GF() + keys.Count + Messages.bDR() + percent;
                    ShowProgress(index, keys.Count);
                    // Yields to the UI loop so the label and progress bar can repaint before the
                    // item starts.
                    await Task.Yield();
                    // Captures the item's position, because a queued progress callback may run
                    // after index has been incremented.
                    int itemIndex = index;
                    Progress<AnalysisProgress2> progress = new Progress<AnalysisProgress2>(delegate(AnalysisProgress2 x)
                    {
                        // A TotalSteps of zero or less reports 0. Otherwise, 3 of 8 steps gives
                        // 37.5, which Math.Round's default banker's rounding turns into 38.
                        int stepPercent = (int)Math.Round((x.TotalSteps <= 0) ? 0.0 : ((double)x.PerformedSteps * 100.0 / Math.Max(1, x.TotalSteps)));
                        ShowProgress(itemIndex, keys.Count);
                        ModeDescriptionLabel.Text = Lang.Translate(Messages.JE()) + Messages.Co2() + code + Messages.cu() + (itemIndex + 1) + Messages.GF() + keys.Count + Messages.Btu() + x.Phase + Messages.SQ() + x.SubIndex + Messages.Co2() + x.SubCount + Messages.bDR() + stepPercent + Messages.YY();
                    });
                    // Exceptions thrown inside RunAnalysis come back through this await and land
                    // in the catch blocks below.
                    AnalysisResult5 flow = await Task.Run((Func<AnalysisResult5>)(() => RunAnalysis(source, runOptions, progress, cancelToken)), cancelToken);
                    groupsByName[code] = flow;
                    // index only moves forward after a result has been stored, so a failing item
                    // leaves the count at the items completed.
                    int current = index;
                    index = current + 1;
                    ShowProgress(index, keys.Count);
                    // After the last item, index equals keys.Count, so this shows 100.
                    int donePercent = (int)Math.Round(index * 100.0 / Math.Max(1, keys.Count));
                    ModeDescriptionLabel.Text = Lang.Translate(Messages.bdk() + index + Messages.GF() + keys.Count + Messages.bDR() + donePercent);
                    await Task.Delay(25);
                }
                RefreshSummary();
                RefreshDetails();
                RefreshGrid();
                RefreshCharts();
                RefreshSelection();
                UpdateResultTabs();
                RefreshSites();
                RefreshExportOptions();
                InvalidateAllControls();
                mainTabs2.SelectedTab = PrintPreviewTab;
                // If any stored result passes the HasEntriesAlt check, other export and
                // print-sheet tabs are selected.
                bool flag = groupsByName.Values.Any(DelegateCache.Instance.HasEntriesAlt);
                ExportTabs.SelectedTab = (flag ? PrintSheetTab11 : PrintSheetTab01);
                if (flag)
                {
                    PrintSheetTabs.SelectedTab = PrintSheetTab17;
                    RefreshSites();
                }
                else if (runOptions.GetIsLocked())
                {
                    ModeDescriptionLabel.Text = Lang.Translate(Messages.aFk() + GetValidationMessage());
                    ModeDescriptionLabel.ForeColor = Color.DarkOrange;
                }
                UpdateControlsEnabled();
                TopluSpektrumHesabiniGuncelle();
                SismikCozumUiGuncelle();
                // okCount counts results that pass IsRecordCheckedFlag. The label turns green only
                // when every key passes.
                int okCount = groupsByName.Values.Count(DelegateCache.Instance.IsRecordCheckedFlag);
                // When the options are locked and no result set the flag, the validation message
                // replaces the normal summary.
                if (runOptions.GetIsLocked() && !flag)
                {
                    ModeDescriptionLabel.Text = Lang.Translate(Messages.aFk() + GetValidationMessage());
                    ModeDescriptionLabel.ForeColor = Color.DarkOrange;
                    statusLabel.Text = Lang.Translate(Messages.aFl());
                }
                else
                {
                    ModeDescriptionLabel.Text = Lang.Translate(Messages.bdL() + keys.Count + Messages.bdl() + okCount + Messages.GF() + keys.Count + Messages.FO());
                    ModeDescriptionLabel.ForeColor = ((okCount == keys.Count) ? Color.DarkGreen : Color.DarkOrange);
                    statusLabel.Text = Lang.Translate(Messages.aFr());
                }
            }
            catch (OperationCanceledException)
            {
                // Cancellation only reports a status and shows no error dialog.
                ReportLoadStatus(Messages.JE());
            }
            catch (Exception ex)
            {
                // Any other failure updates the label and status, then shows the exception message
                // in an error dialog.
                ModeDescriptionLabel.Text = Lang.Translate(Messages.aFj() + ex.Message);
                ModeDescriptionLabel.ForeColor = Color.Firebrick;
                statusLabel.Text = Lang.Translate(Messages.aFg());
                MessageDialogs.ShowMessage(this, Lang.Translate(ex.Message), Lang.Translate(Messages.bdM()), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                // Runs after success, cancellation or error alike.
                FinishRun();
                PrintGeneralTab.Enabled = true;
                PrintMarginTab.Enabled = true;
                PrintHeaderTab.Enabled = true;
                RestoreRunControls();
            }
        }
    }
}
