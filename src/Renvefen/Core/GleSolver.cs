/*
 * Computes slope factors of safety by limit-equilibrium methods of slices. SolveAll runs Solve
 * once per method and then ApplyBand withdraws results that lie far from a reference group. Solve
 * builds one SliceLoads record per slice and adds anchor forces either into those records or as
 * lumped moment and horizontal terms. It then runs SolveMethod in an outer loop that scales the
 * active support part until that scale matches the factor obtained. SolveMethod sends each method
 * to the Fellenius sum, the fixed-λ iteration, the λ scan or the force recursion. Model faults
 * come back as non-converged results with NaN factors rather than exceptions.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Renvefen.Core;

/// <summary>
/// Limit-equilibrium methods of slices and the band check across methods.
/// Faults caused by the model (insufficient number of slices etc.) are reported as a non-converged
/// result; the solver does not throw in the middle of the flow.
/// </summary>
public static partial class GleSolver
{
    /// <summary>
    /// Relative position, along the base span, of the second moment centre used to check
    /// that a force-only solution does not depend on the chosen moment point.
    /// </summary>
    public const double RenvefenPoligonalBantAlt = 0.25;

    /// <summary>
    /// Number of iterations over which Iterate ramps λ from zero up to its full value. It is used
    /// by the Corps and Lowe-Karafiath runs and by the retry runs of the λ scan; at iteration 5 the
    /// effective λ is λ·5/25 = 0.2λ.
    /// </summary>
    private const int RampaAdimSayisi = 25;
    /// <summary>
    /// Largest relative difference allowed between the factors found about two moment points, taken
    /// against their mean. For example, 1.50 and 1.52 differ by 0.02/1.51 ≈ 1.3 %, so the result
    /// would be rejected.
    /// </summary>
    private const double BantUyumToleransi = 0.01;
    /// <summary>
    /// Relative agreement the moment and force factors must reach when the 40 bisection steps end
    /// without meeting settings.Tolerance.
    /// </summary>
    private const double KokUyumToleransi = 0.01;

    /// <summary>
    /// Format arguments in order: λ, F, the number of interfaces over capacity, and the largest
    /// demand/capacity ratio. The callers format it with the invariant culture, so the decimal
    /// point does not depend on the user's locale.
    /// </summary>
    private const string KabulEdilemezMesaji =
        "Interslice shear exceeds capacity (λ={0:0.000}, F={1:0.000}, {2} interfaces, max ratio {3:0.00})";

    #region Method Set

    /// <summary>
    /// Solves all methods with a limit equilibrium and applies the plausibility band to the set.
    /// </summary>
    public static List<GleResult> SolveAll(SlopeModel model, SliceSet set,
        SlipSurface surface, AnalysisCase analysisCase, GleSettings? settings = null)
    {
        // Every value of the enum is solved, so adding an enum member adds a result; unknown
        // members end up in the default branch of SolveMethod.
        List<GleResult> results = new();
        foreach (LimitEquilibriumMethod method in Enum.GetValues<LimitEquilibriumMethod>())
            results.Add(Solve(model, set, surface, analysisCase, method, settings));
        // Without settings the fallback floor multiplier for the Janbu reference group is 0.5, the
        // same as the one used for the circular group.
        return ApplyBand(results, settings?.PoligonalBantAltCarpani ?? 0.5);
    }

    /// <summary>
    /// Marks as not converged those methods whose safety factor lies outside the band spanned by the
    /// circular methods (or, if none converged, by the Janbu methods): below the lowest reference
    /// times the floor factor or above twice the highest reference.
    /// </summary>
    private static List<GleResult> ApplyBand(List<GleResult> results, double poligonalBantAltCarpani = 0.5)
    {
        // The reference group holds only converged Fellenius and Bishop results with a finite,
        // positive factor; the Janbu methods are used only when this group is empty.
        List<double> curved = results.Where(r => r.Converged && r.Method
            is LimitEquilibriumMethod.Fellenius or LimitEquilibriumMethod.BishopSimplified
            && double.IsFinite(r.FactorOfSafety) && r.FactorOfSafety > 0d)
            .Select(r => r.FactorOfSafety).ToList();
        // Floor multiplier for the circular reference group; the fallback group takes its
        // multiplier from the caller.
        double babAlti = 0.5;
        if (curved.Count == 0)
        {
            babAlti = poligonalBantAltCarpani;
            curved = results.Where(r => r.Converged && r.Method
                is LimitEquilibriumMethod.JanbuSimplified or LimitEquilibriumMethod.JanbuCorrected
                && double.IsFinite(r.FactorOfSafety) && r.FactorOfSafety > 0d)
                .Select(r => r.FactorOfSafety).ToList();
        }
        // With no usable reference the list is returned untouched, so no method is marked out of
        // band.
        if (curved.Count == 0) return results;
        // Example: references 1.2 and 1.4 with multiplier 0.5 give floor 0.6 and ceiling 2.8; a
        // converged Spencer factor of 3.1 would then be marked not converged. The references
        // themselves always lie inside their own band.
        double floor = curved.Min() * babAlti;
        double ceiling = curved.Max() * 2.0;
        for (int i = 0; i < results.Count; i++)
        {
            GleResult r = results[i];
            if (!r.Converged) continue;
            // The comparisons are written negated so that a NaN factor also counts as outside the
            // band.
            bool disBant = !double.IsFinite(r.FactorOfSafety)
                || !(r.FactorOfSafety >= floor) || !(r.FactorOfSafety <= ceiling);
            if (!disBant) continue;
            // The replacement keeps every diagnostic field of the original result and only clears
            // Converged and the factor, which is written into the message instead.
            results[i] = new GleResult
            {
                Method = r.Method,
                Converged = false,
                FactorOfSafety = double.NaN,
                MomentFactor = r.MomentFactor,
                ForceFactor = r.ForceFactor,
                Lambda = r.Lambda,
                CorrectionFactor = r.CorrectionFactor,
                Iterations = r.Iterations,
                Message = string.Format(CultureInfo.CurrentCulture,
                    "F={0:0.000}, yüzey eğimi sonlu eleman bandı [{1:0.000}–{2:0.000}] dışında; bant ürünü yalnız doğrusal ürün bulunmayan yüzeyde bu işlevi gerçekleştirir",
                    r.FactorOfSafety, floor, ceiling),
            };
        }
        // The same list instance is edited in place and returned.
        return results;
    }

    #endregion

    /// <summary>Solves one method.</summary>
    public static GleResult Solve(SlopeModel model, SliceSet set, SlipSurface surface,
        AnalysisCase analysisCase, LimitEquilibriumMethod method, GleSettings? settings = null)
    {
        // Default settings are created when none are passed, so the rest of the method can read
        // settings without null checks.
        settings ??= new GleSettings();
        // Under the partial-factor basis the earth-resistance factor becomes the divisor that
        // every factor routine applies to the soil resistance.
        if (model.Settings.Basis == DesignBasis.PartialFactors)
            settings.DirencKatsayisi = model.Settings.Factors.EarthResistance;
        // At least three slices are required; a failed slicing returns at once with a NaN factor
        // and no loads are built.
        if (!set.IsValid || set.Slices.Count < 3)
            return new GleResult { Method = method, Converged = false, FactorOfSafety = double.NaN,
                Message = "Yetersiz dilim" };
        // midpoint is true for circular surfaces and for any surface that defines a moment centre.
        // Bishop needs it; Fellenius further needs the surface to be circular, so a non-circular
        // surface with a centre allows Bishop but rejects Fellenius.
        bool midpoint = set.Kind == SurfaceKind.Circular || surface.MomentCentreDefined;
        if ((!midpoint && method is (LimitEquilibriumMethod.Fellenius or LimitEquilibriumMethod.BishopSimplified))
            || (set.Kind != SurfaceKind.Circular
                && method == LimitEquilibriumMethod.Fellenius))
            return new GleResult { Method = method, Converged = false, FactorOfSafety = double.NaN,
                Message = "Dar dilimlemede uygun olmayan method" };

        // The loads are built once; the anchor forces added below go into these same records, so
        // every later run sees them.
        SliceLoads[] loads = BuildSliceLoads(model, set, surface, analysisCase);

        bool destekYolda = false;
        // A slide direction of zero is treated as +1, so the support moments always have a nonzero
        // sign.
        var destekYonetici = new DestekYoneticisi { Yon = set.SlideDirection == 0 ? 1 : set.SlideDirection };
        // seyrek marks Spencer or Morgenstern-Price on a surface without a moment centre; in that
        // case anchors are placed in slice equilibrium even when the setting for it is off.
        bool seyrek = method is (LimitEquilibriumMethod.Spencer or LimitEquilibriumMethod.MorgensternPrice)
            && !midpoint;
        double destekR, destekKesme, destekYatay, destekSabit, destekYataySabit;
        int aktifDestek, pasifDestek;
        // With no anchors in the model both flags are ignored and the lumped support resistance is
        // used.
        if ((settings.DonatiDilimDengesinde || seyrek) && model.Anchors.Count > 0)
        {
            // The last argument is true when the surface has no moment centre; donatiVar reports
            // whether any axial forces were produced, and only then are they distributed to
            // slices.
            var donati = Tbdy2018Solver.EksenelDonatiKuvvetleri(model, surface, set, out bool donatiVar, !midpoint);
            if (donatiVar)
            {
                destekYolda = true;
                foreach (var dk in donati)
                {
                    // Each force goes to the slice that contains its x, or to the nearest one; -1
                    // is returned only for an empty slice list.
                    int dilimNo = FindSliceIndex(set, dk.X);
                    if (dilimNo < 0) continue;
                    // mz is the moment of the force about the origin, x·Fy − y·Fx. The factor
                    // routines later move it to their centre by subtracting mx·Fy and adding
                    // my·Fx; e.g. Fy = 10 at (3, 2) gives mz = 30, and about (1, 5) 30 − 10 = 20 =
                    // (3 − 1)·10.
                    double mz = dk.X * dk.Fy - dk.Y * dk.Fx;
                    // Passive forces are divided by the factor of safety in the equilibrium
                    // routines (mobilised resistance), while active forces enter unscaled.
                    if (dk.Pasif)
                    {
                        loads[dilimNo].PassiveFx += dk.Fx;
                        loads[dilimNo].PassiveFy += dk.Fy;
                        loads[dilimNo].PassiveMoment += mz;
                    }
                    else
                    {
                        loads[dilimNo].ActiveFx += dk.Fx;
                        loads[dilimNo].ActiveFy += dk.Fy;
                        loads[dilimNo].ActiveMoment += mz;
                    }
                }
                // Once the anchor forces sit in the slice records, all lumped support terms are
                // zero so they are not counted twice; both anchor counts are set to the number of
                // forces returned.
                destekR = destekKesme = destekYatay = destekSabit = destekYataySabit = 0.0;
                aktifDestek = pasifDestek = donati.Count;
            }
            else
            {
                // The lumped path returns the total support resistance and fills its fixed and
                // horizontal parts through the out arguments; the manager's vector list is passed
                // along with them.
                destekR = Tbdy2018Solver.SupportResistance(model, surface, set,
                    out aktifDestek, out destekKesme, out destekYatay, out destekSabit, out destekYataySabit,
                    out pasifDestek, destekYonetici.Vektorler);
            }
        }
        else
        {
            destekR = Tbdy2018Solver.SupportResistance(model, surface, set,
                out aktifDestek, out destekKesme, out destekYatay, out destekSabit, out destekYataySabit,
                out pasifDestek, destekYonetici.Vektorler);
        }
        // These primary values are the ones reported in the result, separately from the terms used
        // in the equilibrium runs below.
        double destekBirincil = destekR;
        double kesmeBirincil = destekKesme;
        double yatayBirincil = destekYatay;
        int aktifBirincil = aktifDestek;
        int pasifBirincil = pasifDestek;
        // When anchors were placed in slice equilibrium only because of seyrek, the reported
        // support totals come from a separate lumped call, so the reported figures keep the lumped
        // form while equilibrium uses the slice forces.
        if (destekYolda && seyrek && !settings.DonatiDilimDengesinde)
        {
            destekBirincil = Tbdy2018Solver.SupportResistance(model, surface, set,
                out aktifBirincil, out kesmeBirincil, out yatayBirincil,
                out _, out _, out pasifBirincil);
        }
        // All runs below use the returned settings; GeneralMomentFactor later receives
        // settings.KademeliDestek as its support manager.
        settings = settings.KademeliDestegiEkle(destekYonetici);
        // The support terms are split into a fixed part and a part that the outer loop scales. For
        // example, destekR 100 with destekSabit 40 leaves 60 to be multiplied by carpan.
        double momentKademe = destekR - destekSabit;
        double yatayKademe = destekYatay - destekYataySabit;

        GleResult sonuc = null!;
        const double esikTabanAlt = 1e-6;
        const double esikTavanUst = 1e4;
        // The starting scale is taken from settings only when it is finite and strictly between
        // 1e-6 and 1e4; otherwise it starts at 1.
        double carpan = double.IsFinite(settings.AktifDestekBaslangic) && settings.AktifDestekBaslangic > esikTabanAlt
            && settings.AktifDestekBaslangic < esikTavanUst
            ? settings.AktifDestekBaslangic : 1.0;
        // With no scalable support part the loop below makes a single pass.
        bool destekVar = Math.Abs(momentKademe) > 1e-9
            || Math.Abs(yatayKademe) > 1e-9;
        double oncekiGirdi = double.NaN, oncekiAyar = double.NaN;
        // Outer fixed-point loop of at most 30 passes that looks for carpan equal to the factor it
        // yields, so the active support is scaled by the factor it produces.
        for (int kademe = 0; kademe < 30; kademe++)
        {
            double momentKatkisi = destekSabit + carpan * momentKademe;
            double yatayKatkisi = destekYataySabit + carpan * yatayKademe;
            destekYonetici.Carpan = carpan;
            // From the second pass on, the previous λ is handed over as a hint, so SolveLambdaScan
            // first searches a narrow window around it.
            GleSettings kosum = kademe > 0 && double.IsFinite(sonuc.Lambda)
                ? settings.WithLambdaIpucu(sonuc.Lambda) : settings;
            sonuc = SolveMethod(loads, method, kosum, midpoint, set, momentKatkisi, yatayKatkisi);
            // A non-converged or NaN result ends the loop and is returned as it is, with only the
            // support fields filled in.
            if (!destekVar || !sonuc.Converged || double.IsNaN(sonuc.FactorOfSafety)) break;
            double fs = Math.Max(sonuc.FactorOfSafety, 1e-6);
            if (fs > 10000d) break;
            // ayar is the residual F − carpan; the loop stops once it is below 1e-5.
            double ayar = fs - carpan;
            if (Math.Abs(ayar) < 1e-5) break;
            // The next scale is the average of carpan and F by default. On the first pass it jumps
            // straight to F; afterwards a secant step replaces the average when it is finite and
            // within the same bounds as the start value.
            double onTab = 0.5 * carpan + 0.5 * fs;
            if (double.IsFinite(oncekiAyar) && Math.Abs(ayar - oncekiAyar) > 1e-12)
            {
                // Example: carpan 1.0 gives F 1.4 (ayar 0.4), then carpan 1.4 gives F 1.5 (ayar
                // 0.1); the secant gives 1.4 − 0.1·0.4/(−0.3) ≈ 1.533.
                double sekant = carpan - ayar * (carpan - oncekiGirdi) / (ayar - oncekiAyar);
                if (double.IsFinite(sekant) && sekant > esikTabanAlt && sekant < esikTavanUst)
                    onTab = sekant;
            }
            else if (!double.IsFinite(oncekiAyar))
                onTab = fs;
            oncekiGirdi = carpan;
            oncekiAyar = ayar;
            // When the step is below 1e-5 one final run is made at the new scale with the settings
            // that carry no λ hint, and its result is returned.
            bool kapandi = Math.Abs(onTab - carpan) < 1e-5;
            carpan = onTab;
            if (kapandi)
            {
                destekYonetici.Carpan = carpan;
                sonuc = SolveMethod(loads, method, settings, midpoint, set,
                    destekSabit + carpan * momentKademe,
                    destekYataySabit + carpan * yatayKademe);
                break;
            }
        }

        // The counts and totals come from the primary values, not from the scaled terms used in
        // the loop.
        sonuc.ActiveAnchorCount = aktifBirincil;
        sonuc.ResistingAnchorCount = pasifBirincil;
        sonuc.SupportTotal = destekBirincil;
        sonuc.SupportHorizontal = yatayBirincil;
        sonuc.ShearTotal = kesmeBirincil;
        return sonuc;
    }

    /// <summary>Routes one method to its formulation.</summary>
    private static GleResult SolveMethod(SliceLoads[] loads, LimitEquilibriumMethod method,
        GleSettings settings, bool daire, SliceSet set, double momentEk, double yatayEk)
    {
        // When this static switch is set, Bishop uses the general moment formula even on circular
        // surfaces.
        bool genelMoment = OlcumAnahtarlari.GenelMomentZorla;
        switch (method)
        {
            case LimitEquilibriumMethod.Fellenius:
                // Fellenius receives only the moment support term; the horizontal support term is
                // not used by it.
                return SolveOrdinary(loads, method, momentEk, 0d, settings.DirencKatsayisi);
            case LimitEquilibriumMethod.BishopSimplified:
                // Bishop is a moment solution with zero interslice shear; it switches to the
                // general arms formula on non-circular surfaces.
                return SolveFixedLambda(loads, method, _ => 0d, true, settings, 0d, momentEk, yatayEk,
                    genelMoment || set.Kind != SurfaceKind.Circular, 1);
            case LimitEquilibriumMethod.JanbuSimplified:
                // Janbu simplified balances horizontal forces with zero interslice shear and adds
                // the horizontal support term.
                return SolveFixedLambda(loads, method, _ => 0d, false, settings, 0d, momentEk, yatayEk, false, 1);
            case LimitEquilibriumMethod.JanbuCorrected:
                // The corrected Janbu result is the simplified one multiplied by f₀; the iteration
                // is repeated rather than shared with the simplified case.
                return ApplyJanbuCorrection(
                    SolveFixedLambda(loads, method, _ => 0d, false, settings, 0d, momentEk, yatayEk, false, 1),
                    loads, set);
            case LimitEquilibriumMethod.Spencer:
                // SaglamCozucu selects the force-recursion solver, which rejects any nonzero
                // lumped support term.
                if (settings.SaglamCozucu)
                    return SolveRigorous(loads, method, false, settings, momentEk, yatayEk);
                return SolveLambdaWithBandCheck(loads, method, _ => 1d, settings, daire, momentEk, yatayEk);
            case LimitEquilibriumMethod.MorgensternPrice:
                if (settings.SaglamCozucu)
                    return SolveRigorous(loads, method, true, settings, momentEk, yatayEk);
                return SolveLambdaWithBandCheck(loads, method, HalfSineFunction(loads), settings, daire, momentEk, yatayEk);
            case LimitEquilibriumMethod.CorpsOfEngineers:
                // Corps and the default branch use λ = 1 with their own inclination function and
                // the 25-step ramp; the default branch serves Lowe-Karafiath and any other enum
                // value.
                return SolveFixedLambda(loads, method, CorpsFunction(loads), false, settings, 1d, momentEk, yatayEk,
                    false, RampaAdimSayisi);
            default:
                return SolveFixedLambda(loads, method, LoweKarafiathFunction(loads), false, settings, 1d, momentEk, yatayEk,
                    false, RampaAdimSayisi);
        }
    }

    /// <summary>Index of the slice containing x, or of the nearest slice.</summary>
    private static int FindSliceIndex(SliceSet set, double x)
    {
        // Returns the first slice whose span, widened by 1e-9, contains x, so a point on a shared
        // edge goes to the left slice. Otherwise the slice with the nearest edge wins, and -1
        // comes back only when there are no slices.
        int enYakin = -1;
        double enKisa = double.MaxValue;
        for (int i = 0; i < set.Slices.Count; i++)
        {
            Slice dilim = set.Slices[i];
            if (x >= dilim.X1 - 1e-9 && x <= dilim.X2 + 1e-9)
                return i;
            double uzaklik = Math.Min(Math.Abs(x - dilim.X1), Math.Abs(x - dilim.X2));
            if (uzaklik < enKisa)
            {
                enKisa = uzaklik;
                enYakin = i;
            }
        }
        return enYakin;
    }

    /// <summary>Collects the loads and arms of each slice for the analysis case.</summary>
    private static SliceLoads[] BuildSliceLoads(SlopeModel model, SliceSet set, SlipSurface surface,
        AnalysisCase analysisCase)
    {
        // The static case has no horizontal seismic coefficient; kv is +magnitude, −magnitude or
        // zero depending on the case.
        double kh = analysisCase == AnalysisCase.Static ? 0d : model.Seismic.Kh;
        double kv;
        switch (analysisCase)
        {
            case AnalysisCase.SeismicPlusKv:
                kv = model.Seismic.KvMagnitude;
                break;
            case AnalysisCase.SeismicMinusKv:
                kv = -model.Seismic.KvMagnitude;
                break;
            default:
                kv = 0d;
                break;
        }
        bool kismi = model.Settings.Basis == DesignBasis.PartialFactors;
        PartialFactors faktorler = model.Settings.Factors;
        // Under partial factors the seismic force is multiplied by the seismic partial factor;
        // otherwise it is multiplied by 1.
        double sismikKatsayi = kismi ? faktorler.Seismic : 1d;
        SliceLoads[] sonuc = new SliceLoads[set.Slices.Count];
        for (int s = 0; s < set.Slices.Count; s++)
        {
            Slice dilim = set.Slices[s];
            double cos = Math.Cos(dilim.AlphaRad);
            // The factored weight receives whether the slice base angle is positive.
            double agirlik = kismi ? dilim.FactoredWeight(faktorler, dilim.AlphaRad > 0d) : dilim.Weight;
            sonuc[s] = new SliceLoads
            {
                Width = dilim.Width,
                BaseLength = Math.Abs(cos) > 1e-9 ? dilim.Width / cos : dilim.Width,
                Alpha = dilim.AlphaRad,
                Weight = agirlik * (1d - kv),
                SeismicForce = kh * dilim.Weight * sismikKatsayi,
                PorePressure = dilim.PoreWaterPressure,
                Cohesion = dilim.Cohesion,
                TanPhi = dilim.TanPhi,
                Xm = dilim.Xm,
                YBaseMid = dilim.YBaseMid,
                YBaseLeft = dilim.YBaseLeft,
                YBaseRight = dilim.YBaseRight,
                YBaseAvg = (dilim.YBaseLeft + dilim.YBaseRight) / 2d,
                LeverArmShear = dilim.LeverArmShear,
                LeverArmNormal = dilim.LeverArmNormal,
                MomentArmWeight = dilim.MomentArmWeight,
                MomentArmSeismic = dilim.MomentArmSeismic,
                Direction = set.SlideDirection,
                CentroidY = dilim.CentroidY,
                SeismicY = dilim.CentroidY,
                YTopLeft = dilim.YTopLeft,
                YTopRight = dilim.YTopRight,
                CenterX = surface.CenterX,
                CenterY = surface.CenterY,
                Radius = surface.Radius,
                CrackForce = dilim.CrackWaterForce,
                CrackY = dilim.CrackWaterY,
                CrackArm = dilim.CrackWaterArm,
            };
        }
        return sonuc;
    }

    /// <summary>Ordinary (Fellenius) method: no interslice forces, moment equilibrium about the circle centre.</summary>
    private static GleResult SolveOrdinary(SliceLoads[] loads, LimitEquilibriumMethod method,
        double destekTasimasi = 0d, double destekYatay = 0d, double direncKatsayisi = 1d)
    {
        double pay = 0, payda = 0;
        foreach (SliceLoads s in loads)
        {
            double co = Math.Cos(s.Alpha);
            double si = Math.Sin(s.Alpha);
            // Base normal force without interslice forces: W cos α − kh W sin α − u l, clipped to
            // zero when negative before it is used for friction.
            double n = s.Weight * co - s.SeismicForce * si - s.PorePressure * s.BaseLength;
            pay += s.Cohesion * s.BaseLength + Math.Max(n, 0d) * s.TanPhi;
            // Seismic moment is taken as arm / R when a radius exists; otherwise cos α is used in
            // its place.
            double sismikKol = s.Radius > 1e-9 ? s.MomentArmSeismic / s.Radius : co;
            payda += s.Weight * si + s.SeismicForce * sismikKol;
            if (s.CrackForce != 0d && s.Radius > 1e-9) payda += s.CrackForce * s.CrackArm / s.Radius;
        }
        // Factor = (resistance / resistance factor + support) / driving, with NaN when driving is
        // not above 1e-12. E.g. resistance 30, driving 25, factor 1 and no support gives 1.2.
        double faktor = payda > 1e-12 ? (pay / direncKatsayisi + destekTasimasi) / payda : double.NaN;
        return new GleResult { Method = method, Converged = !double.IsNaN(faktor) && faktor > 0d,
            FactorOfSafety = faktor, MomentFactor = faktor, Iterations = 1 };
    }

    /// <summary>
    /// Iterates base normal forces and interslice forces for a fixed λ and interslice function,
    /// returning the moment or force factor of safety.
    /// </summary>
    private static (double Faktor, bool Yakinsadi, int Iterasyon) Iterate(SliceLoads[] dilimler, double lambda,
        Func<int, double> fx, bool moment, GleSettings settings, double momentEk = 0d, double yatayEk = 0d,
        bool genelMoment = false, double merkezX = 0d, double merkezY = 0d, bool daireKollari = true,
        int rampa = 1, ArayuzKuvvetleri? cikis = null)
    {
        // Interslice shear starts at zero and the factor at settings.InitialFactor; each pass
        // solves base normals from the previous shears, rebuilds shears from the new horizontal
        // forces, and damps the factor.
        int adet = dilimler.Length;
        double[] solKesme = new double[adet];
        double[] sagKesme = new double[adet];
        double faktor = settings.InitialFactor;
        for (int iter = 1; iter <= settings.MaximumIterations; iter++)
        {
            // Ramp: with rampa 25 and λ 1 the effective λ is 0.04, 0.08, … up to 1 at iteration
            // 25.
            double etkinLambda = rampa > 1 ? lambda * Math.Min(1d, (double)iter / rampa) : lambda;
            double[] normal = new double[adet];
            double[] kesme = new double[adet];
            for (int s = 0; s < adet; s++)
            {
                SliceLoads d = dilimler[s];
                double cos = Math.Cos(d.Alpha);
                double sin = Math.Sin(d.Alpha);
                // m_α = cos α + sin α tan φ / F, raised to the configured minimum here so the
                // division cannot blow up; CheckMAlpha applies the unclamped test at the end.
                double mAlfa = cos + sin * d.TanPhi / faktor;
                if (mAlfa < settings.MinimumMAlpha)
                    mAlfa = settings.MinimumMAlpha;
                // Vertical equilibrium of one slice, solved for the base normal: weight, the shear
                // difference across its sides, the cohesion and pore terms along the base, minus
                // the active support, and the passive support divided by F.
                double pay = d.Weight + (solKesme[s] - sagKesme[s])
                    - (d.Cohesion * d.BaseLength - d.PorePressure * d.BaseLength * d.TanPhi) * sin / faktor
                    - d.ActiveFy - d.PassiveFy / faktor;
                normal[s] = pay / mAlfa;
                double etkinNormal = normal[s] - d.PorePressure * d.BaseLength;
                // Mobilised base shear is the Mohr-Coulomb strength divided by the current factor.
                kesme[s] = (d.Cohesion * d.BaseLength + etkinNormal * d.TanPhi) / faktor;
            }
            double[] yatay = new double[adet + 1];
            for (int s = 0; s < adet; s++)
            {
                SliceLoads d = dilimler[s];
                double cos = Math.Cos(d.Alpha);
                double sin = Math.Sin(d.Alpha);
                // Cumulative horizontal force at each boundary: E₀ = 0 and each slice adds N sin α
                // − S cos α, its seismic and crack forces and its signed support; yatay has one
                // more entry than there are slices.
                yatay[s + 1] = yatay[s] + normal[s] * sin - kesme[s] * cos + d.SeismicForce + d.CrackForce
                    + d.Direction * (d.ActiveFx + d.PassiveFx / faktor);
            }
            double[] yeniSol = new double[adet];
            double[] yeniSag = new double[adet];
            for (int s = 0; s < adet; s++)
            {
                // Interslice shear X = λ·f·E at each side; the right side of the last slice reuses
                // f of that slice, since no boundary function value exists past it.
                yeniSol[s] = etkinLambda * fx(s) * yatay[s];
                yeniSag[s] = etkinLambda * fx(s + 1 < adet ? s + 1 : s) * yatay[s + 1];
            }
            // Moment runs use the general or circular moment formula; force runs use horizontal
            // equilibrium.
            double yeni = moment
                ? genelMoment
                    ? GeneralMomentFactor(dilimler, normal, momentEk, merkezX, merkezY, daireKollari,
                        settings.DirencKatsayisi, settings.KademeliDestek)
                    : CircularMomentFactor(dilimler, normal, momentEk, settings.DirencKatsayisi)
                : HorizontalForceFactor(dilimler, normal, yatayEk, settings.DirencKatsayisi);
            // NaN, non-positive or above 10000 ends the run as not converged.
            if (double.IsNaN(yeni) || yeni <= 0d || yeni > 10000d)
                return (double.NaN, false, iter);
            // Convergence is accepted only once the ramp is over, so the reported factor always
            // belongs to the full λ.
            bool bitti = Math.Abs(yeni - faktor) < settings.Tolerance && !(iter < rampa);
            // Half damping: the returned factor is this damped value, not the raw one that met the
            // tolerance.
            faktor = 0.5 * faktor + 0.5 * yeni;
            Array.Copy(yeniSol, solKesme, adet);
            Array.Copy(yeniSag, sagKesme, adet);
            if (bitti)
            {
                // When a collector is passed, the boundary forces of the final pass are stored for
                // the acceptability check; Kesme is left zero at the two end boundaries.
                if (cikis != null)
                {
                    cikis.Normal = yatay;
                    cikis.Kesme = new double[adet + 1];
                    for (int s = 1; s < adet; s++)
                        cikis.Kesme[s] = etkinLambda * fx(s) * yatay[s];
                }
                // Convergence alone is not enough; an unclamped m_α below the minimum at the final
                // factor still fails the run.
                return CheckMAlpha(dilimler, faktor, iter, settings.MinimumMAlpha);
            }
        }
        // When the iteration count runs out, the last damped factor is returned with a
        // not-converged flag.
        return (faktor, false, settings.MaximumIterations);
    }

    /// <summary>
    /// Counts the interfaces whose mobilised interslice shear exceeds the Mohr-Coulomb capacity
    /// of the interface, and returns the largest demand/capacity ratio.
    /// </summary>
    private static (int Asan, double EnBuyukOran) InterfaceAcceptability(SliceLoads[] dilimler,
        ArayuzKuvvetleri kuvvetler, double faktor, bool ters = false)
    {
        int adet = dilimler.Length;
        // Forces of the wrong length (e.g. a collector never filled) or fewer than three slices
        // give no exceedances.
        if (kuvvetler.Normal.Length != adet + 1 || adet < 3)
            return (0, 0d);
        double toplam = 0d;
        for (int s = 1; s < adet; s++)
            toplam += kuvvetler.Normal[s];
        // The sign of the sum of interior normals sets the compression sign, so the check works
        // with either orientation of E.
        double isaret = toplam >= 0d ? 1d : -1d;
        double agirlik = 0d;
        foreach (SliceLoads d in dilimler)
            agirlik += Math.Abs(d.Weight);
        // Absolute allowance of a millionth of the total weight, at least 1e-6, against round-off
        // in nearly unloaded interfaces.
        double esik = 1e-6 * Math.Max(agirlik, 1d);
        int asan = 0;
        double enBuyuk = 0d;
        for (int s = 1; s < adet; s++)
        {
            SliceLoads sol = dilimler[s - 1];
            SliceLoads sag = dilimler[s];
            // The interface height is taken on the right-hand slice at its left edge, or at its
            // right edge when the order is reversed.
            double yukseklik = ters
                ? Math.Max(0d, sag.YTopRight - sag.YBaseRight)
                : Math.Max(0d, sag.YTopLeft - sag.YBaseLeft);
            double kohezyon = 0.5 * (sol.Cohesion + sag.Cohesion);
            double tanPhi = 0.5 * (sol.TanPhi + sag.TanPhi);
            double normal = isaret * kuvvetler.Normal[s];
            // Capacity uses the averaged cohesion and tan φ of the two neighbours, with tension
            // giving no friction. E.g. c 10, h 3, E 100, tan φ 0.5 gives 80; demand |X| 60 × F 1.5
            // = 90 exceeds 84, counted, ratio 1.125.
            double kapasite = kohezyon * yukseklik + Math.Max(normal, 0d) * tanPhi;
            double talep = Math.Abs(kuvvetler.Kesme[s]) * faktor;
            if (talep > 1.05 * kapasite + esik)
                asan++;
            if (kapasite > esik)
                enBuyuk = Math.Max(enBuyuk, talep / kapasite);
        }
        return (asan, enBuyuk);
    }

    /// <summary>Rejects a factor for which any slice has m_α below the minimum.</summary>
    private static (double Faktor, bool Yakinsadi, int Iterasyon) CheckMAlpha(SliceLoads[] dilimler,
        double faktor, int iterasyon, double minimumMAlfa)
    {
        if (double.IsNaN(faktor) || faktor <= 0d)
            return (double.NaN, false, iterasyon);
        foreach (SliceLoads d in dilimler)
        {
            // m_α is recomputed without the clamp used in Iterate, at the final factor.
            if (Math.Cos(d.Alpha) + Math.Sin(d.Alpha) * d.TanPhi / faktor < minimumMAlfa)
                return (double.NaN, false, iterasyon);
        }
        return (faktor, true, iterasyon);
    }

    /// <summary>Shear, normal, weight and seismic arms of a slice about an arbitrary moment point.</summary>
    private static (double Kesme, double Normal, double Agirlik, double Sismik) GeneralArms(SliceLoads d,
        double merkezX, double merkezY)
    {
        // Offsets from the moment point are mirrored by the slide direction horizontally and
        // measured to the mean base height vertically.
        double dx = d.Direction * (d.Xm - merkezX);
        double dy = d.YBaseAvg - merkezY;
        double sin = Math.Sin(d.Alpha);
        double cos = Math.Cos(d.Alpha);
        // Shear and normal arms are the offset projected on the base tangent and normal; the
        // weight arm is −dx and the seismic arm is the height of the point above the slice
        // centroid.
        return (-(dx * sin + dy * cos), dx * cos - dy * sin, -dx, merkezY - d.CentroidY);
    }

    /// <summary>Moment factor of safety about an arbitrary point (or with the slices' circular arms).</summary>
    private static double GeneralMomentFactor(SliceLoads[] dilimler, double[] normal, double momentEk,
        double merkezX, double merkezY, bool daireKollari, double direncKatsayisi = 1d,
        DestekYoneticisi? destek = null)
    {
        double direnen = 0d;
        double suren = 0d;
        double kesmeKolToplam = 0d;
        double pasifMoment = 0d;
        for (int r = 0; r < dilimler.Length; r++)
        {
            SliceLoads s = dilimler[r];
            double etkinNormal = normal[r] - s.PorePressure * s.BaseLength;
            double kesme = s.Cohesion * s.BaseLength + etkinNormal * s.TanPhi;
            double kesmeKol, normalKol, agirlikKol, sismikKol;
            // With daireKollari the stored circular arms are used and the centre arguments affect
            // only the support terms.
            if (!daireKollari)
            {
                (kesmeKol, normalKol, agirlikKol, sismikKol) = GeneralArms(s, merkezX, merkezY);
            }
            else
            {
                kesmeKol = s.LeverArmShear;
                normalKol = s.LeverArmNormal;
                agirlikKol = s.MomentArmWeight;
                sismikKol = s.MomentArmSeismic;
            }
            direnen += kesme * kesmeKol;
            suren += s.Weight * agirlikKol;
            suren += s.SeismicForce * sismikKol;
            if (s.CrackForce != 0d)
                suren += s.CrackForce * (daireKollari ? s.CrackArm : merkezY - s.CrackY);
            if (s.ActiveFx != 0d || s.ActiveFy != 0d || s.PassiveFx != 0d || s.PassiveFy != 0d)
            {
                double mx = daireKollari ? s.CenterX : merkezX;
                double my = daireKollari ? s.CenterY : merkezY;
                // Active support moments are moved to the moment point and added to driving;
                // passive ones go to the resisting side with opposite sign and are not divided by
                // the resistance factor.
                suren += s.Direction * (s.ActiveMoment - mx * s.ActiveFy + my * s.ActiveFx);
                pasifMoment += -s.Direction * (s.PassiveMoment - mx * s.PassiveFy + my * s.PassiveFx);
            }
            // Base normals carry a moment about a point off the circle centre, so they enter the
            // driving sum here.
            suren += normal[r] * normalKol;
            kesmeKolToplam += kesmeKol;
        }
        double ortalamaKol = dilimler.Length != 0 ? kesmeKolToplam / dilimler.Length : 0d;
        // By default the lumped support moment is momentEk times the mean shear arm; with a
        // support manager and a nonzero momentEk it is replaced by the manager's moment about the
        // first slice's centre or the given point.
        double destekMomenti = momentEk * ortalamaKol;
        if (destek != null && Math.Abs(momentEk) > 1e-12)
        {
            double dx = daireKollari ? dilimler[0].CenterX : merkezX;
            double dy = daireKollari ? dilimler[0].CenterY : merkezY;
            destekMomenti = destek.Moment(dx, dy);
        }
        if (!(suren > 1e-12))
            return double.NaN;
        // Only the soil resistance is divided by the resistance factor; passive and lumped support
        // moments are added as they are.
        return (direnen / direncKatsayisi + pasifMoment + destekMomenti) / suren;
    }

    /// <summary>Moment factor of safety about the circle centre.</summary>
    private static double CircularMomentFactor(SliceLoads[] dilimler, double[] normal, double momentEk = 0d,
        double direncKatsayisi = 1d)
    {
        double direnen = 0d;
        double suren = 0d;
        double pasifMoment = 0d;
        for (int r = 0; r < dilimler.Length; r++)
        {
            SliceLoads s = dilimler[r];
            double etkinNormal = normal[r] - s.PorePressure * s.BaseLength;
            // Base shear is taken about the centre at the radius, which is also the arm of the
            // lumped support term below.
            direnen += (s.Cohesion * s.BaseLength + etkinNormal * s.TanPhi) * s.Radius;
            suren += s.Weight * s.MomentArmWeight;
            suren += s.SeismicForce * s.MomentArmSeismic;
            suren += s.CrackForce * s.CrackArm;
            if (s.ActiveFx != 0d || s.ActiveFy != 0d || s.PassiveFx != 0d || s.PassiveFy != 0d)
            {
                suren += s.Direction * (s.ActiveMoment - s.CenterX * s.ActiveFy + s.CenterY * s.ActiveFx);
                pasifMoment += -s.Direction * (s.PassiveMoment - s.CenterX * s.PassiveFy + s.CenterY * s.PassiveFx);
            }
        }
        if (!(suren > 1e-12))
            return double.NaN;
        // The lumped support moment uses the first slice's radius; every slice stores the same
        // surface radius.
        return (direnen / direncKatsayisi + pasifMoment + momentEk * dilimler[0].Radius) / suren;
    }

    /// <summary>True when the horizontal driving force is not negligible against the total weight.</summary>
    private static bool IsSignificant(SliceLoads[] dilimler, double kuvvet)
    {
        double agirlik = 0d;
        foreach (SliceLoads d in dilimler)
            agirlik += Math.Abs(d.Weight);
        // The threshold is 1e-4 of the total absolute weight, at least 1e-9; e.g. weight 1000
        // needs more than 0.1.
        return Math.Abs(kuvvet) > Math.Max(0.0001 * agirlik, 1e-9);
    }

    /// <summary>Horizontal force factor of safety.</summary>
    private static double HorizontalForceFactor(SliceLoads[] dilimler, double[] normal, double yatayEk = 0d,
        double direncKatsayisi = 1d)
    {
        double direnen = 0d;
        double suren = 0d;
        double pasif = 0d;
        for (int r = 0; r < dilimler.Length; r++)
        {
            SliceLoads s = dilimler[r];
            double cos = Math.Cos(s.Alpha);
            double sin = Math.Sin(s.Alpha);
            double etkinNormal = normal[r] - s.PorePressure * s.BaseLength;
            // Horizontal component of base resistance is shear × cos α; driving takes N sin α,
            // seismic, crack and signed active support.
            direnen += (s.Cohesion * s.BaseLength + etkinNormal * s.TanPhi) * cos;
            suren += normal[r] * sin + s.SeismicForce;
            suren += s.CrackForce;
            suren += s.Direction * s.ActiveFx;
            pasif += -s.Direction * s.PassiveFx;
        }
        // A non-positive or negligible driving force leaves no horizontal factor, which makes the
        // caller's iteration fail.
        if (suren <= 0d)
            return double.NaN;
        if (!IsSignificant(dilimler, suren))
            return double.NaN;
        return (direnen / direncKatsayisi + pasif + yatayEk) / suren;
    }

    /// <summary>Solves a method with a fixed λ and interslice function.</summary>
    private static GleResult SolveFixedLambda(SliceLoads[] dilimler, LimitEquilibriumMethod method,
        Func<int, double> fx, bool moment, GleSettings settings, double lambda = 0d, double momentEk = 0d,
        double yatayEk = 0d, bool genelMoment = false, int rampa = 1)
    {
        // Fixed-λ runs always use the circular arms with a zero moment point and never capture
        // interface forces.
        var (faktor, yakinsadi, iterasyon) = Iterate(dilimler, lambda, fx, moment, settings, momentEk, yatayEk,
            genelMoment, 0d, 0d, true, rampa, null);
        // The factor goes into MomentFactor or ForceFactor according to the equilibrium used, and
        // the other one is NaN.
        return new GleResult { Method = method, Converged = yakinsadi,
            FactorOfSafety = faktor, MomentFactor = moment ? faktor : double.NaN,
            ForceFactor = moment ? double.NaN : faktor, Lambda = lambda, Iterations = iterasyon,
            Message = yakinsadi ? string.Empty : "Yakınsamadı" };
    }

    /// <summary>
    /// λ-scan solution; for non-circular surfaces the result is repeated about a second moment point
    /// and rejected if the two disagree.
    /// </summary>
    private static GleResult SolveLambdaWithBandCheck(SliceLoads[] dilimler, LimitEquilibriumMethod method,
        Func<int, double> fx, GleSettings settings, bool daire, double momentEk, double yatayEk)
    {
        // With anchors in slice equilibrium on a non-circular surface, both runs use general arms
        // about points above the ground; otherwise the first run uses circular arms and a single
        // check point follows.
        if (!daire && settings.DonatiDilimDengesinde)
        {
            double xMin = double.MaxValue;
            double xMax = double.MinValue;
            double yUst = double.MinValue;
            foreach (SliceLoads d in dilimler)
            {
                xMin = Math.Min(xMin, d.Xm);
                xMax = Math.Max(xMax, d.Xm);
                yUst = Math.Max(yUst, Math.Max(d.YTopLeft, d.YTopRight));
            }
            double aciklik = Math.Max(xMax - xMin, 1d);
            // First point: mid-span at one span above the highest ground; e.g. midpoints 0–40 and
            // top 20 give (20, 60).
            GleResult birinci = SolveLambdaScan(dilimler, method, fx, settings, daire, momentEk, yatayEk,
                (xMin + xMax) / 2d, yUst + aciklik, false);
            if (!birinci.Converged || double.IsNaN(birinci.FactorOfSafety))
                return birinci;
            // Second point: at a quarter of the span and two spans up, (10, 100) for the same
            // slices; the spans are at least 1 so points stay distinct.
            GleResult ikinci = SolveLambdaScan(dilimler, method, fx, settings, daire, momentEk, yatayEk,
                xMin + RenvefenPoligonalBantAlt * (xMax - xMin), yUst + 2d * aciklik, false);
            double ortalama = (birinci.FactorOfSafety + ikinci.FactorOfSafety) / 2d;
            if (!ikinci.Converged || double.IsNaN(ikinci.FactorOfSafety)
                || Math.Abs(birinci.FactorOfSafety - ikinci.FactorOfSafety) / Math.Max(ortalama, 1e-9) > BantUyumToleransi)
                return new GleResult { Method = method, Converged = false, FactorOfSafety = double.NaN,
                    Lambda = birinci.Lambda, Message = "Result depends on the moment point" };
            return birinci;
        }
        GleResult sonuc = SolveLambdaScan(dilimler, method, fx, settings, daire, momentEk, yatayEk, 0d, 0d, true);
        // Circular surfaces need no second point; a failed first run is returned unchanged.
        if (daire || !sonuc.Converged || double.IsNaN(sonuc.FactorOfSafety))
            return sonuc;
        double xAlt = double.MaxValue;
        double xUst = double.MinValue;
        double yTepe = double.MinValue;
        foreach (SliceLoads d in dilimler)
        {
            xAlt = Math.Min(xAlt, d.Xm);
            xUst = Math.Max(xUst, d.Xm);
            yTepe = Math.Max(yTepe, Math.Max(d.YTopLeft, d.YTopRight));
        }
        double genislik = Math.Max(xUst - xAlt, 1d);
        GleResult kontrol = SolveLambdaScan(dilimler, method, fx, settings, daire, momentEk, yatayEk,
            (xAlt + xUst) / 2d, yTepe + genislik, false);
        double ort = (sonuc.FactorOfSafety + kontrol.FactorOfSafety) / 2d;
        if (!kontrol.Converged || double.IsNaN(kontrol.FactorOfSafety)
            || Math.Abs(sonuc.FactorOfSafety - kontrol.FactorOfSafety) / Math.Max(ort, 1e-9) > BantUyumToleransi)
            return new GleResult { Method = method, Converged = false, FactorOfSafety = double.NaN,
                Lambda = sonuc.Lambda, Message = "Result depends on the moment point" };
        return sonuc;
    }

    /// <summary>
    /// Scans λ for the point where the moment and force factors coincide and refines it by bisection.
    /// </summary>
    private static GleResult SolveLambdaScan(SliceLoads[] dilimler, LimitEquilibriumMethod method,
        Func<int, double> fx, GleSettings settings, bool daire, double momentEk = 0d, double yatayEk = 0d,
        double merkezX = 0d, double merkezY = 0d, bool daireKollari = true)
    {
        // Non-circular surfaces always take the general moment formula in the scan.
        bool genelMoment = !daire || OlcumAnahtarlari.GenelMomentZorla;
        int iterasyon = 0;
        GleSettings? genisAyarlar = null;
        GleResult? sonuc = null;

        if (double.IsFinite(settings.LambdaIpucu))
        {
            // A hint scans one nominal step either side of it with two intervals (three λ values);
            // a non-converged hint result is discarded.
            double adim = (settings.LambdaMaximum - settings.LambdaMinimum) / Math.Max(settings.LambdaSteps, 1);
            sonuc = Tara(settings.LambdaIpucu - adim, settings.LambdaIpucu + adim, 2);
            if (sonuc != null && !sonuc.Converged)
                sonuc = null;
        }
        double aralik = (settings.LambdaMaximum - settings.LambdaMinimum) / Math.Max(settings.LambdaSteps, 1);
        bool ikiYonlu = false;
        // When the range spans zero, λ ≥ 0 is scanned first at the nominal step, and λ < 0 only if
        // that fails. E.g. −1…2 with 30 steps gives step 0.1: 20 steps positive, 10 negative.
        if (sonuc == null && settings.LambdaMinimum < 0d && settings.LambdaMaximum > 0d)
        {
            ikiYonlu = true;
            int pozitifAdim = Math.Max(1, (int)Math.Round(settings.LambdaMaximum / aralik));
            sonuc = Tara(0d, settings.LambdaMaximum, pozitifAdim);
            if (sonuc == null || !sonuc.Converged)
            {
                int negatifAdim = Math.Max(1, (int)Math.Round(-settings.LambdaMinimum / aralik));
                GleResult? negatif = Tara(settings.LambdaMinimum, 0d, negatifAdim);
                if (negatif != null)
                {
                    // A converged negative result replaces the positive one; a non-converged one
                    // is kept only when nothing else was found.
                    if (sonuc == null || negatif.Converged)
                        sonuc = negatif;
                }
            }
        }
        if (!ikiYonlu && sonuc == null)
            sonuc = Tara(settings.LambdaMinimum, settings.LambdaMaximum, settings.LambdaSteps);
        if (sonuc == null || !sonuc.Converged)
        {
            // Extra range below the minimum is tried at the nominal step only when no converged
            // root was found.
            if (double.IsFinite(settings.LambdaEkMinimum) && settings.LambdaEkMinimum < settings.LambdaMinimum - 1e-9)
            {
                double ekAralik = (settings.LambdaMaximum - settings.LambdaMinimum) / Math.Max(settings.LambdaSteps, 1);
                int ekAdim = Math.Max(1, (int)Math.Round((settings.LambdaMinimum - settings.LambdaEkMinimum)
                    / Math.Max(ekAralik, 1e-9)));
                GleResult? ek = Tara(settings.LambdaEkMinimum, settings.LambdaMinimum, ekAdim);
                if (ek != null)
                {
                    if (sonuc == null || ek.Converged)
                        sonuc = ek;
                }
            }
        }
        if (sonuc != null)
        {
            // The acceptability check re-runs the force iteration at the root λ to capture
            // boundary forces, retrying with the ramp if the plain run fails.
            if (settings.KabulEdilebilirlikDenetimi && sonuc.Converged && !double.IsNaN(sonuc.FactorOfSafety))
            {
                var kuvvetler = new ArayuzKuvvetleri();
                if (!Iterate(dilimler, sonuc.Lambda, fx, false, settings, momentEk, yatayEk, false,
                        0d, 0d, true, 1, kuvvetler).Yakinsadi)
                    Iterate(dilimler, sonuc.Lambda, fx, false, settings, momentEk, yatayEk, false,
                        0d, 0d, true, RampaAdimSayisi, kuvvetler);
                var (asan, oran) = InterfaceAcceptability(dilimler, kuvvetler, sonuc.FactorOfSafety, false);
                // Any interface over capacity turns the root into a non-converged result flagged
                // KabulEdilemez, keeping λ and both factors for display.
                if (asan > 0)
                    return new GleResult { Method = method, Converged = false, FactorOfSafety = double.NaN,
                        MomentFactor = sonuc.MomentFactor, ForceFactor = sonuc.ForceFactor, Lambda = sonuc.Lambda,
                        Iterations = iterasyon, KabulEdilemez = true,
                        Message = string.Format(CultureInfo.InvariantCulture, KabulEdilemezMesaji,
                            sonuc.Lambda, sonuc.FactorOfSafety, asan, oran) };
            }
            return sonuc;
        }
        // Without a root the general moment case reports NaN; the circular case reports the λ = 0
        // moment factor but still marks it not converged.
        if (genelMoment)
            return new GleResult { Method = method, Converged = false, FactorOfSafety = double.NaN,
                Lambda = double.NaN, Iterations = iterasyon, Message = "No λ root found" };
        GleResult momentSonucu = SolveFixedLambda(dilimler, method, _ => 0d, true, settings, 0d, momentEk, yatayEk,
            false, 1);
        return new GleResult { Method = method, Converged = false, FactorOfSafety = momentSonucu.FactorOfSafety,
            MomentFactor = momentSonucu.FactorOfSafety, Lambda = double.NaN, Iterations = iterasyon,
            Message = "No λ root found; moment factor at λ = 0 shown" };

        // Wider settings are created on first need only, with four times the iteration limit, and
        // shared by both helpers.
        GleSettings GenisAyarlar()
        {
            if (genisAyarlar == null)
            {
                genisAyarlar = settings.Kopyala();
                genisAyarlar.MaximumIterations = settings.MaximumIterations * 4;
            }
            return genisAyarlar;
        }

        (double Faktor, bool Yakinsadi, int Iterasyon) MomentAt(double lambda)
        {
            var (f1, y1, i1) = Iterate(dilimler, lambda, fx, true, settings, momentEk, yatayEk, genelMoment,
                merkezX, merkezY, daireKollari, 1, null);
            if (y1)
                return (f1, y1, i1);
            var (f2, y2, i2) = Iterate(dilimler, lambda, fx, true, GenisAyarlar(), momentEk, yatayEk, genelMoment,
                merkezX, merkezY, daireKollari, RampaAdimSayisi, null);
            if (!y2)
                return (f1, y1, i1 + i2);
            return (f2, y2, i1 + i2);
        }

        (double Faktor, bool Yakinsadi, int Iterasyon) ForceAt(double lambda)
        {
            var (f1, y1, i1) = Iterate(dilimler, lambda, fx, false, settings, momentEk, yatayEk, false,
                0d, 0d, true, 1, null);
            if (y1)
                return (f1, y1, i1);
            var (f2, y2, i2) = Iterate(dilimler, lambda, fx, false, GenisAyarlar(), momentEk, yatayEk, false,
                0d, 0d, true, RampaAdimSayisi, null);
            if (!y2)
                return (f1, y1, i1 + i2);
            return (f2, y2, i1 + i2);
        }

        // Steps λ from bas to son and watches the sign of moment minus force factor. A failed
        // point resets the memory, so a bracket only spans two neighbouring converged points; the
        // first bracket found is refined and returned, and null means none.
        GleResult? Tara(double bas, double son, int adimSayisi)
        {
            double oncekiLambda = double.NaN;
            double oncekiFark = double.NaN;
            double adim = (son - bas) / adimSayisi;
            for (int s = 0; s <= adimSayisi; s++)
            {
                double lambda = bas + s * adim;
                var (fm, ym, im) = MomentAt(lambda);
                var (ff, yf, iff) = ForceAt(lambda);
                iterasyon += im + iff;
                if (!ym || !yf || double.IsNaN(fm) || double.IsNaN(ff))
                {
                    oncekiLambda = double.NaN;
                }
                else
                {
                    double fark = fm - ff;
                    if (!double.IsNaN(oncekiLambda) && oncekiFark * fark <= 0d)
                    {
                        double alt = oncekiLambda;
                        double ust = lambda;
                        double altFark = oncekiFark;
                        // Up to 40 bisection steps; a midpoint within Tolerance returns at once,
                        // and a failed midpoint stops the refinement early.
                        for (int b = 0; b < 40; b++)
                        {
                            double orta = (alt + ust) / 2d;
                            var (om, oym, _) = MomentAt(orta);
                            var (of, oyf, _) = ForceAt(orta);
                            if (!oym || !oyf)
                                break;
                            double ortaFark = om - of;
                            if (Math.Abs(ortaFark) < settings.Tolerance)
                                return new GleResult { Method = method, Converged = true,
                                    FactorOfSafety = (om + of) / 2d, MomentFactor = om, ForceFactor = of,
                                    Lambda = orta, Iterations = iterasyon };
                            if (altFark * ortaFark <= 0d)
                            {
                                ust = orta;
                            }
                            else
                            {
                                alt = orta;
                                altFark = ortaFark;
                            }
                        }
                        // After bisection the final λ is accepted only if the two factors agree
                        // within 1 % of their mean; e.g. 1.40 and 1.42 give 1.4 %, not converged.
                        double sonLambda = (alt + ust) / 2d;
                        var (sm, sym, _) = MomentAt(sonLambda);
                        var (sf, syf, _) = ForceAt(sonLambda);
                        double ortalama = (sm + sf) / 2d;
                        bool uyumlu = sym && syf && !double.IsNaN(sm) && !double.IsNaN(sf)
                            && ortalama > 1e-9 && Math.Abs(sm - sf) / ortalama < KokUyumToleransi;
                        return new GleResult { Method = method, Converged = uyumlu,
                            FactorOfSafety = uyumlu ? ortalama : double.NaN,
                            MomentFactor = sm, ForceFactor = sf, Lambda = sonLambda, Iterations = iterasyon,
                            Message = uyumlu ? string.Empty : string.Format(CultureInfo.CurrentCulture,
                                "Arada açığı {0:0.00000} İtrum {1:0.00000}", sm, sf) };
                    }
                    oncekiLambda = lambda;
                    oncekiFark = fark;
                }
            }
            return null;
        }
    }

    /// <summary>Applies the Janbu correction factor f₀ to a simplified Janbu result.</summary>
    private static GleResult ApplyJanbuCorrection(GleResult sonuc, SliceLoads[] dilimler, SliceSet set)
    {
        double xGiris = set.XEntry;
        double xCikis = set.XExit;
        double yGiris = SurfaceEndY(dilimler, set, true);
        double yCikis = SurfaceEndY(dilimler, set, false);
        // Chord from the entry ground point to the exit ground point; the depth d is the largest
        // height of that chord above the slice base midpoints.
        double dx = xCikis - xGiris;
        double dy = yCikis - yGiris;
        double uzunluk = Math.Sqrt(dx * dx + dy * dy);
        double derinlik = 0d;
        foreach (SliceLoads d in dilimler)
        {
            // A slice's position along the chord is its x fraction of the chord span, or 0 when
            // the span is zero.
            double oran = Math.Abs(dx) > 1e-9 ? (d.Xm - xGiris) / dx : 0d;
            double kirisY = yGiris + oran * dy;
            derinlik = Math.Max(derinlik, kirisY - d.YBaseMid);
        }
        double dL = uzunluk > 1e-9 ? derinlik / uzunluk : 0d;
        bool kohezyonVar = false;
        bool surtunmeVar = false;
        foreach (SliceLoads d in dilimler)
        {
            kohezyonVar |= d.Cohesion > 1e-9;
            surtunmeVar |= d.TanPhi > 1e-9;
        }
        // b₁ is 0.5 with both cohesion and friction, 0.69 with cohesion only, and 0.31 otherwise.
        double b1 = kohezyonVar & surtunmeVar ? 0.5 : kohezyonVar ? 0.69 : 0.31;
        // f₀ = 1 + b₁(d/L − 1.4(d/L)²), clamped to [1, 1.2]; e.g. d/L = 0.1 with b₁ = 0.5 gives
        // 1.043.
        double f0 = 1d + b1 * (dL - 1.4 * dL * dL);
        f0 = Math.Clamp(f0, 1d, 1.2);
        // Convergence and message are copied; a NaN factor stays NaN after scaling.
        return new GleResult { Method = LimitEquilibriumMethod.JanbuCorrected, Converged = sonuc.Converged,
            FactorOfSafety = sonuc.FactorOfSafety * f0, ForceFactor = sonuc.FactorOfSafety * f0, Lambda = 0d,
            CorrectionFactor = f0, Iterations = sonuc.Iterations, Message = sonuc.Message };
    }

    /// <summary>Ground level at the entry or exit end of the slip surface.</summary>
    private static double SurfaceEndY(SliceLoads[] dilimler, SliceSet set, bool giris)
    {
        // The exit end uses the last slice's right top, the entry the first slice's left top; set
        // is not read.
        if (!giris)
            return dilimler[dilimler.Length - 1].YTopRight;
        return dilimler[0].YTopLeft;
    }

    /// <summary>Half-sine interslice function over the slice midpoints.</summary>
    private static Func<int, double> HalfSineFunction(SliceLoads[] dilimler)
    {
        // The function is zero at the first slice midpoint and at the last. For five equally
        // spaced slices it gives 0, 0.707, 1, 0.707, 0.
        double baslangic = dilimler[0].Xm;
        double bitis = dilimler[dilimler.Length - 1].Xm;
        double genislik = Math.Max(bitis - baslangic, 1e-9);
        return i =>
        {
            // Indices outside the slice list are clamped, so the boundary after the last slice
            // reuses its value.
            double x = dilimler[Math.Clamp(i, 0, dilimler.Length - 1)].Xm;
            return Math.Sin(Math.PI * (x - baslangic) / genislik);
        };
    }

    /// <summary>Constant interslice inclination from the overall ground slope between the surface ends.</summary>
    private static Func<int, double> CorpsFunction(SliceLoads[] dilimler)
    {
        double dx = dilimler[dilimler.Length - 1].Xm - dilimler[0].Xm;
        double dy = dilimler[dilimler.Length - 1].YTopRight - dilimler[0].YTopLeft;
        // Ground slope from the entry top to the exit top over the span between end midpoints,
        // zero for a zero span.
        double egim = Math.Abs(dx) > 1e-9 ? dy / dx : 0d;
        egim *= dilimler[0].Direction == 0 ? 1 : dilimler[0].Direction;
        // The slope is made direction-relative and negated; with λ = 1 every boundary gets X =
        // −slope·E.
        return _ => -egim;
    }

    /// <summary>Interslice inclination as the average of the ground and base inclinations.</summary>
    private static Func<int, double> LoweKarafiathFunction(SliceLoads[] dilimler)
    {
        double OrtalamaAci(int i)
        {
            SliceLoads d = dilimler[Math.Clamp(i, 0, dilimler.Length - 1)];
            double ustEgim = d.Width > 1e-9 ? (d.YTopRight - d.YTopLeft) / d.Width : 0d;
            // Half the difference between the direction-relative ground angle and the base angle
            // of one slice.
            return (Math.Atan((d.Direction == 0 ? 1 : d.Direction) * ustEgim) - d.Alpha) / 2d;
        }

        // Boundary i averages its two neighbouring slices (clamped at the ends) and negates the
        // tangent; e.g. flat ground and α = 0.4 gives −tan(−0.2) ≈ 0.203.
        return i => -Math.Tan(0.5 * (OrtalamaAci(i - 1) + OrtalamaAci(i)));
    }

    /// <summary>
    /// Rigorous Spencer / Morgenstern-Price solution by interslice force recursion: F is found so that
    /// the last interslice force vanishes, λ from the overall moment balance.
    /// </summary>
    private static GleResult SolveRigorous(SliceLoads[] dilimler, LimitEquilibriumMethod method, bool yarimSinus,
        GleSettings settings, double momentEk, double yatayEk)
    {
        int adet = dilimler.Length;
        if (adet < 3)
            return new GleResult { Method = method, Converged = false, FactorOfSafety = double.NaN,
                Message = "Too few slices" };
        // This solver has no lumped support terms, so any nonzero lumped term gives a
        // non-converged result.
        if (Math.Abs(momentEk) > 1e-9 || Math.Abs(yatayEk) > 1e-9)
            return new GleResult { Method = method, Converged = false, FactorOfSafety = double.NaN,
                Message = "External support loads are not supported by this solver" };
        int yon = dilimler[0].Direction;
        // For negative direction the slices are reversed so the recursion runs in the direction of
        // sliding.
        SliceLoads[] sirali = yon >= 0 ? dilimler : Enumerable.Reverse(dilimler).ToArray();
        double direncKatsayisi = settings.DirencKatsayisi;
        double[] x = new double[adet + 1];
        for (int s = 0; s < adet; s++)
        {
            // Boundary coordinates are multiplied by the direction so they increase along the
            // recursion; for direction −1 they are the negated right edges of the reversed slices.
            double sinir = yon * (sirali[s].Xm - yon * sirali[s].Width / 2d);
            x[s] = sinir;
        }
        x[adet] = yon * (sirali[adet - 1].Xm + yon * sirali[adet - 1].Width / 2d);
        double x0 = x[0];
        double uzunluk = Math.Max(x[adet] - x0, 1e-9);
        double[] fx = new double[adet + 1];
        for (int u = 0; u <= adet; u++)
            fx[u] = yarimSinus ? Math.Sin(Math.PI * (x[u] - x0) / uzunluk) : 1d;
        // The interslice function is zero at both ends, so no shear acts at the ends of the
        // sliding mass.
        fx[0] = 0d;
        fx[adet] = 0d;
        // The recursion starts from the crack water force on the first slice; with no crack it
        // starts at zero.
        double ilkYatay = sirali[0].CrackForce;
        double ilkYatayY = sirali[0].CrackY;
        double[] yatay = new double[adet + 1];

        double lambda = 0d;
        // The first factor is bracketed around 1.5 with λ = 0.
        double faktor = FindFactor(0d, 1.5);
        if (double.IsNaN(faktor))
            return new GleResult { Method = method, Converged = false, FactorOfSafety = double.NaN,
                Message = "Factor of safety could not be bracketed" };
        bool yakinsadi = false;
        int iter = 1;
        // Up to 200 rounds: forces at the current F and λ, a new λ from moment balance damped by
        // half, then F found again for that λ. It stops when F changes by less than 1e-6 relative
        // and λ by less than 1e-5.
        for (; iter <= 200; iter++)
        {
            ForceRecursion(faktor, lambda);
            double yeniLambda = LambdaFromMoment(faktor);
            // |λ| above 20 or an undefined λ gives a non-converged result.
            if (double.IsNaN(yeniLambda) || Math.Abs(yeniLambda) > 20d)
                return new GleResult { Method = method, Converged = false, FactorOfSafety = double.NaN,
                    Lambda = yeniLambda, Message = "λ out of range" };
            yeniLambda = 0.5 * lambda + 0.5 * yeniLambda;
            double yeniFaktor = FindFactor(yeniLambda, faktor);
            if (double.IsNaN(yeniFaktor))
                return new GleResult { Method = method, Converged = false, FactorOfSafety = double.NaN,
                    Lambda = yeniLambda, Message = "Factor of safety could not be bracketed" };
            bool bitti = Math.Abs(yeniFaktor - faktor) < 1e-6 * Math.Max(1d, faktor)
                && Math.Abs(yeniLambda - lambda) < 1e-5;
            faktor = yeniFaktor;
            lambda = yeniLambda;
            if (bitti)
            {
                yakinsadi = true;
                break;
            }
        }
        if (!yakinsadi)
            return new GleResult { Method = method, Converged = false, FactorOfSafety = double.NaN,
                Lambda = lambda, Message = "Did not converge" };
        // The forces are recomputed at the final F and λ so the acceptability check reads
        // consistent boundary values.
        ForceRecursion(faktor, lambda);
        if (settings.KabulEdilebilirlikDenetimi)
        {
            var kuvvetler = new ArayuzKuvvetleri { Normal = new double[adet + 1], Kesme = new double[adet + 1] };
            for (int s = 0; s <= adet; s++)
            {
                kuvvetler.Normal[s] = yatay[s];
                kuvvetler.Kesme[s] = lambda * fx[s] * yatay[s];
            }
            // The reversed flag makes the check read interface height at the right edge, which is
            // the shared edge in reversed order.
            var (asan, oran) = InterfaceAcceptability(sirali, kuvvetler, faktor, yon < 0);
            if (asan > 0)
                return new GleResult { Method = method, Converged = false, FactorOfSafety = double.NaN,
                    Lambda = lambda, KabulEdilemez = true,
                    Message = string.Format(CultureInfo.InvariantCulture, KabulEdilemezMesaji,
                        lambda, faktor, asan, oran) };
        }
        // The recursion satisfies both equilibria at once, so F fills the factor, the moment
        // factor and the force factor alike.
        return new GleResult { Method = method, Converged = true, FactorOfSafety = faktor,
            MomentFactor = faktor, ForceFactor = faktor, Lambda = lambda, Iterations = iter };

        // Carries the horizontal interslice force from boundary to boundary at a given F and λ and
        // returns the last value, which FindFactor drives to zero.
        double ForceRecursion(double f, double l)
        {
            yatay[0] = ilkYatay;
            for (int h = 0; h < adet; h++)
            {
                SliceLoads d = sirali[h];
                double alfa = d.Alpha;
                double sin = Math.Sin(alfa);
                double cos = Math.Cos(alfa);
                // Strength parameters are divided by the resistance factor here, instead of
                // dividing the total resistance.
                double tanPhi = d.TanPhi / direncKatsayisi;
                double kohezyon = d.Cohesion / direncKatsayisi;
                double tersF = f > 1e-9 ? 1d / f : 0d;
                // Passive support is mobilised by 1/F and active support enters as it is, as in
                // the other formulations.
                double destekX = yon * (d.ActiveFx + d.PassiveFx * tersF);
                double destekY = d.ActiveFy + d.PassiveFy * tersF;
                double yatayYuk = d.SeismicForce + destekX;
                double dusey = d.Weight - destekY;
                double surenKuvvet = yatayYuk * cos + dusey * sin;
                double boslukKuvveti = d.PorePressure * d.BaseLength;
                double direnen = (dusey * cos - yatayYuk * sin - boslukKuvveti) * tanPhi + kohezyon * d.BaseLength;
                double sagKatsayi = (sin - l * fx[h + 1] * cos) * tanPhi + (cos + l * fx[h + 1] * sin) * f;
                double solKatsayi = (sin - l * fx[h] * cos) * tanPhi + (cos + l * fx[h] * sin) * f;
                // A right-side coefficient divided by F below the minimum m_α makes the whole
                // recursion NaN, which FindFactor treats as an unusable trial.
                if (!(sagKatsayi / f >= settings.MinimumMAlpha))
                    return double.NaN;
                // Slice equilibrium gives the next force: E_{h+1} = (E_h·left coefficient +
                // F·driving − resistance) / right coefficient.
                yatay[h + 1] = (yatay[h] * solKatsayi + f * surenKuvvet - direnen) / sagKatsayi;
            }
            return yatay[adet];
        }

        double FindFactor(double l, double tahmin)
        {
            double alt = double.NaN;
            double ust = double.NaN;
            // Trial factors are the guess times these multipliers, each clamped to [0.02, 100].
            // alt keeps the largest trial with a negative residual and ust the smallest with a
            // positive one; the search stops at the first pair with alt below ust.
            foreach (double carpan in new double[] { 1d, 0.8, 1.25, 0.6, 1.6, 0.4, 2.5, 0.25, 4d, 0.12, 8d, 0.06, 16d, 40d })
            {
                double deneme = Math.Clamp(tahmin * carpan, 0.02, 100d);
                double artik = ForceRecursion(deneme, l);
                if (!double.IsNaN(artik))
                {
                    if (artik < 0d)
                    {
                        if (double.IsNaN(alt) || deneme > alt)
                            alt = deneme;
                    }
                    else if (double.IsNaN(ust) || deneme < ust)
                    {
                        ust = deneme;
                    }
                    if (!double.IsNaN(alt) && !double.IsNaN(ust) && alt < ust)
                        break;
                }
            }
            // A bracket needs a negative residual below a positive one; anything else means no
            // factor could be bracketed.
            if (double.IsNaN(alt) || double.IsNaN(ust) || alt >= ust)
                return double.NaN;
            // Bisection of at most 80 steps until the bracket is narrower than 1e-7 times the
            // larger of the midpoint and 1; a NaN midpoint aborts it.
            for (int b = 0; b < 80; b++)
            {
                double orta = 0.5 * (alt + ust);
                double artik = ForceRecursion(orta, l);
                if (double.IsNaN(artik))
                    return double.NaN;
                if (Math.Abs(ust - alt) < 1e-7 * Math.Max(orta, 1d))
                    return orta;
                if (artik < 0d)
                    alt = orta;
                else
                    ust = orta;
            }
            return 0.5 * (alt + ust);
        }

        // Returns λ from the overall moment balance: the moment of the horizontal forces across
        // the base height steps, together with crack, seismic and support moments, divided by Σ
        // f·E times the mean width of the neighbouring slices.
        double LambdaFromMoment(double f)
        {
            double tersF = f > 1e-9 ? 1d / f : 0d;
            double moment = 0d;
            double payda = 0d;
            for (int j = 1; j < adet; j++)
            {
                double solY = sirali[j - 1].YBaseMid;
                double sagY = sirali[j].YBaseMid;
                moment += yatay[j] * (solY - sagY);
                payda += fx[j] * yatay[j] * ((sirali[j - 1].Width + sirali[j].Width) / 2d);
            }
            moment += ilkYatay * (ilkYatayY - sirali[0].YBaseMid);
            for (int m = 0; m < adet; m++)
            {
                SliceLoads d = sirali[m];
                double dilimMomenti = -(d.SeismicY - d.YBaseMid) * d.SeismicForce;
                double aktif = yon * (d.ActiveMoment - d.Xm * d.ActiveFy + d.YBaseMid * d.ActiveFx);
                double pasif = yon * (d.PassiveMoment - d.Xm * d.PassiveFy + d.YBaseMid * d.PassiveFx);
                dilimMomenti += aktif + pasif * tersF;
                moment -= dilimMomenti;
            }
            // With all interior forces or function values zero the denominator vanishes and λ is
            // undefined.
            if (!(Math.Abs(payda) > 1e-12))
                return double.NaN;
            return moment / payda;
        }
    }

    /// <summary>Display name of a method.</summary>
    public static string NameOf(LimitEquilibriumMethod method)
    {
        switch (method)
        {
            case LimitEquilibriumMethod.Fellenius:
                return "Fellenius";
            case LimitEquilibriumMethod.BishopSimplified:
                return "Bishop simplified";
            case LimitEquilibriumMethod.JanbuSimplified:
                return "Janbu simplified";
            case LimitEquilibriumMethod.JanbuCorrected:
                return "Janbu corrected";
            case LimitEquilibriumMethod.Spencer:
                return "Spencer";
            case LimitEquilibriumMethod.MorgensternPrice:
                return "Morgenstern-Price";
            case LimitEquilibriumMethod.CorpsOfEngineers:
                return "Corps of Engineers";
            // The default branch covers Lowe-Karafiath and any other enum value.
            default:
                return "Lowe-Karafiath";
        }
    }

    /// <summary>Equilibrium satisfied by a method.</summary>
    public static string EquilibriumOf(LimitEquilibriumMethod method)
    {
        switch (method)
        {
            case LimitEquilibriumMethod.Fellenius:
                return "Moment";
            case LimitEquilibriumMethod.BishopSimplified:
                return "Moment";
            case LimitEquilibriumMethod.JanbuSimplified:
                return "Force";
            case LimitEquilibriumMethod.JanbuCorrected:
                return "Force (corrected)";
            case LimitEquilibriumMethod.Spencer:
                return "Moment + force";
            case LimitEquilibriumMethod.MorgensternPrice:
                return "Moment + force";
            // Corps of Engineers and Lowe-Karafiath both fall into this default branch.
            default:
                return "Force";
        }
    }

    /// <summary>Support vectors whose active part is scaled by the current factor.</summary>
    internal sealed class DestekYoneticisi
    {
        /// <summary>
        /// Support vectors filled through SupportResistance in Solve; Pasif marks the ones that are
        /// not scaled.
        /// </summary>
        public List<Tbdy2018Solver.DestekVektoru> Vektorler { get; } = new();

        /// <summary>
        /// Sign of the slide direction; Solve sets it to ±1, never 0.
        /// </summary>
        public int Yon { get; set; } = 1;

        /// <summary>
        /// Current scale of the active part, set by the outer loop in Solve before each run.
        /// </summary>
        public double Carpan { get; set; } = 1d;

        /// <summary>Resisting moment of the support vectors about the given point.</summary>
        public double Moment(double x, double y)
        {
            double toplam = 0;
            foreach (var k in Vektorler)
            {
                // Cross product of the offset from the point with the force. E.g. Fy = −10 at (5,
                // 0) about (0, 0) gives −50, so Yon = 1 yields +50 and Carpan 1.2 makes it 60 for
                // an active vector.
                double arm = (k.X - x) * k.Fy - (k.Y - y) * k.Fx;
                toplam += -Yon * arm * (k.Pasif ? 1d : Carpan);
            }
            return toplam;
        }
    }

    /// <summary>Loads and arms of one slice.</summary>
    private sealed class SliceLoads
    {
        /// <summary>
        /// Plain per-slice record filled by BuildSliceLoads; the Active and Passive fields stay
        /// zero unless Solve adds anchor forces, which are summed per slice.
        /// </summary>
        public double Width;
        public double BaseLength;
        public double Alpha;
        public double Weight;
        public double SeismicForce;
        public double PorePressure;
        public double Cohesion;
        public double TanPhi;
        public double Xm;
        public double YBaseMid;
        public double YBaseLeft;
        public double YBaseRight;
        /// <summary>
        /// Mean of the left and right base heights, used as the reference height by GeneralArms.
        /// </summary>
        public double YBaseAvg;
        public double LeverArmShear;
        public double LeverArmNormal;
        public double MomentArmWeight;
        public double MomentArmSeismic;
        /// <summary>
        /// Slide direction copied from the slice set; it mirrors horizontal quantities in every
        /// formulation.
        /// </summary>
        public int Direction;
        public double CentroidY;
        /// <summary>
        /// Height of the seismic force, set to the centroid height in BuildSliceLoads.
        /// </summary>
        public double SeismicY;
        public double YTopLeft;
        public double YTopRight;
        /// <summary>
        /// Circle centre and radius of the surface, the same on every slice; the moment routines
        /// read them from the first slice.
        /// </summary>
        public double CenterX;
        public double CenterY;
        public double Radius;
        public double ActiveFx;
        public double ActiveFy;
        /// <summary>
        /// Support moments about the origin, x·Fy − y·Fx, summed over the forces assigned to the
        /// slice.
        /// </summary>
        public double ActiveMoment;
        public double PassiveFx;
        public double PassiveFy;
        public double PassiveMoment;
        public double CrackForce;
        public double CrackY;
        public double CrackArm;
    }

    /// <summary>Interslice normal and shear forces at the slice boundaries.</summary>
    private sealed class ArayuzKuvvetleri
    {
        /// <summary>
        /// Normal holds the cumulative horizontal force at each of the n+1 boundaries and Kesme the
        /// interslice shear there; both start empty, which InterfaceAcceptability treats as nothing
        /// to check.
        /// </summary>
        public double[] Normal = Array.Empty<double>();
        public double[] Kesme = Array.Empty<double>();
    }
}
