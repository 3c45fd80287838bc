using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace GarbeRia;

// Text tables and kinds the workbench reads and no part declares. The texts are the program's own
// (product name, sheet name, messages) and are not in the repository: as with the other hidden
// tables each one serves an empty string.
internal static class SabitlerSismik
{
    public static string AppAdi => string.Empty;
    public static string UygulamaSurumu => string.Empty;
    public static string NumerikAlgoritma => string.Empty;
    public static string TabloAdi => string.Empty;
    public static string ZamanBirimi => string.Empty;
    public static string Mesaj_GrafikVerisiYok => string.Empty;
    public static string Mesaj_SifirLisanKanali => string.Empty;
    public static string Mesaj_MutlakDegerSifir => string.Empty;
    public static string Mesaj_BasvuruGecisiYok => string.Empty;
    public static string Mesaj_GecerliNormIvmesiYok => string.Empty;
}

internal static class ReportTexts
{
    public static readonly string[] HeaderTexts = Array.Empty<string>();
    public static readonly string[] FooterTexts = Array.Empty<string>();
}

/// <summary>How a scaled record set was built: plain scaling, NFGM or Monte Carlo combination.</summary>
internal enum CombinationType
{
    Standard,
    Nfgm,
    MonteCarlo
}

public partial class MainForm
{
    private static string ObjectToText(object item) => item?.ToString() ?? string.Empty;

    private bool IsKnownKey(string name) => HasSource(name);

    private void ClearSelectedItems()
    {
        selectedRecord = null;
        ClearAllCaches();
    }

    /// <summary>The project file's table sheet: one row per sample of the active result.</summary>
    private static class ProjeDosyasi
    {
        public static List<IReadOnlyList<string>> TabloSatirlari(ActiveSelection result, string threshold)
        {
            var rows = new List<IReadOnlyList<string>>();
            for (int i = 0; i < result.Samples.Count; i++)
            {
                string residual = i < result.Residuals.Count ? result.Residuals[i].ToString("0.000", CultureInfo.CurrentCulture) : string.Empty;
                rows.Add(new[]
                {
                    (i + 1).ToString(CultureInfo.CurrentCulture),
                    result.Samples[i].ToString("0.000", CultureInfo.CurrentCulture),
                    residual,
                    result.AverageValue.ToString("0.000", CultureInfo.CurrentCulture),
                    result.MaxValue.ToString("0.000", CultureInfo.CurrentCulture),
                    result.MinValue.ToString("0.000", CultureInfo.CurrentCulture),
                    threshold,
                    string.Empty,
                });
            }
            return rows;
        }
    }
}
