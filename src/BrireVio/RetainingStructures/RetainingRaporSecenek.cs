namespace BrireVio.RetainingStructures;

/// <summary>
/// Raporun hangi bölümlerinin yer alacağını tutar; rapordan dışlanan bölüm kimlikleri saklanır.
/// </summary>
public sealed class RetainingRaporSecenek
{
    /// <summary>Rapordan dışlanan bölüm kimlikleri.</summary>
    public System.Collections.Generic.IReadOnlyCollection<string> Haric => _haric;

    /// <summary>Hiçbir bölüm dışlanmadıysa true.</summary>
    public bool HepsiAcik => _haric.Count == 0;

    /// <summary>Kimlik dışlanmamışsa true.</summary>
    public bool Dahil(string kimlik) => !_haric.Contains(kimlik);

    /// <summary>Kimliği dahil eder ya da dışlar; zorunlu bölümler dışlanamaz.</summary>
    public void Ayarla(string kimlik, bool dahil)
    {
        // Blank ids are ignored. Including always succeeds, but excluding a mandatory id is
        // silently skipped, so Dahil can still be true after Ayarla(id, false).
        if (string.IsNullOrWhiteSpace(kimlik)) return;
        if (dahil) _haric.Remove(kimlik);
        else if (!RetainingRaporBolumKatalogu.Zorunlu(kimlik)) _haric.Add(kimlik);
    }

    /// <summary>Katalogla düzeltilmiş dışlanan kimliklerden bir seçenek kurar.</summary>
    public static RetainingRaporSecenek Haricle(System.Collections.Generic.IEnumerable<string> haric)
    {
        var s = new RetainingRaporSecenek();
        foreach (var k in RetainingRaporBolumKatalogu.Duzelt(haric)) s._haric.Add(k);
        return s;
    }

    /// <summary>
    /// Ordinal comparison makes ids case-sensitive.
    /// </summary>
    private readonly System.Collections.Generic.HashSet<string> _haric = new(System.StringComparer.Ordinal);

    /// <summary>
    /// Each flag is the inverse of its id's exclusion. Setting true removes the id; setting false
    /// adds it unless the catalogue marks it mandatory.
    /// </summary>
    public bool ToptanGocme { get => Dahil("toptan"); set => Ayarla("toptan", value); }
    public bool Newmark { get => Dahil("newmark"); set => Ayarla("newmark", value); }
    public bool Oturma { get => Dahil("oturma"); set => Ayarla("oturma", value); }
    public bool AltTabaka { get => Dahil("alttabaka"); set => Ayarla("alttabaka", value); }
    public bool Betonarme { get => Dahil("betonarme"); set => Ayarla("betonarme", value); }
    public bool MseIcStabilite { get => Dahil("mseic"); set => Ayarla("mseic", value); }
    /// <summary>
    /// Not kept in the exclusion set, so Ayarla and Haricle leave it untouched.
    /// </summary>
    public string ToptanGocmeYogunlugu { get; set; } = "Duvar";
}
