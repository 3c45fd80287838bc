/*
 * Builds a seepage model from a section definition and returns the messages produced along the
 * way. Uret clears the model's geometry lists and checks the layers, then either hands the work to
 * UretRenvefen or builds a layered section. The layered path runs in order: outer boundary,
 * ground-surface segments with their water levels, one band per layer from the top down, then
 * impervious lines, the interior head line and the flow-regime setting. The helpers share one
 * UretimDurumu passed by ref, so they always read the band top (UstKot) that Uret last set. Every
 * boundary condition refers to a region index and an edge index, and edges are found by matching
 * the direction of the polygon corners.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QuadeLin.Ortak;
using GT = QuadeLin.Garnerex.Ag;

#nullable disable

namespace QuadeLin.Garnerex.Domain
{
    /// <summary>
    /// Kesit tanımından sızma modeli üretir: yatay tabakalı kesit (isteğe bağlı kazı ve
    /// serbest perdeler) ya da serbest arazi yüzeyli şev kesiti.
    /// </summary>
    public static class KesitUretici
    {
        /// <summary>
        /// <paramref name="t"/> tanımından <paramref name="m"/> modelini üretir;
        /// uyarı ve bilgi metinlerini döndürür.
        /// </summary>
        public static List<string> Uret(KesitTanimi t, SizmaModeli m)
        {
            // UretimDurumu and Bant are structs, so the helpers take them by ref; a copy would not
            // see the UstKot that Uret advances after each band.
            var u = new UretimDurumu();
            u.Tanim = t; u.Model = m;
            var uyari = new List<string>();
            // Only these five lists are cleared. Ayarlar and SeviyeProgramlari keep their
            // contents, so a regime that an earlier run switched is not switched back here.
            m.Bolgeler.Clear(); m.DisHat.Clear(); m.SinirKosullari.Clear();
            m.GecirimsizCizgiler.Clear(); m.IcSabitYukCizgileri.Clear();
            // This check must run before either path, because the Min calls over Tabakalar (here
            // and in UretRenvefen) would throw on an empty sequence.
            if (u.Tanim.Tabakalar.Count == 0)
            {
                uyari.Add(OrtakDil.C(Metinler.TabakaYok()));
                return uyari;
            }

            // Şev kesiti kendi üreticisiyle çözülür.
            if (u.Tanim.Tur == KesitTuru.Renvefen)
                return UretRenvefen(u.Tanim, u.Model, uyari);

            // Width is checked only on the layered path; UretRenvefen takes its width from the
            // terrain points instead.
            if (u.Tanim.GenislikM <= 0)
            {
                uyari.Add(OrtakDil.C(Metinler.GenislikGecersiz()));
                return uyari;
            }
            u.Genislik = u.Tanim.GenislikM;
            double araziKotu = u.Tanim.AraziKotuM;
            // The section floor is the lowest layer bottom, not the bottom of the last layer in
            // the list.
            double tabanKotu = u.Tanim.Tabakalar.Min(k => k.AltKotuM);

            // Kazı var, sol<sağ ve taban kesit içinde mi?
            bool kaziDurumu = u.Tanim.KaziVar
                && u.Tanim.KaziSagXM > u.Tanim.KaziSolXM
                && u.Tanim.KaziTabanKotuM < araziKotu
                && u.Tanim.KaziTabanKotuM > tabanKotu;
            // A requested excavation that fails any of the four tests above is dropped with a
            // warning, and generation goes on without it.
            if (u.Tanim.KaziVar && !kaziDurumu)
                uyari.Add(OrtakDil.C(Metinler.KaziGecersiz()));
            u.KaziSol = u.Tanim.KaziSolXM;
            u.KaziSag = u.Tanim.KaziSagXM;
            u.KaziTaban = u.Tanim.KaziTabanKotuM;
            // The pit must lie strictly inside the width. With width 20, KaziSol 0 touches the
            // left edge, so the excavation is switched off here even though it passed the earlier
            // tests.
            if (kaziDurumu && (u.KaziSol <= 0 || u.KaziSag >= u.Genislik))
            {
                uyari.Add(OrtakDil.C(Metinler.KaziKenaraDegiyor()));
                kaziDurumu = false;
            }

            // ----- Serbest perdeler -----
            var perdeler = new List<(KesitPerdesi P, double Ust, double Alt)>();
            // For each free wall, a NaN top means ground level, a top above ground is lowered to
            // ground, and the bottom is raised to at least floor + 0.05. The wall is then rejected
            // if it lies on or beyond a side, inside the pit (the 1e-9 slack widens the pit span),
            // or has no length left.
            foreach (var p in u.Tanim.SerbestPerdeler)
            {
                double ust = double.IsNaN(p.UstKotuM) ? araziKotu : Math.Min(araziKotu, p.UstKotuM);
                double alt = Math.Max(tabanKotu + 0.05, p.AltKotuM);
                if (p.XM <= 1e-9 || p.XM >= u.Genislik - 1e-9)
                    uyari.Add(OrtakDil.K(Metinler.PerdeGenislikDisinda(), new object[] { p.Ad, u.Genislik }));
                else if (kaziDurumu && p.XM > u.KaziSol - 1e-9 && p.XM < u.KaziSag + 1e-9)
                    uyari.Add(OrtakDil.K(Metinler.PerdeKaziIcinde(), new object[] { p.Ad }));
                else if (alt >= ust - 1e-6)
                    uyari.Add(OrtakDil.K(Metinler.PerdeBoyuSifir(), new object[] { p.Ad }));
                else
                {
                    // This test uses the unclipped AltKotuM. With floor 0 and a bottom of -2, the
                    // wall becomes 0.05 deep at the bottom and is kept, with a warning.
                    if (p.AltKotuM < tabanKotu + 0.05)
                        uyari.Add(OrtakDil.K(Metinler.PerdeAltiKirpildi(), new object[] { p.Ad }));
                    perdeler.Add((p, ust, alt));
                }
            }
            // Accepted wall x positions are sorted ascending. Both the surface segments and
            // UstKenar split at these x values, which is why the surface edges later match polygon
            // edges exactly.
            u.PerdeXler = perdeler.Select(s => s.P.XM).OrderBy(v => v).ToList();

            // Kazı içi su kotu; kazı tabanının altındaysa iç sabit yük çizgisi olarak uygulanır.
            u.IcSu = u.Tanim.KaziIciSuKotuM;
            // Pit water below the pit base becomes an interior constant-head line. Water at or
            // above the base instead becomes a fixed head on the base edge, and the base edge gets
            // a seepage face when this flag is set.
            bool icSabitYuk = kaziDurumu && !double.IsNaN(u.IcSu) && u.IcSu < u.KaziTaban - 1e-9;
            // The pit side faces count as open only when they are not declared as walls. Open
            // faces get seepage conditions and force the free-surface regime.
            u.AcikKaziYuzu = kaziDurumu && !u.Tanim.KaziYanYuzuPerde;

            // ----- Dış hat -----
            u.Model.DisHat.Add(new GT.Nk(0, tabanKotu));
            u.Model.DisHat.Add(new GT.Nk(u.Genislik, tabanKotu));
            u.Model.DisHat.Add(new GT.Nk(u.Genislik, araziKotu));
            if (kaziDurumu)
            {
                u.Model.DisHat.Add(new GT.Nk(u.KaziSag, araziKotu));
                u.Model.DisHat.Add(new GT.Nk(u.KaziSag, u.KaziTaban));
                u.Model.DisHat.Add(new GT.Nk(u.KaziSol, u.KaziTaban));
                u.Model.DisHat.Add(new GT.Nk(u.KaziSol, araziKotu));
            }
            u.Model.DisHat.Add(new GT.Nk(0, araziKotu));

            // ----- Arazi yüzeyi parçaları ve bunlara uygulanacak su kotları -----
            u.Yukari = new List<(double X1, double X2, double Yuk, string Aciklama)>();
            var bant = new Bant();
            // Segment breakpoints. With width 20, a pit from 8 to 12 and a wall at 15, the list is
            // [0, 8, 12, 15, 20], giving segments 0–8, 8–12 (the pit mouth, skipped), 12–15 and
            // 15–20.
            var xSinir = new List<double> { 0.0 };
            if (kaziDurumu) { xSinir.Add(u.KaziSol); xSinir.Add(u.KaziSag); }
            xSinir.AddRange(u.PerdeXler);
            xSinir.Add(u.Genislik);
            xSinir = xSinir.Distinct().OrderBy(v => v).ToList();
            // The surface water levels come from the highest layer, falling back to the
            // section-wide values when that layer leaves them NaN.
            double ustSolSu = HucreSinirSu(u.Tanim.Tabakalar.OrderByDescending(k => k.AltKotuM).First().SolSuKotuM, u.Tanim.SolSuKotuM);
            double ustSagSu = HucreSinirSu(u.Tanim.Tabakalar.OrderByDescending(k => k.AltKotuM).First().SagSuKotuM, u.Tanim.SagSuKotuM);
            for (int i = 0; i + 1 < xSinir.Count; i++)
            {
                double x1 = xSinir[i];
                double x2 = xSinir[i + 1];
                // No wall may stand inside the pit, so when a pit exists its mouth is always
                // exactly the segment from KaziSol to KaziSag.
                if (kaziDurumu && Math.Abs(x1 - u.KaziSol) < 1e-9 && Math.Abs(x2 - u.KaziSag) < 1e-9)
                    continue;                            // kazı ağzı arazi yüzeyi değildir
                double orta = (x1 + x2) / 2;
                double yuk = double.NaN;
                string aciklama = Metinler.ZeminYuzeyi();
                // With a pit, every segment left of the pit counts as the left side. Without one,
                // only the first segment does, and segments between walls get no water.
                bool solTaraf = kaziDurumu ? orta < u.KaziSol : i == 0;
                bool sagTaraf = kaziDurumu ? orta > u.KaziSag : i == xSinir.Count - 2;
                // With no pit and no walls there is a single segment. It gets water only if both
                // sides are equal and at or above ground. For example, 12 and 12 over ground 10
                // gives head 12, while 12 and 11 gives no head and a warning.
                if (!kaziDurumu && u.PerdeXler.Count == 0)
                {
                    if (!double.IsNaN(ustSolSu) && !double.IsNaN(ustSagSu) && Math.Abs(ustSolSu - ustSagSu) < 1e-9 && ustSolSu >= araziKotu - 1e-9)
                    {
                        yuk = ustSolSu;
                        aciklama = Metinler.OrtakSuYuzeyi();
                    }
                    else if ((!double.IsNaN(ustSolSu) && ustSolSu > araziKotu + 1e-9) || (!double.IsNaN(ustSagSu) && ustSagSu > araziKotu + 1e-9))
                        uyari.Add(OrtakDil.C(Metinler.SuKotlariAraziUstunde()));
                }
                else if (solTaraf && !double.IsNaN(ustSolSu) && ustSolSu >= araziKotu - 1e-9)
                {
                    yuk = ustSolSu;
                    aciklama = Metinler.SolSuYuzeyi();
                }
                else if (sagTaraf && !double.IsNaN(ustSagSu) && ustSagSu >= araziKotu - 1e-9)
                {
                    yuk = ustSagSu;
                    aciklama = Metinler.SagSuYuzeyi();
                }
                u.Yukari.Add((x1, x2, yuk, aciklama));
            }

            // ----- Tabakalar: üstten alta bant bant bölgeler -----
            u.UstKot = araziKotu;
            bool tabakaSuKullanildi = false;
            // Each layer fills the space from the previous band bottom down to its own AltKotuM. A
            // layer whose bottom is at or above the current top (for example a duplicate bottom)
            // is skipped, and UstKot stays where it was.
            foreach (var tab in u.Tanim.Tabakalar.OrderByDescending(k => k.AltKotuM))
            {
                bant.Alt = tab.AltKotuM;
                if (bant.Alt >= u.UstKot)
                {
                    uyari.Add(OrtakDil.K(Metinler.TabakaUstteKaldi(), new object[] { tab.Ad }));
                    continue;
                }
                // The side heads are taken per layer, unlike the surface heads, which always come
                // from the highest layer.
                bant.SolSu = HucreSinirSu(tab.SolSuKotuM, u.Tanim.SolSuKotuM);
                bant.SagSu = HucreSinirSu(tab.SagSuKotuM, u.Tanim.SagSuKotuM);
                if (!double.IsNaN(tab.SolSuKotuM) || !double.IsNaN(tab.SagSuKotuM))
                    tabakaSuKullanildi = true;
                // Only the first band that is actually built starts at ground level, so only that
                // band receives surface conditions.
                bant.UstYuzey = Math.Abs(u.UstKot - araziKotu) < 1e-9;

                // With a pit at base 6 and layer bottoms 8, 4 and 0, band 10–8 becomes two side
                // regions, band 8–4 becomes the U-shaped region and band 4–0 becomes a full-width
                // region.
                if (!kaziDurumu || u.UstKot <= u.KaziTaban)
                {
                    // Kazı yok ya da bant kazı tabanının altında: tam genişlikte tek bölge.
                    var poly = new List<GT.Nk> { new GT.Nk(0, bant.Alt), new GT.Nk(u.Genislik, bant.Alt) };
                    // A band whose top is the excavation base keeps the base as its own top edge.
                    bool tabanUstte = kaziDurumu && Math.Abs(u.UstKot - u.KaziTaban) < 1e-9;
                    // Splitting the top edge at KaziSag and KaziSol makes the pit base a separate
                    // edge that runs from right to left, which the KenarBul call below looks for.
                    if (tabanUstte)
                    {
                        poly.AddRange(UstKenar(u.Genislik, u.KaziSag, ref u));
                        poly.AddRange(UstKenar(u.KaziSol, 0.0, ref u));
                    }
                    else
                        poly.AddRange(UstKenar(u.Genislik, 0.0, ref u));
                    // The corners run bottom-left, bottom-right, then leftward along the top. The
                    // directional KenarBul lookups in the three condition helpers depend on this
                    // order.
                    int bh = PolygonEkleOlustur(u.Model, tab, poly);
                    YanSuSartiUygula(bh, poly, true, true, ref u, ref bant);
                    HucreKenarSartiUygula(bh, poly, ref u, ref bant);
                    int tabanKenari = tabanUstte ? KenarBul(poly, new GT.Nk(u.KaziSag, u.KaziTaban), new GT.Nk(u.KaziSol, u.KaziTaban)) : -1;
                    // When the pit water is NaN, the base edge gets no condition of its own.
                    if (!double.IsNaN(u.IcSu) && tabanKenari >= 0)
                        u.Model.SinirKosullari.Add(icSabitYuk
                            ? new SinirKosulu { BolgeIndeksi = bh, KenarIndeksi = tabanKenari, Tur = SinirTuru.SizmaYuzu, Aciklama = Metinler.KaziTabani() }
                            : new SinirKosulu { BolgeIndeksi = bh, KenarIndeksi = tabanKenari, Tur = SinirTuru.SabitYuk, Deger = u.IcSu, Aciklama = Metinler.KaziTabani() });
                }
                else if (bant.Alt >= u.KaziTaban)
                {
                    // Bant tümüyle kazı derinliği içinde: kazının solu ve sağı ayrı bölgeler.
                    var solPoly = new List<GT.Nk> { new GT.Nk(0, bant.Alt), new GT.Nk(u.KaziSol, bant.Alt) };
                    solPoly.AddRange(UstKenar(u.KaziSol, 0.0, ref u));
                    int solBh = PolygonEkleOlustur(u.Model, tab, solPoly);
                    YanSuSartiUygula(solBh, solPoly, true, false, ref u, ref bant);
                    HucreKenarSartiUygula(solBh, solPoly, ref u, ref bant);
                    KaziYuzuSartiUygula(solBh, solPoly, ref u, ref bant);

                    var sagPoly = new List<GT.Nk> { new GT.Nk(u.KaziSag, bant.Alt), new GT.Nk(u.Genislik, bant.Alt) };
                    sagPoly.AddRange(UstKenar(u.Genislik, u.KaziSag, ref u));
                    int sagBh = PolygonEkleOlustur(u.Model, tab, sagPoly);
                    YanSuSartiUygula(sagBh, sagPoly, false, true, ref u, ref bant);
                    HucreKenarSartiUygula(sagBh, sagPoly, ref u, ref bant);
                    KaziYuzuSartiUygula(sagBh, sagPoly, ref u, ref bant);
                }
                else
                {
                    // Kazı tabanı bandın içinden geçiyor: kazı çukurunu saran tek U biçimli bölge.
                    var poly = new List<GT.Nk> { new GT.Nk(0, bant.Alt), new GT.Nk(u.Genislik, bant.Alt) };
                    poly.AddRange(UstKenar(u.Genislik, u.KaziSag, ref u));
                    poly.Add(new GT.Nk(u.KaziSag, u.KaziTaban));
                    poly.Add(new GT.Nk(u.KaziSol, u.KaziTaban));
                    poly.AddRange(UstKenar(u.KaziSol, 0.0, ref u));
                    int bh = PolygonEkleOlustur(u.Model, tab, poly);
                    YanSuSartiUygula(bh, poly, true, true, ref u, ref bant);
                    HucreKenarSartiUygula(bh, poly, ref u, ref bant);
                    KaziYuzuSartiUygula(bh, poly, ref u, ref bant);

                    int tabanKenari = KenarBul(poly, new GT.Nk(u.KaziSag, u.KaziTaban), new GT.Nk(u.KaziSol, u.KaziTaban));
                    if (!double.IsNaN(u.IcSu) && tabanKenari >= 0)
                        u.Model.SinirKosullari.Add(icSabitYuk
                            ? new SinirKosulu
                            {
                                BolgeIndeksi = bh, KenarIndeksi = tabanKenari,
                                Tur = SinirTuru.SizmaYuzu,
                                Aciklama = Metinler.KaziTabani()
                            }
                            : new SinirKosulu
                            {
                                BolgeIndeksi = bh, KenarIndeksi = tabanKenari,
                                Tur = SinirTuru.SabitYuk,
                                Deger = u.IcSu,
                                Aciklama = Metinler.KaziTabani()
                            });
                }
                // Skipped layers never reach this line, so the next layer continues from the last
                // band that was built.
                u.UstKot = bant.Alt;
            }

            // ----- Geçirimsiz çizgiler -----
            if (u.AcikKaziYuzu && u.Tanim.PerdeTabanAltiM > 1e-6)
                uyari.Add(OrtakDil.C(Metinler.PerdeDerinligiKullanilmadi()));
            if (kaziDurumu && !u.AcikKaziYuzu && u.Tanim.PerdeTabanAltiM > 1e-6)
            {
                // Each wall runs from the pit base down by PerdeTabanAltiM, stopping no lower than
                // floor + 0.05. For base 6, depth 3 and floor 0, the tip is at 3. The tip can
                // reach the base only when the base lies within 0.05 of the floor.
                double perdeUcu = Math.Max(tabanKotu + 0.05, u.KaziTaban - u.Tanim.PerdeTabanAltiM);
                if (perdeUcu >= u.KaziTaban)
                    uyari.Add(OrtakDil.C(Metinler.PerdeUcuKirpildi()));
                u.Model.GecirimsizCizgiler.Add(new GecirimsizCizgi { Ad = Metinler.SolKaziPerdesi(), Baslangic = new GT.Nk(u.KaziSol, u.KaziTaban), Bitis = new GT.Nk(u.KaziSol, perdeUcu) });
                u.Model.GecirimsizCizgiler.Add(new GecirimsizCizgi { Ad = Metinler.SagKaziPerdesi(), Baslangic = new GT.Nk(u.KaziSag, u.KaziTaban), Bitis = new GT.Nk(u.KaziSag, perdeUcu) });
            }

            // A free wall is impervious over its whole clipped height, from the top computed
            // earlier to the bottom computed earlier.
            foreach (var per in perdeler)              // serbest perde: tam gövde geçirimsiz
                u.Model.GecirimsizCizgiler.Add(new GecirimsizCizgi { Ad = per.P.Ad, Baslangic = new GT.Nk(per.P.XM, per.Ust), Bitis = new GT.Nk(per.P.XM, per.Alt) });

            if (icSabitYuk)                            // kazı içi su: iç sabit yük çizgisi
            {
                // Water lower than floor + 0.05 is raised to that level. The line spans the pit
                // width at this level, and the message reports the depth below the base and the
                // level used.
                double yukKotu = Math.Max(tabanKotu + 0.05, u.IcSu);
                if (yukKotu > u.IcSu + 1e-9)
                    uyari.Add(OrtakDil.C(Metinler.IcSuKirpildi()));
                u.Model.IcSabitYukCizgileri.Add(new IcSabitYukCizgisi
                    { Ad = Metinler.KaziIciSu(), Baslangic = new GT.Nk(u.KaziSol, yukKotu), Bitis = new GT.Nk(u.KaziSag, yukKotu), YukM = yukKotu });
                uyari.Add(OrtakDil.K(Metinler.KaziIciSuBilgisi(), new object[] { u.KaziTaban - u.IcSu, yukKotu }));
                // The regime is switched only when it equals the saturated value; any other
                // setting is left alone.
                if (u.Model.Ayarlar.AkisRejimi == Metinler.RejimDoygun())
                {
                    u.Model.Ayarlar.AkisRejimi = Metinler.RejimSerbestYuzey();
                    uyari.Add(OrtakDil.C(Metinler.RejimIcSuIcinDegisti()));
                }
            }
            // ----- Açık kazı yüzleri sızma yüzeyi ister -----
            if (u.AcikKaziYuzu && u.Model.Ayarlar.AkisRejimi == Metinler.RejimDoygun())
            {
                u.Model.Ayarlar.AkisRejimi = Metinler.RejimSerbestYuzey();
                uyari.Add(OrtakDil.C(Metinler.RejimKaziYuzuIcinDegisti()));
            }

            // The summary is added before the closing informational messages, so it always follows
            // every warning produced above.
            uyari.Add(OrtakDil.K(Metinler.Ozet(), new object[] { u.Model.Bolgeler.Count, u.Model.SinirKosullari.Count, u.Model.DisHat.Count }));
            if (u.AcikKaziYuzu)
                uyari.Add(OrtakDil.C(Metinler.AcikKaziBilgisi()));
            else if (kaziDurumu && !icSabitYuk)
                uyari.Add(u.Tanim.PerdeTabanAltiM > 1e-6 ? OrtakDil.K(Metinler.PerdeliKaziBilgisi(), new object[] { u.Tanim.PerdeTabanAltiM }) : OrtakDil.C(Metinler.PerdeBoyuYokBilgisi()));
            if (perdeler.Count > 0) uyari.Add(OrtakDil.K(Metinler.SerbestPerdeBilgisi(), new object[] { perdeler.Count }));
            if (tabakaSuKullanildi)
                uyari.Add(OrtakDil.C(Metinler.TabakaSuKotuBilgisi()));
            // Both the fixed-head conditions on edges and the interior head lines count here; a
            // seepage face alone still triggers the warning.
            if (u.Model.SinirKosullari.Count(s => s.Tur == SinirTuru.SabitYuk) == 0
                && u.Model.IcSabitYukCizgileri.Count == 0)
                uyari.Add(OrtakDil.C(Metinler.SabitYukYok()));

            return uyari;
        }

        /// <summary>Tabaka su kotu NaN değilse onu, yoksa kesitin genel su kotunu döner.</summary>
        private static double HucreSinirSu(double tabakaSu, double tanimSu)
        {
            // The layer value overrides the section value. When both are NaN the result is NaN,
            // and that side gets no fixed head.
            return double.IsNaN(tabakaSu) ? tanimSu : tabakaSu;
        }

        /// <summary>Malzeme bölgesini model listesine koyar; indeksini döndürür.</summary>
        private static int PolygonEkleOlustur(SizmaModeli model, KesitTabakasi tab, List<GT.Nk> cokgen)
        {
            // The returned index becomes BolgeIndeksi in the boundary conditions, so it only stays
            // valid while Bolgeler is only appended to.
            var bolge = new MalzemeBolgesi { Ad = tab.Ad, MalzemeIndeksi = tab.MalzemeIndeksi };
            bolge.Koseler.AddRange(cokgen);
            model.Bolgeler.Add(bolge);
            return model.Bolgeler.Count - 1;
        }

        /// <summary>a→b yönlü kenarın çokgendeki indeksini döner; bulunamazsa -1.</summary>
        public static int KenarBul(IReadOnlyList<GT.Nk> pol, GT.Nk a, GT.Nk b)
        {
            // Edge i runs from pol[i] to pol[i+1], wrapping at the end. The match is directional
            // and the first match wins, so a reversed edge is not found; an empty list gives -1.
            for (int i = 0; i < pol.Count; i++)
                if (pol[i].Uzaklik(a) < 1e-9 && pol[(i + 1) % pol.Count].Uzaklik(b) < 1e-9) return i;
            return -1;
        }

        /// <summary>Serbest arazi yüzeyli şev kesitini tabaka bantlarına bölerek üretir.</summary>
        private static List<string> UretRenvefen(KesitTanimi t, SizmaModeli m, List<string> uyari)
        {
            // OrderBy is stable, so points with equal X keep their input order, as a vertical step
            // needs.
            var arazi = t.AraziNoktalari.OrderBy(n => n.X).ToList();
            if (arazi.Count < 2)
            {
                uyari.Add(OrtakDil.C(Metinler.AraziNoktasiYetersiz()));
                return uyari;
            }
            double solX = arazi[0].X;
            double sagX = arazi[arazi.Count - 1].X;
            // This writes back into the definition, replacing any width set on it.
            t.GenislikM = sagX - solX;
            double tabanKotu = t.Tabakalar.Min(k => k.AltKotuM);
            // The floor must not lie above the lowest terrain point, or the outer boundary built
            // below would be invalid.
            if (tabanKotu > arazi.Min(n => n.Y) + 1e-9)
            {
                uyari.Add(OrtakDil.C(Metinler.TabanAraziUstunde()));
                return uyari;
            }

            // The floor runs left to right, then the terrain is appended from right to left, so
            // the last terrain point closes back to the first corner.
            var dis = new List<GT.Nk> { new GT.Nk(solX, tabanKotu), new GT.Nk(sagX, tabanKotu) };
            for (int i = arazi.Count - 1; i >= 0; i--)
                dis.Add(arazi[i]);
            m.DisHat.AddRange(dis);

            // The slack of 1e-6 keeps a layer whose bottom equals the terrain peak from being
            // skipped as if it were above the section.
            double ustKot = arazi.Max(n => n.Y) + 1e-6;
            // Stable ordering picks the leftmost of equal peaks. Surface edges whose midpoint lies
            // left of this x use the left water level, and all others use the right level.
            double tepeX = arazi.OrderByDescending(n => n.Y).First().X;   // sol/sağ su tarafı ayrımı
            int suAltiYuzey = 0;
            var ustTabaka = t.Tabakalar.OrderByDescending(k => k.AltKotuM).First();
            bool solAkissiz = t.SolAkissiz;
            bool sagAkissiz = t.SagAkissiz;
            // A side marked no-flow gets NaN water, so it receives neither fixed heads nor side
            // seepage faces.
            double ustSolSu = solAkissiz ? double.NaN : HucreSinirSu(ustTabaka.SolSuKotuM, t.SolSuKotuM);
            double ustSagSu = sagAkissiz ? double.NaN : HucreSinirSu(ustTabaka.SagSuKotuM, t.SagSuKotuM);

            foreach (var tab in t.Tabakalar.OrderByDescending(k => k.AltKotuM))
            {
                double alt = tab.AltKotuM;
                if (alt >= ustKot)
                {
                    uyari.Add(OrtakDil.K(Metinler.TabakaUstteKaldi(), new object[] { tab.Ad }));
                    continue;
                }
                double solSu = solAkissiz ? double.NaN : HucreSinirSu(tab.SolSuKotuM, t.SolSuKotuM);
                double sagSu = sagAkissiz ? double.NaN : HucreSinirSu(tab.SagSuKotuM, t.SagSuKotuM);
                // On the first band, ustKot is the peak plus 1e-6, so Min clips at the peak
                // itself. For peak 10 with bottoms 6 and 0, the bands are 6–10 and 0–6.
                var pol = BantKes(dis, alt, Math.Min(ustKot, arazi.Max(n => n.Y)));
                // ustKot advances before the degenerate check, so a band with no area still moves
                // the next band down.
                ustKot = alt;
                if (pol.Count < 3 || Math.Abs(GT.Geometri.Alan(pol)) < 1e-9) continue;

                int bh = PolygonEkleOlustur(m, tab, pol);
                // Each edge is classed as a left side, a right side or a terrain edge. Edges
                // produced by clipping the band (its horizontal top and bottom) fit none of these
                // tests unless they lie on the terrain.
                for (int i = 0; i < pol.Count; i++)
                {
                    var a = pol[i];
                    var b = pol[(i + 1) % pol.Count];
                    bool dikey = Math.Abs(a.X - b.X) < 1e-9;
                    if (dikey && Math.Abs(a.X - solX) < 1e-9)
                    {
                        if (!double.IsNaN(solSu))
                            m.SinirKosullari.Add(new SinirKosulu { BolgeIndeksi = bh, KenarIndeksi = i, Tur = SinirTuru.SabitYuk, Deger = solSu, Aciklama = Metinler.SolSinir() });
                        // A side edge can get both a fixed head and a seepage face.
                        if (t.AraziSizmaYuzu && !solAkissiz)
                            m.SinirKosullari.Add(new SinirKosulu { BolgeIndeksi = bh, KenarIndeksi = i, Tur = SinirTuru.SizmaYuzu, Aciklama = Metinler.SolSizmaYuzu() });
                    }
                    else if (dikey && Math.Abs(a.X - sagX) < 1e-9)
                    {
                        if (!double.IsNaN(sagSu))
                            m.SinirKosullari.Add(new SinirKosulu { BolgeIndeksi = bh, KenarIndeksi = i, Tur = SinirTuru.SabitYuk, Deger = sagSu, Aciklama = Metinler.SagSinir() });
                        if (t.AraziSizmaYuzu && !sagAkissiz)
                            m.SinirKosullari.Add(new SinirKosulu { BolgeIndeksi = bh, KenarIndeksi = i, Tur = SinirTuru.SizmaYuzu, Aciklama = Metinler.SagSizmaYuzu() });
                    }
                    else if (AraziUzerinde(a, arazi) && AraziUzerinde(b, arazi)
                        && AraziUzerinde(new GT.Nk((a.X + b.X) / 2, (a.Y + b.Y) / 2), arazi))
                    {
                        // Terrain that lies flat at floor level coincides with the band bottom and
                        // gets no surface condition.
                        if (Math.Abs(a.Y - tabanKotu) < 1e-9 && Math.Abs(b.Y - tabanKotu) < 1e-9) continue;
                        double ortaX = (a.X + b.X) / 2;
                        bool solda = ortaX < tepeX;
                        double su = solda ? ustSolSu : ustSagSu;
                        string taraf = solda ? Metinler.TarafSol() : Metinler.TarafSag();
                        bool programVar = m.SeviyeProgramlari.Any(s => s.Taraf == taraf);
                        // With water at 5, an edge from y 4 to 6 has its lowest point at 4, so it
                        // gets head 5 and is counted. A higher edge gets the head only when a
                        // level program exists for that side, and is then not counted.
                        if (!double.IsNaN(su) && (Math.Min(a.Y, b.Y) <= su + 1e-9 || programVar))
                        {
                            m.SinirKosullari.Add(new SinirKosulu { BolgeIndeksi = bh, KenarIndeksi = i, Tur = SinirTuru.SabitYuk, Deger = su, Aciklama = solda ? Metinler.SolSuYuzeyi() : Metinler.SagSuYuzeyi() });
                            if (Math.Min(a.Y, b.Y) <= su + 1e-9)
                                suAltiYuzey++;
                        }
                        // Seepage-face and atmosphere conditions are added on top of any fixed
                        // head on the same terrain edge.
                        if (t.AraziSizmaYuzu)
                            m.SinirKosullari.Add(new SinirKosulu { BolgeIndeksi = bh, KenarIndeksi = i, Tur = SinirTuru.SizmaYuzu, Aciklama = Metinler.AraziSizmaYuzu() });
                        if (t.AtmosferVar)
                            m.SinirKosullari.Add(t.AtmosferSiniri(bh, i));
                    }
                }
            }

            // The two arguments share the same structure: a prefix, a side-specific middle chosen
            // for one or both no-flow sides, and a suffix.
            if (solAkissiz || sagAkissiz)
                uyari.Add(OrtakDil.Sec(
                    Metinler.AkissizOnEk() + (solAkissiz && sagAkissiz ? Metinler.AkissizIkiYan() : solAkissiz ? Metinler.AkissizSol() : Metinler.AkissizSag()) + Metinler.AkissizSonEk(),
                    Metinler.AkissizOnEkEn() + (solAkissiz && sagAkissiz ? Metinler.AkissizIkiYanEn() : solAkissiz ? Metinler.AkissizSolEn() : Metinler.AkissizSagEn()) + Metinler.AkissizSonEkEn()));
            if (suAltiYuzey > 0)
                uyari.Add(OrtakDil.K(Metinler.SuAltiYuzeyBilgisi(), new object[] { suAltiYuzey }));
            // A terrain seepage face forces the free-surface regime, but only when the regime is
            // currently the saturated value.
            if (m.Ayarlar.AkisRejimi == Metinler.RejimDoygun() && t.AraziSizmaYuzu)
            {
                m.Ayarlar.AkisRejimi = Metinler.RejimSerbestYuzey();
                uyari.Add(OrtakDil.C(Metinler.RejimSizmaYuzuIcinDegisti()));
            }
            uyari.Add(OrtakDil.K(Metinler.RenvefenOzet(), new object[] { m.Bolgeler.Count, m.SinirKosullari.Count, arazi.Count }));
            return uyari;
        }

        /// <summary>Nokta, x'e göre sıralı arazi çizgisinin üzerinde mi?</summary>
        private static bool AraziUzerinde(GT.Nk n, List<GT.Nk> arazi)
        {
            // For each terrain segment whose x range covers the point, the y on the segment is
            // found by linear interpolation. For segment (0,0)–(10,5) and x = 4, the interpolated
            // y is 2, and the point matches if its Y is within 1e-6 of that.
            for (int i = 0; i + 1 < arazi.Count; i++)
            {
                var a = arazi[i];
                var b = arazi[i + 1];
                if (n.X < a.X - 1e-9 || n.X > b.X + 1e-9) continue;
                double y = b.X - a.X < 1e-12 ? a.Y : a.Y + (b.Y - a.Y) * (n.X - a.X) / (b.X - a.X);
                if (Math.Abs(y - n.Y) < 1e-6) return true;
            }
            return false;
        }

        /// <summary>Çokgeni [alt, ust] kot bandına kırpar; çakışan ardışık noktaları atar.</summary>
        private static List<GT.Nk> BantKes(List<GT.Nk> cokgen, double alt, double ust)
        {
            // The polygon is clipped twice, first keeping Y ≥ alt and then keeping Y ≤ ust. Each
            // pass inserts crossing points at the cut elevation.
            var kirpilmis = Kirp(
                Kirp(cokgen, n => n.Y >= alt - 1e-12, (p, q) => KotKesisimi(p, q, alt)),
                n => n.Y <= ust + 1e-12, (p, q) => KotKesisimi(p, q, ust));
            var sonuc = new List<GT.Nk>();
            foreach (var n in kirpilmis)
            {
                // Points within 1e-9 of the previous kept point are dropped, since clipping
                // creates such repeats where the polygon touches a cut line.
                if (sonuc.Count != 0 && !(sonuc[sonuc.Count - 1].Uzaklik(n) > 1e-9)) continue;
                sonuc.Add(n);
            }
            // A last point that coincides with the first is removed; KenarBul and the edge loop
            // already wrap around to close the polygon.
            if (sonuc.Count > 1 && sonuc[0].Uzaklik(sonuc[sonuc.Count - 1]) < 1e-9)
                sonuc.RemoveAt(sonuc.Count - 1);
            return sonuc;
        }

        /// <summary>
        /// Bandın üst kenarı boyunca, <paramref name="baslangic"/>'tan <paramref name="bitis"/>'e
        /// (sağdan sola) giden noktalar; aradaki perde x'leri düğüm olarak eklenir.
        /// </summary>
        private static List<GT.Nk> UstKenar(double baslangic, double bitis, ref UretimDurumu u)
        {
            // The nodes run from right to left at the current UstKot. Wall x values lying strictly
            // between the two ends are inserted in descending order, whatever the wall's vertical
            // extent.
            var noktalar = new List<GT.Nk> { new GT.Nk(baslangic, u.UstKot) };
            foreach (double x in u.PerdeXler.OrderByDescending(v => v))
            {
                if (x > bitis + 1e-9 && x < baslangic - 1e-9)
                    noktalar.Add(new GT.Nk(x, u.UstKot));
            }
            noktalar.Add(new GT.Nk(bitis, u.UstKot));
            return noktalar;
        }

        /// <summary>Arazi yüzeyindeki bandın üst kenarlarına su kotu ya da atmosfer sınırı atar.</summary>
        private static void HucreKenarSartiUygula(int bh, List<GT.Nk> poly, ref UretimDurumu u, ref Bant bant)
        {
            // Only the top band touches the ground; lower bands return here without adding
            // anything.
            if (!bant.UstYuzey) return;
            foreach (var (x1, x2, yuk, aciklama) in u.Yukari)
            {
                // The end points are reversed because top edges run from right to left. A segment
                // that is not an edge of this polygon, such as one on the far side of the pit, is
                // skipped.
                int k = KenarBul(poly, new GT.Nk(x2, u.UstKot), new GT.Nk(x1, u.UstKot));
                if (k < 0) continue;
                if (double.IsNaN(yuk))
                {
                    if (u.Tanim.AtmosferVar)
                        u.Model.SinirKosullari.Add(u.Tanim.AtmosferSiniri(bh, k));
                }
                else
                    u.Model.SinirKosullari.Add(new SinirKosulu { BolgeIndeksi = bh, KenarIndeksi = k, Tur = SinirTuru.SabitYuk, Deger = yuk, Aciklama = aciklama });
            }
        }

        /// <summary>Bölgenin sol ve/veya sağ dış kenarına sabit su kotu sınırı atar.</summary>
        private static void YanSuSartiUygula(int bh, List<GT.Nk> poly, bool solUygula, bool sagUygula, ref UretimDurumu u, ref Bant bant)
        {
            if (solUygula && !double.IsNaN(bant.SolSu))
            {
                // The left side is searched from top to bottom, which is the closing edge from the
                // last corner back to the first.
                int k = KenarBul(poly, new GT.Nk(0, u.UstKot), new GT.Nk(0, bant.Alt));
                if (k >= 0) u.Model.SinirKosullari.Add(new SinirKosulu { BolgeIndeksi = bh, KenarIndeksi = k, Tur = SinirTuru.SabitYuk, Deger = bant.SolSu, Aciklama = Metinler.SolSinir() });
            }
            if (sagUygula && !double.IsNaN(bant.SagSu))
            {
                // The right side is searched from bottom to top, matching the corner order (W,
                // alt) followed by (W, top).
                int k = KenarBul(poly, new GT.Nk(u.Genislik, bant.Alt), new GT.Nk(u.Genislik, u.UstKot));
                if (k >= 0) u.Model.SinirKosullari.Add(new SinirKosulu { BolgeIndeksi = bh, KenarIndeksi = k, Tur = SinirTuru.SabitYuk, Deger = bant.SagSu, Aciklama = Metinler.SagSinir() });
            }
        }

        /// <summary>
        /// Perdesiz kazıda kazı yan yüzlerine sızma yüzeyi, kazı içi su yüzün altından
        /// yukarıdaysa ayrıca sabit su kotu sınırı atar.
        /// </summary>
        private static void KaziYuzuSartiUygula(int bh, List<GT.Nk> poly, ref UretimDurumu u, ref Bant bant)
        {
            if (!u.AcikKaziYuzu) return;
            // A face never extends below the pit base, even when the band reaches deeper.
            double yuzAlt = Math.Max(bant.Alt, u.KaziTaban);
            // A band whose top is at or below the pit base has no pit face.
            if (u.UstKot <= u.KaziTaban + 1e-9) return;
            bool icSuUstte = !double.IsNaN(u.IcSu) && u.IcSu > u.KaziTaban + 1e-9;
            // The two directions match the polygons: the left face runs upward and the right face
            // runs downward.
            var yuzler = new[]
            {
                (A: new GT.Nk(u.KaziSol, yuzAlt), B: new GT.Nk(u.KaziSol, u.UstKot), Ad: Metinler.KaziSolYuzu()),
                (A: new GT.Nk(u.KaziSag, u.UstKot), B: new GT.Nk(u.KaziSag, yuzAlt), Ad: Metinler.KaziSagYuzu())
            };
            foreach (var (a, b, ad) in yuzler)
            {
                int k = KenarBul(poly, a, b);
                if (k < 0) continue;
                // With base 6 and water 7, band 10–8 gives yuzAlt 8, so it gets only a seepage
                // face; band 8–4 gives yuzAlt 6, so it gets head 7 plus a seepage face.
                if (icSuUstte && yuzAlt < u.IcSu - 1e-9)
                    u.Model.SinirKosullari.Add(new SinirKosulu { BolgeIndeksi = bh, KenarIndeksi = k, Tur = SinirTuru.SabitYuk, Deger = u.IcSu, Aciklama = ad });
                u.Model.SinirKosullari.Add(new SinirKosulu { BolgeIndeksi = bh, KenarIndeksi = k, Tur = SinirTuru.SizmaYuzu, Aciklama = ad });
            }
        }

        /// <summary>Çokgeni tek bir yarı düzleme göre kırpar.</summary>
        internal static List<GT.Nk> Kirp(List<GT.Nk> cokgen, Func<GT.Nk, bool> icinde, Func<GT.Nk, GT.Nk, GT.Nk> kesisim)
        {
            var sonuc = new List<GT.Nk>();
            if (cokgen.Count == 0) return sonuc;
            // Starting from the last point makes the first step handle the closing edge.
            var onceki = cokgen[cokgen.Count - 1];
            foreach (var n in cokgen)
            {
                // An inside point is kept, with the crossing point added before it when its
                // predecessor was outside. An outside point adds only the crossing point, and only
                // when its predecessor was inside.
                if (icinde(n))
                {
                    if (!icinde(onceki))
                        sonuc.Add(kesisim(onceki, n));
                    sonuc.Add(n);
                }
                else if (icinde(onceki))
                    sonuc.Add(kesisim(onceki, n));
                onceki = n;
            }
            return sonuc;
        }

        /// <summary>a-b doğrusunun verilen kotu kestiği nokta.</summary>
        internal static GT.Nk KotKesisimi(GT.Nk a, GT.Nk b, double kot)
        {
            // This is linear interpolation in Y. For a = (0,0), b = (4,8) and elevation 2, x is 1.
            // Callers use it only on edges with one end on each side of the elevation.
            return new GT.Nk(a.X + (b.X - a.X) * (kot - a.Y) / (b.Y - a.Y), kot);
        }

        /// <summary>
        /// One Bant is declared before the layer loop, and its fields are overwritten for each
        /// layer.
        /// </summary>
        private struct Bant
        {
            public bool UstYuzey;
            public double SolSu;
            public double Alt;
            public double SagSu;
        }

        /// <summary>
        /// Holds the state shared across one layered generation. The list, definition and model
        /// fields are references, so the helpers add to the same model that Uret fills.
        /// </summary>
        private struct UretimDurumu
        {
            /// <summary>
            /// This is the top of the band being built: ground level at first, then each built
            /// band's bottom.
            /// </summary>
            public double UstKot;
            public List<double> PerdeXler;
            /// <summary>
            /// This is filled once before the layer loop and read by HucreKenarSartiUygula for the
            /// top band.
            /// </summary>
            public List<(double X1, double X2, double Yuk, string Aciklama)> Yukari;
            public KesitTanimi Tanim;
            public SizmaModeli Model;
            public double Genislik;
            public bool AcikKaziYuzu;
            public double KaziTaban;
            /// <summary>
            /// This can be NaN, meaning the pit has no water.
            /// </summary>
            public double IcSu;
            public double KaziSol;
            public double KaziSag;
        }
    }
}
