namespace ZeminIyilestirme.Iyilestirme;

/// <summary>Nq taşıma gücü katsayısı yöntemi.</summary>
public enum NqYontemi
{
    /// <summary>
    /// Janbu is the zero member; inserting before it renumbers the rest.
    /// </summary>
    Janbu,
    Vesic,
    Meyerhof,
    Tbdy2018
}
