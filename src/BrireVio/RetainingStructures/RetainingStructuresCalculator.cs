/*
 * Positional records that carry a settlement result and its per-layer contributions.
 */
using System.Collections.Generic;

namespace BrireVio.RetainingStructures;

public sealed record RetainingOturmaKatki(string Tabaka, double UstDerinlik, double AltDerinlik, double DeltaSigmaOrt, double ElastikMm, double KonsolidasyonMm);

/// <summary>
/// The last three parameters are optional; omitted lists stay null rather than empty, so readers
/// must check them.
/// </summary>
public sealed record RetainingOturmaSonucu(bool Basarili, string Mesaj, double BurunMm, double OrtaMm, double OkceMm, double DonmeRad, IReadOnlyList<RetainingOturmaKatki> Katkilar, IReadOnlyList<string> Notlar, double QNetOrt = 0, IReadOnlyList<(double Ay, double Py)> TabanBasinci = null, IReadOnlyList<string> KatkisizTabakalar = null);
