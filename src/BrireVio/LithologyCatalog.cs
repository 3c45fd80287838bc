/*
 * Holds a fixed table of lithology entries, looks them up, and turns them into GDI+ brushes for
 * filling drawn areas. Find and FindByName scan the table for the first match. DefaultForSoilCode
 * maps a soil classification code to an entry id and resolves it through Find. CreateBrush picks a
 * colour with CatalogColor and a hatch image with LoadHatchImage. LoadHatchImage either draws a
 * pattern in code, for entries with a blank hatch file name, or reads a PNG from the hatch
 * directory under the application base directory. Callers own, and must dispose, every image and
 * brush returned.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace BrireVio;

public static class LithologyCatalog
{
    /// <summary>
    /// Table order matters because every lookup returns the first match. For example, the name
    /// "Kuvarsit" appears under both p02_04 and p06_10, so FindByName returns p02_04. Only u01_cl
    /// and u01_ch have an empty hatch file name; they are the procedurally drawn entries.
    /// </summary>
    private static readonly IReadOnlyList<LithologyEntry> _entries = new List<LithologyEntry>
    {
        new LithologyEntry("p01_01", "bt", "Bitkisel toprak", "Renksiz", "Zemin / Yüzey Birimi", "p01_01.png"),
        new LithologyEntry("p01_02", "al", "Alüvyon", "Renksiz", "Zemin / Yüzey Birimi", "p01_02.png"),
        new LithologyEntry("p01_03", "eal", "Eski Alüvyon", "Renksiz", "Zemin / Yüzey Birimi", "p01_03.png"),
        new LithologyEntry("p01_04", "tr", "Taraça", "Sarı", "Zemin / Yüzey Birimi", "p01_04.png"),
        new LithologyEntry("p01_05", "ym", "Yamaç Molozu", "Açık Kahverengi", "Zemin / Yüzey Birimi", "p01_05.png"),
        new LithologyEntry("p01_06", "brk", "Birikinti Konisi", "Açık Kahverengi", "Zemin / Yüzey Birimi", "p01_06.png"),
        new LithologyEntry("p01_07", "kl", "Kil", "Açık Gri", "Zemin / Yüzey Birimi", "p01_07.png"),
        // CL/CH yordamsal taramalar (ayrı PNG varlığı yok).
        new LithologyEntry("u01_cl", "CL", "Kil (CL – düşük plastisiteli)", "Açık Gri-Mavi", "Zemin / Yüzey Birimi", ""),
        new LithologyEntry("u01_ch", "CH", "Kil (CH – yüksek plastisiteli)", "Koyu Gri-Mavi", "Zemin / Yüzey Birimi", ""),
        new LithologyEntry("p01_08", "s", "Silt", "Gri", "Zemin / Yüzey Birimi", "p01_08.png"),
        new LithologyEntry("p01_09", "k", "Kum", "Sarı", "Zemin / Yüzey Birimi", "p01_09.png"),
        new LithologyEntry("p01_10", "ç", "Çakıl", "Koyu Sarı", "Zemin / Yüzey Birimi", "p01_10.png"),
        new LithologyEntry("p01_11", "kit", "Kiltaşı", "Koyu Gri", "Sedimanter Kayaç", "p01_11.png"),
        new LithologyEntry("p01_12", "şy", "Şeyl", "Koyu Gri", "Sedimanter Kayaç", "p01_12.png"),
        new LithologyEntry("p01_13", "st", "Silttaşı", "Turuncu", "Sedimanter Kayaç", "p01_13.png"),
        new LithologyEntry("p01_14", "çmt", "Çamurtaşı", "Turuncu", "Sedimanter Kayaç", "p01_14.png"),
        new LithologyEntry("p01_15", "kt", "Kumtaşı", "Turuncu", "Sedimanter Kayaç", "p01_15.png"),
        new LithologyEntry("p01_16", "çt", "Çakıltaşı (Konglomera)", "Koyu Turuncu", "Sedimanter Kayaç", "p01_16.png"),
        new LithologyEntry("p02_01", "brş", "Breş", "Koyu Turuncu", "Sedimanter Kayaç", "p02_01.png"),
        new LithologyEntry("p02_02", "ark", "Arkoz", "Açık Kahverengi", "Sedimanter Kayaç", "p02_02.png"),
        new LithologyEntry("p02_03", "grv", "Grovak", "Kahverengi", "Sedimanter Kayaç", "p02_03.png"),
        new LithologyEntry("p02_04", "kvt", "Kuvarsit", "Açık Kahverengi", "Sedimanter Kayaç", "p02_04.png"),
        new LithologyEntry("p02_05", "mls", "Molas (Eğimli)", "Koyu Kahverengi", "Sedimanter Kayaç", "p02_05.png"),
        new LithologyEntry("p02_06", "flş-e", "Filiş (Eğimli)", "Yeşil", "Sedimanter Kayaç", "p02_06.png"),
        new LithologyEntry("p02_07", "flş-k", "Filiş (Kıvrımlı)", "Yeşil", "Sedimanter Kayaç", "p02_07.png"),
        new LithologyEntry("p02_08", "mrn", "Marn", "Koyu Gri", "Sedimanter Kayaç", "p02_08.png"),
        new LithologyEntry("p02_09", "kmrn", "Kumlu Marn", "Koyu Gri", "Sedimanter Kayaç", "p02_09.png"),
        new LithologyEntry("p02_10", "klmr", "Killi Marn", "Koyu Gri", "Sedimanter Kayaç", "p02_10.png"),
        new LithologyEntry("p02_11", "dol", "Dolomit", "Gri-Mavi", "Sedimanter Kayaç", "p02_11.png"),
        new LithologyEntry("p02_12", "kçt", "Kireçtaşı", "Mavi", "Sedimanter Kayaç", "p02_12.png"),
        new LithologyEntry("p02_13", "kçt-kum", "Kireçtaşı (Kumlu)", "Mavi", "Sedimanter Kayaç", "p02_13.png"),
        new LithologyEntry("p02_14", "kçt-br", "Kireçtaşı (Breşimsi)", "Mavi", "Sedimanter Kayaç", "p02_14.png"),
        new LithologyEntry("p02_15", "kçt-tb", "Kireçtaşı (Tebeşirli)", "Mavi", "Sedimanter Kayaç", "p02_15.png"),
        new LithologyEntry("p02_16", "kçt-sl", "Kireçtaşı (Sileksli)", "Mavi", "Sedimanter Kayaç", "p02_16.png"),
        new LithologyEntry("p02_17", "kçt-rs", "Kireçtaşı (Resifal)", "Mavi", "Sedimanter Kayaç", "p02_17.png"),
        new LithologyEntry("p03_01", "kçt-şy", "Kireçtaşı (Şeyl Aratabakalı)", "Mavi", "Sedimanter Kayaç", "p03_01.png"),
        new LithologyEntry("p03_02", "kçt-mr", "Kireçtaşı (Marnlı)", "Mavi", "Sedimanter Kayaç", "p03_02.png"),
        new LithologyEntry("p03_03", "tbş", "Tebeşir", "Açık Mavi", "Sedimanter Kayaç", "p03_03.png"),
        new LithologyEntry("p03_04", "kçtf", "Kireçtaşı Tüfü", "Mavi", "Sedimanter Kayaç", "p03_04.png"),
        new LithologyEntry("p03_05", "trv", "Traverten", "Açık Mavi", "Sedimanter Kayaç", "p03_05.png"),
        new LithologyEntry("p03_06", "klç", "Kaliçi", "Açık Mavi", "Sedimanter Kayaç", "p03_06.png"),
        new LithologyEntry("p03_07", "kçt-dol", "Dolomitik Kireçtaşı", "Koyu Mavi", "Sedimanter Kayaç", "p03_07.png"),
        new LithologyEntry("p03_08", "kçt-rek", "Kireçtaşı (Rekristalize)", "Koyu Mavi", "Sedimanter Kayaç", "p03_08.png"),
        new LithologyEntry("p03_09", "kçt-slt", "Kireçtaşı (Siltli)", "Koyu Mavi", "Sedimanter Kayaç", "p03_09.png"),
        new LithologyEntry("p03_10", "jps", "Jips", "Açık Gri", "Sedimanter Kayaç", "p03_10.png"),
        new LithologyEntry("p03_11", "anh", "Anhidrit", "Açık Gri", "Sedimanter Kayaç", "p03_11.png"),
        new LithologyEntry("p03_12", "trb", "Turba", "Siyah", "Zemin / Organik", "p03_12.png"),
        new LithologyEntry("p03_13", "kmr", "Kömür", "Siyah", "Sedimanter Kayaç", "p03_13.png"),
        new LithologyEntry("p03_14", "slk", "Sileks (Çört)", "Gri", "Sedimanter Kayaç", "p03_14.png"),
        new LithologyEntry("p03_15", "dyt", "Diyatomit", "Açık Pembe", "Sedimanter Kayaç", "p03_15.png"),
        new LithologyEntry("p03_16", "rdy", "Radiyolarit", "Açık Pembe", "Sedimanter Kayaç", "p03_16.png"),
        new LithologyEntry("p04_01", "bdk", "Bazik Derinlik Kayacı (ayrışmamış)", "Mor", "Magmatik Kayaç", "p04_01.png"),
        new LithologyEntry("p04_02", "grn", "Granit", "Kırmızı", "Magmatik Kayaç", "p04_02.png"),
        new LithologyEntry("p04_03", "grdy-mn-kvmn", "Granodiyorit, Monzonit, Kuvars Monzonit", "Açık Kırmızı", "Magmatik Kayaç", "p04_03.png"),
        new LithologyEntry("p04_04", "syn", "Siyenit", "Açık Kırmızı", "Magmatik Kayaç", "p04_04.png"),
        new LithologyEntry("p04_05", "dyr-kvdy", "Diyorit, Kuvars Diyorit", "Açık Kırmızı", "Magmatik Kayaç", "p04_05.png"),
        new LithologyEntry("p04_06", "grb", "Gabro", "Yeşil", "Magmatik Kayaç", "p04_06.png"),
        new LithologyEntry("p04_07", "nrt", "Norit", "Koyu Yeşil", "Magmatik Kayaç", "p04_07.png"),
        new LithologyEntry("p04_08", "prd-prk-hrn", "Periyodit, Piroksenit, Hornblendit", "Koyu Yeşil", "Magmatik Kayaç", "p04_08.png"),
        new LithologyEntry("p04_09", "of", "Ofiyolit", "Nefti", "Magmatik Kayaç", "p04_09.png"),
        new LithologyEntry("p04_10", "S", "Yeşiltaş (Serpantin)", "Koyu Nefti", "Magmatik Kayaç", "p04_10.png"),
        new LithologyEntry("p04_11", "gpr", "Granit, Porfir (Pegmatit, Aplit)", "Kırmızı", "Magmatik Kayaç", "p04_11.png"),
        new LithologyEntry("p04_12", "spr", "Siyenit Porfir", "Kırmızı", "Magmatik Kayaç", "p04_12.png"),
        new LithologyEntry("p04_13", "kvdyp-dpr", "Kuvars Diyorit Porfir, Diyorit Porfir", "Kırmızı", "Magmatik Kayaç", "p04_13.png"),
        new LithologyEntry("p04_14", "mnpr-gbpr", "Monzonit Porfir, Gabro Porfir", "Kırmızı", "Magmatik Kayaç", "p04_14.png"),
        new LithologyEntry("p04_15", "dyb", "Diyabaz", "Nefti", "Magmatik Kayaç", "p04_15.png"),
        new LithologyEntry("p04_16", "lp", "Liparit (Riyolit)", "Açık Mor", "Magmatik Kayaç", "p04_16.png"),
        new LithologyEntry("p05_01", "trk", "Trakit", "Açık Mor", "Magmatik Kayaç", "p05_01.png"),
        new LithologyEntry("p05_02", "fl", "Fonolit", "Açık Mor", "Magmatik Kayaç", "p05_02.png"),
        new LithologyEntry("p05_03", "dst-rydst", "Dasit, Riyodasit", "Mor", "Magmatik Kayaç", "p05_03.png"),
        new LithologyEntry("p05_04", "adz", "Andezit", "Mor", "Magmatik Kayaç", "p05_04.png"),
        new LithologyEntry("p05_05", "tadz-lt", "Trakiandezit, Latit", "Mor", "Magmatik Kayaç", "p05_05.png"),
        new LithologyEntry("p05_06", "bz", "Bazalt", "Koyu Mor", "Magmatik Kayaç", "p05_06.png"),
        new LithologyEntry("p05_07", "spl", "Spilit", "Koyu Mor", "Magmatik Kayaç", "p05_07.png"),
        new LithologyEntry("p05_08", "vcam", "Volkan Camı (Opsidiyen, Pekstayn, Vitrofir)", "Mor", "Magmatik Kayaç", "p05_08.png"),
        new LithologyEntry("p05_09", "pms", "Süngertaşı (Pumis)", "Mor", "Magmatik Kayaç", "p05_09.png"),
        new LithologyEntry("p05_10", "vcr", "Volkan Cürufu", "Mor", "Magmatik Kayaç", "p05_10.png"),
        new LithologyEntry("p05_11", "prkl", "Piroklastik Kayaçlar (Ayrılmamış)", "Mor", "Magmatik Kayaç", "p05_11.png"),
        new LithologyEntry("p05_12", "agl", "Aglomera", "Açık Pembe", "Magmatik Kayaç", "p05_12.png"),
        new LithologyEntry("p05_13", "vbş", "Volkanik Breş", "Koyu Pembe", "Magmatik Kayaç", "p05_13.png"),
        new LithologyEntry("p05_14", "tbş-v", "Tüf Breşi", "Pembe", "Magmatik Kayaç", "p05_14.png"),
        new LithologyEntry("p05_15", "ltf", "Lapilli Tüf", "Pembe", "Magmatik Kayaç", "p05_15.png"),
        new LithologyEntry("p05_16", "tf", "Tüf", "Pembe", "Magmatik Kayaç", "p05_16.png"),
        new LithologyEntry("p05_17", "ctf", "Tüfit", "Açık Pembe", "Magmatik Kayaç", "p05_17.png"),
        new LithologyEntry("p05_18", "vku", "Volkan Külü", "Pembe", "Magmatik Kayaç", "p05_18.png"),
        new LithologyEntry("p06_01", "gny", "Gnays", "Açık Kahverengi", "Metamorfik Kayaç", "p06_01.png"),
        new LithologyEntry("p06_02", "ggny", "Gözlü Gnays", "Açık Kahverengi", "Metamorfik Kayaç", "p06_02.png"),
        new LithologyEntry("p06_03", "mşst", "Mikaşist (Biyotit, Muskovit, Serizit)", "Kahverengi", "Metamorfik Kayaç", "p06_03.png"),
        new LithologyEntry("p06_04", "kşst", "Klorit Şist (Yeşil Şist)", "Kahverengi", "Metamorfik Kayaç", "p06_04.png"),
        new LithologyEntry("p06_05", "tşst", "Talk Şist", "Kahverengi", "Metamorfik Kayaç", "p06_05.png"),
        new LithologyEntry("p06_06", "kyr", "Kayrak", "Koyu Kahverengi", "Metamorfik Kayaç", "p06_06.png"),
        new LithologyEntry("p06_07", "klşsr", "Killi Şist (Fillit)", "Koyu Kahverengi", "Metamorfik Kayaç", "p06_07.png"),
        new LithologyEntry("p06_08", "aşst", "Amfibollu Şist (Aktinolitli Hornblend, Glukofanlı Şistler)", "Koyu Kahverengi", "Metamorfik Kayaç", "p06_08.png"),
        new LithologyEntry("p06_09", "pşst", "Piroksenli Şistler (Serpantin, Eklojit)", "Koyu Nefti", "Metamorfik Kayaç", "p06_09.png"),
        new LithologyEntry("p06_10", "kvt-m", "Kuvarsit", "Açık Kahverengi", "Metamorfik Kayaç", "p06_10.png"),
        new LithologyEntry("p06_11", "kşst-k", "Kalk Şist", "Lacivert", "Metamorfik Kayaç", "p06_11.png"),
        new LithologyEntry("p06_12", "mr", "Mermer", "Lacivert", "Metamorfik Kayaç", "p06_12.png")
    };

    /// <summary>
    /// Exposes the table in declaration order, which is the order the first-match lookups depend
    /// on.
    /// </summary>
    public static IReadOnlyList<LithologyEntry> Entries => _entries;

    public static LithologyEntry? Find(string? id)
    {
        // A null, empty or whitespace-only id returns null without scanning. The id is not
        // trimmed, so " p01_01" matches nothing. Case is ignored, so "P01_01" finds the same
        // entry.
        return string.IsNullOrWhiteSpace(id)
            ? null
            : _entries.FirstOrDefault(item => string.Equals(item.Id, id, StringComparison.OrdinalIgnoreCase));
    }

    public static LithologyEntry? FindByName(string? name)
    {
        // Same rules as Find but compares against Name. A missing name gives null, and a
        // duplicated name gives the earliest entry.
        return string.IsNullOrWhiteSpace(name)
            ? null
            : _entries.FirstOrDefault(item => string.Equals(item.Name, name, StringComparison.OrdinalIgnoreCase));
    }

    public static LithologyEntry? DefaultForSoilCode(string? soilCode)
    {
        // Null becomes empty and falls through to the default arm. Trimming and upper-casing let
        // input such as " sw " match "SW".
        var code = (soilCode ?? string.Empty).Trim().ToUpperInvariant();
        // Arms are tried top to bottom: exact codes first, then prefix or suffix guards. For
        // "SAGR", no exact arm matches, but the first guard sees the "GR" suffix, so it maps to
        // gravel (p01_10) before the sand guard is reached. "CL" alone maps to u01_cl, while "CLM"
        // maps to p01_07 and "CLSI" reaches the CL prefix guard, also giving p01_07.
        var id = code switch
        {
            "GW" or "GP" or "GM" or "GC" or "GW-GC" or "GW-GM" or "GP-GC" or "GP-GM" => "p01_10",
            "SW" or "SP" or "SM" or "SC" or "SW-SC" or "SW-SM" or "SP-SC" or "SP-SM" => "p01_09",
            "ML" or "MH" => "p01_08",
            "CL" or "CL-ML" => "u01_cl",
            "CH" => "u01_ch",
            "OL" or "OH" or "PT" or "O" => "p03_12",
            "GRW" or "GRM" or "GRP" or "GRU" or "GRG" or "SIGR" or "CLGR" => "p01_10",
            "SAW" or "SAM" or "SAP" or "SAU" or "SAG" or "SISA" or "CLSA" => "p01_09",
            "SIM" or "SIL" or "SIH" or "SIV" => "p01_08",
            "CLM" or "CLL" or "CLH" or "CLV" => "p01_07",
            "NEBATİ TOPRAK" => "p01_01",
            "DOLGU" or "İNŞAAT MOLOZU" or "KONTROLLÜ DOLGU" or "KONTROLSÜZ DOLGU" => "p01_05",
            "KAYA DOLGU" => "p01_10",
            "KAYAÇ BİRİMİ" => string.Empty,
            _ when code.StartsWith("GR", StringComparison.Ordinal) || code.EndsWith("GR", StringComparison.Ordinal) => "p01_10",
            _ when code.StartsWith("SA", StringComparison.Ordinal) || code.EndsWith("SA", StringComparison.Ordinal) => "p01_09",
            _ when code.StartsWith("CL", StringComparison.Ordinal) => "p01_07",
            _ when code.StartsWith("SI", StringComparison.Ordinal) => "p01_08",
            _ => string.Empty
        };
        // Arms yielding an empty id, including "KAYAÇ BİRİMİ" and any unrecognised code, end here
        // as null because Find rejects a blank id.
        return Find(id);
    }

    /// <summary>
    /// Rebuilt on every access from the application base directory, so hatch PNGs must be deployed
    /// under Resources/LegendHatches beside the executable.
    /// </summary>
    public static string HatchDirectory => Path.Combine(AppContext.BaseDirectory, "Resources", "LegendHatches");

    public static string? HatchPath(LithologyEntry? entry)
    {
        if (entry is null)
        {
            return null;
        }
        // For a procedural entry the file name is empty, so the combined path is the directory
        // itself. File.Exists is false for a directory, so the result is null.
        var path = Path.Combine(HatchDirectory, entry.HatchFileName);
        // Returns null rather than throwing when the PNG is absent, letting callers fall back to
        // solid colours.
        return File.Exists(path) ? path : null;
    }

    /// <summary>
    /// CL/CH gibi yordamsal taramaların (HatchFileName boş olanlar) PNG dosyası yoktur;
    /// tarama yordamsal çapraz çizgi deseninden üretilir.
    /// </summary>
    public static bool YordamsalTarama(LithologyEntry? entry)
    {
        // A null entry counts as not procedural, which lets LoadHatchImage rely on a true result
        // meaning the entry is non-null.
        return entry is not null && string.IsNullOrWhiteSpace(entry.HatchFileName);
    }

    public static Bitmap ProceduralHatch(LithologyEntry entry)
    {
        // CL daha açık, CH daha koyu gri-mavi çizgi; her ikisi de diyagonal,
        // CH üstüne çapraz ve daha sık.
        var isCh = string.Equals(entry.Id, "u01_ch", StringComparison.OrdinalIgnoreCase);
        // Both pitches divide the 24-pixel tile evenly, so the 45-degree line positions repeat
        // each tile and the strokes meet across edges when tiled.
        const int tile = 24;
        var pitch = isCh ? 8 : 12;
        var lineWidth = isCh ? 2f : 1.5f;
        // The first argument is alpha, so the strokes are slightly translucent over whatever
        // background CreateBrush lays under them.
        var color = isCh
            ? Color.FromArgb(0xE6, 0x1C, 0x34, 0x4A)
            : Color.FromArgb(0xD7, 0x48, 0x68, 0x80);
        // The caller owns this bitmap; CreateBrush disposes it after compositing.
        var map = new Bitmap(tile, tile);
        using var graphics = Graphics.FromImage(map);
        // Left transparent so that only the strokes are drawn and the background comes from
        // CreateBrush.
        graphics.Clear(Color.Transparent);
        graphics.SmoothingMode = SmoothingMode.AntiAlias;
        using var pen = new Pen(color, lineWidth);
        // Starting one tile to the left and stopping before two tiles to the right covers every
        // diagonal that crosses the tile. That is 6 lines for CL (-24 to 36 in steps of 12) and 9
        // for CH (-24 to 40 in steps of 8).
        for (var start = -tile; start < tile * 2; start += pitch)
        {
            // Runs from the bottom edge at x = start to the top edge one tile to the right, a
            // rising diagonal.
            graphics.DrawLine(pen, start, tile, start + tile, 0);
            if (isCh)
            {
                // The mirrored falling diagonal gives CH its cross-hatch.
                graphics.DrawLine(pen, start, 0, start + tile, tile);
            }
        }
        return map;
    }

    public static Image? LoadHatchImage(LithologyEntry? entry)
    {
        if (YordamsalTarama(entry))
        {
            // YordamsalTarama is false for null, so entry is non-null here.
            return ProceduralHatch(entry!);
        }
        var path = HatchPath(entry);
        if (path is null)
        {
            // Covers both a null entry and a PNG missing from disk. Callers treat null as "no
            // hatch available".
            return null;
        }
        // Copying into a new Bitmap detaches the result from the stream, which GDI+ would
        // otherwise need kept open for the image's lifetime. It also releases the file once the
        // method returns. An unreadable image throws rather than returning null.
        using var stream = File.OpenRead(path);
        using var image = Image.FromStream(stream);
        return new Bitmap(image);
    }

    public static Color CatalogColor(string? colorName)
    {
        // Names are trimmed and lower-cased before matching the lowercase Turkish keys, so "Açık
        // Kahverengi" matches "açık kahverengi". Any unlisted name, such as "Renksiz", returns
        // white, which CreateBrush treats as "no catalog colour" and replaces with the caller's
        // fallback.
        return (colorName ?? string.Empty).Trim().ToLowerInvariant() switch
        {
            "sarı" => Color.FromArgb(244, 224, 90),
            "koyu sarı" => Color.FromArgb(221, 184, 47),
            "açık kahverengi" => Color.FromArgb(221, 190, 145),
            "kahverengi" => Color.FromArgb(174, 126, 78),
            "koyu kahverengi" => Color.FromArgb(120, 82, 55),
            "açık gri" => Color.FromArgb(225, 225, 225),
            "gri" => Color.FromArgb(180, 185, 190),
            "koyu gri" => Color.FromArgb(115, 120, 126),
            "turuncu" => Color.FromArgb(238, 157, 62),
            "koyu turuncu" => Color.FromArgb(205, 112, 32),
            "gri-mavi" => Color.FromArgb(153, 184, 198),
            "açık gri-mavi" => Color.FromArgb(198, 216, 228),
            "koyu gri-mavi" => Color.FromArgb(88, 124, 152),
            "mavi" => Color.FromArgb(121, 185, 224),
            "açık mavi" => Color.FromArgb(190, 221, 239),
            "koyu mavi" => Color.FromArgb(65, 120, 174),
            "siyah" => Color.FromArgb(60, 60, 60),
            "açık pembe" => Color.FromArgb(245, 184, 210),
            "pembe" => Color.FromArgb(228, 93, 164),
            "koyu pembe" => Color.FromArgb(194, 54, 125),
            "mor" => Color.FromArgb(145, 75, 196),
            "açık mor" => Color.FromArgb(190, 137, 225),
            "koyu mor" => Color.FromArgb(96, 42, 133),
            "kırmızı" => Color.FromArgb(221, 62, 62),
            "açık kırmızı" => Color.FromArgb(240, 128, 128),
            "yeşil" => Color.FromArgb(74, 176, 95),
            "koyu yeşil" => Color.FromArgb(30, 116, 61),
            "nefti" => Color.FromArgb(76, 110, 102),
            "koyu nefti" => Color.FromArgb(49, 80, 69),
            "lacivert" => Color.FromArgb(52, 65, 145),
            _ => Color.White
        };
    }

    public static Brush CreateBrush(LithologyEntry? entry, string? displayMode, Color fallbackColor)
    {
        // A null mode becomes "ÇŞB Tarama". Like any string other than "Renk" or "Tarama + Renk",
        // it takes the hatch-on-white path.
        var mode = (displayMode ?? "ÇŞB Tarama").Trim();
        if (entry is null)
        {
            // With no entry there is nothing to look up, so the caller's fallback colour is used
            // in every mode.
            return new SolidBrush(fallbackColor);
        }
        var catalogColor = CatalogColor(entry.ColorName);
        if (mode.Equals("Renk", StringComparison.OrdinalIgnoreCase))
        {
            // "Renk" mode ignores hatches entirely. White, meaning unknown or colourless, is
            // swapped for the fallback.
            return new SolidBrush(catalogColor == Color.White ? fallbackColor : catalogColor);
        }
        var image = LoadHatchImage(entry);
        if (image is null)
        {
            // No hatch image could be loaded. "Tarama + Renk" returns the catalog colour
            // unchanged, white included; other modes use the fallback.
            return new SolidBrush(mode.Equals("Tarama + Renk", StringComparison.OrdinalIgnoreCase) ? catalogColor : fallbackColor);
        }
        // Procedural hatches always sit on the full catalog colour, or the fallback if that is
        // white, whatever the mode. PNG hatches get a catalog colour lightened 70% toward white in
        // "Tarama + Renk" mode and plain white otherwise.
        var background = YordamsalTarama(entry)
            ? catalogColor == Color.White ? fallbackColor : catalogColor
            : mode.Equals("Tarama + Renk", StringComparison.OrdinalIgnoreCase)
                ? catalogColor == Color.White ? fallbackColor : Lighten(catalogColor, 0.70f)
                : Color.White;
        // Enforces a minimum of 8×8 pixels. The hatch is stretched to fill, so the 24-pixel
        // procedural tile keeps its size.
        var combined = new Bitmap(Math.Max(8, image.Width), Math.Max(8, image.Height));
        // Disposes the loaded or generated hatch image once it has been composited.
        using (image)
        using (var graphics = Graphics.FromImage(combined))
        {
            graphics.Clear(background);
            // Transparent areas of the hatch let the background colour from the previous step show
            // through.
            graphics.DrawImage(image, 0, 0, combined.Width, combined.Height);
        }
        // The caller owns and must dispose the returned brush.
        var brush = new TextureBrush(combined, WrapMode.Tile);
        combined.Dispose();
        return brush;
    }

    private static Color Lighten(Color source, float amount)
    {
        // Moves each channel the given fraction of the way to 255 and clamps the result. For
        // example, "turuncu" (238, 157, 62) at 0.70 becomes (250, 226, 197). The three-argument
        // FromArgb makes the result fully opaque.
        int Mix(int value) => Math.Clamp((int)Math.Round(value + ((255 - value) * amount)), 0, 255);
        return Color.FromArgb(Mix(source.R), Mix(source.G), Mix(source.B));
    }
}
