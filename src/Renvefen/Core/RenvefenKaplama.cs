/*
 * Works out how a shotcrete-and-mesh cladding on the slope face changes stability, and checks the
 * cladding shell itself. YuzParcalari picks the ground-surface segments that carry the cladding.
 * YukleriUret, KabukTahkikiYap and MetrajYap each call it again, so all three work on the same
 * segments. Hesapla builds a clad model through KaplamaliModel and compares the given unclad
 * results against it for each analysis case. It then runs the shell check and the quantity
 * take-off, which both write into the same result object. RaporSatirlari turns that object into
 * report lines.
 */
using System.Globalization;

namespace Renvefen.Core;

/// <summary>
/// Güçlendirilmiş şev yüzeyi kaplaması (püskürtme beton + hasır) hesabı: kaplama ağırlığının yüzey yükü olarak
/// modele eklenmesi, kaplamasız/kaplamalı güvenlik sayılarının karşılaştırılması, kabuk tahkiki ve metraj.
/// </summary>
public static class RenvefenKaplama
{
    // Malzeme katsayıları: γ_c beton, γ_s hasır çeliği.
    private const double GammaC = 1.5;
    private const double GammaS = 1.15;
    /// <summary>TS 500 eğilme hesabına verilen hasır çeliği dayanımı (MPa).</summary>
    private const double Fyk = 500.0;

    /// <summary>
    /// Kaplamanın taşındığı zemin yüzeyi parçaları.
    /// Kaplama çizgisi varsa orta noktası bir çizgi üzerinde olan eğimli parçalar; yoksa minimum eğim eşiğini aşan parçalar.
    /// </summary>
    public static List<(Pt P1, Pt P2)> YuzParcalari(SlopeModel model, RenvefenKaplamaGirdisi g)
    {
        var sonuc = new List<(Pt, Pt)>();
        IReadOnlyList<Pt> pts = model.GroundSurface.Points;
        if (g.Cizgiler is { Count: > 0 })
        {
            // Each pair of consecutive ground points forms one candidate segment, so n points give
            // n−1 candidates.
            for (int i = 0; i + 1 < pts.Count; i++)
            {
                Pt a = pts[i], b = pts[i + 1];
                // Segments with almost zero length are skipped. A near-zero length would later
                // give zero lengths and divisions by zero in the load and shell formulas.
                if (Math.Sqrt(Math.Pow(b.X - a.X, 2) + Math.Pow(b.Y - a.Y, 2)) < 1e-6) continue;
                if (Math.Abs(b.Y - a.Y) < 1e-9) continue; // düz zemin parçası
                double orta_x = (a.X + b.X) / 2.0, orta_y = (a.Y + b.Y) / 2.0;
                // Only the segment midpoint is tested against the lines, with a 0.001 tolerance. A
                // segment that crosses a cladding line without its midpoint lying on it is
                // therefore not selected.
                if (g.Cizgiler.Any(c => c.Uzerinde(orta_x, orta_y, 0.001))) sonuc.Add((a, b));
            }
            return sonuc;
        }
        // When no cladding lines are given, the minimum face angle becomes a gradient threshold.
        // For example, 30° gives tan ≈ 0.577.
        double esik = Math.Tan(g.RenvefenYuzuMinEgimDerece * Math.PI / 180.0);
        for (int i = 0; i + 1 < pts.Count; i++)
        {
            Pt a = pts[i], b = pts[i + 1];
            double dx = Math.Abs(b.X - a.X), dy = Math.Abs(b.Y - a.Y);
            if (Math.Sqrt(dx * dx + dy * dy) < 1e-6) continue;
            // Segments flatter than the threshold are dropped, as are horizontal ones. With a 30°
            // minimum, dx = 2 and dy = 1 gives 1 ≤ 1.155, so that segment is skipped. Segments at
            // the threshold angle or steeper are kept.
            if (dy <= esik * dx - 1e-12 || dy <= 1e-9) continue;
            sonuc.Add((a, b));
        }
        return sonuc;
    }

    /// <summary>Kaplama ağırlığından yüz parçaları üzerinde kalıcı yayılı yükler üretir; numaralar mevcut yüklerin en büyüğünden devam eder.</summary>
    public static List<Surcharge> YukleriUret(SlopeModel model, RenvefenKaplamaGirdisi g)
    {
        var yukler = new List<Surcharge>();
        // The cladding self-weight per unit face area is thickness × unit weight. For example,
        // 0.10 m × 24 kN/m³ = 2.4 kN/m².
        double q_b = g.KalinlikM * g.BirimAgirlikKnM3;  // kN/m²
        // The load number is set before the zero-weight check. New loads continue after the
        // largest existing Number, not after the count, so gaps in the existing numbering are
        // preserved.
        int sayac = model.Surcharges.Count == 0 ? 1 : model.Surcharges.Max(c => c.Number) + 1;
        if (q_b <= 0) return yukler;
        foreach (var (a, b) in YuzParcalari(model, g))
        {
            double dx = Math.Abs(b.X - a.X), dy = Math.Abs(b.Y - a.Y);
            double uzunluk = Math.Sqrt(dx * dx + dy * dy);
            // The face weight is spread over the horizontal projection. On a vertical or
            // near-vertical face dx approaches zero, so the load width is kept at no less than 10%
            // of the slope length to stop the intensity from blowing up.
            double izdusum = Math.Max(dx, 0.1 * uzunluk);  // dik parçada izdüşüm en az uzunluğun %10'u
            double orta_x = (a.X + b.X) / 2.0;
            // The intensity is scaled so that the total load equals the weight along the sloped
            // length. For dx = 3, dy = 4 and a length of 5, q = 2.4 × 5 / 3 = 4.0 kN/m² over 3 m,
            // which is 12 kN/m = 2.4 × 5.
            double q = q_b * uzunluk / izdusum;
            yukler.Add(new Surcharge
            {
                Number = sayac++, Kind = LoadKind.Permanent,
                Name = Diagnostics.Pick("Etkileşim – kaplama yükü (yüzey)", "Interaction — cladding load (surface)"),
                StartX = orta_x - izdusum / 2.0, EndX = orta_x + izdusum / 2.0,
                Q1 = q, Q2 = q,
            });
        }
        return yukler;
    }

    /// <summary>
    /// Kaplamalı analiz modeli: modelin kopyasına yalnız üretilen yüzey yükleri eklenir.
    /// </summary>
    public static SlopeModel KaplamaliModel(SlopeModel model, RenvefenKaplamaGirdisi g)
    {
        // The surcharges are added to the clone m rather than to model. Passing m to YukleriUret
        // also makes the new numbering follow the clone's own loads.
        var m = model.Clone();
        if (g.Etkin)
            m.Surcharges.AddRange(YukleriUret(m, g));
        return m;
    }

    /// <summary>
    /// Kaplamalı analiz: her analiz durumu için kaplamalı modelde arama yapılır ve kaplamasız sonucun kritik
    /// yüzeyi kaplamalı modelde yeniden çözülür; ardından kabuk tahkiki ve metraj hesaplanır.
    /// </summary>
    public static RenvefenKaplamaSonucu Hesapla(SlopeModel model, RenvefenKaplamaGirdisi g, SearchSettings search,
        IReadOnlyDictionary<AnalysisCase, SearchResult> kaplamasiz)
    {
        // The result keeps its own copy of the input, and RaporSatirlari reads that copy. When
        // cladding is disabled, the result has empty lists and no quantities.
        var sonuc = new RenvefenKaplamaSonucu { Girdi = g.Kopya() };
        if (!g.Etkin) return sonuc;
        SlopeModel kaplamali = KaplamaliModel(model, g);
        // An unchanged surcharge count means YukleriUret produced nothing, either because the
        // weight is not positive or because no segment qualified. A note explains that the clad
        // results equal the unclad ones.
        if (kaplamali.Surcharges.Count == model.Surcharges.Count)
            sonuc.Notlar.Add(Diagnostics.Pick("Kaplama yüz parçalarıyla kesişen bir etki üretmedi; yük tanımlanmadı — aynı Gs/yükler sonucu.",
                "Cladding produced no effect on the face segments; no load was defined — same FoS/loads result."));
        // For each case given in kaplamasiz, three safety factors are recorded: the unclad
        // critical surface, that same surface re-solved on the clad model, and a fresh search on
        // the clad model. If the unclad result has no critical surface, the same-surface value
        // stays NaN.
        foreach (var (durum, kama_sonucu) in kaplamasiz)
        {
            SearchResult k = SurfaceSearch.Run(kaplamali, durum, search, null);
            double gs_kaplamali_ayni = double.NaN;
            if (kama_sonucu.Critical is not null)
            {
                CircleResult ayni = Tbdy2018Solver.SolveAuto(kaplamali, kama_sonucu.Critical.Surface, durum, kaplamali.Settings.KohezyonTerimi);
                gs_kaplamali_ayni = ayni.IsValid ? ayni.FactorOfSafety : double.NaN;
            }
            sonuc.Gs.Add(new RenvefenKaplamaGsSatiri
            {
                Durum = durum,
                GsKaplamasiz = kama_sonucu.Critical?.FactorOfSafety ?? double.NaN,
                GsKaplamaliAyniYuzey = gs_kaplamali_ayni,
                GsKaplamali = k.Critical?.FactorOfSafety ?? double.NaN,
                Gerekli = model.Settings.RequiredFactorFor(durum),
            });
        }
        // Both checks receive the unclad model. YuzParcalari depends only on the ground surface
        // and the input, and the surcharges are not used here, so the segments are the same as
        // those used for loading.
        KabukTahkikiYap(model, g, sonuc);
        MetrajYap(model, g, sonuc);
        return sonuc;
    }

    /// <summary>
    /// Kaplama kabuk tahkiki: her yüz parçası için iki kama derinliğinde kabuk kuvveti, çekme/basınç kapasitesi,
    /// TS 500 eğilme ve kesme oranları hesaplanır.
    /// </summary>
    public static void KabukTahkikiYap(SlopeModel model, RenvefenKaplamaGirdisi g, RenvefenKaplamaSonucu sonuc)
    {
        double tk = g.KalinlikM;
        double gamma = g.BirimAgirlikKnM3;
        double fck = ZeminCivisiTasarim.FckOku(g.BetonSinifi);
        var hasir_okuma = HasirKatalogu.Oku(g.HasirTanimi, g.HasirBoyunaRenvefenDogrultusunda);
        // The shell force always uses the required factor for the static case, whatever cases were
        // analysed above.
        double gs_gerekli = model.Settings.RequiredFactorFor(AnalysisCase.Static);  // her zaman statik durum
        // If the model's water unit weight is not positive, 9.81 kN/m³ is used for the undrained
        // water pressure.
        double su_birim = model.Water.WaterUnitWeight > 0 ? model.Water.WaterUnitWeight : 9.81;
        // An unrecognised concrete class stops the whole shell check after adding a note. The
        // Kabuk list stays empty, but Hesapla still runs the quantity take-off.
        if (!double.IsFinite(fck))
        {
            sonuc.Notlar.Add(string.Format(CultureInfo.CurrentCulture,
                Diagnostics.Pick("Beton sınıfı '{0}' tanınmıyor; kaplama tahkiki atlanmıştır.", "Concrete class '{0}' not recognized; cladding design check skipped."), g.BetonSinifi));
            return;
        }
        // An unreadable mesh only adds a note. The check goes on with zero steel area, so tension
        // capacity becomes NaN, and the tension and bending ratios become infinite whenever there
        // is force or moment.
        if (!hasir_okuma.Gecerli)
            sonuc.Notlar.Add(string.Format(CultureInfo.CurrentCulture, Diagnostics.Pick("Hasır tanımı okunamıyor: {0} İhmal edilmiş çelikle hesap yapılıyor.", "Wire mesh definition cannot be read: {0}; analysis assumes negligible reinforcement."), hasir_okuma.Hata));
        double fctd = fck / GammaC;
        double fctwd = 0.35 * Math.Sqrt(fck) / GammaC;
        double fyd_hasir = 434.7826086956522;  // 500 / 1.15 (N/mm²)
        double asd_hasir_mm2p = hasir_okuma.Hasir is HasirTipi h ? h.AsDuseyMm2PerM : 0.0;
        // Half the shell thickness in millimetres serves as the section depth for bending and
        // shear. For example, 0.10 m gives 50 mm.
        double Nonc = tk * 1000.0 / 2.0;  // mm — yarı kalınlık
        int parca_s = 0;
        foreach (var (a, b) in YuzParcalari(model, g))
        {
            parca_s++;
            double dx = Math.Abs(b.X - a.X), dy = Math.Abs(b.Y - a.Y);
            double uzunluk = Math.Sqrt(dx * dx + dy * dy);
            double egim = Math.Atan2(dy, dx);
            double orta_x = (a.X + b.X) / 2.0, orta_y = (a.Y + b.Y) / 2.0;
            // The material is looked up 0.05 m below the segment midpoint, so the point falls
            // inside the soil and not on the ground-surface boundary.
            int mat = model.Profile.MaterialAt(orta_x, orta_y - 0.05);  // sınıra kayarsa alttaki malzeme sayılır
            // Yüz parçasının hemen altındaki malzeme
            if (mat < 0 || mat >= model.Profile.Materials.Count)
            {
                sonuc.Notlar.Add(Diagnostics.Pick($"Kaplama {parca_s}: üzerindeki zemin malzemesi bulunamadı; tahkik atlandı.", $"Cladding {parca_s}: overlying soil material not found; check skipped."));
                continue;
            }
            SoilLayer zemin = model.Profile.Materials[mat];
            bool drenajsiz = zemin.StrengthModel == StrengthModel.Undrained;
            double zemin_su = drenajsiz ? zemin.UndrainedShearStrength : zemin.Cohesion;
            // For undrained material, the undrained strength stands in for cohesion and friction
            // is set to zero.
            double zemin_mu = drenajsiz ? 0.0 : Math.Tan(zemin.FrictionAngle * Math.PI / 180.0);
            double zemin_gamma = zemin.UnitWeight;
            // Each segment is checked for two wedge depths, 0.5 m and 1.0 m, so every segment
            // gives two rows.
            foreach (double pg in new[] { 0.5, 1.0 })
            {
                // These lines model a planar wedge on the face, per unit area. The weight is soil
                // γ × depth plus the cladding weight. The driving term is W·sinβ and the resisting
                // term is c + W·cosβ·tanφ. The shell carries whatever driving force exceeds
                // resistance divided by the required factor, times the segment length.
                double tutma_agirligi = zemin_gamma * pg + gamma * tk;
                double n = tutma_agirligi * Math.Sin(egim);
                double r = zemin_su + tutma_agirligi * Math.Cos(egim) * zemin_mu;
                double gs_kama = n > 1e-9 ? r / n : double.PositiveInfinity;
                // Worked example: γ = 18, depth = 1, cladding 2.4, so W = 20.4. At β = 45°, n =
                // 14.42. With c = 5 and φ = 30°, r = 13.33 and Gs_kama = 0.92. With a required
                // factor of 1.5, the force is (14.42 − 8.88) × length ≈ 5.54 × length kN/m.
                double kabuk_kuvveti = Math.Max(0.0, n - r / gs_gerekli) * uzunluk;
                double cekme_kapasitesi = asd_hasir_mm2p > 0.0 ? asd_hasir_mm2p * fyd_hasir / 1000.0 : double.NaN;  // kN/m
                double basinc_kapasitesi = 0.85 * fctd * tk * 1000.0;  // kN/m (0.85×fctd)
                // The pressure on the shell between supports is the normal soil pressure of the
                // wedge, plus hydrostatic water pressure at wedge depth when there is no drainage.
                double q = zemin_gamma * pg * Math.Cos(egim) + (g.DrenajYok ? su_birim * pg : 0.0);  // drenaj yoksa su basıncı eklenir
                double ocak = g.CepAcikligiM;
                // The shell is treated as a simply supported strip across the given span. For q =
                // 10 kN/m² and a span of 1.5 m, M = 2.81 kN·m/m and V = 7.5 kN/m.
                double M = q * ocak * ocak / 8.0;
                double V = q * ocak / 2.0;
                var egilme = Ts500Egilme.Hesapla(fck, Fyk, GammaC, GammaS, Nonc, M);
                // The shear resistance is 0.65 × fctwd (N/mm²) × half thickness (mm), which gives
                // N/mm, that is kN/m. The ×1000 and /1000 cancel.
                double vcr = 0.65 * fctwd * 1000.0 * Nonc / 1000.0;  // kN/m
                // The tension ratio is zero when no shell force is needed. It is infinite when the
                // mesh gives no finite positive capacity.
                double red1 = kabuk_kuvveti <= 0.0 ? 0.0 : double.IsFinite(cekme_kapasitesi) && cekme_kapasitesi > 0.0
                                ? kabuk_kuvveti / cekme_kapasitesi
                                : double.PositiveInfinity;
                double red2 = kabuk_kuvveti / basinc_kapasitesi;
                // The bending ratio compares the required steel with the mesh steel. It is zero
                // without moment, and infinite when the TS 500 solution is invalid or there is no
                // mesh steel.
                double red3 = M <= 0.0 ? 0.0 : !egilme.Gecerli ? double.PositiveInfinity : asd_hasir_mm2p > 0.0 ? egilme.AsMm2PerM / asd_hasir_mm2p : double.PositiveInfinity;
                double red4 = V / vcr;
                // The largest of the tension, compression, bending and shear ratios is stored as
                // the governing ratio for the row.
                double en_buyuk = new[] { red1, red2, red3, red4 }.Max();
                sonuc.Kabuk.Add(new RenvefenKabukTahkikSatiri
                {
                    Ad = Diagnostics.Pick("Kaplama ", "Cladding ") + parca_s.ToString() + ", pg=" + pg.ToString("0.###", CultureInfo.CurrentCulture),
                    EgimDerece = egim * 180.0 / Math.PI,
                    UzunlukM = uzunluk,
                    KamaDerinligiM = pg,
                    GsKama = gs_kama,
                    GerekliGs = gs_gerekli,
                    KabukKuvvetiKnM = kabuk_kuvveti,
                    CekmeKapasitesiKnM = cekme_kapasitesi,
                    BasincKapasitesiKnM = basinc_kapasitesi,
                    MEdKnm = M,
                    VEdKn = V,
                    GerekliAsMm2 = egilme.Gecerli ? egilme.AsMm2PerM : double.NaN,
                    MevcutAsMm2 = asd_hasir_mm2p,
                    VcrKn = vcr,
                    EnBuyukOran = en_buyuk,
                });
            }
        }
    }

    /// <summary>Kaplama malzeme metrajı: yüz uzunluğu, hacim ve hasır ağırlığı.</summary>
    public static void MetrajYap(SlopeModel model, RenvefenKaplamaGirdisi g, RenvefenKaplamaSonucu sonuc)
    {
        double toplam_uzunluk = 0;
        foreach (var (a, b) in YuzParcalari(model, g))
        {
            // The same cladding segments are summed here, so the quantity length equals the face
            // length that was loaded and checked.
            double dx = b.X - a.X, dy = b.Y - a.Y;
            toplam_uzunluk += Math.Sqrt(dx * dx + dy * dy);
        }

        var hasir_okuma = HasirKatalogu.Oku(g.HasirTanimi, g.HasirBoyunaRenvefenDogrultusunda);
        double hasir_kg_m2 = double.NaN;
        // The mesh mass per m² is the total steel area in both directions × 1e-6 (mm² to m²) ×
        // 7850 kg/m³. For example, 400 mm²/m gives 3.14 kg/m². It stays NaN when the mesh could
        // not be read.
        if (hasir_okuma.Hasir is HasirTipi hs) hasir_kg_m2 = (hs.AsBoyunaMm2PerM + hs.AsEnineMm2PerM) * 1e-6 * 7850.0;
        sonuc.Metraj = new RenvefenKaplamaMetraj
        {
            YuzUzunluguM = toplam_uzunluk,
            HacimM3PerM = toplam_uzunluk * g.KalinlikM,
            HasirKgPerM2 = hasir_kg_m2,
            HasirKgPerM = double.IsFinite(hasir_kg_m2) ? hasir_kg_m2 * toplam_uzunluk : double.NaN,
            RenvefenGenisligiM = g.RenvefenGenisligiM,
        };
    }

    /// <summary>
    /// Any case other than Static and SeismicPlusKv is labelled as the Seismic−KV case.
    /// </summary>
    private static string DurumAdi(AnalysisCase c) => c switch
    {
        AnalysisCase.Static => Diagnostics.Pick("Statik", "Static"),
        AnalysisCase.SeismicPlusKv => Diagnostics.Pick("Deprem+KV", "Seismic+KV"),
        _ => Diagnostics.Pick("Deprem−KV", "Seismic−KV"),
    };

    /// <summary>Rapor satırları (kaplamasız/kaplamalı Gs, kabuk tahkiki, kaplama notları, metraj); kaplama etkin değilse boş liste döner.</summary>
    public static List<string> RaporSatirlari(RenvefenKaplamaSonucu s)
    {
        var y = new List<string>();
        var kültür = CultureInfo.CurrentCulture;
        // The enabled flag of the stored input copy decides the output, not the current input.
        if (!s.Girdi.Etkin) return y;
        // The scope line appears only when cladding lines were given. If no quantities exist, the
        // length prints as NaN.
        if (s.Girdi.Cizgiler is { Count: > 0 })
            y.Add(string.Format(kültür, Diagnostics.Pick("Renvefen yüzeyi yükü kapsamı: kaplama çizgileri ({0} parçalı) üzerindeki zemin — kaplama uzunluğu {1:0.##} m.", "Wall surcharge scope: soil along cladding lines ({0} segments) — cladding length {1:0.##} m."), s.Girdi.Cizgiler.Count, s.Metraj?.YuzUzunluguM ?? double.NaN));
        // Format arguments are deliberately out of order: {3} is the load intensity and {4} is
        // f_ck, which is parsed again from the class text.
        y.Add(string.Format(kültür, Diagnostics.Pick("Püskürtme beton {0} cm, {1} ({3:0.##} kN/m²), hasır {2} (D-284/D-138 tablosu 5x15 satırı); TS 500 ekman tablosu; beton sınıfı f_ck = {4:0.##} MPa.", "Shotcrete {0} cm, {1} ({3:0.##} kN/m²), mesh {2} (D-284/D-138 catalog row 5x15); TS 500 trowelled table; concrete class f_ck = {4:0.##} MPa."), s.Girdi.KalinlikCm, s.Girdi.BetonSinifi, s.Girdi.HasirTanimi, s.YukKnM2, ZeminCivisiTasarim.FckOku(s.Girdi.BetonSinifi)));
        foreach (var satir in s.Gs)
        {
            string durum;
            // The difference is classed as follows: not finite means unknown, an absolute value
            // below 0.0005 means unchanged, a negative value is reported as improved, and a
            // positive one as worsened.
            double fark = satir.Fark;
            if (!double.IsFinite(fark))
                durum = Diagnostics.Pick("bilgisiz", "unknown");
            else if (Math.Abs(fark) < 0.0005)
                durum = Diagnostics.Pick("değişimsiz", "unchanged");
            else if (fark < 0)
                durum = Diagnostics.Pick("iyileşti", "improved");
            else
                durum = Diagnostics.Pick("kötüleşti", "worsened");
            // Placeholder {3} is the clad factor on the unclad critical surface. {1} and {2} are
            // the unclad and clad search results.
            y.Add(string.Format(kültür, Diagnostics.Pick("Kaplamasız/Kaplamalı Gs ({0}): {1:0.###} → {2:0.###} (Δ {4:+0.###}/ {5:0.###}) [kaplamasız yüzeyde: {3:0.###}; {6}]", "Unclad/clad FoS ({0}): {1:0.###} → {2:0.###} (Δ {4:+0.###}/ {5:0.###}) [on the unclad surface: {3:0.###}; {6}]"),
                DurumAdi(satir.Durum), satir.GsKaplamasiz, satir.GsKaplamali, satir.GsKaplamaliAyniYuzey, fark, satir.Gerekli, durum));
        }
        foreach (var satir in s.Kabuk)
        {
            y.Add(string.Format(kültür,
                Diagnostics.Pick("Kabuk tahkiki {0}: eğim {1:0.#}°, uzunluk {2:0.###} m, Gs_kama {3:0.###} ≥ gerekli {4:0.###}; kabuk kuvveti {5:0.##} kN/m ≤ çekme kapasitesi {6:0.##} ≤ basınç {7:0.##}; TS 500 + ZDİH P=±2.19: Med {8:0.##} kN·m/ Ved {9:0.##} kN/m; As,req {10:0.###} mm²/m ≤ hasır {11:0.###}; Vcr,ihmal {12:0.##} ≥ Ved → en büyük oran={13:0.##} {14}", "Cladding check {0}: slope {1:0.#}°, length {2:0.###} m, Gs_wedge {3:0.###} ≥ required {4:0.###}; shell force {5:0.##} kN/m ≤ tensile capacity {6:0.##} ≤ compressive {7:0.##}; TS 500 + ZDİH P=±2.19: Med {8:0.##} kN·m/ Ved {9:0.##} kN/m; As,req {10:0.###} mm²/m ≤ mesh {11:0.###}; Vcr,neglected {12:0.##} ≥ Ved → largest ratio={13:0.##} {14}"),
                satir.Ad, satir.EgimDerece, satir.UzunlukM, satir.GsKama, satir.GerekliGs, satir.KabukKuvvetiKnM, satir.CekmeKapasitesiKnM, satir.BasincKapasitesiKnM,
                satir.MEdKnm, satir.VEdKn, satir.GerekliAsMm2, satir.MevcutAsMm2, satir.VcrKn, satir.EnBuyukOran,
                satir.Uygun ? Diagnostics.Pick("UYGUN", "ADEQUATE") : Diagnostics.Pick("UYGUN DEĞİL", "NOT ADEQUATE")));
        }
        // Notes follow the factor and shell rows, so warnings from Hesapla and from the shell
        // check appear together.
        y.AddRange(s.Notlar);
        var m = s.Metraj;
        // The quantity line is written only when a take-off exists. Mesh mass prints as a dash
        // when not finite, and the total-width clause is empty when the width is not positive.
        if (m is not null)
            y.Add(string.Format(kültür, Diagnostics.Pick("Kaplama metrajı: zemin yüz uzunluğu {0:0.##} m, alan {1:0.##} m²/m, hacim {2:0.###} m³/m, hasır {3} kg/m², {4}.", "Cladding measurement: soil face length {0:0.##} m, area {1:0.##} m²/m, volume {2:0.###} m³/m, mesh {3} kg/m², {4}."),
                m.YuzUzunluguM, m.AlanM2PerM, m.HacimM3PerM, double.IsFinite(m.HasirKgPerM) ? m.HasirKgPerM.ToString("0.###", kültür) : "–", m.RenvefenGenisligiM > 0 ? string.Format(kültür, Diagnostics.Pick("toplam {0:0.#} m genişlik: toplam alan {1:0.##} m², toplam hacim {2:0.###} m³", "total width {0:0.#} m: total area {1:0.##} m², total volume {2:0.###} m³"), m.RenvefenGenisligiM, m.ToplamAlanM2, m.ToplamHacimM3) : string.Empty));
        // These two explanatory lines are appended whenever cladding is enabled, regardless of the
        // computed results.
        y.Add(Diagnostics.Pick("Ön izlemede Ortak Hükümler 4(b)'nin “dairelerin kaplamalı Gs hesabına katılmaması” kuralı, daire kayma yüzeyinin zemin yüzeyini kestiği noktada kaplama hiçbir elle ayrılmış stabilize edici etki üretmiyorsa (pasif bölgede kalır; bkz. kaydedici geçişi) programca zorlanır — kaplama ağırlığı yayılı/sabit yük tanımlanmadığı sürece; kaplamanın kendi etkisi bu daire üzerinde aktarılan zeminin toplam kesit etkisinde işlenir; statik/Deprem+KV çarpanları varsa kesit değeri bunlara göre, ölçüt ise 1,0 olarak gösterilir.",
                                                 "Under the preview, ZDİH Ortak Hükümler 4(b)'s “circles below the cladded Gs calculation must not participate” rule, when the circle slip surface crosses the ground surface with no separate stabilizing effect from cladding (nothing left over), is forced programmatically — unless a cladding self-weight uniform/constant load definition is added; the cladding's own effect on that circle is carried in the transmitted internal force on the soil; if the static/Seismic+KV factors apply, the internal force is evaluated under those cases while the criterion value is shown as 1.0."));
        y.Add(Diagnostics.Pick("“Kaplamasız” kabuk analizi yüzeyi: ZDİH Ortak Hükümler 4(b) kuralı olmadan seçilen en kritik kaplamasız daire; “kaplamalı (kuralda)” kabuğu yönetmelik kuralında ayrılan kaplamasız daire — birleşik kontrol.",
                                                 "“Unclad” shell analysis surface: the most critical unclad circle selected without the ZDİH Ortak Hükümler 4(b) circle-skip rule; “cladded (with rule)” shell analysis the unclad circle retained by ZDİH's rule — a joint control."));
        return y;
    }
}
