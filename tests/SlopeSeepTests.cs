/*
 * Checks the slope, seepage and retaining-wall modules as they sit inside the main window, plus a
 * few calculation helpers called directly. Each window test builds a MainForm with AnaPencere and
 * starts a Pencereler timer that answers dialogs while the test runs. It then reaches private
 * fields and handlers by name through Al and Cagir, and closes every window with Kapat in a
 * finally block. Round-trip tests save through the window's own SaveProject, load the file into a
 * second window with LoadProjectToScreen, and compare the reloaded model with the first. The last
 * three tests call the report bridge, the contour tools and the shear routines with fixed numbers
 * and check the exact results.
 */
using System.Text.Json;
using BrireVio.Models;
using BrireVio.RetainingStructures;
using GeoShared;
using Renvefen.Core;
using Renvefen.Ui;
using Xunit;

namespace BrireVio.Tests;

/// <summary>
/// Slope, seepage and retaining walls as the main window joins them:
/// the module tabs, the host data, the way back to excavation support and the project file.
/// </summary>
[Collection("Genel")]
public sealed class SlopeSeepTests
{
    /// <summary>
    /// Answers every dialog that opens while it lives: message boxes get Yes where they ask
    /// (otherwise they are closed), the given handler may take other windows, the rest are closed.
    /// </summary>
    private sealed class Pencereler : IDisposable
    {
        /// <summary>
        /// A WinForms timer ticks on the UI thread, and only while that thread pumps messages.
        /// Ticks therefore arrive inside a dialog's modal loop or during Application.DoEvents,
        /// which is when a dialog needs an answer.
        /// </summary>
        private readonly System.Windows.Forms.Timer _z = new() { Interval = 100 };
        /// <summary>
        /// Texts of every dialog the timer handled, in the order it handled them. Tests assert on
        /// these to prove that a message was shown, or that none was.
        /// </summary>
        public List<string> Metinler { get; } = new();
        /// <summary>
        /// Optional handler for windows that are not message boxes. Returning true means it took
        /// the window and the timer leaves it open; false or no handler lets a modal window be
        /// recorded and closed.
        /// </summary>
        public Func<Form, bool>? Isle;

        /// <summary>
        /// The main window is passed in so the timer never closes it.
        /// </summary>
        public Pencereler(Form ana)
        {
            _z.Tick += (_, _) =>
            {
                // The open-form collection is copied with ToList because closing a form inside the
                // loop changes Application.OpenForms.
                foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                {
                    // Only visible top-level windows other than the main window are treated as
                    // dialogs; hidden forms and child forms are skipped.
                    if (f == ana || !f.Visible || !f.TopLevel) continue;
                    if (f.GetType().Name.Contains("MessageBox"))
                    {
                        // The message body is read from a private field by reflection. If that
                        // field is absent or not a string, the caption is recorded instead.
                        var alan = f.GetType().GetField("msgbox_text", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
                        Metinler.Add(alan?.GetValue(f) as string ?? f.Text);
                        // The '&' mnemonic is stripped, so a button labelled "&Yes" matches. A box
                        // without a Yes button, for example one with only OK, is closed instead.
                        var evet = Dugmeler(f).FirstOrDefault(b => b.Text.Replace("&", "") == "Yes");
                        if (evet != null) evet.PerformClick(); else f.Close();
                    }
                    else if (Isle?.Invoke(f) != true && f.Modal)
                    {
                        // A modal window the handler did not take is recorded with all its texts,
                        // parent first and joined by " | ", and then closed so its modal loop
                        // returns.
                        Metinler.Add(string.Join(" | ", Yazilar(f)));
                        f.Close();
                    }
                }
            };
            _z.Start();
        }

        /// <summary>
        /// Depth-first walk over the control tree, yielding the parent before its children and
        /// skipping empty texts.
        /// </summary>
        private static IEnumerable<string> Yazilar(Control c)
        {
            if (!string.IsNullOrEmpty(c.Text)) yield return c.Text;
            foreach (Control alt in c.Controls)
                foreach (var y in Yazilar(alt)) yield return y;
        }

        /// <summary>
        /// Yields every Button anywhere below the control at any depth; the control itself is not
        /// tested.
        /// </summary>
        private static IEnumerable<Button> Dugmeler(Control c)
        {
            foreach (Control alt in c.Controls)
            {
                if (alt is Button b) yield return b;
                foreach (var x in Dugmeler(alt)) yield return x;
            }
        }

        /// <summary>
        /// Once the timer is stopped, no more dialogs are answered. Tests dispose it through using,
        /// after their finally blocks have closed the windows.
        /// </summary>
        public void Dispose()
        {
            _z.Stop();
            _z.Dispose();
        }
    }

    private static MainForm AnaPencere()
    {
        // The session reports an hour remaining and sets every module flag in ModulesDto to 1.
        var lisans = new LicenseSession(new StoredSession("a@b.c", "t"),
            new SessionInfo { SessionRemainingSec = 3600, Role = "betaUser",
                              Modules = new ModulesDto { Geo = 1, Iksa = 1, Ist = 1, Jet = 1, Kazik = 1, Leak = 1, Renvefen = 1, VeriR = 1, ZeminD = 1 } });
        var form = new MainForm(lisans);
        // The window is shown without a modal loop, so the test thread keeps running and drives it
        // directly.
        form.Show();
        return form;
    }

    /// <summary>
    /// Reads a private member by name through Yansima.Alan, typed as T.
    /// </summary>
    private static T Al<T>(object o, string ad) => Yansima.Alan<T>(o, ad);

    /// <summary>
    /// Calls a private instance method by name. A missing method fails at the '!' with a
    /// NullReferenceException. An exception thrown inside the method reaches the test wrapped in
    /// TargetInvocationException.
    /// </summary>
    private static object? Cagir(object o, string ad, params object?[] a) =>
        o.GetType().GetMethod(ad, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)!.Invoke(o, a);

    /// <summary>
    /// Opens a module by making its tab page, itself held in a private field, the selected page of
    /// tabMain.
    /// </summary>
    private static void SekmeSec(MainForm form, string sekme) =>
        Al<TabControl>(form, "tabMain").SelectedTab = Al<TabPage>(form, sekme);

    /// <summary>Saves through the main window's own save, then opens the file in a second main window.</summary>
    private static MainForm KaydetVeYenidenAc(MainForm form, string kok)
    {
        // The project file is written under the temporary root, so nothing outside it is touched.
        string yol = Path.Combine(kok, "p.geos");
        Cagir(form, "SaveProject", yol);
        Assert.True(File.Exists(yol));
        // Deserialises with the window's own _jsonOptions, so the file is read back with the same
        // settings SaveProject wrote it with.
        var proje = JsonSerializer.Deserialize<ProjectData>(File.ReadAllText(yol), Al<JsonSerializerOptions>(form, "_jsonOptions"))!;
        // A fresh window is used so the loaded state cannot come from the first window's memory.
        var ikinci = AnaPencere();
        Cagir(ikinci, "LoadProjectToScreen", proje, yol);
        return ikinci;
    }

    /// <summary>
    /// Called from finally blocks, so it runs even after a failed assertion. The two private flags
    /// are set to false first, then the window is closed and disposed.
    /// </summary>
    private static void Kapat(MainForm form)
    {
        typeof(MainForm).GetField("_dirty", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)!.SetValue(form, false);
        typeof(MainForm).GetField("_uploadIsPermitted", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)!.SetValue(form, false);
        form.Close();
        form.Dispose();
    }

    /// <summary>
    /// Pre-order walk over every control below the root; the root itself is not yielded.
    /// </summary>
    private static IEnumerable<Control> Denetimler(Control kok)
    {
        foreach (Control c in kok.Controls)
        {
            yield return c;
            foreach (var alt in Denetimler(c)) yield return alt;
        }
    }

    /// <summary>
    /// Collects tool-strip items found anywhere below the root. These are the items of each
    /// ToolStrip control and, through AltOgeler, their drop-down items at any depth, so a toolbar
    /// command can be found by its text.
    /// </summary>
    private static IEnumerable<ToolStripItem> Ogeler(Control kok)
    {
        foreach (Control c in kok.Controls)
        {
            if (c is ToolStrip serit)
                foreach (ToolStripItem o in serit.Items)
                    foreach (var alt in AltOgeler(o)) yield return alt;
            foreach (var o in Ogeler(c)) yield return o;
        }
    }

    /// <summary>
    /// Yields the item first, then its drop-down descendants depth-first.
    /// </summary>
    private static IEnumerable<ToolStripItem> AltOgeler(ToolStripItem o)
    {
        yield return o;
        if (o is ToolStripDropDownItem d)
            foreach (ToolStripItem alt in d.DropDownItems)
                foreach (var x in AltOgeler(alt)) yield return x;
    }

    // ==================== ŞEV ====================

    [Fact]
    public void SlopeTabTakesHostSoilsFindsAFactorOfSafetyAndReloadsFromTheProjectFile()
    {
        // Temporary root whose Kok path receives the saved project file. It is disposed after the
        // windows and the dialog timer.
        using var kok = new GeciciKullaniciKoku();
        var form = AnaPencere();
        var ikinci = (MainForm?)null;
        using var pencereler = new Pencereler(form);
        try
        {
            // Layers are added straight to the live project's first borehole, so the slope module
            // finds host soils when bwg is clicked.
            var proje = Al<ProjectData>(form, "_project");
            // Two layers: clay from 0 to 6 with φ 22 and c 1.5, then silty sand from 6 to 20 with
            // φ 32 and c 0.2.
            proje.Boreholes[0].Layers.Add(new Models.SoilLayer { TopElevation = 0, BottomElevation = 6, SoilCode = "CL", Description = "Kil", FrictionAngle = 22, Cohesion = 1.5m });
            proje.Boreholes[0].Layers.Add(new Models.SoilLayer { TopElevation = 6, BottomElevation = 20, SoilCode = "SM", Description = "Siltli kum", FrictionAngle = 32, Cohesion = 0.2m });

            SekmeSec(form, "tabSlope");
            var modul = Al<RenvefenModulControl>(form, "_slopeWorkspace");
            var kesit = modul.Kesit;
            // The sample model is loaded through its toolbar item, which is found by its localised
            // text.
            Ogeler(kesit).First(o => o.Text == Renvefen.Core.Uygulama.U.T.SampleModel.S).PerformClick();
            // Material 3 of the sample is kept before bwg replaces the list, so it can be added
            // back below.
            var yapi = kesit.Durum.Materials[3];
            Al<Button>(kesit, "bwg").PerformClick();
            // After bwg the list holds exactly the two layer descriptions, in layer order. Every
            // region's material index is reset to -1.
            Assert.Equal(new[] { "Kil", "Siltli kum" }, kesit.Durum.Materials.Select(m => m.Name));
            // φ of the first material is compared to 3 decimals.
            Assert.Equal(22, kesit.Durum.Materials[0].FrictionAngle, 3);
            Assert.All(kesit.Durum.Regions, r => Assert.Equal(-1, r.MaterialIndex));

            // The sample's structure block keeps its own material; the soil regions take the host soils.
            kesit.Durum.Materials.Add(yapi);
            // Every region except surcharge is reassigned. Park regions take 2, the kept material.
            // Other regions go by centroid: a centroid Y of -3 gives 0 (Kil) and -12 gives 1
            // (Siltli kum).
            foreach (var r in kesit.Durum.Regions.Where(r => r.Kind != RegionKind.Surcharge))
                kesit.Durum.AssignRegion(r, r.Kind, r.Kind == RegionKind.Park ? 2 : r.CentroidY > -8 ? 0 : 1);
            Ogeler(kesit).First(o => o.Text == Renvefen.Core.Uygulama.U.T.Analyze.S).PerformClick();
            // The search result is read from the control's private field bru.
            var sonuc = Al<SearchResult>(kesit, "bru");
            // Only a plausible range, 0.5 to 10, is asserted for the factor of safety, not an
            // exact value.
            Assert.True(sonuc.Critical!.FactorOfSafety > 0.5 && sonuc.Critical.FactorOfSafety < 10);

            // Saves and reloads; the reloaded slope state must match the edited one.
            ikinci = KaydetVeYenidenAc(form, kok.Kok);
            SekmeSec(ikinci, "tabSlope");
            var geri = Al<RenvefenModulControl>(ikinci, "_slopeWorkspace").Kesit.Durum;
            Assert.Equal(kesit.Durum.Materials.Select(m => m.Name), geri.Materials.Select(m => m.Name));
            Assert.Equal(kesit.Durum.Regions.Count, geri.Regions.Count);
            // Material indexes are compared region by region in order, so the assignment made
            // above must survive the project file.
            Assert.Equal(kesit.Durum.Regions.Select(r => r.MaterialIndex), geri.Regions.Select(r => r.MaterialIndex));
        }
        finally
        {
            // ikinci is still null if the test failed before the reload.
            if (ikinci != null) Kapat(ikinci);
            Kapat(form);
        }
    }

    [Fact]
    public void SlopeSoilTransferWithoutBoreholeLayersIsReportedAndKeepsTheMaterials()
    {
        using var kok = new GeciciKullaniciKoku();
        var form = AnaPencere();
        using var pencereler = new Pencereler(form);
        try
        {
            // Unlike the test above, no layers are added to the project before the transfer.
            SekmeSec(form, "tabSlope");
            var kesit = Al<RenvefenModulControl>(form, "_slopeWorkspace").Kesit;
            Ogeler(kesit).First(o => o.Text == Renvefen.Core.Uygulama.U.T.SampleModel.S).PerformClick();
            var once = kesit.Durum.Materials.Select(m => m.Name).ToList();
            Al<Button>(kesit, "bwg").PerformClick();
            // Waits up to 3000 ms for the timer to record a dialog; that message must mention
            // "tabaka".
            Assert.True(Yansima.Bekle(() => pencereler.Metinler.Count > 0, 3000));
            Assert.Contains(pencereler.Metinler, m => m.Contains("tabaka"));
            // The material names after the failed transfer equal the ones taken right after the
            // sample loaded.
            Assert.Equal(once, kesit.Durum.Materials.Select(m => m.Name));
        }
        finally { Kapat(form); }
    }
    // ==================== SIZMA ====================

    private static QuadeLin.Garnerex.Fem.SizmaSonucu? SizmaCoz(QuadeLin.Garnerex.Ui.MainForm sizma)
    {
        // Subscribes to Cozuldu, invokes the private handler Coz with a null sender, and waits up
        // to 180000 ms for the event. If the event never fires in that time, the method returns
        // null, which the callers assert against.
        var sekme = Al<QuadeLin.Garnerex.Ui.Sekmeler.AnalizSekmesi>(sizma, "analizSekmesi");
        QuadeLin.Garnerex.Fem.SizmaSonucu? sonuc = null;
        sekme.Cozuldu += s => sonuc = s;
        Cagir(sekme, "Coz", null, EventArgs.Empty);
        Yansima.Bekle(() => sonuc != null, 180000);
        return sonuc;
    }

    /// <summary>
    /// Finds the single item under mnuReportDrawing whose text is the current language's form of
    /// the transfer command. Single throws if none or more than one matches.
    /// </summary>
    private static ToolStripItem SizmadanIksayaOgesi(MainForm form) =>
        ((ToolStripDropDownItem)Al<ToolStripItem>(form, "mnuReportDrawing")).DropDownItems.Cast<ToolStripItem>()
            .Single(o => o.Text == QuadeLin.Ortak.OrtakDil.Sec("Sızma sonucunu İksa'ya aktar", "Send seepage result to shoring"));

    [Fact]
    public void SeepageTabTakesARetainingWallSectionFromTheHostAndSolvesIt()
    {
        using var kok = new GeciciKullaniciKoku();
        var form = AnaPencere();
        using var pencereler = new Pencereler(form);
        try
        {
            // The retaining tab is visited first. The name of its first wall alternative is what
            // the seepage import must carry over.
            SekmeSec(form, "tabRetaining");
            var duvar = Al<ProjectData>(form, "_project").RetainingStructures!.Alternatives[0];

            SekmeSec(form, "tabSizma");
            var sizma = Al<QuadeLin.Garnerex.Ui.MainForm>(form, "_garnerexModul");
            // Handler for the import window. It selects the source whose code is Dayanma, clicks
            // transfer, and returns true so the timer does not also close the window.
            pencereler.Isle = f =>
            {
                if (f is not QuadeLin.Garnerex.Ui.VeriAktarPenceresi v) return false;
                var moduller = Al<List<QuadeLin.Garnerex.Kopru.GarnerexKaynakModulu>>(v, "moduller");
                Al<ComboBox>(v, "kaynakSecici").SelectedIndex = moduller.FindIndex(m => m.Kod == QuadeLin.Garnerex.Kopru.GarnerexKaynakModulKodu.Dayanma);
                Al<Button>(v, "aktarDugmesi").PerformClick();
                return true;
            };
            // The last button of the step panel opens the import window, which the handler above
            // answers while it runs modally.
            Al<FlowLayoutPanel>(sizma, "adimPaneli").Controls.OfType<Button>().Last().PerformClick();
            var proje = Al<QuadeLin.Garnerex.Proje.GarnerexProjeModeli>(sizma, "_proje");
            // The seepage project records where its section came from: the module code and the
            // wall's name.
            Assert.Equal(QuadeLin.Garnerex.Kopru.GarnerexKaynakModulKodu.Dayanma, proje.AktarimKaynagi?.Modul);
            Assert.Equal(duvar.Name, proje.AktarimKaynagi!.OgeAdi);
            Assert.True(proje.Kesit.GeometriVar);
            Assert.NotEmpty(proje.Kesit.Malzemeler);

            var sonuc = SizmaCoz(sizma);
            Assert.NotNull(sonuc);
            // On failure, the solver's notes become the assertion message.
            Assert.True(sonuc!.Basarili, string.Join("; ", sonuc.Notlar));
        }
        finally { Kapat(form); }
    }

    [Fact]
    public void SeepageResultGoesBackToShoringAndReloadsFromTheProjectFile()
    {
        using var kok = new GeciciKullaniciKoku();
        var form = AnaPencere();
        using var pencereler = new Pencereler(form);
        MainForm? ikinci = null;
        try
        {
            SekmeSec(form, "tabSizma");
            var sizma = Al<QuadeLin.Garnerex.Ui.MainForm>(form, "_garnerexModul");
            // A menu item of the seepage module fills the section used below. OzgulDepolama1M is
            // then set to 1e-4 on every material before solving.
            Al<ToolStripMenuItem>(sizma, "geo5IksaMenu").PerformClick();
            var proje = Al<QuadeLin.Garnerex.Proje.GarnerexProjeModeli>(sizma, "_proje");
            foreach (var m in proje.Kesit.Malzemeler) m.OzgulDepolama1M = 1e-4;
            var sonuc = SizmaCoz(sizma);
            Assert.NotNull(sonuc);
            Assert.True(sonuc!.Basarili, string.Join("; ", sonuc.Notlar));

            // The transfer moves the solved result into the shoring workspace's active section.
            // That section then has groundwater, a SizmaSu with at least one stage, and Kullan
            // set.
            SizmadanIksayaOgesi(form).PerformClick();
            var cephe = Al<global::Iksa.Ui.IksaWorkspaceControl>(form, "_shoringWorkspace").Proje.ActiveSection;
            Assert.True(cephe.Excavation.HasGroundwater);
            Assert.NotNull(cephe.SizmaSu);
            Assert.NotEmpty(cephe.SizmaSu!.Asamalar);
            Assert.True(cephe.SizmaSu.Kullan);

            // After the reload, region counts, material names and the shoring section's stage
            // count must all match. The '?.' makes a missing SizmaSu fail the equality instead of
            // throwing.
            ikinci = KaydetVeYenidenAc(form, kok.Kok);
            SekmeSec(ikinci, "tabSizma");
            var geri = Al<QuadeLin.Garnerex.Proje.GarnerexProjeModeli>(Al<QuadeLin.Garnerex.Ui.MainForm>(ikinci, "_garnerexModul"), "_proje");
            Assert.Equal(proje.Kesit.Bolgeler.Count, geri.Kesit.Bolgeler.Count);
            Assert.Equal(proje.Kesit.Malzemeler.Select(m => m.Ad), geri.Kesit.Malzemeler.Select(m => m.Ad));
            SekmeSec(ikinci, "tabShoring");
            var geriCephe = Al<global::Iksa.Ui.IksaWorkspaceControl>(ikinci, "_shoringWorkspace").Proje.ActiveSection;
            Assert.Equal(cephe.SizmaSu.Asamalar.Count, geriCephe.SizmaSu?.Asamalar.Count);
        }
        finally
        {
            if (ikinci != null) Kapat(ikinci);
            Kapat(form);
        }
    }

    [Fact]
    public void SeepageWithNoClosedDomainIsReportedAndNothingGoesToShoring()
    {
        using var kok = new GeciciKullaniciKoku();
        var form = AnaPencere();
        using var pencereler = new Pencereler(form);
        try
        {
            SekmeSec(form, "tabSizma");
            var sizma = Al<QuadeLin.Garnerex.Ui.MainForm>(form, "_garnerexModul");
            // Nothing is loaded or imported before solving, so the solver reports failure with at
            // least one note.
            var sonuc = SizmaCoz(sizma);
            Assert.NotNull(sonuc);
            Assert.False(sonuc!.Basarili);
            Assert.NotEmpty(sonuc.Notlar);
            // With no successful result, CiktiyiMetneYaz returns null.
            Assert.Null(sizma.CiktiyiMetneYaz());

            // The transfer then only shows a message. The shoring workspace field is still null
            // afterwards.
            SizmadanIksayaOgesi(form).PerformClick();
            Assert.True(Yansima.Bekle(() => pencereler.Metinler.Count > 0, 3000));
            Assert.Null(Al<global::Iksa.Ui.IksaWorkspaceControl?>(form, "_shoringWorkspace"));
        }
        finally { Kapat(form); }
    }
    // ==================== DAYANMA ====================

    [Fact]
    public void RetainingTabAddsAWallTakesHostSoilsAnalysesAndReloadsFromTheProjectFile()
    {
        using var kok = new GeciciKullaniciKoku();
        var form = AnaPencere();
        MainForm? ikinci = null;
        using var pencereler = new Pencereler(form);
        try
        {
            var proje = Al<ProjectData>(form, "_project");
            // A single clay-sand layer from 0 to 12 with φ 30 and c 0.5; its description is what
            // the wall should import.
            proje.Boreholes[0].Layers.Add(new Models.SoilLayer { TopElevation = 0, BottomElevation = 12, SoilCode = "SC", Description = "Killi kum", FrictionAngle = 30, Cohesion = 0.5m });

            SekmeSec(form, "tabRetaining");
            var duvarlar = Al<RetainingWorkspaceControl>(form, "_retainingWorkspace");
            // The count is taken before the menu click so the test can check that exactly one
            // alternative is added.
            int once = proje.RetainingStructures!.Alternatives.Count;
            Al<ToolStripMenuItem>(duvarlar, "mnuYeniAlternatif").PerformClick();
            // The new alternative is the last in the list, becomes the active one, and is of Stone
            // type.
            var duvar = proje.RetainingStructures.Alternatives.Last();
            Assert.Equal(once + 1, proje.RetainingStructures.Alternatives.Count);
            Assert.Equal(duvar.Id, proje.RetainingStructures.ActiveAlternativeId);
            Assert.Equal(RetainingWallType.Stone, duvar.WallType);
            // The new wall is chosen on the wall strip.
            var sekme = Denetimler(Al<Control>(duvarlar, "_cephe")).OfType<Label>().First(l => l.Text.Contains(duvar.Name));
            // Each wall on the strip is a Label whose text contains the wall's name. Label has no
            // PerformClick, so its protected OnClick is invoked by reflection.
            typeof(Control).GetMethod("OnClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)!.Invoke(sekme, new object[] { EventArgs.Empty });

            Al<ToolStripMenuItem>(duvarlar, "mnuZeminAktar").PerformClick();
            // The transfer gives the wall exactly one soil, named after the layer description, and
            // turns on UseImportedSoils.
            Assert.Equal("Killi kum", Assert.Single(duvar.Soils).Name);
            Assert.True(duvar.UseImportedSoils);

            // Earlier texts are cleared so the next assertion sees only what the solve shows.
            pencereler.Metinler.Clear();
            Al<ToolStripMenuItem>(duvarlar, "mnuAktifCoz").PerformClick();
            // The summary appears as a modal window; the timer records its texts and closes it.
            // The assertion looks for the wall's name followed by " — Özet Kontroller".
            Assert.Contains(pencereler.Metinler, m => m.Contains(duvar.Name + " — Özet Kontroller"));

            ikinci = KaydetVeYenidenAc(form, kok.Kok);
            SekmeSec(ikinci, "tabRetaining");
            Assert.NotNull(Al<RetainingWorkspaceControl>(ikinci, "_retainingWorkspace"));
            var geri = Al<ProjectData>(ikinci, "_project").RetainingStructures!;
            Assert.Equal(proje.RetainingStructures.Alternatives.Select(a => a.Name), geri.Alternatives.Select(a => a.Name));
            Assert.Equal(duvar.Id, geri.ActiveAlternativeId);
            // The last reloaded alternative is the added wall, and it still holds the single
            // imported soil.
            Assert.Equal("Killi kum", Assert.Single(geri.Alternatives.Last().Soils).Name);
        }
        finally
        {
            if (ikinci != null) Kapat(ikinci);
            Kapat(form);
        }
    }

    // ==================== AYAR MERKEZİ ====================

    [Theory]
    [InlineData("tabSizma")]
    [InlineData("tabRetaining")]
    public void SettingsCentreOpensOnTheModulePageAndApplies(string sekme)
    {
        using var kok = new GeciciKullaniciKoku();
        var form = AnaPencere();
        using var pencereler = new Pencereler(form);
        try
        {
            SekmeSec(form, sekme);
            Form? sayfa = null;
            bool kapandi = false;
            int sayac = 0;
            // The settings centre may not have its page for the selected tab ready on the first
            // tick. Returning true keeps it open for up to 49 ticks, about 4.9 s at 100 ms each.
            // On the 50th tick without a page, the centre's control texts are recorded as the
            // failure message and it is applied anyway.
            pencereler.Isle = f =>
            {
                if (f is not AyarMerkeziForm merkez) return false;
                // SecileniKur is called on every tick before the pages are searched.
                Cagir(merkez, "SecileniKur");
                var secili = Al<TabControl>(merkez, "_sekmeler").SelectedTab;
                foreach (var s in Al<System.Collections.IList>(merkez, "_sayfalar"))
                {
                    // Each entry of _sayfalar exposes a Sekme property and a Pencere field. The
                    // entry whose Sekme is the selected tab supplies the page form.
                    if (s.GetType().GetProperty("Sekme")!.GetValue(s) != secili) continue;
                    sayfa = (Form?)s.GetType().GetField("Pencere")!.GetValue(s);
                }
                if (sayfa == null && ++sayac < 50) return true;
                if (sayfa == null) pencereler.Metinler.Add(string.Join(" | ", Denetimler(merkez).Select(c => c.Text)));
                Al<Button>(merkez, "_btnUygula").PerformClick();
                // Closes the centre only if applying it left it visible.
                if (merkez.Visible) merkez.Close();
                kapandi = true;
                return true;
            };
            // kapandi and sayfa are set by the handler above, so the asserts that follow depend on
            // the centre having been handled before this call returns.
            Cagir(form, "AyarMerkeziniAc");
            Assert.True(kapandi, string.Join("\n", pencereler.Metinler));
            Assert.True(sayfa != null, string.Join("\n", pencereler.Metinler));
            // Any non-empty recorded text fails the test, whether it came from a message box or
            // from the dump written when no page was found.
            Assert.DoesNotContain(pencereler.Metinler, m => m.Length > 0);
        }
        finally { Kapat(form); }
    }
    // ==================== ÇIKTILAR ====================

    /// <summary>The plainest Word document holding the given text, for a template chosen in the template store.</summary>
    private static string Sablon(string yol, string govde)
    {
        // Writes the four parts of a minimal package: content types, the package relationship to
        // word/document.xml, an empty document relationship part, and a body with one run. govde
        // goes into w:t as-is, so callers pass text without XML special characters.
        using var zip = System.IO.Compression.ZipFile.Open(yol, System.IO.Compression.ZipArchiveMode.Create);
        // Each entry's stream is disposed right after writing. In Create mode a zip archive allows
        // only one open entry at a time.
        void Yaz(string ad, string icerik) { using var sw = new StreamWriter(zip.CreateEntry(ad).Open()); sw.Write(icerik); }
        Yaz("[Content_Types].xml", "<?xml version=\"1.0\" encoding=\"UTF-8\"?><Types xmlns=\"http://schemas.openxmlformats.org/package/2006/content-types\"><Default Extension=\"rels\" ContentType=\"application/vnd.openxmlformats-package.relationships+xml\"/><Default Extension=\"xml\" ContentType=\"application/xml\"/><Override PartName=\"/word/document.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.wordprocessingml.document.main+xml\"/></Types>");
        Yaz("_rels/.rels", "<?xml version=\"1.0\" encoding=\"UTF-8\"?><Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\"><Relationship Id=\"rId1\" Type=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships/officeDocument\" Target=\"word/document.xml\"/></Relationships>");
        Yaz("word/_rels/document.xml.rels", "<?xml version=\"1.0\" encoding=\"UTF-8\"?><Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\"></Relationships>");
        Yaz("word/document.xml", "<?xml version=\"1.0\" encoding=\"UTF-8\"?><w:document xmlns:w=\"http://schemas.openxmlformats.org/wordprocessingml/2006/main\"><w:body><w:p><w:r><w:t>" + govde + "</w:t></w:r></w:p></w:body></w:document>");
        return yol;
    }

    /// <summary>
    /// Returns the raw XML of the document body; a file without word/document.xml fails at the '!'.
    /// </summary>
    private static string BelgeMetni(string docx)
    {
        using var z = System.IO.Compression.ZipFile.OpenRead(docx);
        using var sr = new StreamReader(z.GetEntry("word/document.xml")!.Open());
        return sr.ReadToEnd();
    }

    [Fact]
    public void RetainingCombinedWordReportMergesEveryWallInThePickedTemplates()
    {
        using var kok = new GeciciKullaniciKoku();
        var veri = new RetainingModuleData();
        // EnsureDefaults leaves at least one alternative, and the first one becomes the
        // reinforced-concrete wall.
        veri.EnsureDefaults(0.6);
        var rc = veri.Alternatives[0];
        RetainingGeometry.ApplyTemplate(rc, RetainingTemplate.RcCantilever);
        rc.Name = "D-RC";
        var tas = rc.DeepClone();
        // The deep clone is given a new Id so the two walls are distinct, then the stone template
        // is applied to it.
        tas.Id = Guid.NewGuid();
        tas.Name = "D-TAS";
        RetainingGeometry.ApplyTemplate(tas, RetainingTemplate.StoneKgm);
        var duvarlar = new List<RetainingWallAlternative> { rc, tas };
        string cikis = Path.Combine(kok.Kok, "toplu.docx");

        // Each wall-type slot gets a template holding only the |d_duvarAdi| field, so the merged
        // document shows the walls' names. The combined slot's template contains only "Kapak".
        OrtakSablonDeposuSec(kok.Kok, RetainingRaporKopru.SablonYuvasi(RetainingWallType.ReinforcedConcrete), "|d_duvarAdi|");
        OrtakSablonDeposuSec(kok.Kok, RetainingRaporKopru.SablonYuvasi(RetainingWallType.Stone), "|d_duvarAdi|");
        OrtakSablonDeposuSec(kok.Kok, "Dayanma.Birlesik", "Kapak");
        var r = RetainingRaporKopru.TumDuvarlarWordUret(new ProjectData(), duvarlar, veri.Settings, cikis);
        Assert.True(r.Basarili, r.Mesaj);
        string xml = BelgeMetni(cikis);
        // The cover comes first, then the walls in list order: D-RC before D-TAS.
        Assert.True(xml.IndexOf("Kapak") < xml.IndexOf("D-RC") && xml.IndexOf("D-RC") < xml.IndexOf("D-TAS"), xml);
    }

    private static void OrtakSablonDeposuSec(string kok, string yuva, string govde)
    {
        // The template file is named after its slot and registered in the shared template store
        // under that slot.
        string yol = Sablon(Path.Combine(kok, yuva + ".docx"), govde);
        QuadeLin.Ortak.OrtakSablonDeposu.Sec(yuva, yol);
    }
    // ==================== ŞEV: PLAN VE DESTEKLER ====================

    [Fact]
    public void PlanContoursGetElevationsAlongASectionAndGiveItsGroundProfile()
    {
        var konturlar = new List<Renvefen.Core.Uygulama.ContourLine>();
        // Three horizontal contours at y = 0, 10 and 20, each from x = -50 to 50 and numbered 1 to
        // 3.
        for (int i = 0; i < 3; i++)
            konturlar.Add(new Renvefen.Core.Uygulama.ContourLine { Number = i + 1, Points = { new Pt(-50, 10 * i), new Pt(50, 10 * i) } });
        konturlar[0].Elevation = 100;
        // Only the first and third contours have user-assigned elevations, 100 and 110. The middle
        // one is left for the tool to fill.
        konturlar[0].UserAssigned = konturlar[2].UserAssigned = true;
        konturlar[2].Elevation = 110;
        // The section runs along x = 0 from y = -5 to 25. It crosses the contours 5, 15 and 25
        // from its start.
        var a = new Pt(0, -5);
        var b = new Pt(0, 25);

        var (atanan, _) = Renvefen.Core.Uygulama.ContourTools.AutoAssignAlongSection(a, b, konturlar, 5);
        Assert.True(atanan >= 1);
        // The middle elevation is interpolated linearly along the section: 100 + (15 − 5)/(25 − 5)
        // × (110 − 100) = 105.
        Assert.Equal(105, konturlar[1].Elevation, 6);

        var kesit = Renvefen.Core.Uygulama.ContourTools.ExtractSection(a, b, konturlar);
        Assert.True(kesit.Success, kesit.Message);
        // Profile X is the distance from a along the section; Y is the contour's elevation.
        Assert.Equal(new[] { 5.0, 15.0, 25.0 }, kesit.Profile.Select(p => Math.Round(p.X, 6)));
        Assert.Equal(new[] { 100.0, 105.0, 110.0 }, kesit.Profile.Select(p => Math.Round(p.Y, 6)));

        // One contour with an elevation is not a section.
        foreach (var k in konturlar.Skip(1)) k.Elevation = double.NaN;
        Assert.False(Renvefen.Core.Uygulama.ContourTools.ExtractSection(a, b, konturlar).Success);
    }

    [Fact]
    public void SupportShearCapacityFollowsTs500AndSteelPlasticShear()
    {
        // 300 × 500 mm web, C25, Ø10 two-leg stirrups (157 mm²) at 150 mm, S420.
        var r = DestekKesme.Ts500(300, 500, 150000, 25, 420, 157, 150, 0);
        Assert.True(r.Gecerli);
        // √25 = 5, so 0.35·5/1.5 ≈ 1.1667. Then 0.8·0.65·1.1667 ≈ 0.6067, and 0.6067 × 300 × 500 =
        // 91000 N, which is 91.0 kN.
        Assert.Equal(0.8 * 0.65 * (0.35 * 5 / 1.5) * 300 * 500 / 1e3, r.VcKn, 6);
        // 157/150 ≈ 1.0467 and 420/1.15 ≈ 365.2. Their product times 500 is about 191130 N, so Vw
        // ≈ 191.1 kN and Vr ≈ 282.1 kN.
        Assert.Equal(157.0 / 150 * (420 / 1.15) * 500 / 1e3, r.VwKn, 6);
        Assert.Equal(r.VcKn + r.VwKn, r.VrKn, 6);
        // Heavy stirrups are capped by web crushing.
        var agir = DestekKesme.Ts500(300, 500, 150000, 25, 420, 5000, 50, 0);
        Assert.Equal(agir.VmaxKn, agir.VrKn, 6);
        // A zero web width is reported as not valid rather than returning a capacity.
        Assert.False(DestekKesme.Ts500(0, 500, 150000, 25, 420, 157, 150, 0).Gecerli);

        var celik = DestekKesme.CelikKesme(1000, 355, 1.0);
        // 1000 × 355 / √3 ≈ 204959 N, which is about 204.96 kN. A zero third argument is reported
        // as not valid.
        Assert.Equal(1000 * 355 / Math.Sqrt(3) / 1e3, celik.VplKn, 6);
        Assert.False(DestekKesme.CelikKesme(1000, 355, 0).Gecerli);
    }
}
