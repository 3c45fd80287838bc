using QuadeLin.Ortak;

namespace ZeminIyilestirme.Ui;

/// <summary>Small helpers around the module's file dialogs.</summary>
internal static class DosyaIletisim
{
    /// <summary>The filter with its descriptions in the active language.</summary>
    public static string Filtre(string filtre)
    {
        var parcalar = filtre.Split('|');
        // Descriptions sit at even positions, patterns at odd ones.
        for (int i = 0; i < parcalar.Length; i += 2) parcalar[i] = OrtakDil.Metin(parcalar[i]);
        return string.Join("|", parcalar);
    }

    /// <summary>The path the user chose.</summary>
    public static string SecilenYol(FileDialog dialog) => dialog.FileName;

    /// <summary>The saved file's name for the confirmation text.</summary>
    public static string KayitBildirimi(IWin32Window sahip, FileDialog dialog) => Path.GetFileName(dialog.FileName);
}
