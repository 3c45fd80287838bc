using QuadeLin.Ortak;

namespace QuadeLin.Cizim;

/// <summary>
/// Ortak pafta antet kutusu: sağ altta, başlık satırı ve altında etiket/değer satırlarından
/// oluşan bir tablo. Satırlar 7 mm arayla dizilir.
/// </summary>
public static class Antet
{
    /// <summary>Antet kutusunun genişliği.</summary>
    public const double GenislikMm = 190d;

    /// <summary>Etiket kolonunun genişliği.</summary>
    public const double EtiketGenisligiMm = 42d;

    /// <summary>
    /// Row height: 2.5 mm text on a 2.25 mm baseline sits centred in it, since (7 − 2.5) / 2 =
    /// 2.25.
    /// </summary>
    public const double SatirMm = 7d;
    public const double BaslikMm = 11d;

    private const double PadMm = 2d;

    /// <summary>Antet satırları sırasıyla (etiket, değer).</summary>
    public static IReadOnlyList<(string Etiket, string Deger)> Satirlar(PaftaKimligi k)
    {
        // Blank or whitespace-only values get the same fallback text as an empty section line. All
        // other values are trimmed.
        static string B(string s) => string.IsNullOrWhiteSpace(s) ? ma.ox.Ih() : s.Trim();
        static string E(string s) => OrtakDil.C(s);
        var kunye = k.KunyeSatiri();
        return new[]
        {
            (E(Etiketler.Antet_Proje), B(k.ProjeAdi)),
            (E(Etiketler.Antet_Konu), B(k.Konu)),
            (E(Etiketler.Antet_KesitNo), kunye.Length > 0 ? kunye : ma.ox.Ih()),
            (E(Etiketler.Antet_Isveren), B(k.Isveren)),
            (E(Etiketler.Antet_Muellif), B(k.Muellif)),
            (E(Etiketler.Antet_Firma), B(k.Firma)),
            (E(Etiketler.Antet_Yonetmelik), B(k.Yonetmelik)),
            (E(Etiketler.Antet_Malzeme), B(k.Malzeme)),
            (E(Etiketler.Antet_Olcek), B(k.Olcek)),
            (E(Etiketler.Antet_Tarih), B(k.Tarih)),
            (E(Etiketler.Antet_PaftaAdi), B(k.PaftaAdi)),
            (E(Etiketler.Antet_PaftaNo), B(k.PaftaNo)),
            (E(Etiketler.Antet_Yedek1), ma.ox.dT()),
            (E(Etiketler.Antet_Yedek2), ma.ox.dT()),
            (E(Etiketler.Antet_YedekD), ma.ox.dT()),
        };
    }

    /// <summary>
    /// Satirlar always yields 15 rows, so the height is 11 + 15 × 7 = 116 mm. The row list is built
    /// only to count it.
    /// </summary>
    public static double YukseklikMm(PaftaKimligi k) => BaslikMm + Satirlar(k).Count * SatirMm;

    /// <summary>
    /// A1 çerçevesinin sağ-altına çizer ve kutunun sol kenarını döndürür.
    /// </summary>
    public static double Ciz(IPaftaYuzeyi yuzey, PaftaKimligi kimlik, Olcek olcek)
    {
        ArgumentNullException.ThrowIfNull(yuzey);
        ArgumentNullException.ThrowIfNull(kimlik);
        // This overload anchors the box to the fixed A1 inner frame (x 831, y 10). It matches only
        // a sheet drawn with PaftaBoyu.A1Boyu; other sizes need the corner passed in.
        double sagXMm = A1.CerceveSag;
        double altYMm = A1.CerceveAlt;
        return Ciz(yuzey, kimlik, olcek, sagXMm, altYMm);
    }

    /// <summary>
    /// Sağ-altı verilen yere çizer ve kutunun sol kenarını döndürür.
    /// </summary>
    public static double Ciz(IPaftaYuzeyi yuzey, PaftaKimligi kimlik, Olcek olcek, double sagXMm, double altYMm)
    {
        ArgumentNullException.ThrowIfNull(yuzey);
        ArgumentNullException.ThrowIfNull(kimlik);

        var satirlar = Satirlar(kimlik);
        double yukseklik = YukseklikMm(kimlik);
        // For example, 831 − 190 = 641 for the A1 default.
        double solXMm = sagXMm - GenislikMm;

        Kutu(Katman.Antet, solXMm, altYMm, sagXMm, altYMm + yukseklik);
        // The title band sits at the top of the box. This line separates the title band from the
        // first row.
        double baslikAltY = altYMm + yukseklik - BaslikMm;
        Cizgi(Katman.Antet, solXMm, baslikAltY, sagXMm, baslikAltY);
        Yaz(Katman.Yazi, solXMm + PadMm, baslikAltY + 3, 5d, Etiketler.Antet_Baslik);

        double satirAltY = baslikAltY;
        foreach (var (etiket, deger) in satirlar)
        {
            // The row edge is decremented before drawing, so each row spans [satirAltY, satirAltY + 7].
            // After 15 rows satirAltY equals altYMm, and the last row line lies on the box bottom.
            satirAltY -= SatirMm;
            Cizgi(Katman.Antet, solXMm, satirAltY, sagXMm, satirAltY);
            // The label/value divider is drawn per row, so it never crosses the title band.
            Cizgi(Katman.Antet, solXMm + EtiketGenisligiMm, satirAltY, solXMm + EtiketGenisligiMm, satirAltY + SatirMm);
            double taban = satirAltY + 2.25;
            Yaz(Katman.Yazi, solXMm + PadMm, taban, 2.5, etiket);
            // A zero-length value draws only its label.
            if (deger.Length > 0)
                Yaz(Katman.Yazi, solXMm + EtiketGenisligiMm + PadMm, taban, 2.5, deger);
        }

        // Kimliği boş bir antetin altına uyarı yazılır.
        if (kimlik.Bos)
        {
            // The warning goes 4 mm below the box, outside it. With the A1 default this is y = 6,
            // between the frame and the sheet edge.
            Yaz(Katman.Not, solXMm, altYMm - 4, 1.8,
                OrtakDil.C(Etiketler.Antet_Uyari));
        }
        return solXMm;

        // Every paper-mm coordinate and text height passes through the scale, so the surface
        // receives model units.
        double Mm(double mm) => olcek.Mm(mm);

        void Cizgi(string kat, double x1, double y1, double x2, double y2)
            => yuzey.Cizgi(kat, Mm(x1), Mm(y1), Mm(x2), Mm(y2));

        void Kutu(string kat, double x1, double y1, double x2, double y2)
        {
            Cizgi(kat, x1, y1, x2, y1);
            Cizgi(kat, x2, y1, x2, y2);
            Cizgi(kat, x2, y2, x1, y2);
            Cizgi(kat, x1, y2, x1, y1);
        }

        void Yaz(string kat, double x, double y, double hMm, string s)
            => yuzey.Metin(kat, Mm(x), Mm(y), Mm(hMm), s);
    }

    /// <summary>
    /// Pafta çerçevesi: sayfa kenarı ve kenar paylarıyla içte kalan iç çerçeve.
    /// </summary>
    public static void Cerceve(IPaftaYuzeyi yuzey, Olcek olcek)
    {
        Cerceve(yuzey, olcek, PaftaBoyu.A1Boyu);
    }

    public static void Cerceve(IPaftaYuzeyi yuzey, Olcek olcek, PaftaBoyu boy)
    {
        ArgumentNullException.ThrowIfNull(yuzey);
        // Dış çevre sayfanın kendisi; iç çerçeve kenar paylarıyla içte.
        Cizgi(0, 0, boy.GenislikMm, 0);
        Cizgi(boy.GenislikMm, 0, boy.GenislikMm, boy.YukseklikMm);
        Cizgi(boy.GenislikMm, boy.YukseklikMm, 0, boy.YukseklikMm);
        Cizgi(0, boy.YukseklikMm, 0, 0);
        Cizgi(boy.CerceveSol, boy.CerceveAlt, boy.CerceveSag, boy.CerceveAlt);
        Cizgi(boy.CerceveSag, boy.CerceveAlt, boy.CerceveSag, boy.CerceveUst);
        Cizgi(boy.CerceveSag, boy.CerceveUst, boy.CerceveSol, boy.CerceveUst);
        Cizgi(boy.CerceveSol, boy.CerceveUst, boy.CerceveSol, boy.CerceveAlt);

        double Mm(double mm) => olcek.Mm(mm);

        void Cizgi(double x1, double y1, double x2, double y2)
            => yuzey.Cizgi(Katman.Cerceve, Mm(x1), Mm(y1), Mm(x2), Mm(y2));
    }
}
