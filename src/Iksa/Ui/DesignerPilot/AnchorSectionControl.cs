/*
 * Shows the active section's anchors in an editable grid, writes each cell edit back into the
 * matching AnchorModel, and keeps the section's stages, rule-check list, wedge chart and first-row
 * hint in step with the model. Bind must run before anything else, because every handler reads the
 * bound project. Add, delete and undo change the anchor list, rebuild the stages, refill the grid
 * through Reload and then mark the project dirty. Cell edits go through ApplyTrCalculationRow,
 * which reports only whether the depth moved, so the spacing check and the stage rebuild happen
 * only for depth edits. The loading flag blocks dirty marking while the grid is being refilled.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Iksa.Core.Domain;
using Iksa.Core.Services;
using Iksa.Core.Services.Destek;
using Iksa.Ui.Controls;

namespace Iksa.Ui.DesignerPilot;

public sealed class AnchorSectionControl : UserControl
{
    /// <summary>
    /// Stays unset until Bind runs, so the parameterless constructor leaves a control whose
    /// handlers cannot be used yet.
    /// </summary>
    private ProjectModel project = null!;
    private Action? markDirty;
    /// <summary>
    /// True only while Reload refills the grid, and MarkDirty returns early while it is set.
    /// </summary>
    private bool loading;
    private System.ComponentModel.IContainer? components = null;
    private Button btnAdd = null!;
    private Button btnDelete = null!;
    private Button btnUndoDelete = null!;
    private Button btnShaftFriction = null!;
    private Label lblFirstRowHint = null!;
    private DataGridView dataGrid = null!;
    private DataGridViewTextBoxColumn colNo = null!;
    private DataGridViewTextBoxColumn colDepth = null!;
    private DataGridViewTextBoxColumn colFree = null!;
    private DataGridViewTextBoxColumn colRoot = null!;
    private DataGridViewTextBoxColumn colIncl = null!;
    private DataGridViewTextBoxColumn colSpacing = null!;
    private DataGridViewTextBoxColumn colRootDia = null!;
    private DataGridViewTextBoxColumn colStrandCount = null!;
    private DataGridViewComboBoxColumn colStrandType = null!;
    private DataGridViewTextBoxColumn colTotalArea = null!;
    private DataGridViewTextBoxColumn colRootSoil = null!;
    private DataGridViewTextBoxColumn colPrestress = null!;
    private DataGridViewCheckBoxColumn colPassive = null!;
    private DataGridViewComboBoxColumn colInitialPosition = null!;
    private DataGridViewCheckBoxColumn colHasBeam = null!;
    private DataGridViewTextBoxColumn colBeamH = null!;
    private DataGridViewTextBoxColumn colBeamW = null!;
    private DataGridViewTextBoxColumn colPlateW = null!;
    private DataGridViewTextBoxColumn colPlateH = null!;
    private DataGridViewTextBoxColumn colPlateT = null!;
    private DataGridViewTextBoxColumn colBearing = null!;
    private GroupBox grpChecks = null!;
    private ListBox lstChecks = null!;
    private GroupBox grpAnchorCapacity = null!;
    private Panel panelActions = null!;
    private Panel panelGrid = null!;
	private AnchorWedgeChartControl anchorWedgeChart = null!;
    /// <summary>
    /// Holds the deleted anchors that the undo button can restore, and it is cleared on every Bind.
    /// </summary>
    private readonly DestekSilgisi silgi = new();

    public AnchorSectionControl()
    {
        InitializeComponent();
        VisibleChanged += OnVisibleChanged;
        Enter += OnEnter;
        BuildCompatibilityControls();
    }

    public AnchorSectionControl(ProjectModel project, Action markDirty)
        : this() { Bind(project, markDirty); }

    /// <summary>
    /// The DataError handler is removed before it is added, so calling Bind again does not
    /// subscribe it twice.
    /// </summary>
    public void Bind(ProjectModel project, Action markDirty)
    {
        // Farkli profile/kesite gecerken eski (artik var olmayan dayanak
        // kazigindaki) ankrajları geri alma listesinde tutma; aksi halde
        // Geri Al, mevcut olmayan bir yeri doldurup bozuk kayit uretir.
        silgi.Temizle();
        this.project = project;
        this.markDirty = markDirty;
        Theme.CommitCheckAndComboImmediately(dataGrid);
        dataGrid.DataError -= DataGrid_DataError;
        dataGrid.DataError += DataGrid_DataError;
        Reload();
    }

    /// <summary>
    /// Any position other than TabandanAlta maps to the "above base" text, and
    /// ApplyTrCalculationRow compares against the same text to map it back.
    /// </summary>
    private static string TrCalculationValues(IlkAnkrajKonumu konum)
    {
        if (konum != IlkAnkrajKonumu.TabandanAlta)
            return Dil.Sec("Tabandan Üstte", "Above Base");
        return Dil.Sec("Tabandan Altta", "Below Base");
    }

    // Excel ile kopyalanan metinler (3.0149, "12.3 ton", "(8750 mm)" vb.)
    // hucrenin tip donusumunu basarisiz kiliyordu; hata artik firlatilmaz,
    // okunamayan deger yerine onceki deger korunur.
    private static void DataGrid_DataError(object? sender, DataGridViewDataErrorEventArgs e)
    {
        e.ThrowException = false;
    }

    private void BuildCompatibilityControls()
    {
        // The strand combo items come from the library names, so a StrandDiameter written by
        // LoadAnchors can match one of the entries.
        colStrandType.Items.AddRange(EngineeringLibrary.StrandTypes.Select(x => (object)x.Name).ToArray());
        colInitialPosition.Items.Add(TrCalculationValues(IlkAnkrajKonumu.TabandanUstte));
        colInitialPosition.Items.Add(TrCalculationValues(IlkAnkrajKonumu.TabandanAlta));
        GridHeaderHelper.ApplyTwoLineHeaders(dataGrid);
        GridHeaderHelper.SutunlariEkranaSigdir(dataGrid, 40);
    }

    private void ShaftFrictionClick(object? sender, EventArgs e)
    {
        using var dialog = new CeperSurtunmesiDialog();
        if (dialog.ShowDialog(this) != DialogResult.OK) return;
        // Returns when the dialog gives no value, because SecilenTf must be a double.
        if (dialog.SecilenTf is not double tf) return;
        var row = dataGrid.CurrentRow;
        if (row is null || row.Index < 0)
        {
            OrtakMesaj.Goster(Dil.C("Seçilen çeper sürtünmesi: {0} kN/m2. Önce bir ankraj satırı seçin.", tf),
                "Çeper Sürtünmesi", MessageBoxButtons.OK, MessageBoxIcon.Information);
            return;
        }
        // Setting the cell value raises CellValueChanged, which copies the whole row into its
        // anchor.
        row.Cells[colRootSoil.Index].Value = tf;
    }

    private void AddAnchorClick(object? sender, EventArgs e)
    {
        // The new number is one more than the highest number in use, not one more than the count:
        // numbers 1, 2 and 5 give 6, and an empty list gives 1.
        int number = project.ActiveSection.Anchors.Count == 0
            ? 1
            : project.ActiveSection.Anchors.Max(x => x.Number) + 1;
        double suggested = SupportSpacingValidator.SuggestNextDepth(project, project.ActiveSection);
        var anchor = AnchorModel.CreateDefault(number, suggested);
        double freeLen = AnchorFreeZoneCalculator.SuggestedFreeLength(
            AnchorFreeZoneCalculator.Build(project, project.ActiveSection), suggested, anchor.Inclination);
        // The suggested free length replaces the default only when it is positive.
        if (freeLen > 0)
            anchor.FreeLength = freeLen;
        project.ActiveSection.Anchors.Add(anchor);
        project.ActiveSection.RebuildStages(project.AnalysisOptions);
        Reload();
        MarkDirty();
    }

    private void DeleteAnchorClick(object? sender, EventArgs e)
    {
        if (dataGrid.CurrentRow?.Tag is not AnchorModel anchor) return;
        if (OrtakMesaj.Goster(this, DestekSilgisi.OnayMetni("Ankrajı", anchor.Number,
            DestekSilgisi.Ozet(anchor)), "Onay",
            MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2)
                != DialogResult.Yes) return;
        // Stops without rebuilding or marking dirty when the deletion did not take place.
        if (!silgi.AnkrajSil(project.ActiveSection, anchor)) return;
        project.ActiveSection.RebuildStages(project.AnalysisOptions);
        Reload();
        MarkDirty();
    }

    private void UndoClick(object? sender, EventArgs e)
    {
        // A null result means there was nothing to restore, so the section stays untouched.
        if (silgi.GeriAl(project.ActiveSection) is null) return;
        project.ActiveSection.RebuildStages(project.AnalysisOptions);
        Reload();
        MarkDirty();
    }

    private void RefreshUndoButton()
    {
        btnUndoDelete.Enabled = silgi.GeriAlinabilir;
        btnUndoDelete.Text = silgi.GeriAlMetni;
    }

    private void DataGrid_CellValueChanged(object? sender, DataGridViewCellEventArgs e)
    {
        // Ignores header cells and any row that has no AnchorModel in its Tag.
        if (e.RowIndex < 0 || dataGrid.Rows[e.RowIndex].Tag is not AnchorModel a) return;
        double depthBefore = a.Depth;
        bool changed = ApplyTrCalculationRow(dataGrid.Rows[e.RowIndex], a);
        // Manuel derinlik düzenlemesi de aralık kuralına tabidir.
        if (changed && !SupportSpacingValidator.IsDepthValid(
                project, project.ActiveSection, a.Depth, a, out string depthError))
        {
            // Kural ihlalinde sebebi bildir; eski derinliğe dön ve grid'i
            // yenile — kullanıcı neden reddedildiğini anlasın.
            OrtakMesaj.Goster(this, depthError, "Ankraj derinliği", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            // At this point only the depth is reverted, and every other field read from the row
            // stays applied. Reload then redraws the grid from the model, and the early return
            // skips both the stage rebuild and the dirty mark.
            a.Depth = depthBefore;
            Reload();
            return;
        }
        // The stages are rebuilt only for depth changes, while other edits just refresh the
        // checks.
        if (changed)
            project.ActiveSection.RebuildStages(project.AnalysisOptions);
        RefreshRegulatoryStatus();
        MarkDirty();
    }

    // Pasif ankrajda öngerme kuvveti sıfırlanır ve hücre kilitlenir.
    private bool ApplyTrCalculationRow(DataGridViewRow row, AnchorModel a)
    {
        // Every field is reread from the row on every edit. A cell that does not parse keeps the
        // model's previous value.
        var old = a.Depth;
        a.Depth = ReadDouble(colDepth, a.Depth);
        a.FreeLength = ReadDouble(colFree, a.FreeLength);
        a.RootLength = ReadDouble(colRoot, a.RootLength);
        a.Inclination = ReadDouble(colIncl, a.Inclination);
        a.Spacing = ReadDouble(colSpacing, a.Spacing);
        a.RootDiameter = ReadDouble(colRootDia, a.RootDiameter);
        // The cast truncates the value, so "3.7" becomes 3 strands.
        a.StrandCount = (int)ReadDouble(colStrandCount, a.StrandCount);
        string? strandName = row.Cells[colStrandType.Index].Value?.ToString();
        var strand = EngineeringLibrary.StrandTypes.FirstOrDefault(x => x.Name == strandName);
        if (strand is not null)
        {
            a.StrandDiameter = strand.Name;
            // Area and breaking strength scale with the strand count: 4 strands of a type give 4 ×
            // Area and 4 × BreakingStrength.
            a.TotalNominalArea = strand.Area * a.StrandCount;
            a.BreakingStrength = strand.BreakingStrength * a.StrandCount;
            var areaCell = row.Cells[colTotalArea.Index];
            // The cell is written only when it differs from the model. Each write raises
            // CellValueChanged again, so this check is what stops the repeated calls.
            if (!Equals(areaCell.Value, a.TotalNominalArea)) areaCell.Value = a.TotalNominalArea;
        }
        else
        {
            // With no matching strand type, the area is read from the cell instead.
            a.TotalNominalArea = ReadDouble(colTotalArea, a.TotalNominalArea);
        }
        a.RootSoilResistance = ReadDouble(colRootSoil, a.RootSoilResistance);
        // An empty or unchecked cell counts as not passive.
        bool passive = (row.Cells[colPassive.Index].Value as bool?) == true;
        var prestressCell = row.Cells[colPrestress.Index];
        if (passive)
        {
            a.PrestressForce = 0;
            // A cell that shows "-" is kept as it is. Any other value is replaced by zero,
            // matching the model.
            if (prestressCell.Value?.ToString() != "-")
                prestressCell.Value = 0d;
            prestressCell.ReadOnly = true;
            prestressCell.Style.BackColor = Color.FromArgb(235, 235, 235);
        }
        else
        {
            a.PrestressForce = ReadDouble(colPrestress, a.PrestressForce);
            prestressCell.ReadOnly = false;
            prestressCell.Style.BackColor = Color.White;
        }
        a.Passive = (row.Cells[colPassive.Index].Value as bool?) == true;
        a.IlkKonum = row.Cells[colInitialPosition.Index].Value?.ToString() == TrCalculationValues(IlkAnkrajKonumu.TabandanAlta)
            ? IlkAnkrajKonumu.TabandanAlta
            : IlkAnkrajKonumu.TabandanUstte;
        // The test uses != false, so an empty cell counts as having a waler beam.
        a.HasWalerBeam = (row.Cells[colHasBeam.Index].Value as bool?) != false;
        a.BeamHeight = ReadDouble(colBeamH, a.BeamHeight);
        a.BeamWidth = ReadDouble(colBeamW, a.BeamWidth);
        a.HeadPlateWidth = ReadDouble(colPlateW, a.HeadPlateWidth);
        a.HeadPlateHeight = ReadDouble(colPlateH, a.HeadPlateHeight);
        a.HeadPlateThicknessMm = ReadDouble(colPlateT, a.HeadPlateThicknessMm);
        a.BearingDiameterMm = ReadDouble(colBearing, a.BearingDiameterMm);
        // Only a depth change larger than 1e-9 counts, which tells the caller whether to validate
        // the spacing and rebuild the stages.
        return Math.Abs(old - a.Depth) > 1e-9;

        double ReadDouble(DataGridViewColumn column, double fallback)
            => double.TryParse(row.Cells[column.Index].Value?.ToString(), out double value) ? value : fallback;
    }

    private void MarkDirty()
    {
        if (loading) return;
        markDirty?.Invoke();
    }

    public void Reload()
    {
        // The finally block resets the flag even if LoadAnchors throws, so later edits can still
        // mark the project dirty.
        loading = true;
        try
        {
            LoadAnchors();
        }
        finally
        {
            loading = false;
        }
        RefreshUndoButton();
    }

    private void LoadAnchors()
    {
        dataGrid.Rows.Clear();
        foreach (var a in project.ActiveSection.Anchors)
        {
            // The values must follow the column order given to Columns.AddRange, because Rows.Add
            // fills cells by position.
            int i = dataGrid.Rows.Add(
                a.Number,
                a.Depth,
                a.FreeLength,
                a.RootLength,
                a.Inclination,
                a.Spacing,
                a.RootDiameter,
                a.StrandCount,
                a.StrandDiameter,
                a.TotalNominalArea,
                a.RootSoilResistance,
                a.PrestressForce,
                a.Passive,
                TrCalculationValues(a.IlkKonum),
                a.HasWalerBeam,
                a.BeamHeight,
                a.BeamWidth,
                a.HeadPlateWidth,
                a.HeadPlateHeight,
                a.HeadPlateThicknessMm,
                a.BearingDiameterMm);
            // The Tag links the row to its model, and the delete and edit handlers depend on it.
            dataGrid.Rows[i].Tag = a;
            // Passive anchors get the same locked grey prestress cell that ApplyTrCalculationRow
            // sets.
            if (a.Passive)
            {
                dataGrid.Rows[i].Cells[colPrestress.Index].ReadOnly = true;
                dataGrid.Rows[i].Cells[colPrestress.Index].Style.BackColor = Color.FromArgb(235, 235, 235);
            }
        }
        RefreshShaftFrictionRootSoilColumnState();
        RefreshRegulatoryStatus();
    }

    private void RefreshShaftFrictionRootSoilColumnState()
    {
        bool auto;
        // If the settings fail to load, the code treats the source as manual and leaves the column
        // editable.
        try { auto = GlobalSettings.Load().ShaftFrictionSource != RootSoilShaftFrictionSource.Manual; }
        catch { auto = false; }
        foreach (DataGridViewRow row in dataGrid.Rows)
        {
            var cell = row.Cells[colRootSoil.Index];
            cell.ReadOnly = auto;
            cell.Style.BackColor = auto ? Color.FromArgb(235, 235, 235) : Color.White;
            cell.ToolTipText = auto
                ? Dil.C("Değer, Kazık Sürtünme Direnci Türü ayarından otomatik okunur")
                : string.Empty;
        }
    }

    /// <summary>Ankraj kural denetimlerini listeler ve kama grafiğini günceller.</summary>
    private void RefreshRegulatoryStatus()
    {
        // Each check becomes one list line that starts with "OK " or "X ". The same check results
        // are then passed to the wedge chart.
        var checks = RegulatoryChecks.CheckAllAnchors(project, project.ActiveSection);
        lstChecks.Items.Clear();
        foreach (var c in checks)
            lstChecks.Items.Add(string.Concat(c.Passed ? "OK " : "X ", c.Title, " — ", c.Detail));
		anchorWedgeChart.SetData(project, checks);
        RefreshFirstRowHint();
    }

    /// <summary>En üst ankrajın 4.5 m kuralını sağlayıp sağlamadığını ipucu
    /// etiketine yansıtır.</summary>
    private void RefreshFirstRowHint()
    {
        var st = AnkrajIlkSiraKurali.EnUstAnkraj(project, project.ActiveSection);
        double exc = project.ActiveSection.Excavation.Height;
        // When the top-anchor rule does not apply, the hint shows the rule values and the wedge
        // term from Ki of the excavation height, in neutral colours.
        if (!st.Uygulanabilir)
        {
            lblFirstRowHint.Text = "● Ölçüm verisi yok · "
                + Dil.C("Kural: Ç ≥ {0} m (mevcut), 5.5 m · ", 4.5)
                + Dil.C("gerekli kama payı ≈ {0:F2}", AnkrajIlkSiraKurali.Ki(exc))
                + Dil.C(" + {0} m", 1.2);
            lblFirstRowHint.BackColor = Color.FromArgb(237, 242, 246);
            lblFirstRowHint.ForeColor = Color.FromArgb(95, 112, 133);
            return;
        }

        // Green or red colouring follows Saglaniyor, and the required wedge allowance comes from
        // the rule result.
        lblFirstRowHint.Text = (st.Saglaniyor ? "OK " : "X ")
            + st.Ozet
            + Dil.C(" · Kural: mevcut ≥ {0} m (yeni standart: 5.5 m), ", 4.5)
            + $"gerekli kama payı ≈ {st.GerekliKamaPayiM:F2} + 1.2 m";
        lblFirstRowHint.BackColor = st.Saglaniyor ? Color.FromArgb(226, 239, 232) : Color.FromArgb(250, 228, 228);
        lblFirstRowHint.ForeColor = st.Saglaniyor ? Color.FromArgb(35, 82, 60) : Color.FromArgb(160, 24, 24);
    }

    protected override void Dispose(bool disposing)
    {
        // Nothing in this class adds to components, so only the base disposal does any work here.
        if (disposing) components?.Dispose();
        base.Dispose(disposing);
    }

    /// <summary>
    /// The column indexes used throughout the class come from the order of the AddRange call below.
    /// panelGrid is added before the top-docked panelActions so that the fill panel takes the space
    /// left below the buttons.
    /// </summary>
    private void InitializeComponent()
    {
        btnAdd = new Button();
        btnDelete = new Button();
        btnUndoDelete = new Button();
        btnShaftFriction = new Button();
        lblFirstRowHint = new Label();
        dataGrid = new DataGridView();
        colNo = new DataGridViewTextBoxColumn();
        colDepth = new DataGridViewTextBoxColumn();
        colFree = new DataGridViewTextBoxColumn();
        colRoot = new DataGridViewTextBoxColumn();
        colIncl = new DataGridViewTextBoxColumn();
        colSpacing = new DataGridViewTextBoxColumn();
        colRootDia = new DataGridViewTextBoxColumn();
        colStrandCount = new DataGridViewTextBoxColumn();
        colStrandType = new DataGridViewComboBoxColumn();
        colTotalArea = new DataGridViewTextBoxColumn();
        colRootSoil = new DataGridViewTextBoxColumn();
        colPrestress = new DataGridViewTextBoxColumn();
        colPassive = new DataGridViewCheckBoxColumn();
        colInitialPosition = new DataGridViewComboBoxColumn();
        colHasBeam = new DataGridViewCheckBoxColumn();
        colBeamH = new DataGridViewTextBoxColumn();
        colBeamW = new DataGridViewTextBoxColumn();
        colPlateW = new DataGridViewTextBoxColumn();
        colPlateH = new DataGridViewTextBoxColumn();
        colPlateT = new DataGridViewTextBoxColumn();
        colBearing = new DataGridViewTextBoxColumn();
        grpChecks = new GroupBox();
        lstChecks = new ListBox();
        grpAnchorCapacity = new GroupBox();
        panelActions = new Panel();
        panelGrid = new Panel();
        anchorWedgeChart = new AnchorWedgeChartControl();
        ((System.ComponentModel.ISupportInitialize)dataGrid).BeginInit();
        grpChecks.SuspendLayout();
        grpAnchorCapacity.SuspendLayout();
        SuspendLayout();
        btnAdd.Text = "Ankraj Ekle"; btnAdd.Location = new Point(12, 11); btnAdd.Size = new Size(110, 26);
        btnDelete.Text = "Seçiliyi Sil"; btnDelete.Location = new Point(128, 11); btnDelete.Size = new Size(130, 26);
        btnUndoDelete.Text = "Son Silme"; btnUndoDelete.Location = new Point(264, 11); btnUndoDelete.Size = new Size(170, 26); btnUndoDelete.Enabled = false;
        btnShaftFriction.Text = "Çeper Sürtünmesi Seç…"; btnShaftFriction.Location = new Point(440, 11); btnShaftFriction.Size = new Size(230, 26);
        lblFirstRowHint.Location = new Point(12, 44); lblFirstRowHint.Size = new Size(1700, 40);
        lblFirstRowHint.AutoSize = false; lblFirstRowHint.TextAlign = ContentAlignment.MiddleLeft;
        lblFirstRowHint.Padding = new Padding(10, 0, 10, 0);
        lblFirstRowHint.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        dataGrid.Location = new Point(12, 6); dataGrid.Size = new Size(1700, 334);
        dataGrid.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        dataGrid.AllowUserToAddRows = false;
        dataGrid.AllowUserToDeleteRows = false;
        dataGrid.RowHeadersVisible = false;
        dataGrid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.None;
        dataGrid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
        panelActions.Dock = DockStyle.Top;
        panelActions.Height = 86;
        panelActions.AutoScroll = false;
        btnAdd.Click += AddAnchorClick;
        panelActions.Controls.Add(btnAdd);
        btnDelete.Click += DeleteAnchorClick;
        panelActions.Controls.Add(btnDelete);
        btnUndoDelete.Click += UndoClick;
        panelActions.Controls.Add(btnUndoDelete);
        btnShaftFriction.Click += ShaftFrictionClick;
        panelActions.Controls.Add(btnShaftFriction);
        panelActions.Controls.Add(lblFirstRowHint);
        panelGrid.Dock = DockStyle.Fill;
        panelGrid.AutoScroll = true;
        dataGrid.CellValueChanged += DataGrid_CellValueChanged;
        dataGrid.Columns.AddRange(
            colNo, colDepth, colFree, colRoot, colIncl, colSpacing, colRootDia, colStrandCount, colStrandType, colTotalArea,
            colRootSoil, colPrestress, colPassive, colInitialPosition, colHasBeam, colBeamH, colBeamW, colPlateW, colPlateH, colPlateT, colBearing);
        colNo.HeaderText = "No"; colNo.Name = "No"; colNo.AutoSizeMode = DataGridViewAutoSizeColumnMode.None; colNo.Width = 46;
        colDepth.HeaderText = "Derinlik m"; colDepth.Name = "Depth"; colDepth.AutoSizeMode = DataGridViewAutoSizeColumnMode.None; colDepth.Width = 96;
        colFree.HeaderText = "Ankraj Boyu m"; colFree.Name = "FreeLength"; colFree.AutoSizeMode = DataGridViewAutoSizeColumnMode.None; colFree.Width = 96;
        colRoot.HeaderText = "Perçin m"; colRoot.Name = "RootLength"; colRoot.AutoSizeMode = DataGridViewAutoSizeColumnMode.None; colRoot.Width = 96;
        colIncl.HeaderText = "Açı °"; colIncl.Name = "Inclination"; colIncl.AutoSizeMode = DataGridViewAutoSizeColumnMode.None; colIncl.Width = 96;
        colSpacing.HeaderText = "Aralık m"; colSpacing.Name = "Spacing"; colSpacing.AutoSizeMode = DataGridViewAutoSizeColumnMode.None; colSpacing.Width = 96;
        colRootDia.HeaderText = "Perçin ⌀ mm"; colRootDia.Name = "RootDiameter"; colRootDia.AutoSizeMode = DataGridViewAutoSizeColumnMode.None; colRootDia.Width = 96;
        colStrandCount.HeaderText = "Tel Adedi"; colStrandCount.Name = "StrandCount"; colStrandCount.AutoSizeMode = DataGridViewAutoSizeColumnMode.None; colStrandCount.Width = 96;
        colStrandType.HeaderText = "Tel Tipi"; colStrandType.Name = "StrandType"; colStrandType.FlatStyle = FlatStyle.Flat; colStrandType.AutoSizeMode = DataGridViewAutoSizeColumnMode.None; colStrandType.Width = 92;
        colTotalArea.HeaderText = "Net Kesit"; colTotalArea.Name = "TotalNominalArea"; colTotalArea.ReadOnly = true; colTotalArea.AutoSizeMode = DataGridViewAutoSizeColumnMode.None; colTotalArea.Width = 104;
        colTotalArea.DefaultCellStyle = new DataGridViewCellStyle { Alignment = DataGridViewContentAlignment.MiddleRight, BackColor = Color.WhiteSmoke, Format = "F3" };
        colRootSoil.HeaderText = "Perçin Çevresi KN/m2"; colRootSoil.Name = "RootSoilResistance"; colRootSoil.AutoSizeMode = DataGridViewAutoSizeColumnMode.None; colRootSoil.Width = 116;
        colPrestress.HeaderText = "Perçin Kuvveti kN"; colPrestress.Name = "PrestrainForce"; colPrestress.AutoSizeMode = DataGridViewAutoSizeColumnMode.None; colPrestress.Width = 96;
        colPassive.HeaderText = "Pasif"; colPassive.Name = "Passive"; colPassive.AutoSizeMode = DataGridViewAutoSizeColumnMode.None; colPassive.Width = 56;
        colInitialPosition.HeaderText = "İlk Ankraj Konumu"; colInitialPosition.Name = "InitialPosition"; colInitialPosition.FlatStyle = FlatStyle.Flat; colInitialPosition.AutoSizeMode = DataGridViewAutoSizeColumnMode.None; colInitialPosition.Width = 132;
        colHasBeam.HeaderText = "Ankraj Kirişi"; colHasBeam.Name = "HasWalerBeam"; colHasBeam.AutoSizeMode = DataGridViewAutoSizeColumnMode.None; colHasBeam.Width = 104;
        colBeamH.HeaderText = "Kiriş Yük. mm"; colBeamH.Name = "BeamHeight"; colBeamH.AutoSizeMode = DataGridViewAutoSizeColumnMode.None; colBeamH.Width = 96;
        colBeamW.HeaderText = "Kiriş Gen. mm"; colBeamW.Name = "BeamWidth"; colBeamW.AutoSizeMode = DataGridViewAutoSizeColumnMode.None; colBeamW.Width = 96;
        colPlateW.HeaderText = "Baş Plaka G. mm"; colPlateW.Name = "HeadPlateWidth"; colPlateW.AutoSizeMode = DataGridViewAutoSizeColumnMode.None; colPlateW.Width = 96;
        colPlateH.HeaderText = "Baş Plaka Y. mm"; colPlateH.Name = "HeadPlateHeight"; colPlateH.AutoSizeMode = DataGridViewAutoSizeColumnMode.None; colPlateH.Width = 96;
        colPlateT.HeaderText = "Plaka Kal. mm"; colPlateT.Name = "HeadPlateThickness"; colPlateT.AutoSizeMode = DataGridViewAutoSizeColumnMode.None; colPlateT.Width = 96;
        colBearing.HeaderText = "Burga Çap. mm"; colBearing.Name = "BearingPlateDiameter"; colBearing.AutoSizeMode = DataGridViewAutoSizeColumnMode.None; colBearing.Width = 96;
        panelGrid.Controls.Add(dataGrid);
        AutoScroll = false;
        Size = new Size(1750, 900);
        Controls.Add(panelGrid);
        Controls.Add(panelActions);
        grpChecks.Text = "Ankraj Doğrulama";
        grpChecks.Location = new Point(12, 350);
        grpChecks.Size = new Size(1720, 180);
        grpChecks.TabStop = false;
        lstChecks.Location = new Point(10, 20); lstChecks.Size = new Size(1700, 150);
        lstChecks.Font = new Font("Consolas", 8.5f); lstChecks.IntegralHeight = false;
        grpChecks.Controls.Add(lstChecks);
        panelGrid.Controls.Add(grpChecks);
        grpAnchorCapacity.Text = "Ankraj Desteği Tepkisi";
        grpAnchorCapacity.Location = new Point(12, 540);
        grpAnchorCapacity.Size = new Size(1720, 260);
        grpAnchorCapacity.TabStop = false;
        anchorWedgeChart.Location = new Point(10, 20);
        anchorWedgeChart.Size = new Size(1700, 230);
        grpAnchorCapacity.Controls.Add(anchorWedgeChart);
        panelGrid.Controls.Add(grpAnchorCapacity);
        Name = "AnchorSectionControl";
        ((System.ComponentModel.ISupportInitialize)dataGrid).EndInit();
        grpChecks.ResumeLayout(false);
        grpAnchorCapacity.ResumeLayout(false);
        ResumeLayout(false);
    }

	/// <summary>
	/// The root-soil lock is rebuilt from freshly loaded global settings whenever the control
	/// becomes visible.
	/// </summary>
	private void OnVisibleChanged(object? sender, EventArgs e)
	{
	    if (Visible) RefreshShaftFrictionRootSoilColumnState();
	}

	/// <summary>
	/// Entering the control rereads the same setting, so the column lock follows it without a
	/// Reload.
	/// </summary>
	private void OnEnter(object? sender, EventArgs e) { RefreshShaftFrictionRootSoilColumnState(); }
}
