/*
 * Six-member enum HaritaDegiskeni; Yok, value zero, is its default.
 */
namespace QuadeLin.Garnerex.Cizim
{
    public enum HaritaDegiskeni
    {
        Yok,
        ToplamYuk,
        BoslukSuyu,
        HizBileske,
        HizDusey,
        HidrolikEgim
    }
}
