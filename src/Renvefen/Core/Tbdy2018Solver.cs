/*
 * Computes a slope's factor of safety from slices of a slip surface, along with the resistance
 * added by anchors, nails, piles and other supports. Solve builds or takes a SliceSet, rejects
 * invalid cases, sets kh and kv for the analysis case, and runs Destekler to total the supports.
 * It then hands everything to SolveSlices, which iterates the factor to a fixed point and builds
 * the result for each slice. SolveAuto sends polygonal surfaces that have no moment centre to
 * GleSolver instead. Support notes and warnings are gathered in one shared messages list, which
 * travels through these calls and ends up in the CircleResult.
 */
namespace Renvefen.Core;

/// <summary>
/// TBDY 2018 şev stabilitesi çözücüsü: dilim (kolon) formülüyle güvenlik sayısını,
/// iterasyonu ve destek (ankraj, çivi, kazık) katkılarını hesaplar.
/// </summary>
public static class Tbdy2018Solver
{
    /// <summary>Destekli sonuç mesajlarının ortak ön eki.</summary>
    public const string DestekIsareti = "[DESTEK] ";

    /// <summary>
    /// Moment merkezi verilmemiş poligonal yüzeyde GLE çözücüsüyle Janbu düzeltilmiş yöntemi,
    /// yakınsamazsa basit Janbu yöntemini kullanır. Diğer yüzeyler
    /// <see cref="Solve(SlopeModel, SlipSurface, AnalysisCase, CohezyonTerimi)"/>'a geçer.
    /// </summary>
    public static CircleResult SolveAuto(
        SlopeModel model, SlipSurface surface, AnalysisCase analysisCase,
        CohezyonTerimi cohesionTerm = CohezyonTerimi.Tbdy2018)
    {
        // Circular, composite and moment-centred polygonal surfaces go through the slice iteration
        // below. Only a polygonal surface with no moment centre goes on to GleSolver.
        if (surface.Kind != SurfaceKind.Polygonal || surface.MomentCentreDefined)
            return Solve(model, surface, analysisCase, cohesionTerm);
        // The slices are built once here and used by both GleSolver attempts.
        var sliceSet = Slicer.Build(model, surface);
        if (!sliceSet.IsValid)
            return new CircleResult { Case = analysisCase, IsValid = false, Messages = sliceSet.Messages };
        // The corrected Janbu method is tried first. Passing null for the last argument means no
        // extra input is supplied to GleSolver.
        var gle = GleSolver.Solve(model, sliceSet, surface, analysisCase,
            LimitEquilibriumMethod.JanbuCorrected, null);
        // A run counts as failed if it did not converge or gave NaN, and then simplified Janbu is
        // run on the same slices. If that second run also fails, its result is still used and
        // IsValid below comes out false.
        if (!gle.Converged || double.IsNaN(gle.FactorOfSafety))
            gle = GleSolver.Solve(model, sliceSet, surface, analysisCase, LimitEquilibriumMethod.JanbuSimplified, null);
        var requiredFactor = model.Settings.RequiredFactorFor(analysisCase);
        var sliceResults = new List<SliceResult>();
        // GleSolver's result is not broken down per slice here, so MAlpha and the force terms are
        // NaN. Only the slice's own properties are copied. BaseLength is width/|cos α|, or just
        // the width when the base is almost vertical (|cos α| ≤ 1e-9).
        foreach (var slice in sliceSet.Slices)
            sliceResults.Add(new SliceResult
            {
                Slice = slice, MAlpha = double.NaN, DrivingForce = double.NaN,
                ResistingForce = double.NaN, EffectiveNormalTerm = double.NaN,
                Cohesion = slice.Cohesion, FrictionAngleDeg = slice.FrictionAngleDeg,
                TanPhi = slice.TanPhi,
                CohesionTerm = slice.Cohesion * slice.Width,
                PoreForce = slice.PoreWaterPressure * slice.Width,
                BaseLength = Math.Abs(Math.Cos(slice.AlphaRad)) > 1e-9 ? slice.Width / Math.Abs(Math.Cos(slice.AlphaRad)) : slice.Width,
                EffectiveWeight = slice.Weight,
                MaterialName = slice.MaterialName
            });
        // The slice-building messages are copied, then one more entry from baa.bdm.aaL() is added,
        // so every GLE result carries that entry.
        var messages = new List<string>(sliceSet.Messages) { baa.bdm.aaL() };
        // The circle fields are taken directly from the surface. The support totals come from the
        // GLE run, not from Destekler.
        return new CircleResult
        {
            Case = analysisCase,
            IsValid = gle.Converged && !double.IsNaN(gle.FactorOfSafety),
            Converged = gle.Converged,
            FactorOfSafety = gle.FactorOfSafety,
            RequiredFactor = requiredFactor,
            Circle = new SlipCircle(surface.CenterX, surface.CenterY, surface.Radius),
            XEntry = sliceSet.XEntry,
            XExit = sliceSet.XExit,
            SlideDirection = sliceSet.SlideDirection,
            SliceResults = sliceResults,
            ActiveAnchorCount = gle.ActiveAnchorCount,
            ResistingAnchorCount = gle.ResistingAnchorCount,
            AnchorResistingContribution = gle.SupportTotal,
            SupportContributionHorizontal = gle.SupportHorizontal,
            ShearResistingContribution = gle.ShearTotal,
            Messages = messages
        };
    }

    /// <summary>Çember yüzey için sarmalayıcı.</summary>
    public static CircleResult Solve(SlopeModel model, SlipCircle circle, AnalysisCase analysisCase,
        CohezyonTerimi cohesionTerm = CohezyonTerimi.Tbdy2018) =>
        Solve(model, SlipSurface.FromCircle(circle), analysisCase, cohesionTerm);

    /// <summary>Tek bir hesap durumu için dilimleri kurup çözer.</summary>
    public static CircleResult Solve(SlopeModel model, SlipSurface surface, AnalysisCase analysisCase,
        CohezyonTerimi cohesionTerm = CohezyonTerimi.Tbdy2018)
    {
        // Each call builds a new SliceSet. A caller that already has slices should use the
        // overload that takes a SliceSet, to avoid building them twice.
        return Solve(model, surface, Slicer.Build(model, surface), analysisCase, cohesionTerm);
    }

    /// <summary>
    /// Çağıranın önceden kurduğu dilimlerle çözer; destek katkıları burada hesaplanır.
    /// </summary>
    public static CircleResult Solve(SlopeModel model, SlipSurface surface, SliceSet set, AnalysisCase analysisCase,
        CohezyonTerimi cohesionTerm = CohezyonTerimi.Tbdy2018)
    {
        // The result reports the surface as a circle even when the surface is polygonal.
        var circle = surface.AsCircle();
        var requiredFactor = model.Settings.RequiredFactorFor(analysisCase);
        // An invalid slice set stops the run before any support or force work is done. Only the
        // set's own messages are returned.
        if (!set.IsValid)
            return new CircleResult
            {
                Circle = circle, Case = analysisCase,
                IsValid = false, Converged = false, Messages = set.Messages, RequiredFactor = requiredFactor
            };
        var messages = new List<string>(set.Messages);
        // A positive set.CatlakSuItkisi also ends the run as invalid, after adding one message. No
        // iteration is attempted.
        if (set.CatlakSuItkisi > 0)
        {
            messages.Add(Ceviri.C(baa.bdm.aal()));
            return new CircleResult
            {
                Circle = circle, Case = analysisCase, IsValid = false, Converged = false,
                Messages = messages, RequiredFactor = requiredFactor
            };
        }
        // The static case has no horizontal seismic load. Both seismic cases use the same kh.
        var kh = analysisCase == AnalysisCase.Static ? 0.0 : model.Seismic.Kh;
        // The two seismic cases differ only in the sign of kv. For example, with KvMagnitude 0.1,
        // SeismicPlusKv scales weights by 0.9 and SeismicMinusKv by 1.1, through the (1 − kv)
        // factor in SolveSlices.
        var kv = analysisCase switch
        {
            AnalysisCase.SeismicPlusKv => model.Seismic.KvMagnitude,
            AnalysisCase.SeismicMinusKv => -model.Seismic.KvMagnitude,
            _ => 0.0
        };
        // Destekler writes one note per support into messages. The passive-horizontal output is
        // discarded because SolveSlices has no parameter for it.
        var support = Destekler(model, surface, set.XEntry, set.XExit, set, out var activeAnchors, out var shearPart,
            out var shearCount, out var supportHorizontal, out var passive, out _, out var resistingAnchors, messages);
        // gercekMerkez is true only for a polygonal surface with a defined moment centre. With it,
        // SolveSlices uses the moment form, just as it does for composite surfaces.
        return SolveSlices(set.Slices, circle, model.Settings, kh, kv, analysisCase, cohesionTerm,
            set.XEntry, set.XExit, set.SlideDirection, messages, requiredFactor,
            set.Kind, set.FlatSliceCount, support, activeAnchors, shearPart,
            shearCount, supportHorizontal, passive, resistingAnchors,
            surface.Kind == SurfaceKind.Polygonal && surface.MomentCentreDefined);
    }

    /// <summary>
    /// Dilimler ve $k_h$/$k_v$ verilmişken güvenlik sayısı iterasyonunu ve son raporlamayı çalıştırır.
    /// </summary>
    public static CircleResult SolveSlices(IReadOnlyList<Slice> slices, SlipCircle circle,
        AnalysisSettings settings, double kh, double kv, AnalysisCase analysisCase,
        CohezyonTerimi cohesionTerm = CohezyonTerimi.Tbdy2018,
        double xEntry = 0.0, double xExit = 0.0, int slideDirection = 1,
        List<string>? messages = null, double? requiredFactor = null,
        SurfaceKind kind = SurfaceKind.Circular, int flatSliceCount = 0,
        double anchorResisting = 0.0, int activeAnchors = 0, double shearResisting = 0.0, int activeShear = 0,
        double supportHorizontal = 0.0, double passiveContribution = 0.0, int resistingAnchors = 0,
        bool gercekMerkez = false)
    {
        // Callers may leave messages null, and the list is created here. Otherwise the caller's
        // list is extended in place.
        messages ??= new List<string>();
        var required = requiredFactor ?? settings.RequiredFactorFor(analysisCase);
        // A throwaway model holds only the settings so that the iteration reads them from one
        // place. Nothing else in this model is set.
        var settingsModel = new SlopeModel { Settings = settings };
        var n = slices.Count;
        // In partial-factor design, weights are factored per slice and resistance is divided by
        // EarthResistance. Seismic force is multiplied by the Seismic factor. Otherwise all three
        // factors are 1.
        bool kat = settings.Basis == DesignBasis.PartialFactors;
        var faktorler = kat ? settings.Factors : null;
        double gK = kat ? settings.Factors.EarthResistance : 1.0;
        double gH = kat ? settings.Factors.Seismic : 1.0;
        double driving = 0.0;
        var drivingForce = new double[n];
        var drivingStatic = new double[n];
        var drivingSeismic = new double[n];
        // The moment form sums weight and seismic force times each slice's moment arms. The force
        // form projects them onto the slice base and uses the circle radius for the seismic lever.
        bool polygonalMoment = kind == SurfaceKind.Composite || (kind == SurfaceKind.Polygonal && gercekMerkez);
        for (var i = 0; i < n; i++)
        {
            var slice = slices[i];
            // The factored weight is scaled by (1 − kv), so a positive kv lightens every slice
            // before the driving and resisting terms are formed.
            var weightKuvvet = WeightFor(slice, faktorler) * (1.0 - kv);
            // The seismic force uses the raw, unfactored slice weight times kh and the seismic
            // factor.
            var seismicForce = kh * slice.Weight * gH;
            double force;
            if (polygonalMoment)
            {
                drivingStatic[i] = weightKuvvet * slice.MomentArmWeight;
                drivingSeismic[i] = seismicForce * slice.MomentArmSeismic;
                force = drivingStatic[i] + drivingSeismic[i];
            }
            else
            {
                // Force form: the driving component of the weight along the base is W·(1 − kv)·sin
                // α. It is negative for slices whose base slopes against the slide.
                drivingStatic[i] = weightKuvvet * Math.Sin(slice.AlphaRad);
                // The horizontal seismic term is kh·W·γH·(cos α − Hc/R). With R = 10 and Hc = 2 at
                // α = 0, the factor is 1 − 0.2 = 0.8 of the seismic force. It is skipped when kh
                // is zero.
                drivingSeismic[i] = kh > 0.0
                    ? seismicForce * (Math.Cos(slice.AlphaRad) - slice.Hc / circle.Radius)
                    : 0.0;
                force = drivingStatic[i] + drivingSeismic[i];
            }
            drivingForce[i] = force;
            driving += force;
        }
        // A total driving sum of zero or less means there is nothing to resist. The result is
        // invalid before any iteration, since the factor would divide by it.
        if (driving <= 1e-12)
        {
            messages.Add(Ceviri.C(baa.bdm.aaM()));
            return new CircleResult
            {
                Circle = circle, Case = analysisCase, IsValid = false, Converged = false,
                DrivingSum = driving, Messages = messages, RequiredFactor = required,
                XEntry = xEntry, XExit = xExit, SlideDirection = slideDirection
            };
        }

        // The factor starts at InitialFactor and is replaced by each step's output until two steps
        // agree within ConvergenceTolerance.
        var n1 = settingsModel.Settings.InitialFactor;
        var converged = false;
        var resistingSum = 0.0;
        var iterations = new List<IterationStep>();
        for (var k = 1; k <= settingsModel.Settings.MaximumIterations; k++)
        {
            // Resistance is recomputed from the current factor, because m_α and the cohesion·sin
            // α/F term both depend on it. The sum is then divided by the earth-resistance factor.
            resistingSum = ResistingSum(slices, n1, kv, cohesionTerm, settingsModel.Settings.MinimumMAlpha,
                polygonalMoment, faktorler, out var singular, out var effectiveNormal) / gK;
            // Any slice whose m_α drops below MinimumMAlpha ends the run as invalid. That setting
            // is included in the message.
            if (singular)
            {
                messages.Add(Ceviri.C(baa.bdm.aam(), settingsModel.Settings.MinimumMAlpha));
                return new CircleResult
                {
                    Circle = circle, Case = analysisCase, IsValid = false, Converged = false,
                    DrivingSum = driving, Messages = messages, RequiredFactor = required,
                    XEntry = xEntry, XExit = xExit, SlideDirection = slideDirection
                };
            }

            // In the force form effectiveNormal is zero, so the denominator is just the driving
            // sum. In the moment form, the normal-force moment of each slice is added to it.
            var denominator = driving + effectiveNormal;
            if (denominator <= 1e-12)
            {
                messages.Add(Ceviri.C(baa.bdm.aaN()));
                return new CircleResult
                {
                    Circle = circle, Case = analysisCase, IsValid = false, Converged = false,
                    DrivingSum = driving, Messages = messages, RequiredFactor = required,
                    XEntry = xEntry, XExit = xExit, SlideDirection = slideDirection
                };
            }

            // Moment dengesinde destek katkısı yarıçap koluyla çarpılarak momente çevrilir.
            var compensation = polygonalMoment ? Math.Max(circle.Radius, 0.0) : 1.0;
            // The passive part is removed from the anchor total and handled separately. The
            // remaining active part is later multiplied by the current factor, while the passive
            // part is added as a plain resistance.
            var anchorResistingM = (anchorResisting - passiveContribution) * compensation;
            var passiveResistingM = passiveContribution * compensation;
            // Because F = (R + F·A + P)/D gives F = (R + P)/(D − A), an active support moment A at
            // or above D leaves no positive factor, so the run stops as invalid.
            if (anchorResistingM > 1e-12 && anchorResistingM >= denominator)
            {
                messages.Add(Ceviri.C(baa.bdm.aan()));
                return new CircleResult
                {
                    Circle = circle, Case = analysisCase, IsValid = false, Converged = false,
                    DrivingSum = driving, Messages = messages, RequiredFactor = required,
                    XEntry = xEntry, XExit = xExit, SlideDirection = slideDirection
                };
            }
            // Fixed-point step. With R = 150, D = 100, A = 20 and P = 0, starting at F = 1 the
            // steps go 1.70, 1.84, … toward 150/80 = 1.875.
            var next = (resistingSum + n1 * anchorResistingM + passiveResistingM) / denominator;
            iterations.Add(new IterationStep
            {
                Number = k, FactorIn = n1,
                ResistingSum = resistingSum + n1 * anchorResistingM + passiveResistingM,
                DrivingSum = driving, FactorOut = next
            });
            // Convergence is tested on the change in the factor between steps, not on a residual.
            // The accepted factor is the last output.
            if (Math.Abs(next - n1) < settingsModel.Settings.ConvergenceTolerance)
            {
                n1 = next;
                converged = true;
                break;
            }
            n1 = next;
        }
        // If the loop runs out of steps, the last factor is still reported with IsValid true, but
        // Converged is false and a message naming the iteration limit is added.
        if (!converged)
            messages.Add(Ceviri.C(baa.bdm.aaO(), settingsModel.Settings.MaximumIterations));

        // The per-slice breakdown is rebuilt at the final factor. It uses the same formulas as
        // ResistingSum, so each slice's ResistingForce matches what the last iteration summed.
        var sliceResults = new List<SliceResult>(n);
        for (var i = 0; i < n; i++)
        {
            var slice = slices[i];
            var ma = MAlpha(slice, n1);
            var cohesionPart = slice.Cohesion * slice.Width;
            var weightKuvvet = WeightFor(slice, faktorler) * (1.0 - kv);
            // driven is the numerator of the slice normal: W(1 − kv) minus c·b·sin α/F minus the
            // pore force u·b. Dividing it by m_α gives the base normal force.
            var driven = weightKuvvet - cohesionPart * Math.Sin(slice.AlphaRad) / n1 - slice.PoreWaterPressure * slice.Width;
            // DratetorSekli uses c·b + N·tanφ, with N carrying the cohesion·sinα/F term. The other
            // form is (c·b + (W − u·b)·tanφ) / mα.
            var resisting = cohesionTerm == CohezyonTerimi.DratetorSekli
                ? cohesionPart + (driven / ma) * slice.TanPhi
                : (cohesionPart + (weightKuvvet - slice.PoreWaterPressure * slice.Width) * slice.TanPhi) / ma;
            // The slice's resistance is divided by the earth-resistance factor here as well,
            // matching the division of the summed resistance inside the loop.
            resisting /= gK;
            // In the moment form each slice's resistance becomes a moment about the centre through
            // LeverArmShear, as it does in ResistingSum.
            if (polygonalMoment)
                resisting *= slice.LeverArmShear;
            sliceResults.Add(new SliceResult
            {
                Slice = slice, MAlpha = ma,
                DrivingForce = drivingForce[i], ResistingForce = resisting,
                EffectiveNormalTerm = driven,
                Cohesion = slice.Cohesion, FrictionAngleDeg = slice.FrictionAngleDeg, TanPhi = slice.TanPhi,
                CohesionTerm = cohesionPart, PoreForce = slice.PoreWaterPressure * slice.Width,
                BaseLength = Math.Abs(Math.Cos(slice.AlphaRad)) > 1e-9 ? slice.Width / Math.Abs(Math.Cos(slice.AlphaRad)) : slice.Width,
                EffectiveWeight = weightKuvvet,
                MaterialName = slice.MaterialName,
                DrivingStatic = drivingStatic[i], DrivingSeismic = drivingSeismic[i],
                CohesionSinTerm = cohesionPart * Math.Sin(slice.AlphaRad) / n1,
                Hc = slice.Hc
            });
        }
        // FactorOfSafety is the last iterated value. AnchorResistingContribution is the raw
        // support total from Destekler, before it is split into active and passive parts.
        return new CircleResult
        {
            Circle = circle, Case = analysisCase,
            IsValid = true, Converged = converged, FactorOfSafety = n1,
            DrivingSum = driving, ResistingSum = resistingSum + anchorResisting * (polygonalMoment ? Math.Max(circle.Radius, 0.0) : 1.0),
            AnchorResistingContribution = anchorResisting,
            SupportContributionHorizontal = supportHorizontal,
            ActiveAnchorCount = activeAnchors,
            ResistingAnchorCount = resistingAnchors,
            ShearResistingContribution = shearResisting, ActiveShearCount = activeShear,
            Kh = kh, Kv = kv, XEntry = xEntry, XExit = xExit, SlideDirection = slideDirection,
            Iterations = iterations, SliceResults = sliceResults, Messages = messages, RequiredFactor = required
        };
    }

    /// <summary>
    /// Bu model için istenen tüm hesap durumları: her zaman statik, deprem etkinse
    /// ayrıca +kv ve −kv.
    /// </summary>
    public static IReadOnlyList<CircleResult> SolveAllCases(
        SlopeModel model, SlipCircle circle, CohezyonTerimi cohesionTerm = CohezyonTerimi.Tbdy2018)
    {
        // Each case calls Solve with a circle, and each of those rebuilds the slices. The static
        // result is always first in the list.
        var results = new List<CircleResult> { Solve(model, circle, AnalysisCase.Static, cohesionTerm) };
        // When seismic analysis is on, the +kv and −kv results follow in that order, which gives
        // three entries. Otherwise there is one.
        if (model.Seismic.Enabled)
        {
            results.Add(Solve(model, circle, AnalysisCase.SeismicPlusKv, cohesionTerm));
            results.Add(Solve(model, circle, AnalysisCase.SeismicMinusKv, cohesionTerm));
        }
        return results;
    }

    /// <summary>$m_\alpha = \cos\alpha\,(1 + \tan\alpha\tan\phi / F)$.</summary>
    private static double MAlpha(Slice slice, double factor) =>
        Math.Cos(slice.AlphaRad) * (1.0 + Math.Tan(slice.AlphaRad) * slice.TanPhi / factor);

    /// <summary>Kısmi katsayılar verilmişse katsayılı, değilse ham dilim ağırlığı.</summary>
    private static double WeightFor(Slice slice, PartialFactors? faktorler) =>
        faktorler is null ? slice.Weight : slice.FactoredWeight(faktorler, slice.AlphaRad > 0.0);

    /// <summary>Dilimlerin toplam direnci; moment biçiminde ayrıca efektif normal momenti döner.</summary>
    private static double ResistingSum(IReadOnlyList<Slice> slices, double factor, double kv,
        CohezyonTerimi cohesionTerm, double minimumMAlpha, bool momentForm, PartialFactors? faktorler,
        out bool singular, out double effectiveNormal)
    {
        // effectiveNormal is only added to in the moment form. In the force form it stays zero for
        // the caller's denominator.
        var sum = 0.0;
        effectiveNormal = 0.0;
        singular = false;
        foreach (var slice in slices)
        {
            // m_α = cos α·(1 + tan α·tan φ/F). For α = 30°, tan φ = 0.5 and F = 1.5, that is 0.866
            // × 1.192 ≈ 1.03.
            var ma = MAlpha(slice, factor);
            // The first slice below the minimum stops the scan. The return value is then 0, and
            // the caller must check singular instead.
            if (ma < minimumMAlpha)
            {
                singular = true;
                return 0.0;
            }
            var cohesionPart = slice.Cohesion * slice.Width;
            var weight = WeightFor(slice, faktorler) * (1.0 - kv);
            var pore = slice.PoreWaterPressure * slice.Width;
            // The base normal force is (W − c·b·sin α/F − u·b)/m_α. It is only used in the sum by
            // the DratetorSekli form, but the moment form always uses it for effectiveNormal.
            var normal = (weight - cohesionPart * Math.Sin(slice.AlphaRad) / factor - pore) / ma;
            var resisting = cohesionTerm == CohezyonTerimi.DratetorSekli
                ? cohesionPart + normal * slice.TanPhi
                : (cohesionPart + (weight - pore) * slice.TanPhi) / ma;
            // The moment form uses two lever arms: LeverArmShear for the base shear resistance and
            // LeverArmNormal for the normal force.
            if (momentForm)
            {
                sum += resisting * slice.LeverArmShear;
                // The pore force u·b acts over the slice width. Divided by |cos α| it becomes the
                // force on the inclined base, and it is added back to the effective normal so that
                // the moment uses the total normal force.
                var poreOnBase = Math.Abs(Math.Cos(slice.AlphaRad)) > 1e-9 ? pore / Math.Abs(Math.Cos(slice.AlphaRad)) : pore;
                effectiveNormal += (normal + poreOnBase) * slice.LeverArmNormal;
            }
            else
            {
                sum += resisting;
            }
        }
        return sum;
    }

    /// <summary>Desteklerin toplam direnç katkısı.</summary>
    public static double SupportResistance(SlopeModel model, SlipSurface surface, SliceSet slices,
        out int activeCount, out double shearPart)
        => Destekler(model, surface, slices.XEntry, slices.XExit, slices, out activeCount, out shearPart, out _, out _, null);

    /// <summary>
    /// The horizontal support component is also returned. The shear count and passive outputs are
    /// discarded.
    /// </summary>
    public static double SupportResistance(SlopeModel model, SlipSurface surface, SliceSet slices,
        out int activeCount, out double shearPart, out double horizontal)
        => Destekler(model, surface, slices.XEntry, slices.XExit, slices, out activeCount, out shearPart, out _, out horizontal, out _, out _, out _);

    /// <summary>
    /// The passive totals and the count of supports that resist are also returned, for callers that
    /// split active and passive support.
    /// </summary>
    public static double SupportResistance(SlopeModel model, SlipSurface surface, SliceSet slices,
        out int activeCount, out double shearPart, out double horizontal,
        out double passiveTotal, out double passiveHorizontal, out int resistingCount)
        => Destekler(model, surface, slices.XEntry, slices.XExit, slices, out activeCount, out shearPart,
            out _, out horizontal, out passiveTotal, out passiveHorizontal, out resistingCount);

    /// <summary>
    /// Also fills vektorler with one entry per counted support. No notes are written.
    /// </summary>
    public static double SupportResistance(SlopeModel model, SlipSurface surface, SliceSet slices,
        out int activeCount, out double shearPart, out double horizontal,
        out double passiveTotal, out double passiveHorizontal, out int resistingCount, List<DestekVektoru>? vektorler)
        => Destekler(model, surface, slices.XEntry, slices.XExit, slices, out activeCount, out shearPart,
            out _, out horizontal, out passiveTotal, out passiveHorizontal, out resistingCount, null, vektorler);

    /// <summary>
    /// Convenience overload that discards the horizontal component and all passive outputs.
    /// </summary>
    private static double Destekler(SlopeModel model, SlipSurface surface, double xEntry, double xExit,
        SliceSet slices, out int activeCount, out double shearPart, out int shearCount, List<string>? notlar = null)
        => Destekler(model, surface, xEntry, xExit, slices, out activeCount, out shearPart, out shearCount, out _, notlar);

    /// <summary>
    /// Convenience overload that keeps the horizontal component but discards the passive totals and
    /// the resisting count.
    /// </summary>
    private static double Destekler(SlopeModel model, SlipSurface surface, double xEntry, double xExit,
        SliceSet slices, out int activeCount, out double shearPart, out int shearCount, out double horizontal,
        List<string>? notlar = null)
        => Destekler(model, surface, xEntry, xExit, slices, out activeCount, out shearPart, out shearCount, out horizontal, out _, out _, out _, notlar);

    /// <summary>
    /// Walks every active support and works out whether its head lies in the sliding mass and how
    /// much of its bond length lies outside it. It decides whether the force resists the slide and
    /// adds that force to the totals. For polygonal surfaces this is a force-equivalent arm;
    /// otherwise it is the moment divided by the radius. Shear members add their shear capacity.
    /// All out values are reset first, so an early return leaves them at zero.
    /// </summary>
    private static double Destekler(SlopeModel model, SlipSurface surface, double xEntry, double xExit,
        SliceSet slices, out int activeCount, out double shearPart, out int shearCount, out double horizontal,
        out double passiveTotal, out double passiveHorizontal, out int resistingCount, List<string>? notlar = null,
        List<DestekVektoru>? vektorler = null)
    {
        resistingCount = 0;
        activeCount = 0;
        shearPart = 0.0;
        shearCount = 0;
        horizontal = 0.0;
        passiveTotal = 0.0;
        passiveHorizontal = 0.0;
        // With no supports, the result is zero and no notes are written, not even the header note.
        if (model.Anchors.Count == 0) return 0.0;
        var cx = surface.CenterX;
        var cy = surface.CenterY;
        var radius = surface.Radius;
        // The radius is needed to turn moments into forces. A surface with no positive radius gets
        // no support contribution.
        if (radius <= 1e-9) return 0.0;
        // Ağırlık momentinin işareti kaymayı süren dönme yönünü verir.
        var armSum = 0.0;
        // The sign of −Σ W·(x_mid − cx) gives the turning direction of the sliding mass about the
        // centre. An anchor resists only if its moment has the opposite sign.
        foreach (var slice in slices.Slices)
            armSum += -slice.Weight * ((slice.X1 + slice.X2) / 2.0 - cx);
        // If the weight moments cancel to zero, there is no turning direction to compare against,
        // and all supports are ignored.
        if (Math.Abs(armSum) < 1e-12) return 0.0;
        double signM = Math.Sign(armSum);
        var supportTotal = 0.0;
        // In partial-factor design every support force is divided by AnchorResistance. The value
        // is held at 1e-9 or more so that a zero factor does not divide by zero.
        var antGamma = model.Settings.Basis == DesignBasis.PartialFactors
            ? Math.Max(model.Settings.Factors.AnchorResistance, 1e-9)
            : 1.0;
        // One header note is written, whose wording depends on whether the surface is polygonal.
        // It is followed below by one note per support that is considered.
        notlar?.Add(baa.bdm.aao() + (surface.Kind == SurfaceKind.Polygonal ? Ceviri.C(baa.bdm.aap()) : Ceviri.C(baa.bdm.aaP())));
        foreach (var anchor in model.Anchors)
        {
            // Inactive elements, or those with no tension force, bond resistance or shear capacity,
            // are skipped and do not appear in the notes.
            if (!anchor.Active || anchor.ForcePerMetre <= 0.0 && anchor.ShearPerMetre <= 0.0 && anchor.BondResistancePerMetre <= 0.0) continue;
            // This first result for the head is overridden later for supports tied to a wall.
            var headInside = InsideSlidingMass(anchor.HeadX, anchor.HeadY, surface, xEntry, xExit, model);
            // Kök boyunun kayan kütlenin dışında kalan kısmı.
            var freeLength = anchor.BondLength > 1e-9 ? anchor.BondLength / 200.0 : 0.0;
            // The bond length is sampled at the midpoints of 200 equal steps past the free length.
            // Each midpoint outside the mass adds one step. For example, with a 10 m bond and 120
            // midpoints outside, freeOutside = 120 × 0.05 = 6 m.
            var freeOutside = 0.0;
            for (var s = 0; s < 200; s++)
            {
                var stringLength = anchor.FreeLength + (s + 0.5) * freeLength;
                var point = anchor.PointAt(stringLength);
                if (!InsideSlidingMass(point.X, point.Y, surface, xEntry, xExit, model))
                    freeOutside += freeLength;
            }
            // Duvara bağlı destekte baş, kayma yüzeyinin duvar kesitinde duvar tabanı ile başı arasında kalmalıdır.
            var onWall = !double.IsNaN(anchor.WallToeY);
            // A support counts as tied to a wall when WallToeY is not NaN. Its head is then judged
            // by the slip surface height at the head's x.
            var wallSurfaceY = onWall ? surface.YAt(anchor.HeadX) : double.NaN;
            if (onWall)
            {
                // A wall support is inside only if its head x lies between entry and exit and the
                // surface height there lies strictly between the wall toe and the head. In that
                // case the whole bond length counts as outside the mass.
                var wallInside = !double.IsNaN(wallSurfaceY)
                    && anchor.HeadX >= xEntry - 1e-9 && anchor.HeadX <= xExit + 1e-9
                    && wallSurfaceY > anchor.WallToeY + 1e-9 && wallSurfaceY < anchor.HeadY - 1e-9;
                headInside = wallInside;
                freeOutside = wallInside ? anchor.BondLength : 0.0;
            }
            var counted = false;
            var resisted = false;
            var rejected = false;
            var shearWasFree = false;
            var arm = 0.0;
            var passX = 0.0;
            string fate;
            // fate holds the reason a support was not counted. The checks run in this order: wall
            // head out of range, head outside with no bond outside, head outside, then bond fully
            // inside. An empty fate falls back to the mode text in the note.
            if (onWall && !headInside)
                fate = (double.IsNaN(wallSurfaceY) || wallSurfaceY <= anchor.WallToeY + 1e-9)
                    ? Ceviri.C(baa.bdm.aaq())
                    : Ceviri.C(baa.bdm.aaQ());
            else if (!headInside && freeOutside <= 1e-9)
                fate = Ceviri.C(baa.bdm.aaR());
            else if (!headInside)
                fate = Ceviri.C(baa.bdm.aar());
            else if (freeOutside <= 1e-9)
                fate = Ceviri.C(baa.bdm.aaS());
            else
                fate = string.Empty;
            // mode is the fallback text for uncounted supports whose fate is empty. Its wording
            // depends on the surface kind.
            var mode = surface.Kind == SurfaceKind.Polygonal ? Ceviri.C(baa.bdm.aaT())
                : Ceviri.C(baa.bdm.aas());
            // A tension force is only worked out when the head is in the mass, some bond lies
            // outside it, and the support has either a per-metre force or bond resistance.
            if (headInside && freeOutside > 1e-9 && (anchor.ForcePerMetre > 0.0 || anchor.BondResistancePerMetre > 0.0))
            {
                double forceVec;
                // With bond resistance, the force is bond × outside length, capped by DesignForce
                // and then spread over the horizontal spacing. For example, 20 × 6 = 120, capped
                // to 100, then divided by a spacing of 2, gives 50 per metre. A spacing of 1e-9 or
                // less gives zero.
                if (anchor.BondResistancePerMetre > 0.0)
                {
                    var fromRock = anchor.BondResistancePerMetre * freeOutside;
                    // A DesignForce of zero or less means no cap.
                    var chainMax = anchor.DesignForce > 0.0 ? anchor.DesignForce : double.MaxValue;
                    forceVec = Math.Min(fromRock, chainMax);
                    forceVec = anchor.HorizontalSpacing > 1e-9 ? forceVec / anchor.HorizontalSpacing : 0.0;
                }
                else
                {
                    // Otherwise ForcePerMetre is scaled by the fraction of bond outside the mass.
                    // For example, 100 with 6 m of a 10 m bond gives 60. A zero BondLength cannot
                    // reach this line, because freeOutside is then zero.
                    forceVec = anchor.ForcePerMetre * Math.Clamp(freeOutside / anchor.BondLength, 0.0, 1.0);
                }
                forceVec /= antGamma;
                var (ux, uy) = anchor.Direction();
                // A compression member pushes rather than pulls, so its unit direction is reversed
                // before the components are formed.
                if (anchor.Compression)
                {
                    ux = -ux;
                    uy = -uy;
                }
                var fx = forceVec * ux;
                var fy = forceVec * uy;
                // This is the moment of the force about the surface centre, taken at the head: the
                // cross product of the head offset with (fx, fy).
                var moment = (anchor.HeadX - cx) * fy - (anchor.HeadY - cy) * fx;
                bool resists;
                // For polygonal surfaces, the force is judged at the point where the support
                // crosses the slip surface, not by a moment.
                if (surface.Kind == SurfaceKind.Polygonal)
                {
                    Pt head;
                    bool headOnSurface;
                    if (onWall)
                    {
                        head = new Pt(anchor.HeadX, wallSurfaceY);
                        headOnSurface = true;
                    }
                    else
                    {
                        // Non-wall supports use the first point along the bar that leaves the
                        // sliding mass. If none is found, the support does not resist.
                        headOnSurface = Emerge(anchor, surface, xEntry, xExit, model, out head);
                    }
                    if (!headOnSurface)
                    {
                        resists = false;
                        fate = Ceviri.C(baa.bdm.aat());
                    }
                    else
                    {
                        // Kuvvet, kayma yüzeyinin kesişim noktasındaki eksenine göre bileşenlere ayrılır.
                        var axisAngle = EksenPhi(surface, head.X, xEntry, xExit);
                        var cosA = Math.Cos(axisAngle);
                        var sinA = Math.Sin(axisAngle);
                        // The force is resolved along and across the surface tangent at the
                        // crossing. The along part takes the sign of the slide direction, so a
                        // force pointing against the slide is negative.
                        var axial = slices.SlideDirection * (fx * cosA + fy * sinA);
                        var normalToAxis = fx * sinA - fy * cosA;
                        // arm = the component against the slide plus the normal component times
                        // tan φ there. For a flat base, slide direction 1, fx = −50, fy = −20 and
                        // tan φ = 0.5, this gives 50 + 20 × 0.5 = 60.
                        arm = -axial + normalToAxis * TanPhiAt(slices, head.X);
                        passX = head.X;
                        // A zero or negative arm marks the support as rejected, and the arm is
                        // recorded in its fate.
                        resists = arm > 0.0;
                        if (!resists)
                        {
                            rejected = true;
                            fate = Ceviri.C(baa.bdm.aaU(), arm);
                        }
                    }
                }
                else if (onWall)
                {
                    // A wall support on a circular or composite surface resists when its
                    // horizontal component points against the slide direction. A slide direction
                    // of 0 is treated as 1.
                    double side = slices.SlideDirection == 0 ? 1.0 : slices.SlideDirection;
                    resists = -fx * side > 1e-12;
                    if (resists)
                        arm = Math.Abs(moment) / radius;
                }
                else
                {
                    // On a circular or composite surface, a support resists when its moment about
                    // the centre opposes the turning of the sliding mass. Its equivalent force is
                    // |moment|/radius.
                    resists = Math.Sign(moment) != signM;
                    if (resists)
                        arm = Math.Abs(moment) / radius;
                    else
                        rejected = true;
                }
                // Wall supports that do not resist, or that have a non-positive arm on a polygonal
                // surface, are dropped with their own fate and are not flagged as rejected.
                var wallRejected = onWall && (!resists || surface.Kind == SurfaceKind.Polygonal && arm <= 0.0);
                if (wallRejected)
                {
                    rejected = false;
                    fate = Ceviri.C(baa.bdm.aau());
                }
                if (!wallRejected)
                {
                    // The polygonal arm is added as it stands, and its horizontal share is
                    // arm·|cos θ| at the crossing. For example, a 60 arm on a 30° base gives about
                    // 52 horizontally.
                    if (surface.Kind == SurfaceKind.Polygonal && Math.Abs(arm) > 1e-12)
                    {
                        var angle = EksenPhi(surface, passX, xEntry, xExit);
                        var horizontalPart = arm * Math.Abs(Math.Cos(angle));
                        supportTotal += arm;
                        horizontal += horizontalPart;
                        // Supports flagged PassiveApplication are also added to the passive
                        // totals, which SolveSlices treats as plain resistance rather than scaling
                        // them with the factor.
                        if (anchor.PassiveApplication)
                        {
                            passiveTotal += arm;
                            passiveHorizontal += horizontalPart;
                        }
                        // The drawn vector is the arm laid along the surface tangent and pointed
                        // against the slide.
                        if (vektorler is not null)
                        {
                            double side = slices.SlideDirection == 0 ? 1.0 : slices.SlideDirection;
                            var passY = onWall ? wallSurfaceY : surface.YAt(passX);
                            vektorler.Add(new DestekVektoru(passX, passY,
                                -arm * side * Math.Cos(angle), -arm * side * Math.Sin(angle), anchor.PassiveApplication));
                        }
                        counted = true;
                        if (resists)
                            resisted = true;
                    }
                    else
                    {
                        // The moment branch adds |moment|/radius when the support resists and
                        // subtracts the same amount when it does not. A support that is counted
                        // but opposed lowers the total.
                        var contribution = resists ? Math.Abs(moment) / radius : -Math.Abs(moment) / radius;
                        supportTotal += contribution;
                        // The horizontal share is the force's x component taken against the slide
                        // direction, whether or not the support resists.
                        var horizontalPart = -fx * slices.SlideDirection;
                        horizontal += horizontalPart;
                        if (anchor.PassiveApplication)
                        {
                            passiveTotal += contribution;
                            passiveHorizontal += horizontalPart;
                        }
                        if (vektorler is not null)
                        {
                            double side = slices.SlideDirection == 0 ? 1.0 : slices.SlideDirection;
                            // The vector is scaled so that it points in the resisting sense: wall
                            // supports by the sign of their moment, others by the mass's turning
                            // sign.
                            var scale = onWall ? -side * Math.Sign(moment) : signM * side;
                            vektorler.Add(new DestekVektoru(anchor.HeadX, anchor.HeadY,
                                scale * fx, scale * fy, anchor.PassiveApplication));
                        }
                        counted = true;
                        if (resists)
                            resisted = true;
                    }
                }
            }
            // Kayma yüzeyini kesen elemanın kesme dayanımı.
            if (anchor.ShearPerMetre > 0.0)
            {
                // A shear member's capacity is found separately from any tension and divided by
                // the same anchor factor. shearWasFree reports whether the lateral soil limit was
                // the one that governed.
                var shearForce = ShearForce(anchor, surface, xEntry, xExit, model, out var shearEntry, out shearWasFree) / antGamma;
                if (shearForce > 0.0)
                {
                    var shearY = double.IsNaN(shearEntry) ? double.NaN : surface.YAt(shearEntry);
                    var shearPhi = double.IsNaN(shearEntry) ? 0.0 : EksenPhi(surface, shearEntry, xEntry, xExit);
                    // For non-circular surfaces with a moment centre, the shear force is rescaled
                    // by the lever arm of the slice it crosses over the radius. With lever 4 and
                    // radius 8, half the force counts.
                    var momentCentre = surface.Kind != SurfaceKind.Polygonal || surface.MomentCentreDefined;
                    var totalShearContribution = shearForce;
                    if (momentCentre && !double.IsNaN(shearEntry) && surface.Kind != SurfaceKind.Circular)
                    {
                        var lever = double.NaN;
                        foreach (var slice in slices.Slices)
                        {
                            if (shearEntry >= slice.X1 - 1e-9 && shearEntry <= slice.X2 + 1e-9)
                            {
                                lever = Math.Abs(slice.LeverArmShear);
                                break;
                            }
                        }
                        // If the crossing lies in no slice or the lever is almost zero, the
                        // unscaled shear force is used.
                        if (double.IsFinite(lever) && lever > 1e-9)
                            totalShearContribution = shearForce * lever / radius;
                    }
                    // Shear resistance is always added to the total, the passive total and both
                    // horizontal sums, and it always counts as resisting.
                    supportTotal += totalShearContribution;
                    shearPart += shearForce;
                    if (vektorler is not null && !double.IsNaN(shearY))
                    {
                        double side = slices.SlideDirection == 0 ? 1.0 : slices.SlideDirection;
                        vektorler.Add(new DestekVektoru(shearEntry, shearY,
                            -side * shearForce * Math.Cos(shearPhi),
                            -side * shearForce * Math.Sin(shearPhi),
                            true));
                    }
                    passiveTotal += totalShearContribution;
                    horizontal += shearForce;
                    passiveHorizontal += shearForce;
                    shearCount++;
                    counted = true;
                    resisted = true;
                }
            }
            // A support counts as active if either its tension part or its shear part contributed.
            // It counts as resisting if either one opposed the slide.
            if (counted)
            {
                activeCount++;
                if (resisted)
                    resistingCount++;
            }
            // The extra note for a soil-limited shear capacity is added only when the lateral soil
            // limit was lower than the structural shear capacity.
            var freeNote = shearWasFree ? Ceviri.C(baa.bdm.aaV())
                : string.Empty;
            // A SubType label, when present, is appended after the baa.bdm.hN() text.
            var labelSuffix = string.IsNullOrEmpty(anchor.SubType) ? string.Empty : baa.bdm.hN() + anchor.SubType;
            var dropSuffix = rejected ? Ceviri.C(baa.bdm.aav()) : string.Empty;
            // Counted supports get one kind of note, with the rejection suffix when opposed.
            // Uncounted supports get another, with their fate or the fallback mode. Both kinds
            // report the head position, the bond length outside the mass and the total bond
            // length.
            notlar?.Add(baa.bdm.aao() + (counted
                ? Ceviri.C(baa.bdm.aaw(), anchor.Name, anchor.HeadX, anchor.HeadY, freeOutside, anchor.BondLength) + freeNote + dropSuffix
                : Ceviri.C(baa.bdm.aaW(), anchor.Name, anchor.HeadX, anchor.HeadY, freeOutside, anchor.BondLength, fate.Length > 0 ? fate : mode)) + labelSuffix);
        }
        // The return value is the signed sum of all tension and shear contributions. The separate
        // out values only break it down.
        return supportTotal;
    }

    /// <summary>Bir destek kuvvetinin uygulama noktası ve bileşenleri.</summary>
    public readonly record struct DestekVektoru(double X, double Y, double Fx, double Fy, bool Pasif);

    /// <summary>Donatının kayma yüzeyinden çıktığı noktadaki eksenel kuvveti.</summary>
    public readonly record struct DonatiKuvveti(double X, double Y, double Fx, double Fy, bool Pasif);

    /// <summary>
    /// Donatıların kayma yüzeyindeki kuvvetlerini listeler. Duvara bağlı destek ya da (izin verilmediğinde)
    /// kesme elemanı varsa <paramref name="uygun"/> false olur.
    /// </summary>
    public static List<DonatiKuvveti> EksenelDonatiKuvvetleri(SlopeModel model, SlipSurface surface,
        SliceSet slices, out bool uygun, bool kesmeDahil = false)
    {
        // Returns forces for supports that are plain axial bars, applied where they emerge from
        // the sliding mass. Shear members are included too when kesmeDahil is set.
        var list = new List<DonatiKuvveti>();
        uygun = true;
        var xEntry = slices.XEntry;
        var xExit = slices.XExit;
        // The anchor factor is handled as in Destekler: divided in only for partial-factor design,
        // and held at 1e-9 or more.
        var gamma = model.Settings.Basis == DesignBasis.PartialFactors
            ? Math.Max(model.Settings.Factors.AnchorResistance, 1e-9) : 1.0;
        foreach (var anchor in model.Anchors)
        {
            if (!anchor.Active || anchor.ForcePerMetre <= 0.0 && anchor.ShearPerMetre <= 0.0 && anchor.BondResistancePerMetre <= 0.0) continue;
            // The first wall-tied support, or shear member when shear is not allowed, sets uygun
            // to false and returns at once. The list may already hold forces from earlier
            // supports.
            if ((anchor.ShearPerMetre > 0.0 && !kesmeDahil) || !double.IsNaN(anchor.WallToeY)) { uygun = false; return list; }
            // A shear member's force is placed at its entry x and laid along the surface tangent
            // against the slide. The force is used only if it is positive and the surface has a
            // height there.
            if (anchor.ShearPerMetre > 0.0)
            {
                var fShear = ShearForce(anchor, surface, xEntry, xExit, model, out var shearEntry, out _) / gamma;
                var yShear = double.IsNaN(shearEntry) ? double.NaN : surface.YAt(shearEntry);
                if (fShear > 0.0 && !double.IsNaN(yShear))
                {
                    double sSign = slices.SlideDirection == 0 ? 1.0 : slices.SlideDirection;
                    var phiS = EksenPhi(surface, shearEntry, xEntry, xExit);
                    list.Add(new DonatiKuvveti(shearEntry, yShear,
                        -sSign * fShear * Math.Cos(phiS), -sSign * fShear * Math.Sin(phiS),
                        true));
                }
                // A member with only shear capacity stops here. One that also has tension or bond
                // resistance goes on to the axial part.
                if (anchor.ForcePerMetre <= 0.0 && anchor.BondResistancePerMetre <= 0.0) continue;
            }
            // The axial force is found as in Destekler: 200 bond samples and the same capping by
            // bond or DesignForce.
            var insideH = InsideSlidingMass(anchor.HeadX, anchor.HeadY, surface, xEntry, xExit, model);
            var freeLength = anchor.BondLength > 1e-9 ? anchor.BondLength / 200.0 : 0.0;
            var freeOutside = 0.0;
            for (var sIdx = 0; sIdx < 200; sIdx++)
            {
                var point = anchor.PointAt(anchor.FreeLength + (sIdx + 0.5) * freeLength);
                if (!InsideSlidingMass(point.X, point.Y, surface, xEntry, xExit, model))
                    freeOutside += freeLength;
            }
            // If the head is outside the mass or no bond lies outside it, the support gives no
            // axial force.
            if (!insideH || freeOutside <= 1e-9) continue;
            double force;
            if (anchor.BondResistancePerMetre > 0.0)
            {
                var fromRock = anchor.BondResistancePerMetre * freeOutside;
                var chainMax = anchor.DesignForce > 0.0 ? anchor.DesignForce : double.MaxValue;
                force = Math.Min(fromRock, chainMax);
                force = anchor.HorizontalSpacing > 1e-9 ? force / anchor.HorizontalSpacing : 0.0;
            }
            else
                force = anchor.ForcePerMetre * Math.Clamp(freeOutside / anchor.BondLength, 0.0, 1.0);
            force /= gamma;
            // Forces of 1e-12 or less are dropped, so no zero vectors are returned.
            if (force <= 1e-12) continue;
            var (ux, uy) = anchor.Direction();
            if (anchor.Compression)
            {
                ux = -ux;
                uy = -uy;
            }
            // The axial force is reported only if the bar's emergence point is found. Its
            // direction is the bar's own direction, reversed for compression.
            if (Emerge(anchor, surface, xEntry, xExit, model, out var emerge))
                list.Add(new DonatiKuvveti(emerge.X, emerge.Y, force * ux, force * uy, anchor.PassiveApplication));
        }
        return list;
    }

    /// <summary>Donatı boyunca ilerleyip kayan kütleden ilk çıktığı noktayı bulur.</summary>
    private static bool Emerge(Anchor anchor, SlipSurface surface, double xEntry, double xExit, SlopeModel model, out Pt point)
    {
        // The search runs along the full bar, free plus bond length. A bar of length 1e-9 or less
        // has no emergence point.
        var totalLength = anchor.FreeLength + anchor.BondLength;
        point = default;
        if (totalLength <= 1e-9) return false;
        var inside = InsideSlidingMass(anchor.HeadX, anchor.HeadY, surface, xEntry, xExit, model);
        // 400 equal steps are taken. The returned point is the first sample outside the mass after
        // an inside one, so it can lie up to one step past the true crossing.
        for (var i = 1; i <= 400; i++)
        {
            var candidate = anchor.PointAt(totalLength * i / 400.0);
            var candidateInside = InsideSlidingMass(candidate.X, candidate.Y, surface, xEntry, xExit, model);
            // The search needs a transition from inside to outside. A bar that starts outside and
            // enters the mass without leaving it again gives false.
            if (inside && !candidateInside)
            {
                point = candidate;
                return true;
            }
            inside = candidateInside;
        }
        return false;
    }

    /// <summary>x'i içeren (yoksa en yakın) dilimin tanφ değeri.</summary>
    private static double TanPhiAt(SliceSet slices, double x)
    {
        // The slice whose span contains x is used first. Otherwise the nearest slice edge decides.
        Slice? nearest = null;
        var nearestDistance = double.MaxValue;
        foreach (var slice in slices.Slices)
        {
            if (x >= slice.X1 && x <= slice.X2)
                return slice.TanPhi;
            var distance = Math.Min(Math.Abs(x - slice.X1), Math.Abs(x - slice.X2));
            if (distance < nearestDistance)
            {
                nearestDistance = distance;
                nearest = slice;
            }
        }
        // With no slices at all, the tan φ is zero.
        return nearest?.TanPhi ?? 0.0;
    }

    /// <summary>Kayma yüzeyinin x noktasındaki eğim açısı (sayısal türev).</summary>
    private static double EksenPhi(SlipSurface surface, double x, double xEntry, double xExit)
    {
        // The slope comes from a central difference with a step of 0.1% of the entry-to-exit span,
        // at least 1e-6. For a 20 m span the step is 0.02 m.
        var h = Math.Max((xExit - xEntry) * 0.001, 1e-6);
        var x1 = Math.Clamp(x - h, xEntry, xExit);
        var x2 = Math.Clamp(x + h, xEntry, xExit);
        var y1 = surface.YAt(x1);
        var y2 = surface.YAt(x2);
        // Points near the ends are clamped into the span, so the difference becomes one-sided
        // there. A NaN height or zero-width step gives an angle of 0.
        if (double.IsNaN(y1) || double.IsNaN(y2) || Math.Abs(x2 - x1) < 1e-12) return 0.0;
        return Math.Atan2(y2 - y1, x2 - x1);
    }

    private static double ShearForce(Anchor anchor, SlipSurface surface, double xEntry, double xExit, SlopeModel model)
        => ShearForce(anchor, surface, xEntry, xExit, model, out _, out _);

    /// <summary>
    /// Kayma yüzeyini kesen elemanın birim genişlik başına kesme dayanımı; kesme, moment ve
    /// yanal zemin sınırlarının en küçüğü, kenetlenme boyu oranıyla azaltılır.
    /// </summary>
    private static double ShearForce(Anchor anchor, SlipSurface surface, double xEntry, double xExit,
        SlopeModel model, out double entryX, out bool soilLimited)
    {
        // The entry x stays NaN when the bar never crosses the slip surface. Callers check for
        // this before placing a vector.
        entryX = double.NaN;
        soilLimited = false;
        var totalLength = anchor.TotalLength;
        if (totalLength <= 1e-9) return 0.0;
        // 400 steps along the full length search for the first move from above the slip surface to
        // below it. Ground level is not checked here.
        var step = totalLength / 400.0;
        var entryFound = double.NaN;
        var inside = Inside(new Pt(anchor.HeadX, anchor.HeadY));
        for (var i = 1; i <= 400; i++)
        {
            var stringLength = i * step;
            var now = Inside(anchor.PointAt(stringLength));
            if (inside && !now)
            {
                entryFound = stringLength;
                break;
            }
            inside = now;
        }
        // No crossing, or no length left below the crossing, means there is no shear capacity.
        if (double.IsNaN(entryFound)) return 0.0;
        var boundedLength = totalLength - entryFound;
        if (boundedLength <= 1e-9) return 0.0;
        entryX = anchor.PointAt(entryFound).X;
        // The capacity is reduced by the embedded length over ShearAnchorageLength. For example, 3
        // m below with 6 m required gives 0.5. Without an anchorage length, the full capacity is
        // used.
        var ratio = anchor.ShearAnchorageLength > 1e-9
            ? Math.Clamp(boundedLength / anchor.ShearAnchorageLength, 0.0, 1.0)
            : 1.0;
        var shearCapacity = anchor.ShearCapacity;
        if (anchor.MomentCapacity > 1e-9)
        {
            // Moment kapasitesi, mafsallar arası uzaklıkla kesme kapasitesine çevrilir.
            var h = entryFound;
            // The moment capacity becomes a shear capacity as 2M divided by the hinge spacing.
            // With no spacing given, twice the shorter of the lengths above and below the crossing
            // is used. For example, M = 50 with 2 m above and 3 m below gives 2 × 50/4 = 25.
            var spacing = anchor.HingeSpacing > 1e-9 ? anchor.HingeSpacing : 2.0 * Math.Min(h, boundedLength);
            if (spacing > 1e-9)
            {
                var bondedShearCapacity = 2.0 * anchor.MomentCapacity / spacing;
                shearCapacity = Math.Min(shearCapacity, bondedShearCapacity);
            }
        }
        // The lateral soil limit applies only to members with a lateral width. It covers the
        // length between the crossing and the tip.
        if (anchor.LateralWidth > 1e-9)
        {
            var topY = anchor.PointAt(entryFound).Y;
            var tipY = anchor.Tip().Y;
            var lateral = LateralSoilLimit(anchor, model, topY, tipY);
            if (lateral < shearCapacity)
            {
                soilLimited = true;
                shearCapacity = lateral;
            }
        }
        // The capacity is spread over the horizontal spacing, then reduced by the anchorage ratio.
        // A spacing of 1e-9 or less gives zero.
        return (anchor.HorizontalSpacing > 1e-9 ? shearCapacity / anchor.HorizontalSpacing : 0.0) * ratio;

        bool Inside(Pt p)
        {
            // A point counts as above the slip surface if it lies within the span, widened by
            // 0.01% of the span, and no more than 1e-6 below the surface.
            var tolerance = Math.Max((xExit - xEntry) * 0.0001, 1e-6);
            if (p.X < xEntry - tolerance || p.X > xExit + tolerance) return false;
            var surfaceY = surface.YAt(Math.Clamp(p.X, xEntry, xExit));
            return !double.IsNaN(surfaceY) && p.Y >= surfaceY - 1e-6;
        }
    }

    /// <summary>
    /// Kayma yüzeyinin altında kalan kazık boyunca yanal zemin direnci: drenajsız zeminde
    /// 9·cu·b, drenajlı zeminde 3·b·(Kp·σv + 2c√Kp).
    /// </summary>
    private static double LateralSoilLimit(Anchor anchor, SlopeModel model, double topY, double tipY)
    {
        // The soil is read along a vertical line at the head's x. SoilLimitTopY, when set, takes
        // the place of the ground surface as the top.
        var x = anchor.HeadX;
        var groundY = double.IsNaN(anchor.SoilLimitTopY) ? model.GroundSurface.YAt(x) : anchor.SoilLimitTopY;
        // If no ground height is found, the result is infinity, so the caller's structural
        // capacity is kept.
        if (double.IsNaN(groundY)) return double.PositiveInfinity;
        var boundedTop = Math.Min(topY, groundY);
        // Resistance is added only between the lower of the crossing and the ground, and the tip.
        // If that length is zero or less, the limit is zero.
        if (boundedTop - tipY <= 1e-9) return 0.0;
        var width = anchor.LateralWidth;
        var waterY = model.Water.LevelAt(x, model.GroundSurface);
        var gammaW = model.Water.WaterUnitWeight;
        var profile = model.Profile;
        // The column from the ground to the tip is cut into 400 strips. The overburden builds up
        // over the whole column, even above the part that resists.
        var dy = (groundY - tipY) / 400.0;
        if (dy <= 1e-12) return 0.0;
        var overburden = 0.0;
        var resistance = 0.0;
        for (var i = 0; i < 400; i++)
        {
            // yc is the midpoint of strip i.
            var yc = groundY - i * dy - dy / 2.0;
            var materialIndex = profile.MaterialAt(x, yc);
            // Strips whose material index is out of range add neither weight nor resistance.
            if (materialIndex < 0 || materialIndex >= profile.Materials.Count) continue;
            var layer = profile.Materials[materialIndex];
            // Below the water level the submerged weight, saturated minus water, is used. A level
            // of negative infinity means there is no water.
            var gamma = !double.IsNegativeInfinity(waterY) && yc < waterY ? layer.SaturatedUnitWeight - gammaW : layer.UnitWeight;
            overburden += Math.Max(0.0, gamma) * dy;
            // The overburden above this strip is already counted before strips outside the
            // resisting range are skipped.
            if (yc > boundedTop || yc < tipY) continue;
            double unitResistance;
            if (layer.StrengthModel == StrengthModel.Undrained)
            {
                // Undrained soil gives 9·cu·b per metre, but nothing within 1.5 widths of the top.
                // For example, a 0.6 m pile gives no resistance in its top 0.9 m.
                unitResistance = groundY - yc < 1.5 * width
                    ? 0.0
                    : 9.0 * layer.UndrainedShearStrength * width;
            }
            else
            {
                // Kp = tan²(45° + φ/2). For φ = 30° this is tan²60° = 3, so a strip gives 3b(3σv +
                // 2c√3).
                var kp = Math.Pow(Math.Tan((45.0 + layer.FrictionAngle / 2.0) * Math.PI / 180.0), 2);
                unitResistance = 3.0 * width * (kp * overburden + 2.0 * layer.Cohesion * Math.Sqrt(kp));
            }
            resistance += Math.Max(0.0, unitResistance) * dy;
        }
        return resistance;
    }

    /// <summary>Nokta, giriş-çıkış aralığında kayma yüzeyi ile zemin yüzeyi arasındaysa true.</summary>
    public static bool InsideSlidingMass(double x, double y, SlipSurface surface, double xEntry, double xExit, SlopeModel model)
    {
        // Points outside the entry-to-exit range, or where the slip surface has no height, are
        // never inside.
        if (x < xEntry - 1e-9 || x > xExit + 1e-9) return false;
        var mt = surface.YAt(x);
        if (double.IsNaN(mt)) return false;
        var ground = model.GroundSurface.YAt(x);
        // Inside means lying between the slip surface and the ground, with both bounds widened by
        // 1e-9.
        return y >= mt - 1e-9 && y <= ground + 1e-9;
    }
}
