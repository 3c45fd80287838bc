/*
 * Lets the user pick a rock type, rock group, uniaxial compressive strength, discontinuity spacing
 * and joint condition. It computes a bearing resistance through
 * AnalysisMath.CalculateEurocodeAnnexGRockBearing and draws that group's chart with the chosen
 * point marked. The constructor builds the controls, loads saved inputs from the project's
 * RockBearing record, then runs one calculation without saving. Input edits recompute live but
 * refresh only the strength class and the graph. The result labels change only in Calculate, and
 * only the button click writes to the project; _result is shared by both calculation paths and the
 * paint handler.
 */
using System.ComponentModel;
using BrireVio.Models;

namespace BrireVio;

public class EurocodeRockBearingForm : Form
{
    /// <summary>
    /// Its RockBearing record supplies the starting inputs and is overwritten when the user saves.
    /// </summary>
    private readonly ProjectData _project;
    /// <summary>
    /// Latest result, set by both inputChanged and Calculate; while it is null the paint handler
    /// computes its own.
    /// </summary>
    private AnalysisMath.EurocodeAnnexGRockCalculation? _result;

    /// <summary>
    /// Maps each rock type to group 1–4, ignoring case. The keys match the rock combo items except
    /// "Kullanıcı tanımlı", which has no entry, so choosing it keeps whatever group is selected.
    /// Group n is cmbGroup index n-1.
    /// </summary>
    private static readonly Dictionary<string, int> RockGroups = new(StringComparer.OrdinalIgnoreCase)
    {
        ["Saf kireçtaşı"] = 1, ["Dolomit"] = 1,
        ["Düşük poroziteli karbonat kumtaşı"] = 1,
        ["Granit"] = 2, ["Granodiyorit"] = 2, ["Diyorit"] = 2, ["Gabro"] = 2,
        ["Bazalt"] = 2, ["Andezit"] = 2, ["Riyolit"] = 2, ["Dasit"] = 2,
        ["Diyabaz / Dolerit"] = 2, ["Peridotit"] = 2,
        ["Oolitik kireçtaşı"] = 2, ["Marnlı kireçtaşı"] = 2,
        ["İyi çimentolanmış kumtaşı"] = 2,
        ["İndüre karbonat çamurtaşı"] = 2,
        ["Gnays"] = 2, ["Mermer"] = 2, ["Kuvarsit"] = 2,
        ["Arduvaz / Şist — yatay foliasyon"] = 2,
        ["Çok marnlı kireçtaşı"] = 3,
        ["Kötü çimentolanmış kumtaşı"] = 3,
        ["Arduvaz / Şist — dik foliasyon"] = 3,
        ["Çimentosuz çamurtaşı"] = 4,
        ["Şeyl"] = 4,
    };

    private IContainer? components;
    private Panel pnlHeader = null!;
    private Label lblTitle = null!;
    private Label lblSubtitle = null!;
    private Panel pnlInputs = null!;
    private GroupBox grpRock = null!;
    private Label lblRockType = null!;
    private ComboBox cmbRockType = null!;
    private Label lblGroup = null!;
    private ComboBox cmbGroup = null!;
    private Label lblUcs = null!;
    private NumericEntry nudUcsMpa = null!;
    private Label lblStrengthClassCaption = null!;
    private Label lblStrengthClass = null!;
    private GroupBox grpDiscontinuity = null!;
    private Label lblSpacingClass = null!;
    private ComboBox cmbSpacingClass = null!;
    private Label lblSpacing = null!;
    private NumericEntry nudSpacingMm = null!;
    private Label lblJoint = null!;
    private ComboBox cmbJointCondition = null!;
    private Label lblFoundationInfo = null!;
    private Button btnCalculate = null!;
    private Panel pnlGraph = null!;
    private Panel pnlResults = null!;
    private Label lblChartCaption = null!;
    private Label lblChartValue = null!;
    private Label lblLimitCaption = null!;
    private Label lblLimitValue = null!;
    private Label lblFinalCaption = null!;
    private Label lblFinalValue = null!;
    private Label lblFinalTm2 = null!;
    private Label lblRange = null!;
    private Button btnClose = null!;

    /// <summary>
    /// Set after a save that altered any compared field, and never cleared again because it is only
    /// OR-ed.
    /// </summary>
    public bool HasChanges { get; private set; }

    /// <summary>
    /// The controls must exist before saved values are loaded. The final Calculate(save: false)
    /// fills the result labels without touching the project or HasChanges.
    /// </summary>
    public EurocodeRockBearingForm(ProjectData project)
    {
        _project = project;
        InitializeComponent();
        QuadeLin.Ortak.PencereSabitleme.Uygula(this);
        LoadSavedValues();
        UpdateFoundationInfo();
        Calculate(save: false);
    }

    private void LoadSavedValues()
    {
        var r = _project.RockBearing;
        var rockType = string.IsNullOrWhiteSpace(r.Ec7RockType) ? "Granit" : r.Ec7RockType;
        var idx = cmbRockType.Items.IndexOf(rockType);
        cmbRockType.SelectedIndex = idx >= 0 ? idx : cmbRockType.Items.IndexOf("Kullanıcı tanımlı");

        // A saved group of zero or less defaults to group 2. The index is clamped to 0–3, so a
        // saved 7 gives index 3, which is group 4.
        cmbGroup.SelectedIndex = Math.Clamp((r.Ec7RockGroup > 0 ? r.Ec7RockGroup : 2) - 1, 0, 3);
        // Zero or negative saved values fall back to 20 MPa here and to 300 mm on the next line.
        nudUcsMpa.Value = r.Ec7UcsMpa > 0 ? r.Ec7UcsMpa : 20m;
        nudSpacingMm.Value = r.Ec7DiscontinuitySpacingMm > 0 ? r.Ec7DiscontinuitySpacingMm : 300m;

        var spacingClass = r.Ec7SpacingClass;
        // A blank class selects index 2 (Orta — 300 mm), and an unrecognised one selects index 5,
        // "Sayısal değer". Indices 0–4 fire the spacing handler, which replaces the spacing loaded
        // above with that class's preset, so a saved spacing is kept only with index 5.
        var spacingIndex = string.IsNullOrWhiteSpace(spacingClass) ? 2 : cmbSpacingClass.Items.IndexOf(spacingClass);
        cmbSpacingClass.SelectedIndex = spacingIndex >= 0 ? spacingIndex : 5;

        var joint = string.IsNullOrWhiteSpace(r.Ec7JointCondition) ? "Kapalı / sıkı" : r.Ec7JointCondition;
        var jointIdx = cmbJointCondition.Items.IndexOf(joint);
        // An unknown saved condition falls back to index 0, the closed case.
        cmbJointCondition.SelectedIndex = jointIdx >= 0 ? jointIdx : 0;
    }

    private void UpdateFoundationInfo()
    {
        // FoundationShortSide is used when positive, otherwise the building's ShortSide.
        var b = _project.Building.FoundationShortSide > 0 ? _project.Building.FoundationShortSide : _project.Building.ShortSide;
        // 0.5% of B, converted from metres to centimetres: B = 2 m gives 0.005 × 2 × 100 = 1 cm.
        lblFoundationInfo.Text = QuadeLin.Ortak.OrtakDil.K("Temel B: {0:0.##} m | Annex G referans oturması: 0,5%B = {1:0.##} cm", b, 0.005m * b * 100m);
    }

    private void cmbRockType_SelectedIndexChanged(object? sender, EventArgs e)
    {
        // If the group changes here, cmbGroup's own handler (inputChanged) recomputes.
        if (cmbRockType.SelectedItem is string s && RockGroups.TryGetValue(s, out var group))
            cmbGroup.SelectedIndex = group - 1;
        pnlGraph.Invalidate();
    }

    private void cmbSpacingClass_SelectedIndexChanged(object? sender, EventArgs e)
    {
        // Indices 0–4 match the millimetre presets in the item text; index 5 leaves the number as
        // typed. Writing the value fires inputChanged.
        if (cmbSpacingClass.SelectedIndex == 0) nudSpacingMm.Value = 60m;
        else if (cmbSpacingClass.SelectedIndex == 1) nudSpacingMm.Value = 100m;
        else if (cmbSpacingClass.SelectedIndex == 2) nudSpacingMm.Value = 300m;
        else if (cmbSpacingClass.SelectedIndex == 3) nudSpacingMm.Value = 800m;
        else if (cmbSpacingClass.SelectedIndex == 4) nudSpacingMm.Value = 1000m;
        pnlGraph.Invalidate();
    }

    private void inputChanged(object? sender, EventArgs e)
    {
        // Shared by the group, UCS, spacing and joint controls. The result labels and the project
        // stay as Calculate last left them.
        var result = AnalysisMath.CalculateEurocodeAnnexGRockBearing(CurrentGroup, nudUcsMpa.Value, nudSpacingMm.Value, IsOpenOrInfilled);
        _result = result;
        lblStrengthClass.Text = result.StrengthClass;
        pnlGraph.Invalidate();
    }

    /// <summary>
    /// No selection (index -1) maps to group 1 through the clamp.
    /// </summary>
    private int CurrentGroup => Math.Clamp(cmbGroup.SelectedIndex + 1, 1, 4);
    /// <summary>
    /// Index 1 "Açık" and index 2 "Dolgulu" count as open or infilled; index 0 and no selection
    /// count as closed.
    /// </summary>
    private bool IsOpenOrInfilled => cmbJointCondition.SelectedIndex > 0;

    private void btnCalculate_Click(object? sender, EventArgs e)
    {
        Calculate(save: true);
    }

    private void btnClose_Click(object? sender, EventArgs e) => Close();

    private void pnlGraph_Resize(object? sender, EventArgs e) => pnlGraph.Invalidate();

    /// <summary>
    /// Recomputes and fills every result label. When save is true, it also copies the inputs and
    /// the result into the project's RockBearing record.
    /// </summary>
    private void Calculate(bool save)
    {
        _result = AnalysisMath.CalculateEurocodeAnnexGRockBearing(
            CurrentGroup,
            nudUcsMpa.Value,
            nudSpacingMm.Value,
            IsOpenOrInfilled);

        lblStrengthClass.Text = _result.StrengthClass;
        lblChartValue.Text = $"{_result.ChartResistanceMpa:0.00} MPa";
        lblLimitValue.Text = $"{_result.UcsLimitMpa:0.00} MPa";
        lblFinalValue.Text = $"{_result.FinalResistanceMpa:0.00} MPa";
        lblFinalTm2.Text = $"{_result.FinalResistanceTm2:0.0} t/m² | {_result.FinalResistanceKpa:0} kPa";
        // InsideChartRange picks between a note that the curve is approximate and a note that the
        // point lies outside the chart with no result produced.
        lblRange.Text = _result.InsideChartRange
            ? "Grafik ana aralığı: qᵤ = 1,25–100 MPa | dₛ = 60–1000 mm. Abak eğrisi yaklaşıktır (yayımlanmış birkaç noktaya uydurulmuş; grup 1 ve 4 için referans nokta yok) — DOĞRULANMADI."
            : "Seçilen nokta Annex G abağının aralığı (qᵤ = 1,25–100 MPa, dₛ = 60–1000 mm) dışında: sonuç ÜRETİLMEDİ.";

        if (save)
        {
            var oldRock = _project.RockBearing;
            // This comparison runs before the overwrite below, so it sees the previous values.
            // Combo texts are stored through OrtakDil.Geri and compared in that same form.
            bool changed = !string.Equals(oldRock.Method, "Eurocode 7 Annex G", StringComparison.Ordinal)
                || !string.Equals(oldRock.Ec7RockType, QuadeLin.Ortak.OrtakDil.Geri(cmbRockType.Text), StringComparison.Ordinal)
                || oldRock.Ec7RockGroup != CurrentGroup
                || oldRock.Ec7UcsMpa != nudUcsMpa.Value
                || oldRock.Ec7DiscontinuitySpacingMm != nudSpacingMm.Value
                || !string.Equals(oldRock.Ec7SpacingClass, QuadeLin.Ortak.OrtakDil.Geri(cmbSpacingClass.Text), StringComparison.Ordinal)
                || !string.Equals(oldRock.Ec7JointCondition, QuadeLin.Ortak.OrtakDil.Geri(cmbJointCondition.Text), StringComparison.Ordinal)
                || oldRock.DesignResistance != _result.FinalResistanceTm2;

            oldRock.Method = "Eurocode 7 Annex G";
            oldRock.HasDetailedInputs = true;
            oldRock.RockName = QuadeLin.Ortak.OrtakDil.Geri(cmbRockType.Text);
            oldRock.StrengthSource = "Tek eksenli basınç dayanımı + süreksizlik aralığı";
            // Same fallback as UpdateFoundationInfo: the foundation side when positive, otherwise
            // the building side.
            oldRock.FoundationB = _project.Building.FoundationShortSide > 0 ? _project.Building.FoundationShortSide : _project.Building.ShortSide;
            oldRock.FoundationL = _project.Building.FoundationLongSide > 0 ? _project.Building.FoundationLongSide : _project.Building.LongSide;

            oldRock.Ec7RockType = QuadeLin.Ortak.OrtakDil.Geri(cmbRockType.Text);
            oldRock.Ec7RockGroup = CurrentGroup;
            oldRock.Ec7UcsMpa = nudUcsMpa.Value;
            oldRock.Ec7DiscontinuitySpacingMm = nudSpacingMm.Value;
            oldRock.Ec7SpacingClass = QuadeLin.Ortak.OrtakDil.Geri(cmbSpacingClass.Text);
            oldRock.Ec7JointCondition = QuadeLin.Ortak.OrtakDil.Geri(cmbJointCondition.Text);
            oldRock.Ec7ChartResistanceMpa = _result.ChartResistanceMpa;
            oldRock.Ec7UcsLimitMpa = _result.UcsLimitMpa;
            oldRock.Ec7FinalResistanceMpa = _result.FinalResistanceMpa;
            // Characteristic and design resistance both receive the same t/m² value.
            oldRock.CharacteristicResistance = _result.FinalResistanceTm2;
            oldRock.DesignResistance = _result.FinalResistanceTm2;

            // The fields above are written even when nothing changed; this flag only records
            // whether anything did.
            HasChanges |= changed;
        }

        pnlGraph.Invalidate();
    }

    /// <summary>
    /// Runs on every Invalidate from the handlers and on resize, redrawing the whole chart from the
    /// current controls.
    /// </summary>
    private void pnlGraph_Paint(object? sender, PaintEventArgs e)
    {
        var g = e.Graphics;
        g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
        g.Clear(Color.White);

        // Too small a panel is left blank. Otherwise the plot keeps fixed left and top margins of
        // 82 and 70 px.
        if (pnlGraph.ClientSize.Width < 300 || pnlGraph.ClientSize.Height < 250) return;

        // Geometry: X = qu in MPa, logarithmic. Y = spacing in mm, linear.
        var plot = new Rectangle(
            82,
            70,
            Math.Max(220, pnlGraph.ClientSize.Width - 125),
            Math.Max(180, pnlGraph.ClientSize.Height - 125));

        // The using declarations dispose these pens and fonts when the paint handler returns.
        using var axisPen = new Pen(Color.FromArgb(65, 75, 85), 1.4f);
        using var minorPen = new Pen(Color.FromArgb(220, 225, 230), 1.0f);
        using var graphPen = new Pen(Color.FromArgb(70, 105, 135), 1.6f);
        using var selectPen = new Pen(Color.Red, 3.0f);
        using var title = new Font("Segoe UI Semibold", 12, FontStyle.Bold);
        using var small = new Font("Segoe UI", 8);
        using var tinyBold = new Font("Segoe UI Semibold", 8, FontStyle.Bold);
        using var valueBold = new Font("Segoe UI Semibold", 10, FontStyle.Bold);

        g.DrawString(QuadeLin.Ortak.OrtakDil.Metin($"Annex G — Grup {CurrentGroup}"), title, Brushes.Black, plot.Left, 20);
        g.DrawString(QuadeLin.Ortak.OrtakDil.Metin("qᵤ (MPa) — log ölçek"), small, Brushes.DimGray, plot.Left + plot.Width / 2 - 55, plot.Bottom + 38);
        g.DrawString(QuadeLin.Ortak.OrtakDil.Metin("dₛ (mm)"), small, Brushes.DimGray, 15, plot.Top - 23);

        // X ticks sit on the log axis and Y ticks on the linear axis, inside the ranges the pixel
        // mappers clamp to.
        decimal[] xTicks = { 1.25m, 5m, 12.5m, 50m, 100m };
        decimal[] yTicks = { 60m, 200m, 600m, 1000m };
        foreach (var tick in xTicks)
        {
            var x = XToPixel(tick, plot);
            g.DrawLine(minorPen, x, plot.Top, x, plot.Bottom);
            // The tr-TR culture gives a comma separator, so 12.5 prints as 12,5.
            var s = tick.ToString("0.##", System.Globalization.CultureInfo.GetCultureInfo("tr-TR"));
            g.DrawString(QuadeLin.Ortak.OrtakDil.Metin(s), small, Brushes.DimGray, x - 12, plot.Bottom + 8);
        }
        foreach (var tick in yTicks)
        {
            var y = YToPixel(tick, plot);
            g.DrawLine(minorPen, plot.Left, y, plot.Right, y);
            var s = tick.ToString("0", System.Globalization.CultureInfo.GetCultureInfo("tr-TR"));
            g.DrawString(QuadeLin.Ortak.OrtakDil.Metin(s), small, Brushes.DimGray, plot.Left - 48, y - 7);
        }

        g.DrawRectangle(axisPen, plot);

        // Chart curves for qu = 1.25-100 MPa.
        decimal[] curveStresses = { 0.1m, 0.25m, 0.5m, 1m, 2.5m, 5m, 10m, 20m, 40m };
        var groupCoefficient = AnalysisMath.EurocodeAnnexGGroupCoefficient(CurrentGroup);
        foreach (var stress in curveStresses)
        {
            var points = new List<PointF>();
            PointF? label = null;
            // Each curve is sampled over the chart's spacing range in 10 mm steps: 60, 70, … 1000,
            // which is 95 samples.
            for (decimal spacing = 60m; spacing <= 1000m; spacing += 10m)
            {
                var f_s = AnalysisMath.EurocodeAnnexGSpacingFactor(spacing);
                // The 0.000001 floor keeps the division defined when the group coefficient times
                // f_s is zero.
                var denominator = Math.Max(0.000001m, groupCoefficient * f_s);
                // Solves stress = coefficient × f_s × qu^0.78 for qu, giving the UCS that lies on
                // this curve at this spacing.
                var qu = (decimal)(Math.Pow((double)(stress / denominator), 1.0 / 0.78));
                // Samples outside 1.25–100 MPa are dropped, so a curve may cover only part of the
                // spacing range or vanish.
                if (qu < 1.25m || qu > 100m) continue;
                var point = new PointF(XToPixel(qu, plot), YToPixel(spacing, plot));
                points.Add(point);
                // The label anchors at the first kept sample at 270 mm or more; if every kept
                // sample is lower, the curve is unlabelled.
                if (label == null && spacing >= 270m) label = point;
            }
            // DrawLines needs at least two points.
            if (points.Count >= 2)
            {
                g.DrawLines(graphPen, points.ToArray());
                if (label.HasValue)
                {
                    var p = label.Value;
                    g.DrawString(QuadeLin.Ortak.OrtakDil.Metin($"{stress:0.##} MPa"), small, Brushes.SteelBlue, p.X + 4, p.Y - 12);
                }
            }
        }

        // Selected point.
        var selectedX = Math.Clamp(nudUcsMpa.Value, 1.25m, 100m);
        // The marker is clamped onto the plot while its caption shows the raw inputs, so an
        // out-of-range point sits on the border.
        var selectedY = Math.Clamp(nudSpacingMm.Value, 60m, 1000m);
        float sx = XToPixel(selectedX, plot);
        float sy = YToPixel(selectedY, plot);
        g.DrawLine(selectPen, sx - 8, sy - 8, sx + 8, sy + 8);
        g.DrawLine(selectPen, sx - 8, sy + 8, sx + 8, sy - 8);
        // The caption's x is capped 190 px left of the plot's right edge and its y kept at least 4
        // px below the top.
        g.DrawString(QuadeLin.Ortak.OrtakDil.Metin($"qᵤ={nudUcsMpa.Value:0.##} MPa | dₛ={nudSpacingMm.Value:0} mm"), tinyBold, Brushes.DarkRed, Math.Min(sx + 10, plot.Right - 190), Math.Max(plot.Top + 4, sy - 28));

        var current = _result ?? AnalysisMath.CalculateEurocodeAnnexGRockBearing(CurrentGroup, nudUcsMpa.Value, nudSpacingMm.Value, IsOpenOrInfilled);
        g.DrawString(QuadeLin.Ortak.OrtakDil.Metin($"q ≈ {current.FinalResistanceMpa:0.00} MPa"), valueBold, Brushes.DarkGreen, plot.Right - 155, plot.Top + 10);
    }

    /// <summary>
    /// Log10 mapping of 1.25–100 MPa across the plot width, with outside values clamped to the
    /// ends. For example, 12.5 MPa gives (log 12.5 − log 1.25)/(log 100 − log 1.25) = 1/1.903 ≈
    /// 0.53 of the width.
    /// </summary>
    private static float XToPixel(decimal value, Rectangle plot)
    {
        const double min = 1.25;
        const double max = 100.0;
        double v = Math.Log10(Math.Max(min, Math.Min(max, (double)value)));
        double a = Math.Log10(min);
        double b = Math.Log10(max);
        return plot.Left + (float)((v - a) / (b - a) * plot.Width);
    }

    /// <summary>
    /// Linear mapping of 60–1000 mm, inverted because screen y grows downward. For example, 530 mm
    /// gives (530 − 60)/940 = 0.5, halfway up.
    /// </summary>
    private static float YToPixel(decimal value, Rectangle plot)
    {
        const double min = 60.0;
        const double max = 1000.0;
        double v = Math.Clamp((double)value, min, max);
        return plot.Bottom - (float)((v - min) / (max - min) * plot.Height);
    }

    protected override void Dispose(bool disposing)
    {
        // Only explicit disposal releases the component container.
        if (disposing) components?.Dispose();
        base.Dispose(disposing);
    }

    /// <summary>
    /// Handlers are attached here, before LoadSavedValues sets indices, so loading fires them.
    /// Other code relies on item order: cmbGroup item n-1 is group n, spacing items 0–4 match the
    /// handler's presets, and joint item 0 is the closed case. The numeric limits (UCS 0.1–500 MPa,
    /// spacing 10–5000 mm) extend past the chart, so out-of-range points can be entered. Panels are
    /// added graph first and header last, so docking gives the header and the results the full
    /// width before the left input panel and the filling graph.
    /// </summary>
    private void InitializeComponent()
    {
        components = new Container();
        pnlHeader = new Panel();
        lblTitle = new Label();
        lblSubtitle = new Label();
        pnlInputs = new Panel();
        grpRock = new GroupBox();
        lblRockType = new Label();
        cmbRockType = new ComboBox();
        lblGroup = new Label();
        cmbGroup = new ComboBox();
        lblUcs = new Label();
        nudUcsMpa = new NumericEntry();
        lblStrengthClassCaption = new Label();
        lblStrengthClass = new Label();
        grpDiscontinuity = new GroupBox();
        lblSpacingClass = new Label();
        cmbSpacingClass = new ComboBox();
        lblSpacing = new Label();
        nudSpacingMm = new NumericEntry();
        lblJoint = new Label();
        cmbJointCondition = new ComboBox();
        lblFoundationInfo = new Label();
        btnCalculate = new Button();
        pnlGraph = new Panel();
        pnlResults = new Panel();
        lblChartCaption = new Label();
        lblChartValue = new Label();
        lblLimitCaption = new Label();
        lblLimitValue = new Label();
        lblFinalCaption = new Label();
        lblFinalValue = new Label();
        lblFinalTm2 = new Label();
        lblRange = new Label();
        btnClose = new Button();

        pnlHeader.SuspendLayout();
        pnlInputs.SuspendLayout();
        grpRock.SuspendLayout();
        grpDiscontinuity.SuspendLayout();
        pnlGraph.SuspendLayout();
        pnlResults.SuspendLayout();
        SuspendLayout();

        pnlHeader.Dock = DockStyle.Top;
        pnlHeader.Height = 88;
        pnlHeader.BackColor = Color.FromArgb(242, 246, 249);

        lblTitle.Location = new Point(18, 10);
        lblTitle.Size = new Size(720, 34);
        lblTitle.Font = new Font("Segoe UI Semibold", 15, FontStyle.Bold);
        lblTitle.ForeColor = Color.FromArgb(31, 78, 121);
        lblTitle.Text = "Eurocode 7 — Kayaç Taşıma Gücü / Annex G";

        lblSubtitle.Location = new Point(20, 48);
        lblSubtitle.Size = new Size(1040, 25);
        lblSubtitle.ForeColor = Color.DimGray;
        lblSubtitle.Text = "EN 1997-1:2004 Annex G — qᵤ / süreksizlik aralığı / kaya grubu üzerinden grafik enterpolasyonu";

        pnlHeader.Controls.AddRange(new Control[] { lblTitle, lblSubtitle });

        pnlInputs.Dock = DockStyle.Left;
        pnlInputs.Width = 405;
        pnlInputs.Padding = new Padding(12);
        pnlInputs.BackColor = Color.FromArgb(248, 249, 250);

        grpRock.Location = new Point(12, 10);
        grpRock.Size = new Size(380, 250);
        grpRock.Text = "Kayaç";

        lblRockType.Location = new Point(16, 30);
        lblRockType.Size = new Size(110, 22);
        lblRockType.Text = "Kaya türü";

        cmbRockType.Location = new Point(16, 54);
        cmbRockType.Size = new Size(345, 28);
        cmbRockType.DropDownStyle = ComboBoxStyle.DropDownList;
        cmbRockType.Items.AddRange(new object[]
        {
            "Saf kireçtaşı", "Dolomit", "Düşük poroziteli karbonat kumtaşı",
            "Granit", "Granodiyorit", "Diyorit", "Gabro", "Bazalt",
            "Andezit", "Riyolit", "Dasit", "Diyabaz / Dolerit", "Peridotit",
            "Oolitik kireçtaşı", "Marnlı kireçtaşı", "İyi çimentolanmış kumtaşı",
            "İndüre karbonat çamurtaşı", "Gnays", "Mermer", "Kuvarsit",
            "Arduvaz / Şist — yatay foliasyon", "Çok marnlı kireçtaşı",
            "Kötü çimentolanmış kumtaşı", "Arduvaz / Şist — dik foliasyon",
            "Çimentosuz çamurtaşı", "Şeyl", "Kullanıcı tanımlı"
        });
        cmbRockType.SelectedIndexChanged += cmbRockType_SelectedIndexChanged;

        lblGroup.Location = new Point(16, 94);
        lblGroup.Size = new Size(110, 22);
        lblGroup.Text = "EC7 kaya grubu";

        cmbGroup.Location = new Point(140, 90);
        cmbGroup.Size = new Size(221, 28);
        cmbGroup.DropDownStyle = ComboBoxStyle.DropDownList;
        cmbGroup.Items.AddRange(new object[] { "Grup 1", "Grup 2", "Grup 3", "Grup 4" });
        cmbGroup.SelectedIndexChanged += inputChanged;

        lblUcs.Location = new Point(16, 136);
        lblUcs.Size = new Size(110, 22);
        lblUcs.Text = "qᵤ / UCS (MPa)";

        nudUcsMpa.Location = new Point(140, 132);
        nudUcsMpa.Size = new Size(110, 27);
        nudUcsMpa.DecimalPlaces = 2;
        nudUcsMpa.Minimum = 0.1m;
        nudUcsMpa.Maximum = 500m;
        nudUcsMpa.Value = 20m;
        nudUcsMpa.ValueChanged += inputChanged;

        lblStrengthClassCaption.Location = new Point(16, 178);
        lblStrengthClassCaption.Size = new Size(110, 22);
        lblStrengthClassCaption.Text = "Dayanım sınıfı";

        lblStrengthClass.Location = new Point(140, 178);
        lblStrengthClass.Size = new Size(220, 28);
        lblStrengthClass.Font = new Font("Segoe UI Semibold", 9, FontStyle.Bold);
        lblStrengthClass.Text = "—";

        grpRock.Controls.AddRange(new Control[]
        {
            lblRockType, cmbRockType, lblGroup, cmbGroup,
            lblUcs, nudUcsMpa, lblStrengthClassCaption, lblStrengthClass
        });

        grpDiscontinuity.Location = new Point(12, 270);
        grpDiscontinuity.Size = new Size(380, 260);
        grpDiscontinuity.Text = "Süreksizlik / Temel";

        lblSpacingClass.Location = new Point(16, 30);
        lblSpacingClass.Size = new Size(130, 22);
        lblSpacingClass.Text = "Süreksizlik aralığı";

        cmbSpacingClass.Location = new Point(16, 54);
        cmbSpacingClass.Size = new Size(345, 28);
        cmbSpacingClass.DropDownStyle = ComboBoxStyle.DropDownList;
        cmbSpacingClass.Items.AddRange(new object[] {
            "Çok sık — 60 mm", "Sık — 100 mm", "Orta — 300 mm",
            "Geniş — 800 mm", "Çok geniş — 1000 mm", "Sayısal değer"
        });
        cmbSpacingClass.SelectedIndexChanged += cmbSpacingClass_SelectedIndexChanged;

        lblSpacing.Location = new Point(16, 98);
        lblSpacing.Size = new Size(130, 22);
        lblSpacing.Text = "dₛ (mm)";

        nudSpacingMm.Location = new Point(150, 94);
        nudSpacingMm.Size = new Size(110, 27);
        nudSpacingMm.DecimalPlaces = 0;
        nudSpacingMm.Minimum = 10m;
        nudSpacingMm.Maximum = 5000m;
        nudSpacingMm.Value = 300m;
        nudSpacingMm.ValueChanged += inputChanged;

        lblJoint.Location = new Point(16, 140);
        lblJoint.Size = new Size(130, 22);
        lblJoint.Text = "Süreksizlik durumu";

        cmbJointCondition.Location = new Point(150, 136);
        cmbJointCondition.Size = new Size(211, 28);
        cmbJointCondition.DropDownStyle = ComboBoxStyle.DropDownList;
        cmbJointCondition.Items.AddRange(new object[] { "Kapalı / sıkı", "Açık", "Dolgulu" });
        cmbJointCondition.SelectedIndexChanged += inputChanged;

        lblFoundationInfo.Location = new Point(16, 180);
        lblFoundationInfo.Size = new Size(345, 36);
        lblFoundationInfo.ForeColor = Color.DimGray;
        lblFoundationInfo.Text = "Temel B: — | Annex G referans oturması: 0,5%B";

        btnCalculate.Location = new Point(16, 218);
        btnCalculate.Size = new Size(345, 34);
        btnCalculate.Text = "GRAFİKTEN TAŞIMA GÜCÜNÜ BELİRLE";
        btnCalculate.BackColor = Color.FromArgb(39, 120, 181);
        btnCalculate.ForeColor = Color.White;
        btnCalculate.FlatStyle = FlatStyle.Flat;
        btnCalculate.Click += btnCalculate_Click;

        grpDiscontinuity.Controls.AddRange(new Control[]
        {
            lblSpacingClass, cmbSpacingClass, lblSpacing, nudSpacingMm,
            lblJoint, cmbJointCondition, lblFoundationInfo, btnCalculate
        });

        pnlInputs.Controls.AddRange(new Control[] { grpRock, grpDiscontinuity });

        pnlGraph.Dock = DockStyle.Fill;
        pnlGraph.BackColor = Color.White;
        pnlGraph.Paint += pnlGraph_Paint;
        pnlGraph.Resize += pnlGraph_Resize;

        pnlResults.Dock = DockStyle.Bottom;
        pnlResults.Height = 128;
        pnlResults.BackColor = Color.FromArgb(242, 246, 249);

        lblChartCaption.Location = new Point(20, 12);
        lblChartCaption.Size = new Size(150, 22);
        lblChartCaption.Text = "Grafik enterpolasyonu";
        lblChartValue.Location = new Point(20, 38);
        lblChartValue.Size = new Size(190, 38);
        lblChartValue.Font = new Font("Segoe UI Semibold", 16, FontStyle.Bold);
        lblChartValue.ForeColor = Color.FromArgb(31, 78, 121);
        lblChartValue.Text = "— MPa";

        lblLimitCaption.Location = new Point(255, 12);
        lblLimitCaption.Size = new Size(160, 22);
        lblLimitCaption.Text = "UCS üst sınırı";
        lblLimitValue.Location = new Point(255, 38);
        lblLimitValue.Size = new Size(190, 38);
        lblLimitValue.Font = new Font("Segoe UI Semibold", 16, FontStyle.Bold);
        lblLimitValue.Text = "— MPa";

        lblFinalCaption.Location = new Point(495, 12);
        lblFinalCaption.Size = new Size(180, 22);
        lblFinalCaption.Text = "Seçilen taşıma gücü";
        lblFinalValue.Location = new Point(495, 36);
        lblFinalValue.Size = new Size(205, 40);
        lblFinalValue.Font = new Font("Segoe UI Semibold", 18, FontStyle.Bold);
        lblFinalValue.ForeColor = Color.DarkGreen;
        lblFinalValue.Text = "— MPa";
        lblFinalTm2.Location = new Point(705, 43);
        lblFinalTm2.Size = new Size(220, 28);
        lblFinalTm2.Font = new Font("Segoe UI Semibold", 10, FontStyle.Bold);
        lblFinalTm2.Text = "— t/m²";

        lblRange.Location = new Point(20, 84);
        lblRange.Size = new Size(850, 28);
        lblRange.ForeColor = Color.DimGray;
        lblRange.Text = "Grafik ana aralığı: qᵤ = 1,25–100 MPa | dₛ = 60–1000 mm";

        btnClose.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        btnClose.Location = new Point(1120, 45);
        btnClose.Size = new Size(130, 40);
        btnClose.Text = "Kapat";
        btnClose.Click += btnClose_Click;

        pnlResults.Controls.AddRange(new Control[]
        {
            lblChartCaption, lblChartValue, lblLimitCaption, lblLimitValue,
            lblFinalCaption, lblFinalValue, lblFinalTm2, lblRange, btnClose
        });

        AutoScaleDimensions = new SizeF(8F, 20F);
        AutoScaleMode = AutoScaleMode.Font;
        ClientSize = new Size(1280, 790);
        MinimumSize = new Size(1100, 700);
        Font = new Font("Segoe UI", 9);
        StartPosition = FormStartPosition.CenterParent;
        Text = "Eurocode 7 — Kayaç Taşıma Gücü / Annex G";
        Controls.Add(pnlGraph);
        Controls.Add(pnlInputs);
        Controls.Add(pnlResults);
        Controls.Add(pnlHeader);

        grpRock.ResumeLayout(false);
        grpRock.PerformLayout();
        grpDiscontinuity.ResumeLayout(false);
        grpDiscontinuity.PerformLayout();
        pnlHeader.ResumeLayout(false);
        pnlHeader.PerformLayout();
        pnlInputs.ResumeLayout(false);
        pnlInputs.PerformLayout();
        pnlGraph.ResumeLayout(false);
        pnlGraph.PerformLayout();
        pnlResults.ResumeLayout(false);
        pnlResults.PerformLayout();
        ResumeLayout(false);
    }
}
