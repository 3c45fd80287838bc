/*
 * Numbers distinct source texts in order of first appearance and records every place that cited
 * each one. Ekle returns the bracketed number, and Liste exports the entries in that order with
 * their places joined by "; ".
 */
namespace BrireVio.RetainingStructures;

/// <summary>Sınır hesap setinden çıkan "Kaynak" metni, rapordaki "Kaynak [n]" atıflarına dönüştürülür.</summary>
internal sealed class RetainingKaynakDefteri
{
    private readonly List<(string No, List<string> Yerler, string Metin)> _liste = new();

    public string Ekle(string yer, string metin)
    {
        metin = (metin ?? "").Trim();
        // Empty or dash-only text gets "—" and is never numbered.
        if (metin.Length == 0 || metin == "—")
            return "—";
        int idx = _liste.FindIndex(x => x.Metin == metin);
        if (idx < 0)
        {
            // Numbers come from the list count, so the third distinct text becomes "3".
            _liste.Add(((_liste.Count + 1).ToString(System.Globalization.CultureInfo.InvariantCulture), new List<string> { yer }, metin));
            idx = _liste.Count - 1;
        }
        else if (!_liste[idx].Yerler.Contains(yer))
        {
            _liste[idx].Yerler.Add(yer);
        }
        return "[" + _liste[idx].No + "]";
    }

    public IReadOnlyList<RetainingRaporKaynak> Liste()
        => _liste.Select(x => new RetainingRaporKaynak(x.No, string.Join("; ", x.Yerler), x.Metin)).ToList();
}
