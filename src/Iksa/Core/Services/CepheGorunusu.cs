/*
 * Describes one facade view as a list of levels, with its total length, deepest excavation depth
 * and whether the depths differ.
 */
namespace Iksa.Core.Services;

public sealed record CepheGorunusu(string Ad,
                                   IReadOnlyList<GorunusKademesi> Kademeler,
                                   int SahipCepheNo,
                                   int IlkKazikNo)
{
    public double BoyM => Kademeler.Sum(k => k.BoyM);
    public IReadOnlyList<GorunusKazigi>? Kaziklar { get; init; }
    public double EnDerinM => Kademeler.Max(k => k.KaziDerinligiM);
    /// <summary>
    /// Depths are rounded to three decimals first, so 4.0001 and 4.0 count as one depth.
    /// </summary>
    public bool Kademeli => Kademeler.Select(k => Math.Round(k.KaziDerinligiM, 3)).Distinct().Count() > 1;
}
