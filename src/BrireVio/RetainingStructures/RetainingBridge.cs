/*
 * Converts between ton-based and kN-based units and maps desktop soil layers to retaining-wall
 * soil objects. It also derives a USCS-style soil code from a free-text soil name written in
 * Turkish or English. Coz tokenizes the name into a main soil and qualifiers. ZeminSinifiOner
 * turns those into a code, and KodGruplari maps a code back to main soil groups.
 * SinifAdlaCelisiyor, SinifUyarisi and SinifGuncelle build on them to detect name/code conflicts
 * and decide which code to keep when the user edits the name or the code.
 */
using System.Globalization;
using BrireVio.Models;

namespace BrireVio.RetainingStructures;

public static class Birim
{
    /// <summary>
    /// One ton-force in kN; every conversion here multiplies or divides by this single factor, so 2
    /// t/m³ becomes 19.614 kN/m³.
    /// </summary>
    public const double TonKuvvetKn = 9.807;

    public static double TonToKn(double ton) => ton * TonKuvvetKn; // motor kN ister
    public static double KnToTon(double kn) => kn / TonKuvvetKn;
    public static double TonM3ToKnM3(double t) => t * TonKuvvetKn;
    public static double TonM2ToKpa(double t) => t * TonKuvvetKn;
}

/// <summary>Masaüstü katmanları ↔ retaining formları (ton/m³, ton/m²).</summary>
public static class RetainingBridge
{
    public const string VarsayilanSinif = "SM";

    /// <summary>Drenajsız kayma dayanımı c_u: kPa → ton/m².</summary>
    public static double CuKpaToTonM2(decimal cuKpa) => (double)Math.Max(0, cuKpa) / Birim.TonKuvvetKn;

    /// <summary>Sınıflandırma sayfasından gelen tek katman → retaining Soil nesnesi.</summary>
    public static RetainingSoil FromLayer(SoilLayer layer, int index)
    {
        // A layer without a description gets the 1-based name "Tabaka n". An explicit soil code
        // wins; otherwise the code is suggested from the description and the liquid limit, falling
        // back to empty. Depths and unit weights are clamped to small positive minimums, and
        // strength and modulus values are clamped at zero.
        var soil = new RetainingSoil
        {
            Name = string.IsNullOrWhiteSpace(layer.Description) ? $"Tabaka {index + 1}" : layer.Description,
            SoilCode = string.IsNullOrWhiteSpace(layer.SoilCode)
                ? ZeminSinifiOner(layer.Description, SayiOku(layer.LiquidLimit)) ?? string.Empty
                : layer.SoilCode.Trim(), // elle seçim önce
            TopDepth = Math.Max(0, (double)layer.TopElevation),
            BottomDepth = Math.Max(0.01, (double)layer.BottomElevation),
            ColorHex = RetainingPalette.HexFor(index),
            Gamma = (double)Math.Max(0.1m, layer.NaturalUnitWeight),
            GammaSat = (double)Math.Max(0.1m, layer.SaturatedUnitWeight),
            Phi = (double)Math.Max(0, layer.FrictionAngle),
            Cohesion = (double)Math.Max(0, layer.Cohesion),
            Cu = CuKpaToTonM2(layer.UndrainedStrength),
            Es = (double)Math.Max(0, layer.ElasticModulus),
            // mv: numuneler arasında maksimum
            Mv = layer.MvLaboratoryPoints is { Count: > 0 }
                ? (double)layer.MvLaboratoryPoints.Max(p => p.MvCm2Kg) : 0,
        };
        return soil;
    }

    /// <summary>
    /// Accepts a comma as the decimal point; blank or unparsable text gives null, which later
    /// counts as no liquid limit.
    /// </summary>
    private static double? SayiOku(string? s) =>
        string.IsNullOrWhiteSpace(s) ||
        !double.TryParse(s.Trim().Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out var d)
            ? null
            : d;

    /// <summary>Zemin adını çözümler: ana zemin, killi/siltli sıfatları, organik, yüksek plastisite
    /// ("yüksek plastisite/yağlı/elastik") ve derecelenme.</summary>
    private static (AnaZemin Ana, bool Killi, bool Siltli, bool Organik, bool YuksekPlastisite, bool IyiDerecelenmis, bool KotuDerecelenmis) Coz(string? ad)
    {
        if (string.IsNullOrWhiteSpace(ad))
            return (AnaZemin.Yok, false, false, false, false, false, false);

        var tr = CultureInfo.GetCultureInfo("tr-TR");
        var metin = ad.ToLower(tr);
        var kelimeler = metin.Split([' ', '-', '/', ',', '(', ')', '.', ';', '_'], StringSplitOptions.RemoveEmptyEntries);
        var ana = AnaZemin.Yok;
        var killi = false;
        var siltli = false;
        // Later main-soil words overwrite earlier ones, so the last noun wins: "kumlu kil" is read
        // as clay. The "killi" and "siltli" adjectives are matched by prefix, so inflected forms
        // still count.
        foreach (var k in kelimeler)
        {
            if (k is "kil" or "clay" or "kili" or "kilin") ana = AnaZemin.Kil;
            else if (k is "silt" or "silti") ana = AnaZemin.Silt;
            else if (k is "kum" or "kumu" or "sand") ana = AnaZemin.Kum;
            else if (k is "çakıl" or "cakil" or "çakılı" or "gravel") ana = AnaZemin.Cakil;
            else if (k is "turba" or "peat") ana = AnaZemin.Turba;
            else if (k.StartsWith("killi", StringComparison.Ordinal) || k == "clayey") killi = true;
            else if (k.StartsWith("siltli", StringComparison.Ordinal) || k == "silty") siltli = true;
        }

        // These flags come from substring tests on the whole lowered text, because the matched
        // phrases span several tokens.
        var organik = metin.Contains("organik", StringComparison.Ordinal) || metin.Contains("organic", StringComparison.Ordinal);
        var yuksek = metin.Contains("yüksek plastisite", StringComparison.Ordinal) || metin.Contains("yağlı", StringComparison.Ordinal)
                     || metin.Contains("elastik", StringComparison.Ordinal) || metin.Contains("high plasticity", StringComparison.Ordinal);
        var iyi = metin.Contains("iyi derecelen", StringComparison.Ordinal) || metin.Contains("well graded", StringComparison.Ordinal);
        var kotu = metin.Contains("kötü derecelen", StringComparison.Ordinal) || metin.Contains("poorly graded", StringComparison.Ordinal)
                   || metin.Contains("üniform", StringComparison.Ordinal);
        return (ana, killi, siltli, organik, yuksek, iyi, kotu);
    }

    private enum AnaZemin { Yok, Kil, Silt, Kum, Cakil, Turba }


    /// <summary>Zemin adından kod öner. Yüksek plastisite adla ("yüksek plastisite"/"yağlı/elastik") ya da LL ≥ 50 ile.</summary>
    public static string? ZeminSinifiOner(string? ad, double? ll = null)
    {
        var (z, killi, siltli, organik, yuksek, iyi, _) = Coz(ad);
        // A null liquid limit compares as false, so without a plasticity phrase the result is low
        // plasticity.
        var high = yuksek || (!yuksek && ll >= 50);
        // Examples: "siltli kum" gives SM, "organik kil" with LL 55 gives OH, and "iyi
        // derecelenmiş çakıl" gives GW. A name with no recognized main soil gives null.
        return z switch
        {
            AnaZemin.Kil    => organik ? (high ? "OH" : "OL") : (high ? "CH" : "CL"),
            AnaZemin.Silt   => organik ? (high ? "OH" : "OL") : (high ? "MH" : "ML"),
            AnaZemin.Kum    => killi ? "SC" : (siltli ? VarsayilanSinif : (iyi ? "SW" : "SP")),
            AnaZemin.Cakil  => killi ? "GC" : (siltli ? "GM" : (iyi ? "GW" : "GP")),
            AnaZemin.Turba  => "PT", // turba yüksek plastisite gerektirmez
            _               => null,
        };
    }

    /// <summary>Koddaki temel zemin grupları.</summary>
    private static IEnumerable<AnaZemin> KodGruplari(string kod)
    {
        // A code such as "CL-ML" is split into parts, each part mapped by its leading letters.
        // "SI…" with three or more letters counts as silt before the single-letter S rule for
        // sand, and O yields both clay and silt.
        foreach (var o in kod.ToUpperInvariant().Split(['-', '/', ' '], StringSplitOptions.RemoveEmptyEntries))
        {
            if (o.StartsWith("PT", StringComparison.Ordinal))  yield return AnaZemin.Turba;
            else if (o.StartsWith("SI", StringComparison.Ordinal) && o.Length >= 3) yield return AnaZemin.Silt;
            else if (o[0] == 'C') yield return AnaZemin.Kil;
            else if (o[0] == 'M') yield return AnaZemin.Silt;
            else if (o[0] == 'S') yield return AnaZemin.Kum;
            else if (o[0] == 'G') yield return AnaZemin.Cakil;
            else if (o[0] == 'O') { yield return AnaZemin.Kil; yield return AnaZemin.Silt; }
        }
    }

    /// <summary>Zemin adı ile girilmiş kod birbirini tutmuyor mu?</summary>
    public static bool SinifAdlaCelisiyor(string? ad, string? kod)
    {
        // There is no conflict when the code is blank, when the name names no main soil, or when
        // the code maps to no known group; for example, "kum" with "CL" conflicts.
        if (string.IsNullOrWhiteSpace(kod)) return false;
        var z = Coz(ad).Item1;
        if (z == AnaZemin.Yok) return false;
        var kodGrup = KodGruplari(kod).ToList();
        return kodGrup.Count > 0 && !kodGrup.Contains(z);
    }

    /// <summary>Ad ile sınıf çelişiyorsa kullanıcıya gösterilecek uyarı; yoksa boş metin.</summary>
    public static string SinifUyarisi(string? ad, string? kod)
    {
        if (!SinifAdlaCelisiyor(ad, kod)) return string.Empty;
        var oneri = ZeminSinifiOner(ad);
        return $"Zemin adı \"{ad}\" ile sınıf \"{kod}\" çelişiyor"
               + (oneri == null ? "." : " — addan önerilen sınıf: " + oneri + ".")
               + " Rapor ve DXF lejandı bu sınıfı yazar.";
    }

    /// <summary>Ad ya da kod değiştiğinde geçerli sınıf: elle girilen kod önceliklidir; ad değiştiyse
    /// mevcut kod boş, varsayılan, eski addan türemiş ya da yeni adla çelişiyorsa addan önerilen kod alınır.</summary>
    public static string SinifGuncelle(string? eskiAd, string? yeniAd, string? mevcutKod, string? girilenKod)
    {
        var mevcut = (mevcutKod ?? string.Empty).Trim();
        var girilen = girilenKod?.Trim().ToUpperInvariant();
        // A newly typed code that differs from the current one always wins, uppercased; typing an
        // empty code asks for a suggestion from the new name instead.
        if (girilen != null && !string.Equals(girilen, mevcut, StringComparison.OrdinalIgnoreCase))
            return girilen.Length > 0 ? girilen : ZeminSinifiOner(yeniAd) ?? string.Empty;

        // An unchanged name keeps the current code, even if it conflicts.
        if (string.Equals((eskiAd ?? "").Trim(), (yeniAd ?? "").Trim(), StringComparison.Ordinal))
            return mevcut;

        var oneri = ZeminSinifiOner(yeniAd);
        if (oneri == null) return mevcut;

        bool degistir;
        // Example: the old name "kil" suggested CL and the current code is CL; renaming to "kum"
        // replaces it with SP. A code the user set by hand that neither matches the old suggestion
        // nor is default or empty stays put, unless the old name gave no suggestion and the code
        // conflicts with the new name.
        if (mevcut.Length == 0 || string.Equals(mevcut, VarsayilanSinif, StringComparison.OrdinalIgnoreCase))
            degistir = true;
        else if (string.Equals(mevcut, ZeminSinifiOner(eskiAd), StringComparison.OrdinalIgnoreCase))
            degistir = true;
        else if (ZeminSinifiOner(eskiAd) == null)
            degistir = SinifAdlaCelisiyor(yeniAd, mevcut);
        else
            degistir = false;

        return degistir ? oneri : mevcut;
    }
}
