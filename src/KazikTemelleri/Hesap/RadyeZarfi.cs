/*
 * Builds a per-pile load envelope for a flexible pile raft by solving a plate model for every load
 * combination on one shared mesh and one shared pile-spring system. Kur first checks the inputs
 * and solves a reference combination with RadyeKurulum.Kur. That combination is the service one if
 * there is one, otherwise the first. Its pile stiffnesses become the springs of the shared system,
 * and each combination then changes only the load vector. Per pile, Kur keeps the extreme axial
 * force, settlement and horizontal share, along with the governing N and H states; it can also
 * iterate pile stiffness on the most loaded combinations. KnDengele then assigns pile-row data to
 * the horizontal states, RaporEt appends summary notes, and OrtakZarfaCevir converts the result to
 * ZarfSonucu.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QuadeLin.Cizim;
using QuadeLin.Ortak;
using KazikTemelleri.Domain;
using KazikTemelleri.Plan;
using KazikTemelleri.Proje;

namespace KazikTemelleri.Hesap;

/// <summary>
/// Esnek radye zarfı. Her yük kombinasyonu için ortak ağ üzerinde plak çözümü yapılır; her kazık için
/// tüm kombinasyonlar üzerindeki en büyük basınç (NMaks) ve en küçük değer (NMin) kaydedilir.
/// Servis kombinasyonu ayrıca raporlanır.
/// </summary>
public static class RadyeZarfi
{
    /// <summary>Zarfın çözebileceği en çok kombinasyon sayısı.</summary>
    public const int EnCokKombinasyon = 200;

    /// <summary>Kazık rijitliği kalibrasyonunda yakınsama eşiği (bağıl Kv farkı).</summary>
    public const double KalibrasyonEsigi = 0.02;

    /// <summary>
    /// Always returns a non-null result; every early exit leaves Hesaplandi false and explains
    /// itself in Notlar. The model's selected combination is changed during the run and restored in
    /// the finally block, including on early return or exception. Cancellation is checked before
    /// any work and again at the start of each combination.
    /// </summary>
    public static RadyeZarfSonucu Kur(
        KazikProjeModeli m, double kalinlikM, double betonEKpa, double poisson,
        double yatakKnM3, double pasternakGpKnM, double hedefElemanM,
        double duzgunYukKpa, double toplamYukKn = 0,
        IReadOnlyList<IReadOnlyList<Nk>> delikler = null,
        IProgress<RadyeIlerleme> ilerleme = null,
        System.Threading.CancellationToken belirtec = default)
    {
        // The result collects notes from the start, so each early return still carries its reason.
        var c = new RadyeZarfSonucu();
        if (belirtec.IsCancellationRequested)
        {
            c.IptalEdildi = true;
            c.Notlar.Add("Zarf hesabı iptal edildi.");
            return c;
        }

        // The incoming hole list is replaced by what RadyeKurulum.EtkinDelikler returns for the
        // model area. Both the reference solve and the shared mesh below use this replaced list.
        delikler = RadyeKurulum.EtkinDelikler(m.Alan, delikler, null);
        if (!m.KipB)
        {
            c.Notlar.Add(OrtakDil.K("Esnek Radye Zarfı yalnız Kip B (radye-temel) çözümü için kullanılır."));
            return c;
        }

        // Rejected element sizes stop the run before any mesh or solve is attempted.
        if (RadyeAgSinirlari.Reddedilir(hedefElemanM))
        {
            c.Notlar.Add(RadyeAgSinirlari.RedMetni(hedefElemanM));
            return c;
        }

        // An empty list stops the run, and so does a list longer than EnCokKombinasyon. For
        // example, 250 combinations give a note with 200 as the limit ({1}) and 250 as the current
        // count ({0}).
        var ad = m.GercekKombinasyonlar();
        if (ad.Count == 0)
        {
            c.Notlar.Add("Zarf için yük kombinasyonu tanımlanmamış.");
            return c;
        }
        if (ad.Count > EnCokKombinasyon)
        {
            c.Notlar.Add(OrtakDil.K(
                "Esnek Radye Zarfı en çok {1} kombinasyon çözebilir (mevcut {0})." +
                " Önce gereksiz kombinasyonları temizleyin.",
                ad.Count, EnCokKombinasyon));
            return c;
        }

        // Raft self-weight per unit area is thickness times concrete unit weight. For example, 1.2
        // m × 25 kN/m³ gives 30 kN/m².
        double radyeEkAgirlik = kalinlikM * m.Ayarlar.BetonBirimAgirligiKnM3;
        // Çift temelde üst temelden gelen yük ek düzgün yük olarak alınır.
        var ustTemelEkKpa = CiftTemelUstTemel.AltPlagaEkKpa(m);
        c.Notlar.Add(OrtakDil.K(
            "Radye kendi ağırlığı {0:0.#} kN/m² ve üst temelden gelen {1:0.#} kN/m² ek düzgün yük olarak" +
            " her kombinasyona eklenir; ikisi de kombinasyonun G katsayısıyla çarpılır.",
            radyeEkAgirlik, ustTemelEkKpa));

        // Seçili kombinasyon çözüm sırasında değiştirilir; sonunda eski değere geri döner.
        var eskiSecim = m.SeciliKombinasyon;
        // Takes the first combination that KipBKombinasyon.ServisMi accepts, or null when none
        // does; ServisAd is stored as an empty string in that case.
        string servisAd = ad.FirstOrDefault(KipBKombinasyon.ServisMi);
        c.ServisAd = servisAd ?? "";
        // Both dictionaries are keyed by pile number and accumulate across all combinations.
        // paylasanEnBuyukHKn and paylasanKombinasyon track the horizontal distribution with the
        // largest single-pile share, and its notes are reported at the end.
        var kazikKayitlari = new Dictionary<int, KazikZarfKaydi>();
        var durumKayitlari = new Dictionary<int, KazikDurumCifti>();
        double paylasanEnBuyukHKn = 0;
        YatayPaySonucu paylasanKombinasyon = null;

        // The finally block restores SeciliKombinasyon however the try block is left.
        try
        {
            // With no service combination, the first combination serves only as the source of pile
            // springs; c.Servis then stays null (see below).
            string cozulenAd = servisAd ?? ad[0];
            Ilerle(2, "Servis kombinasyonu = " + cozulenAd);
            // This is the shared model state that the finally block restores.
            m.SeciliKombinasyon = cozulenAd;

            RadyeKurulumSonucu servis;
            try
            {
                // Any exception from the reference solve ends the whole envelope with a note,
                // because the shared springs come from this solve.
                servis = RadyeKurulum.Kur(
                    m, kalinlikM, betonEKpa, poisson, yatakKnM3, pasternakGpKnM, hedefElemanM,
                    duzgunYukKpa, 0, toplamYukKn, delikler,
                    true, true, null, belirtec);
            }
            catch (Exception exc)
            {
                c.Notlar.Add("Servis kombinasyonu çözülemedi: " + exc.Message);
                return c;
            }

            if (servis.IptalEdildi)
            {
                c.IptalEdildi = true;
                c.Notlar.AddRange(servis.Notlar);
                return c;
            }
            // Without a computed reference solve and at least one spring, there is nothing to
            // build the shared system from.
            if (!servis.Hesaplandi || servis.Yaylar.Count == 0)
            {
                c.Notlar.AddRange(servis.Notlar);
                c.Notlar.Add("Zarf hesabı durduruldu (servis çözümü yok).");
                return c;
            }

            c.Notlar.AddRange(servis.Notlar);
            // The reference solve is reported as the service result only when a real service
            // combination exists.
            c.Servis = servisAd != null ? servis : null;
            // The envelope reports a single Kv, taken from the first reference spring.
            c.KvKnM = servis.Yaylar.Count > 0 ? servis.Yaylar[0].KvKnM : 0;

            Ilerle(6, "Zarfın FEM ağı kuruluyor.");
            // The mesh is built once from the area corners and the effective holes, and every
            // combination reuses it.
            var ag = RadyePlakFem.AgKur(m.Alan.Koseler, delikler, hedefElemanM);
            if (!ag.Gecerli)
            {
                c.Notlar.Add("Radye ağı kurulamadı: " + string.Join(" ", ag.Notlar));
                return c;
            }
            // Kazık yayları servis çözümünün yaylarından kopyalanır; tüm kombinasyonlar bu ortak sistemle çözülür.
            var yeniYaylar = new List<(double X, double Y, RadyeKazigi Yay)>();
            // One new spring per model pile. If the reference returned fewer springs than there
            // are piles, the extra piles reuse spring 0. With 10 piles and 8 springs, piles 8 and
            // 9 get spring 0's values. New RadyeKazigi objects are created, so later stiffness
            // changes never touch servis.Yaylar.
            for (int i = 0; i < m.Kaziklar.Count; i++)
            {
                var es = i < servis.Yaylar.Count ? servis.Yaylar[i] : servis.Yaylar[0];
                yeniYaylar.Add((m.Kaziklar[i].X, m.Kaziklar[i].Y,
                    new RadyeKazigi { KvKnM = es.KvKnM, KttKnMRad = es.KttKnMRad, MomentAktarir = es.MomentAktarir }));
            }
            // This system is built once and reused for all combinations in the loop; only the load
            // passed to YukCoz changes per combination.
            var sistem = RadyePlakFem.KurPoligon(ag, kalinlikM, betonEKpa, poisson, yatakKnM3, pasternakGpKnM, yeniYaylar);
            if (!sistem.Hazir)
            {
                c.Notlar.Add("Zarfın plak sistemi kurulamadı: " + string.Join(" ", sistem.Notlar));
                return c;
            }

            c.Notlar.Add(m.Ayarlar.KolonMomentiPlagaGirer
                ? "Zarf kolon momentini (Mx,My) plağa aktarır: her kombinasyonda o kombinasyonun kolon momentleri ile çözülür."
                : "Zarf kolon momentini plağa aktarmaz (ayar kapalı)."
            );
            c.Notlar.AddRange(CiftTemelAktarimi.Notlar(m));
            c.Notlar.Add(OrtakDil.K(
                "Zarf radyesi ortak ağ ile {0:0} ms içinde çarpanlanan tek bir seyrek sistem olarak çözülür;" +
                " her kombinasyonda yalnız yük vektörü değişir. Servis kombinasyonu referansı: {1}.",
                sistem.CarpanlamaMs, cozulenAd));

            // One plate solve per combination. A failed solve is counted, written to Ozetler and
            // skipped, so it adds nothing to the pile records.
            for (int k = 0; k < ad.Count; k++)
            {
                string kombAd = ad[k];
                double gKat = GKatsayisi.Katsayi(kombAd);
                // Only the raft self-weight and the upper-footing load are scaled by the
                // combination's G factor; duzgunYukKpa is added unscaled. For example, 50 + (30 +
                // 10) × 1.4 = 106 kPa.
                double enAgirlikKpa = duzgunYukKpa + (radyeEkAgirlik + ustTemelEkKpa) * gKat;

                // Cancellation mid-loop discards every partial result, and the note records how
                // many combinations were already processed (k).
                if (belirtec.IsCancellationRequested)
                {
                    c.IptalEdildi = true;
                    c.Notlar.Add("Zarf hesabı iptal edildi.");
                    c.Notlar.Add(OrtakDil.K("İşlenen: {0}/{1} kombinasyon; sonuç kullanılmaz.", k, ad.Count));
                    c.Kaziklar.Clear();
                    c.Durumlar.Clear();
                    c.Haller.Clear();
                    c.Ozetler.Clear();
                    c.Kurulumlar.Clear();
                    c.Servis = null;
                    c.EnYuklu = null;
                    c.EnYukluAd = "";
                    c.Kosulan = 0;
                    return c;
                }
                // Progress runs from 8 to 98 percent across the loop, using integer division. With
                // 30 combinations, k = 15 gives 8 + 15×90/30 = 53.
                int basdrim = 8 + (k * 90) / Math.Max(1, ad.Count);
                Ilerle(basdrim, $"Kombinasyon {k + 1}/{ad.Count}: {kombAd}");

                // Point loads for the combination (called with 0.5) are mapped to mesh node
                // indices through ag.Dugum; the third returned component is discarded.
                var tekiller = m.KombinasyonTekilleri(kombAd, 0.5);
                var tekilHucre = new List<(int DugumI, int DugumJ, double P)>();
                foreach (var (tx, ty, tp) in tekiller)
                {
                    var (di, dj, _) = ag.Dugum(tx, ty);
                    tekilHucre.Add((di, dj, tp));
                }
                // Stays null when column moments are not passed to the plate or the combination
                // has none, and null is then handed to YukCoz.
                List<(int DugumI, int DugumJ, double Mx, double My)> momentAgdaki = null;
                if (m.Ayarlar.KolonMomentiPlagaGirer)
                {
                    var momentler = m.KombinasyonMomentleri(kombAd, 0.5);
                    if (momentler.Count > 0)
                    {
                        momentAgdaki = new List<(int, int, double, double)>();
                        foreach (var (mx, my, mmx, mmy) in momentler)
                        {
                            var (di, dj, _) = ag.Dugum(mx, my);
                            momentAgdaki.Add((di, dj, mmx, mmy));
                        }
                    }
                }

                RadyeSonucu plak;
                try
                {
                    plak = RadyePlakFem.YukCoz(sistem, enAgirlikKpa, tekilHucre, momentAgdaki);
                }
                catch (Exception exc)
                {
                    c.Basarisiz++;
                    c.Ozetler.Add(new ZarfKombinasyonOzeti
                    {
                        Ad = kombAd,
                        Hesaplandi = false,
                        Serh = "FEM çözümü başarısız: " + exc.Message
                    });
                    continue;
                }
                if (!plak.Hesaplandi)
                {
                    c.Basarisiz++;
                    c.Ozetler.Add(new ZarfKombinasyonOzeti
                    {
                        Ad = kombAd, Hesaplandi = false, Serh = "Plak çözümü verilmedi."
                    });
                    continue;
                }

                // Kosulan counts only combinations whose plate solve succeeded.
                c.Kosulan++;
                var k_ = new RadyeKurulumSonucu
                {
                    Hesaplandi = true,
                    Plak = plak
                };
                // The solution vector holds four entries per node, with nodes numbered row by row,
                // (Nx+1) per row; the first entry is taken as settlement. For example, with Nx =
                // 20, a pile at I = 3, J = 2 is node 2×21+3 = 45, so it reads W[180]. Pile force
                // is N = Kv × w.
                int sat = ag.Nx + 1;
                // Stops at the shorter of the model pile list and the system spring list.
                for (int i = 0; i < m.Kaziklar.Count && i < sistem.Kaziklar.Count; i++)
                {
                    var yay = sistem.Kaziklar[i];
                    double w = plak.W[4 * (yay.J * sat + yay.I)];
                    k_.KazikYukleri.Add(new KazikYuku
                    {
                        No = m.Kaziklar[i].No,
                        X = m.Kaziklar[i].X,
                        Y = m.Kaziklar[i].Y,
                        OturmaM = w,
                        NKn = yay.KvKnM * w
                    });
                }

                // The loaded area is taken as active element count × A × B, and each total is its
                // per-area load times that area.
                k_.YayiliToplamKn = enAgirlikKpa * ag.AktifAdet * ag.A * ag.B;
                k_.OzAgirlikKpa = radyeEkAgirlik * gKat;
                k_.OzAgirlikToplamKn = (radyeEkAgirlik * gKat) * ag.AktifAdet * ag.A * ag.B;
                k_.UstTemelOzAgirlikKpa = ustTemelEkKpa * gKat;
                k_.UstTemelOzAgirlikToplamKn = (ustTemelEkKpa * gKat) * ag.AktifAdet * ag.A * ag.B;
                k_.TekilToplamKn = tekiller.Sum(t => t.Item3);
                // Distortion is not recomputed per combination; every combination carries the
                // reference solve's result.
                k_.Distorsiyon = servis.Distorsiyon;
                var ozet = Ozetle(kombAd, k_);
                c.Ozetler.Add(ozet);
                // Keyed by combination name, so a repeated name overwrites the earlier entry.
                c.Kurulumlar[kombAd] = k_;

                // Yatay (sismik) yükün kazıklara paylaşımı, her kombinasyon için ayrıca hesaplanır.
                var yatayPay = YatayPaylasim.Dagit(m, kombAd);
                // Both maps stay empty when the horizontal distribution is not computed, so later
                // lookups fall back to no H update and zero components.
                var hmapping = new Dictionary<int, double>();
                var hBilesen = new Dictionary<int, (double X, double Y)>();
                if (yatayPay.Hesaplandi)
                {
                    foreach (var pk in yatayPay.Kaziklar)
                    {
                        hmapping[pk.No] = pk.HKn;
                        hBilesen[pk.No] = (pk.VxKn, pk.VyKn);
                    }
                }
                ozet.EnBuyukHKn = yatayPay.EnBuyukHKn;
                ozet.TabanKesmesiKn = yatayPay.SigmaVKn;
                // Keeps the distribution whose largest single-pile share is the biggest so far;
                // its notes are added after the loop.
                if (yatayPay.Hesaplandi && yatayPay.EnBuyukHKn > paylasanEnBuyukHKn)
                {
                    paylasanEnBuyukHKn = yatayPay.EnBuyukHKn;
                    paylasanKombinasyon = yatayPay;
                }

                foreach (var y in k_.KazikYukleri)
                {
                    // A pile's record is created the first time any solved combination reports it.
                    if (!kazikKayitlari.TryGetValue(y.No, out var kaz))
                    {
                        kaz = new KazikZarfKaydi { No = y.No, X = y.X, Y = y.Y };
                        kazikKayitlari[y.No] = kaz;
                    }

                    // The H maximum changes only when this combination gave the pile a horizontal
                    // share larger than the stored one.
                    if (hmapping.TryGetValue(y.No, out var ho) && ho > kaz.HMaksKn)
                    {
                        kaz.HMaksKn = ho;
                        kaz.HMaksAd = kombAd;
                    }
                    if (y.NKn > kaz.NMaksKn)
                    {
                        kaz.NMaksKn = y.NKn;
                        kaz.NMaksAd = kombAd;
                    }
                    if (y.NKn < kaz.NMinKn)
                    {
                        kaz.NMinKn = y.NKn;
                        kaz.NMinAd = kombAd;
                    }
                    if (y.OturmaM > kaz.OturmaMaksM)
                    {
                        kaz.OturmaMaksM = y.OturmaM;
                        kaz.OturmaMaksAd = kombAd;
                    }

                    if (!durumKayitlari.TryGetValue(y.No, out var cift))
                    {
                        cift = new KazikDurumCifti { No = y.No, X = y.X, Y = y.Y };
                        durumKayitlari[y.No] = cift;
                    }

                    // Missing components default to (0, 0). The resultant is the vector length;
                    // for example, vx = 3, vy = 4 gives 5.
                    var (vx, vy) = hBilesen.TryGetValue(y.No, out var b) ? b : (0, 0);
                    double bilesken = Math.Sqrt(vx * vx + vy * vy);
                    // The N-governing state is the combination with the largest axial force. The
                    // H-governing state below uses the largest resultant horizontal force. Both
                    // are filled by the first combination, while Var is still false.
                    if (!cift.NYoneten.Var || y.NKn > cift.NYoneten.NKn)
                    {
                        cift.NYoneten = new KazikDurumu
                        {
                            Ad = "N yönünden",
                            No = y.No,
                            X = y.X,
                            Y = y.Y,
                            Kombinasyon = kombAd,
                            NKn = y.NKn,
                            VxKn = vx,
                            VyKn = vy,
                            OturmaM = y.OturmaM
                        };
                    }
                    if (!cift.HYoneten.Var || bilesken > cift.HYoneten.HKn)
                    {
                        cift.HYoneten = new KazikDurumu
                        {
                            Ad = "H yönünden",
                            No = y.No,
                            X = y.X,
                            Y = y.Y,
                            Kombinasyon = kombAd,
                            NKn = y.NKn,
                            VxKn = vx,
                            VyKn = vy,
                            OturmaM = y.OturmaM
                        };
                    }

                    if (y.NKn < cift.NMinKn)
                    {
                        cift.NMinKn = y.NKn;
                        cift.NMinKombinasyon = kombAd;
                    }

                    if (y.OturmaM > cift.OturmaMaksM)
                    {
                        cift.OturmaMaksM = y.OturmaM;
                        cift.OturmaMaksKombinasyon = kombAd;
                    }

                    // The service N is recorded only when the current combination is the service
                    // one.
                    if (servisAd != null && kombAd == servisAd)
                        cift.NServisKn = y.NKn;
                }

                // Bu kombinasyonun kazık bazında ham değerleri (N, oturma, yatay bileşenler).
                var hal = new KombinasyonHali
                {
                    Ad = kombAd,
                    TabanKesmesiKn = yatayPay.Hesaplandi ? yatayPay.SigmaVKn : 0
                };
                // Stores this combination's raw per-pile values, with horizontal components
                // defaulting to zero when the pile has no share.
                foreach (var y in k_.KazikYukleri)
                {
                    var (vx, vy) = hBilesen.TryGetValue(y.No, out var b) ? b : (0, 0);
                    hal.Kaziklar.Add(new KombinasyonKazikHali
                    {
                        No = y.No,
                        X = y.X,
                        Y = y.Y,
                        NKn = y.NKn,
                        OturmaM = y.OturmaM,
                        VxKn = vx,
                        VyKn = vy
                    });
                }
                c.Haller.Add(hal);

                // The most loaded combination is the one with the largest total pile force; on a
                // tie the earlier one is kept.
                if (c.EnYuklu == null || k_.ToplamNKn > c.EnYuklu.ToplamNKn)
                {
                    c.EnYuklu = k_;
                    c.EnYukluAd = kombAd;
                }

                if (servisAd != null && kombAd == servisAd && c.Servis == null)
                    c.Servis = k_;
            }

            // Doğrusal olmayan kalibrasyon: en yüklü kombinasyonlarda kazık Kv'si, kazığın N değerine göre
            // düşey kapasite modelinden yeniden hesaplanır ve sönümlü güncellemeyle yinelenir.
            if (m.Ayarlar.ZarfDogrusalOlmayanKalibrasyon && c.Kurulumlar.Count > 0)
            {
                // The number of calibrated combinations is clamped to 1..5. A setting of 8 gives
                // 5, and 0 gives 1.
                int adetKazik = Math.Clamp(m.Ayarlar.ZarfKalibrasyonAdedi, 1, 5);
                // Only stored (successfully solved) combinations that have pile loads are
                // candidates, ranked by their largest single-pile N.
                var karar = c.Kurulumlar.Where(q => q.Value.KazikYukleri.Count > 0)
                    .OrderByDescending(q => q.Value.KazikYukleri.Max(y => y.NKn))
                    .Take(adetKazik)
                    .ToList();
                var proje = m.HesapProjesi();
                foreach (var (adi, kurulum) in karar)
                {
                    Ilerle(96, "Kazık–üst etkileşimi: '" + adi + "'");
                    // Single-pass maxima from the main loop, kept for comparison with the iterated
                    // result.
                    double gerceklenenTekN = kurulum.KazikYukleri.Max(y => y.NKn);
                    double gerceklenenImpN = kurulum.KazikYukleri.Max(y => y.OturmaM);
                    // Loads are rebuilt exactly as in the main loop, so the only difference from
                    // the single-pass solve is the spring stiffness.
                    var tekilHucre = new List<(int DugumI, int DugumJ, double P)>();
                    foreach (var (tx, ty, tp) in m.KombinasyonTekilleri(adi, 0.5))
                    {
                        var (di, dj, _) = ag.Dugum(tx, ty);
                        tekilHucre.Add((di, dj, tp));
                    }
                    List<(int DugumI, int DugumJ, double Mx, double My)> momentAgdaki = null;
                    if (m.Ayarlar.KolonMomentiPlagaGirer)
                    {
                        var momentler = m.KombinasyonMomentleri(adi, 0.5);
                        if (momentler.Count > 0)
                        {
                            momentAgdaki = new List<(int, int, double, double)>();
                            foreach (var (mx, my, mmx, mmy) in momentler)
                            {
                                var (di, dj, _) = ag.Dugum(mx, my);
                                momentAgdaki.Add((di, dj, mmx, mmy));
                            }
                        }
                    }

                    // Each calibrated combination starts from fresh copies of the shared springs.
                    // Calibrations therefore do not affect one another or the shared system used
                    // above.
                    var kalibreYaylar = yeniYaylar
                        .Select(v => (v.X, v.Y, Yay: new RadyeKazigi
                        {
                            KvKnM = v.Yay.KvKnM,
                            KttKnMRad = v.Yay.KttKnMRad,
                            MomentAktarir = v.Yay.MomentAktarir
                        }))
                        .ToList();

                    var sonYukler = new List<(double N, double W)>();
                    RadyeSonucu cozum = null;
                    int yakinsamadaTur = 0;
                    bool yakinsama = false;
                    // At most six rounds. Each round builds and solves a new system from the
                    // current spring stiffnesses.
                    for (int tur = 1; tur <= 6; tur++)
                    {
                        yakinsamadaTur = tur;
                        var sistemYayiF = RadyePlakFem.KurPoligon(
                            ag, kalinlikM, betonEKpa, poisson, yatakKnM3, pasternakGpKnM, kalibreYaylar);
                        // A failed build or solve ends the iteration; cozum then keeps the
                        // previous round's solution, or null if the first round failed.
                        if (!sistemYayiF.Hazir) break;
                        cozum = RadyePlakFem.YukCoz(
                            sistemYayiF,
                            duzgunYukKpa + (radyeEkAgirlik + ustTemelEkKpa) * GKatsayisi.Katsayi(adi),
                            tekilHucre,
                            momentAgdaki);
                        if (!cozum.Hesaplandi) break;
                        sonYukler.Clear();

                        // maxFark is the largest relative stiffness change over the piles,
                        // measured before the update. Piles with non-positive N, or with a
                        // non-positive target Kv, are skipped. Example: Kv = 100000 and target
                        // 80000 give a difference of 0.2 and a new Kv of 90000. The iteration
                        // converges when the largest difference is below KalibrasyonEsigi (0.02).
                        double maxFark = 0;
                        foreach (var yay in sistemYayiF.Kaziklar)
                        {
                            var w = cozum.W[4 * (yay.J * (ag.Nx + 1) + yay.I)];
                            double n = yay.KvKnM * w;
                            sonYukler.Add((n, w));
                            if (n <= 1e-9) continue;
                            double hedef = KvKoprusu.Kv(proje, n, m.Ayarlar.KilKaliciOran, m.Ayarlar.KayaZKritM).Item1;
                            if (hedef <= 1e-9)
                                continue;
                            maxFark = Math.Max(maxFark,
                                Math.Abs(hedef - yay.KvKnM) / Math.Max(1.0, yay.KvKnM));
                            // Sönümlü güncelleme: eski ve yeni Kv'nin ortalaması.
                            yay.KvKnM = 0.5 * yay.KvKnM + 0.5 * hedef;
                        }

                        // The next round builds its system from kalibreYaylar, so the updated
                        // stiffnesses must be copied back here or the next round would repeat the
                        // old ones.
                        for (int i = 0; i < kalibreYaylar.Count && i < sistemYayiF.Kaziklar.Count; i++)
                            kalibreYaylar[i].Yay.KvKnM = sistemYayiF.Kaziklar[i].KvKnM;

                        if (maxFark < KalibrasyonEsigi)
                        {
                            yakinsama = true;
                            break;
                        }
                    }

                    // When not even one round solved, the envelope keeps the single-pass values
                    // for this combination.
                    if (cozum == null || !cozum.Hesaplandi)
                    {
                        c.Notlar.Add(OrtakDil.K("'{0}' kalibrasyonu atlandı: plak çözülemedi; zarf tek-tur değerleriyle sunulur.", adi));
                        continue;
                    }
                    int sat = ag.Nx + 1;
                    double icerdekiMaksN = 0;
                    double icerdekiMaksW = 0;
                    // The maxima come from the last solved round, whose forces use the springs as
                    // they were before that round's update.
                    for (int i = 0; i < sonYukler.Count; i++)
                    {
                        double wi = sonYukler[i].W;
                        icerdekiMaksN = Math.Max(icerdekiMaksN, sonYukler[i].N);
                        icerdekiMaksW = Math.Max(icerdekiMaksW, wi);
                    }

                    // These scalar fields are overwritten for each calibrated combination, so
                    // after the loop they describe the last one; KalibrasyonKombinasyonlari keeps
                    // every name.
                    c.KalibrasyonKostu = true;
                    c.KalibrasyonKombinasyonlari.Add(adi);
                    c.KalibrasyonTekKvNKn = gerceklenenTekN;
                    c.KalibrasyonYinelemeliNKn = icerdekiMaksN;
                    // Relative increase of the iterated maximum over the single-pass one. For
                    // example, 1000 kN → 1080 kN gives 0.08. It is zero when the single-pass value
                    // is effectively zero.
                    c.KalibrasyonNFarkOran = gerceklenenTekN > 1e-9
                        ? icerdekiMaksN / gerceklenenTekN - 1 : 0;
                    c.KalibrasyonWFarkOran = gerceklenenImpN > 1e-12
                        ? icerdekiMaksW / gerceklenenImpN - 1 : 0;
                    // True when the single-pass maximum N is not below the iterated one, within a
                    // 1e-9 tolerance.
                    c.KalibrasyonGuvenliTarafta = gerceklenenTekN >= icerdekiMaksN - 1e-9;
                    c.Notlar.Add(string.Concat(
                        $"Kazık–üst kalibrasyonu: '{adi}' plağı ED=0,5 sönüm ile {yakinsamadaTur}. turda çözüldü",
                        yakinsama
                            ? "; Kv değerleri yakınsadı."
                            : "; tur sınırında yakınsama sağlanamadı.",
                        " ",
                        $"Tek-tur en büyük N = {gerceklenenTekN:0.##} kN, ",
                        $"yinelemeli en büyük N = {icerdekiMaksN:0.##} kN",
                        $" (fark %{c.KalibrasyonNFarkOran * 100.0:0.#}); en büyük oturma ",
                        $"{gerceklenenImpN * 1000.0:0.00} mm → {icerdekiMaksW * 1000.0:0.00} mm",
                        $" (fark %{c.KalibrasyonWFarkOran * 100.0:0.#})",
                        c.KalibrasyonGuvenliTarafta
                            ? "; tek-tur N güvenli tarafta"
                            : "; yinelemeli N tek-tur değerinden büyük",
                        "."));
                }
            }
        }
        finally
        {
            // Restores the selection saved before the run, on every exit path of the try block.
            m.SeciliKombinasyon = eskiSecim;
        }

        // Horizontal-distribution notes come only from the combination with the largest
        // single-pile share.
        if (paylasanKombinasyon != null)
            c.Notlar.AddRange(paylasanKombinasyon.Notlar);
        else
            c.Notlar.Add(OrtakDil.K("Sismik/yatay payı dağılımı hesaplanamadı (kombinasyon ayarlarını doğrulayın)."));

        // Piles and governing-state pairs are reported in pile-number order.
        c.Kaziklar.AddRange(kazikKayitlari.Values.OrderBy(k => k.No));
        c.Durumlar.AddRange(durumKayitlari.Values.OrderBy(k => k.No));
        // Row data is assigned before Hesaplandi is set. Hesaplandi is true once any solved
        // combination produced pile loads.
        KnDengele(c, m, ad.Count);
        c.Hesaplandi = c.Kaziklar.Count > 0;
        Ilerle(100, "Zarf hesabı bitti.");
        RaporEt(c, m, ad.Count, servisAd);
        return c;

        // Progress reporting is optional, and an exception from the reporter is swallowed so it
        // cannot stop the calculation.
        void Ilerle(int yuzde, string asama)
        {
            if (ilerleme == null)
                return;
            try
            {
                ilerleme.Report(new RadyeIlerleme(yuzde, asama));
            }
            catch
            {
            }
        }
    }

    /// <summary>Yatay yük taşıyan kazık durumlarına, yük doğrultusuna göre grup sırası, S/D oranı ve P çarpanı atanır.</summary>
    private static void KnDengele(RadyeZarfSonucu z, KazikProjeModeli m, int kombAdet)
    {
        // Qtv holds the pile diameter and is passed to GrupOtomatik.SiralarDogrultuda as its
        // spacing argument; a non-positive value skips the whole step.
        if (z.Durumlar.Count == 0 || m.Kaziklar.Count == 0) return;
        double Qtv = m.Kazik.CapM;
        if (Qtv <= 1e-9) return;
        // Counts distinct 15° direction buckets among states with a horizontal force. Angles 0°,
        // 7° and 44° round to buckets 0, 0 and 3, which is two buckets, so duzlgun is false.
        int maks = z.Durumlar
            .SelectMany(c => c.Durumlar())
            .Where(k => k.HKn > 1e-9)
            .Select(k => Math.Round(k.AciDerece / 15.0))
            .Distinct()
            .Count();
        bool duzlgun = maks <= 1;
        // Caches the row layout per direction bucket, so each direction is laid out only once.
        var enYakinKazik = new Dictionary<int, List<KazikSirasi>>();
        foreach (var grup in z.Durumlar)
        {
            foreach (var anlik in grup.Durumlar())
            {
                if (anlik.HKn <= 1e-9) continue;
                // A state whose pile is missing from the layout keeps its previous row values.
                var sira = SiraFor(anlik.AciDerece);
                var en = sira.FirstOrDefault(k => k.No == anlik.No);
                if (en != null)
                {
                    anlik.SiraNo = en.Sira;
                    anlik.ToplamSira = en.ToplamSira;
                    anlik.SDOrani = en.SDOrani;
                    anlik.PCarpani = en.PCarpani;
                    anlik.BetaG = en.BetaG;
                }
            }
        }
        // P multipliers are collected after assignment, only from states that carry a horizontal
        // force.
        var pOranlari = z.Durumlar
            .SelectMany(c => c.Durumlar())
            .Where(k => k.HKn > 1e-9)
            .Select(k => k.PCarpani)
            .ToList();
        if (pOranlari.Count == 0)
        {
            z.Notlar.Add(OrtakDil.K("Yatay payı olan kazık durumu yok; grup sırası atanmadı."));
            return;
        }

        // enYakinKazik.Count is the number of direction buckets for which a layout was actually
        // built.
        z.Notlar.Add(OrtakDil.K(
            "Yatay kazık durumları {0} doğrultu grubunda ({1}° adımla) gruplanır;" +
            " P çarpanı aralığı [{2:0.000}; {3:0.000}].",
            enYakinKazik.Count, 15.0,
            pOranlari.Min(), pOranlari.Max()));
        z.Notlar.Add(duzlgun
            ? "Yatay kuvvetler tek doğrultu grubunda; tüm kazıklar için aynı sıra düzeni kullanılır."
            : "Yatay kuvvetler birden çok doğrultu grubunda; sıra düzeni her doğrultu için ayrı kurulur.");

        // Counts piles whose N-governing and H-governing states are different combinations and
        // both exist.
        int enDolu = z.Durumlar.Count(c => !c.TekDurum && c.NYoneten.Var && c.HYoneten.Var);
        z.Notlar.Add(enDolu > 0
            ? $"{enDolu}/{z.Durumlar.Count} kazıkta N yönünden ve H yönünden yöneten durumlar ayrıdır"
              + "; iki durum da ayrı denetlenir."
            : "Tüm kazıklarda N ve H yönünden yöneten durum aynıdır.");

        // The bucket key is round(angle / 15), and the layout direction is key × 15°; 37° gives
        // key 2 and direction 30°. Math.Round rounds midpoints to even, so 22.5° gives key 2 and
        // 37.5° also gives key 2.
        List<KazikSirasi> SiraFor(double aci)
        {
            int anahtar = (int)Math.Round(aci / 15.0);
            if (!enYakinKazik.TryGetValue(anahtar, out var liste))
            {
                liste = GrupOtomatik.SiralarDogrultuda(m.Kaziklar, Qtv, anahtar * 15.0, duzlgun, null);
                enYakinKazik[anahtar] = liste;
            }
            return liste;
        }
    }

    /// <summary>
    /// The largest settlement is 0 when there are no pile loads. The distortion criterion counts as
    /// met when no distortion result exists or it was not computed.
    /// </summary>
    private static ZarfKombinasyonOzeti Ozetle(string ad, RadyeKurulumSonucu k) => new()
    {
        Ad = ad,
        Hesaplandi = k.Hesaplandi,
        Guvenilir = k.Guvenilir,
        UygulananKn = k.ToplamUygulananKn,
        ToplamNKn = k.ToplamNKn,
        KazikPayiOran = k.KazikPayiOran,
        EnBuyukNKn = k.EnBuyukNKn,
        EnKucukNKn = k.EnKucukNKn,
        EnBuyukOturmaM = k.KazikYukleri.Count > 0 ? k.KazikYukleri.Max(y => y.OturmaM) : 0,
        TersBeta = k.Distorsiyon != null && k.Distorsiyon.Hesaplandi ? k.Distorsiyon.TersBeta : 0,
        DistorsiyonSaglar = k.Distorsiyon == null || !k.Distorsiyon.Hesaplandi || k.Distorsiyon.SinirIcinde,
        CekmeyeGirenKazik = k.CekmeyeGirenKazikAdedi,
        KapasiteAsanKazik = k.KapasiteAsanKazikAdedi,
        Serh = k.Hesaplandi
            ? ""
            : "Yetersiz dayanım (FEM divergence); kazık planı/kombinasyonu gözden geçirin."
    };

    /// <summary>Kalibrasyon düzeltme açıklaması: zarftaki en büyük N, fark oranı ve düzeltmeden sonraki değer.</summary>
    public static string KalibrasyonDuzeltmeSatiri(double enBuyukNKn, double farkOran, double qtvKn)
    {
        // The corrected value scales the envelope maximum by the calibration ratio. For example,
        // 900 kN with 0.08 gives 972 kN.
        double duzeltilmis = enBuyukNKn * (1 + farkOran);
        string metin =
            $"Kalibrasyon düzeltmesi: zarfta tek-tur N={enBuyukNKn:0.##} kN, "
            + $"oran={farkOran * 100.0:0.#}%, "
            + $"düzeltilmiş={duzeltilmis:0.##} kN"
            + " (tek-tur zarf değeri kalibrasyon farkı kadar artırılır).";
        // Without a positive capacity, only the correction text is returned.
        if (qtvKn <= 1e-9)
            return metin + " Düşey kapasite hesaplanamadı; oran ölçütü gösterilmiyor.";
        // The verdict compares both ratios. With Qa = 950, 900/950 = 0.947 and 972/950 = 1.023, so
        // the first branch (limit exceeded by the correction) is chosen. When the corrected ratio
        // is above 1 and the original ratio is also above 1, the last branch applies.
        double oran = enBuyukNKn / qtvKn;
        double oran2 = duzeltilmis / qtvKn;
        return metin
               + $" Düşey kapasite Qa={qtvKn:0.##} kN; N/Qa={oran:0.000}, "
               + $"düzeltilmiş N/Qa={oran2:0.000}."
               + (oran <= 1.0 && oran2 > 1.0 ? " Düzeltme kapasite sınırını aşırdı."
               : oran2 <= 1.0 ? " Düzeltmeden sonra da kapasite yeterlidir."
               : " Düzeltmeden önce de kapasite aşılmaktadır.");
    }

    /// <summary>
    /// Capacity is computed before the Hesaplandi check. A failed or throwing capacity calculation
    /// leaves qtvKn at 0, and later ratio notes are then skipped. The drag-free capacity is
    /// preferred when it is positive.
    /// </summary>
    private static void RaporEt(RadyeZarfSonucu c, KazikProjeModeli m, int kombAdet, string servisAd)
    {
        // Düşey kapasite: sürüklemesiz değer varsa o kullanılır.
        double qtvKn = 0;
        try
        {
            var dap = DuseyKapasite.Hesapla(m.HesapProjesi(), 0, null);
            if (dap.Hesaplandi)
                qtvKn = dap.QtvSuruklemesizKn > 1e-9 ? dap.QtvSuruklemesizKn : dap.QtvKn;
        }
        catch
        {
        }

        // No piles were recorded, so only a single note is added.
        if (!c.Hesaplandi)
        {
            c.Notlar.Add("Sonuç verilmemiş.");
            return;
        }

        c.Notlar.Add(OrtakDil.K(
            "Zarf: {0}/{1} kombinasyon çözüldü, {2} kazık için ortak etki zarfı hazır.",
            c.Kosulan, kombAdet, c.Kaziklar.Count));
        // Failed combinations are listed by name from the summaries marked not computed.
        if (c.Basarisiz > 0)
            c.Notlar.Add($"{c.Basarisiz} kombinasyon başarısız" + " (ayrıntı: zarf sonuçlarının Özetler listesi): "
                + string.Join(", ",
                c.Ozetler.Where(q => !q.Hesaplandi).Select(q => "'" + q.Ad + "'")));

        // Unreliable means solved but not Guvenilir. These are split into those with piles over
        // capacity and those failing some other reliability condition; up to four names are shown.
        var guvenilmez = c.Ozetler.Where(q => q.Hesaplandi && !q.Guvenilir).ToList();
        if (guvenilmez.Count > 0)
        {
            int kapasiteAsan = guvenilmez.Count(q => q.KapasiteAsanKazik > 0);
            int kapasiteIcinde = guvenilmez.Count(q => q.KapasiteAsanKazik == 0);
            c.Notlar.Add(string.Concat(
                $"Zarfta güvenilir olmayan {guvenilmez.Count} kombinasyon var: ",
                kapasiteAsan <= 0 ? "" : $"{kapasiteAsan} tanesinde kazık kapasitesi aşılır",
                kapasiteAsan > 0 && kapasiteIcinde > 0 ? ", " : "",
                kapasiteIcinde <= 0 ? "" : $"{kapasiteIcinde} tanesi kapasite içinde kalır" + " ancak başka bir güvenilirlik koşulunu sağlamaz",
                "; örnekler: ",
                string.Join(", ", guvenilmez.Take(4).Select(q => "'" + q.Ad + "'")),
                guvenilmez.Count > 4 ? ", …" : "",
                "."));
            // Rough pile count scales the current count by N/Qa. For example, 24 piles at N/Qa =
            // 1.15 gives ceil(27.6) = 28.
            if (kapasiteAsan > 0 && qtvKn > 1e-9)
            {
                double oran = c.EnBuyukNKn / qtvKn;
                int gerekenKazik = (int)Math.Ceiling(m.Kaziklar.Count * oran);
                c.Notlar.Add(OrtakDil.K(
                    "Düşey kapasite Qa={0:0.##} kN, zarftaki en büyük N={1:0.##} kN (N/Qa={2:0.00});" +
                    " kaba ölçekle {3} kazık gerekir (mevcut {4}).",
                    qtvKn, c.EnBuyukNKn, oran, gerekenKazik, m.Kaziklar.Count));
            }
            else if (kapasiteAsan > 0)
                c.Notlar.Add(OrtakDil.K("Düşey kapasite hesaplanamadığı için kapasite aşımı oranlanamadı."));
        }

        // The correction line is added only when calibration ran and the N difference exceeded
        // KalibrasyonEsigi.
        if (c.KalibrasyonKostu && c.KalibrasyonNFarkOran > KalibrasyonEsigi)
            c.Notlar.Add(KalibrasyonDuzeltmeSatiri(c.EnBuyukNKn, c.KalibrasyonNFarkOran, qtvKn));

        // Kaziklar is non-empty here because Hesaplandi was true, so First() has an element.
        var enBuyukNKaz = c.Kaziklar.OrderByDescending(k => k.NMaksKn).First();
        var enKucukNKaz = c.Kaziklar.OrderBy(k => k.NMinKn).First();
        c.Notlar.Add(OrtakDil.K(
            "En büyük N (kazık {0}) = {1:0.##} kN ({2}); en küçük N (kazık {3}) = {4:0.##} kN ({5}).",
            enBuyukNKaz.No, enBuyukNKaz.NMaksKn, enBuyukNKaz.NMaksAd,
            enKucukNKaz.No, enKucukNKaz.NMinKn, enKucukNKaz.NMinAd));

        var cekmede = c.Kaziklar.Where(k => k.Cekme).ToList();
        c.Notlar.Add(cekmede.Count != 0
            ? $"Zarfta {cekmede.Count} kazık çekmeye girer (N≤0)"
              + $"; en küçük: kazık {enKucukNKaz.No} = {enKucukNKaz.NMinKn:0.##} kN ('{enKucukNKaz.NMinAd}')"
              + " — çekme donatısı ve kenetlenme ayrıca denetlenmelidir."
            : "Zarfta çekmeye giren kazık yoktur.");

        // Counts how many distinct combinations govern the maximum N across all piles.
        int varyasyonSayisi = c.Kaziklar
            .Select(k => k.NMaksAd)
            .Distinct()
            .Count();
        c.Notlar.Add(OrtakDil.K(
            "Kazıkların en büyük N değerleri {0} farklı kombinasyondan gelir.",
            varyasyonSayisi));

        // Service notes need both a service name and a stored service result; settlements are
        // converted to millimetres.
        if (servisAd == null || c.Servis == null)
        {
            c.Notlar.Add(OrtakDil.K("Servis kombinasyonu tanımlı değil; oturma ve distorsiyon servis çözümüyle denetlenemedi."));
        }
        else
        {
            var sd = c.Servis.Distorsiyon;
            double servisZem = c.Servis.KazikYukleri.Count > 0
                ? c.Servis.KazikYukleri.Max(k => k.OturmaM) * 1000.0
                : 0;
            c.Notlar.Add($"Servis kombinasyonu ('{servisAd}'): en büyük oturma {servisZem:0.00} mm. "
                + (sd == null || !sd.Hesaplandi
                    ? "Servis çözümü distorsiyon doğrulaması için kullanılamadı"
                    : $"Distorsiyon servis kombinasyonunda denetlenmiştir: TersBeta={sd.TersBeta:0.###}"
                      + $" (sınır {sd.SinirPayda:0.###})"
                      + (sd.SinirIcinde
                          ? "; kriter sağlanır"
                          : "; kriter sağlanmıyor"))
                + ".");
            // The envelope maximum must exceed the service maximum by more than 5% before the note
            // is added. For example, 21.5 mm against 20 mm passes, since the limit is 21 mm.
            double birKombZem = c.Kaziklar.Max(k => k.OturmaMaksM) * 1000.0;
            if (birKombZem > servisZem * 1.05)
                c.Notlar.Add(OrtakDil.K(
                    "Zarftaki en büyük oturma ({0:0.00} mm) servis kombinasyonunun dışındaki bir kombinasyonda" +
                    " gerçekleşir ('{1}').",
                    birKombZem, c.Kaziklar.OrderByDescending(k => k.OturmaMaksM).First().OturmaMaksAd));
        }

        if (c.EnYuklu != null)
            c.Notlar.Add(OrtakDil.K(
                "En yüklü kombinasyon: '{0}' = {1:0.#} kN" +
                " (kazık payı {2:0.##}).", c.EnYukluAd, c.EnYuklu.ToplamNKn, c.EnYuklu.KazikPayiOran));

        // A non-empty list from ZarfKombinasyonlari produces a warning naming each of its
        // combinations.
        var hariclik = m.ZarfKombinasyonlari();
        if (hariclik.Count > 0)
            c.Notlar.Add("DİKKAT — zarftan hariç bırakılan kombinasyonlar: "
                + string.Join(", ", hariclik)
                + " · bu kombinasyonlar esnek radye zarfına girmez; tasarımlarını ayrıca yapın.");
    }

    /// <summary>Radye zarfını kazık tasarımının kullandığı ortak zarf biçimine çevirir.</summary>
    public static ZarfSonucu OrtakZarfaCevir(RadyeZarfSonucu z)
    {
        // Without a computed envelope, an empty ZarfSonucu with a note is returned.
        var c = new ZarfSonucu();
        if (!z.Hesaplandi || z.Kaziklar.Count == 0)
        {
            c.Notlar.Add("Zarf verisi yok; ortak zarfa çeviri yapılmadı.");
            return c;
        }

        // Service N per pile comes from the stored service result; piles not in it, or every pile
        // when there is none, get 0.
        var servisN = new Dictionary<int, double>();
        if (z.Servis != null)
            foreach (var y in z.Servis.KazikYukleri)
                servisN[y.No] = y.NKn;
        // Keys are pile numbers taken from a dictionary keyed by number, so ToDictionary meets no
        // duplicates.
        var durumlar = z.Durumlar.ToDictionary(d => d.No);
        foreach (var kaz in z.Kaziklar)
        {
            // Every pile receives the same single Kv from the envelope, and Kh is always 0.
            c.Kaziklar.Add(new KazikZarfi
            {
                No = kaz.No,
                X = kaz.X,
                Y = kaz.Y,
                NMaksKn = kaz.NMaksKn,
                NMaksKombinasyon = kaz.NMaksAd,
                NMinKn = kaz.NMinKn,
                NMinKombinasyon = kaz.NMinAd,
                HMaksKn = kaz.HMaksKn,
                HMaksKombinasyon = kaz.HMaksAd,
                NServisKn = servisN.TryGetValue(kaz.No, out var sn) ? sn : 0,
                KvKnM = z.KvKnM,
                KhKnM = 0,
                Durumlar = durumlar.TryGetValue(kaz.No, out var dg) ? dg : null
            });
        }

        c.Haller.AddRange(z.Haller);

        // Only solved combinations are listed, each with an empty YapiYuku and its service flag
        // from ServisMi.
        foreach (var oz in z.Ozetler.Where(q => q.Hesaplandi))
            c.Kombinasyonlar.Add(new Kombinasyon(oz.Ad, new YapiYuku(), KipBKombinasyon.ServisMi(oz.Ad)));

        c.Hesaplandi = true;
        c.Notlar.Add(OrtakDil.K("{0} kombinasyon sonucu {1} kazık için ortak zarfa çevrildi.", z.Kosulan, c.Kaziklar.Count));
        // The largest horizontal force over all converted piles decides which of the two notes is
        // added.
        var enYuklu = c.Kaziklar.Count > 0 ? c.Kaziklar.Max(k => k.HMaksKn) : 0;
        c.Notlar.Add(enYuklu > 1e-9
            ? "Yatay pay: en yüklü kazıktaki "
              + $"en büyük yatay kuvvet {enYuklu:0.##} kN"
              + "."
            : "Kazıklara yatay pay atanmadı (yatay yük içeren kombinasyon yoksa yatay denetim ayrıca yapılmalıdır)."
        );
        c.Notlar.Add(OrtakDil.K("Radye modelinde kazıkların yatay yay rijitliği (Kh) tanımlı değildir; ortak zarfa 0 olarak aktarılır."));
        if (z.Servis == null)
            c.Notlar.Add(OrtakDil.K("Servis kombinasyonu olmadığından ortak zarfta servis N değerleri 0 alınır."));
        return c;
    }
}
