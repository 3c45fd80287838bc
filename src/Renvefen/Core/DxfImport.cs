using System;
using System.Collections.Generic;

namespace Renvefen.Core;

/// <summary>DXF'ten zemin polyline'ına dönüşüm ayarları.</summary>
public sealed class DxfImportOptions
{
    /// <summary>DXF koordinatlarının kullanıcı birimine çarpanı.</summary>
    public double UnitScale { get; set; } = 0.01;
    public DxfOrigin Origin { get; set; } = DxfOrigin.TopLeft;
    public double TargetX { get; set; } = 0.0;
    public double TargetY { get; set; } = 0.0;
    /// <summary>Doluysa sadece bu katmandaki segmentler kullanılır (büyük/küçük harf duyarsız) — DXF'te zemin çizgisi tek katmandaysa şart.</summary>
    public string LayerFilter { get; set; }
    public double Tolerance { get; set; } = 1e-4;
    public double MinSegmentRatio { get; set; } = 1e-6;
}

/// <summary>
/// Terrain is nullable; check Success and null before using it.
/// </summary>
public sealed class DxfImportResult
{
    public bool Success { get; init; }
    public Polyline? Terrain { get; init; }
    public int SegmentCount { get; init; }
    public int TopSegmentCount { get; init; }
    public double LeftEdgeX { get; init; }
    public double RightEdgeX { get; init; }
    public double BottomEdgeY { get; init; }
    public (double minX, double minY, double maxX, double maxY) RawBounds { get; init; }
    /// <summary>
    /// Defaults to an empty array, so reading it needs no null check unless it is set to null.
    /// </summary>
    public IReadOnlyList<string> Messages { get; init; } = Array.Empty<string>();
}
