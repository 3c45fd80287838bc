namespace QuadeLin.Garnerex.Rapor;

/// <summary>Rapor özetinin ortak işaretleri.</summary>
public static class GarnerexRaporOzeti
{
    /// <summary>
    /// Yapay (zemin olmayan, ör. boşluk suyunu temsil eden) malzemelerin <c>Kaynak</c> metninin başı.
    /// </summary>
    public const string YapayIfareci = "YAPAY:";
}
