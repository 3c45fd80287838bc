using VeriRaporu.Ui.Sekmeler;

namespace VeriRaporu.Ui;

/// <summary>
/// DataGridView için paylaşılan yardımcılar: Excel'den / Word'den yapıştırma,
/// satır kaldırma, hata göstermeden okuma.
/// </summary>
public static class GridYardim
{
    /// <summary>Türkçe sayı formatı (virgül ondalık). Tüm sayıların TEK biçimi.</summary>
    public static readonly System.Globalization.CultureInfo TurkishCulture =
        System.Globalization.CultureInfo.GetCultureInfo("tr-TR");

    /// <summary>Panodan yapıştırmada atlanacak kolonlar.</summary>
    private static readonly HashSet<DataGridViewColumn> yapistirmadaAtlanan = new();

    /// <summary>
    /// Hücre değerini sayı olarak okur. tr-TR ve en-US ayraçlarını tolere eder:
    /// önce virgülü noktaya çevir; iki ayırıcı varsa sondakini ondalık say.
    /// "1.234,56" → 1234.56, "1,234.56" → 1234.56, "3.00" → 3, "3,00" → 3.
    /// Parse edilemezse null — ÖLÇÜLMEYENLE sıfırı ASLA karıştırma.
    /// </summary>
    public static double? ParseNumber(object? hucre)
    {
        var s = Convert.ToString(hucre, System.Globalization.CultureInfo.InvariantCulture)?.Trim();
        if (string.IsNullOrEmpty(s))
        {
            return null;
        }

        s = s.Replace(" ", ""); // binlik ayracı olarak boşluk
        if (s.Contains(',') && s.Contains('.'))
        {
            // When both separators are present, the one that comes last is the decimal point. In
            // "1.234,56" the last ',' is at index 5 and the last '.' at index 1, so the dots are
            // removed and the result is "1234.56". In "1,234.56" the commas are removed instead.
            s = s.LastIndexOf(',') > s.LastIndexOf('.')
                ? s.Replace(".", "").Replace(',', '.')   // 1.234,56 → tr
                : s.Replace(",", "");                    // 1,234.56 → en
        }
        else
        {
            // A lone separator is always read as the decimal point, so "1,234" and "1.234" both
            // give 1.234, never 1234.
            s = s.Replace(',', '.');                     // 3,00 → 3.00
        }

        return double.TryParse(s, System.Globalization.NumberStyles.Float,
                   System.Globalization.CultureInfo.InvariantCulture, out var d)
            ? d
            : null;
    }

    /// <summary>Hücre değerini tam sayıya çevirir; parse edilemezse null.</summary>
    public static int? ParseInt(object? hucre)
    {
        var d = ParseNumber(hucre);
        // Math.Round rounds halves to even, so 2.5 gives 2 and 3.5 gives 4.
        return d is { } v ? (int)Math.Round(v) : null;
    }

    /// <summary>Doya/kohezyonsuz zemin gibi ikili (var-yok) hücreleri okur:
    /// DataGridViewCheckBoxColumn bool döner, "✔"/"evet"/"1" da tolere edilir.</summary>
    public static bool Bayrak(object? hucre)
    {
        if (hucre is bool b)
        {
            return b;
        }

        var s = Convert.ToString(hucre, System.Globalization.CultureInfo.InvariantCulture)?
            .Trim().ToLowerInvariant();
        // Anything else, including null, empty and "false", reads as false. Lowercasing lets
        // "EVET" and "X" match.
        return s is "true" or "evet" or "1" or "✓" or "✔" or "x";
    }

    /// <summary>Hücre değerini trim’lenmiş metin olarak döndürür.</summary>
    public static string Metin(object? hucre)
        => Convert.ToString(hucre, System.Globalization.CultureInfo.InvariantCulture)?.Trim() ?? "";

    /// <summary>Ekrana basın: Türkçe formatlı tek ondalık/iki ondalık.</summary>
    public static string FormatNumber(double v, string bicim = "0.00")
        => v.ToString(bicim, TurkishCulture);

    /// <summary>null ise BOŞ — ölçülmemişi 0 diye göstermeyiz.</summary>
    public static string YazOpt(double? v, string bicim = "0.00")
        => v is { } d ? d.ToString(bicim, TurkishCulture) : "";

    /// <summary>Kolonu panodan yapıştırma (Ctrl+V) sırasında atlanacak olarak işaretler.</summary>
    public static void YapistirmadaAtla(DataGridViewColumn c) => yapistirmadaAtlanan.Add(c);

    /// <summary>
    /// Panodaki metni (Excel hücre seçimi veya Word tablosu — ikisi de sekme/noktalı virgül
    /// ile ayrılmış satır-satır metin) satırlara çevirip gridin seçili (veya ilk) hücresinden
    /// itibaren yapıştırır. Satır yoksa otomatik eklenir. Hiç başarı sağlanmadıysa false.
    /// </summary>
    public static bool PanodanYapistir(DataGridView g)
    {
        string metin;
        try
        {
            metin = Clipboard.GetText();
        }
        catch
        {
            return false;
        }

        if (string.IsNullOrWhiteSpace(metin))
        {
            return false;
        }

        // Empty lines inside the pasted block are kept as empty rows, so later lines stay in
        // their rows. Only trailing blank lines are removed.
        var satirlar = metin.Replace("\r\n", "\n").Replace('\r', '\n')
            .Split('\n').ToList();
        while (satirlar.Count > 0 && satirlar[^1].Trim().Length == 0)
        {
            satirlar.RemoveAt(satirlar.Count - 1);
        }

        if (satirlar.Count == 0)
        {
            return false;
        }

        var ilkSatir = g.CurrentCell?.RowIndex ?? 0;
        var ilkSutun = g.CurrentCell?.ColumnIndex ?? 0;
        if (ilkSatir < 0)
        {
            ilkSatir = 0;
        }

        if (ilkSutun < 0)
        {
            ilkSutun = 0;
        }

        var gorunurSiraIli = g.Columns.Cast<DataGridViewColumn>()
            .Where(c => c.Visible && !yapistirmadaAtlanan.Contains(c))
            .OrderBy(c => c.DisplayIndex)
            .ToList();
        // If the current column is hidden or skipped, FindIndex returns -1 and pasting starts at
        // the first visible column.
        var ilkDeger = Math.Max(0, gorunurSiraIli.FindIndex(c => c.Index == ilkSutun));

        for (var k = 0; k < satirlar.Count; k++)
        {
            // Chosen per line: tab wins, and semicolon is used only when the line has no tab.
            var hucreler = satirlar[k].Contains('\t')
                ? satirlar[k].Split('\t')
                : satirlar[k].Split(';');
            var hedefSatirIdx = ilkSatir + k;
            // With AllowUserToAddRows the last row is the placeholder for a new row, so it doesn't
            // count as an existing row. Rows.Add inserts real rows until the target index exists.
            while (hedefSatirIdx >= g.Rows.Count - (g.AllowUserToAddRows ? 1 : 0))
            {
                g.Rows.Add();
            }

            // A read-only column still takes up one pasted value, so later values stay lined up
            // with their source columns. Values beyond the last visible column are dropped.
            for (var j = 0; j < hucreler.Length; j++)
            {
                var gorunurI = ilkDeger + j;
                if (gorunurI >= gorunurSiraIli.Count)
                {
                    break;
                }

                var kol = gorunurSiraIli[gorunurI];
                if (kol.ReadOnly)
                {
                    continue;
                }

                var deger = hucreler[j].Trim();
                if (kol is DataGridViewCheckBoxColumn)
                {
                    // Unrecognised text becomes false, not an empty cell.
                    g.Rows[hedefSatirIdx].Cells[kol.Index].Value = Bayrak(deger);
                }
                else if (kol is DataGridViewComboBoxColumn cboKol)
                {
                    // Tam eslesme yoksa BIRAK — hucreye gecersiz string yazilmaz.
                    var eslesen = cboKol.Items.Cast<object>().FirstOrDefault(o =>
                        string.Equals(Convert.ToString(o), deger, StringComparison.OrdinalIgnoreCase));
                    if (eslesen is not null)
                    {
                        g.Rows[hedefSatirIdx].Cells[kol.Index].Value = eslesen;
                    }
                }
                else
                {
                    // Stored as text exactly as pasted; it is read as a number later through
                    // ParseNumber.
                    g.Rows[hedefSatirIdx].Cells[kol.Index].Value = deger;
                }
            }
        }

        // Returns true once any line reaches the loop, even if every combo value failed to match.
        return true;
    }

    /// <summary>
    /// Seçili hücreleri panoya kopyalar — Excel/Word'den geri yapıştırmayı kolaylaştırır.
    /// </summary>
    public static void PanoyaKopyala(DataGridView g)
    {
        try
        {
            var veri = g.GetClipboardContent();
            if (veri is not null)
            {
                Clipboard.SetDataObject(veri);
            }
        }
        catch
        {
            // sistem panosu geçici olarak meşgulse sessizce geç
        }
    }

    /// <summary>Görünür kolonları başlıklarıyla birlikte sekmeyle ayrılmış metne yazar
    /// — Excel'e veya Word'e rahatça yapıştırılabilir.</summary>
    public static string TumunuMetneYaz(DataGridView g)
    {
        var sb = new System.Text.StringBuilder();
        var gorunurKolonlar = g.Columns.Cast<DataGridViewColumn>()
            .Where(c => c.Visible)
            .OrderBy(c => c.DisplayIndex)
            .ToList();
        sb.AppendLine(string.Join("\t", gorunurKolonlar.Select(c => c.HeaderText)));
        foreach (DataGridViewRow r in g.Rows)
        {
            if (r.IsNewRow)
            {
                continue;
            }
            // Formatted with the invariant culture, so a double cell is written with a '.'
            // decimal. ParseNumber reads that back correctly.
            sb.AppendLine(string.Join("\t", gorunurKolonlar.Select(c =>
                Convert.ToString(r.Cells[c.Index].Value, System.Globalization.CultureInfo.InvariantCulture))));
        }
        return sb.ToString();
    }

    /// <summary>Ctrl+V yapıştır, Ctrl+C kopyala + Delete ile seçili satırları silme kestirmelerini bağlar.</summary>
    public static void KisayollariBagla(DataGridView g, Action yapistirildi)
    {
        g.KeyDown += (_, e) =>
        {
            if (e.Control && e.KeyCode == Keys.V)
            {
                if (PanodanYapistir(g))
                {
                    yapistirildi?.Invoke();
                }

                // Marked handled even when the paste failed, so the key goes no further.
                e.Handled = true;
            }
            else if (e.Control && e.KeyCode == Keys.C)
            {
                PanoyaKopyala(g);
                e.Handled = true;
            }
            else if (e.KeyCode == Keys.Delete && !g.IsCurrentCellInEditMode)
            {
                if (g.AllowUserToAddRows)
                {
                    SeciliSatirlariSil(g);
                    e.Handled = true;
                }
                else
                {
                    // Sabit satır sayılı tablolarda satır silinmez, yalnızca hücreler temizlenir.
                    foreach (DataGridViewCell h in g.SelectedCells)
                    {
                        if (!h.ReadOnly && !h.OwningRow.IsNewRow)
                        {
                            h.Value = null;
                        }
                    }
                    // Called even if no cell was actually cleared.
                    yapistirildi?.Invoke();
                    e.Handled = true;
                }
            }
        };
        // Bad or unmatched values, such as a combo value not in its items, don't raise an
        // exception dialog.
        g.DataError += (_, e) => e.ThrowException = false;

        g.RowLeave += (_, e) =>
        {
            // BeginInvoke needs a window handle. Grids with a fixed row count never lose rows
            // here.
            if (!g.AllowUserToAddRows || e.RowIndex < 0 || e.RowIndex >= g.Rows.Count || !g.IsHandleCreated)
            {
                return;
            }

            var r = g.Rows[e.RowIndex];
            if (r.IsNewRow)
            {
                return; // "Yeni satır ekle" tavsiye satırı — değiştirme
            }

            // Deferred until the row change finishes. Inside RowLeave the current cell is still on
            // the row being left, so the check in BosSatiriArtikKaldir would always bail out.
            g.BeginInvoke(new Action(() => BosSatiriArtikKaldir(g, r)));
        };
    }

    /// <summary>
    /// Kullanıcı terk ettiği satıra hiçbir şey yazmadıysa o boş satırı kaldırır;
    /// aktif hücre hâlâ o satırdaysa dokunmaz.
    /// </summary>
    private static void BosSatiriArtikKaldir(DataGridView d, DataGridViewRow r)
    {
        // The row may have been removed, or the grid disposed, between queueing and running this.
        // A removed row no longer points at this grid.
        if (d.IsDisposed || r.DataGridView != d || r.Index < 0 || r.IsNewRow)
        {
            return;
        }

        // Null when there is no current cell, which never equals an index, so the check goes on.
        var aktifIdx = d.CurrentCell?.RowIndex;
        if (aktifIdx == r.Index)
        {
            return; // kullanıcı hâlâ bu satırda
        }

        if (!SatirBosMu(r))
        {
            return; // kullanıcı bir şeyler yazmış
        }

        try
        {
            // If the grid refuses the removal, the empty row just stays.
            d.Rows.Remove(r);
        }
        catch (InvalidOperationException)
        {
        }
    }

    /// <summary>
    /// Satırdaki düzenlenebilir hücrelerin hepsi boşsa true döner.
    /// CheckBox kolonları false ise boş sayılır.
    /// </summary>
    public static bool SatirBosMu(DataGridViewRow r)
    {
        foreach (DataGridViewCell c in r.Cells)
        {
            // Read-only cells such as computed columns don't make a row count as filled.
            if (c.ReadOnly || (c.OwningColumn?.ReadOnly ?? false))
            {
                continue;
            }
            if (c.Value is bool b)
            {
                if (b)
                {
                    return false;
                }
            }
            else if (Metin(c.Value).Length > 0)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>Seçili satırları (seçim yoksa aktif satırı) siler; silinen satır sayısını döndürür.
    /// Silmeden önce geri alma noktası oluşturulur.</summary>
    public static int SeciliSatirlariSil(DataGridView g)
    {
        if (g.IsCurrentCellInEditMode)
        {
            // Commits a pending edit first, so the row being edited is removed along with its
            // value.
            g.EndEdit();
        }

        // A set, so a row with several selected cells is counted once.
        var hedefSatirlar = new HashSet<DataGridViewRow>();
        foreach (DataGridViewCell h in g.SelectedCells)
        {
            if (!h.OwningRow.IsNewRow)
            {
                hedefSatirlar.Add(h.OwningRow);
            }
        }

        foreach (DataGridViewRow s in g.SelectedRows)
        {
            if (!s.IsNewRow)
            {
                hedefSatirlar.Add(s);
            }
        }

        if (hedefSatirlar.Count == 0 && g.CurrentRow is { IsNewRow: false } aktif)
        {
            hedefSatirlar.Add(aktif);
        }

        if (hedefSatirlar.Count == 0)
        {
            return 0;
        }

        // The undo point is set only when there is something to delete, and before any row is
        // gone.
        BosSatirGeriAlRaftiniTemizle(g);

        // Remove the highest index first so earlier removals don't shift the rows still waiting.
        // ToList takes a snapshot before the collection changes.
        foreach (var r in hedefSatirlar.OrderByDescending(r => r.Index).ToList())
        {
            if (r.Index >= 0 && !r.IsNewRow)
            {
                g.Rows.Remove(r);
            }
        }

        // This is the number of rows collected, not a count of the Remove calls.
        return hedefSatirlar.Count;
    }

    /// <summary>
    /// Gridi içeren ilk sekmeyi bulup onda bir geri alma noktası oluşturur.
    /// </summary>
    private static void BosSatirGeriAlRaftiniTemizle(DataGridView g)
    {
        // Only the nearest SekmeTabani ancestor gets the undo point. Without one, rows are deleted
        // with no undo point.
        for (System.Windows.Forms.Control? gprg = g.Parent; gprg is not null; gprg = gprg.Parent)
        {
            if (gprg is SekmeTabani tab)
            {
                tab.GeriAlNoktasi();
                break;
            }
        }
    }

    /// <summary>
    /// Sayısal kolonlarda dolu ama sayı olarak okunamayan hücreleri kırmızı tonla vurgular
    /// — "ölçülmemiş" (boş) hücreler boş gösterilir.
    /// </summary>
    public static void SayiHucreleriniRenklendir(DataGridView g, params string[] sayiSutunlari)
    {
        // Column names are matched exactly, including case.
        var takip = new HashSet<string>(sayiSutunlari, StringComparer.Ordinal);
        g.CellFormatting += (_, e) =>
        {
            if (e.RowIndex < 0 || e.ColumnIndex < 0 || e.CellStyle is null)
            {
                return;
            }
            var kolAd = g.Columns[e.ColumnIndex].Name;
            if (!takip.Contains(kolAd))
            {
                return;
            }
            var metin = Metin(e.Value);
            // Empty cells are not highlighted. A readable number keeps the default background.
            if (metin.Length > 0 && ParseNumber(metin) is null)
            {
                e.CellStyle.BackColor = Color.FromArgb(255, 220, 220);
            }
        };
    }
}
