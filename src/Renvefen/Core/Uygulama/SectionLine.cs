using System;
using System.Text.Json;
using QuadeLin.Cizim;

namespace Renvefen.Core.Uygulama;

/// <summary>
/// Elle çizilebilir kesit doğrusu. Uç noktaları X/Y koordinatları olarak saklanır.
/// </summary>
public sealed class SectionLine
{
    public int Number { get; set; }
    public string Name { get; set; } = string.Empty;
    public Pt A { get; set; }
    public Pt B { get; set; }
    public string Note { get; set; } = string.Empty;

    public double Length => Math.Sqrt((B.X - A.X) * (B.X - A.X) + (B.Y - A.Y) * (B.Y - A.Y));

    /// <summary>Kuzeyden saat yönünde azimut, derece 0..360.</summary>
    public double AzimuthDeg {
        get {
            // The arguments are swapped (dx, dy) so 0 points to +Y (north) and +X gives 90.
            // Negative angles get 360 added, so west is 270.
            var deg = Math.Atan2(B.X - A.X, B.Y - A.Y) * 180d / Math.PI;
            return deg < 0d ? deg + 360d : deg;
        }
    }

    /// <summary>
    /// An empty name falls back to a label built from the number.
    /// </summary>
    public string Label => Name.Length > 0 ? Name : $"K{Number}-K{Number}'";
}
