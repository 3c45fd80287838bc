/*
 * Provides parameterless static accessors that each return string.Empty. The class holds no fields
 * and needs no setup, so callers may use them in any order and from any thread and always get the
 * same empty, non-null string.
 */
namespace ma;

/// <summary>
/// Hidden text table. Its packed data is in no file of this repository, so every accessor
/// serves an empty string.
/// </summary>
internal static class ox
{
    /// <summary>
    /// Callers get string.Empty here, so string.IsNullOrEmpty is true and Length is 0. Code that
    /// splits, formats or compares the result must expect an empty value.
    /// </summary>
    internal static string Ih() => string.Empty;
    internal static string KN() => string.Empty;
    internal static string LA() => string.Empty;
    internal static string LB() => string.Empty;
    internal static string LC() => string.Empty;
    internal static string LD() => string.Empty;
    internal static string LE() => string.Empty;
    internal static string LF() => string.Empty;
    internal static string LG() => string.Empty;
    internal static string LH() => string.Empty;
    internal static string LI() => string.Empty;
    internal static string LJ() => string.Empty;
    internal static string LK() => string.Empty;
    internal static string LL() => string.Empty;
    internal static string LM() => string.Empty;
    internal static string LN() => string.Empty;
    internal static string LO() => string.Empty;
    /// <summary>
    /// La through Lo differ from LA through LO only in case. C# names are case-sensitive, so each
    /// of these 30 is its own method.
    /// </summary>
    internal static string La() => string.Empty;
    internal static string Lb() => string.Empty;
    internal static string Lc() => string.Empty;
    internal static string Ld() => string.Empty;
    internal static string Le() => string.Empty;
    internal static string Lf() => string.Empty;
    internal static string Lg() => string.Empty;
    internal static string Lh() => string.Empty;
    internal static string Li() => string.Empty;
    internal static string Lj() => string.Empty;
    internal static string Lk() => string.Empty;
    internal static string Ll() => string.Empty;
    internal static string Lm() => string.Empty;
    internal static string Ln() => string.Empty;
    internal static string Lo() => string.Empty;
    /// <summary>
    /// ox.MJ, ox.dT and ox.KN share their names with accessors of qa.qg, which read an array slot
    /// instead. The value a caller gets depends on which class it names.
    /// </summary>
    internal static string MJ() => string.Empty;
    internal static string dT() => string.Empty;
    internal static string kH() => string.Empty;
    internal static string kI() => string.Empty;
    internal static string kY() => string.Empty;
    internal static string kZ() => string.Empty;
    internal static string kg() => string.Empty;
    internal static string kh() => string.Empty;
    internal static string ki() => string.Empty;
    internal static string kx() => string.Empty;
    internal static string ky() => string.Empty;
    internal static string kz() => string.Empty;
}
