/*
 * Plots permanent displacement against kc/kmax for two empirical relations on a logarithmic
 * displacement axis. An allowable-displacement line is drawn when one is given; otherwise a
 * message says that no displacement is allowed. The design point marks the result's own ratio and
 * displacement. Goster stores the result and requests a repaint, and Log samples each relation
 * into clipped log values.
 */
using System.Drawing.Drawing2D;
using QuadeLin.Ortak;
using BrireVio.RetainingStructures;

namespace BrireVio.RetainingStructures;

/// <summary>Newmark kalıcı ötelenme: Ambraseys–Menu ve Jibson 2007 bağıntılarının kc/kmax oranına
/// göre log ölçekli eğrileri, tasarım noktası ve Tablo 16.7 izin düzeyi.</summary>
internal sealed class RetainingNewmarkCizim : GrafikKontrol
{
    private RetainingNewmarkSonucu? _s;

    public RetainingNewmarkCizim()
    {
        Baslik = "Kalıcı ötelenme — kc/kmax'a göre (log ölçek)";
        BosMesaj = "Ötelenme hesaplanamadı (SDS = 0 ya da duvar statikte yetersiz).";
    }

    public void Goster(RetainingNewmarkSonucu? s) { _s = s; Invalidate(); }
    /// <summary>
    /// kmax must be positive; a result with Kmax at or near zero counts as empty.
    /// </summary>
    protected override bool VeriVar => _s is { Basarili: true, Kmax: > 1e-9 };

    protected override void Icerik(Graphics g, RectangleF alan)
    {
        // Bağıntılar d = 10^(...) biçimindedir.
        static double Amb(double x) => 10.0 * Math.Pow(10,
            0.9 + 2.53 * Math.Log10(1 - x) - 1.09 * Math.Log10(x));
        // Both relations tend to 0 as x approaches 1 and grow without bound as x approaches 0. For
        // Amb at x = 0.5, the exponent is 0.9 − 0.762 + 0.328 = 0.467, so 10·10^0.467 ≈ 29.3.
        static double Jib(double x) => 10.0 * Math.Pow(10,
            0.215 + 2.341 * Math.Log10(1 - x) - 1.438 * Math.Log10(x));

        var s = _s!;
        // Yatay eksen kc/kmax oranı; iki uçta bağıntılar tanımsızdır.
        var ex = GrafikEksen.Kur(alan, "kc / kmax [−]", "ötelenme [mm] — log", 0, 1, -1, 3,
            dikeyTers: false);
        // The vertical axis holds log10 of displacement in mm from −1 to 3, that is 0.1 to 1000
        // mm; every plotted value is clamped into that band.
        ex.Cerceve(g);
        ex.Egri(g, Log(x => Amb(x)), Ciz.Etkiyen);
        ex.Egri(g, Log(x => Jib(x)), Ciz.Dusey, DashStyle.Dash);
        // An allowance at or near zero cannot be placed on a log axis, so the text message is
        // written instead of a line.
        if (s.IzinVerilenMm > 1e-9)
        {
            double yy = Math.Clamp(Math.Log10(s.IzinVerilenMm), -1, 3);
            using var p = Ciz.Kalem(Ciz.Uyari, 1.6f, DashStyle.DashDot);
            g.DrawLine(p, ex.Alan.Left, ex.SY(yy), ex.Alan.Right, ex.SY(yy));
            using var f = new SolidBrush(Ciz.Uyari);
            using var yazi = Ciz.Vurgu;
            g.DrawString(OrtakDil.Metin($"Tablo 16.7 izni {Ciz.S(s.IzinVerilenMm, 0)} mm"), yazi, f,
                ex.Alan.Left + 6, ex.SY(yy) - 15);
        }
        else
        {
            using var f = new SolidBrush(Ciz.Etkiyen);
            using var yazi = Ciz.Vurgu;
            g.DrawString(OrtakDil.Metin("r = 1,0 → izin 0 mm (duvar ötelenemez)"), yazi, f,
                ex.Alan.Left + 6, ex.Alan.Top + 4);
        }
        double oran = s.Oran;
        // The design point is drawn only for 0 < ratio < 1 and a positive displacement, the range
        // where both the x position and the log value exist.
        if (oran is > 0d and < 1d && s.TasarimMm > 0)
        {
            double yd = Math.Clamp(Math.Log10(s.TasarimMm), -1, 3);
            // The point is flagged when nothing is allowed or when the design displacement exceeds
            // the allowance.
            bool kotu = s.IzinVerilenMm <= 1e-9 || s.TasarimMm > s.IzinVerilenMm;
            using var p = Ciz.Kalem(Ciz.Koyu, 1f, DashStyle.Dot);
            g.DrawLine(p, ex.SX(s.Oran), ex.Alan.Bottom, ex.SX(s.Oran), ex.SY(yd));
            ex.Nokta(g, s.Oran, yd, kotu ? Ciz.Etkiyen : Ciz.Direnc, $"{Ciz.S(s.TasarimMm, 1)} mm");
        }
        Gosterge.Yaz(g, alan.Left + 8, alan.Bottom - 16,
            ("Ambraseys–Menu", Ciz.Etkiyen, DashStyle.Solid),
            ("Jibson 2007", Ciz.Dusey, DashStyle.Dash), ("izin", Ciz.Uyari, DashStyle.DashDot));
    }

    /// <summary>
    /// Samples x = 0.005 to 0.995 in 199 steps, skipping 0 and 1 where the logs are undefined.
    /// Non-positive or NaN results fail the v &gt; 0 test and are dropped, and the rest are
    /// returned as clamped log10 values.
    /// </summary>
    internal static IEnumerable<(double, double)> Log(Func<double, double> f)
    {
        for (int i = 1; i < 200; i++)
        {
            double x = i / 200.0, v = f(x);
            if (v > 0) yield return (x, Math.Clamp(Math.Log10(v), -1, 3));
        }
    }
}
