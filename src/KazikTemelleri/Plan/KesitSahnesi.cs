/*
 * Plain containers for a cross-section drawing: filled rectangles spanning X1–X2 between two
 * elevations, line segments between two points, positioned text items, and the scene extents.
 * Width and height never drop below 0.1 m, even when extents are unset or inverted. Var counts
 * rectangles only, so lines or text alone do not make a scene present.
 */
namespace KazikTemelleri.Plan;

public sealed class KesitDikdortgeni
{
    public double X1;
    public double X2;
    public double UstKotM;
    public double AltKotM;
    public KesitOgesiTuru Tur;
    public string Etiket = string.Empty;
    public KazikTemelleri.Domain.ZeminSinifi Sinif;
}

public sealed class KesitCizgisi
{
    public double X1;
    public double X2;
    public double Kot1M;
    public double Kot2M;
    public KesitOgesiTuru Tur;
    public string Etiket = string.Empty;
}

public sealed class KesitSahnesi
{
    public double SolM;
    public double SagM;
    public double UstKotM;
    public double AltKotM;
    public List<KesitDikdortgeni> Dikdortgenler { get; } = new();
    public List<KesitCizgisi> Cizgiler { get; } = new();
    public List<(double X, double KotM, string Metin)> Yazilar { get; } = new();
    public List<string> Notlar { get; } = new();
    public bool Var => Dikdortgenler.Count > 0;
    public double GenislikM => Math.Max(0.1, SagM - SolM);
    public double YukseklikM => Math.Max(0.1, UstKotM - AltKotM);
}
