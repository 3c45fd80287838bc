/*
 * Shows a modal pre-check before a report is produced and returns whether the caller should go on.
 * Goster only reads the counts, flags and findings of the given RaporOnKontrol. A clean result
 * returns true without any window. Otherwise it builds a form with a coloured severity badge, an
 * explanatory text, a findings grid and two buttons. Only the continue button yields true; Enter,
 * Esc, Vazgeç or closing the window all yield false.
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using QuadeLin.Cizim;

namespace QuadeLin.Ortak
{
    /// <summary>
    /// Rapor çıkarmadan ÖNCE gösterilen ön kontrol; tüm modüllerde aynıdır.
    /// Ne hesap çalışır ne proje değişir; pencere kapatılırsa belge üretilmez.
    /// </summary>
    internal static class OrtakRaporOnKontrolPenceresi
    {
        public static bool Goster(IWin32Window sahip, string modulAdi, RaporOnKontrol k)
        {
            // A clean check skips the window entirely and lets the report proceed.
            if (k.Temiz) return true;
            // Any error gives a red "HATA VAR" badge; warnings alone give an amber "UYARI".
            bool hataVar = k.HataSayisi > 0;
            using var f = new Form
            {
                Text = OrtakDil.Metin(modulAdi + " — rapor ön kontrolü"),
                StartPosition = FormStartPosition.CenterParent,
                FormBorderStyle = FormBorderStyle.Sizable,
                MinimizeBox = false, MaximizeBox = false, ShowInTaskbar = false,
                ClientSize = new Size(760, 560), MinimumSize = new Size(640, 460),
                BackColor = Color.White, Font = new Font("Segoe UI", 9f)
            };
            Label baslik = new Label
            {
                Text = OrtakDil.Metin(hataVar ? "HATA VAR" : "UYARI"), ForeColor = Color.White,
                BackColor = hataVar ? Color.FromArgb(176, 38, 24) : Color.FromArgb(196, 120, 0),
                Font = new Font("Segoe UI", 10f, FontStyle.Bold), TextAlign = ContentAlignment.MiddleCenter,
                Location = new Point(16, 14), Size = new Size(150, 30)
            };
            // Builds three paragraphs separated by blank lines: the rule, the error and warning
            // counts filled into the format string, and the consequence of continuing.
            Label ciddiUyari = new Label
            {
                AutoSize = false, Location = new Point(16, 56), Size = new Size(728, 150),
                Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right,
                Text = string.Join("\r\n\r\n", new[]
                {
                    OrtakDil.Metin("KURAL — hata ya da eksik bulunan bir hesapla üretilen rapor YETERSİZ bir tasarımı anlatır; uyarının duracağı yer belgenin üretildiği andır."),
                    string.Format(OrtakDil.Metin("ÖLÇÜ — {0}: {1} hata, {2} uyarı bulundu."), OrtakDil.Metin(modulAdi), k.HataSayisi, k.UyariSayisi),
                    OrtakDil.Metin("SONUÇ — rapor yine de alınabilir; ancak bu hâliyle belge eksik/yetersiz olabilir. Karar sizindir; program kararınızı engellemez, hiçbir değeri değiştirmez.")
                })
            };
            Label tabloBaslik = new Label
            {
                Text = OrtakDil.Sec("Döküm:", "Breakdown:"), AutoSize = true, Location = new Point(16, 212),
                Font = new Font("Segoe UI", 9f, FontStyle.Bold)
            };
            // Döküm bir tablodur: bulgu satır boyunca sarılır.
            {
                // The grid is read-only, and its rows grow to fit wrapped text. It is anchored on
                // all four sides, so it takes the extra space when the form is resized, while the
                // controls below stay pinned to the bottom.
                var tablo = new DataGridView
                {
                    ReadOnly = true, AllowUserToAddRows = false, AllowUserToDeleteRows = false,
                    AllowUserToResizeRows = false, RowHeadersVisible = false, MultiSelect = false,
                    SelectionMode = DataGridViewSelectionMode.FullRowSelect, BackgroundColor = Color.White,
                    BorderStyle = BorderStyle.FixedSingle, EnableHeadersVisualStyles = false,
                    ColumnHeadersDefaultCellStyle = { BackColor = Color.White, Font = new Font("Segoe UI", 9f, FontStyle.Bold) },
                    AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCells,
                    DefaultCellStyle = { WrapMode = DataGridViewTriState.True },
                    ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing,
                    GridColor = Color.Black, CellBorderStyle = DataGridViewCellBorderStyle.Single,
                    Location = new Point(16, 234), Size = new Size(728, 250),
                    Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right
                };
                tablo.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = OrtakDil.Metin("Önem"), Width = 80 });
                tablo.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = OrtakDil.Metin("Bölüm"), Width = 150 });
                bool eksikVeriVar = k.EksikVeriVar;
                // With the missing-data columns, the fill weights are 40, 22, 28 and 28, so the
                // finding gets 40 of 118 parts of the width left after the fixed 80 and 150 pixel
                // columns. Without those columns, the finding fills that whole remainder.
                tablo.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = OrtakDil.Metin("Bulgu"), AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill, FillWeight = eksikVeriVar ? 40 : 100 });
                if (eksikVeriVar)
                {
                    tablo.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = OrtakDil.Metin("Eksik alan"), AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill, FillWeight = 22f });
                    tablo.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = OrtakDil.Metin("Neden gerekli"), AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill, FillWeight = 28f });
                    tablo.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = OrtakDil.Metin("Nereden girilir"), AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill, FillWeight = 28f });
                }
                // Findings are sorted by the order of the Seviye enum. OrderBy is stable, so
                // findings of the same level keep their original order.
                foreach (var bulgu in k.Bulgular.OrderBy(x => x.Seviye))
                {
                    // The number of row values must match the column count, so the six-value form
                    // is used only when the three extra columns exist.
                    int ridx = eksikVeriVar
                        ? tablo.Rows.Add(OrtakDil.Metin(bulgu.Seviye == OnKontrolSeviye.Hata ? "HATA" : "UYARI"), OrtakDil.Metin(bulgu.Bolum), OrtakDil.Metin(bulgu.Mesaj), OrtakDil.Metin(bulgu.EksikAlan), OrtakDil.Metin(bulgu.Neden), OrtakDil.Metin(bulgu.Nereden))
                        : tablo.Rows.Add(OrtakDil.Metin(bulgu.Seviye == OnKontrolSeviye.Hata ? "HATA" : "UYARI"), OrtakDil.Metin(bulgu.Bolum), OrtakDil.Metin(bulgu.Mesaj));
                    // Only the severity cell is coloured and bolded, using the same red or amber
                    // as the badge.
                    tablo.Rows[ridx].Cells[0].Style.ForeColor = bulgu.Seviye == OnKontrolSeviye.Hata ? Color.FromArgb(176, 38, 24) : Color.FromArgb(196, 120, 0);
                    tablo.Rows[ridx].Cells[0].Style.Font = new Font("Segoe UI", 9f, FontStyle.Bold);
                }
                tablo.ClearSelection();
                var dipNot = new Label
                {
                    Text = OrtakDil.Metin("Ön kontrol HESAP YAPMAZ; yalnız mevcut girdi ve sonuçları okur. Rapora eklenmez."),
                    ForeColor = Color.DimGray, Font = new Font("Segoe UI", 8f), AutoSize = false,
                    Location = new Point(16, 490), Size = new Size(470, 18),
                    Anchor = AnchorStyles.Bottom | AnchorStyles.Left
                };
                // Its DialogResult of Yes is the only result that makes Goster return true.
                var devamTablo = new Button
                {
                    Text = OrtakDil.Metin("Yine de devam et"), DialogResult = DialogResult.Yes,
                    Size = new Size(140, 32), Location = new Point(16, 516),
                    Anchor = AnchorStyles.Bottom | AnchorStyles.Left, FlatStyle = FlatStyle.System
                };
                var vazgecTablo = new Button
                {
                    Text = OrtakDil.Metin("Vazgeç"), DialogResult = DialogResult.Cancel,
                    Size = new Size(120, 32), Location = new Point(624, 516),
                    Anchor = AnchorStyles.Bottom | AnchorStyles.Right,
                    BackColor = Color.FromArgb(30, 82, 150), ForeColor = Color.White, FlatStyle = FlatStyle.Flat
                };
                vazgecTablo.FlatAppearance.BorderSize = 0;
                f.Controls.AddRange(new Control[] { baslik, ciddiUyari, tabloBaslik, tablo, dipNot, devamTablo, vazgecTablo });
                // Enter and Esc both map to Vazgeç, so a keystroke never continues by accident;
                // the user must click the continue button.
                f.AcceptButton = vazgecTablo; f.CancelButton = vazgecTablo;
                // Closing the form with its title-bar button also returns a result other than Yes,
                // so the caller produces no document.
                return f.ShowDialog(sahip) == DialogResult.Yes;
            }
        }
    }
}
