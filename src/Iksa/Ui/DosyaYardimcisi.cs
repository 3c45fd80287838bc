using System.IO;
using System.Windows.Forms;
using QuadeLin.Ortak;

namespace Iksa.Ui;

/// <summary>File dialog helpers of the outputs page.</summary>
internal static class DosyaYardimcisi
{
    private const string WordFiltresi = "Word (*.docx)|*.docx";

    /// <summary>Dialog filter under a translation key; a text that is no filter gives the Word filter.</summary>
    public static string Filtre(string anahtar)
    {
        var metin = OrtakDil.Metin(anahtar);
        return metin.Contains('|') ? metin : WordFiltresi;
    }

    /// <summary>File chosen in the dialog.</summary>
    public static string DosyaAdi(FileDialog dialog) => dialog.FileName;

    /// <summary>Folder of the chosen file, to open after saving.</summary>
    public static string DosyaAc(IWin32Window? sahip, FileDialog dialog)
        => Path.GetDirectoryName(dialog.FileName) ?? string.Empty;
}
