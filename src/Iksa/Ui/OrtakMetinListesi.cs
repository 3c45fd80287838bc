namespace Iksa.Ui;

/// <summary>
/// Text table of the shoring module whose texts are not in the repository: each member that the
/// callers use serves an empty string.
/// </summary>
internal static class OrtakMetinListesi
{
    internal static string DalvolorAnk1Label => string.Empty;
    internal static string DalvolorCikti1Label => string.Empty;
    internal static string DalvolorDoldurmaPatternDeseni => string.Empty;
    internal static string DalvolorEserlerianHedefTemelGuvenlikSeviyesiGrafKlavuzu => string.Empty;
    internal static string DalvolorGenelLabel => string.Empty;
    internal static string DalvolorKataloglerEgimABxzykelimizKesimBurhanlar => string.Empty;
    internal static string DalvolorRenvefenTanimliDegilLabel => string.Empty;
    internal static string DalvolorTsServisiLabel => string.Empty;
    internal static string WsAnkrajYazi => string.Empty;
}
