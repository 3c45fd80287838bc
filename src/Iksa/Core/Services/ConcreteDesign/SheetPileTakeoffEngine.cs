/*
 * Computes a steel sheet-pile quantity takeoff for one shoring section over a given frontage
 * length. Calculate checks the input and gets the steel area per metre from the wall's sheet
 * profile, or from the wall's stored area when no profile is found. It turns that area into a unit
 * weight with a fixed density and multiplies it by wall height, element count and system width. It
 * then adds waste and an optional cost, and fills the line items, an optional tender item and
 * fixed warnings into a new result.
 */
using Iksa.Core;
using Iksa.Core.Domain;

namespace Iksa.Core.Services.ConcreteDesign;

public sealed class SheetPileTakeoffInput
{
    public double FrontageLengthM { get; set; } = 30;
    public double SteelWastePercent { get; set; } = 2;
    public bool IncludeTenderPoz { get; set; }
    public bool IncludeApproximateCost { get; set; }
    public double SteelUnitPriceTlPerTon { get; set; }
}

public sealed class SheetPileTakeoffResult
{
    public SheetPileTakeoffInput Input { get; set; } = new();
    public string ProfileName { get; set; } = string.Empty;
    public double WallHeightM { get; set; }
    public double AreaM2 { get; set; }
    public double UnitWeightKgPerM2 { get; set; }
    public double SteelTheoreticalKg { get; set; }
    public double SteelOrderKg { get; set; }
    public double SteelOrderTon { get; set; }
    public double SteelCostTl { get; set; }
    public int ElemanAdedi { get; set; }
    public int CiftAdedi { get; set; }
    public double SistemGenisligiM { get; set; }
    public List<TakeoffLineItem> Items { get; } = [];
    public List<TenderPozItem> TenderPozItems { get; } = [];
    public List<string> Warnings { get; } = [];
}

public static class SheetPileTakeoffEngine
{
    /// <summary>
    /// Steel density turns steel area per metre of wall (m²/m) into kg per m² of wall face, e.g.
    /// 0.015 × 7850 = 117.75 kg/m².
    /// </summary>
    private const double SteelDensityKgPerM3 = 7850;

    public static SheetPileTakeoffResult Calculate(
        ProjectModel project,
        ShoringSection section,
        SheetPileTakeoffInput input)
    {
        // A frontage of zero or less is rejected before any profile lookup.
        if (input.FrontageLengthM <= 0)
            throw new ArgumentException("Palplanş uzunluğu sıfırdan büyük olmalıdır.");

        var profil = SurekliPerdeOlculeri.PalplansProfili(section.Wall);
        // Either source must give a positive area; the check below covers both branches.
        var surfaceArea = profil is null
            ? section.Wall.SheetAreaPerMeter
            : EngineeringLibrary.SheetPileAreaPerMeter(profil);
        if (surfaceArea <= 0)
            throw new ArgumentException("Profil alanı pozitif olmalıdır.");

        var systemWidth = SurekliPerdeOlculeri.PalplansSistemGenisligiM(section.Wall);
        // The element count comes from frontage and system width, and the rest of the takeoff is
        // based on this count.
        var adet = SurekliPerdeOlculeri.Adet(input.FrontageLengthM, systemWidth);
        // For paired delivery, the integer division rounds pairs up, so 51 elements give 26 pairs;
        // otherwise the pair count is 0.
        var result = new SheetPileTakeoffResult
        {
            Input = input,
            ProfileName = section.Wall.SheetProfile,
            WallHeightM = section.Wall.Height,
            UnitWeightKgPerM2 = surfaceArea * SteelDensityKgPerM3,
            ElemanAdedi = adet,
            CiftAdedi = SurekliPerdeOlculeri.PalplansCiftTeslim(section.Wall)
                ? (adet + 1) / 2
                : 0,
            SistemGenisligiM = systemWidth
        };
        // The area is whole elements times system width, not the frontage itself, e.g. 8 m × 50 ×
        // 0.6 m = 240 m².
        result.AreaM2 = section.Wall.Height * adet * systemWidth;
        result.SteelTheoreticalKg = result.AreaM2 * result.UnitWeightKgPerM2;
        // Waste is a percentage: 2 gives a factor of 1.02, so 10,000 kg becomes 10,200 kg.
        result.SteelOrderKg = result.SteelTheoreticalKg *
                              (1 + input.SteelWastePercent / 100.0);
        result.SteelOrderTon = result.SteelOrderKg / 1000.0;
        // When no cost is requested, SteelCostTl stays 0 even if a unit price is set.
        if (input.IncludeApproximateCost)
            result.SteelCostTl = result.SteelOrderTon * input.SteelUnitPriceTlPerTon;

        result.Items.Add(new TakeoffLineItem
        {
            Group = "Palplanş imalatı",
            Description = Dil.C("{0} palplanş profili alanı", result.ProfileName),
            Quantity = result.AreaM2,
            Unit = "m2",
            Notes = $"Hp {result.WallHeightM:0.00} m × {adet} eleman : {systemWidth:0.000} m × {input.FrontageLengthM:0.00} m; birim kütle {result.UnitWeightKgPerM2:0.0} kg/m²"
        });
        // This item carries the order weight in kg and the same amount in tons as its quantity. It
        // gets the tender poz number only when the matching tender item below is also added.
        result.Items.Add(new TakeoffLineItem
        {
            Group = "Palplanş imalatı",
            Description = Dil.C("{0} çelik palplanş miktarı", result.ProfileName),
            WeightKg = result.SteelOrderKg,
            Quantity = result.SteelOrderTon,
            Unit = "ton",
            PozNumber = input.IncludeTenderPoz ? "26.130.1003/A" : string.Empty,
            Notes = Dil.C("%{0} fire dahil", input.SteelWastePercent)
        });

        if (input.IncludeTenderPoz)
        {
            result.TenderPozItems.Add(new TenderPozItem
            {
                PozNumber = "26.130.1003/A",
                Description = "Hazır kilit profilli, galvaniz kaplamasız çelik palplanş (eritme ilave edilerek) - Boyutlar, profilin eksenleri arasındaki uzaklığa göre verilmiştir.",
                Unit = "ton",
                Quantity = result.SteelOrderTon,
                Notes = "Dikmeden günlük teslim deposundan toplama hariç - ekonomik demir sınırına kadar"
            });
        }

        // These two warnings are added on every call, whatever the input.
        result.Warnings.Add("Palplanş temas yüzeyi hesabı tekil duvar kesitinden yapılmıştır. Bitişik eleman geçiş detayı ve kaynak/fire şartı ayrı mahal teklifi olarak doğrulanmalıdır.");
        result.Warnings.Add("2026 birim fiyat 26.130.1003/A birim ağırlık kriteri 119 kg/m²'dir; gerçek kesit birim ağırlığı mahal teklifinde doğrulanmalıdır.");
        return result;
    }
}
