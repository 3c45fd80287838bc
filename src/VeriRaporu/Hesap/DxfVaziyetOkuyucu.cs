/*
 * Parses an ASCII DXF drawing into points, texts, line segments and enclosed areas, and matches a
 * list of names against point names and texts. Oku decodes the file bytes and passes the text to
 * OkuMetin, which pairs lines into group code/value tuples, reads INSUNITS, and then walks only
 * the ENTITIES section one entity at a time. Lines and polylines feed a shared bounding box and a
 * list of pending segments through the local functions SinirGuncelle and PolyEkle. Unnamed point
 * candidates are named afterwards from the nearest text, because the distance tolerance needs the
 * final bounding box. Closed polylines become areas directly, and the pending segments are then
 * joined into loops to derive further areas; SondajlariEsle works on the finished result.
 */
using System.Globalization;
using System.Text.RegularExpressions;

namespace VeriRaporu.Hesap;

/// <summary>
/// AutoCAD DXF (ASCII) vaziyet okuyucu.
///
/// Dosya grup kodu / değer çiftleri olarak okunur. Çıkarılanlar:
///   - POINT / CIRCLE / INSERT → nokta (adı yoksa en yakın yazının metni),
///   - TEXT / MTEXT            → yazı,
///   - LINE / LWPOLYLINE / POLYLINE → çizgiler; kapalı çokgenler ve kapalı
///     döngü oluşturan serbest çizgiler → alan.
/// </summary>
public static class DxfVaziyetOkuyucu
{
    /// <summary>
    /// The whole file is read into memory before it is decoded.
    /// </summary>
    public static DxfVaziyetSonucu Oku(string yol)
        => OkuMetin(DecodeDxfBytes(File.ReadAllBytes(yol)));

    /// <summary>
    /// DXF ham baytlarını metne çevirir. Önce katı UTF-8 dener; geçersiz
    /// bayt varsa Windows-1254 (Türkçe) kodlamasına düşer.
    /// </summary>
    private static string DecodeDxfBytes(byte[] d)
    {
        // Strict decoding makes any invalid UTF-8 sequence throw, and that exception triggers the
        // fallback; a lenient decoder would silently substitute replacement characters instead.
        try
        {
            return new System.Text.UTF8Encoding(encoderShouldEmitUTF8Identifier: false, throwOnInvalidBytes: true).GetString(d);
        }
        catch (System.Text.DecoderFallbackException)
        {
            // Code page 1254 is only available after the code pages provider is registered, and
            // the registration runs again on each fallback call.
            System.Text.Encoding.RegisterProvider(System.Text.CodePagesEncodingProvider.Instance);
            return System.Text.Encoding.GetEncoding(1254).GetString(d);
        }
    }

    /// <summary>
    /// Yazı metnindeki kaçış dizilerini temizler ve baştaki/sondaki
    /// boşlukları kırpar.
    /// </summary>
    internal static string MetniSadelestir(string d)
    {
        d = Regex.Replace(d, @"\^[iI][oO]", "");
        d = d.Replace("^c", "^");
        // Order matters: "^c" first becomes a bare caret, so "^cJ" turns into "^J" and is then
        // removed. "^J" and "^M" are dropped, and "^I" becomes a caret.
        d = d.Replace("^J", "").Replace("^M", "").Replace("^I", "^");
        return d.Trim();
    }

    /// <summary>Adı büyük harfe çevirir, yalnız harf ve rakamları bırakır.</summary>
    private static string AdNormalizeEt(string d)
        => new string(d.ToUpperInvariant().Where(char.IsLetterOrDigit).ToArray());

    /// <summary>
    /// Sondaj adlarını vaziyetteki konumlarla eşler: önce noktalar, sonra
    /// yazılar aranır; bulunamayan adlar ayrı listede döner.
    /// </summary>
    public static (List<(string Ad, double X, double Y)> Eslendi, List<string> EslenmediAdlari)
        SondajlariEsle(IEnumerable<string> sondajAdlari, DxfVaziyetSonucu s)
    {
        var eslendi = new List<(string Ad, double X, double Y)>();
        var eslenmedi = new List<string>();
        // Each name is looked up independently, so two names can resolve to the same point or
        // text, and the first match in list order wins.
        foreach (var ad in sondajAdlari)
        {
            var adRaw = ad;
            // Points are checked before texts, and a point's name may itself have been taken from
            // a nearby text in OkuMetin.
            var nokta = s.Noktalar.FirstOrDefault(q => AdlaraEslestir(q.Ad, adRaw));
            if (nokta is not null) { eslendi.Add((adRaw, nokta.X, nokta.Y)); continue; }
            var yazi = s.Yazilar.FirstOrDefault(q => AdlaraEslestir(q.Metin, adRaw));
            if (yazi is not null) eslendi.Add((adRaw, yazi.X, yazi.Y)); else eslenmedi.Add(adRaw);
        }
        return (eslendi, eslenmedi);
    }

    /// <summary>
    /// Normalize edilmiş adın metinde harf/rakam sınırlarıyla geçip
    /// geçmediğine bakar (büyük/küçük harf duyarsız). Boş ad ya da boş
    /// metin hiçbir şeyle eşleşmez.
    /// </summary>
    internal static bool AdlaraEslestir(string metin, string ad)
    {
        // Only the name is normalized, and the text is searched as written. The name "SK-1"
        // becomes "SK1", which matches the text "SK1 A" but not the text "SK-1".
        var norm = AdNormalizeEt(ad);
        if (norm.Length == 0 || string.IsNullOrWhiteSpace(metin)) return false;
        // The lookarounds reject a letter or digit directly before or after the name, so "SK1"
        // does not match inside "ASK1" or "SK12". With IgnoreCase they cover upper-case ASCII as
        // well, but letters outside a-z still count as boundaries.
        var pat = @"(?<![a-z0-9])" + string.Join("", norm.Select(c => Regex.Escape(c.ToString()))) + @"(?![a-z0-9])";
        return Regex.IsMatch(metin, pat, RegexOptions.IgnoreCase);
    }

    /// <summary>
    /// Grup kodu değerini değişmez kültürle sayıya çevirir; okunamazsa NaN döner.
    /// </summary>
    internal static double ParseDouble(string d)
    {
        // NumberStyles.Float accepts surrounding whitespace, a sign, a decimal point and an
        // exponent, but not thousands separators. A missing value passed in as an empty string
        // also yields NaN, and callers test for NaN.
        if (!double.TryParse(d, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var v))
            return double.NaN;
        return v;
    }

    /// <summary>
    /// Ham DXF metnini yapısal vaziyet verisine çevirir.
    /// </summary>
    public static DxfVaziyetSonucu OkuMetin(string metin)
    {
        var sonuc = new DxfVaziyetSonucu();

        // DXF = çift satırlar: grup kodu, sonra değer.
        var satirlar = metin.Replace("\r\n", "\n").Replace('\r', '\n').Split('\n');
        var cift = new List<(int Kod, string Deger)>(satirlar.Length / 2);
        for (var i = 0; i + 1 < satirlar.Length; i += 2)
        {
            // One non-integer code line aborts the whole parse and returns immediately with only
            // this warning added, because every later pair would be misaligned.
            if (!int.TryParse(satirlar[i].Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out var kod))
            { sonuc.Uyarilar.Add("Grup kodu okunamadı."); return sonuc; }
            cift.Add((kod, satirlar[i + 1].Trim()));
        }

        // Ölçüm birimi (INSUNITS).
        for (var i = 0; i + 1 < cift.Count; i++)
            if (cift[i].Kod == 9 && cift[i].Deger == "$INSUNITS" && cift[i + 1].Kod == 70
                && int.TryParse(cift[i + 1].Deger, out var k)) { sonuc.InsUnits = k; break; }

        // ENTITIES bölümünü bul.
        int entStart = -1, entEnd = cift.Count;
        // The scan starts two pairs after the first SECTION/ENTITIES pair. If no ENDSEC follows,
        // entEnd stays at the end of the list.
        for (var i = 0; i + 1 < cift.Count; i++)
            if (cift[i].Kod == 0 && cift[i].Deger == "SECTION" && cift[i + 1].Kod == 2 && cift[i + 1].Deger == "ENTITIES")
            { entStart = i + 2; break; }
        if (entStart < 0) { sonuc.Uyarilar.Add("ENTITIES bolumu bulunamadi."); return sonuc; }
        for (var i = entStart; i < cift.Count; i++)
            if (cift[i].Kod == 0 && cift[i].Deger == "ENDSEC") { entEnd = i; break; }

        // poligonlar holds closed polylines, and cizgiBekleyenler holds segments that may still
        // join into loops. noktaAdaylari delays point naming until the bounding box is final.
        var poligonlar = new List<(string Katman, string Vasif, List<(double X, double Y)> Noktalar)>();
        var cizgiBekleyenler = new List<(string Katman, (double, double) P1, (double, double) P2)>();
        var yayVar = false;
        var noktaAdaylari = new List<(string Katman, string Tip, double X, double Y, string Ad)>();

        var idx = entStart;
        while (idx < entEnd)
        {
            // Pairs that do not start an entity (code 0) are skipped one by one. Each entity spans
            // from its code 0 up to the next code 0.
            if (cift[idx].Kod != 0) { idx++; continue; }
            var tip = cift[idx].Deger;
            var start = idx + 1;
            var end = start;
            while (end < entEnd && cift[end].Kod != 0) end++;
            var e = cift.GetRange(start, end - start);
            // FirstOrDefault on a tuple list returns (0, null) when the code is absent, so a
            // missing layer becomes an empty string rather than null.
            var katman = e.FirstOrDefault(q => q.Kod == 8).Deger ?? "";

            switch (tip)
            {
                case "LINE":
                {
                    // A missing coordinate reaches ParseDouble as an empty string and becomes NaN.
                    // One NaN makes the sum NaN, which rejects the line, and zero-length lines are
                    // rejected too.
                    var p1x = ParseDouble(e.FirstOrDefault(q => q.Kod == 10).Deger ?? "");
                    var p1y = ParseDouble(e.FirstOrDefault(q => q.Kod == 20).Deger ?? "");
                    var p2x = ParseDouble(e.FirstOrDefault(q => q.Kod == 11).Deger ?? "");
                    var p2y = ParseDouble(e.FirstOrDefault(q => q.Kod == 21).Deger ?? "");
                    if (!double.IsNaN(p1x + p1y + p2x + p2y) && !Cakisiyor((p1x, p1y), (p2x, p2y)))
                    {
                        // Only lines and polylines extend the bounding box; points and texts do
                        // not. Both tolerances computed later therefore depend on line geometry
                        // alone.
                        SinirGuncelle((p1x, p1y));
                        SinirGuncelle((p2x, p2y));
                        sonuc.Cizgiler.Add(((p1x, p1y), (p2x, p2y)));
                        cizgiBekleyenler.Add((katman, (p1x, p1y), (p2x, p2y)));
                    }
                    break; // idx = end; aşağıda otomatik
                }
                case "LWPOLYLINE":
                {
                    // Only the first code 70 is used as the flag word, and its bit 1 marks the
                    // polyline as closed.
                    var bayrak = e.Where(q => q.Kod == 70).Select(q => (int)ParseDouble(q.Deger)).FirstOrDefault();
                    var blupt = new List<(double X, double Y)>();
                    var inclyOrt = null as double?;
                    // Each vertex arrives as a code 10 followed by a code 20. The pending X is
                    // held until its Y arrives, so a 20 without a preceding 10 is dropped, and
                    // vertices with unreadable coordinates are removed afterwards.
                    foreach (var kv in e)
                    {
                        switch (kv.Kod)
                        {
                            case 10: inclyOrt = ParseDouble(kv.Deger); break;
                            case 20 when inclyOrt is { } x:
                                blupt.Add((x, ParseDouble(kv.Deger))); inclyOrt = null; break;
                            // A nonzero bulge only raises the warning flag; the vertices are still
                            // joined by a straight edge.
                            case 42 when Math.Abs(ParseDouble(kv.Deger)) > 1e-9: yayVar = true; break;
                        }
                    }
                    blupt.RemoveAll(q => double.IsNaN(q.X) || double.IsNaN(q.Y));
                    PolyEkle(katman, "", blupt, (bayrak & 1) == 1);
                    break;
                }
                case "POLYLINE":
                {
                    var bayrak = e.Where(q => q.Kod == 70).Select(q => (int)ParseDouble(q.Deger)).FirstOrDefault();
                    var blupt = new List<(double X, double Y)>();
                    // POLYLINE vertices are separate VERTEX entities after the header, so scanning
                    // continues from the header's end until SEQEND. idx then jumps past SEQEND, so
                    // the main loop does not visit those vertices again.
                    var j = end;
                    while (j < entEnd)
                    {
                        if (cift[j].Kod == 0 && cift[j].Deger == "SEQEND") { j++; break; }
                        if (cift[j].Kod == 0 && cift[j].Deger == "VERTEX")
                        {
                            var vs = j + 1; var ve = vs;
                            while (ve < entEnd && cift[ve].Kod != 0) ve++;
                            var v = cift.GetRange(vs, ve - vs);
                            var xs = v.FirstOrDefault(q => q.Kod == 10).Deger;
                            var ys = v.FirstOrDefault(q => q.Kod == 20).Deger;
                            // A vertex missing either coordinate is skipped, and one with an
                            // unreadable coordinate becomes NaN and is removed below.
                            if (xs != null && ys != null)
                                blupt.Add((ParseDouble(xs), ParseDouble(ys)));
                            if (v.Any(q => q.Kod == 42 && Math.Abs(ParseDouble(q.Deger)) > 1e-9)) yayVar = true;
                            j = ve;
                        }
                        else j++;
                    }
                    blupt.RemoveAll(q => double.IsNaN(q.X) || double.IsNaN(q.Y));
                    PolyEkle(katman, "", blupt, (bayrak & 1) == 1);
                    idx = j;
                    continue;
                }
                case "POINT":
                case "CIRCLE":
                {
                    var xs = e.FirstOrDefault(q => q.Kod == 10).Deger;
                    var ys = e.FirstOrDefault(q => q.Kod == 20).Deger;
                    // POINT and CIRCLE both add their code 10/20 location, which for a circle is
                    // its centre, as an unnamed candidate.
                    if (xs != null && ys != null)
                    {
                        var nx = ParseDouble(xs);
                        var ny = ParseDouble(ys);
                        if (!double.IsNaN(nx) && !double.IsNaN(ny))
                            noktaAdaylari.Add((katman, tip, nx, ny, ""));
                    }
                    break;
                }
                case "TEXT":
                case "MTEXT":
                {
                    var xs = e.FirstOrDefault(q => q.Kod == 10).Deger;
                    var ys = e.FirstOrDefault(q => q.Kod == 20).Deger;
                    // Texts without an insertion point are ignored. Code 3 chunks are joined first
                    // and the code 1 value is appended last, so 3 "AB", 3 "CD", 1 "E" gives
                    // "ABCDE". A missing code 1 appends nothing, because concatenating null adds
                    // an empty string.
                    if (xs is null || ys is null) break;
                    // 3 = ek metin parçaları, 1 = metin.
                    var metinAl = string.Concat(e.Where(q => q.Kod == 3).Select(q => q.Deger))
                                  + e.FirstOrDefault(q => q.Kod == 1).Deger;
                    var nx = ParseDouble(xs);
                    var ny = ParseDouble(ys);
                    if (!double.IsNaN(nx) && !double.IsNaN(ny))
                        sonuc.Yazilar.Add(new DxfYazi(katman, nx, ny, MetniSadelestir(metinAl)));
                    break;
                }
                case "INSERT":
                {
                    var xs = e.FirstOrDefault(q => q.Kod == 10).Deger;
                    var ys = e.FirstOrDefault(q => q.Kod == 20).Deger;
                    var blokAdi = e.FirstOrDefault(q => q.Kod == 2).Deger ?? "";
                    // When code 66 equals 1, ATTRIB entities follow the INSERT. Otherwise the name
                    // stays empty, and any following entities go back to the main loop.
                    var nitelikVar = e.Any(q => q.Kod == 66 && q.Deger.Trim() == "1");
                    var ad = "";
                    var j = end;
                    if (nitelikVar)
                    {
                        // Nitelikler (ATTRIB) SEQEND'e kadar sürer; ilk dolu değer ad olur.
                        while (j < entEnd && !(cift[j].Kod == 0 && cift[j].Deger == "SEQEND"))
                        {
                            if (cift[j].Kod == 0 && cift[j].Deger == "ATTRIB")
                            {
                                var vs = j + 1; var ve = vs;
                                while (ve < entEnd && cift[ve].Kod != 0) ve++;
                                var deger = cift.GetRange(vs, ve - vs).FirstOrDefault(q => q.Kod == 1).Deger;
                                // Only the first non-blank attribute value becomes the name; later
                                // attributes are still consumed but ignored.
                                if (string.IsNullOrWhiteSpace(ad) && !string.IsNullOrWhiteSpace(deger))
                                    ad = deger.Trim();
                                j = ve;
                            }
                            else j++;
                        }
                        // Steps past SEQEND itself; if SEQEND was never found, j already equals
                        // entEnd.
                        if (j < entEnd) j++;
                    }
                    if (xs != null && ys != null && !double.IsNaN(ParseDouble(xs)) && !double.IsNaN(ParseDouble(ys)))
                        noktaAdaylari.Add((katman, "INSERT:" + blokAdi, ParseDouble(xs), ParseDouble(ys), ad));
                    idx = j;
                    continue;
                }
            }

            // Every entity type not handled above resumes at the next code 0, and so do the cases
            // that ended with break.
            idx = end;
        }

        // Adı olmayan noktaya en yakın yazının metni ad olarak atanır.
        // Tolerans aşıldığında ad BOŞ kalır (yanlış noktaya tutturma
        // yerine boş bırakma). Tolerans: çizim köşegeninin %3'ü.
        {
            // With no horizontal extent the diagonal is 0, and so is tol. For example, bounds of
            // 0..300 by 0..400 give a diagonal of 500 and a tol of 15.
            var bboyut = sonuc.MaxX > sonuc.MinX
                ? Math.Sqrt(Math.Pow(sonuc.MaxX - sonuc.MinX, 2) + Math.Pow(sonuc.MaxY - sonuc.MinY, 2))
                : 0.0;
            var tol = bboyut * 0.03;
            foreach (var aday in noktaAdaylari)
            {
                var ad = aday.Ad;
                if (string.IsNullOrWhiteSpace(ad) && sonuc.Yazilar.Count > 0)
                {
                    var en = sonuc.Yazilar
                        .Where(t => !string.IsNullOrWhiteSpace(t.Metin))
                        .Select(t => (Y: t, D: Math.Sqrt((t.X - aday.X) * (t.X - aday.X) + (t.Y - aday.Y) * (t.Y - aday.Y))))
                        .OrderBy(t => t.D)
                        .FirstOrDefault();
                    // When tol is 0, the nearest text is accepted at any distance; otherwise it
                    // must lie within tol. A default tuple with a null Y means no non-blank text
                    // exists. One text can name several points.
                    if (en.Y is not null && (tol <= 0 || en.D <= tol))
                        ad = en.Y.Metin;
                }
                sonuc.Noktalar.Add(new DxfNokta(aday.Katman, aday.Tip, aday.X, aday.Y, ad));
            }
        }

        if (yayVar)
            sonuc.Uyarilar.Add("Yay (bulge) iceren cizgiler duz kenar olarak alindi.");

        var alanNo = 0;
        // Closed polylines are numbered first, and the numbering continues through the
        // loop-derived areas; only areas that pass the size test take a number.
        foreach (var (katman, vasif, noktalar) in poligonlar)
        {
            var alan = Alan(noktalar);
            // Areas of 1e-9 or less, such as polygons with collinear vertices, are dropped without
            // a warning.
            if (alan <= 1e-9) continue;
            sonuc.Alanlar.Add(new DxfAlan(++alanNo, katman, vasif, noktalar, alan));
        }

        // Serbest çizgilerden kapalı döngü arayarak alan türetimi.
        if (cizgiBekleyenler.Count >= 3 && sonuc.MaxX > sonuc.MinX)
        {
            // Uç noktalar tolerans içinde aynı sayılır: çizim köşegeninin
            // milyonda biri, en az 1e-9.
            var bboyut = Math.Sqrt(Math.Pow(sonuc.MaxX - sonuc.MinX, 2) +
                                   Math.Pow(sonuc.MaxY - sonuc.MinY, 2));
            // For example, a diagonal of 500 gives a tolN of 0.0005, and endpoints closer than
            // that on both axes share one node.
            var tolN = Math.Max(1e-9, bboyut * 1e-6);
            var noktaEsle = new List<(double X, double Y)>();
            // NN returns the first stored point within tolN on both axes, or else appends p. The
            // search is linear, so the node a point snaps to depends on input order.
            int NN((double X, double Y) p)
            {
                for (var ix = 0; ix < noktaEsle.Count; ix++)
                {
                    if (Math.Abs(noktaEsle[ix].X - p.X) <= tolN
                        && Math.Abs(noktaEsle[ix].Y - p.Y) <= tolN)
                        return ix;
                }
                noktaEsle.Add(p);
                return noktaEsle.Count - 1;
            }
            // Segments whose two ends snap to the same node are removed, because they cannot form
            // part of a loop.
            var kenarlar = cizgiBekleyenler
                .Select(b => (Katman: b.Katman, P1: NN(b.P1), P2: NN(b.P2)))
                .Where(k => k.P1 != k.P2).ToList();

            // Graf komşuluğu: nokta indeksi → (kenar indeksi, komşu nokta).
            var komsu = new Dictionary<int, List<(int Idx, int N)>>();
            for (var ix = 0; ix < kenarlar.Count; ix++)
            {
                var k = kenarlar[ix];
                if (!komsu.TryGetValue(k.P1, out var l1)) komsu[k.P1] = l1 = new();
                if (!komsu.TryGetValue(k.P2, out var l2)) komsu[k.P2] = l2 = new();
                l1.Add((ix, k.P2));
                l2.Add((ix, k.P1));
            }

            // BFS ile bağlı bileşenler; her düğümü iki komşulu bileşen
            // tek döngü olarak izlenir.
            var bakilan = new HashSet<int>();
            // Start nodes are taken in ascending order, so areas are produced in a deterministic
            // order.
            foreach (var baslangic in komsu.Keys.OrderBy(k => k))
            {
                if (bakilan.Contains(baslangic)) continue;
                var komponent = new List<int>();
                var kuyruk = new Queue<int>();
                kuyruk.Enqueue(baslangic);
                bakilan.Add(baslangic);
                while (kuyruk.Count > 0)
                {
                    var h = kuyruk.Dequeue();
                    komponent.Add(h);
                    foreach (var (_, n) in komsu[h])
                    {
                        if (bakilan.Add(n)) kuyruk.Enqueue(n);
                    }
                }
                // A component qualifies only as a single simple cycle: it needs at least three
                // nodes, each of degree exactly two. A branch, a dangling end or a doubled edge
                // disqualifies the whole component.
                if (komponent.Count < 3) continue;
                if (komponent.Any(dugum => komsu[dugum].Count != 2))
                    continue;

                var sira = new List<int> { komponent[0] };
                var onceki = -1;
                var mevcut = komponent[0];
                while (true)
                {
                    // The walk always takes the neighbour that is not the node just left. On the
                    // first step onceki is -1, so the first listed neighbour sets the direction.
                    // The size guard ends a walk that never returns to the start.
                    var sonraki = komsu[mevcut].First(l => l.N != onceki).N;
                    if (sonraki == komponent[0] || sira.Count > komponent.Count) break;
                    sira.Add(sonraki);
                    onceki = mevcut;
                    mevcut = sonraki;
                }

                // A walk that closed early leaves sira shorter than the component, and that
                // component is skipped.
                if (sira.Count != komponent.Count) continue;
                var polyYolu = sira.Select(i => noktaEsle[i]).ToList();
                // The layer comes from the first edge touching the start node, even when the
                // loop's edges lie on different layers.
                var katman = kenarlar.First(k => k.P1 == sira[0] || k.P2 == sira[0]).Katman;
                var alan = Alan(polyYolu);
                if (alan <= 1e-9) continue;
                sonuc.Alanlar.Add(new DxfAlan(++alanNo,
                    katman, "PLN1", polyYolu, alan));
            }
        }

        // This warning is also added when the drawing has entities but none of them enclose an
        // area.
        if (sonuc.Alanlar.Count == 0) sonuc.Uyarilar.Add("Alanlar kaydedilemedi.");
        return sonuc;

        void SinirGuncelle((double X, double Y) p)
        {
            sonuc.MinX = Math.Min(sonuc.MinX, p.X);
            sonuc.MaxX = Math.Max(sonuc.MaxX, p.X);
            sonuc.MinY = Math.Min(sonuc.MinY, p.Y);
            sonuc.MaxY = Math.Max(sonuc.MaxY, p.Y);
        }

        // Fewer than two points contribute nothing, not even to the bounds. A last point that
        // coincides with the first is dropped and the polyline is treated as closed, so a
        // five-point ring that repeats its start becomes a four-vertex polygon. A closed polyline
        // with three or more vertices gets a closing edge and is stored as a polygon, sharing the
        // list p. Anything else, including a closed flag with only two vertices, goes on as
        // pending segments.
        void PolyEkle(string polyKatman, string polyVasif, List<(double X, double Y)> p, bool kapali)
        {
            if (p.Count < 2) return;
            foreach (var nokta in p) SinirGuncelle(nokta);
            // Son nokta ilkiyle çakışıyorsa çizgi kapalı sayılır.
            if (p.Count >= 2 && Cakisiyor(p[0], p[p.Count - 1]))
            {
                p.RemoveAt(p.Count - 1);
                kapali = true;
            }
            for (var i = 0; i + 1 < p.Count; i++)
                sonuc.Cizgiler.Add((p[i], p[i + 1]));
            if (kapali && p.Count >= 3)
            {
                sonuc.Cizgiler.Add((p[p.Count - 1], p[0]));
                poligonlar.Add((polyKatman, polyVasif, p));
                return;
            }
            for (var i = 0; i + 1 < p.Count; i++)
                cizgiBekleyenler.Add((polyKatman, p[i], p[i + 1]));
        }
    }

    /// <summary>İki nokta hem X hem Y'de 1e-9'dan yakınsa çakışık sayılır.</summary>
    private static bool Cakisiyor((double X, double Y) a, (double X, double Y) b)
        => Math.Abs(a.X - b.X) < 1e-9 && Math.Abs(a.Y - b.Y) < 1e-9;

    /// <summary>Çokgen alanı (shoelace formülü).</summary>
    public static double Alan(IReadOnlyList<(double X, double Y)> p)
    {
        // Fewer than three vertices enclose nothing. The absolute value makes the result
        // independent of winding: (0,0),(2,0),(2,2),(0,2) sums 0+4+4+0 = 8, which gives 4.
        if (p.Count < 3) return 0;
        double s = 0;
        for (var i = 0; i < p.Count; i++)
        {
            var (x1, y1) = p[i];
            // The modulo wraps the last vertex back to the first, so the list need not repeat its
            // starting vertex.
            var (x2, y2) = p[(i + 1) % p.Count];
            s += x1 * y2 - x2 * y1;
        }
        return Math.Abs(s) / 2.0;
    }
}
