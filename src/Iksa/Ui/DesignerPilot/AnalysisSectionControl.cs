/*
 * Hosts the analysis tab: a run checks the input, runs the built-in verification cases, rebuilds
 * and analyses every section, designs reinforcement, optionally runs the host's stability check,
 * and then fills the log, the per-stage table, the result preview and the wall and stress grids
 * for the active section. Per-section outcomes are stored and read through host delegates passed
 * to Bind. Only the active section's staged result is kept in the control. Changes to the stage,
 * result item and view options re-render from that stored result without running the engine again.
 * Bind must be called before a run or settlement, because most members dereference the project and
 * the dirty callback without a null check. Layout is recomputed on every resize by stacking the
 * groups and pairing some of them side by side.
 */
using Iksa.Core.Localization;
using System.ComponentModel;
using Iksa.Core.Domain;
using Iksa.Core.Services;
using Iksa.Core.Services.ConcreteDesign;
using Iksa.Ui.Controls;

namespace Iksa.Ui.DesignerPilot;

/// <summary>
/// Section tab content of the analysis panel: engine controls, the result charts and
/// the result tables. The input check runs at the top of the same operation.
/// </summary>
public sealed class AnalysisSectionControl : UserControl
{
    // --- binding ----------------------------------------------------------------
    private ProjectModel? _project;
    /// <summary>
    /// Called after a successful run to flag the project as changed; it is invoked without a null
    /// check, so Bind must have set it.
    /// </summary>
    private Action? _markDirty;
    /// <summary>
    /// Staged result of the active section only, taken from the outcomes by matching the active
    /// section; every view refresh and the settlement button read from it.
    /// </summary>
    private StagedAnalysisResult? _lastAnalysis;
    // All-section state (single-section defaults so the control can be hosted standalone).
    private Func<IReadOnlyList<SectionAnalysisOutcome>>? _getOutcomes;
    /// <summary>
    /// Without this setter the outcomes of a run are not stored anywhere, so SectionOutcomes stays
    /// empty and a later Bind finds no active result.
    /// </summary>
    private Action<IReadOnlyList<SectionAnalysisOutcome>>? _setOutcomes;
    /// <summary>
    /// Receives a progress callback that it forwards to StageProgress; when it is null the
    /// stability step is skipped even if its checkbox is ticked.
    /// </summary>
    private Action<Action<int, int>>? _runStabilityForAllSections;
    // Fires when an analysis completes successfully.
    public event Action? AnalysisCompleted;
    // Fires once the input data have been confirmed, just before the analysis computes,
    // so the host can switch to the analysis progress ring.
    public event Action? AnalysisStarting;
    // Forwards (done, total) work-unit counts so the host can drive its ring progress bar.
    public event Action<int, int>? StageProgress;

    // The last stage's analysis of the active section (null before any analysis).
    public Iksa.Core.Services.InitialStressAnalysisResult? CurrentAnalysisResult =>
        _lastAnalysis is { Stages.Count: > 0 } s ? s.Stages[s.Stages.Count - 1].Analysis : null;

    // The staged-construction analysis of the active section (null before any analysis).
    public Iksa.Core.Services.StagedAnalysisResult? CurrentStagedResult => _lastAnalysis;

    // The per-section analysis outcomes (empty before any analysis).
    public IReadOnlyList<SectionAnalysisOutcome> SectionOutcomes =>
        _getOutcomes?.Invoke() ?? Array.Empty<SectionAnalysisOutcome>();

    /// <summary>
    /// Alias used by Bind to look up the stored result of the newly active section.
    /// </summary>
    private IReadOnlyList<SectionAnalysisOutcome> _sectionOutcomes => SectionOutcomes;

    // --- runtime fields ----------------------------------------------------------
    private readonly string[] _resultItemNames;

    /// <summary>
    /// Building the controls must come first, because the item combo filled below is created in
    /// InitializeComponent.
    /// </summary>
    public AnalysisSectionControl()
    {
        InitializeComponent();
        // The order of these names is the mapping RefreshAnalysisView uses from the result-item
        // combo index to the preview's result name, so inserting or reordering entries changes
        // what each combo entry displays.
        _resultItemNames = new[]
        {
            Strings.UI_RESULT_TOTAL_PRESSURE,
            Strings.UI_RESULT_NORMAL_STRESS,
            Strings.UI_RESULT_WALL_DISPLACEMENT,
            Strings.UI_RESULT_NORMAL_FORCE,
            Strings.UI_RESULT_RETAINED_PRESSURE,
            Strings.UI_RESULT_EXCAVATION_PRESSURE,
            Strings.UI_RESULT_NET_PRESSURE,
            Strings.UI_RESULT_MOMENT,
            Strings.UI_RESULT_SHEAR,
            Strings.UI_RESULT_PRESSURE_COEFFICIENT,
            Strings.UI_RESULT_NORMAL_STRAIN,
            Strings.UI_RESULT_SHEAR_STRAIN,
            Strings.UI_RESULT_TOTAL_STRAIN,
            Strings.UI_RESULT_DILATANCY_ANGLE,
            Strings.UI_RESULT_SPRING_COEFFICIENT,
            Strings.UI_RESULT_SOIL_SPRING_FORCE,
            Strings.UI_RESULT_REINFORCEMENT_TENSION,
            Strings.UI_RESULT_RETAINER_LOAD,
            Strings.UI_RESULT_GROUND_MODULUS,
            Strings.UI_RESULT_BEARING_CAPACITY,
            Strings.UI_RESULT_FACTOR_OF_SAFETY,
            Strings.UI_RESULT_HEAVE_CAPACITY,
            Strings.UI_RESULT_WATER_VELOCITY,
            Strings.UI_RESULT_FOUNDATION_DISPLACEMENT,
            Strings.UI_RESULT_SURCHARGE_STRESS,
            Strings.UI_RESULT_GROUND_WATER_LEVEL,
            Strings.UI_RESULT_WATER_TABLE_LOWERING,
            Strings.UI_RESULT_REINFORCEMENT_DEFORMATION,
            Strings.UI_RESULT_UNSUPPORTED_STAGE,
            Strings.UI_RESULT_ITEM_30,
            Strings.UI_RESULT_ITEM_31,
        };
        // No item is selected here, so the index stays -1 and the preview falls back to the
        // total-pressure name until the user picks one.
        _cboResultItem.Items.AddRange(_resultItemNames.Cast<object>().ToArray());
    }

    // --- binding ----------------------------------------------------------------
    public AnalysisSectionControl(ProjectModel project, Action markDirty)
        : this()
    {
        // Delegates to Bind with no all-section delegates, so outcomes are neither stored nor read
        // and the stability step never runs.
        Bind(project, markDirty);
    }

    // Binds (or re-binds) the control to a project. The analysis control is created once
    // before the project is loaded, so it must be bindable after construction. The
    // optional all-section arguments are wired by the host window; leaving them out keeps
    // the single-section behaviour.
    public void Bind(ProjectModel project, Action markDirty,
        Func<IReadOnlyList<SectionAnalysisOutcome>>? getOutcomes = null,
        Action<IReadOnlyList<SectionAnalysisOutcome>>? setOutcomes = null,
        Action<Action<int, int>>? runStabilityForAllSections = null)
    {
        // Each Bind replaces all five delegates, so arguments omitted on a re-bind clear any
        // delegates set by an earlier call.
        _project = project;
        _markDirty = markDirty;
        _getOutcomes = getOutcomes;
        _setOutcomes = setOutcomes;
        _runStabilityForAllSections = runStabilityForAllSections;
        // Restores the last result for the active section from the host's stored outcomes; with no
        // getter, or no matching outcome, it becomes null and the views keep their previous
        // contents.
        _lastAnalysis = _sectionOutcomes.FirstOrDefault(o => o.Section == _project.ActiveSection)?.Result;
        _analysisPreview.Project = project;
        _resultPreview.Project = project;
        // Rebuilds the stage combo for the bound project and selects its last stage.
        RefreshStageList();
    }

    // --- event handlers -----------------------------------------------------------
    private void OnRunInput(object? sender, EventArgs e)
    {
        // Stand-alone input check from its own button; its confirmation result is ignored because
        // no analysis follows.
        if (_project is null) return;
        InputCheckDialog.RunAndConfirm(_project, FindForm(), bulgusuzBildir: true);
    }

    /// <summary>
    /// Both this button and RunAnalysisFromHost go through RunAnalysis, so the re-entrancy guard
    /// covers both entry points.
    /// </summary>
    private void OnRunAnalysis(object? sender, EventArgs e)
    {
        RunAnalysis();
    }

    private void OnExaggeratedViewChanged(object? sender, EventArgs e) => RefreshAnalysisView();

    private void OnStageChanged(object? sender, EventArgs e) => RefreshAnalysisView();

    private void OnStageOverlayChanged(object? sender, EventArgs e) => RefreshAnalysisView();

    // Documentation request sink (wired by the host window to its flyout).
    public Action<string>? ShowDocumentation;

    /// <summary>
    /// Uses the last stage's result; before any analysis an all-zero result with no points and
    /// height 0 is passed so the chart is cleared instead of left with stale data.
    /// </summary>
    private void OnCalculateSettlement(object? sender, EventArgs e)
    {
        var result = CurrentAnalysisResult;
        if (result is null)
        {
            _settlementChart.SetResult(
                new SettlementResult(0, 0, 0, 0, Array.Empty<(double, double)>()), 0);
            return;
        }
        // The project is non-null here because a result only exists after Bind and a run.
        var settlement = SettlementCalculator.Calculate(_project!, _project!.ActiveSection, result);
        _settlementChart.SetResult(settlement, _project!.ActiveSection.Wall.Height);
    }

    /// <summary>
    /// These handlers run on focus Enter, so tabbing into the control shows its help just as
    /// clicking does.
    /// </summary>
    private void OnDocEngine(object? sender, EventArgs e) =>
        ShowDocumentation?.Invoke(FieldDocumentation.Get(Strings.UI_ANALYSIS_ENGINE_GROUP));

    private void OnDocOptions(object? sender, EventArgs e) =>
        ShowDocumentation?.Invoke(FieldDocumentation.Get(Strings.UI_ANALYSIS_OPTIONS_GROUP));

    private void OnDocRun(object? sender, EventArgs e) =>
        ShowDocumentation?.Invoke(FieldDocumentation.Get(Strings.UI_ANALYSIS_RUN_TAB));

    // --- model sync -------------------------------------------------------------
    private void RefreshStageList()
    {
        // Items are labelled number, unit text, then name, the same format used in the per-stage
        // summary grid.
        _cboStage.Items.Clear();
        foreach (var stage in _project!.ActiveSection.Stages)
        {
            _cboStage.Items.Add(
                $"{stage.Number}{Strings.UI_ANALYSIS_STAGE_UNIT}{stage.Name}");
        }
        // Selecting the last stage raises SelectedIndexChanged, which refreshes the view;
        // RefreshAnalysisView clamps the index in case the stored result has fewer stages than the
        // list.
        if (_cboStage.Items.Count > 0) _cboStage.SelectedIndex = _cboStage.Items.Count - 1;
    }

    // --- analysis ---------------------------------------------------------------
    private bool _running;

    /// <summary>Runs the analysis from the analysis-panel header play button.</summary>
    public void RunAnalysisFromHost() => RunAnalysis();

    /// <summary>
    /// The flag and the disabled button are needed because Application.DoEvents during the
    /// stability step pumps messages, so a click or a host call could otherwise start a second run
    /// inside the first.
    /// </summary>
    private void RunAnalysis()
    {
        // Guards against re-entrancy while a run is in progress.
        if (_running) return;
        // Reset in finally, so a failing run can never leave the button disabled.
        _running = true;
        _btnRun.Enabled = false;
        try { RunAnalysisCore(); }
        finally
        {
            _running = false;
            _btnRun.Enabled = true;
        }
    }

    /// <summary>
    /// Step order matters: confirm input, announce start, verify, rebuild stages, analyse, store
    /// outcomes, design, report, optional stability, pick the active result, fill tables, refresh
    /// views, mark dirty, and only then announce completion.
    /// </summary>
    private void RunAnalysisCore()
    {
        // The input check gate sits at the top of the analysis: the input data must be
        // confirmed before the engine runs.
        if (!InputCheckDialog.RunAndConfirm(_project!, FindForm(), bulgusuzBildir: false))
        {
            // Declining the check leaves the previous results, outcomes and views untouched; only
            // the log is replaced with the cancel message.
            _txtOutput.Clear();
            _txtOutput.AppendText(Strings.UI_ANALYSIS_CANCELLED);
            return;
        }
        _txtOutput.Clear();
        // Raised after confirmation and before any computing, so the host sees AnalysisStarting
        // without a matching AnalysisCompleted when the run is cancelled later or fails.
        AnalysisStarting?.Invoke();
        try
        {
            // Verification cases are field-independent, so a failure is caught before the
            // engine runs on any section.
            var failing = InitialStressVerification.Run().Where(c => !c.Passed).ToList();
            // Any failing case stops the run before stages are rebuilt; the log lists the failing
            // case names joined by the separator.
            if (failing.Count > 0)
            {
                _txtOutput.AppendText(Strings.UI_ANALYSIS_VERIFY_FAILURES
                    + string.Join(Strings.UI_ANALYSIS_VERIFY_SEPARATOR, failing.Select(c => c.Name))
                    + Strings.UI_TOOLS_SCRIPT_END);
                return;
            }
            // Rebuild the stages of every section from the analysis options, then run every
            // section through the same engine.
            foreach (var sec in _project!.Sections)
                sec.RebuildStages(_project!.AnalysisOptions);
            // The stages were rebuilt, so the combo is refilled to match them before results
            // arrive.
            RefreshStageList();

            // The callback gets a 1-based section number and per-section progress. For example,
            // with 3 sections of 10 units each, section 2 at 4 units done reports 14 of 30.
            var outcomes = MultiSectionAnalysis.RunAll(_project!,
                (section, sectionCount, secDone, secTotal) =>
                {
                    int stepBase = (section - 1) * secTotal;
                    StageProgress?.Invoke(stepBase + secDone, sectionCount * secTotal);
                });
            // Outcomes are handed to the host before design and reporting, so they are stored even
            // if a later step throws.
            _setOutcomes?.Invoke(outcomes);

            // Design the reinforcement of every section from the analysis outcomes.
            try
            {
                // Design failures are caught separately, so a design error is logged and the
                // analysis still reports its results.
                Iksa.Core.Services.ConcreteDesign.ReinforcementDesigner.DesignAll(
                    _project!, outcomes);
                // The count reported is the number of sections whose reinforcement is not marked
                // as manually adjusted.
                int designedSections = _project!.Sections.Count(
                    s => !s.Reinforcement.ManuallyAdjusted);
                if (designedSections > 0)
                {
                    _txtOutput.AppendText(
                        $"{designedSections}{Strings.UI_ANALYSIS_REINFORCEMENT_DESIGNED}"
                        + Strings.UI_ANALYSIS_REINFORCEMENT_NOTE);
                }
            }
            catch (Exception reinforcementFault)
            {
                _txtOutput.AppendText(Strings.UI_ANALYSIS_REINFORCEMENT_FAILED
                    + reinforcementFault.Message + Strings.UI_TOOLS_SCRIPT_END);
            }

            // The summary and per-section failures are only listed when there is more than one
            // section; with one section a failure surfaces through the missing active result
            // below.
            if (_project!.Sections.Count > 1)
            {
                _txtOutput.AppendText(MultiSectionAnalysis.Summarize(outcomes)
                    + Strings.UI_TOOLS_SCRIPT_END);
                foreach (var failed in outcomes.Where(o => !o.Succeeded))
                {
                    _txtOutput.AppendText(
                        Strings.UI_ANALYSIS_FAILURE_PREFIX + failed.Error + Strings.UI_TOOLS_SCRIPT_END);
                }
                _txtOutput.AppendText(Strings.UI_TOOLS_SCRIPT_END);
            }

            if (_chkStabilityCheck.Checked && _runStabilityForAllSections is not null)
            {
                _txtOutput.AppendText(Strings.UI_ANALYSIS_SECTION_CHECK_HEADER);
                // The header line is flushed to the screen before the long check; this message
                // pump is also why the re-entrancy guard exists.
                Application.DoEvents();   // the check below takes a while; keep the UI responsive
                _runStabilityForAllSections.Invoke(
                    (done, total) => StageProgress?.Invoke(done, total));
                _txtOutput.AppendText(Strings.UI_ANALYSIS_SECTION_CHECK_DISPLAYED);
            }

            // If the active section failed or has no outcome, the method stops here: the grids,
            // views and dirty flag are not updated and AnalysisCompleted is not raised.
            _lastAnalysis = outcomes.FirstOrDefault(o => o.Section == _project!.ActiveSection)?.Result;
            if (_lastAnalysis is null)
            {
                _txtOutput.AppendText(Strings.UI_ANALYSIS_NO_ACTIVE_RESULT);
                return;
            }

            if (_project!.Sections.Count > 1)
            {
                _txtOutput.AppendText(Strings.UI_ANALYSIS_ACTIVE_SECTION + _project!.ActiveSection.Name
                    + Strings.UI_ANALYSIS_ACTIVE_SUFFIX);
            }
            // Prints the stage count and the raw boolean of whether every stage converged.
            _txtOutput.AppendText($"{_lastAnalysis.Stages.Count}{Strings.UI_ANALYSIS_COMPLETE_SUFFIX}{_lastAnalysis.AllStagesConverged}{Strings.UI_ANALYSIS_CONVERGED_SUFFIX}");

            // display the per-stage results in the table
            _grdOutput.Rows.Clear();
            // The summary grid was cleared just above, so it always holds exactly one row per
            // stage of the active section's latest result.
            foreach (var stage in _lastAnalysis.Stages)
            {
                var solution = stage.Analysis.WallSpringSolution;
                // Displacement is multiplied by 1000 and printed with the mm suffix; a stage that
                // did not converge shows NO in capitals.
                _txtOutput.AppendText(
                    $"stage {stage.Stage.Number}: {stage.Stage.Name}"
                    + $", converged={(solution.Converged ? "yes" : "NO")}, iterations={solution.IterationCount}"
                    + $", displacement={solution.MaximumDisplacement * 1000:F2}mm, "
                    + $"moment={solution.MaximumMoment:F1}kN, shear={solution.MaximumShear:F1}kN\n");
                // Only the Stable status gives the OK text; any other status shows the unstable
                // text, with the classifier's reason at the end of the summary column.
                var stageStability = StageStabilityClassifier.Classify(stage.Stage, stage.Analysis);
                var stabilityText = stageStability.Status == StageStability.Stable
                    ? Strings.UI_ANALYSIS_STAB_OK
                    : Strings.UI_ANALYSIS_STAB_UNSTABLE;
                _grdOutput.Rows.Add(
                    $"{stage.Stage.Number}{Strings.UI_ANALYSIS_STAGE_UNIT}{stage.Stage.Name}",
                    stabilityText,
                    solution.IterationCount,
                    $"moment={solution.MaximumMoment:F1}{Strings.UI_ANALYSIS_MAX_MOMENT}{solution.MaximumDisplacement * 1000:F2}{Strings.UI_ANALYSIS_MAX_DISP}{stageStability.Reason}");
            }
            // Warnings are built into one string so the log gets a single append.
            if (_lastAnalysis.Warnings.Count > 0)
            {
                var warningText = new System.Text.StringBuilder();
                foreach (var warning in _lastAnalysis.Warnings)
                    warningText.Append(Strings.UI_ANALYSIS_WARNING_PREFIX + warning + Strings.UI_TOOLS_SCRIPT_END);
                _txtOutput.AppendText(warningText.ToString());
            }

            RefreshAnalysisView();
            // Marking the project dirty happens only after a complete run, never after a cancelled
            // or failed one.
            _markDirty();

            // Completion is announced last.
            AnalysisCompleted?.Invoke();
        }
        catch (Exception ex)
        {
            // Any exception from verification, analysis or reporting ends the run here: it is
            // logged with its message, and the dirty flag and AnalysisCompleted are skipped.
            _txtOutput.AppendText(Strings.UI_ANALYSIS_FAILURE_PREFIX + ex.Message + Strings.UI_TOOLS_SCRIPT_END);
        }
    }

    private void RefreshAnalysisView()
    {
        // Before any analysis, or with an empty result, the previous previews and grids are left
        // as they are.
        if (_lastAnalysis is null || _lastAnalysis.Stages.Count == 0) return;
        // The combo index may be -1 or beyond the stored stages, so it is clamped; with 4 stages,
        // -1 gives 0 and 6 gives 3.
        int stageIndex = Math.Clamp(_cboStage.SelectedIndex, 0, _lastAnalysis.Stages.Count - 1);
        var stageResult = _lastAnalysis.Stages[stageIndex].Analysis;
        // When checked, the all-stage envelope replaces the stage result on display and
        // the stage result is drawn for comparison.
        var displayed = _chkExaggeratedView.Checked ? BuildExaggeratedResult() : stageResult;
        _resultPreview.AnalysisStage = _chkExaggeratedView.Checked ? null
            : _lastAnalysis.Stages[stageIndex].Stage;
        _resultPreview.AnalysisResult = displayed;
        _resultPreview.ComparisonResult = _chkExaggeratedView.Checked ? stageResult : null;
        // An index of -1 or past the name array falls back to the total-pressure name.
        int itemIndex = _cboResultItem.SelectedIndex;
        _resultPreview.ResultName = itemIndex >= 0 && itemIndex < _resultItemNames.Length
            ? _resultItemNames[itemIndex] : Strings.UI_RESULT_TOTAL_PRESSURE;
        _resultPreview.Invalidate();

        // The axial force is computed from the stage result, independently of the
        // displayed one.
        var axialForce = AxialForceCalculator.Calculate(_project!, _project!.ActiveSection, stageResult);
        var forceByDepth = new Dictionary<double, double>();
        // Depths are rounded to 6 decimals on both sides so nodes from the two calculations match
        // despite floating-point noise; an unmatched depth leaves force at its default 0.
        foreach (var f in axialForce.Nodes) forceByDepth[Math.Round(f.Depth, 6)] = f.NormalForce;

        var wallRows = new List<object[]>(displayed.WallSpringSolution.Nodes.Count);
        foreach (var node in displayed.WallSpringSolution.Nodes)
        {
            forceByDepth.TryGetValue(Math.Round(node.Depth, 6), out double force);
            wallRows.Add(new object[] {
                node.Depth.ToString(Strings.UI_FMT_DEPTH),
                (node.HorizontalDisplacement * 1000).ToString(Strings.UI_FMT_F2),
                node.RetainedPressure.ToString(Strings.UI_FMT_F1),
                node.ExcavationPressure.ToString(Strings.UI_FMT_F1),
                node.BendingMoment.ToString(Strings.UI_FMT_F1),
                node.ShearForce.ToString(Strings.UI_FMT_F1),
                force.ToString(Strings.UI_FMT_F1)
            });
        }
        FillGrid(_grdWall, wallRows);

        // Stress rows always come from the stage result, because the envelope result built below
        // carries no retained or excavation side data.
        var stressRows = new List<object[]>(stageResult.RetainedSide.Count + stageResult.ExcavationSide.Count);
        AppendStressRows(stressRows, stageResult.RetainedSide, Strings.UI_ANALYSIS_SIDE_RETAINED);
        AppendStressRows(stressRows, stageResult.ExcavationSide, Strings.UI_ANALYSIS_SIDE_EXCAVATION);
        FillGrid(_grdStress, stressRows);
    }

    // Rows of the earth-stress table (the retained side first, and the excavation side
    // below, respectively).
    private static void AppendStressRows(List<object[]> rows,
        IReadOnlyList<Iksa.Core.Services.StressNodeResult> nodes, string sideName)
    {
        // Optional values that are null are shown as the empty placeholder, and the seismic
        // increment only appears above 1e-6, so zero or near-zero values show as blank.
        foreach (var node in nodes)
        {
            rows.Add(new object[] {
                node.Depth.ToString(Strings.UI_FMT_DEPTH), sideName, node.LayerName,
                node.TotalVerticalStress.ToString(Strings.UI_FMT_F1),
                node.PoreWaterPressure.ToString(Strings.UI_FMT_F1),
                node.EffectiveVerticalStress.ToString(Strings.UI_FMT_F1),
                node.TotalSurchargeStress.ToString(Strings.UI_FMT_F1),
                node.Ka is { } ka ? ka.ToString(Strings.UI_FMT_F4) : Strings.UI_TOOLS_EMPTY,
                node.K0.ToString(Strings.UI_FMT_F4),
                node.Kp is { } kp ? kp.ToString(Strings.UI_FMT_F4) : Strings.UI_TOOLS_EMPTY,
                node.ActiveTotalPressure is { } pa ? pa.ToString(Strings.UI_FMT_F1) : Strings.UI_TOOLS_EMPTY,
                node.AtRestTotalPressure is { } p0 ? p0.ToString(Strings.UI_FMT_F1) : Strings.UI_TOOLS_EMPTY,
                node.PassiveTotalPressure is { } pp ? pp.ToString(Strings.UI_FMT_F1) : Strings.UI_TOOLS_EMPTY,
                node.SchmittSubgradeModulus is { } schmitt ? schmitt.ToString(Strings.UI_FMT_F1) : Strings.UI_TOOLS_EMPTY,
                node.ChadeissonSubgradeModulus is { } chadeisson ? chadeisson.ToString(Strings.UI_FMT_F1) : Strings.UI_TOOLS_EMPTY,
                node.SelectedSubgradeModulus is { } selected ? selected.ToString(Strings.UI_FMT_F1) : Strings.UI_TOOLS_EMPTY,
                node.NodalSpringStiffness.ToString(Strings.UI_FMT_F1),
                string.IsNullOrEmpty(node.WaterDiagramNote) ? Strings.UI_TOOLS_EMPTY : node.WaterDiagramNote,
                node.SeismicPressureIncrement > 1e-6
                    ? node.SeismicPressureIncrement.ToString(Strings.UI_FMT_F2) : Strings.UI_TOOLS_EMPTY
            });
        }
    }

    // Builds a result from the all-stage envelope: per node the maximum displacement,
    // retained / excavation pressures, moment and shear, with the maxima taken over the nodes.
    private Iksa.Core.Services.InitialStressAnalysisResult BuildExaggeratedResult()
    {
        // Each envelope node becomes a wall node indexed by its position, with net pressure taken
        // as maximum retained minus maximum excavation pressure and both spring states set to
        // Closed.
        var nodes = _lastAnalysis!.Envelope
            .Select((n, i) => new Iksa.Core.Services.WallNodeSolution(
                i, n.Depth, n.MaximumDisplacement, 0,
                n.MaximumRetainedPressure, n.MaximumExcavationPressure,
                n.MaximumRetainedPressure - n.MaximumExcavationPressure,
                Iksa.Core.Services.SoilSpringState.Closed, Iksa.Core.Services.SoilSpringState.Closed,
                0, 0, n.MaximumMoment, n.MaximumShear))
            .ToList();
        // Marked as converged with a fixed status text; the maxima are absolute values over all
        // nodes, and 0 when the envelope is empty.
        var solution = new Iksa.Core.Services.WallSpringAnalysisResult
        {
            Converged = true,
            Status = Strings.UI_ANALYSIS_ENVELOPE_STATUS,
            Nodes = nodes,
            MaximumDisplacement = nodes.Count > 0 ? nodes.Max(n => Math.Abs(n.HorizontalDisplacement)) : 0,
            MaximumMoment = nodes.Count > 0 ? nodes.Max(n => Math.Abs(n.BendingMoment)) : 0,
            MaximumShear = nodes.Count > 0 ? nodes.Max(n => Math.Abs(n.ShearForce)) : 0,
        };
        // Only the wall height and the wall solution are set, so stress sides stay at their
        // default values; RefreshAnalysisView does not read stress sides from this object.
        return new Iksa.Core.Services.InitialStressAnalysisResult
        {
            WallHeight = _project!.ActiveSection.Wall.Height,
            WallSpringSolution = solution,
        };
    }

    // --- shared helpers -----------------------------------------------------------
    // Layout: the groups are stacked top to bottom (two side by side where paired) and
    // re-laid-out on resize.

    protected override void OnResize(EventArgs e)
    {
        // The base handler runs first so the standard Resize event fires before the groups are
        // moved.
        base.OnResize(e);
        LayoutSectionLayout();
    }

    private void LayoutSectionLayout()
    {
        // Subtracts a 12-pixel margin on each side and room for a vertical scroll bar. With a
        // 1230-pixel client and a 17-pixel bar, the width is 1189, half is (1189 - 12) × 0.48 =
        // 564, and halfR is 613.
        int clientWidth = ClientSize.Width - 24 - SystemInformation.VerticalScrollBarWidth;
        // Narrower than 900, the groups keep their last positions and sizes and the control
        // scrolls.
        if (clientWidth < 900) return;
        int half = (int)((clientWidth - 12) * 0.48);
        int halfR = clientWidth - 12 - half;
        int y = 12;

        // Each row starts at the running y; the next row is placed 14 pixels below the taller
        // group of the current row.
        LayoutGroup(_grpEngine, clientWidth);
        FlowSection(_grpEngine, y);
        y += _grpEngine.Height + 14;

        LayoutPairedGroups(_grpPreview, _grpResultPreview, half, halfR);
        FlowSection(_grpPreview, y);
        FlowSection(_grpResultPreview, y);
        y += Math.Max(_grpPreview.Height, _grpResultPreview.Height) + 14;

        LayoutGroup(_grpDiagnostics, clientWidth);
        FlowSection(_grpDiagnostics, y);
        y += _grpDiagnostics.Height + 14;

        LayoutPairedGroups(_grpWallResult, _grpStressTable, half, halfR);
        FlowSection(_grpWallResult, y);
        FlowSection(_grpStressTable, y);
        y += Math.Max(_grpWallResult.Height, _grpStressTable.Height) + 14;

        LayoutGroup(_grpSettlement, clientWidth);
        FlowSection(_grpSettlement, y);
        y += _grpSettlement.Height + 14;

        LayoutGroup(_grpResult, clientWidth);
        FlowSection(_grpResult, y);
    }

    // Fits one full-width group and, when its widest child drives the width, that child.
    private static void LayoutGroup(Control c, int width)
    {
        // Width is applied before the stretch check, because StretchToParent sizes the child from
        // the parent's new width.
        c.Left = 12;
        c.Width = width;
        if (IsWidthDriven(c)) StretchToParent(c, FindWidestControl(c));
    }

    // 두 부분창이 한 줄을 나눠 쓰는 경우 — 폭이 비례로 나뉘고 폭만 따르는 자식도 새 폭으로 맞춘다.
    private static void LayoutPairedGroups(Control first, Control second, int half, int halfR)
    {
        // The second group starts 12 pixels after the first, so with half 564 it sits at left 588
        // with width halfR.
        first.Left = 12; first.Width = half;
        second.Left = 12 + half + 12;
        second.Width = halfR;
        if (IsWidthDriven(first)) StretchToParent(first, FindWidestControl(first));
        if (IsWidthDriven(second)) StretchToParent(second, FindWidestControl(second));
    }

    // A group follows its widest child when it holds one or two controls, or when that
    // child is wider than all the other children together.
    private static bool IsWidthDriven(Control c)
    {
        // An empty group never stretches; this check also keeps FindWidestControl from being
        // called without children.
        if (c.Controls.Count == 0) return false;
        if (c.Controls.Count <= 2) return true;
        // For example, children 500, 100 and 150 wide give others 250, so the group stretches its
        // 500-wide child.
        var widest = FindWidestControl(c);
        int othersWidth = c.Controls.Cast<Control>()
            .Where(child => child != widest)
            .Sum(child => child.Width);
        return widest.Width > othersWidth;
    }

    /// <summary>
    /// Requires at least one child; on ties the first one found is kept.
    /// </summary>
    private static Control FindWidestControl(Control c)
    {
        var widest = c.Controls[0];
        foreach (Control child in c.Controls)
        {
            if (child.Width > widest.Width) widest = child;
        }
        return widest;
    }

    // Stretches a child across its parent, keeping the padding on both sides.
    internal static void StretchToParent(Control parent, Control child, int padding = 10)
    {
        child.Left = padding;
        // A 590-wide parent with the default padding gives a 570-wide child at left 10, and the
        // width never drops below 100.
        child.Width = Math.Max(100, parent.Width - 2 * padding);
    }

    // Places a section at the given top.
    internal static void FlowSection(Control section, int y)
    {
        // Only the top is set; left and width come from the layout helpers.
        section.Top = y;
    }

    // Refills a grid in one batch, with column auto-sizing switched off meanwhile.
    private static void FillGrid(DataGridView grid, IReadOnlyList<object[]> rows)
    {
        // The mode is saved and restored in finally, so it comes back even when the early return
        // for an empty list is taken.
        var autoSizeMode = grid.AutoSizeColumnsMode;
        grid.SuspendLayout();
        try
        {
            grid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.None;
            grid.Rows.Clear();
            if (rows.Count == 0) return;
            var gridRows = new DataGridViewRow[rows.Count];
            for (int r = 0; r < rows.Count; r++)
            {
                var row = new DataGridViewRow();
                row.CreateCells(grid);
                var values = rows[r];
                // Extra values past the grid's column count are dropped, and missing values leave
                // their cells empty.
                for (int c = 0; c < values.Length && c < row.Cells.Count; c++)
                    row.Cells[c].Value = values[c];
                gridRows[r] = row;
            }
            grid.Rows.AddRange(gridRows);
        }
        finally
        {
            grid.AutoSizeColumnsMode = autoSizeMode;
            grid.ResumeLayout();
        }
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    // --- designer -----------------------------------------------------------------
    private IContainer? components;
    /// <summary>
    /// Every control field is created in InitializeComponent, which the constructor calls, so the
    /// null-forgiving defaults are never read.
    /// </summary>
    private GroupBox _grpEngine = null!;
    private Label _lblStage = null!;
    private ComboBox _cboStage = null!;
    private Label _lblResultItem = null!;
    private ComboBox _cboResultItem = null!;
    private CheckBox _chkExaggeratedView = null!;
    private CheckBox _chkStabilityCheck = null!;
    private Button _btnRun = null!;
    private Button _btnInput = null!;
    private GroupBox _grpPreview = null!;
    private PerspectivePreviewControl _analysisPreview = null!;
    private GroupBox _grpResultPreview = null!;
    private ResultPreviewControl _resultPreview = null!;
    private GroupBox _grpWallResult = null!;
    private DataGridView _grdWall = null!;
    private GroupBox _grpDiagnostics = null!;
    /// <summary>
    /// The earth-stress grid sits in the _grpDiagnostics group, while _grdOutput holds the
    /// per-stage summary and sits in _grpStressTable.
    /// </summary>
    private DataGridView _grdStress = null!;
    private GroupBox _grpStressTable = null!;
    private DataGridView _grdOutput = null!;
    private GroupBox _grpSettlement = null!;
    private Button _btnSettlement = null!;
    private SettlementChartControl _settlementChart = null!;
    private GroupBox _grpResult = null!;
    private RichTextBox _txtOutput = null!;

    /// <summary>
    /// Sets a column's header text and its Name, the key used to look up the column.
    /// </summary>
    private static DataGridViewTextBoxColumn Column(string header, string name) =>
        new DataGridViewTextBoxColumn { HeaderText = header, Name = name };

    // Read-only, multi-select result grid placed at the top left of its group.
    private static void ConfigureGrid(DataGridView grid, Size size,
        DataGridViewAutoSizeColumnsMode autoSizeMode, params DataGridViewColumn[] columns)
    {
        // Every grid uses the same offset inside its group, which StretchToParent's default
        // 10-pixel padding keeps when it stretches the grid.
        grid.Location = new Point(10, 22);
        grid.Size = size;
        grid.AllowUserToAddRows = false;
        grid.AllowUserToDeleteRows = false;
        grid.ReadOnly = true;
        grid.RowHeadersVisible = false;
        grid.AutoSizeColumnsMode = autoSizeMode;
        // Copying a selection includes column headers, so pasted tables keep their labels.
        grid.ClipboardCopyMode = DataGridViewClipboardCopyMode.EnableAlwaysIncludeHeaderText;
        grid.MultiSelect = true;
        grid.SelectionMode = DataGridViewSelectionMode.CellSelect;
        grid.Columns.AddRange(columns);
    }

    /// <summary>
    /// Positions and sizes set here only apply until the first resize with enough width, when
    /// LayoutSectionLayout recomputes them; the stability-check box starts ticked, so a host that
    /// supplies the stability delegate gets that step by default.
    /// </summary>
    private void InitializeComponent()
    {
        _grdWall = new DataGridView();
        _grdStress = new DataGridView();
        _grdOutput = new DataGridView();
        ((ISupportInitialize)_grdWall).BeginInit();
        ((ISupportInitialize)_grdStress).BeginInit();
        ((ISupportInitialize)_grdOutput).BeginInit();
        SuspendLayout();

        // Engine group: stage and result item pickers, view options and the run buttons.
        _lblStage = new Label
        {
            Text = Strings.UI_ANALYSIS_STAGE_LABEL,
            Location = new Point(16, 30), Size = new Size(130, 20), AutoSize = false,
        };
        _cboStage = new ComboBox
        {
            Location = new Point(150, 27), Size = new Size(240, 23),
            DropDownStyle = ComboBoxStyle.DropDownList,
        };
        _cboStage.SelectedIndexChanged += OnStageChanged;
        _lblResultItem = new Label
        {
            Text = Strings.UI_ANALYSIS_RESULT_ITEM_LABEL,
            Location = new Point(410, 30), Size = new Size(90, 20), AutoSize = false,
        };
        _cboResultItem = new ComboBox
        {
            Location = new Point(504, 27), Size = new Size(200, 23),
            DropDownStyle = ComboBoxStyle.DropDownList,
        };
        _cboResultItem.SelectedIndexChanged += OnStageOverlayChanged;
        _cboResultItem.Enter += OnDocOptions;
        _chkExaggeratedView = new CheckBox
        {
            Text = Strings.UI_ANALYSIS_EXAGGERATED_VIEW,
            Location = new Point(724, 28), Size = new Size(260, 22),
        };
        _chkExaggeratedView.CheckedChanged += OnExaggeratedViewChanged;
        _chkStabilityCheck = new CheckBox
        {
            Text = Strings.UI_ANALYSIS_STABILITY_CHECK, Checked = true,
            Location = new Point(724, 54), Size = new Size(330, 22),
        };
        _btnRun = new Button
        {
            Text = Strings.UI_ANALYSIS_RUN,
            Location = new Point(16, 62), Size = new Size(200, 32),
        };
        _btnRun.Click += OnRunAnalysis;
        _btnRun.Enter += OnDocEngine;
        _btnInput = new Button
        {
            Text = Strings.UI_ANALYSIS_INPUT_CHECK,
            Location = new Point(226, 62), Size = new Size(180, 32),
        };
        _btnInput.Click += OnRunInput;
        _grpEngine = new GroupBox
        {
            Text = Strings.UI_ANALYSIS_ENGINE_TITLE,
            Location = new Point(12, 12), Size = new Size(1200, 104), TabStop = false,
        };
        _grpEngine.Controls.AddRange(new Control[]
        {
            _lblStage, _cboStage, _lblResultItem, _cboResultItem,
            _chkExaggeratedView, _chkStabilityCheck, _btnInput, _btnRun,
        });

        // Section preview and result preview, side by side.
        _analysisPreview = new PerspectivePreviewControl
        {
            Location = new Point(10, 22), Size = new Size(570, 618),
        };
        _grpPreview = new GroupBox
        {
            Text = Strings.UI_ANALYSIS_PREVIEW_TITLE,
            Location = new Point(12, 126), Size = new Size(590, 650), TabStop = false,
        };
        _grpPreview.Controls.Add(_analysisPreview);
        _resultPreview = new ResultPreviewControl
        {
            Location = new Point(10, 22), Size = new Size(578, 618),
        };
        _grpResultPreview = new GroupBox
        {
            Text = Strings.UI_RESULT_PREVIEW_TITLE,
            Location = new Point(614, 112), Size = new Size(598, 650), TabStop = false,
        };
        _grpResultPreview.Controls.Add(_resultPreview);

        // Wall result table.
        ConfigureGrid(_grdWall, new Size(568, 198), DataGridViewAutoSizeColumnsMode.Fill,
            Column(Strings.UI_COL_DEPTH, Strings.UI_COL_DEPTH_NAME),
            Column(Strings.UI_COL_WALL_DISPLACEMENT, Strings.UI_COL_WALL_DISPLACEMENT_NAME),
            Column(Strings.UI_COL_WALL_RETAINED_PRESSURE, Strings.UI_COL_WALL_RETAINED_PRESSURE_NAME),
            Column(Strings.UI_COL_WALL_EXCAVATION_PRESSURE, Strings.UI_COL_WALL_EXCAVATION_PRESSURE_NAME),
            Column(Strings.UI_COL_WALL_MOMENT, Strings.UI_COL_WALL_MOMENT_NAME),
            Column(Strings.UI_COL_WALL_SHEAR, Strings.UI_COL_WALL_SHEAR_NAME),
            Column(Strings.UI_COL_WALL_AXIAL_FORCE, Strings.UI_COL_WALL_AXIAL_FORCE_NAME));
        _grpWallResult = new GroupBox
        {
            Text = Strings.UI_ANALYSIS_WALL_RESULT_TITLE,
            Location = new Point(12, 1042), Size = new Size(590, 230), TabStop = false,
        };
        _grpWallResult.Controls.Add(_grdWall);

        // Earth-stress table.
        ConfigureGrid(_grdStress, new Size(1180, 228), DataGridViewAutoSizeColumnsMode.None,
            Column(Strings.UI_COL_DEPTH, Strings.UI_COL_DEPTH_NAME),
            Column(Strings.UI_COL_STRESS_SIDE, Strings.UI_COL_STRESS_SIDE_NAME),
            Column(Strings.UI_COL_STRESS_LAYER, Strings.UI_COL_STRESS_LAYER_NAME),
            Column(Strings.UI_COL_STRESS_TOTAL_VERTICAL, Strings.UI_COL_STRESS_TOTAL_VERTICAL_NAME),
            Column(Strings.UI_COL_STRESS_PORE_WATER, Strings.UI_COL_STRESS_PORE_WATER_NAME),
            Column(Strings.UI_COL_STRESS_EFFECTIVE_VERTICAL, Strings.UI_COL_STRESS_EFFECTIVE_VERTICAL_NAME),
            Column(Strings.UI_COL_STRESS_SURCHARGE, Strings.UI_COL_STRESS_SURCHARGE_NAME),
            Column(Strings.UI_COL_STRESS_KA, Strings.UI_COL_STRESS_KA),
            Column(Strings.UI_COL_STRESS_K0, Strings.UI_COL_STRESS_K0),
            Column(Strings.UI_COL_STRESS_KP, Strings.UI_COL_STRESS_KP),
            Column(Strings.UI_COL_STRESS_ACTIVE, Strings.UI_COL_STRESS_ACTIVE_NAME),
            Column(Strings.UI_COL_STRESS_AT_REST, Strings.UI_COL_STRESS_AT_REST_NAME),
            Column(Strings.UI_COL_STRESS_PASSIVE, Strings.UI_COL_STRESS_PASSIVE_NAME),
            Column(Strings.UI_COL_STRESS_SCHMITT, Strings.UI_COL_STRESS_SCHMITT_NAME),
            Column(Strings.UI_COL_STRESS_CHADEISSON, Strings.UI_COL_STRESS_CHADEISSON_NAME),
            Column(Strings.UI_COL_STRESS_SELECTED_MODULUS, Strings.UI_COL_STRESS_SELECTED_MODULUS_NAME),
            Column(Strings.UI_COL_STRESS_NODAL_SPRING, Strings.UI_COL_STRESS_NODAL_SPRING_NAME),
            Column(Strings.UI_COL_STRESS_WATER_NOTE, Strings.UI_COL_STRESS_WATER_NOTE_NAME),
            Column(Strings.UI_COL_STRESS_SEISMIC, Strings.UI_COL_STRESS_SEISMIC_NAME));
        _grdStress.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
        _grpDiagnostics = new GroupBox
        {
            Text = Strings.UI_ANALYSIS_STRESS_TITLE,
            Location = new Point(12, 772), Size = new Size(1200, 260), TabStop = false,
        };
        _grpDiagnostics.Controls.Add(_grdStress);

        // Per-stage summary table.
        ConfigureGrid(_grdOutput, new Size(578, 198), DataGridViewAutoSizeColumnsMode.Fill,
            Column(Strings.UI_COL_OUTPUT_STAGE, Strings.UI_COL_OUTPUT_STAGE_NAME),
            Column(Strings.UI_COL_OUTPUT_STABILITY, Strings.UI_COL_OUTPUT_STABILITY_NAME),
            Column(Strings.UI_COL_OUTPUT_ITERATIONS, Strings.UI_COL_OUTPUT_ITERATIONS_NAME),
            Column(Strings.UI_COL_OUTPUT_SUMMARY, Strings.UI_COL_OUTPUT_SUMMARY_NAME));
        _grpStressTable = new GroupBox
        {
            Text = Strings.UI_ANALYSIS_STAGE_SUMMARY_TITLE,
            Location = new Point(614, 1042), Size = new Size(598, 230), TabStop = false,
        };
        _grpStressTable.Controls.Add(_grdOutput);

        // Settlement.
        _btnSettlement = new Button
        {
            Text = Strings.UI_ANALYSIS_SETTLEMENT_CALCULATE,
            Location = new Point(16, 26), Size = new Size(160, 28),
        };
        _btnSettlement.Click += OnCalculateSettlement;
        _btnSettlement.Enter += OnDocRun;
        _settlementChart = new SettlementChartControl
        {
            Location = new Point(16, 62), Size = new Size(1168, 148),
        };
        _grpSettlement = new GroupBox
        {
            Text = Strings.UI_ANALYSIS_SETTLEMENT_TITLE,
            Location = new Point(12, 1282), Size = new Size(1200, 220), TabStop = false,
        };
        _grpSettlement.Controls.Add(_btnSettlement);
        _grpSettlement.Controls.Add(_settlementChart);

        // Output log.
        _txtOutput = new RichTextBox
        {
            Location = new Point(10, 22), Size = new Size(1180, 188),
            ReadOnly = true,
            Font = new Font(Strings.UI_FONT_MONOSPACE, 8.5f),
            WordWrap = false,
        };
        _grpResult = new GroupBox
        {
            Text = Strings.UI_ANALYSIS_OUTPUT_TITLE,
            Location = new Point(12, 1512), Size = new Size(1200, 220), TabStop = false,
        };
        _grpResult.Controls.Add(_txtOutput);

        AutoScroll = true;
        Size = new Size(1230, 1750);
        Controls.AddRange(new Control[]
        {
            _grpEngine, _grpPreview, _grpResultPreview, _grpWallResult,
            _grpDiagnostics, _grpStressTable, _grpSettlement, _grpResult,
        });
        Name = Strings.UI_ANALYSIS_SECTION_CONTROL_NAME;
        ((ISupportInitialize)_grdWall).EndInit();
        ((ISupportInitialize)_grdStress).EndInit();
        ((ISupportInitialize)_grdOutput).EndInit();
        ResumeLayout(false);
    }
}
