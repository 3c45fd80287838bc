using System;
using System.Collections.Generic;
using System.Linq;

namespace BrireVio.Models
{
    /// <summary>
    /// Hazır rapor CÜMLESİNİN gömülü-liste kalıcılığı (v61). Görünür düğümler arasında
    /// göç atlanabildiği için görünmeyenlere dokunulmuyor (aksi hâlde v52 gibi asla silinmeyen kayıt oluşur).
    /// </summary>
    public static class RaporBolumSecimi
    {
        /// <summary>Kaydedilmiş tercih var mı? (kayıp kovasıyla da)</summary>
        public static bool KayitVar(IEnumerable<string>? secili, IEnumerable<string>? kaldirilan)
            => (secili != null && secili.Any()) || (kaldirilan != null && kaldirilan.Any());

        /// <summary>
        /// İlk-görünüm kuralı: kaldırılanlarda DEĞİLSE ilk görünüşünde varsayılan seçili tuvaller
        /// listeye yazılır (v52 hatası: eklenen hazır cümle ağaçta seçili gelip isaretlenmeyince auto-deselect sessizce kaldırıyordu).
        /// ESKİ koşulun (secili==null olunca hiç eklememek) terside'i — v60 regresyon düzeltmesi.
        /// </summary>
        public static bool IlkTik(string id, IEnumerable<string>? secili, IEnumerable<string>? kaldirilan)
            => !Icerir(kaldirilan, id);

        /// <summary>
        /// Kaydedilecek liste çifti. <paramref name="dugumler"/>: Id, eklenecek-tik-ağacda-varsayılan-onayı,
        /// ŞU ANKİ oturumdaki tik. Görünür + işaretli + çözülebilen Id -> Secili; görünür ama işaretsiz -> Kaldirilan.
        /// Görünmeyen Id ile KAYIP KOVASI (<paramref name="oncekiKaldirilan"/>) AYNEN korunur: bölüm taşınınca
        /// cümle listelerinden silinmez, taşındığı bölüme uyulunca geri gelir. Sıralı, tekil (OrdinalIgnoreCase).
        /// </summary>
        public static (List<string> Secili, List<string> Kaldirilan) Kaydet(
            IEnumerable<(string Id, bool IleriDuzey, bool TikActik)> dugumler, IEnumerable<string>? oncekiKaldirilan)
        {
            var secili = new List<string>();
            var kaldirilan = new List<string>();
            var gorulen = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            foreach (var d in dugumler)
            {
                // Only IleriDuzey nodes count, and the first occurrence of an ID wins, compared
                // case-insensitively. Other nodes go into neither list, so their earlier removed
                // state is carried over below.
                if (string.IsNullOrWhiteSpace(d.Id) || !d.IleriDuzey || !gorulen.Add(d.Id)) continue;
                if (d.TikActik) secili.Add(d.Id); else kaldirilan.Add(d.Id);
            }
            // Removed IDs not seen in this session are kept so they come back when their section
            // is shown again. IDs seen now take their current tick instead, so a re-ticked ID
            // moves from removed to selected.
            foreach (var id in oncekiKaldirilan ?? Enumerable.Empty<string>())
                if (!string.IsNullOrWhiteSpace(id) && !gorulen.Contains(id) && !Icerir(kaldirilan, id))
                    kaldirilan.Add(id);
            return (secili, kaldirilan);
        }

        /// <summary>
        /// A null list counts as empty, and matching ignores case.
        /// </summary>
        private static bool Icerir(IEnumerable<string>? liste, string id)
            => liste != null && liste.Contains(id, StringComparer.OrdinalIgnoreCase);
    }
}
