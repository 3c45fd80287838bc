namespace Dialogs;
/// <summary>
/// Value-equal records; Rate may be null; Reference and Memo default empty.
/// </summary>
sealed record class Transaction(
    string Code,
    string Label,
    string Unit,
    string Currency,
    double Amount,
    double? Rate,
    string Note,
    string Reference = "",
    string Memo = "");
