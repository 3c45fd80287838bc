/*
 * Designs the reinforced-concrete members of a retaining wall from the same factored combination
 * envelope that the analysis uses, and returns section designs, a stem force envelope, a buttress
 * spacing table and notes. Hesapla drives the work in a fixed order: stem, then stem joints, then
 * toe and heel, then relief slab, then buttresses. The stem is scanned level by level and the
 * largest factored moment is kept, with corrections for anchors and for buttress plate action.
 * Every element is finally sized by Kesit, which finds flexural steel and checks shear without
 * stirrups. Forces enter in tonnes (or tonne-metres) and are turned into newtons and N·mm with
 * 9.807·1000, while lengths are turned into millimetres.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QuadeLin.Ortak;
using static QuadeLin.Ortak.OrtakDil;

namespace BrireVio.RetainingStructures;

/// <summary>
/// Betonarme istinat duvarı elemanları için TS 500 temelli hesaplı tasarım.
/// Kesit kuvvetleri analizle aynı kombinasyon zarfından alınır.
/// </summary>
public static class RetainingRcDesign
{
    /// <summary>
    /// Fixed note that Hesapla adds to the notes whenever the wall has a front or rear buttress,
    /// whether or not the plate tables apply.
    /// </summary>
    public const string PayandaliKabulNotu =
        "Payandalı duvar: gövde paneli altı taban plağına, yanları payandalara ankastre, üstü serbest İKİ DOĞRULTULU PLAK olarak hesaplanır " +
        "(USBR EM-27 Durum 1, ν=0,2; yamuk yük = üniform + üçgen). Yatay mesnet/açıklık ve düşey ankastre momenti plak katsayılarından, " +
        "konsol değeriyle sınırlanarak alınır; a/b kapsam dışında ise eski kural (M = p·s²/10, V = 0,6·p·s) uygulanır. Yük aynı anda hem konsol hem payanda taşıyor sayılmaz (çift sayım yok).";

    /// <summary>
    /// Chooses between two fixed notes using settings.BetonarmeKhWDahil alone; Hesapla adds it only
    /// for reinforced-concrete walls.
    /// </summary>
    public static string RcKhWNotu(RetainingModuleSettings settings) =>
        settings.BetonarmeKhWDahil
            ? "Depremli durumlarda gövde ataleti kh·W_gövde betonarme gövde kesit kuvvetlerine (V, M) KATILMIŞTIR (Ayarlar › Betonarme › \"Betonarme tasarımında kh·W kullanılsın mı?\": AÇIK)."
            : "Gövde ataleti kh·W_gövde betonarme gövde kesit kuvvetlerine (V, M) KATILMAMIŞTIR (Ayarlar › Betonarme › \"Betonarme tasarımında kh·W kullanılsın mı?\": KAPALI, varsayılan).";

    /// <summary>En çok sıra sayısı — aşarsa payanda donatısı "sığmıyor" işaretlenir.</summary>
    public const int PayandaEnCokSira = 3;

    /// <summary>
    /// Default buttress main-bar diameters in mm, used when no allowed list is supplied;
    /// PayandaAnaDonatiSec sorts whatever list it receives in ascending order before trying the
    /// diameters.
    /// </summary>
    public static readonly int[] PayandaVarsayilanCaplar = { 16, 18, 20, 22, 25, 28, 32, 36 };

    /// <summary>
    /// Gövdeye kesit ankrajlarını (derinlik + bileşenler) topla. Ankraj yoksa
    /// boş döner.
    /// </summary>
    public static IReadOnlyList<GovdeAnkraji> GovdeAnkrajlari(
        RetainingWallAlternative wall, RetainingAnalysisResult? r)
    {
        // An empty list is the "no anchors" signal, and AnkrajliKesit and Hesapla both handle it.
        var liste = new List<GovdeAnkraji>();
        // The pattern needs r to be non-null and its anchor result list to hold at least one item;
        // otherwise no anchor enters the stem design.
        if (!RetainingAnkraj.Etkin(wall) || r?.AnkrajHukumleri is not { Count: > 0 } hukumler)
            return liste;
        // Anchors are sorted by depth and the i-th one is paired with the i-th result; the loop
        // stops at the shorter list, so any surplus anchors or results are ignored.
        var sirali = wall.Ankrajlar.OrderBy(x => x.DerinlikM).ToList();
        for (int i = 0; i < sirali.Count && i < hukumler.Count; i++)
        {
            var (ax, ay) = RetainingAnkraj.Bilesenler(hukumler[i], sirali[i],
                AnkrajEtkisi.Kesit);
            // An anchor whose section components are both 1e-9 or less is dropped, so it adds no
            // shear jump and no axial force.
            if (ax > 1e-9 || ay > 1e-9)
                liste.Add(new GovdeAnkraji(hukumler[i].No, sirali[i].DerinlikM, ax, ay));
        }
        return liste;
    }

    /// <summary>
    /// Ankrajlı kesit: kesit ankraj kotunun altındaysa ankrajın yatay bileşeni
    /// kesmeden düşülür, moment ax·(z − derinlik) kadar azalır; düşey bileşen
    /// eksenel kuvvete eklenir.
    /// </summary>
    public static (double Vd, double Md, double Nd) AnkrajliKesit(
        IReadOnlyList<GovdeAnkraji> ankrajlar, double z, double v, double m)
    {
        // Holds the sum of the vertical components of every anchor above the section; it is
        // returned as axial compression for Kesit's N–M and Vcr terms.
        double n = 0;
        foreach (var k in ankrajlar)
            if (k.DerinlikM < z - 1e-12)                // bu kesit ankraj altında
            {
                // Only anchors strictly above z count; an anchor at the section itself (within
                // 1e-12) is skipped. The points GovdeKotlari places 0.1 mm above and below each
                // anchor therefore show the shear jump on both sides.
                v -= k.AxTonM;
                // Moment arm is the distance from the anchor down to the section. Example: anchor
                // at 1.0 m with Ax = 5 t/m and a section at z = 3.0 m, so the moment drops by 5·2
                // = 10 t·m/m and can become negative.
                m -= k.AxTonM * (z - k.DerinlikM);
                // Düşey bileşen eksenel BASINÇ.
                n += k.AyTonM;
            }
        // Inputs and outputs are unfactored; the caller applies the combination factor after the
        // anchor has been subtracted.
        return (v, m, n);
    }

    /// <summary>Gövde tabanındaki en büyük (katsayılı) yanal basınç ve onu veren durum.</summary>
    public static double PayandaTabanBasinci(
        IReadOnlyList<RetainingKombinasyonu> komb, double zTaban, out string durum)
    {
        // Starts at zero, so if no combination gives positive pressure the result is 0 and durum
        // stays an empty string.
        double enBuyuk = 0;
        durum = "";
        for (int i = 0; i < komb.Count; i++)
        {
            // Pressure is the numerical derivative of thrust over the bottom 10 cm of the stem.
            // Example: thrust 10.0 t/m at zTaban and 9.6 t/m at zTaban − 0.1 gives p = 4.0 t/m².
            double p = (RetainingAnalysisService.KesitItkisi(komb[i].Wall, komb[i].Ayar, komb[i].Durum, zTaban).Item1
                        - RetainingAnalysisService.KesitItkisi(komb[i].Wall, komb[i].Ayar, komb[i].Durum, zTaban - 0.1).Item1) / 0.1;
            // Factored before the comparison, so the governing combination is the one with the
            // largest factored pressure, not the largest raw pressure.
            p *= komb[i].Gama;
            if (p > enBuyuk)
            {
                enBuyuk = p;
                durum = komb[i].Ad;
            }
        }
        return enBuyuk;
    }

    /// <summary>Panelin üst ve alt kenarındaki (katsayılı) yanal basınçlar.</summary>
    public static (double, double) PayandaPlakBasinclari(
        IReadOnlyList<RetainingKombinasyonu> komb, double zTaban)
    {
        // Top pressure is taken as the average over the first 0.3 m below the top, using the same
        // difference scheme as the base pressure.
        double pUst = 0;
        // Top and bottom maxima are found independently, so pUst and pAlt may come from different
        // combinations.
        double pAlt = PayandaTabanBasinci(komb, zTaban, out _);
        for (int i = 0; i < komb.Count; i++)
        {
            double p = (RetainingAnalysisService.KesitItkisi(komb[i].Wall, komb[i].Ayar, komb[i].Durum, 0.3).Item1
                        - RetainingAnalysisService.KesitItkisi(komb[i].Wall, komb[i].Ayar, komb[i].Durum, 0).Item1) / 0.3;
            // Negative differences fall below the starting zero, so pUst is never negative.
            pUst = Math.Max(pUst, p * komb[i].Gama);
        }
        return (pUst, pAlt);
    }

    /// <summary>
    /// Ratio of the plate's base shear envelope to the cantilever base shear, where konsol is the
    /// resultant of the trapezoidal pressure. Example: pUst = 1, pAlt = 5 t/m² and zTaban = 4 m
    /// give konsol = 3·4 = 12 t/m. A plate envelope of 6 gives 0.5.
    /// </summary>
    public static double PlakKesmeOrani(double pUst, double pAlt, double s, double zTaban)
    {
        double konsol = (pUst + pAlt) / 2 * zTaban;
        // Near-zero load returns 1, which avoids a division by zero and leaves the cantilever
        // shear unchanged.
        if (konsol <= 1e-9) return 1;
        // Clamped to 0.05–1, so the plate can cut the shear by at most 95% and can never raise it.
        return Math.Clamp(RetainingEm27Plak.TabanKesmeZarfi(s, zTaban, pUst, pAlt) / konsol, 0.05, 1);
    }

    /// <summary>
    /// Decides between plate-table design and the strip rule; Hesapla and the spacing table both
    /// rely on this same check.
    /// </summary>
    public static bool PayandaPlakUygun(double s, double zTaban) =>
        RetainingEm27Plak.Kapsamda(s, zTaban);

    /// <summary>
    /// Strip rule for a continuous horizontal band: M = p·s²/10 and V = 0.6·p·s, each capped by the
    /// cantilever value, with negative p treated as zero. Example: p = 4 t/m² and s = 3 m give
    /// (3.6, 7.2) unless the cantilever values are smaller.
    /// </summary>
    public static (double, double) PayandaliAnkastre(double p, double s, double mKons, double vKons) =>
        (Math.Min(mKons, Math.Max(0, p) * s * s / 10), Math.Min(vKons, 0.6 * Math.Max(0, p) * s));

    /// <summary>
    /// Scales the panel fixed-edge moment linearly from full value at the base to zero at height s
    /// above it, then caps it by the cantilever moment. Example: s = 3, zTaban = 5, z = 3.5 gives a
    /// factor of 1 − 1.5/3 = 0.5. s is floored at 0.1 m.
    /// </summary>
    public static double PayandaliDuseyMoment(double mKons, double mLevhaTaban, double s, double zTaban, double z) =>
        Math.Min(mKons, mLevhaTaban * Math.Max(0, 1 - (zTaban - z) / Math.Max(0.1, s)));

    /// <summary>
    /// Returns (rows, bars per row). Usable width is the web width minus twice (cover + 12 mm),
    /// floored at 30 mm; clear spacing is the larger of the diameter and 25 mm. Example: et = 0.30
    /// m, cover 0.03 m gives net 216 mm. With Φ20, (216 − 20)/(20 + 25) = 4.36, floored to 4, plus
    /// 1 gives 5 per row. 12 bars then need 3 rows.
    /// </summary>
    public static (int, int) PayandaSiraSayisi(int capMm, int adet, double etM, double pasM)
    {
        double net = Math.Max(30, etM * 1000 - 2 * (pasM * 1000 + 12));
        double bosluk = Math.Max(capMm, 25.0);
        int siraBasina = Math.Max(1, (int)Math.Floor((net - capMm) / (capMm + bosluk) + 1e-9) + 1);
        return ((int)Math.Ceiling((double)adet / siraBasina), siraBasina);
    }

    /// <summary>
    /// Makes two passes over the diameters in ascending order: first it looks for a layout in at
    /// most min(2, enCokSira) rows, then in at most enCokSira rows. The first fit is returned. If
    /// nothing fits, the last try (largest diameter, second pass) comes back with Sigdi = false.
    /// </summary>
    public static PayandaDonati PayandaAnaDonatiSec(
        double asToplamCm2, double etM, double pasM, IReadOnlyList<int>? izinli, int enCokSira = PayandaEnCokSira)
    {
        var caplar = (izinli == null || izinli.Count <= 0 ? PayandaVarsayilanCaplar : izinli)
            .OrderBy(x => x).ToList();
        double net = Math.Max(30, etM * 1000 - 2 * (pasM * 1000 + 12));
        PayandaDonati? son = null;
        foreach (int hedefSira in new[] { Math.Min(2, enCokSira), enCokSira })
        {
            foreach (int cap in caplar)
            {
                // Area of one bar in cm² (mm² divided by 100).
                double alan = Math.PI * cap * cap / 4 / 100;
                // The 1e-9 stops an exact multiple from rounding up to an extra bar; at least two
                // bars are always used.
                int adet = Math.Max(2, (int)Math.Ceiling(asToplamCm2 / alan - 1e-9));
                double bosluk = Math.Max(cap, 25.0);
                int siraBasina = Math.Max(1, (int)Math.Floor((net - cap) / (cap + bosluk) + 1e-9) + 1);
                int sira = (int)Math.Ceiling((double)adet / siraBasina);
                // Sigdi is checked against enCokSira, not the pass target, so a first-pass result
                // that misses two rows can still be marked as fitting.
                son = new PayandaDonati(cap, adet, sira, siraBasina, adet * alan, sira <= enCokSira);
                if (sira <= hedefSira) return son;
            }
        }
        // The all-zero fallback is reached only when no diameter was tried.
        return son ?? new PayandaDonati(0, 0, 0, 0, 0, false);
    }

    /// <summary>
    /// Linear taper from the top thickness at z = 0 to the bottom thickness at zTaban, both floored
    /// at 0.2 m, with z clamped to the stem. Example: 0.25 m top, 0.45 m bottom, z = 2 of zTaban =
    /// 4 gives 0.35 m.
    /// </summary>
    public static double GovdeKalinligi(RetainingWallAlternative wall, double z, double zTaban)
    {
        double ust = Math.Max(0.2, wall.StemThicknessTop);
        double alt = Math.Max(0.2, wall.StemThicknessBottom);
        return ust + (alt - ust) * Math.Clamp(z / Math.Max(1e-6, zTaban), 0, 1);
    }

    /// <summary>
    /// Levels are zTaban·i/n for i = ilk..n; with ilk = 1 the top (z = 0) is left out and the last
    /// level is the base.
    /// </summary>
    public static List<double> GovdeKotlari(double zTaban, int n, int ilk, IReadOnlyList<GovdeAnkraji> ankrajlar)
    {
        var kotlar = Enumerable.Range(ilk, n - ilk + 1).Select(i => zTaban * i / n).ToList();
        foreach (var a in ankrajlar)
        {
            // Only anchors strictly inside the stem (more than 1 mm from either end) get extra
            // points.
            if (a.DerinlikM > 0.001 && a.DerinlikM < zTaban - 0.001)
            {
                // Points 0.1 mm on each side of the anchor catch the values just before and just
                // after the shear jump.
                kotlar.Add(a.DerinlikM - 0.0001);
                kotlar.Add(a.DerinlikM + 0.0001);
            }
        }
        // Distinct removes coincident levels, and sorting keeps the envelope ordered by depth for
        // the ±d shift in Hesapla.
        return kotlar.Distinct().OrderBy(x => x).ToList();
    }

    /// <summary>
    /// Gövde–temel derzi ve gövde döküm ara derzleri: kesme sürtünmesi tahkiki,
    /// birleşim kilidi ve döküm aralığı notları.
    /// </summary>
    static void DerzTahkikleri(
        RetainingWallAlternative wall, RetainingModuleSettings settings,
        double H, List<RcZarfNokta> zarf, List<RcKesitTasarim> kesitler,
        List<string> notlar)
    {
        // The stem base section must already be in the list, found by its name prefix, so this
        // runs after the stem design; without it, or with an empty envelope, no joint is checked.
        var gk = kesitler.FirstOrDefault(k => k.Eleman.StartsWith("Gövde (plak üstü", StringComparison.Ordinal));
        if (gk is null || zarf.Count == 0) return;

        // Uses the same clamp as Hesapla so that zTaban here matches the stem base level in the
        // envelope.
        double et = Math.Clamp(wall.BaseThickness, 0.2, Math.Max(0.3, H - 0.3));
        double zTaban = Math.Max(0.3, H - et);
        double mu = RetainingModuleSettings.DerzMu(settings.GovdeDerziYuzeyi);
        // Steel crossing the joint is taken as the stem vertical steel: the larger of the required
        // and minimum areas at the base section.
        double asGecen = Math.Max(gk.AsGerekli, gk.AsMin);
        // Design yield strength with a material factor of 1.15, matching the other design methods.
        double fyd = settings.Fyk / 1.15;

        RcKesitTasarim Derz(string ad, double z)
        {
            // Uses the envelope point nearest to z, so a joint between scan levels takes the
            // closer level's shear.
            var n = zarf.OrderBy(q => Math.Abs(q.Z - z)).First();
            double gov = GovdeKalinligi(wall, z, zTaban);
            double vdG = Math.Max(0, n.Vd);
            // Interface area per metre of wall is thickness × 1 m, with a 1.0 m strip length for
            // the spacing search.
            var k = KesmeSurtunmesi(ad, gk.Durum, vdG, gov * 1.0, settings, mu, settings.DerzBagCapMm, 1.0);
            // Required Avf = Vd/(φ·μ·fyd), in mm² per metre, divided by 100 to give cm²/m.
            // Example: Vd = 10 t/m, μ = 1.0, fyd = 365 MPa gives 98 070/(0.75·365) ≈ 358 mm², that
            // is 3.58 cm²/m.
            double avfGerekli = vdG * 9.807 * 1000.0 / (0.75 * mu * fyd) / 100.0; // cm²/m
            // When the concrete crushing limit is exceeded, the failed shear-friction result is
            // returned as it is, because adding steel cannot cure it.
            if (!k.KesmeOk) return k;

            bool yeterli = asGecen + 1e-9 >= avfGerekli;
            // Infinite when no steel is needed; the note caps the printed ratio at 99.9.
            double asOran = avfGerekli > 1e-9 ? asGecen / avfGerekli : double.PositiveInfinity;
            string nt = FormattableString.Invariant($"z = {z:0.00} m; Vd = {vdG:0.00} t/m; μ = {mu:0.0}; φ = 0,75. Gerekli Avf = {avfGerekli:0.00} cm²/m; derzi kesintisiz geçen gövde dikey donatısı ≥ {asGecen:0.00} cm²/m (gerekli As) → ")
                + (yeterli ? FormattableString.Invariant($"yeterli (oran {Math.Min(asOran, 99.9):0.0}); ek bağ donatısı GEREKMEZ.")
                             : "yetersiz — ek bağ donatısı eklenmeli. ")
                + " Kilit (diş) hesaba KATILMAZ (güvenli taraf). Taban/derz basıncı eksenel sıkıştırma Pu de katılmadı. ACI 318-19 §22.9; TS500/TBDY tanımsız.";
            // Copies the shear-friction result and overrides its fields. The joint passes when the
            // continuous stem steel already covers Avf, and AsMin is zeroed because the minimum
            // applies to the stem section, not the joint.
            return k with
            {
                Eleman = ad,
                AsGerekli = avfGerekli,
                AsMin = 0,
                KesmeOk = yeterli || k.KesmeOk,
                Donati = yeterli ? "Ek bağ gerekmez (gövde donatısı derzi geçer)" : k.Donati,
                Not = nt
            };
        }

        // The stem-to-base joint sits at zTaban, where shear is largest.
        kesitler.Add(Derz("Gövde–temel derzi (kesme sürtünmesi)", zTaban));

        notlar.Add(settings.GovdeKilitVar
            ? FormattableString.Invariant($"Birleşim kilidi (aderans kilidi): b = {settings.KilitGenislik(wall.StemThicknessBottom) * 100:0} cm, d = {settings.KilitDerinlik(wall.StemThicknessBottom) * 100:0} cm; temel üstünde gövde altında ortalı. Sürtünme kesmesi hesabına katkı SAYILMAZ.")
            : "Birleşim kilidi kapalı (Ayarlar → Betonarme).");

        // Döküm aralığı: yalnız BETONU ayırır, gövde donatısını KESMEZ; her ara
        // derz ayrıca kesme sürtünmesiyle denetlenir.
        double dokumAraligi = settings.GovdeDokumAraligiM;
        // Pour intervals of 0.5 m or less are treated as "no lift joints".
        if (dokumAraligi > 0.5)
        {
            notlar.Add(FormattableString.Invariant($"Gövde döküm aralığı {dokumAraligi:0.0##} m: ara derzler yalnız BETON döküm ayrımıdır; gövde donatısı derzlerde kesilmez/bölünmez (temelden bindirmeyle çıkıp tepeye kadar kesintisiz düz gider)."));
            int d = 1;
            // Joints are placed every interval upward from the base while z stays above 0.3 m, up
            // to 20 joints. Example: zTaban = 4.7 and an interval of 1.5 give joints at 3.2, 1.7
            // and 0.2 is skipped, so 2 joints.
            for (double z = zTaban - dokumAraligi; z > 0.3 && d <= 20; d++, z -= dokumAraligi)
                kesitler.Add(Derz($"Gövde ara derzi {d} (kesme sürtünmesi)", z));
        }
    }

    public static RcTasarimSonucu Hesapla(
        RetainingWallAlternative wall, RetainingModuleSettings settings)
    {
        // Material values tied to the wall are merged into the settings first, so every later
        // Kesit call uses them.
        settings = settings.MalzemeIle(wall);
        var notlar = new List<string>();
        // A stone wall is designed here only when it has a reinforced concrete base; then only the
        // base slab cantilevers are sized.
        bool betonTemelli = wall.WallType == RetainingWallType.Stone
                            && wall.HasConcreteBase && !wall.BetonTemelDonatisiz;
        // Other wall types return a failure with empty tables.
        if (wall.WallType != RetainingWallType.ReinforcedConcrete && !betonTemelli)
            return new RcTasarimSonucu(false,
                "Betonarme tasarım yalnız betonarme duvarda ya da beton temelli taş duvarda yapılır.",
                Array.Empty<RcZarfNokta>(), Array.Empty<RcKesitTasarim>(), Array.Empty<RcAralikSatiri>(), notlar);

        bool betonarme = wall.WallType == RetainingWallType.ReinforcedConcrete;
        // This run is used for anchors and for the buttress-free results; a K0 run may replace it
        // for section forces.
        var sonuclar = RetainingAnalysisService.AnalyzeAll(wall, settings, true);
        var kesitAyari = settings;
        var kesitSonuclari = sonuclar;
        // With the K0 option, the settings are cloned so that the stability run keeps Ka. Only the
        // section forces and combinations come from the K0 rerun, while Kesit still receives the
        // original settings.
        if (settings.GovdeTasarimiK0 && betonarme)
        {
            kesitAyari = settings.Clone();
            kesitAyari.K0HesapModu = true;
            kesitSonuclari = RetainingAnalysisService.AnalyzeAll(wall, kesitAyari, true);
            notlar.Add("Gövde ve pabuç kesit kuvvetleri SÜKÛNET basıncı K0=(1−sinφ)·OCR^sinφ ile (deprem artışı Ka üstüne eklenir); stabilite tahkikleri Ka ile.");
            string drenajsizNot = RetainingAnalysisService.DrenajsizKesitNotu(wall, settings);
            if (!string.IsNullOrEmpty(drenajsizNot))
                notlar.Add("F3: " + drenajsizNot);
        }

        // Each combination provides the wall, settings, case, total factor Gama, partial factors
        // GG and GQ, its analysis result and a name, as used below.
        var komb = RetainingKombinasyon.Olustur(wall, kesitAyari, kesitSonuclari);
        double H = Math.Max(0.1, wall.Height);
        double tabanDerinligi = RetainingGeometry.TemelTabanDerinligi(wall);
        double B = RetainingGeometry.BaseWidthFromPolygon(wall);
        // Retained soil surface depth measured from the wall top, kept between 0 and H − 0.1.
        double ustKot = Math.Clamp(wall.RetainedSurfaceDepth, 0, Math.Max(0, H - 0.1));
        // Cover is clamped to 2.5–10 cm; every effective depth below subtracts it plus a further
        // 0.01 m.
        double pas = Math.Clamp(settings.PasPayi, 0.025, 0.1);
        var kesitler = new List<RcKesitTasarim>();
        var zarf = new List<RcZarfNokta>();
        (double, double, double, double)? plakPlani = null;
        var aralikTablosu = new List<RcAralikSatiri>();

        notlar.Add(Sec("Malzeme: ", "Material: ") + RetainingMalzeme.Ozet(settings));
        // The note text follows the chosen combination scheme: G/Q/E combinations or single static
        // and seismic factors.
        notlar.Add(settings.BetonarmeKombinasyonGQE
            ? RetainingKombinasyon.Tanim(settings)
            : FormattableString.Invariant($"Yük katsayıları: statik {settings.YukKatsayisiStatik:0.0}·(itki+su+sürşarj), depremli {settings.YukKatsayisiDeprem:0.0}; zarf büyüğü."));
        if (betonarme)
            notlar.Add(RcKhWNotu(settings));

        var catlak = RetainingAnalysisService.CatlakSuyuGeometrisi(wall, settings);
        var dinamikSu = RetainingAnalysisService.DinamikSuBilgisi(wall, settings, true);
        // Each water note is added only when its quantity is positive.
        if (catlak.Item2 > 1e-9)
            notlar.Add(FormattableString.Invariant($"Çatlak suyu (zc_su = {catlak.Item2:0.00} m, ½·γw·zc² = {0.5 * settings.GammaWater * catlak.Item2 * catlak.Item2:0.00} t/m) kesit kuvvetlerine bütün durumlarda eklendi."));
        if (dinamikSu.Item4 > 1e-9)
            notlar.Add(FormattableString.Invariant($"Depremli durumlarda dinamik su ΔPsu = 7/12·(0,4·SDS)·γw·dsu² = {dinamikSu.Item4:0.00} t/m (Denk.16.19 dağılımı; su için r azaltması yok) kesit kuvvetlerine eklendi."));

        // Gövde
        if (betonarme)
        {
            // Base slab thickness, limited to 0.2 m and to H − 0.3 (at least 0.3), gives the stem
            // height zTaban from the top down to the slab top.
            double et = Math.Clamp(wall.BaseThickness, 0.2, Math.Max(0.3, H - 0.3));
            double zTaban = Math.Max(0.3, H - et);
            double mdTaban = 0, vdTaban = 0;
            string tabanDurumu = "";
            // Anchors are read from the first result of the original run, not from the K0 rerun.
            var ankrajlar = GovdeAnkrajlari(wall, sonuclar.Count > 0 ? sonuclar[0] : null);
            // Tracks the largest front-face (negative) factored moment in the anchored stage and
            // where it occurs.
            double tersM = 0, tersV = 0, tersZ = 0, tersN = 0;
            string tersDurum = "";
            // Tracks the largest absolute factored shear in the anchored stage, with its moment,
            // level and axial force.
            double ankV = 0, ankM = 0, ankZ = 0, ankN = 0;
            string ankDurum = "";
            // kritikZ = −1 means that no level has been rated yet.
            double enBuyukOran = 0, kritikZ = -1, kritikVd = 0, kritikMd = 0, kritikKalinlik = 0, tabanOrani = 0;

            bool payandali = wall.HasRearButtress || wall.HasFrontButtress;
            double panelAraligi = payandali ? RetainingGeometry.PayandaPanelAraligi(wall) : 0;
            // Strip-rule values are computed for any buttressed wall; vLevha caps shear even when
            // plate tables are used.
            double pTaban = payandali ? PayandaTabanBasinci(komb, zTaban, out _) : 0;
            double mLevha = pTaban * panelAraligi * panelAraligi / 10;
            double vLevha = 0.6 * pTaban * panelAraligi;
            // Plate-table design needs buttresses and a panel within the table range.
            bool plak = payandali && PayandaPlakUygun(panelAraligi, zTaban);
            double pUst = 0, pAlt = 0;
            if (plak)
                (pUst, pAlt) = PayandaPlakBasinclari(komb, zTaban);
            if (payandali)
                notlar.Add(PayandaliKabulNotu);
            // The plate inputs are returned to the caller for drawing or reporting.
            if (plak)
                plakPlani = (panelAraligi, zTaban, pUst, pAlt);
            else if (payandali)
                notlar.Add(Sec(
                    FormattableString.Invariant($"UYARI: payanda aks aralığı s = {panelAraligi:0.00} m ve panel yüksekliği b = {zTaban:0.00} m için a/b = {panelAraligi / 2 / zTaban:0.00}, EM-27 plak tablolarının kapsamı ({0.125:0.###}–{1.5:0.###}) dışındadır. Panel iki doğrultulu plak yerine eski kurala göre (M = p·s²/10, V = 0,6·p·s; sürekli yatay şerit) tasarlanmıştır; sonuçlar plak etkisini içermez. Aralığı ya da payanda düzenini gözden geçiriniz."),
                    FormattableString.Invariant($"WARNING: for buttress spacing s = {panelAraligi:0.00} m and panel height b = {zTaban:0.00} m, a/b = {panelAraligi / 2 / zTaban:0.00} is outside the EM-27 plate table range ({0.125:0.###}–{1.5:0.###}). The panel is designed by the older rule (M = p·s²/10, V = 0.6·p·s; continuous horizontal strip) instead of a two-way plate; results do not include plate action. Review the spacing or buttress layout.")));

            // Non-plate panels keep the full cantilever shear here; the vLevha cap still applies
            // below.
            double kesmeOrani = plak ? PlakKesmeOrani(pUst, pAlt, panelAraligi, zTaban) : 1;
            if (plak)
                notlar.Add(Sec(
                    FormattableString.Invariant($"Kesme azaltması (EM-27 plak etkisi): tabandaki düşey kesme konsol değerinin {kesmeOrani:0.000} katına indirildi (Ry zarfı / p_ort·b; p_üst = {pUst:0.00}, p_alt = {pAlt:0.00} t/m², s = {panelAraligi:0.00} m, b = {zTaban:0.00} m); her kotta kesme ayrıca levha ankastre sınırı {vLevha:0.00} t/m ile sınırlandı. Oran sınırları 0,05–1,00."),
                    FormattableString.Invariant($"Shear reduction (EM-27 plate action): the base vertical shear was reduced to {kesmeOrani:0.000} times the cantilever value (Ry envelope / p_avg·b; p_top = {pUst:0.00}, p_bottom = {pAlt:0.00} t/m², s = {panelAraligi:0.00} m, b = {zTaban:0.00} m); shear at each level is additionally capped by the panel fixed-edge limit {vLevha:0.00} t/m. Ratio bounds 0.05–1.00.")));

            double onYuzM = 0, onYuzV = 0, onYuzZ = 0;
            // Thirty levels plus the anchor split points, top excluded.
            foreach (double z in GovdeKotlari(zTaban, 30, 1, ankrajlar))
            {
                double vd = 0, md = 0;
                // NaN marks "no anchored value yet" and stays NaN when there are no anchors, so
                // the envelope point can tell the two cases apart.
                double vdAnk = double.NaN, mdAnk = double.NaN, ndAnk = 0;
                double vdAnkMax = 0;
                for (int i = 0; i < komb.Count; i++)
                {
                    var (v, m) = RetainingAnalysisService.KesitItkisi(komb[i].Wall, komb[i].Ayar, komb[i].Durum, z);
                    double gama = komb[i].Gama;
                    // The envelope keeps the combination with the largest factored moment; its
                    // shear comes from the same combination, so it is not necessarily the largest
                    // shear at that level.
                    if (m * gama > md)
                    {
                        md = m * gama;
                        vd = v * gama;
                        // The governing combination name is recorded only at the base level and is
                        // reused as the case label for every stem section.
                        if (Math.Abs(z - zTaban) < 1e-9)
                            tabanDurumu = komb[i].Ad;
                    }
                    if (ankrajlar.Count != 0)
                    {
                        var (va, ma, na) = AnkrajliKesit(ankrajlar, z, v, m);
                        double vg = va * gama;
                        double mg = ma * gama;
                        // The anchored stage is compared by absolute moment because anchors can
                        // make the moment negative.
                        if (double.IsNaN(mdAnk) || Math.Abs(mg) > Math.Abs(mdAnk))
                        {
                            mdAnk = mg;
                            vdAnk = vg;
                            ndAnk = na;
                        }
                        vdAnkMax = Math.Max(vdAnkMax, Math.Abs(vg));
                        // A negative anchored moment means tension on the front face; the largest
                        // one is designed separately.
                        if (-mg > tersM)
                        {
                            tersM = -mg;
                            tersV = Math.Abs(vg);
                            tersZ = z;
                            tersN = na;
                            tersDurum = komb[i].Ad;
                        }
                        if (Math.Abs(vg) > ankV)
                        {
                            ankV = Math.Abs(vg);
                            ankM = Math.Abs(mg);
                            ankZ = z;
                            ankN = na;
                            ankDurum = komb[i].Ad;
                        }
                    }
                }

                // Fraction of the stem height above the level: 1 at the top, 0 at the base.
                // Example: zTaban = 4, z = 1 gives 0.75.
                double oranZ = (zTaban - z) / zTaban;
                if (payandali)
                {
                    // Plate design takes the vertical envelope capped by the cantilever moment;
                    // otherwise the moment is scaled down over height s by the strip rule.
                    md = plak
                        ? Math.Min(md, RetainingEm27Plak.DuseyZarf(oranZ, panelAraligi, zTaban, pUst, pAlt))
                        : PayandaliDuseyMoment(md, mLevha, panelAraligi, zTaban, z);
                    // Shear is first reduced by the plate ratio (1 without plate tables) and then
                    // capped by the panel fixed-edge limit; the anchored shear is treated the same
                    // way.
                    vd = Math.Min(vd * kesmeOrani, vLevha);
                    vdAnkMax = Math.Min(vdAnkMax * kesmeOrani, vLevha);
                    if (plak)
                    {
                        // The plate's front-face vertical moment is tracked separately, with the
                        // stem shear at that level.
                        double mOn = RetainingEm27Plak.DuseyOnYuzZarf(oranZ, panelAraligi, zTaban, pUst, pAlt);
                        if (mOn > onYuzM)
                        {
                            onYuzM = mOn;
                            onYuzV = Math.Max(vd, vdAnkMax);
                            onYuzZ = z;
                        }
                    }
                }

                // Envelope shear is the larger of the unanchored and anchored shears, while Md is
                // the unanchored stage; the anchored values go into their own fields.
                zarf.Add(new RcZarfNokta(z, Math.Max(vd, vdAnkMax), md)
                {
                    VdAnkrajli = vdAnk,
                    MdAnkrajli = mdAnk,
                    NdAnkrajli = ndAnk,
                    AnkrajKotu = ankrajlar.Any(a => Math.Abs(a.DerinlikM - z) < 0.001),
                    YatayV = plak ? RetainingEm27Plak.YatayKesme(oranZ, panelAraligi, zTaban, pUst, pAlt) : double.NaN,
                    YatayMesnetM = plak ? RetainingEm27Plak.YatayMesnet(oranZ, panelAraligi, zTaban, pUst, pAlt) : double.NaN,
                    YatayAciklikM = plak ? RetainingEm27Plak.YatayAciklik(oranZ, panelAraligi, zTaban, pUst, pAlt) : double.NaN
                });

                // Keeps the largest moment over all levels, not only the base, with the shear from
                // that level; with buttresses the peak can be above the base.
                if (md > mdTaban)
                {
                    mdTaban = md;
                    vdTaban = vd;
                }

                double kalinlik = GovdeKalinligi(wall, z, zTaban);
                // Effective depth is the local thickness minus cover and 0.01 m, at least 0.05 m.
                double d = Math.Max(0.05, kalinlik - pas - 0.01);
                // Same cracking-shear formula as Kesit, written for a 1 m strip without axial
                // force. Example: fck = 25, d = 400 mm gives fctd ≈ 1.167 MPa and Vcr ≈ 303 kN per
                // metre.
                double fctd = 0.35 * Math.Sqrt(Math.Max(1, settings.Fck)) / 1.5;
                double vcr = 0.65 * fctd * 1000 * (d * 1000);
                // Design shear in N per metre over Vcr; values above 1 mean the stem needs more
                // than concrete shear capacity.
                double oran = Math.Max(vd, vdAnkMax) * 9.807 * 1000 / Math.Max(1, vcr);
                if (oran > enBuyukOran)
                {
                    enBuyukOran = oran;
                    kritikZ = z;
                    kritikVd = Math.Max(vd, vdAnkMax);
                    kritikMd = md;
                    kritikKalinlik = kalinlik;
                }
                if (Math.Abs(z - zTaban) < 1e-9)
                    tabanOrani = oran;
            }

            // Each envelope moment is replaced by the largest moment within ±d, where d is the
            // base effective depth.
            if (payandali && plak && zarf.Count > 2)
            {
                double dOtele = Math.Max(0.05, GovdeKalinligi(wall, zTaban, zTaban) - pas - 0.01);
                // A copy is searched so that raised values do not spread further down the
                // envelope.
                var ilkZarf = zarf.ToList();
                for (int i = 0; i < zarf.Count; i++)
                {
                    double zi = zarf[i].Z;
                    double mdMax = ilkZarf.Where(k => Math.Abs(k.Z - zi) <= dOtele + 1e-9).Max(k => k.Md);
                    if (mdMax > zarf[i].Md)
                        zarf[i] = zarf[i] with { Md = mdMax };
                }
                notlar.Add(FormattableString.Invariant($"Payandalı panel düşey moment zarfı TS500 kesme noktası kuralıyla d = {dOtele:0.00} m ötelenmiştir (her kotta ±d içindeki en büyük Md)."));
            }

            // A separate critical shear section is added only when the worst level is not the base
            // and its ratio beats the base ratio by more than 0.1%.
            if (kritikZ >= 0 && Math.Abs(kritikZ - zTaban) > 1e-6 && enBuyukOran > tabanOrani * 1.001)
                kesitler.Add(Kesit(Sec("Gövde — en kritik kesme kesiti", "Stem — most critical shear section"),
                    tabanDurumu, kritikMd, kritikVd, 1, kritikKalinlik - pas - 0.01, settings,
                    FormattableString.Invariant($"Tarama (30 kot): Vd/Vcr en büyük z = {kritikZ:0.00} m'de ({enBuyukOran:0.00}); alt kesitte {tabanOrani:0.00}. Kesit kalınlığı {kritikKalinlik:0.00} m."),
                    false, 0, 0));

            double altKalinlik = Math.Max(0.2, wall.StemThicknessBottom);
            // The base section uses the bottom thickness and the overall peak moment, even when
            // that peak comes from another level.
            kesitler.Add(Kesit("Gövde (plak üstü kesit)", tabanDurumu, mdTaban, vdTaban, 1, altKalinlik - pas - 0.01, settings,
                ankrajlar.Count > 0
                    ? Sec("Ana donatı arka (zemin) yüzde, düşey. ANKRAJSIZ EVRE (ankraj gerilmeden önce) — arka yüz momentini yönetir.",
                          "Main reinforcement on the back (soil) face, vertical. UNANCHORED STAGE (before stressing) — governs the back-face moment.")
                    : "Ana donatı arka (zemin) yüzde, düşey.",
                false, 0, 0));

            // Added only when plate action gives a positive front-face moment; thickness is taken
            // at that level.
            if (plak && onYuzM > 1e-6)
            {
                double hOn = GovdeKalinligi(wall, onYuzZ, zTaban);
                kesitler.Add(Kesit(Sec("Gövde — ÖN yüz (plak etkisi, düşey)", "Stem — FRONT face (plate action, vertical)"),
                    tabanDurumu, onYuzM, onYuzV, 1, hOn - pas - 0.01, settings,
                    Sec(FormattableString.Invariant($"EM-27 plak: orta yüksekliklerde düşey moment işaret değiştirir, ön yüzde çekme doğar (z = {onYuzZ:0.00} m)."),
                        FormattableString.Invariant($"EM-27 plate: at mid-heights the vertical moment changes sign and tension develops on the front face (z = {onYuzZ:0.00} m).")),
                    false, 0, hOn));
            }

            // The anchored-stage section passes ΣAy as axial force, which raises Vcr and, through
            // Kesit, shifts the moment.
            if (ankrajlar.Count > 0)
            {
                double hAnk = GovdeKalinligi(wall, ankZ, zTaban);
                kesitler.Add(Kesit(Sec("Gövde — ankrajlı evre, en büyük kesme", "Stem — anchored stage, maximum shear"),
                    ankDurum, ankM, ankV, 1, hAnk - pas - 0.01, settings,
                    Sec(FormattableString.Invariant($"z = {ankZ:0.00} m; N = ΣAy = {ankN:0.00} t/m (Vcr'de 1 + 0,07·N/Ac). Ankraj başlığında yerel zımbalama ayrıca denetlenmelidir."),
                        FormattableString.Invariant($"z = {ankZ:0.00} m; N = ΣAy = {ankN:0.00} t/m (Vcr factor 1 + 0.07·N/Ac). Local punching at the anchor head must be checked separately.")),
                    false, ankN, hAnk));
                // A front-face section is added only when anchors actually reverse the moment.
                if (tersM > 1e-6)
                {
                    double hTers = GovdeKalinligi(wall, tersZ, zTaban);
                    kesitler.Add(Kesit(Sec("Gövde — ÖN yüz (ters moment, ankrajlı evre)", "Stem — FRONT face (reverse moment, anchored stage)"),
                        tersDurum, tersM, tersV, 1, hTers - pas - 0.01, settings,
                        Sec(FormattableString.Invariant($"z = {tersZ:0.00} m; ankraj ön yüzde çekme doğuruyor — ön düşey donatı (P1) HESAPLA boyutlanır. N = {tersN:0.00} t/m (N-M)."),
                            FormattableString.Invariant($"z = {tersZ:0.00} m; the anchor causes tension on the front face — front vertical bars (P1) are DESIGNED. N = {tersN:0.00} t/m (N-M).")),
                        false, tersN, hTers));
                }
                notlar.Add(Sec(
                    "Ankraj — gövde kesit kuvvetleri: aktif ankrajın öngermesi (min(P, Td)) ankraj kotunda kesmeyi sıçratır, altında momenti azaltır, düşey bileşeni eksenel basınçtır; ANKRAJSIZ EVRE de hesaplanır ve ZARF alınır. Pasif ankraj kesit hesabını azaltmaz; serbest boyu yetersiz ankraj 0 sayılır. Ankraj kuvveti itkiden düşüldükten sonra yük katsayısı uygulanır (kuyu temeldeki kural).",
                    "Anchor — stem section forces: the prestress of an active anchor (min(P, Td)) causes a shear jump at the anchor level and reduces the moment below it; its vertical component is axial compression; the UNANCHORED STAGE is also computed and the ENVELOPE is used. A passive anchor does not reduce section forces; an anchor with insufficient free length counts as 0. The load factor is applied after the anchor force is subtracted from the thrust (same rule as the caisson footing)."));
            }
        }

        // Must run after the stem sections are added, since the joint checks look up the stem base
        // section by name.
        if (betonarme)
            DerzTahkikleri(wall, settings, H, zarf, kesitler, notlar);

        // Pabuçlar (ya da beton temel plağının konsolları)
        double burunUcu, topukBasi, tabanKalinligi;
        // For a concrete-based stone wall the cantilevers are the slab extensions in front of and
        // behind the wall; the slab thickness is clamped to 0.2–2 m.
        if (betonTemelli)
        {
            burunUcu = Math.Max(0, wall.ConcreteBaseToeExt);
            topukBasi = B - Math.Max(0, wall.ConcreteBaseHeelExt);
            tabanKalinligi = Math.Clamp(wall.ConcreteBaseThickness, 0.2, 2);
        }
        else
        {
            // For a reinforced-concrete wall the toe runs from x = 0 to ToeWidth and the heel
            // starts at the back of the stem base, capped at B.
            burunUcu = Math.Max(0, wall.ToeWidth);
            topukBasi = Math.Min(B, wall.ToeWidth + Math.Max(0.2, wall.StemThicknessBottom));
            tabanKalinligi = Math.Clamp(wall.BaseThickness, 0.2, 2);
        }
        double dTaban = tabanKalinligi - pas - 0.01;
        double onM = 0, onV = 0, arkaM = 0, arkaV = 0;
        string onDurum = "", arkaDurum = "";

        // Each combination gets its own contact pressure; the governing toe and heel are chosen by
        // factored moment.
        for (int kh = 0; kh < komb.Count; kh++)
        {
            RetainingAnalysisResult r = komb[kh].Sonuc;

            // Contact pressure at x measured from the toe. A trapezoid is used while |e| ≤ B/6;
            // otherwise a triangle of length 3(B/2 − |e|) whose peak end depends on the sign of e.
            // Example: B = 3, e = 0.7 gives a contact length of 2.4, so at x = 1.2 the pressure is
            // QMax·0.5.
            double Qx(double x)
            {
                double e = r.Eccentricity;
                if (Math.Abs(e) <= B / 6 + 1e-12)
                {
                    double q1 = e >= 0 ? r.QMax : r.QMin;
                    double q2 = e >= 0 ? r.QMin : r.QMax;
                    return q1 + (q2 - q1) * x / B;
                }
                double temas = 3 * (B / 2 - Math.Abs(e));
                if (e >= 0)
                    return x <= temas ? r.QMax * (1 - x / temas) : 0;
                return x >= B - temas ? r.QMax * (1 - (B - x) / temas) : 0;
            }

            // Uplift varies linearly from the toe value to the heel value across B.
            double Ux(double x) =>
                r.UpliftBurun + (r.UpliftTopuk - r.UpliftBurun) * Math.Clamp(x / Math.Max(1e-9, B), 0, 1);

            // A QMax above 9000 marks a case with no base contact; that combination is skipped
            // with a note.
            if (r.QMax > 9000)
            {
                notlar.Add(OrtakDil.K("{0}: taban teması yok — pabuç bu durumda değerlendirilmedi.", komb[kh].Ad));
                continue;
            }

            double gama = komb[kh].Gama;
            double gG = komb[kh].GG;
            double gQ = komb[kh].GQ;
            double burunUstu = 0;
            // Soil over the toe is counted only when the setting allows it, from the passive
            // surface down to the slab top.
            if (settings.BurunUstuZeminDahil)
            {
                double pasifYuzey = RetainingGeometry.PassiveSurfaceDepth(wall);
                double tabanUstu = tabanDerinligi - tabanKalinligi;
                double yukseklik = Math.Max(0, tabanUstu - pasifYuzey);
                if (yukseklik > 1e-6)
                    burunUstu = yukseklik * OrtalamaGama(wall, pasifYuzey, tabanUstu, settings,
                        wall.PassiveSoils.Count > 0 ? wall.PassiveSoils : wall.Soils, true);
            }

            // The toe is a cantilever fixed at x = burunUcu. Forty midpoint strips integrate the
            // net upward load (pressure plus uplift, minus factored slab and soil weight) and its
            // moment about the root.
            if (burunUcu > 0.02)
            {
                double dx = burunUcu / 40;
                double vToplam = 0, mToplam = 0;
                for (int k = 0; k < 40; k++)
                {
                    double x = (k + 0.5) * dx;
                    double q = Qx(x) + Ux(x) - gG * (tabanKalinligi * settings.ConcreteUnitWeight + burunUstu);
                    vToplam += q * dx;
                    mToplam += q * dx * (burunUcu - x);
                }
                // Shear comes from the governing moment's combination and is clipped at zero.
                if (mToplam * gama > onM)
                {
                    onM = mToplam * gama;
                    onV = Math.Max(0, vToplam) * gama;
                    onDurum = komb[kh].Ad;
                }
            }

            if (B - topukBasi > 0.02)
            {
                // Only infinite surcharges act uniformly on the heel; negative values count as
                // zero.
                double qSonsuz = wall.Surcharges.Where(x => x.Type == RetainingLoadType.Infinite).Sum(x => Math.Max(0, x.Value));
                double zeminYuksekligi = Math.Max(0, tabanDerinligi - tabanKalinligi - ustKot);
                double gamaZemin = OrtalamaGama(wall, ustKot, tabanDerinligi - tabanKalinligi, settings);
                // Soil wedge above the virtual plane rise grows linearly from zero at the heel
                // start to gamaZemin·rise at the heel tip; concrete-based walls have none.
                double sanalYukselme = betonTemelli ? 0 : RetainingGeometry.SanalDuzlemYukselmesi(wall);
                double topukBoyu = B - topukBasi;
                // The vertical thrust component acts at the heel tip, so it adds V and V·topukBoyu
                // to the moment.
                double itkiDusey = betonTemelli ? 0 : Math.Max(0, r.ItkiDuseyBileseni);
                // x of the retained face from the left edge of the wall polygon; strip, line and
                // point surcharges are placed from that face.
                double yuzX = betonTemelli || wall.WallPolygon.Count == 0
                    ? 0
                    : RetainingGeometry.RetainedFaceX(wall) - wall.WallPolygon.Min(p => p.X);
                double dx = topukBoyu / 40;
                double vToplam = 0, mToplam = 0;
                for (int k = 0; k < 40; k++)
                {
                    double x = topukBasi + (k + 0.5) * dx;
                    double kama = sanalYukselme > 1e-9 ? gamaZemin * sanalYukselme * (x - topukBasi) / Math.Max(1e-9, topukBoyu) : 0;
                    double serit = 0;
                    if (!betonTemelli)
                    {
                        foreach (var yuk in wall.Surcharges.Where(s0 => s0.Type == RetainingLoadType.Strip && s0.Value > 0))
                        {
                            double bas = yuzX + Math.Max(0, yuk.Distance);
                            if (x >= bas && x <= bas + Math.Max(0, yuk.Width))
                                serit += yuk.Value;
                        }
                    }
                    // Net downward heel load: factored soil, wedge and slab weight plus factored
                    // strip and infinite surcharge, minus contact pressure and uplift.
                    double q = gG * (zeminYuksekligi * gamaZemin + kama + tabanKalinligi * settings.ConcreteUnitWeight)
                               + gQ * (serit + qSonsuz) - Qx(x) - Ux(x);
                    vToplam += q * dx;
                    mToplam += q * dx * (x - topukBasi);
                }
                vToplam += itkiDusey;
                mToplam += itkiDusey * topukBoyu;
                if (!betonTemelli)
                {
                    foreach (var yuk in wall.Surcharges.Where(s0 =>
                                 (s0.Type is RetainingLoadType.Line or RetainingLoadType.Point) && s0.Value > 0))
                    {
                        double xYuk = yuzX + Math.Max(0, yuk.Distance);
                        // Line and point loads count only when they land on the heel, with their
                        // lever from the heel start.
                        if (xYuk >= topukBasi - 1e-9 && xYuk <= B + 1e-9)
                        {
                            vToplam += gQ * yuk.Value;
                            mToplam += gQ * yuk.Value * (xYuk - topukBasi);
                        }
                    }
                }
                if (mToplam * gama > arkaM)
                {
                    arkaM = mToplam * gama;
                    arkaV = Math.Max(0, vToplam) * gama;
                    arkaDurum = komb[kh].Ad;
                }
            }
        }

        // For buttressed walls the toe and heel are capped by the strip rule, with the uniform
        // load estimated as the cantilever shear divided by the cantilever length.
        if (!betonTemelli && (wall.HasFrontButtress || wall.HasRearButtress))
        {
            if (wall.HasFrontButtress && onM > 1e-6 && burunUcu > 0.02)
            {
                double sOn = Math.Max(0.5, wall.FrontButtressSpacing);
                (onM, onV) = PayandaliAnkastre(onV / burunUcu, sOn, onM, onV);
            }
            if (wall.HasRearButtress && arkaM > 1e-6 && B - topukBasi > 0.02)
            {
                double sArka = Math.Max(0.5, wall.RearButtressSpacing);
                (arkaM, arkaV) = PayandaliAnkastre(arkaV / (B - topukBasi), sArka, arkaM, arkaV);
            }
        }

        // Toe main steel is at the bottom face; heel main steel is at the top face.
        if (onM > 1e-6)
            kesitler.Add(Kesit(betonTemelli ? "Plak ön konsolu" : "Ön pabuç (a1)", onDurum, onM, onV, 1, dTaban, settings,
                "Ana donatı ALT yüzde (taban basıncı yukarı iter).", false, 0, 0));
        if (arkaM > 1e-6)
            kesitler.Add(Kesit(betonTemelli ? "Plak arka konsolu" : "Arka pabuç (a2)", arkaDurum, arkaM, arkaV, 1, dTaban, settings,
                "Ana donatı ÜST yüzde (zemin kolonu aşağı bastırır).", false, 0, 0));

        // Yük azaltma döşemesi
        if (betonarme && wall.HasReliefSlab)
        {
            // Relief slab as a cantilever of length L at depth dosemeKotu, limited to 0.2 m above
            // the wall base.
            double dosemeKotu = Math.Clamp(wall.ReliefSlabDepth, 0, H - 0.2);
            double L = Math.Max(0.3, wall.ReliefSlabLength);
            double tDoseme = Math.Clamp(wall.ReliefSlabThickness, 0.15, 1);
            double qSonsuz = wall.Surcharges.Where(x => x.Type == RetainingLoadType.Infinite).Sum(x => Math.Max(0, x.Value));
            // Overburden is the soil from the retained surface down to the slab; the upper bound
            // keeps the averaging range at least 1 cm.
            double ortu = Math.Max(0, dosemeKotu - ustKot) * OrtalamaGama(wall, ustKot, Math.Max(ustKot + 0.01, dosemeKotu), settings);
            double wToplam = ortu + qSonsuz + tDoseme * settings.ConcreteUnitWeight;
            // One load case only: G/Q factors if that scheme is on, otherwise the static factor
            // for both.
            double gG = settings.BetonarmeKombinasyonGQE ? settings.KombGamaG : settings.YukKatsayisiStatik;
            double gQ = settings.BetonarmeKombinasyonGQE ? settings.KombGamaQ : settings.YukKatsayisiStatik;
            double wd = gG * (ortu + tDoseme * settings.ConcreteUnitWeight) + gQ * qSonsuz;
            // Cantilever under uniform load: M = w·L²/2 and V = w·L. Example: wd = 3 t/m², L = 2 m
            // gives M = 6 t·m/m and V = 6 t/m.
            double md = wd * L * L / 2;
            double vd = wd * L;
            kesitler.Add(Kesit("Yük azaltma döşemesi",
                settings.BetonarmeKombinasyonGQE
                    ? FormattableString.Invariant($"K1 ({gG:0.0#}G+{gQ:0.0#}Q)")
                    : FormattableString.Invariant($"STATİK ({settings.YukKatsayisiStatik:0.0}·yük)"),
                md, vd, 1, tDoseme - pas - 0.01, settings,
                FormattableString.Invariant($"Konsol L={L:0.00} m, w={wToplam:0.00} t/m² (örtü {ortu:0.00} + q {qSonsuz:0.00} + öz {tDoseme * settings.ConcreteUnitWeight:0.00}). Ana donatı ÜST yüzde."),
                false, 0, 0));
            notlar.Add("Döşeme palye modeli: altındaki yanal basınç döşeme kotundan sıfırdan büyür (Analiz'e işlendi).");
        }

        // Payandalar
        if (betonarme && (wall.HasRearButtress || wall.HasFrontButtress))
        {
            // When both buttress sides exist, the rear spacing, web and projection are used for
            // the buttress itself.
            bool arka = wall.HasRearButtress;
            double sAks = Math.Max(0.5, arka ? wall.RearButtressSpacing : wall.FrontButtressSpacing);
            double sPanel = RetainingGeometry.PayandaPanelAraligi(wall);
            double etPayanda = Math.Clamp(arka ? wall.RearButtressWebThickness : wall.FrontButtressWebThickness, 0.15, 1);
            var geometri = RetainingGeometry.Payanda(wall, !arka);
            double cikma = geometri is null
                ? Math.Max(0.2, arka ? wall.RearButtressProjection : wall.FrontButtressProjection)
                : geometri.Cikma;
            double etTaban = Math.Clamp(wall.BaseThickness, 0.2, Math.Max(0.3, H - 0.3));
            double zT = Math.Max(0.3, H - etTaban);
            // Factored base pressure for the panel strip rule, with the governing combination name
            // used as the label.
            double pT = PayandaTabanBasinci(komb, zT, out string pDurum);
            double vTaban = 0, mTaban = 0;
            // Stem base demand per metre strip, governed by the largest factored moment; the
            // buttress carries this demand times the spacing.
            for (int i = 0; i < komb.Count; i++)
            {
                var (v, m) = RetainingAnalysisService.KesitItkisi(komb[i].Wall, komb[i].Ayar, komb[i].Durum, zT);
                if (m * komb[i].Gama > mTaban)
                {
                    mTaban = m * komb[i].Gama;
                    vTaban = v * komb[i].Gama;
                }
            }
            double kalinlik = Math.Max(0.2, wall.StemThicknessBottom);
            double dPanel = kalinlik - pas - 0.01;
            bool plakP = PayandaPlakUygun(sPanel, zT);
            double pU = 0, pA = 0;
            if (plakP)
                (pU, pA) = PayandaPlakBasinclari(komb, zT);
            // Plate tables give the largest support moment and edge shear; out of range, the strip
            // rule is applied with base pressure.
            double mPanel = plakP ? RetainingEm27Plak.EnBuyukYatayMesnet(sPanel, zT, pU, pA) : pT * sPanel * sPanel / 10;
            double vPanel = plakP ? RetainingEm27Plak.EnBuyukYatayKesme(sPanel, zT, pU, pA) : 0.6 * pT * sPanel;
            kesitler.Add(Kesit("Payanda paneli (yatay şerit, taban)", pDurum, mPanel, vPanel, 1, dPanel, settings,
                plakP
                    ? FormattableString.Invariant($"EM-27 plak: p_üst={pU:0.00}, p_alt={pA:0.00} t/m², s={sPanel:0.00} m, a/b={sPanel / 2 / zT:0.00}; M=en büyük payanda yüzü momenti (plak), V=Rx (EM-27 kenar reaksiyonu). YATAY donatı iki yüzde.")
                    : FormattableString.Invariant($"p_taban={pT:0.00} t/m², s={sPanel:0.00} m, M=p·s²/10 (sürekli), V=0,6·p·s. YATAY donatı iki yüzde.")
                      + (wall.HasFrontButtress && wall.HasRearButtress && Math.Abs(wall.FrontButtressSpacing - wall.RearButtressSpacing) > 0.01
                          ? " İki tarafın aks aralığı farklı: panel BÜYÜK aralığa göre (güvenli taraf)."
                          : ""),
                false, 0, 0));

            // Buttress effective depth runs across its projection, with 0.02 m taken off besides
            // the cover.
            double dPayanda = cikma - pas - 0.02;
            if (arka)
            {
                // Rear buttress: the stem-strip demand times the axis spacing acts on a web of
                // width etPayanda.
                var ankrajKesiti = Kesit("Payanda (ankraj kesiti)", pDurum, mTaban * sAks, vTaban * sAks, etPayanda, dPayanda, settings, "", false, 0, 0);
                // Kesit returns cm² per metre of width, so multiplying by the web width in metres
                // gives the total bars in the web.
                double asToplam = Math.Max(ankrajKesiti.AsGerekli, ankrajKesiti.AsMin) * etPayanda;
                var donati = PayandaAnaDonatiSec(asToplam, etPayanda, pas,
                    RetainingDonati.IzinliCaplar(settings, "PAYANDA", "ANA"), PayandaEnCokSira);
                kesitler.Add(ankrajKesiti with
                {
                    Donati = donati.Sigdi ? donati.Metin : donati.Metin + " SIĞMIYOR — payanda etini artırın",
                    Not = FormattableString.Invariant($"Aks aralığı s={sAks:0.00} m şeridinin gövde-taban istemi × s. Çekme donatısı payanda sırtında (gövde-plak birleşimine kenetli). TEK payandada toplam As = {asToplam:0.0} cm² (et={etPayanda:0.00} m): {donati.Metin}.")
                });
            }

            // The front buttress is designed as a T section whose depth spans the stem thickness
            // plus the projection.
            var onPayanda = RetainingRcDetay.OnPayanda(wall);
            if (onPayanda.HasValue)
            {
                var op = onPayanda.Value;
                double dT = kalinlik + op.Item1 - pas - 0.02;
                var tKesit = Kesit("Ön payanda (T kesit, taban)", pDurum, mTaban * op.Item4, vTaban * op.Item4, op.Item3, dT, settings, "", false, 0, 0);
                double asT = Math.Max(tKesit.AsGerekli, tKesit.AsMin) * op.Item3;
                kesitler.Add(tKesit with
                {
                    Not = FormattableString.Invariant($"Aks aralığı s={op.Item4:0.00} m şeridinin gövde-taban istemi × s; T kesit: çekme gövdenin ARKA yüzünde (payanda hizası, gövde donatısına ek), basınç ön payanda sırtında. TEK ön payandada toplam As = {asT:0.0} cm² (et={op.Item3:0.00} m, çıkma={op.Item1:0.00} m).")
                          + (arka ? " İki payandalı: arka payanda da aynı şeridi ayrıca taşır (yük paylaşımı bilinmediği için güvenli taraf)." : "")
                });
                // With only a front buttress, the spacing table uses the T-section web and depth.
                if (!arka)
                {
                    etPayanda = op.Item3;
                    dPayanda = dT;
                }
            }

            // Spacings from 1.5 to 6.0 m in 0.5 m steps (the 6.01 bound absorbs floating-point
            // drift), giving 10 rows that compare panel and buttress steel.
            for (double sDene = 1.5; sDene <= 6.01; sDene += 0.5)
            {
                double mP = pT * sDene * sDene / 10;
                double vP = 0.6 * pT * sDene;
                if (PayandaPlakUygun(sDene, zT))
                {
                    // Top and bottom pressures do not depend on s, so every plate row gets the
                    // same values.
                    var (pu, pa) = PayandaPlakBasinclari(komb, zT);
                    mP = RetainingEm27Plak.EnBuyukYatayMesnet(sDene, zT, pu, pa);
                    vP = RetainingEm27Plak.EnBuyukYatayKesme(sDene, zT, pu, pa);
                }
                var panel = Kesit("panel", pDurum, mP, vP, 1, dPanel, settings, "", false, 0, 0);
                var payanda = Kesit("payanda", pDurum, mTaban * sDene, vTaban * sDene, etPayanda, dPayanda, settings, "", false, 0, 0);
                // Each row holds the spacing, panel moment and steel, buttress moment and steel,
                // and whether the panel passes shear without stirrups.
                aralikTablosu.Add(new RcAralikSatiri(sDene, mP, Math.Max(panel.AsGerekli, panel.AsMin),
                    mTaban * sDene, Math.Max(payanda.AsGerekli, payanda.AsMin), panel.KesmeOk));
            }
            notlar.Add("Payanda modeli: panel payandalar arasında iki doğrultulu plak (EM-27 Durum 1; kapsam dışında sürekli döşeme M=p·s²/10, V=0,6·p·s); payanda s şeridinin konsol ankrajı.");
        }

        // A section counts as failed when KesmeOk is false, its note contains the uppercase
        // "YETERSİZ" marker, or its bar text contains the "SIĞMIYOR" marker.
        string ozet = kesitler.Count == 0
            ? "Tasarlanacak betonarme kesit bulunamadı."
            : kesitler.Any(k => !k.KesmeOk || k.Not.Contains("YETERSİZ") || k.Donati.Contains("SIĞMIYOR"))
                ? "En az bir kesitte sorun var — tabloya bakın."
                : "Bütün kesitler tek sıra donatıyla ve etriyesiz kesmeyle sağlanıyor.";
        // Success means at least one section was designed, even if the summary reports a problem.
        return new RcTasarimSonucu(kesitler.Count > 0, ozet, zarf, kesitler, aralikTablosu, notlar)
        {
            PlakPlani = plakPlani
        };
    }

    /// <summary>
    /// Public access to the layer-averaged unit weight between two depths, using the retained soil
    /// profile.
    /// </summary>
    public static double OrtuGamasi(
        RetainingWallAlternative wall, double ust, double alt,
        RetainingModuleSettings settings) =>
        OrtalamaGama(wall, ust, alt, settings);

    /// <summary>
    /// Averages unit weight over 60 equal slices between depths ust and alt. Each slice takes the
    /// layer containing its midpoint (the last layer if none matches), saturated weight below
    /// water, with a floor of 0.1.
    /// </summary>
    static double OrtalamaGama(RetainingWallAlternative wall, double ust, double alt,
                                RetainingModuleSettings settings,
                                IReadOnlyList<RetainingSoil>? profil = null, bool on = false)
    {
        var katmanlar = profil ?? wall.RetainedSoils;
        // Returns 1.8 for an empty or inverted range or a profile with no layers.
        if (alt <= ust + 1e-9 || katmanlar.Count == 0) return 1.8;
        var (su, susiz) = RetainingGeometry.SuDerinlikleriDuvarUstunden(wall);
        // on selects the second water depth from the geometry helper; without groundwater every
        // slice uses the dry weight.
        double suZ = wall.HasGroundwater ? (on ? susiz : su) : double.MaxValue;
        double toplam = 0;
        const int n = 60;
        for (int i = 0; i < n; i++)
        {
            double z = ust + (i + 0.5) * (alt - ust) / n;
            var kat = katmanlar.FirstOrDefault(s => z >= Math.Min(s.TopDepth, s.BottomDepth) - 1e-9 && z <= Math.Max(s.TopDepth, s.BottomDepth) + 1e-9)
                      ?? katmanlar[^1];
            toplam += Math.Max(0.1, z < suZ ? kat.Gamma : kat.GammaSat);
        }
        return toplam / n;
    }

    /// <summary>
    /// Pabuç yükleri: (taban öz ağırlığı, burun üstü zemin, topuk üstü yük,
    /// sonsuz sürşarj, burun ucu, topuk başı). Betonarme duvar değilse null.
    /// </summary>
    public static (double, double, double, double, double, double)? PabucYukleri(
        RetainingWallAlternative wall, RetainingModuleSettings settings)
    {
        // Only reinforced-concrete walls are handled; the values mirror Hesapla's toe and heel
        // inputs, without load factors.
        if (wall.WallType != RetainingWallType.ReinforcedConcrete)
            return null;
        settings = settings.MalzemeIle(wall);
        double H = Math.Max(0.1, wall.Height);
        double tabanDerinligi = RetainingGeometry.TemelTabanDerinligi(wall);
        double B = RetainingGeometry.BaseWidthFromPolygon(wall);
        double ustKot = Math.Clamp(wall.RetainedSurfaceDepth, 0, Math.Max(0, H - 0.1));
        double tabanKalinligi = Math.Clamp(wall.BaseThickness, 0.2, 2);
        double burunUcu = Math.Max(0, wall.ToeWidth);
        double topukBasi = Math.Min(B, wall.ToeWidth + Math.Max(0.2, wall.StemThicknessBottom));
        double burunUstu = 0;
        if (settings.BurunUstuZeminDahil)
        {
            double pasifYuzey = RetainingGeometry.PassiveSurfaceDepth(wall);
            double tabanUstu = tabanDerinligi - tabanKalinligi;
            double yukseklik = Math.Max(0, tabanUstu - pasifYuzey);
            if (yukseklik > 1e-6)
                burunUstu = yukseklik * OrtalamaGama(wall, pasifYuzey, tabanUstu, settings,
                    wall.PassiveSoils.Count > 0 ? wall.PassiveSoils : wall.Soils, true);
        }
        double qSonsuz = wall.Surcharges.Where(x => x.Type == RetainingLoadType.Infinite).Sum(x => Math.Max(0, x.Value));
        // Heel load is the soil column from the retained surface to the slab top plus infinite
        // surcharge; wedge, strip and line loads are not included here.
        double topukUstu = Math.Max(0, tabanDerinligi - tabanKalinligi - ustKot)
                           * OrtalamaGama(wall, ustKot, tabanDerinligi - tabanKalinligi, settings) + qSonsuz;
        return (tabanKalinligi * settings.ConcreteUnitWeight, burunUstu, topukUstu, qSonsuz, burunUcu, topukBasi);
    }

    /// <summary>TS 500 eğilme + kesme (etriyesiz) kesit tasarımı, 1 m şerit ya da verilen genişlik.</summary>
    public static RcKesitTasarim Kesit(string eleman, string durum, double mdTonM, double vdTon,
        double bM, double dM, RetainingModuleSettings s, string ek,
        bool minDonatiGoster = false, double ndTon = 0, double hM = 0)
    {
        // Material design strengths: concrete factor 1.5, steel factor 1.15, fctd = 0.35·√fck/1.5
        // in MPa.
        double fcd = s.Fck / 1.5;
        double fyd = s.Fyk / 1.15;
        double fctd = 0.35 * Math.Sqrt(Math.Max(1, s.Fck)) / 1.5;
        // Width and depth in mm, floored at 100 mm and 50 mm.
        double b = Math.Max(100, bM * 1000);
        double d = Math.Max(50, dM * 1000);
        // Converts t·m to N·mm; negative moments and axial forces are treated as zero.
        double md = Math.Max(0, mdTonM) * 9.807 * 1e6;
        double nd = Math.Max(0, ndTon) * 9.807 * 1000;
        // Without hM, h equals d, so the axial lever becomes d/2.
        double h = hM > 0 ? hM * 1000 : d;
        if (nd > 0)
            md += nd * Math.Max(0, d - h / 2);
        double vd = Math.Max(0, vdTon) * 9.807 * 1000;
        string not = ek;
        double asGerekli;
        // Normalised moment for a rectangular stress block of 0.85·fcd; when 2k/0.85 ≥ 1 the
        // square root has no real value and the section fails in single-layer steel.
        double k = md / (b * d * d * fcd);
        if (2 * k / 0.85 >= 1)
        {
            // Required steel 0 together with the note marker flags the failure for the summary
            // check.
            asGerekli = 0;
            not = "KESİT YETERSİZ: tek sıra donatıyla taşınamaz — kalınlığı artırın. " + ek;
        }
        else
        {
            // Block depth a = d·(1 − √(1 − 2k/0.85)). Example: Md = 20 t·m, b = 1000, d = 400, fck
            // = 25, fyk = 420 gives k ≈ 0.0735, a ≈ 36 mm and As ≈ 1404 mm², that is 14.0 cm²/m.
            double a = d * (1 - Math.Sqrt(1 - 2 * k / 0.85));
            asGerekli = 0.85 * fcd * b * a / fyd;
            if (nd > 0)
                asGerekli = Math.Max(0, asGerekli - nd / fyd);
            if (a > 0.5 * d)
                not = "Uyarı: basınç bloğu derin (a>0,5d) — kalınlık artırımı önerilir. " + ek;
        }
        // Minimum steel 0.8·fctd/fyd·b·d, in mm² over width b.
        double asMin = 0.8 * fctd / fyd * b * d;
        double rho = asGerekli / (b * d);
        // Cracking shear with the axial bonus 1 + 0.07·Nd/(b·h); with no axial force it reduces to
        // 0.65·fctd·b·d.
        double vcr = 0.65 * fctd * b * d * (1 + 0.07 * nd / Math.Max(1, b * h));
        bool kesmeOk = vd <= vcr + 1e-6;
        double asTasarim = Math.Max(asGerekli, asMin);
        string donati = "Φ12/25 cm (aralık minimumu yönetir)";
        // Tries diameters in ascending order and takes the first whose spacing reaches 8 cm;
        // spacings above 25 cm are capped at 25.
        foreach (int cap in new[] { 12, 14, 16, 20, 26 })
        {
            // Spacing in cm is one bar's area times width over the design steel, divided by 10.
            // Example: Φ12 with 1000 mm² per metre gives 113.1·1000/1000/10 ≈ 11.3 cm before
            // rounding.
            double aralik = Math.PI * cap * cap / 4 * b / Math.Max(1e-6, asTasarim) / 10;
            aralik = RetainingDonati.AralikYuvarla(aralik, s.DonatiAralik5Kati);
            if (aralik > 25)
            {
                donati = FormattableString.Invariant($"Φ{cap}/25 cm (aralık minimumu yönetir)");
                break;
            }
            if (aralik >= 8)
            {
                donati = FormattableString.Invariant($"Φ{cap}/{aralik:0.#} cm");
                break;
            }
            // Reached only when even Φ26 gives less than 8 cm.
            if (cap == 26)
                donati = "Φ26/7 cm SIKIŞIK — kesit kalınlığını artırın";
        }
        if (asGerekli <= 0)
            donati = minDonatiGoster ? donati + "  (yalnız As,min)" : "—";
        double bMetre = b / 1000;
        // Steel areas come back in cm² per metre of width and Vcr in tonnes.
        return new RcKesitTasarim(eleman, durum, mdTonM, vdTon, bM, dM,
            asGerekli / bMetre / 100, asMin / bMetre / 100, rho, vcr / 1000 / 9.807, kesmeOk, donati, not);
    }

    /// <summary>Pabuç için TS 500 hesaplı etriye (1 m şerit).</summary>
    public static PabucEtriyeSonucu PabucEtriyesi(double vdTon, double dM, RetainingModuleSettings s)
    {
        // Converts newtons back to tonnes.
        static double Ton(double n) => n / 1000 / 9.807;
        double fcd = s.Fck / 1.5;
        double fyd = s.Fyk / 1.15;
        double fctd = 0.35 * Math.Sqrt(Math.Max(1, s.Fck)) / 1.5;
        double d = Math.Max(50, dM * 1000);
        double vd = Math.Max(0, vdTon) * 9.807 * 1000;
        // One-metre strip: b = 1000 mm, and Vc is 0.8·Vcr.
        double vcr = 0.65 * fctd * 1000 * d;
        double vc = 0.8 * vcr;
        double vmax = 0.22 * fcd * 1000 * d;
        // Required Asw/s in mm²/mm; multiplying by 10 gives cm²/m.
        double asw = Math.Max(0, vd - vc) / (fyd * d);
        double aswMin = 0.3 * fctd * 1000 / fyd;
        // Maximum stirrup spacing is d/2, or d/4 when Vd exceeds 3·Vcr, converted from mm to cm.
        double sMax = (vd > 3 * vcr ? d / 4 : d / 2) / 10;
        // The last flag marks Vd above the 0.22·fcd·b·d crushing limit.
        return new PabucEtriyeSonucu(vdTon, Ton(vcr), Ton(vc), Ton(vmax), asw * 10, aswMin * 10, sMax, vd > vmax + 1e-6);
    }

    /// <summary>Payanda gövdesi için TS 500 Md. 8.1 hesaplı etriye.</summary>
    public static RcKesitTasarim PayandaKesmeEtriyesi(string eleman, string durum, double vdTon,
        double bM, double dM, RetainingModuleSettings s)
    {
        double fcd = s.Fck / 1.5;
        double fyd = s.Fyk / 1.15;
        double fctd = 0.35 * Math.Sqrt(Math.Max(1, s.Fck)) / 1.5;
        // Web width floored at 50 mm, smaller than Kesit's 100 mm floor.
        double b = Math.Max(50, bM * 1000);
        double d = Math.Max(50, dM * 1000);
        double vd = Math.Max(0, vdTon) * 9.807 * 1000;
        double vcr = 0.65 * fctd * b * d;
        double vc = 0.8 * vcr;
        double vmax = 0.22 * fcd * b * d;
        double asw = Math.Max(0, vd - vc) / (fyd * d);
        double aswMin = 0.3 * fctd * b / fyd;
        // Design Asw/s is at least the minimum; the value goes into the AsGerekli slot of the
        // result, in cm²/m.
        double aswTasarim = Math.Max(asw, aswMin);
        double sMax = (vd > 3 * vcr ? d / 4 : d / 2) / 10;
        // Only the crushing limit sets the result flag; stirrup need alone does not fail the
        // section.
        bool ok = vd <= vmax + 1e-6;
        double vcrTon = vcr / 1000 / 9.807;
        double vmaxTon = vmax / 1000 / 9.807;
        string not = Sec(
            FormattableString.Invariant($"TS 500 Md. 8.1: Vd = {vdTon:0.00} t > Vcr = {vcrTon:0.00} t ⇒ hesaplı etriye. Vc = 0,8·Vcr; Asw/s = (Vd − Vc)/(fyd·d) = {asw * 10:0.00} cm²/m (min {aswMin * 10:0.00}); s ≤ {sMax:0.0} cm."),
            FormattableString.Invariant($"TS 500 cl. 8.1: Vd = {vdTon:0.00} t > Vcr = {vcrTon:0.00} t ⇒ calculated stirrups. Vc = 0.8·Vcr; Asw/s = (Vd − Vc)/(fyd·d) = {asw * 10:0.00} cm²/m (min {aswMin * 10:0.00}); s ≤ {sMax:0.0} cm."));
        if (!ok)
            not += Sec(
                FormattableString.Invariant($" Vd > Vmax = 0,22·fcd·b·d = {vmaxTon:0.00} t — KESİT YETERSİZ: payanda etini artırın."),
                FormattableString.Invariant($" Vd > Vmax = 0.22·fcd·b·d = {vmaxTon:0.00} t — SECTION INADEQUATE: increase the counterfort web thickness."));
        // Moment is reported as 0 and the bar text is empty, since this result covers stirrups
        // only.
        return new RcKesitTasarim(eleman, durum, 0, vdTon, bM, dM, aswTasarim * 10, aswMin * 10, 0, vcrTon, ok, "", not);
    }

    /// <summary>Kesme sürtünmesi (ACI 318 §22.9) ile arayüz donatısı.</summary>
    public static RcKesitTasarim KesmeSurtunmesi(string eleman, string durum, double vdTon,
        double interfaceAlanM2, RetainingModuleSettings s, double mu = 1, int baslangicCapMm = 10,
        double? seritBoyuM = null)
    {
        double fyd = s.Fyk / 1.15;
        double fck = Math.Max(1, s.Fck);
        double vd = Math.Max(0, vdTon) * 9.807 * 1000;
        // Interface area in mm²; the nominal shear is capped by the smallest of four crushing
        // limits.
        double ac = Math.Max(0, interfaceAlanM2) * 1e6;
        double sinir1 = 0.2 * fck * ac;
        double sinir2 = (3.3 + 0.08 * fck) * ac;
        double sinir3 = 11 * ac;
        // The fourth limit uses min(fck/1.5, 25) and divides by 0.75.
        double sinir4 = 0.2 * Math.Min(fck / 1.5, 25) * ac / 0.75;
        double vnUst = Math.Min(Math.Min(sinir1, Math.Min(sinir2, sinir3)), sinir4);
        double vnUstTon = vnUst / 1000 / 9.807;
        string not = FormattableString.Invariant($"Kesme sürtünmesi (ACI 318 §22.9 — TS500/TBDY'de tanımsız derz): μ={mu:0.0} · φ={0.75:0.00}. Arayüz alanı Ac={interfaceAlanM2:0.00} m². Beton ezilme üst sınırı Vn,üst={vnUstTon:0.0} t")
                     + (mu <= 1.000000001
                         ? " (VARSAYIM: kasıtlı pürüzlendirilmiş soğuk derz, μ=1,0 — payanda gövdeden SONRA döküldüğü kabulüyle güvenli taraf; monolitik dökülüyorsa μ=1,4'e yükseltilebilir)."
                         : ".");
        // Compares Vd/φ with the cap; when it is exceeded no steel is sized and KesmeOk is false.
        if (vd / 0.75 > vnUst)
        {
            not = "ARAYÜZ YETERSİZ: beton ezilme sınırı aşılıyor, donatı ARTIRILARAK çözülemez — payanda eti/çıkması büyütülmeli. " + not;
            return new RcKesitTasarim(eleman, durum, 0, vdTon, interfaceAlanM2, 0, 0, 0, 0, vnUstTon, false, "—", not);
        }
        // Total shear-friction steel in mm² over the interface, with φ = 0.75.
        double avf = vd / (0.75 * mu * fyd);
        string donati = "Φ10/25 cm (iki kollu, aralık minimumu yönetir)";
        // Without a given strip length, the square root of the area (at least 0.3 m) is used as
        // the length along which bars are spaced.
        double seritBoyu = seritBoyuM ?? Math.Max(0.3, Math.Sqrt(Math.Max(0.01, interfaceAlanM2)));
        // Only diameters from baslangicCapMm upward are tried; a start above 20 leaves the default
        // text.
        foreach (int cap in new[] { 10, 12, 14, 16, 20 }.Where(c => c >= baslangicCapMm))
        {
            // Two-legged bars: spacing in cm = 2·bar area·strip length / Avf, divided by 10.
            double aralik = Math.PI * cap * cap / 4 * 2 * (seritBoyu * 1000) / Math.Max(1e-6, avf) / 10;
            aralik = RetainingDonati.AralikYuvarla(aralik, s.DonatiAralik5Kati);
            if (aralik > 25)
            {
                donati = FormattableString.Invariant($"Φ{cap}/25 cm (iki kollu, aralık minimumu yönetir)");
                break;
            }
            if (aralik >= 10)
            {
                donati = FormattableString.Invariant($"Φ{cap}/{aralik:0.#} cm (iki kollu)");
                break;
            }
            if (cap == 20)
                donati = "Φ20/10 cm (iki kollu) SIKIŞIK — arayüz alanını büyütün";
        }
        if (avf <= 1e-6)
            donati = "—";
        // AsGerekli holds Avf/100, that is total cm² over the interface, and the width slot holds
        // the interface area.
        return new RcKesitTasarim(eleman, durum, 0, vdTon, interfaceAlanM2, 0, avf / 100, 0, 0, vnUstTon, true, donati, not);
    }

    /// <summary>
    /// Chosen buttress layout: diameter in mm, bar count, rows, bars per row, provided area in cm²,
    /// and whether it fits within the row limit.
    /// </summary>
    public sealed record PayandaDonati(int Cap, int Adet, int Sira, int SiraBasinaAdet, double AsSaglananCm2, bool Sigdi)
    {
        /// <summary>
        /// Equivalent spacing in cm if the bars were spread across the web width; 0 when there are
        /// no bars.
        /// </summary>
        public double EsdegerAralikCm(double etM) =>
            Adet <= 0 ? 0 : 100 * etM / Adet;

        /// <summary>
        /// A single row is labelled "tek sıra"; otherwise the row count and the maximum per row are
        /// shown.
        /// </summary>
        public string Metin =>
            Sira <= 1
                ? FormattableString.Invariant($"{Adet}Φ{Cap} (tek sıra)")
                : FormattableString.Invariant($"{Adet}Φ{Cap} ({Sira} sıra, sırada ≤{SiraBasinaAdet})");
    }

    /// <summary>
    /// Stirrup result for a 1 m strip: forces in tonnes, areas in cm²/m, maximum spacing in cm, and
    /// a flag for the crushing limit.
    /// </summary>
    public sealed record PabucEtriyeSonucu(
        double VdTon, double VcrTon, double VcTon, double VmaxTon,
        double AswGerekliCm2M2, double AswMinCm2M2, double SMaxCm, bool UstSinirAsildi);
}
