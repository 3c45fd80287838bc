/*
 * Shipment is an immutable record of one item's identifiers, dimensions, optional discount and
 * status, and its Get methods return each positional value unchanged.
 */
namespace Dialogs;
/// <summary>
/// Equality compares all ten fields, including Discount, which may be null.
/// </summary>
sealed record class Shipment(
    string Sku,
    string Label,
    string Region,
    double Weight,
    double Width,
    double Height,
    double? Discount,
    ResultStatus Kind,
    string Note,
    string Tag)
{
    public string GetSku() => Sku;
    public string GetLabel() => Label;
    public string GetRegion() => Region;
    public double GetWeight() => Weight;
    public double GetWidth() => Width;
    public double GetHeight() => Height;
    /// <summary>
    /// Passes null through unchanged when the shipment has no discount.
    /// </summary>
    public double? GetDiscount() => Discount;
    public ResultStatus GetKind() => Kind;
    public string GetNote() => Note;
    public string GetTag() => Tag;
}
