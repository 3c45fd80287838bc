using Renvefen.Core;

namespace Renvefen.Ui;

/// <summary>Arayüz yazı tipi: sistemin varsayılan yazı tipi ailesi.</summary>
internal static class ApplicationFonts
{
    public static string Unicode => SystemFonts.DefaultFont.FontFamily.Name;
}

/// <summary>
/// Malzeme girişinin akla yatkınlık notları: birim hacim ağırlıklar, sürtünme açısı, kohezyon ve
/// drenajsız dayanım için uyarı metinleri.
/// </summary>
internal static class MaterialSanity
{
    public static List<string> Check(SoilLayer l)
    {
        var n = new List<string>();
        if (l.Kind != MaterialKind.Soil) return n;
        if (l.UnitWeight < 10 || l.UnitWeight > 26)
            n.Add(Renvefen.Core.Uygulama.U.Pick("Birim hacim ağırlık olağan aralığın (10–26 kN/m³) dışında.", "Unit weight is outside the usual range (10–26 kN/m³)."));
        if (l.SaturatedUnitWeight > 0 && l.SaturatedUnitWeight < l.UnitWeight)
            n.Add(Renvefen.Core.Uygulama.U.Pick("Doygun birim hacim ağırlık kuru değerden küçük.", "Saturated unit weight is below the dry value."));
        if (l.StrengthModel != StrengthModel.Undrained && l.FrictionAngle > 45)
            n.Add(Renvefen.Core.Uygulama.U.Pick("Sürtünme açısı 45°'nin üstünde.", "Friction angle is above 45°."));
        if (l.Cohesion < 0 || l.UndrainedShearStrength < 0)
            n.Add(Renvefen.Core.Uygulama.U.Pick("Kohezyon negatif olamaz.", "Cohesion cannot be negative."));
        if (l.StrengthModel == StrengthModel.Undrained && !(l.UndrainedShearStrength > 0))
            n.Add(Renvefen.Core.Uygulama.U.Pick("Drenajsız modelde cu girilmemiş.", "Undrained model has no cu."));
        return n;
    }
}
