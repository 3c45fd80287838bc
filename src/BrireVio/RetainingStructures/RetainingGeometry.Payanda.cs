/*
 * Describes a polygonal section by its named corner points and derives lengths, area, centroid and
 * edge positions from them. Onde flips the horizontal sense through Yon, so width and distance
 * checks work on either side. Edge lookups interpolate linearly between corners and fall back to a
 * fixed X when an edge is horizontal.
 */
namespace BrireVio.RetainingStructures;

public sealed record PayandaGeometri(
    bool Onde,
    List<RPoint> Poligon,
    RPoint Tepe,
    RPoint TepeDis,
    RPoint TabUst,
    RPoint Uc,
    RPoint Kok)
{
    /// <summary>
    /// Multiplying an X difference by Yon turns it into a distance measured outward from the body.
    /// </summary>
    public double Yon => Onde ? -1 : 1;
    public double Cikma => Math.Abs(Uc.X - Kok.X);
    public double Yukseklik => Tepe.Y - Kok.Y;
    public double Basamak => Math.Abs(TepeDis.X - Tepe.X);
    public double Tab => TabUst.Y - Uc.Y;
    public bool BaglantiVar => Basamak > 1e-9 || Tab > 1e-9;
    private static double Boy(RPoint a, RPoint b) => Math.Sqrt((a.X - b.X) * (a.X - b.X) + (a.Y - b.Y) * (a.Y - b.Y));
    public double SirtBoyu => Boy(TepeDis, TabUst);
    public double DisKenarBoyu => Basamak + SirtBoyu + Tab;
    public double GovdeKenari => Boy(Tepe, Kok);
    public double Alan => Math.Abs(RetainingGeometry.PolygonAreaCentroid(Poligon).Item1);
    public RPoint Merkez
    {
        get { var c = RetainingGeometry.PolygonAreaCentroid(Poligon); return new RPoint(c.Item2, c.Item3); }
    }
    public double SirtX(double y) => Math.Abs(TepeDis.Y - TabUst.Y) < 1e-12
        ? TabUst.X
        : TepeDis.X + (TabUst.X - TepeDis.X) * (y - TepeDis.Y) / (TabUst.Y - TepeDis.Y);
    /// <summary>
    /// Below TabUst.Y the outer edge is taken as vertical at Uc.X; above it the edge follows the
    /// sloped back.
    /// </summary>
    public double DisX(double y) => y <= TabUst.Y ? Uc.X : SirtX(y);
    public double GovdeX(double y) => Math.Abs(Tepe.Y - Kok.Y) < 1e-12
        ? Kok.X
        : Kok.X + (Tepe.X - Kok.X) * (y - Kok.Y) / (Tepe.Y - Kok.Y);
    public double Genislik(double y)
    {
        if (y < Kok.Y - 1e-9 || y > Tepe.Y + 1e-9) return 0;
        // Example: Yon 1, DisX 2.5, GovdeX 1 gives width 1.5; a negative difference is clamped to
        // 0.
        return Math.Max(0, (DisX(y) - GovdeX(y)) * Yon);
    }
    public double UstY(double x)
    {
        double u = (x - TepeDis.X) * Yon;
        if (u <= 0) return Tepe.Y;
        double te = (TabUst.X - TepeDis.X) * Yon;
        // u is the outward distance past TepeDis; at or beyond the back's horizontal span te, the
        // top stays at TabUst.Y.
        return te <= 1e-12 || u >= te ? TabUst.Y : TepeDis.Y + (TabUst.Y - TepeDis.Y) * u / te;
    }
    public double YukseklikKoktenUzakta(double d)
    {
        double c = Cikma;
        if (c <= 1e-9) return 0;
        double d1 = Math.Clamp((TepeDis.X - Kok.X) * Yon, 0, c);
        if (d <= d1) return Yukseklik;
        if (d >= c) return Tab;
        // Height falls linearly from Yukseklik at d1 to Tab at c; Yukseklik 4, Tab 1, d1 1, c 3, d
        // 2 gives 2.5.
        return Yukseklik + (Tab - Yukseklik) * (d - d1) / Math.Max(1e-9, c - d1);
    }
}

public sealed record RetainingBulgu(RetainingBulguDuzeyi Duzey, string Alan, string Mesaj);
