using System;
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace Renvefen.Core;

/// <summary>
/// Holds one evaluated slip surface with its geometry, factor of safety and status flags; every
/// property is init-only, so a candidate is filled once through an object initializer and not
/// changed afterwards.
/// </summary>
public sealed class SearchCandidate
{
    /// <summary>
    /// The null! default only hides the nullable warning, so Surface stays null unless the
    /// initializer sets it.
    /// </summary>
    public SlipSurface Surface { get; init; } = null!;
    public SurfaceGenerator Generator { get; init; }
    /// <summary>
    /// NaN rather than 0 marks an unset factor; any comparison with NaN is false, so an unset
    /// candidate never passes a numeric threshold.
    /// </summary>
    public double FactorOfSafety { get; init; } = double.NaN;
    public double XEntry { get; init; }
    public double XExit { get; init; }
    public double MaxDepth { get; init; }
    public int SliceCount { get; init; }
    public int FlatSliceCount { get; init; }
    public bool IsValid { get; init; }
    public bool KaziyaDegmiyor { get; init; }
    public bool RijitTemeliKesiyor { get; init; }
    public bool ElemanBlogunuSarmiyor { get; init; }
    public double ReferansGs { get; init; } = double.NaN;
    public bool Guvenilmez { get; init; }
    public bool OnElemedeKaldi { get; init; }
    public bool Yakinsamadi { get; init; }
    /// <summary>
    /// Defaults to an empty string, so readers can test its length without a null check.
    /// </summary>
    public string YedekYontem { get; init; } = string.Empty;
    public bool ModelSinirBoyunca { get; init; }
    public bool NegatifNormal { get; init; }
    public bool IsToeFailure { get; init; }
}

public sealed class GridCell
{
    public double CenterX { get; init; }
    public double CenterY { get; init; }
    /// <summary>
    /// Stays NaN unless a factor is assigned to this grid point.
    /// </summary>
    public double MinimumFactor { get; init; } = double.NaN;
}

/// <summary>
/// Collects the outcome of one search for an AnalysisCase; list, dictionary and string members
/// default to empty instances, so callers can read them without null checks.
/// </summary>
public sealed class SearchResult
{
    public AnalysisCase Case { get; init; }
    /// <summary>
    /// Unlike the other lists, this uses null! and is null unless the initializer sets it.
    /// </summary>
    public IReadOnlyList<SearchCandidate> TbdyOnDegerler { get; init; } = null!;
    public SearchCandidate? Critical { get; init; }
    public IReadOnlyList<SearchCandidate> Best { get; init; } = Array.Empty<SearchCandidate>();
    public IReadOnlyList<SearchCandidate> Reported { get; init; } = Array.Empty<SearchCandidate>();
    public IReadOnlyDictionary<SurfaceGenerator, int> GeneratedCounts { get; init; } = new Dictionary<SurfaceGenerator, int>();
    public IReadOnlyDictionary<SurfaceGenerator, double> BestPerGenerator { get; init; } = new Dictionary<SurfaceGenerator, double>();
    public IReadOnlyList<GridCell> GridMap { get; init; } = Array.Empty<GridCell>();
    public int TotalGenerated { get; init; }
    public int TotalValid { get; init; }
    public int YakinsamayanSayisi { get; init; }
    public int GuvenilmezSayisi { get; init; }
    public int OnElemedeKalanSayisi { get; init; }
    public int ElemanBlogunuSarmayanSayisi { get; init; }
    public bool KritikAileCozulemedi { get; init; }
    public double EnKucukReferans { get; init; } = double.NaN;
    /// <summary>
    /// Like the other double summaries here, NaN marks a value that was never set.
    /// </summary>
    public double InfiniteSlopeFactor { get; init; } = double.NaN;
    public double InfiniteSlopeDepth { get; init; } = double.NaN;
    public double ElapsedSeconds { get; init; }
    public IReadOnlyList<string> Messages { get; init; } = Array.Empty<string>();
    public string GleCozulemeyenUyari { get; init; } = string.Empty;
    public string AileKiyasUyarisi { get; init; } = string.Empty;
    public string NegatifNormalUyarisi { get; init; } = string.Empty;
    public CohezyonTerimi KohezyonTerimi { get; init; }
    public double GleCozulemeyenEnDusukReferans { get; init; } = double.NaN;
}
