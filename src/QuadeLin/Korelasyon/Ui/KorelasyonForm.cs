/*
 * Collects soil type, naming, main test, stress and CPT units and Cn method from combo boxes, and
 * raw per-variable text from an input grid, into a HesapGirdisi that Hesaplayici.Hesapla turns
 * into a result. Changing any combo rebuilds the input grid and the typical-range tab, and typed
 * text survives because it is kept by variable key in _degerler rather than in the grid. The
 * stored result _sonuc feeds the formula, derived, notes and summary grids. Ticks in the formula
 * grid are written onto the result's row objects, which KorelasyonRaporu.Olustur receives when a
 * report is saved. The shared _yukleniyor flag silences the handlers while code refills controls,
 * and the status line compares the result's signature with the current inputs to mark it stale.
 */
using System.Globalization;

using App.Text;
using Dialogs;
using QuadeLin.Cizim;
using QuadeLin.Ortak;

namespace QuadeLin.Korelasyon.Ui;

/// <summary>
/// Korelasyon Formülleri ekranı. Üstte zemin tipi, adlandırma, ana deney, gerilim/CPT
/// birimi ve Cn yöntemi seçimi; solda değişken ipuçlarını taşıyan giriş tablosu.
/// «Hesapla» sonrası sağda bulunan formüller (gruplara göre özet, eksik girdi ve aralık
/// dışı dökümü, rapor için seçim sütunu), türetilenler, tipik aralıklar ve notlar.
/// Seçili satırlar rapor olarak kaydedilir (KorelasyonRaporu.Olustur); rapor yoksa
/// kullanıcı bilgilendirilir.
/// </summary>
public class KorelasyonForm : Form
{
    /// <summary>
    /// Raw text per variable key, not parsed numbers. It outlives table rebuilds, so a value typed
    /// for one soil type or test comes back when its row reappears.
    /// </summary>
    private readonly Dictionary<string, string> _degerler = new(StringComparer.Ordinal);
    private readonly List<string> _birimler = new();     // _dgvGiris satır sırasına paralel değişken anahtarları
    /// <summary>
    /// Null until the first successful calculation. A failed calculation leaves the previous result
    /// in place, and later input changes do not clear it, so the status line can show it as stale.
    /// </summary>
    private HesapSonucu? _sonuc;
    /// <summary>
    /// While true, Secim_Degisti, DgvGiris_CellEndEdit and DgvSonuc_CellValueChanged return at
    /// once.
    /// </summary>
    private bool _yukleniyor;

    /// <summary>
    /// Created in InitializeComponent and disposed in Dispose.
    /// </summary>
    private System.ComponentModel.IContainer? components;
    private Panel _pnlUst;
    private Label _lblZeminTipi;
    private ComboBox _cmbZeminTipi;
    private Label _lblAdlandirma;
    private ComboBox _cmbAdlandirma;
    private Label _lblAnaDeney;
    private ComboBox _cmbAnaDeney;
    private Label _lblGerilim;
    private ComboBox _cmbGerilim;
    private Label _lblCptBirim;
    private ComboBox _cmbCptBirim;
    private Label _lblCptYontem;
    private ComboBox _cmbCptYontem;
    private Button _btnHesapla;
    private Button _btnRapor;
    private SplitContainer _splitAna;
    private GroupBox _grpGirdi;
    private DataGridView _dgvGiris;
    private DataGridViewTextBoxColumn _colGirisParametre;
    private DataGridViewTextBoxColumn _colGirisDeger;
    private DataGridViewTextBoxColumn _colGirisBirim;
    private DataGridViewTextBoxColumn _colGirisIpucu;
    private TabControl _tabSonuc;
    private TabPage _tabFormuller;
    private SplitContainer _splitFormuller;
    private DataGridView _dgvOzet;
    private DataGridViewTextBoxColumn _colOzetParametre;
    private DataGridViewTextBoxColumn _colOzetAdet;
    private DataGridViewTextBoxColumn _colOzetAlt;
    private DataGridViewTextBoxColumn _colOzetOrtanca;
    private DataGridViewTextBoxColumn _colOzetUst;
    private DataGridViewTextBoxColumn _colOzetBirim;
    private Panel _pnlSonucUst;
    private CheckBox _chkYalnizHesaplanan;
    private DataGridView _dgvSonuc;
    private DataGridViewCheckBoxColumn _colSonucSecim;
    private DataGridViewTextBoxColumn _colSonucParametre;
    private DataGridViewTextBoxColumn _colSonucFormul;
    private DataGridViewTextBoxColumn _colSonucDeger;
    private DataGridViewTextBoxColumn _colSonucBirim;
    private DataGridViewTextBoxColumn _colSonucKaynak;
    private DataGridViewTextBoxColumn _colSonucRozet;
    private DataGridViewTextBoxColumn _colSonucNot;
    private TabPage _tabTuretilen;
    private DataGridView _dgvTuretilen;
    private DataGridViewTextBoxColumn _colTuretilenEtiket;
    private DataGridViewTextBoxColumn _colTuretilenDeger;
    private DataGridViewTextBoxColumn _colTuretilenAciklama;
    private TabPage _tabTipik;
    private Panel _pnlTipikUst;
    private CheckBox _chkTipikTumu;
    private DataGridView _dgvTipik;
    private DataGridViewTextBoxColumn _colTipikAlt;
    private DataGridViewTextBoxColumn _colTipikParametre;
    private DataGridViewTextBoxColumn _colTipikAralik;
    private DataGridViewTextBoxColumn _colTipikBirim;
    private DataGridViewTextBoxColumn _colTipikKaynak;
    private DataGridViewTextBoxColumn _colTipikNot;
    private TabPage _tabNotlar;
    private DataGridView _dgvNotlar;
    private DataGridViewTextBoxColumn _colNotTur;
    private DataGridViewTextBoxColumn _colNotMetin;
    private Label _lblDurum;

    public KorelasyonForm()
    {
        // Must run first, because every call below reads controls that it creates.
        InitializeComponent();
        // Setting SelectedIndex while filling raises SelectedIndexChanged. The flag stops
        // Secim_Degisti from rebuilding everything on half-filled combos. The table is built once,
        // below.
        _yukleniyor = true;
        KombolariDoldur();
        _yukleniyor = false;
        // Runs after the combos are filled, because GirdisiTopla reads their selections to choose
        // which rows to show.
        GirisTablosunuKur();
        TipikDoldur();
        // With no result yet, this shows the initial status text.
        DurumGuncelle();
        FormYardimci.EkranaSigdir(this);
        // Replaces the title that InitializeComponent set.
        Text = OrtakDil.Sec(TextTable.Text019(), TextTable.Text020());
    }

    /// <summary>
    /// Opens the form modelessly. When the owner is a Form, the new window is owned by it and stays
    /// above it; any other window handle gives an unowned form.
    /// </summary>
    public static void Goster(IWin32Window sahip)
    {
        KorelasyonForm form = new();
        if (sahip is Form sahipForm)
        {
            form.Show(sahipForm);
            return;
        }
        form.Show();
    }

    // ----- İlk kombo kurulumu -----

    private void KombolariDoldur()
    {
        _cmbAdlandirma.Items.Clear();
        _cmbAdlandirma.Items.Add(new ComboItem(TextTable.Text021(), Adlandirma.Yerel));
        _cmbAdlandirma.Items.Add(new ComboItem(TextTable.Text022(), Adlandirma.Uscs));
        // Index 0 is Yerel, which ZeminListesiniDoldur reads at the end of this method.
        _cmbAdlandirma.SelectedIndex = 0;

        _cmbAnaDeney.Items.Clear();
        _cmbAnaDeney.Items.Add(new ComboItem(ZeminBilgi.DeneyAd(Deney.Spt), Deney.Spt));
        _cmbAnaDeney.Items.Add(new ComboItem(ZeminBilgi.DeneyAd(Deney.Cpt), Deney.Cpt));
        _cmbAnaDeney.Items.Add(new ComboItem(ZeminBilgi.DeneyAd(Deney.Dmt), Deney.Dmt));
        _cmbAnaDeney.SelectedIndex = 0;

        _cmbGerilim.Items.Clear();
        _cmbCptBirim.Items.Clear();
        // Both combos get the same four units in the same order, so an index means the same unit
        // in either one.
        foreach (GerilimBirimi birim in new[] { GerilimBirimi.KPa, GerilimBirimi.MPa, GerilimBirimi.KgfCm2, GerilimBirimi.TonM2 })
        {
            _cmbGerilim.Items.Add(new ComboItem(Birimler.Simge(birim), birim));
            _cmbCptBirim.Items.Add(new ComboItem(Birimler.Simge(birim), birim));
        }
        // Index 0 is kPa, which is also the fallback in GirdisiTopla.
        _cmbGerilim.SelectedIndex = 0;
        // Index 1 picks MPa from the list above, matching the fallback in GirdisiTopla.
        _cmbCptBirim.SelectedIndex = 1;

        _cmbCptYontem.Items.Clear();
        foreach (CnYontemi yontem in new[] { CnYontemi.LiaoWhitman, CnYontemi.Skempton, CnYontemi.PeckHansonThornburn })
            _cmbCptYontem.Items.Add(new ComboItem(ZeminBilgi.CnAd(yontem), yontem));
        // Index 0 is LiaoWhitman, matching the fallback in GirdisiTopla.
        _cmbCptYontem.SelectedIndex = 0;

        // Comes last because the soil names depend on the naming chosen above.
        ZeminListesiniDoldur();
    }

    // Adlandırma değişince zemin adları yeniden yazılır; önceki seçim korunur.
    private void ZeminListesiniDoldur()
    {
        // Any naming other than Yerel is passed as Uscs in the loop below.
        bool yerel = SeciliAdlandirma == Adlandirma.Yerel;
        // Captured before Clear, which drops the selection to -1.
        int onceki = _cmbZeminTipi.SelectedIndex;
        _cmbZeminTipi.Items.Clear();
        // Each item's Value is the soil enum, so SeciliZeminTipi does not change with the naming;
        // only the display text does.
        foreach (ZeminTipi z in ZeminBilgi.Hepsi)
            _cmbZeminTipi.Items.Add(new ComboItem(ZeminBilgi.Ad(z, yerel ? Adlandirma.Yerel : Adlandirma.Uscs), z));
        // Both lists come from ZeminBilgi.Hepsi in the same order, so the old index still names
        // the same soil. On the first fill it is -1 and the second entry is chosen, which needs at
        // least two entries.
        _cmbZeminTipi.SelectedIndex = onceki >= 0 && onceki < _cmbZeminTipi.Items.Count ? onceki : 1;
    }

    // ----- Hesaplama verisi -----

    private static T SeciliDeger<T>(ComboBox kombo, T varsayilan)
        => kombo.SelectedItem is ComboItem oge && oge.Value is T deger ? deger : varsayilan;

    /// <summary>
    /// Falls back to Yerel when nothing is selected or the item is not a ComboItem holding this
    /// enum, as happens while a combo is empty.
    /// </summary>
    private Adlandirma SeciliAdlandirma => SeciliDeger(_cmbAdlandirma, Adlandirma.Yerel);

    /// <summary>
    /// Falls back to Kum while the soil list is empty, for example between Clear and reselection.
    /// </summary>
    private ZeminTipi SeciliZeminTipi => SeciliDeger(_cmbZeminTipi, ZeminTipi.Kum);

    private Deney SeciliAnaDeney => SeciliDeger(_cmbAnaDeney, Deney.Spt);

    /// <summary>
    /// Builds a fresh input object on every call. Input table setup, the status line, Hesapla and
    /// the report all call it, so each one sees the current combos and typed text.
    /// </summary>
    private HesapGirdisi GirdisiTopla()
    {
        // TeyitsizGizle is always passed as false from this form.
        HesapGirdisi girdi = new()
        {
            Zemin = SeciliZeminTipi,
            AnaDeney = SeciliAnaDeney,
            Adlandirma = SeciliAdlandirma,
            Gerilim = SeciliDeger(_cmbGerilim, GerilimBirimi.KPa),
            CptBirimi = SeciliDeger(_cmbCptBirim, GerilimBirimi.MPa),
            Cn = SeciliDeger(_cmbCptYontem, CnYontemi.LiaoWhitman),
            TeyitsizGizle = false,
        };
        // Only text that parses to a finite number reaches the calculation. Unparsable text stays
        // visible in the grid but is left out here.
        foreach (KeyValuePair<string, string> kv in _degerler)
        {
            if (SayiOku(kv.Value, out double deger))
                girdi.Degerler[kv.Key] = deger;
        }
        // A variable whose text is blank or unparsable is simply absent from Degerler.
        return girdi;
    }

    private static bool SayiOku(string metin, out double deger)
    {
        // deger stays NaN only for blank text. After a failed parse TryParse sets it to 0, so
        // callers must check the return value; "  3,7 " is trimmed, turned into "3.7" and gives
        // 3.7, and NumberStyles.Float also accepts an exponent such as "1e3".
        deger = double.NaN;
        if (string.IsNullOrWhiteSpace(metin))
            return false;
        // A comma becomes a dot, so "2,5" and "2.5" both give 2.5. Thousands separators are not
        // allowed, so "1,000" gives 1. IsFinite rejects "NaN" and "Infinity", which the invariant
        // culture would otherwise accept.
        return double.TryParse(metin.Trim().Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out deger)
            && double.IsFinite(deger);
    }

    // ----- Giriş -----

    private void GirisTablosunuKur()
    {
        // Keeps CellEndEdit from writing to _degerler while rows are added.
        _yukleniyor = true;
        // The finally block clears the flag even if a lookup below throws.
        try
        {
            _dgvGiris.Rows.Clear();
            // The grid and the key list are emptied together so that they start aligned.
            _birimler.Clear();
            HesapGirdisi girdi = GirdisiTopla();
            (IReadOnlyList<string> zorunlu, IReadOnlyList<string> istege) = Hesaplayici.GirdiAlanlari(girdi.Zemin, girdi.AnaDeney, girdi.TeyitsizGizle);
            // Required fields come first and optional fields after them, and the grid keeps that
            // order.
            foreach (string anahtar in zorunlu)
                SatirEkle(anahtar);
            foreach (string anahtar in istege)
                SatirEkle(anahtar);

            void SatirEkle(string anahtar)
            {
                DegiskenTanim? tanim = Degiskenler.Bul(anahtar);
                // Unknown keys add neither a row nor a key, so _birimler stays index-aligned with
                // the grid.
                if (tanim == null)
                    return;
                string ipucu = tanim.Ipucu;
                // When a variable has a default, the formatted default is put in front of its
                // hint.
                if (tanim.Varsayilan is double varsayilan)
                {
                    string onEk = OrtakDil.Sec(TextTable.Text150(), TextTable.Text151()) + Bicim.Sayi(varsayilan) + OrtakDil.Sec(TextTable.Text152(), TextTable.Text153());
                    // The separator is added only when there is an existing hint to join.
                    ipucu = string.IsNullOrEmpty(ipucu) ? onEk : onEk + TextTable.Text154() + ipucu;
                }
                _degerler.TryGetValue(anahtar, out string? mevcut);
                // The value cell shows the stored raw text for this key, or the TextTable.Text023
                // text when none is stored. The unit text comes from the current input, so
                // switching a unit combo relabels the rows on rebuild.
                int satir = _dgvGiris.Rows.Add(tanim.Ad, mevcut ?? TextTable.Text023(), KorelasyonRaporu.BirimMetniGirdi(anahtar, girdi), ipucu);
                // The hint column is hidden, so the hint reaches the user only as a tooltip on
                // every cell.
                foreach (DataGridViewCell hucre in _dgvGiris.Rows[satir].Cells)
                    hucre.ToolTipText = ipucu;
                // The key is added only after its row, so _birimler[i] always names grid row i.
                _birimler.Add(anahtar);
            }
        }
        finally
        {
            _yukleniyor = false;
        }
    }

    /// <summary>
    /// Writes the edited text back to _degerler under the row's key.
    /// </summary>
    private void DgvGiris_CellEndEdit(object? sender, DataGridViewCellEventArgs e)
    {
        // Row indexes map to keys through _birimler; only edits in the value column are stored.
        if (_yukleniyor || e.RowIndex < 0 || e.RowIndex >= _birimler.Count || e.ColumnIndex != _colGirisDeger.Index)
            return;
        string anahtar = _birimler[e.RowIndex];
        // A null cell converts to an empty string, which the check below treats as a cleared
        // value.
        string metin = Convert.ToString(_dgvGiris.Rows[e.RowIndex].Cells[e.ColumnIndex].Value, CultureInfo.InvariantCulture) ?? TextTable.Text023();
        // Clearing a cell drops the key, so the variable is treated as not entered.
        if (string.IsNullOrWhiteSpace(metin))
            _degerler.Remove(anahtar);
        else
            _degerler[anahtar] = metin;
        // Editing a value can make a shown result stale; the status line checks that.
        DurumGuncelle();
    }

    protected override void OnLoad(EventArgs e)
    {
        base.OnLoad(e);
        // Sizes are real only once the form is loaded. Before that, Width is 0 and the split
        // cannot be placed.
        BoluculeriAyarla();
    }

    /// <summary>
    /// Sets both splitters from the current sizes. For a 1380-wide split the input side gets 414;
    /// for an 800-wide split 30% gives 240, which is raised to the 360 minimum because the upper
    /// bound 800 − 500 − splitter width falls below 360 and Math.Max lifts it back to 360.
    /// </summary>
    private void BoluculeriAyarla()
    {
        try
        {
            int genislik = _splitAna.Width;
            // The input side gets 30% of the width, kept between the two panel minimums. For
            // example, 1380 gives 414. Math.Max keeps the upper bound from falling below the lower
            // one on a narrow window, where Math.Clamp would throw.
            if (genislik > 0)
                _splitAna.SplitterDistance = Math.Clamp((int)(genislik * 0.3), _splitAna.Panel1MinSize, Math.Max(_splitAna.Panel1MinSize, genislik - _splitAna.Panel2MinSize - _splitAna.SplitterWidth));
            // The summary pane above the formula list gets 32% of the height. For example, 600
            // gives 192, which lies between 120 and 600 − 200 − splitter width.
            int yukseklik = _splitFormuller.Height;
            if (yukseklik > 0)
                _splitFormuller.SplitterDistance = Math.Clamp((int)(yukseklik * 0.32), _splitFormuller.Panel1MinSize, Math.Max(_splitFormuller.Panel1MinSize, yukseklik - _splitFormuller.Panel2MinSize - _splitFormuller.SplitterWidth));
        }
        catch (InvalidOperationException)
        {
        }
    }

    /// <summary>
    /// All six combos are wired here. The formula results are not recalculated, so shown results
    /// stay until Hesapla is pressed, and the status line marks them stale.
    /// </summary>
    private void Secim_Degisti(object? sender, EventArgs e)
    {
        if (_yukleniyor)
            return;
        // New naming rewrites the soil list. The flag stops that rewrite from starting a second
        // refresh through the soil combo's own event.
        if (sender == _cmbAdlandirma)
        {
            // Also stops Secim_Degisti from re-entering through the soil combo, which raises
            // SelectedIndexChanged when its items are replaced.
            _yukleniyor = true;
            try
            {
                ZeminListesiniDoldur();
            }
            finally
            {
                _yukleniyor = false;
            }
        }
        // The input table follows soil type and main test; typed values are restored from
        // _degerler.
        GirisTablosunuKur();
        // Typical ranges follow the soil selection at once, with no calculation needed.
        TipikDoldur();
        DurumGuncelle();
    }

    /// <summary>
    /// Refills the typical ranges, showing all of them or only the selected soil's.
    /// </summary>
    private void ChkTipikTumu_CheckedChanged(object? sender, EventArgs e) => TipikDoldur();

    /// <summary>
    /// Refills from the stored result without recalculating. Ticks are not lost, since they live on
    /// the row objects.
    /// </summary>
    private void ChkYalnizHesaplanan_CheckedChanged(object? sender, EventArgs e) => SonuclariDoldur();

    private void BtnHesapla_Click(object? sender, EventArgs e)
    {
        try
        {
            // Commits a cell still being edited, so its text reaches _degerler before input is
            // collected.
            _dgvGiris.EndEdit();
            // If Hesapla throws, the message box below appears, and _sonuc, the grids and the
            // report button stay as they were.
            _sonuc = Hesaplayici.Hesapla(GirdisiTopla());
            SonuclariDoldur();
            // The report button starts disabled and is enabled only after _sonuc is assigned,
            // which BtnRapor_Click relies on.
            _btnRapor.Enabled = true;
            DurumGuncelle();
        }
        catch (Exception ex)
        {
            MessageBox.Show(this, ex.Message, OrtakDil.Sec(TextTable.Text019(), TextTable.Text020()), MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
    }

    /// <summary>
    /// The null-forgiving _sonuc! holds because the button is enabled only after _sonuc is first
    /// set, and it is never reset to null.
    /// </summary>
    private void BtnRapor_Click(object? sender, EventArgs e)
    {
        // Uses the signature of the current inputs, which may differ from _sonuc.Imza if the user
        // changed something after calculating.
        RaporBolumu? bolum = KorelasyonRaporu.Olustur(_sonuc!, GirdisiTopla().Imza());
        // Null means there is nothing to report; the user is told and no save dialog opens.
        if (bolum == null)
        {
            MessageBox.Show(this, OrtakDil.Sec(TextTable.Text024(), TextTable.Text025()), OrtakDil.Sec(TextTable.Text019(), TextTable.Text020()), MessageBoxButtons.OK, MessageBoxIcon.Information);
            return;
        }
        using SaveFileDialog dialog = new()
        {
            Filter = TextTable.Text026(),
            FileName = OrtakDil.Sec(TextTable.Text027(), TextTable.Text028()),
        };
        // Cancelling the dialog leaves the status line unchanged.
        if (dialog.ShowDialog(this) != DialogResult.OK)
            return;
        try
        {
            // A PDF choice in the dialog writes the DOCX beside it and converts it through OrtakPdf.
            KorelasyonDocx.Kaydet(SaveFileHelper.ResolveSavePath(dialog), bolum);
            string yol = SaveFileHelper.ResolvePdfPath(this, dialog);
            // The status line shows the path that ResolvePdfPath returns.
            _lblDurum.Text = OrtakDil.Sec(TextTable.Text029(), TextTable.Text030()) + yol;
        }
        catch (Exception ex)
        {
            MessageBox.Show(this, ex.Message, OrtakDil.Sec(TextTable.Text019(), TextTable.Text020()), MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
    }

    // ----- Sonuç & seçim -----

    private void DgvSonuc_CurrentCellDirtyStateChanged(object? sender, EventArgs e)
    {
        // A checkbox counts as changed only once committed. Committing at once makes
        // CellValueChanged fire on the click rather than on leaving the cell.
        if (_dgvSonuc.IsCurrentCellDirty && _dgvSonuc.CurrentCell is DataGridViewCheckBoxCell)
            _dgvSonuc.CommitEdit(DataGridViewDataErrorContexts.Commit);
    }

    /// <summary>
    /// Copies a checkbox change onto the matching SonucSatiri and refreshes the summary.
    /// </summary>
    private void DgvSonuc_CellValueChanged(object? sender, DataGridViewCellEventArgs e)
    {
        // Ignores value changes made while SonuclariDoldur fills the grid, and edits in any column
        // other than the selection column.
        if (_yukleniyor || e.RowIndex < 0 || e.ColumnIndex != _colSonucSecim.Index)
            return;
        // Rows whose Tag is not a SonucSatiri are ignored.
        if (_dgvSonuc.Rows[e.RowIndex].Tag is SonucSatiri satir)
        {
            object deger = _dgvSonuc.Rows[e.RowIndex].Cells[_colSonucSecim.Index].Value;
            // The choice is kept on the SonucSatiri itself, so it survives refills such as
            // toggling the filter.
            satir.Secili = deger is bool b && b;
            // The summary is rebuilt after every tick change.
            OzetDoldur();
        }
    }

    /// <summary>
    /// Shows one of three states: no result, current result with counts, or a stale result in dark
    /// orange.
    /// </summary>
    private void DurumGuncelle()
    {
        if (_sonuc == null)
        {
            _lblDurum.Text = OrtakDil.Sec(TextTable.Text031(), TextTable.Text032());
            _lblDurum.ForeColor = SystemColors.ControlText;
            return;
        }
        // The result counts as current only while the inputs produce the same signature it was
        // calculated with.
        bool guncel = _sonuc.Imza == GirdisiTopla().Imza();
        // The counts come from the stored result, not from the grid, so the "only calculated"
        // filter does not change them.
        _lblDurum.Text = guncel
            ? OrtakDil.Sec(TextTable.Text035(), TextTable.Text036()) + _sonuc.HesaplananSayisi.ToString() + TextTable.Text037() + _sonuc.UygunSayisi.ToString() + OrtakDil.Sec(TextTable.Text038(), TextTable.Text039())
            : OrtakDil.Sec(TextTable.Text033(), TextTable.Text034());
        _lblDurum.ForeColor = guncel ? SystemColors.ControlText : Color.DarkOrange;
    }

    /// <summary>
    /// Rebuilds the formula, derived and notes grids from _sonuc, then the summary.
    /// </summary>
    private void SonuclariDoldur()
    {
        _yukleniyor = true;
        try
        {
            _dgvSonuc.Rows.Clear();
            _dgvTuretilen.Rows.Clear();
            _dgvNotlar.Rows.Clear();
            if (_sonuc == null)
            {
                // The early return skips the summary call at the end of this method, so the
                // summary grid is cleared here instead.
                _dgvOzet.Rows.Clear();
                return;
            }
            // Derived values use the stress unit stored with the result, not the current combo, so
            // they stay consistent with the numbers they came from.
            GerilimBirimi gerilim = _sonuc.Girdi.Gerilim;
            bool yalnizHesaplanan = _chkYalnizHesaplanan.Checked;
            foreach (GrupSonucu grup in _sonuc.Gruplar)
            {
                foreach (SonucSatiri s in grup.Satirlar)
                {
                    // Hidden rows keep their Secili value, since selection lives on the row
                    // object.
                    if (yalnizHesaplanan && s.Durum != SatirDurumu.Hesaplandi)
                        continue;

                    // A calculated numeric row shows its Gosterim value formatted, a calculated
                    // text row shows Metin, a missing-input row gets its own text, and any other
                    // status gets the same placeholder the summary uses.
                    string deger = s.Durum switch
                    {
                        SatirDurumu.Hesaplandi => s.Sayisal ? Bicim.Sayi(s.Gosterim) : s.Metin,
                        SatirDurumu.Eksik => OrtakDil.Sec(TextTable.Text040(), TextTable.Text041()),
                        _ => TextTable.Text042(),
                    };

                    // Notes are collected in a fixed order (Kol, missing inputs, out-of-range
                    // inputs, Kosul) and joined into one cell.
                    List<string> notlar = new();
                    if (!string.IsNullOrEmpty(s.Kol))
                        notlar.Add(s.Kol);
                    if (s.Durum == SatirDurumu.Eksik && s.Eksik.Count > 0)
                        notlar.Add(OrtakDil.Sec(TextTable.Text043(), TextTable.Text044()) + string.Join(TextTable.Text045(), s.Eksik));
                    if (s.AraligaUymayan.Count > 0)
                        notlar.Add(OrtakDil.Sec(TextTable.Text046(), TextTable.Text047()) + string.Join(TextTable.Text045(), s.AraligaUymayan));
                    if (!string.IsNullOrEmpty(s.Kosul))
                        notlar.Add(s.Kosul);

                    // The values follow the column order, so s.Secili sets the checkbox in the
                    // first column.
                    int indeks = _dgvSonuc.Rows.Add(s.Secili, grup.Bilgi.Ad, s.Formul, deger, grup.BirimMetni, s.Kaynak,
                        KorelasyonRaporu.RozetMetni(s.Rozet, s.Supheli), string.Join(TextTable.Text048(), notlar));
                    DataGridViewRow satir = _dgvSonuc.Rows[indeks];
                    // The Tag links the grid row back to its SonucSatiri for
                    // DgvSonuc_CellValueChanged.
                    satir.Tag = s;
                    if (s.Durum != SatirDurumu.Hesaplandi)
                    {
                        // Rows without a value cannot be ticked for the report.
                        satir.Cells[_colSonucSecim.Index].ReadOnly = true;
                        satir.DefaultCellStyle.ForeColor = Color.Gray;
                    }
                    else if (s.AraligaUymayan.Count > 0)
                    {
                        // Calculated rows with out-of-range inputs stay tickable but are dimmed.
                        satir.DefaultCellStyle.ForeColor = Color.DimGray;
                    }
                }
            }
            foreach (TuretilenSatir t in _sonuc.Turetilenler)
                _dgvTuretilen.Rows.Add(t.Etiket, t.Goster(gerilim), t.Aciklama);
            // The Bilgi flag picks which of two type labels the note row shows.
            foreach (UyariSatiri u in _sonuc.Uyarilar)
                _dgvNotlar.Rows.Add(u.Bilgi ? OrtakDil.Sec(TextTable.Text050(), TextTable.Text051()) : OrtakDil.Sec(TextTable.Text049(), TextTable.Text009()), u.Metin);
        }
        finally
        {
            _yukleniyor = false;
        }
        // Runs after the flag is cleared; the summary reads rows from _sonuc, not from the grid.
        OzetDoldur();
    }

    /// <summary>
    /// Writes one summary line per group, using the range each group's Ozet call returns.
    /// </summary>
    private void OzetDoldur()
    {
        _dgvOzet.Rows.Clear();
        if (_sonuc == null)
            return;
        foreach (GrupSonucu grup in _sonuc.Gruplar)
        {
            // Ozet is called before the numeric check, so it also runs for groups that are then
            // skipped.
            AralikOzeti ozet = grup.Ozet();
            // Groups with no numeric rows get no summary line at all. Numeric groups with nothing
            // counted show placeholders instead of numbers.
            if (!grup.Satirlar.Any(s => s.Sayisal))
                continue;
            // A numeric group with a count of 0 shows 0 and three placeholders in place of the
            // low, median and high values.
            if (ozet.Adet == 0)
                _dgvOzet.Rows.Add(grup.Bilgi.Ad, 0, TextTable.Text042(), TextTable.Text042(), TextTable.Text042(), grup.BirimMetni);
            else
                _dgvOzet.Rows.Add(grup.Bilgi.Ad, ozet.Adet, Bicim.Sayi(ozet.Alt), Bicim.Sayi(ozet.Ortanca), Bicim.Sayi(ozet.Ust), grup.BirimMetni);
        }
    }

    /// <summary>
    /// Fills the typical-range grid for the selected soil, passing the "all" checkbox to
    /// TipikAraliklar.Getir.
    /// </summary>
    private void TipikDoldur()
    {
        _dgvTipik.Rows.Clear();
        // Follows the soil combo directly, so typical ranges update before any calculation.
        foreach (TipikSatir t in TipikAraliklar.Getir(SeciliZeminTipi, _chkTipikTumu.Checked))
            _dgvTipik.Rows.Add(t.Alt, t.Parametre, TipikAraliklar.AralikMetni(t), t.Birim, t.Kaynak, t.Not);
    }

    protected override void Dispose(bool disposing)
    {
        // Only the components container is disposed here; the base call disposes the controls.
        if (disposing && components != null)
            components.Dispose();
        base.Dispose(disposing);
    }

    /// <summary>
    /// Creates every control, sets its layout, wires all event handlers, and starts the report
    /// button disabled. Layout stays suspended until all children have been added.
    /// </summary>
    private void InitializeComponent()
    {
        components = new System.ComponentModel.Container();
        _pnlUst = new Panel();
        _lblZeminTipi = new Label();
        _cmbZeminTipi = new ComboBox();
        _lblAdlandirma = new Label();
        _cmbAdlandirma = new ComboBox();
        _lblAnaDeney = new Label();
        _cmbAnaDeney = new ComboBox();
        _lblGerilim = new Label();
        _cmbGerilim = new ComboBox();
        _lblCptBirim = new Label();
        _cmbCptBirim = new ComboBox();
        _lblCptYontem = new Label();
        _cmbCptYontem = new ComboBox();
        _btnHesapla = new Button();
        _btnRapor = new Button();
        _splitAna = new SplitContainer();
        _grpGirdi = new GroupBox();
        _dgvGiris = new DataGridView();
        _colGirisParametre = new DataGridViewTextBoxColumn();
        _colGirisDeger = new DataGridViewTextBoxColumn();
        _colGirisBirim = new DataGridViewTextBoxColumn();
        _colGirisIpucu = new DataGridViewTextBoxColumn();
        _tabSonuc = new TabControl();
        _tabFormuller = new TabPage();
        _splitFormuller = new SplitContainer();
        _dgvOzet = new DataGridView();
        _colOzetParametre = new DataGridViewTextBoxColumn();
        _colOzetAdet = new DataGridViewTextBoxColumn();
        _colOzetAlt = new DataGridViewTextBoxColumn();
        _colOzetOrtanca = new DataGridViewTextBoxColumn();
        _colOzetUst = new DataGridViewTextBoxColumn();
        _colOzetBirim = new DataGridViewTextBoxColumn();
        _pnlSonucUst = new Panel();
        _chkYalnizHesaplanan = new CheckBox();
        _dgvSonuc = new DataGridView();
        _colSonucSecim = new DataGridViewCheckBoxColumn();
        _colSonucParametre = new DataGridViewTextBoxColumn();
        _colSonucFormul = new DataGridViewTextBoxColumn();
        _colSonucDeger = new DataGridViewTextBoxColumn();
        _colSonucBirim = new DataGridViewTextBoxColumn();
        _colSonucKaynak = new DataGridViewTextBoxColumn();
        _colSonucRozet = new DataGridViewTextBoxColumn();
        _colSonucNot = new DataGridViewTextBoxColumn();
        _tabTuretilen = new TabPage();
        _dgvTuretilen = new DataGridView();
        _colTuretilenEtiket = new DataGridViewTextBoxColumn();
        _colTuretilenDeger = new DataGridViewTextBoxColumn();
        _colTuretilenAciklama = new DataGridViewTextBoxColumn();
        _tabTipik = new TabPage();
        _pnlTipikUst = new Panel();
        _chkTipikTumu = new CheckBox();
        _dgvTipik = new DataGridView();
        _colTipikAlt = new DataGridViewTextBoxColumn();
        _colTipikParametre = new DataGridViewTextBoxColumn();
        _colTipikAralik = new DataGridViewTextBoxColumn();
        _colTipikBirim = new DataGridViewTextBoxColumn();
        _colTipikKaynak = new DataGridViewTextBoxColumn();
        _colTipikNot = new DataGridViewTextBoxColumn();
        _tabNotlar = new TabPage();
        _dgvNotlar = new DataGridView();
        _colNotTur = new DataGridViewTextBoxColumn();
        _colNotMetin = new DataGridViewTextBoxColumn();
        _lblDurum = new Label();
        _pnlUst.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)_splitAna).BeginInit();
        _splitAna.Panel1.SuspendLayout();
        _splitAna.Panel2.SuspendLayout();
        _splitAna.SuspendLayout();
        _grpGirdi.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)_dgvGiris).BeginInit();
        _tabSonuc.SuspendLayout();
        _tabFormuller.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)_splitFormuller).BeginInit();
        _splitFormuller.Panel1.SuspendLayout();
        _splitFormuller.Panel2.SuspendLayout();
        _splitFormuller.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)_dgvOzet).BeginInit();
        _pnlSonucUst.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)_dgvSonuc).BeginInit();
        _tabTuretilen.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)_dgvTuretilen).BeginInit();
        _tabTipik.SuspendLayout();
        _pnlTipikUst.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)_dgvTipik).BeginInit();
        _tabNotlar.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)_dgvNotlar).BeginInit();
        SuspendLayout();

        // _pnlUst
        _pnlUst.Dock = DockStyle.Top;
        _pnlUst.Height = 96;
        _pnlUst.Name = TextTable.Text052();
        _pnlUst.Controls.Add(_lblZeminTipi);
        _pnlUst.Controls.Add(_cmbZeminTipi);
        _pnlUst.Controls.Add(_lblAdlandirma);
        _pnlUst.Controls.Add(_cmbAdlandirma);
        _pnlUst.Controls.Add(_lblAnaDeney);
        _pnlUst.Controls.Add(_cmbAnaDeney);
        _pnlUst.Controls.Add(_lblGerilim);
        _pnlUst.Controls.Add(_cmbGerilim);
        _pnlUst.Controls.Add(_lblCptBirim);
        _pnlUst.Controls.Add(_cmbCptBirim);
        _pnlUst.Controls.Add(_lblCptYontem);
        _pnlUst.Controls.Add(_cmbCptYontem);
        _pnlUst.Controls.Add(_btnHesapla);
        _pnlUst.Controls.Add(_btnRapor);

        _lblZeminTipi.AutoSize = true;
        _lblZeminTipi.Location = new Point(12, 10);
        _lblZeminTipi.Name = TextTable.Text053();
        _lblZeminTipi.Text = TextTable.Text054();
        _cmbZeminTipi.DropDownStyle = ComboBoxStyle.DropDownList;
        _cmbZeminTipi.Location = new Point(12, 30);
        _cmbZeminTipi.Size = new Size(250, 28);
        _cmbZeminTipi.Name = TextTable.Text055();
        _cmbZeminTipi.SelectedIndexChanged += Secim_Degisti;

        _lblAdlandirma.AutoSize = true;
        _lblAdlandirma.Location = new Point(272, 10);
        _lblAdlandirma.Name = TextTable.Text056();
        _lblAdlandirma.Text = TextTable.Text057();
        _cmbAdlandirma.DropDownStyle = ComboBoxStyle.DropDownList;
        _cmbAdlandirma.Location = new Point(272, 30);
        _cmbAdlandirma.Size = new Size(150, 28);
        _cmbAdlandirma.Name = TextTable.Text058();
        _cmbAdlandirma.SelectedIndexChanged += Secim_Degisti;

        _lblAnaDeney.AutoSize = true;
        _lblAnaDeney.Location = new Point(432, 10);
        _lblAnaDeney.Name = TextTable.Text059();
        _lblAnaDeney.Text = TextTable.Text060();
        _cmbAnaDeney.DropDownStyle = ComboBoxStyle.DropDownList;
        _cmbAnaDeney.Location = new Point(432, 30);
        _cmbAnaDeney.Size = new Size(170, 28);
        _cmbAnaDeney.Name = TextTable.Text061();
        _cmbAnaDeney.SelectedIndexChanged += Secim_Degisti;

        _lblGerilim.AutoSize = true;
        _lblGerilim.Location = new Point(612, 10);
        _lblGerilim.Name = TextTable.Text062();
        _lblGerilim.Text = TextTable.Text063();
        _cmbGerilim.DropDownStyle = ComboBoxStyle.DropDownList;
        _cmbGerilim.Location = new Point(612, 30);
        _cmbGerilim.Size = new Size(110, 28);
        _cmbGerilim.Name = TextTable.Text064();
        _cmbGerilim.SelectedIndexChanged += Secim_Degisti;

        _lblCptBirim.AutoSize = true;
        _lblCptBirim.Location = new Point(732, 10);
        _lblCptBirim.Name = TextTable.Text065();
        _lblCptBirim.Text = TextTable.Text066();
        _cmbCptBirim.DropDownStyle = ComboBoxStyle.DropDownList;
        _cmbCptBirim.Location = new Point(732, 30);
        _cmbCptBirim.Size = new Size(110, 28);
        _cmbCptBirim.Name = TextTable.Text067();
        _cmbCptBirim.SelectedIndexChanged += Secim_Degisti;

        _lblCptYontem.AutoSize = true;
        _lblCptYontem.Location = new Point(852, 10);
        _lblCptYontem.Name = TextTable.Text068();
        _lblCptYontem.Text = TextTable.Text069();
        _cmbCptYontem.DropDownStyle = ComboBoxStyle.DropDownList;
        _cmbCptYontem.Location = new Point(852, 30);
        _cmbCptYontem.Size = new Size(210, 28);
        _cmbCptYontem.Name = TextTable.Text070();
        _cmbCptYontem.SelectedIndexChanged += Secim_Degisti;

        _btnHesapla.Location = new Point(852, 58);
        _btnHesapla.Size = new Size(120, 32);
        _btnHesapla.Name = TextTable.Text071();
        _btnHesapla.Text = TextTable.Text072();
        _btnHesapla.Click += BtnHesapla_Click;

        _btnRapor.Location = new Point(980, 58);
        _btnRapor.Size = new Size(130, 32);
        _btnRapor.Name = TextTable.Text073();
        _btnRapor.Text = TextTable.Text074();
        _btnRapor.Enabled = false;
        _btnRapor.Click += BtnRapor_Click;

        // _lblDurum
        _lblDurum.Dock = DockStyle.Bottom;
        _lblDurum.Height = 26;
        _lblDurum.Name = TextTable.Text075();
        _lblDurum.TextAlign = ContentAlignment.MiddleLeft;
        _lblDurum.Padding = new Padding(8, 0, 0, 0);

        // _splitAna
        _splitAna.Dock = DockStyle.Fill;
        _splitAna.Name = TextTable.Text076();
        _splitAna.FixedPanel = FixedPanel.Panel1;
        _splitAna.Panel1MinSize = 360;
        _splitAna.Panel2MinSize = 500;
        _splitAna.Panel1.Controls.Add(_grpGirdi);
        _splitAna.Panel2.Controls.Add(_tabSonuc);

        // _grpGirdi
        _grpGirdi.Dock = DockStyle.Fill;
        _grpGirdi.Name = TextTable.Text077();
        _grpGirdi.Text = TextTable.Text078();
        _grpGirdi.Controls.Add(_dgvGiris);

        // _dgvGiris
        _dgvGiris.Dock = DockStyle.Fill;
        _dgvGiris.Name = TextTable.Text079();
        _dgvGiris.AllowUserToAddRows = false;
        _dgvGiris.AllowUserToDeleteRows = false;
        _dgvGiris.RowHeadersVisible = false;
        _dgvGiris.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
        _dgvGiris.Columns.AddRange(new DataGridViewColumn[] { _colGirisParametre, _colGirisDeger, _colGirisBirim, _colGirisIpucu });
        _dgvGiris.CellEndEdit += DgvGiris_CellEndEdit;
        _colGirisParametre.Name = TextTable.Text080();
        _colGirisParametre.HeaderText = TextTable.Text081();
        _colGirisParametre.ReadOnly = true;
        _colGirisParametre.FillWeight = 56f;
        _colGirisDeger.Name = TextTable.Text082();
        _colGirisDeger.HeaderText = TextTable.Text083();
        _colGirisDeger.FillWeight = 24f;
        _colGirisBirim.Name = TextTable.Text084();
        _colGirisBirim.HeaderText = TextTable.Text085();
        _colGirisBirim.ReadOnly = true;
        _colGirisBirim.FillWeight = 20f;
        _colGirisIpucu.Name = TextTable.Text086();
        _colGirisIpucu.HeaderText = TextTable.Text087();
        _colGirisIpucu.ReadOnly = true;
        _colGirisIpucu.FillWeight = 40f;
        _colGirisIpucu.Visible = false;

        // _tabSonuc
        _tabSonuc.Dock = DockStyle.Fill;
        _tabSonuc.Name = TextTable.Text088();
        _tabSonuc.Controls.Add(_tabFormuller);
        _tabSonuc.Controls.Add(_tabTuretilen);
        _tabSonuc.Controls.Add(_tabTipik);
        _tabSonuc.Controls.Add(_tabNotlar);

        // _tabFormuller
        _tabFormuller.Name = TextTable.Text089();
        _tabFormuller.Text = TextTable.Text090();
        _tabFormuller.Controls.Add(_splitFormuller);

        // _splitFormuller
        _splitFormuller.Dock = DockStyle.Fill;
        _splitFormuller.Orientation = Orientation.Horizontal;
        _splitFormuller.Name = TextTable.Text091();
        _splitFormuller.FixedPanel = FixedPanel.Panel1;
        _splitFormuller.Panel1MinSize = 120;
        _splitFormuller.Panel2MinSize = 200;
        _splitFormuller.Panel1.Controls.Add(_dgvOzet);
        _splitFormuller.Panel2.Controls.Add(_dgvSonuc);
        _splitFormuller.Panel2.Controls.Add(_pnlSonucUst);

        // _dgvOzet
        _dgvOzet.Dock = DockStyle.Fill;
        _dgvOzet.Name = TextTable.Text092();
        _dgvOzet.AllowUserToAddRows = false;
        _dgvOzet.AllowUserToDeleteRows = false;
        _dgvOzet.ReadOnly = true;
        _dgvOzet.RowHeadersVisible = false;
        _dgvOzet.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
        _dgvOzet.Columns.AddRange(new DataGridViewColumn[] { _colOzetParametre, _colOzetAdet, _colOzetAlt, _colOzetOrtanca, _colOzetUst, _colOzetBirim });
        _colOzetParametre.Name = TextTable.Text093();
        _colOzetParametre.HeaderText = TextTable.Text094();
        _colOzetParametre.FillWeight = 50f;
        _colOzetAdet.Name = TextTable.Text095();
        _colOzetAdet.HeaderText = TextTable.Text096();
        _colOzetAdet.FillWeight = 12f;
        _colOzetAlt.Name = TextTable.Text097();
        _colOzetAlt.HeaderText = TextTable.Text098();
        _colOzetAlt.FillWeight = 16f;
        _colOzetOrtanca.Name = TextTable.Text099();
        _colOzetOrtanca.HeaderText = TextTable.Text100();
        _colOzetOrtanca.FillWeight = 16f;
        _colOzetUst.Name = TextTable.Text101();
        _colOzetUst.HeaderText = TextTable.Text102();
        _colOzetUst.FillWeight = 16f;
        _colOzetBirim.Name = TextTable.Text103();
        _colOzetBirim.HeaderText = TextTable.Text085();
        _colOzetBirim.FillWeight = 14f;

        // _pnlSonucUst
        _pnlSonucUst.Dock = DockStyle.Top;
        _pnlSonucUst.Height = 30;
        _pnlSonucUst.Name = TextTable.Text104();
        _pnlSonucUst.Controls.Add(_chkYalnizHesaplanan);
        _chkYalnizHesaplanan.AutoSize = true;
        _chkYalnizHesaplanan.Location = new Point(8, 5);
        _chkYalnizHesaplanan.Name = TextTable.Text105();
        _chkYalnizHesaplanan.Text = TextTable.Text106();
        _chkYalnizHesaplanan.CheckedChanged += ChkYalnizHesaplanan_CheckedChanged;

        // _dgvSonuc
        _dgvSonuc.Dock = DockStyle.Fill;
        _dgvSonuc.Name = TextTable.Text107();
        _dgvSonuc.AllowUserToAddRows = false;
        _dgvSonuc.AllowUserToDeleteRows = false;
        _dgvSonuc.RowHeadersVisible = false;
        _dgvSonuc.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
        _dgvSonuc.Columns.AddRange(new DataGridViewColumn[] { _colSonucSecim, _colSonucParametre, _colSonucFormul, _colSonucDeger, _colSonucBirim, _colSonucKaynak, _colSonucRozet, _colSonucNot });
        _dgvSonuc.CurrentCellDirtyStateChanged += DgvSonuc_CurrentCellDirtyStateChanged;
        _dgvSonuc.CellValueChanged += DgvSonuc_CellValueChanged;
        _colSonucSecim.Name = TextTable.Text108();
        _colSonucSecim.HeaderText = TextTable.Text109();
        _colSonucSecim.FillWeight = 7f;
        _colSonucParametre.Name = TextTable.Text110();
        _colSonucParametre.HeaderText = TextTable.Text111();
        _colSonucParametre.ReadOnly = true;
        _colSonucParametre.FillWeight = 16f;
        _colSonucFormul.Name = TextTable.Text112();
        _colSonucFormul.HeaderText = TextTable.Text113();
        _colSonucFormul.ReadOnly = true;
        _colSonucFormul.FillWeight = 38f;
        _colSonucDeger.Name = TextTable.Text114();
        _colSonucDeger.HeaderText = TextTable.Text083();
        _colSonucDeger.ReadOnly = true;
        _colSonucDeger.FillWeight = 14f;
        _colSonucBirim.Name = TextTable.Text115();
        _colSonucBirim.HeaderText = TextTable.Text085();
        _colSonucBirim.ReadOnly = true;
        _colSonucBirim.FillWeight = 9f;
        _colSonucKaynak.Name = TextTable.Text116();
        _colSonucKaynak.HeaderText = TextTable.Text117();
        _colSonucKaynak.ReadOnly = true;
        _colSonucKaynak.FillWeight = 22f;
        _colSonucRozet.Name = TextTable.Text118();
        _colSonucRozet.HeaderText = TextTable.Text119();
        _colSonucRozet.ReadOnly = true;
        _colSonucRozet.FillWeight = 14f;
        _colSonucNot.Name = TextTable.Text120();
        _colSonucNot.HeaderText = TextTable.Text121();
        _colSonucNot.ReadOnly = true;
        _colSonucNot.FillWeight = 40f;

        // _tabTuretilen
        _tabTuretilen.Name = TextTable.Text122();
        _tabTuretilen.Text = TextTable.Text123();
        _tabTuretilen.Controls.Add(_dgvTuretilen);
        _dgvTuretilen.Dock = DockStyle.Fill;
        _dgvTuretilen.Name = TextTable.Text124();
        _dgvTuretilen.AllowUserToAddRows = false;
        _dgvTuretilen.AllowUserToDeleteRows = false;
        _dgvTuretilen.ReadOnly = true;
        _dgvTuretilen.RowHeadersVisible = false;
        _dgvTuretilen.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
        _dgvTuretilen.Columns.AddRange(new DataGridViewColumn[] { _colTuretilenEtiket, _colTuretilenDeger, _colTuretilenAciklama });
        _colTuretilenEtiket.Name = TextTable.Text125();
        _colTuretilenEtiket.HeaderText = TextTable.Text081();
        _colTuretilenEtiket.FillWeight = 40f;
        _colTuretilenDeger.Name = TextTable.Text126();
        _colTuretilenDeger.HeaderText = TextTable.Text083();
        _colTuretilenDeger.FillWeight = 20f;
        _colTuretilenAciklama.Name = TextTable.Text127();
        _colTuretilenAciklama.HeaderText = TextTable.Text128();
        _colTuretilenAciklama.FillWeight = 60f;

        // _tabTipik
        _tabTipik.Name = TextTable.Text129();
        _tabTipik.Text = TextTable.Text130();
        _tabTipik.Controls.Add(_dgvTipik);
        _tabTipik.Controls.Add(_pnlTipikUst);
        _pnlTipikUst.Dock = DockStyle.Top;
        _pnlTipikUst.Height = 30;
        _pnlTipikUst.Name = TextTable.Text131();
        _pnlTipikUst.Controls.Add(_chkTipikTumu);
        _chkTipikTumu.AutoSize = true;
        _chkTipikTumu.Location = new Point(8, 5);
        _chkTipikTumu.Name = TextTable.Text132();
        _chkTipikTumu.Text = TextTable.Text133();
        _chkTipikTumu.CheckedChanged += ChkTipikTumu_CheckedChanged;
        _dgvTipik.Dock = DockStyle.Fill;
        _dgvTipik.Name = TextTable.Text134();
        _dgvTipik.AllowUserToAddRows = false;
        _dgvTipik.AllowUserToDeleteRows = false;
        _dgvTipik.ReadOnly = true;
        _dgvTipik.RowHeadersVisible = false;
        _dgvTipik.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
        _dgvTipik.Columns.AddRange(new DataGridViewColumn[] { _colTipikAlt, _colTipikParametre, _colTipikAralik, _colTipikBirim, _colTipikKaynak, _colTipikNot });
        _colTipikAlt.Name = TextTable.Text135();
        _colTipikAlt.HeaderText = TextTable.Text136();
        _colTipikAlt.FillWeight = 40f;
        _colTipikParametre.Name = TextTable.Text137();
        _colTipikParametre.HeaderText = TextTable.Text111();
        _colTipikParametre.FillWeight = 14f;
        _colTipikAralik.Name = TextTable.Text138();
        _colTipikAralik.HeaderText = TextTable.Text139();
        _colTipikAralik.FillWeight = 16f;
        _colTipikBirim.Name = TextTable.Text140();
        _colTipikBirim.HeaderText = TextTable.Text085();
        _colTipikBirim.FillWeight = 12f;
        _colTipikKaynak.Name = TextTable.Text141();
        _colTipikKaynak.HeaderText = TextTable.Text117();
        _colTipikKaynak.FillWeight = 24f;
        _colTipikNot.Name = TextTable.Text142();
        _colTipikNot.HeaderText = TextTable.Text087();
        _colTipikNot.FillWeight = 30f;

        // _tabNotlar
        _tabNotlar.Name = TextTable.Text143();
        _tabNotlar.Text = TextTable.Text144();
        _tabNotlar.Controls.Add(_dgvNotlar);
        _dgvNotlar.Dock = DockStyle.Fill;
        _dgvNotlar.Name = TextTable.Text145();
        _dgvNotlar.AllowUserToAddRows = false;
        _dgvNotlar.AllowUserToDeleteRows = false;
        _dgvNotlar.ReadOnly = true;
        _dgvNotlar.RowHeadersVisible = false;
        _dgvNotlar.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
        _dgvNotlar.Columns.AddRange(new DataGridViewColumn[] { _colNotTur, _colNotMetin });
        _colNotTur.Name = TextTable.Text146();
        _colNotTur.HeaderText = TextTable.Text147();
        _colNotTur.FillWeight = 12f;
        _colNotMetin.Name = TextTable.Text148();
        _colNotMetin.HeaderText = TextTable.Text008();
        _colNotMetin.FillWeight = 120f;

        // KorelasyonForm
        AutoScaleDimensions = new SizeF(9f, 20f);
        AutoScaleMode = AutoScaleMode.Font;
        ClientSize = new Size(1380, 820);
        MinimumSize = new Size(1100, 640);
        Name = TextTable.Text149();
        StartPosition = FormStartPosition.CenterParent;
        Text = TextTable.Text019();
        Controls.Add(_splitAna);
        Controls.Add(_lblDurum);
        Controls.Add(_pnlUst);

        _pnlUst.ResumeLayout(false);
        _pnlUst.PerformLayout();
        _splitAna.Panel1.ResumeLayout(false);
        _splitAna.Panel2.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)_splitAna).EndInit();
        _splitAna.ResumeLayout(false);
        _grpGirdi.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)_dgvGiris).EndInit();
        _tabSonuc.ResumeLayout(false);
        _tabFormuller.ResumeLayout(false);
        _splitFormuller.Panel1.ResumeLayout(false);
        _splitFormuller.Panel2.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)_splitFormuller).EndInit();
        _splitFormuller.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)_dgvOzet).EndInit();
        _pnlSonucUst.ResumeLayout(false);
        _pnlSonucUst.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)_dgvSonuc).EndInit();
        _tabTuretilen.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)_dgvTuretilen).EndInit();
        _tabTipik.ResumeLayout(false);
        _pnlTipikUst.ResumeLayout(false);
        _pnlTipikUst.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)_dgvTipik).EndInit();
        _tabNotlar.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)_dgvNotlar).EndInit();
        ResumeLayout(false);
    }

    /// <summary>
    /// The ComboBox displays ToString, so the label shows while Value carries the enum.
    /// </summary>
    private sealed class ComboItem
    {
        /// <summary>
        /// Pairs a display label with an enum value for the combos.
        /// </summary>
        public ComboItem(string displayText, object value)
        {
            DisplayText = displayText;
            Value = value;
        }

        public string DisplayText { get; }

        /// <summary>
        /// Stored as object, so SeciliDeger pattern-matches it back to the expected enum and uses
        /// its fallback on a type mismatch.
        /// </summary>
        public object Value { get; }

        /// <summary>
        /// The ComboBox shows this text, because no DisplayMember is set.
        /// </summary>
        public override string ToString() => DisplayText;
    }
}
