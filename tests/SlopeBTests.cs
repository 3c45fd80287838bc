/*
 * Drives the slope module's report, plan import, settings and soil-nail wizard through their own
 * buttons and menu items while a timer-driven helper answers whatever modal windows they open.
 * Each test registers per-window steps keyed by form type name, then clicks a control and asserts
 * on the state left behind and on the texts the helper recorded. The helper must be created before
 * the click, because the modal window blocks the click until it closes. Controls and fields are
 * reached by their private names, so a renamed field breaks the test rather than the product.
 */
using System.Globalization;
using System.IO.Compression;
using System.Reflection;
using GeoShared;
using Renvefen.Core;
using Renvefen.Core.Uygulama;
using Renvefen.Ui;
using Xunit;

namespace BrireVio.Tests;

/// <summary>
/// The slope module's Word report, plan DXF import, settings page and soil-nail wizard,
/// driven through the workspace the Şev tab hosts.
/// </summary>
[Collection("Genel")]
public sealed class SlopeBTests
{
    /// <summary>
    /// Answers the modal windows that open while it lives: a file dialog gets <see cref="Dosya"/>,
    /// a window whose type has a step in <see cref="Adimlar"/> runs it once, message boxes and
    /// every other modal window are closed (their texts are kept).
    /// </summary>
    private sealed class Diyaloglar : IDisposable
    {
        /// <summary>
        /// Ticks run on the UI thread inside the modal message loop, so the handler can see a
        /// dialog that opened from a blocked click.
        /// </summary>
        private readonly System.Windows.Forms.Timer _z = new() { Interval = 100 };
        /// <summary>
        /// A modal window stays open across several ticks, so each form is acted on only once.
        /// </summary>
        private readonly HashSet<Form> _islenen = new();
        public List<string> Mesajlar { get; } = new();
        public List<string> Acilanlar { get; } = new();
        public Dictionary<string, Action<Form>> Adimlar { get; } = new();
        public string? Dosya;

        public Diyaloglar()
        {
            _z.Tick += (_, _) =>
            {
                // The list is copied because closing a form during the loop would change
                // Application.OpenForms.
                foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                {
                    // BeginInvoke needs a window handle, and a form that is not yet visible may
                    // still be initialising.
                    if (_islenen.Contains(f) || !f.IsHandleCreated || !f.Visible) continue;
                    if (f.GetType().Name.Contains("MessageBox"))
                    {
                        _islenen.Add(f);
                        // The message text sits in a private field; when the field is not found,
                        // the window title is recorded instead.
                        var alan = f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                        Mesajlar.Add(alan?.GetValue(f) as string ?? f.Text);
                        // Closing is queued with BeginInvoke so it runs after this tick handler
                        // returns, not in the middle of the scan.
                        f.BeginInvoke(new Action(f.Close));
                    }
                    else if (f.GetType().Name == "DialogForm" && f.GetType().DeclaringType == typeof(CommonDialog))
                    {
                        _islenen.Add(f);
                        var diyalog = (FileDialog)f.GetType().GetField("owner", BindingFlags.NonPublic | BindingFlags.Instance)!.GetValue(f)!;
                        // Dosya is read now, so changing it after this tick does not affect the
                        // queued answer; a null path cancels the dialog.
                        var yol = Dosya;
                        f.BeginInvoke(new Action(() =>
                        {
                            if (yol != null) diyalog.FileName = yol;
                            // The private flag is set only when a file is accepted, and is left
                            // false on cancel.
                            typeof(FileDialog).GetField("disable_form_closed_event", BindingFlags.NonPublic | BindingFlags.Instance)!.SetValue(diyalog, yol != null);
                            f.DialogResult = yol != null ? DialogResult.OK : DialogResult.Cancel;
                        }));
                    }
                    else if (Adimlar.TryGetValue(f.GetType().Name, out var adim))
                    {
                        _islenen.Add(f);
                        Acilanlar.Add(f.GetType().Name);
                        // A step typically clicks buttons that may open further dialogs, so it
                        // runs queued rather than inside the scan.
                        f.BeginInvoke(new Action(() => adim(f)));
                    }
                    else if (f.Modal)
                    {
                        _islenen.Add(f);
                        Acilanlar.Add(f.GetType().Name + ": " + f.Text);
                        // Any other modal window is closed with its type and title recorded, which
                        // also keeps an unexpected dialog from hanging the test.
                        f.BeginInvoke(new Action(f.Close));
                    }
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

    private static RenvefenModulControl ModulAc()
    {
        // The language is set before construction so every text that is compared below is built in
        // Turkish.
        AppOptions.Language = AppLanguage.Turkish;
        var modul = new RenvefenModulControl();
        // Creating the handles lets clicks and dialogs work without showing the control.
        modul.CreateControl();
        return modul;
    }

    private static IEnumerable<ToolStripItem> Ogeler(Control kok)
    {
        // Depth-first walk: a ToolStrip's items and all their nested drop-down items are yielded,
        // then the walk continues into the child controls.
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

    private static IEnumerable<Control> Denetimler(Control kok)
    {
        foreach (Control c in kok.Controls)
        {
            yield return c;
            foreach (var alt in Denetimler(c)) yield return alt;
        }
    }

    private static T Al<T>(object o, string ad) => Yansima.Alan<T>(o, ad);

    /// <summary>Loads the sample section and runs the analysis through the workspace's own items.</summary>
    private static SlopeWorkspaceControl OrnekCozulmus(RenvefenModulControl modul)
    {
        var kesit = modul.Kesit;
        Ogeler(kesit).First(o => o.Text == U.T.SampleModel.S).PerformClick();
        Ogeler(kesit).First(o => o.Text == U.T.Analyze.S).PerformClick();
        Assert.True(kesit.SizmaIcinAnalizVar);
        return kesit;
    }

    private static string BelgeMetni(string docx)
    {
        // A .docx is a zip archive; the body text is searched as raw XML, and the null-forgiving
        // operator throws if the entry is missing.
        using var zip = ZipFile.OpenRead(docx);
        using var r = new StreamReader(zip.GetEntry("word/document.xml")!.Open());
        return r.ReadToEnd();
    }

    // ==================== WORD REPORT ====================

    [Fact]
    public void ReportDialogWritesAWordReportHoldingTheSectionsFactorOfSafety()
    {
        using var kok = new GeciciKullaniciKoku();
        string yol = Path.Combine(kok.Kok, "rapor.docx");
        using var d = new Diyaloglar { Dosya = yol };
        d.Adimlar["ReportDialog"] = f =>
        {
            // The button's own handler saves through the file dialog, which receives the path set
            // in Dosya.
            Al<Button>(f, "createButton").PerformClick();
            // The status label's text is kept so that a failed save shows up in the assertion
            // message.
            d.Mesajlar.Add(Al<Label>(f, "statusLabel").Text);
            f.Close();
        };
        using var modul = ModulAc();
        // An empty section has no model: the report is refused with its reason and no dialog opens.
        Al<ToolStripMenuItem>(modul.Kesit, "bvm").PerformClick();
        Assert.DoesNotContain("ReportDialog", d.Acilanlar);
        Assert.NotEmpty(d.Mesajlar);
        var kesit = OrnekCozulmus(modul);
        // The critical surface's factor is read from the workspace's private result before the
        // report is made.
        double gs = Al<SearchResult>(kesit, "bru").Critical!.FactorOfSafety;

        Al<ToolStripMenuItem>(kesit, "bvm").PerformClick();

        Assert.Contains("ReportDialog", d.Acilanlar);
        Assert.True(File.Exists(yol), string.Join(" | ", d.Mesajlar));
        // The factor is formatted as the report writes it: 1.2345 becomes "1.235" under a culture
        // whose decimal separator is a dot.
        Assert.Contains(gs.ToString("0.000", CultureInfo.CurrentCulture), BelgeMetni(yol));
    }

    // ==================== PLAN ====================

    [Fact]
    public void PlanDxfMapIsOpenedAndItsPolylinesBecomeContoursAtTheChosenScale()
    {
        using var kok = new GeciciKullaniciKoku();
        var w = new DxfWriter();
        w.AddLayer("KONTUR", 7);
        // The coordinates are in millimetres: lines at y = 0, 10000 and 20000, each with a 2000 mm
        // bump in the middle.
        for (int i = 0; i < 3; i++)
            w.Polyline("KONTUR", new[] { new Pt(0, i * 10000), new Pt(25000, i * 10000 + 2000), new Pt(50000, i * 10000) });
        string yol = Path.Combine(kok.Kok, "harita.dxf");
        File.WriteAllBytes(yol, DxfWriter.Cp1254Bytes(w.Build()));
        string bos = Path.Combine(kok.Kok, "bos.dxf");
        File.WriteAllBytes(bos, DxfWriter.Cp1254Bytes(new DxfWriter().Build()));
        // The first file dialog receives the empty map; Dosya is switched to the real map before
        // the second open.
        using var d = new Diyaloglar { Dosya = bos };
        d.Adimlar["UnitScaleDialog"] = f =>
        {
            // The third unit entry scales by 1/1000, as the assertions below show: 50000 becomes
            // 50 and 20000 + 2000 becomes 22.
            Al<ComboBox>(f, "_cbUnit").SelectedIndex = 2;
            Al<Button>(f, "_btnOk").PerformClick();
        };
        using var modul = ModulAc();
        modul.KipSec(true);

        // A map with no lines is reported and adds nothing.
        Al<ToolStripButton>(modul.Plan, "_btnOpen").PerformClick();
        Assert.Empty(modul.Plan.Project.Contours);
        // The empty map produces exactly one message and no contours.
        Assert.Single(d.Mesajlar);
        d.Dosya = yol;
        Al<ToolStripButton>(modul.Plan, "_btnOpen").PerformClick();

        Assert.Contains("UnitScaleDialog", d.Acilanlar);
        var konturlar = modul.Plan.Project.Contours;
        Assert.True(konturlar.Count == 3, string.Join(" | ", d.Mesajlar));
        Assert.Equal(50.0, konturlar.Max(k => k.Points.Max(p => p.X)), 6);
        Assert.Equal(22.0, konturlar.Max(k => k.Points.Max(p => p.Y)), 6);
    }

    // ==================== SETTINGS CENTRE ====================

    [Fact]
    public void SettingsCentreSlopePageAppliesAChangedValueToTheSection()
    {
        using var kok = new GeciciKullaniciKoku();
        var lisans = new LicenseSession(new StoredSession("a@b.c", "t"),
            new SessionInfo { SessionRemainingSec = 3600, Role = "betaUser",
                              Modules = new ModulesDto { Geo = 1, Iksa = 1, Ist = 1, Jet = 1, Kazik = 1, Leak = 1, Renvefen = 1, VeriR = 1, ZeminD = 1 } });
        using var form = new MainForm(lisans);
        form.Show();
        using var d = new Diyaloglar();
        AnalysisSettingsDialog? sayfa = null;
        d.Adimlar["AyarMerkeziForm"] = merkez =>
        {
            // The settings page sits somewhere inside the centre form; if it is missing, every
            // control text is recorded to explain why.
            sayfa = Denetimler(merkez).OfType<AnalysisSettingsDialog>().FirstOrDefault();
            if (sayfa != null) Al<TextBox>(sayfa, "_minSlices").Text = "37";
            else d.Mesajlar.Add(string.Join(" | ", Denetimler(merkez).Select(c => c.Text)));
            Al<Button>(merkez, "_btnUygula").PerformClick();
            // If the form is still open after Apply, the test records "not applied" and closes the
            // form so that the modal loop ends.
            if (merkez.Visible) { d.Mesajlar.Add("not applied"); merkez.Close(); }
        };
        // The Slope tab is selected first, and the section workspace is then taken from the form.
        Al<TabControl>(form, "tabMain").SelectedTab = Al<TabPage>(form, "tabSlope");
        var kesit = Al<RenvefenModulControl>(form, "_slopeWorkspace").Kesit;

        Al<ToolStripMenuItem>(form, "mnuSettings").PerformClick();

        Assert.True(sayfa != null, string.Join("\n", d.Mesajlar.Concat(d.Acilanlar)));
        Assert.DoesNotContain("not applied", d.Mesajlar);
        // The changed value must reach both the section's settings and its own text box.
        Assert.Equal(37, kesit.Durum.Settings.MinimumSliceCount);
        Assert.Equal("37", Al<TextBox>(kesit, "bww").Text);
        // Both private flags are cleared before the using disposes the form, so its close path
        // does not act on them.
        typeof(MainForm).GetField("_dirty", BindingFlags.NonPublic | BindingFlags.Instance)!.SetValue(form, false);
        typeof(MainForm).GetField("_uploadIsPermitted", BindingFlags.NonPublic | BindingFlags.Instance)!.SetValue(form, false);
    }

    // ==================== SOIL-NAIL WIZARD ====================

    [Fact]
    public void SoilNailWizardOpensFromTheSectionAndReadsTheFacingMesh()
    {
        using var kok = new GeciciKullaniciKoku();
        using var d = new Diyaloglar();
        string metin = "";
        d.Adimlar["ZeminCivisiSihirbaziForm"] = f =>
        {
            var hasir = Al<ComboBox>(f, "deneySecimi");
            // Typing a mesh name into the combo is expected to refresh the label that is read
            // next.
            hasir.Text = "Q257/257";
            metin = Al<Label>(f, "deneyEtiketi").Text;
            f.Close();
        };
        using var modul = ModulAc();

        Al<ToolStripButton>(modul.Kesit, "bud").PerformClick();

        Assert.Contains("ZeminCivisiSihirbaziForm", d.Acilanlar);
        // The label must show 257 as the vertical value of the Q257/257 mesh.
        Assert.Contains("düşey 257", metin);
    }
}
