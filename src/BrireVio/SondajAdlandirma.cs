using BrireVio.Models;

namespace BrireVio;

/// <summary>
/// Sondaj adlandırma kuralı: adlar büyük-küçük harf duyarsız olarak benzersiz olmalıdır.
/// Bir sondajın adı değişince rapor, kesit, presiyometre, hidrostatik kaldırma ve
/// iki boyutlu oturma kayıtlarındaki eski ad da yeni adla güncellenir. UI'siz.
/// </summary>
public static class SondajAdlandirma
{
    /// <summary>En küçük boş <c>SK-n</c> adı (büyük-küçük harf duyarsız).</summary>
    public static string Varsayilan(ProjectData p, BoreholeData? haric = null)
    {
        int i = 1;
        // Excluding haric lets a borehole keep or reclaim its own SK-n name. Names are compared
        // here without trimming.
        while (p.Boreholes.Any(b => !ReferenceEquals(b, haric)
            && string.Equals(b.Name, $"SK-{i}", StringComparison.OrdinalIgnoreCase)))
            i++;
        return $"SK-{i}";
    }

    /// <summary>
    /// Sondajı yeniden adlandırır ve ona bağlı kayıtları da günceller. İstenen ad boşsa
    /// varsayılan ad verilir. Ad başka sondajda varsa <c>hata</c> çıkışıyla bildirilir
    /// ve false döner.
    /// </summary>
    public static bool Adlandir(ProjectData p, BoreholeData b, string? istenen, out string? hata, out string? yeniAd)
    {
        ArgumentNullException.ThrowIfNull(p);
        ArgumentNullException.ThrowIfNull(b);
        hata = null;
        // Surrounding whitespace is removed, so "  SK-2 " is stored as "SK-2".
        string ad = (istenen ?? string.Empty).Trim();
        if (ad.Length == 0)
            ad = Varsayilan(p, b);

        yeniAd = ad;
        // Other names are trimmed and compared case-insensitively, so "sk-2" collides with "SK-2".
        if (p.Boreholes.Any(x => !ReferenceEquals(x, b)
            && string.Equals((x.Name ?? string.Empty).Trim(), ad, StringComparison.OrdinalIgnoreCase)))
        {
            hata = "“" + ad + "” adlı başka bir sondaj var. Sondaj adları benzersiz olmalıdır.";
            return false;
        }

        string eski = b.Name ?? string.Empty;
        // Ordinal comparison: a case-only change such as "sk-1" to "SK-1" still proceeds and
        // rewrites the references.
        if (string.Equals(eski, ad, StringComparison.Ordinal))
            return true;

        b.Name = ad;

        // eski is captured before the rename. References match it trimmed and case-insensitively,
        // so variants stored with different casing or spacing are updated too.
        bool Eski(string? s) => eski.Trim().Length > 0
            && string.Equals((s ?? string.Empty).Trim(), eski.Trim(), StringComparison.OrdinalIgnoreCase);

        if (Eski(p.Report.RaporSondajAdi))
            p.Report.RaporSondajAdi = ad;

        if (p.Report.BoreholeDepth != null && Eski(p.Report.BoreholeDepth.SelectedBoreholeName))
            p.Report.BoreholeDepth.SelectedBoreholeName = ad;

        // Elements are replaced by index because a foreach variable cannot be assigned.
        if (p.BoreholeSections != null)
            foreach (var kesit in p.BoreholeSections)
                for (int i = 0; i < kesit.ActiveBoreholeNames.Count; i++)
                    if (Eski(kesit.ActiveBoreholeNames[i]))
                        kesit.ActiveBoreholeNames[i] = ad;

        if (p.Pressuremeter?.Profiles != null)
            foreach (var profil in p.Pressuremeter.Profiles)
                if (Eski(profil.BoreholeName))
                    profil.BoreholeName = ad;

        if (p.HydrostaticUplift != null && Eski(p.HydrostaticUplift.BoreholeName))
            p.HydrostaticUplift.BoreholeName = ad;

        if (p.TwoDSettlement != null && Eski(p.TwoDSettlement.BoreholeName))
            p.TwoDSettlement.BoreholeName = ad;

        return true;
    }
}
