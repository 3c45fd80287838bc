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
    string Tag);
