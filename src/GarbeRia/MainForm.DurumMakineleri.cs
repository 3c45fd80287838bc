/*
 * Runs several long form actions as async state machines: a batch analysis of checked records, a
 * comparison quality report, a record import, a sequential re-analysis of checked records and a
 * scaling import shown at startup. Each struct keeps its progress in State, where 0 (and 1 in the
 * batch analysis) marks a suspension at an await, -2 a finished machine and other values running
 * code. MoveNext is re-entered when an awaited task completes. Every control update happens inside
 * MoveNext, while heavy work sits behind the awaits. Finally blocks restore controls or dispose
 * objects only when the machine is leaving for good. Reference fields are cleared before the
 * builder is signalled.
 */
using Dialogs;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace GarbeRia;

public partial class MainForm : Form
{
    private partial struct AnalysisRunStateMachine : IAsyncStateMachine
    {
        /// <summary>
        /// Drives the batch run. On a fresh start Prepare validates input and sets up the run. Then
        /// each checked record is announced, the machine yields once, the record is analysed on the
        /// thread pool and the result is merged into owner.records2. Last, a summary and a text
        /// report are written. A resume with State 0 re-enters at the yield and State 1 at the
        /// analysis await.
        /// </summary>
        void IAsyncStateMachine.MoveNext()
        {
            int state = State;
            MainForm owner = Owner;
            try
            {
                // The unsigned cast folds two tests into one: state 0 or 1 means a resume, so
                // setup is skipped. Any other value, including -1, runs Prepare, and a false
                // result ends the machine normally with no report.
                bool ready = (uint)state <= 1u || Prepare(owner);
                if (ready)
                {
                    try
                    {
                        // Only a fresh start resets the loop index; on a resume index still points
                        // at the record that was in progress.
                        if ((uint)state > 1u)
                        {
                            index = 0;
                        }

                        while (index < files.Count)
                        {
                            // State 1 means the analysis await is being resumed, so the
                            // announce-and-yield step for this record has already run and is
                            // skipped.
                            if (state != 1)
                            {
                                YieldAwaitable.YieldAwaiter yieldAwaiter;
                                if (state == 0)
                                {
                                    yieldAwaiter = resumeYield;
                                    resumeYield = default;
                                    state = State = -1;
                                }
                                else
                                {
                                    // Each record gets its own worker carrying the shared input;
                                    // session lives in a field so the resumed MoveNext can still
                                    // reach it.
                                    session = new ItemWorker
                                    {
                                        Parameters = input,
                                        FirstRecord = files[index]
                                    };
                                    // The progress text is built from the one-based position, the
                                    // total and the record name, e.g. the second of five records
                                    // shows 2 and 5.
                                    owner.InfoLabel.Text = Lang.Translate((index + 1) + Resources.Messages.Bfi() + files.Count + Resources.Messages.Bx() + session.FirstRecord.Name + Resources.Messages.bdn());
                                    // Yielding gives the message loop a turn so the new label text
                                    // can paint before the heavy work starts. A YieldAwaiter never
                                    // reports IsCompleted, so this branch always suspends with
                                    // State 0.
                                    yieldAwaiter = Task.Yield().GetAwaiter();
                                    if (!yieldAwaiter.IsCompleted)
                                    {
                                        state = State = 0;
                                        resumeYield = yieldAwaiter;
                                        Builder.AwaitUnsafeOnCompleted(ref yieldAwaiter, ref this);
                                        return;
                                    }
                                }

                                yieldAwaiter.GetResult();
                            }

                            try
                            {
                                TaskAwaiter<AnalysisResult2> awaiter;
                                if (state == 1)
                                {
                                    awaiter = resultAwaiter;
                                    resultAwaiter = default;
                                    state = State = -1;
                                }
                                else
                                {
                                    // A result collected by Prepare for the same record is reused.
                                    // Its Second record becomes the worker's SecondRecord; without
                                    // one, the record is paired with itself.
                                    currentResult = results.TryGetValue(session.FirstRecord, out var previous) ? previous : null;
                                    session.SecondRecord = currentResult?.Second ?? session.FirstRecord;
                                    // BuildPair runs on a thread-pool thread, and the continuation
                                    // returns through the captured context so the control updates
                                    // below stay on the form's thread.
                                    awaiter = Task.Run<AnalysisResult2>(session.BuildPair).GetAwaiter();
                                    if (!awaiter.IsCompleted)
                                    {
                                        state = State = 1;
                                        resultAwaiter = awaiter;
                                        Builder.AwaitUnsafeOnCompleted(ref awaiter, ref this);
                                        return;
                                    }
                                }

                                AnalysisResult2 result = awaiter.GetResult();
                                // Names from the earlier result go in front of the new ones, e.g.
                                // earlier [a, b] and new [c] give [a, b, c]; an empty earlier list
                                // adds nothing.
                                if (currentResult != null && currentResult.Names.Count > 0)
                                {
                                    result.Names.InsertRange(0, currentResult.Names);
                                }

                                // The result's Second record is synced to the form before the
                                // result is stored and shown as a row.
                                owner.SyncRecordData(result.Second);
                                owner.records2.Add(result);
                                owner.AppendResultRow(result);
                                // Cleared so the next record cannot pick up this record's earlier
                                // result.
                                currentResult = null;
                            }
                            catch (Exception ex)
                            {
                                // A failure in the analysis or in the updates above for one record
                                // is kept as name plus message, and the loop goes on to the next
                                // record.
                                errors.Add(string.Concat(session.FirstRecord.Name, Resources.Messages.Bx(), ex.Message));
                            }

                            // Progress counts processed records whether they succeeded or failed,
                            // capped at Maximum, e.g. with three files it reads 1, 2, 3.
                            owner.ExportProgress.Value = Math.Min(owner.ExportProgress.Maximum, index + 1);
                            // The results view refreshes after every record, including a failed
                            // one.
                            owner.RefreshResultsView();
                            session = null;
                            index++;
                        }
                    }
                    finally
                    {
                        // A negative state means the loop is being left for good, either finished
                        // or through an exception. At an await the state is 0 or 1, and the button
                        // and progress bar must stay as they are until the run ends.
                        if (state < 0)
                        {
                            owner.ResetReportButton.Enabled = true;
                            owner.ExportProgress.Visible = false;
                        }
                    }

                    // The summary and report are built from owner.records2 as it stands after the
                    // loop.
                    if (owner.records2.Count > 0)
                    {
                        // Counts the results that pass the acceptance check and averages three
                        // per-result values. Average needs at least one element, which the count
                        // check above guarantees.
                        int accepted = owner.records2.Count(DelegateCache.Instance.IsSegmentAccepted);
                        double averageFirst = owner.records2.Average(DelegateCache.Instance.GetSegmentValue4);
                        double averageSecond = owner.records2.Average(DelegateCache.Instance.GetSegmentValue5);
                        double averageCount = owner.records2.Average(DelegateCache.Instance.GetSegmentCount1);
                        string head = Resources.Messages.bdO() + accepted + Resources.Messages.GF() + owner.records2.Count;
                        // When every result is accepted, one fixed message is used; otherwise the
                        // rejected count is shown, e.g. 4 accepted of 5 gives 1.
                        string rejected = accepted >= owner.records2.Count
                            ? Resources.Messages.ai()
                            : Resources.Messages.bdo() + (owner.records2.Count - accepted) + Resources.Messages.cO();
                        string averages = Resources.Messages.bdP() + averageCount.ToString(Resources.Messages.cK()) + Resources.Messages.bdp() + FormatValue2(averageFirst) + Resources.Messages.bdQ() + FormatValue2(averageSecond);
                        owner.InfoLabel.Text = Lang.Translate(string.Concat(head, rejected, averages));

                        // The report opens with the run path chosen in Prepare, then the input
                        // settings, then one line per result and finally the collected errors.
                        StringBuilder report = new StringBuilder();
                        report.AppendLine(Resources.Messages.bdq() + currentPath.ToUpperInvariant());
                        report.AppendLine(Resources.Messages.bdR() + FormatValue2(input.Damping2) + Resources.Messages.BGg() + FormatValue2(input.Scale2) + Resources.Messages.Bcl());
                        report.AppendLine(Resources.Messages.bdr() + FormatValue2(input.Profile.Alpha));
                        report.AppendLine(Resources.Messages.bdS() + FormatValue2(input.Target.DampingPercent));
                        report.AppendLine(Resources.Messages.bds() + FormatValue2(input.Profile.Beta) + Resources.Messages.BHo() + FormatValue2(input.Profile.Gamma) + Resources.Messages.bdT());
                        report.AppendLine(Resources.Messages.bdt() + input.Profile.Steps);
                        // Epsilon uses an explicit format string and the invariant culture, so its
                        // text does not depend on the user's locale.
                        report.AppendLine(Resources.Messages.bdU() + input.Profile.Epsilon.ToString(Resources.Messages.bDQ(), CultureInfo.InvariantCulture));
                        report.AppendLine(Resources.Messages.bdu() + input.Profile.Horizon);
                        report.AppendLine(Resources.Messages.bdV() + (input.Profile.Smooth ? Resources.Messages.Op() : Resources.Messages.zW()));
                        report.AppendLine(Resources.Messages.bdv() + FormatValue2(input.Profile.Bias));
                        report.AppendLine();
                        foreach (AnalysisResult2 item in owner.records2)
                        {
                            report.AppendLine(item.First.Name + Resources.Messages.BgZ() + FormatSummary(item)
                                + Resources.Messages.bdW() + item.SampleCount
                                + Resources.Messages.bdw() + item.Unit
                                + Resources.Messages.bdX() + FormatValue2(item.Offset)
                                + Resources.Messages.bdx() + FormatValue2(item.Scale)
                                + Resources.Messages.bdY() + FormatValue2(item.Tension)
                                + Resources.Messages.bdy() + FormatValue2(item.Period)
                                + Resources.Messages.bdZ() + item.Label
                                + Resources.Messages.bdz() + FormatValue2(item.Spacing)
                                + Resources.Messages.bEA() + FormatValue2(item.Threshold)
                                + Resources.Messages.bEa() + item.Names.Count);
                        }

                        if (errors.Count > 0)
                        {
                            // All per-record errors are joined with one separator into a single
                            // report line.
                            report.AppendLine(string.Concat(Resources.Messages.bEB(), string.Join(Resources.Messages.GZ(), errors)));
                        }

                        owner.AppendStatus(report.ToString());
                        // The cache button is enabled only once at least one result exists.
                        owner.ClearCacheButton.Enabled = true;
                        string horizonText = Resources.Messages.bEC() + input.Profile.Horizon + Resources.Messages.bEc();
                        string rangeText = Resources.Messages.bED() + FormatValue2(input.Profile.Beta) + Resources.Messages.bEd() + FormatValue2(input.Profile.Gamma) + Resources.Messages.bEE();
                        owner.AppendLogEntry(Resources.Messages.kJ(), string.Concat(Resources.Messages.bEb(), horizonText, rangeText));
                    }
                    else
                    {
                        // With no results only a fixed message is shown; no report or log entry is
                        // written.
                        owner.InfoLabel.Text = Lang.Translate(Resources.Messages.apP());
                    }

                    // Errors are also reported outside the report, so they appear even when no
                    // result was produced.
                    if (errors.Count > 0)
                    {
                        owner.AppendStatus(string.Concat(Resources.Messages.bEe(), string.Join(Resources.Messages.GZ(), errors)));
                    }

                    owner.RefreshResultsView();
                }
            }
            catch (Exception exception)
            {
                // When an exception escapes the per-record handling, the machine is marked
                // finished, its reference fields are dropped and the exception goes to the
                // builder.
                State = -2;
                input = null;
                files = null;
                results = null;
                currentPath = null;
                errors = null;
                Builder.SetException(exception);
                return;
            }

            // Normal completion, including a Prepare that returned false, also clears the fields
            // before signalling the builder.
            State = -2;
            input = null;
            files = null;
            results = null;
            currentPath = null;
            errors = null;
            Builder.SetResult();
        }

        /// <summary>
        /// Validates the form's settings and builds the shared input for a run. Any failed check
        /// shows an error and returns false before the progress bar and reset button are changed,
        /// so the finally block in MoveNext has nothing to restore.
        /// </summary>
        private bool Prepare(MainForm owner)
        {
            input = new AnalysisInput();
            if (owner.IsSpectrumValid)
            {
                owner.RestoreResults();
            }

            if (owner.targetSpectrum == null)
            {
                owner.ShowError(Resources.Messages.awl());
                return false;
            }

            // Both values must be finite and in the range (0, 100], e.g. 5 passes, while 0, 120 or
            // NaN shows an error.
            double firstPercent = owner.seismicModel.B();
            double secondPercent = owner.seismicModel.b();
            if (!double.IsFinite(firstPercent) || firstPercent <= 0.0 || firstPercent > 100.0 || !double.IsFinite(secondPercent) || secondPercent <= 0.0 || secondPercent > 100.0)
            {
                owner.ShowError(Resources.Messages.Ol());
                return false;
            }

            owner.RefreshInputState();
            // Both boxes must parse to finite numbers, with the first positive and the second
            // strictly larger, e.g. 0.1 and 2.0 pass, 2.0 and 2.0 fail. A failed parse
            // short-circuits the rest of the test.
            if (!TryParseNumber(owner.ReportAuthorBox.Text, out input.Damping2) || !TryParseNumber(owner.ReportSiteBox.Text, out input.Scale2) || !double.IsFinite(input.Damping2) || !double.IsFinite(input.Scale2) || input.Damping2 <= 0.0 || input.Scale2 <= input.Damping2)
            {
                owner.ShowError(Resources.Messages.apO());
                return false;
            }

            input.Target = owner.targetSpectrum;
            double minPeriod = input.Target.Periods.Min();
            double maxPeriod = input.Target.Periods.Max();
            // The requested range must lie inside the target's period range, with 1E-10 slack for
            // rounding; e.g. periods 0.02 to 4.0 reject a second value of 4.5.
            if (input.Damping2 < minPeriod - 1E-10 || input.Scale2 > maxPeriod + 1E-10)
            {
                owner.ShowError(Resources.Messages.bdm() + FormatValue2(minPeriod) + Resources.Messages.BGg() + FormatValue2(maxPeriod) + Resources.Messages.BGH());
                return false;
            }

            // ToList copies the checked records, so later changes to the check list do not alter
            // the batch being run.
            files = owner.ReportSectionList.CheckedItems.Cast<SeismicRecord>().ToList();
            if (files.Count == 0)
            {
                owner.ShowError(Resources.Messages.apQ());
                return false;
            }

            // The profile is read from the model once, so every record in the batch uses the same
            // settings.
            input.Profile = new AnalysisInput2
            {
                Rounds = owner.seismicModel.a(),
                Alpha = owner.seismicModel.hjd(),
                Beta = firstPercent,
                Gamma = secondPercent,
                Steps = owner.seismicModel.c(),
                Epsilon = owner.seismicModel.D(),
                Horizon = owner.seismicModel.d(),
                Lag = owner.seismicModel.E(),
                Bias = owner.seismicModel.e(),
                MaxIterations = owner.seismicModel.F(),
                Smooth = owner.seismicModel.f(),
                Clamp = owner.seismicModel.G()
            };
            // When G() returns true, earlier results whose Title starts with a fixed prefix are
            // keyed by their First record; a later entry for the same record replaces an earlier
            // one.
            results = new Dictionary<SeismicRecord, AnalysisResult2>();
            if (owner.seismicModel.G())
            {
                foreach (AnalysisResult2 previous in owner.records2)
                {
                    if (previous.Title.StartsWith(Resources.Messages.Bfs(), StringComparison.OrdinalIgnoreCase))
                    {
                        results[previous.First] = previous;
                    }
                }
            }

            // The earlier results are gathered from owner.records2 before ResetResults runs, and
            // the loop later looks them up by record.
            owner.ResetResults();
            owner.ReportPreviewValueColumn.HeaderText = Lang.Translate(Resources.Messages.axO());
            owner.ExportProgress.Minimum = 0;
            owner.ExportProgress.Maximum = files.Count;
            owner.ExportProgress.Value = 0;
            owner.ExportProgress.Visible = true;
            // The button stays disabled and the progress bar visible until the loop's finally
            // block reverses both.
            owner.ResetReportButton.Enabled = false;
            // currentPath is one of two messages, chosen by whether Rounds is 1; it heads both the
            // status text and the final report.
            currentPath = input.Profile.Rounds == 1 ? Resources.Messages.BHN() : Resources.Messages.BHm();
            owner.InfoLabel.Text = Lang.Translate(currentPath + Resources.Messages.bdN() + files.Count + Resources.Messages.BoV());
            // errors collects per-record failures for the report and the status output.
            errors = new List<string>();
            return true;
        }

        [DebuggerHidden]
        void IAsyncStateMachine.SetStateMachine(IAsyncStateMachine stateMachine)
        {
            Builder.SetStateMachine(stateMachine);
        }
    }

    [StructLayout(LayoutKind.Auto)]
    private struct CalculationReportStateMachine : IAsyncStateMachine
    {
        /// <summary>
        /// 0 marks a suspension at the LoadSitesAsync await and -2 a finished machine; any other
        /// value starts a fresh run.
        /// </summary>
        public int State;
        public AsyncVoidMethodBuilder Builder;
        public MainForm Owner;
        private SeismicRecord currentItem;
        /// <summary>
        /// Holds the pending LoadSitesAsync awaiter while suspended; it is cleared on resume.
        /// </summary>
        private TaskAwaiter itemAwaiter;

        /// <summary>
        /// Builds a quality line for the comparison record. A fresh start picks the record, clears
        /// one side's analysis result and awaits LoadSitesAsync. On completion a status line is
        /// appended if the selected quality has its grid flag set.
        /// </summary>
        void IAsyncStateMachine.MoveNext()
        {
            int state = State;
            MainForm owner = Owner;
            try
            {
                bool loaded = true;
                TaskAwaiter awaiter = default;
                if (state != 0)
                {
                    currentItem = owner.GetComparisonRecord();
                    // With no record an error is shown and loaded becomes false, so the await and
                    // the status line are skipped and the machine completes normally.
                    if (currentItem == null)
                    {
                        owner.ShowError(Resources.Messages.awk());
                        loaded = false;
                    }
                    else
                    {
                        // Only the side chosen by UsesPrimarySource is replaced with an empty
                        // AnalysisResult; the other side keeps its data.
                        if (owner.UsesPrimarySource())
                        {
                            currentItem.RightData = new AnalysisResult();
                        }
                        else
                        {
                            currentItem.LeftData = new AnalysisResult();
                        }

                        awaiter = owner.LoadSitesAsync().GetAwaiter();
                        if (!awaiter.IsCompleted)
                        {
                            State = 0;
                            itemAwaiter = awaiter;
                            Builder.AwaitUnsafeOnCompleted(ref awaiter, ref this);
                            return;
                        }
                    }
                }
                else
                {
                    // On resume loaded keeps its initial true, so GetResult below rethrows any
                    // failure of LoadSitesAsync into the catch.
                    awaiter = itemAwaiter;
                    itemAwaiter = default;
                    State = -1;
                }

                if (loaded)
                {
                    awaiter.GetResult();
                    AnalysisResult quality = owner.GetSelectedQuality();
                    // Comparing with true treats a null quality like an unset flag, so no line is
                    // written.
                    if (quality?.GetShowGrid() == true)
                    {
                        owner.AppendStatus(currentItem.Name + Resources.Messages.Bx() + quality.GetTitle() + Resources.Messages.bEF() + DescribeReliability(quality) + Resources.Messages.bEf() + FormatValue2(quality.GetWidth()) + Resources.Messages.bEG() + FormatValue2(quality.GetHeight()) + Resources.Messages.Bcl());
                    }
                }
            }
            catch (Exception exception)
            {
                // Marks the machine finished and drops the record reference. With an
                // AsyncVoidMethodBuilder the exception is raised on the captured synchronization
                // context rather than returned to a caller.
                State = -2;
                currentItem = null;
                Builder.SetException(exception);
                return;
            }

            State = -2;
            currentItem = null;
            Builder.SetResult();
        }

        [DebuggerHidden]
        void IAsyncStateMachine.SetStateMachine(IAsyncStateMachine stateMachine)
        {
            Builder.SetStateMachine(stateMachine);
        }
    }

    [StructLayout(LayoutKind.Auto)]
    private struct ImportAsyncState : IAsyncStateMachine
    {
        public int State;
        public AsyncVoidMethodBuilder Builder;
        public MainForm Owner;
        private RecordImportForm importForm;
        private SeismicRecord importedItem;
        private TaskAwaiter awaiter;

        /// <summary>
        /// Shows the import dialog and imports the chosen record. The record is reported once
        /// before and once after its analysis is awaited, and the dialog is disposed when the
        /// machine leaves.
        /// </summary>
        void IAsyncStateMachine.MoveNext()
        {
            int state = State;
            MainForm owner = Owner;
            try
            {
                if (state != 0)
                {
                    // The dialog is created only on a fresh start; on resume the field still holds
                    // it, so the finally block can dispose it.
                    importForm = new RecordImportForm();
                }

                try
                {
                    bool imported = true;
                    TaskAwaiter taskAwaiter = default;
                    if (state != 0)
                    {
                        // imported starts false here and becomes true only if the analysis
                        // finished synchronously, so a cancelled dialog or a null import skips
                        // both GetResult and the second report.
                        imported = false;
                        if (importForm.ShowDialog(owner) == DialogResult.OK)
                        {
                            importedItem = owner.ImportRecord(importForm);
                            if (importedItem != null)
                            {
                                // The record is reported with false before analysis and again with
                                // true after the analysis completes.
                                owner.AppendRecordReport(importedItem, false);
                                taskAwaiter = owner.RunAnalysisAsync(importedItem).GetAwaiter();
                                if (!taskAwaiter.IsCompleted)
                                {
                                    state = State = 0;
                                    awaiter = taskAwaiter;
                                    Builder.AwaitUnsafeOnCompleted(ref taskAwaiter, ref this);
                                    return;
                                }

                                imported = true;
                            }
                        }
                    }
                    else
                    {
                        taskAwaiter = awaiter;
                        awaiter = default;
                        state = State = -1;
                    }

                    if (imported)
                    {
                        taskAwaiter.GetResult();
                        owner.AppendRecordReport(importedItem, true);
                    }
                }
                finally
                {
                    // While suspended the state is 0 and the dialog must survive; it is disposed
                    // once the machine leaves for good, including through an exception.
                    if (state < 0 && importForm != null)
                    {
                        ((IDisposable)importForm).Dispose();
                    }
                }
            }
            catch (Exception exception)
            {
                State = -2;
                importForm = null;
                importedItem = null;
                Builder.SetException(exception);
                return;
            }

            State = -2;
            importForm = null;
            importedItem = null;
            Builder.SetResult();
        }

        [DebuggerHidden]
        void IAsyncStateMachine.SetStateMachine(IAsyncStateMachine stateMachine)
        {
            Builder.SetStateMachine(stateMachine);
        }
    }

    [StructLayout(LayoutKind.Auto)]
    private struct ExportAsyncState : IAsyncStateMachine
    {
        public int State;
        public AsyncVoidMethodBuilder Builder;
        public MainForm Owner;
        private List<SeismicRecord> items;
        private List<SeismicRecord>.Enumerator enumerator;
        private TaskAwaiter awaiter;

        /// <summary>
        /// Re-analyses every checked record in list order, one at a time, awaiting each
        /// RunAnalysisAsync before starting the next. It then refreshes the summary and reports the
        /// record count.
        /// </summary>
        void IAsyncStateMachine.MoveNext()
        {
            int state = State;
            MainForm owner = Owner;
            try
            {
                if (state != 0)
                {
                    items = owner.RecordCheckList.CheckedItems.Cast<SeismicRecord>().ToList();
                    // The status label text depends on whether any record is checked.
                    owner.statusLabel.Text = Lang.Translate((items.Count == 0) ? Resources.Messages.YH() : Resources.Messages.aLY());
                    // The enumerator lives in a field so the iteration can continue after each
                    // suspension.
                    enumerator = items.GetEnumerator();
                }

                try
                {
                    if (state == 0)
                    {
                        TaskAwaiter resumed = awaiter;
                        awaiter = default;
                        state = State = -1;
                        // GetResult rethrows a failure of the awaited analysis, which ends the
                        // whole batch rather than only that record.
                        resumed.GetResult();
                    }

                    // With an empty list the loop does not run; the summary is still refreshed and
                    // a count of zero is reported.
                    while (enumerator.MoveNext())
                    {
                        SeismicRecord record = enumerator.Current;
                        TaskAwaiter pending = owner.RunAnalysisAsync(record).GetAwaiter();
                        if (!pending.IsCompleted)
                        {
                            state = State = 0;
                            awaiter = pending;
                            Builder.AwaitUnsafeOnCompleted(ref pending, ref this);
                            return;
                        }

                        pending.GetResult();
                    }
                }
                finally
                {
                    // The enumerator is disposed only when leaving for good; at an await it is
                    // still needed.
                    if (state < 0)
                    {
                        enumerator.Dispose();
                    }
                }

                enumerator = default;
                owner.RefreshSummaryTab();
                owner.statusLabel.Text = Lang.Translate(Resources.Messages.YH());
                owner.AppendStatus(Resources.Messages.bEg() + items.Count + Resources.Messages.bEH());
            }
            catch (Exception exception)
            {
                State = -2;
                items = null;
                Builder.SetException(exception);
                return;
            }

            State = -2;
            items = null;
            Builder.SetResult();
        }

        [DebuggerHidden]
        void IAsyncStateMachine.SetStateMachine(IAsyncStateMachine stateMachine)
        {
            Builder.SetStateMachine(stateMachine);
        }
    }

    [StructLayout(LayoutKind.Auto)]
    private struct FormShownStateMachine : IAsyncStateMachine
    {
        public int State;
        public AsyncVoidMethodBuilder Builder;
        public MainForm Owner;
        private ScalingRecordImportForm scalingForm;
        private TaskAwaiter awaiter;

        /// <summary>
        /// Shows the scaling import dialog and, on OK, awaits ImportDataAsync with the dialog's
        /// Definition; a cancel ends the machine without importing.
        /// </summary>
        void IAsyncStateMachine.MoveNext()
        {
            int state = State;
            MainForm owner = Owner;
            try
            {
                if (state != 0)
                {
                    scalingForm = new ScalingRecordImportForm(true);
                }

                try
                {
                    bool accepted = true;
                    TaskAwaiter taskAwaiter = default;
                    if (state != 0)
                    {
                        accepted = scalingForm.ShowDialog(owner) == DialogResult.OK;
                        if (accepted)
                        {
                            taskAwaiter = owner.ImportDataAsync(scalingForm.Definition).GetAwaiter();
                            if (!taskAwaiter.IsCompleted)
                            {
                                state = State = 0;
                                awaiter = taskAwaiter;
                                Builder.AwaitUnsafeOnCompleted(ref taskAwaiter, ref this);
                                return;
                            }
                        }
                    }
                    else
                    {
                        taskAwaiter = awaiter;
                        awaiter = default;
                        state = State = -1;
                    }

                    // On resume accepted keeps its initial true, so the awaited import's outcome
                    // is always checked there.
                    if (accepted)
                    {
                        taskAwaiter.GetResult();
                    }
                }
                finally
                {
                    // As in the import machine, the dialog is kept while suspended and disposed
                    // once the machine leaves.
                    if (state < 0 && scalingForm != null)
                    {
                        ((IDisposable)scalingForm).Dispose();
                    }
                }
            }
            catch (Exception exception)
            {
                State = -2;
                scalingForm = null;
                Builder.SetException(exception);
                return;
            }

            State = -2;
            scalingForm = null;
            Builder.SetResult();
        }

        [DebuggerHidden]
        void IAsyncStateMachine.SetStateMachine(IAsyncStateMachine stateMachine)
        {
            Builder.SetStateMachine(stateMachine);
        }
    }

    [StructLayout(LayoutKind.Auto)]
    private partial struct FormLoadStateMachine : IAsyncStateMachine
    {
        public int State;
        public AsyncVoidMethodBuilder Builder;
        public MainForm Owner;
        /// <summary>
        /// Keeps a dialog and a pending awaiter alive across a suspension of this machine.
        /// </summary>
        private RecordImportForm importForm;
        private TaskAwaiter awaiter;
    }
}
