/*
 * Builds a text fingerprint ("stamp") of the inputs behind each supported report section, stores
 * it per section and borehole in the project's report settings, and later compares it with a
 * freshly built one to find stale sections and the values that changed. Alanlar collects ordered
 * name/value pairs, Girdi joins them into one string behind the "MG2;" prefix, and Damgala saves
 * that string. GuncelDegil and Degisenler rebuild the string and compare it with the saved one,
 * while Coz splits a stamp back into pairs. EskiDamgalariYenile rewrites saved entries that lack
 * the prefix, using current inputs.
 */
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
namespace BrireVio.Models;
public static class ModulGuncellik
{
    /// <summary>
    /// Invariant culture keeps decimal text identical on every machine, so stamps saved under one
    /// UI culture still compare equal under another.
    /// </summary>
    private static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
    /// <summary>
    /// Only these section ids get stamps, and GuncelDegil checks them in this order; Destekli
    /// matches them exactly and case-sensitively.
    /// </summary>
    private static readonly string[] Bolumler =
    ["9.1.1.1.2", "9.1.1.3.3", "9.1.1.1.3", "9.1.1.1.4", "9.1.1.1.5",
     "9.1.1.1.7", "9.1.1.6", "8.3.2", "8.3.3"];
    private const string Surum = "MG2";
    /// <summary>
    /// A stamp counts as current format only if it starts with this prefix; Coz skips the first two
    /// ';' parts, which are the version tag and the section id.
    /// </summary>
    private const string Onek = "MG2;";

    public static bool Destekli(string bolumId) => Array.IndexOf(Bolumler, bolumId) >= 0;

    /// <summary>
    /// Drops trailing zeros, keeping up to 12 decimals, so 12.50m and 12.5m both give "12.5" and a
    /// change of scale alone does not mark a section stale.
    /// </summary>
    private static string D(decimal v) => v.ToString("0.############", Inv);
    /// <summary>
    /// Null becomes empty and outer whitespace is trimmed, so adding or removing spaces around a
    /// name does not change the stamp.
    /// </summary>
    private static string Y(string v) => (v ?? string.Empty).Trim();
    private static string B(bool v) => v ? "1" : "0";
    /// <summary>
    /// Serializes the value to JSON, hashes its UTF-8 bytes with SHA-256, and keeps the first 12
    /// hex characters after '#'; SayiCoz reads '#' values as non-numeric. A null value still
    /// hashes, as the JSON text "null".
    /// </summary>
    private static string K(object v) => "#" + System.Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(JsonSerializer.Serialize(v))))[..12];

    /// <summary>
    /// Returns an empty list for unsupported ids; the order of the pairs is part of the stamp, so
    /// reordering them makes every saved stamp look stale.
    /// </summary>
    public static IReadOnlyList<(string Ad, string Deger)> Alanlar(ProjectData p, string sondaj, string bolumId)
    {
        var l = new List<(string, string)>();
        if (!Destekli(bolumId))
            return l;
        var b = p.Building ?? new BuildingInfo();
        // Matches the borehole by name, ignoring case, and falls back to the first borehole; the
        // result is null when the list is empty.
        var borehole = p.Boreholes.FirstOrDefault(x => string.Equals(x.Name, sondaj, StringComparison.OrdinalIgnoreCase))
                       ?? p.Boreholes.FirstOrDefault();
        // Groundwater state is computed once here and read by the local Zemin function.
        var su = YeraltiSuyu.Durum(p, borehole);
        var rk = p.RockBearing ?? new RockBearingResult();
        switch (bolumId)
        {
            case "9.1.1.1.2":
            case "9.1.1.3.3":
                Ortak();
                l.Add(("Yapı ağırlığı", D(b.BuildingWeight)));
                l.Add(("Ortalama taban basıncı", D(b.AveragePressure)));
                l.Add(("Brüt taban basıncı", D(p.Settlement?.GrossPressure ?? 0m)));
                Zemin();
                // Only the projected profile and test-point properties go into the hash; editing
                // any other profile property leaves the stamp unchanged.
                l.Add(("Presiyometre profilleri", K(p.Pressuremeter.Profiles.Select(x => new { x.Name, x.BoreholeName, x.BearingBehavior, x.SoilType, x.Condition, x.SafetyFactor, Noktalar = x.TestPoints.Select(t => new { t.Depth, t.Em, t.Pln, t.Pl }).ToList() }).ToList())));
                break;
            case "9.1.1.1.3":
                l.Add(("Temel tipi", Y(b.FoundationType)));
                l.Add(("Temel B", D(b.FoundationShortSide)));
                l.Add(("Temel L", D(b.FoundationLongSide)));
                l.Add(("Bina kısa kenarı", D(b.ShortSide)));
                l.Add(("Bina uzun kenarı", D(b.LongSide)));
                l.Add(("Dairesel temel çapı", D(b.CircularFoundationDiameter)));
                l.Add(("σci", D(rk.SigmaCiKgCm2)));
                l.Add(("mi", D(rk.Mi)));
                l.Add(("GSI", D(rk.Gsi)));
                l.Add(("D", D(rk.Disturbance)));
                l.Add(("Temel B (Hoek-Brown)", D(rk.HoekB())));
                l.Add(("Temel L (Hoek-Brown)", D(rk.HoekL())));
                l.Add(("Güvenlik katsayısı", D(rk.SafetyFactor)));
                l.Add(("σ′3n", D(rk.HoekSigma3Normalized)));
                l.Add(("Birim hacim ağırlık γ", D(rk.UnitWeight)));
                break;
            case "9.1.1.1.4":
                l.Add(("Is(50)", D(rk.PointIs50)));
                l.Add(("Kp", D(rk.PointKp)));
                l.Add(("RQD", D(rk.PointRqd)));
                l.Add(("Güvenlik katsayısı", D(rk.PointSafetyFactor)));
                break;
            case "9.1.1.1.5":
                l.Add(("UCS", D(rk.UcsKgCm2)));
                l.Add(("RQD", D(rk.UcsRqd)));
                l.Add(("Güvenlik katsayısı", D(rk.UcsSafetyFactor)));
                break;
            case "9.1.1.1.7":
                l.Add(("Kaya türü", Y(rk.Ec7RockType)));
                l.Add(("Kaya grubu", rk.Ec7RockGroup.ToString(Inv)));
                l.Add(("qu (MPa)", D(rk.Ec7UcsMpa)));
                l.Add(("Süreksizlik aralığı (mm)", D(rk.Ec7DiscontinuitySpacingMm)));
                l.Add(("Süreksizlik aralığı sınıfı", Y(rk.Ec7SpacingClass)));
                l.Add(("Süreksizlik durumu", Y(rk.Ec7JointCondition)));
                break;
            case "9.1.1.6":
                Ortak();
                l.Add(("Bodrum kat sayısı", b.BasementCount.ToString(Inv)));
                l.Add(("Temel kalınlığı", D(b.FoundationThickness)));
                l.Add(("Yapı ağırlığı", D(b.BuildingWeight)));
                Zemin();
                var h = p.HydrostaticUplift ?? new HydrostaticUpliftResult();
                l.Add(("Perde kalınlığı", D(h.WallThickness)));
                l.Add(("Döşeme kalınlığı", D(h.SlabThickness)));
                l.Add(("Bodrum kat yüksekliği", D(h.BasementStoreyHeight)));
                l.Add(("Perde yüksekliği", D(h.WallHeight)));
                l.Add(("Döşeme sayısı", h.SlabCount.ToString(Inv)));
                break;
            // Because of the Destekli check, only 8.3.2 and 8.3.3 reach this branch.
            default:
                l.Add(("SDS", D(p.Soil.Sds)));
                l.Add(("Mw", D(p.Soil.Mw)));
                Zemin();
                // With no borehole this hashes null, so adding the first borehole changes the
                // stamp.
                l.Add(("Tabakalar", K(borehole?.Layers.Select(x => new { x.TopElevation, x.BottomElevation, x.SoilCode, x.NaturalUnitWeight, x.SaturatedUnitWeight, x.FineContent, x.PlasticityIndex }).ToList())));
                // SPT records affect only section 8.3.2.
                if (bolumId == "8.3.2")
                    l.Add(("SPT", K(borehole?.SptRecords.Select(s => new { s.Elevation, s.N, s.Refusal }).ToList())));
                l.Add(("Vs profili", K(p.Soil.VsProfile)));
                break;
        }
        return l;
        // Both local functions append to the shared list, so where they are called sets the field
        // order in the stamp.
        void Ortak()
        {
            l.Add(("Temel tipi", Y(b.FoundationType)));
            l.Add(("Temel B", D(b.FoundationShortSide)));
            l.Add(("Temel L", D(b.FoundationLongSide)));
            l.Add(("Bina kısa kenarı", D(b.ShortSide)));
            l.Add(("Bina uzun kenarı", D(b.LongSide)));
            l.Add(("Dairesel temel çapı", D(b.CircularFoundationDiameter)));
            l.Add(("Temel derinliği Df", D(b.FoundationDepth)));
        }
        void Zemin()
        {
            l.Add(("YASS yok", B(su.Bulunamadi)));
            l.Add(("YASS derinliği", D(su.DerinlikM)));
        }
    }

    /// <summary>
    /// For example, section 9.1.1.1.4 gives "MG2;9.1.1.1.4;Is(50)=…;Kp=…;RQD=…;Güvenlik
    /// katsayısı=…".
    /// </summary>
    public static string Girdi(ProjectData p, string sondaj, string bolumId)
    {
        if (!Destekli(bolumId))
            return string.Empty;
        var sb = new StringBuilder(Onek).Append(bolumId);
        foreach (var (ad, deger) in Alanlar(p, sondaj, bolumId))
        {
            // Values containing ';' or '=' or longer than 64 characters are replaced by a hash, so
            // Coz can split on ';' and the first '=' without breaking a value.
            var d = deger.IndexOfAny([';', '=']) >= 0 || deger.Length > 64 ? K(deger) : deger;
            sb.Append(';').Append(ad).Append('=').Append(d);
        }
        return sb.ToString();
    }

    public static bool YeniBicim(string damga) => damga != null && damga.StartsWith(Onek, StringComparison.Ordinal);

    /// <summary>
    /// Parts without '=', or starting with it, are skipped; if a name appears twice, the later
    /// value wins. Stamps not in the current format give an empty dictionary.
    /// </summary>
    private static Dictionary<string, string> Coz(string damga)
    {
        var s = new Dictionary<string, string>(StringComparer.Ordinal);
        if (!YeniBicim(damga))
            return s;
        foreach (var parca in damga.Split(';').Skip(2))
        {
            var i = parca.IndexOf('=');
            if (i > 0)
                s[parca[..i]] = parca[(i + 1)..];
        }
        return s;
    }

    /// <summary>
    /// Creates and stores the report settings and dictionary when they are null, so every caller
    /// works on the same dictionary instance.
    /// </summary>
    private static Dictionary<string, string> Damgalar(ProjectData p) =>
        (p.Report ??= new ReportConfiguration()).ModulGirdiDamgalari
            ??= new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

    /// <summary>
    /// With yenile false an existing stamp is kept, so the first recorded inputs stay the baseline;
    /// true overwrites it with the current inputs.
    /// </summary>
    public static void Damgala(ProjectData p, string sondaj, string bolumId, bool yenile)
    {
        if (!Destekli(bolumId))
            return;
        var d = Damgalar(p);
        var a = HesapKutugu.Anahtar(bolumId, sondaj);
        if (!yenile && d.ContainsKey(a))
            return;
        d[a] = Girdi(p, sondaj, bolumId);
    }

    /// <summary>
    /// Removes the borehole-specific key and also the bare section-id key, which KayitliDamga falls
    /// back to.
    /// </summary>
    public static void Sil(ProjectData p, string sondaj, string bolumId)
    {
        var d = Damgalar(p);
        d.Remove(HesapKutugu.Anahtar(bolumId, sondaj));
        d.Remove(bolumId);
    }

    private static bool KayitliDamga(ProjectData p, string sondaj, string id, out string eski)
    {
        var d = Damgalar(p);
        // Looks up the borehole-specific key first and falls back to the bare section id; a stored
        // null is reported as an empty string.
        if (d.TryGetValue(HesapKutugu.Anahtar(id, sondaj), out var kayit) || d.TryGetValue(id, out kayit))
        {
            eski = kayit ?? string.Empty;
            return true;
        }
        eski = string.Empty;
        return false;
    }

    /// <summary>Damgası eski bir bend için güncel olmayan bölüm.</summary>
    public static List<string> GuncelDegil(ProjectData p, string sondaj)
    {
        var l = new List<string>();
        foreach (var id in Bolumler)
        {
            // Only sections marked through HesapKutugu.IsaretliMi are checked.
            if (!HesapKutugu.IsaretliMi(p, sondaj, id))
                continue;
            // Sections with no stamp or an old-format stamp are never listed; a section is listed
            // only when the whole current string differs.
            if (KayitliDamga(p, sondaj, id, out var eski) && YeniBicim(eski) && !string.Equals(eski, Girdi(p, sondaj, id), StringComparison.Ordinal))
                l.Add(id);
        }
        return l;
    }

    /// <summary>Geçmiş damga ile güncel girdiyi karşılaştırır.</summary>
    public static IReadOnlyList<(string Ad, decimal? Eski, decimal? Yeni)> Degisenler(ProjectData p, string sondaj, string bolumId)
    {
        var l = new List<(string, decimal?, decimal?)>();
        // Without a current-format stamp there is no baseline, so nothing is reported.
        if (!KayitliDamga(p, sondaj, bolumId, out var eski) || !YeniBicim(eski))
            return l;
        var s = Coz(eski);
        // Iterates the current fields only; a field found only in the old stamp is not reported,
        // and a new field gets a null old value.
        foreach (var (ad, deger) in Coz(Girdi(p, sondaj, bolumId)))
        {
            s.TryGetValue(ad, out var e);
            if (!string.Equals(e, deger, StringComparison.Ordinal))
                l.Add((ad, SayiCoz(e), SayiCoz(deger)));
        }
        return l;
    }

    /// <summary>
    /// Hashed ('#') and non-numeric values give null. For example, "1.5" gives 1.5m and "#A1B2…"
    /// gives null.
    /// </summary>
    internal static decimal? SayiCoz(string? s) =>
        s == null || s.StartsWith('#') || !decimal.TryParse(s, NumberStyles.Number, Inv, out var v) ? null : v;

    /// <summary>Özet neden metni.</summary>
    public static string DegisenMetni(ProjectData p, string sondaj, string bolumId) =>
        string.Join("; ", Degisenler(p, sondaj, bolumId).Select(x => QuadeLin.Ortak.OrtakDil.Metin(x.Ad) +
            (x.Eski is decimal eo && x.Yeni is decimal yn ? " " + eo.ToString("0.###", QuadeLin.Ortak.OrtakDil.Kultur) + " → " + yn.ToString("0.###", QuadeLin.Ortak.OrtakDil.Kultur) : "")));

    /// <summary>Proje açılırken bir kez çalışan göç.</summary>
    public static int EskiDamgalariYenile(ProjectData p)
    {
        var d = Damgalar(p);
        var n = 0;
        // Works from a snapshot of the keys so entries can be rewritten inside the loop.
        foreach (var a in d.Keys.ToList())
        {
            if (YeniBicim(d[a]))
                continue;
            // Text before the first '@' is the section id and text after it is the borehole name;
            // a key without '@' passes a null borehole, so Alanlar uses the first borehole.
            var i = a.IndexOf('@');
            var id = i < 0 ? a : a[..i];
            if (!Destekli(id))
                continue;
            // The old entry becomes a current-format stamp of today's inputs, so the section is
            // not flagged until inputs change again; the method returns how many entries were
            // rewritten.
            d[a] = Girdi(p, i < 0 ? null : a[(i + 1)..], id);
            n++;
        }
        return n;
    }
}
