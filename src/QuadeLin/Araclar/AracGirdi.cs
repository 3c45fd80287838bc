using System.Text;

namespace QuadeLin.Araclar;

/// <summary>Deklaratif girdi formu (parametreler + tablolar).</summary>
public sealed class AracGirdi
{
    public Dictionary<string, string> P { get; init; } = new();
    public Dictionary<string, List<string[]>> T { get; init; } = new();

    /// <summary>
    /// A missing key and an unparsable value both give null.
    /// </summary>
    public double? Sayi(string anahtar) => P.TryGetValue(anahtar, out var d) ? D.Ayristir(d) : null;
    public double Sayi(string anahtar, double varsayilan) => Sayi(anahtar) ?? varsayilan;
    /// <summary>
    /// An empty string counts as unset and falls back to the default.
    /// </summary>
    public string Secim(string anahtar, string varsayilan = "") => P.TryGetValue(anahtar, out var d) && d.Length > 0 ? d : varsayilan;

    /// <summary>Bir tablonun tüm satırlarını döndürür. Yoksa boş liste (çağıranın null kontrolüne gerek kalmaz).</summary>
    public List<string[]> Tablo(string anahtar) => T.TryGetValue(anahtar, out var t) ? t : [];

    /// <summary>Tablonun ilk <paramref name="sutun"/> sütununu double'a çevirir; tamamen boş satırlar atlanır.
    /// Boş/bozuk ya da eksik hücre null olur, satır korunur.</summary>
    public List<double?[]> Sayisal(string anahtar, int sutun)
    {
        var sonuc = new List<double?[]>();
        foreach (var satir in Tablo(anahtar))
        {
            if (satir.All(string.IsNullOrWhiteSpace)) continue;
            var parcalar = new double?[sutun];
            for (var i = 0; i < sutun; i++)
                parcalar[i] = i < satir.Length ? D.Ayristir(satir[i]) : null;
            sonuc.Add(parcalar);
        }
        return sonuc;
    }

    /// <summary>Aracın tanımındaki parametre varsayılanları ve örnek tablo satırlarıyla girdi kurar.</summary>
    public static AracGirdi Varsayilan(IAracTanim t)
    {
        var g = new AracGirdi();
        foreach (var p in t.Parametreler) g.P[p.Anahtar] = p.Varsayilan;
        // Rows are cloned so that editing the input does not change the definition's sample rows.
        foreach (var tb in t.Tablolar) g.T[tb.Anahtar] = tb.OrnekSatirlar.Select(s => (string[])s.Clone()).ToList();
        return g;
    }

    /// <summary>Deterministik kanonik damga — anahtar sırasından bağımsız; tamamen boş satırlar atlanır.</summary>
    public string Damga()
    {
        var sb = new StringBuilder();
        // Ordinal ordering keeps the stamp independent of culture and of insertion order.
        foreach (var k in P.Keys.OrderBy(k => k, StringComparer.Ordinal))
            sb.Append(k).Append('=').Append(P[k].Trim()).Append(';');
        foreach (var k in T.Keys.OrderBy(k => k, StringComparer.Ordinal))
        {
            sb.Append('[').Append(k).Append(']');
            foreach (var satir in T[k])
            {
                if (satir.All(string.IsNullOrWhiteSpace)) continue;
                sb.Append(string.Join(',', satir.Select(c => c.Trim()))).Append('/');
            }
        }
        return sb.ToString();
    }

    /// <summary>
    /// Each row is cloned, so editing the copy's tables leaves this input unchanged.
    /// </summary>
    public AracGirdi Kopya() => new()
    {
        P = new Dictionary<string, string>(P),
        T = T.ToDictionary(k => k.Key, k => k.Value.Select(s => (string[])s.Clone()).ToList()),
    };
}

/// <summary>Düz sonuç satırı: grup, ad, değer, birim ve not.</summary>
public sealed class SonucSatiri
{
    public string Grup { get; init; } = "";
    public string Ad { get; init; } = "";
    public string Deger { get; init; } = "";
    public string Birim { get; init; } = "";
    public string Not { get; init; } = "";
}

/// <summary>Başlık, sütunlar ve satırlardan oluşan rapor tablosu.</summary>
public sealed class AracTablo
{
    public string Baslik { get; init; } = "";
    public string[] Sutunlar { get; init; } = [];
    public List<string[]> Satirlar { get; } = [];
}
