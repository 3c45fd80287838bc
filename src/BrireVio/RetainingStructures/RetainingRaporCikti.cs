/*
 * Outcome of one Word report run: success flag, message, file path, three counts and remaining
 * tokens.
 */
using System.IO.Compression;
using QuadeLin.Ortak;

namespace BrireVio.RetainingStructures;

public sealed record RetainingRaporCikti(
    bool Basarili,
    string Mesaj,
    string DosyaYolu,
    int DegistirilenTekil,
    int UretilenSatir,
    int YerlestirilenGorsel,
    IReadOnlyList<string> KalanTokenlar);
