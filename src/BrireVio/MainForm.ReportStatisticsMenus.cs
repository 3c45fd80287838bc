/*
 * Report helpers for the main form. Bearing-capacity results become a fixed snapshot, and
 * thickness-weighted harmonic averages of Vs, cu and N60 are taken over the 30 m below the
 * foundation base. Gross pressure feeds an effective-depth search whose stress comes from the
 * shared effective-stress call. A generated .docx is post-processed by inserting field photos and
 * cutting unselected heading sections out of word/document.xml. Menu handlers call
 * CaptureScreenToProject before opening dialogs, so the dialogs see current screen values. Only
 * dialogs that report a change set _dirty and refresh the window title.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Globalization;
using System.Windows.Forms;
using System.Xml.Linq;
using GeoteknikPro;
using QuadeLin.Cizim;
using QuadeLin.Ortak;
using BrireVio.Models;
using KazikTemelleri.Rapor;

namespace BrireVio
{
    public partial class MainForm : Form
    {

        /// <summary>
        /// A missing or failed result gives a snapshot of eighteen zeros with the final flag false.
        /// Double factors are cast to decimal, and that cast throws OverflowException for NaN,
        /// infinity or values outside decimal's range.
        /// </summary>
        private static ReportBearingSnapshot BuildReportBearingSnapshot(TasimaGucuHesabi.Sonuc? s)
        {
            if (s is null || !s.Basarili)
                return new ReportBearingSnapshot(0m, 0m, 0m, 0m, 0m, 0m, 0m, 0m, 0m, 0m, 0m, 0m, 0m, 0m, 0m, 0m, 0m, 0m, false);

            double sc = s.Sc, dc = s.Dc, ic = s.Ic;
            var phi0 = s.PhiSifir;
            // When PhiSifir is present, its primed terms replace the shape, depth and inclination
            // factors for cohesion. For example, ScPrime 0.2 gives sc 1.2, while IcPrime 0.1 gives
            // ic 0.9, because ic is subtracted.
            if (phi0 is not null)
            {
                sc = 1.0 + phi0.ScPrime;
                dc = 1.0 + phi0.DcPrime;
                ic = 1.0 - phi0.IcPrime;
            }
            return new ReportBearingSnapshot(
                s.BEtkin,
                s.LEtkin,
                s.PhiTasarim,
                s.Kohezyon.DegerTm2,
                (decimal)s.Nq,
                (decimal)s.Nc,
                (decimal)s.Ng,
                (decimal)sc,
                (decimal)s.Sq,
                (decimal)s.Sg,
                (decimal)dc,
                (decimal)s.Dq,
                (decimal)s.Dg,
                (decimal)ic,
                (decimal)s.Iq,
                (decimal)s.Ig,
                s.OrtuYuku,
                s.GammaNg,
                s.Kohezyon.Drenajsiz);
        }

        /// <summary>
        /// Harmonic average over the window from foundation depth D to D+30. Each profile row is
        /// clipped to the window, and its travel time is thickness divided by velocity. For D=2
        /// with rows 0–5 at 200 and 5–40 at 400: 3/200 = 0.015, plus 27/400 = 0.0675, gives
        /// 30/0.0825 ≈ 363.6.
        /// </summary>
        private static (decimal Deger, decimal ToplamKalinlik, decimal ToplamTwt) CalculateReportVsStatistics(ProjectData project)
        {
            decimal temelDerinligi = project.Building.FoundationDepth;
            decimal derinlik = temelDerinligi + 30m;
            decimal toplamKalinlik = 0m;
            decimal toplamTwt = 0m;
            foreach (var catlak in project.Soil.VsProfile.OrderBy(x => x.StartDepth))
            {
                decimal ust = Math.Max(temelDerinligi, catlak.StartDepth);
                decimal alt = Math.Min(derinlik, catlak.EndDepth);
                decimal kalinlik = Math.Max(0m, alt - ust);
                // Rows outside the window or with non-positive velocity are skipped. Their
                // thickness is also left out of the total, so the average covers only counted
                // rows, and dividing by zero velocity is avoided.
                if (kalinlik <= 0m || catlak.ShearWaveVelocity <= 0m)
                    continue;
                toplamKalinlik += kalinlik;
                toplamTwt += kalinlik / catlak.ShearWaveVelocity;
                // Once a row reaches the window bottom, later rows in start-depth order are not
                // visited.
                if (alt >= derinlik)
                    break;
            }
            // If nothing was counted, the stored Vs30 is returned, while the two totals stay zero.
            decimal deger = toplamTwt > 0m ? toplamKalinlik / toplamTwt : project.Soil.Vs30;
            return (deger, toplamKalinlik, toplamTwt);
        }
        /// <summary>
        /// Same clipping and harmonic weighting as the Vs case, with layer top and bottom used as
        /// depths and cu in place of velocity. The third tuple value here holds the sum of
        /// thickness/cu. A null borehole or no counted layer gives 0, with no stored fallback.
        /// </summary>
        private static (decimal Deger, decimal ToplamKalinlik, decimal ToplamTwt) CalculateReportCuStatistics(ProjectData project, BoreholeData? borehole)
        {
            if (borehole is null)
                return (0m, 0m, 0m);
            decimal derinlik = project.Building.FoundationDepth + 30m;
            decimal toplamKalinlik = 0m, toplamTwt = 0m;
            foreach (var katman in borehole.Layers.OrderBy(x => x.TopElevation))
            {
                decimal ust = Math.Max(project.Building.FoundationDepth, katman.TopElevation);
                decimal alt = Math.Min(derinlik, katman.BottomElevation);
                decimal kalinlik = Math.Max(0m, alt - ust);
                if (kalinlik <= 0m || katman.UndrainedStrength <= 0m) continue;
                toplamKalinlik += kalinlik;
                toplamTwt += kalinlik / katman.UndrainedStrength;
                if (alt >= derinlik) break;
            }
            return (toplamTwt > 0m ? toplamKalinlik / toplamTwt : 0m, toplamKalinlik, toplamTwt);
        }
        /// <summary>
        /// Boundaries are inclusive toward ZD: 250 gives ZD, 70 gives ZD, 69.9 gives ZE and 250.1
        /// gives ZC.
        /// </summary>
        private static string ClassFromCu(decimal value) => value > 250m ? "ZC" : value >= 70m ? "ZD" : "ZE";

        /// <summary>
        /// Each clipped layer uses the mean of positive N60 values whose elevation lies in the
        /// half-open span [top, bottom). A layer with no such record is skipped entirely. For
        /// example, a layer clipped to 3–6 with records 12 and 18 has mean 15, so it adds 3 to the
        /// thickness and 3/15 = 0.2 to the sum. When nothing counts, the stored N60_30 is returned.
        /// </summary>
        private (decimal Deger, decimal ToplamKalinlik, decimal ToplamTwt) CalculateReportN60Statistics(ProjectData project, BoreholeData? borehole)
        {
            if (borehole is null)
                return (0m, 0m, 0m);
            decimal derinlik = project.Building.FoundationDepth + 30m;
            decimal toplamKalinlik = 0m, toplamTwt = 0m;
            foreach (var katman in borehole.Layers.OrderBy(x => x.TopElevation))
            {
                decimal ust = Math.Max(project.Building.FoundationDepth, katman.TopElevation);
                decimal alt = Math.Min(derinlik, katman.BottomElevation);
                decimal kalinlik = Math.Max(0m, alt - ust);
                if (kalinlik <= 0m) continue;
                // Because the span is half-open, a record exactly at a layer boundary is counted
                // only in the deeper layer.
                var degerler = borehole.SptRecords.Where(r => r.Elevation >= ust && r.Elevation < alt && r.N60 > 0m).Select(r => r.N60).ToList();
                if (degerler.Count == 0) continue;
                decimal ortalama = degerler.Average();
                toplamKalinlik += kalinlik;
                toplamTwt += kalinlik / ortalama;
                if (alt >= derinlik) break;
            }
            return (toplamTwt > 0m ? toplamKalinlik / toplamTwt : project.Soil.N60_30, toplamKalinlik, toplamTwt);
        }
        /// <summary>
        /// Copies the five flags of the special-condition evaluation into the report type, in the
        /// same order.
        /// </summary>
        private static ReportSpecialConditions EvaluateReportSpecialConditions(BoreholeData? borehole)
        {
            var s = ZeminSinifiOzelKosul.Degerlendir(borehole);
            return new ReportSpecialConditions(s.OrganikUstu3m, s.YuksekPlastisiteUstu8m, s.YumusakKilUstu35m, s.YumusakKilUstu3mZe, s.HassasKil);
        }

        private static decimal ParseReportDecimal(string text)
        {
            if (string.IsNullOrWhiteSpace(text))
                return 0m;
            // Turkish culture is tried first, so "12,5" gives 12.5. Text with a dot and no comma,
            // or text Turkish culture cannot parse, goes to the second attempt. Blank or
            // unparsable text yields 0.
            decimal value = 0m;
            // If the Turkish attempt fails, commas become dots before the invariant attempt. A
            // failed TryParse leaves value at 0, and the ternary then returns 0 as well.
            return ((text.Contains(',') || !text.Contains('.')) && decimal.TryParse(text, NumberStyles.Any, CultureInfo.GetCultureInfo("tr-TR"), out value))
                || decimal.TryParse(text.Replace(',', '.'), NumberStyles.Any, CultureInfo.InvariantCulture, out value)
                ? value
                : 0m;
        }

        /// <summary>
        /// Single entry point for effective stress in report code, so depth search and layer
        /// midpoints share one stress model.
        /// </summary>
        internal static decimal ReportEffectiveStressAtDepth(ProjectData project, BoreholeData borehole, decimal depth)
            => TasimaGucuHesabi.EfektifGerilme(project, borehole, depth);

        /// <summary>
        /// Priority: an explicit settlement gross pressure if positive; then, for footing types,
        /// the report's average base pressure or the building's average pressure clamped at zero;
        /// for other types, building weight divided by plan area when both are positive (12000 over
        /// 400 gives 30), followed by the same pressure fallback.
        /// </summary>
        private static decimal ReportGrossPressureForEffectiveDepth(ProjectData project)
        {
            if (project.Settlement.GrossPressure > 0m)
                return project.Settlement.GrossPressure;
            var geometry = GetReportFoundationGeometry(project);
            // A null type becomes empty, and trimming lets padded names still match. The type
            // match itself is exact and case-sensitive.
            string type = (project.Building.FoundationType ?? string.Empty).Trim();
            bool elemanTemeli = type is "Tekil" or "Sürekli" or "Dairesel Tekil";
            if (elemanTemeli)
                return project.Report.General.AverageBasePressure > 0m
                    ? project.Report.General.AverageBasePressure
                    : Math.Max(0m, project.Building.AveragePressure);
            if (project.Building.BuildingWeight > 0m && geometry.Item3 > 0m)
                return project.Building.BuildingWeight / geometry.Item3;
            return project.Report.General.AverageBasePressure > 0m
                ? project.Report.General.AverageBasePressure
                : Math.Max(0m, project.Building.AveragePressure);
        }

        /// <summary>
        /// Search bounds are built here, and width, length and area are clamped to small positive
        /// minimums so the search never receives zero geometry. The fixed arguments 0.10m and
        /// "Boussinesq" are passed through to FindEffectiveDepth unchanged.
        /// </summary>
        private static AnalysisMath.EffectiveDepthCalculation CalculateReportEffectiveDepth(
            ProjectData project,
            BoreholeData borehole)
        {
            (decimal pieceWidth, decimal pieceLength, decimal area, bool _) = GetReportFoundationGeometry(project);

            decimal temelDerinligi = Math.Max(0m, project.Building.FoundationDepth);
            decimal grossPressure = ReportGrossPressureForEffectiveDepth(project);

            // The upper bound is the deeper of the borehole depth and D+max(30, 10·B), capped at
            // 300. For example, D=2 and B=4 give 2+40=42; a 25 m borehole then yields 42.
            decimal maxDepth = Math.Min(300m, Math.Max(borehole.Depth, temelDerinligi + Math.Max(30m, 10m * Math.Max(0.01m, pieceWidth))));
            return AnalysisMath.FindEffectiveDepth(
                grossPressure,
                Math.Max(0.01m, pieceWidth),
                Math.Max(0.01m, pieceLength),
                Math.Max(0.000001m, area),
                project.Building.FoundationType,
                temelDerinligi,
                depth => ReportEffectiveStressAtDepth(project, borehole, depth),
                maxDepth,
                0.10m,
                "Boussinesq");
        }

        /// <summary>
        /// Starts from the shared effective stress at the layer top and adds the weight of soil
        /// from top to midpoint, choosing unit weights by groundwater position. Top is clamped at
        /// zero and the midpoint at top, so a layer without thickness returns the top stress.
        /// </summary>
        private static decimal ReportEffectiveStressForLayerMidpoint(
            ProjectData project,
            BoreholeData borehole,
            SoilLayer layer)
        {
            decimal top = Math.Max(0m, layer.TopElevation);
            decimal mid = Math.Max(top, (layer.TopElevation + layer.BottomElevation) / 2m);
            decimal sigma = ReportEffectiveStressAtDepth(project, borehole, top);
            if (mid <= top)
                return sigma;

            (bool waterFlag, decimal waterDepth) = GroundWaterFor(project, borehole);
            // Three cases follow. Water flag set, or water at or below the midpoint: natural
            // weight over the whole span. Water at or above the top: saturated weight minus 1,
            // floored at zero. Otherwise a split: with top 2, mid 4, water 3, natural 1.8 and
            // saturated 2.0, the layer adds 1.8+1.0=2.8.
            if (waterFlag || waterDepth >= mid)
                sigma += (mid - top) * layer.NaturalUnitWeight;
            else if (waterDepth <= top)
                sigma += (mid - top) * Math.Max(0m, layer.SaturatedUnitWeight - 1m);
            else
                sigma += (waterDepth - top) * layer.NaturalUnitWeight
                    + (mid - waterDepth) * Math.Max(0m, layer.SaturatedUnitWeight - 1m);
            return sigma;
        }

        /// <summary>
        /// Builds an id-to-title map, first title per id and case-insensitive, then lets template
        /// headings override it. Photo data is prepared with a file reader that yields null for
        /// missing paths, and skipped items are collected for the summary. Any exception is
        /// returned as message text instead of being thrown.
        /// </summary>
        private string SerbestFotograflariEkle(
            string docxPath,
            ProjectData project,
            BoreholeData? borehole)
        {
            try
            {
                var basliklar = borehole is null
                    ? new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
                    : BuildReportSectionRules(project, borehole)
                        .GroupBy(r => r.Id, StringComparer.OrdinalIgnoreCase)
                        .ToDictionary(g => g.Key, g => g.First().Title, StringComparer.OrdinalIgnoreCase);
                foreach (var (kimlik, tamMetin) in SablonBolumleri.Oku(
                    SablonBolumleri.SablonYolu(project.Report?.SelectedTemplateName), out _))
                {
                    int ayraç = tamMetin.IndexOf('—');
                    // Only the text after the first em dash is kept, so "4.2 — Title" becomes
                    // "Title"; text without a dash is kept whole.
                    basliklar[kimlik] = ayraç < 0 ? tamMetin : tamMetin[(ayraç + 1)..].Trim();
                }

                var veri = SerbestFotografKoprusu.Hazirla(
                    project,
                    id => basliklar.TryGetValue(id, out string? t) ? t : string.Empty,
                    yol => File.Exists(yol) ? File.ReadAllBytes(yol) : null,
                    out List<string> atlanan);

                // With no photo data the docx is not touched, and only the summary of skipped
                // items is returned.
                if (veri.Count == 0)
                    return SerbestFotografKoprusu.Ozet(0, atlanan);

                if (project.Report?.Attachments?.FotografYerlesimi == BrireVio.Models.FotografYerlesimi.BolumIcine)
                {
                    var sonuc = BolumIciFotograf.Ekle(
                        docxPath,
                        veri.Select(x => (x.Item1, x.Item2, x.Item3, x.Item4)).ToList());
                    // In-section placement counts only if it inserted something. Otherwise all
                    // photos are appended at the end under one heading, and its message is kept in
                    // the summary.
                    if (sonuc.Eklenen > 0)
                        return SerbestFotografKoprusu.Ozet(sonuc.Eklenen, atlanan) + "  " + sonuc.Mesaj;
                    int sonaEklenen = DocxResimEkle.EkleGruplu(docxPath, veri, "SAHA FOTOĞRAFLARI");
                    return SerbestFotografKoprusu.Ozet(sonaEklenen, atlanan) + "  BÖLÜM İÇİNE YERLEŞTİRİLEMEDİ, rapor sonuna eklendi — " + sonuc.Mesaj;
                }
                int eklenen = DocxResimEkle.EkleGruplu(docxPath, veri, "SAHA FOTOĞRAFLARI");
                return SerbestFotografKoprusu.Ozet(eklenen, atlanan);
            }
            catch (Exception hata)
            {
                return "Saha fotoğrafları eklenemedi: " + hata.Message;
            }
        }

        /// <summary>Geoteknik Word raporu: ekrandaki değerler projeye alınır, rapor ayarları bu pencerenin sahipliğinde açılır.</summary>
        private void mnuReportGeotechnical_Click(object? sender, EventArgs e)
        {
            CaptureScreenToProject();
            using var form = new ReportSetupForm(_project);
            form.ShowDialog(this);
        }

        /// <summary>Ön etkin derinlik raporu: Sondaj Derinliği modülü açılır ve rapor onun girdileri ve eğrisiyle alınır.</summary>
        private void mnuReportBoreholeDepth_Click(object? sender, EventArgs e)
        {
            // Reuses the module menu handler to open the module. The report is requested only if
            // the module form exists and is not disposed, so a failed open does nothing more.
            mnuModule_Click(mnuModuleBoreholeDepth, e);
            if (_engineeringModulesForm is { IsDisposed: false } modul)
                modul.EtkinDerinlikRaporuAl();
        }

        /// <summary>Seçili sondajın tek sondaj kesiti; rapora kesit görseli seçilirse proje değişmiş sayılır.</summary>
        private void mnuSingleBoreholeSection_Click(object? sender, EventArgs e)
        {
            CaptureScreenToProject();
            using var form = new SingleBoreholeProfileForm(_project, _currentBorehole?.Name);
            // Only a change raised by the dialog marks the project dirty; closing it alone does
            // not.
            form.ProjectChanged += (_, _) => { _dirty = true; UpdateWindowTitle(); };
            form.ShowDialog(this);
        }

        /// <summary>Sondajlar arası zemin kesitleri.</summary>
        private void mnuMultiBoreholeSection_Click(object? sender, EventArgs e)
        {
            CaptureScreenToProject();
            using var form = new BoreholeSectionForm(_project);
            form.ShowDialog(this);
        }

        /// <summary>
        /// Creates the report, attachment and photo-list objects if absent, so the dialog always
        /// has a list to edit. Section titles come from the selected template first. Only an OK
        /// result marks the project dirty.
        /// </summary>
        private void mnuReportFreePhotos_Click(object? sender, EventArgs e)
        {
            if (_project is null)
                return;
            _project.Report ??= new BrireVio.Models.ReportConfiguration();
            _project.Report.Attachments ??= new BrireVio.Models.ReportAttachmentSettings();
            _project.Report.Attachments.FreePhotos ??= new List<BrireVio.Models.SerbestFotograf>();

            string? sablon = _project.Report?.SelectedTemplateName;
            var bolumler    = SablonBolumleri.Oku(SablonBolumleri.SablonYolu(sablon), out string hata);
            string kaynak   = "Bölüm başlıkları seçili şablondan okundu: " + sablon + ".docx";

            var sonBorehole = _currentBorehole ?? _project.Boreholes.FirstOrDefault();
            // Template read failed or was empty, so the built-in section rules of the current
            // borehole, or the first borehole, are used. A warning appears only when that fallback
            // produced titles.
            if (bolumler.Count == 0)
            {
                bolumler = sonBorehole is null
                    ? new()
                    : BuildReportSectionRules(_project, sonBorehole)
                        .Select(r => (r.Id, r.Title))
                        .ToList();
                kaynak = "Bölüm başlıkları programın KENDİ ana formatından alındı.";
                if (bolumler.Count > 0)
                    Mesaj.Show(this,
                        "Seçili rapor şablonundan bölüm başlıkları okunamadı, " +
                        "bu yüzden programın kendi ana format başlıkları listelendi.\n\n" +
                        "Sebep: " + hata + "\n\n" +
                        "Şablonunuzu değiştirdiyseniz, listelenen başlıklar " +
                        "sizin belgenizdekilerle AYNI OLMAYABİLİR — fotoğraflar " +
                        "beklediğiniz başlığın altına gitmeyebilir.",
                        "Saha Fotoğrafları — bölüm listesi", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            // Neither source gave titles, for example with no template sections and no borehole,
            // so the dialog is not opened.
            if (bolumler.Count == 0)
            {
                Mesaj.Show(this,
                    "Rapor bölüm listesi kurulamadı.\n\n" +
                    "Şablon: " + hata + "\n" +
                    "Ana format: en az bir sondaj tanımlayın.",
                    "Saha Fotoğrafları", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            using var form = new SerbestFotografForm(_project, bolumler, kaynak);
            if (form.ShowDialog(this) != DialogResult.OK)
                return; // KAYDETMEDEN ÇIKTI: değişiklik kaydedilmez.
            _dirty = true;
            UpdateWindowTitle();
        }

        /// <summary>
        /// Removes from the docx each heading section whose rule is unavailable or unselected, and
        /// returns the number of sections removed. The archive is opened exclusively, so a file
        /// held open elsewhere makes File.Open throw IOException.
        /// </summary>
        private int ApplyReportSectionVisibility(string docxPath, ProjectData project, BoreholeData? borehole)
        {
            var rules = BuildReportSectionRules(project, borehole);
            var selected = new HashSet<string>(
                project.Report?.SelectedSections ?? new List<string>(),
                StringComparer.OrdinalIgnoreCase);
            // An empty selection list means every available section is kept.
            bool useSelectionList = selected.Count > 0;

            using var stream = File.Open(docxPath, FileMode.Open, FileAccess.ReadWrite, FileShare.None);
            using var archive = new System.IO.Compression.ZipArchive(
                stream,
                System.IO.Compression.ZipArchiveMode.Update,
                leaveOpen: false);
            var entry = archive.GetEntry("word/document.xml");
            if (entry is null)
                return 0;

            XDocument document;
            // The original timestamp is kept so the rewritten entry can carry it.
            DateTimeOffset lastWriteTime = entry.LastWriteTime;
            using (Stream s = entry.Open())
            {
                document = XDocument.Load(
                    s,
                    LoadOptions.PreserveWhitespace);
            }
            XElement? body = document.Root?.Element(WordprocessingNamespace + "body");
            if (body is null)
                return 0;

            // Only paragraphs that are direct children of the body count, so headings inside
            // tables are never matched. Heading text is all w:t runs joined and trimmed.
            var headings = body
                .Elements(WordprocessingNamespace + "p")
                .Select(p => new
                {
                    Element = p,
                    Style = (string?)p.Element(WordprocessingNamespace + "pPr")
                        ?.Element(WordprocessingNamespace + "pStyle")
                        ?.Attribute(WordprocessingNamespace + "val"),
                    Text = string.Concat(p.Descendants(WordprocessingNamespace + "t").Select(t => t.Value)).Trim()
                })
                .Where(x => x.Style is "Balk1" or "Balk2" or "Balk3" or "Balk4" or "Balk5")
                .ToList();

            int removed = 0;
            // Works from the last heading backwards. The Parent check skips a heading already
            // detached by an earlier removal.
            foreach (var heading in headings.AsEnumerable().Reverse())
            {
                if (heading.Element.Parent is null)
                    continue;

                string normalized = NormalizeReportHeading(heading.Text);
                // A heading matches a rule by exact or contained normalized title, and the longest
                // title wins. If a heading contains both titles "A" and "A B", the rule "A B" is
                // chosen. Headings with no match are left in place.
                var rule = rules
                    .Select(r => new { Rule = r, Title = NormalizeReportHeading(r.Title) })
                    .Where(x => normalized.Equals(x.Title, StringComparison.Ordinal)
                        || normalized.Contains(x.Title, StringComparison.Ordinal))
                    .OrderByDescending(x => x.Title.Length)
                    .Select(x => x.Rule)
                    .FirstOrDefault();
                if (rule is null)
                    continue;
                // Sections 1.3, 10 and 11 are always kept. Sections 8.1.1–8.1.3 are kept whenever
                // available, even when the selection list omits them.
                bool fixedSection = rule.Id is "1.3" or "11" or "10";
                bool soilFivePages = rule.Id is "8.1.1" or "8.1.2" or "8.1.3";
                if (fixedSection || (rule.Available && (!useSelectionList || soilFivePages || selected.Contains(rule.Id))))
                    continue;

                var toRemove = new List<XElement>();
                XElement e = heading.Element;
                // Collects the heading and every following sibling until a paragraph with a
                // heading level at or above the rule's level. Tables and plain paragraphs (level
                // 99) never stop the run; the body's sectPr does, as it must stay its last child.
                while (true)
                {
                    toRemove.Add(e);
                    XElement? next = e.ElementsAfterSelf().FirstOrDefault();
                    if (next is null || next.Name == WordprocessingNamespace + "sectPr")
                        break;
                    if (next.Name == WordprocessingNamespace + "p")
                    {
                        string? style = (string?)next.Element(WordprocessingNamespace + "pPr")
                            ?.Element(WordprocessingNamespace + "pStyle")
                            ?.Attribute(WordprocessingNamespace + "val");
                        int nextLevel = style switch
                        {
                            "Balk1" => 1,
                            "Balk2" => 2,
                            "Balk3" => 3,
                            "Balk4" => 4,
                            "Balk5" => 5,
                            _ => 99
                        };
                        // The section ends at a heading of the same or a higher level. For a
                        // level-2 rule, a following Balk3 keeps the run going, while Balk2 or
                        // Balk1 stops it.
                        if (nextLevel <= rule.Level)
                            break;
                    }
                    e = next;
                }

                foreach (XElement element in toRemove)
                    element.Remove();
                // The count is of sections, not of removed elements.
                removed++;
            }

            // Without removals the entry is not rewritten.
            if (removed == 0)
                return 0;

            // The entry is replaced by deletion and re-creation. Saving with DisableFormatting
            // keeps the whitespace preserved at load.
            entry.Delete();
            System.IO.Compression.ZipArchiveEntry newEntry = archive.CreateEntry("word/document.xml", System.IO.Compression.CompressionLevel.Optimal);
            newEntry.LastWriteTime = lastWriteTime;
            using Stream writable = newEntry.Open();
            document.Save(writable, SaveOptions.DisableFormatting);
            return removed;
        }
    }
}
