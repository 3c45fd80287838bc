/*
 * Builds the report content for a slope model. A surface search runs for the static case, and for
 * two more seismic cases when seismic loading is enabled. Each case's critical surface yields a
 * result row, a detailed solution and a section figure. The case with the lowest ratio of factor
 * of safety to required factor becomes governing, and its surface drives the overview figure, the
 * method comparison table and the cohesion-term information. Mechanism figures, surface counts and
 * notes come from the static search alone. All figures are written as PNG files into the given
 * directory while an optional callback receives progress fractions.
 */
using System.Globalization;

namespace Renvefen.Core.Uygulama;

/// <summary>Rapor içeriğini modelden ve arama sonucundan hazırlar.</summary>
public static class ReportAssembler
{
    /// <summary>
    /// Gives each generator a display name and an explanation. Any generator value not listed falls
    /// back to its enum name with an empty explanation, so a mechanism row still gets a name.
    /// </summary>
    private static (string Name, string Explanation) DescribeGenerator(SurfaceGenerator generator) => generator switch
    {
        SurfaceGenerator.EntryExit => (R.T.GenEntryExit.S, R.Pick(H.Ust1Gk2G1O2c10, H.UstkGkG2O2c52Ge)),
        SurfaceGenerator.CenterGrid => (R.T.GenCentreGrid.S, R.Pick(H.Ust11Gk2G1Ost8, H.Ustkk722Gsk5d1Ost8)),
        SurfaceGenerator.ThreePoint => (R.T.GenThreePoint.S, R.Pick(H.Ust12Gk2G1Ost0, H.Ustkk724Gsk5d1Ost0)),
        SurfaceGenerator.LayerTangent => (R.T.GenLayerTangent.S, R.Pick(H.Ust13Gk2G1O2c53, H.Ustkk723Gsk5d1O2c53)),
        SurfaceGenerator.Composite => (R.T.GenComposite.S, R.Pick(H.Ust14Gk2G1O81Ode, H.Ustkk725Gsk5d1O81Ode)),
        SurfaceGenerator.WeakLayer => (R.T.GenWeakLayer.S, R.Pick(H.Ust15Gk2G1O81O0c, H.Ustkk726Gsk5d1O81O0c)),
        SurfaceGenerator.Wedge => (R.T.GenWedge.S, R.Pick(H.Ust16Gk2G1Ost1, H.Ustkk727Gsk5d1Ost1)),
        SurfaceGenerator.Undermining => (R.T.GenUndermining.S, R.Pick(H.Ust17Gk2G1c19c1a, H.Ustkk728Gsk5d1c19c1a)),
        _ => (generator.ToString(), string.Empty),
    };

    /// <summary>
    /// The progress callback receives a fraction in 0..1 and a label. A null sensitivity, or one
    /// with no parameters, skips the sensitivity run. durumYuzeyleriTekSekil asks for the case
    /// surfaces to be overlaid on the overview figure, but only when seismic loading is enabled.
    /// </summary>
    public static ReportContent Build(SlopeModel model, SearchSettings settings, string figureDirectory, Action<double, string>? progress = null, SensitivitySettings? sensitivity = null, bool durumYuzeyleriTekSekil = false)
    {
        // Every later WriteAllBytes call needs this directory to exist. CreateDirectory does
        // nothing if it is already present.
        Directory.CreateDirectory(figureDirectory);
        var content = new ReportContent { Model = model, Solver = settings.Solver };

        // For the two Tbdy2018 solver choices, SelectedMethod keeps its default. Every other
        // choice is mapped to a single method.
        if (settings.Solver is not (SolverChoice.Tbdy2018 or SolverChoice.Tbdy2018Compromise))
        {
            content.SelectedMethod = SolverChoiceMap.ToMethod(settings.Solver);
        }

        // Statik + sismik üç durum; Türkçe isim raporda da kullanılır.
        var cases = new List<(string Name, AnalysisCase Case)>
        {
            (R.T.Static.S, AnalysisCase.Static),
        };

        // With seismic loading disabled, only the static case runs, so the loop below makes one
        // pass.
        if (model.Seismic.Enabled)
        {
            cases.Add((R.T.SeismicUp.S, AnalysisCase.SeismicPlusKv));
            cases.Add((R.T.SeismicDown.S, AnalysisCase.SeismicMinusKv));
        }

        // The static case is always first in cases, and this variable is assigned before the
        // critical-surface check. So only a missing governing candidate can cause the early return
        // further down.
        SearchResult? staticSearch = null;
        var caseSearches = new Dictionary<AnalysisCase, (string Name, SearchResult Search)>();
        var allSearches = new Dictionary<AnalysisCase, SearchResult>();
        SearchCandidate? governing = null;
        // Starting at MaxValue means the first case that has a critical surface always becomes
        // governing.
        var governingRatio = double.MaxValue;
        var layerNotes = new List<string>();
        // Adds one note per layer whose CuArtisiUygulanir flag is set. The note shows the layer
        // name and its effective value under the model settings, and the trailing text depends on
        // CuArtisiAyardan.
        foreach (var layer in model.Layers.Where(e => e.CuArtisiUygulanir))
        {
            layerNotes.Add(string.Format(CultureInfo.CurrentCulture, R.Pick(H.Kat1S2s0Cu3, H.Style1S2s0Cu3), layer.Name, layer.CuArtisiEtkin(model.Settings), layer.CuArtisiAyardan ? R.Pick(H.BuX30, H.BuX30X333) : R.Pick(H.Global2179X30, H.Global2179X30X333)));
        }

        for (var i = 0; i < cases.Count; i++)
        {
            var (name, analysisCase) = cases[i];
            // Spreads progress from 0.10 toward 0.55 across the cases. With three cases the
            // reported values are 0.10, 0.25 and 0.40; with one case it is 0.10.
            progress?.Invoke(0.10 + (0.45 * i / cases.Count), name + H.X25);

            var search = SurfaceSearch.Run(model, analysisCase, settings);
            // allSearches feeds the Kaplama calculation, and caseSearches also keeps each case's
            // display name for the overlay labels.
            allSearches[analysisCase] = search;
            caseSearches[analysisCase] = (name, search);
            if (analysisCase == AnalysisCase.Static)
            {
                staticSearch = search;
            }

            // Each search warning is prefixed with the case name and added to layerNotes. The same
            // texts are skipped later when the static search's messages are copied, so they do not
            // appear twice.
            if (!string.IsNullOrEmpty(search.GleCozulemeyenUyari))
            {
                layerNotes.Add(name + UzunIbareler.Tr1Bu215 + search.GleCozulemeyenUyari);
            }

            if (!string.IsNullOrEmpty(search.AileKiyasUyarisi))
            {
                layerNotes.Add(name + UzunIbareler.Tr1Bu215 + search.AileKiyasUyarisi);
            }

            if (!string.IsNullOrEmpty(search.NegatifNormalUyarisi))
            {
                layerNotes.Add(name + UzunIbareler.Tr1Bu215 + search.NegatifNormalUyarisi);
            }

            // A case with no critical surface gets only a note. It adds no result row, no detail
            // and no figure, and it cannot become governing.
            if (search.Critical is null)
            {
                content.Notes.Add(name + UzunIbareler.NotKayma);
                continue;
            }

            var critical = search.Critical;
            // The detailed solution for the critical surface supplies the slice count for the row
            // and is stored under the case name.
            var criticalDetail = Tbdy2018Solver.SolveAuto(model, critical.Surface, analysisCase, model.Settings.KohezyonTerimi);
            var sliceSet = Slicer.Build(model, critical.Surface);
            // Boundary-contact warnings go to position 0, ahead of earlier notes. A later case's
            // warning therefore ends up above an earlier one's.
            if (ModelSiniri.Degiyor(model, critical.Surface, critical.XEntry, critical.XExit, out var sinirDetayi))
            {
                layerNotes.Insert(0, name + ModelSiniri.S2d5F + ModelSiniri.Uyari + ModelSiniri.Gk2Fr + sinirDetayi + ModelSiniri.NokDig);
            }

            var required = model.Settings.RequiredFactorFor(analysisCase);
            content.Cases.Add(new ReportCaseResult
            {
                Name = name,
                Case = analysisCase,
                FactorOfSafety = critical.FactorOfSafety,
                RequiredFactor = required,
                Generator = critical.Generator,
                XEntry = critical.XEntry,
                XExit = critical.XExit,
                MaxDepth = critical.MaxDepth,
                SliceCount = criticalDetail.SliceResults.Count,
                IsPolygonal = critical.Surface.Kind == SurfaceKind.Polygonal,
            });
            content.CaseDetails[name] = criticalDetail;

            // Adding the loop index to the file name gives each case its own figure file.
            var caseFigure = Path.Combine(figureDirectory, UzunIbareler.Tr1Fig01pn1Png + i + UzunIbareler.Tr1Png);
            File.WriteAllBytes(caseFigure, SectionFigure.Render(model, new FigureOptions
            {
                Width = 1400,
                Height = 780,
                Critical = critical.Surface,
                Slices = sliceSet,
            }));
            content.CaseFigures[name] = caseFigure;

            // Compares cases by margin, not by raw factor. For example, a factor of 1.2 with 1.5
            // required gives 0.8, which governs over 1.1 with 1.1 required (ratio 1.0). The 1e-9
            // floor avoids dividing by zero. The strict comparison means that on a tie, the
            // earlier case, static first, stays governing.
            var ratio = critical.FactorOfSafety / Math.Max(required, 1e-9);
            if (ratio < governingRatio)
            {
                governingRatio = ratio;
                governing = critical;
            }
        }

        // Layer, warning and boundary notes are placed before the no-slip notes added during the
        // loop.
        content.Notes.InsertRange(0, layerNotes);

        var kaplama = model.Kaplama;
        // The Kaplama calculation runs before the early return, so its rows appear even when no
        // case found a critical surface.
        if (kaplama is not null && kaplama.Etkin)
        {
            progress?.Invoke(0.58, R.T.KaplamaProgress.S);
            var sonuc = RenvefenKaplama.Hesapla(model, kaplama, settings, allSearches);
            content.KaplamaSatirlari.AddRange(RenvefenKaplama.RaporSatirlari(sonuc));
            content.SaglanmayanTahkikler.AddRange(ReportBuilder.KaplamaSaglanmayanlar(sonuc));
        }

        if (staticSearch is null || governing is null)
        {
            return content;
        }

        progress?.Invoke(0.6, R.T.SummaryFigures.S);
        var overviewFigure = Path.Combine(figureDirectory, R.T.OverviewPng.S);
        // Overlaying case surfaces needs seismic loading enabled and more than one searched case.
        if (durumYuzeyleriTekSekil && model.Seismic.Enabled && caseSearches.Count > 1)
        {
            content.DurumYuzeyleri.AddRange(RenvefenDurumGosterimi.Yuzeyler(model, model.Settings.RequiredFactorFor, caseSearches.TryGetValue(AnalysisCase.Static, out var c1) ? c1.Search : null, caseSearches.TryGetValue(AnalysisCase.SeismicPlusKv, out var c2) ? c2.Search : null, caseSearches.TryGetValue(AnalysisCase.SeismicMinusKv, out var c3) ? c3.Search : null, durum => caseSearches.TryGetValue(durum, out var taranan) ? taranan.Name : durum.ToString()));
            // Fewer than two overlay surfaces are discarded, so the overview then draws no overlay
            // at all.
            if (content.DurumYuzeyleri.Count < 2)
            {
                content.DurumYuzeyleri.Clear();
            }
        }

        // Trial surfaces always come from the static search, but the highlighted critical surface
        // is the governing one, which may belong to a seismic case.
        File.WriteAllBytes(overviewFigure, SectionFigure.Render(model, new FigureOptions
        {
            Width = 1600,
            Height = 900,
            Trials = staticSearch.Reported.Select(e => e.Surface).ToList(),
            Critical = governing.Surface,
            Slices = Slicer.Build(model, governing.Surface),
            DurumYuzeyleri = content.DurumYuzeyleri.Count > 0 ? content.DurumYuzeyleri : null,
        }));
        content.OverviewFigurePath = overviewFigure;

        // The groundwater figure needs at least two water-level points. It is drawn from the model
        // alone, without surfaces.
        if (model.Water.Enabled && model.Water.Level.Count >= 2)
        {
            progress?.Invoke(0.62, R.T.GroundwaterFigures.S);
            var waterFigure = Path.Combine(figureDirectory, R.T.GroundwaterPng.S);
            File.WriteAllBytes(waterFigure, SectionFigure.Render(model, new FigureOptions
            {
                Width = 1600,
                Height = 900,
            }));
            content.WaterFigurePath = waterFigure;
        }

        progress?.Invoke(0.7, R.T.MechFigures.S);
        // Groups the static search's reported surfaces by generator, keeping the lowest-factor
        // surface and the surface count for each. Sorting ascending puts the overall minimum at
        // index 0.
        var mechanisms = staticSearch.Reported
            .GroupBy(e => e.Generator)
            .Select(e => (Generator: e.Key, Best: e.OrderBy(x => x.FactorOfSafety).First(), Count: e.Count()))
            .OrderBy(e => e.Best.FactorOfSafety)
            .ToList();
        // This is the static minimum factor, not the governing ratio. It is NaN only when there
        // are no mechanisms, in which case the loop below does not run.
        var governingSf = mechanisms.Count > 0 ? mechanisms[0].Best.FactorOfSafety : double.NaN;

        var mechIndex = 0;
        foreach (var mechanism in mechanisms)
        {
            var (name, description) = DescribeGenerator(mechanism.Generator);
            // File numbers follow the sorted order, so the mechanism file numbered 0 holds the
            // lowest factor.
            var figurePath = Path.Combine(figureDirectory, UzunIbareler.Tr2Mech0pn1Png + mechIndex + UzunIbareler.Tr1Png);
            File.WriteAllBytes(figurePath, SectionFigure.Render(model, new FigureOptions
            {
                Width = 1400,
                Height = 780,
                Trials = staticSearch.Reported.Where(e => e.Generator == mechanism.Generator).Select(e => e.Surface).ToList(),
                Critical = mechanism.Best.Surface,
                Slices = Slicer.Build(model, mechanism.Best.Surface),
            }));
            // IsGoverning uses a 1e-9 tolerance, so several generators that tie at the minimum are
            // all marked as governing.
            content.Mechanisms.Add(new ReportMechanism
            {
                Generator = mechanism.Generator,
                Name = name,
                Description = description,
                SurfaceCount = mechanism.Count,
                MinimumFactor = mechanism.Best.FactorOfSafety,
                XEntry = mechanism.Best.XEntry,
                XExit = mechanism.Best.XExit,
                MaxDepth = mechanism.Best.MaxDepth,
                IsPolygonal = mechanism.Best.Surface.Kind == SurfaceKind.Polygonal,
                FigurePath = figurePath,
                IsGoverning = Math.Abs(mechanism.Best.FactorOfSafety - governingSf) < 1e-9,
            });
            mechIndex++;
        }

        progress?.Invoke(0.85, R.T.MethodsProgress.S);
        // These slices on the governing surface are shared by every comparison solver, the
        // cohesion-term calculation, its warning and the slice-angle explanation.
        var slices = Slicer.Build(model, governing.Surface);
        (LimitEquilibriumMethod Method, string Label, string Equilibrium)[] methodHares =
        [
            (LimitEquilibriumMethod.Fellenius, H.Ust2Gk0X400b33aXsizShe0b, R.T.EqMoment.S),
            (LimitEquilibriumMethod.BishopSimplified, R.T.MethodBishop.S, R.T.EqMoment.S),
            (LimitEquilibriumMethod.JanbuSimplified, R.T.MethodJanbuSimple.S, R.T.EqForce.S),
            (LimitEquilibriumMethod.JanbuCorrected, R.T.MethodJanbuCorrected.S, R.T.EqForceCorrected.S),
            (LimitEquilibriumMethod.Spencer, H.Action1Abv4Xsm0gm, R.T.EqBoth.S),
            (LimitEquilibriumMethod.MorgensternPrice, H.Action21650XshSehir, R.T.EqBoth.S),
            (LimitEquilibriumMethod.CorpsOfEngineers, H.Llp3X20ddh, R.T.EqForce.S),
            (LimitEquilibriumMethod.LoweKarafiath, H.Action414X150x8e7XsimXstXen, R.T.EqForce.S),
        ];
        // True for a polygonal surface without a defined moment centre. It only changes the note
        // shown when Fellenius or Bishop returns NaN.
        var gucluTabanliDelta = governing.Surface.Kind == SurfaceKind.Polygonal && !governing.Surface.MomentCentreDefined;
        var gleSettings = new GleSettings { MinimumMAlpha = model.Settings.MinimumMAlpha };
        foreach (var (method, label, equilibrium) in methodHares)
        {
            // Ayarlarda gizlenmiş bir çözücü rapora da alınmaz.
            if (AppOptions.IsVisible(method))
            {
                var gle = GleSolver.Solve(model, slices, governing.Surface, AnalysisCase.Static, method, gleSettings);
                var adim1 = method is LimitEquilibriumMethod.Fellenius or LimitEquilibriumMethod.BishopSimplified;
                var sonlu = !double.IsNaN(gle.FactorOfSafety);
                // Picks the note for each method. A finite, converged factor gives the converged
                // text, and a finite but unconverged factor gives a second text. A NaN factor from
                // Fellenius or Bishop on a polygonal surface without a moment centre gives a
                // third. Any other NaN gives the not-converged text, with the solver message
                // appended unless it is empty or starts with "DomainNote.".
                var gorunur = sonlu && gle.Converged
                    ? R.T.Converged.S
                    : sonlu
                        ? R.Pick(H.Kgm15x35x0m, H.Kgm15x35x0mGk1)
                        : gucluTabanliDelta && adim1
                            ? R.Pick(H.Llpb7haKgzX36e7Bu1, H.LlpKgzX36e7Bu1)
                            : R.T.NotConverged.S + (gle.Message.Length > 0 && !gle.Message.StartsWith("DomainNote.", StringComparison.Ordinal) ? H.Ust1x3e240 + gle.Message : string.Empty);

                content.Methods.Add(new ReportMethodRow { Method = label, Key = method, Equilibrium = equilibrium, FactorOfSafety = gle.FactorOfSafety, Note = gorunur });
            }
        }

        var kohezyonBilgisi = KohezyonTerimiBilgisi.KlasikBishopGk(model, governing.Surface, slices, AnalysisCase.Static);
        // The extra information row is added only when at least one method row exists and the
        // value is finite. Flagging it as Info keeps it out of the all-NaN check below.
        if (content.Methods.Count > 0 && double.IsFinite(kohezyonBilgisi))
        {
            content.Methods.Add(new ReportMethodRow { Method = KohezyonTerimiBilgisi.KlasikBishopAd, Key = null, Equilibrium = R.T.EqMoment.S, FactorOfSafety = kohezyonBilgisi, Note = KohezyonTerimiBilgisi.KlasikBishopNot, Info = true });
        }

        content.CohesionTermWarning = KohezyonTerimiBilgisi.Uyari(slices, governing.Surface, model.Settings.KohezyonTerimi);

        if (content.Methods.Count > 0)
        {
            // Tüm karşılaştırmalı dengeler sonuçsuz kalınca bir açıklama gerekiyor.
            if (content.Methods.Where(e => !e.Info).All(e => double.IsNaN(e.FactorOfSafety)))
            {
                // Uses the largest absolute slice base angle, or 0 when there are no slices. At 70
                // degrees or more, the explanation is formatted with that angle and MinimumMAlpha;
                // below that, a fixed text is used.
                var maxSliceAngle = slices.Slices.Count > 0 ? slices.Slices.Max(e => Math.Abs(e.AlphaDeg)) : 0.0;
                content.MethodsExplanation = maxSliceAngle >= 70.0
                    ? string.Format(CultureInfo.CurrentCulture, R.Pick(H.LlpTabanla, H.LlpTabanla46X275Mde4), maxSliceAngle, model.Settings.MinimumMAlpha)
                    : R.Pick(H.Sonuc1T1, H.Sonuc1TTr1);
            }
        }

        // Splits the static surfaces into toe and other failures. A group with no surfaces gets a
        // NaN minimum factor.
        var toeCandidates = staticSearch.Reported.Where(e => e.IsToeFailure).ToList();
        var globalCandidates = staticSearch.Reported.Where(e => !e.IsToeFailure).ToList();
        content.ToeSurfaceCount = toeCandidates.Count;
        content.GlobalSurfaceCount = globalCandidates.Count;
        content.ToeFailureFactor = toeCandidates.Count > 0 ? toeCandidates.Min(e => e.FactorOfSafety) : double.NaN;
        content.GlobalFailureFactor = globalCandidates.Count > 0 ? globalCandidates.Min(e => e.FactorOfSafety) : double.NaN;

        // Both counts use the same format string.
        content.SearchSummary.Add((R.T.GeneratedSurfaces.S, staticSearch.TotalGenerated.ToString(H.Range1X)));
        content.SearchSummary.Add((R.T.ValidSurfaces.S, staticSearch.TotalValid.ToString(H.Range1X)));
        content.SearchSummary.Add((R.T.MechanismCount.S, mechanisms.Count.ToString()));
        if (model.Settings.KohezyonTerimi == CohezyonTerimi.KlasikBishop)
        {
            content.SearchSummary.Add((Ceviri.C(H.Ust2Msk12x32x724e, []), Ceviri.C(H.Taban1Ce2Gk2Fr, [])));
        }

        // Skips the three warnings already added to the notes with the case-name prefix, so only
        // the remaining static messages are added here.
        foreach (var msg in staticSearch.Messages)
        {
            if (msg == staticSearch.GleCozulemeyenUyari)
            {
                continue;
            }

            if (msg == staticSearch.AileKiyasUyarisi)
            {
                continue;
            }

            if (msg == staticSearch.NegatifNormalUyarisi)
            {
                continue;
            }

            content.Notes.Add(msg);
        }

        if (sensitivity is not null && sensitivity.Parameters.Count > 0)
        {
            progress?.Invoke(0.9, R.T.Comparison.S);
            // Runs the sensitivity analysis on the static case only. Its inner progress p is
            // mapped onto 0.9..0.99; for example, p = 0.5 reports 0.945.
            content.Sensitivity = SensitivityAnalysis.Run(model, settings, sensitivity, AnalysisCase.Static, (p, m) => progress?.Invoke(0.9 + (p * 0.09), R.T.SensComparison.S + m));
        }

        // The early return leaves CaseDetails non-empty here, so this takes the first case detail
        // from the dictionary's enumeration.
        content.CriticalDetail = content.CaseDetails.Values.FirstOrDefault();
        progress?.Invoke(1.0, R.T.Done.S);
        return content;
    }
}
