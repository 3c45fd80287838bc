using System.IO.Compression;

namespace QuadeLin.Ortak;

/// <summary>
/// Üretilen yedek şablon dosyalarını oturum boyunca önbellekte tutar: bir dosya bu oturumda
/// bir kez üretildiyse ve geçerliyse yeniden üretilmez.
/// </summary>
public static class OrtakSablonOnbellegi
{
    /// <summary>
    /// Dosya var, boş değil ve <c>[Content_Types].xml</c> ile <c>word/document.xml</c> içeren
    /// bir zip ise geçerli bir DOCX sayılır.
    /// </summary>
    public static bool GecerliDocxMi(string yol)
    {
        try
        {
            if (string.IsNullOrWhiteSpace(yol)) return false;
            var fi = new FileInfo(yol);
            // A zero-length file is rejected before the zip is opened.
            if (!fi.Exists || fi.Length == 0) return false;
            using var zip = ZipFile.OpenRead(yol);
            // Only these two entries are required; their content is not parsed.
            return zip.GetEntry("[Content_Types].xml") != null
                && zip.GetEntry("word/document.xml") != null;
        }
        catch { return false; }
    }

    /// <summary>Bu oturumda üretilmiş dosyaların tam yolları.</summary>
    private static readonly HashSet<string> BuOturumdaUretilen = new(StringComparer.OrdinalIgnoreCase);
    /// <summary>
    /// The lock guards only the set; generation runs outside it, so two callers on one path may
    /// both generate.
    /// </summary>
    private static readonly object Kilit = new();

    /// <summary>Oturum kaydını temizler.</summary>
    public static void OturumuSifirla()
    {
        lock (Kilit) BuOturumdaUretilen.Clear();
    }

    /// <summary>
    /// Dosya bu oturumda zaten üretildiyse ve geçerliyse olduğu gibi döndürür; değilse
    /// <paramref name="uretici"/> ile yeniden üretir. İlk üretim başarısız olsa da eski dosya
    /// geçerliyse o kullanılır.
    /// </summary>
    public static string Hazirla(string yol, Action<string> uretici)
    {
        bool ilk;
        // Keys are full paths compared case-insensitively, so different spellings of one file
        // share an entry.
        lock (Kilit) ilk = !BuOturumdaUretilen.Contains(Tam(yol));

        // Later calls reuse a valid file, but the first call in a session always regenerates, even
        // when the file is valid.
        if (!ilk && GecerliDocxMi(yol)) return yol;

        // Failure is swallowed only on the first call and only if the old file is valid. Otherwise
        // it propagates and the path is not recorded.
        try { Kur(yol, uretici); }
        catch when (ilk && GecerliDocxMi(yol)) { }

        lock (Kilit) BuOturumdaUretilen.Add(Tam(yol));
        return yol;
    }
    private static string Tam(string yol) { try { return Path.GetFullPath(yol); } catch { return yol; } }

    /// <summary>
    /// Dosyayı önce geçici bir yola üretir, geçerliyse hedefin üzerine taşır. Taşıma başarısız
    /// olur ama hedefte geçerli bir dosya varsa o bırakılır.
    /// </summary>
    private static void Kur(string yol, Action<string> uretici)
    {
        // The temp file sits beside the target, e.g. "R.docx.gecici.1a2b3c4d.tmp", so the move
        // stays in the same folder.
        string gecici = yol + ".gecici." + Guid.NewGuid().ToString("N").Substring(0, 8) + ".tmp";
        try
        {
            uretici(gecici);
            // Invalid output never replaces the target.
            if (!GecerliDocxMi(gecici)) throw new InvalidDataException("Geçici üretilen dosya geçerli ve dönüştürülebilir bir DOCX değil.");
            try
            {
                // A failed move is tolerated only when the target already holds a valid DOCX.
                File.Move(gecici, yol, overwrite: true);
            }
            catch (IOException) when (GecerliDocxMi(yol)) { }
            catch (UnauthorizedAccessException) when (GecerliDocxMi(yol)) { }
        }
        finally { try { if (File.Exists(gecici)) File.Delete(gecici); } catch { } }
    }
}
