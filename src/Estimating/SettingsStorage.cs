/*
 * Loads and saves a SeismicParameters object as indented JSON in a settings file under
 * OrtakKullaniciKoku.Conf. Before each load, if that file is absent,
 * OrtakKullaniciKoku.EskidenTasi is tried first with an older shared path and then with the newest
 * copy found under roaming application data. Loaded values are then adjusted in two steps: records
 * with PassCount below 2 are raised to 2, and UpgradeSettings replaces old default values and sets
 * PassCount to 3. Loading never throws and falls back to CreateDefaults, while SaveSettings lets
 * I/O and serialization exceptions through.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Windows.Forms;
using QuadeLin.Ortak;
using GarbeRia.Resources;

namespace Estimating;

/// <summary>
/// Ortak kullanıcı klasöründeki wavelet_matching_settings.json dosyasını
/// okuyup yazan statik yardımcı.
/// </summary>
internal static class SettingsStorage
{
    /// <summary>
    /// Eski konumda aranan klasörün adı.
    /// </summary>
    private const string LegacyRootName = "Sismik.wavelet.json";

    /// <summary>
    /// Ayarların tutulduğu JSON dosyasının adı.
    /// </summary>
    private const string SettingsFileName = "wavelet_matching_settings.json";

    /// <summary>
    /// Ayar dosyasının tam yolu: OrtakKullaniciKoku.Conf altında saklanır.
    /// </summary>
    private static string SettingsPath => Path.Combine(OrtakKullaniciKoku.Conf, SettingsFileName);

    /// <summary>
    /// Second migration source, built from Messages.SharedFolderName and the settings file name; it
    /// is tried before the roaming search.
    /// </summary>
    private static string LegacySharedPath => OrtakKullaniciKoku.Alt(new string[] { Messages.SharedFolderName, SettingsFileName });

    /// <summary>
    /// Eski Roaming konumundaki wavelet_matching_settings.json dosyalarından
    /// en son yazılanını arar.
    /// </summary>
    private static string FindRoamingSettingsFile()
    {
        try
        {
            // A null company name becomes empty, so Path.Combine then yields the ApplicationData
            // folder itself.
            string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), Application.CompanyName ?? string.Empty);
            string path2 = null;
            DateTime dateTime = DateTime.MinValue;
            // Distinct stops the same folder from being scanned twice when the product name equals
            // LegacyRootName.
            string[] array = (new string[2]
            {
                Application.ProductName ?? string.Empty,
                LegacyRootName
            }).Distinct().ToArray();
            foreach (string path3 in array)
            {
                string text = Path.Combine(path, path3);
                if (!Directory.Exists(text))
                {
                    continue;
                }

                // Only the direct subdirectories are searched, and the file must sit directly
                // inside one of them.
                string[] directories = Directory.GetDirectories(text);
                foreach (string path4 in directories)
                {
                    string text2 = Path.Combine(path4, SettingsFileName);
                    if (File.Exists(text2))
                    {
                        DateTime lastWriteTimeUtc = File.GetLastWriteTimeUtc(text2);
                        // The null check makes the first file found win even if its timestamp is
                        // DateTime.MinValue; later files replace it only when strictly newer, so
                        // ties keep the earlier one.
                        if (path2 == null || lastWriteTimeUtc > dateTime)
                        {
                            path2 = text2;
                            dateTime = lastWriteTimeUtc;
                        }
                    }
                }
            }

            return path2;
        }
        catch
        {
            // Any I/O or permission error during the search means there is no roaming candidate.
            return null;
        }
    }

    /// <summary>
    /// Ayar dosyası ortak kullanıcı klasöründe yoksa eski yolları kontrol
    /// edip sadece wavelet_matching_settings.json dosyasını taşır.
    /// </summary>
    private static void MigrateLegacySettings()
    {
        // The && chain short-circuits, so the roaming disk scan runs only when the file is still
        // missing and the shared-path attempt returned false.
        if (!File.Exists(SettingsPath) && !OrtakKullaniciKoku.EskidenTasi(SettingsPath, LegacySharedPath) && !OrtakKullaniciKoku.EskidenTasi(SettingsPath, FindRoamingSettingsFile()))
        {
        }
    }

    /// <summary>
    /// Son kaydedilen ayarları okur.
    /// Dosya yoksa, boşsa veya okunamazsa SeismicParameters.CreateDefaults() döner.
    /// </summary>
    public static SeismicParameters LoadSettings()
    {
        try
        {
            MigrateLegacySettings();
            if (!File.Exists(SettingsPath))
            {
                return SeismicParameters.CreateDefaults();
            }

            string text = File.ReadAllText(SettingsPath);
            // A literal JSON null gives null here, while empty or malformed text throws and
            // reaches the catch below.
            SeismicParameters seismicParameters = System.Text.Json.JsonSerializer.Deserialize<SeismicParameters>(text);
            if (seismicParameters == null)
            {
                return SeismicParameters.CreateDefaults();
            }

            // Example: PassCount 1 and IterationCount 10 becomes IterationCount 3 and PassCount 2,
            // and UpgradeSettings then turns the 3 into 40.
            if (seismicParameters.PassCount < 2)
            {
                if (seismicParameters.IterationCount == 10)
                {
                    seismicParameters.IterationCount = 3;
                }

                seismicParameters.PassCount = 2;
            }

            UpgradeSettings(seismicParameters);
            return seismicParameters;
        }
        catch
        {
            return SeismicParameters.CreateDefaults();
        }
    }

    /// <summary>
    /// Eski kayıtlarda önceki sürüm varsayılanıyla aynı olan değerleri
    /// yeni varsayılanlarla değiştirir.
    /// </summary>
    internal static void UpgradeSettings(SeismicParameters s)
    {
        // PassCount 3 or more marks a record as already upgraded, so user values are never
        // overwritten twice.
        if (s.PassCount >= 3)
        {
            return;
        }

        // Only values that exactly match an old default are replaced, and other user-chosen values
        // stay.
        if (AreNearlyEqual(s.Damping, 5.0))
        {
            s.Damping = 10.0;
        }

        if (AreNearlyEqual(s.Tolerance, 0.0001))
        {
            s.Tolerance = 0.01;
        }

        if (s.IterationCount == 3)
        {
            s.IterationCount = 40;
        }

        if (AreNearlyEqual(s.Strain, 0.7))
        {
            s.Strain = 1.0;
        }

        if (!s.UseDamping)
        {
            s.UseDamping = true;
        }

        // The negated comparison also catches NaN, not just zero or negative values.
        if (!(s.Frequency > 0.0))
        {
            s.Frequency = 5.0;
        }

        // The change lives only in memory until SaveSettings writes it back.
        s.PassCount = 3;
    }

    /// <summary>
    /// Verilen ayar değerlerini conf/wavelet_matching_settings.json dosyasına yazar.
    /// Önce klasör oluşturulur.
    /// </summary>
    public static void SaveSettings(SeismicParameters s)
    {
        // The directory is created first so that WriteAllText does not fail on a fresh machine.
        string directoryName = Path.GetDirectoryName(SettingsPath);
        if (!string.IsNullOrWhiteSpace(directoryName))
        {
            Directory.CreateDirectory(directoryName);
        }

        JsonSerializerOptions jsonSerializerOptions = new JsonSerializerOptions
        {
            WriteIndented = true
        };
        string contents = System.Text.Json.JsonSerializer.Serialize(s, jsonSerializerOptions);
        File.WriteAllText(SettingsPath, contents);
    }

    internal static bool AreNearlyEqual(double d, double e)
    {
        // The tolerance is 1e-12 scaled by |e| but never below 1e-12: for e = 5.0 it is 5e-12, and
        // for e = 0.0001 it is 1e-12.
        return Math.Abs(d - e) <= 1E-12 * Math.Max(1.0, Math.Abs(e));
    }
}
