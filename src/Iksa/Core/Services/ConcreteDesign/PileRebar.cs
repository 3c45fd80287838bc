namespace Iksa.Core.Services.ConcreteDesign;

/// <summary>
/// Kazik donati spesifikasyonu.
/// </summary>
public sealed record PileRebar(
    double StirrupDiameterMm,
    double StirrupSpacingCm,
    int StirrupLegCount,
    double LongitudinalBarDiameterMm,
    double CoverCm,
    int LongitudinalBarCount = 0);
