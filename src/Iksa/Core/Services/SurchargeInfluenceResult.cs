using System;
using Iksa.Core.Domain;

namespace Iksa.Core.Services;

/// <summary>
/// Vertical stress contribution of one surcharge relative to depth.
/// </summary>
public sealed record SurchargeInfluenceResult(
    int SurchargeNumber,
    string Name,
    SurchargeType Type,
    double Depth,
    double VerticalStressIncrement,
    string FormulaNote);
