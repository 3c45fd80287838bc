namespace Iksa.Core.Services.ConcreteDesign;

/// <summary>
/// Taşıma gücü boyutsuz katsayıları ile şekil ve derinlik katsayıları.
/// </summary>
public sealed record TasimaGucuKatsayilari(
    double Nq,
    double Nc,
    double NGamma,
    double Sq,
    double Sc,
    double SGamma,
    double Dq,
    double Dc,
    double DGamma
);

/// <summary>
/// Temel taşıma gücü hesap sonucu.
/// </summary>
public sealed class TemelTasimaGucuSonucu
{
    /// <summary>
    /// Defaults to true, so a result that never sets it counts as applicable.
    /// </summary>
    public bool UygulanabilirMi { get; init; } = true;

    public string UygulanmamaNedeni { get; init; } = string.Empty;

    public string YapiAdi { get; init; } = string.Empty;

    /// <summary>Temel genişliği B (m).</summary>
    public double GenislikBM { get; init; }

    /// <summary>Temel derinliği Df (m, pozitif aşağı).</summary>
    public double DerinlikDfM { get; init; }

    /// <summary>Duvara uzaklık (m).</summary>
    public double DuvaraUzaklikM { get; init; }

    /// <summary>Zeminin kohezyonu (kPa).</summary>
    public double KohezyonKpa { get; init; }

    /// <summary>φ (derece).</summary>
    public double SurtunmeAcisiDerece { get; init; }

    /// <summary>γave birim ağırlığı (kN/m³)</summary>
    public double BirimAgirlikKnM3 { get; init; }

    /// <summary>Temel tabanındaki örtü yükü (kPa)</summary>
    public double OrtuYukuKpa { get; init; }

    /// <summary>
    /// Bearing factors default to zero. Shape and depth factors default to one, the neutral value
    /// for a multiplier.
    /// </summary>
    public TasimaGucuKatsayilari Katsayilar { get; init; } = new(0, 0, 0, 1, 1, 1, 1, 1, 1);

    /// <summary>Karakteristik taşıma kapasitesi (kPa).</summary>
    public double KarakteristikKapasiteKpa { get; init; }

    /// <summary>Tasarım taşıma kapasitesi (kPa).</summary>
    public double TasarimKapasiteKpa { get; init; }

    public double GammaRv { get; init; }

    public double TabanGerilmesiKpa { get; init; }

    public double KullanimOrani { get; init; }

    public bool Saglandi { get; init; }

    public bool KamaIcinde { get; init; }

    /// <summary>
    /// This list is get-only and starts empty, so callers add notes rather than replace the list.
    /// </summary>
    public List<string> Notlar { get; } = [];
}
