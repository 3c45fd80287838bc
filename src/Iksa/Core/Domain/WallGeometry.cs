/*
 * Holds the retaining wall's dimensions and section data for piles, the capping beam, diaphragm
 * panels, sheet piles and soldier piles. Three derived values are kept out of JSON, so they are
 * recomputed from the stored fields. Clone gives a copy that can be edited without touching the
 * original.
 */
using System.Linq;
using System.Text.Json.Serialization;

namespace Iksa.Core.Domain;

public sealed class WallGeometry
{
    public double Height { get; set; } = 12; // m
    public double Thickness { get; set; } = 0.65; // m
    public double PileDiameter { get; set; } = 0.80; // m
    public double PileSpacing { get; set; } = 1.0; // m
    public bool SekantSasirtmali { get; set; }

    public double CappingBeamHeight { get; set; } = 0.9; // m
    public double CappingBeamWidth { get; set; } = 0.9;
    public bool HasCappingBeam { get; set; } = true;        // BASLIK SEÇENEĞİ
    public CappingBeamPosition CappingPosition { get; set; } // Geometri tipi

    /// <summary>
    /// This is zero when there is no capping beam, so a disabled beam adds no height even if
    /// CappingBeamHeight keeps a value.
    /// </summary>
    [JsonIgnore]
    public double EtkinBaslikH => HasCappingBeam ? CappingBeamHeight : 0.0;

    [JsonIgnore]
    public double EtkinBaslikB => HasCappingBeam ? CappingBeamWidth : 0.0;

    /// <summary>
    /// The capping height is subtracted only when the beam exists and sits ZeminIcinde, and the
    /// result is floored at 0.1 m. The defaults give 12 − 0.9 = 11.1 m, while a Height of 0.5 would
    /// give 0.1 m.
    /// </summary>
    [JsonIgnore]
    public double NetKazikBoyu => (HasCappingBeam && CappingPosition == CappingBeamPosition.ZeminIcinde)
                                  ? System.Math.Max(0.1, Height - CappingBeamHeight)
                                  : Height;
    public double DiaphragmPanelWidth { get; set; } = 2.80;
    public bool PermanentShoring { get; set; } = false;
    public string SheetProfile { get; set; } = "PZ27";
    public double SheetAreaPerMeter { get; set; } = 0.0205;               // m² / m duvar
    public double SheetInertiaPerMeter { get; set; } = 0.00062;           // m⁴ / m duvar
    public double SheetSectionModulusPerMeter { get; set; } = 0.00565;    // m³ / m duvar
    public string SoldierProfile { get; set; } = "HEB300";                // Ayakların H profili
    public double SoldierSpacing { get; set; } = 2.0;                     // m c/c
    public string SteelWalerProfileType { get; set; } = "UPE";                // Çelik kuşağın profil türü
    public string SteelWalerProfileName { get; set; } = "UPE300";             // Çelik kuşağın profil adı
    public double LaggingThickness { get; set; } = 0.10;                  // m
    public double SoldierSectionArea { get; set; } = 0.01491;             // m²
    public double SoldierSectionInertia { get; set; } = 0.0002517;        // m⁴
    public double EffectiveFlexuralRigidityFactor { get; set; } = 1.00;    // Etkin rijitlik çarpanı

    /// <summary>
    /// MemberwiseClone is shallow, but every property is a value type or a string, so the copy
    /// shares nothing mutable.
    /// </summary>
    public WallGeometry Clone() => (WallGeometry)MemberwiseClone();
}
