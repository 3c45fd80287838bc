/*
 * Turns Bustamante curve and side-friction source enum values into display text taken straight
 * from the resource strings, falling back to the enum name for any unlisted value. TabakaCeperi
 * holds the side friction chosen for one soil layer, its curve and limit pressure.
 */
using rc = ZeminIyilestirme.Properties.Resources;

namespace ZeminIyilestirme.Domain.Yontemler;

/// <summary>Bustamante eğrisi ve çeper kaynağı adları.</summary>
public static class BustamanteAdlari
{
    /// <summary>Eğrinin görünen adı.</summary>
    public static string Ad(this BustamanteEgrisi e) => e switch
    {
        BustamanteEgrisi.KumCakilIrs => rc.BustKumRs,
        BustamanteEgrisi.KumCakilIgu => rc.BustKumGks,
        BustamanteEgrisi.KilSiltIrs => rc.BustKilRs,
        BustamanteEgrisi.KilSiltIgu => rc.BustKilGks,
        BustamanteEgrisi.MarnIrs => rc.BustMarnRs,
        BustamanteEgrisi.MarnIgu => rc.BustMarnGks,
        BustamanteEgrisi.KayaIrs => rc.BustKayaRs,
        BustamanteEgrisi.KayaIgu => rc.BustKayaGks,
        _ => e.ToString()
    };

    /// <summary>
    /// Four sources are named; any other value shows its raw enum name.
    /// </summary>
    public static string Ad(this CeperKaynagi k) => k switch
    {
        CeperKaynagi.AlfaVeBeta => rc.CkAl,
        CeperKaynagi.Bustamante => rc.CkBust,
        CeperKaynagi.ElleGiris => rc.CkEll,
        CeperKaynagi.BustamanteSpt => rc.CkBustSpt,
        _ => k.ToString()
    };
}

/// <summary>Bir zemin tabakası için belirlenmiş çeper sürtünmesi.</summary>
public sealed class TabakaCeperi
{
    public int TabakaSirasi { get; set; }
    public double CeperKpa { get; set; }
    /// <summary>
    /// A new record starts on the sand-gravel IGU curve until set otherwise.
    /// </summary>
    public BustamanteEgrisi Egri { get; set; } = BustamanteEgrisi.KumCakilIgu;
    public double LimitBasinciKpa { get; set; }
    public string Not { get; set; } = string.Empty;
    /// <summary>
    /// MemberwiseClone is enough here because every property is a value type or an immutable
    /// string, so the copy shares nothing mutable.
    /// </summary>
    public TabakaCeperi Kopyala() => (TabakaCeperi)MemberwiseClone();
}
