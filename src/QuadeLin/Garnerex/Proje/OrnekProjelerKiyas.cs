/*
 * Builds ready-made seepage cross-section projects, and gives each one an expected flow rate and
 * tolerance to compare a solved model against. Every public method creates a GarnerexProjeModeli
 * and adds its materials. It then fills a KesitTanimi with ground points or a width, plus layers,
 * a wall or an excavation, stores the definition in model.Kesit.Tanim and calls KesitUretici.Uret
 * before setting the section's flow and target-edge settings. The two excavation examples share
 * IksaModeli and add only names, monitoring points and their own benchmark. Layers refer to
 * materials by list index, so the order of the Malzemeler.Add calls decides which layer gets which
 * material.
 */
using QuadeLin.Garnerex.Ag;
using QuadeLin.Garnerex.Domain;
using QuadeLin.Garnerex.Hesap;

namespace QuadeLin.Garnerex.Proje;

/// <summary>
/// Yerleşik örnek projeleri üretir; kurulum sonrası benchmark'ları doğrulayınca kötü bir izlenimle karşılaşılmasını önler.
/// </summary>
public static class OrnekProjelerKiyas
{
    /// <summary>Örnek proje adlarında ve benchmark açıklamalarında sayı biçimi için.</summary>
    private static System.Globalization.CultureInfo Kultur() => QuadeLin.Ortak.OrtakDil.Kultur;

    /// <summary>
    /// Geo5 – Stabilitätsberechnung derginin üç aşaması; nihai aşama (10,8 m).
    /// </summary>
    public static GarnerexProjeModeli Geo5Baraj(int asama)
    {
        // Any stage other than 1 or 2, including 0 or 4, falls to the final stage, and only that
        // stage has a non-zero firmaDebisi. That value only chooses which sentence goes into the
        // description. q is later divided by 86,400, so stage 3 gives 3.304 / 86,400 ≈ 3.824e-5 as
        // the expected flow.
        var (su, q, firmaDebisi) = asama switch
        {
            1 => (2.000, 0.288, 0.000),
            2 => (9.000, 2.284, 0.000),
            _ => (10.800, 3.304, 0.503)
        };
        const double k = 1.2268518518518519e-5;

        var model = new GarnerexProjeModeli();
        // The "0.#" format drops a trailing zero, so stage 1 shows "2" and stage 3 shows 10.8 with
        // the culture's decimal separator.
        model.Kimlik.ProjeAdi = "Geo 5/SSY – Seepage through a dam (" + su.ToString("0.#", Kultur()) + " m)";
        model.Kimlik.Kaynak =
            "Geo5 – Geohydraulik – Stabilitätsberechnung; Sızma Analizi rehberi " +
            "(GeoNet_GeoMechanik_DE_2025-08-08_11-26.pdf); Q = 1,353·k·H²·(2K+1)/(2K)";

        // This is the only material, index 0, which the single layer below refers to through
        // MalzemeIndeksi.
        model.Kesit.Malzemeler.Add(new ZeminMalzemesi
        {
            Ad = "Malzeme 1",
            ZeminSinifi = ZeminSinifi.Bilinmiyor,
            KxMs = k, KyMs = k, GamaDoygunKnM3 = 19, HavaGirisKpa = 0,
            KaynakTuru = KKaynakTuru.Literatur,
            Kaynak = "Geo5 derginin su aşamalarında yalnız tek malzeme (Malzeme 1) kullanılmaktadır."
        });

        // The right water level of -1 lies below the ground ends at 0, so no water stands above
        // ground on the downstream side. The ground surface is marked as a seepage face, matching
        // the description text.
        var tanim = new KesitTanimi
        {
            Tur = KesitTuru.Renvefen, SolSuKotuM = su, SagSuKotuM = -1, AraziSizmaYuzu = true
        };
        // A trapezoid 11 m high with a 4 m crest between x=24 and x=28. At stage 3 the 10.8 m
        // water stands 0.2 m below the crest, and the stage 1 and 2 levels are lower still.
        tanim.AraziNoktalari.AddRange(new[]
        {
            new Nk(0, 0), new Nk(24, 11), new Nk(28, 11), new Nk(52, 0)
        });
        tanim.Tabakalar.Add(new KesitTabakasi { Ad = "Malzeme 1", AltKotuM = -4, MalzemeIndeksi = 0 });
        model.Kesit.Tanim = tanim;
        // Uret receives the finished definition, so points and layers must be added before this
        // call. The flow regime and target edge are set on model.Kesit afterwards.
        KesitUretici.Uret(tanim, model.Kesit);

        model.Kesit.Ayarlar.AkisRejimi = AkisRejimi.Doymus;
        model.Kesit.Ayarlar.HedefKenarM = 0.5;

        // The expected flow and the description both use q / 86,400, and the 0.05 tolerance is the
        // same for every stage.
        model.Benchmark = new BenchmarkBilgisi
        {
            Ad = $"Geo 5/SSY aşama {asama}: Baraj önünde hesaplanan debi ({su.ToString("0.#", Kultur())} m sızma)",
            Kaynak = model.Kimlik.Kaynak,
            BeklenenDebiM3sM = q / 86_400.0,
            KabulFarki = 0.05,
            Aciklama =
            {
                $"Geo5 derginin rehberinde Akifer- Q okunuyor: {q.ToString("0.###", Kultur())} l/s. " +
                $"Kaynakta debi literden saniyeye raporlanıyor: {(q / 86_400.0).ToString("0.###E+0", Kultur())} m³/s. " +
                (firmaDebisi > 0
                    ? "Kaynak formülünde ilk iki aşama yalnız Q_s'dir; nihai aşamada Q_firma = " + firmaDebisi.ToString("0.###", Kultur()) + " l/s olarak eklenmiştir."
                    : "Rehberde şekil faktörü πH/m=2π; yarım uzayda kuyu/firma etkisi yoktur."),
                "Geometri: 24 m ile 28 m arasında 11 m yüksekliğinde kret, 52 m taban genişliği; Malzeme 1 tabanı -4 m kotunda.",
                "Mansap su kotu -1 m; arazi yüzeyi sızma yüzü olarak tanımlıdır."
            }
        };
        return model;
    }

    /// <summary>
    /// Geo5 – Seepage through a dam. Kaynak: p.14 – Analytis.
    /// Drensiz durumda Casagrande, drenli durumda Kozeny yalın formülü kaynak debisiyle karşılaştırılır.
    /// </summary>
    public static GarnerexProjeModeli SeepwBaraj(bool dren)
    {
        var model = new GarnerexProjeModeli();
        model.Kimlik.ProjeAdi = "SEEP/W – Seepage through a dam" + (dren ? " (dren sarmalı)" : " (dren sarmalı yok)");
        model.Kimlik.Kaynak =
            "Geo5 – Geohydraulik – SEEP/W Exp08 (seepage through a dam) s.14; " +
            "Casagrande formülü: Q = k·H²·(2K+1)/2, K = tan(α/2+β/2)·tan(α/2); difüzör köşe a=(24;0), biten Malzeme 1 0…24 m'ye kadar, 28…52 m'ye kadar Malzeme 2, görsel ölçsüz (fit)";
        model.Kesit.Malzemeler.Add(new ZeminMalzemesi
        {
            Ad = "Malzeme 1",
            ZeminSinifi = ZeminSinifi.Bilinmiyor,
            KxMs = 1e-6, KyMs = 1e-6, GamaDoygunKnM3 = 19, HavaGirisKpa = 0,
            KaynakTuru = KKaynakTuru.Literatur,
            Kaynak = "SEEP/W_Exp08_seepage_through_a_Dam.pdf; k_1 = 1×10⁻⁶ m/s, Seep/W'dan malzeme kütüphanesindeki fonksiyonlar kullanılıyor."
        });

        // An 11 m left water level against a 12 m crest leaves 1 m of freeboard, and the right
        // level of 0 matches the toe at x=52.
        var tanim = new KesitTanimi
        {
            Tur = KesitTuru.Renvefen, SolSuKotuM = 11, SagSuKotuM = 0, AraziSizmaYuzu = true
        };
        tanim.AraziNoktalari.AddRange(new[]
        {
            new Nk(0, 0), new Nk(24, 12), new Nk(28, 12), new Nk(52, 0)
        });
        tanim.Tabakalar.Add(new KesitTabakasi { Ad = "Malzeme 1", AltKotuM = 0, MalzemeIndeksi = 0 });
        model.Kesit.Tanim = tanim;
        KesitUretici.Uret(tanim, model.Kesit);
        if (dren)
        {
            // Added only in the drained case, after Uret. It is a zero-head line along the base
            // from x=44 to the toe at x=52.
            model.Kesit.IcSabitYukCizgileri.Add(new IcSabitYukCizgisi
            {
                Ad = "Bakır×dren temas hattı",
                Baslangic = new Nk(44, 0), Bitis = new Nk(52, 0), YukM = 0
            });
        }

        model.Kesit.Ayarlar.AkisRejimi = AkisRejimi.Doymus;
        model.Kesit.Ayarlar.HedefKenarM = 0.4;

        // These lengths are fixed numbers, so changing the ground points above does not update the
        // formula results.
        double casagrandeUzunlugu = 36.6;
        double kozenyUzunlugu = 28.6;
        // Math.Atan(0.5) is the upstream face angle: from (0,0) to (24,12) the slope is 12/24 =
        // 0.5.
        double casagrande_Q = Benchmark.CasagrandeDebisi(1e-6, 11, casagrandeUzunlugu, Math.Atan(0.5));
        double kozeny_Q = Benchmark.KozenyDebisi(1e-6, 11, kozenyUzunlugu);

        // The source readings are fixed per case, 2.499e-6 with the drain and 2.14e-6 without.
        // beklenen_Q uses Kozeny with the drain and Casagrande without.
        double secim_formulu_Q = dren ? 2.499e-6 : 2.14e-6;
        double beklenen_Q = dren ? kozeny_Q : casagrande_Q;

        // Each of the two values differs from their mean by exactly |a−b|/(a+b) of the mean, so
        // the tolerance reaches both with 0.05 to spare. For example, a = 2.14e-6 and b = 2.0e-6
        // give a mean of 2.07e-6 and a tolerance of 0.14/4.14 + 0.05 ≈ 0.084.
        var benchmark = new BenchmarkBilgisi
        {
            Ad = "Geo 5 derginin örnek 5: Seepage through a dam – " + (dren ? "drenli" : "drensiz") + " sınır formülüne uygunluk",
            Kaynak = model.Kimlik.Kaynak,
            // Beklenen değer, kaynak debisi ile yalın formülün ortalamasıdır; kabul farkı ikisini de kapsar.
            BeklenenDebiM3sM = (secim_formulu_Q + beklenen_Q) / 2.0,
            KabulFarki = Math.Abs(secim_formulu_Q - beklenen_Q) / (secim_formulu_Q + beklenen_Q) + 0.05,
            Aciklama =
            {
                "Kaynakta okunan SEEP/W debisi: Q = " + secim_formulu_Q.ToString("0.###E+0", Kultur()) + " m³/s."
            }
        };
        // Only the formula actually used for beklenen_Q is described, together with the length it
        // was computed over.
        string formulAciklamasi;
        if (!dren)
        {
            formulAciklamasi = $"Casagrande: Q = {casagrande_Q.ToString("0.###E+0", Kultur())} m³/s ({casagrandeUzunlugu.ToString("0.#", Kultur())} m boyunca uzanan düşey kesit üzerinden).";
        }
        else
        {
            formulAciklamasi = $"Kozeny: D' düşeyiyle çakışan uzunluk {kozenyUzunlugu.ToString("0.#", Kultur())} m → Q = {kozeny_Q.ToString("0.###E+0", Kultur())} m³/s.";
        }
        benchmark.Aciklama.Add(formulAciklamasi);
        benchmark.Aciklama.Add("Bakır×dren hattı görseli çapraz çıktığı için kaynak debisi ile yalın formül arasında bir değer bekleniyor.");
        model.Benchmark = benchmark;
        return model;
    }

    /// <summary>
    /// Returns a new instance on every call, so the sheet-pile and excavation models never share a
    /// material object. It is sand with k = 1e-4 m/s; the clay used by IksaModeli is added
    /// separately.
    /// </summary>
    private static ZeminMalzemesi Malzeme() => new()
    {
        Ad = "Malzeme 1",
        ZeminSinifi = ZeminSinifi.Kum,
        KxMs = 1e-4, KyMs = 1e-4, GamaDoygunKnM3 = 20, HavaGirisKpa = 0,
        KaynakTuru = KKaynakTuru.Literatur,
        Kaynak = "Geo5 derginin örnekler genel malzeme değerleri: Malzeme 1 / 2 farklı: k=1e-4 / 1e-6 m/sec, GW=-0.5/0.8m"
    };

    /// <summary>
    /// Geo5 – Spund- und Bohlwände (Retaining wall with sheet piles).
    /// Kaynak: p.4 – Analytis.
    /// </summary>
    public static GarnerexProjeModeli Geo5Palplans()
    {
        var model = new GarnerexProjeModeli();
        model.Kimlik.ProjeAdi = "Geo 5 (Spund-/Bohlwände) – Palplanş duvarı";
        model.Kimlik.Kaynak =
            "Geo 5 Spund-/Bohlwände; Sızma Analizi rehberi ve örn. 5 (retaining_wall_with_sheet_piles.pdf)";
        model.Kesit.Malzemeler.Add(Malzeme());
        // With no ground points this is a flat 60 m section at level 0. Water at 1 on the left and
        // 0 on the right gives a 1 m head difference across the wall.
        var tanim = new KesitTanimi
        {
            GenislikM = 60, AraziKotuM = 0, SolSuKotuM = 1, SagSuKotuM = 0
        };
        tanim.Tabakalar.Add(new KesitTabakasi
            { Ad = "Malzeme 1", AltKotuM = -10, MalzemeIndeksi = 0 });
        // The wall stands at mid-width, x=30, and reaches -5, halfway down to the layer bottom at
        // -10.
        tanim.SerbestPerdeler.Add(new KesitPerdesi { Ad = "Perde", XM = 30, AltKotuM = -5 });
        model.Kesit.Tanim = tanim;
        KesitUretici.Uret(tanim, model.Kesit);
        // At 0.25 this is the smallest target edge among these examples; the others use 0.5, 0.4
        // and 0.35.
        model.Kesit.Ayarlar.HedefKenarM = 0.25;
        model.Benchmark = new BenchmarkBilgisi
        {
            Ad = "Geo 5 örn.5: Palplanş duvarı – hesaplanmasızma benchmark",
            Kaynak = model.Kimlik.Kaynak,
            BeklenenDebiM3sM = 4.9247685185185185E-05,
            KabulFarki = 0.05,
            Aciklama =
            {
                "Dorektik entegrasyon değil akım ağından okunur; giriş düzlemi kenar ile kenar sızma ağı sınırı düzlemi aynı hattadır.",
                "Şekil ölçekli ya da açılış sınırı farklı hesaplama sınırı kenar ile kenar sızma ağı sınırı düzlemi aynı hattadır.",
                "Plaka 4 × (g25(10,5 m) − g25(8,36 m)) → k × (h11² − h12²) laminar dinamik basınç; plaka 5 (−2,64 g25): mindestte k × h12 × h12 – Rest Umfangtan ayrık."
            }
        };
        return model;
    }

    // ──────────────────────────────── Geo 5 Baugrube in Hang und Grundwasser ────────────────────────────────

    /// <summary>
    /// Kazı çukuru örnekleri için ortak iksa modeli; <paramref name="kil"/> ise -10 m altı kil tabakasıdır.
    /// </summary>
    private static GarnerexProjeModeli IksaModeli(bool kil)
    {
        // A BaslangicSuKotuM of -1 equals both outside water levels set on the definition below.
        var model = new GarnerexProjeModeli
        {
            IsTipi = QuadeLin.Garnerex.Hesap.IsTipi.Iksa,
            BaslangicSuKotuM = -1.0
        };
        model.Kesit.Malzemeler.Add(Malzeme());
        // Clay must be added second so that it gets index 1, which the lower layer uses.
        if (kil)
        {
            model.Kesit.Malzemeler.Add(new ZeminMalzemesi
            {
                Ad = "Malzeme 2",
                ZeminSinifi = ZeminSinifi.Kil,
                KxMs = 1e-6, KyMs = 1e-6, GamaDoygunKnM3 = 20, HavaGirisKpa = 0,
                KaynakTuru = KKaynakTuru.Literatur,
                Kaynak = "Geo5 derginin örnekler genel malzeme değerleri: Malzeme 2 (kil): k=1e-6 m/sec"
            });
        }

        // The excavation spans x=25 to x=35, with its base and inner water at -6. PerdeTabanAltiM
        // = 6 puts the wall toe 6 m below that base, at -12, as the benchmark text states.
        var tanim = new KesitTanimi
        {
            GenislikM = 60, AraziKotuM = 0, SolSuKotuM = -1, SagSuKotuM = -1,
            KaziVar = true, KaziSolXM = 25, KaziSagXM = 35, KaziTabanKotuM = -6, KaziIciSuKotuM = -6,
            PerdeTabanAltiM = 6
        };
        // With clay, sand ends at -10 and clay fills from -10 to -30; without it, sand alone
        // reaches -30.
        if (kil)
        {
            tanim.Tabakalar.Add(new KesitTabakasi { Ad = "Malzeme 1", AltKotuM = -10, MalzemeIndeksi = 0 });
            tanim.Tabakalar.Add(new KesitTabakasi { Ad = "Malzeme 2", AltKotuM = -30, MalzemeIndeksi = 1 });
        }
        else
        {
            tanim.Tabakalar.Add(new KesitTabakasi { Ad = "Malzeme 1", AltKotuM = -30, MalzemeIndeksi = 0 });
        }
        model.Kesit.Tanim = tanim;
        KesitUretici.Uret(tanim, model.Kesit);
        // These settings apply to both callers, but Geo5IksaKil replaces the 0.5 with 0.35 after
        // this method returns.
        model.Kesit.Ayarlar.HedefKenarM = 0.5;
        model.Kesit.Ayarlar.AkisRejimi = AkisRejimi.Doymus;
        model.KaziUzunluguM = double.NaN;
        return model;
    }

    /// <summary>
    /// Geo5 – Baugrube in Hang und Grundwasser; kum zeminde iksa.
    /// </summary>
    public static GarnerexProjeModeli Geo5Iksa()
    {
        var model = IksaModeli(false);
        model.Kimlik.ProjeAdi = "Geo 5 (Baugrube in Hang und Grundwasser)";
        model.Kimlik.Kaynak =
            "Geo 5 Spund-/Bohlwände; Sızma Analizi rehberi ve örn. 5 (retaining_wall_with_sheet_piles.pdf)";
        // The points at x=24.6 and x=25.2 sit just outside and just inside the left excavation
        // edge at 25. Depth -12 matches the wall toe, and x=30 is the centre of the excavation.
        model.IzlemeNoktalari.AddRange(new[]
        {
            new IzlemeNoktasi { Ad = "İzleme 1", XM = 24.6, YM = -6 },
            new IzlemeNoktasi { Ad = "İzleme 2", XM = 24.6, YM = -12 },
            new IzlemeNoktasi { Ad = "İzleme 3", XM = 25.2, YM = -8 },
            new IzlemeNoktasi { Ad = "İzleme 4", XM = 25.2, YM = -12 },
            new IzlemeNoktasi { Ad = "İzleme 5", XM = 30, YM = -9 }
        });
        model.Benchmark = new BenchmarkBilgisi
        {
            Ad = "Geo 5 iksa: kazı tabanına sızan debi (kum)",
            Kaynak = model.Kimlik.Kaynak,
            BeklenenDebiM3sM = 0.0003546412037037037,
            KabulFarki = 0.05,
            Aciklama =
            {
                "Kazı 25 m ile 35 m arasında, taban ve kazı içi su kotu -6 m.",
                "Perde kazı tabanının 6 m altına iner; dış su kotu her iki yanda -1 m.",
                "Malzeme 1 (kum) -30 m kotuna kadar uzanır."
            }
        };
        return model;
    }

    /// <summary>
    /// Geo5 – Baugrube in Hang und Grundwasser; -10 m altında kil tabakalı iksa.
    /// </summary>
    public static GarnerexProjeModeli Geo5IksaKil()
    {
        var model = IksaModeli(true);
        model.Kimlik.ProjeAdi = "Geo 5 (Baugrube in Hang und Grundwasser) – kil tabakası";
        model.Kimlik.Kaynak =
            "Geo 5 Spund-/Bohlwände; Sızma Analizi rehberi ve örn. 5 (retaining_wall_with_sheet_piles.pdf)";
        // This must come after the IksaModeli call, or the 0.5 set there would replace it.
        model.Kesit.Ayarlar.HedefKenarM = 0.35;
        model.Benchmark = new BenchmarkBilgisi
        {
            Ad = "Geo 5 iksa: kazı tabanına sızan debi (kum üstünde kil)",
            Kaynak = model.Kimlik.Kaynak,
            BeklenenDebiM3sM = 7.060185185185185e-06,
            KabulFarki = 0.05,
            Aciklama =
            {
                "Kazı 25 m ile 35 m arasında, taban ve kazı içi su kotu -6 m.",
                "Malzeme 1 (kum) -10 m kotuna, Malzeme 2 (kil) -30 m kotuna kadar uzanır.",
                "Kil tabakası debiyi kum örneğine göre belirgin biçimde düşürür."
            }
        };
        return model;
    }
}
