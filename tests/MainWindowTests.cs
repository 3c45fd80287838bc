/*
 * Tests drive the main window through a licence session built by Oturum. They reach its private
 * controls and flags by reflection through Alan and Oge, and press menu items with PerformClick.
 * Every test except the first creates a Diyaloglar before the form, so its polling timer is
 * already running when a click opens a modal window. That timer records message-box texts, hands
 * out queued answers, fills file dialogs from Dosya and runs one-shot steps registered with Adim.
 * Each test also opens a GeciciKullaniciKoku, and the files it writes go under that object's Kok
 * folder.
 */
using System.Reflection;
using System.Text.Json;
using BrireVio.Models;
using GeoShared;
using KazikTemelleri.Hesap;
using KazikTemelleri.Proje;
using QuadeLin.Ortak;
using Xunit;

namespace BrireVio.Tests;

/// <summary>The main window opened behind the licence gate with a signed-in session.</summary>
[Collection("Genel")]
public class MainWindowTests
{
    /// <summary>
    /// Every module flag is set to 1, so a default Oturum sees all module tabs; the first test
    /// passes a set with only Geo to prove that an unlicensed tab is left out.
    /// </summary>
    private static readonly ModulesDto HepsiAcik = new() { Geo = 1, Iksa = 1, Ist = 1, Jet = 1, Kazik = 1, Leak = 1, Renvefen = 1, VeriR = 1, ZeminD = 1 };

    /// <summary>
    /// Defaults are the "betaUser" role, 3600 s and all modules; tests override the role to reach
    /// the beta-only message, or the seconds to reach expiry. For example, Oturum(saniye: 7) runs
    /// out within the 20 s wait of the expiry test. Name and Company are the values the dashboard
    /// test reads back.
    /// </summary>
    private static LicenseSession Oturum(string rol = "betaUser", int saniye = 3600, ModulesDto? moduller = null) =>
        new(new StoredSession("a@b.c", "t"), new SessionInfo
        {
            SessionRemainingSec = saniye, HeartbeatIntervalSec = 120, Role = rol, Name = "Ayşe", Email = "ayse@ornek.com",
            Company = "Zemin Ltd", Modules = moduller ?? HepsiAcik,
        });

    /// <summary>
    /// Reads a member by name through Yansima, so tests can reach private controls and flags such
    /// as _dirty and _currentFilePath.
    /// </summary>
    private static T Alan<T>(object nesne, string ad) => Yansima.Alan<T>(nesne, ad);
    private static ToolStripMenuItem Oge(MainForm f, string ad) => Alan<ToolStripMenuItem>(f, ad);
    private static TabControl Sekmeler(MainForm f) => Alan<TabControl>(f, "tabMain");
    /// <summary>
    /// Returns the tab page names in display order, so Assert.Equal on the result checks both which
    /// tabs exist and their order.
    /// </summary>
    private static List<string> SekmeAdlari(MainForm f) => Sekmeler(f).TabPages.Cast<TabPage>().Select(p => p.Name).ToList();

    /// <summary>
    /// Answers the modal windows that open while it lives: message boxes get the queued answers
    /// (or are closed) and their texts are kept; file dialogs get <see cref="Dosya"/> typed in and
    /// confirmed; other windows run the given step once. Every step is posted (BeginInvoke), so
    /// a step that opens another modal window never runs inside the timer's own tick.
    /// </summary>
    private sealed class Diyaloglar : IDisposable
    {
        /// <summary>
        /// The WinForms timer ticks on the UI thread, so it keeps ticking inside a modal dialog's
        /// message loop and polls the open forms about every 100 ms.
        /// </summary>
        private readonly System.Windows.Forms.Timer _zamanlayici = new() { Interval = 100 };
        /// <summary>
        /// Holds the forms already answered, so a form still open on a later tick is neither
        /// answered again nor has its text recorded twice.
        /// </summary>
        private readonly HashSet<Form> _islenen = new();
        /// <summary>
        /// Each pair is a match test and a step; a pair is removed when it first matches, so each
        /// step runs at most once.
        /// </summary>
        private readonly List<(Func<Form, bool> Uyar, Action<Form> Adim)> _adimlar = new();
        /// <summary>
        /// Holds the joined texts of each message box in the order the boxes were found; tests
        /// search it with Contains or count the matches.
        /// </summary>
        public List<string> Mesajlar { get; } = new();
        /// <summary>
        /// Holds the exceptions thrown by steps, plus any notes that steps add themselves; tests
        /// assert that it is empty.
        /// </summary>
        public List<string> Hatalar { get; } = new();
        /// <summary>
        /// Answers are taken one per message box, in order; when the queue is empty, the box is
        /// closed instead.
        /// </summary>
        public Queue<DialogResult> Cevaplar { get; } = new();
        /// <summary>
        /// Read when the file dialog is found, so it must be set before the click that opens the
        /// dialog; null cancels the dialog.
        /// </summary>
        public string? Dosya;
        /// <summary>
        /// Counts the file dialogs seen; the save tests use it to tell a Save As from a plain save
        /// (the count stays at 1 after the second Save).
        /// </summary>
        public int DosyaDiyalogu;

        public Diyaloglar()
        {
            _zamanlayici.Tick += (_, _) =>
            {
                // Works on a snapshot, because answering or closing forms can change
                // Application.OpenForms while it is being enumerated.
                foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                {
                    // A form without a handle cannot take BeginInvoke, and a form not yet visible
                    // has not yet started its modal loop; both are left for a later tick.
                    if (_islenen.Contains(f) || !f.IsHandleCreated || !f.Visible) continue;
                    if (f.GetType().Name.Contains("MessageBox"))
                    {
                        _islenen.Add(f);
                        Mesajlar.Add(string.Join(" ", Yazilar(f)));
                        // None serves as the marker for "close the box", because there is no
                        // queued answer.
                        var cevap = Cevaplar.Count > 0 ? Cevaplar.Dequeue() : DialogResult.None;
                        f.BeginInvoke(new Action(() => { if (cevap == DialogResult.None) f.Close(); else f.DialogResult = cevap; }));
                    }
                    else if (f.GetType().Name == "DialogForm" && f.GetType().DeclaringType == typeof(CommonDialog))
                    {
                        _islenen.Add(f);
                        DosyaDiyalogu++;
                        // Mono's file dialog is a form of its own: the chosen name is set on the
                        // dialog and the form is confirmed, as its Open/Save button does.
                        var diyalog = (FileDialog)f.GetType().GetField("owner", BindingFlags.NonPublic | BindingFlags.Instance)!.GetValue(f)!;
                        // Copies the path now, so the posted step uses the value present when the
                        // dialog was found even if the test later changes Dosya.
                        var yol = Dosya;
                        f.BeginInvoke(new Action(() =>
                        {
                            if (yol != null) diyalog.FileName = yol;
                            // Closing the form otherwise counts as its Cancel button.
                            typeof(FileDialog).GetField("disable_form_closed_event", BindingFlags.NonPublic | BindingFlags.Instance)!.SetValue(diyalog, yol != null);
                            // OK confirms the typed path; without a path the dialog returns
                            // Cancel.
                            f.DialogResult = yol != null ? DialogResult.OK : DialogResult.Cancel;
                        }));
                    }
                    else
                    {
                        // Iterates a copy because the matched pair is removed inside the loop; the
                        // break lets a form take only the first matching step.
                        foreach (var (uyar, adim) in _adimlar.ToList())
                        {
                            if (!uyar(f)) continue;
                            _islenen.Add(f);
                            _adimlar.Remove((uyar, adim));
                            f.BeginInvoke(new Action(() =>
                            {
                                // A failing step is recorded and its form closed, so the modal
                                // call returns and the test can report Hatalar instead of hanging.
                                try { adim(f); }
                                catch (Exception ex) { Hatalar.Add(ex.ToString()); f.Close(); }
                            }));
                            break;
                        }
                    }
                }
            };
            // Starts in the constructor, so an instance must exist before the action that opens a
            // modal window.
            _zamanlayici.Start();
        }

        /// <summary>
        /// Steps apply only to forms that the message-box and file-dialog branches do not take;
        /// registration must come before the click that opens the form.
        /// </summary>
        public void Adim(Func<Form, bool> uyar, Action<Form> adim) => _adimlar.Add((uyar, adim));

        /// <summary>
        /// Collects texts depth first: the control's own Text, then its children's texts, then a
        /// private msgbox_text field when the type declares one, so body text kept only in that
        /// field still reaches Mesajlar.
        /// </summary>
        private static IEnumerable<string> Yazilar(Control c)
        {
            if (!string.IsNullOrEmpty(c.Text)) yield return c.Text;
            foreach (Control alt in c.Controls)
                foreach (var y in Yazilar(alt)) yield return y;
            var alan = c.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
            if (alan?.GetValue(c) is string s) yield return s;
        }

        /// <summary>
        /// Stopping the timer keeps it from answering windows that later tests in the same
        /// collection open.
        /// </summary>
        public void Dispose()
        {
            _zamanlayici.Stop();
            _zamanlayici.Dispose();
        }
    }

    /// <summary>
    /// A licence with only Geo must show the soil tab and hide the shoring tab.
    /// </summary>
    [Fact]
    public void MainWindowOpensBehindTheLicenceGateWithTheLicensedModuleTabs()
    {
        using var kok = new GeciciKullaniciKoku();
        using var mesajlar = new MesajKapatici();
        var lisans = new LicenseSession(new StoredSession("a@b.c", "t"),
            new SessionInfo { SessionRemainingSec = 3600, Role = "betaUser", Modules = new ModulesDto { Geo = 1 } });
        using var form = new MainForm(lisans);
        form.Show();
        // Uses Controls.Find rather than reflection; Single fails if the name occurs more than
        // once.
        var sekmeler = ((TabControl)form.Controls.Find("tabMain", true).Single()).TabPages.Cast<TabPage>().Select(p => p.Name).ToList();
        Assert.Contains("tabSoil", sekmeler);
        Assert.DoesNotContain("tabShoring", sekmeler);
        form.Close();
    }

    /// <summary>
    /// Role "user" must bring up the message containing "beta test" and leave only the two
    /// non-module tabs, in this order.
    /// </summary>
    [Fact]
    public void RoleOtherThanBetaOrAdminGetsTheMessageAndNoModuleTabs()
    {
        using var kok = new GeciciKullaniciKoku();
        using var d = new Diyaloglar();
        using var form = new MainForm(Oturum("user"));
        form.Show();
        Assert.Contains(d.Mesajlar, m => m.Contains("beta test"));
        Assert.Equal(new[] { "tabSiteBuilding", "tabDashBoard" }, SekmeAdlari(form));
        form.Close();
    }

    [Fact]
    public void SessionWarnsBeforeExpiryThenEndsAndClosesTheWindow()
    {
        using var kok = new GeciciKullaniciKoku();
        using var d = new Diyaloglar();
        // The form is not in a using block because the session end disposes it; Bekle polls for up
        // to 20000 ms, and each failure message joins all the recorded texts.
        var form = new MainForm(Oturum(saniye: 7));
        form.Show();
        // The heartbeat loop ticks every 5 s: at 5 s about 2 s are left (warned, rounded up to 1
        // minute); at 10 s the session has run out, its message is shown and the window closes.
        Assert.True(Yansima.Bekle(() => form.IsDisposed, 20000), string.Join(" | ", d.Mesajlar));
        Assert.True(d.Mesajlar.Any(m => m.Contains("yaklaşık 1 dakika içinde dolacak")), string.Join(" | ", d.Mesajlar));
        Assert.True(d.Mesajlar.Any(m => m.Contains("Oturum süreniz doldu") && m.Contains("Program kapatılacak.")), string.Join(" | ", d.Mesajlar));
    }

    [Fact]
    public void LogOutClosesTheWindowAndClearsTheStoredSession()
    {
        using var kok = new GeciciKullaniciKoku();
        using var d = new Diyaloglar();
        // Stores a session first, so the null Load at the end proves that logging out removed it.
        SessionStore.Save(new StoredSession("a@b.c", "t"));
        var form = new MainForm(Oturum());
        form.Show();
        // The window titled "Çıkış" is answered through Adim with Yes; only a form that neither
        // the message-box nor the file-dialog branch takes can reach this step.
        d.Adim(f => f.Text == "Çıkış", f => f.DialogResult = DialogResult.Yes);
        Oge(form, "hesaptanÇıkışYapToolStripMenuItem").PerformClick();
        // PerformClick returns only after the modal confirmation has closed, so disposal can be
        // asserted right away.
        Assert.True(form.IsDisposed);
        Assert.Null(SessionStore.Load());
    }

    [Fact]
    public void SavedProjectReopensInANewWindowWithItsModuleState()
    {
        using var kok = new GeciciKullaniciKoku();
        using var d = new Diyaloglar();
        string yol = Path.Combine(kok.Kok, "deneme.geos");
        string kazikOnce;
        using (var form = new MainForm(Oturum()))
        {
            form.Show();
            Alan<TextBox>(form, "txtProjectName").Text = "Deneme Projesi";
            var sekmeler = Sekmeler(form);
            sekmeler.SelectedTab = Alan<TabPage>(form, "tabPile");
            var kazik = Alan<KazikTemelleri.Ui.MainForm>(form, "_kazikModul");
            // Loads a known pile model into the module as text, after selecting tabPile so the
            // module exists; the soil is then serialised to compare after reopening.
            kazik.ProjeyiMetindenOku(KazikProjeDosyasi.MetneYaz(KiyaslamaOrnekleri.MustangIsland().Model));
            kazikOnce = JsonSerializer.Serialize(KazikProjeDosyasi.MetindenOku(kazik.ProjeyiMetneYaz())!.Zemin);

            // Save on a new project goes through Save As (its file dialog).
            d.Dosya = yol;
            Oge(form, "mnuSave").PerformClick();
            // One dialog proves that the first Save on an unsaved project went through Save As.
            Assert.Equal(1, d.DosyaDiyalogu);
            Assert.True(File.Exists(yol));
            Assert.False(Alan<bool>(form, "_dirty"));
            Assert.Contains("deneme", form.Text);

            // Save on a saved project writes the same file without a dialog.
            Alan<TextBox>(form, "txtProjectName").Text = "Deneme Projesi 2";
            // Editing the project name marks the project changed again.
            Assert.True(Alan<bool>(form, "_dirty"));
            Oge(form, "mnuSave").PerformClick();
            // The count is still 1, so the second Save wrote to the known path without a dialog.
            Assert.Equal(1, d.DosyaDiyalogu);
            Assert.False(Alan<bool>(form, "_dirty"));
        }

        // A fresh window opens the saved file; the name, the stored path and the pile soil JSON
        // must all match what the first window saved.
        using var ikinci = new MainForm(Oturum());
        ikinci.Show();
        d.Dosya = yol;
        Oge(ikinci, "mnuOpen").PerformClick();
        Assert.Equal("Deneme Projesi 2", Alan<TextBox>(ikinci, "txtProjectName").Text);
        Assert.Equal(yol, Alan<string>(ikinci, "_currentFilePath"));
        Sekmeler(ikinci).SelectedTab = Alan<TabPage>(ikinci, "tabPile");
        var geri = KazikProjeDosyasi.MetindenOku(Alan<KazikTemelleri.Ui.MainForm>(ikinci, "_kazikModul").ProjeyiMetneYaz())!;
        Assert.NotEmpty(geri.Zemin.Tabakalar);
        Assert.Equal(kazikOnce, JsonSerializer.Serialize(geri.Zemin));
    }

    [Fact]
    public void UnsavedChangesPromptCancelKeepsNoDiscardsYesSavesFirst()
    {
        using var kok = new GeciciKullaniciKoku();
        using var d = new Diyaloglar();
        using var form = new MainForm(Oturum());
        form.Show();
        var ad = Alan<TextBox>(form, "txtProjectName");
        ad.Text = "Kaydedilmedi";

        // Cancel on the unsaved-changes prompt must leave the name and the changed flag as they
        // were.
        d.Cevaplar.Enqueue(DialogResult.Cancel);
        Oge(form, "mnuNew").PerformClick();
        Assert.Contains(d.Mesajlar, m => m.Contains("kaydedilmemiş değişiklikler"));
        Assert.Equal("Kaydedilmedi", ad.Text);
        Assert.True(Alan<bool>(form, "_dirty"));

        // No discards the changes: the name is cleared, the project counts as unchanged and no
        // file dialog opens.
        d.Cevaplar.Enqueue(DialogResult.No);
        Oge(form, "mnuNew").PerformClick();
        Assert.Equal(2, d.Mesajlar.Count(m => m.Contains("kaydedilmemiş değişiklikler")));
        Assert.Equal(string.Empty, ad.Text);
        Assert.False(Alan<bool>(form, "_dirty"));
        Assert.Equal(0, d.DosyaDiyalogu);

        // Yes saves first (a new project asks where), then starts the new project.
        ad.Text = "Kaydedilecek";
        string yol = Path.Combine(kok.Kok, "once.geos");
        // Yes saves first; for a project without a path, that goes through the dialog to
        // once.geos, which must then contain the old name before the new project starts.
        d.Cevaplar.Enqueue(DialogResult.Yes);
        d.Dosya = yol;
        Oge(form, "mnuNew").PerformClick();
        Assert.Equal(1, d.DosyaDiyalogu);
        Assert.Contains("Kaydedilecek", File.ReadAllText(yol));
        Assert.Equal(string.Empty, ad.Text);
    }

    [Fact]
    public void SaveThatCannotWriteReportsItAndKeepsTheProjectUnsaved()
    {
        using var kok = new GeciciKullaniciKoku();
        using var d = new Diyaloglar();
        using var form = new MainForm(Oturum());
        form.Show();
        Alan<TextBox>(form, "txtProjectName").Text = "Yazılamayan";
        // The folder is a file, so nothing can be written under it.
        string engel = Path.Combine(kok.Kok, "dosya");
        File.WriteAllText(engel, "x");
        d.Dosya = Path.Combine(engel, "proje.geos");
        Oge(form, "mnuSaveAs").PerformClick();
        // A failed write reports an error and adopts no path, so the project stays changed and
        // pathless.
        Assert.Contains(d.Mesajlar, m => m.Contains("Proje KAYDEDİLMEDİ"));
        Assert.True(Alan<bool>(form, "_dirty"));
        Assert.Null(Alan<string>(form, "_currentFilePath"));
    }

    [Fact]
    public void OpenImportsAnOlderGeosAndReadsJsonAndReportsAnUnreadableFile()
    {
        using var kok = new GeciciKullaniciKoku();
        using var d = new Diyaloglar();
        using var form = new MainForm(Oturum());
        form.Show();
        var ad = Alan<TextBox>(form, "txtProjectName");

        string eski = Path.Combine(kok.Kok, "eski.geos");
        // Older format: SabitDegiskenler holds name/value rows and ZeminVeri holds layer
        // elevations with USCS codes; the test expects these to map to the name, the city and the
        // first borehole's layers CL and SP.
        File.WriteAllText(eski, """
            {"SabitDegiskenler":[{"Columns":["isim","deger"],"Rows":[["arsa_proje","Eski Proje"],["arsa_il","Ankara"],["yapi_b","12"],["yapi_l","20"]]}],
             "ZeminVeri":[{"Columns":["Kot1","kot2","zeminUSCS"],"Rows":[["0","5","CL"],["5","12","SP"]]}]}
            """);
        d.Dosya = eski;
        Oge(form, "mnuOpen").PerformClick();
        Assert.Equal("Eski Proje", ad.Text);
        Assert.Equal("Ankara", Alan<TextBox>(form, "txtCity").Text);
        var proje = Alan<ProjectData>(form, "_project");
        Assert.Equal(new[] { "CL", "SP" }, proje.Boreholes[0].Layers.Select(l => l.SoilCode));
        // An imported project has no path (the next Save asks where) and counts as changed.
        Assert.Null(Alan<string>(form, "_currentFilePath"));
        Assert.True(Alan<bool>(form, "_dirty"));
        Assert.Contains(d.Mesajlar, m => m.Contains("içe aktarıldı"));

        string json = Path.Combine(kok.Kok, "proje.json");
        var p = new ProjectData();
        p.Site.ProjectName = "Json Proje";
        File.WriteAllText(json, JsonSerializer.Serialize(p, GeosKayit.JsonAyarlari));
        // The import left the project marked changed, so the unsaved-changes prompt appears; No
        // discards the imported project before the JSON file opens.
        d.Cevaplar.Enqueue(DialogResult.No);
        d.Dosya = json;
        Oge(form, "mnuOpen").PerformClick();
        Assert.Equal("Json Proje", ad.Text);
        Assert.Equal(json, Alan<string>(form, "_currentFilePath"));

        string bozuk = Path.Combine(kok.Kok, "bozuk.geos");
        File.WriteAllText(bozuk, "{ bu json değil");
        d.Dosya = bozuk;
        // An unreadable file must report an error and leave the loaded "Json Proje" in place.
        Oge(form, "mnuOpen").PerformClick();
        Assert.Contains(d.Mesajlar, m => m.Contains("Proje dosyası açılamadı"));
        Assert.Equal("Json Proje", ad.Text);
    }

    [Fact]
    public void SettingsCentreGeneralPageAppliesAndSwitchesTheLanguage()
    {
        using var kok = new GeciciKullaniciKoku();
        using var d = new Diyaloglar();
        using var form = new MainForm(Oturum());
        form.Show();
        // Holds the menu item found by its Turkish text, so the test can check that it is
        // relabelled after the language switch and back.
        var sablonlar = Oge(form, "mnuReportDrawing").DropDownItems.OfType<ToolStripMenuItem>().Single(o => o.Text == "Rapor şablonları…");
        try
        {
            // Waits until the general page holds its SettingsForm, then sets the SPT interval to
            // 2.25, picks English and applies; if the window is still visible, the apply did not
            // close it, so a note is recorded and the window closed.
            d.Adim(f => f is AyarMerkeziForm && f.Controls.OfType<TabControl>().Single().TabPages[0].Controls.OfType<SettingsForm>().Any(), merkez =>
            {
                var ayar = merkez.Controls.OfType<TabControl>().Single().TabPages[0].Controls.OfType<SettingsForm>().Single();
                Alan<NumericEntry>(ayar, "nudSptInterval").Value = 2.25m;
                Alan<RadioButton>(ayar, "rbDilIngilizce").Checked = true;
                Alan<Button>(merkez, "_btnUygula").PerformClick();
                if (merkez.Visible) { d.Hatalar.Add("not applied"); merkez.Close(); }
            });
            Oge(form, "mnuSettings").PerformClick();
            Assert.Empty(d.Hatalar);

            Assert.Equal(2.25m, Alan<ProjectData>(form, "_project").Settings.SptInterval);
            Assert.Equal(2.25m, Alan<NumericEntry>(form, "nudSptInterval").Value);
            Assert.True(Alan<bool>(form, "_dirty"));
            Assert.True(OrtakDil.IngilizceMi);
            Assert.Equal("Report templates…", sablonlar.Text);
            Assert.Contains(d.Mesajlar, m => m.Contains("Language setting saved"));
        }
        finally
        {
            // Resets the language to Turkish even on failure, so later tests in the shared
            // collection do not start in English.
            OrtakDil.Ayarla(ArayuzDili.Turkce, false);
        }
        Assert.Equal("Rapor şablonları…", sablonlar.Text);
    }

    [Fact]
    public void SettingsCentreModulePageAppliesToTheModule()
    {
        using var kok = new GeciciKullaniciKoku();
        using var d = new Diyaloglar();
        using var form = new MainForm(Oturum());
        form.Show();
        d.Adim(f => f is AyarMerkeziForm, merkez =>
        {
            // Selecting the module's page builds the module (if its tab was never opened) and
            // embeds its own settings window.
            var sekmeler = merkez.Controls.OfType<TabControl>().Single();
            // Selecting this page must build the module and embed its settings window, which the
            // test then edits.
            sekmeler.SelectedTab = sekmeler.TabPages.Cast<TabPage>().Single(t => t.Text == "Veri Raporu");
            var sayfa = sekmeler.SelectedTab.Controls.OfType<VeriRaporu.Ui.AyarlarPenceresi>().Single();
            Alan<TextBox>(sayfa, "_txtKuyuCapi").Text = "146";
            Alan<Button>(merkez, "_btnUygula").PerformClick();
            if (merkez.Visible) { d.Hatalar.Add("not applied"); merkez.Close(); }
        });
        Oge(form, "mnuSettings").PerformClick();
        Assert.True(d.Hatalar.Count == 0, string.Join("\n", d.Hatalar));
        var modul = Alan<VeriRaporu.Ui.MainForm>(form, "_veriRaporuModul");
        // The typed 146 must reach the module's own project, read back as the string "146".
        Assert.Equal("146", VeriRaporu.Kopru.VeriRaporuProjeDosyasi.MetindenOku(modul.ProjeyiMetneYaz())!.Ayarlar.SptKuyuCapiMm);
    }

    [Fact]
    public void DashboardTabShowsTheSessionsUserAndLicence()
    {
        using var kok = new GeciciKullaniciKoku();
        using var d = new Diyaloglar();
        using var form = new MainForm(Oturum());
        form.Show();
        var tab = Alan<TabPage>(form, "tabDashBoard");
        Sekmeler(form).SelectedTab = tab;
        var panel = tab.Controls.OfType<DashBoard.DashboardPanel>().Single();
        Assert.Equal("Ayşe", Alan<Label>(panel, "lbl_Name").Text);
        Assert.Equal("Zemin Ltd", Alan<Label>(panel, "lbl_Company").Text);
        // The dashboard must show the session's name and company, and no rows in the bucket grid.
        Assert.Equal(0, Alan<DataGridView>(panel, "dt_BucketNames").Rows.Count);
    }

    [Fact]
    public void HelpItemsShowTheirMessagesAndTheVersionCheckNeedsTheUpdater()
    {
        using var kok = new GeciciKullaniciKoku();
        using var d = new Diyaloglar();
        using var form = new MainForm(Oturum());
        form.Show();
        Oge(form, "mnuHelpDocumentation").PerformClick();
        Assert.Contains(d.Mesajlar, m => m.Contains("TBDY 2018 sınıflandırma"));
        Oge(form, "mnuHelpContact").PerformClick();
        Assert.Contains(d.Mesajlar, m => m.Contains("Firma Bilgileri"));

        // GSUpdater.exe is an outside program that is not next to the executable here: the check
        // says so and the window stays open.
        Assert.False(File.Exists(Path.Combine(AppContext.BaseDirectory, "GSUpdater.exe")));
        // Yes answers the version message's question, which leads on to the updater check.
        d.Cevaplar.Enqueue(DialogResult.Yes);
        Oge(form, "mnuHelpVersion").PerformClick();
        Assert.Contains(d.Mesajlar, m => m.Contains("Version:") && m.Contains("Güncelleme olup olmadığı"));
        Assert.Contains(d.Mesajlar, m => m.Contains("Güncelleme programı bulunamadı."));
        Assert.False(form.IsDisposed);
    }

    [Fact]
    public void EachModuleTabBuildsItsModuleAndTheModulesMenuOpensCpt()
    {
        using var kok = new GeciciKullaniciKoku();
        using var d = new Diyaloglar();
        using var form = new MainForm(Oturum());
        form.Show();
        // Maps each tab name to the control type that must be inside the tab once it is selected.
        var beklenen = new Dictionary<string, Type>
        {
            ["tabVeriRaporu"] = typeof(VeriRaporu.Ui.MainForm),
            ["tabImprovement"] = typeof(ZeminIyilestirme.Ui.MainForm),
            ["tabSlope"] = typeof(Renvefen.Ui.RenvefenModulControl),
            ["tabPile"] = typeof(KazikTemelleri.Ui.MainForm),
            ["tabRetaining"] = typeof(BrireVio.RetainingStructures.RetainingWorkspaceControl),
            ["tabShoring"] = typeof(Iksa.Ui.IksaWorkspaceControl),
            ["tabSizma"] = typeof(QuadeLin.Garnerex.Ui.MainForm),
            ["tabDynamics"] = typeof(GarbeRia.MainForm),
        };
        foreach (var cift in beklenen)
        {
            var (ad, tur) = (cift.Key, cift.Value);
            var tab = Alan<TabPage>(form, ad);
            Sekmeler(form).SelectedTab = tab;
            // On failure, the message lists each control found in the tab with its type and text.
            Assert.True(tab.Controls.Cast<Control>().Any(tur.IsInstanceOfType), ad + ": " + string.Join(", ", tab.Controls.Cast<Control>().Select(c => c.GetType().Name + " " + c.Text)));
        }
        // No message boxes means that building each module raised no error prompt.
        Assert.Empty(d.Mesajlar);

        // The engineering items share one modeless window that opens on the named module.
        Oge(form, "mnuModuleSpectrum").PerformClick();
        var muhendislik = Alan<EngineeringModulesForm>(form, "_engineeringModulesForm");
        Assert.True(muhendislik.Visible);
        Assert.Same(Alan<TabPage>(muhendislik, "tabSpectrum"), Alan<TabControl>(muhendislik, "tabModules").SelectedTab);
        Oge(form, "mnuModuleSpt").PerformClick();
        // The same instance proves that the second item reused the open engineering window and
        // only switched its tab.
        Assert.Same(muhendislik, Alan<EngineeringModulesForm>(form, "_engineeringModulesForm"));
        Assert.Same(Alan<TabPage>(muhendislik, "tabSpt"), Alan<TabControl>(muhendislik, "tabModules").SelectedTab);
        Assert.Empty(d.Mesajlar);

        Oge(form, "mnuModuleCpt").PerformClick();
        var cpt = Alan<QuadeLin.Cpt.Ui.MainForm>(form, "_cptModul");
        Assert.True(cpt.Visible);
        // The CPT window must be shown and owned by the main window.
        Assert.Same(form, cpt.Owner);
    }
}
