using KazikTemelleri.Domain;
using KazikTemelleri.Hesap;
using Xunit;

namespace BrireVio.Tests;

/// <summary>
/// The pile module runs its reinforced-concrete check and moment–curvature curve through the
/// shared concrete-section kernel of Iksa.Core: inner-ring bars and strain profiles.
/// </summary>
public class KazikJoinTests
{
    private static KazikTanimi DonatiliKazik(int icHalka = 0) => new()
    {
        CapM = 1.0,
        BetonSinifi = "C30",
        Donati = new KazikDonatisi { Var = true, CubukAdedi = 16, CubukCapiMm = 20, IcHalkaAdedi = icHalka, IcHalkaCapiMm = 20 },
    };

    [Fact]
    public void Betonarme_IcHalkaCubuklariKapasiteyeKatilir()
    {
        var k = DonatiliKazik(icHalka: 8);
        var dis = KazikBetonarme.Coz(k, 2000, 300, 100, icHalkaDahil: false);
        var ikiHalka = KazikBetonarme.Coz(k, 2000, 300, 100);
        Assert.True(dis.Hesaplandi && ikiHalka.Hesaplandi);
        Assert.True(dis.MrKnM > 0);
        // 8 more Ø20 bars: a higher steel ratio and a higher moment capacity at the same Nd.
        Assert.Equal(dis.DonatiOrani * 24 / 16, ikiHalka.DonatiOrani, 9);
        Assert.True(ikiHalka.MrKnM > dis.MrKnM);
    }

    [Fact]
    public void MomentEgrilik_DengeliProfilleEgriKurulur()
    {
        var s = MomentEgrilik.Kur(DonatiliKazik(), 1000);
        Assert.True(s.Hesaplandi);
        Assert.True(s.Noktalar.Count >= 3);
        Assert.True(s.McrKnM > 0 && s.McrKnM <= s.MmaksKnM);
        // The first (uncracked) point is close to the gross stiffness.
        Assert.InRange(s.EiBaslangicKnM2 / s.EiBrutKnM2, 0.5, 1.5);
    }

    [Fact]
    public void MomentEgrilik_KapasiteDisiEksenelKuvvetteKurulmaz()
    {
        var s = MomentEgrilik.Kur(DonatiliKazik(), 1e7);
        Assert.False(s.Hesaplandi);
        Assert.Empty(s.Noktalar);
    }
}
