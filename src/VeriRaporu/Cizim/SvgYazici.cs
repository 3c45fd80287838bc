/*
 * Turns a drawing page's command list into one SVG string, and Kaydet writes that string out as
 * UTF-8 without a byte-order mark. Uret walks the commands in order and turns each shape into an
 * SVG element. Runs of adjacent commands with the same layer are wrapped in one group. Hatch fills
 * get pattern ids from a dictionary filled during the walk, so the body is built first and the
 * root, definitions and clip path are assembled around it afterwards.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Security;
using System.Text;
using QuadeLin.Ortak;
using VeriRaporu.Litoloji;

namespace VeriRaporu.Cizim;

/// <summary>
/// Çizimi SVG'ye yazar — sayı biçimi yerelden bağımsız (InvariantCulture).
/// </summary>
public static class SvgYazici
{
    private static readonly CultureInfo Kultur = CultureInfo.InvariantCulture;
    /// <summary>
    /// Shared stroke attributes for the hatch strokes drawn inside pattern tiles.
    /// </summary>
    private const string Kalem = " fill=\"none\" stroke=\"#000\" stroke-width=\"0.4\"";

    /// <summary>
    /// Keeps at most two decimals and drops trailing zeros: 3.0 gives "3", 0.333 gives "0.33".
    /// </summary>
    private static string Sayi(double a) => a.ToString("0.##", Kultur);

    /// <summary>
    /// A null colour returns the fallback; (255, 0, 16) gives "#FF0010".
    /// </summary>
    private static string Hex((byte, byte, byte)? c, string a = "#000")
        => c is { } k ? $"#{k.Item1:X2}{k.Item2:X2}{k.Item3:X2}" : a;

    public static void Kaydet(string yol, CizimSayfasi sayfa)
        => OrtakDosyaYaz.Metin(yol, Uret(sayfa), new UTF8Encoding(false));

    public static string Uret(CizimSayfasi s)
    {
        // Keys are (legend id, colour) pairs and values are pattern ids, so each distinct pair is
        // defined only once in defs.
        var desenDefler = new Dictionary<(string, (byte, byte, byte)), string>();
        var govde = new StringBuilder();
        string? acikKatman = null;
        foreach (var k in s.Komutlar)
        {
            // A group is opened only for a non-null layer, so null-layer commands sit directly
            // under the root. The same layer appearing again after another one gets a second
            // group.
            if (k.Katman != acikKatman)
            {
                if (acikKatman is not null) govde.Append("</g>");
                acikKatman = k.Katman;
                if (acikKatman is not null) govde.Append($"<g class=\"{Kac(acikKatman)}\">");
            }
            switch (k)
            {
                case Cizgi c:
                    govde.Append($"<line x1=\"{Sayi(c.X1)}\" y1=\"{Sayi(c.Y1)}\" x2=\"{Sayi(c.X2)}\" y2=\"{Sayi(c.Y2)}\" "
                                 + $"stroke=\"{Hex(c.Renk, "#000")}\" stroke-width=\"{Sayi(c.KalinlikMm)}\""
                                 + $"{Kesik(c.Kesikli)}/>");
                    break;
                case Dikdortgen d:
                    govde.Append($"<rect x=\"{Sayi(d.X)}\" y=\"{Sayi(d.Y)}\" width=\"{Sayi(d.G)}\" "
                                 + $"height=\"{Sayi(d.Y2)}\" fill=\"{(d.Dolgu is { } dd ? Hex(dd, "#000") : "none")}\" "
                                 + $"stroke=\"{(d.Cerceve ? "#000" : "none")}\" stroke-width=\"{Sayi(d.KalinlikMm)}\"/>");
                    break;
                case Tarama t:
                    govde.Append($"<rect x=\"{Sayi(t.X)}\" y=\"{Sayi(t.Y)}\" width=\"{Sayi(t.G)}\" "
                                 + $"height=\"{Sayi(t.Yk)}\" fill=\"url(#{DesenId(desenDefler, t.LejantId, t.Renk)})\"/>");
                    break;
                case TaramaCokgen t:
                    govde.Append($"<polygon points=\"{Nokta(t.Noktalar)}\" fill=\"url(#{DesenId(desenDefler, t.LejantId, t.Renk)})\" "
                                 + $"stroke=\"{Hex(t.Renk, "#000")}\" stroke-width=\"0.3\"/>");
                    break;
                case Cokgen cg:
                {
                    var dolgu = cg.Dolgu is { } dg ? Hex(dg, "#000") : "none";
                    // Opacity is written only when there is a fill and alpha is below 255: 128/255
                    // gives "0.5".
                    var opacity = cg.Dolgu is { } && cg.Alfa < 255 ? $" fill-opacity=\"{Sayi(cg.Alfa / 255.0)}\"" : "";
                    govde.Append($"<{(cg.Kapali ? "polygon" : "polyline")} points=\"{Nokta(cg.Noktalar)}\" "
                                 + $"fill=\"{dolgu}\"{opacity} "
                                 + $"stroke=\"{(cg.Cercevesiz ? "none" : Hex(cg.Renk, "#000"))}\" stroke-width=\"{Sayi(cg.KalinlikMm)}\""
                                 + $"{Kesik(cg.Kesikli)}/>");
                    break;
                }
                case Daire dr:
                    govde.Append($"<circle cx=\"{Sayi(dr.X)}\" cy=\"{Sayi(dr.Y)}\" r=\"{Sayi(dr.RMm)}\" "
                                 + $"fill=\"{(dr.Dolgu is { } df ? Hex(df, "#000") : "none")}\" "
                                 + $"stroke=\"{(dr.Dolgu is { } ? "none" : "#000")}\" stroke-width=\"0.4\"/>");
                    break;
                case Yazi y:
                    YaziYaz(govde, y);
                    break;
            }
        }
        // Closes the group left open by the last layered command.
        if (acikKatman is not null) govde.Append("</g>");

        var kok = new StringBuilder();
        kok.Append("<?xml version=\"1.0\" encoding=\"UTF-8\"?>");
        kok.Append($"<svg xmlns=\"http://www.w3.org/2000/svg\" xmlns:xlink=\"http://www.w3.org/1999/xlink\" "
                   + $"width=\"{Sayi(s.GenislikMm)}mm\" height=\"{Sayi(s.YukseklikMm)}mm\" viewBox=\"0 0 {Sayi(s.GenislikMm)} {Sayi(s.YukseklikMm)}\">");
        kok.Append("<defs>");
        foreach (var ((deger, renk), id) in desenDefler)
            kok.Append(DesenDef(id, deger, renk));
        kok.Append("</defs>");
        // Defines a page-sized clip region with the id "usf".
        kok.Append($"<clipPath id=\"usf\"><rect x=\"0\" y=\"0\" width=\"{Sayi(s.GenislikMm)}\" height=\"{Sayi(s.YukseklikMm)}\"/></clipPath>");
        kok.Append(govde);
        kok.Append("</svg>");
        return kok.ToString();
    }

    private static string Nokta(IReadOnlyList<(double X, double Y)> n)
        => string.Join(" ", n.Select(q => $"{Sayi(q.X)},{Sayi(q.Y)}"));

    private static string Kesik(bool a) => a ? " stroke-dasharray=\"3,2\"" : "";

    /// <summary>
    /// Escapes XML special characters; null is treated as empty text.
    /// </summary>
    private static string Kac(string? a) => SecurityElement.Escape(a ?? "") ?? "";

    private static void YaziYaz(StringBuilder a, Yazi y)
    {
        var m = y.Metin ?? "";
        // Each pass drops two characters and adds one ellipsis, so the text shrinks by one per
        // pass: "abcdef" becomes "abcd…", then "abc…". The loop stops at two characters even if
        // the text is still too wide. A bound of zero or less turns truncation off.
        if (y.SinirGenislikMm > 0)
            while (m.Length > 2 && PaftaOrtak.MetinGenisligi(m, y.YukseklikMm) > y.SinirGenislikMm)
                m = m[..^2] + "…";
        // Font size is 1.4 times the given height, so 2.5 gives 3.5.
        var boy = y.YukseklikMm * 1.4;
        // An explicit colour wins. Otherwise bold title text is red, identity-layer text is blue
        // and everything else is black.
        var renk = y.Renk is { } ? Hex(y.Renk, "#000")
            : y.Katman == LejantId.Baslik && y.Kalin ? "#c00" : y.Katman == LejantId.Kimlik ? "#1565c0" : "#000";
        var stil = y.Kalin ? " font-weight=\"bold\"" : "";
        if (y.Dikey)
        {
            // The text is moved to (X, Y) and turned -90 degrees. The y offset of 0.42 font sizes
            // moves the baseline along the turned axis.
            a.Append($"<text transform=\"translate({Sayi(y.X)} {Sayi(y.Y)}) rotate(-90)\" y=\"{Sayi(0.42 * boy)}\" font-family=\"Carlito, sans-serif\" font-size=\"{Sayi(boy)}\" fill=\"{renk}\"{stil}>{Kac(m)}</text>");
            return;
        }
        var bas = y.Hiza switch { YaziHiza.Orta => "middle", YaziHiza.Sag => "end", _ => "start" };
        // Y is taken as the top of the text, and the baseline sits 0.92 font sizes below it: Y=10
        // with size 3.5 gives 13.22.
        a.Append($"<text x=\"{Sayi(y.X)}\" y=\"{Sayi(y.Y + boy * 0.92)}\" text-anchor=\"{bas}\" font-family=\"Carlito, sans-serif\" font-size=\"{Sayi(boy)}\" fill=\"{renk}\"{stil}>{Kac(m)}</text>");
    }

    private static string DesenId(Dictionary<(string, (byte, byte, byte)), string> d, string? a, (byte, byte, byte) renk)
    {
        var k = (a ?? "", renk);
        // New ids come from the count before insertion ("d0", "d1", …) and stay unique because
        // entries are never removed.
        if (!d.TryGetValue(k, out var id)) d[k] = id = "d" + d.Count;
        return id;
    }

    /// <summary>Desen tanımı — tek kaynak: Litoloji.TaramaDeseni.</summary>
    private static string DesenDef(string id, string deger, (byte, byte, byte) renk)
    {
        // Bul may find nothing, in which case a null code is passed to Desen.
        var d = Ek6Lejant.Desen(Ek6Lejant.Bul(deger)?.Kod);
        var h = d.AralikMm;
        var h2 = h / 2.0;
        // Gives tile width, tile height, rotation in degrees and the tile's inner markup. For
        // Tugla with a spacing of 2, the tile is 4 by 4. Kinds not listed get an empty h-by-h
        // tile.
        var (g, y2, g2, icerik) = d.Cins switch
        {
            TaramaCinsi.Yatay => (h, h, 0, $"<line x1=\"0\" y1=\"{Sayi(h2)}\" x2=\"{Sayi(h)}\" y2=\"{Sayi(h2)}\"{Kalem}/>"),
            TaramaCinsi.KisaYatay => (4d, h, 0, $"<line x1=\"0.5\" y1=\"{Sayi(h2)}\" x2=\"2.5\" y2=\"{Sayi(h2)}\"{Kalem}/>"),
            TaramaCinsi.NoktaCizgi => (3d, h, 0, $"<line x1=\"0.5\" y1=\"{Sayi(h2)}\" x2=\"1\" y2=\"{Sayi(h2)}\"{Kalem}/><circle cx=\"2.5\" cy=\"{Sayi(h2)}\" r=\"0.25\"/>"),
            TaramaCinsi.Nokta => (h, h, 0, $"<circle cx=\"{Sayi(h2)}\" cy=\"{Sayi(h2)}\" r=\"0.3\" fill=\"#000\"/>"),
            TaramaCinsi.Daire => (h, h, 0, $"<circle cx=\"{Sayi(h2)}\" cy=\"{Sayi(h2)}\" r=\"0.35\"{Kalem}/>"),
            TaramaCinsi.Tugla => (2 * h, 2 * h, 0, $"<path d=\"M0 0H{Sayi(2 * h)}M0 {Sayi(h)}H{Sayi(2 * h)}M0 0V{Sayi(h)}M{Sayi(h)} {Sayi(h)}V{Sayi(2 * h)}\"{Kalem}/>"),
            TaramaCinsi.Egik => (h, h, 45, $"<line x1=\"0\" y1=\"{Sayi(h2)}\" x2=\"{Sayi(h)}\" y2=\"{Sayi(h2)}\"{Kalem}/>"),
            TaramaCinsi.EgikCift => (h, h, 45, $"<path d=\"M0 {Sayi(h2)}H{Sayi(h)}M{Sayi(h2)} 0V{Sayi(h)}\"{Kalem}/>"),
            TaramaCinsi.Dalga => (4d, h, 0, $"<path d=\"M0 {Sayi(h2)} q1 -0.8 2 0 t2 0\"{Kalem}/>"),
            TaramaCinsi.Cim => (3d, h, 0, $"<path d=\"M{Sayi(h2 + 0.5)} 0 l-0.1 {Sayi(h2 + 0.1)}\"{Kalem}/>"),
            _ => (h, h, 0, ""),
        };
        // Only the diagonal kinds, which carry 45 here, get a rotation attribute.
        var rotasyon = g2 == 0 ? "" : $" patternTransform=\"rotate({g2})\"";
        // The colour fills the tile's background and the hatch strokes are drawn over it.
        // userSpaceOnUse keeps tile sizes in page units, whatever the size of the filled shape.
        return $"<pattern id=\"{id}\" width=\"{Sayi(g)}\" height=\"{Sayi(y2)}\"{rotasyon} patternUnits=\"userSpaceOnUse\">"
               + $"<rect width=\"{Sayi(g)}\" height=\"{Sayi(y2)}\" fill=\"{Hex(renk, "#000")}\"/>{icerik}</pattern>";
    }
}
