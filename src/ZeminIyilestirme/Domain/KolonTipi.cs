namespace ZeminIyilestirme.Domain;

/// <summary>Role of a column in the layout.</summary>
public enum KolonTipi
{
    /// <summary>Placed as proposed by the layout.</summary>
    Onerilen,
    /// <summary>Added where the layout left an opening.</summary>
    Acilan,
    /// <summary>At a detachment location.</summary>
    DekolmanYeri
}
