/*
 * Holds every application-wide default and user preference as one mutable object, which is written
 * whole to and read whole from a JSON file in the shared user conf folder. Raw settable properties
 * keep exactly what the user entered. The read-only "Gecerli" properties clamp those values into
 * allowed ranges, or replace them with a default, so calculations should read the Gecerli
 * properties. Load returns either the parsed instance or a fresh default one, and it records in
 * static properties why defaults were used. In both cases Load reconciles the language with the
 * shared language setting and makes it active. Save writes the object back and pushes the language
 * out.
 */
using System;
using QuadeLin.Ortak;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text.Json;
using Iksa.Core.Services.ConcreteDesign;

namespace Iksa.Core.Services;

/// <summary>
/// Uygulama genelindeki tüm varsayılan parametreleri ve kullanıcı tercihlerini tutar.
/// Bu sınıf sayesinde diyaframlar, ankrajlar ve betonarme tasarımlar menüleri her açıldığında aynı varsayılanları kullanır.
/// </summary>
public sealed class GlobalSettings
{
    /// <summary>
    /// The path is rebuilt on every call, so Load and Save always target the same file under the
    /// shared conf folder.
    /// </summary>
    private static string SettingsDosyaYolu() =>
        Path.Combine(OrtakKullaniciKoku.Conf, "iksa_settings.json");

    /// <summary>
    /// Confindeki ayar dosyası okunamadığı için varsayılanlarla doldurulduysa gerekçesi;
    /// aksi halde boş kalır.
    /// </summary>
    public static string SettingsFallbackReason { get; private set; } = string.Empty;

    /// <summary>
    /// Confindeki ayarlar dosyasının eksik olup olmadığını gösterir. <see cref="SettingsFallbackReason"/>
    /// dosya eksikliğinde boş kaldığı için bu ayrı bayrak gerekli; bozuk dosya ise varsayılanlara düşme
    /// gerekçesi taşır.
    /// </summary>
    public static bool SettingsFileMissing { get; private set; } = false;

    // --- Parametreler ---
    public bool AutoAnalyzeOnOpen { get; set; } = true;
    /// <summary>
    /// Raw hook allowance in bar diameters with no bound of its own; consumers should read
    /// EtriyeKancaPayiGecerli.
    /// </summary>
    public double EtriyeKancaPayiPhi { get; set; } = 15.0;

    public const double EtriyeKancaPayiTabanPhi = 10.0;

    /// <summary>
    /// Max only raises values below the floor: 8 becomes 10 and 15 stays 15. There is no upper
    /// limit.
    /// </summary>
    public double EtriyeKancaPayiGecerli => System.Math.Max(EtriyeKancaPayiTabanPhi, EtriyeKancaPayiPhi);
    public bool PlaxisAsamalariUret { get; set; } = true;
    public bool PlaxisYorumSatirlariDahil { get; set; } = true;
    /// <summary>
    /// Kept as a plain index and not range-checked here.
    /// </summary>
    public int PlaxisSurumIndex { get; set; } = 3;
    public double ZRotKolUzunluguCm { get; set; } = 40.0;
    public double ZRotBukmeAcisiDerece { get; set; } = 45.0;
    /// <summary>Diyafram panel genişliği (m).</summary>
    public double DiyaframPanelGenisligiM { get; set; } = 2.5;

    /// <summary>Geçerli panel genişliği: 1–8 m aralığına sıkıştırılmış; sonlu olmayan girdide 2.5 m.</summary>
    public double DiyaframPanelGenisligiGecerli
        => double.IsFinite(DiyaframPanelGenisligiM)
            ? Math.Clamp(DiyaframPanelGenisligiM, 1.0, 8.0)
            : 2.5;

    /// <summary>
    /// Clamps the arm length to 0–150 cm, so an input of 200 gives 150.
    /// </summary>
    public double ZRotKolUzunluguGecerli => Math.Clamp(ZRotKolUzunluguCm, 0.0, 150.0);
    /// <summary>
    /// Clamps the bend angle to 15–90 degrees, so 10 gives 15 and 120 gives 90.
    /// </summary>
    public double ZRotBukmeAcisiGecerli => Math.Clamp(ZRotBukmeAcisiDerece, 15.0, 90.0);

    public CiftEtriyeYerlesimi CiftEtriyeDuseyYerlesim { get; set; } = CiftEtriyeYerlesimi.ElSikismasi;
    public CiftEtriyeYerlesimi CiftEtriyeYatayYerlesim { get; set; } = CiftEtriyeYerlesimi.ElSikismasi;

    // Ankraj emniyet katsayıları; hesap her zaman [1.5; 2.5] aralığına sıkıştırılmış
    // AnchorSteelSafetyFactorGecerli / AnchorPulloutSafetyFactorGecerli değerlerini okur.
    public double AnchorSteelSafetyFactor { get; set; } = AnchorSafetyFactorMin;
    /// <summary>
    /// Both anchor safety factors start at the lower bound of the allowed band.
    /// </summary>
    public double AnchorPulloutSafetyFactor { get; set; } = AnchorSafetyFactorMin;

    public const double AnchorSafetyFactorMin = 1.5;
    public const double AnchorSafetyFactorMax = 2.5;

    /// <summary>
    /// Static, so it can clamp any candidate value without an instance: 3.0 gives 2.5 and 1.2 gives
    /// 1.5.
    /// </summary>
    public static double AnchorSafetyFactorGecerli(double deger) => Math.Clamp(deger, AnchorSafetyFactorMin, AnchorSafetyFactorMax);
    public double AnchorSteelSafetyFactorGecerli => AnchorSafetyFactorGecerli(AnchorSteelSafetyFactor);
    public double AnchorPulloutSafetyFactorGecerli => AnchorSafetyFactorGecerli(AnchorPulloutSafetyFactor);

    /// <summary>
    /// Halat–enjeksiyon aderans gerilmesi (MPa); geçerli değer [0; <see cref="AnchorStrandGroutBondStressMaxMpa"/>]
    /// aralığına sıkıştırılır.
    /// </summary>
    public double AnchorStrandGroutBondStressMpa { get; set; } = 1.0;
    public const double AnchorStrandGroutBondStressMaxMpa = 2.0;
    /// <summary>
    /// Example: 2.4 MPa becomes 2.0 and -0.5 becomes 0.
    /// </summary>
    public double AnchorStrandGroutBondStressGecerli
        => Math.Clamp(AnchorStrandGroutBondStressMpa, 0.0, 2.0);

    /// <summary>Ankraj serbest boyu elastisite modülü (GPa); geçerli değer 1–60 GPa aralığına sıkıştırılır.</summary>
    public double AnkrajSerbetEGpa { get; set; } = 10.0;

    /// <summary>Ankraj halatı Young modülünün varsayılanı (GPa).</summary>
    public const double AnkrajHalatEVarsayilanGpa = 195.0;
    public double AnkrajHalatEGpa { get; set; } = AnkrajHalatEVarsayilanGpa;

    /// <summary>Ankraj serbest boyu birim ağırlığının varsayılanı (kN/m³).</summary>
    public const double AnkrajSerbetBirimAgirlikVarsayilanKnM3 = 25.0;
    public double AnkrajSerbetBirimAgirlikKnM3 { get; set; } = AnkrajSerbetBirimAgirlikVarsayilanKnM3;

    /// <summary>
    /// Used in place of the raw value when that value is non-finite or not positive.
    /// </summary>
    public const double AnkrajSerbetEVarsayilanGpa = 10.0;
    /// <summary>
    /// Non-finite or non-positive input falls back to 10 GPa. Other input is clamped to 1–60, so
    /// 0.5 gives 1.0 while 0 gives the 10 GPa default.
    /// </summary>
    public double AnkrajSerbetEGpaGecerli
        => !double.IsFinite(AnkrajSerbetEGpa) || AnkrajSerbetEGpa <= 0.0
            ? AnkrajSerbetEVarsayilanGpa
            : Math.Clamp(AnkrajSerbetEGpa, 1.0, 60.0);

    /// <summary>Geçerli halat elastisite modülü; aralık 150-220 GPa.</summary>
    public double AnkrajHalatEGpaGecerli
        => !double.IsFinite(AnkrajHalatEGpa) || AnkrajHalatEGpa <= 0.0
            ? AnkrajHalatEVarsayilanGpa
            : Math.Clamp(AnkrajHalatEGpa, 150.0, 220.0);

    /// <summary>
    /// Same pattern with a 10–30 kN/m³ band: 40 gives 30, and -5 falls back to 25.
    /// </summary>
    public double AnkrajSerbetBirimAgirlikGecerli
        => !double.IsFinite(AnkrajSerbetBirimAgirlikKnM3) || AnkrajSerbetBirimAgirlikKnM3 <= 0.0
            ? AnkrajSerbetBirimAgirlikVarsayilanKnM3
            : Math.Clamp(AnkrajSerbetBirimAgirlikKnM3, 10.0, 30.0);

    public bool AnkrajKokEsdegerEKullan { get; set; } = false;

    public bool AnkrajYayindaKokUzamasiDahil { get; set; } = false;

    public double AnkrajKokEtkinBoyOrani { get; set; } = 0.5;

    /// <summary>
    /// Only non-finite input falls back to 0.5. Zero or negative ratios are clamped up to 0.1
    /// instead.
    /// </summary>
    public double AnkrajKokEtkinBoyOraniGecerli
        => !double.IsFinite(AnkrajKokEtkinBoyOrani)
            ? 0.5
            : Math.Clamp(AnkrajKokEtkinBoyOrani, 0.1, 1.0);

    /// <summary>
    /// Converts GPa to kN/m² by multiplying by 1e6, so 10 GPa becomes 1e7 kN/m². Both conversions
    /// use the validated values.
    /// </summary>
    public double AnkrajSerbetEKnM2 => AnkrajSerbetEGpaGecerli * 1e6;
    public double AnkrajHalatEKnM2 => AnkrajHalatEGpaGecerli * 1e6;

    public bool UseEurocode7Da2 { get; set; } = false;

    // --- Parçalı katsayılar ---
    public double PartialFactorAnchorAction { get; set; } = 1.35;

    /// <summary>
    /// The partial factors in this group are stored as entered, with no clamping in this class.
    /// </summary>
    public double PartialFactorAnchorResistance { get; set; } = 1.11;

    public double PartialFactorSteelRupture { get; set; } = 1.35;

    public double PartialFactorSectionForce { get; set; } = 1.1;

    // --- Zemin Çekme Kapasitesi Hesap Ayarları ---
    public int ShaftFrictionSource { get; set; } = 1;

    public double AdhesionFactor { get; set; } = 0.45;

    public double GroutPressureCoefficient { get; set; } = 1.0;

    public double ShaftFrictionCorrelationFactor { get; set; } = 1.0;

    public int GroutBondSource { get; set; } = 2;

    /// <summary>
    /// Because it is an ordinary serialized property, the acknowledgement survives restarts through
    /// Save and Load.
    /// </summary>
    public bool SoilLibraryWarningAcknowledged { get; set; } = false;
    /// <summary>
    /// The default here is replaced in Load by the value reconciled with the shared language
    /// setting.
    /// </summary>
    public ProgramDili Dil { get; set; } = ProgramDili.Turkce;

    // --- Beton Paspayı Ayarları ---
    /// <summary>Kazık paspayı (cm).</summary>
    public double PileCoverCm { get; set; } = 7.5;

    /// <summary>Diyafram paspayı (cm).</summary>
    public double DiaphragmCoverCm { get; set; } = 7.5;

    /// <summary>Başlık kirişi paspayı (cm).</summary>
    public double CappingBeamCoverCm { get; set; } = 4.0;

    /// <summary>Kuşak kirişi paspayı (cm).</summary>
    public double WalerBeamCoverCm { get; set; } = 4.0;

    // --- Donatı Sabitle Modu ---
    public bool LockBarDiameter { get; set; } = false;

    /// <summary>
    /// The locked diameters are not range-checked in this class.
    /// </summary>
    public double LockedBarDiameterMm { get; set; } = 20.0;

    public double LockedStirrupDiameterMm { get; set; } = 10.0;

    public double AngularDistortionLimitDenominator { get; set; } = 500.0;

    public double KaliciIksaKatsayiCarpani { get; set; } = 1.25;

    /// <summary>
    /// Clamps the permanent-system multiplier to 1.0–2.0.
    /// </summary>
    public double KaliciIksaKatsayiCarpaniGecerli => Math.Clamp(KaliciIksaKatsayiCarpani, 1.0, 2.0);

    /// <summary>
    /// Scales the factor only for permanent systems. With the default multiplier, 1.5 becomes 1.875
    /// when kaliciSistem is true and stays 1.5 when it is false.
    /// </summary>
    public double KaliciIle(double katsayi, bool kaliciSistem)
        => kaliciSistem ? katsayi * KaliciIksaKatsayiCarpaniGecerli : katsayi;

    public double AnchorHeadBearingSafetyFactor { get; set; } = 1.5;
    public double StrutBucklingSafetyFactor { get; set; } = 1.5;
    public double ArchingLimitRatio { get; set; } = 1.5;
    public double SeismicAnchorForceMultiplier { get; set; } = 1.0;
    public bool UseOuSurchargeMethodDefault { get; set; } = true;

    // --- Donatı çapı listeleri (mm) ---
    public List<int> PileLongitudinalDiametersMm { get; set; } = [14, 16, 18, 20, 22, 25, 28, 32];
    /// <summary>
    /// Each instance gets its own list from the initializer, so editing one instance's list does
    /// not affect another instance.
    /// </summary>
    public List<int> PileStirrupDiametersMm { get; set; } = [8, 10, 12, 14, 16, 18, 20];
    public List<int> DiaphragmLongitudinalDiametersMm { get; set; } = [14, 16, 18, 20, 22, 25, 28, 32];
    public List<int> DiaphragmHorizontalDiametersMm { get; set; } = [14, 16, 18, 20, 22, 25, 28, 32];
    public List<int> WalerLongitudinalDiametersMm { get; set; } = [14, 16, 18, 20, 22, 25, 28, 32];
    public List<int> WalerStirrupDiametersMm { get; set; } = [8, 10, 12, 14, 16, 18, 20];
    public List<int> CappingLongitudinalDiametersMm { get; set; } = [14, 16, 18, 20, 22, 25, 28, 32];
    public List<int> CappingStirrupDiametersMm { get; set; } = [8, 10, 12, 14, 16, 18, 20];
    public List<int> WalerSkinDiametersMm { get; set; } = [10, 12, 14, 16, 18, 20];
    public List<int> CappingSkinDiametersMm { get; set; } = [10, 12, 14, 16, 18, 20];

    // --- Model belirsizliği ---
    public const double ModelBelirsizligiGammaSdMin = 1.0;
    public const double ModelBelirsizligiGammaSdMax = 1.3;
    public double ModelBelirsizligiGammaSd { get; set; } = 1.0;
    /// <summary>
    /// Clamps γSd to 1.0–1.3, so 1.5 gives 1.3.
    /// </summary>
    public double GammaSdGecerli => Math.Clamp(ModelBelirsizligiGammaSd, ModelBelirsizligiGammaSdMin, ModelBelirsizligiGammaSdMax);

    // --- Başlık asgari donatısı ---
    public const double BaslikAsgariKatsayiVarsayilan = 0.8;
    public const double BaslikAsgariKatsayiMin = 0.3;
    public const double BaslikAsgariKatsayiMax = 2.0;
    public const double BaslikAsgariOranBindeMin = 0.5;
    public const double BaslikAsgariOranBindeMax = 20.0;
    public double BaslikAsgariKatsayi { get; set; } = BaslikAsgariKatsayiVarsayilan;
    public bool BaslikAsgariSabitOranKullan { get; set; } = false;
    public double BaslikAsgariSabitOranBinde { get; set; } = 3.0;

    /// <summary>
    /// Non-finite input falls back to 0.8. Other input is clamped to 0.3–2.0.
    /// </summary>
    public double BaslikAsgariKatsayiGecerli
        => !double.IsFinite(BaslikAsgariKatsayi)
            ? BaslikAsgariKatsayiVarsayilan
            : Math.Clamp(BaslikAsgariKatsayi, BaslikAsgariKatsayiMin, BaslikAsgariKatsayiMax);

    /// <summary>
    /// Non-finite input falls back to 3.0 per mille. Other input is clamped to 0.5–20 per mille.
    /// </summary>
    public double BaslikAsgariSabitOranBindeGecerli
        => !double.IsFinite(BaslikAsgariSabitOranBinde)
            ? 3.0
            : Math.Clamp(BaslikAsgariSabitOranBinde, BaslikAsgariOranBindeMin, BaslikAsgariOranBindeMax);

    // --- Deplasman sınırları ---
    public double IctenDestekliDeplasmanSiniriBinde { get; set; } = 2.5;
    /// <summary>
    /// Clamps the per-mille limit to 2.5–5 and then converts it to a ratio: 3 gives 0.003, and 1 is
    /// raised to 0.0025.
    /// </summary>
    public double IctenDestekliDeplasmanOrani => Math.Clamp(IctenDestekliDeplasmanSiniriBinde, 2.5, 5.0) / 1000.0;
    public double AngularDistortionLimitDenominatorDynamic { get; set; } = 250.0;

    // --- Payanda ısıl kuvveti ---
    public const double CelikIsilGenlesmeKatsayisi = 1.2e-5;
    public bool StrutIsilKuvvetiHesabaKatilsin { get; set; } = false;
    public double StrutSicaklikFarkiC { get; set; } = 30.0;
    public double StrutKisitlanmaYuzdesi { get; set; } = 50.0;

    /// <summary>
    /// Force equals α·ΔT·E·A times the restraint fraction, and kPa·m² yields kN. Example: ΔT 30, E
    /// 2e8 kPa, A 0.01 m² and 50% restraint give 1.2e-5·30·2e8·0.01·0.5 = 360 kN. A negative ΔT
    /// gives zero.
    /// </summary>
    public double StrutIsilKuvveti(double elastisiteKpa, double alanM2)
        => CelikIsilGenlesmeKatsayisi * Math.Max(0.0, StrutSicaklikFarkiC) * elastisiteKpa * alanM2
           * Math.Clamp(StrutKisitlanmaYuzdesi, 0.0, 100.0) / 100.0;

    // --- Ankraj deneyleri ---
    public double AnkrajDeneyYukuUstSiniriYuzde { get; set; } = 20.0;
    public int AnkrajDeneyEnAzAdet { get; set; } = 3;
    public double AnkrajDeneyEnAzOranYuzde { get; set; } = 3.0;

    /// <summary>
    /// Takes the larger of the fixed minimum count and the percentage count, capped at the total.
    /// With 50 anchors: ceil(1.5) = 2, max(3, 2) = 3, so 3. With 200 anchors: ceil(6) = 6. With 2
    /// anchors: 3 is capped to 2.
    /// </summary>
    public int AnkrajDeneyAdedi(int toplamAnkraj)
    {
        // A zero or negative total returns 0 instead of the minimum count.
        if (toplamAnkraj <= 0)
            return 0;
        int orandanAdet = (int)Math.Ceiling(toplamAnkraj * AnkrajDeneyEnAzOranYuzde / 100.0);
        return Math.Min(toplamAnkraj, Math.Max(AnkrajDeneyEnAzAdet, orandanAdet));
    }

    /// <summary>
    /// Raises the lock-off load by the upper-limit percentage: 400 kN at 20% gives 480 kN.
    /// </summary>
    public double AnkrajDeneyYuku(double kilitlemeYuku)
        => kilitlemeYuku * (1.0 + AnkrajDeneyYukuUstSiniriYuzde / 100.0);

    public AnkrajDeneyTuru AnkrajDeneyTuruSecimi { get; set; } = AnkrajDeneyTuru.Kabul;
    /// <summary>
    /// With no initializer this starts at the enum's zero value.
    /// </summary>
    public AnkrajKokZemini AnkrajKokZeminiSecimi { get; set; }

    // --- Kaldırma ve borulanma katsayıları ---
    public double KaldirmaGammaGStb { get; set; } = 0.9;
    public double KaldirmaGammaGDst { get; set; } = 1.0;
    public double BorulanmaGammaGDst { get; set; } = 1.35;

    /// <summary>
    /// Clamps the piping and uplift partial factors to their bands: 1.0–1.5, 0.7–1.0 and 1.0–1.35.
    /// </summary>
    public double BorulanmaGammaGDstGecerli => Math.Clamp(BorulanmaGammaGDst, 1.0, 1.5);
    public double KaldirmaGammaGStbGecerli => Math.Clamp(KaldirmaGammaGStb, 0.7, 1.0);
    public double KaldirmaGammaGDstGecerli => Math.Clamp(KaldirmaGammaGDst, 1.0, 1.35);

    // --- Yük kombinasyonları ---
    public double SlsDegiskenEtkiKatsayisi { get; set; } = 1.11;
    public bool SlsDegiskenEtkiUygulansin { get; set; } = false;

    /// <summary>
    /// Returns 1.0 whenever the factor is disabled, whatever value is stored. When enabled, the
    /// factor is clamped to 1.0–1.5.
    /// </summary>
    public double SlsDegiskenEtkiGecerli
        => !SlsDegiskenEtkiUygulansin
            ? 1.0
            : Math.Clamp(SlsDegiskenEtkiKatsayisi, 1.0, 1.5);

    public bool YukKombinasyonlariUygulansin { get; set; } = true;
    public double TesadufiCizgiselYukKnM { get; set; } = 1.0;
    public bool PayandaDayanimiCythyde { get; set; } = true;

    // --- Pafta ---
    public bool PaftaDuzeniAcik { get; set; } = true;
    public string PaftaKagidi { get; set; } = "";

    // --- İzleme eşikleri ---
    public double YukHucresiSariYuzde { get; set; } = 80.0;
    public double YukHucresiKirmiziYuzde { get; set; } = 100.0;
    public double AnkrajYukSapmaSariYuzde { get; set; } = 25.0;
    public double AnkrajYukSapmaKirmiziYuzde { get; set; } = 40.0;
    public double PiyezometreSariYukselmeM { get; set; } = 1.0;
    public double PiyezometreKirmiziYukselmeM { get; set; } = 2.0;

    /// <summary>
    /// With no initializer this starts at the enum's zero value.
    /// </summary>
    public OrtamAgresifligi OrtamAgresifligiSecimi { get; set; }

    // --- Jet grout ---
    public double JetGroutBirimAgirlikKnM3 { get; set; } = 20.0;
    public double JetGroutBasincDayanimiKpa { get; set; } = 1500.0;
    public double JetGroutEtaAzaltma { get; set; } = 0.8;
    public double JetGroutDeltaKaymaOrani { get; set; } = 0.5;
    /// <summary>
    /// Defaults to 0 because it has no initializer.
    /// </summary>
    public double JetGroutUstZeminKalinligiM { get; set; }

    // --- ULS ---
    public bool UlsGdaCozumuYapilsin { get; set; } = true;
    public double UlsSabitEtkiKatsayisi { get; set; } = 1.35;
    public double UlsDegiskenEtkiKatsayisi { get; set; } = 1.5;

    public bool KazikNumaralariSurekli { get; set; } = true;
    public double ZeminDesenOlcegi { get; set; } = 20.0;

    /// <summary>
    /// Returns a usable instance in every path. It never returns null, and it catches exceptions
    /// from reading and parsing the file.
    /// </summary>
    public static GlobalSettings Load()
    {
        // Resets the static status first so a repeated Load does not report a stale reason from an
        // earlier call.
        SettingsFallbackReason = string.Empty;
        SettingsFileMissing = false;
        try
        {
            // A missing file only sets SettingsFileMissing and leaves the reason empty; an
            // unreadable or invalid file sets the reason instead.
            if (File.Exists(SettingsDosyaYolu()))
            {
                // Properties absent from the JSON keep their initializer defaults. A JSON literal
                // null yields null and is treated as invalid.
                GlobalSettings? ayarlar = JsonSerializer.Deserialize<GlobalSettings>(File.ReadAllText(SettingsDosyaYolu()));
                if (ayarlar != null)
                {
                    // The language is reconciled before it is made active, so the shared setting
                    // can override the stored value.
                    ayarlar.Dil = OrtakDilIleEsitle(ayarlar.Dil);
                    Iksa.Core.Services.Dil.Aktif = ayarlar.Dil;
                    return ayarlar;
                }
                // The null case falls through to building the default instance below.
                SettingsFallbackReason = Iksa.Core.Services.Dil.C(
                    "Ayar dosyası geçersiz, varsayılanlar kullanılıyor: {0}",
                    new object[] { SettingsDosyaYolu() });
            }
            else
            {
                SettingsFileMissing = true;
            }
        }
        catch (Exception ex)
        {
            // Malformed JSON and file access errors both land here, and the exception message is
            // kept in the reason.
            SettingsFallbackReason = Iksa.Core.Services.Dil.C(
                "Ayar dosyası okunamadı, varsayılanlar kullanılıyor: {0} ({1})",
                new object[] { SettingsDosyaYolu(), ex.Message });
            // Tracing is wrapped so that a logging failure cannot escape Load.
            try
            {
                Trace.TraceWarning(SettingsFallbackReason);
            }
            catch
            {
            }
        }

        // The default instance still goes through language reconciliation, so it ends up English
        // if the shared setting says so.
        var varsayilan = new GlobalSettings { Dil = OrtakDilIleEsitle(ProgramDili.Turkce) };
        Iksa.Core.Services.Dil.Aktif = varsayilan.Dil;
        return varsayilan;
    }

    /// <summary>
    /// If the shared language file exists, its choice wins. Otherwise the module's language is
    /// written to the shared setting and returned unchanged.
    /// </summary>
    private static ProgramDili OrtakDilIleEsitle(ProgramDili dil)
    {
        if (File.Exists(OrtakDil.AyarDosyasi))
            return OrtakDil.IngilizceMi ? ProgramDili.English : ProgramDili.Turkce;

        OrtakDil.Ayarla(dil == ProgramDili.English ? ArayuzDili.Ingilizce : ArayuzDili.Turkce, true);
        return dil;
    }

    /// <summary>
    /// Exceptions from creating the folder or writing the file are not caught here and reach the
    /// caller. Read-only Gecerli properties are written to the JSON too, but they are not read back
    /// on Load.
    /// </summary>
    public void Save()
    {
        // Creates the conf folder first because WriteAllText does not create missing directories.
        Directory.CreateDirectory(Path.GetDirectoryName(SettingsDosyaYolu())!);
        string json = JsonSerializer.Serialize(this, new JsonSerializerOptions { WriteIndented = true });
        File.WriteAllText(SettingsDosyaYolu(), json);
        // Runs after the file write, so the shared language is updated only if saving succeeded.
        OrtakDil.ModulDiliAyarla(Dil == ProgramDili.English, true);
    }
}
