/*
 * Checks a project model before analysis and design, and gathers every finding into one report
 * instead of stopping at the first problem. Check first adds project-wide findings about a
 * fallback soil library and fallback global settings. It then runs the soil, excavation, support,
 * surcharge and mesh checks for each section in that fixed order, and each check appends to the
 * same list through Ekle with the section name as the face. Report order therefore follows section
 * order, then check order. Only a null project throws. The soil and mesh checks stop early on
 * their own fatal cases.
 */
using QuadeLin.Ortak;
using Iksa.Core.Domain;

namespace Iksa.Core.Services;

/// <summary>Bulgunun ciddiyeti: engelleyici veya uyarı.</summary>
public enum InputCheckSeverity
{
    Warning,
    Blocking
}

/// <summary>
/// Girdi tutarlılık denetimindeki tek bulgu. <see cref="Face"/> bulgunun ait olduğu yüzeyin adıdır.
/// </summary>
public sealed class InputCheckItem
{
    public required string? Face { get; init; }
    public required string Category { get; init; }
    public required string Message { get; init; }
    /// <summary>
    /// Findings default to warnings, so callers must state Blocking explicitly for errors that
    /// should stop a run.
    /// </summary>
    public InputCheckSeverity Severity { get; init; } = InputCheckSeverity.Warning;
}

/// <summary>
/// Girdi tutarlılık denetim sonucu.
/// </summary>
public sealed class InputCheckReport
{
    /// <summary>
    /// Defaults to an empty array, so a report built without items has zero counts and HasBlocking
    /// is false.
    /// </summary>
    public IReadOnlyList<InputCheckItem> Items { get; init; } = Array.Empty<InputCheckItem>();

    /// <summary>
    /// This and both counts are computed again from Items on each access rather than cached.
    /// </summary>
    public bool HasBlocking => Items.Any(b => b.Severity == InputCheckSeverity.Blocking);

    public int WarningCount => Items.Count(b => b.Severity == InputCheckSeverity.Warning);

    public int BlockingCount => Items.Count(b => b.Severity == InputCheckSeverity.Blocking);
}

/// <summary>
/// Analiz ve tasarım çalıştırılmadan önce proje girdilerini denetler ve bulguları
/// uyarı veya engelleyici olarak raporlar.
/// </summary>
public static class InputConsistencyChecker
{
    public static InputCheckReport Check(ProjectModel project)
    {
        ArgumentNullException.ThrowIfNull(project);

        var z = new List<InputCheckItem>();

        // Zemin kütüphanesi dosyadan yüklenemediyse öntanımlı sürüme düşülmüştür.
        if (!EngineeringLibrary.SoilLibraryLoadedFromFile)
        {
            Ekle(z, IksaPresentationTexts.Model, IksaPresentationTexts.ZeminKutuphanesi, ""
                + IksaPresentationTexts.YaptKtphn + EngineeringLibrary.SoilLibraryFallbackReason
                + IksaPresentationTexts.AltakTphn);
        }

        // Global Ayarlar dosyası okunamadıysa varsayılanlara düşülmüştür.
        GlobalSettings.Load();
        // Load runs just before this read, so the fallback reason checked here comes from that
        // load.
        if (!string.IsNullOrWhiteSpace(GlobalSettings.SettingsFallbackReason))
        {
            Ekle(z, IksaPresentationTexts.Model, IksaPresentationTexts.GlobalAyarlar, ""
                + IksaPresentationTexts.GlbalAydaklLmTk + GlobalSettings.SettingsFallbackReason);
        }

        foreach (ShoringSection s in project.Sections)
        {
            Zemin(project, s, z);
            Kazi(project, s, z);
            Donati(project, s, z);
            Ek(s, z);
            Ag(project, s, z);
        }

        return new InputCheckReport { Items = z };
    }

    // ------------------------------------------------------------------ zemin

    private static void Zemin(ProjectModel p, ShoringSection s, List<InputCheckItem> z)
    {
        string f = s.Name;
        // With no layers there is one blocking finding and an early return, so the total-thickness
        // finding below is not added a second time.
        if (p.SoilFor(s).Count == 0)
        {
            Ekle(z, f, IksaPresentationTexts.Zemin, IksaPresentationTexts.LSnf, InputCheckSeverity.Blocking);
            return;
        }

        // Only positive thicknesses are added, so a negative layer cannot cancel a valid one;
        // layers of 3, −1 and 0 give 3.
        double tampKesit = 0;
        foreach (SoilLayer kt in p.SoilFor(s).OrderBy(l => l.Number))
        {
            // Unnamed layers are labelled from their number so that messages can still point to a
            // layer.
            string k = string.IsNullOrWhiteSpace(kt.Name)
                ? Dil.C(IksaPresentationTexts.KatmanNumarasi, kt.Number) : kt.Name;
            tampKesit += Math.Max(0, kt.Thickness);

            if (kt.Thickness <= 0)
                Ekle(z, f, IksaPresentationTexts.Zemin, Dil.C(IksaPresentationTexts.KatmanKalinligi, k), InputCheckSeverity.Blocking);
            if (kt.NaturalUnitWeight <= 0)
                Ekle(z, f, IksaPresentationTexts.Zemin, Dil.C(IksaPresentationTexts.DogalBirimHacimAgirlik, k), InputCheckSeverity.Blocking);

            // Doygun < doğal birim hacim ağırlık fiziksel olarak olanaksız.
            if (kt.SaturatedUnitWeight < kt.NaturalUnitWeight - 1e-6)
            {
                Ekle(z, f, IksaPresentationTexts.Zemin,
                    Dil.C(IksaPresentationTexts.Dgynbrm, k, kt.SaturatedUnitWeight,
                        kt.NaturalUnitWeight));
            }

            // Drenajsız katmanda drenajsız kayma dayanımı olmadan analiz çalışmaz.
            if (kt.StressState == StressState.Undrained && kt.UndrainedShearStrength <= 0)
                Ekle(z, f, IksaPresentationTexts.Zemin, Dil.C(IksaPresentationTexts.DrenajsizKaymaDayanimi, k), InputCheckSeverity.Blocking);

            // A drained layer passes if either friction angle or effective cohesion is positive;
            // it is blocking only when both are zero or less.
            if (kt.StressState == StressState.Drained
                && kt.FrictionAngle <= 0 && kt.EffectiveCohesion <= 0)
            {
                Ekle(z, f, IksaPresentationTexts.Zemin, Dil.C(IksaPresentationTexts.DrenajliDayanim, k), InputCheckSeverity.Blocking);
            }

            // Çok yüksek Eoed ile düşük sürtünme açısı ve kohezyon birlikte şüphelidir.
            if (kt.OedometricModulus >= 200_000
                && kt.FrictionAngle <= 35 && kt.EffectiveCohesion < 50)
            {
                Ekle(z, f, IksaPresentationTexts.Zemin,
                    Dil.C(IksaPresentationTexts.YuksekModul, k, kt.OedometricModulus, kt.FrictionAngle, kt.EffectiveCohesion));
            }

            // Edo = Es·(1−ν)/((1+ν)(1−2ν)) tam 3B elastisite ilişkisidir.
            if (kt.OedometricModulus > 0 && kt.YoungModulus > 0)
            {
                double oran = kt.OedometricModulus / kt.YoungModulus;
                double tam = ElastisiteOrani(kt.PoissonRatio);
                // The ratio may be up to three times above or below theory. For ν = 0.3, theory is
                // 0.7/(1.3·0.4) ≈ 1.346, so ratios from about 0.449 to 4.04 pass.
                if (oran > tam * 3 || oran < tam / 3)
                {
                    Ekle(z, f, IksaPresentationTexts.Zemin,
                        Dil.C(IksaPresentationTexts.ModulOrani, k, oran, kt.PoissonRatio, tam, oran / tam));
                }
            }
        }

        // Pozitif kalınlıklı katman yoksa zemin verisi eksiktir.
        if (tampKesit <= 0)
        {
            Ekle(z, f, IksaPresentationTexts.Zemin, IksaPresentationTexts.ToplamKalinlik, InputCheckSeverity.Blocking);
        }
    }

    /// <summary>
    /// Edo/Es'in 3B elastisite ilişkisindeki teorik değeri: (1−ν)/((1+ν)(1−2ν)).
    /// ν, paydanın sıfırlanmaması için 0–0,49 aralığına kırpılır.
    /// </summary>
    private static double ElastisiteOrani(double v)
    {
        // At the upper clamp the denominator is 1.49·0.02 = 0.0298, so it never reaches zero. A
        // negative ν is treated as 0 and gives a ratio of 1.
        double nu = Math.Clamp(v, 0.0, 0.49);
        return (1 - nu) / ((1 + nu) * (1 - 2 * nu));
    }

    // ------------------------------------------------------------------- kazı

    private static void Kazi(ProjectModel p, ShoringSection s, List<InputCheckItem> z)
    {
        string f = s.Name;
        double kazi = s.Excavation.Height;
        double kota = s.Wall.Height;      // duvar boyu

        if (kazi <= 0)
            Ekle(z, f, IksaPresentationTexts.Kazi, IksaPresentationTexts.AhH, InputCheckSeverity.Blocking);
        if (kota <= 0)
            Ekle(z, f, IksaPresentationTexts.Kazi, IksaPresentationTexts.PnlvGnH, InputCheckSeverity.Blocking);
        // Duvar boyu kazı derinliğini aşmalı; eşitse gömme boyu sıfırdır.
        if (kota > 0 && kazi > 0 && kota <= kazi + 1e-6)
            Ekle(z, f, IksaPresentationTexts.Kazi, Dil.C(IksaPresentationTexts.PnlvgnPndlngnbLn, kota, kazi), InputCheckSeverity.Blocking);

        double bagliSure = kota - kazi;
        // A wall of 12 over an excavation of 10 gives an embedment of 2, which is below 2.5 and is
        // reported as 20%. When kazi ≤ 0 the upper bound is not positive, so the division below
        // never runs.
        if (bagliSure > 0 && bagliSure < 0.25 * kazi)
        {
            Ekle(z, f, IksaPresentationTexts.Kazi,
                Dil.C(IksaPresentationTexts.KisaGomme, bagliSure, 100 * bagliSure / kazi));
        }

        double toplam = p.SoilFor(s).Sum(l => Math.Max(0, l.Thickness));
        // With no soil layers the total is 0, so any positive wall height is also flagged here.
        if (kota > toplam + 1e-6)
        {
            Ekle(z, f, IksaPresentationTexts.Kazi, Dil.C(IksaPresentationTexts.PnlvgnTmdzknytklaKsn, kota, toplam), InputCheckSeverity.Blocking);
        }

        if (s.Length <= 0)
            Ekle(z, f, IksaPresentationTexts.Kazi, IksaPresentationTexts.KesitUzunlugu);

        // Equal spacing and diameter are allowed; only a spacing smaller than the diameter blocks.
        if (s.WallType == WallType.BoredPileWall && s.Wall.PileSpacing < s.Wall.PileDiameter - 1e-6)
        {
            Ekle(z, f, IksaPresentationTexts.Kazi, Dil.C(IksaPresentationTexts.KzkksmTks, s.Wall.PileSpacing, s.Wall.PileDiameter), InputCheckSeverity.Blocking);
        }
    }

    // ------------------------------------------------------------------ donatı

    private static void Donati(ProjectModel p, ShoringSection s, List<InputCheckItem> z)
    {
        string f = s.Name;
        double kazi = s.Excavation.Height;

        KonsolSinirlari.Sonuc konsol = KonsolSinirlari.Degerlendir(s);
        // A cantilever-limit message is added only when the limit applies and is exceeded, and
        // then only as a warning.
        if (konsol.Uygulanabilir && konsol.SinirAsildi)
            Ekle(z, f, IksaPresentationTexts.Donato, konsol.Mesaj);

        // Only inconsistent findings are kept, and they are added as warnings.
        foreach (AnkrajKusakTutarliligi.Bulgu b in AnkrajKusakTutarliligi.Denetle(s)
                .Where(b => !b.Tutarli))
            Ekle(z, f, IksaPresentationTexts.AkFjklg, b.Mesaj);
        foreach (AnchorModel a in s.Anchors)
        {
            // An anchor at or below the excavation base blocks. If kazi ≤ 0, every anchor at depth
            // near zero or deeper is flagged.
            if (a.Depth >= kazi - 1e-6)
                Ekle(z, f, IksaPresentationTexts.Ankaj, Dil.C(IksaPresentationTexts.AnkrajDerinligi, a.Number, a.Depth), InputCheckSeverity.Blocking);
            if (a.RootLength <= 0)
                Ekle(z, f, IksaPresentationTexts.Ankaj, Dil.C(IksaPresentationTexts.AnknHsplyK, a.Number), InputCheckSeverity.Blocking);
            if (a.RootLength > 16)
                Ekle(z, f, IksaPresentationTexts.Ankaj, Dil.C(IksaPresentationTexts.UzunKokBoyu, a.Number, a.RootLength));

            // Serbest boy, bu yüzeyin kazısına göre gereken asgariye yetmiyor.
            var serbestBolge = AnchorFreeZoneCalculator.Build(p, s);
            // A null result means no minimum was found for this depth and inclination, so the free
            // length is not compared.
            double? asgari = AnchorFreeZoneCalculator.RequiredFreeLength(serbestBolge, a.Depth, a.Inclination);
            if (asgari is { } asg && a.FreeLength < asg - 1e-6)
            {
                Ekle(z, f, IksaPresentationTexts.Ankaj, ""
                    + Dil.C(IksaPresentationTexts.SerbestBoy, a.Number, a.FreeLength, asg));
            }

            if (a.Spacing <= 0)
                Ekle(z, f, IksaPresentationTexts.Ankaj, Dil.C(IksaPresentationTexts.AnkrajAraligi, a.Number), InputCheckSeverity.Blocking);
        }

        foreach (StrutModel d in s.Struts)
        {
            if (d.Depth >= kazi - 1e-6)
                Ekle(z, f, IksaPresentationTexts.Destek, Dil.C(IksaPresentationTexts.DestekDerinligi, d.Number, d.Depth), InputCheckSeverity.Blocking);
            if (d.Spacing <= 0)
                Ekle(z, f, IksaPresentationTexts.Destek, Dil.C(IksaPresentationTexts.DestekAraligi, d.Number), InputCheckSeverity.Blocking);
        }

        // Derin kazıda ne ankraj ne destek tanımlı.
        if (s.Anchors.Count == 0 && s.Struts.Count == 0 && kazi > 6)
        {
            Ekle(z, f, IksaPresentationTexts.AkKaAuc,
                Dil.C(IksaPresentationTexts.AkKaAcklza, kazi));
        }
    }

    // ------------------------------------------------------------------- ek

    private static void Ek(ShoringSection s, List<InputCheckItem> z)
    {
        string f = s.Name;
        // Inactive surcharges are skipped entirely, even when their values are invalid.
        foreach (SurchargeModel u in s.Surcharges.Where(u => u.Active))
        {
            if (u.Load <= 0)
                Ekle(z, f, IksaPresentationTexts.Ek, Dil.C(IksaPresentationTexts.Ekl, u.Name));
            if (u.Type == SurchargeType.Strip && u.Width <= 0)
                Ekle(z, f, IksaPresentationTexts.Ek, Dil.C(IksaPresentationTexts.SeritGenislik, u.Name), InputCheckSeverity.Blocking);
            // A distance of zero is accepted; only a negative distance blocks.
            if (u.DistanceFromWall < 0)
                Ekle(z, f, IksaPresentationTexts.Ek, Dil.C(IksaPresentationTexts.EklDtm, u.Name), InputCheckSeverity.Blocking);
        }
    }

    // -------------------------------------------------------------- hesap / ağ

    private static void Ag(ProjectModel p, ShoringSection s, List<InputCheckItem> z)
    {
        string f = s.Name;
        AnalysisOptions o = p.AnalysisOptions;

        // The early return keeps the division below from using a zero or negative interval.
        if (o.MeshInterval <= 0)
        {
            Ekle(z, f, IksaPresentationTexts.HsabAg, IksaPresentationTexts.AetGr, InputCheckSeverity.Blocking);
            return;
        }

        // For a wall of 15, an interval of 0.01 gives n = 1500, which is not above the limit; an
        // interval of 1 gives 15, which is below 20 and is warned.
        double n = s.Wall.Height / o.MeshInterval;
        if (n > 1500)
            Ekle(z, f, IksaPresentationTexts.HsabAg, Dil.C(IksaPresentationTexts.AgrvSkpAa, o.MeshInterval, n));
        if (n < 20)
            Ekle(z, f, IksaPresentationTexts.HsabAg, Dil.C(IksaPresentationTexts.AagrvSkpA, o.MeshInterval, n));

        if (o.EarthquakeEnabled && o.Sds <= 0)
            Ekle(z, f, IksaPresentationTexts.HsabAg, IksaPresentationTexts.DpmuJsSywSdseHskGrSds, InputCheckSeverity.Blocking);

        // Stages may exist, but if none is active the section has nothing to run, so this blocks.
        if (s.Stages.Count(a => a.Active) == 0)
            Ekle(z, f, IksaPresentationTexts.HsabAg, IksaPresentationTexts.AufisFasnDgmHyh, InputCheckSeverity.Blocking);
    }

    /// <summary>
    /// Every finding passes through here, and the list grows in call order; that order is the order
    /// in the report.
    /// </summary>
    private static void Ekle(List<InputCheckItem> z, string f, string kategori, string ileti, InputCheckSeverity o = InputCheckSeverity.Warning)
    {
        z.Add(new InputCheckItem { Face = f, Category = kategori, Message = ileti, Severity = o });
    }
}
