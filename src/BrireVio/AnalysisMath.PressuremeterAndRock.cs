/*
 * Computes foundation design values from pressuremeter and rock data. The pressuremeter method
 * turns limit pressures in three depth bands into a bearing capacity, and moduli in five depth
 * zones into an equivalent modulus for settlement. The Hoek–Brown methods derive rock-mass
 * constants, equivalent friction and cohesion, and an axial capacity. The slope helper can supply
 * the normalized confining stress that CalculateHoekBrown otherwise defaults to 0.25. The
 * remaining helpers map RQD to a factor, interpolate laboratory mv at a stress, and choose a
 * consolidation-curve method.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BrireVio
{
    internal static partial class AnalysisMath
    {
        internal static PressuremeterCalculation CalculatePressuremeter(
            IReadOnlyList<PressuremeterPoint> points,
            decimal df,
            decimal b,
            decimal l,
            decimal effectiveStressAtBase,
            decimal appliedPressure,
            decimal safetyFactor,
            string bearingBehavior,
            string menardSoilType,
            string condition)
        {
            // Width is floored at 0.01 so radius and b/l never divide by zero, and length is
            // raised to at least b so b/l stays at most 1 and l/b at least 1.
            b = Math.Max(0.01m, b);
            l = Math.Max(b, l);
            decimal radius = b / 2.0m;

            // Three bands are set by the half-width around the base depth. With df=1.5 and b=2
            // (radius 1), pl1 takes depths [0, 0.5), pl2 takes [0.5, 2.5] and pl3 takes (2.5,
            // 4.5]. Only points with positive Pln count.
            decimal pl1 = GeometricMean(points
                .Where(p => p.Pln > 0 && p.Depth >= Math.Max(0.0m, df - 3.0m * radius) && p.Depth < Math.Max(0.0m, df - radius))
                .Select(p => p.Pln));

            decimal pl2 = GeometricMean(points
                .Where(p => p.Pln > 0 && p.Depth >= Math.Max(0.0m, df - radius) && p.Depth <= df + radius)
                .Select(p => p.Pln));

            decimal pl3 = GeometricMean(points
                .Where(p => p.Pln > 0 && p.Depth > df + radius && p.Depth <= df + 3.0m * radius)
                .Select(p => p.Pln));

            // Bands that produced no positive value are dropped, so plm comes from the bands that
            // have data.
            decimal plm = GeometricMean(new[] { pl1, pl2, pl3 }.Where(value => value > 0));
            decimal ca = b / l;
            // "Az kompakt" is tested first. With b=2 and l=4 (ca=0.5), kp is 1.325 for "Az
            // kompakt", 1.60 for "Kompakt" and 1.20 for anything else.
            decimal kp = bearingBehavior.StartsWith("Az kompakt", StringComparison.OrdinalIgnoreCase)
                ? 1.10m + 0.45m * ca
                : bearingBehavior.StartsWith("Kompakt", StringComparison.OrdinalIgnoreCase)
                    ? 1.20m + 0.80m * ca
                    : 1.00m + 0.40m * ca;
            decimal netUltimate = Math.Max(0.0m, kp * plm * 10.0m);
            decimal ultimate = netUltimate + effectiveStressAtBase;
            // A safety factor below 1 is treated as 1. The effective stress at the base is added
            // back unfactored, so netUltimate 100, safety factor 3 and stress 20 give about 53.33.
            decimal allowable = netUltimate / Math.Max(1.0m, safetyFactor) + effectiveStressAtBase;

            // Only points at or below the base with positive Em feed the modulus zones, sorted by
            // depth before ZoneHarmonic reads them.
            List<PressuremeterPoint> depthOrdered = points
                .Where(p => p.Em > decimal.Zero && p.Depth >= df)
                .OrderBy(p => p.Depth)
                .ToList();
            // Zone bounds scale with width. With df=1 and b=2 the five zones span 1–2, 2–3, 3–6,
            // 6–9 and 9–17.
            decimal e1 = ZoneHarmonic(depthOrdered, df, df + 0.5m * b);
            decimal e2 = ZoneHarmonic(depthOrdered, df + 0.5m * b, df + b);
            decimal e345 = ZoneHarmonic(depthOrdered, df + b, df + 2.5m * b);
            decimal e678 = ZoneHarmonic(depthOrdered, df + 2.5m * b, df + 4.0m * b);
            decimal e916 = ZoneHarmonic(depthOrdered, df + 4.0m * b, df + 8.0m * b);
            decimal edm;
            string edExpression;
            // Without an E1 value Ed is zero, which later makes the settlement zero.
            if (e1 <= 0)
            {
                edm = 0.0m;
                edExpression = "Ed hesaplanamadı: E1 zonunda veri yok";
            }
            else if (e2 <= 0 || e345 <= 0)
            {
                // When E2 or E345 is missing, the weights of the zones that are present are
                // summed. The weights are E1 1, E2 1/0.85≈1.176, E345 1, E678 0.4 and E916 0.4.
                // Example: E1 and E678 alone give Ed=1.4/(1/E1+1/(2.5E678)).
                decimal zoneSum = 1.0m;
                decimal inverseSum = 1.0m / e1;
                string expression = "E1";
                if (e2 > 0)
                {
                    zoneSum += 1.0m / 0.85m;
                    inverseSum += 1.0m / (0.85m * e2);
                    expression += "+E2";
                }

                if (e345 > 0)
                {
                    zoneSum += 1.0m;
                    inverseSum += 1.0m / e345;
                    expression += "+E345";
                }

                if (e678 > 0)
                {
                    zoneSum += 0.4m;
                    inverseSum += 1.0m / (2.5m * e678);
                    expression += "+E678";
                }

                if (e916 > 0)
                {
                    zoneSum += 0.4m;
                    inverseSum += 1.0m / (2.5m * e916);
                    expression += "+E916";
                }

                edm = zoneSum / inverseSum;
                edExpression = $"Ed={zoneSum:0.###}/[Σ 1/(kat.·E)]";
            }
            else if (e916 > 0 && e678 > 0)
            {
                // All five zones present: the E678 and E916 terms are divided by 2.5 and the
                // numerator is 4.
                decimal inverseSum = 1.0m / e1 + 1.0m / (0.85m * e2) + 1.0m / e345 + 1.0m / (2.5m * e678) + 1.0m / (2.5m * e916);
                edm = 4.0m / inverseSum;
                edExpression = "Ed=4/[1/E1+1/(0,85E2)+1/E345+1/(2,5E678)+1/(2,5E916)]";
            }
            else if (e678 > 0)
            {
                decimal inverseSum = 1.0m / e1 + 1.0m / (0.85m * e2) + 1.0m / e345 + 1.0m / (2.5m * e678);
                edm = 3.6m / inverseSum;
                edExpression = "Ed=3,6/[1/E1+1/(0,85E2)+1/E345+1/(2,5E678)]";
            }
            else
            {
                decimal inverseSum = 1.0m / e1 + 1.0m / (0.85m * e2) + 1.0m / e345;
                edm = 3.2m / inverseSum;
                edExpression = "Ed=3,2/[1/E1+1/(0,85E2)+1/E345]";
            }
            // E1 alone is used as the modulus for the second settlement term.
            decimal a = e1;
            decimal alpha = MenardAlpha(menardSoilType, condition);
            // l/b is capped at 10 for both tables. At l/b=2 they give lambda 1.18 and mSettlement
            // 1.50.
            decimal lambda = Interpolate(
                Math.Clamp(l / b, 1.0m, 10.0m),
                new[] { 1.0m, 2.0m, 3.0m, 5.0m, 10.0m },
                new[] { 1.10m, 1.18m, 1.25m, 1.36m, 1.45m });
            decimal mSettlement = Interpolate(
                Math.Clamp(l / b, 1.0m, 10.0m),
                new[] { 1.0m, 2.0m, 3.0m, 5.0m, 10.0m },
                new[] { 1.10m, 1.50m, 1.75m, 2.10m, 2.40m });

            decimal q = Math.Max(0.0m, appliedPressure);
            decimal shallowMenardTerm = edm * 10.0m;
            decimal deepMenardTerm = a * 10.0m;
            // The first term uses Ed with a width power of alpha, and the second uses E1 with
            // lambda and b. If either modulus term is not positive, the result is zero. b ≥ 0.01
            // keeps the base of the power positive.
            decimal potentialSettlementCm = shallowMenardTerm <= 0 || deepMenardTerm <= 0 ? 0 : 2m / (9m * shallowMenardTerm) * q * 0.60m
                * (decimal)Math.Pow((double)(mSettlement * b / 0.6m), (double)alpha) + (alpha / (9m * deepMenardTerm)) * q * lambda * b;
            // This ratio uses every point with positive Em and Pln at any depth, not only the
            // zones below the base.
            List<decimal> ratios = points.Where(point => point.Em > 0 && point.Pln > 0).Select(point => point.Em / point.Pln).ToList();
            decimal averageRatio = ratios.Count == 0 ? 0 : ratios.Average();

            return new PressuremeterCalculation(
                pl1,
                pl2,
                pl3,
                plm,
                kp,
                ultimate,
                netUltimate,
                allowable,
                alpha,
                lambda,
                mSettlement,
                a,
                edm,
                e1,
                e2,
                e345,
                e678,
                e916,
                averageRatio,
                q,
                edExpression,
                Math.Max(0m, potentialSettlementCm * 100m));
        }

        internal static HoekBrownCalculation CalculateHoekBrown(
            decimal sigmaCi,
            decimal mi,
            decimal gsi,
            decimal disturbance,
            decimal b,
            decimal l,
            decimal safetyFactor,
            decimal sigma3Normalized = 0.25m)
        {
            // GSI and D are clamped before the generalized Hoek–Brown expressions. At GSI=100 and
            // D=0 they give mb=mi, s=1 and a=0.5. At GSI=50 and D=0, s≈0.0039 and mb≈0.168·mi.
            double effectiveGsi = (double)Math.Clamp(gsi, 0.0m, 100.0m);
            double d = (double)Math.Clamp(disturbance, 0.0m, 1.0m);
            double mb = (double)mi * Math.Exp((effectiveGsi - 100.0d) / (28.0d - 14.0d * d));
            double s = Math.Exp((effectiveGsi - 100.0d) / (9.0d - 3.0d * d));
            double a = 0.5d + (Math.Exp(-effectiveGsi / 15.0d) - Math.Exp(-100.0d / 15.0d)) / 6.0d;
            double denominatorSigmaCm = (double)sigmaCi * Math.Pow(s, a);
            // Floored at 1e-6 so the power term with the negative exponent a−1 stays finite. The
            // returned record still carries the unclamped argument.
            double normalizedSigma3 = Math.Max(1e-6d, (double)sigma3Normalized);
            double sigma3Over = Math.Pow(s + mb * normalizedSigma3, a - 1d);
            double tanPhi = 6d * a * mb * sigma3Over;
            double sinDenominator = 2d * (1d + a) * (2d + a) + tanPhi;
            // The sine argument is clamped to [-1, 1] and its divisor floored so Asin cannot
            // return NaN from rounding.
            double phiRadians = Math.Asin(Math.Clamp(tanPhi / Math.Max(1e-7d, sinDenominator), -1d, 1d));
            double cohesionNormalized = (1d + 2d * a) * s + (1d - a) * mb * normalizedSigma3;
            double cohesionDivisor = (1d + a) * (2d + a) * Math.Sqrt(1d + tanPhi / Math.Max(1e-7d, (1d + a) * (2d + a)));
            double cohesionMpa = (double)sigmaCi * cohesionNormalized * sigma3Over / Math.Max(1e-7d, cohesionDivisor);
            // A non-positive width is treated as a square footing. l/b is capped at 6, where the
            // shape coefficient reaches 1.00 from 1.25 at l/b=1.
            decimal l_over_b = b <= 0
                ? 1.0m
                : Math.Max(1.0m, l / b);

            decimal shapeCoef = Interpolate(Math.Min(6m, l_over_b),
                new[] { 1.0m, 2.0m, 5.0m, 6.0m },
                new[] { 1.25m, 1.12m, 1.05m, 1.00m });

            double ultimateAxial_Mpa = (double)shapeCoef * (double)sigmaCi * Math.Sqrt(s)
                                       * (1.0d + Math.Sqrt(mb / Math.Sqrt(Math.Max(1e-14d, s)) + 1.0d));

            // Consistent with the names, the MPa result is scaled to t/m², and the allowable value
            // divides it by a safety factor of at least 1.
            decimal ultimateAxial_Tm2 = (decimal)ultimateAxial_Mpa * 101.971621m;
            return new HoekBrownCalculation(
                (decimal)mb,
                (decimal)s,
                (decimal)a,
                (decimal)denominatorSigmaCm,
                (decimal)Math.Max(0.0d, cohesionMpa),
                (decimal)(phiRadians * 180.0d / Math.PI),
                sigma3Normalized,
                shapeCoef,
                ultimateAxial_Tm2,
                ultimateAxial_Tm2 / Math.Max(1.0m, safetyFactor));
        }

        internal static decimal CalculateHoekSlopeSigma3Normalized(decimal sigmaCiMpa, decimal mb, decimal s, decimal a, decimal unitWeightTm3, decimal slopeHeightM)
        {
            // Non-positive strength, unit weight or height returns 0.25, the same default
            // CalculateHoekBrown uses.
            if (sigmaCiMpa <= 0 || unitWeightTm3 <= 0 || slopeHeightM <= 0)
            {
                return 0.25m;
            }

            // mb and s are floored at 1e-7 so the power of (mb/4+s) and the later divisions stay
            // finite.
            double mbValue = Math.Max(1e-7d, (double)mb);
            double sValue = Math.Max(1e-7d, (double)s);
            double aValue = (double)a;
            double ciMpa = (double)sigmaCiMpa;
            double normalizedSigma3 = ciMpa
                * (mbValue + 4.0d * sValue - aValue * (mbValue - 8.0d * sValue))
                * Math.Pow(mbValue / 4.0d + sValue, aValue - 1d)
                / (2.0d * (1.0d + aValue) * (2.0d + aValue));
            if (normalizedSigma3 <= 0.0d)
            {
                return 0.25m;
            }

            // Consistent with the names, unit weight in t/m³ is scaled to MPa per metre before
            // being multiplied by the slope height.
            double gammaMpaM = (double)unitWeightTm3 * 0.00980665d;
            double sigma3Max = normalizedSigma3 / Math.Max(1e-9d, gammaMpaM * (double)slopeHeightM);
            double nominalSigma1 = 0.72d * normalizedSigma3 * Math.Pow(sigma3Max, -0.91d);
            // The result is a ratio to sigmaCi, floored at 1e-6 so a zero or negative value is
            // never returned.
            return (decimal)Math.Max(1e-6d, nominalSigma1 / ciMpa);
        }

        internal static decimal RockQualityFactor(decimal rqd)
        {
            // RQD is clamped to 0–100. Below 75 the factor steps through 0.15, 0.20 and 0.25. At
            // 75 it jumps to 0.30, then follows the tables to 0.70 at 90 and 1.00 at 100.
            rqd = Math.Clamp(rqd, 0.0m, 100.0m);
            if (rqd < 25m)
            {
                return 0.15m;
            }

            if (rqd < 50m)
            {
                return 0.20m;
            }

            if (rqd < 75m)
            {
                return 0.25m;
            }

            if (rqd < 90m)
            {
                return Interpolate(rqd, new[] { 75m, 90m }, new[] { 0.30m, 0.70m });
            }

            return Interpolate(rqd, new[] { 90m, 100m }, new[] { 0.70m, 1.00m });
        }

        internal static bool TryInterpolateLaboratoryMv(
            IEnumerable<BrireVio.Models.MvLaboratoryPoint> source,
            decimal effectiveStressKpa,
            out decimal mvCm2Kg,
            out string message)
        {
            // Both outputs are set before any return, so callers see defined values even when the
            // method returns false.
            mvCm2Kg = 0;
            message = "Laboratuvar mv verisi yok.";

            // Null input is treated as empty. Points with equal Δσ are merged by averaging their
            // mv, so each load step appears once in ascending order.
            var ordered = (source ?? Enumerable.Empty<BrireVio.Models.MvLaboratoryPoint>())
                .Where(point => point.DeltaSigmaKgCm2 > 0 && point.MvCm2Kg >= 0)
                .GroupBy(point => point.DeltaSigmaKgCm2)
                .Select(group => new { Delta = group.Key, Mv = (decimal)group.Average(point => point.MvCm2Kg) })
                .OrderBy(point => point.Delta)
                .ToList();

            if (ordered.Count == 0)
            {
                return false;
            }

            // Consistent with the names, stress in kPa is converted to kg/cm², so 196.14 kPa gives
            // 2.0.
            decimal deltaKgCm2 = Math.Max(0m, effectiveStressKpa) / 98.070m;
            if (ordered.Count == 1)
            {
                mvCm2Kg = ordered[0].Mv;
                message = $"Tek laboratuvar noktası kullanıldı: Δσ={ordered[0].Delta:0.####} kg/cm², mv={mvCm2Kg:0.####} cm²/kg.";
                return true;
            }

            // Stresses outside the tested range take the nearest end value instead of
            // extrapolating.
            if (deltaKgCm2 <= ordered[0].Delta)
            {
                mvCm2Kg = ordered[0].Mv;
                message = $"σ′v,orta={deltaKgCm2:0.####} kg/cm² deney aralığının altında; ilk mv değeri kullanıldı.";
                return true;
            }

            if (deltaKgCm2 >= ordered[ordered.Count - 1].Delta)
            {
                mvCm2Kg = ordered[ordered.Count - 1].Mv;
                message = $"σ′v,orta={deltaKgCm2:0.####} kg/cm² deney aralığının üstünde; son mv değeri kullanıldı.";
                return true;
            }

            for (int index = 0; index < ordered.Count - 1; index++)
            {
                var lower = ordered[index];
                var upper = ordered[index + 1];
                if (deltaKgCm2 < lower.Delta || deltaKgCm2 > upper.Delta)
                {
                    continue;
                }

                // Linear interpolation between the bracketing steps. With points (1, 0.04) and (4,
                // 0.01), a stress of 2.0 gives t=1/3 and mv=0.03.
                decimal t = (deltaKgCm2 - lower.Delta) / Math.Max(0.000000001m, upper.Delta - lower.Delta);
                mvCm2Kg = lower.Mv + t * (upper.Mv - lower.Mv);
                message = $"σ′v,orta={deltaKgCm2:0.####} kg/cm²; {lower.Delta:0.####}–{upper.Delta:0.####} kg/cm² aralığında doğrusal enterpolasyon.";
                return true;
            }

            return false;
        }

        internal static ConsolidationCurveCalculation CalculateConsolidationCurve(
            IEnumerable<BrireVio.Models.ConsolidationLaboratoryPoint> source,
            decimal inSituEffectiveStressKpa,
            bool yontem2)
        {
            // The flag only selects between the two overloads that take the same points and
            // stress.
            if (!yontem2)
            {
                return CalculateConsolidationCurve(source, inSituEffectiveStressKpa);
            }

            return CalculateConsolidationCurveV2(source, inSituEffectiveStressKpa);
        }
    }
}
