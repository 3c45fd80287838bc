/*
 * Builds an .xlsx workbook in memory and writes it out. AddSheets turns each row into an object
 * array and stores it under a cleaned, unique sheet name. Save then writes the SpreadsheetML parts
 * into a zip archive: one worksheet part per sheet, plus the content types, package relationships,
 * workbook and workbook relationships. Sheets are numbered from 1 in the order added, and that one
 * number serves as the part name, sheetId and rId, which keeps the three lists aligned. AppendRow
 * picks each cell's type from its runtime value, and Esc cleans every piece of text that goes into
 * XML.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Security;
using System.Text;

namespace Dialogs;

/// <summary>
/// Collects named sheets (a header row and data rows) and writes them as one .xlsx workbook.
/// Numbers are written as numeric cells and everything else as inline text.
/// </summary>
internal sealed class SpreadsheetExporter
{
    /// <summary>
    /// Keeps insertion order, which decides each sheet's number when saving; names stored here are
    /// already unique.
    /// </summary>
    private readonly List<(string Name, string[] Headers, List<object?[]> Rows)> sheets = new();

    public int SheetCount => sheets.Count;

    public void AddSheets(string name, string[] headers, IEnumerable<IEnumerable> rows)
    {
        var list = new List<object?[]>();
        if (rows != null)
        {
            foreach (IEnumerable row in rows)
            {
                // A null row becomes an empty row, which still uses up a row number in the sheet.
                list.Add(row == null ? Array.Empty<object?>() : row.Cast<object?>().ToArray());
            }
        }
        // The name is made unique before this sheet is added, so UniqueName only compares against
        // earlier sheets; null headers mean no header row.
        sheets.Add((UniqueName(name), headers ?? Array.Empty<string>(), list));
    }

    /// <summary>Excel sheet names: at most 31 characters, none of []:*?/\ and unique.</summary>
    private string UniqueName(string name)
    {
        // Drops the characters Excel forbids in sheet names, e.g. "Kat/Zemin:1" becomes
        // "KatZemin1".
        string clean = new string((name ?? string.Empty).Where(c => "[]:*?/\\".IndexOf(c) < 0).ToArray()).Trim();
        // The fallback uses the position the sheet will take, e.g. the third sheet gets "Sheet3";
        // if that name is already taken, the loop below resolves it.
        if (clean.Length == 0) clean = "Sheet" + (sheets.Count + 1).ToString(CultureInfo.InvariantCulture);
        if (clean.Length > 31) clean = clean.Substring(0, 31);
        string result = clean;
        // The comparison ignores case, as Excel does; n starts at 2, so a second "Data" becomes
        // "Data (2)" and a third becomes "Data (3)".
        for (int n = 2; sheets.Any(s => string.Equals(s.Name, result, StringComparison.OrdinalIgnoreCase)); n++)
        {
            string suffix = " (" + n.ToString(CultureInfo.InvariantCulture) + ")";
            // Shortens the base so that base plus suffix fits in 31 characters: a 31-character
            // name with " (2)" keeps its first 27 characters.
            result = (clean.Length + suffix.Length > 31 ? clean.Substring(0, 31 - suffix.Length) : clean) + suffix;
        }
        return result;
    }

    public void Save(string path)
    {
        using FileStream stream = new FileStream(path, FileMode.Create, FileAccess.Write);
        // FileMode.Create replaces any existing file at the path.
        Save(stream);
    }

    public void Save(Stream stream)
    {
        using ZipArchive zip = new ZipArchive(stream, ZipArchiveMode.Create, leaveOpen: true);
        // With no sheets added, one empty "Sheet1" is written so the workbook still has a sheet.
        var sheetList = sheets.Count > 0 ? sheets : new List<(string, string[], List<object?[]>)> { ("Sheet1", Array.Empty<string>(), new List<object?[]>()) };
        var types = new StringBuilder();
        var wbSheets = new StringBuilder();
        var wbRels = new StringBuilder();
        for (int i = 0; i < sheetList.Count; i++)
        {
            int n = i + 1;
            types.Append("<Override PartName=\"/xl/worksheets/sheet").Append(n).Append(".xml\" ContentType=\"application/vnd.openxmlformats-officedocument.spreadsheetml.worksheet+xml\"/>");
            wbSheets.Append("<sheet name=\"").Append(Esc(sheetList[i].Item1)).Append("\" sheetId=\"").Append(n).Append("\" r:id=\"rId").Append(n).Append("\"/>");
            wbRels.Append("<Relationship Id=\"rId").Append(n).Append("\" Type=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships/worksheet\" Target=\"worksheets/sheet").Append(n).Append(".xml\"/>");
            Write(zip, "xl/worksheets/sheet" + n + ".xml", SheetXml(sheetList[i].Item2, sheetList[i].Item3));
        }
        Write(zip, "[Content_Types].xml",
            "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?><Types xmlns=\"http://schemas.openxmlformats.org/package/2006/content-types\">" +
            "<Default Extension=\"rels\" ContentType=\"application/vnd.openxmlformats-package.relationships+xml\"/><Default Extension=\"xml\" ContentType=\"application/xml\"/>" +
            "<Override PartName=\"/xl/workbook.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.spreadsheetml.sheet.main+xml\"/>" + types + "</Types>");
        Write(zip, "_rels/.rels",
            "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?><Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\">" +
            "<Relationship Id=\"rId1\" Type=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships/officeDocument\" Target=\"xl/workbook.xml\"/></Relationships>");
        Write(zip, "xl/workbook.xml",
            "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?><workbook xmlns=\"http://schemas.openxmlformats.org/spreadsheetml/2006/main\" xmlns:r=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships\"><sheets>" +
            wbSheets + "</sheets></workbook>");
        Write(zip, "xl/_rels/workbook.xml.rels",
            "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?><Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\">" + wbRels + "</Relationships>");
    }

    private static string SheetXml(string[] headers, List<object?[]> rows)
    {
        var sb = new StringBuilder("<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?><worksheet xmlns=\"http://schemas.openxmlformats.org/spreadsheetml/2006/main\"><sheetData>");
        int r = 1;
        // The header row takes row 1 only when headers exist; otherwise data starts at row 1.
        if (headers.Length > 0) AppendRow(sb, r++, headers);
        foreach (object?[] row in rows) AppendRow(sb, r++, row);
        return sb.Append("</sheetData></worksheet>").ToString();
    }

    private static void AppendRow(StringBuilder sb, int r, object?[] cells)
    {
        sb.Append("<row r=\"").Append(r).Append("\">");
        for (int c = 0; c < cells.Length; c++)
        {
            string reference = Column(c) + r.ToString(CultureInfo.InvariantCulture);
            object? v = cells[c];
            switch (v)
            {
                // A null value writes no cell, leaving a blank, while later cells keep their own
                // column letters.
                case null:
                    break;
                // "R" with the invariant culture gives a round-trippable number with a dot as the
                // decimal separator; NaN and infinities fall to the default case and become text.
                case double d when double.IsFinite(d):
                    sb.Append("<c r=\"").Append(reference).Append("\"><v>").Append(d.ToString("R", CultureInfo.InvariantCulture)).Append("</v></c>");
                    break;
                case float f when !float.IsNaN(f) && !float.IsInfinity(f):
                    sb.Append("<c r=\"").Append(reference).Append("\"><v>").Append(((double)f).ToString("R", CultureInfo.InvariantCulture)).Append("</v></c>");
                    break;
                // Other numeric types, such as byte or uint, are not matched here and are written
                // as text by the default case.
                case int or long or short or decimal:
                    sb.Append("<c r=\"").Append(reference).Append("\"><v>").Append(Convert.ToString(v, CultureInfo.InvariantCulture)).Append("</v></c>");
                    break;
                default:
                    sb.Append("<c r=\"").Append(reference).Append("\" t=\"inlineStr\"><is><t xml:space=\"preserve\">")
                      .Append(Esc(Convert.ToString(v, CultureInfo.InvariantCulture) ?? string.Empty)).Append("</t></is></c>");
                    break;
            }
        }
        sb.Append("</row>");
    }

    private static string Column(int index)
    {
        string name = string.Empty;
        // Works in base 26 with no zero digit: index 26 gives n=27, whose last letter is (26 % 26)
        // → 'A'; then n=(26)/26=1 gives 'A', so the result is "AA".
        for (int n = index + 1; n > 0; n = (n - 1) / 26)
        {
            name = (char)('A' + (n - 1) % 26) + name;
        }
        return name;
    }

    private static string Esc(string text)
    {
        var sb = new StringBuilder(text.Length);
        foreach (char ch in text)
        {
            // Control characters other than tab, LF and CR are not allowed in XML 1.0, so they are
            // dropped before escaping &, <, >, " and '.
            if (ch < 0x20 && ch != '\t' && ch != '\n' && ch != '\r') continue;
            sb.Append(ch);
        }
        return SecurityElement.Escape(sb.ToString()) ?? string.Empty;
    }

    private static void Write(ZipArchive zip, string name, string content)
    {
        using StreamWriter writer = new StreamWriter(zip.CreateEntry(name, CompressionLevel.Optimal).Open(), new UTF8Encoding(false));
        writer.Write(content);
    }
}
