/*
 * Fits a least-squares line, optionally through the origin, to test points and turns it into a
 * Mohr–Coulomb envelope, giving null when the fit is null. Triaxial points are first moved to the
 * p–q plane, and Daire samples Mohr circles for drawing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QuadeLin.Cizim;

namespace QuadeLin.Araclar;

/// <summary>Kesme kutusu ve üç eksenli deney verilerinden makaslama zarfı hesabı.</summary>
public static class MakaslamaHesabi
{
    public sealed record Zarf(double C, double PhiDeg, double R2, int N, double A, double AlfaDeg, bool Orijin);

    public static Zarf? KesmeKutusu(IReadOnlyList<(double X, double Y)> p, bool orijin)
    {
        Mat.Dogru? d = orijin ? Mat.RegresyonOrijin(p) : Mat.Regresyon(p);
        if (d is null) return null;
        // For the shear box the fitted line is the envelope itself, so A and AlfaDeg repeat C and
        // PhiDeg.
        return new Zarf(d.Kesen, Mat.Der(Math.Atan(d.Egim)), d.R2, d.N, d.Kesen, Mat.Der(Math.Atan(d.Egim)), orijin);
    }

    /// <summary>Üç eksenli deney: noktalar ((s1+s3)/2, (s1-s3)/2) düzlemine taşınır, regresyon doğrusundan c ve Φ bulunur.</summary>
    public static Zarf? Uceksenli(IReadOnlyList<(double X, double Y)> p, bool orijin)
    {
        var dondurulmus = p.Select(t => ((t.Y + t.X) / 2d, (t.Y - t.X) / 2d)).ToList();
        Mat.Dogru? d = orijin ? Mat.RegresyonOrijin(dondurulmus) : Mat.Regresyon(dondurulmus);
        if (d is null) return null;
        double egim = d.Egim;
        // Asin needs a slope strictly between -1 and 1; outside that no friction angle exists, so
        // null is returned.
        if (egim <= -1 || egim >= 1) return null;
        double asin = Math.Asin(egim);
        // Example: slope 0.5 and intercept 10 give Φ = 30°, c = 10 / cos 30° ≈ 11.55 and α ≈
        // 26.57°.
        return new Zarf(d.Kesen / Math.Cos(asin), Mat.Der(asin), d.R2, d.N, d.Kesen, Mat.Der(Math.Atan(egim)), orijin);
    }

    /// <summary>Mohr dairesinin üst yarısı: merkez ve yarıçaptan, açı 0 → π.</summary>
    public static List<(double X, double Y)> Daire(double s3, double s1, int n = 60)
    {
        double m = (s1 + s3) / 2, r = (s1 - s3) / 2;
        var o = new List<(double, double)>();
        for (int i = 0; i <= n; i++)
        {
            double t = Math.PI * i / n;
            o.Add((m + r * Math.Cos(t), r * Math.Sin(t)));
        }
        return o;
    }
}
