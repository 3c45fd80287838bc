namespace A;

/// <summary>Kaydetme iletişim kutusu yardımcıları: süzgeç metni, seçilen yol ve gösterilecek konum.</summary>
internal static class DosyaDiyalogu
{
    /// <summary>Uzantı için iletişim kutusu süzgeci, ör. "DOCX (*.docx)|*.docx".</summary>
    internal static string Suzgec(string uzanti)
    {
        string u = (uzanti ?? string.Empty).Trim().TrimStart('.', '*');
        return u.Length == 0 ? "*.*|*.*" : u.ToUpperInvariant() + " (*." + u + ")|*." + u;
    }

    /// <summary>İletişim kutusunda seçilen dosyanın yolu.</summary>
    internal static string SecilenYol(FileDialog dialog) => dialog.FileName;

    /// <summary>Kullanıcıya gösterilecek tam yol.</summary>
    internal static string GosterilecekYol(IWin32Window sahip, FileDialog dialog) => Path.GetFullPath(dialog.FileName);
}
