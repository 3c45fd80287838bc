/*
 * Builds a Word report from the current target spectrum, the selected record sets and their
 * results, and draws charts into PNG images that are embedded in it. GenerateReport fills a
 * ReportBuilder in a fixed order: a general parameter table, a selection table, optional candidate
 * and imported-document sections, a results table and a summary chart. It then adds one page per
 * entry of records2, each with tables and three charts, and finally the appendix paragraphs before
 * saving. The chart helpers draw onto new bitmaps, and the caller encodes and disposes each one.
 * The optional progress callback receives 12, 30, 48, 94 and 99 in that order.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Dialogs;

namespace GarbeRia
{
    public partial class MainForm
    {
        /// <summary>
        /// Requires targetSpectrum to be set, and reads records2[0] without checking the count, so
        /// records2 must hold at least one entry. Sections are added in the order they appear in
        /// the document, so moving calls reorders the report. When progress is null, all progress
        /// updates are skipped.
        /// </summary>
        private void GenerateReport(string path, Action<int, string> progress = null)
        {
            // Fails before any builder content exists, so a missing spectrum never yields a
            // partial document.
            var spec = targetSpectrum ?? throw new InvalidOperationException(Lang.Translate("Hedef spektrum bulunamadı."));
            progress?.Invoke(12, Lang.Translate("Word gövdesi oluşturuluyor..."));
            var b = new ReportBuilder();
            b.AddHeader(Lang.Translate("İMO 2007'ye Göre Genel Sismik Zemin Etüdü Raporu"));
            b.AddNote(Lang.Translate("Hedef Spektrum, Deprem Kaydı Seçimi ve Spektrum Uyumu Çıktıları"));
            // Uses local time and a fixed pattern, so the stamp looks the same in every culture.
            b.AddFootnote(Lang.Translate("Rapor tarihi: ") + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            b.AddParagraph(Resources.Messages.pq(), false);
            b.AddWarning(Lang.Translate("1. Genel"));
            // Every row has two cells to match the two-column header below. TA, TB and TL share
            // one cell, joined by " / ".
            var rows = new List<IReadOnlyList<string>>
            {
                new []{Lang.Translate("Spektrum kaynağı"),spec.Source},
                new []{Lang.Translate("Sönüm"),Lang.Translate("%")+FormatNumber(spec.DampingPercent)},
                new []{Lang.Translate("Ss"),FormatNumber(spec.MappedShortAcceleration)},
                new []{Lang.Translate("S1"),FormatNumber(spec.MappedOneSecondAcceleration)},
                new []{Lang.Translate("Zemin sınıfı"),spec.SoilClass},
                new []{Lang.Translate("Fs"),FormatNumber(spec.ShortPeriodSiteFactor)},
                new []{Lang.Translate("F1"),FormatNumber(spec.LongPeriodSiteFactor)},
                new []{Lang.Translate("SDS"),FormatNumber(spec.DesignShortAcceleration)},
                new []{Lang.Translate("SD1"),FormatNumber(spec.DesignOneSecondAcceleration)},
                new []{Lang.Translate("TA/TB/TL"),FormatNumber(spec.PlateauStartPeriod)+" / "+FormatNumber(spec.PlateauEndPeriod)+" / "+FormatNumber(spec.LongPeriodTransition)+Resources.Messages.Bcl()}
            };
            // The design PGA row is added only when ReportTitleBox parses to a number above zero.
            // Empty, non-numeric or zero text omits the row rather than printing 0.
            if (TryParseNumber(ReportTitleBox.Text, out double pga) && pga > 0)
            {
                rows.Add(new[] { Lang.Translate("Tasarım PGA"), FormatNumber(pga) + Resources.Messages.Bcl() });
            }
            // The width arrays are passed straight to the builder. This table, the selection table
            // and the results table each sum to 9300.
            b.AddTable(new[] { Lang.Translate("Parametre"), Lang.Translate("Değer") }, rows, new[] { 2800, 6500 });
            b.AddWarning(Lang.Translate("2. Genel Sismik Etüt Bilgileri"));
            // The first set drives the whole selection section. includeStrong is a
            // case-insensitive prefix test against a translated string, so its result follows the
            // active language.
            var first = records2[0];
            var includeStrong = first.Title.StartsWith(Lang.Translate("İki ortogonal"), StringComparison.OrdinalIgnoreCase);
            var setRows = new List<IReadOnlyList<string>>
            {
                new []{Lang.Translate("Seçili küme"),first.Title},
                new []{Lang.Translate("Olası en küçük PGA"),FormatNumber(first.Gamma)+Resources.Messages.Bcl()},
                new []{Lang.Translate("Olası en büyük PGA"),FormatNumber(first.Delta)+Resources.Messages.Bcl()}
            };
            // This is the same condition used for the count rows and section 3 below. In second
            // mode with no scenarios, the else branch runs instead.
            if (IsSecondMode && alternativeScenarios.Count > 0)
            {
                setRows.Add(new[] { Lang.Translate("Çift bileşen seçimi"), FormatNumber(first.Gamma) + Resources.Messages.HP() + FormatNumber(first.Delta) + Resources.Messages.Bcl() });
                setRows.Add(new[] { Lang.Translate("PGA kriteri"), FormatNumber(alternativeSpectralMean) });
                setRows.Add(new[] { Lang.Translate("Toplam skor üst sınırı"), FormatNumber(alternativeSpectralMax) + Resources.Messages.Bcl() });
                setRows.Add(new[] { Lang.Translate("PGA uygunluk kararı"), Resources.Messages.aVs() });
            }
            else
            {
                // When the spectrum is not valid, fixed placeholder texts replace the peak values
                // in this row and in the upper-limit row.
                setRows.Add(new[] { Lang.Translate("Çift bileşen seçimi"), IsSpectrumValid ? FormatNumber(PeakAcceleration) + Resources.Messages.HP() + FormatNumber(PeakVelocity) + Resources.Messages.Bcl() : Lang.Translate("Belirtilmedi") });
                setRows.Add(new[] { Lang.Translate("Yardımcı durum hesabı başlangıcı"), FormatNumber(scaleFactor) });
                setRows.Add(new[] { Lang.Translate("Üst durum sınırı"), IsSpectrumValid ? FormatNumber(PeakDisplacement) + Resources.Messages.Bcl() : Resources.Messages.Es() });
                if (IsSpectrumValid)
                {
                    // These two rows exist only for a valid spectrum, so the table length varies
                    // with IsSpectrumValid.
                    setRows.Add(new[] { Lang.Translate("Orta indeks üst durum"), HasResults ? Lang.Translate("Açık") : Lang.Translate("Kapalı") });
                    setRows.Add(new[] { Lang.Translate("Belirtilen PGA penceresi"), FormatNumber(baseScale) + Resources.Messages.BHL() + FormatNumber(bestRatio) + Resources.Messages.BHl() });
                }
                setRows.Add(new[] { Lang.Translate("PGA uygunluk kararı"), includeStrong ? Resources.Messages.aVw() : Resources.Messages.aVn() });
            }
            // These rows are appended after either branch above, so they follow whichever decision
            // row was written.
            if (includeStrong)
            {
                setRows.Add(new[] { Resources.Messages.mA(), first.Title.Contains(Resources.Messages.BHM(), StringComparison.OrdinalIgnoreCase) ? Resources.Messages.BHN() : Resources.Messages.BHm() });
                setRows.Add(new[] { Lang.Translate("Yön genel kanıtı"), FormatNumber(first.Gain) });
                setRows.Add(new[] { Resources.Messages.adQ(), Resources.Messages.BHO() + FormatNumber(first.Cutoff) + Resources.Messages.BHo() + FormatNumber(first.Limit) + Resources.Messages.BHP() });
                setRows.Add(new[] { Resources.Messages.acM(), first.Iterations.ToString(ReportCulture()) });
                setRows.Add(new[] { Resources.Messages.BHp(), FormatNumber(first.Tolerance) });
                setRows.Add(new[] { Resources.Messages.BBq(), Resources.Messages.BHQ() + first.Order });
                setRows.Add(new[] { Resources.Messages.BHq(), FormatNumber(first.Damping) });
                setRows.Add(new[] { Resources.Messages.XP(), first.MaxSamples.ToString(ReportCulture()) });
                setRows.Add(new[] { Resources.Messages.BHR(), first.IsAutoScale ? Resources.Messages.Op() : Resources.Messages.zW() });
                setRows.Add(new[] { Resources.Messages.nv(), first.UseSmoothing ? Resources.Messages.adC() : Resources.Messages.xR() });
            }
            // Always added; only its wording depends on IsSecondMode.
            setRows.Add(new[] { Lang.Translate("Kayıt seçim kuralı"), IsSecondMode ? Lang.Translate("Çizgisellik, yönlü uyumsuzluk ve sismik hız PGA sırasıyla önceliklidir") : Lang.Translate("PGA geçerli okunduğunda lexicographik skor; sorun varsa + kuralı") });
            if (IsSecondMode && alternativeScenarios.Count > 0)
            {
                setRows.Add(new[] { Resources.Messages.aao(), alternativeScenarios.Count.ToString(ReportCulture()) });
                setRows.Add(new[] { Lang.Translate("Aday küme toplam PGA"), FormatNumber(alternativeSpectralRange) });
            }
            b.AddTable(new[]{Lang.Translate("Parametre"),Lang.Translate("Değer")},setRows,new[]{3300,6000});
            if (IsSecondMode && alternativeScenarios.Count > 0)
            {
                // Section 3 appears only under the same condition as the scenario rows. It uses
                // seven headers and passes null column widths.
                b.AddInfo(Lang.Translate("3. Çift Bileşen Tüm Önerilen Kümeler"));
                b.AddFootnote(Lang.Translate("Seçim, düzlemsel uyum ve yönlü spektral uyumsuzluk birlikte kullanılmıştır."));
                // Each scenario becomes one row through a shared delegate, so the cell count must
                // stay in step with the seven headers.
                var candidateRows = alternativeScenarios.Select(DelegateCache.Instance.ToScenarioRow).ToList();
                b.AddTable(new[]{Lang.Translate("Küme adı"),Lang.Translate("Ortalama uyum"),Lang.Translate("En küçük PGA"),Lang.Translate("En büyük PGA"),Lang.Translate("Yön tercihi"),Lang.Translate("Skor"),Lang.Translate("Not")},candidateRows,null);
            }
            // Section 4 is written only when BuildSelectionStatus returns non-null text.
            var importedDocHtml=BuildSelectionStatus();
            if(importedDocHtml!=null)
            {
                b.AddInfo(Lang.Translate("4. Mevcut Etüt Dökümanı Doğrulaması"));
                b.AddParagraph(importedDocHtml, false);
            }
            b.AddInfo(Resources.Messages.BHs());
            b.AddFootnote(Resources.Messages.zB());
            b.AddFootnote(Resources.Messages.abL());
            if (IsSecondMode)
            {
                // This extra footnote appears only in second mode, directly after the two shared
                // footnotes.
                b.AddFootnote(Resources.Messages.amG());
            }
            b.AddInfo(Resources.Messages.aYJ());
            if (includeStrong)
            {
                // The cutoff and limit figures come from the first record set, the same one that
                // decided includeStrong.
                b.AddParagraph(Resources.Messages.BHT() + FormatNumber(records2.Count > 0 ? records2[0].Cutoff : 10d) + Resources.Messages.BHt() + FormatNumber(records2.Count > 0 ? records2[0].Limit : 5d) + Resources.Messages.BHU(), false);
            }
            else
            {
                b.AddParagraph(IsSecondMode ? Resources.Messages.amE() : Resources.Messages.amC(), false);
            }
            progress?.Invoke(30, Resources.Messages.aaq());
            b.AddWarning(Resources.Messages.kT());
            var resultRows = new List<IReadOnlyList<string>>();
            // Each record gives one row of seven cells, in the same order as the seven headers
            // below. The fourth and fifth cells change meaning with includeStrong, so the headers
            // must follow the same switch.
            foreach (var row in records2)
            {
                resultRows.Add(new[]
                {
                    row.First.Name,
                    row.Title,
                    FormatNumber(row.Gamma) + Resources.Messages.Es() + FormatNumber(row.Delta),
                    includeStrong ? row.SampleCount.ToString(ReportCulture()) : FormatNumber(row.Beta),
                    includeStrong ? FormatSummary(row) : Resources.Messages.Es(),
                    Lang.Translate("%") + FormatNumber(row.Tension),
                    row.Label
                });
            }
            // The header texts in columns four and six switch on the same flags as the row
            // content. The seven widths add up to 9300.
            b.AddTable(new[] { Resources.Messages.gF(), Lang.Translate("Seçili küme"), Resources.Messages.BHu(), includeStrong ? Resources.Messages.axO() : Resources.Messages.BHV(), Resources.Messages.aqg(), IsSpectrumValid ? Resources.Messages.aDG() : Resources.Messages.acK(), Resources.Messages.BHv() }, resultRows, new[] { 1700, 1800, 1050, 700, 1000, 1350, 1700 });
            b.AddWarning(Resources.Messages.lD());
            // With a valid spectrum, the paragraph quotes the peak acceleration, the peak velocity
            // and CurrentScale(); otherwise a fixed message is used.
            b.AddParagraph(!IsSpectrumValid
                ? Resources.Messages.aMW()
                : Resources.Messages.BHW() + FormatNumber(PeakAcceleration) + Resources.Messages.Es() + FormatNumber(PeakVelocity) + Resources.Messages.BHw() + FormatNumber(CurrentScale()) + Resources.Messages.BHX(), false);
            // The using block disposes the bitmap once its PNG bytes and size have been handed to
            // the builder.
            using (var img = RenderSummaryChart())
            {
                var data = EncodeBitmapToPng(img);
                b.AddImage(data, img.Width, img.Height, 6.65, Lang.Translate("Spektrum eğrisi"));
            }
            progress?.Invoke(48, Lang.Translate("Kayıt PNG grafikleri hazırlanıyor..."));
            // This one-based counter numbers the per-record page headings.
            int no = 0;
            foreach (var g in records2)
            {
                no++;
                // Each record starts on a new page.
                b.AddPageBreak();
                b.AddWarning(Resources.Messages.BHx() + no + Resources.Messages.BHY() + g.First.Name);
                // gg is a matching pending result, or null. tStrong falls back to the record's own
                // second record when there is no match, while sStrong is always that own second
                // record.
                var gg = FindReferenceRecord(g.First);
                var tStrong = gg?.Second ?? g.Second;
                var sStrong = g.Second;
                var setRows2 = new List<IReadOnlyList<string>>
                {
                    new []{Lang.Translate("Ortalama uyum"),FormatNumber(g.First.Depth)+Resources.Messages.Bcl()},
                    new []{Lang.Translate("Kayıt sayısı"),g.First.Samples.Count.ToString(ReportCulture())},
                    new []{Lang.Translate("Seçili küme"),g.Title},
                    new []{Lang.Translate("Olası PGA aralığı"),FormatNumber(g.Gamma)+Resources.Messages.HP()+FormatNumber(g.Delta)+Resources.Messages.Bcl()},
                    new []{Lang.Translate("Yön genel kanıtı"),FormatNumber(g.Gain)},
                    new []{Resources.Messages.axP(),g.SampleCount.ToString(ReportCulture())},
                    new []{Resources.Messages.aqg(),g.Title.StartsWith(Lang.Translate("İki ortogonal"),StringComparison.OrdinalIgnoreCase)?FormatSummary(g):Resources.Messages.Es()},
                    new []{IsSpectrumValid?Resources.Messages.aDO():Resources.Messages.BHz(),Lang.Translate("%")+FormatNumber(g.Tension)},
                    new []{Resources.Messages.zJ(),g.Label},
                    new []{Resources.Messages.BhA(),FormatNumber(CurrentScale())},
                    new []{Resources.Messages.sH(),Resources.Messages.afC()+(Math.Abs(CurrentScale()-1d)>1e-09?Resources.Messages.BhB():Resources.Messages.Bha())}
                };
                // The range row appends the separator and unit texts to Gamma and Delta. The scale
                // row reports whether CurrentScale() differs from 1 by more than 1e-9.
                b.AddTable(new[]{Lang.Translate("Parametre"),Lang.Translate("Değer")},setRows2,new[]{3000,6300});
                // The numbered assessment table is skipped when the set has no names. Numbering
                // starts at 1 through (i+1).
                if(g.Names.Count>0)
                {
                    b.AddInfo(Resources.Messages.apI());
                    var rows3=g.Names.Select((r,i)=>(IReadOnlyList<string>)new[]{(i+1).ToString(),r}).ToList();
                    b.AddTable(new[] { Lang.Translate("Sıra"), Lang.Translate("Değerlendirme") }, rows3, new[] { 900, 8400 });
                }
                b.AddInfo(Lang.Translate("Elastik tepki spektrumu"));
                var base4=new List<IReadOnlyList<string>>();
                foreach(var row in BuildParameterDefinitions())
                {
                    // Each definition's Item3 is evaluated on both the record's PrimaryPick and
                    // the second record's PrimaryPick. The two values feed the change-percent
                    // column.
                    double a=row.Item3(g.First.PrimaryPick), s=row.Item3(sStrong.PrimaryPick);
                    string df=NumberFormatting.FormatChangePercent(a,s,ReportCulture());
                    base4.Add(new[]{NumberFormatting.Translate(row.Item1),row.Item2,FormatNumber(a),FormatNumber(s),df});
                }
                b.AddTable(new[] { Lang.Translate("Parametre"),Lang.Translate("Tek./Ortog."),Resources.Messages.xF(),Lang.Translate("Spp Yapı"),Lang.Translate("SHedef")}, base4, new[] { 3100, 900, 1800, 1800, 1200 });
                // The reference curve is shown only when a match was found and its second record
                // is a different object from g.Second. Otherwise the same curve would be drawn
                // twice.
                using (var img=RenderStackedCharts(g.First,tStrong,sStrong,gg!=null && !ReferenceEquals(tStrong,sStrong))) { var data=EncodeBitmapToPng(img); b.AddImage(data,img.Width,img.Height,6.65,Lang.Translate("Eksen ölçeğine göre 9 şekil/renk")); }
                using (var img=CreateThreeSeriesChart(g.First,tStrong,sStrong,gg!=null && !ReferenceEquals(tStrong,sStrong))) { var data=EncodeBitmapToPng(img); b.AddImage(data,img.Width,img.Height,6.65,Lang.Translate("Çift bileşen geçmişi")); }
                using (var img=CreateResultChart(g,gg)) { var data=EncodeBitmapToPng(img); b.AddImage(data,img.Width,img.Height,6.65,Lang.Translate("AÇ farkı geçmişi")); }
            }
            // The appendix starts on its own page, after the last record page.
            b.AddPageBreak();
            b.AddWarning(Resources.Messages.lN());
            b.AddParagraph(Resources.Messages.aQM(), false);
            b.AddWarning(Lang.Translate("Ek. Nasıl hızlı kullanılır"));
            // Footer paragraphs are numbered from 1 in array order.
            for(int i=0;i<ReportTexts.FooterTexts.Length;i++) { b.AddParagraph(Resources.Messages.BhD()+(i+1)+Resources.Messages.Bhd()+ReportTexts.FooterTexts[i], false); }
            progress?.Invoke(94, Lang.Translate("Word dosyası paketleniyor..."));
            // The file is written only after all content has been added. The final progress report
            // is sent only if the save returns without throwing.
            b.SaveDocument(path);
            progress?.Invoke(99, Lang.Translate("Tamamlandı."));
        }

        /// <summary>
        /// Returns null when the spectrum is invalid or no results are pending. Otherwise it
        /// returns the first pending result whose First compares equal to the record by ==, or null
        /// when none matches.
        /// </summary>
        private AnalysisResult2 FindReferenceRecord(SeismicRecord record)=>IsSpectrumValid && pendingResults.Count>0 ? pendingResults.FirstOrDefault(x=>x.First==record):null!;

        /// <summary>
        /// All report numbers pass through here, using the report culture and 4 as the precision
        /// argument, so they are formatted the same way throughout.
        /// </summary>
        private static string FormatNumber(double value)
        {
            return NumberFormatting.FormatNumber(value, ReportCulture(), 4);
        }

        /// <summary>
        /// Returning inside the using still disposes the Graphics object, while the bitmap goes to
        /// the caller, who must dispose it.
        /// </summary>
        private Bitmap RenderSummaryChart()
        {
            var bitmap = new Bitmap(1200, 650);
            using (var graphics = Graphics.FromImage(bitmap))
            {
                DrawSpectrumOverview(graphics, new Rectangle(0, 0, bitmap.Width, bitmap.Height));
                return bitmap;
            }
        }

        /// <summary>
        /// The three 350-pixel panels start at 0, 355 and 710, leaving 5-pixel gaps and 20 blank
        /// pixels at the bottom of the 1080-pixel image. Each panel receives its own series
        /// selector, scale factor and labels.
        /// </summary>
        private Bitmap RenderStackedCharts(SeismicRecord record, SeismicRecord reference, SeismicRecord scaled, bool showReference)
        {
            var bitmap = new Bitmap(1200, 1080);
            using (var graphics = Graphics.FromImage(bitmap))
            {
                graphics.Clear(Color.White);
                DrawChartPanel(graphics, new Rectangle(0, 0, 1200, 350), record, reference, scaled, showReference, DelegateCache.Instance.AlternateSign, 0.10196798205363515, Resources.Messages.axS(), Resources.Messages.axY());
                DrawChartPanel(graphics, new Rectangle(0, 355, 1200, 350), record, reference, scaled, showReference, DelegateCache.Instance.Halve, 100d, Resources.Messages.ZH(), Resources.Messages.ZP());
                DrawChartPanel(graphics, new Rectangle(0, 710, 1200, 350), record, reference, scaled, showReference, DelegateCache.Instance.SquareSum, 100d, Resources.Messages.Re(), Resources.Messages.Rm());
                return bitmap;
            }
        }

        /// <summary>
        /// The plot area is inset 86 pixels on the left and 42 at the top, and shrinks by 120 in
        /// width and 92 in height, with a minimum of 20. For a 1200×350 panel this gives a plot of
        /// 1080×258.
        /// </summary>
        private void DrawChartPanel(Graphics graphics, Rectangle bounds, SeismicRecord record, SeismicRecord reference, SeismicRecord scaled, bool showReference, Func<SeismicRecord, List<double>> seriesSelector, double scaleFactor, string yLabel, string title)
        {
            var plot = new Rectangle(bounds.Left + 86, bounds.Top + 42, Math.Max(20, bounds.Width - 120), Math.Max(20, bounds.Height - 92));
            using (var titleFont = new Font(Resources.Messages.k(), 11f, FontStyle.Bold))
            using (var legendFont = new Font(Resources.Messages.k(), 8f))
            {
                graphics.DrawString(Lang.Translate(title), titleFont, Brushes.Black, plot.Left, bounds.Top + 8);
                var series = new List<(SeismicRecord Record, Color LineColor, string Label)>
                {
                    (record, Color.RoyalBlue, Resources.Messages.xF())
                };
                if (showReference)
                {
                    series.Add((reference, Color.SeaGreen, Resources.Messages.aDI()));
                }
                // The scaled series is always listed. Its label shows the factor when
                // CurrentScale() differs from 1 by more than 1e-9, and uses a fixed text
                // otherwise.
                series.Add((scaled, Color.DarkOrange, Math.Abs(CurrentScale() - 1d) > 1e-09 ? Resources.Messages.BhE() + FormatValue2(CurrentScale()) : Resources.Messages.BhC()));
                // The x range ends at the largest last sample among series that have samples. It
                // defaults to 1 when none do.
                double maxTime = series.Where(entry => entry.Record.Samples.Count > 0).Select(entry => entry.Record.Samples.Last()).DefaultIfEmpty(1d).Max();
                // The y range is the largest absolute selected value after the panel's scale
                // factor is applied. The axis is symmetric around zero, so both signs fit.
                double maxValue = series.SelectMany(entry => seriesSelector(entry.Record)).Select(value => Math.Abs(value * scaleFactor)).DefaultIfEmpty(1d).Max();
                // These guards keep the divisions in the point mapping away from zero.
                if (maxTime <= 0d)
                {
                    maxTime = 1d;
                }
                if (maxValue <= 0d)
                {
                    maxValue = 1d;
                }
                // Adds 8% headroom so the largest peak does not touch the plot border.
                maxValue *= 1.08;
                DrawChart(graphics, plot, Resources.Messages.arn(), yLabel, 0d, maxTime, -maxValue, maxValue, 8, 7, 8f, double.NaN);
                // midY is the pixel row for value zero.
                float midY = plot.Top + plot.Height / 2f;
                foreach (var entry in series)
                {
                    List<double> values = seriesSelector(entry.Record);
                    // Taking the shorter of the two lengths keeps both Samples[i] and values[i] in
                    // range.
                    int count = Math.Min(entry.Record.Samples.Count, values.Count);
                    // A line needs at least two points, so short series are skipped.
                    if (count < 2)
                    {
                        continue;
                    }
                    // Thins dense series. With plot.Width 1080, the divisor is max(1000, 2160) =
                    // 2160, so 10000 samples give stride 4 (2500 points), while 1500 samples give
                    // stride 1.
                    int stride = Math.Max(1, count / Math.Max(1000, plot.Width * 2));
                    // Reserves room for the points the stride loop produces, plus a small margin.
                    var points = new List<PointF>(count / stride + 2);
                    for (int i = 0; i < count; i += stride)
                    {
                        float x = (float)(plot.Left + entry.Record.Samples[i] / maxTime * plot.Width);
                        // The scaled value is divided by maxValue and multiplied by half the plot
                        // height. It is subtracted from midY because screen y grows downward, so
                        // positive values plot above the zero line.
                        float y = (float)(midY - values[i] * scaleFactor / maxValue * (plot.Height / 2d));
                        points.Add(new PointF(x, y));
                    }
                    if (points.Count >= 2)
                    {
                        // A series whose label starts with the unit-scale text is drawn thicker,
                        // at 1.8 against 1.15.
                        using (var pen = new Pen(entry.LineColor, entry.Label.StartsWith(Resources.Messages.BhC(), StringComparison.OrdinalIgnoreCase) ? 1.8f : 1.15f))
                        {
                            graphics.DrawLines(pen, points.ToArray());
                        }
                    }
                }
                // The legend starts 410 pixels left of the plot's right edge. Each entry moves
                // right by its measured label width plus 42 pixels, which covers the 12-pixel
                // swatch, a 16-pixel text offset and a gap.
                float legendX = plot.Right - 410;
                foreach (var entry in series)
                {
                    using (Brush brush = new SolidBrush(entry.LineColor))
                    {
                        graphics.FillRectangle(brush, legendX, bounds.Top + 11, 12f, 12f);
                        graphics.DrawString(Lang.Translate(entry.Label), legendFont, Brushes.DimGray, legendX + 16f, bounds.Top + 8);
                        legendX += graphics.MeasureString(Lang.Translate(entry.Label), legendFont).Width + 42f;
                    }
                }
            }
        }
    }
}
