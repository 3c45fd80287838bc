using BrireVio.Models;
using QuadeLin.Ortak;

namespace BrireVio;

/// <summary>
/// Bir sondajın yeraltı suyu durumu: sondaj proje suyunu kullanıyorsa (UseProjectGroundWater)
/// proje zemin ayarları, değilse sondajın kendi değerleri geçerlidir. Raporun sondajı
/// <see cref="ReportConfiguration.RaporSondajAdi"/> ile seçilir.
/// </summary>
public static class YeraltiSuyu
{
    /// <summary>(su yok mu, sondaj ağzından su derinliği m). Sondaj yoksa proje ayarları döner.</summary>
    public static (bool Bulunamadi, decimal DerinlikM) Durum(ProjectData project, BoreholeData? borehole)
    {
        var soil = project?.Soil ?? new SoilSettings();
        if (borehole == null || borehole.UseProjectGroundWater)
            return (soil.NoGroundWater, soil.GroundWaterLevel);
        return (borehole.NoGroundWater, borehole.GroundWaterLevel);
    }

    /// <summary>Su derinliği (m); su yoksa ya da sondaj verilmemişse null.</summary>
    public static decimal? Derinlik(ProjectData project, BoreholeData? borehole)
    {
        if (borehole == null) return null;
        var (yok, derinlik) = Durum(project, borehole);
        return yok ? null : derinlik;
    }

    /// <summary>
    /// Raporun sondajı: adı rapor ayarlarında kayıtlı sondaj; ad boşsa ya da bulunamazsa ilk
    /// sondaj; sondaj yoksa null.
    /// </summary>
    public static BoreholeData? RaporSondaji(ProjectData project)
    {
        if (project?.Boreholes == null || project.Boreholes.Count == 0) return null;
        var ad = project.Report?.RaporSondajAdi;
        return (string.IsNullOrWhiteSpace(ad)
                   ? null
                   : project.Boreholes.FirstOrDefault(b => string.Equals(b.Name?.Trim(), ad!.Trim(), StringComparison.OrdinalIgnoreCase)))
               ?? project.Boreholes[0];
    }

    /// <summary>
    /// Raporun yeraltı suyu (var mı, derinlik) ile bir modülün (iksa, dayanma) kendi su girdisi
    /// çelişiyorsa uyarı metni; uyumluysa null. Derinlikler 5 cm içinde eşit sayılır.
    /// </summary>
    public static string? FarkUyarisi(bool raporSuVar, double raporDerinlik, bool modulSuVar, double modulDerinlik, string modul)
    {
        if (!raporSuVar && !modulSuVar) return null;
        if (raporSuVar != modulSuVar)
            return raporSuVar
                ? OrtakDil.K("UYARI — YASS: raporda yeraltı suyu {0:0.00} m derinlikte, {1} modelinde su tanımlı değil.", raporDerinlik, modul)
                : OrtakDil.K("UYARI — YASS: raporda yeraltı suyu yok, {1} modelinde su {0:0.00} m derinlikte tanımlı.", modulDerinlik, modul);
        if (Math.Abs(raporDerinlik - modulDerinlik) <= 0.05) return null;
        return OrtakDil.K("UYARI — YASS: raporda yeraltı suyu {0:0.00} m, {2} modelinde {1:0.00} m derinlikte.", raporDerinlik, modulDerinlik, modul);
    }
}
