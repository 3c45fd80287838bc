/*
 * Lists the Boylam value of Kunye first, then of every entry in Sondajlar and then in Cukurlar,
 * yielding each value unfiltered.
 */
using System.Collections.Generic;
using VeriRaporu.Model;

namespace VeriRaporu.Hesap;

public static class VaziyetHesabi
{
    public static IEnumerable<string> TumOlcululer(VeriSeti veri)
    {
        yield return veri.Kunye.Boylam;
        foreach (var sondaj in veri.Sondajlar) yield return sondaj.Boylam;
        foreach (var cukur in veri.Cukurlar) yield return cukur.Boylam;
    }
}
