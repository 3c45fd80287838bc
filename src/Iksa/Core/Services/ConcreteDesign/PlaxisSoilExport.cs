/*
 * Turns a section's soil layers into text lines of PLAXIS soil material records.
 * BuildSoilMaterials sorts the layers by Number and maps each name through PlaxisAdEslemesi, which
 * builds each name with ToPlaxisMaterialName and makes it unique. If any layer was renamed, it
 * writes a block listing the old and new names. It then writes one record and several parameter
 * lines per layer, with Model supplying a soil class code. Each layer's top elevation is carried
 * downward from the wall top.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Iksa.Core.Domain;

namespace Iksa.Core.Services.ConcreteDesign;

/// <summary>
/// PLAXIS 2D için zemin katmanlarının malzeme kayıtlarını üretir.
/// </summary>
public static class PlaxisSoilExport
{
    /// <summary>Malzeme kayıtlarına yazılan zemin modeli kodu.</summary>
    private const int SoilModelCode = 3;

    /// <summary>Katman adından yalnızca harf ve rakam içeren bir PLAXIS malzeme adı üretir.</summary>
    public static string ToPlaxisMaterialName(string name)
    {
        // Null, empty or whitespace-only names fall back to "Soil".
        if (string.IsNullOrWhiteSpace(name))
        {
            return "Soil";
        }

        var builder = new StringBuilder(name.Length);
        foreach (char c in name)
        {
            // Any Unicode letter or digit is kept, so Turkish letters survive and spaces, dots and
            // dashes are dropped.
            if (char.IsLetterOrDigit(c))
            {
                builder.Append(c);
            }
        }

        // A name made only of symbols, such as "--", leaves nothing and gets the same fallback.
        if (builder.Length == 0)
        {
            return "Soil";
        }

        // A leading digit gets a 'Z' prefix, so "2. Kil" becomes "2Kil" and then "Z2Kil".
        if (char.IsDigit(builder[0]))
        {
            builder.Insert(0, 'Z');
        }

        return builder.ToString();
    }

    /// <summary>
    /// Katman adlarını PLAXIS malzeme adlarına eşler; büyük/küçük harf farkı gözetmeden çakışan
    /// adlara sıra numarası eklenir.
    /// </summary>
    /// <param name="adlar">Katman adları</param>
    /// <returns>Katman adından malzeme adına eşleme</returns>
    public static Dictionary<string, string> PlaxisAdEslemesi(IEnumerable<string> adlar)
    {
        ArgumentNullException.ThrowIfNull(adlar);
        // Keys compare ordinally, so "Kil" and "kil" are separate entries. The used-name set
        // ignores case, so they end up as "Kil" and "kil_2".
        var map = new Dictionary<string, string>(StringComparer.Ordinal);

        var used = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        foreach (string name in adlar)
        {
            // A repeated exact name keeps the material name it was given the first time it
            // appeared.
            if (map.ContainsKey(name))
            {
                continue;
            }

            string baz = ToPlaxisMaterialName(name);
            string aday = baz;
            int sayac = 2;
            // Suffixes start at 2. "Kil-1" then "Kil 1" give "Kil1" and "Kil1_2". The loop also
            // steps past any suffixed name that is already taken.
            while (!used.Add(aday))
            {
                aday = $"{baz}_{sayac++}";
            }

            map[name] = aday;
        }

        return map;
    }

    /// <summary>
    /// Kesitin zemin katmanları için malzeme kayıtlarını üretir. Adı değişen katmanlar için
    /// önce ad eşlemesi yazılır.
    /// </summary>
    public static List<string> BuildSoilMaterials(ProjectModel project, ShoringSection section)
    {
        var lines = new List<string> { aya.bcb.ase() + Dil.C(aya.bcb.aTz()) };
        // The interface factor is 0.67 for sheet pile and soldier pile walls and 0.8 for every
        // other wall type.
        double soilsInterface = section.WallType is WallType.SheetPileWall or WallType.SoldierPileWall ? 0.67 : 0.8;
        // The elevation walk below assumes the layer numbers run from top to bottom.
        var layers = project.SoilFor(section).OrderBy(l => l.Number).ToList();
        var map = PlaxisAdEslemesi(layers.Select(l => l.Name));

        var usedNames = layers.Where(l => !string.Equals(l.Name, map[l.Name], StringComparison.Ordinal)).ToList();
        if (usedNames.Count > 0)
        {
            lines.Add(aya.bcb.ase() + Dil.C(aya.bcb.atA()));
            foreach (SoilLayer layer in usedNames)
            {
                lines.Add(aya.bcb.ata() + layer.Name + aya.bcb.atB() + map[layer.Name]);
            }

            lines.Add(aya.bcb.atb());
        }

        // Katman üst kotları duvar üst kotundan başlayarak aşağı doğru hesaplanır.
        double tDuzyKos = PlaxisGeometryExport.ComputeModelDimensions(project, section).WallTopYM;

        foreach (SoilLayer layer in layers)
        {
            // A negative thickness counts as zero. With the wall top at 0 and thicknesses of 3 and
            // 5, the layer tops are 0 and -3.
            double elUstKot = tDuzyKos;
            tDuzyKos -= Math.Max(0.0, layer.Thickness);
            // Any state other than Drained, including Undrained, writes code 2.
            int davranis = layer.StressState == StressState.Drained ? 0 : 2;

            double objDes = layer.OedometricModulus;
            double objYak = objDes;
            // The oedometric modulus is written twice and tripled once. For example, 20000 gives
            // 20000, 20000 and 60000.
            double objSert = 3.0 * objDes;
            double kohHucresi = layer.EffectiveCohesion;
            double poisson = kohHucresi <= 3.0 ? 0.5 : 0.8;
            // The amount of friction angle above 30 is used, floored at zero. For example, 35
            // gives 5 and 28 gives 0.
            double sınır = layer.FrictionAngle < 30.0 ? 0.0 : layer.FrictionAngle - 30.0;
            string ad = map[layer.Name];

            lines.Add(
                $"{aya.bcb.atC()}{ad}{aya.bcb.atc()}{SoilModelCode}{aya.bcb.ab()}" +
                $"{aya.bcb.atD()}{davranis}{aya.bcb.atd()}{layer.NaturalUnitWeight:F4}{aya.bcb.ab()}" +
                $"{aya.bcb.atE()}{layer.SaturatedUnitWeight:F4}{aya.bcb.ate()}{objYak:F4}{aya.bcb.ab()}" +
                $"{aya.bcb.atF()}{objDes:F4}{aya.bcb.atf()}{objSert:F4}{aya.bcb.atG()}{poisson:F4}{aya.bcb.ab()}" +
                $"{aya.bcb.atg()}{0.20:F4}{aya.bcb.atH()}{soilsInterface:F4}");

            // Undrained layers write their shear strength, with negatives written as 0. The
            // strength increase and its reference elevation, the layer's top, are written only
            // when the increase is positive.
            if (layer.StressState == StressState.Undrained)
            {
                lines.Add($"{aya.bcb.asw()}{ad}{aya.bcb.ath()}{Math.Max(0.0, layer.UndrainedShearStrength):F4}");
                double rateUstKoh = layer.UndrainedStrengthIncrease;
                if (rateUstKoh > 0)
                {
                    lines.Add($"{aya.bcb.asw()}{ad}{aya.bcb.atI()}{rateUstKoh:F4}");
                    lines.Add($"{aya.bcb.asw()}{ad}{aya.bcb.ati()}{elUstKot:F4}");
                }
            }
            else
            {
                // Layers that are not undrained write cohesion, friction angle and the excess
                // angle instead.
                lines.Add($"{aya.bcb.asw()}{ad}{aya.bcb.ath()}{kohHucresi:F4}");
                lines.Add($"{aya.bcb.asw()}{ad}{aya.bcb.atJ()}{layer.FrictionAngle:F4}");
                lines.Add($"{aya.bcb.asw()}{ad}{aya.bcb.atj()}{sınır:F4}");
            }

            // An OCR below 1 is written as 1.
            lines.Add($"{aya.bcb.asw()}{ad}{aya.bcb.atK()}{Math.Max(1.0, layer.Ocr):F4}");
            lines.Add(aya.bcb.asw() + ad + aya.bcb.atk());
            lines.Add($"{aya.bcb.asw()}{ad}{aya.bcb.atL()}{Model(layer)}");
            lines.Add(aya.bcb.asw() + ad + aya.bcb.atl());
            // A blank line separates the blocks of consecutive layers.
            lines.Add("");
        }

        return lines;
    }

    /// <summary>
    /// Katmanın zemin sınıfını kod olarak döndürür; sınıf addan anlaşılamazsa kohezyon,
    /// drenaj durumu ve içsel sürtünme açısından tahmin edilir.
    /// </summary>
    private static int Model(SoilLayer layer)
    {
        switch (EngineeringLibrary.CategoryOf(layer.Name))
        {
            // Gravel and rock both map to code 0.
            case EngineeringLibrary.SoilCategory.Cakil: return 0;
            case EngineeringLibrary.SoilCategory.Kum: return 1;
            case EngineeringLibrary.SoilCategory.Silt: return 2;
            case EngineeringLibrary.SoilCategory.Kil: return 4;
            case EngineeringLibrary.SoilCategory.Kaya: return 0;
            default:
                {
                    // Undrained strength counts at one fifth. For example, cohesion 5 and strength
                    // 60 give c = 12, which is code 3 for a drained layer.
                    double c = Math.Max(layer.EffectiveCohesion, layer.UndrainedShearStrength / 5.0);
                    if (layer.StressState == StressState.Undrained || c >= 20.0)
                    {
                        return 4;
                    }

                    if (c >= 8.0)
                    {
                        return 3;
                    }

                    // Friction angle sets the rest: below 32 gives 2, 32 up to 36 gives 1, and 36
                    // or more gives 0.
                    return layer.FrictionAngle < 32.0 ? 2 : layer.FrictionAngle < 36.0 ? 1 : 0;
                }
        }
    }
}
