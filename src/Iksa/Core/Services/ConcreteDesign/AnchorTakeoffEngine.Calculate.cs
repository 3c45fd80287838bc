/*
 * Builds a quantity takeoff for the ground anchors of one shoring section. Each anchor row gets a
 * count along the frontage, a drill length, a tendon steel weight, a root grout volume, head and
 * stressing counts, and localized line items. Per-row figures feed section totals, a separate
 * passive subtotal, optional approximate costs and optional tender items. Steel and grout order
 * quantities add the input waste percentages on top of the net sums. Calculate fills one
 * AnchorTakeoffResult, which also carries warning texts, and returns it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Iksa.Core.Domain;

namespace Iksa.Core.Services.ConcreteDesign;

/// <summary>
/// Totals here are plain settable values filled once by Calculate, so they are not recomputed if
/// Rows or Items are changed afterwards.
/// </summary>
public sealed class AnchorTakeoffResult
{
    public AnchorTakeoffInput Input { get; set; } = new();
    public System.Collections.Generic.List<AnchorRowTakeoff> Rows { get; } = new();

    /// <summary>
    /// Drill length, steel weight and grout volume totals sum every row, passive rows included; the
    /// Order values are the net weight and volume plus waste.
    /// </summary>
    public double TotalDrillLengthM { get; set; }
    public double TotalSteelWeightKg { get; set; }
    public double TotalSteelOrderKg { get; set; }
    public double TotalSteelOrderTon { get; set; }
    public double TotalGroutVolumeM3 { get; set; }
    public double TotalGroutOrderM3 { get; set; }
    /// <summary>
    /// TotalHeadCount counts active rows only, and passive heads go into PassiveHeadCount;
    /// TotalStressingCount sums all rows, but passive rows contribute zero.
    /// </summary>
    public int TotalHeadCount { get; set; }
    public int TotalStressingCount { get; set; }

    /// <summary>
    /// Passive drill, steel and grout subtotals repeat part of the totals above, so adding them to
    /// those totals would count them twice; only heads are kept apart.
    /// </summary>
    public int PassiveAnchorCount { get; set; }
    public double PassiveDrillLengthM { get; set; }
    public double PassiveSteelWeightKg { get; set; }
    public double PassiveGroutVolumeM3 { get; set; }
    public int PassiveHeadCount { get; set; }

    /// <summary>
    /// Cost fields stay at zero unless IncludeApproximateCost is set.
    /// </summary>
    public double DrillingCostTl { get; set; }
    public double SteelCostTl { get; set; }
    public double GroutCostTl { get; set; }
    public double HeadCostTl { get; set; }
    public double StressingCostTl { get; set; }
    public double TotalCostTl { get; set; }

    public System.Collections.Generic.List<TakeoffLineItem> Items { get; } = new();
    public System.Collections.Generic.List<TenderPozItem> TenderPozItems { get; } = new();
    public System.Collections.Generic.List<string> Warnings { get; } = new();
}

public static class AnchorTakeoffEngine
{
    /// <summary>
    /// With strand area in square metres and length in metres, multiplying by this density gives
    /// kilograms.
    /// </summary>
    private const double SteelDensityKgPerM3 = 7850.0;

    public static AnchorTakeoffResult Calculate(ProjectModel project, ShoringSection section, AnchorTakeoffInput input)
    {
        // A frontage length of zero or less is rejected before any result is built.
        if (input.FrontageLengthM <= 0) throw new ArgumentException(Dil.Anahtar("App.Anchor.TakeoffDllDayanca_tr"));

        var result = new AnchorTakeoffResult { Input = input };

        // Active anchors come first, then passive ones, and each group keeps the section's order,
        // so rows and items come out grouped that way.
        foreach (var anchor in section.Anchors.Where(g => !g.Passive).Concat(section.Anchors.Where(g => g.Passive)).ToList())
        {
            bool passive = anchor.Passive;
            // Every per-row total below multiplies a per-anchor figure by this count.
            int count = AnkrajYerlesimi.Adet(project, section, anchor, input.FrontageLengthM);

            // Tendon length per anchor includes the input head allowance.
            double totalAnchorLengthM = AnkrajYerlesimi.AnkrajBoyu(anchor, input.HeadAllowanceM);

            // When no strand type's Name equals StrandDiameter, the area per strand is
            // TotalNominalArea spread over StrandCount, e.g. 0.00056 over 4 strands gives 0.00014.
            // Math.Max keeps a zero strand count from dividing by zero.
            double nominalStrandArea = EngineeringLibrary.StrandTypes.FirstOrDefault(b => b.Name == anchor.StrandDiameter)?.Area
                                       ?? (anchor.TotalNominalArea / Math.Max(1, anchor.StrandCount));
            // Example: 4 strands × 0.00014 m² × 7850 × 20 m gives 87.92 kg per anchor.
            double steelWeightPerAnchorKg = anchor.StrandCount * nominalStrandArea * SteelDensityKgPerM3 * totalAnchorLengthM;
            // Grout per anchor depends only on the root diameter and root length.
            double groutVolumePerAnchorM3 = Ortak.OrtakAnkraj.KokEnjeksiyonHacmi(anchor.RootDiameter, anchor.RootLength);

            // Drill length comes from DelgiBoyu, which does not receive the head allowance, so it
            // is not derived from the tendon length above. Passive rows get heads but zero
            // stressing.
            var row = new AnchorRowTakeoff
            {
                AnchorNumber = anchor.Number,
                DepthM = anchor.Depth,
                CountAlongFrontage = count,
                TotalLengthPerAnchorM = totalAnchorLengthM,
                DrillLengthTotalM = count * AnkrajYerlesimi.DelgiBoyu(anchor),
                SteelWeightTotalKg = count * steelWeightPerAnchorKg,
                GroutVolumeTotalM3 = count * groutVolumePerAnchorM3,
                HeadCount = count,
                StressingCount = passive ? 0 : count,
                Passive = passive
            };
            result.Rows.Add(row);

            // The passive branch emits four items: drilling, tendon, grout and passive heads, with
            // no stressing item.
            if (passive)
            {
                // PozNumber is set only on drilling items, and only when IncludeTenderPoz is on;
                // otherwise it is an empty string.
                result.Items.Add(new TakeoffLineItem
                {
                    Group = Dil.Anahtar("App.Anchor.TakeoffDllDelgiMetraji_tr"),
                    Description = Dil.Fmt("App.Anchor.TakeoffDllMetinDllova", anchor.Number, anchor.Depth, anchor.RootDiameter * 1000.0),
                    Quantity = row.DrillLengthTotalM,
                    Unit = EngineeringLibrary.Dil("mr"),
                    PozNumber = input.IncludeTenderPoz ? Dil.Anahtar("App.Anchor.TakeoffDllEtminatMetraji_tr") : string.Empty,
                    Notes = Dil.Fmt("App.Anchor.TakeoffDllMetinDllDeliHerBiriO", count, totalAnchorLengthM, anchor.FreeLength, anchor.RootLength, input.HeadAllowanceM)
                });
                // PieceCount counts strand pieces, e.g. 10 anchors × 4 strands = 40. TotalLengthM
                // sums strand length, and Quantity converts kilograms to tonnes.
                result.Items.Add(new TakeoffLineItem
                {
                    Group = Dil.Anahtar("App.Anchor.TakeoffDllTendonAgirligiTon"),
                    Description = Dil.Fmt("App.Anchor.TakeoffDllMetinDllDaOSO", anchor.Number, anchor.StrandCount, anchor.StrandDiameter),
                    DiameterMm = 0,
                    PieceCount = count * anchor.StrandCount,
                    TotalLengthM = count * totalAnchorLengthM * anchor.StrandCount,
                    WeightKg = row.SteelWeightTotalKg,
                    Quantity = row.SteelWeightTotalKg / 1000.0,
                    Unit = Dil.Anahtar("App.Anchor.TakeoffDllTonTeklifMetrajIcindber_tr"),
                    Notes = Dil.Fmt("App.Anchor.TakeoffDllMetinDllKokFrekansB", count, anchor.StrandCount, totalAnchorLengthM)
                });
                // This is the net grout volume; waste is added only to the section total.
                result.Items.Add(new TakeoffLineItem
                {
                    Group = Dil.Anahtar("App.Anchor.TakeoffDllKokEnjeksiyonu_tr"),
                    Description = Dil.Fmt("App.Anchor.TakeoffDllMetinDllDaDayRenvefenD", anchor.Number, anchor.RootDiameter * 1000.0),
                    Quantity = row.GroutVolumeTotalM3,
                    Unit = EngineeringLibrary.Dil("Br_m3"),
                    Notes = Dil.Fmt("App.Anchor.TakeoffDllMetinDllDaDayRenvefenD1", count, anchor.RootLength)
                });
                result.Items.Add(new TakeoffLineItem
                {
                    Group = Dil.Anahtar("App.Anchor.TakeoffDllAnkrajBasliklariPasif_tr"),
                    Description = Dil.Fmt("App.Anchor.TakeoffDllMetinDllDaPasifAnkrajBa", anchor.Number),
                    PieceCount = row.HeadCount,
                    Quantity = row.HeadCount,
                    Unit = EngineeringLibrary.Dil("Adet"),
                    Notes = Dil.Fmt("App.Anchor.TakeoffDllAkituyuMBolgesininSonunaGo_tr")
                });
            }
            else
            {
                // The active branch repeats the first three items under separate group keys, then
                // adds a head item and a stressing item.
                result.Items.Add(new TakeoffLineItem
                {
                    Group = Dil.Anahtar("App.Anchor.TakeoffDllDelgiMetraji_tr1"),
                    Description = Dil.Fmt("App.Anchor.TakeoffDllMetinDllDaDayRenvefenD2", anchor.Number, anchor.Depth, anchor.RootDiameter * 1000.0),
                    Quantity = row.DrillLengthTotalM,
                    Unit = EngineeringLibrary.Dil("mr"),
                    PozNumber = input.IncludeTenderPoz ? Dil.Anahtar("App.Anchor.TakeoffDllEtminatMetraji_tr") : string.Empty,
                    Notes = Dil.Fmt("App.Anchor.TakeoffDllMetinDllDeliHerBiriO", count, totalAnchorLengthM, anchor.FreeLength, anchor.RootLength, input.HeadAllowanceM)
                });
                result.Items.Add(new TakeoffLineItem
                {
                    Group = Dil.Anahtar("App.Anchor.TakeoffDllTendonAgirligiTon1"),
                    Description = Dil.Fmt("App.Anchor.TakeoffDllMetinDllDaOSO1", anchor.Number, anchor.StrandCount, anchor.StrandDiameter),
                    DiameterMm = 0,
                    PieceCount = count * anchor.StrandCount,
                    TotalLengthM = count * totalAnchorLengthM * anchor.StrandCount,
                    WeightKg = row.SteelWeightTotalKg,
                    Quantity = row.SteelWeightTotalKg / 1000.0,
                    Unit = Dil.Anahtar("App.Anchor.TakeoffDllTonTeklifMetrajIcindber_tr"),
                    Notes = Dil.Fmt("App.Anchor.TakeoffDllMetinDllKokFrekansB", count, anchor.StrandCount, totalAnchorLengthM)
                });
                result.Items.Add(new TakeoffLineItem
                {
                    Group = Dil.Anahtar("App.Anchor.TakeoffDllKokEnjeksiyonu_tr1"),
                    Description = Dil.Fmt("App.Anchor.TakeoffDllMetinDllDaDayRenvefenD3", anchor.Number, anchor.RootDiameter * 1000.0),
                    Quantity = row.GroutVolumeTotalM3,
                    Unit = EngineeringLibrary.Dil("Br_m3"),
                    Notes = Dil.Fmt("App.Anchor.TakeoffDllMetinDllDaDayRenvefenD1", count, anchor.RootLength)
                });
                // The head and stressing items share one group key; for an active row both
                // quantities equal the anchor count.
                result.Items.Add(new TakeoffLineItem
                {
                    Group = Dil.Anahtar("App.Anchor.TakeoffDllAnkrajBasliklariAktif_tr"),
                    Description = Dil.Fmt("App.Anchor.TakeoffDllMetinDllDaAktifAnkrajB", anchor.Number),
                    PieceCount = row.HeadCount,
                    Quantity = row.HeadCount,
                    Unit = EngineeringLibrary.Dil("Adet")
                });
                result.Items.Add(new TakeoffLineItem
                {
                    Group = Dil.Anahtar("App.Anchor.TakeoffDllAnkrajBasliklariAktif_tr"),
                    Description = Dil.Fmt("App.Anchor.TakeoffDllMetinDllDaGermeUygulama", anchor.Number),
                    PieceCount = row.StressingCount,
                    Quantity = row.StressingCount,
                    Unit = EngineeringLibrary.Dil("Adet")
                });
            }
        }

        // Totals are summed from Rows after the loop, not from Items.
        result.TotalDrillLengthM = result.Rows.Sum(g => g.DrillLengthTotalM);
        result.TotalSteelWeightKg = result.Rows.Sum(g => g.SteelWeightTotalKg);
        // Waste raises the net weight, e.g. 1000 kg with 5 percent gives 1050 kg, or 1.05 t.
        result.TotalSteelOrderKg = result.TotalSteelWeightKg * (1.0 + input.SteelWastePercent / 100.0);
        result.TotalSteelOrderTon = result.TotalSteelOrderKg / 1000.0;
        result.TotalGroutVolumeM3 = result.Rows.Sum(g => g.GroutVolumeTotalM3);
        result.TotalGroutOrderM3 = result.TotalGroutVolumeM3 * (1.0 + input.GroutWastePercent / 100.0);
        // Passive rows are left out here because their heads are counted in PassiveHeadCount.
        result.TotalHeadCount = result.Rows.Where(g => !g.Passive).Sum(g => g.HeadCount);
        result.TotalStressingCount = result.Rows.Sum(g => g.StressingCount);

        // The passive rows are filtered once and then reused for each passive subtotal.
        var passiveRows = result.Rows.Where(g => g.Passive).ToList();
        result.PassiveAnchorCount = passiveRows.Sum(g => g.CountAlongFrontage);
        result.PassiveDrillLengthM = passiveRows.Sum(g => g.DrillLengthTotalM);
        result.PassiveSteelWeightKg = passiveRows.Sum(g => g.SteelWeightTotalKg);
        result.PassiveGroutVolumeM3 = passiveRows.Sum(g => g.GroutVolumeTotalM3);
        result.PassiveHeadCount = passiveRows.Sum(g => g.HeadCount);

        if (input.IncludeApproximateCost)
        {
            // Drilling is priced on the net length, while steel and grout are priced on order
            // quantities that include waste.
            result.DrillingCostTl = result.TotalDrillLengthM * input.DrillingUnitPriceTlPerM;
            result.SteelCostTl = result.TotalSteelOrderTon * input.SteelUnitPriceTlPerTon;
            result.GroutCostTl = result.TotalGroutOrderM3 * input.GroutUnitPriceTlPerM3;
            // Active and passive heads are priced together at one unit price.
            result.HeadCostTl = (result.TotalHeadCount + result.PassiveHeadCount) * input.HeadUnitPriceTlPerPiece;
            result.StressingCostTl = result.TotalStressingCount * input.StressingUnitPriceTlPerPiece;
            result.TotalCostTl = result.DrillingCostTl + result.SteelCostTl + result.GroutCostTl + result.HeadCostTl + result.StressingCostTl;
        }

        if (input.IncludeTenderPoz)
        {
            // Four tender items are always added here, and a fifth for passive heads only when any
            // exist. The stressing item uses TotalHeadCount, which equals TotalStressingCount
            // because active rows carry equal head and stressing counts.
            result.TenderPozItems.Add(new TenderPozItem { PozNumber = Dil.Anahtar("App.Anchor.TakeoffDllEtminatMetraji_tr"), Description = Dil.Anahtar("App.Anchor.TakeoffDllZeminAnkraj_tr"), Unit = EngineeringLibrary.Dil("mr"), Quantity = result.TotalDrillLengthM, Notes = Dil.Anahtar("App.Anchor.TakeoffDllDllDlyanArmaturYoneltIKuyubilesenOlcumu_tr") });
            result.TenderPozItems.Add(new TenderPozItem { PozNumber = Dil.Anahtar("App.Anchor.TakeoffDllOnerilenPoz_tr"), Description = Dil.Fmt("App.Anchor.TakeoffDllMetinDllDiHiSeviPaslanmazDal"), Unit = Dil.Anahtar("App.Anchor.TakeoffDllTonTeklifMetrajIcindber_tr"), Quantity = result.TotalSteelOrderTon, Notes = Dil.Anahtar("App.Anchor.TakeoffDllKokTakribiAgirligindb_tr") });
            result.TenderPozItems.Add(new TenderPozItem { PozNumber = Dil.Anahtar("App.Anchor.TakeoffDllOnerilenPoz_tr1"), Description = Dil.Anahtar("App.Anchor.TakeoffDllYuksekBasincliEnjeksiyon_tr"), Unit = EngineeringLibrary.Dil("Br_m3"), Quantity = result.TotalGroutOrderM3 });
            result.TenderPozItems.Add(new TenderPozItem { PozNumber = Dil.Anahtar("App.Anchor.TakeoffDllOnerilenPoz_tr2"), Description = Dil.Anahtar("App.Anchor.TakeoffDllKontrolluGermeUygulama_tr"), Unit = EngineeringLibrary.Dil("Adet"), Quantity = result.TotalHeadCount });
            if (result.PassiveHeadCount > 0)
                result.TenderPozItems.Add(new TenderPozItem { PozNumber = Dil.Anahtar("App.Anchor.TakeoffDllDiOnerilenPoz_tr"), Description = Dil.Fmt("App.Anchor.TakeoffDllMetinDllDiPasifAnkra"), Unit = EngineeringLibrary.Dil("Adet"), Quantity = result.PassiveHeadCount });
        }

        // Three warnings are always added; the others depend on the drawing check, passive anchors
        // and the tender option.
        result.Warnings.Add(Dil.Fmt("App.Anchor.TakeoffDllTendonUzunlukUygunlasHerZemin_tr"));
        if (AnkrajYerlesimi.BaskaPaftadaCiziliyor(project, section)) { result.Warnings.Add(Dil.Fmt("App.Anchor.TakeoffDllAnkrajlarZaatenCiziliBas_tr")); }
        result.Warnings.Add(Dil.Anahtar("App.Anchor.TakeoffDllTichagkpysikpanciticbyhesaptakipolongsigmT_tr"));
        result.Warnings.Add(Dil.Anahtar("App.Anchor.TakeoffDllSistemProojeninMHendislikHesaplariKtr"));
        // Both passive warnings are added only when at least one passive anchor is counted along
        // the frontage.
        if (result.PassiveAnchorCount > 0)
        {
            result.Warnings.Add(Dil.Fmt("App.Anchor.TakeoffDllPasifAnkrajlarIcinTensionSifri_tr"));
            result.Warnings.Add(Dil.Fmt("App.Anchor.TakeoffDllPasifAnkrajlarIcinAnkrajBasligi_tr"));
        }
        if (input.IncludeTenderPoz)
        {
            result.Warnings.Add(Dil.Anahtar("App.Anchor.TakeoffDllPozOnerileriIhaleMetrajiniKolaylastirmakicin_tr"));
        }

        return result;
    }
}
