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
    /// <summary>
    /// Drawing units per paper millimetre. It scales the fixed paper sizes used below, such as text
    /// heights, offsets and the minimum wrap.
    /// </summary>
    double BirimMm { get; }

    /// <summary>
    /// Formatting uses the invariant culture, so decimals print with '.'. With no arguments the
    /// template is returned unformatted, so braces inside it stay literal.
    /// </summary>
    string C(string sablon, params object[] a) =>
        a.Length == 0 ? sablon : string.Format(CultureInfo.InvariantCulture, sablon, a);

    /// <summary>
    /// This default drops the angle. Implementations that do not reimplement it draw OlcuDusey's
    /// label unrotated.
    /// </summary>
    void Metin(string katman, double x, double y, double yukseklik, string metin, double aciDerece)
        => Metin(katman, x, y, yukseklik, metin);

    void CokluCizgi(string katman, IReadOnlyList<(double X, double Y)> p, bool kapali)
    {
        // Fewer than two points draw nothing. Closing needs more than two points, so a two-point
        // line is not traced back on itself.
        for (int i = 1; i < p.Count; i++) Cizgi(katman, p[i - 1].X, p[i - 1].Y, p[i].X, p[i].Y);
        if (kapali && p.Count > 2) Cizgi(katman, p[^1].X, p[^1].Y, p[0].X, p[0].Y);
    }

    /// <summary>
    /// This default ignores the diameter and k, drawing only the centreline.
    /// </summary>
    void Cubuk(string katman, double x1, double y1, double x2, double y2, double capMm, double k)
        => Cizgi(katman, x1, y1, x2, y2);

    void Daire(string katman, double cx, double cy, double r)
    {
        // A circle is approximated as a 48-sided polygon with 7.5° segments.
        const int n = 48;
        var p = new List<(double X, double Y)>(n);
        for (int i = 0; i < n; i++)
        {
            double t = 2 * Math.PI * i / n;
            p.Add((cx + r * Math.Cos(t), cy + r * Math.Sin(t)));
        }
        CokluCizgi(katman, p, true);
    }

    void BindirmeliHalka(string katman, string olcuKatmani, double cx, double cy, double r,
        double capMm, double bindirmeCm, double k)
    {
        // The wrap offset is the bar diameter in cm times k, but at least 0.6 paper mm. For
        // example, a 20 mm bar with k = 1 gives 2.
        double sarma = Math.Max(0.6 * BirimMm, capMm / 10.0 * k);
        IReadOnlyList<(double X, double Y)> noktalar = KazikDonatiDetayi.BindirmeliHalkaNoktalari(
            cx,
            cy,
            r,
            sarma,
            bindirmeCm * k,
            out double bindirmeAcisi);
        CokluCizgi(katman, noktalar, false);

        // The leader and lap text sit at half the returned lap angle, the middle of the overlap.
        double ortaAci = bindirmeAcisi / 2.0;
        double uzak = r + sarma + 9 * BirimMm;
        Cizgi(olcuKatmani, cx + (r + sarma) * Math.Cos(ortaAci), cy + (r + sarma) * Math.Sin(ortaAci),
            cx + uzak * Math.Cos(ortaAci), cy + uzak * Math.Sin(ortaAci));
        Metin(olcuKatmani, cx + (uzak + 3 * BirimMm) * Math.Cos(ortaAci), cy + (uzak + 3 * BirimMm) * Math.Sin(ortaAci),
            2.5 * BirimMm, C(ma.ox.MJ(), bindirmeCm));
        // End ticks mark angle 0 and the lap end, from 0.6 to 2.2 wrap offsets beyond the radius.
        foreach (double aci in new[] { 0, bindirmeAcisi })
        {
            Cizgi(olcuKatmani,
                cx + (r + sarma * 0.6) * Math.Cos(aci), cy + (r + sarma * 0.6) * Math.Sin(aci),
                cx + (r + sarma * 2.2) * Math.Cos(aci), cy + (r + sarma * 2.2) * Math.Sin(aci));
        }
    }

    void OlcuYatay(string katman, double x1, double x2, double y, string etiket, double tik)
    {
        Cizgi(katman, x1, y, x2, y);
        Cizgi(katman, x1, y - tik, x1, y + tik);
        Cizgi(katman, x2, y - tik, x2, y + tik);
        double yk = 1.8 * BirimMm;
        // Centring assumes a character width of about 0.62 × height, which is half of that per
        // character.
        Metin(katman, (x1 + x2) / 2 - etiket.Length * yk * 0.31, y + tik * 1.4, yk, etiket);
    }

    void OlcuDusey(string katman, double x, double y1, double y2, string etiket, double tik)
    {
        Cizgi(katman, x, y1, x, y2);
        Cizgi(katman, x - tik, y1, x + tik, y1);
        Cizgi(katman, x - tik, y2, x + tik, y2);
        double yk = 1.8 * BirimMm;
        // The text is rotated 90°, so the length correction is applied along y.
        Metin(katman, x - tik * 1.4, (y1 + y2) / 2 - etiket.Length * yk * 0.31, yk, etiket, 90d);
    }

    /// <summary>
    /// Poz balonu: daire içi poz numarası, yanında adı, altında boyu.
    /// </summary>
    void Balon(string katman, double cx, double y, string no, string ad, string boy, double olcek)
    {
        // olcek enlarges the whole bubble. The radius is 1.35 text heights.
        double yk = 2.5 * BirimMm * olcek;
        double r = 1.35 * yk;
        // Circle, gap and name are centred as a group on cx. For example, with BirimMm 1, olcek 1
        // and a 4-character name: 6.75 + 1.6 + 6.2 = 14.55.
        double toplam = 2 * r + 1.6 * BirimMm + ad.Length * yk * 0.62;
        double baslangic = cx - toplam / 2;
        Daire(katman, baslangic + r, y, r);
        Metin(katman, baslangic + r - no.Length * yk * 0.30, y - yk * 0.36, yk * 0.92, no);
        Metin(katman, baslangic + 2 * r + 1.6 * BirimMm, y - yk * 0.36, yk, ad);
        // The length text is centred on cx, 4.4 text heights below the bubble's centre.
        Metin(katman, cx - boy.Length * yk * 0.26, y - 4.4 * yk, yk * 0.85, boy);
    }
}
