using System.Collections.Generic;

namespace BrireVio.RetainingStructures;

/// <summary>
/// Donati listesindeki tek bir demir satiri.
/// </summary>
/// <param name="Poz">Liste poz numarasi.</param>
/// <param name="KaynakPoz">Kaynak eleman numarasi.</param>
/// <param name="Ad">Bilgi amacli adi.</param>
/// <param name="Grup">Grup adi.</param>
/// <param name="CapMm">Cap [mm].</param>
/// <param name="AralikCm">Aralik [cm].</param>
/// <param name="AdetM">Eleman adedi.</param>
/// <param name="TekBoyM">Tek boy [m].</param>
/// <param name="Kollar">Demirin kollari.</param>
/// <param name="Boyuna">true ise donati boyuna yondedir.</param>
/// <param name="Duseyde">true ise donati duseydedir.</param>
/// <param name="AltKotM">Alt kot [m].</param>
/// <param name="Sekil">Sekil kodu.</param>
/// <param name="Not">Aciklama notu.</param>
/// <param name="Yuz">Hangi yuz.</param>
public sealed record DemirSatiri(
    string Poz,
    int KaynakPoz,
    string Ad,
    string Grup,
    int CapMm,
    double AralikCm,
    double AdetM,
    double TekBoyM,
    IReadOnlyList<DemirKol> Kollar,
    bool Boyuna,
    bool Duseyde,
    double AltKotM,
    string Sekil,
    string Not = "",
    string Yuz = "")
{
    /// <summary>Toplam boy [m] = adet * tek boy.</summary>
    public double ToplamBoyM => AdetM * TekBoyM;

    /// <summary>Toplam agirlik [kg].</summary>
    public double AgirlikKg => ToplamBoyM * RetainingDemirListesi.KgPerMetre(CapMm);
}
