/*
 * Describes one surcharge load behind the wall and its position. Normalize converts the legacy
 * relative elevation into a depth below the wall top, clamps values to non-negative, and keeps a
 * width only for strip loads.
 */
using System.Text.Json.Serialization;

namespace BrireVio.RetainingStructures;

public sealed class RetainingSurcharge
{
    public string Name { get; set; } = "Sürşarj";
    public RetainingLoadType Type { get; set; }
    public double Value { get; set; } = 1.0;
    public double Width { get; set; } = 2.0;

    public double Distance { get; set; }
    public double DepthFromWallTop { get; set; }

    /// <summary>
    /// Genişliğin anlamlı olduğu yük türü (şerit yük).
    /// </summary>
    public static bool GenislikAnlamliMi(RetainingLoadType type) => type == RetainingLoadType.Strip;

    [JsonIgnore]
    public bool GenislikAnlamli => GenislikAnlamliMi(Type);

    [JsonPropertyName("RelativeElevation"), JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
    public double? LegacyRelativeElevation { get; set; }

    public RetainingSurcharge Clone() => (RetainingSurcharge)MemberwiseClone();

    public void Normalize()
    {
        // A legacy relative elevation of −1.5 becomes a depth of 1.5, and a positive elevation
        // becomes 0.
        if (LegacyRelativeElevation.HasValue) DepthFromWallTop = Math.Max(0, -LegacyRelativeElevation.Value);
        LegacyRelativeElevation = null;
        Value = Math.Max(0, Value);
        Distance = Math.Max(0, Distance);
        // Non-strip loads have their width forced to 0, while strip loads keep a width of at least
        // 0.01.
        Width = GenislikAnlamli ? Math.Max(0.01, Width) : 0;
        DepthFromWallTop = Math.Max(0, DepthFromWallTop);
    }
}
