/*
 * Renders a page of drawing commands onto a GDI+ surface, converting millimetre coordinates to
 * pixels with a scale and an offset. Ciz draws the commands for on-screen preview. Png creates a
 * bitmap at the requested dpi and passes it to Ciz. LejantPng draws a legend table for a set of
 * unit ids. All three get pattern images through Desen, which loads them from a folder beside the
 * executable and keeps them in a static cache shared by every call.
 */
using System; using System.Collections.Generic; using System.Drawing; using System.Drawing.Drawing2D; using System.Drawing.Imaging; using System.IO; using System.Linq;
using VeriRaporu.Cizim;
namespace VeriRaporu.Ui;

/// <summary>Cizim sayfalarini GDI+ uzerine cizer: ekran onizlemesi ve PNG ciktisi; litoloji
/// desenleri doku olarak doldurulur.</summary>
public static class LogCizici
{
    /// <summary>
    /// Keys ignore case. Ids with no usable image are stored as null, so a missing or broken file
    /// is looked up only once. Nothing here removes entries, so loaded bitmaps stay for the life of
    /// the process.
    /// </summary>
    static readonly Dictionary<string, Image?> desenOnbellegi = new(StringComparer.OrdinalIgnoreCase);
    public static string DesenKlasoru => Path.Combine(AppContext.BaseDirectory, "Veri", "Desen");

    public static Image? Desen(string lejantId)
    {
        // A blank id returns null without adding an entry to the cache.
        if (string.IsNullOrWhiteSpace(lejantId)) return null;
        if (desenOnbellegi.TryGetValue(lejantId, out var onbellekte)) return onbellekte;
        var kayit = VeriRaporu.Litoloji.Ek6Lejant.Bul(lejantId);
        Image? resim = null;
        try
        {
            // When the legend record is null, the empty path is never used, because the next
            // condition checks the record first.
            string dosya = kayit == null ? "" : Path.Combine(DesenKlasoru, kayit.TaramaDosyasi);
            if (kayit != null && kayit.TaramaDosyasi.Length > 0 && File.Exists(dosya))
            { var bytes = File.ReadAllBytes(dosya); using var ms = new MemoryStream(bytes);
                using var img = Image.FromStream(ms); resim = new Bitmap(img); }
        }
        catch { resim = null; }
        desenOnbellegi[lejantId] = resim;
        return resim;
    }

    /// <summary>Sayfayi (mm, ust-sol) g uzerine cizer.</summary>
    public static void Ciz(Graphics g, CizimSayfasi sayfa, float pxPerMm, float ox = 0, float oy = 0)
    {
        g.SmoothingMode = SmoothingMode.AntiAlias; g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
        g.PixelOffsetMode = PixelOffsetMode.HighQuality;
        // Example: at 300 dpi, pxPerMm is about 11.81, so x = 10 mm with ox = 0 maps to about
        // 118.1 px.
        float MapX(double x) => ox + (float)(x * pxPerMm);
        float MapY(double y) => oy + (float)(y * pxPerMm);
        float MapLength(double mm) => (float)(mm * pxPerMm);
        using var arka = new SolidBrush(Color.White);
        g.FillRectangle(arka, ox, oy, MapLength(sayfa.GenislikMm), MapLength(sayfa.YukseklikMm));
        using var cerceve = new Pen(Color.FromArgb(200, 200, 200), 1f);
        g.DrawRectangle(cerceve, ox, oy, MapLength(sayfa.GenislikMm), MapLength(sayfa.YukseklikMm));
        // Commands are drawn in list order, so later commands paint over earlier ones.
        foreach (var k in sayfa.Komutlar)
        {
            switch (k)
            {
                case Tarama t:
                {
                    var dikd = new RectangleF(MapX(t.X), MapY(t.Y), MapLength(t.G), MapLength(t.Yk));
                    using (var dolgu = new SolidBrush(Color.FromArgb(t.Renk.Item1, t.Renk.Item2, t.Renk.Item3)))
                        g.FillRectangle(dolgu, dikd);
                    var desen = Desen(t.LejantId);
                    // Rectangles half a pixel or smaller get only their solid fill.
                    if (desen != null && dikd.Width > 0.5f && dikd.Height > 0.5f)
                    {
                        // A pattern tile spans 9 mm but never less than 8 px. At 300 dpi that is
                        // about 106 px. At 0.5 px/mm, 9 mm would be 4.5 px, so 8 px is used.
                        float periyot = Math.Max(8f, MapLength(9)); var eski = g.Clip;
                        try
                        {
                            using var tb = new TextureBrush(desen, WrapMode.Tile);
                            float olcek = periyot / desen.Width; tb.ScaleTransform(olcek, olcek);
                            // The translation is appended after the scale, so the tiles start at
                            // this rectangle's own top-left corner. The clip limits the fill to
                            // the rectangle and is restored in finally, even if the brush fails.
                            tb.TranslateTransform(dikd.X, dikd.Y, MatrixOrder.Append);
                            g.SetClip(dikd); g.FillRectangle(tb, dikd);
                        }
                        catch { /* desen cizilemedi; duz renk kalsin */ }
                        finally { g.Clip = eski; }
                    }
                    // The outline is at least 1 px wide at any zoom.
                    using (var k2 = new Pen(Color.FromArgb(60, 60, 60), Math.Max(1, MapLength(0.18))))
                        g.DrawRectangle(k2, dikd.X, dikd.Y, dikd.Width, dikd.Height);
                    break;
                }
                case Dikdortgen d:
                {
                    var drc = new RectangleF(MapX(d.X), MapY(d.Y), MapLength(d.G), MapLength(d.Y2));
                    if (d.Dolgu is { } dg)
                        using (var fb = new SolidBrush(Color.FromArgb(dg.Item1, dg.Item2, dg.Item3)))
                            g.FillRectangle(fb, drc);
                    if (d.Cerceve)
                        using (var cr = new Pen(Color.Black, Math.Max(1, MapLength(d.KalinlikMm))))
                            g.DrawRectangle(cr, drc.X, drc.Y, drc.Width, drc.Height);
                    break;
                }
                case Cizgi c:
                    // Lines are at least 0.6 px wide. The dash pattern 4,2 is measured in
                    // multiples of the pen width.
                    using (var ksm = new Pen(RenkDon(c.Renk, Color.Black), Math.Max(0.6f, MapLength(c.KalinlikMm))))
                    { if (c.Kesikli) ksm.DashPattern = new float[] { 4, 2 }; g.DrawLine(ksm, MapX(c.X1), MapY(c.Y1), MapX(c.X2), MapY(c.Y2)); }
                    break;
                case TaramaCokgen tc:
                {
                    // Polygons with fewer than three points are skipped completely, with neither
                    // fill nor pattern.
                    var kok = tc.Noktalar.Select(n => new PointF(MapX(n.X), MapY(n.Y))).ToArray();
                    if (kok.Length < 3) break;
                    using (var dg = new SolidBrush(Color.FromArgb(tc.Renk.Item1, tc.Renk.Item2, tc.Renk.Item3))) g.FillPolygon(dg, kok);
                    var desen = Desen(tc.LejantId); if (desen == null) break;
                    try
                    {
                        using var tb = new TextureBrush(desen, WrapMode.Tile);
                        float olcek = Math.Max(8f, MapLength(9)) / desen.Width; tb.ScaleTransform(olcek, olcek);
                        // This pattern is anchored at the page origin (ox, oy), not at the shape.
                        // Tiles therefore line up across neighbouring polygons, unlike the
                        // per-rectangle alignment in the Tarama case.
                        tb.TranslateTransform(ox, oy, MatrixOrder.Append); g.FillPolygon(tb, kok);
                    }
                    catch { /* duz renk */ }
                    break;
                }
                case Cokgen cg:
                {
                    var kok = cg.Noktalar.Select(n => new PointF(MapX(n.X), MapY(n.Y))).ToArray();
                    // The fill is drawn only for closed polygons that have a Dolgu colour, and it
                    // uses the polygon's alpha value.
                    if (cg.Dolgu is { } dg && cg.Kapali)
                        using (var fb = new SolidBrush(Color.FromArgb(cg.Alfa, dg.Item1, dg.Item2, dg.Item3))) g.FillPolygon(fb, kok);
                    // No outline is drawn when Cercevesiz is set or there are fewer than two
                    // points. Open polylines are drawn with DrawLines.
                    if (cg.Cercevesiz || kok.Length < 2) break;
                    // When no colour is given, this one layer defaults to red and every other
                    // layer defaults to black.
                    using var kl = new Pen(RenkDon(cg.Renk, cg.Katman == "X_ZEMIN_HIYERARSI-1" ? Color.FromArgb(200, 40, 40) : Color.Black), Math.Max(1, MapLength(cg.KalinlikMm)));
                    if (cg.Kesikli) kl.DashPattern = new float[] { 4, 2 };
                    if (cg.Kapali) g.DrawPolygon(kl, kok); else g.DrawLines(kl, kok);
                    break;
                }
                case Daire dr:
                {
                    float rr = MapLength(dr.RMm);
                    // A filled circle gets no outline. An unfilled circle gets a 1 px black
                    // outline. Its bounding box is centred on (X, Y) with side 2·rr.
                    if (dr.Dolgu is { } dd)
                    {
                        using (var fb = new SolidBrush(Color.FromArgb(dd.Item1, dd.Item2, dd.Item3)))
                            g.FillEllipse(fb, MapX(dr.X) - rr, MapY(dr.Y) - rr, 2 * rr, 2 * rr);
                        break;
                    }
                    using (var cr = new Pen(Color.Black, 1f))
                        g.DrawEllipse(cr, MapX(dr.X) - rr, MapY(dr.Y) - rr, 2 * rr, 2 * rr);
                    break;
                }
                case Yazi y:
                    YaziCiz(g, y, pxPerMm, ox, oy);
                    break;
            }
        }
    }

    static void YaziCiz(Graphics g, Yazi y, float pxPerMm, float ox, float oy)
    {
        // Font pixel size = height in mm × 1.4 × pxPerMm, with a minimum of 4 px. Example: 2.5 mm
        // at 11.81 px/mm gives about 41.3 px.
        float boy = Math.Max(4f, (float)(y.YukseklikMm * 1.4 * pxPerMm));
        using var fnt = new Font(Localization.UiText.n(), boy, y.Kalin ? FontStyle.Bold : FontStyle.Regular, GraphicsUnit.Pixel);
        // Colour order: an explicit Renk wins. Otherwise bold text on the X_ZEMIN_HIYERARSI-2
        // layer is white, text on the large-label layer is blue, and everything else is black.
        using var fb = new SolidBrush(y.Renk is { } r ? RenkDon(r, Color.Black) : (y.Katman == "X_ZEMIN_HIYERARSI-2" && y.Kalin ? Color.White
            : y.Katman == "X__________Buyuk_Etiketler" ? Color.FromArgb(30, 90, 200) : Color.Black));
        float X = ox + (float)(y.X * pxPerMm), Y = oy + (float)(y.Y * pxPerMm);
        string m = y.Metin;
        if (y.SinirGenislikMm > 0)
        {
            float maxPx = (float)(y.SinirGenislikMm * pxPerMm);
            // Each round cuts three characters and adds "..", so after the first round it also
            // removes the previous ".." and the text loses one character: "Kumlu" → "Ku.." → "K..".
            while (m.Length > 2 && g.MeasureString(m, fnt).Width > maxPx) m = m[..^3] + "..";
        }
        // Measured after any shortening, so alignment uses the text as it is actually drawn.
        var olcu = g.MeasureString(m, fnt);
        if (y.Dikey)
        {
            var eski = g.Save();
            // Rotating by -90° about the anchor makes the text read bottom to top. The -height/2
            // offset centres it across the anchor line.
            g.TranslateTransform(X, Y); g.RotateTransform(-90f);
            g.DrawString(m, fnt, fb, 0, -olcu.Height / 2f);
            g.Restore(eski);
        }
        else
        {
            // Centre alignment shifts left by half the width and right alignment by the full
            // width. The text is also raised by 12% of its height.
            float yatay = y.Hiza == YaziHiza.Orta ? -olcu.Width / 2f : y.Hiza == YaziHiza.Sag ? -olcu.Width : 0f;
            g.DrawString(m, fnt, fb, X + yatay, Y - olcu.Height * 0.12f);
        }
    }

    static Color RenkDon((byte, byte, byte)? r, Color varsayilan) => r is { } c ? Color.FromArgb(c.Item1, c.Item2, c.Item3) : varsayilan;

    /// <summary>Sayfayi verilen cozunurlukte PNG'ye basar.</summary>
    public static byte[] Png(CizimSayfasi sayfa, float dpi = 300f)
    {
        float pxMm = dpi / 25.4f;
        // Sizes are rounded up. Example: 210 mm at 300 dpi is 210 × 11.811 ≈ 2480.3, which becomes
        // 2481 px.
        int w = (int)Math.Ceiling(sayfa.GenislikMm * pxMm), h = (int)Math.Ceiling(sayfa.YukseklikMm * pxMm);
        using var bmp = new Bitmap(w, h, PixelFormat.Format24bppRgb);
        // The dpi is stored in the PNG, so the image keeps its physical size when printed.
        bmp.SetResolution(dpi, dpi);
        using (var g = Graphics.FromImage(bmp)) { g.Clear(Color.White); Ciz(g, sayfa, pxMm, 0, 0); }
        using var ms = new MemoryStream();
        bmp.Save(ms, ImageFormat.Png); return ms.ToArray();
    }

    /// <summary>Ek-6 lejantini verilen birimler icin PNG olarak basar.</summary>
    public static byte[] LejantPng(IEnumerable<string> lejantIdleri, float dpi = 200f)
    {
        // Unknown ids are dropped. Distinct keeps the first occurrence and compares
        // case-sensitively, while the pattern cache ignores case.
        var idler = lejantIdleri.Where(id => VeriRaporu.Litoloji.Ek6Lejant.Bul(id) != null).Distinct().ToList();
        float pxMm = dpi / 25.4f; double satir = 9;
        // The legend is 120 mm wide and each row is 9 mm, plus 6 mm of margin. An empty list still
        // gets one row of height. Example: 3 ids at 200 dpi give (27 + 6) × 7.874 ≈ 259.8, which
        // is truncated to 259 px.
        int w = (int)(120 * pxMm), h = (int)((Math.Max(1, idler.Count) * satir + 6) * pxMm);
        using var bmp = new Bitmap(w, h, PixelFormat.Format24bppRgb);
        bmp.SetResolution(dpi, dpi);
        using (var g = Graphics.FromImage(bmp))
        {
            g.Clear(Color.White); g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
            using var fnt = new Font(Localization.UiText.n(), 3.2f * pxMm, GraphicsUnit.Pixel);
            using var kod = new Font(Localization.UiText.n(), 3.2f * pxMm, FontStyle.Bold, GraphicsUnit.Pixel);
            double y = 3;
            foreach (var id in idler)
            {
                var k = VeriRaporu.Litoloji.Ek6Lejant.Bul(id)!;
                // Each swatch is 18 mm wide and 7 mm tall, leaving a 2 mm gap before the next row.
                var desen = Desen(id); var kutu = new RectangleF(3 * pxMm, (float)(y * pxMm), 18 * pxMm, (float)((satir - 2) * pxMm));
                using (var fb = new SolidBrush(Color.FromArgb(k.Rgb.Item1, k.Rgb.Item2, k.Rgb.Item3))) g.FillRectangle(fb, kutu);
                // The tile is 9 mm with no 8 px minimum, and it starts at the swatch's corner.
                if (desen != null)
                    using (var tb = new TextureBrush(desen, WrapMode.Tile)) { float o = 9 * pxMm / desen.Width; tb.ScaleTransform(o, o); tb.TranslateTransform(kutu.X, kutu.Y, MatrixOrder.Append); g.FillRectangle(tb, kutu); }
                g.DrawRectangle(Pens.Black, kutu.X, kutu.Y, kutu.Width, kutu.Height);
                // The code, name and colour name are placed in columns at 24, 36 and 90 mm, 1.5 mm
                // below the row top.
                g.DrawString(k.Kod, kod, Brushes.Black, 24 * pxMm, (float)((y + 1.5) * pxMm));
                g.DrawString(k.Ad, fnt, Brushes.Black, 36 * pxMm, (float)((y + 1.5) * pxMm));
                g.DrawString(k.RenkAdi, fnt, Brushes.DimGray, 90 * pxMm, (float)((y + 1.5) * pxMm));
                y += satir;
            }
        }
        using var ms = new MemoryStream(); bmp.Save(ms, ImageFormat.Png); return ms.ToArray();
    }
}
