using Iksa.Core.Domain;

namespace Iksa.Core.Services;

/// <summary>
/// §12.7 — izleme altyapısının (inklinometre + yüzey noktaları) hesabı: sayı/yerleşim (§12.6.1–2),
/// derinlik (§12.5.4) ve yapı hareket alanı genişliği (§12.6.3). Yalnız hesap yapar.
///
/// Genişlik ölçütü: <see cref="CloughORourkeSettlement.Calculate"/>'ın etki mesafesi (Clough–O'Rourke,
/// CIRIA R580); sonuç yoksa kazı derinliğinin iki katı.
/// </summary>
public static partial class IzlemeDuzeni
{
    /// <summary>Bu uzunluğa kadar (m) tek inklinometre yeterlidir.</summary>
    public const double UzunCepheSiniriM = 60.0;

    /// <summary>Uç inklinometrelerin cephe ucuna asgari uzaklığı (m).</summary>
    public const double KoseUzakligiM = 20.0;

    /// <summary>Yüzey noktası dizileri arasındaki en büyük aralık (m).</summary>
    public const double YuzeyNoktasiAraligiM = 20.0;

    /// <summary>Her dizide yüzey noktalarının kazı kenarından geriye AGB genişliği oranları.</summary>
    public static readonly double[] DiziOranlari = { 0.0, 0.25, 0.6, 1.0 };

    /// <summary>Ölçü derinliği = duvar boyu + en az 3 m / duvarın %25'i (§12.5.4) — iki yolun büyüğü.</summary>
    public static double DerinlikM(ShoringSection section)
        => section.Wall.Height + System.Math.Max(3.0, 0.25 * section.Wall.Height);

    /// <summary>
    /// Köşe kuralını sağlamayan inklinometreler: cephe ucuna uzaklığı 20 m'den az olanlar (numara, uzaklık).
    /// </summary>
    public static System.Collections.Generic.IReadOnlyList<(int No, double MesafeM)> KoseKuraliniSaglamayanlar(ShoringSection section)
    {
        System.ArgumentNullException.ThrowIfNull(section);
        // Length is floored at 1 m so a zero or negative length still gives positions. The
        // distance checked is to the nearer facade end.
        var toplam = System.Math.Max(1.0, section.Length);
        // The 1e-6 tolerance lets an inclinometer exactly 20 m from an end pass the rule.
        return Inklinometreler(section)
            .Select(i => (i.No, MesafeM: System.Math.Min(i.XM, toplam - i.XM)))
            .Where(t => t.MesafeM < KoseUzakligiM - 1e-6)
            .ToList();
    }

    /// <summary>Uzunluğa göre adet (§12.6.1): ≤60 m→1; >60 m→3 — uçlarda + orta.</summary>
    public static int Adet(ShoringSection section)
        => section.Length <= UzunCepheSiniriM ? 1 : 3;

    /// <summary>
    /// Yapı hareket alanı genişliği (§12.6.3): Clough–O'Rourke (CIRIA R580) etki mesafesi;
    /// sonuç yoksa muhafazakâr olarak <c>2·kazı derinliği</c>. (metre, açıklama).
    /// </summary>
    public static (double GenislikM, string SoilClass) AgbGenisligi(ProjectModel project, ShoringSection section)
    {
        System.ArgumentNullException.ThrowIfNull(project);
        System.ArgumentNullException.ThrowIfNull(section);

        // Falls back to 2 × excavation height when no result exists or the influence distance is
        // about zero, e.g. 8 m excavation → 16 m. A negative height gives 0.
        var et = CloughORourkeSettlement.Calculate(project, section);
        return et.Available && et.InfluenceDistance > 1e-6
            ? (et.InfluenceDistance, Dil.C("oturma.zemin", et.SoilClass))
            : (2.0 * System.Math.Max(0.0, section.Excavation.Height), "izleme.agb.konservatif");
    }

    /// <summary>
    /// Yüzey noktaları (§12.6.2): cephe boyunca en çok 20 m aralıklı, uçlar dahil en az iki dizi;
    /// her dizide kazı kenarından geriye AGB genişliğinin <see cref="DiziOranlari"/> katlarında noktalar.
    /// 1. dizinin 1. noktası <see cref="YuzeyNoktasi.No"/> = 1.
    /// </summary>
    public static System.Collections.Generic.IReadOnlyList<YuzeyNoktasi> YuzeyNoktalari(ProjectModel project, ShoringSection section)
    {
        System.ArgumentNullException.ThrowIfNull(section);
        var toplam = System.Math.Max(1.0, section.Length);
        // A null project is rejected inside AgbGenisligi.
        var genislik = AgbGenisligi(project, section).GenislikM;
        // Dizi sayısı: aralık en çok 20 m, uçlar dahil.
        var siraAdedi = System.Math.Max(2, (int)System.Math.Ceiling(toplam / YuzeyNoktasiAraligiM) + 1);

        var noktalar = new System.Collections.Generic.List<YuzeyNoktasi>();
        var sira = 1;
        // ceil(L/20) intervals keep spacing ≤ 20 m, and +1 adds the far end, e.g. 50 m → 4 rows at
        // 0, 16.7, 33.3 and 50 m.
        for (var s = 0; s < siraAdedi; s++)
        {
            // siraAdedi ≥ 2, so the divisor is never zero. The first row sits at 0 and the last at
            // toplam.
            var xM = toplam * s / (siraAdedi - 1.0);
            foreach (var oran in DiziOranlari)
            {
                var geriM = genislik * oran;
                // Ratio 0 is the point on the excavation edge, which gets its own note.
                var not = oran <= 1e-9 ? Dil.C("izleme.yuzeyNot.kazi") : Dil.C("izleme.yuzeyNot.ag", geriM, oran * 100.0);
                // Numbering runs on across rows: with four ratios, row s holds numbers 4s+1 to
                // 4s+4.
                noktalar.Add(new YuzeyNoktasi(sira++, xM, geriM, not));
            }
        }
        return noktalar;
    }

    /// <summary>Duvar tipinin inklinometre notunda kullanılan adı.</summary>
    private static string TipAdi(WallType tip) => tip switch
    {
        WallType.BoredPileWall => "izleme.tip.kazik",
        WallType.DiaphragmWall => "izleme.tip.diyafram",
        WallType.SheetPileWall => "izleme.tip.film",
        WallType.BerlinWall => "izleme.tip.berlin",
        _ => "izleme.tip.genel"
    };

    /// <summary>
    /// Kazık numarasının plandaki inklinometre kazıkları (tekil, sıralı) içindeki 1 tabanlı sırası.
    /// <see langword="null"/>: plan yok ya da numara planda değil.
    /// </summary>
    public static int? KazikInklinometreSirasi(ShoringSection section, int kazikNo)
    {
        var plan = section.InklinometreKazikNolari;
        if (plan is not { Count: > 0 }) return null;
        // Distinct and ascending order must match Inklinometreler, so the rank returned here
        // equals that inclinometer's No.
        var siraliNolar = plan.Distinct().OrderBy(n => n).ToList();
        var indeks = siraliNolar.IndexOf(kazikNo);
        return indeks < 0 ? null : indeks + 1;
    }

    /// <summary>
    /// İnklinometreler: plan varsa plandaki kazık numaralarından (konum plansız kazık diziliminden,
    /// derinlik duvar boyu); yoksa uzunluğa göre 1 (orta) ya da 3 (uçlar + orta) adet.
    /// </summary>
    public static System.Collections.Generic.IReadOnlyList<Inklinometre> Inklinometreler(ShoringSection section)
    {
        System.ArgumentNullException.ThrowIfNull(section);
        var toplam = System.Math.Max(1.0, section.Length);

        // With a plan, depth is the wall height alone, without the 3 m / 25 % extension of
        // DerinlikM.
        if (section.InklinometreKazikNolari is { Count: > 0 } plan)
        {
            var plansiz = KazikDizilimi.PlansizElemanlar(section, toplam, 1);
            // Inclinometers are numbered 1, 2, … in ascending pile-number order; duplicate pile
            // numbers count once.
            return plan.Distinct().OrderBy(n => n)
                .Select((no, sira) => new Inklinometre(sira + 1,
                    plansiz.FirstOrDefault(k => k.No == no).XM,
                    System.Math.Max(0.0, section.Wall.Height),
                    Dil.C("izleme.inkNot.plan", TipAdi(section.WallType), no)))
                .ToList();
        }

        var adet = Adet(section);
        var derinlik = DerinlikM(section);
        var liste = new System.Collections.Generic.List<Inklinometre>(adet);
        if (adet == 1)
        {
            liste.Add(new Inklinometre(1, toplam / 2.0, derinlik, Dil.C("izleme.inkNot.orta")));
            return liste;
        }
        // The end offset is capped at L/6, which is always over 10 m here because length > 60 m.
        // Example: 90 m → ends at 15 and 75 m, middle at 45 m. Below 120 m the ends fall under 20
        // m and are listed by KoseKuraliniSaglamayanlar.
        var ucAciklik = System.Math.Min(KoseUzakligiM, toplam / 6.0);
        var ucNot = ucAciklik >= KoseUzakligiM - 1e-9
            ? Dil.C("izleme.inkNot.kosekural", KoseUzakligiM)
            : Dil.C("izleme.inkNot.kisa", ucAciklik, KoseUzakligiM);
        liste.Add(new Inklinometre(1, ucAciklik, derinlik, ucNot));                              // uç
        liste.Add(new Inklinometre(2, toplam / 2.0, derinlik, Dil.C("izleme.inkNot.orta")));     // orta
        liste.Add(new Inklinometre(3, toplam - ucAciklik, derinlik, ucNot));                     // uç
        return liste;
    }

    /// <summary>
    /// Gözlem bölgeleri: her inklinometre için bir bölge. Sınırlar, inklinometrenin iki yanındaki en yakın
    /// kazı kenarı yüzey noktalarıdır (yoksa cephe uçları). Bölge asgari genişlikten darsa inklinometre
    /// konumu çevresinde asgari genişlikte kurulur. Aletler: inklinometre ve prizma; aktif ankraj varsa
    /// ve yeraltı suyu varsa ek aletler.
    /// </summary>
    public static System.Collections.Generic.IReadOnlyList<GozlemBolgesi> Bolgeler(ProjectModel project, ShoringSection section)
    {
        System.ArgumentNullException.ThrowIfNull(project);
        System.ArgumentNullException.ThrowIfNull(section);
        var toplam = System.Math.Max(1.0, section.Length);
        var inkler = Inklinometreler(section);
        if (inkler.Count == 0) return System.Array.Empty<GozlemBolgesi>();
        // Kazı kenarındaki (GeriM = 0) yüzey noktalarının cephe boyunca konumları.
        var prizmaNoktalari = YuzeyNoktalari(project, section)
            .Where(n => n.GeriM <= 1e-6).Select(n => n.XM).Distinct().OrderBy(x => x).ToList();

        var bolgeler = new System.Collections.Generic.List<GozlemBolgesi>(inkler.Count);
        var no = 1;
        foreach (var ink in inkler)
        {
            // Bölge sınırları: inklinometrenin iki yanındaki en yakın noktalar (yoksa 0 ve toplam).
            var x1 = prizmaNoktalari.Where(x => x < ink.XM - 1e-6).DefaultIfEmpty(0.0).Max();
            // Edge points within 1e-6 of the inclinometer are skipped on both sides, so the zone
            // reaches the neighbouring rows.
            var x2 = prizmaNoktalari.Where(x => x > ink.XM + 1e-6).DefaultIfEmpty(toplam).Min();
            // Asgari bölge genişliği.
            var asgari = System.Math.Max(2.0, System.Math.Min(toplam, 4.0));
            if (x2 - x1 < asgari)
            {
                // Dar bölge: inklinometre konumu çevresinde asgari genişlikte kurulur.
                var merkez = ink.XM;
                // Clipping to the facade can leave the zone narrower than asgari near an end, e.g.
                // centre 0.5 m, 4 m → 0 to 2.5 m.
                x1 = System.Math.Max(0.0, merkez - asgari / 2.0);
                x2 = System.Math.Min(toplam, merkez + asgari / 2.0);
            }

            var aletler = new System.Collections.Generic.List<string> { $"izleme.aletler.ink{ink.No}", "izleme.aletler.prizma" };
            // One entry is added however many active anchors exist.
            if (section.Anchors.Any(a => !a.Passive)) aletler.Add("izleme.aletler.sudurek");
            if (section.Excavation.HasGroundwater) aletler.Add("izleme.aletler.pizo");

            bolgeler.Add(new GozlemBolgesi(no++, x1, x2, ink.XM, string.Join("ctrl.sep", aletler)));
        }
        return bolgeler;
    }
}
