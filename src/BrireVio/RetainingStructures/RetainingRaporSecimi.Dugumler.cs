using System.Collections.Generic;

namespace BrireVio.RetainingStructures;

/// <summary>Rapor içeriği seçim ağacındaki bir düğüm.</summary>
public sealed class RetainingRaporSecimDugumu
{
    /// <summary>
    /// A node with an empty Id is never recorded as excluded by the form, so it always shows
    /// checked.
    /// </summary>
    public string Id { get; set; } = string.Empty;
    public string Metin { get; set; } = string.Empty;
    public string Ipucu { get; set; } = string.Empty;
    /// <summary>Zorunlu bölüm; işareti kaldırılamaz.</summary>
    public bool Zorunlu { get; set; }
    /// <summary>Grup düğümü; işareti altındaki düğümlerden gelir.</summary>
    public bool Grup { get; set; }
    public List<RetainingRaporSecimDugumu> Alt { get; } = new();

    /// <summary>Alttaki tüm düğümlerle birlikte (kendisi dahil) gezdirir.</summary>
    public System.Collections.Generic.IEnumerable<RetainingRaporSecimDugumu> Hepsi()
    {
        // Pre-order: the node itself, then each child subtree depth-first.
        yield return this;
        foreach (var a in Alt)
            foreach (var x in a.Hepsi()) yield return x;
    }
}

/// <summary>Bir duvarın anahtarı, adı ve seçim ağacı.</summary>
public sealed class RetainingRaporSecimDuvari
{
    /// <summary>
    /// Key for walls edited in the form; it is compared ordinally, so case matters.
    /// </summary>
    public string Anahtar { get; set; } = string.Empty;
    public string Ad { get; set; } = string.Empty;
    public List<RetainingRaporSecimDugumu> Agac { get; } = new();
    /// <summary>Bu duvarda işaretsiz bırakılan yaprak düğümlerin kimlikleri.</summary>
    public System.Collections.Generic.HashSet<string> Haric { get; } = new(System.StringComparer.Ordinal);
    /// <summary>Duvarın kendi seçimi varsa true; duvar bazına geçilince ortak seçim bu duvara kopyalanmaz.</summary>
    public bool KendiSecimiVar { get; set; }
}

/// <summary>
/// RetainingRaporSecimForm'un girdisi ve sonucu: ortak seçim ağacı, duvarlar ve dışlanan bölüm kimlikleri.
/// </summary>
public sealed class RetainingRaporSecimGirdisi
{
    public const string KapakAnahtari = "kapak";

    public bool Toplu { get; set; }
    /// <summary>Seçim duvar bazında yapılıyorsa true.</summary>
    public bool DuvarBazinda { get; set; }

    /// <summary>Duvar bazında seçim yapılmadığında gösterilen ortak ağaç.</summary>
    public List<RetainingRaporSecimDugumu> OrtakAgac { get; } = new();

    /// <summary>Ortak seçimde işaretsiz bırakılan bölüm kimlikleri.</summary>
    public System.Collections.Generic.HashSet<string> Haric { get; } = new(System.StringComparer.Ordinal);
    /// <summary>
    /// This order matches the form's wall list, where the list index selects the wall.
    /// </summary>
    public List<RetainingRaporSecimDuvari> Duvarlar { get; } = new();
}
