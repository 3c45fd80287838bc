/*
 * Builds an editing window for a single tool described by `IAracTanim`. The left side has
 * parameter inputs and editable tables, and the right side has a results grid, a warnings box and
 * chart tabs. Every edit goes through `GirdiDegisti`, which recalculates immediately only for
 * tools marked `Canli` and otherwise just refreshes the status line. `Hesapla` reads all controls
 * into an `AracGirdi`, runs the tool and redraws, but only a Calculate click stores a copy of that
 * input in `_hesaplananGirdi`. Adding to the report and Word export both pass through
 * `HesaplanmisMi`, which compares the current input's `Damga` with that stored copy, so a result
 * whose input changed after Calculate is refused. Loading sample data discards the stored copy.
 */
using System.ComponentModel;
using QuadeLin.Araclar;

namespace BrireVio.AracEkranlari;

/// <summary>
/// Tek bir yardımcı araç için jenerik ekran: sol üstte parametre ızgarası, sol altta tablo veri
/// kutuları (Excel tarzı; kopyala-yapıştır destekli), sağda canlı hesap sonucu ve — varsa — grafik
/// sekmeleri. Hesapla → raporda aynı hesap WORD'ünde aynen kullanılacak araç kaydını oluşturur.
/// </summary>
internal sealed class AracForm : Form
{
    /// <summary>
    /// The tool's `Parametreler` and `Tablolar` lists drive both the controls built in `KurEkran`
    /// and the values read back in `GirdiOku`, matched through their `Anahtar` keys.
    /// </summary>
    private readonly IAracTanim _arac;
    /// <summary>
    /// Holds a `ComboBox` for parameters with `Secenekler`, otherwise a `TextBox`; `ParamYaz` and
    /// `GirdiOku` branch on which of the two it is.
    /// </summary>
    private readonly Dictionary<string, Control> _param = new();
    private readonly Dictionary<string, DataGridView> _tablo = new();
    /// <summary>
    /// Created once and moved onto a fresh tab page on every redraw; `SekmeleriBosalt` detaches it
    /// before the old page is disposed so it outlives each recalculation.
    /// </summary>
    private readonly DataGridView _sonucGrid = new();
    /// <summary>
    /// Shows warnings prefixed with "! " and notes prefixed with "- ", or the exception message
    /// when a calculation throws.
    /// </summary>
    private readonly TextBox _uyari = new();
    private readonly TabControl _sonucSekme = new();
    private readonly TabControl _grafikSekme = new();
    private readonly Label _durum = new();
    private readonly Button _btnHesapla = new();
    private readonly Button _btnRapor = new();
    /// <summary>
    /// Set by every successful `Hesapla`, including live recalculations, so it can be newer than
    /// `_hesaplananGirdi`; `Kopyala` uses it as is and `HesaplanmisMi` requires its `Hesaplandi`.
    /// </summary>
    private AracCiktisi? _cikti;

    /// <summary>Son Hesapla'da WORD/raporda bire bir aynı kullanılacak girdi (Kopya). null → henüz hesaplanmadı.</summary>
    private AracGirdi? _hesaplananGirdi;
    /// <summary>
    /// True while `YukleOrnek` fills the controls, so the change events it fires do not trigger one
    /// recalculation per cell.
    /// </summary>
    private bool _yukleniyor;
    /// <summary>
    /// Bold font for group header rows, created on first use in `Goster` and owned by this form.
    /// </summary>
    private Font? _kalinYazi;

    /// <summary>
    /// `KurEkran` must run before `YukleOrnek`, because the latter looks controls up in `_param`
    /// and `_tablo`. `Hesapla(false)` then shows a first result without creating a report record.
    /// </summary>
    public AracForm(IAracTanim arac)
    {
        _arac = arac;
        Text = arac.Ad;
        Size = new Size(1280, 820);
        MinimumSize = new Size(900, 600);
        StartPosition = FormStartPosition.CenterParent;
        Font = new Font("Segoe UI", 9F);
        KurEkran();
        YukleOrnek();
        Hesapla(false);
    }

    protected override void Dispose(bool disposing)
    {
        // Only the bold font is released here; the controls are released by the base class through
        // the `Controls` tree.
        if (disposing) _kalinYazi?.Dispose();
        base.Dispose(disposing);
    }

    /// <summary>Sekmeleri dispose ederek boşalt (eski grafik bitmapleri ve kırılım tablolarının
    /// GDI nesneleri her Hesapla'da birikmesin — GDI kolu sınırlı).</summary>
    private static void SekmeleriBosalt(TabControl sekme, params Control[] koru)
    {
        // Disposing a `TabPage` disposes its child controls too, so each control in `koru` is
        // removed from the page first. This keeps the shared results grid and warnings box alive
        // for reuse.
        var sayfalar = sekme.TabPages.Cast<TabPage>().ToList();
        sekme.TabPages.Clear();
        foreach (var sayfa in sayfalar)
        {
            foreach (var k in koru) sayfa.Controls.Remove(k);
            sayfa.Dispose();
        }
    }

    #region Ekran

    private void KurEkran()
    {
        // Panel1 holds inputs and buttons, Panel2 holds results and charts.
        var kok = new SplitContainer { Dock = DockStyle.Fill, Orientation = Orientation.Vertical };
        Controls.Add(kok);

        // ---- Sol taraf: parametreler + tablolar + düğmeler
        var sol = new TableLayoutPanel { Dock = DockStyle.Fill, AutoScroll = true, ColumnCount = 1, Padding = new Padding(8) };
        kok.Panel1.Controls.Add(sol);
        sol.RowStyles.Add(new RowStyle(SizeType.AutoSize));

        var aciklama = new Label { Text = _arac.Aciklama, AutoSize = true, MaximumSize = new Size(420, 0), ForeColor = Color.FromArgb(60, 60, 60), Margin = new Padding(0, 0, 0, 8) };
        sol.Controls.Add(aciklama);

        // The parameter block exists only when the tool has parameters: column 0 is the label (190
        // px), column 1 the input (150 px), column 2 the unit (70 px).
        if (_arac.Parametreler.Count > 0)
        {
            var tablo = new TableLayoutPanel { ColumnCount = 3, AutoSize = true, Dock = DockStyle.Top, Margin = new Padding(0, 0, 0, 6) };
            tablo.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 190));
            tablo.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 150));
            tablo.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 70));

            // One `ToolTip` instance serves every parameter input.
            var ipucu = new ToolTip();
            int satir = 0;
            foreach (var p in _arac.Parametreler)
            {
                tablo.RowStyles.Add(new RowStyle(SizeType.AutoSize));
                var etiket = new Label { Text = p.Etiket, AutoSize = true, MaximumSize = new Size(185, 0), Anchor = AnchorStyles.Left, Margin = new Padding(0, 6, 4, 4) };
                Control girdi;
                // A parameter with options becomes a drop-down list of `Oge` items (code plus
                // display name); any other parameter is a free text box. Both send changes to
                // `GirdiDegisti`.
                if (p.Secenekler != null)
                {
                    var cb = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 146, Anchor = AnchorStyles.Left };
                    foreach (var s in p.Secenekler)
                        cb.Items.Add(new Oge(s.Item1, s.Item2));
                    cb.SelectedIndexChanged += (_, _) => GirdiDegisti();
                    girdi = cb;
                }
                else
                {
                    var tb = new TextBox { Width = 146, Anchor = AnchorStyles.Left };
                    tb.TextChanged += (_, _) => GirdiDegisti();
                    girdi = tb;
                }
                if (p.Ipucu.Length > 0) ipucu.SetToolTip(girdi, p.Ipucu);
                // If two parameters share a key, both rows are shown but only the later control is
                // kept, read and written.
                _param[p.Anahtar] = girdi;
                var birim = new Label { Text = p.Birim, AutoSize = true, Anchor = AnchorStyles.Left, Margin = new Padding(4, 6, 0, 4) };
                tablo.Controls.Add(etiket, 0, satir);
                tablo.Controls.Add(girdi, 1, satir);
                tablo.Controls.Add(birim, 2, satir);
                satir++;
            }
            sol.Controls.Add(tablo);
        }

        // One fixed 470×230 group per table definition. Columns are not sortable, so the order
        // rows are typed in is the order `GirdiOku` sends them to the tool.
        foreach (var td in _arac.Tablolar)
        {
            var grup = new GroupBox { Text = td.Baslik, Width = 470, Height = 230, Margin = new Padding(0, 4, 0, 6) };
            var dgv = new DataGridView
            {
                Dock = DockStyle.Fill,
                AllowUserToAddRows = true,
                AllowUserToDeleteRows = true,
                RowHeadersVisible = true,
                AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill,
                BackgroundColor = Color.White,
                ColumnHeadersHeight = 34,
                SelectionMode = DataGridViewSelectionMode.CellSelect,
            };
            foreach (var sut in td.Sutunlar)
                dgv.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = sut, SortMode = DataGridViewColumnSortMode.NotSortable });
            // Cell edits and row deletions recalculate. Adding rows has no handler, so a new row
            // counts only once one of its cells gets a value.
            dgv.CellValueChanged += (_, _) => GirdiDegisti();
            dgv.RowsRemoved += (_, _) => GirdiDegisti();
            dgv.KeyDown += (s, e) => TabloKlavye(dgv, e);
            grup.Controls.Add(dgv);
            if (td.Ipucu.Length > 0)
            {
                var ipucu = new Label { Text = td.Ipucu, Dock = DockStyle.Bottom, AutoSize = false, Height = 38, ForeColor = Color.FromArgb(90, 90, 90) };
                grup.Controls.Add(ipucu);
            }
            _tablo[td.Anahtar] = dgv;
            sol.Controls.Add(grup);
        }

        var dugme = new FlowLayoutPanel { AutoSize = true, WrapContents = true, Width = 470, Margin = new Padding(0, 6, 0, 0) };
        _btnHesapla.Text = D.T("Hesapla", "Calculate");
        _btnHesapla.AutoSize = true;
        // Only this button passes `true`, making it the only way a report record is created; the
        // "Sample data" button recalculates with `false`.
        _btnHesapla.Click += (_, _) => Hesapla(true);
        var btnOrnek = new Button { Text = D.T("Örnek veri", "Sample data"), AutoSize = true };
        btnOrnek.Click += (_, _) => { YukleOrnek(); Hesapla(false); };
        var btnKopyala = new Button { Text = D.T("Kopyala", "Copy"), AutoSize = true };
        btnKopyala.Click += (_, _) => Kopyala();
        var btnWord = new Button { Text = D.T("Word'e aktar...", "Export to Word..."), AutoSize = true };
        btnWord.Click += (_, _) => WordYaz();
        _btnRapor.Text = D.T("Rapora ekle", "Add to report");
        _btnRapor.AutoSize = true;
        _btnRapor.Click += (_, _) => RaporaEkle();
        dugme.Controls.AddRange(new Control[] { _btnHesapla, btnOrnek, btnKopyala, btnWord, _btnRapor });
        sol.Controls.Add(dugme);

        _durum.AutoSize = true;
        _durum.MaximumSize = new Size(460, 0);
        _durum.Margin = new Padding(0, 6, 0, 0);
        sol.Controls.Add(_durum);

        // ---- Sağ taraf: sonuçlar + grafikler
        var sag = new SplitContainer { Dock = DockStyle.Fill, Orientation = Orientation.Horizontal };
        kok.Panel2.Controls.Add(sag);
        _sonucSekme.Dock = DockStyle.Fill;
        sag.Panel1.Controls.Add(_sonucSekme);
        _grafikSekme.Dock = DockStyle.Fill;
        sag.Panel2.Controls.Add(_grafikSekme);

        _sonucGrid.Dock = DockStyle.Fill;
        _sonucGrid.ReadOnly = true;
        _sonucGrid.AllowUserToAddRows = false;
        _sonucGrid.RowHeadersVisible = false;
        _sonucGrid.BackgroundColor = Color.White;
        _sonucGrid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells;
        _sonucGrid.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = D.T("Büyüklük", "Quantity"), SortMode = DataGridViewColumnSortMode.NotSortable });
        _sonucGrid.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = D.T("Değer", "Value"), SortMode = DataGridViewColumnSortMode.NotSortable });
        _sonucGrid.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = D.T("Birim", "Unit"), SortMode = DataGridViewColumnSortMode.NotSortable });
        _sonucGrid.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = D.T("Not", "Note"), SortMode = DataGridViewColumnSortMode.NotSortable });

        _uyari.Multiline = true;
        _uyari.ReadOnly = true;
        _uyari.ScrollBars = ScrollBars.Vertical;
        _uyari.Dock = DockStyle.Bottom;
        _uyari.Height = 130;
        _uyari.ForeColor = Color.FromArgb(170, 60, 0);
        _uyari.BackColor = Color.FromArgb(255, 250, 240);

        // The splitters are set on `Load`, once the form has its size. A distance outside the
        // panel limits throws, and the empty catch keeps the default split instead.
        Load += (_, _) =>
        {
            try { kok.SplitterDistance = 500; } catch { }
            // The results pane gets 45% of the right side's height, at least 120 px; for example,
            // height 700 gives 315.
            try { sag.SplitterDistance = Math.Max(120, (int)(sag.Height * 0.45)); } catch { }
        };
    }

    /// <summary>Panoyla dışarıdan yapıştırma ve klavye ile silme, Excel-benzeri.</summary>
    private static void TabloKlavye(DataGridView dgv, KeyEventArgs e)
    {
        // Ctrl+V pastes tab-separated clipboard text starting at the current cell, or at row 0,
        // column 0 when there is no current cell.
        if (e.Control && e.KeyCode == Keys.V)
        {
            try
            {
                string pano = Clipboard.GetText();
                if (string.IsNullOrEmpty(pano)) return;
                // CR is stripped and lines are split on LF, so both CRLF and LF clipboard text
                // paste. Trailing newlines add no row; an empty line inside the block keeps its row.
                var satirlar = pano.Replace("\r", "").TrimEnd('\n').Split('\n');
                int r = dgv.CurrentCell?.RowIndex ?? 0;
                int c = dgv.CurrentCell?.ColumnIndex ?? 0;
                for (int i = 0; i < satirlar.Length; i++)
                {
                    // Rows are added until the target index exists and is not the new-row
                    // placeholder, so a paste running past the last row grows the grid.
                    var hucre = satirlar[i].Split('\t');
                    while (r + i >= dgv.Rows.Count || dgv.Rows[r + i].IsNewRow) dgv.Rows.Add();
                    if (r + i >= dgv.Rows.Count) dgv.Rows.Add();
                    // Fields beyond the last column are dropped: pasting five fields at column 2
                    // of a four-column grid writes only columns 2 and 3.
                    for (int j = 0; j < hucre.Length && c + j < dgv.Columns.Count; j++)
                        dgv.Rows[r + i].Cells[c + j].Value = hucre[j].Trim();
                }
                e.Handled = true;
            }
            catch { }
        }
        else if (e.KeyCode == Keys.Delete)
        {
            // Delete blanks the selected values but keeps the rows. Each assignment raises
            // `CellValueChanged` and therefore `GirdiDegisti`.
            foreach (DataGridViewCell hucre in dgv.SelectedCells)
                if (!hucre.OwningRow.IsNewRow) hucre.Value = null;
        }
    }

    #endregion

    /// <summary>
    /// Drop-down item: the list displays `Ad` through `ToString`, while `Kod` is the value read
    /// into the input and matched by `ParamYaz`.
    /// </summary>
    private sealed class Oge
    {
        public Oge(string kod, string ad) { Kod = kod; Ad = ad; }
        public string Kod { get; }
        public string Ad { get; }
        public override string ToString() => Ad;
    }

    #region Veri aktarma

    /// <summary>
    /// Parameters take their values from `AracGirdi.Varsayilan`, with "" for keys it lacks, and
    /// each table's rows are replaced by its sample rows. Callers run `Hesapla` once afterwards.
    /// </summary>
    private void YukleOrnek()
    {
        _yukleniyor = true;
        try
        {
            var o = AracGirdi.Varsayilan(_arac);
            foreach (var p in _arac.Parametreler)
                ParamYaz(p, o.P.TryGetValue(p.Anahtar, out var v) ? v : "");
            foreach (var td in _arac.Tablolar)
            {
                var g = _tablo[td.Anahtar];
                g.Rows.Clear();
                foreach (var satir in td.OrnekSatirlar)
                    g.Rows.Add(satir.Cast<object>().ToArray());
            }
        }
        finally { _yukleniyor = false; }

        _hesaplananGirdi = null;   // girdi yeniden doldu: elimizdeki rapor kaydı bayat olmuş olabilir
    }

    /// <summary>
    /// For a drop-down, the item whose `Kod` equals the value is selected. An unmatched value, such
    /// as "", falls back to the first item; an empty list stays unselected. Resetting to -1 first
    /// keeps an earlier choice from surviving a failed match.
    /// </summary>
    private void ParamYaz(ParamTanim p, string deger)
    {
        var kontrol = _param[p.Anahtar];
        if (kontrol is ComboBox cb)
        {
            cb.SelectedIndex = -1;
            for (int i = 0; i < cb.Items.Count; i++)
                if (cb.Items[i] is Oge o && o.Kod == deger) { cb.SelectedIndex = i; break; }
            if (cb.SelectedIndex < 0 && cb.Items.Count > 0) cb.SelectedIndex = 0;
        }
        else kontrol.Text = deger;
    }

    /// <summary>
    /// Reads a drop-down as its selected `Kod`, or "" with nothing selected, and a text box as
    /// trimmed text. Each table row except the new-row placeholder becomes an array with exactly
    /// one entry per defined column. Blank rows are kept, with "" in every entry.
    /// </summary>
    private AracGirdi GirdiOku()
    {
        var g = new AracGirdi();
        foreach (var p in _arac.Parametreler)
        {
            var kontrol = _param[p.Anahtar];
            g.P[p.Anahtar] = kontrol is ComboBox cb ? (cb.SelectedItem as Oge)?.Kod ?? "" : kontrol.Text.Trim();
        }
        foreach (var td in _arac.Tablolar)
        {
            var dgv = _tablo[td.Anahtar];
            var liste = new List<string[]>();
            foreach (DataGridViewRow r in dgv.Rows)
            {
                if (r.IsNewRow) continue;
                var dizi = new string[td.Sutunlar.Length];
                for (int i = 0; i < dizi.Length; i++)
                    dizi[i] = Convert.ToString(r.Cells[i].Value, System.Globalization.CultureInfo.CurrentCulture)?.Trim() ?? "";
                liste.Add(dizi);
            }
            g.T[td.Anahtar] = liste;
        }
        return g;
    }

    /// <summary>
    /// Non-live tools only refresh the status line, which turns orange once the input differs from
    /// the last Calculate.
    /// </summary>
    private void GirdiDegisti()
    {
        if (_yukleniyor) return;
        if (_arac.Canli)
            Hesapla(false);
        else
            DurumYaz();
    }

    /// <summary>
    /// When reading or computing throws, the message replaces the warnings text, while `_cikti`,
    /// the drawn results and `_hesaplananGirdi` keep their earlier values. `DurumYaz` runs on both
    /// paths.
    /// </summary>
    private void Hesapla(bool kullanici)
    {
        try
        {
            var girdi = GirdiOku();
            _cikti = _arac.Hesapla(girdi);
            if (kullanici) _hesaplananGirdi = girdi.Kopya();   // raporda/WORD'de bire bir aynı kullanılacak
            Goster();
        }
        catch (Exception ex)
        {
            _uyari.Text = D.T("Hesap sırasında hata: ", "Error during calculation: ") + ex.Message;
        }
        DurumYaz();
    }

    /// <summary>O anki girdi, rapora/WORD'e girmiş hesabın girdisiyle bire bir aynı mı?</summary>
    private bool Guncel()
    {
        // Compares the `Damga` of a fresh read of the controls with that of the stored input. Any
        // exception counts as not current.
        if (_hesaplananGirdi is null) return false;
        try { return GirdiOku().Damga() == _hesaplananGirdi.Damga(); }
        catch { return false; }
    }

    /// <summary>
    /// Three states: no record (grey), input changed since Calculate (orange), or current (green).
    /// In the current state, the wording depends on whether the store already holds a record with
    /// this tool's key, checked by key alone.
    /// </summary>
    private void DurumYaz()
    {
        if (_hesaplananGirdi is null)
        {
            _durum.Text = D.T("Rapor kaydı: yok — rapora girmesi için önce Hesapla'ya basın.", "Report record: none — press Calculate for it to enter the report.");
            _durum.ForeColor = Color.FromArgb(120, 120, 120);
        }
        else if (!Guncel())
        {
            _durum.Text = D.T("Girdi Hesapla'dan sonra değişti: ekrandaki sonuç güncel değil; rapora/Word'e girmesi için yeniden Hesapla'ya basın.", "Input changed since Calculate: the result on screen is not current; press Calculate again before it can enter the report/Word.");
            _durum.ForeColor = Color.FromArgb(170, 60, 0);
        }
        else
        {
            bool eklendi = AracKayitDeposu.Liste.Any(k => k.AracAnahtari == _arac.Anahtar);
            _durum.Text = eklendi ? D.T("Hesaplandı — rapora eklendi.", "Calculated — added to the report.") : D.T("Hesaplandı — rapora eklenebilir.", "Calculated — can be added to the report.");
            _durum.ForeColor = Color.FromArgb(30, 110, 40);
        }
    }

    /// <summary>
    /// A group header row is inserted whenever `Grup` differs from the previous result's. An empty
    /// group only resets the comparison: groups "A", "A", "", "B" give header A, two rows, one
    /// plain row, header B, one row. A group that comes back later gets a second header.
    /// </summary>
    private void Goster()
    {
        var c = _cikti;
        if (c is null) return;

        _sonucGrid.Rows.Clear();
        string? onceki = null;
        foreach (var s in c.Sonuclar)
        {
            if (s.Grup != onceki)
            {
                onceki = s.Grup;
                if (onceki.Length > 0)
                {
                    int r = _sonucGrid.Rows.Add(onceki, "", "", "");
                    // Created once and reused by every later header row.
                    _sonucGrid.Rows[r].DefaultCellStyle.Font = _kalinYazi ??= new Font(Font, FontStyle.Bold);
                    _sonucGrid.Rows[r].DefaultCellStyle.BackColor = Color.FromArgb(235, 240, 248);
                }
            }
            _sonucGrid.Rows.Add(s.Ad, s.Deger, s.Birim, s.Not);
        }
        var satirlar = new List<string>();
        foreach (var u in c.Uyarilar) satirlar.Add("! " + u);
        foreach (var n in c.Notlar) satirlar.Add("- " + n);
        _uyari.Text = string.Join(Environment.NewLine, satirlar);

        // Önceki hesabın sekme içeriği (kırılım tabloları, grafik bitmapleri) GDI nesneleri tutar;
        // yenileri eklenmeden önce eski sekmeler dispose edilir.
        SekmeleriBosalt(_sonucSekme, _sonucGrid, _uyari);
        // The results page is rebuilt each time and receives the shared grid and warnings box
        // detached by `SekmeleriBosalt`.
        var sekmeSonuc = new TabPage(D.T("Sonuçlar", "Results"));
        sekmeSonuc.Controls.Add(_sonucGrid);
        sekmeSonuc.Controls.Add(_uyari);
        _sonucSekme.TabPages.Add(sekmeSonuc);
        foreach (var t in c.Tablolar)
        {
            // Tab titles keep at most the first 28 characters.
            var sayfa = new TabPage(t.Baslik.Length > 28 ? t.Baslik[..28] : t.Baslik);
            var dgv = new DataGridView { Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false, RowHeadersVisible = false, BackgroundColor = Color.White, AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells };
            foreach (var s in t.Sutunlar) dgv.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = s, SortMode = DataGridViewColumnSortMode.NotSortable });
            foreach (var satir in t.Satirlar) dgv.Rows.Add(satir.Cast<object>().ToArray());
            sayfa.Controls.Add(dgv);
            _sonucSekme.TabPages.Add(sayfa);
        }

        // The selected chart position is restored when the new output has at least that many
        // charts, so the same chart stays in view across recalculations.
        int eskiIndeks = _grafikSekme.SelectedIndex;
        SekmeleriBosalt(_grafikSekme);
        foreach (var g in c.Grafikler)
        {
            var sayfa = new TabPage(g.Baslik.Length > 28 ? g.Baslik[..28] : g.Baslik);
            sayfa.Controls.Add(new GrafikPanel { Dock = DockStyle.Fill, Grafik = g });
            _grafikSekme.TabPages.Add(sayfa);
        }
        if (eskiIndeks >= 0 && eskiIndeks < _grafikSekme.TabPages.Count) _grafikSekme.SelectedIndex = eskiIndeks;
    }

    /// <summary>
    /// Copies the text of the last output, whether or not it came from a Calculate click or matches
    /// the current input.
    /// </summary>
    private void Kopyala()
    {
        if (_cikti is null) return;
        try { Clipboard.SetText(_cikti.Metin(_arac.Ad)); _durum.Text = D.T("Sonuçlar panoya kopyalandı.", "Results copied to the clipboard."); }
        catch (Exception ex) { QuadeLin.Ortak.Mesaj.Show(ex.Message); }
    }

    /// <summary>Rapora/Word'e bakan TÜM girdileri kapılar: güncel (en az bir Hesapla edilmiş, girmeden
    /// sonra değişmemiş) hesap zorunlu.</summary>
    private bool HesaplanmisMi()
    {
        // Refuses when Calculate was never pressed, when there is no output, or when the output
        // reports no result.
        if (_hesaplananGirdi is null || _cikti is null || !_cikti.Hesaplandi)
        {
            QuadeLin.Ortak.Mesaj.Show(this,
                D.T("Bu araç için henüz Hesapla'ya basılmadı (veya hesap sonuç üretmedi). Rapora/Word'e girmesi için önce Hesapla'ya basın.", "Calculate has not been pressed for this tool yet (or it produced no result). Press Calculate before it can enter the report/Word."),
                _arac.Ad, MessageBoxButtons.OK, MessageBoxIcon.Information);
            return false;
        }
        if (!Guncel())
        {
            QuadeLin.Ortak.Mesaj.Show(this,
                D.T("Girdi Hesapla'dan sonra değişti; güncel olmayan sonuç rapora girmez. Yeniden Hesapla'ya basın.", "The input changed after Calculate; a stale result does not enter the report. Press Calculate again."),
                _arac.Ad, MessageBoxButtons.OK, MessageBoxIcon.Information);
            return false;
        }
        return true;
    }

    /// <summary>
    /// The record stores the input from the last Calculate, not `_cikti`. `DurumYaz` afterwards
    /// switches the status line to the "added" wording.
    /// </summary>
    private void RaporaEkle()
    {
        if (!HesaplanmisMi()) return;
        AracKayitDeposu.Ekle(new AracRaporKaydi
        {
            AracAnahtari = _arac.Anahtar,
            Baslik = _arac.Ad,
            Girdi = _hesaplananGirdi!.Kopya(),   // raporun/WORD'ün yeniden hesapladığı girdi
        });
        DurumYaz();
        // The count shown is the store's total number of records across all tools.
        QuadeLin.Ortak.Mesaj.Show(this, D.F("{0} rapora eklendi ({1} araç kaydı). Toplu Word çıktısı: Araçlar menüsü → 'Eklenen Hesapları Word'e Yaz'.", "{0} added to the report ({1} tool record(s)). Combined Word output: Tools menu → 'Write Added Calculations to Word'.", _arac.Ad, AracKayitDeposu.Liste.Count), _arac.Ad, MessageBoxButtons.OK, MessageBoxIcon.Information);
    }

    /// <summary>
    /// Exports only this tool's current calculation to a file the user picks, defaulting to the
    /// tool key plus ".docx". Cancelling returns silently, and charts are rendered as 1100×720 PNG
    /// images.
    /// </summary>
    private void WordYaz()
    {
        if (!HesaplanmisMi()) return;
        using var sd = new SaveFileDialog
        {
            Filter = D.T("Word belgesi (*.docx)|*.docx", "Word document (*.docx)|*.docx"),
            FileName = _arac.Anahtar + ".docx",
        };
        if (sd.ShowDialog(this) != DialogResult.OK) return;
        try
        {
            AracWord.Yaz(new[] { new AracRaporKaydi { AracAnahtari = _arac.Anahtar, Baslik = _arac.Ad, Girdi = _hesaplananGirdi!.Kopya() } },
                sd.FileName, t => GrafikCizici.Png(t, 1100, 720), _arac.Ad);
            QuadeLin.Ortak.Mesaj.Show(this, D.T("Word dosyası yazıldı.", "Word file written."), _arac.Ad, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
        catch (Exception ex) { QuadeLin.Ortak.Mesaj.Show(this, D.T("Word yazılamadı: ", "Could not write Word: ") + ex.Message, _arac.Ad, MessageBoxButtons.OK, MessageBoxIcon.Warning); }
    }

    #endregion
}
