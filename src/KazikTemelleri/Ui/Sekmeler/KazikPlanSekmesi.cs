/*
 * Drives the pile-plan tab as a WinForms user control. It holds a plan canvas, a section canvas, a
 * soil tab and several input pages, and all of them share one KazikPlanDurumu state object. The
 * constructor hides a fixed set of controls, fills the combo boxes, wires change handlers,
 * localizes description labels and binds the canvases to a default state. ProjeyiBagla later swaps
 * in a project's state and reloads the screen. Button handlers mostly forward to the plan canvas
 * or to helpers such as YerlesimiKur and OzetiGuncelle, then repaint and raise ProjeDegisti when
 * the project's content has changed.
 */
namespace KazikTemelleri.Ui.Sekmeler;

using System.Windows.Forms;
using QuadeLin.Cizim;
using QuadeLin.Ortak;
using KazikTemelleri.Domain;
using KazikTemelleri.Hesap;
using KazikTemelleri.Plan;

public sealed partial class KazikPlanSekmesi : UserControl
{
    private DataGridView sonucGridi;
    private Label sonucEtiketi;
    private bool yukleniyor;
    private SplitContainer anaBolucu;
    private SplitContainer cizimBolucu;
    private Panel planPaneli;
    private KazikPlanTuvali planTuvali;
    private Label planDurumEtiketi;
    private Panel kesitPaneli;
    private KesitTuvali kesitTuvali;
    private Label kesitEtiketi;
    private TabControl sayfalar;
    private TabPage zeminSayfasi;
    private ZeminSekmesi zeminSekmesi;
    private TabPage alanSayfasi;
    private TableLayoutPanel alanTablosu;
    private FlowLayoutPanel alanAkisi;
    private FlowLayoutPanel alanAracAkisi;
    private Label alanBaslikEtiketi;
    private Label alanAciklamaEtiketi;
    private Button alanDugmesi1;
    private Button alanDugmesi2;
    private Button alanDugmesi3;
    private Panel dikdortgenPaneli;
    private Label dikdortgenBaslikEtiketi;
    private Button dikdortgenDugmesi1;
    private Button dikdortgenDugmesi2;
    private FlowLayoutPanel dikdortgenGenislikAkisi;
    private Label dikdortgenGenislikEtiketi;
    private NumericUpDown dikdortgenGenislikNum;
    private FlowLayoutPanel dikdortgenBoyAkisi;
    private Label dikdortgenBoyEtiketi;
    private NumericUpDown dikdortgenBoyNum;
    private Button dikdortgenOlusturDugmesi;
    private Panel dairePaneli;
    private Label daireBaslikEtiketi;
    private FlowLayoutPanel daireAkisi1;
    private Label daireEtiketi1;
    private NumericUpDown daireNum1;
    private FlowLayoutPanel daireAkisi2;
    private Label daireEtiketi2;
    private NumericUpDown daireNum2;
    private FlowLayoutPanel daireDisAkisi;
    private Label daireDisEtiketi;
    private NumericUpDown daireDisNum;
    private FlowLayoutPanel daireIcAkisi;
    private Label daireIcEtiketi;
    private NumericUpDown daireIcNum;
    private Label daireAciklamaEtiketi;
    private Button daireOlusturDugmesi;
    private Label kenarBaslikEtiketi;
    private Label kenarAciklamaEtiketi;
    private Button kenarDugmesi1;
    private Button kenarDugmesi2;
    private DataGridView kenarGridi;
    private TabPage kazikSayfasi;
    private TableLayoutPanel kazikTablosu;
    private FlowLayoutPanel kazikAkisi;
    private FlowLayoutPanel kazikAracAkisi;
    private Label kazikBaslikEtiketi;
    private FlowLayoutPanel urunAkisi;
    private Label urunEtiketi;
    private ComboBox urunCb;
    private FlowLayoutPanel kritikDonatiTopAkisi;
    private Label kritikDonatiTopEtiketi;
    private NumericUpDown kritikDonatiTopNum;
    private FlowLayoutPanel kazikAkisi2;
    private Label kazikEtiketi2;
    private NumericUpDown kazikNum2;
    private FlowLayoutPanel kazikAkisi3;
    private Label kazikEtiketi3;
    private NumericUpDown kazikNum3;
    private FlowLayoutPanel sinifAkisi;
    private Label sinifEtiketi;
    private ComboBox sinifCb;
    private Label sinifAciklamaEtiketi;
    private FlowLayoutPanel donatiAkisi;
    private FlowLayoutPanel donatiSinifAkisi;
    private Label donatiSinifEtiketi;
    private ComboBox donatiSinifCb;
    private FlowLayoutPanel anaCapGrupAkisi;
    private FlowLayoutPanel anaCapAkisi;
    private Label anaCapEtiketi;
    private NumericUpDown anaCapNum;
    private CheckBox yatayOlusturChk;
    private Label donatiEtiketi;
    private Label donatiAciklamaEtiketi;
    private FlowLayoutPanel genisletImkansizAkisi;
    private Label genisletImkansizEtiketi;
    private CheckBox genisletImkansizChk;
    private FlowLayoutPanel genisletMaksAkisi;
    private Label genisletMaksEtiketi;
    private NumericUpDown genisletMaksNum;
    private FlowLayoutPanel yatayToleransAkisi;
    private Label yatayToleransEtiketi;
    private NumericUpDown yatayToleransNum;
    private FlowLayoutPanel etriyeSinifAkisi;
    private Label etriyeSinifEtiketi;
    private ComboBox etriyeSinifCb;
    private CheckBox pasoDoldurChk;
    private CheckBox genisletLimitliChk;
    private Label limitliLabel;
    private Label kazikAciklamaEtiketi;
    private Label gizliEtiket1;
    private FlowLayoutPanel gizliAkis1;
    private Label gizliEtiket2;
    private NumericUpDown gizliNum1;
    private FlowLayoutPanel gizliAkis2;
    private Label gizliEtiket3;
    private NumericUpDown gizliNum2;
    private Label gizliAciklamaEtiketi1;
    private FlowLayoutPanel gizliAkis3;
    private Label gizliEtiket4;
    private NumericUpDown gizliNum3;
    private Label gizliAciklamaEtiketi2;
    private FlowLayoutPanel cizimAyarAkisi;
    private Panel cizimAyarPaneli;
    private Label cizimAyarEtiketi;
    private CheckBox cizimAyarChk;
    private FlowLayoutPanel cizimAyarDeger1Akisi;
    private Label cizimAyarDeger1Etiketi;
    private NumericUpDown cizimAyarDeger1Num;
    private FlowLayoutPanel autoAkisi;
    private Label autoEtiketi;
    private ComboBox autoCb;
    private FlowLayoutPanel designerAkisi;
    private Label designerEtiketi;
    private ComboBox designerCb;
    private FlowLayoutPanel cizimAyarDeger2Akisi;
    private Label cizimAyarDeger2Etiketi;
    private NumericUpDown cizimAyarDeger2Num;
    private FlowLayoutPanel ekSecimAkisi;
    private Label ekSecimEtiketi;
    private ComboBox ekSecimCb;
    private Label gizliEtiket5;
    private Label cizimAyarNotEtiketi;
    private Label gizliEtiket6;
    private Button cizimAyarDugmesi;
    private Label gizliAciklamaEtiketi3;
    private Label cizimAyarSonucEtiketi;
    private FlowLayoutPanel kesitSecimAkisi;
    private Label kesitSecimEtiketi;
    private ComboBox kesitSecimCb;
    private FlowLayoutPanel kesitAkisi1;
    private Label kesitEtiketi1;
    private NumericUpDown kesitNum1;
    private FlowLayoutPanel kesitAkisi2;
    private Label kesitEtiketi2;
    private NumericUpDown kesitNum2;
    private FlowLayoutPanel kesitAkisi3;
    private Label kesitEtiketi3;
    private NumericUpDown kesitNum3;
    private FlowLayoutPanel kesitAkisi4;
    private Label kesitEtiketi4;
    private NumericUpDown kesitNum4;
    private FlowLayoutPanel dayanakAkisi;
    private Label dayanakEtiketi;
    private ComboBox dayanakCb;
    private Label dayanakNotEtiketi;
    private Label dayanakAciklamaEtiketi;
    private TextBox dayanakMetni;
    private FlowLayoutPanel tekilAkisi;
    private Label tekilEtiketi;
    private NumericUpDown tekilNum;
    private CheckBox tekilChk;
    private Label tekilAciklamaEtiketi;
    private Panel diziPaneli;
    private Button diziDugmesi1;
    private Button diziDugmesi2;
    private Label diziBaslikEtiketi;
    private Label diziAciklamaEtiketi;
    private Button diziDugmesi3;
    private Panel aralikPaneli;
    private Label aralikBaslikEtiketi;
    private Label aralikAciklamaEtiketi;
    private FlowLayoutPanel aralikAkisi1;
    private Label aralikEtiketi1;
    private NumericUpDown aralikNum1;
    private FlowLayoutPanel aralikAkisi2;
    private Label aralikEtiketi2;
    private NumericUpDown aralikNum2;
    private FlowLayoutPanel aralikAkisi3;
    private Label aralikEtiketi3;
    private NumericUpDown aralikNum3;
    private Button aralikDugmesi1;
    private Button aralikDugmesi2;
    private Label aralikNotEtiketi;
    private Panel gizliPanel;
    private Label gizliPanelBaslikEtiketi;
    private Label gizliPanelAciklamaEtiketi;
    private FlowLayoutPanel gizliPanelAkisi1;
    private Label gizliPanelEtiketi1;
    private NumericUpDown gizliPanelNum1;
    private FlowLayoutPanel gizliPanelAkisi2;
    private Label gizliPanelEtiketi2;
    private NumericUpDown gizliPanelNum2;
    private Button gizliPanelDugmesi1;
    private Button gizliPanelDugmesi2;
    private Label gizliPanelNotEtiketi;
    private Panel aktarPaneli;
    private Label aktarBaslikEtiketi;
    private Label aktarAciklamaEtiketi;
    private FlowLayoutPanel aktarAkisi1;
    private Label aktarEtiketi1;
    private TextBox aktarMetni1;
    private FlowLayoutPanel aktarDugmeAkisi;
    private Button aktarDugmesi1;
    private Button aktarDugmesi2;
    private Button aktarDugmesi3;
    private Button aktarDugmesi4;
    private FlowLayoutPanel aktarAkisi2;
    private Label aktarEtiketi2;
    private TextBox aktarMetni2;
    private FlowLayoutPanel aktarAkisi3;
    private Label aktarEtiketi3;
    private TextBox aktarMetni3;
    private Button aktarDugmesi5;
    private FlowLayoutPanel aktarAkisi4;
    private Label aktarEtiketi4;
    private TextBox aktarMetni4;
    private FlowLayoutPanel aktarAkisi5;
    private Label aktarEtiketi5;
    private TextBox aktarMetni5;
    private Button aktarDugmesi6;
    private Label aktarNotEtiketi;
    private TabPage cizimSayfasi;
    private TableLayoutPanel cizimTablosu;
    private FlowLayoutPanel cizimAkisi;
    private FlowLayoutPanel cizimAracAkisi;
    private Label cizimBaslikEtiketi;
    private Button cizimDugmesi1;
    private Button cizimDugmesi2;
    private Button cizimDugmesi3;
    private Button cizimDugmesi4;
    private Button cizimDugmesi5;
    private Label cizimNotEtiketi;
    private Button cizimDugmesi6;
    private CheckBox ortoKilidiChk;
    private CheckBox izgarayaYakalaChk;
    private CheckBox cizgiUcunaYakalaChk;
    private CheckBox numaraGosterChk;

    /// <summary>
    /// Raised after the foundation area is rebuilt from a template or piles are deleted, so the
    /// host learns that the project content changed.
    /// </summary>
    public event EventHandler? ProjeDegisti;

    public event EventHandler? ProjeNesnesiDegisti;
    public event EventHandler<string>? DurumMetni;

    /// <summary>
    /// Starts with a fresh state so the constructor can bind both canvases before any project
    /// exists; ProjeyiBagla later replaces this reference.
    /// </summary>
    private KazikPlanDurumu durum = new();
    /// <summary>
    /// Returns whichever state object is currently bound, so callers see the project state once
    /// ProjeyiBagla has run.
    /// </summary>
    public KazikPlanDurumu Durum => durum;
    public ZeminSekmesi Zemin => zeminSekmesi;

    public KazikPlanSekmesi()
    {
        // Must run first, because every control used below is created here; touching any field
        // before it would throw a NullReferenceException.
        InitializeComponent();
        // These controls are forced hidden at run time whatever their designer visibility, yet
        // they stay in the form and several still get handlers below.
        foreach (Control kontrol in new Control[]
        {
            gizliEtiket1, gizliAkis1, gizliAkis2, gizliAciklamaEtiketi1, gizliAkis3, gizliAciklamaEtiketi2,
            gizliEtiket5, gizliEtiket6, gizliAciklamaEtiketi3, gizliPanel, gizliPanelBaslikEtiketi,
            gizliPanelAciklamaEtiketi, gizliPanelAkisi1, gizliPanelAkisi2, gizliPanelDugmesi1,
            gizliPanelDugmesi2, gizliPanelNotEtiketi,
        })
        {
            kontrol.Visible = false;
        }

        // Called directly, with this as sender, to place both splitters once at construction; the
        // method has event-handler shape so it can also be hooked to resize events.
        BolucuKonumlariniAyarla(this, EventArgs.Empty);

        // Requires the combo to already hold at least one designer item, or setting index 0
        // throws; the Format handler is attached only afterwards.
        urunCb.SelectedIndex = 0;
        urunCb.FormattingEnabled = true;
        urunCb.Format += FarkliDepoOgeOtomatik;
        foreach (var sinif in Beton.Siniflar)
        {
            sinifCb.Items.Add(sinif);
        }

        // The default grade is selected before the SelectedIndexChanged handlers are attached, so
        // this initial choice does not fire them.
        sinifCb.SelectedItem = Varsayilanlar.MalzemeKalitesi;
        sinifCb.SelectedIndexChanged += FarkliKazikTemasiNumuneSecimiDegisti;
        foreach (var hazir in CelikSinifleri.Adlar)
        {
            donatiSinifCb.Items.Add(hazir);
        }

        // Appended after every preset steel name, so "Elle Gir" is always the last entry and index
        // 0 is the first preset when any exist.
        donatiSinifCb.Items.Add("Elle Gir");
        donatiSinifCb.SelectedIndex = 0;
        // Attached after the default index is set, for the same reason as the concrete grade
        // combo: the setup selection must not trigger the handler.
        donatiSinifCb.SelectedIndexChanged += OrnekCikisYerleriOneri;

        urunCb.SelectedIndexChanged += OrnekIcinCikisYerleriniSil;
        anaCapNum.ValueChanged += FarkliKazikTemasiOrnegiRenginiSecimiDegisti;
        yatayOlusturChk.CheckedChanged += FarkliKazikTemasiArkaPlanPikselAraligiSecimiDegisti;
        gizliNum2.ValueChanged += OrnekMeshBoyutSecimi;

        // The stirrup class combo gets the same preset list plus "Elle Gir", built independently
        // so each combo owns its own items.
        foreach (var hazir in CelikSinifleri.Adlar)
        {
            etriyeSinifCb.Items.Add(hazir);
        }

        etriyeSinifCb.Items.Add("Elle Gir");
        etriyeSinifCb.SelectedIndex = 0;

        // The type test keeps only CheckBox controls; all three listed are checkboxes, so each
        // gets the same CheckedChanged handler.
        foreach (Control k in new Control[] { genisletImkansizChk, pasoDoldurChk, genisletLimitliChk })
        {
            if (k is CheckBox cb)
            {
                cb.CheckedChanged += TasarimKanvasRengiDegisti;
            }
        }

        genisletMaksNum.ValueChanged += TasarimKanvasCizgisiDegisti;
        yatayToleransNum.ValueChanged += TasarimKanvasYazisiDegisti;
        etriyeSinifCb.SelectedIndexChanged += TasarimKanvasAyariDegisti;
        kritikDonatiTopNum.ValueChanged += OrnekKanvasStiliSecimi;
        // sinifCb now has a second SelectedIndexChanged handler; both run on each change, in the
        // order they were subscribed.
        sinifCb.SelectedIndexChanged += TasarımKirmiziKanvasDegisti;
        // The three draw-setting combos get their selections before their own handlers are
        // attached below, so startup does not fire them.
        autoCb.SelectedItem = Secenekler.VarsayilanKazikAutoCAD;
        designerCb.SelectedItem = Secenekler.AutoCADDesigner;
        ekSecimCb.SelectedItem = "Varsayılan";
        cizimAyarChk.CheckedChanged += OrnekKatmanAdiSecimi;

        // TextChanged is used instead of ValueChanged so the handler sees typed edits before the
        // numeric value is committed.
        foreach (Control k in new Control[] { cizimAyarDeger1Num, cizimAyarDeger2Num })
        {
            k.TextChanged += OrnekDurumSecimiDegisti;
        }

        autoCb.SelectedIndexChanged += OrnekCizimAyariDegisti;
        designerCb.SelectedIndexChanged += OrnekCizimGorunumuDegisti;
        // kritikDonatiTopNum also has a ValueChanged handler, so one edit can fire both handlers.
        kritikDonatiTopNum.TextChanged += OrnekCizimOlcusuDegisti;
        PlanGridi();

        kesitSecimCb.SelectedIndex = 0;
        kesitSecimCb.FormattingEnabled = true;
        kesitSecimCb.Format += DepoOgeTipiYolGuncelle;
        // The support-type combo is filled from bzd, and the default selection is found by index
        // rather than by object.
        foreach (var dayanak in bzd)
        {
            dayanakCb.Items.Add(dayanak);
        }

        // Karma is chosen by its position in the combo through DayanakIndeksi, so the default
        // follows the list order.
        dayanakCb.SelectedIndex = DayanakIndeksi(KazikDayanagi.Karma);

        // Each column is added with a name and a header; the names serve as keys, and the headers
        // (some with "mm") are what the user sees.
        kenarGridi.Columns.Add("Yer", "Yer");
        kenarGridi.Columns.Add("Çap", "Çap mm");
        kenarGridi.Columns.Add("Ek/O", "Ek / O mm");
        kenarGridi.Columns.Add("Geçersiz", "Geçersiz");
        // The last two columns are checkbox columns, so their cells hold booleans instead of text.
        DataGridViewCheckBoxColumn açıklık = new() { Name = "Açıklık", HeaderText = "Açıklık" };
        DataGridViewCheckBoxColumn destek = new() { Name = "Destek", HeaderText = "Destek" };
        kenarGridi.Columns.Add(açıklık);
        kenarGridi.Columns.Add(destek);

        // Sorting is disabled on every column, so clicking a header never reorders the edge rows.
        foreach (DataGridViewColumn c in kenarGridi.Columns)
        {
            c.SortMode = DataGridViewColumnSortMode.NotSortable;
        }

        // Each description label's designer text is passed through OrtakDil.K, which uses the
        // current text as the lookup key.
        alanAciklamaEtiketi.Text = OrtakDil.K(alanAciklamaEtiketi.Text);
        daireAciklamaEtiketi.Text = OrtakDil.K(daireAciklamaEtiketi.Text);
        kenarAciklamaEtiketi.Text = OrtakDil.K(kenarAciklamaEtiketi.Text);
        donatiAciklamaEtiketi.Text = OrtakDil.K(donatiAciklamaEtiketi.Text);
        gizliAciklamaEtiketi1.Text = OrtakDil.K(gizliAciklamaEtiketi1.Text);
        gizliAciklamaEtiketi2.Text = OrtakDil.K(gizliAciklamaEtiketi2.Text);
        gizliAciklamaEtiketi3.Text = OrtakDil.K(gizliAciklamaEtiketi3.Text);
        dayanakAciklamaEtiketi.Text = OrtakDil.K(dayanakAciklamaEtiketi.Text);
        tekilAciklamaEtiketi.Text = OrtakDil.K(tekilAciklamaEtiketi.Text);
        diziBaslikEtiketi.Text = OrtakDil.K(diziBaslikEtiketi.Text);
        diziAciklamaEtiketi.Text = OrtakDil.K(diziAciklamaEtiketi.Text);
        aralikAciklamaEtiketi.Text = OrtakDil.K(aralikAciklamaEtiketi.Text);
        gizliPanelAciklamaEtiketi.Text = OrtakDil.K(gizliPanelAciklamaEtiketi.Text);
        aktarAciklamaEtiketi.Text = OrtakDil.K(aktarAciklamaEtiketi.Text);

        // kazikAciklamaEtiketi is measured here even though it is not passed through OrtakDil.K
        // above.
        Tema.AciklamaOlcer(new Label[]
        {
            alanAciklamaEtiketi, daireAciklamaEtiketi, kenarAciklamaEtiketi, donatiAciklamaEtiketi,
            kazikAciklamaEtiketi, gizliAciklamaEtiketi1, gizliAciklamaEtiketi2, gizliAciklamaEtiketi3,
            dayanakAciklamaEtiketi, tekilAciklamaEtiketi, diziBaslikEtiketi, diziAciklamaEtiketi,
            aralikAciklamaEtiketi, gizliPanelAciklamaEtiketi, aktarAciklamaEtiketi,
        });

        // The canvases are bound to the default state, and the canvas events are subscribed once;
        // ProjeyiBagla only swaps the state, so these subscriptions stay in force.
        planTuvali.Bagla(durum);
        kesitTuvali.Durum = durum;
        planTuvali.DurumMetni += OrnekDurumMesaji;
        planTuvali.HareketEngellendi += OrnekAdimMesaji;
        planTuvali.ModelDegisti += OrnekYerlesimDegisti;
        planTuvali.CizimBitti += OrnekSonucDegisti;
        planTuvali.KenarSecildi += OrnekVarsayilanOlcektYenilendi;
        zeminSekmesi.Degisti += OrnekTuvalYenilendi;
    }

    /// <summary>
    /// Replaces the shared state and points every consumer (plan canvas, section canvas, soil tab)
    /// at it before EkranaYukle runs, so the inputs load from the new project and not the old one.
    /// </summary>
    public void ProjeyiBagla(KazikPlanDurumu durum)
    {
        this.durum = durum;
        // Subscribes on each call to the state that was passed in.
        this.durum.ProjeNesnesiDegisti += OrnekDegisti;
        planTuvali.Bagla(this.durum);
        kesitTuvali.Durum = this.durum;
        zeminSekmesi.Bagla(this.durum);
        EkranaYukle();
        OzetiGuncelle();
        // Fitting to the window comes last, after the summary, so the view frames the newly loaded
        // area.
        planTuvali.PencereyeSigdir();
    }

    /// <summary>
    /// Refreshes the summary and repaints both canvases without reloading any input controls from
    /// the state.
    /// </summary>
    public void Tazele()
    {
        OzetiGuncelle();
        planTuvali.Invalidate();
        kesitTuvali.Invalidate();
    }

    /// <summary>
    /// Out-of-range requests are ignored: with three pages, 2 selects the third page while 5 or -1
    /// does nothing.
    /// </summary>
    public void SayfayaGit(int sayfa)
    {
        if (sayfalar != null && sayfa >= 0 && sayfa < sayfalar.TabPages.Count)
        {
            sayfalar.SelectedIndex = sayfa;
        }
    }

    /// <summary>
    /// The split positions come from the current widths; a 1000-pixel main splitter gives Max(360,
    /// 340) = 360, and a 500-pixel drawing splitter gives Max(200, 290) = 290.
    /// </summary>
    private void BolucuKonumlariniAyarla(object? sender, EventArgs e)
    {
        // The SplitterDistance setter throws when the value falls outside the allowed panel sizes,
        // for example on a still-tiny control, and the catch silently keeps the old positions.
        try
        {
            anaBolucu.SplitterDistance = Math.Max(360, anaBolucu.Width - 660);
            cizimBolucu.SplitterDistance = Math.Max(200, (int)(cizimBolucu.Width * 0.58));
        }
        catch
        {
        }
    }

    private void CizgiSecKipiClick(object? sender, EventArgs e)
    {
        // A toggle: pressing again while in CizgiSec returns to Sec, and from any other mode it
        // switches to CizgiSec.
        planTuvali.Kip = planTuvali.Kip == TuvalKipi.CizgiSec ? TuvalKipi.Sec : TuvalKipi.CizgiSec;
    }

    private void CizimeBaslaClick(object? sender, EventArgs e)
    {
        planTuvali.CizimeBasla();
    }

    private void KazikEkleKipiClick(object? sender, EventArgs e)
    {
        // The same toggle as line selection, but for adding piles: a second press falls back to
        // Sec.
        planTuvali.Kip = planTuvali.Kip == TuvalKipi.KazikEkle ? TuvalKipi.Sec : TuvalKipi.KazikEkle;
    }

    private void KaziklariDizClick(object? sender, EventArgs e)
    {
        YerlesimiKur();
    }

    private void CizimiKaldirClick(object? sender, EventArgs e)
    {
        // Only the drawing is removed and the canvas repainted; ProjeDegisti is not raised here.
        durum.CizimiKaldir();
        planTuvali.Invalidate();
    }

    private void KaziklariTemizleClick(object? sender, EventArgs e)
    {
        KaziklariTemizle();
    }

    private void DikdortgenOlusturClick(object? sender, EventArgs e)
    {
        // Width and length are converted from the decimal NumericUpDown values to double before
        // the rectangular area template is built.
        durum.AlaniSablondanKur(TemelAlani.Dikdortgen((double)dikdortgenGenislikNum.Value, (double)dikdortgenBoyNum.Value));
        OzetiGuncelle();
        planTuvali.PencereyeSigdir();
        // Switches to the third tab page (index 2) after the area is built.
        SayfayaGit(2);
        ProjeDegisti?.Invoke(this, EventArgs.Empty);
    }

    private void DaireOlusturClick(object? sender, EventArgs e)
    {
        var dis = (double)daireDisNum.Value;
        var ic = (double)daireIcNum.Value;
        // An inner value equal to the outer one is rejected as well; 10 and 10 writes the message
        // and leaves the area unchanged.
        if (ic >= dis)
        {
            planDurumEtiketi.Text = OrtakDil.K("İç değer ({0}) dış değerden ({1}) küçük olmalı.", ic, dis);
            return;
        }

        durum.AlaniSablondanKur(TemelAlani.Daire(dis, (double)daireNum1.Value, (double)daireNum2.Value, ic));
        // The message reports the corner count and the area in m² read back from the project after
        // the template is applied.
        planDurumEtiketi.Text = OrtakDil.K("Daire alanı: {0} / {1} — {2} köşe, {3} m²", dis, ic, durum.Proje.Alan.Koseler.Count, durum.Proje.Alan.AlanM2);
        OzetiGuncelle();
        planTuvali.PencereyeSigdir();
        SayfayaGit(2);
        ProjeDegisti?.Invoke(this, EventArgs.Empty);
    }

    private void KenarSecClick(object? sender, EventArgs e)
    {
        // Unlike the toggles above, this always sets KenarSec, and a second press does not leave
        // the mode.
        planTuvali.Kip = TuvalKipi.KenarSec;
    }

    private void AlaniDondurClick(object? sender, EventArgs e)
    {
        AlaniTuvaldenAl();
    }

    private void KaziklariDogrulaClick(object? sender, EventArgs e)
    {
        KaziklariDogrula();
    }

    private void KesitiGuncelleClick(object? sender, EventArgs e)
    {
        KesitiGuncelle();
    }

    private void DisaAktarClick(object? sender, EventArgs e)
    {
        DisaAktar();
    }

    private void SilinenleriUnutClick(object? sender, EventArgs e)
    {
        durum.SilinenleriUnut();
        planTuvali.Invalidate();
        // Shows the first of the latest notes when there is one, and otherwise "Hazır.".
        planDurumEtiketi.Text = durum.SonNotlar.Count > 0 ? durum.SonNotlar[0] : "Hazır.";
    }

    private void IceAktarClick(object? sender, EventArgs e)
    {
        AlaniCiziftenAl();
    }

    private void RaporuGosterClick(object? sender, EventArgs e)
    {
        DonatiUygulamasiniGoster();
    }

    private void OzellikleriUygulaClick(object? sender, EventArgs e)
    {
        SeciliKaziklaraOlcuUygula();
    }

    private void KaziklariNumaralaClick(object? sender, EventArgs e)
    {
        KaziklariNumarala();
    }

    /// <summary>
    /// Each move uses a one-unit (dx, dy) step; "up" is +y, so the plan's y axis points upward,
    /// unlike screen coordinates.
    /// </summary>
    private void SolaKaydirClick(object? sender, EventArgs e)
    {
        KazikTasi(-1, 0);
    }

    private void YukariKaydirClick(object? sender, EventArgs e)
    {
        KazikTasi(0, 1);
    }

    private void AsagiKaydirClick(object? sender, EventArgs e)
    {
        KazikTasi(0, -1);
    }

    private void SagaKaydirClick(object? sender, EventArgs e)
    {
        KazikTasi(1, 0);
    }

    private void KaziklariHizalaClick(object? sender, EventArgs e)
    {
        KaziklariHizala();
    }

    private void KaziklariKopyalaClick(object? sender, EventArgs e)
    {
        KaziklariKopyala();
    }

    private void TumunuSecClick(object? sender, EventArgs e)
    {
        // The selection is cleared first so pile numbers are not added twice, then every pile's No
        // is added.
        durum.SeciliKaziklar.Clear();
        foreach (KazikYeri kazik in durum.Proje.Kaziklar)
        {
            durum.SeciliKaziklar.Add(kazik.No);
        }

        planTuvali.Invalidate();
    }

    private void SecilenleriSilClick(object? sender, EventArgs e)
    {
        // Only a positive deletion count updates the status text, repaints and notifies the host;
        // deleting nothing leaves everything untouched.
        var silinen = durum.SecilenleriSil();
        if (silinen > 0)
        {
            planDurumEtiketi.Text = OrtakDil.K("{0} kazık silindi.", silinen);
            planTuvali.Invalidate();
            ProjeDegisti?.Invoke(this, EventArgs.Empty);
        }
    }

    private void GeriAlClick(object? sender, EventArgs e)
    {
        // Undo and redo are handled by the plan canvas and not by this control.
        planTuvali.GeriAl();
    }

    private void YineleClick(object? sender, EventArgs e)
    {
        planTuvali.Yinele();
    }

    private void PencereyeSigdirClick(object? sender, EventArgs e)
    {
        planTuvali.PencereyeSigdir();
    }

    private void OrtoKilidiDegisti(object? sender, EventArgs e)
    {
        // The snapping and ortho checkboxes write into the shared state, so a newly bound state
        // starts with its own values and not the checkbox values.
        durum.OrtoKilidi = ortoKilidiChk.Checked;
    }

    private void IzgarayaYakalaDegisti(object? sender, EventArgs e)
    {
        durum.IzgarayaYakala = izgarayaYakalaChk.Checked;
    }

    private void CizgiUcunaYakalaDegisti(object? sender, EventArgs e)
    {
        durum.CizgiUcunaYakala = cizgiUcunaYakalaChk.Checked;
    }

    private void NumaraGosterDegisti(object? sender, EventArgs e)
    {
        // The numbering flag is stored on the canvas, not in the state, so it survives
        // ProjeyiBagla.
        planTuvali.NumaraGoster = numaraGosterChk.Checked;
        planTuvali.Invalidate();
    }

    private void SayiOdaklandi(object? sender, EventArgs e)
    {
        // Selecting the whole text on focus lets typing replace the old number instead of
        // appending to it.
        if (sender is NumericUpDown sayi)
        {
            sayi.Select(0, sayi.Text.Length);
        }
    }

    private void SayiTiklandi(object? sender, EventArgs e)
    {
        // The same select-all on click, with a guard so an empty text is not selected.
        if (sender is NumericUpDown sayi && sayi.Text.Length > 0)
        {
            sayi.Select(0, sayi.Text.Length);
        }
    }
}
