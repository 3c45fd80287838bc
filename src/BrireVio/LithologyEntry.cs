/*
 * Immutable record describing one catalog lithology, with a combined display label.
 */
namespace BrireVio;

public sealed record LithologyEntry(
    string Id,
    string Code,
    string Name,
    string ColorName,
    string Group,
    string HatchFileName)
{
    /// <summary>
    /// Two spaces separate name and code, e.g. "Kum  [k]".
    /// </summary>
    public string DisplayName => string.IsNullOrWhiteSpace(Code) ? Name : $"{Name}  [{Code}]";

    public override string ToString()
    {
        return DisplayName;
    }
}
