/*
 * Scans each descending ground segment as an infinite slope and returns the lowest factor of
 * safety found, the depth where it occurs and whether that depth is shallow next to the segment.
 * For each segment, 24 depths are sampled below the segment's midpoint. Each depth uses the soil
 * layer found there and the water level at the same x. Resistance is cohesion plus friction on the
 * normal weight left after pore pressure. Driving force is the downslope weight component plus kh
 * times the normal component, with kh zero in the static case. The result stays NaN when no
 * segment or depth gives a usable ratio.
 */
namespace Renvefen.Core
{
public static class InfiniteSlope
{
    public static (double Fs, double Depth, bool DepthUnbounded) Minimum(
        SlopeModel model, AnalysisCase analysisCase)
    {
        double bestFs = double.NaN;
        double bestDepth = double.NaN;
        bool unbounded = false;
        double kh = analysisCase == AnalysisCase.Static ? 0 : model.Seismic.Kh;

        for (int Say = 0; Say < model.GroundSurface.Count - 1; Say++)
        {
            Pt A = model.GroundSurface.Points[Say];
            Pt B = model.GroundSurface.Points[Say + 1];
            // Angle in radians from the two points, positive where the ground drops from A to B;
            // segments at or below 0.02 rad are skipped.
            double SinBeta = System.Math.Atan2(A.Y - B.Y, B.X - A.X);
            if (SinBeta <= 0.02) continue;
            double Mx = (A.X + B.X) / 2;
            double Y = model.GroundSurface.YAt(Mx);
            // Half the vertical drop of the segment sets the deepest sampled depth; a drop of 4
            // gives depths 4/24·2 up to 2.
            double Eğim = (A.Y - B.Y) / 2;
            double Uzunluk = System.Math.Sqrt((B.X - A.X) * (B.X - A.X) + (A.Y - B.Y) * (A.Y - B.Y));
            if (Eğim < 0.05) continue;
            for (int k = 1; k <= 24; k++)
            {
                double z = Eğim * k / 24.0;
                double Derinlik = Y - z;
                int i = model.LayerIndexAt(Mx, Derinlik);
                // A negative index means no layer at that point, so that depth is skipped.
                if (i < 0) continue;
                var katman = model.Layers[i];
                double WT = model.Water.LevelAt(Mx, model.GroundSurface);
                // A negative-infinity level stands for no water, and the point is wet only when
                // the water is above it.
                bool Islak = !double.IsNegativeInfinity(WT) && WT > Derinlik;
                double Y2 = Islak ? katman.SaturatedUnitWeight : katman.UnitWeight;
                double Su = Islak ? (WT - Derinlik) * model.Water.WaterUnitWeight * System.Math.Cos(SinBeta) * System.Math.Cos(SinBeta) : 0;
                double Weight = Y2 * z * System.Math.Cos(SinBeta) * System.Math.Cos(SinBeta);
                double Varphi = System.Math.Tan(katman.EffectiveFrictionAngle * System.Math.PI / 180);
                // Max(0, ...) keeps pore pressure above the normal weight from producing negative
                // friction.
                double Subytn = katman.EffectiveCohesion + System.Math.Max(0, Weight - Su) * Varphi;
                double Itici = Y2 * z * System.Math.Sin(SinBeta) * System.Math.Cos(SinBeta)
                    + kh * Y2 * z * System.Math.Cos(SinBeta) * System.Math.Cos(SinBeta);
                // Near-zero driving force is skipped so the ratio below never divides by about
                // zero.
                if (Itici <= 1e-9) continue;
                double Şartlar = Subytn / Itici;
                if (double.IsNaN(bestFs) || Şartlar < bestFs)
                {
                    bestFs = Şartlar;
                    bestDepth = z;
                    // A length of 20 over a depth of 1.5 gives 13.3, so the depth counts as
                    // unbounded.
                    unbounded = Uzunluk / System.Math.Max(z, 1e-6) >= 10;
                }
            }
        }

        return (bestFs, bestDepth, unbounded);
    }
}
}
