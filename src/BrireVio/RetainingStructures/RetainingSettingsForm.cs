/*
 * Builds the retaining-wall settings dialog. After the designer controls exist, the constructor
 * runs one binding method per tab. Each method loads values from the RetainingModuleSettings
 * instance into text boxes, check boxes and combo boxes, passing a string key with each text and
 * check box. The reinforcement part of the concrete tab also generates, for each rebar group, a
 * grid of standard diameters against placement positions, ticked from the currently allowed
 * diameters. Saving first checks the tie-bar inputs, and only if they pass are the edited values
 * applied and the dialog closed with OK. The custom tan δ box is the exception: it writes back as
 * soon as it loses focus.
 */
using System.Globalization;
using System.Linq;
using QuadeLin.Ortak;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
namespace BrireVio.RetainingStructures;

/// <summary>
/// Istinat Duvari analiz + rapor ayar penceresi. Parametreler kategoriye gore sekmelere
/// ayrilir.
/// </summary>
public sealed partial class RetainingSettingsForm : Form
{
    /// <summary>
    /// Settings object the dialog loads from. The tan δ leave handler and the save path write
    /// edited values back into this same object.
    /// </summary>
    private readonly RetainingModuleSettings _settings;
    /// <summary>
    /// Design-code selector created in GenelBagla rather than with the other controls, so it stays
    /// null until that method has run.
    /// </summary>
    private QuadeLin.Ortak.OrtakYonetmelikSecici _yonetmelik = null!;
    /// <summary>
    /// Text boxes looked up by string key. TasimaGucuBagla expects SayiBagla to have stored the tan
    /// δ box here under tdOzel. All tabs share this one dictionary, so a key reused on another tab
    /// would make two controls collide.
    /// </summary>
    private readonly Dictionary<string, TextBox> _boxes = new();
    private readonly Dictionary<string, CheckBox> _checks = new();
    /// <summary>
    /// One entry per rebar group built in BetonarmeBagla, pairing the group code with its diameter
    /// grid so each grid can be matched back to its group.
    /// </summary>
    private readonly List<(string DonatiKod, DataGridView Izgara)> _capIzgaralari = new();
    /// <summary>
    /// These control fields are declared with null! so nullable analysis accepts them. They must be
    /// assigned before any binding method reads them, which is why the constructor calls
    /// InitializeComponent first.
    /// </summary>
    private ComboBox cmbDinamikDagilim = null!;
    private CheckBox chkBindirmeSiklastir = null!;
    private ComboBox cmbYatayKademe = null!;
    private TextBox txtKancaInd = null!;
    private TextBox txtSarimInd = null!;
    private TabControl sekme = null!;
    private TabPage pgGenel = null!;
    private TableLayoutPanel tlpGenel = null!;
    private Label lblBilgiGenel1 = null!;
    private Label lblAyracGenel1 = null!;
    private Label lblGw = null!;
    private TextBox txtGw = null!;
    private Label lblAyracGenel2 = null!;
    private Label lblBilgiGenel2 = null!;
    private Label lblCmbMinYanal = null!;
    private ComboBox _cmbMinYanal = null!;
    private Label lblMinK = null!;
    private TextBox txtMinK = null!;
    private Label lblMinG = null!;
    private TextBox txtMinG = null!;
    private Label lblMin = null!;
    private TextBox txtMin = null!;
    private Label lblBilgiGenel3 = null!;
    private CheckBox chkMinCatlak = null!;
    private Label lblBilgiGenel4 = null!;
    private Label lblGrid = null!;
    private TextBox txtGrid = null!;
    private Label lblAyracGenel3 = null!;
    private Label lblT167a = null!;
    private TextBox txtT167a = null!;
    private Label lblT167b = null!;
    private TextBox txtT167b = null!;
    private Label lblBilgiGenel5 = null!;
    private Label lblAyracGenel4 = null!;
    private CheckBox chkCrack = null!;
    private CheckBox chkWater = null!;
    private Label lblAyracGenel5 = null!;
    private Label lblCizW = null!;
    private TextBox txtCizW = null!;
    private Label lblTekL = null!;
    private TextBox txtTekL = null!;
    private TabPage pgGuvenlikKatsayilari = null!;
    private TableLayoutPanel tlpGuvenlikKatsayilari = null!;
    private Label lblBilgiGuvenlikKatsayilari1 = null!;
    private Label lblAyracGuvenlikKatsayilari1 = null!;
    private Label lblDev = null!;
    private TextBox txtDev = null!;
    private Label lblSlide = null!;
    private TextBox txtSlide = null!;
    private Label lblAyracGuvenlikKatsayilari2 = null!;
    private Label lblDevSt = null!;
    private TextBox txtDevSt = null!;
    private Label lblSlideSt = null!;
    private TextBox txtSlideSt = null!;
    private Label lblAyracGuvenlikKatsayilari3 = null!;
    private Label lblPass = null!;
    private TextBox txtPass = null!;
    private Label lblBear = null!;
    private TextBox txtBear = null!;
    private Label lblAyracGuvenlikKatsayilari4 = null!;
    private CheckBox chkPassive = null!;
    private Label lblAdh = null!;
    private TextBox txtAdh = null!;
    private CheckBox chkBurunZemin = null!;
    private CheckBox chkDevPasif = null!;
    private TabPage pgTasimaGucu = null!;
    private TableLayoutPanel tlpTasimaGucu = null!;
    private Label lblBilgiTasimaGucu1 = null!;
    private Label lblCmbYontem = null!;
    private ComboBox _cmbYontem = null!;
    private Label lblAdez = null!;
    private TextBox txtAdez = null!;
    private Label lblHAq = null!;
    private TextBox txtHAq = null!;
    private Label lblHAg = null!;
    private TextBox txtHAg = null!;
    private Label lblDfb = null!;
    private TextBox txtDfb = null!;
    private Label lblAyracTasimaGucu1 = null!;
    private CheckBox chkDepthF = null!;
    private CheckBox chkEgimF = null!;
    private CheckBox chkSuDer = null!;
    private Label lblAyracTasimaGucu2 = null!;
    private CheckBox chkNet = null!;
    private Label lblBilgiTasimaGucu2 = null!;
    private Label lblAyracTasimaGucu3 = null!;
    private Label lblCmbEks = null!;
    private ComboBox _cmbEks = null!;
    private Label lblBilgiTasimaGucu3 = null!;
    private CheckBox chkItkiDusey = null!;
    private Label lblBilgiTasimaGucu4 = null!;
    private CheckBox chkEgStatik = null!;
    private Label lblBilgiTasimaGucu5 = null!;
    private CheckBox chkAltTab = null!;
    private Label lblAlty = null!;
    private TextBox txtAlty = null!;
    private Label lblAyracTasimaGucu4 = null!;
    private Label lblCmbArayuz = null!;
    private ComboBox _cmbArayuz = null!;
    private Label lblTdOzel = null!;
    private Label lblNgama = null!;
    private ComboBox _cmbNgama = null!;
    private TextBox txtTdOzel = null!;
    private TabPage pgTasDuvar = null!;
    private TableLayoutPanel tlpTasDuvar = null!;
    private Label lblBilgiTasDuvar1 = null!;
    private Label lblStone = null!;
    private TextBox txtStone = null!;
    private Label lblAyracTasDuvar1 = null!;
    private Label lblYigmaFd = null!;
    private TextBox txtYigmaFd = null!;
    private Label lblBilgiTasDuvar2 = null!;
    private Label lblAyracTasDuvar2 = null!;
    private CheckBox chkBasTas = null!;
    private Label lblBilgiTasDuvar3 = null!;
    private TabPage pgBetonarme = null!;
    private TableLayoutPanel tlpBetonarme = null!;
    private Label lblBilgiBetonarme1 = null!;
    private Label lblConc = null!;
    private TextBox txtConc = null!;
    private Label lblBilgiBetonarme2 = null!;
    private Label lblAyracBetonarme1 = null!;
    private CheckBox chkK0Govde = null!;
    private Label lblBilgiBetonarme3 = null!;
    private Label lblAyracBetonarme2 = null!;
    private CheckBox chkKhW = null!;
    private Label lblBilgiBetonarme4 = null!;
    private CheckBox chkKhWBa = null!;
    private CheckBox chkKombGQE = null!;
    private Label lblBilgiBetonarme5 = null!;
    private CheckBox chkK0Drenajsiz = null!;
    private Label lblBilgiBetonarme6 = null!;
    private Label lblAyracBetonarme3 = null!;
    private CheckBox chkAralik5 = null!;
    private Label lblBilgiBetonarme7 = null!;
    private Label lblAyracBetonarme4 = null!;
    private CheckBox chkCirozGovde = null!;
    private Label lblCirozAdet = null!;
    private TextBox txtCirozAdet = null!;
    private Label lblCirozCap = null!;
    private TextBox txtCirozCap = null!;
    private CheckBox chkCirozDoseme = null!;
    private CheckBox chkCirozTemel = null!;
    private Label lblBilgiBetonarme8 = null!;
    private Label lblAyracBetonarme5 = null!;
    private Label lblBilgiBetonarme9 = null!;
    private Label lblBilgiBetonarme10 = null!;
    private Label lblDerzBaslik = null!;
    private Label lblDerzYuzey = null!;
    private ComboBox cmbDerzYuzey = null!;
    private Label lblDerzCap = null!;
    private TextBox txtDerzCap = null!;
    private CheckBox chkKilitVar = null!;
    private CheckBox chkBindirmeTekil = null!;
    private CheckBox chkSehpaVar = null!;
    private Label lblSehpaCap = null!;
    private TextBox txtSehpaCap = null!;
    private Label lblSehpaAdet = null!;
    private TextBox txtSehpaAdet = null!;
    private Label lblKilitB = null!;
    private TextBox txtKilitB = null!;
    private Label lblKilitD = null!;
    private TextBox txtKilitD = null!;
    private Label lblDokum = null!;
    private TextBox txtDokum = null!;
    private Label lblBilgiBetonarme11 = null!;
    private TabPage pgAnkraj = null!;
    private TabPage pgKuyuTemel = null!;
    private CheckBox chkKuyuDeprem = null!;
    private Label lblBilgiKuyu1 = null!;
    private Label lblBilgiKuyu2 = null!;
    private TableLayoutPanel tlpAnkraj = null!;
    private Label lblBilgiAnkraj1 = null!;
    private Label lblAnkD = null!;
    private TextBox txtAnkD = null!;
    private Label lblBilgiAnkraj2 = null!;
    private Label lblBilgiAnkraj3 = null!;
    private Label lblTasAnkGs = null!;
    private TextBox txtTasAnkGs = null!;
    private Label lblTasAnkGa = null!;
    private TextBox txtTasAnkGa = null!;
    private Label lblTasAnkKranz = null!;
    private TextBox txtTasAnkKranz = null!;
    private Label lblTasAnkTau = null!;
    private TextBox txtTasAnkTau = null!;
    private TabPage pgGabion = null!;
    private TableLayoutPanel tlpGabion = null!;
    private Label lblBilgiGabion1 = null!;
    private Label lblGabB = null!;
    private TextBox txtGabB = null!;
    private Label lblGabH = null!;
    private TextBox txtGabH = null!;
    private Label lblGabA = null!;
    private TextBox txtGabA = null!;
    private Label lblBilgiGabion2 = null!;
    private Label lblAyracGabion1 = null!;
    private Label lblGabGt = null!;
    private TextBox txtGabGt = null!;
    private Label lblGabN = null!;
    private TextBox txtGabN = null!;
    private Label lblBilgiGabion3 = null!;
    private Label lblAyracGabion2 = null!;
    private CheckBox chkBasGab = null!;
    private Label lblBilgiGabion4 = null!;
    private TabPage pgToprakarme = null!;
    private TableLayoutPanel tlpToprakarme = null!;
    private Label lblBilgiToprakarme1 = null!;
    private Label lblMse = null!;
    private TextBox txtMse = null!;
    private Label lblMsePhi = null!;
    private TextBox txtMsePhi = null!;
    private Label lblMseGs = null!;
    private TextBox txtMseGs = null!;
    private TabPage pgToptanGocme = null!;
    private TableLayoutPanel tlpToptanGocme = null!;
    private Label lblBilgiToptanGocme1 = null!;
    private Label lblGfs = null!;
    private TextBox txtGfs = null!;
    private Label lblGfd = null!;
    private TextBox txtGfd = null!;
    private CheckBox chkGomulu = null!;
    private Label lblBilgiToptanGocme2 = null!;
    private Label lblTgYonetir = null!;
    private ComboBox _cmbTgYonetir = null!;
    private Label lblTgYogunluk = null!;
    private ComboBox _cmbTgYogunluk = null!;
    private CheckBox chkTgKama = null!;
    private TabPage pgCizimDrenaj = null!;
    private TableLayoutPanel tlpCizimDrenaj = null!;
    private Label lblBilgiCizimDrenaj1 = null!;
    private Label lblAyracCizimDrenaj1 = null!;
    private CheckBox chkDrBoru = null!;
    private Label lblDrCap = null!;
    private TextBox txtDrCap = null!;
    private Label lblDrKot = null!;
    private TextBox txtDrKot = null!;
    private Label lblAyracCizimDrenaj2 = null!;
    private CheckBox chkBbVar = null!;
    private Label lblBbCap = null!;
    private TextBox txtBbCap = null!;
    private Label lblBbYat = null!;
    private TextBox txtBbYat = null!;
    private Label lblBbDus = null!;
    private TextBox txtBbDus = null!;
    private Label lblBbIlk = null!;
    private TextBox txtBbIlk = null!;
    private CheckBox chkBbSas = null!;
    private Label lblBbFil = null!;
    private TextBox txtBbFil = null!;
    private Label lblAyracCizimDrenaj3 = null!;
    private Label lblMtBind = null!;
    private TextBox txtMtBind = null!;
    private Label lblMtGro = null!;
    private TextBox txtMtGro = null!;
    private Label lblMtStok = null!;
    private TextBox txtMtStok = null!;
    private Label lblMtDilat = null!;
    private TextBox txtMtDilat = null!;
    private Label lblMtBind40 = null!;
    private TextBox txtMtBind40 = null!;
    private Label lblBilgiCizimDrenaj2 = null!;
    private Label lblBilgiCizimDrenaj3 = null!;
    private TabPage pgMaliyet = null!;
    private TableLayoutPanel tlpMaliyet = null!;
    private Label lblBilgiMaliyet1 = null!;
    private Label lblPb = null!;
    private TextBox txtPb = null!;
    private Label lblFBeton = null!;
    private TextBox txtFBeton = null!;
    private Label lblFDonati = null!;
    private TextBox txtFDonati = null!;
    private Label lblFKalip = null!;
    private TextBox txtFKalip = null!;
    private Label lblFTas = null!;
    private TextBox txtFTas = null!;
    private Label lblFImalat = null!;
    private TextBox txtFImalat = null!;
    private Label lblBilgiMaliyet2 = null!;
    private Panel alt = null!;
    private Button btnKaydet = null!;

    /// <summary>
    /// Binding runs in tab order, and every binding method dereferences control fields, so none of
    /// them may run before InitializeComponent. The well-foundation tab has a single check box,
    /// bound inline instead of through its own method.
    /// </summary>
    public RetainingSettingsForm(RetainingModuleSettings settings)
    {
        _settings = settings;
        InitializeComponent();
        GenelBagla();
        GuvenlikKatsayilariBagla();
        TasimaGucuBagla();
        TasDuvarBagla();
        BetonarmeBagla();
        AnkrajBagla();
        KutuBagla(chkKuyuDeprem, "kuyuDeprem", _settings.KuyuTemelDepremAnalizi);
        GabionBagla();
        ToprakarmeBagla();
        ToptanGocmeBagla();
        CizimDrenajBagla();
        MaliyetBagla();
    }

    /// <summary>
    /// Save gate. CirozHatasi returns a message when the tie-bar inputs are invalid and null
    /// otherwise. When there is a message, the warning is shown with this dialog as owner and the
    /// method returns, so nothing is applied and the form stays open for correction.
    /// </summary>
    private void btnKaydet_Click(object? sender, EventArgs e)
    {
        var hata = CirozHatasi();
        if (hata != null)
        {
            MessageBox.Show(this, hata, OrtakDil.K("Çiroz", Array.Empty<object>()),
                MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return;
        }
        // Apply runs before the result is set and the form is closed, so the settings already hold
        // the edited values when the dialog reports OK.
        Apply();
        DialogResult = DialogResult.OK;
        Close();
    }

    private void GenelBagla()
    {
        // The selector is built here because it takes the current design code from the settings.
        // It goes into row 2 of the general layout, spans both columns, and gets tab index 2 for
        // its place in keyboard order.
        _yonetmelik = new OrtakYonetmelikSecici("dayanma", _settings.TasarimYonetmeligi,
            660, false);
        tlpGenel.Controls.Add(_yonetmelik, 0, 2);
        _yonetmelik.TabIndex = 2;
        tlpGenel.SetColumnSpan(_yonetmelik, 2);

        SayiBagla(txtGw, "gw", _settings.GammaWater);

        // The enum value is cast straight to a list index, so the combo's items must stay in the
        // same order as the enum's values.
        ListeSec(_cmbMinYanal, (int)_settings.MinimumYanalMod);
        SayiBagla(txtMinK, "minK", _settings.MinimumYanalK);
        SayiBagla(txtMinG, "minG", _settings.MinimumYanalGamaEs);

        SayiBagla(txtMin, "min", _settings.MinimumLateralPressure);
        KutuBagla(chkMinCatlak, "minCatlak", _settings.MinimumBasincCatlakBolgesinde);

        SayiBagla(txtGrid, "grid", _settings.GridStep);

        SayiBagla(txtT167a, "t167a", _settings.Tablo167_R15);
        SayiBagla(txtT167b, "t167b", _settings.Tablo167_R20);
        KutuBagla(chkCrack, "crack", _settings.TensionCrackEnabled);
        KutuBagla(chkWater, "water", _settings.FillTensionCrackWithWater);
        SayiBagla(txtCizW, "cizW", _settings.CizgiselEsdegerGenislik);
        SayiBagla(txtTekL, "tekL", _settings.TekilEtkiUzunlugu);
    }

    /// <summary>
    /// Loads the resistance factors, each one beside its static counterpart (GammaRDev with
    /// GammaRDevStatic, GammaRSliding with GammaRSlidingStatic), plus the passive-resistance and
    /// base-adhesion options.
    /// </summary>
    private void GuvenlikKatsayilariBagla()
    {
        SayiBagla(txtDev, "dev", _settings.GammaRDev);
        SayiBagla(txtSlide, "slide", _settings.GammaRSliding);

        SayiBagla(txtDevSt, "devSt", _settings.GammaRDevStatic);
        SayiBagla(txtSlideSt, "slideSt", _settings.GammaRSlidingStatic);

        SayiBagla(txtPass, "pass", _settings.GammaRPassive);
        SayiBagla(txtBear, "bear", _settings.GammaRBearing);
        KutuBagla(chkPassive, "passive", _settings.IncludePassiveResistance);

        SayiBagla(txtAdh, "adh", _settings.TabanAdhezyonOrani);
        KutuBagla(chkBurunZemin, "burunZemin", _settings.BurunUstuZeminDahil);
        KutuBagla(chkDevPasif, "devPasif", _settings.DevrilmedePasifKatilsin);
    }

    /// <summary>
    /// Loads the bearing-capacity tab. Three of its combo boxes take enum values as indexes, and
    /// one takes a bool, so each item list must keep its order.
    /// </summary>
    private void TasimaGucuBagla()
    {
        ListeSec(_cmbYontem, (int)_settings.TasimaYontemi);
        // The Nγ choice is a bool shown as a two-item list. True selects index 1 and false selects
        // index 0, so the second item must be the method-dependent option.
        ListeSec(_cmbNgama, _settings.NgammaYontemeGore ? 1 : 0);
        SayiBagla(txtAdez, "adez", _settings.AdezyonOrani);
        SayiBagla(txtHAq, "hAq", _settings.HansenAlfaQ);
        SayiBagla(txtHAg, "hAg", _settings.HansenAlfaGama);
        SayiBagla(txtDfb, "dfb", _settings.BearingMaxDfOverB);

        KutuBagla(chkDepthF, "depthF", _settings.UseBearingDepthFactors);
        KutuBagla(chkEgimF, "egimF", _settings.TasimaEgimFaktorleri);
        KutuBagla(chkSuDer, "suDer", _settings.BearingWaterDepthEffect);

        KutuBagla(chkNet, "net", _settings.TasimaNetKontrol);
        // Like the other enum-backed lists, the eccentricity limit relies on item order matching
        // the enum values.
        ListeSec(_cmbEks, (int)_settings.DepremEksantrisiteSiniri);
        KutuBagla(chkItkiDusey, "itkiDusey", _settings.ItkiDuseyBileseniTasta);
        KutuBagla(chkEgStatik, "egStatik", _settings.TasimaEgiklikStatikYuklerle);

        KutuBagla(chkAltTab, "altTab", _settings.AltTabakaKontrolu);
        SayiBagla(txtAlty, "alty", _settings.AltTabakaYayilma);

        ListeSec(_cmbArayuz, (int)_settings.TabanArayuzu);
        SayiBagla(txtTdOzel, "tdOzel", _settings.TabanArayuzuTanDeltaOzel);
        // This lookup relies on the SayiBagla call just above having stored txtTdOzel under the
        // same key. If the keys did not match, the dictionary indexer would throw
        // KeyNotFoundException here.
        var tdKutu = _boxes["tdOzel"];
        // The box for a custom tan δ is enabled only when the user-defined interface option (index 4) is
        // selected. If the option list is reordered, this index must change with it.
        void arayuzDegisti(object? _, EventArgs __) => tdKutu.Enabled = _cmbArayuz.SelectedIndex == (int)RetainingTabanArayuzu.KullaniciTanimli;
        // A local function is used so the same handler can be both subscribed and called directly
        // on the next line.
        _cmbArayuz.SelectedIndexChanged += arayuzDegisti;
        // Calling the handler once by hand sets the box's starting enabled state from the loaded
        // interface choice. Subscribing alone would leave the box in its designer state until the
        // user first changed the list.
        arayuzDegisti(null, EventArgs.Empty);
        // Unlike the other fields, this value goes into the settings as soon as the box loses
        // focus, with the current setting passed as the fallback. It therefore reaches the
        // settings object even if the dialog is then closed without pressing save.
        tdKutu.Leave += (_, __) => _settings.TabanArayuzuTanDeltaOzel = V("tdOzel", _settings.TabanArayuzuTanDeltaOzel);
    }

    /// <summary>
    /// Loads the stone-wall tab: stone unit weight, masonry compressive strength and the
    /// stepped-base option.
    /// </summary>
    private void TasDuvarBagla()
    {
        SayiBagla(txtStone, "stone", _settings.StoneUnitWeight);
        SayiBagla(txtYigmaFd, "yigmaFd", _settings.YigmaBasincDayanimi);
        KutuBagla(chkBasTas, "basTas", _settings.BasamakZeminiTasta);
    }

    /// <summary>
    /// Loads the reinforced-concrete tab's scalar options. It then generates the reinforcement
    /// sub-tabs at run time, because their groups, positions and diameters come from
    /// RetainingDonati rather than from the designer.
    /// </summary>
    private void BetonarmeBagla()
    {
        SayiBagla(txtConc, "conc", _settings.ConcreteUnitWeight);
        KutuBagla(chkK0Govde, "k0Govde", _settings.GovdeTasarimiK0);
        KutuBagla(chkKhW, "khW", _settings.AtaletKhWDahil);
        KutuBagla(chkKhWBa, "khWBa", _settings.BetonarmeKhWDahil);
        KutuBagla(chkKombGQE, "kombGQE", _settings.BetonarmeKombinasyonGQE);
        // Replaces the designer caption of the G/Q combination box with a Turkish or English text
        // chosen through OrtakDil.Sec. This runs after KutuBagla and only sets Text, so the bound
        // checked state is untouched.
        chkKombGQE!.Text = OrtakDil.Sec(
            "Betonarme yük birleşimleri G/Q ayrık: 1,4G+1,6Q · G+Q+E · 0,9G+E (varsayılan KAPALI)",
            "Reinforced-concrete load combinations with separate G/Q: 1.4G+1.6Q · G+Q+E · 0.9G+E (default OFF)");
        KutuBagla(chkK0Drenajsiz, "k0Drenajsiz", _settings.DrenajsizKesitMinimumBasinc);
        KutuBagla(chkAralik5, "aralik5", _settings.DonatiAralik5Kati);
        KutuBagla(chkBindirmeTekil, "bindTekil", _settings.DusayBindirmeTekil);
        BindirmeSiklastirKutusuKur();
        DinamikDagilimKutusuKur();
        // GovdeDerziYuzeyi is passed directly as the index, so its stored value is a position in
        // cmbDerzYuzey's item list.
        ListeSec(cmbDerzYuzey, _settings.GovdeDerziYuzeyi);
        SayiBagla(txtDerzCap, "derzCap", _settings.DerzBagCapMm);
        // Dusey yan derz/kilit.
        KutuBagla(chkKilitVar, "kilitVar", _settings.GovdeKilitVar);
        SayiBagla(txtKilitB, "kilitB", _settings.GovdeKilitGenislikM);
        SayiBagla(txtKilitD, "kilitD", _settings.GovdeKilitDerinlikM);
        SayiBagla(txtDokum, "dokumAralik", _settings.GovdeDokumAraligiM);
        KutuBagla(chkCirozGovde, "cirozGovde", _settings.GovdeCirozu);
        SayiBagla(txtCirozAdet, "cirozAdet", _settings.CirozAdetM2);
        SayiBagla(txtCirozCap, "cirozCap", _settings.CirozCapMm);
        KutuBagla(chkCirozDoseme, "cirozDoseme", _settings.DosemeCirozu);
        KutuBagla(chkCirozTemel, "cirozTemel", _settings.TemelCirozu);
        KutuBagla(chkSehpaVar, "sehpaVar", _settings.SehpaVar);
        SayiBagla(txtSehpaCap, "sehpaCap", _settings.SehpaCapMm);
        SayiBagla(txtSehpaAdet, "sehpaAdet", _settings.SehpaAdetM2);
        // Nested tab control with one page per rebar group. It is added to the concrete layout
        // only after the loop has filled it.
        var donatiAltSekme = new TabControl
        {
            Dock = DockStyle.Fill,
            Margin = new Padding(3, 4, 3, 4)
        };
        foreach (var grup in RetainingDonati.Gruplar)
        {
            // This local sekme hides the form's sekme field inside the loop. It is the group's
            // page, not the main tab control.
            var sekme = new TabPage(grup.Ad);
            // Rows and columns are fixed by the data below, so adding and deleting rows is turned
            // off and the user can only tick cells.
            var izgara = new DataGridView
            {
                Dock = DockStyle.Fill,
                AllowUserToAddRows = false,
                AllowUserToDeleteRows = false,
                RowHeadersVisible = false,
                AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill,
                SelectionMode = DataGridViewSelectionMode.CellSelect
            };
            // The first column is a read-only label. The numeric diameter itself is kept in each
            // row's Tag.
            izgara.Columns.Add(new DataGridViewTextBoxColumn { Name = "cap", HeaderText = "Çap (mm)", ReadOnly = true });
            foreach (var konum in grup.Konumlar)
                izgara.Columns.Add(new DataGridViewCheckBoxColumn { Name = konum.Kod, HeaderText = konum.Ad });
            foreach (var cap in RetainingDonati.StandartCaplar)
            {
                // Formatting with the invariant culture keeps the digits in the Φ label
                // independent of the user's number settings.
                var satir = new List<object?> { "Φ" + cap.ToString(CultureInfo.InvariantCulture) };
                foreach (var konum in grup.Konumlar)
                {
                    var izinli = RetainingDonati.IzinliCaplar(_settings, grup.Kod, konum.Kod);
                    // An empty allowed list means no restriction, so the cell is ticked; otherwise
                    // only listed diameters are ticked. Example: if a position's allowed list is
                    // {12, 16}, the Φ12 and Φ16 cells are ticked and a Φ20 row stays clear. With
                    // an empty list, every row is ticked, Φ20 included.
                    satir.Add(izinli.Count == 0 || izinli.Contains(cap));
                }
                var i = izgara.Rows.Add(satir.ToArray());
                // The row keeps the diameter value so the grid can be read back without parsing
                // the Φ label.
                izgara.Rows[i].Tag = cap;
            }
            // A DataGridView check-box cell holds its new value as an uncommitted edit until the
            // cell loses focus. Committing on every dirty change makes each click take effect at
            // once, so a tick made just before pressing save is not lost.
            izgara.CurrentCellDirtyStateChanged += (_, _) =>
            {
                if (izgara.IsCurrentCellDirty)
                    izgara.CommitEdit(DataGridViewDataErrorContexts.Commit);
            };
            sekme.Controls.Add(izgara);
            donatiAltSekme.TabPages.Add(sekme);
            _capIzgaralari.Add((grup.Kod, izgara));
        }
        // Placed in row 25 of the concrete layout across both columns, with tab index 28 for its
        // place in keyboard order.
        tlpBetonarme.Controls.Add(donatiAltSekme, 0, 25);
        donatiAltSekme.TabIndex = 28;
        tlpBetonarme.SetColumnSpan(donatiAltSekme, 2);
    }
}
