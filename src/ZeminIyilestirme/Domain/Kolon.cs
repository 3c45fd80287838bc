using ZeminIyilestirme.Plan;
using Nk = KazikTemelleri.Plan.Nk;

namespace ZeminIyilestirme.Domain;

/// <summary>Tek bir iyileştirme kolonu: konum, yöntem, çap ve kotlar.</summary>
public sealed class Kolon
{
    public int No { get; set; }
    public double X { get; set; }
    public double Y { get; set; }
    /// <summary>Bu kolonun iyileştirme yöntemi.</summary>
    public IyilestirmeYontemi Yontem { get; set; } = IyilestirmeYontemi.Enjeksiyon;
    /// <summary>Çap (m).</summary>
    public double CapM { get; set; } = 0.60;
    /// <summary>Üst kot (m).</summary>
    public double UstKotM { get; set; }
    /// <summary>Alt kot (m).</summary>
    public double AltKotM { get; set; }
    /// <summary>Boş delgi payı (m): iyileştirme bölgesinin üstünde kalan delgi boyu.</summary>
    public double BosDelgiM { get; set; } = 0.0;
    public int KuralNo { get; set; }
    /// <summary>Kolon elle taşındı mı.</summary>
    public bool ElleTasindi { get; set; }
    public int Kademe { get; set; }
    public bool IcAg { get; set; }
    public KolonTipi Tip { get; set; }

    /// <summary>
    /// A new point is built from X and Y on every read.
    /// </summary>
    public Nk Nokta => new(X, Y);
    /// <summary>Boy (m) = üst kot − alt kot (negatif ise 0).</summary>
    public double BoyM => Math.Max(0, UstKotM - AltKotM);
    /// <summary>Toplam delgi = boş delgi payı + boy.</summary>
    public double ToplamDelgiM => BosDelgiM + BoyM;
    /// <summary>Kolonun zemine bakan alanı (m²) = π·çap²/4.</summary>
    public double AlanM2 => Math.PI * CapM * CapM / 4.0;
    /// <summary>Hacim = alan · boy; boş delgi payı sayılmaz.</summary>
    public double HacimM3 => AlanM2 * BoyM;

    /// <summary>
    /// Every field is a value type or a string, so the copy shares no mutable state with the
    /// source.
    /// </summary>
    public Kolon Kopyala() => (Kolon)MemberwiseClone();
    /// <summary>
    /// Only this method sets ElleTasindi. Assigning X or Y directly leaves it unchanged.
    /// </summary>
    public void Tasi(double dx, double dy) { X += dx; Y += dy; ElleTasindi = true; }
}

/// <summary>Rapor künye bilgileri.</summary>
public sealed class ProjeKunye
{
    public string Il { get; set; } = string.Empty;
    public string Ilce { get; set; } = string.Empty;
    public string Mahalle { get; set; } = string.Empty;
    public string Pafta { get; set; } = string.Empty;
    public string Ada { get; set; } = string.Empty;
    public string Parsel { get; set; } = string.Empty;
    public string Enlem { get; set; } = string.Empty;
    public string Boylam { get; set; } = string.Empty;
    public string AraziEgimi { get; set; } = Sz.KunyeEgimVarsayilan;
    public string ProjeAdi { get; set; } = string.Empty;
    public string MalSahibi { get; set; } = string.Empty;
    public string GeoMuhendis { get; set; } = string.Empty;
    public string RaporTarihi { get; set; } = string.Empty;
    public string Imar { get; set; } = string.Empty;
    public string KapakFotoYolu { get; set; } = string.Empty;
    public int KatAdedi { get; set; } = 5;
    public string TemelTipi { get; set; } = Sz.KunyeTemelVarsayilan;

    /// <summary>
    /// All fields are strings or an int, so the copy is independent of the source.
    /// </summary>
    public ProjeKunye Kopyala() => (ProjeKunye)MemberwiseClone();
}
