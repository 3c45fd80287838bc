/*
 * Checks that OrtakDil.Ayarla switches which of Sec's two texts is returned and whether K writes
 * 1.5 with a comma or a point, ending on Turkish again.
 */
using QuadeLin.Ortak;
using Xunit;

namespace BrireVio.Tests;

[Collection("Genel")]
public class OrtakDilTests
{
    [Fact]
    public void DilDegisinceSecVeKDegisir()
    {
        using var _ = new GeciciKullaniciKoku();
        OrtakDil.Ayarla(ArayuzDili.Turkce, false);
        Assert.Equal("Evet", OrtakDil.Sec("Evet", "Yes"));
        Assert.Equal("1,5 m", OrtakDil.K("{0} m", 1.5));
        OrtakDil.Ayarla(ArayuzDili.Ingilizce, false);
        Assert.Equal("Yes", OrtakDil.Sec("Evet", "Yes"));
        Assert.Equal("1.5 m", OrtakDil.K("{0} m", 1.5));
        OrtakDil.Ayarla(ArayuzDili.Turkce, false);
    }
}
