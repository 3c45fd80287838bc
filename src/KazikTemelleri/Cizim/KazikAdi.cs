using System.Collections.Generic;
using System.Linq;

namespace KazikTemelleri.Cizim;

/// <summary>
/// Bir kazık noktasına basılan ad = Onek + NN (varsayılan 'K'; 1-9 ⇒ K01...K09).
/// </summary>
public static class KazikAdi
{
    private static string ens = "K"; // varsayılan
    public static string Onek
    {
        get => ens;
        set => ens = value;
    }

    /// <summary>Ad = Onek + iki haneli numara.</summary>
    public static string Ad(int no) => Onek + no.ToString("00");

    /// <summary>
    /// Blank or whitespace input restores the default "K".
    /// </summary>
    public static void Uygula(string onek) => Onek = string.IsNullOrWhiteSpace(onek) ? "K" : onek.Trim();

    /// <summary>Rapor satırı için 'K01,K02,K03' virgülle ayrılmış liste. enFazla için üst kırpma yapılır.</summary>
    public static string Liste(IEnumerable<int> nolar, int enFazla = int.MaxValue)
    {
        // Duplicate numbers are kept.
        var l = nolar.OrderBy(b => b).ToList();
        var s = string.Join(",", l.Take(enFazla).Select(Ad));
        // Numbers 1-5 with enFazla 3 give "K01,K02,K03,…"; the ellipsis is added only when numbers
        // were cut.
        return l.Count <= enFazla ? s : s + ",…";
    }
}
