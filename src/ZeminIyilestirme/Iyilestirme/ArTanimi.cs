namespace ZeminIyilestirme.Iyilestirme;

/// <summary>Alan oranının hangi alan üzerinden tanımlandığı.</summary>
public enum ArTanimi
{
    /// <summary>Seçili toplam alan.</summary>
    ToplamAlan = 0,

    /// <summary>Karelaj alanı.</summary>
    Karelaj = 1,

    /// <summary>Kullanılabilir alan.</summary>
    KullanilabilirAlan = 2
}
