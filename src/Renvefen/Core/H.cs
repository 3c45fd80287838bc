/*
 * Holds a set of internal static string properties, each expression-bodied to return string.Empty,
 * with no fields or other state.
 */
namespace Renvefen.Core;

/// <summary>
/// Hidden text class. Its texts are in no file of this repository, so every member serves an
/// empty string.
/// </summary>
internal static class H
{
    /// <summary>
    /// Every property from here down has the same body, so each read gives the same result no
    /// matter which name is used or in what order the properties are read.
    /// </summary>
    internal static string Action1Abv4Xsm0gm => string.Empty;
    internal static string Action21650XshSehir => string.Empty;
    internal static string Action414X150x8e7XsimXstXen => string.Empty;
    internal static string BuX30 => string.Empty;
    internal static string BuX30X333 => string.Empty;
    internal static string Global2179X30 => string.Empty;
    internal static string Global2179X30X333 => string.Empty;
    internal static string Kat1S2s0Cu3 => string.Empty;
    internal static string Kgm15x35x0m => string.Empty;
    internal static string Kgm15x35x0mGk1 => string.Empty;
    internal static string Llp3X20ddh => string.Empty;
    internal static string Llpb7haKgzX36e7Bu1 => string.Empty;
    internal static string LlpKgzX36e7Bu1 => string.Empty;
    internal static string LlpTabanla => string.Empty;
    internal static string LlpTabanla46X275Mde4 => string.Empty;
    internal static string Range1X => string.Empty;
    internal static string Sonuc1T1 => string.Empty;
    internal static string Sonuc1TTr1 => string.Empty;
    internal static string Style1S2s0Cu3 => string.Empty;
    internal static string Taban1Ce2Gk2Fr => string.Empty;
    internal static string Ust11Gk2G1Ost8 => string.Empty;
    internal static string Ust12Gk2G1Ost0 => string.Empty;
    internal static string Ust13Gk2G1O2c53 => string.Empty;
    internal static string Ust14Gk2G1O81Ode => string.Empty;
    internal static string Ust15Gk2G1O81O0c => string.Empty;
    internal static string Ust16Gk2G1Ost1 => string.Empty;
    internal static string Ust17Gk2G1c19c1a => string.Empty;
    internal static string Ust1Gk2G1O2c10 => string.Empty;
    internal static string Ust1x3e240 => string.Empty;
    internal static string Ust2Gk0X400b33aXsizShe0b => string.Empty;
    internal static string Ust2Msk12x32x724e => string.Empty;
    internal static string UstkGkG2O2c52Ge => string.Empty;
    internal static string Ustkk722Gsk5d1Ost8 => string.Empty;
    internal static string Ustkk723Gsk5d1O2c53 => string.Empty;
    internal static string Ustkk724Gsk5d1Ost0 => string.Empty;
    internal static string Ustkk725Gsk5d1O81Ode => string.Empty;
    internal static string Ustkk726Gsk5d1O81O0c => string.Empty;
    internal static string Ustkk727Gsk5d1Ost1 => string.Empty;
    internal static string Ustkk728Gsk5d1c19c1a => string.Empty;
    /// <summary>
    /// Adding another entry only needs the same one-line pattern; no other member here has to
    /// change.
    /// </summary>
    internal static string X25 => string.Empty;
}
