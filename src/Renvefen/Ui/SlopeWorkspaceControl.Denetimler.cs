/*
 * Builds the slope workspace's whole user interface in code: it creates every child control, sets
 * its captions and tool tips from Lst and T entries, attaches handlers from the rest of this
 * partial class, and then nests the controls into docked containers. The finished layout has a
 * menu strip at the top, a wrapping row of group-boxed tool strips below it and a status strip at
 * the bottom. Between them, a vertical split holds an editing panel on the left and, on the right,
 * a horizontal split with the section view above a results area. Many toolbar buttons and menu
 * items attach the same handler, so both entry points run one piece of code. Layout is suspended,
 * and ISupportInitialize is begun, before any property is set, and both are resumed at the end so
 * docking and splitter sizes are worked out once.
 */
using Renvefen.Core.Uygulama;
using Renvefen.Core;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using static Renvefen.Core.Uygulama.U;

namespace Renvefen.Ui;

public sealed partial class SlopeWorkspaceControl : UserControl{
    /// <summary>
    /// Every field-held control is created with new before any of them is configured, because later
    /// steps add controls to each other's collections and a container must exist before anything is
    /// placed in it. Running this method a second time would build a second full set of controls
    /// and add it to Controls again.
    /// </summary>
    private void DenetimleriKur(){
        bsg = new FlowLayoutPanel();
        bsh = new GroupBox();
        bsi = new GroupBox();
        bsj = new GroupBox();
        bsk = new GroupBox();
        bsl = new GroupBox();
        bsm = new GroupBox();
        bsn = new ToolStrip();
        bso = new ToolStrip();
        bsp = new ToolStrip();
        bsq = new ToolStrip();
        bsr = new ToolStrip();
        bss = new ToolStrip();
        bst = new ToolStripLabel();
        bsu = new ToolStripComboBox();
        bsv = new ToolStripSeparator();
        bsw = new FlowLayoutPanel();
        bsx = new ToolStripButton();
        bsy = new ToolStripButton();
        bsz = new ToolStripButton();
        bta = new ToolStripButton();
        btb = new ToolStripButton();
        btc = new ToolStripButton();
        btd = new ToolStripButton();
        bte = new ToolStripButton();
        btf = new ToolStripSeparator();
        btg = new ToolStripButton();
        bth = new ToolStripButton();
        bti = new ToolStripButton();
        btj = new ToolStripButton();
        btk = new ToolStripButton();
        btl = new ToolStripButton();
        btm = new ToolStripButton();
        btn = new ToolStripButton();
        bto = new ToolStripLabel();
        btp = new ToolStripButton();
        btq = new ToolStripLabel();
        btr = new ToolStripComboBox();
        bts = new ToolStripComboBox();
        btt = new ToolStripButton();
        btu = new ToolStripButton();
        btv = new ToolStripLabel();
        btw = new ToolStripTextBox();
        btx = new ToolStripButton();
        bty = new ToolStripButton();
        btz = new ToolStripButton();
        bua = new ToolStripButton();
        bub = new ToolStripButton();
        buc = new ToolStripButton();
        bud = new ToolStripButton();
        bue = new ToolStripButton();
        buf = new ToolStripButton();
        bug = new ToolStripButton();
        buh = new ToolStripMenuItem();
        bui = new ToolStripMenuItem();
        buj = new Panel();
        buk = new Label();
        bul = new Label();
        bum = new TextBox();
        bun = new Label();
        buo = new TextBox();
        bup = new Button();
        buq = new Panel();
        bur = new Label();
        bus = new ListBox();
        but = new Panel();
        buu = new Button();
        buv = new Button();
        buw = new MenuStrip();
        bux = new ToolStripMenuItem();
        buy = new ToolStripMenuItem();
        buz = new ToolStripMenuItem();
        bva = new ToolStripMenuItem();
        bvb = new ToolStripMenuItem();
        bvc = new ToolStripMenuItem();
        bvd = new ToolStripMenuItem();
        bve = new ToolStripMenuItem();
        bvf = new ToolStripMenuItem();
        bvg = new ToolStripMenuItem();
        bvh = new ToolStripMenuItem();
        bvi = new ToolStripMenuItem();
        bvj = new ToolStripMenuItem();
        bvk = new ToolStripMenuItem();
        bvl = new ToolStripMenuItem();
        bvm = new ToolStripMenuItem();
        bvn = new ToolStripMenuItem();
        bvo = new ToolStripMenuItem();
        bvp = new ToolStripMenuItem();
        bvq = new ToolStripMenuItem();
        bvr = new ToolStripMenuItem();
        bvs = new ToolStripMenuItem();
        bvt = new ToolStripMenuItem();
        // The two split containers created here, together with the grids bwi and bxh below, are
        // the four objects passed to ISupportInitialize.BeginInit. Those calls must come after the
        // objects exist and before their splitter or column settings.
        bvu = new SplitContainer();
        bvv = new SplitContainer();
        bvw = new SectionView();
        bvx = new Panel();
        bvy = new Panel();
        bvz = new Panel();
        bwa = new Label();
        bwb = new ListBox();
        bwc = new Button();
        bwd = new Button();
        bwe = new Button();
        bwf = new Button();
        bwg = new Button();
        bwh = new Label();
        // These column objects do nothing on their own. They only become part of bwi or bxh
        // through the Columns.AddRange calls further down.
        bwi = new DataGridView();
        bwj = new DataGridViewTextBoxColumn();
        bwk = new DataGridViewTextBoxColumn();
        bwl = new DataGridViewTextBoxColumn();
        bwm = new DataGridViewTextBoxColumn();
        bwn = new Label();
        bwo = new CheckBox();
        bwp = new Label();
        bwq = new TextBox();
        bwr = new Label();
        bws = new TextBox();
        bwt = new Label();
        bwu = new TextBox();
        bwv = new Label();
        bww = new TextBox();
        bwx = new Label();
        bwy = new TextBox();
        bwz = new Label();
        bxa = new TextBox();
        bxb = new CheckBox();
        bxc = new Panel();
        bxd = new Label();
        bxe = new Label();
        bxf = new Label();
        bxg = new Label();
        bxh = new DataGridView();
        bxi = new DataGridViewTextBoxColumn();
        bxj = new DataGridViewTextBoxColumn();
        bxk = new DataGridViewTextBoxColumn();
        bxl = new DataGridViewTextBoxColumn();
        bxm = new DataGridViewTextBoxColumn();
        bxn = new DataGridViewTextBoxColumn();
        bxo = new DataGridViewTextBoxColumn();
        bxp = new DataGridViewTextBoxColumn();
        bxq = new DataGridViewTextBoxColumn();
        bxr = new DataGridViewTextBoxColumn();
        bxs = new DataGridViewTextBoxColumn();
        bxt = new DataGridViewTextBoxColumn();
        bxu = new DataGridViewTextBoxColumn();
        bxv = new DataGridViewTextBoxColumn();
        bxw = new DataGridViewTextBoxColumn();
        bxx = new DataGridViewTextBoxColumn();
        bxy = new DataGridViewTextBoxColumn();
        bxz = new DataGridViewTextBoxColumn();
        bya = new Panel();
        byb = new Label();
        byc = new ListBox();
        byd = new Panel();
        bye = new Button();
        byf = new Button();
        byg = new Button();
        byh = new Button();
        byi = new StatusStrip();
        byj = new ToolStripStatusLabel();
        byk = new ToolStripStatusLabel();
        byl = new ToolStripStatusLabel();

        ((ISupportInitialize)bvu).BeginInit();
        ((ISupportInitialize)bvv).BeginInit();
        ((ISupportInitialize)bwi).BeginInit();
        ((ISupportInitialize)bxh).BeginInit();
        // Layout is suspended on every container that receives children, and on the control
        // itself, so the many Add calls and size changes below do not each start a layout pass.
        // The matching ResumeLayout(false) and PerformLayout pairs at the end then run layout
        // once.
        bsg.SuspendLayout();
        bsh.SuspendLayout();
        bsi.SuspendLayout();
        bsj.SuspendLayout();
        bsk.SuspendLayout();
        bsl.SuspendLayout();
        bsm.SuspendLayout();
        bsn.SuspendLayout();
        bso.SuspendLayout();
        bsp.SuspendLayout();
        bsq.SuspendLayout();
        bsr.SuspendLayout();
        bss.SuspendLayout();
        bxc.SuspendLayout();
        bsw.SuspendLayout();
        SuspendLayout();

        // The File menu item buz also attaches DxfIceAktar_Click, so this button and that menu
        // item run the same handler.
        bsy.Name = Lst.btnImportDxf;
        bsy.Text = T.ImportDxf.S;
        // The string returned by Pick is stored once as plain text, so these captions and tips
        // change later only if code assigns them again.
        bsy.ToolTipText = Pick(Lst.btnImportDxfTip, Lst.btnImportDxfTipEn);
        bsy.DisplayStyle = ToolStripItemDisplayStyle.Text;
        bsy.Click += DxfIceAktar_Click;

        // All six mode buttons (bsz, bta, btb, btc, btd and bte) send Click to ModButonu_Click,
        // which has to tell them apart through its sender argument. bsz starts Checked while
        // CheckOnClick is false, so no mode button's check mark flips on a click by itself.
        bsz.Name = Lst.btnSelect;
        bsz.Text = T.ModeSelect.S;
        bsz.ToolTipText = Pick(Lst.btnSelectTip, Lst.btnSelectTipEn);
        bsz.DisplayStyle = ToolStripItemDisplayStyle.Text;
        bsz.CheckOnClick = false;
        bsz.Checked = true;
        bsz.Click += ModButonu_Click;

        bta.Name = Lst.btnPaint;
        bta.Text = T.ModePaint.S;
        bta.ToolTipText = Pick(Lst.btnPaintTip, Lst.btnPaintTipEn);
        bta.DisplayStyle = ToolStripItemDisplayStyle.Text;
        bta.Click += ModButonu_Click;

        btb.Name = Lst.btnDraw;
        btb.Text = T.ModeDraw.S;
        btb.ToolTipText = Pick(Lst.btnDrawTip, Lst.btnDrawTipEn);
        btb.DisplayStyle = ToolStripItemDisplayStyle.Text;
        btb.Click += ModButonu_Click;

        btc.Name = Lst.btnWater;
        btc.Text = T.ModeWater.S;
        btc.ToolTipText = Pick(Lst.btnWaterTip, Lst.btnWaterTipEn);
        btc.DisplayStyle = ToolStripItemDisplayStyle.Text;
        btc.Click += ModButonu_Click;

        bte.Name = Lst.btnExtend;
        bte.Text = T.ModeExtend.S;
        // The tip is two Pick results joined with no separator added here, so any space or line
        // break between the steps has to be inside the Lst entries.
        bte.ToolTipText = Pick(Lst.btnExtendTipStep1Tr, Lst.btnExtendTipStep1En)
            + Pick(Lst.btnExtendTipStep2Tr, Lst.btnExtendTipStep2En);
        bte.CheckOnClick = false;
        bte.DisplayStyle = ToolStripItemDisplayStyle.Text;
        bte.Click += ModButonu_Click;

        btd.Name = Lst.btnIgnore;
        btd.Text = T.ModeIgnore.S;
        btd.ToolTipText = Pick(Lst.btnIgnoreTipTr, Lst.btnIgnoreTipEn);
        btd.DisplayStyle = ToolStripItemDisplayStyle.Text;
        btd.Click += ModButonu_Click;

        // btg and bth, and the Data menu items bvd and bve, attach the same OnUndo and OnRedo
        // handlers, so the toolbar and the menu run one code path.
        btg.Name = Lst.btnUndo;
        btg.Text = T.Undo.S;
        btg.DisplayStyle = ToolStripItemDisplayStyle.Text;
        btg.Click += OnUndo;

        bth.Name = Lst.btnRedo;
        bth.Text = T.Redo.S;
        bth.DisplayStyle = ToolStripItemDisplayStyle.Text;
        bth.Click += OnRedo;

        // bti and the View menu item bvg both attach SigdirButonu_Click.
        bti.Name = Lst.btnFit;
        bti.Text = T.Fit.S;
        bti.DisplayStyle = ToolStripItemDisplayStyle.Text;
        bti.Click += SigdirButonu_Click;

        // btj, btk and btl use CheckOnClick with Checked set to true. They start switched on and
        // flip their own state on each click, so their handlers can read the new value from the
        // sender.
        btj.Name = Lst.tbtnGrid;
        btj.Text = T.Grid.S;
        btj.DisplayStyle = ToolStripItemDisplayStyle.Text;
        btj.CheckOnClick = true;
        btj.Checked = true;
        btj.Click += OnGridToggled;

        btk.Name = Lst.btnSnap;
        btk.Text = T.Snap.S;
        btk.ToolTipText = Pick(Lst.btnSnapTipTr, Lst.btnSnapTipEn);
        btk.DisplayStyle = ToolStripItemDisplayStyle.Text;
        btk.CheckOnClick = true;
        btk.Checked = true;
        btk.Click += OnSnapToggled;

        btl.Name = Lst.btnClosePolygon;
        btl.Text = T.ClosePolygon.S;
        btl.ToolTipText = Pick(Lst.btnClosePolygonTipTr, Lst.btnClosePolygonTipEn);
        btl.DisplayStyle = ToolStripItemDisplayStyle.Text;
        btl.CheckOnClick = true;
        btl.Checked = true;
        btl.Click += OnCloseDraftToggled;

        // btn is configured, wired and added to bsr, but it starts hidden. Visible set to false
        // keeps it out of the strip's layout until code shows it.
        btn.Name = Lst.btnSettings;
        btn.Text = T.Settings.S;
        btn.ToolTipText = Pick(Lst.btnSettingsTipTr, Lst.btnSettingsTipEn);
        btn.DisplayStyle = ToolStripItemDisplayStyle.Text;
        btn.Visible = false;
        btn.Click += AyarlarButonu_Click;

        // btm and the Analysis menu item bvk both attach AccSim_Click.
        btm.Name = Lst.btnAnalyze;
        btm.Text = T.Analyze.S;
        btm.DisplayStyle = ToolStripItemDisplayStyle.Text;
        btm.Click += AccSim_Click;

        // Checked is never set on btp, so it starts unchecked and then flips on each click.
        btp.Name = Lst.btnRunAll;
        btp.Text = T.AllSurfaces.S;
        btp.ToolTipText = Pick(Lst.btnRunAllTipTr, Lst.btnRunAllTipEn);
        btp.DisplayStyle = ToolStripItemDisplayStyle.Text;
        btp.CheckOnClick = true;
        btp.Click += OnTrialSurfacesToggled;

        btq.Name = Lst.lblGridCaption;
        btq.Text = T.GridCaption.S;

        // btr receives seven entries but no SelectedIndex, so it starts with nothing selected
        // (index −1) and OnGridStepChanged is not raised while the control is built. A handler
        // that works by index sees positions 0 to 6 in the order they are added. DropDownList
        // allows no typed text, so only these entries can be chosen.
        btr.Name = Lst.cbGrid;
        btr.Width = 62;
        btr.DropDownStyle = ComboBoxStyle.DropDownList;
        btr.Items.AddRange(new object[] { Lst.cbGridOffTipTr, Lst.cbGridOffTipEn, Lst.cbGrid1, Lst.cbGrid2, Lst.cbGrid5, Lst.cbGrid10, Lst.cbGrid20 });
        btr.SelectedIndexChanged += OnGridStepChanged;

        // bts receives no items here and starts disabled, so the user cannot raise
        // GeneratorFilter_SelectedIndexChanged until code fills and enables it.
        bts.Name = Lst.cbMethod;
        bts.Width = 126;
        bts.DropDownStyle = ComboBoxStyle.DropDownList;
        bts.Enabled = false;
        bts.SelectedIndexChanged += GeneratorFilter_SelectedIndexChanged;

        btt.Name = Lst.tbtnSafetyMap;
        btt.Text = T.SafetyMap.S;
        btt.ToolTipText = Pick(Lst.tbtnSafetyMapTipTr, Lst.tbtnSafetyMapTipEn);
        btt.DisplayStyle = ToolStripItemDisplayStyle.Text;
        btt.CheckOnClick = true;
        btt.Click += OnSafetyMapToggled;

        // btx starts unchecked and flips its own Checked state on each click.
        btx.Name = Lst.btnThreshold;
        btx.Text = T.Threshold.S;
        btx.ToolTipText = Pick(Lst.btnThresholdTipTr, Lst.btnThresholdTipEn);
        btx.DisplayStyle = ToolStripItemDisplayStyle.Text;
        btx.CheckOnClick = true;
        btx.Click += Setting_FilterToggled;

        // buh goes on no toolbar. It appears only in the Data menu bvb that is built further down.
        buh.Name = Lst.miRemapMaterials;
        buh.Text = Pick(Lst.miRemapMaterialsTr, Lst.miRemapMaterialsEn);
        buh.Click += YinelenenCizgileriSil_Click;

        // buf is configured in two parts: name, text, tip and CheckOnClick here, and DisplayStyle
        // and its Click handler after bug. Both parts act on the same object, so the result does
        // not depend on where the second part sits.
        buf.Name = Lst.btnAddSurcharge;
        buf.Text = T.AddSurcharge.S;
        buf.ToolTipText = Pick(Lst.btnAddSurchargeTipTr, Lst.btnAddSurchargeTipEn);
        buf.CheckOnClick = false;

        bug.Name = Lst.btnSurchargeList;
        bug.Text = T.SurchargeList.S;
        bug.ToolTipText = Pick(Lst.btnSurchargeListTipTr, Lst.btnSurchargeListTipEn);
        bug.DisplayStyle = ToolStripItemDisplayStyle.Text;
        bug.Click += CizgiYukleri_Click;

        buf.DisplayStyle = ToolStripItemDisplayStyle.Text;
        buf.Click += YukModu_Click;

        // bub, buc, bud and bue take their Text straight from Lst entries rather than through
        // Pick. buc, bud and bue take their ToolTipText the same way.
        bub.Name = Lst.btnVoid;
        bub.Text = Lst.btnVoidTr;
        bub.ToolTipText = Pick(Lst.btnVoidTipTr, Lst.btnVoidTipEn);
        bub.DisplayStyle = ToolStripItemDisplayStyle.Text;
        bub.Click += PlaxisAktar_Click;

        buc.Name = Lst.btnProfile;
        buc.Text = Lst.btnProfileTr;
        buc.ToolTipText = Lst.btnProfileTipTr;
        buc.DisplayStyle = ToolStripItemDisplayStyle.Text;
        buc.Click += Duyarlilik_Click;

        bud.Name = Lst.btnReport;
        bud.Text = Lst.btnReportTr;
        bud.ToolTipText = Lst.btnReportTipTr;
        bud.DisplayStyle = ToolStripItemDisplayStyle.Text;
        bud.Click += ZeminCivisi_Click;

        bue.Name = Lst.btnCritical;
        bue.Text = Lst.btnCriticalTr;
        bue.ToolTipText = Lst.btnCriticalTipTr;
        bue.DisplayStyle = ToolStripItemDisplayStyle.Text;
        bue.Click += Kaplama_Click;

        bsx.Name = Lst.btnPdf;
        bsx.Text = Pick(Lst.btnPdfTr, Lst.btnPdfEn);
        bsx.DisplayStyle = ToolStripItemDisplayStyle.Text;
        bsx.Click += GeriAnaliz_Click;

        // bua gets its own bold 9-point Font built from Lst.FontTimesNewRoman. byb and bye each
        // create a separate Font of the same kind, so the three controls share no instance. bua
        // starts hidden, and Rapor_Click is also reached from the report menu item bvm.
        bua.Name = Lst.btnExportBundle;
        bua.Text = T.ReportButton.S;
        bua.Font = new Font(Lst.FontTimesNewRoman, 9f, FontStyle.Bold);
        bua.ToolTipText = Pick(Lst.btnExportBundleTipTr, Lst.btnExportBundleTipEn);
        bua.DisplayStyle = ToolStripItemDisplayStyle.Text;
        bua.Visible = false;
        bua.Click += Rapor_Click;

        btz.Name = Lst.btnWizard;
        btz.Text = T.Wizard.S;
        btz.ToolTipText = Pick(Lst.btnWizardTipTr, Lst.btnWizardTipEn);
        btz.DisplayStyle = ToolStripItemDisplayStyle.Text;
        btz.Click += Sihirbaz_Click;

        bty.Name = Lst.btnSurfaceList;
        bty.Text = T.SurfaceListButton.S;
        bty.ToolTipText = Pick(Lst.btnSurfaceListTipTr, Lst.btnSurfaceListTipEn);
        bty.DisplayStyle = ToolStripItemDisplayStyle.Text;
        bty.Click += YuzeyListesi_Click;

        btv.Name = Lst.btnProgressCap;
        btv.Text = Lst.btnProgressCapTr;

        // btnFactorFilter_Click runs on every TextChanged of btw. That includes each keystroke and
        // any text assigned from code, so the handler can see partial input such as an empty box.
        // At 32 pixels wide the box shows only a few characters.
        btw.Name = Lst.numProgress;
        btw.Width = 32;
        btw.TextBoxTextAlign = HorizontalAlignment.Center;
        btw.TextChanged += btnFactorFilter_Click;

        btu.Name = Lst.btnCompare;
        btu.Text = T.CompareMethods.S;
        btu.ToolTipText = Pick(Lst.btnCompareTipTr, Lst.btnCompareTipEn);
        btu.DisplayStyle = ToolStripItemDisplayStyle.Text;
        btu.Click += OnCompareMethods;

        bto.Name = Lst.lblStatus;
        bto.Text = Lst.readyTr;

        // bst, bsu and the separator bsv are added to bss but start hidden, so bss first shows
        // none of them.
        bst.Name = Lst.lblSectionUnit;
        bst.Text = Lst.lblSectionUnitTr;
        bst.Visible = false;

        bsu.Name = Lst.cbSectionUnit;
        bsu.DropDownStyle = ComboBoxStyle.DropDownList;
        bsu.Width = 112;
        // bsu receives five unit entries and no initial selection, so
        // GosterilenDurum_SelectedIndexChanged does not fire until a selection is made by the user
        // or by code.
        bsu.Items.AddRange(new object[] { Lst.sectionUnitMeter, Lst.sectionUnitCm, Lst.sectionUnitMm, Lst.sectionUnitFt, Lst.sectionUnitIn });
        bsu.ToolTipText = Lst.sectionUnitTip;
        bsu.Visible = false;
        bsu.SelectedIndexChanged += GosterilenDurum_SelectedIndexChanged;

        bsv.Name = Lst.sepSectionUnit;
        bsv.Visible = false;

        // bsg docks at the top with AutoSize and WrapContents, so its height grows to hold as many
        // rows of group boxes as the width needs. Five group boxes go in it; bsm is placed in the
        // result header bxc instead.
        bsg.AutoSize = true;
        bsg.AutoSizeMode = AutoSizeMode.GrowAndShrink;
        bsg.Dock = DockStyle.Top;
        bsg.FlowDirection = FlowDirection.LeftToRight;
        bsg.Controls.Add(bsh);
        bsg.Controls.Add(bsi);
        bsg.Controls.Add(bsj);
        bsg.Controls.Add(bsk);
        bsg.Controls.Add(bsl);
        bsg.Name = Lst.toolbarPanel;
        bsg.Padding = new Padding(1, 0, 1, 0);
        bsg.TabIndex = 1;
        bsg.WrapContents = true;

        // Each group box auto-sizes around one ToolStrip that has Dock set to None. The strip sits
        // at (2,16), below the box caption, and the box grows or shrinks with the strip's width.
        bsh.AutoSize = true;
        bsh.AutoSizeMode = AutoSizeMode.GrowAndShrink;
        bsh.Controls.Add(bsn);
        bsh.Margin = new Padding(2, 1, 2, 1);
        bsh.Name = Lst.grpView;
        bsh.Padding = new Padding(2, 0, 2, 2);
        bsh.TabIndex = 0;
        bsh.Text = Pick(Lst.roProp128, Lst.roProp129);

        bsi.AutoSize = true;
        bsi.AutoSizeMode = AutoSizeMode.GrowAndShrink;
        bsi.Controls.Add(bso);
        bsi.Margin = new Padding(2, 1, 2, 1);
        bsi.Name = Lst.grpModel;
        bsi.Padding = new Padding(2, 0, 2, 2);
        bsi.TabIndex = 1;
        bsi.Text = Pick(Lst.roProp130, Lst.roProp131);

        bsj.AutoSize = true;
        bsj.AutoSizeMode = AutoSizeMode.GrowAndShrink;
        bsj.Controls.Add(bsp);
        bsj.Margin = new Padding(2, 1, 2, 1);
        bsj.Name = Lst.grpDraw;
        bsj.Padding = new Padding(2, 0, 2, 2);
        bsj.TabIndex = 2;
        bsj.Text = Pick(Lst.roProp132, Lst.roProp133);

        bsk.AutoSize = true;
        bsk.AutoSizeMode = AutoSizeMode.GrowAndShrink;
        bsk.Controls.Add(bsq);
        bsk.Margin = new Padding(2, 1, 2, 1);
        bsk.Name = Lst.grpSurcharge;
        bsk.Padding = new Padding(2, 0, 2, 2);
        bsk.TabIndex = 3;
        bsk.Text = Pick(Lst.roProp134, Lst.roProp135);

        bsl.AutoSize = true;
        bsl.AutoSizeMode = AutoSizeMode.GrowAndShrink;
        bsl.Controls.Add(bsr);
        bsl.Margin = new Padding(2, 1, 2, 1);
        bsl.Name = Lst.grpAnalysis;
        bsl.Padding = new Padding(2, 0, 2, 2);
        bsl.TabIndex = 4;
        bsl.Text = Pick(Lst.roProp136, Lst.roProp137);

        bsm.AutoSize = true;
        bsm.AutoSizeMode = AutoSizeMode.GrowAndShrink;
        bsm.Controls.Add(bss);
        bsm.Margin = new Padding(2, 1, 2, 1);
        // bsm is the only group box given an explicit Location, because it sits in the plain panel
        // bxc, which has no flow layout to place it.
        bsm.Location = new Point(3, 0);
        bsm.Name = Lst.efYh;
        bsm.Padding = new Padding(2, 0, 2, 2);
        bsm.TabIndex = 5;
        bsm.Text = Pick(Lst.roProp138, Lst.roProp139);

        // A ToolStrip docks to the top by default. Dock None lets each strip keep the Location set
        // here and its natural size inside its group box, and GripStyle Hidden removes the drag
        // handle.
        bsn.Dock = DockStyle.None;
        bsn.GripStyle = ToolStripGripStyle.Hidden;
        // The order of this array, not the order in which items are configured, decides the order
        // shown. For example, btd appears before bte in bsp although bte is set up first.
        bsn.Items.AddRange(new ToolStripItem[] { bti, btj, btq, btr, btk });
        bsn.Location = new Point(2, 16);
        bsn.Name = Lst.tsView;
        bsn.TabIndex = 0;

        bso.Dock = DockStyle.None;
        bso.GripStyle = ToolStripGripStyle.Hidden;
        bso.Items.AddRange(new ToolStripItem[] { btz, bsy, bub });
        bso.Location = new Point(2, 16);
        bso.Name = Lst.tsModel;
        bso.TabIndex = 0;

        bsp.Dock = DockStyle.None;
        bsp.GripStyle = ToolStripGripStyle.Hidden;
        // btf separates the six mode buttons from the undo and redo buttons and btl.
        bsp.Items.AddRange(new ToolStripItem[] { bsz, bta, btb, btc, btd, bte, btf, btg, bth, btl });
        bsp.Location = new Point(2, 16);
        bsp.Name = Lst.tsEdit;
        bsp.TabIndex = 0;

        bsq.Dock = DockStyle.None;
        bsq.GripStyle = ToolStripGripStyle.Hidden;
        bsq.Items.AddRange(new ToolStripItem[] { buf, bug, bue });
        bsq.Location = new Point(2, 16);
        bsq.Name = Lst.tsSurcharge;
        bsq.TabIndex = 0;

        bsr.Dock = DockStyle.None;
        bsr.GripStyle = ToolStripGripStyle.Hidden;
        bsr.Items.AddRange(new ToolStripItem[] { btn, btm, buc, bud, bsx, bua });
        bsr.Location = new Point(2, 16);
        bsr.Name = Lst.tsAnalysis;
        bsr.TabIndex = 0;

        bss.Dock = DockStyle.None;
        bss.GripStyle = ToolStripGripStyle.Hidden;
        // bss holds twelve items; three of them (bst, bsu and bsv) are hidden at start and one
        // (bts) is disabled.
        bss.Items.AddRange(new ToolStripItem[] { bst, bsu, bsv, btp, bts, btx, btv, btw, btt, btu, bty, bto });
        bss.Location = new Point(2, 16);
        bss.Name = Lst.tsBottom;
        bss.TabIndex = 0;

        // The left-panel pieces from here on are added to bvx with a mix of Top, Bottom and Fill
        // docking. The comment on bvx gives the resulting top-to-bottom order.
        bwa.Name = Lst.lblVoidList;
        bwa.Text = Lst.lblVoidListTr;
        bwa.Dock = DockStyle.Top;
        bwa.Height = 22;
        bwa.TextAlign = ContentAlignment.MiddleLeft;

        bwb.Name = Lst.lbVoids;
        bwb.Dock = DockStyle.Top;
        bwb.Height = 150;
        bwb.BorderStyle = BorderStyle.FixedSingle;
        // Selection changes and double clicks on bwb go to separate handlers. The first click of a
        // double click normally changes the selection, so OnMaterialSelected can run before
        // OnEditMaterial.
        bwb.SelectedIndexChanged += OnMaterialSelected;
        bwb.DoubleClick += OnEditMaterial;

        // Four buttons share the first row at y 3, each 26 pixels high: bwc from x 4 to 70, bwd
        // from 74 to 192, bwe from 196 to 248 and bwf from 252 to 318, with 4-pixel gaps. bwe is
        // configured before bwd, but each one's Location fixes where it appears.
        bwc.Name = Lst.btnVoidAdd;
        bwc.Text = T.Add.S;
        bwc.Location = new Point(4, 3);
        bwc.Size = new Size(66, 26);
        bwc.Click += OnAddMaterial;

        bwe.Name = Lst.btnVoidDel;
        bwe.Text = T.Delete.S;
        bwe.Location = new Point(196, 3);
        bwe.Size = new Size(52, 26);
        bwe.Click += OnDeleteMaterial;

        bwd.Name = Lst.btnVoidLib;
        bwd.Text = T.Library.S;
        bwd.Location = new Point(74, 3);
        bwd.Size = new Size(118, 26);
        bwd.Click += OnAddLibraryMaterial;

        bwf.Name = Lst.btnVoidColor;
        bwf.Text = T.Colour.S;
        bwf.Location = new Point(252, 3);
        bwf.Size = new Size(66, 26);
        bwf.Click += OnPickMaterialColor;

        // bwg spans the same 4-to-318 width on a second row, from y 33 to 59, inside bvz's
        // 64-pixel height. It starts hidden, but bvz's fixed height keeps that row's space.
        // ZeminAktarButonu_Click is also reached from the Data menu item bvc.
        bwg.Name = Lst.btnVoidRemap;
        bwg.Text = Lst.btnVoidRemapTr;
        bwg.Location = new Point(4, 33);
        bwg.Size = new Size(314, 26);
        bwg.Visible = false;
        bwg.Click += ZeminAktarButonu_Click;

        bvz.Name = Lst.pnlVoidBtns;
        bvz.Dock = DockStyle.Top;
        bvz.Height = 64;
        bvz.Controls.Add(bwc);
        bvz.Controls.Add(bwd);
        bvz.Controls.Add(bwe);
        bvz.Controls.Add(bwf);
        bvz.Controls.Add(bwg);

        bur.Name = Lst.lblSurchargeList;
        bur.Text = Lst.surDefinedTr;
        bur.Dock = DockStyle.Top;
        bur.Height = 22;
        bur.TextAlign = ContentAlignment.MiddleLeft;

        // bus has only a DoubleClick handler, so selecting an item in it without a double click
        // runs nothing attached here.
        bus.Name = Lst.lbSurcharges;
        bus.Dock = DockStyle.Top;
        bus.Height = 84;
        bus.BorderStyle = BorderStyle.FixedSingle;
        bus.DoubleClick += OnEditSupport;

        // buu runs from x 4 to 154 and buv from 158 to 218. Both end at y 29, inside but's 34
        // pixels.
        buu.Name = Lst.btnSupportAdd;
        buu.Text = T.AddSupport.S;
        buu.Location = new Point(4, 3);
        buu.Size = new Size(150, 26);
        buu.Click += OnAddSupport;

        buv.Name = Lst.btnSupportDel;
        buv.Text = T.Delete.S;
        buv.Location = new Point(158, 3);
        buv.Size = new Size(60, 26);
        buv.Click += OnDeleteSupport;

        but.Name = Lst.pnlSurBtns;
        but.Dock = DockStyle.Top;
        but.Height = 34;
        but.Controls.Add(buu);
        but.Controls.Add(buv);

        bwh.Name = Lst.gridLabel;
        bwh.Text = Lst.gridLabelTr;
        bwh.Dock = DockStyle.Top;
        bwh.Height = 22;
        bwh.TextAlign = ContentAlignment.MiddleLeft;

        // bwi is read-only, selects full rows and allows one selection, so OnRegionSelected sees
        // at most one selected row. SelectionChanged can also fire when code fills or clears the
        // rows, not only on a click. The four columns below are 36 + 66 + 82 + 96 = 280 pixels
        // wide, the same figure as bvu.Panel1MinSize.
        bwi.Name = Lst.gridVoids;
        bwi.Dock = DockStyle.Fill;
        bwi.AllowUserToAddRows = false;
        bwi.AllowUserToDeleteRows = false;
        bwi.RowHeadersVisible = false;
        bwi.ReadOnly = true;
        bwi.MultiSelect = false;
        bwi.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
        bwi.BorderStyle = BorderStyle.None;
        bwi.SelectionChanged += OnRegionSelected;
        bwi.Columns.AddRange(new DataGridViewColumn[] { bwj, bwk, bwl, bwm });
        bwj.HeaderText = T.ColNo.S;
        bwj.Name = Lst.Cvlk89;
        bwj.ReadOnly = true;
        bwj.Width = 36;

        bwk.HeaderText = T.ColArea.S;
        bwk.Name = Lst.gridColArea;
        bwk.ReadOnly = true;
        bwk.Width = 66;

        bwl.HeaderText = T.ColKind.S;
        bwl.Name = Lst.gridColKind;
        bwl.ReadOnly = true;
        bwl.Width = 82;

        bwm.HeaderText = T.ColMaterial.S;
        bwm.Name = Lst.gridColMat;
        bwm.ReadOnly = true;
        bwm.Width = 96;

        // bum and buo are plain TextBoxes, so OnApplyNodeCoordinates or any other reader gets free
        // text that may not parse as a number. The labels sit at y 24 and the boxes at y 21, which
        // lines up their text.
        buk.Name = Lst.lblVoidMoveOffset;
        buk.Text = Pick(Lst.voidMoveOffsetTr, Lst.voidMoveOffsetEn);
        buk.Location = new Point(0, 2);
        buk.Size = new Size(200, 18);
        bul.Name = Lst.lblVoidMoveX;
        bul.Text = Lst.lblMoveX;
        bul.Location = new Point(6, 24);
        bul.Size = new Size(38, 20);
        bum.Name = Lst.numVoidMoveX;
        bum.Location = new Point(46, 21);
        bum.Size = new Size(70, 22);
        bun.Name = Lst.lblVoidMoveY;
        bun.Text = Lst.lblMoveY;
        bun.Location = new Point(124, 24);
        bun.Size = new Size(38, 20);
        buo.Name = Lst.numVoidMoveY;
        buo.Location = new Point(164, 21);
        buo.Size = new Size(70, 22);
        bup.Name = Lst.btnVoidMove;
        bup.Text = T.Move.S;
        bup.Location = new Point(242, 20);
        bup.Size = new Size(58, 24);
        bup.Click += OnApplyNodeCoordinates;

        // buj docks at the bottom with a height of 50. Its lowest child, bup, ends at y 44.
        buj.Name = Lst.voidOffsetPanel;
        buj.Dock = DockStyle.Bottom;
        buj.Height = 50;
        buj.Controls.Add(buk);
        buj.Controls.Add(bul);
        buj.Controls.Add(bum);
        buj.Controls.Add(bun);
        buj.Controls.Add(buo);
        buj.Controls.Add(bup);

        // buq starts hidden and no children are added to it here. Its Paint handler,
        // OnLegendPaint, is raised only while the panel is visible.
        buq.Name = Lst.surOptPanel;
        buq.Dock = DockStyle.Bottom;
        buq.Height = 116;
        buq.Visible = false;
        buq.Paint += OnLegendPaint;

        bwn.Name = Lst.lblSurOpt;
        bwn.Text = Pick(Lst.lblSurOptTr, Lst.lblSurOptEn);
        bwn.Location = new Point(0, 2);
        bwn.Size = new Size(300, 20);
        // Checked is never set on bwo, so it starts unchecked.
        bwo.Name = Lst.chkSurSeismic;
        bwo.Text = T.SeismicEffect.S;
        bwo.Location = new Point(6, 24);
        bwo.Size = new Size(220, 20);
        bwp.Name = Lst.lblSurWidth;
        bwp.Text = Lst.lblSurWidthTr;
        bwp.Location = new Point(6, 50);
        bwp.Size = new Size(86, 20);
        // These option boxes get their starting Text from Lst entries. They hold plain text, so
        // whatever reads them has to parse it and deal with input that is not a number.
        bwq.Name = Lst.numSurWidth;
        bwq.Text = Lst.numSurWidthVal;
        bwq.Location = new Point(96, 47);
        bwq.Size = new Size(64, 22);
        bwr.Name = Lst.lblSurSpread;
        bwr.Text = Lst.lblApexTr;
        bwr.Location = new Point(170, 50);
        bwr.Size = new Size(30, 20);
        bws.Name = Lst.numSurSpread;
        bws.Text = Lst.numSurSpreadVal;
        bws.Location = new Point(204, 47);
        bws.Size = new Size(56, 22);
        bwt.Name = Lst.lblSurMinDepth;
        bwt.Text = Lst.lblSurMinDepthTr;
        bwt.Location = new Point(6, 78);
        bwt.Size = new Size(86, 20);
        bwu.Name = Lst.numSurMinDepth;
        bwu.Text = Lst.numSurMinDepthVal;
        bwu.Location = new Point(96, 75);
        bwu.Size = new Size(64, 22);
        bwv.Name = Lst.lblSurMinSlices;
        bwv.Text = T.MinSlices.S;
        bwv.Location = new Point(170, 78);
        bwv.Size = new Size(62, 20);
        bww.Name = Lst.numSurMinSlices;
        bww.Text = Lst.numSurMinSlicesVal;
        bww.Location = new Point(236, 75);
        bww.Size = new Size(48, 22);
        bwx.Name = Lst.lblSurStatic;
        bwx.Text = T.RequiredStatic.S;
        bwx.Location = new Point(6, 106);
        bwx.Size = new Size(86, 20);
        bwy.Name = Lst.numSurStatic;
        bwy.Text = Lst.numSurStaticVal;
        bwy.Location = new Point(96, 103);
        bwy.Size = new Size(64, 22);
        bwz.Name = Lst.lblSurSeismic;
        bwz.Text = T.RequiredSeismic.S;
        bwz.Location = new Point(170, 106);
        bwz.Size = new Size(62, 20);
        bxa.Name = Lst.numSurSeismic;
        bxa.Text = Lst.numSurSeismicVal;
        bxa.Location = new Point(236, 103);
        bxa.Size = new Size(48, 22);
        // bxb gets no Text and no Checked value, so it starts blank and unchecked. CheckedChanged
        // is attached after all its other settings, so building the control does not raise
        // ChkSizmaAlani_CheckedChanged.
        bxb.Name = Lst.chkSubmerged;
        bxb.Location = new Point(6, 132);
        bxb.Size = new Size(290, 22);
        bxb.AutoSize = false;
        bxb.CheckedChanged += ChkSizmaAlani_CheckedChanged;

        // bvy is 162 pixels tall, and its lowest child, bxb, runs from y 132 to 154. The label and
        // box pairs follow one grid: labels at x 6 and 170, boxes at x 96 and then 204 or 236.
        // Each row is 28 pixels lower than the last (labels at 50, 78 and 106), and each box sits
        // 3 pixels above its label.
        bvy.Name = Lst.surOptPanel;
        bvy.Dock = DockStyle.Bottom;
        bvy.Height = 162;
        bvy.Controls.Add(bwn);
        bvy.Controls.Add(bwo);
        bvy.Controls.Add(bwp);
        bvy.Controls.Add(bwq);
        bvy.Controls.Add(bwr);
        bvy.Controls.Add(bws);
        bvy.Controls.Add(bwt);
        bvy.Controls.Add(bwu);
        bvy.Controls.Add(bwv);
        bvy.Controls.Add(bww);
        bvy.Controls.Add(bwx);
        bvy.Controls.Add(bwy);
        bvy.Controls.Add(bwz);
        bvy.Controls.Add(bxa);
        bvy.Controls.Add(bxb);

        // Docking runs from the last control in a Controls collection to the first, so the order
        // of these Add calls decides the stacking. bvy takes the very bottom, then buq above it
        // (skipped while hidden) and buj above that. The Top-docked controls stack from bwa at the
        // very top through bwb, bvz, bur, bus and but down to bwh. bwi, added first, fills the
        // space left between bwh and buj.
        bvx.Name = Lst.efYm;
        bvx.Dock = DockStyle.Fill;
        bvx.Controls.Add(bwi);
        bvx.Controls.Add(bwh);
        bvx.Controls.Add(but);
        bvx.Controls.Add(bus);
        bvx.Controls.Add(bur);
        bvx.Controls.Add(bvz);
        bvx.Controls.Add(bwb);
        bvx.Controls.Add(bwa);
        bvx.Controls.Add(buj);
        bvx.Controls.Add(buq);
        bvx.Controls.Add(bvy);

        // bxd, bxe and bxf all attach DurumEtiketi_Click, which has to use its sender to know
        // which label was clicked. The hand cursor and the 22-pixel right margin set them apart
        // and space them inside bsw.
        bxd.Name = Lst.lblShowGrid;
        bxd.Text = Lst.lblShowGridTr;
        bxd.AutoSize = true;
        bxd.Cursor = Cursors.Hand;
        bxd.Margin = new Padding(3, 4, 22, 3);
        bxd.Click += DurumEtiketi_Click;

        bxe.Name = Lst.lblShowSection;
        bxe.Text = Lst.lblShowSectionTr;
        bxe.AutoSize = true;
        bxe.Cursor = Cursors.Hand;
        bxe.Margin = new Padding(3, 4, 22, 3);
        bxe.Click += DurumEtiketi_Click;

        bxf.Name = Lst.lblShowSummary;
        bxf.Text = Lst.lblShowSummaryTr;
        bxf.AutoSize = true;
        bxf.Cursor = Cursors.Hand;
        bxf.Margin = new Padding(3, 4, 22, 3);
        bxf.Click += DurumEtiketi_Click;

        // WrapContents false keeps the three labels on one row, and AutoSize with GrowAndShrink
        // sizes bsw to fit them.
        bsw.Name = Lst.resultArrows;
        bsw.AutoSize = true;
        bsw.AutoSizeMode = AutoSizeMode.GrowAndShrink;
        bsw.FlowDirection = FlowDirection.LeftToRight;
        bsw.WrapContents = false;
        bsw.Location = new Point(6, 45);
        bsw.Controls.Add(bxd);
        bsw.Controls.Add(bxe);
        bsw.Controls.Add(bxf);

        // bxg's Text is set before TextChanged is attached, so the starting text does not run
        // btrAnalizEt_Click; every later assignment to Text does. AutoEllipsis ends text wider
        // than the 900-pixel label with an ellipsis instead of cutting it off.
        bxg.Name = Lst.lblResultPath;
        bxg.Text = T.AnalysisNotRun.S;
        bxg.Location = new Point(10, 70);
        bxg.Size = new Size(900, 20);
        bxg.AutoEllipsis = true;
        bxg.TextChanged += btrAnalizEt_Click;

        bxc.Name = Lst.resultHeader;
        bxc.Dock = DockStyle.Top;
        bxc.Height = 58;

        // DurumPaneli_Layout is attached before the children are added. Because bxc's layout is
        // suspended, the first Layout event it handles comes from the PerformLayout call near the
        // end, not from each Add.
        bxc.Layout += DurumPaneli_Layout;
        bxc.Controls.Add(bsm);
        bxc.Controls.Add(bsw);
        bxc.Controls.Add(bxg);

        // bxh gets 18 read-only columns totalling 1198 pixels, with no row headers and no event
        // handlers. bvv is 1104 pixels wide at design size and bya takes 280 of that, which leaves
        // about 824 pixels for bxh, so at that size the grid scrolls sideways.
        bxh.Name = Lst.gridSlices;
        bxh.Dock = DockStyle.Fill;
        bxh.AllowUserToAddRows = false;
        bxh.AllowUserToDeleteRows = false;
        bxh.ReadOnly = true;
        bxh.RowHeadersVisible = false;
        bxh.BorderStyle = BorderStyle.None;
        bxh.Columns.AddRange(new DataGridViewColumn[] { bxi, bxj, bxk, bxl, bxm, bxn, bxo, bxp, bxq, bxr, bxs, bxt, bxu, bxv, bxw, bxx, bxy, bxz });
        bxi.HeaderText = T.ColNo.S;
        bxi.Name = Lst.Cvlk89;
        bxi.ReadOnly = true;
        bxi.Width = 38;

        bxj.HeaderText = T.ColWidth.S;
        bxj.Name = Lst.gridSliceWidth;
        bxj.ReadOnly = true;
        bxj.Width = 56;

        bxk.HeaderText = T.ColAlpha.S;
        bxk.Name = Lst.gridSliceAlpha;
        bxk.ReadOnly = true;
        bxk.Width = 56;

        bxl.HeaderText = T.ColLength.S;
        bxl.Name = Lst.gridSliceLength;
        bxl.ReadOnly = true;
        bxl.Width = 74;

        bxm.HeaderText = T.ColWeight.S;
        bxm.Name = Lst.gridSliceWeight;
        bxm.ReadOnly = true;
        bxm.Width = 76;

        bxn.HeaderText = T.ColEffWeight.S;
        bxn.Name = Lst.gridSliceEffW;
        bxn.ReadOnly = true;
        bxn.Width = 74;

        bxo.HeaderText = T.ColCohesion.S;
        bxo.Name = Lst.Cvlk86;
        bxo.ReadOnly = true;
        bxo.Width = 62;

        bxp.HeaderText = T.ColPhi.S;
        bxp.Name = Lst.gridSlicePhi;
        bxp.ReadOnly = true;
        bxp.Width = 54;

        bxq.HeaderText = T.ColTanPhi.S;
        bxq.Name = Lst.gridSliceTanPhi;
        bxq.ReadOnly = true;
        bxq.Width = 58;

        bxr.HeaderText = T.ColHw.S;
        bxr.Name = Lst.gridSliceHw;
        bxr.ReadOnly = true;
        bxr.Width = 58;

        bxs.HeaderText = T.ColU.S;
        bxs.Name = Lst.Cvlk85;
        bxs.ReadOnly = true;
        bxs.Width = 62;

        bxt.HeaderText = T.ColUb.S;
        bxt.Name = Lst.gridSliceUb;
        bxt.ReadOnly = true;
        bxt.Width = 74;

        bxu.HeaderText = T.ColCb.S;
        bxu.Name = Lst.gridSliceCb;
        bxu.ReadOnly = true;
        bxu.Width = 76;

        bxv.HeaderText = T.ColNeff.S;
        bxv.Name = Lst.gridSliceNeff;
        bxv.ReadOnly = true;
        bxv.Width = 74;

        bxw.HeaderText = T.ColMAlpha.S;
        bxw.Name = Lst.gridSliceMAlpha;
        bxw.ReadOnly = true;
        bxw.Width = 60;

        bxx.HeaderText = T.ColDriving.S;
        bxx.Name = Lst.gridSliceWSina;
        bxx.ReadOnly = true;
        bxx.Width = 72;

        bxy.HeaderText = T.ColResisting.S;
        bxy.Name = Lst.gridSliceResistRow;
        bxy.ReadOnly = true;
        bxy.Width = 74;

        bxz.HeaderText = T.ColMaterial.S;
        bxz.Name = Lst.gridSliceMat;
        bxz.ReadOnly = true;
        bxz.Width = 100;

        // bvw fills Panel1 of bvv, which is the upper part because bvv is horizontal.
        bvw.Name = Lst.pnlSection;
        bvw.Dock = DockStyle.Fill;

        // Horizontal orientation stacks Panel1 above Panel2, so the minimum sizes and
        // SplitterDistance are heights. With the design height of 790 and the default 4-pixel
        // splitter, a distance of 520 leaves 790 − 520 − 4 = 266 for Panel2, above its 120
        // minimum, and 520 is above Panel1's 220. These values are set between BeginInit and
        // EndInit, so SplitContainer does not check them against a size that is not final yet.
        bvv.Name = Lst.rightSplit;
        bvv.Dock = DockStyle.Fill;
        bvv.Orientation = Orientation.Horizontal;
        bvv.Size = new Size(1104, 790);
        bvv.Panel1MinSize = 220;
        bvv.Panel2MinSize = 120;
        bvv.SplitterDistance = 520;
        bvv.Panel1.Controls.Add(bvw);

        byb.Name = Lst.lblSettings;
        byb.Dock = DockStyle.Top;
        byb.Height = 22;
        byb.Text = Lst.lblSettingsTr;
        byb.Font = new Font(Lst.FontTimesNewRoman, 9f, FontStyle.Bold);
        byb.TextAlign = ContentAlignment.MiddleLeft;

        // IntegralHeight false lets byc fill its docked space exactly instead of shrinking to
        // whole rows. HorizontalScrollbar adds a sideways bar when an item is wider than the list.
        byc.Name = Lst.lbSettings;
        byc.Dock = DockStyle.Fill;
        byc.IntegralHeight = false;
        byc.HorizontalScrollbar = true;

        // The four step buttons form a 2 by 2 grid of 132 by 28 buttons at x 4 and 140 and y 4 and
        // 35. The lower row ends at y 63, inside byd's 68 pixels, and each button has its own
        // handler.
        bye.Name = Lst.btnAddSurcharge;
        bye.Location = new Point(4, 4);
        bye.Size = new Size(132, 28);
        bye.Text = Lst.btnAddSurTr;
        bye.Font = new Font(Lst.FontTimesNewRoman, 9f, FontStyle.Bold);
        bye.Click += AddStep_Click;

        byf.Name = Lst.btnAddV;
        byf.Location = new Point(140, 4);
        byf.Size = new Size(132, 28);
        byf.Text = Lst.btnAddVTr;
        byf.Click += RenameStep_Click;

        byg.Name = Lst.btnProp;
        byg.Location = new Point(4, 35);
        byg.Size = new Size(132, 28);
        byg.Text = Lst.btnPropTr;
        byg.Click += DeleteStep_Click;

        byh.Name = Lst.btnColor;
        byh.Location = new Point(140, 35);
        byh.Size = new Size(132, 28);
        byh.Text = Lst.btnColorTr;
        byh.Click += RestoreStep_Click;

        byd.Name = Lst.btnPanel;
        byd.Dock = DockStyle.Bottom;
        byd.Height = 68;
        byd.Controls.Add(bye);
        byd.Controls.Add(byf);
        byd.Controls.Add(byg);
        byd.Controls.Add(byh);

        // bya docks right at 280 pixels wide. Inside it, byb, added last, takes the top, byd takes
        // the bottom and byc, added first, fills the middle.
        bya.Name = Lst.pnlRight;
        bya.Dock = DockStyle.Right;
        bya.Width = 280;
        bya.BorderStyle = BorderStyle.FixedSingle;
        bya.Controls.Add(byc);
        bya.Controls.Add(byd);
        bya.Controls.Add(byb);

        // Following the same reverse order, bxc, added last, takes the full width at the top. bya
        // then docks right below it, and bxh, added first, fills the space left of bya.
        bvv.Panel2.Controls.Add(bxh);
        bvv.Panel2.Controls.Add(bya);
        bvv.Panel2.Controls.Add(bxc);

        // Vertical orientation puts the panels side by side, so these values are widths. With a
        // width of 1440 and the 4-pixel splitter, a distance of 330 gives Panel1 330 pixels (at
        // least 280) and Panel2 1440 − 330 − 4 = 1106 (at least 400). FixedPanel.Panel1 keeps the
        // left width when the control resizes, so any change in width goes to bvv.
        bvu.Name = Lst.mainSplit;
        bvu.Dock = DockStyle.Fill;
        bvu.Orientation = Orientation.Vertical;
        bvu.Size = new Size(1440, 790);
        bvu.FixedPanel = FixedPanel.Panel1;
        bvu.Panel1MinSize = 280;
        bvu.Panel2MinSize = 400;
        bvu.SplitterDistance = 330;
        bvu.Panel1.Controls.Add(bvx);
        bvu.Panel2.Controls.Add(bvv);

        // Spring makes byj take all the width that byk and byl do not use, which pushes those two
        // to the right end of byi.
        byj.Name = Lst.statusLabel;
        byj.Text = Pick(Lst.statusLabelTr, Lst.statusLabelEn);
        byj.Spring = true;
        byj.TextAlign = ContentAlignment.MiddleLeft;

        byk.Name = Lst.progressStatus;
        byk.Text = Pick(Lst.progressStatusTr, Lst.progressStatusEn);

        byl.Name = Lst.timingStatus;
        byl.Text = Lst.readyTr;

        byi.Name = Lst.statusStrip;
        byi.Dock = DockStyle.Bottom;
        byi.Items.AddRange(new ToolStripItem[] { byj, byk, byl });

        // The File menu shows buz, bva and buy in that order, which is set by the AddRange array
        // rather than by the order of configuration.
        buy.Name = Lst.miFileDemo;
        buy.Text = T.SampleModel.S;
        buy.Click += OnStartDesign;

        buz.Name = Lst.miFileOpen;
        buz.Text = Pick(Lst.miFileOpenTr, Lst.miFileOpenEn);
        buz.Click += DxfIceAktar_Click;

        bva.Name = Lst.miFileSave;
        bva.Text = Pick(Lst.miFileSaveTr, Lst.miFileSaveEn);
        bva.ToolTipText = Pick(Lst.miFileSaveTipTr, Lst.miFileSaveTipEn);
        bva.Click += Pafta_Click;

        bux.Name = Lst.miFile;
        bux.Text = T.MenuFile.S;
        bux.DropDownItems.AddRange(new ToolStripItem[] { buz, bva, buy });

        bvc.Name = Lst.miDataIn;
        bvc.Text = Lst.miDataInTr;
        bvc.Click += ZeminAktarButonu_Click;

        bvd.Name = Lst.miUndo;
        bvd.Text = T.Undo.S;
        bvd.Click += OnUndo;

        bve.Name = Lst.miRedo;
        bve.Text = T.Redo.S;
        bve.Click += OnRedo;

        bvb.Name = Lst.miData;
        bvb.Text = T.MenuData.S;
        // The two separators are created inline and kept in no field, so other code cannot reach
        // them through a field.
        bvb.DropDownItems.AddRange(new ToolStripItem[] { bvc, new ToolStripSeparator(), buh, new ToolStripSeparator(), bvd, bve });

        bvg.Name = Lst.miViewFit;
        bvg.Text = Pick(Lst.miViewFitTr, Lst.miViewFitEn);
        bvg.Click += SigdirButonu_Click;

        bvh.Name = Lst.miViewGrid;
        bvh.Text = T.Grid.S;
        bvh.Checked = true;
        // bvh starts Checked like btj but has no CheckOnClick, so its mark changes only when code
        // sets it. OnGridMenuClick and OnGridToggled are separate handlers, and nothing in this
        // method ties bvh's check state to btj's.
        bvh.Click += OnGridMenuClick;

        bui.Name = Lst.miViewSafetyMap;
        bui.Text = T.SafetyMap.S;
        bui.Click += OnSafetyMapMenuClick;

        bvi.Name = Lst.miViewResult;
        bvi.Text = Pick(Lst.miViewResultTr, Lst.miViewResultEn);
        bvi.Click += OnTrialSurfacesMenuClick;

        bvf.Name = Lst.miView;
        bvf.Text = T.MenuView.S;
        // bui is listed last in the View menu although it is created before the other three items.
        bvf.DropDownItems.AddRange(new ToolStripItem[] { bvg, bvh, bvi, bui });

        bvk.Name = Lst.miAnaRun;
        bvk.Text = Lst.miAnaRunTr;
        bvk.Click += AccSim_Click;

        bvj.Name = Lst.miAna;
        bvj.Text = T.MenuAnalysis.S;
        bvj.DropDownItems.AddRange(new ToolStripItem[] { bvk });

        bvm.Name = Lst.miReportResult;
        bvm.Text = Pick(Lst.miReportResultTr, Lst.miReportResultEn);
        bvm.Click += Rapor_Click;

        bvn.Name = Lst.miReportStress;
        bvn.Text = Pick(Lst.miReportStressTr, Lst.miReportStressEn);
        bvn.Click += KademeliRapor_Click;

        bvo.Name = Lst.miExportEm;
        bvo.Text = Pick(Lst.miExportEmTr, Lst.miExportEmEn);
        bvo.Click += RenvefenCizim_Click;

        bvl.Name = Lst.miRep;
        bvl.Text = Lst.miRepTr;
        // The report menu holds bvm, bvn and bvo. bvm shares Rapor_Click with the hidden toolbar
        // button bua.
        bvl.DropDownItems.AddRange(new ToolStripItem[]
        {
            bvm, bvn,
            bvo
        });

        bvq.Name = Lst.miExportDxf;
        bvq.Text = Lst.miExportDxfTr;
        bvq.Click += AyarlarMenusu_Click;

        bvr.Name = Lst.miExportXlsx;
        bvr.Text = Lst.miExportXlsxTr;
        bvr.Click += CiviAyarlariMenusu_Click;

        bvp.Name = Lst.miExport;
        bvp.Text = Lst.miExportTr;
        bvp.DropDownItems.AddRange(new ToolStripItem[] { bvq, bvr });

        bvt.Name = Lst.miHowToUse;
        bvt.Text = T.HowToUse.S;
        bvt.Click += OnShowHelp;

        bvs.Name = Lst.miHelp;
        bvs.Text = T.MenuHelp.S;
        bvs.DropDownItems.AddRange(new ToolStripItem[] { bvt });

        buw.Name = Lst.mainMenu;
        buw.Dock = DockStyle.Top;
        // The menu bar shows its entries in this array's order, so bvp appears before bvj.
        buw.Items.AddRange(new ToolStripItem[] { bux, bvb, bvf, bvp, bvj, bvl, bvs });

        // Reverse docking applies here too: byi takes the bottom first, buw takes the very top,
        // bsg docks just under the menu and bvu fills the rest. Adding bsg after buw would put the
        // toolbar above the menu.
        Controls.Add(bvu);
        Controls.Add(bsg);
        Controls.Add(buw);
        Controls.Add(byi);
        Name = Lst.slopeWorkspaceControl;
        // Once layout runs, the explicit Size values given to bvu and bvv are replaced by their
        // Fill docking, so they matter only for the splitter checks above.
        Size = new Size(1440, 850);

        ((ISupportInitialize)bvu).EndInit();
        ((ISupportInitialize)bvv).EndInit();
        ((ISupportInitialize)bwi).EndInit();
        ((ISupportInitialize)bxh).EndInit();
        // Each strip and container gets ResumeLayout(false) followed by PerformLayout, so its
        // pending layout runs once. The EndInit calls come before these, so the split containers
        // check their splitter values before any layout pass.
        bsn.ResumeLayout(false);
        bsn.PerformLayout();
        bso.ResumeLayout(false);
        bso.PerformLayout();
        bsp.ResumeLayout(false);
        bsp.PerformLayout();
        bsq.ResumeLayout(false);
        bsq.PerformLayout();
        bsr.ResumeLayout(false);
        bsr.PerformLayout();
        bss.ResumeLayout(false);
        bss.PerformLayout();
        bsw.ResumeLayout(false);
        bsw.PerformLayout();
        bxc.ResumeLayout(false);
        bxc.PerformLayout();
        bsh.ResumeLayout(false);
        bsh.PerformLayout();
        bsi.ResumeLayout(false);
        bsi.PerformLayout();
        bsj.ResumeLayout(false);
        bsj.PerformLayout();
        bsk.ResumeLayout(false);
        bsk.PerformLayout();
        bsl.ResumeLayout(false);
        bsl.PerformLayout();
        bsm.ResumeLayout(false);
        bsm.PerformLayout();
        bsg.ResumeLayout(false);
        bsg.PerformLayout();
        // The control's own layout is resumed last, after all its children have had their pending
        // layout run.
        ResumeLayout(false);
        PerformLayout();
    }
}
