namespace Renvefen.Core;

/// <summary>FHWA r = b'/b oranı ve zemin deseni.</summary>
public sealed class FhwaRDeseni
{
    /// <summary>Varsayılan = <see cref="RDeseniZemini.KumSiltliKum"/>.</summary>
    public RDeseniZemini Zemin { get; set; } = RDeseniZemini.KumSiltliKum;

    /// <summary>Hesaplanan r = b'/b; <c>NaN</c> = henüz hesaplanmadı.</summary>
    public double R { get; set; } = double.NaN;

    /// <summary>The pattern takes part only with a computed r inside 0–1.</summary>
    public bool Etkin => double.IsFinite(R) && R > 0 && R <= 1;

    /// <summary>One line stating r and the soil it was chosen for.</summary>
    public string DurumMetni => Etkin
        ? string.Format(System.Globalization.CultureInfo.CurrentCulture, Diagnostics.Pick("r = b'/b = {0:0.00} ({1}). ", "r = b'/b = {0:0.00} ({1}). "), R, Zemin)
        : Diagnostics.Pick("r hesaplanmadı. ", "r not computed. ");
}
