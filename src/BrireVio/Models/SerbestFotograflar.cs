using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace BrireVio.Models
{
    /// <summary>Kullanıcının bölüm/alt-bölüm ağacında serbest eklediği fotoğraf (bir satır = bir fotoğraf, sırayla numaralanır).</summary>
    public sealed class SerbestFotograf
    {
        /// <summary>Bölüm içindeki sıra; eşitlikte dosya yoluna göre sıralanır.</summary>
        public int Sira { get; set; }

        /// <summary>Fotoğrafın girileceği bölüm ağaç kimliği (ör. "3.1.1", "9.4"). Boşsa rapora GİRMEZ.</summary>
        public string BolumId { get; set; } = string.Empty;

        public string DosyaYolu { get; set; } = string.Empty;

        /// <summary>Altyazı; boşsa dosya adı kullanılır.</summary>
        public string Aciklama { get; set; } = string.Empty;

        /// <summary>Satırın sığ kopyası.</summary>
        public SerbestFotograf Kopyala() => (SerbestFotograf)MemberwiseClone();
    }

    /// <summary>Düzenlenmiş, etiketlenmiş ve bölüm başına sınırlanmış serbest fotoğraf.</summary>
    public sealed record YerlesikFotograf(
        string BolumId, int BolumIcindekiSira, string Numara, string DosyaYolu, string Aciklama);

    /// <summary>Serbest fotoğrafların rapordaki düzeni, gömme anahtarları ve uyarıları.</summary>
    public static class SerbestFotograflar
    {
        /// <summary>
        /// The number after this prefix is the FreePhotos list index. Removing or reordering rows
        /// shifts which row an embedded image is restored into.
        /// </summary>
        public const string AnahtarOnEki = "serbest:";

        /// <summary>Gömülü fotoğraflar tek proje kaydında tutulur; bir bölümde en çok 50 görsel → dosya şişmez.</summary>
        public const int BolumBasinaEnCok = 50;

        /// <summary>
        /// Raporda/dışa aktarmada basılacak SIRALI düzen: BÖLÜM DOTNUMARASINA göre,
        /// aynı bölümde kullanıcının sırasına göre. Geçersiz (boş bölüm/dosya) girdiler
        /// ATLANIR; bir bölümde <see cref="BolumBasinaEnCok"/> sınırı uygulanır.
        /// </summary>
        public static List<YerlesikFotograf> Duzen(ProjectData? proje)
        {
            var sonuc = new List<YerlesikFotograf>();
            var kaynak = proje?.Report?.Attachments?.FreePhotos;
            if (kaynak == null || kaynak.Count == 0) return sonuc;
            // IDs are grouped trimmed and case-insensitively, so " 9.4" and "9.4" share a group.
            // Groups are sorted numerically, so "2" comes before "10".
            foreach (var grup in kaynak.Where(Gecerli).GroupBy(x => x.BolumId.Trim(), StringComparer.OrdinalIgnoreCase)
                                       .OrderBy(g => g.Key, BolumKarsilastirici.Ortak))
            {
                // The cap is applied after sorting, so the rows dropped are those with the highest
                // Sira.
                var satirlar = grup.OrderBy(x => x.Sira).ThenBy(x => x.DosyaYolu, StringComparer.OrdinalIgnoreCase)
                                   .Take(BolumBasinaEnCok).ToList();
                for (int i = 0; i < satirlar.Count; i++)
                {
                    var f = satirlar[i];
                    // Numbering restarts in each section, and the label is 1-based while
                    // BolumIcindekiSira is 0-based. The third photo in "9.4" is "Foto 9.4-3" with
                    // index 2.
                    sonuc.Add(new YerlesikFotograf(grup.Key, i, "Foto " + grup.Key + "-" + (i + 1).ToString(CultureInfo.InvariantCulture),
                                                   f.DosyaYolu.Trim(), Altyazi(f)));
                }
            }
            return sonuc;
        }

        /// <summary>Bu bölüme ait düzenlenmiş fotoğraflar.</summary>
        public static List<YerlesikFotograf> Bolumun(ProjectData? proje, string? bolumId)
            => string.IsNullOrWhiteSpace(bolumId) ? new List<YerlesikFotograf>()
                : Duzen(proje).Where(x => string.Equals(x.BolumId, bolumId!.Trim(), StringComparison.OrdinalIgnoreCase)).ToList();

        public static bool Gecerli(SerbestFotograf? f)
            => f != null && !string.IsNullOrWhiteSpace(f.BolumId) && !string.IsNullOrWhiteSpace(f.DosyaYolu);

        public static string Altyazi(SerbestFotograf f)
        {
            if (!string.IsNullOrWhiteSpace(f.Aciklama)) return f.Aciklama.Trim();
            // Backslashes are normalised so both separator styles yield the file name, e.g.
            // "C:\a\b.jpg" gives "b.jpg".
            string yol = f.DosyaYolu.Replace('\\', '/');
            int ayirac = yol.LastIndexOf('/');
            // With no separator, or a trailing one, the whole normalised path is returned.
            if (ayirac < 0 || ayirac >= yol.Length - 1) return yol;
            return yol.Substring(ayirac + 1);
        }

        /// <summary>Gömme anahtarı: "serbest:" + FreePhotos listesindeki indeks.</summary>
        public static string Anahtar(int sira) => AnahtarOnEki + sira.ToString(CultureInfo.InvariantCulture);

        public static bool AnahtarCoz(string? anahtar, out int sira)
        {
            sira = -1;
            if (string.IsNullOrWhiteSpace(anahtar)) return false;
            if (!anahtar.StartsWith(AnahtarOnEki, StringComparison.Ordinal)) return false;
            // A negative index such as "serbest:-1" is rejected. When this returns false, sira
            // must not be used.
            return int.TryParse(anahtar.AsSpan(AnahtarOnEki.Length), NumberStyles.Integer, CultureInfo.InvariantCulture, out sira) && sira >= 0;
        }

        /// <summary>
        /// Düzen için uyarı satırları: bölüm/dosya boş girdi (rapora girmez), bölüm başına <see cref="BolumBasinaEnCok"/> aşımı.
        /// </summary>
        public static List<string> Uyarilar(ProjectData? proje)
        {
            var uyarilar = new List<string>();
            var kaynak = proje?.Report?.Attachments?.FreePhotos;
            if (kaynak == null || kaynak.Count == 0) return uyarilar;
            // Satır BÖLÜMSÜZ veya DOSYASIZ ise yerleştirilmiyor.
            int bolumsuz = kaynak.Count(x => x != null && string.IsNullOrWhiteSpace(x.BolumId));
            if (bolumsuz > 0)
                uyarilar.Add(QuadeLin.Ortak.OrtakDil.K("{0} fotoğrafın BÖLÜMÜ seçilmemiş; bunlar rapora GİRMEZ.", bolumsuz));
            // Rows without a section are excluded here, so a row missing both a section and a file
            // is counted only once.
            int dosyasiz = kaynak.Count(x => x != null && !string.IsNullOrWhiteSpace(x.BolumId) && string.IsNullOrWhiteSpace(x.DosyaYolu));
            if (dosyasiz > 0)
                uyarilar.Add(QuadeLin.Ortak.OrtakDil.K("{0} satırda dosya seçilmemiş; bunlar rapora GİRMEZ.", dosyasiz));
            // This is the same grouping as Duzen, so the warning matches exactly the sections
            // Duzen truncates.
            foreach (var g in kaynak.Where(Gecerli).GroupBy(x => x.BolumId.Trim(), StringComparer.OrdinalIgnoreCase)
                                    .Where(g => g.Count() > BolumBasinaEnCok))
            {
                uyarilar.Add(QuadeLin.Ortak.OrtakDil.K("'{0}' bölümünde {1} fotoğraf var; yalnız ilk {2} tanesi rapora girer.", g.Key, g.Count(), BolumBasinaEnCok));
            }
            return uyarilar;
        }
    }

    /// <summary>
    /// "2" &lt; "10" hiyerarşik karşılaştırma: bölüm DOTNUMARASINA göre sıralar (ordinal
    /// sıralamada "10"&lt;"2" olur).
    /// </summary>
    public sealed class BolumKarsilastirici : IComparer<string>
    {
        public int Compare(string? a, string? b)
        {
            var pa = Parcala(a);
            var pb = Parcala(b);
            for (int i = 0; i < Math.Max(pa.Count, pb.Count); i++)
            {
                // A missing segment counts as -1, so a parent sorts before its children: "9" <
                // "9.1".
                int va = i < pa.Count ? pa[i] : -1, vb = i < pb.Count ? pb[i] : -1;
                if (va != vb) return va.CompareTo(vb);
            }
            // Numerically equal IDs such as "9.01" and "9.1" fall back to a case-insensitive
            // ordinal comparison, which keeps the order deterministic.
            return string.Compare(a, b, StringComparison.OrdinalIgnoreCase);
        }

        private static List<int> Parcala(string? s)
        {
            var d = new List<int>();
            if (string.IsNullOrWhiteSpace(s)) return d;
            foreach (var p in s.Split('.', StringSplitOptions.RemoveEmptyEntries))
                d.Add(int.TryParse(p.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out int n) ? n : int.MaxValue);
            return d;
        }

        public static readonly BolumKarsilastirici Ortak = new BolumKarsilastirici();
    }
}
