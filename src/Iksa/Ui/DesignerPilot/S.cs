namespace Iksa.Ui.DesignerPilot;

/// <summary>
/// Labels of the overall-stability preview in the active language. The texts are not in the
/// repository; every accessor serves an empty string.
/// </summary>
internal sealed class S
{
    /// <summary>Table of the active language.</summary>
    internal static S Active { get; } = new();

    internal string hB() => string.Empty;
    internal string kD() => string.Empty;
    internal string l() => string.Empty;
    internal string xT() => string.Empty;
    internal string xU() => string.Empty;
    internal string xV() => string.Empty;
    internal string xs() => string.Empty;
    internal string xt() => string.Empty;
    internal string xu() => string.Empty;
}
