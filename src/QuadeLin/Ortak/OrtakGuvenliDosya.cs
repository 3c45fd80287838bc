using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace QuadeLin.Ortak;

/// <summary>
/// Paylaşılan ayar/proje/rapor dosyalarının atomik yazımı ve bozuk dosyanın kenara alınması.
///
/// İçerik önce hedefle aynı dizindeki geçici bir dosyaya yazılır, diske boşaltılır, sonra hedefin
/// yerine konur (File.Replace; desteklenmezse yedek kopyası + File.Move). Böylece yazım yarıda
/// kalırsa eski dosya bozulmaz.
/// </summary>
public static class OrtakGuvenliDosya
{
    /// <summary>Hedef dosyanın üzerine yazılmadan önce alınan yedeğin uzantısı.</summary>
    public const string YedekUzantisi = ".bak";

    /// <summary>
    /// Metni önce geçici bir dosyaya yazıp hedefin üzerine taşır; yarıda kalan kesintide eski dosya
    /// bozulmaz. Hedef varsa ve istenmişse eski hâli yedeklenir.
    /// </summary>
    /// <param name="yol">Yazılacak dosyanın tam yolu.</param>
    /// <param name="metin">Dosyaya yazılacak metin.</param>
    /// <param name="kodlama">Metin dosyasının kodlaması.</param>
    /// <param name="yedekle">Eski dosyanın <see cref="YedekUzantisi"/> ile yedeklenip yedeklenmeyeceği.</param>
    public static void AtomikYaz(string yol, string metin, Encoding kodlama, bool yedekle = true)
        => Yaz(yol, fs =>
        {
            // leaveOpen keeps the FileStream alive so Yaz can flush it to disk and dispose it.
            // 1024 is the writer's buffer size.
            using var sw = new StreamWriter(fs, kodlama, 1024, leaveOpen: true);
            sw.Write(metin);
            // This pushes the writer's buffer into fs before Yaz calls Flush(true).
            sw.Flush();
        }, yedekle);

    /// <summary>Baytları önce geçici bir dosyaya yazıp hedefin üzerine taşır; yarıda kalan kesintide eski dosya
    /// bozulmaz. Hedef varsa ve istenmişse eski hâli yedeklenir.</summary>
    /// <param name="yol">Yazılacak dosyanın tam yolu.</param>
    /// <param name="veri">Yazılacak ikili içerik.</param>
    /// <param name="yedekle">Eski dosyanın <see cref="YedekUzantisi"/> ile yedeklenip yedeklenmeyeceği.</param>
    public static void AtomikYaz(string yol, byte[] veri, bool yedekle = true)
        => Yaz(yol, fs => fs.Write(veri, 0, veri.Length), yedekle);

    private static void Yaz(string yol, Action<FileStream> yazici, bool yedekle)
    {
        // The path is resolved first so the temporary file lands beside the real target even for
        // relative input.
        var tam = Path.GetFullPath(yol);
        var dizin = Path.GetDirectoryName(tam);
        if (!string.IsNullOrEmpty(dizin)) Directory.CreateDirectory(dizin);

        // Geçici ad hedefle aynı dizinde — taşıma aynı birimde kalsın diye.
        var gecici = Path.Combine(dizin ?? ".", "." + Path.GetFileName(tam) + "." + Guid.NewGuid().ToString("N")[..8] + ".tmp");
        try
        {
            // Aynı adda dosya varsa hata atsın diye FileMode.CreateNew.
            using (var fs = new FileStream(gecici, FileMode.CreateNew, FileAccess.Write, FileShare.None))
            {
                yazici(fs);
                // Flush(true) forces the data to disk before the swap; otherwise a crash after the
                // rename could leave an empty or partial target.
                fs.Flush(true);
            }

            // File.Replace needs an existing destination, so a new target is simply moved into
            // place and no backup is taken.
            if (!File.Exists(tam))
            {
                File.Move(gecici, tam);
                return;
            }

            // The backup name is the full file name plus .bak, e.g. proje.json becomes
            // proje.json.bak.
            var bakYolu = yedekle ? tam + YedekUzantisi : null;
            try
            {
                File.Replace(gecici, tam, bakYolu, ignoreMetadataErrors: true);
            }
            catch (Exception ex) when (ex is PlatformNotSupportedException or IOException)
            {
                // Replace desteklenmiyor ya da başarısız: yedeği kopyala, sonra üzerine taşı.
                if (bakYolu != null) File.Copy(tam, bakYolu, overwrite: true);
                // In the fallback, the backup is copied before the move, so the old content exists
                // as .bak before the target is overwritten.
                File.Move(gecici, tam, overwrite: true);
            }
        }
        finally
        {
            // Geride geçici dosya kaldıysa sil.
            try { if (File.Exists(gecici)) File.Delete(gecici); } catch { }
        }
    }

    /// <summary>
    /// Okunamayan ya da çözümlenemeyen dosyayı, kaybolmayacak biçimde zaman damgalı bir adla
    /// aynı dizinde kenara taşır. Başarılı olursa yeni yolu, taşınamazsa <c>null</c> döner.
    /// </summary>
    /// <param name="yol">Bozuk/okunamayan dosyanın tam yolu.</param>
    public static string? BozuguKenaraAl(string yol)
    {
        try
        {
            var tam = Path.GetFullPath(yol);
            var dizin = Path.GetDirectoryName(tam) ?? ".";
            var ad = Path.GetFileNameWithoutExtension(tam);
            var uzanti = Path.GetExtension(tam);
            // The stamp has second resolution, so two calls within the same second take the
            // counter path below.
            var damga = DateTime.Now.ToString("yyyyMMdd_HHmmss", System.Globalization.CultureInfo.InvariantCulture);
            var hedef = Path.Combine(dizin, ad + ".bozuk-" + damga + uzanti);
            var sayac = 2;
            while (File.Exists(hedef))
            {
                // The counter starts at 2, e.g. rapor.bozuk-<stamp>.json, then
                // rapor.bozuk-<stamp>_2.json.
                hedef = Path.Combine(dizin, ad + ".bozuk-" + damga + "_" + sayac + uzanti);
                sayac++;
            }
            // There is no overwrite, so a file appearing between the check and the move makes this
            // throw and return null.
            File.Move(tam, hedef);
            return hedef;
        }
        catch
        {
            // Any failure, including a missing source, returns null and leaves the file where it
            // was.
            return null;
        }
    }
}
