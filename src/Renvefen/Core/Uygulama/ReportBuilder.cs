/*
 * Yields each method row that has a key, is not Info and has a non-NaN safety factor, then the
 * selected method, even if it was already yielded.
 */
namespace Renvefen.Core.Uygulama;

public static partial class ReportBuilder
{
    private static IEnumerable<LimitEquilibriumMethod> OrderedMethods(ReportContent report)
    {
        foreach (var row in report.Methods)
        {
            if (row.Key is { } m && !row.Info && !double.IsNaN(row.FactorOfSafety))
                yield return m;
        }
        if (report.SelectedMethod is { } chosen)
            yield return chosen;
    }
}
