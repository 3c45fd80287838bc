using System.Collections.Generic;

namespace Iksa.Core.Services;

/// <summary>
/// Accumulated vertical stress per surcharge type, with the individual contributions.
/// </summary>
public sealed record SurchargeInfluenceSummary(
    double Surface,
    double Strip,
    double Line,
    double Point,
    double Total,
    IReadOnlyList<SurchargeInfluenceResult> Contributions);
