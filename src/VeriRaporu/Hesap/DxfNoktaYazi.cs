/*
 * Result types that gather what is read from a DXF drawing: layered points and texts, line
 * segments, areas, warnings, the unit code and bounding extents.
 */
using System.Collections.Generic;

namespace VeriRaporu.Hesap;

public sealed record DxfNokta(string Katman, string Tur, double X, double Y, string Ad);
public sealed record DxfYazi(string Katman, double X, double Y, string Metin);
public sealed class DxfVaziyetSonucu
{
    public List<DxfAlan> Alanlar { get; } = new();
    public List<string> Uyarilar { get; } = new();
    public int InsUnits { get; set; }
    /// <summary>
    /// Gives the length of one drawing unit in metres. For example, code 4 gives 0.001, so 2500
    /// units become 2.5 m. Any unlisted code, including 0, gives null.
    /// </summary>
    public double? MetreCarpani => InsUnits switch { 1 => 0.0254, 2 => 0.3048, 4 => 0.001, 5 => 0.01, 6 => 1.0, 7 => 1000.0, _ => null };
    /// <summary>
    /// The bounds start inverted, so MinX stays above MaxX until a coordinate is recorded.
    /// </summary>
    public double MinX { get; set; } = double.PositiveInfinity; public double MaxX { get; set; } = double.NegativeInfinity;
    public double MinY { get; set; } = double.PositiveInfinity; public double MaxY { get; set; } = double.NegativeInfinity;
    public List<((double X, double Y) A, (double X, double Y) B)> Cizgiler { get; } = new();
    public List<DxfNokta> Noktalar { get; } = new();
    public List<DxfYazi> Yazilar { get; } = new();
}
