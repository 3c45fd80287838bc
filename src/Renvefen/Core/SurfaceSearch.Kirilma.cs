namespace Renvefen.Core;

public static partial class SurfaceSearch
{
    /// <summary>Zemin yüzeyinin (a, b) aralığı içindeki kırılma noktaları, soldan sağa.</summary>
    private static IEnumerable<(double X, double Y)> ZeminKirilmaNoktalari(SlopeModel model, double a, double b)
    {
        double lo = Math.Min(a, b), hi = Math.Max(a, b);
        foreach (var p in model.GroundSurface.Points)
            if (p.X > lo + 1e-9 && p.X < hi - 1e-9)
                yield return (p.X, p.Y);
    }
}
