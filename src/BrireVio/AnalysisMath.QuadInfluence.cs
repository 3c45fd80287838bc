/*
 * Integrates soil influence terms over a four-node quadrilateral plate element in natural
 * coordinates, with ShapeQ4Natural supplying shape functions and JacobianQ4 the area scale at each
 * sample point. The first method sums a Boussinesq vertical-stress kernel at a given depth using
 * 3x3 Gauss points. The second sums a 1/r surface-compliance kernel on a midpoint grid that is
 * refined when the observation point falls inside the quad. The records hold pressuremeter and SPT
 * liquefaction results.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BrireVio
{
    internal static partial class AnalysisMath
    {
        internal const decimal BiPaKpa = 100m;
        internal const decimal DefaultColumnSpanM = 4.0m;
        /// <summary>
        /// Returns the stress factor per unit uniform pressure on the quad. It returns zero for a
        /// null quad, a node count other than four, or a depth that is not positive.
        /// </summary>
        internal static decimal CalculateUniformQuadLoadInfluence(decimal observationX, decimal observationY, decimal depth, IReadOnlyList<PlateNode> quad)
        {
            if (quad == null || quad.Count != 4 || depth <= 0m) return 0m;
            var pts = quad.ToArray();
            // Three-point Gauss-Legendre rule per direction. Its weights sum to 2, which matches
            // the natural interval from -1 to 1.
            double[] nodes = { -Math.Sqrt(0.6), 0.0, Math.Sqrt(0.6) };
            double[] weights = { 5.0 / 9.0, 8.0 / 9.0, 5.0 / 9.0 };
            double z = (double)depth;
            double obsX = (double)observationX;
            double obsY = (double)observationY;
            double total = 0;
            for (int i = 0; i < 3; i++)
            {
                for (int j = 0; j < 3; j++)
                {
                    ShapeQ4Natural(nodes[i], nodes[j], out var N, out var dNds, out var dNdt);
                    JacobianQ4(pts, dNds, dNdt, out _, out _, out _, out _, out var detJ);
                    // Points with a non-positive Jacobian determinant (degenerate or reversed node
                    // order) are skipped, so they add nothing rather than negative area.
                    if (detJ <= 0) continue;
                    double x = 0, y = 0;
                    for (int n = 0; n < 4; n++) { x += N[n] * (double)pts[n].X; y += N[n] * (double)pts[n].Y; }
                    double dx = x - obsX, dy = y - obsY;
                    double r2 = dx * dx + dy * dy + z * z;
                    // Kernel 3z³/(2πR⁵). Directly below a point at z=2, R²=4, giving 24/(2π·32) ≈
                    // 0.119.
                    double inf = 3.0 * z * z * z / (2.0 * Math.PI * Math.Pow(r2, 2.5));
                    total += weights[i] * weights[j] * inf * detJ;
                }
            }
            return (decimal)Math.Max(0.0, total);
        }

        internal static decimal CalculateElasticHalfSpaceQuadCompliance(decimal observationX, decimal observationY, IReadOnlyList<PlateNode> quad, decimal elasticModulusTm2, decimal poisson)
        {
            if (quad == null || quad.Count != 4 || elasticModulusTm2 <= 0m) return 0m;
            var pts = quad.ToArray();
            double obsX = (double)observationX;
            double obsY = (double)observationY;
            double integral = 0.0;
            // The 1/r kernel is singular when the point is inside the quad, so a 40x40 midpoint
            // grid is used there and 10x10 otherwise. Each cell covers h² in natural coordinates.
            int divisions = PointInConvexQuad((double)observationX, (double)observationY, pts) ? 40 : 10;
            double h = 2.0 / divisions;
            for (int i = 0; i < divisions; i++)
            {
                for (int j = 0; j < divisions; j++)
                {
                    double s = -1.0 + (j + 0.5) * h;
                    double tt = -1.0 + (i + 0.5) * h;
                    ShapeQ4Natural(s, tt, out var N, out var dNds, out var dNdt);
                    JacobianQ4(pts, dNds, dNdt, out _, out _, out _, out _, out var detJ);
                    if (detJ <= 0) continue;
                    double x = 0, y = 0;
                    for (int n = 0; n < 4; n++) { x += N[n] * (double)pts[n].X; y += N[n] * (double)pts[n].Y; }
                    double dx = x - obsX, dy = y - obsY;
                    double r = Math.Sqrt(dx * dx + dy * dy);
                    // If a cell centre lands on the observation point, r becomes a quarter of the
                    // approximate physical cell width, which avoids dividing by zero.
                    if (r < 1e-12) r = Math.Sqrt(Math.Abs(detJ)) * h * 0.25;
                    integral += detJ * h * h / r;
                }
            }
            // Poisson's ratio is clamped to [0, 0.49]. An input of 0.5 becomes 0.49, so 1-ν² stays
            // positive.
            decimal nu = poisson < 0m ? 0m : (poisson > 0.49m ? 0.49m : poisson);
            // Compliance is (1-ν²)/(πE) times the area integral of 1/r. Negative results are
            // clamped to zero below.
            double c = (1.0 - (double)(nu * nu)) / (Math.PI * (double)elasticModulusTm2) * integral;
            return (decimal)Math.Max(0.0, c);
        }

        internal sealed record PressuremeterPoint(decimal Depth, decimal Em, decimal Pln, decimal Pl);

        /// <summary>
        /// Pressuremeter calculation result
        /// </summary>
        internal sealed partial record PressuremeterCalculation(
            decimal Pln1, decimal Pln2, decimal Pln3, decimal EquivalentPln, decimal Kp,
            decimal UltimateResistance, decimal NetResistance, decimal DesignResistance,
            decimal AlphaM, decimal LambdaC, decimal LambdaD, decimal Ec, decimal Ed,
            decimal E1, decimal E2, decimal E345, decimal E678, decimal E916,
            decimal EmPlnRatio, decimal AppliedPressure, string EdFormula, decimal SettlementCm);

        internal sealed record BoulangerIdrissSptCalculation(
            decimal Cn, decimal N1_60, decimal DeltaN, decimal N1_60cs, decimal Crr75,
            decimal Rd, decimal Msf, decimal KSigma, decimal Csr, decimal SafetyFactor, bool CrrApplicable, bool FsApplicable);
    }
}
