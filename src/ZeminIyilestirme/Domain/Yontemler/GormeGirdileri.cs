namespace ZeminIyilestirme.Domain.Yontemler;

/// <summary>
/// Default input texts of the method parameters. Their texts are in no file of this repository,
/// so every member serves an empty string.
/// </summary>
internal static class GormeGirdileri
{
    internal static class Schmertmann
    {
        internal static class CimentoStandartlari
        {
            internal static string Orta => string.Empty;
        }
    }
}
