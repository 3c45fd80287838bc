/*
 * Drives the retaining-wall tab of the full main window as a user would: menu clicks open dialogs,
 * and the test reads what those dialogs show. Every test opens the main form with a session that
 * enables every module. It adds three layers to the first borehole, switches to the retaining tab
 * and takes the soils into the active wall. Pencereler answers the windows that open meanwhile
 * from a WinForms timer. Its ticks still run inside the nested message loop of a modal dialog,
 * which is why a PerformClick that opens one returns. Kapat clears two private flags of the main
 * form before closing it.
 */
using System.Globalization;
using System.IO.Compression;
using System.Reflection;
using System.Xml.Linq;
using BrireVio.Models;
using BrireVio.RetainingStructures;
using GeoShared;
using Xunit;

namespace BrireVio.Tests;

/// <summary>
/// Retaining walls (with the slope module's stability and PLAXIS engines) driven from the Dayanma
/// Yapıları tab of the main window, with the soils of a three-layer borehole.
/// </summary>
[Collection("Genel")]
public sealed class Dayanma3Tests
{
    /// <summary>
    /// Answers the windows that open while it lives: message boxes get the queued answers (else are
    /// closed), a file dialog gets <see cref="Dosya"/>, the progress window is left to finish, and
    /// any other window goes to <see cref="Isle"/>, then is closed unless Isle says it closes
    /// itself. Every answer is posted.
    /// </summary>
    private sealed class Pencereler : IDisposable
    {
        /// <summary>
        /// A WinForms timer ticks on the UI thread, so the 100 ms polling also runs while a dialog
        /// opened by PerformClick is modal.
        /// </summary>
        private readonly System.Windows.Forms.Timer _z = new() { Interval = 100 };
        /// <summary>
        /// A window can stay open across several ticks; this set makes sure each window is answered
        /// only once.
        /// </summary>
        private readonly HashSet<Form> _islenen = new();
        /// <summary>
        /// Texts of the message boxes and other windows, in the order they were seen; tests search
        /// this list or use it as a failure message.
        /// </summary>
        public List<string> Metinler { get; } = new();
        /// <summary>
        /// One answer is taken per message box, in order; when the queue is empty the box is just
        /// closed.
        /// </summary>
        public Queue<DialogResult> Cevaplar { get; } = new();
        /// <summary>
        /// The path given to a file dialog; when it is null the dialog is cancelled.
        /// </summary>
        public string? Dosya;
        /// <summary>
        /// Called for every other window; returning true means the window closes itself and must
        /// not be closed here.
        /// </summary>
        public Func<Form, bool>? Isle;

        public Pencereler(Form ana)
        {
            _z.Tick += (_, _) =>
            {
                // The list is copied first because the answers can close forms and change
                // Application.OpenForms.
                foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                {
                    // BeginInvoke needs a window handle, so windows without one are left for a
                    // later tick, as are hidden windows and the progress window.
                    if (f == ana || _islenen.Contains(f) || !f.Visible || !f.IsHandleCreated || f is RetainingToptanIlerlemeForm) continue;
                    _islenen.Add(f);
                    if (f.GetType().Name.Contains("MessageBox"))
                    {
                        Metinler.Add(string.Join(" ", Yazilar(f)));
                        var cevap = Cevaplar.Count > 0 ? Cevaplar.Dequeue() : DialogResult.None;
                        // The answer is posted so that it runs after the tick, inside the dialog's
                        // own loop; setting DialogResult on a modal form closes it.
                        f.BeginInvoke(new Action(() => { if (cevap == DialogResult.None) f.Close(); else f.DialogResult = cevap; }));
                    }
                    else if (f.GetType().Name == "DialogForm" && f.GetType().DeclaringType == typeof(CommonDialog))
                    {
                        // The private owner field of the file dialog's internal form leads back to
                        // the FileDialog, whose FileName is then set.
                        var diyalog = (FileDialog)f.GetType().GetField("owner", BindingFlags.NonPublic | BindingFlags.Instance)!.GetValue(f)!;
                        // Dosya is read at tick time, so the posted action is not affected by
                        // later changes to it; Isle is copied the same way below.
                        var yol = Dosya;
                        f.BeginInvoke(new Action(() =>
                        {
                            if (yol != null) diyalog.FileName = yol;
                            // The private flag is set when a file is chosen and cleared when the
                            // dialog is cancelled.
                            typeof(FileDialog).GetField("disable_form_closed_event", BindingFlags.NonPublic | BindingFlags.Instance)!.SetValue(diyalog, yol != null);
                            f.DialogResult = yol != null ? DialogResult.OK : DialogResult.Cancel;
                        }));
                    }
                    else
                    {
                        Metinler.Add(string.Join(" | ", Yazilar(f)));
                        var isle = Isle;
                        // With no Isle, or when it returns false, the window is closed once Isle
                        // has read what it needs.
                        f.BeginInvoke(new Action(() => { if (isle?.Invoke(f) != true) f.Close(); }));
                    }
                }
            };
            _z.Start();
        }

        /// <summary>
        /// Walks the controls depth first: first its own non-empty Text, then the children, then a
        /// private msgbox_text field that holds a message box's text outside its controls.
        /// </summary>
        public static IEnumerable<string> Yazilar(Control c)
        {
            if (!string.IsNullOrEmpty(c.Text)) yield return c.Text;
            foreach (Control alt in c.Controls)
                foreach (var y in Yazilar(alt)) yield return y;
            var alan = c.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
            if (alan?.GetValue(c) is string s) yield return s;
        }

        public void Dispose()
        {
            // Disposed at the end of the method, after finally has already run Kapat, so windows
            // opened while the form closes are still answered.
            _z.Stop();
            _z.Dispose();
        }
    }

    private static T Al<T>(object o, string ad) => Yansima.Alan<T>(o, ad);

    private static MainForm AnaPencere()
    {
        // A session with 3600 seconds left, the betaUser role and every listed module flag set to
        // 1. The form is shown so its controls get handles.
        var lisans = new LicenseSession(new StoredSession("a@b.c", "t"),
            new SessionInfo { SessionRemainingSec = 3600, Role = "betaUser",
                              Modules = new ModulesDto { Geo = 1, Iksa = 1, Ist = 1, Jet = 1, Kazik = 1, Leak = 1, Renvefen = 1, VeriR = 1, ZeminD = 1 } });
        var form = new MainForm(lisans);
        form.Show();
        return form;
    }

    private static void Kapat(MainForm form)
    {
        // The private _dirty and _uploadIsPermitted flags are cleared so that Close starts with no
        // unsaved changes and no upload allowed.
        typeof(MainForm).GetField("_dirty", BindingFlags.NonPublic | BindingFlags.Instance)!.SetValue(form, false);
        typeof(MainForm).GetField("_uploadIsPermitted", BindingFlags.NonPublic | BindingFlags.Instance)!.SetValue(form, false);
        form.Close();
        form.Dispose();
    }

    /// <summary>Three borehole layers taken into the active wall from the Dayanma Yapıları tab.</summary>
    private static RetainingWorkspaceControl DayanmaSekmesi(MainForm form)
    {
        // The new project must already contain a borehole; the index throws otherwise.
        var kuyu = Al<ProjectData>(form, "_project").Boreholes[0];
        kuyu.Layers.Add(new SoilLayer { TopElevation = 0, BottomElevation = 2, SoilCode = "SC", Description = "Killi kum", FrictionAngle = 28, Cohesion = 0.5m, NaturalUnitWeight = 1.8m, SaturatedUnitWeight = 1.9m });
        kuyu.Layers.Add(new SoilLayer { TopElevation = 2, BottomElevation = 6, SoilCode = "CL", Description = "Katı kil", FrictionAngle = 22, Cohesion = 2m, NaturalUnitWeight = 1.9m, SaturatedUnitWeight = 2.0m });
        // Three layers are added; the PLAXIS test later counts exactly three soil materials coming
        // from them.
        kuyu.Layers.Add(new SoilLayer { TopElevation = 6, BottomElevation = 20, SoilCode = "GW", Description = "Sıkı çakıl", FrictionAngle = 38, Cohesion = 0, NaturalUnitWeight = 2.0m, SaturatedUnitWeight = 2.1m });
        Al<TabControl>(form, "tabMain").SelectedTab = Al<TabPage>(form, "tabRetaining");
        var alan = Al<RetainingWorkspaceControl>(form, "_retainingWorkspace");
        // The retaining tab is selected first, then the soil transfer menu fills the active wall's
        // soils.
        Al<ToolStripMenuItem>(alan, "mnuZeminAktar").PerformClick();
        return alan;
    }

    /// <summary>
    /// The wall held by the editor's private _wall field.
    /// </summary>
    private static RetainingWallAlternative Aktif(RetainingWorkspaceControl alan) => Al<RetainingWallAlternative>(alan, "_wall");

    /// <summary>
    /// Every cell is turned into an invariant-culture string, and null becomes "", so columns can
    /// be parsed with the invariant culture.
    /// </summary>
    private static List<string[]> Satirlar(DataGridView g) =>
        g.Rows.Cast<DataGridViewRow>().Select(r => r.Cells.Cast<DataGridViewCell>().Select(c => Convert.ToString(c.Value, CultureInfo.InvariantCulture) ?? "").ToArray()).ToList();

    [Fact]
    public void Yeni_alternatif_duzenlenen_duvar_olur_kopya_ondan_alinir()
    {
        using var kok = new GeciciKullaniciKoku();
        var form = AnaPencere();
        using var p = new Pencereler(form);
        try
        {
            var alan = DayanmaSekmesi(form);
            var veri = Al<ProjectData>(form, "_project").RetainingStructures!;
            Al<ToolStripMenuItem>(alan, "mnuYeniAlternatif").PerformClick();
            var yeni = veri.Alternatives.Last();
            Assert.Equal(yeni.Id, veri.ActiveAlternativeId);
            // The new alternative is last in the list, is the active Id and is the very object in
            // the editor.
            Assert.Same(yeni, Aktif(alan));
            // Copy acts on the wall in the editor, and the copy is the one edited next.
            Al<ToolStripMenuItem>(alan, "mnuKopyala").PerformClick();
            var kopya = veri.Alternatives.Last();
            // The copy is made from the wall in the editor and is named after it with "-K2".
            Assert.Equal(yeni.Name + "-K2", kopya.Name);
            Assert.Same(kopya, Aktif(alan));
        }
        finally { Kapat(form); }
    }

    [Fact]
    public void Toptan_gocme_dilim_tablosu_taban_boyu_dayanim_ve_kuvvetleri_gosterir()
    {
        using var kok = new GeciciKullaniciKoku();
        var form = AnaPencere();
        using var p = new Pencereler(form);
        try
        {
            var alan = DayanmaSekmesi(form);
            List<string[]>? dilimler = null;
            p.Isle = f =>
            {
                // The slice table is the only grid on the detail form with 12 columns. Returning
                // false closes the form after the read.
                if (f is RetainingGocmeDetayForm) dilimler = Satirlar(f.Controls.OfType<DataGridView>().Single(g => g.ColumnCount == 12));
                return false;
            };
            Al<ToolStripMenuItem>(alan, "mnuToptan").PerformClick();
            // Fails with every collected window text if the detail form never showed rows.
            Assert.True(dilimler is { Count: > 0 }, string.Join("\n", p.Metinler));
            double D(string[] s, int i) => double.Parse(s[i], CultureInfo.InvariantCulture);
            // Columns: L, c, tanφ, mα, driving, resisting.
            Assert.All(dilimler!, s => Assert.True(D(s, 5) > 0 && D(s, 9) > 0, string.Join(" ", s)));
            Assert.Contains(dilimler!, s => D(s, 6) > 0);
            Assert.Contains(dilimler!, s => D(s, 7) > 0);
            Assert.Contains(dilimler!, s => D(s, 10) != 0);
            Assert.Contains(dilimler!, s => D(s, 11) > 0);
        }
        finally { Kapat(form); }
    }

    [Fact]
    public void Toptan_gocme_statik_ve_deprem_guvenligi_ozette_ve_aktif_duvar_cozumunde_gorunur()
    {
        using var kok = new GeciciKullaniciKoku();
        var form = AnaPencere();
        using var p = new Pencereler(form);
        try
        {
            var alan = DayanmaSekmesi(form);
            var duvar = Aktif(alan);
            Assert.True(duvar.Sds > 0);
            List<string[]>? ozet = null;
            p.Isle = f =>
            {
                // The start form is started and returns true because it closes itself; the summary
                // form's grid is read before the form is closed.
                if (f is RetainingTopluToptanBaslatForm) { Al<Button>(f, "_baslat").PerformClick(); return true; }
                if (f is RetainingToptanOzetForm) ozet = Satirlar(Al<DataGridView>(f, "_grid"));
                return false;
            };
            Al<ToolStripMenuItem>(alan, "mnuTopluToptan").PerformClick();
            // One wall gives exactly one summary row.
            var satir = Assert.Single(ozet!);
            var gs = duvar.GlobalStability!;
            Assert.True(gs.Success, gs.Message);
            // Column 1 is the static safety with 3 decimals in Turkish format. Column 2 starts
            // with the lower of the two seismic cases.
            Assert.Equal(gs.Durumlar!["statik"].ToString("0.000", CultureInfo.GetCultureInfo("tr-TR")), satir[1]);
            Assert.StartsWith(Math.Min(gs.Durumlar["deprem +kv"], gs.Durumlar["deprem -kv"]).ToString("0.000", CultureInfo.GetCultureInfo("tr-TR")), satir[2]);

            p.Metinler.Clear();
            // From here on every window is just recorded and closed, so the solution window's text
            // lands in Metinler.
            p.Isle = null;
            Al<ToolStripMenuItem>(alan, "mnuAktifCoz").PerformClick();
            var cozum = Assert.Single(p.Metinler, m => m.Contains(duvar.Name + " — Özet Kontroller"));
            // Because overall stability has already been computed, the solution no longer offers
            // to compute it.
            Assert.DoesNotContain("TOPTAN GÖÇME ile hesapla", cozum);
            // The interpolation uses the current culture, so the static factor must appear in that
            // format, followed by ≥.
            Assert.Contains($"{gs.Durumlar["statik"]:0.000} ≥", cozum);
        }
        finally { Kapat(form); }
    }

    [Fact]
    public void Newmark_izni_ayarlardaki_Tablo_16_7_katsayisindan_alinir()
    {
        using var kok = new GeciciKullaniciKoku();
        var form = AnaPencere();
        using var p = new Pencereler(form);
        try
        {
            var alan = DayanmaSekmesi(form);
            var duvar = Aktif(alan);
            var ayar = Al<ProjectData>(form, "_project").RetainingStructures!.Settings;
            duvar.R = 1.5;
            // With R set to 1.5, the allowance uses the coefficient in Tablo167_R15. For example,
            // if Sds were 0.4, 90 · 0.4 gives "36.0 mm".
            ayar.Tablo167_R15 = 90;
            string? izin = null;
            p.Isle = f =>
            {
                var g = Denetimler(f).OfType<DataGridView>().FirstOrDefault();
                // The first grid anywhere in the window must contain a row labelled "Tablo 16.7
                // izni"; its second cell is the allowance.
                izin = g == null ? null : Satirlar(g).Single(s => s[0] == "Tablo 16.7 izni")[1];
                return false;
            };
            Al<ToolStripMenuItem>(alan, "mnuNewmark").PerformClick();
            Assert.Equal((90 * duvar.Sds).ToString("0.0", CultureInfo.InvariantCulture) + " mm", izin);
        }
        finally { Kapat(form); }
    }

    /// <summary>
    /// Returns all descendant controls in pre-order, depth first, not just the direct children.
    /// </summary>
    private static IEnumerable<Control> Denetimler(Control kok)
    {
        foreach (Control c in kok.Controls)
        {
            yield return c;
            foreach (var alt in Denetimler(c)) yield return alt;
        }
    }

    [Fact]
    public void PLAXIS_betiginde_duvar_govdesi_lineer_elastik_beton_malzemesini_alir()
    {
        using var kok = new GeciciKullaniciKoku();
        var form = AnaPencere();
        using var p = new Pencereler(form);
        try
        {
            var alan = DayanmaSekmesi(form);
            var duvar = Aktif(alan);
            string durum = "";
            int model = -1;
            p.Isle = f =>
            {
                // The wall model left at "Zemin poligonu — lineer elastik beton".
                model = Denetimler(f).OfType<ComboBox>().Single().SelectedIndex;
                Denetimler(f).OfType<Button>().Single(b => b.Text == "PLAXIS'E AKTAR").PerformClick();
                // The status labels are kept as the failure message if no script file appears.
                durum = string.Join(" ", Denetimler(f).OfType<Label>().Select(l => l.Text));
                return false;
            };
            Al<ToolStripMenuItem>(alan, "mnuPlaxis").PerformClick();
            Assert.Equal(0, model);
            // The script is written to the PLAXIS folder of the shared user root, named after the
            // wall.
            string yol = Path.Combine(QuadeLin.Ortak.OrtakKullaniciKoku.Alt("PLAXIS"), duvar.Name + "_plaxis.txt");
            Assert.True(File.Exists(yol), durum);
            var satirlar = File.ReadAllLines(yol);
            var govde = Assert.Single(satirlar, s => s.StartsWith("soilmat") && s.Contains("\"SoilModel\" 1 "));
            // The material name is the fourth field when the line is split on double quotes.
            string ad = govde.Split('"')[3];
            // The Eref of the wall body must equal the concrete modulus for the wall's concrete
            // class, Ec in MPa times 1000, written with up to 8 decimals.
            double ec = RetainingMalzeme.EcMpa(RetainingMalzeme.FckMpa(duvar.BetonSinifi)!.Value) * 1000.0;
            Assert.Contains("\"Eref\" " + ec.ToString("0.########", CultureInfo.InvariantCulture) + " ", govde);
            // A polygon of the model must be assigned the body material.
            Assert.Contains(satirlar, s => s.StartsWith("setmaterial Polygon_") && s.EndsWith(" " + ad));
            // The soils keep their own Mohr-Coulomb materials.
            Assert.Equal(3, satirlar.Count(s => s.StartsWith("soilmat") && s.Contains("\"SoilModel\" 2 ")));
        }
        finally { Kapat(form); }
    }

    [Fact]
    public void Tum_duvarlar_Word_raporu_duvar_sayisini_ve_genel_degerlendirmeyi_bir_kez_yazar()
    {
        using var kok = new GeciciKullaniciKoku();
        var form = AnaPencere();
        using var p = new Pencereler(form);
        try
        {
            var alan = DayanmaSekmesi(form);
            // A second alternative is added, so two walls go into the combined report.
            Al<ToolStripMenuItem>(alan, "mnuYeniAlternatif").PerformClick();
            p.Dosya = Path.Combine(kok.Kok, "toplu.docx");
            // Write without computing overall stability; do not open the file.
            p.Cevaplar.Enqueue(DialogResult.No);
            // Two answers are queued, one for each of the first two message boxes, in the order
            // they appear.
            p.Cevaplar.Enqueue(DialogResult.No);
            p.Isle = f =>
            {
                // Only the report selection form is confirmed; it closes itself, so true is
                // returned.
                if (f is not RetainingRaporSecimForm) return false;
                Al<Button>(f, "btnTamam").PerformClick();
                return true;
            };
            Al<ToolStripMenuItem>(alan, "mnuWordToplu").PerformClick();
            Assert.Contains(p.Metinler, m => m.Contains("2 duvar raporu tek belgede birleştirildi"));

            using var z = ZipFile.OpenRead(p.Dosya);
            using var s = z.GetEntry("word/document.xml")!.Open();
            XNamespace w = "http://schemas.openxmlformats.org/wordprocessingml/2006/main";
            // Each paragraph's text is the concatenation of its w:t runs, so a heading split
            // across runs still matches StartsWith.
            var paragraflar = XDocument.Load(s).Descendants(w + "p").Select(x => string.Concat(x.Descendants(w + "t").Select(t => t.Value))).ToList();
            // Once on the combined cover and once in each wall's conclusions.
            Assert.Equal(3, paragraflar.Count(x => x.StartsWith("Genel Değerlendirme")));
        }
        finally { Kapat(form); }
    }
}
