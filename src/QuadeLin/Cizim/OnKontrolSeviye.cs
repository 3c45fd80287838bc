/*
 * Two-level enum where Hata is 0 and Uyari is 1, by declaration order.
 */
namespace QuadeLin.Cizim;

public enum OnKontrolSeviye
{
    Hata,
    Uyari
}
