using Iksa.Core.Domain;

namespace Iksa.Core.Services;

/// <summary>
/// Kazık veya iksa duvarı için birim metre başına kesit özellikleri.
/// </summary>
public sealed record WallSectionProperties(
    double AreaPerMeter,
    double InertiaPerMeter,
    double FlexuralRigidityPerMeter,
    double AxialRigidityPerMeter,
    string Description,
    double CharacteristicWidth = 0.6);
