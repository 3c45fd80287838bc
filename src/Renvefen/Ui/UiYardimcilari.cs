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
    /// <summary>Bir alanla ilgili not; ağır olanlar kaydı onaya bağlar.</summary>
    internal sealed record Note(string Field, string Message, bool Severe);

    public static List<Note> Check(SoilLayer l)
    {
        var n = new List<Note>();
        if (l.Kind != MaterialKind.Soil) return n;
        if (l.UnitWeight < 10 || l.UnitWeight > 26)
            n.Add(new Note("γ", Renvefen.Core.Uygulama.U.Pick("Birim hacim ağırlık olağan aralığın (10–26 kN/m³) dışında.", "Unit weight is outside the usual range (10–26 kN/m³)."), l.UnitWeight <= 0));
        if (l.SaturatedUnitWeight > 0 && l.SaturatedUnitWeight < l.UnitWeight)
            n.Add(new Note("γsat", Renvefen.Core.Uygulama.U.Pick("Doygun birim hacim ağırlık kuru değerden küçük.", "Saturated unit weight is below the dry value."), false));
        if (l.StrengthModel != StrengthModel.Undrained && l.FrictionAngle > 45)
            n.Add(new Note("φ", Renvefen.Core.Uygulama.U.Pick("Sürtünme açısı 45°'nin üstünde.", "Friction angle is above 45°."), l.FrictionAngle >= 90));
        if (l.Cohesion < 0 || l.UndrainedShearStrength < 0)
            n.Add(new Note("c", Renvefen.Core.Uygulama.U.Pick("Kohezyon negatif olamaz.", "Cohesion cannot be negative."), true));
        if (l.StrengthModel == StrengthModel.Undrained && !(l.UndrainedShearStrength > 0))
            n.Add(new Note("cu", Renvefen.Core.Uygulama.U.Pick("Drenajsız modelde cu girilmemiş.", "Undrained model has no cu."), true));
        return n;
    }
}

/// <summary>
/// Yapı bölgelerinin tutarlılığı: zemine hiç oturmayan yükü olan yapı grupları bulunur; öneri, bu
/// bölgeleri malzemeleriyle rijit blok saymaktır.
/// </summary>
internal static class StructureConsistency
{
    internal sealed class Finding
    {
        public string Ozet { get; init; } = string.Empty;
        public List<Renvefen.Core.Region> Regions { get; init; } = new List<Renvefen.Core.Region>();
        public RegionKind SuggestedKind { get; init; }
        public int SuggestedMaterialIndex { get; init; }
    }

    public static List<Finding> Check(GeometryGraph graph)
    {
        var list = new List<Finding>();
        foreach (var yapi in YapiTabanCozumu.Cikar(graph))
        {
            if (yapi.TemasVar || !yapi.Alanlar.Any(a => a.SurchargePressure > 0)) continue;
            list.Add(new Finding
            {
                Ozet = string.Format(Renvefen.Core.Uygulama.U.Pick("{0}: yapı zemine oturmuyor; yükü aktarılamaz.", "{0}: the structure does not rest on soil; its load cannot be transferred."), yapi.Ad),
                Regions = yapi.Alanlar.ToList(),
                SuggestedKind = RegionKind.RigidBlock,
                SuggestedMaterialIndex = yapi.Alanlar[0].MaterialIndex,
            });
        }
        return list;
    }
}

/// <summary>
/// Hidden text class. Its texts are in no file of this repository, so every member serves an
/// empty string.
/// </summary>
internal static class RenvefenCatlakUyarisi
{
    internal static string baseAlanKelime => string.Empty;
}
