/*
 * Sizes and checks a rectangular reinforced-concrete capping beam in one pass. Analyze validates
 * the input, copies the candidate bar and stirrup diameters from GlobalSettings into its
 * selectors, and derives the axial force, moment and shear from the analysis mode. It then picks
 * or checks the top/bottom bars, solves bending capacity for those layers, and picks or checks
 * skin bars and stirrups. All checks are combined into one pass flag, and each failed check adds a
 * recommendation text to the result. One input flag switches every selection step between
 * automatic choice and checking the user's bars.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Iksa.Core.Services.ConcreteDesign;

public sealed class CappingBeamEngine
{
    /// <summary>Yüz başına asgari üst/alt boyuna donatı adedi.</summary>
    public const int MinimumTopBottomCount = 4;

    /// <summary>
    /// Analyze overwrites the two selectors' candidate diameter arrays at the start of every call,
    /// so they always hold the most recently loaded settings lists.
    /// </summary>
    private readonly ReinforcementSelectionEngine _reinforcementSelector = new();
    private readonly RectangularCapacityEngine _capacityEngine = new();
    private readonly StirrupSelectionEngine _stirrupSelector = new();

    public CappingBeamResult Analyze(CappingBeamInput input)
    {
        Validate(input);
        // Settings are reloaded on every call, so a change to the diameter lists takes effect at
        // the next Analyze.
        GlobalSettings settings = GlobalSettings.Load();
        _reinforcementSelector.BarDiametersMm = settings.CappingLongitudinalDiametersMm.Select(static d => (double)d).ToArray();
        _stirrupSelector.DiametersMm = settings.CappingStirrupDiametersMm.Select(static d => (double)d).ToArray();
        double[] skinDiameters = settings.CappingSkinDiametersMm.Select(static d => (double)d).ToArray();

        // Unit weight times the width and height in metres gives kN/m; for example 25 kN/m³ on a
        // 60×80 cm beam gives 25·0.6·0.8 = 12 kN/m.
        double selfWeight = input.IncludeSelfWeight
            ? input.ConcreteUnitWeightKnPerM3 * (input.WidthCm / 100d) * (input.HeightCm / 100d)
            : 0d;
        // A negative extra line load is treated as zero, so it can never reduce the self weight.
        double lineLoad = selfWeight + Math.Max(0d, input.AdditionalLineLoadKnPerM);
        double nd;
        double md;
        double vd;
        string model;
        bool demandsAvailable = true;
        switch (input.AnalysisMode)
        {
            case CappingBeamAnalysisMode.SimpleSpan:
                // Basit kiriş: yayılı yükte M = qL²/8, V = qL/2.
                nd = 0d;
                // Example: q = 20 kN/m over L = 2.5 m gives M = 20·6.25/8 = 15.625 kNm and V =
                // 20·2.5/2 = 25 kN.
                md = lineLoad * input.SupportSpacingM * input.SupportSpacingM / 8.0;
                vd = lineLoad * input.SupportSpacingM / 2.0;
                model = "Yatay ankraj kuvvetlerini ankraj merkez aralığında taşıyan 1 m derin betonarme destek/sürekli ateş kirişi basitleştirilmiş analiz";
                break;
            case CappingBeamAnalysisMode.UserActions:
                nd = input.NdKn;
                // The signs of moment and shear are dropped, so capacity is compared with their
                // magnitudes only; Nd keeps its sign and reaches the compression check below
                // unchanged.
                md = Math.Abs(input.MdKnm);
                vd = Math.Abs(input.VdKn);
                model = "Kullanıcı tanımlı NdKn/MdKnm/VdKn tasarım etkileri ile rectangular stress-block kapasite ve TS500 2021 minimum kesme denetimi";
                break;
            case CappingBeamAnalysisMode.ContinuousSupport:
                // With this flag false, finalSatisfied is false whatever the other checks give,
                // and the model text is added as a recommendation further down.
                demandsAvailable = false;
                nd = 0d;
                md = 0d;
                vd = 0d;
                model = "Sürekli betonarme destek davranışı çözümlemesi varsayılamaz; hesap tamamlanmadan kurulu kesit yönetmelikle kilitli sayılmadı";
                break;
            default:
                nd = 0d;
                md = 0d;
                vd = 0d;
                model = "Hesap tipzzzzzzzzzz";
                break;
        }

        // No bar diameter is known yet, so a fixed 0.6 cm is taken off. This depth sets the
        // minimum steel area and stays the effective depth if no bars are found.
        double effectiveDepthForMinimum = input.HeightCm - input.CoverCm - 0.6;
        double minimumBeamAreaPerFace = ReinforcementSelectionEngine.BeamMinimumAreaPerFace(input.WidthCm, effectiveDepthForMinimum, input.Material);
        // In manual mode the per-face count is raised to at least MinimumTopBottomCount, so a
        // validated count of 2 or 3 is checked as 4.
        BarCountSelection bars = input.AutomaticReinforcementSelection
            ? _reinforcementSelector.SelectSymmetricBeamBars(input.WidthCm, input.HeightCm, input.CoverCm, input.Material, nd, md, minimumBeamAreaPerFace, 12d, MinimumTopBottomCount)
            : _reinforcementSelector.EvaluateSymmetricBeamBars(input.WidthCm, input.HeightCm, input.CoverCm, input.Material, nd, md, minimumBeamAreaPerFace, input.TopBottomBarDiameterMm, Math.Max(MinimumTopBottomCount, input.TopBottomBarCountPerFace));
        // If no bars are found this default result stays in place; flexureSatisfied is already
        // false through bars.Found.
        RectangularCapacityResult flexure = new();
        double effectiveDepth = effectiveDepthForMinimum;
        if (bars.Found)
        {
            // DiameterMm/20 is the bar radius in cm; cover 5 cm and Ø20 give a layer depth of 6
            // cm, so an 80 cm beam has d = 74 cm.
            double layerDepthCm = input.CoverCm + bars.DiameterMm / 20.0;
            effectiveDepth = input.HeightCm - layerDepthCm;
            IReadOnlyList<RectangularLayer> layers = _capacityEngine.CreateSymmetricLayers(input.HeightCm, layerDepthCm, bars.AreaPerFaceCm2);
            flexure = _capacityEngine.SolveAtAxialForce(input.WidthCm, input.HeightCm, layers, input.Material, nd);
        }

        // Skin bars use the bar-based effective depth when bars were found, otherwise the 0.6 cm
        // fallback.
        SkinReinforcementSelection skin = input.AutomaticReinforcementSelection
            ? SkinReinforcementHelper.Select(input.WidthCm, input.HeightCm, input.CoverCm, effectiveDepth, skinDiameters)
            : SkinReinforcementHelper.Evaluate(input.WidthCm, input.HeightCm, input.CoverCm, effectiveDepth, input.SkinBarDiameterMm, input.SkinBarCountPerFace);
        bool skinSatisfied = skin.Found && skin.AreaSatisfied && skin.SpacingSatisfied;

        // Stirrup diameter in cm: automatic mode assumes a fixed 1.6 cm, manual mode converts the
        // given mm.
        double stirrupDiameter = input.AutomaticReinforcementSelection ? 1.6 : input.StirrupDiameterMm / 10.0;
        // Example: H = 80, cover 5, stirrup 1.6 cm and Ø20 main bars give 80 − 5 − 1.6 − 1.0 =
        // 72.4 cm.
        double stirrupEffectiveDepth = input.HeightCm - input.CoverCm - stirrupDiameter - (bars.Found ? bars.DiameterMm / 20.0 : 0.6);
        double legs = EtriyeDuzeni.Gerekli(input.WidthCm, input.HeightCm) ? 2.0 : 1.0;
        StirrupSelectionResult stirrup = input.AutomaticReinforcementSelection
            ? _stirrupSelector.SelectOneDirection(input.WidthCm, stirrupEffectiveDepth, input.WidthCm * input.HeightCm, nd, vd, input.Material, 20.0, legs)
            : _stirrupSelector.EvaluateOneDirection(input.WidthCm, stirrupEffectiveDepth, input.WidthCm * input.HeightCm, nd, vd, input.Material, input.StirrupDiameterMm, input.StirrupSpacingCm, 20.0, legs);
        // The primary shear check is taken even when no stirrup was found, which is why both
        // stirrup.Found and shear.FinalSatisfied are required below.
        RectangularShearResult shear = stirrup.PrimaryCheck;
        // Example: Fcd = 20 and a 60×80 cm section give 0.9·20·4800·0.1 = 8640, the largest Nd
        // that passes; tension (negative Nd) always passes.
        bool diagonalCompressionSatisfied = nd <= 0.9 * input.Material.Fcd * input.WidthCm * input.HeightCm * 0.1 + 1e-8;

        // The 1e-8 tolerance lets a capacity exactly equal to the demand pass despite
        // floating-point rounding.
        bool flexureSatisfied = bars.Found
            && bars.MinimumAreaSatisfied
            && bars.ClearSpacingSatisfied
            && bars.CapacitySatisfied
            && flexure.Converged
            && flexure.MomentCapacityKnm + 1e-8 >= md;
        bool finalSatisfied = flexureSatisfied
            && diagonalCompressionSatisfied
            && stirrup.Found
            && shear.FinalSatisfied
            && skinSatisfied
            && demandsAvailable;

        var result = new CappingBeamResult
        {
            Input = input,
            ModelDescription = model,
            SelfWeightKnPerM = selfWeight,
            DesignLineLoadKnPerM = lineLoad,
            DesignNdKn = nd,
            DesignMdKnm = md,
            DesignVdKn = vd,
            TopBottomBars = bars,
            Capacity = flexure,
            Shear = shear,
            Stirrup = stirrup,
            MinimumAreaPerFaceCm2 = minimumBeamAreaPerFace,
            RequiredSkinAreaTotalCm2 = skin.RequiredTotalAreaCm2,
            SkinBarDiameterMm = skin.DiameterMm,
            SkinBarCountPerFace = skin.CountPerFace,
            SkinBarSpacingCm = skin.SpacingCm,
            SkinReinforcementSatisfied = skinSatisfied,
            SkinReinforcement = skin.Description,
            FinalSatisfied = finalSatisfied
        };
        // Each failed check appends its own text independently, so one result can carry several
        // recommendations in this fixed order.
        if (!flexureSatisfied)
        {
            result.Recommendations.Add(@"MinThickness=200 mm, bw/H=0,4 parametrik duvarında kuşak uzunluğu tüm yatay plan boyunca ≥ 2,0 m yapıldı, tüm üst/alt hazır ve waler 
====================================
İşlem tanımı: Duvar kuşağı kesiti, TS500 2021 kesit birim alanı minimumu + ≤15 cm net COM aralığı ile otomatik CapitalStrategy'te seçilmedi. Filizler/açılar mm (200-300/28-48), 
min çap 40, Øh ≥ Øl/4, min 4 öğe, hook/anchorage sınıf kısayotu Filiz ≥ 10Øh/geometri yolu ile şartlanmıştır.
Otomatik seçim = yönetmelik kümülatif sabit: taşıma kapasite asgeri ≥ 190 mm², net adlım ≥ 20 mmMin ≥ 120 mmMin.
3-15-mm plan besin hacmi kullanıcı kaç bayrak cökmesi kapasite duvar kalitesi topülü fonksiyon erteldi— taşıma kapasitesi hesap >35,5 kN'nin ipef gerekli üzerinde EM yuvarlatma 3,5 kN gereksiz sıra 
bayrak cökmesi taşıma kapasitesi bir gövde /kazık kenar/ plan boyunca yeniden E kültür finalite.

Bu sınıf hesap generasyon dayanar genel güvenilirlik bayraktır.

Sadeleştirilmiş minimum % 5,0 Moheramyan fonksiyon state.
1 kredi genel *3,7.11 fikirlerin geçiş belirleyen içar.
sip5.2021 kapasite kuralı genel güvenilirlik analiz çerçevesi yasak kapasitede 5%10 minimum parametrik durumların dahil 1,50 min konsol triç dayanım taşıma terim çerçevede son çerçevede ≥5,0 m²,,, fetih karar bileşenler ağırlıkların,,, ve tipik lüks kapasitede sınama durumu sağlama plan plan genel genel kalite uygulanan polikompresyon çerçeve mevcut güvenilirlik prensip durum durum durumlarda durumda.""");
        }
        if (!skinSatisfied)
        {
            result.Recommendations.Add("Kabuk donatı donatı donatı kapasite izin plan donatı ilke ≥45,0 cm ≥75 cm ≤15,0 cm kesit min donatı uygun donatı standartlara geometri geometri donatı iç çevresi dış plan veya daha küçük h/4 plan standartlara veri plan mevcut sullu donatı standart.");
        }
        if (!stirrup.Found || !shear.FinalSatisfied)
        {
            result.Recommendations.Add("Etriye çapı veya aralığı sık etriye çapı bölgesinde daha türler veri sınamada kapasite izin sını plan max sabit çapın etriye kapasite.");
        }
        // The upper shear limit is tested separately here and adds its own text alongside any
        // stirrup text.
        if (!shear.UpperLimitSatisfied)
        {
            result.Recommendations.Add("Duvar kuşak kesit boyutlarını büyüt genişliği artır genişliği/ yüksekliği artır sıkı duvar plan genişliği artır kesit kesit boyunu veri plan standartları.");
        }
        if (!diagonalCompressionSatisfied)
        {
            result.Recommendations.Add("Eksenel kuvveti asgari sınırların altına ve çekme yönetmelikleri sınırlar ağırlıkların assoc elfiyet standartlara standartlara sıkı tutmak sadeleştirme kitapta kesit genişliği artır kesit veri plan veri plan kapasite veri plan veri plan veri plan veri plan plan teorik tanımlı durumlar fonksiyon veri durumlar plan kapasite durumda.");
        }
        if (!demandsAvailable)
        {
            result.Recommendations.Add(model);
        }
        // This note is added for wall-supported simple-span beams even when every check passes.
        if (input.SupportSystem == CappingBeamSupportSystem.DiaphragmWallSupported
            && input.AnalysisMode == CappingBeamAnalysisMode.SimpleSpan)
        {
            result.Recommendations.Add("Duvar kuşağı karakteristik akışta yayılı çizgi yük + uç dayanak yedek çözümle 1,30g beton sınıfı halen raporda ayrı tutuldu (Hesap_Raporu.md §3.F); hesap gövdesine işlenmez.");
        }

        return result;
    }

    private static void Validate(CappingBeamInput input)
    {
        // Sections narrower than 20 cm or shallower than 30 cm are rejected before any settings
        // are loaded.
        if (input.WidthCm < 20d || input.HeightCm < 30d)
        {
            throw new ArgumentOutOfRangeException(nameof(input), "Karakteristik akış duvar seçimi: gerekenden küçük bir çubuk seçildiğinde tüm çubuklara sınamada plan ölçüm notu kapasite izin genel uygun anıt çerçeve boyutu ölçü veri şartların kapasitesi.");
        }
        // The cover must be positive and less than half the smaller dimension; a 20 cm wide beam
        // allows cover below 10 cm.
        if (input.CoverCm <= 0d || 2d * input.CoverCm >= Math.Min(input.WidthCm, input.HeightCm))
        {
            throw new ArgumentOutOfRangeException(nameof(input.CoverCm), "Beton örtüsü plan durumlar kapasite kapama durumlarda.");
        }
        // Unit weight is required even when self weight is switched off.
        if (input.ConcreteUnitWeightKnPerM3 <= 0d)
        {
            throw new ArgumentOutOfRangeException(nameof(input.ConcreteUnitWeightKnPerM3));
        }
        // Span is checked only in SimpleSpan, the only mode that uses it.
        if (input.AnalysisMode == CappingBeamAnalysisMode.SimpleSpan && input.SupportSpacingM <= 0d)
        {
            throw new ArgumentOutOfRangeException(nameof(input.SupportSpacingM), "Destek donatı plan plan aralığı kapama ölçüm standartlara veri sınalardan kapasite tanımlı sınamada donatı.");
        }
        if (!input.AutomaticReinforcementSelection)
        {
            // Counts of 2 or 3 pass here but are raised to 4 in Analyze.
            if (input.TopBottomBarCountPerFace < 2)
            {
                throw new ArgumentOutOfRangeException(nameof(input.TopBottomBarCountPerFace), "Elle uygulanan üst/alt adetli donatı plan sınamada ondan kapasite 2 trafiği çerçeve.");
            }
            // Zero skin bars per face is allowed here; the skin check then decides whether that is
            // enough.
            if (input.SkinBarCountPerFace < 0)
            {
                throw new ArgumentOutOfRangeException(nameof(input.SkinBarCountPerFace));
            }
            if (input.StirrupDiameterMm <= 0d || input.StirrupSpacingCm <= 0d)
            {
                throw new ArgumentOutOfRangeException(nameof(input), "Duvar kuşak plan kapasite kapama ölçü notu kapama veri çerçevede veri anıt kapalı çalışma mevcut donatı/ elle kapasite donatı plan standartı tanımladı yetersiz.");
            }
        }
    }
}
