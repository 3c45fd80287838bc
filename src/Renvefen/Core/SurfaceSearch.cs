/*
 * Builds many candidate slip surfaces over a slope model, evaluates each one, and reports the
 * lowest factors of safety with diagnostic messages. Run drives the pipeline in a fixed order:
 * entry–exit, three-point, centre-grid and layer-tangent circles first, then composite, wedge,
 * undermining and weak-layer surfaces, all appended to one shared candidate list. The list is then
 * evaluated either in full through Degerlendir or through a prescreen that ranks candidates by a
 * cheap Bishop/Janbu reference value. Optional fine search, hill-climb refinement and fallback
 * solving follow. Candidate order matters throughout, because result arrays are matched to the
 * candidate list by position.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using QuadeLin.Cizim;
namespace Renvefen.Core;
/// <summary>
/// Centre-grid, entry-exit and 3-point search of circular (and non-circular) slip
/// surfaces with a TBDY-2018 factor and a GLE-referenced reliability band, refined
/// around the critical candidates.
/// </summary>
public static partial class SurfaceSearch
{
    /// <summary>Varsayılan kohezyon terimi.</summary>
    public const CohezyonTerimi VarsayilanKohezyonTerimi = CohezyonTerimi.Tbdy2018;
    private const double OnElemeToleransi = 0.003;
    /// <summary>
    /// Used in EvaluateFastGle to cap retries for a generator family that has no valid GLE solution
    /// yet. More members are tried only while fewer than AileDenemeCarpani × GleHizliUretecBasina
    /// of them have been attempted. For example, with GleHizliUretecBasina = 5, such a family stops
    /// growing after 20 attempts.
    /// </summary>
    private const int AileDenemeCarpani = 4;
    /// <summary>
    /// WedgeSurfaces builds each wedge in both orientations. With +1 the active ray leaves x0
    /// toward the left and the passive ray leaves x1 toward the right; with −1 the sides are
    /// mirrored.
    /// </summary>
    private static readonly int[] WedgeDirections = { 1, -1 };

    /// <summary>
    /// Returns a SearchResult whose Critical entry is the lowest-factor valid candidate, or null
    /// when none is valid. The settings object is only read; the fallback block works on Kopya
    /// copies of it, so the caller's settings are never changed.
    /// </summary>
    public static SearchResult Run(SlopeModel model, AnalysisCase analysisCase,
                                   SearchSettings? settings = null, CohezyonTerimi? cohesionTermIstek = null)
    {
        // An explicitly requested cohesion term takes precedence over the one stored in the model
        // settings.
        CohezyonTerimi cohesionTerm = cohesionTermIstek ?? model.Settings.KohezyonTerimi;
        settings ??= new SearchSettings();
        // Start time used for ElapsedSeconds in the returned result.
        var t0 = DateTime.UtcNow;
        var messages = new List<string>();

        // A ground line with fewer than two points, or a model with no layers, returns at once.
        // That result carries only the case and one message, so Critical is null and all counts
        // keep their defaults.
        if (model.GroundSurface.Count < 2 || model.Layers.Count == 0)
            return new SearchResult { Case = analysisCase, Messages = new[] { baa.bdm.HU() } };

        // These bounds are reused below as the range for entry/exit node placement and as the
        // sampling interval for ArcDipsBelow.
        var (globalLeft, globalRight) = CandidateBounds(model);
        // runTbdy is false only when the solver is Tbdy2018Only. In that case the wedge,
        // undermining and weak-layer generators further down are skipped.
        bool runTbdy = settings.Solver != SolverChoice.Tbdy2018Only;
        // Adds one message for Tbdy2018Only and another, naming the GLE method, for any solver
        // other than TbdyVe2DGle. TbdyVe2DGle adds no message here.
        if (!runTbdy) messages.Add(Ceviri.C(baa.bdm.Hu()));
        else if (settings.Solver != SolverChoice.TbdyVe2DGle)
            messages.Add(Ceviri.C(baa.bdm.HV(), GleSolver.NameOf(SolverChoiceMap.ToMethod(settings.Solver))));

        // Su seviyesinin zemin yüzeyinin üstüne çıkıp çıkmadığını bir kez denetle
        if (model.Water.Enabled && model.Water.Level.Count >= 2)
        {
            // The water check runs only over the x-range where the ground and water polylines
            // overlap.
            double xs = Math.Max(model.GroundSurface.Points[0].X, model.Water.Level.Points[0].X);
            double xe = Math.Min(model.GroundSurface.Points[^1].X, model.Water.Level.Points[^1].X);
            bool ustunde = false;
            // Samples 201 evenly spaced points and stops at the first point where the water is
            // more than 1e-3 above the ground. When the overlap is empty (xe ≤ xs), no sampling
            // happens at all.
            for (int i = 0; i <= 200 && xe > xs && !ustunde; i++)
            {
                double x = xs + (xe - xs) * i / 200.0;
                double sy = model.Water.Level.YAt(x), zy = model.GroundSurface.YAt(x);
                // A non-finite YAt value on either line counts as "not above", so gaps in either
                // polyline cannot trigger the message.
                ustunde = double.IsFinite(sy) && double.IsFinite(zy) && sy > zy + 1e-3;
            }
            if (ustunde)
                messages.Add(Diagnostics.Pick(baa.bdm.Hv(),
                    baa.bdm.HW()));
        }

        // A wall polygon is used only when it has at least three points; otherwise every
        // wall-related filter below is turned off.
        List<Pt>? duvarGovdesi = settings.DuvarGovdesi is { Count: >= 3 } ? settings.DuvarGovdesi : null;
        double girisUstX = duvarGovdesi is null ? double.NaN : duvarGovdesi.Min(p => p.X);
        double cikisUstX = duvarGovdesi is null ? double.NaN : duvarGovdesi.Max(p => p.X);
        // iceGirisGenis is true only when the polygon's x-range, padded by 0.05, lies more than
        // 0.1 inside the global bounds on both sides. In that case entries are confined to the
        // left of the polygon and exits to its right. Example: bounds 0..100 and polygon x 40..45
        // give entries in [0, 39.95] and exits in [45.05, 100].
        bool iceGirisGenis = duvarGovdesi is not null && girisUstX - 0.05 > globalLeft + 0.1 && cikisUstX + 0.05 < globalRight - 0.1;
        List<double> entryCandidates = NodePositions(model.GroundSurface, globalLeft,
            iceGirisGenis ? girisUstX - 0.05 : globalRight, settings.EntryNodes,
            settings.MinimumNodesPerSegment, settings.MaximumNodes);
        // Exit nodes use the same NodePositions spacing rules as entry nodes, but over the exit
        // range.
        List<double> exitCandidates = NodePositions(model.GroundSurface,
            iceGirisGenis ? cikisUstX + 0.05 : globalLeft, globalRight, settings.ExitNodes,
            settings.MinimumNodesPerSegment, settings.MaximumNodes);
        // The message for a ground line with more than 12 vertices reports the vertex count and
        // the resulting number of entry nodes.
        if (model.GroundSurface.Count > 12)
            messages.Add(Ceviri.C(baa.bdm.Hw(), model.GroundSurface.Count, entryCandidates.Count));

        // The boundary is computed once. The same instance is reused for composites here, for
        // refinement and for the fine search, so all of them clip against identical geometry.
        Polyline? hardZone = FixedZoneBoundary(model, messages);
        // Each generator appends to this list in turn. Later steps depend on its order:
        // silindirikSonu, HazirDegerlendirmeUyuyor and the positional result arrays all assume the
        // list is not reordered.
        var candidates = new List<(SlipSurface Surface, SurfaceGenerator Gen)>();
        if (settings.UseEntryExit)
            EntryExitSegments(model, entryCandidates, exitCandidates, settings, candidates);
        // The fixed progress fractions (0.05 through 0.34) only mark which generator is running;
        // evaluation progress starts at 0.4.
        settings.Progress?.Invoke(0.05, baa.bdm.HX());

        if (settings.UseThreePoint)
        {
            settings.Progress?.Invoke(0.12, baa.bdm.Hx());
            ThreePointSurfaces(model, entryCandidates, exitCandidates, settings, candidates);
        }

        if (settings.UseCenterGrid || settings.UseLayerTangent)
        {
            settings.Progress?.Invoke(0.2, baa.bdm.HY());
            CenterGridSurfaces(model, settings, candidates);
        }

        // At this point the list holds only circles from the three circle generators. Circles
        // whose lower arc does not pass beneath every polygon point are dropped. The message
        // reports how many were removed and how many remain.
        if (duvarGovdesi is not null)
        {
            int once = candidates.Count;
            candidates.RemoveAll(c => c.Surface.Kind == SurfaceKind.Circular
                                      && !DuvarGovdesiniSariyorMu(c.Surface, duvarGovdesi));
            messages.Add(string.Format(CultureInfo.CurrentCulture, Diagnostics.Pick(baa.bdm.Hy(), baa.bdm.HZ()),
                once - candidates.Count, candidates.Count));
        }

        // A composite is added for each existing candidate whose lower arc dips under the hard
        // zone along at least WeakLayerMinimumContact of horizontal length. The composites are
        // collected separately and appended after the loop, so they are never themselves
        // re-examined as sources.
        if (settings.UseComposite && hardZone is not null)
        {
            var compositeCandidates = new List<(SlipSurface Surface, SurfaceGenerator Gen)>();
            foreach (var c in candidates)
            {
                var surface = c.Surface;
                // temas is the horizontal length, summed in ArcDipsBelow sample steps, over which
                // the arc lies below the boundary.
                if (!ArcDipsBelow(surface, hardZone, globalLeft, globalRight, out double temas)
                    || temas < settings.WeakLayerMinimumContact) continue;
                compositeCandidates.Add((SlipSurface.MakeComposite(surface.CenterX, surface.CenterY,
                    surface.Radius, hardZone), SurfaceGenerator.Composite));
            }
            candidates.AddRange(compositeCandidates);
            messages.Add(Ceviri.C(baa.bdm.Hz(), compositeCandidates.Count));
        }
        else if (settings.UseComposite)
        {
            // Composite generation was requested but no usable boundary exists, so only a message
            // is added.
            messages.Add(Ceviri.C(baa.bdm.hA()));
        }

        // Marks the end of the circular and composite block. It is passed to EvaluateFastGle as
        // tbdySayisi, so TBDY pre-values are computed only for these leading entries and not for
        // wedges, undermining or weak-layer surfaces.
        int silindirikSonu = candidates.Count;

        // The non-short-circuit & gives the same result as && here, since both operands are plain
        // bools.
        if (settings.UseWedge & runTbdy)
        {
            settings.Progress?.Invoke(0.28, baa.bdm.ha());
            int ilk = candidates.Count;
            WedgeSurfaces(model, settings, candidates);
            messages.Add(Ceviri.C(baa.bdm.hB(), candidates.Count - ilk));
        }

        // The message reports the number of surfaces added alongside the number of supported
        // structures in the profile.
        if (settings.UseUndermining & runTbdy)
        {
            settings.Progress?.Invoke(0.31, baa.bdm.hb());
            int ilk = candidates.Count;
            UnderminingSurfaces(model, settings, candidates);
            messages.Add(Ceviri.C(baa.bdm.hC(), candidates.Count - ilk,
                                      model.Profile.SupportedStructures.Count));
        }

        // Usable interfaces are those with at least two points that are not the same instance as
        // the hard zone. Only the first WeakLayerMaximumInterfaces usable ones are processed.
        if (settings.UseWeakLayer & runTbdy)
        {
            settings.Progress?.Invoke(0.34, baa.bdm.hc());
            var arayuzTabakasi = model.Profile.MaterialInterfaces();
            int uygun = 0; int eklenen = 0;
            foreach (var P in arayuzTabakasi)
            {
                if (uygun >= settings.WeakLayerMaximumInterfaces) break;
                if (P.Count < 2) continue;
                if (hardZone is not null && ReferenceEquals(P, hardZone)) continue;
                uygun++;
                var doldur = new List<(SlipSurface Surface, SurfaceGenerator Gen)>();
                // The stride spreads the sampling over the whole candidate list instead of taking
                // only the first entries. Example: 12000 candidates with a maximum of 300 per
                // interface visit every 40th candidate. The list grows after each interface, so
                // later interfaces see a longer list.
                int adim = Math.Max(1, candidates.Count / Math.Max(settings.WeakLayerMaximumPerInterface, 1));
                for (int i = 0; i < candidates.Count; i += adim)
                {
                    if (doldur.Count >= settings.WeakLayerMaximumPerInterface) break;
                    var a = candidates[i];
                    // Composite, weak-layer and wedge candidates are not used as sources. This
                    // also keeps weak-layer surfaces added for earlier interfaces from being
                    // re-clipped.
                    if (a.Gen is SurfaceGenerator.Composite or SurfaceGenerator.WeakLayer or SurfaceGenerator.Wedge)
                        continue;
                    if (!ArcDipsBelow(a.Surface, P, globalLeft, globalRight, out double m)) continue;
                    if (m < settings.WeakLayerMinimumContact) continue;
                    doldur.Add((SlipSurface.MakeComposite(a.Surface.CenterX, a.Surface.CenterY,
                        a.Surface.Radius, P), SurfaceGenerator.WeakLayer));
                }
                candidates.AddRange(doldur); eklenen += doldur.Count;
            }
            // Reports either the "no usable interface" text, or the number of usable interfaces
            // and the total number of surfaces added.
            messages.Add(uygun <= 0 ? baa.bdm.hD() : $"{uygun}{baa.bdm.hd()}{eklenen}{baa.bdm.hE()}");
        }

        settings.Progress?.Invoke(0.4, Ceviri.C(baa.bdm.he(), candidates.Count));

        SearchCandidate[]? tbdyOn = null;
        SearchCandidate[] results;
        // Precomputed evaluations are reused only when HazirDegerlendirmeUyuyor confirms the same
        // count, order, generator, kind and circle geometry for every entry. Otherwise everything
        // is evaluated afresh.
        var hazirDegerlendirme = settings.HazirDegerlendirme;
        if (hazirDegerlendirme is not null && HazirDegerlendirmeUyuyor(hazirDegerlendirme, candidates))
            results = hazirDegerlendirme.ToArray();
        else
        {
            var tbdyYanAyar = settings.TbdyYanAyar;
            // The fast path with TBDY side values needs TbdyYanAyar to be set, both fast-GLE
            // counts to be positive, and Spencer or Morgenstern-Price as the solver. EvaluateAll
            // may still prescreen on its own, but then it computes no TBDY pre-values.
            bool onelem = tbdyYanAyar != null && settings.GleHizliUretecBasina > 0
                      && settings.GleOnElemeCarpani > 0
                      && (settings.Solver is SolverChoice.Spencer or SolverChoice.MorgensternPrice);
            if (onelem)
                results = EvaluateFastGle(model, candidates, analysisCase, cohesionTerm, settings, silindirikSonu, tbdyYanAyar, out tbdyOn);
            else
                results = EvaluateAll(model, candidates, analysisCase, cohesionTerm, settings);
        }

        // ex counts the surfaces created by FineSearch and is added into TotalGenerated.
        int ex = 0;
        if (settings.SiklastirmaTur > 0 && settings.SiklastirmaBolge > 0)
        {
            settings.Progress?.Invoke(0.8, baa.bdm.hF());
            // FineSearch returns the original results followed by all newly evaluated neighbours,
            // so results grows here.
            results = FineSearch(model, results, settings, hardZone, duvarGovdesi, analysisCase, cohesionTerm, messages, out ex);
        }

        settings.Progress?.Invoke(0.85, baa.bdm.hf());
        // Sorted ascending by factor, so valid[0] is the current critical surface from here on.
        var valid = results.Where(S => S.IsValid).OrderBy(S => S.FactorOfSafety).ToList();

        if (settings.Refine && valid.Count > 0)
        {
            // RefineTopCandidates appends new valid surfaces to valid without re-sorting. The list
            // is therefore re-sorted before wedge refinement, which takes the best wedges in
            // order, and again afterwards.
            RefineTopCandidates(model, valid, settings, hardZone, analysisCase, cohesionTerm, messages);
            if ((settings.UseWedge && settings.RefineWedges) & runTbdy)
            {
                valid = valid.OrderBy(S => S.FactorOfSafety).ToList();
                RefineWedgeCandidates(model, valid, settings, analysisCase, cohesionTerm, messages);
            }
            valid = valid.OrderBy(S => S.FactorOfSafety).ToList();
        }

        // Yakınsamayan GLE adayları için Bishop / Janbu yedek çözümü
        bool yedek = settings.OtomatikYedek && !settings.GleDonatiDilimde
                     && (settings.Solver is SolverChoice.Spencer or SolverChoice.MorgensternPrice);
        // The fallback runs only with OtomatikYedek, without GleDonatiDilimde, and with Spencer or
        // Morgenstern-Price. It looks for non-converged surfaces whose simpler-method factor would
        // undercut the current critical.
        if (yedek)
        {
            // Uses the reference stored on the candidate when it is finite. Otherwise it slices
            // the surface again and computes the reference.
            double ReferansGsOf(SearchCandidate c)
                => !double.IsFinite(c.ReferansGs)
                    ? ReferansDeger(model, Slicer.Build(model, c.Surface), c.Surface, analysisCase, settings.GleDonatiDilimde)
                    : c.ReferansGs;

            // kritikRef is NaN when there is no valid candidate.
            double kritikRef = valid.Count > 0 ? ReferansGsOf(valid[0]) : double.NaN;
            // Keeps non-converged candidates, excluding polygons without a moment centre, whose
            // reference lies below the critical's reference by more than 1e-9. When kritikRef is
            // not finite, every such candidate is kept, even those whose own reference is not
            // finite.
            var yakinsamayan = results
                .Where(u => u.Yakinsamadi && u.Surface != null
                            && (u.Surface.Kind != SurfaceKind.Polygonal || u.Surface.MomentCentreDefined))
                .Select(u => (Aday: u, Ref: ReferansGsOf(u)))
                .Where(x => !double.IsFinite(kritikRef) || (double.IsFinite(x.Ref) && x.Ref < kritikRef - 1e-9))
                .Select(x => x.Aday)
                .ToList();
            // A non-converged undermining candidate enters the block even when yakinsamayan is
            // empty, because polygons without a moment centre are handled only by the
            // Janbu/Lowe-Karafiath loop further down.
            bool surunmeYakinsamadi = results.Any(u => u.Yakinsamadi && u.Generator == SurfaceGenerator.Undermining);
            if (yakinsamayan.Count > 0 | surunmeYakinsamadi)
            {
                // The copies switch the solver and clear Progress, so the nested evaluations below
                // do not report progress.
                var bishopAyar = settings.Kopya();
                bishopAyar.Solver = SolverChoice.BishopSimplified;
                bishopAyar.Progress = null;
                // kritikFs is the bar any fallback must beat; it is infinity when nothing is
                // valid.
                double kritikFs = valid.Count > 0 ? valid[0].FactorOfSafety : double.PositiveInfinity;
                SearchCandidate? enIyi = null;
                string yedekAd = GleSolver.NameOf(LimitEquilibriumMethod.BishopSimplified);
                var janbuAyar = settings.Kopya();
                janbuAyar.Solver = SolverChoice.JanbuCorrected;
                janbuAyar.Progress = null;
                int tutarsiz = 0;
                // Bishop must be valid and lower than the best so far (initially kritikFs). Janbu
                // Corrected then serves as a cross-check: the Bishop result is accepted only if
                // Bishop/Janbu lies in [0.5, 2]. Example: Bishop 1.20 and Janbu 1.05 give a ratio
                // of 1.14, which is accepted; Janbu 0.50 gives 2.4, which is counted as
                // inconsistent.
                foreach (var aday in yakinsamayan.Where(u => u.Surface.Kind != SurfaceKind.Polygonal || u.Surface.MomentCentreDefined))
                {
                    // Cancellation is checked once per candidate, since each iteration runs up to
                    // two full solves.
                    settings.Iptal.ThrowIfCancellationRequested();
                    var bishop = Degerlendir(model, aday.Surface, aday.Generator, analysisCase, cohesionTerm, bishopAyar);
                    if (!bishop.IsValid || !double.IsFinite(bishop.FactorOfSafety)) continue;
                    if (bishop.FactorOfSafety >= (enIyi?.FactorOfSafety ?? kritikFs) - 1e-9) continue;
                    var janbu = Degerlendir(model, aday.Surface, aday.Generator, analysisCase, cohesionTerm, janbuAyar);
                    double oran = janbu.IsValid && double.IsFinite(janbu.FactorOfSafety) && janbu.FactorOfSafety > 1e-9
                        ? bishop.FactorOfSafety / janbu.FactorOfSafety : double.NaN;
                    if (double.IsFinite(oran) && oran >= 0.5 && oran <= 2) enIyi = bishop;
                    else tutarsiz++;
                }
                // Reports how many candidates failed the Bishop/Janbu consistency band.
                if (tutarsiz > 0)
                    messages.Add(string.Format(CultureInfo.CurrentCulture, Diagnostics.Pick(baa.bdm.hG(), baa.bdm.hg()), tutarsiz));

                SearchCandidate? janbuEnIyi = null;
                var loweAyar = settings.Kopya();
                loweAyar.Solver = SolverChoice.LoweKarafiath;
                loweAyar.Progress = null;
                // This loop covers only non-converged undermining polygons without a moment
                // centre. Janbu Corrected gives the factor and Lowe-Karafiath is the cross-check,
                // with the same [0.5, 2] ratio band.
                foreach (var aday in results.Where(u => u.Yakinsamadi && u.Surface != null
                                                        && u.Generator == SurfaceGenerator.Undermining
                                                        && u.Surface.Kind == SurfaceKind.Polygonal
                                                        && !u.Surface.MomentCentreDefined).ToList())
                {
                    settings.Iptal.ThrowIfCancellationRequested();
                    var janbu = Degerlendir(model, aday.Surface, aday.Generator, analysisCase, cohesionTerm, janbuAyar);
                    // The limit is the lower of the best Janbu so far and the Bishop best (or
                    // kritikFs), so janbuEnIyi can only decrease.
                    double sinir = Math.Min(janbuEnIyi?.FactorOfSafety ?? double.PositiveInfinity, enIyi?.FactorOfSafety ?? kritikFs);
                    if (!janbu.IsValid || !double.IsFinite(janbu.FactorOfSafety) || janbu.FactorOfSafety >= sinir - 1e-9) continue;
                    var lowe = Degerlendir(model, aday.Surface, aday.Generator, analysisCase, cohesionTerm, loweAyar);
                    double oran = lowe.IsValid && double.IsFinite(lowe.FactorOfSafety) && lowe.FactorOfSafety > 1e-9
                        ? janbu.FactorOfSafety / lowe.FactorOfSafety : double.NaN;
                    if (double.IsFinite(oran) && oran >= 0.5 && oran <= 2) janbuEnIyi = janbu;
                }
                // The Janbu winner replaces the Bishop best only when it is lower. Its source
                // candidate is appended to yakinsamayan so that the ReferansGs lookup below can
                // find it by surface.
                if (janbuEnIyi != null && janbuEnIyi.FactorOfSafety < (enIyi?.FactorOfSafety ?? kritikFs) - 1e-9)
                {
                    enIyi = janbuEnIyi;
                    yedekAd = GleSolver.NameOf(LimitEquilibriumMethod.JanbuCorrected);
                    yakinsamayan.Add(results.First(c => ReferenceEquals(c.Surface, janbuEnIyi.Surface)));
                    messages.Add(string.Format(CultureInfo.CurrentCulture, Diagnostics.Pick(baa.bdm.hH(), baa.bdm.hh()), janbuEnIyi.FactorOfSafety));
                }
                if (enIyi != null)
                {
                    string istenen = GleSolver.NameOf(SolverChoiceMap.ToMethod(settings.Solver));
                    // The fallback is inserted at index 0, so it becomes Critical without
                    // disturbing the order of the other valid entries. Its reference value is
                    // copied from the non-converged source candidate.
                    valid.Insert(0, new SearchCandidate
                    {
                        Surface = enIyi.Surface, Generator = enIyi.Generator,
                        FactorOfSafety = enIyi.FactorOfSafety,
                        XEntry = enIyi.XEntry, XExit = enIyi.XExit,
                        MaxDepth = enIyi.MaxDepth, SliceCount = enIyi.SliceCount, FlatSliceCount = enIyi.FlatSliceCount,
                        IsValid = true, IsToeFailure = enIyi.IsToeFailure,
                        ReferansGs = yakinsamayan.First(c => ReferenceEquals(c.Surface, enIyi.Surface)).ReferansGs,
                        YedekYontem = yedekAd,
                    });
                    // The message wording depends on whether the winner came from the Janbu loop
                    // or the Bishop loop. It shows the requested method's critical factor, or a
                    // placeholder when that factor is not finite.
                    bool janbudan = ReferenceEquals(enIyi, janbuEnIyi);
                    messages.Add(string.Format(CultureInfo.CurrentCulture,
                        janbudan ? Diagnostics.Pick(baa.bdm.hJ(), baa.bdm.hj()) : Diagnostics.Pick(baa.bdm.hI(), baa.bdm.hi()),
                        istenen,
                        double.IsFinite(kritikFs) ? kritikFs.ToString(baa.bdm.O(), CultureInfo.CurrentCulture) : baa.bdm.de(),
                        yedekAd, enIyi.FactorOfSafety));
                }
            }
        }

        // Both values stay NaN when the infinite-slope check is off and are returned as such.
        double sonsuzF = double.NaN, sonsuzZ = double.NaN;
        if (settings.UseInfiniteSlopeCheck)
        {
            (sonsuzF, sonsuzZ, bool sonsuzKritik) = InfiniteSlope.Minimum(model, analysisCase);
            // A message is added only when the infinite-slope minimum is below the current
            // critical. sonsuzKritik selects which of two message texts is used.
            if (!double.IsNaN(sonsuzF) && valid.Count > 0 && sonsuzF < valid[0].FactorOfSafety)
                messages.Add(sonsuzKritik
                    ? Ceviri.C(baa.bdm.hk(), sonsuzF, sonsuzZ, valid[0].FactorOfSafety)
                    : Ceviri.C(baa.bdm.hK(), sonsuzF, sonsuzZ));
        }

        // A NaN KaziyaDegmeliX disables the check. Otherwise the message counts candidates that
        // Degerlendir rejected for exiting left of that x.
        if (!double.IsNaN(settings.KaziyaDegmeliX))
        {
            int degmeyen = results.Count(S => S.KaziyaDegmiyor);
            messages.Add(degmeyen > 0
                ? Ceviri.C(baa.bdm.hl(), degmeyen, settings.KaziyaDegmeliX)
                : Ceviri.C(baa.bdm.hL(), settings.KaziyaDegmeliX));
        }
        // Counts candidates that Degerlendir rejected under the element block constraint.
        if (settings.ElemanBloguKisiti != null)
            messages.Add(string.Format(Diagnostics.Pick(baa.bdm.hM(), baa.bdm.hm()), results.Count(S => S.ElemanBlogunuSarmiyor)));

        // Interval ends are printed low-to-high, whatever order they were given in.
        if (settings.RijitTemelAraliklari.Count > 0)
        {
            int kesen = results.Count(S => S.RijitTemeliKesiyor);
            string araliklar = string.Join(baa.bdm.hN(), settings.RijitTemelAraliklari.Select(t =>
                Ceviri.C(baa.bdm.auE(), Math.Min(t.Item1, t.Item2), Math.Max(t.Item1, t.Item2))));
            messages.Add(kesen > 0 ? Ceviri.C(baa.bdm.hO(), kesen, araliklar) : Ceviri.C(baa.bdm.hn(), araliklar));
        }

        // These counts cover the main evaluation and the fine search only; neighbours produced by
        // refinement and fallback solves are not in results.
        int sinirBoyunca = results.Count(S => S.ModelSinirBoyunca);
        int negatifNormal = results.Count(S => S.NegatifNormal);
        if (sinirBoyunca > 0)
            messages.Add(string.Format(Diagnostics.Pick(baa.bdm.ho(), baa.bdm.hP()), sinirBoyunca));
        if (negatifNormal > 0)
            messages.Add(string.Format(Diagnostics.Pick(baa.bdm.hp(), baa.bdm.hQ()), negatifNormal));
        if (ModelSiniri.YanKenarEgik(model))
            messages.Add(ModelSiniri.EgikYanUyari);

        int yakinsamaz = results.Count(S => S.Yakinsamadi);
        int guvenilmez = results.Count(S => S.Guvenilmez);
        int onelemde = results.Count(S => S.OnElemedeKaldi);
        // enkucukRef is the smallest finite reference across all results, or NaN when none is
        // finite.
        double enkucukRef = results.Where(S => double.IsFinite(S.ReferansGs)).Select(S => S.ReferansGs)
            .DefaultIfEmpty(double.NaN).Min();
        // kritikAile is set when the critical's reference is more than 10% above the smallest
        // reference anywhere. Example: smallest 1.00 and critical 1.15 set the flag; critical 1.08
        // does not.
        bool kritikAile = settings.GleKabulEdilebilirlik && valid.Count > 0 && double.IsFinite(enkucukRef)
                          && double.IsFinite(valid[0].ReferansGs) && valid[0].ReferansGs > 1.1 * enkucukRef;
        if (guvenilmez > 0)
            messages.Add(Ceviri.C(baa.bdm.hq(), guvenilmez));
        // When the fast-GLE path was active, the prescreen message also reports its per-generator
        // and overall counts.
        if (onelemde > 0 && settings.GleHizliUretecBasina > 0)
            messages.Add(Ceviri.C(baa.bdm.hR(), settings.GleHizliUretecBasina, settings.GleHizliGenelAday, onelemde, settings.GleOnElemeCarpani));
        else if (onelemde > 0)
            messages.Add(Ceviri.C(baa.bdm.hr(), settings.GleOnElemeCarpani, onelemde));
        if (kritikAile)
            messages.Add(Ceviri.C(baa.bdm.hS(), enkucukRef, valid[0].ReferansGs));

        // The non-convergence message applies only to the pure GLE solver choices.
        if (!(settings.Solver is SolverChoice.TbdyVe2DGle or SolverChoice.Tbdy2018Only) && yakinsamaz > 0)
            messages.Add(Ceviri.C(baa.bdm.hs(), yakinsamaz, GleSolver.NameOf(SolverChoiceMap.ToMethod(settings.Solver))));

        string gleCoz = string.Empty;
        double gleMinRef = double.NaN;
        // Without automatic fallback, scans every non-converged surface for the lowest
        // simpler-method reference and the method that produced it. A summary message is built
        // from that. Reinforcement-in-slice is passed as false here.
        if (!settings.OtomatikYedek && !settings.GleDonatiDilimde && yakinsamaz > 0
            && (settings.Solver is SolverChoice.Spencer or SolverChoice.MorgensternPrice))
        {
            LimitEquilibriumMethod? enYontem = null;
            foreach (var S in results.Where(S => S.Yakinsamadi && S.Surface != null))
            {
                settings.Iptal.ThrowIfCancellationRequested();
                var (gt, gy) = ReferansDegerYontemli(model, Slicer.Build(model, S.Surface), S.Surface, analysisCase, false);
                if (gy.HasValue && double.IsFinite(gt) && (double.IsNaN(gleMinRef) || gt < gleMinRef)) { gleMinRef = gt; enYontem = gy; }
            }
            string limTur = GleSolver.NameOf(SolverChoiceMap.ToMethod(settings.Solver));
            string gleFasla = valid.Count <= 0
                ? baa.bdm.de()
                : valid[0].FactorOfSafety.ToString(baa.bdm.O(), CultureInfo.CurrentCulture);
            if (enYontem is { } en)
            {
                // Any method other than Bishop Simplified or Janbu Corrected falls through to the
                // default text pair.
                var (yontemAdi, yontemNotu) = en switch
                {
                    LimitEquilibriumMethod.BishopSimplified => (baa.bdm.hT(), baa.bdm.ht()),
                    LimitEquilibriumMethod.JanbuCorrected => (baa.bdm.hU(), baa.bdm.hu()),
                    _ => (baa.bdm.hV(), baa.bdm.hv()),
                };
                gleCoz = string.Format(CultureInfo.CurrentCulture, Diagnostics.Pick(baa.bdm.hW(), baa.bdm.hw()),
                    limTur, yakinsamaz, gleMinRef.ToString(baa.bdm.O(), CultureInfo.CurrentCulture), yontemAdi, gleFasla, yontemNotu);
            }
            else
                gleCoz = string.Format(CultureInfo.CurrentCulture, Diagnostics.Pick(baa.bdm.hX(), baa.bdm.hx()), limTur, yakinsamaz, gleFasla);
            messages.Add(gleCoz);
        }

        // Dairesel ve dairesel olmayan ailelerin sıralamasını Spencer ile karşılaştır
        string agg = string.Empty;
        // Runs only with TbdyVe2DGle and RenvefenUyarilari. It takes the best circular and the
        // best non-circular valid surface and solves each with Spencer.
        if (settings.RenvefenUyarilari && settings.Solver == SolverChoice.TbdyVe2DGle && valid.Count > 0)
        {
            var bTaban = valid.FirstOrDefault(S => S.Surface != null && KohezyonTerimiBilgisi.Dairesel(S.Surface));
            var kTaban = valid.FirstOrDefault(S => S.Surface != null && !KohezyonTerimiBilgisi.Dairesel(S.Surface));
            if (bTaban is not null && kTaban is not null)
            {
                // Only MinimumMAlpha from the model settings is carried over; the search's other
                // GLE options are not applied to these two solves.
                var gsettings = new GleSettings { MinimumMAlpha = model.Settings.MinimumMAlpha };
                var rz = GleSolver.Solve(model, Slicer.Build(model, bTaban.Surface), bTaban.Surface,
                    analysisCase, LimitEquilibriumMethod.Spencer, gsettings);
                var rd = GleSolver.Solve(model, Slicer.Build(model, kTaban.Surface), kTaban.Surface,
                    analysisCase, LimitEquilibriumMethod.Spencer, gsettings);
                bool bOk = rz.Converged && double.IsFinite(rz.FactorOfSafety) && rz.FactorOfSafety > 0;
                bool kOk = rd.Converged && double.IsFinite(rd.FactorOfSafety) && rd.FactorOfSafety > 0;
                double mangeB = bTaban.FactorOfSafety,
                       mangeK = kTaban.FactorOfSafety;
                var kultur = CultureInfo.CurrentCulture;
                // A warning is raised when either Spencer solve fails, when the ranking of the two
                // families flips, or when either Spencer factor differs from its search factor by
                // more than 10%. Example: search 1.30 circular vs 1.25 non-circular with Spencer
                // 1.28 vs 1.35 flips the ranking and warns.
                bool farkli = !(bOk & kOk)
                              || (mangeB < mangeK) != (rz.FactorOfSafety < rd.FactorOfSafety)
                              || Math.Abs(rz.FactorOfSafety - mangeB) > 0.1 * mangeB
                              || Math.Abs(rd.FactorOfSafety - mangeK) > 0.1 * mangeK;
                if (farkli)
                {
                    agg = Ceviri.C(baa.bdm.hY(),
                        mangeB.ToString(baa.bdm.O(), kultur), mangeK.ToString(baa.bdm.O(), kultur),
                        bOk ? rz.FactorOfSafety.ToString(baa.bdm.O(), kultur) : baa.bdm.de(),
                        kOk ? rd.FactorOfSafety.ToString(baa.bdm.O(), kultur) : baa.bdm.de(),
                        valid[0].FactorOfSafety.ToString(baa.bdm.O(), kultur));
                    messages.Add(agg);
                }
            }
        }

        string normalUyari = string.Empty;
        if (settings.RenvefenUyarilari && valid.Count > 0 && valid[0].Surface != null)
        {
            // BelirleYeniden rejects only ratios above 0.5. A critical surface at exactly half
            // negative-normal slices can therefore remain valid, and the 0.499999 threshold
            // catches it.
            double negOran = ModelSiniri.NegatifNormalOrani_(Slicer.Build(model, valid[0].Surface), valid[0].FactorOfSafety);
            if (negOran >= 0.499999)
            {
                normalUyari = Ceviri.C(baa.bdm.hy(), negOran * 100);
                messages.Add(normalUyari);
            }
        }

        if (cohesionTerm == CohezyonTerimi.KlasikBishop)
            messages.Add(Ceviri.C(baa.bdm.hZ()));

        // generatedCounts is taken from the candidate list, so fine-search and refinement surfaces
        // are not counted. bestPerGen uses valid, which includes refinement additions and any
        // fallback entry.
        var generatedCounts = candidates.GroupBy(c => c.Gen)
            .ToDictionary(g => g.Key, g => g.Count());
        var bestPerGen = valid.GroupBy(S => S.Generator)
            .ToDictionary(g => g.Key, g => g.Min(S => S.FactorOfSafety));

        // Üreteç başına en iyi adaylar raporlanır
        var reported = new List<SearchCandidate>();
        // Up to ReportedCandidatesPerGenerator of the lowest-factor surfaces are reported for each
        // generator.
        foreach (var g in valid.GroupBy(S => S.Generator))
            reported.AddRange(g.OrderBy(S => S.FactorOfSafety).Take(settings.ReportedCandidatesPerGenerator));

        // Duvar destekli kazı: duvarı dışarıda bırakan ya da duvar tabanının altından geçen adaylar da raporlanır
        if (!double.IsNaN(settings.WallX) && !double.IsNaN(settings.WallToeY))
        {
            // mevcut holds what is already reported, so a wall candidate that is also among the
            // per-generator best is not added twice.
            var mevcut = new HashSet<SearchCandidate>(reported);
            // At least 20 extra wall candidates per generator, or a quarter of the per-generator
            // count when that is larger. Example: 200 gives 50.
            int takviye = Math.Max(20, settings.ReportedCandidatesPerGenerator / 4);
            // The highest ground elevation; DuvarAdayiMi compares tabanMax − MaxDepth with the
            // wall toe.
            double tabanMax = model.GroundSurface.Points.Max(p => p.Y);
            foreach (var g in valid.GroupBy(S => S.Generator))
                foreach (var alt in g.Where(S => !double.IsNaN(S.MaxDepth)
                                                 && DuvarAdayiMi(S, settings.WallX, settings.WallToeY, tabanMax))
                                     .OrderBy(S => S.FactorOfSafety).Take(takviye))
                    if (mevcut.Add(alt)) reported.Add(alt);
        }

        settings.Progress?.Invoke(1.0, baa.bdm.hz());

        // Best holds at most 20 surfaces. GridMap is built from results, so refined surfaces do
        // not appear in the grid.
        return new SearchResult
        {
            Case           = analysisCase,
            Critical       = valid.Count > 0 ? valid[0] : null,
            Best           = valid.Take(20).ToList(),
            Reported       = reported,
            GeneratedCounts = generatedCounts,
            BestPerGenerator = bestPerGen,
            GridMap        = GridMap(results),
            TotalGenerated = candidates.Count + ex,
            TotalValid     = valid.Count,
            YakinsamayanSayisi = yakinsamaz,
            GuvenilmezSayisi   = guvenilmez,
            OnElemedeKalanSayisi = onelemde,
            ElemanBlogunuSarmayanSayisi = results.Count(S => S.ElemanBlogunuSarmiyor),
            KritikAileCozulemedi = kritikAile,
            EnKucukReferans    = enkucukRef,
            InfiniteSlopeFactor = sonsuzF, InfiniteSlopeDepth = sonsuzZ,
            TbdyOnDegerler      = tbdyOn,
            ElapsedSeconds     = (DateTime.UtcNow - t0).TotalSeconds,
            Messages           = messages,
            GleCozulemeyenUyari = gleCoz,
            AileKiyasUyarisi = agg,
            NegatifNormalUyarisi = normalUyari,
            KohezyonTerimi = cohesionTerm,
            GleCozulemeyenEnDusukReferans = gleMinRef,
        };
    }

    /// <summary>
    /// For every entry/exit pair at least MinimumHorizontalLength apart, adds RadiusIncrements
    /// circles through both ground points, with radii growing geometrically from 1.02× to
    /// RadiusFactorMax× the half-chord.
    /// </summary>
    private static void EntryExitSegments(SlopeModel model, List<double> entries, List<double> exits, SearchSettings st,
                                          List<(SlipSurface Surface, SurfaceGenerator Gen)> outList)
    {
        foreach (double xg in entries)
        {
            foreach (double xc in exits)
            {
                // Exits must lie to the right of entries, so only one sliding direction is
                // produced here.
                if (xc - xg < st.MinimumHorizontalLength) continue;
                double yg = model.GroundSurface.YAt(xg);
                double yc = model.GroundSurface.YAt(xc);
                double kiris = Math.Sqrt((xc - xg) * (xc - xg) + (yc - yg) * (yc - yg));
                for (int i = 0; i < st.RadiusIncrements; i++)
                {
                    // Example: chord 20, RadiusFactorMax 3, five increments give factors 1.02,
                    // 1.336, 1.749, 2.291 and 3.0, that is radii 10.2, 13.36, 17.49, 22.91 and 30.
                    double carpan = 1.02 * Math.Pow(st.RadiusFactorMax / 1.02, (double)i / (st.RadiusIncrements - 1));
                    // The 1.02 lower factor keeps the radius above the half-chord, which
                    // CircleThroughPoints requires to return a circle.
                    var daire = CircleThroughPoints(xg, yg, xc, yc, kiris / 2 * carpan);
                    if (daire != null)
                        outList.Add((daire, SurfaceGenerator.EntryExit));
                }
            }
        }
    }

    /// <summary>
    /// For each entry/exit pair, places a third point at kiris × ThreePointOffsetRatio from the
    /// entry, along directions swept from the chord's downward angle to MaxAlphaDeg below
    /// horizontal. Each circle passes through the entry, that point and the exit.
    /// </summary>
    private static void ThreePointSurfaces(SlopeModel model, List<double> entries, List<double> exits, SearchSettings st,
                                           List<(SlipSurface Surface, SurfaceGenerator Gen)> outList)
    {
        foreach (double xg in entries)
        {
            double yg = model.GroundSurface.YAt(xg);
            foreach (double xc in exits)
            {
                if (xc - xg < st.MinimumHorizontalLength) continue;
                double yc = model.GroundSurface.YAt(xc);
                double kiris = Math.Sqrt((xc - xg) * (xc - xg) + (yg - yc) * (yg - yc));
                // The chord angle is positive when the exit is lower than the entry. Example:
                // entry (0,10) and exit (20,0) give about 26.6°.
                double kirisAcisi = Math.Atan2(yg - yc, xc - xg);
                double enBuyukAci = st.MaxAlphaDeg * Math.PI / 180;
                // Pairs whose chord is already as steep as MaxAlphaDeg or steeper leave no angle
                // range to sweep and are skipped.
                if (enBuyukAci <= kirisAcisi) continue;
                double uzaklik = kiris * st.ThreePointOffsetRatio;
                for (int i = 0; i < st.ThreePointSamples; i++)
                {
                    double aci = kirisAcisi + (enBuyukAci - kirisAcisi) * i / (st.ThreePointSamples - 1.0);
                    double xm = xg + uzaklik * Math.Cos(aci);
                    double ym = yg - uzaklik * Math.Sin(aci);
                    // Returns null for collinear points or when the centre is not above both
                    // endpoints, so such samples are dropped.
                    var daire = CircleThroughThreePoints(xg, yg, xm, ym, xc, yc);
                    if (daire != null)
                        outList.Add((daire, SurfaceGenerator.ThreePoint));
                }
            }
        }
    }

    /// <summary>
    /// Centres lie on a GridNx × GridNy grid covering the inner 90% of the candidate bounds
    /// horizontally and from 0.15h to 3.5h above the highest ground point vertically. Each radius
    /// makes the circle's lowest point touch a chosen level.
    /// </summary>
    private static void CenterGridSurfaces(SlopeModel model, SearchSettings st,
                                           List<(SlipSurface Surface, SurfaceGenerator Gen)> outList)
    {
        var (sol, sag) = CandidateBounds(model);
        double yMax = model.GroundSurface.Points.Max(p => p.Y);
        double yMin = model.GroundSurface.Points.Min(p => p.Y);
        // Relief is floored at 1, so flat ground still yields a usable vertical grid range.
        double h = Math.Max(yMax - yMin, 1);
        double genislik = sag - sol;
        double x0 = sol + 0.05 * genislik;
        double x1 = sag - 0.05 * genislik;
        double y0 = yMax + 0.15 * h;
        double y1 = yMax + 3.5 * h;
        var tabakaSeviyeleri = new List<double>();
        // Layer-tangent levels are taken only at the midpoint of the bounds and are applied to
        // every grid centre.
        if (st.UseLayerTangent)
        {
            double xOrta = (sol + sag) / 2;
            foreach (double y in model.Profile.MaterialInterfaceLevelsAt(xOrta))
                if (!double.IsNaN(y)) tabakaSeviyeleri.Add(y);
        }
        for (int ix = 0; ix < st.GridNx; ix++)
        {
            double cx = x0 + (x1 - x0) * ix / (st.GridNx - 1.0);
            for (int iy = 0; iy < st.GridNy; iy++)
            {
                double cy = y0 + (y1 - y0) * iy / (st.GridNy - 1.0);
                if (st.UseCenterGrid)
                {
                    for (int it = 0; it < st.TangentLevelsPerCenter; it++)
                    {
                        // Levels run from 0.05h below the top down to 2.05h below it. Example:
                        // yMax 20, h 10 and five levels give 19.5, 14.5, 9.5, 4.5 and −0.5.
                        double yt = yMax - h * 0.05 - h * 2 * it / (st.TangentLevelsPerCenter - 1.0);
                        double r = cy - yt;
                        // A radius of 0.1 or less, meaning a level at or above the centre, is
                        // skipped.
                        if (r > 0.1)
                            outList.Add((SlipSurface.FromCircle(cx, cy, r), SurfaceGenerator.CenterGrid));
                    }
                }
                foreach (double yt in tabakaSeviyeleri)
                {
                    double r = cy - yt;
                    if (r > 0.1)
                        outList.Add((SlipSurface.FromCircle(cx, cy, r), SurfaceGenerator.LayerTangent));
                }
            }
        }
    }

    /// <summary>
    /// Hill-climbs from the best circular or composite valid surfaces. Entry, exit and radius are
    /// each nudged by −1, 0 or +1 step, giving 26 neighbours. The search moves to the best
    /// improving neighbour and halves the steps when none improves. New valid surfaces are appended
    /// to valid.
    /// </summary>
    private static void RefineTopCandidates(SlopeModel model, List<SearchCandidate> valid, SearchSettings st, Polyline? hard,
                                            AnalysisCase analysisCase, CohezyonTerimi term, List<string> messages)
    {
        var top = valid.Where(c => c.Surface.Kind is SurfaceKind.Circular or SurfaceKind.Composite)
                       .Take(st.RefineTopN).ToList();
        // With no circular or composite surface among the valid ones, only a message is added.
        if (top.Count == 0)
        {
            messages.Add(Ceviri.C(baa.bdm.IA()));
            return;
        }
        int toplam = 0;
        double ilkFs = valid[0].FactorOfSafety;
        bool onEleme = st.GleHizliUretecBasina > 0 && st.GleOnElemeCarpani > 0
                       && (st.Solver is SolverChoice.Spencer or SolverChoice.MorgensternPrice);
        if (onEleme)
        {
            // In the prescreen path each start gets its own result list and cache, so parallel
            // workers share no mutable state. The lists are merged in index order, which keeps the
            // output deterministic.
            var bulunan = new List<SearchCandidate>[top.Count];
            var sayilar = new int[top.Count];
            void Tek(int i)
            {
                bulunan[i] = new List<SearchCandidate>();
                sayilar[i] = RefineOne(top[i], new Dictionary<(long, long, long, bool), SearchCandidate?>(), bulunan[i]);
            }
            if (st.Parallel)
                CancellableParallel.For(0, top.Count, st.Iptal, new Action<int>(Tek));
            else
                for (int i = 0; i < top.Count; i++) Tek(i);
            for (int i = 0; i < top.Count; i++)
            {
                valid.AddRange(bulunan[i]);
                toplam += sayilar[i];
            }
        }
        else
        {
            var onbellek = new Dictionary<(long, long, long, bool), SearchCandidate?>();
            foreach (var c in top)
                toplam += RefineOne(c, onbellek, valid);
        }
        // sonFs is the lowest factor after all additions, reported next to the initial critical.
        double sonFs = valid.Min(c => c.FactorOfSafety);
        messages.Add(Ceviri.C(baa.bdm.Ia(), top.Count, toplam, ilkFs, sonFs));

        // Returns the number of neighbours actually evaluated. Cache hits in the prescreen path
        // are not counted.
        int RefineOne(SearchCandidate baslangic, Dictionary<(long, long, long, bool), SearchCandidate?> onbellek, List<SearchCandidate> hedef)
        {
            int sayac = 0;
            var m = baslangic;
            // Initial steps are 10% of the horizontal span and 15% of the radius, each at least
            // 0.001.
            double dx = Math.Max(Math.Abs(m.XExit - m.XEntry) * 0.1, 0.001);
            double dr = Math.Max(m.Surface.Radius * 0.15, 0.001);
            for (int adim = 0; adim < st.RefineMaxSteps; adim++)
            {
                st.Iptal.ThrowIfCancellationRequested();
                var komsular = new List<(SlipSurface Surface, SurfaceGenerator Gen)>();
                var anahtarlar = new List<(long, long, long, bool)>();
                for (int a = -1; a <= 1; a++)
                    for (int b = -1; b <= 1; b++)
                        for (int c = -1; c <= 1; c++)
                        {
                            if (a == 0 && b == 0 && c == 0) continue;
                            double xg = m.XEntry + a * dx;
                            double xc = m.XExit + b * dx;
                            // A neighbour is skipped when it is shorter than the minimum length or
                            // has an end outside the ground polyline's x-range.
                            if (xc - xg < st.MinimumHorizontalLength || xg < model.GroundSurface.MinX || xc > model.GroundSurface.MaxX) continue;
                            double yg = model.GroundSurface.YAt(xg);
                            double yc = model.GroundSurface.YAt(xc);
                            double r = m.Surface.Radius + c * dr;
                            var daire = CircleThroughPoints(xg, yg, xc, yc, r);
                            if (daire == null) continue;
                            // A composite start yields composite neighbours clipped at the same
                            // hard zone; any other start keeps its original generator.
                            bool kompozit = m.Surface.Kind == SurfaceKind.Composite;
                            if (hard != null && kompozit)
                                komsular.Add((SlipSurface.MakeComposite(daire.CenterX, daire.CenterY, daire.Radius, hard), SurfaceGenerator.Composite));
                            else
                                komsular.Add((daire, m.Generator));
                            // The cache key rounds entry, exit and radius to 1e-6 and includes the
                            // composite flag, so the same neighbour met in a later step is found
                            // in the cache.
                            anahtarlar.Add(((long)Math.Round(xg * 1e6), (long)Math.Round(xc * 1e6), (long)Math.Round(r * 1e6), kompozit));
                        }
                if (komsular.Count == 0) break;

                SearchCandidate[] sonuc;
                bool[] yeni;
                if (onEleme)
                {
                    // Only neighbours flagged as new count toward the evaluation total.
                    sonuc = EvaluateNeighboursPrescreened(model, komsular, anahtarlar, onbellek, analysisCase, term, st, out yeni);
                    sayac += yeni.Count(y => y);
                }
                else
                {
                    sonuc = EvaluateAll(model, komsular, analysisCase, term, st);
                    // Without prescreening, every neighbour is treated as newly evaluated.
                    yeni = Enumerable.Repeat(true, sonuc.Length).ToArray();
                    sayac += komsular.Count;
                }

                SearchCandidate? enIyi = null;
                for (int i = 0; i < sonuc.Length; i++)
                {
                    var s = sonuc[i];
                    if (!s.IsValid) continue;
                    // Valid results are appended to hedef, which in the sequential path is valid
                    // itself. That is possible because top was copied out with ToList beforehand.
                    if (yeni[i]) hedef.Add(s);
                    if (enIyi == null || s.FactorOfSafety < enIyi.FactorOfSafety) enIyi = s;
                }
                // Moves to any strictly better neighbour. The climb stops once the relative gain
                // falls below RefineTolerance. Example: 1.50 → 1.49 is a gain of 0.0067, which
                // ends the climb when the tolerance is 0.01.
                if (enIyi != null && enIyi.FactorOfSafety < m.FactorOfSafety)
                {
                    double kazanc = (m.FactorOfSafety - enIyi.FactorOfSafety) / m.FactorOfSafety;
                    m = enIyi;
                    if (kazanc < st.RefineTolerance) break;
                    continue;
                }
                // When nothing improved, both steps are halved. The climb ends once both are below
                // RefineMinimumStep.
                dx *= 0.5;
                dr *= 0.5;
                if (dx < st.RefineMinimumStep && dr < st.RefineMinimumStep) break;
            }
            return sayac;
        }
    }

    /// <summary>
    /// Compares entries by position with exact floating-point equality on the centre and radius, so
    /// any reordering or tiny geometric change rejects the precomputed set.
    /// </summary>
    private static bool HazirDegerlendirmeUyuyor(IReadOnlyList<SearchCandidate> hazir,
                                                 List<(SlipSurface Surface, SurfaceGenerator Gen)> candidates)
    {
        if (hazir.Count != candidates.Count) return false;
        for (int k = 0; k < hazir.Count; k++)
        {
            var a = hazir[k].Surface;
            var b = candidates[k].Surface;
            if (hazir[k].Generator != candidates[k].Gen || a.Kind != b.Kind || a.CenterX != b.CenterX
                || a.CenterY != b.CenterY || a.Radius != b.Radius)
                return false;
        }
        return true;
    }

    /// <summary>
    /// Evaluates refinement neighbours using a cache. A cached null means the neighbour was found
    /// unsuitable earlier and becomes an invalid stub. Among uncached neighbours, only the
    /// GleHizliKomsu lowest finite references (at least one) and suitable ones with a non-finite
    /// reference get a full solve.
    /// </summary>
    private static SearchCandidate[] EvaluateNeighboursPrescreened(SlopeModel model,
        List<(SlipSurface Surface, SurfaceGenerator Gen)> komsular, List<(long, long, long, bool)> anahtarlar,
        Dictionary<(long, long, long, bool), SearchCandidate?> onbellek, AnalysisCase analysisCase,
        CohezyonTerimi term, SearchSettings st, out bool[] yeni)
    {
        int n = komsular.Count;
        var sonuc = new SearchCandidate?[n];
        yeni = new bool[n];
        var referans = Enumerable.Repeat(double.NaN, n).ToArray();
        var hesaplanacak = new List<int>();
        for (int s = 0; s < n; s++)
        {
            if (onbellek.TryGetValue(anahtarlar[s], out var onceki))
                sonuc[s] = onceki ?? new SearchCandidate { Surface = komsular[s].Surface, Generator = komsular[s].Gen, IsValid = false };
            else
                hesaplanacak.Add(s);
        }
        var uygun = new bool[n];
        if (st.Parallel)
            CancellableParallel.ForEach(hesaplanacak, st.Iptal, new Action<int>(i =>
                referans[i] = ReferansOnDeger(model, komsular[i].Surface, analysisCase, st, out uygun[i])));
        else
            foreach (int i in hesaplanacak)
                referans[i] = ReferansOnDeger(model, komsular[i].Surface, analysisCase, st, out uygun[i]);

        // Ties on reference are broken by index so the selection does not depend on thread timing.
        var secilen = hesaplanacak.Where(i => double.IsFinite(referans[i]))
            .OrderBy(i => referans[i]).ThenBy(i => i)
            .Take(Math.Max(st.GleHizliKomsu, 1)).ToList();
        secilen.AddRange(hesaplanacak.Where(i => uygun[i] && !double.IsFinite(referans[i])));
        if (st.Parallel)
            CancellableParallel.ForEach(secilen, st.Iptal, new Action<int>(i =>
                sonuc[i] = Degerlendir(model, komsular[i].Surface, komsular[i].Gen, analysisCase, term, st, null, referans[i])));
        else
            foreach (int i in secilen)
                sonuc[i] = Degerlendir(model, komsular[i].Surface, komsular[i].Gen, analysisCase, term, st, null, referans[i]);

        // Unsuitable neighbours are cached as null and solved ones are cached and marked new.
        // Suitable but unselected ones become OnElemedeKaldi stubs and are not cached, so a later
        // step can still solve them.
        foreach (int i in hesaplanacak)
        {
            if (!uygun[i])
            {
                onbellek[anahtarlar[i]] = null;
                sonuc[i] = new SearchCandidate { Surface = komsular[i].Surface, Generator = komsular[i].Gen, IsValid = false };
            }
            else if (sonuc[i] != null)
            {
                onbellek[anahtarlar[i]] = sonuc[i];
                yeni[i] = true;
            }
            else
            {
                sonuc[i] = new SearchCandidate
                {
                    Surface = komsular[i].Surface, Generator = komsular[i].Gen, IsValid = false,
                    OnElemedeKaldi = true, ReferansGs = referans[i],
                };
            }
        }
        return sonuc!;
    }

    /// <summary>Tüm dilim tabanları aynı yatay düzlemde mi.</summary>
    internal static bool TamamenYatayMi(SliceSet set)
    {
        // An empty slice set counts as not flat.
        if (set.Slices.Count == 0) return false;
        var s0 = set.Slices[0]; var sn = set.Slices[^1];
        double y0 = s0.YBaseLeft, yn = sn.YBaseRight;
        // Both end heights must match within 1e-9, and then every slice base corner must lie
        // within 1e-9 of the others.
        if (Math.Abs(y0 - yn) > 1e-9) return false;
        double lo = double.MaxValue, hi = double.MinValue;
        foreach (var sl in set.Slices)
        {
            lo = Math.Min(lo, Math.Min(sl.YBaseLeft, sl.YBaseRight));
            hi = Math.Max(hi, Math.Max(sl.YBaseLeft, sl.YBaseRight));
        }
        return hi - lo <= 1e-9;
    }

    /// <summary>
    /// Tek bir yüzeyi dilimler ve çözer.
    /// </summary>
    public static SearchCandidate Degerlendir(SlopeModel model, SlipSurface yuzey, SurfaceGenerator uretec,
        AnalysisCase analysisCase, CohezyonTerimi term, SearchSettings st, GleSettings? gle = null, double referans = double.NaN,
        SliceSet? hazirSet = null)
    {
        // otomatikGle records whether the GLE settings were built here. Only then is
        // AktifDestekBaslangic set from the reference, so a caller-supplied GleSettings is never
        // modified.
        bool otomatikGle = false;

        // Built only when a GLE option is active in the search settings; otherwise gle stays null
        // and the solver's defaults apply.
        if (gle is null && (st.GleKabulEdilebilirlik || st.GleDonatiDilimde || st.GleSaglam || double.IsFinite(st.GleMinimumMAlpha)))
        {
            otomatikGle = true;
            gle = new GleSettings { KabulEdilebilirlikDenetimi = st.GleKabulEdilebilirlik,
                                   DonatiDilimDengesinde = st.GleDonatiDilimde,
                                   SaglamCozucu = st.GleSaglam };
            if (double.IsFinite(st.GleMinimumMAlpha)) gle.MinimumMAlpha = st.GleMinimumMAlpha;
        }
        // hazirSet lets EvaluateFastGle pass in the slice set it already built for the reference
        // value, avoiding a second slicing.
        var set = hazirSet ?? Slicer.Build(model, yuzey);
        // The rejections run in a fixed order, and the first one that matches decides which flag
        // the stub carries. The counts in Run therefore reflect only the first failing rule for
        // each surface.
        if (!set.IsValid || set.Slices.Count < st.MinimumSliceCount
            || set.XExit - set.XEntry < st.MinimumHorizontalLength)
            return new SearchCandidate { Surface = yuzey, Generator = uretec, IsValid = false };

        if (TamamenYatayMi(set))
            return new SearchCandidate { Surface = yuzey, Generator = uretec, IsValid = false };

        double depth = 0;
        // Depth is the largest average of a slice's left and right top-minus-base heights.
        // Example: heights 3 and 5 give 4.
        foreach (var s in set.Slices) depth = Math.Max(depth, (s.YTopLeft - s.YBaseLeft + (s.YTopRight - s.YBaseRight)) / 2);
        if (depth < st.MinimumDepth)
            return new SearchCandidate { Surface = yuzey, Generator = uretec, IsValid = false };

        if (ModelSiniriTasiyorMu(model, set))
            return new SearchCandidate { Surface = yuzey, Generator = uretec, IsValid = false, ModelSinirBoyunca = true,
                                         XEntry = set.XEntry, XExit = set.XExit };

        var bloke = st.ElemanBloguKisiti;
        if (bloke is not null &&
            !bloke.Saglar(yuzey, set.XEntry, set.XExit))
            return new SearchCandidate { Surface = yuzey, Generator = uretec, IsValid = false,
                                         ElemanBlogunuSarmiyor = true, XEntry = set.XEntry, XExit = set.XExit };

        // Rejects a surface that exits more than 1e-9 to the left of KaziyaDegmeliX.
        if (!double.IsNaN(st.KaziyaDegmeliX) && set.XExit < st.KaziyaDegmeliX - 1e-9)
            return new SearchCandidate { Surface = yuzey, Generator = uretec, IsValid = false,
                                         KaziyaDegmiyor = true, XEntry = set.XEntry, XExit = set.XExit };

        if (st.RijitTemelAraliklari.Count > 0
            && st.RijitTemelAraliklari.Any(a =>
            {
                double as_ = Math.Min(a.Item1, a.Item2), as__ = Math.Max(a.Item1, a.Item2);
                // A zero-width interval is ignored. A surface is rejected when an end lies
                // strictly inside an interval by more than 1e-6. Example: for interval (10, 20),
                // entry 15 is rejected but entry 10 is not.
                return !(as__ - as_ < 1e-9) && ((set.XEntry > as_ + 1e-6 && set.XEntry < as__ - 1e-6) || (set.XExit > as_ + 1e-6 && set.XExit < as__ - 1e-6));
            }))
            return new SearchCandidate { Surface = yuzey, Generator = uretec, IsValid = false,
                                         RijitTemeliKesiyor = true, XEntry = set.XEntry, XExit = set.XExit };

        // A composite whose slicing produced no flat slices is rejected.
        if (yuzey.Kind == SurfaceKind.Composite && set.FlatSliceCount == 0)
        {
            return new SearchCandidate { Surface = yuzey, Generator = uretec, IsValid = false };
        }

        // With Tbdy2018Only, a polygon without a moment centre cannot be evaluated and is
        // rejected.
        if (st.Solver == SolverChoice.Tbdy2018Only && yuzey.Kind == SurfaceKind.Polygonal && !yuzey.MomentCentreDefined)
        {
            return new SearchCandidate { Surface = yuzey, Generator = uretec, IsValid = false };
        }

        // Every solver other than the two TBDY choices is solved directly with the mapped GLE
        // method.
        if (!(st.Solver is SolverChoice.TbdyVe2DGle or SolverChoice.Tbdy2018Only))
        {
            // Passes the reference as a starting value, but only on the fast path and only into
            // the settings built here.
            if (otomatikGle && gle is not null && st.GleHizliUretecBasina > 0 && double.IsFinite(referans))
                gle.AktifDestekBaslangic = referans;
            var F = GleSolver.Solve(model, set, yuzey, analysisCase, SolverChoiceMap.ToMethod(st.Solver), gle);
            bool gleGuvenilmez = false;
            // Spencer and Morgenstern-Price results outside [GleKabulAlt × reference, 2 ×
            // reference] are marked unreliable and lose their factor. Example: reference 1.40 with
            // a lower factor of 0.8 accepts 1.12 to 2.80; a result of 1.05 is flagged.
            if (st.GleKabulEdilebilirlik
                && (st.Solver is SolverChoice.Spencer or SolverChoice.MorgensternPrice))
            {
                // The reference is computed here only when the caller did not supply one.
                if (double.IsNaN(referans))
                    referans = ReferansDeger(model, set, yuzey, analysisCase, st.GleDonatiDilimde);
                if (F.Converged && double.IsFinite(F.FactorOfSafety) && double.IsFinite(referans)
                    && (F.FactorOfSafety < GleKabulAlt(st, set, yuzey) * referans || F.FactorOfSafety > 2 * referans))
                    gleGuvenilmez = true;
            }
            return BelirleYeniden(new SearchCandidate
            {
                Surface = yuzey, Generator = uretec,
                ReferansGs = referans,
                Guvenilmez = gleGuvenilmez,
                FactorOfSafety = gleGuvenilmez ? double.NaN : F.FactorOfSafety,
                XEntry = set.XEntry, XExit = set.XExit,
                MaxDepth = depth, SliceCount = set.Slices.Count, FlatSliceCount = set.FlatSliceCount,
                IsToeFailure = IsToeFailure(model, set.XExit, set.XEntry),
                Yakinsamadi = !F.Converged || double.IsNaN(F.FactorOfSafety),
                IsValid = !gleGuvenilmez && F.Converged && !double.IsNaN(F.FactorOfSafety) && F.FactorOfSafety > 0 && F.FactorOfSafety < 10000,
            }, set);
        }

        // For the TBDY choices, polygons are solved with Janbu Corrected, and with Janbu
        // Simplified when that does not converge.
        if (yuzey.Kind == SurfaceKind.Polygonal)
        {
            var F = GleSolver.Solve(model, set, yuzey, analysisCase,
                LimitEquilibriumMethod.JanbuCorrected, gle);
            if (!F.Converged || double.IsNaN(F.FactorOfSafety))
                F = GleSolver.Solve(model, set, yuzey, analysisCase,
                    LimitEquilibriumMethod.JanbuSimplified, gle);
            return BelirleYeniden(new SearchCandidate { Surface = yuzey, Generator = uretec,
                FactorOfSafety = F.FactorOfSafety, XEntry = set.XEntry, XExit = set.XExit,
                MaxDepth = depth, SliceCount = set.Slices.Count, FlatSliceCount = set.FlatSliceCount,
                IsToeFailure = IsToeFailure(model, set.XExit, set.XEntry),
                IsValid = F.Converged && !double.IsNaN(F.FactorOfSafety) && F.FactorOfSafety > 0 && F.FactorOfSafety < 10000 }, set);
        }

        // Circular and composite surfaces under the TBDY choices go to the TBDY-2018 solver with
        // the chosen cohesion term.
        var r = Tbdy2018Solver.Solve(model, yuzey, set, analysisCase, term);
        return BelirleYeniden(new SearchCandidate
        {
            Surface = yuzey, Generator = uretec,
            FactorOfSafety = r.FactorOfSafety,
            XEntry = set.XEntry, XExit = set.XExit,
            MaxDepth = depth, SliceCount = set.Slices.Count, FlatSliceCount = set.FlatSliceCount,
            IsToeFailure = IsToeFailure(model, set.XExit, set.XEntry),
            IsValid = r.IsValid && r.Converged && r.FactorOfSafety > 0 && r.FactorOfSafety < 10000,
        }, set);
    }

    /// <summary>GLE sonucunun referansa göre kabul edilebilir alt oranı; moment merkezi tanımsız poligonallerde ayrı bant.</summary>
    private static double GleKabulAlt(SearchSettings st, SliceSet set, SlipSurface yuzey)
        => (set.Kind == SurfaceKind.Circular || yuzey.MomentCentreDefined || !double.IsFinite(st.GlePoligonalBantAlt))
            ? st.GleMakullukAltCarpan
            : Math.Min(st.GleMakullukAltCarpan, st.GlePoligonalBantAlt);

    /// <summary>
    /// Yüzeyin uçlarından biri modelin yan sınırında mı ya da tabanı yan sınır boyunca mı ilerliyor.
    /// </summary>
    private static bool ModelSiniriTasiyorMu(SlopeModel model, SliceSet set)
    {
        // Only region profiles have side edges to test, so any other profile never triggers this
        // rejection.
        if (model.Profile is not RegionProfile) return false;
        var kenarlar = ModelSiniri.YanDisKenarlar(model);
        if (kenarlar.Count == 0 || set.Slices.Count == 0) return false;
        double tol = ModelSiniri.YanCakismaPayi(model);
        var ilk = set.Slices[0]; var son = set.Slices[^1];
        // A surface is caught when either end lies on a side edge within the tolerance, or when
        // more than 10% of its base runs along one.
        return ModelSiniri.UcYanSinirda(new Pt(ilk.X1, ilk.YBaseLeft), kenarlar, tol)
            || ModelSiniri.UcYanSinirda(new Pt(son.X2, son.YBaseRight), kenarlar, tol)
            || ModelSiniri.YanCakismaOrani_(set, kenarlar, tol) > 0.1;
    }

    /// <summary>Negatif normal kuvvetli dilim oranı yarıyı aşan sonuçları geçersiz sayar.</summary>
    private static SearchCandidate BelirleYeniden(SearchCandidate c, SliceSet set)
    {
        // Invalid or non-finite results, and those with at most half negative-normal slices, are
        // returned unchanged.
        if (!c.IsValid || !double.IsFinite(c.FactorOfSafety)
            || ModelSiniri.NegatifNormalOrani_(set, c.FactorOfSafety) <= 0.5)
            return c;
        // The replacement keeps the reference and the endpoints but drops the factor, depth and
        // slice counts.
        return new SearchCandidate
        {
            Surface = c.Surface, Generator = c.Generator, IsValid = false,
            NegatifNormal = true, XEntry = c.XEntry, XExit = c.XExit,
            ReferansGs = c.ReferansGs,
        };
    }

    /// <summary>Basit yöntemlerle (Bishop / Janbu) hesaplanan referans güvenlik sayısı; çözülemezse NaN.</summary>
    public static double ReferansDeger(SlopeModel model, SliceSet set, SlipSurface yuzey, AnalysisCase analysisCase,
                                       bool donatiDilimde = false)
        => ReferansDegerYontemli(model, set, yuzey, analysisCase, donatiDilimde).deger;

    /// <summary>Referans güvenlik sayısı ve onu veren yöntem.</summary>
    public static (double deger, LimitEquilibriumMethod? yontem) ReferansDegerYontemli(SlopeModel model, SliceSet set,
        SlipSurface yuzey, AnalysisCase analysisCase, bool donatiDilimde = false)
    {
        // Circular or moment-centred surfaces, without reinforcement-in-slice, try Bishop
        // Simplified and then Janbu Corrected. All others try Janbu Corrected and then Janbu
        // Simplified. The first converged result with 0 < F < 10000 wins; if none qualifies, the
        // result is NaN with a null method.
        var yontemsel = (!donatiDilimde && (set.Kind == SurfaceKind.Circular || yuzey.MomentCentreDefined))
            ? new[] { LimitEquilibriumMethod.BishopSimplified, LimitEquilibriumMethod.JanbuCorrected }
            : new[] { LimitEquilibriumMethod.JanbuCorrected, LimitEquilibriumMethod.JanbuSimplified };
        foreach (var yontem in yontemsel)
        {
            // Each attempt gets fresh GLE settings with only the reinforcement option set.
            var F = GleSolver.Solve(model, set, yuzey, analysisCase, yontem,
                                    new GleSettings { DonatiDilimDengesinde = donatiDilimde });
            if (F.Converged && double.IsFinite(F.FactorOfSafety) && F.FactorOfSafety > 0 && F.FactorOfSafety < 10000)
                return (F.FactorOfSafety, yontem);
        }
        return (double.NaN, null);
    }

    private static SearchCandidate[] EvaluateAll(SlopeModel model, List<(SlipSurface Surface, SurfaceGenerator Gen)> candidates,
                                                 AnalysisCase analysisCase, CohezyonTerimi term, SearchSettings st)
    {
        // Cancellation is checked before any work, even for an empty list.
        st.Iptal.ThrowIfCancellationRequested();
        // With a positive prescreen factor and Spencer or Morgenstern-Price, the work is
        // redirected to the prescreen path regardless of the progress callback.
        if (st.GleOnElemeCarpani > 0 && (st.Solver is SolverChoice.Spencer or SolverChoice.MorgensternPrice))
            return EvaluatePrescreened(model, candidates, analysisCase, term, st);

        SearchCandidate Tek((SlipSurface Surface, SurfaceGenerator Gen) c)
            => Degerlendir(model, c.Surface, c.Gen, analysisCase, term, st);

        // Without a progress callback, everything is done in one pass. AsOrdered keeps the results
        // in candidate order, which other steps rely on for positional matching.
        if (st.Progress == null)
        {
            return st.Parallel
                ? candidates.AsParallel().AsOrdered().Select(c => Tek(c)).ToArray()
                : candidates.Select(c => Tek(c)).ToArray();
        }

        var sonuc = new SearchCandidate[candidates.Count];
        // Batches of 400 allow cancellation and progress from 0.4 to 0.85 between batches.
        // Example: 1000 candidates report 0.58, 0.76 and 0.85.
        for (int bas = 0; bas < candidates.Count; bas += 400)
        {
            st.Iptal.ThrowIfCancellationRequested();
            int son = Math.Min(bas + 400, candidates.Count);
            int adet = son - bas;
            var parca = candidates.GetRange(bas, adet);
            var degerler = st.Parallel
                ? parca.AsParallel().AsOrdered().Select(c => Tek(c)).ToArray()
                : parca.Select(c => Tek(c)).ToArray();
            Array.Copy(degerler, 0, sonuc, bas, adet);
            double ilerleme = 0.4 + 0.45 * son / candidates.Count;
            st.Progress.Invoke(ilerleme, Ceviri.C(baa.bdm.IB(), son, candidates.Count));
        }
        return sonuc;
    }

    private static SearchCandidate[] EvaluatePrescreened(SlopeModel model, List<(SlipSurface Surface, SurfaceGenerator Gen)> candidates,
                                                         AnalysisCase analysisCase, CohezyonTerimi term, SearchSettings st)
    {
        // A positive per-generator count delegates to the fast path without TBDY pre-values.
        if (st.GleHizliUretecBasina > 0)
            return EvaluateFastGle(model, candidates, analysisCase, term, st, 0, null, out _);

        // Every candidate gets a reference value first. The threshold is the smallest finite
        // reference times GleOnElemeCarpani.
        double[] referans = st.Parallel
            ? candidates.AsParallel().AsOrdered().Select(c => ReferansOnDeger(model, c.Surface, analysisCase, st, out _)).ToArray()
            : candidates.Select(c => ReferansOnDeger(model, c.Surface, analysisCase, st, out _)).ToArray();
        double enKucuk = referans.Where(double.IsFinite).DefaultIfEmpty(double.NaN).Min();
        // With no finite reference the threshold is infinite, so every candidate is solved.
        double esik = double.IsFinite(enKucuk) ? enKucuk * st.GleOnElemeCarpani : double.PositiveInfinity;
        st.Progress?.Invoke(0.45, Ceviri.C(baa.bdm.Ib(), candidates.Count));

        SearchCandidate Tek(int i)
        {
            // A candidate above the threshold becomes an OnElemedeKaldi stub. Non-finite
            // references are still solved so that Degerlendir sets the rejection flag. Example:
            // minimum 1.2 and factor 1.5 give a threshold of 1.8; 2.0 is skipped and 1.7 is
            // solved.
            if (!double.IsFinite(referans[i]) || !(referans[i] > esik))
                return Degerlendir(model, candidates[i].Surface, candidates[i].Gen, analysisCase, term, st, null, referans[i]);
            return new SearchCandidate
            {
                Surface = candidates[i].Surface, Generator = candidates[i].Gen, IsValid = false,
                OnElemedeKaldi = true, ReferansGs = referans[i],
            };
        }

        var indeksler = Enumerable.Range(0, candidates.Count);
        return st.Parallel
            ? indeksler.AsParallel().AsOrdered().Select(i => Tek(i)).ToArray()
            : indeksler.Select(i => Tek(i)).ToArray();
    }

    /// <summary>
    /// Overload that discards the slice set.
    /// </summary>
    private static double ReferansOnDeger(SlopeModel model, SlipSurface yuzey, AnalysisCase analysisCase, SearchSettings st, out bool uygun)
        => ReferansOnDeger(model, yuzey, analysisCase, st, out uygun, out _);

    /// <summary>
    /// Applies the same cheap rejections as Degerlendir before computing the reference; uygun is
    /// true only when all of them pass. The slice set is returned even on rejection so that callers
    /// can reuse it.
    /// </summary>
    private static double ReferansOnDeger(SlopeModel model, SlipSurface yuzey, AnalysisCase analysisCase, SearchSettings st,
                                          out bool uygun, out SliceSet set)
    {
        uygun = false;
        set = Slicer.Build(model, yuzey);
        var bloke = st.ElemanBloguKisiti;
        // The block constraint is checked only once the slicing is valid.
        if (bloke != null && set.IsValid && !bloke.Saglar(yuzey, set.XEntry, set.XExit))
            return double.NaN;
        if (!set.IsValid || set.Slices.Count < st.MinimumSliceCount || set.XExit - set.XEntry < st.MinimumHorizontalLength)
            return double.NaN;
        double depth = 0;
        foreach (var s in set.Slices)
            depth = Math.Max(depth, (s.YTopLeft - s.YBaseLeft + (s.YTopRight - s.YBaseRight)) / 2);
        if (depth < st.MinimumDepth
            || (!double.IsNaN(st.KaziyaDegmeliX) && set.XExit < st.KaziyaDegmeliX - 1e-9)
            || (yuzey.Kind == SurfaceKind.Composite && set.FlatSliceCount == 0)
            || ModelSiniriTasiyorMu(model, set))
            return double.NaN;
        foreach (var aralik in st.RijitTemelAraliklari)
        {
            double a = Math.Min(aralik.Item1, aralik.Item2);
            double b = Math.Max(aralik.Item1, aralik.Item2);
            if (b - a < 1e-9) continue;
            if ((set.XEntry > a + 1e-6 && set.XEntry < b - 1e-6) || (set.XExit > a + 1e-6 && set.XExit < b - 1e-6))
                return double.NaN;
        }
        uygun = true;
        return ReferansDeger(model, set, yuzey, analysisCase, st.GleDonatiDilimde);
    }

    /// <summary>
    /// Works in phases. First, references and slicing are computed for all candidates in chunks of
    /// 2000. Next, the lowest-reference candidates overall, per generator and per generator among
    /// wall candidates are solved. Each family is then widened while its solved factors predict a
    /// lower result. Whatever was never solved ends as a stub.
    /// </summary>
    private static SearchCandidate[] EvaluateFastGle(SlopeModel model, List<(SlipSurface Surface, SurfaceGenerator Gen)> candidates,
        AnalysisCase analysisCase, CohezyonTerimi term, SearchSettings st, int tbdySayisi, SearchSettings? tbdySt,
        out SearchCandidate[]? tbdyOn)
    {
        int n = candidates.Count;
        var referans = new double[n];
        var uygun = new bool[n];
        var hazir = new SearchCandidate?[n];
        // TBDY pre-values are produced only when separate settings are given, and only for the
        // first tbdySayisi candidates.
        int tbdyAdet = tbdySt == null ? 0 : Math.Min(tbdySayisi, n);
        var tbdy = tbdyAdet > 0 ? new SearchCandidate[tbdyAdet] : null;
        var duvarAdayi = new bool[n];
        // Wall mode needs both WallX and WallToeY to be set.
        bool duvarVar = !double.IsNaN(st.WallX) && !double.IsNaN(st.WallToeY);
        double tabanMax = duvarVar ? model.GroundSurface.Points.Max(p => p.Y) : double.NaN;
        var sonuc = new SearchCandidate?[n];

        void OnDegerlendir(int j)
        {
            referans[j] = ReferansOnDeger(model, candidates[j].Surface, analysisCase, st, out uygun[j], out SliceSet set);
            if (duvarVar && uygun[j])
            {
                double depth = 0;
                foreach (var s in set.Slices)
                    depth = Math.Max(depth, (s.YTopLeft - s.YBaseLeft + (s.YTopRight - s.YBaseRight)) / 2);
                // Applies the same rule as DuvarAdayiMi, using the depth computed from the fresh
                // slice set.
                duvarAdayi[j] = st.WallX < set.XEntry - 1e-9 || st.WallX > set.XExit + 1e-9 || tabanMax - depth < st.WallToeY;
            }
            // Unsuitable candidates are evaluated at once so that their stub carries Degerlendir's
            // rejection flag.
            if (!uygun[j])
                hazir[j] = Degerlendir(model, candidates[j].Surface, candidates[j].Gen, analysisCase, term, st, null, double.NaN, set);
            // The pre-value uses the alternate settings but reuses the same slice set.
            if (tbdy != null && j < tbdyAdet)
                tbdy[j] = Degerlendir(model, candidates[j].Surface, candidates[j].Gen, analysisCase, term, tbdySt!, null, double.NaN, set);
        }

        void TopluDegerlendir(List<int> liste, double basla, double bitir)
        {
            // Each call writes to its own sonuc slot, so parallel iterations do not overlap.
            void Tek(int r)
                => sonuc[liste[r]] = Degerlendir(model, candidates[liste[r]].Surface, candidates[liste[r]].Gen,
                                                 analysisCase, term, st, null, referans[liste[r]]);

            for (int b = 0; b < liste.Count; b += 64)
            {
                st.Iptal.ThrowIfCancellationRequested();
                int son = Math.Min(b + 64, liste.Count);
                if (st.Parallel)
                    CancellableParallel.For(b, son, st.Iptal, new Action<int>(Tek));
                else
                    for (int r = b; r < son; r++) Tek(r);
                // Progress moves from basla to bitir as batches of 64 complete. Math.Max guards
                // against an empty list.
                st.Progress?.Invoke(basla + (bitir - basla) * son / Math.Max(liste.Count, 1),
                    Ceviri.C(baa.bdm.IB(), son, liste.Count));
            }
        }

        for (int bas = 0; bas < n; bas += 2000)
        {
            st.Iptal.ThrowIfCancellationRequested();
            int son = Math.Min(bas + 2000, n);
            if (st.Parallel)
                CancellableParallel.For(bas, son, st.Iptal, new Action<int>(OnDegerlendir));
            else
                for (int x = bas; x < son; x++) OnDegerlendir(x);
            // The reference pass reports progress from 0.4 to 0.65.
            st.Progress?.Invoke(0.4 + 0.25 * son / Math.Max(n, 1), Ceviri.C(baa.bdm.IC(), son, n));
        }

        double enKucuk = referans.Where(double.IsFinite).DefaultIfEmpty(double.NaN).Min();
        double esik = double.IsFinite(enKucuk) ? enKucuk * st.GleOnElemeCarpani : double.PositiveInfinity;
        // sirali holds only finite references within the threshold, in ascending order with ties
        // broken by index. GroupBy keeps that order inside each family.
        var sirali = Enumerable.Range(0, n)
            .Where(i => double.IsFinite(referans[i]) && referans[i] <= esik)
            .OrderBy(i => referans[i]).ThenBy(i => i)
            .ToList();

        // İlk turda genel en iyiler, üreteç başına en iyiler ve duvar adaylarının en iyileri çözülür
        var secili = new bool[n];
        foreach (int i in sirali.Take(Math.Max(st.GleHizliGenelAday, 0)))
            secili[i] = true;
        foreach (var g in sirali.GroupBy(i => candidates[i].Gen))
            foreach (int i in g.Take(st.GleHizliUretecBasina))
                secili[i] = true;
        foreach (var g in sirali.Where(i => duvarAdayi[i]).GroupBy(i => candidates[i].Gen))
            foreach (int i in g.Take(st.GleHizliUretecBasina))
                secili[i] = true;
        var ilkTur = Enumerable.Range(0, n).Where(i => secili[i]).ToList();

        // Results already obtained for unsuitable candidates are placed first, so they are never
        // solved again.
        for (int i = 0; i < n; i++)
            if (hazir[i] != null) sonuc[i] = hazir[i];

        tbdyOn = tbdy;
        TopluDegerlendir(ilkTur, 0.65, 0.85);
        // When the first round gives nothing valid, suitable candidates with a non-finite
        // reference are tried as a last resort.
        if (!sonuc.Any(c => c != null && c.IsValid))
            TopluDegerlendir(Enumerable.Range(0, n).Where(i => uygun[i] && !double.IsFinite(referans[i])).ToList(), 0.65, 0.85);

        // Families are the per-generator groups plus, separately, the per-generator groups of wall
        // candidates, so wall surfaces get their own expansion.
        var aileler = sirali.GroupBy(i => candidates[i].Gen).Select(g => g.ToList())
            .Concat(sirali.Where(i => duvarAdayi[i]).GroupBy(i => candidates[i].Gen).Select(g => g.ToList()))
            .ToList();
        while (true)
        {
            var ek = new List<int>();
            foreach (var aile in aileler)
            {
                var bekleyen = aile.Where(i => sonuc[i] == null).ToList();
                if (bekleyen.Count == 0) continue;
                var cozulen = aile.Where(i => sonuc[i] is { IsValid: true }).ToList();
                if (cozulen.Count == 0)
                {
                    // A family with no valid result yet receives the next GleHizliUretecBasina
                    // pending members, up to the AileDenemeCarpani cap on attempts.
                    if (aile.Count - bekleyen.Count < AileDenemeCarpani * st.GleHizliUretecBasina)
                        ek.AddRange(bekleyen.Take(st.GleHizliUretecBasina));
                }
                else
                {
                    // The smallest solved factor-to-reference ratio predicts each pending member's
                    // factor. A member is solved if the prediction beats the family best by more
                    // than 0.3%. Example: reference 1.50 solved at 1.20 gives a ratio of 0.8; a
                    // pending 1.45 predicts 1.16 < 1.1964 and is solved, while 1.50 is not.
                    double enIyiFs = cozulen.Min(i => sonuc[i]!.FactorOfSafety);
                    double enKucukOran = cozulen.Where(i => referans[i] > 1e-9)
                        .Select(i => sonuc[i]!.FactorOfSafety / referans[i])
                        .DefaultIfEmpty(double.NaN).Min();
                    if (double.IsFinite(enKucukOran))
                        ek.AddRange(bekleyen.Where(i => referans[i] * enKucukOran < enIyiFs * 0.997)
                                            .Take(st.GleHizliUretecBasina));
                }
            }
            // The loop ends once no family adds members. Each round fills previously empty slots,
            // so a member is never solved twice.
            if (ek.Count == 0) break;
            TopluDegerlendir(ek.Distinct().OrderBy(i => i).ToList(), 0.65, 0.85);
        }

        for (int i = 0; i < n; i++)
        {
            // Anything still unsolved becomes an OnElemedeKaldi stub carrying its reference.
            if (sonuc[i] == null)
                sonuc[i] = new SearchCandidate
                {
                    Surface = candidates[i].Surface, Generator = candidates[i].Gen, IsValid = false,
                    OnElemedeKaldi = true, ReferansGs = referans[i],
                };
        }
        return sonuc!;
    }

    /// <summary>
    /// Clips each ground segment to [xMin, xMax] and spreads nodes along it in proportion to its
    /// length, with at least parcaBasinaEnAz intervals per segment. The sorted set removes the
    /// points shared between neighbouring segments.
    /// </summary>
    private static List<double> NodePositions(Polyline yuzey, double xMin, double xMax, int dugumSayisi,
                                              int parcaBasinaEnAz, int enFazla = 0)
    {
        var parcalar = new List<(double A, double B)>();
        for (int t = 0; t < yuzey.Count - 1; t++)
        {
            double a = Math.Max(yuzey.Points[t].X, xMin);
            double b = Math.Min(yuzey.Points[t + 1].X, xMax);
            if (b - a > 1e-9) parcalar.Add((a, b));
        }
        // When no segment overlaps the range, the two bounds themselves are returned.
        if (parcalar.Count == 0)
            return new List<double> { xMin, xMax };

        double toplam = parcalar.Sum(p => p.B - p.A);
        // When a positive cap would be exceeded by the per-segment minimum alone, the minimum is
        // lowered to max(1, cap / segments − 1).
        if (enFazla > 0 && parcalar.Count * (parcaBasinaEnAz + 1) > enFazla)
            parcaBasinaEnAz = Math.Max(1, enFazla / Math.Max(parcalar.Count, 1) - 1);

        var kume = new SortedSet<double>();
        foreach (var (a, b) in parcalar)
        {
            // Example: segments [0,10] and [10,30] with 30 nodes and a minimum of 2 get 10 and 20
            // intervals, giving 31 unique points at unit spacing.
            int adet = Math.Max(parcaBasinaEnAz, (int)Math.Round(dugumSayisi * (b - a) / toplam));
            for (int i = 0; i <= adet; i++)
                kume.Add(a + (b - a) * i / adet);
        }

        var liste = new List<double>(kume);
        // Above the cap, the list is thinned by taking evenly spaced indices, always keeping the
        // first and last points.
        if (enFazla > 0 && liste.Count > enFazla)
        {
            var seyrek = new List<double> { liste[0] };
            for (int i = 1; i < enFazla - 1; i++)
            {
                int k = (int)Math.Round((double)i * (liste.Count - 1) / (enFazla - 1));
                double x = liste[Math.Clamp(k, 0, liste.Count - 1)];
                if (x > seyrek[^1] + 1e-9) seyrek.Add(x);
            }
            seyrek.Add(liste[^1]);
            liste = seyrek;
        }
        return liste;
    }

    /// <summary>
    /// Runs SiklastirmaTur rounds. Each round picks up to SiklastirmaBolge distinct low-factor
    /// circular or composite surfaces as centres and evaluates a grid of nearby circles around
    /// them; the grid shrinks by half every round. All new results are appended, so the next round
    /// chooses its centres from the expanded set.
    /// </summary>
    private static SearchCandidate[] FineSearch(SlopeModel model, SearchCandidate[] results, SearchSettings st, Polyline? hard,
        List<Pt>? govde, AnalysisCase analysisCase, CohezyonTerimi term, List<string> messages, out int eklenen)
    {
        var tum = new List<SearchCandidate>(results);
        eklenen = 0;
        double ilkMin = tum.Where(c => c.IsValid).Select(c => c.FactorOfSafety).DefaultIfEmpty(double.NaN).Min();
        bool onEleme = st.GleHizliUretecBasina > 0 && st.GleOnElemeCarpani > 0
                       && (st.Solver is SolverChoice.Spencer or SolverChoice.MorgensternPrice);

        for (int tur = 0; tur < st.SiklastirmaTur; tur++)
        {
            st.Iptal.ThrowIfCancellationRequested();
            // olcek halves each round, shrinking both the step and the distinctness tolerance.
            double olcek = Math.Pow(0.5, tur);
            var merkezler = new List<SearchCandidate>();
            // Ties on factor are broken by the position in the accumulated list, which keeps the
            // centre choice deterministic.
            var sirali = tum.Where(c => c.IsValid && c.Surface != null && c.Surface.Kind is SurfaceKind.Circular or SurfaceKind.Composite)
                            .Select((c, i) => (Aday: c, Sira: i))
                            .OrderBy(x => x.Aday.FactorOfSafety).ThenBy(x => x.Sira)
                            .Select(x => x.Aday);
            foreach (var aday in sirali)
            {
                if (merkezler.Count >= st.SiklastirmaBolge) break;
                // Two centres count as duplicates when both entry and exit are within 10% × olcek
                // of the span (span floored at 1). Example: span 40 gives a tolerance of 4 in
                // round 0 and 2 in round 1.
                double tol = 0.1 * olcek * Math.Max(Math.Abs(aday.XExit - aday.XEntry), 1);
                if (!merkezler.Any(m => Math.Abs(m.XEntry - aday.XEntry) < tol && Math.Abs(m.XExit - aday.XExit) < tol))
                    merkezler.Add(aday);
            }
            if (merkezler.Count == 0) break;

            var yeni = new List<(SlipSurface Surface, SurfaceGenerator Gen)>();
            foreach (var m in merkezler)
            {
                // Entry and exit move ±2 steps of 8% × olcek of the span, and the radius scales by
                // 1 ± 0.15 × olcek, giving 74 neighbours per centre. Example: span 40 gives a step
                // of 3.2 in round 0.
                double adim = 0.08 * olcek * Math.Max(Math.Abs(m.XExit - m.XEntry), 1);
                for (int a = -2; a <= 2; a++)
                    for (int b = -2; b <= 2; b++)
                        for (int c = -1; c <= 1; c++)
                        {
                            if (a == 0 && b == 0 && c == 0) continue;
                            double xg = m.XEntry + a * adim;
                            double xc = m.XExit + b * adim;
                            if (xc - xg < st.MinimumHorizontalLength || xg < model.GroundSurface.MinX || xc > model.GroundSurface.MaxX) continue;
                            double r = m.Surface.Radius * (1 + c * 0.15 * olcek);
                            var daire = CircleThroughPoints(xg, model.GroundSurface.YAt(xg), xc, model.GroundSurface.YAt(xc), r);
                            if (daire == null) continue;
                            // When a wall polygon is set, neighbours must pass under all of its
                            // points, the same filter that was applied to the initial circles.
                            if (govde != null && !DuvarGovdesiniSariyorMu(daire, govde)) continue;
                            if (hard != null && m.Surface.Kind == SurfaceKind.Composite)
                                yeni.Add((SlipSurface.MakeComposite(daire.CenterX, daire.CenterY, daire.Radius, hard), SurfaceGenerator.Composite));
                            else
                                yeni.Add((daire, m.Generator));
                        }
            }
            if (yeni.Count == 0) break;
            eklenen += yeni.Count;
            var sonuc = onEleme
                ? EvaluateFastGle(model, yeni, analysisCase, term, st, 0, null, out _)
                : EvaluateAll(model, yeni, analysisCase, term, st);
            // Null entries are filtered out before appending.
            tum.AddRange(sonuc.Where(c => c != null));
        }

        double sonMin = tum.Where(c => c.IsValid).Select(c => c.FactorOfSafety).DefaultIfEmpty(double.NaN).Min();
        messages.Add(string.Format(CultureInfo.CurrentCulture, Diagnostics.Pick(baa.bdm.Ic(), baa.bdm.ID()),
            st.SiklastirmaTur, eklenen, ilkMin, sonMin));
        return tum.ToArray();
    }

    /// <summary>Dairenin alt yayı duvar gövdesinin tüm noktalarının altından geçiyor mu.</summary>
    private static bool DuvarGovdesiniSariyorMu(SlipSurface yuzey, List<Pt> govde)
    {
        // Every polygon point must lie inside the circle's horizontal extent and no lower than
        // 0.01 below the lower arc. Example: centre (0,10) and r 10 put the arc at y 2 for x 6, so
        // the point (6,3) passes.
        double r2 = yuzey.Radius * yuzey.Radius;
        foreach (var p in govde)
        {
            double dx = p.X - yuzey.CenterX;
            double kalan = r2 - dx * dx;
            if (kalan <= 0) return false;
            if (p.Y < yuzey.CenterY - Math.Sqrt(kalan) - 0.01) return false;
        }
        return true;
    }

    /// <summary>İki noktadan geçen, verilen yarıçaplı ve merkezi kirişin üstünde kalan daire.</summary>
    private static SlipSurface? CircleThroughPoints(double x1, double y1, double x2, double y2, double radius)
    {
        // The centre lies on the perpendicular bisector at distance h from the midpoint, on the
        // side with a non-negative normal y, so it sits above the chord. Example: (0,0), (8,0) and
        // r 5 give the centre (4,3).
        double d = Math.Sqrt((x2 - x1) * (x2 - x1) + (y2 - y1) * (y2 - y1));
        // Coincident points, or a radius below the half-chord, leave no such circle.
        if (d < 1e-9 || radius < d / 2) return null;
        double mx = (x1 + x2) / 2;
        double my = (y1 + y2) / 2;
        double h = Math.Sqrt(radius * radius - d / 2 * (d / 2));
        double nx = -(y2 - y1) / d;
        double ny = (x2 - x1) / d;
        if (ny < 0)
        {
            nx = -nx;
            ny = -ny;
        }
        return SlipSurface.FromCircle(mx + nx * h, my + ny * h, radius);
    }

    /// <summary>Üç noktadan geçen daire; merkez uç noktaların üstünde değilse null.</summary>
    private static SlipSurface? CircleThroughThreePoints(double x1, double y1, double x2, double y2, double x3, double y3)
    {
        // Solves the two perpendicular-bisector equations with Cramer's rule. Example: (0,0),
        // (5,−1) and (10,0) give det 40, centre (5,12) and r 13.
        double a1 = 2 * (x2 - x1);
        double b1 = 2 * (y2 - y1);
        double c1 = x2 * x2 - x1 * x1 + (y2 * y2 - y1 * y1);
        double a2 = 2 * (x3 - x2);
        double b2 = 2 * (y3 - y2);
        double c2 = x3 * x3 - x2 * x2 + (y3 * y3 - y2 * y2);
        double det = a1 * b2 - b1 * a2;
        // A near-zero determinant means the points are collinear.
        if (Math.Abs(det) < 1e-12) return null;
        double cx = (c1 * b2 - b1 * c2) / det;
        double cy = (a1 * c2 - c1 * a2) / det;
        double r = Math.Sqrt((x1 - cx) * (x1 - cx) + (y1 - cy) * (y1 - cy));
        // A centre at or below the higher endpoint is rejected, so only circles whose centre is
        // above both endpoints are kept.
        if (cy <= Math.Max(y1, y3)) return null;
        return SlipSurface.FromCircle(cx, cy, r);
    }

    /// <summary>
    /// For each supported structure, starts just below its underside at evenly spaced x and runs
    /// sagging polygons to lower ground points on each side. Exits are spread evenly out to the
    /// candidate bounds and also taken from the ground break points.
    /// </summary>
    private static void UnderminingSurfaces(SlopeModel model, SearchSettings st,
                                            List<(SlipSurface Surface, SurfaceGenerator Gen)> outList)
    {
        var yapilar = model.Profile.SupportedStructures;
        if (yapilar.Count == 0) return;
        var (sol, sag) = CandidateBounds(model);
        double yMax = model.GroundSurface.Points.Max(p => p.Y);
        double yMin = model.GroundSurface.Points.Min(p => p.Y);
        double h = Math.Max(yMax - yMin, 1e-6);
        IReadOnlyList<YapiTabani> tabanlar = model.Profile is RegionProfile rp
            ? rp.YapiTabanlari()
            : Array.Empty<YapiTabani>();

        foreach (var yapi in yapilar)
        {
            double x0 = yapi.MinX;
            double x1 = yapi.MaxX;
            // For structure regions, the x-range comes from the first base whose pieces refer to
            // this region instead of the region's own extent.
            if (yapi.Kind == RegionKind.Structure)
            {
                foreach (var taban in tabanlar)
                {
                    var parcalar = taban.Parcalar.Where(p => ReferenceEquals(p.Alan, yapi)).ToList();
                    if (parcalar.Count > 0)
                    {
                        x0 = parcalar.Min(p => p.X0);
                        x1 = parcalar.Max(p => p.X1);
                        break;
                    }
                }
            }
            double genislik = x1 - x0;
            if (genislik < 1e-6) continue;

            // Start points include both ends, so UnderminingStartPoints + 1 positions are used.
            for (int ib = 0; ib <= st.UnderminingStartPoints; ib++)
            {
                double xb = x0 + genislik * ib / st.UnderminingStartPoints;
                double alt = double.NaN;
                foreach (var (yAlt, _) in yapi.VerticalSpansAt(xb))
                    alt = double.IsNaN(alt) ? yAlt : Math.Min(alt, yAlt);
                if (double.IsNaN(alt)) continue;
                // The start is set just below the lowest span bottom at xb, offset by max(0.1% of
                // relief, 0.001), so the surface passes beneath the structure.
                double yb = alt - Math.Max(h * 0.001, 0.001);

                for (int yon = 0; yon < 2; yon++)
                {
                    // yon 0 runs right from xb to the right bound; yon 1 runs left to the left
                    // bound.
                    double a = yon == 0 ? xb : sol;
                    double b = yon == 0 ? sag : xb;
                    if (b - a < st.MinimumHorizontalLength) continue;
                    for (int k = 1; k <= st.UnderminingExitPoints; k++)
                    {
                        double xc = yon == 0
                            ? xb + (b - xb) * k / st.UnderminingExitPoints
                            : xb - (xb - a) * k / st.UnderminingExitPoints;
                        if (Math.Abs(xc - xb) < st.MinimumHorizontalLength) continue;
                        double yc = model.GroundSurface.YAt(xc);
                        // An exit whose ground is above the start is skipped, so every surface
                        // ends at or below its start.
                        if (double.IsNaN(yc) || yc > yb) continue;
                        AddSaggedSurfaces(xb, yb, xc, yc, h, st, outList);
                    }
                    foreach (var (xk, yk) in ZeminKirilmaNoktalari(model, a, b))
                    {
                        if (Math.Abs(xk - xb) < st.MinimumHorizontalLength || yk > yb) continue;
                        AddSaggedSurfaces(xb, yb, xk, yk, h, st, outList);
                    }
                }
            }
        }
    }

    private static void AddSaggedSurfaces(double xb, double yb, double xc, double yc, double h, SearchSettings st,
                                          List<(SlipSurface Surface, SurfaceGenerator Gen)> outList)
    {
        // Adds UnderminingSagSteps + 1 polygons with sag growing by 8% of relief. Example: h 10
        // and three steps give sags of 0, 0.8, 1.6 and 2.4.
        for (int p = 0; p <= st.UnderminingSagSteps; p++)
        {
            double sarkma = h * 0.08 * p;
            var yuzey = SaggedPolygon(xb, yb, xc, yc, sarkma);
            if (yuzey != null)
                outList.Add((yuzey, SurfaceGenerator.Undermining));
        }
    }

    /// <summary>Taban boyunca ortalama içsel sürtünme açısı; malzeme bulunamazsa 30°.</summary>
    private static double MeanFrictionAngle(SlopeModel model, double x0, double x1, double y)
    {
        // Samples seven evenly spaced x along the base, just below y, and averages the friction
        // angle over samples that fall in a valid layer index.
        double toplam = 0;
        int adet = 0;
        for (int p = 0; p <= 6; p++)
        {
            double x = x0 + (x1 - x0) * p / 6.0;
            int malzeme = model.Profile.MaterialAt(x, y - 1e-6);
            if (malzeme >= 0 && malzeme < model.Layers.Count)
            {
                toplam += model.Layers[malzeme].FrictionAngle;
                adet++;
            }
        }
        if (adet <= 0) return 30;
        return toplam / adet;
    }

    private static SlipSurface? SaggedPolygon(double x1, double y1, double x2, double y2, double sarkma)
    {
        // Orders the ends by x so the polygon always runs left to right.
        double xa = Math.Min(x1, x2);
        double xb = Math.Max(x1, x2);
        if (xb - xa < 1e-6) return null;
        double ya = x1 < x2 ? y1 : y2;
        double yb = x1 < x2 ? y2 : y1;
        var noktalar = new List<Pt>();
        for (int t = 0; t <= 16; t++)
        {
            double u = t / 16.0;
            double x = xa + (xb - xa) * u;
            // sin(πu) is zero at both ends and one at the middle, so the endpoints stay fixed and
            // the midpoint drops by the full sag.
            double y = ya + (yb - ya) * u - sarkma * Math.Sin(Math.PI * u);
            noktalar.Add(new Pt(x, y));
        }
        return SlipSurface.MakePolygonal(noktalar);
    }

    /// <summary>Yüzey duvarı dışarıda bırakıyor ya da duvar tabanının altından geçiyor mu.</summary>
    private static bool DuvarAdayiMi(SearchCandidate c, double wallX, double wallToeY, double tabanMax)
    {
        // A surface counts when the wall x lies outside its entry–exit range, or when tabanMax
        // minus its depth falls below the wall toe.
        if (wallX < c.XEntry - 1e-9 || wallX > c.XExit + 1e-9) return true;
        return tabanMax - c.MaxDepth < wallToeY;
    }

    /// <summary>
    /// Base levels are material interfaces near or below the lowest ground point at the mid x, plus
    /// evenly spaced levels below that point. For every base level, position, width and direction,
    /// the active and passive angles are swept within the window derived from the friction angle.
    /// </summary>
    private static void WedgeSurfaces(SlopeModel model, SearchSettings st,
                                      List<(SlipSurface Surface, SurfaceGenerator Gen)> outList)
    {
        var (sol, sag) = CandidateBounds(model);
        double yMax = model.GroundSurface.Points.Max(p => p.Y);
        double yMin = model.GroundSurface.Points.Min(p => p.Y);
        double h = Math.Max(yMax - yMin, 1e-6);
        var tabanSeviyeleri = new SortedSet<double>();
        double xOrta = (sol + sag) / 2;
        foreach (double y in model.Profile.MaterialInterfaceLevelsAt(xOrta))
            if (!double.IsNaN(y) && y < yMin + 0.02 * h) tabanSeviyeleri.Add(y);

        double ankrajAlt = yMin;
        foreach (var anchor in model.Anchors)
        {
            var uc = anchor.Tip();
            if (!double.IsNaN(uc.Y)) ankrajAlt = Math.Min(ankrajAlt, uc.Y);
        }
        double ankrajDerinlik = Math.Max(0, yMin - ankrajAlt);
        double pay = Math.Max(1, 0.2 * ankrajDerinlik);
        // The deepest level reaches at least 1.2h below the lowest ground point and at least pay
        // below the deepest anchor tip.
        double enAlt = Math.Min(yMin - h * 1.2, ankrajAlt - pay);
        double aralik = Math.Max(h * 1.2, yMin - enAlt);
        // The level count grows with depth relative to 1.2h and is capped at four times
        // WedgeBaseLevels. Example: h 10, yMin 0 and an anchor tip at −20 give enAlt −24 and twice
        // WedgeBaseLevels levels.
        int seviye = Math.Max(st.WedgeBaseLevels, (int)Math.Ceiling(st.WedgeBaseLevels * aralik / Math.Max(1e-9, h * 1.2)));
        seviye = Math.Min(seviye, st.WedgeBaseLevels * 4);
        for (int i = 1; i <= seviye; i++)
            tabanSeviyeleri.Add(yMin - aralik * i / seviye);

        double genislik = sag - sol;
        foreach (double yb in tabanSeviyeleri)
        {
            for (int ip = 0; ip < st.WedgeBasePositions; ip++)
            {
                // Base starts span 15% to 70% of the width, and widths grow in steps of 4%; a base
                // reaching past 95% is skipped.
                double x0 = sol + genislik * (0.15 + 0.55 * ip / Math.Max(st.WedgeBasePositions - 1, 1));
                for (int iw = 1; iw <= st.WedgeBaseWidths; iw++)
                {
                    double x1 = x0 + genislik * 0.04 * iw;
                    if (x1 >= sag - genislik * 0.05) continue;
                    foreach (int yon in WedgeDirections)
                    {
                        int aktifYon = -yon;
                        double xAktif = yon > 0 ? x0 : x1;
                        double xPasif = yon > 0 ? x1 : x0;
                        // The friction angle is averaged just below the base and sets the angle
                        // window for both rays.
                        double phi = MeanFrictionAngle(model, x0, x1, yb);
                        var (aMin, aMax, pMin, pMax) = st.WedgeAngleWindow(phi);
                        for (int ia = 0; ia < st.WedgeActiveSteps; ia++)
                        {
                            double aktifAci = (aMin + (aMax - aMin) * ia / Math.Max(st.WedgeActiveSteps - 1, 1)) * Math.PI / 180;
                            if (!RayGroundIntersection(model, xAktif, yb, aktifYon, aktifAci, out double xa, out double ya)) continue;
                            for (int ipa = 0; ipa < st.WedgePassiveSteps; ipa++)
                            {
                                double pasifAci = (pMin + (pMax - pMin) * ipa / Math.Max(st.WedgePassiveSteps - 1, 1)) * Math.PI / 180;
                                if (!RayGroundIntersection(model, xPasif, yb, -aktifYon, pasifAci, out double xp, out double yp)) continue;
                                // Each ray must end on its own side of the base, and the active
                                // angle must exceed the passive one by the fixed margin.
                                if (yon * (xa - xAktif) >= -1e-6 || yon * (xp - xPasif) <= 1e-6
                                    || aktifAci <= pasifAci + 0.08726646259971647) continue;
                                double yukseklik = ya - yp;
                                // The active-to-passive drop must exceed 5% of relief and be at
                                // least 15% of the active rise above the base.
                                if (yukseklik <= 0.05 * Math.Max(h, 1e-6) || yukseklik < 0.15 * (ya - yb)) continue;
                                Pt[] noktalar = yon > 0
                                    ? new[] { new Pt(xa, ya), new Pt(x0, yb), new Pt(x1, yb), new Pt(xp, yp) }
                                    : new[] { new Pt(xp, yp), new Pt(x0, yb), new Pt(x1, yb), new Pt(xa, ya) };
                                outList.Add((SlipSurface.MakePolygonal(noktalar), SurfaceGenerator.Wedge));
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Builds one wedge from explicit parameters using the same ray and height rules as
    /// WedgeSurfaces, and returns null when a rule fails. It adds a check that both angles lie
    /// inside the friction window.
    /// </summary>
    private static SlipSurface? BuildWedge(SlopeModel model, double yb, double x0, double x1, double aktifAci, double pasifAci,
                                           double h, SearchSettings st, int yon)
    {
        // Direction +1 builds a wedge whose active side rises to the left of x0 and passive side
        // to the right of x1; −1 mirrors this, as in WedgeSurfaces.
        if (x1 - x0 <= 1e-6) return null;
        double phi = MeanFrictionAngle(model, x0, x1, yb);
        var (aMin, aMax, pMin, pMax) = st.WedgeAngleWindow(phi);
        double aMinR = aMin * Math.PI / 180;
        double aMaxR = aMax * Math.PI / 180;
        double pMinR = pMin * Math.PI / 180;
        double pMaxR = pMax * Math.PI / 180;
        if (aktifAci < aMinR - 1e-9 || aktifAci > aMaxR + 1e-9 || pasifAci < pMinR - 1e-9 || pasifAci > pMaxR + 1e-9)
            return null;
        double xAktif = yon > 0 ? x0 : x1;
        double xPasif = yon > 0 ? x1 : x0;
        if (!RayGroundIntersection(model, xAktif, yb, -yon, aktifAci, out double xa, out double ya)
            || !RayGroundIntersection(model, xPasif, yb, yon, pasifAci, out double xp, out double yp))
            return null;
        if (yon * (xa - xAktif) >= -1e-6 || yon * (xp - xPasif) <= 1e-6) return null;
        if (aktifAci <= pasifAci + 0.08726646259971647) return null;
        double yukseklik = ya - yp;
        if (yukseklik <= 0.05 * Math.Max(h, 1e-6) || yukseklik < 0.15 * (ya - yb)) return null;
        return SlipSurface.MakePolygonal(yon > 0
            ? new[] { new Pt(xa, ya), new Pt(x0, yb), new Pt(x1, yb), new Pt(xp, yp) }
            : new[] { new Pt(xp, yp), new Pt(x0, yb), new Pt(x1, yb), new Pt(xa, ya) });
    }

    private static void RefineWedgeCandidates(SlopeModel model, List<SearchCandidate> valid, SearchSettings st,
                                              AnalysisCase analysisCase, CohezyonTerimi term, List<string> messages)
    {
        // Only wedge surfaces that still have exactly four path points can be turned back into
        // parameters.
        var top = valid.Where(c => c.Generator == SurfaceGenerator.Wedge && c.Surface.Path is { Count: 4 })
                       .Take(st.RefineTopN).ToList();
        if (top.Count == 0) return;

        double yMax = model.GroundSurface.Points.Max(p => p.Y);
        double yMin = model.GroundSurface.Points.Min(p => p.Y);
        double h = Math.Max(yMax - yMin, 1e-6);
        var (sol, sag) = CandidateBounds(model);
        double genislik = Math.Max(sag - sol, 1e-6);
        // Bounds mirror the ranges used by WedgeSurfaces, so the climb cannot move a wedge outside
        // what the generator could produce.
        double x0Min = sol + genislik * 0.15;
        double x0Max = sol + genislik * 0.7;
        double x1Max = sag - genislik * 0.05;
        double ankrajAlt = yMin;
        foreach (var anchor in model.Anchors)
        {
            var uc = anchor.Tip();
            if (!double.IsNaN(uc.Y)) ankrajAlt = Math.Min(ankrajAlt, uc.Y);
        }
        double pay = Math.Max(1, 0.2 * Math.Max(0, yMin - ankrajAlt));
        double ybMin = Math.Min(yMin - h * 1.2, ankrajAlt - pay);
        double ybMax = yMin;
        int toplam = 0;
        double ilkFs = valid.Min(c => c.FactorOfSafety);

        foreach (var aday in top)
        {
            var p = aday.Surface.Path.Points;
            double yb = p[1].Y;
            double x0 = p[1].X;
            double x1 = p[2].X;
            // Angles are recovered from the four path points: the base runs from p[1] to p[2], and
            // the higher end is the active side (left for direction +1, right for −1).
            int yon = p[0].Y > p[3].Y ? 1 : -1;
            // Angles come from the rise over horizontal distance from each base corner. For −1 the
            // point order is mirrored, so the two values are swapped.
            double aktif = Math.Atan2(p[0].Y - yb, Math.Abs(x0 - p[0].X));
            double pasif = Math.Atan2(p[3].Y - yb, Math.Abs(p[3].X - x1));
            if (yon < 0) (aktif, pasif) = (pasif, aktif);
            double fs = aday.FactorOfSafety;
            double dy = h * 0.05;
            double dx = genislik * 0.01;
            // The angle step is in radians, like every angle passed to BuildWedge.
            double da = 0.03490658503988659;
            for (int adim = 0; adim < st.RefineMaxSteps; adim++)
            {
                var denemeler = new List<(double Yb, double X0, double X1, double Aktif, double Pasif)>
                {
                    (yb + dy, x0, x1, aktif, pasif),
                    (yb - dy, x0, x1, aktif, pasif),
                    (yb, x0 + dx, x1, aktif, pasif),
                    (yb, x0 - dx, x1, aktif, pasif),
                    (yb, x0, x1 + dx, aktif, pasif),
                    (yb, x0, x1 - dx, aktif, pasif),
                    (yb, x0, x1, aktif + da, pasif),
                    (yb, x0, x1, aktif - da, pasif),
                    (yb, x0, x1, aktif, pasif + da),
                    (yb, x0, x1, aktif, pasif - da),
                };
                var komsular = new List<(SlipSurface Surface, SurfaceGenerator Gen)>();
                var parametreler = new List<(double Yb, double X0, double X1, double Aktif, double Pasif)>();
                // Each trial changes one parameter. Trials out of range or rejected by BuildWedge
                // are dropped, and parametreler stays index-aligned with komsular.
                foreach (var d in denemeler)
                {
                    if (d.Yb < ybMin - 1e-9 || d.Yb > ybMax + 1e-9 || d.X0 < x0Min - 1e-9 || d.X0 > x0Max + 1e-9
                        || d.X1 > x1Max + 1e-9 || d.X1 <= d.X0) continue;
                    var kama = BuildWedge(model, d.Yb, d.X0, d.X1, d.Aktif, d.Pasif, h, st, yon);
                    if (kama != null)
                    {
                        komsular.Add((kama, SurfaceGenerator.Wedge));
                        parametreler.Add(d);
                    }
                }
                // When no trial is buildable, all steps are halved; the climb stops once the
                // horizontal step is below RefineMinimumStep.
                if (komsular.Count == 0)
                {
                    dy *= 0.5;
                    dx *= 0.5;
                    da *= 0.5;
                    if (dx < st.RefineMinimumStep) break;
                    continue;
                }

                var sonuc = EvaluateAll(model, komsular, analysisCase, term, st);
                toplam += komsular.Count;
                int enIyi = -1;
                for (int i = 0; i < sonuc.Length; i++)
                {
                    if (!sonuc[i].IsValid) continue;
                    valid.Add(sonuc[i]);
                    // Every valid trial is added to valid, but only a strictly lower factor moves
                    // the wedge.
                    if (sonuc[i].FactorOfSafety < fs - 1e-12
                        && (enIyi < 0 || sonuc[i].FactorOfSafety < sonuc[enIyi].FactorOfSafety))
                        enIyi = i;
                }
                if (enIyi >= 0 && enIyi < parametreler.Count)
                {
                    double kazanc = (fs - sonuc[enIyi].FactorOfSafety) / fs;
                    (yb, x0, x1, aktif, pasif) = parametreler[enIyi];
                    fs = sonuc[enIyi].FactorOfSafety;
                    if (kazanc < st.RefineTolerance) break;
                    continue;
                }
                dy *= 0.5;
                dx *= 0.5;
                da *= 0.5;
                if (dx < st.RefineMinimumStep) break;
            }
        }
        // Reports the counts with the lowest factor before and after.
        messages.Add(Ceviri.C(baa.bdm.Id(), top.Count, toplam, ilkFs, valid.Min(c => c.FactorOfSafety)));
    }

    /// <summary>Noktadan verilen açı ve yönde çıkan ışının zemin yüzeyini kestiği nokta.</summary>
    private static bool RayGroundIntersection(SlopeModel model, double x, double y, int yon, double aci,
                                              out double xKesim, out double yKesim)
    {
        // Marches 400 steps of the ground width / 400 along the ray. It reports the first crossing
        // from below ground to at or above ground, interpolated linearly, with y read back from
        // the ground line. Example: width 200 gives a step of 0.5.
        xKesim = 0;
        yKesim = 0;
        double cx = yon * Math.Cos(aci);
        double cy = Math.Sin(aci);
        // A near-vertical ray is rejected because it cannot advance in x.
        if (Math.Abs(cx) < 1e-9) return false;
        var zemin = model.GroundSurface;
        double ds = (zemin.MaxX - zemin.MinX) / 400;
        double onceki = y - zemin.YAt(x);
        for (int i = 1; i <= 400; i++)
        {
            double s = i * ds;
            double px = x + cx * s;
            double py = y + cy * s;
            // Leaving the ground's x-range before any crossing returns false.
            if (px < zemin.MinX || px > zemin.MaxX) return false;
            double fark = py - zemin.YAt(px);
            if (onceki < 0 && fark >= 0)
            {
                double t = onceki / (onceki - fark);
                xKesim = x + cx * (s - ds + ds * t);
                yKesim = zemin.YAt(xKesim);
                return true;
            }
            onceki = fark;
        }
        return false;
    }

    /// <summary>Dairenin alt yayı çizginin altına iniyor mu; inen bölümün yatay uzunluğu da verilir.</summary>
    private static bool ArcDipsBelow(SlipSurface yuzey, Polyline cizgi, double x0, double x1, out double temas)
    {
        // Samples 49 evenly spaced x and adds one step length for each sample where the arc is
        // below the line. Example: range 0..96 has a step of 2, so 10 samples below give a contact
        // of 20.
        temas = 0;
        double adim = (x1 - x0) / 48;
        bool iniyor = false;
        for (int i = 0; i <= 48; i++)
        {
            double x = x0 + i * adim;
            double yYay = CircleGeometry.LowerArcY(yuzey.CenterX, yuzey.CenterY, yuzey.Radius, x);
            if (double.IsNaN(yYay)) continue;
            double yCizgi = cizgi.YAt(x);
            if (!double.IsNaN(yCizgi) && yYay < yCizgi)
            {
                iniyor = true;
                temas += adim;
            }
        }
        return iniyor;
    }

    /// <summary>
    /// Overload without message output.
    /// </summary>
    private static Polyline? FixedZoneBoundary(SlopeModel model) => FixedZoneBoundary(model, null);

    /// <summary>Geçilemez sınırın zemin yüzeyinin yeterince altında kalan kısmı.</summary>
    private static Polyline? FixedZoneBoundary(SlopeModel model, List<string>? messages)
    {
        // Keeps only boundary samples lying at least enAzOrtu below the ground, taken at 161
        // evenly spaced x.
        var sinir = model.Profile.ImpenetrableBoundary;
        if (sinir == null || sinir.Count < 2) return null;
        var zemin = model.GroundSurface;
        double xMin = zemin.MinX;
        double xMax = zemin.MaxX;
        double yMax = zemin.Points.Max(p => p.Y);
        double yMin = zemin.Points.Min(p => p.Y);
        // The minimum cover is 5% of relief but at least 0.5. Example: a relief of 20 gives 1.0.
        double enAzOrtu = Math.Max((yMax - yMin) * 0.05, 0.5);
        var noktalar = new List<Pt>();
        int atlanan = 0;
        for (int i = 0; i <= 160; i++)
        {
            double x = xMin + (xMax - xMin) * i / 160.0;
            double y = sinir.YAt(x);
            if (double.IsNaN(y)) continue;
            if (zemin.YAt(x) - y >= enAzOrtu) noktalar.Add(new Pt(x, y));
            else atlanan++;
        }
        // Fewer than two kept points yield no boundary, which turns off composites and hard-zone
        // clipping.
        if (noktalar.Count < 2)
        {
            messages?.Add(baa.bdm.IE());
            return null;
        }
        if (atlanan > 0 && messages != null)
            messages.Add($"{baa.bdm.Ie()}{atlanan}{baa.bdm.IF()}{enAzOrtu.ToString(baa.bdm.cU())}{baa.bdm.If()}" + baa.bdm.IG());
        // The polyline is built from kept points only, so skipped stretches are bridged by
        // straight lines.
        return new Polyline(noktalar);
    }

    private static List<GridCell> GridMap(SearchCandidate[] results)
    {
        var enKucuk = new Dictionary<(double, double), double>();
        foreach (var c in results)
        {
            // Only valid centre-grid surfaces are mapped, keyed by centre rounded to six decimals
            // and keeping the lowest factor per centre.
            if (!c.IsValid || c.Generator != SurfaceGenerator.CenterGrid) continue;
            var anahtar = (Math.Round(c.Surface.CenterX, 6), Math.Round(c.Surface.CenterY, 6));
            if (!enKucuk.TryGetValue(anahtar, out double f) || c.FactorOfSafety < f)
                enKucuk[anahtar] = c.FactorOfSafety;
        }
        return enKucuk.Select(kv => new GridCell { CenterX = kv.Key.Item1, CenterY = kv.Key.Item2, MinimumFactor = kv.Value }).ToList();
    }

    /// <summary>Şev bölgesi çevresinde aday giriş/çıkış aralığı.</summary>
    private static (double, double) CandidateBounds(SlopeModel model)
    {
        var zemin = model.GroundSurface;
        double yMax = zemin.Points.Max(p => p.Y);
        double yMin = zemin.Points.Min(p => p.Y);
        double h = Math.Max(yMax - yMin, 1e-6);
        double renvefenSol = double.NaN;
        double renvefenSag = double.NaN;
        for (int r = 0; r + 1 < zemin.Points.Count; r++)
        {
            // A segment counts as part of the slope when its vertical change is at least 5% of
            // relief.
            if (Math.Abs(zemin.Points[r + 1].Y - zemin.Points[r].Y) < h * 0.05) continue;
            double a = Math.Min(zemin.Points[r].X, zemin.Points[r + 1].X);
            double b = Math.Max(zemin.Points[r].X, zemin.Points[r + 1].X);
            renvefenSol = double.IsNaN(renvefenSol) ? a : Math.Min(renvefenSol, a);
            renvefenSag = double.IsNaN(renvefenSag) ? b : Math.Max(renvefenSag, b);
        }
        // With no such segment, the full ground range is used.
        if (double.IsNaN(renvefenSol) || double.IsNaN(renvefenSag))
            return (zemin.MinX, zemin.MaxX);

        double derinlik = h;
        foreach (var anchor in model.Anchors)
            derinlik = Math.Max(derinlik, anchor.FreeLength + anchor.BondLength);
        foreach (var yapi in model.Profile.SupportedStructures)
            derinlik = Math.Max(derinlik, yMax - yapi.MinY);
        // Pads the slope range by max(3 × depth, 5), where depth covers relief, anchor lengths and
        // structure depth below the top; the result is clamped to the ground range. Example: slope
        // 40..60 and h 10 give (10, 90).
        double pay = Math.Max(derinlik * 3, 5);
        return (Math.Max(renvefenSol - pay, zemin.MinX), Math.Min(renvefenSag + pay, zemin.MaxX));
    }

    /// <summary>Yüzeyin alt ucu şevin en dik bölümünün topuğuna yakın mı.</summary>
    private static bool IsToeFailure(SlopeModel model, double xCikis, double xGiris)
    {
        var zemin = model.GroundSurface;
        double yMax = zemin.Points.Max(p => p.Y);
        double yMin = zemin.Points.Min(p => p.Y);
        double h = yMax - yMin;
        if (h < 1e-6) return false;
        double topukX = double.NaN;
        double enDik = 0;
        for (int r = 0; r + 1 < zemin.Points.Count; r++)
        {
            var a = zemin.Points[r];
            var b = zemin.Points[r + 1];
            double dx = Math.Abs(b.X - a.X);
            double dy = Math.Abs(b.Y - a.Y);
            // Segments with zero width or a rise under 5% of relief are ignored.
            if (dx < 1e-9 || dy < h * 0.05) continue;
            double egim = dy / dx;
            if (egim > enDik)
            {
                enDik = egim;
                // The toe is the lower end of the steepest segment.
                topukX = a.Y < b.Y ? a.X : b.X;
            }
        }
        if (double.IsNaN(topukX)) return false;
        // The lower of the two ends by ground elevation (the exit on ties) must lie within a
        // quarter of the relief from the toe.
        double altUc = zemin.YAt(xGiris) < zemin.YAt(xCikis) ? xGiris : xCikis;
        return Math.Abs(altUc - topukX) <= h * 0.25;
    }
}
