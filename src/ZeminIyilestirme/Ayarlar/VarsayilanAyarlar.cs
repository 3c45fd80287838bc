using System.IO;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Serialization;
using QuadeLin.Ortak;

namespace ZeminIyilestirme.Ayarlar;

/// <summary>
/// Kullanıcının "önceki kullandığım ayarlar = yeni projenin varsayılanı" seçeneği.
/// Yeni proje oluşturulurken bu dosya okunursa varsayılanlar otomatik gelir.
/// </summary>
public static class VarsayilanAyarlar
{
    private static readonly JsonSerializerOptions Jso = new()
    {
        WriteIndented = true,
        DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull,
        Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
    };

    private static string yol = Path.Combine(OrtakKullaniciKoku.Conf, "ZeminIyilestirme.varsayilanlar.json");
    public static string Yol { get => yol; set => yol = value; }

    public static bool Kaydet(GenelAyarlar a)
    {
        try
        {
            string? dizin = Path.GetDirectoryName(Yol);
            // A bare file name has no directory part, so the file goes to the current directory.
            if (!string.IsNullOrEmpty(dizin)) Directory.CreateDirectory(dizin);
            File.WriteAllText(Yol, JsonSerializer.Serialize(a, Jso));
            return true;
        }
        catch { return false; } // ayar kaydı proje akışını engellemesin
    }

    public static GenelAyarlar? Yukle()
    {
        try
        {
            if (!File.Exists(Yol)) return null;
            // Malformed JSON throws and a literal null deserializes to null; both give null, so
            // new projects get factory defaults.
            return JsonSerializer.Deserialize<GenelAyarlar>(File.ReadAllText(Yol), Jso);
        }
        catch { return null; }
    }

    /// <summary>Varsayılan ayarlar dosyası varsa onun kopyası, yoksa fabrika varsayılanları.</summary>
    public static GenelAyarlar YeniProjeIcin()
        => Yukle()?.Kopyala() ?? new GenelAyarlar();
}
