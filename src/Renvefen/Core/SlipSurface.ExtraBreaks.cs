namespace Renvefen.Core;

/// <summary>Kaymada paylaşılan dairesel yay + parçalı-doğrusal taban ve dilim kesme.</summary>
public sealed partial class SlipSurface
{
    /// <summary>Bileşik yüzeyde profil kırılmalarından ve alt yay kesişimlerinden gelen ek dilim sınırları.</summary>
    public IEnumerable<double> ExtraBreaks(double a, double b)
    {
        // Circular surfaces add no breaks.
        if (Kind == SlipSurfaceKind.Circular || _profile is null)
            yield break;
        foreach (var x in _profile.BreakXsBetween(a, b))
            yield return x;
        // Arc crossings count only strictly between a and b (1e-9 slack), so slice ends are not
        // repeated.
        foreach (var x in CircleGeometry.IntersectPolylineWithLowerArc(_profile, CenterX, CenterY, Radius))
            if (x > a + 1e-9 && x < b - 1e-9)
                yield return x;
    }
}
