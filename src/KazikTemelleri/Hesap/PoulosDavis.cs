/*
 * Computes the elastic settlement of a single pile from a project's pile and soil layers by
 * reading factors off interpolated chart tables. Hesapla averages the layer moduli over the pile
 * length, finds the nearest much stiffer layer below the pile head, and derives L/d, the stiffness
 * ratio k and H/L. It then multiplies the four factors into I, divides by Ep·d, and returns
 * millimetres with a text report. The tables are static and read-only, so the public factor
 * methods can be called in any order.
 */
using QuadeLin.Ortak;
using KazikTemelleri.Domain;

namespace KazikTemelleri.Hesap;

/// <summary>
/// Poulos-Davis yöntemi ile tekil kazık oturması.
///   Se = P·I0·Rk·Rh·Rnu / (Ep·d)
///   I0  : L/d oranına bağlı temel oturma faktörü
///   Rk  : kazık/zemin elastisite oranı (k) düzeltmesi
///   Rh  : sert tabakaya olan mesafe (H/L) düzeltmesi
///   Rnu : Poisson oranı düzeltmesi
/// </summary>
public static class PoulosDavis
{
    /// <summary>
    /// Rows are in ascending L/d order, which LogEnterpole relies on when it clamps to the first
    /// and last rows.
    /// </summary>
    private static readonly (double Ld, double I0)[] I0T = {
        (2,.30), (5,.19), (10,.125), (20,.08), (25,.07), (50,.045), (100,.03)
    };
    /// <summary>
    /// Holds the L/d values for each RkT row's five entries. L/d below 5 therefore reads the first
    /// column for Rk.
    /// </summary>
    private static readonly double[] Kn = { 5, 10, 25, 50, 100 };
    private static readonly (double K, double[] R)[] RkT = {
        (10,   new[]{1.40,1.90,3.00,4.00,5.00}),
        (100,  new[]{1.10,1.25,1.70,2.30,3.00}),
        (1000, new[]{1.00,1.05,1.15,1.35,1.70}),
        (10000,new[]{1.00,1.00,1.02,1.05,1.10}),
    };
    /// <summary>
    /// The last row's huge H/L stands for a hard layer that is effectively absent.
    /// </summary>
    private static readonly (double HL, double R)[] RhT = {
        (1.0,.35),(1.25,.55),(1.5,.70),(2,.85),(5,.95),(1e9,1.0)
    };

    /// <summary>
    /// Example: for L/d = 7 the log-log step between (5, .19) and (10, .125) gives a fraction of
    /// 0.485, so I0 ≈ 0.155.
    /// </summary>
    public static double I0(double ld) => LogEnterpole(I0T.Select(x => (x.Ld, x.I0)).ToArray(), ld);
    public static double Rk(double kOran, double ld)
    {
        // Clamping keeps k within the first and last rows, so ratios outside 10–10000 use the edge
        // curves.
        double k = Math.Clamp(kOran, 10, 10000);
        for (int i = 1; i < RkT.Length; i++)
            if (k <= RkT[i].K + 1e-9)
            {
                var (k1, a) = RkT[i - 1]; var (k2, b) = RkT[i];
                // This is a fraction in log k between the two rows. Each row is first interpolated
                // in L/d, and the two results are blended linearly.
                var lk = (Math.Log(k) - Math.Log(k1)) / (Math.Log(k2) - Math.Log(k1));
                var v1 = LogEnterpole(a, ld); var v2 = LogEnterpole(b, ld);
                return v1 + (v2 - v1) * lk;
            }
        return LogEnterpole(RkT[^1].R, ld);
    }
    public static double Rh(double hOverL)
    {
        // H/L below 1 is treated as 1, the first table row.
        double hl = Math.Max(1.0, hOverL);
        for (int i = 1; i < RhT.Length; i++)
            if (hl <= RhT[i].HL)
            {
                var (h1, r1) = RhT[i - 1]; var (h2, r2) = RhT[i];
                // The segment to the sentinel ramps linearly from 0.95 to 1.0 and reaches 1.0 at
                // H/L = 20. For example, H/L = 12.5 gives 0.975.
                if (h2 > 1e8) return r1 + (r2 - r1) * Math.Min(1, (hl - h1) / (20 - h1));
                return r1 + (r2 - r1) * (hl - h1) / (h2 - h1);
            }
        return 1.0;
    }
    /// <summary>Poisson oranı düzeltmesi. Rnu = 0.85 + 0.30·ν.</summary>
    public static double Rnu(double nu) => 0.85 + 0.30 * Math.Clamp(nu, 0, 0.5);

    private static double LogEnterpole((double Ld, double I0)[] t, double ld)
    {
        // Values outside the table are held at the end rows instead of being extrapolated.
        double l = Math.Clamp(ld, t[0].Ld, t[^1].Ld);
        for (int i = 1; i < t.Length; i++)
            if (l <= t[i].Ld + 1e-12)
            {
                var (a, b) = t[i - 1]; var (c, d) = t[i];
                var k = (Math.Log(l) - Math.Log(a)) / (Math.Log(c) - Math.Log(a));
                // The interpolation is geometric in both axes, so the result always lies between
                // the two row values.
                return Math.Exp(Math.Log(b) + (Math.Log(d) - Math.Log(b)) * k);
            }
        return t[^1].I0;
    }
    private static double LogEnterpole(double[] b, double ld) => LogEnterpole(Kn.Zip(b, (k, r) => (k, r)).ToArray(), ld);

    public static (double Se_mm, string Metin) Hesapla(KazikProjesi p, double pKn, double nu = 0.30)
    {
        var kazik = p.Kazik; var zemin = p.Zemin;
        // Missing geometry, missing soil or zero load returns NaN and a message rather than
        // throwing.
        if (!zemin.Var || kazik.BoyM <= 1e-9 || kazik.CapM <= 1e-9 || pKn <= 1e-9)
            return (double.NaN, "Zemin / kazık geometrisi yok");

        // Kazık boyunca kesilen tabakaların kalınlık-ağırlıklı ortalama elastisite modülü
        double toplam = 0, ka = 0;
        foreach (var t in zemin.Tabakalar.OrderByDescending(t => t.UstKotM))
        {
            // This clips the layer to the pile's elevation span. Layers wholly above or below get
            // a non-positive thickness and are skipped.
            double ust = Math.Min(t.UstKotM, kazik.UstKotM), alt = Math.Max(t.AltKotM, kazik.AltKotM);
            double kalin = ust - alt;
            if (kalin <= 1e-9) continue;
            toplam += t.EKpa * kalin; ka += kalin;
        }
        if (ka <= 1e-9 || toplam <= 1e-9) return (double.NaN, "Mesnetlenme yok");
        double epMesnet = toplam / ka;

        // Kazık başının altında kalan en üstteki sert tabakanın üst kotu
        double? ustSert = zemin.Tabakalar
            .Where(t => t.UstKotM < kazik.UstKotM && t.EKpa > 1e-9 && t.EKpa >= 10 * epMesnet)
            .Select(t => (double?)t.UstKotM).Max();
        // This only adds a warning line. It flags rock below the head that is not stiff enough to
        // count as the hard layer.
        bool zayifKaya = zemin.Tabakalar
            .Any(t => t.Sinif == ZeminSinifi.Kaya && t.UstKotM < kazik.UstKotM && !(t.EKpa > 1e-9 && t.EKpa >= 10 * epMesnet));
        double hMesafe = ustSert ?? p.Zemin.AltKotM;
        // h is at least the pile length, so H/L is never below 1.
        double h = Math.Max(kazik.BoyM, kazik.UstKotM - hMesafe);
        double l_d = kazik.BoyM / kazik.CapM;
        double k = kazik.EKpa / epMesnet;

        double i0 = I0(l_d), sk = Rk(k, l_d), rh = Rh(h / kazik.BoyM), rn = Rnu(nu);
        double si = i0 * sk * rh * rn;
        double se_m = pKn * si / (epMesnet * kazik.CapM);

        string menzil = l_d is < 2 or > 100 ? $"⚠ Önerilen L/d aralığı 5–50; şu an {l_d:0.0}" : "";
        string kaMenzil = k is < 10 or > 10000 ? $" ⚠ Kazık/zemin E oranı ({k:0.#}) diyagram aralığı dışı — enterpolasyon/ekstrapolasyon sınırlı." : "";
        string metin =
            $"Mesnetlenen zemin (ağırlıklı) Ep = {epMesnet / 1000:0.0} MPa , L/d = {l_d:0.0}\n" +
            $"Kazık/zemin E oranı k = {k:0.#} , H/L = {h / kazik.BoyM:0.00} , ν = {nu:f2}\n" +
            $"Oturma faktörü I0 = {i0:f3} , Rk = {sk:f2} , Rh = {rh:f2} , Rv = {rn:f2} , I = {si:f4}\n" +
            $"Se = p·I / (Ep·d) = {pKn:0.#}·{si:f4} / ({epMesnet:0.#}·{kazik.CapM:0.00}) = {se_m * 1000:0.0} mm" +
            "\n" + menzil + kaMenzil + (zayifKaya ? OrtakDil.Sec("\n⚠ Replüsyon tabakasının altında mesnet kabul edildi (Ep derinlikle arttı varsayımı).", "\n⚠ Bearing assumed below the replacement layer (assumed increasing Ep with depth).") : "");
        return (se_m * 1000.0, metin);
    }
}
