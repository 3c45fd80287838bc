/*
 * Four-member enum OzetDurumu; Bilgi, value zero, is its default.
 */
namespace QuadeLin.Garnerex.Hesap
{
    public enum OzetDurumu
    {
        Bilgi,
        Iyi,
        Uyari,
        Kotu
    }
}
