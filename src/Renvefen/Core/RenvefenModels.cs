/*
 * Holds the results of a slip-circle stability calculation as immutable objects: a force breakdown
 * for each slice, and a summary for each circle that carries its slices, iteration steps, messages
 * and a pass flag. Every property is init-only, so values are set once when the object is built.
 */
using System;
using System.Collections.Generic;

namespace Renvefen.Core
{
    public sealed class SliceResult
    {
        /// <summary>
        /// The null! only silences the nullable warning, so the initializer must set this reference
        /// or it stays null.
        /// </summary>
        public Slice Slice { get; init; } = null!;
        public double MAlpha { get; init; }
        public double DrivingForce { get; init; }
        public double ResistingForce { get; init; }
        public double EffectiveNormalTerm { get; init; }
        public double Cohesion { get; init; }
        public double FrictionAngleDeg { get; init; }
        public double TanPhi { get; init; }
        public double CohesionTerm { get; init; }
        public double PoreForce { get; init; }
        public double BaseLength { get; init; }
        public double EffectiveWeight { get; init; }
        public string MaterialName { get; init; } = string.Empty;
        /// <summary>
        /// NaN defaults let an unset term be told apart from a computed zero.
        /// </summary>
        public double DrivingStatic { get; init; } = double.NaN;
        public double DrivingSeismic { get; init; } = double.NaN;
        public double CohesionSinTerm { get; init; } = double.NaN;
        public double Hc { get; init; } = double.NaN;
    }

    public sealed class CircleResult
    {
        public SlipCircle Circle { get; init; } = null!;
        public AnalysisCase Case { get; init; }
        public bool IsValid { get; init; }
        public bool Converged { get; init; }
        /// <summary>
        /// Because any comparison with NaN is false, Passed stays false until a factor is assigned.
        /// </summary>
        public double FactorOfSafety { get; init; } = double.NaN;
        public double DrivingSum { get; init; }
        public double ResistingSum { get; init; }
        public double AnchorResistingContribution { get; init; }
        public double SupportContributionHorizontal { get; init; }
        public double ShearResistingContribution { get; init; }
        public int ActiveShearCount { get; init; }
        public int ActiveAnchorCount { get; init; }
        public int ResistingAnchorCount { get; init; }
        /// <summary>
        /// Empty arrays let callers enumerate these lists without null checks.
        /// </summary>
        public IReadOnlyList<IterationStep> Iterations { get; init; } = Array.Empty<IterationStep>();
        public IReadOnlyList<SliceResult> SliceResults { get; init; } = Array.Empty<SliceResult>();
        public IReadOnlyList<string> Messages { get; init; } = Array.Empty<string>();
        public double Kh { get; init; }
        public double Kv { get; init; }
        public double XEntry { get; init; }
        public double XExit { get; init; }
        public int SlideDirection { get; init; }
        public double RequiredFactor { get; init; }
        /// <summary>
        /// A FactorOfSafety of 1.42 against a RequiredFactor of 1.5 fails, while exactly 1.5 passes
        /// because the comparison is inclusive.
        /// </summary>
        public bool Passed => IsValid && Converged && FactorOfSafety >= RequiredFactor;
    }
}
