/*
 * Shows an import preview for a parsed Excel wall list and returns the rows the user ticks. The
 * constructor builds a header with the shared block values and warnings, and a grid with one row
 * per wall that keeps the source row in Tag. It also adds a detail box for the current row, a
 * summary label and the buttons. Checkbox edits go through SayiyiGuncelle, which rebuilds the
 * selection count. The import button stores the ticked importable rows in Secilenler and closes
 * with OK, while Vazgeç closes with Cancel and leaves Secilenler empty.
 */
using System.Drawing;
using System.Windows.Forms;
using QuadeLin.Ortak;
using BrireVio.RetainingStructures;

namespace BrireVio.RetainingStructures;

/// <summary>Excel'den okunmuş istinat-duvarı listesinin aktarım önizlemesi.
/// İçe Aktar ile açılır: kullanıcı hangi satırların aktarılacağını seçer; seçilenler dar
/// arayüzün <see cref="RetainingInputControl.DuvarlariIceAktar"/> akışından sihirbazla
/// çözülür ve hesap koşulur.</summary>
internal sealed class RetainingDuvarListeIceAktarForm : Form
{
    /// <summary>
    /// Kept for the row totals that SayiyiGuncelle recomputes on each checkbox change.
    /// </summary>
    private readonly RetainingExcelListeOkuma _okuma;
    private readonly DataGridView _grid = new();
    private readonly TextBox _ayrinti = new();
    private readonly Button _aktar = new();
    private readonly Label _ozet = new();

    /// <summary>Aktarım onayından sonra dolan sonuç; iptalde boş kalır.</summary>
    public IReadOnlyList<RetainingExcelDuvarSatiri> Secilenler { get; private set; } = Array.Empty<RetainingExcelDuvarSatiri>();

    public RetainingDuvarListeIceAktarForm(RetainingExcelListeOkuma okuma, string dosyaAdi, string ortakKaynakNotu)
    {
        _okuma = okuma;
        Text = OrtakDil.Metin("Duvarları içe aktar — Excel listesi") + " — " + dosyaAdi;
        StartPosition = FormStartPosition.CenterParent;
        Size = new Size(1180, 640);
        MinimumSize = new Size(820, 460);

        var kul = OrtakDil.Kultur;

        // ---- Ortak blok özeti -------------------------------------------------------------
        var ortak = okuma.Ortak;
        // Shared values that are null show as a dash through Boj. At most three warnings are
        // listed, shared block ones first, and the source note goes on its own line when it is
        // non-empty.
        var ortakEtiket = new Label
        {
            Dock = DockStyle.Top,
            Height = 64,
            Padding = new Padding(10, 8, 10, 4),
            AutoSize = false,
            Text = OrtakDil.K(
                "Ortak blok: SDS {0} · r {1} · zemin φ {2}° · c′ {3} t/m² · E {4} MPa · mv {5} cm²/kg",
                Boj(ortak.Sds, "0.###"), Boj(ortak.R, "0.##"), Boj(ortak.ZeminPhi, "0.#"), Boj(ortak.ZeminC), Boj(ortak.ZeminE, "0.#"), Boj(ortak.ZeminMv, "0.###"))
                + (ortak.Uyarilar.Count > 0 || okuma.GenelUyarilar.Count > 0
                    ? "\r\n" + string.Join("  •  ", ortak.Uyarilar.Concat(okuma.GenelUyarilar).Take(3))
                    : "")
                + (string.IsNullOrEmpty(ortakKaynakNotu) ? "" : "\r\n" + ortakKaynakNotu),
        };

        // ---- Duvar tablosu ----------------------------------------------------------------
        _grid.Dock = DockStyle.Fill;
        _grid.AllowUserToAddRows = false;
        _grid.AllowUserToDeleteRows = false;
        _grid.RowHeadersVisible = false;
        _grid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
        _grid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
        _grid.BackgroundColor = Color.White;
        // İlk sütun aktarım işareti — düzenlenebilir tek sütun.
        _grid.Columns.Add(new DataGridViewCheckBoxColumn
        {
            Name = "aktar", HeaderText = OrtakDil.Metin("Aktar"), FillWeight = 40f,
        });
        // Adds a read-only, unsortable text column. The Rows.Add call below passes its values in
        // the same order as these columns, so the two must change together.
        void Sutun(string ad, string baslik, float agirlik)
        {
            _grid.Columns.Add(new DataGridViewTextBoxColumn
            {
                Name = ad, HeaderText = OrtakDil.Metin(baslik), ReadOnly = true, FillWeight = agirlik,
                SortMode = DataGridViewColumnSortMode.NotSortable,
            });
        }
        Sutun("satir", "Excel satırı", 48f);
        Sutun("ad", "Ad", 90f);
        Sutun("h", "H (m)", 50f);
        Sutun("c1", "c1 (m)", 50f);
        Sutun("tb", "tb (m)", 50f);
        Sutun("df", "Df (m)", 50f);
        Sutun("q", "q (t/m²)", 55f);
        Sutun("durum", "Durum", 70f);
        Sutun("uyari", "Uyarılar / hatalar", 300f);

        foreach (var satir in okuma.Satirlar)
        {
            var mesaj = satir.Hatalar.Concat(satir.Uyarilar).ToList();
            // A non-importable row reads AKTARILMAZ whatever its warnings are, so "uyarılı" only
            // appears on rows that can be imported.
            var durum = satir.Aktarilabilir
                ? (satir.Uyarilar.Count > 0 ? OrtakDil.Metin("uyarılı") : OrtakDil.Metin("aktarılacak"))
                : OrtakDil.Metin("AKTARILMAZ");
            // The checkbox starts ticked exactly when the row is importable. An empty name shows
            // as "(D-n)".
            var i = _grid.Rows.Add(
                satir.Aktarilabilir, satir.ExcelSatir, satir.Ad.Length == 0 ? "(D-n)" : satir.Ad,
                satir.Yukseklik.ToString("0.00", kul), satir.Kalinlik.ToString("0.00", kul), satir.TemelKalinlik.ToString("0.00", kul),
                satir.Df.ToString("0.00", kul), satir.Sursarj.ToString("0.##", kul), durum,
                mesaj.Count == 0 ? "" : string.Join("  •  ", mesaj));
            var satirSekli = _grid.Rows[i];
            // SeciliSatirlar and AyrintiGoster read the wall back from Tag, and grid rows without
            // it are ignored.
            satirSekli.Tag = satir;
            if (!satir.Aktarilabilir)
            {
                // Locks the checkbox so a blocked row can't be ticked. Its starting value is
                // already false from Rows.Add.
                satirSekli.Cells[0].ReadOnly = true;
                satirSekli.DefaultCellStyle.BackColor = Color.FromArgb(252, 228, 228);
                satirSekli.DefaultCellStyle.ForeColor = Color.FromArgb(120, 30, 30);
            }
            else if (satir.Uyarilar.Count > 0)
            {
                satirSekli.DefaultCellStyle.BackColor = Color.FromArgb(255, 248, 220);
            }
        }
        // A checkbox edit otherwise stays uncommitted until the cell loses focus. Committing on
        // the dirty flag makes CellValueChanged, and so the count, update on each click.
        _grid.CurrentCellDirtyStateChanged += (_, _) =>
        {
            if (_grid.IsCurrentCellDirty) _grid.CommitEdit(DataGridViewDataErrorContexts.Commit);
        };
        _grid.CellValueChanged += (_, _) => SayiyiGuncelle();
        _grid.SelectionChanged += (_, _) => AyrintiGoster();

        // ---- Ayrıntı kutusu ---------------------------------------------------------------
        _ayrinti.Dock = DockStyle.Bottom;
        _ayrinti.Height = 96;
        _ayrinti.Multiline = true;
        _ayrinti.ReadOnly = true;
        _ayrinti.ScrollBars = ScrollBars.Vertical;
        _ayrinti.Font = new Font("Consolas", 8.5f);

        // ---- Düğmeler ---------------------------------------------------------------------
        var ustBar = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 46, FlowDirection = FlowDirection.RightToLeft, Padding = new Padding(8) };
        _aktar.Width = 200;
        _aktar.Height = 30;
        _aktar.Click += (_, _) =>
        {
            // The selection is rebuilt at click time instead of being cached, so it matches the
            // checkboxes as they are at that moment.
            Secilenler = SeciliSatirlar();
            if (Secilenler.Count == 0)
            {
                Mesaj.Show(this, "Aktarılacak duvar seçilmedi.", "Duvar İçe Aktarma", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            DialogResult = DialogResult.OK;
            Close();
        };
        // The button's Cancel result closes the modal form without the handler above, so
        // Secilenler keeps its empty default.
        var vazgec = new Button { Text = OrtakDil.Metin("Vazgeç"), Width = 90, Height = 30, DialogResult = DialogResult.Cancel };
        ustBar.Controls.Add(_aktar);
        ustBar.Controls.Add(vazgec);

        _ozet.Dock = DockStyle.Bottom;
        _ozet.Height = 28;
        _ozet.Padding = new Padding(10, 6, 10, 0);
        _ozet.AutoSize = false;

        // Docked controls are laid out from the last added to the first. The buttons therefore
        // take the bottom edge, with the summary, then the detail box stacked above them. The
        // header goes at the top, and the grid, added first, fills what is left.
        Controls.Add(_grid);
        Controls.Add(ortakEtiket);
        Controls.Add(_ayrinti);
        Controls.Add(_ozet);
        Controls.Add(ustBar);
        CancelButton = vazgec;
        // Sets the button text and enabled state for the initial checkbox values before the form
        // is shown.
        SayiyiGuncelle();
    }

    private List<RetainingExcelDuvarSatiri> SeciliSatirlar()
    {
        var liste = new List<RetainingExcelDuvarSatiri>();
        for (var i = 0; i < _grid.Rows.Count; i++)
        {
            var satir = _grid.Rows[i];
            // A checked blocked row is still skipped here. "is true" only matches a boxed true, so
            // a null or false value is not selected.
            if (satir.Tag is not RetainingExcelDuvarSatiri duvar) continue;
            if (!duvar.Aktarilabilir) continue;
            if (satir.Cells[0].Value is true) liste.Add(duvar);
        }
        return liste;
    }

    private void SayiyiGuncelle()
    {
        // Only the button text uses the selected count; the summary uses totals from the reading.
        // E.g. 10 rows with 3 blocked give "10 … 7 aktarılabilir · 3 aktarılmaz".
        var secili = SeciliSatirlar().Count;
        var toplam = _okuma.Satirlar.Count;
        var engelli = _okuma.Satirlar.Count(s => !s.Aktarilabilir);
        _ozet.Text = OrtakDil.K("{0} satır okundu · {1} aktarılabilir · {2} aktarılmaz. Her duvar sihirbazla çözülür ve hesap koşulur; mevcut duvarlar silinmez.", toplam, toplam - engelli, engelli);
        _aktar.Text = OrtakDil.K("İçe aktar ({0} duvar)", secili);
        // With nothing ticked the button is disabled, so the empty-selection message in the click
        // handler only guards against a count change between the two.
        _aktar.Enabled = secili > 0;
    }

    private void AyrintiGoster()
    {
        var kul = OrtakDil.Kultur;
        // The box is cleared when there is no current row or the row has no wall in Tag.
        if (_grid.CurrentRow?.Tag is not RetainingExcelDuvarSatiri satir)
        {
            _ayrinti.Text = "";
            return;
        }
        var sb = new System.Text.StringBuilder();
        sb.Append(OrtakDil.Metin("Excel satırı")).Append(' ').Append(satir.ExcelSatir.ToString(kul)).Append(" — ").AppendLine(satir.Ad.Length == 0 ? "D-n" : satir.Ad);
        // Formatted with the invariant culture, unlike the grid, which uses OrtakDil.Kultur. An
        // OnMax or ArkaMax of zero or less is shown as ∞.
        sb.AppendLine(System.FormattableString.Invariant($"H {satir.Yukseklik:0.00} · c1 {satir.Kalinlik:0.00} · tb {satir.TemelKalinlik:0.00} · a1 {satir.OnMin:0.00}…{(satir.OnMax > 0 ? satir.OnMax.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture) : "∞")} · a2 {satir.ArkaMin:0.00}…{(satir.ArkaMax > 0 ? satir.ArkaMax.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture) : "∞")} · Df {satir.Df:0.00} · Hnet {satir.Hnet:0.00} · γd {satir.GammaDolgu:0.00} · γz {satir.GammaZemin:0.00} · φd {satir.DolguPhi:0.#} · c {satir.DolguC:0.##} · q {satir.Sursarj:0.##} · L {satir.Boy:0.##}"));
        foreach (var hata in satir.Hatalar) sb.Append("✖ ").AppendLine(hata);
        foreach (var uyari in satir.Uyarilar) sb.Append("• ").AppendLine(uyari);
        _ayrinti.Text = sb.ToString();
    }

    /// <summary>
    /// Formats with OrtakDil.Kultur; a missing value becomes "—" instead of a number.
    /// </summary>
    private static string Boj(double? v, string bicim = "0.##") =>
        v.HasValue ? v.Value.ToString(bicim, OrtakDil.Kultur) : "—";
}
