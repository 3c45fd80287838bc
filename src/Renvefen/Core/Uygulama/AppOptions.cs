/*
 * Holds process-wide application settings: the interface language and whether research-only
 * limit-equilibrium methods are shown. Both are resolved lazily and cached in static fields.
 * ContourSlot and ContourElevationResult are plain data holders for contour elevations.
 */
using System;
using System.IO;
using QuadeLin.Ortak;

namespace Renvefen.Core.Uygulama;

public static class AppOptions
{
    private static AppLanguage? dil;
    private static bool? arastirmaYontemleri;

    private static string DilDosyasi => Path.Combine(AppContext.BaseDirectory, "language.txt");

    public static AppLanguage Language
    {
        get
        {
            // A value set earlier, by the setter or a previous read, is returned without touching
            // the disk.
            if (dil is { } mevcut)
                return mevcut;

            AppLanguage secilen;
            // When the shared settings file exists it decides. Otherwise, a language.txt
            // containing en selects English, and any read error leaves Turkish.
            if (File.Exists(OrtakDil.AyarDosyasi))
            {
                secilen = OrtakDil.IngilizceMi ? AppLanguage.English : AppLanguage.Turkish;
            }
            else
            {
                secilen = AppLanguage.Turkish;
                try
                {
                    if (File.Exists(DilDosyasi)
                        && File.ReadAllText(DilDosyasi).Trim().Equals("en", StringComparison.OrdinalIgnoreCase))
                        secilen = AppLanguage.English;
                }
                catch
                {
                }
            }
            // Going through the setter also pushes the choice to Diagnostics and the shared
            // module, so the first read synchronizes all three.
            Language = secilen;
            return secilen;
        }
        set
        {
            dil = value;
            Diagnostics.Language = value == AppLanguage.English ? EngineLanguage.English : EngineLanguage.Turkish;
            OrtakDil.ModulDiliAyarla(value == AppLanguage.English, true);
        }
    }

    public static bool ShowResearchMethods
    {
        get
        {
            if (arastirmaYontemleri is { } mevcut)
                return mevcut;

            bool goster = false;
            // Either RESEARCH_METHODS=1 or a research.flag file beside the executable turns the
            // methods on; errors leave them hidden.
            try
            {
                if (Environment.GetEnvironmentVariable("RESEARCH_METHODS") == "1")
                    goster = true;
                else if (File.Exists(Path.Combine(AppContext.BaseDirectory, "research.flag")))
                    goster = true;
            }
            catch
            {
            }
            arastirmaYontemleri = goster;
            return goster;
        }
        // Setting a value overrides the environment and file checks for the rest of the process.
        set => arastirmaYontemleri = value;
    }

    public static bool IsResearchOnly(LimitEquilibriumMethod method) =>
        method == LimitEquilibriumMethod.Fellenius || method == LimitEquilibriumMethod.JanbuSimplified;

    public static bool IsVisible(LimitEquilibriumMethod method) =>
        ShowResearchMethods || !IsResearchOnly(method);

    /// <summary>
    /// Mirrors IsResearchOnly for solver choices: Fellenius and simplified Janbu are hidden unless
    /// research methods are shown.
    /// </summary>
    public static bool IsVisible(SolverChoice choice) =>
        ShowResearchMethods || !(choice == SolverChoice.Fellenius || choice == SolverChoice.JanbuSimplified);
}

public sealed class ContourSlot
{
    public string Key { get; init; } = string.Empty;
    public double? ManualElevation { get; init; }

    public ContourSlot()
    {
    }

    public ContourSlot(string key, double? manualElevation = null)
    {
        Key = key;
        ManualElevation = manualElevation;
    }
}

public sealed class ContourElevationResult
{
    public double?[] Elevations { get; init; } = Array.Empty<double?>();
    public Dictionary<string, double> ByKey { get; init; } = new Dictionary<string, double>();
    public List<string> Warnings { get; init; } = new List<string>();
    public int DerivedCount { get; init; }
}
