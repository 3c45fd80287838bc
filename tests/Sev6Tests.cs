using System.Globalization;
using System.Reflection;
using BrireVio.Models;
using GeoShared;
using Renvefen.Core.Uygulama;
using Renvefen.Ui;
using Xunit;

namespace BrireVio.Tests;

/// <summary>
/// The soil-nail wizard's test page: a creep test typed into its grid reaches a layer row and
/// keeps its type when the wizard is opened again.
/// </summary>
[Collection("Genel")]
public sealed class Sev6Tests
{
    private static T Al<T>(object o, string ad) => Yansima.Alan<T>(o, ad);

    [Fact]
    public void CreepTestTypedOnTheTestPageReachesTheLayerAndKeepsItsType()
    {
        var notlar = new List<string>();
        object? tau = null, tur = null;
        int acilis = 0;
        var islenen = new HashSet<Form>();
        using var z = new System.Windows.Forms.Timer { Interval = 100 };
        z.Tick += (_, _) =>
        {
            foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
            {
                if (islenen.Contains(f) || !f.IsHandleCreated || !f.Visible) continue;
                bool sihirbaz = f is ZeminCivisiSihirbaziForm;
                if (!sihirbaz && !f.Modal && !f.GetType().Name.Contains("MessageBox")) continue;
                islenen.Add(f);
                notlar.Add(f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(f) as string ?? f.GetType().Name);
                f.BeginInvoke(new Action(() =>
                {
                    try { if (sihirbaz) Adim(f, ++acilis, ref tau, ref tur); }
                    catch (Exception ex) { notlar.Add(ex.ToString()); }
                    f.Close();
                }));
            }
        };
        z.Start();

        AppOptions.Language = AppLanguage.Turkish;
        var form = new MainForm(new LicenseSession(new StoredSession("a@b.c", "t"),
            new SessionInfo { SessionRemainingSec = 3600, Role = "betaUser",
                              Modules = new ModulesDto { Geo = 1, Iksa = 1, Ist = 1, Jet = 1, Kazik = 1, Leak = 1, Renvefen = 1, VeriR = 1, ZeminD = 1 } }));
        try
        {
            form.Show();
            Al<TabControl>(form, "tabMain").SelectedTab = Al<TabPage>(form, "tabSlope");
            var kesit = Al<RenvefenModulControl>(form, "_slopeWorkspace").Kesit;
            Al<ToolStripButton>(kesit, "bud").PerformClick();
            Al<ToolStripButton>(kesit, "bud").PerformClick();
        }
        finally
        {
            typeof(MainForm).GetField("_dirty", BindingFlags.NonPublic | BindingFlags.Instance)!.SetValue(form, false);
            typeof(MainForm).GetField("_uploadIsPermitted", BindingFlags.NonPublic | BindingFlags.Instance)!.SetValue(form, false);
            form.Close();
            form.Dispose();
        }

        // 100 kN over D = 0.1 m, L = 3 m gives τbu = 100/(π·0.1·3) ≈ 106.1 kPa.
        Assert.Equal((100 / (Math.PI * 0.1 * 3)).ToString("0.#", CultureInfo.CurrentCulture), tau);
        Assert.True("Kripli".Equals(tur), string.Join("\n", notlar));
    }

    /// <summary>
    /// First opening: types a creep test and its readings, evaluates and transfers to the first
    /// layer. Second opening: reads the test's type back from the grid.
    /// </summary>
    private static void Adim(Form f, int acilis, ref object? tau, ref object? tur)
    {
        var deneyler = Al<DataGridView>(f, "olcumTablosu");
        if (acilis > 1)
        {
            tur = deneyler.Rows[0].Cells["Tur"].Value;
            return;
        }
        var katmanlar = Al<DataGridView>(f, "zeminTablosu");
        foreach (DataGridViewRow satir in katmanlar.Rows)
            if (!satir.IsNewRow) satir.Cells["TBu"].Value = "120";
        var sekmeler = Al<TabControl>(f, "sekmeler");
        while (sekmeler.SelectedIndex < sekmeler.TabCount - 2)
            Al<Button>(f, "ileriDugmesi").PerformClick();

        deneyler.Rows.Add("K1", "Kripli", "100", "3", "", "");
        deneyler.CurrentCell = deneyler.Rows[0].Cells[0];
        var okumalar = Al<DataGridView>(f, "sonucTablosu");
        okumalar.Rows.Add("0", "0", "0");
        okumalar.Rows.Add("100", "1", "1");
        okumalar.Rows.Add("100", "10", "2");
        var hedef = Al<ComboBox>(f, "egriTipiSecimi");
        var dugmeler = hedef.Parent!.Controls.OfType<Button>().ToList();
        dugmeler.First().PerformClick();
        hedef.SelectedIndex = 0;
        dugmeler.Last().PerformClick();
        tau = katmanlar.Rows[0].Cells["TBu"].Value;
    }
}
