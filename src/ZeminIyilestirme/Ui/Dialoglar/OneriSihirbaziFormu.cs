/*
 * Collects analysis choices, targets and column parameters across the tabs and copies them into
 * one shared OneriGirdisi. That object goes to OneriPlani.Hesapla and, when the budget box is
 * ticked, also to OneriPlani.MaliyetTara. The next button walks tabs 0 to 2 through IleriGit; on
 * tab 2 it calls Calistir, which fills the results and budget grids and jumps to tab 3. Sonuc and
 * maliyetAdaylari also decide whether the last two tabs can be selected. An apply that goes
 * through sets Uygula, returns DialogResult.OK and closes; the budget path first replaces Sonuc
 * and girdi.CapM with the chosen candidate's values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using QuadeLin.Ortak;
using ZeminIyilestirme.Domain;
using ZeminIyilestirme.Iyilestirme;

namespace ZeminIyilestirme.Ui.Dialoglar;

/// <summary>
/// Five-tab wizard: analyses, targets, technique, results and budget. Results and budget open only
/// after a run, and the caller reads Sonuc, Girdi and Uygula once the dialog closes.
/// </summary>
public sealed class OneriSihirbaziFormu : Form
{
    /// <summary>
    /// Source of the soil layers and the required FS, and the model passed to both calculations.
    /// </summary>
    private readonly ProjeModeli projeModeli;
    /// <summary>
    /// Null until a run with the budget box ticked. A later run without it sets it back to null,
    /// which locks tab 4 again. Its order is the budget table's row order.
    /// </summary>
    private List<MaliyetAdayi>? maliyetAdaylari;

    private TabControl sekmeler;
    private TabPage ilkTahminSayfasi;
    private FlowLayoutPanel ilkTahminAkisi;
    private Label analizBaslikEtiketi, ozetEtiketi;
    private CheckBox sivilasmaKutusu, oturmaKutusu, tasimaKutusu, byPassKutusu;

    private TabPage hedeflerSayfasi;
    private FlowLayoutPanel hedeflerAkisi;
    private Label hedeflerBaslikEtiketi, fsEtiketi;
    private Panel oturmaPaneli;
    private Label oturmaEtiketi;
    private NumericUpDown oturmaHedefiKutusu;
    private Label oturmaBirimEtiketi;
    private Panel tasimaPaneli;
    private Label tasimaEtiketi;
    private NumericUpDown tasimaHedefiKutusu;
    private Label tasimaBirimEtiketi;
    private Panel byPassPaneli;
    private Label byPassEtiketi;
    private ComboBox tabakaKutusu;
    private Label tabakaNotEtiketi;
    private Label kapsamNotEtiketi;

    private TabPage teknikSayfasi;
    private FlowLayoutPanel teknikAkisi;
    private Label kolonBaslikEtiketi;
    private Panel yontemPaneli;
    private Label yontemEtiketi;
    private ComboBox yontemKutusu;
    private Label yontemNotEtiketi;
    private Panel yerlesimPaneli;
    private Label yerlesimEtiketi;
    private ComboBox yerlesimKutusu;
    private Label yerlesimNotEtiketi;
    private Panel capPaneli;
    private Label capEtiketi;
    private NumericUpDown capKutusu;
    private Label capBirimEtiketi;
    private Label teknikAciklamaEtiketi, teknikIpucuEtiketi;
    private CheckBox butceKutusu;
    private Panel capDenemePaneli;
    private Label capDenemeEtiketi;
    private TextBox capDenemeKutusu;
    private Label capDenemeBirimEtiketi;
    private Label butceNotEtiketi;

    private TabPage sonucSayfasi;
    private DataGridView sonucTablosu;
    private DataGridViewTextBoxColumn analizSutunu, aralikSutunu, capSutunu, elemanSutunu, durumSutunu, notSutunu;
    private Panel sonucAltPaneli;
    private Label sonucNotEtiketi;
    private Button planiUygulaDugmesi;

    private TabPage butceSayfasi;
    private DataGridView butceTablosu;
    private DataGridViewTextBoxColumn butceCapSutunu, butceAralikSutunu, butceElemanSutunu, butceImalatSutunu, butceMaliyetSutunu, butceDurumSutunu, butceNotSutunu;
    private Panel butceAltPaneli;
    private Label butceOzetEtiketi;
    private Button enUcuzuUygulaDugmesi;

    private Panel altPanel;
    private Button geriDugmesi, ileriDugmesi, kapatDugmesi;

    /// <summary>
    /// One instance for the dialog's life. Calistir overwrites its fields on each run, and Girdi
    /// returns this same object.
    /// </summary>
    private readonly OneriGirdisi girdi = new();

    /// <summary>
    /// Null until the first run. Calistir sets it from Hesapla, and a budget apply overwrites it
    /// with the chosen candidate's result.
    /// </summary>
    public OneriSonucu Sonuc { get; private set; }
    /// <summary>
    /// Set only by the two apply paths, right before closing, so closing any other way leaves it
    /// false.
    /// </summary>
    public bool Uygula { get; private set; }

    public OneriSihirbaziFormu(ProjeModeli proje)
    {
        projeModeli = proje;
        InitializeComponent();
        // InitializeComponent already selects index 0, so this only acts if that selection is
        // missing.
        if (yerlesimKutusu.SelectedIndex < 0 && yerlesimKutusu.Items.Count > 0) yerlesimKutusu.SelectedIndex = 0;
        // Sized against the screen under the mouse cursor.
        var walan = Screen.FromPoint(Cursor.Position).WorkingArea;
        // Clamped to the screen. A 1024×600 working area gives 760×440, and any larger area gives
        // 760×560.
        ClientSize = new System.Drawing.Size(
            Math.Min(760, Math.Max(560, walan.Width - 160)),
            Math.Min(560, Math.Max(420, walan.Height - 160)));
        yontemKutusu.Items.AddRange(new object[] {
            YontemAdlari.Ad(IyilestirmeYontemi.JetGrout), YontemAdlari.Ad(IyilestirmeYontemi.Dsm),
            YontemAdlari.Ad(IyilestirmeYontemi.TasKolon) });
        yontemKutusu.SelectedIndex = 0;
        // Wired after the initial SelectedIndex so opening the form keeps capKutusu's designer
        // value instead of overwriting it with the method default.
        yontemKutusu.SelectedIndexChanged += YontemKutusu_SelectedIndexChanged;
        // Set by hand because the handler was not attached when the first method was selected.
        capDenemeKutusu.Text = VarsayilanCapDenemeleri(IyilestirmeYontemi.JetGrout);
        // Every analysis box starts unchecked, so this hides the three target panels and the FS
        // label and shows the scope note.
        GorunurlukleriGuncelle();
        TabloDavranisi.SiralamayiKapat(sonucTablosu);
        TabloDavranisi.SiralamayiKapat(butceTablosu);
        // At tab 0 this disables Geri and gives the next button its İleri caption.
        DugmeleriGuncelle();
    }

    private void Sekmeler_Selecting(object? gonderen, TabControlCancelEventArgs e)
    {
        // Results (3) and budget (4) stay locked until Calistir has filled Sonuc or
        // maliyetAdaylari, so no tab shows empty tables.
        if (e.TabPageIndex == 3 && Sonuc is null) e.Cancel = true;
        if (e.TabPageIndex == 4 && maliyetAdaylari is null) e.Cancel = true;
    }

    private void Sekmeler_SelectedIndexChanged(object? gonderen, EventArgs e)
    {
        // Also runs for tab changes made in code by IleriGit, GeriDugmesi_Click and Calistir.
        DugmeleriGuncelle();
    }

    private void GeriDugmesi_Click(object? gonderen, EventArgs e)
    {
        // Going back from tab 3 or 4 keeps Sonuc, so those tabs stay reachable until a new run on
        // tab 2 replaces their contents.
        if (sekmeler.SelectedIndex > 0) sekmeler.SelectedIndex--;
    }

    private void IleriDugmesi_Click(object? gonderen, EventArgs e)
    {
        IleriGit();
    }

    private void KapatDugmesi_Click(object? gonderen, EventArgs e)
    {
        // Neither DialogResult nor Uygula is set here, so the caller sees Uygula false.
        Close();
    }

    private void AltPanel_Resize(object? gonderen, EventArgs e)
    {
        // Laid out from the right edge with a 12 px margin and 8 px gaps, so the buttons follow
        // the panel width.
        kapatDugmesi.Location = new System.Drawing.Point(altPanel.Width - kapatDugmesi.Width - 12, 7);
        // At a panel width of 760 this gives 638, 500 and 382, the same positions the designer
        // code sets.
        ileriDugmesi.Location = new System.Drawing.Point(kapatDugmesi.Left - ileriDugmesi.Width - 8, 7);
        geriDugmesi.Location = new System.Drawing.Point(ileriDugmesi.Left - geriDugmesi.Width - 8, 7);
    }

    private void AnalizKutusu_CheckedChanged(object? gonderen, EventArgs e)
    {
        // Shared by all four analysis checkboxes.
        GorunurlukleriGuncelle();
    }

    private void YontemKutusu_SelectedIndexChanged(object? gonderen, EventArgs e)
    {
        var y = SecilenYontem;
        // VarsayilanCapM is in metres. Times 100 it must fall within capKutusu's 30–300 cm range,
        // or setting Value throws.
        capKutusu.Value = (decimal)(YontemAdlari.VarsayilanCapM(y) * 100);
        // Also resets the trial list, which discards whatever the user typed for the previous
        // method.
        capDenemeKutusu.Text = VarsayilanCapDenemeleri(y);
    }

    private void PlaniUygulaDugmesi_Click(object? gonderen, EventArgs e)
    {
        // Unlike the budget path, this leaves Sonuc and girdi.CapM as Calistir set them: the plan
        // at capKutusu's diameter.
        Uygula = true;
        DialogResult = DialogResult.OK;
        Close();
    }

    private void EnUcuzuUygulaDugmesi_Click(object? gonderen, EventArgs e)
    {
        SeciliAdayiUygula();
    }

    private void GorunurlukleriGuncelle()
    {
        // CheckedChanged can arrive before the panels exist, so the method returns until then.
        if (oturmaPaneli is null) return;
        oturmaPaneli.Visible = oturmaKutusu.Checked;
        tasimaPaneli.Visible = tasimaKutusu.Checked;
        byPassPaneli.Visible = byPassKutusu.Checked;
        fsEtiketi.Visible = sivilasmaKutusu.Checked;
        // The required FS is read from the project settings each time a box is toggled.
        if (sivilasmaKutusu.Checked) fsEtiketi.Text = OrtakDil.K("FS gerekli: {0:0.00}", new object[] { projeModeli.Ayarlar.SivilasmaGerekliFs });
        // Only the three analyses with target panels count here. With liquefaction alone ticked, n
        // is false and the scope note shows.
        var n = oturmaKutusu.Checked || tasimaKutusu.Checked || byPassKutusu.Checked;
        kapsamNotEtiketi.Visible = !n;
        if (!n) kapsamNotEtiketi.Text = "Yalnızca seçili analizler çalıştırılır; seçim yoksa işlem yapılmaz.";
    }

    private static string VarsayilanCapDenemeleri(IyilestirmeYontemi yontem)
    {
        // Any method other than Dsm and TasKolon, JetGrout included, gets the last list.
        return yontem switch
        {
            IyilestirmeYontemi.Dsm => "0.25; 0.3375; 0.40; 0.50; 0.60; 0.64",
            IyilestirmeYontemi.TasKolon => "0.25; 0.35; 0.40; 0.45; 0.50; 0.55; 0.60",
            _ => "0.50; 0.60; 0.76; 0.90; 1.00; 1.20"
        };
    }

    /// <summary>
    /// Applies the budget row under the current cell. MaliyetTablosunuDoldur puts that cell on the
    /// cheapest candidate, and the user can move it to another diameter first.
    /// </summary>
    private void SeciliAdayiUygula()
    {
        // Nothing happens when no budget scan has run or no row is current.
        if (maliyetAdaylari is null || butceTablosu.CurrentRow is null) return;
        // A row index equals a list index only because rows are added in list order and sorting is
        // turned off on both tables.
        int n = butceTablosu.CurrentRow.Index;
        if (n < 0 || n >= maliyetAdaylari.Count) return;
        var t = maliyetAdaylari[n];
        // The button is enabled when any candidate succeeds, so the selected row can still be a
        // failed one.
        if (!t.Basarili || t.Sonuc is null)
        {
            // The dialog stays open so another row can be picked.
            Mesaj.Show(this, "Seçili çapla geçerli plan yok; başka bir çap seçin.", "Öneri Sihirbazı", MessageBoxButtons.OK, MessageBoxIcon.Information);
            return;
        }
        // Keeps Girdi consistent with the applied Sonuc, which was computed at this trial
        // diameter.
        girdi.CapM = t.CapM;
        Sonuc = t.Sonuc;
        Uygula = true;
        DialogResult = DialogResult.OK;
        Close();
    }

    /// <summary>
    /// Builds the diameter list handed to MaliyetTara, in metres and in entry order.
    /// </summary>
    private List<double> CapDenemeleriniOku()
    {
        var list = new List<double>();
        // Example: "50; 76,5 ;;" splits into "50" and "76,5" once the empty parts are dropped,
        // giving 0.50 and 0.765.
        foreach (string v2 in capDenemeKutusu.Text.Split(';').Select(p => p.Trim()).Where(p => p.Length > 0))
        {
            // Entries are in cm, with a comma or a point as decimal mark. Only 20–300 are kept,
            // converted to metres: "76" gives 0.76.
            if (double.TryParse(v2.Replace(',', '.'), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out double num) && num >= 20 && num <= 300)
                list.Add(num / 100.0);
        }
        // The scan always includes the diameter from capKutusu, compared within 1e-9 so it is not
        // added twice.
        if (!list.Any(GirdiCapinaEsit)) list.Add(girdi.CapM);
        // Repeated entries are kept. Only the capKutusu diameter is checked for a duplicate.
        return list;
    }

    private void MaliyetTablosunuDoldur()
    {
        // Cleared first, even when the new run had no budget, so rows from an earlier run never
        // remain.
        butceTablosu.Rows.Clear();
        if (maliyetAdaylari is null) return;
        foreach (MaliyetAdayi m in maliyetAdaylari)
        {
            var n = butceTablosu.Rows[butceTablosu.Rows.Add()];
            n.Cells["Cap"].Value = (m.CapM * 100).ToString("0.00");
            n.Cells["Aralik"].Value = m.Basarili ? m.AralikM.ToString("0.000") : "—";
            n.Cells["Elemanadet"].Value = m.Basarili ? m.ElemanAdedi.ToString() : "—";
            n.Cells["Imalat"].Value = m.Basarili ? m.ToplamImalatM.ToString("0.0") : "—";
            // A zero cost is treated as no unit price, not as free.
            n.Cells["Maliyet"].Value = m.Basarili && m.ToplamTl > 1e-9 ? m.ToplamTl.ToString("N0") : "—";
            // A failure outranks the risky-diameter flag, and that flag outranks cheapest, so a
            // cheapest candidate that is risky shows as risky.
            n.Cells["Durum"].Value = !m.Basarili ? "Sağlanamadı" : m.Bekci == CapBekcisiDurumu.Riskli ? "Çapı aşıyor" : m.EnUcuz ? "En ucuz" : "Geçerli";
            n.Cells["Not"].Value = m.Not;
            ((DataGridViewBand)n).DefaultCellStyle.ForeColor = !m.Basarili || m.Bekci == CapBekcisiDurumu.Riskli ? Tema.Uyari : Tema.Basari;
            if (m.EnUcuz)
            {
                ((DataGridViewBand)n).DefaultCellStyle.Font = Tema.Baslik(9f);
                // The cheapest row becomes current, so applying without a click takes it.
                butceTablosu.CurrentCell = n.Cells["Cap"];
            }
        }
        // Counts candidates with a real cost. This separates "plans exist but none is priced" from
        // "no plan at all".
        int n2 = maliyetAdaylari.Count(m => m.Basarili && m.ToplamTl > 1e-9);
        // The first candidate flagged EnUcuz drives the summary. The flag itself comes from
        // MaliyetTara.
        MaliyetAdayi? t = maliyetAdaylari.FirstOrDefault(m => m.EnUcuz);
        butceOzetEtiketi.Text = t is not null
            ? "En ucuz: çap " + (t.CapM * 100).ToString("0.00") + " cm — aralık " + t.AralikM.ToString("0.000") + " m, " + t.ElemanAdedi + " eleman, " + t.ToplamTl.ToString("N0") + " TL. Çap seçip «Bu Planı Uygula».  ·  «Ekranı Uygula»: seçili çapta plan."
            : (n2 == 0 && maliyetAdaylari.Any(m => m.Basarili) ? "Geçerli maliyeti olan çap yok (birim fiyat / miktar girilmemiş olabilir)." : "Geçerli plan bulunan çap yok.");
        butceOzetEtiketi.ForeColor = t is not null ? Tema.Basari : Tema.Uyari;
        enUcuzuUygulaDugmesi.Enabled = maliyetAdaylari.Any(m => m.Basarili);
    }

    protected override void OnShown(EventArgs e)
    {
        base.OnShown(e);
        tabakaKutusu.Items.Clear();
        // Refilled on every show, in Tabakalar order, so the selected index can be passed on as a
        // layer index.
        foreach (ZeminTabakasi z in projeModeli.Zemin.Tabakalar) tabakaKutusu.Items.Add(z.Ad + ": " + z.UstKotM.ToString("0.0") + " – " + z.AltKotM.ToString("0.0") + " m");
        if (tabakaKutusu.Items.Count > 0) tabakaKutusu.SelectedIndex = 0;
    }

    private void IleriGit()
    {
        if (sekmeler.SelectedIndex == 0 && !sivilasmaKutusu.Checked && !oturmaKutusu.Checked && !tasimaKutusu.Checked && !byPassKutusu.Checked)
        {
            Mesaj.Show(this, "En az bir analiz seçilmelidir.", "Uyarı", MessageBoxButtons.OK, MessageBoxIcon.Information);
            return;
        }
        // Only the first tab checks the selection. Tabs 0 and 1 advance, and tab 2 runs the
        // calculation.
        if (sekmeler.SelectedIndex < 2) sekmeler.SelectedIndex++;
        else if (sekmeler.SelectedIndex == 2) Calistir();
    }

    /// <summary>
    /// The index mapping must follow the order in which the items are added in the constructor.
    /// </summary>
    public IyilestirmeYontemi SecilenYontem => yontemKutusu.SelectedIndex switch { 1 => IyilestirmeYontemi.Dsm, 2 => IyilestirmeYontemi.TasKolon, _ => IyilestirmeYontemi.JetGrout };
    /// <summary>
    /// The caller gets the live object, so it sees the CapM written by a budget apply.
    /// </summary>
    public OneriGirdisi Girdi => girdi;

    /// <summary>
    /// Every input is copied into girdi before any calculation, so both calculations and
    /// CapDenemeleriniOku see the same values.
    /// </summary>
    private void Calistir()
    {
        girdi.SivilasmaIstendi = sivilasmaKutusu.Checked;
        girdi.OturmaIstendi = oturmaKutusu.Checked;
        girdi.TasimaIstendi = tasimaKutusu.Checked;
        girdi.ByPassIstendi = byPassKutusu.Checked;
        girdi.HedefOturmaCm = (double)oturmaHedefiKutusu.Value;
        girdi.HedefTasimaKpa = (double)tasimaHedefiKutusu.Value;
        // This is -1 when the project has no layers.
        girdi.ByPassTabakaSira = tabakaKutusu.SelectedIndex;
        girdi.Yontem = SecilenYontem;
        // For example, 60 cm in the box becomes 0.60 m.
        girdi.CapM = (double)capKutusu.Value / 100.0;
        // Index 1 is "Üçgen". Anything else, including no selection, means square.
        girdi.Tip = yerlesimKutusu.SelectedIndex == 1 ? YerlesimTipi.Ucgenleme : YerlesimTipi.Karelaj;
        // The finally block restores the cursor even if a calculation throws. The tables are then
        // left as they were.
        Cursor = Cursors.WaitCursor;
        try
        {
            Sonuc = OneriPlani.Hesapla(projeModeli, girdi);
            // CapDenemeleriniOku runs after girdi.CapM is set, because it compares the trials
            // against that value.
            maliyetAdaylari = butceKutusu.Checked ? OneriPlani.MaliyetTara(projeModeli, girdi, CapDenemeleriniOku()) : null;
        }
        finally
        {
            Cursor = Cursors.Default;
        }
        // Runs even when maliyetAdaylari is null, which empties the budget table left by an
        // earlier run.
        MaliyetTablosunuDoldur();
        sonucTablosu.Rows.Clear();
        foreach (OneriSatiri m in Sonuc.Satirlar)
        {
            var n = sonucTablosu.Rows[sonucTablosu.Rows.Add()];
            n.Cells["Analiz"].Value = m.Ad;
            n.Cells["Aralik"].Value = m.Basarili ? m.AralikM.ToString("0.000") : "—";
            n.Cells["Donum"].Value = m.Basarili ? (m.Ar * 100).ToString("0.000") : "—";
            n.Cells["Elemanadet"].Value = m.Basarili ? m.ElemanAdedi.ToString() : "—";
            n.Cells["Durum"].Value = m.Basarili ? "Uygun" : "Sağlanamadı";
            n.Cells["Not"].Value = m.Not;
            ((DataGridViewBand)n).DefaultCellStyle.ForeColor = m.Basarili ? Tema.Basari : Tema.Uyari;
            // Bolds the row whose criterion set the plan, but only when that row succeeded.
            if (Sonuc.Belirleyici == m.Olcut && m.Basarili) ((DataGridViewBand)n).DefaultCellStyle.Font = Tema.Baslik(9f);
        }
        // The notes are joined with " · ". With budget data a pointer to the budget comparison is
        // appended; otherwise a dash is appended.
        sonucNotEtiketi.Text = string.Join(" · ", Sonuc.Notlar) + ((maliyetAdaylari != null) ? " Bütçe karşılaştırması üstteki tabloda; uygulamadan önce çapı seçip «Bu Planı Uygula»." : "—");
        // Uses the warning colour when the plan failed, or when it succeeded with BaezeDusuldu or
        // KesmeUyarisi set, and the success colour otherwise.
        sonucNotEtiketi.ForeColor = Sonuc.Basarili ? ((Sonuc.BaezeDusuldu || Sonuc.KesmeUyarisi) ? Tema.Uyari : Tema.Basari) : Tema.Uyari;
        // Applying needs a successful plan with a positive governing spacing.
        planiUygulaDugmesi.Enabled = Sonuc.Basarili && Sonuc.BelirleyiciAralikM > 1e-9;
        // The caption quotes the method, girdi.CapM in cm and the governing spacing. A diameter of
        // 0.60 m is shown as 60.00 cm.
        planiUygulaDugmesi.Text = planiUygulaDugmesi.Enabled ? ZiDil.K("{0} yöntemiyle bu planı şimdi uygula (çap {1:0.00} cm, aralık {2:0.000} m)", new object[] { ZiDil.C(YontemAdlari.Ad(SecilenYontem)), girdi.CapM * 100, Sonuc.BelirleyiciAralikM }) : "Geçerli plan bulunamadığı için uygulama kapalı.";
        // Sonuc is assigned before this switch, so Sekmeler_Selecting lets the results tab open.
        sekmeler.SelectedIndex = 3;
    }

    /// <summary>
    /// Called from the constructor and after every tab change.
    /// </summary>
    private void DugmeleriGuncelle()
    {
        geriDugmesi.Enabled = sekmeler.SelectedIndex > 0;
        // Tabs 3 and 4 have no next step, since applying is done from their own buttons.
        ileriDugmesi.Enabled = sekmeler.SelectedIndex < 3;
        // On tab 2 the same button runs the calculation, so its caption changes.
        ileriDugmesi.Text = sekmeler.SelectedIndex == 2 ? "Çalıştır ▶" : "İleri ▶";
    }

    /// <summary>
    /// Creates, styles and wires every control. yontemKutusu gets its items and its selection
    /// handler later, in the constructor.
    /// </summary>
    private void InitializeComponent()
    {
        this.sekmeler = new TabControl();
        this.ilkTahminSayfasi = new TabPage();
        this.ilkTahminAkisi = new FlowLayoutPanel();
        this.analizBaslikEtiketi = new Label();
        this.ozetEtiketi = new Label();
        this.sivilasmaKutusu = new CheckBox();
        this.oturmaKutusu = new CheckBox();
        this.tasimaKutusu = new CheckBox();
        this.byPassKutusu = new CheckBox();
        this.hedeflerSayfasi = new TabPage();
        this.hedeflerAkisi = new FlowLayoutPanel();
        this.hedeflerBaslikEtiketi = new Label();
        this.fsEtiketi = new Label();
        this.oturmaPaneli = new Panel();
        this.oturmaEtiketi = new Label();
        this.oturmaHedefiKutusu = new NumericUpDown();
        this.oturmaBirimEtiketi = new Label();
        this.tasimaPaneli = new Panel();
        this.tasimaEtiketi = new Label();
        this.tasimaHedefiKutusu = new NumericUpDown();
        this.tasimaBirimEtiketi = new Label();
        this.byPassPaneli = new Panel();
        this.byPassEtiketi = new Label();
        this.tabakaKutusu = new ComboBox();
        this.tabakaNotEtiketi = new Label();
        this.kapsamNotEtiketi = new Label();
        this.teknikSayfasi = new TabPage();
        this.teknikAkisi = new FlowLayoutPanel();
        this.kolonBaslikEtiketi = new Label();
        this.yontemPaneli = new Panel();
        this.yontemEtiketi = new Label();
        this.yontemKutusu = new ComboBox();
        this.yontemNotEtiketi = new Label();
        this.yerlesimPaneli = new Panel();
        this.yerlesimEtiketi = new Label();
        this.yerlesimKutusu = new ComboBox();
        this.yerlesimNotEtiketi = new Label();
        this.capPaneli = new Panel();
        this.capEtiketi = new Label();
        this.capKutusu = new NumericUpDown();
        this.capBirimEtiketi = new Label();
        this.teknikAciklamaEtiketi = new Label();
        this.teknikIpucuEtiketi = new Label();
        this.butceKutusu = new CheckBox();
        this.capDenemePaneli = new Panel();
        this.capDenemeEtiketi = new Label();
        this.capDenemeKutusu = new TextBox();
        this.capDenemeBirimEtiketi = new Label();
        this.butceNotEtiketi = new Label();
        this.sonucSayfasi = new TabPage();
        this.sonucTablosu = new DataGridView();
        this.analizSutunu = new DataGridViewTextBoxColumn();
        this.aralikSutunu = new DataGridViewTextBoxColumn();
        this.capSutunu = new DataGridViewTextBoxColumn();
        this.elemanSutunu = new DataGridViewTextBoxColumn();
        this.durumSutunu = new DataGridViewTextBoxColumn();
        this.notSutunu = new DataGridViewTextBoxColumn();
        this.sonucAltPaneli = new Panel();
        this.sonucNotEtiketi = new Label();
        this.planiUygulaDugmesi = new Button();
        this.butceSayfasi = new TabPage();
        this.butceTablosu = new DataGridView();
        this.butceCapSutunu = new DataGridViewTextBoxColumn();
        this.butceAralikSutunu = new DataGridViewTextBoxColumn();
        this.butceElemanSutunu = new DataGridViewTextBoxColumn();
        this.butceImalatSutunu = new DataGridViewTextBoxColumn();
        this.butceMaliyetSutunu = new DataGridViewTextBoxColumn();
        this.butceDurumSutunu = new DataGridViewTextBoxColumn();
        this.butceNotSutunu = new DataGridViewTextBoxColumn();
        this.butceAltPaneli = new Panel();
        this.butceOzetEtiketi = new Label();
        this.enUcuzuUygulaDugmesi = new Button();
        this.altPanel = new Panel();
        this.geriDugmesi = new Button();
        this.ileriDugmesi = new Button();
        this.kapatDugmesi = new Button();
        ((System.ComponentModel.ISupportInitialize)this.oturmaHedefiKutusu).BeginInit();
        ((System.ComponentModel.ISupportInitialize)this.tasimaHedefiKutusu).BeginInit();
        ((System.ComponentModel.ISupportInitialize)this.capKutusu).BeginInit();
        ((System.ComponentModel.ISupportInitialize)this.sonucTablosu).BeginInit();
        ((System.ComponentModel.ISupportInitialize)this.butceTablosu).BeginInit();
        ((System.Windows.Forms.Control)this.sekmeler).SuspendLayout();
        ((System.Windows.Forms.Control)this.ilkTahminSayfasi).SuspendLayout();
        ((System.Windows.Forms.Control)this.ilkTahminAkisi).SuspendLayout();
        ((System.Windows.Forms.Control)this.hedeflerSayfasi).SuspendLayout();
        ((System.Windows.Forms.Control)this.hedeflerAkisi).SuspendLayout();
        ((System.Windows.Forms.Control)this.oturmaPaneli).SuspendLayout();
        ((System.Windows.Forms.Control)this.tasimaPaneli).SuspendLayout();
        ((System.Windows.Forms.Control)this.byPassPaneli).SuspendLayout();
        ((System.Windows.Forms.Control)this.teknikSayfasi).SuspendLayout();
        ((System.Windows.Forms.Control)this.teknikAkisi).SuspendLayout();
        ((System.Windows.Forms.Control)this.yontemPaneli).SuspendLayout();
        ((System.Windows.Forms.Control)this.yerlesimPaneli).SuspendLayout();
        ((System.Windows.Forms.Control)this.capPaneli).SuspendLayout();
        ((System.Windows.Forms.Control)this.capDenemePaneli).SuspendLayout();
        ((System.Windows.Forms.Control)this.sonucSayfasi).SuspendLayout();
        ((System.Windows.Forms.Control)this.sonucAltPaneli).SuspendLayout();
        ((System.Windows.Forms.Control)this.butceSayfasi).SuspendLayout();
        ((System.Windows.Forms.Control)this.butceAltPaneli).SuspendLayout();
        ((System.Windows.Forms.Control)this.altPanel).SuspendLayout();
        base.SuspendLayout();
        this.sekmeler.Controls.Add(this.ilkTahminSayfasi);
        this.sekmeler.Controls.Add(this.hedeflerSayfasi);
        this.sekmeler.Controls.Add(this.teknikSayfasi);
        this.sekmeler.Controls.Add(this.sonucSayfasi);
        this.sekmeler.Controls.Add(this.butceSayfasi);
        this.sekmeler.Dock = System.Windows.Forms.DockStyle.Fill;
        this.sekmeler.Location = new System.Drawing.Point(0, 0);
        this.sekmeler.Name = "sekmeler";
        this.sekmeler.Size = new System.Drawing.Size(760, 514);
        this.sekmeler.TabIndex = 0;
        this.sekmeler.Selecting += Sekmeler_Selecting;
        this.sekmeler.SelectedIndexChanged += Sekmeler_SelectedIndexChanged;
        this.ilkTahminSayfasi.Controls.Add(this.ilkTahminAkisi);
        this.ilkTahminSayfasi.Text = "1  İlk Tahmin";
        this.ilkTahminSayfasi.BackColor = System.Drawing.Color.White;
        this.ilkTahminSayfasi.Location = new System.Drawing.Point(4, 28);
        this.ilkTahminSayfasi.Name = "ilkTahminSayfasi";
        this.ilkTahminSayfasi.Size = new System.Drawing.Size(752, 466);
        this.ilkTahminSayfasi.TabIndex = 0;
        this.ilkTahminAkisi.Controls.Add(this.analizBaslikEtiketi);
        this.ilkTahminAkisi.Controls.Add(this.ozetEtiketi);
        this.ilkTahminAkisi.Controls.Add(this.sivilasmaKutusu);
        this.ilkTahminAkisi.Controls.Add(this.oturmaKutusu);
        this.ilkTahminAkisi.Controls.Add(this.tasimaKutusu);
        this.ilkTahminAkisi.Controls.Add(this.byPassKutusu);
        this.ilkTahminAkisi.Dock = System.Windows.Forms.DockStyle.Fill;
        this.ilkTahminAkisi.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
        this.ilkTahminAkisi.WrapContents = false;
        this.ilkTahminAkisi.AutoScroll = true;
        this.ilkTahminAkisi.Padding = new System.Windows.Forms.Padding(14, 12, 14, 12);
        this.ilkTahminAkisi.Location = new System.Drawing.Point(0, 0);
        this.ilkTahminAkisi.Name = "ilkTahminAkisi";
        this.ilkTahminAkisi.Size = new System.Drawing.Size(752, 500);
        this.ilkTahminAkisi.TabIndex = 0;
        this.analizBaslikEtiketi.AutoSize = true;
        this.analizBaslikEtiketi.Text = "Hangi analizler istenecek?";
        this.analizBaslikEtiketi.Font = new System.Drawing.Font(Tema.BaslikFontAdi, 10.5f);
        this.analizBaslikEtiketi.ForeColor = System.Drawing.Color.FromArgb(28, 86, 148);
        this.analizBaslikEtiketi.Margin = new System.Windows.Forms.Padding(0, 8, 0, 4);
        this.analizBaslikEtiketi.Location = new System.Drawing.Point(0, 0);
        this.analizBaslikEtiketi.Name = "analizBaslikEtiketi";
        this.analizBaslikEtiketi.Size = new System.Drawing.Size(200, 19);
        this.analizBaslikEtiketi.TabIndex = 0;
        this.ozetEtiketi.AutoSize = false;
        this.ozetEtiketi.Text = "Öneri henüz hesaplanmadı; işaretlediğiniz analizler çalıştırıldığında aşağıda özetlenecek.";
        this.ozetEtiketi.ForeColor = System.Drawing.Color.FromArgb(118, 126, 136);
        this.ozetEtiketi.Font = new System.Drawing.Font(Tema.YaziFontAdi, 8.5f);
        this.ozetEtiketi.Margin = new System.Windows.Forms.Padding(0, 4, 0, 8);
        this.ozetEtiketi.Location = new System.Drawing.Point(14, 0);
        this.ozetEtiketi.Name = "ozetEtiketi";
        this.ozetEtiketi.Size = new System.Drawing.Size(520, 58);
        this.ozetEtiketi.TabIndex = 1;
        this.sivilasmaKutusu.AutoSize = true;
        this.sivilasmaKutusu.Text = "Sıvılaşmadan korunma";
        this.sivilasmaKutusu.Location = new System.Drawing.Point(14, 0);
        this.sivilasmaKutusu.Name = "sivilasmaKutusu";
        this.sivilasmaKutusu.Size = new System.Drawing.Size(150, 19);
        this.sivilasmaKutusu.TabIndex = 2;
        this.sivilasmaKutusu.CheckedChanged += AnalizKutusu_CheckedChanged;
        this.oturmaKutusu.AutoSize = true;
        this.oturmaKutusu.Text = "Oturma kontrolü";
        this.oturmaKutusu.Location = new System.Drawing.Point(14, 0);
        this.oturmaKutusu.Name = "oturmaKutusu";
        this.oturmaKutusu.Size = new System.Drawing.Size(150, 19);
        this.oturmaKutusu.TabIndex = 3;
        this.oturmaKutusu.CheckedChanged += AnalizKutusu_CheckedChanged;
        this.tasimaKutusu.AutoSize = true;
        this.tasimaKutusu.Text = "Taşıma gücü kontrolü";
        this.tasimaKutusu.Location = new System.Drawing.Point(14, 0);
        this.tasimaKutusu.Name = "tasimaKutusu";
        this.tasimaKutusu.Size = new System.Drawing.Size(150, 19);
        this.tasimaKutusu.TabIndex = 4;
        this.tasimaKutusu.CheckedChanged += AnalizKutusu_CheckedChanged;
        this.byPassKutusu.AutoSize = true;
        this.byPassKutusu.Text = "ByPass (akokolon)";
        this.byPassKutusu.Location = new System.Drawing.Point(14, 0);
        this.byPassKutusu.Name = "byPassKutusu";
        this.byPassKutusu.Size = new System.Drawing.Size(150, 19);
        this.byPassKutusu.TabIndex = 5;
        this.byPassKutusu.CheckedChanged += AnalizKutusu_CheckedChanged;
        this.hedeflerSayfasi.Controls.Add(this.hedeflerAkisi);
        this.hedeflerSayfasi.Text = "2  Hedefler ve Kapsam";
        this.hedeflerSayfasi.BackColor = System.Drawing.Color.White;
        this.hedeflerSayfasi.Location = new System.Drawing.Point(4, 28);
        this.hedeflerSayfasi.Name = "hedeflerSayfasi";
        this.hedeflerSayfasi.Size = new System.Drawing.Size(752, 466);
        this.hedeflerSayfasi.TabIndex = 1;
        this.hedeflerAkisi.Controls.Add(this.hedeflerBaslikEtiketi);
        this.hedeflerAkisi.Controls.Add(this.fsEtiketi);
        this.hedeflerAkisi.Controls.Add(this.oturmaPaneli);
        this.hedeflerAkisi.Controls.Add(this.tasimaPaneli);
        this.hedeflerAkisi.Controls.Add(this.byPassPaneli);
        this.hedeflerAkisi.Controls.Add(this.kapsamNotEtiketi);
        this.hedeflerAkisi.Dock = System.Windows.Forms.DockStyle.Fill;
        this.hedeflerAkisi.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
        this.hedeflerAkisi.WrapContents = false;
        this.hedeflerAkisi.AutoScroll = true;
        this.hedeflerAkisi.Padding = new System.Windows.Forms.Padding(14, 12, 14, 12);
        this.hedeflerAkisi.Location = new System.Drawing.Point(0, 0);
        this.hedeflerAkisi.Name = "hedeflerAkisi";
        this.hedeflerAkisi.Size = new System.Drawing.Size(752, 500);
        this.hedeflerAkisi.TabIndex = 0;
        this.hedeflerBaslikEtiketi.AutoSize = true;
        this.hedeflerBaslikEtiketi.Text = "Güvenlik Hedefleri";
        this.hedeflerBaslikEtiketi.Font = new System.Drawing.Font(Tema.BaslikFontAdi, 10.5f);
        this.hedeflerBaslikEtiketi.ForeColor = System.Drawing.Color.FromArgb(28, 86, 148);
        this.hedeflerBaslikEtiketi.Margin = new System.Windows.Forms.Padding(0, 8, 0, 4);
        this.hedeflerBaslikEtiketi.Location = new System.Drawing.Point(0, 0);
        this.hedeflerBaslikEtiketi.Name = "hedeflerBaslikEtiketi";
        this.hedeflerBaslikEtiketi.Size = new System.Drawing.Size(200, 19);
        this.hedeflerBaslikEtiketi.TabIndex = 0;
        this.fsEtiketi.AutoSize = false;
        this.fsEtiketi.Text = "—";
        this.fsEtiketi.ForeColor = System.Drawing.Color.FromArgb(118, 126, 136);
        this.fsEtiketi.Font = new System.Drawing.Font(Tema.YaziFontAdi, 8.5f);
        this.fsEtiketi.Margin = new System.Windows.Forms.Padding(0, 4, 0, 8);
        this.fsEtiketi.Location = new System.Drawing.Point(14, 0);
        this.fsEtiketi.Name = "fsEtiketi";
        this.fsEtiketi.Size = new System.Drawing.Size(520, 58);
        this.fsEtiketi.TabIndex = 1;
        this.oturmaPaneli.Controls.Add(this.oturmaEtiketi);
        this.oturmaPaneli.Controls.Add(this.oturmaHedefiKutusu);
        this.oturmaPaneli.Controls.Add(this.oturmaBirimEtiketi);
        this.oturmaPaneli.Margin = new System.Windows.Forms.Padding(0, 1, 0, 1);
        this.oturmaPaneli.Location = new System.Drawing.Point(14, 0);
        this.oturmaPaneli.Name = "oturmaPaneli";
        this.oturmaPaneli.Size = new System.Drawing.Size(520, 30);
        this.oturmaPaneli.TabIndex = 2;
        this.oturmaEtiketi.Text = "Oturma hedefi (cm)";
        this.oturmaEtiketi.Font = new System.Drawing.Font(Tema.YaziFontAdi, 9f);
        this.oturmaEtiketi.Location = new System.Drawing.Point(0, 7);
        this.oturmaEtiketi.Name = "oturmaEtiketi";
        this.oturmaEtiketi.Size = new System.Drawing.Size(210, 23);
        this.oturmaEtiketi.TabIndex = 0;
        this.oturmaHedefiKutusu.DecimalPlaces = 2;
        this.oturmaHedefiKutusu.Minimum = new decimal(new int[] { 1, 0, 0, 65536 });
        this.oturmaHedefiKutusu.Maximum = new decimal(new int[] { 30, 0, 0, 0 });
        this.oturmaHedefiKutusu.Increment = new decimal(new int[] { 25, 0, 0, 131072 });
        this.oturmaHedefiKutusu.Font = new System.Drawing.Font(Tema.YaziFontAdi, 9f);
        this.oturmaHedefiKutusu.Margin = new System.Windows.Forms.Padding(0, 2, 0, 2);
        this.oturmaHedefiKutusu.Value = new decimal(new int[] { 2, 0, 0, 0 });
        this.oturmaHedefiKutusu.Location = new System.Drawing.Point(214, 3);
        this.oturmaHedefiKutusu.Name = "oturmaHedefiKutusu";
        this.oturmaHedefiKutusu.Size = new System.Drawing.Size(100, 23);
        this.oturmaHedefiKutusu.TabIndex = 1;
        this.oturmaBirimEtiketi.Text = "cm";
        this.oturmaBirimEtiketi.Font = new System.Drawing.Font(Tema.YaziFontAdi, 8.5f);
        this.oturmaBirimEtiketi.ForeColor = System.Drawing.Color.FromArgb(118, 126, 136);
        this.oturmaBirimEtiketi.Location = new System.Drawing.Point(320, 7);
        this.oturmaBirimEtiketi.Name = "oturmaBirimEtiketi";
        this.oturmaBirimEtiketi.Size = new System.Drawing.Size(80, 23);
        this.oturmaBirimEtiketi.TabIndex = 2;
        this.tasimaPaneli.Controls.Add(this.tasimaEtiketi);
        this.tasimaPaneli.Controls.Add(this.tasimaHedefiKutusu);
        this.tasimaPaneli.Controls.Add(this.tasimaBirimEtiketi);
        this.tasimaPaneli.Margin = new System.Windows.Forms.Padding(0, 1, 0, 1);
        this.tasimaPaneli.Location = new System.Drawing.Point(14, 0);
        this.tasimaPaneli.Name = "tasimaPaneli";
        this.tasimaPaneli.Size = new System.Drawing.Size(520, 30);
        this.tasimaPaneli.TabIndex = 3;
        this.tasimaEtiketi.Text = "Taşıma hedefi";
        this.tasimaEtiketi.Font = new System.Drawing.Font(Tema.YaziFontAdi, 9f);
        this.tasimaEtiketi.Location = new System.Drawing.Point(0, 7);
        this.tasimaEtiketi.Name = "tasimaEtiketi";
        this.tasimaEtiketi.Size = new System.Drawing.Size(210, 23);
        this.tasimaEtiketi.TabIndex = 0;
        this.tasimaHedefiKutusu.DecimalPlaces = 0;
        this.tasimaHedefiKutusu.Minimum = new decimal(new int[] { 20, 0, 0, 0 });
        this.tasimaHedefiKutusu.Maximum = new decimal(new int[] { 3000, 0, 0, 0 });
        this.tasimaHedefiKutusu.Increment = new decimal(new int[] { 10, 0, 0, 0 });
        this.tasimaHedefiKutusu.Font = new System.Drawing.Font(Tema.YaziFontAdi, 9f);
        this.tasimaHedefiKutusu.Margin = new System.Windows.Forms.Padding(0, 2, 0, 2);
        this.tasimaHedefiKutusu.Value = new decimal(new int[] { 200, 0, 0, 0 });
        this.tasimaHedefiKutusu.Location = new System.Drawing.Point(214, 3);
        this.tasimaHedefiKutusu.Name = "tasimaHedefiKutusu";
        this.tasimaHedefiKutusu.Size = new System.Drawing.Size(100, 23);
        this.tasimaHedefiKutusu.TabIndex = 1;
        this.tasimaBirimEtiketi.Text = "kPa (20 – 3000)";
        this.tasimaBirimEtiketi.Font = new System.Drawing.Font(Tema.YaziFontAdi, 8.5f);
        this.tasimaBirimEtiketi.ForeColor = System.Drawing.Color.FromArgb(118, 126, 136);
        this.tasimaBirimEtiketi.Location = new System.Drawing.Point(320, 7);
        this.tasimaBirimEtiketi.Name = "tasimaBirimEtiketi";
        this.tasimaBirimEtiketi.Size = new System.Drawing.Size(80, 23);
        this.tasimaBirimEtiketi.TabIndex = 2;
        this.byPassPaneli.Controls.Add(this.byPassEtiketi);
        this.byPassPaneli.Controls.Add(this.tabakaKutusu);
        this.byPassPaneli.Controls.Add(this.tabakaNotEtiketi);
        this.byPassPaneli.Margin = new System.Windows.Forms.Padding(0, 1, 0, 1);
        this.byPassPaneli.Location = new System.Drawing.Point(14, 0);
        this.byPassPaneli.Name = "byPassPaneli";
        this.byPassPaneli.Size = new System.Drawing.Size(520, 30);
        this.byPassPaneli.TabIndex = 4;
        this.byPassEtiketi.Text = "ByPass: korunacak tabaka";
        this.byPassEtiketi.Font = new System.Drawing.Font(Tema.YaziFontAdi, 9f);
        this.byPassEtiketi.Location = new System.Drawing.Point(0, 7);
        this.byPassEtiketi.Name = "byPassEtiketi";
        this.byPassEtiketi.Size = new System.Drawing.Size(210, 23);
        this.byPassEtiketi.TabIndex = 0;
        this.tabakaKutusu.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        this.tabakaKutusu.Location = new System.Drawing.Point(214, 3);
        this.tabakaKutusu.Name = "tabakaKutusu";
        this.tabakaKutusu.Size = new System.Drawing.Size(260, 23);
        this.tabakaKutusu.TabIndex = 1;
        this.tabakaNotEtiketi.Text = "—";
        this.tabakaNotEtiketi.Font = new System.Drawing.Font(Tema.YaziFontAdi, 8.5f);
        this.tabakaNotEtiketi.ForeColor = System.Drawing.Color.FromArgb(118, 126, 136);
        this.tabakaNotEtiketi.Location = new System.Drawing.Point(480, 7);
        this.tabakaNotEtiketi.Name = "tabakaNotEtiketi";
        this.tabakaNotEtiketi.Size = new System.Drawing.Size(80, 23);
        this.tabakaNotEtiketi.TabIndex = 2;
        this.kapsamNotEtiketi.AutoSize = false;
        this.kapsamNotEtiketi.Text = "—";
        this.kapsamNotEtiketi.ForeColor = System.Drawing.Color.FromArgb(118, 126, 136);
        this.kapsamNotEtiketi.Font = new System.Drawing.Font(Tema.YaziFontAdi, 8.5f);
        this.kapsamNotEtiketi.Margin = new System.Windows.Forms.Padding(0, 4, 0, 8);
        this.kapsamNotEtiketi.Location = new System.Drawing.Point(14, 0);
        this.kapsamNotEtiketi.Name = "kapsamNotEtiketi";
        this.kapsamNotEtiketi.Size = new System.Drawing.Size(520, 58);
        this.kapsamNotEtiketi.TabIndex = 5;
        this.teknikSayfasi.Controls.Add(this.teknikAkisi);
        this.teknikSayfasi.Text = "3  Teknik";
        this.teknikSayfasi.BackColor = System.Drawing.Color.White;
        this.teknikSayfasi.Location = new System.Drawing.Point(4, 28);
        this.teknikSayfasi.Name = "teknikSayfasi";
        this.teknikSayfasi.Size = new System.Drawing.Size(752, 466);
        this.teknikSayfasi.TabIndex = 2;
        this.teknikAkisi.Controls.Add(this.kolonBaslikEtiketi);
        this.teknikAkisi.Controls.Add(this.yontemPaneli);
        this.teknikAkisi.Controls.Add(this.yerlesimPaneli);
        this.teknikAkisi.Controls.Add(this.capPaneli);
        this.teknikAkisi.Controls.Add(this.teknikAciklamaEtiketi);
        this.teknikAkisi.Controls.Add(this.teknikIpucuEtiketi);
        this.teknikAkisi.Controls.Add(this.butceKutusu);
        this.teknikAkisi.Controls.Add(this.capDenemePaneli);
        this.teknikAkisi.Controls.Add(this.butceNotEtiketi);
        this.teknikAkisi.Dock = System.Windows.Forms.DockStyle.Fill;
        this.teknikAkisi.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
        this.teknikAkisi.WrapContents = false;
        this.teknikAkisi.AutoScroll = true;
        this.teknikAkisi.Padding = new System.Windows.Forms.Padding(14, 12, 14, 12);
        this.teknikAkisi.Location = new System.Drawing.Point(0, 0);
        this.teknikAkisi.Name = "teknikAkisi";
        this.teknikAkisi.Size = new System.Drawing.Size(752, 500);
        this.teknikAkisi.TabIndex = 0;
        this.kolonBaslikEtiketi.AutoSize = true;
        this.kolonBaslikEtiketi.Text = "Kolon";
        this.kolonBaslikEtiketi.Font = new System.Drawing.Font(Tema.BaslikFontAdi, 10.5f);
        this.kolonBaslikEtiketi.ForeColor = System.Drawing.Color.FromArgb(28, 86, 148);
        this.kolonBaslikEtiketi.Margin = new System.Windows.Forms.Padding(0, 8, 0, 4);
        this.kolonBaslikEtiketi.Location = new System.Drawing.Point(0, 0);
        this.kolonBaslikEtiketi.Name = "kolonBaslikEtiketi";
        this.kolonBaslikEtiketi.Size = new System.Drawing.Size(200, 19);
        this.kolonBaslikEtiketi.TabIndex = 0;
        this.yontemPaneli.Controls.Add(this.yontemEtiketi);
        this.yontemPaneli.Controls.Add(this.yontemKutusu);
        this.yontemPaneli.Controls.Add(this.yontemNotEtiketi);
        this.yontemPaneli.Margin = new System.Windows.Forms.Padding(0, 1, 0, 1);
        this.yontemPaneli.Location = new System.Drawing.Point(14, 0);
        this.yontemPaneli.Name = "yontemPaneli";
        this.yontemPaneli.Size = new System.Drawing.Size(520, 30);
        this.yontemPaneli.TabIndex = 1;
        this.yontemEtiketi.Text = "Yöntem";
        this.yontemEtiketi.Font = new System.Drawing.Font(Tema.YaziFontAdi, 9f);
        this.yontemEtiketi.Location = new System.Drawing.Point(0, 7);
        this.yontemEtiketi.Name = "yontemEtiketi";
        this.yontemEtiketi.Size = new System.Drawing.Size(210, 23);
        this.yontemEtiketi.TabIndex = 0;
        this.yontemKutusu.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        this.yontemKutusu.Location = new System.Drawing.Point(214, 3);
        this.yontemKutusu.Name = "yontemKutusu";
        this.yontemKutusu.Size = new System.Drawing.Size(200, 23);
        this.yontemKutusu.TabIndex = 1;
        this.yontemNotEtiketi.Text = "—";
        this.yontemNotEtiketi.Font = new System.Drawing.Font(Tema.YaziFontAdi, 8.5f);
        this.yontemNotEtiketi.ForeColor = System.Drawing.Color.FromArgb(118, 126, 136);
        this.yontemNotEtiketi.Location = new System.Drawing.Point(420, 7);
        this.yontemNotEtiketi.Name = "yontemNotEtiketi";
        this.yontemNotEtiketi.Size = new System.Drawing.Size(80, 23);
        this.yontemNotEtiketi.TabIndex = 2;
        this.yerlesimPaneli.Controls.Add(this.yerlesimEtiketi);
        this.yerlesimPaneli.Controls.Add(this.yerlesimKutusu);
        this.yerlesimPaneli.Controls.Add(this.yerlesimNotEtiketi);
        this.yerlesimPaneli.Margin = new System.Windows.Forms.Padding(0, 1, 0, 1);
        this.yerlesimPaneli.Location = new System.Drawing.Point(14, 0);
        this.yerlesimPaneli.Name = "yerlesimPaneli";
        this.yerlesimPaneli.Size = new System.Drawing.Size(520, 30);
        this.yerlesimPaneli.TabIndex = 2;
        this.yerlesimEtiketi.Text = "Yerleşim tipi";
        this.yerlesimEtiketi.Font = new System.Drawing.Font(Tema.YaziFontAdi, 9f);
        this.yerlesimEtiketi.Location = new System.Drawing.Point(0, 7);
        this.yerlesimEtiketi.Name = "yerlesimEtiketi";
        this.yerlesimEtiketi.Size = new System.Drawing.Size(210, 23);
        this.yerlesimEtiketi.TabIndex = 0;
        this.yerlesimKutusu.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        this.yerlesimKutusu.Items.AddRange(new object[] {"Kare (kenetli)", "Üçgen"});
        this.yerlesimKutusu.SelectedIndex = 0;
        this.yerlesimKutusu.Location = new System.Drawing.Point(214, 3);
        this.yerlesimKutusu.Name = "yerlesimKutusu";
        this.yerlesimKutusu.Size = new System.Drawing.Size(200, 23);
        this.yerlesimKutusu.TabIndex = 1;
        this.yerlesimNotEtiketi.Text = "—";
        this.yerlesimNotEtiketi.Font = new System.Drawing.Font(Tema.YaziFontAdi, 8.5f);
        this.yerlesimNotEtiketi.ForeColor = System.Drawing.Color.FromArgb(118, 126, 136);
        this.yerlesimNotEtiketi.Location = new System.Drawing.Point(420, 7);
        this.yerlesimNotEtiketi.Name = "yerlesimNotEtiketi";
        this.yerlesimNotEtiketi.Size = new System.Drawing.Size(80, 23);
        this.yerlesimNotEtiketi.TabIndex = 2;
        this.capPaneli.Controls.Add(this.capEtiketi);
        this.capPaneli.Controls.Add(this.capKutusu);
        this.capPaneli.Controls.Add(this.capBirimEtiketi);
        this.capPaneli.Margin = new System.Windows.Forms.Padding(0, 1, 0, 1);
        this.capPaneli.Location = new System.Drawing.Point(14, 0);
        this.capPaneli.Name = "capPaneli";
        this.capPaneli.Size = new System.Drawing.Size(520, 30);
        this.capPaneli.TabIndex = 3;
        this.capEtiketi.Text = "Başlangıç çapı (cm)";
        this.capEtiketi.Font = new System.Drawing.Font(Tema.YaziFontAdi, 9f);
        this.capEtiketi.Location = new System.Drawing.Point(0, 7);
        this.capEtiketi.Name = "capEtiketi";
        this.capEtiketi.Size = new System.Drawing.Size(210, 23);
        this.capEtiketi.TabIndex = 0;
        this.capKutusu.DecimalPlaces = 1;
        this.capKutusu.Minimum = new decimal(new int[] { 30, 0, 0, 0 });
        this.capKutusu.Maximum = new decimal(new int[] { 300, 0, 0, 0 });
        this.capKutusu.Increment = new decimal(new int[] { 5, 0, 0, 0 });
        this.capKutusu.Font = new System.Drawing.Font(Tema.YaziFontAdi, 9f);
        this.capKutusu.Margin = new System.Windows.Forms.Padding(0, 2, 0, 2);
        this.capKutusu.Value = new decimal(new int[] { 60, 0, 0, 0 });
        this.capKutusu.Location = new System.Drawing.Point(214, 3);
        this.capKutusu.Name = "capKutusu";
        this.capKutusu.Size = new System.Drawing.Size(100, 23);
        this.capKutusu.TabIndex = 1;
        this.capBirimEtiketi.Text = "cm";
        this.capBirimEtiketi.Font = new System.Drawing.Font(Tema.YaziFontAdi, 8.5f);
        this.capBirimEtiketi.ForeColor = System.Drawing.Color.FromArgb(118, 126, 136);
        this.capBirimEtiketi.Location = new System.Drawing.Point(320, 7);
        this.capBirimEtiketi.Name = "capBirimEtiketi";
        this.capBirimEtiketi.Size = new System.Drawing.Size(80, 23);
        this.capBirimEtiketi.TabIndex = 2;
        this.teknikAciklamaEtiketi.AutoSize = false;
        this.teknikAciklamaEtiketi.Text = "—";
        this.teknikAciklamaEtiketi.ForeColor = System.Drawing.Color.FromArgb(118, 126, 136);
        this.teknikAciklamaEtiketi.Font = new System.Drawing.Font(Tema.YaziFontAdi, 8.5f);
        this.teknikAciklamaEtiketi.Margin = new System.Windows.Forms.Padding(0, 4, 0, 8);
        this.teknikAciklamaEtiketi.Location = new System.Drawing.Point(14, 0);
        this.teknikAciklamaEtiketi.Name = "teknikAciklamaEtiketi";
        this.teknikAciklamaEtiketi.Size = new System.Drawing.Size(520, 58);
        this.teknikAciklamaEtiketi.TabIndex = 4;
        this.teknikIpucuEtiketi.AutoSize = false;
        this.teknikIpucuEtiketi.Text = "—";
        this.teknikIpucuEtiketi.ForeColor = System.Drawing.Color.FromArgb(118, 126, 136);
        this.teknikIpucuEtiketi.Font = new System.Drawing.Font(Tema.YaziFontAdi, 8.5f);
        this.teknikIpucuEtiketi.Margin = new System.Windows.Forms.Padding(0, 4, 0, 8);
        this.teknikIpucuEtiketi.Location = new System.Drawing.Point(14, 0);
        this.teknikIpucuEtiketi.Name = "teknikIpucuEtiketi";
        this.teknikIpucuEtiketi.Size = new System.Drawing.Size(520, 58);
        this.teknikIpucuEtiketi.TabIndex = 5;
        this.butceKutusu.AutoSize = true;
        this.butceKutusu.Text = "Bütçe karşılaştırması (hesaplanan paket girdisi + seçili çapta plan)";
        this.butceKutusu.Location = new System.Drawing.Point(14, 0);
        this.butceKutusu.Name = "butceKutusu";
        this.butceKutusu.Size = new System.Drawing.Size(150, 19);
        this.butceKutusu.TabIndex = 6;
        this.capDenemePaneli.Controls.Add(this.capDenemeEtiketi);
        this.capDenemePaneli.Controls.Add(this.capDenemeKutusu);
        this.capDenemePaneli.Controls.Add(this.capDenemeBirimEtiketi);
        this.capDenemePaneli.Margin = new System.Windows.Forms.Padding(0, 1, 0, 1);
        this.capDenemePaneli.Location = new System.Drawing.Point(14, 0);
        this.capDenemePaneli.Name = "capDenemePaneli";
        this.capDenemePaneli.Size = new System.Drawing.Size(520, 30);
        this.capDenemePaneli.TabIndex = 7;
        this.capDenemeEtiketi.Text = "Çap denemeleri (cm)";
        this.capDenemeEtiketi.Font = new System.Drawing.Font(Tema.YaziFontAdi, 9f);
        this.capDenemeEtiketi.Location = new System.Drawing.Point(0, 7);
        this.capDenemeEtiketi.Name = "capDenemeEtiketi";
        this.capDenemeEtiketi.Size = new System.Drawing.Size(210, 23);
        this.capDenemeEtiketi.TabIndex = 0;
        this.capDenemeKutusu.Location = new System.Drawing.Point(214, 3);
        this.capDenemeKutusu.Name = "capDenemeKutusu";
        this.capDenemeKutusu.Size = new System.Drawing.Size(200, 23);
        this.capDenemeKutusu.TabIndex = 1;
        this.capDenemeBirimEtiketi.Text = "cm";
        this.capDenemeBirimEtiketi.Font = new System.Drawing.Font(Tema.YaziFontAdi, 8.5f);
        this.capDenemeBirimEtiketi.ForeColor = System.Drawing.Color.FromArgb(118, 126, 136);
        this.capDenemeBirimEtiketi.Location = new System.Drawing.Point(420, 7);
        this.capDenemeBirimEtiketi.Name = "capDenemeBirimEtiketi";
        this.capDenemeBirimEtiketi.Size = new System.Drawing.Size(80, 23);
        this.capDenemeBirimEtiketi.TabIndex = 2;
        this.butceNotEtiketi.AutoSize = false;
        this.butceNotEtiketi.Text = "—";
        this.butceNotEtiketi.ForeColor = System.Drawing.Color.FromArgb(118, 126, 136);
        this.butceNotEtiketi.Font = new System.Drawing.Font(Tema.YaziFontAdi, 8.5f);
        this.butceNotEtiketi.Margin = new System.Windows.Forms.Padding(0, 4, 0, 8);
        this.butceNotEtiketi.Location = new System.Drawing.Point(14, 0);
        this.butceNotEtiketi.Name = "butceNotEtiketi";
        this.butceNotEtiketi.Size = new System.Drawing.Size(520, 58);
        this.butceNotEtiketi.TabIndex = 8;
        this.sonucSayfasi.Controls.Add(this.sonucTablosu);
        this.sonucSayfasi.Controls.Add(this.sonucAltPaneli);
        this.sonucSayfasi.Text = "4  Sonuçlar ve Karşılaştırma";
        this.sonucSayfasi.BackColor = System.Drawing.Color.White;
        this.sonucSayfasi.Location = new System.Drawing.Point(4, 28);
        this.sonucSayfasi.Name = "sonucSayfasi";
        this.sonucSayfasi.Size = new System.Drawing.Size(752, 466);
        this.sonucSayfasi.TabIndex = 3;
        this.sonucAltPaneli.Controls.Add(this.sonucNotEtiketi);
        this.sonucAltPaneli.Controls.Add(this.planiUygulaDugmesi);
        this.sonucTablosu.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] { this.analizSutunu, this.aralikSutunu, this.capSutunu, this.elemanSutunu, this.durumSutunu, this.notSutunu });
        this.sonucTablosu.Dock = System.Windows.Forms.DockStyle.Fill;
        this.sonucTablosu.ReadOnly = true;
        this.sonucTablosu.AllowUserToAddRows = false;
        this.sonucTablosu.AllowUserToDeleteRows = false;
        this.sonucTablosu.RowHeadersVisible = false;
        this.sonucTablosu.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
        this.sonucTablosu.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
        this.sonucTablosu.BackgroundColor = System.Drawing.Color.White;
        this.sonucTablosu.BorderStyle = System.Windows.Forms.BorderStyle.None;
        this.sonucTablosu.Font = new System.Drawing.Font(Tema.YaziFontAdi, 9f);
        this.sonucTablosu.Location = new System.Drawing.Point(0, 0);
        this.sonucTablosu.Name = "sonucTablosu";
        this.sonucTablosu.Size = new System.Drawing.Size(752, 310);
        this.sonucTablosu.TabIndex = 0;
        this.analizSutunu.HeaderText = "Analiz";
        this.analizSutunu.FillWeight = 110f;
        this.analizSutunu.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
        this.analizSutunu.Name = "Analiz";
        this.aralikSutunu.HeaderText = "Aralık (m)";
        this.aralikSutunu.FillWeight = 55f;
        this.aralikSutunu.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
        this.aralikSutunu.Name = "Aralik";
        this.capSutunu.HeaderText = "Çap (cm)";
        this.capSutunu.FillWeight = 45f;
        this.capSutunu.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
        this.capSutunu.Name = "Donum";
        this.elemanSutunu.HeaderText = "Eleman";
        this.elemanSutunu.FillWeight = 45f;
        this.elemanSutunu.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
        this.elemanSutunu.Name = "Elemanadet";
        this.durumSutunu.HeaderText = "Durum";
        this.durumSutunu.FillWeight = 50f;
        this.durumSutunu.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
        this.durumSutunu.Name = "Durum";
        this.notSutunu.HeaderText = "Not";
        this.notSutunu.FillWeight = 240f;
        this.notSutunu.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
        this.notSutunu.Name = "Not";
        this.sonucAltPaneli.Dock = System.Windows.Forms.DockStyle.Bottom;
        this.sonucAltPaneli.BackColor = System.Drawing.Color.White;
        this.sonucAltPaneli.Location = new System.Drawing.Point(0, 310);
        this.sonucAltPaneli.Name = "sonucAltPaneli";
        this.sonucAltPaneli.Size = new System.Drawing.Size(752, 156);
        this.sonucAltPaneli.TabIndex = 1;
        this.sonucNotEtiketi.AutoSize = false;
        this.sonucNotEtiketi.Font = new System.Drawing.Font(Tema.YaziFontAdi, 9f);
        this.sonucNotEtiketi.Dock = System.Windows.Forms.DockStyle.Fill;
        this.sonucNotEtiketi.Padding = new System.Windows.Forms.Padding(8, 6, 8, 2);
        this.sonucNotEtiketi.Location = new System.Drawing.Point(0, 0);
        this.sonucNotEtiketi.Name = "sonucNotEtiketi";
        this.sonucNotEtiketi.Size = new System.Drawing.Size(752, 116);
        this.sonucNotEtiketi.TabIndex = 0;
        this.planiUygulaDugmesi.Text = "Seçili analize göre planı ekrana uygula — ÖNERİLEN";
        this.planiUygulaDugmesi.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
        this.planiUygulaDugmesi.BackColor = System.Drawing.Color.FromArgb(28, 86, 148);
        this.planiUygulaDugmesi.ForeColor = System.Drawing.Color.White;
        this.planiUygulaDugmesi.Font = new System.Drawing.Font(Tema.BaslikFontAdi, 10f);
        this.planiUygulaDugmesi.Margin = new System.Windows.Forms.Padding(0, 2, 0, 2);
        this.planiUygulaDugmesi.UseVisualStyleBackColor = false;
        this.planiUygulaDugmesi.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(28, 86, 148);
        this.planiUygulaDugmesi.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(38, 106, 176);
        this.planiUygulaDugmesi.Dock = System.Windows.Forms.DockStyle.Bottom;
        this.planiUygulaDugmesi.Location = new System.Drawing.Point(0, 116);
        this.planiUygulaDugmesi.Name = "planiUygulaDugmesi";
        this.planiUygulaDugmesi.Size = new System.Drawing.Size(220, 40);
        this.planiUygulaDugmesi.TabIndex = 1;
        this.planiUygulaDugmesi.Click += PlaniUygulaDugmesi_Click;
        this.butceSayfasi.Controls.Add(this.butceTablosu);
        this.butceSayfasi.Controls.Add(this.butceAltPaneli);
        this.butceSayfasi.Text = "5  Bütçe";
        this.butceSayfasi.BackColor = System.Drawing.Color.White;
        this.butceSayfasi.Location = new System.Drawing.Point(4, 28);
        this.butceSayfasi.Name = "butceSayfasi";
        this.butceSayfasi.Size = new System.Drawing.Size(752, 466);
        this.butceSayfasi.TabIndex = 4;
        this.butceTablosu.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] { this.butceCapSutunu, this.butceAralikSutunu, this.butceElemanSutunu, this.butceImalatSutunu, this.butceMaliyetSutunu, this.butceDurumSutunu, this.butceNotSutunu });
        this.butceTablosu.Dock = System.Windows.Forms.DockStyle.Fill;
        this.butceTablosu.ReadOnly = true;
        this.butceTablosu.AllowUserToAddRows = false;
        this.butceTablosu.AllowUserToDeleteRows = false;
        this.butceTablosu.RowHeadersVisible = false;
        this.butceTablosu.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
        this.butceTablosu.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
        this.butceTablosu.MultiSelect = false;
        this.butceTablosu.BackgroundColor = System.Drawing.Color.White;
        this.butceTablosu.BorderStyle = System.Windows.Forms.BorderStyle.None;
        this.butceTablosu.Font = new System.Drawing.Font(Tema.YaziFontAdi, 9f);
        this.butceTablosu.Location = new System.Drawing.Point(0, 0);
        this.butceTablosu.Name = "butceTablosu";
        this.butceTablosu.Size = new System.Drawing.Size(752, 310);
        this.butceTablosu.TabIndex = 0;
        this.butceCapSutunu.HeaderText = "Çap (cm)";
        this.butceCapSutunu.FillWeight = 50f;
        this.butceCapSutunu.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
        this.butceCapSutunu.Name = "Cap";
        this.butceAralikSutunu.HeaderText = "Aralık (m)";
        this.butceAralikSutunu.FillWeight = 55f;
        this.butceAralikSutunu.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
        this.butceAralikSutunu.Name = "Aralik";
        this.butceElemanSutunu.HeaderText = "Eleman";
        this.butceElemanSutunu.FillWeight = 45f;
        this.butceElemanSutunu.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
        this.butceElemanSutunu.Name = "Elemanadet";
        this.butceImalatSutunu.HeaderText = "İmalat (m)";
        this.butceImalatSutunu.FillWeight = 55f;
        this.butceImalatSutunu.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
        this.butceImalatSutunu.Name = "Imalat";
        this.butceMaliyetSutunu.HeaderText = "Maliyet (TL)";
        this.butceMaliyetSutunu.FillWeight = 75f;
        this.butceMaliyetSutunu.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
        this.butceMaliyetSutunu.Name = "Maliyet";
        this.butceDurumSutunu.HeaderText = "Durum";
        this.butceDurumSutunu.FillWeight = 60f;
        this.butceDurumSutunu.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
        this.butceDurumSutunu.Name = "Durum";
        this.butceNotSutunu.HeaderText = "Not";
        this.butceNotSutunu.FillWeight = 200f;
        this.butceNotSutunu.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
        this.butceNotSutunu.Name = "Not";
        this.butceAltPaneli.Controls.Add(this.butceOzetEtiketi);
        this.butceAltPaneli.Controls.Add(this.enUcuzuUygulaDugmesi);
        this.butceAltPaneli.Dock = System.Windows.Forms.DockStyle.Bottom;
        this.butceAltPaneli.BackColor = System.Drawing.Color.White;
        this.butceAltPaneli.Location = new System.Drawing.Point(0, 354);
        this.butceAltPaneli.Name = "butceAltPaneli";
        this.butceAltPaneli.Size = new System.Drawing.Size(752, 112);
        this.butceAltPaneli.TabIndex = 1;
        this.butceOzetEtiketi.AutoSize = false;
        this.butceOzetEtiketi.Font = new System.Drawing.Font(Tema.YaziFontAdi, 9f);
        this.butceOzetEtiketi.Dock = System.Windows.Forms.DockStyle.Fill;
        this.butceOzetEtiketi.Padding = new System.Windows.Forms.Padding(8, 6, 8, 2);
        this.butceOzetEtiketi.Location = new System.Drawing.Point(0, 0);
        this.butceOzetEtiketi.Name = "butceOzetEtiketi";
        this.butceOzetEtiketi.Size = new System.Drawing.Size(752, 72);
        this.butceOzetEtiketi.TabIndex = 0;
        this.enUcuzuUygulaDugmesi.Text = "Maliyeti en düşük planı (seçili çapla) ekrana uygula ✓";
        this.enUcuzuUygulaDugmesi.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
        this.enUcuzuUygulaDugmesi.BackColor = System.Drawing.Color.FromArgb(28, 86, 148);
        this.enUcuzuUygulaDugmesi.ForeColor = System.Drawing.Color.White;
        this.enUcuzuUygulaDugmesi.Font = new System.Drawing.Font(Tema.BaslikFontAdi, 10f);
        this.enUcuzuUygulaDugmesi.Margin = new System.Windows.Forms.Padding(0, 2, 0, 2);
        this.enUcuzuUygulaDugmesi.UseVisualStyleBackColor = false;
        this.enUcuzuUygulaDugmesi.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(28, 86, 148);
        this.enUcuzuUygulaDugmesi.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(38, 106, 176);
        this.enUcuzuUygulaDugmesi.Dock = System.Windows.Forms.DockStyle.Bottom;
        this.enUcuzuUygulaDugmesi.Location = new System.Drawing.Point(0, 72);
        this.enUcuzuUygulaDugmesi.Name = "enUcuzuUygulaDugmesi";
        this.enUcuzuUygulaDugmesi.Size = new System.Drawing.Size(280, 40);
        this.enUcuzuUygulaDugmesi.TabIndex = 1;
        this.enUcuzuUygulaDugmesi.Click += EnUcuzuUygulaDugmesi_Click;
        this.altPanel.Controls.Add(this.geriDugmesi);
        this.altPanel.Controls.Add(this.ileriDugmesi);
        this.altPanel.Controls.Add(this.kapatDugmesi);
        this.altPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
        this.altPanel.BackColor = System.Drawing.Color.White;
        this.altPanel.Location = new System.Drawing.Point(0, 514);
        this.altPanel.Name = "altPanel";
        this.altPanel.Size = new System.Drawing.Size(760, 46);
        this.altPanel.TabIndex = 1;
        this.altPanel.Resize += AltPanel_Resize;
        this.geriDugmesi.Text = "◀ Geri";
        this.geriDugmesi.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
        this.geriDugmesi.BackColor = System.Drawing.Color.White;
        this.geriDugmesi.ForeColor = System.Drawing.Color.FromArgb(32, 36, 42);
        this.geriDugmesi.Font = new System.Drawing.Font(Tema.YaziFontAdi, 9f);
        this.geriDugmesi.Margin = new System.Windows.Forms.Padding(0, 2, 0, 2);
        this.geriDugmesi.UseVisualStyleBackColor = false;
        this.geriDugmesi.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(214, 218, 224);
        this.geriDugmesi.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(226, 236, 246);
        this.geriDugmesi.Location = new System.Drawing.Point(382, 7);
        this.geriDugmesi.Name = "geriDugmesi";
        this.geriDugmesi.Size = new System.Drawing.Size(110, 28);
        this.geriDugmesi.TabIndex = 0;
        this.geriDugmesi.Click += GeriDugmesi_Click;
        this.ileriDugmesi.Text = "İleri ▶";
        this.ileriDugmesi.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
        this.ileriDugmesi.BackColor = System.Drawing.Color.FromArgb(28, 86, 148);
        this.ileriDugmesi.ForeColor = System.Drawing.Color.White;
        this.ileriDugmesi.Font = new System.Drawing.Font(Tema.BaslikFontAdi, 9f);
        this.ileriDugmesi.Margin = new System.Windows.Forms.Padding(0, 2, 0, 2);
        this.ileriDugmesi.UseVisualStyleBackColor = false;
        this.ileriDugmesi.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(28, 86, 148);
        this.ileriDugmesi.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(38, 106, 176);
        this.ileriDugmesi.Location = new System.Drawing.Point(500, 7);
        this.ileriDugmesi.Name = "ileriDugmesi";
        this.ileriDugmesi.Size = new System.Drawing.Size(130, 28);
        this.ileriDugmesi.TabIndex = 1;
        this.ileriDugmesi.Click += IleriDugmesi_Click;
        this.kapatDugmesi.Text = "Kapat";
        this.kapatDugmesi.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
        this.kapatDugmesi.BackColor = System.Drawing.Color.White;
        this.kapatDugmesi.ForeColor = System.Drawing.Color.FromArgb(32, 36, 42);
        this.kapatDugmesi.Font = new System.Drawing.Font(Tema.YaziFontAdi, 9f);
        this.kapatDugmesi.Margin = new System.Windows.Forms.Padding(0, 2, 0, 2);
        this.kapatDugmesi.UseVisualStyleBackColor = false;
        this.kapatDugmesi.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(214, 218, 224);
        this.kapatDugmesi.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(226, 236, 246);
        this.kapatDugmesi.Location = new System.Drawing.Point(638, 7);
        this.kapatDugmesi.Name = "kapatDugmesi";
        this.kapatDugmesi.Size = new System.Drawing.Size(110, 28);
        this.kapatDugmesi.TabIndex = 2;
        this.kapatDugmesi.Click += KapatDugmesi_Click;
        base.ClientSize = new System.Drawing.Size(760, 560);
        base.MinimumSize = new System.Drawing.Size(560, 420);
        base.Text = "Öneri Sihirbazı — Zemin İyileştirme";
        base.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
        this.BackColor = System.Drawing.Color.White;
        this.Font = new System.Drawing.Font(Tema.YaziFontAdi, 9f);
        base.MaximizeBox = true;
        base.Controls.Add(this.sekmeler);
        base.Controls.Add(this.altPanel);
        base.Name = "OneriSihirbaziFormu";
        ((System.ComponentModel.ISupportInitialize)this.oturmaHedefiKutusu).EndInit();
        ((System.ComponentModel.ISupportInitialize)this.tasimaHedefiKutusu).EndInit();
        ((System.ComponentModel.ISupportInitialize)this.capKutusu).EndInit();
        ((System.ComponentModel.ISupportInitialize)this.sonucTablosu).EndInit();
        ((System.ComponentModel.ISupportInitialize)this.butceTablosu).EndInit();
        ((System.Windows.Forms.Control)this.sekmeler).ResumeLayout(false);
        ((System.Windows.Forms.Control)this.sekmeler).PerformLayout();
        ((System.Windows.Forms.Control)this.ilkTahminSayfasi).ResumeLayout(false);
        ((System.Windows.Forms.Control)this.ilkTahminSayfasi).PerformLayout();
        ((System.Windows.Forms.Control)this.ilkTahminAkisi).ResumeLayout(false);
        ((System.Windows.Forms.Control)this.ilkTahminAkisi).PerformLayout();
        ((System.Windows.Forms.Control)this.hedeflerSayfasi).ResumeLayout(false);
        ((System.Windows.Forms.Control)this.hedeflerSayfasi).PerformLayout();
        ((System.Windows.Forms.Control)this.hedeflerAkisi).ResumeLayout(false);
        ((System.Windows.Forms.Control)this.hedeflerAkisi).PerformLayout();
        ((System.Windows.Forms.Control)this.oturmaPaneli).ResumeLayout(false);
        ((System.Windows.Forms.Control)this.oturmaPaneli).PerformLayout();
        ((System.Windows.Forms.Control)this.tasimaPaneli).ResumeLayout(false);
        ((System.Windows.Forms.Control)this.tasimaPaneli).PerformLayout();
        ((System.Windows.Forms.Control)this.byPassPaneli).ResumeLayout(false);
        ((System.Windows.Forms.Control)this.byPassPaneli).PerformLayout();
        ((System.Windows.Forms.Control)this.teknikSayfasi).ResumeLayout(false);
        ((System.Windows.Forms.Control)this.teknikSayfasi).PerformLayout();
        ((System.Windows.Forms.Control)this.teknikAkisi).ResumeLayout(false);
        ((System.Windows.Forms.Control)this.teknikAkisi).PerformLayout();
        ((System.Windows.Forms.Control)this.yontemPaneli).ResumeLayout(false);
        ((System.Windows.Forms.Control)this.yontemPaneli).PerformLayout();
        ((System.Windows.Forms.Control)this.yerlesimPaneli).ResumeLayout(false);
        ((System.Windows.Forms.Control)this.yerlesimPaneli).PerformLayout();
        ((System.Windows.Forms.Control)this.capPaneli).ResumeLayout(false);
        ((System.Windows.Forms.Control)this.capPaneli).PerformLayout();
        ((System.Windows.Forms.Control)this.capDenemePaneli).ResumeLayout(false);
        ((System.Windows.Forms.Control)this.capDenemePaneli).PerformLayout();
        ((System.Windows.Forms.Control)this.sonucSayfasi).ResumeLayout(false);
        ((System.Windows.Forms.Control)this.sonucSayfasi).PerformLayout();
        ((System.Windows.Forms.Control)this.sonucAltPaneli).ResumeLayout(false);
        ((System.Windows.Forms.Control)this.sonucAltPaneli).PerformLayout();
        ((System.Windows.Forms.Control)this.butceSayfasi).ResumeLayout(false);
        ((System.Windows.Forms.Control)this.butceSayfasi).PerformLayout();
        ((System.Windows.Forms.Control)this.butceAltPaneli).ResumeLayout(false);
        ((System.Windows.Forms.Control)this.butceAltPaneli).PerformLayout();
        ((System.Windows.Forms.Control)this.altPanel).ResumeLayout(false);
        ((System.Windows.Forms.Control)this.altPanel).PerformLayout();
        base.ResumeLayout(false);
        base.PerformLayout();
    }

    /// <summary>
    /// Reads girdi.CapM, so the result only matches the current input after Calistir has set that
    /// field.
    /// </summary>
    private bool GirdiCapinaEsit(double cap)
    {
        // Diameters come from arithmetic such as cm/100, so they are compared within a tolerance
        // rather than exactly.
        return Math.Abs(cap - girdi.CapM) < 1e-9;
    }
}
