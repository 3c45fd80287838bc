/*
 * Binds the active section's excavation data of a ProjectModel to the editor controls in both
 * directions. Bind stores the project and dirty callback, then LoadFromProject pushes model values
 * into the controls under the _loading flag. Control events write straight back into
 * ActiveSection.Excavation, refresh which input panels are visible or enabled, and report edits
 * through MarkDirty. Front water is stored as an absolute depth but shown as an offset below the
 * excavation height, so the height, front and back handlers all funnel through
 * EnforceFrontNotAboveBack.
 */
namespace Iksa.Ui.DesignerPilot;

using Iksa.Core.Domain;
using Iksa.Core.Services;

/// <summary>
/// Kazı kısmı: geometri (tekli/kademeli), zemin yüzeyi, su ve gerilme çatlağı.
/// </summary>
public sealed partial class ExcavationSectionControl : UserControl
{
    private ProjectModel _project = null!;
    private Action? _markDirty;
    /// <summary>
    /// True while LoadFromProject assigns control values; it keeps the resulting change events from
    /// marking the project dirty or applying user-only side effects.
    /// </summary>
    private bool _loading;

    public ExcavationSectionControl()
    {
        InitializeComponent();
        // The selectors' SelectedIndex is cast straight to and from the geometry enums, so these
        // item lists must follow the enum order.
        _excGeom.Initialize(false,
            ["Single-step", "Multi-level", "Asymmetric", "Inversion (3-level)"], 0);
        _groundGeom.Initialize(true,
            ["Horizontal", "With slope", "Stepped", "Multi-segment"], 0);
    }

    public ExcavationSectionControl(ProjectModel project, Action markDirty) : this()
    {
        Bind(project, markDirty);
    }

    private void MarkDirty()
    {
        // Suppressed during loading so that filling the controls does not count as a user edit.
        if (_loading)
        {
            return;
        }

        _markDirty?.Invoke();
    }

    public void Bind(ProjectModel project, Action markDirty)
    {
        _project = project;
        _markDirty = markDirty;
        // Bind must run before any handler fires, since the handlers dereference _project without
        // a null check.
        LoadFromProject();
    }

    private void OnExcGeomChanged(object? sender, EventArgs e)
    {
        _project.ActiveSection.Excavation.ExcavationGeometry = (ExcavationGeometry)_excGeom.SelectedIndex;
        UpdateExcavationPanels();
        MarkDirty();
    }

    private void OnHeightChanged(object? sender, EventArgs e)
    {
        // Excavation depth is capped at the wall height: with an 8 m wall, entering 10 stores 8.
        var height = Math.Min((double)_height.Value, _project.ActiveSection.Wall.Height);
        _project.ActiveSection.Excavation.Height = height;
        if (!_loading)
        {
            // Keeps the frontside offset shown in the UI while the height moves: height 5 with
            // offset 1.5 stores an absolute front depth of 6.5. Skipped on load, where the stored
            // absolute value is kept.
            _project.ActiveSection.Excavation.FrontWaterDepth = height + (double)_front.Value;
            EnforceFrontNotAboveBack();
        }

        // Writes the capped value back to the control; that re-raises this handler once with the
        // capped value, where the difference is then zero and the loop stops.
        if (Math.Abs(height - (double)_height.Value) > 0.001)
        {
            _height.Value = (decimal)height;
        }

        // Stages depend on excavation height, so they are rebuilt on every height change,
        // including during loading.
        _project.ActiveSection.RebuildStages(_project.AnalysisOptions);
        MarkDirty();
    }

    private void OnBenchHeightChanged(object? sender, EventArgs e)
    {
        _project.ActiveSection.Excavation.BenchHeight = (double)_benchHeight.Value;
        MarkDirty();
    }

    private void OnBenchWidthChanged(object? sender, EventArgs e)
    {
        _project.ActiveSection.Excavation.BenchWidth = (double)_benchWidth.Value;
        MarkDirty();
    }

    private void OnSecondWidthChanged(object? sender, EventArgs e)
    {
        _project.ActiveSection.Excavation.ExcavationSecondWidth = (double)_secondWidth.Value;
        MarkDirty();
    }

    private void OnGroundGeomChanged(object? sender, EventArgs e)
    {
        _project.ActiveSection.Excavation.GroundGeometry = (GroundGeometry)_groundGeom.SelectedIndex;
        UpdateGroundPanels();
        MarkDirty();
    }

    private void OnExcDownChanged(object? sender, EventArgs e)
    {
        _project.ActiveSection.Excavation.ExcavationDownSlopeDegrees = (double)_excDown.Value;
        MarkDirty();
    }

    private void OnGroundSlopeChanged(object? sender, EventArgs e)
    {
        _project.ActiveSection.Excavation.GroundSlope = (double)_groundSlope.Value;
        MarkDirty();
    }

    private void OnP1Changed(object? sender, EventArgs e)
    {
        // Shares GroundFirstHorizontalLength with _s1, so the Stepped and Multi-segment panels
        // edit the same model value.
        _project.ActiveSection.Excavation.GroundFirstHorizontalLength = (double)_p1.Value;
        MarkDirty();
    }

    private void OnP2Changed(object? sender, EventArgs e)
    {
        // Shares GroundVerticalRise with _s3.
        _project.ActiveSection.Excavation.GroundVerticalRise = (double)_p2.Value;
        MarkDirty();
    }

    private void OnS1Changed(object? sender, EventArgs e)
    {
        _project.ActiveSection.Excavation.GroundFirstHorizontalLength = (double)_s1.Value;
        MarkDirty();
    }

    private void OnS2Changed(object? sender, EventArgs e)
    {
        _project.ActiveSection.Excavation.GroundSecondHorizontalLength = (double)_s2.Value;
        MarkDirty();
    }

    private void OnS3Changed(object? sender, EventArgs e)
    {
        _project.ActiveSection.Excavation.GroundVerticalRise = (double)_s3.Value;
        MarkDirty();
    }

    private void OnSizmaSuChanged(object? sender, EventArgs e)
    {
        // Guard for a checkbox event raised before Bind has set the project.
        if (_project is null)
        {
            return;
        }

        var profile = _project.ActiveSection.SizmaSu;
        // The profile can only be used when one exists, whatever the checkbox says.
        var use = _sismaSu.Checked && profile.Var;
        // Returning when nothing changed also stops the re-entry caused by LoadSizmaSuYansima
        // setting Checked below.
        if (profile.Kullan == use)
        {
            return;
        }

        profile.Kullan = use;
        LoadSizmaSuYansima();
        MarkDirty();
    }

    private void LoadSizmaSuYansima()
    {
        if (_project is null)
        {
            return;
        }

        var profile = _project.ActiveSection.SizmaSu;
        _sismaSu.Enabled = profile.Var;
        // Unchecks and disables the box when no profile exists, so its state always reflects the
        // model.
        _sismaSu.Checked = profile.Var && profile.Kullan;
        _slblSismaSu.Text = !profile.Var
            ? Dil.C("No seepage water profile for this section.")
            : profile.Kullan
                ? Dil.C("Seepage water profile in use: {0} stages, transfer time {1}.", profile.Asamalar.Count, profile.AktarimZamani)
                : Dil.C("Seepage water profile available: {0} stages.", profile.Asamalar.Count);
    }

    private void OnHasWaterChanged(object? sender, EventArgs e)
    {
        _project.ActiveSection.Excavation.HasGroundwater = _hasWater.Checked;
        // When the user turns water on while the hydrostatic option is selected, the selection
        // moves to the excavation-side option. Not applied on load, so a stored hydrostatic choice
        // survives.
        if (!_loading && _hasWater.Checked && _waterDiagram.SelectedIndex == 0)
        {
            _waterDiagram.SelectedIndex = 1;
        }

        UpdateWaterEnabled();
        MarkDirty();
    }

    private void OnWaterDiagramChanged(object? sender, EventArgs e)
    {
        _project.ActiveSection.Excavation.WaterDiagram = (WaterDiagramType)_waterDiagram.SelectedIndex;
        EnforceFrontNotAboveBack();
        MarkDirty();
    }

    private void OnBackWaterChanged(object? sender, EventArgs e)
    {
        _project.ActiveSection.Excavation.BackWaterDepth = (double)_back.Value;
        EnforceFrontNotAboveBack();
        MarkDirty();
    }

    private void OnFrontWaterChanged(object? sender, EventArgs e)
    {
        // The control holds the offset below the excavation surface; the model holds height plus
        // that offset.
        _project.ActiveSection.Excavation.FrontWaterDepth = _project.ActiveSection.Excavation.Height + (double)_front.Value;
        EnforceFrontNotAboveBack();
        MarkDirty();
    }

    private void EnforceFrontNotAboveBack()
    {
        var excavation = _project.ActiveSection.Excavation;
        // The front-not-above-back rule applies only to the two-sided diagram.
        if (excavation.WaterDiagram != WaterDiagramType.TwoSides)
        {
            return;
        }

        // The small tolerance lets equal depths pass despite floating-point rounding.
        if (excavation.FrontWaterDepth >= excavation.BackWaterDepth - 1e-9)
        {
            return;
        }

        // Example: back 6, height 4, offset 1 gives front 5 < 6, so front becomes 6 and the
        // control shows 2. Setting the control re-enters OnFrontWaterChanged, which recomputes 6
        // and passes the check.
        excavation.FrontWaterDepth = excavation.BackWaterDepth;
        _front.Value = (decimal)(excavation.FrontWaterDepth - excavation.Height);
        OrtakMesaj.Goster(
            "Front water depth cannot be smaller than the back water depth; it has been set to the back water depth.",
            "Water depths", MessageBoxButtons.OK, MessageBoxIcon.Information);
    }

    private void OnTensionCrackChanged(object? sender, EventArgs e)
    {
        _project.ActiveSection.Excavation.TensionCrackEnabled = _tensionCrack.Checked;
        UpdateWaterEnabled();
        MarkDirty();
    }

    private void OnFillCrackChanged(object? sender, EventArgs e)
    {
        _project.ActiveSection.Excavation.FillTensionCrackWithWater = _fillCrack.Checked;
        MarkDirty();
    }

    private void UpdateExcavationPanels()
    {
        var geometry = _project.ActiveSection.Excavation.ExcavationGeometry;
        var inversion = geometry == ExcavationGeometry.Inversion;
        // Multi-level and Asymmetric share the bench panel; Single-step shows neither panel. Both
        // panels sit at the same location, so at most one is visible.
        _excMulti.Visible = geometry != ExcavationGeometry.SingleStep && !inversion;
        _excInv.Visible = inversion;
    }

    private void UpdateGroundPanels()
    {
        var geometry = _project.ActiveSection.Excavation.GroundGeometry;
        _gHoriz.Visible = geometry == GroundGeometry.Horizontal;
        _gSlope.Visible = geometry == GroundGeometry.Sloped;
        _gStep.Visible = geometry == GroundGeometry.Stepped;
        _gMulti.Visible = geometry == GroundGeometry.MultiSegment;
    }

    private void UpdateWaterEnabled()
    {
        _waterDiagram.Enabled = _hasWater.Checked;
        _back.Enabled = _hasWater.Checked;
        _front.Enabled = _hasWater.Checked;
        // Crack filling is only editable while a tension crack is enabled.
        _fillCrack.Enabled = _tensionCrack.Checked;
    }

    public void LoadFromProject()
    {
        // The flag stays set for the whole load; the finally block clears it even if an assignment
        // throws.
        _loading = true;
        try
        {
            var section = _project;
            _excGeom.SelectedIndex = (int)section.ActiveSection.Excavation.ExcavationGeometry;
            _height.Value = (decimal)section.ActiveSection.Excavation.Height;
            _benchHeight.Value = (decimal)section.ActiveSection.Excavation.BenchHeight;
            _benchWidth.Value = (decimal)section.ActiveSection.Excavation.BenchWidth;
            _secondWidth.Value = (decimal)section.ActiveSection.Excavation.ExcavationSecondWidth;

            _groundGeom.SelectedIndex = (int)section.ActiveSection.Excavation.GroundGeometry;
            _groundSlope.Value = (decimal)section.ActiveSection.Excavation.GroundSlope;
            // Clamped to the 0–60° range of this input; other values are assigned unclamped.
            _excDown.Value = (decimal)Math.Clamp(section.ActiveSection.Excavation.ExcavationDownSlopeDegrees, 0, 60);
            _p1.Value = (decimal)section.ActiveSection.Excavation.GroundFirstHorizontalLength;
            _p2.Value = (decimal)section.ActiveSection.Excavation.GroundVerticalRise;
            _s1.Value = (decimal)section.ActiveSection.Excavation.GroundFirstHorizontalLength;
            _s2.Value = (decimal)section.ActiveSection.Excavation.GroundSecondHorizontalLength;
            _s3.Value = (decimal)section.ActiveSection.Excavation.GroundVerticalRise;

            // Set before the diagram index, and since _loading is true the handler will not
            // replace a hydrostatic choice.
            _hasWater.Checked = section.ActiveSection.Excavation.HasGroundwater;
            LoadSizmaSuYansima();
            _waterDiagram.SelectedIndex = (int)section.ActiveSection.Excavation.WaterDiagram;
            _back.Value = (decimal)section.ActiveSection.Excavation.BackWaterDepth;
            // Converts the stored absolute front depth back into the offset the control shows.
            var fd = section.ActiveSection.Excavation.FrontWaterDepth - section.ActiveSection.Excavation.Height;
            // A front depth above the excavation surface is corrected in the model itself;
            // MarkDirty is suppressed here, so the correction does not mark the project dirty.
            if (fd < 0)
            {
                // Önceki (yasaklanmış) değerlerden kalan: öne su kazı üstüne
                // taşmasın ("fd>=0") — kazı yüzeyine çek ve uyar.
                section.ActiveSection.Excavation.FrontWaterDepth = section.ActiveSection.Excavation.Height;
                fd = 0;
                OrtakMesaj.Goster(
                    "Front water level could not go above the excavation surface; it has been set to the excavation surface.",
                    "Water depths", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            _front.Value = (decimal)fd;

            _tensionCrack.Checked = section.ActiveSection.Excavation.TensionCrackEnabled;
            _fillCrack.Checked = section.ActiveSection.Excavation.FillTensionCrackWithWater;

            // Panel visibility and enabled states are refreshed at the end, once every control
            // holds its loaded value.
            UpdateExcavationPanels();
            UpdateGroundPanels();
            UpdateWaterEnabled();
        }
        finally
        {
            _loading = false;
        }
    }
}
