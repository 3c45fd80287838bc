using Iksa.Core.Services.ConcreteDesign;

namespace Iksa.Ui.DesignerPilot;

/// <summary>
/// Values of the root shaft-friction source setting (<c>GlobalSettings.ShaftFrictionSource</c>),
/// which stores <see cref="AnchorCapacityInput.ShaftFrictionSource"/> as a number.
/// </summary>
internal static class RootSoilShaftFrictionSource
{
    internal const int Manual = (int)AnchorCapacityInput.ShaftFrictionSource.UserEntered;
    internal const int TotalStress = (int)AnchorCapacityInput.ShaftFrictionSource.TotalStress;
    internal const int EffectiveStress = (int)AnchorCapacityInput.ShaftFrictionSource.EffectiveStress;
}
