/*
 * Turns the diagram definition for a given kimlik, fetched from MekanizmaSemasi.Al, into a PNG
 * 1400 px wide and returns it as a ReportImage. Uret scales the definition's local coordinates so
 * its width maps to 1400 px, then hands each element to the type-dispatching Ciz, whose overloads
 * draw arrows, arcs and text. Colours and pen styles come from SemaSvg, so PNG and SVG output
 * share one palette. Any exception yields null.
 */
using System;
using System.IO;
using System.Linq;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Text;

namespace Iksa.Core.Services.Reporting;

/// <summary>
/// Mekanizma şemasını PNG'ye çizer — rapor akışına gömülmek üzere.
/// Genişlik 1400 px sabittir, yükseklik oran korunarak hesaplanır.
/// Sınıf tamamen domain-nötrdür; Iksa.Core'daki <see cref="SemaOge"/> nesnelerini rasterleştirir.
/// </summary>
public static class SemaPng
{
    private const int HedefPx = 1400;

    /// <summary>Şemayı PNG'ye çevirip anahtar + başlıkla döndürür. Başarısızlık sessiz (null; rapor üretimi devam eder).</summary>
    public static ReportImage? Uret(SemaKimlik kimlik)
    {
        try
        {
            var tanim = MekanizmaSemasi.Al(kimlik);
            // Genişlik 1400 px sabit, oran koruyarak
            double olcek = HedefPx / tanim.Genislik;
            // Height keeps the aspect ratio: a 700 × 300 definition gives olcek 2 and a 1400 × 600
            // bitmap.
            int px = (int)Math.Round(tanim.Yukseklik * olcek);

            using var bmp = new Bitmap(HedefPx, px);
            using var g = Graphics.FromImage(bmp);
            g.SmoothingMode = SmoothingMode.AntiAlias;
            g.TextRenderingHint = TextRenderingHint.AntiAliasGridFit;
            g.Clear(Color.White);

            // Yerel çizimi PNG piksellerine orantılı büyüt (Scale)
            g.ScaleTransform((float)olcek, (float)olcek);
            // Elements are drawn in list order, so later ones paint over earlier ones.
            foreach (var o in tanim.Ogeler) Ciz(g, o);

            using var ms = new MemoryStream();
            bmp.Save(ms, ImageFormat.Png);
            var ri = new ReportImage
            {
                Key = $"yorum.png.{kimlik}",
                Caption = tanim.Baslik,
                Png = ms.ToArray(),
                Width = HedefPx,
                Height = px,
            };
            return ri;
        }
        catch
        {
            // Failures anywhere, from MekanizmaSemasi.Al to GDI+ drawing or encoding, end here as
            // null and are not propagated.
            return null;
        }
    }

    /// <summary>SVG renk kodu → GDI+ Color.</summary>
    private static Color? Renk0(SemaRenk r)
    {
        var t = SemaSvg.Renk(r);
        // A null from SemaSvg.Renk means "no colour", and every caller then skips that fill or
        // stroke; the result is always opaque.
        return t == null ? null : Color.FromArgb(t.Value.R, t.Value.G, t.Value.B);
    }

    /// <summary>SVG stroke çizgi tipi → GDI+ Pen (uçlar ve birleşimler yuvarlak).</summary>
    private static Pen? Kalem0(SemaRenk r, SemaKalem k)
    {
        // Returns null for no stroke, either because the style is Yok or because the colour is
        // null; callers then draw no outline.
        if (k == SemaKalem.Yok) return null;
        var c = Renk0(r);
        if (c == null) return null;
        var (zx, dashArr) = SemaSvg.Kalem(k);
        var pen = new Pen(c.Value, (float)zx)
        {
            StartCap = LineCap.Round,
            EndCap = LineCap.Round,
            LineJoin = LineJoin.Round,
        };
        // GDI+ measures dash lengths in multiples of the pen width, while SVG uses absolute
        // lengths, hence the division. For width 2 and dashes [6, 3] the result is [3, 1.5]; the
        // 0.1 floor keeps each entry positive.
        if (dashArr is not null) pen.DashPattern = dashArr.Select(d => (float)Math.Max(0.1, d / zx)).ToArray();
        return pen;
    }

    /// <summary>SemaNokta → GDI+ PointF (birim yerel şema koordinatları).</summary>
    private static PointF P(SemaNokta n) => new((float)n.X, (float)n.Y);

    /// <summary>Her <see cref="SemaOge"/> tipi için ayrı raster çizimi.</summary>
    private static void Ciz(Graphics g, SemaOge o)
    {
        switch (o)
        {
            // Paths with fewer than two points match no case and draw nothing.
            case SemaYol yol when yol.Noktalar.Count >= 2:
                {
                    var pts = yol.Noktalar.Select(P).ToArray();
                    var df = Renk0(yol.Dolgu);
                    // Only closed paths are filled, and the fill comes before the outline so the
                    // stroke stays visible on top.
                    if (df != null && yol.Kapali)
                        using (var fb = new SolidBrush(df.Value)) g.FillPolygon(fb, pts);
                    using var pen = Kalem0(yol.Kenar, yol.Kalem);
                    if (pen != null)
                    {
                        if (yol.Kapali) g.DrawPolygon(pen, pts);
                        else g.DrawLines(pen, pts);
                    }
                    break;
                }
            case SemaDaire d:
                {
                    float r = (float)d.Yaricap;
                    // Example: centre (10, 20) with radius 5 gives the bounding box x 5, y 15, 10
                    // × 10.
                    var rect = new RectangleF((float)(d.Merkez.X - r), (float)(d.Merkez.Y - r), 2 * r, 2 * r);
                    var df = Renk0(d.Dolgu);
                    if (df != null) using (var fb = new SolidBrush(df.Value)) g.FillEllipse(fb, rect);
                    using (var pen = Kalem0(d.Kenar, d.Kalem)) if (pen != null) g.DrawEllipse(pen, rect);
                    break;
                }
            // These calls go to the typed overloads below and are not recursion into this method.
            case SemaOk ok:
                Ciz(g, ok);
                break;
            case SemaYay yay:
                Ciz(g, yay);
                break;
            case SemaYazi y:
                Ciz(g, y);
                break;
        }
    }

    /// <summary>Okun birim yönü (gövde çizgi yönü); sıfır uzunlukta yatay.</summary>
    private static (double dx, double dy) Yon(SemaNokta a, SemaNokta b)
    {
        var dx = b.X - a.X; var dy = b.Y - a.Y;
        var len = Math.Sqrt(dx * dx + dy * dy);
        // A zero-length arrow falls back to +X so the head still has a direction.
        return len < 1e-9 ? (1.0, 0.0) : (dx / len, dy / len);
    }

    /// <summary>Tek-başlı/çift-başlı ok çizimi.</summary>
    private static void Ciz(Graphics g, SemaOk ok)
    {
        var (dx, dy) = Yon(ok.Bas, ok.Uc);
        var gövdeBas = ok.CiftBasli
            ? new SemaNokta(ok.Bas.X + dx * ok.BasUzunluk * 0.8, ok.Bas.Y + dy * ok.BasUzunluk * 0.8)
            : ok.Bas;
        // The shaft stops 0.8 × head length short of the tip, so its round cap ends inside the
        // filled head. With Bas (0, 0), Uc (10, 0) and BasUzunluk 5 it ends at x = 6; a double
        // arrow is shortened the same way at Bas.
        var gövdeSon = new SemaNokta(ok.Uc.X - dx * ok.BasUzunluk * 0.8, ok.Uc.Y - dy * ok.BasUzunluk * 0.8);
        using (var pen = Kalem0(ok.Renk, ok.Kalem))
        {
            if (pen != null) g.DrawLine(pen, P(gövdeBas), P(gövdeSon));
        }
        Okbas(g, ok.Uc, dx, dy, ok.BasUzunluk, ok.Renk);
        if (ok.CiftBasli) Okbas(g, ok.Bas, -dx, -dy, ok.BasUzunluk, ok.Renk);
    }

    /// <summary>Dolu üçgen ok başı.</summary>
    private static void Okbas(Graphics g, SemaNokta ut, double dx, double dy, double boy, SemaRenk renk)
    {
        var c = Renk0(renk); if (c == null) return;
        // The base half-width is 0.42 × length along the normal (-dy, dx). With tip (10, 0),
        // direction (1, 0) and boy 5, the corners are (10, 0), (5, 2.1) and (5, -2.1).
        double yay = boy * 0.42;
        double nx = -dy, ny = dx;
        var pts = new PointF[]
        {
            P(ut),
            new((float)(ut.X - dx * boy + nx * yay), (float)(ut.Y - dy * boy + ny * yay)),
            new((float)(ut.X - dx * boy - nx * yay), (float)(ut.Y - dy * boy - ny * yay)),
        };
        using var fb = new SolidBrush(c.Value);
        g.FillPolygon(fb, pts);
    }

    /// <summary>Devir/rotasyon yayı + opsiyonel ok başı.</summary>
    private static void Ciz(Graphics g, SemaYay yay)
    {
        using var pen = Kalem0(yay.Renk, yay.Kalem); if (pen == null) return;
        float r = (float)yay.Yaricap;
        // GDI+ DrawArc açıları saat yönünde ölçer; saat-tersi pozitif açı için işaret çevrilir.
        var rect = new RectangleF((float)(yay.Merkez.X - r), (float)(yay.Merkez.Y - r), 2 * r, 2 * r);
        g.DrawArc(pen, rect, (float)(-yay.BaslangicDeg), (float)(-yay.SupurmeDeg));
        if (yay.OkluBitis)
        {
            // Bitiş ucundaki ok başı, bitiş teğeti boyunca süpürme yönünde.
            double tBit = (yay.BaslangicDeg + yay.SupurmeDeg) * Math.PI / 180.0;
            // Angles run counter-clockwise with Y pointing down, hence the minus on sin. For
            // centre (0, 0), r 10, start 0° and sweep 90°, the end is (0, -10), above the centre.
            var bit = new SemaNokta(yay.Merkez.X + yay.Yaricap * Math.Cos(tBit), yay.Merkez.Y - yay.Yaricap * Math.Sin(tBit));
            double s = yay.SupurmeDeg >= 0 ? 1 : -1;
            // (-sin t, -cos t) is the derivative of (cos t, -sin t), so the head points along the
            // direction of travel; the sweep's sign flips it for clockwise arcs. Head length is
            // fixed at 4 local units.
            Okbas(g, bit, -Math.Sin(tBit) * s, -Math.Cos(tBit) * s, 4.0, yay.Renk);
        }
    }

    /// <summary>Şema yazı çizimi; metin önce <see cref="Dil"/> üzerinden çevrilir.</summary>
    private static void Ciz(Graphics g, SemaYazi y)
    {
        // A missing colour or empty text draws nothing, and in that case the translation step is
        // skipped too.
        var renk = Renk0(y.Renk); if (renk == null || string.IsNullOrEmpty(y.Metin)) return;
        string metin = Dil.C(y.Metin);
        FontStyle fs = FontStyle.Regular;
        if (y.Kalin) fs |= FontStyle.Bold;
        if (y.Egik) fs |= FontStyle.Italic;
        // Pixel units give Punto in local diagram units; the ScaleTransform then enlarges it
        // together with the geometry.
        using var fnt = new Font(Dil.LK(), (float)y.Punto, fs, GraphicsUnit.Pixel);
        using var fb = new SolidBrush(renk.Value);
        using var sf = new StringFormat(StringFormat.GenericTypographic)
        {
            Alignment = y.Hiza == YaziHiza.Orta ? StringAlignment.Center
                      : y.Hiza == YaziHiza.Sag ? StringAlignment.Far
                      : StringAlignment.Near,
            LineAlignment = StringAlignment.Near,
            FormatFlags = StringFormatFlags.MeasureTrailingSpaces | StringFormatFlags.NoWrap,
        };
        // GenericTypographic drops GDI+'s extra padding, so the offset alone sets the placement:
        // Konum.Y 50 with Punto 10 puts the top at 40.2.
        float ustY = (float)(y.Konum.Y - y.Punto * 0.98);
        g.DrawString(metin, fnt, fb, new PointF((float)y.Konum.X, ustY), sf);
    }
}
