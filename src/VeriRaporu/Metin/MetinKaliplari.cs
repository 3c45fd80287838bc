using System.Text;
using System.Text.Json;
using QuadeLin.Ortak;
using VeriRaporu.Model;

namespace VeriRaporu.Metin;

/// <summary>Bir metin parolasının çözüldüğü yer.</summary>
public enum MetinKaynagi { Bos, Proje, Firma, Otomatik }

/// <summary>Bir metin parolasının çözümü: metin, kaynağı ve doldurulamayan parametreler.</summary>
public sealed record CozulmusMetin(string Anahtar, string Metin, MetinKaynagi Kaynak,
    IReadOnlyList<string> BosParametreler, IReadOnlyList<string> BilinmeyenTokenlar);

/// <summary>
/// Uzun rapor metinlerinin kalıpları: projede yazılmış metin, firmanın kalıbı ya da programın
/// kalıbı; kalıptaki |kod| parolaları tekil değerlerle doldurulur.
/// </summary>
public static class MetinKaliplari
{
    /// <summary>Firma kalıplarının varsayılan dosyası (kullanıcı ayar klasöründe).</summary>
    public static string FirmaDosyasi => Path.Combine(OrtakKullaniciKoku.Ayarlar, "veri_raporu_firma_kaliplari.json");

    /// <summary>Programın kendi kalıbı; program bu anahtar için kalıp taşımıyorsa null.</summary>
    public static string? ProgramKalibi(string ad) => null;

    /// <summary>
    /// Parolayı çözer: önce projede yazılmış metin, sonra firma kalıbı, sonra programın kalıbı.
    /// Kalıptan gelen metinlerdeki |kod| parolaları <paramref name="degerler"/> ile doldurulur.
    /// </summary>
    public static CozulmusMetin Coz(VeriRaporuProjesi p, string ad, IReadOnlyDictionary<string, string>? firma,
        IReadOnlyDictionary<string, string> degerler)
    {
        var bos = new List<string>();
        var bilinmeyen = new List<string>();
        if (p.Metinler.TryGetValue(ad, out var projede) && !string.IsNullOrWhiteSpace(projede))
            return new(ad, Doldur(projede, degerler, bos, bilinmeyen, null), MetinKaynagi.Proje, bos, bilinmeyen);
        if (firma != null && firma.TryGetValue(ad, out var firmada) && firmada != null)
            return new(ad, Doldur(firmada, degerler, bos, bilinmeyen, null), MetinKaynagi.Firma, bos, bilinmeyen);
        var program = ProgramKalibi(ad);
        if (!string.IsNullOrWhiteSpace(program))
            return new(ad, Doldur(program!, degerler, bos, bilinmeyen, null), MetinKaynagi.Otomatik, bos, bilinmeyen);
        return new(ad, string.Empty, MetinKaynagi.Bos, bos, bilinmeyen);
    }

    /// <summary>
    /// Kalıptaki |kod| parolalarını değerleriyle değiştirir. Değeri boş olan parolalar
    /// <paramref name="bos"/>'a, bilinmeyenler <paramref name="bilinmeyen"/>'e eklenir (listeler
    /// verildiyse); bilinmeyen parola <paramref name="ekCozucu"/> da çözemezse metinde kalır.
    /// </summary>
    public static string Doldur(string kalip, IReadOnlyDictionary<string, string> degerler,
        List<string>? bos, List<string>? bilinmeyen, Func<string, string?>? ekCozucu)
    {
        if (string.IsNullOrEmpty(kalip)) return string.Empty;
        var sb = new StringBuilder(kalip.Length);
        int i = 0;
        while (i < kalip.Length)
        {
            int a = kalip.IndexOf('|', i);
            if (a < 0) { sb.Append(kalip, i, kalip.Length - i); break; }
            int b = kalip.IndexOf('|', a + 1);
            if (b < 0) { sb.Append(kalip, i, kalip.Length - i); break; }
            sb.Append(kalip, i, a - i);
            string token = kalip.Substring(a, b - a + 1);
            // A pipe pair holding spaces or nothing is not a token: the first pipe is copied and
            // the scan resumes at the second.
            if (token.Length <= 2 || token.Contains(' '))
            {
                sb.Append('|');
                i = a + 1;
                continue;
            }
            string? deger = degerler.TryGetValue(token, out var d) ? d : ekCozucu?.Invoke(token);
            if (deger == null)
            {
                bilinmeyen?.Add(token);
                sb.Append(token);
            }
            else
            {
                if (deger.Length == 0) bos?.Add(token);
                sb.Append(deger);
            }
            i = b + 1;
        }
        return sb.ToString();
    }

    /// <summary>Firma kalıplarını okur; dosya yoksa boş sözlük, okunamazsa boş sözlük ve uyarı.</summary>
    public static Dictionary<string, string> FirmaYukle(string? yol, out string? uyari)
    {
        uyari = null;
        yol ??= FirmaDosyasi;
        var sonuc = new Dictionary<string, string>(StringComparer.Ordinal);
        try
        {
            if (!File.Exists(yol)) return sonuc;
            var okunan = JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(yol, Encoding.UTF8));
            if (okunan != null)
                foreach (var kv in okunan)
                    if (kv.Value != null) sonuc[kv.Key] = kv.Value;
        }
        catch (Exception ex)
        {
            uyari = OrtakDil.Sec("Firma metin kalıpları okunamadı: ", "Company text templates could not be read: ") + ex.Message;
        }
        return sonuc;
    }

    /// <summary>Firma kalıplarını yazar.</summary>
    public static void FirmaKaydet(IReadOnlyDictionary<string, string> kaliplar, string? yol)
    {
        yol ??= FirmaDosyasi;
        var klasor = Path.GetDirectoryName(yol);
        if (!string.IsNullOrEmpty(klasor)) Directory.CreateDirectory(klasor);
        File.WriteAllText(yol, JsonSerializer.Serialize(kaliplar, new JsonSerializerOptions { WriteIndented = true }), Encoding.UTF8);
    }
}
