namespace Iksa.Core.Services.ConcreteDesign;

/// <summary>Ankraj kapasite hesabının sonucu: ankraj satırları ve uyarılar.</summary>
public sealed class AnchorCapacityResult
{
    public AnchorCapacityInput Input { get; set; } = new();

    public List<AnchorCapacityRow> Rows { get; } = new();

    public List<string> Warnings { get; } = new();

    /// <summary>
    /// True only when at least one row exists and every row is satisfied.
    /// </summary>
    public bool AllSatisfied { get; set; }
}
