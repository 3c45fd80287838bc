/*
 * Converts a diagram definition into one SVG string. Uret writes the root element with a viewBox
 * in diagram units and a pixel size scaled from the requested width. It paints the background,
 * then hands each element in list order to Oge, so later elements are drawn over earlier ones. Oge
 * writes paths, circles and text itself and passes arrows and arcs to Ok and Yay, which both use
 * Basi for triangular heads. Colour roles and pen styles come from Renk and Kalem, every number
 * goes through Ondalik, and each call builds its own StringBuilder, so no state is shared.
 */
using System;
using System.Globalization;
using System.Linq;

namespace Iksa.Core.Services.Reporting;

/// <summary>
/// Sema tanımını SVG metnine çevirir. İçerik yalnızca çizgi ve metinden oluşur (resim yok).
/// </summary>
public static class SemaSvg
{
    /// <summary>
    /// All numbers are formatted with the invariant culture, so the decimal separator is always '.'
    /// whatever the machine locale.
    /// </summary>
    private static readonly CultureInfo Kultur = CultureInfo.InvariantCulture;

    /// <summary>Renk rolünün RGB karşılığı; dolgu yoksa null.</summary>
    public static (int R, int G, int B)? Renk(SemaRenk rol) => rol switch
    {
        SemaRenk.Bos        => null,                       // "dolgu yok"
        SemaRenk.Cizgi      => (70, 82, 94),
        SemaRenk.Metin      => (50, 60, 72),
        SemaRenk.Zemin      => (223, 236, 246),            // açık ton — arka plan
        SemaRenk.ZeminKoyu  => (196, 216, 232),
        SemaRenk.Beton      => (150, 158, 168),
        SemaRenk.Celik      => (192, 86, 33),
        SemaRenk.Su         => (46, 134, 193),
        SemaRenk.SuAcik     => (188, 220, 242),
        SemaRenk.Tehlike    => (190, 30, 30),
        SemaRenk.Vurgu      => (28, 86, 148),
        SemaRenk.Ikincil    => (150, 165, 180),
        _                   => (70, 82, 94),
    };

    /// <summary>(kalem kalınlığı, kesik kalıbı; null ise düz çizgi)</summary>
    public static (double Kalinlik, double[]? Kesik) Kalem(SemaKalem k) => k switch
    {
        SemaKalem.Yok         => (0,    null),
        SemaKalem.Ince        => (0.3,  null),
        SemaKalem.Normal      => (0.55, null),
        SemaKalem.Kalin       => (1.0,  null),
        SemaKalem.CokKalin    => (1.9,  null),
        SemaKalem.Kesikli     => (0.55, [2, 1.4]),
        SemaKalem.NoktaKesik  => (0.5,  [3, 1.2, 0.6, 1.2]),
        _                     => (0.55, null),
    };

    /// <summary>
    /// The pixel height keeps the diagram's aspect ratio. For example, width 1400 with a 200 by 100
    /// diagram gives a ratio of 7 and a height of 700.
    /// </summary>
    public static string Uret(SemaTanim sema, int pikselGenislik = 1400)
    {
        ArgumentNullException.ThrowIfNull(sema);
        var oran = pikselGenislik / sema.Genislik;
        var piksel = (int)Math.Round(sema.Yukseklik * oran);
        var sb = new System.Text.StringBuilder();
        sb.Append(Kultur, $"<svg xmlns=\"http://www.w3.org/2000/svg\" role=\"img\" width=\"{pikselGenislik}\" height=\"{piksel}\" viewBox=\"0 0 {Ondalik(sema.Genislik)} {Ondalik(sema.Yukseklik)}\">");
        sb.Append(Kultur, $"<title>{Ondalik(sema.Genislik)},{Ondalik(sema.Yukseklik)} birim sema</title>");
        // Zemin always maps to a colour, so the null-forgiving accesses hold. This rectangle
        // covers the whole viewBox and is drawn first, underneath every element.
        sb.Append(Kultur, $"<rect x=\"0\" y=\"0\" width=\"{Ondalik(sema.Genislik)}\" height=\"{Ondalik(sema.Yukseklik)}\" fill=\"#{Renk(SemaRenk.Zemin)!.Value.R:X2}{Renk(SemaRenk.Zemin)!.Value.G:X2}{Renk(SemaRenk.Zemin)!.Value.B:X2}\"/>");
        foreach (var oge in sema.Ogeler) Oge(sb, oge);
        sb.Append("</svg>");
        return sb.ToString();
    }

    private static void Oge(System.Text.StringBuilder sb, SemaOge oge)
    {
        switch (oge)
        {
            // Paths with fewer than two points, and element types with no case here, produce no
            // output.
            case SemaYol yol when yol.Noktalar.Count >= 2:
                var d = "M" + string.Join("L", yol.Noktalar.Select(n => Ondalik(n.X) + "," + Ondalik(n.Y)));
                if (yol.Kapali) d += "Z";
                // The stroke overload returns text that already starts with a space, so it is
                // appended directly after the fill attribute.
                sb.Append(Kultur, $"<path d=\"{d}\" fill=\"{Hex(yol.Dolgu)}\"{Hex(yol.Kenar, yol.Kalem)}/>");
                break;
            case SemaDaire daire:
                sb.Append(Kultur, $"<circle cx=\"{Ondalik(daire.Merkez.X)}\" cy=\"{Ondalik(daire.Merkez.Y)}\" r=\"{Ondalik(daire.Yaricap)}\"");
                sb.Append(Kultur, $" fill=\"{Hex(daire.Dolgu)}\"{Hex(daire.Kenar, daire.Kalem)}/>");
                break;
            case SemaOk ok:
                Ok(sb, ok);
                break;
            case SemaYay yay:
                Yay(sb, yay);
                break;
            case SemaYazi yazi:
                var hiza = yazi.Hiza switch { YaziHiza.Orta => "middle", YaziHiza.Sag => "end", _ => "start" };
                sb.Append(Kultur, $"<text x=\"{Ondalik(yazi.Konum.X)}\" y=\"{Ondalik(yazi.Konum.Y)}\"");
                sb.Append(Kultur, $" font-size=\"{Ondalik(yazi.Punto)}\"");
                sb.Append(Kultur, $" text-anchor=\"{hiza}\" fill=\"{Hex(yazi.Renk)}\"");
                if (yazi.Kalin) sb.Append(" font-weight=\"bold\"");
                if (yazi.Egik) sb.Append(" font-style=\"italic\"");
                // Whatever Dil.C returns is escaped before being placed as text content.
                sb.Append(Kultur, $">{Kacis(Dil.C(yazi.Metin))}</text>");
                break;
        }
    }

    /// <summary>
    /// The shaft is shortened by 0.8 times the head length at each headed end, so its stroke ends
    /// inside the triangle. For example, Bas (0,0), Uc (10,0) and head length 5 give a shaft ending
    /// at x=6 and a head with points (10,0), (5,2.1) and (5,-2.1).
    /// </summary>
    private static void Ok(System.Text.StringBuilder sb, SemaOk o)
    {
        var (kalin, kesik) = Kalem(o.Kalem);
        var dzg = kesik is null ? "" : "stroke-dasharray=\"" + string.Join(",", kesik.Select(Ondalik)) + "\"";
        var (ux, uy) = Yonlendir(o.Bas, o.Uc);
        var baslangic = o.CiftBasli
            ? new SemaNokta(o.Bas.X + ux * o.BasUzunluk * 0.8, o.Bas.Y + uy * o.BasUzunluk * 0.8)
            : o.Bas;
        var uc = new SemaNokta(o.Uc.X - ux * o.BasUzunluk * 0.8, o.Uc.Y - uy * o.BasUzunluk * 0.8);
        sb.Append(Kultur, $"<line x1=\"{Ondalik(baslangic.X)}\" y1=\"{Ondalik(baslangic.Y)}\" x2=\"{Ondalik(uc.X)}\" y2=\"{Ondalik(uc.Y)}\"");
        sb.Append(Kultur, $" stroke=\"{Hex(o.Renk)}\" stroke-width=\"{Ondalik(kalin)}\" {dzg}/>");
        Basi(sb, o.Uc, ux, uy, o.BasUzunluk, o.Renk);
        if (o.CiftBasli) Basi(sb, o.Bas, -ux, -uy, o.BasUzunluk, o.Renk);
    }

    /// <summary>
    /// Draws a filled triangle whose tip is at uc. Its base centre lies uzunluk back along the unit
    /// direction (ux, uy), and its half-width is 0.42 times uzunluk. (-uy, ux) is that direction
    /// turned by 90 degrees.
    /// </summary>
    private static void Basi(System.Text.StringBuilder sb, SemaNokta uc, double ux, double uy, double uzunluk, SemaRenk renk)
    {
        var yarim = uzunluk * 0.42;
        var dikX = -uy; var dikY = ux;
        var p1 = Ondalik(uc.X) + "," + Ondalik(uc.Y);
        var p2 = Ondalik(uc.X - ux * uzunluk + dikX * yarim) + "," + Ondalik(uc.Y - uy * uzunluk + dikY * yarim);
        var p3 = Ondalik(uc.X - ux * uzunluk - dikX * yarim) + "," + Ondalik(uc.Y - uy * uzunluk - dikY * yarim);
        sb.Append(Kultur, $"<path d=\"M{p1}L{p2}L{p3}\" fill=\"{Hex(renk)}\"/>");
    }

    private static (double, double) Yonlendir(SemaNokta bas, SemaNokta uc)
    {
        var dx = uc.X - bas.X; var dy = uc.Y - bas.Y;
        var uzunluk = Math.Sqrt(dx * dx + dy * dy);
        // Coincident points would divide by zero, so they fall back to pointing along +x.
        if (uzunluk < 1e-9) return (1, 0);
        return (dx / uzunluk, dy / uzunluk);
    }

    /// <summary>
    /// For example, centre (50,50), radius 10, start 0 and sweep 90 give a start point of (60,50)
    /// and an end point of (50,40). The large-arc flag is 0 and the sweep flag is 0, which draws an
    /// arc going up on screen.
    /// </summary>
    private static void Yay(System.Text.StringBuilder sb, SemaYay yay)
    {
        var baslangic = yay.BaslangicDeg * Math.PI / 180;
        var bitis = (yay.BaslangicDeg + yay.SupurmeDeg) * Math.PI / 180;
        var bas = Nokta(baslangic, yay);
        var son = Nokta(bitis, yay);
        // A sweep above 180 degrees in either direction needs the large-arc flag, or SVG would
        // choose the shorter arc.
        var buyuk = Math.Abs(yay.SupurmeDeg) > 180 ? 1 : 0;
        var saat = yay.SupurmeDeg > 0 ? 0 : 1; // SVG'de dikey eksen aşağı; pozitif açı = saat yönünün tersi
        var (kalin, kesik) = Kalem(yay.Kalem);
        var dzg = kesik is null ? "" : "stroke-dasharray=\"" + string.Join(",", kesik.Select(Ondalik)) + "\"";
        sb.Append(Kultur, $"<path d=\"M{Ondalik(bas.X)},{Ondalik(bas.Y)}A{Ondalik(yay.Yaricap)},{Ondalik(yay.Yaricap)} 0 {buyuk},{saat},{Ondalik(son.X)},{Ondalik(son.Y)}\"");
        sb.Append(Kultur, $" fill=\"none\" stroke=\"{Hex(yay.Renk)}\" stroke-width=\"{Ondalik(kalin)}\" {dzg}/>");
        if (yay.OkluBitis)
        {
            // Ok başı, süpürme yönündeki teğet boyunca.
            var teget = yay.SupurmeDeg >= 0 ? 1 : -1;
            // (-sin, -cos) is the derivative of Nokta's point with respect to angle, so it is the
            // tangent along increasing angle. Negative sweeps flip it, and the head uses a fixed
            // length of 4 units.
            var dikX = -Math.Sin(bitis) * teget;
            var dikY = -Math.Cos(bitis) * teget;
            Basi(sb, son, dikX, dikY, 4, yay.Renk);
        }
    }

    /// <summary>
    /// Sine is subtracted because SVG's y axis points down, which keeps positive angles
    /// counter-clockwise on screen.
    /// </summary>
    private static SemaNokta Nokta(double aciRad, SemaYay yay) => new(yay.Merkez.X + yay.Yaricap * Math.Cos(aciRad), yay.Merkez.Y - yay.Yaricap * Math.Sin(aciRad));

    /// <summary>
    /// Keeps at most two decimals and drops trailing zeros. For example, 3.456 becomes "3.46" and
    /// 2.0 becomes "2".
    /// </summary>
    private static string Ondalik(double sayi) => sayi.ToString("0.##", Kultur);

    private static string Hex(SemaRenk rol)
    {
        var r = Renk(rol);
        // Roles without a colour (Bos) become "none", which SVG reads as no paint.
        return r is null ? "none" : $"#{r.Value.R:X2}{r.Value.G:X2}{r.Value.B:X2}";
    }

    /// <summary>Kenar çizgisini SVG özellikleri olarak üretir; kalem ya da renk yoksa çizgisiz.</summary>
    private static string Hex(SemaRenk renk, SemaKalem kalem)
    {
        // A missing pen or a missing colour both suppress the stroke entirely.
        if (kalem == SemaKalem.Yok || renk == SemaRenk.Bos) return " stroke=\"none\"";
        var (kalin, kesik) = Kalem(kalem);
        var kenar = $" stroke=\"{Hex(renk)}\" stroke-width=\"{Ondalik(kalin)}\" ";
        if (kesik is not null) kenar = kenar + "stroke-dasharray=\"" + string.Join(",", kesik.Select(Ondalik)) + "\"";
        return kenar;
    }

    /// <summary>
    /// '&amp;' is replaced first so that the ampersands in the entities written for '&lt;' and
    /// '&gt;' are not escaped a second time.
    /// </summary>
    private static string Kacis(string metin) => metin
        .Replace("&", "&amp;")
        .Replace("<", "&lt;")
        .Replace(">", "&gt;");
}
