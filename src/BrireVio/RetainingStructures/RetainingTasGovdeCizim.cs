/*
 * Draws three side-by-side panels for a stone wall stem against depth z from the wall top: shear
 * V, moment M and maximum compressive stress σmaks. Goster stores the section profile and the
 * crushing result, then invalidates. Icerik sorts the points by depth and uses one local panel
 * routine for V and M. The σ panel adds a design-strength line and marks the governing stress
 * point with its ratio.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using QuadeLin.Ortak;

namespace BrireVio.RetainingStructures;

/// <summary>
/// Taş gövde grafiği: kesme V, moment M ve ezilme σmaks; en büyük σ noktası
/// gerilme/dayanım oranıyla işaretlenir.
/// </summary>
internal sealed class RetainingTasGovdeCizim : GrafikKontrol
{
    private IReadOnlyList<TasKesitNokta> _p = Array.Empty<TasKesitNokta>();
    private TasKesitSonucu? _ez;

    public RetainingTasGovdeCizim()
    {
        Baslik    = "Taş gövde — kesme V, moment M ve ezilme σmaks (duvar üstünden z)";
        BosMesaj  = "Bu yükleme durumunda gövde profili yok (yalnız taş duvarda çizilir).";
    }

    /// <summary>
    /// A null profile becomes an empty list, so VeriVar reports no data instead of dereferencing
    /// null.
    /// </summary>
    public void Goster(IReadOnlyList<TasKesitNokta> profil, TasKesitSonucu? ezilme)
    { _p = profil ?? Array.Empty<TasKesitNokta>(); _ez = ezilme; Invalidate(); }

    protected override bool VeriVar => _p.Count >= 2;

    protected override void Icerik(Graphics g, RectangleF alan)
    {
        double zMax = _p.Max(x => x.DerinlikM);

        float genis = alan.Width / 3f;
        List<TasKesitNokta> sirali = _p.OrderBy(x => x.DerinlikM).ToList();
        void Panel(RectangleF kutu, string ad, Func<TasKesitNokta, double> deger,
            Color renk, string birim)
        {
            // The value axis always includes zero and gets a margin of 12% of the span; e.g. V
            // from -2 to 8 gives pay 1.2 and an axis from -3.2 to 9.2, while all-positive values
            // start the axis at 0.
            double alt0 = Math.Min(0, sirali.Min(deger));
            double ust0 = Math.Max(1e-6, sirali.Max(deger));
            double pay = 0.12 * Math.Max(1e-6, ust0 - alt0);
            GrafikEksen eksen = GrafikEksen.Kur(kutu, ad + " [" + birim + "]", "z [m]",
                alt0 < 0 ? alt0 - pay : 0, ust0 + pay, 0, zMax, true);
            eksen.Cerceve(g);
            eksen.Egri(g, sirali.Select(x => (deger(x), x.DerinlikM)), renk,
                System.Drawing.Drawing2D.DashStyle.Solid, true);
            // The peak is picked by absolute value, so a large negative value is marked ahead of a
            // smaller positive one.
            TasKesitNokta buyuk = sirali.OrderByDescending(x => Math.Abs(deger(x))).First();
            eksen.Nokta(g, deger(buyuk), buyuk.DerinlikM, renk,
                $"maks {Ciz.S(deger(buyuk), 2)} @ {Ciz.S(buyuk.DerinlikM, 2)} m");
        }

        Panel(new RectangleF(alan.Left, alan.Top, genis, alan.Height),
            "V", x => x.KesmeTonM, Ciz.Dusey, "t/m");
        Panel(new RectangleF(alan.Left + genis, alan.Top, genis, alan.Height),
            "M", x => x.MomentTonM, Ciz.Moment, "t·m/m");

        RectangleF kutu3 = new(alan.Left + 2 * genis, alan.Top, genis, alan.Height);
        // Points flagged BilesikeDisinda have no defined σ and are left out of the curve.
        List<TasKesitNokta> sigmaCiz = sirali.Where(x => !x.BilesikeDisinda).ToList();
        // Design strength is recovered as stress over ratio, e.g. 120 t/m² at ratio 0.8 gives 150;
        // a missing result or a near-zero ratio gives 0, and then no threshold line is drawn.
        double taban     = _ez != null && _ez.EzilmeOrani > 1e-9
            ? _ez.EnBuyukSigmaTonM2 / _ez.EzilmeOrani : 0;
        // The axis top covers both the strength and the highest plotted σ, with a 1e-6 floor so
        // the range is never zero.
        double dayanim   = Math.Max(1e-6, Math.Max(taban,
            sigmaCiz.Count > 0 ? sigmaCiz.Max(x => x.SigmaMaksTonM2) : 0));
        GrafikEksen e3 = GrafikEksen.Kur(kutu3, "σmaks [t/m²]", "z [m]", 0, dayanim * 1.15,
            0, zMax, true);
        e3.Cerceve(g);
        if (sigmaCiz.Count >= 2)
        {
            // Negative σ values are drawn at zero.
            e3.Egri(g, sigmaCiz.Select(x => (Math.Max(0, x.SigmaMaksTonM2), x.DerinlikM)),
                Ciz.Etkiyen, System.Drawing.Drawing2D.DashStyle.Solid, true);
        }
        if (taban > 0)
        {
            e3.EsikX(g, taban, Ciz.Direnc, "f_d = " + Ciz.S(taban, 2));
        }
        if (_ez != null && _ez.EnBuyukSigmaTonM2 > 0)
        {
            // The point uses the acting colour when the ratio exceeds 1, otherwise the dark
            // colour.
            e3.Nokta(g, _ez.EnBuyukSigmaTonM2, _ez.EnBuyukSigmaKotuM,
                _ez.EzilmeOrani > 1 ? Ciz.Etkiyen : Ciz.Koyu,
                "oran " + Ciz.S(_ez.EzilmeOrani, 2));
        }
        // The note appears only when some depths were dropped from the σ curve.
        if (sigmaCiz.Count < sirali.Count)
        {
            using Font f = Ciz.Kucuk;
            using System.Drawing.SolidBrush fr = new(Ciz.Gri);
            g.DrawString(OrtakDil.Metin("Bileşkenin kesit dışında kaldığı kotlarda σ tanımsız — çizilmedi."), f,
                fr, kutu3.Left + 52, kutu3.Bottom - 14);
        }
    }
}
