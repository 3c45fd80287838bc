/*
 * Immutable records hold a retaining-wall report's data: a template name, single string values,
 * named tables of string-keyed rows, and optional lists of sources, extra blocks and checks. An
 * extra block pairs a visual with a table and may carry formatted text lines.
 */
using System.Collections.Generic;

namespace BrireVio.RetainingStructures;

/// <summary>
/// The trailing optional lists default to null, not empty, so readers must null-check them.
/// </summary>
public sealed record RetainingRaporPaketi(
    RetainingWallType Tip,
    string SablonAdi,
    IReadOnlyDictionary<string, string> Tekil,
    IReadOnlyDictionary<string, IReadOnlyList<IReadOnlyDictionary<string, string>>> Tablolar,
    IReadOnlyList<string> GorselAlanlari,
    IReadOnlyList<string> Uyarilar,
    IReadOnlyList<RetainingRaporKaynak>? Kaynaklar = null,
    IReadOnlyList<RetainingRaporEkBlok>? EkBloklar = null,
    IReadOnlyList<RetainingTahkikMaddesi>? Tahkikler = null,
    IReadOnlyCollection<string>? HaricBolumler = null);

public sealed record RetainingRaporKaynak(string No, string Yer, string Metin);
/// <summary>
/// Nothing here checks that each row in Satirlar matches the length of Kolonlar.
/// </summary>
public sealed record RetainingRaporEkBlok(
    string CapaMetni,
    string GorselAd,
    string GorselBaslik,
    string TabloBaslik,
    IReadOnlyList<string> Kolonlar,
    IReadOnlyList<IReadOnlyList<string>> Satirlar,
    string? AltNot = null,
    IReadOnlyList<RetainingRaporMetin>? Metinler = null);

/// <summary>
/// Both flags default to false, so plain text needs only the string.
/// </summary>
public sealed record RetainingRaporMetin(
    string Metin,
    bool Kalin = false,
    bool Girinti = false);
