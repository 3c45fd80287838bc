/*
 * Draws the finishing layer of an MSE wall section onto a sheet. It adds a dashed crest cover
 * line, a surface drainage ditch, a dashed drain line behind the facing, bilingual leader labels,
 * height and embedment dimensions and a crest level mark. Geometry comes from the wall's boundary
 * and ground functions, combined with the section data v: top and base levels, panels, strips and
 * panel thickness. Labels are first collected into a left and a right list, then placed in one
 * pass per side so that their leader ends keep a minimum vertical gap.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BrireVio.RetainingStructures
{
    public static partial class RetainingDxfExport
    {
        /// <summary>
        /// MSE kesitine bitirme öğelerini ekler: kret kaplaması, drenaj hendeği ve drenaj hattı,
        /// ön yüz / derz / zemin / yastık betonu / donatı / dolgu etiketleri, yükseklik ve gömülme
        /// ölçüleri ile kret kotu.
        /// </summary>
        private static (double maxX, double minY) MseBitmisEkleri(Pafta p, RetainingWallAlternative wall,
            RetainingModuleSettings s, MseVeri v)
        {
            double yazi = p.Yazi;
            var wallBounds = RetainingGeometry.WallBounds(wall);

            // Kret kaplamasının alt sınırı (kesikli).
            double caseBottomY = v.TopY - MseOrtu(v);
            double caseFrontPassiveX = RetainingGeometry.PassiveBoundaryXAtY(wall, v.TopY - 0.000001);
            double caseRetX = RetainingGeometry.RetainedBoundaryXAtY(wall, v.TopY - 0.000001);
            // Runs from the back face of the facing (passive boundary plus panel thickness T) to
            // the retained boundary.
            p.Kesikli(caseFrontPassiveX + v.T, caseBottomY, caseRetX, caseBottomY, "MSE_BITMIS", 0, 0);
            double drainX = caseRetX + 0.6;
            double drainZemin = RetainingGeometry.GroundYAt(wall.RetainedGround, drainX);
            // If the ground lookup gives NaN or infinity, the ditch is drawn at crest level
            // instead.
            if (double.IsNaN(drainZemin) || double.IsInfinity(drainZemin)) drainZemin = v.TopY;
            // A trapezoid 0.64 wide at the top, 0.40 wide at the bottom (from +0.12 to +0.52) and
            // 0.2 deep.
            p.PolyLine(new[] {
                new RPoint(drainX, drainZemin), new RPoint(drainX + 0.12, drainZemin - 0.2),
                new RPoint(drainX + 0.52, drainZemin - 0.2), new RPoint(drainX + 0.64, drainZemin) }, "DRENAJ");
            // The drain line runs from base to crest, 0.03 behind the facing's back face at each
            // end.
            double drTabanX = RetainingGeometry.PassiveBoundaryXAtY(wall, v.TabanY + 0.000001) + v.T + 0.03;
            double drItsX = caseFrontPassiveX + v.T + 0.03;
            p.Kesikli(drTabanX, v.TabanY, drItsX, v.TopY, "DRENAJ");

            // These are the x positions of the left and right label columns, where the leaders
            // end.
            double minX = wallBounds.MinX - 3.4;
            double maxX = Math.Max(wallBounds.MaxX, caseRetX) + 3.2;

            double seritUstY = (v.TabanY + v.TopY) / 2;
            // Uses the average y of the second panel's points, or of the only panel if just one
            // exists. With no panels it falls back to mid-height.
            double sagSeritY = v.Paneller.Count > 0
                ? v.Paneller[Math.Min(1, v.Paneller.Count - 1)].Average(q => q.Y)
                : seritUstY;
            double sagSeritPassiveX = RetainingGeometry.PassiveBoundaryXAtY(wall, sagSeritY);
            // This is the minimum vertical gap between stacked label ends. For example, text
            // height 0.25 gives 0.475.
            double ustSeviye = yazi * 1.9;
            var sol = new List<(double X, double Y, string Key, string Text)>();
            var sag = new List<(double X, double Y, string Key, string Text)>();

            // Önden panel etiketi (ÖN YÜZ pozu).
            string panelTur;
            switch (wall.MseFacingType)
            {
                case RetainingMseFacing.BlockFacing: panelTur = Dl("BLOK", "BLOCK"); break;
                case RetainingMseFacing.WrapAround: panelTur = Dl("SARMALI", "WRAP-AROUND"); break;
                default: panelTur = Dl("PANEL", "PANEL"); break;
            }
            sol.Add((sagSeritPassiveX + 0.02, sagSeritY,
                Dl(
                    $"ÖN YÜZ: {panelTur} h={Say(v.Hp, 2)} m, t={Say(v.T, 2)} m (yüzey bitirme: {MseSart})",
                    $"FACING: {panelTur} h={Say(v.Hp, 2)} m, t={Say(v.T, 2)} m (surface finish: {MseSartMetni})"),
                "MSE_PANEL"));
            // Panel derz etiketi (2. panelin alt kenarı).
            if (v.Paneller.Count > 1)
            {
                double derzY = v.Paneller[1].Min(q => q.Y);
                sol.Add((RetainingGeometry.PassiveBoundaryXAtY(wall, derzY) + v.T * 0.5, derzY,
                    Dl($"PANEL DERZİ + DERZ ARKASI GEOTEKSTİL", $"PANEL JOINT + GEOTEXTILE BEHIND JOINT"), "DRENAJ"));
            }
            // Ön zemin ve yastık betonu.
            double onZemC = v.TopY - RetainingGeometry.PassiveSurfaceDepth(wall);
            sol.Add((RetainingGeometry.PassiveBoundaryXAtY(wall, v.TabanY + 0.000001) - 1.0, onZemC,
                Dl($"ÖN ZEMİN (kazı kotu {MseKot(wall, onZemC, v.TopY)}, Df = {Say(wall.Embedment, 2)} m)",
                    $"FRONT GROUND (excavation level {MseKot(wall, onZemC, v.TopY)}, Df = {Say(wall.Embedment, 2)} m)"), "ZEMIN"));
            sol.Add((RetainingGeometry.PassiveBoundaryXAtY(wall, v.TabanY + 0.000001) + v.T * 0.5, v.TabanY - 0.08,
                Dl($"YASTIK BETONU (şematik; ölçü: {MseSartMetni})", $"LEVELING CONCRETE (schematic; size: {MseSartMetni})"), "MSE_YASTIK"));
            // Üst yapı / kaplama ve drenaj hendeği + eğim.
            sag.Add((caseRetX - 0.3, caseBottomY + 0.1,
                Dl($"ÜST ÖRTÜ / KAPLAMA (kret; kalınlık: proje şartnamesine göre)", $"TOP COVER / PAVEMENT (crest; thickness: {MseSartMetni})"), "MSE_BITMIS"));
            sag.Add((drainX + 0.32, drainZemin - 0.2,
                Dl($"YÜZEY SUYU HENDEĞİ / EĞİM (duvardan uzağa; eğim: proje şartnamesine göre)", $"SURFACE DRAINAGE DITCH / SLOPE (away from the wall; slope: {MseSartMetni})"), "DRENAJ"));
            // Donatı şeridi etiketi (orta).
            int ortaIdx = v.N / 2;
            sag.Add((v.Seritler[ortaIdx].Item3 - 0.4, v.Seritler[ortaIdx].Item1 + 0.02,
                Dl($"DONATI: {MseDonatiAdi(wall)}, {v.N} sıra, L = {Say(v.L, 2)} m", $"REINFORCEMENT: {MseDonatiAdi(wall)}, {v.N} rows, L = {Say(v.L, 2)} m"), "MSE_SERIT"));
            // Donatılı dolgu etiketi.
            sag.Add((v.Seritler[0].Item3 - 0.8, v.Seritler[0].Item1 + 0.6,
                Dl($"DONATILI DOLGU (seçilmiş): γr = {Say(s.ReinforcedFillUnitWeight, 2)} t/m³, φr = {Say(s.MseDolguPhi, 1)}°",
                    $"REINFORCED FILL (select): γr = {Say(s.ReinforcedFillUnitWeight, 2)} t/m³, φr = {Say(s.MseDolguPhi, 1)}°"), "DOLGU"));

            // The left column is right-aligned at minX, and the right column is left-aligned at
            // maxX.
            foreach (var (items, baseX, alignRight) in new[] { (sol, minX, true), (sag, maxX, false) })
            {
                double limit = double.PositiveInfinity;
                // Items are placed top-down. Each label end is pushed below the previous one by at
                // least ustSeviye. For example, labels at y 5.0 and 4.8 with a gap of 0.475 end at
                // 5.0 and 4.525.
                foreach (var item in items.OrderByDescending(q => q.Y))
                {
                    var yy = Math.Min(item.Y, limit - ustSeviye);
                    p.Kilavuz(item.X, item.Y, baseX, yy, item.Key, alignRight, item.Text);
                    limit = yy;
                }
            }

            MseOlculeri(p, wall, v);
            p.OlcuDusey(v.TabanY, v.TopY, wallBounds.MinX - 1.0, wallBounds.MinX,
                 "H = " + Say(v.H, 2) + " m");
            // The embedment dimension is drawn only when Df is above 0.000001.
            if (wall.Embedment > 0.000001)
                p.OlcuDusey(v.TabanY, v.TabanY + wall.Embedment, wallBounds.MinX - 0.45, wallBounds.MinX,
                "Df = " + Say(wall.Embedment, 2) + " m");
            // The crest is marked as the ±0.00 reference level.
            p.Kot(wallBounds.MinX - 2.4, v.TopY, "±0.00 " + Dl("(kret)", "(crest)"), false);

            // The returned pair is an x 3.2 to the left of the wall and a y 2.2 below the base.
            double ustUzanim = wallBounds.MinX - 3.2;
            double altUzanim = v.TabanY - 2.2;
            return (ustUzanim, altUzanim);
        }
    }
}
