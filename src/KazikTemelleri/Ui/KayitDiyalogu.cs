using QuadeLin.Ortak;

namespace KazikTemelleri.Ui;

/// <summary>Kaydetme penceresi yardımcıları: çevrilmiş süzgeç, seçilen yol ve son klasör kaydı.</summary>
internal static class KayitDiyalogu
{
    /// <summary>Süzgeç metnini etkin dile çevirir.</summary>
    public static string Filtre(string suzgec) => OrtakDil.Metin(suzgec);

    /// <summary>Seçilen dosya yolu; uzantı yoksa süzgecin seçili uzantısı eklenir.</summary>
    public static string SecilenYol(SaveFileDialog d)
    {
        string yol = d.FileName;
        if (Path.HasExtension(yol)) return yol;
        var parcalar = (d.Filter ?? "").Split('|');
        int i = 2 * Math.Max(0, d.FilterIndex - 1) + 1;
        if (i < parcalar.Length)
        {
            string desen = parcalar[i].Split(';')[0].Trim();
            if (desen.StartsWith("*.", StringComparison.Ordinal) && desen.Length > 2 && desen.IndexOf('*', 1) < 0)
                yol += desen.Substring(1);
        }
        return yol;
    }

    /// <summary>Belge yazıldıktan sonra son kullanılan klasör olarak kaydeder.</summary>
    public static void Tamamla(IWin32Window? sahip, SaveFileDialog d)
    {
        string? klasor = Path.GetDirectoryName(d.FileName);
        if (!string.IsNullOrEmpty(klasor)) d.InitialDirectory = klasor;
    }
}
