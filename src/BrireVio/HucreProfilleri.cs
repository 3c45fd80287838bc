#nullable enable
using System;
using System.Collections.Generic;
using System.Linq;
using BrireVio.Models;

namespace BrireVio;

/// <summary>
/// Çözümü hücre bazına taşıyan yardımcılar: aynı derinlikte hücre başına farklı zemin
/// tabakası — yani hücre başına farklı <c>Es</c> değeri.
///
/// Atama serttir; hücreler arasında karışım yapılmaz. Sert sınırda Es sıçraması
/// kaçınılmazdır ve bu, özet metninde açıkça yazılır.
///
/// Atama ölçütü: <see cref="SondajAtamasi.SondajNoktada"/>. Konuma göre sondaj
/// bulunamayan hücrelere varsayılan sondaj atanır.
/// </summary>
public static class HucreProfilleri
{
    /// <summary>
    /// Sondajda verilen derinliğe karşılık gelen tabakayı bulur (üstü dahil, altı dahil
    /// değil; tam tabaka tabanındaki derinlik o tabakaya sayılır). Derinlik en alt
    /// tabakanın tabanından daha derindeyse en alt tabaka döner; aksi halde eşleşme
    /// yoksa null döner.
    /// </summary>
    public static SoilLayer? TabakaDerinlikte(BoreholeData sondaj, decimal derinlik)
    {
        if (sondaj == null) return null;
        List<SoilLayer> katmanlar = sondaj.Layers.OrderBy(x => x.TopElevation).ToList();
        if (katmanlar.Count == 0) return null;
        // The interval includes the top and excludes the bottom, so a depth on a shared boundary
        // goes to the lower layer. Because layers are sorted by top, the shallowest match wins if
        // ranges overlap.
        SoilLayer? bulunan = katmanlar.FirstOrDefault(x => derinlik >= x.TopElevation && derinlik < x.BottomElevation);
        if (bulunan == null)
        {
            // Tam tabaka tabanındaki derinliği yakala.
            bulunan = katmanlar.LastOrDefault(x => derinlik == x.BottomElevation);
            // A match is still missing here if the depth is above the first top or falls in a gap
            // between layers.
            if (bulunan == null)
            {
                // Only depths below the bottom of the last layer (by top order) are extended.
                // Shallower unmatched depths return null.
                if (!(derinlik > katmanlar[^1].BottomElevation)) return null;
                bulunan = katmanlar[^1]; // en alt tabaka aşağı doğru sürdürülür
            }
        }
        return bulunan;
    }

    /// <summary>
    /// Hücre merkezlerine sondaj atar. <paramref name="varsayilan"/>: konum
    /// ölçütüyle bir sondaja oturmayan hücreler için.
    /// </summary>
    public static HucreAtamasi Ata(ProjectData proje, IReadOnlyList<(decimal Gx, decimal Gy)> hucreMerkezleri, BoreholeData varsayilan)
    {
        int n = hucreMerkezleri.Count;
        BoreholeData?[] sondajlar = new BoreholeData?[n];
        // Names are compared case-insensitively, so names differing only in case share one count.
        var sayilar = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
        // Tabakasız sondajlar çözüme katılmaz; bu hücrelere varsayılan sondaj atanır
        // ve tabakasız sondajlar özette ayrıca listelenir.
        var tabakasizCekirdek = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        for (int i = 0; i < n; i++)
        {
            BoreholeData? sondaj = SondajAtamasi.SondajNoktada(proje, (double)hucreMerkezleri[i].Gx, (double)hucreMerkezleri[i].Gy);
            // A borehole with no layers is replaced by the default, but its name is kept for the
            // summary.
            if (sondaj is not null && sondaj.Layers.Count == 0)
            {
                tabakasizCekirdek.Add(sondaj.Name);
                sondaj = null;
            }
            sondajlar[i] = sondaj ?? varsayilan;
            // If the default is null, the cell keeps null and is not counted. That is how zero
            // assigned profiles can occur even when there are cells.
            if (sondajlar[i] is { } atanan)
                sayilar[atanan.Name] = sayilar.TryGetValue(atanan.Name, out int adet) ? adet + 1 : 1;
        }

        int kullanilan = sayilar.Count;
        string ozet = Ozetle(proje, sayilar, kullanilan, n, tabakasizCekirdek);

        return new HucreAtamasi
        {
            Sondajlar = sondajlar,
            KullanilanSondajSayisi = kullanilan,
            HucreSayilari = sayilar,
            Ozet = ozet
        };
    }

    private static string Ozetle(ProjectData proje, Dictionary<string, int> sayilar, int kullanilan, int hucreSayisi, HashSet<string> tabakasiz)
    {
        if (hucreSayisi == 0) return "Çözücü hücresi yok.";
        // Tabakasız sondajlar özette ayrıca belirtilir.
        string tabakasizNot = tabakasiz.Count == 0
            ? string.Empty
            : " Zemin tabakası girilmemiş sondaj(lar) çözüme ALINMADI: " + string.Join(", ", tabakasiz.OrderBy(x => x)) + ".";
        if (kullanilan == 0)
            return "Hiçbir hücreye zemin profili atanamadı; hesap yapılamaz." + tabakasizNot;
        if (kullanilan == 1)
        {
            string tek = sayilar.Keys.First();
            int cekirdekSayisi = SondajAtamasi.Cekirdekler(proje).Count;
            // The single-profile explanation depends only on how many boreholes Cekirdekler
            // returns.
            string aciklama = cekirdekSayisi <= 1
                ? " Plan koordinatı girilmiş tek sondaj var — hücre hücre çözüm için en az iki sondajın koordinatı girilmelidir."
                : " Diğer sondajların etki alanı temel sınırının dışında kaldı.";
            return $"Hesap TEK PROFİLLE yapıldı ({tek}); temel oturma alanının tamamı bu sondaja düşüyor.{aciklama}{tabakasizNot}";
        }
        // Percentages use all cells, including unassigned ones, and are rounded to whole numbers.
        // For example, 7 of 12 cells shows %58.
        string dagilim = string.Join(" · ", sayilar.OrderByDescending(x => x.Value).Select(x => $"{x.Key}: {x.Value} hücre (%{x.Value * 100.0 / hucreSayisi:0})"));
        // Sert atama sınırı vurgusu: hücre sınırlarında karışım yapılmadığından
        // oturma yüzeyinde sınırlar boyunca kırık görülmesi beklenir.
        return $"Hesap HÜCRE HÜCRE yapıldı — {kullanilan} sondaj profili çözüme girdi. {dagilim}. " +
            "Hücreler SERT'tir (kullanıcı kararı): sınırlarda zemin özellikleri sıçrar, bu yüzden oturma yüzeyinde hücre sınırları boyunca KIRIK görülmesi beklenir — bu bir çözüm kusuru değil, seçilen atama kuralının doğrudan sonucudur." +
            tabakasizNot;
    }

    /// <summary>
    /// Verilen sondajların zemin profilleri birbirinden farklı mı? Her sondaj için
    /// tabakaların üst/alt kotu, zemin kodu, elastisite modülü ve Poisson oranından bir
    /// iz üretilir; iki farklı iz bulunursa true döner.
    /// </summary>
    public static bool ProfillerFarkli(System.Collections.Generic.IEnumerable<BrireVio.Models.BoreholeData> sondajlar)
    {
        var parmakIzlari = new System.Collections.Generic.HashSet<string>(System.StringComparer.Ordinal);
        foreach (var s in sondajlar.Where(x => x != null).Distinct())
        {
            // Tabakalar üst kota göre sıralanır; iz kültürden bağımsız biçimlendirilir.
            string iz = string.Join("|", s.Layers.OrderBy(x => x.TopElevation).Select(x => FormattableString.Invariant($"{x.TopElevation:0.###}/{x.BottomElevation:0.###}/{x.SoilCode}/{x.ElasticModulus:0.####}/{x.PoissonRatio:0.####}")));
            parmakIzlari.Add(iz);
            if (parmakIzlari.Count > 1) return true; // ikinci farklı iz bulundu
        }
        // Empty, null-only or single-borehole input returns false.
        return false;
    }
}
