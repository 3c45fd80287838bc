/*
 * Immutable records nest into one result: RcDetaySonucu lists RcElemanDetay entries, each holding
 * RcDiyagramNokta points and RcYuzTasarim faces that wrap an RcKesitTasarim.
 */
using System.Collections.Generic;

namespace BrireVio.RetainingStructures;

public sealed record RcDiyagramNokta(double S, double V, double M)
{
    /// <summary>
    /// NaN default keeps an unset value apart from a real zero.
    /// </summary>
    public double VAnkrajli { get; init; } = double.NaN;
    public double MAnkrajli { get; init; } = double.NaN;
    public bool AnkrajKotu { get; init; }
}

/// <summary>
/// ZonAltM and ZonUstM also default to NaN when omitted.
/// </summary>
public sealed record RcYuzTasarim(string Yuz, string Rol, RcKesitTasarim Tasarim, string Gerekce,
    double ZonAltM = double.NaN, double ZonUstM = double.NaN);

public sealed record RcElemanDetay(string Eleman, string Dogrultu, string YonetenDurum,
    double Uzunluk, double Kalinlik, double D,
    IReadOnlyList<RcDiyagramNokta> Diyagram, IReadOnlyList<RcYuzTasarim> Yuzler, string Aciklama);

public sealed record RcDetaySonucu(bool Basarili, string Mesaj,
    IReadOnlyList<RcElemanDetay> Elemanlar, IReadOnlyList<string> Notlar);
