namespace QuadeLin.Cpt.Yorum;

/// <summary>
/// İç sürtünme açısı (φ') hesaplama yöntemi.
/// </summary>
public enum IcYontemi
{
    /// <summary>Robertson &amp; Wride (1998)</summary>
    RobertsonWride1998,

    /// <summary>Robertson (2009)</summary>
    Robertson2009
}
