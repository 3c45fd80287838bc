namespace QuadeLin.Cpt.Sivilasma;

/// <summary>
/// Sıvılaşma değerlendirmesi için desteklenen yöntemler.
/// </summary>
public enum SivilasmaYontemi
{
    /// <summary>
    /// NCEER (2001)
    /// </summary>
    Nceer2001,

    /// <summary>
    /// Boulanger &amp; Idriss (2014)
    /// </summary>
    BoulangerIdriss2014,
}
