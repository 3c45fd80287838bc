/*
 * Defines lowercase data group codes and, through Varsayilan, the default group chain for each
 * source module. Each call builds a new list, so a caller may change it freely. Every entry pairs
 * a code with a label from OrtakDil.C over one rule, plus a flag that is true for the first entry
 * of every chain. Module codes that match no case, including null, fall back to the Duvar, Dolgu
 * and Drenaj chain.
 */
using System.Collections.Generic;
using QuadeLin.Ortak;

namespace QuadeLin.Garnerex.Kopru;

/// <summary>
/// Veri grubu kodları ve modüle göre varsayılanları.
/// </summary>
public static class GarnerexGrup
{
    /// <summary>
    /// Sondaj and Yass appear only in the BrireVio chain, and only Sondaj has the flag set.
    /// </summary>
    public const string Sondaj = "sondaj";
    public const string Yass = "yass";
    /// <summary>
    /// Shared by the BrireVio and Renvefen chains, each with its own label rule.
    /// </summary>
    public const string Temel = "temel";
    /// <summary>
    /// Shared by the BrireVio and Renvefen chains with the same label rule L.
    /// </summary>
    public const string Perde = "perde";
    /// <summary>
    /// Used only as the last entry of the BrireVio chain.
    /// </summary>
    public const string Asamalar = "asamalar";
    /// <summary>
    /// Tabakalar, Su and Bilgi form the Iksa chain, and the first two carry the flag.
    /// </summary>
    public const string Tabakalar = "tabakalar";
    public const string Su = "su";
    public const string Bilgi = "bilgi";
    /// <summary>
    /// Arazi, Bolgeler and Freatik belong only to the Renvefen chain, which also reuses Temel and
    /// Perde.
    /// </summary>
    public const string Arazi = "arazi";
    public const string Bolgeler = "bolgeler";
    public const string Freatik = "freatik";
    /// <summary>
    /// Duvar, Dolgu and Drenaj make up the fallback chain for any other module code.
    /// </summary>
    public const string Duvar = "duvar";
    public const string Dolgu = "dolgu";
    public const string Drenaj = "drenaj";

    /// <summary>Modüle göre hazır GARNEREX zinciri.</summary>
    public static List<GarnerexVeriGrubu> Varsayilan(string modul) => modul switch
    {
        GarnerexKaynakModulKodu.BrireVio => new()
        {
            new(Sondaj, OrtakDil.C(KoprulenenKurallar.B), true),
            new(Yass, OrtakDil.C(KoprulenenKurallar.J), false),
            new(Temel, OrtakDil.C(KoprulenenKurallar.K), true),
            new(Perde, OrtakDil.C(KoprulenenKurallar.L), false),
            new(Asamalar, OrtakDil.C(KoprulenenKurallar.Q), false),
        },
        GarnerexKaynakModulKodu.Iksa => new()
        {
            new(Tabakalar, OrtakDil.C(KoprulenenKurallar.P), true),
            new(Su, OrtakDil.C(KoprulenenKurallar.M), true),
            new(Bilgi, OrtakDil.C(KoprulenenKurallar.N), false),
        },
        GarnerexKaynakModulKodu.Renvefen => new()
        {
            new(Arazi, OrtakDil.C(KoprulenenKurallar.U), true),
            new(Temel, OrtakDil.C(KoprulenenKurallar.V), true),
            new(Bolgeler, OrtakDil.C(KoprulenenKurallar.W), false),
            new(Freatik, OrtakDil.C(KoprulenenKurallar.X), false),
            new(Perde, OrtakDil.C(KoprulenenKurallar.L), false),
        },
        _ => new()
        {
            new(Duvar, OrtakDil.C(KoprulenenKurallar.T), true),
            new(Dolgu, OrtakDil.C(KoprulenenKurallar.I), false),
            new(Drenaj, OrtakDil.C(KoprulenenKurallar.O), false),
        },
    };
}
