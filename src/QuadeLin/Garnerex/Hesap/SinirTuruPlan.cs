/*
 * Three-member enum SinirTuruPlan; Yok, value zero, is its default.
 */
namespace QuadeLin.Garnerex.Hesap
{
    public enum SinirTuruPlan
    {
        Yok,
        Besleme,
        Gecirimsiz
    }
}
