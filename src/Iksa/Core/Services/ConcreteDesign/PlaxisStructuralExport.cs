using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Iksa.Core.Domain;

namespace Iksa.Core.Services.ConcreteDesign;

/// <summary>
/// PLAXIS 2D structural materials for the wall and the anchors:
/// <list type="bullet">
/// <item><description>Wall: plate material with stiffness and weight per metre of wall.</description></item>
/// <item><description>Anchors: separate materials for the bonded root and the free length of each active anchor.</description></item>
/// </list>
/// </summary>
public static class PlaxisStructuralExport
{
    /// <summary>Unit weight used for reinforced concrete walls and pile rows.</summary>
    private const double ReinfConcreteDensity = 25.0;

    /// <summary>Unit weight used for sheet piles and soldier piles.</summary>
    private const double SteelDensity = 78.5;

    /// <summary>Wall stiffness values for the PLAXIS plate material.</summary>
    /// <param name="EA">Axial stiffness per metre of wall.</param>
    /// <param name="EI">Bending stiffness per metre of wall.</param>
    /// <param name="W">Weight per metre of wall.</param>
    /// <param name="Poisson">Poisson's ratio.</param>
    public sealed record WallStiffness(double EA, double EI, double W, double Poisson);

    /// <summary>
    /// Computes the plate stiffness per metre of wall from the wall type.
    /// <c>EA</c> = E·A and <c>EI</c> = E·I per metre; <c>W</c> = A·unit weight;
    /// <c>ν</c> — reinforced concrete 0.20, steel 0.30.
    /// </summary>
    public static WallStiffness ComputeWallStiffness(ProjectModel project, ShoringSection section)
    {
        double ea;
        double ei;
        double w;
        bool steel;
        switch (section.WallType)
        {
            case WallType.DiaphragmWall:
                ea = section.Wall.Thickness;
                // This is a one-metre strip. t = 0.6 gives A = 0.6 and I = 0.6³/12 = 0.018 per
                // metre.
                ei = Math.Pow(section.Wall.Thickness, 3) / 12.0;
                w = project.Materials.ConcreteE;
                steel = false;
                break;
            case WallType.BoredPileWall:
                // One pile's section is spread over the pile spacing, floored at 0.01 to avoid
                // division by zero. D = 0.8 and spacing 1.0 give A = 0.5027 and I = 0.0201 per
                // metre.
                ea = Math.PI * Math.Pow(section.Wall.PileDiameter, 2) / 4.0 / Math.Max(section.DonatiliKazikAraligi, 0.01);
                ei = Math.PI * Math.Pow(section.Wall.PileDiameter, 4) / 64.0 / Math.Max(section.DonatiliKazikAraligi, 0.01);
                w = project.Materials.ConcreteE;
                steel = false;
                break;
            case WallType.SheetPileWall:
                ea = section.Wall.SheetAreaPerMeter;
                ei = section.Wall.SheetInertiaPerMeter;
                w = project.Materials.SteelE;
                steel = true;
                break;
            default: // SoldierPileWall
                // As with bored piles, the spacing floor of 0.01 prevents division by zero.
                ea = section.Wall.SoldierSectionArea / Math.Max(section.Wall.SoldierSpacing, 0.01);
                ei = section.Wall.SoldierSectionInertia / Math.Max(section.Wall.SoldierSpacing, 0.01);
                w = project.Materials.SteelE;
                steel = true;
                break;
        }

        // Here w holds the elastic modulus of the chosen material, not a weight.
        double eA = w * ea;
        double eI = w * ei;
        double weight = steel ? SteelDensity : ReinfConcreteDensity;
        // Weight per metre is the section area per metre times the unit weight, for example 0.6 ×
        // 25.0 = 15.0.
        double wall = ea * weight;
        double poisson = steel ? 0.30 : 0.20;
        return new WallStiffness(eA, eI, wall, poisson);
    }

    /// <summary>
    /// Builds the plate material lines of the wall from the given stiffness values.
    /// </summary>
    public static List<string> BuildWallMaterial(ProjectModel project, WallStiffness stiffness)
    {
        return new List<string>
        {
            aya.bcb.ase() + Dil.C(aya.bcb.atq()),
            aya.bcb.atR(),
            $"{aya.bcb.atr()}{stiffness.EA:F4}",
            $"{aya.bcb.atS()}{stiffness.EI:F4}",
            $"{aya.bcb.ats()}{stiffness.W:F4}",
            $"{aya.bcb.atT()}{stiffness.Poisson:F4}",
            "",
        };
    }

    /// <summary>
    /// Builds the root (bonded length) materials of the active anchors.
    /// </summary>
    public static List<string> BuildAnchorRootMaterials(ProjectModel project, ShoringSection section)
    {
        var lines = new List<string>
        {
            aya.bcb.ase() + Dil.C(aya.bcb.att())
        };
        // Settings are read once per call, so every anchor in the section uses the same grout
        // values.
        var ayar = GlobalSettings.Load();
        double cApl = ayar.AnkrajSerbetBirimAgirlikGecerli;
        lines.Add(aya.bcb.ase() + Dil.C(aya.bcb.atU(), ayar.AnkrajSerbetEGpaGecerli, ayar.AnkrajKokEsdegerEKullan ? Dil.C(aya.bcb.atu()) : "", cApl));

        // Passive anchors get no root material. Names come from the anchor Number, so equal
        // numbers produce equal material names.
        foreach (AnchorModel d in section.Anchors.Where(a => !a.Passive))
        {
            string ad = $"{aya.bcb.atV()}{d.Number}";
            double rM = AnkrajRijitligi.KokE(d, ayar);
            if (AnkrajRijitligi.KokEDosyadanOzel(d))
            {
                // The modulus is divided by 1e6 only for this message.
                lines.Add(aya.bcb.ase() + Dil.C(aya.bcb.atv(), d.Number, d.RootModulus / 1e6));
            }

            lines.Add(aya.bcb.atW() + ad + aya.bcb.atw());
            // Skin resistance per metre of root: resistance × π·d; without a diameter the resistance itself.
            double areaPerMeter = d.RootDiameter > 0
                ? Math.Max(0.0, d.RootSoilResistance) * Math.PI * d.RootDiameter
                : Math.Max(0.0, d.RootSoilResistance);
            // When the capacity engine gives a positive ultimate capacity, it is spread over the root length.
            try
            {
                // The settings are reloaded inside the try. A failure while loading them, or any
                // exception from the capacity engine, keeps the skin value computed above.
                var yuk = AnkrajGirdisi.Ayarlardan(GlobalSettings.Load(), section.Wall.PermanentShoring);
                double k0 = AnchorCapacityEngine.NihaiKapasiteler(project, section, d, yuk).BondKn;
                // The root length must be positive to divide. 600 over a 10 m root gives 60 per
                // metre.
                if (k0 > 0 && d.RootLength > 0)
                {
                    areaPerMeter = k0 / d.RootLength;
                }
            }
            catch
            {
                // The value above is kept when the capacity cannot be computed.
            }

            lines.Add(
                $"{aya.bcb.atX()}{ad}{aya.bcb.atx()}{rM:F4}{aya.bcb.ab()}" +
                $"{aya.bcb.atY()}{cApl:F4}{aya.bcb.aty()}{d.Spacing:F4}{aya.bcb.ab()}" +
                $"{aya.bcb.atZ()}{areaPerMeter.ToString("F4", CultureInfo.InvariantCulture)}" +
                $"{aya.bcb.atz()}{areaPerMeter.ToString("F4", CultureInfo.InvariantCulture)}{aya.bcb.aUA()}");
            lines.Add($"{aya.bcb.asw()}{ad}{aya.bcb.aUa()}{d.RootDiameter:F4}");
            lines.Add("");
        }

        return lines;
    }

    /// <summary>
    /// Builds the free length materials of the active anchors with axial stiffness
    /// EA = tendon modulus × total nominal area and the anchor spacing.
    /// </summary>
    public static List<string> BuildAnchorFreeLengthMaterials(ProjectModel project, ShoringSection section)
    {
        var lines = new List<string>
        {
            aya.bcb.ase() + Dil.C(aya.bcb.aUB())
        };
        var ayar = GlobalSettings.Load();
        double halatE = AnkrajRijitligi.HalatE(ayar);
        lines.Add(aya.bcb.ase() + Dil.C(aya.bcb.aUb(), ayar.AnkrajHalatEGpaGecerli));

        // As with the roots, passive anchors are skipped and names are built from the anchor
        // Number.
        foreach (AnchorModel d in section.Anchors.Where(a => !a.Passive))
        {
            string ad = $"{aya.bcb.aUC()}{d.Number}";
            // The tendon modulus is multiplied by the total nominal area, so a modulus of 195000
            // and an area of 0.00056 give 109.2.
            double ea = halatE * d.TotalNominalArea;
            lines.Add($"{aya.bcb.aUc()}{ad}{aya.bcb.ast()}{ea:F4}{aya.bcb.aty()}{d.Spacing:F4}");
            lines.Add("");
        }

        return lines;
    }
}
