using QuadeLin.Ortak;

namespace KazikTemelleri.Ui;

/// <summary>Pencerelerin ortak yardımcıları: form biçimi ve ileti kutuları.</summary>
internal static class Ortak
{
    /// <summary>Formu arayüz diline ve ortak yazı tipine göre biçimlendirir.</summary>
    public static void UygulaFormBicimi(Form form)
    {
        form.Font = new Font(OrtakDil.FormFontAdi(), 9F);
        OrtakDilUygulayici.Uygula(form);
    }

    public static void Uyari(IWin32Window? owner, string metin, string baslik)
        => Mesaj.Goster(owner, metin, baslik, MessageBoxButtons.OK, MessageBoxIcon.Warning);

    public static void Bilgi(IWin32Window? owner, string metin, string baslik)
        => Mesaj.Goster(owner, metin, baslik, MessageBoxButtons.OK, MessageBoxIcon.Information);
}
