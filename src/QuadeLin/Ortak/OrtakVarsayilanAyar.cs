using System.IO;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace QuadeLin.Ortak;

/// <summary>
/// Plugin ayarları için genel depolama: her ayar <see cref="Klasor"/> altında,
/// modul adıyla (plugin adı) adlandırılmış bir dosyada tutulur.
/// </summary>
public static class OrtakVarsayilanAyar
{
    /// <summary>Tüm ayar dosyalarının tutulduğu klasör.</summary>
    public static string Klasor { get; set; } = OrtakKullaniciKoku.Conf;

    /// <summary>
    /// Enums are written as names, and NaN and Infinity can be written and read back.
    /// </summary>
    private static readonly JsonSerializerOptions Secenekler = new()
    {
        WriteIndented = true,
        NumberHandling = JsonNumberHandling.AllowNamedFloatingPointLiterals,
        Converters = { new JsonStringEnumConverter() },
        Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
    };

    public static string Yol(string modul) => Path.Combine(Klasor, modul + OrtakSabit.Ayar.Uzanti());

    public static bool Var(string modul) => File.Exists(Yol(modul));

    /// <summary>Nesneyi serileştirip kaydeder.</summary>
    public static bool Kaydet<T>(string modul, T ayar) where T : class
    {
        try
        {
            Directory.CreateDirectory(Klasor);
            File.WriteAllText(Yol(modul), JsonSerializer.Serialize(ayar, Secenekler));
            return true;
        }
        catch { return false; }
    }

    /// <summary>
    /// Diskteki varsayılanı, hedef nesnenin alanlarının ÜZERİNE yazar.
    /// Dosyadaki her alan hedefin aynı isimli alanına düşürülür; iç içe nesneler özyinelemeli birleştirilir.
    /// Bilinmeyen alanlar yok sayılır (eski dosyalar geriye dönük uyumlu kalır).
    /// </summary>
    public static bool Uygula<T>(string modul, T hedef) where T : class
    {
        try
        {
            var yol = Yol(modul);
            if (!File.Exists(yol)) return false;
            using var doc = JsonDocument.Parse(File.ReadAllText(yol));
            // A file holding "null" or a bare value cannot be merged, so it counts as not applied.
            if (doc.RootElement.ValueKind != JsonValueKind.Object) return false;
            Isle(doc.RootElement, hedef, 0);
            return true;
        }
        catch { return false; }
    }

    private static void Isle(JsonElement json, object hedef, int derinlik)
    {
        // Root is depth 0, so at most six levels of nested objects are merged; anything deeper is
        // silently left as it is, which also stops endless recursion on self-referencing objects.
        if (derinlik > 5) return;
        foreach (var prop in json.EnumerateObject())
        {
            var pi = hedef.GetType().GetProperty(prop.Name,
                System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.IgnoreCase);
            if (pi == null || pi.GetIndexParameters().Length > 0 || !pi.CanRead) continue;
            var tip = pi.PropertyType;
            try
            {
                // Strings, arrays and any IEnumerable are never merged; like scalars, they are
                // replaced whole by the stored value.
                if (!tip.IsValueType && tip != typeof(string) && !tip.IsArray && !typeof(System.Collections.IEnumerable).IsAssignableFrom(tip)
                    && prop.Value.ValueKind == JsonValueKind.Object)
                {
                    // iç içe nesne: mevcut nesnenin içine özyinelemeli yaz (boşsa yenisi kurulur)
                    var mevcut = pi.GetValue(hedef);
                    // A null nested property without a setter cannot be filled, so its stored
                    // value is skipped.
                    if (mevcut == null && pi.CanWrite)
                    {
                        var yeni = JsonSerializer.Deserialize(prop.Value.GetRawText(), tip, Secenekler);
                        if (yeni != null) pi.SetValue(hedef, yeni);
                    }
                    else if (mevcut != null) Isle(prop.Value, mevcut, derinlik + 1);
                }
                else if (pi.CanWrite)
                {
                    // A JSON null for a value-type property throws and is skipped by the catch;
                    // for a reference type it sets the property to null.
                    var deger = JsonSerializer.Deserialize(prop.Value.GetRawText(), tip, Secenekler);
                    pi.SetValue(hedef, deger);
                }
            }
            catch { /* uyumsuz değer tipi — bu alanı atla */ }
        }
    }
}
