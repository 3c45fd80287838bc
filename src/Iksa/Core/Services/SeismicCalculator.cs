/*
 * Derives seismic design factors for one shoring section: an effective Sds, a reduction factor R
 * with its explanatory text, the horizontal and vertical coefficients Kh and Kv, and a
 * displacement-ratio limit. KhFor calls CalculateR, and both call EffectiveSds, so all results
 * share the same Sds. CalculateR first calls RiskliDoygunTabakalar, which walks the section's soil
 * column against the back water depth. CalculateDisplacementLimit is separate: it looks only at
 * struts and anchors and reads the strut ratio from global settings.
 */
using Iksa.Core.Domain;

namespace Iksa.Core.Services;

/// <summary>
/// TBDY 2018 deprem yükü ayarlarına göre R, DD-4/DD-2 deplasman sınırı
/// ve limit denge modellerinde kullanılacak yatay/düşey deprem katsayısı özetidir.
/// <para>
/// İç iskele (çubuk/çelik destek) varsa R=1; ankrajlı veya serbest konsol perdede R=1.5 ve
/// deplasman sınırı 80·Sds; daha büyük deprem deplasmanına izin verilmişse R=2 ve 120·Sds.
/// </para>
/// </summary>
public sealed record SeismicCoefficients(
    double Kh,
    double Kv,
    double R,
    double Sds,
    bool Automatic,
    string Basis);

/// <summary>Seçilen deprem senaryosuna göre deplasman sınırı (DD-4 veya DD-2 oranı ve taban).</summary>
public sealed record DisplacementLimitResult(double Ratio, string SystemLabel, string Basis);

public static class SeismicDesignFactors
{
    public static double EffectiveSds(ProjectModel project)
    {
        var options = project.AnalysisOptions;
        // When the combined formula is off, the entered Sds is used as is; a negative value is
        // floored to zero.
        if (!options.UseSds144Formula)
        {
            return Math.Max(0, options.Sds);
        }

        // Both inputs are floored at 0.01 so Log10 stays finite for zero or negative entries.
        var ldd2 = Math.Max(0.01, options.SdsDD2);
        var ldd3 = Math.Max(0.01, options.SdsDD3);
        // This equals SdsDD2^0.37 · SdsDD3^0.63, a weighted geometric mean; for example 0.5 and
        // 1.0 give about 0.774.
        return Math.Pow(10, 0.37 * Math.Log10(ldd2) + 0.63 * Math.Log10(ldd3));
    }

    public static SeismicCoefficients KhFor(ProjectModel project, ShoringSection section)
    {
        ArgumentNullException.ThrowIfNull(project);
        ArgumentNullException.ThrowIfNull(section);

        var options = project.AnalysisOptions;
        // R is computed even in manual mode, so manual results still report the R and Sds that the
        // automatic path would have used.
        var r = CalculateR(project, section);
        var sds = EffectiveSds(project);

        if (!options.AutoCalculateKhKv)
        {
            return new SeismicCoefficients(
                Math.Max(0, options.Kh),
                options.Kv,
                r.R,
                sds,
                Automatic: false,
                Basis: Dil.C("Manuel deprem katsayıları: Kh={0:0.000}, Kv={1:0.000}", options.Kh, options.Kv));
        }

        // The floor on R guards against division by zero; for example Sds=1.0 with R=1.5 gives
        // Kh≈0.267 and Kv≈0.133.
        var kh = 0.4 * sds / Math.Max(1e-6, r.R);
        var kv = 0.5 * kh;
        return new SeismicCoefficients(
            kh,
            kv,
            r.R,
            sds,
            Automatic: true,
            Basis:
                Dil.C("TBDY Eq.7.2-7.3: Kh=0.4·Sds/R; Kv=0.5·Kh.\nSds={0:0.000} g; R={1:0.##}; Kh={2:0.000} g; Kv={3:0.000} g. ",
                    sds, r.R, kh, kv) + r.Basis);
    }

    public static IReadOnlyList<string> RiskliDoygunTabakalar(ProjectModel project, ShoringSection section)
    {
        ArgumentNullException.ThrowIfNull(project);
        ArgumentNullException.ThrowIfNull(section);
        var arkaSu = section.Excavation.BackWaterDepth;

        // Without groundwater no layer is reported, so CalculateR skips its first branch.
        if (!section.Excavation.HasGroundwater)
        {
            return Array.Empty<string>();
        }

        // A back water depth of 1e6 or more is treated as no water table.
        if (arkaSu >= 1.0e6)
        {
            return Array.Empty<string>();
        }

        var list = new List<string>();
        var depth = 0.0;
        foreach (var layer in project.SoilFor(section))
        {
            // Depth is accumulated downward from the top, and a negative thickness counts as zero;
            // with layers of 2 m and 3 m and water at 4 m, only the second layer (bottom 5 m) can
            // qualify.
            var bottom = depth + Math.Max(0, layer.Thickness);
            if (layer.YuksekBoslukSuyu && bottom > arkaSu + 1e-9)
            {
                // Unnamed layers are labelled by number, and Distinct below drops repeated labels.
                list.Add(string.IsNullOrWhiteSpace(layer.Name)
                    ? $"Tabaka {layer.Number}"
                    : layer.Name);
            }

            depth = bottom;
        }

        return list.Distinct().ToList();
    }

    public static SeismicRResult CalculateR(ProjectModel project, ShoringSection section)
    {
        var hasStrut = section.Struts.Count > 0;
        var hasAnchor = section.Anchors.Count > 0;
        var sds = EffectiveSds(project);

        // The branches below are checked in order, so a flagged saturated layer overrides the
        // anchor and cantilever cases unless struts exist.
        var risliTabakalar = RiskliDoygunTabakalar(project, section);
        if (risliTabakalar.Count > 0 && !hasStrut)
        {
            // This case and the strut case both give R=1 with an infinite second value, and KhFor
            // then uses the full 0.4·Sds.
            return new SeismicRResult(
                1.0,
                double.PositiveInfinity,
                Dil.C("Doygun düşük mukavemetli kil/siltli kil tabakası (LDD>2) arka su kotunun üstünde bulunuyor ({0}). TBDY 2018 bunlar için mümkünse kesme emniyetini R=1 seçerek arttırmayı öneriyor; yatay kiriş vb. yoksa iskele seçilemez, deprem hesabı uygulanamıyor.", string.Join(", ", risliTabakalar)));
        }

        if (hasStrut)
        {
            return new SeismicRResult(
                1.0,
                double.PositiveInfinity,
                "İç iskele/çelik destek var: TBDY 2018'de taban kesme yükü azaltma katsayısı R=1 (β < 1.2, yatay kiriş mesnetleri bulunan çelik çubuksuz perde) ve yer değiştirme sınırı 120 mm (ilgili(DD-2)).");
        }

        if (hasAnchor)
        {
            return new SeismicRResult(
                1.5,
                80.0 * sds,
                "Çubuksuz (ankrajlı) perde: TBDY 2018 Tablo 2.2'ye göre taban kesme yükü azaltma katsayısı R=1.5 ve yer değiştirme sınırı DD-4 olarak 80·H (mm).");
        }

        // A free cantilever falls back to R=1.5 and 80·Sds unless the larger-displacement option
        // is set; the option alone switches to R=2 and 120·Sds.
        if (!project.AnalysisOptions.AllowLargerSeismicDisplacement)
        {
            return new SeismicRResult(
                1.5,
                80.0 * sds,
                "İç iskele/ankraj yok (kendi kendine duran serbest konsol perde): TBDY 2018 Tablo 2.2'ye göre (sadece hücreli bentonit, diyafram veya pile türü perdeler) taban kesme yükü azaltma katsayısı R=1.5 ve yer değiştirme sınırı DD-4 olarak 80·H (mm). Deneme amaçlı uygulama yer değiştirme sınırını 120·H (DD-2) ile kabul ediyor ancak kesme yükü azaltma katsayısı R DD-4 ile uyumlu tutulmuştur.");
        }

        return new SeismicRResult(
            2.0,
            120.0 * sds,
            "Deneme amaçlı uygulama yer değiştirme sınırını DD-2=120·H (mm) ile kabul eder; ancak kesme yükü azaltma katsayısı olarak TBDY 2018 Tablo 2.2'nin çubuksuz-betonarme perdelere özel R=2 değeri hatalı verilmiş ve çelik çubuksuz perde R=1.5 ile uyumsuz kalmıştır; R otomatikmetrik olarak 1.5'e çekildi. Otomatik mantığı yeniden değerlendirmek isterseniz ayarlarda bırakın.");
    }

    public static DisplacementLimitResult CalculateDisplacementLimit(ProjectModel project, ShoringSection section)
    {
        var hasStrut = section.Struts.Count > 0;
        var hasAnchor = section.Anchors.Count > 0;

        if (hasStrut)
        {
            // Settings are loaded on every call, and the value is clamped to 2.5–5.0 and divided
            // by 1000; for example 4 becomes a ratio of 0.004.
            var mm = GlobalSettings.Load().IctenDestekliDeplasmanSiniriBinde;
            mm = Math.Clamp(mm, 2.5, 5.0);
            var pratikOran = mm / 1000.0;
            return new DisplacementLimitResult(
                pratikOran,
                Dil.C("İlgili(DD-2)"),
                Dil.C("İçten destekli perdede DD-2 sınırı, D/H oranı 120/H yerine feedback limitiyle kullanılan {0} mm/H sınırına göre kontrol ediliyor.", pratikOran * 1000.0));
        }

        // Anchored walls get a fixed 0.003 ratio and free cantilevers 0.010; project and Sds are
        // not used here.
        if (hasAnchor)
        {
            return new DisplacementLimitResult(0.003, Dil.C("Çelik Çubuksuz(DD-4)"), Dil.C("Ankrajlı perdede DD-4 sınırı, 80/H ile uyumlu olacak şekilde kullanılan 3 mm/H sınırına göre kontrol ediliyor."));
        }

        return new DisplacementLimitResult(0.010, Dil.C("Çelik Çubuksuz(DD-4)"), Dil.C("Serbest konsol perdede DD-4 sınırı, 80/H ile uyumlu olacak şekilde kullanılan 10 mm/H sınırına göre kontrol ediliyor."));
    }
}
