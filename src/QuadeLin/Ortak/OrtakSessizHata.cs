using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace QuadeLin.Ortak
{
    /// <summary>
    /// Sessiz kalması kasıtlı olan dayanıklılık bloklarının (try/catch { }) merkezi günlüğü.
    /// Davranış değişmez: catch yine boş kalır, ortak sistem yine çökmez; ama her yutma iz bırakır.
    /// Aynı yer birkaç kez vurursa bir kez kaydedilir; günlük çok büyüyünce son yarısı kalır.
    /// </summary>
    public static class OrtakSessizHata
    {
        /// <summary>
        /// 256 KiB (262144 bytes). When the file is larger than this before a write, it is halved
        /// first and the new line is appended after that.
        /// </summary>
        private const long EnBuyukBayt = 256 * 1024;

        private static readonly object _kilit = new();
        private static readonly HashSet<string> _gorulen = new(StringComparer.Ordinal);
        private static readonly List<string> _kayitlar = new();

        /// <summary>Sınama / farklı dizin için günlük dosyası yolu. Boşsa varsayılan kullanılır.</summary>
        public static string? GunlukEzmesi { get; set; }

        public static string GunlukDosyasi
            => GunlukEzmesi ?? OrtakKullaniciKoku.Alt("tani.sessizhata.log");

        public static IReadOnlyList<string> Kayitlar
        {
            // This returns a copy, so callers can enumerate it while other threads keep recording.
            get { lock (_kilit) return _kayitlar.ToArray(); }
        }

        /// <summary>
        /// anahtar: yutmanın yapıldığı yeri tanımlayan metin. ne: olanın kısa açıklaması.
        /// Aynı anahtar ikinci kez gelirse kaydedilmez ve false döner.
        /// </summary>
        public static bool Kaydet(string anahtar, string ne, Exception? ex)
        {
            try
            {
                string satir;
                lock (_kilit)
                {
                    // Keys are compared ordinally, and null and empty keys share one slot. Each
                    // key is recorded only once until Sifirla runs.
                    if (!_gorulen.Add(anahtar ?? string.Empty)) return false;   // aynı yer tekrar tekrar gitmez
                    satir = $"{DateTime.Now:HH:mm:ss} {anahtar} – {ne}"
                            + (ex == null ? string.Empty : " – " + ex.GetType().Name + ": " + ex.Message);
                    _kayitlar.Add(satir);
                }
                // Trace failures are swallowed here on their own, so the file write below still
                // runs.
                try { Trace.WriteLine("[tani] " + satir); } catch { }       // IDE'de aksın
                GunlugeYaz(satir);
                return true;
            }
            catch { return false; }
        }

        /// <summary>
        /// This clears only the in-memory state, so keys seen earlier are recorded again. The log
        /// file is left as it is.
        /// </summary>
        public static void Sifirla() { lock (_kilit) { _gorulen.Clear(); _kayitlar.Clear(); } }

        private static void GunlugeYaz(string satir)
        {
            try
            {
                string dosya = GunlukDosyasi;
                string? klasor = Path.GetDirectoryName(dosya);
                if (!string.IsNullOrEmpty(klasor)) Directory.CreateDirectory(klasor);

                var bilgi = new FileInfo(dosya);
                if (bilgi.Exists && bilgi.Length > EnBuyukBayt)
                {
                    // En eski yarı atılır, son satırlar kalır.
                    var tum = File.ReadAllLines(dosya);
                    // This keeps the later lines. With 10 lines, Skip(5) keeps 5; with 11 lines,
                    // Skip(5) keeps 6.
                    File.WriteAllLines(dosya, tum.Skip(tum.Length / 2));
                }
                File.AppendAllText(dosya, satir + Environment.NewLine);
            }
            catch { /* günlük hiçbir zaman gerçek işi çökertmez */ }
        }
    }
}
