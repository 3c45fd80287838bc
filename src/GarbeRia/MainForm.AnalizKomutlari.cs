/*
 * Handles the main form's long-running commands: exporting result data, writing a calculation
 * report, and running the per-record analysis. Each command checks its preconditions first and
 * asks the user for choices before doing any work. It then uses a busy flag (IsProfileLoaded) or a
 * live cancellation source (ChartCancellation) to block re-entry, builds its output on the UI
 * thread and moves only the slow write or analysis onto Task.Run. Cursor, Enabled state and the
 * flags are restored in finally blocks, so a failure or cancellation does not leave the form
 * locked.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Dialogs;
using Estimating;

namespace GarbeRia;

public partial class MainForm : Form
{
    /// <summary>
    /// The method is async void, so any exception escaping it would reach the message loop; the
    /// try/catch below turns failures into a status text and a message box instead.
    /// </summary>
    private async void ExportResultData()
    {
        // IsProfileLoaded works as a busy flag here: it is set for the whole export and cleared in
        // the finally, so a second export started meanwhile simply returns.
        if (IsProfileLoaded)
        {
            return;
        }
        if (!ValidateInputs())
        {
            return;
        }
        ExportFlags exportFlags;
        if (!ShowSelectionDialog(FileAction.DataExport, out exportFlags))
        {
            return;
        }
        ImageSaveDialog.Title = Lang.Translate(Resources.Messages.ExportDataDialogTitle());
        ImageSaveDialog.Filter = Lang.Translate(Resources.Messages.ExportDataFilter());
        ImageSaveDialog.DefaultExt = Resources.Messages.ExportDataExtension();
        ImageSaveDialog.FileName = Lang.Translate(Resources.Messages.ExportDataDefaultFileName());
        if (ImageSaveDialog.ShowDialog(this) != DialogResult.OK)
        {
            return;
        }
        // The cursor and Enabled state are saved before any change so the finally can put back
        // exactly what was there, not a fixed default.
        Cursor cursor = Cursor;
        bool enabled = base.Enabled;
        IsProfileLoaded = true;
        try
        {
            try
            {
                Cursor = Cursors.WaitCursor;
                statusLabel.Text = Lang.Translate(Resources.Messages.ExportingDataStatus());
                base.Enabled = false;
                string outputPath = ImageSaveDialog.FileName;
                DeferredWriteAction writeAction = new DeferredWriteAction();
                writeAction.Text = outputPath;
                // BuildReport runs on the UI thread while the form is disabled; only the file
                // write that follows is moved to the thread pool.
                writeAction.Writer = BuildReport(exportFlags);
                // The form is re-enabled before the background write. Re-entry is still blocked
                // because IsProfileLoaded stays true until the finally.
                base.Enabled = enabled;
                statusLabel.Text = Lang.Translate(Resources.Messages.WritingFileStatus());
                // Execute runs off the UI thread; after the await, execution resumes on the UI
                // context, so the status label and message box below are touched safely.
                await Task.Run(writeAction.Execute);
                statusLabel.Text = Lang.Translate(Resources.Messages.ExportCompletedStatus());
                MessageDialogs.ShowMessage(this, Lang.Translate(Resources.Messages.ExportSavedMessagePrefix() + ImageSaveDialog.FileName), Lang.Translate(Resources.Messages.ExportCaption()), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            catch (Exception ex)
            {
                statusLabel.Text = Lang.Translate(Resources.Messages.ExportFailedStatus());
                MessageDialogs.ShowMessage(this, Lang.Translate(Resources.Messages.ExportFailedMessagePrefix() + ex.Message), Lang.Translate(Resources.Messages.ExportCaption()), MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }
        finally
        {
            base.Enabled = enabled;
            IsProfileLoaded = false;
            Cursor = cursor;
        }
    }

    private async void ExportCalculationReport()
    {
        // The context is created before the guards so the outer finally can always reach it; its
        // ProgressDialog stays null until the save dialog is confirmed, which the null-conditional
        // Dispose allows for.
        ExportProgressContext progressContext = new ExportProgressContext();
        if (IsProfileLoaded)
        {
            return;
        }
        // A report needs both layer data and at least one analysis result; each missing piece gets
        // its own message and stops here.
        if (!HasData || Layers.Count == 0)
        {
            MessageDialogs.ShowMessage(this, Lang.Translate(Resources.Messages.NoLayerDataMessage()), Lang.Translate(Resources.Messages.CalculationReportCaption()), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            return;
        }
        if (groupsByName.Count == 0)
        {
            MessageDialogs.ShowMessage(this, Lang.Translate(Resources.Messages.NoAnalysisResultsMessage()), Lang.Translate(Resources.Messages.CalculationReportCaption()), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            return;
        }
        if (!ConfirmDiscardChanges(Lang.Translate(Resources.Messages.CalculationReportCaption())))
        {
            return;
        }
        ExportFlags exportFlags;
        if (!ShowSelectionDialog(FileAction.Report, out exportFlags))
        {
            return;
        }
        // The default file name suffix depends on whether any stored result reports itself as
        // selected for this form.
        string value = (groupsByName.Values.Any((AnalysisResult5 a) => a.IsSelectedIn(this)) ? Resources.Messages.ReportNamePrimarySuffix() : Resources.Messages.ReportNameAlternateSuffix());
        CsvSaveDialog.FileName = Lang.Translate(Resources.Messages.ReportFileNamePrefix() + value + Resources.Messages.ReportFileExtension());
        CsvSaveDialog.Filter = PdfSaveDialogs.LocalizeTitle(Resources.Messages.ReportFileFilter());
        if (CsvSaveDialog.ShowDialog(this) != DialogResult.OK)
        {
            return;
        }
        // The path is read through PdfSaveDialogs.GetSaveFileName rather than from the dialog
        // directly. The cancel handler deletes this same path.
        string savePath = PdfSaveDialogs.GetSaveFileName(CsvSaveDialog);
        Cursor cursor = Cursor;
        progressContext.ProgressDialog = new ReportProgressForm();
        // Two nested try blocks: the inner finally closes the progress window and restores the
        // form, and the outer finally disposes the window even if closing it throws.
        try
        {
            bool enabled = base.Enabled;
            IsProfileLoaded = true;
            try
            {
                Cursor = Cursors.WaitCursor;
                statusLabel.Text = Lang.Translate(Resources.Messages.PreparingReportStatus());
                progressContext.ProgressDialog.Show(this);
                base.Enabled = false;
                // Progress is given as fixed percentages: 5 at the start, 94 before saving and 100
                // when done. The callback passed to BuildReport reports what happens in between.
                progressContext.ProgressDialog.SetProgress(5, Resources.Messages.ReportProgressStart());
                DeferredCall reportCall = new DeferredCall();
                reportCall.Argument = savePath;
                reportCall.Service = BuildReport(exportFlags, progressContext.ReportProgress);
                base.Enabled = enabled;
                progressContext.ProgressDialog.SetProgress(94, Resources.Messages.ReportProgressSaving());
                await Task.Run(reportCall.Invoke2);
                progressContext.ProgressDialog.SetProgress(100, Resources.Messages.ReportProgressDone());
                statusLabel.Text = Lang.Translate(Resources.Messages.ReportSavedStatus());
                progressContext.ProgressDialog.Hide();
                string arg = PdfSaveDialogs.ResolveSavePath(this, CsvSaveDialog);
                MessageDialogs.ShowMessage(this, Lang.Translate(Resources.Messages.ReportSavedMessagePrefix() + arg), Lang.Translate(Resources.Messages.ReportCaption()), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            catch (OperationCanceledException)
            {
                statusLabel.Text = Lang.Translate(Resources.Messages.ReportCancelledStatus());
                try
                {
                    // Errors while deleting the partial file are swallowed so that cleanup cannot
                    // hide the cancellation message.
                    if (File.Exists(savePath))
                    {
                        File.Delete(savePath);
                    }
                }
                catch
                {
                }
                MessageDialogs.ShowMessage(this, Lang.Translate(Resources.Messages.ReportCancelledMessage()), Lang.Translate(Resources.Messages.ReportCaption()), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            catch (Exception ex)
            {
                statusLabel.Text = Lang.Translate(Resources.Messages.ReportFailedStatus());
                MessageDialogs.ShowMessage(this, Lang.Translate(Resources.Messages.ReportFailedMessagePrefix() + ex.Message), Lang.Translate(Resources.Messages.ReportCaption()), MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            finally
            {
                base.Enabled = enabled;
                IsProfileLoaded = false;
                // The window may already have been disposed, for example if the user closed it, so
                // Close is only called when it is still alive.
                if (!progressContext.ProgressDialog.IsDisposed)
                {
                    progressContext.ProgressDialog.Close();
                }
                Cursor = cursor;
            }
        }
        finally
        {
            progressContext.ProgressDialog?.Dispose();
        }
    }

    private async void OnRunAnalysisClicked(object? sender, EventArgs? e)
    {
        // While ChartCancellation is non-null a run is in progress, so the same button acts as
        // Cancel and no second run can start.
        if (ChartCancellation != null)
        {
            OnCancelClicked(sender, e);
            return;
        }
        if (!HasData || Layers.Count == 0)
        {
            MessageDialogs.ShowMessage(this, Lang.Translate(Resources.Messages.NoLayersForAnalysisMessage()), Lang.Translate(Resources.Messages.AnalysisCaption()), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            mainTabs2.SelectedTab = PrintMarginTab;
            return;
        }
        if (!CanAnalyzeProjects())
        {
            MessageDialogs.ShowMessage(this, Lang.Translate($"{Resources.Messages.LayerModelCountPrefix()}{resultsById.Count}{Resources.Messages.CountSeparator()}{Layers.Count}{Resources.Messages.LayerModelCountSuffix()}"), Lang.Translate(Resources.Messages.AnalysisWarningCaption()), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            mainTabs2.SelectedTab = PrintMarginTab;
            ShortcutTabs.SelectedTab = PrintChartTab;
            return;
        }
        if (!ConfirmAnalysisStart(true))
        {
            return;
        }
        // Index 1 of ModeSelector selects the batch path. A true result from ValidateDamping stops
        // it, and the single-record checks below are skipped.
        if (ModeSelector.SelectedIndex == 1)
        {
            if (ValidateDamping())
            {
                return;
            }
            await RunBatchAnalysisAsync();
            return;
        }
        // A layer whose ShearVelocity is exactly 0 blocks the run before any state is cleared.
        if (Layers.Any((SoilLayer3 a) => a.ShearVelocity == 0))
        {
            MessageDialogs.ShowMessage(this, Lang.Translate(Resources.Messages.MissingLayerValueMessage()), Lang.Translate(Resources.Messages.LayerDataCaption()), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            return;
        }
        // The checked items become strings, with null mapped to an empty string. Only names for
        // which HasSource is true are kept, and duplicates differing only in case are dropped, so
        // "A" and "a" count as one record.
        List<string> items = (from a in PrintSectionList.CheckedItems.Cast<object>().Select((object a) => a?.ToString() ?? string.Empty)
                              where HasSource(a)
                              select a).Distinct(StringComparer.OrdinalIgnoreCase).ToList();
        if (items.Count == 0)
        {
            MessageDialogs.ShowMessage(this, Lang.Translate(Resources.Messages.NoRecordSelectedMessage()), Lang.Translate(Resources.Messages.RecordSelectionCaption()), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            return;
        }
        // Input tabs and the run button are disabled for the whole loop. The finally re-enables
        // the tabs and calls RestoreRunControls on both success and failure.
        runButton.Enabled = false;
        PrintGeneralTab.Enabled = false;
        PrintMarginTab.Enabled = false;
        PrintHeaderTab.Enabled = false;
        PrepareRun();
        ShowProgress(0, items.Count);
        ProcessedCount = 0;
        FailedCount = 0;
        // Earlier results are cleared before the loop, so groupsByName ends up holding only the
        // records of this run.
        groupsByName.Clear();
        BuildStepSeries(items);
        currentResult = null;
        ClearResultViews();
        PrintSheetListGrid.Rows.Clear();
        ModeDescriptionLabel.Text = Lang.Translate(Resources.Messages.AnalysisStartingText());
        statusLabel.Text = Lang.Translate(Resources.Messages.AnalysisRunningStatus());
        try
        {
            AnalysisContext2 context = new AnalysisContext2();
            context.Form = this;
            // ChartCancellation was null when the run started, so it must have been set up by the
            // preparation calls above before its token is read here.
            context.CancelToken = ChartCancellation.Token;
            context.Token = BuildAnalysisOptions2();
            int processed = 0;
            {
                foreach (string filePath in items)
                {
                    AnalysisRunner3 runner = new AnalysisRunner3();
                    runner.Context = context;
                    runner.Record = entriesByName[filePath];
                    // Percent is processed * 100 / count, rounded; with 3 records and 1 done this
                    // gives 33. Math.Max(1, ...) guards the division even though count is already
                    // known to be non-zero.
                    int value = (int)Math.Round((double)processed * 100.0 / (double)Math.Max(1, items.Count));
                    ModeDescriptionLabel.Text = Lang.Translate($"{Resources.Messages.AnalyzingRecordPrefix()}{filePath}{Resources.Messages.RecordPositionPrefix()}{processed + 1}{Resources.Messages.CountSeparator()}{items.Count}{Resources.Messages.CompletedCountPrefix()}{processed}{Resources.Messages.CountSeparator()}{items.Count}{Resources.Messages.PercentPrefix()}{value}");
                    ShowProgress(processed, items.Count);
                    // Yielding lets the label and progress changes repaint before the next
                    // analysis starts.
                    await Task.Yield();
                    // The token given to Task.Run only stops a task that has not yet started; the
                    // runner also receives it through Context, for cancellation during the run.
                    AnalysisResult5 result = await Task.Run(runner.RunAnalysis, runner.Context.CancelToken);
                    // Results are keyed by record name, so the later lookups and the IsAnalyzed
                    // count use the same names as the checked list.
                    groupsByName[filePath] = result;
                    processed++;
                    ShowProgress(processed, items.Count);
                    value = (int)Math.Round((double)processed * 100.0 / (double)Math.Max(1, items.Count));
                    ModeDescriptionLabel.Text = Lang.Translate($"{Resources.Messages.ProgressCountPrefix()}{processed}{Resources.Messages.CountSeparator()}{items.Count}{Resources.Messages.PercentPrefix()}{value}");
                    await Task.Delay(25);
                }
            }
            // The refresh calls run only after every record is done, so the views are rebuilt once
            // from the complete result set.
            RefreshLayerTable();
            RefreshLayerChart();
            RefreshGrid();
            RefreshRangeInputs();
            ClearResultViews();
            UpdateResultControls();
            RefreshManualOptions();
            InvalidateAllControls();
            mainTabs2.SelectedTab = PrintPreviewTab;
            ExportTabs.SelectedTab = PrintSheetTab01;
            int analyzedCount = groupsByName.Values.Count((AnalysisResult5 a) => a.IsAnalyzed);
            ModeDescriptionLabel.Text = Lang.Translate(Resources.Messages.AnalysisDoneRecordsPrefix() + items.Count + Resources.Messages.AnalyzedCountPrefix() + analyzedCount + Resources.Messages.CountSeparator() + items.Count + Resources.Messages.AnalysisDoneSuffix());
            // Green means every selected record was analyzed; with 4 records and 3 analyzed the
            // label turns dark orange.
            ModeDescriptionLabel.ForeColor = ((analyzedCount == items.Count) ? Color.DarkGreen : Color.DarkOrange);
            statusLabel.Text = Lang.Translate(Resources.Messages.AnalysisCompletedStatus());
            UpdateControlsEnabled();
            TopluSpektrumHesabiniGuncelle();
            SismikCozumUiGuncelle();
            ExportReport();
            ReportProgress();
            ShowReport();
        }
        catch (OperationCanceledException)
        {
            ReportLoadStatus(Resources.Messages.AnalysisCancelledText());
        }
        catch (Exception ex)
        {
            ModeDescriptionLabel.Text = Lang.Translate(Resources.Messages.AnalysisErrorPrefix() + ex.Message);
            ModeDescriptionLabel.ForeColor = Color.Firebrick;
            statusLabel.Text = Lang.Translate(Resources.Messages.AnalysisFailedStatus());
            MessageDialogs.ShowMessage(this, Lang.Translate(ex.Message), Lang.Translate(Resources.Messages.AnalysisErrorCaption()), MessageBoxButtons.OK, MessageBoxIcon.Hand);
        }
        finally
        {
            // FinishRun and RestoreRunControls run on every exit path after the loop started, so
            // the form returns to its idle state whatever the outcome.
            FinishRun();
            PrintGeneralTab.Enabled = true;
            PrintMarginTab.Enabled = true;
            PrintHeaderTab.Enabled = true;
            RestoreRunControls();
        }
    }
}
