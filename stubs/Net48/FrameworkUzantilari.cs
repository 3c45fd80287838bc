// Stand-in: .NET 8 static members that the code calls and net48 lacks, written as C# 14
// extension members on the framework types (called members only).
using System.Runtime.CompilerServices;
using System.Text;

namespace System;

public static class Net48Uzantilari
{
    extension(ArgumentNullException)
    {
        public static void ThrowIfNull(object? argument, [CallerArgumentExpression(nameof(argument))] string? paramName = null)
        {
            if (argument is null) throw new ArgumentNullException(paramName);
        }
    }

    extension(Environment)
    {
        /// <summary>Milliseconds since the system started, without the 32-bit wrap of TickCount.</summary>
        public static long TickCount64 => (long)(Diagnostics.Stopwatch.GetTimestamp() / (double)Diagnostics.Stopwatch.Frequency * 1000.0);
    }

    extension(double)
    {
        public static bool IsFinite(double d) => !double.IsNaN(d) && !double.IsInfinity(d);
    }

    extension(Math)
    {
        /// <summary>Inverse hyperbolic sine: ln(x + √(x² + 1)), odd in x.</summary>
        public static double Asinh(double x) => x < 0 ? -Math.Log(-x + Math.Sqrt(x * x + 1)) : Math.Log(x + Math.Sqrt(x * x + 1));

        /// <summary>Cube root, negative for a negative value.</summary>
        public static double Cbrt(double d) => d < 0 ? -Math.Pow(-d, 1.0 / 3.0) : Math.Pow(d, 1.0 / 3.0);
    }

    extension(Array)
    {
        /// <summary>Clears every element of the array.</summary>
        public static void Clear(Array array) => Array.Clear(array, 0, array.Length);
    }

    extension(string)
    {
        /// <summary>Formats the interpolated text with the given culture.</summary>
        public static string Create(IFormatProvider? provider, FormattableString text) => text.ToString(provider);
    }

    /// <summary>Appends the interpolated text formatted with the given culture.</summary>
    public static StringBuilder Append(this StringBuilder builder, IFormatProvider? provider, FormattableString text)
        => builder.Append(text.ToString(provider));

    /// <summary>Adds the items in order (the .NET 8 params form).</summary>
    public static void AddRange(this System.Windows.Forms.ComboBox.ObjectCollection items, params object[] values)
        => items.AddRange(values);

    extension(nint)
    {
        public static nint Zero => IntPtr.Zero;
    }

    /// <summary>ConditionalWeakTable.AddOrUpdate: adds the key or replaces its value.</summary>
    public static void AddOrUpdate<TKey, TValue>(this ConditionalWeakTable<TKey, TValue> table, TKey key, TValue value)
        where TKey : class where TValue : class
    {
        table.Remove(key);
        table.Add(key, value);
    }

    extension(Math)
    {
        /// <summary>Magnitude of x with the sign of y (a negative zero counts as negative).</summary>
        public static double CopySign(double x, double y)
        {
            double m = Math.Abs(x);
            return (y < 0 || (y == 0 && 1.0 / y < 0)) ? -m : m;
        }
    }

    /// <summary>Replaces every occurrence of oldValue, compared with the given comparison.</summary>
    public static string Replace(this string s, string oldValue, string? newValue, StringComparison comparisonType)
    {
        if (string.IsNullOrEmpty(oldValue)) throw new ArgumentException("oldValue is empty", nameof(oldValue));
        var sb = new StringBuilder();
        int i = 0;
        while (true)
        {
            int j = s.IndexOf(oldValue, i, comparisonType);
            if (j < 0) break;
            sb.Append(s, i, j - i).Append(newValue);
            i = j + oldValue.Length;
        }
        sb.Append(s, i, s.Length - i);
        return sb.ToString();
    }

    extension(System.Windows.Forms.FolderBrowserDialog dialog)
    {
        /// <summary>.NET Core 3+ option; the net48 dialog has no title of its own, so it is ignored.</summary>
        public bool UseDescriptionForTitle { get => false; set { } }
    }
}
