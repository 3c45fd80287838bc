using Iksa.Core.Domain;

namespace Iksa.Core.Services;

/// <summary>
/// Seçili toprak basıncı metodunun direkt hesaplanan çıktıları.
/// </summary>
public sealed record PressureMethodResult(
    PressureMethod Method,
    double? Ka,
    double? Kp,
    double? ActiveEffectivePressure,
    double? PassiveEffectivePressure,
    string Note,
    double? RawActiveEffectivePressure = null);
