namespace ZeminIyilestirme.Ui;

/// <summary>Number formats of the module window's summaries.</summary>
public static class ZiSayi
{
    /// <summary>Up to two decimals.</summary>
    public const string Ondalik = "0.##";
}
