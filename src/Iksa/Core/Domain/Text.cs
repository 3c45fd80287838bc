/*
 * Gives the shoring module's callers a static table of internal text members, each a read-only
 * property whose getter returns string.Empty. There is no state, no lookup and no language switch,
 * and every member gives the same value on each read. So any text a caller builds from these
 * members carries only the caller's own literals and numbers.
 */
namespace Iksa.Core.Domain;

/// <summary>
/// Text table of the shoring module whose texts are not in the repository: each member that the
/// callers use serves an empty string.
/// </summary>
internal static class Text
{
    /// <summary>
    /// Being internal, these members can be reached only from the same assembly. Each getter runs
    /// on every read and allocates nothing, since string.Empty is one shared instance.
    /// </summary>
    internal static string Agir => string.Empty;
    internal static string Ahsap => string.Empty;
    internal static string AriBeton => string.Empty;
    internal static string Asfalt => string.Empty;
    internal static string BelirtilmediT => string.Empty;
    internal static string BinaMetni => string.Empty;
    internal static string Celik => string.Empty;
    internal static string Diger => string.Empty;
    internal static string Dogalgaz => string.Empty;
    internal static string Elektrik => string.Empty;
    internal static string FiberOptik => string.Empty;
    internal static string Hafif => string.Empty;
    internal static string IsoleTemel => string.Empty;
    internal static string Kanalizasyon => string.Empty;
    internal static string KilSert => string.Empty;
    internal static string KumCakil => string.Empty;
    internal static string MahalleCadde => string.Empty;
    internal static string Orta => string.Empty;
    internal static string Parke => string.Empty;
    internal static string RaftTemel => string.Empty;
    internal static string RaporEk2ABina => string.Empty;
    internal static string RaporEk2AKayitlar => string.Empty;
    internal static string RaporEk2AKollar => string.Empty;
    internal static string RaporEk2ARapor => string.Empty;
    internal static string SeritTemel => string.Empty;
    internal static string SthStabilize => string.Empty;
    internal static string Su => string.Empty;
    internal static string Telekom => string.Empty;
    internal static string VarsayilanProjeAdi => string.Empty;
    internal static string YeniProje => string.Empty;
    internal static string YigmaKagir => string.Empty;
    internal static string YokAra => string.Empty;
}
