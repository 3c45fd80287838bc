/*
 * Holds one immutable transaction as a positional record, with getter methods that return each
 * stored value unchanged.
 */
namespace Dialogs;
sealed record class Transaction(
    string Code,
    string Label,
    string Unit,
    string Currency,
    double Amount,
    double? Rate,
    string Note,
    string Reference = "",
    string Memo = "")
{
    public string GetCode() => Code;
    public string GetLabel() => Label;
    public string GetUnit() => Unit;
    public string GetCurrency() => Currency;
    public double GetAmount() => Amount;
    /// <summary>
    /// Rate may be null, and GetRate passes that null through to callers.
    /// </summary>
    public double? GetRate() => Rate;
    public string GetNote() => Note;
    public string GetReference() => Reference;
    public string GetMemo() => Memo;
}
