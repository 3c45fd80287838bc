/*
 * Defines the layer set and drawing surface for reinforcement details, plus shared helpers built
 * only from that surface's primitives. The helpers turn paper millimetres into model units by
 * multiplying by BirimMm. BindirmeliHalka draws a lapped ring with a leader and end ticks, and
 * Balon centres a position bubble on a point.
 */
using System.Globalization;
using QuadeLin.Ortak;

namespace QuadeLin.Cizim;

/// <summary>Donatı çiziminde kullanılan katman adları.</summary>
public sealed record DonatiKatmanlari(
    string Boyuna,
    string Fret,
    string Ring,
    string Yazi,
    string Olcu,
    string? ZRot = null);

/// <summary>
/// Donatı çizimi için pafta yüzeyi: çizgi ve metin temel işlemleri üzerine kurulu yardımcılar.
/// </summary>
public interface IDonatiKalemi : IPaftaYuzeyi
{
    double BirimMm { get; }

    /// <summary>Bir katmana verilen açıyla döndürülmüş metin.</summary>
    void Metin(string katman, double x, double y, double yukseklik, string metin, double aciDerece);

    void CokluCizgi(string katman, IReadOnlyList<(double X, double Y)> p, bool kapali);

    void Daire(string katman, double cx, double cy, double r);

    void OlcuYatay(string katman, double x1, double x2, double y, string etiket, double tik);

    void OlcuDusey(string katman, double x, double y1, double y2, string etiket, double tik);
}

/// <summary>
/// The drawing helpers of <see cref="IDonatiKalemi"/> that every surface shares (written as extension
/// members: the net48 runtime has no default interface members).
/// </summary>
public static class DonatiKalemiIslemleri
{
    /// <summary>
    /// With no arguments the template is returned untouched, so its braces are never parsed;
    /// otherwise formatting is culture-invariant.
    /// </summary>
    public static string C(this IDonatiKalemi kalem, string sablon, params object[] a) =>
        a.Length == 0 ? sablon : string.Format(CultureInfo.InvariantCulture, sablon, a);

    public static void Cubuk(this IDonatiKalemi kalem, string katman, double x1, double y1, double x2, double y2, double capMm, double k)
        => kalem.Cizgi(katman, x1, y1, x2, y2);


    public static void BindirmeliHalka(this IDonatiKalemi kalem, string katman, string olcuKatmani, double cx, double cy, double r,
        double capMm, double bindirmeCm, double k)
    {
        // The wrap offset is the larger of 0.6 paper mm and the bar diameter in cm times k; for
        // capMm 16 and k 1 that is max(0.6·BirimMm, 1.6).
        double sarma = Math.Max(0.6 * kalem.BirimMm, capMm / 10.0 * k);
        IReadOnlyList<(double X, double Y)> noktalar = KazikDonatiDetayi.BindirmeliHalkaNoktalari(
            cx,
            cy,
            r,
            sarma,
            bindirmeCm * k,
            out double bindirmeAcisi);
        kalem.CokluCizgi(katman, noktalar, false);

        // The angles are radians, as Math.Cos expects; the leader runs along the lap's mid-angle,
        // from the ring's outer edge to 9 paper mm beyond it.
        double ortaAci = bindirmeAcisi / 2.0;
        double uzak = r + sarma + 9 * kalem.BirimMm;
        kalem.Cizgi(olcuKatmani, cx + (r + sarma) * Math.Cos(ortaAci), cy + (r + sarma) * Math.Sin(ortaAci),
            cx + uzak * Math.Cos(ortaAci), cy + uzak * Math.Sin(ortaAci));
        kalem.Metin(olcuKatmani, cx + (uzak + 3 * kalem.BirimMm) * Math.Cos(ortaAci), cy + (uzak + 3 * kalem.BirimMm) * Math.Sin(ortaAci),
            2.5 * kalem.BirimMm, kalem.C(ma.ox.MJ(), bindirmeCm));
        // Ticks at angle 0 and at the lap angle, spanning 0.6 to 2.2 wrap offsets past the radius,
        // mark both lap ends.
        foreach (double aci in new[] { 0, bindirmeAcisi })
        {
            kalem.Cizgi(olcuKatmani,
                cx + (r + sarma * 0.6) * Math.Cos(aci), cy + (r + sarma * 0.6) * Math.Sin(aci),
                cx + (r + sarma * 2.2) * Math.Cos(aci), cy + (r + sarma * 2.2) * Math.Sin(aci));
        }
    }

    /// <summary>
    /// Poz balonu: daire içi poz numarası, yanında adı, altında boyu.
    /// </summary>
    public static void Balon(this IDonatiKalemi kalem, string katman, double cx, double y, string no, string ad, string boy, double olcek)
    {
        double yk = 2.5 * kalem.BirimMm * olcek;
        double r = 1.35 * yk;
        // With BirimMm 1, olcek 1 and a 3-character name: yk 2.5, r 3.375, total 6.75 + 1.6 + 4.65
        // = 13.0, so drawing starts at cx − 6.5.
        double toplam = 2 * r + 1.6 * kalem.BirimMm + ad.Length * yk * 0.62;
        double baslangic = cx - toplam / 2;
        kalem.Daire(katman, baslangic + r, y, r);
        kalem.Metin(katman, baslangic + r - no.Length * yk * 0.30, y - yk * 0.36, yk * 0.92, no);
        kalem.Metin(katman, baslangic + 2 * r + 1.6 * kalem.BirimMm, y - yk * 0.36, yk, ad);
        kalem.Metin(katman, cx - boy.Length * yk * 0.26, y - 4.4 * yk, yk * 0.85, boy);
    }
}
