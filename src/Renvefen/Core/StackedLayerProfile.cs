/*
 * Presents a layered SlopeModel through ISoilProfile. Layer 0 is capped by the model's ground
 * surface, and every later layer i is capped by its own TopBoundary polyline, so the interface
 * queries start at index 1. ColumnBands splits a vertical line at x into per-layer height bands.
 * This profile never reports impenetrable blocks or supported structures.
 */
namespace Renvefen.Core;

/// <summary>Bir düşey sütunda tek malzemeye ait yükseklik bandı.</summary>
public readonly struct ColumnBand
{
    public ColumnBand(int materialIndex, double yLow, double yHigh)
    {
        MaterialIndex = materialIndex;
        YLow = yLow;
        YHigh = yHigh;
    }

    public int MaterialIndex { get; }

    public double YLow { get; }

    public double YHigh { get; }

    /// <summary>
    /// Height is positive only when YHigh lies above YLow. ColumnBands only creates bands with a
    /// positive height.
    /// </summary>
    public double Height => YHigh - YLow;
}

/// <summary>Stacked (katmanlı) profil — <c>ISoilProfile</c>'ın katmanlı model için uygulaması.</summary>
public sealed class StackedLayerProfile : ISoilProfile
{
    private readonly SlopeModel _model;

    public StackedLayerProfile(SlopeModel model) => _model = model;

    public IReadOnlyList<SoilLayer> Materials => _model.Layers;

    public IReadOnlyList<Region> ImpenetrableBlocks => Array.Empty<Region>();

    /// <summary>
    /// Returns the interface elevations at x in layer order. Boundaries with at most one point are
    /// skipped, and NaN readings are dropped, so the list can be shorter than the layer count minus
    /// one.
    /// </summary>
    public IReadOnlyList<double> MaterialInterfaceLevelsAt(double x)
    {
        var results = new List<double>();
        for (int i = 1; i < _model.Layers.Count; i++)
        {
            if (_model.Layers[i].TopBoundary.Count <= 1) continue;
            double value = _model.Layers[i].TopBoundary.YAt(x);
            if (!double.IsNaN(value))
                results.Add(value);
        }
        return results;
    }

    public IReadOnlyList<Region> SupportedStructures => Array.Empty<Region>();

    public IReadOnlyList<Polyline> MaterialInterfaces()
    {
        var polys = new List<Polyline>();
        for (int i = 1; i < _model.Layers.Count; i++)
        {
            if (_model.Layers[i].TopBoundary.Count <= 1) continue;
            polys.Add(_model.Layers[i].TopBoundary);
        }
        return polys;
    }

    /// <summary>
    /// Returns the top boundary of the first impenetrable layer from index 1 that has at least two
    /// points, or null if there is none. The flag on layer 0 is never checked.
    /// </summary>
    public Polyline? ImpenetrableBoundary
    {
        get
        {
            for (int i = 1; i < _model.Layers.Count; i++)
            {
                if (_model.Layers[i].IsImpenetrable && _model.Layers[i].TopBoundary.Count > 1)
                    return _model.Layers[i].TopBoundary;
            }
            return null;
        }
    }

    /// <summary>
    /// Clips each layer's span at x to the range yBase to yTop, reusing the caller's list after
    /// clearing it. Example: ground at 10, layer 1 top at 6, yBase 2, yTop 8. Layer 0 gives low 8
    /// and high 6, so band (0, 6, 8). Layer 1 has a bottom of minus infinity, so it gives band (1,
    /// 2, 6).
    /// </summary>
    public void ColumnBands(double x, double yBase, double yTop, List<ColumnBand> into)
    {
        into.Clear();
        if (yTop <= yBase) return;
        for (int i = 0; i < _model.Layers.Count; i++)
        {
            double top = i == 0 ? _model.GroundSurface.YAt(x) : _model.Layers[i].TopBoundary.YAt(x);
            double bottom = i + 1 < _model.Layers.Count ? _model.Layers[i + 1].TopBoundary.YAt(x) : double.NegativeInfinity;
            double low = Math.Min(top, yTop), high = Math.Max(bottom, yBase);
            if (low - high > 0) into.Add(new ColumnBand(i, high, low));
        }
    }

    public int MaterialAt(double x, double y) => _model.LayerIndexAt(x, y);

    public IEnumerable<(Pt A, Pt B)> BoundarySegments()
    {
        for (int i = 1; i < _model.Layers.Count; i++)
        {
            // Leaves out the top boundary of the last layer only when that layer is impenetrable.
            if (i + 1 == _model.Layers.Count && _model.Layers[i].IsImpenetrable) break;

            foreach (var seg in Segments(_model.Layers[i].TopBoundary)) yield return seg;
        }
    }

    /// <summary>
    /// Yields consecutive point pairs, so n points give n−1 segments and fewer than two points give
    /// none.
    /// </summary>
    internal static IEnumerable<(Pt A, Pt B)> Segments(Polyline polyline)
    {
        for (int i = 0; i + 1 < polyline.Points.Count; i++)
            yield return (polyline.Points[i], polyline.Points[i + 1]);
    }

    /// <summary>
    /// The only check is that at least one layer exists.
    /// </summary>
    public bool Validate(out string reason)
    {
        if (_model.Layers.Count == 0)
        {
            reason = "StackedLayerProfile kastan üreyerekte zemin kastan yok.";
            return false;
        }
        reason = string.Empty;
        return true;
    }
}
