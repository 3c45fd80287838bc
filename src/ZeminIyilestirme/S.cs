namespace ZeminIyilestirme;

/// <summary>
/// Texts of the plan reader and the result stamp. Messages are in no file of this repository, so
/// they serve an empty string; the DXF format's own tokens (section, header variable, group codes,
/// binary signature) take the values that the DXF format fixes.
/// </summary>
internal static class S
{
    internal static string DamgaFarkCikmadi => string.Empty;
    internal static string DxfABoluKesGsat => "SECTION";
    internal static string DxfAtlananOge => string.Empty;
    internal static string DxfBinaryBasligi => "AutoCAD Binary DXF";
    internal static string DxfCizimBulunamadi => string.Empty;
    internal static string DxfDosyaYok => string.Empty;
    internal static string DxfKodBitisX => "11";
    internal static string DxfKodBitisY => "21";
    internal static string DxfOkunamadi => string.Empty;
    internal static string DxfOkundu => string.Empty;
    internal static string DxfTabloGrupK => "$INSUNITS";
    internal static string DxfUclerOkundu => string.Empty;
    internal static string DxfUfleksHataliGiris => string.Empty;
    internal static string KbAyak => string.Empty;
    internal static string KbInc => string.Empty;
    internal static string KbMetre => string.Empty;
    internal static string KbMilimetre => string.Empty;
    internal static string KbSantimetre => string.Empty;
}
