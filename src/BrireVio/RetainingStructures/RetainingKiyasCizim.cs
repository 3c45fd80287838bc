/*
 * Draws a horizontal bar chart comparing wall alternatives on one shared scale. Each entry passed
 * to Goster gets its own row, with three bars for overturning, sliding and bearing safety ratios.
 * The scale runs from 0 to 3, with a dashed limit line at 1.0. Goster stores the list and requests
 * a repaint, and Icerik then spreads the rows evenly over the plot height. Any ratio below 1.0 is
 * drawn faint in the warning colour.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using QuadeLin.Ortak;

namespace BrireVio.RetainingStructures;

/// <summary>Alternatif duvarların devrilme, kayma ve taşıma güvenlik oranlarını karşılaştıran grafik.</summary>
internal sealed class RetainingKiyasCizim : GrafikKontrol {
    private IReadOnlyList<(string Ad, double Gvn, double K, double T)> _v;
    public RetainingKiyasCizim() {
        Baslik = "Alternatif karşılaştırma — güvenlik oranları";
        BosMesaj = "Karşılaştırılacak duvar yok.";
        _v = Array.Empty<(string, double, double, double)>();
    }
    public void Goster(IReadOnlyList<(string Ad, double Gvn, double K, double T)> v) { _v = v; Invalidate(); }
    protected override bool VeriVar => _v.Count > 0;

    protected override void Icerik(Graphics g, RectangleF alan) {
        // Leaves 96 px on the left for alternative names and 60 px on the right for labels that
        // follow the bar ends. It also keeps room above for the legend and below for axis numbers.
        // The minimum sizes keep a usable box when the control is very small.
        var kutu = new RectangleF(alan.Left + 96, alan.Top + 22, Math.Max(60, alan.Width - 96 - 60), Math.Max(40, alan.Height - 22 - 26));
        // Ratios above 3.0 are pinned to the right edge, so a ratio of 5 draws the same bar as 3
        // and its label reads ≥3,00.
        float SX(double av) => kutu.Left + (float)(Math.Min(av, 3.0) / 3.0) * kutu.Width;

        // Izgara + 1.0 eşiği
        using (var izgara = Ciz.Kalem(Ciz.Izgara)) using (var f = Ciz.Kucuk) using (var fr = new SolidBrush(Ciz.Gri)) {
            // The 3.0001 bound keeps the last gridline at 3.0 despite floating-point drift from
            // adding 0.5 repeatedly.
            for (double av = 0; av <= 3.0001; av += 0.5) {
                g.DrawLine(izgara, SX(av), kutu.Top, SX(av), kutu.Bottom);
                g.DrawString(OrtakDil.Metin(Ciz.S(av, 1)), f, fr, SX(av) - 10, kutu.Bottom + 3);
            }
            g.DrawString(OrtakDil.Metin("güvenlik oranı [−]"), f, fr, kutu.Left + kutu.Width / 2f - g.MeasureString(OrtakDil.Metin("güvenlik oranı [−]"), f).Width / 2f, kutu.Bottom + 14);
        }
        using (var eksV = Ciz.Kalem(Ciz.Eksen, 1.2f))
            g.DrawLine(eksV, kutu.Left, kutu.Top, kutu.Left, kutu.Bottom);
        using (var esik = Ciz.Kalem(Ciz.Etkiyen, 1.6f, DashStyle.Dash))
            g.DrawLine(esik, SX(1.0), kutu.Top, SX(1.0), kutu.Bottom);

        float satirH = kutu.Height / Math.Max(1, _v.Count);
        // Bars in a row are spaced 1.35 bar heights apart. For a 46 px row the bar height is 10
        // px, and the group starts 18 px above the row centre and spans about 37 px.
        float cubuk = Math.Min(14f, satirH / 4.6f);
        using var fAd = Ciz.Normal; using var fK = Ciz.Kucuk;
        for (int i=0;i<_v.Count;i++) {
            var (ad,gvn,kk,tt)=_v[i]; float y0=kutu.Top+i*satirH;
            using (var au=new SolidBrush(Ciz.Koyu)) g.DrawString(OrtakDil.Metin(ad),fAd,au,alan.Left+6,y0+satirH/2-8);
            if (i>0) using (var ayr=Ciz.Kalem(Ciz.Izgara)) g.DrawLine(ayr, alan.Left + 4, y0, kutu.Right, y0);
            var gruplar = new[] { (gvn, Ciz.Dusey), (kk, Ciz.Direnc), (tt, Ciz.Moment) };
            float yy = y0 + satirH / 2 - cubuk * 1.8f;
            foreach (var (deger, renk) in gruplar) {
                // The bar is at least one pixel wide, so a zero or negative ratio still leaves a
                // visible stub.
                float en = Math.Max(1f, SX(deger) - kutu.Left);
                bool kritik = deger < 1.0;
                using (var b = new SolidBrush(Color.FromArgb(kritik ? 70 : 200, kritik ? Ciz.Etkiyen : renk))) g.FillRectangle(b, kutu.Left, yy, en, cubuk);
                using (var er = Ciz.Kalem(kritik ? Ciz.Etkiyen : renk, 1.1f)) g.DrawRectangle(er, kutu.Left, yy, en, cubuk);
                using (var ft = new SolidBrush(kritik ? Ciz.Etkiyen : Ciz.Koyu)) g.DrawString(OrtakDil.Metin(deger >= 3.0 ? "≥3,00" : Ciz.S(deger, 2)), fK, ft, kutu.Left + en + 4, yy - 1);
                yy += cubuk * 1.35f;
            }
        }
        Gosterge.Yaz(g, alan.Left + 6, alan.Top + 2,
            ("devrilme R/E", Ciz.Dusey, DashStyle.Solid), ("kayma", Ciz.Direnc, DashStyle.Solid),
            ("taşıma qt/q", Ciz.Moment, DashStyle.Solid), ("1,00 sınırı", Ciz.Etkiyen, DashStyle.Dash));
    }
}
