using System.Windows.Forms;

namespace Iksa.Ui;

/// <summary>Button texts of the guard window; not in the repository.</summary>
internal static class Dilsiz
{
    internal static string Tamam => string.Empty;
    internal static string Iptal => string.Empty;
    internal static string BekciDevam => string.Empty;
}

/// <summary>Line-break token of the guard messages; not in the repository.</summary>
internal static class Ajan
{
    internal static string GecikenOlayAlt => string.Empty;
}

/// <summary>Warning shown when a section is marked as permanent shoring.</summary>
internal static class KaliciIksaUyarisi
{
    /// <summary>Warning text and caption; not in the repository.</summary>
    internal static string Metin => string.Empty;
    internal static string Baslik => string.Empty;

    public static void Goster(IWin32Window? sahip)
    {
        if (sahip is null) OrtakMesaj.Goster(Metin, Baslik, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        else OrtakMesaj.Goster(sahip, Metin, Baslik, MessageBoxButtons.OK, MessageBoxIcon.Warning);
    }
}
