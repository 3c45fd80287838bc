/*
 * Declares four private, sealed positional records nested in MainForm that group calculation
 * values for its other members; each gets init-only properties, a constructor taking arguments in
 * parameter order and value-based equality, and holds no behavior of its own.
 */
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.Drawing.Text;
using System.Text.Json;
using System.Windows.Forms;
using System.Xml.XPath;
using QuadeLin.Korelasyon.Ui;
using GarbeRia;
#pragma warning disable CS0067

namespace BrireVio
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// All eight components are double, so construction relies on argument order alone;
        /// swapping two arguments still compiles.
        /// </summary>
        private sealed record PhiZeroSpecialFactors(
            double ScPrime,
            double DcPrime,
            double IcPrime,
            double BcPrime,
            double GcPrime,
            double K,
            double Adhesion,
            double Area);

        /// <summary>
        /// Sixteen double components; two instances compare equal only when every component
        /// matches.
        /// </summary>
        private sealed record FoxEmbedmentCalculation(
            double Factor,
            double Beta1,
            double Beta2,
            double Beta3,
            double Beta4,
            double Beta5,
            double R,
            double R1,
            double R2,
            double R3,
            double R4,
            double Y1,
            double Y2,
            double Y3,
            double Y4,
            double Y5);

        /// <summary>
        /// Holds a flag beside two decimal limits and a text basis, using decimal rather than the
        /// double of the records above.
        /// </summary>
        private sealed record SettlementLimitPolicy(
            bool CheckImmediateSeparately,
            decimal ImmediateLimitCm,
            decimal TotalLimitCm,
            string Basis);

        /// <summary>
        /// The final string parameter is optional, so an instance can be built from the fourteen
        /// decimal arguments alone.
        /// </summary>
        private sealed record SlidingPassiveCalculation(
            decimal Sds,
            decimal Kh,
            decimal Kv,
            decimal ThetaPositive,
            decimal ThetaNegative,
            decimal Kp,
            decimal Gamma,
            decimal H,
            decimal B,
            decimal L,
            decimal RpkX,
            decimal RpkY,
            decimal RptX,
            decimal RptY,
            string KpAciklama = "");
    }
}
