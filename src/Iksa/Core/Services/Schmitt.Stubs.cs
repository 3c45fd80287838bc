/*
 * Computes lateral earth pressure coefficients and the resulting pressures for one soil layer: an
 * at-rest K0, Mazindrani and Caquot-Kerisel drained results, a total-stress undrained result, and
 * Mononobe-Okabe seismic coefficients. CalculateAll chooses methods from the layer's stress state
 * and returns their PressureMethodResult records in a fixed order. The drained methods clamp
 * angles and return a null coefficient when a square-root term goes negative or a cosine is near
 * zero, adding a message to the optional warnings set for most of those cases. The Caquot-Kerisel
 * passive coefficient is read from static tables by interpolating on friction angle and the
 * wall-friction/friction ratio.
 */
using Iksa.Core.Domain;

namespace Iksa.Core.Services;

public static class PressureCoefficientCalculator
{
    /// <summary>
    /// Tolerance used for near-zero denominators, near-zero cosines and slightly negative
    /// radicands.
    /// </summary>
    private const double Epsilon = 1e-10;
    /// <summary>
    /// Row axis of the Caquot tables in degrees, ascending; FindInterval depends on this ascending
    /// order.
    /// </summary>
    private static readonly double[] CaquotAngles = [10, 15, 20, 25, 30, 35, 40, 45];
    /// <summary>
    /// Column axis of CaquotPassivePi: the ratio |wall friction| / friction angle, running from 0
    /// to 1.
    /// </summary>
    private static readonly double[] CaquotRatios = [0.0, 0.2, 0.4, 0.6, 0.8, 1.0];
    /// <summary>
    /// One value per CaquotAngles entry, read by linear interpolation as the base factor of the
    /// Caquot-Kerisel passive coefficient.
    /// </summary>
    private static readonly double[] CaquotActiveAngles = [1.64, 2.19, 3.01, 4.29, 6.42, 10.20, 17.50, 33.50];
    /// <summary>
    /// Rows follow CaquotAngles and columns follow CaquotRatios; every row ends in 1.000, so a
    /// ratio of 1 leaves the base factor unchanged.
    /// </summary>
    private static readonly double[,] CaquotPassivePi =
    {
        { 0.864, 0.898, 0.929, 0.962, 0.989, 1.000 },
        { 0.775, 0.830, 0.881, 0.934, 0.979, 1.000 },
        { 0.678, 0.752, 0.824, 0.901, 0.968, 1.000 },
        { 0.574, 0.666, 0.759, 0.860, 0.954, 1.000 },
        { 0.467, 0.574, 0.686, 0.811, 0.937, 1.000 },
        { 0.362, 0.475, 0.603, 0.752, 0.916, 1.000 },
        { 0.262, 0.375, 0.512, 0.682, 0.886, 1.000 },
        { 0.174, 0.276, 0.414, 0.600, 0.848, 1.000 }
    };

    /// <summary>
    /// A manual K0 is returned as entered, floored at 0; otherwise the value is (1 - sin phi) *
    /// OCR^sin phi * (1 + sin beta), with phi and beta clamped to 0-89 degrees and OCR floored at
    /// 1. Example: phi=30, OCR=1, beta=0 gives 0.5, and beta=30 raises it to 0.75; a negative beta
    /// is clamped to 0 and so never lowers K0.
    /// </summary>
    public static double CalculateK0(SoilLayer layer, double betaDegrees = 0.0)
    {
        ArgumentNullException.ThrowIfNull(layer);

        if (layer.UseManualK0)
        {
            return Math.Max(0.0, layer.K0);
        }

        var frictionAngle = Rad(Math.Clamp(layer.FrictionAngle, 0.0, 89.0));
        var ocr = Math.Max(1.0, layer.Ocr);
        var k0 = (1.0 - Math.Sin(frictionAngle)) * Math.Pow(ocr, Math.Sin(frictionAngle));
        var beta = Rad(Math.Clamp(betaDegrees, 0.0, 89.0));
        return Math.Max(0.0, k0 * (1.0 + Math.Sin(beta)));
    }

    /// <summary>
    /// Undrained layers get only the total-stress result; all other layers get Mazindrani,
    /// Caquot-Kerisel and total-stress results, in that order, and the list capacity of 3 matches
    /// that drained case.
    /// </summary>
    public static IReadOnlyList<PressureMethodResult> CalculateAll(
        SoilLayer layer,
        double effectiveVerticalStress,
        double betaDegrees,
        ISet<string>? warnings = null)
    {
        ArgumentNullException.ThrowIfNull(layer);
        var results = new List<PressureMethodResult>(3);
        if (layer.StressState == StressState.Undrained)
        {
            results.Add(CalculateTotalStress(layer, effectiveVerticalStress));
            return results;
        }

        results.Add(CalculateMazindrani(layer, effectiveVerticalStress, betaDegrees, warnings));
        results.Add(CalculateCaquotKerisel(layer, effectiveVerticalStress, betaDegrees, warnings));
        results.Add(CalculateTotalStress(layer, effectiveVerticalStress));
        return results;
    }

    public static PressureMethodResult CalculateMazindrani(
        SoilLayer layer,
        double effectiveVerticalStress,
        double betaDegrees,
        ISet<string>? warnings = null)
    {
        // The active call also returns the unfloored coefficient through activePi, which can be
        // negative when cohesion dominates, while the returned coefficients are floored at 0.
        var activeC = C1(active: true, layer, effectiveVerticalStress, betaDegrees, warnings, out var activePi);
        var passiveC = C1(active: false, layer, effectiveVerticalStress, betaDegrees, warnings, out _);
        var beta = Rad(betaDegrees);
        // Pressures are coefficient * vertical stress * cos beta; the cosine is floored at 0, and
        // a null coefficient yields a null pressure through nullable arithmetic.
        var cos = Math.Max(0.0, Math.Cos(beta));
        return new PressureMethodResult(
            PressureMethod.Mazindrani,
            activeC,
            passiveC,
            activeC * effectiveVerticalStress * cos,
            passiveC * effectiveVerticalStress * cos,
            "K=C1 Cos(beta)",
            activeC.HasValue ? activePi * effectiveVerticalStress * cos : null);
    }

    /// <summary>
    /// Active pressure is (stress * Ka - 2c * cos phi * cos beta / (1 + sin(phi + delta - beta))) *
    /// cos delta. The unfloored value is kept as piCohesion and floored at 0 for pa. Passive
    /// pressure is (stress * Kp + 2c * sqrt(Kp)) * cos delta.
    /// </summary>
    public static PressureMethodResult CalculateCaquotKerisel(
        SoilLayer layer,
        double effectiveVerticalStress,
        double betaDegrees,
        ISet<string>? warnings = null)
    {
        var activeP = CalculateCaquotActiveCoefficient(layer, betaDegrees, warnings);
        var passiveP = CalculateCaquotKeriselPassiveCoefficient(layer, warnings);
        var phi = Rad(Math.Clamp(layer.FrictionAngle, 0.0, 89.0));
        var delta = Rad(Math.Clamp(layer.WallFrictionAngle, -89.0, 89.0));
        var beta = Rad(Math.Clamp(betaDegrees, -89.0, 89.0));
        var cohesion = Math.Max(0.0, layer.EffectiveCohesion);
        double? pa = null;
        double? piCohesion = null;
        if (activeP is { } ka)
        {
            var denominator = 1.0 + Math.Sin(phi + delta - beta);
            // When this denominator is near zero, pa and piCohesion both stay null even though Ka
            // exists. Example: phi=30, delta=20, beta=0 gives 1 + sin 50 = 1.766.
            if (Math.Abs(denominator) > Epsilon)
            {
                var cohesionFactor = Math.Cos(phi) * Math.Cos(beta) / denominator;
                piCohesion = (effectiveVerticalStress * ka - 2.0 * cohesion * cohesionFactor) * Math.Max(0.0, Math.Cos(delta));
                pa = Math.Max(0.0, piCohesion.Value);
            }
        }

        double? pp = passiveP is { } kp
            ? (effectiveVerticalStress * kp + 2.0 * cohesion * Math.Sqrt(Math.Max(0.0, kp))) * Math.Max(0.0, Math.Cos(delta))
            : null;
        return new PressureMethodResult(PressureMethod.CaquotKerisel, activeP, passiveP, pa, pp, "Caquot-Kerisel tablolari", piCohesion);
    }

    /// <summary>
    /// Uses phi=0 with both coefficients set to 1: active is stress - 2Su floored at 0, passive is
    /// stress + 2Su. Example: stress=100 and Su=30 give 40 and 160; Su=60 drives active to 0.
    /// </summary>
    public static PressureMethodResult CalculateTotalStress(SoilLayer layer, double effectiveVerticalStress)
    {
        var su = Math.Max(0.0, layer.UndrainedShearStrength);
        return new PressureMethodResult(
            PressureMethod.TotalStress,
            1.0,
            1.0,
            Math.Max(0.0, effectiveVerticalStress - 2.0 * su),
            effectiveVerticalStress + 2.0 * su,
            "TSMK, phi=0, c_basincli=Su",
            null);
    }

    /// <summary>
    /// Multiplies the Coulomb-form active coefficient for a vertical wall (cp) by a correction
    /// factor ca of at least 1, built from a polynomial in a normalized angle coordinate. Example:
    /// phi=30, delta=0, beta=0 gives x=0, piTable=1 and ca=1, so the result is cos^2 30 / (1 + sin
    /// 30)^2 = 0.333.
    /// </summary>
    public static double? CalculateCaquotActiveCoefficient(SoilLayer layer, double betaDegrees, ISet<string>? warnings = null)
    {
        var phiDeg = Math.Clamp(layer.FrictionAngle, 0.0, 89.0);
        var deltaDeg = Math.Clamp(layer.WallFrictionAngle, -89.0, 89.0);
        // A zero friction angle returns 1.0 before any of the slope or wall-friction checks run.
        if (phiDeg <= Epsilon)
        {
            return 1.0;
        }

        // Slope or wall friction larger than phi is rejected with a warning; betaDegrees itself is
        // not clamped here.
        if (Math.Abs(betaDegrees) > phiDeg + 1e-8 || Math.Abs(deltaDeg) > phiDeg + 1e-8)
        {
            warnings?.Add(Dil.C(">{0:0.#} derece egim/meyil veya >phi duvar surtunmesi Caquot-Kerisel aktif basinc durumunda desteklenmiyor; hesap notlandi ({1}).", phiDeg, layer.Name));
            return null;
        }

        var phi = Rad(phiDeg);
        var delta = Rad(deltaDeg);
        var beta = Rad(betaDegrees);
        var cosDelta = Math.Cos(delta);
        var cosBeta = Math.Cos(beta);
        if (cosDelta <= Epsilon || cosBeta <= Epsilon)
        {
            return null;
        }

        // Example: phi=30, delta=20, beta=0 gives a radicand of sin 50 * sin 30 / cos 20 = 0.408
        // and a root of 0.638, so cp = 0.75 / (0.940 * 1.638^2) = 0.297.
        var radicand = Math.Sin(phi + delta) * Math.Sin(phi - beta) / (cosDelta * cosBeta);
        if (radicand < -Epsilon)
        {
            warnings?.Add(Dil.C("Caquot-Kerisel aktif basinc kok ifadesi negatif; tablo degeri yerine gorsel onay gerekli ({0}).", layer.Name));
            return null;
        }

        var cp = Math.Pow(Math.Cos(phi), 2.0) / (cosDelta * Math.Pow(1.0 + Math.Sqrt(Math.Max(0.0, radicand)), 2.0));
        // Because |beta| <= phi has already been checked, the ratio stays within [-1, 1]; the
        // clamp only absorbs rounding error.
        var i = Math.Asin(Math.Clamp(Math.Sin(beta) / Math.Sin(phi), -1.0, 1.0));
        var phiPrime = 0.0;
        // With delta=0, phiPrime stays 0, which avoids computing cot 0.
        if (Math.Abs(delta) > 1e-8)
        {
            var m = 1.0 / Math.Tan(delta);
            var n = 1.0 / Math.Tan(phi);
            // With 0 < |delta| <= phi, cot|delta| >= cot phi, so m^2 >= n^2 and this test only
            // catches rounding error.
            var discriminant = m * m - n * n;
            if (discriminant < -Epsilon)
            {
                warnings?.Add(Dil.C("Caquot-Kerisel phi' kok ifadesi negatif; ilgili aktif basinc katsayisi hesaplanamadi ({0}).", layer.Name));
                return null;
            }

            var ctanI = 1.0 / Math.Sin(phi);
            phiPrime = 2.0 * Math.Atan((Math.Abs(m) - Math.Sqrt(Math.Max(0.0, discriminant))) / (1.0 + ctanI));
        }

        var x = phiPrime + beta - i;
        // For phi clamped to 89 degrees or less, 4*phi - 2*pi is negative, so x is divided by a
        // negative value.
        var denominatorX = 4.0 * phi - Math.PI * 2.0;
        if (Math.Abs(denominatorX) <= Epsilon)
        {
            warnings?.Add(Dil.C("Caquot-Kerisel aktif basinc tablo koordinati sifira yakin; Ca=1 normalize edildi ({0}).", layer.Name));
            return null;
        }

        var normalized = x / denominatorX;
        var Ct = Math.Pow(Math.Tan(phi), 2.0);
        var Cu = (2.0 - (Math.Pow(Math.Tan(beta), 2.0) + Math.Pow(Math.Tan(delta), 2.0)) / (2.0 * Ct)) * Math.Sqrt(Math.Sin(phi));
        // The polynomial equals 1 at normalized=0 and decreases as |normalized| grows.
        var piTable = (1.0 - 0.9 * normalized * normalized - 0.1 * Math.Pow(normalized, 4.0)) * (1.0 - 0.3 * Math.Pow(normalized, 3.0));
        if (piTable <= Epsilon)
        {
            warnings?.Add(Dil.C("Caquot-Kerisel aktif basinc Pi tablo degeri sifira yakin ({0:0.###}); Ca=1 normalize edildi ({1}).", normalized, layer.Name));
            return Math.Max(0.0, cp);
        }

        // ca = piTable^(-Cu); a non-finite result or one below 1 resets ca to 1, so the correction
        // never lowers cp.
        var ca = Math.Pow(piTable, -Cu);
        if (!double.IsFinite(ca) || ca < 1.0)
        {
            ca = 1.0;
        }

        // Wall friction above two thirds of phi only adds a warning; the coefficient is still
        // returned.
        if (Math.Abs(deltaDeg) > (2.0 / 3.0) * phiDeg + 1e-8)
        {
            warnings?.Add(Dil.C("Caquot-Kerisel duvar surtunmesi phi'nin 2/3 degerini asiyor; tablo siniri ({0:0.00} phi) notlandi ({1}).", Math.Abs(deltaDeg) / phiDeg, layer.Name));
        }

        return Math.Max(0.0, ca * cp);
    }

    /// <summary>
    /// Seismic angle theta = atan(kh / (1 - kv)), with kv clamped to +-0.9, the denominator floored
    /// at 0.05 and kh floored at 0. Example: kh=0.2 and kv=0 give theta = 11.31 degrees. The result
    /// is cos^2(phi - theta) / (cos theta * cos(delta + theta) * (1 + sqrt(radicand))^2).
    /// </summary>
    public static double? CalculateMononobeOkabeActiveCoefficient(SoilLayer layer, double betaDegrees, double kh, double kv, ISet<string>? warnings = null)
    {
        var phiDeg = Math.Clamp(layer.FrictionAngle, 0.0, 89.0);
        var deltaDeg = Math.Clamp(layer.WallFrictionAngle, -89.0, 89.0);
        if (phiDeg <= Epsilon)
        {
            return 1.0;
        }

        var denominatorForTheta = Math.Max(0.05, 1.0 - Math.Clamp(kv, -0.9, 0.9));
        var theta = Math.Atan2(Math.Max(0.0, kh), denominatorForTheta);
        var thetaDeg = theta * 180.0 / Math.PI;
        // When phi is within one degree of theta or below it, the method returns null with a
        // warning.
        if (phiDeg - thetaDeg <= 1.0)
        {
            warnings?.Add(Dil.C("Mononobe-Okabe aktif formulunde phi-theta dar; hesap notlandi (kh={0:0.000}, phi={1:0.#}, {2}).", kh, phiDeg, layer.Name));
            return null;
        }

        var phi = Rad(phiDeg);
        var delta = Rad(deltaDeg);
        var beta = Rad(betaDegrees);
        var cosTheta = Math.Cos(theta);
        var cosDeltaTheta = Math.Cos(delta + theta);
        var cosBeta = Math.Cos(beta);
        if (cosTheta <= Epsilon || cosDeltaTheta <= Epsilon || cosBeta <= Epsilon)
        {
            return null;
        }

        // A backfill slope steeper than phi - theta does not return null; instead it returns the
        // formula with the root term taken as 0 and adds a warning.
        if (betaDegrees > phiDeg - thetaDeg + 1e-8)
        {
            warnings?.Add(Dil.C("Mononobe-Okabe aktif formulunde dolgu eğimi phi-theta sınırını aşıyor; notlandi ({0}).", layer.Name));
            return Math.Max(0.0, Math.Pow(Math.Cos(phi - theta), 2.0) / (cosTheta * cosDeltaTheta));
        }

        var radicand = Math.Sin(phi + delta) * Math.Sin(phi - theta - beta) / (cosDeltaTheta * cosBeta);
        if (radicand < -Epsilon)
        {
            warnings?.Add(Dil.C("Mononobe-Okabe aktif kok ifadesi negatif; ilgili katsayi hesaplanamadi ({0}).", layer.Name));
            return null;
        }

        var value = Math.Pow(Math.Cos(phi - theta), 2.0) / (cosTheta * cosDeltaTheta * Math.Pow(1.0 + Math.Sqrt(Math.Max(0.0, radicand)), 2.0));
        return Math.Max(0.0, value);
    }

    /// <summary>
    /// Uses the same theta as the active case, clamps beta to +-45 degrees and does not read wall
    /// friction.
    /// </summary>
    public static double? CalculateMononobeOkabePassiveCoefficient(SoilLayer layer, double betaDegrees, double kh, double kv, ISet<string>? warnings = null)
    {
        var phiDeg = Math.Clamp(layer.FrictionAngle, 0.0, 89.0);
        if (phiDeg <= Epsilon)
        {
            return 1.0;
        }

        var denominatorForTheta = Math.Max(0.05, 1.0 - Math.Clamp(kv, -0.9, 0.9));
        var theta = Math.Atan2(Math.Max(0.0, kh), denominatorForTheta);
        var phi = Rad(phiDeg);
        var beta = Rad(Math.Clamp(betaDegrees, -45.0, 45.0));
        var cosTheta = Math.Cos(theta);
        var cosBeta = Math.Cos(beta);
        if (cosTheta <= Epsilon || cosBeta <= Epsilon)
        {
            return null;
        }

        var radicand = Math.Sin(phi) * Math.Sin(phi + beta - theta) / (cosTheta * cosBeta);
        if (radicand < -Epsilon)
        {
            warnings?.Add(Dil.C("Mononobe-Okabe pasif kok ifadesi negatif; ilgili katsayi hesaplanamadi ({0}).", layer.Name));
            return null;
        }

        // When |1 - sqrt| is below 1e-5, root is set to 1e-5 so the division stays finite, and any
        // non-finite result still becomes null.
        var root = 1.0 - Math.Sqrt(Math.Max(0.0, radicand));
        if (Math.Abs(root) < 1e-5)
        {
            root = 1e-5;
        }

        var value = Math.Pow(Math.Cos(phi - theta), 2.0) / (cosTheta * cosTheta * root * root);
        return double.IsFinite(value) ? Math.Max(0.0, value) : null;
    }

    /// <summary>
    /// Phi outside the table range of 10-45 degrees, or |wall friction| above phi, returns null
    /// with a warning. Otherwise the method multiplies the linearly interpolated base factor by the
    /// bilinearly interpolated Pi factor. Example: phi=32.5 with delta=0 gives a base factor of
    /// 6.42 + 0.5 * (10.20 - 6.42) = 8.31, taken from the ratio-0 column.
    /// </summary>
    public static double? CalculateCaquotKeriselPassiveCoefficient(SoilLayer layer, ISet<string>? warnings = null)
    {
        var phiDeg = layer.FrictionAngle;
        if (phiDeg < CaquotAngles[0] - 1e-8 || phiDeg > CaquotAngles[^1] + 1e-8)
        {
            warnings?.Add(Dil.C("Caquot-Kerisel pasif tablo kapsami disi (phi={1:0.#}); ilgili katsayi hesaplanamadi ({0}).", layer.Name, phiDeg));
            return null;
        }

        if (Math.Abs(layer.WallFrictionAngle) > phiDeg + 1e-8)
        {
            warnings?.Add(Dil.C("Caquot-Kerisel pasif duvar surtunmesi phi degerini asiyor; katsayi hesaplanamadi ({0}).", layer.Name));
            return null;
        }

        var ratio = phiDeg <= Epsilon ? 0.0 : Math.Abs(layer.WallFrictionAngle) / phiDeg;
        var cp = InterpolateLinear(CaquotAngles, CaquotActiveAngles, phiDeg);
        var pi = InterpolateBilinear(CaquotAngles, CaquotRatios, CaquotPassivePi, phiDeg, ratio);
        return cp * pi;
    }

    /// <summary>
    /// Closed-form coefficient with cohesion normalized by p: (2cos^2 beta + 2(c/p) cos phi sin phi
    /// -+ sqrt(D)) / cos^2 phi - 1, taking the minus sign for the active case. Example: beta=0,
    /// c=0, phi=30 gives D=1, so the active value is 1/0.75 - 1 = 0.333 and the passive value is
    /// 3/0.75 - 1 = 3.
    /// </summary>
    private static double? C1(bool active, SoilLayer layer, double p, double betaDegrees, ISet<string>? warnings, out double piCohesion)
    {
        // piCohesion is assigned first because an out parameter must be set before the early null
        // returns.
        piCohesion = 0.0;
        var phi = Rad(Math.Clamp(layer.FrictionAngle, 0.0, 89.0));
        var beta = Rad(Math.Clamp(betaDegrees, -89.0, 89.0));
        var cohesion = Math.Max(0.0, layer.EffectiveCohesion);
        var cosPhi = Math.Cos(phi);
        var sinPhi = Math.Sin(phi);
        var cosBeta = Math.Cos(beta);
        if (Math.Abs(beta) > phi + 1e-10)
        {
            warnings?.Add(Dil.C("(phi={0:0.#}) < delta duvar-zemin surtunme acisiyla (Mazindrani) katsayi hesaplanamadi ({1}).", layer.FrictionAngle, layer.Name));
            return null;
        }

        // When p is zero or negative, cohesion is dropped from the formula, which avoids dividing
        // by zero.
        var normalized = p <= Epsilon ? 0.0 : cohesion / p;
        var activeSign = active ? -1.0 : 1.0;
        var cos2Beta = cosBeta * cosBeta;
        var cos2Phi = cosPhi * cosPhi;
        var delta = 4.0 * cos2Beta * (cos2Beta - cos2Phi) + 4.0 * normalized * normalized * cos2Phi + 8.0 * normalized * cos2Beta * sinPhi * cosPhi;
        if (delta < -1e-10)
        {
            warnings?.Add(Dil.C("Mazindrani kok ifadesi negatif; katsayi hesaplanamadi ({0}).", layer.Name));
            return null;
        }

        var numerator = 2.0 * cosBeta * cosBeta + 2.0 * normalized * cosPhi * sinPhi + activeSign * Math.Sqrt(Math.Max(0.0, delta));
        var value = numerator / (cosPhi * cosPhi) - 1.0;
        // The unfloored value is exposed through piCohesion, while the return value is floored at
        // 0.
        piCohesion = value;
        return Math.Max(0.0, value);
    }

    /// <summary>
    /// When x lies past the last interval, the method returns the last y; when x lies below xs[0],
    /// it gets index 0 and a negative t, so the first segment is extended.
    /// </summary>
    private static double InterpolateLinear(double[] xs, double[] ys, double x)
    {
        var index = FindInterval(xs, x);
        if (index >= xs.Length - 1)
        {
            return ys[^1];
        }

        var t = (x - xs[index]) / (xs[index + 1] - xs[index]);
        return ys[index] + t * (ys[index + 1] - ys[index]);
    }

    /// <summary>
    /// Interpolates along y within rows xi and xj, then along x between those two results; at the
    /// last index xj equals xi and the x weight becomes 0. Example: a ratio of 1.0 falls in the
    /// column pair 0.8-1.0 with ty=1.
    /// </summary>
    private static double InterpolateBilinear(double[] xs, double[] ys, double[,] table, double x, double y)
    {
        var xi = FindInterval(xs, x);
        var yi = FindInterval(ys, y);
        var xj = Math.Min(xi + 1, xs.Length - 1);
        var yj = Math.Min(yi + 1, ys.Length - 1);
        var tx = xj == xi ? 0.0 : (x - xs[xi]) / (xs[xj] - xs[xi]);
        var ty = yj == yi ? 0.0 : (y - ys[yi]) / (ys[yj] - ys[yi]);
        var lower = table[xi, yi] + ty * (table[xi, yj] - table[xi, yi]);
        var upper = table[xj, yi] + ty * (table[xj, yj] - table[xj, yi]);
        return lower + tx * (upper - lower);
    }

    /// <summary>
    /// Returns the first index i whose upper bound xs[i+1] covers x (within 1e-10), or Count - 1
    /// when x is above every point. Example: 32.5 in CaquotAngles gives 4, the 30-35 interval.
    /// </summary>
    private static int FindInterval(IReadOnlyList<double> xs, double x)
    {
        for (var i = 0; i < xs.Count - 1; i++)
        {
            if (x <= xs[i + 1] + 1e-10)
            {
                return i;
            }
        }

        return xs.Count - 1;
    }

    /// <summary>
    /// Converts degrees to radians.
    /// </summary>
    private static double Rad(double degrees) => degrees * Math.PI / 180.0;
}
