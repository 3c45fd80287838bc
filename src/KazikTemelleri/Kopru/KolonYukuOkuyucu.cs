/*
 * Turns a column-load table into a list of load records, read from either a zip-based spreadsheet
 * workbook (its XML parts are parsed directly) or a delimited text file. Oku picks the reader by
 * file extension, and both readers return rows as lists of cell strings. Ayristir then finds the
 * header row and maps columns by header aliases. It converts values with unit factors taken from
 * the header text and keeps one row per name and combination. ToplaYapiYuku can then sum those
 * records into a single load at a reference point. Every problem or summary is reported as text in
 * Notlar, and only a full parse sets Hesaplandi.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Xml.Linq;

namespace KazikTemelleri.Kopru;

public static class KolonYukuOkuyucu
{
    /// <summary>
    /// Fixed XML namespaces shared by every reader below: Ss qualifies workbook, sheet and
    /// shared-string elements, Xdr the relationship elements, and X14 the sheet's relationship-id
    /// attribute.
    /// </summary>
    private static readonly XNamespace Xdr = baa.bdw.YB();
    private static readonly XNamespace Ss = baa.bdw.YA();
    private static readonly XNamespace X14 = baa.bdw.Ya();

    /// <summary>
    /// Never throws for a missing file or a read or parse error. It returns a result carrying only
    /// a note instead, so callers must check Hesaplandi rather than rely on exceptions.
    /// </summary>
    public static KolonYukuSonucu Oku(string yol, string? kombinasyon = null)
    {
        var s = new KolonYukuSonucu();
        if (!File.Exists(yol))
        {
            s.Notlar.Add(QuadeLin.Ortak.OrtakDil.K(baa.bdw.Xp(), yol));
            return s;
        }
        try
        {
            var satirlar = yol.EndsWith(baa.bdw.XQ(), StringComparison.OrdinalIgnoreCase)
                ? XlsxOku(yol) : MetniOku(yol);
            return Ayristir(satirlar, kombinasyon);
        }
        catch (Exception e) { s.Notlar.Add(baa.bdw.Xq() + e.Message); return s; }
    }

    /// <summary>
    /// Only the name and axial-force columns are required. Every other column is optional, and a
    /// missing index (-1) makes Al return an empty string, so Deger yields 0 for that quantity.
    /// </summary>
    public static KolonYukuSonucu Ayristir(IReadOnlyList<IReadOnlyList<string>> satirlar, string? kombinasyon = null)
    {
        var s = new KolonYukuSonucu();
        if (satirlar.Count == 0) { s.Notlar.Add(baa.bdw.WY()); return s; }

        // Başlık satırı için en fazla ilk 20 satır taranır (üstte birleştirilmiş başlık bloğu varsa).
        int hr = -1;
        // A header that first appears after row 20 is not found, and parsing stops with a note.
        for (int i = 0; i < Math.Min(20, satirlar.Count); i++)
            if (BaslikSatiriMi(satirlar[i])) { hr = i; break; }
        if (hr < 0)
        {
            s.Notlar.Add(QuadeLin.Ortak.OrtakDil.K(baa.bdw.XR()));
            return s;
        }

        var b = satirlar[hr];
        // Each index is the leftmost header cell matching any alias of that quantity (see
        // IndeksBul).
        int iDugum = IndeksBul(b, baa.bdw.WZ(), baa.bdw.om(), baa.bdw.qX(), baa.bdw.Wz(), baa.bdw.wA());
        int iKomb = IndeksBul(b, baa.bdw.wa(), baa.bdw.Bt(), baa.bdw.wB(), baa.bdw.wb(), baa.bdw.wC());
        int iTip = IndeksBul(b, baa.bdw.wD(), baa.bdw.wd(), baa.bdw.wE(), baa.bdw.Xr());
        int iX = IndeksBul(b, baa.bdw.rp());
        int iY = IndeksBul(b, baa.bdw.rP());
        int iHx = IndeksBul(b, baa.bdw.we(), baa.bdw.XS(), baa.bdw.Xs());
        int iHy = IndeksBul(b, baa.bdw.wF(), baa.bdw.XT(), baa.bdw.Xt());
        int iN = IndeksBul(b, baa.bdw.wf(), baa.bdw.wG(), baa.bdw.wg());
        int iMx = IndeksBul(b, baa.bdw.wh(), baa.bdw.wI());
        int iMy = IndeksBul(b, baa.bdw.wi(), baa.bdw.wJ());
        if (iDugum < 0 || iN < 0) { s.Notlar.Add(QuadeLin.Ortak.OrtakDil.K(baa.bdw.XU())); return s; }

        // The force factor comes from the force column's own header cell. The moment factor comes
        // from the Mx header, otherwise the My header, otherwise a default with factor 1.
        var (kBirim, kF) = BirimCoz(iN >= 0 ? (satirlar[hr][iN]) : baa.bdw.A());
        var (mBirim, mF) = iMx >= 0 ? MomentBirimCoz(satirlar[hr][iMx]) : iMy >= 0 ? MomentBirimCoz(satirlar[hr][iMy]) : (baa.bdw.Gt(), 1.0);
        // BirimCoz returns factor 0 for an unrecognised force unit, so an unknown unit stops
        // parsing here instead of producing zero loads.
        if (kF <= 0) { s.Notlar.Add(QuadeLin.Ortak.OrtakDil.K(baa.bdw.Xu())); return s; }
        s.KuvvetBirimi = kBirim; s.MomentBirimi = mBirim;
        s.KonumVar = iX >= 0 && iY >= 0;

        var adaylar = new List<(string Ad, string Komb, double Tip, IReadOnlyList<string> Satir)>();
        // Rows with an empty name or a non-numeric force are skipped. Combination names are
        // collected before the filter is applied, in first-seen order with case-sensitive
        // de-duplication, so the list always shows every combination in the file. The filter
        // comparison itself ignores case.
        for (int r = hr + 1; r < satirlar.Count; r++)
        {
            var satir = satirlar[r];
            var ad = Al(satir, iDugum);
            if (ad.Length == 0) continue;
            var n = Sayi(Al(satir, iN));
            if (n is null) continue;
            var k = Al(satir, iKomb);
            if (k.Length > 0 && !s.Kombinasyonlar.Contains(k)) s.Kombinasyonlar.Add(k);
            if (!string.IsNullOrWhiteSpace(kombinasyon) && !string.Equals(k, kombinasyon, StringComparison.OrdinalIgnoreCase)) continue;
            adaylar.Add((ad, k, Deger(satir, iTip), satir));
        }

        // With no filter and several combinations, no loads are returned and Hesaplandi stays
        // false. The note lists up to six names so the caller can pick one and call again.
        if (string.IsNullOrWhiteSpace(kombinasyon) && s.Kombinasyonlar.Count > 1)
        {
            s.Notlar.Add($"{baa.bdw.XV()}{s.Kombinasyonlar.Count}{baa.bdw.Xv()}" + string.Join(baa.bdw.DI(), s.Kombinasyonlar.Take(6)) + (s.Kombinasyonlar.Count > 6 ? baa.bdw.UN() : baa.bdw.A()) + baa.bdw.XW() + s.Kombinasyonlar.Count + baa.bdw.Xw());
            return s;
        }

        // Force sign is decided by majority: rows with force 0 count for neither side, and a tie
        // keeps +1. Example: 3 negative and 2 positive rows give nSign = -1, so every stored force
        // is flipped.
        var basinc = adaylar.Count(a => Deger(a.Satir, iN) > 0);
        var cekme = adaylar.Count(a => Deger(a.Satir, iN) < 0);
        double nSign = cekme > basinc ? -1.0 : +1.0; // basınç pozitif beklenir
        if (nSign < 0) s.Notlar.Add(QuadeLin.Ortak.OrtakDil.K(baa.bdw.XX(), cekme, adaylar.Count));

        // Grouping uses case-sensitive tuple equality on name and combination, and groups keep the
        // order of their first row. With a type column, the row with the smallest type value wins
        // (non-numeric counts as 0). Otherwise the row with the largest absolute force wins, e.g.
        // -120 beats 80.
        bool cakisma = adaylar.GroupBy(a => (Ad: a.Ad, Komb: a.Komb)).Any(g => g.Count() > 1);
        foreach (var g in adaylar.GroupBy(a => (Ad: a.Ad, Komb: a.Komb)))
        {
            var e = iTip >= 0 ? g.OrderBy(x => x.Tip).First() : g.OrderByDescending(x => System.Math.Abs(Deger(x.Satir, iN))).First();
            var r = e.Satir;
            s.Yukler.Add(new KolonYuku
            {
                Ad = e.Ad, Kombinasyon = e.Komb,
                XM = Deger(r, iX), YM = Deger(r, iY),
                NKn = nSign * Deger(r, iN) * kF,
                HxKn = Deger(r, iHx) * kF, HyKn = Deger(r, iHy) * kF,
                MxKnM = Deger(r, iMx) * mF, MyKnM = Deger(r, iMy) * mF,
            });
        }
        if (cakisma)
            s.Notlar.Add($"{baa.bdw.Xx()}{adaylar.Count}{baa.bdw.XY()}{s.Yukler.Count}{baa.bdw.Xy()}" + (iTip >= 0 ? baa.bdw.Xz() : baa.bdw.XZ()) + baa.bdw.xA());

        // Reached when the filter matched no row or every row was skipped.
        if (s.Yukler.Count == 0)
        {
            s.Notlar.Add(baa.bdw.xa() + (string.IsNullOrWhiteSpace(kombinasyon) ? baa.bdw.t() : baa.bdw.xB() + kombinasyon + baa.bdw.xb()));
            return s;
        }

        s.Notlar.Add(QuadeLin.Ortak.OrtakDil.K(baa.bdw.xC(), s.Yukler.Count, s.KuvvetBirimi, s.MomentBirimi));
        s.Notlar.Add(QuadeLin.Ortak.OrtakDil.K(baa.bdw.xc(), s.ToplamNKn));
        if (s.Kombinasyonlar.Count > 0) s.Notlar.Add($"{baa.bdw.xD()}{s.Kombinasyonlar.Count}{baa.bdw.xd()}" + string.Join(baa.bdw.cf(), s.Kombinasyonlar.Take(8)) + (s.Kombinasyonlar.Count > 8 ? baa.bdw.UN() : baa.bdw.A()) + (string.IsNullOrWhiteSpace(kombinasyon) ? baa.bdw.xF() : baa.bdw.xE() + kombinasyon + baa.bdw.xe()));
        if (!s.KonumVar) s.Notlar.Add(QuadeLin.Ortak.OrtakDil.K(baa.bdw.xf()));
        // Hesaplandi is set only on this path; every earlier return leaves it false.
        s.Hesaplandi = true;
        return s;
    }

    /// <summary>Yüklerden (refX, refY) noktasında toplu YapiYuku üretir; konum varsa kolon kuvvetlerinin bu noktaya göre momentleri eklenir.</summary>
    public static KazikTemelleri.Hesap.YapiYuku ToplaYapiYuku(KolonYukuSonucu s, double refX, double refY)
    {
        // Forces add directly. When positions exist, each force also adds a transfer moment:
        // NKn=100 at YM=2 with refY=0 adds 200 to Mx, and at XM=-1 with refX=0 adds -100 to My.
        // Without positions, only the listed moments are summed.
        var yy = new KazikTemelleri.Hesap.YapiYuku { UygulamaX = refX, UygulamaY = refY };
        foreach (var y in s.Yukler)
        {
            yy.VKn += y.NKn; yy.HxKn += y.HxKn; yy.HyKn += y.HyKn;
            yy.MxKnM += y.MxKnM + (s.KonumVar ? y.NKn * (y.YM - refY) : 0.0);
            yy.MyKnM += y.MyKnM + (s.KonumVar ? y.NKn * (y.XM - refX) : 0.0);
        }
        return yy;
    }

    /// <summary>Dosyanın satırlarını hücre dizgileri olarak döndürür (önizleme için).</summary>
    public static IReadOnlyList<IReadOnlyList<string>> Satirlar(string yol)
        => yol.EndsWith(baa.bdw.XQ(), StringComparison.OrdinalIgnoreCase) ? XlsxOku(yol) : MetniOku(yol);

    // ------------------------------------------------------------------
    // Dosya okuma
    // ------------------------------------------------------------------
    private static List<IReadOnlyList<string>> MetniOku(string yol)
    {
        // Blank lines are dropped, so row indices do not match file line numbers. The delimiter is
        // chosen per line (tab, then semicolon, then comma), and the line is split at every
        // occurrence; quotes get no special treatment.
        var satirlar = new List<IReadOnlyList<string>>();
        foreach (var ham in File.ReadAllLines(yol))
        {
            if (ham.Trim().Length == 0) continue;
            char ayr = ham.Contains('\t') ? '\t' : ham.Contains(';') ? ';' : ',';
            satirlar.Add(ham.Split(ayr, StringSplitOptions.None).Select(a => a.Trim()).ToList());
        }
        return satirlar;
    }

    /// <summary>Tüm sayfaları adıyla okur (çok sayfalı çalışma kitabı seçimi için); metin girdiyse tek "sayfa".</summary>
    public static IReadOnlyList<(string Ad, IReadOnlyList<IReadOnlyList<string>> Satirlar)> SayfaAdlariylaSatirlar(string yol)
    {
        var sonuc = new List<(string, IReadOnlyList<IReadOnlyList<string>>)>();
        // Non-workbook input yields one entry named after the file. For workbooks, names and sheet
        // paths are paired by position, and a missing name becomes a generated label with the
        // 1-based index.
        if (!yol.EndsWith(baa.bdw.XQ(), StringComparison.OrdinalIgnoreCase))
        {
            sonuc.Add((Path.GetFileNameWithoutExtension(yol), Satirlar(yol)));
            return sonuc;
        }

        using var zip = ZipFile.OpenRead(yol);
        var paylasilan = SharedStringsOku(zip); var adlar = SayfaAdlariOku(zip); var yollar = SayfaYollariOku(zip);
        for (int i = 0; i < yollar.Count; i++)
        {
            var ad = i < adlar.Count ? adlar[i] : $"{baa.bdw.Mh()}{i + 1}";
            sonuc.Add((ad, SayfaOku(zip, yollar[i], paylasilan)));
        }
        return sonuc;
    }

    /// <summary>
    /// Names come from the workbook part in document order; a missing name attribute gives an empty
    /// string, and a missing workbook part gives an empty list.
    /// </summary>
    private static List<string> SayfaAdlariOku(ZipArchive z)
    {
        var liste = new List<string>();
        var wb = z.GetEntry(baa.bdw.Mw());
        if (wb is null) return liste;
        XDocument doc; using (var st = wb.Open()) doc = XDocument.Load(st);
        foreach (var x in doc.Descendants(Ss + baa.bdw.xG()))
            liste.Add((string?)x.Attribute(baa.bdw.RP()) ?? baa.bdw.A());
        return liste;
    }

    /// <summary>
    /// Each item joins all its text descendants, so rich-text runs become one string. List position
    /// equals the shared-string index that cells refer to.
    /// </summary>
    private static List<string> SharedStringsOku(ZipArchive z)
    {
        var liste = new List<string>();
        var e = z.GetEntry(baa.bdw.xg());
        if (e is null) return liste;
        using var st = e.Open();
        var doc = XDocument.Load(st);
        liste.AddRange(doc.Descendants(Ss + baa.bdw.xH()).Select(si => string.Concat(si.Descendants(Ss + baa.bdw.xO()).Select(t => t.Value))));
        return liste;
    }

    /// <summary>
    /// Returns the first sheet whose first 20 rows contain a header row. If no sheet has one, it
    /// returns the first sheet read, and an empty list when there are no sheets.
    /// </summary>
    private static List<IReadOnlyList<string>> XlsxOku(string yol)
    {
        using var z = ZipFile.OpenRead(yol);
        // Paylaşılan dizgiler (varsa).
        var paylasilan = new List<string>();
        var ss = z.GetEntry(baa.bdw.xg());
        if (ss is not null) { using var st = ss.Open(); var sx = XDocument.Load(st); paylasilan.AddRange(sx.Descendants(Ss + baa.bdw.xH()).Select(si => string.Concat(si.Descendants(Ss + baa.bdw.xO()).Select(t => t.Value)))); }

        var yollar = SayfaYollariOku(z);
        List<IReadOnlyList<string>>? yedek = null;
        foreach (var sayfaYolu in yollar)
        {
            var satirlar = SayfaOku(z, sayfaYolu, paylasilan);
            yedek ??= satirlar;
            if (KolonTuruVar(satirlar)) return satirlar;       // doğru sayfa bulundu: dur (ilk sayfaya güvenme)
        }
        return yedek ?? new List<IReadOnlyList<string>>();
    }

    /// <summary>Satırın başlık satırı olup olmadığını denetler: bir düğüm sütunu ve bilinen başka bir sütun aranır.</summary>
    public static bool BaslikSatiriMi(IReadOnlyList<string> satir)
    {
        // A header needs at least two cells: one name-like cell, plus another non-empty cell whose
        // normalized text starts with one of the recognised prefixes.
        if (satir.Count < 2) return false;
        var normalize = satir.Select(Normalize).ToList();
        int iDugum = normalize.FindIndex(n => n.Contains(baa.bdw.Yn()) || n == baa.bdw.BbI() || n.Contains(baa.bdw.Bbi()) || n.Contains(baa.bdw.BbJ()) || n.Contains(baa.bdw.Bbj()));
        if (iDugum < 0) return false;
        for (int i = 0; i < normalize.Count; i++)
            if (i != iDugum && normalize[i].Length > 0 && (normalize[i].StartsWith(baa.bdw.xh()) || normalize[i].StartsWith(baa.bdw.wG()) || normalize[i].StartsWith(baa.bdw.xI()) || normalize[i].StartsWith(baa.bdw.xi())))
                return true;
        return false;
    }

    private static bool KolonTuruVar(IReadOnlyList<IReadOnlyList<string>> satirlar)
    {
        for (int i = 0; i < Math.Min(20, satirlar.Count); i++)
            if (BaslikSatiriMi(satirlar[i])) return true;
        return false;
    }

    /// <summary>Bir sayfayı (worksheet) satır satır hücre dizgilerine okur.</summary>
    private static List<IReadOnlyList<string>> SayfaOku(ZipArchive z, string sayfaYolu, List<string> paylasilan)
    {
        {
            // A sheet path not present in the archive throws. Oku catches this, but Satirlar and
            // SayfaAdlariylaSatirlar pass it on to their caller. Rows missing from the sheet XML
            // are not represented, so a list index is not the sheet row number.
            using var st = (z.GetEntry(sayfaYolu) ?? throw new InvalidDataException(baa.bdw.xJ())).Open();
            var sh = XDocument.Load(st);
            var sonuc = new List<IReadOnlyList<string>>();
            foreach (var row in sh.Descendants(Ss + baa.bdw.xj()))
            {
                var dict = new SortedDictionary<int, string>();
                foreach (var c in row.Elements(Ss + baa.bdw.xK()))
                {
                    int col = RefKolon((string?)c.Attribute(baa.bdw.xk()));
                    // Cells whose reference has no leading letters get column 0 or -1 and are
                    // dropped.
                    if (col > 0) dict[col] = Hucre(c, paylasilan);
                }
                if (dict.Count == 0) { sonuc.Add(Array.Empty<string>()); continue; }
                // Gaps are filled so position equals column minus one: cells in columns A and C
                // give a length-3 array with an empty middle.
                var arr = new string[dict.Keys.Max()];
                foreach (var kv in dict) arr[kv.Key - 1] = kv.Value;
                for (int i = 0; i < arr.Length; i++) arr[i] ??= baa.bdw.A();
                sonuc.Add(arr);
            }
            return sonuc;
        }
    }

    /// <summary>
    /// For each sheet element, the relationship id is looked up in the rels part to get its target.
    /// If that fails, a path is built from the running sheet count. A leading slash marks a
    /// package-absolute path and is trimmed. Targets already carrying the prefix are kept, and all
    /// others get it prepended. A missing workbook part or an empty sheet list yields one default
    /// path.
    /// </summary>
    private static List<string> SayfaYollariOku(ZipArchive z)
    {
        var wb = z.GetEntry(baa.bdw.Mw());
        if (wb is null) return new List<string> { baa.bdw.xL() };
        XDocument wbDoc;
        using (var st = wb.Open()) wbDoc = XDocument.Load(st);
        XDocument? rels = null;
        var relE = z.GetEntry(baa.bdw.MX());
        if (relE is not null) { using var rs = relE.Open(); rels = XDocument.Load(rs); }

        var liste = new List<string>();
        int n = 0;
        foreach (var sh in wbDoc.Descendants(Ss + baa.bdw.xG()))
        {
            n++;
            string? rid = (string?)sh.Attribute(X14 + baa.bdw.xl());
            string? target = rels is null || rid is null ? null : (string?)rels.Descendants(Xdr + baa.bdw.xM()).FirstOrDefault(r => (string?)r.Attribute(baa.bdw.BbK()) == rid)?.Attribute(baa.bdw.xm());
            target ??= baa.bdw.xN() + n + baa.bdw.MZ();
            target = target.Replace('\\', '/');
            liste.Add(target.StartsWith('/') ? target.TrimStart('/') : target.StartsWith(baa.bdw.xn(), StringComparison.OrdinalIgnoreCase) ? target : baa.bdw.xn() + target.TrimStart('/'));
        }
        if (liste.Count == 0) liste.Add(baa.bdw.xL());
        return liste;
    }

    /// <summary>Hücreyi metin olarak okur (satır içi ve paylaşılan dizgiler dahil).</summary>
    private static string Hucre(XElement c, List<string> paylasilan)
    {
        // Type matching ignores case. Inline text is concatenated like shared strings. A
        // shared-string index that is out of range or non-numeric falls back to the raw stored
        // value, and any other type also returns that raw text.
        string? tip = (string?)c.Attribute(baa.bdw.xO());
        if (string.Equals(tip, baa.bdw.xo(), StringComparison.OrdinalIgnoreCase))
            return string.Concat(c.Descendants(Ss + baa.bdw.xO()).Select(t => t.Value));
        string v = c.Element(Ss + baa.bdw.xP())?.Value ?? baa.bdw.A();
        if (string.Equals(tip, baa.bdw.xp(), StringComparison.OrdinalIgnoreCase) && int.TryParse(v, out var si) && si >= 0 && si < paylasilan.Count)
            return paylasilan[si];
        return v;
    }

    /// <summary>
    /// Reads leading letters as base 26 and stops at the first non-letter: "AB12" gives A→1, then
    /// 1*26+2 = 28. A reference starting with a digit gives 0.
    /// </summary>
    private static int RefKolon(string? r)
    {
        if (string.IsNullOrWhiteSpace(r)) return -1;
        int n = 0;
        foreach (char ch in r) { if (!char.IsLetter(ch)) break; n = n * 26 + (char.ToUpperInvariant(ch) - 'A' + 1); }
        return n;
    }

    // ------------------------------------------------------------------
    // Yardımcılar
    // ------------------------------------------------------------------
    internal static string Al(IReadOnlyList<string> s, int i) => i >= 0 && i < s.Count ? s[i].Trim() : baa.bdw.A();
    internal static double Deger(IReadOnlyList<string> s, int i) => Sayi(Al(s, i)) ?? 0.0;

    /// <summary>
    /// Header cells and aliases both pass through this same trim, uppercase, replace and remove
    /// sequence, so comparisons happen on identical forms.
    /// </summary>
    private static string Normalize(string? deger)
        => (deger ?? baa.bdw.A()).Trim().ToUpperInvariant()
            .Replace(baa.bdw.WT(), baa.bdw.Wt()).Replace(baa.bdw.WU(), baa.bdw.WF()).Replace(baa.bdw.Wu(), baa.bdw.We()).Replace(baa.bdw.WV(), baa.bdw.Wv()).Replace(baa.bdw.WW(), baa.bdw.Wg()).Replace(baa.bdw.Ww(), baa.bdw.WG())
            .Replace(baa.bdw.a(), baa.bdw.A()).Replace(baa.bdw.Wx(), baa.bdw.A()).Replace(baa.bdw.Oo(), baa.bdw.A()).Replace(baa.bdw.OP(), baa.bdw.A()).Replace(baa.bdw.Kl(), baa.bdw.A()).Replace(baa.bdw.bD(), baa.bdw.A()).Replace(baa.bdw.xQ(), baa.bdw.A())
            .Replace(baa.bdw.t(), baa.bdw.A()).Replace(baa.bdw.xq(), baa.bdw.A()).Replace(baa.bdw.dH(), baa.bdw.A()).Replace(baa.bdw.WX(), baa.bdw.A());

    /// <summary>
    /// Tests run in order and the first match wins, so a broader test placed earlier would shadow a
    /// later one. Unrecognised text returns factor 0, which Ayristir treats as an error.
    /// </summary>
    internal static (string Ad, double Faktor) BirimCoz(string? deger)
    {
        var d = Normalize(deger);
        if (d.Contains(baa.bdw.xR())) return (baa.bdw.GM(), 1.0);
        if (d.Contains(baa.bdw.xr())) return (baa.bdw.xS(), 0.009807);
        if (d.Contains(baa.bdw.xs()) || d.Contains(baa.bdw.xT())) return (baa.bdw.xt(), 9.807);
        if (d.EndsWith(baa.bdw.xU()) || d.EndsWith(baa.bdw.xu())) return (baa.bdw.xt(), 9.807);
        if (d.EndsWith(baa.bdw.wG())) return (baa.bdw.wG(), 0.001);
        return (baa.bdw.A(), 0.0);
    }

    /// <summary>
    /// Same ordered matching as BirimCoz, except that unrecognised or missing text falls back to
    /// the default unit with factor 1 instead of failing.
    /// </summary>
    internal static (string Ad, double Faktor) MomentBirimCoz(string? deger)
    {
        var d = Normalize(deger);
        if (d.Contains(baa.bdw.xV())) return (baa.bdw.Gt(), 1.0);
        if (d.Contains(baa.bdw.xv())) return (baa.bdw.xW(), 0.009807);
        if (d.Contains(baa.bdw.xw()) || d.Contains(baa.bdw.xX())) return (baa.bdw.xx(), 9.807);
        if (d.EndsWith(baa.bdw.xY()) || d.EndsWith(baa.bdw.xy())) return (baa.bdw.xx(), 9.807);
        if (d.Contains(baa.bdw.xZ())) return (baa.bdw.xz(), 0.001);
        return (baa.bdw.Gt(), 1.0);
    }

    /// <summary>
    /// Invariant parsing comes first. Because Float style allows no group separators, input like
    /// "1,5" fails there and is retried with the second fixed culture; null means neither parse
    /// succeeded.
    /// </summary>
    internal static double? Sayi(string? metin)
    {
        if (string.IsNullOrWhiteSpace(metin)) return null;
        var s = metin.Trim();
        if (double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out var d)) return d;
        if (double.TryParse(s, NumberStyles.Float, CultureInfo.GetCultureInfo(baa.bdw.fj()), out d)) return d;
        return null;
    }

    // ------------------------------------------------------------------
    // Başlık sütunu arama
    // ------------------------------------------------------------------

    private static int IndeksBul(IReadOnlyList<string> baslik, params string[] adaylar)
    {
        // Columns form the outer loop and aliases the inner one, so the leftmost matching column
        // wins regardless of alias order. A prefix match lets a short alias match a longer header
        // cell.
        for (int i = 0; i < baslik.Count; i++)
        {
            var hucre = Normalize(baslik[i]);
            foreach (var adayHam in adaylar)
            {
                var aday = Normalize(adayHam);
                if (hucre == aday || hucre.StartsWith(aday, StringComparison.Ordinal)) return i;
            }
        }
        return -1;
    }
}
