namespace Renvefen.Core;

/// <summary>FHWA r = b'/b oranı ve zemin deseni.</summary>
public sealed class FhwaRDeseni
{
    /// <summary>Varsayılan = <see cref="RDeseniZemini.KumSiltliKum"/>.</summary>
    public RDeseniZemini Zemin { get; set; } = RDeseniZemini.KumSiltliKum;

    /// <summary>Hesaplanan r = b'/b; <c>NaN</c> = henüz hesaplanmadı.</summary>
    public double R { get; set; } = double.NaN;
}
