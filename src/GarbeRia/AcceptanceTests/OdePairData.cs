// Text table read by the record import job (MainForm.KayitIceAktarma). Its texts are in no file of this
// repository; as with the other hidden tables, every slot is empty.
namespace GarbeRia.AcceptanceTests;

internal static class OdePairData
{
    public static readonly string es = string.Empty;
    public static readonly string is_ = string.Empty;
    public static readonly string iu = string.Empty;
    public static readonly string ix = string.Empty;
    public static readonly string iz = string.Empty;
    public static readonly string jV = string.Empty;
    public static readonly string kb = string.Empty;
    public static readonly string kg = string.Empty;
    public static readonly string qY = string.Empty;
    public static readonly string qZ = string.Empty;
}
