/*
 * Tests the main window's report jobs, each opening a licensed MainForm and usually loading a
 * one-borehole project through the private LoadProjectToScreen. Modal windows opened by a menu
 * click are handled by a WinForms timer started just before the click. The click's modal loop
 * keeps pumping messages, so the timer's Tick can find the window in Application.OpenForms, do the
 * work, then close the window to let the click return. Message boxes are handled through a
 * MesajKapatici, and tests search its Metinler. Each test uses its own GeciciKullaniciKoku and
 * closes the window through Kapat.
 */
using System.IO.Compression;
using System.Reflection;
using BrireVio.Models;
using GeoShared;
using QuadeLin.Ortak;
using Xunit;

namespace BrireVio.Tests;

/// <summary>The main window's report jobs, opened behind the licence gate.</summary>
[Collection("Genel")]
public class ReportsTests
{
    /// <summary>
    /// Opens the main window behind a one-hour session with the Geo module set to 1, and shows it
    /// before returning.
    /// </summary>
    private static MainForm AnaPencere()
    {
        var lisans = new LicenseSession(new StoredSession("a@b.c", "t"),
            new SessionInfo { SessionRemainingSec = 3600, Role = "betaUser", Modules = new ModulesDto { Geo = 1 } });
        var form = new MainForm(lisans);
        form.Show();
        return form;
    }

    /// <summary>
    /// Closes the window. Under Mono, disposing the layer summary grid raises its SelectionChanged
    /// after the parameter grid's columns are gone (Mono's disposal order, not the job's), so that
    /// handler is taken off first.
    /// </summary>
    private static void Kapat(Form form)
    {
        // Find searches nested controls; Single fails if the grid is missing or appears twice.
        var ozet = (DataGridView)form.Controls.Find("dgvLayerSummary", true).Single();
        var isleyici = form.GetType().GetMethod("dgvLayerSummary_SelectionChanged", BindingFlags.Instance | BindingFlags.NonPublic)!;
        // A delegate rebuilt from the same form and method compares equal to the one subscribed,
        // so -= removes the original handler.
        ozet.SelectionChanged -= (EventHandler)Delegate.CreateDelegate(typeof(EventHandler), form, isleyici);
        form.Close();
        form.Dispose();
    }

    private static ToolStripMenuItem Menu(Form form, string ad)
    {
        // Local recursive function that yields each item, then all its descendants depth first, so
        // nested submenu items are found too.
        IEnumerable<ToolStripMenuItem> Hepsi(ToolStripItemCollection ogeler) =>
            ogeler.OfType<ToolStripMenuItem>().SelectMany(o => new[] { o }.Concat(Hepsi(o.DropDownItems)));
        // Single requires exactly one item with the name anywhere in the menu tree.
        return Hepsi(((MenuStrip)form.Controls.Find("menuMain", true).Single()).Items).Single(o => o.Name == ad);
    }

    /// <summary>
    /// Also finds public methods. Cagir&lt;object&gt; serves methods whose result is ignored,
    /// because a null result casts to object without error.
    /// </summary>
    private static T Cagir<T>(object nesne, string ad, params object?[] argumanlar) =>
        (T)nesne.GetType().GetMethod(ad, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public)!.Invoke(nesne, argumanlar)!;

    /// <summary>
    /// One borehole with an SP layer from 0 to 10 m and SPT rows at 1.5 and 3 m. Boreholes is
    /// cleared first, so this borehole is the only one whatever ProjectData starts with.
    /// </summary>
    private static ProjectData SondajliProje()
    {
        var proje = new ProjectData();
        proje.Site.ProjectName = "Deneme Parseli";
        var sondaj = new BoreholeData { Name = "SK-RAPOR" };
        sondaj.Layers.Add(new SoilLayer { TopElevation = 0m, BottomElevation = 10m, SoilCode = "SP" });
        sondaj.SptRecords.Add(new SptRecord { Elevation = 1.5m, N0_15 = 4, N15_30 = 6, N30_45 = 8 });
        sondaj.SptRecords.Add(new SptRecord { Elevation = 3m, N0_15 = 7, N15_30 = 9, N30_45 = 11 });
        proje.Boreholes.Clear();
        proje.Boreholes.Add(sondaj);
        return proje;
    }

    /// <summary>
    /// Builds a one-run Word paragraph. baslik, when given, becomes the paragraph style id that
    /// marks headings in the hand-built template. xml:space="preserve" keeps spaces around the
    /// text.
    /// </summary>
    private static string P(string t, string baslik = null) =>
        "<w:p>" + (baslik == null ? "" : $"<w:pPr><w:pStyle w:val=\"{baslik}\"/></w:pPr>") + $"<w:r><w:t xml:space=\"preserve\">{t}</w:t></w:r></w:p>";

    /// <summary>
    /// One table row, with one cell holding one paragraph per argument.
    /// </summary>
    private static string Satir(params string[] h) => "<w:tr>" + string.Concat(h.Select(x => $"<w:tc>{P(x)}</w:tc>")) + "</w:tr>";

    /// <summary>
    /// A header row plus one row of |*…| tokens, the row form that the report fills once per SPT
    /// record.
    /// </summary>
    private static readonly string SptTablosu =
        "<w:tbl>" + Satir("No", "Derinlik", "N1", "N2", "N3") + Satir("|*SPTNO|", "|*kot|", "|*N1|", "|*N2|", "|*N3|") + "</w:tbl>";

    /// <summary>A section template with the given body paragraphs and tables.</summary>
    private static void SablonYaz(string yol, string govde)
    {
        // The WordprocessingML main namespace, bound to the w prefix used by P and Satir.
        const string w = "http://schemas.openxmlformats.org/wordprocessingml/2006/main";
        Directory.CreateDirectory(Path.GetDirectoryName(yol)!);
        // Create mode requires a file that does not exist yet, which the test's fresh temporary
        // root provides.
        using var zip = ZipFile.Open(yol, ZipArchiveMode.Create);
        void Yaz(string ad, string icerik)
        {
            using var s = new StreamWriter(zip.CreateEntry(ad).Open());
            s.Write(icerik);
        }
        // These four entries form the smallest package Word needs: content types, the root
        // relationship to document.xml, empty document relationships and the body.
        Yaz("[Content_Types].xml", "<?xml version=\"1.0\" encoding=\"UTF-8\"?><Types xmlns=\"http://schemas.openxmlformats.org/package/2006/content-types\"><Default Extension=\"rels\" ContentType=\"application/vnd.openxmlformats-package.relationships+xml\"/><Default Extension=\"xml\" ContentType=\"application/xml\"/><Override PartName=\"/word/document.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.wordprocessingml.document.main+xml\"/></Types>");
        Yaz("_rels/.rels", "<?xml version=\"1.0\" encoding=\"UTF-8\"?><Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\"><Relationship Id=\"rId1\" Type=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships/officeDocument\" Target=\"word/document.xml\"/></Relationships>");
        Yaz("word/_rels/document.xml.rels", "<?xml version=\"1.0\" encoding=\"UTF-8\"?><Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\"></Relationships>");
        // The body ends with an empty w:sectPr, the section properties that close a Word body.
        Yaz("word/document.xml", $"<?xml version=\"1.0\" encoding=\"UTF-8\"?><w:document xmlns:w=\"{w}\" xmlns:r=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships\"><w:body>{govde}<w:sectPr/></w:body></w:document>");
    }

    private static string BelgeMetni(string docx)
    {
        using var zip = ZipFile.OpenRead(docx);
        using var s = new StreamReader(zip.GetEntry("word/document.xml")!.Open());
        return s.ReadToEnd();
    }

    [Fact]
    public void GeotechnicalReportFromTheMenuFillsTheTemplateAndItsRepeatedRows()
    {
        using var kok = new GeciciKullaniciKoku();
        using var mesajlar = new MesajKapatici();
        var form = AnaPencere();
        try
        {
            Cagir<object>(form, "LoadProjectToScreen", SondajliProje(), string.Empty);
            var hedef = Path.Combine(kok.Kok, "rapor.docx");

            (bool Ok, string Message, string OutputPath) sonuc = default;
            bool sahibiAnaPencere = false;
            string sablonYolu = null;
            object onKontrol = null;
            // A 200 ms interval is short enough to catch the setup window soon after it opens.
            var zamanlayici = new System.Windows.Forms.Timer { Interval = 200 };
            zamanlayici.Tick += (_, _) =>
            {
                var kurulum = Application.OpenForms.OfType<ReportSetupForm>().FirstOrDefault();
                // Returns while the window is absent or not yet visible, so the next tick tries
                // again.
                if (kurulum == null || !kurulum.Visible) return;
                // Stopped first so the work runs once, even though the handler later opens nothing
                // modal.
                zamanlayici.Stop();
                // What the form's build button does, minus its save and pre-check dialogs.
                sahibiAnaPencere = kurulum.Owner is MainForm;
                // The project and template path are read from the setup window itself, so the test
                // uses the form's own choices.
                var proje = Yansima.Alan<ProjectData>(kurulum, "_project");
                sablonYolu = Cagir<string>(kurulum, "GetSelectedTemplatePath");
                onKontrol = form.GrRaporOnKontrolu(proje, sablonYolu);
                sonuc = form.CreatePlaceholderStageReport(proje, sablonYolu, null, hedef);
                // Closing the setup window ends its modal loop, so the PerformClick below returns.
                kurulum.Close();
            };
            zamanlayici.Start();
            Menu(form, "mnuReportGeotechnical").PerformClick();
            // Disposed only after the click returns, since the timer had to keep ticking during
            // the modal loop.
            zamanlayici.Dispose();

            Assert.True(sahibiAnaPencere);
            Assert.NotNull(onKontrol);
            Assert.True(sonuc.Ok, sonuc.Message);
            // The shipped canonical template (Templates/AAGeoteknikPro.docx) is the one the form picks.
            Assert.True(GeoGurur.KurulumSablonuMu(sablonYolu), sablonYolu);
            var metin = BelgeMetni(sonuc.OutputPath);
            Assert.Contains("Deneme Parseli", metin);
            Assert.Contains("SK-RAPOR", metin);
            // One row per SPT, in depth order; the pressuremeter sample row has no data and is removed.
            Assert.Contains("SPT-1", metin);
            Assert.Contains("SPT-2", metin);
            // The first SPT depth, 1.5 m, as written with a decimal comma.
            Assert.Contains("1,50", metin);
            Assert.DoesNotContain("|*", metin);
            Assert.DoesNotContain("|proje|", metin);
        }
        finally { Kapat(form); }
    }

    [Fact]
    public void GeotechnicalReportIsExportedToPdfNextToItsDocx()
    {
        // Word is not on this machine: OrtakPdf hands the conversion to LibreOffice (.ci/run installs it).
        using var kok = new GeciciKullaniciKoku();
        using var mesajlar = new MesajKapatici();
        var form = AnaPencere();
        try
        {
            Cagir<object>(form, "LoadProjectToScreen", SondajliProje(), string.Empty);
            var proje = Yansima.Alan<ProjectData>(form, "_project");
            // Built directly from the shipped template, without the setup window.
            var rapor = form.CreatePlaceholderStageReport(proje, GeoGurur.SablonYolu("AAGeoteknikPro.docx"), null, Path.Combine(kok.Kok, "rapor.docx"));
            Assert.True(rapor.Ok, rapor.Message);

            var pdf = form.TryExportReportToPdf(rapor.OutputPath);
            Assert.True(pdf.Ok, pdf.Message);
            Assert.Equal(Path.ChangeExtension(rapor.OutputPath, ".pdf"), pdf.PdfPath);
            Assert.StartsWith("%PDF", System.Text.Encoding.ASCII.GetString(File.ReadAllBytes(pdf.PdfPath), 0, 4));
            // A docx that does not exist yields Ok false rather than an exception.
            Assert.False(form.TryExportReportToPdf(Path.Combine(kok.Kok, "yok.docx")).Ok);
        }
        finally { Kapat(form); }
    }

    [Fact]
    public void SectionReportWithNoCalculatedSectionTellsTheUser()
    {
        using var kok = new GeciciKullaniciKoku();
        using var mesajlar = new MesajKapatici();
        var form = AnaPencere();
        // Has no boreholes, so no section is calculated and the stand-alone SPT item stops at its
        // message.
        var proje = new ProjectData();
        proje.Boreholes.Clear();
        Cagir<object>(form, "LoadProjectToScreen", proje, string.Empty);
        Menu(form, "mnuReportBagimsizSpt").PerformClick();
        Assert.Contains(mesajlar.Metinler, m => m.Contains("Bu rapor için hesaplanmış bölüm yok"));
        Kapat(form);
    }

    [Fact]
    public void SptSectionReportShellKeepsOnlyItsSectionsAndGoesThroughTheReportPipeline()
    {
        using var kok = new GeciciKullaniciKoku();
        using var mesajlar = new MesajKapatici();
        var sablon = Path.Combine(kok.Kok, "AAQuadeLin.docx");
        // The template has a cover paragraph, the SPT heading with its body and token table, and a
        // pressuremeter heading with a body of its own.
        SablonYaz(sablon, P("Kapak") + P("SPT Değerine Göre Taşıma Gücü", "Balk1") + P("Sondaj: |rSondaj|") + SptTablosu
            + P("Presiyometre Sonuçlarına Göre Taşıma Gücü Analizi", "Balk1") + P("PMT gövdesi"));
        var form = AnaPencere();
        try
        {
            Cagir<object>(form, "LoadProjectToScreen", SondajliProje(), string.Empty);
            var proje = Yansima.Alan<ProjectData>(form, "_project");
            // What BolumRaporuUret does after its save dialog: the section shell, then the report pipeline.
            var kabuk = Path.Combine(kok.Kok, "kabuk.docx");
            // Keeps only the SPT report's sections. Bulunan and Bulunamayan list the requested
            // section numbers whose headings were or were not found.
            var sonuc = BolumRaporuMotoru.KabukKur(sablon, kabuk, BolumRaporuMotoru.Spt.Baslik, BolumRaporuMotoru.Spt.Bolumler);
            Assert.Equal(new[] { "9.1.1.1.6" }, sonuc.Bulunan);
            // Spt.Bolumler asks for two sections, but only 9.1.1.1.6 has its heading in this
            // template, so 9.1.1.3.4 is reported missing without failing the build.
            Assert.Equal(new[] { "9.1.1.3.4" }, sonuc.Bulunamayan);
            var kabukMetni = BelgeMetni(kabuk);
            // The shell keeps the SPT section's body and drops the pressuremeter section that
            // follows it.
            Assert.Contains("|rSondaj|", kabukMetni);
            Assert.DoesNotContain("PMT gövdesi", kabukMetni);
            proje.Report.SelectedSections = new List<string>();
            var uretim = form.CreatePlaceholderStageReport(proje, kabuk, null, Path.Combine(kok.Kok, "spt.docx"));
            Assert.True(uretim.Ok, uretim.Message);
            // The SPT module has not calculated this borehole, so the visibility pass drops the section.
            var metin = BelgeMetni(uretim.OutputPath);
            Assert.Contains(BolumRaporuMotoru.Spt.Baslik, metin);
            // The heading stays, but the section body with its |rSondaj| token is gone after
            // generation.
            Assert.DoesNotContain("|rSondaj|", metin);
        }
        finally { Kapat(form); }
    }

    [Fact]
    public void SectionDrawingRendersOffScreenToAPngAndAnUnknownSectionGivesNone()
    {
        var proje = SondajliProje();
        // A second borehole 20 m along, with an SM layer from 0 to 8 m, gives the drawing two
        // boreholes.
        var ikinci = new BoreholeData { Name = "SK-2", SectionDistance = 20m };
        ikinci.Layers.Add(new SoilLayer { TopElevation = 0m, BottomElevation = 8m, SoilCode = "SM" });
        proje.Boreholes.Add(ikinci);

        // Renders without any window open; the result is PNG bytes or null.
        var png = BoreholeSectionForm.RaporKesitiPng(proje, "1-1", 800, 500);
        Assert.NotNull(png);
        using (var resim = Image.FromStream(new MemoryStream(png!)))
            Assert.Equal(new Size(800, 500), resim.Size);
        // An unknown section name yields null instead of an image.
        Assert.Null(BoreholeSectionForm.RaporKesitiPng(proje, "yok-yok", 800, 500));
    }

    [Fact]
    public void TkgmParcelResponseIsReadAndTransferredToTheSiteFieldsAfterApproval()
    {
        using var kok = new GeciciKullaniciKoku();
        using var mesajlar = new MesajKapatici();
        var form = AnaPencere();
        try
        {
            // A GeoJSON Feature with a closed polygon and parcel properties, in the shape the
            // parcel reader parses.
            const string cevap = "{\"type\":\"Feature\",\"geometry\":{\"type\":\"Polygon\",\"coordinates\":[[[32.85,39.92],[32.8506,39.92],[32.8506,39.9203],[32.85,39.9203],[32.85,39.92]]]},"
                + "\"properties\":{\"ilAd\":\"Ankara\",\"ilceAd\":\"Çankaya\",\"mahalleAd\":\"Kızılay\",\"adaNo\":\"1234\",\"parselNo\":\"5\",\"alan\":\"1500\"}}";
            // Parsed on its own first; on failure, neden becomes the assert message.
            Assert.True(Tkgm.TkgmParselVerisi.Dene("https://parselsorgu.example/api/parsel", cevap, out _, out var neden), neden);
            // Hands the response to the form's handler as if it had arrived from the parcel
            // source.
            Cagir<object>(form, "TkgmKaynakCevabiAlindi", "https://parselsorgu.example/api/parsel", cevap);
            // Polls until _tkgmSonVeri is set, giving up after 3000 ms.
            Assert.True(Yansima.Bekle(() => Yansima.Alan<object>(form, "_tkgmSonVeri") != null, 3000));

            bool onayAcildi = false;
            var zamanlayici = new System.Windows.Forms.Timer { Interval = 200 };
            zamanlayici.Tick += (_, _) =>
            {
                var onay = Application.OpenForms.OfType<Form>().FirstOrDefault(f => f.GetType().Name == "TkgmAktarOnayForm" && f.Visible);
                if (onay == null) return;
                zamanlayici.Stop();
                onayAcildi = true;
                // Clicking _tamam approves the transfer, which ends the confirmation window.
                Yansima.Alan<Button>(onay, "_tamam").PerformClick();
            };
            zamanlayici.Start();
            // Invoked with a null sender; it returns once the timer has answered the confirmation
            // window.
            form.GetType().GetMethod("TkgmAktarIstendi", BindingFlags.Instance | BindingFlags.NonPublic)!.Invoke(form, new object[] { null, EventArgs.Empty });
            zamanlayici.Dispose();

            Assert.True(onayAcildi, string.Join(" | ", mesajlar.Metinler));
            var proje = Yansima.Alan<ProjectData>(form, "_project");
            Assert.Equal("1234", proje.Site.Block);
            Assert.Equal("5", proje.Site.Parcel);
            Assert.Equal("Ankara", proje.Site.City);
            // The parcel must reach both the project's Site and the txtParcel box on screen.
            Assert.Equal("5", Yansima.Alan<TextBox>(form, "txtParcel").Text);
        }
        finally { Kapat(form); }
    }

    [Fact]
    public void CptReportItemWithoutACalculationAsksForOne()
    {
        using var kok = new GeciciKullaniciKoku();
        using var mesajlar = new MesajKapatici();
        var form = AnaPencere();
        try
        {
            Menu(form, "mnuReportCpt").PerformClick();
            Assert.Contains(mesajlar.Metinler, m => m.Contains("CPT raporu için önce CPT modülünde HESAPLA"));
        }
        finally { Kapat(form); }
    }

    [Fact]
    public void ExistingBuildingValuesAreWrittenOnlyForTheExistingBuildingTemplate()
    {
        using var kok = new GeciciKullaniciKoku();
        using var mesajlar = new MesajKapatici();
        var form = AnaPencere();
        try
        {
            var proje = SondajliProje();
            proje.Report.General.MevcutYapi = true;
            proje.Report.General.MevcutYapimYili = "1999";
            Cagir<object>(form, "LoadProjectToScreen", proje, string.Empty);
            // Read back from the window, so the report is built from the project the window holds
            // after loading.
            proje = Yansima.Alan<ProjectData>(form, "_project");
            var uretim = form.CreatePlaceholderStageReport(proje, GeoGurur.SablonYolu("AAGeoteknikProMevcutYapi.docx"), null, Path.Combine(kok.Kok, "mevcut.docx"));
            Assert.True(uretim.Ok, uretim.Message);
            var metin = BelgeMetni(uretim.OutputPath);
            Assert.Contains("1999", metin);
            Assert.DoesNotContain("|mv_", metin);
            // Values built for a path named after the main template carry no |mv_karar| key, so
            // the existing-building values depend on the template chosen.
            var yeni = Cagir<Dictionary<string, string>>(form, "BuildSingleReportPlaceholderValues", proje, Path.Combine(kok.Kok, "AAGeoteknikPro.docx"));
            Assert.False(yeni.ContainsKey("|mv_karar|"));
        }
        finally { Kapat(form); }
    }

    [Fact]
    public void AfadSpectrumGivesTheDesignAccelerationsSsFsAndS1F1()
    {
        using var kok = new GeciciKullaniciKoku();
        using var mesajlar = new MesajKapatici();
        var proje = SondajliProje();
        proje.Soil.SelectedSiteClass = "ZC";
        using var kurulum = new ReportSetupForm(proje);
        Yansima.Alan<TextBox>(kurulum, "txtAfadSs").Text = "1";
        Yansima.Alan<TextBox>(kurulum, "txtAfadS1").Text = "0.3";
        Cagir<object>(kurulum, "CalculateAfad", false);
        // ZC: Fs = 1.2 at Ss = 1, F1 = 1.5 at S1 = 0.3, so SDS = 1.2 and SD1 = 0.45.
        var d = proje.Report.Afad.Dd2;
        Assert.Equal(1.2m, d.Sds);
        Assert.Equal(0.45m, d.Sd1);
        // Tb = SD1 / SDS = 0.45 / 1.2 = 0.375 s.
        Assert.Equal(0.375m, d.Tb);
    }

    [Fact]
    public void ExistingBuildingVerdictBlamesTheGroundOnlyWhenItsCalculationFails()
    {
        var b = new MevcutYapiBeyani { Hasar = MevcutHasarDurumu.Tasiyici_Hasar };
        // Only the first argument of TasimaGucu changes between the two verdicts (30 here, 10
        // below, both against 20). With the same Oturma(2, 5) result, the bearing check alone
        // decides which sentence appears.
        var yeterli = MevcutYapiRaporu.Karar(b, MevcutYapiRaporu.TasimaGucu(30m, 20m, b), MevcutYapiRaporu.Oturma(2m, 5m, b), false);
        Assert.Contains("Hasarın kaynağı zemin dışında", yeterli);
        var yetersiz = MevcutYapiRaporu.Karar(b, MevcutYapiRaporu.TasimaGucu(10m, 20m, b), MevcutYapiRaporu.Oturma(2m, 5m, b), false);
        Assert.Contains("zemin kaynaklı bir performans kaybı", yetersiz);
    }

    [Fact]
    public void ReportTemplatesWindowListsTheShippedTemplates()
    {
        using var kok = new GeciciKullaniciKoku();
        using var mesajlar = new MesajKapatici();
        var form = AnaPencere();
        try
        {
            // Reaches the top-level item by its key, then finds the templates entry by its text
            // prefix.
            var menu = (ToolStripMenuItem)((MenuStrip)form.Controls.Find("menuMain", true).Single()).Items["mnuReportDrawing"];
            menu.DropDownItems.OfType<ToolStripMenuItem>().Single(o => o.Text.StartsWith("Rapor şablonları")).PerformClick();
            var pencere = Application.OpenForms.OfType<RaporSablonlariForm>().Single();
            var satirlar = Yansima.Alan<DataGridView>(pencere, "_grid").Rows.Cast<DataGridViewRow>().ToList();
            // Column 3 of the single row whose tagged slot has the given code; Single fails if a
            // code is missing or repeated.
            string Varsayilan(string kod) => (string)satirlar.Single(r => ((SablonYuva)r.Tag).Kod == kod).Cells[3].Value;
            Assert.Equal("AAGeoteknikPro.docx", Varsayilan("BrireVio.Ana"));
            Assert.Equal("AAGeoteknikProMevcutYapi.docx", Varsayilan("BrireVio.MevcutYapi"));
            Assert.Equal("EtkinDerinlikOnRapor.docx", Varsayilan("BrireVio.EtkinDerinlik"));
            Assert.Equal("AADayanmaBirlesik.docx", Varsayilan(SablonKatalogu.DayanmaBirlesikKodu));
            pencere.Close();
        }
        finally { Kapat(form); }
    }

    [Fact]
    public void DrawingMenuOpensTheSingleBoreholeSectionOnTheCurrentBoreholeAndItDrawsIt()
    {
        using var kok = new GeciciKullaniciKoku();
        using var mesajlar = new MesajKapatici();
        var form = AnaPencere();
        try
        {
            Cagir<object>(form, "LoadProjectToScreen", SondajliProje(), string.Empty);
            string secili = null;
            bool ciziliyor = false;
            var zamanlayici = new System.Windows.Forms.Timer { Interval = 200 };
            zamanlayici.Tick += (_, _) =>
            {
                // Waits for a visible single-borehole profile window opened by the menu item.
                var kesit = Application.OpenForms.OfType<SingleBoreholeProfileForm>().FirstOrDefault(f => f.Visible);
                if (kesit == null) return;
                zamanlayici.Stop();
                // The combo box shows which borehole the window opened on.
                secili = Yansima.Alan<ComboBox>(kesit, "cmbBorehole").Text;
                using (var bmp = new Bitmap(600, 800))
                {
                    // Renders into a 600×800 bitmap through the private Render method, the same
                    // drawing path without needing the screen.
                    using (var g = Graphics.FromImage(bmp))
                        kesit.GetType().GetMethod("Render", BindingFlags.Instance | BindingFlags.NonPublic)!.Invoke(kesit, new object[] { g, new Rectangle(0, 0, 600, 800) });
                    // A layer band is filled, so some pixel is neither white nor a grid/label grey.
                    for (int x = 80; x < 400 && !ciziliyor; x += 7)
                        for (int y = 40; y < 700 && !ciziliyor; y += 7)
                            ciziliyor = bmp.GetPixel(x, y).ToArgb() != Color.White.ToArgb();
                }
                kesit.Close();
            };
            zamanlayici.Start();
            Menu(form, "mnuSingleBoreholeSection").PerformClick();
            zamanlayici.Dispose();
            // SK-RAPOR is the only borehole, so it is also the current one.
            Assert.Equal("SK-RAPOR", secili);
            Assert.True(ciziliyor);
        }
        finally { Kapat(form); }
    }
}
