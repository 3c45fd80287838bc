/*
 * Shows a dialog that computes a liquefaction potential index for one borehole from depth
 * segments, using either the SPT or the Vs list picked in a combo box. Each recalculation clears
 * the grid and a cached row list and rebuilds both segment by segment. Per-segment factor, weight
 * and contribution come from AnalysisMath, and their sum is classified and written back into the
 * matching borehole's analysis result. The graph panel's paint handler draws an FS–depth profile
 * from the cached rows, so it depends on CalculateAndDisplay having filled them first.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using QuadeLin.Ortak;
using BrireVio.Models;

namespace BrireVio
{
    /// <summary>
    /// Iwasaki LPI ekranı. Derinlik/FS tablosu üzerinden
    /// LPI, sınıfı ve grafiği gösterilir.
    /// </summary>
    public class LpiForm : Form
    {
        private readonly ProjectData _project;
        private readonly string _boreholeName;
        private readonly IReadOnlyList<LpiInputSegment> _sptSegments;
        private readonly IReadOnlyList<LpiInputSegment> _vsSegments;
        /// <summary>
        /// Once any recalculation alters a stored index or class, this stays true for the life of
        /// the form, even if a later recalculation writes the old values back.
        /// </summary>
        public bool HasChanges { get; private set; }

        internal LpiForm(ProjectData project, string boreholeName, IReadOnlyList<LpiInputSegment> sptSegments, IReadOnlyList<LpiInputSegment>? vsSegments = null)
        {
            _project = project;
            _boreholeName = boreholeName;
            // Null lists become empty arrays, so the Count checks below and the enumeration in
            // CalculateAndDisplay never see null.
            _sptSegments = sptSegments ?? Array.Empty<LpiInputSegment>();
            _vsSegments = vsSegments ?? Array.Empty<LpiInputSegment>();
            InitializeComponent();
            PencereSabitleme.Uygula(this);
            lblBoreholeValue.Text = string.IsNullOrWhiteSpace(_boreholeName) ? "—" : _boreholeName;
            cmbSource.Items.Clear();
            if (_sptSegments.Count > 0) cmbSource.Items.Add("SPT — FS");
            if (_vsSegments.Count > 0) cmbSource.Items.Add("Vs — FS");
            // A placeholder item is added only when neither list has segments, so that
            // SelectedIndex = 0 below is always valid.
            if (cmbSource.Items.Count == 0) cmbSource.Items.Add("Veri yok");
            // This raises SelectedIndexChanged, which already recalculates. The extra call after
            // it writes the same values again and leaves HasChanges unchanged.
            cmbSource.SelectedIndex = 0;
            CalculateAndDisplay();
        }

        /// <summary>
        /// Only combo text that begins with "Vs" after OrtakDil.Geri selects the Vs list. Anything
        /// else falls back to the SPT list.
        /// </summary>
        private IReadOnlyList<LpiInputSegment> CurrentSegments =>
            OrtakDil.Geri(cmbSource.Text).StartsWith("Vs", StringComparison.OrdinalIgnoreCase) ? _vsSegments : _sptSegments;

        private bool CurrentSourceIsVs =>
            OrtakDil.Geri(cmbSource.Text).StartsWith("Vs", StringComparison.OrdinalIgnoreCase);

        private void cmbSource_SelectedIndexChanged(object? sender, EventArgs e)
        {
            CalculateAndDisplay();
        }

        private void btnCalculate_Click(object? sender, EventArgs e)
        {
            CalculateAndDisplay();
        }

        private void CalculateAndDisplay()
        {
            // The grid and the cache are cleared together so the graph never draws rows left over
            // from the other source.
            dgvLpi.Rows.Clear();
            _displayRows.Clear();
            decimal total = 0m;

            // Sorting by representative depth keeps the table and the profile line running from
            // top to bottom.
            foreach (var s in CurrentSegments.OrderBy(s => s.RepresentativeDepth))
            {
                // The interval is clipped to 0–20 m, and bottom is never above top. A 18–23 m
                // segment becomes 18–20 m with thickness 2, while a 22–25 m segment gets bottom 20
                // and thickness 0.
                var top = Math.Max(0m, s.TopDepth);
                var bottom = Math.Min(20m, Math.Max(top, s.BottomDepth));
                var thickness = Math.Max(0m, bottom - top);
                // Both flags must hold, and the combined flag feeds both the F value and the
                // contribution.
                var eligible = s.EligibleForLpi && s.FsApplicable;
                var f = AnalysisMath.CalculateLpiF(s.SafetyFactor, eligible);
                // The weight is taken at the midpoint of the clipped interval, for example 19 m
                // for 18–20. It is only shown in the grid; the total uses the separately computed
                // contribution.
                var weight = thickness > 0m ? AnalysisMath.CalculateLpiWeight((top + bottom) / 2m) : 0m;
                var contribution = AnalysisMath.CalculateLpiSegmentContribution(top, bottom, s.SafetyFactor, eligible);
                total += contribution;
                // A positive contribution is reported as such. A zero contribution on an eligible
                // segment with FS ≥ 1 gets the FS note, whether or not FS is applicable. Any other
                // case shows the segment's own TbdyResult text.
                var result = contribution > 0m ? "LPI katkısı var" : s.EligibleForLpi && s.SafetyFactor >= 1m ? "FS ≥ 1,00 — katkı 0" : s.TbdyResult;
                var row = new LpiDisplayRow(s.SptName, top, bottom, s.RepresentativeDepth, s.SoilCode, s.SafetyFactor, s.FsApplicable, f, weight, contribution, result, s.Explanation);
                _displayRows.Add(row);
                // Most numeric columns use Turkish formatting, with a decimal comma. FS shows "—"
                // when it is not applicable.
                dgvLpi.Rows.Add(row.SptName, $"{row.Top:0.00}–{row.Bottom:0.00}", row.Z.ToString("0.00", CultureInfo.GetCultureInfo("tr-TR")), row.Soil, s.FsApplicable ? row.Fs.ToString("0.###", CultureInfo.GetCultureInfo("tr-TR")) : "—", row.F.ToString("0.###", CultureInfo.GetCultureInfo("tr-TR")), row.Weight.ToString("0.###", CultureInfo.GetCultureInfo("tr-TR")), row.Contribution.ToString("0.###", CultureInfo.GetCultureInfo("tr-TR")), row.Result, string.IsNullOrWhiteSpace(row.Explanation) ? "—" : row.Explanation);
            }

            var lpiClass = AnalysisMath.ClassifyLpi(total);
            lblLpiValue.Text = total.ToString("0.00", CultureInfo.GetCultureInfo("tr-TR"));
            lblClassValue.Text = lpiClass;
            // Four colour bands by total: ≤ 0, ≤ 5, ≤ 15 and above. A total of 7.3 falls in the
            // third band.
            lblClassValue.ForeColor = total <= 0m ? Color.FromArgb(35, 110, 70) : total <= 5m ? Color.FromArgb(95, 115, 35) : total <= 15m ? Color.FromArgb(185, 115, 25) : Color.FromArgb(185, 45, 35);

            // The borehole is matched by name, ignoring case, and the first match wins. If none
            // matches, nothing is stored and HasChanges keeps its value.
            var borehole = _project.Boreholes.FirstOrDefault(b => b.Name.Equals(_boreholeName, StringComparison.OrdinalIgnoreCase));
            if (borehole is not null)
            {
                // Vs and SPT results are stored in separate fields, so switching sources never
                // overwrites the other source's index.
                if (CurrentSourceIsVs)
                {
                    var old = borehole.AnalysisResult.VsLiquefactionPotentialIndex;
                    var oldClass = borehole.AnalysisResult.VsLiquefactionPotentialClass;
                    borehole.AnalysisResult.VsLiquefactionPotentialIndex = total;
                    borehole.AnalysisResult.VsLiquefactionPotentialClass = lpiClass;
                    HasChanges = HasChanges || old != total || !string.Equals(oldClass, lpiClass, StringComparison.Ordinal);
                }
                else
                {
                    var old = borehole.AnalysisResult.LiquefactionPotentialIndex;
                    var oldClass = borehole.AnalysisResult.LiquefactionPotentialClass;
                    borehole.AnalysisResult.LiquefactionPotentialIndex = total;
                    borehole.AnalysisResult.LiquefactionPotentialClass = lpiClass;
                    HasChanges = HasChanges || old != total || !string.Equals(oldClass, lpiClass, StringComparison.Ordinal);
                }
            }

            lblSourceSummary.Text = CurrentSourceIsVs ? $"Vs tabanlı LPI = {total:0.00} | {lpiClass}" : $"SPT tabanlı LPI = {total:0.00} | {lpiClass}";
            // Invalidating makes pnlGraph_Paint redraw from the newly filled _displayRows.
            pnlGraph.Invalidate();
        }

        private void pnlGraph_Paint(object? sender, PaintEventArgs e)
        {
            var g = e.Graphics;
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            g.Clear(Color.White);
            var outer = pnlGraph.ClientRectangle;
            // Below this size only the white background is painted.
            if (outer.Width < 160 || outer.Height < 180) return;

            var left = 58;
            var right = 34;
            var top = 52;
            var bottom = 53;
            // Fixed margins leave room for the title and the axis labels, and the plot keeps at
            // least 60×80 pixels.
            var plot = new Rectangle(left, top, Math.Max(60, outer.Width - left - right), Math.Max(80, outer.Height - top - bottom));
            using var axisPen = new Pen(Color.FromArgb(75, 85, 95), 1.2f);
            using var gridPen = new Pen(Color.FromArgb(225, 229, 233), 1f);
            using var linePen = new Pen(Color.FromArgb(37, 99, 160), 2.2f);
            using var redPen = new Pen(Color.FromArgb(185, 45, 35), 1.5f) { DashStyle = System.Drawing.Drawing2D.DashStyle.Dash };
            using var title = new Font("Segoe UI Semibold", 10.5f, FontStyle.Bold);
            using var font = new Font("Segoe UI", 8f);
            using var dot = new SolidBrush(Color.FromArgb(37, 99, 160));

            g.DrawString(OrtakDil.Metin((CurrentSourceIsVs ? "Vs" : "SPT") + " FS – Derinlik Profili"), title, Brushes.Black, 12, 12);
            g.DrawRectangle(axisPen, plot);
            // The horizontal axis spans FS 0–2 in steps of 0.5, with x = left + FS/2·width. So FS
            // 1.0 lands at the centre and FS 2.0 at the right edge.
            for (var i = 0; i <= 4; i++)
            {
                var value = (decimal)i * 0.5m;
                var x = plot.Left + (float)(value / 2m) * plot.Width;
                g.DrawLine(gridPen, x, plot.Top, x, plot.Bottom);
                g.DrawString(OrtakDil.Metin(value.ToString("0.0", CultureInfo.GetCultureInfo("tr-TR"))), font, Brushes.DimGray, x - 9, plot.Bottom + 5);
            }
            // Depth runs downward from 0 to 20 m in 5 m steps, with y = top + z/20·height.
            for (var i = 0; i <= 4; i++)
            {
                var value = (decimal)i * 5m;
                var y = plot.Top + (float)(value / 20m) * plot.Height;
                g.DrawLine(gridPen, plot.Left, y, plot.Right, y);
                g.DrawString(OrtakDil.Metin(value.ToString("0", CultureInfo.GetCultureInfo("tr-TR"))), font, Brushes.DimGray, 20, y - 7);
            }
            // Half the plot width corresponds to FS = 1, the dashed threshold line.
            var oneX = plot.Left + 0.5f * plot.Width;
            g.DrawLine(redPen, oneX, plot.Top, oneX, plot.Bottom);
            g.DrawString(OrtakDil.Metin("FS = 1,00"), font, Brushes.Firebrick, oneX + 4, plot.Top + 4);

            PointF? previous = null;
            // Only rows with an applicable FS are plotted, in depth order, and each point is
            // joined to the one before it.
            foreach (var row in _displayRows.Where(r => r.FsApplicable).OrderBy(r => r.Z))
            {
                // Points below 20 m are skipped, and the previous point is kept, so the line
                // continues from the last plotted depth.
                if (row.Z > 20m) continue;
                // FS is clamped to the axis range, so a value of 3.4 is drawn on the right edge.
                var fs = Math.Min(2m, Math.Max(0m, row.Fs));
                var x = plot.Left + (float)(fs / 2m) * plot.Width;
                var y = plot.Top + (float)(row.Z / 20m) * plot.Height;
                var current = new PointF(x, y);
                if (previous is PointF p) g.DrawLine(linePen, p, current);
                g.FillEllipse(dot, x - 3.5f, y - 3.5f, 7, 7);
                previous = current;
            }
            g.DrawString(OrtakDil.Metin("FS"), font, Brushes.Black, plot.Left + plot.Width / 2f - 8, plot.Bottom + 27);
            g.DrawString(OrtakDil.Metin("Derinlik (m)"), font, Brushes.Black, 4, plot.Top - 24);
        }

        protected override void Dispose(bool disposing)
        {
            // Disposing the container releases any components registered in it, along with the
            // base form's resources.
            if (disposing) components?.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout in code. Docking is resolved in reverse order of addition, so the
        /// fill-docked split container is added first and takes whatever space the top and bottom
        /// panels leave.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            pnlHeader = new Panel();
            lblTitle = new Label();
            lblBorehole = new Label();
            lblBoreholeValue = new Label();
            lblFormula = new Label();
            grpSummary = new GroupBox();
            lblLpiCaption = new Label();
            lblLpiValue = new Label();
            lblClassCaption = new Label();
            lblClassValue = new Label();
            btnCalculate = new Button();
            cmbSource = new ComboBox();
            lblSourceCaption = new Label();
            lblSourceSummary = new Label();
            splitMain = new SplitContainer();
            dgvLpi = new DataGridView();
            pnlGraph = new Panel();
            pnlBottom = new Panel();
            lblMethod = new Label();
            btnClose = new Button();

            SuspendLayout();
            ((ISupportInitialize)splitMain).BeginInit();
            splitMain.Panel1.SuspendLayout();
            splitMain.Panel2.SuspendLayout();
            splitMain.SuspendLayout();
            ((ISupportInitialize)dgvLpi).BeginInit();

            pnlHeader.Dock = DockStyle.Top;
            pnlHeader.Height = 92;
            pnlHeader.BackColor = Color.FromArgb(242, 246, 249);
            pnlHeader.Padding = new Padding(16);
            lblTitle.Location = new Point(18, 12); lblTitle.Size = new Size(520, 30); lblTitle.Font = new Font("Segoe UI Semibold", 14f, FontStyle.Bold); lblTitle.ForeColor = Color.FromArgb(31, 78, 121); lblTitle.Text = "LPI — Sıvılaşma Potansiyel İndeksi";
            lblBorehole.Location = new Point(20, 52); lblBorehole.Size = new Size(72, 24); lblBorehole.Text = "Sondaj:";
            lblBoreholeValue.Location = new Point(92, 52); lblBoreholeValue.Size = new Size(160, 24); lblBoreholeValue.Font = new Font("Segoe UI Semibold", 9.5f, FontStyle.Bold); lblBoreholeValue.Text = "—";
            lblFormula.Location = new Point(300, 50); lblFormula.Size = new Size(820, 27); lblFormula.Text = "LPI = ∫₀²⁰ F(z)·w(z) dz | F = max(0, 1−FS) | w(z) = 10−0,5z";
            pnlHeader.Controls.AddRange(new Control[] { lblTitle, lblBorehole, lblBoreholeValue, lblFormula });

            grpSummary.Dock = DockStyle.Top;
            grpSummary.Height = 142;
            grpSummary.Padding = new Padding(12);
            grpSummary.Text = "Sonuç";
            lblLpiCaption.Location = new Point(28, 39); lblLpiCaption.Size = new Size(55, 28); lblLpiCaption.Font = new Font("Segoe UI Semibold", 10f, FontStyle.Bold); lblLpiCaption.Text = "LPI";
            lblLpiValue.Location = new Point(88, 31); lblLpiValue.Size = new Size(170, 45); lblLpiValue.Font = new Font("Segoe UI Semibold", 22f, FontStyle.Bold); lblLpiValue.ForeColor = Color.FromArgb(31, 78, 121); lblLpiValue.Text = "0,00";
            lblClassCaption.Location = new Point(300, 39); lblClassCaption.Size = new Size(95, 28); lblClassCaption.Font = new Font("Segoe UI Semibold", 10f, FontStyle.Bold); lblClassCaption.Text = "Sınıf";
            lblClassValue.Location = new Point(390, 32); lblClassValue.Size = new Size(390, 42); lblClassValue.Font = new Font("Segoe UI Semibold", 15f, FontStyle.Bold); lblClassValue.Text = "—";
            lblSourceCaption.Location = new Point(28, 92); lblSourceCaption.Size = new Size(70, 24); lblSourceCaption.Text = "Kaynak";
            cmbSource.Location = new Point(88, 88); cmbSource.Size = new Size(190, 28); cmbSource.DropDownStyle = ComboBoxStyle.DropDownList; cmbSource.SelectedIndexChanged += cmbSource_SelectedIndexChanged;
            lblSourceSummary.Location = new Point(300, 91); lblSourceSummary.Size = new Size(500, 26); lblSourceSummary.ForeColor = Color.DimGray; lblSourceSummary.Text = "—";
            btnCalculate.Location = new Point(930, 30); btnCalculate.Anchor = AnchorStyles.Top | AnchorStyles.Right; btnCalculate.Size = new Size(190, 50); btnCalculate.Text = "LPI HESAPLA"; btnCalculate.BackColor = Color.FromArgb(39, 120, 181); btnCalculate.ForeColor = Color.White; btnCalculate.FlatStyle = FlatStyle.Flat; btnCalculate.Click += btnCalculate_Click;
            grpSummary.Controls.AddRange(new Control[] { lblLpiCaption, lblLpiValue, lblClassCaption, lblClassValue, lblSourceCaption, cmbSource, lblSourceSummary, btnCalculate });

            splitMain.Dock = DockStyle.Fill;
            splitMain.Size = new Size(1140, 489);
            splitMain.Panel1MinSize = 600;
            splitMain.Panel2MinSize = 300;
            splitMain.SplitterDistance = 780;
            splitMain.BackColor = Color.FromArgb(230, 234, 238);

            dgvLpi.Dock = DockStyle.Fill;
            dgvLpi.AllowUserToAddRows = false; dgvLpi.AllowUserToDeleteRows = false; dgvLpi.AllowUserToResizeRows = false; dgvLpi.ReadOnly = true; dgvLpi.RowHeadersVisible = false; dgvLpi.SelectionMode = DataGridViewSelectionMode.FullRowSelect; dgvLpi.MultiSelect = false; dgvLpi.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill; dgvLpi.BackgroundColor = Color.White; dgvLpi.BorderStyle = BorderStyle.Fixed3D; dgvLpi.ColumnHeadersDefaultCellStyle.Font = new Font("Segoe UI Semibold", 8f, FontStyle.Bold); dgvLpi.DefaultCellStyle.Font = new Font("Segoe UI", 8f);
            dgvLpi.Columns.Add("spt", "SPT"); dgvLpi.Columns.Add("interval", "Etki Aralığı (m)"); dgvLpi.Columns.Add("z", "z (m)"); dgvLpi.Columns.Add("soil", "Zemin"); dgvLpi.Columns.Add("fs", "FS"); dgvLpi.Columns.Add("f", "F(z)"); dgvLpi.Columns.Add("w", "w(z)"); dgvLpi.Columns.Add("lpi", "LPI Katkısı"); dgvLpi.Columns.Add("result", "Sonuç"); dgvLpi.Columns.Add("explanation", "Açıklama");
            dgvLpi.Columns[0].FillWeight = 55; dgvLpi.Columns[1].FillWeight = 80; dgvLpi.Columns[2].FillWeight = 50; dgvLpi.Columns[3].FillWeight = 55; dgvLpi.Columns[4].FillWeight = 50; dgvLpi.Columns[5].FillWeight = 50; dgvLpi.Columns[6].FillWeight = 50; dgvLpi.Columns[7].FillWeight = 65; dgvLpi.Columns[8].FillWeight = 100; dgvLpi.Columns[9].FillWeight = 65;
            dgvLpi.Columns[0].SortMode = DataGridViewColumnSortMode.NotSortable; dgvLpi.Columns[1].SortMode = DataGridViewColumnSortMode.NotSortable; dgvLpi.Columns[2].SortMode = DataGridViewColumnSortMode.NotSortable; dgvLpi.Columns[3].SortMode = DataGridViewColumnSortMode.NotSortable; dgvLpi.Columns[4].SortMode = DataGridViewColumnSortMode.NotSortable; dgvLpi.Columns[5].SortMode = DataGridViewColumnSortMode.NotSortable; dgvLpi.Columns[6].SortMode = DataGridViewColumnSortMode.NotSortable; dgvLpi.Columns[7].SortMode = DataGridViewColumnSortMode.NotSortable; dgvLpi.Columns[8].SortMode = DataGridViewColumnSortMode.NotSortable; dgvLpi.Columns[9].SortMode = DataGridViewColumnSortMode.NotSortable;
            splitMain.Panel1.Controls.Add(dgvLpi);
            pnlGraph.Dock = DockStyle.Fill;
            pnlGraph.BackColor = Color.White;
            pnlGraph.Paint += pnlGraph_Paint;
            splitMain.Panel2.Controls.Add(pnlGraph);

            pnlBottom.Dock = DockStyle.Bottom;
            pnlBottom.Height = 64;
            pnlBottom.BackColor = Color.FromArgb(242, 246, 249);
            lblMethod.Location = new Point(16, 12); lblMethod.Size = new Size(900, 42); lblMethod.Font = new Font("Segoe UI", 8.3f); lblMethod.Text = "Iwasaki LPI: 0–20 m aralığında SPT temsil aralıkları üzerinden hesaplanır. TBDY kapsamında sıvılaşma hesabı dışı bırakılan tabakalarda LPI katkısı 0 alınır.";
            btnClose.Location = new Point(990, 12); btnClose.Anchor = AnchorStyles.Top | AnchorStyles.Right; btnClose.Size = new Size(130, 38); btnClose.Text = "Kapat"; btnClose.DialogResult = DialogResult.OK;
            pnlBottom.Controls.AddRange(new Control[] { lblMethod, btnClose });

            AutoScaleDimensions = new SizeF(8F, 20F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(1140, 760);
            MinimumSize = new Size(1000, 680);
            StartPosition = FormStartPosition.CenterParent;
            Text = "LPI — Sıvılaşma Potansiyel İndeksi";
            Font = new Font("Segoe UI", 9F);
            Controls.Add(splitMain);
            Controls.Add(grpSummary);
            Controls.Add(pnlHeader);
            Controls.Add(pnlBottom);

            ((ISupportInitialize)dgvLpi).EndInit();
            splitMain.Panel1.ResumeLayout(false);
            splitMain.Panel2.ResumeLayout(false);
            ((ISupportInitialize)splitMain).EndInit();
            splitMain.ResumeLayout(false);
            ResumeLayout(false);
        }

        /// <summary>
        /// Rows cached by CalculateAndDisplay and read by the paint handler; they hold the clipped
        /// interval, not the raw segment bounds.
        /// </summary>
        private readonly List<LpiDisplayRow> _displayRows = new();
        /// <summary>
        /// One row per segment as displayed. Weight is shown only, while Contribution is the amount
        /// summed into the total.
        /// </summary>
        private sealed record LpiDisplayRow(string SptName, decimal Top, decimal Bottom, decimal Z, string Soil, decimal Fs, bool FsApplicable, decimal F, decimal Weight, decimal Contribution, string Result, string Explanation);

        private IContainer? components = null;
        private Panel pnlHeader = null!;
        private Label lblTitle = null!;
        private Label lblBorehole = null!;
        private Label lblBoreholeValue = null!;
        private Label lblFormula = null!;
        private GroupBox grpSummary = null!;
        private Label lblLpiCaption = null!;
        private Label lblLpiValue = null!;
        private Label lblClassCaption = null!;
        private Label lblClassValue = null!;
        private Button btnCalculate = null!;
        private ComboBox cmbSource = null!;
        private Label lblSourceCaption = null!;
        private Label lblSourceSummary = null!;
        private SplitContainer splitMain = null!;
        private DataGridView dgvLpi = null!;
        private Panel pnlGraph = null!;
        private Panel pnlBottom = null!;
        private Label lblMethod = null!;
        private Button btnClose = null!;
    }
}
