/*
 * Maps calculation enums to display labels by passing a label key to Dil.C for each known value. A
 * value with no listed case falls back to the enum's own name through ToString, so a new enum
 * member shows a raw name instead of throwing.
 */
using Iksa.Core.Services;

namespace Iksa.Core.Domain;

/// <summary>Hesap enumlarının rapor/arayüz etiketleri; etiketler çağrı anında etkin dile çevrilir.</summary>
public static class DisplayText
{
    /// <summary>
    /// The enum is qualified with Domain because, inside this class, the method names WallType,
    /// SurchargeType and PressureMethod would otherwise hide the enum types of the same name.
    /// SupportSystem and SpringMethod do not clash, so their enums stay unqualified.
    /// </summary>
    public static string WallType(WallType value) => value switch
    {
        Domain.WallType.DiaphragmWall => Dil.C(Dil.diyafram),
        Domain.WallType.BoredPileWall => Dil.C(Dil.kazikDuvar),
        Domain.WallType.SheetPileWall => Dil.C(Dil.pervane),
        Domain.WallType.BerlinWall => Dil.C(Dil.berlin),
        _ => value.ToString()
    };

    public static string SupportSystem(SupportSystemType value) => value switch
    {
        SupportSystemType.Cantilever => Dil.C(Dil.konsol),
        SupportSystemType.Anchored => Dil.C(Dil.ankrajlı),
        SupportSystemType.InternallyBraced => Dil.C(Dil.geciciDestek),
        SupportSystemType.Mixed => Dil.C(Dil.karma),
        _ => value.ToString()
    };

    public static string SpringMethod(SoilSpringMethod value) => value switch
    {
        SoilSpringMethod.Schmitt => Dil.C(Dil.schmittt),
        SoilSpringMethod.Chadeisson => Dil.C(Dil.chadeisson),
        SoilSpringMethod.TerzaghiBowles => Dil.C(Dil.terzaghiBowles),
        SoilSpringMethod.Menard => Dil.C(Dil.menard),
        SoilSpringMethod.ChineseCode => Dil.C(Dil.cinCode),
        SoilSpringMethod.Vesic => Dil.C(Dil.vesic),
        _ => value.ToString()
    };

    public static string SurchargeType(SurchargeType value) => value switch
    {
        Domain.SurchargeType.Surface => Dil.C(Dil.yuzey),
        Domain.SurchargeType.Strip => Dil.C(Dil.serit),
        Domain.SurchargeType.Line => Dil.C(Dil.cizgi),
        Domain.SurchargeType.Point => Dil.C(Dil.nokta),
        _ => value.ToString()
    };

    public static string PressureMethod(PressureMethod value) => value switch
    {
        Domain.PressureMethod.Mazindrani => Dil.C(Dil.mazindrani),
        Domain.PressureMethod.CaquotKerisel => Dil.C(Dil.caquotk),
        Domain.PressureMethod.Tbdy2018 => Dil.C(Dil.tbdyBasinc),
        Domain.PressureMethod.TotalStress => Dil.C(Dil.totalstress),
        _ => value.ToString()
    };
}
