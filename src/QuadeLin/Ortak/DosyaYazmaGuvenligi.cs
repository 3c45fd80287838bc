/*
 * Runs file writes through a retry loop: the target directory is created, the caller's write
 * delegate runs, and exceptions that YenidenDenenebilir accepts cause a pause of BeklemeMs before
 * the next attempt, up to DenemeSayisi attempts. When every attempt fails, an OrtakDosyaYazHatasi
 * carries the path, the attempt count and a user message built by Mesaj. The byte, text, line,
 * copy, move and stream helpers are thin wrappers over Calistir, and Dene turns failures into a
 * returned message instead of a throw. DenemeSayisi and BeklemeMs are mutable statics shared by
 * every caller.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;

namespace QuadeLin.Ortak;

/// <summary>
/// Bir dosya yazma girişimi tüm denemelere rağmen başarısız olduğunda <see cref="OrtakDosyaYaz.Calistir"/>
/// tarafından fırlatılır; yazılamayan yolu ve deneme sayısını taşır.
/// </summary>
public sealed class OrtakDosyaYazHatasi : IOException
{
    /// <summary>Yazılamayan dosyanın yolu.</summary>
    public string Yol { get; }

    /// <summary>Kaç deneme yapıldıktan sonra pes edildiği.</summary>
    public int Deneme { get; }

    /// <summary>
    /// ic is the last retryable exception seen, so the original cause stays reachable through
    /// InnerException.
    /// </summary>
    public OrtakDosyaYazHatasi(string yol, int deneme, string mesaj, Exception ic) : base(mesaj, ic)
    {
        Yol = yol;
        // Deneme holds the clamped attempt count actually used, not the raw DenemeSayisi setting.
        Deneme = deneme;
    }
}

/// <summary>
/// Dosya yazımlarını, geçici (kilit, erişim) hatalarda belirli aralıklarla yeniden deneyerek çalıştırır;
/// dosya/dizin/sürücü bulunamaması ya da yolun çok uzun olması gibi kalıcı hatalar yeniden denenmez.
/// </summary>
public static class OrtakDosyaYaz
{
    /// <summary>Toplam girişim sayısı.</summary>
    public static int DenemeSayisi { get; set; } = 3;

    /// <summary>Girişimler arasındaki bekleme, milisaniye.</summary>
    public static int BeklemeMs { get; set; } = 500;

    /// <summary>Yeniden denemenin anlamlı olduğu hatalar: genel giriş-çıkış ve erişim hataları.</summary>
    public static bool YenidenDenenebilir(Exception ex) => ex switch
    {
        OrtakDosyaYazHatasi => false,
        FileNotFoundException or DirectoryNotFoundException or PathTooLongException or DriveNotFoundException => false,
        IOException => true,
        UnauthorizedAccessException => true,
        _ => false
    };

    /// <summary>Verilen yolun bir parçası OneDrive adını içeriyor mu?</summary>
    public static bool OneDriveYoluMu(string yol)
    {
        // Returning early also keeps an empty path away from GetFullPath, which throws on empty
        // input.
        if (string.IsNullOrWhiteSpace(yol)) return false;
        // Any failure to resolve the path is swallowed by the empty catch below, so the result is
        // simply false.
        try
        {
            var tam = Path.GetFullPath(yol);
            // Splitting on both separators checks each segment; for example "C:\Users\x\OneDrive -
            // Work\a.xlsx" yields the segment "OneDrive - Work", which matches case-insensitively.
            foreach (var parca in tam.Split(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar))
                if (parca.Contains("OneDrive", StringComparison.OrdinalIgnoreCase)) return true;
        }
        catch { }
        return false;
    }

    /// <summary><paramref name="yaz"/> temsilcisini, yeniden denenebilir hatalarda tekrar deneyerek çalıştırır. Hedef dizin yoksa önceden oluşturur.</summary>
    public static void Calistir(string yol, Action<string> yaz)
    {
        if (yaz == null) throw new ArgumentNullException(nameof(yaz));
        Exception? son = null;
        // Clamping means a zero or negative DenemeSayisi still gives exactly one attempt.
        var toplam = Math.Max(1, DenemeSayisi);
        for (var i = 1; i <= toplam; i++)
        {
            try
            {
                // Directory creation sits inside the try, so a transient IOException from it is
                // retried like the write itself.
                var dizin = Path.GetDirectoryName(yol);
                if (!string.IsNullOrEmpty(dizin)) Directory.CreateDirectory(dizin);
                yaz(yol);
                return;
            }
            catch (Exception ex) when (YenidenDenenebilir(ex))
            {
                // Only retryable exceptions reach here; any other exception leaves the method
                // unwrapped, including an OrtakDosyaYazHatasi from a nested call.
                son = ex;
                // No pause follows the final attempt; with the defaults of 3 attempts and 500 ms,
                // a persistent failure waits 1000 ms in total before throwing.
                if (i < toplam && BeklemeMs > 0) Thread.Sleep(BeklemeMs);
            }
        }
        // son is set here because the loop runs at least once and each iteration that neither
        // returns nor escapes stores its exception.
        throw new OrtakDosyaYazHatasi(yol, toplam, Mesaj(yol, son!, toplam), son!);
    }

    /// <summary>Fırlatmadan dener; başarısızlıkta kullanıcıya gösterilecek mesajı verir.</summary>
    public static bool Dene(string yol, Action<string> yaz, out string? mesaj)
    {
        try
        {
            Calistir(yol, yaz);
            mesaj = null;
            return true;
        }
        catch (OrtakDosyaYazHatasi hata)
        {
            // After exhausting retries, the message was already built by Mesaj with the real
            // attempt count.
            mesaj = hata.Message;
            return false;
        }
        catch (Exception hata)
        {
            // A non-retryable exception, such as DirectoryNotFoundException, fails on the first
            // attempt, so the message reports one try.
            mesaj = Mesaj(yol, hata, 1);
            return false;
        }
    }

    /// <summary>`byte[]` denemeli yazar.</summary>
    public static void Bayt(string yol, byte[] veri) => Calistir(yol, y => File.WriteAllBytes(y, veri));

    /// <summary>Metni denemeli yazar.</summary>
    public static void Metin(string yol, string metin, Encoding? kodlama = null)
        => Calistir(yol, y => { if (kodlama == null) File.WriteAllText(y, metin); else File.WriteAllText(y, metin, kodlama); });

    /// <summary>Satır dizisini denemeli yazar.</summary>
    public static void Satirlar(string yol, IEnumerable<string> satirlar, Encoding? kodlama = null)
        => Calistir(yol, y => { if (kodlama == null) File.WriteAllLines(y, satirlar); else File.WriteAllLines(y, satirlar, kodlama); });

    /// <summary>Dosyayı denemeli kopyalar.</summary>
    public static void Kopyala(string kaynak, string hedef, bool ustuneYaz = true)
        => Calistir(hedef, h => File.Copy(kaynak, h, ustuneYaz));

    /// <summary>Dosyayı denemeli taşır; hedef varsa üzerine yazar.</summary>
    public static void Tasi(string kaynak, string hedef)
        => Calistir(hedef, h => File.Move(kaynak, h, true));

    /// <summary>Hedefe açılan bir FileStream üzerinden denemeli yazar.</summary>
    public static void Akis(string yol, Action<FileStream> yazici)
        => Calistir(yol, y =>
        {
            // FileMode.Create truncates an existing file. FileShare.None blocks other opens, and
            // if another process holds the file, the resulting IOException is retried.
            using var fs = new FileStream(y, FileMode.Create, FileAccess.ReadWrite, FileShare.None);
            // The using declaration disposes the stream when the lambda ends, even if yazici
            // throws.
            yazici(fs);
        });

    /// <summary>Yazma hatası için kullanıcıya gösterilecek, olası sebepleri ve çözümleri sıralayan mesajı (Türkçe ya da İngilizce) üretir.</summary>
    public static string Mesaj(string yol, Exception hata, int deneme = 3)
    {
        var ing = OrtakDil.IngilizceMi;
        var dosya = string.IsNullOrWhiteSpace(yol) ? "?" : yol;
        // The OneDrive hint is chosen from the path alone, not from the exception type.
        var erisimSorunu = OneDriveYoluMu(yol);
        // An access-denied error takes priority over the OneDrive hint in the first bullet,
        // because the if/else chain checks it first.
        var yetkiSorunu = hata is UnauthorizedAccessException;
        var sb = new StringBuilder();
        if (ing)
        {
            // The count wording switches on deneme: 1 or less prints "once", and 3 prints "3
            // times".
            sb.Append("The file could not be saved (tried ").Append(deneme <= 1 ? "once" : $"{deneme} times").Append("):\n").Append(dosya);
            sb.Append("\n\nMost likely, one of these:\n");
            if (yetkiSorunu) sb.Append("• The file is in use: is it open or locked in Excel / another program or anti-virus?");
            else if (erisimSorunu) sb.Append("• The file uses OneDrive files-on-demand, a locked anti-virus check or an interrupted cloud write.");
            else sb.Append("• The file is in use: it may be open in Excel / another program or a scanner may be holding it.");
            sb.Append("\n• The folder may have been removed or the disk disconnected;\n");
            // The sync-pause step appears when either flag is set, and it names the running
            // executable.
            if (yetkiSorunu | erisimSorunu) sb.Append("• Pause → Settings → OneDrive → Stop syncing → ").Append(ExeAdi()).Append("\n");
            sb.Append("• Check the file and the folder;\n");
            sb.Append("• If the disk is full or filling up, free some space and try again;\n");
            // The technical line is appended only when an exception object was supplied.
            if (hata != null) sb.Append("\n\nTechnical detail: ").Append(hata.GetType().Name).Append(": ").Append(hata.Message);
        }
        else
        {
            sb.Append("Dosya kaydedilemedi (").Append(deneme <= 1 ? "bir kez" : $"{deneme} kez").Append(" denendi):\n").Append(dosya);
            sb.Append("\n\nÇoğunlukla şu sebeplerden biri vardır:\n");
            if (yetkiSorunu) sb.Append("• Dosya kullanımda: Excel'de veya başka programda açık ya da anti-virüsçüğü kilitli olabilir.");
            else if (erisimSorunu) sb.Append("• OneDrive çevrimdışı dosya (files-on-demand), kilitli bir anti-virüs denemesi veya yarım kalan bir bulut yazması söz konusu.");
            else sb.Append("• Dosya kullanımda: Excel'de veya başka programda açık ya da anti-virüsçüğü kilitli olabilir.");
            sb.Append("\n• Klasör silinmiş ya da sürücü bağlantısı kopmuş olabilir;\n");
            if (yetkiSorunu | erisimSorunu) sb.Append("• Duraklat → Ayarlar → OneDrive → Eşzamanlamayı durdur → ").Append(ExeAdi()).Append("\n");
            sb.Append("• Dosya ve klasörü gözle kontrol edin;\n");
            sb.Append("• Disk doluysa veya dolmak üzereyse boş alan ayırıp yeniden deneyin;\n");
            if (hata != null) sb.Append("\n\nTeknik ayrıntı: ").Append(hata.GetType().Name).Append(": ").Append(hata.Message);
        }
        return sb.ToString();
    }

    /// <summary>
    /// Gives the running process's file name, falling back to a fixed pattern when ProcessPath is
    /// empty or reading it throws.
    /// </summary>
    private static string ExeAdi()
    {
        try
        {
            var yol = Environment.ProcessPath;
            if (!string.IsNullOrEmpty(yol)) return Path.GetFileName(yol);
        }
        catch { }
        return "GeoteknikPro.*.exe";
    }
}
