using System;
using System.Collections.Generic;
using QuadeLin.Cizim;

namespace Renvefen.Core.Uygulama;

/// <summary>
/// Kesit üretiminin sonucu: segmentler, zemin çizgisi, notlar ve atlanan kesişimler.
/// </summary>
public sealed class SectionModelResult
{
    /// <summary>
    /// Notes is never null by default. Skipped holds the crossings left out of the segments.
    /// </summary>
    public bool Success { get; init; }
    public string Message { get; init; } = string.Empty;
    public List<DrawingSegment> Segments { get; init; } = new();
    public List<Pt> Ground { get; init; } = new();
    public IReadOnlyList<string> Notes { get; init; } = Array.Empty<string>();
    public List<ContourCrossing> Skipped { get; init; } = new();
}
