namespace ZeminIyilestirme.Ui.Sekmeler;

public sealed partial class ZeminProfiliSekmesi
{
    /// <summary>
    /// Fixed text of the soil tab by its key. The text table is in no file of this repository,
    /// so every key serves an empty string.
    /// </summary>
    private static string SabitMetin(string anahtar) => string.Empty;
}
