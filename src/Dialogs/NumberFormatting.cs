/*
 * Formats doubles as culture-aware display text and handles marker tokens inside strings.
 * FormatNumber chooses a format from magnitude bands and derives the number of decimals from
 * significantDigits. FormatChangePercent and FormatRatio compare a value with a baseline and treat
 * near-equal pairs as unchanged, using the relative Tolerance; the percent path then reuses
 * FormatWithUnit. Translate looks words up in a fixed ordinal table. ReplaceTokens,
 * ReplaceUnderscores and SplitTokens share compiled regexes built once from resource patterns, and
 * SplitTokens flags each returned piece true when it came from a token match.
 */
using Resources = GarbeRia.Resources;
#nullable disable
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;

namespace Dialogs;

internal static class NumberFormatting
{
    /// <summary>
    /// Relative tolerance: two values count as equal when their difference is at most this times
    /// the larger of their magnitudes.
    /// </summary>
    public const double Tolerance = 1e-09;

    public static string FormatNumber(double value, CultureInfo culture, int significantDigits = 4)
    {
        // NaN and either infinity all map to the same resource text.
        if (!double.IsFinite(value)) return Resources.Messages.Es();

        double abs = Math.Abs(value);
        if (abs < 1e-12) return Resources.Messages.eX();
        if (abs < 1e-06 || abs >= 1e+07) return value.ToString(Resources.Messages.ex(), culture);
        if (abs >= 10000) return value.ToString(Resources.Messages.eX(), culture);
        if (abs >= 1000) return value.ToString(Resources.Messages.cf(), culture);

        // Magnitude is the decimal exponent, and decimals fill the remaining significant digits
        // with a cap. For 12.34 with 4 digits, magnitude 1 gives min(4-1-1, 3) = 2 decimals. For
        // 0.0345, magnitude -2 gives min(4-2+2, 8) = 4 decimals.
        int magnitude = (int)Math.Floor(Math.Log10(abs));
        int decimals = abs >= 0.1
            ? Math.Min(significantDigits - 1 - magnitude, 3)
            : Math.Min(significantDigits - 2 - magnitude, 8);
        // The count can go negative when few digits are requested: 500 with 2 digits gives 2-1-2 =
        // -1, which is clamped to 0.
        if (decimals < 0) decimals = 0;

        string text = value.ToString(decimals == 0 ? Resources.Messages.eX() : Resources.Messages.ew() + new string('#', decimals), culture);
        return text == Resources.Messages.eY() ? Resources.Messages.eX() : text;
    }

    public static string FormatWithUnit(double value, CultureInfo culture)
    {
        if (!double.IsFinite(value)) return Resources.Messages.Es();
        if (Math.Abs(value) < 0.005) return Resources.Messages.ey();
        return value.ToString(Resources.Messages.cI(), culture) + Resources.Messages.eZ();
    }

    public static string FormatChangePercent(double baseline, double value, CultureInfo culture)
    {
        if (!double.IsFinite(baseline) || !double.IsFinite(value) || Math.Abs(baseline) < 1e-12) return Resources.Messages.Es();
        // Example: baseline 100 and value 100.00000005 differ by 5e-8, which is within 1e-9 * 100,
        // so the pair is shown as unchanged.
        if (Math.Abs(value - baseline) <= Tolerance * Math.Max(Math.Abs(baseline), Math.Abs(value))) return Resources.Messages.ey();
        // Baseline 200 and value 250 give (1.25 - 1) * 100 = 25 before formatting.
        return FormatWithUnit((value / baseline - 1.0) * 100.0, culture);
    }

    public static string FormatRatio(double baseline, double value, CultureInfo culture)
    {
        if (!double.IsFinite(baseline) || !double.IsFinite(value) || Math.Abs(baseline) < 1e-12) return Resources.Messages.Es();
        if (Math.Abs(value - baseline) <= Tolerance * Math.Max(Math.Abs(baseline), Math.Abs(value))) return Resources.Messages.ez();
        return (value / baseline).ToString(Resources.Messages.es(), culture);
    }

    public static string Translate(string text)
    {
        // Keys are matched ordinally, and text without an entry is returned unchanged.
        return Translations.TryGetValue(text, out var translated) ? translated : text;
    }

    public static string ReplaceTokens(string text)
    {
        // The plain ordinal check skips the regex when the marker is absent.
        if (!text.Contains(Resources.Messages.FA(), StringComparison.Ordinal)) return text;
        return TokenPattern.Replace(text, Resources.Messages.Fa());
    }

    public static string ReplaceUnderscores(string text)
    {
        if (!text.Contains('_')) return text;
        return UnderscorePattern.Replace(text, Resources.Messages.FB());
    }

    public static List<(string, bool)> SplitTokens(string text)
    {
        var parts = new List<(string, bool)>();
        // Null or marker-free text yields a single non-token part, and null becomes an empty
        // string.
        if (string.IsNullOrEmpty(text) || !text.Contains(Resources.Messages.FA(), StringComparison.Ordinal))
        {
            parts.Add((text ?? string.Empty, false));
            return parts;
        }

        int position = 0;
        foreach (Match match in TokenPattern.Matches(text))
        {
            // Text between the previous match and this one is kept as a non-token part, and the
            // match's first group becomes a token part.
            if (match.Index > position)
            {
                parts.Add((text.Substring(position, match.Index - position), false));
            }
            parts.Add((match.Groups[1].Value, true));
            position = match.Index + match.Length;
        }

        // Text after the last match is kept as a final non-token part.
        if (position < text.Length)
        {
            parts.Add((text.Substring(position), false));
        }
        return parts;
    }

    private static readonly Dictionary<string, string> Translations = new Dictionary<string, string>(StringComparer.Ordinal)
    {
        [Resources.Messages.Fb()] = Resources.Messages.FC(),
        [Resources.Messages.Fc()] = Resources.Messages.FD(),
        [Resources.Messages.Fd()] = Resources.Messages.FE(),
        [Resources.Messages.Fe()] = Resources.Messages.FF(),
        [Resources.Messages.Ff()] = Resources.Messages.FG(),
        [Resources.Messages.Fg()] = Resources.Messages.FH(),
    };

    private static readonly Regex TokenPattern = new Regex(Resources.Messages.Fh(), RegexOptions.Compiled);

    private static readonly Regex UnderscorePattern = new Regex(Resources.Messages.FI(), RegexOptions.Compiled);
}
