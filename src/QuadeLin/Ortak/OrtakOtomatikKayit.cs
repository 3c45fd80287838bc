/*
 * Builds autosave side-file paths, either next to a document or per session in the shared temp
 * folder, and reports whether a side file is newer than its document.
 */
namespace QuadeLin.Ortak;

public static class OrtakOtomatikKayit
{
    public const string YanEk = ".otomatik.iksa";

    public static string YanDosya(string dosya)
    {
        return dosya + YanEk;
    }

    public static string GeciciYol(string oturumKimligi)
    {
        // Strips characters that are not letters or digits, so "a-b/1" becomes "ab1". An id that
        // ends up empty falls back to "varsayilan".
        string temiz = new string((oturumKimligi ?? string.Empty)
            .Where(char.IsLetterOrDigit).ToArray());
        if (temiz.Length == 0) temiz = "varsayilan";
        string klasor = OrtakKullaniciKoku.Temp;
        try { Directory.CreateDirectory(klasor); }
        catch { klasor = Path.GetTempPath(); }
        return Path.Combine(klasor, "oturum_" + temiz + YanEk);
    }

    public static string? DahaYeniKurtarmaVarMi(string dosya, double toleransSaniye = 2)
    {
        try
        {
            if (string.IsNullOrWhiteSpace(dosya) || !File.Exists(dosya)) return null;
            string yan = YanDosya(dosya);
            if (!File.Exists(yan)) return null;
            double fark = (File.GetLastWriteTimeUtc(yan) - File.GetLastWriteTimeUtc(dosya)).TotalSeconds;
            // A side file written 1.5 s after its document gives null with the default tolerance.
            // One written 3 s later is returned.
            return fark > toleransSaniye ? yan : null;
        }
        catch { return null; }
    }

    public static void Sil(string? yol)
    {
        try { if (!string.IsNullOrWhiteSpace(yol) && File.Exists(yol)) File.Delete(yol); }
        catch { }
    }
}
