/*
 * Builds a minimal xlsx package in memory as handwritten XML inside a ZipArchive: the workbook,
 * the package and workbook relationships, the content types, and one worksheet part per non-empty
 * sheet. Sheet i, numbered from 1 after empty sheets are dropped, is bound through sheetId i,
 * relationship rId{i} and part sheet{i}.xml, so all three loops must use the same filtered list
 * and numbering. Cells are written inline, so no shared-string or styles part is produced. Kaydet
 * writes the bytes through OrtakDosyaYaz and then passes the path to OrtakBelgeCevirici.
 */
using System.Globalization;
using System.IO.Compression;
using System.Text;
using QuadeLin.Ortak;

namespace ZeminIyilestirme.Rapor;

/// <summary>Çok sayfalı xlsx üretimi (salt System.IO.Compression ile).</summary>
public static class XlsxYazici
{
    public static void Kaydet(string yol, IEnumerable<XlsxSayfa> sayfalar)
    {
        OrtakDosyaYaz.Bayt(yol, Uret(sayfalar));
        OrtakBelgeCevirici.Dosya(yol);
    }

    public static byte[] Uret(IEnumerable<XlsxSayfa> sayfalar)
    {
        // Sheets without rows are dropped before numbering. If every sheet is empty, an exception
        // is thrown.
        List<XlsxSayfa> liste = sayfalar.Where(s => s.Satirlar.Count > 0).ToList();
        if (liste.Count == 0)
        {
            throw new InvalidOperationException("En az bir sayfada veri olmalı.");
        }
        using MemoryStream ms = new();
        // leaveOpen is true so ms stays readable; disposing the archive writes the zip directory,
        // so ToArray must stay after this block.
        using (ZipArchive zip = new(ms, ZipArchiveMode.Create, true))
        {
            StringBuilder sayfaEls = new(
                "<workbook xmlns=\"http://schemas.openxmlformats.org/spreadsheetml/2006/main\" xmlns:r=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships\"><sheets>");
            for (int i = 1; i <= liste.Count; i++)
            {
                sayfaEls.Append($"<sheet name=\"{Kac(SayfaAdi(liste[i - 1].Ad, i))}\" sheetId=\"{i}\" r:id=\"rId{i}\"/>");
            }

            sayfaEls.Append("</sheets></workbook>");
            Dosya(zip, "xl/workbook.xml", sayfaEls.ToString());
            // The package root relationship that points to the workbook part.
            Dosya(
                zip,
                "_rels/.rels",
                "<Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\"><Relationship Id=\"rId1\" "
                + "Type=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships/officeDocument\" Target=\"xl/workbook.xml\"/></Relationships>");
            StringBuilder rels = new(
                "<Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\">");
            // Default types cover .rels and .xml, and each part then gets an override with its
            // spreadsheet content type.
            StringBuilder ct = new(
                "<Types xmlns=\"http://schemas.openxmlformats.org/package/2006/content-types\"><Default Extension=\"rels\" ContentType=\"application/vnd.openxmlformats-package.relationships+xml\"/>"
                + "<Default Extension=\"xml\" ContentType=\"application/xml\"/><Override PartName=\"/xl/workbook.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.spreadsheetml.sheet.main+xml\"/>");
            for (int j = 1; j <= liste.Count; j++)
            {
                rels.Append(
                    $"<Relationship Id=\"rId{j}\" Type=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships/worksheet\" Target=\"worksheets/sheet{j}.xml\"/>");
                ct.Append($"<Override PartName=\"/xl/worksheets/sheet{j}.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.spreadsheetml.worksheet+xml\"/>");
            }

            rels.Append("</Relationships>");
            ct.Append("</Types>");
            Dosya(zip, "xl/_rels/workbook.xml.rels", rels.ToString());
            Dosya(zip, "[Content_Types].xml", ct.ToString());
            for (int k = 1; k <= liste.Count; k++)
            {
                Dosya(zip, $"xl/worksheets/sheet{k}.xml", Sayfa(liste[k - 1]));
            }
        }

        return ms.ToArray();
    }

    private static string Sayfa(XlsxSayfa s)
    {
        StringBuilder v = new(
            "<worksheet xmlns=\"http://schemas.openxmlformats.org/spreadsheetml/2006/main\"><sheetData>");
        for (int ri = 0; ri < s.Satirlar.Count; ri++)
        {
            // Row numbers are 1-based, so ri 0 becomes row 1 and cell references like A1.
            v.Append($"<row r=\"{ri + 1}\">");
            var c = s.Satirlar[ri];
            for (int ci = 0; ci < c.Length; ci++)
            {
                object? x = c[ci];
                // A null cell is omitted, but column letters still come from ci, so later cells in
                // the row keep their columns.
                if (x == null)
                {
                    continue;
                }

                string hucre = Kolon(ci) + (ri + 1);
                // Numeric values are written with the invariant culture so the decimal separator
                // is a dot. Any other object becomes inline text through ToString, which for types
                // such as DateTime follows the current culture.
                if (x is double or float or int or long or decimal)
                {
                    double n = Convert.ToDouble(x, CultureInfo.InvariantCulture);
                    if (double.IsNaN(n) || double.IsInfinity(n))
                    {
                        // The cell is left out entirely and reads as empty.
                        continue; // Excel NaN/∞ hücre yazmayı sevmez
                    }
                    v.Append($"<c r=\"{hucre}\"><v>{n.ToString(CultureInfo.InvariantCulture)}</v></c>");
                }
                else
                {
                    v.Append($"<c r=\"{hucre}\" t=\"inlineStr\"><is><t>{Kac(x.ToString() ?? string.Empty)}</t></is></c>");
                }
            }

            v.Append("</row>");
        }

        v.Append("</sheetData></worksheet>");
        return v.ToString();
    }

    /// <summary>Excel sayfa adı kuralları: en fazla 31 karakter, yasak karakterler [ ] : * ? / \ temizlenir.</summary>
    private static string SayfaAdi(string ad, int sira)
    {
        // Drops forbidden characters and trims, so "Özet: A/B" becomes "Özet AB". An empty result
        // falls back to "Sayfa" plus the position, and the name is cut to 31 characters.
        string r = new string(ad.Where(ch => ch is not (':' or '\\' or '/' or '?' or '*' or '[' or ']')).ToArray()).Trim();
        if (r.Length == 0)
        {
            r = "Sayfa" + sira;
        }
        return r.Length > 31 ? r[..31] : r;
    }

    /// <summary>
    /// Converts a zero-based index to letters in bijective base 26: 0 → A, 25 → Z, 26 → AA, 27 →
    /// AB. Tracing 27: 27 % 26 = 1 gives B and n becomes 0, then A is prepended.
    /// </summary>
    private static string Kolon(int sira)
    {
        string r = string.Empty;
        int n = sira;
        do
        {
            r = (char)('A' + (n % 26)) + r;
            n = n / 26 - 1;
        } while (n >= 0);
        return r;
    }

    /// <summary>
    /// &amp; is replaced first so the entities added afterwards are not escaped again. Quotes are
    /// escaped because sheet names sit inside an attribute.
    /// </summary>
    private static string Kac(string metin) =>
        metin.Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;").Replace("\"", "&quot;");

    private static void Dosya(ZipArchive zip, string ad, string icerik)
    {
        var giris = zip.CreateEntry(ad, CompressionLevel.Optimal);
        using Stream akis = giris.Open();
        // GetBytes emits no byte-order mark, and the parts carry no XML declaration, so readers
        // fall back to the UTF-8 default.
        byte[] baytlar = Encoding.UTF8.GetBytes(icerik);
        akis.Write(baytlar, 0, baytlar.Length);
    }
}
