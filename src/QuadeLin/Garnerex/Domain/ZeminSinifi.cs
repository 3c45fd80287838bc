/*
 * Five-member enum ZeminSinifi; Bilinmiyor, value zero, is its default.
 */
namespace QuadeLin.Garnerex.Domain
{
    public enum ZeminSinifi
    {
        Bilinmiyor,
        Cakil,
        Kum,
        Silt,
        Kil
    }
}
