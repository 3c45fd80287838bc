/*
 * Draws the form's charts with GDI+ and works out the layout of input profile files.
 * DrawTraceChart plots one or more traces against a shared time axis. DrawDataPanel feeds it the
 * selected record, an optional matched record and a shifted copy, recolouring them only for the
 * draw and restoring the colours afterwards. DrawResponseChart and the summary chart plot ratio
 * curves against a fixed 0–4 period axis through DrawCurve, sizing the vertical axis to the
 * largest value they may draw. ReadProfileClass and TryParseHeader classify a text file by a
 * header line or by how many numbers its first numeric line holds.
 */
using Dialogs;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace GarbeRia;

public partial class MainForm : Form
{
    /// <summary>
    /// Plots each series' values, times the scale factor, against its Samples, which serve as x
    /// positions. The vertical axis is symmetric about zero, so positive and negative values share
    /// one centre line. Series are drawn in list order, so later series paint over earlier ones.
    /// </summary>
    private static void DrawTraceChart(Graphics g, Rectangle rect, IReadOnlyList<SeismicRecord> seriler, Func<SeismicRecord, List<double>> degerSecici, double olcek, string dikeyBaslik, string yoksaMetin)
    {
        g.Clear(Color.White);
        g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
        // The plot frame leaves a 76 px left margin for axis labels and keeps at least 20 px each
        // way, so a tiny control still gives a drawable frame.
        var cerceve = new Rectangle(rect.Left + 76, rect.Top + 18, Math.Max(20, rect.Width - 98), Math.Max(20, rect.Height - 66));
        using var font = new Font(Resources.Messages.UiFontName(), 8F);
        if (seriler.Count == 0)
        {
            DrawChart(g, cerceve, Resources.Messages.TimeAxisTitle(), dikeyBaslik, 0, 1, -1, 1, 7, 7, 7.5f, double.NaN);
            g.DrawString(Lang.Translate(yoksaMetin), font, Brushes.DimGray, cerceve.Left + 10, cerceve.Top + 10);
            return;
        }

        // The x range is taken from the largest sample over every non-empty series. It falls back
        // to 1 when none has samples.
        var xMax = seriler.Where(s => s.Samples.Count > 0).Select(s => s.Samples.Max()).DefaultIfEmpty(1).Max();
        // The vertical half-range is the largest absolute scaled value across all series, so every
        // trace fits between -maksin and +maksin.
        var maksin = seriler.SelectMany(s => degerSecici(s)).Select(v => Math.Abs(v * olcek)).DefaultIfEmpty(1).Max();
        if (xMax <= 0) { xMax = 1; }
        // The left edge is the smallest sample, but never above 0. This makes xUzunluk at least
        // xMax, which is positive, so the division below cannot be by zero.
        var yAdim = Math.Min(0, seriler.Where(s => s.Samples.Count > 0).Select(s => s.Samples.Min()).DefaultIfEmpty(0).Min());
        var xUzunluk = xMax - yAdim;
        if (maksin <= 0) { maksin = 1; }
        // Adds 8% headroom so peaks do not touch the frame edge. For example, a peak of 2.5 gives
        // an axis of ±2.7.
        maksin *= 1.08;
        DrawChart(g, cerceve, Resources.Messages.TimeAxisTitle(), dikeyBaslik, yAdim, xMax, -maksin, maksin, 7, 7, 7.5f, double.NaN);
        var orta = cerceve.Top + cerceve.Height / 2f;
        foreach (var seri in seriler)
        {
            var deger = degerSecici(seri);
            // Only indices present in both Samples and the chosen values list are plotted. A
            // series with fewer than two such points cannot form a line and is skipped.
            var adet = Math.Min(seri.Samples.Count, deger.Count);
            if (adet < 2) { continue; }
            // Thins long series to about the larger of 500 points or twice the frame width. For
            // example, 10000 points in a 600 px frame gives step 10000/1200 = 8.
            var adim = Math.Max(1, adet / Math.Max(500, cerceve.Width * 2));
            var noktalar = new List<PointF>(adet / adim + 2);
            for (var i = 0; i < adet; i += adim)
            {
                var x = (float)(cerceve.Left + (seri.Samples[i] - yAdim) / xUzunluk * cerceve.Width);
                // Maps a value to pixels above or below the centre line. A value equal to maksin
                // lands exactly half the frame height away from the centre.
                var y = (float)(orta - deger[i] * olcek / maksin * (cerceve.Height / 2D));
                noktalar.Add(new PointF(x, y));
            }
            // The stepped loop can miss the final index, so it is added when needed and the trace
            // reaches its true end. With 10000 points and step 8, index 9999 is missed because
            // 9999 % 8 = 7, so it is appended here.
            if ((adet - 1) % adim != 0)
            {
                var son = adet - 1;
                noktalar.Add(new PointF((float)(cerceve.Left + (seri.Samples[son] - yAdim) / xUzunluk * cerceve.Width), (float)(orta - deger[son] * olcek / maksin * (cerceve.Height / 2D))));
            }

            using var kalem = new Pen(seri.HighlightColor, 1.15F);
            if (noktalar.Count >= 2) { g.DrawLines(kalem, noktalar.ToArray()); }
        }
    }

    /// <summary>
    /// One context menu with a single check-on-click item is shared by all six host panels.
    /// Toggling the item repaints each of them.
    /// </summary>
    private void AttachContextMenu()
    {
        var menuItem = new ToolStripMenuItem(Lang.Translate(Resources.Messages.ContextMenuToggleText())) { CheckOnClick = true };
        var cm = new ContextMenuStrip();
        cm.Items.Add(menuItem);
        // The array holds the panel references as they are at this call, and the handler below
        // uses those same references. Null entries are skipped both when invalidating and when
        // attaching the menu.
        var paneller = new[] { PluginHostPanel, ShortcutHostPanel, ColorHostPanel, PrintHostPanel, ExportHostPanel, ImportHostPanel };
        menuItem.CheckedChanged += (_, _) =>
        {
            foreach (var p in paneller) { p?.Invalidate(); }
        };
        foreach (var p in paneller)
        {
            if (p is not null) { p.ContextMenuStrip = cm; }
        }
    }

    /// <summary>
    /// Draws the selected record, its shifted counterpart and, when scaling applies, a matched
    /// reference record as traces. It then adds an energy note and a colour legend.
    /// </summary>
    private void DrawDataPanel(Graphics g, Rectangle rect, Func<SeismicRecord, List<double>> degerSecici, double olcek, string dikeyBaslik)
    {
        var secili = SelectResultSeries();
        if (secili is null)
        {
            g.Clear(Color.White);
            using var font = new Font(Resources.Messages.UiFontName(), 8F);
            g.DrawString(Lang.Translate(Resources.Messages.NoRecordSelectedText()), font, Brushes.DimGray, 14, 14);
            return;
        }
        var cevresel = FindReferenceRecord(secili.First)?.Second;
        // The matched record is drawn only when it exists, is a different object from the
        // selection's second record, the spectrum is valid, and the scale factor differs from 1.
        var cevreselVarMi = cevresel is not null && !ReferenceEquals(cevresel, secili.Second) && IsSpectrumValid && Math.Abs(scaleFactor - 1) > 1e-9;
        // The original highlight colours are saved first. The temporary colours below are set
        // before the series list is built and drawn, and the finally block puts the originals back
        // even if drawing throws.
        var secilinOncekiRengi = secili.First.HighlightColor;
        var cevreselOncekiRengi = secili.Second.HighlightColor;
        var cevreselEslesmiOncekiRengi = cevresel?.HighlightColor ?? Color.Empty;
        secili.First.HighlightColor = Color.RoyalBlue;
        secili.Second.HighlightColor = Color.DarkOrange;
        if (cevresel is not null) { cevresel.HighlightColor = Color.SeaGreen; }
        try
        {
            var secilenKolonSecenegi = new BaselineShifter();
            secilenKolonSecenegi.Baseline = secili.Offset;
            // SkipCount is the baseline expressed in steps of the second record's Depth. For
            // example, a baseline of 0.5 with depth 0.01 gives 50. It stays 0 when not
            // initialised, when there is no positive baseline, or when depth is not positive.
            secilenKolonSecenegi.SkipCount = IsInitialized && secilenKolonSecenegi.Baseline > 1e-9 && secili.Second.Depth > 0 ? (int)Math.Round(secilenKolonSecenegi.Baseline / secili.Second.Depth) : 0;
            var seriler = new List<SeismicRecord> { secili.First };
            // Series order decides paint order: the selected record first, then the optional
            // matched copy, and the shifted second record last, on top.
            if (cevreselVarMi && cevresel is not null) { seriler.Add(secilenKolonSecenegi.CloneWithOffset(cevresel)); }
            seriler.Add(secilenKolonSecenegi.CloneWithOffset(secili.Second));
            DrawTraceChart(g, rect, seriler, degerSecici, olcek, dikeyBaslik, Resources.Messages.NoSeriesText());
            if (secilenKolonSecenegi.Baseline > 1e-9)
            {
                using var font = new Font(Resources.Messages.UiFontName(), 7.5F);
                var periyotlar = secili.Second.Readings;
                // Counts the readings that fall inside the baseline window. The Math.Max guard
                // avoids dividing by a zero depth, and Math.Min keeps the count within the list.
                var gorunenAdet = Math.Min(periyotlar.Count, (int)Math.Round(secilenKolonSecenegi.Baseline / Math.Max(1e-9, secili.Second.Depth)));
                var toplam = 0D; var gorunen = 0D;
                for (var i = 0; i < periyotlar.Count; i++)
                {
                    // Energy is taken as the squared reading. The note shows the share of total
                    // energy inside the window: readings 1, 2, 2 with two visible give 5/9, about
                    // 55.6%.
                    var enerji = periyotlar[i] * periyotlar[i];
                    toplam += enerji;
                    if (i < gorunenAdet) { gorunen += enerji; }
                }
                // If every reading is zero, the share is shown as 0 instead of dividing by zero.
                var oran = toplam > 0 ? 100 * gorunen / toplam : 0;
                g.DrawString(string.Format(CultureInfo.InvariantCulture, Lang.Translate(Resources.Messages.VisibleEnergyFormat()),
secilenKolonSecenegi.Baseline, oran), font, Brushes.DimGray, rect.Left + 80, rect.Bottom - 16);
            }
        }
        finally
        {
            secili.First.HighlightColor = secilinOncekiRengi;
            secili.Second.HighlightColor = cevreselOncekiRengi;
            if (cevresel is not null) { cevresel.HighlightColor = cevreselEslesmiOncekiRengi; }
        }
        // The legend is drawn after the colours are restored. It uses fixed colours that match the
        // temporary ones, not HighlightColor.
        using var gosterge = new Font(Resources.Messages.UiFontName(), 8F);
        var oklar = new List<(Color Renk, string Ad)>
        {
            (Color.RoyalBlue, Resources.Messages.SelectedRecordLegend())
        };
        if (cevreselVarMi)
        {
            oklar.Add((Color.SeaGreen, Resources.Messages.MatchedRecordLegend()));
        }
        oklar.Add((Color.DarkOrange, IsSpectrumValid && Math.Abs(scaleFactor - 1) > 1e-9 ? Resources.Messages.ScaledLegendPrefix() + FormatValue2(scaleFactor) + Resources.Messages.ScaledLegendSuffix() : Resources.Messages.UnscaledLegend()));
        // Each legend entry takes an 11 px swatch plus spacing (28 px in all) and its translated
        // text width. The block is right-aligned 12 px from the edge, but never starts left of
        // rect.Left + 8.
        var toplamGenislik = oklar.Sum(ok => 28F + g.MeasureString(Lang.Translate(ok.Ad), gosterge).Width);
        var soldakiX = Math.Max(rect.Left + 8, rect.Right - toplamGenislik - 12);
        foreach (var ok in oklar)
        {
            using var firca = new SolidBrush(ok.Renk);
            g.FillRectangle(firca, soldakiX, rect.Top + 10, 11, 11);
            g.DrawString(Lang.Translate(ok.Ad), gosterge, Brushes.DimGray, soldakiX + 15, rect.Top + 7);
            soldakiX += 28F + g.MeasureString(Lang.Translate(ok.Ad), gosterge).Width;
        }
    }

    /// <summary>
    /// Plots the selected result's ratio curves over periods 0–4. Mode 0 adds Depths, mode 1 adds
    /// Amplitudes, and mode 2 adds both with different styles.
    /// </summary>
    private void DrawResponseChart(Graphics g, Rectangle rect, int soyAcisiModu)
    {
        g.Clear(Color.White);
        g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
        var cerceve = new Rectangle(rect.Left + 76, rect.Top + 18, Math.Max(20, rect.Width - 100), Math.Max(20, rect.Height - 66));
        using var font = new Font(Resources.Messages.UiFontName(), 8F);
        var secili = SelectResultSeries();
        List<AnalysisResult2> cizilecekler;
        // SelectResultSeries gives at most one result, so the list holds either nothing or just
        // that result.
        if (secili is null)
        {
            cizilecekler = new List<AnalysisResult2>();
        }
        else
        {
            cizilecekler = new List<AnalysisResult2>();
            cizilecekler.Add(secili);
        }
        if (cizilecekler.Count == 0)
        {
            DrawChart(g, cerceve, Resources.Messages.PeriodAxisTitle(), Resources.Messages.RatioAxisTitle(), 0D, 4D, 0D, 1D, 7, 7, 7.5f, 0.25);
            g.DrawString(Lang.Translate(Resources.Messages.NoResultText()), font, Brushes.DimGray, cerceve.Left + 10, cerceve.Top + 10);
            return;
        }

        var maxOran = 0D;
        foreach (var sonuc in cizilecekler)
        {
            maxOran = Math.Max(maxOran, sonuc.Frequencies.DefaultIfEmpty(0).Max());
            // Offsets count toward the axis maximum only when they line up one-to-one with
            // Frequencies.
            if (sonuc.Offsets.Count == sonuc.Frequencies.Count)
            {
                maxOran = Math.Max(maxOran, sonuc.Offsets.DefaultIfEmpty(0).Max());
            }

            // The axis includes only the curves the chosen mode will draw. Depths count unless the
            // mode is 1, and Amplitudes count unless the mode is 0.
            if (soyAcisiModu != 1)
            {
                maxOran = Math.Max(maxOran, sonuc.Depths.DefaultIfEmpty(0).Max());
            }

            if (soyAcisiModu != 0)
            {
                maxOran = Math.Max(maxOran, sonuc.Amplitudes.DefaultIfEmpty(0).Max());
            }
        }
        // Adds 8% headroom, with a floor of 0.1 so an all-zero result still gets a usable axis.
        maxOran = Math.Max(0.1, maxOran * 1.08);
        DrawChart(g, cerceve, Resources.Messages.PeriodAxisTitle(), Resources.Messages.RatioAxisTitle(), 0D, 4D, 0D, maxOran, 7, 7, 7.5f, 0.25);
        var ilk = cizilecekler[0];
        DrawCurve(g, cerceve, ilk.Samples, ilk.Frequencies, 4D, maxOran, Color.Red, 2.4F);
        // The factored Offsets curve and its label appear only when Gain is not 1 and Offsets
        // match Samples in length.
        if (Math.Abs(ilk.Gain - 1) > 1e-6 && ilk.Offsets.Count == ilk.Samples.Count)
        {
            DrawCurve(g, cerceve, ilk.Samples, ilk.Offsets, 4D, maxOran, Color.DarkOrange, 1.8F, true);
            g.DrawString(Lang.Translate(Resources.Messages.SafetyFactorPrefix() + FormatValue2(ilk.Gain) + Resources.Messages.SafetyFactorSuffix()), font, Brushes.DarkOrange, cerceve.Left + 10, cerceve.Top + 8);
        }
        // For results whose title starts with the synthetic prefix, dashed markers are drawn at
        // Gamma and Delta. Values outside the 0–4 axis are skipped.
        if (ilk.Title.StartsWith(Resources.Messages.SyntheticPrefix(), StringComparison.OrdinalIgnoreCase))
        {
            using var targetPen = new Pen(Color.DarkMagenta, 1.4F) { DashStyle = System.Drawing.Drawing2D.DashStyle.Dash };
            foreach (var x in new[] { ilk.Gamma, ilk.Delta })
            {
                if (x < 0 || x > 4) { continue; }
                var sx = (float)(cerceve.Left + x / 4D * cerceve.Width);
                g.DrawLine(targetPen, sx, cerceve.Top, sx, cerceve.Bottom);
                g.DrawString(Lang.Translate(FormatValue2(x) + Resources.Messages.SecondsSuffix()), font, Brushes.DarkMagenta, sx + 3, cerceve.Top + 28);
            }
        }
        foreach (var sonuc in cizilecekler)
        {
            if (soyAcisiModu == 0 || soyAcisiModu == 2)
            {
                DrawCurve(g, cerceve, sonuc.Samples, sonuc.Depths, 4D, maxOran,
                    sonuc.First.HighlightColor, soyAcisiModu == 2 ? 1.5F : 1.1F, soyAcisiModu == 2);
            }
            if (soyAcisiModu == 1 || soyAcisiModu == 2)
            {
                DrawCurve(g, cerceve, sonuc.Samples, sonuc.Amplitudes, 4D, maxOran,
                    soyAcisiModu == 2 ? Color.DarkOrange : sonuc.First.HighlightColor, soyAcisiModu == 2 ? 1.9F : 1.3F);
            }
        }
    }

    /// <summary>
    /// Summary chart over every entry in records2. It uses the first entry's Samples as the shared
    /// period grid.
    /// </summary>
    private void CiziSonuclariGrafigineYaz(Graphics g, Rectangle rect)
    {
        g.Clear(Color.White); g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
        var cerceve = new Rectangle(rect.Left + 76, rect.Top + 18, Math.Max(20, rect.Width - 100), Math.Max(20, rect.Height - 66));
        using var font = new Font(Resources.Messages.UiFontName(), 8F);
        if (records2.Count == 0)
        {
            DrawChart(g, cerceve, Resources.Messages.PeriodAxisTitle(), Resources.Messages.RatioAxisTitle(), 0D, 4D, 0D, 1D, 7, 7, 7.5f, 0.25);
            g.DrawString(Lang.Translate(Resources.Messages.NoResultsToSummarizeText()), font, Brushes.DimGray, cerceve.Left + 10, cerceve.Top + 10);
            return;
        }
        var sonuc = records2[0];
        var sDegeriAdedi = sonuc.Samples.Count;
        // With fewer than two periods, the method returns after only clearing the surface, so no
        // axes are drawn.
        if (sDegeriAdedi < 2) { return; }
        var ortalamaSDegerleri = new List<double>(sDegeriAdedi);
        // For each period index, averages Frequencies[i] over only those records whose Frequencies
        // length equals the grid size. If no record qualifies, the mean is 0.
        for (var i = 0; i < sDegeriAdedi; i++) { var yt = records2.Where(x => x.Frequencies.Count == sDegeriAdedi).Select(x => x.Frequencies[i]).ToList(); ortalamaSDegerleri.Add(yt.Count > 0 ? yt.Average() : 0); }
        var targetDs = new List<double>(); var kolonBazOrani = new List<double>(); var linearIvmeSpk = new List<double>();
        if (IsSecondMode && alternativeScenarios.Count > 0 && targetSpectrum != null)
        {
            // In second mode, the first scenario's Values become the x grid. Each scenario's
            // ScaledValues must have at least that many entries, because s[i] is read for every i.
            targetDs = alternativeScenarios[0].Values;
            var ortSvalues = alternativeScenarios.Select(s => s.ScaledValues).ToList();
            for (var i = 0; i < targetDs.Count; i++)
            {
                kolonBazOrani.Add(ortSvalues.Average(s => s[i]));
                // The linear reference curve is 1.30 times the target spectrum interpolated at
                // each period. For example, a target of 0.8 gives 1.04.
                linearIvmeSpk.Add(1.30 * InterpolateSpectrum(targetSpectrum, targetDs[i]));
            }
        }
        var koalaZemin = historyValues.DefaultIfEmpty(0).Max();
        var betasEnBuyuk = sonuc.Offsets.DefaultIfEmpty(0).Max();
        // The axis maximum covers every curve that may be drawn, including historyValues even when
        // the gray curve is later skipped, plus 8% headroom.
        var maxDeger = Math.Max(Math.Max(kolonBazOrani.DefaultIfEmpty(0).Max(), linearIvmeSpk.DefaultIfEmpty(0).Max()), Math.Max(Math.Max(sonuc.Frequencies.Max(), betasEnBuyuk), Math.Max(ortalamaSDegerleri.Max(), Math.Max(koalaZemin, records2.SelectMany(x => x.Amplitudes).Max())))) * 1.08;
        maxDeger = Math.Max(0.1, maxDeger);
        DrawChart(g, cerceve, Resources.Messages.PeriodAxisTitle(), Resources.Messages.RatioAxisTitle(), 0D, 4D, 0D, maxDeger, 7, 7, 7.5f, 0.25);
        // Individual record curves are drawn first and thin, so the mean and target curves drawn
        // afterwards stay visible on top.
        foreach (var sonucOgesi in records2) { DrawCurve(g, cerceve, sonucOgesi.Samples, sonucOgesi.Amplitudes, 4D, maxDeger, sonucOgesi.First.HighlightColor, 0.85F); }
        if (IsSpectrumValid && historyValues.Count == sDegeriAdedi) { DrawCurve(g, cerceve, sonuc.Samples, historyValues, 4D, maxDeger, Color.Gray, 1.8F, true); }
        DrawCurve(g, cerceve, sonuc.Samples, ortalamaSDegerleri, 4D, maxDeger, IsSpectrumValid ? Color.DarkGreen : Color.Navy, 3.8F);
        DrawCurve(g, cerceve, sonuc.Samples, sonuc.Frequencies, 4D, maxDeger, Color.Red, 2.8F);
        if (Math.Abs(sonuc.Gain - 1) > 1e-6 && sonuc.Offsets.Count == sonuc.Samples.Count)
        { DrawCurve(g, cerceve, sonuc.Samples, sonuc.Offsets, 4D, maxDeger, Color.DarkOrange, 1.8F, true); }
        // Target and linear curves, with their three left-side legend lines, appear only when the
        // scenario averages line up with the grid and it has more than one point.
        if (kolonBazOrani.Count == targetDs.Count && targetDs.Count > 1) { DrawCurve(g, cerceve, targetDs, kolonBazOrani, 4D, maxDeger, Color.Purple, 3.4F); DrawCurve(g, cerceve, targetDs, linearIvmeSpk, 4D, maxDeger, Color.Crimson, 2.2F, true); g.DrawString(Lang.Translate(Resources.Messages.TargetSpectrumLegend()), font, Brushes.Purple, cerceve.Left + 10, cerceve.Top + 6); g.DrawString(Lang.Translate(Resources.Messages.LinearSpectrumLegend()), font, Brushes.Crimson, cerceve.Left + 10, cerceve.Top + 22); g.DrawString(Lang.Translate(Resources.Messages.SelectedRangeLegend()), font, Brushes.DimGray, cerceve.Left + 10, cerceve.Top + 38); }
        if (sonuc.Title.StartsWith(Resources.Messages.SyntheticPrefix(), StringComparison.OrdinalIgnoreCase))
        {
            using var hedefPen = new Pen(Color.RoyalBlue, 1.35F){DashStyle=System.Drawing.Drawing2D.DashStyle.Dot};
            foreach(var x in new[] { sonuc.Gamma, sonuc.Delta }){ if(x<0||x>4)continue; var sx=(float)(cerceve.Left+x/4*cerceve.Width); g.DrawLine(hedefPen,sx,cerceve.Top,sx,cerceve.Bottom); g.DrawString(Lang.Translate(Resources.Messages.TargetCornerPrefix()+FormatValue2(x)+Resources.Messages.TargetCornerSuffix()),font,Brushes.RoyalBlue,sx+3,cerceve.Top+8); }
        }
        if (IsSpectrumValid)
        {
            using var kesim = new Pen(Color.DarkMagenta, 1.8F) { DashStyle = System.Drawing.Drawing2D.DashStyle.Dash };
            // PeakAcceleration and PeakVelocity are drawn as dashed verticals when they fall
            // inside 0–4.
            foreach (var x in new[] { PeakAcceleration, PeakVelocity })
            {
                if (x < 0 || x > 4) continue;
                var sx = (float)(cerceve.Left + x / 4 * cerceve.Width);
                g.DrawLine(kesim, sx, cerceve.Top, sx, cerceve.Bottom);
                // If the report title box parses to a positive number, the label shows x divided
                // by it with the ratio suffix. Otherwise it shows x in seconds. For example, x =
                // 1.2 with 0.6 gives a ratio of 2.
                var etiket = TryParseNumber(ReportTitleBox.Text, out var sureSn) && sureSn > 0 ? FormatValue2(x / sureSn) + Resources.Messages.PeriodRatioSuffix() : FormatValue2(x) + Resources.Messages.SecondsSuffix();
                g.DrawString(Lang.Translate(etiket), font, Brushes.DarkMagenta, sx + 3, cerceve.Top + 58);
            }
        }
        g.DrawString(Lang.Translate(Resources.Messages.SummaryChartTitle()), font, Brushes.DimGray, cerceve.Right - 260, cerceve.Top + 6);
        if (IsSpectrumValid)
        {
            g.DrawString(Lang.Translate(Resources.Messages.SelectedRangeNote()), font, Brushes.Gray, cerceve.Right - 260, cerceve.Top + 22);
            g.DrawString(Lang.Translate(Resources.Messages.MeanSpectrumLegend()), font, Brushes.DarkGreen, cerceve.Right - 260, cerceve.Top + 38);
            g.DrawString(Lang.Translate(Resources.Messages.TargetRatioLegend()), font, Brushes.Red, cerceve.Right - 260, cerceve.Top + 54);
            if (Math.Abs(sonuc.Gain - 1) > 1e-6)
            { g.DrawString(Lang.Translate(Resources.Messages.FactoredRatioPrefix() + FormatValue2(sonuc.Gain)), font, Brushes.DarkOrange, cerceve.Right - 260, cerceve.Top + 70); }
        }
        else
        {
            g.DrawString(Lang.Translate(Resources.Messages.RecordMeanLegend()), font, Brushes.Navy, cerceve.Right - 260, cerceve.Top + 22);
            g.DrawString(Lang.Translate(Resources.Messages.TargetRatioLegend()), font, Brushes.Red, cerceve.Right - 260, cerceve.Top + 38);
            if (Math.Abs(sonuc.Gain - 1) > 1e-6)
            { g.DrawString(Lang.Translate(Resources.Messages.FactoredRatioPrefix() + FormatValue2(sonuc.Gain)), font, Brushes.DarkOrange, cerceve.Right - 260, cerceve.Top + 54); }
        }
    }

    /// <summary>
    /// Maps x from 0..xMax onto the frame width and y from 0..yMax upward from the frame bottom.
    /// For example, x = 2 with xMax = 4 on a 400 px frame lands 200 px from the left. Values beyond
    /// the maxima are not clamped.
    /// </summary>
    private static void DrawCurve(Graphics g, Rectangle rect, IReadOnlyList<double> xs, IReadOnlyList<double> ys, double xMax, double yMax, Color color, float width, bool dashed = false)
    {
        var n = Math.Min(xs.Count, ys.Count);
        // Nothing is drawn for fewer than two paired points or for a non-positive axis range,
        // which also avoids dividing by zero.
        if (n < 2 || xMax <= 0 || yMax <= 0) { return; }
        var noktalar = new PointF[n];
        for (var i = 0; i < n; i++) { noktalar[i] = new PointF((float)(rect.Left + xs[i] / xMax * rect.Width), (float)(rect.Bottom - ys[i] / yMax * rect.Height)); }
        using var pen = new Pen(color, width);
        if (dashed) { pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash; }
        g.DrawLines(pen, noktalar);
    }

    /// <summary>
    /// Returns 2 when a header matches or the first numeric line has three or more numbers. Returns
    /// 1 for two numbers and 0 for one number. Lines without numbers are skipped, and a file with
    /// none gives 0.
    /// </summary>
    private static int ReadProfileClass(string yol)
    {
        var satirlar = File.ReadAllLines(yol);
        if (TryParseHeader(satirlar, out _, out _, out _))
        {
            return 2;
        }
        foreach (var satir in satirlar)
        {
            var parcalar = ExtractNumbers(satir);
            if (parcalar.Count >= 3) { return 2; }
            if (parcalar.Count == 2) { return 1; }
            if (parcalar.Count == 1) { return 0; }
        }
        return 0;
    }

    /// <summary>
    /// Searches at most the first 30 lines for the header pattern. Group 1 must parse as an integer
    /// column count, and group 2 as the time step.
    /// </summary>
    internal static bool TryParseHeader(string[] satirlar, out int veriBaslangicSatiri, out double adimSaniye, out int kolonSayisi)
    {
        veriBaslangicSatiri = 0; adimSaniye = 0; kolonSayisi = 0;
        var regex = new System.Text.RegularExpressions.Regex(Resources.Messages.HeaderPattern(), System.Text.RegularExpressions.RegexOptions.IgnoreCase);
        for (var i = 0; i < Math.Min(satirlar.Length, 30); i++)
        {
            var match = regex.Match(satirlar[i]);
            // A line that matches but fails either parse is passed over, and the search moves to
            // the next line. Callers should rely on the out values only when the method returns
            // true.
            if (!match.Success || !int.TryParse(match.Groups[1].Value, out kolonSayisi) || !TryParseNumber(match.Groups[2].Value, out adimSaniye)) { continue; }
            // Data starts on the line after the header. For example, a header at index 3 gives 4.
            veriBaslangicSatiri = i + 1;
            return true;
        }
        return false;
    }
}
