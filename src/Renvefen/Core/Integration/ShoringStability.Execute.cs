/*
 * Runs the overall stability check of a shoring/retaining section. BuildModel first turns the
 * request into a region model (segments or the drawn wall profile, water, materials, region
 * assignments, supports, line loads). Execute then solves the static case, plus the ±kv seismic
 * cases when seismic loading is on, for each case taking a TBDY result and, in wall density mode,
 * a Spencer wall result that replaces it when it finds a critical surface. The case with the
 * smallest ratio of factor to required factor governs. Every case is then re-sliced and re-solved
 * for its details, and the result is packed from them. Cancellation is checked before building and
 * before each case.
 */
using System.Globalization;
using Renvefen.Core.Uygulama;

namespace Renvefen.Core.Integration;

public static partial class ShoringStability
{
    /// <summary>
    /// İksa/istinat kesitinin genel stabilitesi: istekten (çizgiler ya da duvar geometrisi,
    /// malzemeler, atamalar, destekler, yükler) bölge modelini kurar; her yük durumu için TBDY 2018
    /// aramasını, duvar yoğunluğunda Spencer duvar aramasını, elle verilen yüzeyde yalnız o yüzeyi
    /// çözer ve gerekli güvenliğe oranı en küçük durumu belirleyici sayar.
    /// </summary>
    private static ShoringStabilityResult Execute(ShoringStabilityRequest istek, List<string> tani)
    {
        istek.Iptal.ThrowIfCancellationRequested();
        // BuildModel appends to tani and sets neden; a null model ends the run with a Failure
        // result that carries that reason.
        var model = BuildModel(istek, tani, out string neden);
        if (model == null)
            return Failure(neden, tani);
        // No explicit segments means the model was drawn from the wall geometry; WallToeY is
        // reported only in that case.
        bool geometriden = istek.Segments.Count == 0;

        // 3) Load cases and searches.
        var vakalar = new List<AnalysisCase> { AnalysisCase.Static };
        // This gives one case, or three with seismic loading; static is always first.
        if (model.Seismic.Enabled)
        {
            vakalar.Add(AnalysisCase.SeismicPlusKv);
            vakalar.Add(AnalysisCase.SeismicMinusKv);
        }
        // A manual circle, or a manual surface of at least two points, replaces every search with
        // the analysis of that surface alone.
        bool elle = istek.ElleVerilenCember.HasValue || istek.ElleVerilenYuzey is { Count: >= 2 };
        bool duvarMi = DuvarYogunlugu(istek.Settings);
        var tbdySonuc = new Dictionary<AnalysisCase, SearchResult>();
        var sonuclar = new Dictionary<AnalysisCase, SearchResult>();
        var spencerSonuc = new Dictionary<AnalysisCase, SearchResult>();
        var kritikler = new List<SearchCandidate>();
        for (int i = 0; i < vakalar.Count; i++)
        {
            var vaka = vakalar[i];
            istek.Iptal.ThrowIfCancellationRequested();
            SearchResult tbdy;
            if (elle)
                tbdy = AileAnalizi(model, vaka, istek, tani, duvarMi);
            else if (istek.SabitAdaylar is { Count: > 0 } sabit)
                tbdy = Spencer(model, vaka, istek, sabit, false);
            else
                tbdy = SurfaceSearch.Run(model, vaka, TbdyArama(model, istek, istek.Ilerleme, vaka, vakalar.Count, 0));
            // The TBDY result is kept even when the wall result replaces it, because the Tbdy*
            // result fields are built from it.
            tbdySonuc[vaka] = tbdy;
            SearchResult secilen = tbdy;
            if (duvarMi && !elle)
            {
                var duvarSonuc = istek.SabitAdaylar is { Count: > 0 } sabit2
                    ? Spencer(model, vaka, istek, sabit2, true)
                    : SurfaceSearch.Run(model, vaka, DuvarArama(model, istek, istek.Ilerleme, vaka, vakalar.Count, 1));
                // TbdyYedegi gets both results and may return an adjusted wall result; that value
                // is both stored and offered for selection.
                duvarSonuc = TbdyYedegi(model, vaka, istek, duvarSonuc, tbdy, tani);
                spencerSonuc[vaka] = duvarSonuc;
                // The wall result wins only when it found a critical surface; otherwise the TBDY
                // result stays.
                if (duvarSonuc.Critical != null)
                    secilen = duvarSonuc;
            }
            sonuclar[vaka] = secilen;
            KritikAdaylariEkle(kritikler, secilen);
            // Messages are added to tani once each, even when several cases report the same text.
            foreach (string mesaj in secilen.Messages)
                if (!tani.Contains(mesaj)) tani.Add(mesaj);
        }
        istek.Ilerleme?.Invoke(1.0, Diagnostics.Pick("tamamlandı", "done"));

        // 4) The governing case has the lowest factor relative to its required factor.
        AnalysisCase? belirleyen = null;
        double enOran = double.PositiveInfinity;
        foreach (var kv in sonuclar)
        {
            // A case without a critical surface, or with a non-finite factor, cannot govern.
            if (kv.Value.Critical is not { } c || !double.IsFinite(c.FactorOfSafety)) continue;
            // For example, static FS 1.35 / required 1.5 = 0.90 and seismic FS 1.15 / required 1.1
            // ≈ 1.05, so static governs even though its factor is higher. The 1e-9 floor avoids
            // division by zero, and the strict < keeps the case met first on a tie.
            double oran = c.FactorOfSafety / Math.Max(model.Settings.RequiredFactorFor(kv.Key), 1e-9);
            if (oran < enOran) { enOran = oran; belirleyen = kv.Key; }
        }
        // Factor per case key, NaN where a case found no surface.
        var tumDurumlar = sonuclar.ToDictionary(kv => Anahtar(kv.Key), kv => kv.Value.Critical?.FactorOfSafety ?? double.NaN);
        var tbdyDurumlar = tbdySonuc.ToDictionary(kv => Anahtar(kv.Key), kv => kv.Value.Critical?.FactorOfSafety ?? double.NaN);
        // The failure result still carries the per-case factors and diagnostics.
        if (belirleyen is not { } bv)
        {
            return new ShoringStabilityResult
            {
                Success = false,
                Message = Diagnostics.Pick("Geçerli kayma yüzeyi bulunamadı.", "No valid slip surface was found."),
                AllCases = tumDurumlar,
                TbdyAllCases = tbdyDurumlar,
                Diagnostics = tani,
            };
        }

        // bv exists in both dictionaries because every case was written to both in the loop.
        var sonuc = sonuclar[bv];
        var kritik = sonuc.Critical!;
        var tbdyKritik = tbdySonuc[bv].Critical;
        double gerekli = model.Settings.RequiredFactorFor(bv);
        // yer gets the place where the governing surface meets the model boundary; it is reported
        // only when degiyor is true.
        bool degiyor = ModelSiniri.Degiyor(model, kritik.Surface, kritik.XEntry, kritik.XExit, out string yer);
        bool tbdyDegiyor = tbdyKritik != null && ModelSiniri.Degiyor(model, tbdyKritik.Surface, tbdyKritik.XEntry, tbdyKritik.XExit, out _);
        // Every case is detailed the way the governing one is: the slices and methods of its own
        // critical surface, its verdict and its search counts. The result shows the governing
        // case's detail.
        var detaylar = new Dictionary<string, CaseDetail>();
        foreach (var kv in sonuclar)
        {
            var c = kv.Value.Critical;
            var t = tbdySonuc[kv.Key].Critical;
            double req = model.Settings.RequiredFactorFor(kv.Key);
            // The critical surface is sliced again; when slicing is not valid, both the slice list
            // and the method list stay empty.
            var set = c != null ? Slicer.Build(model, c.Surface) : null;
            bool gecerli = set is { IsValid: true };
            // Per-slice terms of the critical surface come from the TBDY 2018 solver on that surface.
            var ayrinti = gecerli ? Tbdy2018Solver.SolveAuto(model, c!.Surface, kv.Key).SliceResults : Array.Empty<SliceResult>();
            var dilimler = gecerli
                ? set!.Slices.Select((s, i) => new SliceGeometry
                {
                    Number = s.Number, X1 = s.X1, X2 = s.X2, YTopLeft = s.YTopLeft, YTopRight = s.YTopRight,
                    YBaseLeft = s.YBaseLeft, YBaseRight = s.YBaseRight, Weight = s.SoilWeight + s.SurchargeWeight,
                    AlphaRad = s.AlphaRad, Cohesion = s.Cohesion, TanPhi = s.TanPhi, PoreWaterPressure = s.PoreWaterPressure,
                    BaseLength = i < ayrinti.Count ? ayrinti[i].BaseLength : 0, MAlpha = i < ayrinti.Count ? ayrinti[i].MAlpha : 0,
                    DrivingForce = i < ayrinti.Count ? ayrinti[i].DrivingForce : 0, ResistingForce = i < ayrinti.Count ? ayrinti[i].ResistingForce : 0,
                }).ToList()
                : new List<SliceGeometry>();
            var yontemler = new List<MethodResult>();
            if (gecerli)
            {
                // Each limit-equilibrium method is solved on the same slices; a row counts as
                // applicable only if it converged with a finite factor.
                foreach (var g in GleSolver.SolveAll(model, set!, c!.Surface, kv.Key, SpencerAyari(model, false)))
                    yontemler.Add(new MethodResult
                    {
                        Method = GleSolver.NameOf(g.Method), Equilibrium = GleSolver.EquilibriumOf(g.Method),
                        Converged = g.Converged, FactorOfSafety = g.FactorOfSafety,
                        Applicable = g.Converged && double.IsFinite(g.FactorOfSafety),
                    });
            }
            // Spencer is named only when this case's chosen result is the very object the wall
            // search returned, which is what selection stored in sonuclar.
            string yontemAdi = duvarMi && spencerSonuc.ContainsKey(kv.Key) && ReferenceEquals(kv.Value, spencerSonuc[kv.Key])
                ? GleSolver.NameOf(LimitEquilibriumMethod.Spencer)
                : "TBDY 2018";
            // Object initializers run in written order, so Degiyor fills yerC in
            // TouchesModelBoundary before ModelBoundaryPlace reads it; swapping those two lines
            // would leave the place empty.
            string yerC = string.Empty;
            detaylar[Anahtar(kv.Key)] = new CaseDetail
            {
                Case = Anahtar(kv.Key),
                GoverningMethod = yontemAdi,
                TbdyFactorOfSafety = t?.FactorOfSafety ?? double.NaN,
                TbdyCriticalSurface = t != null ? Parca(t.Surface, t.XEntry, t.XExit, 0.25, 600) : new List<(double, double)>(),
                TouchesModelBoundary = c != null && ModelSiniri.Degiyor(model, c.Surface, c.XEntry, c.XExit, out yerC),
                ModelBoundaryPlace = yerC,
                FactorOfSafety = c?.FactorOfSafety ?? double.NaN,
                RequiredFactor = req,
                Passed = c != null && c.FactorOfSafety >= req - 1e-9,
                XEntry = c?.XEntry ?? double.NaN,
                XExit = c?.XExit ?? double.NaN,
                Generator = c?.Generator.ToString() ?? string.Empty,
                SliceCount = c?.SliceCount ?? 0,
                TotalGenerated = kv.Value.TotalGenerated,
                TotalValid = kv.Value.TotalValid,
                CriticalSurface = c != null ? Parca(c.Surface, c.XEntry, c.XExit, 0.25, 600) : new List<(double, double)>(),
                AllSurfaces = kv.Value.Best.Where(b => b.IsValid && double.IsFinite(b.FactorOfSafety)).Take(50)
                    .Select(b => (b.FactorOfSafety, (IReadOnlyList<(double X, double Y)>)Parca(b.Surface, b.XEntry, b.XExit, 0.5, 200))).ToList(),
                Slices = dilimler,
                MethodResults = yontemler,
            };
        }
        // The top-level surface, slices and methods are reused from the governing case's detail,
        // so they match CaseDetails.
        var yd = detaylar[Anahtar(bv)];

        return new ShoringStabilityResult
        {
            Success = true,
            Message = string.Format(CultureInfo.CurrentCulture, Diagnostics.Pick("{0}: GS = {1:0.000} (gerekli {2:0.00})", "{0}: FS = {1:0.000} (required {2:0.00})"),
                Etiket(bv), kritik.FactorOfSafety, gerekli),
            FactorOfSafety = kritik.FactorOfSafety,
            GoverningMethod = yd.GoverningMethod,
            TbdyFactorOfSafety = tbdyKritik?.FactorOfSafety ?? double.NaN,
            TbdyCriticalSurface = tbdyKritik != null ? Parca(tbdyKritik.Surface, tbdyKritik.XEntry, tbdyKritik.XExit, 0.25, 600) : new List<(double, double)>(),
            TbdyTouchesModelBoundary = tbdyDegiyor,
            TbdyAllCases = tbdyDurumlar,
            TouchesModelBoundary = degiyor,
            ModelBoundaryPlace = degiyor ? yer : string.Empty,
            ModelBoundaryWarning = degiyor ? ModelSiniri.Uyari : string.Empty,
            GoverningCase = Anahtar(bv),
            RequiredFactor = gerekli,
            Passed = kritik.FactorOfSafety >= gerekli - 1e-9,
            XEntry = kritik.XEntry,
            XExit = kritik.XExit,
            MaxDepth = kritik.MaxDepth,
            SliceCount = kritik.SliceCount,
            Generator = kritik.Generator.ToString(),
            WallToeY = geometriden ? istek.Geometry.WallToeY : double.NaN,
            ActiveAnchorCount = model.Anchors.Count(a => a.Active),
            InfiniteSlopeFactor = sonuc.InfiniteSlopeFactor,
            BestPerGenerator = sonuc.BestPerGenerator.ToDictionary(kv => kv.Key.ToString(), kv => kv.Value),
            TotalGenerated = sonuc.TotalGenerated,
            TotalValid = sonuc.TotalValid,
            CriticalSurface = yd.CriticalSurface,
            AllSurfaces = yd.AllSurfaces,
            Slices = yd.Slices,
            MethodResults = yd.MethodResults,
            CaseDetails = detaylar,
            AllCases = tumDurumlar,
            Diagnostics = tani,
            KritikAdaylar = kritikler,
        };
    }

    /// <summary>
    /// İstekten (çizgiler ya da duvar geometrisi, malzemeler, atamalar, destekler, yükler) bölge
    /// modelini kurar; kurulamazsa null döner ve nedeni <paramref name="neden"/>'e yazar.
    /// </summary>
    public static SlopeModel? BuildModel(ShoringStabilityRequest istek, List<string> tani, out string neden)
    {
        neden = string.Empty;
        // Adapter warnings come first in the diagnostics, before anything the build adds.
        tani.AddRange(istek.AdapterWarnings);
        var state = new WorkspaceState();

        // 1) Geometry: explicit segments win; otherwise the wall geometry is drawn.
        var segmentler = new List<DxfSegment>();
        var su = new List<(Pt, Pt)>();
        // Explicit segments win; the wall geometry is drawn only when none are given.
        bool geometriden = istek.Segments.Count == 0;
        double ustKot = double.NaN;
        if (!geometriden)
        {
            foreach (var s in istek.Segments)
            {
                // Water lines go to a separate list, Ignored segments are dropped, and every other
                // role goes in as plain geometry; Boundary is the default handed to Enum.
                var rol = Enum(s.Role, SegmentRole.Boundary);
                if (rol is SegmentRole.Water or SegmentRole.WaterTable)
                    su.Add((new Pt(s.X1, s.Y1), new Pt(s.X2, s.Y2)));
                else if (rol is not SegmentRole.Ignored)
                    segmentler.Add(new DxfSegment(s.X1, s.Y1, s.X2, s.Y2, "GEOMETRY"));
            }
        }
        else
        {
            (_, _, _, ustKot) = ProfilCiz(istek.Geometry, segmentler, su, tani);
        }
        // Geometry is added before water, so the water segments take the indices after it.
        state.AddFromDxf(segmentler, 1.0, 0.0, 0.0);
        if (su.Count > 0)
        {
            // Only the newly added water segments get their role set, e.g. 12 existing plus 2
            // water → indices 12 and 13.
            int ilk = state.Segments.Count;
            state.AddSegments(su.Select(w => new DrawingSegment(w.Item1.X, w.Item1.Y, w.Item2.X, w.Item2.Y, SegmentRole.Water)), "Su");
            state.SetRole(Enumerable.Range(ilk, state.Segments.Count - ilk), SegmentRole.Water, "Su");
        }
        // Without a closed region there is nothing to assign materials to, so the build stops here
        // with a reason.
        if (state.Graph == null || state.Graph.Regions.Count == 0)
        {
            neden = Diagnostics.Pick("Kesitte kapalı bölge oluşmadı.", "The section forms no closed region.");
            return null;
        }

        // 2) Materials, settings and region assignments.
        foreach (var m in istek.Materials)
        {
            // Materials are numbered from 1 in request order.
            state.Materials.Add(new SoilLayer
            {
                Number = state.Materials.Count + 1,
                Name = m.Name,
                Kind = Enum(m.Kind, MaterialKind.Soil),
                UnitWeight = m.UnitWeight,
                SaturatedUnitWeight = m.SaturatedUnitWeight,
                Cohesion = m.Cohesion,
                FrictionAngle = m.FrictionAngle,
                UndrainedShearStrength = m.UndrainedShearStrength,
                StrengthModel = Enum(m.StrengthModel, StrengthModel.MohrCoulomb),
                UndrainedStrengthIncrease = m.UndrainedStrengthIncrease,
                IsImpenetrable = m.IsImpenetrable,
            });
        }
        var spec = istek.Settings;
        state.Seismic.Enabled = spec.SeismicEnabled;
        state.Seismic.Sds = spec.Sds;
        state.Seismic.St = spec.St;
        state.Seismic.KhOverride = spec.KhOverride;
        state.Seismic.KvOverride = spec.KvOverride;
        state.WaterUnitWeight = spec.WaterUnitWeight;
        state.Settings.MinimumSliceCount = spec.MinimumSliceCount;
        state.Settings.RequiredFactorStaticTemporary = spec.RequiredFactorStatic;
        state.Settings.RequiredFactorSeismic = spec.RequiredFactorSeismic;
        // The required factors above are the ones the cases are judged against.
        state.Settings.Basis = DesignBasis.Asd;
        state.Settings.CuArtisiVarsayilan = spec.CuArtisiVarsayilan;

        foreach (var a in istek.Assignments)
        {
            // An assignment point outside every region is logged and skipped; it does not stop the
            // build.
            var bolge = state.Graph.RegionAt(a.X, a.Y);
            if (bolge == null)
            {
                tani.Add(string.Format(CultureInfo.InvariantCulture, "no region at ({0:F2}, {1:F2}) for an assignment.", a.X, a.Y));
                continue;
            }
            state.AssignRegion(bolge, Enum(a.Kind, RegionKind.Soil), a.MaterialIndex, a.SurchargePressure);
        }
        // The wall region is found at WallX halfway between the top level and the wall toe, e.g.
        // top 0 and toe −8 → y = −4. It is assigned only while still unassigned, so an explicit
        // assignment wins.
        if (geometriden && istek.Geometry.WallMaterialIndex >= 0 && double.IsFinite(ustKot))
        {
            var duvar = state.Graph.RegionAt(istek.Geometry.WallX, 0.5 * (ustKot + istek.Geometry.WallToeY));
            if (duvar != null && duvar.Kind == RegionKind.None)
                state.AssignRegion(duvar, RegionKind.Soil, istek.Geometry.WallMaterialIndex);
        }
        // The default soil runs after the explicit and wall assignments, so it fills only regions
        // left with no kind.
        if (istek.DefaultSoilMaterialIndex >= 0)
        {
            foreach (var r in state.Graph.Regions.Where(r => r.Kind == RegionKind.None))
                state.AssignRegion(r, RegionKind.Soil, istek.DefaultSoilMaterialIndex);
        }

        foreach (var d in istek.Reinforcements)
        {
            var kind = Enum(d.Kind, SupportKind.GroutInjection);
            // Every support is active; it is passive when the request says so or when its kind
            // calls for it.
            state.Anchors.Add(new Anchor
            {
                Number = state.Anchors.Count + 1, Name = d.Name, Kind = kind, Active = true,
                PassiveApplication = d.PassiveApplication || Anchor.TureGorePasifMi(kind),
                HeadX = d.HeadX, HeadY = d.HeadY, AngleDeg = d.AngleDeg, PointsLeft = d.PointsLeft,
                FreeLength = d.FreeLength, BondLength = d.BondLength, DesignForce = d.DesignForce,
                HorizontalSpacing = d.HorizontalSpacing, ShearCapacity = d.ShearCapacity,
                ShearAnchorageLength = d.ShearAnchorageLength, BondResistancePerMetre = d.BondResistancePerMetre,
                SubType = d.SubType, MomentCapacity = d.MomentCapacity, HingeSpacing = d.HingeSpacing,
                SoilLimitTopY = d.SoilLimitTopY, Compression = d.Compression, WallToeY = d.WallToeY,
            });
        }
        foreach (var y in istek.Surcharges)
        {
            state.LineLoads.Add(new Surcharge
            {
                Number = state.LineLoads.Count + 1, Name = y.Name, StartX = y.StartX, EndX = y.EndX,
                Q1 = y.Q1, Q2 = y.Q2 ?? y.Q1, RijitTemel = y.RijitTemel, Kind = y.Kind, Active = true,
            });
        }

        // A failed build can leave neden empty; a generic reason is supplied then.
        var model = state.BuildModel(out neden);
        if (model == null)
        {
            if (string.IsNullOrEmpty(neden)) neden = Diagnostics.Pick("Model kurulamadı.", "The model could not be built.");
            return null;
        }
        // Build and structure-load warnings are added only when the model was built.
        tani.AddRange(state.BuildWarnings);
        tani.AddRange(state.YapiYukUyarilari);
        return model;
    }
}
