/*
 * Positional record that bundles a validity flag, a point polygon, four measurements, unit name,
 * factor and doubt flag, warnings and reason text.
 */
using System.Collections.Generic;
using QuadeLin.Cizim;

namespace BrireVio.RetainingStructures;

public sealed record TasKesitOkuma(
    bool Gecerli,
    IReadOnlyList<RPoint> Poligon,
    double YukseklikM,
    double TabanGenisligiM,
    double AlanM2,
    double UstGenislikM,
    string BirimAdi,
    double BirimCarpani,
    bool BirimSupheli,
    IReadOnlyList<string> Uyarilar,
    string Gerekce);
