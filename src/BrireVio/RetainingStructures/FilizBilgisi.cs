namespace BrireVio.RetainingStructures;

/// <summary>
/// Bir yuzdeki filiz donatisinin kenetlenme degerlendirmesini tasiyan kayit.
/// </summary>
/// <param name="Yuz">Hangi yuz.</param>
/// <param name="CapMm">Cap [mm].</param>
/// <param name="LbM">Lb (kenetlenme boyu) [m].</param>
/// <param name="Alfa1">Alfa1 katsayisi.</param>
/// <param name="L0M">L0 [m].</param>
/// <param name="MevcutM">Mevcut mesafe [m].</param>
/// <param name="KancaliGerekenM">Kancali durumda gereken mesafe [m].</param>
/// <param name="Karar">Filiz karari.</param>
/// <param name="KancaKoluM">Kanca kolu [m].</param>
/// <param name="TopugaBukulur">Filiz topuga bukulur mu.</param>
/// <param name="Sasirtmali">Sasirtmali duzen var mi.</param>
/// <param name="Kademe2OfsetM">Sasirtmali kademe 2 ofseti [m].</param>
/// <param name="TekParca">Tek parca donati mi.</param>
/// <param name="Uyari">Uyari metni.</param>
/// <param name="KancaSarimGerekenM">Kanca sarimi icin gereken mesafe [m].</param>
/// <param name="EksikYuzde">Eksik yuzde.</param>
/// <param name="KancaInd">Kanca katsayisi.</param>
/// <param name="SarimInd">Sarim katsayisi.</param>
public sealed record FilizBilgisi(
    string Yuz,
    int CapMm,
    double LbM,
    double Alfa1,
    double L0M,
    double MevcutM,
    double KancaliGerekenM,
    FilizKarari Karar,
    double KancaKoluM,
    bool TopugaBukulur,
    bool Sasirtmali,
    double Kademe2OfsetM,
    bool TekParca,
    string Uyari,
    double KancaSarimGerekenM = 0d,
    double EksikYuzde = 0d,
    double KancaInd = 0.75,
    double SarimInd = 1d);
