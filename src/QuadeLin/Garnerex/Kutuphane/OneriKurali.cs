/*
 * Five-member enum OneriKurali; LogOrta, value zero, is its default.
 */
namespace QuadeLin.Garnerex.Kutuphane
{
    public enum OneriKurali
    {
        LogOrta,
        Orta,
        Alt,
        Ust,
        Tipik
    }
}
