/*
 * Checks each strut of a shoring section for buckling and returns one row per strut plus report
 * warnings. For each strut it takes the axial force from the staged-analysis solution when one is
 * given, and otherwise uses the strut preload. It then derives ring-section properties and the
 * Euler load, and builds a design load either from load combinations or from PSLS·γSd plus
 * optional thermal force. It compares that load with one of two capacities, chosen by a global
 * setting. Global settings are reloaded for every strut and again when building warnings.
 */
using Iksa.Core.Domain;

namespace Iksa.Core.Services.ConcreteDesign;

/// <summary>
/// Holds the geometry, loads, both candidate capacities and the final check for one strut, so a
/// report can show values that did not govern.
/// </summary>
public sealed class StrutBucklingRow
{
    public int StrutNumber { get; set; }
    public double DepthM { get; set; }
    public double AreaCm2 { get; set; }
    public double MomentOfInertiaCm4 { get; set; }
    public double SlendernessRatio { get; set; }
    /// <summary>Euler kritik burkulma yükü (kN).</summary>
    public double CriticalLoadKn { get; set; }
    public double DesignLoadKn { get; set; }
    public double ThermalLoadKn { get; set; }
    /// <summary>
    /// Calculate always overwrites this with the current γSd setting.
    /// </summary>
    public double GammaSd { get; set; } = 1.0;
    public bool ThermalIncluded { get; set; }
    public double SelfWeightKn { get; set; }
    public double AccidentalKn { get; set; }
    public string GoverningCombination { get; set; } = string.Empty;
    public IReadOnlyList<YukKombinasyonuSonucu> Combinations { get; set; } = Array.Empty<YukKombinasyonuSonucu>();
    /// <summary>Cythyde Pn (kN).</summary>
    public double CythydePnKn { get; set; }
    /// <summary>Cythyde Fcr'si (MPa).</summary>
    public double CythydeFcrMpa { get; set; }
    /// <summary>Elastik burkulma gerilmesi Fe (MPa).</summary>
    public double CythydeFeMpa { get; set; }
    /// <summary>K·L/r narinliği.</summary>
    public double SlendernessKLr { get; set; }
    /// <summary>Etkin enkesit alanı (cm²).</summary>
    public double EffectiveAreaCm2 { get; set; }
    public bool SlenderSection { get; set; }
    public double DtRatio { get; set; }
    public double DtLimit { get; set; }
    /// <summary>Kapasite olarak Cythyde Pn kullanıldı.</summary>
    public bool CythydeUsed { get; set; }
    /// <summary>Güvenlik/kullanım kararında kullanılan kapasite (kN).</summary>
    public double CapacityKn { get; set; }
    /// <summary>
    /// Either the solved SLS force or the strut preload, depending on whether a usable solved force
    /// existed.
    /// </summary>
    public double PslsKn { get; set; }
    /// <summary>
    /// Zero unless the solution reports a computed ULS force.
    /// </summary>
    public double PulsKn { get; set; }
    /// <summary>
    /// True only when a solved SLS force above 1e-9 kN was used instead of the preload.
    /// </summary>
    public bool KuvvetCozumdenGeldi { get; set; }
    public string BelirleyiciAsama { get; set; } = string.Empty;
    public double SafetyFactor { get; set; }
    public bool Satisfied { get; set; }
}

public sealed class StrutBucklingResult
{
    public List<StrutBucklingRow> Rows { get; } = new();
    /// <summary>
    /// Stays false for a section with no struts.
    /// </summary>
    public bool AllSatisfied { get; set; }
    public List<string> Warnings { get; } = new();
}

public static class StrutBucklingEngine
{
    /// <summary>
    /// The requiredSafetyFactor argument is ignored when the Cythyde capacity and load combinations
    /// are both enabled; the required factor is then 1.0, because the factors are taken to be
    /// inside the design load.
    /// </summary>
    public static StrutBucklingResult Calculate(
        ProjectModel project,
        ShoringSection section,
        double requiredSafetyFactor = 1.5,
        StagedAnalysisResult? staged = null)
    {
        var result = new StrutBucklingResult();
        // Aşamalı analiz verildiyse destek kuvvetleri çözümden alınır; yoksa ön yük kullanılır.
        var kuvvetler = staged is not null ? DestekKuvvetleri.Hesapla(project, section, staged) : null;

        foreach (var strut in section.Struts)
        {
            // Takes the first force entry whose type and number match this strut; it stays null
            // when staged is null or nothing matches.
            var kuvvet = kuvvetler?.Kuvvetler.FirstOrDefault(k => k.Tur == aya.bcb.BM() && k.No == strut.Number);
            // A solved SLS force of 1e-9 kN or less is treated as missing, so the preload is used.
            double pslsKn = kuvvet is not null && kuvvet.SlsKn > 1e-9 ? kuvvet.SlsKn : strut.Preload;
            double pulsKn = kuvvet?.UlsHesaplandi == true ? kuvvet.UlsKn : 0.0;

            // Boru (halka) kesit özellikleri.
            double radiusCm = strut.Diameter * 100.0 / 2.0; // m -> cm
            double thicknessCm = strut.Thickness * 100.0;
            // Clamped so a wall thickness at or above the radius gives a solid circular bar
            // instead of a negative inner radius.
            double innerRadiusCm = Math.Max(0.0, radiusCm - thicknessCm);
            // Example: diameter 0.6 m, thickness 0.01 m gives radius 30 cm and inner radius 29 cm.
            // Area is π(900−841) ≈ 185.4 cm², I ≈ 80 676 cm⁴ and r ≈ 20.9 cm.
            double areaCm2 = Math.PI * (radiusCm * radiusCm - innerRadiusCm * innerRadiusCm);
            double momentOfInertiaCm4 = (Math.PI / 4.0) * (Math.Pow(radiusCm, 4) - Math.Pow(innerRadiusCm, 4));
            double lengthCm = strut.Length * 100.0; // m -> cm
            double rCm = areaCm2 > 0.0 ? Math.Sqrt(momentOfInertiaCm4 / areaCm2) : 0.0;
            // The full strut length is used with no effective-length factor. A zero area gives
            // infinite slenderness.
            double slenderness = rCm > 0.0 ? (lengthCm / rCm) : double.PositiveInfinity;
            double eModulusKnM2 = strut.ElasticModulus;
            double momentOfInertiaM4 = momentOfInertiaCm4 * 1e-8; // cm⁴ -> m⁴
            double nCrIkincil = strut.Length > 0.0
                ? (Math.PI * Math.PI * eModulusKnM2 * momentOfInertiaM4) / (strut.Length * strut.Length)
                : 0.0;

            var settings = GlobalSettings.Load();
            // Area is passed in m² (cm² × 1e-4), as is the self-weight below.
            var thermalKn = settings.StrutIsilKuvveti(eModulusKnM2, areaCm2 * 1e-4);
            var selfWeightKn = YukKombinasyonuHesabi.OzAgirlikKn(areaCm2 * 1e-4, strut.Length);
            // A negative line load or length is clamped so the accidental load is never negative.
            var accidentalKn = Math.Max(0.0, settings.TesadufiCizgiselYukKnM) * Math.Max(0.0, strut.Length);
            double designLoadKn;
            string govCombination = string.Empty;
            IReadOnlyList<YukKombinasyonuSonucu> combinations = Array.Empty<YukKombinasyonuSonucu>();
            // The combination set receives both PSLS and PULS. Thermal force enters only when its
            // setting is on, and the governing combination gives the design load.
            if (settings.YukKombinasyonlariUygulansin)
            {
                var takim = YukKombinasyonuHesabi.Hesapla(
                    pslsKn,
                    pulsKn,
                    settings.GammaSdGecerli,
                    selfWeightKn,
                    settings.StrutIsilKuvvetiHesabaKatilsin ? thermalKn : 0.0,
                    accidentalKn);
                designLoadKn = takim.TasarimYukuKn;
                govCombination = takim.Belirleyici.Ad;
                combinations = takim.Kombinasyonlar;
            }
            else
            {
                // Yük kombinasyonları kapalı: PSLS·γSd + (isteğe bağlı) ısıl kuvvet.
                designLoadKn = pslsKn * settings.GammaSdGecerli
                    + (settings.StrutIsilKuvvetiHesabaKatilsin ? thermalKn : 0.0);
            }

            // Çelik boru basınç dayanımı (E kN/m² → MPa dönüşümüyle).
            var emniyet = CelikBasincDayanimi.Hesapla(
                strut.Diameter,
                strut.Thickness,
                strut.Length,
                eModulusKnM2 / 1000.0,
                strut.YieldStrengthMpa,
                1.0);

            // Choosing the Cythyde path makes the capacity the steel compression strength Pn;
            // otherwise the capacity is the Euler load nCr computed above.
            bool cythyde = settings.PayandaDayanimiCythyde;
            double capacityKn = cythyde ? emniyet.PnKn : nCrIkincil;
            double gerekliGuvenlik = cythyde && settings.YukKombinasyonlariUygulansin ? 1.0 : requiredSafetyFactor;

            // A design load of zero or less gives an infinite factor, so the strut passes.
            // Example: capacity 2000 kN and design load 800 kN give 2.5, which passes against 1.5.
            var safetyFactor = designLoadKn > 0.0 ? (capacityKn / designLoadKn) : double.PositiveInfinity;
            var satisfied = safetyFactor >= gerekliGuvenlik;

            result.Rows.Add(new StrutBucklingRow
            {
                StrutNumber = strut.Number,
                DepthM = strut.Depth,
                AreaCm2 = areaCm2,
                MomentOfInertiaCm4 = momentOfInertiaCm4,
                SlendernessRatio = slenderness,
                CriticalLoadKn = nCrIkincil,
                DesignLoadKn = designLoadKn,
                ThermalLoadKn = thermalKn,
                GammaSd = settings.GammaSdGecerli,
                ThermalIncluded = settings.StrutIsilKuvvetiHesabaKatilsin,
                SelfWeightKn = selfWeightKn,
                AccidentalKn = accidentalKn,
                GoverningCombination = govCombination,
                Combinations = combinations,
                CythydePnKn = emniyet.PnKn,
                CythydeFcrMpa = emniyet.FcrMpa,
                CythydeFeMpa = emniyet.FeMpa,
                SlendernessKLr = emniyet.NarinlikKLr,
                EffectiveAreaCm2 = emniyet.AeMm2 / 100.0,
                SlenderSection = emniyet.NarinKesit,
                DtRatio = emniyet.DtOrani,
                DtLimit = emniyet.DtSiniri,
                CythydeUsed = cythyde,
                CapacityKn = capacityKn,
                PslsKn = pslsKn,
                PulsKn = pulsKn,
                KuvvetCozumdenGeldi = kuvvet is not null && kuvvet.SlsKn > 1e-9,
                BelirleyiciAsama = kuvvet?.BelirleyiciAsama ?? string.Empty,
                SafetyFactor = safetyFactor,
                Satisfied = satisfied,
            });
        }

        // Requires at least one row, so an empty section is never reported as satisfied.
        result.AllSatisfied = result.Rows.Count > 0 && result.Rows.All(r => r.Satisfied);
        // The first warning depends on which capacity basis is active; the second is always added.
        result.Warnings.Add(GlobalSettings.Load().PayandaDayanimiCythyde ? aya.bcb.aUT() : aya.bcb.aUs());
        result.Warnings.Add(aya.bcb.aUt());
        // One message is added when every row used solved forces, and a different one when at
        // least one row used a preload; nothing is added when there are no rows.
        if (result.Rows.Count > 0 && result.Rows.All(r => r.KuvvetCozumdenGeldi))
        {
            result.Warnings.Add(aya.bcb.aUU());
        }
        else if (result.Rows.Count > 0)
        {
            result.Warnings.Add(aya.bcb.aUu());
        }

        {
            // The block only scopes this settings instance, which is loaded separately from the
            // per-strut loads.
            var ayar = GlobalSettings.Load();
            result.Warnings.Add(ayar.YukKombinasyonlariUygulansin
                ? Dil.C(aya.bcb.aUv(), ayar.TesadufiCizgiselYukKnM)
                : aya.bcb.aUV());
            // The γSd message appears only when γSd differs from 1.0 by more than 1e-9.
            if (Math.Abs(ayar.GammaSdGecerli - 1.0) > 1e-9)
            {
                result.Warnings.Add(Dil.C(aya.bcb.aUW(), ayar.GammaSdGecerli));
            }
            // Both branches report the temperature difference and restraint percentage; only the
            // surrounding text depends on whether thermal force is included.
            result.Warnings.Add(ayar.StrutIsilKuvvetiHesabaKatilsin
                ? Dil.C(aya.bcb.aUZ(), ayar.StrutSicaklikFarkiC) + $"{aya.bcb.aUz()}{ayar.StrutKisitlanmaYuzdesi:F0}{aya.bcb.auA()}"
                : $"{aya.bcb.aUw()}{aya.bcb.aUX()}{ayar.StrutSicaklikFarkiC:F0}{aya.bcb.aUx()}{ayar.StrutKisitlanmaYuzdesi:F0}{aya.bcb.aUY()}" + aya.bcb.aUy());
        }
        return result;
    }
}

/// <summary>
/// Taban kabarması analizi için kullanıcı girdisi.
/// </summary>
public sealed class BaseHeaveInput
{
    /// <summary>Tasarım sürşarj basıncı (kPa).</summary>
    public double? SurchargeKPa { get; set; }

    /// <summary>Gerekli güvenlik sayısı — varsayılan 1.20.</summary>
    public double RequiredSafetyFactor { get; set; } = 1.20;
}
