/*
 * Six-member enum; Girilmedi is the default, and the report prints it as Belirsiz.
 */
namespace QuadeLin.Garnerex.Domain
{
    public enum KKaynakTuru
    {
        Girilmedi,
        AraziDeneyi,
        Laboratuvar,
        Literatur,
        Elle,
        GeriAnaliz
    }
}
