/*
 * Works out ordered steel and lagging quantities for one shoring section and a given frontage
 * length. Berlin walls get soldier-pile steel, timber lagging and an optional tender line.
 * Diaphragm and cast-in-place walls get waler-beam steel instead. Both branches build up totals,
 * line items and warnings in one result object. The two wall-type tests match different enum
 * values, so at most one branch runs, and any other wall type returns an empty result.
 */
using Iksa.Core.Domain;

namespace Iksa.Core.Services.ConcreteDesign;

/// <summary>
/// Metraj tarafında Berlin duvarında asker kazık çeliği ve ahşap kaplama hacmini,
/// diyafram/yerinde dökme duvarlarda ise kuşak kirişi çeliğini türetir.
/// Ağırlıklar toplam kg olarak ve kalem açıklamalarında ayrı ayrı tutulur.
/// </summary>
public static class SteelWallAccessoriesTakeoffEngine
{
    /// <summary>
    /// Multiplying a cross-section area in m² by this density gives a unit weight in kg per metre,
    /// which both branches then multiply by a length.
    /// </summary>
    private const double SteelDensityKgPerM3 = 7850.0;

    public static SteelWallAccessoriesTakeoffResult Calculate(ProjectModel project, ShoringSection section, SteelWallAccessoriesTakeoffInput input)
    {
        // A frontage of zero or less throws before any result is built, so every quantity below
        // can assume a positive length.
        if (input.FrontageLengthM <= 0)
            throw new ArgumentException(aya.bcb.anq());

        var result = new SteelWallAccessoriesTakeoffResult();
        // Turns the waste percentage into a factor: 5 % gives 1.05, and 0 gives 1, which means no
        // allowance.
        double wasteMultiplier = 1 + (input.SteelWastePercent / 100.0);

        if (section.WallType == WallType.BerlinWall)
        {
            // The profile must match by exact name. If none matches, a warning is added and the
            // soldier, lagging and tender entries are all skipped.
            var soldier = EngineeringLibrary.SoldierProfileSections.FirstOrDefault(b => b.Name == section.Wall.SoldierProfile);
            if (soldier is null)
            {
                result.Warnings.Add(aya.bcb.auk());
            }
            else
            {
                // The spacing is floored at 0.1 here but is only used in the description text. The
                // pile count comes from KazikDizilimi.Adet.
                double spacing = Math.Max(0.1, section.Wall.SoldierSpacing);
                double soldierCount = KazikDizilimi.Adet(project, section, input.FrontageLengthM);
                double soldierLength = section.Wall.Height;
                // Example: area 0.01 m², height 8 m, 20 soldiers and 5 % waste give
                // 0.01·8·20·7850·1.05 = 13188 kg.
                double soldierWeight = soldier.Area * soldierLength * soldierCount * SteelDensityKgPerM3 * wasteMultiplier;
                result.SoldierSteelOrderKg = soldierWeight;
                // PieceCount truncates any fractional count. Quantity is the same weight expressed
                // in tonnes.
                result.Items.Add(new()
                {
                    Group = aya.bcb.auL(),
                    Description = Dil.C(aya.bcb.aul(), section.Wall.SoldierProfile, spacing),
                    PieceCount = (int)soldierCount,
                    TotalLengthM = soldierLength * soldierCount,
                    UnitWeightKgPerM = soldier.Area * SteelDensityKgPerM3,
                    WeightKg = soldierWeight,
                    Quantity = soldierWeight / 1000.0,
                    Unit = aya.bcb.anU(),
                    Notes = Dil.C(aya.bcb.auM(), (int)soldierCount, soldierLength, input.SteelWastePercent)
                });

                // Lagging is gross frontage times wall height. For example, 20 m × 8 m = 160 m²,
                // and at a thickness of 0.05 this gives 8 m³.
                double laggingArea = input.FrontageLengthM * section.Wall.Height;
                double laggingVolume = laggingArea * section.Wall.LaggingThickness;
                result.LaggingVolumeM3 = laggingVolume;
                result.Items.Add(new()
                {
                    Group = aya.bcb.aum(),
                    Description = aya.bcb.auN(),
                    Quantity = laggingVolume,
                    Unit = aya.bcb.anW(),
                    Notes = Dil.C(aya.bcb.aun(), laggingArea, section.Wall.LaggingThickness)
                });

                // The tender line repeats the soldier steel tonnage and exists only when the
                // profile was found.
                if (input.IncludeTenderPoz)
                {
                    result.TenderPozItems.Add(new()
                    {
                        PozNumber = aya.bcb.t(),
                        Description = aya.bcb.auO(),
                        Unit = aya.bcb.anU(),
                        Quantity = soldierWeight / 1000.0,
                        Notes = aya.bcb.auo()
                    });
                }
            }
        }

        if (section.WallType is WallType.DiaphragmWall or WallType.CastInPlace)
        {
            // Each anchor or strut row flagged HasWalerBeam adds one full run of waler along the
            // frontage.
            int typicalUnitPerEntry = section.Anchors.Count(b => b.HasWalerBeam) + section.Struts.Count(b => b.HasWalerBeam);
            if (typicalUnitPerEntry == 0)
            {
                result.Warnings.Add(aya.bcb.auP());
            }
            else
            {
                // If SteelWalerProfileType differs from the fixed string, the box list is
                // searched; otherwise the beam list is searched.
                IReadOnlyList<SteelBeamSection> complexSections = section.Wall.SteelWalerProfileType != aya.bcb.aBM()
                    ? EngineeringLibrary.SteelBoxSections
                    : EngineeringLibrary.SteelBeamSections;
                // The fallback order is the named profile in the chosen list, then a fixed
                // box-section name, then the first box section. Indexing [0] throws if the box
                // list is empty.
                var walerSection = complexSections.FirstOrDefault(b => b.Name == section.Wall.SteelWalerProfileName)
                    ?? EngineeringLibrary.SteelBoxSections.FirstOrDefault(b => b.Name == aya.bcb.cH())
                    ?? EngineeringLibrary.SteelBoxSections[0];
                // Example: a 30 m frontage with 2 waler levels gives 60 m of waler.
                double frontageLength = input.FrontageLengthM * typicalUnitPerEntry;
                double walerWeight = walerSection.Area * frontageLength * SteelDensityKgPerM3 * wasteMultiplier;
                result.WalerSteelOrderKg = walerWeight;

                // This is true only when the requested name exists in the chosen list. A fallback
                // section makes it false, which changes the description suffix and adds the
                // warning below.
                bool selectedProfileIsComplex = complexSections.Any(b => b.Name == section.Wall.SteelWalerProfileName);
                result.Items.Add(new()
                {
                    Group = aya.bcb.aup(),
                    Description = $"{walerSection.Name}{(selectedProfileIsComplex ? aya.bcb.auq() : aya.bcb.auQ())}{aya.bcb.Hy()}{typicalUnitPerEntry}{aya.bcb.auR()}",
                    TotalLengthM = frontageLength,
                    UnitWeightKgPerM = walerSection.Area * SteelDensityKgPerM3,
                    WeightKg = walerWeight,
                    Quantity = walerWeight / 1000.0,
                    Unit = aya.bcb.anU(),
                    Notes = Dil.C(aya.bcb.aur(), typicalUnitPerEntry, input.FrontageLengthM, input.SteelWastePercent)
                });

                if (!selectedProfileIsComplex)
                    result.Warnings.Add(Dil.C(aya.bcb.auS(), walerSection.Name));
            }
        }

        return result;
    }
}
