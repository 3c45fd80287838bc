/*
 * Exposes static accessors that take no arguments and keep no state. Each body is a single
 * expression that returns string.Empty, so calls may come in any order and any number of times
 * with the same result.
 */
namespace GeoShared;

/// <summary>
/// Hidden text table of the session client (server address, routes, JSON field names). Its packed
/// data is in no file of this repository, so every slot serves an empty string.
/// </summary>
internal static class GeoRuntimeKey
{
    internal static string BA() => string.Empty;
    /// <summary>
    /// C# names are case-sensitive, so BA and Ba, D and d, and E and e are separate members.
    /// Renaming one of them to change only its case makes it collide with its partner, and the code
    /// no longer compiles.
    /// </summary>
    internal static string Ba() => string.Empty;
    internal static string D() => string.Empty;
    internal static string E() => string.Empty;
    internal static string F() => string.Empty;
    internal static string aM() => string.Empty;
    internal static string aN() => string.Empty;
    internal static string aO() => string.Empty;
    internal static string aP() => string.Empty;
    internal static string aQ() => string.Empty;
    internal static string aR() => string.Empty;
    internal static string aS() => string.Empty;
    internal static string aT() => string.Empty;
    internal static string aU() => string.Empty;
    internal static string aV() => string.Empty;
    internal static string aW() => string.Empty;
    internal static string aX() => string.Empty;
    internal static string aY() => string.Empty;
    internal static string aZ() => string.Empty;
    internal static string al() => string.Empty;
    internal static string am() => string.Empty;
    internal static string an() => string.Empty;
    internal static string ao() => string.Empty;
    internal static string ap() => string.Empty;
    internal static string aq() => string.Empty;
    internal static string ar() => string.Empty;
    internal static string at() => string.Empty;
    internal static string au() => string.Empty;
    internal static string av() => string.Empty;
    internal static string aw() => string.Empty;
    internal static string ax() => string.Empty;
    internal static string ay() => string.Empty;
    internal static string az() => string.Empty;
    internal static string d() => string.Empty;
    internal static string e() => string.Empty;
    internal static string m() => string.Empty;
    internal static string q() => string.Empty;
    internal static string @as() => string.Empty;
}
