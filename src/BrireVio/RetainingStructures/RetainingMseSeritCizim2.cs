/*
 * Plots three equal-width panels for a reinforced-earth result against a shared 0 to H depth axis.
 * The panels show the K/Ka profile, the available versus mobilised friction coefficient, and the
 * La and Le lengths compared with the strip length L. Goster stores the result, L and H, then
 * requests a repaint. The rows are sorted by depth once and reused in every panel.
 */
using System.Drawing.Drawing2D;
using QuadeLin.Ortak;
using BrireVio.RetainingStructures;

namespace BrireVio.RetainingStructures;

/// <summary>Toprakarme K/Ka profili, f* mevcut–mobilize karşılaştırması ve La/Le boyları.</summary>
internal sealed class RetainingMseSeritCizim2 : GrafikKontrol
{
    private RetainingMseIcSonucu? _s;
    private double _L, _H;

    public RetainingMseSeritCizim2()
    {
        Baslik = "Toprakarme — K/Ka profili, mobilize sürtünme ve La / Le boyları";
        BosMesaj = "Bu duvar toprakarme değil ya da donatı sırası üretilemedi.";
        OtomatikYazi = true;
    }

    public void Goster(RetainingMseIcSonucu? s, double stripLength, double yukseklik)
    {
        _s = s; _L = stripLength; _H = yukseklik; Invalidate();
    }
    /// <summary>
    /// At least one successful row is required, since the axes below take Max over the sorted rows.
    /// </summary>
    protected override bool VeriVar => _s is { Basarili: true, Siralar.Count: > 0 };

    protected override void Icerik(Graphics g, RectangleF alan)
    {
        var s = _s!;
        float w = alan.Width / 3f;
        var sira = s.Siralar.OrderBy(x => x.Z).ToList();
        // The K/Ka axis extends to 1.12 times the largest ratio, but never below 1.5, so the
        // reference at 1 always stays inside.
        var ex = GrafikEksen.Kur(new RectangleF(alan.Left, alan.Top, w, alan.Height),
            "K / Ka [-]", "z [m]", 0, Math.Max(1.5, sira.Max(x => x.KOran) * 1.12), 0, _H);
        ex.Cerceve(g);
        ex.EsikX(g, 1, Ciz.Direnc, "1,0");
        ex.Egri(g, sira.Select(x => (x.KOran, x.Z)), Ciz.Etkiyen, dolgu: true);
        foreach (var sr in sira)
            ex.Nokta(g, sr.KOran, sr.Z, Ciz.Etkiyen);
        Gosterge.Yaz(g, alan.Left + 54, alan.Bottom - 16,
            ("K/Ka", Ciz.Etkiyen, DashStyle.Solid));
        // The friction axis covers the larger of the peak f* and the peak mobilised value, times
        // 1.12, with a floor of 0.5; the mobilised value is computed the same way as fm below.
        var ex2 = GrafikEksen.Kur(new RectangleF(alan.Left + w, alan.Top, w, alan.Height),
            "sürtünme katsayısı [-]", "z [m]", 0, Math.Max(0.5,
                Math.Max(sira.Max(x => x.FYildiz), sira.Select(x => x.Pr > 1e-9
                    ? x.FYildiz * Math.Min(x.Tmax / x.Pr, 10) : 0).Max()) * 1.12), 0, _H);
        ex2.Cerceve(g);
        ex2.Egri(g, sira.Select(x => (x.FYildiz, x.Z)), Ciz.Direnc, DashStyle.Dash);
        // The mobilised coefficient is f*·min(Tmax/Pr, 10), and 0 when Pr is effectively zero.
        // With f* = 0.6 and Pr = 4, Tmax = 2 gives 0.3, and Tmax = 8 gives 1.2.
        var fm = sira.Select(x => x.Pr > 1e-9 ? x.FYildiz * Math.Min(x.Tmax / x.Pr, 10) : 0.0).ToList();
        // The index ties each fm value back to its row's depth, because fm was built from the same
        // sorted list.
        ex2.Egri(g, sira.Select((x, i) => (fm[i], x.Z)), Ciz.Etkiyen, dolgu: true);
        for (int i = 0; i < sira.Count; i++)
            ex2.Nokta(g, fm[i], sira[i].Z, fm[i] > sira[i].FYildiz + 1e-9 ? Ciz.Uyari : Ciz.Etkiyen);
        Gosterge.Yaz(g, alan.Left + w + 54, alan.Bottom - 16,
            ("f* (mevcut)", Ciz.Direnc, DashStyle.Dash), ("f*_mob = f*·Tmax/Pr", Ciz.Etkiyen, DashStyle.Solid));
        var ex3 = GrafikEksen.Kur(new RectangleF(alan.Left + 2 * w, alan.Top, w, alan.Height),
            "boy [m]", "z [m]", 0, Math.Max(_L * 1.12, 0.5), 0, _H);
        ex3.Cerceve(g);
        ex3.EsikX(g, _L, Ciz.Direnc, "L");
        // Negative La or Le values are clipped to 0 so both curves start at the face or to its
        // right.
        ex3.Egri(g, sira.Select(x => (Math.Max(0d, x.La), x.Z)), Ciz.Uyari, DashStyle.Dash);
        ex3.Egri(g, sira.Select(x => (Math.Max(0d, x.Le), x.Z)), Ciz.Etkiyen);
        Gosterge.Yaz(g, alan.Left + 2 * w + 54, alan.Bottom - 16,
            ("La (kama içi)", Ciz.Uyari, DashStyle.Dash), ("Le (ankraj)", Ciz.Etkiyen, DashStyle.Solid));
    }
}
