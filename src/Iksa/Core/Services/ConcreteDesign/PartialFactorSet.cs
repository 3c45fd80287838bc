namespace Iksa.Core.Services.ConcreteDesign;

/// <summary>
/// Payanda / ankraj / civi kalici geoteknik kontrollerinde kullanilacak
/// kismi guvenlik katsayilari seti. Parametre olarak geciliyor
/// (hardcode yok) — kullanici veya proje modeli farkli katsayilar
/// verebilir. Varsayilanlar kullanici tarafindan override edilebilir.
/// </summary>
public sealed class PartialFactorSet
{
    /// <summary>Ankraj yuk katsayisi (temel).</summary>
    public double AnchorActionFactor { get; set; } = 1.35;

    /// <summary>Ankraj direnc katsayisi (temel).</summary>
    public double AnchorResistanceFactor { get; set; } = 1.4;

    /// <summary>Zemin civisi yuk katsayisi (temel).</summary>
    public double NailActionFactor { get; set; } = 1.35;

    /// <summary>Cubuk/celik kopma direnc katsayisi (temel).</summary>
    public double SteelRuptureResistanceFactor { get; set; } = 1.4;

    /// <summary>Kesit tesirleri yuk katsayisi (temel).</summary>
    public double SectionForceActionFactor { get; set; } = 1.35;

    /// <summary>
    /// Returns a new instance on every call, so a caller that overrides a factor through the
    /// setters changes only its own set; the defaults come from the property initialisers.
    /// </summary>
    public static PartialFactorSet Default() => new();
}
