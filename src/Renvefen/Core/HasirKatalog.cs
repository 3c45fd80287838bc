/*
 * Defines the stored form of the hasır catalog. HasirKatalogDosyasi carries a version number, a
 * verification flag, source and note texts, and the list of HasirKatalogSatiri rows. Each row
 * gives a name plus optional bar diameters and spacings for the boyuna and enine directions.
 */
using System.Collections.Generic;

namespace Renvefen.Core;

/// <summary>
/// Katalogdaki tekil hasır tipi.
/// </summary>
public sealed class HasirKatalogSatiri
{
    public string Ad { get; set; } = string.Empty;

    /// <summary>
    /// A null value means the row does not give that diameter or spacing.
    /// </summary>
    public double? CapBoyunaMm { get; set; }
    public double? CapEnineMm { get; set; }
    public double? AralikBoyunaMm { get; set; }
    public double? AralikEnineMm { get; set; }
}

/// <summary>Kataloğun diske yazılan biçimi.</summary>
public sealed class HasirKatalogDosyasi
{
    public int Surum { get; set; }

    public bool Dogrulandi { get; set; }

    /// <summary>Türkçe.</summary>
    public string DogrulanmaNotu { get; set; } = string.Empty;

    public string Kaynak { get; set; } = string.Empty;
    public string KaynakEn { get; set; } = string.Empty;
    public string DogrulanmaNotuEn { get; set; } = string.Empty;

    public List<HasirKatalogSatiri> Satirlar { get; set; } = new();
}
