/*
 * Hatch patterns for a stratum; the default value is Yok, numbered zero.
 */
namespace VeriRaporu.Litoloji;

/// <summary>Tabaka taramasının deseni.</summary>
public enum TaramaCinsi
{
    Yok,
    Cim,
    Dalga,
    KisaYatay,
    NoktaCizgi,
    Nokta,
    Daire,
    Yatay,
    Tugla,
    Egik,
    EgikCift,
}
