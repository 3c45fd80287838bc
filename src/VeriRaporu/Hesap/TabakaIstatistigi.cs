/*
 * Collects the laboratory results and SPT blow counts that fall within one log layer of a
 * borehole, then reduces each parameter to its count, minimum, maximum and mean. A sample is
 * placed in the layer by its middle depth, and its lab rows are found by a case-insensitive
 * identity match. SPT tests are placed by their depth plus 0.225, and refusals are skipped. The
 * output lists SPT first, then the fixed lab parameters, then triaxial parameters grouped by type
 * code, then the rest. Any parameter with no values is left out.
 */
using VeriRaporu.Model;

namespace VeriRaporu.Hesap;

/// <summary>Bir tabakaya düşen numunelerin laboratuvar sonuçlarından ve SPT darbe
/// sayılarından parametre başına özet istatistik üretir. Saf hesaptır.</summary>
public static class TabakaIstatistigi
{
    /// <summary>Orta derinliği tabakaya düşen numunelerin deney sonuçlarını ve refü
    /// olmayan SPT'leri özetler; "tabakaya düşme" tanımı <see
    /// cref="Sondaj.TabakadaMi"/>'ye devredilmiştir. Değeri olmayan parametre atlanır.</summary>
    public static IReadOnlyList<Istatistik> Hesapla(
        Sondaj s, LogTabakasi t, IReadOnlyList<LabSonucu> lab)
    {
        // Tabakaya düşen numunelerin deney sonuçları
        var hedef = new List<LabSonucu>();
        // A sample counts only if its midpoint is in the layer. For example, a sample from 3.0 to
        // 3.5 m is tested at 3.25 m.
        foreach (var n in s.Numuneler)
            if (s.TabakadaMi(t, (n.UstM + n.AltM) / 2))
            {
                var kimlik = n.Kimlik(s);
                // Every lab row with a matching identity is added. If a sample has several rows,
                // each one contributes its values.
                foreach (var l in lab)
                    if (string.Equals(l.NumuneKimligi, kimlik, StringComparison.OrdinalIgnoreCase))
                        hedef.Add(l);
            }

        // SPT: refü olanlar hariç
        var sptler = new List<double>();
        // A test recorded at 6.0 m is checked against the layer at 6.225 m.
        foreach (var k in s.Sptler)
            if (!k.Refu && s.TabakadaMi(t, k.DerinlikM + 0.225)) sptler.Add(k.N);

        var sonuc = new List<Istatistik>();
        // The SPT entry is added only when at least one test without refusal falls in the layer.
        // Its unit is empty.
        if (sptler.Count > 0)
            sonuc.Add(new Istatistik("SPT", "", sptler.Count,
                sptler.Min(), sptler.Max(), sptler.Average()));

        // Null values are dropped before counting. For example, 30, null and 40 give Adet 2, a
        // minimum of 30, a maximum of 40 and a mean of 35.
        static void Ekle(List<Istatistik> k, string ad, string birim,
            IEnumerable<double?> degerler)
        {
            var ham = degerler.Where(v => v.HasValue).Select(v => v!.Value).ToList();
            if (ham.Count > 0)
                k.Add(new Istatistik(ad, birim, ham.Count, ham.Min(), ham.Max(), ham.Average()));
        }

        // The order of these calls sets the order of rows in the result.
        Ekle(sonuc, "SuMuhtevasi", "%", hedef.Select(l => l.SuMuhtevasiYuzde));
        Ekle(sonuc, "DogalBHA", "t/m³", hedef.Select(l => l.DogalBhaTm3));
        Ekle(sonuc, "KuruBHA", "t/m³", hedef.Select(l => l.KuruBhaTm3));
        Ekle(sonuc, "OzgulAgirlik", "", hedef.Select(l => l.OzgulAgirlik));
        Ekle(sonuc, "LL", "%", hedef.Select(l => l.LL));
        Ekle(sonuc, "PL", "%", hedef.Select(l => l.PL));
        Ekle(sonuc, "PI", "%", hedef.Select(l => l.PI));
        Ekle(sonuc, "No4Kalan", "%", hedef.Select(l => l.No4KalanYuzde));
        Ekle(sonuc, "No200Gecen", "%", hedef.Select(l => l.No200GecenYuzde));
        Ekle(sonuc, "KilYuzde", "%", hedef.Select(l => l.KilYuzde));
        Ekle(sonuc, "KesmeKutusu_c", "kPa", hedef.Select(l => l.KesmeKutusuCKpa));
        Ekle(sonuc, "KesmeKutusu_phi", "°", hedef.Select(l => l.KesmeKutusuPhiDerece));

        // Üç eksenli deneyler tür koduna göre ayrı özetlenir.
        var turler = hedef.Where(l => !string.IsNullOrWhiteSpace(l.UcEksenliTur))
            .Select(UcEksenliTur).Distinct(StringComparer.Ordinal)
            .OrderBy(UcEksenliSira)
            .ThenBy(t => t, StringComparer.Ordinal);
        foreach (var tur in turler)
        {
            var etiket = tur.Length == 0 ? "Diger_UC" : "UC_" + tur;
            // Rows of other types give null here, so each triaxial statistic covers only rows of
            // this type. For example, " uu" is grouped as "UU" and labelled UC_UU.
            Ekle(sonuc, $"UcEksenli_c ({etiket})", "kPa", hedef.Select(l => UcEksenliTur(l) == tur ? l.UcEksenliCKpa : null));
            Ekle(sonuc, $"UcEksenli_phi ({etiket})", "°", hedef.Select(l => UcEksenliTur(l) == tur ? l.UcEksenliPhiDerece : null));
            Ekle(sonuc, $"UcEksenli_Cu ({etiket})", "kPa", hedef.Select(l => UcEksenliTur(l) == tur ? l.UcEksenliCuKpa : null));
        }

        Ekle(sonuc, "SerbestBasinc_qu", "kPa", hedef.Select(l => l.SerbestBasincQuKpa));
        Ekle(sonuc, "Konsolidasyon_Cc", "", hedef.Select(l => l.KonsolidasyonCc));
        Ekle(sonuc, "Konsolidasyon_Cr", "", hedef.Select(l => l.KonsolidasyonCr));
        Ekle(sonuc, "OnKonsolidasyon", "kPa", hedef.Select(l => l.OnKonsolidasyonKpa));
        Ekle(sonuc, "CV", "m²/yıl", hedef.Select(l => l.CvM2Yil));
        Ekle(sonuc, "Sisme_Basinci", "kPa", hedef.Select(l => l.SismeBasinciKpa));
        Ekle(sonuc, "Sisme_Yuzde", "%", hedef.Select(l => l.SismeYuzdesi));
        Ekle(sonuc, "NoktaYuku_Is50", "MPa", hedef.Select(l => l.NoktaYukuIs50Mpa));
        Ekle(sonuc, "KayaUcs", "MPa", hedef.Select(l => l.KayaUcsMpa));
        return sonuc;
    }

    /// <summary>Üç eksenli deneyin tür kodu; kırpılmış ve büyük harfe çevrilmiş,
    /// yoksa boş.</summary>
    public static string UcEksenliTur(LabSonucu l) =>
        (l.UcEksenliTur ?? "").Trim().ToUpperInvariant();

    /// <summary>Üç eksenli tür kodlarının rapordaki sırası; boş kod en sona.</summary>
    internal static int UcEksenliSira(string tur) => tur switch { "UCDS" => 0, "CD" => 1, "UCTS" => 2, "" => 4, _ => 3 };
}
