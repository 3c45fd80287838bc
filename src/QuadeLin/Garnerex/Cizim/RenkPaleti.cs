/*
 * Two-member enum RenkPaleti; Gokkusagi, value zero, is the default.
 */
namespace QuadeLin.Garnerex.Cizim
{
    public enum RenkPaleti
    {
        Gokkusagi,
        RenkKoru
    }
}
