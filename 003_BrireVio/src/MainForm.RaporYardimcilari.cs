using System.Globalization;

namespace BrireVio;

/// <summary>Rapor metinlerinin ortak sayı biçimi (issue 16'nın rapor yardımcıları).</summary>
public partial class MainForm : Form
{
    /// <summary>
    /// Rapor sayısı: en çok üç ondalık, virgül ayırıcı, binlik grubu yok (2.5 → "2,5"),
    /// ReportSetupForm.FormatDecimal ile aynı biçim.
    /// </summary>
    internal static string FormatReportDecimal(decimal value) =>
        value.ToString("0.###", CultureInfo.GetCultureInfo("tr-TR"));

    internal static string FormatReportDecimal(double value) =>
        double.IsNaN(value) || double.IsInfinity(value) ? "—" : FormatReportDecimal((decimal)Math.Round(value, 6));
}
