namespace Iksa.Core.Services.Drawing;

/// <summary>
/// Standart kagit boyu tanimi.
/// </summary>
/// <param name="Ad">Kagit boyu adi (ornegin A3, A2, A1, A0)</param>
/// <param name="GenislikMm">Kagit genisligi (mm)</param>
/// <param name="YukseklikMm">Kagit yuksekligi (mm)</param>
public sealed record KagitBoyu(string Ad, double GenislikMm, double YukseklikMm)
{
    /// <summary>Kagit genisligi (mm x 10).</summary>
    public double Genislik => GenislikMm * 10.0;

    /// <summary>Kagit yuksekligi (mm x 10).</summary>
    public double Yukseklik => YukseklikMm * 10.0;
}
