/*
 * Computes a quantity takeoff for a line of piles, or of diaphragm panels, along a frontage,
 * together with its waler rows and an optional capping beam. The output covers concrete volumes,
 * bar counts, cut lengths including laps, steel weights, optional costs and optional tender poz
 * lines. Calculate validates the input and first fills the counts that later steps read: pile
 * count, total pile and waler length, and panel count. It then runs a fixed chain of static Add
 * steps, each appending line items to the one shared PileTakeoffResult. DiyaframMi selects which
 * reinforcement steps run. Totals, poz grouping and warnings come last because they read the items
 * already added.
 */
using System;
using System.Linq;

namespace Iksa.Core.Services.ConcreteDesign;

/// <summary>
/// Stateless engine: every step is static and works only on the PileTakeoffResult passed along, so
/// one instance can serve any number of calls.
/// </summary>
public sealed class PileTakeoffEngine
{
    /// <summary>
    /// Builds a complete takeoff for one wall. The pile and waler analysis results supply section
    /// geometry, bar layouts and concrete classes, and the input supplies lengths, spacings, stock
    /// bar data, waste percentages and unit prices.
    /// </summary>
    public PileTakeoffResult Calculate(PileTakeoffInput input, AnalysisResult pile, WalerBeamResult waler)
    {
        // Runs before any arithmetic, so later steps can rely on positive pile length, spacing,
        // frontage, stock length and intervals, and on a non-negative waler row count.
        ValidateInput(input, pile, waler);

        // An explicit KazikAdedi above zero wins. Otherwise, in diaphragm mode the count is the
        // frontage over the spacing rounded up, at least 1; for example 30 m / 0.8 m = 37.5 gives
        // 38. The 1e-10 keeps an exact quotient such as 30 / 0.75 from being pushed to the next
        // integer by floating error. Non-diaphragm walls use KazikDizilimi.PlanKuraliAdet.
        var result = new PileTakeoffResult
        {
            Input = input,
            PileAnalysis = pile,
            WalerAnalysis = waler,
            PileCount = input.KazikAdedi is > 0
                ? input.KazikAdedi.Value
                : (input.DiyaframMi
                    ? Math.Max(1, (int)Math.Ceiling(input.FrontageLengthM / input.PileSpacingM - 1e-10))
                    : KazikDizilimi.PlanKuraliAdet(input.FrontageLengthM, input.PileSpacingM)),
        };
        // Read by the pile concrete volume, the excavation line, drilling cost and the tender
        // excavation item, so it must be set before AddConcreteByWorkflow.
        result.TotalPileLengthM = result.PileCount * input.PileLengthM;
        // Each waler row runs the full frontage; for example 30 m with 2 rows gives 60 m of waler.
        result.TotalWalerLengthM = input.FrontageLengthM * input.WalerRowCount;
        // Panel count is frontage over panel width rounded up, with the width floored at 0.5 m;
        // for example 30 m / 2.5 m gives 12. It stays 0 for pile walls, so diaphragm-only
        // arithmetic never runs on them.
        result.AnoAdedi = input.DiyaframMi
            ? Math.Max(1, (int)Math.Ceiling(input.FrontageLengthM / Math.Max(0.5, input.DiyaframAnoGenisligiM) - 1e-10))
            : 0;

        // Needs PileCount, TotalPileLengthM and AnoAdedi already set; it fills the concrete totals
        // that AddSteelTotals later prices.
        AddConcreteByWorkflow(result);

        if (input.DiyaframMi)
        {
            // Diaphragm reinforcement: vertical bars, horizontal bars, stirrups, ties and lifting
            // bars, each counted per panel through AnoAdedi.
            AddDiyaframBoyunaDonati(result);
            AddDiyaframEnineDonati(result);
            AddDiyaframEtriye(result);
            AddDiyaframCiroz(result);
            AddDiyaframKaldirma(result);
        }
        else
        {
            // Pile reinforcement: longitudinal bars, helical hoops, Z-rods and rings, each
            // multiplied by result.DonatiliKazikAdedi.
            AddBoyunaDonati(result);
            AddPerfore(result);
            AddZRod(result);
            AddKayitli(result);
        }

        // Waler, dowel and capping beam steel is added for both wall types.
        AddWalerLongitudinalBars(result);
        AddWalerStirrups(result);
        AddDowelBars(result);
        AddCappingBeamItems(result);
        // Must follow every reinforcement step, because it sums the weights of the items present
        // at that moment.
        AddSteelTotals(result);
        AddSuggestedPozAndCost(result);
        // Groups bar items by poz number, so it also depends on all reinforcement items being in
        // place.
        AddTenderPozItems(result);
        AddWarnings(result);
        return result;
    }

    /// <summary>
    /// Splits one continuous bar line into stock-length pieces joined by laps. The lap length is
    /// the multiplier times the bar diameter, converted from mm to m. Example: net 30 m, Ø20, 12 m
    /// stock, multiplier 40 gives a 0.8 m lap and ceil(29.2 / 11.2) = 3 pieces. That means 2 laps
    /// and a 31.6 m cut length, which fits in 3 × 12 = 36 m.
    /// </summary>
    public static LapPlan BuildLapPlan(double requiredNetLengthM, double diameterMm, double stockBarLengthM, double lapMultiplier)
    {
        var lapLength = lapMultiplier * diameterMm / 1000.0;
        // A line that fits in one stock bar needs no lap; the 1e-9 tolerance keeps a 12.0 m line
        // on a 12.0 m stock bar from being split.
        if (requiredNetLengthM <= stockBarLengthM + 1e-9)
        {
            return new LapPlan
            {
                RequiredNetLengthM = requiredNetLengthM,
                StockBarLengthM = stockBarLengthM,
                LapLengthM = lapLength,
                PieceCountPerContinuousLine = 1,
                LapCountPerContinuousLine = 0,
                RequiredCutLengthPerContinuousLineM = requiredNetLengthM,
            };
        }

        // Each added piece gains only stock minus lap of net length, so a lap as long as the stock
        // bar could never advance the line and the piece count would not be finite.
        if (lapLength >= stockBarLengthM)
        {
            throw new InvalidOperationException("Bindirme boyu stok çubuk boyunu geçemez/eşit olamaz; donatı serileştirilemiyor.");
        }

        // Her eklemenin boyu kadar çubuk kazanılır: N adet parça → (N−1) ekleme → net+(N−1)·l₀ ≤ N·stok.
        var pieces = (int)Math.Ceiling((requiredNetLengthM - lapLength) / (stockBarLengthM - lapLength));
        // On this path the net length exceeds the stock length, so the line is at least two
        // pieces.
        pieces = Math.Max(2, pieces);
        // Pieces in one line are joined end to end, so a line of N pieces has N − 1 laps.
        var laps = pieces - 1;
        return new LapPlan
        {
            RequiredNetLengthM = requiredNetLengthM,
            StockBarLengthM = stockBarLengthM,
            LapLengthM = lapLength,
            PieceCountPerContinuousLine = pieces,
            LapCountPerContinuousLine = laps,
            RequiredCutLengthPerContinuousLineM = requiredNetLengthM + laps * lapLength,
        };
    }

    /// <summary>
    /// Steel weight per metre from the diameter in mm; for example Ø16 gives 256 / 162 ≈ 1.58 kg/m.
    /// AddReinforcementItem uses it for every bar item.
    /// </summary>
    public static double UnitWeightKgPerM(double diameterMm) => diameterMm * diameterMm / 162.0;

    /// <summary>
    /// Counts rings along one pile, starting at baslangicM and then one ring every aralikM,
    /// counting both ends. Example: an 18 m pile, 1 m start and 2 m interval leave 17 m, so
    /// floor(8.5) + 1 = 9 rings.
    /// </summary>
    public static int RingCountPerPile(double pileLengthM, double aralikM, double baslangicM)
    {
        // A zero or negative interval returns a single ring instead of dividing by zero.
        if (aralikM <= 1e-9)
        {
            return 1;
        }

        // A negative start depth is treated as 0.
        var kalanBoyM = pileLengthM - Math.Max(0.0, baslangicM);
        // If the start depth reaches the pile tip, one ring is still counted.
        if (kalanBoyM <= 1e-9)
        {
            return 1;
        }

        // The 1e-10 keeps an exact quotient such as 16 / 2 from being floored to 7 by floating
        // error.
        return (int)Math.Floor(kalanBoyM / aralikM + 1e-10) + 1;
    }

    /// <summary>
    /// Computes net and order concrete volumes and adds the concrete line items. The pile part is
    /// priced per panel in diaphragm mode and per circular section otherwise. Waler and capping
    /// volumes are added in both modes.
    /// </summary>
    private static void AddConcreteByWorkflow(PileTakeoffResult result)
    {
        var input = result.Input;
        double pileConcreteNet;
        if (input.DiyaframMi)
        {
            // The same 0.5 m floor as in the AnoAdedi calculation, so the volume and the panel
            // count use one width.
            var desiGenislik = Math.Max(0.5, input.DiyaframAnoGenisligiM);
            var desiHacim = input.DiyaframKalinlikM * desiGenislik * input.PileLengthM;
            // Example: 0.6 m thick × 2.5 m wide × 18 m deep = 27 m³ per panel, × 12 panels = 324
            // m³.
            pileConcreteNet = desiHacim * result.AnoAdedi;
        }
        else
        {
            // Section diameter is in cm; for example Ø65 becomes 0.65 m and an area of about 0.332
            // m².
            var sectionDiameterM = result.PileAnalysis.Section.Diameter / 100.0;
            var pileArea = Math.PI * sectionDiameterM * sectionDiameterM / 4.0;
            // Uses the total length of all piles, so 20 piles × 18 m = 360 m gives about 119.5 m³
            // for Ø65.
            pileConcreteNet = pileArea * result.TotalPileLengthM;
        }

        var widthM = result.WalerAnalysis.Input.WidthCm / 100.0;
        var heightM = result.WalerAnalysis.Input.HeightCm / 100.0;
        result.PileConcreteNetM3 = pileConcreteNet;
        // Waler width and height come in cm from the waler analysis input.
        result.WalerConcreteNetM3 = widthM * heightM * result.TotalWalerLengthM;
        // Zero unless both capping dimensions are positive; the capping beam runs the frontage
        // once and is not multiplied by waler rows.
        result.CappingConcreteNetM3 = HasCappingBeam(input) ? input.CappingBeamWidthM * input.CappingBeamHeightM * input.FrontageLengthM : 0.0;
        result.ConcreteNetTotalM3 = result.PileConcreteNetM3 + result.WalerConcreteNetM3 + result.CappingConcreteNetM3;
        // Waste is applied to the sum only; for example 5 % turns 100 m³ net into 105 m³ to order.
        result.ConcreteOrderTotalM3 = result.ConcreteNetTotalM3 * (1.0 + input.ConcreteWastePercent / 100.0);

        if (input.DiyaframMi)
        {
            // Face area of all panels in m², without thickness, so it differs in unit from the m³
            // item that follows.
            var hucreAlani = Math.Max(0.5, input.DiyaframAnoGenisligiM) * input.PileLengthM * result.AnoAdedi;
            result.Items.Add(new TakeoffLineItem
            {
                Group = "Kazık / Diyafram",
                Description = Dil.C("Diyafram duvar betonu — dolu karşı, kalınlık {0:0} cm", new object[] { input.DiyaframKalinlikM * 100.0 }),
                Quantity = hucreAlani,
                Unit = "m2",
                Notes = $"{result.AnoAdedi} ano × {input.DiyaframAnoGenisligiM:0.##} m × " + Dil.C("{0:0.##} m boy", new object[] { input.PileLengthM }),
            });
            // The poz number is filled only when IncludeTenderPoz is set; otherwise it is an empty
            // string.
            result.Items.Add(new TakeoffLineItem
            {
                Group = "Kazık / Diyafram",
                Description = "Diyafram (kazık) beton hacmi — fiyat analizi birimi",
                Quantity = result.PileConcreteNetM3,
                Unit = "m3",
                PozNumber = result.Input.IncludeTenderPoz ? ConcretePoz(result.PileAnalysis.Material.ConcreteClass) : string.Empty,
                Notes = "Fiyat analizi hacmi = (hücre kesit alanı − donatı yuvaları) × boy × ano adedi; kazık adedi = uç sayısı; purlama kapıyı geçen yürüyüş miktarıdır",
            });
            // Counts internal panel joints as one less than the panel count, never below zero,
            // times the panel depth; for example 12 panels at 18 m give 11 × 18 = 198 m.
            result.Items.Add(new TakeoffLineItem
            {
                Group = "Kazık / Diyafram",
                Description = "Dolu karşıçıkmada tüm kesitin aynı seferde dökümü",
                Quantity = Math.Max(0, result.AnoAdedi - 1) * input.PileLengthM,
                Unit = "m",
                Notes = Dil.C("Ara çıtası yok; {0} ano eksen × {1:0.##} m = Σ(Nj + N(j+1))·h·(L·l)/2 = (N−1)·h·L·l", new object[] { Math.Max(0, result.AnoAdedi - 1), input.PileLengthM }),
            });
        }
        else
        {
            // Quantity is the total pile length in metres, and the note text changes with
            // SekantSasirtmali.
            result.Items.Add(new TakeoffLineItem
            {
                Group = "Kazık",
                Description = Dil.C("Boru kazık dökümü — Ø{0:0}", new object[] { result.PileAnalysis.Section.Diameter }),
                Quantity = result.TotalPileLengthM,
                Unit = "m",
                PozNumber = result.Input.IncludeTenderPoz ? PileExcavationPoz(result) : string.Empty,
                Notes = input.SekantSasirtmali
                    ? Dil.C("Saha kartı ({0} × {1:0.##} m): {2} donatılı + {3} sasırtmalı kazık (harç dolgusu = teorik dalma; taşma ayrı not).", new object[] { result.PileCount, input.PileLengthM, result.DonatiliKazikAdedi, result.PileCount - result.DonatiliKazikAdedi })
                    : Dil.C("Sekant dizilim boyu = kazık sayısı × kazık boyu = {0} × {1:0.##} m.", new object[] { result.PileCount, input.PileLengthM }),
            });
            result.Items.Add(new TakeoffLineItem
            {
                Group = "Kazık",
                Description = "Kazık (boru kazık) beton hacmi — fiyat analizi birimi",
                Quantity = result.PileConcreteNetM3,
                Unit = "m3",
                PozNumber = result.Input.IncludeTenderPoz ? ConcretePoz(result.PileAnalysis.Material.ConcreteClass) : string.Empty,
            });
        }

        // Added for both wall types and priced by the waler concrete class, not the pile class.
        result.Items.Add(new TakeoffLineItem
        {
            Group = "Kazık",
            Description = "Waler/kuşaklama başlığı betonu — fiyat analizi hacmi",
            Quantity = result.WalerConcreteNetM3,
            Unit = "m3",
            PozNumber = result.Input.IncludeTenderPoz ? ConcretePoz(result.WalerAnalysis.Input.Material.ConcreteClass) : string.Empty,
            Notes = Dil.C("Kuşak sırası: {0}; cephe boyu = {1:0.##} m", new object[] { result.Input.WalerRowCount, result.Input.FrontageLengthM }),
        });

        if (HasCappingBeam(input))
        {
            result.Items.Add(new TakeoffLineItem
            {
                Group = "Kazık",
                Description = "Kazık başı kapatan kuşak kirişi betonu — fiyat analizi hacmi",
                Quantity = result.CappingConcreteNetM3,
                Unit = "m3",
                PozNumber = result.Input.IncludeTenderPoz ? ConcretePoz(result.WalerAnalysis.Input.Material.ConcreteClass) : string.Empty,
                Notes = $"{input.CappingBeamWidthM * 100.0:0} × {input.CappingBeamHeightM * 100.0:0} cm " + Dil.C("kesit; cephe boyu = {0:0.##} m", new object[] { input.FrontageLengthM }),
            });
        }
    }

    /// <summary>
    /// A capping beam exists only when both width and height exceed a tiny tolerance; a zero in
    /// either disables its concrete and all its steel.
    /// </summary>
    private static bool HasCappingBeam(PileTakeoffInput input) => input.CappingBeamWidthM > 1e-9 && input.CappingBeamHeightM > 1e-9;

    /// <summary>
    /// Every longitudinal bar runs the full pile length as one continuous line. Example: 10 bars
    /// Ø20 in an 18 m pile with 12 m stock and a 0.8 m lap give 2 pieces and an 18.8 m cut length
    /// per bar.
    /// </summary>
    private static void AddBoyunaDonati(PileTakeoffResult result)
    {
        var section = result.PileAnalysis.Section;
        // Only result.DonatiliKazikAdedi piles count here, not PileCount.
        var boyunaAdet = result.DonatiliKazikAdedi * section.LongitudinalBarCount;
        var lapPlan = BuildLapPlan(result.Input.PileLengthM, section.LongitudinalBarDiameter, result.Input.StockBarLengthM, result.Input.LapLengthMultiplier);
        AddReinforcementItem(result,
            "Kazık donatısı",
            Dil.C("Boyuna: {0} adet Ø{1:0}", new object[] { section.LongitudinalBarCount, section.LongitudinalBarDiameter }),
            section.LongitudinalBarDiameter,
            boyunaAdet * lapPlan.PieceCountPerContinuousLine,
            boyunaAdet * lapPlan.RequiredCutLengthPerContinuousLineM,
            Dil.C("Eksen başına {0} bindirme; Ll = {1:0.###} m; bindirme çarpanı = {2:0.#}.", new object[] { lapPlan.LapCountPerContinuousLine, lapPlan.LapLengthM, result.Input.LapLengthMultiplier }));
    }

    /// <summary>
    /// Treats the hoop of each pile as one continuous helix, splits it into stock pieces with laps,
    /// and multiplies by the number of piles counted in result.DonatiliKazikAdedi.
    /// </summary>
    private static void AddPerfore(PileTakeoffResult result)
    {
        var section = result.PileAnalysis.Section;
        // Section spacing and diameters are in cm and are converted to metres here.
        var stirrupSpacingM = section.StirrupSpacing / 100.0;
        // Helix diameter in m: section diameter less two covers and one hoop diameter, floored at
        // 0.01 m.
        var girintiCap = Math.Max(0.01, (section.Diameter - 2.0 * section.Cover - section.StirrupDiameterCm) / 100.0);

        // Fret sıklaştırma bölgesi: kazığın üstündeki fretBoyu sık aralıkla, geri kalanı normal aralıkla
        // sarılır. Sıklaştırma belirtilmemişse tüm boy normal aralıkla sarılır.
        var fretBoyu = result.Input.FretSiklastirmaBoyuM;
        var fretAraligi = result.Input.FretSiklastirmaAralikCm;
        // The dense zone counts only when both its length and its spacing are positive.
        var sikFretVar = fretBoyu > 1e-6 && fretAraligi > 1e-6;
        // Without a dense zone the turn count is pile length over pitch, rounded up and at least
        // 1; for example 18 m / 0.15 m = 120 turns.
        var adimSayisi = sikFretVar
            ? ConcreteDesignAdapter.FretTurSayisi(result.Input.PileLengthM, fretBoyu, section.StirrupSpacing, fretAraligi)
            : Math.Max(1, (int)Math.Ceiling(result.Input.PileLengthM / stirrupSpacingM - 1e-10));
        // One turn of the helix is the hypotenuse of its unrolled circumference and the normal
        // pitch. Example: a 0.5 m helix diameter and 0.15 m pitch give sqrt(1.5708² + 0.15²) ≈
        // 1.578 m.
        var stirrupTipikBoyM = Math.Sqrt(Math.Pow(Math.PI * girintiCap, 2.0) + stirrupSpacingM * stirrupSpacingM);
        // Example: 120 turns × 1.578 m ≈ 189.4 m of hoop bar per pile before laps.
        var perforeBoyutsuzToplamM = adimSayisi * stirrupTipikBoyM;
        var lapPlan = BuildLapPlan(perforeBoyutsuzToplamM, section.StirrupDiameter, result.Input.StockBarLengthM, result.Input.LapLengthMultiplier);

        AddReinforcementItem(result,
            "Kazık donatısı",
            sikFretVar
                ? Dil.C("Perfore donatı hoopu: {0:0} / {1:0}+{2:0} cm sıklaşmalı ({3:0.#} m, üstten)", new object[] { section.StirrupDiameter, section.StirrupSpacing, fretAraligi, fretBoyu })
                : Dil.C("Perfore donatı hoopu: {0:0} / {1:0} cm", new object[] { section.StirrupDiameter, section.StirrupSpacing }),
            section.StirrupDiameter,
            result.DonatiliKazikAdedi * lapPlan.PieceCountPerContinuousLine,
            result.DonatiliKazikAdedi * lapPlan.RequiredCutLengthPerContinuousLineM,
            Dil.C("Çember adet = {0}; tipik tur boyu = {1:0.###} m; bindirme = {2:0.###} m.", new object[] { adimSayisi, stirrupTipikBoyM, lapPlan.LapLengthM }));
    }

    /// <summary>
    /// Walks down each pile in bays of ZRodIntervalM, from ZRodStartDepthM to the tip. Each bay
    /// gets ZRodBarsPerBay diagonal bars across the core plus two end arms.
    /// </summary>
    private static void AddZRod(PileTakeoffResult result)
    {
        // Both the start depth and the remaining depth are clamped at 0, so a start below the tip
        // gives no bays at all.
        var remainingDepthM = Math.Max(0.0, result.Input.PileLengthM - Math.Max(0.0, result.Input.ZRodStartDepthM));
        // Core diameter is in cm, floored at 0.05 m.
        var coreDiameterM = Math.Max(0.05, result.PileAnalysis.Section.CoreDiameter / 100.0);
        var totalZBoyutsuzM = 0.0;
        var zBayCount = 0;

        // ValidateInput rejects a non-positive interval, so each pass removes a positive depth and
        // the loop ends. Example: 17 m left with a 4 m interval gives bays of 4, 4, 4, 4 and 1 m,
        // so 5 bays.
        while (remainingDepthM > 1e-9)
        {
            // The last bay is shortened to whatever depth remains.
            var intervalM = Math.Min(result.Input.ZRodIntervalM, remainingDepthM);
            var armBoyutsuzM = 2.0 * Math.Max(0.0, result.Input.ZRodArmLengthCm) / 100.0;
            // Each bar length is the bay diagonal sqrt(interval² + core²) plus both arms; for
            // example a 4 m bay, 0.5 m core and 2 × 20 cm arms give about 4.431 m.
            totalZBoyutsuzM += result.Input.ZRodBarsPerBay * (Math.Sqrt(intervalM * intervalM + coreDiameterM * coreDiameterM) + armBoyutsuzM);
            remainingDepthM -= intervalM;
            zBayCount++;
        }

        // Pieces are counted per bar without lap splitting; ZRodBendAngleDegree appears only in
        // the note text.
        var totalZPieceCount = result.DonatiliKazikAdedi * zBayCount * result.Input.ZRodBarsPerBay;
        AddReinforcementItem(result,
            "Kazık ek donatısı",
            Dil.C("Z-rod performan desteği Ø{0:0}", new object[] { result.Input.ZRodDiameterMm }),
            result.Input.ZRodDiameterMm,
            totalZPieceCount,
            result.DonatiliKazikAdedi * totalZBoyutsuzM,
            Dil.C("Başlangıç derinliği {0:0.#} m, aralık {1:0.#} m; bay başına {2} çubuk, kazık başına {3} bay; kol boyu {4:0.#} cm, büküm açısı {5:0}°.", new object[] { result.Input.ZRodStartDepthM, result.Input.ZRodIntervalM, result.Input.ZRodBarsPerBay, zBayCount, result.Input.ZRodArmLengthCm, result.Input.ZRodBendAngleDegree }));
    }

    /// <summary>
    /// Adds closed rings along each pile. The count comes from RingCountPerPile and the ring
    /// diameter from girintiCap, plus a weld allowance given in ring diameters.
    /// </summary>
    private static void AddKayitli(PileTakeoffResult result)
    {
        var tamRingSayisi = RingCountPerPile(result.Input.PileLengthM, result.Input.RingIntervalM, result.Input.RingStartDepthM);
        // Example: a weld allowance of 10Ø on Ø12 gives 0.12 m per ring.
        var ringWeldAllowanceM = result.Input.RingWeldAllowancePhi * result.Input.RingDiameterMm / 1000.0;
        // girintiCap returns centimetres, hence the division by 100; for example 42.8 cm gives π ×
        // 0.428 + 0.12 ≈ 1.465 m per ring.
        var tekHalkaBoyutsuzM = Math.PI * girintiCap(result) / 100.0 + ringWeldAllowanceM;
        AddReinforcementItem(result,
            "Kazık ek donatısı",
            Dil.C("Üst uçtan aşağı helezon kuşaklama Ø{0:0}", new object[] { result.Input.RingDiameterMm }),
            result.Input.RingDiameterMm,
            result.DonatiliKazikAdedi * tamRingSayisi,
            result.DonatiliKazikAdedi * tamRingSayisi * tekHalkaBoyutsuzM,
            Dil.C("Boş yüzden {0:0.#} m sonra üstten {1:0.#} m aralıkla, kazık başına {2} halka; kaynak payı {3:0.#}Ø.", new object[] { result.Input.RingStartDepthM, result.Input.RingIntervalM, tamRingSayisi, result.Input.RingWeldAllowancePhi }));
    }

    /// <summary>
    /// Ring centre diameter in cm, floored at 5 cm. This is a method; AddPerfore has a local
    /// variable of the same name that is computed differently.
    /// </summary>
    private static double girintiCap(PileTakeoffResult result)
    {
        var section = result.PileAnalysis.Section;
        // Longitudinal bar diameter converted from mm to cm.
        var kapliBoyunaTipik = section.LongitudinalBarDiameter / 10.0;
        // Ring bar diameter converted from mm to cm.
        var helezonSipirMm = result.Input.RingDiameterMm / 10.0;
        // net çap = brüt − 2·paspay − 2·etriye Ø − 2·boyuna Ø − halka Ø
        var girinti = section.Diameter - 2.0 * section.Cover - 2.0 * section.StirrupDiameterCm - 2.0 * kapliBoyunaTipik - helezonSipirMm;
        // Example: 65 − 2 × 7.5 − 2 × 1.0 − 2 × 2.0 − 1.2 = 42.8 cm.
        return Math.Max(5.0, girinti);
    }

    /// <summary>
    /// Chooses the waler bar layout. If either top or bottom count is set in the input, the input
    /// counts and diameters are used. Otherwise the bars come from the waler analysis. A diameter
    /// of zero or less in the input falls back to the analysis diameter.
    /// </summary>
    private static void AddWalerLongitudinalBars(PileTakeoffResult result)
    {
        var waler = result.WalerAnalysis;
        var input = result.Input;
        var explicitWalerAdet = input.WalerTopCount > 0 || input.WalerBottomCount > 0;
        var topBottomDiameterMm = explicitWalerAdet && input.WalerTopBottomDiameterMm > 0
            ? input.WalerTopBottomDiameterMm
            : waler.TopBottomBars.DiameterMm;
        var sideDiameterMm = explicitWalerAdet && input.WalerSideDiameterMm > 0
            ? input.WalerSideDiameterMm
            : waler.SideFaceBars.DiameterMm;
        // In explicit mode the side count comes only from WalerSideCountPerFace, so the analysis
        // side bars are not used even when that count is 0.
        if (explicitWalerAdet)
        {
            AddWalerContinuousLongitudinalBars(result, "Üst donatı", topBottomDiameterMm, Math.Max(0, input.WalerTopCount));
            AddWalerContinuousLongitudinalBars(result, "Alt donatı", topBottomDiameterMm, Math.Max(0, input.WalerBottomCount));
            // The per-face side count is doubled for the two faces.
            AddWalerContinuousLongitudinalBars(result, "Yan yüz donatı (her yan)", sideDiameterMm, Math.Max(0, input.WalerSideCountPerFace * 2));
            return;
        }

        // Analysis counts are per face, so doubling CountPerFace covers top and bottom together.
        AddWalerContinuousLongitudinalBars(result, "Üst + alt donatı", topBottomDiameterMm, Math.Max(0, waler.TopBottomBars.CountPerFace * 2));
        AddWalerContinuousLongitudinalBars(result, "Yan yüz donatı (her yan)", sideDiameterMm, Math.Max(0, waler.SideFaceBars.CountPerFace * 2));
    }

    /// <summary>
    /// Adds one item for a group of bars that each run the full frontage in every waler row, split
    /// into stock pieces by BuildLapPlan.
    /// </summary>
    private static void AddWalerContinuousLongitudinalBars(PileTakeoffResult result, string positionLabel, double diameterMm, int countPerRow)
    {
        // A zero diameter, count or row number adds nothing rather than a zero-weight line.
        if (diameterMm <= 0 || countPerRow <= 0 || result.Input.WalerRowCount <= 0)
        {
            return;
        }

        var lapPlan = BuildLapPlan(result.Input.FrontageLengthM, diameterMm, result.Input.StockBarLengthM, result.Input.LapLengthMultiplier);
        // Example: 4 bars per row × 2 rows = 8 lines; with a 3-piece lap plan that gives 24
        // pieces.
        var totalBarCount = countPerRow * result.Input.WalerRowCount;
        AddReinforcementItem(result,
            "Kuşaklama + kuşak kirişi donatısı",
            Dil.C("{0}: {1} adet", new object[] { positionLabel, countPerRow }),
            diameterMm,
            totalBarCount * lapPlan.PieceCountPerContinuousLine,
            totalBarCount * lapPlan.RequiredCutLengthPerContinuousLineM,
            Dil.C("Kuşak sırası sayısı {0}; {1} bindirme, Ll = {2:0.###} m.", new object[] { result.Input.WalerRowCount, lapPlan.LapCountPerContinuousLine, lapPlan.LapLengthM }));
    }

    /// <summary>
    /// Adds waler stirrups. EtriyeDuzeni.Coz resolves the stirrup arrangement of one cross-section
    /// from the beam dimensions and two placement settings. That arrangement is then repeated at
    /// every spacing step along the frontage in each row.
    /// </summary>
    private static void AddWalerStirrups(PileTakeoffResult result)
    {
        var stirrup = result.WalerAnalysis.Stirrup;
        var diameterMm = stirrup.DiameterMm;
        var spacingM = stirrup.SpacingCm / 100.0;
        if (diameterMm <= 0 || spacingM <= 0 || result.Input.WalerRowCount <= 0)
        {
            return;
        }

        // The two settings passed to EtriyeDuzeni.Coz come from GlobalSettings.Load at each call,
        // so they are not part of PileTakeoffInput.
        var performans = GlobalSettings.Load();
        // This allowance is in bar diameters (Ø) per hook, floored at 10Ø; twice the value is
        // passed, one per hook.
        var stirrupHookAllowanceM = Math.Max(10.0, result.Input.StirrupHookAllowancePhiPerHook);
        var etriyeDagilim = EtriyeDuzeni.Coz(
            result.WalerAnalysis.Input.WidthCm,
            result.WalerAnalysis.Input.HeightCm,
            result.WalerAnalysis.Input.CoverCm,
            diameterMm,
            2.0 * stirrupHookAllowanceM,
            performans.CiftEtriyeDuseyYerlesim,
            performans.CiftEtriyeYatayYerlesim,
            0.0);
        // Both ends of the frontage get a stirrup, hence the +1, with at least 2 per row; for
        // example 30 m at 0.2 m gives 151 per row, or 302 for 2 rows.
        var pileStirrupCount = Math.Max(2, (int)Math.Ceiling(result.Input.FrontageLengthM / spacingM - 1e-10) + 1) * result.Input.WalerRowCount;
        // Adet is the number of stirrups at one position, and ToplamBoyCm their combined length in
        // cm.
        var totalStirrupCount = pileStirrupCount * etriyeDagilim.Adet;
        var totalStirrupLengthM = pileStirrupCount * etriyeDagilim.ToplamBoyCm / 100.0;
        AddReinforcementItem(result,
            "Kuşaklama + kuşak kirişi donatısı",
            etriyeDagilim.Cift
                ? Dil.C("Çift etriye (tam ölçü + iki iç etriye +90° kanca kilitli) {0:0} / {1:0} cm", new object[] { diameterMm, stirrup.SpacingCm })
                : Dil.C("Kuşaklama etriyesi (her iki ucu +90° kancalı) {0:0} / {1:0} cm", new object[] { diameterMm, stirrup.SpacingCm }),
            diameterMm,
            totalStirrupCount,
            totalStirrupLengthM,
            Dil.C("Etriye: {0} × {1} konum ({2}); boy = {3:0.###} m = dikdörtgen çevre + {5:0.#}Ø imalat payı ({4:0.#}Ø her kanca).", new object[] { etriyeDagilim.Adet, pileStirrupCount, etriyeDagilim.Gerekce, etriyeDagilim.ToplamBoyCm / 100.0, stirrupHookAllowanceM, 2.0 * stirrupHookAllowanceM }));
    }

    /// <summary>
    /// Finds how many stock-length pieces a vertical diaphragm bar needs to reach the pile length,
    /// with consecutive pieces lapped by 50 bar diameters. The loop stops at 20 pieces. Example:
    /// Ø16 gives a 0.8 m lap; with 12 m stock, 1 piece fails for 18 m, while 2 pieces give 24 − 0.8
    /// = 23.2 m and succeed.
    /// </summary>
    private static (int filterageCount, double filterageLengthSumM) PerforeFiltrelamaCount(PileTakeoffInput input)
    {
        var filterageLengthSumM = 50.0 * input.DiyaframDuseyCapMm / 1000.0;
        var filterageCount = 1;
        while (filterageCount * input.StockBarLengthM - (filterageCount - 1) * filterageLengthSumM < input.PileLengthM && filterageCount < 20)
        {
            filterageCount++;
        }

        return (filterageCount, filterageLengthSumM);
    }

    /// <summary>
    /// Vertical bars across one face: the clear width (panel width less two covers) over the bar
    /// spacing, plus one, at least 2. Example: 2.5 m with 7.5 cm cover and 15 cm spacing gives
    /// floor(2.35 / 0.15) + 1 = 16.
    /// </summary>
    private static int DiyaframDuseyTelAdedi(PileTakeoffInput input)
    {
        var genislik = Math.Max(0.0, input.DiyaframAnoGenisligiM - 2.0 * input.DiyaframPaspayiCm / 100.0);
        return Math.Max(2, (int)Math.Floor(genislik / (input.DiyaframDuseyAralikCm / 100.0) + 1e-9) + 1);
    }

    /// <summary>
    /// Vertical diaphragm bars on two faces of every panel. The piece count includes the stock
    /// pieces from PerforeFiltrelamaCount, and the length of each line includes its laps.
    /// </summary>
    private static void AddDiyaframBoyunaDonati(PileTakeoffResult r)
    {
        var input = r.Input;
        var (filterageCount, filterageLengthSumM) = PerforeFiltrelamaCount(input);
        // Example: 18 m + (2 − 1) × 0.8 m = 18.8 m per vertical line.
        var donatiBoyuM = input.PileLengthM + (filterageCount - 1) * filterageLengthSumM;
        var tel = DiyaframDuseyTelAdedi(input);

        var telSayisi = tel * 2 * r.AnoAdedi * filterageCount; // ano başına: her iç yüzde tel × filtrelama
        // Example: 16 bars × 2 faces × 12 panels × 18.8 m ≈ 7219 m, and 768 pieces.
        var toplamMetraj = tel * 2 * r.AnoAdedi * donatiBoyuM;
        AddReinforcementItem(r,
            "Diyafram donatısı",
            Dil.C("Düşey donatı telleri Ø{0:0} aralık {1:0} cm", new object[] { input.DiyaframDuseyCapMm, input.DiyaframDuseyAralikCm }),
            input.DiyaframDuseyCapMm,
            telSayisi,
            toplamMetraj,
            Dil.C("Boyuna: {0} ano × {1} tel × 2 iç yüz × {2} filtrelama; bindirme {3:0} cm; tel boyu ≈ {4:0.##} m.", new object[] { r.AnoAdedi, tel, filterageCount, filterageLengthSumM * 100.0, donatiBoyuM }));
    }

    /// <summary>
    /// Horizontal bars over the depth of each panel on both faces, each as long as the clear panel
    /// width; no lap splitting is applied.
    /// </summary>
    private static void AddDiyaframEnineDonati(PileTakeoffResult r)
    {
        var input = r.Input;
        var genislik = Math.Max(0.0, input.DiyaframAnoGenisligiM - 2.0 * input.DiyaframPaspayiCm / 100.0);
        // Rows over depth: pile length over spacing, plus one, at least 2; for example 18 m at 20
        // cm gives 91.
        var tel = Math.Max(2, (int)Math.Floor(input.PileLengthM / (input.DiyaframYatayAralikCm / 100.0) + 1e-9) + 1);

        var telSayisi = tel * 2 * r.AnoAdedi;
        var toplamMetraj = telSayisi * genislik; // yatay: düşey telleri enine dolaşır
        AddReinforcementItem(r,
            "Diyafram donatısı",
            Dil.C("Enine (bindirme) donatı telleri Ø{0:0} aralık {1:0} cm", new object[] { input.DiyaframYatayCapMm, input.DiyaframYatayAralikCm }),
            input.DiyaframYatayCapMm,
            telSayisi,
            toplamMetraj,
            Dil.C("{0} ano; ano başına: {1} tel × 2 iç yüz; tel boyu ≈ {2:0.##} m (düşey tellerle bindirme).", new object[] { r.AnoAdedi, tel, genislik }));
    }

    /// <summary>
    /// Closed stirrups around the clear panel section, repeated down the depth of every panel.
    /// </summary>
    private static void AddDiyaframEtriye(PileTakeoffResult r)
    {
        var input = r.Input;
        var paspay = input.DiyaframPaspayiCm / 100.0;
        var genislik = Math.Max(0.0, input.DiyaframAnoGenisligiM - 2.0 * paspay);
        var kalinlik = Math.Max(0.0, input.DiyaframKalinlikM - 2.0 * paspay);
        // Hook length per end in m: the larger of 10Ø and the input allowance, times the stirrup
        // diameter; for example 10 × 12 mm = 0.12 m.
        var kancaPayi = Math.Max(10.0, input.StirrupHookAllowancePhiPerHook) * input.DiyaframEtriyeCapMm / 1000.0;
        // Example: clear width 2.35 m and clear thickness 0.45 m give a 5.6 m perimeter, plus 2 ×
        // 0.12 m of hooks, for 5.84 m.
        var etriyeBoyuM = 2.0 * (genislik + kalinlik) + 2.0 * kancaPayi;
        // Positions per panel are pile length over spacing, plus one, at least 2.
        var perAnoCount = Math.Max(2, (int)Math.Floor(input.PileLengthM / (input.DiyaframEtriyeAralikCm / 100.0) + 1e-9) + 1);

        var adet = perAnoCount * r.AnoAdedi;
        AddReinforcementItem(r,
            "Diyafram donatısı",
            Dil.C("Etriye Ø{0:0} aralık {1:0} cm", new object[] { input.DiyaframEtriyeCapMm, input.DiyaframEtriyeAralikCm }),
            input.DiyaframEtriyeCapMm,
            adet,
            adet * etriyeBoyuM,
            Dil.C("Etriye boyu {0:0.##} cm = çevre {1:0.##} cm + 2 × {2:0.#} cm kanca payı; {3} ano.", new object[] { etriyeBoyuM * 100.0, 2.0 * (genislik + kalinlik) * 100.0, kancaPayi * 100.0, r.AnoAdedi }));
    }

    /// <summary>
    /// Ties through the panel thickness on a grid over the clear width and the depth; each tie is
    /// the clear thickness plus a hook at both ends.
    /// </summary>
    private static void AddDiyaframCiroz(PileTakeoffResult r)
    {
        var input = r.Input;
        var paspay = input.DiyaframPaspayiCm / 100.0;
        var kalinlik = Math.Max(0.0, input.DiyaframKalinlikM - 2.0 * paspay);
        var kancaPayi = Math.Max(10.0, input.StirrupHookAllowancePhiPerHook);
        var cirozBoyuM = kalinlik + 2.0 * kancaPayi * input.DiyaframCirozCapMm / 1000.0;
        // Unlike the other counts here, both grid counts are plain floors with no +1, each at
        // least 1.
        var telEnine = Math.Max(1, (int)Math.Floor((input.DiyaframAnoGenisligiM - 2.0 * paspay) / (input.DiyaframCirozAralikCm / 100.0) + 1e-9));
        var telBoyuna = Math.Max(1, (int)Math.Floor(input.PileLengthM / (input.DiyaframCirozAralikCm / 100.0) + 1e-9));

        var adet = telEnine * telBoyuna * r.AnoAdedi;
        AddReinforcementItem(r,
            "Diyafram donatısı",
            Dil.C("Çiroz şeytan telleri Ø{0:0} aralık {1:0} cm", new object[] { input.DiyaframCirozCapMm, input.DiyaframCirozAralikCm }),
            input.DiyaframCirozCapMm,
            adet,
            adet * cirozBoyuM,
            Dil.C("Ano başına {0}×{1}; {2} ano; çiroz boyu ≈ {3:0.##} cm (iki uçta +90° kanca payı).", new object[] { telEnine, telBoyuna, r.AnoAdedi, cirozBoyuM * 100.0 }));
    }

    /// <summary>
    /// Lifting bars: two per panel for each stock piece count from PerforeFiltrelamaCount, each
    /// spanning the clear width plus two hooks.
    /// </summary>
    private static void AddDiyaframKaldirma(PileTakeoffResult r)
    {
        var input = r.Input;
        var paspay = input.DiyaframPaspayiCm / 100.0;
        var genislik = Math.Max(0.0, input.DiyaframAnoGenisligiM - 2.0 * paspay);
        var kancaPayi = Math.Max(10.0, input.StirrupHookAllowancePhiPerHook);
        var kaldirmaBoyuM = genislik + 2.0 * kancaPayi * input.DiyaframKaldirmaCapMm / 1000.0;
        var filterageCount = PerforeFiltrelamaCount(input).filterageCount;

        var adet = 2 * filterageCount * r.AnoAdedi;
        AddReinforcementItem(r,
            "Diyafram donatısı",
            Dil.C("Kaldırma donatısı Ø{0:0}", new object[] { input.DiyaframKaldirmaCapMm }),
            input.DiyaframKaldirmaCapMm,
            adet,
            adet * kaldirmaBoyuM,
            Dil.C("Kesit üstünde {0} hatıl; ano başına 2 halter × {1} ano; kaldırma boyu ≈ {2:0.##} cm (iki uçta +90° kanca payı).", new object[] { filterageCount, r.AnoAdedi, kaldirmaBoyuM * 100.0 }));
    }

    /// <summary>
    /// Adds dowels from each pile into each waler row. It returns with no item when there are no
    /// rows, no dowel count or diameter, or no piles.
    /// </summary>
    private static void AddDowelBars(PileTakeoffResult result)
    {
        var input = result.Input;
        if (input.WalerRowCount <= 0)
        {
            return;
        }

        if (input.WalerDowelCountPerPile <= 0 || input.WalerDowelDiameterMm <= 0)
        {
            return;
        }

        // Uses every pile (PileCount), not only the reinforced count used by the pile steps.
        var pileCount = result.PileCount;
        if (pileCount <= 0)
        {
            return;
        }

        var richtingstraject = result.WalerAnalysis.Input.WidthCm;
        var coverCm = result.WalerAnalysis.Input.CoverCm;
        // Dowel length in cm: embedment plus the waler width less cover, with at least 5 cm inside
        // the waler. Example: 60 cm embedment, 80 cm width and 5 cm cover give max(65, 135) = 135
        // cm.
        var girdiM = Math.Max(input.WalerDowelEmbedmentCm + 5.0, input.WalerDowelEmbedmentCm + Math.Max(0.0, richtingstraject - coverCm));
        var totalCount = pileCount * input.WalerRowCount * input.WalerDowelCountPerPile;
        // Centimetres are converted to metres only here, after the count is applied.
        var toplamM = totalCount * girdiM / 100.0;
        AddReinforcementItem(result,
            "Kuşaklama + kuşak kirişi donatısı",
            Dil.C("Kuşak/kuşaklama başı kazık filizi Ø{0:0} ({1:0} cm)", new object[] { input.WalerDowelDiameterMm, girdiM }),
            input.WalerDowelDiameterMm,
            totalCount,
            toplamM,
            Dil.C("Kazık {0} adet × {1} kuşak sırası × {2} filiz; gömülme {3:0} cm + kuşak kirişi içi ", new object[] { pileCount, input.WalerRowCount, input.WalerDowelCountPerPile, input.WalerDowelEmbedmentCm })
                + $"{girdiM - input.WalerDowelEmbedmentCm:0} cm "
                + Dil.C("(genişlik {0:0} cm − paspay {1:0} cm).", new object[] { richtingstraject, coverCm }));
    }

    /// <summary>
    /// Capping beam bars and stirrups. It does nothing when HasCappingBeam is false. Stirrups are
    /// also skipped when their diameter or spacing is not positive, while the longitudinal bars are
    /// still added.
    /// </summary>
    private static void AddCappingBeamItems(PileTakeoffResult result)
    {
        var input = result.Input;
        if (!HasCappingBeam(input))
        {
            return;
        }

        AddCappingLongitudinalBars(result, "Üst boyuna donatı", input.CappingBarDiameterMm, Math.Max(0, input.CappingTopBarCount));
        // Top and bottom bars share CappingBarDiameterMm; side bars use CappingSideDiameterMm.
        AddCappingLongitudinalBars(result, "Alt boyuna donatı", input.CappingBarDiameterMm, Math.Max(0, input.CappingBottomBarCount));
        AddCappingLongitudinalBars(result, "Yan yüz boyuna donatı (her yan)", input.CappingSideDiameterMm, Math.Max(0, input.CappingSideCountPerFace * 2));

        var stirrupDiameterMm = input.CappingStirrupDiameterMm;
        var stirrupSpacingM = input.CappingStirrupSpacingCm / 100.0;
        if (stirrupDiameterMm <= 0 || stirrupSpacingM <= 0)
        {
            return;
        }

        var performans = GlobalSettings.Load();
        var stirrupHookAllowanceM = Math.Max(10.0, input.StirrupHookAllowancePhiPerHook);
        // Capping dimensions are in metres in the input and are converted to cm for
        // EtriyeDuzeni.Coz.
        var etriyeDagilim = EtriyeDuzeni.Coz(
            input.CappingBeamWidthM * 100.0,
            input.CappingBeamHeightM * 100.0,
            input.CappingCoverCm,
            stirrupDiameterMm,
            2.0 * stirrupHookAllowanceM,
            performans.CiftEtriyeDuseyYerlesim,
            performans.CiftEtriyeYatayYerlesim,
            0.0);
        // Same end-inclusive count as the waler stirrups but not multiplied by waler rows, since
        // the capping beam is a single run.
        var stirrupCount = Math.Max(2, (int)Math.Ceiling(input.FrontageLengthM / stirrupSpacingM - 1e-10) + 1);
        var totalStirrupCount = stirrupCount * etriyeDagilim.Adet;
        var totalStirrupLengthM = stirrupCount * etriyeDagilim.ToplamBoyCm / 100.0;
        AddReinforcementItem(result,
            "Kuşak kirişi donatısı",
            etriyeDagilim.Cift
                ? Dil.C("Kuşak kirişi çift etriye {0:0} / {1:0} cm", new object[] { stirrupDiameterMm, input.CappingStirrupSpacingCm })
                : Dil.C("Kuşak kirişi kuşak etriyesi {0:0} / {1:0} cm", new object[] { stirrupDiameterMm, input.CappingStirrupSpacingCm }),
            stirrupDiameterMm,
            totalStirrupCount,
            totalStirrupLengthM,
            Dil.C("Etriye: {0} × {1} konum ({2}); boy = {3:0.###} m = dikdörtgen çevre + {5:0.#}Ø imalat payı ({4:0.#}Ø her kanca).", new object[] { etriyeDagilim.Adet, stirrupCount, etriyeDagilim.Gerekce, etriyeDagilim.ToplamBoyCm / 100.0, stirrupHookAllowanceM, 2.0 * stirrupHookAllowanceM }));
    }

    /// <summary>
    /// Like the waler version but without a row multiplier, and it does not check WalerRowCount.
    /// </summary>
    private static void AddCappingLongitudinalBars(PileTakeoffResult result, string positionLabel, double diameterMm, int countPerRow)
    {
        if (diameterMm <= 0 || countPerRow <= 0)
        {
            return;
        }

        var lapPlan = BuildLapPlan(result.Input.FrontageLengthM, diameterMm, result.Input.StockBarLengthM, result.Input.LapLengthMultiplier);
        AddReinforcementItem(result,
            "Kuşak kirişi donatısı",
            Dil.C("{0}: {1} adet", new object[] { positionLabel, countPerRow }),
            diameterMm,
            countPerRow * lapPlan.PieceCountPerContinuousLine,
            countPerRow * lapPlan.RequiredCutLengthPerContinuousLineM,
            Dil.C("{0} bindirme, Ll = {1:0.###} m.", new object[] { lapPlan.LapCountPerContinuousLine, lapPlan.LapLengthM }));
    }

    /// <summary>
    /// Turns a bar count and total length into a weight item. The weight also becomes the item
    /// Quantity, in kg. When IncludeTenderPoz is set, both poz fields are chosen by diameter band
    /// alone.
    /// </summary>
    private static void AddReinforcementItem(PileTakeoffResult result, string group, string description, double diameterMm, int pieceCount, double totalLengthM, string notes)
    {
        var unitWeight = UnitWeightKgPerM(diameterMm);
        result.Items.Add(new TakeoffLineItem
        {
            Group = group,
            Description = description,
            DiameterMm = diameterMm,
            PieceCount = pieceCount,
            TotalLengthM = totalLengthM,
            UnitWeightKgPerM = unitWeight,
            WeightKg = totalLengthM * unitWeight,
            Quantity = totalLengthM * unitWeight,
            Unit = "kg",
            PozNumber = result.Input.IncludeTenderPoz ? WalerPose(diameterMm) : string.Empty,
            PozDescription = result.Input.IncludeTenderPoz ? StirrupPose(diameterMm) : string.Empty,
            Notes = notes,
        });
    }

    /// <summary>
    /// Sums the weight of every item present and applies the steel waste. Example: 10,000 kg with 3
    /// % gives 10,300 kg to order, or 10.3 t.
    /// </summary>
    private static void AddSteelTotals(PileTakeoffResult result)
    {
        result.SteelTheoreticalKg = result.Items.Sum(i => i.WeightKg);
        result.SteelOrderKg = result.SteelTheoreticalKg * (1.0 + result.Input.SteelWastePercent / 100.0);
        result.SteelOrderTon = result.SteelOrderKg / 1000.0;
        // Each cost stays 0 unless IncludeApproximateCost is set; steel is priced per ton ordered,
        // concrete per m³ ordered including waste, and drilling per metre of pile.
        result.SteelCostTl = result.Input.IncludeApproximateCost ? result.SteelOrderTon * result.Input.SteelUnitPriceTlPerTon : 0.0;
        result.ConcreteCostTl = result.Input.IncludeApproximateCost ? result.ConcreteOrderTotalM3 * result.Input.ConcreteUnitPriceTlPerM3 : 0.0;
        result.DrillingCostTl = result.Input.IncludeApproximateCost ? result.TotalPileLengthM * result.Input.DrillingUnitPriceTlPerM : 0.0;

        // IKSA doğrudan sabit maliyet kalemleri — yalnızca IncludeApproximateCost=true iken hesaba katılır.
        result.MobilizationAndSiteSetupCostTl = result.Input.IncludeApproximateCost ? result.Input.MobilizationAndSiteSetupCostTl : 0.0;
        result.SurveyingSettingOutServiceCostTl = result.Input.IncludeApproximateCost ? result.Input.SurveyingSettingOutServiceCostTl : 0.0;
        result.DirectFixedCostTl = result.MobilizationAndSiteSetupCostTl + result.SurveyingSettingOutServiceCostTl;

        // The total is the three quantity-based costs plus the fixed costs.
        result.TotalCostTl = result.SteelCostTl + result.ConcreteCostTl + result.DrillingCostTl + result.DirectFixedCostTl;
    }

    /// <summary>
    /// Fills the suggested poz fields whether or not IncludeTenderPoz is set.
    /// </summary>
    private static void AddSuggestedPozAndCost(PileTakeoffResult result)
    {
        result.SuggestedForePilePoz = PileExcavationPoz(result);
        result.SuggestedConcretePoz = ConcretePoz(result.PileAnalysis.Material.ConcreteClass);
    }

    /// <summary>
    /// Builds the tender list: one excavation line in metres, one line per steel poz number with
    /// summed weights, and one concrete line for waler plus capping volume.
    /// </summary>
    private static void AddTenderPozItems(PileTakeoffResult result)
    {
        if (!result.Input.IncludeTenderPoz)
        {
            return;
        }

        var pileExcavationPoz = PileExcavationPoz(result);
        result.TenderPozItems.Add(new TenderPozItem
        {
            PozNumber = pileExcavationPoz,
            Description = Dil.C("Kazık eksenini izlemeli {0:0} cm le {1} işi", new object[] { result.PileAnalysis.Section.Diameter, ToleranceClassCode(result.PileAnalysis.Material.ConcreteClass) }),
            Unit = "m",
            Quantity = result.TotalPileLengthM,
            Notes = pileExcavationPoz.StartsWith("06.007", StringComparison.OrdinalIgnoreCase)
                ? "Mikro kazık yerinde dökme foreks imalatı (TS EN 1536 prensiplerine göre)."
                : "Boru kazık yerinde dökme (D/DS) foreks imalatı (TS EN 1536 prensiplerine göre).",
        });

        // Items with no positive weight, such as the concrete lines, are left out. Grouping by
        // PozNumber merges every bar item in the same diameter band, whatever its group.
        foreach (var group in result.Items
            .Where(i => i.WeightKg > 0)
            .GroupBy(i => i.PozNumber))
        {
            // The description of the first item in each group stands for the whole group.
            var first = group.First();
            result.TenderPozItems.Add(new TenderPozItem
            {
                PozNumber = group.Key,
                Description = first.PozDescription,
                Unit = "kg",
                Quantity = group.Sum(i => i.WeightKg),
                Notes = "Bar bükme splaysız donatı montajı (boyu iç kâğıt kesmesine göre çelik fiyat listesine göre çakışme düşümlü toplanmıştır).",
            });
        }

        // This line holds the waler and capping beam volume, priced by the waler concrete class.
        result.TenderPozItems.Add(new TenderPozItem
        {
            PozNumber = ConcretePoz(result.WalerAnalysis.Input.Material.ConcreteClass),
            Description = Dil.C("Uygun tolerans sınıfında {0} kuruluk/plastik karması", new object[] { ToleranceClassCode(result.WalerAnalysis.Input.Material.ConcreteClass) }),
            Unit = "m3",
            Quantity = result.WalerConcreteNetM3 + result.CappingConcreteNetM3,
            Notes = "Kuşaklama başı waler ve kuşak kirişlerinde hacim toplamı (betonarme ön hacmi; işçilik ile hesap edilir).",
        });
    }

    /// <summary>
    /// Adds fixed notes to every result, plus one more when costs are included and one more when
    /// tender poz is included.
    /// </summary>
    private static void AddWarnings(PileTakeoffResult result)
    {
        result.Warnings.Add(
            "Hizalama notu: Bu metraj/donatı miktarları, bütünüyle (kendi ağırlığı, kesit formülleri, uçbirleşim donatısı) elle çerçeveler ile test edilmiştir.");
        result.Warnings.Add("Kısayol: bindirme (Ll) kendi ağırlığı + 40 Ø + Aköklü Θ/2 liste (≥40 cm) ana hesabı.");
        result.Warnings.Add("Mesela Metân = 0.02, CSSÇ ağırlıkları listede gösterilmiştir; UİD = 1.2 kazık toplam hesapsal/taşı P'de 581.8 m, bekçi listesinde 582 m (budun yuvarlama farkı, UWM3 Ugram her ikis 25′ 6,750, 582.5 m istenir), Cell betonuzda: ΣL≤600 m kullanıcı göre elle istenen bütçenin içerisine giren kuşaklama başı birleşimi bitince geldiğimici dördüngünde ağırlığı.");
        result.Warnings.Add("Piknik alanında bütçe çetveli ölçülür. Kuşaklama başı kırınma, watersteklenirse, mekanizasyonu, istimklerin ortalama sıçağını geçen konum iş dışında zemin ağırlıklı ölçülür.");
        if (result.Input.IncludeApproximateCost)
        {
            result.Warnings.Add("Fiyat varsayılanı: çelik fiyatı, kuşak kirişi kuruluk beton, zemin ağırlığı, mekanizasyonu, suratın çıktığı, bünyelerin aktifleri bütün betonun (poz vermez) ağırlığına, ayrıca dökin dökin ve açıklanmıştır.");
        }

        if (result.Input.IncludeTenderPoz)
        {
            result.Warnings.Add(
                "Poz notu: Bu asistan uygulamalarının istenen büyük hırçlarına ve buna dayanan istimklerinin konusunda ölçülmüş ve kısımlara uyumlu olduğunu büyük hırçlarına ölçülecek olanlarıdır.");
        }
    }

    /// <summary>
    /// Combines a base code from the pile concrete class with a code from the section diameter, and
    /// for Ø65 and larger also from the pile length. Any class, diameter or length outside the
    /// table returns the fixed fallback string.
    /// </summary>
    private static string PileExcavationPoz(PileTakeoffResult result)
    {
        int? concreteCode = result.PileAnalysis.Material.ConcreteClass switch
        {
            "C20" => 1000,
            "C25" => 1100,
            "C30" => 1200,
            _ => null,
        };

        if (concreteCode is null)
        {
            return "07-250 / AÖWA oncelikli (imalatcı firma tahtası)";
        }

        // A diameter matches when it is within 0.1 cm of a listed size. For Ø65 and larger,
        // lengths up to 18 m and up to 36 m get separate codes, and longer piles have none.
        int? diameterCode = Math.Abs(result.PileAnalysis.Section.Diameter - 30.0) < 0.1 ? 1
            : Math.Abs(result.PileAnalysis.Section.Diameter - 45.0) < 0.1 ? 2
            : Math.Abs(result.PileAnalysis.Section.Diameter - 65.0) < 0.1 ? (result.Input.PileLengthM <= 18.0 ? 3 : result.Input.PileLengthM <= 36.0 ? 4 : (int?)null)
            : Math.Abs(result.PileAnalysis.Section.Diameter - 80.0) < 0.1 ? (result.Input.PileLengthM <= 18.0 ? 5 : result.Input.PileLengthM <= 36.0 ? 6 : (int?)null)
            : Math.Abs(result.PileAnalysis.Section.Diameter - 100.0) < 0.1 ? (result.Input.PileLengthM <= 18.0 ? 7 : result.Input.PileLengthM <= 36.0 ? 8 : (int?)null)
            : Math.Abs(result.PileAnalysis.Section.Diameter - 120.0) < 0.1 ? (result.Input.PileLengthM <= 18.0 ? 9 : result.Input.PileLengthM <= 36.0 ? 10 : (int?)null)
            : (int?)null;

        // Example: C25 Ø80 with a 20 m pile gives 1100 + 6 = 1106 and "07.14.1.1106"; the "000"
        // format only pads numbers shorter than three digits.
        return diameterCode is null ? "07-250 / AÖWA oncelikli (imalatcı firma tahtası)" : $"07.14.1.{concreteCode.Value + diameterCode.Value:000}";
    }

    /// <summary>
    /// Maps the concrete class to a poz string; any class not listed shares the last code.
    /// </summary>
    private static string ConcretePoz(string concreteClass) => concreteClass switch
    {
        "C20" => "04.01.2.109",
        "C25" => "04.01.2.106",
        "C30" => "04.01.2.107",
        "C35" => "04.01.2.108",
        "C40" => "04.01.2.110",
        "C45" => "04.01.2.111",
        "C50" => "04.01.2.112",
        _ => "04.01.2.113",
    };

    /// <summary>
    /// Expands the class to its paired class string; unknown classes are returned unchanged.
    /// </summary>
    private static string ToleranceClassCode(string concreteClass) => concreteClass switch
    {
        "C20" => "C20/25",
        "C25" => "C25/30",
        "C30" => "C30/37",
        "C35" => "C35/45",
        "C40" => "C40/50",
        "C45" => "C45/55",
        "C50" => "C50/60",
        _ => concreteClass,
    };

    /// <summary>
    /// Diameter bands: up to 12 mm, up to 28 mm, and above; AddReinforcementItem stores this as the
    /// PozNumber of every bar item.
    /// </summary>
    private static string WalerPose(double diameterMm) => diameterMm <= 12 ? "04.01.2.100" : diameterMm <= 28 ? "04.01.2.101" : "04.01.2.102";

    /// <summary>
    /// Same bands as WalerPose; AddReinforcementItem stores this as the PozDescription, which
    /// becomes the description of the grouped tender line.
    /// </summary>
    private static string StirrupPose(double diameterMm) => diameterMm <= 12 ? "04.01.2.103" : diameterMm <= 28 ? "04.01.2.104" : "04.01.2.105";

    /// <summary>
    /// Rejects inputs that would make the later arithmetic meaningless. Any failing check throws
    /// before the result is created, so no partial result is returned.
    /// </summary>
    private static void ValidateInput(PileTakeoffInput input, AnalysisResult pile, WalerBeamResult waler)
    {
        if (input.WalerRowCount < 0)
        {
            throw new ArgumentOutOfRangeException(nameof(input), "Kuşak sırası sayısı negatif olamaz.");
        }

        if (input.PileLengthM <= 0 || input.PileSpacingM <= 0 || input.FrontageLengthM <= 0)
        {
            throw new ArgumentException("Kazık boyu, eksen aralığı ve cephe boyu pozitif olmalıdır.");
        }

        if (input.StockBarLengthM <= 0 || input.LapLengthMultiplier < 0)
        {
            throw new ArgumentException("Stok boy pozitif; bindirme çarpanı negatif olamaz.");
        }

        // A positive Z-rod interval is what lets the bay loop in AddZRod terminate.
        if (input.ZRodIntervalM <= 0 || input.RingIntervalM <= 0)
        {
            throw new ArgumentException("Z-rod ve halka aralıkları pozitif olmalıdır.");
        }

        if (input.ZRodDiameterMm <= 0 || input.RingDiameterMm <= 0)
        {
            throw new ArgumentException("Z-rod ve halka uç donatı çapları pozitif olmalıdır.");
        }

        // At least one bar per bay keeps the Z-rod lengths and counts positive.
        if (input.ZRodBarsPerBay < 1)
        {
            throw new ArgumentException("Z-rod her derinlik bayında en az 1 çubuk içermelidir.");
        }

        if (input.SteelWastePercent < 0 || input.ConcreteWastePercent < 0)
        {
            throw new ArgumentException("Dalgalanma yüzdeleri negatif olamaz.");
        }

        if (input.SteelUnitPriceTlPerTon < 0 || input.ConcreteUnitPriceTlPerM3 < 0 || input.DrillingUnitPriceTlPerM < 0 ||
            input.MobilizationAndSiteSetupCostTl < 0 || input.SurveyingSettingOutServiceCostTl < 0)
        {
            throw new ArgumentException("Birim fiyatlar ve maliyetler negatif olamaz.");
        }

        // A positive diameter is needed for the pile concrete area and the ring and hoop geometry.
        if (pile.Section.Diameter <= 0 || pile.Section.LongitudinalBarCount < 1)
        {
            throw new ArgumentException("Kazık kesiti geçerli olmalıdır.");
        }

        // Waler width and height feed both the waler volume and the stirrup arrangement.
        if (waler.Input.WidthCm <= 0 || waler.Input.HeightCm <= 0)
        {
            throw new ArgumentException("Waler boyutları pozitif olmalıdır.");
        }
    }
}
