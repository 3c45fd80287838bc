namespace Renvefen.Core;

/// <summary>
/// DXF dosyasındaki bir layer bilgisi.
/// </summary>
public sealed class DxfLayer
{
    public string Name { get; }
    public int Colour { get; }

    /// <summary>
    /// Immutable; name and colour are set only here.
    /// </summary>
    public DxfLayer(string name, int colour)
    {
        Name   = name;
        Colour = colour;
    }
}
