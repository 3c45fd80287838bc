/*
 * Lazily builds one output-table entry per material of the model, in ascending material index. The
 * indices come from the regions' material references, kept only if in range and deduplicated. Only
 * when none qualify are all materials listed. Each entry turns the material's conductivities,
 * source type and source text into report fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QuadeLin.Garnerex.Domain;
using QuadeLin.Garnerex.Hesap;
using QuadeLin.Garnerex.Kopru;

namespace QuadeLin.Garnerex.Rapor
{
    public static partial class GarnerexRaporOzetiKur
    {
        /// <summary>Girdiden çıktı çizelgesi üretir (kullanılan malzemeler numaraya göre sıralı; hiçbiri yoksa tümü).</summary>
        public static IEnumerable<GarnerexCiktiMalzeme> CiktiMalzemeleri(SizmaModeli proje)
        {
            // Out-of-range indices such as -1 or Malzemeler.Count are dropped; regions using 2, 0,
            // 2 give [0, 2].
            var idler = proje.Bolgeler.Select(b => b.MalzemeIndeksi).Where(m => m >= 0 && m < proje.Malzemeler.Count).Distinct()
                .OrderBy(m => m).ToList();
            if (idler.Count == 0)
                idler = Enumerable.Range(0, proje.Malzemeler.Count).ToList();
            foreach (var m in idler)
            {
                var z = proje.Malzemeler[m];
                // A Kaynak that starts with YapayIfareci (ordinal match) replaces the source-type
                // text with the fixed artificial wording and blanks the Kaynak column.
                bool yapay = !string.IsNullOrEmpty(z.Kaynak) && z.Kaynak.StartsWith(GarnerexRaporOzeti.YapayIfareci, StringComparison.Ordinal);
                var tur = z.EtkinKaynakTuru;
                // KxMs is null unless KGecerli is true. KyMs keeps its own value when it is
                // positive and not NaN, and otherwise falls back to the same value as KxMs.
                yield return new GarnerexCiktiMalzeme
                {
                    Ad = z.Ad,
                    KxMs = z.KGecerli ? z.KxMs : (double?)null,
                    KyMs = !double.IsNaN(z.KyMs) && z.KyMs > 0 ? z.KyMs : (z.KGecerli ? z.KxMs : (double?)null),
                    Durum = yapay ? "Yapay (boşluk suyu özkütlesi)"
                        : tur switch
                        {
                            KKaynakTuru.AraziDeneyi => "Arazide belirlendi",
                            KKaynakTuru.Laboratuvar => "Laboratuvarda belirlendi",
                            KKaynakTuru.Literatur => "Literatürden",
                            KKaynakTuru.Elle => "Elle girildi",
                            KKaynakTuru.GeriAnaliz => "Geriye dönük analiz",
                            _ => "Belirsiz"
                        },
                    Kaynak = yapay ? string.Empty : (z.Kaynak ?? string.Empty)
                };
            }
        }
    }
}
