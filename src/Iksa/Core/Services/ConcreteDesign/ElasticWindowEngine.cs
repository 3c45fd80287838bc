/*
 * Estimates, for each soil layer and each side of the wall, how far the wall must move to shift
 * the earth pressure from its at-rest value to its active and passive values. Calculate runs
 * Compute on the retained side and then the excavation side, so rows follow that order. Compute
 * picks one representative node per layer and treats it as a linear spring, turning the pressure
 * change into a displacement. Active movements below ImplausibleYieldMm are flagged, and the flags
 * drive AllPlausible and an added warning.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Iksa.Core.Domain;

namespace Iksa.Core.Services.ConcreteDesign;

/// <summary>Tek bir zemin tabakası ve bir taraf için aktif/pasif duruma geçiş hareketi bulgusu.</summary>
public sealed class ElasticWindowRow
{
    public int LayerNumber { get; set; }
    public string LayerName { get; set; } = string.Empty;
    /// <summary>"Tutulan taraf" veya "Kazı tarafı".</summary>
    public string Side { get; set; } = string.Empty;
    public double DepthM { get; set; }
    public double SubgradeModulusKnM3 { get; set; }
    /// <summary>Sükûnetteki basınçtan aktif basınca geçiş için gereken duvar hareketi, mm.</summary>
    public double ActiveYieldMm { get; set; }
    /// <summary>Sükûnetteki basınçtan pasif basınca geçiş için gereken duvar hareketi, mm.</summary>
    public double PassiveYieldMm { get; set; }
    /// <summary>Aktif geçiş hareketi <see cref="ElasticWindowEngine.ImplausibleYieldMm"/> değerinin altında kalıyorsa işaretlenir.</summary>
    public bool ActiveWindowImplausible { get; set; }
    public string Note { get; set; } = string.Empty;
}

public sealed class ElasticWindowResult
{
    public List<ElasticWindowRow> Rows { get; } = new();
    public List<string> Warnings { get; } = new();
    public bool AllPlausible { get; set; }
}

/// <summary>
/// Her tabakanın orta düğümündeki yay rijitliği ve etki yüksekliğinden, sükûnetteki basınçtan aktif ve pasif basınca
/// geçiş için gereken duvar hareketlerini kaba olarak tahmin eder.
/// </summary>
public static class ElasticWindowEngine
{
    /// <summary>
    /// In millimetres. This threshold is compared against each row's ActiveYieldMm.
    /// </summary>
    public const double ImplausibleYieldMm = 0.05;

    public static ElasticWindowResult Calculate(InitialStressAnalysisResult analysis)
    {
        ArgumentNullException.ThrowIfNull(analysis);
        var result = new ElasticWindowResult();
        Compute(result, analysis.RetainedSide, "Tutulan taraf");
        Compute(result, analysis.ExcavationSide, "Kazı tarafı");
        // False when no layer produced a row, and false when any row is flagged.
        result.AllPlausible = result.Rows.Count > 0 && result.Rows.All(r => !r.ActiveWindowImplausible);
        // The rows check keeps the flag warning out when there are no rows at all. The closing
        // warning below is always appended.
        if (!result.AllPlausible && result.Rows.Count > 0)
        {
            result.Warnings.Add(Dil.C(
                "Bir veya daha fazla noktada yaklaşan ile tam-pasif hareket eşiği (yaklaşık ≤ {0:0.##} mm) YADSINAMAZ derecede yakın; burada kesin bir pencere çıkmaz — gerçek'e en yakın karşılık 'wall relaxation' (Peck, 1969: kısmen destekli/ankrajlı senetlerde at-rest yatay toprak basıncı çizgisi büyük saha verisi Dh/H ≈ 0,3 gerektiriyor) ve analizin aşırı kesin penceresi küçük ölçek hantallıklarının (küme hesabı) Kagawa (1978)'in ölçülmüş pencere çizgilerinin mertebe altına düşmesidir (Kagawa, 1978; kaynak frg_analysis.htm).",
                ImplausibleYieldMm));
        }

        result.Warnings.Add(
            "Bu bir iksa senet–lateral yer değiştirme ANALİZİ değil: çıktı, Terzaghi (1943) Table III-A'nın orta sıkılık/hafif kaya iki tablosundan (Dr≈1 ve Dr≈5) ve en çok kullanılan şeyl–silt×kum iki tablosundan (Dr≈4 ile zemin çiviliyken resmen yayınlanmış en gerçekçi değer) da daha kesin değildir.");
        return result;
    }

    private static void Compute(ElasticWindowResult result, IReadOnlyList<StressNodeResult> nodes, string side)
    {
        // Nodes without a layer number are ignored. Each remaining layer yields at most one row
        // per side.
        foreach (var layerGroup in nodes.Where(n => n.LayerNumber is not null).GroupBy(n => n.LayerNumber!.Value))
        {
            var ordered = layerGroup.OrderBy(n => n.Depth).ToList();
            // Takes the middle node by depth. With an even count this is the deeper of the two
            // middle nodes, so 4 nodes give index 2.
            var node = ordered[ordered.Count / 2];
            var k = node.NodalSpringStiffness;
            var tributaryHeight = node.TributaryHeight;
            // Layers whose chosen node lacks stiffness, tributary height, or any of the three
            // pressures are skipped, with no row and no warning.
            if (k <= 1e-12 || tributaryHeight <= 1e-12 || node.ActiveTotalPressure is not { } activePressure ||
                node.AtRestTotalPressure is not { } atRestPressure || node.PassiveTotalPressure is not { } passivePressure)
            {
                continue;
            }

            double activeDelta = atRestPressure - activePressure;
            double passiveDelta = passivePressure - atRestPressure;
            // The pressure change times the tributary height is a force per node, and dividing by
            // the nodal stiffness gives a movement that is scaled by 1000 to millimetres. For
            // example, 50 − 30 = 20 at-rest to active, with a 1 m height and a stiffness of 20000,
            // gives 1 mm.
            double activeYieldMm = Math.Max(0d, activeDelta) * tributaryHeight / k * 1000d;
            double passiveYieldMm = Math.Max(0d, passiveDelta) * tributaryHeight / k * 1000d;
            // Only a real active drop is flagged. In the example above, a stiffness of 1,000,000
            // gives 0.02 mm, below 0.05, so that row is flagged.
            bool implausible = activeDelta > 1e-9 && activeYieldMm < ImplausibleYieldMm;

            result.Rows.Add(new ElasticWindowRow
            {
                LayerNumber = layerGroup.Key,
                LayerName = string.IsNullOrWhiteSpace(node.LayerName) ? Dil.C("Tabaka {0}", layerGroup.Key) : node.LayerName,
                Side = side,
                DepthM = node.Depth,
                SubgradeModulusKnM3 = node.SelectedSubgradeModulus ?? 0d,
                ActiveYieldMm = activeYieldMm,
                PassiveYieldMm = passiveYieldMm,
                ActiveWindowImplausible = implausible,
                Note = implausible ? "Yaklaşan pencere bu karşılaştırmalı motorun dolaylı tarzında mertebelerde hantal gelir (küme hesabının gerçekçi rahatlama karşılığının çok altında)." : string.Empty,
            });
        }
    }
}
