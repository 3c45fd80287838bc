/*
 * Draws the dimension lines and level labels of a retaining wall cross-section onto a drawing
 * sheet. It first derives the wall bounds, the top, base and excavation levels, and the section
 * height g. It then stacks dimension bands in order: part widths below the base, total width B
 * below any text already placed there, a width above the top, vertical chains on the front and
 * back, the base key and buttresses, and finally level labels measured from the wall top. Each
 * offset is computed from earlier ones, so reordering the steps can make labels overlap.
 */
using System;
using System.Linq;
using QuadeLin.Cizim;
using QuadeLin.Ortak;

namespace BrireVio.RetainingStructures;

public static partial class RetainingDxfExport
{
    // Kesit olculeri ve kot yazilari.
    private static void OlculeriCiz(Pafta p, RetainingWallAlternative wall)
    {
        // Every length label goes through this helper, so all dimension texts share two decimals
        // and the " m" suffix.
        string M(double d) => Say(d, 2) + " m";

        var wb = RetainingGeometry.WallBounds(wall);
        // A placed text box counts as under the base when it lies below the base line and within
        // the wall's horizontal band (widened for the labels on the back).
        bool TabanAltindaMi(YaziKutusu k, (double MinX, double MaxX, double MinY, double MaxY) w, double ty)
            => k.Y1 < ty && k.X1 > w.MinX - p.Yazi * 2.0 && k.X0 < w.MaxX + p.Yazi * 12.0;
        var kirpik = KirpikSinir(wall);
        // g is the clipped section height, floored at 0.5, and every band offset below scales from
        // it.
        double g = Math.Max(0.5, kirpik.yMax - kirpik.yMin);
        double topY = RetainingGeometry.WallTopY(wall);
        double tabanY = wb.MinY;
        double B = RetainingGeometry.BaseWidthFromPolygon(wall);
        double onKaziY = topY - RetainingGeometry.PassiveSurfaceDepth(wall);
        // A negative retained depth is clamped to zero, so arkaKaziY never rises above topY.
        double arkaKaziY = topY - Math.Max(0, wall.RetainedSurfaceDepth);

        // Each offset is a fraction of g with a floor. For example, g=6 gives m1=0.8, m2=1.6 and
        // m5=1.8, while g=10 gives m1=1.0 and m2=1.9.
        double m1 = Math.Max(0.8, g * 0.100);
        double m2 = m1 + Math.Max(0.8, g * 0.09);
        double m3 = Math.Max(0.8, g * 0.100);
        double m4 = Math.Max(0.8, g * 0.100);
        double m5 = m4 + Math.Max(1.0, g * 0.11);

        double sacAracY = tabanY - m1;

        // Taban parcalarinin genislikleri (temel altindaki ilk olcu bandi)
        if (wall.WallType == RetainingWallType.ReinforcedConcrete)
        {
            // Widths are clamped at zero so that negative inputs cannot shift the x positions of
            // later segments.
            double onTopuk = Math.Max(0, wall.ToeWidth);
            double govdeAlt = Math.Max(0, wall.StemThicknessBottom);
            double arkaTopuk = Math.Max(0, wall.RcHeelWidth);
            double x0 = wb.MinX;
            // Segments are laid out left to right from MinX as toe, stem bottom, heel. Toe and
            // heel are skipped when they are about zero, but the stem width is always drawn.
            if (onTopuk > 1e-6)
                p.OlcuYatay(x0, x0 + onTopuk, sacAracY, tabanY, $"a1 = {M(onTopuk)}");
            if (arkaTopuk > 1e-6)
                p.OlcuYatay(x0 + onTopuk + govdeAlt, x0 + onTopuk + govdeAlt + arkaTopuk, sacAracY, tabanY, $"a2 = {M(arkaTopuk)}");
            p.OlcuYatay(x0 + onTopuk, x0 + onTopuk + govdeAlt, sacAracY, tabanY, $"c2 = {M(govdeAlt)}");
        }
        else if (wall.WallType == RetainingWallType.Stone && wall.HasConcreteBase)
        {
            double plakOn = Math.Max(0, wall.ConcreteBaseToeExt);
            double plakArka = Math.Max(0, wall.ConcreteBaseHeelExt);
            double x0 = wb.MinX;
            if (plakOn > 1e-6)
                p.OlcuYatay(x0, x0 + plakOn, sacAracY, tabanY, $"plak on = {M(plakOn)}");
            // The heel extension is measured back from the right edge, while the toe extension is
            // measured from the left edge.
            if (plakArka > 1e-6)
                p.OlcuYatay(wb.MaxX - plakArka, wb.MaxX, sacAracY, tabanY, $"plak arka = {M(plakArka)}");
        }

        // Toplam genislik olcusu, alttaki dolu yazi kutularinin da altina iner.
        var dolu = p.Yerlesim.Dolu;
        // This is the lowest bottom edge of text boxes already placed under the base. With no such
        // boxes it falls back to the first band.
        double bExtremeY = dolu.Where(k => TabanAltindaMi(k, wb, tabanY)).Select(k => k.Y0).DefaultIfEmpty(sacAracY).Min();
        // The B band sits at least m2 below the base and 1.2 text heights below the lowest box.
        // For example, with tabanY=0, m2=1.6, a box at -2.0 and Yazi=0.25, the band goes at -2.3.
        double bOtelemeY = Math.Min(tabanY - m2, bExtremeY - p.Yazi * 1.2);

        // Toplam genislik (B)
        p.OlcuYatay(wb.MinX, wb.MaxX, bOtelemeY, tabanY, $"B = {M(B)}");

        // Duvar ust genisligi (c1) / tepe genisligi
        double tepeOtelemeY = kirpik.yMax + Math.Max(0.6, g * 0.07);
        // Sampling 0.01 below the top gives the boundary x just inside the wall rather than
        // exactly at its corner.
        double sxOn = RetainingGeometry.PassiveBoundaryXAtY(wall, topY - 0.01);
        double sxArka = RetainingGeometry.RetainedBoundaryXAtY(wall, topY - 0.01);
        if (wall.WallType == RetainingWallType.ReinforcedConcrete)
        {
            // c1 = ust govde kalinligi; genisleme varsa c2-1 / c2-2 ayrica gosterilir.
            double c1Kalinlik = Math.Max(0.20, wall.StemThicknessTop);
            // c1 is floored at 0.20, so a thinner stem top still shows 0.20.
            p.OlcuYatay(sxOn, sxOn + c1Kalinlik, tepeOtelemeY, topY, $"c1 = {M(c1Kalinlik)}");
            // Widening dimensions use a second band higher up. The front one runs from the toe end
            // to the stem face at the top, and the rear one from the back of c1 to the end of the
            // stem bottom.
            if (wall.RcStemFrontWiden > 1e-6)
                p.OlcuYatay(wb.MinX + wall.ToeWidth, sxOn, tepeOtelemeY + Math.Max(0.6, g * 0.06),
                            topY, $"c2-1 = {M(wall.RcStemFrontWiden)}");
            if (wall.RcStemRearWiden > 1e-6)
                p.OlcuYatay(sxOn + c1Kalinlik, wb.MinX + wall.ToeWidth + wall.StemThicknessBottom,
                            tepeOtelemeY + Math.Max(0.6, g * 0.06), topY, $"c2-2 = {M(wall.RcStemRearWiden)}");
        }
        else
            p.OlcuYatay(sxOn, sxArka, tepeOtelemeY, topY, $"tepe = {M(sxArka - sxOn)}");

        // On taraf dusey zincirleri: Df, H, on kazi
        double dfOtelemeX = wb.MinX - m4;
        // The texts are built first because their widths decide how far left the next chains must
        // move.
        string dfYazi = $"Df = {M(wall.Embedment)}", hYazi = $"H = {M(topY - tabanY)}", onKaziYazi = $"on kazi = {M(topY - onKaziY)}";
        if (wall.Embedment > 1e-6)
            p.OlcuDusey(tabanY, tabanY + wall.Embedment, dfOtelemeX, wb.MinX, dfYazi);

        // Reinforced concrete uses BaseThickness and a stone wall with a concrete base uses
        // ConcreteBaseThickness. Otherwise it is zero, which suppresses the tb/govde chain and the
        // plate level label.
        double plakKalinliguY = wall.WallType == RetainingWallType.ReinforcedConcrete ? wall.BaseThickness
            : wall.HasConcreteBase ? wall.ConcreteBaseThickness : 0;
        // The H chain goes to m5 left of the wall or past the Df label width plus a gap, whichever
        // is further left.
        double yChainTX = Math.Min(wb.MinX - m5, dfOtelemeX - YaziGenisligi(dfYazi, p.Yazi) - p.Yazi * 1.4);
        p.OlcuDusey(tabanY, topY, yChainTX, wb.MinX, hYazi);

        // The front excavation chain is pushed left of the H chain by at least the H label width.
        double onChainTX = yChainTX - Math.Max(Math.Max(0.9, g * 0.1100), YaziGenisligi(hYazi, p.Yazi) + p.Yazi * 1.4);
        if (RetainingGeometry.PassiveSurfaceDepth(wall) > 1e-6)
            p.OlcuDusey(onKaziY, topY, onChainTX, wb.MinX, onKaziYazi);

        // Arka taraf dusey zincirleri: plak / govde, arka yuzey
        double yChainCovBase = wb.MaxX + m3;
        if (plakKalinliguY > 1e-6)
        {
            // These two segments split the full height into plate and stem on one shared back
            // chain.
            p.OlcuDusey(tabanY, tabanY + plakKalinliguY, yChainCovBase, wb.MaxX, $"tb = {M(plakKalinliguY)}");
            p.OlcuDusey(tabanY + plakKalinliguY, topY, yChainCovBase, wb.MaxX, $"govde = {M(topY - tabanY - plakKalinliguY)}");
        }
        if (wall.RetainedSurfaceDepth > 1e-6)
            p.OlcuDusey(arkaKaziY, topY, yChainCovBase + Math.Max(0.9, g * 0.1), wb.MaxX, $"arka yuzey = {M(wall.RetainedSurfaceDepth)}");

        // Taban disi
        if (wall.HasBaseKey && wall.BaseKeyDepth > 1e-6)
        {
            // An explicit offset wins when positive. Otherwise the key is centred under the stem
            // bottom. For example, toe 1.0, stem 0.6 and key 0.4 give an x of 1.1 from MinX.
            double keyX0 = wb.MinX + (wall.BaseKeyOffset > 1e-9 ? wall.BaseKeyOffset
                : Math.Max(0.0, wall.ToeWidth + wall.StemThicknessBottom / 2.0 - wall.BaseKeyWidth / 2.0));
            double keyX1 = keyX0 + wall.BaseKeyWidth;
            // At 0.45·m1 below the base this sits inside the first band, between the base and the
            // part widths.
            p.OlcuYatay(keyX0, keyX1, tabanY - m1 * 0.45, tabanY, $"dis b = {M(wall.BaseKeyWidth)}");
            p.OlcuDusey(tabanY - wall.BaseKeyDepth, tabanY, keyX1 + Math.Max(0.5, g * 0.05), keyX1, $"dis d = {M(wall.BaseKeyDepth)}");
        }

        // Payanda olculeri ve ozet satirlari (yalniz payandasi olan taraflar)
        double yChainFB = bOtelemeY - p.Yazi * 2.4;
        // The front side is handled first, then the rear. A null geometry means that side has no
        // buttress.
        foreach (var onCephePay in new[] { true, false })
        {
            var geom = RetainingGeometry.Payanda(wall, onCephePay);
            if (geom == null) continue;
            double uY = geom.Kok.Y, foot = geom.Cikma, h = geom.Yukseklik;
            p.OlcuYatay(Math.Min(geom.Uc.X, geom.Kok.X), Math.Max(geom.Uc.X, geom.Kok.X),
                        uY + Math.Max(p.Yazi * 1.2, h * 0.10), uY, $"cikma = {M(foot)}");
            // The height dimension is offset outward from the tip: to the left for the front, to
            // the right for the rear.
            double qx = onCephePay ? geom.Uc.X - p.Yazi * 1.2 : geom.Uc.X + p.Yazi * 1.2;
            p.OlcuDusey(uY, geom.Tepe.Y, qx, geom.Uc.X, $"payanda h = {M(h)}");
            if (geom.Basamak > 1e-6)
                p.OlcuYatay(Math.Min(geom.Tepe.X, geom.TepeDis.X), Math.Max(geom.Tepe.X, geom.TepeDis.X),
                            geom.Tepe.Y + p.Yazi * 1.2, geom.Tepe.Y, OrtakDil.Sec("basamak = ", "step = ") + M(geom.Basamak));
            if (geom.Tab > 1e-6)
                p.OlcuDusey(uY, geom.TabUst.Y, onCephePay ? geom.Uc.X - p.Yazi * 2.6 : geom.Uc.X + p.Yazi * 2.6,
                            geom.Uc.X, OrtakDil.Sec("tab = ", "tab = ") + M(geom.Tab));
            double webT = onCephePay ? wall.FrontButtressWebThickness : wall.RearButtressWebThickness;
            double spacing = onCephePay ? wall.FrontButtressSpacing : wall.RearButtressSpacing;
            // Item2 of the placement result, minus 1.3 text heights, becomes the next y, so the
            // rear summary line stacks below the front one.
            yChainFB = p.YaziYerlestir(wb.MinX, yChainFB, p.Yazi * 0.90, "OLCU",
                FormattableString.Invariant($"{(onCephePay ? "ON" : "ARKA")} PAYANDA: cikma {foot:0.00} m - et {webT:0.00} m - aks araligi {spacing:0.00} m (bkz. CEPHE ACILIMI)"), 0, 0, -p.Yazi * 1.3, false).Item2 - p.Yazi * 1.3;
        }

        // Kot yazilari: arka taraf zincirlerin disinda, on taraf zincirlerin solunda
        double cotArkaX = Math.Max(wb.MaxX + Math.Max(1.8, g * 0.22),
                                   yChainCovBase + p.Yazi * 0.4
                                   + Math.Max(YaziGenisligi($"govde = {M(topY - tabanY - plakKalinliguY)}", p.Yazi), YaziGenisligi($"tb = {M(plakKalinliguY)}", p.Yazi))
                                   + p.Yazi * 1.5);
        // The top label shows an absolute level when MutlakKotVar holds, otherwise a relative
        // zero.
        string cSifir = (RetainingGeometry.MutlakKotVar(wall) ? KotYazisi(wall, 0) : "±0,00") + " (duvar ustu)";
        // The top level label sits left of both the front excavation chain and the wall, allowing
        // for its own text width.
        double cotX = Math.Min(onChainTX - p.Yazi * 1.6 - YaziGenisligi(cSifir, p.Yazi) - p.Yazi * 1.0, wb.MinX - p.Yazi * 2.0);
        // Duvar ustu kot cizgisi ve yazisi
        p.Kesikli(sxOn, topY, cotX - p.Yazi * 0.6, topY, "KOT", 0, 0);
        p.Kot(cotX, topY, cSifir, false);
        // The front excavation level is labelled only when it differs from the top.
        if (Math.Abs(onKaziY - topY) > 1e-6)
        {
            string onKaziKot = KotYazisi(wall, onKaziY - topY) + " (on kazi)";
            double cotOnX = Math.Min(onChainTX - p.Yazi * 1.2 - YaziGenisligi(onKaziKot, p.Yazi) - p.Yazi * 1.0, wb.MinX - p.Yazi * 2.0);
            p.Kot(cotOnX, onKaziY, onKaziKot, false);
        }
        if (Math.Abs(arkaKaziY - topY) > 1e-6)
        {
            // The leader starts at the retained boundary just below that level, so it touches the
            // wall face.
            p.Line(RetainingGeometry.RetainedBoundaryXAtY(wall, arkaKaziY - 1e-6), arkaKaziY, cotArkaX, arkaKaziY, "KOT");
            p.Kot(cotArkaX, arkaKaziY, KotYazisi(wall, arkaKaziY - topY) + " (arka yuzey)", false);
        }
        // The plate-top level is labelled only for the same walls that got the tb chain.
        if (plakKalinliguY > 1e-6)
        {
            // Plak ustu kotu - yalniz plak varsa
            p.Line(wb.MaxX, tabanY + plakKalinliguY, cotArkaX, tabanY + plakKalinliguY, "KOT");
            p.Kot(cotArkaX, tabanY + plakKalinliguY, KotYazisi(wall, tabanY + plakKalinliguY - topY) + " (plak ustu)", false);
        }
        p.Line(wb.MaxX, tabanY, cotArkaX, tabanY, "KOT");
        p.Kot(cotArkaX, tabanY, KotYazisi(wall, tabanY - topY) + " (temel tabani)", false);
        // The key bottom level is measured from the top through the base plus the key depth.
        if (wall.HasBaseKey && wall.BaseKeyDepth > 1e-6)
            p.Kot(cotArkaX, tabanY - wall.BaseKeyDepth, KotYazisi(wall, tabanY - wall.BaseKeyDepth - topY) + " (dis alti)", false);
        if (wall.HasGroundwater)
        {
            // Item1 is taken as the groundwater depth below the wall top on the retained side.
            double g0 = RetainingGeometry.SuDerinlikleriDuvarUstunden(wall).Item1;
            p.Kot(cotArkaX, topY - g0, KotYazisi(wall, -g0) + " (YASS arka)", false);
        }
        // Soil layer bottoms go in a separate column further right so they do not collide with the
        // back labels.
        double cotOnArkaX = cotArkaX + Math.Max(2.6, g * 0.34);
        foreach (var (_, bY, perm) in RetainingGeometry.ZeminBantlariBirlesik(wall))
        {
            // Layers whose bottom lies at or above the top, or at or below the clip bottom, fall
            // outside the drawn section and are skipped.
            if (bY >= topY - 1e-6 || bY <= kirpik.yMin + 1e-6) continue;
            // The label wording follows the language setting, and the layer name passes through
            // Temiz before use.
            p.Kot(cotOnArkaX, bY, KotYazisi(wall, bY - topY) + (OrtakDil.IngilizceMi ? " (bottom of " + Temiz(perm.Name) + ")" : " (" + Temiz(perm.Name) + " alti)"), true);
        }
    }
}
