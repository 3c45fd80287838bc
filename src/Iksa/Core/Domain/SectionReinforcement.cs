/*
 * Holds the reinforcement values entered on the form for each element group (pile, diaphragm,
 * capping beam, waler, Z rod, ring and section start depths), each starting from a default. One
 * method derives the waler dowel length from the embedment value and a beam width and cover
 * supplied by the caller. Clone returns a copy for editing without changing the source object.
 */
using System;
using System.Linq;
using System.Text.Json.Serialization;

namespace Iksa.Core.Domain;

/// <summary>
/// Kullanıcının formdan girdiği tüm donatı değerleri. IKSA DONATI LEJANDI ve
/// KESİTLER A–L sayfalarıyla 1:1 eşleşen alanları barındırır.
/// </summary>
public sealed class SectionReinforcement
{
    // Kazık (A)
    public double PileCoverCm { get; set; } = 7.5;
    /// <summary>
    /// Cover values are in centimetres while bar diameters are in millimetres, so any arithmetic
    /// mixing them must convert first.
    /// </summary>
    public double PileBarDiameterMm { get; set; } = 20;
    public int PileBarCount { get; set; } = 12;
    public double PileStirrupDiameterMm { get; set; } = 10;
    public int PileStirrupLegCount { get; set; } = 2;
    public double PileStirrupSpacingGeneralCm { get; set; } = 20;
    /// <summary>
    /// The confinement spacing is a separate value from the general spacing above; the flag below
    /// is a separate switch for the confinement zone.
    /// </summary>
    public double PileStirrupSpacingConfinementCm { get; set; } = 10;
    public bool PileCreateConfinementZone { get; set; } = true;

    // Diyafram (B, C)
    public double DiaphragmCoverCm { get; set; } = 7.5;
    public double DiaphragmVerticalBarDiameterMm { get; set; } = 20;
    public double DiaphragmVerticalSpacingCm { get; set; } = 15;
    public double DiaphragmHorizontalBarDiameterMm { get; set; } = 14;
    public double DiaphragmHorizontalSpacingCm { get; set; } = 15;
    public double DiaphragmStirrupDiameterMm { get; set; } = 10;
    public double DiaphragmStirrupSpacingCm { get; set; } = 20;
    public double DiaphragmTieDiameterMm { get; set; } = 14;
    public double DiaphragmTieSpacingCm { get; set; } = 60;

    // Başlık (D, E)
    public double CappingCoverCm { get; set; } = 4;
    public double CappingBarDiameterMm { get; set; } = 16;
    public int CappingTopBarCount { get; set; } = 4;
    public int CappingBottomBarCount { get; set; } = 4;
    /// <summary>
    /// Unlike the other counts, the side bar count has no initializer, so it starts at zero.
    /// </summary>
    public int CappingSideCount { get; set; }
    public double CappingSideDiameterMm { get; set; } = 14;
    public double CappingStirrupDiameterMm { get; set; } = 10;
    public double CappingStirrupSpacingCm { get; set; } = 20;

    // Kuşak (F, G)
    public double WalerCoverCm { get; set; } = 4;
    public double WalerTopBottomDiameterMm { get; set; } = 20;
    public int WalerTopCount { get; set; } = 2;
    public int WalerBottomCount { get; set; } = 2;
    /// <summary>
    /// When serializing, the combined count is left out of the JSON while it holds 0, the int
    /// default; a nonzero value is still written and read.
    /// </summary>
    [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingDefault)]
    public int WalerTopBottomCount { get; set; }
    public double WalerSideDiameterMm { get; set; } = 14;
    public int WalerSideCount { get; set; } = 2;
    public double WalerStirrupDiameterMm { get; set; } = 10;
    public double WalerStirrupSpacingCm { get; set; } = 15;
    public double WalerDowelDiameterMm { get; set; } = 16;
    public int WalerDowelCountPerPile { get; set; } = 2;
    public double WalerDowelEmbedmentCm { get; set; } = 25;

    /// <summary>Çıkma boyu, formda değil hesapta otomatik gelir.</summary>
    public double WalerDowelTotalLengthCm(double kirisGenisligiCm, double paspayiCm)
        => Math.Max(WalerDowelEmbedmentCm + 5, WalerDowelEmbedmentCm + Math.Max(0, kirisGenisligiCm - paspayiCm));

    // Z Çubuğu (H)
    public double ZRodDiameterMm { get; set; } = 16;
    /// <summary>
    /// Z rod and ring intervals and start depths are in metres, not centimetres like the other
    /// spacings.
    /// </summary>
    public double ZRodIntervalM { get; set; } = 5;

    // Halka (İ)
    public double RingDiameterMm { get; set; } = 16;
    public double RingIntervalM { get; set; } = 4;

    // Kesit (J)
    public double ZRodStartDepthM { get; set; } = 3;
    public double RingStartDepthM { get; set; } = 2;

    /// <summary>
    /// Defaults to false, as the serializer and the bare constructor leave it.
    /// </summary>
    public bool ManuallyAdjusted { get; set; }

    /// <summary>
    /// The design forces have no initializer, so they start at zero until set.
    /// </summary>
    public double DesignMomentKnm { get; set; }

    public double DesignShearKn { get; set; }

    public double DesignAxialKn { get; set; }

    /// <summary>
    /// Every property is a double, int or bool, so the memberwise copy shares no state with the
    /// original.
    /// </summary>
    public SectionReinforcement Clone() => (SectionReinforcement)MemberwiseClone();
}
