using VeriRaporu.Model;

namespace VeriRaporu.Hesap;

/// <summary>
/// Karot manevrasının TCR/SCR/RQD yüzdelerinin hesabı ve sınır denetimi.
/// </summary>
public static class KarotOranlari
{
    /// <summary>Manevra uzunluğu ve pozitif karot uzunluğu varsa yüzdeleri türetir.</summary>
    public static void Hesapla(KarotManevrasi k)
    {
        var uzunlukCm = k.ManevraBoyuM * 100;
        // If the length was not entered, earlier percentages are left untouched instead of being
        // cleared.
        if (uzunlukCm <= 0 || !k.UzunlukGirildi) return;
        k.TcrYuzde = Oran(k.ToplamKarotCm, uzunlukCm);
        k.ScrYuzde = Oran(k.SaglamKarotCm, uzunlukCm);
        k.RqdYuzde = Oran(k.Rqd10CmToplamiCm, uzunlukCm);
    }

    /// <summary>Uzunluğa oranı yüzde olarak 0–100 arasına sıkıştırıp tam sayıya yuvarlar.</summary>
    private static double Oran(double cm, double uzunlukCm)
        => Math.Round(Math.Clamp(cm / uzunlukCm * 100, 0, 100), MidpointRounding.AwayFromZero);

    /// <summary>
    /// Sınır denetimi: hata mesajı veya null. Derinlik aralığı, <c>RQD/SCR/TCR ≤ 100</c> ve
    /// <c>RQD ≤ SCR ≤ TCR</c> ilişkisi denetlenir.
    /// </summary>
    public static string? Denetle(KarotManevrasi k)
    {
        // Zero-length runs are rejected here too, before the ratio checks.
        if (k.AltM <= k.UstM)
            return AdanaDili.Metni("Karot manevrası üst derinliği alt derinliğinden küçük veya eşit olamaz.", "Core run top depth must be less than its bottom depth.");
        if (k.TcrYuzde > 100 || k.ScrYuzde > 100 || k.RqdYuzde > 100)
            return AdanaDili.Metni("Karot oranı %100'ü geçemez.", "Core recovery ratio cannot exceed 100%.");
        // The 0.5 margin absorbs rounding to whole percentages.
        if (k.RqdYuzde > k.ScrYuzde + 0.5 || k.ScrYuzde > k.TcrYuzde + 0.5)
            return AdanaDili.Metni("Karot oranları RQD ≤ SCR ≤ TCR ilişkisini sağlamıyor.", "Core recovery ratios fail the RQD ≤ SCR ≤ TCR relation.");
        return null;
    }
}
