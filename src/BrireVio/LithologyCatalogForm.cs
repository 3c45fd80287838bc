/*
 * A modal picker over the lithology catalog. The constructor keeps the entries to offer, fills the
 * group combo, filters, then optionally preselects an entry. Typing in the search box or changing
 * the group both call ApplyFilter, which rebinds the list and refreshes the preview pane. List
 * rows are owner-drawn with a colour swatch and hatch image. Choosing an entry stores it in
 * SelectedEntry and closes with OK, while OnShown defers placing the splitter until the window has
 * a real width.
 */
namespace BrireVio;

internal sealed class LithologyCatalogForm : Form
{
    /// <summary>
    /// Only the entries that survived the rock-only filter; every group and search filter works on
    /// this list.
    /// </summary>
    private readonly List<LithologyEntry> _allEntries;
    private readonly bool _rockOnly;

    private System.ComponentModel.IContainer components;
    private SplitContainer splitMain;
    private TextBox txtSearch;
    private ComboBox cmbGroup;
    private ListBox lstEntries;
    private PictureBox picPreview;
    private Label lblName;
    private Label lblMeta;
    private Label lblInfo;
    private Panel pnlBottom;
    private Button btnSelect;
    private Button btnCancel;

    /// <summary>
    /// Stays null unless the dialog closes through the select button or a double-click.
    /// </summary>
    public LithologyEntry SelectedEntry { get; private set; }

    internal LithologyCatalogForm(string selectedId = null, bool rockOnly = false)
    {
        _rockOnly = rockOnly;
        _allEntries = LithologyCatalog.Entries
            .Where(item => !rockOnly || item.Group.Contains("Kayaç", StringComparison.OrdinalIgnoreCase))
            .ToList();
        // The order matters: the controls must exist before the groups are filled, and ApplyFilter
        // needs the combo's first item to be selected.
        InitializeComponent();
        PopulateGroups();
        ApplyFilter();

        if (!string.IsNullOrWhiteSpace(selectedId))
        {
            // Looked up in the whole catalog rather than _allEntries, so with rockOnly a non-rock
            // id finds no row and the first row stays selected.
            LithologyEntry entry = LithologyCatalog.Find(selectedId);
            if (entry != null)
            {
                SelectEntry(entry);
            }
        }
    }

    protected override void OnShown(EventArgs e)
    {
        base.OnShown(e);
        // SplitterDistance, pencere henüz ekranda yokken ClientSize.Width = 0 iken
        // set edilir.
        // Sonuç: açılışta dikey çizgi soldan sağa neredeyse tamamen kayar.
        // Pencere gerçek boyutunu aldıktan sonra güvenli biçimde yeniden uygular.
        BeginInvoke(new Action(() =>
        {
            // If the container is still too narrow to split, the current layout is left as it is.
            if (splitMain.Width <= splitMain.SplitterWidth + 20)
            {
                return;
            }

            // The minimum sizes are zeroed first so that their old values cannot reject the new
            // SplitterDistance.
            splitMain.Panel1MinSize = 0;
            splitMain.Panel2MinSize = 0;

            // For example, a split width of 980 with a 4 px splitter gives 976 available, so
            // desired is 470 and Clamp(470, 280, 656) keeps 470. Below 600 the split is half the
            // width, but at least 80; this branch also ensures Clamp's upper bound never falls
            // below 280.
            int available = Math.Max(1, splitMain.ClientSize.Width - splitMain.SplitterWidth);
            int desired = available >= 600 ? 470 : available / 2;
            int distance = available >= 600
                ? Math.Clamp(desired, 280, available - 320)
                : Math.Max(80, available / 2);

            splitMain.SplitterDistance = Math.Min(distance, Math.Max(1, available - 1));

            // Minimum panel widths of 320 are applied only when both panels can still hold them.
            if (available >= 700)
            {
                splitMain.Panel1MinSize = 320;
                splitMain.Panel2MinSize = 320;
            }
        }));
    }

    private void PopulateGroups()
    {
        cmbGroup.Items.Clear();
        // "Tümü" is the all-groups item and sits at index 0; ApplyFilter compares against this
        // exact text.
        cmbGroup.Items.Add("Tümü");
        foreach (string group in _allEntries.Select(item => item.Group).Distinct().OrderBy(item => item))
        {
            cmbGroup.Items.Add(group);
        }
        cmbGroup.SelectedIndex = 0;
    }

    private void filter_Changed(object sender, EventArgs e)
    {
        ApplyFilter();
    }

    private void ApplyFilter()
    {
        string query = txtSearch.Text.Trim();
        // The group must match case-insensitively. The query is searched in Name or Code with
        // current-culture case-insensitive matching, and an empty query matches everything.
        string group = cmbGroup.SelectedItem?.ToString() ?? "Tümü";
        List<LithologyEntry> result = _allEntries.Where(item =>
            (group == "Tümü" || string.Equals(item.Group, group, StringComparison.OrdinalIgnoreCase)) &&
            (query.Length == 0 ||
             item.Name.Contains(query, StringComparison.CurrentCultureIgnoreCase) ||
             item.Code.Contains(query, StringComparison.CurrentCultureIgnoreCase))).ToList();

        lstEntries.BeginUpdate();
        // The binding is cleared before the new list is attached. DisplayMember is set afterwards
        // so rows use DisplayName.
        lstEntries.DataSource = null;
        lstEntries.DataSource = result;
        lstEntries.DisplayMember = "DisplayName";
        lstEntries.EndUpdate();
        // When nothing is selected after rebinding, the first match is selected so that the
        // preview is not empty.
        if (result.Count > 0 && lstEntries.SelectedIndex < 0)
        {
            lstEntries.SelectedIndex = 0;
        }
        UpdatePreview();
    }

    private void lstEntries_SelectedIndexChanged(object sender, EventArgs e)
    {
        UpdatePreview();
    }

    private void UpdatePreview()
    {
        // Each image from LoadHatchImage is treated as owned by the form, so the previous one is
        // disposed before it is replaced.
        picPreview.Image?.Dispose();
        picPreview.Image = null;
        if (lstEntries.SelectedItem is not LithologyEntry entry)
        {
            lblName.Text = "—";
            lblMeta.Text = string.Empty;
            return;
        }

        lblName.Text = entry.Name;
        lblMeta.Text = QuadeLin.Ortak.OrtakDil.K("Kod: {0}   |   Grup: {1}\r\nÇŞB renk ailesi: {2}", entry.Code, entry.Group, entry.ColorName);
        // The catalog colour is used only when YordamsalTarama holds; otherwise the background is
        // white. The same rule applies in DrawItem.
        picPreview.BackColor = LithologyCatalog.YordamsalTarama(entry) ? LithologyCatalog.CatalogColor(entry.ColorName) : Color.White;
        picPreview.Image = LithologyCatalog.LoadHatchImage(entry);
    }

    private void lstEntries_DrawItem(object sender, DrawItemEventArgs e)
    {
        if (e.Index < 0 || e.Index >= lstEntries.Items.Count) return;
        e.DrawBackground();
        if (lstEntries.Items[e.Index] is not LithologyEntry entry) return;
        Rectangle bounds = e.Bounds;
        bool selected = (e.State & DrawItemState.Selected) == DrawItemState.Selected;
        Color mutedTextColor = selected ? SystemColors.HighlightText : SystemColors.ControlText;

        // With ItemHeight 54, the swatch is 72×42 and inset 6 px.
        Rectangle swatch = new(bounds.Left + 6, bounds.Top + 6, 72, Math.Max(24, bounds.Height - 12));
        using (SolidBrush brush = new(LithologyCatalog.YordamsalTarama(entry) ? LithologyCatalog.CatalogColor(entry.ColorName) : Color.White))
        {
            e.Graphics.FillRectangle(brush, swatch);
        }
        // The hatch is loaded for each row painted and disposed right after drawing.
        using (Image hatch = LithologyCatalog.LoadHatchImage(entry))
        {
            if (hatch != null)
            {
                e.Graphics.DrawImage(hatch, swatch);
            }
        }
        e.Graphics.DrawRectangle(Pens.Gray, swatch);

        // The title takes rows 5–28 and the meta line rows 28–48, which fits inside the 54 px
        // item.
        Rectangle title = new(swatch.Right + 10, bounds.Top + 5, Math.Max(10, bounds.Width - swatch.Width - 22), 23);
        Rectangle meta = new(title.Left, bounds.Top + 28, title.Width, 20);
        using Font titleFont = new(lstEntries.Font, FontStyle.Bold);
        TextRenderer.DrawText(e.Graphics, QuadeLin.Ortak.OrtakDil.Metin(entry.Name), titleFont, title, mutedTextColor, TextFormatFlags.EndEllipsis | TextFormatFlags.VerticalCenter);
        TextRenderer.DrawText(e.Graphics, QuadeLin.Ortak.OrtakDil.Metin(entry.Code + "  •  " + entry.ColorName), lstEntries.Font, meta, selected ? SystemColors.HighlightText : Color.DimGray, TextFormatFlags.EndEllipsis | TextFormatFlags.VerticalCenter);
        e.DrawFocusRectangle();
    }

    private void btnSelect_Click(object sender, EventArgs e)
    {
        // Does nothing when no row is selected, and the dialog stays open. As AcceptButton, Enter
        // also lands here.
        if (lstEntries.SelectedItem is not LithologyEntry entry) return;
        SelectedEntry = entry;
        DialogResult = DialogResult.OK;
        Close();
    }

    private void lstEntries_DoubleClick(object sender, EventArgs e)
    {
        btnSelect_Click(sender, e);
    }

    private void SelectEntry(LithologyEntry entry)
    {
        // The group is matched case-insensitively, with FindStringExact as a fallback. Setting
        // SelectedIndex raises filter_Changed.
        int groupIndex = cmbGroup.Items.Cast<object>().Select(x => Convert.ToString(x)).ToList()
            .FindIndex(x => string.Equals(x, entry.Group, StringComparison.OrdinalIgnoreCase));
        if (groupIndex < 0) groupIndex = cmbGroup.FindStringExact(entry.Group);
        if (groupIndex >= 0) cmbGroup.SelectedIndex = groupIndex;

        // Clearing may raise TextChanged. The explicit ApplyFilter makes sure the list is current
        // even if no event fired.
        txtSearch.Clear();
        ApplyFilter();
        // Rows are matched by Id rather than by reference.
        for (int i = 0; i < lstEntries.Items.Count; i++)
        {
            if (lstEntries.Items[i] is LithologyEntry item && item.Id == entry.Id)
            {
                lstEntries.SelectedIndex = i;
                break;
            }
        }
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            // The PictureBox still holds the last preview image, so it is disposed here.
            picPreview?.Image?.Dispose();
            components?.Dispose();
        }
        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        components = new System.ComponentModel.Container();
        splitMain = new SplitContainer();
        txtSearch = new TextBox();
        cmbGroup = new ComboBox();
        lstEntries = new ListBox();
        picPreview = new PictureBox();
        lblName = new Label();
        lblMeta = new Label();
        lblInfo = new Label();
        pnlBottom = new Panel();
        btnSelect = new Button();
        btnCancel = new Button();
        ((System.ComponentModel.ISupportInitialize)splitMain).BeginInit();
        splitMain.Panel1.SuspendLayout();
        splitMain.Panel2.SuspendLayout();
        splitMain.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)picPreview).BeginInit();
        pnlBottom.SuspendLayout();
        SuspendLayout();

        // splitMain
        splitMain.Dock = DockStyle.Fill;
        splitMain.FixedPanel = FixedPanel.Panel1;
        splitMain.Panel1.Padding = new Padding(12);
        splitMain.Panel2.Padding = new Padding(18);
        splitMain.Panel1.Controls.Add(lstEntries);
        splitMain.Panel1.Controls.Add(cmbGroup);
        splitMain.Panel1.Controls.Add(txtSearch);
        splitMain.Panel2.Controls.Add(lblInfo);
        splitMain.Panel2.Controls.Add(lblMeta);
        splitMain.Panel2.Controls.Add(lblName);
        splitMain.Panel2.Controls.Add(picPreview);

        // txtSearch
        txtSearch.Dock = DockStyle.Top;
        txtSearch.Height = 30;
        txtSearch.PlaceholderText = "Litoloji veya kod ara...";
        txtSearch.TextChanged += filter_Changed;

        // cmbGroup
        cmbGroup.Dock = DockStyle.Top;
        cmbGroup.Height = 30;
        cmbGroup.DropDownStyle = ComboBoxStyle.DropDownList;
        cmbGroup.SelectedIndexChanged += filter_Changed;

        // lstEntries
        lstEntries.Dock = DockStyle.Fill;
        lstEntries.IntegralHeight = false;
        lstEntries.DrawMode = DrawMode.OwnerDrawFixed;
        lstEntries.ItemHeight = 54;
        lstEntries.Font = new Font("Segoe UI", 9.5f);
        lstEntries.SelectedIndexChanged += lstEntries_SelectedIndexChanged;
        lstEntries.DrawItem += lstEntries_DrawItem;
        lstEntries.DoubleClick += lstEntries_DoubleClick;

        // picPreview
        picPreview.Location = new Point(22, 28);
        picPreview.Size = new Size(300, 145);
        picPreview.SizeMode = PictureBoxSizeMode.Zoom;
        picPreview.BorderStyle = BorderStyle.FixedSingle;
        picPreview.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;

        // lblName
        lblName.Location = new Point(22, 190);
        lblName.Size = new Size(420, 34);
        lblName.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        lblName.Font = new Font("Segoe UI Semibold", 12f, FontStyle.Bold);
        lblName.Text = "—";

        // lblMeta
        lblMeta.Location = new Point(22, 232);
        lblMeta.Size = new Size(420, 60);
        lblMeta.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        lblMeta.Text = string.Empty;

        // lblInfo
        lblInfo.Location = new Point(22, 315);
        lblInfo.Size = new Size(420, 150);
        lblInfo.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        lblInfo.ForeColor = Color.DimGray;
        lblInfo.Text = "ÇŞB EK-6 lejantındaki tarama seçilir. Seçim, tabakanın görsel taramasını ve litoloji adını birlikte taşır. Seçildiğinde Açıklama alanı litoloji adıyla otomatik doldurulur; kullanıcı isterse daha sonra açıklamayı ayrıntılandırabilir.";

        // pnlBottom
        pnlBottom.Dock = DockStyle.Bottom;
        pnlBottom.Height = 58;
        pnlBottom.Padding = new Padding(10);
        pnlBottom.Controls.Add(btnSelect);
        pnlBottom.Controls.Add(btnCancel);

        // btnSelect
        btnSelect.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        btnSelect.Location = new Point(708, 10);
        btnSelect.Size = new Size(150, 36);
        btnSelect.Text = "Seç ve Uygula";
        btnSelect.Click += btnSelect_Click;

        // btnCancel
        btnCancel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        btnCancel.DialogResult = DialogResult.Cancel;
        btnCancel.Location = new Point(864, 10);
        btnCancel.Size = new Size(100, 36);
        btnCancel.Text = "İptal";

        // LithologyCatalogForm
        AcceptButton = btnSelect;
        CancelButton = btnCancel;
        AutoScaleDimensions = new SizeF(7f, 15f);
        AutoScaleMode = AutoScaleMode.Font;
        ClientSize = new Size(980, 620);
        Controls.Add(splitMain);
        Controls.Add(pnlBottom);
        Font = new Font("Segoe UI", 9f);
        MinimumSize = new Size(860, 560);
        StartPosition = FormStartPosition.CenterParent;
        Text = "ÇŞB Lejantı — Tarama / Litoloji Seçimi";

        splitMain.Panel1.ResumeLayout(false);
        splitMain.Panel1.PerformLayout();
        splitMain.Panel2.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)splitMain).EndInit();
        splitMain.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)picPreview).EndInit();
        pnlBottom.ResumeLayout(false);
        ResumeLayout(false);
    }
}
