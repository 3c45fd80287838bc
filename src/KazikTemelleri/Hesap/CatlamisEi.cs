using KazikTemelleri.Domain;
using static QuadeLin.Ortak.OrtakDil;

namespace KazikTemelleri.Hesap;

/// <summary>
/// D23 — ÇATLAMIŞ Eİ KOŞULU (ek uyarı; yapısal hesabı DEĞİŞTİRMEZ).
///
/// Bu SINIFLANDIRICI bölgeyi SEÇMEZ: yalnız M_Ed &gt; MCr ise "çatlamış hesabı gerekli" uyarısı
/// üretir; otomatik düzeltme önermez.
/// </summary>
public static class CatlamisEi
{
    /// <summary>Çatlamış kesit tipik oran AÇIKLIĞI: 0.35·Ec·Ii ≤ Ei ≤ 0.70·Ec·Ii.</summary>
    public const double TipikOranAlt = 0.35;
    public const double TipikOranUst = 0.70;

    /// <summary>Beton çekme dayanımı Fctk = 0.35·√fck·1000, kPa (fck en az 1 MPa alınır).</summary>
    public static double FctkKpa(string betonSinifi)
        => TipikOranAlt * Math.Sqrt(Math.Max(1.0, Beton.FckMpa(betonSinifi))) * 1000.0;

    /// <summary>
    /// Çatlama momenti MCr ≈ (Fctk + N/A) · Ii / (D/2), kN·m (negatifse 0).
    /// </summary>
    public static double McrKnM(KazikTanimi kazik, double nKn)
    {
        // Clamped so D ≤ 0 cannot divide by zero; Uyari rejects such piles before calling this.
        var dHeavy = Math.Max(1e-6, kazik.CapM);                                    // D
        // Section modulus I/(D/2); e.g. D = 1 m, I = 0.049 m⁴ gives 0.098 m³.
        double atKnM = kazik.AtaletM4 / (dHeavy / 2);
        double alan  = Math.Max(1e-9, kazik.AlanM2);
        // Compression (N > 0) raises the cracking stress by N/A in kPa, and tension lowers it.
        // E.g. fck = 25 MPa, N = 0: 1750 kPa × 0.098 m³ ≈ 171.5 kN·m.
        var fctkD = FctkKpa(kazik.BetonSinifi) + nKn / alan;
        return Math.Max(0.0, fctkD * atKnM);
    }

    /// <summary>
    /// M_Ed &gt; MCr → çatlamış Ei kontrolü gerektiğini gösteren uyarı.
    /// Null: M_Ed ≤ MCr, MCr hesaplanamadı veya çap sıfır.
    /// Bu fonksiyon bölge SEÇMEZ; sadece "M_Ed &gt; MCr"'yi ek uyarı olarak raporlar.
    /// </summary>
    public static string? Uyari(KazikTanimi kazik, double maksMKnM, double nKn, bool ataletElleGirildi = false, double eiCarpani = 1.0)
    {
        if (kazik.CapM <= 1e-9) return null;
        var mr = McrKnM(kazik, nKn);
        // Moment sign is ignored. MCr is 0 when tension exceeds Fctk, and returning null here
        // keeps the ratio below finite and always above 1.
        if (mr <= 1e-9 || Math.Abs(maksMKnM) <= mr) return null; // geçerli (veya MCr hesaplanamadı)
        var oran = Math.Abs(maksMKnM) / mr;
        // eiCarpani < 1: kullanıcı azaltılmış EI verdi; uyarı çarpanla birlikte raporlanır.
        if (eiCarpani < 0.999999999)
            return $"{Dil.DzcAtlSeciliXMEdG}{Math.Abs(maksMKnM):F2}{Dil.DzcAtlSeciliXMEdIc}{mr:F2}{Dil.DzcAtlSeciliXMEdKati}{oran:F2} (EI × {eiCarpani:F2}){Dil.DzcAtlSeciliXMEdSon}";
        return ataletElleGirildi
            ? $"{Dil.DzcAtlSeciliXMEdG}{Math.Abs(maksMKnM):F2}{Dil.DzcAtlSeciliXMEdIc}{mr:F2}{Dil.DzcAtlSeciliXMEdKati}{oran:F2}{Dil.DzcAtlSeciliXMEdElleGirildi}{kazik.AtaletElleM4:F5}{Dil.DzcAtlSeciliXMEdSon}"
            : $"{Dil.DzcAtlSeciliXMEdOt}{Math.Abs(maksMKnM):F2}{Dil.DzcAtlSeciliXMEdY}{mr:F2}{Dil.DzcAtlSeciliXMEdSag}{oran:F2}{Dil.DzcAtlSeciliXMEdLikkat}{kazik.AtaletM4:F5}{Dil.DzcAtlSeciliXMEdDusu}{TipikOranAlt:F2}{Dil.DzcAtlSeciliXMEdArasi}{TipikOranUst:F2}{Dil.DzcAtlMcrIilgisine}{TipikOranAlt * kazik.AtaletM4:F5}{Dil.DzcAtlSeciliXMEdArasi}{TipikOranUst * kazik.AtaletM4:F5}{Dil.DzcAtlSeciliXMEdDevam}";
    }

    /// <summary>Uyarı varsa notlar listesine ekle (tek noktadan ürün çıktısı; D23).</summary>
    public static void NotaEkle(List<string>? notlar, KazikTanimi kazik, double maksMKnM, double nKn, double eiCarpani = 1.0)
    {
        if (notlar is null) return;
        // Manual inertia counts as entered only above 1e-12.
        var u = Uyari(kazik, maksMKnM, nKn, kazik.AtaletElleM4 > 1e-12, eiCarpani);
        if (u is not null) notlar.Add(u);
    }
}
