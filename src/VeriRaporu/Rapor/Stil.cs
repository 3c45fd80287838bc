/*
 * Describes cell formatting as an immutable record with defaults for every setting, paired with a
 * value in a mutable cell.
 */
namespace VeriRaporu.Rapor;

public sealed record Stil(
    bool Kalin = false,
    double Boyut = 9,
    string? Renk = null,
    string? Dolgu = null,
    Kenarlar? Kenar = null,
    YHiza Yatay = YHiza.Genel,
    DHiza Dikey = DHiza.Orta,
    bool Sar = false,
    int Dondur = 0,
    string? Bicim = null,
    bool Italik = false,
    string Yazi = "Arial")
{
    /// <summary>
    /// Copies the style, replacing only the border.
    /// </summary>
    public Stil Kenarli(Kenarlar k) => this with { Kenar = k };
}

/// <summary>Hücre değeri + stil.</summary>
public sealed class StilliHucre
{
    public object? Deger { get; set; }
    public Stil Stil { get; set; } = new();
}
