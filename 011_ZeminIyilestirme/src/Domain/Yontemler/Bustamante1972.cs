using rn = ZeminIyilestirme.Properties.Resources;

namespace ZeminIyilestirme.Domain.Yontemler;

/// <summary>Bustamante eğrisi ve çeper kaynağı adları.</summary>
public static class BustamanteAdlari
{
    /// <summary>Eğrinin görünen adı.</summary>
    public static string Ad(this BustamanteEgrisi e) => e switch
    {
        BustamanteEgrisi.KumCakilIrs => rn.BustKumRs,
        BustamanteEgrisi.KumCakilIgu => rn.BustKumGks,
        BustamanteEgrisi.KilSiltIrs => rn.BustKilRs,
        BustamanteEgrisi.KilSiltIgu => rn.BustKilGks,
        BustamanteEgrisi.MarnIrs => rn.BustMarnRs,
        BustamanteEgrisi.MarnIgu => rn.BustMarnGks,
        BustamanteEgrisi.KayaIrs => rn.BustKayaRs,
        BustamanteEgrisi.KayaIgu => rn.BustKayaGks,
        _ => e.ToString()
    };

    /// <summary>
    /// Unlisted sources show their enum name instead of a resource text.
    /// </summary>
    public static string Ad(this CeperKaynagi k) => k switch
    {
        CeperKaynagi.AlfaVeBeta => rn.CkAl,
        CeperKaynagi.Bustamante => rn.CkBust,
        CeperKaynagi.ElleGiris => rn.CkEll,
        CeperKaynagi.BustamanteSpt => rn.CkBustSpt,
        _ => k.ToString()
    };
}

/// <summary>Bir zemin tabakası için belirlenmiş çeper sürtünmesi.</summary>
public sealed class TabakaCeperi
{
    public int TabakaSirasi { get; set; }
    public double CeperKpa { get; set; }
    public BustamanteEgrisi Egri { get; set; } = BustamanteEgrisi.KumCakilIgu;
    public double LimitBasinciKpa { get; set; }
    public string Not { get; set; } = string.Empty;
    /// <summary>
    /// Member-wise copy. The only reference member is a string, which is immutable, so edits to the
    /// copy never reach the original.
    /// </summary>
    public TabakaCeperi Kopyala() => (TabakaCeperi)MemberwiseClone();
}
