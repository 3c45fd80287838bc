/*
 * Connects a shoring project request to the slope stability search and collects the drawing
 * geometry. Run passes the request to Execute and turns any failure into a failed result that
 * keeps the diagnostics gathered so far. Search settings are built in layers: AramaAyari applies
 * the search density, Referans adds the rigid footing intervals, and DuvarAramaAyari and
 * TbdyAramaAyari then switch the solver. Spencer and TbdyYedegi re-evaluate candidate surfaces
 * with those settings. Olc and Parca then turn the chosen candidates into factors and plot points,
 * and ProfilCiz draws the profile lines and water segments.
 */
using System.Globalization;
using QuadeLin.Cizim;

namespace Renvefen.Core.Integration;

/// <summary>
/// Bir dayanma yapısı projesini duraylılık çözümüne bağlayan uygulayıcı.
/// </summary>
public static partial class ShoringStability
{
    /// <summary>
    /// Kritik aday ile en iyi kümenin birleşik listesinden alınan en çok yüzey sayısı.
    /// </summary>
    public const int KritikAdaySayisi = 8;

    /// <summary>
    /// DuvarAramaAyari copies this factor into GleOnElemeCarpani. The three "Hizli" limits below
    /// are the default Spencer candidate limits. The three "Duvar" limits replace them when the
    /// search density is "Wall".
    /// </summary>
    public const double SpencerOnElemeCarpani = 1.5;
    public const int SpencerHizliUretecBasina = 15;
    public const int SpencerHizliGenelAday = 40;
    public const int SpencerHizliKomsu = 10;
    public const int SpencerDuvarUretecBasina = 4;
    public const int SpencerDuvarGenelAday = 15;
    public const int SpencerDuvarKomsu = 6;

    /// <summary>
    /// The diagnostics list is created here and handed to Execute, so a failed result still carries
    /// every note added before the exception.
    /// </summary>
    public static ShoringStabilityResult Run(ShoringStabilityRequest request)
    {
        var diagnostics = new List<string>();
        try
        {
            return Execute(request, diagnostics);
        }
        catch (OperationCanceledException) when (request.Iptal.IsCancellationRequested)
        {
            // A cancellation is rethrown only when the request's own token was cancelled. Any
            // other OperationCanceledException reaches the general handler and becomes a failed
            // result.
            throw;
        }
        catch (Exception ex)
        {
            // The exception text is added after a fixed prefix, so callers can read the cause from
            // Message.
            return new ShoringStabilityResult
            {
                Success = false,
                Message = "RENVEFEN stability calculation could not be completed. " + ex.Message,
                Diagnostics = diagnostics
            };
        }
    }

    /// <summary>
    /// Sonucun kritik adayını ve en iyi kümesini listeye ekler; aynı yüzey
    /// ikinci kez eklenmez, en çok <see cref="KritikAdaySayisi"/> yüzey sayılır.
    /// </summary>
    private static void KritikAdaylariEkle(List<SearchCandidate> liste, SearchResult sonuc)
    {
        // The critical candidate is put first so that it is checked and counted before the Best
        // entries, which may hold the same object again.
        var kaynak = sonuc.Critical is not null
            ? new[] { sonuc.Critical }.Concat(sonuc.Best)
            : sonuc.Best;
        var sayi = 0;
        foreach (var aday in kaynak)
        {
            // The cap is checked before validity, so only added surfaces and an already present
            // critical surface use up one of the KritikAdaySayisi slots.
            if (sayi >= KritikAdaySayisi) return;
            if (!aday.IsValid || !double.IsFinite(aday.FactorOfSafety)) continue;
            // A duplicate uses up a slot only when it is the critical candidate. Duplicates from
            // Best are skipped for free. For example, if the list already holds the critical
            // surface, it counts as 1 and up to 7 new Best surfaces can still be added.
            if (liste.Any(a => AyniYuzey(aday, a)))
            {
                if (ReferenceEquals(aday, sonuc.Critical)) sayi++;
            }
            else
            {
                sayi++;
                liste.Add(aday);
            }
        }
    }

    /// <summary>
    /// İki adayın aynı yüzeyi taşıyıp taşımadığını söyler: aynı yüzey nesnesi ya da
    /// aynı üreteç, tür, giriş, çıkış ve en büyük derinlik.
    /// </summary>
    public static bool AyniYuzey(SearchCandidate a, SearchCandidate b) =>
        ReferenceEquals(a.Surface, b.Surface) ||
        (a.Generator == b.Generator &&
         a.Surface.Kind == b.Surface.Kind &&
         Math.Abs(a.XEntry - b.XEntry) < 1E-6 &&
         Math.Abs(a.XExit - b.XExit) < 1E-6 &&
         Math.Abs(a.MaxDepth - b.MaxDepth) < 1E-6);

    /// <summary>
    /// Re-evaluates each given candidate's surface with the Spencer wall settings when duvar is
    /// true, or with the reference settings otherwise. No GleSettings are passed. Candidates that
    /// are invalid or have a non-finite factor are dropped. With no survivors, Critical is null and
    /// both lists are empty.
    /// </summary>
    private static SearchResult Spencer(SlopeModel zemin, AnalysisCase vaka,
        ShoringStabilityRequest istek, IReadOnlyList<SearchCandidate> aday, bool duvar)
    {
        var s = duvar ? DuvarAramaAyari(zemin, istek) : Referans(zemin, istek);
        var aileler = new List<SearchCandidate>();
        foreach (var g in aday)
        {
            // Checking the token before each evaluation lets a long candidate list stop between
            // surfaces.
            istek.Iptal.ThrowIfCancellationRequested();
            var c = SurfaceSearch.Degerlendir(zemin, g.Surface, g.Generator, vaka,
                CohezyonTerimi.Tbdy2018, s, null, double.NaN, null);
            if (c.IsValid && double.IsFinite(c.FactorOfSafety)) aileler.Add(c);
        }
        // An ascending sort puts the lowest factor at index 0, which becomes Critical. Best and
        // Reported share this same sorted list.
        aileler.Sort((x, y) => x.FactorOfSafety.CompareTo(y.FactorOfSafety));
        return new SearchResult
        {
            Case = vaka,
            Critical = aileler.Count > 0 ? aileler[0] : null,
            Best = aileler,
            Reported = aileler,
            TotalGenerated = aday.Count,
            TotalValid = aileler.Count
        };
    }

    /// <summary>
    /// Bir adayın faktörünü, çizim noktalarını ve model sınırına değip değmediğini döndürür.
    /// </summary>
    private static (double, List<(double x, double y)>, bool)
        Olc(SlopeModel zemin, AnalysisCase vaka, SearchCandidate aday, CircleResult r,
            Dictionary<AnalysisCase, SearchResult> spencerSonuc,
            bool spencer, bool duvar)
    {
        // When no wall is involved, the candidate's own factor is used, and the model boundary
        // check runs on its own surface.
        if (!duvar)
        {
            return (aday.FactorOfSafety,
                    Parca(aday.Surface, aday.XEntry, aday.XExit, 0.25, 600),
                    ModelSiniri.Degiyor(zemin, aday.Surface, aday.XEntry, aday.XExit, out _));
        }
        // On the Spencer path, a polygonal surface without a defined moment centre is rejected, as
        // is a solution that did not converge or has a non-finite factor. Each of these gives NaN
        // with no points. The boundary flag is always false on this path.
        if (spencer)
        {
            if (!(aday.Surface.Kind != SurfaceKind.Polygonal || aday.Surface.MomentCentreDefined)
                || !r.Converged || !double.IsFinite(r.FactorOfSafety))
                return (double.NaN, new List<(double x, double y)>(), false);
            return (r.FactorOfSafety,
                    Parca(aday.Surface, aday.XEntry, aday.XExit, 0.25, 600),
                    false);
        }
        // Otherwise the Spencer critical surface stored for this case is reported, and the passed
        // candidate's geometry is ignored.
        if (spencerSonuc.TryGetValue(vaka, out var spr) && spr.Critical is { } sc)
        {
            return (sc.FactorOfSafety,
                    Parca(sc.Surface, sc.XEntry, sc.XExit, 0.25, 600),
                    ModelSiniri.Degiyor(zemin, sc.Surface, sc.XEntry, sc.XExit, out _));
        }
        // With no Spencer result for the case, NaN and an empty point list mark it as unmeasured.
        return (double.NaN, new List<(double x, double y)>(), false);
    }

    /// <summary>
    /// Samples a surface between x0 and x1 at about one point per ds metres.
    /// </summary>
    private static List<(double x, double y)> Parca(SlipSurface g, double x0, double x1, double ds, int en)
    {
        // The point count is the span divided by ds, kept between 40 and en. ds is floored at 1E-6
        // so it never divides by zero. With ds = 0.25, a 30 m span gives 120, a 5 m span gives 20,
        // which is raised to 40, and a 200 m span gives 800, which is capped at 600.
        var n = (int)Math.Clamp(Math.Abs(x1 - x0) / Math.Max(ds, 1E-6), 40, en);
        // The capacity is n + 1 only as a sizing hint; the list holds whatever Sample returns.
        var pts = new List<(double x, double y)>(n + 1);
        foreach (var p in g.Sample(x0, x1, n))
            pts.Add((p.X, p.Y));
        return pts;
    }

    /// <summary>
    /// Projenin yoğunluk ayarından kurulan temel arama ayarı; rijit temel aralıkları eklenir.
    /// </summary>
    private static SearchSettings Referans(SlopeModel zemin, ShoringStabilityRequest istek)
    {
        // Density and wall geometry come from the request; the rigid footing intervals come from
        // the soil model.
        var ayar = AramaAyari(istek.Settings, istek.Geometry);
        ayar.RijitTemelAraliklari = RijitMesnetAraliklari(zemin);
        return ayar;
    }

    /// <summary>
    /// Arama yoğunluğunun duvar yoğunluğu olup olmadığını söyler.
    /// </summary>
    public static bool DuvarYogunlugu(AnalysisSpec spec) =>
        string.Equals((spec.SearchDensity ?? "Standard").Trim(), "Wall",
                      StringComparison.OrdinalIgnoreCase);

    /// <summary>
    /// TBDY 2018 arama ayarını ilerleme bildirimiyle hazırlar.
    /// </summary>
    private static SearchSettings TbdyArama(SlopeModel zemin, ShoringStabilityRequest istek,
        Action<double, string>? bildirici, AnalysisCase vaka, int toplam, int sira) =>
        YavasDuvarArama(TbdyAramaAyari(zemin, istek), istek, bildirici, vaka, toplam, sira);

    /// <summary>
    /// İptal belirtecini ve ilerleme bildirimini bağlar. Her vaka toplamın eşit
    /// bir payını alır; ilk arama (sira 0) bu payın %85'ini, ikincisi kalan
    /// %15'ini doldurur.
    /// </summary>
    private static SearchSettings YavasDuvarArama(SearchSettings hazir,
        ShoringStabilityRequest istek, Action<double, string>? bildirici,
        AnalysisCase vaka, int toplam, int sira)
    {
        // The cancellation token is attached whether or not progress is reported.
        hazir.Iptal = istek.Iptal;
        if (bildirici is not null)
        {
            // Each case gets an equal share of the total. A total of zero is treated as one, so it
            // does not divide by zero.
            var vakaPay = 1.0 / Math.Max(toplam, 1);
            // The case sets which share is used: static is 0, +kv is 1, and any other case is 2. A
            // second search (sira other than 0) starts after the first 85% of that share. Example:
            // with toplam = 3, SeismicPlusKv and sira = 1, the start is 1/3 + 0.85/3 ≈ 0.617.
            var vakaBaş = (vaka switch
            {
                AnalysisCase.SeismicPlusKv => 1,
                AnalysisCase.SeismicMinusKv => 2,
                _ => 0
            }) * vakaPay + (sira == 0 ? 0.0 : 0.85 * vakaPay);
            // The first search spans 85% of the case share and the second 15%. In the example
            // above that is 0.05, so a rate of 1 reports about 0.667.
            var yüzdeLisans = (sira == 0 ? 0.85 : 0.15) * vakaPay;
            var isim = Etiket(vaka);
            // The reported value is clamped to 0..1, and each detail message is prefixed with the
            // case label.
            hazir.Progress = (oran, ayrıntı) => bildirici(
                Math.Clamp(vakaBaş + yüzdeLisans * oran, 0, 1), isim + ": " + ayrıntı);
        }
        return hazir;
    }

    /// <summary>
    /// Same progress wiring as TbdyArama, but with the Spencer wall settings.
    /// </summary>
    private static SearchSettings DuvarArama(SlopeModel zemin, ShoringStabilityRequest istek,
        Action<double, string>? bildirici, AnalysisCase vaka, int toplam, int sira)
    {
        return YavasDuvarArama(DuvarAramaAyari(zemin, istek), istek, bildirici, vaka, toplam, sira);
    }

    /// <summary>
    /// Starts from Referans, so the density settings and rigid footing intervals also apply to the
    /// Spencer search.
    /// </summary>
    private static SearchSettings DuvarAramaAyari(SlopeModel zemin, ShoringStabilityRequest istek)
    {
        var ayar = Referans(zemin, istek);
        // Spencer replaces whatever solver the density step left, and the acceptability check is
        // turned on.
        ayar.Solver = SolverChoice.Spencer;
        ayar.GleKabulEdilebilirlik = true;
        ayar.GleOnElemeCarpani = SpencerOnElemeCarpani;
        ayar.GleMinimumMAlpha = zemin.Settings.MinimumMAlpha;
        ayar.GleMakullukAltCarpan = 0.8;
        ayar.GleHizliUretecBasina = SpencerHizliUretecBasina;
        ayar.GleHizliGenelAday = SpencerHizliGenelAday;
        ayar.GleHizliKomsu = SpencerHizliKomsu;
        // With "Wall" density the fast candidate limits drop from 15, 40 and 10 to 4, 15 and 6 per
        // generator, overall and neighbours.
        if (DuvarYogunlugu(istek.Settings))
        {
            ayar.GleHizliUretecBasina = SpencerDuvarUretecBasina;
            ayar.GleHizliGenelAday = SpencerDuvarGenelAday;
            ayar.GleHizliKomsu = SpencerDuvarKomsu;
        }
        // The automatic fallback is switched on when either the surface must touch the excavation
        // or the Spencer fallback flag is set.
        ayar.OtomatikYedek = istek.Settings.YuzeyKaziyaDegmeli ||
                             istek.Settings.SpencerOtomatikYedek;
        return ayar;
    }

    /// <summary>
    /// TBDY aramasının en iyi on adayını Spencer ile ölçer; özgün kritikten daha
    /// küçük bir faktör bulunursa onu kritik aday olarak başa koyar.
    /// </summary>
    private static SearchResult TbdyYedegi(SlopeModel zemin, AnalysisCase vaka,
        ShoringStabilityRequest istek, SearchResult özgün, SearchResult hizli,
        List<string> tanı)
    {
        // Spencer is evaluated with the wall settings plus a GleSettings that has the
        // acceptability check turned on.
        var dv = DuvarAramaAyari(zemin, istek);
        SearchCandidate? iyi = null;
        // Only the first ten entries of the fast result's Best list are checked, and the lowest
        // valid finite factor is kept.
        foreach (var a in hizli.Best.Take(10))
        {
            var c = SurfaceSearch.Degerlendir(zemin, a.Surface, a.Generator, vaka,
                CohezyonTerimi.Tbdy2018, dv, SpencerAyari(zemin, true), double.NaN, null);
            if (!c.IsValid || !double.IsFinite(c.FactorOfSafety)) continue;
            if (iyi is null || c.FactorOfSafety < iyi.FactorOfSafety) iyi = c;
        }
        // The original result is returned unless the Spencer factor is lower by more than 1E-9.
        // When the original has no critical candidate, any valid Spencer candidate is promoted.
        if (iyi is null ||
            özgün.Critical is not null && iyi.FactorOfSafety >= özgün.Critical.FactorOfSafety - 1E-9)
            return özgün;
        // The note gives the case label, the new factor and the original factor, or NaN when there
        // was none, each to three decimals.
        tanı.Add(string.Format(CultureInfo.CurrentCulture,
            Diagnostics.Pick("the TBDY look-alike at case {0} checked at the full search density controlled the slices: DC2 = {1:F3} with {2:F3}.",
                             "{0} durumunda olağan yoğunlukta denetlenen TBDY benzeri kesme belirleyici oldu: DC2 = {1:F3} ({2:F3})."),
            Etiket(vaka), iyi.FactorOfSafety, özgün.Critical?.FactorOfSafety ?? double.NaN));
        // The promoted candidate goes in front of the original Best and Reported lists. The
        // original entries are kept behind it, even one on the same surface.
        var kritik = new List<SearchCandidate> { iyi };
        kritik.AddRange(özgün.Best);
        var raporlanan = new List<SearchCandidate> { iyi };
        raporlanan.AddRange(özgün.Reported);
        // The per-generator table is copied so the original result is not changed. The new factor
        // replaces an entry only when it is lower, or when that generator has no entry yet.
        var yg = özgün.BestPerGenerator.ToDictionary(kv => kv.Key, kv => kv.Value);
        if (!yg.TryGetValue(iyi.Generator, out var önceYg) || iyi.FactorOfSafety < önceYg)
            yg[iyi.Generator] = iyi.FactorOfSafety;
        // Apart from the critical candidate, the lists, the per-generator table and the valid
        // count raised by one, every field is taken from the original result.
        return new SearchResult
        {
            Case = özgün.Case,
            Critical = iyi,
            Best = kritik,
            Reported = raporlanan,
            GeneratedCounts = özgün.GeneratedCounts,
            BestPerGenerator = yg,
            GridMap = özgün.GridMap,
            TotalGenerated = özgün.TotalGenerated,
            TotalValid = özgün.TotalValid + 1,
            YakinsamayanSayisi = özgün.YakinsamayanSayisi,
            GuvenilmezSayisi = özgün.GuvenilmezSayisi,
            OnElemedeKalanSayisi = özgün.OnElemedeKalanSayisi,
            ElemanBlogunuSarmayanSayisi = özgün.ElemanBlogunuSarmayanSayisi,
            KritikAileCozulemedi = özgün.KritikAileCozulemedi,
            EnKucukReferans = özgün.EnKucukReferans,
            InfiniteSlopeFactor = özgün.InfiniteSlopeFactor,
            InfiniteSlopeDepth = özgün.InfiniteSlopeDepth,
            ElapsedSeconds = özgün.ElapsedSeconds,
            Messages = özgün.Messages
        };
    }

    /// <summary>
    /// Yalnız TBDY 2018 çözücüsüyle, kama, oyulma ve zayıf tabaka üreteçleri kapalı arama ayarı.
    /// </summary>
    private static SearchSettings TbdyAramaAyari(SlopeModel zemin, ShoringStabilityRequest istek)
    {
        // Starts from Referans, switches to the TBDY 2018 solver only, and turns off the wedge,
        // undermining and weak layer generators whatever the density chose.
        var ayar = Referans(zemin, istek);
        ayar.Solver = SolverChoice.Tbdy2018Only;
        ayar.UseWedge = false;
        ayar.UseUndermining = false;
        ayar.UseWeakLayer = false;
        return ayar;
    }

    /// <summary>
    /// The minimum m-alpha always comes from the soil model; only the acceptability check changes
    /// between callers.
    /// </summary>
    private static GleSettings SpencerAyari(SlopeModel zemin, bool kabulEdilebilirlik) =>
        new() { MinimumMAlpha = zemin.Settings.MinimumMAlpha, KabulEdilebilirlikDenetimi = kabulEdilebilirlik };

    /// <summary>
    /// Etkin rijit temel yüklerinin yatay aralıkları.
    /// </summary>
    private static List<(double x0, double x1)> RijitMesnetAraliklari(SlopeModel zemin) =>
        zemin.Surcharges
            .Where(s => s.Active && s.RijitTemel && Math.Abs(s.EndX - s.StartX) > 1E-9)
            .Select(s => (Math.Min(s.StartX, s.EndX), Math.Max(s.StartX, s.EndX)))
            .ToList();

    /// <summary>
    /// Arama yoğunluğuna göre yüzey arama ayarını kurar; duvar geometrisi verilmişse
    /// duvar konumu ve taban kotu da işlenir.
    /// </summary>
    private static SearchSettings AramaAyari(AnalysisSpec spec, ShoringGeometrySpec? geometry = null)
    {
        // Starts from the default SearchSettings, and only the fields the chosen density sets are
        // overridden.
        var ayar = new SearchSettings();
        // These flags are cleared before the density switch. The "wall" branch only sets step
        // counts and never turns the generators back on, so TBDY-only mode still holds there.
        if (spec.Tbdy2018CompliantOnly)
        {
            ayar.UseWedge = false;
            ayar.UseUndermining = false;
            ayar.UseWeakLayer = false;
        }
        // A null density counts as "standard". The text is trimmed and lower-cased, and any
        // unrecognised value falls to the default branch.
        switch ((spec.SearchDensity ?? "standard").Trim().ToLowerInvariant())
        {
            case "fast":
            case "hizli":
                ayar.EntryNodes = 14;
                ayar.ExitNodes = 14;
                ayar.RadiusIncrements = 12;
                ayar.GridNx = 9;
                ayar.GridNy = 9;
                ayar.TangentLevelsPerCenter = 10;
                ayar.ThreePointSamples = 8;
                ayar.WedgeActiveSteps = 4;
                ayar.WedgePassiveSteps = 3;
                ayar.WedgeBaseLevels = 5;
                ayar.WedgeBasePositions = 5;
                ayar.WedgeBaseWidths = 5;
                ayar.UnderminingStartPoints = 7;
                ayar.UnderminingExitPoints = 10;
                ayar.UnderminingSagSteps = 5;
                ayar.RefineTopN = 6;
                ayar.ReportedCandidatesPerGenerator = 120;
                break;
            case "fine":
            case "ince":
                ayar.EntryNodes = 36;
                ayar.ExitNodes = 36;
                ayar.RadiusIncrements = 24;
                ayar.GridNx = 19;
                ayar.GridNy = 19;
                ayar.TangentLevelsPerCenter = 20;
                ayar.ThreePointSamples = 16;
                ayar.WedgeActiveSteps = 7;
                ayar.WedgePassiveSteps = 6;
                ayar.WedgeBaseLevels = 8;
                ayar.WedgeBasePositions = 9;
                ayar.WedgeBaseWidths = 8;
                ayar.UnderminingStartPoints = 11;
                ayar.UnderminingExitPoints = 18;
                ayar.UnderminingSagSteps = 8;
                ayar.RefineTopN = 12;
                ayar.ReportedCandidatesPerGenerator = 400;
                break;
            // Wall density uses fewer entry and exit nodes and caps the node count at 16. It also
            // adds tighter refinement settings.
            case "wall":
                ayar.EntryNodes = 10;
                ayar.ExitNodes = 10;
                ayar.MinimumNodesPerSegment = 2;
                ayar.MaximumNodes = 16;
                ayar.RadiusIncrements = 8;
                ayar.GridNx = 7;
                ayar.GridNy = 7;
                ayar.TangentLevelsPerCenter = 6;
                ayar.ThreePointSamples = 3;
                ayar.RefineTopN = 5;
                ayar.RefineMaxSteps = 14;
                // Unless wedge-under-wall cutting is asked for, the wedge and undermining
                // generators are turned off. Otherwise they get the same coarse counts as "fast".
                if (!spec.DuvarKamaAltiniOyma)
                {
                    ayar.UseWedge = false;
                    ayar.UseUndermining = false;
                }
                else
                {
                    ayar.WedgeActiveSteps = 4;
                    ayar.WedgePassiveSteps = 3;
                    ayar.WedgeBaseLevels = 5;
                    ayar.WedgeBasePositions = 5;
                    ayar.WedgeBaseWidths = 5;
                    ayar.UnderminingStartPoints = 7;
                    ayar.UnderminingExitPoints = 10;
                    ayar.UnderminingSagSteps = 5;
                }
                ayar.WeakLayerMaximumInterfaces = 3;
                ayar.WeakLayerMaximumPerInterface = 150;
                ayar.RefineMinimumStep = 0.01;
                ayar.RefineTolerance = 0.0005;
                ayar.ReportedCandidatesPerGenerator = 120;
                // These two settings appear only in the wall branch.
                ayar.SiklastirmaTur = 3;
                ayar.SiklastirmaBolge = 5;
                // A wall body is copied as a polygon only when it has at least three points;
                // shorter lists leave DuvarGovdesi unchanged.
                if (spec.DuvarGovdesi is { Count: >= 3 } govde)
                    ayar.DuvarGovdesi = govde.Select(p => new Pt(p.Item1, p.Item2)).ToList();
                break;
            // Standard density: 26 entry and exit nodes and a 13 by 13 grid.
            default:
                ayar.EntryNodes = 26;
                ayar.ExitNodes = 26;
                ayar.RadiusIncrements = 18;
                ayar.GridNx = 13;
                ayar.GridNy = 13;
                ayar.TangentLevelsPerCenter = 14;
                ayar.ThreePointSamples = 12;
                ayar.RefineTopN = 8;
                ayar.ReportedCandidatesPerGenerator = 200;
                break;
        }
        // The global switch is applied after the density branch, so it overrides any density's
        // refinement setting.
        if (OlcumAnahtarlari.IyilestirmeKapat)
            ayar.Refine = false;
        // Without geometry, the wall position and toe level stay NaN.
        ayar.WallX = geometry?.WallX ?? double.NaN;
        ayar.WallToeY = geometry?.WallToeY ?? double.NaN;
        // The excavation-contact position is set only when the setting asks for it and geometry is
        // given; otherwise it is NaN.
        ayar.KaziyaDegmeliX = spec.YuzeyKaziyaDegmeli && geometry != null ? geometry.WallX : double.NaN;
        return ayar;
    }

    /// <summary>
    /// Duvar geometrisinden arazi, duvar, model sınırı ve tabaka çizgilerini çizer,
    /// su seviyesini parçalara ayırır. Dönüş: (duvarın sol yüzü, sağ yüzü, taban kotu, arka arazi kotu).
    /// </summary>
    private static (double, double, double, double) ProfilCiz(ShoringGeometrySpec geometri,
        List<DxfSegment> segmentler, List<(Pt, Pt)> water, List<string> tanı)
    {
        // Only the Segments field is assigned. The list is the caller's own, so every line drawn
        // below is added directly to segmentler.
        DxfCollector cizim;
        cizim.Segments = segmentler;
        // The wall faces lie half a thickness either side of WallX.
        var solYuz = geometri.WallX - geometri.WallThickness / 2.0;
        var sagYuz = geometri.WallX + geometri.WallThickness / 2.0;
        // With no ground points behind the wall, a single point at ModelLeft and elevation 0 is
        // used.
        var arka = geometri.GroundBehind.Count > 0
            ? new List<(double, double)>(geometri.GroundBehind)
            : new List<(double, double)> { (geometri.ModelLeft, 0.0) };
        // The ground behind the wall is extended flat to the left model edge at its first
        // elevation.
        if (arka[0].Item1 > geometri.ModelLeft)
            arka.Insert(0, (geometri.ModelLeft, arka[0].Item2));
        // The last ground point behind the wall sets the wall top level, which is also the fourth
        // value returned.
        var ustKot = arka[^1].Item2;
        // If that ground ends short of the wall, it is carried flat to the left face.
        if (arka[^1].Item1 < solYuz)
            arka.Add((solYuz, ustKot));
        Cizgi(arka, ref cizim);
        // Draws the wall outline: the top, the right face down to the excavation, the left face
        // down to the toe, the toe, and the right face from the toe back up to the excavation
        // level.
        Cizgi(solYuz, ustKot, sagYuz, ustKot, ref cizim);
        Cizgi(sagYuz, ustKot, sagYuz, geometri.ExcavationY, ref cizim);
        Cizgi(solYuz, ustKot, solYuz, geometri.WallToeY, ref cizim);
        Cizgi(solYuz, geometri.WallToeY, sagYuz, geometri.WallToeY, ref cizim);
        Cizgi(sagYuz, geometri.WallToeY, sagYuz, geometri.ExcavationY, ref cizim);
        // With no front ground points, the ground is flat at excavation level from the right face
        // to ModelRight.
        var on = geometri.GroundFront.Count > 0
            ? new List<(double, double)>(geometri.GroundFront)
            : new List<(double, double)>
            {
                (sagYuz, geometri.ExcavationY),
                (geometri.ModelRight, geometri.ExcavationY)
            };
        // The front ground is extended to the right face and to ModelRight at its end elevations.
        if (on[0].Item1 > sagYuz)
            on.Insert(0, (sagYuz, geometri.ExcavationY));
        if (on[^1].Item1 < geometri.ModelRight)
            on.Add((geometri.ModelRight, on[^1].Item2));
        Cizgi(on, ref cizim);
        // The model's left side, right side and bottom close the profile.
        Cizgi(geometri.ModelLeft, arka[0].Item2, geometri.ModelLeft, geometri.ModelBottom, ref cizim);
        Cizgi(geometri.ModelRight, on[^1].Item2, geometri.ModelRight, geometri.ModelBottom, ref cizim);
        Cizgi(geometri.ModelLeft, geometri.ModelBottom, geometri.ModelRight, geometri.ModelBottom, ref cizim);
        // Each layer boundary with at least two points is extended flat to both model edges;
        // shorter ones are skipped.
        foreach (var sinir in geometri.LayerBoundaries)
        {
            if (sinir.Count < 2) continue;
            var p = new List<(double, double)>(sinir);
            if (p[0].Item1 > geometri.ModelLeft)
                p.Insert(0, (geometri.ModelLeft, p[0].Item2));
            if (p[^1].Item1 < geometri.ModelRight)
                p.Add((geometri.ModelRight, p[^1].Item2));
            Cizgi(p, ref cizim);
        }
        // Consecutive water points become segments, so n points give n - 1 segments, and a single
        // point gives none.
        for (var i = 0; i + 1 < geometri.WaterLevel.Count; i++)
            water.Add((new Pt(geometri.WaterLevel[i].Item1, geometri.WaterLevel[i].Item2),
                       new Pt(geometri.WaterLevel[i + 1].Item1, geometri.WaterLevel[i + 1].Item2)));
        var duvarBoyu = ustKot - geometri.WallToeY;
        // Warns when the model bottom is less than one wall height below the toe. With top 0 and
        // toe -10 the height is 10. A bottom of -15 gives -5 > -10, which warns; -25 gives -15,
        // which does not.
        if (geometri.ModelBottom - geometri.WallToeY > -duvarBoyu)
            tanı.Add($"the model bottom y = {geometri.ModelBottom:F3} m lies close below the wall toe y = {geometri.WallToeY:F3} m." +
                     " Slip surfaces passing under the wall may be cut off by the model boundary.");
        return (solYuz, sagYuz, geometri.WallToeY, ustKot);
    }

    /// <summary>
    /// Parses an enum name ignoring case and returns the given fallback on failure.
    /// </summary>
    private static T Enum<T>(string? metin, T geriDonus) where T : struct, System.Enum =>
        System.Enum.TryParse<T>(metin, true, out var d) ? d : geriDonus;

    /// <summary>
    /// Any case other than static and +kv gets the -kv label. The two texts given to
    /// Diagnostics.Pick are the two language forms of the label.
    /// </summary>
    private static string Etiket(AnalysisCase vaka) => vaka switch
    {
        AnalysisCase.Static => Diagnostics.Pick("statik", "static"),
        AnalysisCase.SeismicPlusKv => Diagnostics.Pick("deprem +kv", "seismic +kv"),
        _ => Diagnostics.Pick("deprem -kv", "seismic -kv")
    };

    /// <summary>
    /// The key of a case in the result's case tables; it does not follow the display language.
    /// </summary>
    private static string Anahtar(AnalysisCase vaka) => vaka switch
    {
        AnalysisCase.Static => "statik",
        AnalysisCase.SeismicPlusKv => "deprem +kv",
        _ => "deprem -kv"
    };

    /// <summary>
    /// Evaluates one user-given surface, a circle or a polyline, instead of searching.
    /// </summary>
    private static SearchResult AileAnalizi(SlopeModel zemin, AnalysisCase vaka,
        ShoringStabilityRequest istek, List<string> diagnostics, bool spencer = false)
    {
        SlipSurface surface;
        SurfaceGenerator generator;
        // A given circle takes precedence over any given polyline.
        if (istek.ElleVerilenCember is (var merkezX, var merkezY, var yaricap))
        {
            surface = SlipSurface.FromCircle(merkezX, merkezY, yaricap);
            generator = SurfaceGenerator.ElleVerilen;
        }
        else
        {
            // The polyline points are sorted by x before the polygonal surface is built.
            surface = SlipSurface.MakePolygonal(istek.ElleVerilenYuzey
                .OrderBy(p => p.Item1).Select(p => new Pt(p.Item1, p.Item2)).ToList());
            generator = SurfaceGenerator.ElleVerilen;
        }
        // The Spencer flag chooses the wall Spencer settings and also turns on the acceptability
        // check in SpencerAyari.
        var ayar = spencer ? DuvarAramaAyari(zemin, istek) : Referans(zemin, istek);
        var aday = SurfaceSearch.Degerlendir(
            zemin, surface,
            generator,
            vaka, CohezyonTerimi.Tbdy2018, ayar,
            SpencerAyari(zemin, spencer), double.NaN, null);
        // For an invalid surface, the slicer is run again so that each broken limit is reported
        // separately.
        if (!aday.IsValid)
        {
            var çözüm = Slicer.Build(zemin, surface);
            if (!çözüm.IsValid)
                diagnostics.Add("this surface could not be resolved into slices.");
            else
            {
                // Slice count, plan length and depth are each compared with the limits in the
                // chosen settings.
                if (çözüm.Slices.Count < ayar.MinimumSliceCount)
                    diagnostics.Add($"the established set has {çözüm.Slices.Count} slices; OGS requires at least {ayar.MinimumSliceCount}.");
                if (çözüm.XExit - çözüm.XEntry < ayar.MinimumHorizontalLength)
                    diagnostics.Add($"the surface length in plan is {çözüm.XExit - çözüm.XEntry:F3} m; the OGS minimum is {ayar.MinimumHorizontalLength:F3} m.");
                var enDerin = 0.0;
                // A slice's depth is the mean of its left and right heights from base to top. The
                // maximum starts at 0.
                foreach (var s in çözüm.Slices)
                    enDerin = Math.Max(enDerin,
                        (s.YTopLeft - s.YBaseLeft + (s.YTopRight - s.YBaseRight)) / 2);
                if (enDerin < ayar.MinimumDepth)
                    diagnostics.Add($"the largest surface depth is {enDerin:F3} m; the OGS minimum is {ayar.MinimumDepth:F3} m.");
                diagnostics.Add($"the surface between x = {çözüm.XEntry:F3} m and x = {çözüm.XExit:F3} m was resolved into {çözüm.Slices.Count} slices with a largest depth of {enDerin:F3} m.");
                var gleAyari = new GleSettings { MinimumMAlpha = zemin.Settings.MinimumMAlpha };
                // Every method returned by SolveAll is listed. Janbu and Bishop simplified always
                // show the fixed rule text instead of a computed factor.
                foreach (var gle in GleSolver.SolveAll(zemin, çözüm, surface, vaka, gleAyari))
                    diagnostics.Add("this surface is examined with " +
                        GleSolver.NameOf(gle.Method) + " method: " +
                        (gle.Method is LimitEquilibriumMethod.JanbuSimplified or LimitEquilibriumMethod.BishopSimplified ? "DC2 = 1.500 found by rule" :
                             gle.Converged && !double.IsNaN(gle.FactorOfSafety) ? gle.FactorOfSafety.ToString("F3", CultureInfo.CurrentCulture) :
                             "not converged"));
            }
        }
        // At most one candidate comes back. TotalGenerated is always 1, and Critical is null when
        // the surface is invalid.
        return new SearchResult
        {
            Case = vaka,
            Critical = aday.IsValid ? aday : null,
            Best = aday.IsValid ? [aday] : [],
            Reported = aday.IsValid ? [aday] : [],
            TotalGenerated = 1,
            TotalValid = aday.IsValid ? 1 : 0
        };
    }

    /// <summary>
    /// Builds a failed result with the given message and diagnostics.
    /// </summary>
    private static ShoringStabilityResult Failure(string message, List<string> diagnostics) =>
        new() { Success = false, Message = message, Diagnostics = diagnostics };

    /// <summary>
    /// Adds a line to the collector with its Upper flag set to false.
    /// </summary>
    private static void Not(string satir, ref SnapCollector toplayici) =>
        toplayici.Lines.Add((satir, false));

    /// <summary>
    /// Every profile line is added on the "GEOMETRY" layer.
    /// </summary>
    private static void Cizgi(double x0, double y0, double x1, double y1, ref DxfCollector cizim) =>
        cizim.Segments.Add(new DxfSegment(x0, y0, x1, y1, "GEOMETRY"));

    /// <summary>
    /// n points give n - 1 segments, and an empty or one-point list adds nothing.
    /// </summary>
    private static void Cizgi(List<(double, double)> pts, ref DxfCollector cizim)
    {
        for (var i = 0; i + 1 < pts.Count; i++)
            Cizgi(pts[i].Item1, pts[i].Item2, pts[i + 1].Item1, pts[i + 1].Item2, ref cizim);
    }

    /// <summary>
    /// Holds the note lines with their Upper flag; Not appends to it.
    /// </summary>
    private struct SnapCollector
    {
        public List<(string Text, bool Upper)> Lines;
    }

    /// <summary>
    /// A struct wrapping the segment list. Because the list is shared, segments added through the
    /// wrapper reach the caller's list.
    /// </summary>
    private struct DxfCollector
    {
        public List<DxfSegment> Segments;
    }
}
