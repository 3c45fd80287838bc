/*
 * Draws two charts for the global stability check of a retaining wall: a scaled cross-section with
 * its slip surfaces, and a histogram of the candidates' factors of safety. Each control stores its
 * inputs through Goster, which calls Invalidate; the overridden Icerik then draws from the stored
 * state once VeriVar reports data. The section view takes each value from an optional case, falls
 * back to the result when the case is absent, and fits a world-to-screen mapping before drawing
 * layers back to front. GocmeDil provides the Turkish or English labels that both charts use.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace BrireVio.RetainingStructures;

/// <summary>
/// Toptan göçme ekranının ana görseli: ölçekli kesit üzerinde duvar, zemin
/// çizgileri, aday kayma yüzeyleri, dilim sınırları ve kritik yüzey; kritik
/// yüzeyin üst ve alt uçları işaretlenir, GK kutusu sağ üstte gösterilir.
/// </summary>
internal sealed class RetainingGocmeCizim : GrafikKontrol
{
    /// <summary>
    /// Icerik dereferences both fields with the null-forgiving operator, so it relies on VeriVar
    /// requiring both to be set.
    /// </summary>
    private RetainingWallAlternative? _wall;
    private RetainingGlobalStabilityResult? _r;
    // Verilirse görünüm bu durumun yüzeyleri ve GK'sıyla kurulur.
    private RetainingGocmeDurum? _durum;

    public RetainingGocmeCizim()
    {
        Baslik = "Toptan göçme — kritik yüzey ve aday yüzeyler";
        BosMesaj = "Toptan göçme analizi yok.";
    }

    /// <summary>
    /// Passing null for durum clears any earlier case, so the next paint falls back to the result's
    /// governing values.
    /// </summary>
    public void Goster(
        RetainingWallAlternative wall,
        RetainingGlobalStabilityResult r,
        RetainingGocmeDurum? durum = null)
    {
        _wall = wall;
        _r = r;
        _durum = durum;
        Invalidate();
    }

    protected override bool VeriVar => _wall != null && _r != null;

    protected override void Icerik(Graphics g, RectangleF alan)
    {
        var w = _wall!;
        var rg = _r!;

        // Seçili durum verildiyse onun değerleri, verilmediyse sonucun
        // yöneten durumu kullanılır.
        var d = _durum;
        // The cast gives both operands of ?? a common list type.
        var kritik = (IReadOnlyList<RPoint>?)(d?.KritikYuzey ?? rg.CriticalSurface);
        var tumY = d?.TumYuzeyler ?? rg.TumYuzeyler;
        var dilim = d?.Dilimler ?? rg.Dilimler;
        var xGiris = d?.XGiris ?? rg.XGiris;
        var xCikis = d?.XCikis ?? rg.XCikis;
        var fs = d?.Fs ?? rg.FactorOfSafety;
        var teknik = d?.GerekliFs ?? rg.RequiredFactor;
        var durumAd = d?.Ad ?? rg.GoverningCase;
        var uretec = d?.Uretec ?? rg.Uretec;
        // Builds a view-only result so every step below reads from one source. The pass flag is
        // recomputed as fs >= teknik, and the trailing arguments are NaN, null, empty or false
        // values that nothing below reads.
        var rgView = new RetainingGlobalStabilityResult(
            rg.Success, rg.Message, fs, durumAd, teknik, fs >= teknik,
            kritik, rg.Diagnostics, rg.InputStamp, rg.Durumlar,
            dilim, tumY, d?.Yontemler ?? rg.Yontemler,
            xGiris, xCikis, uretec,
            null, "", double.NaN, null, false, "", "", rg.TbdyYonetir, "", 0);

        var wall = w.WallPolygon;
        var d2 = new DunyaEkran();
        (d2.MinX, d2.MaxX, d2.MinY, d2.MaxY) = RetainingGeometry.WallBounds(w);
        foreach (var p in rgView.CriticalSurface)
            d2.Genislet(p.X, p.Y);
        // The entry and exit points are added at the current MinY, so only their x positions can
        // widen the box.
        d2.Genislet(rgView.XGiris, d2.MinY);
        d2.Genislet(rgView.XCikis, d2.MinY);
        // Ground points more than 3 units past the current right edge are ignored, which keeps a
        // long ground profile from shrinking the section.
        foreach (var p in w.RetainedGround)
            if (p.X <= d2.MaxX + 3.0)
                d2.Genislet(p.X, p.Y);
        // Padding is 6% of the width and 8% of the height, each plus 0.5; for a box 20 wide that
        // gives ex = 0.06·20 + 0.5 = 1.7 on each side.
        double ex = 0.06 * (d2.MaxX - d2.MinX) + 0.5,
               ey = 0.08 * (d2.MaxY - d2.MinY) + 0.5;
        d2.MinX -= ex;
        d2.MaxX += ex;
        d2.MinY -= ey;
        d2.MaxY += ey;
        d2.Kur((int)alan.Width, (int)alan.Height, 12);
        // Kur sizes the mapping to the panel, and Kaydir then moves it to the panel's top-left
        // corner.
        d2.Kaydir(alan.Left, alan.Top);

        // The passive-side ground level is the wall top minus the passive surface depth, drawn
        // from the left edge up to the wall's leftmost x.
        var zeminY = RetainingGeometry.WallTopY(w) - RetainingGeometry.PassiveSurfaceDepth(w);
        using var zpen = Ciz.Kalem(Ciz.ZeminCizgi, 2f);
        var duvarSol = wall.Count > 0 ? wall.Min(p => p.X) : 0.0;
        g.DrawLine(zpen, d2.P(d2.MinX + 0.1, zeminY), d2.P(duvarSol, zeminY));
        // Sorting by x joins the retained ground from left to right, and the last point is
        // extended flat to the right edge.
        var right = w.RetainedGround.OrderBy(p => p.X).ToList();
        for (int i = 1; i < right.Count; i++)
            g.DrawLine(zpen, d2.P(right[i - 1].X, right[i - 1].Y),
                d2.P(right[i].X, right[i].Y));
        if (right.Count > 0)
            g.DrawLine(zpen, d2.P(right[^1].X, right[^1].Y),
                d2.P(d2.MaxX - 0.1, right[^1].Y));

        // Aday yüzeyler (ilk 400); duvarın solundan ya da tabanının altından
        // geçmeyenler atlanır
        if (rgView.TumYuzeyler != null)
        {
            using var apen = Ciz.Kalem(Ciz.Izgara, 1f);
            // With an empty wall both limits are negative infinity, so every candidate fails the
            // test below and none is drawn.
            double solX = wall.Count > 0 ? wall.Min(p => p.X) : double.NegativeInfinity;
            double altY = wall.Count > 0 ? wall.Min(p => p.Y) : double.NegativeInfinity;
            // Only the first 400 candidates are drawn, while the header text further down reports
            // the full count.
            foreach (var yz in rgView.TumYuzeyler.Take(400))
            {
                if (yz.Noktalar.Count < 2) continue;
                // A candidate is skipped when its points stay right of the wall's left face and
                // above its base; reaching past either one, within a 0.001 tolerance, is enough to
                // draw it.
                if (yz.Noktalar.Min(p => p.X) > solX + 0.001
                    && yz.Noktalar.Min(p => p.Y) > altY + 0.001) continue;
                g.DrawLines(apen, yz.Noktalar.Select(p => d2.P(p.X, p.Y)).ToArray());
            }
        }

        // Duvar
        if (wall.Count >= 3)
        {
            var ws = wall.Select(p => d2.P(p.X, p.Y)).ToArray();
            using var wb = new SolidBrush(Ciz.DuvarDolgu);
            using var kp = Ciz.Kalem(Ciz.DuvarKenar, 1.6f);
            g.FillPolygon(wb, ws);
            g.DrawPolygon(kp, ws);
        }

        // Dilim sınırları
        if (rgView.Dilimler != null)
        {
            using var dpen = Ciz.Kalem(Color.FromArgb(120, Ciz.Dusey), 1f);
            foreach (var s in rgView.Dilimler)
            {
                // Each slice draws its own left and right edges from base to top, so an edge
                // shared by neighbouring slices is drawn twice.
                g.DrawLine(dpen, d2.P(s.X1, s.YTabanSol), d2.P(s.X1, s.YUstSol));
                g.DrawLine(dpen, d2.P(s.X2, s.YTabanSag), d2.P(s.X2, s.YUstSag));
            }
        }

        // Kritik yüzey
        if (rgView.CriticalSurface.Count >= 2)
        {
            using var kpen = Ciz.Kalem(Ciz.Etkiyen, 2.6f);
            g.DrawLines(kpen, rgView.CriticalSurface.Select(p => d2.P(p.X, p.Y)).ToArray());
        }

        using var aci = new SolidBrush(Ciz.Etkiyen);
        using var fontKucuk = Ciz.Vurgu;
        if (rgView.CriticalSurface.Count >= 2)
        {
            var p1 = rgView.CriticalSurface[0];
            var p2 = rgView.CriticalSurface[^1];
            // Üst ve alt uç yatay konumdan değil yükseklikten belirlenir.
            var ust = p1.Y >= p2.Y ? p1 : p2;
            var alt = p1.Y >= p2.Y ? p2 : p1;
            foreach (var (nkt, etiket) in new[] { (ust, GocmeDil.UstUc), (alt, GocmeDil.AltUc) })
            {
                var q = d2.P(nkt.X, nkt.Y);
                g.FillEllipse(aci, q.X - 4, q.Y - 4, 8, 8);
                g.DrawString(QuadeLin.Ortak.OrtakDil.Metin(FormattableString.Invariant($"{etiket} x={nkt.X:0.00}")), fontKucuk, aci, q.X + 5, q.Y - 16);
            }
        }

        // Göstergeler
        using var koyu = new SolidBrush(Ciz.Koyu);
        using var font = Ciz.Baslik;
        // Green-type Direnc is used when the factor meets the target, Etkiyen otherwise; the same
        // comparison set the pass flag above.
        var renk = rgView.FactorOfSafety >= rgView.RequiredFactor ? Ciz.Direnc : Ciz.Etkiyen;
        var etiketFs = FormattableString.Invariant($"{GocmeDil.Gk} = {rgView.FactorOfSafety:0.00}");
        // The box width is the measured width of the translated label plus 14 px, which leaves 7
        // px of padding on each side.
        var gw = g.MeasureString(QuadeLin.Ortak.OrtakDil.Metin(etiketFs), font).Width + 14;
        // Kutu sağ kenara yaslanır
        var gx = alan.Right - gw - 10f;
        using (var bg = new SolidBrush(Color.FromArgb(30, renk)))
            g.FillRectangle(bg, gx, alan.Top + 2, gw, 20);
        using (var cpen = Ciz.Kalem(renk, 1.2f))
            g.DrawRectangle(cpen, gx, alan.Top + 2, gw, 20);
        using (var gb = new SolidBrush(renk))
            g.DrawString(QuadeLin.Ortak.OrtakDil.Metin(etiketFs), font, gb, gx + 7, alan.Top + 4);
        // The header shows the full candidate count, not the 400 that are drawn.
        g.DrawString(QuadeLin.Ortak.OrtakDil.Metin(QuadeLin.Ortak.OrtakDil.Sec(
            FormattableString.Invariant($"{GocmeDil.Durum(rgView.GoverningCase)} — hedef {rgView.RequiredFactor:0.00}   yüzey: {rgView.TumYuzeyler?.Count ?? 0}   üreteç: {rgView.Uretec}"),
            FormattableString.Invariant($"{GocmeDil.Durum(rgView.GoverningCase)} — target {rgView.RequiredFactor:0.00}   surfaces: {rgView.TumYuzeyler?.Count ?? 0}   generator: {rgView.Uretec}"))),
            fontKucuk, koyu, alan.Left + 8, alan.Top + 4);

        Gosterge.Yaz(g, alan.Left + 8, alan.Bottom - 16,
            ("kritik yüzey", Ciz.Etkiyen, System.Drawing.Drawing2D.DashStyle.Solid),
            ("aday yüzeyler", Ciz.Izgara, System.Drawing.Drawing2D.DashStyle.Solid),
            ("dilim sınırı", Color.FromArgb(120, Ciz.Dusey), System.Drawing.Drawing2D.DashStyle.Solid),
            ("zemin", Ciz.ZeminCizgi, System.Drawing.Drawing2D.DashStyle.Solid));
    }
}

/// <summary>Toptan göçme görünümünde kısa dil çevirileri.</summary>
internal static class GocmeDil
{
    public static string Gk => QuadeLin.Ortak.OrtakDil.Sec("GK", "FS");

    /// <summary>Durum adı (ör. "Yöneten durum") İngilizce ekranda okunur
    /// karşılığıyla gösterilir; Türkçe ekranda olduğu gibi kalır.</summary>
    public static string Durum(string ad) =>
        string.IsNullOrEmpty(ad) || !QuadeLin.Ortak.OrtakDil.IngilizceMi
            ? ad ?? ""
            : ad.Replace("statik", "static", StringComparison.OrdinalIgnoreCase)
                .Replace("deprem", "seismic", StringComparison.OrdinalIgnoreCase)
                .Replace("Yöneten", "Governing", StringComparison.OrdinalIgnoreCase);

    public static string UstUc => QuadeLin.Ortak.OrtakDil.Sec("üst uç (kayma başlar)", "upper end (slip starts)");
    public static string AltUc => QuadeLin.Ortak.OrtakDil.Sec("alt uç (çıkış)", "lower end (exit)");
}

/// <summary>
/// Aday kayma yüzeylerinin GK dağılımı: 20 kovalık histogram; hedefin
/// altındaki kovalar Etkiyen, üstündekiler Direnc rengiyle çizilir, hedef ve
/// kritik GK eşik çizgileriyle gösterilir.
/// </summary>
internal sealed class RetainingGkHistogram : GrafikKontrol
{
    private double _kritik;
    private double _hedef;
    private IReadOnlyList<double> _fs = Array.Empty<double>();

    public RetainingGkHistogram()
    {
        Baslik = QuadeLin.Ortak.OrtakDil.Sec("Aday yüzeylerin GK dağılımı", "FS distribution of candidate surfaces");
        BosMesaj = "Aday yüzey listesi boş.";
    }

    public void Goster(IReadOnlyList<double> fs, double kritik, double hedef)
    {
        _fs = fs;
        _kritik = kritik;
        _hedef = hedef;
        Invalidate();
    }

    /// <summary>
    /// Fewer than three factors count as no data, and the empty message is shown.
    /// </summary>
    protected override bool VeriVar => _fs.Count >= 3;

    protected override void Icerik(System.Drawing.Graphics g, System.Drawing.RectangleF alan)
    {
        // Çok büyük GK'lar histogramı sıkıştırmasın diye üst sınır kritik
        // GK'nın dört katıyla kesilir; bunun üstündekiler sayılmaz.
        double min = _fs.Min(), max = Math.Min(_fs.Max(), Math.Max(min + 0.1, _kritik * 4));
        // The floor on the width guards against dividing by zero when every factor is equal.
        double gen = Math.Max(1e-6, max - min);
        var kova = new int[20];
        foreach (var f in _fs)
        {
            if (f > max) continue;
            // The bucket is the value's share of the width times 20. With min 1.2 and width 4, f =
            // 2.2 gives 5. f = max gives 20, which the clamp turns into 19.
            int i = (int)((f - min) / gen * 20);
            kova[Math.Clamp(i, 0, 19)]++;
        }
        // The tallest bucket is at least 1, and the vertical axis reaches 1.12 times it to leave
        // headroom above the bars.
        int tepe = Math.Max(1, kova.Max());
        var eks = GrafikEksen.Kur(alan, $"{GocmeDil.Gk} [−]",
            QuadeLin.Ortak.OrtakDil.Sec("aday yüzey sayısı", "number of candidate surfaces"),
            min, max, 0, tepe * 1.12, dikeyTers: false);
        eks.Cerceve(g);
        // Each bar is one twentieth of the plot width minus a 2 px gap, with 1 px added to its
        // left edge.
        float w = eks.Alan.Width / 20f - 2;
        for (int i = 0; i < 20; i++)
        {
            if (kova[i] == 0) continue;
            float x = eks.SX(min + gen * i / 20) + 1, y = eks.SY(kova[i]);
            // The colour follows the bucket's centre rather than its edges, so a bucket that
            // straddles the target takes the colour of the side its midpoint falls on.
            var renk = min + gen * (i + 0.5) / 20 < _hedef ? Ciz.Etkiyen : Ciz.Direnc;
            using var dolgu = new SolidBrush(Color.FromArgb(150, renk));
            using var kenar = Ciz.Kalem(renk, 1f);
            g.FillRectangle(dolgu, x, y, Math.Max(1, w), eks.Alan.Bottom - y);
            g.DrawRectangle(kenar, x, y, Math.Max(1, w), eks.Alan.Bottom - y);
        }
        eks.EsikX(g, _hedef, Ciz.Uyari, QuadeLin.Ortak.OrtakDil.Sec($"hedef {Ciz.S(_hedef, 2)}", $"target {Ciz.S(_hedef, 2)}"));
        eks.EsikX(g, _kritik, Ciz.Koyu, QuadeLin.Ortak.OrtakDil.Sec($"kritik {Ciz.S(_kritik, 2)}", $"critical {Ciz.S(_kritik, 2)}"));
        Gosterge.Yaz(g, alan.Left + 8, alan.Bottom - 16,
            ("hedefin altı", Ciz.Etkiyen, System.Drawing.Drawing2D.DashStyle.Solid),
            ("hedefin üstü", Ciz.Direnc, System.Drawing.Drawing2D.DashStyle.Solid),
            (QuadeLin.Ortak.OrtakDil.Sec("hedef GK", "target FS"), Ciz.Uyari, System.Drawing.Drawing2D.DashStyle.Dash),
            (QuadeLin.Ortak.OrtakDil.Sec("kritik GK", "critical FS"), Ciz.Koyu, System.Drawing.Drawing2D.DashStyle.Dash));
    }
}
