/*
 * Builds SVG markup for P–Δy charts as plain strings. EgrilerSvg makes one curve per requested
 * depth, plus a dashed reduced curve for each depth when a group factor below one applies.
 * ProfilSvg makes a single series against depth. Both pass a list of (name, dashed, points) series
 * to the private Svg method, which scales every series to the largest values found and draws the
 * polylines, a frame, axis labels and a legend. All numbers are written with the invariant
 * culture, so decimal points stay dots in any locale.
 */
using System.Globalization;
using System.Text;
using KazikTemelleri.Domain;
using KazikTemelleri.Tbdy;

namespace KazikTemelleri.Hesap;

/// <summary>
/// P–Δy grafiklerinin SVG çizimi: derinliğe göre eğri ailesi ve derinlik profili.
/// </summary>
public static class PyGrafik
{
    public static string EgrilerSvg(KazikProjesi proje, double[] derinliklerM, double yMaksM = 0.1,
        int genislik = 860, int yukseklik = 560)
    {
        var k = proje.Kazik;
        // The factor stays 1.0 for a pile with no group row number or a near-zero diameter.
        // Otherwise it comes from the row number, the total row count (at least 1) and the
        // spacing-to-diameter ratio.
        double zarf = 1.0;
        if (proje.GrupSiraNo > 0 && k.CapM > 1e-9)
            zarf = Denk16C1.BetaGZarf(proje.GrupSiraNo, Math.Max(1, proje.GrupToplamSira), proje.GrupAralikM / k.CapM);
        var seriler = new List<(string Ad, bool Kesik, (double p, double y)[] Nokta)>();
        foreach (double z in derinliklerM)
        {
            // Depth is measured down from the top elevation. For example, a top of 100 m and z = 3
            // m give an elevation of 97 m.
            double kot = proje.Zemin.UstKotM - z;
            var tab = proje.Zemin.KottakiTabaka(kot);
            // Depths that fall outside every layer are skipped, so there can be fewer series than
            // requested depths.
            if (tab == null) continue;
            double gamma = proje.Zemin.EfektifGerilmeKpa(kot);
            // The unreduced curve passes 1.0 where the dashed curve below passes the group factor.
            var egri = PyEgrisi.Egri(tab, z, gamma, k.CapM, 1.0, yMaksM, 40);
            // Item1 of each curve point is plotted on the horizontal axis and Item2 on the
            // vertical axis.
            seriler.Add(($"z={A(z)} m", false, egri.Select(n => (n.Item1, n.Item2)).ToArray()));
            // The tolerance keeps a factor that is 1 up to rounding from adding a duplicate dashed
            // curve.
            if (zarf < 0.999999999)
            {
                var e2 = PyEgrisi.Egri(tab, z, gamma, k.CapM, zarf, yMaksM, 40);
                seriler.Add(($"z={A(z)} m · βG·p, β={A(zarf)}", true, e2.Select(n => (n.Item1, n.Item2)).ToArray()));
            }
        }
        string baslik = "P–Δy eğrileri · Ref. 3 Bölüm 3.6" + (zarf < 0.999999999 ? $" (kesik: βG·p zarfı, β={A(zarf)})" : "");
        return Svg(baslik, "Kazık yatay düzlemsel deplasmanı, Δy (mm)", "Yatay zemin reaksiyonu, p (kPa)", seriler,
            genislik, yukseklik);
    }

    public static string ProfilSvg(KazikProjesi proje, int genislik = 500, int yukseklik = 640)
    {
        // The profile tuples are swapped so the value runs horizontally and Item1 runs vertically.
        var kot = PyEgrisi.DerinlikProfili(proje.Zemin, proje.Kazik.CapM, 0.5);
        var seriler = new List<(string Ad, bool Kesik, (double p, double y)[] Nokta)>
        {
            ("Ksat, kPa", false, kot.Select(k => (k.Item2, k.Item1)).ToArray()),
        };
        // Setting yUstT to true makes the vertical axis grow downward.
        return Svg("Zemin yatak katsayısı — derinlik", "ksat ve pu (kPa)", "Sıkıştırma bölgesi üstü kotu, m",
            seriler, genislik, yukseklik, yUstT: true);
    }

    private static string Svg(string baslik, string xAd, string yAd,
        List<(string Ad, bool Kesik, (double p, double y)[] Nokta)> seriler, int g, int y0, bool yUstT = false)
    {
        // The 180 px right margin is where the legend is drawn.
        const int solM = 70, sagM = 180, ustM = 40, altM = 50;
        // Starting at 1e-9 keeps PX and PY from dividing by zero when there are no series or all
        // values are zero.
        double xMaks = 1e-9, yMaks = 1e-9;
        foreach (var (_, _, n) in seriler)
            foreach (var (p, y) in n)
            {
                xMaks = Math.Max(xMaks, p);
                yMaks = Math.Max(yMaks, y);
            }
        // Colours cycle modulo six, so a seventh series reuses the first colour.
        string[] renk = ["#1a5fb4", "#c64600", "#2a7f3e", "#7b3294", "#555555", "#a67c00"];
        var s = new StringBuilder();
        s.Append($"<svg viewBox=\"0 0 {g} {y0}\"").Append(" width=\"100%\" xmlns=\"http://www.w3.org/2000/svg\" role=\"img\"><rect width=\"100%\" height=\"100%\" fill=\"#ffffff\"/>");
        s.Append($"<text x=\"{solM}\" y=\"22\" font-size=\"15\" font-weight=\"bold\">{baslik}</text>");
        s.Append($"<rect x=\"{solM}\" y=\"{ustM}\" width=\"{g - solM - sagM}\"").Append($" height=\"{y0 - ustM - altM}\" fill=\"none\" stroke=\"#111\"/>");
        s.Append($"<text x=\"{(solM + g - sagM) / 2}\" y=\"{y0 - 12}\" text-anchor=\"middle\" font-size=\"12\">{xAd}</text>");
        s.Append($"<text x=\"14\" y=\"{(ustM + y0 - altM) / 2}\"").Append($" transform=\"rotate(-90,14,{(ustM + y0 - altM) / 2})\" text-anchor=\"middle\" font-size=\"12\">{yAd}</text>");
        // Only the maximum value is labelled on each axis, placed at the end of that axis.
        s.Append($"<text x=\"{PX(xMaks).ToString(CultureInfo.InvariantCulture)}\" y=\"{y0 - altM + 16}\" text-anchor=\"middle\" font-size=\"10\">{A(xMaks)}</text>");
        s.Append($"<text x=\"{solM - 6}\" y=\"{PY(yMaks).ToString(CultureInfo.InvariantCulture)}\" text-anchor=\"middle\" font-size=\"10\">{A(yMaks)}</text>");
        int d = 0;
        foreach (var (ad, kesik, n) in seriler)
        {
            string renkS = renk[d % renk.Length];
            var nok = string.Join(" ", n.Select(P));
            s.Append($"<polyline points=\"{nok}\" fill=\"none\" stroke=\"{renkS}\" stroke-width=\"2\" {(kesik ? "stroke-dasharray=\"6 4\"" : "")}/>");
            // Legend rows start at y = 56 and are spaced 18 px apart, in the same order as the
            // series.
            int ly = 56 + 18 * d;
            s.Append($"<line x1=\"{g - sagM + 8}\" y1=\"{ly}\" x2=\"{g - sagM + 36}\" y2=\"{ly}\" stroke=\"{renkS}\" stroke-width=\"2\" {(kesik ? "stroke-dasharray=\"6 4\"" : "")}/>");
            s.Append($"<text x=\"{g - sagM + 42}\" y=\"{ly + 4}\" font-size=\"11\">{ad}</text>");
            d++;
        }
        s.Append("</svg>");
        return s.ToString();

        // With g = 860, the plot is 860 − 70 − 180 = 610 px wide. A value of half xMaks therefore
        // lands at 70 + 305 = 375.
        double PX(double v) => solM + v / xMaks * (g - solM - sagM);
        // With y0 = 560, the plot is 470 px tall. On the normal axis, yMaks maps to 560 − 50 − 470
        // = 40, the top edge. On the downward axis, yMaks maps to the bottom edge instead.
        double PY(double v) => yUstT ? ustM + v / yMaks * (y0 - altM - ustM) : y0 - altM - v / yMaks * (y0 - altM - ustM);
        string P((double p, double y) n) => PX(n.p).ToString("F1", CultureInfo.InvariantCulture) + "," + PY(n.y).ToString("F1", CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Values keep at most one decimal, so 3.0 prints as "3" and 0.5 prints as "0.5".
    /// </summary>
    private static string A(double b) => b.ToString("0.#", CultureInfo.InvariantCulture);
}
