namespace ZeminIyilestirme.Domain;

/// <summary>
/// Text table of the module. Its texts are in no file of this repository, so every member serves an empty string.
/// </summary>
internal static class Sz
{
    internal static string Fmt(string kalip, params object[] degerler) => QuadeLin.Ortak.OrtakDil.K(kalip, degerler);
    internal static string KunyeEgimVarsayilan => string.Empty;
    internal static string KunyeTemelVarsayilan => string.Empty;
    internal static string VsNotAsimptot => string.Empty;
    internal static string VsNotGosterilemez => string.Empty;
    internal static string VsNotHedefKatsayi => string.Empty;
    internal static string VsNotKilKil => string.Empty;
    internal static string VsNotKuru => string.Empty;
    internal static string VsNotPgaKaynak => string.Empty;
    internal static string VsNotSinir => string.Empty;
    internal static string VsNotSuUstu => string.Empty;
    internal static string VsNotYontem => string.Empty;
    internal static string VsYerlesimYok => string.Empty;
}
