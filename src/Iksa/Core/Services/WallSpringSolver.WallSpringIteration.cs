namespace Iksa.Core.Services;

/// <summary>
/// Duvar yay çözücüsünün bir iterasyonunun özeti.
/// </summary>
public sealed record WallSpringIteration(int Number,
    int ElasticSideCount, int ActiveLimitCount, int PassiveLimitCount,
    double MaximumDisplacement, double MaximumDisplacementChange,
    double ResidualNorm, string Note);
