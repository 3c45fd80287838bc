/*
 * Turns a retaining wall alternative's parameters into its 2D section and answers geometric
 * questions about it, with y pointing up and depths measured down from the wall top at WallTopY.
 * ApplyTemplate picks a builder for most templates (chart stone, trapezoid or stepped stone, well
 * foundation, gabion, reinforced soil, cantilever). The builder clamps inputs and writes
 * WallPolygon and derived sizes back onto the wall. EnsureGround and NormalizeSoilDepths then
 * rebuild the ground lines and soil profiles from that polygon. Boundary lookups such as
 * RetainedBoundaryXAtY underlie the psi bands, surcharge positions, backfill and drawing outlines,
 * so all of them read whatever polygon and ground the last build or edit left.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using QuadeLin.Ortak;

namespace BrireVio.RetainingStructures;

public static class RetainingGeometry
{
    public const double EnKucukYukseklik = 0.5;
    /// <summary>
    /// Equals the column count of Kgm419AK and Kgm419BK; KgmK clamps dry-chart heights into columns
    /// 1 to 4.
    /// </summary>
    public const double Kgm419AzamiH = 4;
    /// <summary>
    /// Equals the column count of Kgm418K and Kgm415K, which is the top of the 1 to 12 column clamp
    /// in KgmK.
    /// </summary>
    public const double KgmAzamiH = 12;
    /// <summary>
    /// Equals the highest Kgm415K row index that KgmSatirNo can return, so slope heights above 10
    /// read the last row.
    /// </summary>
    public const double Kgm415AzamiRenvefen = 10;
    /// <summary>
    /// Equals the last KgmRenvefenSatirlari entry.
    /// </summary>
    public const double Kgm418AzamiRenvefen = 20;
    public const double Kgm415AsgariGomulme = 1;
    /// <summary>
    /// Horizontal run per unit of drop for the sloped chart base: KgmTasPoligonuKur lays the heel
    /// on the line y = -x / 5, a 1:5 fall toward the back.
    /// </summary>
    public const double KgmTabanEgimOrani = 5.0;
    /// <summary>
    /// Upper limit, in degrees, that TasTabanEgimiEtkinDeg applies to the stone base tilt.
    /// </summary>
    public const double TasarimTabanEgimiTavaniDeg = 15.0;

    /// <summary>
    /// Row thresholds for Sekil418: KgmSatirNo maps a slope height to the first entry that is not
    /// below it.
    /// </summary>
    private static readonly double[] KgmRenvefenSatirlari = { 1, 2, 4, 6, 8, 10, 12, 16, 20 };

    /// <summary>
    /// Rows follow KgmRenvefenSatirlari, columns are heights 1 to 12, and values are ×100; read only
    /// through KgmK.
    /// </summary>
    private static readonly int[,] Kgm418K =
    {
        { 55, 60, 65, 80, 95, 115, 130, 150, 170, 185, 205, 225 },
        { 55, 60, 65, 80, 100, 120, 135, 155, 175, 190, 210, 230 },
        { 55, 60, 70, 85, 105, 125, 140, 160, 180, 200, 220, 240 },
        { 55, 60, 70, 90, 110, 130, 150, 170, 190, 210, 230, 250 },
        { 55, 60, 75, 95, 115, 135, 155, 175, 195, 215, 235, 255 },
        { 55, 60, 80, 100, 120, 140, 160, 180, 200, 220, 240, 265 },
        { 55, 60, 80, 105, 125, 145, 165, 190, 210, 230, 250, 270 },
        { 55, 60, 80, 105, 130, 150, 175, 195, 215, 240, 265, 285 },
        { 55, 60, 80, 105, 130, 155, 180, 200, 225, 245, 270, 295 },
    };

    /// <summary>
    /// Sekil415 values ×100, with columns for heights 1 to 12 like Kgm418K. Its eleven rows are
    /// indexed directly by the slope height rounded up, 0 to 10, and not through
    /// KgmRenvefenSatirlari.
    /// </summary>
    private static readonly int[,] Kgm415K =
    {
        { 50, 55, 70, 90, 110, 125, 145, 165, 180, 200, 220, 240 },
        { 50, 60, 80, 100, 120, 135, 155, 175, 190, 210, 230, 250 },
        { 50, 65, 85, 105, 125, 145, 165, 185, 205, 225, 245, 265 },
        { 50, 65, 90, 110, 130, 150, 170, 195, 210, 235, 255, 275 },
        { 50, 65, 90, 110, 135, 155, 175, 200, 220, 245, 265, 285 },
        { 50, 65, 90, 110, 135, 160, 180, 205, 225, 250, 270, 290 },
        { 50, 65, 90, 110, 135, 160, 185, 205, 230, 255, 275, 295 },
        { 50, 65, 90, 110, 135, 160, 185, 210, 235, 260, 280, 300 },
        { 50, 65, 90, 110, 135, 160, 185, 210, 235, 265, 285, 305 },
        { 50, 65, 90, 110, 135, 160, 185, 210, 235, 265, 290, 310 },
        { 50, 65, 90, 110, 135, 160, 185, 210, 235, 265, 290, 315 },
    };

    /// <summary>
    /// Dry-chart values ×100 for Sekil419A, indexed by visible height 1 to 4; Kgm419BK holds the
    /// same for Sekil419B. Neither table depends on slope height.
    /// </summary>
    private static readonly int[] Kgm419AK = { 70, 70, 75, 90 };
    private static readonly int[] Kgm419BK = { 70, 70, 90, 110 };

    /// <summary>
    /// Result of DolguKamaDenetimi. When Denetlendi is false the check was skipped and every other
    /// field is zero or false. KamaGenisligi and DolguGenisligi are widths in metres at the
    /// retained surface level.
    /// </summary>
    public sealed record DolguKamaSonucu(
        bool Denetlendi,
        bool Kesiyor,
        double Hd,   // kazı derinliği (m)
        double Rho, // aktif kama açısı ρ = 45° + φ/2 (°)
        double KamaGenisligi,
        double DolguGenisligi,
        double DogalPhiEnKucuk,
        bool DogalDahaZayif
    );

    /// <summary>
    /// Sekil419A and Sekil419B are the dry charts: they are read by visible height alone, take no
    /// slope row, and their chart value also sets the top width.
    /// </summary>
    private static bool KuruAbak(RetainingKgmAbak abak)
    {
        return abak == RetainingKgmAbak.Sekil419A || abak == RetainingKgmAbak.Sekil419B;
    }

    /// <summary>
    /// Row index into the table chosen by abak. Sekil415 rounds the slope height up, so 2.3 gives
    /// row 3, while exactly 3.0 stays row 3 because of the 1e-9 offset. Negative heights give 0 and
    /// heights above 10 give 10. The dry charts always return 0.
    /// </summary>
    public static int KgmSatirNo(RetainingKgmAbak abak, double renvefenH)
    {
        if (abak == RetainingKgmAbak.Sekil415)
            return Math.Clamp((int)Math.Ceiling(Math.Max(0, renvefenH) - 1e-9), 0, 10);
        if (abak == RetainingKgmAbak.Sekil418)
        {
            int satir = 0;
            // Picks the first row whose KgmRenvefenSatirlari value is not below renvefenH, capped at the
            // last: renvefenH 3 gives row 2 (value 4), renvefenH 25 gives row 8.
            while (satir < KgmRenvefenSatirlari.Length - 1 && renvefenH > KgmRenvefenSatirlari[satir] + 1e-9)
                satir++;
            return satir;
        }
        return 0;
    }

    /// <summary>
    /// Reads the chart cell and divides by 100. The column is hTablo rounded up, so hTablo 3.2 uses
    /// column 4; dry charts clamp to 1..4 and the others to 1..12. Example: Sekil415 with hTablo
    /// 3.2 and renvefenH 2.3 gives row 3, column 4, Kgm415K[3,3] = 110, returned as 1.10.
    /// </summary>
    public static double KgmK(RetainingKgmAbak abak, double hTablo, double renvefenH)
    {
        if (KuruAbak(abak))
        {
            int kuruSutun = Math.Clamp((int)Math.Ceiling(hTablo - 1e-9), 1, 4);
            return (abak == RetainingKgmAbak.Sekil419A ? Kgm419AK : Kgm419BK)[kuruSutun - 1] / 100.0;
        }
        int sutun = Math.Clamp((int)Math.Ceiling(hTablo - 1e-9), 1, 12);
        int satir = KgmSatirNo(abak, renvefenH);
        return (abak == RetainingKgmAbak.Sekil415 ? Kgm415K[satir, sutun - 1] : Kgm418K[satir, sutun - 1]) / 100.0;
    }

    /// <summary>
    /// Height used to read KgmK: the stem height for the Sekil415 and Sekil418 charts, and the
    /// visible height above the passive ground for the dry charts.
    /// </summary>
    public static double KgmTabloH(RetainingWallAlternative wall)
    {
        if (!KuruAbak(wall.KgmAbak))
            return TasGovdeYuksekligi(wall);
        return TasGovdeGorunenYukseklik(wall);
    }

    /// <summary>
    /// Chart value for the wall as it stands, using its stored KgmRenvefenYuksekligi rather than
    /// measuring the slope height again.
    /// </summary>
    public static double KgmOkunanK(RetainingWallAlternative wall)
    {
        return KgmK(wall.KgmAbak, KgmTabloH(wall), wall.KgmRenvefenYuksekligi);
    }

    /// <summary>
    /// Measures the slope height for the charts. A 1:1 line rises from the front face at passive
    /// ground level, and the result is how far the retained ground stands above the wall top where
    /// that line meets it. Returns 0 without a polygon or ground line, and never returns a negative
    /// value.
    /// </summary>
    public static double KgmUstRenvefenYuksekligi(RetainingWallAlternative wall)
    {
        if (wall.WallPolygon.Count < 3 || wall.RetainedGround.Count < 2)
            return 0;
        double ustY = WallTopY(wall);
        double pasifY = Math.Clamp(wall.Embedment, 0, Math.Max(0, ustY));
        double xT = PassiveBoundaryXAtY(wall, pasifY + 1e-6);
        List<RPoint> zemin = wall.RetainedGround.OrderBy(p => p.X).ToList();

        // F is the height of the 1:1 line above the ground at x; it turns from negative to
        // non-negative where the line comes out of the ground. Example: pasifY 1, xT 0, ground
        // from (2, 4) to (14, 10): F(2) = -1 and F(14) = 5, so x = 2 + 12 × 1/6 = 4 and the ground
        // there is at 5.
        double F(double x) => pasifY + (x - xT) - GroundYAt(zemin, x);

        // The line is already at or above the ground at the ground's first point, so the height
        // there is used.
        if (F(zemin[0].X) >= 0)
            return Math.Max(0, GroundYAt(zemin, zemin[0].X) - ustY);
        for (int i = 0; i < zemin.Count - 1; i++)
        {
            double f0 = F(zemin[i].X);
            double f1 = F(zemin[i + 1].X);
            if (f0 < 0 && f1 >= 0)
            {
                // Linear interpolation of F between two ground vertices; it is exact because both
                // the line and the ground are straight between vertices.
                double x = zemin[i].X + (zemin[i + 1].X - zemin[i].X) * -f0 / (f1 - f0);
                return Math.Max(0, GroundYAt(zemin, x) - ustY);
            }
        }
        // The line never meets the ground within its extent, so the height at the far end of the
        // ground is used.
        return Math.Max(0, zemin[zemin.Count - 1].Y - ustY);
    }

    /// <summary>
    /// Builds the stone wall from the chart selected by KgmAbak. Embedment is kept at least 0.2
    /// below the wall height, non-dry charts get a top width of at least 0.5, and the front and
    /// rear batter ratios are held between 3 and 5. The inner Kur builds the polygon for one slope
    /// height. The loop at the end repeats Kur until the measured slope height stays in the same
    /// chart row.
    /// </summary>
    public static void KgmTasPoligonuKur(RetainingWallAlternative wall)
    {
        wall.Embedment = Math.Clamp(wall.Embedment, 0, Math.Max(0.5, wall.Height) - 0.2);
        double govdeH = TasGovdeYuksekligi(wall);
        double gorunenH = TasGovdeGorunenYukseklik(wall);
        RetainingKgmAbak abak = wall.KgmAbak;
        bool kuru = KuruAbak(abak);
        double hTablo = kuru ? gorunenH : govdeH;
        if (!kuru)
            wall.TopWidth = Math.Max(0.5, wall.TopWidth);
        // A ratio m means 1 horizontal per m vertical on the face, so the toe lies h / mF in front
        // of the top front corner.
        double mF = Math.Clamp(wall.KgmOnEgim, 3, 5);
        double mR = Math.Clamp(wall.KgmArkaEgim, 3, 5);

        // Builds and stores the polygon for one assumed slope height. It then refreshes the base
        // width, batter angles, ground lines and soil profiles, which the next slope measurement
        // reads.
        void Kur(double renvefenH)
        {
            double K = KgmK(abak, hTablo, renvefenH);
            double B;
            if (kuru)
            {
                // Dry charts give the top width directly, so K and B are equal and the back face
                // has no diagonal offset.
                B = K;
                wall.TopWidth = K;
            }
            else
            {
                B = wall.TopWidth;
                // K is the distance from the top front corner to the back step. Keeping it at
                // least 0.02 wider than B leaves a real offset between the top width and the step.
                K = Math.Max(B + 0.02, K);
            }

            // Vertices run from the toe at (0, 0) over the top to the back, with the heel added
            // last. BaseWidthFromPolygon takes the first and last vertex for this template when
            // there is no concrete base.
            List<RPoint> Poligon(double h)
            {
                double onX = h / mF;
                var noktalar = new List<RPoint> { new RPoint(0, 0), new RPoint(onX, h), new RPoint(onX + B, h) };
                double basamakDerinligi;
                if (abak == RetainingKgmAbak.Sekil419B)
                {
                    // Sekil419B has no step: the back batter starts at the top back corner.
                    basamakDerinligi = 0;
                }
                else if (kuru)
                {
                    // The step depth is 0.6 of the chart height, at least 0.01 and at most h -
                    // 0.2, so the step ends at least 0.2 above the base line.
                    basamakDerinligi = Math.Clamp(0.6 * hTablo, 0.01, h - 0.2);
                    noktalar.Add(new RPoint(onX + K, h - basamakDerinligi));
                }
                else
                {
                    // Non-dry charts: a 45° segment runs from the top back corner down by K - B to
                    // the step line, then a vertical runs down to the step depth, which is kept at
                    // least 0.01 below that diagonal. Example: B 0.5 and K 0.9 put the diagonal's
                    // end at (onX + 0.9, h - 0.4).
                    double fark = K - B;
                    basamakDerinligi = Math.Clamp(0.6 * hTablo, fark + 0.01, h - 0.2);
                    noktalar.Add(new RPoint(onX + K, h - fark));
                    noktalar.Add(new RPoint(onX + K, h - basamakDerinligi));
                }
                double arkaY = h - basamakDerinligi;
                double arkaX = onX + K;
                // Sloped base: the heel sits where the back batter line y - arkaY = mR (x - arkaX)
                // meets the base line y = -x / 5, which gives x = (mR arkaX - arkaY) / (mR + 1/5).
                // If that point falls outside (0.05, arkaX), the flat heel is used instead. A wall
                // with a concrete base always gets a flat heel.
                if (wall.KgmTabanEgik && !wall.HasConcreteBase)
                {
                    double tabanEgimi = 1.0 / KgmTabanEgimOrani;
                    double topukX = (mR * arkaX - arkaY) / (mR + tabanEgimi);
                    if (topukX > 0.05 && topukX < arkaX)
                        noktalar.Add(new RPoint(topukX, -topukX / KgmTabanEgimOrani));
                    else
                        noktalar.Add(new RPoint(Math.Max(0.05, arkaX - arkaY / mR), 0));
                }
                else
                {
                    // Flat heel: the back batter runs down to y = 0 at arkaX - arkaY / mR, kept at
                    // least 0.05 from the toe.
                    noktalar.Add(new RPoint(Math.Max(0.05, arkaX - arkaY / mR), 0));
                }
                return noktalar;
            }

            double yukseklik = govdeH;
            List<RPoint> poligon = Poligon(yukseklik);
            // A sloped base dips below zero. Each pass rebuilds with the face height set to govdeH
            // minus the current dip, so the total height stays near govdeH. After at most eight
            // passes, any dip that is left is removed by lifting the whole polygon.
            for (int i = 0; i < 8; i++)
            {
                double tasma = -poligon.Min(p => p.Y);
                if (tasma < 1e-9)
                    break;
                yukseklik = Math.Max(0.5, govdeH - tasma);
                poligon = Poligon(yukseklik);
            }
            double enAlt = poligon.Min(p => p.Y);
            if (enAlt < -1e-12)
                poligon = poligon.Select(p => new RPoint(p.X, p.Y - enAlt)).ToList();
            wall.WallPolygon = poligon;
            // The concrete base goes under the finished stone polygon, and BaseWidth is then
            // measured from the combined shape.
            BetonTemelUygula(wall);
            wall.BaseWidth = BaseWidthFromPolygon(wall);
            // Stored batters are angles from vertical: atan(1/3) ≈ 18.43° for ratio 3 and
            // atan(1/5) ≈ 11.31° for ratio 5.
            wall.StoneFrontBatterDeg = Math.Atan(1.0 / mF) * 180.0 / Math.PI;
            wall.StoneRearBatterDeg = Math.Atan(1.0 / mR) * 180.0 / Math.PI;
            EnsureGround(wall);
            NormalizeSoilDepths(wall);
        }

        // Starts at slope height 0, builds, measures, and rebuilds with the measured value. It
        // stops once the row no longer changes or after four builds. Example on Sekil418: a first
        // measurement of 3.4 moves row 0 to row 2; the rebuild measures 3.6, still row 2, so 3.6
        // is kept.
        double renvefen = 0;
        for (int i = 0; i < 4; i++)
        {
            Kur(renvefen);
            // Dry charts ignore the slope, so one build is final and KgmRenvefenYuksekligi is left as
            // it was.
            if (kuru)
                return;
            double yeniRenvefen = KgmUstRenvefenYuksekligi(wall);
            bool ayniSatir = KgmSatirNo(abak, yeniRenvefen) == KgmSatirNo(abak, renvefen);
            renvefen = yeniRenvefen;
            if (ayniSatir)
                break;
        }
        // Stores the last measured slope height, which KgmOkunanK later uses to read the chart.
        wall.KgmRenvefenYuksekligi = renvefen;
    }

    /// <summary>
    /// Rebuilds the wall's geometry for a template. Height is first floored at 0.5, and a stone
    /// wall with HatilVar is given a concrete base before any builder runs. Manual and Dxf keep the
    /// existing polygon and only regenerate the ground lines and soils. Every other template clears
    /// MevcutDuvar, sets WallType and builds a new polygon, and the ground and soil profiles are
    /// then rebuilt from it.
    /// </summary>
    public static void ApplyTemplate(RetainingWallAlternative wall, RetainingTemplate template)
    {
        wall.Template = template;
        wall.Height = Math.Max(0.5, wall.Height);
        if (wall.WallType == RetainingWallType.Stone && wall.HatilVar)
            wall.HasConcreteBase = true;
        if (template == RetainingTemplate.Manual || template == RetainingTemplate.Dxf)
        {
            EnsureGround(wall);
            NormalizeSoilDepths(wall);
            return;
        }
        wall.MevcutDuvar = false;
        if (template == RetainingTemplate.StoneKgm)
        {
            wall.WallType = RetainingWallType.Stone;
            KgmTasPoligonuKur(wall);
        }
        else if (template == RetainingTemplate.StoneManual)
        {
            wall.WallType = RetainingWallType.Stone;
            TasPoligonuKur(wall);
        }
        else if (template == RetainingTemplate.StoneBasamakli)
        {
            wall.WallType = RetainingWallType.Stone;
            BasamakliTasPoligonuKur(wall);
        }
        else if (template == RetainingTemplate.KuyuTemel)
        {
            wall.WallType = RetainingWallType.ReinforcedConcrete;
            KuyuTemelPoligonuKur(wall);
        }
        else if (template == RetainingTemplate.GabionStack)
        {
            wall.WallType = RetainingWallType.Gabion;
            // Gabion defaults are floored at 0.2 and copied into any row whose own box size is
            // zero or negative, so each row has usable dimensions before its bounds are computed.
            wall.GabionBoxWidth = Math.Max(0.2, wall.GabionBoxWidth);
            wall.GabionBoxHeight = Math.Max(0.2, wall.GabionBoxHeight);
            wall.GabionBoxLength = Math.Max(0.2, wall.GabionBoxLength);
            if (wall.GabionRows.Count == 0)
            {
                wall.GabionRows.Add(new RetainingGabionRow
                {
                    BoxCount = 1,
                    Alignment = RetainingGabionAlignment.Right,
                    BoxWidth = wall.GabionBoxWidth,
                    BoxHeight = wall.GabionBoxHeight,
                    BoxLength = wall.GabionBoxLength
                });
            }
            foreach (RetainingGabionRow row in wall.GabionRows)
            {
                if (row.BoxWidth <= 0)
                    row.BoxWidth = wall.GabionBoxWidth;
                if (row.BoxHeight <= 0)
                    row.BoxHeight = wall.GabionBoxHeight;
                if (row.BoxLength <= 0)
                    row.BoxLength = wall.GabionBoxLength;
                row.Normalize();
            }
            // Derived sizes come from the stacked rows: height is the top of the last row, top
            // width is the last row's width, base width is the full horizontal extent over all
            // rows, and box length is the largest row length.
            List<(double, double, double, double)> satirlar = BuildGabionRowBounds(wall);
            wall.Height = satirlar.Count == 0 ? wall.GabionBoxHeight : satirlar.Max(r => r.Item4);
            wall.TopWidth = satirlar.Count == 0 ? wall.GabionBoxWidth : satirlar[satirlar.Count - 1].Item2 - satirlar[satirlar.Count - 1].Item1;
            double solX = satirlar.Count == 0 ? 0 : satirlar.Min(r => r.Item1);
            double sagX = satirlar.Count == 0 ? wall.GabionBoxWidth : satirlar.Max(r => r.Item2);
            wall.BaseWidth = Math.Max(0.2, sagX - solX);
            wall.GabionBoxLength = wall.GabionRows.Count == 0 ? wall.GabionBoxLength : wall.GabionRows.Max(r => r.BoxLength);
            wall.WallPolygon = BuildGabionPolygon(satirlar);
        }
        else if (template == RetainingTemplate.MseStrip)
        {
            // The reinforced-soil block is a parallelogram, one strip length wide, that leans back
            // by the facing batter. Example: height 6 with a 10° batter shifts the top by 6 × tan
            // 10° ≈ 1.06. Strip length is at least 0.6 and at least twice the facing thickness.
            wall.WallType = RetainingWallType.ReinforcedSoil;
            wall.MseFacingThickness = Math.Clamp(wall.MseFacingThickness, 0.05, 1);
            wall.MseStripLength = Math.Max(Math.Max(0.6, 2 * wall.MseFacingThickness), wall.MseStripLength);
            wall.MseStripVerticalSpacing = Math.Clamp(wall.MseStripVerticalSpacing, 0.2, 2);
            wall.MseStripHorizontalSpacing = Math.Clamp(wall.MseStripHorizontalSpacing, 0.2, 3);
            wall.MseFacingThickness = Math.Clamp(wall.MseFacingThickness, 0.05, 1);
            wall.MseFacingHeight = Math.Clamp(wall.MseFacingHeight, 0.2, 5);
            wall.MseFacingBatterDeg = Math.Clamp(wall.MseFacingBatterDeg, 0, 25);
            double yukseklik = Math.Max(0.5, wall.Height);
            double seritBoyu = wall.MseStripLength;
            double kayma = yukseklik * Math.Tan(wall.MseFacingBatterDeg * Math.PI / 180.0);
            wall.WallPolygon = new List<RPoint>
            {
                new RPoint(0, 0),
                new RPoint(seritBoyu, 0),
                new RPoint(seritBoyu + kayma, yukseklik),
                new RPoint(kayma, yukseklik)
            };
            wall.BaseWidth = seritBoyu;
            wall.TopWidth = seritBoyu;
        }
        else if (template == RetainingTemplate.RcCantilever)
        {
            wall.WallType = RetainingWallType.ReinforcedConcrete;
            wall.BaseThickness = Math.Max(0.35, wall.BaseThickness);
            wall.FrontButtressProjection = Math.Max(0.2, wall.FrontButtressProjection);
            wall.RearButtressProjection = Math.Max(0.2, wall.RearButtressProjection);
            // Buttress top depth is limited so that at least 0.2 of stem remains between a
            // buttress top and the slab top.
            double azamiPayandaDerinligi = Math.Max(0, wall.Height - wall.BaseThickness - 0.2);
            wall.FrontButtressTopDepth = Math.Clamp(wall.FrontButtressTopDepth, 0, azamiPayandaDerinligi);
            wall.RearButtressTopDepth = Math.Clamp(wall.RearButtressTopDepth, 0, azamiPayandaDerinligi);
            wall.FrontButtressWebThickness = Math.Clamp(wall.FrontButtressWebThickness, 0.15, 1);
            wall.RearButtressWebThickness = Math.Clamp(wall.RearButtressWebThickness, 0.15, 1);
            wall.FrontButtressBasamakGenisligi = Math.Clamp(wall.FrontButtressBasamakGenisligi, 0, 3);
            wall.RearButtressBasamakGenisligi = Math.Clamp(wall.RearButtressBasamakGenisligi, 0, 3);
            wall.FrontButtressTabYuksekligi = Math.Clamp(wall.FrontButtressTabYuksekligi, 0, 3);
            wall.RearButtressTabYuksekligi = Math.Clamp(wall.RearButtressTabYuksekligi, 0, 3);
            wall.FrontButtressSpacing = Math.Clamp(wall.FrontButtressSpacing, 0.5, 12.0);
            wall.RearButtressSpacing = Math.Clamp(wall.RearButtressSpacing, 0.5, 12.0);
            wall.BaseKeyWidth = Math.Max(0.15, wall.BaseKeyWidth);
            wall.BaseKeyDepth = Math.Max(0.15, wall.BaseKeyDepth);
            wall.BaseKeyOffset = Math.Max(0, wall.BaseKeyOffset);
            // Slab thickness is capped at height - 0.3, but the cap itself never goes below 0.35.
            double plakKalinligi = Math.Min(wall.BaseThickness, Math.Max(0.35, wall.Height - 0.3));
            wall.BaseThickness = plakKalinligi;
            double yukseklik = wall.Height;
            double govdeUst = Math.Max(0.2, wall.StemThicknessTop);
            double onGenisleme = Math.Max(0, wall.RcStemFrontWiden);
            double arkaGenisleme = Math.Max(0, wall.RcStemRearWiden);
            // The stem bottom is the top thickness plus both widenings, and the base is toe + stem
            // bottom + heel. Example: toe 0.8, stem top 0.3, widenings 0.1 and 0.2, and heel 1.5
            // give a stem bottom of 0.6 and a base of 2.9.
            double govdeAlt = govdeUst + onGenisleme + arkaGenisleme;
            double ampatman = Math.Max(0, wall.ToeWidth);
            double topuk = Math.Max(0, wall.RcHeelWidth);
            double taban = ampatman + govdeAlt + topuk;
            wall.StemThicknessTop = govdeUst;
            wall.RcStemFrontWiden = onGenisleme;
            wall.RcStemRearWiden = arkaGenisleme;
            wall.StemThicknessBottom = govdeAlt;
            wall.ToeWidth = ampatman;
            wall.RcHeelWidth = topuk;
            wall.BaseWidth = taban;
            // The front batter angle comes from the front widening over the stem height above the
            // slab, with that height floored at 0.1.
            wall.StemFrontBatterDeg = Math.Atan(onGenisleme / Math.Max(0.1, yukseklik - plakKalinligi)) * 180.0 / Math.PI;
            // A relief slab switches off the rear buttress, and anchors switch off the relief
            // slab. Because of this order, a wall with anchors and a relief slab ends up with
            // neither the relief slab nor the rear buttress.
            if (wall.HasReliefSlab)
                wall.HasRearButtress = false;
            if (wall.Ankrajlar.Count > 0)
                wall.HasReliefSlab = false;
            wall.ReliefSlabDepth = Math.Clamp(wall.ReliefSlabDepth, 0.2, Math.Max(0.3, yukseklik - 0.2));
            wall.ReliefSlabThickness = Math.Clamp(wall.ReliefSlabThickness, 0.1, 1);
            // Relief slab length is kept between 0.3 and ten times the slab thickness.
            wall.ReliefSlabLength = Math.Clamp(wall.ReliefSlabLength, 0.3, Math.Max(0.3, 10.0 * wall.ReliefSlabThickness));
            var poligon = new List<RPoint>();
            // The key is cut into the underside of the slab, so its points go below y = 0. Key
            // width is at most 40% of the base. Without an offset the key is centred under the
            // stem bottom, and it is kept at least 0.1 from both slab ends.
            if (wall.HasBaseKey)
            {
                double disGenisligi = Math.Min(wall.BaseKeyWidth, taban * 0.4);
                double disDerinligi = wall.BaseKeyDepth;
                double govdeOrtasi = ampatman + govdeAlt * 0.5;
                double disSol = Math.Clamp(wall.BaseKeyOffset > 1e-9 ? wall.BaseKeyOffset : govdeOrtasi - disGenisligi / 2, 0.1, Math.Max(0.1, taban - disGenisligi - 0.1));
                double disSag = disSol + disGenisligi;
                poligon.AddRange(new[]
                {
                    new RPoint(0, 0), new RPoint(disSol, 0), new RPoint(disSol, -disDerinligi), new RPoint(disSag, -disDerinligi),
                    new RPoint(disSag, 0), new RPoint(taban, 0), new RPoint(taban, plakKalinligi), new RPoint(ampatman + govdeAlt, plakKalinligi),
                    new RPoint(ampatman + onGenisleme + govdeUst, yukseklik), new RPoint(ampatman + onGenisleme, yukseklik),
                    new RPoint(ampatman, plakKalinligi), new RPoint(0, plakKalinligi)
                });
            }
            else
            {
                // Vertices run counter-clockwise from the toe: along the base, up the heel end,
                // along the slab top to the stem, up the back face to the top, down the front
                // face, and back over the toe slab.
                poligon.AddRange(new[]
                {
                    new RPoint(0, 0), new RPoint(taban, 0), new RPoint(taban, plakKalinligi), new RPoint(ampatman + govdeAlt, plakKalinligi),
                    new RPoint(ampatman + onGenisleme + govdeUst, yukseklik), new RPoint(ampatman + onGenisleme, yukseklik),
                    new RPoint(ampatman, plakKalinligi), new RPoint(0, plakKalinligi)
                });
            }
            wall.WallPolygon = poligon;
        }
        EnsureGround(wall);
        NormalizeSoilDepths(wall);
    }

    /// <summary>
    /// Splits the back face into bands between critical heights and gives each band a psi angle in
    /// degrees from the face's lean: 90 for a vertical face, lower when the face runs farther back
    /// with depth, clamped to 45..135. RC walls, reinforced-soil walls and walls without a polygon
    /// get a single 90° band. Example: a face that moves 0.5 back over 2 m gives atan2(0.5, 2) ≈
    /// 14.04°, so psi ≈ 75.96. Bands are (upper Y, lower Y, psi), top band first.
    /// </summary>
    public static List<(double, double, double)> PsiProfili(RetainingWallAlternative wall)
    {
        var profil = new List<(double, double, double)>();
        double topY = WallTopY(wall);
        double tabanY = topY - WallBaseDepth(wall);
        bool dusey = wall.WallType == RetainingWallType.ReinforcedConcrete || wall.WallType == RetainingWallType.ReinforcedSoil;
        if (dusey || wall.WallPolygon.Count < 3)
        {
            profil.Add((topY, tabanY, 90.0));
            return profil;
        }
        List<double> kotlar = KritikKotlar(wall)
            .Where(k => k > tabanY + 1e-6 && k < topY - 1e-6)
            .OrderByDescending(k => k)
            .ToList();
        double ust = topY;
        foreach (double alt in kotlar.Append(tabanY))
        {
            // Samples 1e-6 inside the band so that a step at a band edge is read from the band's
            // own side.
            double ustX = RetainedBoundaryXAtY(wall, ust - 1e-6);
            double altX = RetainedBoundaryXAtY(wall, alt + 1e-6);
            double dy = Math.Max(1e-9, ust - alt);
            double sapma = Math.Atan2(altX - ustX, dy) * 180.0 / Math.PI;
            profil.Add((ust, alt, Math.Clamp(90.0 - sapma, 45, 135)));
            ust = alt;
        }
        return profil;
    }

    /// <summary>
    /// Converts a depth below the wall top into Y and returns the psi of the first band that
    /// contains it. At a shared band edge the upper band wins, because bands are listed top first.
    /// Outside all bands the result is 90.
    /// </summary>
    public static double PsiAtDepth(RetainingWallAlternative wall, double depth, List<(double, double, double)> profil)
    {
        double y = WallTopY(wall) - depth;
        foreach (var aralik in profil)
        {
            if (y <= aralik.Item1 + 1e-9 && y >= aralik.Item2 - 1e-9)
                return aralik.Item3;
        }
        return 90;
    }

    /// <summary>
    /// Builds a trapezoid stone wall. Front batter is limited to 45°, rear batter to 30° and top
    /// width to at least 0.2; the base is the top width plus both horizontal shifts. Example: stem
    /// 3, top 0.6, front 10° and rear 0 give a front shift of about 0.53 and a base of about 1.13.
    /// The vertex order toe, heel, top back, top front is the order TasTabanEgimiUygula expects.
    /// </summary>
    public static void TasPoligonuKur(RetainingWallAlternative wall)
    {
        double yukseklik = TasGovdeYuksekligi(wall);
        wall.StoneFrontBatterDeg = Math.Clamp(wall.StoneFrontBatterDeg, 0, 45);
        wall.StoneRearBatterDeg = Math.Clamp(wall.StoneRearBatterDeg, 0, 30);
        double ustGenislik = Math.Max(0.2, wall.TopWidth);
        double onKayma = yukseklik * Math.Tan(wall.StoneFrontBatterDeg * Math.PI / 180.0);
        double arkaKayma = yukseklik * Math.Tan(wall.StoneRearBatterDeg * Math.PI / 180.0);
        double taban = ustGenislik + onKayma + arkaKayma;
        wall.BaseWidth = taban;
        wall.TopWidth = ustGenislik;
        wall.WallPolygon = new List<RPoint>
        {
            new RPoint(0, 0),
            new RPoint(taban, 0),
            new RPoint(taban - arkaKayma, yukseklik),
            new RPoint(taban - arkaKayma - ustGenislik, yukseklik)
        };
        // Base tilt is applied before the concrete base. With a concrete base the tilt is zero, so
        // the two never combine.
        TasTabanEgimiUygula(wall);
        BetonTemelUygula(wall);
    }

    /// <summary>
    /// Base tilt in degrees that the stone builders actually use. It is zero unless the wall is
    /// stone, built by StoneManual or StoneBasamakli, has no concrete base and has a finite
    /// TasTabanEgimDeg; otherwise it is that value clamped to 0..15.
    /// </summary>
    public static double TasTabanEgimiEtkinDeg(RetainingWallAlternative wall)
    {
        if (wall.WallType != RetainingWallType.Stone)
            return 0;
        if (wall.Template != RetainingTemplate.StoneManual && wall.Template != RetainingTemplate.StoneBasamakli)
            return 0;
        if (wall.HasConcreteBase)
            return 0;
        double egim = wall.TasTabanEgimDeg;
        if (!double.IsFinite(egim))
            return 0;
        return Math.Clamp(egim, 0, TasarimTabanEgimiTavaniDeg);
    }

    /// <summary>
    /// Tilts the base by raising the toe while the heel stays on y = 0. It expects vertex 0 at the
    /// toe on x = 0, vertex 1 at the heel, and the last vertex at the top front corner. Every
    /// vertex except the toe moves left by kayma, chosen so the front face keeps its batter: kayma
    /// = onEgim × onY, with onY = (heelX - kayma) × tan.
    /// </summary>
    private static void TasTabanEgimiUygula(RetainingWallAlternative wall)
    {
        double egimDeg = TasTabanEgimiEtkinDeg(wall);
        if (egimDeg <= 1e-9 || wall.WallPolygon.Count < 4)
            return;
        double tan = Math.Tan(egimDeg * Math.PI / 180.0);
        List<RPoint> poligon = wall.WallPolygon;
        RPoint tabanSag = poligon[1];
        RPoint ustOn = poligon[poligon.Count - 1];
        double yukseklik = ustOn.Y;
        if (yukseklik < 1e-6)
            return;
        double onEgim = (ustOn.X - poligon[0].X) / yukseklik;
        // Solves those two relations for kayma. Example: a vertical front (onEgim 0), base 1.2 and
        // tilt 10° give kayma 0 and onY = 1.2 × 0.176 ≈ 0.21.
        double kayma = onEgim * tan * tabanSag.X / (1 + onEgim * tan);
        double onY = (tabanSag.X - kayma) * tan;
        // Leaves the polygon unchanged when the raised toe would come within 0.05 of the top.
        if (onY >= yukseklik - 0.05)
            return;
        var yeni = new List<RPoint> { new RPoint(0, onY) };
        for (int i = 1; i < poligon.Count; i++)
            yeni.Add(new RPoint(poligon[i].X - kayma, poligon[i].Y));
        wall.WallPolygon = yeni;
        wall.BaseWidth = BaseWidthFromPolygon(wall);
    }

    /// <summary>
    /// Builds a stone wall whose back face steps down. Each step is basamakH high, and going down
    /// each step reaches basamakB farther back than the one above. The step count is the height
    /// over the step height, rounded up, and the top step is cut at the wall height. Example: stem
    /// 3.5 with step 1 gives 4 steps and a base of top width + front shift + 3 × basamakB.
    /// </summary>
    public static void BasamakliTasPoligonuKur(RetainingWallAlternative wall)
    {
        double yukseklik = TasGovdeYuksekligi(wall);
        wall.StoneFrontBatterDeg = Math.Clamp(wall.StoneFrontBatterDeg, 0, 45);
        double ustGenislik = Math.Max(0.2, wall.TopWidth);
        double basamakH = Math.Clamp(wall.TasBasamakYuksekligi, 0.2, Math.Max(0.2, yukseklik));
        double basamakB = Math.Clamp(wall.TasBasamakGenisligi, 0.05, 1.5);
        wall.TasBasamakYuksekligi = basamakH;
        wall.TasBasamakGenisligi = basamakB;
        double onKayma = yukseklik * Math.Tan(wall.StoneFrontBatterDeg * Math.PI / 180.0);
        int basamakSayisi = Math.Max(1, (int)Math.Ceiling(yukseklik / basamakH - 1e-9));
        double taban = ustGenislik + onKayma + (basamakSayisi - 1) * basamakB;
        var poligon = new List<RPoint> { new RPoint(0, 0), new RPoint(taban, 0) };
        // Walks up the back face from the heel: a vertical up to each step level, then a
        // horizontal inward by basamakB, except after the top step.
        for (int i = 0; i < basamakSayisi; i++)
        {
            double y = Math.Min(yukseklik, (i + 1) * basamakH);
            double x = ustGenislik + onKayma + (basamakSayisi - 1 - i) * basamakB;
            poligon.Add(new RPoint(x, y));
            if (i < basamakSayisi - 1)
                poligon.Add(new RPoint(x - basamakB, y));
        }
        poligon.Add(new RPoint(onKayma, yukseklik));
        wall.WallPolygon = poligon;
        wall.BaseWidth = taban;
        wall.TopWidth = ustGenislik;
        TasTabanEgimiUygula(wall);
        // Records the equivalent rear batter, the angle of a straight line across all step
        // offsets, capped at 30°.
        wall.StoneRearBatterDeg = Math.Clamp(Math.Atan(Math.Max(0, (basamakSayisi - 1) * basamakB) / Math.Max(1e-6, yukseklik)) * 180.0 / Math.PI, 0, 30);
        BetonTemelUygula(wall);
    }

    /// <summary>
    /// Builds the well-foundation section: a rectangular foundation block with stacked levels above
    /// it. Buttresses, relief slab and base key are switched off. Levels go through
    /// RetainingKuyuTemel.Duzenle, and an empty list gets one default level. Height becomes the
    /// total from ToplamYukseklik, and embedment becomes the foundation height.
    /// </summary>
    public static void KuyuTemelPoligonuKur(RetainingWallAlternative wall)
    {
        wall.HasFrontButtress = false;
        wall.HasRearButtress = false;
        wall.HasReliefSlab = false;
        wall.HasBaseKey = false;
        List<KuyuTemelSeviyesi> seviyeler = RetainingKuyuTemel.Duzenle(wall.KuyuSeviyeleri, out _);
        if (seviyeler.Count == 0)
            seviyeler.Add(new KuyuTemelSeviyesi { No = 1, GenislikM = 0.4, YukseklikM = 2 });
        wall.KuyuSeviyeleri = seviyeler;
        double temelGenisligi = Math.Max(0.3, wall.KuyuTemelGenisligi);
        double temelYuksekligi = Math.Max(0.3, wall.KuyuTemelYuksekligi);
        wall.KuyuTemelGenisligi = temelGenisligi;
        wall.KuyuTemelYuksekligi = temelYuksekligi;
        double toplamH = RetainingKuyuTemel.ToplamYukseklik(temelYuksekligi, seviyeler);
        wall.Height = toplamH;
        wall.Embedment = temelYuksekligi;
        // The back face is one vertical at the block width from base to top. The front face is
        // built level by level, each level a vertical segment set back from the back face by its
        // width, at least 0.15. The front of the block itself runs along x = 0 up to the
        // foundation height.
        var poligon = new List<RPoint> { new RPoint(0, 0), new RPoint(temelGenisligi, 0), new RPoint(temelGenisligi, toplamH) };
        var kotlar = RetainingKuyuTemel.Kotlar(seviyeler);
        for (int i = 0; i < kotlar.Count; i++)
        {
            var (seviye, ustDerinlik, altDerinlik) = kotlar[i];
            double x = temelGenisligi - Math.Max(0.15, seviye.GenislikM);
            poligon.Add(new RPoint(x, toplamH - ustDerinlik));
            poligon.Add(new RPoint(x, toplamH - altDerinlik));
        }
        poligon.Add(new RPoint(0, temelYuksekligi));
        wall.WallPolygon = poligon;
        wall.BaseWidth = temelGenisligi;
        // Top width is taken from the last level, and the toe is set from the first level's width.
        wall.TopWidth = Math.Max(0.15, seviyeler[seviyeler.Count - 1].GenislikM);
        wall.BaseThickness = temelYuksekligi;
        wall.ToeWidth = Math.Max(0, temelGenisligi - Math.Max(0.15, seviyeler[0].GenislikM));
        wall.StoneFrontBatterDeg = 0;
        wall.StoneRearBatterDeg = 0;
    }

    /// <summary>
    /// Copies the template geometry fields from k onto h; Height, Embedment, Template, WallType and
    /// WallPolygon are not copied. The level list and the gabion row list are rebuilt as new lists
    /// of per-item Kopyala or Clone results, so h does not share either list instance with k.
    /// </summary>
    public static void SablonGeometrisiniKopyala(RetainingWallAlternative k, RetainingWallAlternative h)
    {
        h.TopWidth = k.TopWidth;
        h.BaseWidth = k.BaseWidth;
        h.StemThicknessTop = k.StemThicknessTop;
        h.StemThicknessBottom = k.StemThicknessBottom;
        h.RcStemFrontWiden = k.RcStemFrontWiden;
        h.RcStemRearWiden = k.RcStemRearWiden;
        h.RcHeelWidth = k.RcHeelWidth;
        h.StemFrontBatterDeg = k.StemFrontBatterDeg;
        h.BaseThickness = k.BaseThickness;
        h.ToeWidth = k.ToeWidth;
        h.HasReliefSlab = k.HasReliefSlab;
        h.ReliefSlabDepth = k.ReliefSlabDepth;
        h.ReliefSlabLength = k.ReliefSlabLength;
        h.ReliefSlabThickness = k.ReliefSlabThickness;
        h.HasFrontButtress = k.HasFrontButtress;
        h.HasRearButtress = k.HasRearButtress;
        h.FrontButtressProjection = k.FrontButtressProjection;
        h.RearButtressProjection = k.RearButtressProjection;
        h.FrontButtressTopDepth = k.FrontButtressTopDepth;
        h.RearButtressTopDepth = k.RearButtressTopDepth;
        h.FrontButtressWebThickness = k.FrontButtressWebThickness;
        h.RearButtressWebThickness = k.RearButtressWebThickness;
        h.FrontButtressSpacing = k.FrontButtressSpacing;
        h.RearButtressSpacing = k.RearButtressSpacing;
        h.FrontButtressBaglantiBolgesi = k.FrontButtressBaglantiBolgesi;
        h.RearButtressBaglantiBolgesi = k.RearButtressBaglantiBolgesi;
        h.FrontButtressBasamakGenisligi = k.FrontButtressBasamakGenisligi;
        h.RearButtressBasamakGenisligi = k.RearButtressBasamakGenisligi;
        h.FrontButtressTabYuksekligi = k.FrontButtressTabYuksekligi;
        h.RearButtressTabYuksekligi = k.RearButtressTabYuksekligi;
        h.HasBaseKey = k.HasBaseKey;
        h.BaseKeyWidth = k.BaseKeyWidth;
        h.BaseKeyDepth = k.BaseKeyDepth;
        h.BaseKeyOffset = k.BaseKeyOffset;
        h.StoneFrontBatterDeg = k.StoneFrontBatterDeg;
        h.StoneRearBatterDeg = k.StoneRearBatterDeg;
        h.KgmRenvefenYuksekligi = k.KgmRenvefenYuksekligi;
        h.KgmOnEgim = k.KgmOnEgim;
        h.KgmArkaEgim = k.KgmArkaEgim;
        h.KgmTabanEgik = k.KgmTabanEgik;
        h.KgmAbak = k.KgmAbak;
        h.TasBasamakYuksekligi = k.TasBasamakYuksekligi;
        h.TasBasamakGenisligi = k.TasBasamakGenisligi;
        h.HasConcreteBase = k.HasConcreteBase;
        h.ConcreteBaseThickness = k.ConcreteBaseThickness;
        h.ConcreteBaseToeExt = k.ConcreteBaseToeExt;
        h.ConcreteBaseHeelExt = k.ConcreteBaseHeelExt;
        h.HatilVar = k.HatilVar;
        h.HatilAralikM = k.HatilAralikM;
        h.HatilYukseklikM = k.HatilYukseklikM;
        h.KuyuSeviyeleri = k.KuyuSeviyeleri.Select(x => x.Kopyala()).ToList();
        h.KuyuTemelGenisligi = k.KuyuTemelGenisligi;
        h.KuyuTemelYuksekligi = k.KuyuTemelYuksekligi;
        h.GabionBoxWidth = k.GabionBoxWidth;
        h.GabionBoxHeight = k.GabionBoxHeight;
        h.GabionBoxLength = k.GabionBoxLength;
        h.GabionProfileMode = k.GabionProfileMode;
        h.GabionRows = k.GabionRows.Select(r => r.Clone()).ToList();
        h.MseStripLength = k.MseStripLength;
        h.MseStripVerticalSpacing = k.MseStripVerticalSpacing;
        h.MseStripHorizontalSpacing = k.MseStripHorizontalSpacing;
        h.MseFacingBatterDeg = k.MseFacingBatterDeg;
        h.MseFacingThickness = k.MseFacingThickness;
        h.MseFacingHeight = k.MseFacingHeight;
        h.MseFacingType = k.MseFacingType;
    }

    /// <summary>
    /// Height of the stone body. For a stone wall with a concrete base, the base thickness (clamped
    /// to 0.2..2) is subtracted, with a floor of 0.5. Example: height 4 with a 0.5 base gives 3.5.
    /// </summary>
    public static double TasGovdeYuksekligi(RetainingWallAlternative wall)
    {
        double yukseklik = Math.Max(0.5, wall.Height);
        if (!wall.HasConcreteBase || wall.WallType != RetainingWallType.Stone)
            return yukseklik;
        double temel = Math.Clamp(wall.ConcreteBaseThickness, 0.2, 2);
        return Math.Max(0.5, yukseklik - temel);
    }

    /// <summary>
    /// Stem height left above the passive ground. Embedment is counted from the bottom of the whole
    /// wall, so with a concrete base only the embedment beyond the base thickness reduces the stem.
    /// Example: height 4, base 0.5 and embedment 1 give a stem of 3.5 and a visible height of 3.0,
    /// floored at 0.5.
    /// </summary>
    public static double TasGovdeGorunenYukseklik(RetainingWallAlternative wall)
    {
        double govde = TasGovdeYuksekligi(wall);
        if (!wall.HasConcreteBase || wall.WallType != RetainingWallType.Stone)
            return Math.Max(0.5, govde - wall.Embedment);
        double temel = Math.Clamp(wall.ConcreteBaseThickness, 0.2, 2);
        return Math.Max(0.5, govde - Math.Max(0, wall.Embedment - temel));
    }

    /// <summary>
    /// Puts a concrete slab under a stone polygon. The lowest vertices give the left and right base
    /// corners, and the body outline is collected from the right corner to the left corner along
    /// the side that avoids the base edge. Four slab corners are placed before that outline, the
    /// slab is extended by the toe and heel extensions, and the shape is shifted so the slab's left
    /// edge lies on x = 0. Nothing changes without at least two base vertices.
    /// </summary>
    public static void BetonTemelUygula(RetainingWallAlternative wall)
    {
        if (!wall.HasConcreteBase || wall.WallType != RetainingWallType.Stone || wall.WallPolygon.Count < 3)
            return;
        List<RPoint> p = wall.WallPolygon;
        double yb = p.Min(q => q.Y);
        List<int> tabanIndisleri = Enumerable.Range(0, p.Count).Where(i => Math.Abs(p[i].Y - yb) < 1e-6).ToList();
        if (tabanIndisleri.Count < 2)
            return;
        int sol = tabanIndisleri.OrderBy(i => p[i].X).First();
        int sag = tabanIndisleri.OrderBy(i => p[i].X).Last();
        double kalinlik = Math.Clamp(wall.ConcreteBaseThickness, 0.2, 2);
        double onUzanti = Math.Max(0, wall.ConcreteBaseToeExt);
        double arkaUzanti = Math.Max(0, wall.ConcreteBaseHeelExt);
        wall.ConcreteBaseThickness = kalinlik;
        var govde = new List<RPoint>();
        int n = p.Count;
        // If the vertex after the right corner is the left corner, that edge is the base, so the
        // walk runs backwards.
        int yon = (sag + 1) % n == sol ? -1 : 1;
        int indis = sag;
        while (true)
        {
            govde.Add(p[indis]);
            if (indis == sol)
                break;
            // Stops without changing the wall if the walk has collected more vertices than the
            // polygon has.
            if (govde.Count > n)
                return;
            indis = ((indis + yon) % n + n) % n;
        }
        double solX = p[sol].X;
        double sagX = p[sag].X;
        var yeni = new List<RPoint>
        {
            new RPoint(solX - onUzanti, yb),
            new RPoint(solX - onUzanti, yb - kalinlik),
            new RPoint(sagX + arkaUzanti, yb - kalinlik),
            new RPoint(sagX + arkaUzanti, yb)
        };
        yeni.AddRange(govde);
        // Example: base corners at 0 and 1.2, toe extension 0.2 and heel extension 0.3 give a slab
        // spanning -0.2..1.5 before the shift and 0..1.7 after it, and BaseWidth becomes 1.7. The
        // body is not raised, so the slab lies below the former base level.
        double kaydir = solX - onUzanti;
        wall.WallPolygon = yeni.Select(q => new RPoint(q.X - kaydir, q.Y)).ToList();
        wall.BaseWidth = sagX + arkaUzanti - (solX - onUzanti);
    }

    /// <summary>
    /// Returns the concrete slab's area per unit length and its centroid (X, Y). The width is the
    /// whole polygon's horizontal extent, and the slab is taken from the lowest Y upward by the
    /// clamped thickness. All three values are zero when there is no concrete base.
    /// </summary>
    public static (double, double, double) BetonTemelBilgisi(RetainingWallAlternative wall)
    {
        if (!wall.HasConcreteBase || wall.WallType != RetainingWallType.Stone || wall.WallPolygon.Count < 3)
            return (0, 0, 0);
        double altY = wall.WallPolygon.Min(q => q.Y);
        double kalinlik = Math.Clamp(wall.ConcreteBaseThickness, 0.2, 2);
        double solX = wall.WallPolygon.Min(q => q.X);
        double genislik = wall.WallPolygon.Max(q => q.X) - solX;
        return (genislik * kalinlik, solX + genislik / 2, altY + kalinlik / 2);
    }

    /// <summary>
    /// Row alignment that actually applies: RearSlope forces Left, Manual uses each row's own
    /// setting, and any other mode forces Right.
    /// </summary>
    public static RetainingGabionAlignment EtkinYerlesim(RetainingWallAlternative wall, RetainingGabionRow row)
    {
        return wall.GabionProfileMode switch
        {
            RetainingGabionProfileMode.RearSlope => RetainingGabionAlignment.Left,
            RetainingGabionProfileMode.Manual => row.Alignment,
            _ => RetainingGabionAlignment.Right
        };
    }

    private static RetainingGabionAlignment EffectiveGabionAlignment(RetainingWallAlternative wall, RetainingGabionRow row)
    {
        return EtkinYerlesim(wall, row);
    }

    /// <summary>
    /// Computes each gabion row's (left, right, bottom, top). Rows stack from y = 0 in list order;
    /// the first starts at x = 0, and each later row is aligned to the row below it. Left keeps
    /// left edges flush, Right keeps right edges flush, and Center keeps the midpoints equal. The
    /// wall is also changed: an empty row list gets a default row, and each row is filled and
    /// normalized in place. Example: rows of 3, 2 and 1 boxes, 1 m wide, with Right give x ranges
    /// 0..3, 1..3 and 2..3.
    /// </summary>
    public static List<(double, double, double, double)> BuildGabionRowBounds(RetainingWallAlternative wall)
    {
        var sonuc = new List<(double, double, double, double)>();
        double kutuB = Math.Max(0.2, wall.GabionBoxWidth);
        double kutuH = Math.Max(0.2, wall.GabionBoxHeight);
        if (wall.GabionRows.Count == 0)
        {
            wall.GabionRows.Add(new RetainingGabionRow
            {
                BoxCount = 1,
                Alignment = RetainingGabionAlignment.Right,
                BoxWidth = kutuB,
                BoxHeight = kutuH,
                BoxLength = Math.Max(0.2, wall.GabionBoxLength)
            });
        }
        double oncekiSol = 0;
        double oncekiSag = Math.Max(kutuB, wall.GabionRows[0].BoxCount * Math.Max(kutuB, wall.GabionRows[0].BoxWidth));
        double y = 0;
        for (int i = 0; i < wall.GabionRows.Count; i++)
        {
            RetainingGabionRow row = wall.GabionRows[i];
            if (row.BoxWidth <= 0)
                row.BoxWidth = kutuB;
            if (row.BoxHeight <= 0)
                row.BoxHeight = kutuH;
            if (row.BoxLength <= 0)
                row.BoxLength = Math.Max(0.2, wall.GabionBoxLength);
            row.Normalize();
            // Row width is box count times box width, never less than one box.
            double genislik = Math.Max(row.BoxWidth, row.BoxCount * row.BoxWidth);
            double sol, sag;
            if (i == 0)
            {
                sol = 0;
                sag = genislik;
            }
            else
            {
                switch (EffectiveGabionAlignment(wall, row))
                {
                    case RetainingGabionAlignment.Left:
                        sol = oncekiSol;
                        sag = sol + genislik;
                        break;
                    case RetainingGabionAlignment.Center:
                        double orta = (oncekiSol + oncekiSag) * 0.5;
                        sol = orta - genislik * 0.5;
                        sag = orta + genislik * 0.5;
                        break;
                    default:
                        sag = oncekiSag;
                        sol = sag - genislik;
                        break;
                }
            }
            double alt = y;
            double ust = y + row.BoxHeight;
            sonuc.Add((sol, sag, alt, ust));
            oncekiSol = sol;
            oncekiSag = sag;
            y = ust;
        }
        return sonuc;
    }

    /// <summary>
    /// Splits each row into one cell per box, left to right. Each cell's right edge is clipped to
    /// the row's right edge, and Boy is the row's box length.
    /// </summary>
    public static List<(double X0, double X1, double YAlt, double YUst, double Boy)> BuildGabionCells(RetainingWallAlternative wall)
    {
        var hucreler = new List<(double X0, double X1, double YAlt, double YUst, double Boy)>();
        foreach (var satir in BuildGabionRowBounds(wall).Select((r, i) => new { Row = r, Index = i }))
        {
            RetainingGabionRow row = wall.GabionRows[satir.Index];
            row.Normalize();
            for (int i = 0; i < row.BoxCount; i++)
            {
                double sol = satir.Row.Item1 + i * row.BoxWidth;
                double sag = Math.Min(satir.Row.Item2, sol + row.BoxWidth);
                hucreler.Add((sol, sag, satir.Row.Item3, satir.Row.Item4, row.BoxLength));
            }
        }
        return hucreler;
    }

    /// <summary>
    /// Outlines the stacked rows. It goes up the right edges from the bottom row, adding a corner
    /// where the next row's right edge differs, then across the top of the last row, then down the
    /// left edges with the same kind of corners. Example: rows 0..3 and 1..3, each 1 high, give
    /// (0,0), (3,0), (3,1), (3,2), (1,2), (1,1), (0,1), (0,0).
    /// </summary>
    private static List<RPoint> BuildGabionPolygon(List<(double, double, double, double)> rows)
    {
        if (rows.Count == 0)
            return new List<RPoint>();
        var poligon = new List<RPoint>
        {
            new RPoint(rows[0].Item1, rows[0].Item3),
            new RPoint(rows[0].Item2, rows[0].Item3)
        };
        for (int i = 0; i < rows.Count; i++)
        {
            poligon.Add(new RPoint(rows[i].Item2, rows[i].Item4));
            if (i < rows.Count - 1 && Math.Abs(rows[i + 1].Item2 - rows[i].Item2) > 1e-9)
                poligon.Add(new RPoint(rows[i + 1].Item2, rows[i].Item4));
        }
        poligon.Add(new RPoint(rows[rows.Count - 1].Item1, rows[rows.Count - 1].Item4));
        for (int i = rows.Count - 1; i >= 0; i--)
        {
            poligon.Add(new RPoint(rows[i].Item1, rows[i].Item3));
            if (i > 0 && Math.Abs(rows[i - 1].Item1 - rows[i].Item1) > 1e-9)
                poligon.Add(new RPoint(rows[i - 1].Item1, rows[i].Item3));
        }
        return poligon;
    }

    /// <summary>
    /// Rebuilds both ground lines from the current polygon. The retained surface depth is clamped
    /// so the surface stays at least 0.5 above the wall base. The line starts at the back face just
    /// below that level and runs at least 12 m, or three times the larger of height and base width.
    /// Slope is limited to 0..45°. For a reinforced-soil wall, the Egimli and EgimliSonraDuz lines
    /// start at the front face instead. The passive ground is always rebuilt flat.
    /// </summary>
    public static void EnsureGround(RetainingWallAlternative wall)
    {
        double ustY = WallTopY(wall);
        wall.RetainedSurfaceDepth = Math.Clamp(wall.RetainedSurfaceDepth, 0, Math.Max(0, WallBaseDepth(wall) - 0.5));
        double yuzeyY = ustY - wall.RetainedSurfaceDepth;
        double baslangicX = wall.WallPolygon.Count >= 3 ? RetainedBoundaryXAtY(wall, yuzeyY - 1e-6) : Math.Max(0, wall.BaseWidth);
        double uzunluk = Math.Max(12.0, 3 * Math.Max(wall.Height, BaseWidthFromPolygon(wall)));
        double tan = Math.Tan(Math.Clamp(wall.BackfillSlopeDeg, 0, 45) * Math.PI / 180.0);
        double duzBoy = Math.Max(0.2, wall.GroundFlatLength);
        double kademe = Math.Max(0.2, wall.BenchRise);
        var zemin = new List<RPoint> { new RPoint(baslangicX, yuzeyY) };
        switch (wall.GroundShape)
        {
            // Egimli: a single line rising at the slope from the start point.
            case RetainingGroundShape.Egimli:
                if (wall.WallType == RetainingWallType.ReinforcedSoil && wall.WallPolygon.Count >= 3)
                {
                    double onX = PassiveBoundaryXAtY(wall, yuzeyY - 1e-6);
                    zemin.Clear();
                    zemin.Add(new RPoint(onX, yuzeyY));
                    zemin.Add(new RPoint(onX + uzunluk, yuzeyY + uzunluk * tan));
                }
                else
                {
                    zemin.Add(new RPoint(baslangicX + uzunluk, yuzeyY + uzunluk * tan));
                }
                break;
            // DuzSonraEgimli: flat for GroundFlatLength (at least 0.2), then rising at the slope.
            case RetainingGroundShape.DuzSonraEgimli:
                zemin.Add(new RPoint(baslangicX + duzBoy, yuzeyY));
                zemin.Add(new RPoint(baslangicX + duzBoy + uzunluk, yuzeyY + uzunluk * tan));
                break;
            // EgimliSonraDuz: rises by BenchRise at the slope, then runs flat. With zero slope the
            // rising part is dropped and the whole line stays flat. Example: a rise of 1 at 30°
            // covers 1 / tan 30° ≈ 1.73 horizontally.
            case RetainingGroundShape.EgimliSonraDuz:
            {
                double x0 = baslangicX;
                if (wall.WallType == RetainingWallType.ReinforcedSoil && wall.WallPolygon.Count >= 3)
                {
                    x0 = PassiveBoundaryXAtY(wall, yuzeyY - 1e-6);
                    zemin.Clear();
                    zemin.Add(new RPoint(x0, yuzeyY));
                }
                double egimBoyu = tan < 1e-6 ? 0 : kademe / tan;
                if (egimBoyu > 1e-6)
                    zemin.Add(new RPoint(x0 + egimBoyu, yuzeyY + kademe));
                zemin.Add(new RPoint(x0 + Math.Max(egimBoyu, 0.001) + uzunluk, yuzeyY + (egimBoyu > 1e-6 ? kademe : 0)));
                break;
            }
            // Any other shape, including flat ground, is one horizontal line.
            default:
                zemin.Add(new RPoint(baslangicX + uzunluk, yuzeyY));
                break;
        }
        wall.RetainedGround = zemin;
        double pasifY = Math.Clamp(wall.Embedment, 0, Math.Max(0, ustY));
        // The passive ground runs from x = -7 to x = 0, where the builders here put the front of
        // the wall's base. Its level is the embedment, clamped to 0..wall top.
        wall.PassiveGround = new List<RPoint> { new RPoint(-7, pasifY), new RPoint(0, pasifY) };
    }

    /// <summary>
    /// Height the retained ground has risen above the surface level at the heel X. It applies only
    /// to RC and reinforced-soil walls with sloping, non-flat ground, and is zero otherwise or when
    /// the polygon or ground is missing. Example: ground rising at 20° that reaches the heel 2 m
    /// behind its start gives about 2 × tan 20° ≈ 0.73.
    /// </summary>
    public static double SanalDuzlemYukselmesi(RetainingWallAlternative wall)
    {
        bool dusey = wall.WallType == RetainingWallType.ReinforcedConcrete || wall.WallType == RetainingWallType.ReinforcedSoil;
        if (!dusey)
            return 0;
        if (wall.WallPolygon.Count < 3 || wall.RetainedGround.Count < 2)
            return 0;
        if (wall.GroundShape == RetainingGroundShape.Duz || wall.BackfillSlopeDeg <= 1e-9)
            return 0;
        double yuzeyY = WallTopY(wall) - Math.Max(0, wall.RetainedSurfaceDepth);
        double altY = wall.WallPolygon.Min(p => p.Y);
        double topukX = RetainedBoundaryXAtY(wall, altY + 1e-6);
        double zeminY = GroundYAt(wall.RetainedGround, topukX);
        return Math.Max(0, zeminY - yuzeyY);
    }

    /// <summary>
    /// Horizontal cut through the polygon at y: the smallest and largest X of all edge crossings,
    /// counting both ends of any horizontal edge that lies at y. Var is false when nothing crosses
    /// or when the polygon has fewer than three vertices.
    /// </summary>
    public static (double Sol, double Sag, bool Var) YatayKesim(RetainingWallAlternative wall, double y)
    {
        if (wall.WallPolygon.Count < 3)
            return (0, 0, false);
        var xler = new List<double>();
        int n = wall.WallPolygon.Count;
        for (int i = 0; i < n; i++)
        {
            RPoint a = wall.WallPolygon[i];
            RPoint b = wall.WallPolygon[(i + 1) % n];
            double minY = Math.Min(a.Y, b.Y);
            double maxY = Math.Max(a.Y, b.Y);
            if (y < minY - 1e-9 || y > maxY + 1e-9)
                continue;
            if (Math.Abs(b.Y - a.Y) < 1e-9)
            {
                xler.Add(a.X);
                xler.Add(b.X);
            }
            else
            {
                double t = (y - a.Y) / (b.Y - a.Y);
                if (t >= -1e-9 && t <= 1.000000001)
                    xler.Add(a.X + t * (b.X - a.X));
            }
        }
        if (xler.Count == 0)
            return (0, 0, false);
        return (xler.Min(), xler.Max(), true);
    }

    /// <summary>
    /// Point from which surcharge distances are measured: the top of the front face for
    /// reinforced-soil walls, and the retained face for all other walls.
    /// </summary>
    public static double SurchargeOriginX(RetainingWallAlternative wall)
    {
        if (wall.WallType == RetainingWallType.ReinforcedSoil && wall.WallPolygon.Count >= 3)
            return PassiveBoundaryXAtY(wall, WallTopY(wall) - 1e-6);
        return RetainedFaceX(wall);
    }

    /// <summary>
    /// For reinforced-soil walls, the drawing of an infinite load starts behind the facing by its
    /// thickness, clamped to 0.05..1.
    /// </summary>
    public static double SonsuzYukCizimBaslangicX(RetainingWallAlternative wall)
    {
        double x = SurchargeOriginX(wall);
        if (wall.WallType == RetainingWallType.ReinforcedSoil && wall.WallPolygon.Count >= 3)
            x += Math.Clamp(wall.MseFacingThickness, 0.05, 1);
        return x;
    }

    /// <summary>
    /// Depth at which a load acts: the deeper of its own depth below the wall top and the retained
    /// surface depth, each floored at 0.
    /// </summary>
    public static double SursarjYukDerinligi(double derinlikDuvarUstunden, double yuzeyDerinligi)
    {
        return Math.Max(Math.Max(0, derinlikDuvarUstunden), Math.Max(0, yuzeyDerinligi));
    }

    /// <summary>
    /// Depth for a surcharge at its own position, taken from SursarjX.
    /// </summary>
    public static double SursarjYukDerinligi(RetainingWallAlternative wall, RetainingSurcharge s)
    {
        return SursarjYukDerinligiX(wall, s, SursarjX(wall, s));
    }

    /// <summary>
    /// Surcharge X: the origin plus the distance floored at 0; infinite loads sit at the origin.
    /// </summary>
    public static double SursarjX(RetainingWallAlternative wall, RetainingSurcharge s)
    {
        return SurchargeOriginX(wall) + (s.Type == RetainingLoadType.Infinite ? 0 : Math.Max(0, s.Distance));
    }

    /// <summary>
    /// Infinite loads take the retained surface depth, clamped between 0 and Height - 0.1. Other
    /// loads are also pushed down to the ground at x when the ground there is lower than their
    /// stated depth. Example: wall top 4, ground at x at 3.5 and a stated depth of 0.2 give 0.5.
    /// </summary>
    private static double SursarjYukDerinligiX(RetainingWallAlternative wall, RetainingSurcharge s, double x)
    {
        double yuzeyDerinligi = Math.Clamp(wall.RetainedSurfaceDepth, 0, Math.Max(0, wall.Height - 0.1));
        if (s.Type == RetainingLoadType.Infinite)
            return yuzeyDerinligi;
        double derinlik = SursarjYukDerinligi(s.DepthFromWallTop, yuzeyDerinligi);
        List<RPoint> zemin = wall.RetainedGround;
        if (zemin != null && zemin.Count >= 2)
        {
            double zeminY = GroundYAt(wall.RetainedGround, x);
            if (double.IsFinite(zeminY))
                derinlik = Math.Max(derinlik, WallTopY(wall) - zeminY);
        }
        return derinlik;
    }

    /// <summary>
    /// Y at which a surcharge is drawn at x.
    /// </summary>
    public static double SursarjCizimY(RetainingWallAlternative wall, RetainingSurcharge s, double x)
    {
        return WallTopY(wall) - SursarjYukDerinligiX(wall, s, x);
    }

    /// <summary>
    /// True when a finite load's stated depth lies more than 1e-6 below the ground at its position.
    /// The ground depth used is the retained surface depth or the ground line, whichever is deeper.
    /// Infinite loads are never buried.
    /// </summary>
    public static bool SursarjGomulu(RetainingWallAlternative wall, RetainingSurcharge s)
    {
        if (s.Type == RetainingLoadType.Infinite)
            return false;
        double yuzey = Math.Max(0, wall.RetainedSurfaceDepth);
        List<RPoint> zemin = wall.RetainedGround;
        if (zemin != null && zemin.Count >= 2)
        {
            double zeminY = GroundYAt(wall.RetainedGround, SursarjX(wall, s));
            if (double.IsFinite(zeminY))
                yuzey = Math.Max(yuzey, WallTopY(wall) - zeminY);
        }
        return s.DepthFromWallTop > yuzey + 1e-6;
    }

    /// <summary>
    /// Distance from the retained face to the load, neither floored nor depending on load type.
    /// Outside reinforced soil the origin is the retained face, so the result is just s.Distance.
    /// For reinforced soil it is s.Distance minus the horizontal gap between the front face and the
    /// retained face at the top, and it can be negative.
    /// </summary>
    public static double SurchargeBackDistance(RetainingWallAlternative wall, RetainingSurcharge s)
    {
        return SurchargeOriginX(wall) + s.Distance - RetainedFaceX(wall);
    }

    /// <summary>
    /// X of the retained face at the wall top: the rightmost vertex at top height. Without vertices
    /// it falls back to BaseWidth, floored at 0.
    /// </summary>
    public static double RetainedFaceX(RetainingWallAlternative wall)
    {
        if (wall.WallPolygon.Count == 0)
            return Math.Max(0, wall.BaseWidth);
        double topY = WallTopY(wall);
        List<RPoint> ustNoktalar = wall.WallPolygon.Where(p => Math.Abs(p.Y - topY) < 1e-6).ToList();
        if (ustNoktalar.Count <= 0)
            return wall.WallPolygon.Max(p => p.X);
        return ustNoktalar.Max(p => p.X);
    }

    /// <summary>
    /// Finds steps in the back face. At each distinct vertex height strictly between base and top,
    /// the back boundary just below and just above are compared, and a step (Y, upper X, lower X)
    /// is recorded when the lower part reaches more than 0.0001 farther back. Example: an untilted
    /// stepped stone wall with 4 steps gives 3 entries, one per step level below the top.
    /// </summary>
    public static List<(double, double, double)> KademeBasamaklari(RetainingWallAlternative wall)
    {
        var basamaklar = new List<(double, double, double)>();
        if (wall.WallPolygon.Count < 3)
            return basamaklar;
        double ustY = WallTopY(wall);
        double altY = wall.WallPolygon.Min(p => p.Y);
        foreach (double y in wall.WallPolygon.Select(p => p.Y).Distinct().OrderBy(v => v))
        {
            if (y <= altY + 1e-6 || y >= ustY - 1e-6)
                continue;
            double altX = RetainedBoundaryXAtY(wall, y - 1e-6);
            double ustX = RetainedBoundaryXAtY(wall, y + 1e-6);
            if (altX - ustX > 0.0001)
                basamaklar.Add((y, ustX, altX));
        }
        return basamaklar;
    }

    public static double RetainedBoundaryXAtY(RetainingWallAlternative wall, double y)
    {
        return HorizontalBoundaryX(wall, y, true);
    }

    public static double PassiveBoundaryXAtY(RetainingWallAlternative wall, double y)
    {
        return HorizontalBoundaryX(wall, y, false);
    }

    /// <summary>
    /// Horizontal boundary of the polygon at y: the largest X of all edge crossings on the retained
    /// side, or the smallest on the passive side. The tolerance is 1e-8, so callers pass y ± 1e-6
    /// to choose which side of a vertex or horizontal edge they read. Below the polygon the overall
    /// extreme X is used. Above it, the retained side uses RetainedFaceX and the passive side uses
    /// the leftmost top vertex. With fewer than two vertices it falls back to BaseWidth or 0.
    /// </summary>
    private static double HorizontalBoundaryX(RetainingWallAlternative wall, double y, bool takeMaximum)
    {
        if (wall.WallPolygon.Count < 2)
            return takeMaximum ? Math.Max(0, wall.BaseWidth) : 0;
        double minY = wall.WallPolygon.Min(p => p.Y);
        double maxY = wall.WallPolygon.Max(p => p.Y);
        if (y < minY - 1e-8)
            return takeMaximum ? wall.WallPolygon.Max(p => p.X) : wall.WallPolygon.Min(p => p.X);
        if (y > maxY + 1e-8)
        {
            if (!takeMaximum)
                return wall.WallPolygon.Where(p => Math.Abs(p.Y - maxY) < 1e-6).Min(p => p.X);
            return RetainedFaceX(wall);
        }
        var kesisimler = new List<double>();
        for (int i = 0; i < wall.WallPolygon.Count; i++)
        {
            RPoint a = wall.WallPolygon[i];
            RPoint b = wall.WallPolygon[(i + 1) % wall.WallPolygon.Count];
            // A horizontal edge lying at y adds both of its ends, so a step's full width is seen
            // when sampled exactly on it.
            if (Math.Abs(a.Y - b.Y) < 1e-10)
            {
                if (Math.Abs(y - a.Y) < 1e-8)
                {
                    kesisimler.Add(a.X);
                    kesisimler.Add(b.X);
                }
            }
            else
            {
                double alt = Math.Min(a.Y, b.Y) - 1e-8;
                double ust = Math.Max(a.Y, b.Y) + 1e-8;
                if (y < alt || y > ust)
                    continue;
                double t = (y - a.Y) / (b.Y - a.Y);
                if (t >= -1e-8 && t <= 1.00000001)
                    kesisimler.Add(a.X + (b.X - a.X) * t);
            }
        }
        if (kesisimler.Count == 0)
            return takeMaximum ? RetainedFaceX(wall) : wall.WallPolygon.Min(p => p.X);
        return takeMaximum ? kesisimler.Max() : kesisimler.Min();
    }

    /// <summary>
    /// The wall top is the highest vertex; without a polygon it is Height, floored at 0.1.
    /// </summary>
    public static double WallTopY(RetainingWallAlternative wall)
    {
        if (wall.WallPolygon.Count <= 0)
            return Math.Max(0.1, wall.Height);
        return wall.WallPolygon.Max(p => p.Y);
    }

    /// <summary>
    /// Water depths measured from the wall top: each side's ground depth plus that side's water
    /// depth below its ground, all floored at 0.
    /// </summary>
    public static (double WaterDepth, double FrontWaterDepth) SuDerinlikleriDuvarUstunden(RetainingWallAlternative wall)
    {
        double arka = Math.Max(0, wall.RetainedSurfaceDepth) + Math.Max(0, wall.WaterDepthRetained);
        double on = PassiveSurfaceDepth(wall) + Math.Max(0, wall.WaterDepthPassive);
        return (arka, on);
    }

    /// <summary>
    /// Elevations are absolute when the reference is not the wall top or when the reference value
    /// is nonzero.
    /// </summary>
    public static bool MutlakKotVar(RetainingWallAlternative w)
    {
        return w.KotReferansi != RetainingKotReferansi.DuvarUstu || Math.Abs(w.KotReferansDegeriM) > 1e-9;
    }

    /// <summary>
    /// Absolute elevation of the wall top. A value given at the retained or passive ground is
    /// raised by that side's ground depth. Example: ArkaZemin at 100 with a surface depth of 0.5
    /// gives 100.5.
    /// </summary>
    public static double DuvarUstuKotu(RetainingWallAlternative w)
    {
        return w.KotReferansi switch
        {
            RetainingKotReferansi.ArkaZemin => w.KotReferansDegeriM + Math.Max(0, w.RetainedSurfaceDepth),
            RetainingKotReferansi.OnZemin => w.KotReferansDegeriM + PassiveSurfaceDepth(w),
            _ => w.KotReferansDegeriM
        };
    }

    /// <summary>
    /// Formats an elevation given relative to the wall top, positive upward. Absolute values add
    /// the wall top elevation. Anything that rounds to zero at the chosen decimals prints ±
    /// followed by zero; otherwise a + or − sign is written before the absolute value. Example:
    /// goreli -3.2 with a top of 100.5 and 2 decimals gives +97.30.
    /// </summary>
    public static string KotMetni(RetainingWallAlternative w, double goreli, CultureInfo kultur, int basamak = 2)
    {
        double kot = MutlakKotVar(w) ? DuvarUstuKotu(w) + goreli : goreli;
        string bicim = "F" + basamak.ToString();
        if (Math.Abs(kot) < 0.5 * Math.Pow(10, -basamak))
            return "±" + 0.0.ToString(bicim, kultur);
        return (kot > 0 ? "+" : "−") + Math.Abs(kot).ToString(bicim, kultur);
    }

    /// <summary>
    /// Depth of the passive ground below the wall top, taken from its highest point. Without a
    /// passive line, the embedment clamped to 0..top is used. The result is never negative.
    /// </summary>
    public static double PassiveSurfaceDepth(RetainingWallAlternative wall)
    {
        double ustY = WallTopY(wall);
        double zeminY = wall.PassiveGround.Count > 0 ? wall.PassiveGround.Max(p => p.Y) : Math.Clamp(wall.Embedment, 0, ustY);
        return Math.Max(0, ustY - zeminY);
    }

    /// <summary>
    /// Profile depth: the deepest stored layer bottom, raised to the required depth and then capped
    /// by GosterimTavani. The cap wins over the required depth.
    /// </summary>
    public static double ProfilDerinligi(RetainingWallAlternative wall)
    {
        double mevcut = wall.Soils.Count > 0
            ? wall.Soils.Max(x => x.BottomDepth)
            : wall.RetainedSoils.Concat(wall.PassiveSoils).Select(x => x.BottomDepth).DefaultIfEmpty(0).Max();
        return Math.Min(Math.Max(mevcut, GerekliProfilDerinligi(wall)), GosterimTavani(wall));
    }

    /// <summary>
    /// Highest terrain shown: the ground's top, but no more than max(1, 0.75 × base depth) above
    /// the wall top, with the base depth floored at 1.
    /// </summary>
    public static double ArazitGosterimTavani(RetainingWallAlternative wall)
    {
        double ustY = WallTopY(wall);
        double tabanD = Math.Max(1, WallBaseDepth(wall));
        double zeminUst = wall.RetainedGround.Count > 0 ? wall.RetainedGround.Max(p => p.Y) : ustY;
        return Math.Min(zeminUst, ustY + Math.Max(1, 0.75 * tabanD));
    }

    /// <summary>
    /// Display depth limit from the base depth d, floored at 0.5: the larger of 2d and d + 3. This
    /// gives 5 for d = 2 and 8 for d = 4.
    /// </summary>
    public static double GosterimTavani(RetainingWallAlternative wall)
    {
        double tabanD = Math.Max(0.5, WallBaseDepth(wall));
        return Math.Max(Math.Max(2 * tabanD, tabanD + 3), tabanD + 0.75);
    }

    /// <summary>
    /// True when the soil layers reach deeper than the display limit, so ProfilDerinligi has cut
    /// them.
    /// </summary>
    public static bool GosterimKirpildi(RetainingWallAlternative wall)
    {
        double enDerin = wall.Soils.Count > 0 ? wall.Soils.Max(x => x.BottomDepth) : 0;
        return enDerin > GosterimTavani(wall) + 1e-6;
    }

    /// <summary>
    /// Only the positive part of the signed base slope.
    /// </summary>
    public static double TabanEgimiDeg(RetainingWallAlternative wall)
    {
        return Math.Max(0, TabanEgimiIsaretliDeg(wall));
    }

    /// <summary>
    /// Signed base slope in degrees from TabanKenari: positive when the base falls from the front
    /// vertex toward the back end. It is zero when the edge's horizontal run or drop is within
    /// 1e-6, and it is clamped to ±80. Example: front (0, 0.21) and back (1.2, 0) give atan(0.21 /
    /// 1.2) ≈ 10°.
    /// </summary>
    public static double TabanEgimiIsaretliDeg(RetainingWallAlternative wall)
    {
        (RPoint, RPoint)? kenar = TabanKenari(wall);
        if (!kenar.HasValue)
            return 0;
        var (on, arka) = kenar.Value;
        double dx = arka.X - on.X;
        if (dx < 1e-6)
            return 0;
        double dy = on.Y - arka.Y;
        if (Math.Abs(dy) <= 1e-6)
            return 0;
        return Math.Clamp(Math.Atan(dy / dx) / (Math.PI / 180.0), -80, 80);
    }

    /// <summary>
    /// Base length along its slope: the horizontal base width over the cosine of the slope, with
    /// the cosine floored at 0.2 and the result at 0.1.
    /// </summary>
    public static double TabanBoyu(RetainingWallAlternative wall)
    {
        double genislik = BaseWidthFromPolygon(wall);
        double egim = TabanEgimiIsaretliDeg(wall) * Math.PI / 180.0;
        return Math.Max(0.1, genislik / Math.Max(0.2, Math.Cos(egim)));
    }

    /// <summary>
    /// Finds the base edge as (front vertex, back vertex). For an RC wall with a key, the vertices
    /// below the slab underside are dropped first, provided at least three remain. The start is the
    /// lowest of the leftmost vertices, and the walk follows neighbours while each edge goes right
    /// and is no steeper than 45°. Returns null without a polygon or start, and (start, start) when
    /// neither neighbour qualifies.
    /// </summary>
    public static (RPoint, RPoint)? TabanKenari(RetainingWallAlternative wall)
    {
        if (wall.WallPolygon.Count < 3)
            return null;
        IReadOnlyList<RPoint> noktalar = wall.WallPolygon;
        if (wall.WallType == RetainingWallType.ReinforcedConcrete && wall.HasBaseKey && wall.BaseKeyDepth > 1e-6)
        {
            double plakAlti = noktalar.Min(p => p.Y) + Math.Max(0, wall.BaseKeyDepth);
            List<RPoint> plakNoktalari = noktalar.Where(p => p.Y >= plakAlti - 1e-6).ToList();
            if (plakNoktalari.Count >= 3)
                noktalar = plakNoktalari;
        }
        int n = noktalar.Count;
        double xSol = noktalar.Min(p => p.X);
        double ySol = noktalar.Where(p => Math.Abs(p.X - xSol) < 1e-6).Min(p => p.Y);

        bool TabanKenariMi(RPoint a, RPoint b)
        {
            double dx = b.X - a.X;
            return dx > 1e-6 && Math.Abs(b.Y - a.Y) <= dx + 1e-9;
        }

        int baslangic = -1;
        for (int i = 0; i < n; i++)
        {
            if (Math.Abs(noktalar[i].X - xSol) < 1e-6 && Math.Abs(noktalar[i].Y - ySol) < 1e-6)
            {
                baslangic = i;
                break;
            }
        }
        if (baslangic < 0)
            return null;
        RPoint sonraki = noktalar[(baslangic + 1) % n];
        RPoint onceki = noktalar[(baslangic - 1 + n) % n];
        RPoint ilk = noktalar[baslangic];
        int yon;
        // When both neighbours qualify, the flatter edge sets the direction.
        if (TabanKenariMi(ilk, sonraki) && TabanKenariMi(ilk, onceki))
            yon = Math.Abs(sonraki.Y - ilk.Y) / (sonraki.X - ilk.X) <= Math.Abs(onceki.Y - ilk.Y) / (onceki.X - ilk.X) ? 1 : -1;
        else if (TabanKenariMi(ilk, sonraki))
            yon = 1;
        else if (TabanKenariMi(ilk, onceki))
            yon = -1;
        else
            return (ilk, ilk);
        int son = baslangic;
        for (int i = 0; i < n - 1; i++)
        {
            int aday = (son + yon + n) % n;
            if (!TabanKenariMi(noktalar[son], noktalar[aday]))
                break;
            son = aday;
        }
        return (ilk, noktalar[son]);
    }

    /// <summary>
    /// Angle in degrees of a 1:n face from vertical, atan(1/n); n ≤ 0 gives 0. Example: n = 5 gives
    /// about 11.31°.
    /// </summary>
    public static double EgimOranindanAciDeg(double n)
    {
        if (n <= 1e-9)
            return 0;
        return Math.Atan(1.0 / n) * 180.0 / Math.PI;
    }

    /// <summary>
    /// Inverse of EgimOranindanAciDeg using the absolute angle; an angle of zero gives positive
    /// infinity.
    /// </summary>
    public static double AcidanEgimOrani(double aciDeg)
    {
        double tan = Math.Tan(Math.Abs(aciDeg) * Math.PI / 180.0);
        if (tan <= 1e-12)
            return double.PositiveInfinity;
        return 1.0 / tan;
    }

    public static bool MevcutDuvarMi(RetainingWallAlternative wall)
    {
        return wall.MevcutDuvar;
    }

    /// <summary>
    /// Slope of the passive ground approaching the wall, over a window of max(1, base width) that
    /// ends at the ground's rightmost point. Only ground rising toward that point counts: falling
    /// or flat ground gives 0, including the flat line EnsureGround builds. The result is capped at
    /// 45°.
    /// </summary>
    public static double OnArazitEgimiDeg(RetainingWallAlternative wall)
    {
        List<RPoint> zemin = wall.PassiveGround;
        if (zemin.Count < 2)
            return 0;
        List<RPoint> sirali = zemin.OrderBy(p => p.X).ToList();
        double sagX = sirali[sirali.Count - 1].X;
        double sagY = sirali[sirali.Count - 1].Y;
        double pencere = Math.Max(1, BaseWidthFromPolygon(wall));
        double solX = Math.Max(sirali[0].X, sagX - pencere);
        if (sagX - solX < 1e-6)
            return 0;
        double solY = GroundYAt(zemin, solX);
        double dy = sagY - solY;
        if (dy <= 1e-6)
            return 0;
        return Math.Clamp(Math.Atan(dy / (sagX - solX)) / (Math.PI / 180.0), 0, 45);
    }

    public static double AnahtarDerinligi(RetainingWallAlternative wall)
    {
        if (!wall.HasBaseKey)
            return 0;
        return Math.Max(0, wall.BaseKeyDepth);
    }

    /// <summary>
    /// Key width as the RC template draws it: at most 40% of the base width.
    /// </summary>
    public static double AnahtarGenisligi(RetainingWallAlternative wall)
    {
        if (!wall.HasBaseKey)
            return 0;
        double taban = BaseWidthFromPolygon(wall);
        return Math.Max(0, Math.Min(wall.BaseKeyWidth, taban * 0.4));
    }

    /// <summary>
    /// Depth to the foundation underside. For RC walls with a key, this is the depth down to y = 0,
    /// which in the RcCantilever polygon is the slab underside above the key. For all other walls
    /// it is the full base depth.
    /// </summary>
    public static double TemelTabanDerinligi(RetainingWallAlternative wall)
    {
        if (wall.WallType == RetainingWallType.ReinforcedConcrete && wall.HasBaseKey)
            return Math.Max(0.1, WallTopY(wall));
        return WallBaseDepth(wall);
    }

    /// <summary>
    /// Depth from the wall top to the lowest vertex, at least 0.1; without a polygon, Height
    /// floored at 0.1.
    /// </summary>
    public static double WallBaseDepth(RetainingWallAlternative wall)
    {
        if (wall.WallPolygon.Count == 0)
            return Math.Max(0.1, wall.Height);
        return Math.Max(0.1, WallTopY(wall) - wall.WallPolygon.Min(p => p.Y));
    }

    /// <summary>
    /// The profile must reach below the base by at least 3 m or one base width, whichever is
    /// larger.
    /// </summary>
    private static double GerekliProfilDerinligi(RetainingWallAlternative wall)
    {
        return WallBaseDepth(wall) + Math.Max(3, BaseWidthFromPolygon(wall));
    }

    /// <summary>
    /// Rebuilds the retained and passive soil profiles from Soils. Soils gets a default 0..6 layer
    /// when empty and is restacked from depth 0. The two side profiles are then derived, and the
    /// last layer of each is extended to the required depth.
    /// </summary>
    public static void ProjectSoils(RetainingWallAlternative wall)
    {
        wall.Soils ??= new List<RetainingSoil>();
        if (wall.Soils.Count == 0)
            wall.Soils.Add(new RetainingSoil { TopDepth = 0, BottomDepth = 6 });
        NormalizeSide(wall.Soils, 0);
        double gerekli = GerekliProfilDerinligi(wall);
        wall.RetainedSoils = ArkaProfil(wall, gerekli);
        wall.PassiveSoils = OnProfil(wall, gerekli);
        SonTabakayiUzat(wall.RetainedSoils, gerekli);
        SonTabakayiUzat(wall.PassiveSoils, gerekli);
    }

    private static void SonTabakayiUzat(List<RetainingSoil> liste, double gerekli)
    {
        if (liste.Count == 0)
            return;
        if (liste[liste.Count - 1].BottomDepth < gerekli)
            liste[liste.Count - 1].BottomDepth = gerekli;
    }

    /// <summary>
    /// Retained profile. Without backfill it is a copy of Soils. With backfill, the backfill fills
    /// depth 0 down to the wall base, and natural layers are kept only below the base, clipped at
    /// it. If no layer reaches below the base, the last Soils layer is added from the base to the
    /// required depth, at least 0.1 thick.
    /// </summary>
    private static List<RetainingSoil> ArkaProfil(RetainingWallAlternative wall, double gerekli)
    {
        if (!wall.HasBackfill)
            return wall.Soils.Select(x => x.Clone()).ToList();
        double tabanD = Math.Max(0.1, WallBaseDepth(wall));
        RetainingSoil dolgu = wall.Backfill.Clone();
        dolgu.TopDepth = 0;
        dolgu.BottomDepth = tabanD;
        var profil = new List<RetainingSoil> { dolgu };
        foreach (RetainingSoil soil in wall.Soils)
        {
            if (soil.BottomDepth <= tabanD + 1e-9)
                continue;
            RetainingSoil kopya = soil.Clone();
            kopya.TopDepth = Math.Max(soil.TopDepth, tabanD);
            kopya.BottomDepth = soil.BottomDepth;
            profil.Add(kopya);
        }
        if (profil.Count == 1)
        {
            RetainingSoil son = wall.Soils[wall.Soils.Count - 1].Clone();
            son.TopDepth = tabanD;
            son.BottomDepth = Math.Max(tabanD + 0.1, gerekli);
            profil.Add(son);
        }
        return profil;
    }

    /// <summary>
    /// Passive profile: the layers below the passive surface, clipped to it, with depths still
    /// measured from the wall top. If there are none, the last layer is placed from the surface
    /// downward.
    /// </summary>
    private static List<RetainingSoil> OnProfil(RetainingWallAlternative wall, double gerekli)
    {
        double yuzeyD = PassiveSurfaceDepth(wall);
        var profil = new List<RetainingSoil>();
        foreach (RetainingSoil soil in wall.Soils)
        {
            if (soil.BottomDepth <= yuzeyD + 1e-9)
                continue;
            RetainingSoil kopya = soil.Clone();
            kopya.TopDepth = Math.Max(soil.TopDepth, yuzeyD);
            kopya.BottomDepth = soil.BottomDepth;
            profil.Add(kopya);
        }
        if (profil.Count == 0)
        {
            RetainingSoil son = wall.Soils[wall.Soils.Count - 1].Clone();
            son.TopDepth = yuzeyD;
            son.BottomDepth = Math.Max(yuzeyD + 0.1, gerekli);
            profil.Add(son);
        }
        return profil;
    }

    public static void NormalizeSoilDepths(RetainingWallAlternative wall)
    {
        ProjectSoils(wall);
    }

    /// <summary>
    /// Restacks layers without gaps from startDepth, keeping each layer's thickness after
    /// Normalize, at least 0.1. Example: 0..2 and 3..5 become 0..2 and 2..4.
    /// </summary>
    private static void NormalizeSide(List<RetainingSoil> soils, double startDepth)
    {
        if (soils.Count == 0)
            return;
        double derinlik = Math.Max(0, startDepth);
        for (int i = 0; i < soils.Count; i++)
        {
            RetainingSoil soil = soils[i];
            soil.Normalize();
            double kalinlik = Math.Max(0.1, soil.BottomDepth - soil.TopDepth);
            soil.TopDepth = derinlik;
            soil.BottomDepth = derinlik + kalinlik;
            derinlik = soil.BottomDepth;
        }
    }

    /// <summary>
    /// Shoelace area and centroid. The cross-product sum is signed, and because the centroid
    /// divides by the same signed sum it comes out right in either vertex order; only the area is
    /// made positive. Fewer than three vertices give zeros, and a zero-area polygon gives the
    /// vertex average. Example: a unit square gives area 1 and centroid (0.5, 0.5).
    /// </summary>
    public static (double Area, double Cx, double Cy) PolygonAreaCentroid(IReadOnlyList<RPoint> points)
    {
        if (points.Count < 3)
            return (0, 0, 0);
        double alan2 = 0;
        double cx = 0;
        double cy = 0;
        for (int i = 0; i < points.Count; i++)
        {
            RPoint a = points[i];
            RPoint b = points[(i + 1) % points.Count];
            double capraz = a.X * b.Y - b.X * a.Y;
            alan2 += capraz;
            cx += (a.X + b.X) * capraz;
            cy += (a.Y + b.Y) * capraz;
        }
        if (Math.Abs(alan2) < 1e-10)
            return (0, points.Average(p => p.X), points.Average(p => p.Y));
        double alan = alan2 / 2;
        cx /= 3 * alan2;
        cy /= 3 * alan2;
        return (Math.Abs(alan), cx, cy);
    }

    /// <summary>
    /// Extreme coordinates of the polygon. When there is no polygon, a box from BaseWidth and
    /// Height is used, each at least 0.1.
    /// </summary>
    public static (double MinX, double MaxX, double MinY, double MaxY) WallBounds(RetainingWallAlternative wall)
    {
        if (wall.WallPolygon.Count == 0)
            return (0, Math.Max(0.1, wall.BaseWidth), 0, Math.Max(0.1, wall.Height));
        return (wall.WallPolygon.Min(p => p.X), wall.WallPolygon.Max(p => p.X),
            wall.WallPolygon.Min(p => p.Y), wall.WallPolygon.Max(p => p.Y));
    }

    /// <summary>
    /// Drawing extent covering the polygon, both ground lines, and two points at the profile bottom
    /// at the passive start and the retained end of ModelSpan.
    /// </summary>
    public static (double, double, double, double) Bounds(RetainingWallAlternative wall)
    {
        List<RPoint> noktalar = wall.WallPolygon.Concat(wall.RetainedGround).Concat(wall.PassiveGround).ToList();
        double ustY = WallTopY(wall);
        double profilD = ProfilDerinligi(wall);
        var aralik = ModelSpan(wall);
        noktalar.Add(new RPoint(aralik.Item3, ustY - profilD));
        noktalar.Add(new RPoint(aralik.Item2, ustY - profilD));
        if (noktalar.Count == 0)
            return (-2, 8, -2, 8);
        return (noktalar.Min(p => p.X), noktalar.Max(p => p.X), noktalar.Min(p => p.Y), noktalar.Max(p => p.Y));
    }

    /// <summary>
    /// Horizontal model span as (retained start, retained end, passive start, passive end). The
    /// retained side runs from the retained face to the ground's far end, or 10 m when the ground
    /// is missing or ends within 0.1 of the face. The passive side defaults to 7 m ending at 0.
    /// </summary>
    public static (double, double, double, double) ModelSpan(RetainingWallAlternative wall)
    {
        double arkaBas = RetainedFaceX(wall);
        double arkaSon = wall.RetainedGround.Count > 0 ? wall.RetainedGround.Max(p => p.X) : arkaBas + 10.0;
        if (arkaSon <= arkaBas + 0.1)
            arkaSon = arkaBas + 10.0;
        double onSon = wall.PassiveGround.Count > 0 ? wall.PassiveGround.Max(p => p.X) : 0;
        double onBas = wall.PassiveGround.Count > 0 ? wall.PassiveGround.Min(p => p.X) : onSon - 7;
        if (onSon <= onBas + 0.1)
            onBas = onSon - 7;
        return (arkaBas, arkaSon, onBas, onSon);
    }

    public static double Depth3D(RetainingWallAlternative wall)
    {
        return Math.Clamp(wall.SceneDepth3D, 1, 60);
    }

    /// <summary>
    /// Ground height at x by linear interpolation over the points, which are sorted by X on every
    /// call. Beyond either end, the end height is held. An empty line gives 0, and a single point
    /// gives its own height.
    /// </summary>
    public static double GroundYAt(IReadOnlyList<RPoint> ground, double x)
    {
        if (ground.Count == 0)
            return 0;
        if (ground.Count == 1)
            return ground[0].Y;
        List<RPoint> sirali = ground.OrderBy(p => p.X).ToList();
        if (x <= sirali[0].X)
            return sirali[0].Y;
        if (x >= sirali[sirali.Count - 1].X)
            return sirali[sirali.Count - 1].Y;
        for (int i = 0; i < sirali.Count - 1; i++)
        {
            RPoint a = sirali[i];
            RPoint b = sirali[i + 1];
            if (x < a.X || x > b.X)
                continue;
            double t = Math.Abs(b.X - a.X) < 1e-9 ? 0 : (x - a.X) / (b.X - a.X);
            return a.Y + (b.Y - a.Y) * t;
        }
        return sirali[sirali.Count - 1].Y;
    }

    /// <summary>
    /// Every vertex height plus the wall top and the passive ground level, rounded to 6 decimals so
    /// near-equal heights merge, in ascending order.
    /// </summary>
    public static List<double> KritikKotlar(RetainingWallAlternative wall)
    {
        double ustY = WallTopY(wall);
        var kotlar = new SortedSet<double>();
        foreach (RPoint p in wall.WallPolygon)
            kotlar.Add(Math.Round(p.Y, 6));
        kotlar.Add(Math.Round(ustY, 6));
        kotlar.Add(Math.Round(ustY - PassiveSurfaceDepth(wall), 6));
        return kotlar.ToList();
    }

    /// <summary>
    /// Merges adjacent bands from ZeminBantlari that touch and use the same soil, matched either by
    /// instance or by Name.
    /// </summary>
    public static List<(double, double, RetainingSoil)> ZeminBantlariBirlesik(RetainingWallAlternative wall)
    {
        var bantlar = new List<(double, double, RetainingSoil)>();
        foreach (var bant in ZeminBantlari(wall))
        {
            if (bantlar.Count > 0)
            {
                var son = bantlar[bantlar.Count - 1];
                if (Math.Abs(son.Item2 - bant.Item1) < 1e-6
                    && (ReferenceEquals(son.Item3, bant.Item3) || son.Item3.Name == bant.Item3.Name))
                {
                    bantlar[bantlar.Count - 1] = (son.Item1, bant.Item2, son.Item3);
                    continue;
                }
            }
            bantlar.Add(bant);
        }
        return bantlar;
    }

    /// <summary>
    /// Cuts each soil layer into bands (upper Y, lower Y, soil) at the critical heights, top band
    /// first, stopping at the profile bottom. Layers whose top lies at or below that bottom are
    /// skipped. If the last band ends above the bottom, the last soil fills the gap.
    /// </summary>
    public static List<(double, double, RetainingSoil)> ZeminBantlari(RetainingWallAlternative wall)
    {
        var bantlar = new List<(double, double, RetainingSoil)>();
        if (wall.Soils.Count == 0)
            return bantlar;
        double ustY = WallTopY(wall);
        double tabanY = ustY - ProfilDerinligi(wall);
        List<double> kotlar = KritikKotlar(wall);
        foreach (RetainingSoil soil in wall.Soils)
        {
            double ust = ustY - soil.TopDepth;
            double alt = ustY - soil.BottomDepth;
            if (ust <= tabanY + 1e-9)
                continue;
            if (alt < tabanY)
                alt = tabanY;
            List<double> aralar = kotlar.Where(k => k < ust - 1e-6 && k > alt + 1e-6).OrderByDescending(k => k).ToList();
            double bas = ust;
            foreach (double kot in aralar)
            {
                bantlar.Add((bas, kot, soil));
                bas = kot;
            }
            bantlar.Add((bas, alt, soil));
        }
        if (bantlar.Count > 0 && bantlar[bantlar.Count - 1].Item2 > tabanY + 1e-6)
            bantlar.Add((bantlar[bantlar.Count - 1].Item2, tabanY, wall.Soils[wall.Soils.Count - 1]));
        return bantlar;
    }

    /// <summary>
    /// The higher of the wall top and the retained ground's highest point.
    /// </summary>
    public static double EnUstKot(RetainingWallAlternative wall)
    {
        double ustY = WallTopY(wall);
        double zeminUst = wall.RetainedGround.Count > 0 ? wall.RetainedGround.Max(p => p.Y) : ustY;
        return Math.Max(ustY, zeminUst);
    }

    /// <summary>
    /// Polyline along one side of the wall from yAlt up to yUst. At each critical height inside the
    /// range it samples 1e-6 below and above, so a step shows as two points at nearly the same Y.
    /// Samples are clamped 1e-6 inside the range, while the stored Y is not clamped. An empty range
    /// gives a single point.
    /// </summary>
    public static List<RPoint> DuvarSiniri(RetainingWallAlternative wall, double yAlt, double yUst, bool onTaraf)
    {
        var sinir = new List<RPoint>();
        if (yUst <= yAlt + 2e-6)
        {
            double x = onTaraf ? PassiveBoundaryXAtY(wall, yAlt) : RetainedBoundaryXAtY(wall, yAlt);
            sinir.Add(new RPoint(x, yAlt));
            return sinir;
        }
        var yler = new List<double> { yAlt };
        foreach (double kot in KritikKotlar(wall).Where(k => k > yAlt + 1e-6 && k < yUst - 1e-6))
        {
            yler.Add(kot - 1e-6);
            yler.Add(kot + 1e-6);
        }
        yler.Add(yUst);
        foreach (double y in yler)
        {
            double yKirpik = Math.Clamp(y, yAlt + 1e-6, yUst - 1e-6);
            double x = onTaraf ? PassiveBoundaryXAtY(wall, yKirpik) : RetainedBoundaryXAtY(wall, yKirpik);
            sinir.Add(new RPoint(x, y));
        }
        return sinir;
    }

    /// <summary>
    /// Area in front of the wall between the passive ground and tavanY: from solX along the ground,
    /// up the front face to the top, across to the retained face, up to tavanY, and back to solX.
    /// </summary>
    public static List<RPoint> OnBoslukPoligonu(RetainingWallAlternative wall, double solX, double tavanY)
    {
        double ustY = WallTopY(wall);
        double zeminY = ustY - PassiveSurfaceDepth(wall);
        var poligon = new List<RPoint> { new RPoint(solX, zeminY) };
        poligon.AddRange(DuvarSiniri(wall, zeminY, ustY, true));
        poligon.Add(new RPoint(RetainedFaceX(wall), ustY));
        poligon.Add(new RPoint(RetainedFaceX(wall), tavanY));
        poligon.Add(new RPoint(solX, tavanY));
        return poligon;
    }

    /// <summary>
    /// Area over the retained ground between the retained face and sagX, up to tavanY, following
    /// the ground's vertices between those two X values. A missing ground line is treated as flat
    /// at the wall top.
    /// </summary>
    public static List<RPoint> ArkaBoslukPoligonu(RetainingWallAlternative wall, double sagX, double tavanY)
    {
        double x0 = RetainedFaceX(wall);
        var poligon = new List<RPoint>();
        List<RPoint> zemin;
        if (wall.RetainedGround.Count < 2)
        {
            zemin = new List<RPoint>
            {
                new RPoint(x0, WallTopY(wall)),
                new RPoint(sagX, WallTopY(wall))
            };
        }
        else
        {
            zemin = wall.RetainedGround.OrderBy(p => p.X).ToList();
        }
        poligon.Add(new RPoint(x0, GroundYAt(zemin, x0)));
        foreach (RPoint p in zemin.Where(p => p.X > x0 + 1e-9 && p.X < sagX - 1e-9))
            poligon.Add(p.Clone());
        poligon.Add(new RPoint(sagX, GroundYAt(zemin, sagX)));
        poligon.Add(new RPoint(sagX, tavanY));
        poligon.Add(new RPoint(x0, tavanY));
        return poligon;
    }

    /// <summary>
    /// Checks whether the active wedge reaches past the backfill. hd is the backfill height from
    /// the retained surface to the wall base, and nothing is checked below 0.05. The wedge width at
    /// the surface is hd / tan(45 + φ/2). The backfill width there is the minimum width plus hd /
    /// tan of the cut slope, clamped to 15..89°. Example: hd 4 and φ 30 give a wedge of 2.31; a
    /// minimum width of 0.5 with a 70° cut gives 1.96, so the wedge cuts.
    /// </summary>
    public static DolguKamaSonucu DolguKamaDenetimi(RetainingWallAlternative wall)
    {
        var bos = new DolguKamaSonucu(false, false, 0, 0, 0, 0, 0, false);
        if (!wall.HasBackfill || wall.WallPolygon.Count < 3)
            return bos;
        double tabanD = WallBaseDepth(wall);
        double hd = tabanD - Math.Max(0, wall.RetainedSurfaceDepth);
        if (hd <= 0.05)
            return bos;
        double phi = Math.Clamp(wall.Backfill.Phi, 0, 45);
        double rho = 45 + phi / 2;
        double kesimEgimi = Math.Clamp(wall.BackfillCutSlopeDeg, 15.0, 89);
        double kamaGenisligi = hd / Math.Tan(rho * Math.PI / 180.0);
        double dolguGenisligi = Math.Max(0, wall.BackfillMinWidth) + hd / Math.Tan(kesimEgimi * Math.PI / 180.0);
        bool kesiyor = kamaGenisligi > dolguGenisligi + 0.001;
        double ust = Math.Max(0, wall.RetainedSurfaceDepth);
        // Natural layers that overlap the wedge height. It takes the weakest φ among them and
        // notes whether any has a φ more than 0.5 below the backfill's without having cohesion
        // more than 0.5 above it.
        List<RetainingSoil> kamaZeminleri = wall.Soils
            .Where(z => z.BottomDepth > ust + 1e-6 && z.TopDepth < tabanD - 1e-6)
            .ToList();
        double enKucukPhi = kamaZeminleri.Count > 0 ? kamaZeminleri.Min(z => z.Phi) : phi;
        bool dahaZayif = kamaZeminleri.Any(z => z.Phi < wall.Backfill.Phi - 0.5 && z.Cohesion <= wall.Backfill.Cohesion + 0.5);
        return new DolguKamaSonucu(true, kesiyor, hd, rho, kamaGenisligi, dolguGenisligi, enKucukPhi, dahaZayif);
    }

    /// <summary>
    /// Empty string unless the wedge cuts into the natural ground. Otherwise both message texts are
    /// built with OrtakDil.Kultur and passed to OrtakDil.Sec, and the weaker-ground clause is added
    /// only when DogalDahaZayif is set.
    /// </summary>
    public static string DolguKamaUyarisi(RetainingWallAlternative wall)
    {
        DolguKamaSonucu b = DolguKamaDenetimi(wall);
        if (!b.Kesiyor)
            return "";
        CultureInfo ci = OrtakDil.Kultur;

        string F(double v) => v.ToString("0.00", ci);

        string tr = $"DAR DOLGU: aktif kama (ρ ≈ 45° + φ/2 = {b.Rho.ToString("0.#", ci)}°) yüzeyde {F(b.KamaGenisligi)} m genişlikte, seçilmiş dolgu ise {F(b.DolguGenisligi)} m — kama kazı şevini keserek doğal zemine giriyor. "
            + "İtki yalnız dolgu parametreleriyle hesaplandı"
            + (b.DogalDahaZayif ? "; kama içindeki doğal zemin dolgudan zayıf (φ = " + b.DogalPhiEnKucuk.ToString("0.#", ci) + "°) — itki AZ hesaplanmış olabilir" : "")
            + ". Dolgu genişliği/kazı şevi artırılmalı ya da itki karma kamayla (dolgu + doğal zemin) ayrıca denetlenmeli. (Yaklaşık denetim: eğimli arka yüzeyde kama daha geniştir.)";
        string en = $"NARROW BACKFILL: the active wedge (ρ ≈ 45° + φ/2 = {b.Rho.ToString("0.#", ci)}°) is {F(b.KamaGenisligi)} m wide at the surface, the selected backfill only {F(b.DolguGenisligi)} m — the wedge cuts the excavation slope and enters the natural ground. "
            + "Earth pressure was computed with the backfill parameters only"
            + (b.DogalDahaZayif ? "; the natural ground inside the wedge is weaker than the backfill (φ = " + b.DogalPhiEnKucuk.ToString("0.#", ci) + "°) — earth pressure may be UNDERESTIMATED" : "")
            + ". Increase the backfill width / excavation slope, or check the thrust separately with a mixed wedge (backfill + natural ground). (Approximate check: with a sloping backfill surface the wedge is wider.)";
        return OrtakDil.Sec(tr, en);
    }

    /// <summary>
    /// Backfill outline: up the back face from the base to the retained surface, along the ground
    /// to where the cut slope meets it, then down the cut line to the base. The cut line starts
    /// BackfillMinWidth behind the heel and rises at the cut angle. Empty without backfill or a
    /// polygon.
    /// </summary>
    public static List<RPoint> BackfillPolygon(RetainingWallAlternative wall)
    {
        var bos = new List<RPoint>();
        if (!wall.HasBackfill || wall.WallPolygon.Count < 3)
            return bos;
        double ustY = WallTopY(wall);
        double yuzeyUst = ustY - Math.Max(0, wall.RetainedSurfaceDepth);
        double baseY = ustY - WallBaseDepth(wall);
        double xHeel = RetainedBoundaryXAtY(wall, baseY);
        double kesimAci = Math.Clamp(wall.BackfillCutSlopeDeg, 15.0, 89) * Math.PI / 180.0;
        double tan = Math.Tan(kesimAci);
        double payMin = Math.Max(0, wall.BackfillMinWidth);

        double KesimX(double y) => xHeel + payMin + Math.Max(0, y - baseY) / tan;

        double OnX(double y)
        {
            if (y <= yuzeyUst + 1e-9)
                return RetainedBoundaryXAtY(wall, y);
            return RetainedBoundaryXAtY(wall, yuzeyUst);
        }

        double kesimUstY = yuzeyUst;
        double zeminUst = Math.Max(yuzeyUst, wall.RetainedGround.Count > 0 ? wall.RetainedGround.Max(p => p.Y) : yuzeyUst);

        // Positive while the cut line at height y is still below the ground.
        double Fark(double y) => GroundYAt(wall.RetainedGround, KesimX(y)) - y;

        // When the ground rises above the surface level, 40 bisection steps find the height where
        // the cut line meets the ground. If the cut line is still below the ground at the ground's
        // highest point, that height is used instead.
        if (zeminUst > yuzeyUst + 1e-6)
        {
            double alt = yuzeyUst;
            double ust = zeminUst;
            if (Fark(ust) > 0)
            {
                kesimUstY = ust;
            }
            else
            {
                for (int i = 0; i < 40; i++)
                {
                    double orta = (alt + ust) * 0.5;
                    if (Fark(orta) > 0)
                        alt = orta;
                    else
                        ust = orta;
                }
                kesimUstY = (alt + ust) * 0.5;
            }
        }
        var poligon = new List<RPoint>();
        foreach (RPoint p in DuvarSiniri(wall, baseY, yuzeyUst, false))
            poligon.Add(p);
        if (poligon.Count == 0)
        {
            for (int i = 0; i <= 24; i++)
            {
                double y = baseY + (ustY - baseY) * i / 24.0;
                poligon.Add(new RPoint(OnX(y), y));
            }
        }
        double kesimUstX = KesimX(kesimUstY);
        // Traces the ground in 12 steps from the back face at surface level to the cut top, so a
        // sloped surface is followed.
        if (kesimUstY > yuzeyUst + 1e-6)
        {
            double yuzeyX = RetainedBoundaryXAtY(wall, yuzeyUst);
            for (int i = 1; i <= 12; i++)
            {
                double x = yuzeyX + (kesimUstX - yuzeyX) * i / 12.0;
                poligon.Add(new RPoint(x, GroundYAt(wall.RetainedGround, x)));
            }
        }
        poligon.Add(new RPoint(kesimUstX, kesimUstY));
        for (int i = 24; i >= 0; i--)
        {
            double y = baseY + (yuzeyUst - baseY) * i / 24.0;
            // Skips samples above the cut top; when the cut top is at surface height, this drops
            // the duplicate of the cut top point.
            if (!(y > kesimUstY - 1e-9))
                poligon.Add(new RPoint(KesimX(y), y));
        }
        return poligon;
    }

    /// <summary>
    /// Reinforcement strips as (Y, start X, end X). The first lies half a spacing above the base,
    /// then one every spacing up to the top, each starting at the front face at its height.
    /// Example: height 6 with spacing 0.75 gives 8 strips from 0.375 to 5.625.
    /// </summary>
    public static List<(double, double, double)> BuildMseStrips(RetainingWallAlternative wall)
    {
        var seritler = new List<(double, double, double)>();
        if (wall.WallType != RetainingWallType.ReinforcedSoil || wall.WallPolygon.Count < 3)
            return seritler;
        var sinir = WallBounds(wall);
        double aralik = Math.Clamp(wall.MseStripVerticalSpacing, 0.2, 2);
        double boy = Math.Max(0.6, wall.MseStripLength);
        double y = sinir.Item3 + aralik * 0.5;
        while (y < sinir.Item4 - 1e-9)
        {
            double x = PassiveBoundaryXAtY(wall, y);
            seritler.Add((y, x, x + boy));
            y += aralik;
        }
        return seritler;
    }

    /// <summary>
    /// Facing panels stacked from the base at the panel height, with the last one cut at the top.
    /// Each is a quadrilateral that follows the front face with the facing thickness inward.
    /// </summary>
    public static List<RPoint[]> BuildMseFacing(RetainingWallAlternative wall)
    {
        var paneller = new List<RPoint[]>();
        if (wall.WallType != RetainingWallType.ReinforcedSoil || wall.WallPolygon.Count < 3)
            return paneller;
        var sinir = WallBounds(wall);
        double panelH = Math.Clamp(wall.MseFacingHeight, 0.2, 5);
        double kalinlik = Math.Clamp(wall.MseFacingThickness, 0.05, 1);
        double y = sinir.Item3;
        while (y < sinir.Item4 - 1e-9)
        {
            double ustY = Math.Min(y + panelH, sinir.Item4);
            double altX = PassiveBoundaryXAtY(wall, y);
            double ustX = PassiveBoundaryXAtY(wall, ustY);
            paneller.Add(new[]
            {
                new RPoint(altX, y),
                new RPoint(altX + kalinlik, y),
                new RPoint(ustX + kalinlik, ustY),
                new RPoint(ustX, ustY)
            });
            y += panelH;
        }
        return paneller;
    }

    /// <summary>
    /// Base width by wall case. A stone wall with a concrete base uses the full horizontal extent.
    /// A stone StoneKgm polygon with at least five vertices uses the last vertex X minus the first,
    /// heel minus toe. Otherwise a sloped base edge longer than 0.1 gives its horizontal run.
    /// Failing all of these, it uses the widest spread of vertices that share one height.
    /// </summary>
    public static double BaseWidthFromPolygon(RetainingWallAlternative wall)
    {
        if (wall.WallPolygon.Count < 2)
            return Math.Max(0.1, wall.BaseWidth);
        if (wall.HasConcreteBase && wall.WallType == RetainingWallType.Stone)
            return Math.Max(0.1, wall.WallPolygon.Max(p => p.X) - wall.WallPolygon.Min(p => p.X));
        if (wall.WallType == RetainingWallType.Stone && wall.Template == RetainingTemplate.StoneKgm && wall.WallPolygon.Count >= 5)
            return Math.Max(0.1, wall.WallPolygon[wall.WallPolygon.Count - 1].X - wall.WallPolygon[0].X);
        (RPoint, RPoint)? kenar = TabanKenari(wall);
        if (kenar.HasValue)
        {
            var (on, arka) = kenar.Value;
            if (Math.Abs(on.Y - arka.Y) > 1e-6 && arka.X - on.X > 0.1)
                return arka.X - on.X;
        }
        List<double> kotlar = wall.WallPolygon.Select(p => Math.Round(p.Y, 6)).Distinct().OrderBy(v => v).ToList();
        var genislikler = new List<(double, double)>();
        foreach (double y in kotlar)
        {
            List<double> xler = wall.WallPolygon.Where(p => Math.Abs(p.Y - y) < 1e-6).Select(p => p.X).ToList();
            if (xler.Count >= 2)
                genislikler.Add((y, xler.Max() - xler.Min()));
        }
        if (genislikler.Count == 0)
            return Math.Max(0.1, wall.WallPolygon.Max(p => p.X) - wall.WallPolygon.Min(p => p.X));
        double enGenis = genislikler.Max(x => x.Item2);
        return Math.Max(0.1, genislikler.First(x => x.Item2 > enGenis - 1e-6).Item2);
    }

    /// <summary>
    /// Top of the base slab. RC walls add the key depth and base thickness to the lowest Y, stone
    /// walls with a concrete base add the base thickness, and all other walls use the lowest Y.
    /// </summary>
    public static double PlakUstY(RetainingWallAlternative wall)
    {
        var sinir = WallBounds(wall);
        if (wall.WallType == RetainingWallType.ReinforcedConcrete)
            return sinir.Item3 + (wall.HasBaseKey ? Math.Max(0, wall.BaseKeyDepth) : 0) + Math.Max(0, wall.BaseThickness);
        if (wall.WallType == RetainingWallType.Stone && wall.HasConcreteBase)
            return sinir.Item3 + Math.Max(0, wall.ConcreteBaseThickness);
        return sinir.Item3;
    }

    /// <summary>
    /// Empty list when no buttress applies.
    /// </summary>
    public static List<RPoint> PayandaPoligonu(RetainingWallAlternative wall, bool onde)
    {
        return Payanda(wall, onde)?.Poligon ?? new List<RPoint>();
    }

    /// <summary>
    /// Spacing between buttress panels: the larger spacing when both sides have buttresses and 0
    /// when neither has; each spacing used is at least 0.5.
    /// </summary>
    public static double PayandaPanelAraligi(RetainingWallAlternative wall)
    {
        if (wall.HasRearButtress && wall.HasFrontButtress)
            return Math.Max(0.5, Math.Max(wall.RearButtressSpacing, wall.FrontButtressSpacing));
        if (wall.HasRearButtress)
            return Math.Max(0.5, wall.RearButtressSpacing);
        if (wall.HasFrontButtress)
            return Math.Max(0.5, wall.FrontButtressSpacing);
        return 0;
    }

    /// <summary>
    /// Buttress outline for one side of an RC stem, or null. Its top lies on the stem face at the
    /// set depth, at least 0.2 above the slab. Its root is on the face at slab level, and its tip
    /// is on the slab, projecting at least 0.12 in front or 0.15 behind while staying 0.06 inside
    /// the wall's extent. A projection under 0.02 gives null.
    /// </summary>
    public static PayandaGeometri Payanda(RetainingWallAlternative wall, bool onde)
    {
        if (wall.WallType != RetainingWallType.ReinforcedConcrete || wall.WallPolygon.Count < 3)
            return null;
        if (onde ? !wall.HasFrontButtress : !wall.HasRearButtress)
            return null;
        var sinir = WallBounds(wall);
        double ustY = WallTopY(wall);
        double plakUstY = PlakUstY(wall);
        double azamiUstDerinlik = Math.Max(0, ustY - plakUstY - 0.2);
        double payandaUstY = ustY - Math.Clamp(onde ? wall.FrontButtressTopDepth : wall.RearButtressTopDepth, 0, azamiUstDerinlik);
        if (payandaUstY <= plakUstY + 1e-6)
            return null;
        double kokX, ustGovdeX, ucX;
        if (onde)
        {
            kokX = PassiveBoundaryXAtY(wall, plakUstY + 0.0001);
            ustGovdeX = PassiveBoundaryXAtY(wall, Math.Max(plakUstY + 0.0001, payandaUstY - 1e-6));
            ucX = Math.Max(sinir.Item1 + 0.06, kokX - Math.Max(0.12, wall.FrontButtressProjection));
            if (kokX - ucX < 0.02)
                return null;
        }
        else
        {
            kokX = RetainedBoundaryXAtY(wall, plakUstY + 0.0001);
            ustGovdeX = RetainedBoundaryXAtY(wall, Math.Max(plakUstY + 0.0001, payandaUstY - 1e-6));
            ucX = Math.Min(sinir.Item2 - 0.06, kokX + Math.Max(0.15, wall.RearButtressProjection));
            if (ucX - kokX < 0.02)
                return null;
        }
        var ust = new RPoint(ustGovdeX, payandaUstY);
        var uc = new RPoint(ucX, plakUstY);
        var kok = new RPoint(kokX, plakUstY);
        RPoint ustUc = ust;
        RPoint altUc = uc;
        // Connection zone: a horizontal bench from the top and a vertical tab at the tip, each at
        // least PayandaUcEnAz and limited to leave 0.05 of the buttress. Both points start as the
        // same objects as the top and tip, so the ReferenceEquals checks below add only the ones
        // that were replaced.
        if (onde ? wall.FrontButtressBaglantiBolgesi : wall.RearButtressBaglantiBolgesi)
        {
            double yon = onde ? -1 : 1;
            double basamak = Math.Clamp(
                Math.Max(RetainingWallAlternative.PayandaUcEnAz, onde ? wall.FrontButtressBasamakGenisligi : wall.RearButtressBasamakGenisligi),
                0, Math.Max(0, (ucX - ustGovdeX) * yon - 0.05));
            double tab = Math.Clamp(
                Math.Max(RetainingWallAlternative.PayandaUcEnAz, onde ? wall.FrontButtressTabYuksekligi : wall.RearButtressTabYuksekligi),
                0, Math.Max(0, payandaUstY - plakUstY - 0.05));
            if (basamak > 1e-6)
                ustUc = new RPoint(ustGovdeX + yon * basamak, payandaUstY);
            if (tab > 1e-6)
                altUc = new RPoint(ucX, plakUstY + tab);
        }
        var poligon = new List<RPoint> { ust };
        if (!ReferenceEquals(ustUc, ust))
            poligon.Add(ustUc);
        if (!ReferenceEquals(altUc, uc))
            poligon.Add(altUc);
        poligon.Add(uc);
        poligon.Add(kok);
        return new PayandaGeometri(onde, poligon, ust, ustUc, altUc, uc, kok);
    }

    public static List<RPoint> YukAzaltmaPoligonu(RetainingWallAlternative wall)
    {
        return RetainingUcBoyutAg.YukAzaltmaPoligonu(wall);
    }

    /// <summary>
    /// Horizontal drawing range: 2 left of the wall, and on the right 1.5 wall heights past it,
    /// widened to reach 1 past the backfill and relief slab outlines.
    /// </summary>
    public static (double, double) CizimYatayKirpma(RetainingWallAlternative wall)
    {
        var sinir = WallBounds(wall);
        double yukseklik = Math.Max(0.5, WallTopY(wall) - sinir.Item3);
        double sagX = sinir.Item2 + 1.5 * yukseklik;
        if (wall.HasBackfill)
        {
            List<RPoint> dolgu = BackfillPolygon(wall);
            if (dolgu.Count > 0)
                sagX = Math.Max(sagX, dolgu.Max(q => q.X) + 1);
        }
        List<RPoint> plaka = YukAzaltmaPoligonu(wall);
        if (plaka.Count > 0)
            sagX = Math.Max(sagX, plaka.Max(q => q.X) + 1);
        return (sinir.Item1 - 2, sagX);
    }

    /// <summary>
    /// Clips a polyline to x0..x1 segment by segment, cutting each segment at the parameter where
    /// it leaves the strip. Segments entirely outside are dropped, and a point equal to the last
    /// kept point is skipped. Surviving pieces are joined in order, which gives one line for input
    /// sorted by X, as the callers here pass.
    /// </summary>
    public static List<RPoint> YatayKirp(IReadOnlyList<RPoint> pts, double x0, double x1)
    {
        var sonuc = new List<RPoint>();

        void Ekle(RPoint q)
        {
            if (sonuc.Count != 0
                && !(Math.Abs(sonuc[sonuc.Count - 1].X - q.X) > 1e-9)
                && !(Math.Abs(sonuc[sonuc.Count - 1].Y - q.Y) > 1e-9))
                return;
            sonuc.Add(q);
        }

        for (int i = 0; i + 1 < pts.Count; i++)
        {
            RPoint a = pts[i];
            RPoint b = pts[i + 1];
            double t0 = 0;
            double t1 = 1;
            double dx = b.X - a.X;
            if (Math.Abs(dx) < 1e-12)
            {
                if (a.X < x0 - 1e-9 || a.X > x1 + 1e-9)
                    continue;
            }
            else
            {
                double ta = (x0 - a.X) / dx;
                double tb = (x1 - a.X) / dx;
                t0 = Math.Max(t0, Math.Min(ta, tb));
                t1 = Math.Min(t1, Math.Max(ta, tb));
                if (t0 > t1 + 1e-12)
                    continue;
            }
            Ekle(new RPoint(a.X + (b.X - a.X) * t0, a.Y + (b.Y - a.Y) * t0));
            Ekle(new RPoint(a.X + (b.X - a.X) * t1, a.Y + (b.Y - a.Y) * t1));
        }
        return sonuc;
    }

    /// <summary>
    /// Passive ground from solX to the right, extended flat to the front face at ground level if it
    /// stops short. A single remaining point gets a partner at solX so that a segment is drawn.
    /// </summary>
    public static List<RPoint> OnZeminCizgisi(RetainingWallAlternative wall, double solX)
    {
        List<RPoint> sirali = wall.PassiveGround.OrderBy(q => q.X).ToList();
        if (sirali.Count == 0)
            return sirali;
        List<RPoint> cizgi = YatayKirp(sirali, solX, double.MaxValue);
        if (cizgi.Count == 0)
            return cizgi;
        RPoint son = cizgi[cizgi.Count - 1];
        if (wall.WallPolygon.Count >= 3)
        {
            double duvarX = PassiveBoundaryXAtY(wall, son.Y - 1e-6);
            if (duvarX > son.X + 1e-6)
                cizgi.Add(new RPoint(duvarX, son.Y));
        }
        if (cizgi.Count == 1)
            cizgi.Insert(0, new RPoint(solX, son.Y));
        return cizgi;
    }

    /// <summary>
    /// Retained ground, clipped so it ends at sagX.
    /// </summary>
    public static List<RPoint> ArkaZeminCizgisi(RetainingWallAlternative wall, double sagX)
    {
        return YatayKirp(wall.RetainedGround.OrderBy(q => q.X).ToList(), double.MinValue, sagX);
    }

    /// <summary>
    /// Evenly spaced buttress axes, centred in a panel. The count is the length over the spacing,
    /// rounded, and is reduced until the span fits 0.2 inside the length. Example: 10 m at 3 m
    /// gives 3 axes at 2, 5 and 8; 6 m at 3 m gives 1.5 and 4.5. Returns nothing when the length or
    /// spacing is 0.1 or less.
    /// </summary>
    public static List<double> PayandaAkslari(double anoBoyuM, double aralikM)
    {
        var akslar = new List<double>();
        if (anoBoyuM <= 0.1 || aralikM <= 0.1)
            return akslar;
        int adet = Math.Max(1, (int)Math.Round(anoBoyuM / aralikM));
        while (adet > 1 && (adet - 1) * aralikM > anoBoyuM - 0.2)
            adet--;
        double bas = (anoBoyuM - (adet - 1) * aralikM) / 2;
        for (int i = 0; i < adet; i++)
            akslar.Add(bas + i * aralikM);
        return akslar;
    }
}
