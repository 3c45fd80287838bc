/*
 * Draws one horizontal band per panel of the selected group, each holding a shear V(s) plot, a
 * moment M(s) plot and a design summary column. Goster stores the group and repaints, and VeriVar
 * reports whether there is any panel to draw. Icerik divides the height equally among the panels
 * and hands each band to Sira, which lays out both plots and the summary. Double-clicking opens a
 * modal window with a second instance, fed the same group, with larger text.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using QuadeLin.Ortak;

namespace BrireVio.RetainingStructures;

/// <summary>
/// Seçili grubun her panosu için kesme V(s) ve moment M(s) diyagramları ile
/// boyutlandırma özeti. Çift tıklama büyük pencerede açar.
/// </summary>
internal sealed class RetainingElemanSekmeCizim : GrafikKontrol
{
    /// <summary>
    /// Group currently shown. It is null until Goster receives one, and VeriVar stays false while
    /// it is null or has no panels.
    /// </summary>
    private RetainingElemanTesir.Grup? _g;

    /// <summary>Grafik yazılarının ölçek çarpanı.</summary>
    public float YaziCarpani { get; set; } = 1.25f;

    public RetainingElemanSekmeCizim()
    {
        Baslik = "Eleman — kesme V ve moment M diyagramları";
        BosMesaj = "Bu elemanın diyagramı yok.";
        DoubleClick += (_, _) => BuyukPencere();
    }

    /// <summary>Gösterilecek elemanı verip yeniden boyar (büyük pencere de kullanır).</summary>
    public void Goster(RetainingElemanTesir.Grup? grup)
    {
        _g = grup;
        // The title changes only for a non-null group. Passing null keeps the previous title and
        // only clears the data.
        if (grup != null) Baslik = grup.Ad + " — " + OrtakDil.Sec("kesme V(s) ve moment M(s) diyagramları", "shear V(s) and moment M(s) diagrams");
        Invalidate();
    }

    protected override bool VeriVar => _g?.Panolar is { Count: > 0 };

    private void BuyukPencere()
    {
        if (_g == null) return;
        // The dialog takes 90% of the working-area width and 85% of its height, but never less
        // than 900×600. For example, a 1920×1040 area gives 1728×884.
        var ekran = Screen.FromControl(this).WorkingArea;
        using var pen = new Form() { Text = _g.Ad, StartPosition = FormStartPosition.CenterScreen,
            Size = new Size(Math.Max(900, ekran.Width * 9 / 10), Math.Max(600, ekran.Height * 17 / 20)) };
        var cz = new RetainingElemanSekmeCizim { Dock = DockStyle.Fill, YaziCarpani = 1.5f };
        cz.Goster(_g);
        pen.Controls.Add(cz);
        // The dialog is modal. Disposing the form when it closes also disposes the child control
        // it owns.
        pen.ShowDialog(FindForm()!);
    }

    protected override void Icerik(Graphics g, RectangleF alan)
    {
        // The text scale combines Ciz.O with YaziCarpani, which is 1.25 here and 1.5 in the large
        // window.
        using var olcek = Ciz.RaporOlcegi(Ciz.O * YaziCarpani);
        var sira = _g!.Panolar!;
        float paySayisi = (float)sira.Count;
        // Each panel gets an equal share of the height, so three panels in a 600 px area get 200
        // px bands.
        float h = alan.Height / paySayisi, w = alan.Width;
        for (int i = 0; i < sira.Count; i++)
        {
            Sira(g, new RectangleF(alan.Left, alan.Top + i * h, w, h), sira[i]);
        }
    }

    private static string Sec(string tr, string en) => OrtakDil.Sec(tr, en);

    /// <summary>Tek sütun: sola kesme V(s), sağa moment M(s), yanına boyutlandırma özeti.</summary>
    private static void Sira(Graphics g, RectangleF r, RetainingElemanTesir.Pano p)
    {
        var b = p.Satir;
        var e = b.Kaynak;
        float mo = Ciz.O;
        // The summary column is 30% of the band width, held between 200 and 300·mo. The remaining
        // graph width, at least 120, is halved for V and M. At 1000 px with mo = 1 this gives 300
        // for the summary and 350 per plot.
        float ozetG = Math.Clamp(r.Width * 0.30f, 200f, 300f * mo);
        float grafikG = Math.Max(120f, r.Width - ozetG);
        float half = grafikG / 2f;
        // This is the shared s-axis top for both plots. The 0.01 floor keeps the range non-zero
        // when every station is at s = 0.
        double smax = Math.Max(0.01, e.Diyagram.Max(d => d.S));

        void Grafik(RectangleF kutu, string ad, string eksen, string birim,
            Func<RcDiyagramNokta, double> deger, Color renk)
        {
            // The value range always includes zero and is padded by 18% of its span. For V between
            // −2 and 8 the span of 10 gives 1.8, so the axis runs from −3.8 to 9.8, while an
            // all-positive diagram starts exactly at 0. The 1e-6 floor stops an all-zero diagram
            // from producing an empty range.
            double dmin = Math.Min(0, e.Diyagram.Min(deger)), dmax = Math.Max(0, e.Diyagram.Max(deger));
            double y = Math.Max(1e-6, dmax - dmin) * 0.18;
            // Values go on the horizontal axis and s on the vertical one. This is why the curve is
            // fed (value, s) pairs and the zero line drawn below is vertical.
            var d = GrafikEksen.Kur(kutu, eksen, "s [m]", dmin < 0 ? dmin - y : 0, dmax + y, 0, smax);
            d.Cerceve(g);
            if (dmin < 0)
                using (var pen = Ciz.Kalem(Ciz.Eksen, 1f, DashStyle.Dash))
                    g.DrawLine(pen, d.SX(0), d.Alan.Top, d.SX(0), d.Alan.Bottom);
            d.Egri(g, e.Diyagram.Select(x => (deger(x), x.S)), renk, DashStyle.Solid, true);
            // Marks the station with the largest absolute value, taking the first in list order on
            // ties. The label shows the magnitude without its sign.
            var m = e.Diyagram.OrderByDescending(x => Math.Abs(deger(x))).First();
            d.Nokta(g, deger(m), m.S, renk, Sec("maks ", "max ") + Ciz.S(Math.Abs(deger(m)), 2) + " " + birim
                + " @ s = " + Ciz.S(m.S, 2) + " m");
            using var baslik = Ciz.Vurgu; using var renkli = new SolidBrush(renk);
            float bw = g.MeasureString(ad, baslik).Width;
            g.DrawString(ad, baslik, renkli, d.Alan.Left + (d.Alan.Width - bw) / 2, kutu.Top + 2 * mo);
        }

        Grafik(new RectangleF(r.Left, r.Top, half, r.Height), Sec("Kesme kuvveti V(s)", "Shear force V(s)"), "V [t/m]", "t/m", x => x.V, Ciz.Direnc);
        Grafik(new RectangleF(r.Left + half, r.Top, half, r.Height), Sec("Eğilme momenti M(s)", "Bending moment M(s)"), "M [t·m/m]", "t·m/m", x => x.M, Ciz.Etkiyen);

        /* Boyutlandırma özeti (sağ sütun) */
        float bx = r.Left + grafikG + 8 * mo, bw = Math.Max(60, r.Right - bx - 4 * mo), y = r.Top + 30 * mo;
        using var fn = Ciz.Normal; using var fb = Ciz.Vurgu;
        using var sCGK = new SolidBrush(Ciz.Koyu);
        using var sOk = new SolidBrush(Ciz.Direnc);
        using var sNo = new SolidBrush(Ciz.Etkiyen);
        // Vcr is floored at 1e-9 so that a zero capacity gives a very large ratio instead of a
        // division by zero.
        double vn = b.Vd / Math.Max(1e-9, b.Vcr);
        void Yaz(string metin, Font font, Brush fırça)
        {
            // Height is measured with wrapping at the column width, so a long entry pushes the
            // next one down. Each entry then adds a 3·mo gap to the shared y.
            float hh = g.MeasureString(metin, font, (int)bw).Height;
            g.DrawString(metin, font, fırça, new RectangleF(bx, y, bw, hh + 2)); y += hh + 3 * mo;
        }
        Yaz(b.Dogrultu, fb, sCGK);
        Yaz(Sec("Yöneten durum: ", "Governing case: ") + (string.IsNullOrWhiteSpace(e.YonetenDurum) ? "—" : e.YonetenDurum), fn, sCGK);
        Yaz($"h = {Ciz.S(b.H)} m · d = {Ciz.S(b.D, 3)} m", fn, sCGK);
        Yaz("Md,maks = " + Ciz.S(b.Md) + " t·m/m", fn, sCGK);
        Yaz("Vd,maks = " + Ciz.S(b.Vd) + " t/m", fn, sCGK);
        Yaz("Vcr = " + Ciz.S(b.Vcr) + " t/m", fn, sCGK);
        Yaz("Vd/Vcr = " + Ciz.S(vn) + " " + (b.KesmeOk ? "≤ 1" : "> 1 — " + Sec("ETRİYE GEREKLİ", "STIRRUPS REQUIRED")),
            fb, b.KesmeOk ? sOk : sNo);
        Yaz("K = " + Ciz.S(b.K, 3) + " " + (b.TekSiraOk ? "< 0,425" : "≥ 0,425"), fb, b.TekSiraOk ? sOk : sNo);
        Yaz(Sec("As gerekli = ", "As req. = ") + Ciz.S(p.AsGerekli, 1) + " cm²/m", fn, sCGK);
        // A NaN provided area prints a dash. The brush follows the three-state DonatiYeterli, with
        // null drawn in the neutral dark brush.
        Yaz(Sec("As mevcut = ", "As prov. = ") + (double.IsNaN(p.AsMevcut) ? "—" : Ciz.S(p.AsMevcut, 1) + " cm²/m (" + p.Donati + ")"),
            fb, p.DonatiYeterli is true ? sOk : p.DonatiYeterli is false ? sNo : sCGK);
        Yaz(Sec("Ana donatı yüzü: ", "Main reinforcement face: ") + p.AnaYuz, fn, sCGK);
        // A null reinforcement check does not fail the verdict. Only an explicit false, or
        // b.Yeterli being false, gives the inadequate result.
        bool yeterli = b.Yeterli && p.DonatiYeterli is not false;
        Yaz(yeterli ? Sec("YETERLİ", "ADEQUATE") : Sec("YETERSİZ", "INADEQUATE"), fb, yeterli ? sOk : sNo);
    }
}
