// Stand-in: .NET 8 static members that the code calls and net48 lacks, written as C# 14
// extension members on the framework types (called members only).
using System.Runtime.CompilerServices;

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

    extension(System.Windows.Forms.FolderBrowserDialog dialog)
    {
        /// <summary>.NET Core 3+ option; the net48 dialog has no title of its own, so it is ignored.</summary>
        public bool UseDescriptionForTitle { get => false; set { } }
    }
}
