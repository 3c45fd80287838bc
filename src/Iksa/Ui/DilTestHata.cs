namespace Iksa.Ui;

/// <summary>
/// Text table of the shoring module whose texts are not in the repository: each member that the
/// callers use serves an empty string.
/// </summary>
internal static class DilTestHata
{
    internal static string BirimFit => string.Empty;
    internal static string BirimInc => string.Empty;
    internal static string BirimMetre => string.Empty;
    internal static string BirimMilimetre => string.Empty;
    internal static string BirimSantimetre => string.Empty;
    internal static string CepheSecimAciklamaAdi => string.Empty;
    internal static string CepheSecimDialogAdi => string.Empty;
    internal static string CizimBirimiBaslik => string.Empty;
    internal static string CizimBirimiBilgi => string.Empty;
    internal static string CizimBirimiDialogAdi => string.Empty;
    internal static string CizimBirimiEnUzunAdi => string.Empty;
    internal static string CizimBirimiYardimAdi => string.Empty;
    internal static string EtiketBaslikAdi => string.Empty;
    internal static string Iptal => string.Empty;
    internal static string IptalAdi => string.Empty;
    internal static string ListeAdi => string.Empty;
    internal static string TahminBuyuk => string.Empty;
    internal static string TahminKucuk => string.Empty;
    internal static string TahminUygun => string.Empty;
    internal static string Tamam => string.Empty;
    internal static string TamamAdi => string.Empty;
    internal static string YaziTipi => string.Empty;
    internal static string YaziTipiBaslik => string.Empty;
    internal static string YaziTipiSabit => string.Empty;
}
