/*
 * Two WinForms controls. StrutSectionControl lists the struts of the project's active section in a
 * grid, with each row's Tag holding its StrutModel. Add, delete and undo change the section's
 * strut list, and cell edits are read back into the model. After an accepted change the handlers
 * rebuild the section's stages, refill the grid with Reload and call the owner's dirty callback.
 * Bind must run before any handler, since every handler reads the project through it.
 * SurchargeIllustrationControl paints a small sketch and caption for the surcharge type it is
 * given, and repaints whenever that type changes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using Iksa.Core.Domain;
using Iksa.Core.Services;
using Iksa.Core.Services.Destek;

namespace Iksa.Ui.DesignerPilot
{
    // Destek kat detaylarini duzenleyen denetim. Her satir bir desteği
    // (kazik/payanda) temsil eder.
    public sealed class StrutSectionControl : UserControl
    {
        private ProjectModel _project;
        private Action _markDirty;
        /// <summary>
        /// True only while Reload fills the grid; FireChanged skips the dirty callback while it is
        /// set, and the finally block in Reload always clears it.
        /// </summary>
        private bool _suspend;
        private IContainer components;
        private Button _btnAdd;
        private Button _btnDelete;
        private Button _btnUndo;
        private DataGridView _grid;
        private DataGridViewTextBoxColumn _colNumber;
        private DataGridViewTextBoxColumn _colDepth;
        private DataGridViewTextBoxColumn _colLength;
        private DataGridViewTextBoxColumn _colDiameter;
        private DataGridViewTextBoxColumn _colThickness;
        private DataGridViewTextBoxColumn _colSpacing;
        private DataGridViewTextBoxColumn _colElastic;
        private DataGridViewTextBoxColumn _colYield;
        private DataGridViewCheckBoxColumn _colCenter;
        private DataGridViewCheckBoxColumn _colBeam;
        private DataGridViewTextBoxColumn _colBeamH;
        private DataGridViewTextBoxColumn _colBeamW;
        private Panel _buttonPanel;
        private Panel _gridPanel;
        /// <summary>
        /// Deletion helper shared by the delete and undo buttons; after every Reload its
        /// GeriAlinabilir and GeriAlMetni set the undo button's state and text.
        /// </summary>
        private readonly DestekSilgisi _silgi = new();

        /// <summary>
        /// Leaves _project null, so Bind has to be called before the buttons or grid edits are
        /// used.
        /// </summary>
        public StrutSectionControl()
        {
            InitializeComponent();
            SetupGrid();
        }

        public StrutSectionControl(ProjectModel project, Action markDirty) : this()
        {
            Bind(project, markDirty);
        }

        /// <summary>
        /// Can be called again to switch projects; Temizle runs on the helper first, and Reload
        /// runs last so the grid and the undo button show the new section.
        /// </summary>
        public void Bind(ProjectModel project, Action markDirty)
        {
            _project = project;
            _markDirty = markDirty;
            _silgi.Temizle();
            Theme.CommitCheckAndComboImmediately(_grid);
            Reload();
        }

        private void BtnAdd_Click(object sender, EventArgs e)
        {
            var section = _project.ActiveSection;
            // Takes the highest existing number plus one, not the count plus one, so gaps left by
            // deletions never produce a duplicate: numbers 1, 2, 5 give 6, and an empty list gives
            // 1.
            var number = section.Struts.Count == 0 ? 1 : section.Struts.Max(s => s.Number) + 1;

            var nextDepth = SupportSpacingValidator.SuggestNextDepth(_project, section);
            section.Struts.Add(StrutModel.CreateDefault(number, nextDepth));

            // Stages are rebuilt before Reload so the refreshed grid and the stage list both
            // reflect the new strut.
            _project.ActiveSection.RebuildStages(_project.AnalysisOptions);
            Reload();
            FireChanged();
        }

        private void BtnDelete_Click(object sender, EventArgs e)
        {
            // CurrentRow is null when the grid is empty, which leaves current null and ends the
            // handler.
            var current = (_grid.CurrentRow as DataGridViewRow)?.Tag as StrutModel;
            if (current is null) return;

            // Onay her zaman sorulur.
            if (MessageBox.Show(this,
                    DestekSilgisi.OnayMetni(Tr.t("Mesaj.Destek.SilOnay"), current.Number, DestekSilgisi.Ozet(current)),
                    Tr.t("Mesaj.Title.Confirm"), MessageBoxButtons.YesNo, MessageBoxIcon.Warning,
                    MessageBoxDefaultButton.Button2) != DialogResult.Yes)
                return;
            // When PayandaSil returns false, the section is not rebuilt and nothing is marked
            // dirty.
            if (!_silgi.PayandaSil(_project.ActiveSection, current)) return;

            _project.ActiveSection.RebuildStages(_project.AnalysisOptions);
            Reload();
            FireChanged();
        }

        private void BtnUndo_Click(object sender, EventArgs e)
        {
            // A null result means nothing was restored; otherwise the same rebuild, reload and
            // dirty sequence as add and delete follows.
            var geri = _silgi.GeriAl(_project.ActiveSection);
            if (geri is null) return;
            _project.ActiveSection.RebuildStages(_project.AnalysisOptions);
            Reload();
            FireChanged();
        }

        // Geri al butonunun durumunu ve metnini silgiye göre günceller.
        private void GuncelleGeriAlDurumu()
        {
            _btnUndo.Enabled = _silgi.GeriAlinabilir;
            _btnUndo.Text = _silgi.GeriAlMetni;
        }

        /// <summary>
        /// Every edit reads the whole row back into the model, but only a change of depth is
        /// validated and causes a stage rebuild.
        /// </summary>
        private void Grid_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0) return;
            if (_grid.Rows[e.RowIndex].Tag is not StrutModel model) return;
            var previousDepth = model.Depth;
            var changed = ApplyRow(_grid.Rows[e.RowIndex], model);

            // On a rejected depth the old value is put back and Reload rewrites the grid from the
            // model, discarding the typed text; the early return skips the dirty callback.
            if (changed && !SupportSpacingValidator.IsDepthValid(_project, _project.ActiveSection, model.Depth, model, out var depthMessage))
            {
                MessageBox.Show(this, depthMessage, Tr.t("Mesaj.Title.Invalid"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                model.Depth = previousDepth;
                Reload();
                return;
            }

            if (changed)
                _project.ActiveSection.RebuildStages(_project.AnalysisOptions);
            // Runs even when depth did not change, because ApplyRow may still have updated other
            // fields of the model.
            FireChanged();
        }

        private void SetupGrid()
        {
            // Başlıklar iki satıra bölünür ve sütunlar ekrana sığdırılır.
            GridHeaderHelper.ApplyTwoLineHeaders(new[] { _grid });
            GridHeaderHelper.SutunlariEkranaSigdir(_grid, 40);
        }

        /// <summary>
        /// Each numeric cell is parsed with double.TryParse; an empty or unparseable cell keeps the
        /// model's current value, so typing "abc" into depth leaves depth as it was and returns
        /// false. Check cells whose value is not a bool fall back to true. The result is true only
        /// when depth moved by more than 1e-9. The column names used here must match the Name
        /// values set in InitializeComponent.
        /// </summary>
        private static bool ApplyRow(DataGridViewRow row, StrutModel model)
        {
            double read(string col, double fallback)
            {
                var ok = double.TryParse(row.Cells[col].Value?.ToString(), out var v);
                return ok ? v : fallback;
            }
            var oldDepth = model.Depth;
            model.Depth = read(AppDesignerControl.ColDepth, model.Depth);
            model.Length = read(AppDesignerControl.ColStrutLength, model.Length);
            model.Diameter = read(AppDesignerControl.ColDiameter, model.Diameter);
            model.Thickness = read(AppDesignerControl.ColThickness, model.Thickness);
            model.Spacing = read(AppDesignerControl.ColSpacing, model.Spacing);
            model.ElasticModulus = read(AppDesignerControl.ColElastic, model.ElasticModulus);
            model.YieldStrengthMpa = read(AppDesignerControl.ColYield, model.YieldStrengthMpa);
            model.CentralPlacement = (row.Cells[AppDesignerControl.ColCenter].Value as bool?) ?? true;
            model.HasWalerBeam = (row.Cells[AppDesignerControl.ColBeam].Value as bool?) ?? true;
            model.BeamHeight = read(AppDesignerControl.ColBeamH, model.BeamHeight);
            model.BeamWidth = read(AppDesignerControl.ColBeamW, model.BeamWidth);
            return Math.Abs(oldDepth - model.Depth) > 1e-9;
        }

        /// <summary>
        /// Does nothing while _suspend is set or when no callback was given.
        /// </summary>
        private void FireChanged()
        {
            if (_suspend) return;
            _markDirty?.Invoke();
        }

        /// <summary>
        /// Rows are rebuilt in the order of the section's Struts list, and each row is tagged with
        /// its model so the edit and delete handlers can find it.
        /// </summary>
        public void Reload()
        {
            _suspend = true;
            try
            {
                _grid.Rows.Clear();
                foreach (var strut in _project.ActiveSection.Struts)
                {
                    // The value order must follow the column order passed to AddRange in
                    // InitializeComponent, or values land under the wrong headers.
                    var index = _grid.Rows.Add(strut.Number, strut.Depth, strut.Length, strut.Diameter, strut.Thickness,
                        strut.Spacing, strut.ElasticModulus, strut.YieldStrengthMpa, strut.CentralPlacement,
                        strut.HasWalerBeam, strut.BeamHeight, strut.BeamWidth);
                    _grid.Rows[index].Tag = strut;
                }
            }
            finally
            {
                _suspend = false;
            }
            GuncelleGeriAlDurumu();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout: a fixed-height button panel docked at the top and the grid inside a
        /// scrolling panel that fills the rest. The fill panel is added to Controls before the top
        /// panel, so the top panel is docked first and the grid panel takes the remaining space.
        /// </summary>
        private void InitializeComponent()
        {
            _btnAdd = new Button();
            _btnDelete = new Button();
            _btnUndo = new Button();
            _grid = new DataGridView();
            _colNumber = new DataGridViewTextBoxColumn();
            _colDepth = new DataGridViewTextBoxColumn();
            _colLength = new DataGridViewTextBoxColumn();
            _colDiameter = new DataGridViewTextBoxColumn();
            _colThickness = new DataGridViewTextBoxColumn();
            _colSpacing = new DataGridViewTextBoxColumn();
            _colElastic = new DataGridViewTextBoxColumn();
            _colYield = new DataGridViewTextBoxColumn();
            _colCenter = new DataGridViewCheckBoxColumn();
            _colBeam = new DataGridViewCheckBoxColumn();
            _colBeamH = new DataGridViewTextBoxColumn();
            _colBeamW = new DataGridViewTextBoxColumn();
            _buttonPanel = new Panel();
            _gridPanel = new Panel();
            ((ISupportInitialize)_grid).BeginInit();
            SuspendLayout();

            _btnAdd.Text = Tr.t("Designer.Strut.Button.Add");
            _btnAdd.Location = new Point(12, 11);
            _btnAdd.Size = new Size(110, 26);

            _btnDelete.Text = Tr.t("Designer.Strut.Button.Delete");
            _btnDelete.Location = new Point(128, 11);
            _btnDelete.Size = new Size(130, 26);

            _btnUndo.Text = Tr.t("Designer.Strut.Button.Undo");
            _btnUndo.Location = new Point(264, 11);
            _btnUndo.Size = new Size(170, 26);
            _btnUndo.Enabled = false;

            _grid.Location = new Point(12, 6);
            _grid.Size = new Size(1180, 380);
            _grid.AllowUserToAddRows = false;
            _grid.AllowUserToDeleteRows = false;
            _grid.RowHeadersVisible = false;
            _grid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.None;
            _grid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;

            _buttonPanel.Dock = DockStyle.Top;
            _buttonPanel.Height = 44;
            _buttonPanel.AutoScroll = false;
            _btnAdd.Click += BtnAdd_Click;
            _buttonPanel.Controls.Add(_btnAdd);
            _btnDelete.Click += BtnDelete_Click;
            _buttonPanel.Controls.Add(_btnDelete);
            _btnUndo.Click += BtnUndo_Click;
            _buttonPanel.Controls.Add(_btnUndo);

            _gridPanel.Dock = DockStyle.Fill;
            _gridPanel.AutoScroll = true;

            _grid.CellValueChanged += Grid_CellValueChanged;
            _grid.Columns.AddRange(new DataGridViewColumn[]
            {
                _colNumber, _colDepth, _colLength, _colDiameter, _colThickness, _colSpacing,
                _colElastic, _colYield, _colCenter, _colBeam, _colBeamH, _colBeamW
            });

            _colNumber.HeaderText = Tr.t("Designer.Strut.Header.Number");
            _colNumber.Name = "colNumber";
            _colDepth.HeaderText = Tr.t("Designer.Strut.Header.Depth");
            _colDepth.Name = AppDesignerControl.ColDepth;
            _colLength.HeaderText = Tr.t("Designer.Strut.Header.Length");
            _colLength.Name = AppDesignerControl.ColStrutLength;
            _colDiameter.HeaderText = Tr.t("Designer.Strut.Header.Diameter");
            _colDiameter.Name = AppDesignerControl.ColDiameter;
            _colThickness.HeaderText = Tr.t("Designer.Strut.Header.Thickness");
            _colThickness.Name = AppDesignerControl.ColThickness;
            _colSpacing.HeaderText = Tr.t("Designer.Strut.Header.Spacing");
            _colSpacing.Name = AppDesignerControl.ColSpacing;
            _colElastic.HeaderText = Tr.t("Designer.Strut.Header.Elastic");
            _colElastic.Name = AppDesignerControl.ColElastic;
            _colYield.HeaderText = Tr.t("Designer.Strut.Header.Yield");
            _colYield.Name = AppDesignerControl.ColYield;
            _colCenter.HeaderText = Tr.t("Designer.Strut.Header.Center");
            _colCenter.Name = AppDesignerControl.ColCenter;
            _colBeam.HeaderText = Tr.t("Designer.Strut.Header.Beam");
            _colBeam.Name = AppDesignerControl.ColBeam;
            _colBeamH.HeaderText = Tr.t("Designer.Strut.Header.BeamHeight");
            _colBeamH.Name = AppDesignerControl.ColBeamH;
            _colBeamW.HeaderText = Tr.t("Designer.Strut.Header.BeamWidth");
            _colBeamW.Name = AppDesignerControl.ColBeamW;

            _gridPanel.Controls.Add(_grid);

            AutoScroll = false;
            Size = new Size(1210, 440);
            Controls.Add(_gridPanel);
            Controls.Add(_buttonPanel);
            Name = "StrutSectionControl";
            ((ISupportInitialize)_grid).EndInit();
            ResumeLayout(false);
        }
    }

    // Ek yukler sekmesinde secilen yuk tipini gosteren kucuk cizim.
    public sealed class SurchargeIllustrationControl : Control
    {
        private SurchargeType _type;

        public SurchargeType SurchargeKind
        {
            get => _type;
            // Setting the type invalidates the control, so the sketch is repainted for the new
            // type.
            set { _type = value; Invalidate(); }
        }

        public SurchargeIllustrationControl()
        {
            // Double buffering keeps repaints from flickering.
            DoubleBuffered = true;
            BackColor = Color.White;
        }

        /// <summary>
        /// Everything is placed relative to an area inset 6 pixels from each edge. The wall line
        /// sits 14 pixels inside it and the load shapes start 34 pixels inside: with area.Left at
        /// 6, the wall is at x 20 and shapes begin at x 40. A type outside the four cases draws no
        /// shape but still receives the default caption.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            var g = e.Graphics;
            g.SmoothingMode = SmoothingMode.AntiAlias;
            var area = new Rectangle(6, 6, Width - 12, Height - 12);

            using var groundPen = new Pen(Color.FromArgb(52, 58, 64), 3f);
            g.DrawLine(groundPen, area.Left + 14, area.Top, area.Left + 14, area.Bottom);

            using var simgeFont = new Font(Theme.FontPath, 6.5f);
            TextRenderer.DrawText(g, Dil.C(Tr.t("Designer.01.Reserved.Text.04F5")), simgeFont,
                new Point(area.Left, area.Bottom - 12), Color.Gray);

            using var fill = new HatchBrush(HatchStyle.BackwardDiagonal, Color.FromArgb(120, 41, 132, 207), Color.Transparent);
            using var pen = new Pen(Color.FromArgb(41, 132, 207), 2f);
            var x = area.Left + 34;
            switch (_type)
            {
                case SurchargeType.Stretch:
                    g.FillRectangle(fill, x, area.Top, area.Right - x, area.Height);
                    DrawHLine(g, pen, area.Right - 4, area.Top, area.Right - 4, area.Bottom);
                    DrawHLine(g, pen, x, area.Top, area.Right - 4, area.Top);
                    DrawHLine(g, pen, x, area.Bottom, area.Right - 4, area.Bottom);
                    break;
                case SurchargeType.Deflection:
                    // The Deflection band is 40 pixels wide and starts 20 pixels to the right of
                    // the shape origin, with solid side edges and dashed top and bottom edges.
                    var sx = x + 20;
                    var sw = 40;
                    g.FillRectangle(fill, sx, area.Top, sw, area.Height);
                    g.DrawLine(pen, sx, area.Top, sx, area.Bottom);
                    g.DrawLine(pen, sx + sw, area.Top, sx + sw, area.Bottom);
                    DrawHLine(g, pen, sx, area.Top, sx + sw, area.Top);
                    DrawHLine(g, pen, sx, area.Bottom, sx + sw, area.Bottom);
                    break;
                case SurchargeType.StripLoad:
                    var cx = x + 40;
                    using (var loadPen = new Pen(Color.FromArgb(190, 67, 67), 2.5f))
                    {
                        g.DrawLine(loadPen, cx, area.Top, cx, area.Bottom);
                        DrawArrowHead(g, cx, area.Top);
                        DrawArrowHead(g, cx, area.Bottom);
                    }
                    break;
                case SurchargeType.PointLoad:
                    var px = x + 40;
                    // The point load is a 10 pixel dot centred 40 pixels past the shape origin at
                    // mid height.
                    var py = area.Top + area.Height / 2;
                    using (var dotBrush = new SolidBrush(Color.FromArgb(190, 67, 67)))
                        g.FillEllipse(dotBrush, px - 5, py - 5, 10, 10);
                    break;
            }

            // The caption is drawn at a fixed spot near the bottom left, and the finally block
            // disposes the font even if drawing throws.
            var captionFont = new Font(Theme.FontPath, 7f);
            try
            {
                var caption = _type switch
                {
                    SurchargeType.Stretch => Tr.t("Community.MessageCenter.Word.7E"),
                    SurchargeType.Deflection => Tr.t("Community.MessageCenter.Word.9E"),
                    SurchargeType.StripLoad => Tr.t("Community.MessageCenter.Word.FA"),
                    SurchargeType.PointLoad => Tr.t("Community.MessageCenter.Word.57"),
                    _ => Tr.t("Community.SettingsPanel.ControlAuto_Label_Text.3B49"),
                };
                TextRenderer.DrawText(g, Dil.C(caption), captionFont,
                    new Point(6, Height - 16), Color.FromArgb(58, 65, 72),
                    TextFormatFlags.WordEllipsis);
            }
            finally { captionFont.Dispose(); }
        }

        private static void DrawHLine(Graphics g, Pen pen, float x1, float y1, float x2, float y2)
        {
            // Works on a clone so the dash style does not alter the caller's pen, which the
            // Deflection case also uses for solid lines. Despite its name it draws a dashed
            // segment in any direction; the Stretch case passes a vertical one.
            using var dash = (Pen)pen.Clone();
            dash.DashStyle = DashStyle.Dash;
            g.DrawLine(dash, x1, y1, x2, y2);
        }

        private static void DrawArrowHead(Graphics g, int x, int y)
        {
            using var headPen = new Pen(Color.FromArgb(190, 67, 67), 1.5f);
            // Points above y 20 get dir -1, so the head lines run from y-6 to y-2 and open upward.
            // With a top of 6, both strokes run from y 0 to y 4. Lower points get dir 1 and open
            // downward.
            var dir = y < 20 ? -1 : 1;
            g.DrawLine(headPen, x - 4, y + dir * 6, x, y + dir * 2);
            g.DrawLine(headPen, x + 4, y + dir * 6, x, y + dir * 2);
        }
    }
}
