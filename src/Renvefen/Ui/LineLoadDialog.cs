/*
 * Edits a line load as a table of (x, Q) points whose x is measured from the start of a wall
 * range, and draws the load's shape live. The constructor takes the range start and length from an
 * existing surcharge, or uses 0 and 10 for a new one, and then fills the table. Table edits, point
 * buttons, shape presets and changes to the transfer text all lead to RefreshInfo, which reads the
 * sorted points, builds a temporary Surcharge to show span, peak and resultant, and repaints the
 * preview. On OK, points are clamped to 0..length, shifted back to world x, padded out to both
 * range ends and stored in Result.
 */
using Renvefen.Core;
using Renvefen.Core.Uygulama;

namespace Renvefen.Ui;

/// <summary>Line Load dialog: define any piecewise-linear load along the wall (or use a shape preset)
/// and see its shape drawn live.</summary>
public sealed class LineLoadDialog : Form
{
    /// <summary>
    /// Set once in the constructor and used by ApplyShape and OnOk. baseX is the smaller of StartX
    /// and EndX, and length has a floor of 1e-6. For example, StartX 12 and EndX 4 give baseX 4 and
    /// length 8.
    /// </summary>
    private readonly double baseX, length;          // selection range start & length
    /// <summary>
    /// Assigned only at the end of OnOk, so it stays null if the dialog is cancelled or if
    /// validation keeps the dialog open.
    /// </summary>
    public Surcharge? Result { get; private set; }  // polyline-anchored surcharge (StartX..EndX)

    private System.ComponentModel.IContainer? components = null;
    private Panel pan;
    private Label lblInfo;
    private Panel pnlLeft;
    private Button btnShRect;
    private Button btnShHalf;
    private Button btnShTri;
    private Button btnShTrap;
    private Label lblKind;
    private ComboBox cmbKind;
    private Label lblPtsHead;
    private Label lblQx;
    private TextBox txtName;
    private CheckBox chkActive;
    private CheckBox chkRigid;
    private Label lblHint;
    private TextBox txtTransfer;
    private Label lblTransfer;
    private Label lblPreview;
    private DataGridView dgv;
    private DataGridViewTextBoxColumn colX;
    private DataGridViewTextBoxColumn colQ;
    private Button btnAdd;
    private Button btnDel;
    private Button btnOk;
    private Button btnCancel;

    public LineLoadDialog(Surcharge? existing = null)
    {
        baseX = existing is null ? 0 : Math.Min(existing.StartX, existing.EndX);
        length = existing is null ? 10 : Math.Max(Math.Abs(existing.EndX - existing.StartX), 1e-6);
        InitializeComponent();
        if (cmbKind.SelectedIndex < 0 && cmbKind.Items.Count > 1) cmbKind.SelectedIndex = 1;
        Text = existing is null ? U.Pick("Add Line Load", "Çizgi Yüklemesi Ekle") : U.Pick("Edit Line Load", "Çizgi Yüklemesini Düzenle");
        lblQx.Text = U.Pick("Q(x) points along wall (x = 0 at start, Q in kN/m):", "Duvar boyunca Q(x) noktaları (x = başlangıçta 0, Q kN/m cinsinden):");
        chkRigid.Text = U.Pick("Rigid (no soil uplift — equal pressure on both faces)", "Rijit (zemin kaldırması yok — her iki yüzde eşit basınç)");
        lblKind.Text = U.Pick("Kind:", "Tür:");
        if (U.English) { cmbKind.Items[0] = U.Pick("Surcharge (live)", "Servis (hareketli)"); cmbKind.Items[1] = U.Pick("Dead load", "Ölü yük"); }
        lblHint.Text = U.Pick("Leave blank for automatic 1/3-2/3 (Rectangular). Vertical distance from the wall top to this load.",
                              "Uygulanmadan 1/3-2/3 (Dikdörtgen) kuralıyla bırakın. Duvar üstünden bu yüke dikey uzaklık.");
        lblTransfer.Text = U.Pick("(m)", "(m)");
        lblPtsHead.Text = U.Pick("Points (add as many as you like — the load is linear between them):",
                                 "Noktalar (istediğiniz kadar ekleyebilirsiniz — yük aradaki işlevde doğrusaldır):");
        btnDel.Text = U.Pick("- Delete selected", "- Seçileni sil");
        lblPreview.Text = U.Pick("Shape preview:", "Şekil önizlemesi:");
        btnShRect.Text = U.Pick("Rectangular", "Dikdörtgen");
        btnShHalf.Text = U.Pick("Half", "Yarım");
        btnShTri.Text = U.Pick("Triangle", "Üçgen");
        btnShTrap.Text = U.Pick("Trapezoidal", "Yamuk");
        btnCancel.Text = U.T.Cancel.S;
        txtName.Text = existing?.Name ?? U.Pick("Line load", "Çizgi yüklemesi");
        chkActive.Checked = existing?.Active ?? true;
        chkRigid.Checked = existing?.RijitTemel ?? false;
        // Index 1 means Dead and any other index means Surcharge. OnOk uses the same mapping.
        cmbKind.SelectedIndex = existing is not null && existing.Kind == LoadKind.Dead ? 1 : 0;
        // A NaN TransferY is shown as blank text. OnOk parses blank text back to NaN through D's
        // fallback, so the value survives a round trip.
        txtTransfer.Text = existing is not null && !double.IsNaN(existing.TransferY) ? existing.TransferY.ToString("N1", System.Globalization.CultureInfo.CurrentCulture) : string.Empty;
        // Stored world x values are shifted by baseX into the table's local x. A surcharge that is
        // not a polyline becomes two rows, built from StartX/Q1 and EndX/Q2.
        if (existing is not null && existing.IsPolyline)
            foreach (var p in existing.Points) dgv.Rows.Add((p.X - baseX).ToString("F", System.Globalization.CultureInfo.CurrentCulture), p.Q.ToString("N1", System.Globalization.CultureInfo.CurrentCulture));
        else if (existing is not null)
        {
            dgv.Rows.Add((existing.StartX - baseX).ToString("F"), existing.Q1.ToString("N1"));
            dgv.Rows.Add((existing.EndX - baseX).ToString("F"), existing.Q2.ToString("N1"));
        }
        else
        {
            // A new load starts as a flat 10 kN/m from 0 to 10, which matches the default length
            // of 10.
            dgv.Rows.Add("0", "10");
            dgv.Rows.Add("10", "10");
        }
        RefreshInfo();
    }

    // ---------------------------------------------- point table
    private void OnAddPoint(object? sender, EventArgs e)
    {
        var pts = ReadPoints();
        // The new point sits midway between the two largest-x points, with the average of their Q.
        // For example, points (0, 10) and (10, 30) give (5, 20). One point gives x + 5 with the
        // same Q, and an empty table gives (0, 20). The row is appended at the bottom of the grid,
        // but ReadPoints sorts by x, so grid order does not matter.
        double x = pts.Count >= 2 ? (pts[^2].X + pts[^1].X) / 2 : (pts.Count == 1 ? pts[0].X + 5 : 0);
        double q = pts.Count >= 2 ? (pts[^2].Q + pts[^1].Q) / 2 : (pts.Count == 1 ? pts[0].Q : 20);
        dgv.Rows.Add(x.ToString("F", System.Globalization.CultureInfo.CurrentCulture), q.ToString("N1", System.Globalization.CultureInfo.CurrentCulture));
        RefreshInfo();
    }

    private void OnDelPoint(object? sender, EventArgs e)
    {
        // AllowUserToAddRows is true, so Rows.Count includes the placeholder new row. The guard
        // therefore refuses only when at most one data row is present.
        if (dgv.SelectedRows.Count == 0 || dgv.Rows.Count <= 2) return;
        // Removing rows in code does not raise UserDeletedRow, so RefreshInfo is called explicitly
        // afterwards.
        foreach (DataGridViewRow r in dgv.SelectedRows) if (!r.IsNewRow) dgv.Rows.Remove(r);
        RefreshInfo();
    }

    // ---------------------------------------------- presets (scaled to current peak)
    private void OnPreset(object? sender, EventArgs e) => ApplyShape([(0, 1), (1, 1)]);                     // Rectangular
    /// <summary>
    /// The load runs linearly from the full peak at the start down to 40 % of the peak at the end.
    /// </summary>
    private void OnPreset2(object? sender, EventArgs e) => ApplyShape([(0, 1), (1, 0.4)]);                  // Half (step down)
    private void OnPreset3(object? sender, EventArgs e) => ApplyShape([(0, 0), (0.5, 1), (1, 0)]);          // Triangle
    private void OnPreset4(object? sender, EventArgs e) => ApplyShape([(0, 0), (1, 1)]);                    // Trapezoidal

    /// <summary>
    /// F is a fraction of the range length and M is a multiple of the current peak Q. All existing
    /// rows are replaced. For example, with length 8 and peak 25, the triangle preset gives (0, 0),
    /// (4, 25) and (8, 0). The new rows always span 0..length, whatever x range the table had
    /// before.
    /// </summary>
    private void ApplyShape((double F, double M)[] shape)
    {
        var pts = ReadPoints();
        double maxQ = pts.Count > 0 ? pts.Max(p => p.Q) : 0;
        // An empty table, or one whose Q values are all at or below zero, scales the preset to 10.
        if (maxQ < 1e-9) maxQ = 10;                       // default height for a fresh load
        double x0 = 0, x1 = length;                       // wall-local: 0 .. length
        dgv.Rows.Clear();
        foreach (var (f, m) in shape)
        {
            double x = x0 + (x1 - x0) * f;
            double q = m * maxQ;
            dgv.Rows.Add(x.ToString("F", System.Globalization.CultureInfo.CurrentCulture), q.ToString("F", System.Globalization.CultureInfo.CurrentCulture));
        }
        RefreshInfo();
    }

    // ---------------------------------------------- live info + drawing
    private void OnTransferChanged(object? sender, EventArgs e) => RefreshInfo();
    /// <summary>
    /// CellEndEdit fires once an edit is committed, and UserDeletedRow fires only for deletions
    /// made by the user.
    /// </summary>
    private void OnCellChanged(object? sender, DataGridViewCellEventArgs e) => RefreshInfo();
    private void OnRowRemoved(object? sender, DataGridViewRowEventArgs e) => RefreshInfo();

    /// <summary>
    /// Skips the new row and rows with both cells blank. A single blank or unparsable cell is read
    /// as 0 through D. The result is sorted by ascending x, which OnAddPoint, OnPanelPaint and OnOk
    /// rely on. Rows with duplicate x values are both kept.
    /// </summary>
    private List<SurchargePoint> ReadPoints()
    {
        var list = new List<SurchargePoint>();
        foreach (DataGridViewRow r in dgv.Rows)
        {
            if (r.IsNewRow) continue;
            string sx = r.Cells[0].Value?.ToString() ?? string.Empty;
            string sq = r.Cells[1].Value?.ToString() ?? string.Empty;
            if (sx.Length == 0 && sq.Length == 0) continue;
            list.Add(new SurchargePoint(D(sx), D(sq)));
        }
        list.Sort((a, b) => a.X.CompareTo(b.X));
        return list;
    }

    private void RefreshInfo()
    {
        var pts = ReadPoints();
        // With fewer than two points there is no resultant to show. The repaint still runs, and
        // OnPanelPaint then draws nothing.
        if (pts.Count < 2) { lblInfo.ForeColor = Color.FromArgb(170, 60, 40); lblInfo.Text = "Enter at least two points to compute the resultant."; pan.Invalidate(); return; }
        // The figures come from the table as typed: local x, no clamping to 0..length, and no end
        // padding as added in OnOk.
        var sg = new Surcharge(); sg.Points.AddRange(pts); sg.SyncFromPoints();
        double resultant = sg.TotalForce();
        double maxQ = pts.Max(p => p.Q);
        double width = sg.EndX - sg.StartX;
        lblInfo.ForeColor = Color.FromArgb(90, 88, 84);
        string s1 = U.Pick($"Span: {width:N1} m, peak: {maxQ:N1} kN/m, ", $"Açıklık: {width:N1} m, tepe: {maxQ:N1} kN/m, ");
        string s2 = U.Pick($"resultant: {resultant:N1} kN/m", $"bileşke: {resultant:N1} kN/m");
        string s3 = Environment.NewLine;
        // Any text that parses as a number switches the message to the distributed-transfer
        // wording. Blank or unparsable text gives NaN, which the `is not double.NaN` pattern
        // treats as automatic transfer.
        string s4 = D(txtTransfer.Text, double.NaN) is not double.NaN ? (U.Pick($"Distributed on the foundation over {D(txtTransfer.Text):N1} m from under the surcharge at top." , $"Üstündeki yükten üstte {D(txtTransfer.Text):N1} m boyunca temele dağıtıldı.") + U.Pick(" (applied to the segments it covers)"," (etkilediği bölümlere uygulandı)")) : U.Pick("Automatic 1/3-2/3 transfer.", "Otomatik 1/3-2/3 aktarımı.");
        lblInfo.Text = s1 + s2 + s3 + s4;
        pan.Invalidate();
    }

    private void OnPanelPaint(object? sender, PaintEventArgs e)
    {
        var pts = ReadPoints();
        if (pts.Count < 2) return;
        // Both extents have a floor of 1e-6 so the scales below never divide by zero, for example
        // when all points share one x or every Q is 0. For example, with the designer width of
        // 464, the 80 px of side padding leave 384 px, so a 10 m span draws at 38.4 px per metre.
        // The vertical scale reserves 40 px more above the peak, which leaves room for the value
        // labels.
        double minX = pts.Min(p => p.X), maxX = pts.Max(p => p.X);
        double maxQ = Math.Max(pts.Max(p => p.Q), 1e-6);
        double width = Math.Max(maxX - minX, 1e-6);
        float padLeft = 40, padTop = 30, padRight = 40, padBottom = 40;
        double scaleX = (pan.Width - padLeft - padRight) / width;
        double scaleY = (pan.Height - padTop - padBottom - 40) / maxQ;
        float baseY = pan.Height - padBottom;
        using var wallPen = new Pen(Color.FromArgb(60, 58, 54), 2);
        e.Graphics.DrawLine(wallPen, padLeft - 10, baseY, pan.Width - padRight + 10, baseY);            // wall bar (visual)
        var pts2 = pts.Select(p => new PointF(padLeft + (float)((p.X - minX) * scaleX), baseY - (float)(p.Q * scaleY))).ToArray();
        // fill under the polyline down to the base line
        var poly = new List<PointF> { new(padLeft + (float)((minX - minX) * scaleX), baseY) };
        poly.AddRange(pts2); poly.Add(new PointF(padLeft + (float)((maxX - minX) * scaleX), baseY));
        using var fill = new SolidBrush(Color.FromArgb(70, 200, 90, 70));
        e.Graphics.FillPolygon(fill, poly.ToArray());
        using var dashedPen = new Pen(Color.FromArgb(200, 90, 70), 2.2f);
        e.Graphics.DrawLines(dashedPen, pts2);
        // value callouts at the points
        using var markerPen = new Pen(Color.FromArgb(200, 90, 70), 1.2f);
        using var calloutFont = new Font("Segoe UI", 8f);
        using var brush = new SolidBrush(Color.FromArgb(150, 60, 45));
        foreach (var p in pts)
        {
            float px = padLeft + (float)((p.X - minX) * scaleX);
            float py = baseY - (float)(p.Q * scaleY);
            // Each point gets a vertical marker down to the base line with a small arrowhead
            // there. Its Q value is written above the point and its local x value below the base
            // line.
            e.Graphics.DrawLine(markerPen, px, py, px, baseY);
            e.Graphics.DrawLine(markerPen, px, baseY, px - 3, baseY - 6);
            e.Graphics.DrawLine(markerPen, px, baseY, px + 3, baseY - 6);
            e.Graphics.DrawString($"{p.Q:N1}", calloutFont, brush, px - 12, py - 16);
            e.Graphics.DrawString($"{p.X:N1}", calloutFont, brush, px - 12, baseY + 6);
        }
    }

    /// <summary>
    /// btnOk has DialogResult.OK, so the form closes after this handler unless DialogResult is
    /// reset to None. Both validation branches do that to keep the dialog open.
    /// </summary>
    private void OnOk(object? sender, EventArgs e)
    {
        var pts = ReadPoints();
        if (pts.Count < 2) { MessageBox.Show("Enter at least two points to compute the resultant.", "Line Load", MessageBoxButtons.OK, MessageBoxIcon.Warning); DialogResult = DialogResult.None; return; }
        bool hasReverse = pts.Any(p => p.Q < 0);
        // Any negative Q asks for confirmation, and any answer other than Yes keeps the dialog
        // open.
        if (hasReverse && MessageBox.Show(U.Pick("This load has reverse direction costs (some Q < 0). ", "Bu yüklemede ters yönlü maliyetler var (bazı Q < 0). ") + U.Pick("That is only meaningful for the live surcharge pressure calculation under the graph and is not reflected in other load effects.", "Bu, yalnızca grafiğin altındaki servis yükü basınç hesaplaması için anlamlıdır, diğer yük etkilerine yansıtılmaz.") + Environment.NewLine + Environment.NewLine + U.Pick("OK anyway?","Yine de tamam mı?"), U.Pick("Reverse direction","Ters yön"), MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes) { DialogResult = DialogResult.None; return; }
        var sg = new Surcharge
        {   Name = txtName.Text.Trim().Length > 0 ? txtName.Text.Trim() : U.Pick("Line load", "Çizgi yüklemesi"), Active = chkActive.Checked,
            Kind = cmbKind.SelectedIndex == 1 ? LoadKind.Dead : LoadKind.Surcharge,
            TransferY = D(txtTransfer.Text, double.NaN), RijitTemel = chkRigid.Checked,
        };
        // translate table x (local) back to world coords and store as polyline
        var built = new List<SurchargePoint>();
        foreach (var p in pts)
        {
            // Points outside the range are pulled onto its ends. For example, with length 8 a
            // table x of 11 becomes 8, or world x baseX + 8. Several points can end up sharing one
            // x.
            double x = Math.Clamp(p.X, 0, length);
            built.Add(new SurchargePoint { X = baseX + x, Q = p.Q });
        }
        // ensure endpoints at the selection range
        built.Sort((a, b) => a.X.CompareTo(b.X));
        // If the first point is not at the range start, a point is added there with the first
        // point's Q, so the load extends flat to the start. The next line does the same at the
        // end. For example, baseX 4, length 8 and table points at 2 and 6 become world 6 and 10,
        // padded with points at 4 and 12.
        if (Math.Abs(built[0].X - baseX) > 1e-6) built.Insert(0, new SurchargePoint { X = baseX, Q = built[0].Q });
        if (Math.Abs(built[^1].X - (baseX + length)) > 1e-6) built.Add(new SurchargePoint { X = baseX + length, Q = built[^1].Q });
        sg.Points.AddRange(built);
        sg.SyncFromPoints();
        Result = sg;
    }

    /// <summary>
    /// Tries the current culture first, then replaces commas with dots and tries the invariant
    /// culture. For example, "2,5" fails under a dot-decimal culture, because NumberStyles.Float
    /// excludes thousands separators, and then parses as 2.5. Empty or unparsable text returns the
    /// fallback.
    /// </summary>
    private static double D(string s, double fallback = 0)
    {
        if (double.TryParse(s, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.CurrentCulture, out double v)) return v;
        if (double.TryParse(s.Replace(',', '.'), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out v)) return v;
        return fallback;
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null) components.Dispose();
        base.Dispose(disposing);
    }

    /// <summary>
    /// The docked controls are added pan first, then lblInfo, then pnlLeft. WinForms docks the
    /// last-added control first, so pnlLeft takes the left edge, lblInfo takes the bottom, and pan
    /// fills the rest. The constructor replaces many of the texts set here, and it replaces
    /// cmbKind's initial selection.
    /// </summary>
    private void InitializeComponent()
    {
        pan = new Panel();
        lblInfo = new Label();
        pnlLeft = new Panel();
        btnShRect = new Button();
        btnShHalf = new Button();
        btnShTri = new Button();
        btnShTrap = new Button();
        lblKind = new Label();
        cmbKind = new ComboBox();
        lblPtsHead = new Label();
        lblQx = new Label();
        txtName = new TextBox();
        chkActive = new CheckBox();
        chkRigid = new CheckBox();
        lblHint = new Label();
        txtTransfer = new TextBox();
        lblTransfer = new Label();
        lblPreview = new Label();
        dgv = new DataGridView();
        colX = new DataGridViewTextBoxColumn();
        colQ = new DataGridViewTextBoxColumn();
        btnAdd = new Button();
        btnDel = new Button();
        btnOk = new Button();
        btnCancel = new Button();
        ((System.ComponentModel.ISupportInitialize)dgv).BeginInit();
        pan.SuspendLayout();
        pnlLeft.SuspendLayout();
        SuspendLayout();
        // pan
        pan.Dock = DockStyle.Fill;
        pan.Location = new Point(400, 0);
        pan.Size = new Size(464, 457);
        pan.BackColor = Color.FromArgb(252, 251, 248);
        pan.Name = "pan";
        pan.TabIndex = 0;
        pan.Paint += OnPanelPaint;
        // lblInfo
        lblInfo.Dock = DockStyle.Bottom;
        lblInfo.Location = new Point(400, 457);
        lblInfo.Size = new Size(464, 64);
        lblInfo.Padding = new Padding(12, 8, 12, 8);
        lblInfo.Name = "lblInfo";
        lblInfo.TabIndex = 1;
        // pnlLeft
        pnlLeft.Controls.Add(btnShRect);
        pnlLeft.Controls.Add(btnShHalf);
        pnlLeft.Controls.Add(btnShTri);
        pnlLeft.Controls.Add(btnShTrap);
        pnlLeft.Controls.Add(lblKind);
        pnlLeft.Controls.Add(cmbKind);
        pnlLeft.Controls.Add(lblPtsHead);
        pnlLeft.Controls.Add(lblQx);
        pnlLeft.Controls.Add(txtName);
        pnlLeft.Controls.Add(chkActive);
        pnlLeft.Controls.Add(chkRigid);
        pnlLeft.Controls.Add(lblHint);
        pnlLeft.Controls.Add(txtTransfer);
        pnlLeft.Controls.Add(lblTransfer);
        pnlLeft.Controls.Add(lblPreview);
        pnlLeft.Controls.Add(dgv);
        pnlLeft.Controls.Add(btnAdd);
        pnlLeft.Controls.Add(btnDel);
        pnlLeft.Controls.Add(btnOk);
        pnlLeft.Controls.Add(btnCancel);
        pnlLeft.Dock = DockStyle.Left;
        pnlLeft.Location = new Point(0, 0);
        pnlLeft.Size = new Size(400, 521);
        pnlLeft.Padding = new Padding(12);
        pnlLeft.Name = "pnlLeft";
        pnlLeft.TabIndex = 2;
        // btnShRect
        btnShRect.Text = "Rectangular";
        btnShRect.Location = new Point(12, 122);
        btnShRect.Size = new Size(86, 26);
        btnShRect.Name = "btnShRect";
        btnShRect.TabIndex = 0;
        btnShRect.Click += OnPreset;
        // btnShHalf
        btnShHalf.Text = "Half";
        btnShHalf.Location = new Point(104, 122);
        btnShHalf.Size = new Size(86, 26);
        btnShHalf.Name = "btnShHalf";
        btnShHalf.TabIndex = 1;
        btnShHalf.Click += OnPreset2;
        // btnShTri
        btnShTri.Text = "Triangle";
        btnShTri.Location = new Point(196, 122);
        btnShTri.Size = new Size(86, 26);
        btnShTri.Name = "btnShTri";
        btnShTri.TabIndex = 2;
        btnShTri.Click += OnPreset3;
        // btnShTrap
        btnShTrap.Text = "Trapezoidal";
        btnShTrap.Location = new Point(288, 122);
        btnShTrap.Size = new Size(86, 26);
        btnShTrap.Name = "btnShTrap";
        btnShTrap.TabIndex = 3;
        btnShTrap.Click += OnPreset4;
        // lblKind
        lblKind.Text = "Kind:";
        lblKind.Location = new Point(12, 40);
        lblKind.Size = new Size(90, 22);
        lblKind.Name = "lblKind";
        lblKind.TabIndex = 4;
        // cmbKind
        cmbKind.DropDownStyle = ComboBoxStyle.DropDownList;
        cmbKind.Location = new Point(200, 38);
        cmbKind.Size = new Size(164, 24);
        cmbKind.Items.AddRange(new object[] { "Surcharge (live)", "Dead load" });
        cmbKind.SelectedIndex = 1;
        cmbKind.Name = "cmbKind";
        cmbKind.TabIndex = 5;
        // lblPtsHead
        lblPtsHead.Text = "Points (add as many as you like — the load is linear between them):";
        lblPtsHead.Location = new Point(12, 100);
        lblPtsHead.Size = new Size(150, 20);
        lblPtsHead.Name = "lblPtsHead";
        lblPtsHead.TabIndex = 6;
        // lblQx
        lblQx.Text = "Q(x) points along wall (x = 0 at start, Q in kN/m):";
        lblQx.Location = new Point(12, 14);
        lblQx.Size = new Size(90, 22);
        lblQx.Name = "lblQx";
        lblQx.TabIndex = 7;
        // txtName
        txtName.Location = new Point(104, 11);
        txtName.Size = new Size(260, 22);
        txtName.Text = "Line load";
        txtName.Name = "txtName";
        txtName.TabIndex = 8;
        // chkActive
        chkActive.Text = "Active";
        chkActive.Checked = true;
        chkActive.CheckState = CheckState.Checked;
        chkActive.Location = new Point(104, 40);
        chkActive.Size = new Size(90, 22);
        chkActive.Name = "chkActive";
        chkActive.TabIndex = 9;
        // chkRigid
        chkRigid.Text = "Rigid (no soil uplift — equal pressure on both faces)";
        chkRigid.Location = new Point(12, 96);
        chkRigid.Size = new Size(360, 22);
        chkRigid.Name = "chkRigid";
        chkRigid.TabIndex = 10;
        // lblHint
        lblHint.Text = "Leave blank for automatic 1/3-2/3 (Rectangular). Vertical distance from the wall top to this load.";
        lblHint.Location = new Point(12, 70);
        lblHint.Size = new Size(120, 22);
        lblHint.Name = "lblHint";
        lblHint.TabIndex = 11;
        // txtTransfer
        txtTransfer.Location = new Point(140, 67);
        txtTransfer.Size = new Size(80, 22);
        txtTransfer.Name = "txtTransfer";
        txtTransfer.TabIndex = 12;
        txtTransfer.TextChanged += OnTransferChanged;
        // lblTransfer
        lblTransfer.Text = "(m)";
        lblTransfer.Location = new Point(226, 70);
        lblTransfer.Size = new Size(160, 22);
        lblTransfer.ForeColor = Color.FromArgb(130, 128, 122);
        lblTransfer.Name = "lblTransfer";
        lblTransfer.TabIndex = 13;
        // lblPreview
        lblPreview.Text = "Shape preview:";
        lblPreview.Location = new Point(12, 158);
        lblPreview.Size = new Size(260, 20);
        lblPreview.Name = "lblPreview";
        lblPreview.TabIndex = 14;
        // dgv
        dgv.Columns.AddRange(new DataGridViewColumn[] { colX, colQ });
        dgv.Location = new Point(12, 180);
        dgv.Size = new Size(360, 300);
        dgv.AllowUserToAddRows = true;
        dgv.AllowUserToDeleteRows = true;
        dgv.RowHeadersVisible = false;
        dgv.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
        dgv.BorderStyle = BorderStyle.FixedSingle;
        dgv.Name = "dgv";
        dgv.TabIndex = 15;
        dgv.CellEndEdit += OnCellChanged;
        dgv.UserDeletedRow += OnRowRemoved;
        // colX
        colX.Name = "colX";
        colX.HeaderText = "x (m)";
        colX.Width = 150;
        // colQ
        colQ.Name = "colQ";
        colQ.HeaderText = "Q (kN/m)";
        colQ.Width = 150;
        // btnAdd
        btnAdd.Text = "+ Add point";
        btnAdd.Location = new Point(12, 430);
        btnAdd.Size = new Size(110, 28);
        btnAdd.Name = "btnAdd";
        btnAdd.TabIndex = 16;
        btnAdd.Click += OnAddPoint;
        // btnDel
        btnDel.Text = "- Delete selected";
        btnDel.Location = new Point(128, 430);
        btnDel.Size = new Size(120, 28);
        btnDel.Name = "btnDel";
        btnDel.TabIndex = 17;
        btnDel.Click += OnDelPoint;
        // btnOk
        btnOk.Text = "OK";
        btnOk.DialogResult = DialogResult.OK;
        btnOk.Location = new Point(180, 470);
        btnOk.Size = new Size(96, 30);
        btnOk.Name = "btnOk";
        btnOk.TabIndex = 18;
        btnOk.Click += OnOk;
        // btnCancel
        btnCancel.Text = "Cancel";
        btnCancel.DialogResult = DialogResult.Cancel;
        btnCancel.Location = new Point(282, 470);
        btnCancel.Size = new Size(90, 30);
        btnCancel.Name = "btnCancel";
        btnCancel.TabIndex = 19;
        // LineLoadDialog
        FormBorderStyle = FormBorderStyle.Sizable;
        StartPosition = FormStartPosition.CenterParent;
        Size = new Size(880, 560);
        Text = "Add Line Load";
        Controls.Add(pan);
        Controls.Add(lblInfo);
        Controls.Add(pnlLeft);
        Name = "LineLoadDialog";
        ((System.ComponentModel.ISupportInitialize)dgv).EndInit();
        pan.ResumeLayout(false);
        pan.PerformLayout();
        pnlLeft.ResumeLayout(false);
        pnlLeft.PerformLayout();
        ResumeLayout(false);
        PerformLayout();
    }
}
