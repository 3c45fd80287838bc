/*
 * Holds the static and seismic factors, the target, the rows cut, and the critical circle.
 */
namespace BrireVio.RetainingStructures;

public sealed record RetainingMseBilesikSonuc(bool Hesaplandi, double Fs, double FsSismik, double Hedef,
    int KesilenDonati, double Xc, double Yc, double R, string Not);
