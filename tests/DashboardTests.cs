using DashBoard;
using GeoShared;
using GMap.NET.WindowsForms;
using Xunit;

namespace BrireVio.Tests;

[Collection("Genel")]
public class DashboardTests
{
    [Fact]
    public void LisansVeKullaniciBilgisiOturumdanGelir()
    {
        using var panel = new DashboardPanel();
        panel.LisansBilgisiniGoster(new SessionInfo
        {
            Name = "Ayşe", Email = "ayse@ornek.com", Company = "Zemin Ltd",
            LicenseExpiresAt = new DateTimeOffset(2027, 1, 2, 3, 4, 0, TimeSpan.Zero),
            Modules = new ModulesDto { Geo = 1, Kazik = 1, Leak = 0 },
        });
        Assert.Equal("Ayşe", Yansima.Alan<Label>(panel, "lbl_Name").Text);
        Assert.Equal("Zemin Ltd", Yansima.Alan<Label>(panel, "lbl_Company").Text);
        // Modules are listed in the panel's own order, one per line, only those set to 1.
        Assert.Equal("Geoteknik\nKazıklı Temeller\n", Yansima.Alan<Label>(panel, "lbl_Plan").Text);
    }

    [Fact]
    public void HaritaIsaretleriCizilirVeBulutListesiBosKalir()
    {
        using var panel = new DashboardPanel();
        var harita = Yansima.Alan<GMapControl>(panel, "_map");
        Assert.Single(harita.Overlays[0].Markers);
        panel.AddMarker(39.9, 32.85, "Ankara");
        Assert.Equal(2, harita.Overlays[0].Markers.Count);

        // The session server's address is a hidden text (empty here): listing fails before any
        // request is sent and the grid stays empty.
        var oturum = new LicenseSession(new StoredSession("a@b.c", "t"), new SessionInfo { SessionRemainingSec = 600 });
        Assert.ThrowsAny<Exception>(() => panel.RaporlariYukleAsync(oturum).GetAwaiter().GetResult());
        Assert.Equal(0, Yansima.Alan<DataGridView>(panel, "dt_BucketNames").Rows.Count);
    }
}
