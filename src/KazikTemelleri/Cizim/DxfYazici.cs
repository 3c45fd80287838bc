/*
 * Collects drawing entities as DXF group-code/value pairs in an in-memory buffer, then wraps them
 * in a complete DXF text with fixed tables, blocks and objects when Uret is called. Each public
 * drawing method (lines, circles, arcs, text, polylines, hatches, dimensions) starts an entity
 * with a fresh handle and appends its pairs to govde. Layer names are registered separately
 * through Katman and written into the layer table only at Uret time. All hatch methods go through
 * TaramaYaz, which takes a callback for the boundary path and expands a named entry of the
 * built-in pattern table into rotated, scaled pattern lines. The usual order is drawing and Katman
 * calls, then Uret, then the static Kaydet with its result; Uret doesn't clear the buffer, so it
 * can be called more than once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using baa;

namespace KazikTemelleri.Cizim;

/// <summary>AutoCAD DXF yazıcı.</summary>
public sealed class DxfYazici
{
    /// <summary>
    /// Entity section body; every drawing method appends here, and Uret copies it whole into the
    /// output between fixed sections.
    /// </summary>
    private readonly StringBuilder govde = new StringBuilder();
    /// <summary>
    /// Registered layers in first-registration order; Uret writes them after one base layer, so the
    /// table count is this count plus one.
    /// </summary>
    private readonly List<(string ad, int renk)> katmanlar = new();
    /// <summary>
    /// Next entity handle, starting at 0x1000 (4096) and incremented by YeniKimlik for each entity;
    /// Uret also uses it for the header value at the handle-seed position.
    /// </summary>
    private int sonrakiKimlik = 0x1000;

    /// <summary>
    /// Code page 1254 is reached through CodePagesEncodingProvider, so the provider is registered
    /// before GetEncoding; registering again on later calls is harmless. The escaped text is
    /// written in that code page, and the written path is then passed to OrtakBelgeCevirici.Dosya.
    /// </summary>
    public static void Kaydet(string yol, string icerik)
    {
        Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
        QuadeLin.Ortak.OrtakDosyaYaz.Metin(yol, Cp1254Kacir(icerik), Encoding.GetEncoding(1254));
        QuadeLin.Ortak.OrtakBelgeCevirici.Dosya(yol);
    }

    /// <summary>Windows-1254 ile yazılamayan karakterleri kaçış dizisine çevirir.</summary>
    public static string Cp1254Kacir(string icerik)
    {
        Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
        // Exception fallbacks make GetByteCount throw for any character that has no Windows-1254
        // byte, which is how unencodable characters are detected below.
        var kodlama = Encoding.GetEncoding(1254, EncoderFallback.ExceptionFallback, DecoderFallback.ExceptionFallback);
        // Stays null until the first escape is needed, so text that needs no escaping is returned
        // unchanged without copying.
        StringBuilder sonuc = null;
        for (int i = 0; i < icerik.Length; i++)
        {
            var ch = icerik[i];
            string kacis = null;
            // ASCII characters (0–127) are never escaped; only higher code units are tested.
            if (ch > 127)
            {
                // A valid surrogate pair is escaped as one code point, e.g. U+1F600 becomes the
                // prefix plus 128512 in the shared number format, and the low surrogate is skipped
                // with i++. A lone surrogate falls through to the encoding test, fails and is
                // escaped by its own code unit.
                if (char.IsHighSurrogate(ch) && i + 1 < icerik.Length && char.IsLowSurrogate(icerik[i + 1]))
                {
                    kacis = bdw.aVu() + char.ConvertToUtf32(ch, icerik[i + 1]).ToString(bdw.aVV());
                    if (sonuc == null)
                    {
                        // The builder is created lazily, seeded with the characters before i that
                        // were copied through unchanged, with 64 extra chars of capacity for
                        // escapes.
                        sonuc = new StringBuilder(icerik, 0, i, icerik.Length + 64);
                    }
                    sonuc.Append(kacis);
                    i++;
                    continue;
                }
                try
                {
                    kodlama.GetByteCount(ch.ToString());
                }
                catch (EncoderFallbackException)
                {
                    // A character such as '中' (U+4E2D), which Windows-1254 lacks, is replaced by
                    // the prefix plus its code unit value.
                    kacis = bdw.aVu() + ((int)ch).ToString(bdw.aVV());
                }
            }
            if (kacis != null)
            {
                if (sonuc == null)
                {
                    sonuc = new StringBuilder(icerik, 0, i, icerik.Length + 64);
                }
                sonuc.Append(kacis);
            }
            else
            {
                // Before the first escape nothing is copied; the prefix is taken later from icerik
                // in one step.
                sonuc?.Append(ch);
            }
        }
        // A null builder means nothing was escaped, so the original string is returned.
        return sonuc?.ToString() ?? icerik;
    }

    /// <summary>
    /// Each pair becomes two '\n'-terminated lines, the group code and then its value, in DXF
    /// tagged-text layout.
    /// </summary>
    private void Yaz(params (int grup, string deger)[] ciftler)
    {
        foreach (var (grup, deger) in ciftler)
        {
            govde.Append(grup).Append('\n').Append(deger).Append('\n');
        }
    }
    /// <summary>
    /// Shared entity head: type, new handle (group 5), owner (330) set to the handle written at the
    /// block-record entry in Uret, common subclass marker, and layer (8). Group 6 is added only
    /// when a linetype is named.
    /// </summary>
    private void VarlikBaslat(string tur, string katman, string cizgiTipi = null)
    {
        Yaz((0, tur), (5, YeniKimlik()), (330, bdw.qE()), (100, bdw.aVv()), (8, katman));
        if (cizgiTipi != null)
        {
            Yaz((6, cizgiTipi));
        }
    }
    /// <summary>
    /// Names are deduplicated by exact string comparison; a second call with the same name keeps
    /// the first colour.
    /// </summary>
    public void Katman(string ad, int renk)
    {
        if (katmanlar.All(k => k.ad != ad))
        {
            katmanlar.Add((ad, renk));
        }
    }
    /// <summary>
    /// Start point is written as groups 10/20/30 and end point as 11/21/31, with Z always from the
    /// same shared value.
    /// </summary>
    public void Cizgi(string katman, double x1, double y1, double x2, double y2)
    {
        VarlikBaslat(bdw.qJ(), katman);
        Yaz((100, bdw.aVW()), (10, Sayi(x1)), (20, Sayi(y1)), (30, bdw.cI()), (11, Sayi(x2)), (21, Sayi(y2)), (31, bdw.cI()));
    }
    /// <summary>
    /// Geometry matches Cizgi; the linetype name written here is the same one CizgiTipiYaz defines
    /// in Uret with the 25 / −12 dash pattern.
    /// </summary>
    public void KesikCizgi(string katman, double x1, double y1, double x2, double y2, double parca = 0.0)
    {
        VarlikBaslat(bdw.qJ(), katman, bdw.aVw());
        Yaz((100, bdw.aVW()), (10, Sayi(x1)), (20, Sayi(y1)), (30, bdw.cI()), (11, Sayi(x2)), (21, Sayi(y2)), (31, bdw.cI()));
    }
    public void Daire(string katman, double x, double y, double r)
    {
        VarlikBaslat(bdw.qM(), katman);
        Yaz((100, bdw.aVX()), (10, Sayi(x)), (20, Sayi(y)), (30, bdw.cI()), (40, Sayi(r)));
    }
    /// <summary>
    /// Radii up to 1e-9 write nothing, unlike Daire, which writes any radius.
    /// </summary>
    public void KesikDaire(string katman, double x, double y, double r)
    {
        if (r <= 1e-9)
        {
            return;
        }
        VarlikBaslat(bdw.qM(), katman, bdw.aVw());
        Yaz((100, bdw.aVX()), (10, Sayi(x)), (20, Sayi(y)), (30, bdw.cI()), (40, Sayi(r)));
    }
    /// <summary>
    /// Angles go out in degrees as given (groups 50 and 51); degenerate radii up to 1e-9 are
    /// skipped.
    /// </summary>
    public void Yay(string katman, double x, double y, double r, double basAciDerece, double sonAciDerece)
    {
        if (r <= 1e-9)
        {
            return;
        }
        VarlikBaslat(bdw.qm(), katman);
        Yaz((100, bdw.aVX()), (10, Sayi(x)), (20, Sayi(y)), (30, bdw.cI()), (40, Sayi(r)), (100, bdw.aVx()), (50, Sayi(basAciDerece)), (51, Sayi(sonAciDerece)));
    }
    /// <summary>
    /// The string passes through OrtakDil.Metin and then KalanSozcukCevir before it is stored in
    /// group 1; the angle goes in group 50.
    /// </summary>
    public void Metin(string katman, double x, double y, double yukseklik, string metin, int hiza = 0, double aciDerece = 0)
    {
        VarlikBaslat(bdw.qk(), katman);
        Yaz((100, bdw.aVY()), (10, Sayi(x)), (20, Sayi(y)), (30, bdw.cI()), (40, Sayi(yukseklik)), (1, QuadeLin.Ortak.OrtakDil.KalanSozcukCevir(QuadeLin.Ortak.OrtakDil.Metin(metin))), (50, Sayi(aciDerece)), (7, bdw.aVy()));
        // A nonzero horizontal justification (group 72) also needs the alignment point 11/21/31,
        // which is set equal to the insertion point; hiza 0 writes neither.
        if (hiza > 0)
        {
            Yaz((72, hiza.ToString()), (11, Sayi(x)), (21, Sayi(y)), (31, bdw.cI()));
        }
        Yaz((100, bdw.aVY()));
    }
    /// <summary>
    /// Same as Metin, but justification codes 72 and 73 are always written, with the alignment
    /// point equal to the given x and y.
    /// </summary>
    public void MetinOrta(string katman, double x, double y, double yukseklik, string metin)
    {
        VarlikBaslat(bdw.qk(), katman);
        Yaz((100, bdw.aVY()), (10, Sayi(x)), (20, Sayi(y)), (30, bdw.cI()), (40, Sayi(yukseklik)), (1, QuadeLin.Ortak.OrtakDil.KalanSozcukCevir(QuadeLin.Ortak.OrtakDil.Metin(metin))), (7, bdw.aVy()), (72, bdw.Ob()), (11, Sayi(x)), (21, Sayi(y)), (31, bdw.cI()));
        Yaz((100, bdw.aVY()), (73, bdw.qD()));
    }
    /// <summary>
    /// Fewer than two points write nothing. The vertex count (90) is taken from the list before the
    /// vertices, so the sequence is copied once to a list; group 70 holds the closed flag.
    /// </summary>
    public void Poligon(string katman, IEnumerable<(double x, double y)> noktalar, bool kapali = true)
    {
        var l = noktalar.ToList();
        if (l.Count < 2)
        {
            return;
        }
        VarlikBaslat(bdw.qj(), katman);
        Yaz((100, bdw.aVZ()), (90, l.Count.ToString()), (70, kapali ? bdw.Ob() : bdw.cI()));
        foreach ((var x, var y) in l)
        {
            Yaz((10, Sayi(x)), (20, Sayi(y)));
        }
    }
    /// <summary>
    /// Corners run (x1,y1) → (x2,y1) → (x2,y2) → (x1,y2), and the polyline is written closed.
    /// </summary>
    public void Dikdortgen(string katman, double x1, double y1, double x2, double y2)
        => Poligon(katman, new[] { (x1, y1), (x2, y1), (x2, y2), (x1, y2) });

    /// <summary>
    /// One hatch pattern line in pattern units: line angle, base point, offset between parallel
    /// lines (measured in the line's own rotated frame), and dash list, where positive values are
    /// dashes, negative values are gaps and 0 is a dot. TaramaYaz scales all of these by olcek.
    /// </summary>
    private sealed record DesenCizgisi(
        double Aci,
        double TabanX,
        double TabanY,
        double OfsetX,
        double OfsetY,
        double[] Kesikler);

    /// <summary>
    /// Built-in hatch patterns keyed by name. TaramaYaz looks patterns up here by indexer, so a
    /// non-solid hatch with a name missing from this table throws KeyNotFoundException; DesenVar
    /// checks a name first.
    /// </summary>
    private static readonly Dictionary<string, DesenCizgisi[]> desenler = new()
    {
        [bdw.nv()] = new[] { new DesenCizgisi(45, 0, 0, 0, 0.125, Array.Empty<double>()) },
        [bdw.aWT()] = new[] { new DesenCizgisi(45, 0, 0, 0, 0.125, Array.Empty<double>()), new DesenCizgisi(135, 0, 0, 0, 0.125, Array.Empty<double>()) },
        [bdw.aWt()] = new[] { new DesenCizgisi(0, 0, 0, 0, 0.35, Array.Empty<double>()) },
        [bdw.aWU()] = new[] { new DesenCizgisi(0, 0, 0, 0, 0.4, new[] { 0.5, -0.3 }), new DesenCizgisi(0, 0.4, 0.2, 0, 0.4, new[] { 0.5, -0.3 }) },
        [bdw.abd()] = new[] { new DesenCizgisi(0, 0, 0, 0, 0.3, new[] { 0.0, -0.3 }), new DesenCizgisi(0, 0.15, 0.15, 0, 0.3, new[] { 0.0, -0.3 }) },
        [bdw.WE()] = new[] { new DesenCizgisi(45, 0, 0, 0, 0.3, Array.Empty<double>()), new DesenCizgisi(135, 0, 0, 0, 0.3, Array.Empty<double>()) },
        [bdw.aWu()] = new[] { new DesenCizgisi(0, 0, 0, 0, 0.45, new[] { 0.22, -0.28 }), new DesenCizgisi(62, 0.1, 0.14, 0, 0.48, new[] { 0.2, -0.3 }), new DesenCizgisi(118, 0.24, 0.06, 0, 0.52, new[] { 0.24, -0.26 }), new DesenCizgisi(30, 0.05, 0.3, 0, 0.5, new[] { 0.16, -0.34 }), new DesenCizgisi(95, 0.18, 0.22, 0, 0.47, new[] { 0.21, -0.29 }) },
    };

    /// <summary>Doğal bir desen üretilebiliyor mu?</summary>
    public static bool DesenVar(string ad) => ad != null && desenler.ContainsKey(ad);

    /// <summary>Üretilebilen doğal desen adları (tarama deseni seçici için).</summary>
    public static IReadOnlyList<string> DesenAdlari()
        => desenler.Keys.Where(a => a != bdw.aWt() && a != bdw.aWU() && a != bdw.abd() && a != bdw.WE()).ToList();
    /// <summary>Tarama varlığını yazar; sınır döngüsü destekciler ile eklenir.</summary>
    private void TaramaYaz(
        string katman,
        string desen,
        bool doluMu,
        double olcek,
        double aciDerece,
        Action destekciler,
        double hassasX,
        double hassasY)
    {
        // HATCH head: zero elevation point, extrusion (210/220/230), pattern name (2), solid flag
        // (70), associativity (71) and one boundary path (91).
        VarlikBaslat(bdw.aVz(), katman);
        // A solid fill writes the shared solid name instead of desen and sets the solid flag,
        // which later skips the pattern-line block.
        Yaz((100, bdw.avA()), (10, bdw.cI()), (20, bdw.cI()), (30, bdw.cI()), (210, bdw.cI()), (220, bdw.cI()), (230, bdw.Ob()), (2, doluMu ? bdw.ava() : desen), (70, doluMu ? bdw.Ob() : bdw.cI()), (71, bdw.cI()), (91, bdw.Ob()));
        // The callback must write exactly one boundary path here, between the path count and the
        // style/pattern-type groups 75/76, since that is where DXF expects path data.
        destekciler();
        Yaz((75, bdw.cI()), (76, bdw.Ob()));
        if (!doluMu)
        {
            Yaz((52, Sayi(aciDerece)), (41, Sayi(olcek)), (77, bdw.cI()));
            // Only reached for non-solid hatches, so the solid name never needs an entry in the
            // table.
            var ehe = desenler[desen];
            Yaz((78, ehe.Length.ToString()));
            foreach (var t in ehe)
            {
                // Line angle is the pattern angle plus the hatch angle. The base point is rotated
                // by the hatch angle alone, because it lives in pattern space. The offset vector
                // is rotated by the full line angle, because it is defined in the line's own
                // frame.
                var aci = (t.Aci + aciDerece) * Math.PI / 180.0;
                var toplam = aciDerece * Math.PI / 180.0;
                var offsetX = (t.TabanX * Math.Cos(toplam) - t.TabanY * Math.Sin(toplam)) * olcek;
                var offsetY = (t.TabanX * Math.Sin(toplam) + t.TabanY * Math.Cos(toplam)) * olcek;
                var deltaX = (t.OfsetX * Math.Cos(aci) - t.OfsetY * Math.Sin(aci)) * olcek;
                var deltaY = (t.OfsetX * Math.Sin(aci) + t.OfsetY * Math.Cos(aci)) * olcek;
                Yaz((53, Sayi(t.Aci + aciDerece)), (43, Sayi(offsetX)), (44, Sayi(offsetY)), (45, Sayi(deltaX)), (46, Sayi(deltaY)), (79, t.Kesikler.Length.ToString()));
                foreach (var oge in t.Kesikler)
                {
                    // Dash and gap lengths keep their sign and are only multiplied by the scale.
                    Yaz((49, Sayi(oge * olcek)));
                }
            }
        }
        // One seed point (98) follows, placed at the caller-supplied interior point.
        Yaz((98, bdw.Ob()), (10, Sayi(hassasX)), (20, Sayi(hassasY)));
    }
    /// <summary>
    /// The boundary is a closed four-vertex polyline path with the same corner order as Dikdortgen;
    /// the seed is the rectangle centre.
    /// </summary>
    public void Tarama(string katman, double x1, double y1, double x2, double y2, string desen, double olcek, double aciDerece = 0)
    {
        TaramaYaz(katman, desen, doluMu: false, olcek, aciDerece, () => Yaz((92, bdw.aHv()), (72, bdw.cI()), (73, bdw.Ob()), (93, bdw.ahA()), (10, Sayi(x1)), (20, Sayi(y1)), (10, Sayi(x2)), (20, Sayi(y1)), (10, Sayi(x2)), (20, Sayi(y2)), (10, Sayi(x1)), (20, Sayi(y2)), (97, bdw.cI())), hassasX: (x1 + x2) / 2.0, hassasY: (y1 + y2) / 2.0);
    }
    /// <summary>
    /// Fewer than three corners write nothing. The polyline path carries the caller's corners in
    /// order, and the seed is the average of the corner coordinates.
    /// </summary>
    public void TaramaCokgen(string katman, IReadOnlyList<(double x, double y)> koseler, string desen, double olcek, double aciDerece = 0)
    {
        if (koseler.Count < 3)
        {
            return;
        }
        TaramaYaz(katman, desen, doluMu: false, olcek, aciDerece, () =>
        {
            Yaz((92, bdw.aHv()), (72, bdw.cI()), (73, bdw.Ob()), (93, koseler.Count.ToString()));
            foreach (var k in koseler)
            {
                Yaz((10, Sayi(k.x)), (20, Sayi(k.y)));
            }
            Yaz((97, bdw.cI()));
        }, hassasX: koseler.Average(k => k.x), hassasY: koseler.Average(k => k.y));
    }
    /// <summary>
    /// Radii up to 1e-9 are skipped. The boundary is a two-vertex polyline path through the ends of
    /// the horizontal diameter, (x−r, y) and (x+r, y); each vertex carries a bulge (group 42) that
    /// curves the segments between them.
    /// </summary>
    public void TaramaDaire(string katman, double x, double y, double r, string desen, double olcek, double aciDerece = 0)
    {
        if (r <= 1e-9)
        {
            return;
        }
        TaramaYaz(katman, desen, doluMu: false, olcek, aciDerece, () => Yaz((92, bdw.aHv()), (72, bdw.Ob()), (73, bdw.Ob()), (93, bdw.qD()), (10, Sayi(x - r)), (20, Sayi(y)), (42, bdw.Ob()), (10, Sayi(x + r)), (20, Sayi(y)), (42, bdw.Ob()), (97, bdw.cI())), hassasX: x, hassasY: y);
    }
    /// <summary>
    /// Solid fill with the same two-vertex bulged path as TaramaDaire. Scale 1 and angle 0 are
    /// passed but not used for solid hatches, and there is no small-radius check.
    /// </summary>
    public void DoluDaire(string katman, double x, double y, double r)
    {
        TaramaYaz(katman, bdw.ava(), doluMu: true, 1.0, 0.0, () => Yaz((92, bdw.aHv()), (72, bdw.Ob()), (73, bdw.Ob()), (93, bdw.qD()), (10, Sayi(x - r)), (20, Sayi(y)), (42, bdw.Ob()), (10, Sayi(x + r)), (20, Sayi(y)), (42, bdw.Ob()), (97, bdw.cI())), x, y);
    }
    public void OlcuHizali(string katman, double x1, double y1, double x2, double y2, double ofset, string metin, double yaziYuksekligi)
    {
        var dx = x2 - x1;
        var dy = y2 - y1;
        var uzunluk = Math.Sqrt(dx * dx + dy * dy);
        if (uzunluk < 1e-9)
        {
            return;
        }
        // (nx, ny) is the left-hand unit normal of the measured segment; the dimension line is
        // moved by ofset along it.
        var nx = -dy / uzunluk;
        var ny = dx / uzunluk;
        var ox1 = x1 + nx * ofset;
        var oy1 = y1 + ny * ofset;
        var ox2 = x2 + nx * ofset;
        var oy2 = y2 + ny * ofset;
        // Extension lines run from each measured point past the dimension line by 0.4 text
        // heights. Example: (0,0)–(10,0), ofset 2, height 1 gives normal (0,1), dimension line y =
        // 2, extensions to y = 2.4, and text at (5, 2.5).
        Cizgi(katman, x1, y1, ox1 + nx * yaziYuksekligi * 0.4, oy1 + ny * yaziYuksekligi * 0.4);
        Cizgi(katman, x2, y2, ox2 + nx * yaziYuksekligi * 0.4, oy2 + ny * yaziYuksekligi * 0.4);
        Cizgi(katman, ox1, oy1, ox2, oy2);
        // The text angle is folded into (−90°, 90°] so it never reads upside down; e.g. a segment
        // from (10,0) to (0,0) gives atan2 = 180°, which becomes 0°.
        var aci = Math.Atan2(dy, dx) * 180.0 / Math.PI;
        if (aci > 90.0)
        {
            aci -= 180.0;
        }
        else if (aci <= -90.0)
        {
            aci += 180.0;
        }
        // Text sits half a text height beyond the dimension line, justified with code 1 at its
        // midpoint.
        Metin(katman, (ox1 + ox2) / 2.0 + nx * yaziYuksekligi * 0.5, (oy1 + oy2) / 2.0 + ny * yaziYuksekligi * 0.5, yaziYuksekligi, metin, 1, aci);
    }
    /// <summary>
    /// Horizontal dimension at height y between x1 and x2; the end ticks are cikinti long and
    /// centred on y, and the text sits cikinti/3 above the line.
    /// </summary>
    public void Olcu(string katman, double x1, double x2, double y, double cikinti, string metin, double yaziYuksekligi)
    {
        Cizgi(katman, x1, y, x2, y);
        Cizgi(katman, x1, y - cikinti / 2.0, x1, y + cikinti / 2.0);
        Cizgi(katman, x2, y - cikinti / 2.0, x2, y + cikinti / 2.0);
        Metin(katman, (x1 + x2) / 2.0, y + cikinti / 3.0, yaziYuksekligi, metin, 1, 0);
    }
    /// <summary>
    /// Invariant culture keeps the decimal separator independent of the machine locale, which DXF
    /// readers need.
    /// </summary>
    private static string Sayi(double deger) => deger.ToString(bdw.FZ(), System.Globalization.CultureInfo.InvariantCulture);
    /// <summary>
    /// Post-increment: the current counter is returned and the next call gets the following value.
    /// </summary>
    private string YeniKimlik() => sonrakiKimlik++.ToString(bdw.rp());
    /// <summary>Tam DXF metni.</summary>
    public string Uret()
    {
        var ba = new StringBuilder();
        Ekle(0, bdw.QY(), ref ba);
        Ekle(2, bdw.avB(), ref ba);
        Ekle(9, bdw.avb(), ref ba);
        Ekle(1, bdw.avC(), ref ba);
        Ekle(9, bdw.avc(), ref ba);
        Ekle(3, bdw.avD(), ref ba);
        Ekle(9, bdw.avd(), ref ba);
        // Never below 0xFFFF (65535); above that, one past the last handle issued. For example,
        // after 10 entities the counter is 4106, so 65535 is written.
        Ekle(5, Math.Max(sonrakiKimlik, 0xffff).ToString(bdw.rp()), ref ba);
        Ekle(9, bdw.Qx(), ref ba);
        Ekle(70, bdw.avE(), ref ba);
        Ekle(9, bdw.ave(), ref ba);
        Ekle(40, bdw.Ob(), ref ba);
        Ekle(0, bdw.QZ(), ref ba);
        Ekle(0, bdw.QY(), ref ba);
        Ekle(2, bdw.avF(), ref ba);
        SinifYaz(bdw.avf(), bdw.avG(), 0, false, ref ba);
        SinifYaz(bdw.avg(), bdw.avH(), 0, false, ref ba);
        SinifYaz(bdw.avh(), bdw.avI(), 0, false, ref ba);
        Ekle(0, bdw.QZ(), ref ba);
        Ekle(0, bdw.QY(), ref ba);
        Ekle(2, bdw.avi(), ref ba);
        Ekle(0, bdw.avJ(), ref ba);
        Ekle(2, bdw.avj(), ref ba);
        Ekle(5, bdw.qO(), ref ba);
        Ekle(330, bdw.cI(), ref ba);
        Ekle(100, bdw.avK(), ref ba);
        Ekle(70, bdw.Ob(), ref ba);
        Ekle(0, bdw.avj(), ref ba);
        Ekle(5, bdw.avk(), ref ba);
        Ekle(330, bdw.qO(), ref ba);
        Ekle(100, bdw.avL(), ref ba);
        Ekle(100, bdw.avl(), ref ba);
        Ekle(2, bdw.avM(), ref ba);
        Ekle(70, bdw.cI(), ref ba);
        Ekle(10, bdw.cI(), ref ba);
        Ekle(20, bdw.cI(), ref ba);
        Ekle(11, bdw.Ob(), ref ba);
        Ekle(21, bdw.Ob(), ref ba);
        Ekle(12, bdw.cI(), ref ba);
        Ekle(22, bdw.cI(), ref ba);
        Ekle(13, bdw.cI(), ref ba);
        Ekle(23, bdw.cI(), ref ba);
        Ekle(14, bdw.qd(), ref ba);
        Ekle(24, bdw.qd(), ref ba);
        Ekle(15, bdw.qd(), ref ba);
        Ekle(25, bdw.qd(), ref ba);
        Ekle(16, bdw.cI(), ref ba);
        Ekle(26, bdw.cI(), ref ba);
        Ekle(36, bdw.Ob(), ref ba);
        Ekle(17, bdw.cI(), ref ba);
        Ekle(27, bdw.cI(), ref ba);
        Ekle(37, bdw.cI(), ref ba);
        Ekle(40, bdw.avm(), ref ba);
        Ekle(41, bdw.avN(), ref ba);
        Ekle(42, bdw.qI(), ref ba);
        Ekle(43, bdw.cI(), ref ba);
        Ekle(44, bdw.cI(), ref ba);
        Ekle(50, bdw.cI(), ref ba);
        Ekle(51, bdw.cI(), ref ba);
        Ekle(71, bdw.cI(), ref ba);
        Ekle(72, bdw.avn(), ref ba);
        Ekle(73, bdw.Ob(), ref ba);
        Ekle(74, bdw.aHv(), ref ba);
        Ekle(75, bdw.cI(), ref ba);
        Ekle(76, bdw.cI(), ref ba);
        Ekle(77, bdw.cI(), ref ba);
        Ekle(78, bdw.cI(), ref ba);
        Ekle(0, bdw.avO(), ref ba);
        Ekle(0, bdw.avJ(), ref ba);
        Ekle(2, bdw.avo(), ref ba);
        Ekle(5, bdw.avP(), ref ba);
        Ekle(330, bdw.cI(), ref ba);
        Ekle(100, bdw.avK(), ref ba);
        Ekle(70, bdw.ahA(), ref ba);
        CizgiTipiYaz(bdw.avp(), bdw.avQ(), bdw.A(), Array.Empty<double>(), ref ba);
        CizgiTipiYaz(bdw.avq(), bdw.avR(), bdw.A(), Array.Empty<double>(), ref ba);
        CizgiTipiYaz(bdw.avr(), bdw.avS(), bdw.avs(), Array.Empty<double>(), ref ba);
        CizgiTipiYaz(bdw.avT(), bdw.aVw(), bdw.avt(), new[] { 25.0, -12.0 }, ref ba);
        Ekle(0, bdw.avO(), ref ba);
        Ekle(0, bdw.avJ(), ref ba);
        Ekle(2, bdw.avU(), ref ba);
        Ekle(5, bdw.qD(), ref ba);
        Ekle(330, bdw.cI(), ref ba);
        Ekle(100, bdw.avK(), ref ba);
        // One more than the registered layers, because a base layer with colour 7 is always
        // written first.
        Ekle(70, (katmanlar.Count + 1).ToString(), ref ba);
        // Layer handles start at 96 and increase by one per layer; with three registered layers
        // they run 96, 97, 98, 99.
        int katmanKimligi = 96;
        KatmanYaz(bdw.cI(), 7, ref katmanKimligi, ref ba);
        foreach (var (ad, renk) in katmanlar)
        {
            KatmanYaz(ad, renk, ref katmanKimligi, ref ba);
        }
        Ekle(0, bdw.avO(), ref ba);
        Ekle(0, bdw.avJ(), ref ba);
        Ekle(2, bdw.avu(), ref ba);
        Ekle(5, bdw.aHv(), ref ba);
        Ekle(330, bdw.cI(), ref ba);
        Ekle(100, bdw.avK(), ref ba);
        Ekle(70, bdw.qD(), ref ba);
        StilYaz(bdw.qF(), bdw.avV(), bdw.avv(), ref ba);
        StilYaz(bdw.avW(), bdw.aVy(), bdw.avw(), ref ba);
        Ekle(0, bdw.avO(), ref ba);
        Ekle(0, bdw.avJ(), ref ba);
        Ekle(2, bdw.avX(), ref ba);
        Ekle(5, bdw.avE(), ref ba);
        Ekle(330, bdw.cI(), ref ba);
        Ekle(100, bdw.avK(), ref ba);
        Ekle(70, bdw.cI(), ref ba);
        Ekle(0, bdw.avO(), ref ba);
        Ekle(0, bdw.avJ(), ref ba);
        Ekle(2, bdw.avx(), ref ba);
        Ekle(5, bdw.avY(), ref ba);
        Ekle(330, bdw.cI(), ref ba);
        Ekle(100, bdw.avK(), ref ba);
        Ekle(70, bdw.cI(), ref ba);
        Ekle(0, bdw.avO(), ref ba);
        Ekle(0, bdw.avJ(), ref ba);
        Ekle(2, bdw.avy(), ref ba);
        Ekle(5, bdw.avZ(), ref ba);
        Ekle(330, bdw.cI(), ref ba);
        Ekle(100, bdw.avK(), ref ba);
        Ekle(70, bdw.Ob(), ref ba);
        Ekle(0, bdw.avy(), ref ba);
        Ekle(5, bdw.avz(), ref ba);
        Ekle(330, bdw.avZ(), ref ba);
        Ekle(100, bdw.avL(), ref ba);
        Ekle(100, bdw.aWA(), ref ba);
        Ekle(2, bdw.aWa(), ref ba);
        Ekle(70, bdw.cI(), ref ba);
        Ekle(0, bdw.avO(), ref ba);
        Ekle(0, bdw.avJ(), ref ba);
        Ekle(2, bdw.aWB(), ref ba);
        Ekle(5, bdw.aWb(), ref ba);
        Ekle(330, bdw.cI(), ref ba);
        Ekle(100, bdw.avK(), ref ba);
        Ekle(70, bdw.Ob(), ref ba);
        Ekle(100, bdw.aWC(), ref ba);
        Ekle(71, bdw.Ob(), ref ba);
        Ekle(0, bdw.aWB(), ref ba);
        Ekle(105, bdw.aWc(), ref ba);
        Ekle(330, bdw.aWb(), ref ba);
        Ekle(100, bdw.avL(), ref ba);
        Ekle(100, bdw.aWD(), ref ba);
        Ekle(2, bdw.avV(), ref ba);
        Ekle(70, bdw.cI(), ref ba);
        Ekle(0, bdw.avO(), ref ba);
        Ekle(0, bdw.avJ(), ref ba);
        Ekle(2, bdw.aWd(), ref ba);
        Ekle(5, bdw.Ob(), ref ba);
        Ekle(330, bdw.cI(), ref ba);
        Ekle(100, bdw.avK(), ref ba);
        Ekle(70, bdw.qD(), ref ba);
        Ekle(0, bdw.aWd(), ref ba);
        Ekle(5, bdw.qE(), ref ba);
        Ekle(330, bdw.Ob(), ref ba);
        Ekle(100, bdw.avL(), ref ba);
        Ekle(100, bdw.aWE(), ref ba);
        Ekle(2, bdw.aWe(), ref ba);
        Ekle(340, bdw.aWF(), ref ba);
        Ekle(0, bdw.aWd(), ref ba);
        Ekle(5, bdw.qf(), ref ba);
        Ekle(330, bdw.Ob(), ref ba);
        Ekle(100, bdw.avL(), ref ba);
        Ekle(100, bdw.aWE(), ref ba);
        Ekle(2, bdw.aWf(), ref ba);
        Ekle(340, bdw.aWG(), ref ba);
        Ekle(0, bdw.avO(), ref ba);
        Ekle(0, bdw.QZ(), ref ba);
        Ekle(0, bdw.QY(), ref ba);
        Ekle(2, bdw.qC(), ref ba);
        BlokYaz(bdw.qE(), bdw.aWg(), bdw.aWH(), bdw.aWe(), ref ba);
        BlokYaz(bdw.qf(), bdw.aWh(), bdw.aWI(), bdw.aWf(), ref ba);
        Ekle(0, bdw.QZ(), ref ba);
        Ekle(0, bdw.QY(), ref ba);
        Ekle(2, bdw.Qy(), ref ba);
        // All entities drawn so far are copied at this point; the buffer is left intact.
        ba.Append(govde);
        Ekle(0, bdw.QZ(), ref ba);
        Ekle(0, bdw.QY(), ref ba);
        Ekle(2, bdw.aWi(), ref ba);
        Ekle(0, bdw.aWJ(), ref ba);
        Ekle(5, bdw.WG(), ref ba);
        Ekle(330, bdw.cI(), ref ba);
        Ekle(100, bdw.aWj(), ref ba);
        Ekle(281, bdw.Ob(), ref ba);
        Ekle(3, bdw.aWK(), ref ba);
        Ekle(350, bdw.aWk(), ref ba);
        Ekle(3, bdw.aWL(), ref ba);
        Ekle(350, bdw.aWl(), ref ba);
        Ekle(3, bdw.aWM(), ref ba);
        Ekle(350, bdw.aWm(), ref ba);
        Ekle(3, bdw.aWN(), ref ba);
        Ekle(350, bdw.aWn(), ref ba);
        Ekle(0, bdw.aWJ(), ref ba);
        Ekle(5, bdw.aWk(), ref ba);
        Ekle(330, bdw.WG(), ref ba);
        Ekle(100, bdw.aWj(), ref ba);
        Ekle(281, bdw.Ob(), ref ba);
        Ekle(0, bdw.avf(), ref ba);
        Ekle(5, bdw.aWn(), ref ba);
        Ekle(330, bdw.WG(), ref ba);
        Ekle(100, bdw.aWj(), ref ba);
        Ekle(281, bdw.Ob(), ref ba);
        Ekle(3, bdw.aWO(), ref ba);
        Ekle(350, bdw.xh(), ref ba);
        Ekle(100, bdw.avG(), ref ba);
        Ekle(340, bdw.xh(), ref ba);
        Ekle(0, bdw.avg(), ref ba);
        Ekle(5, bdw.xh(), ref ba);
        Ekle(330, bdw.aWn(), ref ba);
        Ekle(0, bdw.aWJ(), ref ba);
        Ekle(5, bdw.aWl(), ref ba);
        Ekle(330, bdw.WG(), ref ba);
        Ekle(100, bdw.aWj(), ref ba);
        Ekle(281, bdw.Ob(), ref ba);
        Ekle(3, bdw.aWo(), ref ba);
        Ekle(350, bdw.aWG(), ref ba);
        Ekle(3, bdw.bO(), ref ba);
        Ekle(350, bdw.aWF(), ref ba);
        DuzenYaz(bdw.aWF(), bdw.bO(), 0b10000000000, 0, bdw.qE(), ref ba);
        DuzenYaz(bdw.aWG(), bdw.aWo(), 0, 1, bdw.qf(), ref ba);
        Ekle(0, bdw.aWJ(), ref ba);
        Ekle(5, bdw.aWm(), ref ba);
        Ekle(330, bdw.WG(), ref ba);
        Ekle(100, bdw.aWj(), ref ba);
        Ekle(281, bdw.Ob(), ref ba);
        Ekle(3, bdw.avV(), ref ba);
        Ekle(350, bdw.aWP(), ref ba);
        Ekle(0, bdw.aWp(), ref ba);
        Ekle(5, bdw.aWP(), ref ba);
        Ekle(330, bdw.aWm(), ref ba);
        Ekle(100, bdw.aWQ(), ref ba);
        Ekle(2, bdw.avV(), ref ba);
        Ekle(70, bdw.cI(), ref ba);
        Ekle(3, bdw.A(), ref ba);
        Ekle(62, bdw.aWq(), ref ba);
        Ekle(51, bdw.aWR(), ref ba);
        Ekle(52, bdw.aWR(), ref ba);
        Ekle(71, bdw.qD(), ref ba);
        Ekle(49, bdw.aWr(), ref ba);
        Ekle(62, bdw.aWq(), ref ba);
        Ekle(6, bdw.aWS(), ref ba);
        Ekle(49, bdw.aWs(), ref ba);
        Ekle(62, bdw.aWq(), ref ba);
        Ekle(6, bdw.aWS(), ref ba);
        Ekle(0, bdw.QZ(), ref ba);
        Ekle(0, bdw.qi(), ref ba);
        return ba.ToString();
    }
    /// <summary>
    /// Static counterpart of Yaz that writes to a caller-supplied builder instead of govde.
    /// </summary>
    private static void Ekle(int grup, string deger, ref StringBuilder ba)
    {
        ba.Append(grup).Append('\n').Append(deger).Append('\n');
    }
    /// <summary>
    /// degerler goes to group 90; YonVerilmeli sets group 281 to the shared true or false value.
    /// </summary>
    private static void SinifYaz(string ad, string aciklama, int degerler, bool YonVerilmeli, ref StringBuilder ba)
    {
        Ekle(0, bdw.aWV(), ref ba);
        Ekle(1, ad, ref ba);
        Ekle(2, aciklama, ref ba);
        Ekle(3, bdw.aWv(), ref ba);
        Ekle(90, degerler.ToString(), ref ba);
        Ekle(280, bdw.cI(), ref ba);
        Ekle(281, YonVerilmeli ? bdw.Ob() : bdw.cI(), ref ba);
    }
    /// <summary>
    /// Pattern length (40) is the sum of absolute element values, e.g. {25, −12} gives 37; an empty
    /// list gives 0 and writes no elements. Each element is followed by a group 74 flag.
    /// </summary>
    private static void CizgiTipiYaz(string kimlik, string ad, string aciklama, double[] parcaListesi, ref StringBuilder ba)
    {
        Ekle(0, bdw.avo(), ref ba);
        Ekle(5, kimlik, ref ba);
        Ekle(330, bdw.avP(), ref ba);
        Ekle(100, bdw.avL(), ref ba);
        Ekle(100, bdw.aWW(), ref ba);
        Ekle(2, ad, ref ba);
        Ekle(70, bdw.cI(), ref ba);
        Ekle(3, aciklama, ref ba);
        Ekle(72, bdw.aWw(), ref ba);
        Ekle(73, parcaListesi.Length.ToString(), ref ba);
        Ekle(40, Sayi(parcaListesi.Sum(Math.Abs)), ref ba);
        foreach (var parca in parcaListesi)
        {
            Ekle(49, Sayi(parca), ref ba);
            Ekle(74, bdw.cI(), ref ba);
        }
    }
    private static void KatmanYaz(string ad, int renkKodu, ref int kimlik, ref StringBuilder ba)
    {
        Ekle(0, bdw.avU(), ref ba);
        Ekle(5, kimlik++.ToString(bdw.rp()), ref ba);
        Ekle(330, bdw.qD(), ref ba);
        Ekle(100, bdw.avL(), ref ba);
        Ekle(100, bdw.aWX(), ref ba);
        Ekle(2, ad, ref ba);
        Ekle(70, bdw.cI(), ref ba);
        Ekle(62, renkKodu.ToString(), ref ba);
        Ekle(6, bdw.avS(), ref ba);
        Ekle(370, bdw.aWx(), ref ba);
        Ekle(390, bdw.xh(), ref ba);
    }
    private static void StilYaz(string kimlik, string ad, string aciklama, ref StringBuilder ba)
    {
        Ekle(0, bdw.avu(), ref ba);
        Ekle(5, kimlik, ref ba);
        Ekle(330, bdw.aHv(), ref ba);
        Ekle(100, bdw.avL(), ref ba);
        Ekle(100, bdw.aWY(), ref ba);
        Ekle(2, ad, ref ba);
        Ekle(70, bdw.cI(), ref ba);
        Ekle(40, bdw.cI(), ref ba);
        Ekle(41, bdw.Ob(), ref ba);
        Ekle(50, bdw.cI(), ref ba);
        Ekle(71, bdw.cI(), ref ba);
        Ekle(42, bdw.aWy(), ref ba);
        Ekle(3, aciklama, ref ba);
        Ekle(4, bdw.A(), ref ba);
    }
    /// <summary>
    /// Writes a begin/end record pair, both on the shared layer value and owned by sahipKimlik,
    /// with blokAdi used as both name and second name.
    /// </summary>
    private static void BlokYaz(string sahipKimlik, string kimlik, string bitisKimlik, string blokAdi, ref StringBuilder ba)
    {
        Ekle(0, bdw.qc(), ref ba);
        Ekle(5, kimlik, ref ba);
        Ekle(330, sahipKimlik, ref ba);
        Ekle(100, bdw.aVv(), ref ba);
        Ekle(8, bdw.cI(), ref ba);
        Ekle(100, bdw.aWZ(), ref ba);
        Ekle(2, blokAdi, ref ba);
        Ekle(70, bdw.cI(), ref ba);
        Ekle(10, bdw.cI(), ref ba);
        Ekle(20, bdw.cI(), ref ba);
        Ekle(30, bdw.cI(), ref ba);
        Ekle(3, blokAdi, ref ba);
        Ekle(1, bdw.A(), ref ba);
        Ekle(0, bdw.qe(), ref ba);
        Ekle(5, bitisKimlik, ref ba);
        Ekle(330, sahipKimlik, ref ba);
        Ekle(100, bdw.aVv(), ref ba);
        Ekle(8, bdw.cI(), ref ba);
        Ekle(100, bdw.aWz(), ref ba);
    }
    private static void DuzenYaz(string tanim, string ad, int cizgiSayisi, int textKativeayrintiAdetleri, string limitdegerleri, ref StringBuilder ba)
    {
        Ekle(0, bdw.avh(), ref ba);
        Ekle(5, tanim, ref ba);
        Ekle(330, bdw.aWl(), ref ba);
        Ekle(100, bdw.awA(), ref ba);
        Ekle(1, bdw.A(), ref ba);
        Ekle(4, bdw.awa(), ref ba);
        Ekle(6, bdw.A(), ref ba);
        Ekle(40, bdw.awB(), ref ba);
        Ekle(41, bdw.qE(), ref ba);
        Ekle(42, bdw.awB(), ref ba);
        Ekle(43, bdw.qE(), ref ba);
        Ekle(44, bdw.awb(), ref ba);
        Ekle(45, bdw.awC(), ref ba);
        Ekle(46, bdw.cI(), ref ba);
        Ekle(47, bdw.cI(), ref ba);
        Ekle(48, bdw.cI(), ref ba);
        Ekle(49, bdw.cI(), ref ba);
        Ekle(140, bdw.cI(), ref ba);
        Ekle(141, bdw.cI(), ref ba);
        Ekle(142, bdw.Ob(), ref ba);
        Ekle(143, bdw.Ob(), ref ba);
        Ekle(70, cizgiSayisi.ToString(), ref ba);
        Ekle(72, bdw.Ob(), ref ba);
        Ekle(73, bdw.cI(), ref ba);
        Ekle(74, bdw.avP(), ref ba);
        Ekle(7, bdw.A(), ref ba);
        Ekle(75, bdw.avr(), ref ba);
        Ekle(76, bdw.cI(), ref ba);
        Ekle(77, bdw.qD(), ref ba);
        Ekle(78, bdw.awc(), ref ba);
        Ekle(147, bdw.Ob(), ref ba);
        Ekle(148, bdw.cI(), ref ba);
        Ekle(149, bdw.cI(), ref ba);
        Ekle(100, bdw.avI(), ref ba);
        Ekle(1, ad, ref ba);
        Ekle(70, bdw.Ob(), ref ba);
        Ekle(71, textKativeayrintiAdetleri.ToString(), ref ba);
        Ekle(10, bdw.cI(), ref ba);
        Ekle(20, bdw.cI(), ref ba);
        Ekle(11, bdw.awb(), ref ba);
        Ekle(21, bdw.awC(), ref ba);
        Ekle(12, bdw.cI(), ref ba);
        Ekle(22, bdw.cI(), ref ba);
        Ekle(32, bdw.cI(), ref ba);
        Ekle(14, bdw.awD(), ref ba);
        Ekle(24, bdw.awD(), ref ba);
        Ekle(34, bdw.awD(), ref ba);
        Ekle(15, bdw.awd(), ref ba);
        Ekle(25, bdw.awd(), ref ba);
        Ekle(35, bdw.awd(), ref ba);
        Ekle(146, bdw.cI(), ref ba);
        Ekle(13, bdw.cI(), ref ba);
        Ekle(23, bdw.cI(), ref ba);
        Ekle(33, bdw.cI(), ref ba);
        Ekle(16, bdw.Ob(), ref ba);
        Ekle(26, bdw.cI(), ref ba);
        Ekle(36, bdw.cI(), ref ba);
        Ekle(17, bdw.cI(), ref ba);
        Ekle(27, bdw.Ob(), ref ba);
        Ekle(37, bdw.cI(), ref ba);
        Ekle(76, bdw.cI(), ref ba);
        Ekle(330, limitdegerleri, ref ba);
    }
}
