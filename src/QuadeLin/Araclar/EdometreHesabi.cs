/*
 * Derives consolidation parameters from oedometer test readings. Casagrande takes (pressure, void
 * ratio) pairs and works in log10 of pressure. It fits a spline, finds the point of maximum
 * curvature, halves the tangent angle there, and intersects that bisector with a regression line
 * through the virgin points to get the preconsolidation pressure. CvKokT and CvLogT take (time,
 * reading) pairs and the drainage length, build reference lines, and locate t90 or t50 to compute
 * Cv. A Cv failure returns a result with Basarili left false and Mesaj set rather than throwing.
 * CvBirimleri converts Cv from mm²/min to cm²/s and m²/yr.
 */
using QuadeLin.Cizim;
using Renvefen;

namespace QuadeLin.Araclar;

/// <summary>Edometre deneyi hesapları: Casagrande erken önyükleme basıncı ve Casagrande /
/// Taylor ile konsolidasyon katsayısı Cv. Giriş: (basınç kPa, e) çifti.</summary>
public static class EdometreHesabi
{
    /// <summary>
    /// Holds everything needed to redraw the construction: the spline, the curvature point, both
    /// slopes and the compression line, all in log10 pressure units.
    /// </summary>
    public sealed class CasagrandeSonucu
    {
        public double SigmaP;            // önyükleme basıncı, kPa
        public double XMaksEgrilik;      // log10(σ) değerinde maksimum eğrilik yeri
        public double EMaksEgrilik;
        public double TanjantEgim;
        public double BisektorEgim;
        public Mat.Dogru Vcl;            // sıkışma (virjin) çizgisi
        public bool VclSonNoktalar;      // son noktalardan kuruldu mu
        /// <summary>
        /// Vcl is fitted as e against log10 σ, so its slope is negative on a compressing curve and
        /// Cc comes out positive.
        /// </summary>
        public double Cc => -Vcl.Egim;
        public double XMin, XMax;
        public Mat.Spline Spline;
    }

    /// <summary>Casagrande erken önyükleme basıncı (standart: logσ eksenli e-logσ eğrisi,
    /// düşey üzerinde σp).</summary>
    /// <param name="pts">(basınç kPa, boşluk oranı) — basınç > 0.</param>
    public static CasagrandeSonucu? Casagrande(IReadOnlyList<(double X, double Y)> pts,
            double olcek, double? vclIlkSigma)
    {
        // Fewer than four points returns null instead of a result.
        if (pts.Count < 4) return null;
        // Pressures must be positive because they are passed to Log10; sorting gives the spline
        // increasing x.
        var p = pts.OrderBy(x => x.X).Select(x => (x: Math.Log10(x.X), x.Y)).ToList();
        Mat.Spline sp = new(p);
        double xmin = p[0].x, xmax = p[p.Count - 1].x;

        // Eğrilik maksimumu
        double maksE = -1, xs = xmin;
        // The interior is sampled at 5999 points; the two end points are never candidates for
        // maximum curvature.
        const int m = 6000;
        for (int i = 1; i < m; i++)
        {
            double x = xmin + (xmax - xmin) * i / m;
            // Dividing both derivatives by olcek rescales the e axis against the log axis, so the
            // chosen point depends on the plot scale passed in.
            double d1 = sp.Y1(x) / olcek, d2 = sp.Y2(x) / olcek;
            double Eg = Math.Abs(d2) / Math.Pow(1 + d1 * d1, 1.5);
            if (Eg > maksE) { maksE = Eg; xs = x; }
        }
        double ys = sp.Y(xs);
        // The bisector slope halves the angle between the tangent and the horizontal in the scaled
        // space, then converts back by multiplying by olcek.
        double egimT = sp.Y1(xs);
        // Bisektör: maks eğrilik noktasındaki teğetin açısı yarıya indirilir ve O'dan geçirilir
        double egimB = Math.Tan(Math.Atan(egimT / olcek) / 2) * olcek;

        bool sonNokta = false;
        List<(double x, double Y)> vclNoktalar;
        // With a given start pressure, the line uses every point at or above it; otherwise it uses
        // only the points to the right of the curvature maximum.
        if (vclIlkSigma.HasValue)
        {
            double sb = vclIlkSigma.Value;
            vclNoktalar = p.Where(q => q.x >= Math.Log10(sb) - 1e-9).ToList();
        }
        else
        {
            vclNoktalar = p.Where(q => q.x > xs + 1e-9).ToList();
        }
        // With fewer than two candidates, the last two points are used and the result is flagged
        // through VclSonNoktalar.
        if (vclNoktalar.Count < 2) { vclNoktalar = p.Skip(p.Count - 2).ToList(); sonNokta = true; }
        Mat.Dogru? vcl = Mat.Regresyon(vclNoktalar);
        if (vcl is null) return null;
        // A bisector parallel to the compression line has no intersection, so null is returned.
        if (Math.Abs(egimB - vcl.Egim) < 1e-12) return null;
        // Solves ys + egimB(x − xs) = Kesen + Egim·x. For example, ys=0.8, xs=2, egimB=−0.05,
        // Kesen=1.5, Egim=−0.4 gives xp=0.6/0.35≈1.714, so σp≈51.8 kPa.
        double xp = (vcl.Kesen - ys + egimB * xs) / (egimB - vcl.Egim);
        return new CasagrandeSonucu
        {
            SigmaP = Math.Pow(10, xp), XMaksEgrilik = xs, EMaksEgrilik = ys,
            TanjantEgim = egimT, BisektorEgim = egimB, Vcl = vcl,
            VclSonNoktalar = sonNokta, XMin = xmin, XMax = xmax, Spline = sp
        };
    }

    public sealed class CvSonucu
    {
        public string Yontem = Metinler.Varsayilan();
        public double Cv;
        public double T;                  // t90 (kök-t) veya t50 (log-t) süresi
        public double D0, D100, DX;       // ilk (t=0), %100 ve t90 / t50 okumaları
        public double Hdr;
        public Mat.Dogru? Dogru1, Dogru2, Son;
        /// <summary>
        /// Konum is the x of the located point: √t90 for root-t or log10 t50 for log-t.
        /// </summary>
        public double Konum;
        public double LogT100;            // yalnız log t
        /// <summary>
        /// Set true only at the successful end of each method.
        /// </summary>
        public bool Basarili;
        public string Mesaj = Metinler.Varsayilan();
    }

    /// <summary>Taylor kök-t yöntemi.</summary>
    /// <param name="veri">(okuma zamanı dakika, okuma).</param>
    public static CvSonucu CvKokT(IReadOnlyList<(double X, double Y)> veri, double hdr)
    {
        var r = new CvSonucu { Yontem = Metinler.KokTYontemi(), Hdr = hdr };
        // Non-positive times are dropped, and x becomes √t in minutes.
        var pts = veri.Where(v => v.X > 0).OrderBy(v => v.X)
                      .Select(v => (x: Math.Sqrt(v.X), v.Y)).ToList();
        if (pts.Count < 5)
        {
            r.Mesaj = Metinler.KokTAzVeri();
            return r;
        }
        // The initial line may grow over at most 60% of the points and at least 3; with 10 points
        // the limit is 6.
        int son = Math.Max(3, (int)(pts.Count * 0.6));
        double f0 = pts[0].Y, f100 = pts[pts.Count - 1].Y;
        // duz is the reading halfway between the first and last readings, and the initial line may
        // not extend past it.
        double duz = f0 + 0.5 * (f100 - f0);
        int i = 3;
        Mat.Dogru? birinci = Mat.Regresyon(pts.Take(3).ToList());
        if (birinci is null)
        {
            r.Mesaj = Metinler.KokTIlkDogruYok();
            return r;
        }
        while (i < son)
        {
            // Multiplying by the direction of change makes this test work for both rising and
            // falling readings.
            if ((pts[i].Y - duz) * Math.Sign(f100 - f0) > 0) break;
            var d = Mat.Regresyon(pts.Take(i + 1).ToList());
            // Growth stops at the first fit with R² below 0.998 or a flipped slope. The last
            // accepted line is kept, and i is left at the rejected point.
            if (d is null || d.R2 < 0.998 || Math.Sign(d.Egim) != Math.Sign(birinci.Egim)) break;
            birinci = d;
            i++;
        }
        r.Dogru1 = birinci;
        double e1 = birinci.Egim;
        // The line's intercept at √t = 0 serves as the corrected zero reading.
        double d0 = birinci.Kesen;
        r.D0 = d0;
        if (Math.Abs(e1) < 1e-12)
        {
            r.Mesaj = Metinler.KokTEgimSifir();
            return r;
        }
        // ikinci doğru: eğimi 1.15'e bölünmüş, aynı başlangıçtan
        var ikinci = new Mat.Dogru(e1 / 1.15, d0, 1, 0);
        r.Dogru2 = ikinci;

        double? kesn = null;
        // eğri ile ikinci doğrunun kesişimi → %90 noktası (%100 okuması bundan türetilir)
        double xMin = pts[Math.Max(0, i - 1)].x, xMax = pts[pts.Count - 1].x;
        var A = new Mat.Spline(pts);
        double Fark(double x) => (A.Y(x) - ikinci.Y(x)) * Math.Sign(e1);
        {
            const int mm = 4000;
            double g0 = Fark(xMin);
            for (int j = 1; j <= mm; j++)
            {
                double x = xMin + (xMax - xMin) * j / mm;
                double g = Fark(x);
                if (g0 > 0 && g <= 0)                               // yalnız pozitiften negatife geçiş
                {
                    double xo = xMin + (xMax - xMin) * (j - 1) / mm;
                    // Linear interpolation inside the step: g0=0.02 and g=−0.01 put the crossing
                    // two thirds of the way along it.
                    kesn = xo + (x - xo) * g0 / (g0 - g);
                    break;
                }
                g0 = g;
            }
        }
        if (kesn is null)
        {
            r.Mesaj = Metinler.KokTKesisimYok();
            return r;
        }
        double x100 = kesn.Value;
        r.Konum = x100;
        // Squaring converts √t back to t90 in minutes.
        r.T = x100 * x100;
        r.DX = ikinci.Y(x100);
        // DX is taken as 90% of the change, so d0=0 and DX=0.9 gives D100=1.0.
        r.D100 = d0 + (r.DX - d0) / 0.9;
        // 0.848 is the time factor at 90% consolidation; the unit is hdr's unit squared per
        // minute.
        r.Cv = 0.848 * hdr * hdr / r.T;
        r.Basarili = true;
        return r;
    }

    /// <summary>Casagrande log-t yöntemi.</summary>
    public static CvSonucu CvLogT(IReadOnlyList<(double X, double Y)> veri, double hdr)
    {
        var r = new CvSonucu { Yontem = Metinler.LogTYontemi(), Hdr = hdr };
        var s = veri.Where(v => v.X > 0).OrderBy(v => v.X)
                    .Select(v => (x: Math.Log10(v.X), v.Y)).ToList();
        int n = s.Count;
        if (n < 6)
        {
            r.Mesaj = Metinler.LogTAzVeri();
            return r;
        }
        // f100 here is the total change from the first to the last reading, not a reading itself.
        double f0 = s[0].Y, f100 = s[s.Count - 1].Y - f0;
        if (Math.Abs(f100) < 1e-12)
        {
            r.Mesaj = Metinler.LogTDegisimYok();
            return r;
        }
        double g = Math.Sign(f100);
        // ilk (t=0) doğrusu: en dik başlangıç eğiminden geçen doğru
        int ib = 0; double ez = 0;
        // Finds the steepest segment in the direction of change. If none is positive, ib stays 0.
        for (int i = 0; i < n - 1; i++)
        {
            double e = (s[i + 1].Y - s[i].Y) / (s[i + 1].x - s[i].x) * g;
            if (e > ez) { ez = e; ib = i; }
        }
        double ei = (s[ib + 1].Y - s[ib].Y) / (s[ib + 1].x - s[ib].x);
        // ikincil doğru: son noktalardan
        int son = Math.Max(3, Math.Min(5, n / 4));
        Mat.Dogru? ikinci = Mat.Regresyon(s.Skip(n - son).ToList());
        if (ikinci is null)
        {
            r.Mesaj = Metinler.LogTSonDogruYok();
            return r;
        }
        r.Son = ikinci;
        double xb = s[ib].x, yb = s[ib].Y;
        if (Math.Abs(ei - ikinci.Egim) < 1e-12)
        {
            r.Mesaj = Metinler.LogTDogrularParalel();
            return r;
        }
        // The steep tangent through (xb, yb) meets the secondary line at log t100, and DF is the
        // reading there.
        double X100 = (ikinci.Kesen - yb + ei * xb) / (ei - ikinci.Egim);
        double DF = ikinci.Y(X100);
        // D0: zaman oranı 4 olan okuma çiftlerinden (t ve 4t)
        var tepsi = new List<double>();
        for (int i = 0; i < n; i++)
        for (int j = i + 1; j < n; j++)
        {
            // Pairs are accepted when their time ratio is within 4 ± 0.16; y(t)=0.10 and
            // y(4t)=0.18 gives D0=0.02.
            if (Math.Abs(Math.Pow(10, s[j].x - s[i].x) - 4) > 0.16) continue;
            // 4t okuması değişimin %60'ını aşmışsa yok say
            if ((s[j].Y - f0) * g > 0.6 * (DF - f0) * g) continue;
            tepsi.Add(s[i].Y - (s[j].Y - s[i].Y));
        }
        if (tepsi.Count == 0)                          // ölçülmemiş t -> enterpolasyon
        {
            var sp = s.Select(q => (x: q.x, q.Y)).ToList();
            // The fallback tries six start times spaced 0.15 log units apart, each paired with
            // four times that time, and skips any pair Interp cannot supply.
            for (int k = 0; k < 6; k++)
            {
                double ta = s[0].x + k * 0.15, tb = ta + Math.Log10(4);
                double? ya = Mat.Interp(sp, ta), yb4 = Mat.Interp(sp, tb);
                if (ya is null || yb4 is null) continue;
                if ((yb4.Value - f0) * g > 0.6 * (DF - f0) * g) continue;
                tepsi.Add(ya.Value - (yb4.Value - ya.Value));
            }
        }
        if (tepsi.Count == 0)
        {
            r.Mesaj = Metinler.LogTD0Yok();
            return r;
        }
        // D0 is the mean of all accepted estimates.
        double D0 = tepsi.Average();
        r.D0 = D0;
        r.D100 = DF;
        r.LogT100 = X100;
        // DX is the 50% reading halfway between D0 and D100.
        double DX = (D0 + DF) / 2;
        r.DX = DX;
        double? k2 = null;
        var A = new Mat.Spline(s);
        {
            const int m = 4000;
            double a = s[0].x, b = s[s.Count - 1].x;
            double ga = (A.Y(a) - DX) * g;
            for (int i = 1; i <= m; i++)
            {
                double x = a + (b - a) * i / m;
                double e = (A.Y(x) - DX) * g;
                // Only the first crossing toward the direction of change is taken, and it is
                // interpolated linearly between samples.
                if (ga <= 0 && e >= 0 && e > ga)       // yalnız negatiften pozitife geçiş
                {
                    double xo = a + (b - a) * (i - 1) / m;
                    k2 = xo + (x - xo) * -ga / (e - ga);
                    break;
                }
                ga = e;
            }
        }
        if (k2 is null)
        {
            r.Mesaj = Metinler.LogTT50Yok();
            return r;
        }
        r.Konum = k2.Value;
        r.T = Math.Pow(10, k2.Value);
        // Dogru1 records the steep tangent, with its intercept chosen to pass through (xb, yb).
        r.Dogru1 = new Mat.Dogru(ei, yb - ei * xb, 1, 2);
        // 0.196 is the time factor used for 50% consolidation, applied with t50 in minutes.
        r.Cv = 0.196 * hdr * hdr / r.T;
        r.Basarili = true;
        return r;
    }

    /// <summary>mm²/dk → cm²/sn ve m²/yıl.</summary>
    public static (double cm2Sn, double m2Yil) CvBirimleri(double mm2PerMin) =>
        (mm2PerMin / 60.0 / 100.0, mm2PerMin * 1e-6 * (60.0 * 24 * 365));
}
