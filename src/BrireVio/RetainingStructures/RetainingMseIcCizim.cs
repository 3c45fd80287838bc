/*
 * Shows internal stability results for a reinforced-earth wall in two panels side by side. Goster
 * stores the result, the strip length L and the wall height H, then requests a repaint. The left
 * panel lays out each reinforcement row at its depth: the part inside the wedge (La) and the
 * anchorage beyond it. The right panel plots Tmax, Ta and Pr against depth and marks the rows with
 * the highest rupture and pull-out ratios.
 */
using System.Drawing.Drawing2D;
using QuadeLin.Ortak;
using BrireVio.RetainingStructures;

namespace BrireVio.RetainingStructures;

/// <summary>Toprakarme iç stabilitesi: donatının profil boyunca Tmax, kopma/sıyrılma taleplerini ve
/// her sıranın oturduğu kamanın iç/ankraj boylarını gösterir.</summary>
internal sealed class RetainingMseIcCizim : GrafikKontrol
{
    private RetainingMseIcSonucu? _s;
    private double _L, _H;

    public RetainingMseIcCizim()
    {
        Baslik = "Toprakarme iç stabilitesi — kama, çekme ve ankraj";
        BosMesaj = "Bu duvar toprakarme değil ya da donatı sırası üretilemedi.";
        OtomatikYazi = true;
    }

    public void Goster(RetainingMseIcSonucu? s, double stripLength, double yukseklik)
    {
        _s = s; _L = stripLength; _H = yukseklik; Invalidate();
    }
    /// <summary>
    /// Drawing needs a successful result with at least one row; the `_s!` below and the
    /// `Max`/`First` calls depend on this.
    /// </summary>
    protected override bool VeriVar => _s is { Basarili: true, Siralar.Count: > 0 };

    protected override void Icerik(Graphics g, RectangleF alan)
    {
        var s = _s!;
        float h = alan.Width / 2f;
        // The depth axis runs from 0 to the wall height with no padding.
        double zMax = _H;
        // Sol — kama geometrisi: her donatı sırasında kama içi ve ankraj boyu.
        var exG = GrafikEksen.Kur(new RectangleF(alan.Left, alan.Top, h, alan.Height),
            "yüzden uzaklık [m]", "z [m]", 0, Math.Max(_L * 1.12, 0.5), 0, zMax);
        exG.Cerceve(g);
        // The solid line at x = 0 is the wall face; the dashed line at x = L is the strip end.
        using (var kEs = Ciz.Kalem(Ciz.DuvarKenar, 2.2f))
            g.DrawLine(kEs, exG.SX(0), exG.SY(0), exG.SX(0), exG.SY(zMax));
        using (var kY = Ciz.Kalem(Ciz.DuvarKenar, 1.2f, DashStyle.Dash))
            g.DrawLine(kY, exG.SX(_L), exG.SY(0), exG.SX(_L), exG.SY(zMax));
        // Rows are sorted by depth so the dashed La curve traces the wedge boundary from top to
        // bottom.
        var sira = s.Siralar.OrderBy(x => x.Z).Select(x => (x.La, x.Z)).ToList();
        exG.Egri(g, sira.Select(k => (k.La, k.Z)), Ciz.Etkiyen, DashStyle.Dash, false, 1.8f);
        foreach (var sr in s.Siralar)
        {
            float yz = exG.SY(sr.Z);
            // A row is flagged when either its rupture or its pull-out ratio exceeds 1, and its
            // anchorage segment is then drawn in the warning colour.
            bool uyar = Math.Max(sr.KopmaOrani, sr.SiyrilmaOrani) > 1.0;
            using (var iP = Ciz.Kalem(Color.FromArgb(150, Ciz.Etkiyen), 2.2f))
                g.DrawLine(iP, exG.SX(0), yz, exG.SX(sr.La), yz);
            // The anchorage segment runs from La to max(La, L), so it has zero length when La
            // reaches or passes L.
            using (var aP = Ciz.Kalem(uyar ? Ciz.Uyari : Ciz.Direnc, 2.8f))
                g.DrawLine(aP, exG.SX(sr.La), yz, exG.SX(Math.Max(sr.La, _L)), yz);
        }
        Gosterge.Yaz(g, alan.Left + 54, alan.Top + 2,
            ("La — kama içi", Ciz.Etkiyen, DashStyle.Solid),
            ("Le — ankraj", Ciz.Direnc, DashStyle.Solid));
        // Sağ — kuvvet profilleri.
        var exF = GrafikEksen.Kur(new RectangleF(alan.Left + h, alan.Top, h, alan.Height),
            "kuvvet [t]", "z [m]", 0, Math.Max(0.001,
                s.Siralar.Max(x => Math.Max(x.Tmax, Math.Max(x.Ta, x.Pr))) * 1.12), 0, zMax);
        // The force axis, set just above, runs to 1.12 times the largest of Tmax, Ta and Pr over
        // all rows, with a 0.001 floor.
        exF.Cerceve(g);
        exF.Egri(g, s.Siralar.OrderBy(x => x.Z).Select(x => (x.Tmax, x.Z)), Ciz.Etkiyen,
            dolgu: true);
        // The rupture capacity is drawn as a single vertical line using Ta from the first row as
        // listed, not the sorted order.
        exF.EsikX(g, s.Siralar[0].Ta, Ciz.Moment, "Ta (kopma)");
        exF.Egri(g, s.Siralar.OrderBy(x => x.Z).Select(x => (x.Pr, x.Z)), Ciz.Direnc, DashStyle.Dash);
        // Sorting in descending order and taking First picks the row with the highest ratio; on a
        // tie, the stable sort keeps the earlier row in list order.
        var enKopma = s.Siralar.OrderByDescending(x => x.KopmaOrani).First();
        var enSiy = s.Siralar.OrderByDescending(x => x.SiyrilmaOrani).First();
        exF.Nokta(g, enKopma.Tmax, enKopma.Z, enKopma.KopmaOrani > 1 ? Ciz.Etkiyen : Ciz.Koyu,
            $"kopma {Ciz.S(enKopma.KopmaOrani, 2)}");
        // The pull-out marker sits on the Pr curve, while the rupture marker sits on Tmax, and
        // each turns red above 1.
        exF.Nokta(g, enSiy.Pr, enSiy.Z, enSiy.SiyrilmaOrani > 1 ? Ciz.Etkiyen : Ciz.Direnc,
            $"sıyrılma {Ciz.S(enSiy.SiyrilmaOrani, 2)}");
        Gosterge.Yaz(g, alan.Left + h + 54, alan.Bottom - 16,
            ("Tmax", Ciz.Etkiyen, DashStyle.Solid), ("Ta kopma", Ciz.Moment, DashStyle.Dash),
            ("Pr sıyrılma", Ciz.Direnc, DashStyle.Dash));
    }
}
