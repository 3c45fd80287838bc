/*
 * Bundles doubles, flags, one integer and a RetainingMseDonati value into a single immutable
 * result object with no logic of its own.
 */
namespace BrireVio.RetainingStructures;

/// <summary>
/// Positional parameter order fixes both constructor and Deconstruct order, so inserting or
/// reordering parameters breaks every caller, and equality compares all values.
/// </summary>
public sealed record RetainingMseHesapAyrintisi(
    double H, double H1, double L, double Sv, double Sh, double PhiR,
    double GammaR, double Ka, double Q, double Seq, bool Lrfd, bool Geosentetik,
    bool TelModeli, RetainingMseDonati DonatiTipi, double Ta, double TaOran,
    double FyTm2, double AcNet, double TNetMm, double Rf, double Tult,
    double GammaKopma, double GammaSiyrilma, double PhiSiyrilma, double ZSu,
    bool SuVar, bool Sismik, double Kav, double WA, double Pi, int N,
    double KOranUst, double KOranAlt, bool SonsuzRenvefen, bool KirikRenvefen,
    double BaglantiDayanimi, double TanRankine);
