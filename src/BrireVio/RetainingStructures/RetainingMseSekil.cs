/*
 * Lays out a report figure that puts a retaining wall's cross-section either beside or above a
 * chart. KesitSinirlari builds a padded world bounding box from the wall polygon and the MSE
 * strips. RaporDuzeni uses that box's aspect ratio to choose a side-by-side or stacked arrangement
 * and sizes both boxes. It then calls Sigdir to fit the section at a single scale and packs the
 * result into a RetainingMseSekilDuzeni, whose SX and SY map world coordinates to pixels.
 * NumaraAdimi and EkranYaziCarpani derive a label step and a text scale from that layout.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BrireVio.RetainingStructures
{
    /// <summary>
    /// Immutable layout result: MinX to MaxY are the padded world bounds, and K is the
    /// pixels-per-world-unit scale that SX and SY share.
    /// </summary>
    public sealed record RetainingMseSekilDuzeni(
        int En,
        int Boy,
        bool YanYana,
        MseKutu KesitKutusu,
        MseKutu KesitKullanilan,
        MseKutu GrafikKutusu,
        double MinX,
        double MaxX,
        double MinY,
        double MaxY,
        double K)
    {
        public double DolulukOrani =>
            KesitKutusu.Alan > 0
                ? KesitKullanilan.Alan / KesitKutusu.Alan
                : 0;

        /// <summary>
        /// Multiplying through a double keeps En times Boy from overflowing int, and a zero or
        /// negative canvas size yields 0.
        /// </summary>
        public double TuvalPayi =>
            En <= 0 || Boy <= 0
                ? 0
                : KesitKullanilan.Alan / (En * (double)Boy);

        public double SX(double x)
            => KesitKullanilan.X + (x - MinX) * K;

        /// <summary>
        /// Measures up from the Alt edge of the used box, so a larger world y gives a smaller
        /// screen y.
        /// </summary>
        public double SY(double y)
            => KesitKullanilan.Alt - (y - MinY) * K;
    }

    public static class RetainingMseSekil
    {
        public const int VarsayilanEn = 1600;
        public const double UstPay = 76;
        public const double AltPay = 72;
        public const double NoSutunu = 56;

        private const double SagPay = 34;
        private const double Ara = 56;
        private const double GrafikMinEn = 560;
        private const double StackGrafikBoy = 520;

        public static (double MinX, double MaxX, double MinY, double MaxY)
            KesitSinirlari(RetainingWallAlternative wall)
        {
            // The bounds start inverted so the first finite point sets all four; if no point
            // arrives they stay inverted and trigger the fallback below.
            var minX = double.MaxValue;
            var maxX = double.MinValue;
            var minY = double.MaxValue;
            var maxY = double.MinValue;

            void Kapsa(double x, double y)
            {
                // NaN or infinite coordinates are skipped so they cannot spoil the box.
                if (!double.IsFinite(x) || !double.IsFinite(y))
                    return;

                minX = Math.Min(minX, x);
                maxX = Math.Max(maxX, x);
                minY = Math.Min(minY, y);
                maxY = Math.Max(maxY, y);
            }

            foreach (var p in wall.WallPolygon)
                Kapsa(p.X, p.Y);

            foreach (var (y, x1, x2) in
                     RetainingGeometry.BuildMseStrips(wall))
            {
                Kapsa(x1, y);
                Kapsa(x2, y);
            }

            if (minX > maxX || minY > maxY)
            {
                var (gMinX, gMaxX, gMinY, gMaxY) =
                    RetainingGeometry.Bounds(wall);

                minX = gMinX;
                maxX = gMaxX;
                minY = gMinY;
                maxY = gMaxY;
            }

            // Pads each side by 3% of the span with a 0.1 floor: a span of 10 pads 0.3, and a span
            // of 2 pads 0.1.
            var padX = Math.Max(0.1, (maxX - minX) * 0.03);
            var padY = Math.Max(0.1, (maxY - minY) * 0.03);

            return (
                minX - padX,
                maxX + padX,
                minY - padY,
                maxY + padY);
        }

        public static (MseKutu Kutu, double K) Sigdir(
            MseKutu kutu,
            double minX,
            double maxX,
            double minY,
            double maxY)
        {
            // The 1e-6 floor keeps a degenerate span from dividing by zero.
            var gw = Math.Max(1e-6, maxX - minX);
            var gh = Math.Max(1e-6, maxY - minY);

            // One scale for both axes keeps proportions; a 400x300 box and a 10x5 span give k =
            // min(40, 60) = 40, a 400x200 result centered 50 down.
            var k = Math.Min(kutu.W / gw, kutu.H / gh);

            var w = gw * k;
            var h = gh * k;

            return
            (
                new MseKutu(
                    kutu.X + (kutu.W - w) / 2,
                    kutu.Y + (kutu.H - h) / 2,
                    w,
                    h),
                k
            );
        }

        public static RetainingMseSekilDuzeni RaporDuzeni(
            RetainingWallAlternative wall,
            int en = VarsayilanEn)
        {
            var (minX, maxX, minY, maxY) = KesitSinirlari(wall);

            var spanX = Math.Max(1e-6, maxX - minX);
            var spanY = Math.Max(1e-6, maxY - minY);

            var aspect = spanY / spanX;

            // Sections at least 0.8 as tall as wide go beside the chart, and flatter ones are
            // stacked above it.
            var uygunSutun = aspect >= 0.80;

            var left = 70.0;

            // With the default width of 1600, inner is 1600 - 70 - 34 = 1496.
            var inner =
                en - left - SagPay;

            MseKutu kesitKutusu;
            MseKutu grafikKutusu;

            double k;

            int boy;

            if (uygunSutun)
            {
                // At an inner width of 1496, max(240, 880) = 880, and the 0.62 cap (927.52) keeps
                // 880; at aspect 2 the height clamps to 1250, so the width drops to 625.
                var kesitEn =
                    Math.Max(
                        240,
                        inner - Ara - GrafikMinEn);

                kesitEn =
                    Math.Min(
                        kesitEn,
                        inner * 0.62);

                var grafikH =
                    Math.Clamp(
                        kesitEn * aspect,
                        GrafikMinEn,
                        1250);

                kesitEn =
                    Math.Min(
                        kesitEn,
                        grafikH / aspect);

                kesitKutusu =
                    new MseKutu(
                        left,
                        UstPay,
                        kesitEn,
                        grafikH);

                var gx =
                    left + kesitEn + Ara;

                // The chart takes the width right of gx with a floor of 448; for a section width
                // of 880 at 1600 that is 560.
                grafikKutusu =
                    new MseKutu(
                        gx,
                        UstPay,
                        Math.Max(
                            448,
                            en - SagPay - gx),
                        grafikH);
            }
            else
            {
                var kesitEn = inner;

                // For example, aspect 0.5 gives a height of 748, and the chart then starts at 76 +
                // 748 + 72 = 896.
                var kesitH =
                    Math.Clamp(
                        kesitEn * aspect,
                        320,
                        1200);

                kesitKutusu =
                    new MseKutu(
                        left,
                        UstPay,
                        kesitEn,
                        kesitH);

                grafikKutusu =
                    new MseKutu(
                        left,
                        UstPay + kesitH + AltPay,
                        inner,
                        StackGrafikBoy);
            }

            var (kesitKullanilan, k2) =
                Sigdir(
                    kesitKutusu,
                    minX,
                    maxX,
                    minY,
                    maxY);

            k = k2;

            // Canvas height is the larger Alt of the two boxes plus AltPay, rounded up.
            boy =
                (int)Math.Ceiling(
                    Math.Max(
                        kesitKutusu.Alt,
                        grafikKutusu.Alt)
                    + AltPay);

            return new RetainingMseSekilDuzeni(
                en,
                boy,
                uygunSutun,
                kesitKutusu,
                kesitKullanilan,
                grafikKutusu,
                minX,
                maxX,
                minY,
                maxY,
                k);
        }

        public static int NumaraAdimi(
            RetainingMseSekilDuzeni d,
            IReadOnlyList<(double Y, double X1, double X2)>
                seritler)
        {
            // Only the first two strips are compared: at a spacing of 0.5 and K = 40 they lie 20
            // pixels apart, which is under 24, so the step is 2.
            if (seritler.Count > 1 &&
                Math.Abs((seritler[1].Y - seritler[0].Y) * d.K) < 24)
            {
                return 2;
            }

            return 1;
        }

        public static float EkranYaziCarpani(double en, double boy)
        {
            // A 900x480 canvas gives 1.0, while 1600x1000 gives min(1.78, 2.08), which is clamped
            // to 1.6.
            return (float)Math.Clamp(
                Math.Min(en / 900.0, boy / 480.0),
                1.0,
                1.6);
        }
    }
}
