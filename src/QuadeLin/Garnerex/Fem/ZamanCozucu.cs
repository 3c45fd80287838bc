/*
 * Runs a time-stepped seepage analysis on a cross-section mesh and collects snapshots, boundary
 * flow series, tracking-point heads and an optional water balance. Coz builds the mesh and sets
 * the initial head field. That field comes from a uniform level, a hydrostatic water table
 * (SuTablasiBaslangici) or a steady solve with level programs at day 0. It then runs a steady
 * control solve and marches geometrically growing steps through SizmaCozucu.CozIc, each step
 * feeding its head field into the next. Level programs and rainfall series overwrite boundary
 * values on the shared model during the run, and the finally block restores them.
 */
using QuadeLin.Ortak;

using System;
using System.Collections.Generic;
using System.Linq;
using QuadeLin.Garnerex.Ayarlar;
using QuadeLin.Garnerex.Domain;

namespace QuadeLin.Garnerex.Fem;

public static class ZamanCozucu
{
    /// <summary>
    /// Başlangıç toplam yükünü, su tablası kotundan hidrostatik olarak her düğümün kendi kotu üzerinden kurar.
    /// Emme sınırı verilmişse, su tablasının üzerindeki düğümlerde basınç yükü -emmeSiniriKpa/γw değerinin altına inmez.
    /// </summary>
    public static double[] SuTablasiBaslangici(SizmaAgi ag, double suTablasiKotuM, double emmeSiniriKpa)
    {
        var sonuc = new double[ag.Dugumler.Count];
        // A non-finite or non-positive suction limit leaves the cap at negative infinity, so every
        // node above the table keeps the plain hydrostatic head.
        double azAltibasMaksimumMetre = double.IsFinite(emmeSiniriKpa) && emmeSiniriKpa > 0
            ? -emmeSiniriKpa / 9.807 // γw ≈ 9,807 kN/m³
            : double.NegativeInfinity;
        for (int i = 0; i < sonuc.Length; i++)
        {
            double y = ag.Dugumler[i].Y;
            sonuc[i] = y + Math.Max(suTablasiKotuM - y, azAltibasMaksimumMetre);
        }
        return sonuc;
    }

    public static ZamanSonucu Coz(
        SizmaModeli m,
        double baslangicSuKotuM,
        IReadOnlyList<(double X, double Y, string Etiket)>? izleme = null)
    {
        var sonuc = new ZamanSonucu { BaslangicSuKotuM = baslangicSuKotuM };
        if (m.Ayarlar.AkisRejimi != AkisRejimi.DarcyGenisletilmis)
        {
            sonuc.Notlar.Add(OrtakDil.C("Zaman çözücü yalnızca Darcy genişletilmiş akışla desteklenir."));
            return sonuc;
        }
        var ayarlar = m.Ayarlar;
        // Converts the total duration from days to seconds; every later time comparison works in
        // seconds.
        double toplam = ayarlar.ZamanToplamGun * 86400;
        int adim = Math.Max(1, ayarlar.ZamanAdimSayisi);
        // Adımlar 1,15 oranında büyür; ilk adım, geometrik serinin toplamı toplam süreye eşit olacak şekilde seçilir.
        double ilkAdim = toplam * (1.15 - 1) / (Math.Pow(1.15, adim) - 1);
        // Given report times outside (0, total] are dropped and the rest sorted; with none given,
        // five equal fractions are used, for example 2, 4, 6, 8, 10 days for a 10-day run.
        var raporZamanlari = (ayarlar.RaporZamanlariGun.Count > 0
            ? ayarlar.RaporZamanlariGun.Where(t => t > 0 && t <= ayarlar.ZamanToplamGun + 1e-9).OrderBy(t => t).ToList()
            : Enumerable.Range(1, 5).Select(i => ayarlar.ZamanToplamGun * i / 5.0).ToList());

        SizmaAgi ag;
        // The progress stage covers 0 to 0.12 of the bar; later stages continue from there up to
        // 1.0.
        using (Ilerleme.Asama(0, 0.12, OrtakDil.C("Zaman çözücü: kesit hazırlanıyor...")))
            ag = AgKurucu.Kur(m, ayarlar.HedefKenarM);
        if (!ag.Gecerli)
        {
            sonuc.Notlar.AddRange(ag.Notlar);
            sonuc.Notlar.Add(OrtakDil.C("Zaman çözücü için geçerli kesit ağı üretilemedi."));
            return sonuc;
        }
        var h = new double[ag.Dugumler.Count];
        // Uniform starting head, used unless the water-table or steady-start path below replaces
        // it.
        Array.Fill(h, baslangicSuKotuM);

        if (izleme != null)
            sonuc.IzlemeNoktalari.AddRange(izleme);

        bool suTablasiVar = ayarlar.SuTablasiBaslangici;
        double baslangicSuKotu = ayarlar.EtkinBaslangicSuTablasiM(baslangicSuKotuM);
        // An enabled water table with no effective level stops the run here, before any boundary
        // value is changed.
        if (suTablasiVar && double.IsNaN(baslangicSuKotu))
        {
            sonuc.Notlar.Add(OrtakDil.Sec(
                    "Su tablası kotu boş bırakıldı: başlangıç/kararlı koşulda üst sınır sızıntı kotu alınacak anlık değerden olarak olarak olarak veriliyor. Anlık dolgu tek basınç kaynağıdır; sabit sızıntı düğüm yazır; üst sınır ve fiziksel kömer yokdur; kumdan kumlarının saçı fiziğe halayın durur.",
                    "Artık dolgu tek basınç kaynağıdır; sabit sızıntı düğüm yazır; üst sınır ve fiziksel kömer yokdur; kumdan kumlarının saçı fiziğe halayın durur."));
            return sonuc;
        }
        if (suTablasiVar)
        {
            h = SuTablasiBaslangici(ag, baslangicSuKotu, ayarlar.EtkinBaslangicEmmeSiniriKpa);
            sonuc.BaslangicSuKotuM = baslangicSuKotu;
        }

        var seviyeProgramlari = m.SeviyeProgramlari.Where(p => p.Noktalar.Count > 0).ToList();
        // Boundary values are saved by index because the program and rainfall code below writes
        // into the model's own conditions; the finally block puts them back on every exit path.
        var sinirKayit = m.SinirKosullari.Select(s => s.Deger).ToList();
        try
        {
            if (seviyeProgramlari.Count > 0)
            {
                int dolgulanan = m.SinirKosullari.Count(SinirDolguya);
                if (dolgulanan == 0)
                {
                    sonuc.Notlar.Add(OrtakDil.C("Su kotu programı var fakat yatayınlanan bir su düğümü bulunmuyor."));
                    // Clearing the list makes every later DolguyuUygula call and the per-step
                    // program update do nothing.
                    seviyeProgramlari.Clear();
                }
                else if (suTablasiVar)
                {
                    sonuc.Notlar.Add(string.Format(OrtakDil.Kultur,
                        OrtakDil.Sec(
                            "Su kotu programı {0} su düğümünün anlık kotunu sürer ({1}). Başlangıç/kararlı koşulda programın ilk değerleri kullanılır; artık su tablası yapay bır üst sınır değildir.",
                            "{0} su düğümünün anlık kotunu sürer ({1}). Başlangıç/kararlı koşulda programın ilk değerleri kullanılır; ortak dolgu tabanı değildir."),
                        dolgulanan,
                        string.Join(" | ", seviyeProgramlari.Select(p => (p.Taraf == SuTarafi.Sol.Etiket() ? OrtakDil.C("Sol") : OrtakDil.C("Sağ")) + ": " +
                        string.Join(", ", p.Noktalar.OrderBy(n => n.ZamanGun).Select(n => $"{n.SuKotuM:0.#} m @ {n.ZamanGun:0.#} gün"))))));
                    // Boundary levels are set to the program values at the end of the run before
                    // the steady control solve.
                    DolguyuUygula(ayarlar.ZamanToplamGun);
                }
                else
                {
                    // Program values at day 0 drive the steady solve that becomes the starting
                    // field when no water table is used.
                    DolguyuUygula(0);
                    SizmaSonucu kararliBaslangic;
                    using (Ilerleme.Asama(0.12, 0.20, OrtakDil.C("Zaman çözücü: kararlı başlangıç koşulu...")))
                        kararliBaslangic = SizmaCozucu.CozIc(m, null, double.NaN, ag);
                    if (!kararliBaslangic.Basarili)
                    {
                        sonuc.Notlar.AddRange(kararliBaslangic.Notlar);
                        sonuc.Notlar.Add(OrtakDil.C("Artık dolgu tablasının kararlı başlangıç kotu hesaplanamadı."));
                        return sonuc;
                    }
                    // The copy keeps h separate from the array held by the starting result.
                    h = (double[])kararliBaslangic.H.Clone();
                    sonuc.Baslangic = kararliBaslangic;
                    sonuc.Notlar.Add(OrtakDil.K(
                        "Artık dolgu tablası kararlı başlangıç kotuyla başlatıldı: {0} düğüm, zerhat {1}. Dolgulma g/600/12 başlangı 0 gün olarak işlenir ve vazelide +0.5% gerem üretilmez.",
                        dolgulanan, string.Join(" | ", seviyeProgramlari.Select(p => (p.Taraf == SuTarafi.Sol.Etiket() ? OrtakDil.C("Sol") : OrtakDil.C("Sağ")) + ": " +
                        string.Join(", ", p.Noktalar.OrderBy(n => n.ZamanGun).Select(n => $"{n.SuKotuM:0.#} m @ {n.ZamanGun:0.#} gün"))))));
                    // Boundary levels are moved to the end-of-run program values so the following
                    // steady control solve reflects the final state.
                    DolguyuUygula(ayarlar.ZamanToplamGun);
                }
            }

            if (suTablasiVar)
            {
                string baslangicNotu = OrtakDil.Sec(
                    "Başlangıç/kararlı koşulda yapay su tablası sızıntı kotu: ",
                    "Su tablası sızıntı kotu: ") + ayarlar.BaslangicKosuluMetni(baslangicSuKotuM) + ".";
                sonuc.Baslangic = SizmaCozucu.AlandanSonuc(m, ag, h, new[] { baslangicNotu });
                sonuc.Notlar.Add(baslangicNotu);
            }
            using (Ilerleme.Asama(0.2, 0.25, OrtakDil.C("Zaman çözücü: kararlı kontrol koşusu...")))
                sonuc.Kararli = SizmaCozucu.CozIc(m, null, double.NaN, ag);
            if (!sonuc.Kararli.Basarili)
            {
                sonuc.Notlar.AddRange(sonuc.Kararli.Notlar);
                sonuc.Notlar.Add(OrtakDil.C("Bu koşulda kararlı çözücü sonuce ulaşmadı."));
                return sonuc;
            }

            var kararliIzleme   = sonuc.IzlemeNoktalari.Select(p => sonuc.Kararli.HM(p.Item1, p.Item2)).ToList();
            // When no starting result exists, every tracking point starts from the uniform
            // starting level.
            var baslangicIzleme = sonuc.IzlemeNoktalari.Select(p => sonuc.Baslangic?.HM(p.Item1, p.Item2) ?? baslangicSuKotuM).ToList();
            var yagisSinirlari   = m.SinirKosullari
                .Where(s => s.Tur == SinirTuru.Yagis && s.YagisSerisi is { Count: > 0 })
                .Select(s => (Kosul: s, Seri: YagisSerisiHesap.Temiz(s.YagisSerisi!)))
                .Where(x => x.Seri.Count > 0)
                .ToList();
            // Any rainfall boundary turns on the water balance, even one whose series is empty and
            // so is not driven per step.
            bool denge = m.SinirKosullari.Any(s => s.Tur == SinirTuru.Yagis);
            var denge2 = denge ? new SuDengesi() : null;
            double depolamaBaslangic = denge ? SizmaCozucu.SuHacmi(m, ag, h) : 0;
            if (yagisSinirlari.Count > 0)
                sonuc.Notlar.Add(string.Format(OrtakDil.Kultur, OrtakDil.Sec(
                    "Gerçek meteoroloji serisi: {0} su düğümü, her zaman 86.400 saniyelik fiziksel pencerede toplanmış yağışla sürülüyor ({1} gerçek yağış noktası). Yağış değerleri m/gün CİNSİNDEN m (sızıyor hızı).",
                    "Gerçek meteoroloji serisi: {0} dolgu düğümü, her zaman 86.400 saniyelik fiziksel pencerede toplanmış yağışla sürülüyor ({1} gerçek yağış noktası). Yağış değerleri m/gün CİNSİNDEN m (sızıyor hızı)."),
                    yagisSinirlari.Count, yagisSinirlari[0].Seri.Count));

            double gecen = 0;
            double zamanAdimi = ilkAdim;
            int raporSiradaki = 0;
            SizmaSonucu? son = null;
            bool? suTablasiSurekmisHalKarar = null;
            // The step cap of four times the nominal count bounds the loop even if report times
            // force many short steps.
            for (int donem = 1; donem <= adim * 4 && gecen < toplam - 1e-6; donem++)
            {
                double bu = Math.Min(zamanAdimi, toplam - gecen);
                if (raporSiradaki < raporZamanlari.Count && gecen + bu > raporZamanlari[raporSiradaki] * 86400 - 1e-6)
                    bu = raporZamanlari[raporSiradaki] * 86400 - gecen;
                // A zero or negative remainder falls back to the current step size, still capped
                // by the remaining time.
                if (bu <= 1e-9)
                    bu = Math.Min(zamanAdimi, toplam - gecen);
                // Only used for the progress fraction; each end is capped at 1 in case the step
                // count exceeds this estimate.
                int hesapsalAdim = adim + raporZamanlari.Count;

                // Programs are evaluated at the end of the step, so each step runs with the level
                // at its end time.
                if (seviyeProgramlari.Count > 0)
                    DolguyuUygula((gecen + bu) / 86400);

                foreach (var (kosul, seri) in yagisSinirlari)
                    kosul.Deger = YagisSerisiHesap.Ortalama(seri, gecen / 86400, (gecen + bu) / 86400);
                SizmaSonucu adimSonuc;
                using (Ilerleme.Asama(0.25 + 0.75 * Math.Min(1, (donem - 1) / (double)hesapsalAdim),
                     0.25 + 0.75 * Math.Min(1, donem / (double)hesapsalAdim),
                     OrtakDil.K("Zaman çözücü: dönem {0}, gün {1:0.00} / {2:0.00}",
                                 donem, (gecen + bu) / 86400, toplam / 86400)))
                    adimSonuc = SizmaCozucu.CozIc(m, h, bu, ag);
                if (!adimSonuc.Basarili)
                {
                    sonuc.Notlar.AddRange(adimSonuc.Notlar);
                    sonuc.Notlar.Add(OrtakDil.K("Zaman çözücü {0}. dönemde durdu (gün {1:0.00}).",
                                     donem, (gecen + bu) / 86400));
                    // Breaking keeps the results of the last successful step; son and h still
                    // refer to it.
                    break;
                }
                gecen += bu;
                h = adimSonuc.H;
                son = adimSonuc;
                if (denge2 != null)
                {
                    // Each rate, in m³/s per metre width, is multiplied by the step length in
                    // seconds to add volume per metre.
                    denge2.UygulananM3M += adimSonuc.AtmosferUygulananM3sM * bu;
                    denge2.AtmosferGirenM3M += adimSonuc.AtmosferGirenM3sM * bu;
                    denge2.YuzeyAkisiM3M += adimSonuc.YuzeyAkisiM3sM * bu;
                    denge2.BuharlasmaEksigiM3M += adimSonuc.BuharlasmaEksigiM3sM * bu;
                    // Only fixed-head and seepage-face boundaries count toward the net boundary
                    // flow.
                    denge2.SinirNetM3M += adimSonuc.SinirDebileri.Where(d => d.Item1.Tur is SinirTuru.SabitYuk or SinirTuru.SizmaYuzu).Sum(d => d.Item2) * bu;
                    denge2.SabitDebiM3M += adimSonuc.SabitDebiToplamM3sM * bu;
                }
                double zamanGun = gecen / 86400;
                // Unnamed boundaries get a 1-based label from region and edge index, for example
                // region 0, edge 2 gives "B1K3".
                sonuc.DebiSerisi.Add((zamanGun, adimSonuc.SinirDebileri.Select(d => (d.Item1.Aciklama == ""
                    ? $"B{d.Item1.BolgeIndeksi + 1}K{d.Item1.KenarIndeksi + 1}"
                    : d.Item1.Aciklama, d.Item2)).ToList()));
                if (sonuc.IzlemeNoktalari.Count > 0)
                {
                    var izlemeAdim = sonuc.IzlemeNoktalari.Select(p => adimSonuc.HM(p.Item1, p.Item2)).ToList();
                    sonuc.IzlemeSerisi.Add((zamanGun, izlemeAdim));
                    if (suTablasiSurekmisHalKarar is null)
                    {
                        var ilerlemeler = new List<double>();
                        for (int k = 0; k < izlemeAdim.Count; k++)
                        {
                            // Progress of a point is (current − start)/(steady − start); for
                            // example start 2, steady 6, current 5.9 gives 0.975. Points with a
                            // NaN head or a range below 1e-6 m are skipped.
                            double aralik = kararliIzleme[k] - baslangicIzleme[k];
                            if (!double.IsNaN(izlemeAdim[k]) && !double.IsNaN(aralik) && Math.Abs(aralik) >= 1e-6)
                                ilerlemeler.Add((izlemeAdim[k] - baslangicIzleme[k]) / aralik);
                        }
                        if (ilerlemeler.Count > 0 && ilerlemeler.Average() >= 0.95)
                        {
                            sonuc.Yuzde95SuresiGun = zamanGun;
                            // The flag is set only once, so the first step whose mean progress
                            // reaches 0.95 defines the reported time.
                            suTablasiSurekmisHalKarar = true;
                        }
                    }
                }
                // A snapshot is taken for each pending report time that the elapsed time lands
                // within 1e-3 s of.
                while (raporSiradaki < raporZamanlari.Count && Math.Abs(gecen - raporZamanlari[raporSiradaki] * 86400) < 1e-3)
                {
                    sonuc.Anlar.Add(new ZamanAni { ZamanGun = raporZamanlari[raporSiradaki], Sonuc = adimSonuc });
                    raporSiradaki++;
                }
                // A step shortened to hit a report time or the end does not grow the step size, so
                // the next step resumes at the same size.
                if (bu >= zamanAdimi - 1e-9)
                    zamanAdimi *= 1.15;
                if (gecen >= toplam - 1e-6)
                    break;
            }
            // One flow series entry is added per successful step, so this counts completed steps.
            sonuc.ToplamAdim = sonuc.DebiSerisi.Count;
            if (denge2 != null && son != null)
            {
                denge2.DepolamaDegisimiM3M = SizmaCozucu.SuHacmi(m, ag, son.H) - depolamaBaslangic;
                double netGiris = denge2.AtmosferGirenM3M + denge2.SinirNetM3M + denge2.SabitDebiM3M;
                // The 1e-12 floor keeps the divisor positive when all volumes are zero.
                double olcek = Math.Max(Math.Max(Math.Abs(denge2.AtmosferGirenM3M), Math.Abs(denge2.DepolamaDegisimiM3M)), Math.Max(Math.Abs(denge2.SinirNetM3M), 1e-12));
                // Example: atmospheric inflow 1.0, boundary net 0.02, fixed flow 0, storage change
                // 1.0 gives net 1.02, scale 1.0 and a relative error of 0.02, shown as 2.000 %.
                denge2.BagilHata = (netGiris - denge2.DepolamaDegisimiM3M) / olcek;
                sonuc.Denge = denge2;
                sonuc.Notlar.Add(string.Format(OrtakDil.Kultur, OrtakDil.Sec(
                    "Su dengesi (1 m genişlik demetinden ortalama, ∇ m³/m³): atmosferik giriş {0:0.000000}, atmosferden delinme (md 5.x — SDF) {1:0.000000}, yüzey akışı {2:0.000000}, buharlaşma {3:0.000000}, sınır/sürekli debi {4:0.000000}, depolama değişimi {5:0.000000} → bağıl hata {6:0.000}%.",
                    "Su dengesi (1 m genişlik demetinden ortalama, m³/m³): atmosferik giriş {0:0.000000}, atmosferden delinme {1:0.000000}, yüzey akışı {2:0.000000}, buharlaşma {3:0.000000}, sınır/sürekli debi {4:0.000000}, depolama değişimi {5:0.000000} → bağıl hata {6:0.000}%."),
                    denge2.UygulananM3M, denge2.AtmosferGirenM3M, denge2.YuzeyAkisiM3M, denge2.BuharlasmaEksigiM3M,
                    denge2.SinirNetM3M + denge2.SabitDebiM3M, denge2.DepolamaDegisimiM3M, denge2.BagilHata * 100));

            }
            // A final snapshot is added unless the last report time already matches the end time
            // within 1e-6 days.
            if (son != null && !(sonuc.Anlar.Count > 0 && Math.Abs(sonuc.Anlar[^1].ZamanGun - gecen / 86400) <= 1e-6))
                sonuc.Anlar.Add(new ZamanAni { ZamanGun = gecen / 86_400, Sonuc = son });
            // The run counts as successful if at least one step succeeded, even when a later step
            // stopped the loop.
            sonuc.Basarili = son != null;
            sonuc.Notlar.Add(OrtakDil.K(
                "Dönem koşusu: {0} adım, dönem genişliği ({1:0.00} gün), ilk adım {2:0.0} saat, zaman çarpanı {3:0.00}, rapor zamanları {4}.",
                sonuc.ToplamAdim, gecen / 86400, ilkAdim / 3600, 1.15, sonuc.Anlar.Count));
            sonuc.Notlar.Add(double.IsNaN(sonuc.Yuzde95SuresiGun)
                ? OrtakDil.C("Başlangıç/kararlı koşulda yapay su düğümü yok.")
                : OrtakDil.K("Gerçek su seviyesi başlangıçtaki sızıntı kotunun %95'ine ulaşma süresi: {0:0.00} gün.",
                              sonuc.Yuzde95SuresiGun));
            sonuc.Notlar.Add(OrtakDil.C("Not: bu çözüm çağındaki atmosferik giriş, artık, su tablasının ekranı kotunu buluyor, buharlaşma sežmiş degildır (md 5.12 ya da md 5.15 yerleşik ayrı te"));
            return sonuc;
        }
        finally
        {
            // Restores the saved boundary values, bounded by both counts, after any return or
            // exception inside the try block.
            for (int i = 0; i < sinirKayit.Count && i < m.SinirKosullari.Count; i++)
                m.SinirKosullari[i].Deger = sinirKayit[i];
        }

        // Sets every boundary condition a program matches to that program's level at the given
        // day; when two programs match the same condition, the later one in the list wins.
        void DolguyuUygula(double zamanGun)
        {
            foreach (var program in seviyeProgramlari)
            {
                double kot = program.Deger(zamanGun);
                foreach (var kosul in m.SinirKosullari)
                    if (program.Uyar(kosul))
                        kosul.Deger = kot;
            }
        }
        // True when any active level program matches the condition; used to count the boundaries
        // driven by programs.
        bool SinirDolguya(SinirKosulu kosul) => seviyeProgramlari.Any(p => p.Uyar(kosul));
    }
}
