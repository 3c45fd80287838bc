/*
 * Proposes pile designs for a pile-supported foundation and can write a chosen one back to the
 * model. Hesapla first runs OnKontrol and stops if any mandatory input is missing. It then works
 * on a copy of the model: it builds the load combinations, the raft self weight and the wall axes.
 * It then sweeps every type × diameter × length through AdayHesapla, which checks layout, load
 * distribution, group capacity and settlement for each one. Passing candidates are ranked by
 * Sirala, and YatayKontrol screens a limited number of them laterally. AdayHesapla and
 * YatayKontrol both overwrite the working copy's Kazik type, diameter and bottom level before
 * calling HesapProjesi, so each must set them itself.
 */
using QuadeLin.Ortak;
using KazikTemelleri.Domain;
using KazikTemelleri.Plan;
using KazikTemelleri.Proje;

namespace KazikTemelleri.Hesap;


/// <summary>Kazık tasarım sihirbazı: plan alanı, zemin profili, perde ayak izleri,
/// yükler ve boşluklar mevcut modelden okunur; kazık tipi/çap/boy adayları tüm
/// kombinasyonlarla dağıtım, grup, oturma ve yatay tahkiklerinden geçirilip sıralanır.
/// Uygula seçilen adayı modele yazar.</summary>

public static class KazikTasarimSihirbazi
{
    /// <summary>
    /// Upper bound on proposals; both selection passes in Hesapla stop once this many are
    /// collected.
    /// </summary>
    public const int OneriAdedi = 3;

    /// <summary>Standart kazık çapları (m).</summary>
    private static readonly IReadOnlyList<double> standartCaplar = new double[] { 0.2, 0.25, 0.3, 0.4, 0.5, 0.65, 0.8, 1d, 1.2, 1.5 };

    /// <summary>Teknik modelin bugünkü kapsamındaki kazık tipleri.</summary>
    private static readonly IReadOnlyList<KazikTipi> sunulanTipler = new KazikTipi[]
    {
        KazikTipi.ForeKazik, KazikTipi.Cfa, KazikTipi.PlastikKazik,
        KazikTipi.CakmaPrekast, KazikTipi.CakmaCelikBoru, KazikTipi.MikroKazik
    };

    public static string TipAdi(KazikTipi t) => OrtakDil.Metin(KazikTipiAdlari.Ad(t));

    public static IReadOnlyList<double> StandartCaplar => standartCaplar;

    public static IReadOnlyList<KazikTipi> SunulanTipler => sunulanTipler;

    /// <summary>Tipe göre uygulanabilir çap bandı (m).</summary>
    public static (double Min, double Max) CapBandi(KazikTipi t) => t switch
    {
        KazikTipi.MikroKazik => (0.15, 0.35),
        KazikTipi.CakmaPrekast => (0.25, 0.6),
        KazikTipi.CakmaCelikBoru => (0.25, 1.2),
        KazikTipi.Cfa => (0.4, 1.2),
        _ => (0.5, 2.5)
    };

    /// <summary>Ön kontrol — eksik girdi listesi; plan alanı, zemin profili, su kotu,
    /// yük kaynağı, perde/ayak izi ve deprem durumu ayrı ayrı okunur.</summary>
    public static List<OnKontrolMaddesi> OnKontrol(KazikProjeModeli m)
    {
        // The last constructor argument marks an item as mandatory: plan area, soil profile and
        // load are true, the rest are false. Hesapla refuses to compute when any mandatory item
        // has Var false.
        var liste = new List<OnKontrolMaddesi>();
        liste.Add(new OnKontrolMaddesi(OrtakDil.K("Plan alanı girildi mi"), m.Alan.Var,
            m.Alan.Var ? OrtakDil.K("plan alanı {0} m² ({1} nokta)", m.Alan.AlanM2, m.Alan.Koseler.Count) : OrtakDil.K("plan koordinatları eksik"),
            true));
        liste.Add(new OnKontrolMaddesi(OrtakDil.K("Zemin profili girildi mi"), m.Zemin.Var,
            m.Zemin.Var ? OrtakDil.K("{0} tabaka; alt kot {1:F2} m", m.Zemin.Tabakalar.Count, m.Zemin.AltKotM) : OrtakDil.K("kortaj tablosu boş"),
            true));
        // A NaN water level is read as "not given". The item is informational only.
        var sukotlu = !double.IsNaN(m.Zemin.SuKotuM);
        liste.Add(new OnKontrolMaddesi(OrtakDil.K("Su kotu belirtildi mi"), sukotlu,
            sukotlu ? OrtakDil.K("efektif gerilme hesabı {0} m'de su tablası kabulüyle", m.Zemin.SuKotuM) : OrtakDil.K("su kotu belirsiz — yaklaşık doygun birim hacim"),
            false));
        var (yukHazir, yukNot) = YukDurumu(m);
        liste.Add(new OnKontrolMaddesi(OrtakDil.K("Kolon yükü var"), yukHazir, yukNot, true));
        int perde = m.UstYapiElemanlari.Count;
        liste.Add(new OnKontrolMaddesi(OrtakDil.K("Perde/ayak izi tanımlı mı"), perde > 0,
            perde > 0 ? OrtakDil.K("{0} üst yapı elemanı (izi/ölçüsüyle)", perde) : OrtakDil.K("perde yok — ağırlık tahmini planların boşluğundan akar"), false));
        // Earthquake counts as set if any of three sources exists: the load-set flag, a positive
        // SdsG on the model, or any real combination containing earthquake.
        bool deprem = m.YapiYukleri.DepremVar || m.SdsG > 1e-9
            || m.GercekKombinasyonlar().Any(YatayPaylasim.DepremVar);
        liste.Add(new OnKontrolMaddesi(OrtakDil.K("Deprem durumu belirlendi mi"), deprem,
            deprem ? OrtakDil.K("ED kazık grubundan çözülür; depremli rehber ayrı seçilir") : OrtakDil.K("deprem yok sayıldı"), false));
        return liste;
    }

    /// <summary>
    /// In KipB mode, readiness means at least one real combination exists. Otherwise it means G
    /// plus Q vertical load exceeds 1e-9 kN, so G 0 and Q 0 gives not ready.
    /// </summary>
    private static (bool Hazir, string Not) YukDurumu(KazikProjeModeli model)
    {
        if (model.KipB)
        {
            var kombinasyonlar = model.GercekKombinasyonlar();
            return (kombinasyonlar.Count > 0, OrtakDil.K("{0} kombinasyon, {1} deprem", kombinasyonlar.Count, kombinasyonlar.Count(YatayPaylasim.DepremVar)));
        }
        double yukuKn = model.YapiYukleri.G.VKn + model.YapiYukleri.Q.VKn;
        return (yukuKn > 1e-9, yukuKn > 1e-9 ? OrtakDil.K("G {0} + Q {1} kN", model.YapiYukleri.G.VKn, model.YapiYukleri.Q.VKn) : OrtakDil.K("tanımlı kolon yükü yok"));
    }

    /// <summary>Tasarımda taranacak yük kombinasyonları; kapsam depremsizse deprem
    /// kombinasyonları ve deprem yükleri dışarıda bırakılır.</summary>
    internal static List<KombinasyonKaydi> Kombinasyonlar(KazikProjeModeli model, SihirbazKapsami kapsam, List<string> notlar)
    {
        var list = new List<KombinasyonKaydi>();
        // Any non-default scope includes earthquake; the default enum value is the conventional
        // scope, as the note in Uygula also states.
        var dahil = kapsam != default(SihirbazKapsami);
        // KipB branch: each real combination's element reactions are summed into one resultant,
        // and the point where it acts is found as well.
        if (model.KipB)
        {
            foreach (var f in model.GercekKombinasyonlar())
            {
                var ed = YatayPaylasim.DepremVar(f);
                if (ed && !dahil) continue;
                var r = model.KombinasyonYuku(f);
                double v = 0, vx = 0, vy = 0, mx = 0, my = 0, hx = 0, hy = 0, t = 0;
                foreach (var y in r)
                {
                    // The point where the load acts is the N-weighted average of source element
                    // coordinates. An element that is not found adds to v but not to the weighted
                    // sums. Example: 100 kN at x=0 and 300 kN at x=4 give vx=1200, v=400,
                    // UygulamaX=3.
                    var kaynak = model.ElemanBul(y.Eleman);
                    var (ex, ey) = kaynak == null ? (double.NaN, double.NaN) : (kaynak.XM, kaynak.YM);
                    v += y.NKn;
                    if (!double.IsNaN(ex))
                    {
                        vx += y.NKn * ex;
                        vy += y.NKn * ey;
                    }
                    mx += y.MxKnM;
                    my += y.MyKnM;
                    hx += y.VxKn;
                    hy += y.VyKn;
                    t += y.TKnM;
                }
                // When v is about zero or the weighted sum is exactly zero, the coordinate stays
                // NaN; YukEkle later substitutes the pile-group centroid.
                var yuk = new YapiYuku
                {
                    VKn = v, MxKnM = mx, MyKnM = my, HxKn = hx, HyKn = hy, TKnM = t,
                    UygulamaX = Math.Abs(v) > 1e-9 && vx != 0 ? vx / v : double.NaN,
                    UygulamaY = Math.Abs(v) > 1e-9 && vy != 0 ? vy / v : double.NaN
                };
                // KipB records are never marked as service, so Hesapla falls back to its
                // factored-load estimate for settlement.
                list.Add(new KombinasyonKaydi(f, yuk, ed, false));
            }
            notlar.Add(OrtakDil.K("ED kazık grubunda mevcut kombinasyon kümesi okundu; NKomb girdisi olarak değiştirilmiyor"));
        }
        else
        {
            var o = model.YapiYukleri;
            // Without earthquake scope, a copy of the load set is made with zero Ex, Ey and SdsG,
            // so the built combinations carry no seismic part while the stored load set is left
            // unchanged.
            if (!dahil)
            {
                o = new YukSeti
                {
                    G = o.G, Q = o.Q, Ex = new YapiYuku(), Ey = new YapiYuku(), SdsG = 0,
                    YatayKolM = o.YatayKolM, KolKaynagi = o.KolKaynagi
                };
            }
            // Only the first element of the KoluUygula tuple, the adjusted load set, feeds the
            // combination builder.
            foreach (var kb in YukKombinasyonlari.Kur(YukKombinasyonlari.KoluUygula(o).Item1))
            {
                // A record is flagged as earthquake only if it is not a service combination and
                // its name starts with the ordinal prefix "DEP:".
                list.Add(new KombinasyonKaydi(kb.Ad, kb.Yuk,
                    !kb.Servis && kb.Ad.StartsWith("DEP:", StringComparison.Ordinal), kb.Servis));
            }
            notlar.Add(OrtakDil.K("16.3.1 B Zarf + 16.3.1 A KVS birleşik kip: kontrol kütüphanesiyle aynı bileşik kombinasyonlar; kolon çevre sınırı uygulanmaz"));
        }
        if (!dahil)
        {
            notlar.Add(OrtakDil.K("Konvansiyonel kapsam: kararlılık zarfı seçenekleri eklemez"));
        }
        return list;
    }

    /// <summary>Tüm tip/çap/boy adaylarını hesaplar, geçenleri hedefe göre sıralar ve
    /// en çok <see cref="OneriAdedi"/> öneri seçer.</summary>
    public static TasarimSihirbaziSonucu Hesapla(KazikProjeModeli model, TasarimSihirbaziGirdisi g, CancellationToken iptal = default)
    {
        // Result object that collects notes, candidates and proposals. Any early return hands back
        // whatever notes exist at that point, with Hesaplandi left unset.
        var s = new TasarimSihirbaziSonucu();
        foreach (var n in OnKontrol(model).Where(k => k.Zorunlu && !k.Var))
        {
            s.Notlar.Add(OrtakDil.K("Ön kontrolden geçmeden öneri hesaplanmaz → {0}: {1}", n.Madde, n.Aciklama));
        }
        if (s.Notlar.Count > 0)
        {
            return s;
        }
        // Candidates are evaluated on a copy because AdayHesapla and YatayKontrol overwrite the
        // pile type, diameter and bottom level.
        var calisma = model.Kopyala();
        var tumYukler = Kombinasyonlar(calisma, g.Kapsam, s.Notlar);
        var oz = OzAgirlikHesapla(calisma, g, s.Notlar);
        var perdeler = g.PerdeAltiSira
            ? PerdeEksenleri(calisma, s.Notlar) : new List<(Nk, Nk)>();
        if (g.Bosluklar.Count > 0)
        {
            s.Notlar.Add(OrtakDil.K("{0} temel boşluğu dolu alan sayılmaz; izleyebildiği en yakın grid noktasında adaylar atlanır", g.Bosluklar.Count));
        }
        // Service combinations are excluded from strength distribution and used only for the
        // settlement load below.
        var yuklar = tumYukler.Where(y => !y.Servis).ToList();
        s.KombinasyonAdedi = yuklar.Count;
        s.DepremKombinasyonAdedi = yuklar.Count(y => y.Deprem);
        // Stops when there is no strength combination or every one has vertical load ≤ 1e-9 kN,
        // since nothing would be carried.
        if (yuklar.Count == 0 || yuklar.Max(y => y.Yuk.VKn) <= 1e-9)
        {
            s.Notlar.Add(OrtakDil.K("Taşınacak kolon/perde yükü okunamadı — kazık planı otomatik önerilemez"));
            return s;
        }
        // Design load for the layout proposer: the largest vertical load plus self weight scaled
        // by each combination's G factor.
        double nMaksKn = yuklar.Max(y => y.Yuk.VKn + oz.ToplamKn * OzAgirlikKatsayisi(y, calisma));
        var servis = tumYukler.FirstOrDefault(y => y.Servis);
        double nKaziklar;
        if (servis != null)
        {
            // Settlement load: the first service combination plus the unfactored self weight.
            nKaziklar = servis.Yuk.VKn + oz.ToplamKn;
        }
        else
        {
            var dk = yuklar.Where(y => !y.Deprem).ToList();
            // Without a service record, the largest non-earthquake load is divided by 1.4, or the
            // largest of all if every combination is seismic. Example: 1400 kN gives 1000 kN plus
            // self weight.
            nKaziklar = (dk.Count > 0 ? dk : yuklar).Max(y => y.Yuk.VKn) / 1.4 + oz.ToplamKn;
            s.Notlar.Add(OrtakDil.K("ED kombinasyonu yok (deprem verilmemiş ya da ölü yük): en yüklü galeri/1,4 grup yükü = {0:F0} kN (E'nin 0,7'siyle); eksenik aday da bu yükü eşit alır", nKaziklar));
        }
        // Length step is at least 0.25 m, and the shortest length at least 1 m. Swapped bounds are
        // tolerated by taking min and max.
        double roundTo = Math.Max(0.25, g.BoyAdimiM);
        double enKisa = Math.Max(1, Math.Min(g.EnKisaBoyM, g.EnUzunBoyM));
        double enUz = Math.Max(g.EnKisaBoyM, g.EnUzunBoyM);
        // The machine length limit applies only when given (> 1e-9).
        if (g.MakineEnBuyukBoyM > 1e-9 && enUz > g.MakineEnBuyukBoyM)
        {
            s.Notlar.Add(OrtakDil.K("Üst sınır {0:F1} m > girilen makine/ekipman aralığı {1:F1} m — sınır makine aralığına düşürüldü", enUz, g.MakineEnBuyukBoyM));
            enUz = g.MakineEnBuyukBoyM;
        }
        // Length is also capped by pile top minus soil profile bottom, so a pile never extends
        // below the profile.
        double uzunlukSinir = calisma.Kazik.UstKotM - calisma.Zemin.AltKotM;
        if (enUz > uzunlukSinir + 1e-9)
        {
            s.Notlar.Add(OrtakDil.K("Üst sınır {0:F1} m > temsilcinin boyu — sınır {0:F1} m'ye indi", uzunlukSinir));
            enUz = uzunlukSinir;
        }
        var boylar = new List<double>();
        // The 1e-9 tolerance keeps the upper bound itself. Example: 8–12 m at 0.5 m step gives 9
        // lengths; values are rounded to 3 decimals to avoid accumulated drift.
        for (double boy = enKisa; boy <= enUz + 1e-9; boy += roundTo)
        {
            boylar.Add(Math.Round(boy, 3));
        }
        if (g.KayaSoketiEnAzM > 1e-9)
        {
            // Picks the highest rock layer whose bottom lies below the pile top.
            var kaya = calisma.Zemin.Tabakalar.Where(t => t.Sinif == ZeminSinifi.Kaya && t.AltKotM < calisma.Kazik.UstKotM)
                .OrderByDescending(t => t.UstKotM).FirstOrDefault();
            if (kaya == null)
            {
                s.Notlar.Add(OrtakDil.K("Kaya soketi istendi fakat profilde kaya tabakası yok — soket önerisi devre dışı"));
            }
            else
            {
                // Minimum length is the depth from pile top to rock top (zero if the rock top is
                // above the pile top) plus the socket. Example: top 0, rock top −6, socket 1.5
                // gives 7.5 m.
                double enAzBoy = calisma.Kazik.UstKotM - Math.Min(calisma.Kazik.UstKotM, kaya.UstKotM) + g.KayaSoketiEnAzM;
                int once = boylar.Count;
                boylar = boylar.Where(b => b >= enAzBoy - 1e-9).ToList();
                s.Notlar.Add(OrtakDil.K("Kaya girişi {0} kotunda; {1} m soket için en az boy {2:F1} m ({3} aday elendi)", kaya.Ad, g.KayaSoketiEnAzM, enAzBoy, once - boylar.Count));
            }
        }
        // Reached when the range, machine cap or socket filter leaves no length.
        if (boylar.Count == 0)
        {
            s.Notlar.Add(OrtakDil.K("Kazık boy aralığında aday boy kalmadı; boy sınırlarını ya da kaya soketi koşulunu gözden geçir"));
            return s;
        }
        // A non-positive limit input defaults to a utilization limit of 1.0 (100 %).
        double sinir = g.EnBuyukKullanim > 1e-9 ? g.EnBuyukKullanim : 1;
        var elenenCaplar = new List<string>();
        // Distinct on types and diameters prevents duplicate evaluations; diameters run in
        // ascending order.
        foreach (var tip in g.Tipler.Distinct())
        {
            if (!SunulanTipler.Contains(tip)) { s.Notlar.Add(OrtakDil.K("{0} tipi bu sürümün üretim kapsamında değil", TipAdi(tip))); continue; }
            var (capMin, capMax) = CapBandi(tip);
            foreach (var cap in g.CaplarM.Distinct().OrderBy(c => c))
            {
                // Out-of-band diameters are collected for one summary note instead of one note
                // each.
                if (cap < capMin - 1e-9 || cap > capMax + 1e-9)
                {
                    elenenCaplar.Add($"{TipAdi(tip)} ø{cap * 100:F0}");
                    continue;
                }
                if (g.MakineEnBuyukCapM > 1e-9 && cap > g.MakineEnBuyukCapM + 1e-9)
                {
                    elenenCaplar.Add($"{TipAdi(tip)} ø{cap * 100:F0} ({OrtakDil.K("makine/ekipman sınırı")})");
                    continue;
                }
                foreach (var boy in boylar)
                {
                    // Cancellation is checked before each candidate, the innermost unit of work.
                    iptal.ThrowIfCancellationRequested();
                    var aday = AdayHesapla(calisma, tip, cap, boy, g, nMaksKn, nKaziklar, yuklar, sinir, oz, perdeler);
                    if (aday != null) s.Adaylar.Add(aday);
                }
            }
        }
        if (elenenCaplar.Count > 0)
        {
            s.Notlar.Add(OrtakDil.K("Çap bandı/makine sınırı dışında kalan çaplar seçenek listesine girmedi: {0}", string.Join(", ", elenenCaplar)));
        }
        int yatayDenetlenen = 0;
        // Returns true when no lateral check is requested. A non-NaN YatayYMm is treated as an
        // earlier result, and its Gecer is reused. Otherwise it counts the check and runs
        // YatayKontrol, which may set Gecer false.
        bool YatayUygun(SihirbazAdayi oneri)
        {
            if (!g.YatayDenetim) return true;
            if (!double.IsNaN(oneri.YatayYMm)) return oneri.Gecer;
            iptal.ThrowIfCancellationRequested();
            yatayDenetlenen++;
            return YatayKontrol(calisma, oneri, g);
        }
        // Only candidates that passed the static checks are ranked, in the order of the chosen
        // target.
        var one = Sirala(s.Adaylar.Where(a => a.Gecer), g.Hedef).ToList();
        foreach (var f in one)
        {
            // First pass: at most one proposal per type/diameter pair, for variety. The 30 limit
            // counts lateral solves, not candidates visited.
            if (s.Oneriler.Count >= OneriAdedi) break;
            if (yatayDenetlenen >= 30) break;
            // Önce her tip/çap çiftinden en iyi aday alınır; yatay tahkik en çok 30 adaya yapılır.
            if (!s.Oneriler.Any(x => x.Tip == f.Tip && Math.Abs(x.CapM - f.CapM) < 1e-9) && YatayUygun(f))
                s.Oneriler.Add(f);
        }
        // Boş kalan öneri yerleri kalan adaylarla doldurulur.
        foreach (var f in one)
        {
            // Second pass fills remaining slots with the next ranked candidates not already
            // chosen, under the same lateral limit.
            if (s.Oneriler.Count >= OneriAdedi) break;
            if (yatayDenetlenen >= 30) break;
            if (!s.Oneriler.Contains(f) && YatayUygun(f))
                s.Oneriler.Add(f);
        }
        if (g.YatayDenetim && yatayDenetlenen > 0)
        {
            s.Notlar.Add(OrtakDil.K("Depremli kayma ile yatay tahkiki: {0} aday incelendi; {1} mm sınırı geçenler ya taşıntı kabulüyle kurtarıldı ya çıkarıldı", yatayDenetlenen, g.IzinYatayMm));
        }
        // Recounted because lateral checks may have set Gecer false on candidates in the ranked
        // list.
        one = one.Where(f => f.Gecer).ToList();
        s.Notlar.Add(OrtakDil.K("{0} aday → {1} statik olarak izinli; oturma={2}", s.Adaylar.Count, one.Count, g.IzinOturmaMm > 1e-9 ? OrtakDil.K("0,2 sn, Burland sınırı, yatay") : "-"));
        s.Notlar.Add(OrtakDil.K("Kullanım oranı sınırı = %{0:F0}", sinir * 100));
        s.Notlar.Add(OrtakDil.K("Sıralama kayıkları: en kısa + en az adet + en düşük metraj; hedef seçimi farklı bir aday 1 seçebilir"));
        if (one.Count == 0)
        {
            s.Notlar.Add(OrtakDil.K("Hiçbir kombinasyon altında kayak/statik denetimden izinli aday çıkmadı — çapları artır, boyu artır veya yük dağıtım noktasını değiştir"));
        }
        // True whenever any candidate was evaluated, even if none passed.
        s.Hesaplandi = s.Adaylar.Count > 0;
        return s;
    }

    /// <summary>
    /// Orders candidates by the target with tie-breakers. The default arm orders by length total,
    /// then count, then concrete volume. An empty input returns the empty list unchanged.
    /// </summary>
    public static IEnumerable<SihirbazAdayi> Sirala(IEnumerable<SihirbazAdayi> adaylar, SihirbazHedefi h)
    {
        var liste = adaylar.ToList();
        if (liste.Count == 0) return liste;
        IEnumerable<SihirbazAdayi> enUygun = h switch
        {
            SihirbazHedefi.EnAzAdet => liste.OrderBy(a => a.Adet).ThenBy(a => a.MetrajM).ThenBy(a => a.BoyM),
            SihirbazHedefi.EnKisaBoy => liste.OrderBy(a => a.BoyM).ThenBy(a => a.MetrajM).ThenBy(a => a.Adet),
            SihirbazHedefi.EnAzBeton => liste.OrderBy(a => a.BetonM3).ThenBy(a => a.MetrajM),
            SihirbazHedefi.Dengeli => Dengeli(liste),
            _ => liste.OrderBy(a => a.MetrajM).ThenBy(a => a.Adet).ThenBy(a => a.BetonM3)
        };
        return enUygun;
    }

    /// <summary>
    /// Scores each candidate by the sum of four ratios to the minimum of each measure. A candidate
    /// best in all four scores 4; length total 120 against a minimum of 100 adds 1.2. Ties go to
    /// the smaller length total.
    /// </summary>
    private static IEnumerable<SihirbazAdayi> Dengeli(List<SihirbazAdayi> f)
    {
        var minMetraj = f.Min(a => a.MetrajM);
        var minAdet = f.Min(a => a.Adet);
        var minBoy = f.Min(a => a.BoyM);
        var minBeton = f.Min(a => a.BetonM3);
        return f.OrderBy(a => Oran(a.MetrajM, minMetraj) + Oran(a.Adet, minAdet) + Oran(a.BoyM, minBoy) + Oran(a.BetonM3, minBeton))
                .ThenBy(a => a.MetrajM);
    }

    /// <summary>
    /// Writes tip, capM and boyM into model.Kazik, then returns either the first passing layout,
    /// tried in ascending pile count, or the failing layout with the lowest utilization. A returned
    /// aday carrying only a Not means capacity or layout failed before distribution.
    /// </summary>
    private static SihirbazAdayi? AdayHesapla(KazikProjeModeli model, KazikTipi tip, double capM, double boyM,
        TasarimSihirbaziGirdisi girdi, double nMaksKn, double nServisKn, List<KombinasyonKaydi> yukler, double sinir,
        OzAgirlik oz, List<(Nk, Nk)> perdeler)
    {
        model.Kazik.Tip = tip; model.Kazik.CapM = capM; model.Kazik.AltKotM = model.Kazik.UstKotM - boyM;
        var proje = model.HesapProjesi();
        var s = DuseyKapasite.Hesapla(proje);
        var aday = new SihirbazAdayi { Tip = tip, CapM = capM, BoyM = boyM };
        if (!s.Hesaplandi || s.QtvKn <= 1e-9) { aday.Not = OrtakDil.K("Qult hesaplanamadı (profil/çap uyuşmazlığı)"); return aday; }
        aday.QtvKn = s.QtvKn;
        // Earthquake combinations use the capacity without downdrag when it is positive, else the
        // normal capacity.
        aday.QtvDepremKn = s.QtvSuruklemesizKn > 1e-9 ? s.QtvSuruklemesizKn : s.QtvKn;
        // Tension capacity is computed only for types that take tension; otherwise CekmeKn stays
        // 0.
        var c = KazikTipiAdlari.CekmeAlir(tip) ? DuseyKapasite.Cekme(proje) : null;
        aday.CekmeKn = c != null && c.Hesaplandi ? c.QtvKn : 0;

        // A copy of the rule is edited so the model's own layout rule is left unchanged during the
        // sweep.
        var kurak = model.Kural.Kopyala();
        kurak.Aktif = true; kurak.CapM = capM; kurak.BoyM = 0;
        kurak.Tip = KazikYerlesimTipi.Karelaj;
        kurak.EkKenarPayiM = Math.Max(0, girdi.EkKenarPayiM);
        // Net clear spacing is (s/d − 1)·d with s/d at least 2.5. Example: d=0.8, EnAzSd=3 gives
        // 1.6 m.
        kurak.EnAzNetAciklikM = Math.Max(0, (Math.Max(2.5, girdi.EnAzSd) - 1) * capM);
        var uretim = KazikYerlesimSihirbazi.Oner(model.Alan, kurak, nMaksKn, aday.QtvKn, 0, 1);
        if (!uretim.Hesaplandi) { aday.Not = OrtakDil.K("Tabanrezervi/aralık denetimi geçen uygun desen yok"); return aday; }
        SihirbazAdayi? en = null;
        // Ascending pile count means the first passing option returned is the one with the fewest
        // piles.
        foreach (var dz in uretim.Secenekler.OrderBy(z => z.Adet))
        {
            var kural = kurak.Kopyala();
            KazikYerlesimSihirbazi.Uygula(kural, dz, KazikDayanagi.SolAlt);
            var yeni = KazikYerlesim.Uret(kural, model.Alan);
            if (yeni.Adet == 0) { continue; }
            foreach (var y in yeni.Kaziklar) { y.CapM = capM; y.BoyM = 0; }
            // Centre spacing is max(2.5, EnAzSd)·d. Example: d=0.6 gives at least 1.5 m.
            double eksenAraligi = Math.Max(2.5, girdi.EnAzSd) * capM;
            // Wall-row spacing is the smaller grid spacing among directions with more than one
            // pile, but never below the minimum centre spacing.
            var (kaziklar, perdeSayisi, elenen) = YerlesimDuzelt(yeni.Kaziklar, model, girdi, capM, eksenAraligi,
                Math.Max(eksenAraligi, Math.Min(dz.NX > 1 ? dz.AralikXM : double.MaxValue, dz.NY > 1 ? dz.AralikYM : double.MaxValue)),
                yeni.KullanilabilirAlan, perdeler);
            if (kaziklar.Count == 0) continue;
            var sonuc = YukleriDagit(aday, kaziklar, yukler, c != null && c.Hesaplandi, tip, oz, model);
            sonuc.PerdeKazigi = perdeSayisi;
            sonuc.BosluktanElenen = elenen;
            sonuc.NX = dz.NX; sonuc.NY = dz.NY; sonuc.AralikXM = dz.AralikXM; sonuc.AralikYM = dz.AralikYM;
            sonuc.Secenek = dz;
            // The group check runs only when requested and when single-pile utilization already
            // passes.
            if (sonuc.Kullanim <= sinir + 1e-9 && girdi.GrupDenetimi)
            {
                proje.GrupAdet = sonuc.Adet;
                proje.GrupAralikM = eksenAraligi;
                // Group plan size is the pile-centre extent plus one diameter, passed as smaller
                // then larger side.
                double gx = sonuc.Kaziklar.Max(z => z.X) - sonuc.Kaziklar.Min(z => z.X) + capM;
                double gy = sonuc.Kaziklar.Max(z => z.Y) - sonuc.Kaziklar.Min(z => z.Y) + capM;
                var grup = GrupKazik.Hesapla(proje, Math.Min(gx, gy), Math.Max(gx, gy));
                if (grup.Hesaplandi && grup.KararKn > 1e-9)
                {
                    sonuc.GrupKapasiteKn = grup.KararKn;
                    var kgrup = sonuc.ToplamTalepKn / grup.KararKn;
                    // Utilization is raised to the group ratio when that is higher, so the worse
                    // of pile and group governs.
                    if (kgrup > sonuc.Kullanim) sonuc.Kullanim = Math.Max(sonuc.Kullanim, kgrup);
                    if (kgrup > sinir + 1e-9)
                    {
                        sonuc.Not = OrtakDil.K("Grup dayanımı {0:F0} kN < toplam talep {1:F0} kN (dayanım sınırı: {2}) — düzeltme aralık/adet/çap üzerinden",
                            grup.KararKn, sonuc.ToplamTalepKn, grup.Belirleyici);
                        // A group failure is kept as a fallback only if it beats the current best
                        // utilization.
                        if (en == null || sonuc.Kullanim < en.Kullanim) en = sonuc;
                        continue;
                    }
                }
            }
            if (sonuc.Kullanim <= sinir + 1e-9)
            {
                OturmaHesapla(sonuc, proje, nServisKn, girdi);
                // Passes when no settlement limit is set, when settlement could not be computed
                // (NaN), or when it is within the limit.
                sonuc.Gecer = !(girdi.IzinOturmaMm > 1e-9) || double.IsNaN(sonuc.OturmaMm) || !(sonuc.OturmaMm > girdi.IzinOturmaMm + 1e-9);
                if (!sonuc.Gecer) sonuc.Not = OrtakDil.K("Gerilme artışıyla tahmini oturma {0:F1} mm > izin {1} mm — daha uzun/çap", sonuc.OturmaMm, girdi.IzinOturmaMm);
                if (sonuc.Gecer || en == null) en = sonuc;
                if (!sonuc.Gecer) continue;
                return sonuc;
            }
            else if (en == null || sonuc.Kullanim < en.Kullanim) { en = sonuc; }
        }
        // No layout produced any piles after correction, so only the capacity data is returned.
        if (en == null) { aday.Not = OrtakDil.K("Hiçbir desen/aralık tüm yük altında izinli kalamadı"); return aday; }
        if (en.Not.Length == 0) en.Not = OrtakDil.K("Tüm yüklerle kullanım {0:F0} % (kullanım sınırı {1:F0} %)", en.Kullanim * 100, sinir * 100);
        return en;
    }

    /// <summary>
    /// Adds self weight to each strength combination, distributes it to the piles and tracks
    /// extreme N, peak H and worst utilization. Compression is compared with the capacity; tension
    /// is compared with tension capacity where available, otherwise it is flagged.
    /// </summary>
    private static SihirbazAdayi YukleriDagit(SihirbazAdayi aday, List<KazikYeri> kaziklar, List<KombinasyonKaydi> yukler,
        bool cekmeVar, KazikTipi tip, OzAgirlik oz, KazikProjeModeli model)
    {
        // The pile centroid is the fallback application point for loads with a NaN location.
        double n1 = kaziklar.Average(z => z.X), n2 = kaziklar.Average(z => z.Y);
        var sonuc = new SihirbazAdayi
        {
            Tip = aday.Tip, CapM = aday.CapM, BoyM = aday.BoyM,
            QtvKn = aday.QtvKn, QtvDepremKn = aday.QtvDepremKn, CekmeKn = aday.CekmeKn,
            Adet = kaziklar.Count, Kaziklar = kaziklar,
            NMaksKn = double.NegativeInfinity, NMinKn = double.PositiveInfinity
        };
        double kullanim = 0;
        bool cekme = false;
        foreach (var f in yukler.Where(c => !c.Servis))
        {
            var y = YukEkle(f.Yuk, oz.ToplamKn * OzAgirlikKatsayisi(f, model), oz.X, oz.Y, n1, n2);
            // ToplamTalepKn keeps the largest total vertical load over combinations; the group
            // check compares it with the group capacity.
            sonuc.ToplamTalepKn = Math.Max(sonuc.ToplamTalepKn, y.VKn);
            var p = KazikGrupDagitim.Dagit(kaziklar, y);
            // A combination whose distribution fails is skipped and does not affect utilization.
            if (!p.Hesaplandi) continue;
            // Kullanım oranı Qtv'ye; depremli kombinasyon sürüklemesiz Qtv'ye.
            double payda = f.Deprem ? sonuc.QtvDepremKn : sonuc.QtvKn;
            foreach (var k in p.Paylar)
            {
                if (k.NKn > sonuc.NMaksKn) { sonuc.NMaksKn = k.NKn; sonuc.NMaksKombinasyon = f.Ad; }
                if (k.NKn < sonuc.NMinKn) { sonuc.NMinKn = k.NKn; }
                if (k.HKn > sonuc.HMaksKn) { sonuc.HMaksKn = k.HKn; }
                if (k.NKn > 0) kullanim = Math.Max(kullanim, k.NKn / payda);
                else if (k.NKn < -1e-9)
                {
                    if (cekmeVar && sonuc.CekmeKn > 1e-9) { kullanim = Math.Max(kullanim, -k.NKn / sonuc.CekmeKn); }
                    else { cekme = true; }
                }
            }
        }
        if (cekme)
        {
            // 9.99 pushes utilization above any limit below that value, so the candidate fails.
            kullanim = Math.Max(kullanim, 9.99);   // çekme karşılanamıyor: aday elenir.
            sonuc.Not = KazikTipiAdlari.CekmeAlir(tip)
                ? OrtakDil.K("Az tabakalı desen zarfta çekme üretiyor — seçenek olarak dışlandı")
                : OrtakDil.K("Seçilen tip {0} temsilcisinde pozitif kazık ucu kapasitesi bilinmiyor", TipAdi(tip));
        }
        // Infinite sentinels remain only if no distribution succeeded; they are reset to 0.
        if (double.IsNegativeInfinity(sonuc.NMaksKn)) sonuc.NMaksKn = 0;
        if (double.IsPositiveInfinity(sonuc.NMinKn)) sonuc.NMinKn = 0;
        sonuc.Kullanim = kullanim;
        return sonuc;
    }

    /// <summary>
    /// Settlement under the service load over the group footprint (extent plus one diameter). The
    /// result in metres is stored in mm. OturmaMm is left unchanged when there are no piles, no
    /// service load or no result.
    /// </summary>
    private static void OturmaHesapla(SihirbazAdayi aday, KazikProjesi proje, double servisKn, TasarimSihirbaziGirdisi girdi)
    {
        if (aday.Kaziklar.Count == 0 || servisKn <= 1e-9) return;
        double p = aday.Kaziklar.Max(k => k.X) - aday.Kaziklar.Min(k => k.X) + aday.CapM;
        double q = aday.Kaziklar.Max(k => k.Y) - aday.Kaziklar.Min(k => k.Y) + aday.CapM;
        var doz = GrupOturmasi.Hesapla(proje, servisKn, Math.Min(p, q), Math.Max(p, q));
        if (doz.Hesaplandi) aday.OturmaMm = doz.ToplamOturmaM * 1000;
    }

    /// <summary>Seçilen aday modele uygulanır: kazık tipi/çap/boy, yerleşim kuralı ve
    /// kazık listesi yazılır, senaryo kapsama göre ayarlanır; yapılanlar not olarak döner.</summary>
    public static List<string> Uygula(KazikProjeModeli m, SihirbazAdayi a, TasarimSihirbaziGirdisi g)
    {
        var notlar = new List<string>();
        m.Kazik.Tip = a.Tip;
        m.Kazik.CapM = a.CapM;
        m.Kazik.AltKotM = m.Kazik.UstKotM - a.BoyM;
        var kural = m.Kural;
        kural.Aktif = true;
        kural.CapM = a.CapM;
        kural.BoyM = 0;
        kural.EkKenarPayiM = Math.Max(0, g.EkKenarPayiM);
        kural.EnAzNetAciklikM = Math.Max(0, (Math.Max(2.5, g.EnAzSd) - 1) * a.CapM);
        var secenek = a.Secenek;
        if (secenek != null)
        {
            KazikYerlesimSihirbazi.Uygula(kural, secenek, KazikDayanagi.SolAlt);
        }
        if (a.Kaziklar.Count > 0)
        {
            // Piles are copied one by one so the model does not share objects with the candidate.
            m.Kaziklar = a.Kaziklar.Select(z => z.Kopyala()).ToList();
        }
        else
        {
            // Without stored piles, the layout is regenerated from the updated rule.
            var uret = KazikYerlesim.Uret(kural, m.Alan);
            foreach (var z in uret.Kaziklar) { z.CapM = a.CapM; z.BoyM = 0; }
            m.Kaziklar = uret.Kaziklar;
        }
        m.NumaralariTazele();
        if (a.PerdeKazigi > 0)
        {
            notlar.Add(OrtakDil.K("Perde/ayak izi {0} kazık alanı kaplıyor — kökten köşeden parkura alındı (alanın dış çizgisinden taşmaz)", a.PerdeKazigi));
        }
        if (g.Bosluklar.Count > 0)
        {
            notlar.Add(OrtakDil.K("{0} temel boşluğu dışına kalanlar yerleşim sonrası silinmek (1,5 m'lik temel eksik altı desen)", g.Bosluklar.Count));
        }
        var once = m.Senaryo;
        // Full scope picks the kinematic seismic scenario when envelope records exist, else the
        // estimated seismic one; any other scope becomes conventional.
        if (g.Kapsam == SihirbazKapsami.Tam)
            m.Senaryo = m.ZarfKayitlari.Count > 0 ? KazikSenaryo.DepremliKinematik : KazikSenaryo.KestirimliDeprem;
        else
            m.Senaryo = KazikSenaryo.Konvansiyonel;
        // A scenario change is reported because existing results were made under the old scenario.
        if (m.Senaryo != once)
        {
            notlar.Add(OrtakDil.K("Kapsam {0}'den {1}'e — mevcut statik/döşeme hesapları geçersiz (yeniden üretilmeli)", SenaryoAdi(once), SenaryoAdi(m.Senaryo)));
        }
        // The input copy carries the applied summary so the model records what was applied.
        var izi = g.Kopyala();
        izi.UygulananOzet = a.Ozet;
        m.Sihirbaz = izi;
        notlar.Add(OrtakDil.K("Kazık metrajı yeniden üretildi: {0}", a.Ozet));
        notlar.Add(OrtakDil.K("{0} aday kazık — {1} m × {2} m aralık", m.Kaziklar.Count, kural.AralikXM, kural.AralikYM));
        if (g.Kapsam == default(SihirbazKapsami))
        {
            notlar.Add(OrtakDil.K("Konvansiyonel kapsam seçildi: deprem kombinasyonları tasarıma katılmadı"));
        }
        return notlar;
    }

    private static string SenaryoAdi(KazikSenaryo senaryo)
    {
        // Maps scenarios to display text; any value not listed is shown as conventional.
        string ad = senaryo switch
        {
            KazikSenaryo.DepremliKinematik => "Depremli kinematik",
            KazikSenaryo.KestirimliDeprem => "Kestirimli deprem",
            _ => "Konvansiyonel"
        };
        return OrtakDil.Metin(ad);
    }

    /// <summary>
    /// Raft weight is pressure times plan area, placed at the plan centroid. Pressure is thickness
    /// × concrete unit weight plus an extra kPa. Example: t=1 m, 25 kN/m³, extra 0, area 400 m²
    /// gives 25 kPa and 10000 kN. Returns zero weight when excluded or when there is no area.
    /// </summary>
    private static OzAgirlik OzAgirlikHesapla(KazikProjeModeli model, TasarimSihirbaziGirdisi girdi, List<string> notlar)
    {
        if (!girdi.OzAgirlikDahil || !model.Alan.Var)
        {
            return new OzAgirlik(0, 0, 0);
        }
        double basinc = Math.Max(0, model.RadyeKalinlikM) * model.Ayarlar.BetonBirimAgirligiKnM3 + CiftTemelUstTemel.AltPlagaEkKpa(model);
        double alan = model.Alan.AlanM2;
        var (x, y) = AlanMerkezi(model.Alan.Koseler);
        double toplam = basinc * alan;
        notlar.Add(OrtakDil.K("Radye öz ağırlığı: t = {0:F2} m → {1:F1} kPa × {2:F1} m² = {3:F0} kN", model.RadyeKalinlikM, basinc, alan, toplam));
        return new OzAgirlik(toplam, x, y);
    }

    /// <summary>
    /// Self-weight factor comes from the combination name. In non-KipB mode with SdsG &gt; 0, names
    /// containing "+E" add 0.2·SdsG and names containing "-E" subtract it. Example: base 1.0, SdsG
    /// 0.8 on "+E" gives 1.16.
    /// </summary>
    private static double OzAgirlikKatsayisi(KombinasyonKaydi kombinasyon, KazikProjeModeli model)
    {
        double katsayi = GKatsayisi.Katsayi(kombinasyon.Ad);
        if (!model.KipB && model.YapiYukleri.SdsG > 1e-9)
        {
            if (kombinasyon.Ad.Contains("+E", StringComparison.Ordinal))
            {
                katsayi += 0.2 * model.YapiYukleri.SdsG;
            }
            else if (kombinasyon.Ad.Contains("-E", StringComparison.Ordinal))
            {
                katsayi -= 0.2 * model.YapiYukleri.SdsG;
            }
        }
        return katsayi;
    }

    /// <summary>
    /// Adds a point load to a resultant and moves the application point to the force-weighted
    /// average. Example: 1000 kN at x=5 plus 500 kN at x=8 gives 1500 kN at x=6. Moments and shears
    /// pass through unchanged.
    /// </summary>
    private static YapiYuku YukEkle(YapiYuku yuk, double ekKn, double ekX, double ekY, double varsayilanX, double varsayilanY)
    {
        if (Math.Abs(ekKn) < 1e-9) return yuk;
        double eo = double.IsNaN(yuk.UygulamaX) ? varsayilanX : yuk.UygulamaX;
        double ep = double.IsNaN(yuk.UygulamaY) ? varsayilanY : yuk.UygulamaY;
        double ff = yuk.VKn + ekKn;
        return new YapiYuku
        {
            VKn = ff, MxKnM = yuk.MxKnM, MyKnM = yuk.MyKnM, HxKn = yuk.HxKn, HyKn = yuk.HyKn, TKnM = yuk.TKnM,
            UygulamaX = Math.Abs(ff) > 1e-9 ? (yuk.VKn * eo + ekKn * ekX) / ff : varsayilanX,
            UygulamaY = Math.Abs(ff) > 1e-9 ? (yuk.VKn * ep + ekKn * ekY) / ff : varsayilanY
        };
    }

    /// <summary>
    /// Polygon centroid by the shoelace sums. alan2 is twice the signed area, and the centroid is
    /// Σ/(3·alan2). Example: the square (0,0)–(2,2) gives alan2=8, sx=24 and the centroid (1,1). A
    /// degenerate polygon falls back to the vertex average.
    /// </summary>
    private static (double X, double Y) AlanMerkezi(IReadOnlyList<Nk> koseler)
    {
        double alan2 = 0, sx = 0, sy = 0;
        for (int i = 0; i < koseler.Count; i++)
        {
            var k = koseler[i];
            var l = koseler[(i + 1) % koseler.Count];
            double c = k.X * l.Y - l.X * k.Y;
            alan2 += c;
            sx += (k.X + l.X) * c;
            sy += (k.Y + l.Y) * c;
        }
        if (Math.Abs(alan2) < 1e-12)
        {
            return (koseler.Average(n => n.X), koseler.Average(n => n.Y));
        }
        return (sx / (3 * alan2), sy / (3 * alan2));
    }

    /// <summary>Perde elemanlarının eksen doğruları: dört köşeli ayak izinde uzun
    /// kenara paralel orta çizgi, ayak izi yoksa uzun boyut doğrultusunda eksen.</summary>
    internal static List<(Nk, Nk)> PerdeEksenleri(KazikProjeModeli model, List<string> notlar)
    {
        var eksenler = new List<(Nk, Nk)>();
        int atlanan = 0;
        foreach (var e in model.UstYapiElemanlari.Where(e => e.Tip == ElemanTipi.Perde))
        {
            // Footprints with more than four corners are counted and skipped, then reported in a
            // note.
            if (e.AyakIzi != null && e.AyakIzi.Count > 4)
            {
                atlanan++;
                continue;
            }
            var iz = e.AyakIzi;
            if (iz != null && iz.Count == 4)
            {
                var n = iz.Select(p => new Nk(p.X, p.Y)).ToList();
                double d01 = n[0].Uzaklik(n[1]);
                double d12 = n[1].Uzaklik(n[2]);
                Nk a, b, c, d;
                // Takes the longer of the first two edges as the wall direction and pairs it with
                // the opposite edge, which assumes the corners are listed in order around the
                // footprint. Example: (0,0),(4,0),(4,0.3),(0,0.3) gives the axis
                // (0,0.15)–(4,0.15).
                if (d01 >= d12)
                {
                    a = n[0]; b = n[1]; c = n[3]; d = n[2];
                }
                else
                {
                    a = n[1]; b = n[2]; c = n[0]; d = n[3];
                }
                eksenler.Add((new Nk((a.X + c.X) / 2, (a.Y + c.Y) / 2), new Nk((b.X + d.X) / 2, (b.Y + d.Y) / 2)));
            }
            else if (e.BxM >= e.ByM)
            {
                eksenler.Add((new Nk(e.XM - e.BxM / 2, e.YM), new Nk(e.XM + e.BxM / 2, e.YM)));
            }
            else
            {
                eksenler.Add((new Nk(e.XM, e.YM - e.ByM / 2), new Nk(e.XM, e.YM + e.ByM / 2)));
            }
        }
        if (notlar != null && eksenler.Count > 0)
        {
            notlar.Add(OrtakDil.K("{0} perde ekseni boyunca perde altı kazık sırası yerleştirilir", eksenler.Count));
        }
        if (notlar != null && atlanan > 0)
        {
            notlar.Add(OrtakDil.K("Dörtten fazla köşeli {0} perde ayak izi perde altı sırasına alınmadı", atlanan));
        }
        return eksenler;
    }

    /// <summary>Boşluklara düşen kazıkları eler, perde eksenleri boyunca kazık sırası ekler
    /// ve bu sıraya en az aralıktan yakın ızgara kazıklarını çıkarır.</summary>
    internal static (List<KazikYeri> Kaziklar, int PerdeKazigi, int BosluktanElenen) YerlesimDuzelt(List<KazikYeri> kaziklar,
        KazikProjeModeli model, TasarimSihirbaziGirdisi girdi, double capM, double enAzAralikM, double perdeAralikM,
        IReadOnlyList<Nk> alan, List<(Nk, Nk)> perdeler)
    {
        // A pile is inside a void if its centre lies within the void grown by the pile radius plus
        // the extra edge margin.
        double bosPay = capM / 2 + Math.Max(0, girdi.EkKenarPayiM);
        bool BoslukIcinde(double x, double y) => girdi.Bosluklar.Any(bosluk => bosluk.Icinde(x, y, bosPay));
        var kalan = kaziklar.Where(z => !BoslukIcinde(z.X, z.Y)).ToList();
        int elenen = kaziklar.Count - kalan.Count;
        var perdeKaziklari = new List<KazikYeri>();
        foreach (var (bas, son) in perdeler)
        {
            double uzunluk = bas.Uzaklik(son);
            // End offset is half a diameter, capped at half the length. Example: L=6, d=0.6,
            // spacing 2.0 gives net 5.4, 4 piles, at 0.3, 2.1, 3.9 and 5.7 m.
            double uc = Math.Min(uzunluk / 2, capM / 2);
            double net = Math.Max(0, uzunluk - 2 * uc);
            // A wall shorter than the minimum spacing gets one pile at its midpoint.
            int adet = net < enAzAralikM ? 1 : (int)Math.Ceiling(net / Math.Max(enAzAralikM, perdeAralikM) - 1e-9) + 1;
            for (int x = 0; x < adet; x++)
            {
                double t = adet == 1 ? 0.5 : (uc + net * x / (adet - 1)) / Math.Max(1e-9, uzunluk);
                double px = bas.X + (son.X - bas.X) * t;
                double py = bas.Y + (son.Y - bas.Y) * t;
                var nokta = new Nk(px, py);
                // Fewer than three plan corners means no containment test is done.
                if (alan.Count < 3 || Geometri.Iceride(nokta, alan))
                {
                    // Wall piles also keep the minimum spacing from wall piles of earlier walls.
                    if (!BoslukIcinde(px, py) && !perdeKaziklari.Any(z => z.Nokta.Uzaklik(nokta) < enAzAralikM - 1e-6))
                    {
                        perdeKaziklari.Add(new KazikYeri { X = px, Y = py, CapM = capM, ElleTasindi = true });
                    }
                }
            }
        }
        if (perdeKaziklari.Count > 0)
        {
            // Grid piles closer than the minimum spacing to any wall pile are removed, so the wall
            // rows take their place.
            kalan = kalan.Where(z => perdeKaziklari.All(p => p.Nokta.Uzaklik(z.Nokta) >= enAzAralikM - 1e-6)).ToList();
        }
        kalan.AddRange(perdeKaziklari);
        // Renumbered from 1, grid piles first, then wall piles.
        for (int i = 0; i < kalan.Count; i++)
        {
            kalan[i].No = i + 1;
        }
        return (kalan, perdeKaziklari.Count, elenen);
    }

    /// <summary>
    /// Sets the pile properties on the working copy again, because the copy holds the last swept
    /// candidate's values. It solves one pile under peak shear with an averaged p-multiplier and
    /// fails the candidate on non-convergence or excess head displacement. A candidate with no
    /// shear passes at zero.
    /// </summary>
    private static bool YatayKontrol(KazikProjeModeli model, SihirbazAdayi aday, TasarimSihirbaziGirdisi girdi)
    {
        if (aday.HMaksKn <= 1e-6)
        {
            aday.YatayYMm = 0;
            aday.YatayMomentKnM = 0;
            return true;
        }
        model.Kazik.Tip = aday.Tip;
        model.Kazik.CapM = aday.CapM;
        model.Kazik.AltKotM = model.Kazik.UstKotM - aday.BoyM;
        var proje = model.HesapProjesi();
        // Spacing ratio uses only directions with more than one pile and is at least 1. Example:
        // NX=4 at 1.8 m, NY=1, d=0.6 gives 3.
        double aralikOrani = Math.Max(1, Math.Min(aday.NX > 1 ? aday.AralikXM : 99, aday.NY > 1 ? aday.AralikYM : 99) / aday.CapM);
        int satir = Math.Max(1, Math.Max(aday.NX, aday.NY));
        // p-multiplier averaged over rows 1..max(NX, NY).
        double pCarpani = Enumerable.Range(1, satir).Average(r => PCarpani.Satir(r, aralikOrani, null));
        var yanal = YanalYukCozucu.Coz(proje, aday.HMaksKn, 0, null, pCarpani, 0, Math.Max(0, aday.NMaksKn));
        if (!yanal.Hesaplandi)
        {
            aday.Gecer = false;
            aday.Not = OrtakDil.K("Yatay yük çözümü yakınsamadı — aday elendi");
            return false;
        }
        // Head displacement is converted from m to mm and its absolute value stored.
        aday.YatayYMm = Math.Abs(yanal.Y0M) * 1000;
        aday.YatayMomentKnM = Math.Abs(yanal.MaksMomentKnM);
        if (girdi.IzinYatayMm > 1e-9 && aday.YatayYMm > girdi.IzinYatayMm + 1e-9)
        {
            aday.Gecer = false;
            aday.Not = OrtakDil.K("Yatay yerdeğiştirme {0:F1} mm > izin {1} mm (H = {2:F0} kN)", aday.YatayYMm, girdi.IzinYatayMm, aday.HMaksKn);
            return false;
        }
        return true;
    }

    /// <summary>Rapor için sihirbazın statik kapsamını anlatan paragraf.</summary>
    public static string StatikKapsamParagrafi() =>
        OrtakDil.K("Sihirbaz, kazık tipi/çap/boy adaylarının düşey kapasitesini hesaplar, seçilen yerleşim desenine tüm kombinasyonları temel öz ağırlığıyla birlikte dağıtır ve en yüklü kazığın kullanımını sınırla karşılaştırır; isteğe bağlı olarak grup kapasitesi, grup oturması ve yatay yük tahkiki yapar. Deprem kombinasyonlarında sürüklemesiz kapasite kullanılır; çekme yalnız çekme alabilen tiplerde kabul edilir.");

    /// <summary>
    /// Ratio to a minimum; a non-positive or NaN minimum yields 1, so that measure cannot distort
    /// the Dengeli score.
    /// </summary>
    internal static double Oran(double deger, double enAz)
    {
        if (!(enAz > 1e-9)) return 1;
        return deger / enAz;
    }

    /// <summary>
    /// One load case: Deprem selects the capacity without downdrag, and Servis records are used
    /// only for settlement.
    /// </summary>
    internal sealed record KombinasyonKaydi(string Ad, YapiYuku Yuk, bool Deprem, bool Servis);

    /// <summary>Temel öz ağırlığı (kN) ve plan alanının ağırlık merkezi.</summary>
    internal sealed record OzAgirlik(double ToplamKn, double X, double Y);
}
