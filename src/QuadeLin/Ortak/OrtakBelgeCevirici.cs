using System.IO.Compression;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;

namespace QuadeLin.Ortak;

/// <summary>
/// Bir modülün yazdığı çıktı dosyasının (DOCX, XLSX, DXF) metinlerini etkin arayüz diline çevirir.
/// Türkçe seçiliyken dosya yazıldığı gibi kalır; sözlükte karşılığı olmayan metin değişmez.
/// </summary>
public static class OrtakBelgeCevirici
{
    private static readonly Regex WordMetni = new("(<w:t(?:\\s[^>]*)?>)([^<]*)(</w:t>)", RegexOptions.Compiled);
    private static readonly Regex ExcelMetni = new("(<t(?:\\s[^>]*)?>)([^<]*)(</t>)", RegexOptions.Compiled);

    public static void Dosya(string yol)
    {
        if (OrtakDil.TurkceSeciliMi || string.IsNullOrEmpty(yol) || !File.Exists(yol)) return;
        switch (Path.GetExtension(yol).ToLowerInvariant())
        {
            case ".docx":
                ZipCevir(yol, ad => ad.StartsWith("word/", StringComparison.Ordinal) && ad.EndsWith(".xml", StringComparison.Ordinal), WordMetni);
                break;
            case ".xlsx":
                ZipCevir(yol, ad => ad == "xl/sharedStrings.xml" || ad.StartsWith("xl/worksheets/", StringComparison.Ordinal), ExcelMetni);
                break;
            case ".dxf":
                DxfCevir(yol);
                break;
        }
    }

    private static void ZipCevir(string yol, Func<string, bool> parcaMi, Regex metin)
    {
        using var zip = ZipFile.Open(yol, ZipArchiveMode.Update);
        foreach (var girdi in zip.Entries.Where(e => parcaMi(e.FullName)).ToList())
        {
            string xml;
            using (var okuyucu = new StreamReader(girdi.Open(), Encoding.UTF8)) xml = okuyucu.ReadToEnd();
            string yeni = metin.Replace(xml, m =>
                m.Groups[1].Value + WebUtility.HtmlEncode(OrtakDil.Metin(WebUtility.HtmlDecode(m.Groups[2].Value))) + m.Groups[3].Value);
            if (yeni == xml) continue;
            string ad = girdi.FullName;
            girdi.Delete();
            using var yazici = new StreamWriter(zip.CreateEntry(ad).Open(), new UTF8Encoding(false));
            yazici.Write(yeni);
        }
    }

    /// <summary>DXF'te metin değeri grup kodu 1 satırını izleyen satırdır.</summary>
    private static void DxfCevir(string yol)
    {
        var satirlar = File.ReadAllLines(yol);
        bool degisti = false;
        for (int i = 0; i + 1 < satirlar.Length; i += 2)
        {
            if (satirlar[i].Trim() != "1") continue;
            string c = OrtakDil.Metin(satirlar[i + 1]);
            if (c == satirlar[i + 1]) continue;
            satirlar[i + 1] = c;
            degisti = true;
        }
        if (degisti) File.WriteAllLines(yol, satirlar);
    }
}

/// <summary>Rapor üretiminde kullanılan şablonların bu oturumdaki kaydı.</summary>
public static class OrtakSimge
{
    private static readonly List<string> _sablonlar = new();

    /// <summary>Doldurulmak üzere açılan şablonu (tam yoluyla) oturum kaydına ekler.</summary>
    public static void SablonKaydet(string sablonYolu)
    {
        if (string.IsNullOrWhiteSpace(sablonYolu)) return;
        lock (_sablonlar) _sablonlar.Add(Path.GetFullPath(sablonYolu));
    }
}

/// <summary>Bir Word şablonunu dolduran rapor alanları: tekil imleçler ve satır satır çoğaltılan imleçler.</summary>
public interface IRaporAlanlari
{
    Dictionary<string, string> Skaler { get; }
    Dictionary<string, List<string>> Satirlar { get; }
}
