/*
 * Chooses the calculation template file for an improvement method. It maps each method to a fixed
 * default file name and searches the template directories in order. It decides whether a saved
 * path, a selected custom template or the default is used, and infers a method from a file name's
 * text. Coz builds on VarsayilanAdiMi and Bul.
 */
using ZeminIyilestirme.Domain;

namespace ZeminIyilestirme.Rapor;

/// <summary>Seçili yönteme uyan varsayılan hesap şablonu: dosya adı, şablonun bulunması,
/// kayıtlı yolun çözülmesi ve dosya adından yöntem eşlemesi.</summary>
public static class VarsayilanSablonlar
{
    /// <summary>
    /// Any method not listed, including JetGrout, gets the JetGrout file name.
    /// </summary>
    public static string DosyaAdi(IyilestirmeYontemi y) => y switch
    {
        IyilestirmeYontemi.Dsm => "ZeminIyilestirme_Dsm.yteh.json",
        IyilestirmeYontemi.TasKolon => "ZeminIyilestirme_TasKolon.yteh.json",
        IyilestirmeYontemi.Enjeksiyon => "ZeminIyilestirme_Enjeksiyon.yteh.json",
        _ => "ZeminIyilestirme_JetGrout.yteh.json",
    };
    /// <summary>
    /// For example, Dsm gives "VarsayilanSablon_Dsm".
    /// </summary>
    public static string SablonYuvasi(IyilestirmeYontemi y)
        => "VarsayilanSablon_" + y.ToString();
    public static string? Bul(IyilestirmeYontemi y)
    {
        // The first directory that holds the file wins; null is returned when none does.
        string ad = DosyaAdi(y); foreach (string dir in ParamYollari.SablonYuvaDizinleri)
        { string aday = Path.Combine(dir, ad); if (File.Exists(aday)) return aday; }
        return null;
    }

    /// <summary>Dosya adı, yöntemlerden birinin varsayılan şablon adı mı.</summary>
    public static bool VarsayilanAdiMi(string? dosyaYolu)
    {
        if (string.IsNullOrWhiteSpace(dosyaYolu)) return false;
        string ad;
        // Any exception while extracting the name counts as not a default name.
        try { ad = Path.GetFileName(dosyaYolu.Trim()); }
        catch { return false; }
        foreach (var y in new[] { IyilestirmeYontemi.JetGrout, IyilestirmeYontemi.Dsm, IyilestirmeYontemi.TasKolon, IyilestirmeYontemi.Enjeksiyon })
            if (string.Equals(ad, DosyaAdi(y), StringComparison.OrdinalIgnoreCase)) return true;
        return false;
    }

    /// <summary>Kayıtlı yol varsa ve varsayılan şablonlardan biri değilse onu; aksi hâlde seçili
    /// özel şablonu, o da yoksa yöntemin varsayılanını döndürür.</summary>
    public static string Coz(IyilestirmeYontemi y, string? kayitliYol, string? seciliOzel)
    {
        string kayitli = kayitliYol ?? string.Empty;
        // A saved path that names a default template is not kept even if it exists. The order is
        // the selected custom template, then the default found on disk, then the saved text
        // itself, which may be empty.
        if (string.IsNullOrWhiteSpace(kayitli) || !File.Exists(kayitli) || VarsayilanAdiMi(kayitli))
            return seciliOzel ?? Bul(y) ?? kayitli;
        return kayitli;
    }
    public static IyilestirmeYontemi? AdindanYontem(string? dosyaYolu)
    {
        // Uppercasing plus the 'İ' replacement lets Turkish dotted capitals match. Checks run in
        // order, so "TK" beats "DSM" and "JET". "ZeminIyilestirme_Dsm.yteh.json" becomes
        // "ZEMINIYILESTIRME_DSM.YTEH" and maps to Dsm, and no match returns null.
        string ad = Path.GetFileNameWithoutExtension(dosyaYolu ?? string.Empty).ToUpperInvariant().Replace('İ', 'I');
        if (ad.Contains("ENJ") || ad.Contains("ENJEKSIYON")) return IyilestirmeYontemi.Enjeksiyon;
        if (ad.Contains("TK") || ad.Contains("TASKOLON")) return IyilestirmeYontemi.TasKolon;
        if (ad.Contains("DSM")) return IyilestirmeYontemi.Dsm;
        if (ad.Contains("JET")) return IyilestirmeYontemi.JetGrout;
        return null;
    }
}
