using KazikTemelleri.Proje;

namespace KazikTemelleri.Ui;

/// <summary>
/// İş dosyası yazan komutlar ortak yazıcıyla başarı bilgisi dönebilir; çağıran başarıyı
/// sınamak zorunda değildir (sessiz düşen dosya yazımı). Bu yardımcı başarısızlığı kullanıcıya
/// bildirir — hata asla sessiz kalmaz.
/// </summary>
public static class DosyaUyarisi
{
    /// <summary>Tamsa <c>True</c>. Başarısızsa neden ileti kutusunda gösterilir.</summary>
    public static bool Dene(IWin32Window? sahip, string yol, Action yazici, string ne = "Çıktı")
    {
        (bool k, string h) = DosyaYazimi.Yaz(yol, yazici);
        // Only a failed write reaches the user. The returned reason is shown with a hint to try
        // another path.
        if (k == false)
        {
            QuadeLin.Ortak.Mesaj.Goster(
                sahip,
                h + Environment.NewLine + Environment.NewLine + "'Farklı kaydet' ile başka bir yol deneyin.",
                ne + " kaydedilemedi", MessageBoxButtons.OK,
                MessageBoxIcon.Warning);
        }
        // The result is returned in both cases, so callers may still branch on it.
        return k;
    }
}
