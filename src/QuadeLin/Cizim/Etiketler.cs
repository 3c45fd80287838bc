namespace QuadeLin.Cizim;

/// <summary>Pafta antedi etiketlerinin çeviri anahtarları (Türkçe metin; OrtakDil.C ile çevrilir).</summary>
public static class Etiketler
{
    public const string Antet_Baslik = "PAFTA ANTEDİ";
    public const string Antet_Proje = "Proje";
    public const string Antet_Konu = "Konu";
    public const string Antet_KesitNo = "Kesit No";
    public const string Antet_Isveren = "İşveren";
    public const string Antet_Muellif = "Müellif";
    public const string Antet_Firma = "Firma";
    public const string Antet_Yonetmelik = "Yönetmelik";
    public const string Antet_Malzeme = "Malzeme";
    public const string Antet_Olcek = "Ölçek";
    public const string Antet_Tarih = "Tarih";
    public const string Antet_PaftaAdi = "Pafta Adı";
    public const string Antet_PaftaNo = "Pafta No";
    public const string Antet_Yedek1 = "Yedek 1";
    public const string Antet_Yedek2 = "Yedek 2";
    public const string Antet_YedekD = "Yedek";
    public const string Antet_Uyari = "Antet kimliği boş: proje bilgilerini doldurun.";
}
