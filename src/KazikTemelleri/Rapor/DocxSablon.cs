/*
 * Fills a Word .docx template. The template is copied to the target path, and the document part
 * and every header and footer part in the zip are rewritten in place. Each part goes through four
 * steps in a fixed order: markers split across runs are merged, |#name|…|/name| sections are
 * removed or unwrapped, table rows with list markers are repeated once per list item, and the
 * remaining single markers are replaced with escaped values. Notes, counts and unresolved names
 * collect in one SablonSonucu shared by all steps.
 */
using System.IO.Compression;
using System.Text;
using System.Text.RegularExpressions;

namespace KazikTemelleri.Rapor;

/// <summary>
/// Word (.docx) şablonunu kazık rapor alanlarıyla doldurur. İmleç |ad| (başında isteğe bağlı *);
/// Word'ün parçaladığı imleçler önce paragraf içinde birleştirilir. Sıra: kapalı bölümler
/// (|#ad| … |/ad|) silinir, dizi imleci taşıyan tablo satırları klonlanır, tekil imleçler
/// doldurulur. Değeri <see cref="KazikRaporAlanlari.SatirYok"/> olan imlecin satırı silinir.
/// </summary>
public static class DocxSablon
{
    /// <summary>
    /// Matches |name| or |*name|, where the name is a lowercase letter followed by 1 to 39 letters,
    /// digits or underscores, so it is 2 to 40 characters long; group 1 holds the bare name.
    /// </summary>
    private const string Imlec = @"\|\*?([a-z][A-Za-z0-9_]{1,39})\|";

    /// <summary>
    /// eksikToken is handed to Bolumler as the set of section names to delete.
    /// </summary>
    public static SablonSonucu Uret(string sablonYolu, string hedefYolu, KazikRaporAlanlari alanlar,
        IReadOnlyDictionary<string, byte[]>? resimler = null, IReadOnlyCollection<string>? eksikToken = null)
    {
        var sonuc = new SablonSonucu();
        string? klasor = Path.GetDirectoryName(Path.GetFullPath(hedefYolu));
        if (!string.IsNullOrEmpty(klasor)) Directory.CreateDirectory(klasor);
        // The template itself is only read. The copy overwrites any existing target and is then
        // edited in place.
        File.Copy(sablonYolu, hedefYolu, true);
        using (var zip = ZipFile.Open(hedefYolu, ZipArchiveMode.Update))
        {
            // The names are copied into a list first because the loop deletes and re-creates
            // entries, which changes zip.Entries.
            var parcalar = zip.Entries.Select(e => e.FullName)
                .Where(a => a == "word/document.xml" || Regex.IsMatch(a, @"^word/(header|footer)\d*\.xml$")).ToList();
            foreach (var parca in parcalar)
            {
                var girdi = zip.GetEntry(parca)!;
                string xml;
                using (var r = new StreamReader(girdi.Open(), Encoding.UTF8)) xml = r.ReadToEnd();
                xml = ParcalariBirlestir(xml);
                // Sections run first so markers inside a deleted section are neither cloned nor
                // reported as missing. Rows are cloned before single filling so list markers
                // receive list items.
                xml = Bolumler(xml, eksikToken, sonuc);
                xml = SatirlariKlonla(xml, alanlar, sonuc);
                xml = AlanlariDoldur(xml, alanlar, sonuc);
                // Deleting and re-creating the entry replaces its whole content, and the writer
                // emits UTF-8 without a byte order mark.
                girdi.Delete();
                using var w = new StreamWriter(zip.CreateEntry(parca).Open(), new UTF8Encoding(false));
                w.Write(xml);
            }
            // Images are not inserted; only their count is reported as a note.
            if (resimler != null && resimler.Count > 0)
                sonuc.Notlar.Add(QuadeLin.Ortak.OrtakDil.K("{0} resim şablona ayrıca eklenir.", resimler.Count));
        }
        return sonuc;
    }

    /// <summary>Paragraf içinde run'lara bölünmüş imleçleri ilk metin parçasında birleştirir.</summary>
    private static string ParcalariBirlestir(string xml)
        => Regex.Replace(xml, @"<w:p[ >].*?</w:p>", m =>
        {
            string p = m.Value;
            var metinler = Regex.Matches(p, @"<w:t(?: [^>]*)?>(.*?)</w:t>", RegexOptions.Singleline).Cast<Match>().ToList();
            // A paragraph with fewer than two text runs cannot hold a split marker.
            if (metinler.Count < 2) return p;
            string birlesik = string.Concat(metinler.Select(t => t.Groups[1].Value));
            var imlecler = Regex.Matches(birlesik, Imlec).Cast<Match>().ToList();
            // If every marker already lies whole inside one run, the paragraph and its run
            // formatting stay as they are. Otherwise all text moves into the first w:t and the
            // others are emptied. For example, runs "|ab" and "c|" become "|abc|" and "".
            if (imlecler.Count == 0 || imlecler.All(i => metinler.Any(t => t.Groups[1].Value.Contains(i.Value)))) return p;
            int sira = 0;
            return Regex.Replace(p, @"<w:t(?: [^>]*)?>(.*?)</w:t>", t =>
                sira++ == 0 ? "<w:t xml:space=\"preserve\">" + birlesik + "</w:t>" : "<w:t></w:t>", RegexOptions.Singleline);
        }, RegexOptions.Singleline);

    private static string Bolumler(string xml, IReadOnlyCollection<string>? kapali, SablonSonucu sonuc)
    {
        foreach (var ad in Regex.Matches(xml, @"\|#([a-z][A-Za-z0-9_]{1,39})\|").Cast<Match>().Select(m => m.Groups[1].Value).Distinct().ToList())
        {
            string bas = "|#" + ad + "|", son = "|/" + ad + "|";
            int i = xml.IndexOf(bas, StringComparison.Ordinal), j = xml.IndexOf(son, StringComparison.Ordinal);
            // A missing close, or a close before the open, adds a note and leaves both markers in
            // the text.
            if (i < 0 || j < i) { sonuc.Notlar.Add(QuadeLin.Ortak.OrtakDil.K("Bölüm '{0}' kapanmamış.", ad)); continue; }
            // A deleted section spans from the paragraph of the opening marker to the end of the
            // paragraph of the closing one; the 6 is the length of "</w:p>". Sections not listed
            // only lose their markers.
            int pBas = xml.LastIndexOf("<w:p", i, StringComparison.Ordinal);
            int pSon = xml.IndexOf("</w:p>", j, StringComparison.Ordinal);
            if (kapali != null && kapali.Contains(ad) && pBas >= 0 && pSon >= 0)
                xml = xml.Remove(pBas, pSon + 6 - pBas);
            else
                xml = xml.Replace(bas, "").Replace(son, "");
        }
        return xml;
    }

    private static string SatirlariKlonla(string xml, KazikRaporAlanlari alanlar, SablonSonucu sonuc)
        => Regex.Replace(xml, @"<w:tr[ >].*?</w:tr>", m =>
        {
            string satir = m.Value;
            // Only names with a list in Satirlar count here; all other markers are left for
            // AlanlariDoldur.
            var adlar = Regex.Matches(satir, Imlec).Cast<Match>().Select(t => t.Groups[1].Value).Distinct()
                .Where(alanlar.Satirlar.ContainsKey).ToList();
            if (adlar.Count == 0) return satir;
            // The row repeats once per item of the longest list. With lists of 3 and 1 items, 3
            // rows are made, and rows 2 and 3 get an empty value for the shorter list.
            int adet = adlar.Max(a => alanlar.Satirlar[a].Count);
            // If every list is empty, the row is removed.
            if (adet == 0) return "";
            var sb = new StringBuilder();
            for (int i = 0; i < adet; i++)
            {
                string kopya = satir;
                foreach (var ad in adlar)
                {
                    var liste = alanlar.Satirlar[ad];
                    // The name comes from an Imlec match, so it has only letters, digits and
                    // underscores and needs no Regex.Escape.
                    kopya = Regex.Replace(kopya, @"\|\*?" + ad + @"\|", _ => Kacis(i < liste.Count ? liste[i] : ""));
                }
                sb.Append(kopya);
            }
            sonuc.KlonlananSatir += adet;
            return sb.ToString();
        }, RegexOptions.Singleline);

    private static string AlanlariDoldur(string xml, KazikRaporAlanlari alanlar, SablonSonucu sonuc)
    {
        // Değeri "satır yok" olan imlecin bulunduğu tablo satırı (ya da paragrafı) silinir.
        foreach (var kv in alanlar.Skaler.Where(k => k.Value == KazikRaporAlanlari.SatirYok).ToList())
        {
            string desen = @"\|\*?" + Regex.Escape(kv.Key) + @"\|";
            // Rows and paragraphs holding a SatirYok marker are removed before filling, so that
            // value never appears as text. The (?!</w:tr>) guard keeps the match from starting in
            // an earlier row.
            xml = Regex.Replace(xml, @"<w:tr[ >](?:(?!</w:tr>).)*?" + desen + @".*?</w:tr>", "", RegexOptions.Singleline);
            xml = Regex.Replace(xml, @"<w:p[ >](?:(?!</w:p>).)*?" + desen + @".*?</w:p>", "", RegexOptions.Singleline);
        }
        // A marker with no scalar value stays as typed, and its name is recorded once in
        // EksikTokenlar.
        return Regex.Replace(xml, Imlec, m =>
        {
            string ad = m.Groups[1].Value;
            if (alanlar.Skaler.TryGetValue(ad, out var deger))
            {
                // Each occurrence counts, so a name used twice adds 2.
                sonuc.DoldurulanAdet++;
                return Kacis(deger);
            }
            if (!sonuc.EksikTokenlar.Contains(ad)) sonuc.EksikTokenlar.Add(ad);
            return m.Value;
        });
    }

    /// <summary>
    /// Escapes &amp;, &lt;, &gt;, quotes and apostrophes so a value cannot break the XML; null
    /// becomes empty.
    /// </summary>
    private static string Kacis(string? s) => System.Security.SecurityElement.Escape(s ?? "") ?? "";
}
