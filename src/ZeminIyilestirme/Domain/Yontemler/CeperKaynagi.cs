namespace ZeminIyilestirme.Domain.Yontemler;

/// <summary>Çeper sürtünmesinin nasıl belirleneceği.</summary>
public enum CeperKaynagi
{
    /// <summary>
    /// Explicit numbers keep each member's value if declaration order changes.
    /// </summary>
    AlfaVeBeta = 0,
    Bustamante = 1,
    ElleGiris = 2,

    /// <summary>Bustamante yöntemi, SPT eğrileriyle.</summary>
    BustamanteSpt = 3
}
