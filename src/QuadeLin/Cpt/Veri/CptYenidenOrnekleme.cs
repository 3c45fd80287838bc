using System.Globalization;

namespace QuadeLin.Cpt.Veri;

/// <summary>Yeniden örnekleme (eşit aralık) ayarları.</summary>
/// <remarks>
/// <para>Bu ayarlar yalnız yeni bir eşit aralık dizisi ÜRETİR; kaynak sondajın okumaları
/// değiştirilmez.</para>
/// </remarks>
public sealed class YenidenOrneklemeAyari
{
    /// <summary>Üretilecek dizinin eşit aralığı (m). Örn. 0.02.</summary>
    public double Aralik { get; set; } = 0.02;

    /// <summary>Aralık içindeki/arası değerlerin türetme yöntemi.</summary>
    public YenidenOrneklemeYontemi Yontem { get; set; } = YenidenOrneklemeYontemi.NoktaAraDegeri;

    /// <summary>En büyük boşluk eşiği (m). Bu eşiği aşan iki ham okuma arasında interpolasyonla
    /// değer üretilmez (değer <c>null</c> kalır): okuma noktası ASLA uydurulmaz. <c>null</c> ise
    /// <c>2.5 × ham okuma aralığı</c> (ham aralık yoksa <c>2.5 × hedef aralık</c>) kullanılır.</summary>
    public double? EnBuyukDoldurulanBosluk { get; set; }
}

/// <summary>Mevcut okuma dizisini yeni eşit aralıklı diziye dönüştürür. Orijinal okumalar
/// değiştirilmez; çıktı yeni bir <see cref="CptSondaj"/> nesnesidir.</summary>
/// <remarks>
/// <para>Üretilen derinlikler hedef aralığın katlarıdır: ilk nokta en sığ okumadan küçük olmayan
/// ilk kat, son nokta en derin okumadan büyük olmayan son kattır.</para>
/// </remarks>
public static class CptYenidenOrnekleme
{
    /// <summary>Mevcut sondajı eşit aralıklı yeni bir sondaja dönüştürür.</summary>
    /// <param name="kaynak">Kaynak sondaj (değiştirilmez).</param>
    /// <param name="ayar">Aralık + yöntem ayarı. <c>null</c> verilirse varsayılanlar kullanılır.</param>
    /// <returns>Başlık/konum/meta alanları kopyalanmış, eşit aralıklı okumalara sahip YENİ sondaj.</returns>
    /// <remarks>
    /// Yöntemler:
    /// <list type="bullet">
    /// <item><description><see cref="YenidenOrneklemeYontemi.NoktaAraDegeri"/>: hedef derinlikte zaten
    /// varsa o okumanın <see cref="CptOkuma.QcMPa"/>/<see cref="CptOkuma.FsKPa"/>/<see cref="CptOkuma.U2KPa"/>/<see cref="CptOkuma.EgimDeg"/>
    /// değeri aynen kopyalanır. Yoksa <b>lineer interpolasyon</b> ile bir önceki ve bir sonraki
    /// okuma arasında oran uygulanarak hesaplanır; aradaki boşluk eşiği aşıyorsa değer üretilmez.</description></item>
    /// <item><description><see cref="YenidenOrneklemeYontemi.AralikOrtalamasi"/>: her hedef derinlikten
    /// ±Aralık/2 uzaklığındaki tüm okumaların ortalaması yazılır. Pencerede okuma yoksa
    /// nokta-ara-değer yöntemiyle türetilir.</description></item>
    /// <item><description><see cref="YenidenOrneklemeYontemi.AralikEnKucuk"/>: aynı pencere için en küçük
    /// değer yazılır.</description></item>
    /// </list>
    /// Eğim her yöntemde nokta-ara-değer ile türetilir.</remarks>
    public static CptSondaj Uygula(CptSondaj kaynak, YenidenOrneklemeAyari ayar)
    {
        ayar ??= new YenidenOrneklemeAyari();
        // A zero or negative interval would divide by zero when the grid is built, so it falls
        // back to 0.02 m.
        double d = ayar.Aralik > 0 ? ayar.Aralik : 0.02;
        double ham = kaynak.HamAralik();          // 0 ise boşluk eşiği hedef aralıktan türetilir
        // An explicit limit is used as given, and 0 leaves every interpolated point empty.
        // Example: a raw spacing of 0.01 m gives a limit of 0.025 m.
        double engeme = ayar.EnBuyukDoldurulanBosluk ?? 2.5 * (ham > 0 ? ham : d);

        var yeni = KaynakKopya(kaynak);
        // The interval is written with the current culture, so the label shows 0,02 or 0.02
        // depending on the machine.
        yeni.Kaynak = (string.IsNullOrEmpty(kaynak.Kaynak) ? "Sondaj" : kaynak.Kaynak)
                      + " → Yenidenörneklenmiş (" + d.ToString(System.Globalization.CultureInfo.CurrentCulture) + " m, " + YontemEtiketi(ayar.Yontem) + ")";

        // Readings without a depth are dropped and the rest are sorted, because KaydıBul
        // binary-searches each metric by ascending depth.
        var kayit = kaynak.Okumalar.Where(d2 => !double.IsNaN(d2.Z)).OrderBy(d2 => d2.Z).ToList();
        if (kayit.Count == 0)
            return yeni;

        double anker = kayit[0].Z;
        double ac = kayit[^1].Z;
        // The 1e-9 stops a shallowest reading that already sits on a multiple of d from being
        // pushed to the next multiple by rounding. Example: shallowest 0.13 m with d 0.02 gives
        // ceil(6.5) × 0.02 = 0.14 m.
        double ilk = Math.Ceiling(anker / d - 1e-9) * d;
        // Example: deepest 1.00 m, first point 0.14 m, d 0.02 gives 43 + 1 = 44 points, the last
        // at 1.00 m. Readings only at 0.13 and 0.135 m give 0 points, since no multiple lies
        // between them, and the header copy is returned without readings.
        int sayi = (int)Math.Floor((ac - ilk) / d + 1e-9) + 1;
        if (sayi <= 0)
            return yeni;

        // Her metrik için null/NaN olmayan ham (derinlik, değer) dizisi.
        var qc = Dizi(kayit, d2 => d2.QcMPa);
        var fs = Dizi(kayit, d2 => d2.FsKPa);
        var u2 = Dizi(kayit, d2 => d2.U2KPa);
        var egim = Dizi(kayit, d2 => d2.EgimDeg);

        for (int k = 0; k < sayi; k++)
        {
            // Rounding to 6 decimals removes drift from ilk + k × d, so grid depths still match
            // raw depths within the 1e-7 tolerance used in DegerUret.
            double z = Math.Round(ilk + k * d, 6);
            yeni.Okumalar.Add(new CptOkuma
            {
                Z = z,
                QcMPa = DegerUret(qc, z, d, ayar.Yontem, engeme),
                FsKPa = DegerUret(fs, z, d, ayar.Yontem, engeme),
                U2KPa = DegerUret(u2, z, d, ayar.Yontem, engeme),
                // Eğim, seçilen yöntemden bağımsız olarak nokta-ara-değer ile türetilir.
                EgimDeg = DegerUret(egim, z, d, YenidenOrneklemeYontemi.NoktaAraDegeri, engeme),
            });
        }
        return yeni;
    }

    private static string YontemEtiketi(YenidenOrneklemeYontemi y) => y switch
    {
        YenidenOrneklemeYontemi.AralikOrtalamasi => "aralık ortalaması",
        YenidenOrneklemeYontemi.AralikEnKucuk => "aralık en küçük",
        _ => "nokta-ara değer"
    };

    /// <summary>
    /// Only header fields are copied; the source readings are not carried over.
    /// </summary>
    private static CptSondaj KaynakKopya(CptSondaj kaynak) => new()
    {
        Ad = kaynak.Ad,
        ProjeAdi = kaynak.ProjeAdi,
        Konum = kaynak.Konum,
        KoniTipi = kaynak.KoniTipi,
        Operator = kaynak.Operator,
        Tarih = kaynak.Tarih,
        Kaynak = kaynak.Kaynak,
        Easting = kaynak.Easting,
        Northing = kaynak.Northing,
        ZeminKotu = kaynak.ZeminKotu,
        OnDelgi = kaynak.OnDelgi,
        YassDerinligi = kaynak.YassDerinligi,
        KoniAlanOrani = kaynak.KoniAlanOrani,
    };

    private static List<(double Z, double Deger)> Dizi(List<CptOkuma> kayit, Func<CptOkuma, double?> al)
    {
        var dizi = new List<(double, double)>(kayit.Count);
        foreach (var k in kayit)
        {
            double? v = al(k);
            // Null and NaN values are skipped for each metric separately, so a gap in one metric
            // does not thin the others. Interpolation then bridges only that metric's own
            // neighbours.
            if (v.HasValue && !double.IsNaN(v.Value))
                dizi.Add((k.Z, v.Value));
        }
        return dizi;
    }

    private static double? DegerUret(List<(double Z, double Deger)> k, double z, double d, YenidenOrneklemeYontemi y, double engeme)
    {
        // A metric with no usable values is null at every grid depth.
        if (k.Count == 0) return null;

        // Aralık ortalaması / aralık en küçüğü: (z - d/2, z + d/2] penceresindeki okumalar (1e-7 kaydırmalı);
        // sınırdaki bir okuma yalnız bir pencereye girer. Pencerede okuma yoksa nokta-ara-değere düşülür.
        if (y != YenidenOrneklemeYontemi.NoktaAraDegeri)
        {
            // Example: d 0.02 and z 0.10 give the window (0.09, 0.11]. A reading at 0.11 counts
            // for 0.10, not for 0.12.
            double alt = z - d / 2 + 1e-7;
            double ustSinir = z + d / 2 + 1e-7;
            double toplam = 0;
            double enKucuk = double.MaxValue;
            int adet = 0;
            for (int i = KaydıBul(k, alt); i < k.Count && k[i].Z <= ustSinir; i++)
            {
                toplam += k[i].Deger;
                if (k[i].Deger < enKucuk) enKucuk = k[i].Deger;
                adet++;
            }
            if (adet > 0)
                return y == YenidenOrneklemeYontemi.AralikEnKucuk ? enKucuk : toplam / adet;
        }

        // Nokta arası değer: hedef derinlikte okuma varsa aynen kopyalanır, yoksa komşu iki okuma
        // arasında lineer interpolasyon yapılır.
        int ust = KaydıBul(k, z - 1e-7);
        if (ust < k.Count && Math.Abs(k[ust].Z - z) <= 1e-7)
            return k[ust].Deger; // derinlikte ham kayıt var: aynen kopyalanır
        // A metric may start deeper or end shallower than the grid, so points outside its own
        // range stay null.
        if (ust == 0 || ust >= k.Count) return null; // aralık dışı derinlikte değer üretilmez
        var (z1, v1) = k[ust - 1];
        var (z2, v2) = k[ust];
        // Example: a raw spacing of 0.02 gives a 0.05 m limit, so readings at 1.00 and 1.10 m
        // leave 1.02 to 1.08 m empty.
        if (z2 - z1 > engeme + 1e-7) return null;    // engellenen boşluk → üretilmez (uydurma yok)
        if (z2 - z1 <= 1e-7) return v1;              // çakışık okumalar: öncekinin değeri
        // Example: 2.0 at 1.00 m and 4.0 at 1.04 m give 3.0 at 1.02 m.
        return v1 + (v2 - v1) * (z - z1) / (z2 - z1);
    }

    /// <summary>z değerinden küçük olmayan ilk indeksi döndürür (ikili arama).</summary>
    private static int KaydıBul(List<(double Z, double Deger)> k, double z)
    {
        int lo = 0, hi = k.Count;
        while (lo < hi)
        {
            // This is a lower-bound search. It returns Count when every depth is below z.
            int orta = (lo + hi) >> 1;
            if (k[orta].Z < z) lo = orta + 1; else hi = orta;
        }
        return lo;
    }
}
