/*
 * Describes a chart without tying it to a drawing platform. It holds axis titles, log, reversed
 * and equal-scale options, and lists of series and text labels. Series are usually created through
 * Ekle, which copies only finite points into a new series and appends it.
 */
namespace QuadeLin.Araclar;

/// <summary>Platformdan bağımsız grafik serisi.</summary>
public sealed class GrafikSeri
{
    public string Ad { get; init; } = "";
    public List<(double X, double Y)> Noktalar { get; } = [];
    public SeriStili Stil { get; init; } = SeriStili.Cizgi;
    public int Renk { get; init; }
}

public sealed class GrafikEtiket
{
    public double X { get; init; }
    public double Y { get; init; }
    public string Metin { get; init; } = "";
    public int Renk { get; init; }
}

public sealed class GrafikTanimi
{
    public string Baslik { get; init; } = "";
    public string XEtiket { get; init; } = "";
    public string YEtiket { get; init; } = "";
    public bool XLog { get; init; }
    public bool YLog { get; init; }
    public bool XTers { get; init; }
    public bool YTers { get; init; }
    /// <summary>X ve Y eksenleri aynı ölçekle gösterilir.</summary>
    public bool EsitOlcek { get; init; }
    public List<GrafikSeri> Seriler { get; } = [];
    public List<GrafikEtiket> Etiketler { get; } = [];

    public GrafikSeri Ekle(string ad, IEnumerable<(double X, double Y)> n,
        SeriStili stil = SeriStili.Cizgi, int renk = 0)
    {
        var s = new GrafikSeri { Ad = ad, Stil = stil, Renk = renk };
        foreach (var p in n)
            if (double.IsFinite(p.X) && double.IsFinite(p.Y)) s.Noktalar.Add(p);
        Seriler.Add(s);
        return s;
    }
}
