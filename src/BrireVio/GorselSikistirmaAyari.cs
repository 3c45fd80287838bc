/*
 * Keeps a lower limit for the longest image edge in the static
 * GorselSikistirma.EnUzunKenarAltSiniri. The limit is clamped to the range 800 to 4000 and stored
 * as indented JSON under GeoGurur.Conf. Deger and Yukle load the stored value lazily, once per
 * process, under a shared lock. Kaydet applies a new value and writes it back.
 */
using System;
using System.IO;
using System.Text.Json;
using BrireVio.Models;

namespace BrireVio;

/// <summary>
/// Görsel sıkıştırmada en uzun kenar için alt sınır.
/// Seçim bir ayar dosyasında saklanır ve sonraki açılışlarda da kullanılır.
/// </summary>
internal static class GorselSikistirmaAyari
{
    public const int EnAz = 800;
    public const int EnCok = 4000;
    private const string DosyaAdi = "GorselSikistirma.json";
    private static readonly object Kilit = new();
    /// <summary>
    /// This flag is also set by Kaydet, so a value saved before any load is never overwritten by
    /// the file's older contents.
    /// </summary>
    private static bool _yuklendi;

    private static string Yol => Path.Combine(GeoGurur.Conf, DosyaAdi);

    /// <summary>Geçerli en uzun kenar alt sınırı. Gerekirse önce kayıtlı ayarı yükler.</summary>
    public static int Deger
    {
        get
        {
            Yukle();
            return GorselSikistirma.EnUzunKenarAltSiniri;
        }
    }

    public static void Yukle()
    {
        lock (Kilit)
        {
            if (_yuklendi)
                return;
            // The flag is set before the try, so a missing file or unreadable JSON keeps the
            // current value and is not read again.
            _yuklendi = true;
            try
            {
                if (!File.Exists(Yol))
                    return;
                // A JSON object without the property yields Kayit's default of 1600, and a literal
                // null is skipped.
                var kayit = JsonSerializer.Deserialize<Kayit>(File.ReadAllText(Yol));
                if (kayit != null)
                    Uygula(kayit.EnUzunKenarAltSiniri);
            }
            catch
            {
            }
        }
    }

    public static void Kaydet(int px)
    {
        lock (Kilit)
        {
            _yuklendi = true;
            Uygula(px);
            Directory.CreateDirectory(GeoGurur.Conf);
            // The clamped value is written, not px: Kaydet(5000) stores 4000.
            File.WriteAllText(
                Yol,
                JsonSerializer.Serialize(
                    new Kayit { EnUzunKenarAltSiniri = GorselSikistirma.EnUzunKenarAltSiniri },
                    new JsonSerializerOptions { WriteIndented = true }));
        }
    }

    public static void Uygula(int px)
    {
        // Example: 500 becomes 800, 2500 stays 2500, and 9000 becomes 4000.
        GorselSikistirma.EnUzunKenarAltSiniri = Math.Min(EnCok, Math.Max(EnAz, px));
    }

    private sealed class Kayit
    {
        public int EnUzunKenarAltSiniri { get; set; } = 1600;
    }
}
