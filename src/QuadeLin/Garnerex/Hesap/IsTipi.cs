/*
 * Four-member enum IsTipi; Serbest, value zero, is its default.
 */
namespace QuadeLin.Garnerex.Hesap
{
    public enum IsTipi
    {
        Serbest,
        Iksa,
        Renvefen,
        KuyuDusurme
    }
}
