/*
 * Shows a modal window where the user picks a soil class, a test type and whether unverified
 * points count, types field measurements into a grid, and gets a Φ and C band computed by
 * GeriAnalizKorelasyonBandi. The grid rows come from GirdiAlanlari for the current selection.
 * Typed values live in one shared GeriAnalizBantGirdisi dictionary keyed by each row's id, so they
 * survive the grid being rebuilt when a selection changes. Calculate only previews the band in the
 * report box. OK recomputes the band and closes with it in Sonuc only when it is usable, while the
 * placeholder button closes with Kaldirildi set and no band.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;
using QuadeLin.Korelasyon;
using QuadeLin.Ortak;
using Renvefen.Core;
using Renvefen.Core.Uygulama;

namespace Renvefen.Ui;

/// <summary>
/// GERİ ANALİZ — sahadaki ölçümlerle (V / NSPT) <c>Phi</c> ve <c>C</c> korelasyon formüllerinin
/// bir BANT (alt-üst sınır) halinde çıktığı pencere.
/// Bant hesabı <see cref="GeriAnalizKorelasyonBandi"/>'da
/// (saf, WinForms'tan bağımsız) yaşar. Onaylanan bant <see cref="Sonuc"/>'ta döner.
/// </summary>
public sealed class GeriAnalizBandiDialog : Form
{
    // -- Girdi paneli -------------------------------------------------------------------------
    private readonly ComboBox _zeminKutusu;
    private readonly ComboBox _deneyKutusu;
    /// <summary>
    /// When checked, GirdiAlanlari supplies extra rows, which SatirEkle labels as unverified.
    /// </summary>
    private readonly CheckBox _teyitsizKutusu;

    // -- Tablo + sonuç dökümü -----------------------------------------------------------------
    private readonly DataGridView _tablo;
    /// <summary>
    /// Read-only report box filled by SonuclariGoster, or by the constructor's fixed message when
    /// there is no usable previous band.
    /// </summary>
    private readonly TextBox _dokum;

    // -- Butonlar -----------------------------------------------------------------------------
    private readonly Button _hesaplaButonu;
    private readonly Button _tamamButonu;
    private readonly Button _kaldirButonu;
    private readonly Button _vazgecButonu;

    // -- Durum --------------------------------------------------------------------------------
    private readonly GeriAnalizBantGirdisi _girdi;
    /// <summary>
    /// True while the constructor fills and preselects the combo boxes, so the change handlers,
    /// already wired by DuzeniKur, skip reading and rebuilding the grid. The constructor then
    /// builds the grid once.
    /// </summary>
    private bool _kuruluyor;
    private GeriAnalizBandi? _sonuc;
    private bool _kaldirildi;

    /// <summary>
    /// Onaylanan, kullanılabilir bant; pencere başka yolla kapandıysa <c>null</c>.
    /// </summary>
    public GeriAnalizBandi? Sonuc { get => _sonuc; private set => _sonuc = value; }

    /// <summary>Kullanıcı bandı kaldırmayı seçti mi?</summary>
    public bool Kaldirildi { get => _kaldirildi; private set => _kaldirildi = value; }

    /// <summary>
    /// Shared culture, used both to format numbers and as the first attempt when parsing typed
    /// values.
    /// </summary>
    private static CultureInfo Kultur => OrtakDil.Kultur;

    public GeriAnalizBandiDialog(GeriAnalizBandi? onceki)
    {
        _zeminKutusu = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
        _deneyKutusu = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
        _teyitsizKutusu = new CheckBox();
        _tablo = new DataGridView
        {
            AllowUserToAddRows = false,
            AllowUserToDeleteRows = false,
            RowHeadersVisible = false,
            AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill,
            Dock = DockStyle.Fill,
        };
        _dokum = new TextBox
        {
            Multiline = true,
            ReadOnly = true,
            ScrollBars = ScrollBars.Vertical,
            Dock = DockStyle.Fill,
        };
        _hesaplaButonu = new Button();
        _tamamButonu = new Button();
        _kaldirButonu = new Button();
        _vazgecButonu = new Button();

        // Built before the combos are filled, because the preselection below reads its Zemin,
        // Deney and TeyitsizDahil.
        _girdi = GeriAnalizKorelasyonBandi.GirdiOlustur(onceki);

        Text = U.Pick("Geri Analiz — Φ ve C Bandı", "Back analysis — Φ and C bands");
        StartPosition = FormStartPosition.CenterParent;
        Size = new System.Drawing.Size(760, 640);
        MinimumSize = new System.Drawing.Size(640, 520);
        FormBorderStyle = FormBorderStyle.Sizable;
        ShowInTaskbar = false;

        DuzeniKur();

        _kuruluyor = true;
        foreach (var zt in ZeminBilgi.Hepsi)
        {
            _zeminKutusu.Items.Add(new Secenek<ZeminTipi>(zt, GeriAnalizKorelasyonBandi.ZeminAdi(zt)));
        }
        // Only these three tests are offered, in this order.
        foreach (var de in new[] { Deney.Spt, Deney.Cptu, Deney.Dmt })
        {
            _deneyKutusu.Items.Add(new Secenek<Deney>(de, GeriAnalizKorelasyonBandi.DeneyAdi(de)));
        }

        SecZemin(_zeminKutusu, _girdi.Zemin);
        SecDeney(_deneyKutusu, _girdi.Deney);
        _teyitsizKutusu.Checked = _girdi.TeyitsizDahil;
        _kuruluyor = false;

        TabloyuKur();

        // A usable previous band is shown right away. Otherwise the report box keeps a fixed
        // explanatory message until Calculate or OK is pressed.
        if (onceki is { Kullanilabilir: true })
        {
            SonuclariGoster(onceki);
        }
        else
        {
            _dokum.Text = U.Pick(
                "Herediğim EV-NSPT değeri yok; doyurulmamış alanlar boş kalır, o formüller banta girmez.",
                "There is no inherited (V / NSPT) value; unfilled fields stay empty and those formulas stay out of the band.");
        }
    }

    /// <summary>
    /// Selects the item whose value equals z under the default equality comparer. If none matches,
    /// it falls back to the first item, so the box stays unselected only when it is empty.
    /// </summary>
    private static void SecZemin(ComboBox cb, ZeminTipi z)
    {
        for (int i = 0; i < cb.Items.Count; i++)
        {
            if (cb.Items[i] is Secenek<ZeminTipi> k && EqualityComparer<ZeminTipi>.Default.Equals(k.Deger, z))
            {
                cb.SelectedIndex = i;
                return;
            }
        }
        if (cb.Items.Count > 0)
        {
            cb.SelectedIndex = 0;
        }
    }

    /// <summary>
    /// Same search as SecZemin, applied to the test box: exact match first, else the first item.
    /// </summary>
    private static void SecDeney(ComboBox cb, Deney d)
    {
        for (int i = 0; i < cb.Items.Count; i++)
        {
            if (cb.Items[i] is Secenek<Deney> k && EqualityComparer<Deney>.Default.Equals(k.Deger, d))
            {
                cb.SelectedIndex = i;
                return;
            }
        }
        if (cb.Items.Count > 0)
        {
            cb.SelectedIndex = 0;
        }
    }

    // -- Düzen --------------------------------------------------------------------------------

    private void DuzeniKur()
    {
        var girdiSeridi = GirdiSeridiniKur(); // üstte
        var tablo = new GroupBox { Text = U.Pick("Sahadan benzer zemin verileri (teyitli)", "Soil data from the site (verified)"), Dock = DockStyle.Fill };
        tablo.Controls.Add(_tablo);

        var dokum = new GroupBox { Text = U.Pick("Bant", "Band"), Dock = DockStyle.Bottom, Height = 150 };
        dokum.Controls.Add(_dokum);

        // RightToLeft flow puts the first added button at the right edge, so from the right the
        // order is Cancel, OK, placeholder, Calculate.
        var butonSeridi = new FlowLayoutPanel
        {
            Dock = DockStyle.Bottom,
            Height = 44,
            FlowDirection = FlowDirection.RightToLeft,
            Padding = new System.Windows.Forms.Padding(8, 6, 8, 6),
        };
        _vazgecButonu.Text = U.Pick("Vazgeç", "Cancel");
        _vazgecButonu.Width = 100;
        _vazgecButonu.Click += VazgecTiklandi;
        _tamamButonu.Text = U.Pick("OK (bandı uygula)", "OK (apply the band)");
        _tamamButonu.Width = 120;
        _tamamButonu.Click += TamamTiklandi;
        _kaldirButonu.Text = U.Pick("Yer tutucu yerine", "Use placeholder instead");
        _kaldirButonu.Width = 120;
        _kaldirButonu.Click += KaldirTiklandi;
        _hesaplaButonu.Text = U.Pick("Hesapla", "Calculate");
        _hesaplaButonu.Width = 130;
        _hesaplaButonu.Click += HesaplaTiklandi;
        butonSeridi.Controls.Add(_vazgecButonu);
        butonSeridi.Controls.Add(_tamamButonu);
        butonSeridi.Controls.Add(_kaldirButonu);
        butonSeridi.Controls.Add(_hesaplaButonu);

        // Dock sırası: son eklenen önce yerleşir; buton çubuğu en altta kalır,
        // tablo (Fill) kalan alanı doldurur.
        Controls.Add(tablo);
        Controls.Add(dokum);
        Controls.Add(girdiSeridi);
        Controls.Add(butonSeridi);
        // Enter triggers Calculate, which only refreshes the report and keeps the window open.
        // Escape goes through VazgecTiklandi and closes with Cancel.
        AcceptButton = _hesaplaButonu;
        CancelButton = _vazgecButonu;
    }

    /// <summary>Üstteki iki seçim kutusu + teyitsiz düğmesi; seçim değişince tablo yeniden kurulur.</summary>
    private Panel GirdiSeridiniKur()
    {
        var p = new TableLayoutPanel
        {
            Dock = DockStyle.Top,
            Height = 92,
            ColumnCount = 2,
            RowCount = 3,
            Padding = new System.Windows.Forms.Padding(8, 6, 8, 2),
        };
        p.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 130));
        p.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
        p.RowStyles.Add(new RowStyle(SizeType.Absolute, 28));
        p.RowStyles.Add(new RowStyle(SizeType.Absolute, 28));
        p.RowStyles.Add(new RowStyle(SizeType.Absolute, 26));

        _zeminKutusu.Dock = DockStyle.Fill;
        _deneyKutusu.Dock = DockStyle.Fill;

        p.Controls.Add(new Label { Text = U.Pick("Zemin sınıfı", "Soil class"), AutoSize = true, Anchor = AnchorStyles.Left }, 0, 0);
        p.Controls.Add(_zeminKutusu, 1, 0);
        p.Controls.Add(new Label { Text = U.Pick("Deney", "Test"), AutoSize = true, Anchor = AnchorStyles.Left }, 0, 1);
        p.Controls.Add(_deneyKutusu, 1, 1);
        _teyitsizKutusu.Text = U.Pick("Teyitsiz noktaları da dâhil et", "Include unverified points");
        _teyitsizKutusu.AutoSize = true;
        p.Controls.Add(_teyitsizKutusu, 1, 2);

        // These handlers are wired before the constructor fills the boxes, which is why _kuruluyor
        // guards SecimDegisti.
        _zeminKutusu.SelectedIndexChanged += ZeminDegisti;
        _deneyKutusu.SelectedIndexChanged += DeneyDegisti;
        _teyitsizKutusu.CheckedChanged += TeyitsizDegisti;

        _tablo.Columns.Add("formul", U.Pick("Korelasyon", "Correlation"));
        _tablo.Columns.Add("deger", U.Pick("Değer", "Value"));
        _tablo.Columns.Add("olcu", U.Pick("Ölçüm (V / NSPT)", "Measurement (V / NSPT)"));
        // Only column 1 is editable. SatirEkle puts the label in column 0, the stored value in
        // column 1 and the hint text in column 2.
        _tablo.Columns[0].ReadOnly = true;
        _tablo.Columns[2].ReadOnly = true;
        _tablo.Columns[0].FillWeight = 38;
        _tablo.Columns[1].FillWeight = 17;
        _tablo.Columns[2].FillWeight = 45;
        // Each finished edit is written to _girdi at once, so a value is kept even if Calculate is
        // never pressed.
        _tablo.CellEndEdit += HucreDuzenlendi;
        return p;
    }

    /// <summary>
    /// Reads the grid into _girdi before rebuilding it, so SatirEkle shows the saved values again
    /// for ids that also appear under the new selection. Ids that drop out keep their value in
    /// _girdi.
    /// </summary>
    private void SecimDegisti()
    {
        if (_kuruluyor)
        {
            return;
        }
        SatirlariOku();
        TabloyuKur();
    }

    private ZeminTipi SeciliZemin
    {
        get
        {
            var s = _zeminKutusu.SelectedItem as Secenek<ZeminTipi>;
            // With nothing selected, this falls back to ZeminTipi.Cakil; Deney.Spt plays the same
            // role in SeciliDeney.
            return s?.Deger ?? ZeminTipi.Cakil;
        }
    }

    private Deney SeciliDeney
    {
        get
        {
            var s = _deneyKutusu.SelectedItem as Secenek<Deney>;
            return s?.Deger ?? Deney.Spt;
        }
    }

    /// <summary>Seçili (zemin, deney, teyitsiz?) üçlüsüne göre formül/ölçüm satırlarını kurar.</summary>
    private void TabloyuKur()
    {
        // Clearing and re-adding rows loses any value not yet in _girdi, so SecimDegisti reads the
        // rows before calling this.
        _tablo.Rows.Clear();
        var alanlar = GeriAnalizKorelasyonBandi.GirdiAlanlari(SeciliZemin, SeciliDeney, _teyitsizKutusu.Checked);
        var kimlikler = alanlar.Item1;
        var acilanlar = alanlar.Item2;

        // Ids from the first list come first as ordinary rows, then ids from the second list,
        // marked as unverified.
        foreach (string kimlik in kimlikler)
        {
            SatirEkle(kimlik, false);
        }
        foreach (string kimlik in acilanlar)
        {
            SatirEkle(kimlik, true);
        }
    }

    /// <summary>
    /// Returns false for null or blank cells. Parsing first uses the shared culture, then retries
    /// under the invariant culture with commas turned into dots. For example, "12,5" becomes 12.5
    /// even when the shared culture rejects the comma, because NumberStyles.Float does not allow
    /// thousands separators.
    /// </summary>
    private static bool SayiOku(object? ham, out double deger)
    {
        deger = 0;
        string metin = (ham?.ToString() ?? string.Empty).Trim();
        if (metin.Length == 0)
        {
            return false;
        }

        return double.TryParse(metin, NumberStyles.Float, Kultur, out deger)
            || double.TryParse(metin.Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out deger);
    }

    /// <summary>Bir satırın değer hücresini okuyup girdideki değeri yazar ya da siler.</summary>
    private void SatiriOku(int satir)
    {
        // Row indexes outside the grid, such as a negative index from an event, are ignored.
        if (satir < 0 || satir >= _tablo.Rows.Count)
        {
            return;
        }
        var row = _tablo.Rows[satir];
        // The row id lives in Tag, set by SatirEkle, and rows without a string tag are skipped.
        if (row.Tag is not string kimlik)
        {
            return;
        }

        // Only finite numbers are stored. Text that parses to NaN or infinity is treated like an
        // empty or unparsable cell: the id is removed from the dictionary and counts as not
        // entered.
        if (SayiOku(row.Cells[1].Value, out double deger) && double.IsFinite(deger))
        {
            _girdi.Degerler[kimlik] = deger;
            return;
        }
        _girdi.Degerler.Remove(kimlik);
    }

    private void SatirlariOku()
    {
        for (int i = 0; i < _tablo.Rows.Count; i++)
        {
            SatiriOku(i);
        }
    }

    /// <summary>
    /// Rereads the whole grid and copies the current selections into _girdi before computing, so
    /// the result matches what is on screen.
    /// </summary>
    private GeriAnalizBandi BandiHesapla()
    {
        SatirlariOku();
        _girdi.Zemin = SeciliZemin;
        _girdi.Deney = SeciliDeney;
        _girdi.TeyitsizDahil = _teyitsizKutusu.Checked;
        return GeriAnalizKorelasyonBandi.Hesapla(_girdi);
    }

    private void HesaplaVeGoster()
    {
        SonuclariGoster(BandiHesapla());
    }

    /// <summary>
    /// Builds the report line by line. It starts with the Φ and C ranges at one decimal, or a
    /// could-not-compute note, then adds one line per exclusion count above zero, any warning text,
    /// and a note when the band is unusable. For example, PhiAlt 28.04 and PhiUst 33.96 print as
    /// 28.0 and 34.0 with the culture's decimal separator.
    /// </summary>
    private void SonuclariGoster(GeriAnalizBandi b)
    {
        var sb = new System.Text.StringBuilder();

        sb.AppendLine(b.PhiVar
            ? $"Φ : {b.PhiAlt.ToString("F1", Kultur)} … {b.PhiUst.ToString("F1", Kultur)}   ({b.PhiAdet} "
                + U.Pick("formül katıldı", "formula(s) contributed") + ")"
            : "Φ : " + U.Pick("hesaplanamadı (yeterli ölçüm yok)", "could not be computed (insufficient measurements)"));

        sb.AppendLine(b.CVar
            ? $"C : {b.CAlt.ToString("F1", Kultur)} … {b.CUst.ToString("F1", Kultur)} kN/m²  ({b.CAdet} "
                + U.Pick("formül katıldı", "formula(s) contributed") + ")"
            : "C : " + U.Pick("hesaplanamadı (yeterli ölçüm yok)", "could not be computed (insufficient measurements)"));

        // Each of the three count lines appears only when its count is above zero.
        if (b.TeyitsizHaricAdet > 0)
        {
            sb.AppendLine(string.Format(Kultur,
                U.Pick("Yalnız teyitli noktalarla + {0} teyit bekleyen formül katılmadı. (\"teyitsiz noktaları da dâhil et\" ile eklenebilir.)", "Only verified points contributed + {0} formula(s) awaiting verification were left out. (They can be added with \"include unverified points\".)"),
                b.TeyitsizHaricAdet));
        }

        if (b.AraligaUymayanAdet > 0)
        {
            sb.AppendLine(string.Format(Kultur,
                U.Pick("Aralık sınırlamaları nedeniyle {0} ölçüm katılmadı (ölçüm zemin seçimine uymuyor olabilir).", "{0} measurement(s) left out due to range restrictions (the measurements may not match the soil selection)."),
                b.AraligaUymayanAdet));
        }

        if (b.EksikGirdiAdet > 0)
        {
            sb.AppendLine(string.Format(Kultur,
                U.Pick("{0} ölçüm boş (yalnız yer tutucu ile gelmiş) — bilinmeyen yerine formül devreye sokulmadı.", "{0} measurement(s) are empty (they only came via the placeholder) — the formula was not engaged in place of the unknown."),
                b.EksikGirdiAdet));
        }

        if (b.Hata.Length > 0)
        {
            sb.AppendLine(U.Pick("Uyarı: ", "Warning: ") + b.Hata);
        }

        if (!b.Kullanilabilir)
        {
            sb.AppendLine(U.Pick(
                "Banka değer dönmediği için bu düzey kullanılamaz. \"Yer tutucu yerine\" kapatılırsa bilinmeyen için artık field-to-field — yalnız V veya NSPT'den — korelasyon devreye girer; aksi hâlde eksik bilinmeyenler tabloya yanlız yer tutucuyla geçer.",
                "The band did not return a value, so this tier cannot be used. If \"use placeholder instead\" is on, field-to-field — from V or NSPT alone — correlation kicks in for the unknowns; otherwise the missing unknowns go to the table with just the placeholder."));
        }

        _dokum.Text = sb.ToString();
    }

    /// <summary>
    /// An unusable band never closes the window with OK. Answering Yes closes with Cancel and no
    /// band, and answering No leaves the window open for more input.
    /// </summary>
    private void Onayla()
    {
        var b = BandiHesapla();
        SonuclariGoster(b);
        if (!b.Kullanilabilir)
        {
            var cevap = QuadeLin.Ortak.Mesaj.Show(
                U.Pick("Bilinmeyenlere yer tutucu yazılsın", "Write the placeholder into the unknowns"),
                U.Pick("Banka değer dönmedi. Boş bırakılan bilinmeyenlere yer tutucudan değer yazılsın mı?", "The band returned no value. Should a placeholder value be written into the unknowns left empty?"),
                MessageBoxButtons.YesNo,
                MessageBoxIcon.Question);
            if (cevap == DialogResult.Yes)
            {
                Sonuc = null;
                DialogResult = DialogResult.Cancel;
                Close();
            }
            return;
        }

        // Only a usable band reaches Sonuc, so a non-null Sonuc after OK can be applied directly.
        Sonuc = b;
        DialogResult = DialogResult.OK;
        Close();
    }

    private void ZeminDegisti(object? _, System.EventArgs __)
    {
        SecimDegisti();
    }

    private void DeneyDegisti(object? _, System.EventArgs __)
    {
        SecimDegisti();
    }

    private void TeyitsizDegisti(object? _, System.EventArgs __)
    {
        SecimDegisti();
    }

    private void HucreDuzenlendi(object? _, DataGridViewCellEventArgs e)
    {
        SatiriOku(e.RowIndex);
    }

    /// <summary>
    /// Cancel leaves Sonuc and Kaldirildi as they were, which is null and false unless set earlier.
    /// </summary>
    private void VazgecTiklandi(object? _, System.EventArgs __)
    {
        DialogResult = DialogResult.Cancel;
        Close();
    }

    private void TamamTiklandi(object? _, System.EventArgs __)
    {
        Onayla();
    }

    private void KaldirTiklandi(object? _, System.EventArgs __)
    {
        // This path does no computation, and Sonuc is cleared so the caller cannot take it for an
        // applied band.
        Kaldirildi = true;
        Sonuc = null;
        DialogResult = DialogResult.OK; // çağıran taraf: DialogResult.OK + Kaldirildi → düzeyi sil
        Close();
    }

    private void HesaplaTiklandi(object? _, System.EventArgs __)
    {
        HesaplaVeGoster();
    }

    /// <summary>Bir alan satırını etiket, değer ve ipucuyla tabloya ekler.</summary>
    private void SatirEkle(string kimlik, bool acilan)
    {
        // The label gets an unverified suffix for rows from the second list of GirdiAlanlari.
        string formul = GeriAnalizKorelasyonBandi.AlanEtiketi(kimlik)
            + (acilan ? U.Pick("  [teyitsiz]", "  [unverified]") : string.Empty);
        string ipucu = GeriAnalizKorelasyonBandi.AlanIpucu(kimlik);
        double varsayilan = GeriAnalizKorelasyonBandi.AlanVarsayilani(kimlik);
        // A non-finite default means the field has none. Otherwise the default is appended to the
        // hint with at most one decimal, for example 30 shows as "default 30".
        if (double.IsFinite(varsayilan))
        {
            ipucu = (ipucu.Length > 0 ? ipucu + " " : string.Empty)
                + U.Pick("varsayılan ", "default ") + varsayilan.ToString("0.#", Kultur);
        }

        // Values already in _girdi, from the previous band or earlier edits, are shown with at
        // most two decimals. Because SatirlariOku later reads the cell text back, a value with
        // more decimals is stored again rounded to two on the next read.
        string olcu = _girdi.Degerler.TryGetValue(kimlik, out double onceki) // önceden doldurulmuş olabilir
            ? onceki.ToString("0.##", Kultur)
            : string.Empty;

        int index = _tablo.Rows.Add(formul, olcu, ipucu);
        // The id is kept in Tag so SatiriOku can map an edited row back to its dictionary key.
        _tablo.Rows[index].Tag = kimlik;
    }

    /// <summary>
    /// Pairs a value with its display name. ToString returns the name, so the combo box shows it.
    /// </summary>
    private sealed record Secenek<T>(T Deger, string Ad)
    {
        public override string ToString() => Ad;
    }
}
