/*
 * Module view that hosts a section workspace and a plan workspace in one panel and switches
 * between them from a toolbar. KipSec shows one workspace and hides the other, sets the toggle
 * buttons' checked states and rewrites the identity label. The section workspace's warning event
 * feeds a toolbar label. The plan workspace's SectionRequested event asks the user to confirm,
 * then loads the chosen plan section into the section workspace and switches back to it.
 * DiliUygula refreshes the language-dependent texts and is public so it can be rerun.
 */
using Renvefen.Core;
using Renvefen.Core.Uygulama;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Renvefen.Ui;

public sealed class RenvefenModulControl : UserControl
{
    /// <summary>
    /// Both workspaces are created once and stay in the host panel for the control's lifetime;
    /// switching only changes which one is visible.
    /// </summary>
    private readonly SlopeWorkspaceControl kesit = new();
    private readonly PlanWorkspaceControl plan = new();

    private ToolStrip _tbs = null!;
    private ToolStripButton _btnKesit = null!;
    private ToolStripButton _btnRenvefen = null!;
    private ToolStripLabel _lblKesitNo = null!;
    private ToolStripLabel _lblUyari = null!;
    private Panel _pnlHost = null!;

    public SlopeWorkspaceControl Kesit => kesit;
    public PlanWorkspaceControl Plan => plan;

    public static string ModulBasligi => U.Pick(
        "2) Renvefen Analizi — Kesit + Plan (mevcut kesit motoruyla)",
        "2) Slope Analysis — Cross-Section + Plan (existing section engine)");

    public RenvefenModulControl()
    {
        InitializeComponent();
        _tbs.Renderer = new AracCubuguCizici();
        // These runtime names replace the designer ones. _btnKesit opens the plan view and _btnRenvefen
        // opens the section view.
        _btnKesit.Name = "btnPlan";
        _btnRenvefen.Name = "btnKesit";
        _lblKesitNo.Name = "lblKesitNo";
        _tbs.Name = "aracCubugu";
        _pnlHost.Name = "pnlIcerik";
        Dock = DockStyle.Fill;
        kesit.Dock = DockStyle.Fill;
        kesit.Name = "kesitAlani";
        // A null or empty warning clears the label. Otherwise the label gets a warning-sign
        // prefix, while the tooltip keeps the raw text so it stays readable if the label is cut
        // short.
        kesit.UstUyariDegisti += uyari =>
        {
            _lblUyari.Text = string.IsNullOrEmpty(uyari) ? "" : "⚠  " + uyari;
            _lblUyari.ToolTipText = uyari;
        };
        plan.Dock = DockStyle.Fill;
        plan.Name = "planAlani";
        plan.Visible = false;
        plan.SectionRequested += PlanKesitIste;
        _pnlHost.Controls.Add(kesit);
        _pnlHost.Controls.Add(plan);
        // DiliUygula reads plan.Visible, so it runs after the plan is hidden above and shows the
        // section identity text. KipSec(false) then sets the initial section mode.
        DiliUygula();
        KipSec(false);
    }

    /// <summary>
    /// The parameter shadows the plan field, hence this.plan. BringToFront also puts the shown
    /// workspace on top of the panel's z-order, not just visible.
    /// </summary>
    public void KipSec(bool plan)
    {
        this.plan.Visible = plan;
        kesit.Visible = !plan;
        _btnKesit.Checked = plan;
        _btnRenvefen.Checked = !plan;
        _lblKesitNo.Text = plan ? U.Pick("Plan kesit kimliği: PK + çizgideki kesit noktası", "Plan section identity: PK + station on the alignment")
                                 : U.Pick("Analiz kimliği: S1/S2/S3...", "Analysis identity: S1/S2/S3...");
        if (plan) this.plan.BringToFront();
        else kesit.BringToFront();
    }

    public void DiliUygula()
    {
        _btnKesit.ToolTipText = U.Pick("Plan + otomatik kesitler", "Plan + automatic sections");
        _btnRenvefen.Text = U.Pick("Kesit", "Section");
        _btnRenvefen.ToolTipText = U.Pick("Tek kesit çalışma alanı", "Single-section workspace");
        _lblKesitNo.Text = this.plan.Visible
            ? U.Pick("Plan kesit kimliği: PK + çizgideki kesit noktası", "Plan section identity: PK + station on the alignment")
            : U.Pick("Analiz kimliği: S1/S2/S3...", "Analysis identity: S1/S2/S3...");
    }

    /// <summary>
    /// The confirmation shows the section label, the result message and each note as a bullet; any
    /// answer other than Yes leaves both workspaces untouched. On Yes, the section workspace
    /// receives the segments and a source record. That record holds the plan project, the line and
    /// a new list copied from the ground points. The view then switches to section mode.
    /// </summary>
    private void PlanKesitIste(object? sender, (SectionLine Line, SectionModelResult Result) e)
    {
        if (MessageBox.Show((U.English
                ? "Send the automatic plan section " + e.Line.Label + " to the section engine?"
                : e.Line.Label + " Bu plan kesiti otomatik olarak kesit motoruna gönderilsin mi?")
              + Environment.NewLine + Environment.NewLine
              + e.Result.Message + Environment.NewLine + Environment.NewLine
              + string.Join(Environment.NewLine, e.Result.Notes.Select(x => "• " + x)) + Environment.NewLine + Environment.NewLine
              + U.Pick("Bu işlemden sonra kesit saha verileri ve yeniden inşa PDF'i bu plan kesit modelini kullanır.",
                       "After this action, the section field workflow and the restitution PDF will use this plan section model."),
            U.Pick("Plan kesiti gönder", "Send plan section"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
            return;
        kesit.LoadSectionFromPlan(e.Line.Label, e.Result.Segments, new PlanKesitKaynagi
        {
            Plan = plan.Project,
            Cizgi = e.Line,
            Arazi = new List<Pt>(e.Result.Ground)
        });
        KipSec(false);
    }

    private void _btnKesit_Click(object? sender, System.EventArgs e) => KipSec(true);

    private void _btnRenvefen_Click(object? sender, System.EventArgs e) => KipSec(false);

    private System.ComponentModel.IContainer? _components = null;

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
        if (disposing && (_components != null))
        {
            _components.Dispose();
        }
        base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    /// <summary>
    /// The host panel is added before the top-docked toolbar. WinForms docks later-added controls
    /// first, so the toolbar claims its strip and the Fill panel takes the remaining area.
    /// </summary>
    private void InitializeComponent()
    {
        _tbs = new System.Windows.Forms.ToolStrip();
        _btnKesit = new System.Windows.Forms.ToolStripButton();
        _btnRenvefen = new System.Windows.Forms.ToolStripButton();
        _lblKesitNo = new System.Windows.Forms.ToolStripLabel();
        _lblUyari = new System.Windows.Forms.ToolStripLabel();
        _pnlHost = new System.Windows.Forms.Panel();
        _tbs.SuspendLayout();
        SuspendLayout();
        // 
        // _tbs
        // 
        _tbs.Dock = System.Windows.Forms.DockStyle.Top;
        _tbs.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { _btnKesit, _btnRenvefen, _lblKesitNo, _lblUyari });
        _tbs.Location = new System.Drawing.Point(0, 0);
        _tbs.Name = "_tbs";
        _tbs.Size = new System.Drawing.Size(1440, 25);
        _tbs.TabIndex = 1;
        // 
        // _btnKesit
        // 
        _btnKesit.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
        _btnKesit.Name = "_btnKesit";
        _btnKesit.Text = "Pl&an";
        _btnKesit.Click += _btnKesit_Click;
        // 
        // _btnRenvefen
        // 
        _btnRenvefen.Checked = true;
        _btnRenvefen.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
        _btnRenvefen.Name = "_btnRenvefen";
        _btnRenvefen.Text = "Kesit";
        _btnRenvefen.Click += _btnRenvefen_Click;
        // 
        // _lblKesitNo
        // 
        _lblKesitNo.Name = "_lblKesitNo";
        // 
        // _lblUyari
        // 
        _lblUyari.ForeColor = System.Drawing.Color.FromArgb(176, 64, 0);
        _lblUyari.Name = "_lblUyari";
        _lblUyari.Overflow = ToolStripItemOverflow.Never;
        _lblUyari.Text = "";
        // 
        // _pnlHost
        // 
        _pnlHost.Dock = System.Windows.Forms.DockStyle.Fill;
        _pnlHost.Location = new System.Drawing.Point(0, 25);
        _pnlHost.Name = "_pnlHost";
        _pnlHost.Size = new System.Drawing.Size(1440, 855);
        _pnlHost.TabIndex = 0;
        // 
        // RenvefenModulControl
        // 
        Controls.Add(_pnlHost);
        Controls.Add(_tbs);
        Name = "RenvefenModulControl";
        Size = new System.Drawing.Size(1440, 880);
        _tbs.ResumeLayout(false);
        _tbs.PerformLayout();
        ResumeLayout(false);
        PerformLayout();
    }

    #endregion
}
