using QuadeLin.Ortak;

namespace QuadeLin.Cpt.Ui;

/// <summary>CPT penceresinin ileti kutusu: metin ve başlık arayüz diline çevrilerek gösterilir.</summary>
internal static class MessageDialog
{
    public static DialogResult Show(IWin32Window? sahip, string metin, string baslik, MessageBoxButtons dugmeler, MessageBoxIcon simge)
        => sahip == null
            ? MessageBox.Show(OrtakDil.C(metin), OrtakDil.C(baslik), dugmeler, simge)
            : MessageBox.Show(sahip, OrtakDil.C(metin), OrtakDil.C(baslik), dugmeler, simge);

    public static DialogResult A(IWin32Window? sahip, string metin, string baslik, MessageBoxButtons dugmeler, MessageBoxIcon simge)
        => Show(sahip, metin, baslik, dugmeler, simge);
}

/// <summary>
/// Rapor kayıt iletişimi: kullanıcı PDF seçerse rapor önce aynı adlı .docx olarak yazılır, sonra
/// PDF'e çevrilir.
/// </summary>
internal static class FileDialogHelper
{
    /// <summary>Verilen süzgece Word seçeneği eklenir; ilk seçenek varsayılan kalır.</summary>
    public static string Filter(string filtre) => OrtakDil.C(filtre) + "|Word (*.docx)|*.docx";

    /// <summary>Raporun yazılacağı .docx yolu.</summary>
    public static string TargetPath(FileDialog iletisim) => OrtakPdf.DocxYolu(iletisim.FileName);

    /// <summary>
    /// Kullanıcı PDF seçtiyse yazılmış .docx PDF'e çevrilir ve PDF yolu döner; çevrilemezse
    /// kullanıcı uyarılır ve .docx yolu döner.
    /// </summary>
    public static string ConfirmPath(IWin32Window? sahip, FileDialog iletisim)
    {
        string secilen = iletisim.FileName;
        string docx = OrtakPdf.DocxYolu(secilen);
        if (!OrtakPdf.PdfMi(secilen)) return docx;
        if (OrtakPdf.DocxtenPdf(docx, secilen, out string hata)) return secilen;
        MessageDialog.Show(sahip, OrtakPdf.GerekliMesaji + Environment.NewLine + hata + Environment.NewLine + docx,
            "PDF", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        return docx;
    }
}

/// <summary>Sıvılaşma sekmesinin durum metinleri.</summary>
internal sealed class HataMetinGetirici
{
    public static HataMetinGetirici Aktif { get; } = new();

    public string HesapEdilmedi => "Hesap yapılmadı — HESAPLA ile sıvılaşma hesabını çalıştırın.";
    public string SifSonuclanmadi => "Sıvılaşma hesabı sonuçlanmadı (derinlik yok ya da doygun zemin yok).";
    public string SifBekliyor => "Sıvılaşma sonucu bekleniyor — HESAPLA.";
}

/// <summary>CPT pencerelerinin ortak başlangıcı.</summary>
internal static class AppBootstrap
{
    private static bool _kuruldu;

    /// <summary>Modülün ilk açılışında kullanıcı klasörleri (ayar, şablon, önbellek) kurulur.</summary>
    public static void iu()
    {
        if (_kuruldu) return;
        _kuruldu = true;
        try { OrtakKullaniciKoku.AltKlasorleriKur(); }
        catch { }
    }

    /// <summary>Pencerenin ve denetimlerinin metinleri arayüz diline çevrilir.</summary>
    public static void iu(Control kok)
    {
        iu();
        Cevir(kok);
    }

    private static void Cevir(Control denetim)
    {
        if (!string.IsNullOrEmpty(denetim.Text)) denetim.Text = OrtakDil.C(denetim.Text);
        foreach (Control alt in denetim.Controls) Cevir(alt);
    }
}
