/*
 * Drives the main window through its shoring workspace tab and checks the project model that each
 * user action changes. Each test opens a licensed MainForm and selects the tabShoring page. It
 * waits for the workspace field, finds a section control by walking the control tree, then clicks
 * buttons or sets inputs and checks the active section. Dialogs that these actions open are
 * answered by a Yanitlar instance created before the click, and its Yanitlanan list records the
 * order in which dialog types were answered.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BrireVio.Models;
using GeoShared;
using Iksa.Core.Domain;
using Iksa.Core.Services;
using Iksa.Core.Services.Drawing;
using Iksa.Ui;
using Iksa.Ui.Controls;
using Iksa.Ui.DesignerPilot;
using Xunit;

namespace BrireVio.Tests;

/// <summary>
/// More jobs of the excavation support workspace as the main window's İksa tab joins them:
/// sections, surcharges, seismic stage factors, jet-grout block, quantities, plan layout from DXF,
/// dossier photo, borehole layers into the soil page, strut buckling on the checks page.
/// </summary>
[Collection("Genel")]
public class Iksa3Tests
{
    /// <summary>
    /// The session grants both the Geo and Iksa modules with an hour remaining, and the form is
    /// shown so its handles and tabs exist; callers close it and dispose it through using.
    /// </summary>
    private static MainForm AnaPencere()
    {
        var lisans = new LicenseSession(new StoredSession("a@b.c", "t"),
            new SessionInfo { SessionRemainingSec = 3600, Role = "betaUser", Modules = new ModulesDto { Geo = 1, Iksa = 1 } });
        var form = new MainForm(lisans);
        form.Show();
        return form;
    }

    private static IksaWorkspaceControl IksaSekmesi(MainForm form)
    {
        var sekmeler = (TabControl)form.Controls.Find("tabMain", true).Single();
        sekmeler.SelectedTab = sekmeler.TabPages.Cast<TabPage>().Single(p => p.Name == "tabShoring");
        // The workspace field is filled only after the tab is selected, so the test polls for up
        // to 10 000 ms; the assertion fails rather than returning null if the field never appears.
        Assert.True(Yansima.Bekle(() => Yansima.Alan<IksaWorkspaceControl>(form, "_shoringWorkspace") != null, 10000));
        return Yansima.Alan<IksaWorkspaceControl>(form, "_shoringWorkspace");
    }

    /// <summary>
    /// Depth-first search that returns the root if it is a T, otherwise the first match among the
    /// children in Controls order, and null if nothing matches despite the null-forgiving operator.
    /// </summary>
    private static T Bul<T>(Control kok) where T : Control =>
        kok is T t ? t : kok.Controls.Cast<Control>().Select(Bul<T>).FirstOrDefault(c => c != null)!;

    /// <summary>Brings the page that holds the control to the front, as a user would before clicking in it.</summary>
    private static T Goster<T>(T c) where T : Control
    {
        // Walks up every ancestor, so nested tab pages are all selected, innermost first; DoEvents
        // lets the work those selections trigger run before the caller clicks.
        for (Control? p = c; p != null; p = p.Parent)
            if (p is TabPage sayfa && sayfa.Parent is TabControl sekmeler) sekmeler.SelectedTab = sayfa;
        Application.DoEvents();
        return c;
    }

    /// <summary>
    /// Answers the modal dialogs the job opens from a WinForms timer (so it runs inside the modal
    /// loop): Mono's file dialog gets <see cref="Dosya"/>, a dialog of a registered type its answer.
    /// Any modal window still open after 30 s is closed, so no test can hang.
    /// </summary>
    private sealed class Yanitlar : IDisposable
    {
        /// <summary>
        /// A WinForms timer ticks on the UI thread, so it keeps firing while ShowDialog pumps
        /// messages inside PerformClick.
        /// </summary>
        private readonly System.Windows.Forms.Timer _zamanlayici = new() { Interval = 100 };
        /// <summary>
        /// Started at construction, so the 30 s cut-off counts from when the answers were set up,
        /// not from when a dialog opened.
        /// </summary>
        private readonly Stopwatch _sure = Stopwatch.StartNew();
        private readonly System.Collections.Generic.List<(Func<Form, bool> Uyar, Action<Form> Yanit)> _yanitlar = new();
        /// <summary>
        /// Answered forms are remembered so that a dialog still visible while its queued answer
        /// runs is not answered a second time.
        /// </summary>
        private readonly System.Collections.Generic.HashSet<Form> _islenen = new();
        public string? Dosya { get; set; }
        /// <summary>
        /// File dialogs are recorded as FileDialog whatever their concrete type, so tests can
        /// compare the sequence with plain typeof values.
        /// </summary>
        public System.Collections.Generic.List<Type> Yanitlanan { get; } = new();

        public Yanitlar()
        {
            _zamanlayici.Tick += (_, _) =>
            {
                foreach (var f in Application.OpenForms.Cast<Form>().Where(f => f.Visible && !_islenen.Contains(f)).ToList())
                {
                    // A file dialog shows up as a nested DialogForm type, and its private owner
                    // field leads back to the FileDialog whose FileName must be set.
                    if (f.GetType().Name == "DialogForm" && f.GetType().DeclaringType == typeof(CommonDialog))
                    {
                        _islenen.Add(f);
                        Yanitlanan.Add(typeof(FileDialog));
                        var diyalog = (FileDialog)f.GetType().GetField("owner", BindingFlags.NonPublic | BindingFlags.Instance)!.GetValue(f)!;
                        // BeginInvoke queues the answer after the current tick, so the form is
                        // changed from its own message loop and not while OpenForms is being
                        // enumerated.
                        f.BeginInvoke(new Action(() =>
                        {
                            diyalog.FileName = Dosya;
                            typeof(FileDialog).GetField("disable_form_closed_event", BindingFlags.NonPublic | BindingFlags.Instance)!.SetValue(diyalog, true);
                            f.DialogResult = DialogResult.OK;
                        }));
                    }
                    else if (_yanitlar.FirstOrDefault(y => y.Uyar(f)).Yanit is { } yanit)
                    {
                        // Only the first registered matcher that accepts a form answers it; a form
                        // no matcher accepts is not marked and is checked again on every tick.
                        _islenen.Add(f);
                        Yanitlanan.Add(f.GetType());
                        f.BeginInvoke(new Action(() => yanit(f)));
                    }
                }
                // Once 30 000 ms have passed, every modal form is closed on each tick, so an
                // unmatched dialog makes the test fail on its assertions instead of hanging.
                if (_sure.ElapsedMilliseconds > 30000)
                    foreach (var f in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList()) f.Close();
            };
            _zamanlayici.Start();
        }

        /// <summary>
        /// Matches by runtime type, so subclasses of T are answered too; returning this lets
        /// registrations chain.
        /// </summary>
        public Yanitlar Ekle<T>(Action<T> yanit) where T : Form { _yanitlar.Add((f => f is T, f => yanit((T)f))); return this; }

        /// <summary>Answers every message box with the given button.</summary>
        public Yanitlar Mesajlar(DialogResult cevap) { _yanitlar.Add((f => f.GetType().Name.Contains("MessageBox"), f => f.DialogResult = cevap)); return this; }

        /// <summary>
        /// Stops polling; declaring the instance with using ensures it cannot answer dialogs
        /// belonging to later tests.
        /// </summary>
        public void Dispose() { _zamanlayici.Stop(); _zamanlayici.Dispose(); }
    }

    [Fact]
    public void SectionStripAddsAndCopiesFacesAndMakesTheNewOneActive()
    {
        // The user root and message catcher are created before the form, so using disposes the
        // form first and these two afterwards.
        using var kok = new GeciciKullaniciKoku();
        using var mesajlar = new MesajKapatici();
        using var form = AnaPencere();
        var alan = IksaSekmesi(form);
        var serit = Bul<SectionStripControl>(alan);
        // The height is set before copying, so the copy can be told apart from the default section
        // that the add button creates.
        alan.Proje.ActiveSection.Excavation.Height = 7.0;

        Yansima.Alan<Button>(serit, "_copyButton").PerformClick();
        Yansima.Alan<Button>(serit, "_addButton").PerformClick();

        // Copy and add each create one section, giving three; the last one added becomes active
        // and all three carry distinct numbers.
        Assert.Equal(3, alan.Proje.Sections.Count);
        Assert.Equal(7.0, alan.Proje.Sections[1].Excavation.Height);
        Assert.Same(alan.Proje.Sections[2], alan.Proje.ActiveSection);
        Assert.Equal(3, alan.Proje.Sections.Select(s => s.Number).Distinct().Count());
        form.Close();
    }

    [Fact]
    public void SurchargePageAddsAUniformLoadToTheActiveSection()
    {
        using var kok = new GeciciKullaniciKoku();
        using var mesajlar = new MesajKapatici();
        using var form = AnaPencere();
        var alan = IksaSekmesi(form);
        var sayfa = Goster(Bul<SurchargeSectionControl>(alan));

        Yansima.Alan<Button>(sayfa, "_addUniformButton").PerformClick();

        var yuk = Assert.Single(alan.Proje.ActiveSection.Surcharges);
        Assert.Equal(SurchargeType.Uniform, yuk.Type);
        // The grid's new-row placeholder is excluded, so exactly one committed row must mirror the
        // single load.
        Assert.Equal(1, Yansima.Alan<DataGridView>(sayfa, "_uniformGrid").Rows.Cast<DataGridViewRow>().Count(r => !r.IsNewRow));
        form.Close();
    }

    [Fact]
    public void StagesPageComputesSeismicFactorsFromSds()
    {
        using var kok = new GeciciKullaniciKoku();
        using var mesajlar = new MesajKapatici();
        using var form = AnaPencere();
        var alan = IksaSekmesi(form);
        var sayfa = Bul<SystemStagesSectionControl>(alan);
        alan.Proje.ActiveSection.Excavation.Height = 6.0;
        // Stages are rebuilt for the new height before counting, so any later change in the count
        // comes only from the seismic settings.
        alan.Proje.ActiveSection.RebuildStages(alan.Proje.AnalysisOptions);
        int asamalar = alan.Proje.ActiveSection.Stages.Count;

        Yansima.Alan<CheckBox>(sayfa, "_earthquakeEnabled").Checked = true;
        Yansima.Alan<CheckBox>(sayfa, "_autoKhKv").Checked = true;
        Yansima.Alan<NumericUpDown>(sayfa, "_sds").Value = 1.2m;

        var beklenen = SeismicDesignFactors.KhFor(alan.Proje, alan.Proje.ActiveSection);
        Assert.True(alan.Proje.AnalysisOptions.Kh > 0);
        // The expected factor is rounded to two places, the same precision the comparison uses.
        Assert.Equal(Math.Round(beklenen.Kh, 2), alan.Proje.AnalysisOptions.Kh, 2);
        // Enabling earthquake adds exactly one stage to those built for 6 m.
        Assert.Equal(asamalar + 1, alan.Proje.ActiveSection.Stages.Count);
        form.Close();
    }

    [Fact]
    public void JetGroutButtonWritesTheBlockIntoTheSection()
    {
        using var kok = new GeciciKullaniciKoku();
        using var mesajlar = new MesajKapatici();
        using var form = AnaPencere();
        var alan = IksaSekmesi(form);
        var duvar = Goster(Bul<WallSectionControl>(alan));
        // The answer is registered before the click, because the dialog blocks inside PerformClick
        // until it closes.
        using var yanit = new Yanitlar().Ekle<JetGroutBlokDialog>(d =>
        {
            Yansima.Alan<CheckBox>(d, "_var").Checked = true;
            Yansima.Alan<NumericUpDown>(d, "_derinlik").Value = 3.5m;
            ((Button)d.AcceptButton).PerformClick();
        });

        Yansima.Alan<Button>(duvar, "btnJetGrout").PerformClick();

        // Only the jet grout dialog was answered, so no message box or other dialog appeared along
        // the way.
        Assert.Equal(new[] { typeof(JetGroutBlokDialog) }, yanit.Yanitlanan);
        Assert.True(alan.Proje.ActiveSection.JetBlok.Var);
        Assert.Equal(3.5, alan.Proje.ActiveSection.JetBlok.DerinlikM);
        form.Close();
    }

    [Fact]
    public void DeeperExcavationKeepsTheFrontWaterBelowItsSurface()
    {
        using var kok = new GeciciKullaniciKoku();
        using var mesajlar = new MesajKapatici();
        using var form = AnaPencere();
        var alan = IksaSekmesi(form);
        var kazi = Goster(Bul<ExcavationSectionControl>(alan));
        Yansima.Alan<CheckBox>(kazi, "_hasWater").Checked = true;
        Yansima.Alan<NumericUpDown>(kazi, "_front").Value = 1.5m;

        // Front water depth follows the excavation height: with 1.5 m entered and the height
        // raised to 8 m, the stored depth is 8 + 1.5 = 9.5 m.
        Yansima.Alan<NumericUpDown>(kazi, "_height").Value = 8m;

        Assert.Equal(8.0 + 1.5, alan.Proje.ActiveSection.Excavation.FrontWaterDepth, 6);
        form.Close();
    }

    [Fact]
    public void QuantitiesPageTakesOffTheSection()
    {
        using var kok = new GeciciKullaniciKoku();
        using var mesajlar = new MesajKapatici();
        using var form = AnaPencere();
        var alan = IksaSekmesi(form);
        // An anchor at 3.0 m gives the anchor output something to list.
        alan.Proje.ActiveSection.Anchors.Add(AnchorModel.CreateDefault(1, 3.0));
        var metraj = Goster(Bul<MetrajSectionControl>(alan));

        metraj.RunAllCalculations();

        Assert.NotEqual("", Yansima.Alan<RichTextBox>(metraj, "txtOutPile").Text);
        Assert.Matches(@"\d", Yansima.Alan<RichTextBox>(metraj, "txtOutAnchor").Text);
        form.Close();
    }

    [Fact]
    public void PileQuantitiesGiveBarLinesInKilograms()
    {
        using var kok = new GeciciKullaniciKoku();
        using var mesajlar = new MesajKapatici();
        using var form = AnaPencere();
        var alan = IksaSekmesi(form);
        var metraj = Goster(Bul<MetrajSectionControl>(alan));
        var tasarim = Bul<ConcreteSteelDesignSectionControl>(alan);
        alan.Proje.ActiveSection.WallType = WallType.BoredPile;

        // The private pile take-off is called directly with the active section and the design
        // page.
        var sonuc = (Iksa.Core.Services.ConcreteDesign.PileTakeoffResult)typeof(MetrajSectionControl)
            .GetMethod("HesapPile", BindingFlags.NonPublic | BindingFlags.Instance)!
            .Invoke(metraj, new object[] { alan.Proje.ActiveSection, tasarim })!;

        var demirler = sonuc.Items.Where(i => i.WeightKg > 0).ToList();
        Assert.NotEmpty(demirler);
        // Bar lines are counted in kilograms, so each line's quantity must equal its weight to six
        // places.
        Assert.All(demirler, i => Assert.Equal(i.WeightKg, i.Quantity, 6));
        form.Close();
    }

    [Fact]
    public void PlanLayoutFromADxfLineBecomesAFacePart()
    {
        using var kok = new GeciciKullaniciKoku();
        using var mesajlar = new MesajKapatici();
        using var form = AnaPencere();
        var alan = IksaSekmesi(form);
        var plan = Goster(Bul<PlanSectionControl>(alan));
        string yol = Path.Combine(kok.Kok, "plan.dxf");
        // The file holds one LINE entity running from x 0.0 to 24.0, which the face length check
        // at the end expects back.
        File.WriteAllText(yol, "0\nSECTION\n2\nHEADER\n9\n$INSUNITS\n70\n6\n0\nENDSEC\n0\nSECTION\n2\nENTITIES\n"
            + "0\nLINE\n8\nCEPHE\n10\n0.0\n20\n0.0\n11\n24.0\n21\n0.0\n0\nENDSEC\n0\nEOF\n");
        // The file dialog gets the path, then the unit and face dialogs are accepted with their
        // default choices.
        using var yanit = new Yanitlar { Dosya = yol }
            .Ekle<CizimBirimiDialog>(d => ((Button)d.AcceptButton).PerformClick())
            .Ekle<CepheSecimDialog>(d => ((Button)d.AcceptButton).PerformClick());
        Yansima.Alan<Button>(plan, "_btnDxfAc").PerformClick();
        var cizim = Yansima.Alan<CizimOkumaSonucu>(plan, "_cizim");
        Assert.NotNull(cizim);

        // What the canvas raises (CizgiSecildi) when the user clicks the line in selection mode.
        typeof(PlanSectionControl).GetMethod("CepheSecimDialoguAc", BindingFlags.NonPublic | BindingFlags.Instance)!
            .Invoke(plan, new object?[] { null, cizim.Dogrular.Single() });

        // The recorded order shows the open, unit and face dialogs each appeared once and in that
        // order.
        Assert.Equal(new[] { typeof(FileDialog), typeof(CizimBirimiDialog), typeof(CepheSecimDialog) }, yanit.Yanitlanan);
        var parca = Assert.Single(alan.Proje.Plan.Parcalar);
        Assert.Equal(alan.Proje.ActiveSection.Number, parca.CepheNo);
        // The face length equals the line's 24 units to three places.
        Assert.Equal(24.0, alan.Proje.Plan.CepheBoyu(parca.CepheNo), 3);
        form.Close();
    }

    [Fact]
    public void DossierPhotoStopsAtItsHiddenImageTypeText()
    {
        using var kok = new GeciciKullaniciKoku();
        using var mesajlar = new MesajKapatici();
        using var form = AnaPencere();
        var alan = IksaSekmesi(form);
        var panel = Yansima.Alan<PhotoPanel>(Bul<DossierSectionControl>(alan), "extraPhotoPanel");
        var foto = Yansima.Alan<Button>(panel, "btnAdd");
        string yol = Path.Combine(kok.Kok, "foto.jpg");
        // A real 40 by 30 JPEG is written so the file dialog returns a readable image.
        using (var bmp = new System.Drawing.Bitmap(40, 30)) bmp.Save(yol, System.Drawing.Imaging.ImageFormat.Jpeg);
        using var yanit = new Yanitlar { Dosya = yol };
        Goster(panel);

        foto.PerformClick();

        // PhotoPanel.cs:103 looks the JPEG encoder up by MetinKatalogu.ImageJpeg(), an empty hidden text.
        Assert.Equal(new[] { typeof(FileDialog) }, yanit.Yanitlanan);
        Assert.False(alan.Proje.Dossier.SitePlanImage.HasImage);
        Assert.Contains(mesajlar.Metinler, m => m.Contains("matching element"));
        form.Close();
    }

    [Fact]
    public void SoilPageTakesTheBoreholeLayersIntoTheSection()
    {
        using var kok = new GeciciKullaniciKoku();
        // Message boxes are answered Yes here instead of using MesajKapatici, and the check at the
        // end expects at least one dialog.
        using var yanit = new Yanitlar().Mesajlar(DialogResult.Yes);
        using var form = AnaPencere();
        // Layers are added to the first borehole before the workspace is fetched.
        var sondaj = Yansima.Alan<ProjectData>(form, "_project").Boreholes.First();
        sondaj.Layers.Add(new BrireVio.Models.SoilLayer { TopElevation = 0, BottomElevation = 4, SoilCode = "CL", FrictionAngle = 22, Cohesion = 1.5M });
        sondaj.Layers.Add(new BrireVio.Models.SoilLayer { TopElevation = 4, BottomElevation = 20, SoilCode = "SW", FrictionAngle = 36, Cohesion = 0 });
        var alan = IksaSekmesi(form);
        var zemin = Goster(Bul<SoilSectionControl>(alan));

        Yansima.Alan<Button>(zemin, "sevkButonu").PerformClick();

        var katmanlar = alan.Proje.ActiveSection.SoilLayers;
        // Thicknesses come from the elevation differences: 4 - 0 = 4 and 20 - 4 = 16.
        Assert.Equal(new[] { 4.0, 16.0 }, katmanlar.Select(k => k.Thickness));
        Assert.Equal(new[] { 22.0, 36.0 }, katmanlar.Select(k => k.FrictionAngle));
        Assert.NotEmpty(yanit.Yanitlanan);
        form.Close();
    }

    [Fact]
    public void ChecksPageRunsTheStrutBucklingCheckAfterTheAnalysis()
    {
        using var kok = new GeciciKullaniciKoku();
        using var mesajlar = new MesajKapatici();
        // The dialog is confirmed when its confirm button is enabled and cancelled otherwise, so
        // the flow never waits on it.
        using var yanit = new Yanitlar().Ekle<InputCheckDialog>(d =>
        {
            var onay = Yansima.Alan<Button>(d, "_confirmButton");
            (onay.Enabled ? onay : Yansima.Alan<Button>(d, "_cancelButton")).PerformClick();
        });
        using var form = AnaPencere();
        var alan = IksaSekmesi(form);
        var kesit = alan.Proje.ActiveSection;
        kesit.WallType = WallType.BoredPile;
        kesit.Excavation.Height = 8.0;
        kesit.Wall.Height = 16.0;
        kesit.Struts.Add(StrutModel.CreateDefault(1, 3.0));
        kesit.RebuildStages(alan.Proje.AnalysisOptions);
        // The private strip-changed handler is invoked so the workspace picks up the edited
        // section before the analysis runs.
        typeof(IksaWorkspaceControl).GetMethod("OnSectionStripChanged", BindingFlags.NonPublic | BindingFlags.Instance)!.Invoke(alan, null);
        alan.SizmaIcinAnalizKos();
        var kontroller = Bul<ChecksSectionControl>(alan);

        kontroller.RunAllChecks();

        var satirlar = Yansima.Alan<DataGridView>(kontroller, "_grid").Rows.Cast<DataGridViewRow>().Select(r => string.Join(" ", r.Cells.Cast<DataGridViewCell>().Select(c => c.Value))).ToList();
        // The strut label follows the current culture's decimal separator, so both the point and
        // the comma form are accepted.
        Assert.Contains(satirlar, r => r.Contains("Dikme 1 (3.00 m)") || r.Contains("Dikme 1 (3,00 m)"));
        form.Close();
    }
}
