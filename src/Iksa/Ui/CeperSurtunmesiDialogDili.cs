namespace Iksa.Ui;

/// <summary>
/// Text table of the shoring module whose texts are not in the repository: each member that the
/// callers use serves an empty string.
/// </summary>
internal static class CeperSurtunmesiDialogDili
{
    /// <summary>
    /// Inside this class, a bare Baslik means this string property, not the Iksa.Ui.Baslik class.
    /// Reaching that class from here needs its qualified name.
    /// </summary>
    internal static string Baslik => string.Empty;
    /// <summary>
    /// The identifier contains a dotless ı. C# accepts it, but a spelling with a plain ASCII i
    /// names a different, nonexistent member.
    /// </summary>
    internal static string DegerAyrıcaHukumlenmeli => string.Empty;
    internal static string DinamikAciklama => string.Empty;
    internal static string DinamikAktar => string.Empty;
    internal static string DinamikAktarAdi => string.Empty;
    internal static string DinamikDialog => string.Empty;
    internal static string DinamikDogrulama => string.Empty;
    internal static string DinamikEtiketBilgi => string.Empty;
    internal static string DinamikEtiketKaynak => string.Empty;
    internal static string DinamikGecerlilikNotu => string.Empty;
    internal static string DinamikIptal => string.Empty;
    internal static string DinamikSembol => string.Empty;
    internal static string DinamikSiklik => string.Empty;
    internal static string DinamikTablo => string.Empty;
    internal static string DinamikTf => string.Empty;
    internal static string IksaUi => string.Empty;
    internal static string IptalMetni => string.Empty;
    internal static string KaynakBaslik => string.Empty;
    internal static string NsptSartiBasinca => string.Empty;
    internal static string TfDegeriniAktar => string.Empty;
    internal static string UstBaslikAciklama => string.Empty;
    internal static string UstBaslikNsptSartlari => string.Empty;
    internal static string UstBaslikSembol => string.Empty;
    internal static string UstBaslikSiklik => string.Empty;
    internal static string UstBaslikTf => string.Empty;
    internal static string UstBaslikZemin => string.Empty;
    internal static string ZemineGoreAncak => string.Empty;
    internal static string ZemineGoreAncakMesaj => string.Empty;
}
