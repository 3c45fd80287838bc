using System.Drawing;

namespace QuadeLin.Garnerex.Ui;

/// <summary>YAŞ pencerelerinde kullanılan renk ve yazı paleti.</summary>
public static class Tema
{
    /// <summary>Pencere zemini (nötr açık gri).</summary>
    public static readonly Color Zemin = Color.FromArgb(247, 248, 250);

    /// <summary>Kart ve tablo zemini.</summary>
    public static readonly Color Yuzey = Color.White;

    /// <summary>İnce çerçeve rengi.</summary>
    public static readonly Color Cerceve = Color.FromArgb(214, 218, 224);

    /// <summary>Birincil vurgu; kabuk şeridi, başlıklar.</summary>
    public static readonly Color Vurgu = Color.FromArgb(28, 86, 148);

    /// <summary>Açık vurgu zemini.</summary>
    public static readonly Color VurguAcik = Color.FromArgb(226, 236, 246);

    /// <summary>Birincil metin rengi.</summary>
    public static readonly Color Metin = Color.FromArgb(32, 36, 42);

    /// <summary>İkincil, soluk metin.</summary>
    public static readonly Color SolukMetin = Color.FromArgb(118, 126, 136);

    /// <summary>Uyarı vurgusu (sızma, emniyet altı).</summary>
    public static readonly Color Uyari = Color.FromArgb(196, 76, 20);

    /// <summary>Başarı vurgusu.</summary>
    public static readonly Color Basari = Color.FromArgb(30, 120, 70);

    /// <summary>Su seviyesi çizgisi.</summary>
    public static readonly Color KesitSu = Color.FromArgb(40, 110, 190);

    /// <summary>Kabuk şeridindeki eylem düğmesi.</summary>
    public static readonly Color KabukDugme = Color.FromArgb(39, 120, 181);

    /// <summary>Uyarı / bilgi şeridi zemini.</summary>
    public static readonly Color UyariZemin = Color.FromArgb(255, 244, 204);

    /// <summary>Uyarı / bilgi şeridi metni.</summary>
    public static readonly Color UyariMetin = Color.FromArgb(120, 75, 0);

    /// <summary>Kesit ve akım ağı tuvalinin zemini.</summary>
    public static readonly Color TuvalZemin = Color.White;

    /// <summary>Tuval ızgara çizgisi.</summary>
    public static readonly Color IzgaraCizgi = Color.FromArgb(238, 240, 243);

    /// <summary>Bölge (malzeme) sınır çizgisi.</summary>
    public static readonly Color BolgeCizgi = Color.FromArgb(28, 86, 148);

    /// <summary>Eşpotansiyel çizgisi.</summary>
    public static readonly Color EsPotansiyel = Color.FromArgb(40, 110, 190);

    /// <summary>Akım çizgisi.</summary>
    public static readonly Color AkimCizgisi = Color.FromArgb(206, 44, 44);

    /// <summary>Hasar sınıfına göre renk; tanımsız sınıflar soluk metin rengini alır.</summary>
    public static Color HasarRengi(int sinif) => sinif switch
    {
        0 => Basari,
        1 => Color.FromArgb(200, 150, 0),
        2 => Color.FromArgb(232, 124, 24),
        3 => Color.FromArgb(200, 40, 40),
        _ => SolukMetin
    };

    /// <summary>Gövde yazı tipi ailesi.</summary>
    public static string Font => Yazi.Ana;

    /// <summary>Başlık yazı tipi ailesi.</summary>
    public static string AileBasligi => Yazi.Bl;

    /// <summary>Standart gövde metin yazı tipi.</summary>
    public static Font Govde(float boyut = 9f) =>
        new(Yazi.Ana, boyut);

    /// <summary>Kalın başlık yazı tipi.</summary>
    public static Font Baslik(float boyut = 9f) =>
        new(Yazi.Bl, boyut);

    /// <summary>Sabit genişlikli yazı tipi.</summary>
    public static Font Sabit(float boyut = 8.5f) =>
        new(Yazi.Sabitte, boyut);
}
