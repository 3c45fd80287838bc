/*
 * Checks whether a sheet pile wall can be driven through the soil below the excavation base. Bulgu
 * returns an informational finding early when the wall is not a sheet pile, when there is no soil
 * profile, when the wall does not reach below the excavation, or when no layer overlaps that
 * embedded part. Otherwise it stacks the section's soil layers from depth zero and clips each to
 * the embedded band. It then classifies the overlapping layers by soil category and friction angle
 * and reports Kritik, Dikkat or Normal, with one table row per overlapping layer. SinifAdi
 * supplies the category labels for both the message and the rows.
 */
using QuadeLin.Ortak;
using Iksa.Core.Domain;

namespace Iksa.Core.Services.Bekci;

/// <summary>Palplans kazı derinliğinin altına giren zeminde çakılabilirlik denetimi.</summary>
public static class PalplansCakilabilirlikBekcisi
{
    /// <summary>
    /// Sınıfı bilinmeyen tabakada bu sürtünme açısı (°) ve üstü çakılabilirlik riski sayılır.
    /// </summary>
    public const double SurtunmeAcisiEsigi = 40.0;

    /// <summary>
    /// Palplans kesitlerinde kazı tabanı ile duvar ucu arasındaki zemin tabakalarına bakar;
    /// çakıl veya kaya sınıfındaki ya da sınıfı bilinmeyip sürtünme açısı eşiği aşan birimleri riskli sayar.
    /// </summary>
    public static BekciBulgusu Bulgu(ProjectModel project, ShoringSection section)
    {
        ArgumentNullException.ThrowIfNull(project);
        ArgumentNullException.ThrowIfNull(section);
        string[] basliklar = { "Tabaka", "Kot aralığı (m)", "Sınıf", "Sürtünme (°)", "Durum" };
        if (section.WallType != WallType.SheetPileWall)
        {
            return new BekciBulgusu
            {
                Baslik = "Palplans çakılabilirlik",
                Cephe = section.Name,
                Seviye = BekciSeviyesi.Bilgi,
                Mesaj = "Çakılabilirlik denetimi yalnız palplans cephelerinde uygulanır",
            };
        }

        // Layers are taken in Number order and stacked top-down from the surface, so that order
        // fixes each layer's depth.
        var layers = project.SoilFor(section).OrderBy(x => x.Number).ToList();
        // The embedded band runs from depth to reach. Reach is at least depth, so embedded is
        // never negative, and a wall no longer than the excavation gives embedded 0 and is skipped
        // below.
        double depth = Math.Max(0.0, section.Excavation.Height);
        double reach = Math.Max(depth, section.Wall.Height);
        double embedded = reach - depth;
        var bulgu = new BekciBulgusu { Baslik = "Palplans çakılabilirlik", Cephe = section.Name };

        if (layers.Count == 0 || embedded <= 1e-6)
        {
            return new BekciBulgusu
            {
                Baslik = bulgu.Baslik,
                Cephe = section.Name,
                Seviye = BekciSeviyesi.Bilgi,
                Mesaj = layers.Count == 0
                    ? "Zemin profili yok — çakılabilirlik denetimi atlanıyor"
                    : "Kazı derinliğinin altında palplans yok — çakılabilirlik denetimi atlanıyor",
            };
        }

        var tabakalar = new List<(SoilLayer L, double Ust, double Alt, EngineeringLibrary.SoilCategory Sinif, bool Risk, bool BilinmeyenSurtunme)>();
        // ust is the running top of the next layer; thickness is clamped at 0, so a negative value
        // cannot pull later layers upward.
        double ust = 0.0;
        for (int i = 0; i < layers.Count; i++)
        {
            double tabanHam = ust;
            var soil = layers[i];
            double t = Math.Max(0.0, soil.Thickness);
            double alt = ust + t;
            ust = alt;
            // These are the bounds of the overlap between the layer and the band from depth to
            // reach. Example: depth 6, wall height 10 and thicknesses 4, 5, 3 give layers 0–4, 4–9
            // and 9–12. The first has an empty overlap and is skipped, while the others keep 6–9
            // and 9–10. These clipped bounds, not the full layer extent, are what gets stored and
            // shown.
            double pu = Math.Max(tabanHam, depth);
            double pa = Math.Min(alt, reach);
            if (pa - pu <= 1e-6)
            {
                continue;
            }
            var sinif = EngineeringLibrary.CategoryOf(soil.Name);
            bool bilinmeyen = sinif == EngineeringLibrary.SoilCategory.Bilinmiyor;
            // Gravel and rock are always risky. A layer with unknown category is risky only when
            // its friction angle is at least SurtunmeAcisiEsigi, so φ 42 is risky and φ 38 is not.
            // Any other category is never risky, whatever its angle.
            bool risk = (sinif == EngineeringLibrary.SoilCategory.Cakil) || (sinif == EngineeringLibrary.SoilCategory.Kaya) || (bilinmeyen && soil.FrictionAngle >= SurtunmeAcisiEsigi);
            tabakalar.Add((soil, pu, pa, sinif, risk, bilinmeyen));
        }

        // Happens when all layers end above the excavation base, so every one was skipped.
        if (tabakalar.Count == 0)
        {
            return new BekciBulgusu
            {
                Baslik = bulgu.Baslik,
                Cephe = section.Name,
                Seviye = BekciSeviyesi.Bilgi,
                Mesaj = "Zemin profili palplans parçasıyla kesişmiyor",
            };
        }

        var riskTabakalari = tabakalar.Where(x => x.Risk).ToList();
        // Dikkat needs every overlapping layer to be of unknown category with none risky. An
        // unknown layer below the threshold alongside any known layer still gives Normal.
        bool tumuBilinmeyen = tabakalar.All(x => x.BilinmeyenSurtunme);

        BekciSeviyesi seviye;
        string mesajMetni;
        if (riskTabakalari.Count > 0)
        {
            seviye = BekciSeviyesi.Kritik;
            // tabakalar is already in depth order, so this picks the shallowest risky layer. Its
            // friction angle is added to the message only for an unknown category, since that
            // angle is what made it risky.
            var ilk = riskTabakalari.OrderBy(x => x.Ust).First();
            mesajMetni = "Palplans parçasında "
                + $"({depth:0.0}–{reach:0.0} m) "
                + $"çakılabilirliği güçleştirebilecek {riskTabakalari.Count} tabaka var; ilk risk tabakası "
                + $"{ilk.L.Name} ({ilk.Ust:0.0}–{ilk.Alt:0.0} m, "
                + SinifAdi(ilk.Sinif)
                + (ilk.BilinmeyenSurtunme ? $", φ={ilk.L.FrictionAngle:0.#}" + " — bkz. Serh" : string.Empty)
                + "). Bu tabakaların varlığında çakılabilirlik sağlanamayabilir; alternatif destek sistemi değerlendirilmelidir";
        }
        else
        {
            seviye = tumuBilinmeyen ? BekciSeviyesi.Dikkat : BekciSeviyesi.Normal;
            mesajMetni = tumuBilinmeyen
                ? "Palplans parçası boyunca tabaka sınıfı sözlükte bulunamadı — çakılabilirlik sürtünme açısı (okunur alan) ile değerlendirildi; sınıf satırlarını PK2'den doğrulayın"
                : "Palplans kazı derinliğinin altında okunabilir zemin tabakaları kayıtlı; çakılabilirlik denetiminde örselenmemiş/çakılı/kaya benzeri birim saptanmadı";
        }

        var result = new BekciBulgusu { Baslik = bulgu.Baslik, Cephe = section.Name, Seviye = seviye, Mesaj = mesajMetni };
        result.Serh = "Çakılabilirlik tabaka sınıfı ve belirtilmemişse okunur sürtünme açısı ile denetlenir" +
            $"; sınıfı sözlükte yok ise satırda φ ≥ {SurtunmeAcisiEsigi:0.#}° alanında kaya/çakıl-önlemi satırının kimyasal eşleşmesi denetlenir" +
            " — Miyasön çakıl-kaya zemin graf. §3.2, §10.10.x (kanal kenetleme).";
        // Recommendations are added only for Kritik, while headers and rows are added at every
        // level that reaches here.
        if (seviye == BekciSeviyesi.Kritik)
        {
            result.Oneriler.Add("Çakılabilirlik için kazı tabanının altındaki tabakaların PK2 ile kesin sınıflandırılması; wall-embedded ket + akıcı cösker tabirleri");
            result.Oneriler.Add("Ön-sondaj / derinlik hedeflemeli çakıcı çözümü (ket hazırlığı); kazıklı alternatif sistemlerin (§7.3) — palplans çakılabilirlik'te GOSS ve di Naposs tabanlı önlem satırı");
            result.Oneriler.Add("Palplansın yetersiz kalacağı tespit edilirse destekli soruşun kafa resmi ve yapım derinliği değiştirilmelidir");
            result.Oneriler.Add("Çakılabilirlik onayı alınamazsa aksı merkezden uzak bir kuyu üzerinde fiili çakım resmi ile eğilim gözleminin yapılması");
            result.Oneriler.Add("Mühendis onayı zeminin GOSS/GİP PK2 sınıflandırması ve çakıcı kapasitesi ile desteklenmelidir");
        }
        result.Basliklar.AddRange(basliklar);
        foreach (var x in tabakalar)
        {
            // The row flag equals the layer's risk flag.
            result.Satirlar.Add(new BekciSatiri(new[] { x.L.Name, $"{x.Ust:0.0}–{x.Alt:0.0}", SinifAdi(x.Sinif) + (x.BilinmeyenSurtunme ? "; φ-yedek alanı" : string.Empty), $"{x.L.FrictionAngle:0.#}", x.Risk ? "Riskli (çakılabilirlik tehlikesi)" : "Uygun" }, x.Risk));
        }
        return result;
    }

    /// <summary>
    /// Any category not listed, including Bilinmiyor, is shown as "Bilinmiyor".
    /// </summary>
    private static string SinifAdi(EngineeringLibrary.SoilCategory c) => c switch
    {
        EngineeringLibrary.SoilCategory.Kaya => "Yumuşak/orta-sert kaya",
        EngineeringLibrary.SoilCategory.Cakil => "Çakıl/iri orta çakıl vb.",
        EngineeringLibrary.SoilCategory.Kum => "Kum",
        EngineeringLibrary.SoilCategory.Silt => "Silt",
        EngineeringLibrary.SoilCategory.Kil => "Kil",
        _ => "Bilinmiyor",
    };
}
