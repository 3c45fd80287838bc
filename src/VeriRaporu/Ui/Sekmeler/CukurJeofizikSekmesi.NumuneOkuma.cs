/*
 * Lazily turns semicolon-separated text into Numune records, silently skipping any piece that
 * fails the pattern, the type lookup or a number parse.
 */
using System.Text.Json.Serialization;
using System.Text.RegularExpressions;
using VeriRaporu.Model;

namespace VeriRaporu.Ui.Sekmeler;

public partial class CukurJeofizikSekmesi : SekmeTabani
{
    private static IEnumerable<Numune> NumunelerOku(string metin)
    {
        foreach (string satır in metin.Split(';', StringSplitOptions.RemoveEmptyEntries))
        {
            Match m = inputPattern.Match(satır);
            if (!m.Success) continue;                                               // geçersiz satır sessizce atlanır
            // The index of the uppercased first group in commonTokens is cast to NumuneTuru, so
            // both orders must match; -1 means an unknown token.
            int tur = Array.IndexOf(commonTokens, m.Groups[1].Value.ToUpperInvariant());
            double? ust = GridYardim.ParseNumber(m.Groups[3].Value);
            double? alt = GridYardim.ParseNumber(m.Groups[4].Value);
            if (tur < 0 || ust is null || alt is null) continue;
            // A missing or non-integer second group gives No 0 instead of skipping the entry.
            yield return new Numune { Tur = (NumuneTuru)tur,
                No = int.TryParse(m.Groups[2].Value, out var n) ? n : 0,
                UstM = ust.Value, AltM = alt.Value };
        }
    }
}
