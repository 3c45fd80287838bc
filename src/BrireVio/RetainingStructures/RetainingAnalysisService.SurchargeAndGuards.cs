/*
 * Computes the horizontal thrust of strip, line and point surcharges on a retaining wall, and
 * where it acts, by midpoint integration over depth. It also holds small numeric guards and a soil
 * classification helper. SurchargeHorizontalResultant takes the load, wall height, load depth, an
 * optional section level, a horizontal shift of the virtual plane and an optional cap. The shift
 * has the meaning SursarjSanalDuzlemKaydirmasi returns and the cap the meaning SursarjKaSiniri
 * returns. The guards clamp angles, sines, ratios and positive values so later formulas avoid
 * division by zero and infinities.
 */
using System;
using System.Linq;

namespace BrireVio.RetainingStructures;

public static partial class RetainingAnalysisService
{
    /// <summary>Sürşarj yükünün (şerit, çizgi, nokta) yatay itki bileşkesini ve kesit tabanından ölçülen
    /// etki yüksekliğini derinlik boyunca sayısal integralle hesaplar.</summary>
    private static (double Force, double MomentArm) SurchargeHorizontalResultant(
        RetainingSurcharge load, double H, double zYuk,
        double? zKesit = null, double xKaydir = 0.0, double kaUst = double.PositiveInfinity)
    {
        // Negative loads count as zero. zY is the loaded height above the base, and zMax is the
        // integration depth from the load down to the section, never below H; for example H=6,
        // zYuk=1, zKesit=4 gives zY=5 and zMax=3.
        double q = Math.Max(0.0, load.Value);
        double derinlik = Math.Max(0.0, zYuk);
        double zY = H - derinlik;
        double kesit = zKesit ?? H;
        double zMax = Math.Min(kesit, H) - derinlik;
        if (q <= 1e-9 || zY <= 0.05 || zMax <= 0.05) return (0.0, 0.0);

        // A shift that moves the plane past the load edge makes dx negative: point and line loads
        // are then dropped, while a strip is trimmed, e.g. Distance=1, shift=1.5, Width=3 gives
        // dx=0 and width 2.5.
        double dx = load.Distance - Math.Max(0.0, xKaydir);
        double width = load.Width;
        if (dx < 0.0)
        {
            if (load.Type != RetainingLoadType.Strip) return (0.0, 0.0);
            width += dx;
            dx = 0.0;
            if (width <= 0.05) return (0.0, 0.0);
        }
        // Floors of 5 cm keep the angles and ratios defined, and da, the offset relative to zY,
        // picks each formula branch at 0.4.
        double a = Math.Max(0.05, dx);
        double b = Math.Max(0.05, width);
        double da = a / zY;

        double ka = 0.0, moment = 0.0;
        const int n = 160;
        // 160 equal slices, each evaluated at its mid-depth.
        double dz = zMax / n;
        for (int i = 0; i < n; i++)
        {
            double z = (i + 0.5) * dz;
            double dKa;
            switch (load.Type)
            {
                case RetainingLoadType.Strip:
                {
                    // Angles from the vertical to the near and far strip edges at depth z; dPsi is
                    // the angle the strip subtends and phi its mean.
                    double zu = Math.Atan2(a, z), zl = Math.Atan2(a + b, z);
                    double dPsi = zl - zu, phi = 0.5 * (zu + zl);
                    // Ka_x = w/π·[(zl−zu)−sin(zl−zu)·cos(2φ)]
                    dKa = 1.0 * q / Math.PI * (dPsi - Math.Sin(dPsi) * Math.Cos(2 * phi));
                    break;
                }
                case RetainingLoadType.Line:
                {
                    double rX = z / zY;
                    // At da of 0.4 or less the expression uses 0.16, which is 0.4², instead of
                    // da².
                    dKa = (da > 0.4)
                        ? 2.0 * q / (Math.PI * zY) * (da * da * rX) / Math.Pow(da * da + rX * rX, 2.0)
                        : (q / zY) * 0.1015 * 1.0 * rX / Math.Pow(0.16 + rX * rX, 2.0);
                    break;
                }
                case RetainingLoadType.Point:
                {
                    double rX = z / zY;
                    dKa = (da > 0.4)
                        ? 0.885 * q / (zY * zY) * (da * da * rX * rX) / Math.Pow(da * da + rX * rX, 3.0)
                        : 0.14 * q / (zY * zY) * (rX * rX) / Math.Pow(0.16 + rX * rX, 3.0);
                    break;
                }
                default:
                    dKa = 0.0;
                    break;
            }
            // Negative ordinates are dropped; the cap applies only when kaUst is finite, and line
            // and point caps only below 5 cm, because z divides them.
            dKa = Math.Max(0.0, dKa);
            if (double.IsFinite(kaUst))
            {
                if (load.Type == RetainingLoadType.Strip)
                    dKa = Math.Min(dKa, kaUst * q);
                else if (load.Type == RetainingLoadType.Line && z > 0.05)
                    dKa = Math.Min(dKa, kaUst * 2.0 * q / (Math.PI * z));
                else if (load.Type == RetainingLoadType.Point && z > 0.05)
                    dKa = Math.Min(dKa, kaUst * 3.0 * q / (2.0 * Math.PI * z * z));
            }
            // ka sums force, not a coefficient; moment uses each slice's height above the section,
            // kesit minus its depth.
            ka += dKa * dz;
            moment += dKa * dz * (kesit - (derinlik + z));
        }
        // With no force the arm falls back to a third of zMax.
        return (ka, ka <= 1e-9 ? zMax / 3.0 : moment / ka);
    }

    /// <summary>Sürşarj hesabında sanal düzlemin tutulan yüzeye göre yatay kaydırması: betonarme ve donatılı
    /// zemin duvarlarda en alt kottaki tutulan zemin sınırı ile tutulan yüz arasındaki mesafe; diğer tiplerde sıfır.</summary>
    public static double SursarjSanalDuzlemKaydirmasi(RetainingWallAlternative wall)
    {
        bool krimGeriDolgudan = wall.WallType == RetainingWallType.ReinforcedConcrete
            || wall.WallType == RetainingWallType.ReinforcedSoil;
        // Only the two wall types with at least three polygon vertices get a shift; the boundary
        // is read just above the lowest vertex and a negative gap counts as zero.
        if (!krimGeriDolgudan || wall.WallPolygon.Count < 3) return 0.0;
        double rY = wall.WallPolygon.Min(p => p.Y);
        double rX = RetainingGeometry.RetainedBoundaryXAtY(wall, rY + 1e-6);
        return Math.Max(0.0, rX - RetainingGeometry.RetainedFaceX(wall));
    }

    /// <summary>Sürşarj yatay katsayısının üst sınırı: en üstteki tutulan zemin tabakasının φ'sinden
    /// Ka = tan²(45−φ/2); tabaka yoksa sınır yok.</summary>
    private static double SursarjKaSiniri(RetainingWallAlternative wall)
    {
        // The top layer has the smallest of its two depths; with no layer the cap is infinite and
        // so unused.
        var dolgu = wall.RetainedSoils.OrderBy(t => Math.Min(t.TopDepth, t.BottomDepth)).FirstOrDefault();
        if (dolgu == null) return double.PositiveInfinity;
        // φ is clamped to 0–60°; φ=30 gives tan(30°)² ≈ 0.333.
        double pas = Math.Tan((45.0 - Math.Clamp(dolgu.Phi, 0.0, 60.0) / 2.0) * Math.PI / 180.0);
        return pas * pas;
    }

    private static double ClampAngle(double a)
    {
        return Math.Clamp(a, 0.0, 55.0);
    }

    private static double SafeSin(double a)
    {
        double s = Math.Sin(a);
        // Near-zero sines become 1e-8 with the same sign, and an exact zero becomes positive.
        return Math.Abs(s) < 1e-8 ? Math.CopySign(1e-8, s == 0.0 ? 1.0 : s) : s;
    }

    private static double SafeRatio(double n, double d)
    {
        return d == 0.0 ? 0.0 : n / d;
    }

    private static double SafePositive(double x)
    {
        // A non-finite value takes the upper bound 1000.
        return double.IsFinite(x) ? Math.Clamp(x, 0.0001, 1000.0) : 1000.0;
    }
    internal static bool IsGranular(RetainingSoil soil)
    {
        if (soil == null) return false;
        var code = (soil.SoilCode ?? string.Empty).Trim().ToUpperInvariant();
        // A code starting with G or S counts as granular unless it starts with GC or SC, so "SM"
        // counts and "SC" or "CL" do not; with no code, cohesion ≤ 0.1 and φ ≥ 28 decide.
        return code.Length > 0 ? code[0] is 'G' or 'S' && !code.StartsWith("GC") && !code.StartsWith("SC")
                               : soil.Cohesion <= 0.1 && soil.Phi >= 28.0;
    }
    private readonly record struct Duzeltme(double Sc, double Sq, double Sg, double Dc, double Dq, double Dg,
        double Ic, double Iq, double Ig, double Gc, double Gq, double Gg, double Bc, double Bq, double Bg);
}
