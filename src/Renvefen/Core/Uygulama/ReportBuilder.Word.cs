/*
 * Builds Word reports for slope stability results: a single-section report (Write), a staged
 * report with one full body per stage (WriteStaged), and a back-analysis report
 * (WriteGeriAnalizRaporu). Each entry point creates a DocxWriter through NewDocument, adds the
 * cover from Cover, appends headings, tables, figures and paragraphs in reading order, then saves
 * to the given path. Body is shared by the single and staged reports, and staged mode passes a
 * per-stage prefix so section headings stay distinct. The public helpers that return strings or
 * note sequences turn cladding checks and back-analysis results into localized lines. Every number
 * goes through F or format strings with the Tr culture.
 */
using System.Globalization;

namespace Renvefen.Core.Uygulama;

/// <summary>
/// Şev stabilitesi Word raporları: tek kesit (<see cref="Write"/>), kademeli
/// (<see cref="WriteStaged"/>) ve geri analiz (<see cref="WriteGeriAnalizRaporu"/>).
/// </summary>
public static partial class ReportBuilder
{
    /// <summary>Kademeli raporun bir aşaması ve onun rapor içeriği.</summary>
    public sealed class KademeSonucu
    {
        /// <summary>
        /// Stage data whose number and description feed the staged summary table and the per-stage
        /// heading.
        /// </summary>
        public RenvefenAsama Asama { get; init; } = null!;
        /// <summary>
        /// Full report content for this stage, rendered by Body exactly as in a single report.
        /// </summary>
        public ReportContent Icerik { get; init; } = null!;
    }

    /// <summary>
    /// Taken once when the type is initialized, so a later change of the thread's current culture
    /// does not affect number or date formatting here.
    /// </summary>
    private static readonly CultureInfo Tr = CultureInfo.CurrentCulture;

    /// <summary>
    /// Formats finite values with the given pattern and culture, and turns NaN or infinity into the
    /// localized "none" text. For example, 1.2345 gives "1.23" (or "1,23" under a comma-decimal
    /// culture), and double.NaN gives the none text.
    /// </summary>
    private static string F(double v, string format = "0.00") =>
        double.IsFinite(v) ? v.ToString(format, Tr) : R.T.None.S;

    /// <summary>
    /// Progress goes 0.05 here, then 0.2, 0.5 and 0.7 inside Body, then 0.98 before saving and 1.0
    /// after saving. A null callback is skipped at every step.
    /// </summary>
    public static void Write(string path, ReportContent content, Action<double, string>? progress)
    {
        var doc = NewDocument(content);
        progress?.Invoke(0.05, R.T.ReportTitle.S);
        Cover(doc, content.Info);
        doc.TableOfContents();
        doc.PageBreak();
        // The empty prefix leaves section headings unnumbered in single-section mode.
        Body(doc, content, string.Empty, progress);
        progress?.Invoke(0.98, R.T.ReportTitle.S);
        doc.Save(path);
        progress?.Invoke(1.0, R.T.ReportTitle.S);
    }

    /// <summary>
    /// The cover and document metadata come from the first stage only. Later stages contribute the
    /// summary rows and their own bodies.
    /// </summary>
    public static void WriteStaged(string path, IReadOnlyList<KademeSonucu> kademeler)
    {
        // Fails early on null or empty input, because the cover needs kademeler[0].
        if (kademeler == null || kademeler.Count == 0)
            throw new ArgumentException(R.Pick("Kademeli rapor için en az bir aşama gerekir.", "A staged report needs at least one stage."), nameof(kademeler));
        var ilk = kademeler[0].Icerik;
        var doc = NewDocument(ilk);
        Cover(doc, ilk.Info);
        doc.TableOfContents();
        doc.PageBreak();
        // Stage overview first, then each stage's full body under its own heading.
        doc.Heading(R.Pick("Aşamalar", "Stages"), 1);
        var ozet = new List<string[]> { new[] { R.T.No.S, R.T.Name.S, R.T.Loading.S, R.T.LowestFactor.S, R.T.Result.S } };
        foreach (var k in kademeler)
        {
            // Each stage row shows its governing case, as chosen by Governing. If the stage has no
            // cases, the name, factor and result columns fall back to the none or undefined text.
            var gov = Governing(k.Icerik);
            ozet.Add(new[]
            {
                k.Asama.No.ToString(Tr), AsamaAdi(k.Asama),
                gov?.Name ?? R.T.None.S, gov is null ? R.T.None.S : F(gov.FactorOfSafety, "0.000"),
                gov is null ? R.T.Undefined.S : gov.Passed ? R.T.Pass.S : R.T.Fail.S
            });
        }
        // The five width values match the five header columns built above.
        doc.Caption(R.T.TableWord.S, R.Pick("Aşama sonuçları", "Stage results"), true);
        doc.Table(ozet, new[] { 8, 32, 24, 20, 16 }, true, 9);
        // Each stage starts on a new page. Its body headings carry the stage number plus a dot, so
        // stage 2's introduction heading becomes "2." followed by the introduction title.
        foreach (var k in kademeler)
        {
            doc.PageBreak();
            doc.Heading(string.Format(Tr, R.Pick("Aşama {0} — {1}", "Stage {0} — {1}"), k.Asama.No, AsamaAdi(k.Asama)), 1);
            // Progress is null here, so stage bodies report no progress.
            Body(doc, k.Icerik, k.Asama.No.ToString(Tr) + ".", null);
        }
        doc.Save(path);
    }

    public static void WriteGeriAnalizRaporu(string path, ReportContent content)
    {
        // A missing back-analysis result throws before any document is created.
        var ga = content.GeriAnaliz ?? throw new ArgumentException(R.Pick("Geri analiz sonucu yok.", "No back-analysis result."), nameof(content));
        var doc = NewDocument(content);
        Cover(doc, content.Info);
        doc.Heading(R.Pick("Geri Analiz", "Back Analysis"), 1);
        var bilgi = new List<string[]>
        {
            new[] { R.T.Parameter.S, R.T.Value.S },
            new[] { R.T.Material.S, ga.MalzemeAdi },
            new[] { R.Pick("Kip", "Mode"), ga.Kip.ToString() },
            new[] { R.Pick("Bilinmeyen", "Unknown"), ga.Bilinmeyen.ToString() },
            new[] { R.Pick("Hedef güvenlik sayıları", "Target factors of safety"), string.Join("; ", ga.Hedefler.Select(h => F(h, "0.00"))) },
            new[] { R.Pick("Mevcut c / φ", "Current c / φ"), F(ga.EskiC, "0.0") + " kPa / " + F(ga.EskiPhi, "0.0") + "°" },
            new[] { R.Pick("Çözücü", "Solver"), string.IsNullOrEmpty(ga.Cozucu) ? content.Solver.ToString() : ga.Cozucu },
            new[] { R.Pick("Taranan yüzey sayısı", "Surfaces scanned"), ga.GercekTaramaSayisi.ToString(Tr) },
        };
        // The selected c/φ row appears only when a pair was chosen, and it shows the target FS
        // that pair belongs to.
        if (ga.CiftSecildi)
            bilgi.Add(new[] { R.Pick("Seçilen c / φ", "Selected c / φ"), F(ga.SeciliC, "0.0") + " kPa / " + F(ga.SeciliPhi, "0.0") + "° (FS = " + F(ga.SeciliHedef, "0.00") + ")" });
        doc.Caption(R.T.TableWord.S, R.Pick("Geri analiz girdileri", "Back-analysis inputs"), true);
        doc.Table(bilgi, new[] { 40, 60 }, true, 10);

        var noktalar = new List<string[]> { new[] { R.Pick("Hedef FS", "Target FS"), "c (kPa)", "φ (°)", R.Pick("Doğrulama FS", "Check FS"), R.T.Result.S } };
        // One row per solution point. The last column shows whether that target converged.
        foreach (var n in ga.Noktalar)
            noktalar.Add(new[] { F(n.Hedef), F(n.C, "0.0"), F(n.Phi, "0.0"), F(n.DogrulamaGk, "0.000"), n.Ulasildi ? R.T.Converged.S : R.T.NotConverged.S });
        doc.Caption(R.T.TableWord.S, R.Pick("c–φ çözüm noktaları", "c–φ solution points"), true);
        doc.Table(noktalar, new[] { 18, 18, 18, 22, 24 }, true, 9);

        // The render call can return null. In that case the chart and its caption are skipped, and
        // the axis note is only used when it is non-empty.
        byte[]? grafik = GeriAnalizGrafik.Render(ga, out string eksenNotu);
        if (grafik != null)
        {
            var (w, h) = ImageSize.Read(grafik);
            doc.Image(new DocxImage { Data = grafik, Extension = "png", PixelWidth = w, PixelHeight = h }, string.Empty, 15, R.Pick("c–φ eğrisi", "c–φ curve"));
            doc.Caption(R.T.FigureWord.S, R.Pick("Geri analiz c–φ eğrisi", "Back-analysis c–φ curve") + (string.IsNullOrEmpty(eksenNotu) ? string.Empty : " — " + eksenNotu), false);
        }
        // The section figure needs the slope model and is drawn for the point picked by
        // KritikSecimi. A null image skips the figure and its caption.
        if (content.Model is { } model)
        {
            var secilen = GeriAnalizGrafik.KritikSecimi(ga).Item2;
            byte[]? kesit = GeriAnalizGrafik.DenemeKesitPng(model, ga, secilen, 1400, 760);
            if (kesit != null)
            {
                var (w, h) = ImageSize.Read(kesit);
                doc.Image(new DocxImage { Data = kesit, Extension = "png", PixelWidth = w, PixelHeight = h }, string.Empty, 15, R.Pick("Kesit", "Section"));
                doc.Caption(R.T.FigureWord.S, GeriAnalizTarananAciklamasi(ga, secilen), false);
            }
        }
        // Band notes are always collected. Model-dependent warnings are added only when a model is
        // present, and the Notes heading appears only if at least one line results.
        var notlar = GeriAnalizBantNotlari(ga).Concat(content.Model is null ? Enumerable.Empty<string>() : GeriAnalizUyarilari(ga, content.Model)).ToList();
        if (notlar.Count > 0)
        {
            doc.Heading(R.T.Notes.S, 2);
            foreach (string n in notlar)
                doc.Paragraph("• " + n, DocxAlign.Justify, false, false, 10, string.Empty, 80);
        }
        // The search summary paragraph closes the report, even when GeriAnalizAramaMetni returns
        // an empty string.
        doc.Paragraph(GeriAnalizAramaMetni(ga), DocxAlign.Justify, false, true, 9, string.Empty, 120);
        doc.Save(path);
    }

    /// <summary>Kaplama tahkikinin sağlanmayan satırları.</summary>
    public static IEnumerable<string> KaplamaSaglanmayanlar(RenvefenKaplamaSonucu sonuc)
    {
        // Since this is an iterator, the null check runs when the sequence is first enumerated,
        // not when the method is called.
        if (sonuc == null) yield break;
        foreach (var g in sonuc.Gs)
        {
            // A value is reported only if it is finite and below the required value by more than
            // 1e-9. For example, FS 1.4999999999 against 1.50 is not reported, but 1.49 is.
            // Non-finite factors are skipped.
            if (double.IsFinite(g.GsKaplamali) && g.GsKaplamali < g.Gerekli - 1e-9)
                yield return string.Format(Tr, R.Pick("Kaplamalı {0}: FS = {1:0.000} < {2:0.00}", "Faced {0}: FS = {1:0.000} < {2:0.00}"), g.Durum, g.GsKaplamali, g.Gerekli);
        }
        // Each shell can yield up to two lines: one for the wedge factor and one for reinforcement
        // area. Each line is reported independently.
        foreach (var k in sonuc.Kabuk)
        {
            if (double.IsFinite(k.GsKama) && k.GsKama < k.GerekliGs - 1e-9)
                yield return string.Format(Tr, R.Pick("Kabuk {0}: kama FS = {1:0.000} < {2:0.00}", "Shell {0}: wedge FS = {1:0.000} < {2:0.00}"), k.Ad, k.GsKama, k.GerekliGs);
            // The reinforcement check needs both areas to be finite and uses the same 1e-9
            // tolerance.
            if (double.IsFinite(k.GerekliAsMm2) && double.IsFinite(k.MevcutAsMm2) && k.MevcutAsMm2 < k.GerekliAsMm2 - 1e-9)
                yield return string.Format(Tr, R.Pick("Kabuk {0}: donatı {1:0} < {2:0} mm²", "Shell {0}: reinforcement {1:0} < {2:0} mm²"), k.Ad, k.MevcutAsMm2, k.GerekliAsMm2);
        }
    }

    /// <summary>Korelasyon bandı ile hedef eğrilerinin uyum notları.</summary>
    public static IEnumerable<string> GeriAnalizBantNotlari(GeriAnalizSonucu sonuc)
    {
        // Yields nothing when the result or its correlation band is null.
        if (sonuc?.KorelasyonBandi is not { } bant) yield break;
        foreach (var u in GeriAnalizBantHesabi.Uyum(sonuc, bant))
        {
            // Any status other than inside, below or above maps to the "does not overlap" text.
            string durum = u.Durum switch
            {
                GeriAnalizBantDurumu.Icinde => R.Pick("korelasyon bandının içinde", "inside the correlation band"),
                GeriAnalizBantDurumu.Altinda => R.Pick("bandın altında", "below the band"),
                GeriAnalizBantDurumu.Ustunde => R.Pick("bandın üstünde", "above the band"),
                _ => R.Pick("bantla örtüşmüyor", "does not overlap the band"),
            };
            yield return string.Format(Tr, R.Pick("FS = {0:0.00} eğrisi {1}.", "The FS = {0:0.00} curve is {1}."), u.Hedef, durum);
        }
    }

    /// <summary>Geri analizin model koşullarına ilişkin uyarıları.</summary>
    public static IEnumerable<string> GeriAnalizUyarilari(GeriAnalizSonucu sonuc, SlopeModel? model)
    {
        // Each flag below adds one warning independently, and the order here is the order shown in
        // the report.
        if (sonuc == null) yield break;
        if (sonuc.DerinlikUlasilamadi)
            yield return R.Pick("İstenen yüzey derinliğine ulaşılamadı.", "The requested surface depth could not be reached.");
        if (sonuc.SuVar)
            yield return R.Pick("Su tablası var: sonuç boşluk suyu basınçlarına duyarlıdır.", "A water table is present: the result depends on pore pressures.");
        if (sonuc.SizmaKullanildi)
            yield return R.Pick("Sızma U alanı kullanıldı.", "A seepage pore-pressure field was used.");
        if (sonuc.DrenajsizTabakaVar)
            yield return R.Pick("Modelde drenajsız tabaka var; c–φ çözümü yalnız seçilen malzemeye uygulanır.", "The model has an undrained layer; the c–φ solution applies to the chosen material only.");
        if (sonuc.DeprempAcikti)
            yield return R.Pick("Deprem etkisi açık: geri analiz genelde statik durumda yapılır.", "Seismic loading is on: back analysis is normally done for the static case.");
        // The model-changed warning compares the stored signature with one recomputed for the
        // current model and material index. It is skipped when no model is given or no signature
        // was stored.
        if (model != null && !string.IsNullOrEmpty(sonuc.ModelImzasi) && sonuc.ModelImzasi != GeriAnalizMotoru.Imza(model, sonuc.MalzemeIndeksi))
            yield return R.Pick("Model, geri analizden sonra değişti.", "The model changed after the back analysis.");
        // A single unconverged point is enough to add this warning.
        if (sonuc.Noktalar.Any(n => !n.Ulasildi))
            yield return R.Pick("Bazı hedeflere ulaşılamadı.", "Some targets were not reached.");
    }

    /// <summary>Seçilen deneme yüzeyinin kısa açıklaması.</summary>
    public static string GeriAnalizTarananAciklamasi(GeriAnalizSonucu sonuc, GeriAnalizNoktasi? secilen)
    {
        // Both a missing point and a point without a surface give the "no selected surface" text.
        if (secilen?.Yuzey is not { } y)
            return R.Pick("Seçili yüzey yok.", "No selected surface.");
        // Positions 0 through 5 follow the argument order: c, φ, entry x, exit x, maximum depth
        // and generator. A null generator prints the none text.
        return string.Format(Tr, R.Pick("c = {0:0.0} kPa, φ = {1:0.0}°: giriş x = {2:0.00}, çıkış x = {3:0.00}, en büyük derinlik {4:0.00} m ({5}).",
                "c = {0:0.0} kPa, φ = {1:0.0}°: entry x = {2:0.00}, exit x = {3:0.00}, maximum depth {4:0.00} m ({5})."),
            secilen.C, secilen.Phi, y.XGiris, y.XCikis, y.MaksDerinlik, y.Uretec?.ToString() ?? R.T.None.S);
    }

    /// <summary>Aramanın özet metni (taranan üreteçler, havuz, süre).</summary>
    public static string GeriAnalizAramaMetni(GeriAnalizSonucu sonuc)
    {
        // A null result gives an empty paragraph instead of an exception.
        if (sonuc == null) return string.Empty;
        // An empty generator list prints the none text instead of an empty string.
        string tipler = sonuc.TaranTipler.Count == 0 ? R.T.None.S : string.Join(", ", sonuc.TaranTipler);
        return string.Format(Tr, R.Pick("Taranan üreteçler: {0}; havuz {1} yüzey, {2} tarama, kritik tip {3}, süre {4:0.0} s.",
                "Generators scanned: {0}; pool {1} surfaces, {2} scans, critical type {3}, time {4:0.0} s."),
            tipler, sonuc.HavuzYuzeySayisi, sonuc.GercekTaramaSayisi, sonuc.KritikTip, sonuc.SureSn);
    }

    /// <summary>
    /// The title falls back to the report title when the project name is blank. The footer appends
    /// the section name after a dash only when that name is non-blank.
    /// </summary>
    private static DocxWriter NewDocument(ReportContent content) => new DocxWriter
    {
        Title = string.IsNullOrWhiteSpace(content.Info.ProjectName) ? R.T.ReportTitle.S : content.Info.ProjectName,
        Author = content.Info.PreparedBy,
        SmartAlign = true,
        UpdateFieldsOnOpen = true,
        CaptionSeparator = ". ",
        FooterText = R.T.ReportTitle.S + (string.IsNullOrWhiteSpace(content.Info.SectionName) ? string.Empty : " — " + content.Info.SectionName),
        FooterPageWord = R.Pick("Sayfa", "Page"),
    };

    /// <summary>
    /// Writes the cover page and ends it with a page break, so callers can continue on a fresh
    /// page.
    /// </summary>
    private static void Cover(DocxWriter doc, ReportProjectInfo info)
    {
        // The empty paragraph adds vertical space above the cover text.
        doc.Paragraph(string.Empty, DocxAlign.Left, false, false, 11, string.Empty, 600);
        if (!string.IsNullOrWhiteSpace(info.Company))
            doc.Paragraph(info.Company, DocxAlign.Center, true, false, 14, string.Empty, 480);
        doc.Paragraph(R.T.ReportTitle.S, DocxAlign.Center, true, false, 24, "1F3864", 240);
        if (!string.IsNullOrWhiteSpace(info.ProjectName))
            doc.Paragraph(info.ProjectName, DocxAlign.Center, false, true, 14, string.Empty, 240);
        var rows = new List<string[]> { new[] { R.T.Parameter.S, R.T.Value.S } };
        // Only non-blank values become rows. The header row is always present, so a cover with no
        // filled fields still gets a one-row table.
        void Add(Rt label, string value) { if (!string.IsNullOrWhiteSpace(value)) rows.Add(new[] { label.S, value }); }
        Add(R.T.Project, info.ProjectName);
        Add(R.T.ProjectNumber, info.ProjectNumber);
        Add(R.T.Client, info.Client);
        Add(R.T.Location, info.Location);
        Add(R.T.Parcel, info.Parcel);
        Add(R.T.Section, info.SectionName);
        Add(R.T.SoilReport, info.SoilReportReference);
        Add(R.T.Revision, info.Revision);
        Add(R.T.PreparedBy, info.PreparedBy);
        Add(R.T.CheckedBy, info.CheckedBy);
        // The date uses the short date pattern of the Tr culture.
        Add(R.T.Date, info.Date.ToString("d", Tr));
        doc.Table(rows, new[] { 35, 65 }, true, 10);
        doc.PageBreak();
    }

    /// <summary>
    /// The governing case is the one with the lowest FS/required ratio among cases with a finite FS
    /// and a positive required factor. For example, case A with FS 1.30 and required 1.50 gives
    /// 0.867, and case B with FS 1.20 and required 1.10 gives 1.09. A governs even though its FS is
    /// higher. If no case qualifies, the first case is used, and null is returned when there are no
    /// cases.
    /// </summary>
    private static ReportCaseResult? Governing(ReportContent c) =>
        c.Cases.Where(k => double.IsFinite(k.FactorOfSafety) && k.RequiredFactor > 0)
            .OrderBy(k => k.FactorOfSafety / k.RequiredFactor).FirstOrDefault()
        ?? c.Cases.FirstOrDefault();

    /// <summary>
    /// A blank description falls back to the numbered stage label.
    /// </summary>
    private static string AsamaAdi(RenvefenAsama a) =>
        string.IsNullOrWhiteSpace(a.Aciklama) ? string.Format(Tr, R.Pick("Aşama {0}", "Stage {0}"), a.No) : a.Aciklama;

    /// <summary>
    /// A blank or nonexistent path skips the figure and its caption without an error.
    /// </summary>
    private static void Figure(DocxWriter doc, string path, string caption)
    {
        if (string.IsNullOrWhiteSpace(path) || !File.Exists(path)) return;
        byte[] data = File.ReadAllBytes(path);
        // Dimensions are clamped to at least 1 before use, and a path without an extension is
        // treated as png.
        var (w, h) = ImageSize.Read(data);
        string ext = Path.GetExtension(path).TrimStart('.');
        doc.Image(new DocxImage { Data = data, Extension = ext.Length == 0 ? "png" : ext, PixelWidth = Math.Max(1, w), PixelHeight = Math.Max(1, h) }, string.Empty, 16, caption);
        doc.Caption(R.T.FigureWord.S, caption, false);
    }

    /// <summary>
    /// Each photo attached to the given section is inserted with its caption. Unlike Figure, the
    /// file is read without an existence check.
    /// </summary>
    private static void Photos(DocxWriter doc, ReportContent c, ReportSection section)
    {
        foreach (var p in c.PhotosOf(section))
        {
            byte[] data = File.ReadAllBytes(p.Path);
            var (w, h) = ImageSize.Read(data);
            // A blank caption falls back to the photo's file name.
            string caption = string.IsNullOrWhiteSpace(p.Caption) ? p.FileName : p.Caption;
            // The width percent is clamped to 10–100 and scaled from 16. So 50 gives 8.0, 5 is
            // raised to 10 and gives 1.6, and 150 is cut to 100 and gives 16.
            doc.Image(new DocxImage { Data = data, Extension = Path.GetExtension(p.Path).TrimStart('.'), PixelWidth = Math.Max(1, w), PixelHeight = Math.Max(1, h) },
                string.Empty, 16.0 * Math.Max(10, Math.Min(100, p.WidthPercent)) / 100.0, caption);
            doc.Caption(R.Pick("Fotoğraf", "Photo"), caption, false);
        }
    }

    /// <summary>
    /// Writes the report sections in a fixed order: introduction, site, geometry, materials, water,
    /// structures, method, results, notes and conclusion. Photos for each ReportSection are placed
    /// after the matching section.
    /// </summary>
    private static void Body(DocxWriter doc, ReportContent c, string prefix, Action<double, string>? progress)
    {
        // Every heading gets the caller's prefix: empty for single reports, or the stage number
        // for staged ones.
        string H(Rt t) => prefix + t.S;

        doc.Heading(H(R.T.SecIntro), 1);
        doc.Paragraph(string.IsNullOrWhiteSpace(c.Info.Scope) ? R.T.MethodIntro.S : c.Info.Scope, DocxAlign.Justify, false, false, 11, string.Empty, 120);
        Photos(doc, c, ReportSection.ProjectInformation);

        doc.Heading(H(R.T.SecSite), 1);
        if (!string.IsNullOrWhiteSpace(c.Info.SoilReportReference))
            doc.Paragraph(R.T.SoilReport.S + ": " + c.Info.SoilReportReference, DocxAlign.Left, false, false, 11, string.Empty, 120);
        Photos(doc, c, ReportSection.SiteAndGeology);

        progress?.Invoke(0.2, R.T.SecGeometry.S);
        doc.Heading(H(R.T.SecGeometry), 1);
        Figure(doc, c.OverviewFigurePath, R.T.SecGeometry.S);
        // The ground coordinate table is numbered from 1 in surface point order.
        if (c.Model is { } model)
        {
            var ground = new List<string[]> { new[] { R.T.No.S, "x (m)", "y (m)" } };
            int i = 1;
            foreach (var p in model.GroundSurface.Points)
                ground.Add(new[] { (i++).ToString(Tr), F(p.X), F(p.Y) });
            doc.Caption(R.T.TableWord.S, R.T.GroundCoordinates.S, true);
            doc.Table(ground, new[] { 20, 40, 40 }, true, 9);
        }
        Photos(doc, c, ReportSection.Geometry);

        doc.Heading(H(R.T.SecMaterials), 1);
        if (c.Model is { } m2)
        {
            // Eight headers, eight width values and eight cells per layer must stay aligned when a
            // column is changed.
            var mats = new List<string[]> { new[] { R.T.No.S, R.T.Name.S, "γ (kN/m³)", "γsat (kN/m³)", "c' (kPa)", "φ' (°)", "cu (kPa)", R.T.Kind.S } };
            int i = 1;
            foreach (var l in m2.Layers)
                mats.Add(new[] { (i++).ToString(Tr), l.Name, F(l.UnitWeight, "0.0"), F(l.SaturatedUnitWeight, "0.0"), F(l.Cohesion, "0.0"), F(l.FrictionAngle, "0.0"),
                    l.StrengthModel == StrengthModel.Undrained ? F(l.UndrainedShearStrength, "0.0") : R.T.None.S, l.StrengthModel.ToString() });
            doc.Caption(R.T.TableWord.S, R.T.SecMaterials.S, true);
            doc.Table(mats, new[] { 6, 22, 12, 12, 11, 10, 11, 16 }, true, 9);
        }
        Photos(doc, c, ReportSection.SoilParameters);

        doc.Heading(H(R.T.SecWater), 1);
        // Water coordinates and the water figure appear only when water is enabled and the level
        // has at least two points. Otherwise the section shows the no-water text.
        if (c.Model?.Water is { Enabled: true } w && w.Level.Count >= 2)
        {
            doc.Paragraph(string.Join("; ", w.Level.Points.Select(p => "(" + F(p.X) + ", " + F(p.Y) + ")")), DocxAlign.Left, false, false, 10, string.Empty, 120);
            Figure(doc, c.WaterFigurePath, R.T.SecWater.S);
        }
        else
            doc.Paragraph(R.T.NoWater.S, DocxAlign.Left, false, false, 11, string.Empty, 120);

        doc.Heading(H(R.T.SecStructures), 1);
        // The structures section prints the no-surcharge text only when there is no model, or when
        // there are no surcharges and no anchors. Each table appears only if its own list is
        // non-empty.
        if (c.Model is { } m3 && (m3.Surcharges.Count > 0 || m3.Anchors.Count > 0))
        {
            if (m3.Surcharges.Count > 0)
            {
                var loads = new List<string[]> { new[] { R.T.No.S, R.T.Name.S, R.T.Kind.S, "x1 (m)", "x2 (m)", "q1 (kPa)", "q2 (kPa)" } };
                foreach (var s in m3.Surcharges)
                    loads.Add(new[] { s.Number.ToString(Tr), s.Name, s.Kind.ToString(), F(s.StartX), F(s.EndX), F(s.Q1, "0.0"), F(s.Q2, "0.0") });
                doc.Table(loads, new[] { 7, 23, 14, 14, 14, 14, 14 }, true, 9);
            }
            if (m3.Anchors.Count > 0)
            {
                var anchors = new List<string[]> { new[] { R.T.No.S, R.T.Name.S, R.T.Kind.S, "x, y (m)", "α (°)", "Lf / Lb (m)", "T (kN)", "s (m)" } };
                foreach (var a in m3.Anchors)
                    anchors.Add(new[] { a.Number.ToString(Tr), a.Name, a.Kind.ToString(), F(a.HeadX) + ", " + F(a.HeadY), F(a.AngleDeg, "0.0"),
                        F(a.FreeLength) + " / " + F(a.BondLength), F(a.DesignForce, "0.0"), F(a.HorizontalSpacing) });
                doc.Table(anchors, new[] { 6, 18, 14, 16, 8, 14, 12, 12 }, true, 9);
            }
        }
        else
            doc.Paragraph(R.T.NoSurcharge.S, DocxAlign.Left, false, false, 11, string.Empty, 120);
        // The cladding lines are written whether or not the model has loads.
        if (c.KaplamaSatirlari.Count > 0)
            foreach (string k in c.KaplamaSatirlari)
                doc.Paragraph(k, DocxAlign.Justify, false, false, 10, string.Empty, 60);
        Photos(doc, c, ReportSection.Support);

        progress?.Invoke(0.5, R.T.SecMethod.S);
        doc.Heading(H(R.T.SecMethod), 1);
        doc.Paragraph(string.IsNullOrWhiteSpace(c.MethodsExplanation) ? R.T.MethodIntro.S : c.MethodsExplanation, DocxAlign.Justify, false, false, 11, string.Empty, 120);
        if (!string.IsNullOrWhiteSpace(c.CohesionTermWarning))
            doc.Paragraph(c.CohesionTermWarning, DocxAlign.Justify, false, true, 10, string.Empty, 120);
        // The search summary table appears only when it has rows, and it uses a 50/50 column
        // split.
        if (c.SearchSummary.Count > 0)
        {
            var rows = new List<string[]> { new[] { R.T.Parameter.S, R.T.Value.S } };
            rows.AddRange(c.SearchSummary.Select(s => new[] { s.Anahtar, s.Deger }));
            doc.Table(rows, new[] { 50, 50 }, true, 9);
        }

        progress?.Invoke(0.7, R.T.SecResults.S);
        doc.Heading(H(R.T.SecResults), 1);
        doc.Heading(H(R.T.LoadCases), 2);
        var cases = new List<string[]> { new[] { R.T.Loading.S, "FS", R.T.Required.S, R.T.Generator.S, R.T.Entry.S, R.T.Exit.S, R.T.Depth.S, R.T.Result.S } };
        foreach (var k in c.Cases)
            cases.Add(new[] { k.Name, F(k.FactorOfSafety, "0.000"), F(k.RequiredFactor), k.Generator.ToString(), F(k.XEntry), F(k.XExit), F(k.MaxDepth), k.Passed ? R.T.Pass.S : R.T.Fail.S });
        doc.Caption(R.T.TableWord.S, R.T.CaseSummaryLine.S, true);
        // Shading keys are (row, column). Row i+1 skips the header, and column 7 is the Result
        // column, the eighth of eight. Each case's result cell is shaded with one of two values
        // depending on Passed.
        var shading = new Dictionary<(int, int), string>();
        for (int i = 0; i < c.Cases.Count; i++)
            shading[(i + 1, 7)] = c.Cases[i].Passed ? "C6EFCE" : "FFC7CE";
        doc.CellShading = shading;
        doc.Table(cases, new[] { 18, 10, 10, 16, 11, 11, 11, 13 }, true, 9);
        // Shading is cleared right after this table so later tables are not shaded.
        doc.CellShading = null;
        foreach (var kv in c.CaseFigures)
            Figure(doc, kv.Value, kv.Key);

        if (c.Methods.Count > 0)
        {
            doc.Heading(H(R.T.MethodComparison), 2);
            // Methods follow their position in OrderedMethods. Rows with a null key or a key not
            // in that list sort last, and OrderBy keeps their input order among themselves.
            var order = OrderedMethods(c).Distinct().ToList();
            var rows = new List<string[]> { new[] { R.T.Method.S, "FS", R.T.Equilibrium.S, R.T.Description.S } };
            // The selected method is marked with an asterisk, and informational rows show the none
            // text instead of an FS.
            foreach (var row in c.Methods.OrderBy(r => r.Key is { } k && order.Contains(k) ? order.IndexOf(k) : int.MaxValue))
                rows.Add(new[] { row.Method + (row.Key is { } k2 && k2 == c.SelectedMethod ? " *" : string.Empty), row.Info ? R.T.None.S : F(row.FactorOfSafety, "0.000"), row.Equilibrium, row.Note });
            doc.Caption(R.T.TableWord.S, R.T.MethodComparison.S, true);
            doc.Table(rows, new[] { 26, 12, 22, 40 }, true, 9);
        }

        // The governing mechanism is marked with an asterisk. Each mechanism's figure follows the
        // table and is skipped if its file is missing.
        if (c.Mechanisms.Count > 0)
        {
            doc.Heading(H(R.T.Mechanisms), 2);
            var rows = new List<string[]> { new[] { R.T.Generator.S, R.T.SurfaceCount.S, R.T.LowestFactor.S, R.T.Entry.S, R.T.Exit.S, R.T.Depth.S } };
            foreach (var mm in c.Mechanisms)
                rows.Add(new[] { mm.Name + (mm.IsGoverning ? " *" : string.Empty), mm.SurfaceCount.ToString(Tr), F(mm.MinimumFactor, "0.000"), F(mm.XEntry), F(mm.XExit), F(mm.MaxDepth) });
            doc.Table(rows, new[] { 30, 14, 16, 13, 13, 14 }, true, 9);
            foreach (var mm in c.Mechanisms)
                Figure(doc, mm.FigurePath, mm.Name);
        }

        // The table appears if either factor is finite. A non-finite factor in the other row
        // prints as the none text through F.
        if (double.IsFinite(c.ToeFailureFactor) || double.IsFinite(c.GlobalFailureFactor))
        {
            doc.Heading(H(R.T.ToeGlobal), 2);
            doc.Table(new List<string[]>
            {
                new[] { R.T.FailureMode.S, "FS", R.T.SurfaceCount.S },
                new[] { R.Pick("Ayak", "Toe"), F(c.ToeFailureFactor, "0.000"), c.ToeSurfaceCount.ToString(Tr) },
                new[] { R.Pick("Genel", "Global"), F(c.GlobalFailureFactor, "0.000"), c.GlobalSurfaceCount.ToString(Tr) },
            }, new[] { 40, 30, 30 }, true, 9);
        }

        // Invalid sensitivity points are left out, and rows from each curve are listed one after
        // another.
        if (c.Sensitivity is { } sens && sens.Curves.Count > 0)
        {
            doc.Heading(H(R.T.SensitivityHeading), 2);
            var rows = new List<string[]> { new[] { R.T.Parameter.S, R.T.Deviation.S + " (%)", "FS" } };
            foreach (var curve in sens.Curves)
                foreach (var p in curve.Points.Where(p => p.Valid))
                    rows.Add(new[] { curve.Name, F(p.Percent, "0"), F(p.FactorOfSafety, "0.000") });
            doc.Table(rows, new[] { 40, 30, 30 }, true, 9);
        }
        Photos(doc, c, ReportSection.Results);

        if (c.Notes.Count > 0)
        {
            doc.Heading(H(R.T.Notes), 2);
            foreach (string n in c.Notes)
                doc.Paragraph("• " + n, DocxAlign.Justify, false, false, 10, string.Empty, 60);
        }

        doc.Heading(H(R.T.SecConclusion), 1);
        // The conclusion sentence uses the same Governing choice as the staged summary. It is
        // omitted when there are no cases.
        var gov = Governing(c);
        if (gov != null)
            doc.Paragraph(string.Format(Tr, "{0}: FS = {1:0.000} ({2} {3:0.00}) — {4}", gov.Name, gov.FactorOfSafety, R.T.Required.S, gov.RequiredFactor,
                gov.Passed ? R.T.IsAdequate.S : R.T.IsNotAdequate.S), DocxAlign.Justify, true, false, 11, string.Empty, 120);
        // Failed sub-checks are listed under a lead-in paragraph, one bullet each, even when the
        // governing case passes.
        if (c.SaglanmayanTahkikler.Count > 0)
        {
            doc.Paragraph(R.T.AdequateButSubcheckFails.S, DocxAlign.Justify, false, false, 10, string.Empty, 60);
            foreach (string s in c.SaglanmayanTahkikler)
                doc.Paragraph("• " + s, DocxAlign.Left, false, false, 10, string.Empty, 60);
        }
        if (!string.IsNullOrWhiteSpace(c.Info.Assessment))
            doc.Paragraph(c.Info.Assessment, DocxAlign.Justify, false, false, 11, string.Empty, 120);
        // Assessment photos come before appendix photos, and both come after the conclusion text.
        Photos(doc, c, ReportSection.Assessment);
        Photos(doc, c, ReportSection.Appendix);
    }
}
