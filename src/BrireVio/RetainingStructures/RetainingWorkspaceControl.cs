/*
 * Hosts the retaining-wall workspace as a WinForms user control: the constructor applies defaults,
 * builds the layout, registers inputs, configures the soil-layer and load grids, the analysis tab
 * and two split containers, wires handlers and then loads a default module model. LoadModuleData
 * is the entry point for swapping in a model. It normalises the model, gives each wall a project
 * SDS where it has none, picks the active alternative and copies it into the inputs under the
 * _loading flag. It finishes with a full refresh. The Func-typed events let the host supply soils,
 * groundwater and project data on request, and ModuleDirty lets it hear about changes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace BrireVio.RetainingStructures
{
    public sealed partial class RetainingWorkspaceControl : UserControl
    {
        private const double EnKucukYukseklik = 0.5;
        private SplitContainer main, viz;
        private TabControl tabGirdi;
        private TabPage pgDuvar, pgZemin, pgSuYuk, pgAnaliz;
        private TableLayoutPanel tlpZemin, tlpSuYuk, tlpMse, tlpSistem, tlpBoyutlar, tlpTas, tlpBetonarme, tlpTaban, tlpMalzeme, tlpDeprem, tlpSu, tlpDolgu, systemLayout, tlpArazi;
        private Panel pnlYassYok;
        private FlowLayoutPanel flpPayandalar, flpAnaliz, flpDuvar, flpKatsayi;
        private GroupBox grpSu, grpSursarj, grpMalzeme, grpTaban, grpDeprem, grpKatsayi, systemGroup, commonGroup, _stoneGroup, _rcGroup, _mseGroup, _gabionGroup, _kuyuGroup, _ankrajGroup, layerGroup, _backfillGroup, _araziGroup;
        private DataGridView _gabionRows, _kuyuRows, _ankrajRows, _ankrajAlt, _soilLayers, _loads;
        private Panel gabionBottom, kuyuBottom, ankrajBottom, header, pnlKesitGorsel, pnl3BGorsel, pnlBosluk, thumbBox, cepheBar;
        private TableLayoutPanel gabionLayout, kuyuLayout, ankrajLayout, ankrajIkili, status;
        private TableLayoutPanel tlpGabionUst, tlpKuyuUst;
        private FlowLayoutPanel headerFlow, gabionButtons, kuyuButtons, ankrajButtons, layerButtons, loadButtons;
        private RetainingSectionCanvas _section;
        private RetainingPerspectiveControl _perspective;
        private RetainingCepheSeridi _cephe;
        private RetainingTemplateThumb _thumb;
        private RetainingNewmarkSonucu _newmarkSon;
        private System.Windows.Forms.Timer _newmarkTimer;
        private DataGridView _ankrajSonOdak;
        private TableLayoutPanel _araziTable;
        private FlowLayoutPanel _wallFlow;
        private bool _genislikAyarlaniyor;
        private Label lblMseHasirT, lblMseHasirSt, lblMseGeoAlfa, lblMseGeoFs, lblMseBag, lblMseYontem, lblMsePga, lblMseS1, lblMseFpga, lblMseFv, lblMseAB, lblMseBoyTel, lblMseCRcr, lblMseRFdYuz, lblMsePolimer;
        private TextBox txtMseHasirT, txtMseHasirSt, txtMseGeoAlfa, txtMseGeoFs, txtMseBag, txtMsePga, txtMseS1, txtMseFpga, txtMseFv, txtMseBoyTel, txtMseCRcr, txtMseRFdYuz;
        private ComboBox _cmbMseYontem, _cmbMsePolimer;
        private CheckBox _chkMseAB, _chkFbBaglanti, _chkRbBaglanti;
        private Label lblMseYapi;
        private CheckBox _chkMseYapi;
        private string _donatiDetayDamga;
        private DemirListesiSonucu _donatiDetaySon;
        private System.Windows.Forms.Timer _donatiDetayTimer;

        private Label lblCmbType, lblCmbTemplate, lblH, lblB, lblDf, lblRetSurf, lblDuvarL, lblCmbKotRef, lblKotDeger;
        private Label lblT, lblCmbKgmAbak, lblKgmRenvefen, lblCmbKgmOn, lblCmbKgmArka, lblCmbKgmTaban, lblStoneF, lblStoneR, lblTasTaban, lblBasH, lblBasB, lblCbThk, lblCbToe, lblCbHeel;
        private Label lblTb, lblToe, lblHeel, lblStemT, lblC21, lblC22, lblStemB, lblPayandalar, lblFbProj, lblFbTop, lblFbWeb, lblFbSpc, lblRbProj, lblRbTop, lblRbWeb, lblRbSpc, lblKeyW, lblKeyD, lblKeyX, lblRsDepth, lblRsLen, lblRsThk;
        private Label lblCmbGabionProfile, lblGabW, lblGabH, lblGabL, lblGabTan, lblGabC, lblGabionNot;
        private Label lblKuyuAciklama, lblKuyuBt, lblKuyuHt, lblKuyuN, lblKuyuE, lblKuyuHy, lblKuyuMo, lblChkKuyuPasifTavan, lblAnkrajAciklama;
        private Label lblMseL, lblMseSv, lblMseSh, lblMseBatter, lblCmbMseFacing, lblMseFt, lblMseFh, lblCmbMseDonati, lblMseB, lblMseT, lblMseKor, lblMseFy, lblMseCu, lblMseTult, lblMseRFid, lblMseRFcr, lblMseRFd;
        private Label lblRenkNot, lblBfName, lblBfGamma, lblBfGammaSat, lblBfPhi, lblBfC, lblCmbBfDelta, lblBfSlope, lblBfWidth;
        private Label lblCmbGround, lblBeta, lblGL1, lblGRise, lblDepth3D, lblAnoBoylari;
        private Label lblPnlYassYok, lblWaterR, lblWaterP, lblCmbGecirimlilik;
        private Label lblCmbBeton, lblCmbDonati, lblPasCm, lblCmbHatilBeton, lblBos1, _lblMalzeme;
        private Label lblCmbTabanDrenaj, lblDerzTan, lblDerzC, lblHatilAralik, lblHatilH, lblHatilSeviyeNotu, _hatilSeviyeNotu, lblBos2, lblHatilAciklama, lblCmbSaha, lblBos3, lblTabanAciklama;
        private Label lblSDS, lblCmbR, lblKatsayiNot, lblKesitBaslik, lbl3BBaslik, _lblSeismic;
        private Label _liveBearing, _liveEcc, _liveSlide, _liveOver, _liveMseIc, _liveDonati, _liveMessage;

        private TextBox txtH, txtB, txtDf, txtRetSurf, txtDuvarL, txtKotDeger;
        private TextBox txtT, txtKgmRenvefen, txtStoneF, txtStoneR, txtTasTaban, txtBasH, txtBasB, txtCbThk, txtCbToe, txtCbHeel;
        private TextBox txtTb, txtToe, txtHeel, txtStemT, txtC21, txtC22, txtStemB, txtFbProj, txtFbTop, txtFbWeb, txtFbSpc, txtRbProj, txtRbTop, txtRbWeb, txtRbSpc, txtKeyW, txtKeyD, txtKeyX, txtRsDepth, txtRsLen, txtRsThk;
        private TextBox txtGabW, txtGabH, txtGabL, txtGabTan, txtGabC;
        private TextBox txtKuyuBt, txtKuyuHt, txtKuyuN, txtKuyuE, txtKuyuHy, txtKuyuMo;
        private TextBox txtMseL, txtMseSv, txtMseSh, txtMseBatter, txtMseFt, txtMseFh, txtMseB, txtMseT, txtMseKor, txtMseFy, txtMseCu, txtMseTult, txtMseRFid, txtMseRFcr, txtMseRFd;
        private TextBox txtBfName, txtBfGamma, txtBfGammaSat, txtBfPhi, txtBfC, txtBfSlope, txtBfWidth;
        private TextBox txtBeta, txtGL1, txtGRise, txtDepth3D, txtAnoBoylari;
        private TextBox txtWaterR, txtWaterP, txtPasCm, txtDerzTan, txtDerzC, txtHatilAralik, txtHatilH, txtSDS;

        private ComboBox _cmbType, _cmbTemplate, _cmbKotRef, _cmbKgmAbak, _cmbKgmOn, _cmbKgmArka, _cmbKgmTaban, _cmbGabionProfile, _cmbMseFacing, _cmbMseDonati;
        private ComboBox _cmbBfDelta, _cmbGround, _cmbGecirimlilik, _cmbBeton, _cmbDonati, _cmbHatilBeton, _cmbTabanDrenaj, _cmbSaha, _cmbR;
        private CheckBox _chkConcreteBase, _chkTemelDonatisiz, _chkFrontButtress, _chkRearButtress, _chkBaseKey, _chkRelief, _chkKuyuPasifTavan, _chkTasPasifAnkraj, _chkBackfill, _chkNoGroundwater, _chkHatil;
        private Button btnGabionSiraEkle, btnGabionSil, btnKademeEkle, btnKademeSil, btnAnkrajEkle, btnAnkrajSil;
        private Button btnTabakaEkle, btnTabakaBol, btnTabakaSil, btnGrZeminAl;
        private Button btnYukSonsuz, btnYukSerit, btnYukCizgi, btnYukNokta, btnYukSil, btnAyarlariAc, btnSihirbaz;

        private MenuStrip menu;
        private ToolStrip tools;
        private ToolStripMenuItem mnuYeniAlternatif, mnuKopyala, mnuSil, mnuSihirbaz, mnuDxfKesitOku, mnuKesitTablosu, mnuDuvarSablonExcel, mnuDuvarIceAktarExcel, mnuTopluToptan, mnuDuvarlar;
        private ToolStripMenuItem mnuZeminAktar, mnuVeri, mnuAktifCoz, mnuTumunuCoz, mnuToptan, mnuBilanco, mnuOturma, mnuAltTabaka, mnuNewmark, mnuMseIc, mnuDenetim, mnuGrafikler, mnuBetonarme, mnuBetonarmeDetay, mnuAnaliz;
        private ToolStripMenuItem mnuTopluOzet, mnuMetraj, mnuPlaxis, mnuWordAktif, mnuWordToplu, mnuDxfAktar, mnuDxfToplu, mnuPafta, mnuRapor, mnuCizim, mnuAyarlar;
        private ToolStripSeparator mnuDuvarlarAyrac, mnuDuvarlarAyrac2, mnuDuvarlarAyrac3, tsAyrac1, tsAyrac2;
        private ToolStripButton _btnFit, _btnAnalyze, _btnAll, _btnGlobal, _btnGlobalTumu, _btnBilanco, _btnOturma, _btnGrafik, _btnBetonarme, _btnPlaxis;

        /// <summary>
        /// Invoking a Func-typed event returns only the last attached handler's result, and with no
        /// handler attached the event field is null, so callers must check it before invoking.
        /// </summary>
        public event Func<List<RetainingSoil>> GeotechnicalSoilsRequested;
        /// <summary>
        /// The nullable tuple return lets a handler answer with null instead of a (bool, double)
        /// pair.
        /// </summary>
        public event Func<(bool, double)?> GeotechnicalWaterRequested;
        public event Func<BrireVio.Models.ProjectData> ProjectRequested;
        public event EventHandler ModuleDirty;

        /// <summary>
        /// Starts as a fresh instance so the field is never null before the first load;
        /// LoadModuleData also turns a null argument into a new instance.
        /// </summary>
        private RetainingModuleData _data = new();
        /// <summary>
        /// The alternative currently shown in the inputs, chosen in LoadModuleData by matching
        /// ActiveAlternativeId, otherwise the first alternative.
        /// </summary>
        private RetainingWallAlternative _wall;
        /// <summary>
        /// Set for the whole span in which LoadModuleData rewrites the model and the inputs, and
        /// cleared just before the final RefreshAll.
        /// </summary>
        private bool _loading;
        private bool _pendingLayerCommit;
        private bool _pendingLoadCommit;
        private bool _pendingGabionCommit;
        /// <summary>
        /// Delays are in milliseconds: a tip appears after 0.4 s, stays up to 20 s, and moving to
        /// another control reshows after 0.2 s.
        /// </summary>
        private readonly ToolTip _tip = new() { AutoPopDelay = 20000, InitialDelay = 400, ReshowDelay = 200 };
        private readonly Dictionary<string, TextBox> _inputs = new();
        private readonly Dictionary<string, Label> _inputLabels = new();
        private readonly Dictionary<string, TextBox> _textInputs = new();
        /// <summary>
        /// The weak table does not keep a wall alternative alive; once an alternative is
        /// unreachable elsewhere, its dictionary of string-keyed alternatives can be collected with
        /// it.
        /// </summary>
        private readonly ConditionalWeakTable<RetainingWallAlternative, Dictionary<string, RetainingWallAlternative>> _sablonHafiza = new();
        /// <summary>
        /// Ordinal comparison makes membership case-sensitive and culture-independent, and adding
        /// an existing string leaves the set unchanged.
        /// </summary>
        private readonly HashSet<string> _cuHayirImzalari = new(StringComparer.Ordinal);

        public RetainingWorkspaceControl()
        {
            VarsayilanAyarlariUygula();
            // The designer-created controls exist only after this call, so the toolbar and tab
            // styling and the field aliases below must follow it.
            InitializeComponent();
            RetainingGorunum.AracSeridiniKenarlikla(tools);
            RetainingGorunum.SekmeBelirgin(tabGirdi);
            Size = new Size(150, 150);
            // These copy references to designer-built panels into the working fields; run before
            // InitializeComponent, they would copy null.
            _wallFlow = flpDuvar;
            _araziTable = tlpArazi;

            // MSE iç stabilite alanlarını kur (başlangıçta görünmez; yöntem seçildiğinde gösterilir).
            MseEkAlanlariKur();

            GirdileriKaydet();
            DuvarSekmesiKur();
            ConfigureLayerGrid(_soilLayers);
            ConfigureLoadGrid();
            AnalizSekmesiKur();
            ConfigureVerticalSplit(main, 560, 430, 460);
            ConfigureVerticalSplit(viz, 700, 380, 320);
            Wire();
            // The default model is prepared with a project SDS of 1 and loaded with the same
            // value, so a wall whose Sds is zero or negative ends up with 1.
            _data.EnsureDefaults(1);
            LoadModuleData(_data, 1);
        }

        /// <summary>
        /// Replaces the whole model shown by the control: projectSds serves as the default for
        /// EnsureDefaults and as the fallback for walls without a positive Sds.
        /// </summary>
        public void LoadModuleData(RetainingModuleData data, double projectSds)
        {
            // Raised before any model or control changes so that the input rewriting below runs in
            // loading mode.
            _loading = true;
            // A null argument becomes an empty model, which EnsureDefaults then fills.
            _data = data ?? new RetainingModuleData();
            _data.EnsureDefaults(projectSds);
            // Only non-positive values are replaced: with projectSds 0.8, a wall with Sds 0 gets
            // 0.8 while one with 1.2 keeps 1.2; if projectSds is itself 0, such walls stay at 0.
            foreach (RetainingWallAlternative wall in _data.Alternatives)
            {
                if (wall.Sds <= 0) wall.Sds = projectSds;
            }

            // The alternative list is rebuilt from the new model before the active wall is chosen
            // from it.
            RefreshAlternativeList();
            // When no alternative matches ActiveAlternativeId, the code indexes the first
            // alternative, so the list must hold at least one wall here.
            _wall = _data.Alternatives.FirstOrDefault(w => w.Id == _data.ActiveAlternativeId) ?? _data.Alternatives[0];
            // Pushes the chosen wall's values into the input controls while _loading is still
            // true.
            LoadWallToInputs(false);
            // Cleared before RefreshAll so the final refresh runs outside loading mode.
            _loading = false;
            RefreshAll(false);
        }
    }
}
