namespace Iksa.Core.Services.ConcreteDesign;

/// <summary>
/// Ankraj kapasite hesabi girdileri.
/// </summary>
public sealed class AnchorCapacityInput
{
    /// <summary>Celik kopmasi icin gereken guvenlik katsayisi (varsayilan 1,5).</summary>
    public double RequiredSafetyFactorSteel { get; set; } = 1.5;

    /// <summary>Cekip cikarma icin gereken guvenlik katsayisi (varsayilan 1,5).</summary>
    public double RequiredSafetyFactorPullout { get; set; } = 1.5;

    /// <summary>Halat-enjeksiyon aderans gerilmesi (MPa).</summary>
    public double StrandGroutBondStressMpa { get; set; }

    /// <summary>Kok boyunca surtunmenin kaynagi.</summary>
    public enum ShaftFrictionSource
    {
        /// <summary>Elle girilen.</summary>
        UserEntered,
        /// <summary>Elle girilen (eski ad).</summary>
        Manual = UserEntered,
        /// <summary>Toplam gerilme yaklasimi.</summary>
        TotalStress,
        /// <summary>Efektif gerilme yaklasimi.</summary>
        EffectiveStress
    }

    /// <summary>Surtunme kaynagi.</summary>
    public ShaftFrictionSource FrictionSource { get; set; }
        = ShaftFrictionSource.UserEntered;

    /// <summary>Adezyon katsayisi (varsayilan 0,45).</summary>
    public double AdhesionFactor { get; set; } = 0.45;

    /// <summary>Enjeksiyon basinci katsayisi (varsayilan 1,0).</summary>
    public double GroutPressureCoefficient { get; set; } = 1.0;

    /// <summary>Kok surtunmesi korelasyon katsayisi (varsayilan 1,0).</summary>
    public double ShaftFrictionCorrelationFactor { get; set; } = 1.0;

    /// <summary>Aderans gerilmesinin kaynagi.</summary>
    public enum GroutBondSource
    {
        /// <summary>Elle girilen.</summary>
        UserEntered,
        /// <summary>Elle girilen (eski ad).</summary>
        Manual = UserEntered,

        /// <summary>TS 500'e gore.</summary>
        Ts500,

        /// <summary>ACI'ye gore.</summary>
        Aci
    }

    /// <summary>Aderans kaynagi.</summary>
    public GroutBondSource BondSource { get; set; } = GroutBondSource.UserEntered;

    /// <summary>Enjeksiyon basinc dayanimi (MPa, varsayilan 30).</summary>
    public double GroutCompressiveStrengthMpa { get; set; } = 30.0;

    /// <summary>TS 500 deneysel katsayisi (varsayilan 0,24).</summary>
    public double Ts500ExperimentalFactor { get; set; } = 0.24;

    /// <summary>Tasarim yuku katsayisi (varsayilan 1,0).</summary>
    public double DesignLoadFactor { get; set; } = 1.0;

    /// <summary>Ty2 hesabi etkin mi (varsayilan false).</summary>
    public bool Ty2Etkin { get; set; }
}

/// <summary>
/// Tek bir ankraj icin kapasite sonucu satiri.
/// </summary>
public sealed class AnchorCapacityRow
{
    /// <summary>Ankraj numarasi.</summary>
    public int AnchorNumber { get; set; }

    /// <summary>Ankraj derinligi (m).</summary>
    public double DepthM { get; set; }

    /// <summary>Tasarim yuku (kN).</summary>
    public double DesignLoadKn { get; set; }

    /// <summary>Celik kopma kapasitesi (kN).</summary>
    public double SteelRuptureCapacityKn { get; set; }

    /// <summary>Celik kopmasi guvenlik katsayisi.</summary>
    public double SteelSafetyFactor { get; set; }

    /// <summary>Celik kopmasi kosulu saglaniyor mu.</summary>
    public bool SteelSatisfied { get; set; }

    /// <summary>Cekip cikarma kapasitesi (kN).</summary>
    public double PulloutCapacityKn { get; set; }

    /// <summary>Cekip cikarma guvenlik katsayisi.</summary>
    public double PulloutSafetyFactor { get; set; }

    /// <summary>Cekip cikarma kosulu saglaniyor mu.</summary>
    public bool PulloutSatisfied { get; set; }

    /// <summary>Halat-enjeksiyon aderansi denetlendi mi.</summary>
    public bool StrandGroutBondChecked { get; set; }

    /// <summary>Halat-enjeksiyon aderans kapasitesi (kN).</summary>
    public double StrandGroutBondCapacityKn { get; set; }

    /// <summary>Halat-enjeksiyon aderansi guvenlik katsayisi.</summary>
    public double StrandGroutBondSafetyFactor { get; set; }

    /// <summary>Halat-enjeksiyon aderansi kosulu saglaniyor mu.</summary>
    public bool StrandGroutBondSatisfied { get; set; }

    /// <summary>Tum kosullar saglaniyor mu.</summary>
    public bool FinalSatisfied { get; set; }

    /// <summary>Belirleyici gocme modu.</summary>
    public string GoverningMode { get; set; } = string.Empty;
}

/// <summary>
/// Ankraj hesabinda kullanilan kismi katsayilar.
/// </summary>
public static class KdyyAnkrajKatsayilari
{
    /// <summary>Yuk etki katsayisi.</summary>
    public const double EtkiKatsayisi = 1.35;

    /// <summary>Direnc katsayisi.</summary>
    public const double DirencKatsayisi = 1.4;

    /// <summary>Esdeger global guvenlik katsayisi (1,35 x 1,4).</summary>
    public static double EsdegerGlobal => 1.89;
}
