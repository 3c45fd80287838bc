/*
 * Works out a per-user root folder for the program's data, and provides subfolder paths, temp-file
 * helpers and a one-time copy from two legacy folders. A non-blank Ezme is returned as the root
 * directly. Otherwise Coz tries the local application data folder and then the system temp folder,
 * and keeps the first one where a probe file can be written. The chosen root is cached under
 * _kilit until a setter or Sifirla clears it. Every path property and temp helper reads Kok on
 * each call. EskiKoklerdenTasi copies files into the root without overwriting anything, then
 * writes a marker in conf so that later calls return early.
 */
namespace QuadeLin.Ortak;

public static class OrtakKullaniciKoku
{
    public const string KlasorAdi = "GeoteknikPro Studio";
    public const string EskiKlasorAdi = "BridaLin";
    public const string TasimaIsareti = ".eski_kokten_tasindi";

    /// <summary>
    /// These are the same four subfolder names that Ayarlar, Sablonlar, Temp and Onbellek append to
    /// the root.
    /// </summary>
    public static readonly string[] AltKlasorAdlari = { "conf", "Templates", "temp", "cache" };

    private static readonly object _kilit = new();
    private static string? _onbellek;
    /// <summary>
    /// This holds the index of the candidate Coz settled on: 0 is local app data, 1 is temp, and 2
    /// means none was writable. It is only meaningful after _onbellek has been filled.
    /// </summary>
    private static int _secilenAday;

    /// <summary>
    /// Setting the override or any provider clears the cached root, so the next read resolves again
    /// with the new inputs.
    /// </summary>
    public static string? Ezme { get => _ezme; set { lock (_kilit) { _ezme = value; _onbellek = null; } } }

    /// <summary>
    /// This provider feeds only EskiBelgelerKoku and is not used when resolving the root, though
    /// setting it still clears the cache.
    /// </summary>
    public static Func<string?>? BelgelerSaglayici { get => _belgeler; set { lock (_kilit) { _belgeler = value; _onbellek = null; } } }

    public static Func<string?>? YerelVeriSaglayici { get => _yerelVeri; set { lock (_kilit) { _yerelVeri = value; _onbellek = null; } } }

    public static Func<string?>? GeciciSaglayici { get => _gecici; set { lock (_kilit) { _gecici = value; _onbellek = null; } } }

    /// <summary>
    /// Forces Coz to run again on the next read of Kok or YedekKullaniliyor, for example after
    /// folder permissions have changed.
    /// </summary>
    public static void Sifirla() { lock (_kilit) _onbellek = null; }

    public static string Kok
    {
        get
        {
            lock (_kilit)
            {
                // The override wins without a writability probe, and it leaves _onbellek and
                // _secilenAday untouched.
                if (!string.IsNullOrWhiteSpace(_ezme)) return _ezme!;
                // Resolution happens inside the lock, so concurrent first reads probe the disk
                // only once.
                if (_onbellek == null) Coz();
                return _onbellek!;
            }
        }
    }

    public static string Ayarlar => Path.Combine(Kok, "conf");
    public static string Conf => Ayarlar;
    public static string Sablonlar => Path.Combine(Kok, "Templates");
    public static string Temp => Path.Combine(Kok, "temp");
    public static string Onbellek => Path.Combine(Kok, "cache");

    /// <summary>
    /// For example, Alt("conf", "a.json") gives Path.Combine(Kok, "conf", "a.json"). The root
    /// always goes first in the array.
    /// </summary>
    public static string Alt(params string[] parcalar)
    {
        var tum = new string[parcalar.Length + 1];
        tum[0] = Kok;
        Array.Copy(parcalar, 0, tum, 1, parcalar.Length);
        return Path.Combine(tum);
    }

    /// <summary>
    /// Returns how many of the five folders (the root plus four subfolders) exist or were created.
    /// Failures are swallowed, so a result of 5 means all of them succeeded.
    /// </summary>
    public static int AltKlasorleriKur()
    {
        int ok = 0;
        foreach (string yol in new[] { Kok, Ayarlar, Sablonlar, Temp, Onbellek })
        {
            try { Directory.CreateDirectory(yol); ok++; } catch { }
        }
        return ok;
    }

    /// <summary>
    /// GeciciDosya("rapor", "pdf") gives &lt;Temp&gt;/rapor_&lt;32 hex&gt;.pdf. Both "pdf" and
    /// ".pdf" produce a single dot, and a blank prefix becomes "gecici". If Temp cannot be created,
    /// the system temp folder is used instead. Only a path is returned; no file is created.
    /// </summary>
    public static string GeciciDosya(string onek, string uzanti)
    {
        string klasor = Temp;
        try { Directory.CreateDirectory(klasor); }
        catch { try { klasor = Path.GetTempPath(); } catch { } }
        string sonek = string.IsNullOrEmpty(uzanti) ? "" : uzanti.StartsWith('.') ? uzanti : "." + uzanti;
        return Path.Combine(klasor,
            (string.IsNullOrWhiteSpace(onek) ? "gecici" : onek)
            + "_" + Guid.NewGuid().ToString("N") + sonek);
    }

    public static string GeciciKlasor(string onek)
    {
        string yol = Path.Combine(Temp,
            (string.IsNullOrWhiteSpace(onek) ? "gecici" : onek)
            + "_" + Guid.NewGuid().ToString("N"));
        // Unlike GeciciDosya, this creates the folder. On failure it retries under the system temp
        // folder with the same leaf name, and if that also fails the returned path may not exist.
        try { Directory.CreateDirectory(yol); }
        catch
        {
            try
            {
                yol = Path.Combine(Path.GetTempPath(), Path.GetFileName(yol));
                Directory.CreateDirectory(yol);
            }
            catch { }
        }
        return yol;
    }

    /// <summary>
    /// Deletes a file, or a whole folder recursively. Errors are swallowed, so the caller cannot
    /// tell whether the removal succeeded.
    /// </summary>
    public static void GeciciSil(string? yol)
    {
        if (string.IsNullOrWhiteSpace(yol)) return;
        try
        {
            if (File.Exists(yol)) File.Delete(yol);
            else if (Directory.Exists(yol)) Directory.Delete(yol, true);
        }
        catch { }
    }

    public static bool YedekKullaniliyor
    {
        get
        {
            lock (_kilit)
            {
                if (!string.IsNullOrWhiteSpace(_ezme)) return false;
                if (_onbellek == null) Coz();
                // Returns true when the local app data candidate was not the one chosen, meaning
                // temp was used or nothing was writable.
                return _secilenAday != 0;
            }
        }
    }

    public static string? Sorun
    {
        get
        {
            if (!YedekKullaniliyor) return null;
            string koku; int aday;
            // The values are re-read under the lock because YedekKullaniliyor has already released
            // it.
            lock (_kilit) { aday = _secilenAday; koku = _onbellek!; }
            bool en = OrtakDil.IngilizceMi;
            // Index 2 means nothing was writable and the root is the last path tried. Index 1
            // means temp was writable but app data was not, which leads to the permissions
            // message.
            if (aday >= 2) return (en ? "Temporary folder was used (for a read-only disk): "
                                      : "Geçici klasör kullanıldı (salt-okunur disk): ") + koku;
            return en
                ? "Your normal application data folder could not be written; your settings/reports are kept here instead: " + koku + ". Check that folder's permissions."
                : "Normal uygulama verisi klasörü yazılamadı; ayarlarınız/raporlarınız şuraya alındı: " + koku + ". Bu klasörün izinlerini kontrol edin.";
        }
    }

    /// <summary>
    /// Candidates are evaluated lazily and in order. A provider that throws or returns blank is
    /// skipped. If local app data fails the probe but temp passes, _onbellek becomes
    /// &lt;temp&gt;/GeoteknikPro Studio and _secilenAday becomes 1.
    /// </summary>
    private static void Coz()
    {
        Func<string?>[] adaylar =
        {
            () => _yerelVeri != null ? _yerelVeri() : Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
            () => _gecici != null ? _gecici() : Path.GetTempPath(),
        };

        string? son = null;
        for (int i = 0; i < adaylar.Length; i++)
        {
            string? koken;
            try { koken = adaylar[i](); } catch { koken = null; }
            if (string.IsNullOrWhiteSpace(koken)) continue;
            string yol;
            try { yol = Path.Combine(koken!, KlasorAdi); }
            catch { continue; }
            // This remembers the last well-formed path, so the root still points somewhere even
            // when no candidate is writable.
            son = yol;
            if (YazilabilirMi(yol)) { _onbellek = yol; _secilenAday = i; return; }
        }
        _secilenAday = 2;
        // SonCare is used only when neither candidate produced a path at all.
        _onbellek = son ?? SonCare();
    }

    private static string SonCare()
    {
        // If the temp path cannot be obtained, the bare folder name is returned, which is a
        // relative path.
        try { return Path.Combine(Path.GetTempPath(), KlasorAdi); }
        catch { return KlasorAdi; }
    }

    private static string? _ezme;
    private static Func<string?>? _belgeler;
    private static Func<string?>? _yerelVeri;
    private static Func<string?>? _gecici;

    /// <summary>
    /// Gives the legacy root under Documents (or under the provider's folder when one is set), or
    /// null if that folder is unavailable. It does not check that the folder exists.
    /// </summary>
    public static string? EskiBelgelerKoku
    {
        get
        {
            try
            {
                string? belgeler = _belgeler != null ? _belgeler() :
                    Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
                return string.IsNullOrWhiteSpace(belgeler) ? null : Path.Combine(belgeler, EskiKlasorAdi);
            }
            catch { return null; }
        }
    }

    public static string? EskiYerelKoku
    {
        get
        {
            try
            {
                string? yerel = _yerelVeri != null ? _yerelVeri() :
                    Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                return string.IsNullOrWhiteSpace(yerel) ? null : Path.Combine(yerel, EskiKlasorAdi);
            }
            catch { return null; }
        }
    }

    /// <summary>
    /// Yapildi is true only if at least one file was copied. Hedef is null only when
    /// EskiKoklerdenTasi failed outright.
    /// </summary>
    public sealed class TasimaSonucu
    {
        public bool Yapildi { get; init; }
        public int DosyaSayisi { get; init; }
        public string? Kaynak { get; init; }
        public string? Hedef { get; init; }
    }

    public static TasimaSonucu EskiKoklerdenTasi()
    {
        try
        {
            string kok = Kok;
            string isaret = Path.Combine(Ayarlar, TasimaIsareti);
            // A marker in conf means the copy has already run, so the method returns without
            // copying anything.
            if (File.Exists(isaret)) return new TasimaSonucu { Yapildi = false, Hedef = kok };

            int toplam = 0;
            string? kaynakBulunan = null;
            // Both legacy roots are tried. Because copies skip existing targets, files from the
            // Documents root take precedence. Kaynak records only the first root that contributed
            // a file.
            foreach (string? eskiKok in new[] { EskiBelgelerKoku, EskiYerelKoku })
            {
                if (string.IsNullOrWhiteSpace(eskiKok)) continue;
                string eskiTam;
                string hedefTam;
                try
                {
                    eskiTam = Path.GetFullPath(eskiKok);
                    hedefTam = Path.GetFullPath(kok);
                }
                catch { continue; }
                // A legacy root that resolves to the current root, compared case-insensitively, is
                // skipped.
                if (string.Equals(eskiTam, hedefTam, StringComparison.OrdinalIgnoreCase)) continue;
                if (!Directory.Exists(eskiTam)) continue;

                int kopya = EskiKoktenKopyala(eskiTam, hedefTam);
                if (kopya > 0)
                {
                    toplam += kopya;
                    kaynakBulunan ??= eskiTam;
                }
            }

            try
            {
                Directory.CreateDirectory(Ayarlar);
                File.WriteAllText(isaret, DateTime.Now.ToString("o"));
            }
            catch { }

            return new TasimaSonucu
            {
                Yapildi = toplam > 0,
                DosyaSayisi = toplam,
                Kaynak = kaynakBulunan,
                Hedef = kok
            };
        }
        catch { return new TasimaSonucu { Yapildi = false }; }
    }

    /// <summary>
    /// Skips the cache and temp subfolders and merges an old Sablonlar folder into conf. Top-level
    /// files go directly into the new root. Returns the number of files copied.
    /// </summary>
    public static int EskiKoktenKopyala(string eskiKok, string yeniKok)
    {
        int say = 0;
        try
        {
            foreach (string altKlasor in Directory.GetDirectories(eskiKok))
            {
                string ad = Path.GetFileName(altKlasor);
                if (ad.Equals("cache", StringComparison.OrdinalIgnoreCase)
                    || ad.Equals("temp", StringComparison.OrdinalIgnoreCase)) continue;
                string hedefAd = ad.Equals("Sablonlar", StringComparison.OrdinalIgnoreCase) ? "conf" : ad;
                say += KlasoruKopyalaEzmeden(altKlasor, Path.Combine(yeniKok, hedefAd));
            }
            foreach (string dosya in Directory.GetFiles(eskiKok))
            {
                string hedef = Path.Combine(yeniKok, Path.GetFileName(dosya));
                if (File.Exists(hedef)) continue;
                try { Directory.CreateDirectory(yeniKok); File.Copy(dosya, hedef, overwrite: false); say++; }
                catch { }
            }
        }
        catch { }
        return say;
    }

    /// <summary>
    /// Copies recursively and skips .yaz_ probe files left behind by YazilabilirMi as well as any
    /// target that already exists. A file that fails to copy is simply not counted.
    /// </summary>
    private static int KlasoruKopyalaEzmeden(string kaynak, string hedef)
    {
        int say = 0;
        try
        {
            Directory.CreateDirectory(hedef);
            foreach (string dosya in Directory.GetFiles(kaynak))
            {
                string ad = Path.GetFileName(dosya);
                if (ad.StartsWith(".yaz_", StringComparison.Ordinal)) continue;
                string d = Path.Combine(hedef, ad);
                if (File.Exists(d)) continue;
                try { File.Copy(dosya, d, overwrite: false); say++; } catch { }
            }
            foreach (string altKlasor in Directory.GetDirectories(kaynak))
                say += KlasoruKopyalaEzmeden(altKlasor, Path.Combine(hedef, Path.GetFileName(altKlasor)));
        }
        catch { }
        return say;
    }

    /// <summary>
    /// Returns null for a null result or one where nothing was copied. The language is chosen by
    /// OrtakDil.IngilizceMi.
    /// </summary>
    public static string? TasimaMesaji(TasimaSonucu s)
    {
        if (s == null || !s.Yapildi) return null;
        return OrtakDil.IngilizceMi
            ? $"Your settings/templates were copied automatically from the old folder ({s.Kaynak}) to the new, standard location ({s.Hedef}); {s.DosyaSayisi} file(s) (files already existing at the destination were NOT overwritten). The old folder was left untouched."
            : $"Eski klasörden ({s.Kaynak}) ayarlarınız/şablonlarınız yeni, standart konuma ({s.Hedef}) {s.DosyaSayisi} dosya otomatik kopyalandı (hedefte zaten olan dosyalar ezilmedi). Eski klasör ellenmedi.";
    }

    /// <summary>
    /// Returns the first non-blank candidate that already exists or can be created, or null if none
    /// can.
    /// </summary>
    public static string? IlkKurulabilen(params string?[] adaylar)
    {
        foreach (string? a in adaylar)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(a)) continue;
                Directory.CreateDirectory(a);
                return a;
            }
            catch { }
        }
        return null;
    }

    /// <summary>
    /// Copies a single file only when the new path is missing and the old one exists. The old file
    /// is kept. Any failure returns false.
    /// </summary>
    public static bool EskidenTasi(string? yeniYol, string? eskiYol)
    {
        try
        {
            if (string.IsNullOrWhiteSpace(yeniYol) || string.IsNullOrWhiteSpace(eskiYol)) return false;
            if (string.Equals(Path.GetFullPath(yeniYol), Path.GetFullPath(eskiYol), StringComparison.OrdinalIgnoreCase)) return false;
            if (File.Exists(yeniYol)) return false;
            if (!File.Exists(eskiYol)) return false;
            string? klasor = Path.GetDirectoryName(yeniYol);
            if (!string.IsNullOrEmpty(klasor)) Directory.CreateDirectory(klasor);
            File.Copy(eskiYol, yeniYol, overwrite: false);
            return true;
        }
        catch { return false; }
    }

    /// <summary>
    /// Creates the folder, then writes and deletes an empty .yaz_ probe file. A probe left behind
    /// when the delete fails is skipped by KlasoruKopyalaEzmeden.
    /// </summary>
    public static bool YazilabilirMi(string klasor)
    {
        try
        {
            if (string.IsNullOrWhiteSpace(klasor)) return false;
            Directory.CreateDirectory(klasor);
            string deneme = Path.Combine(klasor, ".yaz_" + Guid.NewGuid().ToString("N"));
            File.WriteAllText(deneme, "");
            try { File.Delete(deneme); } catch { }
            return true;
        }
        catch { return false; }
    }
}
