using QuadeLin.Cpt.Kabul;
using QuadeLin.Cpt.Sivilasma;
using QuadeLin.Cpt.Temel;
using QuadeLin.Cpt.Veri;
using QuadeLin.Cpt.Yorum;

namespace QuadeLin.Cpt.Proje;

/// <summary>
/// CPT projesinin tüm durumu: sondajlar, hesap ayarları, temel tanımları, kabul eşleşmeleri ve
/// hesap damgası. <see cref="CptProjeDosyasi"/> bunu .cptpro metnine yazar ve geri okur.
/// </summary>
public sealed class CptProjeModeli
{
    public List<CptSondaj> Sondajlar { get; set; } = new();

    /// <summary>Hesap ve rapordaki varsayılan sondajın adı; null ise ilk sondaj.</summary>
    public string? AktifSondaj { get; set; }

    public YenidenOrneklemeAyari Ornekleme { get; set; } = new();
    public YorumAyari Yorum { get; set; } = new();
    public SivilasmaAyari Sivilasma { get; set; } = new();
    public List<TemelTanimi> Temeller { get; set; } = new();
    public TemelAyari Temel { get; set; } = new();
    public KabulAyari Kabul { get; set; } = new();

    /// <summary>Zemin iyileştirme kabulünde önce/sonra sondaj eşleşmeleri.</summary>
    public List<CptEslesme> Eslesmeler { get; set; } = new();

    /// <summary>Son hesapta alınan <see cref="CptProjeDosyasi.Damga"/>; hesap yoksa null.</summary>
    public string? HesapDamgasi { get; set; }
    public DateTime? HesapZamani { get; set; }

    /// <summary>Elle girilip ana programdan gelen veriyle ezilmeyecek alanların anahtarları.</summary>
    public HashSet<string> ElleKilitli { get; set; } = new();

    /// <summary>Rapor künyesi (proje, il/ilçe, ada/parsel, işveren, müellif).</summary>
    public CptKunye Kunye { get; set; } = new();

    /// <summary>Ana programdan son veri aktarımının özeti.</summary>
    public string AktarimOzeti { get; set; } = string.Empty;
}

/// <summary>Rapor künyesi.</summary>
public sealed class CptKunye
{
    public string ProjeAdi { get; set; } = string.Empty;
    public string IlIlce { get; set; } = string.Empty;
    public string AdaParsel { get; set; } = string.Empty;
    public string Isveren { get; set; } = string.Empty;
    public string Muellif { get; set; } = string.Empty;
}

/// <summary>Bir kabul noktası (metraj) için iyileştirme öncesi ve sonrası sondaj eşleşmesi.</summary>
public sealed class CptEslesme
{
    public string NoktaAdi { get; set; } = string.Empty;
    /// <summary>İyileştirme öncesi sondajın adı; sondaj silinirse null.</summary>
    public string? OnceSondajAdi { get; set; }
    /// <summary>İyileştirme sonrası sondajın adı; sondaj silinirse null.</summary>
    public string? SonraSondajAdi { get; set; }
}

/// <summary>
/// <see cref="CptProjeModeli.ElleKilitli"/> anahtarları. Ana programdan aktarım
/// (<see cref="Kopru.CptDisVeriUygula"/>) aynı anahtarları denetler.
/// </summary>
public static class CptAlanAdlari
{
    public const string YorumGammaKaynagi = Kopru.CptDisVeriUygula.KilitTabakalar;
    public const string YorumYassDerinligi = Kopru.CptDisVeriUygula.KilitYass;
}
