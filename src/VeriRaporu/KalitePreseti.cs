// Hidden text classes read by the sample project: the data of their coded accessors is in no
// file of this repository, so every accessor serves an empty string.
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
