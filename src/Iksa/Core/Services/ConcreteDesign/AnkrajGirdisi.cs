/*
 * Builds an AnchorCapacityInput from global settings, routing both safety factors through
 * KaliciIle with the permanent-system flag. The integer friction and bond sources are clamped to
 * 0–2 before the enum cast, so out-of-range settings map to the nearest end value. Any properties
 * not assigned here keep the defaults of AnchorCapacityInput.
 */
using Iksa.Core.Domain;

namespace Iksa.Core.Services.ConcreteDesign;

/// <summary>
/// <see cref="AnchorCapacityInput"/>'u Ayarlar'dan kurar. Çelik ve sıyrılma güvenlik sayıları
/// kalıcı sistem seçimine göre uyarlanır.
/// </summary>
public static class AnkrajGirdisi
{
    public static AnchorCapacityInput Ayarlardan(GlobalSettings ayar, bool kaliciSistem = false)
    {
        ArgumentNullException.ThrowIfNull(ayar);

        return new AnchorCapacityInput
        {
            RequiredSafetyFactorSteel = ayar.KaliciIle(ayar.AnchorSteelSafetyFactorGecerli, kaliciSistem),
            RequiredSafetyFactorPullout = ayar.KaliciIle(ayar.AnchorPulloutSafetyFactorGecerli, kaliciSistem),
            StrandGroutBondStressMpa = ayar.AnchorStrandGroutBondStressGecerli,
            FrictionSource = (AnchorCapacityInput.ShaftFrictionSource)Math.Clamp(
                ayar.ShaftFrictionSource, 0, 2),
            AdhesionFactor = ayar.AdhesionFactor,
            GroutPressureCoefficient = ayar.GroutPressureCoefficient,
            ShaftFrictionCorrelationFactor = ayar.ShaftFrictionCorrelationFactor,
            BondSource = (AnchorCapacityInput.GroutBondSource)Math.Clamp(
                ayar.GroutBondSource, 0, 2),
            Ty2Etkin = ayar.UseEurocode7Da2,
        };
    }
}
