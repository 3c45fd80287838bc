/*
 * Positional record carrying a success flag, a message, critical values, row and note lists, and
 * optional seismic and composite figures with a detail object.
 */
using System.Collections.Generic;

namespace BrireVio.RetainingStructures;

/// <summary>
/// Trailing parameters default to zero, false or null, so a caller can build the record from the
/// first seven values alone.
/// </summary>
public sealed record RetainingMseIcSonucu(
    bool Basarili,
    string Mesaj,
    double EnKritikKopma,
    double EnKritikSiyrilma,
    double GerekliL,
    IReadOnlyList<RetainingMseSira> Siralar,
    IReadOnlyList<string> Notlar,
    double EnKritikSismikKopma = 0,
    double EnKritikSismikSiyrilma = 0,
    double EnKritikBaglanti = 0,
    bool SismikHesaplandi = false,
    double BilesikFs = 0,
    double BilesikFsSismik = 0,
    double BilesikHedef = 0,
    bool BilesikHesaplandi = false,
    int BilesikKesilen = 0,
    RetainingMseHesapAyrintisi? Ayrinti = null);
