// net48 lacks these .NET 6+ members that Renvefen's code calls: string.Create(IFormatProvider, ...),
// StringBuilder.Append(IFormatProvider, ...) with interpolated text (Array.Fill is in stubs/Net48). They are given
// here as C# 14 extension members that format through FormattableString with the provider.
using System.Text;

namespace System;

public static class RenvefenNet48Uzantilari
{
    extension(string)
    {
        public static string Create(IFormatProvider? provider, FormattableString text) => text.ToString(provider);
    }

    public static StringBuilder Append(this StringBuilder sb, IFormatProvider? provider, FormattableString text) =>
        sb.Append(text.ToString(provider));
}
