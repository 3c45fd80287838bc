using Iksa.Core.Domain;

namespace Iksa.Core.Services;

/// <summary>
/// Görünüşteki bir eleman: eksen konumu (XM) ve eleman numarası (No).
/// </summary>
/// <param name="GenislikM">
/// Elemanın görünüşteki iz düşüm genişliği (m). Yalnız sürekli perde dizilimi,
/// eleman genişliğinden farklı olduğunda doldurur; diğer durumlarda 0 kalır.
/// </param>
public readonly record struct GorunusKazigi(double XM, int No, double GenislikM = 0.0);

public static class KazikDizilimi
{
    public static bool PlanKuraliylaDizilir(WallType tip) =>
        tip is WallType.BoredPileWall or WallType.BerlinWall;

    /// <summary>
    /// Plan kuralına göre verilen boya yerleşen eleman adedi (iki uç dahil).
    /// </summary>
    public static int PlanKuraliAdet(double boyM, double aralikM)
    {
        // A zero or negative length or spacing yields a single element, placed at 0.
        if (boyM <= 1e-9 || aralikM <= 1e-9)
        {
            return 1;
        }

        // The count is ceil(L/s) + 1. The 1e-9 stops an exact multiple from adding an extra
        // element. For example, L = 10 and s = 0.8 give 12.5 → 13, plus 1, so 14 elements.
        return Math.Max(1, (int)Math.Ceiling(boyM / aralikM - 1e-9) + 1);
    }

    public static List<double> PlanKuraliEksenleri(double boyM, double aralikM)
    {
        int adet = PlanKuraliAdet(boyM, aralikM);
        var eksenler = new List<double>(adet);
        for (int k = 0; k < adet; k++)
        {
            // Axes are spread evenly from 0 to L, so the actual spacing L/(n−1) never exceeds s.
            // In the example above it is 10/13 ≈ 0.77 m.
            eksenler.Add(adet == 1 ? 0 : Math.Max(0, boyM) * k / (adet - 1));
        }
        return eksenler;
    }

    /// <summary>
    /// Plan geometrisi olmadan, iksa tipine göre görünüş elemanlarını türetir.
    /// </summary>
    public static List<GorunusKazigi> PlansizElemanlar(ShoringSection cephe, double boyM, int ilkNo = 1)
    {
        ArgumentNullException.ThrowIfNull(cephe);

        if (PlanKuraliylaDizilir(cephe.WallType))
        {
            var olculer = PlanGeometrisi.ElemanOlculeri(cephe);
            return PlanKuraliEksenleri(boyM, olculer.AralikM)
                .Select((x, k) => new GorunusKazigi(x, ilkNo + k))
                .ToList();
        }

        // Sürekli perde dizilimi: eleman genişliğinden farklı olan genişlik GenislikM ile taşınır.
        if (SurekliPerdeOlculeri.Araliksiz(cephe.WallType))
        {
            double elemanGenisligi = SurekliPerdeOlculeri.ElemanGenisligiM(cephe);
            var dizilim = SurekliPerdeOlculeri.Dizilim(boyM, elemanGenisligi, cephe.WallType == WallType.DiaphragmWall);
            return dizilim
                .Select((e, k) => new GorunusKazigi(e.XM, ilkNo + k, Math.Abs(e.GenislikM - elemanGenisligi) > 1e-6 ? e.GenislikM : 0.0))
                .ToList();
        }

        var fallbackOlculer = AnkrajYerlesimi.GorunusElemanOlculeri(cephe);
        double fallbackX0 = fallbackOlculer.X0;
        double fallbackAralik = fallbackOlculer.Aralik;
        int fadet = AnkrajYerlesimi.GorunusElemanSayisi(boyM, fallbackX0, fallbackAralik);
        var sonuc = new List<GorunusKazigi>(fadet);
        for (int k = 0; k < fadet; k++)
        {
            // The first axis sits at half of X0, and the rest follow at a fixed spacing.
            sonuc.Add(new GorunusKazigi(fallbackX0 / 2.0 + k * fallbackAralik, ilkNo + k, 0.0));
        }
        return sonuc;
    }

    /// <summary>
    /// Bir görünüşün elemanları: plan kuralıyla dizilen iksada görünüşte kayıtlı kazıklar,
    /// yoksa <see cref="PlansizElemanlar"/> ile türetilen dizilim.
    /// </summary>
    public static List<GorunusKazigi> GorunusElemanlari(ShoringSection sahip, CepheGorunusu gorunus)
    {
        ArgumentNullException.ThrowIfNull(sahip);
        ArgumentNullException.ThrowIfNull(gorunus);

        // Registered piles are used only for plan-rule wall types with a non-null list. Otherwise
        // the layout is rebuilt from the view length and its first pile number.
        if (PlanKuraliylaDizilir(sahip.WallType) && gorunus.Kaziklar != null)
        {
            return gorunus.Kaziklar.ToList();
        }

        return PlansizElemanlar(sahip, gorunus.BoyM, gorunus.IlkKazikNo);
    }

    /// <summary>
    /// Cephenin görünüşleri: plan parçası varsa plandaki görünüşler, yoksa tek bir
    /// görünüş (boy verilmemişse cephe boyu, en az 1 m).
    /// </summary>
    public static List<(double BoyM, List<GorunusKazigi> Kaziklar)> Gorunusler(
        ProjectModel? proje, ShoringSection cephe, double? planYoksaBoyM = null)
    {
        ArgumentNullException.ThrowIfNull(cephe);

        if (proje != null && proje.Plan.Parcalar.Any(p => p.CepheNo == cephe.Number))
        {
            return PlanGeometrisi.Gorunusler(proje, cephe)
                .Select(g => (Math.Max(1.0, g.BoyM), GorunusElemanlari(cephe, g)))
                .ToList();
        }

        // An explicit length is used as given, without the 1 m floor.
        double boyM = planYoksaBoyM ?? Math.Max(1.0, cephe.Length);
        return [(boyM, PlansizElemanlar(cephe, boyM))];
    }

    /// <summary>
    /// Görünüşlerdeki komşu eksen aralıklarının en küçüğü ile, bunun 1,5 katını aşmayan
    /// aralıkların en büyüğü.
    /// </summary>
    public static (double Min, double Max) UygulamaAraligi(ProjectModel? proje, ShoringSection cephe)
    {
        ArgumentNullException.ThrowIfNull(cephe);

        double aralik = PlanGeometrisi.ElemanOlculeri(cephe).AralikM;
        // Wall types not laid out by the plan rule report the nominal spacing as both the minimum
        // and the maximum.
        if (!PlanKuraliylaDizilir(cephe.WallType))
        {
            return (aralik, aralik);
        }

        var secenekler = new List<double>();
        foreach (var g in Gorunusler(proje, cephe))
        {
            var eksenler = g.Kaziklar.Select(k => k.XM).OrderBy(x => x).ToList();
            for (int k = 1; k < eksenler.Count; k++)
            {
                // Coincident axes, with a gap of 1e-6 or less, are skipped so duplicates cannot
                // make the minimum zero.
                if (eksenler[k] - eksenler[k - 1] > 1e-6)
                {
                    secenekler.Add(eksenler[k] - eksenler[k - 1]);
                }
            }
        }
        if (secenekler.Count == 0)
        {
            return (aralik, aralik);
        }
        double min = secenekler.Min();
        // Gaps over 1.5 times the smallest are left out of the maximum. For example, gaps of 0.77,
        // 0.80 and 1.5 give (0.77, 0.80). The list is never empty because the minimum itself
        // qualifies.
        var kabul = secenekler.Where(x => x <= min * 1.5).ToList();
        return (min, kabul.Max());
    }

    /// <summary>
    /// İksa boyunca kullanılacak eleman sayısı: plan parçası varsa
    /// <see cref="PlanGeometrisi"/>'deki eleman sayılarının toplamı, yoksa
    /// <paramref name="planYoksaBoyM"/> (verilmemişse cephe boyu) üzerinden hesaplanan adet.
    /// </summary>
    public static int Adet(ProjectModel? proje, ShoringSection cephe, double? planYoksaBoyM = null)
    {
        ArgumentNullException.ThrowIfNull(cephe);

        if (proje != null && proje.Plan.Parcalar.Any(p => p.CepheNo == cephe.Number))
        {
            // When plan pieces exist, planYoksaBoyM is ignored and the plan's element counts are
            // summed.
            return PlanGeometrisi.Tumu(proje)
                .Where(p => p.Parca.CepheNo == cephe.Number)
                .Sum(p => p.Kaziklar.Count);
        }

        double aralikM = PlanGeometrisi.ElemanOlculeri(cephe).AralikM;
        if (SurekliPerdeOlculeri.Araliksiz(cephe.WallType))
        {
            return SurekliPerdeOlculeri.Adet(planYoksaBoyM ?? cephe.Length, aralikM);
        }

        return PlanKuraliAdet(planYoksaBoyM ?? cephe.Length, aralikM);
    }
}
