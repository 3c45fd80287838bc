namespace Renvefen.Core;

/// <summary>Kesme hesabında kullanılan kesit türü.</summary>
public enum KesmeKesitTuru
{
    /// <summary>
    /// Default for bored piles, micropiles and unspecified subtypes.
    /// </summary>
    DaireselBetonarme,
    DikdortgenBetonarme,
    Celik,
}
