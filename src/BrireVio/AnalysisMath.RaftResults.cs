/*
 * Immutable result records for raft foundation analyses: a distortion result tied to a span, a
 * no-tension linear pressure plane, grid cells with a rigid-raft compatibility result, and a
 * Mindlin interaction result. Each solver result carries its iteration count and force and moment
 * residuals, and treats a contact area ratio below 0.999999 as partial contact.
 */
using System;
using System.Linq;

namespace BrireVio;

internal static partial class AnalysisMath
{
    internal readonly partial record struct AngularDistortionResult;

    internal readonly record struct SpanDistortionResult(
        AngularDistortionResult Result,
        decimal RequestedSpanM,
        decimal UsedSpanM,
        bool Adjusted);

    /// <summary>Temas disinda kalan noktalarda basinc sifira kesilen dogrusal taban basinc duzlemi.</summary>
    internal readonly record struct NoTensionPressurePlane(
        decimal A,
        decimal Bx,
        decimal By,
        decimal ContactAreaRatio,
        int Iterations,
        decimal ResidualN,
        decimal ResidualMx,
        decimal ResidualMy)
    {
        /// <summary>q(x,y)=max(0, A+B_x x+B_y y).</summary>
        internal decimal PressureAt(decimal x, decimal y)
            => Math.Max(0m, A + (Bx * x) + (By * y));

        /// <summary>
        /// The tolerance below one keeps a ratio such as 0.9999995 counted as full contact.
        /// </summary>
        internal bool IsPartialContact => ContactAreaRatio < 0.999999m;
    }

    internal readonly record struct RigidRaftCell(decimal X, decimal Y, decimal Area);

    /// <summary>
    /// Record equality compares the Pressures and ActiveContact arrays by reference, not by
    /// content.
    /// </summary>
    internal readonly record struct RigidRaftCompatibilityResult(
        decimal[] Pressures,
        bool[] ActiveContact,
        decimal ContactAreaRatio,
        int Iterations,
        decimal ReferenceSettlementM,
        decimal TiltX,
        decimal TiltY,
        decimal ResidualN,
        decimal ResidualMx,
        decimal ResidualMy)
    {
        internal bool IsPartialContact => ContactAreaRatio < 0.999999m;
    }

    internal readonly partial record struct MindlinRaftInteractionResult(
        decimal[] Pressures,
        decimal[] SettlementsM,
        decimal[] RotationXRad,
        decimal[] RotationYRad,
        bool[] ActiveContact,
        decimal ContactAreaRatio,
        int Iterations,
        decimal ResidualN,
        decimal ResidualMx,
        decimal ResidualMy)
    {
        internal bool IsPartialContact => ContactAreaRatio < 0.999999m;

        /// <summary>
        /// An empty array yields 0 instead of letting LINQ Min throw on an empty sequence.
        /// </summary>
        internal decimal MinimumSettlementM
            => SettlementsM.Length == 0 ? 0m : SettlementsM.Min();
    }
}
