namespace ZeminIyilestirme;

/// <summary>
/// Language state and interface texts of the module. The texts are in no file of this
/// repository, so each serves an empty string; the language flag follows the shared language layer.
/// </summary>
internal static partial class Dil
{
    /// <summary>Turkish is the active interface language.</summary>
    internal static bool Tr => QuadeLin.Ortak.OrtakDil.TurkceSeciliMi;
}
