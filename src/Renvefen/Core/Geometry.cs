namespace Renvefen.Core;

/// <summary>Geometri toleransları.</summary>
public static class Geometry
{
    /// <summary>Kırılma noktalarının dilim sınırlarından ayrılması için kullanılan küçük uzaklık (m).</summary>
    public const double Eps = 1e-9;
}
