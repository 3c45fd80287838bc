using System.Globalization;
using System.Linq;
using BrireVio.Models;

namespace BrireVio;

/// <summary>
/// Temel zeminin DRENAJSIZ (ince daneli) ve bodrumlu yapılarda uygulanan geçici
/// yapısal yüzme uyarı cümlesi. Tek kaynak: hem Word bulgu maddesi hem karar
/// özeti bu sınıftan beslenir.
/// </summary>
public static class YapisalYuzmeUyarisi
{
    /// <summary>
    /// Katman drenajsız mı (ya da drenajsız kabul edilmesi için yeterli belirti var mı)?
    /// </summary>
    public static bool GecirimsizMi(SoilLayer layer)
    {
        if (layer == null) return false;

        if (SoilLayerRules.SupportsConsolidation(layer.SoilCode)) return true;
        if (layer.UndrainedStrength > 0m) return true;
        // Exactly 50 percent fines does not count; any single sign above is enough on its own.
        return layer.FineContent > 50m;                                         // ince dane %50'den fazla
    }

    /// <summary>
    /// Temelin (foundation depth) oturduğu tabakayı döndürür — raporun gerisinde
    /// kullanılan kot tabanlı kapsama mantığıyla aynı (Üst<=Temel<Alt).
    /// </summary>
    public static SoilLayer TemelTabakasi(ProjectData project, BoreholeData borehole)
    {
        var layers = borehole?.Layers;
        if (project == null || layers == null || layers.Count == 0) return null;

        decimal depth = project.Building.FoundationDepth;
        // A zero or negative depth yields no layer, so no warning is produced.
        if (depth <= 0) return null;

        var ordered = layers.OrderBy(x => x.TopElevation).ToList();
        foreach (var l in ordered)
        {
            // The range is half-open, so with layers 0–3 and 3–7 a depth of 3 falls in the second
            // layer.
            if (depth >= l.TopElevation && depth < l.BottomElevation) return l;
        }

        // Tabanın altında kaldıysa son tabaka, hepsinden üstteyse ilk tabaka.
        return depth >= ordered[ordered.Count - 1].BottomElevation ? ordered[ordered.Count - 1] : ordered[0];
    }

    public static bool SorunVar(ProjectData project, BoreholeData borehole)
    {
        if (project == null) return false;
        // Without a basement the soil is not examined at all.
        if (project.Building.BasementCount <= 0) return false; // bodrum ikinci koşul
        return GecirimsizMi(TemelTabakasi(project, borehole));
    }

    /// <summary>
    /// Word bulgusu/karar özetinde aynen yazılacak metin. Sorun yoksa boş döner.
    /// </summary>
    public static string Cumle(ProjectData project, BoreholeData borehole)
    {
        // Callers get an empty string when either condition fails.
        if (!SorunVar(project, borehole)) return string.Empty;

        var tr = System.Globalization.CultureInfo.GetCultureInfo("tr-TR");
        var temelTabaka = TemelTabakasi(project, borehole);
        // SorunVar has already required a layer, so only a blank soil code falls back to the
        // generic wording.
        string kod = string.IsNullOrWhiteSpace(temelTabaka?.SoilCode) ? "ince daneli" : temelTabaka.SoilCode.Trim();
        // With tr-TR and "0.##", a depth of 2.50 prints as "2,5" with a comma separator, and 3.00
        // prints as "3".
        string z = project.Building.FoundationDepth.ToString("0.##", tr);
        string bodroum = project.Building.BasementCount.ToString(tr);

        return $"GEÇİCİ YAPISAL YÜZME (İNŞAAT DURUMU): Temelin oturduğu zemin ({kod}, temel alt kotu {z} m) drenajsız " +
               $"davranmaktadır; bodrum imalatı için açılan çevre kazıları da bu nedenle drenajsız kalacaktır. " +
               $"Kesintisiz sağanak yağışta temel çevresinde biriken yağmur suyu aşağı süzülemeyeceğinden, yapı henüz " +
               $"tam ağırlığına ulaşmadan {bodroum} bodrumlu yapı kütlesinin GEÇİCİ olarak yüzmesi ihtimali doğar. " +
               $"Bu ihtimal çok küçüktür; ancak gerçekleşmesi hâlinde sonucu ağırdır.\n\n" +
               $"Önlem olarak: (1) yapı ağırlığı bodrumu kaldıramayacak düzeye ulaşana kadar temel çevresindeki yağmur " +
               $"suyu dalgıç pompalarla SÜREKLİ tahliye edilmeli; (2) gerek görülürse zemin içinde filtre uygulanmış ve " +
               $"borulanmış sondajlar açılarak temel çevresindeki su daha aşağı drene edilmelidir.";
    }
}
