/*
 * Draws one borehole's soil layers as a depth-scaled column on a panel, with an optional dashed
 * line at the depth returned by YeraltiSuyu.Durum and an optional SPT chart beside it, and saves
 * the same drawing as JPEG. The combo box holds borehole names, and Current maps the selection
 * back to a BoreholeData by name. Selection and checkbox changes only invalidate the panel, whose
 * Paint handler calls Render. RenderBitmap runs the same Render on an offscreen bitmap. The report
 * button also stores the saved path on the project and raises ProjectChanged.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Windows.Forms;
using BrireVio.Models;

namespace BrireVio;

public class SingleBoreholeProfileForm : Form
{
    private readonly ProjectData _project;
    /// <summary>
    /// Raised only by the report button, after the image is saved and its path is written to the
    /// project.
    /// </summary>
    public event EventHandler? ProjectChanged;
    private System.ComponentModel.IContainer components;
    private Panel pnlTop;
    private ComboBox cmbBorehole;
    private CheckBox chkSpt;
    private CheckBox chkYass;
    private Button btnSaveJpeg;
    private Button btnUseInReport;
    private SectionDrawingPanel pnlDrawing;
    private Label lblInfo;

    public SingleBoreholeProfileForm(ProjectData project, string selectedBoreholeName)
    {
        _project = project;
        InitializeComponent();
        foreach (var b in _project.Boreholes) cmbBorehole.Items.Add(b.Name);
        // A null name is searched as an empty string; when nothing matches, the first borehole is
        // selected, or none (-1) if the list is empty.
        var idx = cmbBorehole.FindStringExact(selectedBoreholeName ?? string.Empty);
        cmbBorehole.SelectedIndex = idx >= 0 ? idx : (cmbBorehole.Items.Count > 0 ? 0 : -1);
    }

    /// <summary>
    /// Names are compared ignoring case, so with duplicate names the first borehole always wins;
    /// with no selected item the combo text is used instead.
    /// </summary>
    private BoreholeData? Current => _project.Boreholes.FirstOrDefault(b => string.Equals(b.Name, cmbBorehole.SelectedItem?.ToString() ?? cmbBorehole.Text, StringComparison.OrdinalIgnoreCase));
    private void cmbBorehole_SelectedIndexChanged(object sender, EventArgs e) => pnlDrawing.Invalidate();
    private void pnlDrawing_Paint(object sender, PaintEventArgs e) => Render(e.Graphics, pnlDrawing.ClientRectangle);

    private void Render(Graphics g, Rectangle bounds)
    {
        g.Clear(Color.White);
        var b = Current;
        if (b == null || b.Layers.Count == 0) { g.DrawString(QuadeLin.Ortak.OrtakDil.Metin("Seçili sondajda tabaka verisi yok."), Font, Brushes.DimGray, 20, 20); return; }
        // Flooring the depth at 1 keeps Y from dividing by zero; a borehole with depth 0 is drawn
        // on a 0–1 m scale.
        decimal maxDepth = Math.Max(1, b.Depth);
        // The plot reserves 80 px on the left for depth labels and 35 px on top for the title, but
        // never shrinks below 260x260, so small windows can clip it.
        var plot = new Rectangle(80, 35, Math.Max(260, bounds.Width - 150), Math.Max(260, bounds.Height - 90));
        // With SPT shown, the soil column takes 68% of the plot; e.g. a width of 770 gives 523 px
        // of soil, and the SPT box starts 14 px to its right.
        int soilW = chkSpt.Checked ? (int)(plot.Width * 0.68) : plot.Width;
        var soil = new Rectangle(plot.Left, plot.Top, soilW, plot.Height);
        var spt = new Rectangle(soil.Right + 14, plot.Top, Math.Max(80, plot.Right - soil.Right - 14), plot.Height);
        // Depth grows downward linearly; with maxDepth 20, plot top 35 and height 600, depth 5
        // maps to 35 + 150 = 185.
        float Y(decimal v) => plot.Top + (float)(v / maxDepth * plot.Height);
        for (int i = 0; i <= 10; i++) { var d = maxDepth * i / 10m; float y = Y(d); g.DrawLine(Pens.Gainsboro, plot.Left, y, plot.Right, y); g.DrawString(QuadeLin.Ortak.OrtakDil.Metin(d.ToString("0.##") + " m"), Font, Brushes.DimGray, 8, y - 8); }
        foreach (var l in b.Layers)
        {
            // Negative tops are clamped to 0 and a bottom is never above its top; layers lying
            // wholly above 0 are skipped, and bottoms are clipped to maxDepth.
            decimal t1 = Math.Max(0, l.TopElevation), t2 = Math.Max(t1, l.BottomElevation);
            if (t2 <= 0) continue;
            var r = Rectangle.FromLTRB(soil.Left, (int)Y(t1), soil.Right, (int)Y(Math.Min(maxDepth, t2)));
            // The lithology is looked up by id first, then by soil code; the brush is disposed
            // after each layer.
            using var br = LithologyCatalog.CreateBrush(LithologyCatalog.Find(l.LithologyId) ?? LithologyCatalog.DefaultForSoilCode(l.SoilCode), _project.Settings.LayerVisualMode, Color.WhiteSmoke);
            g.FillRectangle(br, r); g.DrawRectangle(Pens.Gray, r);
            using var sf = new Font("Segoe UI Semibold", 9, FontStyle.Bold); g.DrawString(QuadeLin.Ortak.OrtakDil.Metin(l.SoilCode), sf, Brushes.Black, r.Left + 8, r.Top + 6);
        }
        var yass = YeraltiSuyu.Durum(_project, b);
        // The line is drawn only when the box is checked, the result is not flagged Bulunamadi,
        // and its depth fits the scale.
        if (chkYass.Checked && !yass.Bulunamadi && yass.DerinlikM <= maxDepth)
        { float y = Y(yass.DerinlikM); using var p = new Pen(Color.DeepSkyBlue, 2) { DashStyle = System.Drawing.Drawing2D.DashStyle.Dash }; g.DrawLine(p, plot.Left, y, plot.Right, y); g.DrawString(QuadeLin.Ortak.OrtakDil.Metin($"YASS {yass.DerinlikM:0.##} m"), Font, Brushes.DeepSkyBlue, plot.Left + 5, y - 18); }
        if (chkSpt.Checked)
        {
            g.DrawRectangle(Pens.Gray, spt);
            // The axis maximum is the largest N, N60 or N1_60 truncated to int, but never below
            // 50.
            int maxN = Math.Max(50, b.SptRecords.Count == 0 ? 50 : b.SptRecords.Max(x => Math.Max(x.N, Math.Max((int)x.N60, (int)x.N1_60))));
            PointF Map(decimal val, decimal depth) => new(spt.Left + (float)(val / maxN * spt.Width), Y(depth));
            // Labels use integer division while gridlines sit at exact fifths; e.g. maxN 62 gives
            // labels 0, 12, 24, 37, 49, 62.
            for (int i = 0; i <= 5; i++) { var v = maxN * i / 5; float x = spt.Left + i * spt.Width / 5f; g.DrawLine(Pens.Gainsboro, x, spt.Top, x, spt.Bottom); g.DrawString(QuadeLin.Ortak.OrtakDil.Metin(v.ToString()), Font, Brushes.DimGray, x - 6, spt.Top - 22); }
            // Elevation is plotted as depth on the shared Y scale; segments join consecutive
            // points, so a single record draws nothing.
            var pts = b.SptRecords.OrderBy(x => x.Elevation).ToList();
            using var p1 = new Pen(Color.Black, 1.6f); using var p2 = new Pen(Color.RoyalBlue, 1.8f); using var p3 = new Pen(Color.Red, 1.8f);
            for (int i = 1; i < pts.Count; i++)
            { var a = pts[i - 1]; var c = pts[i]; g.DrawLine(p1, Map(a.N, a.Elevation), Map(c.N, c.Elevation)); g.DrawLine(p2, Map(a.N60, a.Elevation), Map(c.N60, c.Elevation)); g.DrawLine(p3, Map(a.N1_60, a.Elevation), Map(c.N1_60, c.Elevation)); }
            g.DrawString(QuadeLin.Ortak.OrtakDil.Metin("N"), Font, Brushes.Black, spt.Left + 4, spt.Bottom + 8);
            g.DrawString(QuadeLin.Ortak.OrtakDil.Metin("N60"), Font, Brushes.RoyalBlue, spt.Left + 30, spt.Bottom + 8);
            g.DrawString(QuadeLin.Ortak.OrtakDil.Metin("N1,60"), Font, Brushes.Red, spt.Left + 75, spt.Bottom + 8);
        }
        using var titleFont = new Font("Segoe UI Semibold", 11, FontStyle.Bold); g.DrawString(QuadeLin.Ortak.OrtakDil.Metin(b.Name + " — İdealize Zemin Profili"), titleFont, Brushes.Black, plot.Left, 6);
    }

    private Bitmap RenderBitmap()
    {
        // The bitmap is at least 900x700 whatever the panel size; the caller owns and disposes it.
        var bmp = new Bitmap(Math.Max(900, pnlDrawing.Width), Math.Max(700, pnlDrawing.Height));
        using var g = Graphics.FromImage(bmp); Render(g, new Rectangle(Point.Empty, bmp.Size)); return bmp;
    }
    private void btnSaveJpeg_Click(object sender, EventArgs e) { using var sfd = new SaveFileDialog { Filter = QuadeLin.Ortak.OrtakDil.Metin("JPEG (*.jpg)|*.jpg"), FileName = (Current?.Name ?? "Sondaj") + "_Zemin_Kesiti.jpg" }; if (sfd.ShowDialog(this) == DialogResult.OK) { using var bmp = RenderBitmap(); bmp.Save(sfd.FileName, ImageFormat.Jpeg); lblInfo.Text = "Kaydedildi: " + sfd.FileName; } }
    /// <summary>
    /// The attachment path is set and ProjectChanged raised only after Save returns, so a cancelled
    /// dialog or a failed save leaves the project unchanged.
    /// </summary>
    private void btnUseInReport_Click(object sender, EventArgs e) { using var sfd = new SaveFileDialog { Filter = QuadeLin.Ortak.OrtakDil.Metin("JPEG (*.jpg)|*.jpg"), FileName = (Current?.Name ?? "Sondaj") + "_Rapor_Zemin_Kesiti.jpg" }; if (sfd.ShowDialog(this) == DialogResult.OK) { using var bmp = RenderBitmap(); bmp.Save(sfd.FileName, ImageFormat.Jpeg); _project.Report.Attachments.SoilSectionImagePath = sfd.FileName; ProjectChanged?.Invoke(this, EventArgs.Empty); lblInfo.Text = "Rapor zemin kesiti olarak kaydedildi: " + sfd.FileName; } }

    protected override void Dispose(bool disposing) { if (disposing) { components?.Dispose(); } base.Dispose(disposing); }

    private void InitializeComponent()
    {
        components = new System.ComponentModel.Container();
        pnlTop = new Panel();
        cmbBorehole = new ComboBox();
        chkSpt = new CheckBox();
        chkYass = new CheckBox();
        btnSaveJpeg = new Button();
        btnUseInReport = new Button();
        pnlDrawing = new SectionDrawingPanel();
        lblInfo = new Label();
        pnlTop.SuspendLayout();
        SuspendLayout();
        Text = "Sondaj Kesiti";
        StartPosition = FormStartPosition.CenterParent;
        ClientSize = new Size(920, 760);
        MinimumSize = new Size(760, 620);
        Font = new Font("Segoe UI", 9F);

        pnlTop.Dock = DockStyle.Top;
        pnlTop.Height = 48;
        pnlTop.Padding = new Padding(10, 8, 10, 6);

        cmbBorehole.Location = new Point(10, 10);
        cmbBorehole.Size = new Size(160, 30);
        cmbBorehole.DropDownStyle = ComboBoxStyle.DropDownList;
        cmbBorehole.SelectedIndexChanged += new System.EventHandler(this.cmbBorehole_SelectedIndexChanged);

        chkSpt.Text = "SPT grafiğini göster"; chkSpt.Location = new Point(185, 12); chkSpt.AutoSize = true; chkSpt.Checked = true;
        chkSpt.CheckedChanged += new System.EventHandler(this.cizimSecenegi_CheckedChanged);
        chkYass.Text = "YASS göster"; chkYass.Location = new Point(340, 12); chkYass.AutoSize = true; chkYass.Checked = true;
        chkYass.CheckedChanged += new System.EventHandler(this.cizimSecenegi_CheckedChanged);
        btnSaveJpeg.Text = "JPEG Kaydet"; btnSaveJpeg.Location = new Point(470, 7); btnSaveJpeg.Size = new Size(120, 34);
        btnSaveJpeg.Click += new System.EventHandler(this.btnSaveJpeg_Click);
        btnUseInReport.Text = "Rapor Zemin Kesiti Olarak Kaydet"; btnUseInReport.Location = new Point(600, 7); btnUseInReport.Size = new Size(220, 34);
        btnUseInReport.Click += new System.EventHandler(this.btnUseInReport_Click);
        pnlTop.Controls.AddRange(new Control[] { cmbBorehole, chkSpt, chkYass, btnSaveJpeg, btnUseInReport });

        lblInfo.Dock = DockStyle.Bottom;
        lblInfo.Height = 32;
        lblInfo.Padding = new Padding(8);
        lblInfo.ForeColor = Color.DimGray;
        lblInfo.Text = "Derinlik aşağı doğru artar. Zemin taramaları proje ÇŞB tarama/renk ayarından alınır.";

        pnlDrawing.Dock = DockStyle.Fill;
        pnlDrawing.BackColor = Color.White;
        pnlDrawing.Paint += new PaintEventHandler(this.pnlDrawing_Paint);
        Controls.Add(pnlDrawing);
        Controls.Add(lblInfo);
        Controls.Add(pnlTop);
        pnlTop.ResumeLayout(false);
        pnlTop.PerformLayout();
        ResumeLayout(false);
    }

    /// <summary>
    /// Both checkboxes share this handler; Render reads their Checked state at paint time.
    /// </summary>
    private void cizimSecenegi_CheckedChanged(object sender, EventArgs e)
    {
        pnlDrawing.Invalidate();
    }
}
