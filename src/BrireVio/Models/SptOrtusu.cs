using System;
using System.Collections.Generic;
using System.Linq;

namespace BrireVio.Models
{
    /// <summary>
    /// Bir tabakanın SPT örtüsü satırı.
    /// </summary>
    public sealed record SptOrtuSatiri(
        int No,
        string Ad,
        decimal Ust,
        decimal Alt,
        int KayitSayisi,
        bool KorelasyonIstiyor)
    {
        /// <summary>
        /// Korelasyon işaretli ama bu tabakada SPT kaydı YOK.
        /// </summary>
        public bool Acik => KorelasyonIstiyor && KayitSayisi == 0;
    }

    /// <summary>
    /// SPT'ye dayalı otomatik korelasyon isteyen tabakalarda SPT kaydı olup olmadığını
    /// denetleyen iş mantığı. Otomatik korelasyon işaretli olup SPT kaydı bulunmayan
    /// tabakalar raporlanır.
    /// </summary>
    public static class SptOrtusu
    {
        /// <summary>Tabakanın kota aralığına düşen SPT kaydı sayısı.</summary>
        public static int KayitSayisi(BoreholeData borehole, SoilLayer layer)
        {
            return borehole.SptRecords.Count(r => r.Elevation >= layer.TopElevation && r.Elevation < layer.BottomElevation);
        }

        /// <summary>Korelasyon yollarından HERHANGİ BİRİ işaretli mi.</summary>
        public static bool KorelasyonIstiyor(SoilLayer layer)
        {
            return layer.AutoFrictionAngle || layer.AutoUndrainedStrength || layer.AutoCohesion
                || layer.AutoElasticModulus || layer.AutoVolumetricCompressibility;
        }

        /// <summary>Sondajın tüm tabakaları, satır satır.</summary>
        public static IReadOnlyList<SptOrtuSatiri> Tara(BoreholeData borehole)
        {
            var satirlar = new List<SptOrtuSatiri>();
            var tabakalar = borehole.Layers.OrderBy(x => x.TopElevation).ToList();
            for (int i = 0; i < tabakalar.Count; i++)
            {
                var tabaka = tabakalar[i];
                string ad = string.IsNullOrWhiteSpace(tabaka.SoilCode)
                    ? (string.IsNullOrWhiteSpace(tabaka.Description) ? $"Tabaka {i + 1}" : tabaka.Description.Trim())
                    : tabaka.SoilCode.Trim();
                satirlar.Add(new SptOrtuSatiri(i + 1, ad, tabaka.TopElevation, tabaka.BottomElevation,
                    KayitSayisi(borehole, tabaka), KorelasyonIstiyor(tabaka)));
            }
            return satirlar;
        }

        /// <summary>SPT'si olmadığı HALDE korelasyon işaretli tabakalar.</summary>
        public static IReadOnlyList<SptOrtuSatiri> AcikTabakalar(BoreholeData borehole)
        {
            return Tara(borehole).Where(x => x.Acik).ToList();
        }

        /// <summary>
        /// Uyarı METNİ ya da boş. `SptNotPerformed` işaretli sondajda UYARILMAZ — SPT'nin
        /// yapılmadığı zaten belirtilmiştir.
        /// </summary>
        public static string Uyari(BoreholeData borehole)
        {
            if (borehole.SptNotPerformed) return string.Empty;
            var acik = AcikTabakalar(borehole);
            if (acik.Count == 0) return string.Empty;
            var satirlar = acik.Select(x => $"  • {x.No}. tabaka ({x.Ad})  {x.Ust:0.##} – {x.Alt:0.##} m").ToList();
            return $"{borehole.Name}: {acik.Count} tabakada SPT kaydı yok ama SPT'ye dayalı korelasyon işaretli.\r\n"
                + string.Join("\r\n", satirlar)
                + "\r\n\r\nBu tabakalarda φ, cu, c′, E ve mv korelasyonları UYGULANMADI; tabaka girdilerinde "
                + "ne varsa o kullanılıyor. Ya bu aralıklara SPT girin, ya parametreleri elle girip otomatik "
                + "korelasyon kutusunu kapatın.";
        }

        /// <summary>Tek satırlık özet.</summary>
        public static string KisaOzet(BoreholeData borehole)
        {
            if (borehole.SptNotPerformed) return "SPT yapılmadı";
            var acik = AcikTabakalar(borehole);
            return acik.Count == 0 ? "Korelasyon isteyen tüm tabakalarda SPT var" : $"{acik.Count} tabakada SPT yok — korelasyon uygulanmadı";
        }
    }
}
