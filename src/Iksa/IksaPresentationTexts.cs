/*
 * Collects the shoring module's display texts in one internal static class of read-only,
 * expression-bodied properties, each of which returns string.Empty whenever it is read.
 */
namespace Iksa;

/// <summary>
/// Text table of the shoring module whose texts are not in the repository: each member that the
/// callers use serves an empty string.
/// </summary>
internal static class IksaPresentationTexts
{
    /// <summary>
    /// The members are properties, not const fields, so they cannot appear where C# demands a
    /// compile-time constant, such as an attribute argument, a switch case label or a default
    /// parameter value.
    /// </summary>
    internal static string AagrvSkpA => string.Empty;
    internal static string AetGr => string.Empty;
    internal static string AgrvSkpAa => string.Empty;
    internal static string AhH => string.Empty;
    internal static string AkFjklg => string.Empty;
    internal static string AkKaAcklza => string.Empty;
    internal static string AkKaAuc => string.Empty;
    internal static string AltakTphn => string.Empty;
    internal static string Ankaj => string.Empty;
    internal static string AnknHsplyK => string.Empty;
    internal static string AnkrajAraligi => string.Empty;
    internal static string AnkrajDerinligi => string.Empty;
    internal static string AufisFasnDgmHyh => string.Empty;
    internal static string Destek => string.Empty;
    internal static string DestekAraligi => string.Empty;
    internal static string DestekDerinligi => string.Empty;
    internal static string Dgynbrm => string.Empty;
    internal static string DogalBirimHacimAgirlik => string.Empty;
    internal static string Donato => string.Empty;
    internal static string DpmuJsSywSdseHskGrSds => string.Empty;
    internal static string DrenajliDayanim => string.Empty;
    internal static string DrenajsizKaymaDayanimi => string.Empty;
    internal static string Ek => string.Empty;
    internal static string Ekl => string.Empty;
    internal static string EklDtm => string.Empty;
    internal static string GlbalAydaklLmTk => string.Empty;
    internal static string GlobalAyarlar => string.Empty;
    internal static string HsabAg => string.Empty;
    internal static string KatmanKalinligi => string.Empty;
    internal static string KatmanNumarasi => string.Empty;
    internal static string Kazi => string.Empty;
    internal static string KesitUzunlugu => string.Empty;
    internal static string KisaGomme => string.Empty;
    internal static string KzkksmTks => string.Empty;
    internal static string LSnf => string.Empty;
    internal static string Model => string.Empty;
    internal static string ModulOrani => string.Empty;
    internal static string PnlvGnH => string.Empty;
    internal static string PnlvgnPndlngnbLn => string.Empty;
    internal static string PnlvgnTmdzknytklaKsn => string.Empty;
    internal static string SerbestBoy => string.Empty;
    internal static string SeritGenislik => string.Empty;
    internal static string ToplamKalinlik => string.Empty;
    internal static string UzunKokBoyu => string.Empty;
    internal static string YaptKtphn => string.Empty;
    internal static string YuksekModul => string.Empty;
    internal static string Zemin => string.Empty;
    /// <summary>
    /// The class has no fields, constructor or methods; being internal and static, it is visible
    /// only inside this assembly and is used by class name without any instance.
    /// </summary>
    internal static string ZeminKutuphanesi => string.Empty;
}
