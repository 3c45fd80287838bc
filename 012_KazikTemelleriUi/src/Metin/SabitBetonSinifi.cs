namespace KazikTemelleri.Ui;

/// <summary>
/// Hidden text table of the pile module: its texts do not ship with the code (see the
/// hidden-text note), so every accessor serves an empty string.
/// </summary>
internal static class SabitBetonSinifi
{
    public static string Xa(params object?[] degerler) => "";
}
