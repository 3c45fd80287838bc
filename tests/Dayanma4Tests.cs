/*
 * Drives the retaining-wall workspace of the main window through its menus and checks the
 * overall-stability results it produces. Each test builds a MainForm with every module flag set,
 * then uses DayanmaSekmesi to add three layers to the first borehole and import them into the
 * active wall. It then clicks menu items and reads private fields through Al. While a menu click
 * runs, a Pencereler instance answers the windows it opens. Its Isle hook lets a test press a
 * button or copy a grid before the window is closed, and its queue supplies the answers to message
 * boxes. Every test ends in a finally block that calls Kapat, which resets two private flags
 * before closing and disposing the form.
 */
using System.Globalization;
using System.Reflection;
using BrireVio.Models;
using BrireVio.RetainingStructures;
using GeoShared;
using Renvefen.Core.Uygulama;
using Xunit;

namespace BrireVio.Tests;

/// <summary>
/// Retaining walls (with the slope module's stability engine) driven from the Dayanma Yapıları tab of the
/// main window: deleting an alternative, the overall-stability case picker, the case keys in
/// English and the required factors of overall stability.
/// </summary>
[Collection("Genel")]
public sealed class Dayanma4Tests
{
    /// <summary>
    /// Answers the windows that open while it lives: message boxes get the queued answers (else are
    /// closed), the progress window is left to finish, and any other window goes to
    /// <see cref="Isle"/>, then is closed unless Isle says it closes itself.
    /// </summary>
    private sealed class Pencereler : IDisposable
    {
        /// <summary>
        /// A WinForms timer ticks on the UI thread through the message loop, so it keeps firing
        /// while a modal window opened by a menu click is pumping messages; it polls every 100 ms.
        /// </summary>
        private readonly System.Windows.Forms.Timer _z = new() { Interval = 100 };
        /// <summary>
        /// Each form is handled only once; without this set, a window still open on the next tick
        /// would get a second answer or a second close.
        /// </summary>
        private readonly HashSet<Form> _islenen = new();
        /// <summary>
        /// Holds the text of every handled window, one entry per window joined with " | ", in the
        /// order the windows were found; tests search it for expected messages.
        /// </summary>
        public List<string> Metinler { get; } = new();
        /// <summary>
        /// Answers are consumed in order, one per message box; once the queue is empty, a message
        /// box is closed without a result.
        /// </summary>
        public Queue<DialogResult> Cevaplar { get; } = new();
        /// <summary>
        /// Hook for windows that are not message boxes; true means the hook leaves the window to
        /// close itself, while false or a null hook lets the timer close it.
        /// </summary>
        public Func<Form, bool>? Isle;

        public Pencereler(Form ana)
        {
            _z.Tick += (_, _) =>
            {
                // Iterates over a snapshot list of the open forms rather than the live collection.
                foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                {
                    // Skips the main window, forms already handled, hidden forms and forms without
                    // a handle (BeginInvoke needs one), and the progress window, which is left to
                    // finish by itself.
                    if (f == ana || _islenen.Contains(f) || !f.Visible || !f.IsHandleCreated || f is RetainingToptanIlerlemeForm) continue;
                    _islenen.Add(f);
                    Metinler.Add(string.Join(" | ", Yazilar(f)));
                    // Message boxes are recognised only by their runtime type name.
                    if (f.GetType().Name.Contains("MessageBox"))
                    {
                        var cevap = Cevaplar.Count > 0 ? Cevaplar.Dequeue() : DialogResult.None;
                        // Queued with BeginInvoke so it runs once the window is up; setting
                        // DialogResult on a modal form ends its dialog loop and returns that value
                        // to the code that showed it.
                        f.BeginInvoke(new Action(() => { if (cevap == DialogResult.None) f.Close(); else f.DialogResult = cevap; }));
                    }
                    else
                    {
                        // Isle is copied now, because a test sets it to null right after its menu
                        // click and the queued callback must still run the hook that was active
                        // when the window was found.
                        var isle = Isle;
                        // Runs inside the window's message loop, so the hook can click buttons and
                        // read grids while the window is live.
                        f.BeginInvoke(new Action(() => { if (isle?.Invoke(f) != true) f.Close(); }));
                    }
                }
            };
            _z.Start();
        }

        /// <summary>
        /// Collects texts depth-first: the control's own Text, then its children's texts, then a
        /// private string field named msgbox_text if the control's type has one.
        /// </summary>
        private static IEnumerable<string> Yazilar(Control c)
        {
            if (!string.IsNullOrEmpty(c.Text)) yield return c.Text;
            foreach (Control alt in c.Controls)
                foreach (var y in Yazilar(alt)) yield return y;
            if (c.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(c) is string s) yield return s;
        }

        /// <summary>
        /// Stops the timer so no further tick touches forms after the test.
        /// </summary>
        public void Dispose()
        {
            _z.Stop();
            _z.Dispose();
        }
    }

    private static T Al<T>(object o, string ad) => Yansima.Alan<T>(o, ad);

    /// <summary>
    /// Summary grid cells are compared with numbers formatted in this culture, which writes a comma
    /// as the decimal mark (1.5 becomes "1,500" with "0.000").
    /// </summary>
    private static readonly CultureInfo Tr = CultureInfo.GetCultureInfo("tr-TR");

    private static MainForm AnaPencere()
    {
        // Session with 3600 s remaining and every module flag set to 1.
        var lisans = new LicenseSession(new StoredSession("a@b.c", "t"),
            new SessionInfo { SessionRemainingSec = 3600, Role = "betaUser",
                              Modules = new ModulesDto { Geo = 1, Iksa = 1, Ist = 1, Jet = 1, Kazik = 1, Leak = 1, Renvefen = 1, VeriR = 1, ZeminD = 1 } });
        var form = new MainForm(lisans);
        // Shown so the window is created and live while its menus are clicked.
        form.Show();
        return form;
    }

    private static void Kapat(MainForm form)
    {
        // Sets the private _dirty and _uploadIsPermitted fields to false by reflection before
        // Close.
        typeof(MainForm).GetField("_dirty", BindingFlags.NonPublic | BindingFlags.Instance)!.SetValue(form, false);
        typeof(MainForm).GetField("_uploadIsPermitted", BindingFlags.NonPublic | BindingFlags.Instance)!.SetValue(form, false);
        form.Close();
        form.Dispose();
    }

    /// <summary>Three borehole layers taken into the active wall from the Dayanma Yapıları tab.</summary>
    private static RetainingWorkspaceControl DayanmaSekmesi(MainForm form)
    {
        // Adds three layers running 0–2, 2–6 and 6–20 with no gaps between them; cohesion and unit
        // weights are decimals.
        var kuyu = Al<ProjectData>(form, "_project").Boreholes[0];
        kuyu.Layers.Add(new SoilLayer { TopElevation = 0, BottomElevation = 2, SoilCode = "SM", Description = "Siltli kum", FrictionAngle = 30, Cohesion = 0.2m, NaturalUnitWeight = 1.8m, SaturatedUnitWeight = 1.9m });
        kuyu.Layers.Add(new SoilLayer { TopElevation = 2, BottomElevation = 6, SoilCode = "SC", Description = "Killi kum", FrictionAngle = 28, Cohesion = 0.5m, NaturalUnitWeight = 1.85m, SaturatedUnitWeight = 1.95m });
        kuyu.Layers.Add(new SoilLayer { TopElevation = 6, BottomElevation = 20, SoilCode = "CL", Description = "Katı kil", FrictionAngle = 22, Cohesion = 2m, NaturalUnitWeight = 1.9m, SaturatedUnitWeight = 2.0m });
        // Selects the retaining tab, then clicks the soil-import menu of its workspace; afterwards
        // tests reach the wall through Aktif.
        Al<TabControl>(form, "tabMain").SelectedTab = Al<TabPage>(form, "tabRetaining");
        var alan = Al<RetainingWorkspaceControl>(form, "_retainingWorkspace");
        Al<ToolStripMenuItem>(alan, "mnuZeminAktar").PerformClick();
        return alan;
    }

    /// <summary>
    /// The workspace's private _wall field; tests compare instances against it with Assert.Same.
    /// </summary>
    private static RetainingWallAlternative Aktif(RetainingWorkspaceControl alan) => Al<RetainingWallAlternative>(alan, "_wall");

    /// <summary>
    /// Converts every row to strings with the invariant culture, and null cells become "", so rows
    /// can be compared by value.
    /// </summary>
    private static List<string[]> Satirlar(DataGridView g) =>
        g.Rows.Cast<DataGridViewRow>().Select(r => r.Cells.Cast<DataGridViewCell>().Select(c => Convert.ToString(c.Value, CultureInfo.InvariantCulture) ?? "").ToArray()).ToList();

    /// <summary>
    /// Yields each control before its own children, walking the whole tree below kok.
    /// </summary>
    private static IEnumerable<Control> Denetimler(Control kok)
    {
        foreach (Control c in kok.Controls)
        {
            yield return c;
            foreach (var alt in Denetimler(c)) yield return alt;
        }
    }

    /// <summary>Runs overall stability for every wall from the Duvarlar menu; returns the summary rows.</summary>
    private static List<string[]> TumDuvarlarToptan(RetainingWorkspaceControl alan, Pencereler p)
    {
        // Filled by the hook when the summary window appears; if it is still null after the click,
        // no summary window was handled and the assert fails.
        List<string[]>? ozet = null;
        p.Isle = f =>
        {
            // The batch start window is confirmed by clicking its _baslat button and left open,
            // because true is returned; the summary window has its grid copied and is then closed.
            if (f is RetainingTopluToptanBaslatForm) { Al<Button>(f, "_baslat").PerformClick(); return true; }
            if (f is RetainingToptanOzetForm) ozet = Satirlar(Al<DataGridView>(f, "_grid"));
            return false;
        };
        // ozet is checked right after this call, so the click must return only after the summary
        // window has been handled.
        Al<ToolStripMenuItem>(alan, "mnuTopluToptan").PerformClick();
        // Cleared so that any later window in the same test is simply closed.
        p.Isle = null;
        Assert.NotNull(ozet);
        return ozet!;
    }

    [Fact]
    public void Silinen_duvarin_yerine_etkin_duvar_editore_yuklenir()
    {
        using var kok = new GeciciKullaniciKoku();
        var form = AnaPencere();
        using var p = new Pencereler(form);
        try
        {
            var alan = DayanmaSekmesi(form);
            // The first wall is kept so the test can check that it becomes active again after the
            // new alternative is deleted.
            var ilk = Aktif(alan);
            var girdi = Al<Dictionary<string, TextBox>>(alan, "_inputs");
            var tip = Al<ComboBox>(alan, "_cmbType");
            int ilkTip = tip.SelectedIndex;
            Al<ToolStripMenuItem>(alan, "mnuYeniAlternatif").PerformClick();
            // Moves to the next type and wraps at the end: with 3 types, index 2 becomes 0. This
            // makes the new alternative differ from the first one.
            tip.SelectedIndex = (ilkTip + 1) % tip.Items.Count;
            // The height is typed in the current culture, as a user would enter it.
            girdi["H"].Text = 6.5.ToString(CultureInfo.CurrentCulture);
            // InputChanged is invoked by reflection with a null sender, so the typed height is
            // taken into the new alternative.
            typeof(RetainingWorkspaceControl).GetMethod("InputChanged", BindingFlags.NonPublic | BindingFlags.Instance)!.Invoke(alan, new object?[] { null, EventArgs.Empty });
            // The Yes answer goes to the delete confirmation.
            p.Cevaplar.Enqueue(DialogResult.Yes);
            Al<ToolStripMenuItem>(alan, "mnuSil").PerformClick();
            Assert.Same(ilk, Aktif(alan));
            // The editor must show the first wall's own height in "0.###" format, not the 6.5
            // typed for the deleted one.
            Assert.Equal(ilk.Height.ToString("0.###", CultureInfo.CurrentCulture), girdi["H"].Text);
            Assert.Equal(ilkTip, tip.SelectedIndex);
        }
        finally { Kapat(form); }
    }

    [Fact]
    public void Toptan_gocme_durum_secicisinde_bir_durum_tum_durum_gorunumundeki_tablolari_ve_hukmu_gosterir()
    {
        using var kok = new GeciciKullaniciKoku();
        var form = AnaPencere();
        using var p = new Pencereler(form);
        try
        {
            var alan = DayanmaSekmesi(form);
            // One entry per picker item: the lines of the 220-pixel-high text box, the 12-column
            // slice grid and the 4-column method grid.
            var gorunumler = new List<(string[] Ozet, List<string[]> Dilim, List<string[]> Yontem)>();
            p.Isle = f =>
            {
                if (f is not RetainingGocmeDetayForm) return false;
                // The detail window must hold exactly one combo box; Single throws otherwise.
                var secici = Denetimler(f).OfType<ComboBox>().Single();
                var gridler = Denetimler(f).OfType<DataGridView>().ToList();
                for (int i = 0; i < secici.Items.Count; i++)
                {
                    // The tables are read straight after each selection, so the view has to update
                    // synchronously.
                    secici.SelectedIndex = i;
                    gorunumler.Add((Denetimler(f).OfType<TextBox>().First(t => t.Height == 220).Lines,
                        Satirlar(gridler.Single(g => g.ColumnCount == 12)), Satirlar(gridler.Single(g => g.ColumnCount == 4))));
                }
                return false;
            };
            Al<ToolStripMenuItem>(alan, "mnuToptan").PerformClick();
            var gs = Aktif(alan).GlobalStability!;
            Assert.True(gs.Success, gs.Message);
            // The picker holds the governing view plus one view per case, so 3 cases give 4 views.
            Assert.Equal(gs.DurumSonuclari!.Count + 1, gorunumler.Count);
            // Item 0 is the governing view; the governing case picked alone shows the same.
            var yoneten = gorunumler[1 + gs.DurumSonuclari.ToList().FindIndex(d => d.Ad == gs.GoverningCase)];
            // Only the second summary line is compared between the two views.
            Assert.Equal(gorunumler[0].Ozet[1], yoneten.Ozet[1]);
            Assert.Equal(gorunumler[0].Dilim, yoneten.Dilim);
            Assert.Equal(gorunumler[0].Yontem, yoneten.Yontem);
            Assert.All(gorunumler, g => Assert.NotEmpty(g.Dilim));
            Assert.All(gorunumler, g => Assert.NotEmpty(g.Yontem));
            Assert.True(gs.AdaySayisi > 0);
        }
        finally { Kapat(form); }
    }

    [Fact]
    public void Ingilizcede_statik_satir_ve_tum_duvarlar_ozeti_toptan_gocme_guvenligini_gosterir()
    {
        using var kok = new GeciciKullaniciKoku();
        var form = AnaPencere();
        using var p = new Pencereler(form);
        try
        {
            // Set before the tab is opened and reset in finally, because AppOptions is shared by
            // later tests.
            AppOptions.Language = AppLanguage.English;
            var alan = DayanmaSekmesi(form);
            // With one wall, the summary has exactly one row.
            var satir = Assert.Single(TumDuvarlarToptan(alan, p));
            var gs = Aktif(alan).GlobalStability!;
            Assert.True(gs.Success, gs.Message);
            // The first case result is the static one, and its factor appears in the summary.
            double statik = gs.DurumSonuclari!.First().Fs;
            // Column 1 is the factor formatted "0.000" in Turkish: 1.5 would read "1,500".
            Assert.Equal(statik.ToString("0.000", Tr), satir[1]);
            // Column 2 must hold a value, not the dash placeholder.
            Assert.NotEqual("—", satir[2]);

            // Cleared so only messages from the active-wall solve are checked.
            p.Metinler.Clear();
            Al<ToolStripMenuItem>(alan, "mnuAktifCoz").PerformClick();
            // The interpolation uses the current culture, so the message must show the factor that
            // way, followed by "≥".
            Assert.Contains(p.Metinler, m => m.Contains($"{statik:0.000} ≥"));
            // The Turkish prompt text must not appear in the English run.
            Assert.DoesNotContain(p.Metinler, m => m.Contains("TOPTAN GÖÇME ile hesapla"));
        }
        finally
        {
            Kapat(form);
            AppOptions.Language = AppLanguage.Turkish;
        }
    }

    [Fact]
    public void Toptan_gocme_hukmu_dayanma_ayarlarindaki_gerekli_guvenlik_sayisina_gore_verilir()
    {
        using var kok = new GeciciKullaniciKoku();
        var form = AnaPencere();
        using var p = new Pencereler(form);
        try
        {
            var alan = DayanmaSekmesi(form);
            // A required static factor of 10 is set in the project's retaining settings, so the
            // verdict has to fail.
            Al<ProjectData>(form, "_project").RetainingStructures!.Settings.GlobalFsStatic = 10;
            var satir = Assert.Single(TumDuvarlarToptan(alan, p));
            var gs = Aktif(alan).GlobalStability!;
            Assert.True(gs.Success, gs.Message);
            // Column 3 starts with the required factor, "10,000 / ", followed by the computed one.
            Assert.StartsWith(10.0.ToString("0.000", Tr) + " / ", satir[3]);
            Assert.Equal(10.0, gs.DurumSonuclari!.First().GerekliFs);
            Assert.False(gs.Passed);
            // Column 4 carries the failing verdict.
            Assert.StartsWith("SAĞLAMIYOR", satir[4]);
        }
        finally { Kapat(form); }
    }
}
