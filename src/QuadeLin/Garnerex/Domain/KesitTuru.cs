/*
 * Two-member enum KesitTuru; Kazi, value zero, is its default.
 */
namespace QuadeLin.Garnerex.Domain
{
    public enum KesitTuru
    {
        Kazi,
        Renvefen
    }
}
