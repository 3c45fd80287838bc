/*
 * Back-calculates one strength parameter of a chosen soil layer so that the lowest factor of
 * safety over a set of candidate slip surfaces equals each requested target. Calistir clones the
 * model and fills a pool of candidate surfaces. In entry–exit mode the pool is built up front; in
 * global circular mode it is seeded by a full search. Calistir then calls DenemeyiCalistir for
 * each target, and for each trial φ when cohesion is the unknown. DenemeyiCalistir solves with
 * Coz, and in global circular mode it checks the answer with a fresh search, adding any lower
 * surfaces to the pool and solving again. Coz asks the shared pool cache for its minimum factor,
 * and the cache re-evaluates every pooled surface in parallel on slice sets whose strength
 * DayanimDegistir has replaced. One cache, with its pool and duplicate-key set, serves every trial
 * of a run, so surfaces added while checking one target also count for later targets.
 */
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using QuadeLin.Cizim;

namespace Renvefen.Core;

/// <summary>
/// Kritik kayma yüzeyinden geriye doğru malzeme parametresi (c veya φ) belirleme.
/// Aday yüzeyler bir havuzda tutulur; her deneme değeri için dilim dayanımları
/// <see cref="DayanimDegistir"/> ile değiştirilip güvenlik katsayısı yeniden hesaplanır.
/// </summary>
public static class GeriAnalizMotoru
{
    /// <summary>
    /// Coz stops early once the pooled minimum Gk is within this distance of the target.
    /// </summary>
    private const double YakinsamaToleransi = 0.0002;
    /// <summary>
    /// A verification search passes when its Gk is no more than this amount below the target.
    /// </summary>
    private const double DogrulamaToleransi = 0.003;
    /// <summary>
    /// Maximum number of verify, enlarge and re-solve rounds per target in global circular mode.
    /// </summary>
    private const int DogrulamaTurSayisi = 4;
    /// <summary>
    /// Cap on new surfaces taken from a single search result; rejected duplicates do not count
    /// toward it.
    /// </summary>
    private const int HavuzaEklemeSiniri = 60;

    /// <summary>Raporlanan deneme yüzeylerinin en fazla sayısı.</summary>
    public const int DenemeOrnekSayisi = 40;

    /// <summary>Rapor/ızgara çizimi için örnek noktası sayısı.</summary>
    private const int CizimOrnekSayisi = 32;

    /// <summary>
    /// Dayanım DEĞİŞTİRİLMİŞ yeni bir dilim kümesi üretir: malzeme numarası eşleşen
    /// dilimlerin c ve φ değerleri yeni sayılarla değiştirilir; geometri, alanlar,
    /// yükler, M-arm'ları ve <b>uygulanan su kuvvetleri</b> AYNEN korunur. Böylece
    /// yalnız o dilimlerin kesilme direnci değişir.
    /// </summary>
    public static SliceSet DayanimDegistir(SliceSet kaynak, int malzeme, double c, double phiDeg)
    {
        // Slices outside the unknown layer are added as the same objects, so the new set shares
        // them with the source.
        var slices = new List<Slice>(kaynak.Slices.Count);
        foreach (var s in kaynak.Slices)
        {
            // Matching uses only the layer at the slice base, so a slice whose base lies in
            // another layer keeps its own c and φ.
            slices.Add(s.BaseLayerIndex == malzeme
                ? new Slice
                {
                    Number = s.Number, X1 = s.X1, X2 = s.X2, Width = s.Width,
                    YBaseLeft = s.YBaseLeft, YBaseRight = s.YBaseRight, YBaseMid = s.YBaseMid,
                    YTopLeft = s.YTopLeft, YTopRight = s.YTopRight, AlphaRad = s.AlphaRad,
                    Area = s.Area, SoilWeight = s.SoilWeight, SurchargeWeight = s.SurchargeWeight,
                    PermanentSurcharge = s.PermanentSurcharge, VariableSurcharge = s.VariableSurcharge,
                    BaseLayerIndex = s.BaseLayerIndex,
                    Cohesion = c, MaterialName = s.MaterialName, FrictionAngleDeg = phiDeg,
                    PoreWaterPressure = s.PoreWaterPressure, Hc = s.Hc,
                    CentroidX = s.CentroidX, CentroidY = s.CentroidY,
                    LeverArmShear = s.LeverArmShear, LeverArmNormal = s.LeverArmNormal,
                    MomentArmWeight = s.MomentArmWeight, MomentArmSeismic = s.MomentArmSeismic,
                    CrackWaterForce = s.CrackWaterForce, CrackWaterY = s.CrackWaterY,
                    CrackWaterArm = s.CrackWaterArm,
                }
                : s);
        }
        // All set-level values, including crack depth, position and water thrust, are carried over
        // from the source unchanged.
        return new SliceSet
        {
            Slices = slices, XEntry = kaynak.XEntry, XExit = kaynak.XExit,
            SlideDirection = kaynak.SlideDirection, IsValid = kaynak.IsValid, Kind = kaynak.Kind,
            FlatSliceCount = kaynak.FlatSliceCount, Messages = kaynak.Messages,
            CatlakDerinligiM = kaynak.CatlakDerinligiM, CatlakX = kaynak.CatlakX,
            CatlakSuItkisi = kaynak.CatlakSuItkisi,
        };
    }

    /// <summary>
    /// Modelin denge hesabını etkileyen girdilerinin kısa imzası (UTF-8 metnin SHA-256
    /// özetinin ilk 8 baytı, onaltılık). Bilinmeyen malzemenin c, φ ve su değerleri
    /// imzaya girmez.
    /// </summary>
    public static string Imza(SlopeModel model, int bilinmeyen)
    {
        // Invariant culture with the round-trip format makes the same numbers give the same text
        // on any machine locale.
        var tr = CultureInfo.InvariantCulture;
        var sb = new StringBuilder();
        foreach (var nk in model.GroundSurface.Points)
            sb.Append(nk.X.ToString("R", tr)).Append(',').Append(nk.Y.ToString("R", tr)).Append(';');
        var katmanlar = model.Profile.Materials;
        for (int i = 0; i < katmanlar.Count; i++)
        {
            var k = katmanlar[i];
            sb.Append('|').Append(i).Append(k.Kind).Append(k.StrengthModel)
              .Append(k.UnitWeight.ToString("R", tr)).Append(',').Append(k.SaturatedUnitWeight.ToString("R", tr));
            // Leaving out the unknown layer's c, φ and undrained strength means trying new values
            // for it does not change the signature.
            if (i != bilinmeyen)  // bilinmeyen kendi parametresini zaten taşır (anahtarda)
                sb.Append(',').Append(k.Cohesion.ToString("R", tr)).Append(',')
                  .Append(k.FrictionAngle.ToString("R", tr)).Append(',')
                  .Append(k.UndrainedShearStrength.ToString("R", tr));
        }
        sb.Append('|').Append(model.Water.Enabled);
        foreach (var p in model.Water.Level.Points)
            sb.Append(p.X.ToString("R", tr)).Append(',').Append(p.Y.ToString("R", tr)).Append(';');
        // Surcharges and anchors contribute only their counts, and seismic loading contributes
        // only its on/off flag.
        sb.Append('|').Append(model.Surcharges.Count).Append(model.Anchors.Count)
          .Append(model.Seismic.Enabled);
        var bytes = SHA256.HashData(Encoding.UTF8.GetBytes(sb.ToString()));
        // Only the first 8 bytes of the 32-byte hash are kept, which gives a 16-character hex
        // string.
        return Convert.ToHexString(bytes, 0, 8);
    }

    // ------------------------------------------------------------------
    // Her hedef Gk için bilinmeyen (c veya φ) ayrı ayrı çözülür.
    // Giriş–çıkış kipinde yüzey havuzu hedefler çözülmeden ÖNCE bir kez kurulur.
    // ------------------------------------------------------------------
    public static GeriAnalizSonucu Calistir(GeriAnalizGirdisi girdi,
        Action<double, string>? ilerleme = null, CancellationToken iptal = default)
    {
        // This counter is passed by ref to IlerlemeBildir after each solved point.
        IlerlemeDurumu durum = default;
        durum.Ilerleme = ilerleme;
        var t0 = DateTime.UtcNow;
        if (girdi.Model is null) throw new ArgumentException("Geçerli bir kesit yok.");

        // Çalışma üzerinde özgün modele (UI) DOKUNULMAZ.
        var model = girdi.Model.Clone();
        var materials = model.Profile.Materials;
        if (girdi.MalzemeIndeksi < 0 || girdi.MalzemeIndeksi >= materials.Count)
            throw new ArgumentException("Geçersiz malzeme indeksi.");
        var esas = materials[girdi.MalzemeIndeksi];

        // EskiC and EskiPhi hold the layer's values from before the run. Entry, exit and depth are
        // NaN outside entry–exit mode.
        var sonuc = new GeriAnalizSonucu
        {
            Kip = girdi.Kip, Bilinmeyen = girdi.Bilinmeyen,
            MalzemeAdi = esas.Name, ModelImzasi = GeriAnalizMotoru.Imza(model, girdi.MalzemeIndeksi),
            MalzemeIndeksi = girdi.MalzemeIndeksi,
            EskiC = esas.Cohesion, EskiPhi = esas.FrictionAngle,
            Hedefler = girdi.Hedefler.ToArray(), SabitC = girdi.SabitC,
            GirisX = girdi.Kip == GeriAnalizKipi.GirisCikis ? girdi.GirisX : double.NaN,
            CikisX = girdi.Kip == GeriAnalizKipi.GirisCikis ? girdi.CikisX : double.NaN,
            Derinlik = girdi.Kip == GeriAnalizKipi.GirisCikis ? girdi.Derinlik : double.NaN,
            SuVar = model.Water.Enabled && model.Water.Level.Count > 0,
            SizmaKullanildi = model.Water.Enabled && model.Water.UAlaniniKullan && model.Water.UAlani is not null,
            DeprempAcikti = model.Seismic.Enabled,
            DrenajsizTabakaVar = materials.Any(m => m.Kind == MaterialKind.SoilCohesive && m.StrengthModel == StrengthModel.Undrained),
        };
        // The unknown layer is forced to drained on the clone, so that c and φ govern it even when
        // the input marked it undrained.
        esas.StrengthModel = StrengthModel.Drained;

        // When no settings are given, Fast quality is used. Later changes are made to the Kopya
        // result rather than to girdi.Arama.
        var aramaRaw = girdi.Arama ?? SearchSettings.ForQuality(SearchQuality.Fast);
        var arama = aramaRaw.Kopya();
        arama.Progress = null;            // arama kendi ilerlemesini bildirmez
        arama.Iptal = iptal;
        arama.WallX = double.NaN;
        // An Auto solver is reported as "wedge". Any other choice is reported by the name of its
        // mapped method.
        sonuc.Cozucu = arama.Solver == SolverChoice.Auto ? "wedge" : GleSolver.NameOf(SolverChoiceMap.ToMethod(arama.Solver));

        // Parametreler DayanimDegistir ile dilim kümesine UYGULANIR.
        var onbellek = new YazilimkararlilikOnbellek(model, girdi.MalzemeIndeksi, arama, model.Settings.KohezyonTerimi, iptal);
        var denenenler = new List<double>();
        if ((girdi.Bilinmeyen == GeriAnalizBilinmeyen.Koheziyon))
        {
            // The step is floored at 0.1 so the loop always ends. The 1e-9 slack keeps the end
            // value despite drift. For example, 20 to 30 in steps of 2.5 gives 20, 22.5, 25, 27.5
            // and 30.
            double adim = Math.Max(girdi.PhiAdim, 0.1);
            for (double v = girdi.PhiBas; v <= girdi.PhiSon + 1e-9; v += adim) denenenler.Add(Math.Round(v, 6));
            // If the end lies below the start, the only trial is PhiBas.
            if (denenenler.Count == 0) denenenler.Add(girdi.PhiBas);
        }
        // An empty target list is treated as a single target of 1.0.
        double[] hedefler = girdi.Hedefler.Length == 0 ? [1.0] : girdi.Hedefler;
        // This count drives the progress bar. With cohesion unknown, 5 trial φ values and 3
        // targets give 15 steps; with φ unknown, it equals the number of targets.
        durum.Toplam = ((girdi.Bilinmeyen == GeriAnalizBilinmeyen.Koheziyon) ? denenenler.Count : 1) * hedefler.Length;
        durum.Sayac = 0;
        var dagilim = new Dictionary<SurfaceGenerator, int>();
        try
        {
            if (girdi.Kip == GeriAnalizKipi.GirisCikis)
            {
                if (!double.IsFinite(girdi.GirisX) || !double.IsFinite(girdi.CikisX))
                    throw new ArgumentException("Giriş/çıkış araması için giriş ve çıkış x değerleri zorunludur.");
                ilerleme?.Invoke(0.02, "Giriş–çıkış kayma yüzeyleri üretiliyor");
                // In entry–exit mode the pool is filled once here and then reused for every target
                // without new searches.
                var yuzeyler = GeriAnalizYuzeyleri.GirisCikis(model, girdi.GirisX, girdi.CikisX, girdi.Derinlik, arama, out bool derinlikUlasilamadi);
                sonuc.DerinlikUlasilamadi = derinlikUlasilamadi;
                foreach (var (s, g) in yuzeyler) onbellek.Havuzla(s, g);
                sonuc.HavuzYuzeySayisi = onbellek.Havuz.Count;
                // Lists the distinct generators present in the pool, ordered by enum value.
                sonuc.TaranTipler = onbellek.Havuz.Select(e => e.Uretec).Distinct().OrderBy(t => (int)t).ToList();
            }
            else
            {
                sonuc.TaranTipler = new() { SurfaceGenerator.EntryExit };
            }

            if (girdi.Bilinmeyen == GeriAnalizBilinmeyen.ResidueSurtunme)
            {
                // Rezidüel sürtünme: c sabit, φ bilinmeyen.
                foreach (double h in hedefler)
                {
                    iptal.ThrowIfCancellationRequested();
                    // With φ unknown the trial φ is NaN, because CP takes φ from the solved value
                    // and c from SabitC.
                    var n = DenemeyiCalistir(onbellek, girdi, sonuc, h, double.NaN, null);
                    sonuc.Noktalar.Add(n);
                    durum.Sayac++;
                    IlerlemeBildir("Hedef Gk çözülüyor", ref durum);
                }
            }
            else foreach (double phi in denenenler)
                foreach (double h in hedefler)
                {
                    iptal.ThrowIfCancellationRequested();
                    var n = DenemeyiCalistir(onbellek, girdi, sonuc, h, phi, null);
                    sonuc.Noktalar.Add(n);
                    durum.Sayac++;
                    IlerlemeBildir($"φ={phi:0.##}°, Gk={h:0.00}", ref durum);
                }
        }
        catch (OperationCanceledException) { sonuc.IptalEdildi = true; }

        // Kritik tip = hedef Gk = 1 noktalarında en sık görülen yüzey üreteci.
        foreach (var n in sonuc.Noktalar.Where(n => Math.Abs(n.Hedef - 1.0) < 1e-9 && n.Yuzey?.Uretec != null))
            dagilim[n.Yuzey!.Uretec!.Value] = dagilim.GetValueOrDefault(n.Yuzey.Uretec.Value) + 1;
        // Points solved before a cancellation are kept, and everything below still runs, so a
        // cancelled run returns a partial result.
        sonuc.KritikTipSayilari = dagilim;
        // On a tie, the generator with the lower enum value wins. If no point with target 1 has a
        // surface, KritikTip is the enum default.
        sonuc.KritikTip = dagilim.Count == 0
            ? default
            : dagilim.OrderByDescending(p => p.Value).ThenBy(p => (int)p.Key).First().Key;
        // Verification rounds in global mode can enlarge the pool after the count taken in
        // entry–exit mode, so the larger value is kept.
        sonuc.HavuzYuzeySayisi = Math.Max(sonuc.HavuzYuzeySayisi, onbellek.Havuz.Count);
        // The sample is drawn from the pool as it stands at the end, including surfaces added
        // during verification.
        DenemeYuzeyleriTopla(onbellek, sonuc);
        sonuc.GercekTaramaSayisi = onbellek.GercekTarama;

        sonuc.SureSn = (DateTime.UtcNow - t0).TotalSeconds;
        ilerleme?.Invoke(1.0, "Tamamlandı");
        return sonuc;
    }

    /// <summary>
    /// Verilen c ve φ için güvenlik katsayısı (Gk) ve kritik yüzey. Özgün model değişmez.
    /// </summary>
    public static double IleriGk(GeriAnalizGirdisi girdi, double c, double phi,
        out GeriAnalizYuzey? yuzey, CancellationToken iptal = default)
    {
        // Forward calculation: applies the given c and φ and returns the resulting Gk. It uses its
        // own cache, so nothing is shared with Calistir.
        yuzey = null;
        var model = girdi.Model!.Clone();
        // Like Calistir, the unknown layer is forced to drained on the clone.
        model.Profile.Materials[girdi.MalzemeIndeksi].StrengthModel = StrengthModel.Drained;
        var arama = (girdi.Arama ?? SearchSettings.ForQuality(SearchQuality.Fast)).Kopya();
        arama.Progress = null;
        arama.Iptal = iptal;
        var sning = new YazilimkararlilikOnbellek(model, girdi.MalzemeIndeksi, arama, model.Settings.KohezyonTerimi, iptal);

        if (girdi.Kip == GeriAnalizKipi.GirisCikis)
        {
            // The entry–exit pool is rebuilt on every call, and the depth-reached flag is ignored
            // here.
            foreach (var (s, g) in GeriAnalizYuzeyleri.GirisCikis(model, girdi.GirisX, girdi.CikisX, girdi.Derinlik, arama, out _))
                sning.Havuzla(s, g);
            // This returns the minimum Gk over the pool and the pooled surface that gave it.
            var (fg, en) = sning.Cozum(c, phi);
            if (en is not null)
            {
                // The winning surface is evaluated once more with the given strengths to get its
                // entry, exit and maximum depth for the summary.
                var final = SurfaceSearch.Degerlendir(model, en.Surface, en.Uretec,
                    AnalysisCase.Static, sning.Kohez, arama, null, double.NaN, DayanimDegistir(en.BazDilimler, sning.MalzemeInd, c, phi));
                yuzey = GeriAnalizMotoru.YuzeyOlustur(model, en.Surface, en.Uretec, final.XEntry, final.XExit, final.MaxDepth);
            }
            // An empty pool, or one without a valid result, leaves the minimum at +∞, which is
            // returned as NaN.
            return double.IsFinite(fg) ? fg : double.NaN;
        }
        else
        {
            // In global mode a full search is run with c and φ applied temporarily. kur is false,
            // so the results are not added to the pool.
            var en = Ara(sning, c, phi, kur: false).Critical;
            if (en is not null)
            {
                yuzey = GeriAnalizMotoru.YuzeyOlustur(model, en.Surface, en.Generator, en.XEntry, en.XExit, en.MaxDepth);
                return en.FactorOfSafety;
            }
        }
        return double.NaN;
    }

    // ------------------------------------------------------------------
    // TEK DENEME — tek hedef Gk için bilinmeyen parametreyi çözer; global dairesel
    // kipte sonuç yeni bir aramayla doğrulanır, gerekirse havuz genişletilip yeniden çözülür.
    // ------------------------------------------------------------------
    private static GeriAnalizNoktasi DenemeyiCalistir(YazilimkararlilikOnbellek ona, GeriAnalizGirdisi girdi,
        GeriAnalizSonucu sning, double hedef, double phi, Action<double, string>? ilerleme)
    {
        // When ezid is true, φ is the unknown and c stays fixed at SabitC; otherwise c is the
        // unknown at the trial φ.
        bool ezid = girdi.Bilinmeyen == GeriAnalizBilinmeyen.ResidueSurtunme;
        var denen = new GeriAnalizNoktasi { Hedef = hedef, Phi = ezid ? double.NaN : phi };

        (double C, double Phi) CP(double b) => ezid ? (girdi.SabitC, b) : (b, phi);  // b: bilinmeyenin değeri

        // Bilinmeyenin arama aralığı.
        double alt, ust;
        // φ is sought between 1° and 50°. c is sought from 0 up to CMax, with an upper limit of at
        // least 1.
        if (ezid) { alt = 1.0;  ust = 50.0; }
        else       { alt = 0.0;  ust = Math.Max(girdi.CMax, 1.0); }

        // Havuz boşsa başlangıç aramasıyla doldurulur.
        if (girdi.Kip == GeriAnalizKipi.GlobalDairesel && ona.Havuz.Count == 0)
        {
            // The seed search uses the clone's current values, with φ at least 10° or c at least
            // 5, and adds its results to the pool.
            var (a0, b0) = ezid ? (girdi.SabitC, Math.Max(ona.Esas.FrictionAngle, 10.0)) : (Math.Max(ona.Esas.Cohesion, 5.0), phi);
            Ara(ona, a0, b0, kur: true);
        }

        // dogrudanUst equals ezid: for φ the upper bound of 50° is tried directly, while for c the
        // upper value grows by doubling from 2.
        var dayanimlar = Coz(ona, CP, alt, ust, hedef, ezid, out var bulundu, out var fgBitti);
        if (girdi.Kip == GeriAnalizKipi.GlobalDairesel)
        {
            SearchResult? son = null; denen.Dogrulandi = false;
            for (int k = 0; k < DogrulamaTurSayisi && bulundu; k++)
            {
                var cp = CP(dayanimlar);
                son = Ara(ona, cp.C, cp.Phi, kur: false);
                var fg = son.Critical?.FactorOfSafety ?? double.NaN;
                denen.DogrulamaGk = fg;
                // A Gk at or above target minus tolerance counts as verified. A non-finite Gk ends
                // the loop unverified.
                if (!double.IsFinite(fg) || fg >= hedef - DogrulamaToleransi) { denen.Dogrulandi = double.IsFinite(fg); break; }
                // The search found a surface below the target, so its candidates join the pool. If
                // none are new, another solve would give the same answer, so the loop stops.
                if (!SonuctanHavuzla(ona, son)) break;
                dayanimlar = Coz(ona, CP, alt, ust, hedef, ezid, out bulundu, out fgBitti);
            }
            // The last verification search's critical surface is attached whether or not it
            // passed; Dogrulandi tells the two cases apart.
            if (bulundu && son?.Critical is not null && denen.Dogrulandi)
                denen.Yuzey = GeriAnalizMotoru.YuzeyOlustur(ona.Model, son.Critical.Surface, son.Critical.Generator,
                    son.Critical.XEntry, son.Critical.XExit, son.Critical.MaxDepth);
            else if (bulundu && son?.Critical is not null)
                denen.Yuzey = GeriAnalizMotoru.YuzeyOlustur(ona.Model, son.Critical.Surface, son.Critical.Generator,
                    son.Critical.XEntry, son.Critical.XExit, son.Critical.MaxDepth);
        }
        else if (bulundu)
        {
            // In entry–exit mode no new search is run; the pooled minimum at the solved strength
            // gives both the check Gk and the surface.
            var cp = CP(dayanimlar);
            var (fg, enKd) = ona.Cozum(cp.C, cp.Phi);
            denen.DogrulamaGk = fg;
            if (enKd is not null)
            {
                // The winning surface is evaluated again on its strength-replaced slices to get
                // its entry, exit and depth.
                var doldurulmus = DayanimDegistir(enKd.BazDilimler, ona.MalzemeInd, cp.C, cp.Phi);
                var final = SurfaceSearch.Degerlendir(ona.Model, enKd.Surface, enKd.Uretec, AnalysisCase.Static,
                    ona.Kohez, ona.Arama, null, double.NaN, doldurulmus);
                denen.Yuzey = GeriAnalizMotoru.YuzeyOlustur(ona.Model, enKd.Surface, enKd.Uretec,
                    final.XEntry, final.XExit, final.MaxDepth);
            }
        }
        denen.Ulasildi = bulundu; denen.SifirYeterli = fgBitti;
        // C and Phi are filled only when a value was found. Otherwise Phi keeps the trial φ, or
        // NaN when φ is the unknown.
        if (bulundu) { var cp = CP(dayanimlar); denen.C = cp.C; denen.Phi = cp.Phi; }

        return denen;
    }

    // Havuzdaki en küçük Gk'yi hedefe eşitleyen bilinmeyen değerini sekant (Illinois)
    // yöntemiyle bulur. Alt sınırda Gk zaten hedefe ulaşıyorsa sifirYeterli = true olur.
    // dogrudanUst: üst sınır doğrudan denenir; aksi halde 2'den başlayıp ikiye katlanarak
    // hedefi aşan bir üst değer aranır.
    private static double Coz(YazilimkararlilikOnbellek ona, Func<double, (double C, double Phi)> esle,
        double alt, double ust, double hedef, bool dogrudanUst, out bool bulundu, out bool sifirYeterli)
    {
        // Bundles the value-to-(c, φ) mapping with the cache so that Es can turn a single number
        // into a pooled minimum Gk.
        var esleyici = new DayanimEszleyici { Esle = esle, Ona = ona };
        bulundu = false;
        sifirYeterli = false;
        double f0 = Es(alt, ref esleyici);
        // An empty pool gives +∞ here, so the method returns NaN with bulundu false.
        if (!double.IsFinite(f0)) return double.NaN;
        // If the lower bound already meets the target, it is the answer. For example, c = 0 giving
        // Gk 1.2 against a target of 1.0 returns 0 with sifirYeterli set.
        if (f0 >= hedef)
        {
            bulundu = true;
            sifirYeterli = true;
            return alt;
        }

        // At this point fa is negative, so a is the below-target end of the bracket.
        double a = alt, fa = f0 - hedef;
        double b = double.NaN, fb = double.NaN;
        if (dogrudanUst)
        {
            b = ust;
            fb = Es(b, ref esleyici) - hedef;
        }
        else
        {
            // With ust = 50, the trials are 2, 4, 8, 16, 32 and then 50. Each trial that falls
            // short becomes the new lower end, and a shortfall at ust gives NaN.
            double deneme = 2.0;
            while (true)
            {
                double x = Math.Min(deneme, ust);
                double fx = Es(x, ref esleyici) - hedef;
                if (fx >= 0.0) { b = x; fb = fx; break; }
                a = x; fa = fx;
                if (x >= ust) return double.NaN;
                deneme *= 2.0;
            }
        }
        // A usable bracket needs a finite, non-negative upper residual.
        if (!double.IsFinite(fb) || fb < 0.0) return double.NaN;

        bulundu = true;
        int taraf = 0;
        // The solve stops once the bracket is narrower than 0.001 for φ, or 0.002 for c.
        double tolerans = dogrudanUst ? 0.001 : 0.002;
        for (int it = 0; it < 60 && b - a > tolerans; it++)
        {
            // False-position estimate. If it is not finite (fb equals fa) or lands outside (a, b),
            // the midpoint is used instead.
            double x = (a * fb - b * fa) / (fb - fa);
            if (!double.IsFinite(x) || x <= a || x >= b) x = (a + b) / 2.0;
            double fx = Es(x, ref esleyici) - hedef;
            if (Math.Abs(fx) < YakinsamaToleransi) return x;
            // Illinois step: when the same end moves twice in a row, the residual at the other end
            // is halved so that end gets pulled in.
            if (fx > 0.0)
            {
                b = x; fb = fx;
                if (taraf == 1) fa /= 2.0;
                taraf = 1;
            }
            else
            {
                a = x; fa = fx;
                if (taraf == -1) fb /= 2.0;
                taraf = -1;
            }
        }
        // b is the above-target end, so the returned value reaches the target within the bracket
        // width.
        return b;
    }

    // Havuz denemeleri için sadeleştirilmiş arama ayarı.
    private static SearchSettings HizliArama(SearchSettings kaynak)
    {
        // Pool searches run with the composite, weak-layer, wedge and undermining generators
        // turned off.
        var ayar = kaynak.Kopya();
        ayar.UseComposite = false;
        ayar.UseWeakLayer = false;
        ayar.UseWedge = false;
        ayar.UseUndermining = false;
        ayar.Progress = null;
        return ayar;
    }

    // Bilinmeyen malzemeye geçici olarak c ve φ atayıp tam yüzey araması yapar.
    private static SearchResult Ara(YazilimkararlilikOnbellek ona, double c, double phi, bool kur)
    {
        ona.Iptal.ThrowIfCancellationRequested();
        var esas = ona.Esas;
        double eskiC = esas.Cohesion;
        double eskiPhi = esas.FrictionAngle;
        // The clone's layer object is changed in place for the search and restored in finally,
        // even when Run throws or is cancelled.
        esas.Cohesion = c;
        esas.FrictionAngle = phi;
        SearchResult sonuc;
        try
        {
            sonuc = SurfaceSearch.Run(ona.Model, AnalysisCase.Static, HizliArama(ona.Arama), ona.Kohez);
        }
        finally
        {
            esas.Cohesion = eskiC;
            esas.FrictionAngle = eskiPhi;
        }
        // Counts full searches; Calistir reports the total as GercekTaramaSayisi.
        ona.GercekTarama++;
        if (kur) SonuctanHavuzla(ona, sonuc);
        return sonuc;
    }

    // Arama sonucundaki geçerli adayları Gk sırasıyla havuza ekler; en az biri eklendiyse true.
    private static bool SonuctanHavuzla(YazilimkararlilikOnbellek ona, SearchResult son)
    {
            // Collects the reported candidates, the best candidates and the critical surface.
            // Sorting by Gk lets the lowest surfaces enter first when the cap is reached.
            var tum = ((IEnumerable<SearchCandidate>)son.Reported)
                .Concat(son.Best);
            if (son.Critical is not null) tum = tum.Prepend(son.Critical);
            int dene = 0;
            foreach (var x in tum.Where(s => s.IsValid && double.IsFinite(s.FactorOfSafety)).OrderBy(s => s.FactorOfSafety))
            {
                if (dene >= HavuzaEklemeSiniri) break;
                if (ona.Havuzla(x.Surface, x.Generator)) dene++;
            }
            return dene > 0;
    }

    // Dilimlerde zemin yüzeyi ile kayma tabanı arasındaki en büyük düşey mesafe.
    internal static double EnDerinlik(SliceSet db)
    {
        // Starts at zero, so an empty slice set gives a depth of 0.
        double bk = 0;
        foreach (var dilim in db.Slices)
            bk = Math.Max(bk, Math.Max(dilim.YTopLeft - dilim.YBaseLeft, dilim.YTopRight - dilim.YBaseRight));
        return bk;
    }

    // Havuzdaki yüzeylerden derinliğe göre dağılmış bir örnek seçer ve sonuca yazar.
    private static void DenemeYuzeyleriTopla(YazilimkararlilikOnbellek ona, GeriAnalizSonucu sning)
    {
        // Only pooled surfaces with valid, non-empty slices are kept, ordered by depth and then by
        // entry x.
        var sirali = ona.Havuz
            .Where(e => e.BazDilimler.IsValid && e.BazDilimler.Slices.Count > 0)
            .Select(e => (e, derinlik: EnDerinlik(e.BazDilimler)))
            .OrderBy(t => t.derinlik).ThenBy(t => t.e.BazDilimler.XEntry)
            .ToList();
        if (sirali.Count == 0) return;

        GeriAnalizYuzey Ciz((HavuzElemani e, double derinlik) t)
            => YuzeyOlustur(ona.Model, t.e.Surface, t.e.Uretec, t.e.BazDilimler.XEntry, t.e.BazDilimler.XExit, t.derinlik, CizimOrnekSayisi);

        // Picks evenly spaced positions in depth order. From 100 surfaces with n = 40, index
        // k*99/39 gives 0, 3, 5 and so on up to 99. The sorted set drops repeats and keeps depth
        // order.
        var secilenler = new SortedSet<int>();
        int n = Math.Min(DenemeOrnekSayisi, sirali.Count);
        for (int k = 0; k < n; k++)
            secilenler.Add(n == 1 ? 0 : (int)Math.Round((double)k * (sirali.Count - 1) / (n - 1)));
        // Her üreteç en az bir yüzeyle temsil edilir.
        foreach (var grup in Enumerable.Range(0, sirali.Count).GroupBy(i => sirali[i].e.Uretec))
            if (!grup.Any(secilenler.Contains))
            {
                var liste = grup.ToList(); secilenler.Add(liste[liste.Count / 2]);
            }

        sning.DenemeYuzeyleri = [.. secilenler.Select(i => Ciz(sirali[i]))];
        // The first and last entries in depth order are the shallowest and the deepest pooled
        // surfaces.
        sning.EnSigYuzey = Ciz(sirali[0]);
        sning.EnDerinYuzey = Ciz(sirali[^1]);
        // Left and right ends are taken as min and max of entry and exit, so slide direction does
        // not matter.
        var solUclar = sirali.Select(t => Math.Min(t.e.BazDilimler.XEntry, t.e.BazDilimler.XExit));
        var sagUclar = sirali.Select(t => Math.Max(t.e.BazDilimler.XEntry, t.e.BazDilimler.XExit));
        sning.DenemeSolUcMin = solUclar.Min(); sning.DenemeSolUcMax = solUclar.Max();
        sning.DenemeSagUcMin = sagUclar.Min(); sning.DenemeSagUcMax = sagUclar.Max();
    }

    /// <summary>Çizim ve rapor için kayma yüzeyinin özeti.</summary>
    internal static GeriAnalizYuzey YuzeyOlustur(SlopeModel model, SlipSurface yuzey, SurfaceGenerator uretec, double x1, double x2, double derinlik, int ornek = 60)
    {
        var g = new GeriAnalizYuzey { Uretec = uretec, XGiris = x1, XCikis = x2,
            YGiris = model.GroundSurface.YAt(x1), YCikis = model.GroundSurface.YAt(x2), MaksDerinlik = derinlik };
        // Centre and radius are recorded for non-polygonal surfaces, and for polygonal ones that
        // define a moment centre.
        if (yuzey.Kind != SurfaceKind.Polygonal || yuzey.MomentCentreDefined)
        {
            g.MerkezX = yuzey.CenterX; g.MerkezY = yuzey.CenterY; g.Yaricap = yuzey.Radius;
        }
        double xl = Math.Min(x1, x2), xr = Math.Max(x1, x2);
        // The surface is sampled left to right between the ends, and each coordinate is rounded to
        // 3 decimals.
        foreach (var p in yuzey.Sample(xl, xr, ornek))
            g.Noktalar.Add([Math.Round(p.X, 3), Math.Round(p.Y, 3)]);
        return g;
    }

    /// <summary>
    /// Maps progress onto 0.05–0.98, capped at 0.99. For example, 3 of 15 steps gives 0.05 + 0.93 ×
    /// 0.2 = 0.236.
    /// </summary>
    private static void IlerlemeBildir(string mesaj, ref IlerlemeDurumu f)
        => f.Ilerleme?.Invoke(Math.Min(0.99, 0.05 + 0.93 * f.Sayac / Math.Max(f.Toplam, 1)), mesaj);

    /// <summary>
    /// Bilinmeyenin verilen değeri için havuzdaki en küçük Gk.
    /// </summary>
    private static double Es(double deger, ref DayanimEszleyici esleyici)
    {
        // Maps the unknown's value to (c, φ) and returns the pool minimum, which may be +∞.
        var (c, phi) = esleyici.Esle(deger);
        return esleyici.Ona.Cozum(c, phi).Fg;
    }

    /// <summary>
    /// A pooled surface with its generator and its slices cut once with the model's own strengths;
    /// trial strengths are applied per evaluation.
    /// </summary>
    private sealed class HavuzElemani
    {
        public SlipSurface Surface = null!;
        public SurfaceGenerator Uretec;
        public SliceSet BazDilimler = null!;
    }

    /// <summary>
    /// Holds the working model, the settings, the pool and its keys for one run. Every trial reads
    /// and extends the same instance.
    /// </summary>
    private sealed class YazilimkararlilikOnbellek
    {
        public SlopeModel Model;
        public int MalzemeInd;
        public SearchSettings Arama;
        public CohezyonTerimi Kohez;
        public CancellationToken Iptal;
        public int GercekTarama;
        public List<HavuzElemani> Havuz = new();
        /// <summary>
        /// Geometry keys already offered to Havuzla, including those whose slicing proved invalid.
        /// </summary>
        public HashSet<string> Anahtarlar = new();

        public YazilimkararlilikOnbellek(SlopeModel model, int malzemeInd, SearchSettings arama,
            CohezyonTerimi kohez, CancellationToken iptal)
        {
            Model = model;
            MalzemeInd = malzemeInd;
            Arama = arama;
            Kohez = kohez;
            Iptal = iptal;
        }

        public SoilLayer Esas => Model.Profile.Materials[MalzemeInd];

        // Havuzdaki her yüzey için verilen c ve φ ile Gk; en küçüğü ve yüzeyi.
        public (double Fg, HavuzElemani? En) Cozum(double c, double phi)
        {
            Iptal.ThrowIfCancellationRequested();
            // Unset slots stay at +∞, so invalid, non-finite or non-positive results never become
            // the minimum.
            var gkler = new double[Havuz.Count];
            Array.Fill(gkler, double.PositiveInfinity);
            var secenekler = new ParallelOptions { CancellationToken = Iptal };
            // Each pooled surface is evaluated on its own thread and writes only its own slot, so
            // no locking is needed for the results.
            Parallel.For(0, Havuz.Count, secenekler, i =>
            {
                var e = Havuz[i];
                var dilimler = DayanimDegistir(e.BazDilimler, MalzemeInd, c, phi);
                var aday = SurfaceSearch.Degerlendir(Model, e.Surface, e.Uretec, AnalysisCase.Static,
                    Kohez, Arama, null, double.NaN, dilimler);
                if (aday.IsValid && double.IsFinite(aday.FactorOfSafety) && aday.FactorOfSafety > 0.0)
                    gkler[i] = aday.FactorOfSafety;
            });
            double enKucuk = double.PositiveInfinity;
            int enIndeks = -1;
            // The strict comparison lets the earliest pooled surface win a tie.
            for (int j = 0; j < gkler.Length; j++)
            {
                if (gkler[j] < enKucuk)
                {
                    enKucuk = gkler[j];
                    enIndeks = j;
                }
            }
            // With no finite result, the method returns +∞ and null.
            return (enKucuk, enIndeks < 0 ? null : Havuz[enIndeks]);
        }

        // Yüzeyi dilimleyip havuza ekler; daha önce eklenmiş ya da geçersizse false.
        public bool Havuzla(SlipSurface yuzey, SurfaceGenerator uretec)
        {
            // The key combines generator, centre, radius, point count and every path point. The
            // same geometry from a different generator therefore counts as a separate entry.
            string anahtar = $"{uretec}|{yuzey.CenterX:R}|{yuzey.CenterY:R}|{yuzey.Radius:R}|{(yuzey.Path == null ? 0 : yuzey.Path.Count)}|"
                + (yuzey.Path == null ? string.Empty : string.Join(";", yuzey.Path.Points.Select(p => $"{p.X:R},{p.Y:R}")));
            // The key is stored before slicing, so a surface that proves invalid is turned away on
            // later offers without being sliced again.
            if (!Anahtarlar.Add(anahtar)) return false;
            var dilimler = Slicer.Build(Model, yuzey);
            if (!dilimler.IsValid) return false;
            Havuz.Add(new HavuzElemani { Surface = yuzey, Uretec = uretec, BazDilimler = dilimler });
            return true;
        }
    }

    private struct IlerlemeDurumu
    {
        public Action<double, string>? Ilerleme;
        public int Sayac;
        public int Toplam;
    }

    /// <summary>
    /// Passed by ref to Es so that Coz can evaluate trial values without building a new closure
    /// each time.
    /// </summary>
    private struct DayanimEszleyici
    {
        public Func<double, (double C, double Phi)> Esle;
        public YazilimkararlilikOnbellek Ona;
    }
}
