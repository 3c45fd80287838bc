namespace ZeminIyilestirme.Domain.Yontemler;

/// <summary>
/// Text table of the module. Its texts are in no file of this repository, so every member serves an empty string.
/// </summary>
internal static class R
{
    internal static string S => string.Empty;
    internal static string S0 => string.Empty;
    internal static string S2 => string.Empty;
    internal static string TbSptKirp => string.Empty;
}
