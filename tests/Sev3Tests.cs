/*
 * Drives the slope module's section workspace as a standalone control, pressing its toolbar and
 * menu items found by displayed text through a walk of the control tree, or its buttons found by
 * field name through reflection. The nested Diyaloglar class polls the open windows while an
 * action runs and answers them with posted calls, so it must be created before the click that
 * opens them and stay alive until that click returns. Tests give it per-dialog steps keyed by
 * window type name, then assert on what the steps captured, on the message texts and on the
 * workspace state.
 */
using System.IO.Compression;
using System.Reflection;
using Renvefen.Core;
using Renvefen.Core.Uygulama;
using Renvefen.Ui;
using Xunit;

namespace BrireVio.Tests;

/// <summary>
/// The slope module's section workspace jobs driven through its own toolbar, menu and
/// buttons as the main window embeds it: wizard, library, DXF import, loads and seismic effect,
/// method comparison, sensitivity, stages with their report, drawings.
/// </summary>
[Collection("Genel")]
public sealed class Sev3Tests
{
    /// <summary>
    /// Answers the modal windows that open while it lives: a file dialog gets <see cref="Dosya"/>,
    /// a window whose type has a step in <see cref="Adimlar"/> runs it once, message boxes and
    /// every other modal window are closed (their texts are kept). Answers are posted, never run
    /// inside the tick.
    /// </summary>
    private sealed class Diyaloglar : IDisposable
    {
        /// <summary>
        /// A Windows Forms timer ticks on the UI thread and only while messages are pumped, such as
        /// inside the loop of a modal window opened by a click.
        /// </summary>
        private readonly System.Windows.Forms.Timer _z = new() { Interval = 100 };
        /// <summary>
        /// Forms already answered; without this set every tick would post another answer to a
        /// window that is still closing. Windows that match no branch are never added, so they are
        /// checked again on later ticks.
        /// </summary>
        private readonly HashSet<Form> _islenen = new();
        /// <summary>
        /// Message box texts, read from the private msgbox_text field when the type has one,
        /// otherwise the window caption.
        /// </summary>
        public List<string> Mesajlar { get; } = new();
        public List<string> Acilanlar { get; } = new();
        /// <summary>
        /// Keys are simple type names from GetType().Name, not full names.
        /// </summary>
        public Dictionary<string, Action<Form>> Adimlar { get; } = new();
        /// <summary>
        /// When null, file dialogs are cancelled.
        /// </summary>
        public string? Dosya;
        /// <summary>
        /// When true, message boxes are answered by their Yes button if they have one; otherwise
        /// they are closed.
        /// </summary>
        public bool Evet;

        public Diyaloglar()
        {
            _z.Tick += (_, _) =>
            {
                // Copies the open forms so the loop reads a fixed list.
                foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                {
                    // A window without a handle or not yet visible is left for a later tick.
                    if (_islenen.Contains(f) || !f.IsHandleCreated || !f.Visible) continue;
                    if (f.GetType().Name.Contains("MessageBox"))
                    {
                        _islenen.Add(f);
                        var alan = f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                        Mesajlar.Add(alan?.GetValue(f) as string ?? f.Text);
                        // Looks for the Yes button with mnemonic ampersands removed, so "&Yes"
                        // matches; the click itself happens later on the posted call, and a box
                        // without such a button is closed.
                        var evet = Evet ? Denetimler(f).OfType<Button>().FirstOrDefault(b => b.Text.Replace("&", "") == "Yes") : null;
                        f.BeginInvoke(new Action(() => { if (evet != null) evet.PerformClick(); else f.Close(); }));
                    }
                    else if (f.GetType().Name == "DialogForm" && f.GetType().DeclaringType == typeof(CommonDialog))
                    {
                        _islenen.Add(f);
                        var diyalog = (FileDialog)f.GetType().GetField("owner", BindingFlags.NonPublic | BindingFlags.Instance)!.GetValue(f)!;
                        // The path is taken at tick time, so changing Dosya afterwards does not
                        // affect a dialog already answered.
                        var yol = Dosya;
                        f.BeginInvoke(new Action(() =>
                        {
                            if (yol != null) diyalog.FileName = yol;
                            typeof(FileDialog).GetField("disable_form_closed_event", BindingFlags.NonPublic | BindingFlags.Instance)!.SetValue(diyalog, yol != null);
                            f.DialogResult = yol != null ? DialogResult.OK : DialogResult.Cancel;
                        }));
                    }
                    else if (Adimlar.TryGetValue(f.GetType().Name, out var adim))
                    {
                        // The form is marked handled before its step runs, so a step that leaves
                        // the window open, or waits inside it, is not started a second time.
                        _islenen.Add(f);
                        Acilanlar.Add(f.GetType().Name);
                        // Because the step is posted, it may open further modal windows itself,
                        // and those are answered on later ticks, as the shear capacity window
                        // opened from the support window is.
                        f.BeginInvoke(new Action(() => adim(f)));
                    }
                    else if (f.Modal)
                    {
                        // Any other modal window is closed unanswered and its type name kept; a
                        // modeless window without a step is left alone.
                        _islenen.Add(f);
                        Acilanlar.Add(f.GetType().Name);
                        f.BeginInvoke(new Action(f.Close));
                    }
                }
            };
            _z.Start();
        }

        /// <summary>
        /// Stopping the timer means windows opened after disposal go unanswered, so the using scope
        /// must cover the action.
        /// </summary>
        public void Dispose()
        {
            _z.Stop();
            _z.Dispose();
        }
    }

    private static RenvefenModulControl ModulAc()
    {
        AppOptions.Language = AppLanguage.Turkish;
        // CreateControl creates the handles of the control and its children without showing any
        // window.
        var modul = new RenvefenModulControl();
        modul.CreateControl();
        return modul;
    }

    /// <summary>
    /// Depth-first walk yielding every ToolStrip item in the tree and, through AltOgeler, each
    /// drop-down item beneath it at any depth; First on this sequence picks the earliest match in
    /// that order.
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

    private static IEnumerable<ToolStripItem> AltOgeler(ToolStripItem o)
    {
        // The item comes before its drop-down children.
        yield return o;
        if (o is ToolStripDropDownItem d)
            foreach (ToolStripItem alt in d.DropDownItems)
                foreach (var x in AltOgeler(alt)) yield return x;
    }

    private static T Al<T>(object o, string ad) => Yansima.Alan<T>(o, ad);

    /// <summary>Loads the sample section and runs the analysis through the workspace's own items.</summary>
    private static SlopeWorkspaceControl OrnekCozulmus(RenvefenModulControl modul)
    {
        var kesit = modul.Kesit;
        // Items are matched by their localized text, so the language set in ModulAc decides which
        // strings they carry.
        Ogeler(kesit).First(o => o.Text == U.T.SampleModel.S).PerformClick();
        Ogeler(kesit).First(o => o.Text == U.T.Analyze.S).PerformClick();
        Assert.True(kesit.SizmaIcinAnalizVar);
        return kesit;
    }

    /// <summary>
    /// Factor of safety of the critical surface in the search result held in the workspace's bru
    /// field; the ! assumes a solved section.
    /// </summary>
    private static double GsStatik(SlopeWorkspaceControl kesit) =>
        Al<SearchResult>(kesit, "bru").Critical!.FactorOfSafety;

    private static IEnumerable<Control> Denetimler(Control kok)
    {
        foreach (Control c in kok.Controls)
        {
            yield return c;
            foreach (var alt in Denetimler(c)) yield return alt;
        }
    }

    [Fact]
    public void WizardBuildsASectionWithADefaultSoilThatBuildsAModel()
    {
        using var d = new Diyaloglar { Evet = true };
        d.Adimlar["SlopeWizardDialog"] = f =>
        {
            ((Button)f.AcceptButton).PerformClick();
            // If accepting leaves the wizard open, its status label is kept as the failure text
            // and the window closed, so the test goes on and the assertion message explains why.
            if (f.Visible) { d.Mesajlar.Add(Al<Label>(f, "durum").Text); f.Close(); }
        };
        using var modul = ModulAc();
        var kesit = modul.Kesit;

        Al<ToolStripButton>(kesit, "btz").PerformClick();

        Assert.Contains("SlopeWizardDialog", d.Acilanlar);
        Assert.True(kesit.Durum.Segments.Count > 0, string.Join(" | ", d.Mesajlar));
        Assert.NotEmpty(kesit.Durum.Segments);
        Assert.Single(kesit.Durum.Materials);
        Assert.True(kesit.Durum.BuildModel(out string hata) is not null, hata);
    }

    [Fact]
    public void LibraryMaterialIsAddedUnderAFreeName()
    {
        using var d = new Diyaloglar();
        using var modul = ModulAc();
        var kesit = OrnekCozulmus(modul);
        int once = kesit.Durum.Materials.Count;
        d.Adimlar["MaterialLibraryDialog"] = f =>
        {
            var liste = Al<ListView>(f, "_list");
            liste.Items[0].Selected = true;
            Al<Button>(f, "_btnOk").PerformClick();
        };

        Al<Button>(kesit, "bwd").PerformClick();
        // The same first library entry is added twice; the second copy must get a free name with "
        // (2)" appended, for example "Kil" and "Kil (2)".
        Al<Button>(kesit, "bwd").PerformClick();

        Assert.Equal(once + 2, kesit.Durum.Materials.Count);
        var iki = kesit.Durum.Materials.Skip(once).Select(m => m.Name).ToList();
        Assert.Equal(iki[0] + " (2)", iki[1]);
    }

    [Fact]
    public void DxfImportTakesTheChosenUnitScale()
    {
        using var kok = new GeciciKullaniciKoku();
        var w = new DxfWriter();
        w.AddLayer("ZEMIN", 7);
        // A closed six-point outline in metres, written to the file multiplied by 1000; the unit
        // choice at index 2 must undo that so the rightmost point at 45000 reads back as 45.
        var pts = new[] { (0.0, -10.0), (0.0, 10.0), (10.0, 10.0), (30.0, 0.0), (45.0, 0.0), (45.0, -10.0) };
        for (int i = 0; i < pts.Length; i++)
        {
            // The modulo closes the outline: the last segment runs from (45, -10) back to (0,
            // -10).
            var a = pts[i]; var b = pts[(i + 1) % pts.Length];
            w.Line("ZEMIN", a.Item1 * 1000, a.Item2 * 1000, b.Item1 * 1000, b.Item2 * 1000);
        }
        string yol = Path.Combine(kok.Kok, "kesit.dxf");
        File.WriteAllBytes(yol, DxfWriter.Cp1254Bytes(w.Build()));
        using var d = new Diyaloglar { Dosya = yol };
        d.Adimlar["UnitScaleDialog"] = f =>
        {
            Al<ComboBox>(f, "_cbUnit").SelectedIndex = 2;
            Al<Button>(f, "_btnOk").PerformClick();
        };
        using var modul = ModulAc();
        var kesit = modul.Kesit;

        Al<ToolStripButton>(kesit, "bsy").PerformClick();

        Assert.Contains("UnitScaleDialog", d.Acilanlar);
        Assert.Single(kesit.Durum.Regions);
        Assert.Equal(45.0, kesit.Durum.Regions[0].MaxX, 6);
    }

    [Fact]
    public void SurchargeAndSeismicCoefficientLowerTheFactorOfSafety()
    {
        using var d = new Diyaloglar();
        using var modul = ModulAc();
        var kesit = OrnekCozulmus(modul);
        double gs = GsStatik(kesit);
        // The seismic comparison is checked only when the sample section has the seismic effect
        // switched on.
        if (kesit.Durum.Seismic.Enabled)
            Assert.True(Al<SearchResult>(kesit, "brv").Critical!.FactorOfSafety < gs);

        var model = kesit.Durum.BuildModel(out _)!;
        var ust = model.GroundSurface.Points.OrderByDescending(p => p.Y).ThenBy(p => p.X).ToList();
        // The crest is every ground point within 1e-6 of the highest Y; its smallest and largest X
        // bound the 200 load.
        double xmin = ust.Where(p => p.Y >= ust[0].Y - 1e-6).Min(p => p.X);
        double xmax = ust.Where(p => p.Y >= ust[0].Y - 1e-6).Max(p => p.X);
        kesit.Durum.LineLoads.Add(new Surcharge { Number = 1, Name = "q", StartX = xmin, EndX = xmax, Q1 = 200, Q2 = 200 });
        // Marking the state dirty makes the next analysis rebuild from the changed loads.
        kesit.Durum.IsDirty = true;
        Ogeler(kesit).First(o => o.Text == U.T.Analyze.S).PerformClick();

        Assert.True(GsStatik(kesit) < gs);
    }

    [Fact]
    public void MethodComparisonListsTheMethodsForTheCriticalSurface()
    {
        using var d = new Diyaloglar();
        int satir = 0;
        d.Adimlar["MethodComparisonDialog"] = f =>
        {
            // Counts data rows only, leaving out the grid's placeholder row for new entries.
            satir = Al<DataGridView>(f, "grid").Rows.Cast<DataGridViewRow>().Count(r => !r.IsNewRow);
            f.Close();
        };
        using var modul = ModulAc();
        var kesit = OrnekCozulmus(modul);

        Al<ToolStripButton>(kesit, "btu").PerformClick();

        Assert.True(satir >= 3, $"{satir} satır");
    }

    [Fact]
    public void SensitivityRunFillsTheParameterTable()
    {
        using var d = new Diyaloglar();
        // Starts at -1 so a step that never runs fails the assertion.
        int satir = -1;
        d.Adimlar["SensitivityDialog"] = f =>
        {
            Al<Button>(f, "startButton").PerformClick();
            // The dialog refuses to close while its run is in flight, so the step waits for the end.
            Yansima.Bekle(() => !Al<bool>(f, "running"), 600000);
            satir = Denetimler(f).OfType<DataGridView>().Max(g => g.Rows.Cast<DataGridViewRow>().Count(r => !r.IsNewRow));
            f.Close();
        };
        using var modul = ModulAc();
        var kesit = OrnekCozulmus(modul);
        // One step each side of the reference keeps the run short; the table is filled the same way.
        var ayar = Al<WorkspaceState>(kesit, "brf").Sensitivity;
        // With the step equal to the maximum percent, each parameter gets one step each side of
        // the reference.
        ayar.StepPercent = ayar.MaximumPercent;

        Al<ToolStripButton>(kesit, "buc").PerformClick();

        Assert.True(satir > 0, $"{satir} satır; {string.Join(" | ", d.Mesajlar)}");
    }

    [Fact]
    public void ConstructionStageIsSavedAndTheStagedReportIsAWordFile()
    {
        using var kok = new GeciciKullaniciKoku();
        string yol = Path.Combine(kok.Kok, "asamalar.docx");
        using var d = new Diyaloglar { Dosya = yol };
        // The cast reaches Form's settable DialogResult; setting it closes the description window
        // as accepted.
        d.Adimlar["AsamaAciklamaDialog"] = f => ((Form)f).DialogResult = DialogResult.OK;
        using var modul = ModulAc();
        var kesit = OrnekCozulmus(modul);

        Al<Button>(kesit, "bye").PerformClick();
        Assert.Single(kesit.Durum.Asamalar);
        Al<ToolStripMenuItem>(kesit, "bvn").PerformClick();

        Assert.True(File.Exists(yol), string.Join(" | ", d.Mesajlar));
        using var zip = ZipFile.OpenRead(yol);
        Assert.NotNull(zip.GetEntry("word/document.xml"));
    }

    [Fact]
    public void SectionDrawingIsAWholeDxfFile()
    {
        using var kok = new GeciciKullaniciKoku();
        string yol = Path.Combine(kok.Kok, "kesit.dxf");
        using var d = new Diyaloglar { Dosya = yol };
        d.Adimlar["CizimDialog"] = f => Al<Button>(f, "btnApply").PerformClick();
        using var modul = ModulAc();
        var kesit = OrnekCozulmus(modul);

        Al<ToolStripMenuItem>(kesit, "bvo").PerformClick();

        Assert.True(File.Exists(yol), string.Join(" | ", d.Mesajlar));
        string metin = File.ReadAllText(yol);
        Assert.Contains("ENTITIES", metin);
        // A DXF file ends with the EOF marker; TrimEnd allows trailing line breaks after it.
        Assert.EndsWith("EOF", metin.TrimEnd());
    }

    [Fact]
    public void LineLoadSetToDeadLoadIsStoredAsDead()
    {
        using var d = new Diyaloglar();
        d.Adimlar["LineLoadListDialog"] = f =>
        {
            Al<ListBox>(f, "loadList").SelectedIndex = 0;
            Al<Button>(f, "editButton").PerformClick();
        };
        d.Adimlar["LineLoadDialog"] = f =>
        {
            Al<ComboBox>(f, "cmbKind").SelectedItem = "Dead load";
            Al<Button>(f, "btnOk").PerformClick();
        };
        using var modul = ModulAc();
        var kesit = modul.Kesit;
        // The load is added straight to the state, so the list window has exactly one entry at
        // index 0 to edit.
        kesit.Durum.LineLoads.Add(new Surcharge { Number = 1, Name = "q", StartX = 0, EndX = 5, Q1 = 10, Q2 = 10, Kind = LoadKind.Surcharge });

        Al<ToolStripButton>(kesit, "bug").PerformClick();

        Assert.Contains("LineLoadDialog", d.Acilanlar);
        Assert.Equal(LoadKind.Dead, Assert.Single(kesit.Durum.LineLoads).Kind);
    }

    [Fact]
    public void RejectedMaterialEditLeavesTheMaterialAsItWas()
    {
        using var d = new Diyaloglar();
        d.Adimlar["MaterialDialog"] = f =>
        {
            Al<TextBox>(f, "nameBox").Text = "Yeni ad";
            // A zero unit weight makes the save refused with a single message; the step then
            // closes the window, and the material must keep its old name and weight.
            Al<TextBox>(f, "unitWeightBox").Text = "0";
            Al<Button>(f, "saveButton").PerformClick();
            f.Close();
        };
        using var modul = ModulAc();
        var kesit = modul.Kesit;
        Ogeler(kesit).First(o => o.Text == U.T.SampleModel.S).PerformClick();
        var malzeme = kesit.Durum.Materials[0];
        string ad = malzeme.Name;
        double gamma = malzeme.UnitWeight;
        var liste = Al<ListBox>(kesit, "bwb");
        liste.SelectedIndex = 0;

        // Invokes the protected OnDoubleClick through reflection to raise the list's double-click,
        // which opens the material window for the selected entry.
        typeof(Control).GetMethod("OnDoubleClick", BindingFlags.NonPublic | BindingFlags.Instance)!.Invoke(liste, new object[] { EventArgs.Empty });

        Assert.Contains("MaterialDialog", d.Acilanlar);
        Assert.Single(d.Mesajlar);
        Assert.Equal(ad, malzeme.Name);
        Assert.Equal(gamma, malzeme.UnitWeight);
    }

    [Fact]
    public void ShearCapacityFollowsTheConcreteClassChosen()
    {
        using var d = new Diyaloglar();
        double ilk = double.NaN;
        string kutu = "";
        d.Adimlar["SupportDialog"] = f =>
        {
            // The capacity button opens the nested capacity window, whose step records the first
            // capacity before switching to C50; the support window's box must then show a larger
            // value, parsed in the current culture.
            Al<ComboBox>(f, "kindCombo").SelectedIndex = 2;
            Al<Button>(f, "shearCapacityButton").PerformClick();
            kutu = Al<TextBox>(f, "shearCapacityBox").Text;
            f.Close();
        };
        d.Adimlar["ShearCapacityDialog"] = f =>
        {
            ilk = ((ShearCapacityDialog)f).Capacity;
            Al<ComboBox>(f, "cmbConcrete").SelectedItem = "C50";
            Al<Button>(f, "btnApply").PerformClick();
        };
        using var modul = ModulAc();

        Al<Button>(modul.Kesit, "buu").PerformClick();

        Assert.True(ilk > 0, string.Join(" | ", d.Acilanlar));
        Assert.True(double.Parse(kutu, System.Globalization.CultureInfo.CurrentCulture) > ilk, kutu + " / " + ilk);
    }
}
