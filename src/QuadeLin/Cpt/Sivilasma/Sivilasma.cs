using QuadeLin.Cpt.Rapor;
using QuadeLin.Cpt.Veri;
using QuadeLin.Ortak;

namespace QuadeLin.Cpt.Sivilasma;

/// <summary>Sıvılaşma analizi ayarları.</summary>
public sealed class SivilasmaAyari
{
    /// <summary>Kullanılacak CRR yaklaşımı.</summary>
    public SivilasmaYontemi Yontem { get; set; } = SivilasmaYontemi.Nceer2001;

    /// <summary>Tasarım PGA/g.</summary>
    public double PgaG { get; set; } = 0.14;

    /// <summary>Tasarım deprem büyüklüğü.</summary>
    public double Mw { get; set; } = 6.0;

    /// <summary>Gerekli FS eşiği.</summary>
    public double GerekliFs { get; set; } = 1.20;

    /// <summary>Sıvılaşabilir zemin için Ic eşiği.</summary>
    public double IcEsigi { get; set; } = 2.6;

    /// <summary>Ic eşiğine göre eleme yapılsın mı.</summary>
    public bool IcIleEle { get; set; } = true;

    /// <summary>Ince dane düzeltme değeri.</summary>
    public double InceDaneDuzeltmesi { get; set; }

    /// <summary>K_sigma düzeltmesi uygulansın mı.</summary>
    public bool KSigmaUygula { get; set; } = true;

    /// <summary>Elle verilen MSF değeri (isteğe bağlı).</summary>
    public double? MsfElle { get; set; }

    /// <summary>LPI hesap derinliği (m).</summary>
    public double LpiDerinlik { get; set; } = 20.0;

    /// <summary>Sıvılaşmaz kabul edilen FS sınırı.</summary>
    public double SivilasmazFs { get; set; } = 3.0;
}
