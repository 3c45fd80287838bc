using QuadeLin.Ortak;

namespace QuadeLin.Garnerex.Proje;

/// <summary>
/// Örnek projelerdeki ad/başlık metinlerini etkin dile çevirir.
/// </summary>
public static class OrnekYerellestirici
{
    /// <summary>Yerelleştirilecek açıklama/başlık alanlarının özellik adları.</summary>
    private static readonly HashSet<string> CevrilecekAlanlar = new(StringComparer.Ordinal)
    {
        "ProjeAdi",
        "Mesaj",
        "MesajetTive edilme",
        "Ad",
        "Etiket",
    };

    /// <summary>
    /// Çeviri etkinse projenin nesne grafiğini gezip listedeki metin alanlarını çevirir.
    /// </summary>
    public static GarnerexProjeModeli Uygula(GarnerexProjeModeli p)
    {
        // With translation off, the model is returned untouched. Otherwise it is edited in place
        // and the same instance is returned.
        if (!OrtakDil.CeviriMi)
        {
            return p;
        }

        // Reference equality keeps objects with value-based Equals from being taken as already
        // visited, and ends cycles.
        Gez(p, new HashSet<object>(ReferenceEqualityComparer.Instance));
        return p;
    }

    /// <summary>Verilen nesne grafiğini gezip listedeki `string` alanlarını çevirir.</summary>
    private static void Gez(object? o, HashSet<object> gezilen)
    {
        if (o is null || o is string || !gezilen.Add(o))
        {
            return;
        }

        var tur = o.GetType();
        // Only QuadeLin types are reflected into; framework objects are never walked.
        if (tur.Namespace?.StartsWith("QuadeLin.", StringComparison.Ordinal) != true)
        {
            return;
        }

        if (tur.Name is "ForeachEtiketiCevir" or "Loc")
        {
            return;
        }

        foreach (var pi in tur.GetProperties(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance))
        {
            if (pi.GetIndexParameters().Length > 0 || !pi.CanRead)
            {
                continue;
            }

            if (pi.PropertyType == typeof(string))
            {
                if (pi.CanWrite && CevrilecekAlanlar.Contains(pi.Name) && pi.GetValue(o) is string { Length: > 0 } ham)
                {
                    pi.SetValue(o, OrtakDil.C(ham));
                }
            }
            else if (!pi.PropertyType.IsValueType)
            {
                var deger = pi.GetValue(o);
                // Dictionary entries arrive as KeyValuePair, outside QuadeLin, so their values are
                // not visited.
                if (deger is System.Collections.IEnumerable ic and not string)
                {
                    foreach (var oge in ic)
                    {
                        Gez(oge, gezilen);
                    }
                }
                else
                {
                    Gez(deger, gezilen);
                }
            }
        }
    }
}
