using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace GarbeRia;

public partial class MainForm
{
    /// <summary>
    /// Opens the single-record import dialog and hands the chosen file to ImportDataAsync, as the
    /// toolbar's import button does. The dialog is disposed when the method leaves.
    /// </summary>
    private void StartFormLoadImport()
    {
        FormLoadStateMachine stateMachine = default;
        stateMachine.Builder = AsyncVoidMethodBuilder.Create();
        stateMachine.Owner = this;
        stateMachine.State = -1;
        stateMachine.Builder.Start(ref stateMachine);
    }

    /// <summary>
    /// Opens the scaling import dialog for several records and hands them to ImportDataAsync
    /// (the body of FormShownStateMachine).
    /// </summary>
    private void StartFormShownImport()
    {
        FormShownStateMachine stateMachine = default;
        stateMachine.Builder = AsyncVoidMethodBuilder.Create();
        stateMachine.Owner = this;
        stateMachine.State = -1;
        stateMachine.Builder.Start(ref stateMachine);
    }

    /// <summary>
    /// Opens the record import dialog, reads the record into the record list and runs its
    /// analysis (the body of ImportAsyncState).
    /// </summary>
    private void StartRecordImport()
    {
        ImportAsyncState stateMachine = default;
        stateMachine.Builder = AsyncVoidMethodBuilder.Create();
        stateMachine.Owner = this;
        stateMachine.State = -1;
        stateMachine.Builder.Start(ref stateMachine);
    }

    /// <summary>
    /// Runs the pulse analysis of the compared record again, with the method chosen in the scale
    /// page, and logs its result (the body of CalculationReportStateMachine).
    /// </summary>
    private void StartPulseReanalysis()
    {
        CalculationReportStateMachine stateMachine = default;
        stateMachine.Builder = AsyncVoidMethodBuilder.Create();
        stateMachine.Owner = this;
        stateMachine.State = -1;
        stateMachine.Builder.Start(ref stateMachine);
    }

    /// <summary>
    /// Runs the analysis of the checked records against the target spectrum (the body of
    /// AnalysisRunStateMachine) and completes when every record is done.
    /// </summary>
    private Task ComputeAsync()
    {
        AnalysisRunStateMachine stateMachine = default;
        stateMachine.Builder = AsyncTaskMethodBuilder.Create();
        stateMachine.Owner = this;
        stateMachine.State = -1;
        stateMachine.Builder.Start(ref stateMachine);
        return stateMachine.Builder.Task;
    }

    private partial struct AnalysisRunStateMachine
    {
        public int State;
        public AsyncTaskMethodBuilder Builder;
        public MainForm Owner;
        private AnalysisInput input;
        private List<SeismicRecord> files;
        private Dictionary<SeismicRecord, AnalysisResult2> results;
        private List<string> errors;
        private string currentPath;
        private int index;
        private ItemWorker session;
        private YieldAwaitable.YieldAwaiter resumeYield;
        private TaskAwaiter<AnalysisResult2> resultAwaiter;
        private AnalysisResult2 currentResult;
    }

    private partial struct FormLoadStateMachine
    {
        void IAsyncStateMachine.MoveNext()
        {
            int state = State;
            MainForm owner = Owner;
            try
            {
                if (state != 0)
                {
                    importForm = new RecordImportForm();
                }

                try
                {
                    bool accepted = true;
                    TaskAwaiter taskAwaiter = default;
                    if (state != 0)
                    {
                        accepted = importForm.ShowDialog(owner) == DialogResult.OK;
                        if (accepted)
                        {
                            ScalingImportDefinition definition = new ScalingImportDefinition
                            {
                                FilePaths = new List<string> { importForm.SelectedFilePath },
                                ImportModeIndex = importForm.ImportModeIndex,
                                ImportModeText = importForm.ImportModeText,
                                TimeStep = importForm.TimeStep,
                                SkipLines = importForm.SkipLines,
                                LastLineAutomatic = importForm.LastLineAutomatic,
                                LastLine = importForm.LastLine,
                                TimeColumn = importForm.TimeColumn,
                                AccelerationColumn = importForm.AccelerationColumn,
                                AccelerationUnit = importForm.AccelerationUnit,
                                Multiplier = importForm.Multiplier,
                            };
                            taskAwaiter = owner.ImportDataAsync(definition).GetAwaiter();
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

                    if (accepted)
                    {
                        taskAwaiter.GetResult();
                    }
                }
                finally
                {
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
                Builder.SetException(exception);
                return;
            }

            State = -2;
            importForm = null;
            Builder.SetResult();
        }

        [DebuggerHidden]
        void IAsyncStateMachine.SetStateMachine(IAsyncStateMachine stateMachine)
        {
            Builder.SetStateMachine(stateMachine);
        }
    }
}
