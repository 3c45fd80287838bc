// Hidden text: the name of the producing program written into the project envelope. Its text
// is in no file of this repository, so it serves an empty
// string.
namespace GeoteknikPro.Aktarim;

internal static class UygulamaUyarlayicisi
{
    public static string EngineAdi => string.Empty;
}
