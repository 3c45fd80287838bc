/*
 * Computes the ultimate and allowable bearing capacity of a shallow foundation by the Meyerhof,
 * Hansen or Vesić method, and the passive soil coefficient used in sliding checks, from borehole
 * layers and project settings. RaporIcin picks the report borehole and returns null unless a
 * resistance was already entered or computed. Otherwise ProjedenGirdi gathers geometry, the
 * contact layer, surcharge, Nγ unit weight and safety factor into a Girdi record, and Hesapla
 * turns that into a Sonuc. Hesapla derives eccentricities and effective dimensions, then the
 * factors Nc, Nq and Nγ, then either the φ=0 special relation for Hansen/Vesić or the shape, depth
 * and inclination factors from Katsayilar. The stress helpers treat TopElevation and
 * BottomElevation as depths measured downward and switch to buoyant unit weight below the
 * groundwater depth.
 */
using System;
using System.Linq;
using BrireVio.Models;
using QuadeLin.Ortak;

namespace BrireVio
{
    /// <summary>
    /// Sığ temel taşıma gücü + TBDY 2018 kaymada pasif zemin katsayısı.
    /// Aynı girdilerle aynı rakamı üretir.
    /// </summary>
    public static class TasimaGucuHesabi
    {
        /// <summary>Suyun birim hacim ağırlığı; doygun birim hacim ağırlığından düşülür.</summary>
        public const decimal SuBirimHacim = 1.00m;

        /// <summary>
        /// Failure kinds that Hesapla reports through Sonuc instead of throwing; Yok marks a
        /// successful result.
        /// </summary>
        public enum HataTuru
        {
            Yok,
            TabakaYok,
            DuseyYukYok,
            EtkinAlanSifir,
            PhiSifirOzel,
            PhiSifirParantez
        }

        // =====================================================================
        //  GİRDİ / ÇIKTI
        // =====================================================================

        public sealed record Girdi(
            string Yontem,
            decimal B,
            decimal L,
            bool Serit,
            decimal Df,
            SoilLayer Tabaka,
            bool PhiAzalt,
            bool CAzalt,
            decimal PhiSifirNc,
            bool YukEgikligi,
            bool EtkinAlan,
            decimal N,
            decimal H,
            decimal Mx,
            decimal My,
            decimal OrtuYuku,
            decimal GammaNg,
            decimal GuvenlikKatsayisi,
            ProjectSettings Ayarlar);

        /// <summary>
        /// Full trace of one calculation, so a report can print every intermediate factor as well
        /// as the final Qk and Qt.
        /// </summary>
        public sealed record Sonuc(
            bool Basarili,
            HataTuru Hata,
            string HataMetni,
            decimal Ex,
            decimal Ey,
            decimal BEtkin,
            decimal LEtkin,
            decimal PhiTasarim,
            TasimaGucuYardimci.TasarimKohezyonu Kohezyon,
            double Nc,
            double Nq,
            double Ng,
            double Sc,
            double Sq,
            double Sg,
            double Dc,
            double Dq,
            double Dg,
            double Ic,
            double Iq,
            double Ig,
            TasimaGucuYardimci.PhiSifirKatsayilari? PhiSifir,
            double CTerimi,
            double QTerimi,
            double GTerimi,
            double Qk,
            decimal Qt,
            decimal GuvenlikKatsayisi,
            decimal OrtuYuku,
            decimal GammaNg)
        {
            /// <summary>
            /// True only on the Hansen/Vesić φ=0 path, because that is the only place Hesapla fills
            /// PhiSifir.
            /// </summary>
            public bool PhiSifirOzelBagintisi => PhiSifir != null;
        }

        /// <summary>
        /// Builds a failed result: terms and dimensions are zero, all nine shape, depth and
        /// inclination factors are 1, and Kohezyon is default.
        /// </summary>
        private static Sonuc Hatali(HataTuru tur, string metin) =>
            new(false, tur, metin, 0, 0, 0, 0, 0, default, 0, 0, 0, 1, 1, 1, 1, 1, 1, 1, 1, 1, null, 0, 0, 0, 0, 0, 0, 0, 0);

        // =====================================================================
        //  TAŞIMA GÜCÜ
        // =====================================================================

        /// <summary>
        /// Taşıma gücü: qu = c·Nc·sc·dc·ic + q·Nq·sq·dq·iq + 0,5·γ·B′·Nγ·sγ·dγ·iγ;
        /// Hansen/Vesić için φ=0 durumunda özel bağıntı kullanılır. Qt = Qk / güvenlik katsayısı.
        /// </summary>
        public static Sonuc Hesapla(Girdi g)
        {
            // A null record is a programming error and throws; missing data inside it is reported
            // as a HataTuru instead.
            ArgumentNullException.ThrowIfNull(g);

            var tabaka = g.Tabaka;
            // ProjedenGirdi passes null here when TemasTabakasi finds no layer at or above Df.
            if (tabaka == null)
            {
                return Hatali(HataTuru.TabakaYok,
                    "Temel alt kotuna temas eden zemin tabakası bulunamadı. Zemin profilini ve Df değerini kontrol edin.");
            }

            var normalN = g.N;
            // N is the divisor for eccentricity and the base of the inclination factors, so it
            // must be positive when either option is on; with both off, N is not used as a divisor
            // here.
            if ((g.YukEgikligi || g.EtkinAlan) && normalN <= 0m)
            {
                return Hatali(HataTuru.DuseyYukYok,
                    "Seçilen yük/etkin alan seçeneği için N düşey yükü sıfırdan büyük olmalıdır.");
            }

            var originalB = g.B;
            var originalL = g.L;
            // Moment about Y shifts the load along B and moment about X along L. Example: B = 2,
            // My = 50, N = 500 gives ex = 0.1 and B′ = 2 − 0.2 = 1.8.
            var eccX = g.EtkinAlan ? Math.Abs(g.My / normalN) : 0m;
            var eccY = g.EtkinAlan ? Math.Abs(g.Mx / normalN) : 0m;
            var eB = originalB - 2m * eccX;
            var eL = originalL - 2m * eccY;

            // Large moments can make the effective width or length zero or negative, which would
            // make every later term meaningless.
            if (eB <= 0m || eL <= 0m)
            {
                return Hatali(HataTuru.EtkinAlanSifir,
                    "Mx/My etkileri etkin temel alanını sıfıra düşürüyor. B′ ve L′ değerleri pozitif olmalıdır.");
            }

            // İstenirse tasarım içsel sürtünme açısı 2/3 oranında azaltılır.
            decimal phiTasarim = tabaka.FrictionAngle * (g.PhiAzalt ? 2m / 3m : 1.0m);
            // Design cohesion comes from the helper, optionally reduced when CAzalt is set; its
            // value is read in the same units as the surcharge.
            var kohezyon = TasimaGucuYardimci.Kohezyon(tabaka, g.CAzalt);
            var designC = kohezyon.DegerTm2;

            // Factors are computed in double for the trigonometric functions; results are
            // converted back to decimal only for Qt.
            var designPhi = (double)phiTasarim;
            var designPhiRad = designPhi * Math.PI / 180.0;
            var tanPhi = Math.Tan(designPhiRad);

            // Nq = e^(π·tanφ)·tan²(45°+φ/2). Example φ = 30°: e^(1.814) ≈ 6.13 and tan²60° = 3, so
            // Nq ≈ 18.40. At φ = 0 it is set to 1 directly.
            var nq = designPhi == 0
                ? 1.0
                : Math.Exp(Math.PI * tanPhi) *
                  Math.Pow(Math.Tan(Math.PI / 4.0 + designPhiRad / 2.0), 2);

            // Nc = (Nq−1)/tanφ, e.g. 17.40 / 0.577 ≈ 30.14 at φ = 30°. At φ = 0 the formula would
            // divide by zero, so 5.7 is used only when PhiSifirNc is exactly 5.7 and 5.14 in every
            // other case.
            var nc = designPhi == 0
                ? (g.PhiSifirNc == 5.7m ? 5.7 : 5.14)
                : (nq - 1.0) / tanPhi;

            // Nγ is zero at φ = 0; otherwise NgammaDegeri chooses the relation. With the default
            // relation at φ = 30°, 2·17.40·0.577 ≈ 20.09.
            double ng = designPhi == 0 ? 0.0 : NgammaDegeri(
                g.Yontem, g.Ayarlar, nq, designPhiRad);

            var depth = g.Df;
            var surcharge = g.OrtuYuku;
            var gammaNg = g.GammaNg;

            var method = g.Yontem;
            var guvenlik = g.GuvenlikKatsayisi;

            double cTerimi, qTerimi, gTerimi;

            // Only Hansen and Vesić take the special φ=0 route; Meyerhof with φ = 0 continues to
            // the general formula with Nq = 1 and Nγ = 0.
            if (designPhi == 0 && (method == "Hansen" || method == "Vesic"))
            {
                TasimaGucuYardimci.PhiSifirKatsayilari phiSon;
                // Only InvalidOperationException from the helper is turned into an error result;
                // any other exception propagates to the caller.
                try
                {
                    phiSon = TasimaGucuYardimci.PhiSifirOzel(
                        (double)eB, (double)eL, (double)originalB,
                        (double)depth, (double)designC,
                        (double)g.Ayarlar.BearingAdhesionRatio,
                        g.YukEgikligi ? (double)g.H : 0.0, g.Serit);
                }
                catch (InvalidOperationException ex)
                {
                    return Hatali(HataTuru.PhiSifirOzel, ex.Message);
                }

                // The bracket multiplies c·5.14; a value of zero or below would give no or
                // negative resistance, so it is rejected.
                var parantez = TasimaGucuYardimci.PhiSifirParantez(phiSon);
                if (parantez <= 0.0)
                {
                    return Hatali(HataTuru.PhiSifirParantez,
                        "Hansen/Vesic φ=0 özel bağıntısındaki düzeltme parantezi sıfır veya negatif oldu. Yükleme ve geometri değerlerini kontrol edin.");
                }

                // In this relation the cohesion term is c·5.14·bracket and the overburden term is
                // the surcharge itself, with no Nq or correction factors.
                cTerimi = (double)designC * 5.14 * parantez;
                qTerimi = (double)surcharge;

                var toplam = cTerimi + qTerimi;

                // The reported factors are fixed at 5.14, 1 and 0 with all corrections 1, since
                // the special relation carries its corrections inside PhiSifir.
                return new Sonuc(
                    Basarili: true,
                    Hata: HataTuru.Yok,
                    HataMetni: string.Empty,
                    Ex: eccX,
                    Ey: eccY,
                    BEtkin: eB,
                    LEtkin: eL,
                    PhiTasarim: phiTasarim,
                    Kohezyon: kohezyon,
                    Nc: 5.14,
                    Nq: 1.0,
                    Ng: 0.0,
                    Sc: 1, Sq: 1, Sg: 1,
                    Dc: 1, Dq: 1, Dg: 1,
                    Ic: 1, Iq: 1, Ig: 1,
                    PhiSifir: phiSon,
                    CTerimi: cTerimi,
                    QTerimi: qTerimi,
                    GTerimi: 0.0,
                    Qk: toplam,
                    Qt: (decimal)toplam / guvenlik,
                    GuvenlikKatsayisi: guvenlik,
                    OrtuYuku: surcharge,
                    GammaNg: gammaNg);
            }

            (double sc, double sq, double sg, double dc, double dq, double dg, double ic, double iq, double ig) katsayilar =
                Katsayilar(
                    method,
                    eB,
                    eL,
                    originalB,
                    originalL,
                    depth,
                    phiTasarim,
                    designC,
                    nq,
                    nc,
                    g.YukEgikligi,
                    g.H,
                    normalN,
                    g.Serit,
                    g.Ayarlar);

            // General formula: each term is its bearing factor times its shape, depth and
            // inclination factors.
            cTerimi = (double)designC * nc * katsayilar.sc * katsayilar.dc * katsayilar.ic;
            qTerimi = (double)surcharge * nq * katsayilar.sq * katsayilar.dq * katsayilar.iq;
            // The γ term uses the effective width B′, not the original B, so eccentric loads
            // reduce it.
            gTerimi = 0.5 * (double)gammaNg * (double)eB * ng * katsayilar.sg * katsayilar.dg * katsayilar.ig;

            var toplamQu = cTerimi + qTerimi + gTerimi;

            return new Sonuc(
                Basarili: true,
                Hata: HataTuru.Yok,
                HataMetni: string.Empty,
                Ex: eccX,
                Ey: eccY,
                BEtkin: eB,
                LEtkin: eL,
                PhiTasarim: phiTasarim,
                Kohezyon: kohezyon,
                Nc: nc, Nq: nq, Ng: ng,
                Sc: katsayilar.sc, Sq: katsayilar.sq, Sg: katsayilar.sg,
                Dc: katsayilar.dc, Dq: katsayilar.dq, Dg: katsayilar.dg,
                Ic: katsayilar.ic, Iq: katsayilar.iq, Ig: katsayilar.ig,
                PhiSifir: null,
                CTerimi: cTerimi, QTerimi: qTerimi, GTerimi: gTerimi,
                Qk: toplamQu, Qt: (decimal)toplamQu / guvenlik,
                GuvenlikKatsayisi: guvenlik,
                OrtuYuku: surcharge,
                GammaNg: gammaNg);
        }

        /// <summary>Ayarlarda Nγ yönteme göre seçilecekse true; aksi halde TBDY 2018 Denk. 16.8b kullanılır.</summary>
        public static bool NgammaYontemeGore(ProjectSettings? ayar)
            => string.Equals(ayar?.BearingNgammaMethod, "Yontem", StringComparison.OrdinalIgnoreCase);

        /// <summary>
        /// Nγ katsayısı. Yönteme göre seçim açıksa Meyerhof/Hansen/Vesić bağıntısı,
        /// aksi halde TBDY 2018 Denk. 16.8b: 2·(Nq−1)·tanφ.
        /// </summary>
        public static double NgammaDegeri(string yontem, ProjectSettings? ayar, double nq, double phiRad)
        {
            // Nγ is always computed from tanφ, so φ must be in radians here, unlike the degree
            // value passed to Katsayilar.
            var tanph = Math.Tan(phiRad);
            return NgammaYontemeGore(ayar)
                ? yontem switch
                {
                    "Meyerhof" => (nq - 1.0) * Math.Tan(1.4 * phiRad),
                    "Hansen" => 1.5 * (nq - 1.0) * tanph,
                    "Vesic" => 2.0 * (nq + 1.0) * tanph,
                    _ => 2.0 * (nq - 1.0) * tanph,
                }
                : 2.0 * (nq - 1.0) * tanph;
        }

        /// <summary>Rapor/PDF etiketi — <see cref="NgammaDegeri"/> ile aynı bağıntı seçimi.</summary>
        public static string NgammaBagintisi(string yontem, ProjectSettings? ayar)
            => NgammaYontemeGore(ayar)
                ? yontem switch
                {
                    "Meyerhof" => "(Nq−1)·tan(1,4φ) (Meyerhof)",
                    "Hansen" => "1,5·(Nq−1)·tanφ (Hansen)",
                    "Vesic" => "2·(Nq+1)·tanφ (Vesić)",
                    _ => "2·(Nq−1)·tanφ (TBDY 2018 Denk. 16.8b)",
                }
                : "2·(Nq−1)·tanφ (TBDY 2018 Denk. 16.8b)";

        /// <summary>
        /// Şekil, derinlik ve yük eğikliği katsayıları (Meyerhof | Hansen | Vesić).
        /// Hansen/Vesić φ=0 durumu özel bağıntı ile hesaplanmalıdır.
        /// </summary>
        private static (double sc, double sq, double sg, double dc, double dq, double dg,
                       double ic, double iq, double ig)
            Katsayilar(
            string method,
            decimal effectiveB,
            decimal effectiveL,
            decimal originalB,
            decimal originalL,
            decimal depth,
            decimal designPhi,
            decimal designC,
            double nq,
            double nc,
            bool useLoadInclination,
            decimal horizontalLoad,
            decimal verticalLoad,
            bool stripFoundation,
            ProjectSettings settings)
        {
            // Shape ratios need B′ ≤ L′, so L′ is raised to at least B′; this also covers inputs
            // given with the sides swapped.
            var eB = (double)effectiveB;
            var eL = Math.Max(eB, (double)effectiveL);
            // The floor on B keeps Df/B finite; L is likewise raised to at least B.
            var origB = Math.Max(1e-6, (double)originalB);
            var origL = Math.Max(origB, (double)originalL);

            // A strip foundation uses a ratio of zero, which reduces every shape factor below to 1
            // (or to its zero-ratio limit).
            var ratioEtkin = stripFoundation ? 0.0 : eB / eL;
            var ratioOrig = stripFoundation ? 0.0 : origB / origL;
            // Hansen forms shape factors from effective dimensions; Meyerhof and Vesić use the
            // original ones.
            var ratioForm = method == "Hansen" ? ratioEtkin : ratioOrig;

            var phiDeg = (double)designPhi;
            var designPhiRad = phiDeg * Math.PI / 180.0;
            var tanPhi = Math.Tan(designPhiRad);
            var sinPhi = Math.Sin(designPhiRad);
            // Kp = tan²(45°+φ/2); at φ = 30° this is 3, and √Kp ≈ 1.732 drives the Meyerhof depth
            // factors.
            var kp = Math.Pow(Math.Tan(Math.PI / 4.0 + designPhiRad / 2.0), 2);

            // With inclination off, H is taken as zero, so every inclination factor becomes 1.
            var load = useLoadInclination ? (double)horizontalLoad : 0.0;
            // The floor keeps the inclination ratios and atan finite if N is zero.
            var normal = Math.Max(1e-6, (double)verticalLoad);
            var qAlan = eB * eL; // B′·L′
            // Adhesion ca = design cohesion × the adhesion ratio from settings; it enters the
            // Hansen and Vesić inclination base.
            var adhesion = (double)designC * (double)settings.BearingAdhesionRatio;

            if (method == "Meyerhof")
            {
                // Example: Df = 1, B = 2 gives Df/B = 0.5.
                var dRatio = (double)depth / origB;

                // Example φ = 30°, B/L = 0.5: sc = 1 + 0.2·3·0.5 = 1.3, and sq = sγ = 1 +
                // 0.1·3·0.5 = 1.15; sq and sγ stay 1 for φ ≤ 10°.
                var sc = 1.0 + 0.2 * kp * ratioForm;
                var sq = phiDeg > 10.0 ? 1.0 + 0.1 * kp * ratioForm : 1.0;
                var sg = sq;

                // Example with √Kp = 1.732 and Df/B = 0.5: dc = 1 + 0.2·1.732·0.5 ≈ 1.173 and dq =
                // dγ ≈ 1.087 when φ > 10°.
                var dc = 1.0 + 0.2 * Math.Sqrt(kp) * dRatio;
                var dq = phiDeg > 10.0 ? 1.0 + 0.1 * Math.Sqrt(kp) * dRatio : 1.0;
                var dg = dq;

                // Load angle in degrees, clamped to 0–90. Example: H = 100, N = 1000 gives about
                // 5.71°, so ic = iq = (1 − 5.71/90)² ≈ 0.877.
                var angle = Math.Clamp(Math.Atan2(load, normal) * 180.0 / Math.PI, 0.0, 90.0);
                var ic = Math.Pow(Math.Max(0.0, 1.0 - angle / 90.0), 2.0);
                var iq = ic;
                // iγ = (1 − θ/φ)², floored at zero once θ ≥ φ; at φ = 30° and θ = 5.71° it is
                // about 0.656. With φ ≤ 0 any inclination gives 0.
                var ig = phiDeg <= 0.0 ? (angle > 0.0 ? 0.0 : 1.0) : Math.Pow(Math.Max(0.0, 1.0 - angle / phiDeg), 2.0);

                return (sc, sq, sg, dc, dq, dg, ic, iq, ig);
            }

            var dfB = (double)depth / origB;
            // k is Df/B up to 1 and atan(Df/B) in radians beyond, e.g. Df/B = 2 gives k ≈ 1.107
            // and dc = 1 + 0.4·1.107 ≈ 1.443.
            var k = dfB <= 1.0 ? dfB : Math.Atan(dfB);

            // These shared Hansen/Vesić factors include φ=0 branches, although Hesapla never sends
            // φ = 0 for these methods here.
            var scHv = phiDeg == 0.0 ? 1.0 + 0.2 * ratioForm : 1.0 + nq / nc * ratioForm;
            var sqVesic = phiDeg == 0.0 ? 1.0 : 1.0 + ratioForm * tanPhi;
            // sγ = 1 − 0.4·B/L, never below 0.6.
            var sgHv = Math.Max(0.6, 1.0 - 0.4 * ratioForm);
            var dcHv = 1.0 + 0.4 * k;
            var dqHv = phiDeg == 0.0 ? 1.0 : 1.0 + 2.0 * tanPhi * Math.Pow(1.0 - sinPhi, 2.0) * k;

            if (method == "Hansen")
            {
                // Hesapla diverts this case before calling; the throw marks a call that skips that
                // diversion.
                if (phiDeg == 0.0)
                {
                    throw new InvalidOperationException("Hansen φ=0 hesabı özel bağıntı üzerinden yürütülmelidir.");
                }

                // Inclination base is N + A′·ca·cotφ, floored to stay positive so the ratios below
                // are finite.
                var qBase = Math.Max(1e-6, normal + qAlan * adhesion / tanPhi);
                // Both factors use exponents from settings and are floored at zero when the
                // horizontal load is large relative to the base.
                var iq = Math.Pow(Math.Max(0.0, 1.0 - 0.5 * load / qBase), (double)settings.HansenAlphaQ);
                var ig = Math.Pow(Math.Max(0.0, 1.0 - 0.7 * load / qBase), (double)settings.HansenAlphaGamma);
                // ic = iq − (1 − iq)/(Nq − 1), with Nq − 1 floored; the result is clamped to zero
                // on return.
                var ic = iq - (1.0 - iq) / Math.Max(1e-6, nq - 1.0);
                var sq = 1.0 + ratioForm * sinPhi;

                return (
                    sc: scHv,
                    sq: sq,
                    sg: sgHv,
                    dc: dcHv,
                    dq: dqHv,
                    dg: 1.0,
                    ic: Math.Max(0.0, ic),
                    iq: iq,
                    ig: ig
                );
            }

            // Vesić's exponent m comes from the helper using original B and L and settings; iγ
            // uses m + 1.
            var vesicM = TasimaGucuYardimci.VesicM((double)originalB, (double)originalL, settings);

            if (phiDeg == 0.0)
            {
                throw new InvalidOperationException("Vesic φ=0 hesabı özel bağıntı üzerinden yürütülmelidir.");
            }

            // Same base as Hansen; the ratio 1 − H/base is floored at zero before raising it to m.
            var vBase = Math.Max(1e-6, normal + qAlan * adhesion / tanPhi);
            var oran = Math.Max(0.0, 1.0 - load / vBase);
            var iqV = Math.Pow(oran, vesicM);
            var igV = Math.Pow(oran, vesicM + 1.0);
            var icV = iqV - (1.0 - iqV) / Math.Max(1e-6, nq - 1.0);

            return (
                sc: scHv,
                sq: sqVesic,
                sg: sgHv,
                dc: dcHv,
                dq: dqHv,
                dg: 1.0,
                ic: Math.Max(0.0, icV),
                iq: iqV,
                ig: igV
            );
        }

        // =====================================================================
        //  KÖPRÜ — proje verisinden motor girdisi
        // =====================================================================

        /// <summary>Temel alt kotuna temas eden tabaka; yoksa Df'nin üstünde başlayan son tabaka.</summary>
        public static SoilLayer? TemasTabakasi(BoreholeData borehole, decimal df)
        {
            // Layer intervals are half-open: a layer whose top equals Df counts, and one whose
            // bottom equals Df does not.
            if (borehole == null) return null;

            var siraliKatmanlar = borehole.Layers.OrderBy(item => item.TopElevation).ToList();
            // If no layer contains Df (for example Df below the deepest bottom), the deepest layer
            // starting at or above Df is used; null if every layer starts below Df.
            return siraliKatmanlar.FirstOrDefault(layer => df >= layer.TopElevation && df < layer.BottomElevation)
                   ?? siraliKatmanlar.LastOrDefault(layer => layer.TopElevation <= df);
        }

        /// <summary>
        /// Nγ teriminde kullanılacak birim hacim ağırlık; yeraltı suyu seviyesine göre
        /// doğal ile batık birim hacim arasında doğrusal geçiş yapılır.
        /// </summary>
        public static decimal NgammaBirimHacim(
            ProjectData project, BoreholeData borehole, SoilLayer layer, decimal df, decimal foundationWidth)
        {
            // Buoyant weight is γsat − 1, floored at zero, and is used whenever the water level is
            // at or above the foundation base.
            var (suYok, suDerinligi) = YeraltiSuyu.Durum(project, borehole);
            var doygunHacim = Math.Max(0m, layer.SaturatedUnitWeight - SuBirimHacim);

            if (suYok)
            {
                return layer.NaturalUnitWeight;
            }

            if (df >= suDerinligi)
            {
                return doygunHacim;
            }

            // Without the depth effect setting, or with no usable width, water below the base is
            // ignored.
            if (!project.Settings.BearingWaterDepthEffect || foundationWidth <= 0m)
            {
                return layer.NaturalUnitWeight;
            }

            // Water within one width below the base interpolates linearly. Example: γsat = 2.0
            // gives buoyant 1.0, natural 1.8, h = 1, B = 2: 1.0 + 0.5·0.8 = 1.4.
            var h = suDerinligi - df;
            if (h >= foundationWidth)
            {
                return layer.NaturalUnitWeight;
            }

            return doygunHacim + (h / foundationWidth) * (layer.NaturalUnitWeight - doygunHacim);
        }

        /// <summary>
        /// Pasif yan basıncın ortalama birim hacmi: Df derinliğindeki efektif düşey gerilme / Df.
        /// </summary>
        public static decimal PasifOrtalamaBirimHacim(
            ProjectData project, BoreholeData borehole, decimal df)
        {
            // Guard for the division by Df below.
            if (df <= 0m) return 0m;

            return Math.Max(0m, EfektifGerilme(project, borehole, df)) / df;
        }

        /// <summary>
        /// Kaymada pasif zemin katsayısı Kp. φ′, Df boyunca tabaka kalınlıklarıyla ağırlıklı ortalanır.
        /// Statik: Kp = tan²(45°+φ′/2); depremde TBDY 16C Denk. 16.25, statik değerle sınırlı.
        /// </summary>
        public static (decimal Kp, decimal PhiOrtalama, string Bilgi) KaymaPasifKp(
            ProjectData project, BoreholeData borehole, decimal df, decimal thetaPositiveDeg)
        {
            // Calculation runs only when the setting is explicitly true and a borehole and a
            // positive Df exist; otherwise Kp = 1 with a note.
            if (project.Settings?.SlidingKpHesapla != true
                || borehole == null
                || df <= 0m)
            {
                // Each note is passed to OrtakDil.Sec as a Turkish and an English wording.
                return (1m, 0m, OrtakDil.Sec(
                    "varsayılan kabul — pasif katsayı hesaplanmadı",
                    "default assumption — passive coefficient not calculated"));
            }

            var katmanlar = borehole.Layers.OrderBy(x => x.TopElevation).ToList();
            if (katmanlar.Count == 0)
            {
                return (1m, 0m, OrtakDil.Sec(
                    "tabaka yok — pasif katsayı hesaplanamadı, Kp = 1,00 alındı",
                    "no layers — passive coefficient could not be calculated, Kp = 1.00 was taken"));
            }

            decimal toplamPhi = 0m;
            decimal toplamKalinlik = 0m;
            // Thickness-weighted φ′ from the surface to Df; the last layer is extended down to Df.
            // Example: 0–1 m at 20° and 1–3 m at 30° with Df = 2: (20 + 30)/2 = 25°.
            for (int i = 0; i < katmanlar.Count; i++)
            {
                // Layer tops above zero depth are clipped to zero.
                var ust = Math.Max(0m, katmanlar[i].TopElevation);
                var alt = i == katmanlar.Count - 1 ? df : Math.Min(df, katmanlar[i].BottomElevation);
                if (i == katmanlar.Count - 1 && alt < ust)
                {
                    alt = ust;
                }

                if (alt <= ust) continue;

                toplamPhi += (alt - ust) * katmanlar[i].FrictionAngle;
                toplamKalinlik += alt - ust;
                // Layers below Df are skipped once the interval reaching Df has been added.
                if (alt >= df) break;
            }

            decimal phiAltiOrtalama = toplamKalinlik > 0m ? toplamPhi / toplamKalinlik : 0m;

            if (phiAltiOrtalama <= 0m)
            {
                return (1m, 0m, OrtakDil.Sec(
                    "Df boyunca φ′ = 0 — pasif katsayı hesaplanmadı, Kp = 1,00 alındı",
                    "φ′ = 0 along Df — passive coefficient not calculated, Kp = 1.00 was taken"));
            }

            // φ′ is capped at 45° for the coefficient, while the uncapped average is still
            // reported.
            var phiDon = (double)Math.Min(phiAltiOrtalama, 45m);

            // Static Kp = tan²(45°+φ′/2); at 25° this is tan²57.5° ≈ 2.46.
            var statik = Math.Pow(Math.Tan((45.0 + phiDon / 2.0) * Math.PI / 180.0), 2.0);

            // A zero or negative θ means no seismic case, so the static value is returned.
            if (thetaPositiveDeg <= 0m)
            {
                return ((decimal)statik, phiAltiOrtalama,
                    OrtakDil.Sec(
                        $"statik Kp = tan²(45°+φ′/2); φ′ = {phiAltiOrtalama:0.##}° (Df boyunca ağırlıklı)",
                        $"static Kp = tan²(45°+φ′/2); φ′ = {phiAltiOrtalama:0.##}° (weighted along Df)"));
            }

            // The averaged φ′ and θ are passed with fixed second and fourth arguments of 0 and 90.
            var kpDeprem = RetainingStructures.RetainingAnalysisService.PassiveCoefficient(phiDon, 0.0,
                (double)thetaPositiveDeg, 90.0);
            // A NaN or non-positive result falls back to Kp = 1 while still reporting the averaged
            // φ′.
            if (double.IsNaN(kpDeprem) || kpDeprem <= 0.0)
            {
                return (1m, phiAltiOrtalama,
                    OrtakDil.Sec(
                        "TBDY 16C Denk. 16.25 bu φ′/θ için tanımsız — Kp = 1,00 alındı",
                        "TBDY 16C Eq. 16.25 is undefined for this φ′/θ — Kp = 1.00 was taken"));
            }

            // The seismic value is capped at the static value.
            return ((decimal)Math.Min(kpDeprem, statik), phiAltiOrtalama,
                OrtakDil.Sec(
                    $"depremli Kp: TBDY 16C Denk. 16.25; φ′ = {phiAltiOrtalama:0.##}° (Df boyunca ağırlıklı); θ(+kv) = {thetaPositiveDeg:0.##}°; statik Kp = {statik:0.###}",
                    $"seismic Kp: TBDY 16C Eq. 16.25; φ′ = {phiAltiOrtalama:0.##}° (weighted along Df); θ(+kv) = {thetaPositiveDeg:0.##}°; static Kp = {statik:0.###}"));
        }

        /// <summary>
        /// Verilen derinlikte efektif düşey gerilme; yeraltı suyu altında batık birim hacim kullanılır,
        /// son tabakanın altı son tabaka ile devam ettirilir.
        /// </summary>
        public static decimal EfektifGerilme(ProjectData project, BoreholeData borehole, decimal depth)
        {
            // Non-positive depth or no borehole gives zero stress.
            if (borehole == null || depth <= 0m) return 0m;

            var (suYok, suDerinligi) = YeraltiSuyu.Durum(project, borehole);
            decimal stresI = 0m;

            // Layers are summed top down; each contributes only the part between its top and the
            // requested depth, split at the water level when water falls inside it.
            foreach (var layer in borehole.Layers.OrderBy(x => x.TopElevation))
            {
                var top = Math.Max(0m, layer.TopElevation);
                var bottom = Math.Min(depth, layer.BottomElevation);
                if (bottom <= top) continue;

                if (suYok || suDerinligi >= bottom)
                {
                    stresI += (bottom - top) * layer.NaturalUnitWeight;
                }
                else if (suDerinligi <= top)
                {
                    stresI += (bottom - top) * Math.Max(0m, layer.SaturatedUnitWeight - SuBirimHacim);
                }
                else
                {
                    stresI += (suDerinligi - top) * layer.NaturalUnitWeight;
                    stresI += (bottom - suDerinligi) * Math.Max(0m, layer.SaturatedUnitWeight - SuBirimHacim);
                }

                // The loop stops at the layer that reaches the depth; layers further down add
                // nothing.
                if (bottom >= depth) break;
            }

            // Sorted again to find the deepest-starting layer, whose weights are used for any
            // depth below its bottom.
            var lastBottom = borehole.Layers.OrderBy(x => x.TopElevation).ToList();
            if (lastBottom.Count > 0)
            {
                var sonTabaka = lastBottom[lastBottom.Count - 1];
                var sonBottom = Math.Max(0m, sonTabaka.BottomElevation);
                // Below the last layer, the extra length is split at the water level in the same
                // way as inside a layer.
                if (depth > sonBottom)
                {
                    if (suYok || suDerinligi >= depth)
                    {
                        stresI += (depth - sonBottom) * sonTabaka.NaturalUnitWeight;
                    }
                    else if (suDerinligi <= sonBottom)
                    {
                        stresI += (depth - sonBottom) * Math.Max(0m, sonTabaka.SaturatedUnitWeight - SuBirimHacim);
                    }
                    else
                    {
                        stresI += (suDerinligi - sonBottom) * sonTabaka.NaturalUnitWeight;
                        stresI += (depth - suDerinligi) * Math.Max(0m, sonTabaka.SaturatedUnitWeight - SuBirimHacim);
                    }
                }
            }
            return stresI;
        }

        /// <summary>
        /// Rapor temel geometrisi (B, L, alan): radyede bina kenarları, dairesel tekilde eşdeğer kare,
        /// diğerlerinde temel kenarları (yoksa bina kenarları).
        /// </summary>
        public static (decimal B, decimal L, decimal Alan, bool DairesSapma)
            RaporTemelGeometrisi(ProjectData project)
        {
            // A missing building record is replaced with a default, so sides of zero fall to the
            // 0.01 floor.
            var binai = project.Building ?? new BuildingInfo();
            var tipText = (binai.FoundationType ?? string.Empty).Trim();

            // Raft types use the building plan sides; the longer side is forced to at least the
            // shorter.
            bool radyeMi = tipText == "Radye" || tipText == "Kazıklı Radye";

            if (radyeMi)
            {
                decimal radyeMinGerekletiri = Math.Max(0.01m, binai.ShortSide);
                decimal radyeMaxGerekletiri = Math.Max(radyeMinGerekletiri, binai.LongSide);
                return (radyeMinGerekletiri, radyeMaxGerekletiri, radyeMinGerekletiri * radyeMaxGerekletiri, false);
            }

            if (tipText == "Dairesel Tekil")
            {
                // A circle becomes the square of equal area. Example: D = 2 gives area π·4/4 ≈
                // 3.142 and side ≈ 1.772; the last flag is true only here.
                decimal dMinMetre = Math.Max(0.01m, binai.CircularFoundationDiameter);
                decimal dairesel = 3.14159265358979m * dMinMetre * dMinMetre / 4m;
                decimal circKenarCm = (decimal)Math.Sqrt((double)Math.Max(0.000001m, dairesel));
                return (circKenarCm, circKenarCm, dairesel, true);
            }

            // Foundation sides are used when positive, otherwise building sides; L is raised to at
            // least B.
            decimal sideA = Math.Max(0.01m, binai.FoundationShortSide > 0m ? binai.FoundationShortSide : binai.ShortSide);
            decimal sideB = binai.FoundationLongSide > 0m ? binai.FoundationLongSide : binai.LongSide;
            decimal sortUzun = Math.Max(sideA, sideB);
            return (sideA, sortUzun, sideA * sortUzun, false);
        }

        /// <summary>
        /// Projeden motor girdisi. 'Sürekli' temel tipi şerit temel olarak alınır.
        /// </summary>
        public static Girdi ProjedenGirdi(ProjectData project, BoreholeData borehole)
        {
            ArgumentNullException.ThrowIfNull(project);

            var taskima = project.BearingCapacity ?? new BearingCapacitySettings();
            var binai = project.Building ?? new BuildingInfo();

            // Only B and L are used; area and circle flag serve the report.
            var (raporBGenisligi, raporLUzunlugu, _, _) = RaporTemelGeometrisi(project);

            decimal df = binai.FoundationDepth;
            SoilLayer? tabaka = TemasTabakasi(borehole, df);

            // Overburden is either the manual value or the effective stress at Df from
            // EfektifGerilme.
            decimal ortuYuku = taskima.UseManualSurcharge
                ? taskima.ManualSurcharge
                : EfektifGerilme(project, borehole, df);

            // The Nγ unit weight uses the report width as the depth over which groundwater
            // influences it.
            decimal gammaNg = tabaka == null
                ? 0m
                : NgammaBirimHacim(project, borehole, tabaka, df, raporBGenisligi);

            // A non-positive vertical load falls back to the building weight.
            var yük = taskima.VerticalLoad > 0m ? taskima.VerticalLoad : binai.BuildingWeight;

            // Either the fixed 1.40 or the user's factor, never below 1, so Qt never exceeds Qk on
            // this path.
            decimal tasmaGuvenlikKatsayisi = taskima.UseTbdySafetyFactor
                ? 1.40m
                : Math.Max(1m, taskima.UserSafetyFactor);

            // Only the exact trimmed type "Sürekli" marks a strip foundation.
            bool sareti = (binai.FoundationType ?? string.Empty).Trim() == "Sürekli";
            return new Girdi(
                taskima.CorrectionMethod ?? "Meyerhof",
                raporBGenisligi,
                raporLUzunlugu,
                sareti,
                df,
                tabaka,
                taskima.ReduceFrictionAngle,
                taskima.ReduceCohesion,
                taskima.PhiZeroNc,
                taskima.UseLoadInclination,
                taskima.UseEffectiveDimensions,
                yük,
                taskima.HorizontalLoad,
                taskima.MomentX,
                taskima.MomentY,
                ortuYuku,
                gammaNg,
                tasmaGuvenlikKatsayisi,
                project.Settings ?? new ProjectSettings());
        }

        /// <summary>Kullanıcı taşıma gücü hesabını yapmış mı (girilmiş direnç veya sondaj sonucu).</summary>
        public static bool KullaniciHesapladi(ProjectData project, BoreholeData borehole)
        {
            // An entered design or characteristic resistance counts as calculated even without a
            // borehole result.
            if (project.BearingCapacity.DesignResistance > 0m
                || project.BearingCapacity.CharacteristicResistance > 0m)
            {
                return true;
            }

            // Otherwise the borehole's stored design bearing value must be positive.
            return (borehole?.AnalysisResult?.BearingDesign ?? 0m) > 0m;
        }

        /// <summary>Raporun sondajıyla taşıma gücü; hesap yapılmamışsa null.</summary>
        public static Sonuc? RaporIcin(ProjectData project)
        {
            ArgumentNullException.ThrowIfNull(project);

            // The report borehole is used, which may differ from the one a calculation was run
            // with; SondajNotu describes that case.
            var sondaj = YeraltiSuyu.RaporSondaji(project);
            if (!KullaniciHesapladi(project, sondaj))
            {
                return null;
            }

            // The result is recomputed from the current project data, not read from stored values.
            return Hesapla(ProjedenGirdi(project, sondaj));
        }

        /// <summary>Hesap sondajı ile rapor sondajı farklıysa uyarı, aynıysa bilgi notu.</summary>
        public static string SondajNotu(string hesapSondaji, string raporSondaji)
        {
            // Blank names show as a dash, so two blank names count as the same borehole.
            var hesap = string.IsNullOrWhiteSpace(hesapSondaji) ? "—" : hesapSondaji.Trim();
            var rapor = string.IsNullOrWhiteSpace(raporSondaji) ? "—" : raporSondaji.Trim();

            // Names are compared trimmed and case-insensitively; a difference gives the warning
            // text.
            if (!string.Equals(hesap, rapor, StringComparison.OrdinalIgnoreCase))
            {
                return OrtakDil.K(
                    "UYARI — hesap sondajı: {0}; rapor taşıma gücünü {1} ile hesaplar ({1} seçiliyken yeniden hesaplayın)",
                    new object[] { hesap, rapor });
            }

            return OrtakDil.K(
                "Hesap sondajı: {0} (raporun sondajı; rapor aynı değeri yazar)",
                new object[] { hesap });
        }
    }
}
