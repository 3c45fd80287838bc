/*
 * Draws the analysis result as depth charts on the print-sheet panels and on a fixed-size export
 * bitmap, and builds the tables used for export. It also pairs channel or record names whose
 * suffixes differ, and supplies the numeric helpers: magnitude, least-squares scale and a velocity
 * coefficient. The grid handlers add, remove and renumber pair rows. They raise IsTargetFixed
 * around every programmatic grid change so that OnCellClick ignores the events those changes
 * cause.
 */
using Dialogs;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO.Compression;
using System.Linq;
using System.Text.Json;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml.Linq;
using QuadeLin.Cizim.Types;

namespace GarbeRia;

public partial class MainForm : Form
{
    private void PaintSelectedChart(object? sender, PaintEventArgs e)
    {
        var secili = PrintSheetViewCombo?.SelectedItem?.ToString();
        // Any of three conditions shows the message instead of a chart: no result, an empty
        // selection, or a selected name that no longer exists in SamplesByName.
        if (currentResult == null || string.IsNullOrWhiteSpace(secili) || !currentResult.SamplesByName.TryGetValue(secili, out var ivme))
        {
            DrawMessage(e.Graphics, PrintSheetBodyPanel.ClientRectangle, "Seçili ivme kanalı bulunamadı.");
            return;
        }

        // Only the selected channel is drawn, thick and blue, against the shared Samples axis.
        DrawChart(
            e.Graphics,
            PrintSheetBodyPanel.ClientRectangle,
            currentResult.Samples,
            new (IReadOnlyList<double> y, Color color, float kalinlik)[] { (ivme, Color.RoyalBlue, 2.6f) },
            secili + " - Zaman",
            "Zaman (" + currentResult.Threshold.ToString("0", FormatCulture()) + ")");
    }

    private void PaintFirstChart(object? sender, PaintEventArgs e)
    {
        if (currentResult == null)
        {
            DrawMessage(e.Graphics, PrintSheetSidePanel.ClientRectangle, "Analiz sonucu yok.");
            return;
        }

        // Series draw in list order, so each channel goes in first as thin grey background.
        // Residuals and Highs are added last so they paint on top.
        var seriler = new List<(IReadOnlyList<double> y, Color color, float kalinlik)>();
        foreach (var kanal in currentResult.SamplesByName.Values)
            seriler.Add((kanal, Color.LightGray, 0.9f));

        seriler.Add((currentResult.Residuals, Color.IndianRed, 1.8f));
        seriler.Add((currentResult.Highs, Color.RoyalBlue, 3.4f));

        DrawChart(
            e.Graphics,
            PrintSheetSidePanel.ClientRectangle,
            currentResult.Samples,
            seriler,
            "Hız - Zaman (" + currentResult.Count + " artık aktarım payı)",
            "Zaman (" + currentResult.Threshold.ToString("0", FormatCulture()) + ")");
    }

    private void PaintSecondChart(object? sender, PaintEventArgs e)
    {
        if (currentResult == null)
        {
            DrawMessage(e.Graphics, PrintSheetFooterPanel.ClientRectangle, "Analiz sonucu yok.");
            return;
        }

        // Same layering as PaintFirstChart, but built from the residual channels, with Lows and
        // Peaks drawn over them.
        var seriler = new List<(IReadOnlyList<double> y, Color color, float kalinlik)>();
        foreach (var kanal in currentResult.ResidualsByName.Values)
            seriler.Add((kanal, Color.LightGray, 0.9f));

        seriler.Add((currentResult.Lows, Color.DarkOrange, 1.8f));
        seriler.Add((currentResult.Peaks, Color.SaddleBrown, 3.4f));

        DrawChart(
            e.Graphics,
            PrintSheetFooterPanel.ClientRectangle,
            currentResult.Samples,
            seriler,
            $"{currentResult.MinValue:0.###}μ - Zaman Fonksiyonu (ntot {currentResult.Count})",
            "Zaman (" + SabitlerSismik.ZamanBirimi + ")");
    }

    private static void DrawMessage(Graphics g, Rectangle r, string metin)
    {
        g.Clear(Color.White);
        using var font = new Font(QuadeLin.Cizim.Types.Ortak.Font(), 10);
        // The text box is inset 18 px on each side, and its size is floored at 10 px so tiny
        // panels still get a valid rectangle.
        g.DrawString(Lang.Translate(metin), font, Brushes.DimGray, new RectangleF(18, 18, Math.Max(10, r.Width - 36), Math.Max(10, r.Height - 36)));
    }

    /// <summary>
    /// x supplies the vertical (depth) coordinate and each series' y supplies the horizontal value,
    /// so curves run down the plot. Samples grow from the top edge toward the bottom.
    /// </summary>
    private static void DrawChart(Graphics g, Rectangle r, IReadOnlyList<double> x, IEnumerable<(IReadOnlyList<double> y, Color color, float kalinlik)> series, string baslik, string altBaslik)
    {
        g.Clear(Color.White);
        g.SmoothingMode = SmoothingMode.AntiAlias;

        // A single point cannot form a line segment, so fewer than two depth samples shows the
        // no-data message instead.
        if (x.Count < 2)
        {
            DrawMessage(g, r, SabitlerSismik.Mesaj_GrafikVerisiYok);
            return;
        }

        var liste = series.ToList();
        // The horizontal scale comes from the largest finite value across all series, plus 12%
        // headroom. A maximum of 5 gives xMax 5.6 and ticks at 0, 1.12, 2.24 and so on. With no
        // finite values the default of 1 gives xMax 1.12, and the 0.01 floor keeps the later
        // division away from zero.
        var maxX = liste.SelectMany(s => s.y).Where(double.IsFinite).DefaultIfEmpty(1).Max();
        var xMax = Math.Max(0.01, maxX * 1.12);
        var yMin = x.Min();
        var yMax = x.Max();
        // All depths being equal would make the vertical span zero. Widening it by 1 prevents a
        // division by zero when points are placed.
        if (yMax <= yMin) yMax = yMin + 1;

        // The fixed margins leave room for the vertical tick labels and rotated caption on the
        // left, the title above, and the tick row and subtitle below. A minimum of 80 px keeps the
        // plot usable in small panels.
        var alan = new RectangleF(r.Left + 92, r.Top + 46, Math.Max(80, r.Width - 128), Math.Max(80, r.Height - 104));

        using var titleFont = new Font(QuadeLin.Cizim.Types.Ortak.Font(), 10.5f, FontStyle.Bold);
        using var tickFont = new Font(QuadeLin.Cizim.Types.Ortak.Font(), 8f);
        using var gridPen = new Pen(Color.FromArgb(222, 227, 232), 1);
        using var axisPen = new Pen(Color.FromArgb(130, 140, 150), 1.1f);

        g.DrawString(Lang.Translate(baslik), titleFont, Brushes.Black, alan.Left, 12);

        // Five intervals give six vertical grid lines, labelled from 0 to xMax.
        for (var i = 0; i <= 5; i++)
        {
            var px = alan.Left + alan.Width * i / 5.0f;
            g.DrawLine(gridPen, px, alan.Top, px, alan.Bottom);
            var x1 = xMax * i / 5.0;
            var t1 = Lang.Translate(x1.ToString("0.###", FormatCulture()));
            var size1 = g.MeasureString(t1, tickFont);
            g.DrawString(t1, tickFont, Brushes.DimGray, px - size1.Width / 2, alan.Bottom + 4);
        }

        // Six intervals give seven horizontal grid lines, labelled from yMin at the top to yMax at
        // the bottom as whole numbers.
        for (var i = 0; i <= 6; i++)
        {
            var py = alan.Top + alan.Height * i / 6.0f;
            g.DrawLine(gridPen, alan.Left, py, alan.Right, py);
            var yy = yMin + (yMax - yMin) * i / 6.0;
            var t = Lang.Translate(yy.ToString("0", FormatCulture()));
            var size = g.MeasureString(t, tickFont);
            g.DrawString(t, tickFont, Brushes.DimGray, alan.Left - size.Width - 7, py - size.Height / 2);
        }

        g.DrawRectangle(axisPen, Rectangle.Round(alan));

        var alt = Lang.Translate(altBaslik);
        var altSize = g.MeasureString(alt, tickFont);
        g.DrawString(alt, tickFont, Brushes.Black, alan.Left + (alan.Width - altSize.Width) / 2, alan.Bottom + 28);

        // The side caption is drawn after moving the origin to the left margin and rotating by -90
        // degrees. ResetTransform must follow, or the curves would be drawn in the rotated frame.
        g.TranslateTransform(18, alan.Top + alan.Height / 2);
        g.RotateTransform(-90);
        var solText = Lang.Translate("Derinlik");
        var solBaslikSize = g.MeasureString(solText, tickFont);
        g.DrawString(solText, tickFont, Brushes.Black, -solBaslikSize.Width / 2, 0);
        g.ResetTransform();

        foreach (var (y, color, kalinlik) in liste)
        {
            // A series is plotted only over the length it shares with the depth list. Anything
            // shorter than two points is skipped.
            var n = Math.Min(x.Count, y.Count);
            if (n < 2) continue;
            using var pen = new Pen(color, kalinlik) { LineJoin = LineJoin.Round };
            PointF? onceki = null;
            for (var i = 0; i < n; i++)
            {
                // A non-finite value clears the previous point, so the curve shows a gap rather
                // than joining across the bad sample.
                if (!double.IsFinite(y[i]) || !double.IsFinite(x[i])) { onceki = null; continue; }
                // Values are clamped to [0, xMax], so negatives sit on the left edge instead of
                // leaving the plot.
                var px = alan.Left + (float)(Math.Clamp(y[i], 0, xMax) / xMax * alan.Width);
                var py = alan.Top + (float)((x[i] - yMin) / (yMax - yMin) * alan.Height);
                var now = new PointF(px, py);
                if (onceki is PointF prev) g.DrawLine(pen, prev, now);
                onceki = now;
            }
        }
    }

    private Bitmap RenderExportBitmap()
    {
        // The bitmap has a fixed 1200x1500 size and is returned undisposed, so the caller owns it.
        // The Graphics object is disposed when the method exits.
        var bitmap = new Bitmap(1200, 1500);
        using var g = Graphics.FromImage(bitmap);
        if (currentResult == null)
        {
            DrawMessage(g, new Rectangle(0, 0, bitmap.Width, bitmap.Height), "Grafik verisi yok");
            return bitmap;
        }

        // Uses the same series and layering as PaintFirstChart, so the exported image matches the
        // side panel apart from the subtitle.
        var iveriler = new List<(IReadOnlyList<double> y, Color color, float kalinlik)>();
        foreach (var k in currentResult.SamplesByName.Values) iveriler.Add((k, Color.LightGray, 0.9f));
        iveriler.Add((currentResult.Residuals, Color.IndianRed, 1.8f));
        iveriler.Add((currentResult.Highs, Color.RoyalBlue, 3.4f));

        DrawChart(g, new Rectangle(0, 0, bitmap.Width, bitmap.Height), currentResult.Samples, iveriler,
            "Hız - Zaman (" + currentResult.Count + " artık aktarım payı)", "Rapor grafiği");
        return bitmap;
    }

    private List<IReadOnlyList<string>> BuildExportRows()
    {
        var satirlar = new List<IReadOnlyList<string>>();
        // Without a result the list is empty rather than null.
        if (currentResult == null) return satirlar;

        // Each row holds the sample formatted to three decimals, followed by the DrawLayerChart
        // strings for Highs and Residuals at the same index.
        for (var i = 0; i < currentResult.Samples.Count; i++)
        {
            satirlar.Add(new[]
            {
                currentResult.Samples[i].ToString("0.000", FormatCulture()),
                DrawLayerChart(currentResult.Highs, i),
                DrawLayerChart(currentResult.Residuals, i)
            });
        }

        return satirlar;
    }

    /// <summary>
    /// Produces exactly two sheets in order: a key/value summary, then the data table.
    /// </summary>
    private IEnumerable<(string baslik, List<IReadOnlyList<string>> satirlar)> EnumerateExportSheets()
    {
        yield return (SabitlerSismik.AppAdi, new List<IReadOnlyList<string>>
        {
            new[] { Lang.Translate("Sürüm"), SabitlerSismik.UygulamaSurumu },
            new[] { Lang.Translate("Geçiş Sayısı"), currentResult?.Count.ToString() ?? "0" },
            new[] { Lang.Translate("Kayıt Türü"), Lang.Translate(ReportTemplateCombo.SelectedItem?.ToString() ?? "TIS") },
            new[] { Lang.Translate("Numerik Algoritma"), SabitlerSismik.NumerikAlgoritma }
        });

        // Without a result the table sheet has only its translated header row. Otherwise the rows
        // come from ProjeDosyasi.TabloSatirlari, which receives the threshold formatted to three
        // decimals.
        yield return (SabitlerSismik.TabloAdi, currentResult == null
            ? new List<IReadOnlyList<string>> { new[] { Lang.Translate("Sıra"), Lang.Translate("İvme"), Lang.Translate("Geçiş"), Lang.Translate("Hesaplanan Hız"), Lang.Translate("Ham Hız"), Lang.Translate("Taban Hızı"), Lang.Translate("VSP"), Lang.Translate("Sekme Durumu") } }
            : ProjeDosyasi.TabloSatirlari(currentResult, currentResult.Threshold.ToString("0.000", FormatCulture())));
    }

    private AnalysisMode GetSelectedMode()
    {
        // Only index 1 selects Detail. A missing combo, no selection or any other index falls back
        // to Summary.
        if (ReportTemplateCombo == null || ReportTemplateCombo.SelectedIndex != 1)
            return AnalysisMode.Summary;
        return AnalysisMode.Detail;
    }

    private bool IsSecondMode => GetSelectedMode() == AnalysisMode.Detail;

    /// <summary>
    /// The first rule in TextRules whose pattern matches decides the suffix. The matched span is
    /// cut out, each run of whitespace or separator characters becomes a single space, and the ends
    /// are trimmed. With no match the whole cleaned name is the base and the suffix is empty. Null
    /// input is treated as an empty string.
    /// </summary>
    internal static (string temel, string sonEk) SplitUnit(string ham)
    {
        var temiz = ham ?? string.Empty;
        foreach (var (regex, ek) in TextRules)
        {
            var eslesme = regex.Match(temiz);
            if (eslesme.Success)
            {
                var basi = Regex.Replace(temiz.Remove(eslesme.Index, eslesme.Length), @"[\s,;:|/\\\-_]+", " ").Trim();
                return (basi, ek);
            }
        }

        return (Regex.Replace(temiz, @"[\s,;:|/\\\-_]+", " ").Trim(), string.Empty);
    }

    internal static List<(string kanal, string pozitif, string negatif)> BuildPairs(IReadOnlyList<string> kanallar, out List<string> eslesmeyenler)
    {
        var liste = new List<(string kanal, string pozitif, string negatif)>();
        eslesmeyenler = new List<string>();
        var eslesenler = new HashSet<string>(StringComparer.Ordinal);
        // Bases are grouped case-insensitively, so names differing only in letter case fall into
        // one group.
        var temiz = new Dictionary<string, List<(string orijinal, string son)>>(StringComparer.OrdinalIgnoreCase);

        foreach (var ham in kanallar)
        {
            var (temel, son) = SplitUnit(ham);
            // Names without a recognised suffix never join a group and end up in the unmatched
            // list.
            if (string.IsNullOrEmpty(son)) continue;
            if (!temiz.TryGetValue(temel, out var sonraki))
            {
                sonraki = new List<(string, string)>();
                temiz[temel] = sonraki;
            }
            sonraki.Add((ham, son));
        }

        // Groups are visited in case-insensitive base order, so the pair list is sorted by base,
        // not by input order.
        foreach (var (kanal, uclar) in temiz.OrderBy(k => k.Key, StringComparer.OrdinalIgnoreCase))
        {
            // A group forms a pair only if it has exactly two names with different suffixes. The
            // entry with suffix L becomes the positive end and the entry with N the negative end.
            if (uclar.Count != 2) continue;
            if (string.Equals(uclar[0].son, uclar[1].son, StringComparison.Ordinal)) continue;
            var lisan = uclar.First(d => string.Equals(d.son, "L", StringComparison.OrdinalIgnoreCase)).orijinal;
            var norm = uclar.First(d => string.Equals(d.son, "N", StringComparison.OrdinalIgnoreCase)).orijinal;
            liste.Add((kanal, lisan, norm));
            eslesenler.Add(lisan);
            eslesenler.Add(norm);
        }

        // Unmatched names keep their input order. Because the matched set uses ordinal comparison,
        // a repeated name that was paired is also left out here.
        foreach (var ham in kanallar)
        {
            if (!eslesenler.Contains(ham)) eslesmeyenler.Add(ham);
        }

        return liste;
    }

    private static List<CurvePairing> BuildPairs(IReadOnlyList<SeismicRecord> kayitlar, out List<SeismicRecord> eslesmeyenler)
    {
        // Later records with the same name overwrite earlier ones, so each name resolves to the
        // last record carrying it.
        var adaGore = new Dictionary<string, SeismicRecord>(StringComparer.Ordinal);
        foreach (var kayit in kayitlar)
            adaGore[kayit.Name] = kayit;

        var esler = BuildPairs(kayitlar.Select(k => k.Name).ToList(), out List<string> eslesmeyenAdlar);
        var liste = new List<CurvePairing>();
        var sira = 1;
        foreach (var (kanal, pozitif, negatif) in esler)
        {
            // A pair is dropped if either name does not resolve to a record. Ids are only consumed
            // by pairs actually added, so they stay consecutive from 1.
            if (!adaGore.TryGetValue(pozitif, out var birinci) || !adaGore.TryGetValue(negatif, out var ikinci)) continue;
            var cift = new CurvePairing
            {
                Id = sira++,
                Label = !string.IsNullOrWhiteSpace(kanal) ? kanal : $"Geçiş {sira - 1}",
                Start = birinci,
                End = ikinci,
                Tag = "Otomatik",
            };
            liste.Add(cift);
        }

        eslesmeyenler = new List<SeismicRecord>();
        foreach (var ad in eslesmeyenAdlar)
        {
            if (adaGore.TryGetValue(ad, out var kayit)) eslesmeyenler.Add(kayit);
        }

        return liste;
    }

    internal static List<double> ComputeMagnitudes(IReadOnlyList<double> lisan, IReadOnlyList<double> norm)
    {
        // The output is only as long as the shorter input. Each element is the Euclidean length of
        // the two components, for example 3 and 4 give 5.
        var n = Math.Min(lisan.Count, norm.Count);
        var sonuc = new List<double>(n);
        for (var i = 0; i < n; i++)
            sonuc.Add(Math.Sqrt(lisan[i] * lisan[i] + norm[i] * norm[i]));
        return sonuc;
    }

    /// <summary>
    /// Returns the least-squares factor s minimising the sum of (norm - s*lisan)^2, which is
    /// sum(lisan*norm) / sum(lisan^2). For lisan [1,2] and norm [2,4], pay is 10 and payda is 5, so
    /// s is 2.
    /// </summary>
    internal static double FitScale(IReadOnlyList<double> lisan, IReadOnlyList<double> norm)
    {
        var payda = 0.0;
        var pay = 0.0;
        var n = Math.Min(lisan.Count, norm.Count);
        for (var i = 0; i < n; i++)
        {
            pay += lisan[i] * norm[i];
            payda += lisan[i] * lisan[i];
        }

        // A near-zero or non-finite sum of squares means the first channel carries no signal, so
        // the fit is rejected with an exception rather than dividing.
        if (!double.IsFinite(payda) || payda <= 1.0e-20)
            throw new InvalidOperationException(SabitlerSismik.Mesaj_SifirLisanKanali);

        var it = pay / payda;
        // A zero, negative or non-finite factor is also rejected, so callers only ever receive a
        // positive finite scale.
        if (!double.IsFinite(it) || it <= 0.0)
            throw new InvalidOperationException(SabitlerSismik.Mesaj_MutlakDegerSifir);
        return it;
    }

    /// <summary>
    /// For every sample with a positive reference value, the selected passes are averaged at that
    /// index and divided by the reference. The smallest positive finite ratio and its index are
    /// kept.
    /// </summary>
    internal static (double katsayi, double kayittakiM, int limitIndeksi) AbsoluteVelocityIntegral(IReadOnlyList<IReadOnlyList<double>> seceliGecisIvmesi, IReadOnlyList<double> abartilmamisIvme)
    {
        if (seceliGecisIvmesi.Count == 0)
            throw new InvalidOperationException(SabitlerSismik.Mesaj_BasvuruGecisiYok);

        var n = abartilmamisIvme.Count;
        var ust = double.PositiveInfinity;
        var uzunAnIndeks = -1;
        for (var i = 0; i < n; i++)
        {
            // Reference values at or below 1e-12 are skipped so the division cannot blow up.
            if (abartilmamisIvme[i] <= 1.0e-12) continue;
            double toplam = 0;
            var adet = 0;
            foreach (var k in seceliGecisIvmesi)
            {
                // Passes shorter than the current index simply drop out of that sample's average.
                // A sample that no pass reaches is skipped.
                if (i >= k.Count) continue;
                toplam += k[i];
                adet++;
            }
            if (adet == 0) continue;
            var m = toplam / adet / abartilmamisIvme[i];
            if (double.IsFinite(m) && m > 0 && m < ust)
            {
                ust = m;
                uzunAnIndeks = i;
            }
        }

        if (!double.IsFinite(ust) || ust <= 0)
            throw new InvalidOperationException(SabitlerSismik.Mesaj_GecerliNormIvmesiYok);

        // A minimum ratio below 1.30 is scaled up to exactly 1.30, otherwise the coefficient is 1.
        // A ratio of 0.65 gives 2.0, and 1.5 gives 1.0.
        var katsayi = ust < 1.30 ? 1.30 / ust : 1.0;
        return (katsayi, ust, uzunAnIndeks);
    }

    private void OnModeChanged3(object? sender, EventArgs e)
    {
        UpdateControlStates2();
        // Pairs are rebuilt automatically only when switching into Detail mode with no markers
        // present.
        if (IsSecondMode && markers.Count == 0)
            RefreshPairs(false);
    }

    private void OnShowClick(object? sender, EventArgs e)
    {
        RefreshPairs(true);
    }

    private void CommitGridEdit(object? sender, EventArgs e)
    {
        // Commits a dirty cell at once, so a combo box choice reaches the grid value before focus
        // leaves the cell.
        if (ReportDataGrid.IsCurrentCellDirty)
            ReportDataGrid.CommitEdit(DataGridViewDataErrorContexts.Commit);
    }

    private void HandleGridDataError(object? sender, DataGridViewDataErrorEventArgs e)
    {
        // Grid data errors are swallowed, so an invalid cell value does not raise the grid's
        // exception.
        e.ThrowException = false;
    }

    private void OnCellClick(object? sender, DataGridViewCellEventArgs e)
    {
        // Clicks are ignored while rows are being changed in code or while loading, and header
        // clicks (row -1) are ignored as well.
        if (IsTargetFixed || isLoading) return;
        if (e.RowIndex < 0) return;
        UpdatePairGrid();
    }

    private void OnAddRowClick(object? sender, EventArgs e)
    {
        // A pair needs two distinct records, so adding a row with fewer than two loaded records is
        // refused.
        if (groundMotions.Count < 2)
        {
            ShowError("Satır eklemek için en az iki kayıt gerekir.");
            return;
        }

        IsTargetFixed = true;
        try
        {
            // The new row gets the next sequence number, empty first and second record cells, and
            // "1" in the last column. The combo items are filled right after.
            var indeks = ReportDataGrid.Rows.Add(new object?[] { (ReportDataGrid.Rows.Count + 1).ToString(FormatCulture()), null, null, "1" });
            FillRowOptions(ReportDataGrid.Rows[indeks]);
        }
        finally
        {
            IsTargetFixed = false;
        }

        UpdatePairGrid();
    }

    private void OnRemoveRowClick(object? sender, EventArgs e)
    {
        if (ReportDataGrid.CurrentRow == null || ReportDataGrid.CurrentRow.Index < 0)
        {
            ShowError("Silinecek satırı seçin.");
            return;
        }

        IsTargetFixed = true;
        try
        {
            ReportDataGrid.Rows.RemoveAt(ReportDataGrid.CurrentRow.Index);
        }
        finally
        {
            IsTargetFixed = false;
        }

        // Removal leaves a gap in the sequence numbers, so the rows are renumbered before the pair
        // grid is refreshed.
        RenumberRows();
        UpdatePairGrid();
    }

    private void RenumberRows()
    {
        IsTargetFixed = true;
        try
        {
            // The "Sira" column is rewritten as 1..n in current row order.
            for (var i = 0; i < ReportDataGrid.Rows.Count; i++)
                ReportDataGrid.Rows[i].Cells["Sira"].Value = (i + 1).ToString(FormatCulture());
        }
        finally
        {
            IsTargetFixed = false;
        }
    }

    private void FillRowOptions(DataGridViewRow satir)
    {
        var adlar = groundMotions.Select(k => k.Name).ToArray();
        foreach (var sutun in new[] { "BirinciKayit", "IkinciKayit" })
        {
            // Columns that are not combo box cells are skipped.
            if (satir.Cells[sutun] is not DataGridViewComboBoxCell hucre) continue;
            var onceki = hucre.Value;
            hucre.Items.Clear();
            hucre.Items.AddRange(adlar);
            // A previous choice is kept only if that name is still among the loaded records.
            // Otherwise the cell is cleared, so it never holds a value missing from its item list.
            hucre.Value = onceki is string ad && adlar.Contains(ad) ? ad : null;
        }
    }
}
