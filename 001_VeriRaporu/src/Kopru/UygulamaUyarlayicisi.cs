// Hidden text: the name of the producing program written into the project envelope. The first
// commit holds no text for it; per the owner's rule (shared/HIDDEN-TEXT.md) it serves an empty
// string.
namespace GeoteknikPro.Aktarim;

internal static class UygulamaUyarlayicisi
{
    public static string EngineAdi => string.Empty;
}
