/*
 * Edits a project's analysis options (drained pressure methods, excavation and mesh settings,
 * seismic coefficients, displacement limits) and the active section's construction stages through
 * the controls of a partial UserControl. Bind stores the project and a dirty callback, then
 * LoadFromProject copies options into the controls under the _updating flag. Change handlers write
 * each control back into AnalysisOptions and report through MarkDirty, which stays silent while
 * _updating is set. Derived values (Sds from the spectrum formula, auto Kh/Kv, the automatic
 * displacement limit) are recomputed from the project and pushed into their controls. Those
 * assignments raise the controls' own change handlers, which store the values again.
 */
using System;
using System.Windows.Forms;
using Iksa.Core.Domain;
using Iksa.Core.Services;

namespace Iksa.Ui.DesignerPilot
{
    public sealed partial class SystemStagesSectionControl : UserControl
    {
        private ProjectModel? _project;
        /// <summary>
        /// Supplied by Bind and called by MarkDirty; null until Bind runs, and MarkDirty then does
        /// nothing.
        /// </summary>
        private Action? _markDirty;
        /// <summary>
        /// Host callback that receives field help text when certain controls gain focus; with no
        /// subscriber, the Enter handlers do nothing.
        /// </summary>
        public Action<string>? ShowDocumentation;
        /// <summary>
        /// Set while options or the stage grid are written from code. MarkDirty and the two
        /// stage-rebuilding handlers check it, so loading neither reports changes nor rebuilds
        /// stages. Other handlers still run and write the same values back.
        /// </summary>
        private bool _updating;

        public SystemStagesSectionControl() => InitializeComponent();

        public SystemStagesSectionControl(ProjectModel project, Action markDirty) : this() => Bind(project, markDirty);

        /// <summary>
        /// Must run before any user edit, because every handler dereferences _project with the
        /// null-forgiving operator.
        /// </summary>
        public void Bind(ProjectModel project, Action markDirty)
        {
            _project = project;
            _markDirty = markDirty;
            Theme.CommitCheckAndComboImmediately(_stageGrid);
            LoadFromProject();
        }

        private void StagedConstruction_Changed(object? sender, EventArgs e)
        {
            _project!.AnalysisOptions.StagedConstruction = _stagedConstruction.Checked;
            MarkDirty();
        }

        private void ExcavationBelowSupport_Changed(object? sender, EventArgs e)
        {
            _project!.AnalysisOptions.ExcavationBelowSupport = (double)_excavationBelowSupport.Value;
            MarkDirty();
        }

        /// <summary>
        /// The margin field matters only when automatic stages are added, so its enabled state
        /// follows the checkbox. Toggling rebuilds the stages of every section.
        /// </summary>
        private void AddExcavationStage_Changed(object? sender, EventArgs e)
        {
            if (_updating) return;
            _project!.AnalysisOptions.PlansizKaziAsamasiEklensin = _addExcavationStage.Checked;
            _excavationMargin.Enabled = _addExcavationStage.Checked;
            RebuildAllSectionStages();
        }

        private void ExcavationMargin_Changed(object? sender, EventArgs e)
        {
            if (_updating) return;
            _project!.AnalysisOptions.PlansizKaziPayiM = (double)_excavationMargin.Value;
            // When automatic stages are off, the margin is only stored, since the rebuild would
            // not use it.
            if (_addExcavationStage.Checked) RebuildAllSectionStages();
        }

        private void RebuildAllSectionStages()
        {
            // All sections are rebuilt because the options are shared, but only the active
            // section's stages are shown, so the grid is reloaded afterwards.
            foreach (var section in _project!.Sections) section.RebuildStages(_project.AnalysisOptions);
            ReloadStages();
            MarkDirty();
        }

        private void MeshInterval_Changed(object? sender, EventArgs e)
        {
            _project!.AnalysisOptions.MeshInterval = (double)_meshInterval.Value;
            MarkDirty();
        }

        private void ActiveDrainedMethod_Changed(object? sender, EventArgs e)
        {
            // SelectedIndex is cast directly to PressureMethod, so the three combo items must stay
            // in the same order as enum values 0 to 2.
            _project!.AnalysisOptions.DrainedActiveMethod = (PressureMethod)_activeDrainedMethod.SelectedIndex;
            MarkDirty();
        }

        private void PassiveDrainedMethod_Changed(object? sender, EventArgs e)
        {
            _project!.AnalysisOptions.DrainedPassiveMethod = (PressureMethod)_passiveDrainedMethod.SelectedIndex;
            MarkDirty();
        }

        private void MinimumLoadingConditionEnabled_Changed(object? sender, EventArgs e)
        {
            _project!.AnalysisOptions.MinimumLoadingConditionEnabled = _minimumLoadingConditionEnabled.Checked;
            MarkDirty();
        }

        private void EarthquakeEnabled_Changed(object? sender, EventArgs e)
        {
            _project!.AnalysisOptions.EarthquakeEnabled = _earthquakeEnabled.Checked;
            // Only the active section is rebuilt here, unlike RebuildAllSectionStages.
            _project.ActiveSection.RebuildStages(_project.AnalysisOptions);
            // During loading the flag is already set, so FillStageGrid is called directly.
            // ReloadStages would clear _updating in its finally block and end the guard before
            // LoadOptions finishes.
            if (_updating) FillStageGrid(); else ReloadStages();
            UpdateEnabledState();
            MarkDirty();
        }

        private void AutoKhKv_Changed(object? sender, EventArgs e)
        {
            _project!.AnalysisOptions.AutoCalculateKhKv = _autoKhKv.Checked;
            UpdateEnabledState();
            RefreshAutoCalculatedKhKv();
            MarkDirty();
        }

        private void Sds_Changed(object? sender, EventArgs e)
        {
            _project!.AnalysisOptions.Sds = (double)_sds.Value;
            RefreshAutoCalculatedKhKv();
            MarkDirty();
        }

        private void UseSds144Formula_Changed(object? sender, EventArgs e)
        {
            _project!.AnalysisOptions.UseSds144Formula = _useSds144Formula.Checked;
            // Sds can be typed only when earthquake and auto Kh/Kv are on and the formula is off.
            // This is the same rule UpdateEnabledState applies.
            _sds.Enabled = !_useSds144Formula.Checked && _earthquakeEnabled.Checked && _autoKhKv.Checked;
            _sdsDesignSpectrumPeriod02.Enabled = _useSds144Formula.Checked;
            _sdsDesignSpectrumPeriod10.Enabled = _useSds144Formula.Checked;
            UpdateSds144CalculatedFields();
            MarkDirty();
        }

        private void SdsDesignSpectrumPeriod02_Changed(object? sender, EventArgs e)
        {
            _project!.AnalysisOptions.SdsDD2 = (double)_sdsDesignSpectrumPeriod02.Value;
            UpdateSds144CalculatedFields();
            MarkDirty();
        }

        private void SdsDesignSpectrumPeriod10_Changed(object? sender, EventArgs e)
        {
            _project!.AnalysisOptions.SdsDD3 = (double)_sdsDesignSpectrumPeriod10.Value;
            UpdateSds144CalculatedFields();
            MarkDirty();
        }

        /// <summary>
        /// Derives Sds as 10^(0.37·log10 DD2 + 0.63·log10 DD3), reading both inputs from the
        /// options rather than the controls. For example, DD2 = 1.0 and DD3 = 0.1 give 0.37·0 +
        /// 0.63·(−1) = −0.63, so Sds ≈ 0.234. With both inputs at 1.0, Sds is 1.0.
        /// </summary>
        private void UpdateSds144CalculatedFields()
        {
            if (_project is null || !_project.AnalysisOptions.UseSds144Formula) return;
            // Inputs are floored at 0.01 so Log10 never receives zero; a zero spectrum value would
            // otherwise give negative infinity.
            double sMs02 = Math.Max(0.01, _project.AnalysisOptions.SdsDD2);
            double sMs10 = Math.Max(0.01, _project.AnalysisOptions.SdsDD3);
            double logSds = (0.37 * Math.Log10(sMs02)) + (0.63 * Math.Log10(sMs10));
            double sds = Math.Pow(10.0, logSds);
            _project.AnalysisOptions.Sds = sds;
            // Setting the control raises Sds_Changed, which stores Sds again and refreshes Kh/Kv
            // once more.
            _sds.Value = (decimal)sds;
            RefreshAutoCalculatedKhKv();
        }

        private void DisplacementWarningRatio_Changed(object? sender, EventArgs e)
        {
            // The control shows the ratio scaled by 10^3, so an entry of 2.50 is stored as 0.0025.
            _project!.AnalysisOptions.DisplacementWarningRatio = (double)_displacementWarningRatio.Value / 1000d;
            MarkDirty();
        }

        private void DisplacementLimitRatio_Changed(object? sender, EventArgs e)
        {
            _project!.AnalysisOptions.DisplacementLimitRatio = (double)_displacementLimitRatio.Value / 1000d;
            MarkDirty();
        }

        private void Kh_Changed(object? sender, EventArgs e)
        {
            _project!.AnalysisOptions.Kh = (double)_kh.Value;
            MarkDirty();
        }

        private void Kv_Changed(object? sender, EventArgs e)
        {
            _project!.AnalysisOptions.Kv = (double)_kv.Value;
            MarkDirty();
        }

        private void AllowLargerSeismicDisplacement_Changed(object? sender, EventArgs e)
        {
            _project!.AnalysisOptions.AllowLargerSeismicDisplacement = _allowLargerSeismicDisplacement.Checked;
            RefreshAutoCalculatedKhKv();
            MarkDirty();
        }

        private void ManualDisplacementLimit_Changed(object? sender, EventArgs e)
        {
            _project!.AnalysisOptions.ManualDisplacementLimit = _manualDisplacementLimit.Checked;
            RefreshSudurmeLimitPanel();
            MarkDirty();
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            // The automatic limit and Kh/Kv depend on the active section and the options, so they
            // are recomputed each time the control becomes visible after Bind.
            if (!Visible || _project is null) return;
            RefreshSudurmeLimitPanel();
            RefreshAutoCalculatedKhKv();
        }

        /// <summary>
        /// In manual mode the two ratio fields are only unlocked and keep their values. Otherwise
        /// they are locked and overwritten from the computed limit, and the warning is set to 60 %
        /// of the limit. For example, a limit ratio of 0.004 shows 4.00 and a warning of 2.40.
        /// </summary>
        private void RefreshSudurmeLimitPanel()
        {
            bool manual = _manualDisplacementLimit.Checked;
            _displacementLimitRatio.Enabled = manual;
            _displacementWarningRatio.Enabled = manual;
            if (manual) return;
            var limit = SeismicDesignFactors.CalculateDisplacementLimit(_project!, _project!.ActiveSection);
            // These assignments raise the ratio handlers, which store the computed values into the
            // options divided by 1000.
            _displacementLimitRatio.Value = (decimal)(limit.Ratio * 1000);
            _displacementWarningRatio.Value = (decimal)(limit.Ratio * 0.6 * 1000);
            _displacementLimitInfo.Text = Dil.C("Deplasman sınırı = Class {0} (R = {1}) — 20.06.2018 Bakanlık imzalı ve http://www.deprem.gov.tr/downloads/71512, Resmi Gazete 20.06.2018 'özel binalar' şartı için wire 2: IDD ≤ 1 hedefi ara değerlerde düz extrapolation.",
                limit.SystemLabel, limit.Basis);
        }

        private void RefreshStageDescription_Click(object? sender, EventArgs e)
        {
            _project!.ActiveSection.RebuildStages(_project.AnalysisOptions);
            ReloadStages();
            MarkDirty();
        }

        private void StageActive_CellValueChanged(object? sender, DataGridViewCellEventArgs e)
        {
            // Header-row events (index −1) and rows without a ConstructionStage in Tag are
            // ignored. FillStageGrid sets that Tag for each row.
            if (e.RowIndex < 0 || _stageGrid.Rows[e.RowIndex].Tag is not ConstructionStage stage) return;
            // An empty or non-boolean cell counts as active.
            stage.Active = _stageGrid.Rows[e.RowIndex].Cells["_colStageActive"].Value as bool? ?? true;
            MarkDirty();
        }

        private void EarthquakeEnabled_Enter(object? sender, EventArgs e) => ShowDocumentation?.Invoke(FieldDocumentation.Get("EarthquakeEnabled"));

        private void Sds_Enter(object? sender, EventArgs e) => ShowDocumentation?.Invoke(FieldDocumentation.Get("Sds"));

        private void DisplacementWarningRatio_Enter(object? sender, EventArgs e) => ShowDocumentation?.Invoke(FieldDocumentation.Get("DisplacementWarningRatio"));

        private void RefreshAutoCalculatedKhKv()
        {
            // With auto calculation off, the Kh and Kv entered by the user are left untouched.
            if (!_project!.AnalysisOptions.AutoCalculateKhKv) return;
            var sc = SeismicDesignFactors.KhFor(_project, _project.ActiveSection);
            // These assignments fire Kh_Changed and Kv_Changed, which copy the computed values
            // into the options.
            _kh.Value = (decimal)sc.Kh;
            _kv.Value = (decimal)sc.Kv;
            _seismicKhKvInfo.Text = Dil.C("Bkz. Kh/Kv hesap dosyası: R = {0}; {1} (diğer şartlarda: Kh=Amax/g, Kv=2x Amax/3, Amax=0,4xSds).",
                sc.R, sc.Basis);
        }

        private void UpdateEnabledState()
        {
            bool enabled = _earthquakeEnabled.Checked;
            _autoKhKv.Enabled = enabled;
            // Kh and Kv are editable only in manual mode, and Sds only when it feeds the auto
            // calculation and does not come from the spectrum formula.
            _sds.Enabled = enabled && _autoKhKv.Checked && !_useSds144Formula.Checked;
            _kh.Enabled = enabled && !_autoKhKv.Checked;
            _kv.Enabled = enabled && !_autoKhKv.Checked;
        }

        private void MarkDirty()
        {
            if (_updating) return;
            _markDirty?.Invoke();
        }

        /// <summary>
        /// Wraps FillStageGrid in the _updating guard so that writing rows does not mark the
        /// project dirty. The try/finally makes sure the flag is cleared even if filling throws.
        /// </summary>
        public void ReloadStages()
        {
            _updating = true;
            try
            {
                FillStageGrid();
            }
            finally
            {
                _updating = false;
            }
        }

        private void FillStageGrid()
        {
            _stageGrid.Rows.Clear();
            foreach (var stage in _project!.ActiveSection.Stages)
            {
                int rowIndex = _stageGrid.Rows.Add(stage.Number, stage.Name, stage.ExcavationDepth, stage.Description, stage.Active);
                // The row keeps a reference to its stage so StageActive_CellValueChanged can write
                // the Active checkbox back to it.
                _stageGrid.Rows[rowIndex].Tag = stage;
            }
        }

        public void LoadFromProject()
        {
            _updating = true;
            try
            {
                LoadOptions();
            }
            finally
            {
                _updating = false;
            }
        }

        /// <summary>
        /// Order matters. The formula checkbox and both spectrum values are loaded before
        /// UpdateSds144CalculatedFields, so a computed Sds overrides the stored one. Stored Kh/Kv
        /// and displacement ratios are loaded first and then overwritten by the auto refreshes when
        /// those modes apply. The grid is filled last.
        /// </summary>
        private void LoadOptions()
        {
            var options = _project!.AnalysisOptions;
            _stagedConstruction.Checked = options.StagedConstruction;
            _excavationBelowSupport.Value = (decimal)options.ExcavationBelowSupport;
            _meshInterval.Value = (decimal)options.MeshInterval;
            _addExcavationStage.Checked = options.PlansizKaziAsamasiEklensin;
            // Clamped to the control's 0.10–3 range before assignment; a stored 5.0 loads as 3.
            _excavationMargin.Value = (decimal)Math.Clamp(options.PlansizKaziPayiM, 0.1, 3d);
            _excavationMargin.Enabled = _addExcavationStage.Checked;
            // Enum values above 2 fall back to the last combo item, so SelectedIndex stays within
            // the three entries.
            _activeDrainedMethod.SelectedIndex = Math.Min(2, (int)options.DrainedActiveMethod);
            _passiveDrainedMethod.SelectedIndex = Math.Min(2, (int)options.DrainedPassiveMethod);
            _minimumLoadingConditionEnabled.Checked = options.MinimumLoadingConditionEnabled;
            _earthquakeEnabled.Checked = options.EarthquakeEnabled;
            _autoKhKv.Checked = options.AutoCalculateKhKv;
            _sds.Value = (decimal)options.Sds;
            _useSds144Formula.Checked = options.UseSds144Formula;
            _sdsDesignSpectrumPeriod02.Value = (decimal)options.SdsDD2;
            _sdsDesignSpectrumPeriod10.Value = (decimal)options.SdsDD3;
            _sdsDesignSpectrumPeriod02.Enabled = _useSds144Formula.Checked;
            _sdsDesignSpectrumPeriod10.Enabled = _useSds144Formula.Checked;
            if (_useSds144Formula.Checked) _sds.Enabled = false;
            UpdateSds144CalculatedFields();
            _kh.Value = (decimal)options.Kh;
            _kv.Value = (decimal)options.Kv;
            _allowLargerSeismicDisplacement.Checked = options.AllowLargerSeismicDisplacement;
            UpdateEnabledState();
            RefreshAutoCalculatedKhKv();
            _manualDisplacementLimit.Checked = options.ManualDisplacementLimit;
            _displacementWarningRatio.Value = (decimal)(options.DisplacementWarningRatio * 1000d);
            _displacementLimitRatio.Value = (decimal)(options.DisplacementLimitRatio * 1000d);
            RefreshSudurmeLimitPanel();
            FillStageGrid();
        }
    }
}
