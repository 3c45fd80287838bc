/*
 * Reads a JSON project file of an older layout into a new ProjectData, starting from a copy of the
 * supplied default settings. Each table in the file is an array whose first element carries a
 * "Columns" name list and "Rows" arrays. Name/value tables fill the site, building and soil
 * fields, and row tables become layers, SPT records, the Vs profile and pressuremeter points. A
 * missing table, column or unparseable cell yields a fallback value instead of an exception, while
 * read and JSON syntax errors from the first two lines of Import still propagate.
 */
using BrireVio.Models;
using System.Globalization;
using System.Text;
using System.Text.Json;

namespace BrireVio;

internal static class LegacyGeosImporter
{
    internal static ProjectData Import(string path, ProjectSettings defaults)
    {
        // The document is disposed when Import returns, so every JsonElement must be consumed
        // before then; ReadLayers and ReadSpt are lazy iterators, and AddRange enumerates them
        // fully while the document is still open.
        using var document = JsonDocument.Parse(File.ReadAllText(path));
        var root = document.RootElement;
        var constants = ReadNameValueTable(root, "SabitDegiskenler");
        var singles = ReadNameValueTable(root, "TekilDegiskenler");
        // Settings are cloned so that the writes at FirstSptElevation and SptInterval do not
        // change the caller's defaults object.
        var data = new ProjectData { Settings = CloneSettings(defaults) };

        data.Site.ProjectName = Text(constants, "arsa_proje");
        // The fallback is the new object's own value, so a missing or blank key keeps the model's
        // default instead of clearing it.
        data.Site.Longitude = Text(constants, "arsa_boylam", data.Site.Longitude);
        data.Site.Latitude = Text(constants, "arsa_enlem", data.Site.Latitude);
        data.Site.Area = Text(constants, "arsa_alan");
        data.Site.Parcel = Text(constants, "arsa_parsel");
        data.Site.Block = Text(constants, "arsa_ada");
        data.Site.Sheet = Text(constants, "arsa_pafta");
        data.Site.Neighborhood = Text(constants, "arsa_mahalle");
        data.Site.District = Text(constants, "arsa_ilce");
        data.Site.City = Text(constants, "arsa_il");
        data.Site.ZoningInfo = Text(constants, "arsa_imar");
        data.Site.Slope = Text(constants, "cmb_arsa_egim", data.Site.Slope);

        data.Building.ShortSide = Number(constants, "yapi_b", data.Building.ShortSide);
        data.Building.LongSide = Number(constants, "yapi_l", data.Building.LongSide);
        // The fallback area uses the sides read on the two lines above, so this must stay after
        // them: sides 12 and 20 with no area key give 240.
        data.Building.FootprintArea = Number(constants, "yapi_A", data.Building.ShortSide * data.Building.LongSide);
        data.Building.BasementCount = Integer(constants, "yapi_bodrumkat", data.Building.BasementCount);
        data.Building.FloorCount = Integer(constants, "yapi_toplamkat", data.Building.FloorCount);
        data.Building.FoundationDepth = Number(constants, "yapi_temelalt", data.Building.FoundationDepth);
        data.Building.MaxExcavationDepth = Number(constants, "yapi_kazilalt", data.Building.MaxExcavationDepth);
        data.Building.FoundationThickness = Number(constants, "yapi_temel_z", data.Building.FoundationThickness);
        data.Building.BuildingWeight = Number(constants, "yapi_w", data.Building.BuildingWeight);
        data.Building.AveragePressure = Number(constants, "txt_ort_gerilme", data.Building.AveragePressure);
        data.Building.MaximumPressure = Number(constants, "txt_max_gerilme", data.Building.MaximumPressure);

        data.Soil.GroundWaterLevel = Number(singles, "yass_", data.Soil.GroundWaterLevel);
        // Soil foundation depth falls back to the building foundation depth that was just
        // imported, not to a soil default.
        data.Soil.FoundationDepth = Number(singles, "temel_alti_derinligi", data.Building.FoundationDepth);
        data.Soil.Sds = Number(constants, "ana_sds", data.Soil.Sds);
        data.Soil.Mw = Number(constants, "ana_mw", data.Soil.Mw);
        // No fallback is given, so a missing elevation or offset becomes 0.
        data.Soil.BoreholeTopElevation = Number(singles, "sondaj_ust_kot");
        data.Soil.BoreholeOffset = Number(singles, "sondaj_x");
        data.Soil.SelectedSiteClass = Text(singles, "lbl_hesaplanan_yerelzemin", data.Soil.SelectedSiteClass);
        data.Settings.FirstSptElevation = Number(singles, "spt_ilk_kot", data.Settings.FirstSptElevation);
        data.Settings.SptInterval = Number(singles, "spt_ara", data.Settings.SptInterval);
        // Settings are read first and then copied into Soil, so both hold the same SPT start and
        // interval.
        data.Soil.FirstSptElevation = data.Settings.FirstSptElevation;
        data.Soil.SptInterval = data.Settings.SptInterval;

        var borehole = new BoreholeData
        {
            Name = Text(singles, "label_secilen_kuyu", "SK-1"),
            TopElevation = data.Soil.BoreholeTopElevation,
            SectionDistance = data.Soil.BoreholeOffset
        };
        borehole.Layers.AddRange(ReadLayers(root));
        borehole.SptRecords.AddRange(ReadSpt(root));
        // Every import produces exactly one borehole, which replaces whatever list the new
        // ProjectData started with.
        data.Boreholes = [borehole];

        data.Soil.VsProfile = ReadVs(root);
        data.Soil.Vs30 = Number(singles, "lbl_vs30");
        data.Soil.N60_30 = Number(singles, "lbl_n60_sonuc");

        var pres = ReadRows(root, "Presiyometre");
        foreach (var row in pres.Rows)
            data.Pressuremeter.TestPoints.Add(new PressuremeterTestPoint
            {
                Name = Cell(row, pres.Columns, "pno"),
                Depth = CellNumber(row, pres.Columns, "ph"),
                Em = CellNumber(row, pres.Columns, "pem"),
                Pln = CellNumber(row, pres.Columns, "ppln"),
                Pl = CellNumber(row, pres.Columns, "ppl")
            });

        return data;
    }

    /// <summary>
    /// Each layer row is mapped by column name, with the column names compared ignoring case.
    /// </summary>
    private static IEnumerable<SoilLayer> ReadLayers(JsonElement root)
    {
        var table = ReadRows(root, "ZeminVeri");
        foreach (var row in table.Rows)
        {
            var code = Cell(row, table.Columns, "zeminUSCS");
            // If both code columns are blank, SoilCode becomes "GW", but Description is still
            // built from the blank code and so gets the text for a missing description.
            if (string.IsNullOrWhiteSpace(code))
                code = Cell(row, table.Columns, "Zemin");
            var liquidLimit = Cell(row, table.Columns, "LL");
            var plasticLimit = Cell(row, table.Columns, "PL");
            var plasticityIndex = Cell(row, table.Columns, "PIz");
            // The 18.0 and 19.0 unit weights apply only when the cell is missing or unparseable; a
            // cell holding 0 parses to 0. Limits that are blank or exactly "0" become "NP".
            yield return new SoilLayer
            {
                TopElevation = CellNumber(row, table.Columns, "Kot1"),
                BottomElevation = CellNumber(row, table.Columns, "kot2"),
                SoilCode = string.IsNullOrWhiteSpace(code) ? "GW" : code,
                Description = LegacySoilDescription(code),
                NaturalUnitWeight = CellNumber(row, table.Columns, "dg_bha", 18.0m),
                SaturatedUnitWeight = CellNumber(row, table.Columns, "dy_bha", 19.0m),
                ElasticModulus = CellNumber(row, table.Columns, "E"),
                PoissonRatio = CellNumber(row, table.Columns, "P"),
                FineContent = CellNumber(row, table.Columns, "IDI"),
                FrictionAngle = CellNumber(row, table.Columns, "fi"),
                Cohesion = CellNumber(row, table.Columns, "c"),
                UndrainedStrength = CellNumber(row, table.Columns, "cu"),
                WaterContent = CellNumber(row, table.Columns, "Wn"),
                LiquidLimit = string.IsNullOrWhiteSpace(liquidLimit) || liquidLimit == "0" ? "NP" : liquidLimit,
                PlasticLimit = string.IsNullOrWhiteSpace(plasticLimit) || plasticLimit == "0" ? "NP" : plasticLimit,
                PlasticityIndex = string.IsNullOrWhiteSpace(plasticityIndex) || plasticityIndex == "0" ? "NP" : plasticityIndex,
                VolumetricCompressibility = CellNumber(row, table.Columns, "Mv"),
                ClayContent = CellNumber(row, table.Columns, "kilYuzde"),
                CompressionIndex = CellNumber(row, table.Columns, "ccOto"),
                RecompressionIndex = CellNumber(row, table.Columns, "crOto"),
                VoidRatio = CellNumber(row, table.Columns, "e0Oto"),
                PreconsolidationPressure = CellNumber(row, table.Columns, "cccrOnK")
            };
        }
    }

    private static IEnumerable<SptRecord> ReadSpt(JsonElement root)
    {
        var table = ReadRows(root, "SptVeri");
        foreach (var row in table.Rows)
        {
            // A fallback of -1 marks a missing or unparseable elevation, and such rows are
            // skipped; a row whose elevation really is -1 is skipped as well.
            var elevation = CellNumber(row, table.Columns, "kot", -1);
            if (elevation == -1)
                continue;
            yield return new SptRecord
            {
                Elevation = elevation,
                N0_15 = CellInteger(row, table.Columns, "N1"),
                N15_30 = CellInteger(row, table.Columns, "N2"),
                N30_45 = CellInteger(row, table.Columns, "N3"),
                Refusal = CellBoolean(row, table.Columns, "R")
            };
        }
    }

    /// <summary>
    /// Unlike the layer and SPT readers, this builds the list eagerly.
    /// </summary>
    private static List<VsProfileRecord> ReadVs(JsonElement root)
    {
        var records = new List<VsProfileRecord>();
        var table = ReadRows(root, "Vs30_table");
        foreach (var row in table.Rows)
            records.Add(new VsProfileRecord
            {
                StartDepth = CellNumber(row, table.Columns, "h1"),
                EndDepth = CellNumber(row, table.Columns, "h2"),
                ShearWaveVelocity = CellNumber(row, table.Columns, "hiz")
            });
        return records;
    }

    /// <summary>
    /// Only the first array element is read. A missing property, a non-array value, an empty array,
    /// or a first element without both "Columns" and "Rows" gives an empty table, so the callers'
    /// loops simply do nothing. Null column names become empty strings.
    /// </summary>
    private static LegacyTable ReadRows(JsonElement root, string property)
    {
        if (!root.TryGetProperty(property, out var table) || table.ValueKind != JsonValueKind.Array || table.GetArrayLength() == 0)
            return new LegacyTable([], []);
        var first = table[0];
        if (!first.TryGetProperty("Columns", out var columns) || !first.TryGetProperty("Rows", out var rows))
            return new LegacyTable([], []);
        return new LegacyTable(columns.EnumerateArray().Select(static item => item.GetString() ?? string.Empty).ToArray(), rows.EnumerateArray().ToArray());
    }

    /// <summary>
    /// Rows with a blank name are ignored. For a duplicate name the first value is kept, and names
    /// compare ignoring case.
    /// </summary>
    private static Dictionary<string, string> ReadNameValueTable(JsonElement root, string property)
    {
        var table = ReadRows(root, property);
        var values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        foreach (var row in table.Rows)
        {
            var name = Cell(row, table.Columns, "isim");
            if (!string.IsNullOrWhiteSpace(name) && !values.ContainsKey(name))
                values[name] = Cell(row, table.Columns, "deger");
        }
        return values;
    }

    /// <summary>
    /// Returns an empty string when the column is absent, the row is not an array, or the row is
    /// too short. A non-string cell gives its JsonElement text, for example the number 18.5 gives
    /// "18.5" and JSON true gives "True".
    /// </summary>
    private static string Cell(JsonElement row, IReadOnlyList<string> columns, string name)
    {
        var index = IndexOf(columns, name);
        if (index < 0 || row.ValueKind != JsonValueKind.Array || row.GetArrayLength() <= index)
            return string.Empty;
        var cell = row[index];
        return cell.ValueKind == JsonValueKind.String ? cell.GetString() ?? string.Empty : cell.ToString();
    }

    private static decimal CellNumber(JsonElement row, IReadOnlyList<string> columns, string name, decimal fallback = 0m) =>
        ParseDecimal(Cell(row, columns, name), fallback);

    /// <summary>
    /// Truncates toward zero: "12.7" gives 12 and "-3.9" gives -3. A missing cell gives 0.
    /// </summary>
    private static int CellInteger(JsonElement row, IReadOnlyList<string> columns, string name) =>
        decimal.ToInt32(decimal.Truncate(CellNumber(row, columns, name)));

    /// <summary>
    /// Only text that bool.TryParse accepts as true, such as "true" or "True", gives true; anything
    /// else, including numbers, gives false.
    /// </summary>
    private static bool CellBoolean(JsonElement row, IReadOnlyList<string> columns, string name) =>
        bool.TryParse(Cell(row, columns, name), out var value) && value;

    private static int IndexOf(IReadOnlyList<string> columns, string name)
    {
        for (var i = 0; i < columns.Count; i++)
            if (string.Equals(columns[i], name, StringComparison.OrdinalIgnoreCase))
                return i;
        return -1;
    }

    /// <summary>
    /// A key that is present but blank also falls back.
    /// </summary>
    private static string Text(IReadOnlyDictionary<string, string> values, string key, string fallback = "") =>
        values.TryGetValue(key, out var value) && !string.IsNullOrWhiteSpace(value) ? value : fallback;

    /// <summary>
    /// A key that is present but blank or unparseable falls back through ParseDecimal.
    /// </summary>
    private static decimal Number(IReadOnlyDictionary<string, string> values, string key, decimal fallback = 0m) =>
        values.TryGetValue(key, out var value) ? ParseDecimal(value, fallback) : fallback;

    /// <summary>
    /// The int fallback widens to decimal, and the result is truncated toward zero.
    /// </summary>
    private static int Integer(IReadOnlyDictionary<string, string> values, string key, int fallback) =>
        decimal.ToInt32(decimal.Truncate(Number(values, key, fallback)));

    /// <summary>
    /// Blank or "NaN" text returns the fallback. Otherwise spaces are removed and commas become
    /// dots before an invariant-culture parse: "1 234,5" becomes "1234.5", but "1.234,5" becomes
    /// "1.234.5", fails to parse and returns the fallback.
    /// </summary>
    private static decimal ParseDecimal(string? text, decimal fallback = 0m)
    {
        if (string.IsNullOrWhiteSpace(text) || string.Equals(text, "NaN", StringComparison.OrdinalIgnoreCase))
            return fallback;
        return decimal.TryParse(text.Trim().Replace(" ", string.Empty).Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out var value) ? value : fallback;
    }

    /// <summary>
    /// A serialize/deserialize round trip gives an object with no shared reference to source; a
    /// null result becomes a new default instance.
    /// </summary>
    private static ProjectSettings CloneSettings(ProjectSettings source) =>
        JsonSerializer.Deserialize<ProjectSettings>(JsonSerializer.Serialize(source)) ?? new();

    /// <summary>
    /// The code is matched after uppercasing, so "sm" and "SM" give the same text. An unknown code
    /// is returned unchanged, and a blank code gets the missing-description text.
    /// </summary>
    private static string LegacySoilDescription(string code) => code.ToUpperInvariant() switch
    {
        "GW" => "İyi derecelenmiş çakıl",
        "GP" => "Kötü derecelenmiş çakıl",
        "GM" => "Siltli çakıl",
        "GC" => "Killi çakıl",
        "SW" => "İyi derecelenmiş kum",
        "SP" => "Kötü derecelenmiş kum",
        "SM" => "Siltli kum",
        "SC" => "Killi kum",
        "ML" => "Düşük plastisiteli silt",
        "CL" => "Düşük plastisiteli kil",
        "MH" => "Yüksek plastisiteli silt",
        "CH" => "Yüksek plastisiteli kil",
        "OL" => "Düşük plastisiteli organik zemin",
        "OH" => "Yüksek plastisiteli organik zemin",
        "PT" => "Turba",
        _ => string.IsNullOrWhiteSpace(code) ? "Tanım girilmedi" : code
    };

    /// <summary>
    /// Column names and raw row elements of one table; Cell finds a value by the column's index in
    /// Columns.
    /// </summary>
    private sealed record LegacyTable(IReadOnlyList<string> Columns, IReadOnlyList<JsonElement> Rows);
}
