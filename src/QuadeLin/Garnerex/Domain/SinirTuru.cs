/*
 * Five-member enum SinirTuru; Akissiz, value zero, is its default.
 */
namespace QuadeLin.Garnerex.Domain
{
    public enum SinirTuru
    {
        Akissiz,
        SabitYuk,
        SizmaYuzu,
        SabitDebi,
        Yagis
    }
}
