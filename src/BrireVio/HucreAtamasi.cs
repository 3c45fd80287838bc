/*
 * Assignment result holding summary text, the boreholes, a count per cell key and the
 * used-borehole count. HucreHucreKostu is true only when more than one borehole was used.
 */
using System;
using System.Collections.Generic;
using BrireVio.Models;

namespace BrireVio;

public sealed class HucreAtamasi
{
    public string Ozet { get; init; } = string.Empty;
    public BoreholeData[] Sondajlar { get; init; } = Array.Empty<BoreholeData>();
    public Dictionary<string, int> HucreSayilari { get; init; } = new Dictionary<string, int>();
    public int KullanilanSondajSayisi { get; init; }

    public bool HucreHucreKostu => KullanilanSondajSayisi > 1;
}
