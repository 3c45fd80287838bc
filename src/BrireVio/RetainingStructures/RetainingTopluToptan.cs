using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using QuadeLin.Ortak;

namespace BrireVio.RetainingStructures;

/// <summary>Toplu toptan göçme koşusunda tek bir duvarın sonucu: durum, (varsa) çözüm
/// sonucu ve hata iletisi.</summary>
public sealed record RetainingTopluToptanSonucu(
    RetainingWallAlternative Duvar,
    RetainingTopluToptanDurum Durum,
    RetainingGlobalStabilityResult? Sonuc,
    string? HataMesaji = null);

/// <summary>Toplu arka-plan toptan göçme koşusunun çekirdeği: hedef seçimi, paralel
/// derece, koşu ve özet tablo.</summary>
public static class RetainingTopluToptanGocme
{
    /// <summary>
    /// Fixed Turkish culture, so factors always use a comma decimal separator, e.g. 1.5 shows as
    /// "1,500", whatever the machine culture.
    /// </summary>
    static readonly CultureInfo Tr = CultureInfo.GetCultureInfo("tr-TR");

    /// <summary>Arka-plan koşusunun en çok kaç duvarı aynı anda çözeceği (paralel
    /// derece): makine çekirdek sayısının bir eksiği (en az 1).</summary>
    public static int ParalelDerece => Math.Max(1, Environment.ProcessorCount - 1);

    /// <summary>Hedef seçimi: zorlanmamışsa, başarılı bir göçme sonucu varsa ve bu sonuç
    /// güncelse (<see cref="DayanmaGirdiDamgasi.ToptanGocmeGuncel"/>) duvar atlanır;
    /// kalanlar hesaplanır.</summary>
    public static Plan Planla(IEnumerable<RetainingWallAlternative> duvarlar,
        RetainingModuleSettings ayar, bool zorla)
    {
        var hesaplanacak = new List<RetainingWallAlternative>();
        var atlanan = new List<RetainingWallAlternative>();
        foreach (var d in duvarlar)
        {
            // A wall is skipped only when it is not forced, it has a successful earlier result,
            // and the input stamp says that result is current. Failed or missing results are
            // always recomputed.
            if (!zorla
                && d.GlobalStability is { Success: true } mevcut
                && DayanmaGirdiDamgasi.ToptanGocmeGuncel(d, ayar))
            {
                atlanan.Add(d);
                continue;
            }
            hesaplanacak.Add(d);
        }
        return new Plan(hesaplanacak, atlanan);
    }

    /// <summary>Zorla seçilmezse hesaplanacak duvarlar (<see cref="Planla"/> üzerinden).</summary>
    public static IReadOnlyList<RetainingWallAlternative> GuncelSonucuOlmayanlar(
        IEnumerable<RetainingWallAlternative> duvarlar, RetainingModuleSettings ayar)
        => Planla(duvarlar, ayar, zorla: false).Hesaplanacak;

    /// <summary>Koşunun hedef planı: <see cref="Hesaplanacak"/> duvarlar çözülür,
    /// <see cref="Atlanan"/> duvarların güncel sonuçları sonuç listesine olduğu gibi taşınır.</summary>
    public sealed record Plan(
        IReadOnlyList<RetainingWallAlternative> Hesaplanacak,
        IReadOnlyList<RetainingWallAlternative> Atlanan);

    /// <summary>Planı yürütür. Hedefler en çok <paramref name="paralelDerece"/> eşzamanlı
    /// işçiyle çözülür (verilmezse <see cref="ParalelDerece"/>); tek hedef ya da derece ≤ 1
    /// ise çağıran iş parçacığında sırayla çözülür. İptal istendiğinde henüz başlamamış
    /// hedefler sonuca <see cref="RetainingTopluToptanDurum.Iptal"/> olarak geçer, iptal
    /// istisnası yukarı sızdırılmaz. Dönen liste: önce hesaplananlar (plan sırasıyla),
    /// sonra atlananlar.</summary>
    /// <remarks>İlerleme: <paramref name="ilerleme"/> her hedefin başında, sonunda ve
    /// çözücünün iç ilerlemesinde çağrılır (genel oran 0..1, hedeflerin ortalaması).
    /// Paralel koşuda geri çağrı arka plan iş parçacığından gelir; çağıran ana iş
    /// parçacığına `BeginInvoke` yapmalı. Hatalar yakalanıp o duvarın sonucuna yazılır
    /// (kalan hedefler sürer).</remarks>
    public static IReadOnlyList<RetainingTopluToptanSonucu> Kos(Plan plan,
        RetainingModuleSettings ayar, string? yogunluk = null,
        CancellationToken iptal = default,
        Action<double, string>? ilerleme = null, int? paralelDerece = null)
    {
        var hedefler = plan.Hesaplanacak;
        int n = hedefler.Count;
        var sonuclar = new RetainingTopluToptanSonucu?[n];
        // Divisor for the overall ratio, kept at least 1. With 4 walls at 1, 1, 0.5 and 0 the
        // overall ratio is 2.5 / 4 = 0.625.
        int toplam = Math.Max(1, n);
        var oranlar = new double[n];
        int tamamlanan = 0, baslayan = 0;
        object kilit = new();

        void Bildir(int i, double oran, string metin)
        {
            if (ilerleme == null) return;
            double genel; int bas;
            lock (kilit)
            {
                // Clamped so a solver report outside 0..1 cannot push the overall ratio out of
                // range.
                oranlar[i] = Math.Clamp(oran, 0, 1);
                genel = 0;
                foreach (var o in oranlar) genel += o;
                genel /= toplam;
                bas = Math.Min(baslayan, n);
            }
            // The callback runs outside the lock so a slow UI handler does not block other
            // workers. Its exceptions are swallowed so a progress failure never becomes a wall
            // error.
            try { ilerleme(genel, $"{bas}/{n} — {hedefler[i].Name}" + (metin.Length > 0 ? ": " + metin : "")); }
            catch { /* arayüz hazır değilse çözüme sızdırma */ }
        }

        void Coz(int i)
        {
            var duvar = hedefler[i];
            // Walls not yet started when cancel is requested are recorded as cancelled and are not
            // counted as started.
            if (iptal.IsCancellationRequested)
            {
                sonuclar[i] = new RetainingTopluToptanSonucu(duvar,
                    RetainingTopluToptanDurum.Iptal, null);
                return;
            }
            lock (kilit) baslayan++;
            Bildir(i, 0, OrtakDil.Metin("başlıyor…"));
            try
            {
                // Ground and soil projection are prepared before the solver runs, which reads
                // them.
                RetainingGeometry.EnsureGround(duvar);
                RetainingGeometry.ProjectSoils(duvar);
                var sonuc = RetainingGlobalStability.Run(duvar, ayar, yogunluk,
                    iptal, (o, m) => Bildir(i, o, m));
                // The result is stored on the wall so a later Planla can skip it while it stays
                // current.
                duvar.GlobalStability = sonuc;
                sonuclar[i] = new RetainingTopluToptanSonucu(duvar,
                    RetainingTopluToptanDurum.Hesaplandi, sonuc);
            }
            catch (OperationCanceledException)
            {
                // Cancellation inside the solver is recorded, not rethrown. The wall keeps its
                // previous result because the assignment above was not reached.
                sonuclar[i] = new RetainingTopluToptanSonucu(duvar,
                    RetainingTopluToptanDurum.Iptal, null);
            }
            catch (Exception ex)
            {
                // Any other failure is recorded with its message and the remaining walls continue.
                sonuclar[i] = new RetainingTopluToptanSonucu(duvar,
                    RetainingTopluToptanDurum.Hata, null, ex.Message);
            }
            lock (kilit) tamamlanan++;
            Bildir(i, 1, OrtakDil.Metin("bitti"));
        }

        // A degree of zero or below is treated as 1.
        int derece = Math.Max(1, paralelDerece ?? ParalelDerece);
        if (derece <= 1 || n <= 1)
        {
            for (int i = 0; i < n; i++) Coz(i);
        }
        else
        {
            // Each iteration writes only its own slot of sonuclar, so that array needs no lock.
            Parallel.For(0, n, new ParallelOptions { MaxDegreeOfParallelism = derece }, Coz);
        }

        // Sonuç listesi deterministik (hedef sırası, atlananlar sonda) — eşzamanlı
        // tamamlanma sırasından bağımsız.
        var dizi = new List<RetainingTopluToptanSonucu>(n + plan.Atlanan.Count);
        // Any slot left empty is reported as cancelled.
        for (int i = 0; i < n; i++)
            dizi.Add(sonuclar[i] ?? new RetainingTopluToptanSonucu(hedefler[i],
                RetainingTopluToptanDurum.Iptal, null));
        foreach (var d in plan.Atlanan)
            dizi.Add(new RetainingTopluToptanSonucu(d, RetainingTopluToptanDurum.Atlandi,
                d.GlobalStability));
        return dizi;
    }

    /// <summary>Yoğunluğu ayardan alarak <see cref="Kos"/> çağırır.</summary>
    public static IReadOnlyList<RetainingTopluToptanSonucu> KosAyardan(Plan plan, RetainingModuleSettings ayar,
        CancellationToken iptal = default, Action<double, string>? ilerleme = null, int? paralelDerece = null)
        => Kos(plan, ayar, RetainingGlobalStability.YogunlukAyari(ayar), iptal, ilerleme, paralelDerece);

    /// <summary>Özet tablo: duvar, GK statik, GK deprem, hedef, durum. Geçme işareti
    /// yalnız sonucu olan satırlarda dolu (diğerlerinde null).</summary>
    public static IReadOnlyList<RetainingToptanOzetSatiri> Ozet(
        IReadOnlyList<RetainingTopluToptanSonucu> sonuclar, RetainingModuleSettings ayar)
    {
        // Targets never go below 1.50 static and 1.10 seismic. A setting of 1.30 still shows
        // 1.500.
        double fsS = Math.Max(1.50, ayar.GlobalFsStatic);
        double fsD = Math.Max(1.10, ayar.GlobalFsSeismic);
        var satirlar = new List<RetainingToptanOzetSatiri>(sonuclar.Count);
        foreach (var r in sonuclar)
        {
            var d = r.Duvar;
            // The seismic target appears only when Sds is above 1e-9.
            string hedef = d.Sds > 1e-9 ? S(fsS) + " / " + S(fsD) : S(fsS);
            var s = r.Sonuc;
            if (r.Durum == RetainingTopluToptanDurum.Iptal)
                satirlar.Add(new RetainingToptanOzetSatiri(d.Name, "—", "—", hedef,
                    OrtakDil.Sec("iptal", "cancelled"), null));
            else if (r.Durum == RetainingTopluToptanDurum.Hata)
                satirlar.Add(new RetainingToptanOzetSatiri(d.Name, "—", "—", hedef,
                    OrtakDil.Sec("hata: ", "error: ") + r.HataMesaji, null));
            else if (s is not { Success: true })
                satirlar.Add(new RetainingToptanOzetSatiri(d.Name, "—", "—", hedef,
                    OrtakDil.Sec("hesaplanmadı", "not computed") + (s is { Success: false, Message: not null } && !string.IsNullOrWhiteSpace(s.Message) ? " — " + s.Message : ""), null));
            else
            {
                string gkS = GkMetni(s, "statik");
                string gkD = d.Sds > 1e-9 ? DepremGk(s) : "—";
                // Skipped rows are marked as current, and ⚠ flags a result reaching the model
                // boundary.
                string durumS = (s.Passed ? OrtakDil.Sec("sağlıyor", "satisfied") : OrtakDil.Sec("SAĞLAMIYOR", "NOT SATISFIED"))
                    + (r.Durum == RetainingTopluToptanDurum.Atlandi ? OrtakDil.Sec(" (güncel, atlandı)", " (up to date, skipped)") : "")
                    + (s.ModelSinirinaDegiyor ? " ⚠" : "");
                // Passed is filled only for rows with a successful result.
                satirlar.Add(new RetainingToptanOzetSatiri(d.Name, gkS, gkD, hedef, durumS, s.Passed));
            }
        }
        return satirlar;
    }

    /// <summary>Özeti pano/dosya için düz metin (sekme-ayraçlı, başlıklı).</summary>
    public static string OzetMetni(IReadOnlyList<RetainingToptanOzetSatiri> satirlar)
    {
        var sb = new StringBuilder();
        sb.AppendLine(string.Join('\t', OzetBasliklari()));
        foreach (var s in satirlar)
        {
            sb.AppendLine(string.Join('\t',
                new[] { s.Duvar, s.GkStatik, s.GkDeprem, s.Hedef, s.Durum }));
        }
        return sb.ToString();
    }

    /// <summary>Özet tablo sütun başlıkları (sırayla).</summary>
    public static string[] OzetBasliklari() => new[] {
        OrtakDil.Sec("Duvar", "Wall"), OrtakDil.Sec("GK statik", "FS static"), OrtakDil.Sec("GK deprem", "FS seismic"), OrtakDil.Sec("Hedef (statik / deprem)", "Target (static / seismic)"), OrtakDil.Sec("Durum", "Status") };

    /// <summary>
    /// Non-finite values print as a dash instead of "NaN" or "∞".
    /// </summary>
    static string S(double v)
        => double.IsFinite(v) ? v.ToString("0.000", Tr) : "—";

    static string GkMetni(RetainingGlobalStabilityResult r, string durum)
        => r.Durumlar is { } d && d.TryGetValue(durum, out var v) ? S(v) : "—";

    /// <summary>Deprem durumları (ad "deprem" öneklidir) arasından en küçük güvenlik
    /// katsayısı + hangi kv yönünde olduğu.</summary>
    static string DepremGk(RetainingGlobalStabilityResult r)
    {
        if (r.Durumlar is null) return "—";
        // Only finite "deprem" cases count. The key is the tie-break, so equal factors always give
        // the same reported case.
        var dep = r.Durumlar.Where(k => k.Key.StartsWith("deprem", StringComparison.OrdinalIgnoreCase)
                                        && double.IsFinite(k.Value))
            .OrderBy(k => k.Value).ThenBy(k => k.Key, StringComparer.Ordinal).ToList();
        if (dep.Count == 0) return "—";
        // A key containing "-kv" is reported as −kv, and any other key as +kv.
        string en = dep[0].Key.Contains("-kv", StringComparison.Ordinal) ? "−kv" : "+kv";
        return $"{S(dep[0].Value)} ({en})";
    }
}
