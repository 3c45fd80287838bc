/*
 * Adds extension properties to AnchorCapacityRow and AnchorInternalStabilityRow that expose their
 * fields under the names the report reads. All numbers are formatted with the invariant culture,
 * and both ratios return 0 when the capacity is near zero.
 */
using System.Globalization;

namespace Iksa.Core.Services.ConcreteDesign;

/// <summary>
/// The report reads the anchor capacity and internal-stability rows under these names; each reads
/// the row's own fields. The usage ratio is the design load over the smallest capacity.
/// </summary>
public static class SonucSatiriIkizleri
{
    extension(AnchorCapacityRow r)
    {
        public bool Acceptable => r.FinalSatisfied;
        public double TasarimYuk => r.DesignLoadKn;
        /// <summary>The element's (tendon's) capacity, kN.</summary>
        public double ElemanKapasitesi => r.SteelRuptureCapacityKn;
        public double KullanimOrani
        {
            get
            {
                // Grout bond limits capacity only when it was checked. Example: load 300, rupture
                // 600, pullout 400, bond 500 gives 300/400 = 0.75.
                double c = Math.Min(r.SteelRuptureCapacityKn, r.PulloutCapacityKn);
                if (r.StrandGroutBondChecked) c = Math.Min(c, r.StrandGroutBondCapacityKn);
                return c > 1e-9 ? r.DesignLoadKn / c : 0.0;
            }
        }
        public string ZoneText => "A" + r.AnchorNumber.ToString(CultureInfo.InvariantCulture);
        public string FailureText => r.GoverningMode;
    }

    extension(AnchorInternalStabilityRow r)
    {
        public bool Acceptable => r.Satisfied;
        public double UsageRatio => r.AllowableAnchorForceKn > 1e-9 ? r.ActualAnchorForceKn / r.AllowableAnchorForceKn : 0.0;
        public string ZoneText => "A" + r.AnchorNumber.ToString(CultureInfo.InvariantCulture);
        public string SliceText => r.DepthM.ToString("0.00", CultureInfo.InvariantCulture);
        // Rows that were not solved show their Note here and in WedgeText instead of a number.
        public string FailureText => r.Solved ? r.BlockBaseAngleDeg.ToString("0.0", CultureInfo.InvariantCulture) : r.Note;
        public string WedgeText => r.Solved ? r.BlockWeightKn.ToString("0.0", CultureInfo.InvariantCulture) : r.Note;
        public string ElementText => r.AllowableAnchorForceKn.ToString("0.0", CultureInfo.InvariantCulture);
        // This shows the safety factor, and an infinite one is printed as ∞.
        public string UsageText => double.IsInfinity(r.SafetyFactor) ? "∞" : r.SafetyFactor.ToString("0.00", CultureInfo.InvariantCulture);
    }
}
