/*
 * Builds a wet clay slope on the Şev tab, imports it into the Sızma tab, runs the seepage solution
 * and presses the hand-back button, then checks the water line and factor of safety back on the
 * slope section. A timer helper answers message boxes with Yes where it can, and SevdenCekVeCoz
 * installs a step that drives the import window. Each test closes the main form in finally, after
 * its private flags have been cleared. The order is fixed: slope built, seepage solved, texts
 * cleared, hand-back pressed, then the result awaited.
 */
using System.Reflection;
using GeoShared;
using Renvefen.Core;
using Renvefen.Core.Uygulama;
using Renvefen.Ui;
using Xunit;

namespace BrireVio.Tests;

/// <summary>
/// The slope section taken by the Sızma tab, solved there, and its result
/// handed back to the Şev tab's section through the seepage module's own hand-back.
/// </summary>
[Collection("Genel")]
public sealed class SlopeCTests
{
    /// <summary>Message boxes get Yes where they ask (else closed); the given step may take other windows.</summary>
    private sealed class Pencereler : IDisposable
    {
        private readonly System.Windows.Forms.Timer _z = new() { Interval = 100 };
        public List<string> Metinler { get; } = new();
        public Func<Form, bool>? Isle;

        public Pencereler(Form ana)
        {
            // No set of handled forms is kept: a window is examined on every tick until it closes,
            // and a message box is answered within the same tick.
            _z.Tick += (_, _) =>
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                {
                    // The main form and child windows are ignored; only separate top-level windows
                    // are answered.
                    if (f == ana || !f.Visible || !f.TopLevel) continue;
                    if (f.GetType().Name.Contains("MessageBox"))
                    {
                        var alan = f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                        Metinler.Add(alan?.GetValue(f) as string ?? f.Text);
                        // The Yes button is found by its text with the access-key marker removed,
                        // so "&Yes" also matches.
                        var evet = Denetimler(f).OfType<Button>().FirstOrDefault(b => b.Text.Replace("&", "") == "Yes");
                        if (evet != null) evet.PerformClick(); else f.Close();
                    }
                    else if (Isle?.Invoke(f) != true && f.Modal)
                        f.Close();
                }
            };
            _z.Start();
        }

        public void Dispose()
        {
            _z.Stop();
            _z.Dispose();
        }
    }

    private static T Al<T>(object o, string ad) => Yansima.Alan<T>(o, ad);

    private static IEnumerable<Control> Denetimler(Control kok)
    {
        foreach (Control c in kok.Controls)
        {
            yield return c;
            foreach (var alt in Denetimler(c)) yield return alt;
        }
    }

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

    private static IEnumerable<ToolStripItem> AltOgeler(ToolStripItem o)
    {
        yield return o;
        if (o is ToolStripDropDownItem d)
            foreach (ToolStripItem alt in d.DropDownItems)
                foreach (var x in AltOgeler(alt)) yield return x;
    }

    private static MainForm AnaPencere()
    {
        AppOptions.Language = AppLanguage.Turkish;
        var lisans = new LicenseSession(new StoredSession("a@b.c", "t"),
            new SessionInfo { SessionRemainingSec = 3600, Role = "betaUser",
                              Modules = new ModulesDto { Geo = 1, Iksa = 1, Ist = 1, Jet = 1, Kazik = 1, Leak = 1, Renvefen = 1, VeriR = 1, ZeminD = 1 } });
        var form = new MainForm(lisans);
        form.Show();
        return form;
    }

    private static void Kapat(MainForm form)
    {
        // The flags are cleared before Close so that closing does not act on them.
        typeof(MainForm).GetField("_dirty", BindingFlags.NonPublic | BindingFlags.Instance)!.SetValue(form, false);
        typeof(MainForm).GetField("_uploadIsPermitted", BindingFlags.NonPublic | BindingFlags.Instance)!.SetValue(form, false);
        form.Close();
        form.Dispose();
    }

    private static void SekmeSec(MainForm form, string sekme) =>
        Al<TabControl>(form, "tabMain").SelectedTab = Al<TabPage>(form, sekme);

    private static double Gs(SlopeWorkspaceControl kesit)
    {
        // The slope is reanalysed on each call, so the factor always reflects the current water
        // line and u field.
        Ogeler(kesit).First(o => o.Text == U.T.Analyze.S).PerformClick();
        return Al<SearchResult>(kesit, "bru").Critical!.FactorOfSafety;
    }

    /// <summary>A 10 m high 2:1 clay slope with a water line 2 m under its crest.</summary>
    private static SlopeWorkspaceControl IslakSev(MainForm form)
    {
        SekmeSec(form, "tabSlope");
        var kesit = Al<RenvefenModulControl>(form, "_slopeWorkspace").Kesit;
        var s = kesit.Durum;
        // The vertices close into a loop through the modulo: crest at 10 m from x = 0 to 10, toe
        // at 0 from x = 30, so the face falls 10 m over 20 m.
        var pts = new[] { (0.0, -10.0), (0.0, 10.0), (10.0, 10.0), (30.0, 0.0), (45.0, 0.0), (45.0, -10.0) };
        s.AddSegments(pts.Select((a, i) => new DrawingSegment(a.Item1, a.Item2, pts[(i + 1) % pts.Length].Item1, pts[(i + 1) % pts.Length].Item2)).ToList());
        s.Materials.Clear();
        s.Materials.Add(new SoilLayer { Number = 1, Name = "Kil", UnitWeight = 19, SaturatedUnitWeight = 20, Cohesion = 10, FrictionAngle = 28 });
        s.AssignRegion(s.Regions[0], RegionKind.Soil, 0);
        // The state was edited directly, so the workspace is told to reload it before a water line
        // is set.
        kesit.DurumYuklendi();
        // The straight line runs from 8 m at x = 0 to -1 m at x = 45; at x = 20 it stands at 8 -
        // 9*20/45 = 4 m.
        kesit.SuCizgisiniDistanAl(new[] { (0.0, 8.0), (45.0, -1.0) }, "Su");
        return kesit;
    }

    /// <summary>Opens the Sızma tab's data import on the slope source and solves the section there.</summary>
    private static QuadeLin.Garnerex.Fem.SizmaSonucu? SevdenCekVeCoz(MainForm form, Pencereler pencereler)
    {
        SekmeSec(form, "tabSizma");
        var sizma = Al<QuadeLin.Garnerex.Ui.MainForm>(form, "_garnerexModul");
        pencereler.Isle = f =>
        {
            if (f is not QuadeLin.Garnerex.Ui.VeriAktarPenceresi v) return false;
            var moduller = Al<List<QuadeLin.Garnerex.Kopru.GarnerexKaynakModulu>>(v, "moduller");
            // The slope source is selected by its code, not by position, so the order of the list
            // does not matter.
            Al<ComboBox>(v, "kaynakSecici").SelectedIndex = moduller.FindIndex(m => m.Kod == QuadeLin.Garnerex.Kopru.GarnerexKaynakModulKodu.Renvefen);
            Al<Button>(v, "aktarDugmesi").PerformClick();
            return true;
        };
        // The last button of the step panel opens the import window that the step above answers.
        Al<FlowLayoutPanel>(sizma, "adimPaneli").Controls.OfType<Button>().Last().PerformClick();
        // The slope's soils carry no permeability, and every run is the time run (its regime codes are hidden texts),
        // which needs storage: the user gives both on the Sızma side.
        foreach (var m in Al<QuadeLin.Garnerex.Proje.GarnerexProjeModeli>(sizma, "_proje").Kesit.Malzemeler) { m.KxMs = m.KyMs = 1e-7; m.OzgulDepolama1M = 1e-4; }
        var sekme = Al<QuadeLin.Garnerex.Ui.Sekmeler.AnalizSekmesi>(sizma, "analizSekmesi");
        QuadeLin.Garnerex.Fem.SizmaSonucu? sonuc = null;
        // The handler is subscribed before the private solve is invoked, with null sender and
        // empty arguments, so the result is not missed.
        sekme.Cozuldu += x => sonuc = x;
        sekme.GetType().GetMethod("Coz", BindingFlags.NonPublic | BindingFlags.Instance)!.Invoke(sekme, new object?[] { null, EventArgs.Empty });
        // The test waits up to three minutes; if no result arrives, null is returned and the
        // caller's assertion fails.
        Yansima.Bekle(() => sonuc != null, 180000);
        return sonuc;
    }

    private static Button GeriAktarDugmesi(MainForm form) =>
        Al<Button>(Al<QuadeLin.Garnerex.Ui.Sekmeler.SonucSekmesi>(Al<QuadeLin.Garnerex.Ui.MainForm>(form, "_garnerexModul"), "sonucSekmesi"), "geriAktarDugmesi");

    [Fact]
    public void SlopeSectionSolvedInSeepageComesBackAndChangesTheFactorOfSafety()
    {
        using var kok = new GeciciKullaniciKoku();
        var form = AnaPencere();
        using var pencereler = new Pencereler(form);
        try
        {
            var kesit = IslakSev(form);
            double once = Gs(kesit);
            var sonuc = SevdenCekVeCoz(form, pencereler);
            Assert.True(sonuc?.Basarili, string.Join("; ", sonuc?.Notlar ?? new List<string>()));
            var cikti = Al<QuadeLin.Garnerex.Proje.GarnerexProjeModeli>(Al<QuadeLin.Garnerex.Ui.MainForm>(form, "_garnerexModul"), "_proje").SonCikti;
            Assert.NotNull(cikti);
            var freatik = cikti!.Alan!.Freatik;

            // Earlier texts are cleared so the wait below sees only the messages from the
            // hand-back.
            pencereler.Metinler.Clear();
            GeriAktarDugmesi(form).PerformClick();
            Assert.True(Yansima.Bekle(() => pencereler.Metinler.Count > 0, 3000));
            // The seepage's phreatic line takes the place of the slope's straight water line.
            var su = kesit.Durum.BuildWaterLevel()!;
            double x = 20;
            // The expected height is taken from the phreatic points sorted by x and evaluated at x
            // = 20 m.
            double beklenen = QuadeLin.Garnerex.Kopru.GarnerexDisModelKurucu.ZeminYuksekligi(freatik.OrderBy(n => n.Item1).Select(n => new QuadeLin.Garnerex.Ag.Nk(n.Item1, n.Item2)).ToList(), x);
            Assert.Equal(beklenen, su.YAt(x), 3);
            // The straight line's 4 m value at this x must no longer hold.
            Assert.NotEqual(8.0 - 9.0 * x / 45.0, su.YAt(x), 2);
            double sonra = Gs(kesit);
            Assert.NotEqual(once, sonra, 3);

            // The u field is held; the user's choice on the Şev tab makes the analysis use it.
            Assert.False(kesit.SizmaUAlaniKullaniliyor);
            // Ticking the box is the user choice that switches the analysis over to the held u
            // field.
            Al<CheckBox>(kesit, "bxb").Checked = true;
            Assert.True(kesit.SizmaUAlaniKullaniliyor);
            double alanla = Gs(kesit);
            // Only a plausible range is checked for the factor with the u field applied.
            Assert.True(alanla > 0.3 && alanla < 10, $"{once} {sonra} {alanla}");
        }
        finally { Kapat(form); }
    }

    [Fact]
    public void SeepageSectionThatNoLongerOverlapsTheSlopeIsRefusedAndLeavesItsWaterLine()
    {
        using var kok = new GeciciKullaniciKoku();
        var form = AnaPencere();
        using var pencereler = new Pencereler(form);
        try
        {
            var kesit = IslakSev(form);
            var sonuc = SevdenCekVeCoz(form, pencereler);
            Assert.True(sonuc?.Basarili, string.Join("; ", sonuc?.Notlar ?? new List<string>()));

            // After the seepage took it, the slope section is redrawn 200 m further on.
            kesit.LoadSectionFromPlan("Uzak", kesit.Durum.Segments.Where(g => g.Role != SegmentRole.Water)
                .Select(g => new DrawingSegment(g.X1 + 200, g.Y1, g.X2 + 200, g.Y2)).ToList());
            kesit.SuCizgisiniDistanAl(new[] { (200.0, 8.0), (245.0, -1.0) }, "Su");
            pencereler.Metinler.Clear();
            GeriAktarDugmesi(form).PerformClick();
            Assert.True(Yansima.Bekle(() => pencereler.Metinler.Count > 0, 3000));
            Assert.Contains(pencereler.Metinler, m => m.Contains("AKTARILMADI"));
            // The kept line, shifted 200 m, gives 8 - 9*20/45 = 4 m at x = 220, which proves the
            // refused hand-back did not replace it.
            Assert.Equal(4.0, kesit.Durum.BuildWaterLevel()!.YAt(220), 6);
            Assert.Null(kesit.Durum.SizmaUAlani);
        }
        finally { Kapat(form); }
    }
}
