namespace Iksa.Core.Services.ConcreteDesign;

/// <summary>
/// Bir duvar yüzü için metraj özeti.
/// </summary>
public sealed class FaceTakeoffSummary
{
    public required string FaceName { get; init; }
    public required string WallType { get; init; }
    public double FaceLength { get; init; }
    public int PileCount { get; init; }
    public double TotalPileLengthM { get; init; }
    /// <summary>Teorik beton hacmi (sondaj çapından).</summary>
    public double ConcreteNetM3 { get; init; }
    /// <summary>Sipariş edilecek beton (fire ve kaçakla brüt).</summary>
    public double ConcreteOrderM3 { get; init; }
    public double SteelTheoreticalTon { get; init; }
    public double SteelOrderTon { get; init; }
    public int AnchorCount { get; init; }
    /// <summary>Pasif ankraj sayısı.</summary>
    public int PassiveAnchorCount { get; init; }
    public double AnchorDrillLengthM { get; init; }
    public double AnchorSteelTon { get; init; }
    public double GroutOrderM3 { get; init; }
    /// <summary>
    /// An empty or null Error means success. Any text here makes Succeeded false, so the quantities
    /// should then not be used.
    /// </summary>
    public string Error { get; init; } = string.Empty;
    /// <summary>Bir problem yoksa hesap geçerlidir.</summary>
    public bool Succeeded => string.IsNullOrEmpty(Error);
}
