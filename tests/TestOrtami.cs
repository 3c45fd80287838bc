using QuadeLin.Ortak;
using Xunit;

namespace BrireVio.Tests;

/// <summary>Points the user root at a fresh temporary folder for one test.</summary>
public sealed class GeciciKullaniciKoku : IDisposable
{
    public string Kok { get; } = Path.Combine(Path.GetTempPath(), "brirevio-test-" + Guid.NewGuid().ToString("N"));

    public GeciciKullaniciKoku()
    {
        Directory.CreateDirectory(Kok);
        OrtakKullaniciKoku.Ezme = Kok;
    }

    public void Dispose()
    {
        OrtakKullaniciKoku.Ezme = null;
        try { Directory.Delete(Kok, true); } catch (IOException) { }
    }
}

/// <summary>Tests that share static state (language, user root) run one at a time.</summary>
[CollectionDefinition("Genel", DisableParallelization = true)]
public sealed class GenelKoleksiyon { }
