/*
 * Holds the retaining-wall module's design settings as mutable properties with defaults, plus a
 * few helpers that derive effective values from them: gabion fill weight, body unit weight per
 * wall type, base interface tan δ, anchor drill diameter and body key size. Members marked
 * JsonIgnore are derived or temporary and are left out of the JSON form. Clone gives an
 * independent copy that also duplicates the diameter-permission dictionary. MalzemeIle applies a
 * wall alternative's concrete class, steel class and cover, but returns the same instance when
 * nothing changes, so a caller must clone it before mutating the result.
 */
using System.Text.Json.Serialization;
using QuadeLin.Ortak;

namespace BrireVio.RetainingStructures;

public sealed class RetainingModuleSettings : ITasarimYonetmeligiSahibi
{
    /// <summary>
    /// These bounds are constants, so they belong to the type and are not written to JSON with the
    /// instance properties.
    /// </summary>
    public const double KancaIndirimiEnAz = 0.5;
    public const double SarimIndirimiEnAz = 0.7;
    public const double CirozAdetEnAz = 2.0;
    public const double CirozAdetEnCok = 6.0;
    public const int CirozCapEnAz = 8;

    /// <summary>
    /// YonetmelikKapsami is an explicit interface implementation fixed to "dayanma", so it is
    /// reachable only through ITasarimYonetmeligiSahibi and is not a public property of this class.
    /// </summary>
    public string TasarimYonetmeligi { get; set; } = "TBDY2018"; string ITasarimYonetmeligiSahibi.YonetmelikKapsami => "dayanma";
    public bool PlaxisArayuz { get; set; } = true;
    public bool PlaxisYukler { get; set; } = true;
    public bool PlaxisSafetyFazi { get; set; } = true;
    public bool PlaxisDuvarPlate { get; set; }
    public double PlaxisAgYogunlugu { get; set; } = 0.06;
    public RetainingMinimumYanalMod MinimumYanalMod { get; set; } = RetainingMinimumYanalMod.Oran;
    public double MinimumYanalK { get; set; } = 0.25;
    public double MinimumYanalGamaEs { get; set; } = 0.50;
    public double MinimumLateralPressure { get; set; }

    public RetainingDinamikDagilim DinamikEkDagilim { get; set; } = RetainingDinamikDagilim.Gobekli;
    public bool AtaletKhWDahil { get; set; }

    public double GammaWater { get; set; } = 1.0;
    public double GammaRDev { get; set; } = 1.30;
    public double GammaRSliding { get; set; } = 1.10;
    public double GammaRSlidingStatic { get; set; } = 1.50;
    public double GammaRDevStatic { get; set; } = 1.50;
    public double GammaRPassive { get; set; } = 1.40;
    public double GammaRBearing { get; set; } = 1.40;
    public double GlobalFsStatic { get; set; } = 1.50;
    public double GlobalFsSeismic { get; set; } = 1.10;

    public double ConcreteUnitWeight { get; set; } = 2.5;
    public double StoneUnitWeight { get; set; } = 2.2;
    public double GabionTasGama { get; set; } = 2.6;
    public double GabionBoslukOrani { get; set; } = 0.25;
    /// <summary>
    /// The fill weight is the stone unit weight, floored at 0.1, times one minus the void ratio
    /// clamped to 0.10–0.35; with the defaults this is 2.6 × (1 − 0.25) = 1.95, and a void ratio of
    /// 0.5 is treated as 0.35, giving 2.6 × 0.65 = 1.69. It is recomputed on each read and never
    /// stored.
    /// </summary>
    [JsonIgnore]
    public double GabionDolguGama => Math.Max(0.1, GabionTasGama) * (1.0 - Math.Clamp(GabionBoslukOrani, 0.10, 0.35));
    /// <summary>
    /// Stone walls use StoneUnitWeight and gabion walls use the derived fill weight. Every other
    /// wall type falls through to ConcreteUnitWeight.
    /// </summary>
    public double GovdeGama(RetainingWallType tip) => tip switch
    {
        RetainingWallType.Stone => StoneUnitWeight,
        RetainingWallType.Gabion => GabionDolguGama,
        _ => ConcreteUnitWeight,
    };

    public double YigmaBasincDayanimi { get; set; } = 80.0;
    public bool BasamakZeminiTasta { get; set; } = true;
    public bool BasamakZeminiGabionda { get; set; } = true;
    public double GabionVarsayilanGenislik { get; set; } = 1.0;
    public double GabionVarsayilanYukseklik { get; set; } = 1.0;
    public double GabionVarsayilanUzunluk { get; set; } = 1.0;
    public double ReinforcedFillUnitWeight { get; set; } = 1.9;

    public bool TensionCrackEnabled { get; set; } = true;
    public bool FillTensionCrackWithWater { get; set; } = true;
    public bool MinimumBasincCatlakBolgesinde { get; set; } = true;
    public bool IncludePassiveResistance { get; set; } = true;
    public bool BurunUstuZeminDahil { get; set; } = true;
    public bool UseBearingDepthFactors { get; set; } = true;
    public double BearingMaxDfOverB { get; set; } = 1.0;
    public bool BearingWaterDepthEffect { get; set; } = true;
    public bool GovdeTasarimiK0 { get; set; } = true;
    public bool DrenajsizKesitMinimumBasinc { get; set; } = true;
    public bool AltTabakaKontrolu { get; set; } = true;
    public bool TasimaNetKontrol { get; set; } = true;
    public bool TasimaEgimFaktorleri { get; set; } = true;
    public bool TasimaEgiklikStatikYuklerle { get; set; } = true;
    public bool ItkiDuseyBileseniTasta { get; set; } = true;
    public RetainingTasimaYontemi TasimaYontemi { get; set; }
    public bool NgammaYontemeGore { get; set; }
    public bool BetonarmeKhWDahil { get; set; }
    /// <summary>
    /// This flag is excluded from JSON, so it always comes back as false after a reload.
    /// </summary>
    [JsonIgnore]
    public bool K0HesapModu { get; set; }
    public double CizgiselEsdegerGenislik { get; set; } = 0.30;
    public double TekilEtkiUzunlugu { get; set; } = 2.0;
    public string ToptanGocmeYogunlugu { get; set; } = "Duvar";
    public bool GomuluYukToptanGocmede { get; set; }
    public bool ToptanGocmeTbdyYonetir { get; set; }
    public bool ToptanGocmeKamaAltiniOyma { get; set; }
    public double MseDolguPhi { get; set; } = 34.0;
    public double MseCelikCalismaOrani { get; set; } = 0.55;
    public double MseGammaSiyrilma { get; set; } = 1.50;
    public double MseGammaKopma { get; set; } = 1.50;

    public double AdezyonOrani { get; set; } = 0.60;
    public double TabanAdhezyonOrani { get; set; }

    public RetainingEksantrisiteSiniri DepremEksantrisiteSiniri { get; set; } = RetainingEksantrisiteSiniri.UcteBir;

    public double HansenAlfaQ { get; set; } = 2.0;
    public double HansenAlfaGama { get; set; } = 2.0;

    public double AltTabakaYayilma { get; set; } = 2.0;
    public double Tablo167_R15 { get; set; } = 80.0;
    public double Tablo167_R20 { get; set; } = 120.0;
    public bool DevrilmedePasifKatilsin { get; set; } = true;

    public RetainingTabanArayuzu TabanArayuzu { get; set; }

    /// <summary>Kullanıcı tanımlı taban arayüzü için tan δ; hesapta 0.5–1.0 aralığına sınırlanır.</summary>
    public double TabanArayuzuTanDeltaOzel { get; set; } = 0.60;

    /// <summary>
    /// Interfaces not listed here, including KullaniciTanimli, map to 0.6. EtkinTanDelta handles
    /// the user-defined case on its own.
    /// </summary>
    public static double TanDelta(RetainingTabanArayuzu arayuz) => arayuz switch
    {
        RetainingTabanArayuzu.OnuretimliBeton_Zemin => 0.4,
        RetainingTabanArayuzu.Beton_Beton => 0.5,
        RetainingTabanArayuzu.Beton_TabanKayasi => 0.5,
        _ => 0.6,
    };

    /// <summary>
    /// The custom value is used only for KullaniciTanimli and is clamped to 0.5–1.0, so 0.4 becomes
    /// 0.5 and 1.2 becomes 1.0. For every other interface the fixed table value is used and the
    /// custom value is ignored.
    /// </summary>
    public double EtkinTanDelta() =>
        TabanArayuzu != RetainingTabanArayuzu.KullaniciTanimli
            ? TanDelta(TabanArayuzu)
            : Math.Clamp(TabanArayuzuTanDeltaOzel, 0.5, 1.0);

    public bool SnapToGrid { get; set; } = true;
    public double GridStep { get; set; } = 0.25;

    public double Fck { get; set; } = 25.0;
    public double Fyk { get; set; } = 420.0;

    public double PasPayi { get; set; } = 0.05;
    public double? AnkrajDelgiCapiM { get; set; }

    /// <summary>
    /// A missing, zero or negative drill diameter falls back to 0.15 m.
    /// </summary>
    [JsonIgnore]
    public double EtkinAnkrajDelgiCapiM => AnkrajDelgiCapiM is double cap && cap > 0 ? cap : 0.15;

    public double TasHarcBagDayanimiKpa { get; set; }
    public double TasAnkrajGammaCelik { get; set; } = 1.15;
    public double TasAnkrajGammaAderans { get; set; } = 1.98;
    public double TasAnkrajKranzGs { get; set; } = 1.5;
    public double YukKatsayisiStatik { get; set; } = 1.6;
    public double YukKatsayisiDeprem { get; set; } = 1.0;
    public bool BetonarmeKombinasyonGQE { get; set; } = true;
    public double KombGamaG { get; set; } = 1.4;
    public double KombGamaQ { get; set; } = 1.6;
    public double KombGamaGLehte { get; set; } = 0.9;
    public bool DrenajBorusuVar { get; set; } = true;
    public double DrenajBorusuCapMm { get; set; } = 150;
    public double DrenajBorusuKotu { get; set; } = 0.15;
    public bool BarbakanVar { get; set; } = true;
    public double BarbakanCapMm { get; set; } = 75;
    public double BarbakanYatayAralik { get; set; } = 1.5;
    public double BarbakanDuseyAralik { get; set; } = 1.5;
    public bool BarbakanSasirtmali { get; set; } = true;
    public double BarbakanIlkSiraKotu { get; set; } = 0.30;
    public string BarbakanFiltre { get; set; } = OrtakDil.Sec("Geotekstil sarılı 30×30 cm çakıl filtre", "Geotextile-wrapped 30×30 cm gravel filter");
    public double DonatiBindirmePayi { get; set; } = 1.1;
    public double GrobetonKalinligi { get; set; } = 0.10;
    public double KancaIndirimi { get; set; } = 0.75;
    public double SarimIndirimi { get; set; } = 0.80;
    public bool BindirmeYatayDonatiSiklastir { get; set; } = true;
    public bool DonatiAralik5Kati { get; set; }
    public bool DusayBindirmeTekil { get; set; }
    public int YatayKademeSayisi { get; set; } = 1;
    public int DerzBagCapMm { get; set; } = 10;
    public int GovdeDerziYuzeyi { get; set; }
    public bool GovdeKilitVar { get; set; }
    public bool KuyuTemelDepremAnalizi { get; set; }
    public double GovdeKilitGenislikM { get; set; }
    public double GovdeKilitDerinlikM { get; set; }
    public double GovdeDokumAraligiM { get; set; }

    /// <summary>
    /// Surface code 1 gives 1.4 and 2 gives 0.6. Any other code, including the default 0 of
    /// GovdeDerziYuzeyi, gives 1.0.
    /// </summary>
    public static double DerzMu(int yuzey) => yuzey switch
    {
        1 => 1.4,
        2 => 0.6,
        _ => 1.0,
    };

    /// <summary>
    /// An explicit width counts only above 1e-6, so the default 0 selects the automatic value: one
    /// third of the body's bottom thickness, but not less than 0.1. A 0.6 m thickness gives 0.2; a
    /// 0.24 m thickness gives 0.08, which is raised to 0.1.
    /// </summary>
    public double KilitGenislik(double govdeAltKalinlikM) =>
        GovdeKilitGenislikM > 1e-6 ? GovdeKilitGenislikM : Math.Max(0.1, govdeAltKalinlikM / 3.0);

    /// <summary>
    /// Without an explicit depth, the key depth equals the key width, floored at 0.15. A 0.6 m
    /// thickness gives width 0.2 and depth 0.2; a 0.24 m thickness gives width 0.1 and depth 0.15.
    /// </summary>
    public double KilitDerinlik(double govdeAltKalinlikM) =>
        GovdeKilitDerinlikM > 1e-6 ? GovdeKilitDerinlikM : Math.Max(0.15, KilitGenislik(govdeAltKalinlikM));

    public double DonatiTicariBoyM { get; set; } = 12.0;
    public double DilatasyonAraligiM { get; set; } = 10.0;
    public bool YatayBindirme40Fi { get; set; } = true;
    public bool GovdeCirozu { get; set; } = true;
    public bool DosemeCirozu { get; set; }
    public bool TemelCirozu { get; set; }
    public double CirozAdetM2 { get; set; } = 4.0;
    public int CirozCapMm { get; set; } = 8;
    public bool SehpaVar { get; set; } = true;
    public int SehpaCapMm { get; set; } = 12;
    public double SehpaAdetM2 { get; set; } = 2.0;
    public string ParaBirimi { get; set; } = "TL";
    public string DonatiCaplariDuvar { get; set; } = "10,12,14,16,18,20,22";
    public string DonatiCaplariTemel { get; set; } = "12,14,16,18,20,22,25,28";
    public string DonatiCaplariPalye { get; set; } = "8,10,12,14,16";
    public string DonatiCaplariPayanda { get; set; } = "16,18,20,22,25,28,32,36";

    public double FiyatBetonM3 { get; set; }
    public double FiyatDonatiTon { get; set; }
    public double FiyatKalipM2 { get; set; }
    public double FiyatTasM3 { get; set; }
    public double FiyatImalatM3 { get; set; }
    public Dictionary<string, string>? DonatiCapIzinleri { get; set; }

    /// <summary>
    /// MemberwiseClone copies the value and string properties, but it would share the dictionary.
    /// The dictionary is therefore rebuilt with an ordinal comparer, so edits to the copy's
    /// permissions do not reach the original.
    /// </summary>
    public RetainingModuleSettings Clone()
    {
        var kopya = (RetainingModuleSettings)MemberwiseClone();
        if (DonatiCapIzinleri != null)
            kopya.DonatiCapIzinleri = new Dictionary<string, string>(DonatiCapIzinleri, StringComparer.Ordinal);
        return kopya;
    }

    /// <summary>
    /// Duvar alternatifinin beton/donatı sınıfı ve pas payı ile ayarların bir kopyasını döndürür;
    /// değer değişmiyorsa aynı nesneyi verir.
    /// </summary>
    public RetainingModuleSettings MalzemeIle(RetainingWallAlternative wall)
    {
        // A null wall leaves the settings unchanged and returns this same instance.
        if (wall == null) return this;
        // When the class lookups yield null, the current Fck and Fyk are kept. A positive cover in
        // cm is converted to metres (5 → 0.05); a missing or non-positive cover keeps PasPayi.
        double fck = RetainingMalzeme.FckMpa(wall.BetonSinifi) ?? Fck;
        double fyk = RetainingMalzeme.FykMpa(wall.DonatiSinifi) ?? Fyk;
        double pasPayi = wall.PasPayiCm is double cm && cm > 0 ? cm / 100.0 : PasPayi;
        // When all three values match within tolerance, the shared instance is returned rather
        // than a copy.
        if (Math.Abs(fck - Fck) < 1e-9 && Math.Abs(fyk - Fyk) < 1e-9 && Math.Abs(pasPayi - PasPayi) < 1e-12)
            return this;
        // Otherwise only the clone receives the three material values, and the receiver stays
        // untouched.
        var kopya = Clone();
        kopya.Fck = fck;
        kopya.Fyk = fyk;
        kopya.PasPayi = pasPayi;
        return kopya;
    }
}
