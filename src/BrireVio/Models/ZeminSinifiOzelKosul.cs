using System;
using System.Globalization;
using System.Linq;

namespace BrireVio.Models;

/// <summary>
/// Sondaj, Zemin Sınıfı özel koşullarından birini veya birkaçını karşılıyor mu?
///
///  • Organik katman (PT/O* kodlu veya organik işaretli) toplamı &gt;3 m.
///  • Konsolide olabilen kilde PI&gt;50 olan kalınlık toplamı &gt;8 m.
///  • Kilde (0 &lt; Su &lt; 70 kPa) veya SPT&lt;14 olan kalınlık toplamı &gt;35 m.
///  • Kilde PI&gt;20 ve W&gt;40% (değer yoksa koşul sağlanmış sayılır) iken
///    (0 &lt; Su &lt; 25 kPa) veya SPT&lt;5 olan kalınlık toplamı &gt;3 m.
///  • Herhangi bir tabakada hassas kil.
/// </summary>
public static class ZeminSinifiOzelKosul
{
    public sealed record Sonuc(bool OrganikUstu3m, bool YuksekPlastisiteUstu8m,
        bool YumusakKilUstu35m, bool YumusakKilUstu3mZe, bool HassasKil,
        decimal ZeKalinlikM, decimal Zf35KalinlikM);

    public static Sonuc Degerlendir(BoreholeData sondaj)
    {
        if (sondaj == null) return new Sonuc(false, false, false, false, false, 0, 0);

        decimal organikKalin = 0m, yuksekPiKalin = 0m, yumusakKilKalin = 0m,
                yumusakKilZeKalin = 0m;
        bool hassasKil = false;

        foreach (var l in sondaj.Layers)
        {
            // A layer whose bottom value is not above its top adds zero thickness rather than
            // subtracting.
            decimal h = Math.Max(0m, l.BottomElevation - l.TopElevation);
            decimal pi = Sayi(l.PlasticityIndex);

            // O sinifi
            bool organikKodu = l.OrganicSoil
                || l.SoilCode.Equals("PT", StringComparison.OrdinalIgnoreCase)
                || l.SoilCode.StartsWith("O", StringComparison.OrdinalIgnoreCase);
            if (organikKodu) organikKalin += h;

            // H sinifi
            if (l.SensitiveClay) hassasKil = true;

            // Killi tabaka mi?
            bool kil = SoilLayerRules.IsConsolidatableClay(l.SoilCode);
            // Organic and sensitive-clay checks run before this skip, so they apply to every
            // layer, not just consolidatable clay.
            if (!kil) continue;

            if (pi > 50m) yuksekPiKalin += h;

            decimal su = l.UndrainedStrength;
            decimal? n = TabakaSptOrtalamasi(sondaj, l);
            // A strength of zero means no value and is never counted as soft.
            bool cClay = su > 0m && su < 70m;
            bool fClay = su > 0m && su < 25m;
            bool zeClay = n != null && n < 14m;
            if (cClay || zeClay) yumusakKilKalin += h;

            // PI>20 ve W%>40 (değer yoksa koşul sağlanmış sayılır)
            bool pi20 = pi <= 0m || pi > 20m;
            bool w40 = l.WaterContent <= 0m || l.WaterContent > 40m;
            if (pi20 && w40)
                if (fClay || (n != null && n < 5m)) yumusakKilZeKalin += h;
        }

        bool organikUstu3m = organikKalin > 3m;
        bool yuksekPlastisiteUstu8m = yuksekPiKalin > 8m;
        bool yumusakKilUstu35m = yumusakKilKalin > 35m;
        bool yumusakKilUstu3mZe = yumusakKilZeKalin > 3m;

        // ZeKalinlikM gets the >3 m thickness and Zf35KalinlikM gets the >35 m thickness.
        return new Sonuc(organikUstu3m, yuksekPlastisiteUstu8m, yumusakKilUstu35m, yumusakKilUstu3mZe, hassasKil, yumusakKilZeKalin, yumusakKilKalin);
    }

    /// <summary>Profil boyunca karstik kaya (Zb) var mı?</summary>
    public static bool KarstikKayaVar(BoreholeData sondaj)
    {
        if (sondaj == null) return false;
        foreach (var l in sondaj.Layers) if (KarstikKayaMi(l)) return true;
        return false;
    }

    public static bool KarstikKayaMi(SoilLayer l)
    {
        // Turkish lowering keeps 'I' as 'ı'. Removing "kalkerli"/"kalkersiz" first stops them
        // matching the "kalker" keyword.
        string lith = ((l.LithologyName ?? "") + ' ' + (l.Description ?? "")).ToLower(
            new CultureInfo("tr-TR")).Replace("kalkerli", "").Replace("kalkersiz", "");
        string[] anahtar = { "kireçtaşı", "kirectasi", "kalker", "jips",
                             "tebeşir", "tebesir", "anhidrit", "dolomit",
                             "traverten", "kaliçi", "mermer" };
        foreach (var k in anahtar) if (lith.Contains(k)) return true;
        return false;
    }

    /// <summary>Bir tabaka aralığına isabet eden SPT (N60 yoksa N) ortalaması.
    /// SPT yapılmamış sondajlarda veya aralıkta geçerli değer yoksa null döner.</summary>
    public static decimal? TabakaSptOrtalamasi(BoreholeData sondaj, SoilLayer tabaka)
    {
        // There is no null check here; Degerlendir only calls this with a non-null borehole.
        if (sondaj.SptNotPerformed) return null;
        // The top is inclusive and the bottom exclusive, so a record on a boundary counts only for
        // the lower layer. Refusals and non-positive values are dropped. For example, N60 values
        // 10 and 14 average to 12.
        var degerler = sondaj.SptRecords
            .Where(r => !r.Refusal
                     && r.Elevation >= tabaka.TopElevation
                     && r.Elevation <  tabaka.BottomElevation)
            .Select(r => r.N60 > 0 ? r.N60 : (decimal)r.N)
            .Where(v => v > 0)
            .ToList();
        return degerler.Count == 0 ? (decimal?)null : degerler.Average();
    }

    private static decimal Sayi(string metin)
    {
        if (string.IsNullOrWhiteSpace(metin)) return 0m;
        // Nokta ondalıklı değerler ('9.5') TR kültüründe binlik ayırıcı
        // sayılmasın (9.5 → 95); bunlar aşağıdaki değişmez kültürle okunur.
        if (decimal.TryParse(metin, NumberStyles.Float,
            CultureInfo.GetCultureInfo("tr-TR"), out var d2)) return d2;
        return decimal.TryParse(metin.Replace(',', '.'), NumberStyles.Any,
            CultureInfo.InvariantCulture, out var d1) ? d1 : 0m;
    }
}
