/*
 * A dialog for editing a rainfall time series as a two-column grid of time in days and intensity
 * in mm/h, which it converts to and from a list of YagisNoktasi that stores intensity in m/s. The
 * constructor fills the grid from the given points, sorted by time. The Üret button can overwrite
 * the grid with a generated block series. Tamam parses and checks the grid through OkuIzgara, and
 * only if every row passes does it store the sorted list in Sonuc and close with DialogResult.OK.
 * Messages go to a yellow panel that stays hidden while it has no text.
 */
using System.Globalization;
using QuadeLin.Ortak;
using QuadeLin.Garnerex.Domain;

namespace QuadeLin.Garnerex.Ui;

/// <summary>
/// Denel mod için zaman–yağış (hiyetograf) veri girişi. Kullanıcı zaman–şiddet çiftlerini
/// tabloya yazar ya da basit bir blok seri üretir. Onaylanınca geçerli satırlar zamana göre
/// sıralanır ve <see cref="Sonuc"/> olarak döner.
/// </summary>
public sealed class YagisSerisiPenceresi : Form
{
    /// <summary>
    /// Empty until a successful Tamam, so a cancelled dialog returns an empty list rather than the
    /// input points.
    /// </summary>
    public List<YagisNoktasi> Sonuc { get; private set; } = [];

    private readonly DataGridView _izgara;
    private readonly DataGridViewTextBoxColumn _colZaman;
    private readonly DataGridViewTextBoxColumn _colSiddet;
    private readonly TextBox _kutuSure;
    private readonly TextBox _kutuDoruk;
    private readonly TextBox _kutuDoruSure;
    private readonly Panel _mesajPanel;
    private readonly Label _mesajKutu;

    public YagisSerisiPenceresi(IEnumerable<YagisNoktasi> mevcut)
    {
        // --[1]-- Denetim ağacı.
        BackColor = Color.FromArgb(247, 248, 250);
        Text = "Zaman–Yağış Serisi (denel)";
        StartPosition = FormStartPosition.CenterParent;
        FormBorderStyle = FormBorderStyle.Sizable;
        MinimizeBox = false;
        MaximizeBox = false;
        ShowInTaskbar = false;
        ShowIcon = false;
        AutoScaleDimensions = new SizeF(7f, 15f);
        AutoScaleMode = AutoScaleMode.Font;
        Font = Tema.Govde();
        MinimumSize = new Size(560, 460);
        ClientSize = new Size(560, 500);

        var baslik = new Label { Text = "Zaman–yağış serisi — denel algoritma",
            Dock = DockStyle.Top, Height = 34, Font = new Font(Tema.AileBasligi, 10f),
            ForeColor = Color.FromArgb(28, 86, 148), Padding = new Padding(12, 8, 0, 0) };
        var ust = new Label { Text = "Hypdrain v10 RainDataDialog'un ilk sürümünden uyarlandı: zaman→yağış eşleşmesi + lineer "
                + "doğrusal yorumlama (lerp). Satırlara zaman (gün) ve şiddet (mm/sa) değerlerini girin; her satır bir denel noktadır. "
                + "Yağış iki denel noktasının ortasında doğrusal yorumlanır; zaman çerçevenin dışında kalırsa uç değer geçerli olur.",
            Dock = DockStyle.Top, Height = 62, ForeColor = Color.FromArgb(118, 126, 136),
            Padding = new Padding(12, 2, 12, 0) };

        _izgara = new DataGridView
        {
            Dock = DockStyle.Fill, BackgroundColor = Color.White,
            AllowUserToAddRows = true, AllowUserToDeleteRows = true, ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize,
            RowHeadersVisible = false, ColumnHeadersDefaultCellStyle = { Font = new Font(Tema.AileBasligi, 9f) },
            EnableHeadersVisualStyles = false,
            AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill,
        };
        _colZaman = new DataGridViewTextBoxColumn { HeaderText = "Zaman (gün)", Name = "zaman" };
        _colSiddet = new DataGridViewTextBoxColumn { HeaderText = "Şiddet (mm/sa)", Name = "siddet" };
        _izgara.Columns.AddRange(_colZaman, _colSiddet);

        // Intensities are stored in m/s and shown in mm/h. 1 mm/h is 0.001 m per 3600 s, so the
        // factor is 3.6e6: for example, 1.389e-5 m/s shows as 50.
        foreach (var n in YagisSerisiHesap.Temiz(mevcut).OrderBy(x => x.ZamanGun))
        {
            _ = _izgara.Rows.Add(n.ZamanGun.ToString("G", OrtakDil.Kultur),
                (n.QMs * 3.6e6).ToString("G", OrtakDil.Kultur));
        }

        var ekler = new GroupBox { Text = "Örnek üret ve düzenle", Dock = DockStyle.Bottom, Height = 64,
            Padding = new Padding(8, 4, 8, 4) };
        var panel = new FlowLayoutPanel { Dock = DockStyle.Fill, WrapContents = false };
        panel.Controls.Add(new Label { Text = "Doruk şiddeti (mm/sa):", AutoSize = true, Margin = new Padding(6, 5, 4, 0) });
        _kutuDoruk = new TextBox { Text = 50.ToString(CultureInfo.InvariantCulture), Width = 60 };
        panel.Controls.Add(_kutuDoruk);
        panel.Controls.Add(new Label { Text = "Doruk konumu (dk):", AutoSize = true, Margin = new Padding(6, 5, 4, 0) });
        _kutuDoruSure = new TextBox { Text = 15.ToString(CultureInfo.InvariantCulture), Width = 60 };
        panel.Controls.Add(_kutuDoruSure);
        panel.Controls.Add(new Label { Text = "Toplam süre (dk):", AutoSize = true, Margin = new Padding(6, 5, 4, 0) });
        _kutuSure = new TextBox { Text = 60.ToString(CultureInfo.InvariantCulture), Width = 60 };
        panel.Controls.Add(_kutuSure);
        var uret = new Button { Text = "Üret", Width = 110, Height = 26, Margin = new Padding(10, 0, 0, 0) };
        // The minute boxes are divided by 1440 to get days. With the defaults, 15 min gives
        // 0.01042 days and 60 min gives 0.04167 days.
        uret.Click += (_, _) =>
        {
            var doruk = Sayi(_kutuDoruk.Text);
            var dorukSure = Sayi(_kutuDoruSure.Text) / 1440.0;
            var toplam = Sayi(_kutuSure.Text) / 1440.0;
            // Only NaN, a negative peak and a non-positive peak duration are rejected here. Any
            // message stops the update and leaves the grid as it was.
            if (double.IsNaN(doruk) || double.IsNaN(dorukSure) || double.IsNaN(toplam) || doruk < 0 || dorukSure <= 0)
            { Mesaj(OrtakDil.C("Süre ve doruk şiddeti pozitif olmalı; doruk konumu 0–toplam arasında.")); return; }

            // Blok hiyetograf: sabit şiddet, ardından sıfır.
            var taslak = new List<YagisNoktasi>
            {
                new() { ZamanGun = 0, QMs = doruk / 3.6e6 },
                new() { ZamanGun = dorukSure, QMs = doruk / 3.6e6 },
                new() { ZamanGun = dorukSure + 0.001, QMs = 0 },
            };
            // The closing zero point is added only if the total lies beyond the drop at dorukSure
            // + 0.001 days (about 1.44 min). With the defaults, 0.04167 > 0.01142, so four points
            // result: 0 and 0.01042 at 50 mm/h, then 0.01142 and 0.04167 at 0.
            if (toplam > dorukSure + 0.001)
            {
                taslak.Add(new YagisNoktasi { ZamanGun = toplam, QMs = 0 });
            }

            // This replaces every existing row, including ones the user typed.
            YaziIzgara(taslak);
            Mesaj(null);
        };
        panel.Controls.Add(uret);
        ekler.Controls.Add(panel);

        _mesajPanel = new Panel { Dock = DockStyle.Bottom, Height = 40, BackColor = Color.FromArgb(255, 244, 204),
            Padding = new Padding(10, 4, 10, 4), Visible = false };
        _mesajKutu = new Label { Dock = DockStyle.Fill, ForeColor = Color.FromArgb(120, 75, 0) };

        var alt = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 44, FlowDirection = FlowDirection.RightToLeft,
            Padding = new Padding(8, 8, 8, 0) };
        // Önce eklenen en sağda.
        var iptal = new Button { Text = "Vazgeç", Width = 90, Height = 28, DialogResult = DialogResult.Cancel };
        var tamam = new Button { Text = "Tamam", Width = 120, Height = 28, BackColor = Color.FromArgb(39, 120, 181),
            ForeColor = Color.White, FlatStyle = FlatStyle.Flat, Font = new Font(Tema.AileBasligi, 9f),
            UseVisualStyleBackColor = false };
        tamam.FlatAppearance.BorderSize = 0;
        tamam.Click += TamamTikla;
        var temizle = new Button { Text = "Tabloyu temizle", Width = 170, Height = 28 };
        // Only the rows are cleared, so the columns stay, and any shown message is hidden.
        temizle.Click += (_, _) => { _izgara.Rows.Clear(); Mesaj(null); };

        // Enter triggers Tamam, and Esc triggers Vazgeç through its DialogResult.Cancel.
        AcceptButton = tamam; CancelButton = iptal;
        alt.Controls.Add(iptal); alt.Controls.Add(tamam); alt.Controls.Add(temizle);
        _mesajPanel.Controls.Add(_mesajKutu);
        // Docking is laid out from the last-added control first. So baslik, then ust, take the
        // top, alt, the message panel and ekler stack from the bottom up, and the grid, added
        // first, fills what is left.
        Controls.Add(_izgara); Controls.Add(ekler); Controls.Add(_mesajPanel); Controls.Add(alt);
        Controls.Add(ust); Controls.Add(baslik);
    }

    /// <summary>
    /// The points are sorted by time before writing. The mm/h conversion matches the constructor,
    /// so a round trip through OkuIzgara gives back the same m/s values up to the "G" formatting.
    /// </summary>
    private void YaziIzgara(IEnumerable<YagisNoktasi> d)
    {
        _izgara.Rows.Clear();
        foreach (var n in d.OrderBy(x => x.ZamanGun))
        {
            _ = _izgara.Rows.Add(n.ZamanGun.ToString("G", OrtakDil.Kultur),
                (n.QMs * 3.6e6).ToString("G", OrtakDil.Kultur));
        }
    }

    /// <summary>
    /// Returns null and fills d with the points sorted by time when every row is valid. Otherwise
    /// it returns a message for the first bad row, and the caller ignores d.
    /// </summary>
    private string? OkuIzgara(out List<YagisNoktasi> d)
    {
        d = [];
        foreach (DataGridViewRow r in _izgara.Rows)
        {
            // The grid's empty add-row is skipped, because AllowUserToAddRows keeps it at the end.
            if (r.IsNewRow) { continue; }

            var zg = Sayi(r.Cells[_colZaman.Index].Value?.ToString());
            var s = Sayi(r.Cells[_colSiddet.Index].Value?.ToString());
            // A row where both cells are blank or unparseable counts as empty and is skipped, not
            // reported.
            if (double.IsNaN(zg) && double.IsNaN(s)) { continue; }
            // A row with only one readable value, or any negative value, fails. The message shows
            // the 1-based row index, so row 0 is reported as "Satır 1".
            if (double.IsNaN(zg) || double.IsNaN(s) || zg < 0 || s < 0)
            { return OrtakDil.K("Satır {0}: zaman ve şiddet ≥ 0 olmalı.", r.Index + 1); }

            d.Add(new YagisNoktasi { ZamanGun = zg, QMs = s / 3.6e6 });
        }

        // Duplicate times are kept. OrderBy is stable, so rows with the same time stay in grid
        // order.
        d = d.OrderBy(x => x.ZamanGun).ToList();
        return null;
    }

    private void TamamTikla(object? _, EventArgs __)
    {
        var hata = OkuIzgara(out var d);
        if (hata is not null) { Mesaj(hata); return; }

        // Sonuc is set only after a clean read, so a failed attempt keeps the earlier value.
        Sonuc = d;
        DialogResult = DialogResult.OK;
        Close();
    }

    /// <summary>
    /// Passing null or an empty string hides the panel and clears its text.
    /// </summary>
    private void Mesaj(string? metin)
    {
        _mesajPanel.Visible = !string.IsNullOrEmpty(metin);
        _mesajKutu.Text = metin ?? string.Empty;
    }

    /// <summary>
    /// Commas are turned into dots before an invariant-culture parse, so "1,5" and "1.5" both give
    /// 1.5. A string with both separators, such as "1.234,5", becomes "1.234.5" and fails. Any
    /// failure, including null, returns NaN, which callers test with double.IsNaN.
    /// </summary>
    private static double Sayi(string? s) =>
        double.TryParse((s ?? string.Empty).Trim().Replace(',', '.'), NumberStyles.Float,
            CultureInfo.InvariantCulture, out var v) ? v : double.NaN;
}
