namespace KazikTemelleri.Proje;

/// <summary>
/// Dosyaya yazmadan önce yolun yazılabilir olduğunu denetler ve yazma hatalarını
/// anlaşılır bir cümleyle bildirir.
/// </summary>
public static class DosyaYazimi
{
    /// <summary>Dosya şu an yazmaya müsait mi? (Başka bir programda açık mı, dizin var mı, salt-okunur mu?)</summary>
    public static (bool Tamam, string Aciklama) Denetle(string yol)
    {
        // This rejects null or blank paths before the Path calls below, which would throw on them.
        if (string.IsNullOrWhiteSpace(yol))
            return (false, KazikTemelleri.Ortak.Diller.AnlaB.NS());
        try
        {
            // A relative path is resolved against the current directory. For a root path the
            // directory comes back empty and the existence check is skipped.
            var dizin = Path.GetDirectoryName(Path.GetFullPath(yol));
            if (!string.IsNullOrEmpty(dizin) && !Directory.Exists(dizin))
                return (false, KazikTemelleri.Ortak.Diller.AnlaB.Ns() + dizin);
            if (File.Exists(yol))
            {
                var bilgi = new FileInfo(yol);
                if (bilgi.IsReadOnly)
                    return (false, KazikTemelleri.Ortak.Diller.AnlaB.LF() + bilgi.Name + KazikTemelleri.Ortak.Diller.AnlaB.NT());
                // FileMode.Open does not truncate, and FileShare.None fails if another process
                // holds the file, so the probe leaves the content unchanged.
                using (new FileStream(yol, FileMode.Open, FileAccess.ReadWrite, FileShare.None)) { }
            }
            else
            {
                // CreateNew fails if the file appeared since the check. The probe file is deleted
                // so no empty file is left behind.
                using (new FileStream(yol, FileMode.CreateNew, FileAccess.Write, FileShare.None)) { }
                File.Delete(yol);
            }
            return (true, KazikTemelleri.Ortak.Diller.AnlaB.Nt());
        }
        catch (Exception ex) { return (false, Anlat(ex, yol)); }
    }

    /// <summary>Bir yazma hatasını mühendisin anlayacağı bir cümleye çevirir.</summary>
    public static string Anlat(Exception ex, string yol)
    {
        var dosya = Path.GetFileName(yol);
        // Arm order matters. DirectoryNotFoundException and PathTooLongException are IOExceptions,
        // so the general IOException arm must stay below them, and a lock match takes precedence
        // over both.
        return ex switch
        {
            IOException io when Kilitli(io) => KazikTemelleri.Ortak.Diller.AnlaB.LF() + dosya + KazikTemelleri.Ortak.Diller.AnlaB.NU(),
            UnauthorizedAccessException => KazikTemelleri.Ortak.Diller.AnlaB.LF() + dosya + KazikTemelleri.Ortak.Diller.AnlaB.Nu(),
            DirectoryNotFoundException => KazikTemelleri.Ortak.Diller.AnlaB.NV() + yol,
            PathTooLongException => KazikTemelleri.Ortak.Diller.AnlaB.Nv(),
            IOException io when io.Message.Contains(KazikTemelleri.Ortak.Diller.AnlaB.NW(), StringComparison.OrdinalIgnoreCase) => KazikTemelleri.Ortak.Diller.AnlaB.Nw(),
            IOException io => KazikTemelleri.Ortak.Diller.AnlaB.LF() + dosya + KazikTemelleri.Ortak.Diller.AnlaB.NX() + io.Message,
            _ => KazikTemelleri.Ortak.Diller.AnlaB.LF() + dosya + KazikTemelleri.Ortak.Diller.AnlaB.NX() + ex.Message
        };
    }

    private static bool Kilitli(IOException io)
    {
        // The low 16 bits of HResult hold the platform error code. The message checks catch locks
        // reported without those codes.
        var hata = io.HResult & 0xFFFF;
        return hata is 32 or 33 || io.Message.Contains(KazikTemelleri.Ortak.Diller.AnlaB.Nx(), StringComparison.OrdinalIgnoreCase)
               || io.Message.Contains(KazikTemelleri.Ortak.Diller.AnlaB.NY(), StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// Dosyaya her yazan yer bu yardımcının arkasına geçiyor — çağıran kendi
    /// try/catch'ını sarmak zorunda kalmadan, yazma kendi mesajını ve sonucunu
    /// bildiriyor. Döner: (başarılı mı, kullanıcıya gösterilecek mesaj).
    /// </summary>
    public static (bool Tamam, string Mesaj) Yaz(string yol, Action yazici)
    {
        var (uygun, nedenMsg) = Denetle(yol);
        if (!uygun) return (false, nedenMsg);
        try
        {
            // Any exception from the writer is turned into a message here and never reaches the
            // caller.
            yazici();
            return (true, KazikTemelleri.Ortak.Diller.AnlaB.Ny() + yol);
        }
        catch (Exception ex) { return (false, Anlat(ex, yol)); }
    }
}
