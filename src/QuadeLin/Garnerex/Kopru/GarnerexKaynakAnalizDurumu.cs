/*
 * Four-member enum; Gerekmez, value zero, is the default value.
 */
namespace QuadeLin.Garnerex.Kopru
{
    public enum GarnerexKaynakAnalizDurumu
    {
        Gerekmez,
        Yok,
        Eskimis,
        Guncel
    }
}
