// Hidden text classes read by the sample project: the first commit holds no data for their coded
// accessors. Per the owner's rule (shared/HIDDEN-TEXT.md) every accessor serves an empty string.
namespace VeriRaporu;

internal static class KalitePreseti
{
    public static string UdTood => string.Empty;
    public static string Spt => string.Empty;
}

internal static class Variables
{
    internal static class Delgi
    {
        public static string ToprakUstuCapMm => string.Empty;
    }
}

internal static class LejantId
{
    public static string Baslik => string.Empty;
    public static string Kimlik => string.Empty;
}
