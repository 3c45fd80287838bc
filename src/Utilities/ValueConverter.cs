/*
 * Converts between grid or control values and numbers, and formats numbers for display. Parsing
 * and formatting use the current culture, with the invariant culture as a parsing fallback. NaN,
 * null, blank text and two StringTable marker texts all count as no value. FormatNumberOrDash
 * writes one of those markers, so its output parses back to null.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using App.Text;

namespace Utilities
{
    internal static class ValueConverter
    {
        /// <summary>
        /// Checks run in this order: null, double (NaN becomes null), decimal, then trimmed text
        /// parsed in the current culture and retried in the invariant culture with commas turned
        /// into dots. With en-US, "3,5" fails the first parse but gives 3.5 on the retry.
        /// </summary>
        public static double? ToNullableDouble(object? value)
        {
            if (value == null)
            {
                return null;
            }
            if (value is double d)
            {
                return double.IsNaN(d) ? null : d;
            }
            if (value is decimal m)
            {
                return (double)m;
            }
            string? text = Convert.ToString(value, CultureInfo.CurrentCulture)?.Trim();
            if (string.IsNullOrEmpty(text) || text == StringTable.CG() || text == StringTable.cn())
            {
                return null;
            }
            if (double.TryParse(text, NumberStyles.Float, CultureInfo.CurrentCulture, out double parsed))
            {
                return parsed;
            }
            if (double.TryParse(text.Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out double invariant))
            {
                return invariant;
            }
            return null;
        }

        /// <summary>
        /// Shows at most two decimals by default, so 3.14159 becomes "3.14" with the culture's
        /// separator; null and NaN give an empty string.
        /// </summary>
        public static string FormatNumber(double? value, string format = "0.##")
        {
            if (value.HasValue && !double.IsNaN(value.Value))
            {
                return value.Value.ToString(format, CultureInfo.CurrentCulture);
            }
            return string.Empty;
        }

        public static string FormatDouble(double value, string format = "0.##")
        {
            if (!double.IsNaN(value))
            {
                return value.ToString(format, CultureInfo.CurrentCulture);
            }
            return string.Empty;
        }

        public static string FormatNumberOrDash(double? value, string format = "0.##")
        {
            if (value.HasValue && !double.IsNaN(value.Value))
            {
                return value.Value.ToString(format, CultureInfo.CurrentCulture);
            }
            // This marker is one of the texts ToNullableDouble reads back as null.
            return StringTable.CG();
        }

        /// <summary>
        /// NaN and infinities give Minimum. Other values are rounded to the control's
        /// DecimalPlaces, using banker's rounding, and then clamped; with 1 decimal and a range of
        /// 0 to 10, 12.34 becomes 12.3 and then 10.
        /// </summary>
        public static decimal ClampToNumeric(NumericUpDown control, double value)
        {
            if (double.IsNaN(value) || double.IsInfinity(value))
            {
                return control.Minimum;
            }
            decimal rounded = (decimal)Math.Round(value, control.DecimalPlaces);
            return Math.Min(control.Maximum, Math.Max(control.Minimum, rounded));
        }

        /// <summary>
        /// Each line is passed through OrtakDil.Metin before the lines are joined.
        /// </summary>
        public static string JoinLines(IEnumerable<string> lines)
        {
            return string.Join(StringTable.BL(), lines.Select(s => QuadeLin.Ortak.OrtakDil.Metin(s)));
        }

        /// <summary>
        /// Hiding the label also clears its text, so a hidden label keeps no stale message.
        /// </summary>
        public static void SetLabelVisible(Label label, bool visible)
        {
            label.Visible = visible;
            label.Text = visible ? QuadeLin.Ortak.OrtakDil.C(StringTable.cO()) : string.Empty;
        }
    }
}
