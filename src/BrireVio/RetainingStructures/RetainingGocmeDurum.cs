/*
 * Defines an immutable record that carries numbers, flags, point lists and nested result lists,
 * with no behavior beyond what a positional record generates.
 */
using System.Collections.Generic;

namespace BrireVio.RetainingStructures;

/// <summary>
/// Callers may omit the last five parameters, in which case TbdyFs stays NaN and TbdyYuzey stays
/// null.
/// </summary>
public sealed record RetainingGocmeDurum(
    string Ad,
    double Fs,
    double GerekliFs,
    bool Saglandi,
    double XGiris,
    double XCikis,
    string Uretec,
    int DilimSayisi,
    int UretilenYuzey,
    int GecerliYuzey,
    IReadOnlyList<RPoint> KritikYuzey,
    IReadOnlyList<RetainingGocmeDilim> Dilimler,
    IReadOnlyList<RetainingGocmeYuzey> TumYuzeyler,
    IReadOnlyList<RetainingGocmeYontem> Yontemler,
    string YonetenYontem = "",
    double TbdyFs = double.NaN,
    IReadOnlyList<RPoint>? TbdyYuzey = null,
    bool ModelSinirinaDegiyor = false,
    string ModelSiniriYeri = "");
