/*
 * Draws a retaining-wall pressure diagram in a custom-painted control. Goster stores one diagram
 * and invalidates the control. OnPaint then sizes both axes from every point, draws the grid, the
 * labels, the dashed excavation-base line, four pressure curves and a legend. The local functions
 * P and Sy map pressure and elevation to pixels using the plot rectangle and the axis bounds
 * captured from OnPaint.
 */
using System.Drawing.Drawing2D;
using QuadeLin.Garnerex.Hesap;
using QuadeLin.Ortak;

namespace QuadeLin.Garnerex.Ui;

/// <summary>
/// Perde boyunca kota gore arka ve on yanal basinc ile net basinc diyagrami. Kot asagi dogru azalir.
/// </summary>
public sealed class PerdeGrafigi : Control
{
    /// <summary>
    /// Null until Goster is called; until then OnPaint paints only a centred placeholder text.
    /// </summary>
    PerdeDiyagrami? diyagram;
    /// <summary>Grafik denetimini olusturur.</summary>
    public PerdeGrafigi() { SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true); BackColor = Tema.TuvalZemin; Font = Tema.Govde(8.5f); }
    /// <summary>Cizilecek diyagrami atar ve grafigi yeniler.</summary>
    public void Goster(PerdeDiyagrami d) { diyagram = d; Invalidate(); }
    protected override void OnPaint(PaintEventArgs e)
    {
        var g = e.Graphics; g.Clear(BackColor); g.SmoothingMode = SmoothingMode.AntiAlias;
        // DrawLines needs at least two points, so shorter diagrams get the placeholder instead.
        if (diyagram == null || diyagram.Noktalar.Count < 2) { TextRenderer.DrawText(g, OrtakDil.C(la.mz.dY()), Font, ClientRectangle, Tema.SolukMetin, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine); return; }
        var d = diyagram;
        // Margins are 56 left, 44 top, 16 right and 34 bottom; Math.Max keeps the plot at least 10
        // pixels in tiny controls.
        var alan = new Rectangle(56, 44, Math.Max(10, Width - 56 - 16), Math.Max(10, Height - 44 - 34));
        double ust = d.UstKotM, ucK = d.UcKotM;
        double xMax = d.Noktalar.Max(n => Math.Max(Math.Max(n.UArka, n.UOn), Math.Max(n.UArkaHidrostatik, Math.Max(n.UNetHidrostatik, n.UNet))));
        // xMin never exceeds 0 and only goes negative through the two net series.
        double xMin = Math.Min(0, d.Noktalar.Min(n => Math.Min(n.UNet, n.UNetHidrostatik)));
        // The maximum is at least 1 and is rounded up to a nice step, e.g. 37 gives
        // Yuvarla(7.4)=10 and then ceil(3.7)*10=40.
        xMax = Yukari(Math.Max(xMax, 1));
        if (xMin < 0) xMin = -Yukari(-xMin);
        using var c = new Pen(Tema.IzgaraCizgi); using var cr = new Pen(Tema.Cerceve);
        // Aims for about five pressure steps and six elevation steps, e.g. a range of 40 gives 8,
        // rounded to 10.
        double adim = Yuvarla((xMax - xMin) / 5), kotAdim = Yuvarla((ust - ucK) / 6);
        // The loop starts at the first multiple of adim at or above xMin; the 1e-9 tolerance keeps
        // the last line despite float accumulation.
        for (double x = Math.Ceiling(xMin / adim) * adim; x <= xMax + 1e-9; x += adim) { g.DrawLine(c, P(x), alan.Top, P(x), alan.Bottom); TextRenderer.DrawText(g, x.ToString(la.mz.dy()), Font, new Point((int)P(x) - 14, alan.Bottom + 3), Tema.SolukMetin); }
        for (double sY = Math.Floor(ust / kotAdim) * kotAdim; sY >= ucK - 1e-9; sY -= kotAdim) { g.DrawLine(c, alan.Left, Sy(sY), alan.Right, Sy(sY)); TextRenderer.DrawText(g, sY.ToString(la.mz.bj()), Font, new Rectangle(0, (int)Sy(sY) - 8, 50, 16), Tema.SolukMetin, TextFormatFlags.Right); }
        // A zero line is drawn only when negative net pressure moves zero off the left edge.
        g.DrawRectangle(cr, alan); if (xMin < 0) g.DrawLine(cr, P(0), alan.Top, P(0), alan.Bottom);
        TextRenderer.DrawText(g, OrtakDil.C(la.mz.dZ()), Font, new Point(alan.Right - 24, alan.Bottom + 16), Tema.SolukMetin);
        TextRenderer.DrawText(g, OrtakDil.C(la.mz.dz()), Font, new Point(4, 26), Tema.SolukMetin);
        using (var kt = new Pen(Color.FromArgb(150, 110, 60), 1.5f) { DashStyle = DashStyle.Dash })
        { g.DrawLine(kt, alan.Left, Sy(d.KaziTabanKotM), alan.Right, Sy(d.KaziTabanKotM)); TextRenderer.DrawText(g, OrtakDil.C(la.mz.EA()), Font, new Point(alan.Right - 80, (int)Sy(d.KaziTabanKotM) - 16), Color.FromArgb(150, 110, 60)); }
        var wMavi = Color.FromArgb(30, 140, 90); var parIletim = Tema.AkimCizgisi;
        Cizg(n => n.UArka, Tema.KesitSu, 1.6f, DashStyle.Solid);
        // The front curve uses only points at or below the excavation base.
        Cizg(n => n.UOn, wMavi, 1.6f, DashStyle.Solid, n => n.KotM <= d.KaziTabanKotM + 1e-9);
        Cizg(n => n.UNetHidrostatik, parIletim, 1.4f, DashStyle.Dash);
        Cizg(n => n.UNet, parIletim, 2.6f, DashStyle.Solid);
        // x2 is the legend's running x position; each Beher call advances it.
        int x2 = 56; Beher(OrtakDil.C(la.mz.Ea()), Tema.KesitSu, DashStyle.Solid, 1.6f);
        Beher(OrtakDil.C(la.mz.EB()), wMavi, DashStyle.Solid, 1.6f);
        Beher(OrtakDil.C(la.mz.Eb()), parIletim, DashStyle.Solid, 2.6f);
        Beher(OrtakDil.C(la.mz.EC()), parIletim, DashStyle.Dash, 1.4f);
        TextRenderer.DrawText(g, OrtakDil.K(la.mz.Ec(), d.PerdeAdi, d.NetKuvvetKnM, d.NetKuvvetHidrostatikKnM), Font, new Point(56, 22), Tema.SolukMetin);
        return;
        // 1-2-5 yuvarlama
        static double Yuvarla(double b) { if (b <= 0 || double.IsNaN(b)) return 1; double buyukluk = Math.Pow(10, Math.Floor(Math.Log10(b))); double n = b / buyukluk; return (n<=1?1:n<=2?2:n<=5?5:10) * buyukluk; }
        static double Yukari(double b) { double s = Yuvarla(b / 5); return Math.Ceiling(b / s) * s; }
        void Cizg(Func<PerdeNoktasi, double> sec, Color renk, float kalinlik, DashStyle stil, Func<PerdeNoktasi,bool>? sec2=null)
        {
            // Without sec2, every point is kept.
            var pt = d.Noktalar.Where(n => sec2?.Invoke(n) ?? true).Select(n => new PointF(P(sec(n)), Sy(n.KotM))).ToArray();
            if (pt.Length < 2) return;
            using var p = new Pen(renk, kalinlik) { DashStyle = stil }; g.DrawLines(p, pt);
        }
        void Beher(string metin, Color renk, DashStyle stil, float kalinlik)
        {
            using var p = new Pen(renk, kalinlik) { DashStyle = stil };
            g.DrawLine(p, x2, 12, x2 + 22, 12);
            var ss = TextRenderer.MeasureText(metin, Font);
            TextRenderer.DrawText(g, metin, Font, new Point(x2 + 26, 5), Tema.Metin);
            // The advance covers the 22-pixel sample line, a 4-pixel gap, the text and 8 pixels of
            // spacing.
            x2 += 34 + ss.Width;
        }
        // Since xMax is at least 1 and xMin is at most 0, the divisor is never zero.
        float P(double b) => (float)(alan.Left + (b - xMin) / (xMax - xMin) * alan.Width);
        // Elevation ust maps to the top edge and decreases downward; Math.Max guards a zero
        // elevation range.
        float Sy(double b) => (float)(alan.Top + (ust - b) / Math.Max(1e-9, ust - ucK) * alan.Height);
    }
}
