/*
 * Plots the stem design envelope of a reinforced-concrete wall as depth profiles of design shear
 * Vd and design moment Md from the wall top, each with its peak marked. Goster stores the envelope
 * and an optional plan tuple, then invalidates. The static helpers return horizontal values from a
 * point, with NaN read as 0.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace BrireVio.RetainingStructures;

/// <summary>
/// Gövde tasarım zarfı: kesme (Vd) ve moment (Md), duvar üstünden derinliğe göre.
/// </summary>
internal sealed class RetainingZarfCizim : GrafikKontrol
{
    private IReadOnlyList<RcZarfNokta> _zarf = Array.Empty<RcZarfNokta>();
    private (double a, double b, double pu, double pa)? _plan;

    public RetainingZarfCizim()
    {
        Baslik    = "Gövde tasarım zarfı — Vd ve Md (duvar üstünden z)";
        BosMesaj  = "Bu duvarda gövde zarfı yok (yalnız betonarme duvarda çizilir).";
    }

    public void Goster(IReadOnlyList<RcZarfNokta> zarf,
        (double a, double b, double pu, double pa)? plan = null)
    { _zarf = zarf; _plan = plan; Invalidate(); }

    protected override bool VeriVar => _zarf.Count >= 2;

    protected override void Icerik(Graphics g, RectangleF alan)
    {
        // The depth axis runs from 0 to the deepest envelope point.
        double zMax = _zarf.Max(x => x.Z);

        float genis = alan.Width / 3f;

        void Bmm(RectangleF kutu, string ad, Func<RcZarfNokta, double> deger, Color renk, string birim)
        {
            // Axes start at zero and extend 12% above the peak; the 1e-6 floor keeps an all-zero
            // or all-negative envelope from giving an empty range.
            double maks = Math.Max(1e-6, _zarf.Max(deger));
            GrafikEksen eksen = GrafikEksen.Kur(kutu, ad + " [" + birim + "]", "z [m]",
                0, maks * 1.12, 0, zMax, true);
            eksen.Cerceve(g);
            eksen.Egri(g, _zarf.OrderBy(x => x.Z).Select(x => (deger(x), x.Z)),
                renk, System.Drawing.Drawing2D.DashStyle.Solid, true);

            // The peak here is the largest signed value, not the largest magnitude; the label
            // shows the floored maks, which equals this value whenever it is positive.
            RcZarfNokta n = _zarf.OrderByDescending(deger).First();
            eksen.Nokta(g, deger(n), n.Z, renk, $"maks {Ciz.S(maks, 2)} @ {Ciz.S(n.Z, 2)} m");
        }

        Bmm(new RectangleF(alan.Left, alan.Top, genis, alan.Height),
            "Vd", r => r.Vd, Ciz.Dusey, "t/m");
        Bmm(new RectangleF(alan.Left + genis, alan.Top, genis, alan.Height),
            "Md", r => r.Md, Ciz.Moment, "t·m/m");
    }

    /// <summary><c>YatayMesnetM</c>; tanımsızsa 0.</summary>
    internal static double YatayMesnet(RcZarfNokta p) =>
        !double.IsNaN(p.YatayMesnetM) ? p.YatayMesnetM : 0;
    /// <summary>
    /// Uses the same NaN-to-zero rule as YatayMesnet, applied to YatayAciklikM.
    /// </summary>
    internal static double YatayAcikliktan(RcZarfNokta p) =>
        !double.IsNaN(p.YatayAciklikM) ? p.YatayAciklikM : 0;
}
