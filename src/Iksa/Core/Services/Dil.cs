using System.Collections.Concurrent;
using System.Text;
using System.Text.RegularExpressions;

namespace Iksa.Core.Services;

/// <summary>Uygulama genelinde aktif görüntüleme dili.</summary>
public enum ProgramDili
{
    /// <summary>Türkçe.</summary>
    Turkce,
    /// <summary>İngilizce.</summary>
    English,
}

/// <summary>
/// Proje genelinde kullanılan merkezî çeviri katmanı. Metinler önce aktif dilin sözlük
/// dosyasında, sonra OrtakDil üzerinden aranır. Eşleşmeyen metin Türkçe olarak gösterilir
/// ve <see cref="Eksikler"/> listesine düşer.
///
/// Kullanılış: bir kullanıcı metni <c>Dil.C(...)</c> içine alınır; kalıp-yer-tutucu
/// içeren metinler için <c>{0}</c>/<c>{1}</c> desenli <see cref="C(string,object[])"/>
/// aşırı yüklemesi kullanılır.
/// </summary>
public static partial class Dil
{
    private static ProgramDili aktif = ProgramDili.Turkce;
    private static Dictionary<string, string>? sozluk;
    private static readonly ConcurrentDictionary<string, byte> eksikler =
        new(StringComparer.Ordinal);

    /// <summary>
    /// Runs on first use of Dil and routes Renvefen.Core.Ceviri translations through C.
    /// </summary>
    static Dil()
    {
        Renvefen.Core.Ceviri.Kanca = (metin, parametreler) => C(metin, parametreler);
    }

    /// <summary>Aktif dil. Değiştirilirse sözlük önbelleği sıfırlanır.</summary>
    public static ProgramDili Aktif
    {
        get => aktif;
        set
        {
            if (aktif == value) return;
            aktif = value;
            // The table and the missing list are cleared and reloaded lazily for the new language.
            sozluk = null;
            eksikler.Clear();
        }
    }

    /// <summary>Aktif dil İngilizce mi?</summary>
    public static bool IngilizceMi => aktif == ProgramDili.English;

    /// <summary>
    /// Metin çevrilir; bulunamazsa eksikler listesine yazılır ve orijinal Türkçe metin
    /// aynen döner. Aktif dil Türkçe ise her zaman girdi döner.
    /// </summary>
    public static string C(string turkce)
    {
        // Null input returns an empty string.
        if (string.IsNullOrEmpty(turkce)) return turkce ?? string.Empty;
        if (aktif == ProgramDili.Turkce) return turkce;

        // OrtakDil is tried on the raw text first, then on the table result. The table result is
        // returned if neither lookup matches.
        if (QuadeLin.Ortak.OrtakDil.HedefDilMi)
        {
            var buTers = QuadeLin.Ortak.OrtakDil.HedefBul(turkce);
            if (buTers is not null) return buTers;
            var normal = STableMetinSec(turkce);
            return QuadeLin.Ortak.OrtakDil.HedefBul(normal) ?? normal;
        }
        return STableMetinSec(turkce);
    }

    private static string STableMetinSec(string turkce)
    {
        var tablo = SozlukBul();
        if (tablo.TryGetValue(turkce, out var ceviri)) return ceviri;

        // Sonu ':' ile biten metin, iki nokta çıkarılarak tekrar aranır; bulunursa
        // çevirinin sonuna ':' ve metnin sondaki boşlukları eklenir.
        var kirpik = turkce.TrimEnd();
        // Text ending in ':' retries without it. For example, "Derinlik:  " looks up "Derinlik"
        // and returns its translation plus ":  ".
        if (kirpik.EndsWith(':')
            && tablo.TryGetValue(kirpik[..^1].TrimEnd(), out var sonlukCeviri))
            return sonlukCeviri + ":" + turkce[kirpik.Length..];

        var tersOzet = QuadeLin.Ortak.OrtakDil.Metin(turkce);
        // A result equal to the input counts as no match.
        if (!ReferenceEquals(tersOzet, turkce) && tersOzet != turkce) return tersOzet;

        // Eşleşmedi — eksik çeviri kaydı, Türkçe gösterilir.
        eksikler.TryAdd(turkce, 0);
        return turkce;
    }

    /// <summary>
    /// Kalıp çevrilir (önce <see cref="C(string)"/>), sonra
    /// <see cref="string.Format(string, object?[])"/> ile
    /// <c>{0}</c>/<c>{1}</c>/<c>{2}...</c> alanları doldurulur. Kalıp bir
    /// bütün olarak çevrilir — parçalara bölerek çevirmek iki ayrı dilin sıra
    /// farkını bozar.
    /// </summary>
    public static string C(string turkce, params object[] parametreler)
    {
        // With no parameters string.Format is skipped, so braces in the text stay literal.
        if (parametreler.Length == 0) return C(turkce);
        // A translated template must keep the same placeholders, or string.Format throws.
        return string.Format(C(turkce), parametreler);
    }

    public static string Sec(string turkce, string ingilizce)
    {
        // Only English goes through OrtakDil, and every other language gets the Turkish text.
        if (aktif != ProgramDili.English) return turkce;
        return QuadeLin.Ortak.OrtakDil.EnVeyaHedef(turkce, ingilizce);
    }

    /// <summary>
    /// Aktif dilin sözlük dosyası okunup tek seferlik önbelleğe alınır; her satır
    /// ilk <c>\t</c>'ye kadar anahtar, sonrası çeviridir. `\n`/`\r`/`\t`/`\"`/`\\`
    /// kaçışları açılır; boş çeviriler ve `#` ile başlayan satırlar atlanır.
    /// </summary>
    private static Dictionary<string, string> SozlukBul()
    {
        if (sozluk is not null) return sozluk;
        var tablo = new Dictionary<string, string>(StringComparer.Ordinal);
        // Any read error leaves an empty or partial table cached, so lookups miss until the
        // language changes.
        try
        {
            var yol = Path.Combine(AppContext.BaseDirectory, "Calculation", AktifSutun(aktif));
            if (File.Exists(yol))
            {
                foreach (var satir in File.ReadLines(yol, System.Text.Encoding.UTF8))
                {
                    if (satir.Length == 0 || satir[0] == '#') continue;
                    var tab = satir.IndexOf('\t');
                    // Lines without a tab, or with an empty key, are skipped.
                    if (tab <= 0) continue;
                    var k = KacisozunuAc(satir[..tab]);
                    var v = KacisozunuAc(satir[(tab + 1)..]);
                    // Empty translations are not stored, so that text is reported as missing. A
                    // repeated key keeps its last value.
                    if (v.Length > 0) tablo[k] = v;
                }
            }
        }
        catch
        {
            // Sözlüğü okumak programın çalışmasını engellememeli.
        }
        sozluk = tablo;
        return tablo;
    }

    private static string AktifSutun(ProgramDili dil)
        => dil == ProgramDili.English ? "Dil.sozluk.en.tsv" : "Dil.sozluk.tsv";

    private static string KacisozunuAc(string sutun)
    {
        if (sutun.IndexOf('\\') < 0) return sutun;
        var sb = new StringBuilder(sutun.Length);
        for (int i = 0; i < sutun.Length; i++)
        {
            var c = sutun[i];
            // A trailing lone backslash is copied as is.
            if (c != '\\' || i + 1 >= sutun.Length) { sb.Append(c); continue; }
            switch (sutun[++i])
            {
                case 'n': sb.Append('\n'); break;
                case 'r': sb.Append('\r'); break;
                case 't': sb.Append('\t'); break;
                case '"': sb.Append('"'); break;
                case '\\': sb.Append('\\'); break;
                // Unknown escapes keep their backslash.
                default: sb.Append('\\').Append(sutun[i]); break;
            }
        }
        return sb.ToString();
    }

    /// <summary>
    /// Cephe adı kalıba uyuyorsa, eşleşen parça bir çeviri kalıbına yerleştirilir;
    /// kalıba uymayan ad veya Türkçe dil için ad aynen döner.
    /// </summary>
    public static string CepheAdi(string ad)
    {
        if (string.IsNullOrEmpty(ad) || aktif == ProgramDili.Turkce) return ad ?? string.Empty;
        var m = Regex.Match(ad, @"^Sınıf(?:ı)?\s+3-(.*)");
        if (!m.Success) return ad;
        return C("Sınıf 3-{0}", m.Groups[1].Value);
    }

    /// <summary>Bu oturumda çevirisi bulunamayan metinler.</summary>
    public static IReadOnlyCollection<string> Eksikler()
        => [.. eksikler.Keys];

    /// <summary>Aktif dilin sözlüğündeki anahtar sayısı (Türkçe için 0).</summary>
    public static int SozlukBoyu()
        => aktif == ProgramDili.Turkce ? 0 : SozlukBul().Count;
}
