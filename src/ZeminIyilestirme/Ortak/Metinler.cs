/*
 * The TasKolon note texts and a default text are get-only static properties, each returning
 * string.Empty when read, with no setter and no shared state.
 */
namespace ZeminIyilestirme.Ortak;

/// <summary>
/// Text table of the module. Its texts are in no file of this repository, so every member serves an empty string.
/// </summary>
internal static class Metinler
{
    /// <summary>
    /// Varsayilan returns the same empty value as every TasKolon_ member, so a note compared
    /// against it cannot be told apart from the others.
    /// </summary>
    internal static string Varsayilan => string.Empty;
    internal static string TasKolon_alt_kolonun => string.Empty;
    internal static string TasKolon_depth_note => string.Empty;
    internal static string TasKolon_hw_belirleyici => string.Empty;
    /// <summary>
    /// The four TasKolon_hw_k0_ entries also share one value, so text built from them is empty
    /// whichever one a caller picks.
    /// </summary>
    internal static string TasKolon_hw_k0_belirsiz => string.Empty;
    internal static string TasKolon_hw_k0_dusuk_phi => string.Empty;
    internal static string TasKolon_hw_k0_kullanilan => string.Empty;
    internal static string TasKolon_hw_k0_stand => string.Empty;
    internal static string TasKolon_hw_tau_fazla => string.Empty;
    internal static string TasKolon_hw_tau_gecerli => string.Empty;
    internal static string TasKolon_n_max_diyagram => string.Empty;
    internal static string TasKolon_n_max_tavan => string.Empty;
    internal static string TasKolon_not_not => string.Empty;
    internal static string TasKolon_priebe_n1_n => string.Empty;
    internal static string TasKolon_qhw_not_set => string.Empty;
    internal static string TasKolon_qizin_not => string.Empty;
    internal static string TasKolon_qult_not => string.Empty;
    internal static string TasKolon_sikisabilirik_kapali => string.Empty;
    internal static string TasKolon_with_kolon => string.Empty;
}
