/*
 * Finds the neutral axis depth at which a section evaluation, supplied as a delegate from depth to
 * P-M point, yields a target axial force. It brackets the search between depth 0.2 and max(1000,
 * 3·diameter) and assumes axial force rises with depth. It refines with Newton steps from a
 * numerical derivative, falling back to bisection whenever a step leaves the bracket. The closest
 * point seen in any evaluation is tracked throughout and returned if the loop ends without meeting
 * the tolerance.
 */
namespace Iksa.Core.Services.ConcreteDesign;

public sealed class NeutralAxisSolver
{
    /// <summary>
    /// Called many times per Solve: twice for the bracket ends, once per iterate, twice per
    /// iteration for the derivative, and once for a final probe.
    /// </summary>
    private readonly Func<double, PMPoint> _evaluate;
    private readonly double _diameter;

    public NeutralAxisSolver(double diameter, Func<double, PMPoint> evaluate)
    {
        _diameter = diameter;
        _evaluate = evaluate;
    }

    public NeutralAxisSolverResult Solve(double targetAxialForce, double? initialGuess = null)
    {
        double lower = 0.2;
        double upper = Math.Max(1000.0, 3.0 * _diameter);

        // Both bracket ends are evaluated up front so the target can be compared with them
        // directly.
        var lowerPoint = _evaluate(lower);
        var upperPoint = _evaluate(upper);

        // Targets at or below the shallow end return the evaluation at depth 0, with zero
        // iterations and Converged true whatever its residual.
        if (targetAxialForce <= lowerPoint.AxialForce)
        {
            return CreateResult(_evaluate(0.0), targetAxialForce, 0, true);
        }

        // Targets at or above the deep end return that end point, also flagged converged.
        if (targetAxialForce >= upperPoint.AxialForce)
        {
            return CreateResult(upperPoint, targetAxialForce, 0, true);
        }

        // A supplied guess is clamped into the bracket; otherwise the search starts at the bracket
        // midpoint.
        double neutralAxis = Math.Clamp(initialGuess ?? (0.5 * (lower + upper)), lower, upper);
        var current = _evaluate(neutralAxis);
        var best = current;
        // Relative tolerance with a 0.01 floor. A target of 5000 gives 5e-5, so the floor applies.
        double tolerance = Math.Max(0.01, Math.Abs(targetAxialForce) * 1.0e-8);
        int iteration;

        for (iteration = 1; iteration <= 120; iteration += 1)
        {
            double residual = current.AxialForce - targetAxialForce;
            if (Math.Abs(residual) < Math.Abs(best.AxialForce - targetAxialForce))
            {
                best = current;
            }

            if (Math.Abs(residual) <= tolerance)
            {
                return CreateResult(current, targetAxialForce, iteration, true);
            }

            // Axial force below target means the depth is too shallow, so it becomes the new lower
            // bound; otherwise it becomes the upper bound.
            if (residual < 0.0)
            {
                lower = neutralAxis;
                lowerPoint = current;
            }
            else
            {
                upper = neutralAxis;
                upperPoint = current;
            }

            // The central-difference half-width is 1e-4 of the depth (at least 1e-4), clipped to
            // the bracket. For example, depth 30 samples 29.997 and 30.003. Both samples also
            // compete for best.
            double stepSpan = Math.Max(1.0e-4, Math.Abs(neutralAxis) * 1.0e-4);
            double localLower = Math.Max(lower, neutralAxis - stepSpan);
            double localUpper = Math.Min(upper, neutralAxis + stepSpan);
            double derivative = 0.0;
            if (localUpper - localLower > 1.0e-12)
            {
                var localLowerPoint = _evaluate(localLower);
                var localUpperPoint = _evaluate(localUpper);
                derivative = (localUpperPoint.AxialForce - localLowerPoint.AxialForce)
                    / (localUpper - localLower);

                if (Math.Abs(localLowerPoint.AxialForce - targetAxialForce)
                    < Math.Abs(best.AxialForce - targetAxialForce))
                {
                    best = localLowerPoint;
                }

                if (Math.Abs(localUpperPoint.AxialForce - targetAxialForce)
                    < Math.Abs(best.AxialForce - targetAxialForce))
                {
                    best = localUpperPoint;
                }
            }

            double correctedAxis;
            if (double.IsFinite(derivative) && Math.Abs(derivative) > 1.0e-10)
            {
                correctedAxis = neutralAxis - residual / derivative;
                // A Newton step that is non-finite, or lands on or outside the open bracket, is
                // replaced by the bracket midpoint.
                if (!double.IsFinite(correctedAxis) || correctedAxis <= lower || correctedAxis >= upper)
                {
                    correctedAxis = 0.5 * (lower + upper);
                }
            }
            else
            {
                correctedAxis = 0.5 * (lower + upper);
            }

            // Stops when the axis no longer moves, and iteration then holds the current count.
            // Running all 120 passes leaves it at 121.
            if (Math.Abs(correctedAxis - neutralAxis) <= 1.0e-10)
            {
                break;
            }

            neutralAxis = correctedAxis;
            current = _evaluate(neutralAxis);
        }

        // After the loop, one secant probe between the final bracket ends may beat the best point
        // found so far.
        var boundaryDenominator = upperPoint.AxialForce - lowerPoint.AxialForce;
        if (Math.Abs(boundaryDenominator) > 1.0e-12)
        {
            double boundaryFraction = Math.Clamp(
                (targetAxialForce - lowerPoint.AxialForce) / boundaryDenominator,
                0.0,
                1.0);
            double boundaryAxis = lower + boundaryFraction * (upper - lower);
            var boundaryPoint = _evaluate(boundaryAxis);
            if (Math.Abs(boundaryPoint.AxialForce - targetAxialForce)
                < Math.Abs(best.AxialForce - targetAxialForce))
            {
                best = boundaryPoint;
            }
        }

        // Accepts a residual up to 2 when the tolerance is smaller, which is looser than the
        // in-loop test.
        bool converged = Math.Abs(best.AxialForce - targetAxialForce) <= Math.Max(tolerance, 2.0);
        return CreateResult(best, targetAxialForce, iteration, converged);
    }

    /// <summary>
    /// Residual is the point's axial force minus the target, so a positive value means the point
    /// carries more axial force than asked.
    /// </summary>
    private static NeutralAxisSolverResult CreateResult(
        PMPoint point,
        double targetAxialForce,
        int iterations,
        bool converged)
    {
        return new NeutralAxisSolverResult
        {
            Point = point,
            TargetAxialForce = targetAxialForce,
            ResidualAxialForce = point.AxialForce - targetAxialForce,
            Iterations = iterations,
            Converged = converged,
        };
    }
}
