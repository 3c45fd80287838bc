/*
 * Describes one soil layer by its top and bottom depth together with its unit weight, strength and
 * stiffness values. Older files stored elevations and permeability, which are read through the
 * Legacy properties under their old JSON names. MigrateLegacyDepths converts those elevations to
 * depths, clears them and then calls Normalize, which clamps every stored value into range.
 * PasifKohezyon and DeltaEtkin are derived on read and not saved.
 */
using System.Text.Json.Serialization;

namespace BrireVio.RetainingStructures;

public sealed class RetainingSoil
{
    public string Name { get; set; } = "Geri Dolgu";
    public string SoilCode { get; set; } = "SM";
    public string ColorHex { get; set; } = "#D9C68F";
    public double TopDepth { get; set; }
    public double BottomDepth { get; set; } = 3.0;
    public double Gamma { get; set; } = 1.8;
    public double GammaSat { get; set; } = 2.0;
    public double Phi { get; set; } = 30.0;
    public double Cohesion { get; set; }
    public double Cu { get; set; }
    public double CuArtisi { get; set; }

    public bool YuksekBoslukSuyu { get; set; }
    public double Ocr { get; set; } = 1.0;
    public double Es { get; set; }
    public double Mv { get; set; }
    public double Delta { get; set; } = 20.0;
    public bool KisaDonemDrenajsiz { get; set; }

    /// <summary>
    /// Pasif dirençte kullanılan kohezyon: kısa dönem drenajsız modda Cu pozitifse Cu,
    /// aksi halde negatif olmayan kohezyon.
    /// </summary>
    [JsonIgnore]
    public double PasifKohezyon =>
        KisaDonemDrenajsiz && Cu > 1e-9 ? Cu : Math.Max(0, Cohesion);
    public RetainingDeltaSecim DeltaSecim { get; set; }

    /// <summary>
    /// The stored Delta property is not read here. With φ = 30, BirBolucPhi gives 10, Sifir gives
    /// 0, and any other selection gives 2φ/3 = 20.
    /// </summary>
    [JsonIgnore]
    public double DeltaEtkin => DeltaSecim switch
    {
        RetainingDeltaSecim.BirBolucPhi => Phi / 3.0,
        RetainingDeltaSecim.Sifir => 0,
        _ => 2.0 * Phi / 3.0,
    };

    /// <summary>
    /// Eski sürümlerde mutlak kotla kaydedilen alanlar. Yalnız okunur; boşken JSON'a yazılmaz.
    /// </summary>
    [JsonPropertyName("TopElevation"), JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
    public double? LegacyTopElevation { get; set; }

    [JsonPropertyName("BottomElevation"), JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
    public double? LegacyBottomElevation { get; set; }

    [JsonPropertyName("Permeability"), JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
    public double? LegacyPermeability { get; set; }

    /// <summary>
    /// All properties are strings, numbers, booleans, enums or nullable numbers, so a memberwise
    /// copy is independent of the original.
    /// </summary>
    public RetainingSoil Clone() => (RetainingSoil)MemberwiseClone();

    /// <summary>
    /// Kotla kaydedilmiş eski sınırları derinliğe çevirir, eski alanları temizler ve değerleri normalize eder.
    /// </summary>
    public void MigrateLegacyDepths()
    {
        if (LegacyTopElevation.HasValue || LegacyBottomElevation.HasValue)
        {
            // A depth is the negated elevation. A missing top counts as 0 and a missing bottom as
            // −10, so an elevation pair of −2 and −5 becomes depths 2 and 5, and a file with only
            // a top of −2 gets a bottom depth of 10.
            double ust = LegacyTopElevation ?? 0, alt = LegacyBottomElevation ?? -10;
            TopDepth = Math.Max(0, -ust);
            BottomDepth = Math.Max(TopDepth + 0.01, -alt);
        }
        // Clearing these fields means they are skipped on write and a second call does not convert
        // again. The old permeability value is discarded.
        LegacyTopElevation = LegacyBottomElevation = LegacyPermeability = null;
        Normalize();
    }

    /// <summary>
    /// Depths stay non-negative with the bottom at least 0.01 below the top; φ is clamped to 0–55
    /// and Delta to 0–45; an OCR below 1 is raised to 1.
    /// </summary>
    public void Normalize()
    {
        Name = string.IsNullOrWhiteSpace(Name) ? "Zemin" : Name.Trim();
        ColorHex = RetainingPalette.NormalizeHex(ColorHex);
        // The top depth is clamped first so that the bottom-depth floor is based on the corrected
        // top.
        TopDepth = Math.Max(0, TopDepth);
        BottomDepth = Math.Max(TopDepth + 0.01, BottomDepth);
        Gamma = Math.Max(0.01, Gamma);
        GammaSat = Math.Max(0.01, GammaSat);
        Phi = Math.Clamp(Phi, 0, 55);
        Cohesion = Math.Max(0, Cohesion);
        Cu = Math.Max(0, Cu);
        Ocr = Ocr < 1.0 ? 1.0 : Ocr;
        Es = Math.Max(0, Es);
        Mv = Math.Max(0, Mv);
        Delta = Math.Clamp(Delta, 0, 45);
    }
}
