/*
 * Provides the plan tab's Windows Forms control, which owns a PlanDurumu state object, binds a
 * PlanTuvali canvas and a KesitTuvali section view to it, and routes button, checkbox and canvas
 * events into methods that change that state. Edits typed into the edge table are copied back onto
 * the project's edges, and are then followed by a state notification, a summary refresh, a stale
 * quick result, a canvas repaint and ProjeDegisti, in that order. Loading a project or a DXF
 * drawing replaces or rebinds the state and then refreshes every view. Two flags are shared across
 * methods: one stops programmatic table refills from being treated as user edits, and one keeps
 * the quick-result label from being marked stale twice.
 */
using QuadeLin.Ortak;
using ZeminIyilestirme.Domain;
using ZeminIyilestirme.Plan;

namespace ZeminIyilestirme.Ui.Sekmeler;

public sealed partial class PlanSekmesi : UserControl
{
    /// <summary>
    /// Raised after edge-table edits, after a DXF drawing is bound and after the drawing unit
    /// changes.
    /// </summary>
    public event EventHandler? ProjeDegisti;
    /// <summary>
    /// Only relayed from the Analiz button; this control does no analysis work itself.
    /// </summary>
    public event EventHandler? AnalizIstendi;
    public event EventHandler? SihirbazUygulandi;

    /// <summary>
    /// Writes a fresh quick result, coloured by whether it is sufficient. Clearing
    /// otomatikSonucKapali re-arms HizliSonucuEskit, so the next change can mark this new text as
    /// stale.
    /// </summary>
    public void HizliSonucuYaz(string metin, bool yeterli)
    {
        otomatikSonucKapali = false;
        hizliSonuc.Text = metin;
        hizliSonuc.ForeColor = yeterli ? Tema.Basari : Tema.Uyari;
    }

    /// <summary>
    /// Marks the current quick result as outdated without discarding it. The flag makes repeated
    /// calls idempotent, so the prefix is added only once until HizliSonucuYaz writes a new result.
    /// </summary>
    public void HizliSonucuEskit(string degisen = "")
    {
        if (otomatikSonucKapali) return;
        otomatikSonucKapali = true;
        // The new text is the warning prefix, then either a separator plus a formatted note naming
        // the changed item or the AyracI text when degisen is empty, then another separator and
        // the old result text. For example, degisen "" gives the warning, then AyracI, then
        // AyracM, then the previous text.
        hizliSonuc.Text = OrtakDil.Metin(UyariM) + (degisen.Length > 0 ? AyracM + OrtakDil.K(AyracR, degisen) : AyracI) + AyracM + hizliSonuc.Text;
        hizliSonuc.ForeColor = Tema.SolukMetin;
    }
    /// <summary>
    /// Not readonly because ProjeyiBagla swaps in a new instance. The canvas must then be rebound
    /// to it.
    /// </summary>
    private PlanDurumu durum = new();
    private readonly YerlesimKurali yerlesimKurali = new();
    private List<YerlesimTipi> tipKartlari = new();
    private readonly Dictionary<IyilestirmeYontemi, double> varsayilanHucreGenisligi = new();
    /// <summary>
    /// Set while the edge table is being refilled from the model, so that TarayiciKenarlariDegisti
    /// ignores cell changes made by code rather than by the user.
    /// </summary>
    private bool sayisalAyarlariGuncelleniyor;
    private bool sonucAyarlariGuncelleniyor;
    /// <summary>
    /// True while hizliSonuc shows the prefixed, faded stale text.
    /// </summary>
    private bool otomatikSonucKapali;

    private FlowLayoutPanel ekAraclar;
    private CheckBox ekSecenek;
    private ComboBox ekSecim;
    private NumericUpDown ekSayi1;
    private NumericUpDown ekSayi2;
    private NumericUpDown ekSayi3;
    private NumericUpDown ekSayi4;
    private Panel ekPanel1;
    private Panel ekPanel2;
    private Panel ekPanel3;
    private SplitContainer plan;
    private SplitContainer aracVeKesit;
    private Panel tuvalPaneli;
    private PlanTuvali tuval;
    private Label kenarBandi;
    private Panel kesitPaneli;
    private KesitTuvali kesit;
    private Label kesitBasligi;
    private TabControl sekmeler;
    private TabPage alanSayfasi;
    private TableLayoutPanel alanDuzeni;
    private FlowLayoutPanel alanAkisi1;
    private Label alanEtiketi1;
    private Button alanDugmesi1;
    private Button alanDugmesi2;
    private Button alanDugmesi3;
    private Label alanEtiketi2;
    private Label alanEtiketi3;
    private Button alanDugmesi4;
    private Button alanDugmesi5;
    private Button alanDugmesi6;
    private Button alanDugmesi7;
    private Button alanDugmesi8;
    private Button alanDugmesi9;
    private CheckBox alanSecenegi;
    private Label alanEtiketi4;
    private Button alanDugmesi10;
    private Label alanEtiketi5;
    private FlowLayoutPanel alanAkisi2;
    private Label alanEtiketi6;
    private Button alanDugmesi11;
    private Panel alanSatiri1;
    private Label alanAdi1;
    private NumericUpDown alanSayisi1;
    private Label alanBirimi1;
    private Button alanDugmesi12;
    private Panel alanSatiri2;
    private Label alanAdi2;
    private NumericUpDown alanSayisi2;
    private Label alanBirimi2;
    private Button alanDugmesi13;
    private Label alanEtiketi7;
    private Label alanEtiketi8;
    private Panel tabloPaneli;
    private DataGridView kenarTablosu;
    private DataGridViewTextBoxColumn kenarSutunu;
    private DataGridViewTextBoxColumn uzunlukSutunu;
    private DataGridViewCheckBoxColumn bitisikSutunu;
    private DataGridViewCheckBoxColumn yolaSifirSutunu;
    private DataGridViewTextBoxColumn cekmeSutunu;
    private DataGridViewTextBoxColumn tasirmaSutunu;
    private Label tabloNotu;
    private TabPage yerlesimSayfasi;
    private TableLayoutPanel yerlesimDuzeni;
    private FlowLayoutPanel yerlesimAkisi1;
    private Label yerlesimEtiketi1;
    private Panel ayarSatiri1;
    private Label ayarAdi1;
    private NumericUpDown ayar1;
    private Label ayarBirimi1;
    private Panel ayarSatiri2;
    private Label ayarAdi2;
    private NumericUpDown ayar2;
    private Label ayarBirimi2;
    private Panel ayarSatiri3;
    private Label ayarAdi3;
    private NumericUpDown ayar3;
    private Label ayarBirimi3;
    private Panel ayarSatiri4;
    private Label ayarAdi4;
    private NumericUpDown ayar4;
    private Label ayarBirimi4;
    private CheckBox yerlesimSecenegi1;
    private Panel ayarSatiri5;
    private Label ayarAdi5;
    private NumericUpDown ayar5;
    private Label ayarBirimi5;
    private Panel ayarSatiri6;
    private Label ayarAdi6;
    private NumericUpDown ayar6;
    private Label ayarBirimi6;
    private Panel ayarSatiri7;
    private Label ayarAdi7;
    private NumericUpDown ayar7;
    private Label ayarBirimi7;
    private Panel ayarSatiri8;
    private Label ayarAdi8;
    private NumericUpDown ayar8;
    private Label ayarBirimi8;
    private Panel ayarSatiri9;
    private Label ayarAdi9;
    private NumericUpDown ayar9;
    private Label ayarBirimi9;
    private Panel ayarSatiri10;
    private Label ayarAdi10;
    private NumericUpDown ayar10;
    private Label ayarBirimi10;
    private CheckBox yerlesimSecenegi2;
    private Panel ayarSatiri11;
    private Label ayarAdi11;
    private NumericUpDown ayar11;
    private Label ayarBirimi11;
    private Panel hucreKipiSatiri;
    private Label hucreKipiAdi;
    private ComboBox hucreKipi;
    private Label hucreKipiBirimi;
    private CheckBox yerlesimSecenegi3;
    private Panel ayarSatiri12;
    private Label ayarAdi12;
    private NumericUpDown ayar12;
    private Label ayarBirimi12;
    private CheckBox yerlesimSecenegi4;
    private Panel ayarSatiri13;
    private Label ayarAdi13;
    private NumericUpDown ayar13;
    private Label ayarBirimi13;
    private Panel ayarSatiri14;
    private Label ayarAdi14;
    private NumericUpDown ayar14;
    private Label ayarBirimi14;
    private Label yerlesimEtiketi2;
    private Label yerlesimEtiketi3;
    private Panel ayarSatiri15;
    private Label ayarAdi15;
    private NumericUpDown ayar15;
    private Label ayarBirimi15;
    private Panel ayarSatiri16;
    private Label ayarAdi16;
    private NumericUpDown ayar16;
    private Label ayarBirimi16;
    private Panel ayarSatiri17;
    private Label ayarAdi17;
    private NumericUpDown ayar17;
    private Label ayarBirimi17;
    private Panel ayarSatiri18;
    private Label ayarAdi18;
    private NumericUpDown ayar18;
    private Label ayarBirimi18;
    private Panel ayarSatiri19;
    private Label ayarAdi19;
    private NumericUpDown ayar19;
    private Label ayarBirimi19;
    private Label yerlesimEtiketi4;
    private Panel secimSatiri1;
    private Label secimAdi1;
    private ComboBox secim1;
    private Label secimBirimi1;
    private Panel secimSatiri2;
    private Label secimAdi2;
    private ComboBox secim2;
    private Label secimBirimi2;
    private Label yerlesimEtiketi5;
    private Panel ayarSatiri20;
    private Label ayarAdi20;
    private NumericUpDown ayar20;
    private Label ayarBirimi20;
    private Panel ayarSatiri21;
    private Label ayarAdi21;
    private NumericUpDown ayar21;
    private Label ayarBirimi21;
    private Panel ayarSatiri22;
    private Label ayarAdi22;
    private NumericUpDown ayar22;
    private Label ayarBirimi22;
    private Panel ayarSatiri23;
    private Label ayarAdi23;
    private NumericUpDown ayar23;
    private Label ayarBirimi23;
    private Panel ayarSatiri24;
    private Label ayarAdi24;
    private NumericUpDown ayar24;
    private Label ayarBirimi24;
    private Panel ayarSatiri25;
    private Label ayarAdi25;
    private NumericUpDown ayar25;
    private Label ayarBirimi25;
    private FlowLayoutPanel yerlesimAkisi2;
    private Label yerlesimEtiketi6;
    private Label yerlesimEtiketi7;
    private Panel secimSatiri3;
    private Label secimAdi3;
    private ComboBox secim3;
    private Label secimBirimi3;
    private Panel ayarSatiri26;
    private Label ayarAdi26;
    private NumericUpDown ayar26;
    private Label ayarBirimi26;
    private Label yerlesimEtiketi8;
    private FlowLayoutPanel yerlesimAkisi3;
    private Panel ayarSatiri27;
    private Label ayarAdi27;
    private NumericUpDown ayar27;
    private Label ayarBirimi27;
    private Panel ayarSatiri28;
    private Label ayarAdi28;
    private NumericUpDown ayar28;
    private Label ayarBirimi28;
    private FlowLayoutPanel yerlesimAkisi4;
    private Panel ayarSatiri29;
    private Label ayarAdi29;
    private NumericUpDown ayar29;
    private Label ayarBirimi29;
    private Label yerlesimEtiketi9;
    private FlowLayoutPanel yerlesimAkisi5;
    private Panel ayarSatiri30;
    private Label ayarAdi30;
    private NumericUpDown ayar30;
    private Label ayarBirimi30;
    private CheckBox yerlesimSecenegi5;
    private CheckBox yerlesimSecenegi6;
    private Label yerlesimEtiketi10;
    private Button yerlesimDugmesi1;
    private Label yerlesimEtiketi11;
    private Button yerlesimDugmesi2;
    private Button yerlesimDugmesi3;
    private Label yerlesimEtiketi12;
    private Label hizliSonuc;
    private Label yerlesimEtiketi13;
    private TabPage gorunumSayfasi;
    private TableLayoutPanel gorunumDuzeni;
    private FlowLayoutPanel gorunumAkisi1;
    private Label gorunumEtiketi1;
    private Button gorunumDugmesi1;
    private Button gorunumDugmesi2;
    private Button gorunumDugmesi3;
    private Button gorunumDugmesi4;
    private Button gorunumDugmesi5;
    private Button gorunumDugmesi6;
    private Button gorunumDugmesi7;
    private Button gorunumDugmesi8;
    private Label gorunumEtiketi2;
    private Label gorunumEtiketi3;
    private CheckBox cbxIzgara;
    private CheckBox cbxNumaralar;
    private CheckBox cbxKuyruk;
    private Panel duzlukSatiri;
    private Label duzlukAdi;
    private NumericUpDown numDuzluk;
    private Label duzlukBirimi;
    private Button gorunumDugmesi9;
    private FlowLayoutPanel gorunumAkisi2;
    private Label gorunumEtiketi4;
    private Label gorunumEtiketi5;

    /// <summary>
    /// The reference changes whenever ProjeyiBagla runs, so callers holding an older value see a
    /// detached state.
    /// </summary>
    public PlanDurumu Durum => durum;

    /// <summary>
    /// The canvas performs the undo; the quick result is then marked stale because the model it
    /// described has changed.
    /// </summary>
    public void GeriAl()
    {
        tuval.GeriAl();
        SonucuEskit();
    }

    public void Yinele()
    {
        tuval.Yinele();
        SonucuEskit();
    }

    /// <summary>
    /// InitializeComponent must run first, since every later step touches controls it creates. The
    /// canvas is bound to the initial state before its events are subscribed, and TazeleTumu runs
    /// last so all views start from that state.
    /// </summary>
    public PlanSekmesi()
    {
        InitializeComponent();
        IcAgPaneliniKur();
        TemaUygula();
        Tema.SekmeBelirgin(sekmeler);
        // Falls back to the first cell-mode entry when the designer leaves nothing selected, but
        // only if the list has items.
        if (hucreKipi.SelectedIndex < 0 && hucreKipi.Items.Count > 0) hucreKipi.SelectedIndex = 0;
        // Hooks the edge table so that user edits reach TarayiciKenarlariDegisti.
        TabloDavranisi.Kur(kenarTablosu, TarayiciKenarlariDegisti);
        tuval.Bagla(durum);
        tuval.ModelDegisti += HesaplaVeBildir;
        tuval.SecimDegisti += CizimIstendi;
        tuval.DurumMetni += DurumMetniGeldi;
        tuval.KipDegisti += IslemIstendi;
        tuval.KenarSecildi += SayiGeldi;
        tuval.HareketEngellendi += OnEkliDurumGeldi;
        tuval.CizimBitti += TumuTazelendi;
        TazeleTumu();
    }

    /// <summary>
    /// Gives the plan pane the width minus 660 px, but at least 360. A width of 1200 gives 540, and
    /// 900 gives 360. The tool/section split gets 58 percent, with a floor of 200, so a width of
    /// 500 gives 290.
    /// </summary>
    private void Bolmeler_Resize(object? sender, EventArgs e)
    {
        // Exceptions from SplitterDistance, such as a value the current size or minimum pane sizes
        // cannot hold, are ignored so the resize itself continues.
        try
        {
            plan.SplitterDistance = Math.Max(360, plan.Width - 660);
            aracVeKesit.SplitterDistance = Math.Max(200, (int)(aracVeKesit.Width * 0.58));
        }
        catch
        {
        }
    }

    private void DxfAc_Click(object? sender, EventArgs e) => DosyaSecDxfOku();
    private void BirimDegistir_Click(object? sender, EventArgs e) => CizimBirimiDegistir();
    private void CizimKaldir_Click(object? sender, EventArgs e) => CizimKaldir();
    private void KenarSec_Click(object? sender, EventArgs e) => KenarSeciminiBaslat();
    private void KenarlariOlustur_Click(object? sender, EventArgs e) => KenarlariOlustur();
    /// <summary>
    /// The false argument fits the boundary forward and true fits it backward; both act on the
    /// selected edge.
    /// </summary>
    private void NumSiniriIleri_Click(object? sender, EventArgs e) => SeciliKenaraSiniriGiydir(false);
    private void NumSiniriGeri_Click(object? sender, EventArgs e) => SeciliKenaraSiniriGiydir(true);
    private void KenarlariSifirla_Click(object? sender, EventArgs e) => KenarlariSifirla();
    private void BtBoslukUygula_Click(object? sender, EventArgs e) => HizliYerlesimCalistir();
    private void BtBoslukGeri_Click(object? sender, EventArgs e) => IclerdekiBoslugaKapat();

    /// <summary>
    /// Unlike KenarSeciminiBaslat, this sets the edge-select mode directly, with no drawing check
    /// and no toggling.
    /// </summary>
    private void KenarSecKipi_Click(object? sender, EventArgs e)
    {
        tuval.Kip = TuvalKipi.KenarSec;
    }

    private void TipYukari_Click(object? sender, EventArgs e) => SeciliTipiTasi(true);
    private void TipAsagi_Click(object? sender, EventArgs e) => SeciliTipiTasi(false);
    private void NumIzinKapat_Click(object? sender, EventArgs e) => CekmeyiKapat();
    private void HizliHesapla_Click(object? sender, EventArgs e) => HizliHesapla();

    /// <summary>
    /// The wizard runs first so that the quick calculation right after it already reflects the
    /// wizard's settings.
    /// </summary>
    private void SihirbazUygula_Click(object? sender, EventArgs e)
    {
        SihirbazUygula();
        HizliHesapla();
    }

    private void TipEkle_Click(object? sender, EventArgs e) => TipEkle();
    private void Analiz_Click(object? sender, EventArgs e) => AnalizIstendi?.Invoke(this, EventArgs.Empty);
    private void YerlesimiTemizle_Click(object? sender, EventArgs e) => YerlesimiTemizle();
    private void TipSil_Click(object? sender, EventArgs e) => TipSil();
    private void TipleriSifirla_Click(object? sender, EventArgs e) => TipleriVarsayilanaDondur();
    private void DisaAktar_Click(object? sender, EventArgs e) => PlaniDisaAktar();
    private void NumaralariYenile_Click(object? sender, EventArgs e) => NumaralariYenile();
    private void OlcuGoster_Click(object? sender, EventArgs e) => OlculeriGoster();
    private void OlcuGizle_Click(object? sender, EventArgs e) => OlculeriGizle();
    private void GeriAl_Click(object? sender, EventArgs e) => GeriAl();
    private void Yinele_Click(object? sender, EventArgs e) => Yinele();
    private void Sigdir_Click(object? sender, EventArgs e) => tuval.PencereyeSigdir();

    /// <summary>
    /// Each view checkbox only sets a canvas flag and then repaints; the model is not changed.
    /// </summary>
    private void CbxIzgara_CheckedChanged(object? sender, EventArgs e)
    {
        tuval.IzgaraGoster = cbxIzgara.Checked;
        tuval.Yenile();
    }

    private void CbxNumaralar_CheckedChanged(object? sender, EventArgs e)
    {
        tuval.NumaraGoster = cbxNumaralar.Checked;
        tuval.Yenile();
    }

    private void CbxKuyruk_CheckedChanged(object? sender, EventArgs e)
    {
        tuval.CekmeGoster = cbxKuyruk.Checked;
        tuval.Yenile();
    }

    /// <summary>
    /// Copies the vertical exaggeration into the section view and repaints it.
    /// </summary>
    private void NumDuzluk_ValueChanged(object? sender, EventArgs e)
    {
        kesit.DuseyAbartma = (double)numDuzluk.Value;
        kesit.Yenile();
    }

    public event EventHandler? ProjeNesnesiDegisti;

    /// <summary>
    /// Replaces the whole plan state for a new project. The handler is attached before
    /// ProjeyiDegistir, so changes raised while the project loads reach EkOlayiBildir. The
    /// canvas must be rebound, or it keeps drawing the previous state object.
    /// </summary>
    public void ProjeyiBagla(ProjeModeli proje)
    {
        durum = new PlanDurumu();
        durum.ProjeNesnesiDegisti += EkOlayiBildir;
        durum.ProjeyiDegistir(proje);
        tuval.Bagla(durum);
        // Fits the view to the newly loaded geometry rather than keeping the previous project's
        // zoom.
        tuval.PencereyeSigdir();
        TazeleTumu();
        SonucuEskit();
    }

    /// <summary>
    /// The guard flag is raised around the refill so that the filled values are not read back as
    /// edits.
    /// </summary>
    private void KenarTablosunuTazele()
    {
        sayisalAyarlariGuncelleniyor = true;
        TabloDavranisi.Koruyarak(kenarTablosu, KenarlariDoldur);
        sayisalAyarlariGuncelleniyor = false;
    }

    /// <summary>
    /// Walks table rows and project edges in step, up to the shorter count, so row i is always
    /// taken as edge i and any extra rows are ignored. Values are always written back, but
    /// notifications fire only if at least one value differs.
    /// </summary>
    private void TarayiciKenarlariDegisti()
    {
        if (sayisalAyarlariGuncelleniyor) return;
        var alan = durum.Proje.Alan;
        var degisti = false;
        for (var i = 0; i < kenarTablosu.Rows.Count && i < alan.Kenarlar.Count; i++)
        {
            var satir = kenarTablosu.Rows[i];
            var kenar = alan.Kenarlar[i];
            // Only a real true counts as checked; null, DBNull or any non-bool cell value reads as
            // false.
            var bitisik = satir.Cells[BITISIK].Value is bool yakinda && yakinda;
            var sifir = satir.Cells[YOLA_SIFIR].Value is bool kapali && kapali;
            var tukme = AlanaCevir(satir.Cells[TUKME_METRE].Value, kenar.CekmeMesafesiM);
            var geri = AlanaCevir(satir.Cells[GERI_METRE].Value, kenar.DisariTasirmaM);
            // Distances are compared with a 1e-9 tolerance, so parsing round-off alone does not
            // count as a change.
            degisti |= bitisik != kenar.BitisikNizam || sifir != kenar.YolaSifir
                || Math.Abs(tukme - kenar.CekmeMesafesiM) > 1e-9 || Math.Abs(geri - kenar.DisariTasirmaM) > 1e-9;
            kenar.BitisikNizam = bitisik;
            kenar.YolaSifir = sifir;
            kenar.CekmeMesafesiM = tukme;
            kenar.DisariTasirmaM = geri;
        }
        // Stops here when nothing differs, which avoids a repaint and a ProjeDegisti for no-op
        // edits.
        if (!degisti) return;
        // The state is told about the setback change before the summary and the repaint, so both
        // read the updated values.
        durum.CekmeDegisti();
        CekmeOzetiniYenile();
        SonucuEskit();
        tuval.Yenile();
        ProjeDegisti?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>
    /// Parses a cell value as a non-negative number. A comma becomes a dot, so "2,5" gives 2.5.
    /// Null or unparseable text returns eskiDeger. "1,234.5" becomes "1.234.5", which fails and
    /// keeps the old value, while "-1" parses and is clamped to 0.
    /// </summary>
    private static double AlanaCevir(object? deger, double eskiDeger)
    {
        if (!double.TryParse(Convert.ToString(deger)?.Replace(',', '.') ?? string.Empty,
            System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var sayi)) return eskiDeger;
        return Math.Max(0, sayi);
    }

    /// <summary>
    /// Out-of-range indexes are ignored. The current cell is put on the setback column, ready for
    /// typing, and the band shows the name of the edge at the same index.
    /// </summary>
    private void SeciliKenaraGit(int indeks)
    {
        if (indeks < 0 || indeks >= kenarTablosu.Rows.Count) return;
        kenarTablosu.ClearSelection();
        kenarTablosu.Rows[indeks].Selected = true;
        kenarTablosu.CurrentCell = kenarTablosu.Rows[indeks].Cells[TUKME_METRE];
        kenarBandi.Text = OrtakDil.K(ZD.tD, durum.Proje.Alan.Kenarlar[indeks].Ad);
    }

    /// <summary>
    /// Nothing changes if the file dialog or the unit dialog is cancelled. A failed read shows its
    /// notes joined by bullets and binds nothing.
    /// </summary>
    private void DosyaSecDxfOku()
    {
        using var dosya = new OpenFileDialog { Title = OrtakDil.Metin(ZD.bM), Filter = OrtakDil.Metin(ZD.ck) };
        if (dosya.ShowDialog(this) != DialogResult.OK) return;
        var sonuc = DxfOkuyucu.Oku(dosya.FileName);
        if (!sonuc.Var) { Mesaj.Goster(this, ZD.tl + string.Join(" • ", sonuc.Notlar), ZD.aA, MessageBoxButtons.OK, MessageBoxIcon.Warning); return; }
        // The unit dialog starts from the unit the reader guessed for the file.
        var birim = CizimBirimBelirle(sonuc, sonuc.TahminEdilenBirim);
        if (birim is null) return;
        durum.CizimiBagla(sonuc, birim.Value);
        // Switches the canvas to line selection, so the next step is picking lines from the
        // imported drawing.
        tuval.Kip = TuvalKipi.CizgiSec;
        tuval.PencereyeSigdir();
        TazeleTumu();
        kenarBandi.Text = string.Join(ZD.aj, sonuc.Notlar);
        ProjeDegisti?.Invoke(this, EventArgs.Empty);
    }

    private void CizimBirimiDegistir()
    {
        // Changing the unit needs a raw drawing; without one the method only shows an information
        // message.
        if (durum.HamCizim is null) { Mesaj.Goster(this, ZD.bG, ZD.tu, MessageBoxButtons.OK, MessageBoxIcon.Information); return; }
        // Here the dialog starts from the project's current unit rather than from the reader's
        // guess.
        var birim = CizimBirimBelirle(durum.HamCizim, durum.Proje.CizimBirimi);
        if (birim is null) return;
        durum.BirimiDegistir(birim.Value);
        tuval.PencereyeSigdir();
        TazeleTumu(); SonucuEskit(); ProjeDegisti?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>
    /// Shows the raw bounding-box width and height with one option per CizimBirimi value,
    /// preselecting the default's position (-1 if it is not found). It returns null on cancel. The
    /// chosen index is clamped, so with three units a returned index of 5 becomes 2.
    /// </summary>
    private CizimBirimi? CizimBirimBelirle(CizimOkumaSonucu sonuc, CizimBirimi varsayilan)
    {
        var (minX, minY, maxX, maxY) = sonuc.HamKutu();
        var birimler = Enum.GetValues<CizimBirimi>();
        var secenekler = birimler.Select(BirimSecenegi.ETek).ToList();
        // The note lists the file name, the line count, and whether the unit came from the file or
        // was not found there.
        var not = new List<string> { string.Format(ZD.bu, sonuc.DosyaAdi, sonuc.Dogrular.Count), sonuc.BirimDosyadanOkundu ? ZD.bv : ZD.bi };
        using var secim = new BirimSecimiFormu(maxX - minX, maxY - minY, secenekler,
            Array.IndexOf(birimler, varsayilan), ZD.bj, 3, 500, not,
            false);
        return secim.ShowDialog(this) == DialogResult.OK ? birimler[Math.Clamp(secim.SecilenIndeks(), 0, birimler.Length - 1)] : null;
    }

    /// <summary>
    /// Does nothing without a raw drawing. Otherwise the canvas returns to plain select mode, since
    /// there are no drawing lines left to pick.
    /// </summary>
    private void CizimKaldir()
    {
        if (durum.HamCizim is null) return;
        durum.CizimiKaldir();
        tuval.Kip = TuvalKipi.Sec;
        TazeleTumu();
    }

    /// <summary>
    /// Needs at least one drawing line. Line-select mode toggles back to Sec, and any other mode
    /// switches to line selection.
    /// </summary>
    private void KenarSeciminiBaslat()
    {
        if (durum.CizimDogrulari.Count == 0) { Mesaj.Goster(this, ZD.bk, ZD.bN, MessageBoxButtons.OK, MessageBoxIcon.Information); return; }
        tuval.Kip = tuval.Kip == TuvalKipi.CizgiSec ? TuvalKipi.Sec : TuvalKipi.CizgiSec;
    }
}
