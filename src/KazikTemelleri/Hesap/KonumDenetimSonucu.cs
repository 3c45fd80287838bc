namespace KazikTemelleri.Hesap;

/// <summary>
/// Kazık konum denetimi sonuçları: temel dışında kalan kazıklar, bunların yük oranı,
/// uzaklık ve kaçıklık değerleri.
/// </summary>
public sealed class KonumDenetimSonucu
{
    public bool Hesaplandi { get; set; }

    public int ToplamAdet { get; set; }
    public int DisaridaAdet { get; set; }

    /// <summary>Tüm yüklerin toplamı.</summary>
    public double ToplamKn { get; set; }
    /// <summary>Temel dışında kalan yüklerin toplamı.</summary>
    public double DisaridaKn { get; set; }
    /// <summary>
    /// Guards against a near-zero total, so with no load the ratio is 0 instead of a division by
    /// zero.
    /// </summary>
    public double DisaridaOran => ToplamKn > 1e-9 ? DisaridaKn / ToplamKn : 0;

    /// <summary>Temel sınırından en uzak kazığın dışa dik mesafesi.</summary>
    public double EnBuyukUzaklikM { get; set; }

    /// <summary>Kaçıklığın X bileşeni.</summary>
    public double KacikXM { get; set; }
    /// <summary>Kaçıklığın Y bileşeni.</summary>
    public double KacikYM { get; set; }
    /// <summary>
    /// Resultant of the two components: 0.3 m and 0.4 m give 0.5 m.
    /// </summary>
    public double KacikM => Math.Sqrt(KacikXM * KacikXM + KacikYM * KacikYM);

    public int OtelemeSonrasiIceriAdet { get; set; }

    public bool CerceveSuphesi { get; set; }

    public List<string> Notlar { get; } = [];

    public bool Guvenilir { get; set; } = true;
}
