/*
 * Drives the slope module's main window through its toolbars and menus while a timer answers the
 * windows that open, then checks the slope state. It does this twice: after the settings centre is
 * applied unchanged, and after the soil-nail wizard has run. Diyaloglar polls the open forms every
 * 100 ms and, for each one, either runs a registered step or closes it. It must exist before the
 * click that opens a window, or nothing answers that window. SevSekmesi builds the main window
 * with an in-memory licence session and selects its Şev tab. Sihirbazda combines the two to open
 * the wizard once per step and collect exception texts and the names of the windows answered.
 */
using System.Globalization;
using System.Reflection;
using BrireVio.Models;
using GeoShared;
using Renvefen.Core;
using Renvefen.Core.Uygulama;
using Renvefen.Ui;
using Xunit;

namespace BrireVio.Tests;

/// <summary>
/// The Şev tab's settings page applied unchanged, the soil-nail wizard's default wall method and
/// a creep test typed on the wizard's test page reaching a layer row.
/// </summary>
[Collection("Genel")]
public sealed class Sev5Tests
{
    /// <summary>
    /// Answers the modal windows that open while it lives: a window whose type has a step in
    /// <see cref="Adimlar"/> runs it once, message boxes and every other modal window are closed.
    /// </summary>
    private sealed class Diyaloglar : IDisposable
    {
        /// <summary>
        /// A WinForms timer ticks on the UI thread's message loop, so it keeps firing while a modal
        /// dialog runs its own loop; the 100 ms interval sets how soon each window is answered.
        /// </summary>
        private readonly System.Windows.Forms.Timer _z = new() { Interval = 100 };
        /// <summary>
        /// Forms already handled, so a form still visible on the next tick after its step was
        /// queued is not handled a second time.
        /// </summary>
        private readonly HashSet<Form> _islenen = new();
        /// <summary>
        /// In the order seen: the value of a private msgbox_text field when the form's type has
        /// one, else the form's type name; tests search this list for names such as
        /// AyarMerkeziForm.
        /// </summary>
        public List<string> Acilanlar { get; } = new();
        /// <summary>
        /// Keyed by the form type's short Name; a registered step replaces the default close, so
        /// the step must close the form itself if it should go.
        /// </summary>
        public Dictionary<string, Action<Form>> Adimlar { get; } = new();

        public Diyaloglar()
        {
            _z.Tick += (_, _) =>
            {
                // Copied to a list so the loop does not enumerate the live collection while forms
                // open or close.
                foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                {
                    // A form with no handle or not yet visible is left for a later tick, so a step
                    // never runs before the form is shown.
                    if (_islenen.Contains(f) || !f.IsHandleCreated || !f.Visible) continue;
                    bool adimli = Adimlar.TryGetValue(f.GetType().Name, out var adim);
                    // Modeless windows such as the main window are skipped unless a step is
                    // registered for their type; message boxes are handled even when not reported
                    // as modal.
                    if (!adimli && !f.Modal && !f.GetType().Name.Contains("MessageBox")) continue;
                    _islenen.Add(f);
                    var alan = f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                    Acilanlar.Add(alan?.GetValue(f) as string ?? f.GetType().Name);
                    // BeginInvoke queues the step or the close to run after this tick handler
                    // returns, inside the dialog's own message loop.
                    f.BeginInvoke(new Action(() => { if (adimli) adim!(f); else f.Close(); }));
                }
            };
            _z.Start();
        }

        public void Dispose()
        {
            // After Stop no further window is answered, so every dialog a test opens must open
            // while this object is alive.
            _z.Stop();
            _z.Dispose();
        }
    }

    /// <summary>The main window behind the gate, its Şev tab open; the test closes it.</summary>
    private sealed class SevSekmesi : IDisposable
    {
        public MainForm Form { get; }
        public SlopeWorkspaceControl Kesit { get; }

        public SevSekmesi()
        {
            // Set before any window below is built, so the whole test runs under the Turkish
            // setting.
            AppOptions.Language = AppLanguage.Turkish;
            // A session built directly in code with 3600 s remaining and all nine module flags set
            // to 1.
            var lisans = new LicenseSession(new StoredSession("a@b.c", "t"),
                new SessionInfo { SessionRemainingSec = 3600, Role = "betaUser",
                                  Modules = new ModulesDto { Geo = 1, Iksa = 1, Ist = 1, Jet = 1, Kazik = 1, Leak = 1, Renvefen = 1, VeriR = 1, ZeminD = 1 } });
            Form = new MainForm(lisans);
            Form.Show();
            // The tab control and page are fetched by field name, so a renamed field breaks every
            // test here at this point.
            Al<TabControl>(Form, "tabMain").SelectedTab = Al<TabPage>(Form, "tabSlope");
            // Kesit is the section workspace inside the slope module; the tests click its toolbar
            // and read its Durum.
            Kesit = Al<RenvefenModulControl>(Form, "_slopeWorkspace").Kesit;
        }

        public void Dispose()
        {
            // Both private flags are set to false by reflection before Close, so the window closes
            // with them cleared.
            typeof(MainForm).GetField("_dirty", BindingFlags.NonPublic | BindingFlags.Instance)!.SetValue(Form, false);
            typeof(MainForm).GetField("_uploadIsPermitted", BindingFlags.NonPublic | BindingFlags.Instance)!.SetValue(Form, false);
            Form.Close();
            Form.Dispose();
        }
    }

    /// <summary>
    /// Forwards to Yansima.Alan with the object and the member name; every lookup by name in this
    /// class goes through it.
    /// </summary>
    private static T Al<T>(object o, string ad) => Yansima.Alan<T>(o, ad);

    /// <summary>
    /// Walks the control tree depth first and yields every item of each ToolStrip it meets,
    /// drop-down children included, so toolbar buttons and menu entries at any depth are found.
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
    /// Yields the item before its drop-down children, recursively, so submenus of any depth are
    /// covered.
    /// </summary>
    private static IEnumerable<ToolStripItem> AltOgeler(ToolStripItem o)
    {
        yield return o;
        if (o is ToolStripDropDownItem d)
            foreach (ToolStripItem alt in d.DropDownItems)
                foreach (var x in AltOgeler(alt)) yield return x;
    }

    /// <summary>
    /// Clicks the first item whose Text equals metin exactly; First throws when nothing matches,
    /// which fails the test at that call.
    /// </summary>
    private static void Menu(SlopeWorkspaceControl kesit, string metin) =>
        Ogeler(kesit).First(o => o.Text == metin).PerformClick();

    /// <summary>
    /// Opens the soil-nail wizard from the section toolbar once for each step, gives every layer a
    /// bond stress and steps forward until <paramref name="kalan"/> tabs are left, then runs the step.
    /// </summary>
    private static List<string> Sihirbazda(int kalan, params Action<Form>[] adimlar)
    {
        // Exception texts from the steps come first, then the window names Diyaloglar answered;
        // the list serves as an assertion message.
        var notlar = new List<string>();
        // Counts openings of the wizard, so the first opening runs adimlar[0], the second
        // adimlar[1], and so on.
        int acilis = 0;
        using var d = new Diyaloglar();
        d.Adimlar["ZeminCivisiSihirbaziForm"] = f =>
        {
            try
            {
                // The grid's new-row placeholder is skipped; every other row's TBu cell is set to
                // the string "120".
                foreach (DataGridViewRow satir in Al<DataGridView>(f, "zeminTablosu").Rows)
                    if (!satir.IsNewRow) satir.Cells["TBu"].Value = "120";
                var sekmeler = Al<TabControl>(f, "sekmeler");
                // Clicks forward while the selected index is below TabCount − kalan: with 5 tabs
                // and kalan = 1 it stops on index 4, the last tab; with kalan = 2 it stops on
                // index 3.
                while (sekmeler.SelectedIndex < sekmeler.TabCount - kalan)
                    Al<Button>(f, "ileriDugmesi").PerformClick();
                adimlar[acilis++](f);
            }
            catch (Exception ex)
            {
                // The error is kept as text instead of escaping the BeginInvoke callback, so the
                // form is still closed below and the test can print it.
                notlar.Add(ex.ToString());
            }
            // Closed after the step and after an error alike, so each opening ends before the next
            // toolbar click.
            f.Close();
        };
        // Opened only after the step is registered, so the wizard is answered as soon as it shows.
        using var sev = new SevSekmesi();
        // One click on the section toolbar's bud button per step, each opening the wizard that the
        // next step in order answers.
        foreach (var _ in adimlar) Al<ToolStripButton>(sev.Kesit, "bud").PerformClick();
        // Added after all clicks, so the window names follow any exception texts.
        notlar.AddRange(d.Acilanlar);
        return notlar;
    }

    [Fact]
    public void SettingsAppliedUnchangedKeepTheSettingsAndTheSafetyFactor()
    {
        using var d = new Diyaloglar();
        d.Adimlar["AyarMerkeziForm"] = merkez =>
        {
            // Applies the settings centre without touching any field; if applying leaves it open,
            // it is closed here so the menu click below can return.
            Al<Button>(merkez, "_btnUygula").PerformClick();
            if (merkez.Visible) merkez.Close();
        };
        using var sev = new SevSekmesi();
        var kesit = sev.Kesit;
        // Loads the sample model and analyses it first, so there is a safety factor to compare
        // with after the apply.
        Menu(kesit, U.T.SampleModel.S);
        Menu(kesit, U.T.Analyze.S);
        // The ! assumes the analysis found a critical surface; a null here fails with an exception
        // before any assertion.
        double once = Al<SearchResult>(kesit, "bru").Critical!.FactorOfSafety;
        var durum = kesit.Durum;
        // The analysis basis, the search solver and the cohesion-term setting, compared as one
        // tuple after the apply.
        var ayarlar = (durum.Settings.Basis, durum.Search.Solver, durum.Settings.KohezyonTerimi);
        // Re-reads durum.ZeminCivisiAyarlari on every call and lists each public property as
        // Name=Value, so both a changed value and a replaced object show up in the comparison.
        Func<List<string>> civiAyarlari = () => typeof(ZeminCivisiAyarlari).GetProperties()
            .Select(p => p.Name + "=" + p.GetValue(durum.ZeminCivisiAyarlari)).ToList();
        var civi = civiAyarlari();

        Al<ToolStripMenuItem>(sev.Form, "mnuSettings").PerformClick();

        Assert.Contains("AyarMerkeziForm", d.Acilanlar);
        Assert.Equal(ayarlar, (durum.Settings.Basis, durum.Search.Solver, durum.Settings.KohezyonTerimi));
        Assert.Equal(civi, civiAyarlari());
        Menu(kesit, U.T.Analyze.S);
        // A fresh analysis after the apply must reproduce the earlier safety factor to six decimal
        // places.
        Assert.Equal(once, Al<SearchResult>(kesit, "bru").Critical!.FactorOfSafety, 6);
    }

    [Fact]
    public void SoilNailWizardCanDesignBeforeItsSettingsPageIsOpened()
    {
        bool hazir = false;
        // With kalan = 1 the step runs on the wizard's last tab, reached by stepping forward only,
        // and records whether iptalDugmesi is enabled there.
        var notlar = Sihirbazda(1, f => hazir = Al<Button>(f, "iptalDugmesi").Enabled);

        // The collected notes become the failure message, so an exception inside the step is
        // shown.
        Assert.True(hazir, string.Join("\n", notlar));
    }

    /// <summary>
    /// A creep test and its readings typed on the test page: the transfer writes its τbu and the
    /// source note to the first layer row, and the wizard opened again shows the test's type.
    /// </summary>
    [Fact]
    public void CreepTestTypedOnTheTestPageReachesTheLayerAndKeepsItsType()
    {
        // All four stay null if the step throws before its last line; the assertions then fail
        // with the notes as message.
        object? tau = null, not = null, beklenenNot = null, tur = null;
        // With kalan = 2 each opening stops one tab before the last: the first step types the test
        // and transfers it, the second only reads the test's type back.
        var notlar = Sihirbazda(2, f =>
        {
            var deneyler = Al<DataGridView>(f, "olcumTablosu");
            // Cells in column order: K1, Kripli, "100", "3", then two empty cells.
            deneyler.Rows.Add("K1", "Kripli", "100", "3", "", "");
            // The new test row is made current before its readings are typed into sonucTablosu.
            deneyler.CurrentCell = deneyler.Rows[0].Cells[0];
            var okumalar = Al<DataGridView>(f, "sonucTablosu");
            // Three reading rows of three columns each, starting from all zeros.
            okumalar.Rows.Add("0", "0", "0");
            okumalar.Rows.Add("100", "1", "1");
            okumalar.Rows.Add("100", "10", "2");
            var hedef = Al<ComboBox>(f, "egriTipiSecimi");
            // The buttons that share egriTipiSecimi's parent, in their order in the Controls
            // collection; the first is clicked before index 0 is chosen and the last after it.
            var dugmeler = hedef.Parent!.Controls.OfType<Button>().ToList();
            dugmeler.First().PerformClick();
            hedef.SelectedIndex = 0;
            dugmeler.Last().PerformClick();
            // Row 0 of zeminTablosu is the layer row the transfer is checked on.
            var satir = Al<DataGridView>(f, "zeminTablosu").Rows[0];
            (tau, not, beklenenNot) = (satir.Cells["TBu"].Value, satir.Cells["TKaynakNotu"].Value, (satir.Tag as SihirbazTabakasi)?.KaynakNotu);
        }, f => tur = Al<DataGridView>(f, "olcumTablosu").Rows[0].Cells["Tur"].Value);

        // 100 kN over D = 0.1 m, L = 3 m gives τbu = 100/(π·0.1·3) ≈ 106.1 kPa.
        Assert.Equal((100 / (Math.PI * 0.1 * 3)).ToString("0.#", CultureInfo.CurrentCulture), tau);
        // The cell's note must equal the KaynakNotu held by the row's Tag layer, so grid and layer
        // object agree.
        Assert.True(not != null && not.Equals(beklenenNot), string.Join("\n", notlar));
        // Read on the second opening, so the type survived closing and reopening the wizard.
        Assert.Equal("Kripli", tur);
    }
}
