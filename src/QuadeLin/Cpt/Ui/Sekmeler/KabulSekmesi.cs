/*
 * Shows one calculation package's acceptance result as a summary, a verdict, warnings, a depth
 * table and a profile chart, and edits the project's acceptance settings and before/after sounding
 * matches. Bagla supplies a project getter and a change callback, and the edit handlers do nothing
 * until it has been called. Tazele copies the project into the inputs with _veriYukleniyor raised,
 * so values set by code are not written back. User edits go into the project's Kabul settings or
 * Eslesmeler list and then through BildirAyarDegisti to the callback. Goster is driven separately
 * by a package, and the compare button fills a second table from CptKabul.OnceSonra.
 */
using QuadeLin.Cpt.Proje;
using QuadeLin.Cpt.Rapor;
using Utilities;

namespace QuadeLin.Cpt.Ui.Sekmeler;

/// <summary>
/// "Kabul" sekmesi — esleme tablosu + ayar editoru + donem ozeti + satir-satir
/// tablo.
/// </summary>
public sealed partial class KabulSekmesi : UserControl
{
    /// <summary>
    /// Null until Bagla. Each handler calls it again rather than caching the model, so a project
    /// replaced behind the getter is picked up.
    /// </summary>
    private Func<CptProjeModeli>? _proje;
    /// <summary>
    /// Called after a user edit through BildirAyarDegisti, and stays null until Bagla.
    /// </summary>
    private Action? _degisti;
    /// <summary>
    /// While true, the settings and matching handlers neither write into the project nor raise the
    /// change callback.
    /// </summary>
    private bool _veriYukleniyor;
    /// <summary>
    /// Built after InitializeComponent because it takes the split container that
    /// InitializeComponent creates.
    /// </summary>
    private readonly SplitterLayoutManager _bolmeDuzeni;

    public KabulSekmesi()
    {
        // Must run first, since every control field used below is created here.
        InitializeComponent();
        _bolmeDuzeni = new SplitterLayoutManager(_anaBolme, 0.55, 160, 160);
        // Applying the ratio waits for the Load event instead of running right after the split
        // container is built.
        this.Load += (_, __) => _bolmeDuzeni.ApplyRatio();
    }

    /// <summary>
    /// Takes a getter rather than a model so every handler reads the project current at event time.
    /// Until this is called, those handlers return without doing anything.
    /// </summary>
    public void Bagla(Func<CptProjeModeli> proje, Action degisti)
    {
        _proje = proje;
        _degisti = degisti;
    }

    /// <summary>
    /// Returns the name only when a sounding with exactly that name exists. A null or dangling name
    /// becomes an empty string.
    /// </summary>
    private static string MevcutSondajAdi(string? ad, CptProjeModeli proje)
    {
        // String == is an exact ordinal match, so "S-1 " or "s-1" against a sounding named "S-1"
        // gives an empty string.
        if (ad == null || !proje.Sondajlar.Any(k => k.Ad == ad))
        {
            return string.Empty;
        }

        return ad;
    }

    /// <summary>
    /// Everything is cleared first, so a missing package leaves no rows, chart or verdict from the
    /// previous run.
    /// </summary>
    public void Goster(CptHesapPaketi? paket)
    {
        // Goster also runs when a package is missing, so these four resets come before the null
        // check.
        _satirTablosu.Rows.Clear();
        _profil.Temizle();
        _bayrak.Text = string.Empty;
        _ozet2.Text = string.Empty;
        var kabul = paket?.Kabul;
        // Null either because nothing has been calculated or because the package has no acceptance
        // result. Package warnings are shown only in the second case.
        if (kabul == null)
        {
            _ozet1.Text =
                QuadeLin.Ortak.OrtakDil.C(paket == null ? "Hesap yok — Hesapla." : "Kabul icin hesap yok (CPT-MODULUN-SOZLESMESI K2-K7).");
            if (paket != null)
            {
                // Only the first six package warnings are shown, one per line.
                _ozet2.Text = ValueConverter.JoinLines(paket.Uyarilar.Take(6));
            }

            // The placeholder is set before Yenile so the cleared chart redraws with it.
            _profil.BosMetin = "Hesap yok — Hesapla.";
            _profil.Yenile();
            return;
        }

        // Without a bound project the summary is formatted with default settings.
        var ayar = _proje?.Invoke().Kabul ?? new QuadeLin.Cpt.Kabul.KabulAyari();
        // Each element is one summary line. For example, 40 checked depths with 36 passing gives "
        // — 40 derinlik, 36 saglayan, 4 saglamayan".
        var ozetSatirlari = new[]
        {
            QuadeLin.Ortak.OrtakDil.K("Kabul {0:F0}% — DR hedef {1:F0}% — Rc A={2:F2} B={3:F1}", ayar.RcYuzde, kabul.DrHedefYuzde, ayar.RcA, ayar.RcB),
            QuadeLin.Ortak.OrtakDil.K(" — {0} derinlik, {1} saglayan, {2} saglamayan", kabul.KontrolEdilen, kabul.Saglayan, kabul.Saglamayan),
            QuadeLin.Ortak.OrtakDil.K(" — sinir {0:F2} m, {1} parca", kabul.SaglamayanKalinlik, kabul.SaglamayanAraliklar.Count),
            kabul.EnKucukPayMPa == null ? string.Empty : QuadeLin.Ortak.OrtakDil.K(" — en kucuk pay {0:F2} MPa @ {1:F2} m", kabul.EnKucukPayMPa.Value, kabul.EnKucukPayDerinligi.GetValueOrDefault()),
            kabul.SaglamayanAraliklar.Count == 0 ? string.Empty : QuadeLin.Ortak.OrtakDil.C(" — saglamayan: ") + string.Join("; ", kabul.SaglamayanAraliklar.Take(6).Select(
                x => ValueConverter.FormatDouble(x.Item1, "F2") + " – " + ValueConverter.FormatDouble(x.Item2, "F2") + " m")),
        };
        // Empty segments are dropped so an absent smallest margin or an empty failing list adds no
        // blank lines.
        _ozet1.Text = ValueConverter.JoinLines(ozetSatirlari.Where(k => k.Length > 0));
        // The text is translated, but the colour below tests the raw verdict string.
        _bayrak.Text = QuadeLin.Ortak.OrtakDil.K("Hukum: {0}", QuadeLin.Ortak.OrtakDil.C(kabul.Hukum));
        // Any verdict other than USTUNDE or ALTINDA is drawn in the muted colour. Rows follow the
        // same rule below, with USTUNDE rows keeping the default colour.
        _bayrak.ForeColor = kabul.Hukum == "USTUNDE" ? Tema.Basari :
            kabul.Hukum == "ALTINDA" ? Tema.Warning :
            Tema.SolukMetin;

        // Copied so that appending package warnings leaves kabul.Uyarilar unchanged.
        var bayraklar = new List<string>(kabul.Uyarilar);
        if (paket != null)
        {
            // Acceptance warnings come first. Package warnings are appended only if not already
            // listed, so a message raised by both appears once before the cut to six lines.
            bayraklar.AddRange(paket.Uyarilar.Where(u => !bayraklar.Contains(u)));
        }

        _ozet2.Text = ValueConverter.JoinLines(bayraklar.Take(6));
        // Rows follow the order of kabul.Satirlar. A missing value goes through FormatNumberOrDash
        // rather than showing an empty cell.
        foreach (var k in kabul.Satirlar)
        {
            // Rows.Add returns the new row's index, which the colouring below uses.
            var idx = _satirTablosu.Rows.Add(
                ValueConverter.FormatDouble(k.Z, "F2"),
                ValueConverter.FormatNumberOrDash(k.QcMPa, "F2"),
                ValueConverter.FormatNumberOrDash(k.BaldiQcMPa, "F2"),
                ValueConverter.FormatNumberOrDash(k.HedefQcMPa, "F2"),
                ValueConverter.FormatNumberOrDash(k.DrYuzde, "F1"),
                ValueConverter.FormatNumberOrDash(k.RcYuzde, "F1"),
                ValueConverter.FormatNumberOrDash(k.PayMPa, "F2"),
                QuadeLin.Ortak.OrtakDil.C(k.Durum));
            // Tests the untranslated status, the same way as the verdict colour.
            if (k.Durum == "ALTINDA")
            {
                _satirTablosu.Rows[idx].DefaultCellStyle.ForeColor = Tema.Warning;
            }
            else if (k.Durum != "USTUNDE")
            {
                _satirTablosu.Rows[idx].DefaultCellStyle.ForeColor = Tema.SolukMetin;
            }
        }

        // paket cannot be null here: kabul comes from paket?.Kabul and the method has already
        // returned when kabul is null.
        _profil.SahneYukle(CptSekilUretici.KabulSahnesi(kabul, ayar, paket!.SondajAdi));
    }

    /// <summary>
    /// Fills the settings inputs and the before/after matching grid from the current project.
    /// Filling is not reported as an edit.
    /// </summary>
    public void Tazele()
    {
        if (_proje == null)
        {
            return;
        }
        var m = _proje();
        var ay = m.Kabul;
        // Setting a box's Value raises ValueChanged, and that handler copies every box into the
        // project. Without this flag, the first assignment would write a mix of new and stale box
        // values back. The finally block lowers the flag even if filling throws.
        _veriYukleniyor = true;
        try
        {
            var girdiler = new (NumericUpDown Kutu, double Deger)[]
            {
                (_ayar1, ay.RcYuzde), (_ayar2, ay.RcA), (_ayar3, ay.RcB), (_ayar4, ay.C0), (_ayar5, ay.C1),
                (_ayar6, ay.C2), (_ayar7, ay.GammaKNm3), (_ayar8, ay.GammaSatKNm3), (_ayar9, ay.GammaSuKNm3),
                (_ayar10, ay.YassDerinligi), (_ayar11, ay.IyilestirmeDerinligi), (_ayar12, ay.SigDerinlikSiniri),
            };
            foreach (var (kutu, deger) in girdiler)
            {
                // A NumericUpDown rejects values outside its Minimum..Maximum, so each value
                // passes through ClampToNumeric. A later edit to any box copies every box back, so
                // a shown value that differs from the stored one then replaces it.
                kutu.Value = ValueConverter.ClampToNumeric(kutu, deger);
            }
            // The flag is still up, so the CheckedChanged handler returns early. That is why the
            // enable state is set by hand on the next line.
            _temelGerekli.Checked = ay.TemelGerekliQcMPa.HasValue;
            _ayar13.Enabled = _ayar14.Enabled = _ayar15.Enabled = _temelGerekli.Checked;
            // When a field is null its box keeps whatever value it last had.
            if (ay.TemelGerekliQcMPa is double qc) _ayar13.Value = ValueConverter.ClampToNumeric(_ayar13, qc);
            if (ay.TemelTabanDerinligi is double df) _ayar14.Value = ValueConverter.ClampToNumeric(_ayar14, df);
            if (ay.TemelEtkiDerinligi is double etki) _ayar15.Value = ValueConverter.ClampToNumeric(_ayar15, etki);

            // The combo columns offer the project's soundings plus an empty choice; grid rows
            // follow Eslesmeler one to one, which the edit handlers rely on.
            var adlar = new List<string> { string.Empty };
            adlar.AddRange(m.Sondajlar.Select(s => s.Ad));
            // Items are replaced before rows are added, so every combo value written below is
            // already in the item list.
            _kolonMetOnce.Items.Clear();
            _kolonMetSonra.Items.Clear();
            _kolonMetOnce.Items.AddRange(adlar.Cast<object>().ToArray());
            _kolonMetSonra.Items.AddRange(adlar.Cast<object>().ToArray());
            // Rows are rebuilt from scratch, so grid row i always matches Eslesmeler[i].
            _esMetAlin.Rows.Clear();
            foreach (var es in m.Eslesmeler)
            {
                // Names no longer found among the soundings are shown as the empty choice, which
                // is in the item list.
                _esMetAlin.Rows.Add(es.NoktaAdi, MevcutSondajAdi(es.OnceSondajAdi, m), MevcutSondajAdi(es.SonraSondajAdi, m));
            }
        }
        finally
        {
            _veriYukleniyor = false;
        }
    }

    /// <summary>
    /// The one route to the change callback for every edit handler. It does nothing while loading
    /// or before Bagla.
    /// </summary>
    private void BildirAyarDegisti()
    {
        if (!_veriYukleniyor)
        {
            _degisti?.Invoke();
        }
    }

    #region Ayar olaylari

    /// <summary>
    /// All fifteen numeric inputs share this handler, and every value is copied back on each
    /// change. The foundation fields are copied only while the box is checked, so their disabled
    /// inputs cannot overwrite the nulls set when it is cleared.
    /// </summary>
    private void _ayar1_ValueChanged(object? sender, EventArgs e)
    {
        if (_veriYukleniyor || _proje == null)
        {
            return;
        }
        // Every box is read, not just the sender, so one handler serves the whole form.
        var ay = _proje().Kabul;
        ay.RcYuzde = (double)_ayar1.Value;
        ay.RcA = (double)_ayar2.Value;
        ay.RcB = (double)_ayar3.Value;
        ay.C0 = (double)_ayar4.Value;
        ay.C1 = (double)_ayar5.Value;
        ay.C2 = (double)_ayar6.Value;
        ay.GammaKNm3 = (double)_ayar7.Value;
        ay.GammaSatKNm3 = (double)_ayar8.Value;
        ay.GammaSuKNm3 = (double)_ayar9.Value;
        ay.YassDerinligi = (double)_ayar10.Value;
        ay.IyilestirmeDerinligi = (double)_ayar11.Value;
        ay.SigDerinlikSiniri = (double)_ayar12.Value;
        // When unchecked, the three foundation fields keep the nulls written by the checkbox
        // handler.
        if (_temelGerekli.Checked)
        {
            ay.TemelGerekliQcMPa = (double)_ayar13.Value;
            ay.TemelTabanDerinligi = (double)_ayar14.Value;
            ay.TemelEtkiDerinligi = (double)_ayar15.Value;
        }

        BildirAyarDegisti();
    }

    private void _temelGerekli_CheckedChanged(object? sender, EventArgs e)
    {
        if (_veriYukleniyor || _proje == null)
        {
            return;
        }
        var ay = _proje().Kabul;
        // Unchecking stores null for all three foundation fields rather than their last values.
        _ayar13.Enabled = _ayar14.Enabled = _ayar15.Enabled = _temelGerekli.Checked;
        // Checking stores the boxes' current values at once, without waiting for a box to change.
        if (_temelGerekli.Checked)
        {
            ay.TemelGerekliQcMPa = (double)_ayar13.Value;
            ay.TemelTabanDerinligi = (double)_ayar14.Value;
            ay.TemelEtkiDerinligi = (double)_ayar15.Value;
        }
        else
        {
            ay.TemelGerekliQcMPa = null;
            ay.TemelTabanDerinligi = null;
            ay.TemelEtkiDerinligi = null;
        }

        BildirAyarDegisti();
    }

    #endregion

    #region Eslesme olaylari

    /// <summary>
    /// Runs after any cell in a row is committed and rewrites all three fields of that matching.
    /// </summary>
    private void _esMetAlin_CellEndEdit(object? sender, DataGridViewCellEventArgs e)
    {
        if (_veriYukleniyor || _proje == null)
        {
            return;
        }
        // The project is read again here, so rows are checked against the current list, which may
        // be shorter than the grid.
        var m = _proje();
        // Grid row index is used directly as the list index, so grid rows must stay in the same
        // order as Eslesmeler.
        if (e.RowIndex < 0 || e.RowIndex >= m.Eslesmeler.Count)
        {
            return;
        }
        var es = m.Eslesmeler[e.RowIndex];
        var hucre = _esMetAlin.Rows[e.RowIndex];
        // A null cell becomes an empty name, and surrounding spaces are trimmed.
        es.NoktaAdi = Convert.ToString(hucre.Cells[0].Value)?.Trim() ?? string.Empty;
        // Convert.ToString turns a null cell into null, and that is then stored as null as well.
        var once = Convert.ToString(hucre.Cells[1].Value);
        // An empty combo selection is stored as null, not as an empty name.
        es.OnceSondajAdi = string.IsNullOrEmpty(once) ? null : once;
        var sonra = Convert.ToString(hucre.Cells[2].Value);
        es.SonraSondajAdi = string.IsNullOrEmpty(sonra) ? null : sonra;
        BildirAyarDegisti();
    }

    private void _esMetAlin_DataError(object? sender, DataGridViewDataErrorEventArgs e)
    {
        // Suppresses the grid's exception, for example when a combo cell holds a value absent from
        // its item list.
        e.ThrowException = false;
    }

    /// <summary>
    /// Adds a blank matching with no soundings selected.
    /// </summary>
    private void _esleGKle_Click(object? sender, EventArgs e)
    {
        if (_proje == null)
        {
            return;
        }
        var m = _proje();
        // Default name numbers from the count. With two existing rows it gives "Metraj 3", so
        // after a deletion a name can repeat.
        m.Eslesmeler.Add(new CptEslesme { NoktaAdi = QuadeLin.Ortak.OrtakDil.K("Metraj {0}", m.Eslesmeler.Count + 1) });
        // The list is changed first, then reported, then Tazele rebuilds the grid so the new row
        // appears at the matching index.
        BildirAyarDegisti();
        Tazele();
    }

    /// <summary>
    /// Deletes the matching under the grid's current row.
    /// </summary>
    private void _esleSil_Click(object? sender, EventArgs e)
    {
        if (_proje == null)
        {
            return;
        }
        var m = _proje();
        // -1 when the grid has no current row.
        var idx = _esMetAlin.CurrentRow?.Index ?? -1;
        if (idx < 0 || idx >= m.Eslesmeler.Count)
        {
            return;
        }
        // Removing shifts every later matching down by one, so the grid is rebuilt right away to
        // keep row i on Eslesmeler[i].
        m.Eslesmeler.RemoveAt(idx);
        BildirAyarDegisti();
        Tazele();
    }

    private void _onceSonra_Click(object? sender, EventArgs e)
    {
        if (_proje == null)
        {
            return;
        }
        var m = _proje();
        // Cleared before validation so a refused or failed comparison leaves the table empty.
        _satirTablosu2.Rows.Clear();
        // The comparison uses the row holding the current cell, so any cell in a row selects it.
        var idx = _esMetAlin.CurrentRow?.Index ?? -1;
        if (idx < 0 || idx >= m.Eslesmeler.Count)
        {
            MessageDialog.A(this, "Once/Sonra icin bir eslesme satiri sec.", "CPT Kabul", MessageBoxButtons.OK, MessageBoxIcon.Information);
            return;
        }
        var es = m.Eslesmeler[idx];
        // With duplicate sounding names, the first one in the list is used.
        var on = m.Sondajlar.FirstOrDefault(k => k.Ad == es.OnceSondajAdi);
        var sonra = m.Sondajlar.FirstOrDefault(k => k.Ad == es.SonraSondajAdi);
        // Also taken when either combo was left empty, since the stored name is then null.
        if (on == null || sonra == null)
        {
            MessageDialog.A(this, QuadeLin.Ortak.OrtakDil.K("'{0}' metraji Once/Sonra sondajlarindan en az birine baglanmamis g — eslesme paneli duzenle.", es.NoktaAdi), "CPT Kabul", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return;
        }

        // Each entry is a depth with optional before, after and net values, as returned by
        // OnceSonra.
        List<(double Z, double? Once, double? Sonra, double? Net)> sahalar;
        try
        {
            // Comparison errors are reported as a warning instead of escaping the click handler.
            sahalar = QuadeLin.Cpt.Kabul.CptKabul.OnceSonra(on, sonra, m.Ornekleme.Aralik);
        }
        catch (Exception exc)
        {
            MessageDialog.A(this, QuadeLin.Ortak.OrtakDil.K("Once/Sonra karsilastirmasi yapilamadi: {0}", exc.Message), "CPT Kabul", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return;
        }

        // The table is filled in the order OnceSonra returns its entries.
        foreach (var (z, once, sonraQc, net) in sahalar)
        {
            // Lifted arithmetic: null when either reading is missing. For example, 6.50 after and
            // 4.00 before give 2.50.
            double? fark = sonraQc - once;
            // Rows.Add returns the index used to colour a falling row.
            var satir = _satirTablosu2.Rows.Add(
                ValueConverter.FormatDouble(z, "F2"),
                ValueConverter.FormatNumberOrDash(once, "F2"),
                ValueConverter.FormatNumberOrDash(sonraQc, "F2"),
                ValueConverter.FormatNumberOrDash(net, "F2"),
                ValueConverter.FormatNumberOrDash(fark, "F2"));
            // False for null, so only a real drop in qc is highlighted.
            if (fark is < 0d)
            {
                _satirTablosu2.Rows[satir].DefaultCellStyle.ForeColor = Tema.Warning;
            }
        }
    }

    #endregion

    #region UI kurulum

    /// <summary>
    /// Container that Dispose releases along with the control.
    /// </summary>
    private System.ComponentModel.IContainer? components;
    private Panel _ayarPaneli;
    private Label _ayarBasligi;
    private Label _ayarAlt;
    /// <summary>
    /// The first twelve boxes map, in order, to the Kabul fields listed in Tazele's girdiler array.
    /// </summary>
    private NumericUpDown _ayar1;
    private Label _ayarEtiket2;
    private NumericUpDown _ayar2;
    private Label _ayarEtiket3;
    private NumericUpDown _ayar3;
    private Label _ayarEtiket4;
    private NumericUpDown _ayar4;
    private Label _ayarEtiket5;
    private NumericUpDown _ayar5;
    private Label _ayarEtiket6;
    private NumericUpDown _ayar6;
    private Label _ayarEtiket7;
    private NumericUpDown _ayar7;
    private Label _ayarEtiket8;
    private NumericUpDown _ayar8;
    private Label _ayarEtiket9;
    private NumericUpDown _ayar9;
    private Label _ayarEtiket10;
    private NumericUpDown _ayar10;
    private Label _ayarEtiket11;
    private NumericUpDown _ayar11;
    private Label _ayarEtiket12;
    private NumericUpDown _ayar12;
    /// <summary>
    /// Decides whether the three foundation fields hold values or null.
    /// </summary>
    private CheckBox _temelGerekli;
    private Label _ayarEtiket13;
    private NumericUpDown _ayar13;
    private Label _ayarEtiket14;
    private NumericUpDown _ayar14;
    private Label _ayarEtiket15;
    private NumericUpDown _ayar15;
    private Label _ozetBasligi;
    private Label _ozet1;
    private Label _bayrak;
    private Label _ozet2;
    private TabControl _altSekme;
    private TabPage _sekmeSatirlar;
    private DataGridView _satirTablosu;
    private DataGridViewTextBoxColumn _kolonZ;
    private DataGridViewTextBoxColumn _kolonQc;
    private DataGridViewTextBoxColumn _kolonCBaldi;
    private DataGridViewTextBoxColumn _kolonHedef;
    private DataGridViewTextBoxColumn _kolonDr;
    private DataGridViewTextBoxColumn _kolonRc;
    private DataGridViewTextBoxColumn _kolonPay;
    private DataGridViewTextBoxColumn _kolonDurum;
    private SplitContainer _anaBolme;
    /// <summary>
    /// Chart fed by Goster, which either loads a scene or shows the placeholder text.
    /// </summary>
    private CptProfilTuvali _profil;
    private TabPage _sekmeEslesme;
    private Panel _esBolge;
    private Label _esBaslik;
    private FlowLayoutPanel _esAraclar;
    private Button _esleGKle;
    private Button _esleSil;
    private Button _onceSonra;
    /// <summary>
    /// Editable matching grid whose rows must stay index-aligned with Eslesmeler.
    /// </summary>
    private DataGridView _esMetAlin;
    private DataGridViewTextBoxColumn _kolonMet;
    private DataGridViewComboBoxColumn _kolonMetOnce;
    private DataGridViewComboBoxColumn _kolonMetSonra;
    /// <summary>
    /// Filled only by the compare button; Goster does not clear it.
    /// </summary>
    private DataGridView _satirTablosu2;
    private DataGridViewTextBoxColumn _kolonOnceZ;
    private DataGridViewTextBoxColumn _kolonOnce;
    private DataGridViewTextBoxColumn _kolonSonra;
    private DataGridViewTextBoxColumn _kolonNet;
    private DataGridViewTextBoxColumn _kolonKuvvet;

    /// <summary>
    /// Disposes the designer container when disposing, then lets the base class release the child
    /// controls.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Builds the settings panel on the left and two inner tabs: the acceptance rows beside the
    /// chart, and the matching grid above the comparison table. Each box's ValueChanged is wired
    /// only after its initial Value is set, so building the form fires no handler. The three
    /// foundation boxes start disabled to match the unchecked checkbox.
    /// </summary>
    private void InitializeComponent()
    {
        components = new System.ComponentModel.Container();
        _ayarPaneli = new Panel();
        _ayarBasligi = new Label();
        _ayarAlt = new Label();
        _ayar1 = new NumericUpDown();
        _ayar2 = new NumericUpDown();
        _ayarEtiket2 = new Label();
        _ayar3 = new NumericUpDown();
        _ayarEtiket3 = new Label();
        _ayar4 = new NumericUpDown();
        _ayarEtiket4 = new Label();
        _ayar5 = new NumericUpDown();
        _ayarEtiket5 = new Label();
        _ayar6 = new NumericUpDown();
        _ayarEtiket6 = new Label();
        _ayar7 = new NumericUpDown();
        _ayarEtiket7 = new Label();
        _ayar8 = new NumericUpDown();
        _ayarEtiket8 = new Label();
        _ayar9 = new NumericUpDown();
        _ayarEtiket9 = new Label();
        _ayar10 = new NumericUpDown();
        _ayarEtiket10 = new Label();
        _ayar11 = new NumericUpDown();
        _ayarEtiket11 = new Label();
        _ayar12 = new NumericUpDown();
        _ayarEtiket12 = new Label();
        _temelGerekli = new CheckBox();
        _ayarEtiket13 = new Label();
        _ayar13 = new NumericUpDown();
        _ayarEtiket14 = new Label();
        _ayar14 = new NumericUpDown();
        _ayarEtiket15 = new Label();
        _ayar15 = new NumericUpDown();
        _ozetBasligi = new Label();
        _ozet1 = new Label();
        _bayrak = new Label();
        _ozet2 = new Label();
        _altSekme = new TabControl();
        _sekmeSatirlar = new TabPage();
        _satirTablosu = new DataGridView();
        _kolonZ = new DataGridViewTextBoxColumn();
        _kolonQc = new DataGridViewTextBoxColumn();
        _kolonCBaldi = new DataGridViewTextBoxColumn();
        _kolonHedef = new DataGridViewTextBoxColumn();
        _kolonDr = new DataGridViewTextBoxColumn();
        _kolonRc = new DataGridViewTextBoxColumn();
        _kolonPay = new DataGridViewTextBoxColumn();
        _kolonDurum = new DataGridViewTextBoxColumn();
        _anaBolme = new SplitContainer();
        _profil = new CptProfilTuvali();
        _sekmeEslesme = new TabPage();
        _esBolge = new Panel();
        _esBaslik = new Label();
        _esAraclar = new FlowLayoutPanel();
        _esleGKle = new Button();
        _esleSil = new Button();
        _onceSonra = new Button();
        _esMetAlin = new DataGridView();
        _kolonMet = new DataGridViewTextBoxColumn();
        _kolonMetOnce = new DataGridViewComboBoxColumn();
        _kolonMetSonra = new DataGridViewComboBoxColumn();
        _satirTablosu2 = new DataGridView();
        _kolonOnceZ = new DataGridViewTextBoxColumn();
        _kolonOnce = new DataGridViewTextBoxColumn();
        _kolonSonra = new DataGridViewTextBoxColumn();
        _kolonNet = new DataGridViewTextBoxColumn();
        _kolonKuvvet = new DataGridViewTextBoxColumn();
        _ayarPaneli.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)_ayar1).BeginInit();
        ((System.ComponentModel.ISupportInitialize)_ayar2).BeginInit();
        ((System.ComponentModel.ISupportInitialize)_ayar3).BeginInit();
        ((System.ComponentModel.ISupportInitialize)_ayar4).BeginInit();
        ((System.ComponentModel.ISupportInitialize)_ayar5).BeginInit();
        ((System.ComponentModel.ISupportInitialize)_ayar6).BeginInit();
        ((System.ComponentModel.ISupportInitialize)_ayar7).BeginInit();
        ((System.ComponentModel.ISupportInitialize)_ayar8).BeginInit();
        ((System.ComponentModel.ISupportInitialize)_ayar9).BeginInit();
        ((System.ComponentModel.ISupportInitialize)_ayar10).BeginInit();
        ((System.ComponentModel.ISupportInitialize)_ayar11).BeginInit();
        ((System.ComponentModel.ISupportInitialize)_ayar12).BeginInit();
        ((System.ComponentModel.ISupportInitialize)_ayar13).BeginInit();
        ((System.ComponentModel.ISupportInitialize)_ayar14).BeginInit();
        ((System.ComponentModel.ISupportInitialize)_ayar15).BeginInit();
        _altSekme.SuspendLayout();
        _sekmeSatirlar.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)_satirTablosu).BeginInit();
        ((System.ComponentModel.ISupportInitialize)_anaBolme).BeginInit();
        _anaBolme.Panel1.SuspendLayout();
        _anaBolme.Panel2.SuspendLayout();
        _anaBolme.SuspendLayout();
        _sekmeEslesme.SuspendLayout();
        _esBolge.SuspendLayout();
        _esAraclar.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)_esMetAlin).BeginInit();
        ((System.ComponentModel.ISupportInitialize)_satirTablosu2).BeginInit();
        SuspendLayout();
        // _ayarPaneli
        _ayarPaneli.Controls.Add(_ozet2);
        _ayarPaneli.Controls.Add(_bayrak);
        _ayarPaneli.Controls.Add(_ozet1);
        _ayarPaneli.Controls.Add(_ozetBasligi);
        _ayarPaneli.Controls.Add(_ayar15);
        _ayarPaneli.Controls.Add(_ayarEtiket15);
        _ayarPaneli.Controls.Add(_ayar14);
        _ayarPaneli.Controls.Add(_ayarEtiket14);
        _ayarPaneli.Controls.Add(_ayar13);
        _ayarPaneli.Controls.Add(_ayarEtiket13);
        _ayarPaneli.Controls.Add(_temelGerekli);
        _ayarPaneli.Controls.Add(_ayar12);
        _ayarPaneli.Controls.Add(_ayarEtiket12);
        _ayarPaneli.Controls.Add(_ayar11);
        _ayarPaneli.Controls.Add(_ayarEtiket11);
        _ayarPaneli.Controls.Add(_ayar10);
        _ayarPaneli.Controls.Add(_ayarEtiket10);
        _ayarPaneli.Controls.Add(_ayar9);
        _ayarPaneli.Controls.Add(_ayarEtiket9);
        _ayarPaneli.Controls.Add(_ayar8);
        _ayarPaneli.Controls.Add(_ayarEtiket8);
        _ayarPaneli.Controls.Add(_ayar7);
        _ayarPaneli.Controls.Add(_ayarEtiket7);
        _ayarPaneli.Controls.Add(_ayar6);
        _ayarPaneli.Controls.Add(_ayarEtiket6);
        _ayarPaneli.Controls.Add(_ayar5);
        _ayarPaneli.Controls.Add(_ayarEtiket5);
        _ayarPaneli.Controls.Add(_ayar4);
        _ayarPaneli.Controls.Add(_ayarEtiket4);
        _ayarPaneli.Controls.Add(_ayar3);
        _ayarPaneli.Controls.Add(_ayarEtiket3);
        _ayarPaneli.Controls.Add(_ayar2);
        _ayarPaneli.Controls.Add(_ayarEtiket2);
        _ayarPaneli.Controls.Add(_ayar1);
        _ayarPaneli.Controls.Add(_ayarAlt);
        _ayarPaneli.Controls.Add(_ayarBasligi);
        _ayarPaneli.AutoScroll = true;
        _ayarPaneli.BackColor = Color.FromArgb(242, 246, 249);
        _ayarPaneli.Dock = DockStyle.Left;
        _ayarPaneli.Name = "_ayarPaneli";
        _ayarPaneli.Padding = new Padding(12);
        _ayarPaneli.Width = 380;
        // _ayarBasligi
        _ayarBasligi.AutoSize = true;
        _ayarBasligi.Font = new Font("Segoe UI Semibold", 9.5F);
        _ayarBasligi.ForeColor = Color.FromArgb(28, 86, 148);
        _ayarBasligi.Location = new Point(12, 12);
        _ayarBasligi.Name = "_ayarBasligi";
        _ayarBasligi.Text = "KABUL AYARI";
        // _ayarAlt
        _ayarAlt.Font = new Font("Segoe UI", 9F);
        _ayarAlt.ForeColor = Color.FromArgb(32, 36, 42);
        _ayarAlt.Location = new Point(12, 42);
        _ayarAlt.Name = "_ayarAlt";
        _ayarAlt.Size = new Size(206, 20);
        _ayarAlt.Text = "Rc yuzde (istenen guven):";
        // _ayar1
        _ayar1.DecimalPlaces = 1;
        _ayar1.Font = new Font("Segoe UI", 9F);
        _ayar1.Increment = new decimal(new int[] { 5, 0, 0, 65536 });
        _ayar1.Location = new Point(224, 38);
        _ayar1.Maximum = new decimal(new int[] { 100, 0, 0, 0 });
        _ayar1.Minimum = new decimal(new int[] { 80, 0, 0, 0 });
        _ayar1.Name = "_ayar1";
        _ayar1.Size = new Size(136, 27);
        _ayar1.TextAlign = HorizontalAlignment.Right;
        _ayar1.Value = new decimal(new int[] { 95, 0, 0, 0 });
        _ayar1.ValueChanged += _ayar1_ValueChanged;
        // _ayarEtiket2
        _ayarEtiket2.Font = new Font("Segoe UI", 9F);
        _ayarEtiket2.ForeColor = Color.FromArgb(32, 36, 42);
        _ayarEtiket2.Location = new Point(12, 73);
        _ayarEtiket2.Name = "_ayarEtiket2";
        _ayarEtiket2.Size = new Size(206, 20);
        _ayarEtiket2.Text = "Rc A (katsayi):";
        // _ayar2
        _ayar2.DecimalPlaces = 1;
        _ayar2.Font = new Font("Segoe UI", 9F);
        _ayar2.Increment = new decimal(new int[] { 5, 0, 0, 65536 });
        _ayar2.Location = new Point(224, 69);
        _ayar2.Maximum = new decimal(new int[] { 100, 0, 0, 0 });
        _ayar2.Minimum = new decimal(new int[] { 50, 0, 0, 0 });
        _ayar2.Name = "_ayar2";
        _ayar2.Size = new Size(136, 27);
        _ayar2.TextAlign = HorizontalAlignment.Right;
        _ayar2.Value = new decimal(new int[] { 80, 0, 0, 0 });
        _ayar2.ValueChanged += _ayar1_ValueChanged;
        // _ayarEtiket3
        _ayarEtiket3.Font = new Font("Segoe UI", 9F);
        _ayarEtiket3.ForeColor = Color.FromArgb(32, 36, 42);
        _ayarEtiket3.Location = new Point(12, 104);
        _ayarEtiket3.Name = "_ayarEtiket3";
        _ayarEtiket3.Size = new Size(206, 20);
        _ayarEtiket3.Text = "Rc B (degerlendirici):";
        // _ayar3
        _ayar3.DecimalPlaces = 3;
        _ayar3.Font = new Font("Segoe UI", 9F);
        _ayar3.Increment = new decimal(new int[] { 1, 0, 0, 131072 });
        _ayar3.Location = new Point(224, 100);
        _ayar3.Maximum = new decimal(new int[] { 5, 0, 0, 65536 });
        _ayar3.Minimum = new decimal(new int[] { 5, 0, 0, 131072 });
        _ayar3.Name = "_ayar3";
        _ayar3.Size = new Size(136, 27);
        _ayar3.TextAlign = HorizontalAlignment.Right;
        _ayar3.Value = new decimal(new int[] { 2, 0, 0, 65536 });
        _ayar3.ValueChanged += _ayar1_ValueChanged;
        // _ayarEtiket4
        _ayarEtiket4.Font = new Font("Segoe UI", 9F);
        _ayarEtiket4.ForeColor = Color.FromArgb(32, 36, 42);
        _ayarEtiket4.Location = new Point(12, 135);
        _ayarEtiket4.Name = "_ayarEtiket4";
        _ayarEtiket4.Size = new Size(206, 20);
        _ayarEtiket4.Text = "Ic surtunme C0 (kPa):";
        // _ayar4
        _ayar4.DecimalPlaces = 1;
        _ayar4.Font = new Font("Segoe UI", 9F);
        _ayar4.Increment = new decimal(new int[] { 1, 0, 0, 0 });
        _ayar4.Location = new Point(224, 131);
        _ayar4.Maximum = new decimal(new int[] { 500, 0, 0, 0 });
        _ayar4.Minimum = new decimal(new int[] { 50, 0, 0, 0 });
        _ayar4.Name = "_ayar4";
        _ayar4.Size = new Size(136, 27);
        _ayar4.TextAlign = HorizontalAlignment.Right;
        _ayar4.Value = new decimal(new int[] { 157, 0, 0, 0 });
        _ayar4.ValueChanged += _ayar1_ValueChanged;
        // _ayarEtiket5
        _ayarEtiket5.Font = new Font("Segoe UI", 9F);
        _ayarEtiket5.ForeColor = Color.FromArgb(32, 36, 42);
        _ayarEtiket5.Location = new Point(12, 166);
        _ayarEtiket5.Name = "_ayarEtiket5";
        _ayarEtiket5.Size = new Size(206, 20);
        _ayarEtiket5.Text = "Ic surtunme C1 (kPa/m):";
        // _ayar5
        _ayar5.DecimalPlaces = 2;
        _ayar5.Font = new Font("Segoe UI", 9F);
        _ayar5.Increment = new decimal(new int[] { 1, 0, 0, 131072 });
        _ayar5.Location = new Point(224, 162);
        _ayar5.Maximum = new decimal(new int[] { 8, 0, 0, 65536 });
        _ayar5.Minimum = new decimal(new int[] { 3, 0, 0, 65536 });
        _ayar5.Name = "_ayar5";
        _ayar5.Size = new Size(136, 27);
        _ayar5.TextAlign = HorizontalAlignment.Right;
        _ayar5.Value = new decimal(new int[] { 55, 0, 0, 131072 });
        _ayar5.ValueChanged += _ayar1_ValueChanged;
        // _ayarEtiket6
        _ayarEtiket6.Font = new Font("Segoe UI", 9F);
        _ayarEtiket6.ForeColor = Color.FromArgb(32, 36, 42);
        _ayarEtiket6.Location = new Point(12, 197);
        _ayarEtiket6.Name = "_ayarEtiket6";
        _ayarEtiket6.Size = new Size(206, 20);
        _ayarEtiket6.Text = "Ic surtunme C2 (kPa/m2):";
        // _ayar6
        _ayar6.DecimalPlaces = 2;
        _ayar6.Font = new Font("Segoe UI", 9F);
        _ayar6.Increment = new decimal(new int[] { 1, 0, 0, 131072 });
        _ayar6.Location = new Point(224, 193);
        _ayar6.Maximum = new decimal(new int[] { 4, 0, 0, 0 });
        _ayar6.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
        _ayar6.Name = "_ayar6";
        _ayar6.Size = new Size(136, 27);
        _ayar6.TextAlign = HorizontalAlignment.Right;
        _ayar6.Value = new decimal(new int[] { 241, 0, 0, 131072 });
        _ayar6.ValueChanged += _ayar1_ValueChanged;
        // _ayarEtiket7
        _ayarEtiket7.Font = new Font("Segoe UI", 9F);
        _ayarEtiket7.ForeColor = Color.FromArgb(32, 36, 42);
        _ayarEtiket7.Location = new Point(12, 228);
        _ayarEtiket7.Name = "_ayarEtiket7";
        _ayarEtiket7.Size = new Size(206, 20);
        _ayarEtiket7.Text = "Birim hacim gama (kN/m3):";
        // _ayar7
        _ayar7.DecimalPlaces = 1;
        _ayar7.Font = new Font("Segoe UI", 9F);
        _ayar7.Increment = new decimal(new int[] { 1, 0, 0, 65536 });
        _ayar7.Location = new Point(224, 224);
        _ayar7.Maximum = new decimal(new int[] { 25, 0, 0, 0 });
        _ayar7.Minimum = new decimal(new int[] { 10, 0, 0, 0 });
        _ayar7.Name = "_ayar7";
        _ayar7.Size = new Size(136, 27);
        _ayar7.TextAlign = HorizontalAlignment.Right;
        _ayar7.Value = new decimal(new int[] { 185, 0, 0, 65536 });
        _ayar7.ValueChanged += _ayar1_ValueChanged;
        // _ayarEtiket8
        _ayarEtiket8.Font = new Font("Segoe UI", 9F);
        _ayarEtiket8.ForeColor = Color.FromArgb(32, 36, 42);
        _ayarEtiket8.Location = new Point(12, 259);
        _ayarEtiket8.Name = "_ayarEtiket8";
        _ayarEtiket8.Size = new Size(206, 20);
        _ayarEtiket8.Text = "Satilmis gama (kN/m3):";
        // _ayar8
        _ayar8.DecimalPlaces = 1;
        _ayar8.Font = new Font("Segoe UI", 9F);
        _ayar8.Increment = new decimal(new int[] { 1, 0, 0, 65536 });
        _ayar8.Location = new Point(224, 255);
        _ayar8.Maximum = new decimal(new int[] { 25, 0, 0, 0 });
        _ayar8.Minimum = new decimal(new int[] { 10, 0, 0, 0 });
        _ayar8.Name = "_ayar8";
        _ayar8.Size = new Size(136, 27);
        _ayar8.TextAlign = HorizontalAlignment.Right;
        _ayar8.Value = new decimal(new int[] { 20, 0, 0, 0 });
        _ayar8.ValueChanged += _ayar1_ValueChanged;
        // _ayarEtiket9
        _ayarEtiket9.Font = new Font("Segoe UI", 9F);
        _ayarEtiket9.ForeColor = Color.FromArgb(32, 36, 42);
        _ayarEtiket9.Location = new Point(12, 290);
        _ayarEtiket9.Name = "_ayarEtiket9";
        _ayarEtiket9.Size = new Size(206, 20);
        _ayarEtiket9.Text = "Su birim hacim (kN/m3):";
        // _ayar9
        _ayar9.DecimalPlaces = 2;
        _ayar9.Font = new Font("Segoe UI", 9F);
        _ayar9.Increment = new decimal(new int[] { 1, 0, 0, 131072 });
        _ayar9.Location = new Point(224, 286);
        _ayar9.Maximum = new decimal(new int[] { 11, 0, 0, 0 });
        _ayar9.Minimum = new decimal(new int[] { 9, 0, 0, 0 });
        _ayar9.Name = "_ayar9";
        _ayar9.Size = new Size(136, 27);
        _ayar9.TextAlign = HorizontalAlignment.Right;
        _ayar9.Value = new decimal(new int[] { 981, 0, 0, 131072 });
        _ayar9.ValueChanged += _ayar1_ValueChanged;
        // _ayarEtiket10
        _ayarEtiket10.Font = new Font("Segoe UI", 9F);
        _ayarEtiket10.ForeColor = Color.FromArgb(32, 36, 42);
        _ayarEtiket10.Location = new Point(12, 321);
        _ayarEtiket10.Name = "_ayarEtiket10";
        _ayarEtiket10.Size = new Size(206, 20);
        _ayarEtiket10.Text = "Yass derinligi (m):";
        // _ayar10
        _ayar10.DecimalPlaces = 2;
        _ayar10.Font = new Font("Segoe UI", 9F);
        _ayar10.Increment = new decimal(new int[] { 1, 0, 0, 65536 });
        _ayar10.Location = new Point(224, 317);
        _ayar10.Maximum = new decimal(new int[] { 100, 0, 0, 0 });
        _ayar10.Minimum = new decimal(new int[] { 0, 0, 0, 0 });
        _ayar10.Name = "_ayar10";
        _ayar10.Size = new Size(136, 27);
        _ayar10.TextAlign = HorizontalAlignment.Right;
        _ayar10.Value = new decimal(new int[] { 115, 0, 0, 65536 });
        _ayar10.ValueChanged += _ayar1_ValueChanged;
        // _ayarEtiket11
        _ayarEtiket11.Font = new Font("Segoe UI", 9F);
        _ayarEtiket11.ForeColor = Color.FromArgb(32, 36, 42);
        _ayarEtiket11.Location = new Point(12, 352);
        _ayarEtiket11.Name = "_ayarEtiket11";
        _ayarEtiket11.Size = new Size(206, 20);
        _ayarEtiket11.Text = "Iyilestirme derinligi (m):";
        // _ayar11
        _ayar11.DecimalPlaces = 2;
        _ayar11.Font = new Font("Segoe UI", 9F);
        _ayar11.Increment = new decimal(new int[] { 5, 0, 0, 65536 });
        _ayar11.Location = new Point(224, 348);
        _ayar11.Maximum = new decimal(new int[] { 50, 0, 0, 0 });
        _ayar11.Minimum = new decimal(new int[] { 5, 0, 0, 65536 });
        _ayar11.Name = "_ayar11";
        _ayar11.Size = new Size(136, 27);
        _ayar11.TextAlign = HorizontalAlignment.Right;
        _ayar11.Value = new decimal(new int[] { 6, 0, 0, 0 });
        _ayar11.ValueChanged += _ayar1_ValueChanged;
        // _ayarEtiket12
        _ayarEtiket12.Font = new Font("Segoe UI", 9F);
        _ayarEtiket12.ForeColor = Color.FromArgb(32, 36, 42);
        _ayarEtiket12.Location = new Point(12, 383);
        _ayarEtiket12.Name = "_ayarEtiket12";
        _ayarEtiket12.Size = new Size(206, 20);
        _ayarEtiket12.Text = "Zemin sinir derinligi (m):";
        // _ayar12
        _ayar12.DecimalPlaces = 2;
        _ayar12.Font = new Font("Segoe UI", 9F);
        _ayar12.Increment = new decimal(new int[] { 1, 0, 0, 65536 });
        _ayar12.Location = new Point(224, 379);
        _ayar12.Maximum = new decimal(new int[] { 3, 0, 0, 0 });
        _ayar12.Minimum = new decimal(new int[] { 0, 0, 0, 0 });
        _ayar12.Name = "_ayar12";
        _ayar12.Size = new Size(136, 27);
        _ayar12.TextAlign = HorizontalAlignment.Right;
        _ayar12.Value = new decimal(new int[] { 5, 0, 0, 65536 });
        _ayar12.ValueChanged += _ayar1_ValueChanged;
        // _temelGerekli
        _temelGerekli.AutoSize = true;
        _temelGerekli.Font = new Font("Segoe UI", 9F);
        _temelGerekli.ForeColor = Color.FromArgb(32, 36, 42);
        _temelGerekli.Location = new Point(12, 412);
        _temelGerekli.Name = "_temelGerekli";
        _temelGerekli.Text = "Temel olcegi gerekli mi?";
        _temelGerekli.CheckedChanged += _temelGerekli_CheckedChanged;
        // _ayarEtiket13
        _ayarEtiket13.Font = new Font("Segoe UI", 9F);
        _ayarEtiket13.ForeColor = Color.FromArgb(32, 36, 42);
        _ayarEtiket13.Location = new Point(12, 442);
        _ayarEtiket13.Name = "_ayarEtiket13";
        _ayarEtiket13.Size = new Size(206, 20);
        _ayarEtiket13.Text = "qc gerekli (MPa):";
        // _ayar13
        _ayar13.DecimalPlaces = 2;
        _ayar13.Font = new Font("Segoe UI", 9F);
        _ayar13.Increment = new decimal(new int[] { 1, 0, 0, 65536 });
        _ayar13.Location = new Point(224, 438);
        _ayar13.Maximum = new decimal(new int[] { 50, 0, 0, 0 });
        _ayar13.Minimum = new decimal(new int[] { 1, 0, 0, 65536 });
        _ayar13.Name = "_ayar13";
        _ayar13.Size = new Size(136, 27);
        _ayar13.TextAlign = HorizontalAlignment.Right;
        _ayar13.Value = new decimal(new int[] { 5, 0, 0, 0 });
        _ayar13.Enabled = false;
        _ayar13.ValueChanged += _ayar1_ValueChanged;
        // _ayarEtiket14
        _ayarEtiket14.Font = new Font("Segoe UI", 9F);
        _ayarEtiket14.ForeColor = Color.FromArgb(32, 36, 42);
        _ayarEtiket14.Location = new Point(12, 473);
        _ayarEtiket14.Name = "_ayarEtiket14";
        _ayarEtiket14.Size = new Size(206, 20);
        _ayarEtiket14.Text = "Taban derinligi (m):";
        // _ayar14
        _ayar14.DecimalPlaces = 2;
        _ayar14.Font = new Font("Segoe UI", 9F);
        _ayar14.Increment = new decimal(new int[] { 1, 0, 0, 65536 });
        _ayar14.Location = new Point(224, 469);
        _ayar14.Maximum = new decimal(new int[] { 30, 0, 0, 0 });
        _ayar14.Minimum = new decimal(new int[] { 0, 0, 0, 0 });
        _ayar14.Name = "_ayar14";
        _ayar14.Size = new Size(136, 27);
        _ayar14.TextAlign = HorizontalAlignment.Right;
        _ayar14.Value = new decimal(new int[] { 2, 0, 0, 0 });
        _ayar14.Enabled = false;
        _ayar14.ValueChanged += _ayar1_ValueChanged;
        // _ayarEtiket15
        _ayarEtiket15.Font = new Font("Segoe UI", 9F);
        _ayarEtiket15.ForeColor = Color.FromArgb(32, 36, 42);
        _ayarEtiket15.Location = new Point(12, 504);
        _ayarEtiket15.Name = "_ayarEtiket15";
        _ayarEtiket15.Size = new Size(206, 20);
        _ayarEtiket15.Text = "Etki derinligi (m):";
        // _ayar15
        _ayar15.DecimalPlaces = 2;
        _ayar15.Font = new Font("Segoe UI", 9F);
        _ayar15.Increment = new decimal(new int[] { 1, 0, 0, 65536 });
        _ayar15.Location = new Point(224, 500);
        _ayar15.Maximum = new decimal(new int[] { 60, 0, 0, 0 });
        _ayar15.Minimum = new decimal(new int[] { 1, 0, 0, 65536 });
        _ayar15.Name = "_ayar15";
        _ayar15.Size = new Size(136, 27);
        _ayar15.TextAlign = HorizontalAlignment.Right;
        _ayar15.Value = new decimal(new int[] { 10, 0, 0, 0 });
        _ayar15.Enabled = false;
        _ayar15.ValueChanged += _ayar1_ValueChanged;
        // _ozetBasligi
        _ozetBasligi.AutoSize = true;
        _ozetBasligi.Font = new Font("Segoe UI Semibold", 9.5F);
        _ozetBasligi.ForeColor = Color.FromArgb(28, 86, 148);
        _ozetBasligi.Location = new Point(12, 537);
        _ozetBasligi.Name = "_ozetPaneli";
        _ozetBasligi.Text = "DONEM OZETI";
        // _ozet1
        _ozet1.Font = new Font("Segoe UI", 9F);
        _ozet1.ForeColor = Color.FromArgb(32, 36, 42);
        _ozet1.Location = new Point(12, 563);
        _ozet1.Name = "_ozetPaneli";
        _ozet1.Size = new Size(350, 130);
        _ozet1.Text = "Hesap yok — Hesapla.";
        // _bayrak
        _bayrak.Font = new Font("Segoe UI Semibold", 10.5F);
        _bayrak.ForeColor = Color.FromArgb(28, 86, 148);
        _bayrak.Location = new Point(12, 697);
        _bayrak.Name = "_bayrak";
        _bayrak.Size = new Size(350, 28);
        _bayrak.Text = "";
        // _ozet2
        _ozet2.Font = new Font("Segoe UI", 8.5F);
        _ozet2.ForeColor = Color.FromArgb(196, 76, 20);
        _ozet2.Location = new Point(12, 729);
        _ozet2.Name = "_ozetPaneli2";
        _ozet2.Size = new Size(350, 120);
        _ozet2.Text = "";
        // _altSekme
        _altSekme.Controls.Add(_sekmeSatirlar);
        _altSekme.Controls.Add(_sekmeEslesme);
        _altSekme.Dock = DockStyle.Fill;
        _altSekme.Font = new Font("Segoe UI", 9F);
        _altSekme.Name = "_altSekme";
        _altSekme.SelectedIndex = 0;
        // _sekmeSatirlar
        _sekmeSatirlar.Controls.Add(_anaBolme);
        _sekmeSatirlar.BackColor = Color.FromArgb(247, 248, 250);
        _sekmeSatirlar.Name = "_sekmeSatirlar";
        _sekmeSatirlar.Padding = new Padding(3);
        _sekmeSatirlar.Text = "Kabul Satirlari";
        // _anaBolme
        _anaBolme.Dock = DockStyle.Fill;
        _anaBolme.Name = "_anaBolme";
        _anaBolme.Orientation = Orientation.Vertical;
        _anaBolme.SplitterDistance = 440;
        _anaBolme.SplitterWidth = 6;
        // _anaBolme.Panel1
        _anaBolme.Panel1.Controls.Add(_satirTablosu);
        // _anaBolme.Panel2
        _anaBolme.Panel2.Controls.Add(_profil);
        // _satirTablosu
        _satirTablosu.AllowUserToAddRows = false;
        _satirTablosu.AllowUserToDeleteRows = false;
        _satirTablosu.AllowUserToResizeRows = false;
        _satirTablosu.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.None;
        _satirTablosu.ScrollBars = ScrollBars.Both;
        _satirTablosu.BackgroundColor = Color.White;
        _satirTablosu.BorderStyle = BorderStyle.None;
        _satirTablosu.ColumnHeadersDefaultCellStyle.Font = new Font("Segoe UI Semibold", 9F);
        _satirTablosu.ColumnHeadersHeight = 34;
        _satirTablosu.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
        _satirTablosu.Columns.AddRange(new DataGridViewColumn[] { _kolonZ, _kolonQc, _kolonCBaldi, _kolonHedef, _kolonDr, _kolonRc, _kolonPay, _kolonDurum });
        _satirTablosu.Dock = DockStyle.Fill;
        _satirTablosu.EnableHeadersVisualStyles = false;
        _satirTablosu.Font = new Font("Segoe UI", 9F);
        _satirTablosu.GridColor = Color.FromArgb(214, 218, 224);
        _satirTablosu.Name = "_satirTablosu";
        _satirTablosu.ReadOnly = true;
        _satirTablosu.RowHeadersVisible = false;
        _satirTablosu.RowTemplate.Height = 27;
        _satirTablosu.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
        // _kolonZ
        _kolonZ.Width = 52;
        _kolonZ.HeaderText = "z (m)";
        _kolonZ.Name = "_kolonZ";
        _kolonZ.SortMode = DataGridViewColumnSortMode.NotSortable;
        // _kolonQc
        _kolonQc.Width = 86;
        _kolonQc.HeaderText = "qc (MPa)";
        _kolonQc.Name = "_kolonQc";
        _kolonQc.SortMode = DataGridViewColumnSortMode.NotSortable;
        // _kolonCBaldi
        _kolonCBaldi.Width = 70;
        _kolonCBaldi.HeaderText = "C_baldi (kPa)";
        _kolonCBaldi.Name = "_kolonCBaldi";
        _kolonCBaldi.SortMode = DataGridViewColumnSortMode.NotSortable;
        // _kolonHedef
        _kolonHedef.Width = 70;
        _kolonHedef.HeaderText = "Hedef (MPa)";
        _kolonHedef.Name = "_kolonHedef";
        _kolonHedef.SortMode = DataGridViewColumnSortMode.NotSortable;
        // _kolonDr
        _kolonDr.Width = 56;
        _kolonDr.HeaderText = "DR (%)";
        _kolonDr.Name = "_kolonDr";
        _kolonDr.SortMode = DataGridViewColumnSortMode.NotSortable;
        // _kolonRc
        _kolonRc.Width = 78;
        _kolonRc.HeaderText = "Rc (%)";
        _kolonRc.Name = "_kolonRc";
        _kolonRc.SortMode = DataGridViewColumnSortMode.NotSortable;
        // _kolonPay
        _kolonPay.Width = 70;
        _kolonPay.HeaderText = "Pay (MPa)";
        _kolonPay.Name = "_kolonPay";
        _kolonPay.SortMode = DataGridViewColumnSortMode.NotSortable;
        // _kolonDurum
        _kolonDurum.Width = 110;
        _kolonDurum.HeaderText = "Durum";
        _kolonDurum.Name = "_kolonDurum";
        _kolonDurum.SortMode = DataGridViewColumnSortMode.NotSortable;
        // _profil
        _profil.BackColor = Color.White;
        _profil.Dock = DockStyle.Fill;
        _profil.Name = "_profil";
        // _sekmeEslesme
        _sekmeEslesme.Controls.Add(_satirTablosu2);
        _sekmeEslesme.Controls.Add(_esBolge);
        _sekmeEslesme.BackColor = Color.FromArgb(247, 248, 250);
        _sekmeEslesme.Name = "_sekmeEslesme";
        _sekmeEslesme.Padding = new Padding(3);
        _sekmeEslesme.Text = "Once / Sonra Eslesmesi";
        // _esBolge
        _esBolge.Controls.Add(_esMetAlin);
        _esBolge.Controls.Add(_esAraclar);
        _esBolge.Controls.Add(_esBaslik);
        _esBolge.BackColor = Color.FromArgb(247, 248, 250);
        _esBolge.Dock = DockStyle.Top;
        _esBolge.Height = 200;
        _esBolge.Name = "_esBolge";
        _esBolge.Padding = new Padding(6);
        // _esBaslik
        _esBaslik.Dock = DockStyle.Top;
        _esBaslik.Font = new Font("Segoe UI Semibold", 9F);
        _esBaslik.ForeColor = Color.FromArgb(28, 86, 148);
        _esBaslik.Name = "_esBaslik";
        _esBaslik.Height = 24;
        _esBaslik.Text = "METRAJ -> SONDAJ ESLESMESI";
        _esBaslik.TextAlign = ContentAlignment.MiddleLeft;
        // _esAraclar
        _esAraclar.Controls.Add(_esleGKle);
        _esAraclar.Controls.Add(_esleSil);
        _esAraclar.Controls.Add(_onceSonra);
        _esAraclar.Dock = DockStyle.Bottom;
        _esAraclar.Height = 36;
        _esAraclar.Name = "_esAraclar";
        _esAraclar.WrapContents = false;
        // _esleGKle
        _esleGKle.BackColor = Color.FromArgb(39, 120, 181);
        _esleGKle.FlatAppearance.BorderSize = 0;
        _esleGKle.FlatStyle = FlatStyle.Flat;
        _esleGKle.Font = new Font("Segoe UI Semibold", 9F);
        _esleGKle.ForeColor = Color.White;
        _esleGKle.Location = new Point(0, 0);
        _esleGKle.Margin = new Padding(0, 4, 6, 0);
        _esleGKle.Name = "_esleGKle";
        _esleGKle.Size = new Size(130, 28);
        _esleGKle.Text = "Metraj Ekle";
        _esleGKle.UseVisualStyleBackColor = false;
        _esleGKle.Click += _esleGKle_Click;
        // _esleSil
        _esleSil.FlatStyle = FlatStyle.Flat;
        _esleSil.Font = new Font("Segoe UI", 9F);
        _esleSil.Location = new Point(0, 0);
        _esleSil.Margin = new Padding(0, 4, 6, 0);
        _esleSil.Name = "_esleSil";
        _esleSil.Size = new Size(120, 28);
        _esleSil.Text = "Metraj Sil";
        _esleSil.UseVisualStyleBackColor = true;
        _esleSil.Click += _esleSil_Click;
        // _onceSonra
        _onceSonra.BackColor = Color.FromArgb(75, 176, 80);
        _onceSonra.FlatAppearance.BorderSize = 0;
        _onceSonra.FlatStyle = FlatStyle.Flat;
        _onceSonra.Font = new Font("Segoe UI Semibold", 9F);
        _onceSonra.ForeColor = Color.White;
        _onceSonra.Location = new Point(0, 0);
        _onceSonra.Margin = new Padding(0, 4, 6, 0);
        _onceSonra.Name = "_onceSonra";
        _onceSonra.Size = new Size(220, 28);
        _onceSonra.Text = "Once/Sonra Karsilastir";
        _onceSonra.UseVisualStyleBackColor = false;
        _onceSonra.Click += _onceSonra_Click;
        // _esMetAlin
        _esMetAlin.AllowUserToAddRows = false;
        _esMetAlin.AllowUserToDeleteRows = false;
        _esMetAlin.AllowUserToResizeRows = false;
        _esMetAlin.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
        _esMetAlin.BackgroundColor = Color.White;
        _esMetAlin.BorderStyle = BorderStyle.None;
        _esMetAlin.ColumnHeadersDefaultCellStyle.Font = new Font("Segoe UI Semibold", 9F);
        _esMetAlin.ColumnHeadersHeight = 34;
        _esMetAlin.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
        _esMetAlin.Columns.AddRange(new DataGridViewColumn[] { _kolonMet, _kolonMetOnce, _kolonMetSonra });
        _esMetAlin.Dock = DockStyle.Fill;
        _esMetAlin.EnableHeadersVisualStyles = false;
        _esMetAlin.Font = new Font("Segoe UI", 9F);
        _esMetAlin.GridColor = Color.FromArgb(214, 218, 224);
        _esMetAlin.Name = "_esMetAlin";
        _esMetAlin.ReadOnly = false;
        _esMetAlin.RowHeadersVisible = false;
        _esMetAlin.RowTemplate.Height = 27;
        _esMetAlin.SelectionMode = DataGridViewSelectionMode.CellSelect;
        _esMetAlin.CellEndEdit += _esMetAlin_CellEndEdit;
        _esMetAlin.DataError += _esMetAlin_DataError;
        // _kolonMet
        _kolonMet.FillWeight = 80F;
        _kolonMet.HeaderText = "Metraj Adi";
        _kolonMet.Name = "_kolonMet";
        _kolonMet.SortMode = DataGridViewColumnSortMode.NotSortable;
        // _kolonMetOnce
        _kolonMetOnce.FillWeight = 100F;
        _kolonMetOnce.FlatStyle = FlatStyle.Flat;
        _kolonMetOnce.HeaderText = "Once Sondaji";
        _kolonMetOnce.Name = "_kolonMetOnce";
        _kolonMetOnce.SortMode = DataGridViewColumnSortMode.NotSortable;
        // _kolonMetSonra
        _kolonMetSonra.FillWeight = 100F;
        _kolonMetSonra.FlatStyle = FlatStyle.Flat;
        _kolonMetSonra.HeaderText = "Sonra Sondaji";
        _kolonMetSonra.Name = "_kolonMetSonra";
        _kolonMetSonra.SortMode = DataGridViewColumnSortMode.NotSortable;
        // _satirTablosu2 (Once/Sonra listesi)
        _satirTablosu2.AllowUserToAddRows = false;
        _satirTablosu2.AllowUserToDeleteRows = false;
        _satirTablosu2.AllowUserToResizeRows = false;
        _satirTablosu2.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
        _satirTablosu2.BackgroundColor = Color.White;
        _satirTablosu2.BorderStyle = BorderStyle.None;
        _satirTablosu2.ColumnHeadersDefaultCellStyle.Font = new Font("Segoe UI Semibold", 9F);
        _satirTablosu2.ColumnHeadersHeight = 34;
        _satirTablosu2.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
        _satirTablosu2.Columns.AddRange(new DataGridViewColumn[] { _kolonOnceZ, _kolonOnce, _kolonSonra, _kolonNet, _kolonKuvvet });
        _satirTablosu2.Dock = DockStyle.Fill;
        _satirTablosu2.EnableHeadersVisualStyles = false;
        _satirTablosu2.Font = new Font("Segoe UI", 9F);
        _satirTablosu2.GridColor = Color.FromArgb(214, 218, 224);
        _satirTablosu2.Name = "_satirTablosu2";
        _satirTablosu2.ReadOnly = true;
        _satirTablosu2.RowHeadersVisible = false;
        _satirTablosu2.RowTemplate.Height = 27;
        _satirTablosu2.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
        // _kolonOnceZ
        _kolonOnceZ.FillWeight = 50F;
        _kolonOnceZ.HeaderText = "z (m)";
        _kolonOnceZ.Name = "_kolonOnceZ";
        _kolonOnceZ.SortMode = DataGridViewColumnSortMode.NotSortable;
        // _kolonOnce
        _kolonOnce.FillWeight = 70F;
        _kolonOnce.HeaderText = "Once qc (MPa)";
        _kolonOnce.Name = "_kolonOnce";
        _kolonOnce.SortMode = DataGridViewColumnSortMode.NotSortable;
        // _kolonSonra
        _kolonSonra.FillWeight = 70F;
        _kolonSonra.HeaderText = "Sonra qc (MPa)";
        _kolonSonra.Name = "_kolonSonra";
        _kolonSonra.SortMode = DataGridViewColumnSortMode.NotSortable;
        // _kolonNet
        _kolonNet.FillWeight = 70F;
        _kolonNet.HeaderText = "Net (MPa)";
        _kolonNet.Name = "_kolonNet";
        _kolonNet.SortMode = DataGridViewColumnSortMode.NotSortable;
        // _kolonKuvvet
        _kolonKuvvet.FillWeight = 70F;
        _kolonKuvvet.HeaderText = "Honak kuvveti (kN/m2)";
        _kolonKuvvet.Name = "_kolonKuvvet";
        _kolonKuvvet.SortMode = DataGridViewColumnSortMode.NotSortable;
        // KabulSekmesi
        AutoScaleDimensions = new SizeF(7F, 15F);
        AutoScaleMode = AutoScaleMode.Font;
        BackColor = Color.FromArgb(247, 248, 250);
        Controls.Add(_altSekme);
        Controls.Add(_ayarPaneli);
        Font = new Font("Segoe UI", 9F);
        Name = "KabulSekmesi";
        Size = new Size(1200, 760);
        _ayarPaneli.ResumeLayout(false);
        _ayarPaneli.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)_ayar1).EndInit();
        ((System.ComponentModel.ISupportInitialize)_ayar2).EndInit();
        ((System.ComponentModel.ISupportInitialize)_ayar3).EndInit();
        ((System.ComponentModel.ISupportInitialize)_ayar4).EndInit();
        ((System.ComponentModel.ISupportInitialize)_ayar5).EndInit();
        ((System.ComponentModel.ISupportInitialize)_ayar6).EndInit();
        ((System.ComponentModel.ISupportInitialize)_ayar7).EndInit();
        ((System.ComponentModel.ISupportInitialize)_ayar8).EndInit();
        ((System.ComponentModel.ISupportInitialize)_ayar9).EndInit();
        ((System.ComponentModel.ISupportInitialize)_ayar10).EndInit();
        ((System.ComponentModel.ISupportInitialize)_ayar11).EndInit();
        ((System.ComponentModel.ISupportInitialize)_ayar12).EndInit();
        ((System.ComponentModel.ISupportInitialize)_ayar13).EndInit();
        ((System.ComponentModel.ISupportInitialize)_ayar14).EndInit();
        ((System.ComponentModel.ISupportInitialize)_ayar15).EndInit();
        _altSekme.ResumeLayout(false);
        _sekmeSatirlar.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)_satirTablosu).EndInit();
        _anaBolme.Panel1.ResumeLayout(false);
        _anaBolme.Panel2.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)_anaBolme).EndInit();
        _anaBolme.ResumeLayout(false);
        _sekmeEslesme.ResumeLayout(false);
        _esBolge.ResumeLayout(false);
        _esBolge.PerformLayout();
        _esAraclar.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)_esMetAlin).EndInit();
        ((System.ComponentModel.ISupportInitialize)_satirTablosu2).EndInit();
        ResumeLayout(false);
        PerformLayout();
    }

    #endregion
}
