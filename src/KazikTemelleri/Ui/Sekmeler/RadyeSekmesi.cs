/*
 * Gathers raft slab inputs from the left-hand boxes, writes parts of them into the bound project,
 * and runs one raft solve, a combination envelope or a triangular-mesh comparison. The solves and
 * the envelope go through a progress window, and their results fill the pile, superstructure and
 * envelope grids and the map canvas. Bagla must be called first: nearly every method returns early
 * while durum is null. Project values reach the boxes through VarsayilanYaz, which the
 * korunanKutular set and the programYaziyor flag keep from overwriting user edits. radyeSonucu and
 * zarfSonucu hold the shown results, successful runs are published to durum, and RadyeCozuldu
 * announces a new single result.
 */
using QuadeLin.Cizim;
using QuadeLin.Ortak;
using KazikTemelleri.Domain;
using KazikTemelleri.Hesap;
using KazikTemelleri.Kopru;
using KazikTemelleri.Plan;
using KazikTemelleri.Proje;
using akr = ahl.akr;

namespace KazikTemelleri.Ui.Sekmeler;

/// <summary>
/// Raft tab: slab, soil spring, load, hole and step inputs, a single solve, a combination envelope,
/// a triangular-mesh cross-check, and the result tables and map.
/// </summary>
public sealed class RadyeSekmesi : UserControl
{
    /// <summary>
    /// Boxes in korunanKutular are never overwritten by VarsayilanYaz. A box joins the set when the
    /// user types in it or when ZorlaYaz writes it, so a refresh from the project cannot undo
    /// either.
    /// </summary>
    private readonly HashSet<TextBox> korunanKutular = new();
    /// <summary>
    /// Only boxes the user has typed into. YayiGerekirseOner checks this set, so an auto-suggested
    /// spring never replaces a subgrade modulus the user entered.
    /// </summary>
    private readonly HashSet<TextBox> elleDegisenKutular = new();
    /// <summary>
    /// Envelope pile records in the order their rows were added to zarfTablosu. Only
    /// ZarfTablosunuDoldur fills it, and it clears the list together with the grid, so a row index
    /// never points at a record from an earlier envelope.
    /// </summary>
    private readonly List<KazikZarfKaydi> zarfSatirlari = new();
    /// <summary>
    /// Raised only inside KademeleriYukle's try/finally. KademeleriUygula does nothing while it is
    /// set, and the finally block lowers it again even if loading throws.
    /// </summary>
    private bool kademeYukleniyor;
    /// <summary>
    /// Raised by KombinasyonlariDoldur while it clears and refills the combination list. Its
    /// finally block clears the flag again even if filling throws.
    /// </summary>
    private bool kombinasyonDolduruluyor;
    /// <summary>
    /// Last envelope result, or null after a cancel or a failure. A single solve does not clear it,
    /// so the pile summary line and the combination switch may still use an envelope from an
    /// earlier run.
    /// </summary>
    private RadyeZarfSonucu? zarfSonucu;
    /// <summary>
    /// Set only by Bagla and null until then. Most methods return at once while it is null.
    /// </summary>
    private KazikPlanDurumu? durum;
    /// <summary>
    /// Result drawn on the map and listed in the pile table. Coz sets it, ZarfCoz replaces it with
    /// the most loaded combination, and Kombinasyon_Degisti swaps in the stored setup of the chosen
    /// combination.
    /// </summary>
    private RadyeKurulumSonucu? radyeSonucu;
    /// <summary>
    /// Set by YayiGerekirseOner after an automatic suggestion. Nothing in this class clears it, not
    /// even Bagla with a new state.
    /// </summary>
    private bool yayOnerildi;
    /// <summary>
    /// Set while the code writes a box, so the TextChanged handler from DegisimiIzle does not count
    /// program writes as user edits.
    /// </summary>
    private bool programYaziyor;
    private SplitContainer anaBolme = null!;
    private FlowLayoutPanel solPanel = null!;
    private Label plakBasligi = null!;
    private FlowLayoutPanel kalinlikSatiri = null!;
    private Label kalinlikEtiketi = null!;
    private TextBox kalinlikKutusu = null!;
    private Label raporKalinlikBilgisi = null!;
    private Label kalinlikAciklamasi = null!;
    private FlowLayoutPanel betonSatiri = null!;
    private Label betonEtiketi = null!;
    private ComboBox betonKutusu = null!;
    private Label betonModulBilgisi = null!;
    private FlowLayoutPanel agSatiri = null!;
    private Label agEtiketi = null!;
    private TextBox agKutusu = null!;
    private Label agAciklamasi = null!;
    private Panel ayirici1 = null!;
    private Label zeminBasligi = null!;
    private FlowLayoutPanel yatakSatiri = null!;
    private Label yatakEtiketi = null!;
    private TextBox yatakKutusu = null!;
    private Label yatakAciklamasi = null!;
    private FlowLayoutPanel pasternakSatiri = null!;
    private Label pasternakEtiketi = null!;
    private TextBox pasternakKutusu = null!;
    private Label pasternakAciklamasi = null!;
    private Button yayOnerButonu = null!;
    private Label yayBilgisi = null!;
    private Panel ayirici2 = null!;
    private Label yukBasligi = null!;
    private FlowLayoutPanel ekYukSatiri = null!;
    private Label ekYukEtiketi = null!;
    private TextBox ekYukKutusu = null!;
    private Label ekYukAciklamasi = null!;
    private Label ozAgirlikBilgisi = null!;
    private Label tabanBasinciBilgisi = null!;
    private Label kombinasyonBilgisi = null!;
    private FlowLayoutPanel kombinasyonSatiri = null!;
    private Label kombinasyonEtiketi = null!;
    private ComboBox kombinasyonKutusu = null!;
    private CheckBox kolonYukleriDahil = null!;
    private Label kolonYukBilgisi = null!;
    private Button otelemeButonu = null!;
    private Panel ayirici3 = null!;
    private Label delikBasligi = null!;
    private Label delikAciklamasi = null!;
    private TextBox delikKutusu = null!;
    private Label kademeBasligi = null!;
    private Label kademeAciklamasi = null!;
    private TextBox kademeKutusu = null!;
    private ComboBox kademeDavranisKutusu = null!;
    private Label kademeBilgisi = null!;
    private Panel ayirici4 = null!;
    private Label cozumBasligi = null!;
    private Button cozButonu = null!;
    private Button zarfButonu = null!;
    private Label zarfAciklamasi = null!;
    private Button karsilastirButonu = null!;
    private Label karsilastirAciklamasi = null!;
    private Label akisUyarisi = null!;
    private FlowLayoutPanel gorunumSatiri = null!;
    private Label gorunumEtiketi = null!;
    private ComboBox gorunumKutusu = null!;
    private SplitContainer sagBolme = null!;
    private Panel haritaPaneli = null!;
    /// <summary>
    /// Canvas whose inputs are all set in HaritayiTazele and UstYapiyiCiz: plate, boundary, holes,
    /// view choice, palette, springs, distortion and elements. Invalidate then makes it draw them.
    /// </summary>
    private HaritaTuvali harita = null!;
    /// <summary>
    /// Read-only note area. Each suggestion, solve, envelope run and comparison replaces its whole
    /// text, and ZarfCoz may then append the common-envelope notes.
    /// </summary>
    private TextBox notKutusu = null!;
    private TabControl sekmeler = null!;
    private TabPage kazikSayfasi = null!;
    private Panel kazikPaneli = null!;
    private DataGridView kazikTablosu = null!;
    private Label kazikOzeti = null!;
    private TabPage ustYapiSayfasi = null!;
    private Panel ustYapiPaneli = null!;
    private DataGridView ustYapiTablosu = null!;
    private Label ustYapiOzeti = null!;
    private TabPage zarfSayfasi = null!;
    private Panel zarfPaneli = null!;
    private DataGridView zarfTablosu = null!;
    private Label zarfOzeti = null!;

    public RadyeSekmesi()
    {
        // Must run first, because every control field starts as null! and each following line
        // touches those controls.
        InitializeComponent();
        // The index is set before the handler is attached, so no map refresh runs while no state
        // is bound yet.
        gorunumKutusu.SelectedIndex = 0;
        gorunumKutusu.SelectedIndexChanged += Gorunum_Degisti;

        // Five columns, in the same order as the five values KazikTablosunuDoldur adds per row:
        // number, X, Y, settlement in mm and axial load.
        foreach ((string sutun, string baslik) in new[]
        {
            (akr.uW(), akr.Gt()), (akr.uw(), akr.uX()), (akr.ux(), akr.ns()),
            (akr.uz(), akr.aBR()), (akr.uY(), akr.Nz()),
        })
        {
            // Columns are not sortable, so the row order stays the order set by the code.
            kazikTablosu.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = sutun, HeaderText = baslik, SortMode = DataGridViewColumnSortMode.NotSortable,
            });
        }

        // Eight columns, matching the eight values UstYapiTablosunuDoldur adds per row: name, type
        // tag, N, Vx, Vy, Mx, My and T.
        foreach ((string sutun, string baslik) in new[]
        {
            (akr.aBr(), akr.aBS()), (akr.aBs(), akr.hK()), (akr.uY(), akr.aBT()),
            (akr.aBt(), akr.aBU()), (akr.aBu(), akr.aBV()), (akr.aBv(), akr.aBW()),
            (akr.aBw(), akr.aBX()), (akr.aBx(), akr.aBY()),
        })
        {
            ustYapiTablosu.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = sutun, HeaderText = baslik, SortMode = DataGridViewColumnSortMode.NotSortable,
            });
        }

        // Eight columns, matching the row ZarfTablosunuDoldur adds: number, X, Y, maximum load,
        // its combination, minimum load, its combination and maximum settlement in mm.
        foreach ((string sutun, string baslik) in new[]
        {
            (akr.uW(), akr.Gt()), (akr.uw(), akr.uX()), (akr.ux(), akr.ns()), (akr.aBy(), akr.aBZ()),
            (akr.aBz(), akr.abA()), (akr.aba(), akr.abB()), (akr.abb(), akr.Vf()), (akr.uz(), akr.abC()),
        })
        {
            // The first three column names repeat the pile table's, and the sort lock here keeps
            // the rows aligned with zarfSatirlari.
            zarfTablosu.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = sutun, HeaderText = baslik, SortMode = DataGridViewColumnSortMode.NotSortable,
            });
        }

        // The combo lists the classes in the order Beton.Siniflar gives them. Tazele selects the
        // project's class only when it is one of these.
        foreach (string sinif in Beton.Siniflar)
        {
            betonKutusu.Items.Add(sinif);
        }

        // The concrete class is also selected before its handler is attached. The module label is
        // then updated by hand on the next line.
        betonKutusu.SelectedItem = akr.Xa();
        betonKutusu.SelectedIndexChanged += Beton_Degisti;

        // durum is still null here, so this call only sets the modulus label and writes nothing
        // into a project.
        BetonBilgisiniGuncelle();
        agAciklamasi.Text = OrtakDil.K(akr.abc(), 0.25, 0.5);
        kalinlikAciklamasi.Text = OrtakDil.K(kalinlikAciklamasi.Text);
        yatakAciklamasi.Text = OrtakDil.K(yatakAciklamasi.Text);
        pasternakAciklamasi.Text = OrtakDil.K(pasternakAciklamasi.Text);
        ekYukAciklamasi.Text = OrtakDil.K(ekYukAciklamasi.Text);
        zarfAciklamasi.Text = OrtakDil.K(zarfAciklamasi.Text);
        karsilastirAciklamasi.Text = OrtakDil.K(karsilastirAciklamasi.Text);
        Tema.AciklamaOlcer(kalinlikAciklamasi, agAciklamasi, yatakAciklamasi, pasternakAciklamasi, ekYukAciklamasi,
            delikAciklamasi, kademeAciklamasi, zarfAciklamasi, karsilastirAciklamasi);

        // Index 0 stands for HepsiUlasir in KademeleriUygula. It is set before the handler is
        // attached, so construction never applies steps.
        kademeDavranisKutusu.SelectedIndex = 0;
        kademeDavranisKutusu.SelectedIndexChanged += KademeDavranisi_Degisti;
        // Attached last, after InitializeComponent has set the default texts, so those defaults do
        // not mark any box as user-edited.
        DegisimiIzle(yatakKutusu, pasternakKutusu, kalinlikKutusu, ekYukKutusu, agKutusu);
    }

    /// <summary>
    /// Raised at the end of Coz when the solver returned a result, computed or not. ZarfCoz raises
    /// it when the envelope has a most loaded combination. A cancel or an exception returns before
    /// it is raised.
    /// </summary>
    public event Action? RadyeCozuldu;

    /// <summary>
    /// Feeds the self-weight text in Tazele and the uniform pressure in UcgenIleKarsilastir, so a
    /// project setting changes both.
    /// </summary>
    private double BetonBirimAgirligi()
    {
        // The project setting is used when a project is bound, otherwise the library default.
        return durum?.Proje.Ayarlar.BetonBirimAgirligiKnM3 ?? Beton.BirimHacimKnM3;
    }

    /// <summary>
    /// Each box gets its own handler that captures that box. TextChanged fires for every change, so
    /// programYaziyor is the only way a write by this class is told apart from typing. Only the
    /// five boxes passed in the constructor are watched, so the hole and step boxes never join
    /// either set.
    /// </summary>
    private void DegisimiIzle(params TextBox[] kutular)
    {
        foreach (TextBox t in kutular)
        {
            t.TextChanged += delegate
            {
                if (!programYaziyor)
                {
                    korunanKutular.Add(t);
                    elleDegisenKutular.Add(t);
                }
            };
        }
    }

    /// <summary>
    /// Writes a project value unless the box is protected. It does not protect the box itself, so
    /// the next refresh may overwrite this value again.
    /// </summary>
    private void VarsayilanYaz(TextBox r, string s)
    {
        if (korunanKutular.Contains(r))
        {
            return;
        }

        programYaziyor = true;
        r.Text = s;
        programYaziyor = false;
    }

    /// <summary>
    /// Writes even into a protected box, then protects it. It leaves elleDegisenKutular alone, so
    /// YayiGerekirseOner still treats the box as not typed by the user.
    /// </summary>
    private void ZorlaYaz(TextBox r, string s)
    {
        programYaziyor = true;
        r.Text = s;
        programYaziyor = false;
        korunanKutular.Add(r);
    }

    /// <summary>
    /// Attached to Load in InitializeComponent. Both assignments share one try, so if the first
    /// throws, the right splitter also keeps its designer position.
    /// </summary>
    private void Sekme_Load(object? sender, EventArgs e)
    {
        try
        {
            anaBolme.SplitterDistance = 300;
            // The left panel is 300 px. The map takes 62 % of the right side, at least 240 px.
            // Example: 1000 px gives 620. SplitterDistance throws when the value does not fit the
            // current size, so the layout is left as it is in that case.
            sagBolme.SplitterDistance = Math.Max(240, (int)(sagBolme.Width * 0.62));
        }
        catch { }
    }

    /// <summary>
    /// Changing the view only redraws the current result. No solve runs.
    /// </summary>
    private void Gorunum_Degisti(object? sender, EventArgs e)
    {
        HaritayiTazele();
    }

    private void Beton_Degisti(object? sender, EventArgs e)
    {
        BetonBilgisiniGuncelle();
    }

    /// <summary>
    /// Steps are applied only when the box loses focus, not on each keystroke.
    /// </summary>
    private void Kademe_Leave(object? sender, EventArgs e)
    {
        KademeleriUygula();
    }

    private void KademeDavranisi_Degisti(object? sender, EventArgs e)
    {
        KademeleriUygula();
    }

    private void YayOner_Click(object? sender, EventArgs e)
    {
        YayOner();
    }

    private void Otele_Click(object? sender, EventArgs e)
    {
        YukleriOtele();
    }

    private void Coz_Click(object? sender, EventArgs e)
    {
        Coz();
    }

    private void Zarf_Click(object? sender, EventArgs e)
    {
        ZarfCoz();
    }

    private void Karsilastir_Click(object? sender, EventArgs e)
    {
        UcgenIleKarsilastir();
    }

    /// <summary>
    /// Each row maps to zarfSatirlari by index. This only holds because the envelope columns are
    /// not sortable and the list and the grid are refilled together. Rows of piles that go into
    /// tension are shaded red.
    /// </summary>
    private void ZarfTablosu_CellFormatting(object? sender, DataGridViewCellFormattingEventArgs s)
    {
        // Without an envelope no row is shaded. RowIndex is -1 for the header, and rows past the
        // end of the list are left as they are.
        RadyeZarfSonucu? zarf = zarfSonucu;
        if (zarf == null || s.RowIndex < 0 || s.RowIndex >= zarfSatirlari.Count)
        {
            return;
        }

        KazikZarfKaydi kayit = zarfSatirlari[s.RowIndex];
        if (!kayit.Cekme)
        {
            return;
        }

        if (s.CellStyle == null)
        {
            return;
        }

        // The event fires once per cell, so every cell of a tension row gets these colours.
        s.CellStyle.BackColor = Color.FromArgb(255, 232, 232);
        s.CellStyle.ForeColor = Color.FromArgb(150, 20, 20);
    }

    /// <summary>
    /// Skipped while the list is being refilled, so filling it cannot overwrite the project's
    /// chosen combination. When the envelope holds a setup for the chosen combination, the map
    /// switches to it. Otherwise only a note says it is missing.
    /// </summary>
    private void Kombinasyon_Degisti(object? sender, EventArgs e)
    {
        if (kombinasyonDolduruluyor || durum == null)
        {
            return;
        }

        // With no selection, the text from akr.bf() is stored as the combination name.
        string kombinasyon = kombinasyonKutusu.SelectedItem?.ToString() ?? akr.bf();
        // Stored before the table refill and the redraw below, which both read
        // p.EtkinKombinasyon().
        durum.Proje.SeciliKombinasyon = kombinasyon;
        UstYapiTablosunuDoldur();
        // Kurulumlar is keyed by combination name. When no envelope exists at all, neither branch
        // runs and kombinasyonBilgisi keeps its text.
        if (zarfSonucu != null && zarfSonucu.Kurulumlar.TryGetValue(kombinasyon, out RadyeKurulumSonucu? kurulum))
        {
            radyeSonucu = kurulum;
            HaritayiTazele();
            kombinasyonBilgisi.Text = OrtakDil.K(akr.abD(), kombinasyon);
        }
        else if (zarfSonucu != null)
        {
            kombinasyonBilgisi.Text = OrtakDil.K(akr.abd(), kombinasyon);
        }

        // Runs in every case, so the element loads on the map follow the new combination even when
        // the slab result stays the old one.
        UstYapiyiCiz();
        harita.Invalidate();
    }

    /// <summary>
    /// Only stores the state and refreshes. radyeSonucu, zarfSonucu and both box sets are kept, so
    /// boxes the user edited keep their text after another state is bound.
    /// </summary>
    public void Bagla(KazikPlanDurumu durum)
    {
        this.durum = durum;
        Tazele();
    }

    /// <summary>
    /// Parses the step box, stores the steps and the pile behaviour, applies them to the piles, and
    /// then counts piles with a head drop above 1e-9 m. A behaviour index of 1 means YalnizFazlar
    /// and any other index means HepsiUlasir. The number of unparsable entries in hata is only
    /// reported.
    /// </summary>
    private void KademeleriUygula()
    {
        if (durum == null || kademeYukleniyor)
        {
            return;
        }

        KazikProjeModeli p = durum.Proje;
        // hata receives the number of entries Ayristir could not read. The readable ones are
        // returned.
        List<RadyeKademesi> kademeler = RadyeKademeHesabi.Ayristir(kademeKutusu.Text, out int hata);
        // The parsed list replaces the stored steps even when it is empty, so clearing the box
        // removes every step from the project.
        p.RadyeKademeleri = kademeler;
        p.KademeDavranisi = kademeDavranisKutusu.SelectedIndex == 1
            ? KademeKazikDavranisi.YalnizFazlar : KademeKazikDavranisi.HepsiUlasir;
        RadyeKademeHesabi.Uygula(p);
        // Counted after RadyeKademeHesabi.Uygula has run on the project, so the count reflects the
        // steps just stored.
        int bosDolgulu = p.Kaziklar.Count(x => x.BasDususuM > 1e-9);
        // With steps, the text gives the step count and the number of piles with a head drop, plus
        // the error count when entries were skipped. Without steps it shows only the error count,
        // or akr.bf()'s text when there are no errors.
        kademeBilgisi.Text = kademeler.Count != 0
            ? kademeler.Count + akr.abE() + bosDolgulu + akr.abe()
              + (hata > 0 ? akr.mj() + hata + akr.abF() : akr.bf()) + akr.ao()
            : (hata > 0 ? akr.oT() + hata + akr.abf() : akr.bf());
    }

    private void KademeleriYukle()
    {
        if (durum == null)
        {
            return;
        }

        // While the box and the combo are being loaded, KademeleriUygula is blocked, so setting
        // the combo index does not apply the steps a second time.
        kademeYukleniyor = true;
        try
        {
            // The box text is rebuilt from the stored steps by RadyeKademeHesabi.Yazi rather than
            // kept as typed.
            kademeKutusu.Text = RadyeKademeHesabi.Yazi(durum.Proje.RadyeKademeleri);
            // This is the inverse of KademeleriUygula's mapping: YalnizFazlar is index 1, and any
            // other behaviour is index 0.
            kademeDavranisKutusu.SelectedIndex = durum.Proje.KademeDavranisi ==
                    KademeKazikDavranisi.YalnizFazlar ? 1 : 0;
        }
        finally
        {
            kademeYukleniyor = false;
        }
    }

    public void Tazele()
    {
        // Called before Bagla, it does nothing.
        if (durum == null || cozButonu == null)
        {
            return;
        }

        // Step 5 of the workflow guide decides whether solving is allowed. Its instruction is
        // shown when it is not.
        AkisAdimi adim = AkisRehberi.Degerlendir(durum.Proje, false, false, false)[5];
        // adim is computed from the project before any box is read, so unapplied box text does not
        // affect the button.
        cozButonu.Enabled = adim.Erisilebilir;
        akisUyarisi.Text = adim.Erisilebilir ? akr.bf() : akr.Lq() + adim.Yonerge;

        KazikProjeModeli p = durum.Proje;
        // While the user is editing the step box, it is not reloaded, so a refresh cannot
        // overwrite text that has not been applied yet.
        if (!kademeKutusu.Focused)
        {
            KademeleriYukle();
        }

        // If the project's class is not in the list, the combo keeps its current item.
        // BetonBilgisiniGuncelle on the next line then writes that item back into the project in
        // place of the unknown class.
        if (betonKutusu.Items.Contains(p.RadyeBetonSinifi))
        {
            betonKutusu.SelectedItem = p.RadyeBetonSinifi;
        }

        BetonBilgisiniGuncelle();
        // Thicknesses of 0.05 m or less count as unset and are not written into the box.
        if (p.RadyeKalinlikM > 0.05)
        {
            // Skipped for a protected box, so the shown thickness may differ from the project's.
            VarsayilanYaz(kalinlikKutusu, p.RadyeKalinlikM.ToString(akr.ai()));
        }

        double rapor = p.RaporRadyeKalinligiM;
        // Read after the write above, so the comparison uses the text actually shown, which is the
        // user's own text if the box is protected. An unreadable box counts as 0.
        double form = ZeminSekmesi.SayiOku(kalinlikKutusu.Text) ?? 0;
        // The report thickness counts as matching the form when the two differ by less than 5 mm.
        // Example: 0.800 and 0.803 match.
        raporKalinlikBilgisi.Text = rapor <= 1e-9
            ? akr.abG()
            : Math.Abs(rapor - form) < 0.005
                ? akr.abi() + rapor.ToString(akr.ai()) + akr.abJ()
                : akr.abg() + rapor.ToString(akr.ai()) + akr.abH() + form.ToString(akr.ai()) + akr.abh()
                  + akr.abI();
        YatakBilgisiniGoster(p);
        // A project value of 1e-9 or less leaves the box as it is.
        if (p.PasternakGpKnM > 1e-9)
        {
            VarsayilanYaz(pasternakKutusu, p.PasternakGpKnM.ToString(akr.Bi()));
        }

        // No line is shown when the project's base pressure is 1e-9 kPa or less.
        tabanBasinciBilgisi.Text = p.TabanBasinciKpa <= 1e-9
            ? akr.bf()
            : akr.abj() + p.TabanBasinciKpa.ToString(akr.ai()) + akr.abK()
              + akr.abk();
        // The same reading as form above. A thickness of 0.05 m or less switches the line to
        // akr.abL()'s text.
        double gercekH = ZeminSekmesi.SayiOku(kalinlikKutusu.Text) ?? 0;
        // The self-weight line is thickness × unit weight. Example: 0.8 m × 25 kN/m³ = 20 kPa. The
        // next block replaces it when a lower-plate pressure exists.
        ozAgirlikBilgisi.Text = gercekH <= 0.05
            ? akr.abL()
            : akr.abl() + gercekH.ToString(akr.ai()) + akr.abM()
              + BetonBirimAgirligi().ToString(akr.BM()) + akr.abm()
              + (gercekH * BetonBirimAgirligi()).ToString(akr.BM()) + akr.abN();
        // The lower-plate pressure replaces the plain self-weight text only when it exceeds 1e-12
        // and the thickness is above 0.05 m.
        double ek = CiftTemelUstTemel.AltPlagaEkKpa(p);
        if (ek > 1e-12 && gercekH > 0.05)
        {
            ozAgirlikBilgisi.Text = OrtakDil.K(akr.abn(), gercekH * BetonBirimAgirligi(), ek);
        }

        // In combination mode the list is filled only while it is empty. Later refreshes keep its
        // items and only refill the superstructure table.
        if (p.KipB)
        {
            if (kombinasyonKutusu.Items.Count == 0)
            {
                KombinasyonlariDoldur();
            }

            UstYapiTablosunuDoldur();
        }

        if (zarfButonu != null)
        {
            // The envelope needs a reachable solve step, combination mode and at least one real
            // combination.
            zarfButonu.Enabled = adim.Erisilebilir && p.KipB && p.GercekKombinasyonlar().Count > 0;
        }

        // A load whose |X|+|Y| is at most 1e-12 counts as having no position and does not enter
        // the plate. YukleriOtele and UcgenIleKarsilastir use the same filter.
        List<KolonYuku> plakaGirer = p.KolonYukleri
            .Where(x => Math.Abs(x.XM) + Math.Abs(x.YM) > 1e-12).ToList();
        // The checkbox and the info line are hidden when the project has no column loads at all,
        // placed or not.
        kolonYukleriDahil.Visible = p.KolonYukleri.Count > 0;
        kolonYukBilgisi.Visible = p.KolonYukleri.Count > 0;
        // The shift button is hidden first. It is shown again only when the position check
        // suspects a frame offset, so every early return leaves it hidden.
        if (otelemeButonu != null)
        {
            otelemeButonu.Visible = false;
        }

        if (p.KolonYukleri.Count == 0)
        {
            kolonYukBilgisi.Text = akr.bf();
            return;
        }

        // Only placed loads are summed. The text gives the total count, the placed count and this
        // sum.
        double toplam = plakaGirer.Sum(x => x.NKn);
        string metin = akr.abO() + p.KolonYukleri.Count + akr.abo()
                       + akr.aV() + plakaGirer.Count
                       + akr.abP() + toplam.ToString(akr.gn()) + akr.abp()
                       + akr.abQ();
        // The position check needs placed loads and a defined area. Otherwise the text gets no
        // position note.
        if (plakaGirer.Count > 0 && p.Alan.Var)
        {
            // Each placed load is passed as X, Y and N, together with the area's corner list.
            KonumDenetimSonucu denetim = YukKonumDenetimi.Denetle(
                plakaGirer.Select(x => (x.XM, x.YM, x.NKn)).ToList(), p.Alan.Koseler);
            // A note is added only when at least one load falls outside. The outside share is
            // shown in percent, so a share of 0.25 appears as 25.
            if (denetim.Hesaplandi && denetim.DisaridaAdet > 0)
            {
                metin += akr.abq() + denetim.DisaridaAdet + akr.lq() + denetim.ToplamAdet +
                         akr.abR()
                         + akr.abr() + (denetim.DisaridaOran * 100).ToString(akr.BM())
                         + akr.abS() + denetim.EnBuyukUzaklikM.ToString(akr.ai()) +
                         akr.abs();
                // Only a suspected frame offset adds the offset values and shows the shift button.
                if (denetim.CerceveSuphesi)
                {
                    metin += akr.abT() + denetim.KacikXM.ToString(akr.ai()) + akr.l() +
                             akr.abt()
                             + denetim.KacikYM.ToString(akr.ai()) + akr.abU()
                             + akr.abu();
                    if (otelemeButonu != null)
                    {
                        otelemeButonu.Visible = true;
                    }
                }
            }
        }

        kolonYukBilgisi.Text = metin;
    }

    /// <summary>
    /// Also writes the class into the project. Because of this, selecting the project's own class
    /// in Tazele writes back the same value.
    /// </summary>
    private void BetonBilgisiniGuncelle()
    {
        // When nothing is selected, falls back to the same class the constructor selects.
        string sinif = betonKutusu.SelectedItem?.ToString() ?? akr.Xa();
        betonModulBilgisi.Text = OrtakDil.K(akr.YI(), Beton.EMpa(sinif));
        if (durum != null)
        {
            durum.Proje.RadyeBetonSinifi = sinif;
        }
    }

    private void YatakBilgisiniGoster(KazikProjeModeli p)
    {
        // A project subgrade of 1e-9 or less writes nothing into the box, so the box keeps its
        // earlier text and only a warning is shown.
        if (p.YataklanmaKnM3 > 1e-9)
        {
            VarsayilanYaz(yatakKutusu, p.YataklanmaKnM3.ToString(akr.Bi()));
            yayBilgisi.ForeColor = Tema.Vurgu;
            yayBilgisi.Text = OrtakDil.K(akr.abV(), p.YataklanmaKnM3);
        }
        else
        {
            yayBilgisi.ForeColor = Tema.Uyari;
            yayBilgisi.Text = OrtakDil.K(akr.abv());
        }
    }

    private void YayOner()
    {
        if (durum == null)
        {
            return;
        }

        KazikProjeModeli p = durum.Proje;
        // A suggestion needs both soil data and an area. Otherwise only a warning appears and
        // notKutusu is not touched.
        if (!p.Zemin.Var || !p.Alan.Var)
        {
            yayBilgisi.ForeColor = Tema.Uyari;
            yayBilgisi.Text = akr.abW();
            return;
        }

        (double minX, double minY, double maxX, double maxY) = p.Alan.Kutu();
        // hakim is the shorter side of the area's bounding box and dil the longer side.
        double hakim = Math.Min(maxX - minX, maxY - minY);
        double dil = Math.Max(maxX - minX, maxY - minY);
        // An unparsable thickness counts as 0.8 m.
        double h = ZeminSekmesi.SayiOku(kalinlikKutusu.Text) ?? 0.8;
        // The spring is evaluated at the slab underside, that is the soil top level minus the
        // thickness.
        double posKotu = p.Zemin.UstKotM - h;
        // The foundation depth is used when it is set. Otherwise the thickness is used, clamped to
        // at least 0.
        double temelKotu = p.TemelDerinligiM > 1e-9
            ? p.TemelDerinligiM
            : Math.Max(0, h);
        // Passed to the suggestion, and also shown in the detail text when no report values exist.
        double poisson = p.AniOturmaPoisson;
        // Argument order matters: the slab underside level comes second, the shorter side third,
        // the longer side fifth and the foundation depth sixth.
        RadyeYayOnerisi onerim = RadyeZeminYayi.Oner(
            p.Zemin, posKotu, hakim, poisson, dil, temelKotu,
            p.AniOturmaEsKpa, p.SikisabilirKalinlikM);
        if (onerim.Hesaplandi)
        {
            // ZorlaYaz protects both boxes, so a later Tazele cannot replace the suggestion with
            // the project value.
            ZorlaYaz(yatakKutusu, onerim.YatakKnM3.ToString(akr.Bq()));
            ZorlaYaz(pasternakKutusu, onerim.PasternakGpKnM.ToString(akr.Bq()));
            // Only the shear value goes into the project here. The suggested subgrade modulus
            // stays in the box only.
            p.PasternakGpKnM = onerim.PasternakGpKnM;
            // The subgrade modulus is not written to the project here, so this is still the
            // earlier value. The ratio below is larger ÷ smaller, for example 20000 against 40000
            // gives 2.0. The 1e-9 floor prevents division by zero.
            double yay = p.YataklanmaKnM3;
            yayBilgisi.ForeColor = Tema.Vurgu;
            // nu gets one part for each report value above 1e-9: Poisson ratio, modulus Es and
            // compressible thickness. The Es part depends on whether a Poisson ratio exists. An
            // empty nu means no report values are set.
            string nu = (p.AniOturmaPoisson > 1e-9 ? akr.abw()
                             : akr.bf())
                + (p.AniOturmaEsKpa > 1e-9
                    ? (p.AniOturmaPoisson > 1e-9
                      ? akr.abx() : akr.abX()) : akr.bf())
                + (p.SikisabilirKalinlikM > 1e-9 ? akr.abY() : akr.bf());
            // ElastiktenGeldi picks which of two source texts is shown.
            string kaynak = onerim.ElastiktenGeldi ? akr.aCa() : akr.aCA();
            // Without report values, the detail uses the local poisson and the effective depth.
            // With them, it shows onerim.Poisson and the depth, adds a marker when either did not
            // come from the report, and names the foundation level.
            string ayrinti = nu.Length <= 0
                ? akr.aCB() + akr.aCb() + poisson.ToString(akr.Bi()) +
                  akr.aCC()
                  + onerim.EtkinDerinlikM.ToString(akr.ai()) +
                  akr.aCc()
                  + akr.aCD()
                : akr.aCd() + nu + akr.aCE()
                  + akr.aCe() +
                  onerim.Poisson.ToString(akr.Bi())
                  + (onerim.NuRapordan ? akr.bf() : akr.aCF())
                  +
                  akr.aCC() +
                  onerim.EtkinDerinlikM.ToString(akr.ai()) +
                  akr.aD()
                  + (onerim.HRapordan ? akr.bf() : akr.aCf())
                  + akr.BZ() +
                  akr.aCG() +
                  temelKotu.ToString(akr.ai()) + akr.OC();
            string oran = yay > 1e-9
                ? akr.aCg() + yay.ToString(akr.gn()) + akr.aCH() +
                  (Math.Max(yay, onerim.YatakKnM3)
                   / Math.Max(1e-9, Math.Min(yay, onerim.YatakKnM3)))
                  .ToString(akr.gN()) + akr.aCh() + akr.aCI()
                : akr.bf();
            // The final text joins the suggested subgrade modulus, the suggested shear value, the
            // source, the detail and, when the project had a subgrade, the comparison ratio.
            yayBilgisi.Text =
                akr.aby() + onerim.YatakKnM3.ToString(akr.gn()) + akr.abZ() +
                akr.abz()
                + onerim.PasternakGpKnM.ToString(akr.gn()) + akr.PG()
                + kaynak + ayrinti + oran;
        }
        else
        {
            yayBilgisi.ForeColor = Tema.Uyari;
            yayBilgisi.Text = akr.aCi();
        }

        // Notes are shown even when no suggestion could be computed.
        notKutusu.Text = string.Join(Environment.NewLine,
            new[] { akr.aCJ() }.Concat(onerim.Notlar));
    }

    /// <summary>
    /// Compares the last rectangular solve with a triangular-mesh solve of the same area and loads,
    /// then lists the differences and the RadyeGecisAnahtari conditions in notKutusu. It stores no
    /// result and does not redraw the map.
    /// </summary>
    private void UcgenIleKarsilastir()
    {
        if (durum == null)
        {
            return;
        }

        KazikProjeModeli p = durum.Proje;
        // Without an area, only an information box is shown and the notes stay unchanged.
        if (!p.Alan.Var)
        {
            QuadeLin.Ortak.Mesaj.Goster(this, akr.aCj(), akr.aCK(),
                MessageBoxButtons.OK, MessageBoxIcon.Information);
            return;
        }

        // The comparison needs a computed rectangular solve with a plate. Its peak deflection,
        // springs and pile loads are the reference.
        RadyeKurulumSonucu? onceki = durum.SonRadye;
        if (onceki == null || !onceki.Hesaplandi || onceki.Plak == null)
        {
            QuadeLin.Ortak.Mesaj.Goster(this, akr.aCk(), akr.aCK(),
                MessageBoxButtons.OK, MessageBoxIcon.Information);
            return;
        }

        // May write new springs into the boxes just before they are read, so the comparison can
        // use a different subgrade modulus from the solve it is compared with.
        YayiGerekirseOner();
        // An unreadable thickness falls back to the project's thickness here, not to 0.8 m as in
        // Coz.
        double kalinlik = ZeminSekmesi.SayiOku(kalinlikKutusu.Text) ?? p.RadyeKalinlikM;
        double ec = Beton.EKpa(betonKutusu.SelectedItem?.ToString() ?? akr.Xa());
        double yataklanma = ZeminSekmesi.SayiOku(yatakKutusu.Text) ?? 0;
        double pasternak = ZeminSekmesi.SayiOku(pasternakKutusu.Text) ?? 0;
        double fc = ZeminSekmesi.SayiOku(ekYukKutusu.Text) ?? 0;
        double ozagirlik = kalinlik * BetonBirimAgirligi();
        double ek = CiftTemelUstTemel.AltPlagaEkKpa(p);
        // The triangular mesh receives one uniform pressure. Example: 10 kPa extra load, plus 0.8
        // m × 25 kN/m³ = 20 kPa self weight, plus 0 lower-plate pressure, gives 30 kPa.
        double fcEkli = fc + ozagirlik + ek;
        // Reuses the grid spacing of the last rectangular solve, so both meshes have a similar
        // resolution. The spacing falls back to 1 m when the stored value is missing.
        double dxM = onceki.Plak.DxM > 1e-6 ? onceki.Plak.DxM : 1;
        // In combination mode the point loads come from the active combination. Otherwise the
        // placed column loads are used.
        List<(double X, double Y, double Qkn)> girenYukler = p.KipB
            ? p.KombinasyonTekilleri(p.EtkinKombinasyon(), 0.5)
            : p.KolonYukleri
                .Where(x => Math.Abs(x.XM) + Math.Abs(x.YM) > 1e-12)
                .Select(x => (x.XM, x.YM, x.NKn)).ToList();

        List<(double X, double Y, double Kv)> bosluklar = new();
        // Springs are matched to piles by list index, so this assumes the pile order is unchanged
        // since the last solve. Piles past the end of the old spring list get the first spring's
        // stiffness. With no springs at all they get 0.
        double yeniYayKv = onceki.Yaylar.Count > 0 ? onceki.Yaylar[0].KvKnM : 0;
        // Example: three piles and two old springs of 40000 and 50000 kN/m give 40000, 50000 and
        // 40000.
        for (int i = 0; i < p.Kaziklar.Count; i++)
        {
            bosluklar.Add((p.Kaziklar[i].X, p.Kaziklar[i].Y,
                i < onceki.Yaylar.Count ? onceki.Yaylar[i].KvKnM : yeniYayKv));
        }

        // Lowest and highest pile stiffness, or 0 when there are no piles. Both go into the notes
        // and into RadyeGecisAnahtari.
        double altlim = bosluklar.Count > 0 ? bosluklar.Min(x => x.Kv) : 0;
        double ustlim = bosluklar.Count > 0 ? bosluklar.Max(x => x.Kv) : 0;
        UcgenRadyeSonucu puruzsuz;
        // The finally block restores the cursor even when the solver throws. The exception is not
        // caught here and leaves through the click handler.
        Cursor = Cursors.WaitCursor;
        try
        {
            // Holes come from the same Delikler() the solves use, and may be null.
            puruzsuz = KazikTemelleri.Hesap.RadyeUcgenFem.Coz(
                p.Alan.Koseler, Delikler(), kalinlik, ec, p.Ayarlar.RadyePoisson,
                yataklanma, dxM, fcEkli, girenYukler, bosluklar, 20000, 1e-10);
        }
        finally
        {
            Cursor = Cursors.Default;
        }

        // The first two notes describe the input: extra load, self weight, the optional
        // lower-plate part, the total pressure, the count and sum of point loads, and the pile
        // count with the stiffness range.
        List<string> notlar = new()
        {
            akr.aCL(),
            akr.aCl() + fc.ToString(akr.ai()) +
            akr.aCM() + akr.aCm() + ozagirlik.ToString(akr.ai())
            + akr.Bp()
            + (ek > 1e-12
                ? OrtakDil.K(akr.aCN(), ek)
                : akr.bf())
            + akr.aC() + fcEkli.ToString(akr.ai()) +
            akr.aCn()
            + akr.aCO() + girenYukler.Count + akr.aCo()
            + girenYukler.Sum(t => t.Qkn).ToString(akr.gn()) + akr.aCP()
            + akr.aCp() + bosluklar.Count + akr.aCQ() +
            altlim.ToString(akr.gn()) + akr.PZ() +
            ustlim.ToString(akr.gn()) + akr.aCq()
            + akr.aCR(),
        };
        // The solver's own notes are added even when it computed no result, and in that case no
        // comparison follows.
        notlar.AddRange(puruzsuz.Notlar);
        if (puruzsuz.Hesaplandi)
        {
            // This is the reference peak deflection. Both peaks are shown in mm, so 0.010 m
            // appears as 10.
            double icDusus = onceki.Plak.MaksWM;
            // Relative difference of the peak deflection. Example: 12 mm triangular against 10 mm
            // rectangular gives +0.20. A gap under 10 % picks the agreement message.
            double farkOrani = icDusus > 1e-12
                ? puruzsuz.MaksWM / icDusus - 1
                : 0;
            notlar.Add(akr.bf());
            notlar.Add(akr.aCr() + (icDusus * 1000)
                           .ToString(akr.ai()) + akr.pT() +
                       akr.aCS()
                       + (puruzsuz.MaksWM * 1000).ToString(akr.ai()) +
                       akr.aCs()
                       + (farkOrani * 100).ToString(akr.aCT()) + akr.Md()
                       + (Math.Abs(farkOrani) < 0.1
                           ? akr.aCU()
                           : akr.aCt()));
            // RadyeUcgenFem.Coz is given no Pasternak term, so a nonzero shear layer gets its own
            // note with this comparison.
            if (pasternak > 1e-9)
            {
                notlar.Add(OrtakDil.K(akr.aCu(), pasternak));
            }

            if (puruzsuz.Kaziklar.Count > 0 && onceki.KazikYukleri.Count > 0)
            {
                // Pile loads are compared peak against peak, not pile by pile. Example: 500 kN
                // rectangular against 550 kN triangular gives +0.10.
                double icKazikEnBuyuk = onceki.KazikYukleri.Max(x => x.NKn);
                double ucgenKazikEnBuyuk = puruzsuz.Kaziklar.Max(x => x.Item3);
                double kazikFarki = icKazikEnBuyuk > 1e-9
                    ? ucgenKazikEnBuyuk / icKazikEnBuyuk - 1
                    : 0;
                // An extra remark is added when the pile difference is within 5 points of the
                // deflection difference and that deflection difference exceeds 10 %. Example:
                // deflection +0.20 and piles +0.18 differ by 0.02, so the remark appears.
                notlar.Add(akr.aCV() + icKazikEnBuyuk.ToString(akr.gn()) + akr.aCv()
                           + ucgenKazikEnBuyuk.ToString(akr.gn()) + akr.aCW()
                           + (kazikFarki * 100).ToString(akr.aCT()) + akr.ao()
                           + (Math.Abs(Math.Abs(kazikFarki) - Math.Abs(farkOrani)) < 0.05
                              && Math.Abs(farkOrani) > 0.1
                               ? akr.aCw() : akr.bf()));
            }

            // Inputs are the rectangular peak, the triangular result, the shear value, the column
            // moment setting, whether the active combination has moments, whether any element has
            // a footprint, and the stiffness range. Each condition comes back as a met flag and a
            // text.
            List<(bool, string)> kosullar = RadyeGecisAnahtari.Degerlendir(
                onceki.Plak.MaksWM, puruzsuz, pasternak,
                p.Ayarlar.KolonMomentiPlagaGirer,
                p.KombinasyonMomentleri(p.EtkinKombinasyon(), 0.5).Count > 0,
                p.UstYapiElemanlari.Any(e => e.AyakIziVar),
                altlim, ustlim).Kosullar;
            List<(bool, string)> saglanmayan =
                kosullar.Where(x => !x.Item1).ToList();
            notlar.Add(akr.bf());
            notlar.Add(OrtakDil.K(akr.aCX()));
            // Every condition is listed with a mark for met or not met. The next note sums up the
            // unmet ones by name.
            foreach ((bool saglandi, string tani) in kosullar)
            {
                notlar.Add((saglandi ? akr.aCY() : akr.aCx()) + tani);
            }

            notlar.Add(saglanmayan.Count == 0
                ? akr.acA()
                : akr.aCy() + saglanmayan.Count +
                  akr.aCZ() + akr.aCz()
                  + string.Join(akr.l(), saglanmayan.Select(t => t.Item2))
                  + akr.ao());
            // The last note compares the area covered by the triangular mesh with the real area.
            notlar.Add(OrtakDil.K(akr.aca(), puruzsuz.Ag.KapsananAlanM2,
                puruzsuz.Ag.GercekAlanM2));
        }

        // Notes are separated by blank lines and replace the previous note text.
        notKutusu.Text = string.Join(Environment.NewLine + Environment.NewLine, notlar);
    }

    /// <summary>
    /// Suggests springs at most once for this control, and never when the user has typed a subgrade
    /// modulus. If soil data is missing, the flag is not set, so a later solve tries again.
    /// </summary>
    private void YayiGerekirseOner()
    {
        if (durum == null)
        {
            return;
        }

        // A typed subgrade value or an earlier suggestion stops it. Protection through ZorlaYaz
        // alone does not count as typing.
        if (elleDegisenKutular.Contains(yatakKutusu) || yayOnerildi)
        {
            return;
        }

        if (!durum.Proje.Zemin.Var)
        {
            yayBilgisi.ForeColor = Tema.Uyari;
            yayBilgisi.Text = OrtakDil.K(akr.acB());
            return;
        }

        // The flag is set even when YayOner stops for a missing area, so only missing soil data
        // leads to a retry.
        YayOner();
        yayOnerildi = true;
        // The prefix from akr.acb() is put in front of whatever YayOner wrote.
        yayBilgisi.Text = akr.acb() + Environment.NewLine + yayBilgisi.Text;
    }

    /// <summary>
    /// Public entry for the single solve. Unlike the button, it does not check whether the solve
    /// step is reachable.
    /// </summary>
    public void CozKos()
    {
        Coz();
    }

    /// <summary>
    /// Public entry for the envelope. The button's Enabled state is not checked here.
    /// </summary>
    public void ZarfKos()
    {
        ZarfCoz();
    }

    /// <summary>
    /// Runs one raft solve. The order is: a possible spring suggestion, reading the inputs while
    /// storing thickness and Pasternak in the project, the mesh check, the solve with progress,
    /// then publishing to SonRadye, the pile table, the map and RadyeCozuldu.
    /// </summary>
    private void Coz()
    {
        if (durum == null)
        {
            return;
        }

        // Runs before the boxes are read, so a suggested modulus is used by this same solve.
        YayiGerekirseOner();
        List<IReadOnlyList<Nk>>? delikler = Delikler();
        double kalinlik = ZeminSekmesi.SayiOku(kalinlikKutusu.Text) ?? 0.8;
        // Example: a box of 0.03 leaves the project thickness unchanged, yet 0.03 is still passed
        // to the solver below.
        if (kalinlik > 0.05)
        {
            durum.Proje.RadyeKalinlikM = kalinlik;
        }

        KazikProjeModeli p = durum.Proje;
        double ec = Beton.EKpa(betonKutusu.SelectedItem?.ToString() ?? akr.Xa());
        double yataklanma = ZeminSekmesi.SayiOku(yatakKutusu.Text) ?? 0;
        double pasternak = ZeminSekmesi.SayiOku(pasternakKutusu.Text) ?? 0;
        // Pasternak is stored in the project before the mesh check. A rejected mesh size still
        // keeps the new value.
        p.PasternakGpKnM = pasternak;
        // The mesh check runs before the button is disabled, so an early return needs no restore.
        if (!AgBoyutunuDenetle(out double agBoyutu))
        {
            return;
        }

        double fc = ZeminSekmesi.SayiOku(ekYukKutusu.Text) ?? 0;
        // Read once here, so later changes to the checkbox do not affect this run.
        bool digerYuklerDahil = kolonYukleriDahil.Checked;
        // The previous Enabled state is restored afterwards rather than forced to true, because
        // Tazele may have disabled the button for an unreachable step.
        bool vardi = cozButonu?.Enabled == true;
        if (cozButonu != null)
        {
            cozButonu.Enabled = false;
        }

        // All inputs are read from the controls before this closure is built, so the closure
        // itself reads no control.
        Func<Action<int, string>, CancellationToken, RadyeKurulumSonucu> kur = (bildir, iptal) =>
            KazikTemelleri.Hesap.RadyeKurulum.Kur(p, kalinlik, ec,
                p.Ayarlar.RadyePoisson, yataklanma, pasternak, agBoyutu, fc,
                0, 0, delikler, digerYuklerDahil, true,
                bildir == null ? null
                    : new Ileten<RadyeIlerleme>(ilerleme =>
                        bildir(ilerleme.Yuzde, ilerleme.Asama)),
                iptal);
        // Keeps akr.bf()'s text unless the progress run throws. Its Length tells the paths below
        // apart.
        string uyari = akr.bf();
        try
        {
            // Kostur runs kur with the progress window. A null result means either a cancel or no
            // result, and the checks below tell these apart through SonKosumIptalEdildi.
            radyeSonucu = IlerlemePenceresi.Kostur(FindForm(), akr.acC(), kur);
        }
        catch (Exception hata)
        {
            // The note names the exception type and message. The exception is not rethrown.
            uyari = akr.acc() + hata.GetType().Name + akr.ie() +
                    hata.Message + akr.acD();
            radyeSonucu = null;
        }
        finally
        {
            if (cozButonu != null)
            {
                cozButonu.Enabled = vardi;
            }
        }

        // Cancelled from the progress window. The stored result is cleared and the pile table and
        // map are emptied, so no stale solve stays on screen.
        if (radyeSonucu == null && IlerlemePenceresi.SonKosumIptalEdildi)
        {
            notKutusu.Text = OrtakDil.K(akr.acd());
            durum.SonRadye = null!;
            KazikTablosunuDoldur();
            HaritayiTazele();
            return;
        }

        if (radyeSonucu == null)
        {
            // A failed run clears SonRadye, empties the pile table and redraws the map without a
            // plate. It then returns without raising RadyeCozuldu.
            if (uyari.Length > 0)
            {
                notKutusu.Text = uyari;
                durum.SonRadye = null!;
                KazikTablosunuDoldur();
                HaritayiTazele();
                return;
            }

            // uyari is empty at this point, so this fallback note is always set before the direct
            // rerun and is shown above the solver's notes.
            if (uyari.Length == 0)
            {
                uyari = akr.acE();
            }

            // Reached when the progress window returned nothing without being cancelled.
            // The solve is then run again directly on this thread, with no progress reporter and
            // an empty cancellation token. The lambda accepts a null reporter for this case.
            radyeSonucu = kur(null!, default);
        }

        // The solver can also report a cancellation inside its own result. This is handled like a
        // window cancel, and the solver's notes are kept.
        if (radyeSonucu.IptalEdildi)
        {
            notKutusu.Text = akr.acd() + Environment.NewLine + Environment.NewLine
                             + string.Join(Environment.NewLine, radyeSonucu.Notlar);
            radyeSonucu = null;
            durum.SonRadye = null!;
            KazikTablosunuDoldur();
            HaritayiTazele();
            return;
        }

        // A rejection reason heads the notes and is also shown in a warning box. The result is
        // still published below.
        string red = radyeSonucu.RedNedeni.Length > 0
            ? akr.Lq() + radyeSonucu.RedNedeni + Environment.NewLine + Environment.NewLine
            : akr.bf();
        notKutusu.Text = red + (uyari.Length > 0 ? uyari + Environment.NewLine + Environment.NewLine : akr.bf())
                         + string.Join(Environment.NewLine, radyeSonucu.Notlar);
        if (radyeSonucu.RedNedeni.Length > 0)
        {
            QuadeLin.Ortak.Mesaj.Goster(this, radyeSonucu.RedNedeni, akr.ace(),
                MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        // Only a computed result becomes SonRadye. RadyeCozuldu is still raised for a result that
        // was not computed.
        durum.SonRadye = radyeSonucu.Hesaplandi ? radyeSonucu : null!;
        // The table and map show radyeSonucu even when it was not computed and SonRadye was
        // cleared.
        KazikTablosunuDoldur();
        HaritayiTazele();
        RadyeCozuldu?.Invoke();
    }

    /// <summary>
    /// An unparsable box counts as 1 m. A rejected size is replaced by 0.25 in the box and in r,
    /// but false is still returned, so the user must start the solve again. If the user declines
    /// the warning dialog, focus goes back to the box and nothing is solved.
    /// </summary>
    private bool AgBoyutunuDenetle(out double r)
    {
        r = ZeminSekmesi.SayiOku(agKutusu.Text) ?? 1;
        // A rejected size shows an error that includes RadyeAgSinirlari.RedMetni and the 0.25 m
        // proposal.
        if (RadyeAgSinirlari.Reddedilir(r))
        {
            const double onerilen = 0.25;
            QuadeLin.Ortak.Mesaj.Goster(this,
                RadyeAgSinirlari.RedMetni(r) +
                akr.acF() + onerilen.ToString(akr.av()) + akr.acf(),
                akr.acG(), MessageBoxButtons.OK, MessageBoxIcon.Error);
            // This write does not raise programYaziyor, so the TextChanged watcher marks agKutusu
            // as user-edited and protected.
            agKutusu.Text = onerilen.ToString(akr.av());
            r = onerilen;
            return false;
        }

        // Sizes that are allowed but flagged need confirmation. If AgUyarisi.Goster returns false,
        // the solve is cancelled.
        if (RadyeAgSinirlari.UyariGerekir(r) &&
            !AgUyarisi.Goster(FindForm(), r))
        {
            agKutusu.Focus();
            return false;
        }

        return true;
    }

    /// <summary>
    /// Runs the combination envelope. The order is: a possible spring suggestion, the mode check,
    /// confirmation above 60 combinations, reading the inputs, the mesh check, the run with
    /// progress, then publishing the envelope, the common envelope, the most loaded setup and the
    /// envelope table.
    /// </summary>
    private void ZarfCoz()
    {
        if (durum == null)
        {
            return;
        }

        YayiGerekirseOner();
        KazikProjeModeli p = durum.Proje;
        // YayiGerekirseOner has already run, so springs may be suggested even when no envelope is
        // started.
        if (!p.KipB)
        {
            notKutusu.Text = OrtakDil.K(akr.acg());
            return;
        }

        int kombinasyonSayisi = p.GercekKombinasyonlar().Count;
        // Above 60 combinations the user must confirm. The estimate in the message is the count ×
        // 0.25, so 80 combinations show 20.
        if (kombinasyonSayisi > 60 &&
            QuadeLin.Ortak.Mesaj.Goster(this,
                kombinasyonSayisi + akr.acH() +
                kombinasyonSayisi + akr.ach()
                + akr.acI()
                + akr.aci() + (kombinasyonSayisi * 0.25).ToString(akr.Bq()) + akr.acJ()
                + akr.acj(),
                akr.acK(), MessageBoxButtons.YesNo, MessageBoxIcon.Question) !=
            DialogResult.Yes)
        {
            return;
        }

        double kalinlik = ZeminSekmesi.SayiOku(kalinlikKutusu.Text) ?? 0.8;
        if (kalinlik > 0.05)
        {
            p.RadyeKalinlikM = kalinlik;
        }

        double ec = Beton.EKpa(betonKutusu.SelectedItem?.ToString() ?? akr.Xa());
        double yataklanma = ZeminSekmesi.SayiOku(yatakKutusu.Text) ?? 0;
        // Unlike in Coz, the Pasternak value is passed to the run but not stored in the project.
        double pasternak = ZeminSekmesi.SayiOku(pasternakKutusu.Text) ?? 0;
        if (!AgBoyutunuDenetle(out double agBoyutu))
        {
            return;
        }

        double fc = ZeminSekmesi.SayiOku(ekYukKutusu.Text) ?? 0;
        List<IReadOnlyList<Nk>>? delikler = Delikler();
        bool vardi = zarfButonu?.Enabled == true;
        if (zarfButonu != null)
        {
            zarfButonu.Enabled = false;
        }

        // The column checkbox is not passed to the envelope run.
        Func<Action<int, string>, CancellationToken, RadyeZarfSonucu> kur = (bildir, iptal) =>
            KazikTemelleri.Hesap.RadyeZarfi.Kur(p, kalinlik, ec,
                p.Ayarlar.RadyePoisson, yataklanma, pasternak, agBoyutu, fc,
                0, delikler,
                bildir == null
                    ? null
                    : new Ileten<RadyeIlerleme>(ilerleme =>
                        bildir(ilerleme.Yuzde, ilerleme.Asama)),
                iptal);
        string uyari = akr.bf();
        try
        {
            // The window title starts with the combination count.
            zarfSonucu = IlerlemePenceresi.Kostur(FindForm(), kombinasyonSayisi +
                    akr.ack(), kur);
        }
        catch (Exception hata)
        {
            uyari = akr.acc() + hata.GetType().Name + akr.ie() + hata.Message +
                    akr.acL();
            zarfSonucu = null;
        }
        finally
        {
            if (zarfButonu != null)
            {
                zarfButonu.Enabled = vardi;
            }
        }

        // A cancel clears only SonRadyeZarfi. zarfSonucu is now null while the envelope grid keeps
        // its rows, and the single result, pile table and map stay as they were.
        if (zarfSonucu == null && IlerlemePenceresi.SonKosumIptalEdildi)
        {
            notKutusu.Text = OrtakDil.K(akr.acl());
            durum.SonRadyeZarfi = null!;
            return;
        }

        // An exception clears SonRadyeZarfi and returns with the message. Otherwise the envelope
        // is run again directly, as in Coz.
        if (zarfSonucu == null)
        {
            if (uyari.Length > 0)
            {
                notKutusu.Text = uyari;
                durum.SonRadyeZarfi = null!;
                return;
            }

            if (uyari.Length == 0)
            {
                uyari = akr.acM();
            }

            zarfSonucu = kur(null!, default);
        }

        // A cancel reported by the solver is handled like a window cancel, and the solver's notes
        // are kept.
        if (zarfSonucu.IptalEdildi)
        {
            notKutusu.Text = akr.acl() + Environment.NewLine + Environment.NewLine
                             + string.Join(Environment.NewLine, zarfSonucu.Notlar);
            zarfSonucu = null;
            durum.SonRadyeZarfi = null!;
            return;
        }

        notKutusu.Text = (uyari.Length > 0 ? uyari + Environment.NewLine + Environment.NewLine : akr.bf())
                         + string.Join(Environment.NewLine, zarfSonucu.Notlar);
        // SonRadyeZarfi is only set when the envelope is computed. SonYukZarfi is only replaced
        // when the conversion to the common envelope is also computed, otherwise the previous one
        // stays.
        durum.SonRadyeZarfi = zarfSonucu.Hesaplandi ? zarfSonucu : null!;
        // The common envelope is built only from a computed result, and its notes are appended
        // after a blank line.
        if (zarfSonucu.Hesaplandi)
        {
            KazikTemelleri.Hesap.ZarfSonucu orta =
                KazikTemelleri.Hesap.RadyeZarfi.OrtakZarfaCevir(zarfSonucu);
            if (orta.Hesaplandi)
            {
                durum.SonYukZarfi = orta;
                notKutusu.Text += Environment.NewLine + Environment.NewLine +
                                  string.Join(Environment.NewLine, orta.Notlar);
            }
        }

        // The most loaded combination becomes the single result shown in the pile table and the
        // map.
        if (zarfSonucu.EnYuklu != null)
        {
            radyeSonucu = zarfSonucu.EnYuklu;
            // EnYuklu is published to SonRadye only when computed, while the table and map show it
            // either way.
            durum.SonRadye = radyeSonucu.Hesaplandi ? radyeSonucu : null!;
            KazikTablosunuDoldur();
            HaritayiTazele();
            RadyeCozuldu?.Invoke();
        }

        // Filled last, after KazikTablosunuDoldur has already read zarfSonucu for its envelope
        // line.
        ZarfTablosunuDoldur();
    }

    /// <summary>
    /// Grid and list are cleared together first, so CellFormatting never sees rows without records.
    /// </summary>
    private void ZarfTablosunuDoldur()
    {
        zarfTablosu.Rows.Clear();
        zarfSatirlari.Clear();
        // A missing or uncomputed envelope leaves both empty and shows only a summary text.
        if (zarfSonucu == null || !zarfSonucu.Hesaplandi)
        {
            zarfOzeti.Text = akr.acm();
            return;
        }

        // Sorted by maximum axial load, largest first. zarfSatirlari keeps this same order for
        // CellFormatting.
        zarfSatirlari.AddRange(zarfSonucu.Kaziklar.OrderByDescending(x => x.NMaksKn));
        foreach (KazikZarfKaydi kayit in zarfSatirlari)
        {
            // Settlement is shown in mm, so 0.012 m appears as 12.
            zarfTablosu.Rows.Add(kayit.No.ToString(), kayit.X.ToString(akr.ai()),
                kayit.Y.ToString(akr.ai()), kayit.NMaksKn.ToString(akr.BM()),
                kayit.NMaksAd, kayit.NMinKn.ToString(akr.BM()), kayit.NMinAd,
                (kayit.OturmaMaksM * 1000).ToString(akr.ai()));
        }

        // Number of distinct combinations that govern the maximum load of at least one pile.
        int farkliKombinasyon = zarfSonucu.Kaziklar.Select(x => x.NMaksAd).Distinct()
            .Count();
        // The summary gives the runs done, the pile count, the largest and smallest load, the
        // tension pile count or the no-tension text, the failed count when there is one, and the
        // number of governing combinations.
        zarfOzeti.Text = zarfSonucu.Kosulan + akr.acN() + zarfSonucu.Kaziklar.Count +
                         akr.acn() + akr.acO()
                         + zarfSonucu.EnBuyukNKn.ToString(akr.gn()) + akr.aco()
                         + zarfSonucu.EnKucukNKn.ToString(akr.gn()) + akr.MQ()
                         + (zarfSonucu.CekmeyeGirenKazik > 0
                             ? akr.oT() + zarfSonucu.CekmeyeGirenKazik + akr.acp()
                             : akr.acP()) +
                         (zarfSonucu.Basarisiz > 0 ? akr.mj() + zarfSonucu.Basarisiz + akr.acQ()
                             : akr.bf()) +
                         Environment.NewLine + akr.acq() + farkliKombinasyon +
                         akr.acR()
                         + akr.acr();
    }

    /// <summary>
    /// Each line must hold exactly four ';'-separated numbers: minX;minY;maxX;maxY. Lines with a
    /// different field count or any unparsable field are skipped silently. Each line becomes a
    /// rectangle with corners in the order (minX,minY), (maxX,minY), (maxX,maxY), (minX,maxY). The
    /// project's own area holes are appended. Returns null, not an empty list, when there are no
    /// holes.
    /// </summary>
    private List<IReadOnlyList<Nk>>? Delikler()
    {
        List<IReadOnlyList<Nk>> delikler = new();
        foreach (string satir in delikKutusu.Text.Split('\n'))
        {
            string[] parca = satir.Split(';');
            if (parca.Length == 4)
            {
                double? minX = ZeminSekmesi.SayiOku(parca[0]);
                double? minY = ZeminSekmesi.SayiOku(parca[1]);
                double? maxX = ZeminSekmesi.SayiOku(parca[2]);
                double? maxY = ZeminSekmesi.SayiOku(parca[3]);
                if (minX.HasValue && minY.HasValue && maxX.HasValue && maxY.HasValue)
                {
                    delikler.Add(new[]
                    {
                        new Nk(minX.Value, minY.Value), new Nk(maxX.Value, minY.Value),
                        new Nk(maxX.Value, maxY.Value), new Nk(minX.Value, maxY.Value),
                    });
                }
            }
        }

        if (durum != null)
        {
            // Project holes come after the typed ones and are added as AlanDelikleri returns them.
            delikler.AddRange(durum.Proje.Alan.AlanDelikleri());
        }

        return delikler.Count > 0 ? delikler : null;
    }

    /// <summary>
    /// Moves every placed column load by minus the detected offset, after a yes from the user.
    /// Loads at exactly (0,0) are unplaced and stay where they are.
    /// </summary>
    private void YukleriOtele()
    {
        if (durum == null)
        {
            return;
        }

        KazikProjeModeli p = durum.Proje;
        // Uses the same placed-load filter as Tazele. The check is repeated at click time instead
        // of reusing Tazele's result.
        List<KolonYuku> plakaGirer = p.KolonYukleri
            .Where(x => Math.Abs(x.XM) + Math.Abs(x.YM) > 1e-12).ToList();
        if (plakaGirer.Count == 0 || !p.Alan.Var)
        {
            return;
        }

        KonumDenetimSonucu denetim = YukKonumDenetimi.Denetle(
            plakaGirer.Select(x => (x.XM, x.YM, x.NKn)).ToList(), p.Alan.Koseler);
        // Without a computed check or a frame suspicion, the click does nothing.
        if (!denetim.Hesaplandi || !denetim.CerceveSuphesi)
        {
            return;
        }

        // The question lists the check's notes, the proposed shift (the negated offset), and how
        // many loads would lie inside after the shift out of the total.
        string soru = string.Join(Environment.NewLine + Environment.NewLine, denetim.Notlar)
            + Environment.NewLine + Environment.NewLine
            + akr.acS() + (-denetim.KacikXM).ToString(akr.Bi()) + akr.nE()
            + akr.abt() + (-denetim.KacikYM).ToString(akr.Bi()) + akr.acs()
            + Environment.NewLine
            + akr.acT() + denetim.OtelemeSonrasiIceriAdet + akr.lq() + denetim.ToplamAdet + akr.act()
            + akr.acU()
            + Environment.NewLine + Environment.NewLine
            + akr.acu();
        if (QuadeLin.Ortak.Mesaj.Goster(this, soru, akr.acV(),
                MessageBoxButtons.YesNo, MessageBoxIcon.Warning) !=
            DialogResult.Yes)
        {
            return;
        }

        // The state snapshot is taken before any load coordinate changes.
        durum.AnlikGoruntuAl();
        // KolonYuku must be a reference type for these assignments to compile, so the project's
        // own loads are moved. Example: an offset of (100, 50) moves a load at (105, 53) to (5,
        // 3).
        foreach (KolonYuku yuk in p.KolonYukleri)
        {
            if (Math.Abs(yuk.XM) + Math.Abs(yuk.YM) <= 1e-12)
            {
                continue;
            }

            yuk.XM -= denetim.KacikXM;
            yuk.YM -= denetim.KacikYM;
        }

        // The note reports the applied shift as the negated offset.
        notKutusu.Text = OrtakDil.K(akr.acv(),
            -denetim.KacikXM, -denetim.KacikYM);
        // Tazele runs the position check again and hides the shift button once the frame suspicion
        // is gone.
        Tazele();
    }

    private void KazikTablosunuDoldur()
    {
        kazikTablosu.Rows.Clear();
        // Rows are listed by axial load, largest first. When a computed envelope exists, a line
        // naming the pile with the largest maximum load and its governing combination is added.
        if (radyeSonucu == null || radyeSonucu.KazikYukleri.Count == 0)
        {
            // With no result or no pile loads, the table stays empty and a placeholder summary is
            // shown.
            kazikOzeti.Text = akr.acW();
            return;
        }

        foreach (KazikYuku y in radyeSonucu.KazikYukleri.OrderByDescending(t => t.NKn))
        {
            kazikTablosu.Rows.Add(y.No.ToString(), y.X.ToString(akr.ai()),
                y.Y.ToString(akr.ai()),
                (y.OturmaM * 1000).ToString(akr.ai()),
                y.NKn.ToString(akr.BM()));
        }

        // The active combination is named in the summary only when its name is not empty.
        string en = durum?.Proje.EtkinKombinasyon() ?? akr.bf();
        string zarfEk = akr.bf();
        // OrderByDescending is stable, so among equal maxima the pile that comes first in the
        // envelope list is named.
        if (zarfSonucu != null && zarfSonucu.Hesaplandi && zarfSonucu.Kaziklar.Count > 0)
        {
            KazikZarfKaydi kayit =
                zarfSonucu.Kaziklar.OrderByDescending(t => t.NMaksKn).First();
            zarfEk = Environment.NewLine + akr.acw() + kayit.No + akr.lC()
                     + kayit.NMaksKn.ToString(akr.gn()) + akr.acX() +
                     kayit.NMaksAd +
                     akr.acx() + akr.acY();
        }

        // The summary gives the pile count, the optional combination, the largest, smallest and
        // total axial load, and then the envelope line.
        kazikOzeti.Text = radyeSonucu.KazikYukleri.Count + akr.acy() +
                          (en.Length > 0 ? akr.acZ() + en + akr.lf() : akr.bf())
                          + akr.acz() + radyeSonucu.EnBuyukNKn.ToString(akr.gn()) + akr.MQ()
                          + akr.aDA()
                          + radyeSonucu.EnKucukNKn.ToString(akr.gn()) + akr.aDa()
                          + radyeSonucu.ToplamNKn.ToString(akr.gn()) + akr.le() + akr.aDB() + zarfEk;
    }

    private void KombinasyonlariDoldur()
    {
        KazikProjeModeli? p = durum?.Proje;
        if (p == null)
        {
            return;
        }

        // Real combinations come first, then envelope combinations. The active one is selected
        // when it is present, otherwise the first entry.
        kombinasyonDolduruluyor = true;
        try
        {
            // The selection below is set while the guard is up, so filling the list does not write
            // SeciliKombinasyon.
            kombinasyonKutusu.Items.Clear();
            foreach (string ad in p.GercekKombinasyonlar())
            {
                kombinasyonKutusu.Items.Add(ad);
            }

            foreach (string ad in p.ZarfKombinasyonlari())
            {
                kombinasyonKutusu.Items.Add(ad);
            }

            string en = p.EtkinKombinasyon();
            if (en.Length > 0 && kombinasyonKutusu.Items.Contains(en))
            {
                kombinasyonKutusu.SelectedItem = en;
            }
            else if (kombinasyonKutusu.Items.Count > 0)
            {
                kombinasyonKutusu.SelectedIndex = 0;
            }
        }
        finally
        {
            kombinasyonDolduruluyor = false;
        }
    }

    private void UstYapiTablosunuDoldur()
    {
        // Rows are cleared before the state check, so an unbound tab shows an empty table with its
        // previous summary.
        ustYapiTablosu.Rows.Clear();
        if (durum == null)
        {
            return;
        }

        KazikProjeModeli p = durum.Proje;
        // Without elements, only a summary is shown.
        if (p.UstYapiElemanlari.Count == 0)
        {
            ustYapiOzeti.Text = OrtakDil.K(akr.aDb());
            return;
        }

        string en = p.EtkinKombinasyon();
        // Element names are matched ordinally and case-sensitively. ToDictionary throws if the
        // combination lists the same element twice.
        Dictionary<string, KombinasyonYuku> bul = p.KombinasyonYuku(en)
            .ToDictionary(x => x.Eleman, x => x, StringComparer.Ordinal);
        // Columns come before wall elements. Within each group the order is by name, ignoring
        // case.
        List<UstYapiElemani> sirali = p.UstYapiElemanlari
            .OrderBy(e => e.Tip == ElemanTipi.DuvarOturmaElemani ? 1 : 0)
            .ThenBy(e => e.Ad, StringComparer.OrdinalIgnoreCase).ToList();
        double toplam = 0;
        int eksik = 0;
        foreach (UstYapiElemani e in sirali)
        {
            // DuvarOturmaElemani elements and all other types get two different short tags in the
            // second column.
            string kisa = e.Tip == ElemanTipi.DuvarOturmaElemani ? akr.Gs() : akr.GS();
            if (bul.TryGetValue(e.Ad, out KombinasyonYuku? yuk))
            {
                toplam += yuk.NKn;
                ustYapiTablosu.Rows.Add(e.Ad, kisa, yuk.NKn.ToString(akr.BM()), yuk.VxKn.ToString(akr.BM()),
                    yuk.VyKn.ToString(akr.BM()), yuk.MxKnM.ToString(akr.BM()), yuk.MyKnM.ToString(akr.BM()),
                    yuk.TKnM.ToString(akr.BM()));
            }
            else
            {
                // An element with no load in the combination gets a placeholder row and does not
                // add to the total.
                eksik++;
                // A placeholder row keeps the element visible, and eksik counts these rows for the
                // summary.
                ustYapiTablosu.Rows.Add(e.Ad, kisa, akr.bF(), akr.bF(), akr.bF(), akr.bF(), akr.bF(), akr.bF());
            }
        }

        // ZarfMi decides whether the summary marks the combination as an envelope combination.
        bool zarfMi = KombinasyonOkuyucu.ZarfMi(en);
        // The summary also names the import label when AktarimKunyesi is not empty.
        ustYapiOzeti.Text = akr.aDC() + en + (zarfMi ? akr.aDc() : akr.bf())
                            + akr.l() + sirali.Count + akr.aDD() + toplam.ToString(akr.gn()) + akr.BR()
                            + (eksik > 0 ? akr.l() + eksik + akr.aDd() : akr.ao()) + Environment.NewLine
                            + akr.aDE() + (p.AktarimKunyesi.Length > 0
                                ? Environment.NewLine + akr.aDe() + p.AktarimKunyesi + akr.aDF() : akr.bf());
    }

    /// <summary>
    /// Pushes the area, the piles and the superstructure elements with loads from the active
    /// combination to the map. It does not invalidate the map itself.
    /// </summary>
    private void UstYapiyiCiz()
    {
        KazikProjeModeli? p = durum?.Proje;
        if (p == null)
        {
            return;
        }

        harita.Sinir = p.Alan.Koseler.Select(x => (x.X, x.Y)).ToList();
        harita.KazikNoktalari = p.Kaziklar.Select(x => (x.X, x.Y)).ToList();
        string en = p.EtkinKombinasyon();
        // Uses the same ordinal lookup as the table, so ToDictionary throws here too when an
        // element name repeats in the combination.
        Dictionary<string, double> ustYuk = p.KombinasyonYuku(en)
            .ToDictionary(x => x.Eleman, x => x.NKn, StringComparer.Ordinal);
        harita.Elemanlar = p.UstYapiElemanlari.Select(e =>
        {
            string ad = e.Ad; bool duvar = e.Tip == ElemanTipi.DuvarOturmaElemani;
            double x = e.XM, y = e.YM, bx = e.BxM, by = e.ByM;
            // An element without a load is drawn with 0 kN. puanli tells the map it has no value
            // at all, which is not the same as a load of zero.
            double n = ustYuk.TryGetValue(e.Ad, out double nk) ? nk : 0;
            bool puanli = ustYuk.ContainsKey(e.Ad);
            // The footprint stays null for elements without one.
            List<(double X, double Y)>? ayak = e.AyakIzi?.Select(t => (t.X, t.Y)).ToList();
            return new UstYapiCizim(ad, duvar, x, y, bx, by, n, puanli, ayak, e.Dairesel);
        }).ToList();
        // The title names the active combination, or uses a default text when none is active.
        harita.UstYapiBaslik = en.Length > 0 ? akr.aDG() + en : akr.aDf();
    }

    /// <summary>
    /// Pushes the current result and the view choice to the map, then redraws it.
    /// </summary>
    private void HaritayiTazele()
    {
        // A null result removes the plate, springs and distortion from the map.
        harita.Plak = radyeSonucu?.Plak;
        if (durum != null)
        {
            harita.Sinir = durum.Proje.Alan.Var
                ? durum.Proje.Alan.Koseler.Select(x => (x.X, x.Y)).ToList()
                : null;
            // Holes are converted to plain coordinate lists, or null when there are none.
            harita.Delikler = Delikler()?
                .Select(x => (IReadOnlyList<(double, double)>)x.Select(t => (t.X, t.Y)).ToList())
                .ToList();
        }

        // List position and map selection differ: 0→0, 1→3, 2→1, 3→2, anything else →4.
        harita.Secim = gorunumKutusu.SelectedIndex switch
        {
            0 => 0,
            1 => 3,
            2 => 1,
            3 => 2,
            _ => 4,
        };
        // Only the first two views use the settlement palette.
        harita.OturmaPaleti = gorunumKutusu.SelectedIndex <= 1;
        harita.Yaylar = radyeSonucu?.Yaylar;
        harita.Distorsiyon = radyeSonucu?.Distorsiyon;
        UstYapiyiCiz();
        harita.Invalidate();
    }

    /// <summary>
    /// Layout and control setup. The combination and envelope-cell handlers are attached here,
    /// before any state is bound, so both check for missing state themselves.
    /// </summary>
    private void InitializeComponent()
    {
        anaBolme = new SplitContainer();
        solPanel = new FlowLayoutPanel();
        plakBasligi = new Label();
        kalinlikSatiri = new FlowLayoutPanel();
        kalinlikEtiketi = new Label();
        kalinlikKutusu = new TextBox();
        raporKalinlikBilgisi = new Label();
        kalinlikAciklamasi = new Label();
        betonSatiri = new FlowLayoutPanel();
        betonEtiketi = new Label();
        betonKutusu = new ComboBox();
        betonModulBilgisi = new Label();
        agSatiri = new FlowLayoutPanel();
        agEtiketi = new Label();
        agKutusu = new TextBox();
        agAciklamasi = new Label();
        ayirici1 = new Panel();
        zeminBasligi = new Label();
        yatakSatiri = new FlowLayoutPanel();
        yatakEtiketi = new Label();
        yatakKutusu = new TextBox();
        yatakAciklamasi = new Label();
        pasternakSatiri = new FlowLayoutPanel();
        pasternakEtiketi = new Label();
        pasternakKutusu = new TextBox();
        pasternakAciklamasi = new Label();
        yayOnerButonu = new Button();
        yayBilgisi = new Label();
        ayirici2 = new Panel();
        yukBasligi = new Label();
        ekYukSatiri = new FlowLayoutPanel();
        ekYukEtiketi = new Label();
        ekYukKutusu = new TextBox();
        ekYukAciklamasi = new Label();
        ozAgirlikBilgisi = new Label();
        tabanBasinciBilgisi = new Label();
        kombinasyonBilgisi = new Label();
        kombinasyonSatiri = new FlowLayoutPanel();
        kombinasyonEtiketi = new Label();
        kombinasyonKutusu = new ComboBox();
        kolonYukleriDahil = new CheckBox();
        kolonYukBilgisi = new Label();
        otelemeButonu = new Button();
        ayirici3 = new Panel();
        delikBasligi = new Label();
        delikAciklamasi = new Label();
        delikKutusu = new TextBox();
        kademeBasligi = new Label();
        kademeAciklamasi = new Label();
        kademeKutusu = new TextBox();
        kademeDavranisKutusu = new ComboBox();
        kademeBilgisi = new Label();
        ayirici4 = new Panel();
        cozumBasligi = new Label();
        cozButonu = new Button();
        zarfButonu = new Button();
        zarfAciklamasi = new Label();
        karsilastirButonu = new Button();
        karsilastirAciklamasi = new Label();
        akisUyarisi = new Label();
        gorunumSatiri = new FlowLayoutPanel();
        gorunumEtiketi = new Label();
        gorunumKutusu = new ComboBox();
        sagBolme = new SplitContainer();
        haritaPaneli = new Panel();
        harita = new HaritaTuvali();
        notKutusu = new TextBox();
        sekmeler = new TabControl();
        kazikSayfasi = new TabPage();
        kazikPaneli = new Panel();
        kazikTablosu = new DataGridView();
        kazikOzeti = new Label();
        ustYapiSayfasi = new TabPage();
        ustYapiPaneli = new Panel();
        ustYapiTablosu = new DataGridView();
        ustYapiOzeti = new Label();
        zarfSayfasi = new TabPage();
        zarfPaneli = new Panel();
        zarfTablosu = new DataGridView();
        zarfOzeti = new Label();
        ((System.ComponentModel.ISupportInitialize)anaBolme).BeginInit();
        ((System.ComponentModel.ISupportInitialize)sagBolme).BeginInit();
        ((System.ComponentModel.ISupportInitialize)kazikTablosu).BeginInit();
        ((System.ComponentModel.ISupportInitialize)ustYapiTablosu).BeginInit();
        ((System.ComponentModel.ISupportInitialize)zarfTablosu).BeginInit();
        anaBolme.Panel1.SuspendLayout();
        anaBolme.Panel2.SuspendLayout();
        anaBolme.SuspendLayout();
        solPanel.SuspendLayout();
        kalinlikSatiri.SuspendLayout();
        betonSatiri.SuspendLayout();
        agSatiri.SuspendLayout();
        ayirici1.SuspendLayout();
        yatakSatiri.SuspendLayout();
        pasternakSatiri.SuspendLayout();
        ayirici2.SuspendLayout();
        ekYukSatiri.SuspendLayout();
        kombinasyonSatiri.SuspendLayout();
        ayirici3.SuspendLayout();
        ayirici4.SuspendLayout();
        gorunumSatiri.SuspendLayout();
        sagBolme.Panel1.SuspendLayout();
        sagBolme.Panel2.SuspendLayout();
        sagBolme.SuspendLayout();
        haritaPaneli.SuspendLayout();
        sekmeler.SuspendLayout();
        kazikSayfasi.SuspendLayout();
        kazikPaneli.SuspendLayout();
        ustYapiSayfasi.SuspendLayout();
        ustYapiPaneli.SuspendLayout();
        zarfSayfasi.SuspendLayout();
        zarfPaneli.SuspendLayout();
        SuspendLayout();

        anaBolme.Panel1.Controls.Add(solPanel);
        anaBolme.Panel2.Controls.Add(sagBolme);
        anaBolme.Location = new Point(0, 0);
        anaBolme.Dock = DockStyle.Fill;
        anaBolme.Orientation = Orientation.Vertical;
        anaBolme.SplitterWidth = 6;
        anaBolme.FixedPanel = FixedPanel.Panel1;
        anaBolme.Size = new Size(150, 100);
        anaBolme.Name = akr.Rb();
        anaBolme.TabIndex = 0;

        solPanel.Controls.Add(plakBasligi);
        solPanel.Controls.Add(kalinlikSatiri);
        solPanel.Controls.Add(raporKalinlikBilgisi);
        solPanel.Controls.Add(kalinlikAciklamasi);
        solPanel.Controls.Add(betonSatiri);
        solPanel.Controls.Add(betonModulBilgisi);
        solPanel.Controls.Add(agSatiri);
        solPanel.Controls.Add(agAciklamasi);
        solPanel.Controls.Add(ayirici1);
        solPanel.Controls.Add(zeminBasligi);
        solPanel.Controls.Add(yatakSatiri);
        solPanel.Controls.Add(yatakAciklamasi);
        solPanel.Controls.Add(pasternakSatiri);
        solPanel.Controls.Add(pasternakAciklamasi);
        solPanel.Controls.Add(yayOnerButonu);
        solPanel.Controls.Add(yayBilgisi);
        solPanel.Controls.Add(ayirici2);
        solPanel.Controls.Add(yukBasligi);
        solPanel.Controls.Add(ekYukSatiri);
        solPanel.Controls.Add(ekYukAciklamasi);
        solPanel.Controls.Add(ozAgirlikBilgisi);
        solPanel.Controls.Add(tabanBasinciBilgisi);
        solPanel.Controls.Add(kombinasyonBilgisi);
        solPanel.Controls.Add(kombinasyonSatiri);
        solPanel.Controls.Add(kolonYukleriDahil);
        solPanel.Controls.Add(kolonYukBilgisi);
        solPanel.Controls.Add(otelemeButonu);
        solPanel.Controls.Add(ayirici3);
        solPanel.Controls.Add(delikBasligi);
        solPanel.Controls.Add(delikAciklamasi);
        solPanel.Controls.Add(delikKutusu);
        solPanel.Controls.Add(kademeBasligi);
        solPanel.Controls.Add(kademeAciklamasi);
        solPanel.Controls.Add(kademeKutusu);
        solPanel.Controls.Add(kademeDavranisKutusu);
        solPanel.Controls.Add(kademeBilgisi);
        solPanel.Controls.Add(ayirici4);
        solPanel.Controls.Add(cozumBasligi);
        solPanel.Controls.Add(cozButonu);
        solPanel.Controls.Add(zarfButonu);
        solPanel.Controls.Add(zarfAciklamasi);
        solPanel.Controls.Add(karsilastirButonu);
        solPanel.Controls.Add(karsilastirAciklamasi);
        solPanel.Controls.Add(akisUyarisi);
        solPanel.Controls.Add(gorunumSatiri);
        solPanel.Location = new Point(0, 0);
        solPanel.Dock = DockStyle.Fill;
        solPanel.FlowDirection = FlowDirection.TopDown;
        solPanel.WrapContents = false;
        solPanel.AutoScroll = true;
        solPanel.BackColor = Color.White;
        solPanel.Padding = new Padding(8, 6, 8, 6);
        solPanel.Size = new Size(200, 100);
        solPanel.Name = akr.RC();
        solPanel.TabIndex = 0;

        plakBasligi.Location = new Point(0, 0);
        plakBasligi.Text = akr.aDg();
        plakBasligi.Font = new Font(akr.fS(), 10f);
        plakBasligi.ForeColor = Color.FromArgb(28, 86, 148);
        plakBasligi.AutoSize = true;
        plakBasligi.Margin = new Padding(0, 8, 0, 4);
        plakBasligi.Size = new Size(100, 23);
        plakBasligi.Name = akr.aDH();
        plakBasligi.TabIndex = 0;

        kalinlikSatiri.Controls.Add(kalinlikEtiketi);
        kalinlikSatiri.Controls.Add(kalinlikKutusu);
        kalinlikSatiri.Location = new Point(0, 0);
        kalinlikSatiri.AutoSize = true;
        kalinlikSatiri.WrapContents = false;
        kalinlikSatiri.Margin = new Padding(0);
        kalinlikSatiri.Size = new Size(200, 100);
        kalinlikSatiri.Name = akr.aDh();
        kalinlikSatiri.TabIndex = 1;

        kalinlikEtiketi.Location = new Point(0, 0);
        kalinlikEtiketi.Text = akr.aDI();
        kalinlikEtiketi.Size = new Size(150, 24);
        kalinlikEtiketi.Font = new Font(akr.K(), 9f);
        kalinlikEtiketi.ForeColor = Color.FromArgb(32, 36, 42);
        kalinlikEtiketi.TextAlign = ContentAlignment.MiddleLeft;
        kalinlikEtiketi.Margin = new Padding(0, 4, 4, 0);
        kalinlikEtiketi.Name = akr.aDi();
        kalinlikEtiketi.TabIndex = 0;

        kalinlikKutusu.Location = new Point(0, 0);
        kalinlikKutusu.Text = akr.aDJ();
        kalinlikKutusu.Size = new Size(90, 23);
        kalinlikKutusu.Font = new Font(akr.K(), 9f);
        kalinlikKutusu.Name = akr.aDj();
        kalinlikKutusu.TabIndex = 1;

        raporKalinlikBilgisi.Location = new Point(0, 0);
        raporKalinlikBilgisi.AutoSize = false;
        raporKalinlikBilgisi.Size = new Size(260, 44);
        raporKalinlikBilgisi.Font = new Font(akr.K(), 8.5f);
        raporKalinlikBilgisi.ForeColor = Color.FromArgb(28, 86, 148);
        raporKalinlikBilgisi.Text = akr.bf();
        raporKalinlikBilgisi.Name = akr.aDK();
        raporKalinlikBilgisi.TabIndex = 2;

        kalinlikAciklamasi.Location = new Point(0, 0);
        kalinlikAciklamasi.Text = akr.aDk();
        kalinlikAciklamasi.Font = new Font(akr.K(), 8.25f);
        kalinlikAciklamasi.ForeColor = Color.FromArgb(118, 126, 136);
        kalinlikAciklamasi.AutoSize = false;
        kalinlikAciklamasi.Size = new Size(100, 32);
        kalinlikAciklamasi.Dock = DockStyle.Top;
        kalinlikAciklamasi.Margin = new Padding(0, 0, 0, 6);
        kalinlikAciklamasi.Name = akr.bL();
        kalinlikAciklamasi.TabIndex = 3;

        betonSatiri.Controls.Add(betonEtiketi);
        betonSatiri.Controls.Add(betonKutusu);
        betonSatiri.Location = new Point(0, 0);
        betonSatiri.AutoSize = true;
        betonSatiri.WrapContents = false;
        betonSatiri.Margin = new Padding(0);
        betonSatiri.Size = new Size(200, 100);
        betonSatiri.Name = akr.Zb();
        betonSatiri.TabIndex = 4;

        betonEtiketi.Location = new Point(0, 0);
        betonEtiketi.Text = akr.ZC();
        betonEtiketi.Size = new Size(150, 24);
        betonEtiketi.Font = new Font(akr.K(), 9f);
        betonEtiketi.ForeColor = Color.FromArgb(32, 36, 42);
        betonEtiketi.TextAlign = ContentAlignment.MiddleLeft;
        betonEtiketi.Margin = new Padding(0, 4, 4, 0);
        betonEtiketi.Name = akr.Zc();
        betonEtiketi.TabIndex = 0;

        betonKutusu.Location = new Point(0, 0);
        betonKutusu.Size = new Size(120, 23);
        betonKutusu.Font = new Font(akr.K(), 9f);
        betonKutusu.DropDownStyle = ComboBoxStyle.DropDownList;
        betonKutusu.Name = akr.ZD();
        betonKutusu.TabIndex = 1;

        betonModulBilgisi.Location = new Point(0, 0);
        betonModulBilgisi.AutoSize = true;
        betonModulBilgisi.Font = new Font(akr.K(), 8.5f);
        betonModulBilgisi.ForeColor = Color.FromArgb(118, 126, 136);
        betonModulBilgisi.Text = akr.Zd();
        betonModulBilgisi.Size = new Size(100, 23);
        betonModulBilgisi.Name = akr.ZE();
        betonModulBilgisi.TabIndex = 5;

        agSatiri.Controls.Add(agEtiketi);
        agSatiri.Controls.Add(agKutusu);
        agSatiri.Location = new Point(0, 0);
        agSatiri.AutoSize = true;
        agSatiri.WrapContents = false;
        agSatiri.Margin = new Padding(0);
        agSatiri.Size = new Size(200, 100);
        agSatiri.Name = akr.aDL();
        agSatiri.TabIndex = 6;

        agEtiketi.Location = new Point(0, 0);
        agEtiketi.Text = akr.aDl();
        agEtiketi.Size = new Size(150, 24);
        agEtiketi.Font = new Font(akr.K(), 9f);
        agEtiketi.ForeColor = Color.FromArgb(32, 36, 42);
        agEtiketi.TextAlign = ContentAlignment.MiddleLeft;
        agEtiketi.Margin = new Padding(0, 4, 4, 0);
        agEtiketi.Name = akr.aDM();
        agEtiketi.TabIndex = 0;

        agKutusu.Location = new Point(0, 0);
        agKutusu.Text = akr.aDm();
        agKutusu.Size = new Size(90, 23);
        agKutusu.Font = new Font(akr.K(), 9f);
        agKutusu.Name = akr.aDN();
        agKutusu.TabIndex = 1;

        agAciklamasi.Location = new Point(0, 0);
        agAciklamasi.Text = akr.aDn();
        agAciklamasi.Font = new Font(akr.K(), 8.25f);
        agAciklamasi.ForeColor = Color.FromArgb(118, 126, 136);
        agAciklamasi.AutoSize = false;
        agAciklamasi.Size = new Size(100, 32);
        agAciklamasi.Dock = DockStyle.Top;
        agAciklamasi.Margin = new Padding(0, 0, 0, 6);
        agAciklamasi.Name = akr.CO();
        agAciklamasi.TabIndex = 7;

        ayirici1.Location = new Point(0, 0);
        ayirici1.Size = new Size(200, 1);
        ayirici1.Dock = DockStyle.Top;
        ayirici1.BackColor = Color.FromArgb(214, 218, 224);
        ayirici1.Margin = new Padding(0, 6, 0, 6);
        ayirici1.Name = akr.Ri();
        ayirici1.TabIndex = 8;

        zeminBasligi.Location = new Point(0, 0);
        zeminBasligi.Text = akr.aDO();
        zeminBasligi.Font = new Font(akr.fS(), 10f);
        zeminBasligi.ForeColor = Color.FromArgb(28, 86, 148);
        zeminBasligi.AutoSize = true;
        zeminBasligi.Margin = new Padding(0, 8, 0, 4);
        zeminBasligi.Size = new Size(100, 23);
        zeminBasligi.Name = akr.aDo();
        zeminBasligi.TabIndex = 9;

        yatakSatiri.Controls.Add(yatakEtiketi);
        yatakSatiri.Controls.Add(yatakKutusu);
        yatakSatiri.Location = new Point(0, 0);
        yatakSatiri.AutoSize = true;
        yatakSatiri.WrapContents = false;
        yatakSatiri.Margin = new Padding(0);
        yatakSatiri.Size = new Size(200, 100);
        yatakSatiri.Name = akr.aDP();
        yatakSatiri.TabIndex = 10;

        yatakEtiketi.Location = new Point(0, 0);
        yatakEtiketi.Text = akr.aDp();
        yatakEtiketi.Size = new Size(150, 24);
        yatakEtiketi.Font = new Font(akr.K(), 9f);
        yatakEtiketi.ForeColor = Color.FromArgb(32, 36, 42);
        yatakEtiketi.TextAlign = ContentAlignment.MiddleLeft;
        yatakEtiketi.Margin = new Padding(0, 4, 4, 0);
        yatakEtiketi.Name = akr.aDQ();
        yatakEtiketi.TabIndex = 0;

        yatakKutusu.Location = new Point(0, 0);
        yatakKutusu.Text = akr.aDq();
        yatakKutusu.Size = new Size(90, 23);
        yatakKutusu.Font = new Font(akr.K(), 9f);
        yatakKutusu.Name = akr.aDR();
        yatakKutusu.TabIndex = 1;

        yatakAciklamasi.Location = new Point(0, 0);
        yatakAciklamasi.Text = akr.aDr();
        yatakAciklamasi.Font = new Font(akr.K(), 8.25f);
        yatakAciklamasi.ForeColor = Color.FromArgb(118, 126, 136);
        yatakAciklamasi.AutoSize = false;
        yatakAciklamasi.Size = new Size(100, 32);
        yatakAciklamasi.Dock = DockStyle.Top;
        yatakAciklamasi.Margin = new Padding(0, 0, 0, 6);
        yatakAciklamasi.Name = akr.CY();
        yatakAciklamasi.TabIndex = 11;

        pasternakSatiri.Controls.Add(pasternakEtiketi);
        pasternakSatiri.Controls.Add(pasternakKutusu);
        pasternakSatiri.Location = new Point(0, 0);
        pasternakSatiri.AutoSize = true;
        pasternakSatiri.WrapContents = false;
        pasternakSatiri.Margin = new Padding(0);
        pasternakSatiri.Size = new Size(200, 100);
        pasternakSatiri.Name = akr.aDS();
        pasternakSatiri.TabIndex = 12;

        pasternakEtiketi.Location = new Point(0, 0);
        pasternakEtiketi.Text = akr.aDs();
        pasternakEtiketi.Size = new Size(150, 24);
        pasternakEtiketi.Font = new Font(akr.K(), 9f);
        pasternakEtiketi.ForeColor = Color.FromArgb(32, 36, 42);
        pasternakEtiketi.TextAlign = ContentAlignment.MiddleLeft;
        pasternakEtiketi.Margin = new Padding(0, 4, 4, 0);
        pasternakEtiketi.Name = akr.aDT();
        pasternakEtiketi.TabIndex = 0;

        pasternakKutusu.Location = new Point(0, 0);
        pasternakKutusu.Text = akr.Bq();
        pasternakKutusu.Size = new Size(90, 23);
        pasternakKutusu.Font = new Font(akr.K(), 9f);
        pasternakKutusu.Name = akr.aDt();
        pasternakKutusu.TabIndex = 1;

        pasternakAciklamasi.Location = new Point(0, 0);
        pasternakAciklamasi.Text = akr.aDU();
        pasternakAciklamasi.Font = new Font(akr.K(), 8.25f);
        pasternakAciklamasi.ForeColor = Color.FromArgb(118, 126, 136);
        pasternakAciklamasi.AutoSize = false;
        pasternakAciklamasi.Size = new Size(100, 32);
        pasternakAciklamasi.Dock = DockStyle.Top;
        pasternakAciklamasi.Margin = new Padding(0, 0, 0, 6);
        pasternakAciklamasi.Name = akr.cB();
        pasternakAciklamasi.TabIndex = 13;

        yayOnerButonu.Location = new Point(0, 0);
        yayOnerButonu.Text = akr.aDu();
        yayOnerButonu.Size = new Size(230, 28);
        yayOnerButonu.FlatStyle = FlatStyle.Flat;
        yayOnerButonu.BackColor = Color.White;
        yayOnerButonu.ForeColor = Color.FromArgb(32, 36, 42);
        yayOnerButonu.Font = new Font(akr.K(), 9f);
        yayOnerButonu.Margin = new Padding(0, 2, 0, 2);
        yayOnerButonu.UseVisualStyleBackColor = false;
        yayOnerButonu.FlatAppearance.BorderColor = Color.FromArgb(214, 218, 224);
        yayOnerButonu.FlatAppearance.MouseOverBackColor = Color.FromArgb(226, 236, 246);
        yayOnerButonu.Click += YayOner_Click;
        yayOnerButonu.Name = akr.aDV();
        yayOnerButonu.TabIndex = 14;

        yayBilgisi.Location = new Point(0, 0);
        yayBilgisi.AutoSize = true;
        yayBilgisi.Font = new Font(akr.K(), 8.5f);
        yayBilgisi.ForeColor = Color.FromArgb(28, 86, 148);
        yayBilgisi.MaximumSize = new Size(270, 0);
        yayBilgisi.Text = akr.bf();
        yayBilgisi.Size = new Size(100, 23);
        yayBilgisi.Name = akr.aDv();
        yayBilgisi.TabIndex = 15;

        ayirici2.Location = new Point(0, 0);
        ayirici2.Size = new Size(200, 1);
        ayirici2.Dock = DockStyle.Top;
        ayirici2.BackColor = Color.FromArgb(214, 218, 224);
        ayirici2.Margin = new Padding(0, 6, 0, 6);
        ayirici2.Name = akr.rE();
        ayirici2.TabIndex = 16;

        yukBasligi.Location = new Point(0, 0);
        yukBasligi.Text = akr.aDW();
        yukBasligi.Font = new Font(akr.fS(), 10f);
        yukBasligi.ForeColor = Color.FromArgb(28, 86, 148);
        yukBasligi.AutoSize = true;
        yukBasligi.Margin = new Padding(0, 8, 0, 4);
        yukBasligi.Size = new Size(100, 23);
        yukBasligi.Name = akr.Rj();
        yukBasligi.TabIndex = 17;

        ekYukSatiri.Controls.Add(ekYukEtiketi);
        ekYukSatiri.Controls.Add(ekYukKutusu);
        ekYukSatiri.Location = new Point(0, 0);
        ekYukSatiri.AutoSize = true;
        ekYukSatiri.WrapContents = false;
        ekYukSatiri.Margin = new Padding(0);
        ekYukSatiri.Size = new Size(200, 100);
        ekYukSatiri.Name = akr.aDw();
        ekYukSatiri.TabIndex = 18;

        ekYukEtiketi.Location = new Point(0, 0);
        ekYukEtiketi.Text = akr.aDX();
        ekYukEtiketi.Size = new Size(150, 24);
        ekYukEtiketi.Font = new Font(akr.K(), 9f);
        ekYukEtiketi.ForeColor = Color.FromArgb(32, 36, 42);
        ekYukEtiketi.TextAlign = ContentAlignment.MiddleLeft;
        ekYukEtiketi.Margin = new Padding(0, 4, 4, 0);
        ekYukEtiketi.Name = akr.aDx();
        ekYukEtiketi.TabIndex = 0;

        ekYukKutusu.Location = new Point(0, 0);
        ekYukKutusu.Text = akr.Bq();
        ekYukKutusu.Size = new Size(90, 23);
        ekYukKutusu.Font = new Font(akr.K(), 9f);
        ekYukKutusu.Name = akr.aDY();
        ekYukKutusu.TabIndex = 1;

        ekYukAciklamasi.Location = new Point(0, 0);
        ekYukAciklamasi.Text = akr.aDy();
        ekYukAciklamasi.Font = new Font(akr.K(), 8.25f);
        ekYukAciklamasi.ForeColor = Color.FromArgb(118, 126, 136);
        ekYukAciklamasi.AutoSize = false;
        ekYukAciklamasi.Size = new Size(100, 32);
        ekYukAciklamasi.Dock = DockStyle.Top;
        ekYukAciklamasi.Margin = new Padding(0, 0, 0, 6);
        ekYukAciklamasi.Name = akr.cd();
        ekYukAciklamasi.TabIndex = 19;

        ozAgirlikBilgisi.Location = new Point(0, 0);
        ozAgirlikBilgisi.AutoSize = false;
        ozAgirlikBilgisi.Size = new Size(260, 30);
        ozAgirlikBilgisi.Font = new Font(akr.K(), 8.5f);
        ozAgirlikBilgisi.ForeColor = Color.FromArgb(28, 86, 148);
        ozAgirlikBilgisi.Text = akr.bf();
        ozAgirlikBilgisi.Name = akr.aDZ();
        ozAgirlikBilgisi.TabIndex = 20;

        tabanBasinciBilgisi.Location = new Point(0, 0);
        tabanBasinciBilgisi.AutoSize = true;
        tabanBasinciBilgisi.Font = new Font(akr.K(), 8.5f);
        tabanBasinciBilgisi.ForeColor = Color.FromArgb(28, 86, 148);
        tabanBasinciBilgisi.MaximumSize = new Size(270, 0);
        tabanBasinciBilgisi.Text = akr.bf();
        tabanBasinciBilgisi.Size = new Size(100, 23);
        tabanBasinciBilgisi.Name = akr.aDz();
        tabanBasinciBilgisi.TabIndex = 21;

        kombinasyonBilgisi.Location = new Point(0, 0);
        kombinasyonBilgisi.AutoSize = false;
        kombinasyonBilgisi.Size = new Size(240, 58);
        kombinasyonBilgisi.Font = new Font(akr.K(), 8.5f);
        kombinasyonBilgisi.ForeColor = Color.FromArgb(118, 126, 136);
        kombinasyonBilgisi.Text = akr.bf();
        kombinasyonBilgisi.Name = akr.adA();
        kombinasyonBilgisi.TabIndex = 22;

        kombinasyonSatiri.Controls.Add(kombinasyonEtiketi);
        kombinasyonSatiri.Controls.Add(kombinasyonKutusu);
        kombinasyonSatiri.Location = new Point(0, 0);
        kombinasyonSatiri.AutoSize = true;
        kombinasyonSatiri.WrapContents = false;
        kombinasyonSatiri.Margin = new Padding(0);
        kombinasyonSatiri.Size = new Size(200, 100);
        kombinasyonSatiri.Name = akr.ada();
        kombinasyonSatiri.TabIndex = 23;

        kombinasyonEtiketi.Location = new Point(0, 0);
        kombinasyonEtiketi.Text = akr.WJ();
        kombinasyonEtiketi.Size = new Size(100, 24);
        kombinasyonEtiketi.Font = new Font(akr.K(), 9f);
        kombinasyonEtiketi.ForeColor = Color.FromArgb(32, 36, 42);
        kombinasyonEtiketi.TextAlign = ContentAlignment.MiddleLeft;
        kombinasyonEtiketi.Margin = new Padding(0, 4, 4, 0);
        kombinasyonEtiketi.Name = akr.adB();
        kombinasyonEtiketi.TabIndex = 0;

        kombinasyonKutusu.Location = new Point(0, 0);
        kombinasyonKutusu.Size = new Size(230, 23);
        kombinasyonKutusu.DropDownStyle = ComboBoxStyle.DropDownList;
        kombinasyonKutusu.SelectedIndexChanged += Kombinasyon_Degisti;
        kombinasyonKutusu.Name = akr.adb();
        kombinasyonKutusu.TabIndex = 1;

        kolonYukleriDahil.Location = new Point(0, 0);
        kolonYukleriDahil.Text = akr.adC();
        kolonYukleriDahil.AutoSize = true;
        kolonYukleriDahil.Font = new Font(akr.K(), 9f);
        kolonYukleriDahil.Checked = true;
        kolonYukleriDahil.Size = new Size(104, 24);
        kolonYukleriDahil.Name = akr.adc();
        kolonYukleriDahil.TabIndex = 24;

        kolonYukBilgisi.Location = new Point(0, 0);
        kolonYukBilgisi.AutoSize = true;
        kolonYukBilgisi.Font = new Font(akr.K(), 8.5f);
        kolonYukBilgisi.ForeColor = Color.FromArgb(28, 86, 148);
        kolonYukBilgisi.MaximumSize = new Size(270, 0);
        kolonYukBilgisi.Text = akr.bf();
        kolonYukBilgisi.Size = new Size(100, 23);
        kolonYukBilgisi.Name = akr.adD();
        kolonYukBilgisi.TabIndex = 25;

        otelemeButonu.Location = new Point(0, 0);
        otelemeButonu.Text = akr.@add();
        otelemeButonu.Size = new Size(230, 28);
        otelemeButonu.FlatStyle = FlatStyle.Flat;
        otelemeButonu.BackColor = Color.White;
        otelemeButonu.ForeColor = Color.FromArgb(32, 36, 42);
        otelemeButonu.Font = new Font(akr.K(), 9f);
        otelemeButonu.Margin = new Padding(0, 2, 0, 2);
        otelemeButonu.UseVisualStyleBackColor = false;
        otelemeButonu.FlatAppearance.BorderColor = Color.FromArgb(214, 218, 224);
        otelemeButonu.FlatAppearance.MouseOverBackColor = Color.FromArgb(226, 236, 246);
        otelemeButonu.Visible = false;
        otelemeButonu.Click += Otele_Click;
        otelemeButonu.Name = akr.adE();
        otelemeButonu.TabIndex = 26;

        ayirici3.Location = new Point(0, 0);
        ayirici3.Size = new Size(200, 1);
        ayirici3.Dock = DockStyle.Top;
        ayirici3.BackColor = Color.FromArgb(214, 218, 224);
        ayirici3.Margin = new Padding(0, 6, 0, 6);
        ayirici3.Name = akr.WZ();
        ayirici3.TabIndex = 27;

        delikBasligi.Location = new Point(0, 0);
        delikBasligi.Text = akr.ade();
        delikBasligi.Font = new Font(akr.fS(), 10f);
        delikBasligi.ForeColor = Color.FromArgb(28, 86, 148);
        delikBasligi.AutoSize = true;
        delikBasligi.Margin = new Padding(0, 8, 0, 4);
        delikBasligi.Size = new Size(100, 23);
        delikBasligi.Name = akr.adF();
        delikBasligi.TabIndex = 28;

        delikAciklamasi.Location = new Point(0, 0);
        delikAciklamasi.Text = akr.adf();
        delikAciklamasi.Font = new Font(akr.K(), 8.25f);
        delikAciklamasi.ForeColor = Color.FromArgb(118, 126, 136);
        delikAciklamasi.AutoSize = false;
        delikAciklamasi.Size = new Size(100, 32);
        delikAciklamasi.Dock = DockStyle.Top;
        delikAciklamasi.Margin = new Padding(0, 0, 0, 6);
        delikAciklamasi.Name = akr.ch();
        delikAciklamasi.TabIndex = 29;

        delikKutusu.Location = new Point(0, 0);
        delikKutusu.Multiline = true;
        delikKutusu.Size = new Size(200, 60);
        delikKutusu.Font = new Font(akr.K(), 8.5f);
        delikKutusu.Name = akr.adG();
        delikKutusu.TabIndex = 30;

        kademeBasligi.Location = new Point(0, 0);
        kademeBasligi.Text = akr.adg();
        kademeBasligi.Font = new Font(akr.fS(), 10f);
        kademeBasligi.ForeColor = Color.FromArgb(28, 86, 148);
        kademeBasligi.AutoSize = true;
        kademeBasligi.Margin = new Padding(0, 8, 0, 4);
        kademeBasligi.Size = new Size(100, 23);
        kademeBasligi.Name = akr.adH();
        kademeBasligi.TabIndex = 31;

        kademeAciklamasi.Location = new Point(0, 0);
        kademeAciklamasi.Text = akr.adh();
        kademeAciklamasi.Font = new Font(akr.K(), 8.25f);
        kademeAciklamasi.ForeColor = Color.FromArgb(118, 126, 136);
        kademeAciklamasi.AutoSize = false;
        kademeAciklamasi.Size = new Size(100, 32);
        kademeAciklamasi.Dock = DockStyle.Top;
        kademeAciklamasi.Margin = new Padding(0, 0, 0, 6);
        kademeAciklamasi.Name = akr.cm();
        kademeAciklamasi.TabIndex = 32;

        kademeKutusu.Location = new Point(0, 0);
        kademeKutusu.Multiline = true;
        kademeKutusu.Size = new Size(230, 60);
        kademeKutusu.Font = new Font(akr.K(), 8.5f);
        kademeKutusu.Leave += Kademe_Leave;
        kademeKutusu.Name = akr.adI();
        kademeKutusu.TabIndex = 33;

        kademeDavranisKutusu.Location = new Point(0, 0);
        kademeDavranisKutusu.Size = new Size(230, 23);
        kademeDavranisKutusu.DropDownStyle = ComboBoxStyle.DropDownList;
        kademeDavranisKutusu.Font = new Font(akr.K(), 8.5f);
        kademeDavranisKutusu.Items.AddRange(new object[] { akr.adi(), akr.adJ() });
        kademeDavranisKutusu.Name = akr.adj();
        kademeDavranisKutusu.TabIndex = 34;

        kademeBilgisi.Location = new Point(0, 0);
        kademeBilgisi.AutoSize = true;
        kademeBilgisi.MaximumSize = new Size(260, 0);
        kademeBilgisi.Font = new Font(akr.K(), 8.5f);
        kademeBilgisi.ForeColor = Color.FromArgb(28, 86, 148);
        kademeBilgisi.Text = akr.bf();
        kademeBilgisi.Size = new Size(100, 23);
        kademeBilgisi.Name = akr.adK();
        kademeBilgisi.TabIndex = 35;

        ayirici4.Location = new Point(0, 0);
        ayirici4.Size = new Size(200, 1);
        ayirici4.Dock = DockStyle.Top;
        ayirici4.BackColor = Color.FromArgb(214, 218, 224);
        ayirici4.Margin = new Padding(0, 6, 0, 6);
        ayirici4.Name = akr.Sh();
        ayirici4.TabIndex = 36;

        cozumBasligi.Location = new Point(0, 0);
        cozumBasligi.Text = akr.adk();
        cozumBasligi.Font = new Font(akr.fS(), 10f);
        cozumBasligi.ForeColor = Color.FromArgb(28, 86, 148);
        cozumBasligi.AutoSize = true;
        cozumBasligi.Margin = new Padding(0, 8, 0, 4);
        cozumBasligi.Size = new Size(100, 23);
        cozumBasligi.Name = akr.adL();
        cozumBasligi.TabIndex = 37;

        cozButonu.Location = new Point(0, 0);
        cozButonu.Text = akr.adl();
        cozButonu.Size = new Size(230, 28);
        cozButonu.FlatStyle = FlatStyle.Flat;
        cozButonu.BackColor = Color.FromArgb(28, 86, 148);
        cozButonu.ForeColor = Color.White;
        cozButonu.Font = new Font(akr.fS(), 9f);
        cozButonu.Margin = new Padding(0, 2, 0, 2);
        cozButonu.UseVisualStyleBackColor = false;
        cozButonu.FlatAppearance.BorderColor = Color.FromArgb(28, 86, 148);
        cozButonu.FlatAppearance.MouseOverBackColor = Color.FromArgb(38, 106, 176);
        cozButonu.Click += Coz_Click;
        cozButonu.Name = akr.adM();
        cozButonu.TabIndex = 38;

        zarfButonu.Location = new Point(0, 0);
        zarfButonu.Text = akr.adm();
        zarfButonu.Size = new Size(230, 28);
        zarfButonu.FlatStyle = FlatStyle.Flat;
        zarfButonu.BackColor = Color.White;
        zarfButonu.ForeColor = Color.FromArgb(32, 36, 42);
        zarfButonu.Font = new Font(akr.K(), 9f);
        zarfButonu.Margin = new Padding(0, 2, 0, 2);
        zarfButonu.UseVisualStyleBackColor = false;
        zarfButonu.FlatAppearance.BorderColor = Color.FromArgb(214, 218, 224);
        zarfButonu.FlatAppearance.MouseOverBackColor = Color.FromArgb(226, 236, 246);
        zarfButonu.Enabled = false;
        zarfButonu.Click += Zarf_Click;
        zarfButonu.Name = akr.adN();
        zarfButonu.TabIndex = 39;

        zarfAciklamasi.Location = new Point(0, 0);
        zarfAciklamasi.Text = akr.adn();
        zarfAciklamasi.Font = new Font(akr.K(), 8.25f);
        zarfAciklamasi.ForeColor = Color.FromArgb(118, 126, 136);
        zarfAciklamasi.AutoSize = false;
        zarfAciklamasi.Size = new Size(100, 32);
        zarfAciklamasi.Dock = DockStyle.Top;
        zarfAciklamasi.Margin = new Padding(0, 0, 0, 6);
        zarfAciklamasi.Name = akr.cP();
        zarfAciklamasi.TabIndex = 40;

        karsilastirButonu.Location = new Point(0, 0);
        karsilastirButonu.Text = akr.adO();
        karsilastirButonu.Size = new Size(230, 28);
        karsilastirButonu.FlatStyle = FlatStyle.Flat;
        karsilastirButonu.BackColor = Color.White;
        karsilastirButonu.ForeColor = Color.FromArgb(32, 36, 42);
        karsilastirButonu.Font = new Font(akr.K(), 9f);
        karsilastirButonu.Margin = new Padding(0, 2, 0, 2);
        karsilastirButonu.UseVisualStyleBackColor = false;
        karsilastirButonu.FlatAppearance.BorderColor = Color.FromArgb(214, 218, 224);
        karsilastirButonu.FlatAppearance.MouseOverBackColor = Color.FromArgb(226, 236, 246);
        karsilastirButonu.Click += Karsilastir_Click;
        karsilastirButonu.Name = akr.ado();
        karsilastirButonu.TabIndex = 41;

        karsilastirAciklamasi.Location = new Point(0, 0);
        karsilastirAciklamasi.Text = akr.adP();
        karsilastirAciklamasi.Font = new Font(akr.K(), 8.25f);
        karsilastirAciklamasi.ForeColor = Color.FromArgb(118, 126, 136);
        karsilastirAciklamasi.AutoSize = false;
        karsilastirAciklamasi.Size = new Size(100, 32);
        karsilastirAciklamasi.Dock = DockStyle.Top;
        karsilastirAciklamasi.Margin = new Padding(0, 0, 0, 6);
        karsilastirAciklamasi.Name = akr.cy();
        karsilastirAciklamasi.TabIndex = 42;

        akisUyarisi.Location = new Point(0, 0);
        akisUyarisi.AutoSize = true;
        akisUyarisi.ForeColor = Color.FromArgb(196, 76, 20);
        akisUyarisi.Font = new Font(akr.K(), 8.5f);
        akisUyarisi.MaximumSize = new Size(270, 0);
        akisUyarisi.Text = akr.bf();
        akisUyarisi.Size = new Size(100, 23);
        akisUyarisi.Name = akr.Sx();
        akisUyarisi.TabIndex = 43;

        gorunumSatiri.Controls.Add(gorunumEtiketi);
        gorunumSatiri.Controls.Add(gorunumKutusu);
        gorunumSatiri.Location = new Point(0, 0);
        gorunumSatiri.AutoSize = true;
        gorunumSatiri.WrapContents = false;
        gorunumSatiri.Margin = new Padding(0);
        gorunumSatiri.Size = new Size(200, 100);
        gorunumSatiri.Name = akr.adp();
        gorunumSatiri.TabIndex = 44;

        gorunumEtiketi.Location = new Point(0, 0);
        gorunumEtiketi.Text = akr.adQ();
        gorunumEtiketi.Size = new Size(70, 24);
        gorunumEtiketi.Font = new Font(akr.K(), 9f);
        gorunumEtiketi.ForeColor = Color.FromArgb(32, 36, 42);
        gorunumEtiketi.TextAlign = ContentAlignment.MiddleLeft;
        gorunumEtiketi.Margin = new Padding(0, 4, 4, 0);
        gorunumEtiketi.Name = akr.adq();
        gorunumEtiketi.TabIndex = 0;

        gorunumKutusu.Location = new Point(0, 0);
        gorunumKutusu.Size = new Size(150, 23);
        gorunumKutusu.Items.AddRange(new object[] { akr.adR(), akr.Ww(), akr.WX(), akr.Wx(), akr.adr() });
        gorunumKutusu.Name = akr.WY();
        gorunumKutusu.TabIndex = 1;

        sagBolme.Panel1.Controls.Add(haritaPaneli);
        sagBolme.Panel2.Controls.Add(sekmeler);
        sagBolme.Location = new Point(0, 0);
        sagBolme.Dock = DockStyle.Fill;
        sagBolme.Orientation = Orientation.Vertical;
        sagBolme.SplitterWidth = 6;
        sagBolme.Size = new Size(150, 100);
        sagBolme.Name = akr.adS();
        sagBolme.TabIndex = 0;

        haritaPaneli.Controls.Add(harita);
        haritaPaneli.Controls.Add(notKutusu);
        haritaPaneli.Location = new Point(0, 0);
        haritaPaneli.Dock = DockStyle.Fill;
        haritaPaneli.Padding = new Padding(4);
        haritaPaneli.Size = new Size(200, 100);
        haritaPaneli.Name = akr.wV();
        haritaPaneli.TabIndex = 0;

        harita.Location = new Point(0, 0);
        harita.Dock = DockStyle.Fill;
        harita.Size = new Size(100, 100);
        harita.Name = akr.sD();
        harita.TabIndex = 0;

        notKutusu.Location = new Point(0, 0);
        notKutusu.Multiline = true;
        notKutusu.ReadOnly = true;
        notKutusu.Dock = DockStyle.Bottom;
        notKutusu.Size = new Size(100, 120);
        notKutusu.ScrollBars = ScrollBars.Vertical;
        notKutusu.Font = new Font(akr.K(), 8.5f);
        notKutusu.Name = akr.bD();
        notKutusu.TabIndex = 1;

        sekmeler.Controls.Add(kazikSayfasi);
        sekmeler.Controls.Add(ustYapiSayfasi);
        sekmeler.Controls.Add(zarfSayfasi);
        sekmeler.Location = new Point(0, 0);
        sekmeler.Dock = DockStyle.Fill;
        sekmeler.Size = new Size(200, 100);
        sekmeler.Name = akr.bi();
        sekmeler.TabIndex = 0;

        kazikSayfasi.Controls.Add(kazikPaneli);
        kazikSayfasi.Text = akr.ads();
        kazikSayfasi.Location = new Point(4, 24);
        kazikSayfasi.Size = new Size(192, 72);
        kazikSayfasi.Name = akr.adT();
        kazikSayfasi.TabIndex = 0;

        kazikPaneli.Controls.Add(kazikTablosu);
        kazikPaneli.Controls.Add(kazikOzeti);
        kazikPaneli.Location = new Point(0, 0);
        kazikPaneli.Dock = DockStyle.Fill;
        kazikPaneli.Padding = new Padding(4);
        kazikPaneli.Size = new Size(200, 100);
        kazikPaneli.Name = akr.wt();
        kazikPaneli.TabIndex = 0;

        kazikTablosu.Location = new Point(0, 0);
        kazikTablosu.Dock = DockStyle.Fill;
        kazikTablosu.ReadOnly = true;
        kazikTablosu.AllowUserToAddRows = false;
        kazikTablosu.AllowUserToDeleteRows = false;
        kazikTablosu.RowHeadersVisible = false;
        kazikTablosu.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
        kazikTablosu.Font = new Font(akr.K(), 8.5f);
        kazikTablosu.BackgroundColor = Color.White;
        kazikTablosu.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
        kazikTablosu.Size = new Size(240, 150);
        kazikTablosu.Name = akr.adt();
        kazikTablosu.TabIndex = 0;

        kazikOzeti.Location = new Point(0, 0);
        kazikOzeti.Dock = DockStyle.Top;
        kazikOzeti.AutoSize = false;
        kazikOzeti.Font = new Font(akr.K(), 8.5f);
        kazikOzeti.ForeColor = Color.FromArgb(28, 86, 148);
        kazikOzeti.BackColor = Color.White;
        kazikOzeti.Padding = new Padding(6, 4, 4, 2);
        kazikOzeti.Size = new Size(100, 34);
        kazikOzeti.Text = akr.adU();
        kazikOzeti.Name = akr.adu();
        kazikOzeti.TabIndex = 1;

        ustYapiSayfasi.Controls.Add(ustYapiPaneli);
        ustYapiSayfasi.Text = akr.adV();
        ustYapiSayfasi.Location = new Point(4, 24);
        ustYapiSayfasi.Size = new Size(192, 72);
        ustYapiSayfasi.Name = akr.adv();
        ustYapiSayfasi.TabIndex = 1;

        ustYapiPaneli.Controls.Add(ustYapiTablosu);
        ustYapiPaneli.Controls.Add(ustYapiOzeti);
        ustYapiPaneli.Location = new Point(0, 0);
        ustYapiPaneli.Dock = DockStyle.Fill;
        ustYapiPaneli.Padding = new Padding(4);
        ustYapiPaneli.Size = new Size(200, 100);
        ustYapiPaneli.Name = akr.adW();
        ustYapiPaneli.TabIndex = 0;

        ustYapiTablosu.Location = new Point(0, 0);
        ustYapiTablosu.Dock = DockStyle.Fill;
        ustYapiTablosu.ReadOnly = true;
        ustYapiTablosu.AllowUserToAddRows = false;
        ustYapiTablosu.AllowUserToDeleteRows = false;
        ustYapiTablosu.RowHeadersVisible = false;
        ustYapiTablosu.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
        ustYapiTablosu.BackgroundColor = Color.White;
        ustYapiTablosu.Font = new Font(akr.K(), 8.5f);
        ustYapiTablosu.Size = new Size(240, 150);
        ustYapiTablosu.Name = akr.adw();
        ustYapiTablosu.TabIndex = 0;

        ustYapiOzeti.Location = new Point(0, 0);
        ustYapiOzeti.Dock = DockStyle.Top;
        ustYapiOzeti.AutoSize = false;
        ustYapiOzeti.Font = new Font(akr.K(), 8.5f);
        ustYapiOzeti.ForeColor = Color.FromArgb(28, 86, 148);
        ustYapiOzeti.BackColor = Color.White;
        ustYapiOzeti.Padding = new Padding(6, 4, 4, 2);
        ustYapiOzeti.Size = new Size(100, 46);
        ustYapiOzeti.Text = akr.adX();
        ustYapiOzeti.Name = akr.adx();
        ustYapiOzeti.TabIndex = 1;

        zarfSayfasi.Controls.Add(zarfPaneli);
        zarfSayfasi.Text = akr.adY();
        zarfSayfasi.Location = new Point(4, 24);
        zarfSayfasi.Size = new Size(192, 72);
        zarfSayfasi.Name = akr.ady();
        zarfSayfasi.TabIndex = 2;

        zarfPaneli.Controls.Add(zarfTablosu);
        zarfPaneli.Controls.Add(zarfOzeti);
        zarfPaneli.Location = new Point(0, 0);
        zarfPaneli.Dock = DockStyle.Fill;
        zarfPaneli.Padding = new Padding(4);
        zarfPaneli.Size = new Size(200, 100);
        zarfPaneli.Name = akr.adZ();
        zarfPaneli.TabIndex = 0;

        zarfTablosu.Location = new Point(0, 0);
        zarfTablosu.Dock = DockStyle.Fill;
        zarfTablosu.ReadOnly = true;
        zarfTablosu.AllowUserToAddRows = false;
        zarfTablosu.AllowUserToDeleteRows = false;
        zarfTablosu.RowHeadersVisible = false;
        zarfTablosu.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
        zarfTablosu.BackgroundColor = Color.White;
        zarfTablosu.Font = new Font(akr.K(), 8.5f);
        zarfTablosu.CellFormatting += ZarfTablosu_CellFormatting;
        zarfTablosu.Size = new Size(240, 150);
        zarfTablosu.Name = akr.adz();
        zarfTablosu.TabIndex = 0;

        zarfOzeti.Location = new Point(0, 0);
        zarfOzeti.Dock = DockStyle.Top;
        zarfOzeti.AutoSize = false;
        zarfOzeti.Font = new Font(akr.K(), 8.5f);
        zarfOzeti.ForeColor = Color.FromArgb(28, 86, 148);
        zarfOzeti.BackColor = Color.White;
        zarfOzeti.Padding = new Padding(6, 4, 4, 2);
        zarfOzeti.Size = new Size(100, 46);
        zarfOzeti.Text = akr.aEA();
        zarfOzeti.Name = akr.aEa();
        zarfOzeti.TabIndex = 1;

        Dock = DockStyle.Fill;
        BackColor = Color.FromArgb(247, 248, 250);
        Size = new Size(1200, 700);
        Load += Sekme_Load;
        Controls.Add(anaBolme);
        Name = akr.aEB();
        ((System.ComponentModel.ISupportInitialize)zarfTablosu).EndInit();
        ((System.ComponentModel.ISupportInitialize)ustYapiTablosu).EndInit();
        ((System.ComponentModel.ISupportInitialize)kazikTablosu).EndInit();
        ((System.ComponentModel.ISupportInitialize)sagBolme).EndInit();
        ((System.ComponentModel.ISupportInitialize)anaBolme).EndInit();
        kazikPaneli.ResumeLayout(false);
        kazikPaneli.PerformLayout();
        ustYapiPaneli.ResumeLayout(false);
        ustYapiPaneli.PerformLayout();
        zarfPaneli.ResumeLayout(false);
        zarfPaneli.PerformLayout();
        kazikSayfasi.ResumeLayout(false);
        kazikSayfasi.PerformLayout();
        ustYapiSayfasi.ResumeLayout(false);
        ustYapiSayfasi.PerformLayout();
        zarfSayfasi.ResumeLayout(false);
        zarfSayfasi.PerformLayout();
        kalinlikSatiri.ResumeLayout(false);
        kalinlikSatiri.PerformLayout();
        betonSatiri.ResumeLayout(false);
        betonSatiri.PerformLayout();
        agSatiri.ResumeLayout(false);
        agSatiri.PerformLayout();
        ayirici1.ResumeLayout(false);
        ayirici1.PerformLayout();
        yatakSatiri.ResumeLayout(false);
        yatakSatiri.PerformLayout();
        pasternakSatiri.ResumeLayout(false);
        pasternakSatiri.PerformLayout();
        ayirici2.ResumeLayout(false);
        ayirici2.PerformLayout();
        ekYukSatiri.ResumeLayout(false);
        ekYukSatiri.PerformLayout();
        kombinasyonSatiri.ResumeLayout(false);
        kombinasyonSatiri.PerformLayout();
        ayirici3.ResumeLayout(false);
        ayirici3.PerformLayout();
        ayirici4.ResumeLayout(false);
        ayirici4.PerformLayout();
        gorunumSatiri.ResumeLayout(false);
        gorunumSatiri.PerformLayout();
        haritaPaneli.ResumeLayout(false);
        haritaPaneli.PerformLayout();
        sekmeler.ResumeLayout(false);
        solPanel.ResumeLayout(false);
        solPanel.PerformLayout();
        sagBolme.Panel1.ResumeLayout(false);
        sagBolme.Panel2.ResumeLayout(false);
        sagBolme.ResumeLayout(false);
        anaBolme.Panel1.ResumeLayout(false);
        anaBolme.Panel2.ResumeLayout(false);
        anaBolme.ResumeLayout(false);
        ResumeLayout(false);
        PerformLayout();
    }
}
