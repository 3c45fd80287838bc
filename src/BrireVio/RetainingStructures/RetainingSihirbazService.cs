/*
 * Two immutable records with value equality: a row of numbers plus status text, and a summary
 * holding a success flag, text, a wall and rows.
 */
using System.Collections.Generic;
using System.Numerics;

namespace BrireVio.RetainingStructures;

public sealed record RetainingSihirbazAdim(
    int No,
    double B,
    double On,
    double Arka,
    double EOran,
    double Kayma,
    double Devrilme,
    double Tasima,
    double Derz,
    string Durum,
    double Df = 0);

/// <summary>
/// EnIyiAday is optional and stays null when the caller omits it.
/// </summary>
public sealed record RetainingSihirbazSonuc(
    bool Basarili,
    string Mesaj,
    string YonetenTahkik,
    RetainingWallAlternative Duvar,
    IReadOnlyList<RetainingSihirbazAdim> Adimlar,
    IReadOnlyList<string> Notlar,
    RetainingWallAlternative? EnIyiAday = null);
