/*
 * Chooses reinforcement for one shoring section's wall, capping beam and waler beam from a staged
 * analysis, and writes each choice into section.Reinforcement. Design takes the peak moment, shear
 * and axial force and applies the section-force factor. It then sends the section to the diaphragm
 * or bored-pile routine by wall type, and after that sizes the capping beam and the waler beam.
 * Each routine walks its candidate lists from smaller bars and wider spacings toward larger bars
 * and tighter spacings, and keeps the first choice the analysis engines accept. Most routines fall
 * back to the last candidate when nothing passes. GlobalSettings.Load is read afresh in each
 * routine.
 */
using Iksa.Core.Domain;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Iksa.Core.Services.ConcreteDesign;

public static class ReinforcementDesigner
{
    /// <summary>
    /// Lower and upper longitudinal steel ratios for piles: bar counts are bounded by
    /// ceil(0.01·Ag/Abar) and floor(0.04·Ag/Abar) before the search applies its own floors.
    /// </summary>
    public const double MinimumLongitudinalRatio = 0.01;
    private const double MaximumLongitudinalRatio = 0.04;
    /// <summary>
    /// Width limit in metres: it is the floor for waler width and the value the raw capping width
    /// is checked against.
    /// </summary>
    public const double Ts500KirisGenislikMinM = 0.2;
    /// <summary>
    /// Height limit in metres: it is the floor for waler height and for both capping height and
    /// capping width.
    /// </summary>
    public const double Ts500KirisYukseklikMinM = 0.3;
    /// <summary>
    /// Upper bound in cm for capping-beam stirrup spacing; it is also the 20 cm step in the spacing
    /// candidate lists.
    /// </summary>
    public const double BaslikEtriyeAralikTavaniCm = 20d;

    /// <summary>
    /// Longitudinal bar diameters in mm, tried in ascending order so the smallest passing diameter
    /// wins; the last entry is the fallback.
    /// </summary>
    private static readonly double[] DefaultBarDiameters = [16, 18, 20, 22, 25, 28, 32];
    /// <summary>
    /// Stirrup diameters in mm in ascending order; the pile stirrup search falls back to the last
    /// one.
    /// </summary>
    private static readonly double[] StirrupDiameters = [8d, 10d, 12d, 14d];
    /// <summary>
    /// Stirrup spacings in cm from widest to tightest, so the first passing spacing is the widest
    /// allowed; the last entry, 5 cm, is the pile fallback.
    /// </summary>
    private static readonly double[] BaslikEtriyeAralikSecenekleri =
        [25d, BaslikEtriyeAralikTavaniCm, 15d, 12.5d, 10d, 7.5d, 5d];

    /// <summary>
    /// Sizes all reinforcement of one section. The axial force is the largest absolute normal force
    /// over all stages, and a stage whose axial calculation throws is skipped. With a null result
    /// or an empty envelope both peaks are zero, so the method records zero design forces and
    /// returns before covers or bars change.
    /// </summary>
    public static void Design(
        ProjectModel project,
        ShoringSection section,
        StagedAnalysisResult? staged)
    {
        ArgumentNullException.ThrowIfNull(project);
        ArgumentNullException.ThrowIfNull(section);
        var tasarim = section.Reinforcement;
        // A manually adjusted design is left untouched, including its recorded design forces.
        if (tasarim.ManuallyAdjusted)
        {
            return;
        }

        var clampedMaximumMoment = staged?.Envelope.Count > 0 ? staged.Envelope.Max(node => Math.Abs(node.MaximumMoment)) : 0;
        var clampedMaximumShear = staged?.Envelope.Count > 0 ? staged.Envelope.Max(node => Math.Abs(node.MaximumShear)) : 0;
        var maximumAxial = 0.0;
        // Axial forces are gathered only when the envelope has entries, which also guarantees that
        // staged is non-null inside the block.
        if (staged?.Envelope.Count > 0)
        {
            foreach (var stage in staged.Stages)
            {
                try
                {
                    var axial = AxialForceCalculator.Calculate(project, section, stage.Analysis);
                    if (axial.Nodes.Count > 0)
                    {
                        maximumAxial = Math.Max(maximumAxial, axial.Nodes.Max(node => Math.Abs(node.NormalForce)));
                    }
                }
                catch
                {
                    // Eksenel kuvvet bu aşamada hesaplanamadı; diğer aşamalar değerlendirilmeye devam edilir.
                }
            }
        }

        // DesignAxialKn is only recorded here; the diaphragm check below passes zero axial force,
        // and the pile routine takes its own loads from PileDesignLoads.
        tasarim.DesignMomentKnm = clampedMaximumMoment;
        tasarim.DesignShearKn = clampedMaximumShear;
        tasarim.DesignAxialKn = maximumAxial;
        // With negligible moment and shear nothing is resized and the earlier bars stay, although
        // the design forces have already been overwritten.
        if (clampedMaximumMoment <= 1e-6 && clampedMaximumShear <= 1e-6)
        {
            return;
        }

        // Covers are copied from settings before any routine runs, because the section builders
        // below read them from tasarim.
        var ayar = GlobalSettings.Load();
        tasarim.PileCoverCm = ayar.PileCoverCm;
        tasarim.DiaphragmCoverCm = ayar.DiaphragmCoverCm;
        tasarim.CappingCoverCm = ayar.CappingBeamCoverCm;
        tasarim.WalerCoverCm = ayar.WalerBeamCoverCm;

        // The factor is floored at 1.0, so a setting below one never reduces the forces: 120 kNm
        // with a factor of 1.4 gives 168 kNm. The bored-pile routine uses its own factor instead.
        var pekistirmeKatsayisi = Math.Max(1.0, ayar.PartialFactorSectionForce);
        var stirrupMoment = clampedMaximumMoment * pekistirmeKatsayisi;
        var stirrupShear = clampedMaximumShear * pekistirmeKatsayisi;

        // Only diaphragm and bored-pile walls get wall reinforcement; any other wall type goes
        // straight to the beam steps.
        switch (section.WallType)
        {
            case WallType.DiaphragmWall:
                DesignDiaphragmDonati(
                    project, section, tasarim, stirrupMoment, stirrupShear);
                break;
            case WallType.BoredPileWall:
                DesignBoredPileDonati(project, section, tasarim, staged);
                break;
        }
        // The capping beam is sized from the factored moment for every wall type; only its stirrup
        // reselection depends on HasCappingBeam.
        DesignBaslikKirisiDonati(
            project, section, tasarim, stirrupMoment);

        DesignWalerKirisiDonati(project, section, tasarim, staged is null ? null : DestekKuvvetleri.Hesapla(project, section, staged));
    }

    /// <summary>
    /// Runs Design for every section and pairs it with the outcome whose Section is the same
    /// instance. A section with no matching outcome gets a null result, so it ends with zero design
    /// forces unless it is manually adjusted.
    /// </summary>
    public static void DesignAll(
        ProjectModel project,
        IReadOnlyList<SectionAnalysisOutcome> outcomes)
    {
        foreach (var section in project.Sections)
        {
            var outcome = outcomes.FirstOrDefault(item => ReferenceEquals(item.Section, section));
            Design(project, section, outcome?.Result);
        }
    }

    // Kazık boyuna donatısı, genel ve sarılma bölgesi etriyeleri seçilir.
    private static void DesignBoredPileDonati(
        ProjectModel project,
        ShoringSection section,
        SectionReinforcement tasarim,
        StagedAnalysisResult? staged)
    {
        // Pile diameter and reinforced-pile spacing are floored at 0.3 m and 0.1 m, so areas and
        // scaled loads stay positive.
        var kazikCapi = Math.Max(0.3, section.Wall.PileDiameter);
        var kazikAraligi = Math.Max(0.1, section.DonatiliKazikAraligi);
        var ayar = GlobalSettings.Load();
        // Pile forces use a factor of at least 1.15, unlike the 1.0 floor in Design.
        var katsayi = Math.Max(1.15, ayar.PartialFactorSectionForce);
        // Loads are scaled by pile spacing and factor. The whole-pile case is always a bending
        // case; the upper and lower zone cases are added only when they are non-zero.
        var tumKazik = PileDesignLoads.Scale(PileDesignLoads.WholePile(project, section, staged), kazikAraligi, katsayi);
        var (ustBolgeHam, altBolgeHam) = PileDesignLoads.Zoned(project, section, staged);
        var ustBolge = PileDesignLoads.Scale(ustBolgeHam, kazikAraligi, katsayi);
        var altBolge = PileDesignLoads.Scale(altBolgeHam, kazikAraligi, katsayi);
        var egilmeDurumlari = new List<PileDesignLoads.Forces> { tumKazik };
        if (!ustBolge.IsZero)
        {
            egilmeDurumlari.Add(ustBolge);
        }
        if (!altBolge.IsZero)
        {
            egilmeDurumlari.Add(altBolge);
        }
        // Shear is checked only for the whole pile and the lower zone.
        var kesmeDurumlari = new List<PileDesignLoads.Forces> { tumKazik };
        if (!altBolge.IsZero)
        {
            kesmeDurumlari.Add(altBolge);
        }
        // The confinement-zone checks use the upper zone, or the whole pile when that zone is
        // empty.
        var sarilmaKuvvetleri = ustBolge.IsZero ? tumKazik : ustBolge;
        var material = ConcreteDesignAdapter.BuildMaterial(project);
        // Gross circular area: a 0.6 m pile gives about 0.283 m².
        var brutAlan = Math.PI * kazikCapi * kazikCapi / 4.0;
        var engine = new SectionAnalysisEngine();
        // A locked diameter narrows the search to that single size.
        var barDiameters = ayar.LockBarDiameter ? new[] { ayar.LockedBarDiameterMm } : DefaultBarDiameters;

        // First pass finds the smallest diameter and bar count that satisfy P-M capacity and the
        // longitudinal rules for every bending case. It uses whatever stirrup values tasarim holds
        // at this point.
        var fitted = false;
        foreach (var candidate in barDiameters)
        {
            var barAlani = Math.PI * Math.Pow(candidate / 1000.0, 2) / 4.0;
            // For a 0.6 m pile with 16 mm bars, Ag/Abar is 1406.25, so the bounds are 15 and 56
            // and the loop tries 15, 17, … 55. The floors of 6 and 12 keep a range open when the
            // bounds collapse.
            var enAzAdet = (int)Math.Ceiling(MinimumLongitudinalRatio * brutAlan / barAlani);
            var enCokAdet = (int)Math.Floor(MaximumLongitudinalRatio * brutAlan / barAlani);
            for (var adet = Math.Max(6, enAzAdet); adet <= Math.Max(12, enCokAdet); adet += 2)
            {
                // A count whose analysis throws is treated as failing, and the next count is
                // tried.
                try
                {
                    if (egilmeDurumlari.All(forces =>
                        {
                            var result = Analyze(candidate, adet, tasarim.PileStirrupDiameterMm,
                                tasarim.PileStirrupSpacingGeneralCm, false, forces);
                            return result.PMCapacitySatisfied && result.Longitudinal.FinalSatisfied;
                        }))
                    {
                        tasarim.PileBarDiameterMm = candidate;
                        tasarim.PileBarCount = adet;
                        fitted = true;
                        break;
                    }
                }
                catch
                {
                }
            }
            if (fitted)
            {
                break;
            }
        }

        // If nothing passes, the largest diameter is used with the 4% count, but never with fewer
        // than 8 bars.
        if (!fitted)
        {
            tasarim.PileBarDiameterMm = barDiameters[^1];
            var enCok = (int)Math.Floor(MaximumLongitudinalRatio * brutAlan
                / (Math.PI * Math.Pow(tasarim.PileBarDiameterMm / 1000.0, 2) / 4.0));
            tasarim.PileBarCount = Math.Max(8, enCok);
        }

        // Locking the bar diameter also locks the stirrup diameter to a single size.
        var stirrupDiameters = ayar.LockBarDiameter ? new[] { ayar.LockedStirrupDiameterMm } : StirrupDiameters;
        // Stirrups are chosen for the bars just picked. If the combined check then fails, bars are
        // enlarged and stirrups are redesigned together.
        DesignPileStirrups();
        if (!PileSatisfied())
        {
            var bulundu = false;
            // Second pass starts at the current diameter and moves upward. At that diameter it
            // begins two bars above the current count; at larger diameters it begins at the 1%
            // count (at least 6). It stops at the larger of the 4% count and 12.
            foreach (var candidate in barDiameters.Where(cap => cap >= tasarim.PileBarDiameterMm - 1e-9))
            {
                var barAlani = Math.PI * Math.Pow(candidate / 1000.0, 2) / 4.0;
                var enCokAdet = Math.Max(12, (int)Math.Floor(MaximumLongitudinalRatio * brutAlan / barAlani));
                var baslangic = Math.Abs(candidate - tasarim.PileBarDiameterMm) < 1e-9
                    ? tasarim.PileBarCount + 2
                    : Math.Max(6, (int)Math.Ceiling(MinimumLongitudinalRatio * brutAlan / barAlani));
                for (var adet = baslangic; adet <= enCokAdet; adet += 2)
                {
                    // Each trial is written into tasarim before DesignPileStirrups and
                    // PileSatisfied run, since both read the bar choice from there.
                    tasarim.PileBarDiameterMm = candidate;
                    tasarim.PileBarCount = adet;
                    DesignPileStirrups();
                    if (PileSatisfied())
                    {
                        bulundu = true;
                        break;
                    }
                }
                if (bulundu)
                {
                    break;
                }
            }

            // If no combination passed, the largest diameter is used with the 4% count (at least
            // 8) and stirrups are sized for it.
            if (!bulundu)
            {
                tasarim.PileBarDiameterMm = barDiameters[^1];
                var enCok = (int)Math.Floor(MaximumLongitudinalRatio * brutAlan
                    / (Math.PI * Math.Pow(tasarim.PileBarDiameterMm / 1000.0, 2) / 4.0));
                tasarim.PileBarCount = Math.Max(8, enCok);
                DesignPileStirrups();
            }
        }

        // Runs the section engine for one force case on a circular pile section built from the
        // given bars, stirrups and zone flag, with the cover and leg count from tasarim.
        AnalysisResult Analyze(double barCap, int barAdet, double etriyeCap, double etriyeAralik,
            bool sarilmaBolgesi, PileDesignLoads.Forces forces) =>
            engine.Analyze(
                ConcreteDesignAdapter.BuildCircularSection(project, section, tasarim.PileCoverCm,
                    barCap, barAdet, etriyeCap, etriyeAralik, tasarim.PileStirrupLegCount, sarilmaBolgesi),
                material,
                ConcreteDesignAdapter.BuildLoad(forces.M, forces.V, forces.N));

        // Confinement-zone check of the stored bar choice against the confinement forces; both the
        // shear rule and the confinement rule must hold.
        bool SarilmaUygun(double etriyeCap, double etriyeAralik)
        {
            var result = Analyze(tasarim.PileBarDiameterMm, tasarim.PileBarCount,
                etriyeCap, etriyeAralik, true, sarilmaKuvvetleri);
            return result.Shear.FinalSatisfied && result.Confinement.FinalSatisfied;
        }

        // For each stirrup diameter, takes the widest general spacing that passes shear in every
        // shear case. It then takes the widest confinement spacing under min(10, max(7.5,
        // general/2)) cm that passes SarilmaUygun: a 25 cm general spacing caps it at 10 cm, while
        // 15 cm or 12.5 cm cap it at 7.5 cm. The first diameter that yields both is stored and
        // true is returned. Otherwise the largest diameter with 5 cm spacings is stored and false
        // is returned.
        bool DesignPileStirrups()
        {
            foreach (var etriyeCap in stirrupDiameters)
            {
                double? genelAralik = null;
                foreach (var aralik in BaslikEtriyeAralikSecenekleri)
                {
                    try
                    {
                        if (kesmeDurumlari.All(forces => Analyze(tasarim.PileBarDiameterMm, tasarim.PileBarCount,
                                etriyeCap, aralik, false, forces).Shear.FinalSatisfied))
                        {
                            genelAralik = aralik;
                            break;
                        }
                    }
                    catch
                    {
                    }
                }
                // Without a passing general spacing this diameter is dropped, and confinement is
                // not tried for it.
                if (!genelAralik.HasValue)
                {
                    continue;
                }

                var sarilmaTavani = Math.Min(10.0, Math.Max(7.5, genelAralik.Value / 2.0));
                double? sarilmaAraligi = null;
                foreach (var aralik in BaslikEtriyeAralikSecenekleri.Where(value => value <= sarilmaTavani + 1e-9))
                {
                    try
                    {
                        if (SarilmaUygun(etriyeCap, aralik))
                        {
                            sarilmaAraligi = aralik;
                            break;
                        }
                    }
                    catch
                    {
                    }
                }
                if (sarilmaAraligi.HasValue)
                {
                    tasarim.PileStirrupDiameterMm = etriyeCap;
                    tasarim.PileStirrupSpacingGeneralCm = genelAralik.Value;
                    tasarim.PileStirrupSpacingConfinementCm = sarilmaAraligi.Value;
                    return true;
                }
            }

            tasarim.PileStirrupDiameterMm = stirrupDiameters[^1];
            tasarim.PileStirrupSpacingGeneralCm = BaslikEtriyeAralikSecenekleri[^1];
            tasarim.PileStirrupSpacingConfinementCm = BaslikEtriyeAralikSecenekleri[^1];
            return false;
        }

        // Full check of the stored design. The confinement zone, at its tighter spacing, must pass
        // P-M, shear, longitudinal and confinement rules. Then the general zone must pass P-M,
        // longitudinal and shear for every bending case. Any exception counts as failure.
        bool PileSatisfied()
        {
            try
            {
                var barCap = tasarim.PileBarDiameterMm;
                var barAdet = tasarim.PileBarCount;
                var etriyeCap = tasarim.PileStirrupDiameterMm;
                var genelAralik = tasarim.PileStirrupSpacingGeneralCm;
                var sarilmaAraligi = tasarim.PileStirrupSpacingConfinementCm;
                var result = Analyze(barCap, barAdet, etriyeCap, sarilmaAraligi, true, sarilmaKuvvetleri);
                if (!result.PMCapacitySatisfied || !result.Shear.FinalSatisfied
                    || !result.Longitudinal.FinalSatisfied || !result.Confinement.FinalSatisfied)
                {
                    return false;
                }
                return egilmeDurumlari.All(forces =>
                {
                    var durum = Analyze(barCap, barAdet, etriyeCap, genelAralik, false, forces);
                    return durum.PMCapacitySatisfied && durum.Longitudinal.FinalSatisfied && durum.Shear.FinalSatisfied;
                });
            }
            catch
            {
                return false;
            }
        }
    }

    /// <summary>
    /// Chooses diaphragm vertical bars and then the horizontal spacing, both with the engine in
    /// non-confinement mode and zero axial force.
    /// </summary>
    private static void DesignDiaphragmDonati(
        ProjectModel project,
        ShoringSection section,
        SectionReinforcement tasarim,
        double desMomentKnm,
        double desShearKn)
    {
        ConcreteDesignAdapter.BuildMaterial(project);
        // Vertical spacings run from widest to tightest, so a smaller diameter wins over a tighter
        // spacing, and each diameter keeps its widest passing spacing.
        var diaphragmAralikSecenekleri = new[] { 25.0, BaslikEtriyeAralikTavaniCm, 15.0, 12.5, 10.0 };

        var fitted = false;
        var ayarDiaphragm = GlobalSettings.Load();
        var aktifAday = ayarDiaphragm.LockBarDiameter
            ? new[] { ayarDiaphragm.LockedBarDiameterMm }
            : DefaultBarDiameters;
        // A candidate passes when the moment capacity reaches the factored design moment and the
        // vertical minimum-area and spacing rules hold. If none passes, the vertical values
        // already in tasarim are kept.
        foreach (var candidate in aktifAday)
        {
            foreach (var spacing in diaphragmAralikSecenekleri)
            {
                try
                {
                    var input = ConcreteDesignAdapter.BuildDiaphragmInput(
                        project, section, tasarim.DiaphragmCoverCm,
                        desMomentKnm, desShearKn, 0,
                        automaticSelection: false,
                        verticalBarDiameterMm: candidate,
                        verticalBarSpacingCm: spacing,
                        isConfinementZone: false,
                        horizontalBarDiameterMm: tasarim.DiaphragmHorizontalBarDiameterMm,
                        horizontalBarSpacingCm: tasarim.DiaphragmHorizontalSpacingCm);
                    var result = new DiaphragmWallEngine().Analyze(input);
                    var ok = result.Vertical.MinimumAreaSatisfied
                          && result.Vertical.SpacingSatisfied;
                    if (result.Capacity.MomentCapacityKnm >= desMomentKnm && ok)
                    {
                        tasarim.DiaphragmVerticalBarDiameterMm = candidate;
                        tasarim.DiaphragmVerticalSpacingCm = spacing;
                        fitted = true;
                        break;
                    }
                }
                catch
                {
                }
            }
            if (fitted)
            {
                break;
            }
        }

        // Horizontal spacing is searched with the vertical choice now stored and the existing
        // horizontal diameter. Only the horizontal minimum-area and spacing rules decide, and 7.5
        // cm is used when nothing passes.
        var horizontalSpacings = new[] { 25.0, BaslikEtriyeAralikTavaniCm, 15.0, 12.5, 10.0, 7.5 };
        var horizontalFitted = false;
        foreach (var spacing in horizontalSpacings)
        {
            try
            {
                var checkInput = ConcreteDesignAdapter.BuildDiaphragmInput(
                    project, section, tasarim.DiaphragmCoverCm,
                    desMomentKnm, desShearKn, 0,
                    automaticSelection: false,
                    verticalBarDiameterMm: tasarim.DiaphragmVerticalBarDiameterMm,
                    verticalBarSpacingCm: tasarim.DiaphragmVerticalSpacingCm,
                    isConfinementZone: false,
                    horizontalBarDiameterMm: tasarim.DiaphragmHorizontalBarDiameterMm,
                    horizontalBarSpacingCm: spacing);
                var checkResult = new DiaphragmWallEngine().Analyze(checkInput);
                var areaOk = checkResult.Horizontal.MinimumAreaSatisfied
                          && checkResult.Horizontal.SpacingSatisfied;
                if (!areaOk)
                {
                    continue;
                }
                tasarim.DiaphragmHorizontalSpacingCm = spacing;
                // Diyaframda etriye adımı yatay donatı adımıyla eşleştirilir.
                tasarim.DiaphragmStirrupSpacingCm = spacing;
                horizontalFitted = true;
                break;
            }
            catch
            {
            }
        }
        if (!horizontalFitted)
        {
            tasarim.DiaphragmHorizontalSpacingCm = horizontalSpacings[^1];
            tasarim.DiaphragmStirrupSpacingCm = horizontalSpacings[^1];
        }
    }

    // Başlık kirişi etriyesi Ts500 denetimini sağlamıyorsa yeniden seçilir,
    // ardından boyuna donatı çapı ve adetleri belirlenir.
    private static void DesignBaslikKirisiDonati(
        ProjectModel project,
        ShoringSection section,
        SectionReinforcement tasarim,
        double desMomentKnm)
    {
        // Only the design steel area and the floored width and height are used here; the design
        // area is the largest of the required area and both minimum areas.
        var (_, _, _, asTasarim, genislik, yukseklik, _, _) = BaslikKirisiGereksinimi(project, section,
            tasarim.CappingCoverCm, desMomentKnm);
        // The current stirrups are checked first. They are replaced only if they fail the area or
        // spacing rule and the wall actually has a capping beam.
        var denetim = BaslikKirisiTs500(project, section, tasarim.CappingCoverCm,
            tasarim.CappingStirrupDiameterMm, tasarim.CappingStirrupSpacingCm);
        if (section.Wall.HasCappingBeam && (!denetim.EtriyeAlanUygun || !denetim.EtriyeAralikUygun))
        {
            var bulundu = false;
            // Candidates are the diameters not smaller than the current one; above 14 mm the list
            // is just the current diameter. Since SMaxCm never exceeds 20 cm, the search
            // effectively starts at 20 cm. If nothing passes, the current stirrups are kept.
            var capAdaylari = StirrupDiameters
                .Where(cap => cap + 1e-9 >= tasarim.CappingStirrupDiameterMm)
                .DefaultIfEmpty(tasarim.CappingStirrupDiameterMm);
            foreach (var etriyeCap in capAdaylari)
            {
                foreach (var aralik in BaslikEtriyeAralikSecenekleri)
                {
                    var aday = BaslikKirisiTs500(project, section, tasarim.CappingCoverCm, etriyeCap, aralik);
                    if (aday.EtriyeAlanUygun && aday.EtriyeAralikUygun)
                    {
                        tasarim.CappingStirrupDiameterMm = etriyeCap;
                        tasarim.CappingStirrupSpacingCm = aralik;
                        bulundu = true;
                        break;
                    }
                }
                if (bulundu)
                {
                    break;
                }
            }
        }

        // Longitudinal capping bars are sized whether or not the wall has a capping beam.
        var ayarB = GlobalSettings.Load();
        // The stirrup layout is solved in cm from the floored dimensions and the final stirrup,
        // with twice the hook allowance setting; the longitudinal layout is then fitted inside it.
        var etriyeYerler = EtriyeDuzeni.Coz(genislik * 100, yukseklik * 100,
            tasarim.CappingCoverCm, tasarim.CappingStirrupDiameterMm,
            2.0 * ayarB.EtriyeKancaPayiGecerli, ayarB.CiftEtriyeDuseyYerlesim,
            ayarB.CiftEtriyeYatayYerlesim, 0.0);
        // The first diameter whose area-governed count lies between 3 and 10 is taken. Top and
        // bottom each get the largest of that count, the top and bottom layout counts, and 4. Side
        // bars use the same diameter.
        foreach (var aday in DefaultBarDiameters)
        {
            var sonuc = BoyunaDonatiDuzeni.Coz(etriyeYerler, aday, asTasarim);
            var adet = sonuc.AlanGeregiAdet;
            if (adet >= 3 && adet <= 10)
            {
                tasarim.CappingBarDiameterMm = aday;
                var yuzAdet = Math.Max(4, Math.Max(sonuc.AlanGeregiAdet, Math.Max(sonuc.UstAdet, sonuc.AltAdet)));
                tasarim.CappingTopBarCount = yuzAdet;
                tasarim.CappingBottomBarCount = yuzAdet;
                tasarim.CappingSideCount = sonuc.YanAdetTekYuz;
                tasarim.CappingSideDiameterMm = aday;
                return;
            }
        }

        // The largest diameter is the fallback, whatever count it needs.
        var sonCap = DefaultBarDiameters[^1];
        var sonSonuc = BoyunaDonatiDuzeni.Coz(etriyeYerler, sonCap, asTasarim);
        tasarim.CappingBarDiameterMm = sonCap;
        var eksen = Math.Max(4, Math.Max(sonSonuc.AlanGeregiAdet, Math.Max(sonSonuc.UstAdet, sonSonuc.AltAdet)));
        tasarim.CappingTopBarCount = eksen;
        tasarim.CappingBottomBarCount = eksen;
        tasarim.CappingSideCount = sonSonuc.YanAdetTekYuz;
        tasarim.CappingSideDiameterMm = sonCap;
    }

    /// <summary>
    /// Başlık kirişi için tasarım momentini, gerekli ve asgari boyuna donatı
    /// alanlarını, kesit ölçülerini ve uygulanan asgari donatı kuralını döndürür.
    /// </summary>
    public static (double rebarCounts, double pmEnBastircDonati, double zorunluMin, double Mrd, double b, double h, double d,
        (string marker, double minF, bool karar) last)
        BaslikKirisiGereksinimi(
            ProjectModel project,
            ShoringSection section,
            double coverCm,
            double designMoment,
            GlobalSettings? ayar = null)
    {
        // The moment is spread over the pile spacing as designMoment·L²/10, with L floored at 0.1
        // m: 150 with a 1.2 m spacing gives 21.6.
        var projeksSpan = Math.Max(0.1, section.Wall.PileSpacing);
        var M5 = designMoment * projeksSpan * projeksSpan / 10.0;

        // Effective depth removes the cover and another 0.02 m: a height of 0.6 m with 5 cm cover
        // gives 0.53 m.
        var h = Math.Max(Ts500KirisYukseklikMinM, section.Wall.EtkinBaslikH);
        var b = Math.Max(Ts500KirisYukseklikMinM, section.Wall.EtkinBaslikB);
        var d = h - coverCm / 100.0 - 0.02;
        var fyd = project.Materials.RebarFyk / 1.15;

        // The required area uses a lever arm of 0.9·d, with d floored at 0.05 m, and fyd from
        // RebarFyk/1.15. The minimum rules use the material's own Fctd and Fyd.
        var asGerek = M5 / (0.9 * Math.Max(0.05, d) * fyd);
        var material = ConcreteDesignAdapter.BuildMaterial(project);
        var (asmaxRule, rule) = BaslikAsgariKurali(ayar ?? GlobalSettings.Load(),
            material.Fctd, material.Fyd, b, Math.Max(0.05, d));
        // The 0.8·fctd/fyd minimum is always evaluated, even when the settings call for a fixed
        // ratio. karar is true only when this minimum exceeds both the required area and the
        // settings minimum.
        var asmax = material.Fyd > 1e-12
            ? 0.8 * material.Fctd / material.Fyd * b * Math.Max(0.05, d)
            : 0.0;
        var asToAdd = Math.Max(asGerek, asmaxRule);
        var karar = asmax > asToAdd + 1e-12;
        // Slots in order: distributed moment, required area, settings minimum, design area, then
        // dimensions. The last slot groups the rule text, the 0.8 minimum and karar.
        return (M5, asGerek, asmaxRule,
            Math.Max(asToAdd, asmax), b, h, d, (rule, asmax, karar));
    }

    // Başlık kirişi etriye denetimi: asgari etriye alanı, etriye aralığı
    // üst sınırı ve kesit genişliği/yüksekliği alt sınırları.
    public readonly record struct BaslikTs500Denetimi(
        double AswSMin, double AswSMevcut, double SMaxCm,
        int KolSayisi, bool EtriyeAlanUygun, bool EtriyeAralikUygun,
        bool GenislikUygun, bool YukseklikUygun);

    /// <summary>
    /// Minimum stirrup area per metre is 0.3·fctd/fyd·b, with b floored at 0.3 m. There are 4 legs
    /// when EtriyeDuzeni.Gerekli returns true and 2 otherwise. Two 10 mm legs at 15 cm give about
    /// 1.05e-3 per metre. Spacing must not exceed min(d/2, 20) cm. The width and height flags
    /// compare the raw, unfloored dimensions.
    /// </summary>
    public static BaslikTs500Denetimi BaslikKirisiTs500(
        ProjectModel project,
        ShoringSection section,
        double coverCm,
        double etriyeCapMm,
        double etriyeAralikCm)
    {
        var b = section.Wall.EtkinBaslikB;
        var h = section.Wall.EtkinBaslikH;
        var bReal = Math.Max(Ts500KirisYukseklikMinM, b);
        var hReal = Math.Max(Ts500KirisYukseklikMinM, h);
        var d = Math.Max(0.05, hReal - coverCm / 100.0 - 0.02);
        var material = ConcreteDesignAdapter.BuildMaterial(project);
        var asMin = material.Fyd > 1e-12 ? 0.3 * material.Fctd / material.Fyd * bReal : 0.0;
        var legCount = 2 * (EtriyeDuzeni.Gerekli(bReal * 100.0, hReal * 100.0) ? 2 : 1);
        // A negative diameter counts as zero, and the spacing floor keeps a zero spacing from
        // dividing by zero.
        var selectedAreaPerMeter = legCount * Math.PI
            * Math.Pow(Math.Max(0, etriyeCapMm) / 1000.0, 2) / 4.0
            / (Math.Max(1e-6, etriyeAralikCm) / 100.0);
        var sMax = Math.Min(d * 100.0 / 2.0, BaslikEtriyeAralikTavaniCm);
        return new BaslikTs500Denetimi(
            asMin, selectedAreaPerMeter, sMax, legCount,
            selectedAreaPerMeter + 1e-12 >= asMin,
            etriyeAralikCm <= sMax + 1e-9,
            b + 1e-9 >= Ts500KirisGenislikMinM,
            h + 1e-9 >= Ts500KirisYukseklikMinM);
    }

    // Rule texts of the capping beam minimum reinforcement; not in the repository.
    private static string TBaslikAsgariSabitOranBasligi => string.Empty;
    private static string TBaslikAsgariSekilKuralAciklamasi => string.Empty;
    private static string TBaslikAsgariSekilKuralAciklamasi2 => string.Empty;

    // Başlık kirişi asgari eğilme donatısı: ayara göre sabit binde oran
    // ya da katsayı·fctd/fyd kuralı uygulanır.
    public static (double asMin, string rule) BaslikAsgariKurali(
        GlobalSettings ayar, double fctd, double fyd, double b, double d)
    {
        // This ratio appears only in the fixed-ratio rule text, next to the chosen ratio.
        var oran_08 = fyd > 1e-12 ? 0.8 * fctd / fyd : 0.0;    // yalnız bilgi
        if (ayar.BaslikAsgariSabitOranKullan)
        {
            // The per-mille setting becomes a ratio: 2 gives 0.002, so with b of 0.4 m and d of
            // 0.53 m the minimum is 0.000424.
            var oranMPa = ayar.BaslikAsgariSabitOranBindeGecerli / 1000.0;
            var asMin = oranMPa * b * d;
            return (asMin, Dil.C(TBaslikAsgariSabitOranBasligi,
                oranMPa * 1000.0, oran_08 * 1000.0));
        }
        var katsayi = ayar.BaslikAsgariKatsayiGecerli;
        var asMinKatsayi = fyd > 1e-12 ? katsayi * fctd / fyd * b * d : 0.0;
        // A coefficient of 0.8 selects the first rule text; any other value is passed into the
        // second text.
        if (Math.Abs(katsayi - 0.8) < 1e-9)
        {
            return (asMinKatsayi, Dil.C(TBaslikAsgariSekilKuralAciklamasi));
        }
        return (asMinKatsayi, Dil.C(TBaslikAsgariSekilKuralAciklamasi2, katsayi));
    }

    private static void DesignWalerKirisiDonati(
        ProjectModel project,
        ShoringSection section,
        SectionReinforcement tasarim,
        DestekKuvvetiSonucu? kuvvetler = null)
    {
        // Pasif desteklerde kuşak kirişi donatısı tasarlanmaz.
        var anchors = section.Anchors
            .Where(anchor => anchor.HasWalerBeam && !anchor.Passive)
            .ToList();
        // With no active anchor carrying a waler beam, the waler fields stay as they were.
        if (anchors.Count == 0)
        {
            return;
        }

        // The governing anchor has the largest design force times spacing; only the first item of
        // AnkrajTasarimYuku's result is used.
        var (tasarimAnkraj, ankrajKuvveti) = anchors
            .Select(anchor => (
                Anchor: anchor,
                Force: DestekKuvvetleri.AnkrajTasarimYuku(
                    anchor, kuvvetler).Item1))
            .OrderByDescending(item => item.Force * item.Anchor.Spacing)
            .First();
        // Waler moment is force·spacing/10: 300 at 2.5 m gives 75.
        var aesadMoment = ankrajKuvveti * tasarimAnkraj.Spacing / 10.0;
        var yukseklik = Math.Max(Ts500KirisYukseklikMinM, tasarimAnkraj.BeamHeight);
        var genislik = Math.Max(Ts500KirisGenislikMinM, tasarimAnkraj.BeamWidth);

        var donatiCoverM = tasarim.WalerCoverCm / 100.0;
        // Required area uses 0.9·d and RebarFyk/1.15, then is raised to at least 0.0018·b·h, which
        // is 0.00027 for 0.3 m by 0.5 m.
        var d = yukseklik - donatiCoverM - 0.02;
        var fyd = project.Materials.RebarFyk / 1.15;
        var asGerek = aesadMoment / (0.9 * Math.Max(0.05, d) * fyd);
        asGerek = Math.Max(asGerek, 0.0018 * genislik * yukseklik);

        var ayarW = GlobalSettings.Load();
        // The layout uses the waler cover and stirrup diameter already in tasarim; waler stirrups
        // are not resized here.
        var etriyeYerler = EtriyeDuzeni.Coz(genislik * 100, yukseklik * 100,
            tasarim.WalerCoverCm, tasarim.WalerStirrupDiameterMm,
            2.0 * ayarW.EtriyeKancaPayiGecerli, ayarW.CiftEtriyeDuseyYerlesim,
            ayarW.CiftEtriyeYatayYerlesim, 0.0);
        double tasarimCap = 0;
        BoyunaDonatiDuzeni.Sonuc donatiSonuc = default;
        // The same 3 to 10 count rule as the capping beam applies. Top and bottom take the larger
        // layout count with a floor of 3, without the area-governed count.
        foreach (var aday in DefaultBarDiameters)
        {
            var sonuc2 = BoyunaDonatiDuzeni.Coz(etriyeYerler, aday, asGerek);
            var n2 = sonuc2.AlanGeregiAdet;
            if (n2 >= 3 && n2 <= 10)
            {
                donatiSonuc = sonuc2;
                tasarimCap = aday;
                tasarim.WalerTopBottomDiameterMm = tasarimCap;
                var eksen2 = Math.Max(3, Math.Max(donatiSonuc.UstAdet, donatiSonuc.AltAdet));
                tasarim.WalerTopCount = eksen2;
                tasarim.WalerBottomCount = eksen2;
                tasarim.WalerSideCount = donatiSonuc.YanAdetTekYuz;
                tasarim.WalerSideDiameterMm = tasarimCap;
                return;
            }
        }
        // The largest diameter is the fallback, whatever count it needs.
        donatiSonuc = BoyunaDonatiDuzeni.Coz(
            etriyeYerler, DefaultBarDiameters[^1], asGerek);
        tasarimCap = DefaultBarDiameters[^1];
        tasarim.WalerTopBottomDiameterMm = tasarimCap;
        var eksen = Math.Max(3, Math.Max(donatiSonuc.UstAdet, donatiSonuc.AltAdet));
        tasarim.WalerTopCount = eksen;
        tasarim.WalerBottomCount = eksen;
        tasarim.WalerSideCount = donatiSonuc.YanAdetTekYuz;
        tasarim.WalerSideDiameterMm = tasarimCap;
        return;
    }
}
