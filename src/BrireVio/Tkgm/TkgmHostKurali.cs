using QuadeLin.Ortak;

namespace BrireVio.Tkgm;

/// <summary>TKGM gezintisinin izinli alanı ve parsel cevabı sezgisi.</summary>
public static class TkgmHostKurali
{
    /// <summary>Alan adı izni: yalnız TKGM parsel sorgu sitesi.</summary>
    public const string IzinliHost = "parselsorgu.tkgm.gov.tr";
    public const string BaslangicAdresi = "https://parselsorgu.tkgm.gov.tr/";
    /// <summary>Yanıt gövdesi üst sınırı; geçerli cevap yoksa bellek şişirilmez.</summary>
    public const long GovdeUstSiniri = 2L * 1024 * 1024;

    public static bool IzinliMi(Uri uri)
    {
        // Null and relative URIs are refused.
        if (uri is null || !uri.IsAbsoluteUri) return false;
        // Of the about: scheme, only about:blank passes. Every other about: page is refused.
        if (string.Equals(uri.Scheme, "about", StringComparison.OrdinalIgnoreCase))
            return string.Equals(uri.OriginalString, "about:blank", StringComparison.OrdinalIgnoreCase)
                || string.Equals(uri.AbsolutePath, "blank", StringComparison.OrdinalIgnoreCase);
        // Only http and https reach the host check.
        if (uri.Scheme != Uri.UriSchemeHttps && uri.Scheme != Uri.UriSchemeHttp) return false;
        // The host must match exactly. Subdomains and look-alike names such as
        // "parselsorgu.tkgm.gov.tr.example" fail.
        return string.Equals(uri.Host, IzinliHost, StringComparison.OrdinalIgnoreCase);
    }

    public static bool IzinliMi(string adres) =>
        !string.IsNullOrWhiteSpace(adres) && Uri.TryCreate(adres.Trim(), UriKind.Absolute, out var u) && IzinliMi(u);

    /// <summary>İçerik türü ve adrese göre yanıtın parsel cevabı adayı olup olmadığına sezgisel karar verir.</summary>
    public static bool ParselCevabiAdayiMi(string url, string contentType)
    {
        // With no content type, the decision rests on the URL alone.
        if (!string.IsNullOrEmpty(contentType))
        {
            // JSON = cevap adayı (parse Dene'de, sahte gövde elenir). HTML/CSS/JS/image/font/binary
            // = asla cevap değil — ana sayfa, stil dosyası veya adında "parsel" geçen statik dosya
            // sahte cevap sayılmasın.
            if (contentType.Contains("json", StringComparison.OrdinalIgnoreCase)) return true;
            var ct = contentType.Trim();
            if (ct.StartsWith("image/", StringComparison.OrdinalIgnoreCase)
                || ct.StartsWith("font/", StringComparison.OrdinalIgnoreCase)
                || ct.StartsWith("text/html", StringComparison.OrdinalIgnoreCase)
                || ct.StartsWith("text/css", StringComparison.OrdinalIgnoreCase)
                || ct.Contains("javascript", StringComparison.OrdinalIgnoreCase)
                || ct.StartsWith("application/octet-stream", StringComparison.OrdinalIgnoreCase)
                || ct.StartsWith("application/pdf", StringComparison.OrdinalIgnoreCase))
                return false;
        }
        // Types not listed above, such as text/plain, also fall through to the path test.
        if (string.IsNullOrEmpty(url)) return false;
        // Text that is not an absolute URL is searched as given, e.g. "/api/parsel/123" matches.
        string yol = Uri.TryCreate(url, UriKind.Absolute, out var u) ? u.PathAndQuery : url;
        return yol.Contains("parsel", StringComparison.OrdinalIgnoreCase);
    }
}
