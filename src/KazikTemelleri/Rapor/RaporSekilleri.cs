/*
 * Builds the ordered list of report figures from the project model and the solver results. Each
 * entry is a kind tag, a title, a caption and image bytes, which are either rendered by
 * GrafikRaster or taken from the user's uploaded image data. Sections run in a fixed sequence:
 * project images, 3D scenes, curves for the governing piles, design envelopes, axial force, raft
 * maps with the distortion profile, kinematic envelopes, soil curves and the P–M demand cloud.
 * Each section checks its own computed flags, array lengths and small thresholds, and adds nothing
 * when a check fails. As a result, missing results drop figures rather than stopping the build.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using KazikTemelleri.Cizim;
using KazikTemelleri.Domain;
using KazikTemelleri.Hesap;
using KazikTemelleri.Plan;
using KazikTemelleri.Proje;

namespace KazikTemelleri.Rapor;

/// <summary>
/// Rapora eklenen görseller ve grafikler: proje görselleri, üç boyutlu sahneler,
/// derinlik eğrileri, radye haritaları, zemin eğrileri ve P–M talep bulutu.
/// </summary>
public static class RaporSekilleri
{
    /// <summary>
    /// Tuple fields are, in order: kind tag, title, caption, image bytes. When plak or distorsiyon
    /// is null or not computed, the raft section and the distortion text are skipped. dusey is read
    /// only inside the soil section, which runs only when the model has soil and a pile diameter
    /// and length above 1e-9.
    /// </summary>
    public static List<(string, string, string, byte[])> Kur(
        KazikProjeModeli m,
        DuseyKapasiteSonucu dusey,
        CokluCozumSonucu coklu,
        CokluKinematikSonucu kin,
        TasarimZarfiSonucu tasarimZarfi,
        RadyeSonucu? plak = null,
        DistorsiyonSonucu? distorsiyon = null)
    {
        // Entries are appended section by section, so the returned order is the order of the
        // blocks below.
        var liste = new List<(string, string, string, byte[])>();

        // Proje kimlik görselleri
        foreach (var g in m.Kimlik.Gorseller.Where(c => c.Gecerli))
        {
            // Images with Gecerli false are skipped. A blank name falls back to "Proje görseli". A
            // description is trimmed and followed by ". " before the fixed suffix, so " Cephe "
            // gives "Cephe. Kullanıcı yüklemesi.".
            liste.Add((
                "proje-gorseli",
                string.IsNullOrWhiteSpace(g.Ad) ? "Proje görseli" : g.Ad,
                (string.IsNullOrWhiteSpace(g.Aciklama) ? string.Empty : g.Aciklama.Trim() + ". ") + "Kullanıcı yüklemesi.",
                g.Veri));
        }

        // Üç boyutlu sahneler
        var moduller = coklu;
        // The property pattern also fails on null, so a null or uncomputed coklu produces no
        // scenes.
        if (moduller is { Hesaplandi: true })
        {
            var mm = m;
            // With soil, this is UstKotM − TemelDerinligiM + RadyeKalinlikM (for example 100 − 3 +
            // 1 = 98). Without soil, it is the raft thickness alone. The same value is passed to
            // every scene.
            double oyu = mm.Zemin.Var
                ? mm.Zemin.UstKotM - mm.TemelDerinligiM + mm.RadyeKalinlikM
                : mm.RadyeKalinlikM;
            // True if any layer is classed Kaya. It only appends one sentence to the axial-ratio
            // scene caption.
            bool ucaşiv = mm.Zemin.Tabakalar.Any(c => c.Sinif == ZeminSinifi.Kaya);
            // Eight scene modes, each with a title and caption. They are tried in this order, and
            // each adds a figure only if its scene reports Var.
            var plan = new[]
            {
                (SahneKipi.Mobilizasyon, "Konfigürasyon mobilizasyonu",
                 "Kazık grubunun yük altında mobilizasyon durumu."),
                (SahneKipi.YatayDeplasman, "Geometri × konfigürasyon yan sınav zarfı",
                 "Kazık başlarının yatay deplasman zarfı."),
                (SahneKipi.Moment, "Geometri × konfigürasyon zemin netrası zarfı",
                 "Kazık boyunca eğilme momenti zarfı."),
                (SahneKipi.EksenelKuvvetOran, "Geometri × N adres basma (En_Zg_k) zarfı",
                 "Kazık eksenel kuvvetlerinin kapasiteye oranı."
                 + (ucaşiv ? " Kaya tabakasına oturan kazık uçları ayrıca gösterilir." : string.Empty)),
                (SahneKipi.KinematikMoment, "Kinematik moment zarfı", "Kazık boyunca kinematik moment zarfı."),
                (SahneKipi.SerbestSahaZarfi, "Serbest saha deplasman zarfı", "Serbest saha zemin deplasmanlarının zarfı."),
                (SahneKipi.BirlesikMoment, "Geometri × konfigürasyon birleşik mom zarfı (SRSS/ACG)",
                 "Atalet ve kinematik momentlerin birleşik zarfı."),
                (SahneKipi.BetaGHaritasi, "Geometri × (e, k) beta,g azaltıcı haritası",
                 "Kazıklara göre beta,g grup azaltıcı değerleri.")
            };
            foreach (var (sk, bas, nar) in plan)
            {
                // Collects the distinct load angles of piles whose HKn exceeds 1e-9. Angles are
                // rounded to three decimals, so 30.0001 and 30.0004 both become 30.0. Piles
                // carrying no horizontal load do not affect the count.
                var noktalar = moduller.Kaziklar
                    .Where(k => k.HKn > 1e-9)
                    .Select(k => Math.Round(k.AciDerece, 3))
                    .Distinct()
                    .ToList();
                // Only when exactly one distinct angle remains is it passed on, together with the
                // single-direction label. With zero or several angles, the value is null and the
                // label is empty.
                double? tek = noktalar.Count == 1 ? noktalar[0] : (double?)null;
                var sahne = UcBoyutSahne.Kur(moduller.Kaziklar, mm.Alan.Var ? mm.Alan.Koseler : null,
                    oyu, mm.RadyeKalinlikM, sk, 0d,
                    8, 20, 20, tek, noktalar.Count == 1 ? "Tek yük doğrultusu" : string.Empty);
                // A scene with Var false is dropped, so the list can hold fewer than eight scenes.
                if (sahne.Var)
                {
                    liste.Add((
                        "ucboyut",
                        bas,
                        nar + " Görevlendirilmiş tüketici düzeynemesi (gölge/iz soyutu).",
                        GrafikRaster.Sahne(sahne, 720, 540, 35d, 24d)));
                }
            }
        }

        // Moment derinlik grafikleri
        var tipik = coklu?.Kaziklar.OrderByDescending(k => k.MaksMKnM).FirstOrDefault();
        // tipik is the pile with the largest MaksMKnM, or null when coklu is null or has no piles.
        // Both curves pair each elevation in YanalKotM with the value at the same index, so MKnM
        // and YM must be at least as long as YanalKotM.
        if (tipik is not null && tipik.YanalVar && tipik.MKnM.Length > 1)
        {
            // The caption names Kombinasyon with Durum in parentheses when Kombinasyon is not
            // blank. Otherwise it uses Durum alone.
            liste.Add((
                "grafik-kazik",
                $"Yanal zarfı moment grafigi (R_P,ss) — kök #{tipik.No}",
                "Tüm aşamaları nazari yelpazeden niçin kök kabulü; "
                + (!string.IsNullOrWhiteSpace(tipik.Kombinasyon)
                    ? $"'{tipik.Kombinasyon}' ({tipik.Durum}) referans derecesi egrisi; "
                    : tipik.Durum + " referans derecesi egrisi; ")
                + $"P çarpanı = {tipik.PCarpani:F2}; grafigim tepe M = "
                + $"{tipik.MaksMKnM:F2} kN·m.",
                GrafikRaster.DerinlikEgrisi(
                    tipik.YanalKotM.Select((d, i) => (tipik.MKnM[i], d)).ToList(),
                    520, 680, null)));

            // Displacement is multiplied by 1000 for the mm label, so 0.0042 plots as 4.2.
            liste.Add((
                "grafik-kazik",
                $"Derinlik boyunca yatay deplasman — kök #{tipik.No}",
                "Kök y(z) egrisi (mm); dogrusal derinlik bükülmesi.",
                GrafikRaster.DerinlikEgrisi(
                    tipik.YanalKotM.Select((d, i) => (tipik.YM[i] * 1000.0, d)).ToList(),
                    520, 680, (28, 120, 70))));
        }

        // Tasarım zarfı — atalet, kinematik ve birleşik
        if (tasarimZarfi is { Hesaplandi: true, Kaziklar: { Count: > 0 } } zf)
        {
            // The design-envelope curves all come from the pile with the largest combined moment.
            // First cannot throw here, because the pattern above requires Count > 0.
            var z = zf.Kaziklar.OrderByDescending(k => k.MaksBirlesikKnM).First();

            // Only the inertial curve also requires KotM to match its length. The later curves
            // check only that their own array has more than one sample, yet they index by KotM
            // positions.
            if (z.MAtaletKnM.Length > 1 && z.KotM.Length == z.MAtaletKnM.Length)
            {
                liste.Add((
                    "grafik-zarf",
                    $"Aşamaları atalet momenti zarfı (M_C^D) — kök #{z.No}",
                    "Aşamaları kök atalet momentlerinin zarfı"
                    + $"; tepe maks = {z.MaksAtaletKnM:F2} kN·m.",
                    GrafikRaster.DerinlikEgrisi(
                        z.KotM.Select((d, i) => (z.MAtaletKnM[i], d)).ToList(),
                        520, 680, null)));
            }

            // Skipped when the kinematic peak is 1e-9 or below, so a pile without a kinematic
            // share gets no kinematic curve.
            if (z.MKinematikKnM.Length > 1 && z.MaksKinematikKnM > 1e-9)
            {
                liste.Add((
                    "grafik-zarf",
                    $"Kinematik moment zarfı — kök #{z.No}",
                    "Kinematik moment zarfı, "
                    + $"{z.KinematikSiraNo}/{z.KinematikToplamSira}. aşamadan (β_g = {z.BetaG:F2})"
                    + $"; tepe maks = {z.MaksKinematikKnM:F2} kN·m.",
                    GrafikRaster.DerinlikEgrisi(
                        z.KotM.Select((d, i) => (z.MKinematikKnM[i], d)).ToList(),
                        520, 680, (184, 72, 15))));
            }

            // The caption prints "SRSS" for BirlesimKurali.Srss and "ACG" for any other rule.
            if (z.MBirlesikKnM.Length > 1)
            {
                liste.Add((
                    "grafik-zarf",
                    $"Birleşik moment zarfı — kök #{z.No}",
                    $"Birleşik moment ({(zf.Kural == BirlesimKurali.Srss ? "SRSS" : "ACG")})"
                    + $"; yöneten pay = {z.YonetenPay}; tepe maks = {z.MaksBirlesikKnM:F2} kN·m"
                    + $"; derinlik = {z.MaksBirlesikDerinlikM:F2} m"
                    + ".",
                    GrafikRaster.DerinlikEgrisi(
                        z.KotM.Select((d, i) => (z.MBirlesikKnM[i], d)).ToList(),
                        520, 680, (150, 20, 20))));
            }

            // Like the kinematic curve, the shear curve is omitted when its peak does not exceed
            // 1e-9.
            if (z.VBirlesikKn.Length > 1 && z.MaksVBirlesikKn > 1e-9)
            {
                liste.Add((
                    "grafik-zarf",
                    $"Birleşik kesme kuvveti zarfı — kök #{z.No}",
                    "Birleşik kesme kuvveti V(z) zarfı"
                    + $"; tepe maks = {z.MaksVBirlesikKn:F2} kN.",
                    GrafikRaster.DerinlikEgrisi(
                        z.KotM.Select((d, i) => (z.VBirlesikKn[i], d)).ToList(),
                        520, 680, (27, 110, 66))));
            }
        }

        // Eksenel kuvvet derinlik grafiği
        var tipikN = coklu?.Kaziklar.OrderByDescending(k => k.NKn).FirstOrDefault();
        // The pile with the largest NKn is plotted. Take(NzKn.Length) trims EksenelKotM to the
        // number of force samples, so extra elevations are ignored.
        if (tipikN is not null && tipikN.EksenelVar && tipikN.NzKn.Length > 1)
        {
            liste.Add((
                "grafik-kazik",
                $"Eksenel kuvvet zarfı — kök #{tipikN.No}",
                "Kazık boyunca eksenel kuvvet N(z); "
                + $"çevre yükü = {tipikN.CevreYukuKn:F2} kN, uç yükü = {tipikN.UcYukuKn:F2} kN.",
                GrafikRaster.DerinlikEgrisi(
                    tipikN.EksenelKotM.Take(tipikN.NzKn.Length).Select((d, i) => (tipikN.NzKn[i], d)).ToList(),
                    520, 680, (150, 60, 160))));
        }

        // (D) Radye sonucu
        if (plak is { Hesaplandi: true } && plak.W.Length > 0)
        {
            // The node grid is one larger than the element counts in each direction: Nx = 10 and
            // Ny = 8 give 11 × 9 nodes.
            int cx = plak.Nx + 1, cy = plak.Ny + 1;
            double[,] wMm = new double[cx, cy];
            for (int i = 0; i < cx; i++)
            {
                for (int j = 0; j < cy; j++)
                {
                    // Node settlements from WDugum are scaled by 1000 for the mm map.
                    wMm[i, j] = plak.WDugum(i, j) * 1000.0;
                }
            }

            string distorsiyonNotu = string.Empty;
            // The note exists only for a computed distortion. 1/β and the limit denominator print
            // with no decimals, and the settlement difference prints in mm.
            if (distorsiyon is { Hesaplandi: true } dn)
            {
                distorsiyonNotu = " Açısal distorsiyon: "
                    + $"1/β = {dn.TersBeta:F0}, sınır 1/{dn.SinirPayda:F0}; "
                    + $"fark oturma = {dn.DeltaM * 1000.0:F2} mm, aks uzunluğu = {dn.UzaklikM:F2} m"
                    + "; ölçü kaynağı: " + dn.OlcuKaynagi + ".";
            }

            // The title gains the axis suffix only with a computed distortion. Grid origin and
            // spacing are passed so the map can place the axis.
            liste.Add((
                "radye",
                "Radye çökme haritası" + (distorsiyon is { Hesaplandi: true } ? " ve distorsiyon aksı" : string.Empty),
                "Radye düğüm çökmeleri (mm)." + distorsiyonNotu,
                GrafikRaster.Harita(wMm, null, 620, 20,
                    distorsiyon: distorsiyon,
                    x0M: plak.X0M, y0M: plak.Y0M,
                    dxM: plak.DxM, dyM: plak.DyM)));

            // Distorsiyon aksı boyunca çökme profili
            if (distorsiyon is { Hesaplandi: true } du)
            {
                // Spacing above 1e-9 is needed because each sample is divided by DxM and DyM to
                // find its node.
                if (plak.DxM > 1e-9 && plak.DyM > 1e-9)
                {
                    var nokAks = new List<(double ArcM, double WMm)>();
                    // 41 samples (s = 0 … 40) are spread evenly along the segment from (X1M, Y1M)
                    // to (X2M, Y2M).
                    const int n = 40;
                    for (int s = 0; s <= n; s++)
                    {
                        double t = s / (double)n;
                        double x = du.X1M + t * (du.X2M - du.X1M);
                        double y = du.Y1M + t * (du.Y2M - du.Y1M);
                        // Each sample snaps to the nearest node by rounding. With X0M = 0 and DxM
                        // = 0.5, x = 1.3 gives 2.6, which rounds to node 3. Neighbouring samples
                        // can therefore repeat the same node value.
                        int ii = (int)Math.Round((x - plak.X0M) / plak.DxM);
                        int jj = (int)Math.Round((y - plak.Y0M) / plak.DyM);
                        // Samples off the grid are dropped rather than clamped, so the profile may
                        // cover only part of the axis.
                        if (ii < 0 || jj < 0 || ii > plak.Nx || jj > plak.Ny)
                        {
                            continue;
                        }

                        // Arc position is t × UzaklikM, so t = 0.5 on a 12 m axis plots at 6 m.
                        nokAks.Add((t * du.UzaklikM, plak.WDugum(ii, jj) * 1000.0));
                    }

                    // More than two kept samples are required before a profile is drawn.
                    if (nokAks.Count > 2)
                    {
                        // The straight reference line joins the first and last kept samples. If
                        // end samples were dropped, it joins the surviving ends instead.
                        var tip = new List<(double ArcM, double WMm)> { nokAks[0], nokAks[^1] };
                        liste.Add((
                            "radye",
                            "Distorsiyon aksı boyunca çökme profili",
                            "Aks boyunca radye çökmesi ve uç noktaları birleştiren doğru ("
                            + $"1/β = {du.TersBeta:F0}. "
                            + $"sınır 1/{du.SinirPayda:F0} · "
                            + (du.SinirIcinde ? "sınır içinde" : "sınır aşıldı")
                            + ").",
                            GrafikRaster.XyEgrisi(new (string, IReadOnlyList<(double, double)>, (byte, byte, byte))[]
                            {
                                ("Radye çökmesi", nokAks, (28, 86, 148)),
                                ("Uç noktaları birleştiren doğru", tip, (196, 110, 20))
                            }, 620, 440)));
                    }
                }
            }
        }

        // (D') Radye moment haritaları
        if (plak is { Hesaplandi: true } && plak.MxKnM.Length > 0)
        {
            // An empty AktifEleman array becomes null, so both moment maps are drawn without an
            // element mask.
            var aktif = plak.AktifEleman.Length > 0 ? plak.AktifEleman : null;
            liste.Add((
                "radye",
                "Radye moment haritası (M_x)",
                "Radye plak eleman momentleri"
                + $"; maks. M_x = {plak.MaksMxKnM:F2} kN·m/m"
                + ".",
                GrafikRaster.Harita(plak.MxKnM, aktif, 620, 20)));
            liste.Add((
                "radye",
                "Radye moment haritası (M_y)",
                "Radye plak eleman momentleri; maks. M_y = "
                + $"{plak.MaksMyKnM:F2} kN·m/m.",
                GrafikRaster.Harita(plak.MyKnM, aktif, 620, 20)));
        }

        // (C) Kinematik kesit zarfları
        {
            var k = kin;
            // The kinematic section requires a computed result, more than one sample, and KotM
            // equal in length to OrtalamaUffM.
            if (k is { Hesaplandi: true } && k.OrtalamaUffM.Length > 1 && k.KotM.Length == k.OrtalamaUffM.Length)
            {
                // The peak is taken by absolute value, so samples of −0.012 and 0.008 report 12.00
                // mm.
                double maksUff = k.OrtalamaUffM.Max(x => Math.Abs(x));

                liste.Add((
                    "grafik-zarf",
                    "Serbest saha deplasman zarfı (U_ff)",
                    "Kazıklar üzerinden ortalama serbest saha deplasmanı"
                    + $"; tepe maks = {maksUff * 1000.0:F2} mm.",
                    GrafikRaster.DerinlikEgrisi(
                        k.KotM.Select((d, i) => (k.OrtalamaUffM[i] * 1000.0, d)).ToList(),
                        520, 680, (120, 90, 30))));

                // Each further kinematic curve is added only when its own array matches KotM in
                // length. Otherwise just that curve is left out.
                if (k.OrtalamaYM.Length == k.KotM.Length)
                {
                    liste.Add((
                        "grafik-zarf",
                        "Kinematik kazık deplasman zarfı",
                        "Kazıklar üzerinden ortalama kinematik deplasman (mm).",
                        GrafikRaster.DerinlikEgrisi(
                            k.OrtalamaYM.Select((d, i) => (d * 1000.0, k.KotM[i])).ToList(),
                            520, 680, (30, 100, 150))));
                }

                if (k.OrtalamaMKnM.Length == k.KotM.Length)
                {
                    liste.Add((
                        "grafik-zarf",
                        "Kinematik moment zarfı (ortalama)",
                        "Kazıklar üzerinden ortalama kinematik moment (kN·m).",
                        GrafikRaster.DerinlikEgrisi(
                            k.OrtalamaMKnM.Select((d, i) => (d, k.KotM[i])).ToList(),
                            520, 680, (184, 72, 15))));
                }

                if (k.OrtalamaVKn.Length == k.KotM.Length)
                {
                    liste.Add((
                        "grafik-zarf",
                        "Kinematik kesme kuvveti zarfı (ortalama)",
                        "Kazıklar üzerinden ortalama kinematik kesme kuvveti (kN).",
                        GrafikRaster.DerinlikEgrisi(
                            k.OrtalamaVKn.Select((d, i) => (d, k.KotM[i])).ToList(),
                            520, 680, (27, 110, 66))));
                }
            }
        }

        // (E) Zemin–kazık etkileşim eğrileri
        var tekKaziki = m;
        if (tekKaziki.Zemin.Var && tekKaziki.Kazik.CapM > 1e-9 && tekKaziki.Kazik.BoyM > 1e-9)
        {
            // tekKaziki refers to the same object as m, so any change HesapProjesi makes is still
            // visible on m after Kur returns. The call runs before any soil curve is sampled.
            tekKaziki.HesapProjesi();
            var renkler = new (byte, byte, byte)[] { (28, 86, 148), (184, 72, 15), (27, 110, 66), (120, 40, 140) };
            var seri = new List<(string Etiket, IReadOnlyList<(double, double)> Noktalar, (byte, byte, byte) Renk)>();
            // Depths are taken over min(L, 10·D). With L = 20 m and D = 0.8 m this is 8 m, giving
            // depths 2, 4, 6 and 8 m below the pile top.
            double etkinBoy = Math.Min(tekKaziki.Kazik.BoyM, 10.0 * tekKaziki.Kazik.CapM);
            // The depth index picks one of the four colours, wrapping with modulo.
            foreach (var (ui, i) in new[] { 0.25, 0.50, 0.75, 1.0 }.Select(e => e * etkinBoy).Select((e, i) => (e, i)))
            {
                double kot = tekKaziki.Kazik.UstKotM - ui;
                // Depths with no soil layer are skipped, as are curves returning fewer than two
                // points. The family may therefore hold fewer than four series.
                var tab = tekKaziki.Zemin.KottakiTabaka(kot);
                if (tab is null)
                {
                    continue;
                }

                var nok = YayRaporu.PyEgrisiNoktalari(tekKaziki, kot, 0.1, 60, 1.0);
                if (nok.Length < 2)
                {
                    continue;
                }

                // The first coordinate of each p–y point is multiplied by 1000 before plotting.
                // The label records both depth below the top and elevation.
                seri.Add(($"z = {ui:F2} m, kot {kot:F2} m", nok.Select(p => (p.Item1 * 1000.0, p.Item2)).ToList(), renkler[i % renkler.Length]));
            }

            if (seri.Count > 0)
            {
                liste.Add((
                    "toprak",
                    "P-Y eğrisi ailesi",
                    "Kazık boyunca seçilen derinliklerde p–y eğrileri: " +
                    string.Join(" · ", seri.Select(s => s.Etiket)) + ".",
                    GrafikRaster.XyEgrisi(seri, 620, 440)));
            }

            // 41 depths from the pile top (i = 0) to the toe (i = 40), each at uz = L·i/40.
            // Elevations without a layer are skipped.
            int adim = 40;
            var pet = new List<(double, double)>();
            for (int i = 0; i <= adim; i++)
            {
                double uz = tekKaziki.Kazik.BoyM * i / adim;
                double kot = tekKaziki.Kazik.UstKotM - uz;
                var tab = tekKaziki.Zemin.KottakiTabaka(kot);
                if (tab is null)
                {
                    continue;
                }

                pet.Add((TzQz.Oran(tab, uz, tekKaziki.Kazik.CapM, tekKaziki.Ayarlar.KilKaliciOran, 5.0e-4), kot));
            }

            var qet = new List<(double, double)>();
            // Each layer contribution adds two points with the same f_s, at its top and bottom
            // elevation, so the curve plots as steps.
            foreach (var b in dusey.Katkilar)
            {
                qet.Add((b.FsKpa, b.UstKotM));
                qet.Add((b.FsKpa, b.AltKotM));
            }

            if (qet.Count > 1)
            {
                liste.Add((
                    "toprak",
                    "Tabakalara göre birim çevre sürtünmesi",
                    "Düşey kapasite hesabındaki tabaka katkılarının birim çevre sürtünmesi f_s (kPa).",
                    GrafikRaster.DerinlikEgrisi(qet, 520, 680, (27, 110, 66))));
            }

            if (pet.Count > 1)
            {
                liste.Add((
                    "toprak",
                    "Kazık boyunca t–z oranı",
                    "Kazık boyunca t–z eğrisi mobilizasyon oranı"
                    + $"; kil kalıcı oranı {tekKaziki.Ayarlar.KilKaliciOran:F2}.",
                    GrafikRaster.DerinlikEgrisi(pet, 520, 680, (120, 40, 140))));
            }

            // Uç direnci q–z eğrisi
            var tabTb = tekKaziki.Zemin.KottakiTabaka(tekKaziki.Kazik.AltKotM);
            // The q–z curve is drawn only when a layer exists at the toe elevation.
            if (tabTb is not null)
            {
                var gr = new List<(double, double)>();
                bool kayaMi = tabTb.Sinif == ZeminSinifi.Kaya;
                // The settlement range is 3 × KayaUcZMEtkin for rock and 10 % of the diameter
                // otherwise. For D = 1.0 m, that is 0.10 m in 41 points spaced 2.5 mm apart.
                double maks = kayaMi ? 3.0 * TzQz.KayaUcZMEtkin : 0.10 * tekKaziki.Kazik.CapM;
                for (int i = 0; i <= 40; i++)
                {
                    double zm = maks * i / 40.0;
                    double o = TzQz.UcOranZ(zm, tekKaziki.Kazik.CapM, kayaMi, double.NaN);
                    // Settlement is plotted in mm against the ratio returned by UcOranZ.
                    gr.Add((zm * 1000.0, o));
                }

                liste.Add((
                    "toprak",
                    "Uç direnci q–z eğrisi",
                    "Taban tabakası: " + tabTb.Ad + " (" + tabTb.Sinif.ToString() + ").",
                    GrafikRaster.XyEgrisi(new (string, IReadOnlyList<(double, double)>, (byte, byte, byte))[]
                    {
                        ("q/q_maks", gr, (28, 86, 148))
                    }, 620, 440)));
            }
        }

        // (F) Betonarme P–M talep bulutu
        if (m.Kazik.Donati.Var && coklu is { Hesaplandi: true })
        {
            var cozumler = coklu.Kaziklar;
            if (cozumler is { Count: > 0 })
            {
                var talep = TalepBulutu.Kur(m.Kazik, coklu, tasarimZarfi, 200);
                var diyagram = KazikBetonarme.Coz(m.Kazik, 0, 0, 0, true);
                // A figure is added only for a computed demand set with at least one point and an
                // interaction diagram of at least two points.
                if (talep.Hesaplandi && talep.Noktalar.Count > 0 && diyagram.Diyagram.Count >= 2)
                {
                    var talepNoktalari = talep.Noktalar.Select(t => (t.NKn, t.MKnM)).ToList();
                    // Counts demand points whose Sagliyor is false. The caption reports this count
                    // when nonzero, and otherwise says every point lies inside.
                    int saglamsiz = talep.Noktalar.Count(t => !t.Sagliyor);
                    var yoneten = talep.Yoneten;
                    // The caption ends at "." when CekmeliAdet is zero or less. Otherwise it adds
                    // the tension count, and it adds the governing point's details when Yoneten is
                    // not null.
                    liste.Add((
                        "gc-pm-talep-bulutu",
                        "Eksenel kuvvet–moment (P–M) talep bulutu",
                        "Kazık kesitinin P–M etkileşim diyagramı ve talep noktaları "
                        + $"(çap {m.Kazik.CapM * 100:F0} cm, {m.Kazik.Donati.Ad} · "
                        + m.Kazik.PMBetonSinifi() + "/" + m.Kazik.Donati.CelikSinifi + " · "
                        + $"donatı oranı ≈ {diyagram.DonatiOrani * 100:F2} %); "
                        + $"saf çekme / basınç = {diyagram.SafCekmeKn:F0} / {diyagram.SafBasincKn:F0} kN. "
                        + $"{talepNoktalari.Count} talep noktası; "
                        + (saglamsiz != 0 ? $"{saglamsiz} nokta diyagramın dışında" : "tüm noktalar diyagramın içinde")
                        + (talep.CekmeliAdet <= 0 ? "." : $"; {talep.CekmeliAdet} noktada eksenel çekme var" + ".")
                        + (yoneten is not null
                            ? $" Yöneten nokta: {yoneten.Etiket}: N = {yoneten.NKn:F2} kN, M = {yoneten.MKnM:F2} kN·m, "
                              + $"M_r = {yoneten.MrKnM:F2} kN·m (kullanım {yoneten.Kullanim:F3})"
                            : string.Empty)
                        + " Kontur kesitin taşıma gücü diyagramıdır.",
                        GrafikRaster.PmBulutu(diyagram.Diyagram, talepNoktalari, 620, 460)));
                }
            }
        }

        // The list can be empty when no section's checks pass.
        return liste;
    }
}
