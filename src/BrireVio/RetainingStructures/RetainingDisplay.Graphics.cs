/*
 * Draws a two-half settlement chart. The left half shows the stress increase Δσ against depth as
 * one bar per layer at its average, and can also overlay a continuous Δσ(z) curve. The right half
 * shows the running total of elastic plus consolidation settlement down the layers, with each
 * layer's share as a block. The one-argument Goster shows bars only. The three-argument Goster
 * also samples the curve from RetainingSettlement.DeltaSigmaHaritasi.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using QuadeLin.Ortak;

namespace BrireVio.RetainingStructures;

/// <summary>
/// Gerilme artışı Δσ(z) ile tabaka bazında kümülatif oturmayı yan yana gösteren grafik.
/// </summary>
internal sealed class RetainingOturmaCizim : GrafikKontrol
{
    private IReadOnlyList<RetainingOturmaKatki> _k = Array.Empty<RetainingOturmaKatki>();
    private IReadOnlyList<(double Dsigma, double Z)> _egri = Array.Empty<(double Dsigma, double Z)>();

    public RetainingOturmaCizim()
    {
        Baslik = "Gerilme artışı Δσ(z) ve kümülatif oturma";
        BosMesaj = "Oturma hesaplanamadı.";
    }

    public void Goster(IReadOnlyList<RetainingOturmaKatki> k)
    {
        // Clearing the curve here means a later call with layers only does not keep a stale curve
        // from an earlier wall.
        _k = k; _egri = Array.Empty<(double, double)>(); Invalidate();
    }

    /// <summary>
    /// Δσ eğrisini Δσ haritasının temel ortasındaki düşeyinden alır; kesitin derinlik ekseninin
    /// altına inen noktalar alınmaz. Hesap hata verirse yalnız tabaka ortalamaları gösterilir.
    /// </summary>
    public void Goster(IReadOnlyList<RetainingOturmaKatki> k, RetainingWallAlternative wall,
        RetainingModuleSettings settings)
    {
        _k = k;
        var e = new List<(double Dsigma, double Z)>();
        try
        {
            var alan = RetainingSettlement.DeltaSigmaHaritasi(wall, settings, 3, 120);
            if (alan != null && k.Count > 0)
            {
                // The deepest layer bottom sets the cutoff, so the curve ends on the same depth
                // axis as the layer bars.
                double alt = k.Max(x => x.AltDerinlik);
                for (int i = 0; i < alan.Z.Length; i++)
                {
                    // Depth is alan.Hp plus the grid depth. The loop stops at the first point past
                    // the cutoff, with a 1e-9 tolerance, so it relies on Z increasing.
                    double zd = alan.Hp + alan.Z[i];
                    if (zd > alt + 1e-9) break; // kesit ekseniyle aynı sınır
                    e.Add((alan.DeltaSigma[1, i], zd));
                }
            }
        }
        catch { e.Clear(); }
        _egri = e;
        Invalidate();
    }

    protected override bool VeriVar => _k.Count > 0;
    protected override void Icerik(Graphics g, RectangleF alan)
    {
        double maxSubDerinlik = _k.Max(x => x.AltDerinlik);

        // Sol: Δσ(z) ve tabaka ortalama Δσ dilimleri. Sağ: kümülatif oturma.
        float ayirici = alan.Width / 2f;
        var gerilmeAlan = new RectangleF(alan.Left, alan.Top, ayirici, alan.Height);
        var oturmaAlan = new RectangleF(alan.Left + ayirici, alan.Top, ayirici, alan.Height);
        // The axis uses the larger of the layer averages and the curve peak, plus 15% headroom.
        // The 1e-6 floor keeps the range non-zero when every Δσ is zero.
        double maxDs = Math.Max(1e-6, Math.Max(
            _k.Max(x => x.DeltaSigmaOrt),
            _egri.Count > 0 ? _egri.Max(x => x.Dsigma) : 0d)) * 1.15;
        var gE = GrafikEksen.Kur(gerilmeAlan, "Δσ — gerilme artışı [t/m²]",
            "z — duvar üstünden derinlik [m]", 0, maxDs, 0, maxSubDerinlik, true);
        gE.Cerceve(g);
        foreach (var k in _k)
        {
            float y0=gE.SY(k.UstDerinlik), y1=gE.SY(k.AltDerinlik);
            // Tabaka dilimi: o katmanın Δσ ortalaması
            using var doldur = new SolidBrush(Color.FromArgb(_egri.Count > 1 ? 28 : 55, Ciz.Etkiyen));
            g.FillRectangle(doldur, gE.Alan.Left, y0, gE.SX(k.DeltaSigmaOrt) - gE.Alan.Left, Math.Max(1, y1 - y0));
            using var kesik = Ciz.Kalem(Ciz.Etkiyen, 1f, _egri.Count > 1 ? DashStyle.Dash : DashStyle.Solid);
            g.DrawLine(kesik, gE.SX(k.DeltaSigmaOrt), y0, gE.SX(k.DeltaSigmaOrt), y1);
        }
        // Gerçek Δσ(z) eğrisi
        if (_egri.Count > 1)
        {
            gE.Egri(g, _egri.Select(x => (x.Dsigma, x.Z)), Ciz.Etkiyen, DashStyle.Solid, false, 2.4f);
            Gosterge.Yaz(g, gE.Alan.Left, alan.Top - 2,
                ("Δσ(z) — temel ortası", Ciz.Etkiyen, DashStyle.Solid),
                ("tabaka ortalaması", Ciz.Etkiyen, DashStyle.Dash));
        }

        // The curve starts at zero settlement at the surface and adds one point per layer bottom.
        // For example, a layer with 4+2 mm down to 2 m and one with 3 mm down to 5 m give (0,0),
        // (6,2), (9,5).
        var olusum = new List<(double, double)> { (0d, 0d) };
        double toplam = 0;
        foreach (var k in _k) { toplam += k.ElastikMm + k.KonsolidasyonMm; olusum.Add((toplam, k.AltDerinlik)); }
        double maxS = Math.Max(1e-6, toplam) * 1.15;
        var oE = GrafikEksen.Kur(oturmaAlan, "kümülatif oturma s [mm]",
            "z — duvar üstünden derinlik [m]", 0, maxS, 0, maxSubDerinlik, true);
        oE.Cerceve(g);
        oE.Egri(g, olusum, Ciz.Dusey, DashStyle.Solid, true, 2f);
        double o = 0;
        foreach (var k in _k)
        {
            double s = k.ElastikMm + k.KonsolidasyonMm;
            // Layers with no settlement get no block. The running offset o makes each block start
            // where the previous one ended.
            if (s <= 1e-9) continue;
            float y0=oE.SY(k.UstDerinlik), y1=oE.SY(k.AltDerinlik);
            using var f = new SolidBrush(Color.FromArgb(90, Ciz.Direnc));
            // The 1 px inset at top and bottom leaves a visible gap between adjacent layer blocks.
            g.FillRectangle(f, oE.SX(o), y0 + 1, Math.Max(1, oE.SX(o + s) - oE.SX(o)), Math.Max(1, y1 - y0 - 2));
            o += s;
        }
        Gosterge.Yaz(g, oE.Alan.Left, alan.Top - 2,
            ("kümülatif", Ciz.Dusey, DashStyle.Solid),
            ("tabaka payı", Ciz.Direnc, DashStyle.Solid));
        using var yaz = Ciz.Vurgu; using var b=new SolidBrush(Ciz.Koyu);
        g.DrawString(OrtakDil.Metin("toplam "+Ciz.S(toplam, 1)+" mm"), yaz, b, oE.Alan.Right-90, oE.Alan.Bottom-16);
    }
}
