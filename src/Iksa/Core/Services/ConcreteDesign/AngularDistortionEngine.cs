/*
 * Checks how far each active structure strip beside an excavation wall tilts, using a settlement
 * profile that is largest at the wall and falls linearly to zero at the end of the influence
 * range. Calculate first rejects a settlement result with no range or no peak, then keeps only
 * active surcharges flagged as structures and adds one row per structure. Each row holds the
 * settlement at the strip's near and far edges, their difference, and that difference over the
 * width, compared with a limit. EvaluateSettlementMm gives the settlement at each edge.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Iksa.Core.Domain;

namespace Iksa.Core.Services.ConcreteDesign;

/// <summary>Tek bir yapı/cadde parçasının süreksizlik oranı özeti.</summary>
public sealed class AngularDistortionRow
{
    public string StructureName { get; set; } = string.Empty;
    public double DistanceFromWallM { get; set; }
    public double WidthM { get; set; }
    public double NearEdgeSettlementMm { get; set; }
    public double FarEdgeSettlementMm { get; set; }
    public double DifferentialSettlementMm { get; set; }
    /// <summary>
    /// A dimensionless slope: differential settlement in metres divided by WidthM in metres.
    /// </summary>
    public double AngularDistortion { get; set; }
    public double LimitDistortion { get; set; }
    /// <summary>
    /// True when AngularDistortion is at or below LimitDistortion. Strips with no usable width are
    /// also marked true.
    /// </summary>
    public bool Satisfied { get; set; }
    public string Note { get; set; } = string.Empty;
}

public sealed class AngularDistortionResult
{
    public List<AngularDistortionRow> Rows { get; } = new();
    public List<string> Warnings { get; } = new();
    public bool AllSatisfied { get; set; }
    public double MaximumSettlementMm { get; set; }
    public double InfluenceRangeM { get; set; }
}

/// <summary>
/// Kesitteki yapıların genişliği boyunca, duvardan etki aralığının sonuna doğrusal azalan oturma profilinden
/// diferansiyel oturmayı ve süreksizlik oranını hesaplar.
/// </summary>
public static class AngularDistortionEngine
{
    /// <summary>
    /// A slope of 1/500. The same value is written into every row as its LimitDistortion.
    /// </summary>
    public const double DefaultLimitDistortion = 0.002;

    /// <summary>
    /// Needs the section and the settlement result from the same analysis, because the settlement
    /// profile is measured from this section's wall. Calculate returns early with only a warning
    /// when no profile or no structure exists. In that case Rows is empty and AllSatisfied stays
    /// false.
    /// </summary>
    public static AngularDistortionResult Calculate(
        ProjectModel project,
        ShoringSection section,
        SettlementResult settlement,
        double limitDistortion = DefaultLimitDistortion)
    {
        ArgumentNullException.ThrowIfNull(project);
        ArgumentNullException.ThrowIfNull(settlement);
        var result = new AngularDistortionResult { MaximumSettlementMm = settlement.MaximumSettlementMm, InfluenceRangeM = settlement.InfluenceRangeM };

        var influenceRangeM = settlement.InfluenceRangeM;
        // A zero range or peak would flatten the profile, so every ratio would be zero and could
        // pass falsely. The 1e-6 and 1e-9 tolerances also catch values that differ from zero only
        // by rounding.
        if (influenceRangeM <= 1e-6 || settlement.MaximumSettlementMm <= 1e-9)
        {
            result.Warnings.Add("Anlık (fiilen ölçülmemiş) oturma toplamları yok — süreksizlik oranları bu sonuçlardan hesaplanamaz.");
            return result;
        }

        var structures = section.Surcharges.Where(s => s.Active && s.YapiMi).ToList();
        if (structures.Count == 0)
        {
            // Picks the wording of the warning: some loads are active but none is a structure, or
            // no load is active at all.
            bool anyActive = section.Surcharges.Any(s => s.Active);
            result.Warnings.Add(anyActive
                ? "Aktif tüm yüklerden hiçbiri 'yapı' diye konsolü taşıyor — süreksizlik oranı hesabı yalnız Beton Kazık > Bina Yükü listesindeki girişler üzerinden yapılıyor."
                : "Kesitte aktif yük yok — süreksizlik oranı hesaplanacak cadde/yapı yok."
            );
            return result;
        }

        foreach (var structure in structures)
        {
            // Negative distances are clamped to zero, so the near edge is never treated as lying
            // behind the wall.
            var nearDistance = Math.Max(0d, structure.DistanceFromWall);
            // Line surcharges are forced to zero width, so they always take the position-only row
            // below.
            var width = structure.Type == SurchargeType.Line ? 0d : Math.Max(0d, structure.Width);
            if (width <= 1e-6)
            {
                result.Rows.Add(new AngularDistortionRow
                {
                    StructureName = structure.Name,
                    DistanceFromWallM = nearDistance,
                    WidthM = 0d,
                    LimitDistortion = limitDistortion,
                    Satisfied = true,
                    Note = "Genişliği bilinmeyen cadde parçası — diferansiyel oturma (süreksizlik oranı) hesaplanmadı; sadece konum verildi.",
                });
                continue;
            }

            // For example, with a 20 mm peak, a 10 m range, a 2 m offset and a 4 m width: near
            // settlement is 20 × 0.8 = 16 mm and far settlement (at 6 m) is 20 × 0.4 = 8 mm.
            var farDistance = nearDistance + width;
            double settlementNearMm = EvaluateSettlementMm(settlement, nearDistance);
            double settlementFarMm = EvaluateSettlementMm(settlement, farDistance);
            var differential = Math.Abs(settlementNearMm - settlementFarMm);
            // Continuing the example: the 8 mm difference is 0.008 m, and 0.008 / 4 gives 0.002.
            var angular = width > 1e-9 ? (differential / 1000d) / width : 0d;
            var row = new AngularDistortionRow
            {
                StructureName = structure.Name,
                DistanceFromWallM = nearDistance,
                WidthM = width,
                NearEdgeSettlementMm = settlementNearMm,
                FarEdgeSettlementMm = settlementFarMm,
                DifferentialSettlementMm = differential,
                AngularDistortion = angular,
                LimitDistortion = limitDistortion,
                Satisfied = angular <= limitDistortion + 1e-12,
            };
            // Both edges then lie outside the range, so both settlements are zero and the ratio is
            // zero. The note records the range used.
            if (nearDistance >= influenceRangeM)
            {
                row.Note = Dil.C("Önündeki duvardan {0:0.00} m uzakta etki aralığının dışında — anlık oturmalar sıfır; bu nedenle süreksizlik oranı da sıfır (analizin kasıtlı olarak tek-profil basitleştirmesi).", influenceRangeM);
            }

            result.Rows.Add(row);
        }

        // Every row gets added to the result, including zero-width ones counted as satisfied. The
        // Count check keeps an empty list from passing vacuously.
        result.AllSatisfied = result.Rows.Count > 0 && result.Rows.All(r => r.Satisfied);
        // Fixed explanatory warnings are added after the rows. The first is formatted with the
        // reciprocal of the limit, which is 500 for the default 0.002.
        result.Warnings.Add(Dil.C(
            "Bu motordaki tüm süreksizlik oranı oturmaları Bowles (1996)'nın anlık (fiilen basılan) oturma ampirik ifadesinden geliyor — yayımlanan ölçüm değerleri arasında 2005 Kaynaşlı deprem ölçüm çalışmasına dönemeyen kanıt bu ifadeyi "
            + "diğer tüm notasyonların çok üzerinde baraj görünümü döngüsü bazı ölçüm noktalarını yakalamak için kullanmıyor — mühendislik yorumu + değer gerektiren ölçümlerin yüzde 75'ini ±%50. "
            + "bunun direk üzerinde başka bir olası artık " + "bu süreksizlik oranıyla aynı taşıma, sanant bi minimum " + "bu arşivdeki konum/genişlik girişinin en zoru "
            + "Bir önceki sermiye bütünü üzerindeki ölçümler. {0:0} üzerindeki üzerindeki yeni strateji <c>Tasarim Artikli 56</c> — reisiyetindi.",
            1d / limitDistortion));
        result.Warnings.Add(
            "Bowles'un buna benzer zemin yüzeyi ölçümlerinde sır yüzündekindeki (Bowles, 1996): yüzler hayvan yüzeyi sırlarda kullanıcıda gerçek basınç bozunmasının bir parçasıını daha yıkıp tersine giden amatör çözüm çözümünü oranları üzerinde görüntü monotonlama işlemini uygulama işlemini üzerinde başka bir görüntü işlemini uygulama.");
        result.Warnings.Add(
            "Bu motorun oturma modeli sınır basıncı koşucu tüketilmiş bir ölçüt; iksa hareketinin kendi kuyusu üzerindeki gerçek topraklar basınç bozunmasını genellikle daha yıkıp tersine giden amatör çözüm çözümünü bulup bulup bu çözümü bulup bulup. " +
            "Başadır; her unsurun yanıt hangi eleman mı ki, mevcut bir ölçüm çalışmasının astardâlet elemanı olarak değil. " +
            "bu mevcut turda nüans - uzun çarpan bu ölçüm çözümünü bulup bu çözümü bulup — performans kaldırıcı sağkha " +
            "bu motorun s. 56 (Tasarım 56) bulduğu kesilememesi olası " +
            "bu çözümü bulup bu çözümü bulup sonraki çözümünde görülebilir görülebilir. " +
            "bu çözümün bu cümle için bu motorun maksimum hesaplanabilir durum performansı zaten bu mevcut ölçüm çözümünü bulup sonraki çözümünde görülebilir görülebilir.");
        return result;
    }

    /// <remarks>
    /// Oturma duvarda en büyük değerindedir ve etki aralığının sonunda sıfıra doğrusal olarak azalır; aralık dışında sıfırdır.
    /// </remarks>
    private static double EvaluateSettlementMm(SettlementResult settlement, double distanceMeters)
    {
        // The same distance check also covers strips that extend past the range, so their far edge
        // settles 0 mm.
        var range = settlement.InfluenceRangeM;
        if (range <= 1e-6 || distanceMeters >= range)
        {
            return 0d;
        }

        // For example, a 20 mm peak at 5 m within a 10 m range gives 20 × (1 − 0.5) = 10 mm.
        return settlement.MaximumSettlementMm * (1d - distanceMeters / range);
    }
}
