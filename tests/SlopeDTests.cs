using System.Reflection;
using GeoShared;
using Renvefen.Core;
using Renvefen.Core.Uygulama;
using Renvefen.Ui;
using Xunit;

namespace BrireVio.Tests;

/// <summary>
/// The slope module's plan workspace: a contour map opened from DXF gets its elevations
/// by hand and by Auto Assign, a section line drawn on it becomes a ground profile, and the
/// profile is sent to the section workspace.
/// </summary>
[Collection("Genel")]
public sealed class SlopeDTests
{
    /// <summary>
    /// Answers the modal windows that open while it lives: a file dialog gets <see cref="Dosya"/>,
    /// a window whose type has a step in <see cref="Adimlar"/> runs it, a message box with a Yes
    /// button is answered Yes, other message boxes and modal windows are closed (texts kept).
    /// </summary>
    private sealed class Diyaloglar : IDisposable
    {
        private readonly System.Windows.Forms.Timer _z = new() { Interval = 100 };
        private readonly HashSet<Form> _islenen = new();
        public List<string> Mesajlar { get; } = new();
        public Dictionary<string, Action<Form>> Adimlar { get; } = new();
        public string? Dosya;

        public Diyaloglar()
        {
            _z.Tick += (_, _) =>
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                {
                    if (_islenen.Contains(f) || !f.IsHandleCreated || !f.Visible) continue;
                    _islenen.Add(f);
                    if (f.GetType().Name.Contains("MessageBox"))
                    {
                        var alan = f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                        Mesajlar.Add(alan?.GetValue(f) as string ?? f.Text);
                        var evet = Denetimler(f).OfType<Button>().FirstOrDefault(b => b.Text.Replace("&", "") == "Yes");
                        f.BeginInvoke(new Action(() => { if (evet != null) evet.PerformClick(); else f.Close(); }));
                    }
                    else if (f.GetType().Name == "DialogForm" && f.GetType().DeclaringType == typeof(CommonDialog))
                    {
                        var diyalog = (FileDialog)f.GetType().GetField("owner", BindingFlags.NonPublic | BindingFlags.Instance)!.GetValue(f)!;
                        f.BeginInvoke(new Action(() =>
                        {
                            diyalog.FileName = Dosya;
                            typeof(FileDialog).GetField("disable_form_closed_event", BindingFlags.NonPublic | BindingFlags.Instance)!.SetValue(diyalog, true);
                            f.DialogResult = DialogResult.OK;
                        }));
                    }
                    else if (Adimlar.TryGetValue(f.GetType().Name, out var adim))
                        f.BeginInvoke(new Action(() => adim(f)));
                    else if (f.Modal)
                        f.BeginInvoke(new Action(f.Close));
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

    private static IEnumerable<Control> Denetimler(Control kok)
    {
        foreach (Control c in kok.Controls)
        {
            yield return c;
            foreach (var alt in Denetimler(c)) yield return alt;
        }
    }

    private static T Al<T>(object o, string ad) => Yansima.Alan<T>(o, ad);

    /// <summary>
    /// Opens the plan workspace and a DXF map (mm) of four level contours across x = 0…50 m at
    /// y = 0, 10, 14 and 30 m. The elevation dialog, when it opens, gets <paramref name="kotlar"/>'s
    /// next value.
    /// </summary>
    private static RenvefenModulControl HaritaAc(GeciciKullaniciKoku kok, Diyaloglar d, Queue<string> kotlar)
    {
        var w = new DxfWriter();
        w.AddLayer("KONTUR", 7);
        foreach (int y in new[] { 0, 10, 14, 30 })
            w.Polyline("KONTUR", new[] { new Pt(0, y * 1000), new Pt(50000, y * 1000) });
        d.Dosya = Path.Combine(kok.Kok, "harita.dxf");
        File.WriteAllBytes(d.Dosya, DxfWriter.Cp1254Bytes(w.Build()));
        d.Adimlar["UnitScaleDialog"] = f =>
        {
            Al<ComboBox>(f, "_cbUnit").SelectedIndex = 2;
            Al<Button>(f, "_btnOk").PerformClick();
        };
        d.Adimlar["ElevationDialog"] = f =>
        {
            Al<TextBox>(f, "giris").Text = kotlar.Dequeue();
            Denetimler(f).OfType<Button>().First(b => b.Text == "Tamam").PerformClick();
        };
        AppOptions.Language = AppLanguage.Turkish;
        var modul = new RenvefenModulControl();
        modul.CreateControl();
        modul.KipSec(true);
        Al<ToolStripButton>(modul.Plan, "_btnOpen").PerformClick();
        Assert.Equal(4, modul.Plan.Project.Contours.Count);
        return modul;
    }

    /// <summary>A left click on the plan view at a world point, as the mouse gives it.</summary>
    private static void Tikla(RenvefenModulControl modul, double x, double y)
    {
        var gorunum = Al<PlanView>(modul.Plan, "_view");
        var donusum = Al<ViewTransform>(gorunum, "view");
        var arg = new MouseEventArgs(MouseButtons.Left, 1, (int)Math.Round(donusum.ToScreenX(x)), (int)Math.Round(donusum.ToScreenY(y)), 0);
        typeof(Control).GetMethod("OnMouseDown", BindingFlags.NonPublic | BindingFlags.Instance)!.Invoke(gorunum, new object[] { arg });
    }

    [Fact]
    public void ContoursGetElevationsAtTheIntervalAndTheSectionLineSendsTheirProfileAsTheGround()
    {
        using var kok = new GeciciKullaniciKoku();
        using var d = new Diyaloglar();
        using var modul = HaritaAc(kok, d, new Queue<string>(new[] { "100", "106" }));
        var plan = modul.Plan;
        var konturlar = plan.Project.Contours;
        // Two contours get their elevations by hand, clicked on the map.
        Al<ToolStripButton>(plan, "_btnTool").PerformClick();
        Tikla(modul, 40, 0);
        Tikla(modul, 40, 30);
        Assert.Equal(2, plan.Project.UserAssignedCount);
        // A section line across them, two clicks on the map.
        Al<ToolStripButton>(plan, "_btnSection").PerformClick();
        Tikla(modul, 10, -5);
        Tikla(modul, 10, 35);
        Assert.Single(plan.Project.Sections);

        Al<ToolStripTextBox>(plan, "_edInterval").Text = "2";
        Al<ToolStripButton>(plan, "_btnAuto").PerformClick();

        Assert.Equal(new[] { 100.0, 102.0, 104.0, 106.0 },
            konturlar.OrderBy(k => k.Points[0].Y).Select(k => Math.Round(k.Elevation, 6)));
        Assert.Equal(4, plan.Project.AssignedCount);

        // The refreshed list is reselected; no simplification, so every crossing stays a point.
        Al<ListBox>(plan, "_sectionList").SelectedIndex = 0;
        Al<ToolStripTextBox>(plan, "_edInterp").Text = "0";
        Al<ToolStripButton>(plan, "_btnSend").PerformClick();

        Assert.False(plan.Visible, string.Join(" | ", d.Mesajlar));
        var model = modul.Kesit.Durum.BuildModel(out string hata);
        Assert.True(model is not null, hata);
        // Each contour's elevation stands at its crossing's distance along the clicked line
        // (about 5, 15, 19 and 35 m), and the ground runs straight between two crossings.
        var kesitHatti = plan.Project.Sections[0];
        double Mesafe(double y) => (y - kesitHatti.A.Y) / (kesitHatti.B.Y - kesitHatti.A.Y) * kesitHatti.Length;
        Assert.Equal(100.0, model!.GroundSurface.YAt(Mesafe(0)), 3);
        Assert.Equal(102.0, model.GroundSurface.YAt(Mesafe(10)), 3);
        Assert.Equal(104.0, model.GroundSurface.YAt(Mesafe(14)), 3);
        Assert.Equal(105.0, model.GroundSurface.YAt(Mesafe(22)), 3);
        Assert.Equal(106.0, model.GroundSurface.YAt(Mesafe(30)), 3);
    }

    [Fact]
    public void AutoAssignWithoutASectionAndSendingWithoutElevationsAreRefused()
    {
        using var kok = new GeciciKullaniciKoku();
        using var d = new Diyaloglar();
        using var modul = HaritaAc(kok, d, new Queue<string>());
        var plan = modul.Plan;

        Al<ToolStripButton>(plan, "_btnAuto").PerformClick();
        Assert.Equal(0, plan.Project.AssignedCount);
        Assert.Single(d.Mesajlar);

        // A drawn section with no elevations on it: the send (here by double-clicking the list,
        // which bypasses the disabled button) is refused and the section workspace stays empty.
        Al<ToolStripButton>(plan, "_btnSection").PerformClick();
        Tikla(modul, 10, -5);
        Tikla(modul, 10, 35);
        Assert.False(Al<ToolStripButton>(plan, "_btnSend").Enabled);
        typeof(Control).GetMethod("OnDoubleClick", BindingFlags.NonPublic | BindingFlags.Instance)!
            .Invoke(Al<ListBox>(plan, "_sectionList"), new object[] { EventArgs.Empty });

        Assert.Equal(2, d.Mesajlar.Count);
        Assert.Equal("Kesitte kotu tanımlı en az 2 kesişim yok.", d.Mesajlar[1]);
        Assert.True(plan.Visible);
        Assert.Empty(modul.Kesit.Durum.Segments);
    }
}
