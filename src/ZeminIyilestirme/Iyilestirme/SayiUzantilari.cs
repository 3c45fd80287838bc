using QuadeLin.Ortak;

namespace ZeminIyilestirme.Iyilestirme;

/// <summary>Number formatting of the calculation notes.</summary>
public static class SayiUzantilari
{
    /// <summary>The value with up to three decimals in the active number culture.</summary>
    public static string ToSurum(this double deger) => deger.ToString("0.###", OrtakDil.Kultur);
}
