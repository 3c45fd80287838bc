/*
 * Converts a styled worksheet model into a list of Word body XML elements: an optional heading
 * paragraph, then one or two tables, each followed by a small spacer paragraph. Donustur scales
 * column widths to a fixed total and derives a font scale factor. It lets KutuyaSigdir
 * redistribute those widths in place, then indexes merged ranges and data-bar ranges by cell
 * before walking rows. Every emitted cell goes through HucreXml, which builds borders, fill and
 * alignment and writes text through RunXml, with Metin formatting values and Cubuk drawing bars.
 * Rows before the print-title start form their own table, and rows from that start through the
 * title end get an extra row-property marker in the second table.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using QuadeLin.Ortak;

namespace VeriRaporu.Rapor;

/// <summary>
/// StilliSayfa (Excel sayfa XML'i) → Word alttablo XML'ine dönüştürücü.
/// Tablo; orantılanmış hücre genişlikleriyle sayfa metin alanına sığdırılır,
/// yazdırma başlık satırları yinelenir; veri çubukları blok karakterlerle çizilir.
/// </summary>
public static class StilliSayfaWord
{
    /// <summary>Hücre yazı puntosunun kabul edilebilir alt sınırı.</summary>
    public const double EnKucukPunto = 6;
    /// <summary>Ölçek katsayısında kullanılan ortalama karakter genişliği çarpanı.</summary>
    private const double OrtalamaKarakterGenisligi = 0.19;

    /// <summary>
    /// Returns the elements in document order; the caller appends them as they are, so order
    /// matters.
    /// </summary>
    public static List<XElement> Donustur(StilliSayfa s, string baslik = "", bool sayfaSonu = false)
    {
        var j = new List<XElement>{};
        if (baslik.Length > 0)
            {
                XElement bP = DocxOgeleri.Paragraf(baslik, null, true, 9.5, false, aqa.ath.Ku(), false, 4);
                // When a heading exists, the page-break marker goes into the heading paragraph, so
                // the later check at the table only covers the headless case.
                if (sayfaSonu)
                    bP.Element(W + aqa.ath.H()).AddFirst(new XElement(W + aqa.ath.it()));  // sayfa sonu — tablodan önce
                j.Add(bP);
            }
            int sat = s.SonSatir, sut = s.SonSutun;
            // An empty sheet yields only the heading paragraph, or an empty list when there is no
            // heading.
            if (sat == 0 || sut == 0) return j;
            // sütun genişlikleri metin alanına orantılanır; toplam genişlik sığmazsa punto küçültülür
            var geniP = Enumerable.Range(1, sut).Select(q => s.Genislik.TryGetValue(q, out var g) ? g : 8.43).ToList();
            double geniP_sum = geniP.Sum();
            // Widths are spread over 9638 units in proportion to the sheet widths; e.g. 8.43, 8.43
            // and 16.86 (sum 33.72) become 2410, 2410 and 4819.
            var geniW = geniP.Select(q => (int)Math.Round(9638.0 * q / geniP_sum)).ToList();
            // The factor never exceeds 1, so narrow sheets keep their font size; a width sum of
            // 200 gives 200 × 0.19 = 38 and a factor of about 0.447.
            double j_katsayi = Math.Min(1, 16.998236331569665 / (geniP_sum * OrtalamaKarakterGenisligi));
            // geniW is changed in place here, before it feeds the grid and every cell width.
            KutuyaSigdir(s, geniW, j_katsayi);
            // birle maps a merge's top-left cell to its bottom-right corner, and ic maps every
            // other covered cell to its master cell and last column.
            var birle = new Dictionary<(int R, int Q), (int Satir2, int Sut2)>();
            var ic = new Dictionary<(int R, int Q), (int MasterSat, int MasterSut, int Sut2)>();
            foreach (var (r0, c0, r1, c1) in s.Birlesikler)
            {
                birle[(r0, c0)] = (r1, c1);
                for (int r = r0; r <= r1; r++)
                    for (int q = c0; q <= c1; q++)
                        if (r != r0 || q != c0)
                            ic[(r, q)] = (r0, c0, c1);
            }
            // Each cell in a bar's row range maps to that bar; on overlap, a later bar replaces an
            // earlier one.
            var cubuk = new Dictionary<(int R, int Q), VeriCubugu>();
            foreach (var cb in s.Cubuklar)
                for (int r = cb.Satir1; r <= cb.Satir2; r++)
                    cubuk[(r, cb.Sutun)] = cb;
            // yazdırma başlık satırlarından önceki satırlar ayrı tabloya; başlık satırları yinelenir
            int tekra = s.YazdirmaBasliklari?.Item1 ?? 1;
            // Example: titles (3, 4) on 20 rows give parts (1, 2, 0) and (3, 20, 4); a zero end
            // disables the row marker for that part.
            var parca = new List<(int, int, int)>();
            if (tekra > 1) parca.Add((1, tekra - 1, 0));
            parca.Add((tekra, sat, s.YazdirmaBasliklari?.Item2 ?? 0));
            foreach (var (a1, a2, enSon) in parca)
            {
                var tbl = new XElement(W + aqa.ath.jy(),
                    new XElement(W + aqa.ath.iP(),
                        new XElement(W + aqa.ath.ip(), new XAttribute(W + aqa.ath.iQ(), geniW.Sum()), new XAttribute(W + aqa.ath.k(), aqa.ath.Kc())),
                        new XElement(W + aqa.ath.KB(), new XAttribute(W + aqa.ath.k(), aqa.ath.Kb())),
                        new XElement(W + aqa.ath.KC(),
                            new XElement(W + aqa.ath.JE(), new XAttribute(W + aqa.ath.iQ(), 0), new XAttribute(W + aqa.ath.k(), aqa.ath.Kc())),
                            new XElement(W + aqa.ath.gZ(), new XAttribute(W + aqa.ath.iQ(), 25), new XAttribute(W + aqa.ath.k(), aqa.ath.Kc())),
                            new XElement(W + aqa.ath.iv(), new XAttribute(W + aqa.ath.iQ(), 0), new XAttribute(W + aqa.ath.k(), aqa.ath.Kc())),
                            new XElement(W + aqa.ath.iw(), new XAttribute(W + aqa.ath.iQ(), 25), new XAttribute(W + aqa.ath.k(), aqa.ath.Kc())))),
                        // sütun ızgarası
                        new XElement(W + aqa.ath.KD(), geniW.Select(q => new XElement(W + aqa.ath.Kd(), new XAttribute(W + aqa.ath.iQ(), q)))));
                // Tracks whether the part emitted any row; a part with no rows produces neither a
                // table nor a spacer.
                bool taniti = false;
                for (int r = a1; r <= a2; r++)
                {
                    // Missing or empty rows are skipped entirely rather than written as blank
                    // rows.
                    if (!s.Hucreler.TryGetValue(r, out var row) || row.Count == 0) continue;
                    taniti = true;
                    var tr = new XElement(W + aqa.ath.Iy());
                    var trP = new XElement(W + aqa.ath.kV());
                    double yuks = s.Yukseklik.TryGetValue(r, out var h) ? h : 15.0;
                    // The height factor is floored at 0.75, so rows shrink less than fonts; a
                    // default 15 at factor 0.5 becomes 15 × 0.75 × 20 = 225.
                    trP.Add(new XElement(W + aqa.ath.kv(),
                        new XAttribute(W + aqa.ath.C(), (int)Math.Round(yuks * Math.Max(j_katsayi, 0.75) * 20)),
                        new XAttribute(W + aqa.ath.kW(), aqa.ath.kw())));
                    if (enSon > 0 && r <= enSon)
                        trP.Add(new XElement(W + aqa.ath.kX()));
                    tr.Add(trP);
                    for (int q = 1; q <= sut; q++)
                    {
                        // A covered cell at the merge's first column lies in a lower row of the
                        // merge; it becomes one continuation cell spanning the merge's width, and
                        // the loop skips the rest of that width.
                        if (ic.TryGetValue((r, q), out var mst) && mst.MasterSut == q)
                        {
                            int gsut = mst.Sut2 - mst.MasterSut + 1;
                            tr.Add(HucreXml(s, r, q, gsut, geniW, j_katsayi, aqa.ath.gj(), null));
                            q += gsut - 1;
                            continue;
                        }
                        // All other covered cells are already included in a span emitted earlier
                        // in this row.
                        if (ic.ContainsKey((r, q))) continue;
                        int gspan = 1;
                        string vm = null;
                        // At a merge's top-left cell the span runs to the merge's last column, and
                        // the start marker is set only when the merge also covers later rows.
                        if (birle.TryGetValue((r, q), out var a))
                        {
                            gspan = a.Sut2 - q + 1;
                            if (a.Satir2 > r) vm = aqa.ath.gI();
                        }
                        // Bars are looked up only for cells that are not covered by a merge.
                        tr.Add(HucreXml(s, r, q, gspan, geniW, j_katsayi, vm, cubuk.TryGetValue((r, q), out var cb) ? cb : null));
                        q += gspan - 1;
                    }
                    tbl.Add(tr);
                }
                if (taniti)
                {
                    // başlıksız ilk tabloda sayfa sonu ilk paragrafa konur
                    if (sayfaSonu && !j.Any(x => x.Name == W + aqa.ath.jy()) && baslik.Length == 0)
                        tbl.Descendants(W + aqa.ath.H()).First().AddFirst(new XElement(W + aqa.ath.it()));
                    // Every emitted table is followed by a spacer paragraph, so the list then ends
                    // with a spacer.
                    j.Add(tbl);
                    j.Add(AraSatir());
                }
            }
        return j;
    }
    /// <summary>Sütun genişliklerini, hücrelerdeki en uzun sözcüğün kırılmadan sığacağı en az
    /// genişliğe göre yeniden dağıtır; dar sütunlar genişletilir, fazlası olanlardan alınır,
    /// toplam genişlik korunur.</summary>
    private static void KutuyaSigdir(StilliSayfa s, List<int> p, double j)
    {
        int s1 = p.Count;
        var bosluk = new double[s1];
        // Here ic holds only each merge's column count, keyed by its top-left cell.
        var ic = new Dictionary<(int R, int Q), int>();
        foreach (var (r0, c0, r1, c1) in s.Birlesikler)
            ic[(r0, c0)] = c1 - c0 + 1;
        var tavsiye = new List<(int R, int Span, double Nokta)>();
        foreach (var (r, hSat) in s.Hucreler)
            foreach (var (q, c) in hSat)
            {
                if (c.Deger == null || q > s1) continue;
                // The longest token is measured after splitting at spaces, newlines, slashes and
                // middle dots.
                int maxkel = Metin(c.Deger, c.Stil.Bicim).Split(' ', '\n', '/', '·').DefaultIfEmpty("").Max(t => t.Length);
                // Tokens over 16 characters are ignored and left to wrap, so one long word cannot
                // claim a whole column.
                if (maxkel == 0 || maxkel > 16) continue;
                double punt = Math.Max(EnKucukPunto, c.Stil.Boyut * j);
                // Example: a 10-character token at 9 pt needs 10 × 9 × 0.58 × 20 + 70 = 1114
                // units, or 1402 when bold.
                double kotu = maxkel * punt * (c.Stil.Kalin ? 0.74 : 0.58) * 20.0 + 70;
                int g = ic.TryGetValue((r, q), out var isp) ? isp : 1;
                // The column is stored zero-based, and the span is clipped so it cannot run past
                // the last column.
                tavsiye.Add((q - 1, Math.Min(g, s1 - q + 1), kotu));
            }
        // tek sütuna düşenler
        foreach (var (c, sp, k) in tavsiye.Where(x => x.Span == 1))
            bosluk[c] = Math.Max(bosluk[c], k);
        // birleşik hücreler eksik kalan genişliği kapladıkları sütunlara eşit paylaştırır
        foreach (var (c, sp, k) in tavsiye.Where(x => x.Span > 1))
        {
            // A merged cell counts what its columns already give, each the larger of its need and
            // its width; a shortfall is shared evenly. E.g. need 2600 over two 1000-wide columns
            // adds 300 to each.
            double okun = Enumerable.Range(c, sp).Sum(q => Math.Max(bosluk[q], p[q]));
            if (okun >= k) continue;
            double pay = (k - okun) / sp;
            for (int q = c; q < c + sp; q++) bosluk[q] = Math.Max(bosluk[q], p[q]) + pay;
        }
        // alan is the total shortfall, and fazla holds each column's surplus over its need;
        // without either, widths stay unchanged.
        double alan = Enumerable.Range(0, s1).Sum(q => Math.Max(0, bosluk[q] - p[q]));
        if (alan <= 0) return;
        var fazla = Enumerable.Range(0, s1).Select(q => Math.Max(0.0, p[q] - bosluk[q])).ToArray();
        double ea = fazla.Sum();
        if (ea <= 0) return;
        // At most 70% of the surplus is taken. With shortfall 1000 and surplus 1000, narrow
        // columns get 70% of their deficit and wide columns give up 700 in proportion to their
        // surplus.
        double kar = Math.Min(1, 0.7 * ea / alan);
        double gK = alan * kar;
        int ko = Enumerable.Sum(p);
        for (int q = 0; q < s1; q++)
        {
            // Ceiling on gains and floor on losses can move the total, so the original sum is kept
            // in ko.
            if (bosluk[q] > p[q])
                p[q] += (int)Math.Ceiling((bosluk[q] - p[q]) * kar);
            else
                p[q] -= (int)Math.Floor(gK * fazla[q] / ea);
        }
        // The rounding drift goes to the first widest column, so the grid total matches the table
        // width.
        p[p.IndexOf(p.Max())] += ko - Enumerable.Sum(p);
    }
    /// <summary>Tek hücrenin Word tablo hücresi XML'i.</summary>
    static XElement HucreXml(StilliSayfa sayfa, int r, int q, int gspan, List<int> geni, double j,
                             string vMerge, VeriCubugu cubuk)
    {
        // Cells without data, such as continuation cells, use a default 9-point style with middle
        // vertical alignment.
        sayfa.Hucreler.TryGetValue(r, out var row);
        var h = row?.TryGetValue(q, out var hc) == true ? hc : null;
        var st = h?.Stil ?? new Stil(false, 9, null, null, null, YHiza.Genel, DHiza.Orta, false, 0, null, false, aqa.ath.kx());
        int gen = 0;
        // The width is the sum of the spanned grid columns, stopping at the grid's end.
        for (int x = 0; x < gspan && q - 1 + x < geni.Count; x++) gen += geni[q - 1 + x];
        var tcPr = new XElement(W + aqa.ath.ko(), new XElement(W + aqa.ath.kP(), new XAttribute(W + aqa.ath.iQ(), gen), new XAttribute(W + aqa.ath.k(), aqa.ath.Kc())));
        if (gspan > 1) tcPr.Add(new XElement(W + aqa.ath.kY(), new XAttribute(W + aqa.ath.C(), gspan)));
        if (vMerge == aqa.ath.gI()) tcPr.Add(new XElement(W + aqa.ath.ky(), new XAttribute(W + aqa.ath.C(), aqa.ath.gI())));
        else if (vMerge == aqa.ath.gj()) tcPr.Add(new XElement(W + aqa.ath.ky()));
        // The right border comes from the last spanned cell when that cell exists, while the top,
        // left and bottom borders come from the first cell's style.
        var kenar = st.Kenar ?? Kenarlar.Yok;
        if (gspan > 1 && row != null && row.TryGetValue(q + gspan - 1, out var ksag))
            kenar = ksag.Stil.Kenar ?? kenar;
        var kAlt = st.Kenar ?? Kenarlar.Yok;
        tcPr.Add(new XElement(W + aqa.ath.kZ(),
            Bos(aqa.ath.JE(), kAlt.Ust), Bos(aqa.ath.gZ(), kAlt.Sol), Bos(aqa.ath.iv(), kAlt.Alt), Bos(aqa.ath.iw(), kenar.Sag)));
        if (st.Dolgu != null) tcPr.Add(new XElement(W + aqa.ath.kz(), new XAttribute(W + aqa.ath.C(), aqa.ath.LA()), new XAttribute(W + aqa.ath.b(), aqa.ath.Km()), new XAttribute(W + aqa.ath.La(), st.Dolgu)));
        // Rotation is written only for exactly 90 degrees; other angles are ignored.
        if (st.Dondur == 90) tcPr.Add(new XElement(W + aqa.ath.LB(), new XAttribute(W + aqa.ath.C(), aqa.ath.Lb())));
        tcPr.Add(new XElement(W + aqa.ath.LC(), new XAttribute(W + aqa.ath.C(),
            st.Dikey == DHiza.Ust ? aqa.ath.JE() : st.Dikey == DHiza.Alt ? aqa.ath.iv() : aqa.ath.j())));

        // This is the same font formula KutuyaSigdir used to estimate widths, so estimated and
        // written sizes agree.
        double punt = Math.Max(EnKucukPunto, st.Boyut * j);
        var pr = new XElement(W + aqa.ath.H(), new XElement(W + aqa.ath.I(),
            new XAttribute(W + aqa.ath.iu(), 0), new XAttribute(W + aqa.ath.i(), 0),
            new XAttribute(W + aqa.ath.Kl(), 240), new XAttribute(W + aqa.ath.KM(), aqa.ath.Km())));
        // For the general alignment, double and int values take the right-aligned value and
        // everything else the left-aligned one.
        string jc = st.Yatay == YHiza.Orta ? aqa.ath.j()
            : st.Yatay == YHiza.Sag ? aqa.ath.iw()
            : st.Yatay == YHiza.Sol ? aqa.ath.gZ()
            : (h?.Deger is double or int ? aqa.ath.iw() : aqa.ath.gZ());
        if (cubuk != null) jc = aqa.ath.gZ();
        pr.Add(new XElement(W + aqa.ath.J(), new XAttribute(W + aqa.ath.C(), jc)));
        var hP = new XElement(W + aqa.ath.K(), pr);
        // Continuation cells and cells without a value get only the empty paragraph.
        if (vMerge != aqa.ath.gj() && h?.Deger != null)
        {
            // A bar is drawn only for numeric values; other values fall back to plain text. The
            // bar run uses the bar's color and is never bold.
            if (cubuk != null && Sayi(h.Deger) is double vv)
            {
                hP.Add(RunXml(Cubuk(vv, cubuk.En, cubuk.EnCok), st
                    with {
                        Renk = cubuk.Renk,
                        Kalin = false,
                    }, punt));
                if (cubuk.DegerGoster)
                    hP.Add(RunXml(aqa.ath.aM() + Metin(h.Deger, st.Bicim), st, punt));
            }
            else
                hP.Add(RunXml(Metin(h.Deger, st.Bicim), st, punt));
        }

        return new XElement(W + aqa.ath.kO(), tcPr, hP);
    }
    /// <summary>Tablodan sonra konan küçük aralık paragrafı.</summary>
    static XElement AraSatir()
    {
        // The spacer paragraph has zero before and after spacing, a line value of 20 and a size
        // value of 2 on its run properties.
        return new XElement(W + aqa.ath.K(),
            new XElement(W + aqa.ath.H(),
                new XElement(W + aqa.ath.I(), new XAttribute(W + aqa.ath.iu(), 0), new XAttribute(W + aqa.ath.i(), 0),
                    new XAttribute(W + aqa.ath.Kl(), 20), new XAttribute(W + aqa.ath.KM(), aqa.ath.Lc())),
                new XElement(W + aqa.ath.A(), new XElement(W + aqa.ath.c(), new XAttribute(W + aqa.ath.C(), 2)))));
    }
    private static readonly XNamespace W = DocxOgeleri.W;
    private static readonly CultureInfo Degismez = CultureInfo.InvariantCulture;

    /// <summary>Excel'in veri çubuğu gösteriminin Word yazı karşılığı:
    /// değer, en az–en çok aralığındaki oranına göre blok karakterlerle çizilir.</summary>
    public static string Cubuk(double v, double en, double enCok)
    {
        // A zero or inverted range returns before any ratio is computed.
        if (enCok <= en) return aqa.ath.E();
        // The bar has 48 steps: six full blocks in eighths. E.g. 7 in 0–10 gives 33.6, rounded to
        // 34, so four full blocks and remainder 2 picks the partial character at index 2.
        int az = (int)Math.Round(Math.Clamp((v - en) / (enCok - en), 0, 1) * 6 * 8);
        int tam = az / 8, kap = az % 8;
        return new string('█', tam) + (kap > 0 ? aqa.ath.LD()[kap].ToString() : aqa.ath.E());
    }
    /// <summary>
    /// Only these four types count as numbers; everything else yields null and is handled as text.
    /// </summary>
    private static double? Sayi(object v) => v switch
    {
        double d => d,
        int i => i,
        float f => f,
        long l => l,
        _ => null,
    };
    /// <summary>
    /// Numbers use the given format, or a default when it is null or empty. Other values go through
    /// Convert.ToString; both use the shared culture.
    /// </summary>
    public static string Metin(object v, string bicim)
    {
        if (Sayi(v) is double d)
        {
            string g = string.IsNullOrEmpty(bicim) ? aqa.ath.eb() : bicim;
            return d.ToString(g, QuadeLin.Ortak.OrtakDil.Kultur);
        }
        return Convert.ToString(v, QuadeLin.Ortak.OrtakDil.Kultur) ?? aqa.ath.E();
    }
    /// <summary>
    /// The font name is set on three attributes. The size is written twice in half-points, so 9 pt
    /// becomes "18".
    /// </summary>
    private static XElement RunXml(string metin, Stil st, double punt)
    {
        var pr = new XElement(W + aqa.ath.A());
        string f = st.Yazi;
        pr.Add(new XElement(W + aqa.ath.KH(), new XAttribute(W + aqa.ath.Kh(), f), new XAttribute(W + aqa.ath.Ki(), f), new XAttribute(W + aqa.ath.KJ(), f)));
        if (st.Kalin) pr.Add(new XElement(W + aqa.ath.a()));
        if (st.Italik) pr.Add(new XElement(W + aqa.ath.B()));
        if (st.Renk != null) pr.Add(new XElement(W + aqa.ath.b(), new XAttribute(W + aqa.ath.C(), st.Renk)));
        string so = ((int)Math.Round(punt * 2)).ToString(Degismez);
        pr.Add(new XElement(W + aqa.ath.c(), new XAttribute(W + aqa.ath.C(), so)),
               new XElement(W + aqa.ath.D(), new XAttribute(W + aqa.ath.C(), so)));
        var r = new XElement(W + aqa.ath.d(), pr);
        // Each newline-separated line becomes its own text element, with a break element between
        // lines.
        var satirlar = metin.Replace(aqa.ath.e(), aqa.ath.E()).Split('\n');
        for (int k = 0; k < satirlar.Length; k++)
        {
            if (k > 0) r.Add(new XElement(W + aqa.ath.F()));
            r.Add(new XElement(W + aqa.ath.f(), new XAttribute(XNamespace.Xml + aqa.ath.G(), aqa.ath.g()), satirlar[k]));
        }
        return r;
    }
    /// <summary>
    /// An absent line gets a single-attribute element; others get size 4, 8 or 12 by thickness,
    /// with a separate color for thin lines.
    /// </summary>
    private static XElement Bos(string ad, KenarCizgi kiz)
    {
        if (kiz == KenarCizgi.Yok) return new XElement(W + ad, new XAttribute(W + aqa.ath.C(), aqa.ath.kp()));
        return new XElement(W + ad, new XAttribute(W + aqa.ath.C(), aqa.ath.l()), new XAttribute(W + aqa.ath.c(), kiz == KenarCizgi.Ince ? 4 : kiz == KenarCizgi.Orta ? 8 : 12),
            new XAttribute(W + aqa.ath.G(), 0), new XAttribute(W + aqa.ath.b(), kiz == KenarCizgi.Ince ? aqa.ath.Ld() : aqa.ath.iW()));
    }
}
