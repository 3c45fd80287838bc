/*
 * Turns anchor and strut rows into per-running-meter elastic support springs and preloads for a
 * shoring section. Calculate loads the global settings once and maps each anchor through
 * CalculateAnchor and each strut through CalculateStrut. Warnings from both go into one shared
 * list, which is returned with the results. Anchor stiffness comes from
 * AnkrajRijitligi.YayHesapla, and strut stiffness comes from tube geometry as EA / L. Both are
 * divided by line spacing through RunningValue, which returns zero rather than dividing by a zero
 * or negative spacing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Iksa.Core.Domain;

namespace Iksa.Core.Services;

/// <summary>
/// Calculates member-only elastic supports for anchors and struts and braces.
/// </summary>
public static class SupportSpringCalculator
{
    /// <summary>
    /// Values at or below this are treated as zero, both for checks and in RunningValue.
    /// </summary>
    private const double Epsilon = 1e-12;

    /// <summary>
    /// Computes support springs for the section.
    /// </summary>
    public static SupportSpringAnalysisResult Calculate(ProjectModel project, ShoringSection section)
        => Calculate(project, section, section.Anchors, section.Struts);

    /// <summary>
    /// Computes support springs for explicit anchors and struts and braces.
    /// </summary>
    public static SupportSpringAnalysisResult Calculate(
        ProjectModel project,
        ShoringSection section,
        IReadOnlyList<AnchorModel> anchors,
        IReadOnlyList<StrutModel> struts)
    {
        ArgumentNullException.ThrowIfNull(project);
        ArgumentNullException.ThrowIfNull(anchors);
        ArgumentNullException.ThrowIfNull(struts);

        var warnings = new List<string>();
        // Settings are loaded once here and passed to every anchor, so all rows use the same
        // settings.
        var ayar = GlobalSettings.Load();
        var anchorResults = anchors.Select(a => CalculateAnchor(project, a, warnings, ayar)).ToList();
        var strutResults = struts.Select(s => CalculateStrut(s, warnings)).ToList();

        return new SupportSpringAnalysisResult
        {
            Anchors = anchorResults,
            Struts = strutResults,
            Warnings = warnings
        };
    }

    public static AnchorSpringResult CalculateAnchor(
        ProjectModel project,
        AnchorModel anchor,
        ICollection<string>? warnings = null,
        GlobalSettings? ayar = null)
    {
        ArgumentNullException.ThrowIfNull(project);
        ArgumentNullException.ThrowIfNull(anchor);
        ayar ??= GlobalSettings.Load();

        var yay = AnkrajRijitligi.YayHesapla(anchor, ayar);
        var halatAlan = yay.HalatAlan;
        var halatE = yay.HalatE;
        var halatEa = yay.HalatEA;
        var toplamYay = yay.ToplamYay;
        // The total member spring is divided by line spacing to give kN/m per running meter.
        var akikSpringPerM = RunningValue(toplamYay, anchor.Spacing);

        var rootDiameter = Math.Max(0d, anchor.RootDiameter);
        var rootLength = Math.Max(0d, anchor.RootLength);
        var soilResistance = Math.Max(0d, anchor.RootSoilResistance);
        // This is the root shaft surface times the soil resistance. For example, D = 0.15, L = 8
        // and resistance 100 give π·0.15·8·100 ≈ 377.
        var pullOutCapacity = Math.PI * rootDiameter * rootLength * soilResistance;

        // Inclination is clamped to ±89.9 degrees and converted to radians before the sine and
        // cosine are taken.
        var inclination = Math.Clamp(anchor.Inclination, -89.9, 89.9) * Math.PI / 180d;
        var cos = Math.Cos(inclination);
        var sin = Math.Sin(inclination);
        var preloadPerM = RunningValue(Math.Max(0d, anchor.PrestressForce), anchor.Spacing);

        // Warnings do not stop the calculation, and a result is still returned with zero terms
        // where they apply.
        if (toplamYay <= Epsilon)
            warnings?.Add(Dil.C("Anchor {0}: no steel modulus was defined; the row will not contribute an elastic stiffness.", new object[] { anchor.Number }));

        if (pullOutCapacity <= Epsilon)
            warnings?.Add(Dil.C("Anchor {0}: no root pull-out capacity was supplied; the row is treated as a spring-only prestress line.", new object[] { anchor.Number }));

        if (anchor.Spacing <= Epsilon)
            warnings?.Add(Dil.C("Anchor {0}: line spacing is zero; no running-meter support was created.", new object[] { anchor.Number }));

        // The running spring is split into horizontal, coupled and vertical terms as k·cos²,
        // k·cos·sin and k·sin². At 15°, cos² ≈ 0.933 and sin² ≈ 0.067.
        return new AnchorSpringResult(
            anchor.Number,
            anchor.Depth,
            cos,
            sin,
            halatAlan,
            halatE,
            halatEa,
            toplamYay,
            akikSpringPerM * cos * cos,
            akikSpringPerM * cos * sin,
            akikSpringPerM * sin * sin,
            preloadPerM * cos,
            preloadPerM * sin,
            pullOutCapacity,
            yay.KokUzamasiDahil ? "Grouted root + tendon EA path" : "Tendon/strand EA path (grout zayif — kok kapasite girilmedi)");
    }

    public static StrutSpringResult CalculateStrut(StrutModel strut, ICollection<string>? warnings = null)
    {
        ArgumentNullException.ThrowIfNull(strut);

        var outerDiameter = Math.Max(0d, strut.Diameter);
        var wallThickness = Math.Max(0d, strut.Thickness);
        // The wall thickness may be at most half the outer diameter, plus an epsilon tolerance.
        // Exactly half gives a solid circle.
        var hasTube = outerDiameter > Epsilon
            && wallThickness > Epsilon
            && wallThickness <= outerDiameter / 2d + Epsilon;

        var innerDiameter = hasTube ? Math.Max(0d, outerDiameter - 2d * wallThickness) : 0d;
        // Annulus area is π(D² − d²)/4. For example, D = 0.6 and t = 0.012 give d = 0.576 and an
        // area ≈ 0.02217 m².
        var sectionArea = hasTube ? Math.PI * (outerDiameter * outerDiameter - innerDiameter * innerDiameter) / 4d : 0d;
        var axialRigidity = Math.Max(0d, strut.ElasticModulus) * sectionArea;
        // The axial spring is EA / L. It is zero when the length is zero or negative.
        var axialSpring = RunningValue(axialRigidity, strut.Length);
        // The member spring is spread over the line spacing so the wall sees a running support.
        var horizontalSpringPerM = RunningValue(axialSpring, strut.Spacing);
        var preloadPerM = RunningValue(Math.Max(0d, strut.Preload), strut.Spacing);

        if (!hasTube)
            warnings?.Add(Dil.C("Strut/brace {0}: diameter and wall thickness must form a valid annular tube; section is skipped.", new object[] { strut.Number }));

        if (axialSpring <= Epsilon)
            warnings?.Add(Dil.C("Strut/brace {0}: axial spring is zero; no horizontal support is applied.", new object[] { strut.Number }));

        if (strut.Spacing <= Epsilon)
            warnings?.Add(Dil.C("Strut/brace {0}: line spacing is zero; no running-meter support was created.", new object[] { strut.Number }));

        return new StrutSpringResult(
            strut.Number,
            strut.Depth,
            sectionArea,
            axialRigidity,
            axialSpring,
            horizontalSpringPerM,
            preloadPerM,
            "Axial support along strut/brace axis; applied as horizontal wall line");
    }

    private static double RunningValue(double value, double lineSpacing)
    {
        // Returns zero when either input is at or below epsilon, so negative values also give
        // zero.
        return value > Epsilon && lineSpacing > Epsilon ? value / lineSpacing : 0d;
    }
}
