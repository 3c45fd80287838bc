/*
 * Immutable positional record with sixteen values per numbered entry: the integer No and fifteen
 * doubles. Being a record, two instances are equal when all these values match.
 */
namespace BrireVio.RetainingStructures
{
    public sealed record RetainingGocmeDilim(
        int No,
        double X1,
        double X2,
        double YUstSol,
        double YUstSag,
        double YTabanSol,
        double YTabanSag,
        double Agirlik,
        double Kaydirici,
        double Koruyucu,
        double AlphaRad,
        double TabanBoyu,
        double Kohezyon,
        double TanPhi,
        double BoslukSuyu,
        double MAlpha);
}
