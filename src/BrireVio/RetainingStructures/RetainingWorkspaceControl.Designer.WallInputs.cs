/*
 * Builds the retaining-wall workspace UI by constructing every control, suspending layout, then
 * docking input tabs and wall-type groups into place.
 */
using System.Windows.Forms;
using BrireVio.RetainingStructures;
namespace BrireVio.RetainingStructures;

/// <summary>
/// İstinat çalışma alanı: kesit + 3B + tüm duvar tiplerinin gövdeli UI'si.
/// </summary>
public sealed partial class RetainingWorkspaceControl : UserControl
{
    /// <summary>
    /// The Part2 to Part6 methods run only after every field above has been constructed.
    /// </summary>
    private void InitializeComponent()
    {
        main = new System.Windows.Forms.SplitContainer();
        tabGirdi = new System.Windows.Forms.TabControl();
        pgDuvar = new System.Windows.Forms.TabPage();
        flpDuvar = new System.Windows.Forms.FlowLayoutPanel();
        systemGroup = new System.Windows.Forms.GroupBox();
        systemLayout = new System.Windows.Forms.TableLayoutPanel();
        tlpSistem = new System.Windows.Forms.TableLayoutPanel();
        lblCmbType = new System.Windows.Forms.Label();
        _cmbType = new System.Windows.Forms.ComboBox();
        lblCmbTemplate = new System.Windows.Forms.Label();
        _cmbTemplate = new System.Windows.Forms.ComboBox();
        thumbBox = new System.Windows.Forms.Panel();
        _thumb = new RetainingTemplateThumb();
        commonGroup = new System.Windows.Forms.GroupBox();
        tlpBoyutlar = new System.Windows.Forms.TableLayoutPanel();
        lblH = new System.Windows.Forms.Label();
        txtH = new System.Windows.Forms.TextBox();
        lblB = new System.Windows.Forms.Label();
        txtB = new System.Windows.Forms.TextBox();
        lblDf = new System.Windows.Forms.Label();
        txtDf = new System.Windows.Forms.TextBox();
        lblRetSurf = new System.Windows.Forms.Label();
        txtRetSurf = new System.Windows.Forms.TextBox();
        lblDuvarL = new System.Windows.Forms.Label();
        txtDuvarL = new System.Windows.Forms.TextBox();
        lblCmbKotRef = new System.Windows.Forms.Label();
        _cmbKotRef = new System.Windows.Forms.ComboBox();
        lblKotDeger = new System.Windows.Forms.Label();
        txtKotDeger = new System.Windows.Forms.TextBox();
        _stoneGroup = new System.Windows.Forms.GroupBox();
        tlpTas = new System.Windows.Forms.TableLayoutPanel();
        lblT = new System.Windows.Forms.Label();
        txtT = new System.Windows.Forms.TextBox();
        lblCmbKgmAbak = new System.Windows.Forms.Label();
        _cmbKgmAbak = new System.Windows.Forms.ComboBox();
        lblKgmRenvefen = new System.Windows.Forms.Label();
        txtKgmRenvefen = new System.Windows.Forms.TextBox();
        lblCmbKgmOn = new System.Windows.Forms.Label();
        _cmbKgmOn = new System.Windows.Forms.ComboBox();
        lblCmbKgmArka = new System.Windows.Forms.Label();
        _cmbKgmArka = new System.Windows.Forms.ComboBox();
        lblCmbKgmTaban = new System.Windows.Forms.Label();
        _cmbKgmTaban = new System.Windows.Forms.ComboBox();
        lblStoneF = new System.Windows.Forms.Label();
        txtStoneF = new System.Windows.Forms.TextBox();
        lblStoneR = new System.Windows.Forms.Label();
        txtStoneR = new System.Windows.Forms.TextBox();
        lblTasTaban = new System.Windows.Forms.Label();
        txtTasTaban = new System.Windows.Forms.TextBox();
        lblBasH = new System.Windows.Forms.Label();
        txtBasH = new System.Windows.Forms.TextBox();
        lblBasB = new System.Windows.Forms.Label();
        txtBasB = new System.Windows.Forms.TextBox();
        _chkConcreteBase = new System.Windows.Forms.CheckBox();
        lblCbThk = new System.Windows.Forms.Label();
        txtCbThk = new System.Windows.Forms.TextBox();
        lblCbToe = new System.Windows.Forms.Label();
        txtCbToe = new System.Windows.Forms.TextBox();
        lblCbHeel = new System.Windows.Forms.Label();
        txtCbHeel = new System.Windows.Forms.TextBox();
        _chkTemelDonatisiz = new System.Windows.Forms.CheckBox();
        _rcGroup = new System.Windows.Forms.GroupBox();
        tlpBetonarme = new System.Windows.Forms.TableLayoutPanel();
        lblTb = new System.Windows.Forms.Label();
        txtTb = new System.Windows.Forms.TextBox();
        lblToe = new System.Windows.Forms.Label();
        txtToe = new System.Windows.Forms.TextBox();
        lblHeel = new System.Windows.Forms.Label();
        txtHeel = new System.Windows.Forms.TextBox();
        lblStemT = new System.Windows.Forms.Label();
        txtStemT = new System.Windows.Forms.TextBox();
        lblC21 = new System.Windows.Forms.Label();
        txtC21 = new System.Windows.Forms.TextBox();
        lblC22 = new System.Windows.Forms.Label();
        txtC22 = new System.Windows.Forms.TextBox();
        lblStemB = new System.Windows.Forms.Label();
        txtStemB = new System.Windows.Forms.TextBox();
        flpPayandalar = new System.Windows.Forms.FlowLayoutPanel();
        lblPayandalar = new System.Windows.Forms.Label();
        _chkFrontButtress = new System.Windows.Forms.CheckBox();
        _chkRearButtress = new System.Windows.Forms.CheckBox();
        lblFbProj = new System.Windows.Forms.Label();
        txtFbProj = new System.Windows.Forms.TextBox();
        lblFbTop = new System.Windows.Forms.Label();
        txtFbTop = new System.Windows.Forms.TextBox();
        lblFbWeb = new System.Windows.Forms.Label();
        txtFbWeb = new System.Windows.Forms.TextBox();
        lblFbSpc = new System.Windows.Forms.Label();
        txtFbSpc = new System.Windows.Forms.TextBox();
        lblRbProj = new System.Windows.Forms.Label();
        txtRbProj = new System.Windows.Forms.TextBox();
        lblRbTop = new System.Windows.Forms.Label();
        txtRbTop = new System.Windows.Forms.TextBox();
        lblRbWeb = new System.Windows.Forms.Label();
        txtRbWeb = new System.Windows.Forms.TextBox();
        lblRbSpc = new System.Windows.Forms.Label();
        txtRbSpc = new System.Windows.Forms.TextBox();
        _chkBaseKey = new System.Windows.Forms.CheckBox();
        lblKeyW = new System.Windows.Forms.Label();
        txtKeyW = new System.Windows.Forms.TextBox();
        lblKeyD = new System.Windows.Forms.Label();
        txtKeyD = new System.Windows.Forms.TextBox();
        lblKeyX = new System.Windows.Forms.Label();
        txtKeyX = new System.Windows.Forms.TextBox();
        _chkRelief = new System.Windows.Forms.CheckBox();
        lblRsDepth = new System.Windows.Forms.Label();
        txtRsDepth = new System.Windows.Forms.TextBox();
        lblRsLen = new System.Windows.Forms.Label();
        txtRsLen = new System.Windows.Forms.TextBox();
        lblRsThk = new System.Windows.Forms.Label();
        txtRsThk = new System.Windows.Forms.TextBox();
        _gabionGroup = new System.Windows.Forms.GroupBox();
        gabionLayout = new System.Windows.Forms.TableLayoutPanel();
        tlpGabionUst = new System.Windows.Forms.TableLayoutPanel();
        lblCmbGabionProfile = new System.Windows.Forms.Label();
        _cmbGabionProfile = new System.Windows.Forms.ComboBox();
        lblGabW = new System.Windows.Forms.Label();
        txtGabW = new System.Windows.Forms.TextBox();
        lblGabH = new System.Windows.Forms.Label();
        txtGabH = new System.Windows.Forms.TextBox();
        lblGabL = new System.Windows.Forms.Label();
        txtGabL = new System.Windows.Forms.TextBox();
        lblGabTan = new System.Windows.Forms.Label();
        txtGabTan = new System.Windows.Forms.TextBox();
        lblGabC = new System.Windows.Forms.Label();
        txtGabC = new System.Windows.Forms.TextBox();
        gabionBottom = new System.Windows.Forms.Panel();
        _gabionRows = new System.Windows.Forms.DataGridView();
        gabionButtons = new System.Windows.Forms.FlowLayoutPanel();
        btnGabionSiraEkle = new System.Windows.Forms.Button();
        btnGabionSil = new System.Windows.Forms.Button();
        lblGabionNot = new System.Windows.Forms.Label();
        _kuyuGroup = new System.Windows.Forms.GroupBox();
        kuyuLayout = new System.Windows.Forms.TableLayoutPanel();
        lblKuyuAciklama = new System.Windows.Forms.Label();
        tlpKuyuUst = new System.Windows.Forms.TableLayoutPanel();
        lblKuyuBt = new System.Windows.Forms.Label();
        txtKuyuBt = new System.Windows.Forms.TextBox();
        lblKuyuHt = new System.Windows.Forms.Label();
        txtKuyuHt = new System.Windows.Forms.TextBox();
        lblKuyuN = new System.Windows.Forms.Label();
        txtKuyuN = new System.Windows.Forms.TextBox();
        lblKuyuE = new System.Windows.Forms.Label();
        txtKuyuE = new System.Windows.Forms.TextBox();
        lblKuyuHy = new System.Windows.Forms.Label();
        txtKuyuHy = new System.Windows.Forms.TextBox();
        lblKuyuMo = new System.Windows.Forms.Label();
        txtKuyuMo = new System.Windows.Forms.TextBox();
        lblChkKuyuPasifTavan = new System.Windows.Forms.Label();
        _chkKuyuPasifTavan = new System.Windows.Forms.CheckBox();
        kuyuBottom = new System.Windows.Forms.Panel();
        _kuyuRows = new System.Windows.Forms.DataGridView();
        kuyuButtons = new System.Windows.Forms.FlowLayoutPanel();
        btnKademeEkle = new System.Windows.Forms.Button();
        btnKademeSil = new System.Windows.Forms.Button();
        _ankrajGroup = new System.Windows.Forms.GroupBox();
        ankrajLayout = new System.Windows.Forms.TableLayoutPanel();
        lblAnkrajAciklama = new System.Windows.Forms.Label();
        ankrajBottom = new System.Windows.Forms.Panel();
        ankrajIkili = new System.Windows.Forms.TableLayoutPanel();
        _ankrajRows = new System.Windows.Forms.DataGridView();
        _ankrajAlt = new System.Windows.Forms.DataGridView();
        ankrajButtons = new System.Windows.Forms.FlowLayoutPanel();
        btnAnkrajEkle = new System.Windows.Forms.Button();
        btnAnkrajSil = new System.Windows.Forms.Button();
        _chkTasPasifAnkraj = new System.Windows.Forms.CheckBox();
        _mseGroup = new System.Windows.Forms.GroupBox();
        tlpMse = new System.Windows.Forms.TableLayoutPanel();
        lblMseL = new System.Windows.Forms.Label();
        txtMseL = new System.Windows.Forms.TextBox();
        lblMseSv = new System.Windows.Forms.Label();
        txtMseSv = new System.Windows.Forms.TextBox();
        lblMseSh = new System.Windows.Forms.Label();
        txtMseSh = new System.Windows.Forms.TextBox();
        lblMseBatter = new System.Windows.Forms.Label();
        txtMseBatter = new System.Windows.Forms.TextBox();
        lblCmbMseFacing = new System.Windows.Forms.Label();
        _cmbMseFacing = new System.Windows.Forms.ComboBox();
        lblMseFt = new System.Windows.Forms.Label();
        txtMseFt = new System.Windows.Forms.TextBox();
        lblMseFh = new System.Windows.Forms.Label();
        txtMseFh = new System.Windows.Forms.TextBox();
        lblCmbMseDonati = new System.Windows.Forms.Label();
        _cmbMseDonati = new System.Windows.Forms.ComboBox();
        lblMseB = new System.Windows.Forms.Label();
        txtMseB = new System.Windows.Forms.TextBox();
        lblMseT = new System.Windows.Forms.Label();
        txtMseT = new System.Windows.Forms.TextBox();
        lblMseKor = new System.Windows.Forms.Label();
        txtMseKor = new System.Windows.Forms.TextBox();
        lblMseFy = new System.Windows.Forms.Label();
        txtMseFy = new System.Windows.Forms.TextBox();
        lblMseCu = new System.Windows.Forms.Label();
        txtMseCu = new System.Windows.Forms.TextBox();
        lblMseTult = new System.Windows.Forms.Label();
        txtMseTult = new System.Windows.Forms.TextBox();
        lblMseRFid = new System.Windows.Forms.Label();
        txtMseRFid = new System.Windows.Forms.TextBox();
        lblMseRFcr = new System.Windows.Forms.Label();
        txtMseRFcr = new System.Windows.Forms.TextBox();
        lblMseRFd = new System.Windows.Forms.Label();
        txtMseRFd = new System.Windows.Forms.TextBox();
        pgZemin = new System.Windows.Forms.TabPage();
        tlpZemin = new System.Windows.Forms.TableLayoutPanel();
        layerGroup = new System.Windows.Forms.GroupBox();
        _soilLayers = new System.Windows.Forms.DataGridView();
        layerButtons = new System.Windows.Forms.FlowLayoutPanel();
        btnTabakaEkle = new System.Windows.Forms.Button();
        btnTabakaBol = new System.Windows.Forms.Button();
        btnTabakaSil = new System.Windows.Forms.Button();
        btnGrZeminAl = new System.Windows.Forms.Button();
        lblRenkNot = new System.Windows.Forms.Label();
        _backfillGroup = new System.Windows.Forms.GroupBox();
        tlpDolgu = new System.Windows.Forms.TableLayoutPanel();
        _chkBackfill = new System.Windows.Forms.CheckBox();
        lblBfName = new System.Windows.Forms.Label();
        txtBfName = new System.Windows.Forms.TextBox();
        lblBfGamma = new System.Windows.Forms.Label();
        txtBfGamma = new System.Windows.Forms.TextBox();
        lblBfGammaSat = new System.Windows.Forms.Label();
        txtBfGammaSat = new System.Windows.Forms.TextBox();
        lblBfPhi = new System.Windows.Forms.Label();
        txtBfPhi = new System.Windows.Forms.TextBox();
        lblBfC = new System.Windows.Forms.Label();
        txtBfC = new System.Windows.Forms.TextBox();
        lblCmbBfDelta = new System.Windows.Forms.Label();
        _cmbBfDelta = new System.Windows.Forms.ComboBox();
        lblBfSlope = new System.Windows.Forms.Label();
        txtBfSlope = new System.Windows.Forms.TextBox();
        lblBfWidth = new System.Windows.Forms.Label();
        txtBfWidth = new System.Windows.Forms.TextBox();
        _araziGroup = new System.Windows.Forms.GroupBox();
        tlpArazi = new System.Windows.Forms.TableLayoutPanel();
        lblCmbGround = new System.Windows.Forms.Label();
        _cmbGround = new System.Windows.Forms.ComboBox();
        lblBeta = new System.Windows.Forms.Label();
        txtBeta = new System.Windows.Forms.TextBox();
        lblGL1 = new System.Windows.Forms.Label();
        txtGL1 = new System.Windows.Forms.TextBox();
        lblGRise = new System.Windows.Forms.Label();
        txtGRise = new System.Windows.Forms.TextBox();
        lblDepth3D = new System.Windows.Forms.Label();
        txtDepth3D = new System.Windows.Forms.TextBox();
        lblAnoBoylari = new System.Windows.Forms.Label();
        txtAnoBoylari = new System.Windows.Forms.TextBox();
        pgSuYuk = new System.Windows.Forms.TabPage();
        tlpSuYuk = new System.Windows.Forms.TableLayoutPanel();
        grpSu = new System.Windows.Forms.GroupBox();
        tlpSu = new System.Windows.Forms.TableLayoutPanel();
        lblPnlYassYok = new System.Windows.Forms.Label();
        pnlYassYok = new System.Windows.Forms.Panel();
        _chkNoGroundwater = new System.Windows.Forms.CheckBox();
        lblWaterR = new System.Windows.Forms.Label();
        txtWaterR = new System.Windows.Forms.TextBox();
        lblWaterP = new System.Windows.Forms.Label();
        txtWaterP = new System.Windows.Forms.TextBox();
        lblCmbGecirimlilik = new System.Windows.Forms.Label();
        _cmbGecirimlilik = new System.Windows.Forms.ComboBox();
        grpSursarj = new System.Windows.Forms.GroupBox();
        _loads = new System.Windows.Forms.DataGridView();
        loadButtons = new System.Windows.Forms.FlowLayoutPanel();
        btnYukSonsuz = new System.Windows.Forms.Button();
        btnYukSerit = new System.Windows.Forms.Button();
        btnYukCizgi = new System.Windows.Forms.Button();
        btnYukNokta = new System.Windows.Forms.Button();
        btnYukSil = new System.Windows.Forms.Button();
        pgAnaliz = new System.Windows.Forms.TabPage();
        flpAnaliz = new System.Windows.Forms.FlowLayoutPanel();
        grpMalzeme = new System.Windows.Forms.GroupBox();
        tlpMalzeme = new System.Windows.Forms.TableLayoutPanel();
        lblCmbBeton = new System.Windows.Forms.Label();
        _cmbBeton = new System.Windows.Forms.ComboBox();
        lblCmbDonati = new System.Windows.Forms.Label();
        _cmbDonati = new System.Windows.Forms.ComboBox();
        lblPasCm = new System.Windows.Forms.Label();
        txtPasCm = new System.Windows.Forms.TextBox();
        lblCmbHatilBeton = new System.Windows.Forms.Label();
        _cmbHatilBeton = new System.Windows.Forms.ComboBox();
        lblBos1 = new System.Windows.Forms.Label();
        _lblMalzeme = new System.Windows.Forms.Label();
        grpTaban = new System.Windows.Forms.GroupBox();
        tlpTaban = new System.Windows.Forms.TableLayoutPanel();
        lblCmbTabanDrenaj = new System.Windows.Forms.Label();
        _cmbTabanDrenaj = new System.Windows.Forms.ComboBox();
        lblDerzTan = new System.Windows.Forms.Label();
        txtDerzTan = new System.Windows.Forms.TextBox();
        lblDerzC = new System.Windows.Forms.Label();
        txtDerzC = new System.Windows.Forms.TextBox();
        _chkHatil = new System.Windows.Forms.CheckBox();
        lblHatilAralik = new System.Windows.Forms.Label();
        txtHatilAralik = new System.Windows.Forms.TextBox();
        lblHatilH = new System.Windows.Forms.Label();
        txtHatilH = new System.Windows.Forms.TextBox();
        lblHatilSeviyeNotu = new System.Windows.Forms.Label();
        _hatilSeviyeNotu = new System.Windows.Forms.Label();
        lblBos2 = new System.Windows.Forms.Label();
        lblHatilAciklama = new System.Windows.Forms.Label();
        lblCmbSaha = new System.Windows.Forms.Label();
        _cmbSaha = new System.Windows.Forms.ComboBox();
        lblBos3 = new System.Windows.Forms.Label();
        lblTabanAciklama = new System.Windows.Forms.Label();
        grpDeprem = new System.Windows.Forms.GroupBox();
        tlpDeprem = new System.Windows.Forms.TableLayoutPanel();
        lblSDS = new System.Windows.Forms.Label();
        txtSDS = new System.Windows.Forms.TextBox();
        lblCmbR = new System.Windows.Forms.Label();
        _cmbR = new System.Windows.Forms.ComboBox();
        grpKatsayi = new System.Windows.Forms.GroupBox();
        flpKatsayi = new System.Windows.Forms.FlowLayoutPanel();
        btnAyarlariAc = new System.Windows.Forms.Button();
        lblKatsayiNot = new System.Windows.Forms.Label();
        viz = new System.Windows.Forms.SplitContainer();
        pnlKesitGorsel = new System.Windows.Forms.Panel();
        _section = new RetainingSectionCanvas();
        lblKesitBaslik = new System.Windows.Forms.Label();
        pnl3BGorsel = new System.Windows.Forms.Panel();
        _perspective = new RetainingPerspectiveControl();
        lbl3BBaslik = new System.Windows.Forms.Label();
        menu = new System.Windows.Forms.MenuStrip();
        header = new System.Windows.Forms.Panel();
        headerFlow = new System.Windows.Forms.FlowLayoutPanel();
        btnSihirbaz = new System.Windows.Forms.Button();
        pnlBosluk = new System.Windows.Forms.Panel();
        _lblSeismic = new System.Windows.Forms.Label();
        tools = new System.Windows.Forms.ToolStrip();
        cepheBar = new System.Windows.Forms.Panel();
        _cephe = new RetainingCepheSeridi();
        status = new System.Windows.Forms.TableLayoutPanel();
        _liveBearing = new System.Windows.Forms.Label();
        _liveEcc = new System.Windows.Forms.Label();
        _liveSlide = new System.Windows.Forms.Label();
        _liveOver = new System.Windows.Forms.Label();
        _liveMseIc = new System.Windows.Forms.Label();
        _liveDonati = new System.Windows.Forms.Label();
        _liveMessage = new System.Windows.Forms.Label();
        mnuYeniAlternatif = new System.Windows.Forms.ToolStripMenuItem();
        mnuKopyala = new System.Windows.Forms.ToolStripMenuItem();
        mnuSil = new System.Windows.Forms.ToolStripMenuItem();
        mnuSihirbaz = new System.Windows.Forms.ToolStripMenuItem();
        mnuDuvarlarAyrac = new System.Windows.Forms.ToolStripSeparator();
        mnuDxfKesitOku = new System.Windows.Forms.ToolStripMenuItem();
        mnuKesitTablosu = new System.Windows.Forms.ToolStripMenuItem();
        mnuDuvarlarAyrac2 = new System.Windows.Forms.ToolStripSeparator();
        mnuDuvarSablonExcel = new System.Windows.Forms.ToolStripMenuItem();
        mnuDuvarIceAktarExcel = new System.Windows.Forms.ToolStripMenuItem();
        mnuDuvarlarAyrac3 = new System.Windows.Forms.ToolStripSeparator();
        mnuTopluToptan = new System.Windows.Forms.ToolStripMenuItem();
        mnuDuvarlar = new System.Windows.Forms.ToolStripMenuItem();
        mnuZeminAktar = new System.Windows.Forms.ToolStripMenuItem();
        mnuVeri = new System.Windows.Forms.ToolStripMenuItem();
        mnuAktifCoz = new System.Windows.Forms.ToolStripMenuItem();
        mnuTumunuCoz = new System.Windows.Forms.ToolStripMenuItem();
        mnuToptan = new System.Windows.Forms.ToolStripMenuItem();
        mnuBilanco = new System.Windows.Forms.ToolStripMenuItem();
        mnuOturma = new System.Windows.Forms.ToolStripMenuItem();
        mnuAltTabaka = new System.Windows.Forms.ToolStripMenuItem();
        mnuNewmark = new System.Windows.Forms.ToolStripMenuItem();
        mnuMseIc = new System.Windows.Forms.ToolStripMenuItem();
        mnuDenetim = new System.Windows.Forms.ToolStripMenuItem();
        mnuGrafikler = new System.Windows.Forms.ToolStripMenuItem();
        mnuBetonarme = new System.Windows.Forms.ToolStripMenuItem();
        mnuBetonarmeDetay = new System.Windows.Forms.ToolStripMenuItem();
        mnuAnaliz = new System.Windows.Forms.ToolStripMenuItem();
        mnuTopluOzet = new System.Windows.Forms.ToolStripMenuItem();
        mnuMetraj = new System.Windows.Forms.ToolStripMenuItem();
        mnuPlaxis = new System.Windows.Forms.ToolStripMenuItem();
        mnuWordAktif = new System.Windows.Forms.ToolStripMenuItem();
        mnuWordToplu = new System.Windows.Forms.ToolStripMenuItem();
        mnuDxfAktar = new System.Windows.Forms.ToolStripMenuItem();
        mnuDxfToplu = new System.Windows.Forms.ToolStripMenuItem();
        mnuPafta = new System.Windows.Forms.ToolStripMenuItem();
        mnuRapor = new System.Windows.Forms.ToolStripMenuItem();
        mnuCizim = new System.Windows.Forms.ToolStripMenuItem();
        mnuAyarlar = new System.Windows.Forms.ToolStripMenuItem();
        _btnFit = new System.Windows.Forms.ToolStripButton();
        tsAyrac1 = new System.Windows.Forms.ToolStripSeparator();
        _btnAnalyze = new System.Windows.Forms.ToolStripButton();
        _btnAll = new System.Windows.Forms.ToolStripButton();
        _btnGlobal = new System.Windows.Forms.ToolStripButton();
        _btnGlobalTumu = new System.Windows.Forms.ToolStripButton();
        _btnBilanco = new System.Windows.Forms.ToolStripButton();
        _btnOturma = new System.Windows.Forms.ToolStripButton();
        _btnGrafik = new System.Windows.Forms.ToolStripButton();
        _btnBetonarme = new System.Windows.Forms.ToolStripButton();
        tsAyrac2 = new System.Windows.Forms.ToolStripSeparator();
        _btnPlaxis = new System.Windows.Forms.ToolStripButton();
        ((System.ComponentModel.ISupportInitialize)main).BeginInit();
        ((System.ComponentModel.ISupportInitialize)_gabionRows).BeginInit();
        ((System.ComponentModel.ISupportInitialize)_kuyuRows).BeginInit();
        ((System.ComponentModel.ISupportInitialize)_ankrajRows).BeginInit();
        ((System.ComponentModel.ISupportInitialize)_ankrajAlt).BeginInit();
        ((System.ComponentModel.ISupportInitialize)_soilLayers).BeginInit();
        ((System.ComponentModel.ISupportInitialize)_loads).BeginInit();
        ((System.ComponentModel.ISupportInitialize)viz).BeginInit();
        main.Panel1.SuspendLayout();
        main.Panel2.SuspendLayout();
        main.SuspendLayout();
        tabGirdi.SuspendLayout();
        pgDuvar.SuspendLayout();
        flpDuvar.SuspendLayout();
        systemGroup.SuspendLayout();
        systemLayout.SuspendLayout();
        tlpSistem.SuspendLayout();
        thumbBox.SuspendLayout();
        commonGroup.SuspendLayout();
        tlpBoyutlar.SuspendLayout();
        _stoneGroup.SuspendLayout();
        tlpTas.SuspendLayout();
        _rcGroup.SuspendLayout();
        tlpBetonarme.SuspendLayout();
        flpPayandalar.SuspendLayout();
        _gabionGroup.SuspendLayout();
        gabionLayout.SuspendLayout();
        tlpGabionUst.SuspendLayout();
        gabionBottom.SuspendLayout();
        gabionButtons.SuspendLayout();
        _kuyuGroup.SuspendLayout();
        kuyuLayout.SuspendLayout();
        tlpKuyuUst.SuspendLayout();
        kuyuBottom.SuspendLayout();
        kuyuButtons.SuspendLayout();
        _ankrajGroup.SuspendLayout();
        ankrajLayout.SuspendLayout();
        ankrajBottom.SuspendLayout();
        ankrajIkili.SuspendLayout();
        ankrajButtons.SuspendLayout();
        _mseGroup.SuspendLayout();
        tlpMse.SuspendLayout();
        pgZemin.SuspendLayout();
        tlpZemin.SuspendLayout();
        layerGroup.SuspendLayout();
        layerButtons.SuspendLayout();
        _backfillGroup.SuspendLayout();
        tlpDolgu.SuspendLayout();
        _araziGroup.SuspendLayout();
        tlpArazi.SuspendLayout();
        pgSuYuk.SuspendLayout();
        tlpSuYuk.SuspendLayout();
        grpSu.SuspendLayout();
        tlpSu.SuspendLayout();
        pnlYassYok.SuspendLayout();
        grpSursarj.SuspendLayout();
        loadButtons.SuspendLayout();
        pgAnaliz.SuspendLayout();
        flpAnaliz.SuspendLayout();
        grpMalzeme.SuspendLayout();
        tlpMalzeme.SuspendLayout();
        grpTaban.SuspendLayout();
        tlpTaban.SuspendLayout();
        grpDeprem.SuspendLayout();
        tlpDeprem.SuspendLayout();
        grpKatsayi.SuspendLayout();
        flpKatsayi.SuspendLayout();
        viz.Panel1.SuspendLayout();
        viz.Panel2.SuspendLayout();
        viz.SuspendLayout();
        pnlKesitGorsel.SuspendLayout();
        pnl3BGorsel.SuspendLayout();
        menu.SuspendLayout();
        header.SuspendLayout();
        headerFlow.SuspendLayout();
        pnlBosluk.SuspendLayout();
        tools.SuspendLayout();
        cepheBar.SuspendLayout();
        status.SuspendLayout();
        SuspendLayout();
        main.Panel1.Controls.Add(tabGirdi);
        main.Panel2.Controls.Add(viz);

        main.Dock = System.Windows.Forms.DockStyle.Fill;
        main.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;

        main.Location = new System.Drawing.Point(0, 0);

        main.Size = new System.Drawing.Size(1460, 754);

        main.SplitterDistance = 546;

        main.TabIndex = 5;

        main.Name = "main";

        tabGirdi.TabPages.Add(pgDuvar);
        tabGirdi.TabPages.Add(pgZemin);
        tabGirdi.TabPages.Add(pgSuYuk);
        tabGirdi.TabPages.Add(pgAnaliz);

        tabGirdi.Dock = System.Windows.Forms.DockStyle.Fill;

        tabGirdi.Location = new System.Drawing.Point(0, 0);
        tabGirdi.Padding = new System.Drawing.Point(12, 5);
        tabGirdi.SelectedIndex = 0;

        tabGirdi.Size = new System.Drawing.Size(546, 754);

        tabGirdi.TabIndex = 0;

        tabGirdi.Name = "tabGirdi";

        pgDuvar.Controls.Add(flpDuvar);
        pgDuvar.BackColor = System.Drawing.Color.FromArgb(247, 249, 251);
        pgDuvar.Location = new System.Drawing.Point(4, 34);
        pgDuvar.Padding = new System.Windows.Forms.Padding(8);

        pgDuvar.Size = new System.Drawing.Size(538, 716);

        pgDuvar.TabIndex = 0;

        pgDuvar.Text = "Duvar Parametreleri";

        pgDuvar.Name = "pgDuvar";

        flpDuvar.Controls.Add(systemGroup);
        flpDuvar.Controls.Add(commonGroup);
        flpDuvar.Controls.Add(_stoneGroup);
        flpDuvar.Controls.Add(_rcGroup);
        flpDuvar.Controls.Add(_gabionGroup);
        flpDuvar.Controls.Add(_kuyuGroup);
        flpDuvar.Controls.Add(_ankrajGroup);
        flpDuvar.Controls.Add(_mseGroup);

        flpDuvar.AutoScroll = true;
        flpDuvar.Dock = System.Windows.Forms.DockStyle.Fill;
        flpDuvar.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;

        flpDuvar.Location = new System.Drawing.Point(8, 8);
        flpDuvar.Padding = new System.Windows.Forms.Padding(0, 0, 4, 0);

        flpDuvar.Size = new System.Drawing.Size(522, 700);
        flpDuvar.WrapContents = false;

        flpDuvar.Resize += flpDuvar_Resize;

        flpDuvar.Name = "flpDuvar";

        systemGroup.Controls.Add(systemLayout);

        systemGroup.Location = new System.Drawing.Point(0, 0);
        systemGroup.Margin = new System.Windows.Forms.Padding(0, 0, 0, 8);
        systemGroup.Padding = new System.Windows.Forms.Padding(8);

        systemGroup.Size = new System.Drawing.Size(500, 132);

        systemGroup.Text = "SİSTEM / DUVAR TİPİ";

        systemGroup.Name = "systemGroup";

        systemLayout.Controls.Add(tlpSistem, 0, 0);
        systemLayout.Controls.Add(thumbBox, 1, 0);
        systemLayout.ColumnCount = 2;
        systemLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 62F));
        systemLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 38F));

        systemLayout.Dock = System.Windows.Forms.DockStyle.Fill;

        systemLayout.Location = new System.Drawing.Point(8, 24);
        systemLayout.RowCount = 1;

        systemLayout.Size = new System.Drawing.Size(484, 100);

        systemLayout.Name = "systemLayout";

        tlpSistem.Controls.Add(lblCmbType, 0, 0);
        tlpSistem.Controls.Add(_cmbType, 1, 0);
        tlpSistem.Controls.Add(lblCmbTemplate, 0, 1);
        tlpSistem.Controls.Add(_cmbTemplate, 1, 1);
        tlpSistem.ColumnCount = 2;
        tlpSistem.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 57F));
        tlpSistem.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 43F));

        tlpSistem.Dock = System.Windows.Forms.DockStyle.Fill;

        tlpSistem.Location = new System.Drawing.Point(8, 24);
        tlpSistem.RowCount = 2;

        tlpSistem.Size = new System.Drawing.Size(290, 58);
        tlpSistem.Tag = "olcu-tablosu";

        tlpSistem.Name = "tlpSistem";

        lblCmbType.Dock = System.Windows.Forms.DockStyle.Fill;

        lblCmbType.Location = new System.Drawing.Point(3, 2);
        lblCmbType.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);

        lblCmbType.Size = new System.Drawing.Size(159, 25);

        lblCmbType.Text = "Sistem";
        lblCmbType.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

        lblCmbType.Name = "lblCmbType";

        _cmbType.Dock = System.Windows.Forms.DockStyle.Fill;
        _cmbType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        _cmbType.Items.AddRange(new object[] { "Taş Duvar", "Betonarme İstinat", "Gabion Duvar", "Toprakarme (Şeritli)" });

        _cmbType.Location = new System.Drawing.Point(168, 3);
        _cmbType.Margin = new System.Windows.Forms.Padding(3, 3, 3, 2);

        _cmbType.Size = new System.Drawing.Size(118, 23);

        _cmbType.Name = "_cmbType";

        lblCmbTemplate.Dock = System.Windows.Forms.DockStyle.Fill;

        lblCmbTemplate.Location = new System.Drawing.Point(3, 31);
        lblCmbTemplate.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);

        lblCmbTemplate.Size = new System.Drawing.Size(159, 25);

        lblCmbTemplate.Text = "Duvar tipi / şablon";
        lblCmbTemplate.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

        lblCmbTemplate.Name = "lblCmbTemplate";

        _cmbTemplate.Dock = System.Windows.Forms.DockStyle.Fill;
        _cmbTemplate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;

        _cmbTemplate.Location = new System.Drawing.Point(168, 32);
        _cmbTemplate.Margin = new System.Windows.Forms.Padding(3, 3, 3, 2);

        _cmbTemplate.Size = new System.Drawing.Size(118, 23);

        _cmbTemplate.Name = "_cmbTemplate";

        thumbBox.Controls.Add(_thumb);
        thumbBox.BackColor = System.Drawing.Color.White;
        thumbBox.Dock = System.Windows.Forms.DockStyle.Fill;
        thumbBox.MinimumSize = new System.Drawing.Size(120, 90);
        thumbBox.Padding = new System.Windows.Forms.Padding(4);
        thumbBox.Size = new System.Drawing.Size(168, 94);
        thumbBox.Name = "thumbBox";

        _thumb.Dock = System.Windows.Forms.DockStyle.Fill;
        _thumb.Location = new System.Drawing.Point(4, 4);
        _thumb.Size = new System.Drawing.Size(160, 86);
        _thumb.Name = "_thumb";

        commonGroup.Controls.Add(tlpBoyutlar);

        commonGroup.Location = new System.Drawing.Point(0, 0);
        commonGroup.Margin = new System.Windows.Forms.Padding(0, 0, 0, 8);
        commonGroup.Padding = new System.Windows.Forms.Padding(8);

        commonGroup.Size = new System.Drawing.Size(500, 236);

        commonGroup.Text = "BOYUTLAR — DUVAR ÜST KOTU REFERANS";

        commonGroup.Name = "commonGroup";

        tlpBoyutlar.Controls.Add(lblH, 0, 0);
        tlpBoyutlar.Controls.Add(txtH, 1, 0);
        tlpBoyutlar.Controls.Add(lblB, 0, 1);
        tlpBoyutlar.Controls.Add(txtB, 1, 1);
        tlpBoyutlar.Controls.Add(lblDf, 0, 2);
        tlpBoyutlar.Controls.Add(txtDf, 1, 2);
        tlpBoyutlar.Controls.Add(lblRetSurf, 0, 3);
        tlpBoyutlar.Controls.Add(txtRetSurf, 1, 3);
        tlpBoyutlar.Controls.Add(lblDuvarL, 0, 4);
        tlpBoyutlar.Controls.Add(txtDuvarL, 1, 4);
        tlpBoyutlar.Controls.Add(lblCmbKotRef, 0, 5);
        tlpBoyutlar.Controls.Add(_cmbKotRef, 1, 5);
        tlpBoyutlar.Controls.Add(lblKotDeger, 0, 6);
        tlpBoyutlar.Controls.Add(txtKotDeger, 1, 6);
        tlpBoyutlar.ColumnCount = 2;
        tlpBoyutlar.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 57F));
        tlpBoyutlar.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 43F));

        tlpBoyutlar.Dock = System.Windows.Forms.DockStyle.Fill;

        tlpBoyutlar.Location = new System.Drawing.Point(8, 24);
        tlpBoyutlar.RowCount = 7;

        tlpBoyutlar.Size = new System.Drawing.Size(484, 197);
        tlpBoyutlar.Tag = "olcu-tablosu";

        tlpBoyutlar.Name = "tlpBoyutlar";

        lblH.Dock = System.Windows.Forms.DockStyle.Fill;

        lblH.Location = new System.Drawing.Point(3, 2);
        lblH.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);

        lblH.Size = new System.Drawing.Size(269, 25);

        lblH.Text = "Duvar yüksekliği H — TOPLAM, temel dahil (m)";
        lblH.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

        lblH.Name = "lblH";

        txtH.Dock = System.Windows.Forms.DockStyle.Fill;

        txtH.Location = new System.Drawing.Point(278, 3);
        txtH.Margin = new System.Windows.Forms.Padding(3, 3, 3, 2);

        txtH.Size = new System.Drawing.Size(202, 23);

        txtH.Tag = "H";
        txtH.Text = "4";

        txtH.Name = "txtH";

        lblB.Dock = System.Windows.Forms.DockStyle.Fill;

        lblB.Location = new System.Drawing.Point(3, 30);
        lblB.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);

        lblB.Size = new System.Drawing.Size(269, 25);

        lblB.Text = "Taban genişliği B (m)";
        lblB.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

        lblB.Name = "lblB";

        txtB.Dock = System.Windows.Forms.DockStyle.Fill;

        txtB.Location = new System.Drawing.Point(278, 31);
        txtB.Margin = new System.Windows.Forms.Padding(3, 3, 3, 2);

        txtB.Size = new System.Drawing.Size(202, 23);

        txtB.Tag = "B";
        txtB.Text = "2,4";

        txtB.Name = "txtB";

        lblDf.Dock = System.Windows.Forms.DockStyle.Fill;

        lblDf.Location = new System.Drawing.Point(3, 58);
        lblDf.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);

        lblDf.Size = new System.Drawing.Size(269, 25);

        lblDf.Text = "Gömülme derinliği (m)";
        lblDf.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

        lblDf.Name = "lblDf";

        txtDf.Dock = System.Windows.Forms.DockStyle.Fill;

        txtDf.Location = new System.Drawing.Point(278, 59);
        txtDf.Margin = new System.Windows.Forms.Padding(3, 3, 3, 2);

        txtDf.Size = new System.Drawing.Size(202, 23);

        txtDf.Tag = "Df";
        txtDf.Text = "0,5";

        txtDf.Name = "txtDf";

        lblRetSurf.Dock = System.Windows.Forms.DockStyle.Fill;

        lblRetSurf.Location = new System.Drawing.Point(3, 86);
        lblRetSurf.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);

        lblRetSurf.Size = new System.Drawing.Size(269, 25);

        lblRetSurf.Text = "Arka zemin yüzeyi — duvar üstünden (m)";
        lblRetSurf.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

        lblRetSurf.Name = "lblRetSurf";

        txtRetSurf.Dock = System.Windows.Forms.DockStyle.Fill;

        txtRetSurf.Location = new System.Drawing.Point(278, 87);
        txtRetSurf.Margin = new System.Windows.Forms.Padding(3, 3, 3, 2);

        txtRetSurf.Size = new System.Drawing.Size(202, 23);

        txtRetSurf.Tag = "retSurf";
        txtRetSurf.Text = "0";

        txtRetSurf.Name = "txtRetSurf";

        lblDuvarL.Dock = System.Windows.Forms.DockStyle.Fill;

        lblDuvarL.Location = new System.Drawing.Point(3, 114);
        lblDuvarL.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);

        lblDuvarL.Size = new System.Drawing.Size(269, 25);

        lblDuvarL.Text = "Duvar toplam uzunluğu L (m) — 0 = girilmedi";
        lblDuvarL.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

        lblDuvarL.Name = "lblDuvarL";

        txtDuvarL.Dock = System.Windows.Forms.DockStyle.Fill;

        txtDuvarL.Location = new System.Drawing.Point(278, 115);
        txtDuvarL.Margin = new System.Windows.Forms.Padding(3, 3, 3, 2);

        txtDuvarL.Size = new System.Drawing.Size(202, 23);

        txtDuvarL.Tag = "duvarL";
        txtDuvarL.Text = "0";

        txtDuvarL.Name = "txtDuvarL";

        lblCmbKotRef.Dock = System.Windows.Forms.DockStyle.Fill;

        lblCmbKotRef.Location = new System.Drawing.Point(3, 142);
        lblCmbKotRef.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);

        lblCmbKotRef.Size = new System.Drawing.Size(269, 25);

        lblCmbKotRef.Text = "Kot verilen nokta";
        lblCmbKotRef.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

        lblCmbKotRef.Name = "lblCmbKotRef";

        _cmbKotRef.Dock = System.Windows.Forms.DockStyle.Fill;
        _cmbKotRef.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        _cmbKotRef.Items.AddRange(new object[] { "Duvar üstü", "Arka zemin (dolgu tarafı)", "Ön zemin (kazı tarafı)" });

        _cmbKotRef.Location = new System.Drawing.Point(278, 143);
        _cmbKotRef.Margin = new System.Windows.Forms.Padding(3, 3, 3, 2);

        _cmbKotRef.Size = new System.Drawing.Size(202, 23);

        _cmbKotRef.Name = "_cmbKotRef";

        lblKotDeger.Dock = System.Windows.Forms.DockStyle.Fill;

        lblKotDeger.Location = new System.Drawing.Point(3, 171);
        lblKotDeger.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);

        lblKotDeger.Size = new System.Drawing.Size(269, 25);

        lblKotDeger.Text = "Kot (m) — 0 ve duvar üstü = göreli ±0,00";
        lblKotDeger.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

        lblKotDeger.Name = "lblKotDeger";

        txtKotDeger.Dock = System.Windows.Forms.DockStyle.Fill;

        txtKotDeger.Location = new System.Drawing.Point(278, 172);
        txtKotDeger.Margin = new System.Windows.Forms.Padding(3, 3, 3, 2);

        txtKotDeger.Size = new System.Drawing.Size(202, 23);

        txtKotDeger.Tag = "kotDeger";
        txtKotDeger.Text = "0";

        txtKotDeger.Name = "txtKotDeger";

        _stoneGroup.Controls.Add(tlpTas);

        _stoneGroup.Location = new System.Drawing.Point(0, 0);
        _stoneGroup.Margin = new System.Windows.Forms.Padding(0, 0, 0, 8);
        _stoneGroup.Padding = new System.Windows.Forms.Padding(8);

        _stoneGroup.Size = new System.Drawing.Size(500, 372);

        _stoneGroup.Text = "TAŞ DUVAR — KGM ABAK: K OKUNUR, B TÜRETİLİR";

        _stoneGroup.Name = "_stoneGroup";

        tlpTas.Controls.Add(lblT, 0, 0);
        tlpTas.Controls.Add(txtT, 1, 0);
        tlpTas.Controls.Add(lblCmbKgmAbak, 0, 1);
        tlpTas.Controls.Add(_cmbKgmAbak, 1, 1);
        tlpTas.Controls.Add(lblKgmRenvefen, 0, 2);
        tlpTas.Controls.Add(txtKgmRenvefen, 1, 2);
        tlpTas.Controls.Add(lblCmbKgmOn, 0, 3);
        tlpTas.Controls.Add(_cmbKgmOn, 1, 3);
        tlpTas.Controls.Add(lblCmbKgmArka, 0, 4);
        tlpTas.Controls.Add(_cmbKgmArka, 1, 4);
        tlpTas.Controls.Add(lblCmbKgmTaban, 0, 5);
        tlpTas.Controls.Add(_cmbKgmTaban, 1, 5);
        tlpTas.Controls.Add(lblStoneF, 0, 6);
        tlpTas.Controls.Add(txtStoneF, 1, 6);
        tlpTas.Controls.Add(lblStoneR, 0, 7);
        tlpTas.Controls.Add(txtStoneR, 1, 7);
        tlpTas.Controls.Add(lblTasTaban, 0, 8);
        tlpTas.Controls.Add(txtTasTaban, 1, 8);
        tlpTas.Controls.Add(lblBasH, 0, 9);
        tlpTas.Controls.Add(txtBasH, 1, 9);
        tlpTas.Controls.Add(lblBasB, 0, 10);
        tlpTas.Controls.Add(txtBasB, 1, 10);
        tlpTas.Controls.Add(_chkConcreteBase, 0, 11);
        tlpTas.Controls.Add(lblCbThk, 0, 12);
        tlpTas.Controls.Add(txtCbThk, 1, 12);
        tlpTas.Controls.Add(lblCbToe, 0, 13);
        tlpTas.Controls.Add(txtCbToe, 1, 13);
        tlpTas.Controls.Add(lblCbHeel, 0, 14);
        tlpTas.Controls.Add(txtCbHeel, 1, 14);
        tlpTas.Controls.Add(_chkTemelDonatisiz, 0, 15);
        tlpTas.Controls.Add(_chkTasPasifAnkraj, 0, 16);
        tlpTas.ColumnCount = 2;
        tlpTas.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 57F));
        tlpTas.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 43F));
        tlpTas.SetColumnSpan(_chkConcreteBase, 2);
        tlpTas.SetColumnSpan(_chkTemelDonatisiz, 2);
        tlpTas.SetColumnSpan(_chkTasPasifAnkraj, 2);
        tlpTas.Dock = System.Windows.Forms.DockStyle.Fill;

        tlpTas.Location = new System.Drawing.Point(8, 24);
        tlpTas.RowCount = 17;

        tlpTas.Size = new System.Drawing.Size(484, 447);
        tlpTas.Tag = "olcu-tablosu";

        tlpTas.Name = "tlpTas";

        lblT.Dock = System.Windows.Forms.DockStyle.Fill;

        lblT.Location = new System.Drawing.Point(3, 2);
        lblT.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);

        lblT.Size = new System.Drawing.Size(269, 25);

        lblT.Text = "Üst genişlik B — tepe (m, ≥0,50; 4.19'da K)";
        lblT.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

        lblT.Name = "lblT";

        txtT.Dock = System.Windows.Forms.DockStyle.Fill;

        txtT.Location = new System.Drawing.Point(278, 3);
        txtT.Margin = new System.Windows.Forms.Padding(3, 3, 3, 2);

        txtT.Size = new System.Drawing.Size(202, 23);

        txtT.Tag = "T";
        txtT.Text = "0,6";

        txtT.Name = "txtT";

        lblCmbKgmAbak.Dock = System.Windows.Forms.DockStyle.Fill;

        lblCmbKgmAbak.Location = new System.Drawing.Point(3, 30);
        lblCmbKgmAbak.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);

        lblCmbKgmAbak.Size = new System.Drawing.Size(269, 25);

        lblCmbKgmAbak.Text = "Karayolları abağı";
        lblCmbKgmAbak.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

        lblCmbKgmAbak.Name = "lblCmbKgmAbak";

        _cmbKgmAbak.Dock = System.Windows.Forms.DockStyle.Fill;
        _cmbKgmAbak.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        _cmbKgmAbak.Items.AddRange(new object[] { "Şekil 4.15 — harçlı, normal dolgu", "Şekil 4.18 — harçlı iksa", "Şekil 4.19-A — kuru, sert arazi", "Şekil 4.19-B — kuru, yumuşak arazi" });

        _cmbKgmAbak.Location = new System.Drawing.Point(278, 31);
        _cmbKgmAbak.Margin = new System.Windows.Forms.Padding(3, 3, 3, 2);

        _cmbKgmAbak.Size = new System.Drawing.Size(202, 23);

        _cmbKgmAbak.Name = "_cmbKgmAbak";

        lblKgmRenvefen.Dock = System.Windows.Forms.DockStyle.Fill;

        lblKgmRenvefen.Location = new System.Drawing.Point(3, 59);
        lblKgmRenvefen.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);

        lblKgmRenvefen.Size = new System.Drawing.Size(269, 25);

        lblKgmRenvefen.Text = "KGM duvar üstü şev/dolgu H (hesaplanan, m)";
        lblKgmRenvefen.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

        lblKgmRenvefen.Name = "lblKgmRenvefen";

        txtKgmRenvefen.Dock = System.Windows.Forms.DockStyle.Fill;

        txtKgmRenvefen.Location = new System.Drawing.Point(278, 60);
        txtKgmRenvefen.Margin = new System.Windows.Forms.Padding(3, 3, 3, 2);

        InitializeComponentPart2();
        InitializeComponentPart3();
        InitializeComponentPart4();
        InitializeComponentPart5();
        InitializeComponentPart6();
    }
}
