namespace KazikTemelleri.Hesap;
/// <summary>
/// İdeal dikdörtgen kazık ortüsünün özel denetimi.
/// Bu denetim kapalı çözüm değildir.
/// Analiz kazık merkezlerinde ileri hesap yapar;
/// buradaki denetim ise düğüm yüklerinin beyan edilen ideal ortüyü aşıp aşmadığını kontrol eder.
/// </summary>

public sealed class OrtuKaydi
{
    /// <summary>Düğüm etiketi.</summary>
    public string Ad { get; set; } = KimlikVeSonuc.Hesap.Varsayilan_getter();
    /// <summary>Düğüm X konumu.</summary>
    public double XM { get; set; }
    /// <summary>Düğüm Y konumu.</summary>
    public double YM { get; set; }
    /// <summary>Düğüm kuvvetinin yerel eksen karşılığı (kN).</summary>
    public double PKn { get; set; }
    /// <summary>En yakın kazık merkezine mesafe (m).</summary>
    public double EnYakinKazikM { get; set; }
    /// <summary>En yakın kazığın numarası.</summary>
    public int EnYakinKazikNo { get; set; }
    /// <summary>Düğüm ideal ortünün dışında mı?</summary>
    public bool KutuDisinda { get; set; }
    /// <summary>Beyan edilen sınırı aşan miktar (m). Sınır dahilindeyse 0.</summary>
    public double TasmaM { get; set; }
}

public sealed class KazikOrtusuSonucu
{
    /// <summary>Beyan edilen sınırı aşan en büyük miktar (m).</summary>
    public double EnBuyukTasmaM { get; set; }
    /// <summary>KAL1 Sınır: S / 2 (m).</summary>
    public double EnYakinKazikSiniriM { get; set; }
    /// <summary>S / 2 sınırının dışındaki düğüm adedi.</summary>
    public int UzakDugumAdedi { get; set; }
    /// <summary>S / 2 sınırının dışındaki düğümlere etki eden kuvvet (kN).</summary>
    public double UzakDugumKn { get; set; }
    /// <summary>Denetim yapıldı mı?</summary>
    public bool Hesaplandi { get; set; }
    /// <summary>Toplam düğüm adedi.</summary>
    public int ToplamAdet { get; set; }
    /// <summary>Sınır kutusunun dışındaki düğüm adedi.</summary>
    public int DisaridaAdet { get; set; }
    /// <summary>Dışarıdaki düğümlerin kuvveti toplamı (kN).</summary>
    public double DisaridaKn { get; set; }
    /// <summary>Toplam düğüm kuvveti (kN).</summary>
    public double ToplamKn { get; set; }
    /// <summary>Dışarıdaki düğümlerin oranı (0-1).</summary>
    public double DisaridaOran
    {
        // When total force is at or near zero this returns 0 instead of dividing by it.
        get { return ToplamKn > 1e-9 ? (DisaridaKn / ToplamKn) : 0; }
    }
    /// <summary>Ölçülen en yakın kazık komşusu mesafelerinin medyanı (m).</summary>
    public double KazikAralikM { get; set; }
    /// <summary>Batı sınırı ne kadar aşıldı (m). Aşılmadıysa 0.</summary>
    public double BatiM { get; set; }
    /// <summary>Doğu.</summary>
    public double DoguM { get; set; }
    /// <summary>Güney.</summary>
    public double GuneyM { get; set; }
    /// <summary>Kuzey.</summary>
    public double KuzeyM { get; set; }
    /// <summary>En kötü düğüm (en yakın kazığa en uzak olan). Yoksa null.</summary>
    public OrtuKaydi EnKotu { get; set; }
    /// <summary>Tam liste.</summary>
    public List<OrtuKaydi> Kayitlar { get; } = new();

    public bool KonsolCiddi { get; set; }
    public List<string> Notlar { get; } = new();
}

public static class KazikOrtusuDenetimi
{
    /// <summary>
    /// Ciddi konsol sınırı: en yakın kazık komşusu mesafesinin bu orana göre taşmaması hedeflenir.
    /// 0,50 değeri sonuçla birlikte bildirilen bir araç eşiğidir; yönetmelik katsayısı değildir.
    /// </summary>
    public const double CiddiTasmaOrani = 0.50;

    /// <summary>
    /// dugumler : (düğüm etiketi, X, Y, kuvvet kN)
    /// kaziklar : (X, Y, numara)
    /// </summary>
    public static KazikOrtusuSonucu Denetle(
        IReadOnlyList<(string Ad, double XM, double YM, double PKn)> dugumler,
        IReadOnlyList<(double XM, double YM, int No)> kaziklar)
    {
        // With no nodes or no piles, only the warning note is added and the result is returned
        // with Hesaplandi false, all sums 0 and EnKotu null.
        var sonuc = new KazikOrtusuSonucu();
        if (dugumler == null || dugumler.Count == 0 || kaziklar == null || kaziklar.Count == 0)
        {
            sonuc.Notlar.Add(KimlikVeSonuc.Hesap.KazikOrtusu_Uyari_getter());
            return sonuc;
        }

        sonuc.Hesaplandi = true;
        sonuc.ToplamAdet = dugumler.Count;

        // The box is spanned by pile centres only. With a single pile it shrinks to a point, so
        // any node not on that point counts as outside.
        double enBati = kaziklar.Min(k => k.XM);
        double enDogu = kaziklar.Max(k => k.XM);
        double enGuney = kaziklar.Min(k => k.YM);
        double enKuzey = kaziklar.Max(k => k.YM);

        // This is 0 with fewer than two piles, which turns off every S / 2 check below.
        sonuc.KazikAralikM = KazikAraliginiOlc(kaziklar);

        foreach (var dugum in dugumler)
        {
            var kayit = new OrtuKaydi { Ad = dugum.Ad, XM = dugum.XM, YM = dugum.YM, PKn = dugum.PKn };

            // En yakın kazık
            double enKisa = double.MaxValue;
            int enYakinNo = 0;
            foreach (var k in kaziklar)
            {
                double mx = dugum.XM - k.XM;
                double my = dugum.YM - k.YM;
                double d = Math.Sqrt(mx * mx + my * my);
                // The strict comparison keeps the first pile in list order on a tie. With no pile
                // closer, the number stays 0.
                if (d < enKisa)
                {
                    enKisa = d;
                    enYakinNo = k.No;
                }
            }
            kayit.EnYakinKazikM = enKisa;
            kayit.EnYakinKazikNo = enYakinNo;

            // Sınır kutusu dışına taşma
            double bati = Math.Max(enBati - dugum.XM, 0);
            double dogu = Math.Max(dugum.XM - enDogu, 0);
            double guney = Math.Max(enGuney - dugum.YM, 0);
            double kuzey = Math.Max(dugum.YM - enKuzey, 0);
            // The overhang is the largest single-side overshoot, not a diagonal distance. For
            // piles spanning X 0..10 and Y 0..6, node (12, 8) gives east 2 and north 2, so the
            // overhang is 2, not 2.83.
            double taşma = Math.Max(Math.Max(bati, dogu), Math.Max(guney, kuzey));

            kayit.TasmaM = Math.Max(0, taşma);
            // The 1e-9 tolerance keeps nodes lying on the box edge inside.
            kayit.KutuDisinda = kayit.TasmaM > 1e-9;

            // Yönlere göre en büyük taşma
            sonuc.BatiM = Math.Max(sonuc.BatiM, enBati - dugum.XM);
            // Each direction maximum starts at 0, so nodes inside the box (negative differences)
            // never lower it below 0.
            sonuc.DoguM = Math.Max(sonuc.DoguM, dugum.XM - enDogu);
            sonuc.GuneyM = Math.Max(sonuc.GuneyM, enGuney - dugum.YM);
            sonuc.KuzeyM = Math.Max(sonuc.KuzeyM, dugum.YM - enKuzey);

            // The total includes every node, inside or outside, so DisaridaOran is the outside
            // share of all force.
            sonuc.ToplamKn += dugum.PKn;
            if (kayit.KutuDisinda)
            {
                sonuc.DisaridaAdet++;
                sonuc.DisaridaKn += dugum.PKn;
            }

            // The worst node is the one farthest from its nearest pile, not the one with the
            // largest overhang. A tie keeps the earlier node.
            if (sonuc.EnKotu == null || kayit.EnYakinKazikM > sonuc.EnKotu.EnYakinKazikM)
            {
                sonuc.EnKotu = kayit;
            }

            sonuc.Kayitlar.Add(kayit);
        }

        // KAL1 Sınır: düğüm en yakın ölçülü kazık merkezine S / 2 uzaklıktan sonra
        // merkezlerden uzak kabul edilir.
        double enBuyukTasma = Math.Max(Math.Max(sonuc.BatiM, sonuc.DoguM), Math.Max(sonuc.GuneyM, sonuc.KuzeyM));
        // This equals the largest TasmaM over all nodes.
        sonuc.EnBuyukTasmaM = enBuyukTasma;
        // With a median spacing of 3.0 m, the limit is 1.5 m.
        sonuc.EnYakinKazikSiniriM = 0.5 * sonuc.KazikAralikM;
        // A node exactly at S / 2 is not counted as far because of the 1e-9 margin.
        sonuc.UzakDugumAdedi = sonuc.KazikAralikM > 1e-9
            ? sonuc.Kayitlar.Count(k => k.EnYakinKazikM > sonuc.EnYakinKazikSiniriM + 1e-9)
            : 0;
        sonuc.UzakDugumKn = sonuc.KazikAralikM > 1e-9
            ? sonuc.Kayitlar.Where(k => k.EnYakinKazikM > sonuc.EnYakinKazikSiniriM + 1e-9).Sum(k => k.PKn)
            : 0;
        // This is serious when the overhang exceeds 0.50·S (1.5 m for S = 3 m) or any node is past
        // S / 2. It is never serious when the spacing is zero.
        sonuc.KonsolCiddi = sonuc.KazikAralikM > 1e-9
            && (enBuyukTasma > CiddiTasmaOrani * sonuc.KazikAralikM || sonuc.UzakDugumAdedi > 0);

        // When every node is inside the box, only one note is written and the serious or
        // non-serious note is skipped, even if KonsolCiddi is true.
        if (sonuc.DisaridaAdet == 0)
        {
            if (sonuc.UzakDugumAdedi > 0)
            {
                sonuc.Notlar.Add(QuadeLin.Ortak.OrtakDil.K(KimlikVeSonuc.Hesap.KazikOrtusu_Bilgi_getter(), sonuc.ToplamAdet, sonuc.UzakDugumAdedi, sonuc.UzakDugumKn, sonuc.EnYakinKazikSiniriM, sonuc.EnKotu?.Ad, sonuc.EnKotu?.EnYakinKazikM, sonuc.KazikAralikM, sonuc.EnKotu?.PKn));
            }
            else
            {
                sonuc.Notlar.Add(QuadeLin.Ortak.OrtakDil.K(KimlikVeSonuc.Hesap.KazikOrtusu_Bilgi_getter2(), sonuc.ToplamAdet, sonuc.EnYakinKazikSiniriM, sonuc.EnKotu?.EnYakinKazikM, sonuc.KazikAralikM));
            }
            return sonuc;
        }

        // The ratio is passed as a percentage.
        sonuc.Notlar.Add(QuadeLin.Ortak.OrtakDil.K(KimlikVeSonuc.Hesap.KazikOrtusu_Bilgi_getter3(), sonuc.DisaridaAdet, sonuc.ToplamAdet, sonuc.DisaridaKn, sonuc.DisaridaOran * 100, sonuc.BatiM, sonuc.DoguM, sonuc.GuneyM, sonuc.KuzeyM, sonuc.KazikAralikM));

        var kotu = sonuc.EnKotu;
        if (kotu != null)
        {
            sonuc.Notlar.Add(QuadeLin.Ortak.OrtakDil.K(KimlikVeSonuc.Hesap.KazikOrtusu_Bilgi_getter4(), kotu.Ad, kotu.XM, kotu.YM, kotu.EnYakinKazikNo, kotu.EnYakinKazikM, kotu.PKn));
        }

        if (sonuc.UzakDugumAdedi > 0)
        {
            sonuc.Notlar.Add(QuadeLin.Ortak.OrtakDil.K(KimlikVeSonuc.Hesap.KazikOrtusu_Bilgi_getter5(), sonuc.UzakDugumAdedi, sonuc.UzakDugumKn, sonuc.EnYakinKazikSiniriM, sonuc.EnKotu?.Ad, sonuc.EnKotu?.EnYakinKazikM));
        }
        if (sonuc.KonsolCiddi)
        {
            sonuc.Notlar.Add(QuadeLin.Ortak.OrtakDil.K(KimlikVeSonuc.Hesap.KazikOrtusu_Bilgi_getter6()));
        }
        else
        {
            sonuc.Notlar.Add(QuadeLin.Ortak.OrtakDil.K(KimlikVeSonuc.Hesap.KazikOrtusu_Bilgi_getter7(), sonuc.EnYakinKazikSiniriM));
        }

        return sonuc;
    }

    /// <summary>
    /// Returns the median of each pile's nearest-neighbour distance, in O(n²) comparisons.
    /// Coincident piles contribute 0.
    /// </summary>
    private static double KazikAraliginiOlc(IReadOnlyList<(double XM, double YM, int No)> k)
    {
        if (k.Count < 2)
        {
            return 0;
        }
        // Her kazık için en yakın komşu mesafesi ardından medyan (tipik aralık)
        var komsular = new List<double>();
        for (int i = 0; i < k.Count; i++)
        {
            double enKisa = double.MaxValue;
            for (int j = 0; j < k.Count; j++)
            {
                if (i == j)
                {
                    continue;
                }
                double mx = k[i].XM - k[j].XM;
                double my = k[i].YM - k[j].YM;
                double d = Math.Sqrt(mx * mx + my * my);
                if (d < enKisa)
                {
                    enKisa = d;
                }
            }
            if (enKisa < double.MaxValue)
            {
                komsular.Add(enKisa);
            }
        }
        if (komsular.Count == 0)
        {
            return 0;
        }
        komsular.Sort();
        // For an even count this takes the upper middle value: sorted [2, 3, 3, 4] gives index 2,
        // so 3.
        return komsular[komsular.Count / 2];
    }
}
