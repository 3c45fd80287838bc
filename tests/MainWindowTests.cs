using GeoShared;
using Xunit;

namespace BrireVio.Tests;

/// <summary>The main window (003) opened behind the licence gate with a signed-in session.</summary>
[Collection("Genel")]
public class MainWindowTests
{
    [Fact]
    public void MainWindowOpensBehindTheLicenceGateWithTheLicensedModuleTabs()
    {
        using var kok = new GeciciKullaniciKoku();
        using var mesajlar = new MesajKapatici();
        var lisans = new LicenseSession(new StoredSession("a@b.c", "t"),
            new SessionInfo { SessionRemainingSec = 3600, Role = "betaUser", Modules = new ModulesDto { Geo = 1 } });
        using var form = new MainForm(lisans);
        form.Show();
        var sekmeler = ((TabControl)form.Controls.Find("tabMain", true).Single()).TabPages.Cast<TabPage>().Select(p => p.Name).ToList();
        Assert.Contains("tabSoil", sekmeler);
        Assert.DoesNotContain("tabShoring", sekmeler);
        form.Close();
    }
}
