/*
 * Reads the soil-layer grid and the design Vs grid into layer objects and profile segments,
 * collecting every input error in one pass. It also computes vertical stresses by summing layer
 * unit weights down to a depth, and builds strain-dependent modulus-reduction and damping tables
 * from empirical coefficients. It then fills the results grid, or chooses the layer a panel shows,
 * from the form's computed Layers collection. ValidateInput stacks the layers contiguously from
 * zero depth, and the stress and lookup helpers depend on that order. Each curve-table row
 * computes the modulus ratio first, because the damping formula takes that ratio as an input.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Dialogs;
using QuadeLin.Cizim;

namespace GarbeRia
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Builds one SoilLayer2 for every grid row even when the row is invalid, putting 0 or a
        /// default in place of bad values. The out lists are therefore filled on failure too. It
        /// returns true only when no error was collected. Errors accumulate rather than stopping at
        /// the first, so one row can add several messages.
        /// </summary>
        private bool ValidateInput(out List<SoilLayer2> baseLayers, out List<Segment> segments, out List<string> errors)
        {
            baseLayers = new List<SoilLayer2>();
            segments = new List<Segment>();
            errors = new List<string>();
            // An empty grid adds this error and the method keeps going; the total-thickness check
            // further down then adds a second error.
            if (del.Rows.Count == 0) errors.Add("Taban sondajı için en az bir tabaka giriniz.");

            // Running depth: each layer's top is the previous bottom. Thicknesses 2 and 3 give
            // layers 0–2 and 2–5, and bottom ends at 5.
            double bottom = 0.0;
            for (int r = 0; r < del.Rows.Count; r++)
            {
                DataGridViewRow row = del.Rows[r];
                string label = Convert.ToString(row.Cells[1].Value)?.Trim() ?? string.Empty;
                // A blank name falls back to a 1-based position label, so row index 0 becomes
                // "Tabaka 1".
                if (string.IsNullOrWhiteSpace(label)) label = $"Tabaka {r + 1}";
                // NaN as the fallback makes empty or unparseable required cells fail the IsFinite
                // checks below; optional cells use numeric defaults instead.
                double thick = ParseDouble(row.Cells[2].Value, double.NaN);
                double rhoM = ParseDouble(row.Cells[6].Value, double.NaN);
                double rhoD = ParseDouble(row.Cells[7].Value, double.NaN);
                double gmaxPar = ParseDouble(row.Cells[8].Value, double.NaN);
                double gmaxRed = ParseDouble(row.Cells[9].Value, double.NaN);
                double adPar = ParseDouble(row.Cells[10].Value, double.NaN);
                double adRed = ParseDouble(row.Cells[11].Value, double.NaN);
                double vsUstParam = ParseDouble(row.Cells[12].Value, double.NaN);
                double vsAltParam = ParseDouble(row.Cells[13].Value, double.NaN);
                double n = ParseDouble(row.Cells[15].Value, double.NaN);
                string soilType = Convert.ToString(row.Cells[5].Value)?.Trim() ?? string.Empty;
                string modelAdi = Convert.ToString(row.Cells[16].Value)?.Trim() ?? string.Empty;
                double smallStrainFactor = ParseDouble(row.Cells[17].Value, 1.0);
                // Any value other than exactly "Standart", including an empty or null cell, counts
                // as the custom group.
                bool customGroup = Convert.ToString(row.Cells[18].Value)?.Trim() != "Standart";
                double pi = ParseDouble(row.Cells[19].Value, 0.5);
                double theta1 = ParseDouble(row.Cells[20].Value, 10.0);
                double theta2 = ParseDouble(row.Cells[21].Value, 1.0);
                // Cells 29 onward are read after this call, so they see whatever FillDefaultCells
                // writes; the cells read above do not.
                FillDefaultCells(row);
                double ardilFactor = ParseDouble(row.Cells[29].Value, 2.0);
                double ardilAge = ParseDouble(row.Cells[30].Value, 0.5);
                string notes = Convert.ToString(row.Cells[31].Value)?.Trim() ?? string.Empty;
                string source = Convert.ToString(row.Cells[32].Value)?.Trim() ?? string.Empty;
                string profileCode = Convert.ToString(row.Cells[33].Value)?.Trim() ?? string.Empty;

                if (!double.IsFinite(thick) || thick <= 0) errors.Add($"{label}: kalınlık > 0 olmalı.");
                if (!double.IsFinite(rhoM) || rhoM <= 0) errors.Add($"{label}: doğal birim hacim γ_m > 0 olmalı.");
                if (!double.IsFinite(rhoD) || rhoD <= 0) errors.Add($"{label}: kuru birim hacim γ_d > 0 olmalı.");
                // Flags the row when rhoD is below rhoM by more than 1e-9; equal values pass.
                if (double.IsFinite(rhoM) && double.IsFinite(rhoD) && rhoD + 1e-9 < rhoM) errors.Add($"{label}: γ_d > γ_m olmamalı.");
                // Both Gmax values share the inclusive 0–60 range and a single message, whichever
                // of them fails.
                if (!double.IsFinite(gmaxPar) || gmaxPar < 0 || gmaxPar > 60 || !double.IsFinite(gmaxRed) || gmaxRed < 0 || gmaxRed > 60)
                    errors.Add($"{label}: Gmax 0–60 kPa aralığında olmalı.");
                if (!double.IsFinite(adPar) || adPar < 0 || !double.IsFinite(adRed) || adRed < 0) errors.Add($"{label}: Ad sönüm oranları 0 veya üzeri olmalı.");
                // Rejects non-finite or negative bounds, and an upper bound smaller than the lower
                // bound by more than 1e-9.
                if (!double.IsFinite(vsUstParam) || !double.IsFinite(vsAltParam) || vsUstParam < 0 || vsAltParam < 0 || vsUstParam + 1e-9 < vsAltParam)
                    errors.Add($"{label}: Vs parametresi Üst sınır değeri Alt sınırdan küçük olamaz.");
                if (!double.IsFinite(n) || n < 0 || n > 100) errors.Add($"{label}: Kohezivite n %0-100 aralığında olmalı.");
                if (string.IsNullOrWhiteSpace(modelAdi)) errors.Add($"{label}: Geo model modelAdi seçilmelidir.");

                // Model-specific checks are chosen by a case-insensitive prefix of the model name.
                if (modelAdi.StartsWith("HE", StringComparison.OrdinalIgnoreCase))
                {
                    if (!double.IsFinite(smallStrainFactor) || smallStrainFactor < 1.0) errors.Add($"{label}: HE Gmax faktörü en az 1 olmalı.");
                    // The π range is checked only for the standard group; θ1 and θ2 are checked
                    // for both groups.
                    if (!customGroup)
                    {
                        if (!double.IsFinite(pi) || pi <= 0 || pi > 2.5) errors.Add($"{label}: HE üstel öngerilme π 0-2.5 aralığında olmalı.");
                    }
                    if (!double.IsFinite(theta1) || theta1 < 1) errors.Add($"{label}: HE θ1 en az 1 olmalı.");
                    if (!double.IsFinite(theta2) || theta2 < 0.1) errors.Add($"{label}: HE θ2 en az 0.1 olmalı.");
                }
                if (modelAdi.StartsWith("ADI", StringComparison.OrdinalIgnoreCase))
                {
                    if (!double.IsFinite(ardilFactor) || ardilFactor < 1) errors.Add($"{label}: Ardıl kuvveti faktörü en az 1 olmalı.");
                    if (!double.IsFinite(ardilAge) || ardilAge <= 0) errors.Add($"{label}: Ardıl yaşı must be positive.");
                    // The span is upper minus lower, floored at 0. For example, 12 and 6 give 6,
                    // which exceeds 5 and adds an error. The same span is stored on the layer
                    // further down.
                    if (double.IsFinite(vsUstParam) && double.IsFinite(vsAltParam) && Math.Max(0.0, vsUstParam - vsAltParam) > 5)
                        errors.Add($"{label}: ADI 'den fazla Vs aralıkları **max 5** olmalı m/sn (önerilen).");
                }
                // The profile code is decoded only for names starting with İNGİLTEAR. The decoded
                // result is discarded and only its error text is used.
                if (modelAdi.StartsWith("İNGİLTEAR", StringComparison.OrdinalIgnoreCase) && !TryDecodeProfile(profileCode, out ImportResult _, out string decodeError))
                {
                    errors.Add($"{label}: Hata A: {decodeError}");
                }

                // An invalid thickness contributes zero depth, so the layer has zero height and
                // later layers still follow on contiguously.
                double takeTh = double.IsFinite(thick) && thick > 0 ? thick : 0.0;
                SoilLayer2 layer = new SoilLayer2();
                layer.SetLayerIndex(r);
                layer.SetName(label);
                layer.SetTopDepth(bottom);
                layer.SetBottomDepth(bottom + takeTh);
                layer.SetLabel(soilType);
                // ComputeTotalStress and GetUnitWeight read rhoM back through GetDensity and rhoD
                // through GetShearModulus, as unit weights above and below the water table
                // respectively.
                layer.SetDensity(double.IsFinite(rhoM) ? rhoM : 0.0);
                layer.SetShearModulus(double.IsFinite(rhoD) ? rhoD : 0.0);
                layer.SetPoissonRatio(double.IsFinite(gmaxPar) ? gmaxPar : 0.0);
                layer.SetDampingRatio(double.IsFinite(gmaxRed) ? gmaxRed : 0.0);
                layer.SetShearWaveVelocity(double.IsFinite(adPar) ? adPar : 0.0);
                layer.SetCompressionWaveVelocity(double.IsFinite(adRed) ? adRed : 0.0);
                layer.SetElasticModulus(double.IsFinite(vsUstParam) ? vsUstParam : 0.0);
                layer.SetBulkModulus(double.IsFinite(vsAltParam) ? vsAltParam : 0.0);
                layer.SetPorosity(double.IsFinite(vsUstParam) && double.IsFinite(vsAltParam) ? Math.Max(0.0, vsUstParam - vsAltParam) : 0.0);
                layer.SetVoidRatio(double.IsFinite(n) ? n : 0.0);
                layer.SetDescription(modelAdi);
                // From here on, values are clamped to the same minimums the checks enforce (1, 1,
                // 0.1, 1, 0.001), and non-finite values take the parse defaults. The layer
                // therefore holds usable numbers even when validation fails.
                layer.SetUnitWeight(double.IsFinite(smallStrainFactor) ? Math.Max(1.0, smallStrainFactor) : 1.0);
                layer.SetIsSaturated(customGroup);
                layer.SetStiffnessFactor(double.IsFinite(pi) ? pi : 0.5);
                layer.SetMaxDepth(double.IsFinite(theta1) ? Math.Max(1.0, theta1) : 10.0);
                layer.SetSamplingInterval(double.IsFinite(theta2) ? Math.Max(0.1, theta2) : 1.0);
                layer.SetSpacingFactor(double.IsFinite(ardilFactor) ? Math.Max(1.0, ardilFactor) : 2.0);
                layer.SetDecayRate(double.IsFinite(ardilAge) ? Math.Max(0.001, ardilAge) : 0.5);
                layer.SetNotes(notes);
                layer.SetSource(source);
                layer.SetIdentifier(profileCode);
                baseLayers.Add(layer);
                bottom += takeTh;
            }

            // Covers both an empty grid and a grid in which every thickness was invalid.
            if (bottom <= 0) errors.Add("Geçerli bir kalınlık bulunamadı.");

            var designProfile = new List<(double Depth, double Vs)>();
            foreach (DataGridViewRow profileRow in PointGrid.Rows)
            {
                double z = ParseDouble(profileRow.Cells[0].Value, double.NaN), vs = ParseDouble(profileRow.Cells[1].Value, double.NaN);
                // Each bad row adds its own copy of this message and is left out of the profile.
                if (!double.IsFinite(z) || z < 0 || !double.IsFinite(vs) || vs <= 0) { errors.Add("Tasarım Vs profili satırları z>=0 ve Vs_design>0 olmalı."); continue; }
                designProfile.Add((z, vs));
            }
            // Sorting first means the grid's row order does not matter to the checks or segments
            // below.
            designProfile = designProfile.OrderBy(p => p.Depth).ToList();
            if (designProfile.Count < 2) errors.Add("Tasarım Vs profili en az iki satır içermelidir.");
            else
            {
                // The top point must sit at z = 0 within 1e-6, and the last point must equal the
                // total layer thickness within 1e-6. The bottom check runs only when some
                // thickness was valid.
                if (Math.Abs(designProfile[0].Depth) > 1e-6) errors.Add("Tasarım Vs profili en üst satırı z=0 yüzeyinde olmalıdır.");
                if (bottom > 0 && Math.Abs(designProfile[designProfile.Count - 1].Depth - bottom) > 1e-6) errors.Add("Tasarım Vs profili en alt direk elastik taban Vsk derinliğine eşit z ile bitmelidir " + bottom.ToString("0.##", b()) + " m).");
                for (int i = 1; i < designProfile.Count; i++)
                    if (designProfile[i].Depth < designProfile[i - 1].Depth - 1e-8) errors.Add("Tasarım Vs profili derinlikleri azalmamalıdır.");
                    else if (Math.Abs(designProfile[i].Depth - designProfile[i - 1].Depth) <= 1e-8) errors.Add("Tasarım Vs profili aynı derinliğe iki yatay discontinuity kaydı içermemelidir " + designProfile[i].Depth.ToString("0.##", b()) + " m).");
                // In standard mode each segment keeps its start Vs over the whole interval;
                // otherwise it runs linearly to the next point. Points (0, 150) and (5, 300) give
                // 150→150 in step mode and 150→300 otherwise. Zero-length intervals produce no
                // segment.
                bool step = IsStandardMode();
                for (int i = 0; i < designProfile.Count - 1; i++)
                    if (designProfile[i + 1].Depth > designProfile[i].Depth + 1e-8) segments.Add(new Segment
                    {
                        Start = designProfile[i].Depth,
                        End = designProfile[i + 1].Depth,
                        StartValue = designProfile[i].Vs,
                        EndValue = step ? designProfile[i].Vs : designProfile[i + 1].Vs,
                    });
            }

            // The threshold is validated only when automatic depth is off.
            if (!AutoDepthCheck.Checked && (double)thresholdInput.Value < 0)
                errors.Add("Döngü indeksi negatif değer alamaz.");
            if ((double)CurveSmoothingBox.Value <= 0) errors.Add("Profil 1D Poisson oranı 0.5 olmalı.");
            if ((double)IterationLimitBox.Value <= 0) errors.Add("1D düzlem-P alt öebeği > 0 olmalı.");
            if ((double)PrintScaleInput.Value <= 0) errors.Add("Kaydırma dalgalarının hızlanma-size değerleri must be positive.");

            return errors.Count == 0;
        }

        /// <summary>
        /// Returns the first layer whose range contains z within 1e-8, so at a shared boundary the
        /// upper layer wins. A z outside every layer, such as one below the deepest bottom, gets
        /// the last layer. An empty list makes the index −1 and throws.
        /// </summary>
        private static SoilLayer2 FindLayerAt(IReadOnlyList<SoilLayer2> baseLayers, double z)
        {
            for (int i = 0; i < baseLayers.Count; i++)
                if (z >= baseLayers[i].GetTopDepth() - 1e-8 && z <= baseLayers[i].GetBottomDepth() + 1e-8) return baseLayers[i];
            return baseLayers[baseLayers.Count - 1];
        }

        private static double ComputeTravelTime(IReadOnlyList<Segment> segments, double z, double fallback) => SegmentMath.MidpointValue(segments, z, fallback);

        /// <summary>
        /// Pore pressure is 9.807 kN/m³ times the depth below the water table. At z = 6 with water
        /// at 2, pf is 39.228. The result is floored at 0, and with no water table pf is 0.
        /// </summary>
        private static double ComputeEffectiveStress(IReadOnlyList<SoilLayer2> baseLayers, double z, double? waterDepth)
        {
            double total = ComputeTotalStress(baseLayers, z, waterDepth);
            double pf = waterDepth.HasValue && z > waterDepth.Value ? 9.807 * (z - waterDepth.Value) : 0.0;
            return Math.Max(0.0, total - pf);
        }

        /// <summary>
        /// Uses the rhoD value only strictly below the water table; at exactly the water depth the
        /// rhoM value applies.
        /// </summary>
        private static double GetUnitWeight(SoilLayer2 layer, double z, double? waterDepth) => waterDepth.HasValue && z > waterDepth.Value ? layer.GetShearModulus() : layer.GetDensity();

        /// <summary>
        /// Sums unit weight times thickness for each layer clipped to z. A layer wholly above the
        /// water uses rhoM, one wholly below uses rhoD, and a layer crossing the water table is
        /// split. For a layer 0–4 with rhoM 18, rhoD 20, water at 1 and z = 3, the total is 18·1 +
        /// 20·2 = 58. The layers must be in depth order, and the loop stops after the layer that
        /// contains z.
        /// </summary>
        private static double ComputeTotalStress(IReadOnlyList<SoilLayer2> baseLayers, double z, double? waterDepth)
        {
            if (z <= 0) return 0.0;
            double total = 0.0;
            foreach (SoilLayer2 layer in baseLayers)
            {
                double top = layer.GetTopDepth();
                double bottom = Math.Min(layer.GetBottomDepth(), z);
                if (bottom <= top) continue;
                if (!waterDepth.HasValue || waterDepth.Value >= bottom) total += layer.GetDensity() * (bottom - top);
                else if (waterDepth.Value <= top) total += layer.GetShearModulus() * (bottom - top);
                else { total += layer.GetDensity() * (waterDepth.Value - top); total += layer.GetShearModulus() * (bottom - waterDepth.Value); }
                if (z <= layer.GetBottomDepth()) break;
            }
            return total;
        }

        /// <summary>
        /// Linear interpolation with no clamping: t = 0 gives a, t = 1 gives b, and values outside
        /// 0–1 extrapolate.
        /// </summary>
        private static double Lerp(double a, double b, double t) => a + (b - a) * t;

        private static string GetSiteClass(double hz, double vsLimit) => DisReferansEgrisi.RobleeChiouSinifi(hz, vsLimit);

        /// <summary>
        /// Picks a frequency band: below 10, 20, 40, 80 and 160, else band 5. For example, hz = 25
        /// gives band 2, and class "A/B" then returns (0.074, 0.90, 1.02, 0.62). Any class other
        /// than exactly "A/B" or "C/D", including null, uses the b1 row with 0.85. The last element
        /// is 0.62 for every class.
        /// </summary>
        private static (double Vs_limit, double PGAr, double Rd, double Distance) GetSoilCoefficients(string geoClass, double hz)
        {
            int band = hz < 10 ? 0 : hz < 20 ? 1 : hz < 40 ? 2 : hz < 80 ? 3 : hz < 160 ? 4 : 5;
            double[] rd = new[] { 1.30, 1.15, 1.02, 0.90, 0.80, 0.70 };
            double[] b1 = new[] { 0.032, 0.044, 0.061, 0.085, 0.130, 0.200 };
            double[] c3 = new[] { 0.057, 0.065, 0.074, 0.085, 0.130, 0.200 };
            double[] c4 = new[] { 0.085, 0.097, 0.111, 0.126, 0.130, 0.200 };
            return geoClass == "A/B" ? (c3[band], 0.90, rd[band], 0.62)
                : geoClass == "C/D" ? (c4[band], 0.98, rd[band], 0.62)
                : (b1[band], 0.85, rd[band], 0.62);
        }

        /// <summary>
        /// Inputs are floored before use so the powers and logs stay defined. atm is divided by
        /// 101.325, which is one standard atmosphere in kPa. With gammaDry 0, atm 101.325, foHz 1
        /// and nPct 1, the result is referenceStrain 0.0352, minDamping 0.8005 and scaling 0.6329.
        /// Curvature is fixed at 0.919.
        /// </summary>
        private static (double ReferenceStrain, double Curvature, double MinDamping, double Scaling) ComputeStressDependentCoefficients(double gammaDry, double usPa, double atm, double nPct, double foHz)
        {
            double PI = Math.Max(0.0, gammaDry);
            double St = Math.Max(1.0, usPa);
            double Pa = Math.Max(1e-6, atm / 101.325);
            double Gf = Math.Max(0.1, foHz);
            double p = Math.Max(1.0, nPct);
            double referenceStrain = (0.0352 + 0.001 * PI * Math.Pow(St, 0.3246)) * Math.Pow(Pa, 0.3483);
            double curvature = 0.919;
            double minDamping = (0.8005 + 0.0129 * PI * Math.Pow(St, -0.1069)) * Math.Pow(Pa, -0.2889) * (1.0 + 0.2919 * Math.Log(Gf));
            double scaling = 0.6329 - 0.0057 * Math.Log(p);
            return (Math.Max(1e-8, referenceStrain), curvature, Math.Max(0.0, minDamping), Math.Max(0.0, scaling));
        }

        /// <summary>
        /// Makes one row per PeriodSteps entry, treated as strain in percent. Each row stores
        /// strain, G/Gmax, damping and stress in that order through the four setters, which
        /// RefreshResults reads back through the matching getters. With gmax 50000, strain 0.1 and
        /// ratio 0.5, the stress is 25.
        /// </summary>
        private static IReadOnlyList<BoreholeSample> BuildStrainCurveTable(double referenceStrain, double curvature, double minDamping, double scaling, double gmax)
        {
            var rows = new List<BoreholeSample>(PeriodSteps.Length);
            foreach (double strain in PeriodSteps)
            {
                double modulusRatio = ComputeModulusReduction(strain, referenceStrain, curvature);
                double damping = ComputeDampingRatio(strain, referenceStrain, curvature, minDamping, scaling, modulusRatio);
                double stress = gmax * modulusRatio * (strain / 100d);
                var sample = new BoreholeSample();
                sample.SetStartFrequency(strain);
                sample.SetEndFrequency(modulusRatio);
                sample.SetCenterFrequency(damping);
                sample.SetFrequencyStep(stress);
                rows.Add(sample);
            }
            return rows;
        }

        /// <summary>
        /// Computes the same four values in the same order as BuildStrainCurveTable.
        /// </summary>
        private static IReadOnlyList<BoreholeSample> BuildStrainCurveTableRatio(double referenceStrain, double curvature, double minDamping, double scaling, double gmax)
        {
            var rows = new List<BoreholeSample>(PeriodSteps.Length);
            foreach (double strain in PeriodSteps)
            {
                double modulusRatio = ComputeModulusReduction(strain, referenceStrain, curvature);
                double damping = ComputeDampingRatio(strain, referenceStrain, curvature, minDamping, scaling, modulusRatio);
                double strainFraction = strain / 100d;
                double stress = gmax * modulusRatio * strainFraction;
                var sample = new BoreholeSample();
                sample.SetStartFrequency(strain);
                sample.SetEndFrequency(modulusRatio);
                sample.SetCenterFrequency(damping);
                sample.SetFrequencyStep(stress);
                rows.Add(sample);
            }
            return rows;
        }

        /// <summary>
        /// Hyperbolic reduction 1 / (1 + (strain/referenceStrain)^curvature). Strain equal to
        /// referenceStrain gives 0.5, and non-positive inputs give 1.
        /// </summary>
        private static double ComputeModulusReduction(double strain, double referenceStrain, double curvature)
        {
            if (strain <= 0 || referenceStrain <= 0) return 1.0;
            return 1.0 / (1.0 + Math.Pow(strain / referenceStrain, curvature));
        }

        /// <summary>
        /// Computes Masing damping from the hyperbolic loop, adjusts it with a cubic whose
        /// coefficients depend on curvature, and then scales it by scaling and (G/Gmax)^0.1. The
        /// result is floored at minDamping. At strain equal to referenceStrain, masing is about
        /// 14.5 for any referenceStrain. The 1e-30 guard keeps the division finite.
        /// </summary>
        private static double ComputeDampingRatio(double strain, double referenceStrain, double curvature, double minDamping, double scaling, double modulusRatio)
        {
            if (strain <= 0 || referenceStrain <= 0) return minDamping;
            double lam = Math.Log((strain + referenceStrain) / referenceStrain);
            double streta = strain - referenceStrain * lam;
            double strata = strain * strain / (strain + referenceStrain);
            double masing = (100.0 / Math.PI) * (4 * streta / Math.Max(1e-30, strata) - 2);
            double c1 = 0.2523 + 1.8618 * curvature - 1.1143 * curvature * curvature;
            double c2 = -0.0095 - 0.0710 * curvature + 0.0805 * curvature * curvature;
            double c3 = 0.0003 + 0.0002 * curvature - 0.0005 * curvature * curvature;
            double adjusted = c1 * masing + c2 * masing * masing + c3 * masing * masing * masing;
            double damping = minDamping + scaling * adjusted * Math.Pow(Math.Max(1e-12, modulusRatio), 0.1);
            return Math.Max(minDamping, damping);
        }

        /// <summary>
        /// Rebuilds the results grid for the layer selected in PrintLayoutCombo. It stops early,
        /// leaving a status message, when there is no valid selection or no computed rows.
        /// Otherwise it writes summary rows and then one row per sample.
        /// </summary>
        private void RefreshResults()
        {
            resultsGrid.Rows.Clear();
            int idx = PrintLayoutCombo.SelectedIndex;
            if (!HasData || idx < 0 || idx >= Layers.Count) { PrintFormatLabel.Text = Lang.Translate("Tabakayı select.."); return; }
            SoilLayer3 w = Layers[idx];
            if (w.Layers().Count == 0) { PrintFormatLabel.Text = Lang.Translate("Seçilen tabaka hesap tablosunda bir sonuç içermiyor."); resultsGrid.Rows.Add("Tabaka", w.Label(), "—", "—"); return; }
            // Stiffness divided by Distance, computed only when Stiffness has a value and Distance
            // exceeds 1e-9. When null, its column shows "—".
            double? avgG0 = w.Stiffness().HasValue && w.Distance() > 1e-9 ? w.Stiffness() / w.Distance() : (double?)null;
            bool isHe = w.Label().StartsWith("HE", StringComparison.OrdinalIgnoreCase);
            bool isIngil = w.Label().StartsWith("İNGİLTEAR", StringComparison.OrdinalIgnoreCase);
            // When ShowInputDetails returns true, the cleared grid is left empty and the status
            // label unchanged.
            if (ShowInputDetails(w)) return;
            PrintFormatLabel.ForeColor = Color.DimGray;
            PrintFormatLabel.Text = Lang.Translate("Katman: " + w.Label() + " | Kalınlık: " + w.GetMidpoint().ToString("0.##", b()) + " m. Derinlik bazlı değerler aşağıdaki tabloda gösterilmektedir. " + "Toplam tabaka kütlesi: " + FormatValue(w.Stiffness(), "0.0") + " kPa. Üzerinde kalan toplam düşey efektif gerilme: " + w.Distance().ToString("0.0", b()) + " kPa." + Resources.Messages.WR());
            resultsGrid.Rows.Add("Tabaka", w.Label(), "—", "—");
            resultsGrid.Rows.Add(Resources.Messages.adu(), w.Notes(), "—", "—");
            resultsGrid.Rows.Add(Resources.Messages.rg(), w.GetMidpoint().ToString("0.00", b()) + Resources.Messages.BCP(), "—", "—");
            resultsGrid.Rows.Add(Resources.Messages.Bvq(), w.GetFrictionAngle().ToString("0.##", b()) + Resources.Messages.BQz(), "—", "—");
            resultsGrid.Rows.Add(Resources.Messages.BKk(), w.GetCompaction().ToString("0.00", b()), "—", "—");
            resultsGrid.Rows.Add(Resources.Messages.BKX(), FormatValue(w.Period(), "0") + Resources.Messages.BDm(), "—", "—");
            resultsGrid.Rows.Add(Resources.Messages.BfM(), FormatValue(w.Damping(), "0"), "—", "—");
            resultsGrid.Rows.Add(Resources.Messages.Bru(), FormatValue(w.SoilFactor(), "0.00") + Resources.Messages.BDm(), "—", "—");
            resultsGrid.Rows.Add(isHe ? Resources.Messages.BvR() : Resources.Messages.BHS(), FormatValue(w.Frequency(), "0"), "—", "—");
            resultsGrid.Rows.Add(Resources.Messages.Bkb(), w.GetYield().ToString("0.0", b()) + Resources.Messages.BQz(), "—", "—");
            resultsGrid.Rows.Add(isIngil ? Resources.Messages.aZI() : Resources.Messages.Bvr(), w.Distance().ToString("0.##", b()) + Resources.Messages.BQz(), "—", "—");
            resultsGrid.Rows.Add(Resources.Messages.BvS(), FormatValue(w.Stiffness(), "0.##") + Resources.Messages.BQz(), "—", avgG0.HasValue ? (avgG0.Value - 1.0).ToString(Resources.Messages.Bvs(), b()) : "—");
            resultsGrid.Rows.Add(Resources.Messages.BvT(), FormatValue(w.Weight(), "0.00"), "—", "—");
            // GetSampleCount is used as a row index into del, reading the column that
            // ValidateInput reads as the source. A null del or an out-of-range index yields an
            // empty string.
            string resonanceSource = del != null && w.GetSampleCount() >= 0 && w.GetSampleCount() < del.Rows.Count
                ? Convert.ToString(del.Rows[w.GetSampleCount()].Cells[32].Value)?.Trim() ?? string.Empty
                : string.Empty;
            // Only İNGİLTEAR layers whose source cell equals "Var", ignoring case, show the
            // confirmation text.
            bool resonanceCheck = isIngil && string.Equals(resonanceSource, "Var", StringComparison.OrdinalIgnoreCase);
            resultsGrid.Rows.Add("σv' depth", FormatValue(w.Height(), "0.0") + Resources.Messages.BeK(), "—", resonanceCheck ? "Onay" : "Hesap Tablosu'nda Uzağı: Sæåf");
            resultsGrid.Rows.Add("Vs rezonans", FormatValue(w.Width(), "0.0") + Resources.Messages.BeK(), "—", "Hesap Tablosu'nda Uzağı: vss");
            if (isHe) resultsGrid.Rows.Add(Resources.Messages.CQ(), "vs_c = Gmax_ardıl (Eq. 3-27)", "—", "—");
            if (isIngil) resultsGrid.Rows.Add(Resources.Messages.CQ(), "Hata A, 3-4", "—", "—");
            resultsGrid.Rows.Add("Formül", "ADI et al. Eq. 3-31, γ_0-3-28e olarak", Resources.Messages.alf(), "ADI et al. Eq. 3-28e");
            // Prints each sample's four stored values, the first prefixed "z=" and the others to
            // 3, 2 and 2 decimals.
            foreach (BoreholeSample row in w.Layers())
            {
                resultsGrid.Rows.Add("z=" + row.GetStartFrequency().ToString("0.0", b()) + " m", row.GetEndFrequency().ToString("0.000", b()), row.GetCenterFrequency().ToString("0.00", b()), row.GetFrequencyStep().ToString("0.00", b()));
            }
        }

        /// <summary>
        /// The three detail panels use the combo selection, and the three chart panels choose by
        /// channel; any other panel, or a form with no data, gets null. Channel must be set before
        /// the Where, because ToList runs the filter at once. Reference is the midpoint of the
        /// matching layers' combined depth span, so layers spanning 0–10 give 5. The first layer in
        /// the OrderBy by DistanceFromReference is returned, and ties keep Layers order.
        /// </summary>
        private SoilLayer3 GetLayerForPanel(Panel panel)
        {
            if (!HasData || Layers.Count == 0) return null;
            ChannelFilter filter = new ChannelFilter();
            if (panel == GreenDetailPanel || panel == PanelMiddle || panel == summaryPanel)
            {
                int idx = PrintLayoutCombo.SelectedIndex;
                if (idx < 0 || idx >= Layers.Count) return null;
                return Layers[idx];
            }
            if (!(panel == GreenChartPanel || panel == PinkChartPanel || panel == PrintSummaryPanel)) return null;
            filter.Channel = LayerSelector.SelectedIndex;
            List<SoilLayer3> list = Layers.Where(filter.MatchesChannel).ToList();
            if (list.Count == 0) return null;
            filter.Reference = 0.5 * (list.Min(l => l.GetTopDepth()) + list.Max(l => l.GetBottomDepth()));
            return list.OrderBy(filter.DistanceFromReference).First();
        }
    }
}
