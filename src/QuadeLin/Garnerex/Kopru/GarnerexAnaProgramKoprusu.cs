/*
 * Bundles the callbacks the main program sets through init. If left unset, the source listing
 * returns a new empty list and data collection returns null.
 */
using System;
using System.Collections.Generic;
using QuadeLin.Ortak;

namespace QuadeLin.Garnerex.Kopru;

/// <summary>
/// GARNEREX modülünün ana programa sunduğu tek yüzey.
/// </summary>
public sealed class GarnerexAnaProgramKoprusu
{
    public Func<List<GarnerexKaynakModulu>> KaynaklariListele { get; init; } = () => new List<GarnerexKaynakModulu>();

    /// <summary>
    /// Analysis and export have no default and stay null unless set, so callers must check them
    /// before invoking.
    /// </summary>
    public Func<GarnerexKaynakSecimi, string>? AnaliziKos { get; init; }

    public Func<GarnerexKaynakSecimi, GarnerexDisVeri?> VeriTopla { get; init; } = static _ => null;

    public Action<GarnerexKaynakSecimi>? GeriAktar { get; init; }
}
