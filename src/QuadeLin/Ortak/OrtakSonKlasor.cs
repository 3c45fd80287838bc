using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace QuadeLin.Ortak
{
    /// <summary>
    /// Son açılan/kaydedilen klasörleri hesaptan bağımsız ve merkezi olarak hatırlar.
    /// Her satır bir anahtar ile bir klasörü sekmeyle ayırarak tutar; dosya kullanıcı ayarları klasöründedir.
    /// </summary>
    public static class OrtakSonKlasor
    {
        public const string DosyaAdi = "SonKayitKlasorleri.txt";

        /// <summary>Yalnızca sınama / farklı dizin için. Üretimde boş bırakılır.</summary>
        public static string? DosyaEzmesi { get; set; }

        private static string Dosya
            => DosyaEzmesi
               ?? Path.Combine(OrtakKullaniciKoku.Ayarlar, DosyaAdi);

        /// <summary>Hatırlanan klasör varsa yolu döner; yok veya silinmiş ise null.</summary>
        public static string? Oku(string anahtar)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(anahtar) || !File.Exists(Dosya)) return null;
                foreach (var satir in File.ReadAllLines(Dosya))
                {
                    int t = satir.IndexOf('\t');
                    // Lines without a tab, or with an empty key, are skipped.
                    if (t <= 0) continue;
                    // The first matching line decides the result. Yaz keeps one line per key,
                    // appended at the end.
                    if (satir[..t] != anahtar) continue;
                    var klasor = satir[(t + 1)..];
                    // If the stored folder no longer exists, this returns null without looking at
                    // later lines.
                    return Directory.Exists(klasor) ? klasor : null;
                }
            }
            catch { /* merkezi dosya bozuk/okunamaz: sessizce atla */ }
            return null;
        }

        /// <summary>Hatırlanan klasör; yoksa boş metin.</summary>
        public static string OkuVeyaBos(string anahtar) => Oku(anahtar) ?? string.Empty;

        /// <summary>Dosya verildiyse onun bulunduğu klasör kaydedilir.</summary>
        public static void Yaz(string anahtar, string klasorVeyaDosya)
        {
            if (string.IsNullOrWhiteSpace(anahtar) || string.IsNullOrWhiteSpace(klasorVeyaDosya)) return;
            try
            {
                // A path that is not an existing folder is treated as a file path and its parent
                // is taken, even if the file does not exist.
                string? klasor = Directory.Exists(klasorVeyaDosya)
                    ? klasorVeyaDosya
                    : Path.GetDirectoryName(klasorVeyaDosya);
                if (string.IsNullOrWhiteSpace(klasor)) return;

                var hedef = Dosya;
                Directory.CreateDirectory(Path.GetDirectoryName(hedef)!);

                var satirlar = File.Exists(hedef)
                    ? File.ReadAllLines(hedef).Where(s => !s.StartsWith(anahtar + "\t", StringComparison.Ordinal)).ToList()
                    : new List<string>();
                satirlar.Add($"{anahtar}\t{klasor}");
                File.WriteAllLines(hedef, satirlar);
            }
            catch { /* hatırlama başarısızsa akış çökmesin */ }
        }
    }
}
