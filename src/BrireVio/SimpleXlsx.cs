/*
 * Exchanges the 2D settlement form's data with .xlsx files. ReadSheets turns every worksheet into
 * rows of cell text, with list position equal to the 0-based column. Its two users work from that:
 * ReadSurfacePoints takes numeric X, Y, p triples from the first sheet. ReadStructuralReactions
 * finds a header row, maps column titles to keys, finds the force and moment units, and converts
 * every reaction row to tf and tf·m. Writing builds one sheet and passes it to XlsxYazici.Uret.
 */
using System.Globalization;
using System.IO.Compression;
using System.Xml.Linq;
using BrireVio.Models;
using ZeminIyilestirme.Rapor;

namespace BrireVio;

/// <summary>
/// 2B oturma formunun Excel (.xlsx) alışverişi: radye yüzey yük haritası (X, Y, p) ve üst yapı
/// taban reaksiyonları. Okuma yalnız System.IO.Compression ile yapılır; yazma
/// <see cref="XlsxYazici"/> ile.
/// </summary>
internal static class SimpleXlsx
{
    /// <summary>Reaksiyon tablosunun bir satırı; kuvvetler tf, momentler tf·m'ye çevrilmiştir.</summary>
    internal sealed record StructuralReactionRow(
        string Floor,
        string Element,
        string Combination,
        decimal Location,
        decimal F1,
        decimal F2,
        decimal F3,
        decimal M1,
        decimal M2,
        decimal M3);

    /// <summary>
    /// Unit names and scale factors describe the sheet whose rows were read. If no sheet has a
    /// header, the defaults tf, tf·m and 1 remain and Rows is empty.
    /// </summary>
    internal sealed class StructuralReactionReadResult
    {
        public List<StructuralReactionRow> Rows { get; } = new();
        /// <summary>
        /// Value returns 0 for a column that is absent, so HasM2 and HasM3 are the only way to tell
        /// a missing moment column from real zeros.
        /// </summary>
        public bool HasM2 { get; set; }
        public bool HasM3 { get; set; }
        public string ForceUnit { get; set; } = "tf";
        public string MomentUnit { get; set; } = "tf·m";
        public decimal ForceScaleToTf { get; set; } = 1m;
        public decimal MomentScaleToTfm { get; set; } = 1m;
    }

    private static readonly XNamespace S = "http://schemas.openxmlformats.org/spreadsheetml/2006/main";
    private static readonly XNamespace R = "http://schemas.openxmlformats.org/officeDocument/2006/relationships";
    /// <summary>
    /// The package relationships namespace, used for the Relationship elements in
    /// workbook.xml.rels.
    /// </summary>
    private static readonly XNamespace PR = "http://schemas.openxmlformats.org/package/2006/relationships";

    /// <summary>
    /// İlk sayfanın ilk üç sütunu sayı olan satırlarını (X, Y, p) okur; başlık ve boş satırlar atlanır.
    /// </summary>
    internal static List<TwoDSurfaceLoadPoint> ReadSurfacePoints(string path)
    {
        var points = new List<TwoDSurfaceLoadPoint>();
        var sheets = ReadSheets(path);
        if (sheets.Count == 0) return points;
        // Only the first sheet is used. A row counts only if its first three cells parse as
        // numbers, so the "X (m)" header row and text rows drop out.
        foreach (var row in sheets[0])
        {
            if (row.Count < 3) continue;
            if (TryNumber(row[0], out var x) && TryNumber(row[1], out var y) && TryNumber(row[2], out var p))
                points.Add(new TwoDSurfaceLoadPoint { X = x, Y = y, Pressure = p });
        }
        return points;
    }

    /// <summary>Yük haritasını tek sayfalık bir çalışma kitabı olarak yazar (X, Y, p başlıklı).</summary>
    internal static void WriteSurfacePoints(string path, IEnumerable<(decimal X, decimal Y, decimal P)> rows)
    {
        var sayfa = new XlsxSayfa { Ad = "Yuzey_Yuku" };
        // The text header written here fails TryNumber when the file is read back, so
        // ReadSurfacePoints returns exactly the data rows.
        sayfa.Satir("X (m)", "Y (m)", "p (kPa)");
        foreach (var (x, y, p) in rows) sayfa.Satir(x, y, p);
        File.WriteAllBytes(path, XlsxYazici.Uret(new[] { sayfa }));
    }

    /// <summary>
    /// Üst yapı taban reaksiyonlarını okur. Başlık satırı F1 (ya da P) sütununu taşıyan ilk
    /// satırdır; birim başlıktaki parantezden ("F1 (kN)") ya da başlığın hemen altındaki birim
    /// satırından alınır. Birim bulunamazsa tf / tf·m kabul edilir.
    /// </summary>
    internal static StructuralReactionReadResult ReadStructuralReactions(string path)
    {
        var result = new StructuralReactionReadResult();
        foreach (var sheet in ReadSheets(path))
        {
            // The header is the first row with any cell that Column maps to F1 or P. Sheets
            // without such a row are skipped.
            int header = sheet.FindIndex(r => r.Any(c => Column(c) is "F1" or "P"));
            if (header < 0) continue;
            var cols = new Dictionary<string, int>(StringComparer.Ordinal);
            var units = new Dictionary<string, string>(StringComparer.Ordinal);
            for (int i = 0; i < sheet[header].Count; i++)
            {
                var key = Column(sheet[header][i]);
                // Unrecognised titles are ignored, and the first column with a given key wins over
                // later duplicates.
                if (key.Length == 0 || cols.ContainsKey(key)) continue;
                cols[key] = i;
                var unit = UnitInParentheses(sheet[header][i]);
                if (unit.Length > 0) units[key] = unit;
            }
            // The header was found through F1 or P, so after this line cols["F1"] always exists
            // and the lookups below cannot fail.
            if (!cols.ContainsKey("F1") && cols.TryGetValue("P", out var pCol)) cols["F1"] = pCol;
            // A unit row is looked for only when no header cell had a unit in parentheses.
            if (units.Count == 0 && header + 1 < sheet.Count)
            {
                // Birim satırı: başlığın altında, kuvvet sütununda sayı yerine birim yazan satır.
                var next = sheet[header + 1];
                // If the cell under the force heading is non-empty but not a number, for example
                // "kN", the whole row is read as units. header is then advanced so that data
                // starts after that row.
                if (Cell(next, cols["F1"]).Length > 0 && !TryNumber(Cell(next, cols["F1"]), out _))
                {
                    foreach (var kv in cols) units[kv.Key] = Cell(next, kv.Value).Trim();
                    header++;
                }
            }

            string forceUnit = units.TryGetValue("F1", out var fu) && fu.Length > 0 ? fu : "tf";
            // The moment unit is taken from the first non-empty unit of M2, then M3, then M1.
            // Without one, it is tf·m.
            string momentUnit = new[] { "M2", "M3", "M1" }.Select(k => units.TryGetValue(k, out var mu) ? mu : "")
                .FirstOrDefault(u => u.Length > 0) ?? "tf·m";
            result.ForceUnit = forceUnit;
            result.MomentUnit = momentUnit;
            result.ForceScaleToTf = ForceScale(forceUnit);
            result.MomentScaleToTfm = MomentScale(momentUnit);
            result.HasM2 = cols.ContainsKey("M2");
            result.HasM3 = cols.ContainsKey("M3");

            // A missing column or non-numeric text gives 0. LOCATION is read with scale 1, so it
            // is never unit-converted.
            decimal Value(List<string> row, string key, decimal scale) =>
                cols.TryGetValue(key, out var c) && TryNumber(Cell(row, c), out var v) ? v * scale : 0m;
            string Text(List<string> row, string key) => cols.TryGetValue(key, out var c) ? Cell(row, c).Trim() : string.Empty;

            foreach (var row in sheet.Skip(header + 1))
            {
                // Only rows that carry a numeric F1 are reactions; blank and note rows are skipped.
                if (!TryNumber(Cell(row, cols["F1"]), out _)) continue;
                result.Rows.Add(new StructuralReactionRow(
                    Text(row, "FLOOR"),
                    Text(row, "ELEMENT"),
                    Text(row, "COMBINATION"),
                    Value(row, "LOCATION", 1m),
                    Value(row, "F1", result.ForceScaleToTf),
                    Value(row, "F2", result.ForceScaleToTf),
                    Value(row, "F3", result.ForceScaleToTf),
                    Value(row, "M1", result.MomentScaleToTfm),
                    Value(row, "M2", result.MomentScaleToTfm),
                    Value(row, "M3", result.MomentScaleToTfm)));
            }
            // Only the first sheet with a header is read. Later sheets are not looked at.
            return result;
        }
        return result;
    }

    /// <summary>Başlık hücresini sütun anahtarına çevirir; tanınmayan başlık boş döner.</summary>
    private static string Column(string header)
    {
        // Only the text before "(" is matched, trimmed and upper-cased, so "F1 (kN)" gives "F1".
        // Invariant upper-casing turns "i" into "I", and the dotted capital "İ" is replaced by
        // "I", so "KOMBİNASYON" still matches.
        var h = header ?? string.Empty;
        int paren = h.IndexOf('(');
        if (paren >= 0) h = h[..paren];
        h = h.Trim().ToUpperInvariant().Replace("İ", "I");
        return h switch
        {
            "F1" or "F2" or "F3" or "M1" or "M2" or "M3" or "P" => h,
            "STORY" or "KAT" => "FLOOR",
            "ELEMENT" or "ELEMAN" or "LABEL" or "COLUMN" or "KOLON" or "PIER" or "JOINT" or "UNIQUE NAME" => "ELEMENT",
            "COMBINATION" or "KOMBINASYON" or "COMBO" or "OUTPUT CASE" or "LOAD CASE/COMBO" => "COMBINATION",
            "LOCATION" or "KONUM" or "STATION" => "LOCATION",
            _ => string.Empty
        };
    }

    private static string UnitInParentheses(string header)
    {
        // Takes the text between the first "(" and the last ")", so "M3 (kN·m)" gives "kN·m".
        // Without a pair in that order it returns empty.
        int a = header.IndexOf('('), b = header.LastIndexOf(')');
        return a >= 0 && b > a ? header.Substring(a + 1, b - a - 1).Trim() : string.Empty;
    }

    /// <summary>Kuvvet biriminden tf'ye çarpan (1 tf = 9.80665 kN).</summary>
    private static decimal ForceScale(string unit) => Normalize(unit) switch
    {
        "KN" => 1m / 9.80665m,
        "N" => 1m / 9806.65m,
        "MN" => 1000m / 9.80665m,
        "KGF" or "KG" => 0.001m,
        _ => 1m
    };

    /// <summary>Moment biriminden tf·m'ye çarpan.</summary>
    private static decimal MomentScale(string unit) => Normalize(unit) switch
    {
        "KNM" => 1m / 9.80665m,
        "NM" => 1m / 9806.65m,
        "MNM" => 1000m / 9.80665m,
        "KNCM" => 0.01m / 9.80665m,
        "TFCM" or "TONFCM" => 0.01m,
        "KGFM" or "KGM" => 0.001m,
        _ => 1m
    };

    /// <summary>
    /// Keeps letters only, upper-cased, so "kN·m", "kN-m" and "kNm" all become "KNM", and "tf·m"
    /// becomes "TFM", which takes the default factor 1.
    /// </summary>
    private static string Normalize(string unit) =>
        new string((unit ?? string.Empty).ToUpperInvariant().Where(char.IsLetter).ToArray());

    /// <summary>
    /// An index outside the row, including -1, gives an empty string instead of throwing.
    /// </summary>
    private static string Cell(List<string> row, int index) => index >= 0 && index < row.Count ? row[index] ?? string.Empty : string.Empty;

    /// <summary>
    /// The invariant culture is tried first: "12.5" gives 12.5 and "1.234" gives 1.234. The Float
    /// style allows no group separator, so "12,5" fails there and is parsed with the tr-TR comma
    /// decimal as 12.5.
    /// </summary>
    private static bool TryNumber(string text, out decimal value)
    {
        value = 0m;
        var t = (text ?? string.Empty).Trim();
        if (t.Length == 0) return false;
        if (decimal.TryParse(t, NumberStyles.Float, CultureInfo.InvariantCulture, out value)) return true;
        return decimal.TryParse(t, NumberStyles.Float, CultureInfo.GetCultureInfo("tr-TR"), out value);
    }

    /// <summary>Her çalışma sayfasını, çalışma kitabındaki sırayla, satır → hücre metinleri olarak okur.</summary>
    private static List<List<List<string>>> ReadSheets(string path)
    {
        using var zip = ZipFile.OpenRead(path);
        var shared = new List<string>();
        var sst = zip.GetEntry("xl/sharedStrings.xml");
        if (sst != null)
        {
            using var s = sst.Open();
            // Shared strings are joined from their t runs exactly as in RetainingXlsx.Oku. The
            // list index is the value that t="s" cells hold.
            shared.AddRange(XDocument.Load(s).Root!.Elements(S + "si")
                .Select(si => string.Concat(si.Descendants(S + "t").Select(t => t.Value))));
        }

        var sheetPaths = new List<string>();
        // A package with no workbook part throws InvalidDataException instead of returning no
        // sheets.
        var wb = zip.GetEntry("xl/workbook.xml") ?? throw new InvalidDataException("xl/workbook.xml bulunamadı.");
        var relsEntry = zip.GetEntry("xl/_rels/workbook.xml.rels");
        var targets = new Dictionary<string, string>(StringComparer.Ordinal);
        if (relsEntry != null)
        {
            using var s = relsEntry.Open();
            foreach (var rel in XDocument.Load(s).Root!.Elements(PR + "Relationship"))
            {
                // Targets are stored as package paths: "/xl/worksheets/sheet1.xml" and
                // "worksheets/sheet1.xml" both become "xl/worksheets/sheet1.xml".
                var target = ((string?)rel.Attribute("Target") ?? string.Empty).TrimStart('/');
                targets[(string?)rel.Attribute("Id") ?? string.Empty] = target.StartsWith("xl/", StringComparison.Ordinal) ? target : "xl/" + target;
            }
        }
        using (var s = wb.Open())
        {
            // Sheets are collected in workbook order, which fixes what sheets[0] means to
            // ReadSurfacePoints.
            foreach (var sheet in XDocument.Load(s).Descendants(S + "sheet"))
            {
                var id = (string?)sheet.Attribute(R + "id") ?? string.Empty;
                if (targets.TryGetValue(id, out var p)) sheetPaths.Add(p);
            }
        }
        // If no sheet could be resolved through relationships, every .xml entry under
        // xl/worksheets/ is used, in the order the zip lists its entries.
        if (sheetPaths.Count == 0)
            sheetPaths.AddRange(zip.Entries.Select(e => e.FullName)
                .Where(n => n.StartsWith("xl/worksheets/", StringComparison.Ordinal) && n.EndsWith(".xml", StringComparison.Ordinal)));

        var sheets = new List<List<List<string>>>();
        foreach (var sheetPath in sheetPaths)
        {
            var entry = zip.GetEntry(sheetPath);
            if (entry == null) continue;
            using var s = entry.Open();
            var rows = new List<List<string>>();
            foreach (var row in XDocument.Load(s).Descendants(S + "row"))
            {
                var cells = new List<string>();
                // next holds the column after the previous cell, so a cell without an r attribute
                // is placed right after it.
                int next = 0;
                foreach (var c in row.Elements(S + "c"))
                {
                    var reference = (string?)c.Attribute("r");
                    int index = reference == null ? next : ColumnIndex(reference);
                    while (cells.Count < index) cells.Add(string.Empty);
                    var type = (string?)c.Attribute("t");
                    var v = (string?)c.Element(S + "v") ?? string.Empty;
                    // Any type other than s and inlineStr, numbers included, keeps its raw v text.
                    string text = type switch
                    {
                        "s" => int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out var k) && k >= 0 && k < shared.Count ? shared[k] : string.Empty,
                        "inlineStr" => string.Concat(c.Descendants(S + "t").Select(t => t.Value)),
                        _ => v
                    };
                    // A cell whose index is already taken, because it is out of order or repeated,
                    // overwrites the earlier text.
                    if (cells.Count == index) cells.Add(text); else cells[index] = text;
                    next = index + 1;
                }
                // The row's r attribute is ignored, so rows the file leaves out are missing here,
                // and a list index need not equal the sheet row number.
                rows.Add(cells);
            }
            sheets.Add(rows);
        }
        return sheets;
    }

    /// <summary>"C12" → 2 (sıfır tabanlı sütun).</summary>
    private static int ColumnIndex(string reference)
    {
        // Only leading letters count: "AA7" gives 27 and index 26. A reference with no letters
        // gives n = 0, which Math.Max turns into column 0.
        int n = 0;
        foreach (char ch in reference)
        {
            if (!char.IsLetter(ch)) break;
            n = n * 26 + (char.ToUpperInvariant(ch) - 'A' + 1);
        }
        return Math.Max(0, n - 1);
    }
}
