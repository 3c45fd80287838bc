/*
 * Shared helpers for the sheet drawings: picking a scale, culture-aware number and elevation text,
 * a rough text width estimate, and the title block added to a page's command list.
 */
using VeriRaporu.Model;

namespace VeriRaporu.Cizim;

/// <summary>Vaziyet/Kesit/Çit çizimlerinin ortak yardımcıları.</summary>
public static class PaftaOrtak
{
    /// <summary>
    /// Kept in ascending order because Sigdir returns the first entry that fits, which is the
    /// largest scale.
    /// </summary>
    public static readonly int[] Olcekler = { 50, 100, 200, 250, 500, 1000, 2000, 2500, 5000, 10000 };

    public static int Sigdir(double uzunlukM, double kagitMm)
    {
        foreach (var oz in Olcekler)
            if (uzunlukM * 1000.0 / oz <= kagitMm) return oz;
        return Olcekler[^1];
    }

    public static string F(double v, string bicim = "0.00") => v.ToString(bicim, QuadeLin.Ortak.OrtakDil.Kultur);

    /// <summary>
    /// The ±0.005 threshold matches two-decimal rounding, so a value printed as 0.00 gets a blank
    /// instead of a sign.
    /// </summary>
    public static string Kot(double v) => (v > 0.005 ? "+" : v < -0.005 ? "−" : " ") + F(Math.Abs(v));

    /// <summary>Açıklama kutusu için tahmini metin genişliği (harf başına ~0.78 satır yüksekliği).</summary>
    public static double MetinGenisligi(string metin, double yukseklikMm) => metin.Length * 0.78 * yukseklikMm;

    public static void Antet(CizimSayfasi s, string katman, VeriRaporuProjesi p, string cizimAdi, string olcekMetni)
    {
        // The 92 × 30 mm box is inset 8 mm from the page's maximum X and Y edges.
        double sag = s.GenislikMm - 8.0 - 92.0;
        double ust = s.YukseklikMm - 8.0 - 30.0;
        s.Komutlar.Add(new Dikdortgen(katman, sag, ust, 92.0, 30.0, (255, 255, 255), true, 0.35));
        s.Komutlar.Add(new Dikdortgen(katman, sag, ust, 92.0, 6.6, (31, 55, 79)));
        var k = p.Kunye;
        (string Metin, double Yukseklik, bool Kalin)[] satirlar =
        {
            (string.IsNullOrWhiteSpace(k.YukleniciFirma) ? "GeoteknikPro" : k.YukleniciFirma, 2.4, true),
            (string.IsNullOrWhiteSpace(k.ProjeAdi) ? "GeoteknikPro" : k.ProjeAdi, 2.0, false),
            (cizimAdi, 2.6, true),
            (olcekMetni, 1.8, false),
            (QuadeLin.Ortak.OrtakDil.Sec("Tarih: ", "Date: ") + (k.RaporTarihi.Length > 0 ? k.RaporTarihi : "GeoteknikPro")
                + " / " + QuadeLin.Ortak.OrtakDil.Sec("No: ", "No: ") + (k.RaporNo.Length > 0 ? k.RaporNo : "GeoteknikPro"), 1.7, false),
        };
        // Each row advances by its height plus 3 mm, so the five rows end at 27.7 mm, inside the
        // 30 mm box. Separators go under the project name and the drawing name.
        double y = ust + 2.2;
        for (int i = 0; i < satirlar.Length; i++)
        {
            var (metin, yukseklik, kalin) = satirlar[i];
            s.Komutlar.Add(new Yazi(katman, sag + 3, y, yukseklik, metin, YaziHiza.Sol, false, kalin, 86,
                i == 0 ? (255, 255, 255) : null));
            y += yukseklik + 3;
            if (i is 1 or 2)
                s.Komutlar.Add(new Cizgi(katman, sag, y - 1.5, sag + 92, y - 1.5, 0.18));
        }
    }
}
