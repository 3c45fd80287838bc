/*
 * Reads spreadsheet tables as lists of string rows. For XLSX, the stream is opened as a zip; the
 * shared-string table, the workbook relations and the sheet list are read first, then each sheet's
 * rows are turned into string arrays under the sheet name. For CSV, the bytes are decoded (strict
 * UTF-8, otherwise code page 1254), then split with a delimiter guessed from the first non-blank
 * line. Every cell comes back as text, with no number or date conversion.
 */
using System.IO.Compression;
using System.Text;
using System.Xml.Linq;

namespace VeriRaporu.Disari;

/// <summary>
/// XLSX sayfalarını ve CSV dosyalarını satır/hücre metinleri olarak okur.
/// </summary>
public static class TabloOkuyucu
{
    public static Dictionary<string, List<string[]>> Xlsx(string yol)
    {
        // The file stream is disposed after parsing, so the returned dictionary does not depend on
        // it.
        using var akis = File.OpenRead(yol);
        return Xlsx(akis);
    }

    public static Dictionary<string, List<string[]>> Xlsx(Stream akis)
    {
        using var zip = new ZipArchive(akis, ZipArchiveMode.Read);
        XNamespace ana = "http://schemas.openxmlformats.org/spreadsheetml/2006/main";
        XNamespace iliski = "http://schemas.openxmlformats.org/officeDocument/2006/relationships";
        XNamespace paket = "http://schemas.openxmlformats.org/package/2006/relationships";

        // Ortak metin tablosu
        var ortakMetinler = new List<string>();
        // The shared-string part is optional; a rich-text entry is joined from all its t runs.
        if (zip.GetEntry("xl/sharedStrings.xml") != null)
            foreach (var si in Belge(zip, "xl/sharedStrings.xml").Root.Elements(ana + "si"))
                ortakMetinler.Add(string.Concat(si.Descendants(ana + "t").Select(t => t.Value)));

        // Sayfa kimliği → sayfa dosyası
        var hedefler = Belge(zip, "xl/_rels/workbook.xml.rels").Root.Elements(paket + "Relationship")
            .ToDictionary(r => (string)r.Attribute("Id"), r => (string)r.Attribute("Target"));

        // Sheet names match case-insensitively; if two names differ only in case, the later sheet
        // replaces the earlier one.
        var sayfalar = new Dictionary<string, List<string[]>>(StringComparer.OrdinalIgnoreCase);
        foreach (var sayfa in Belge(zip, "xl/workbook.xml").Root.Element(ana + "sheets")?.Elements(ana + "sheet")
                 ?? Enumerable.Empty<XElement>())
        {
            string ad = (string)sayfa.Attribute("name") ?? "";
            string kimlik = (string)sayfa.Attribute(iliski + "id");
            // Sheets with no relation id, or with an id missing from the relations, are skipped.
            if (kimlik == null || !hedefler.TryGetValue(kimlik, out var hedef)) continue;

            // An absolute target such as "/xl/worksheets/sheet1.xml" loses its slash; a relative
            // "worksheets/sheet1.xml" becomes "xl/worksheets/sheet1.xml".
            string sayfaYolu = hedef.StartsWith('/') ? hedef.TrimStart('/') : "xl/" + hedef;
            var satirlar = new List<string[]>();
            foreach (var satir in Belge(zip, sayfaYolu).Root.Element(ana + "sheetData")?.Elements(ana + "row")
                     ?? Enumerable.Empty<XElement>())
            {
                var hucreler = new SortedDictionary<int, string>();
                // A cell without an r address takes the column after the previous cell.
                int sonraki = 0;
                foreach (var hucre in satir.Elements(ana + "c"))
                {
                    string adres = (string)hucre.Attribute("r");
                    int sutun = adres == null ? sonraki : SutunIndisi(adres);
                    sonraki = sutun + 1;
                    // Number, formula-string and error cells fall to the default branch and keep
                    // their raw v text, so dates stay as serial numbers.
                    string tur = (string)hucre.Attribute("t") ?? "n";
                    string deger = hucre.Element(ana + "v")?.Value ?? "";
                    // A shared-string index that does not parse or is out of range gives an empty
                    // cell.
                    hucreler[sutun] = tur switch
                    {
                        "s" => int.TryParse(deger, out int i) && i >= 0 && i < ortakMetinler.Count ? ortakMetinler[i] : "",
                        "inlineStr" => string.Concat(hucre.Descendants(ana + "t").Select(t => t.Value)),
                        "b" => deger == "1" ? "TRUE" : "FALSE",
                        _ => deger,
                    };
                }

                // Atlanan satırlar boş satır olarak korunur
                if ((int?)satir.Attribute("r") is int satirNo)
                    while (satirlar.Count < satirNo - 1) satirlar.Add(Array.Empty<string>());

                // The array length is the highest column + 1, with gaps filled by "": cells in A
                // and C give ["a", "", "c"].
                var dizi = new string[hucreler.Count == 0 ? 0 : hucreler.Keys.Max() + 1];
                for (int j = 0; j < dizi.Length; j++)
                    dizi[j] = hucreler.TryGetValue(j, out var metin) ? metin : "";
                // Because of the padding above, a row with r=5 lands at index 4, so list index + 1
                // equals the sheet row number when rows carry r.
                satirlar.Add(dizi);
            }
            sayfalar[ad] = satirlar;
        }
        return sayfalar;
    }

    /// <summary>
    /// Reads only the leading letters; "AB12" gives 1*26 + 2 = 28, so the result is 27. An address
    /// with no letters gives 0.
    /// </summary>
    private static int SutunIndisi(string adres)
    {
        int n = 0;
        foreach (char ch in adres)
        {
            if (ch >= 'A' && ch <= 'Z') n = n * 26 + (ch - 'A' + 1);
            else if (ch >= 'a' && ch <= 'z') n = n * 26 + (ch - 'a' + 1);
            else break;
        }
        return Math.Max(0, n - 1);
    }

    public static List<string[]> Csv(string yol) => CsvMetin(MetneCevir(File.ReadAllBytes(yol)));

    private static string MetneCevir(byte[] veri)
    {
        try
        {
            // The decoder throws on invalid bytes, which sends non-UTF-8 files to the fallback;
            // GetString keeps a BOM character, so it is trimmed.
            return new UTF8Encoding(false, true).GetString(veri).TrimStart('\uFEFF');
        }
        catch (DecoderFallbackException)
        {
            // The provider must be registered before code page 1254 can be obtained; that
            // single-byte page decodes any byte, so the fallback does not throw on content.
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
            return Encoding.GetEncoding(1254).GetString(veri);
        }
    }

    public static List<string[]> CsvMetin(string metin)
    {
        // Ayırıcı: ilk dolu satırda en sık geçen karakter
        string ilkSatir = metin.Split('\n').FirstOrDefault(s => s.Trim().Length > 0) ?? "";
        // Counts ';', ',' and tab in the first non-blank line. OrderByDescending is stable, so
        // ties, including all-zero counts, go to ';'. For example, "a;b,c;d" gives 2 against 1, so
        // the delimiter is ';'.
        char ayirici = new[] { ';', ',', '\t' }.OrderByDescending(a => ilkSatir.Count(ch => ch == a)).First();

        var satirlar = new List<string[]>();
        var alanlar = new List<string>();
        var alan = new StringBuilder();
        // While inside quotes, delimiters, CR and LF are kept as data, so a field can span lines;
        // a doubled quote becomes one literal quote.
        bool tirnakIci = false;
        for (int i = 0; i < metin.Length; i++)
        {
            char ch = metin[i];
            if (tirnakIci)
            {
                if (ch == '"')
                {
                    if (i + 1 < metin.Length && metin[i + 1] == '"') { alan.Append('"'); i++; }
                    else tirnakIci = false;
                }
                else alan.Append(ch);
            }
            else if (ch == '"') tirnakIci = true;
            else if (ch == ayirici) { alanlar.Add(alan.ToString()); alan.Clear(); }
            else if (ch == '\r') { }
            else if (ch == '\n')
            {
                alanlar.Add(alan.ToString());
                alan.Clear();
                satirlar.Add(alanlar.ToArray());
                alanlar.Clear();
            }
            else alan.Append(ch);
        }
        // Flushes a last line that has no trailing newline; after a final newline nothing is
        // pending, so no extra empty row is added. A blank line in the middle yields a row holding
        // one empty field.
        if (alan.Length > 0 || alanlar.Count > 0)
        {
            alanlar.Add(alan.ToString());
            satirlar.Add(alanlar.ToArray());
        }
        return satirlar;
    }

    /// <summary>
    /// Tries the exact entry name first, then a case-insensitive match, otherwise throws; so a
    /// missing workbook.xml or workbook relations part fails the whole read.
    /// </summary>
    private static XDocument Belge(ZipArchive zip, string ad)
    {
        var giris = zip.GetEntry(ad)
            ?? zip.Entries.FirstOrDefault(g => string.Equals(g.FullName, ad, StringComparison.OrdinalIgnoreCase))
            ?? throw new InvalidDataException("XLSX içinde bulunamadı: " + ad);
        using var akis = giris.Open();
        return XDocument.Load(akis);
    }
}
