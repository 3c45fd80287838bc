/*
 * Draws a two-panel depth chart from a list of sublayer rows that Goster stores before requesting
 * a repaint with Invalidate. The left panel plots each row's Δσ/qt,net ratio against depth below
 * the base, with a reference line at 1. The right panel compares overburden q0 with Δσ over the
 * same depth range. Both panels use the same zMax, so their depth scales line up.
 */
using System.Drawing.Drawing2D;
using QuadeLin.Ortak;
using BrireVio.RetainingStructures;

namespace BrireVio.RetainingStructures;

/// <summary>Alt tabaka taraması: Δσ/qt,net oranının taban altı derinlikle değişimi ve
/// örtü yükü q0 ile Δσ gerilmelerinin karşılaştırması.</summary>
internal sealed class RetainingAltTabakaCizim : GrafikKontrol
{
    private IReadOnlyList<RetainingAltTabakaSatiri> _s = [];

    public RetainingAltTabakaCizim()
    {
        Baslik = "Alt tabaka taraması — kullanım oranı ve derinlik katkısı";
        BosMesaj = "Tarama yapılmadı (taban teması yok ya da ayar kapalı).";
    }

    public void Goster(IReadOnlyList<RetainingAltTabakaSatiri> s) { _s = s; Invalidate(); }
    /// <summary>
    /// There is data as soon as one row is stored; Icerik calls Max on the list, which throws on an
    /// empty sequence.
    /// </summary>
    protected override bool VeriVar => _s.Count >= 1;

    protected override void Icerik(Graphics g, RectangleF alan)
    {
        // Pads the deepest Z by 15% and never goes below 0.5 m. For example, a max Z of 4 gives
        // 4.6, and a max Z of 0.2 gives 0.5.
        double zMax = Math.Max(0.5, _s.Max(x => x.Z) * 1.15);
        float yar = alan.Width / 2f;

        // Sol — Δσ/qt,net oranı.
        double oMax = Math.Max(1.4, Math.Min(5d, _s.Max(x => x.Oran) * 1.2));
        // oMax, set just above, keeps the ratio axis between 1.4 and 5. Ratios of 0.8, 3 and 6
        // give 1.4, 3.6 and 5.
        var ex = GrafikEksen.Kur(new RectangleF(alan.Left, alan.Top, yar, alan.Height),
            "Δσ / qt,net [−]", "taban altı z [m]", 0, oMax, 0, zMax);
        ex.Cerceve(g);
        ex.EsikX(g, 1, Ciz.Etkiyen, "1,00");
        // A curve needs at least two points; sorting by Z joins them in depth order, and ratios
        // are capped at oMax so they stay on the axis.
        if (_s.Count >= 2)
            ex.Egri(g, _s.OrderBy(x => x.Z).Select(x => (Math.Min(x.Oran, oMax), x.Z)),
                Ciz.Dusey, dolgu: true);
        foreach (var s in _s)
        {
            bool asim = s.Oran > 1;
            // Only the marker position is capped; the label written next to it shows the uncapped
            // ratio.
            ex.Nokta(g, Math.Min(s.Oran, oMax), s.Z, asim ? Ciz.Etkiyen : Ciz.Direnc);
            using var fir = new SolidBrush(asim ? Ciz.Etkiyen : Ciz.Koyu);
            using var yazi = Ciz.Kucuk;
            g.DrawString(OrtakDil.Metin($"{s.Tabaka} · {Ciz.S(s.Oran, 2)}"), yazi, fir,
                ex.SX(Math.Min(s.Oran, oMax)) + 7, ex.SY(s.Z) - 6);
        }

        // Sağ — örtü yükü q0 ile Δσ karşılaştırması.
        double dSg = Math.Max(_s.Max(x => x.OrtuYuku), _s.Max(x => x.DeltaSigma)) * 1.15;
        // The stress axis runs to the larger of the peak q0 and peak Δσ plus 15%, with a 0.001
        // floor so that all-zero stresses still give a positive range.
        var exS = GrafikEksen.Kur(new RectangleF(alan.Left + yar, alan.Top, yar, alan.Height),
            "gerilme [t/m²]", "taban altı z [m]", 0, Math.Max(0.001, dSg), 0, zMax);
        exS.Cerceve(g);
        if (_s.Count >= 2)
        {
            exS.Egri(g, _s.OrderBy(x => x.Z).Select(x => (x.OrtuYuku, x.Z)), Ciz.Direnc);
            exS.Egri(g, _s.OrderBy(x => x.Z).Select(x => (x.DeltaSigma, x.Z)), Ciz.Etkiyen,
                DashStyle.Dash);
        }
        // The legend sits 16 px above the plot area, over the right panel.
        Gosterge.Yaz(g, exS.Alan.Left, alan.Top - 16,
            ("örtü yükü q0 (direnci büyütür)", Ciz.Direnc, DashStyle.Solid),
            ("Δσ (yayılmayla söner)", Ciz.Etkiyen, DashStyle.Dash));
    }
}
