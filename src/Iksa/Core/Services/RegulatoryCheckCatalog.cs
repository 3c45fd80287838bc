/*
 * Produces pass/fail items, each with a title and a localized detail line, for a section's wall
 * embedment, each anchor's geometry and the spacing between anchor roots. CheckAllAnchors puts
 * them together in a fixed order: the embedment item, then three items for each anchor, then up to
 * two root-spacing items when the section has an active anchor. The anchor check uses
 * SettlementCalculator's weighted average friction angle to estimate the width of the active
 * wedge.
 */
using Dil = global::Iksa.Core.Services.Dil;
using Iksa.Core.Domain;

namespace Iksa.Core.Services;

/// <summary>
/// Tek bir yönetmelik denetiminin sonucu: başlık, sağlanıp sağlanmadığı ve ayrıntı metni.
/// </summary>
public sealed record RegulatoryCheckItem(string Title, bool Passed, string Detail);

/// <summary>
/// Yönetmelik denetimleri: perde gömülme derinliği, ankraj kuralları ve kök aralığı.
/// </summary>
public static class RegulatoryChecks
{
    public static IReadOnlyList<RegulatoryCheckItem> CheckEmbedment(ProjectModel project, ShoringSection section)
    {
        // Embedment is wall height minus excavation height. A bored pile wall with a 1.0 m
        // diameter needs max(4, 5.0) = 5.0 m; other wall types need 4.0 m.
        var k = section.Wall.Height - section.Excavation.Height;
        var gerekli = section.WallType == WallType.BoredPileWall ? (double?)(5.0 * section.Wall.PileDiameter) : null;
        var enAz = Math.Max(4.0, gerekli ?? 0);
        return new[]
        {
            new RegulatoryCheckItem("embedment.item", k >= enAz - 1e-6,
                gerekli is null
                    ? Dil.C("check.embedment.simple", k, enAz)
                    : Dil.C("check.embedment.boredPile", k, section.Wall.PileDiameter, gerekli, enAz)),
        };
    }

    public static IReadOnlyList<RegulatoryCheckItem> CheckAnchor(
        ProjectModel project, ShoringSection section, AnchorModel anchor)
    {
        var list = new List<RegulatoryCheckItem>();
        var thetaRad = anchor.Inclination * Math.PI / 180.0;

        // Kök orta noktasının derinliği ≥ 4,5 m.
        var hRoot = (anchor.FreeLength + anchor.RootLength / 2.0) * Math.Sin(thetaRad);
        // With depth 2, free length 8, root length 6 and 30°: (8 + 3)·0.5 = 5.5, so the bond depth
        // is 7.5 ≥ 4.5 and the check passes.
        var bond = anchor.Depth + hRoot;
        list.Add(new RegulatoryCheckItem(
            Dil.C("check.anchor.root.title", anchor.Number),
            bond >= 4.5 - 1e-6,
            Dil.C("check.anchor.root.detail", bond)));

        // Aktif kama dışında kalan net serbest boy ≥ max(2 m, 0,2·H).
        var hs = section.Excavation.Height;
        var serbestUcDerinlik = anchor.Depth + anchor.FreeLength * Math.Sin(thetaRad);
        var serbestM = anchor.FreeLength * Math.Cos(thetaRad);
        var avgPhi = SettlementCalculator.WeightedAverageFrictionAngle(project, section,
            Math.Min(serbestUcDerinlik, hs), hs);
        // The wedge width at the free end is zero when the free end lies below the excavation.
        // With H = 10, depth 2, free length 8, 30° and φ = 30: the end depth is 6, 4·tan30° ≈ 2.31
        // and 6.93 − 2.31 ≈ 4.62 ≥ max(2, 2), so it passes.
        var deltaL = Math.Max(0.0, hs - serbestUcDerinlik) * Math.Tan((45.0 - avgPhi / 2.0) * Math.PI / 180.0);
        var etkisiz = Math.Max(2.0, 0.2 * hs);
        var serbestNet = serbestM - deltaL;
        list.Add(new RegulatoryCheckItem(
            Dil.C("check.anchor.depth.title", anchor.Number, etkisiz),
            serbestNet >= etkisiz - 1e-6,
            Dil.C("check.anchor.depth.detail", serbestNet, etkisiz, 2.0) + $"{0.2:0.0}·H = {0.2 * hs:F2} m"));

        // Ankraj aralığı 1,2 m'den büyük olmalı.
        list.Add(new RegulatoryCheckItem(
            Dil.C("check.anchor.spacing.title", anchor.Number),
            anchor.Spacing > 1.2,
            Dil.C("check.anchor.spacing.detail", anchor.Spacing)));

        // Always three items in this order; the spacing test is strict and has no tolerance, so
        // exactly 1.2 m fails.
        return list;
    }

    /// <summary>Gömülme, bölümün tüm ankrajları ve kök aralığı denetimleri.</summary>
    public static IReadOnlyList<RegulatoryCheckItem> CheckAllAnchors(ProjectModel project, ShoringSection section)
    {
        var all = new List<RegulatoryCheckItem>();
        all.AddRange(CheckEmbedment(project, section));

        // Passive anchors get their three items as well; only the root-spacing items below depend
        // on active anchors.
        foreach (var anchor in section.Anchors)
            all.AddRange(CheckAnchor(project, section, anchor));

        // Kök aralığı denetimi bölüm başına yapılır.
        var demet = AnkrajIlkSiraKurali.KokAralikDurumu(section);
        // With no anchors, or only passive ones, no root-spacing item is added even though the
        // status was computed.
        if (section.Anchors.Any(x => !x.Passive)) // sadece aktif ankrajlarda anlamlı
        {
            all.Add(new RegulatoryCheckItem(
                Dil.C("check.anchor.cluster.title"),
                demet.PlanNetM >= demet.GerekliM - 1e-9,
                Dil.C("check.anchor.cluster.planNet", demet.PlanNetM, demet.GerekliM)));
            // A NaN row spacing means the row item is left out, so the total is 1 + 3·anchors + 0,
            // 1 or 2 items.
            if (!double.IsNaN(demet.SiraNetM))
                all.Add(new RegulatoryCheckItem(
                    Dil.C("check.anchor.cluster.rowTitle"),
                    demet.SiraNetM >= demet.GerekliM - 1e-9,
                    Dil.C("check.anchor.cluster.rowNet", demet.SiraNetM, demet.GerekliM)));
        }

        return all;
    }
}
