using System;
using System.Collections.Generic;
using System.Linq;

namespace BrireVio.Models
{
    /// <summary>
    /// Toplu raporun mevzuat gereği ZORUNLU maddeleri/alt alt başlıkları. Bunlar hangi formülle
    /// hesaplanırsa hesaplansın HER ZAMAN yazılır: tick kutusu PDF dışında seçilen projenin
    /// Bölüm 1-11 ağacında görünsün/işaretlensin/işaretten çıksın KALDIRMAZ; kalıcı listeye de
    /// YAZILMAZ (ağaçtan açıldığında o zorunlu düğüm de normal bir madde gibi görünür / kalkar).
    /// </summary>
    public static class SecmeliRaporZorunlu
    {
        /// <summary>Zorunlu bölüm kimlikleri.</summary>
        public static readonly string[] Idler = new[] { "1.1", "1.2", "4.1", "8.1", "8.2", "9.2", "9.3", "9.4" };

        /// <summary>
        /// A null ID is never mandatory, and matching ignores case.
        /// </summary>
        public static bool Zorunlu(string? id)
            => id != null && Idler.Contains(id, StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Seçim listesine ZORUNLULARI (yoksa) sona ekler. Raporlanacak bir
        /// şey YOKSA (boş seçim = ileri düzey kapalı) hiç EKLENMEZ — yoksa o dosya yanlışlıkla
        /// "ileri düzey" sayılır. Sırayı KORUR; zorunlu olanlar sonda eklenir.
        /// </summary>
        public static List<string> Zorla(IEnumerable<string>? secili)
        {
            var s = (secili ?? Enumerable.Empty<string>()).ToList();
            if (s.Count == 0) return s;
            // The mandatory IDs are appended in Idler order. For example, ["3.1", "1.2"] becomes
            // ["3.1", "1.2", "1.1", "4.1", "8.1", "8.2", "9.2", "9.3", "9.4"].
            foreach (var id in Idler)
                if (!s.Contains(id, StringComparer.OrdinalIgnoreCase)) s.Add(id);
            return s;
        }

        /// <summary>UI uyarı/sayfa atlama için: zorunlu ama seçimde olmayan kutular.</summary>
        public static List<string> Eksikler(IEnumerable<string>? secili)
        {
            var liste = (secili ?? Enumerable.Empty<string>()).ToList();
            // An empty selection reports nothing missing, which matches Zorla leaving it empty.
            if (liste.Count == 0) return new List<string>();
            return Idler.Where(id => !liste.Contains(id, StringComparer.OrdinalIgnoreCase)).ToList();
        }
    }
}
