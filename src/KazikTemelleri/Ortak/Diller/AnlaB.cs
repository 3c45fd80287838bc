/*
 * Groups parameterless accessors that each return an empty string, with no side effects.
 */
namespace KazikTemelleri.Ortak.Diller;

/// <summary>
/// Hidden text table of the pile module: its packed texts are in no file of this
/// repository, so every accessor serves an empty string.
/// </summary>
internal static class AnlaB
{
    /// <summary>
    /// Pairs such as NF and Nf differ only in letter case; C# treats them as separate members, so a
    /// caller must match the case exactly even though every accessor here returns the same empty
    /// string. Because they are methods rather than properties, each call site needs parentheses,
    /// and changing any one of them to a property would break those callers. The result of each
    /// call can be compared directly with string.Empty.
    /// </summary>
    public static string LF() => "";
    public static string Ne() => "";
    public static string NF() => "";
    public static string Nf() => "";
    public static string NG() => "";
    public static string Ng() => "";
    public static string NH() => "";
    public static string Nh() => "";
    public static string NI() => "";
    public static string Ni() => "";
    public static string NJ() => "";
    public static string Nj() => "";
    public static string NK() => "";
    public static string Nk() => "";
    public static string NL() => "";
    public static string Nl() => "";
    public static string NM() => "";
    public static string Nm() => "";
    public static string NN() => "";
    public static string Nn() => "";
    public static string NO() => "";
    public static string No() => "";
    public static string NP() => "";
    public static string Np() => "";
    public static string NQ() => "";
    public static string Nq() => "";
    public static string NR() => "";
    public static string Nr() => "";
    public static string NS() => "";
    public static string Ns() => "";
    public static string NT() => "";
    public static string Nt() => "";
    public static string NU() => "";
    public static string Nu() => "";
    public static string NV() => "";
    public static string Nv() => "";
    public static string NW() => "";
    public static string Nw() => "";
    public static string NX() => "";
    public static string Nx() => "";
    public static string NY() => "";
    public static string Ny() => "";
}
