/*
 * Collects every input of the single-screen soil nail wizard as mutable properties with defaults.
 * Comments group the properties into sections: excavation, ground, nail layout, staging, loads and
 * seismic, checklist and displacement, heave, and pull-out tests. The class does no validation,
 * and the only values it works out are the bench face angles. Its collections are get-only and
 * created with the object, so callers fill them in place instead of replacing them. Several depths
 * and distances default to NaN rather than zero.
 */
using Renvefen.Core;

namespace Renvefen.Core;

/// <summary>
/// Tek ekranlık zemin çivisi sihirbazının geniş ve tipli girdi modeli.
/// </summary>
public sealed class ZeminCivisiSihirbazGirdisi
{
    public string Ad { get; set; } = "Zemin çivisi";
    public CiviKullanim Kullanim { get; set; }
    public KorozyonKorumasi Koruma { get; set; }
    public double ServisOmruYil { get; set; }
    public DesignBasis Esas { get; set; } = DesignBasis.PartialFactors;
    public KademeSozlesmesi Sozlesme { get; set; }
    public SolverChoice Yontem { get; set; } = SolverChoice.WallTwoWedge;

    public double CuArtisiVarsayilanKpaM { get; set; } = 0.5;
    public CekmeCatlagiKipi CekmeCatlagi { get; set; } = CekmeCatlagiKipi.GelisenDayanim;
    public double CatlakDerinligiM { get; set; }
    public bool CatlakSuDolu { get; set; }

    // Kazı.
    public KaziYonu Yon { get; set; } = KaziYonu.Sagda;
    public double KaziDerinligiM { get; set; } = 8.0;
    public double YuzAcisiDerece { get; set; } = 90.0;

    /// <summary>
    /// Duvar yüz açılarının en dikini döndürür.
    /// </summary>
    public double EnDikParcaAcisi() =>
        Palyeler.Select(PalyeAcisi).Append(YuzAcisiDerece).Max();

    /// <summary>
    /// Each bench adds its lower face angle to the steepest-angle search, or the overall face angle
    /// when that is null. With no benches, EnDikParcaAcisi returns YuzAcisiDerece alone, because
    /// that value is always appended before Max.
    /// </summary>
    public List<SihirbazPalye> Palyeler { get; } = new();

    // Arazi.
    public double ArkaEgimDerece { get; set; }
    public double ArkaEgimUzunlukM { get; set; }
    public double ArkaGenislikM { get; set; }
    public double OnGenislikM { get; set; }
    public double DuvarUzunluguM { get; set; }

    /// <summary>
    /// Like the other lists here, this starts empty, and nothing in this class checks the order or
    /// count of its entries.
    /// </summary>
    public List<SihirbazTabakasi> Tabakalar { get; } = new();

    /// <summary>
    /// Su seviyesi derinliği (m). NaN ise verilmemiştir.
    /// </summary>
    public double YassDerinligiM { get; set; } = double.NaN;

    // Çivi dizilimi.
    public double IlkSiraDerinligiM { get; set; } = 1.0;
    public double DuseyAralikM { get; set; } = 1.5;
    public double YatayAralikM { get; set; } = 1.5;
    public double TabanaEnAzM { get; set; } = 0.5;
    public double BoyM { get; set; } = 8.0;
    public List<double> SiraBoylari { get; } = new();
    public double EgimDerece { get; set; } = 15.0;
    public double DelgiCapiM { get; set; } = 0.15;
    public double DonatiCapiMm { get; set; } = 26.0;
    public double DonatiFyMpa { get; set; } = 420.0;
    public double FedaKalinligiMm { get; set; }
    public double CiviEsdegerEMpa { get; set; } = 10000.0;
    public List<SihirbazCiviSirasi> ElleSiralar { get; } = new();

    // Kademe.
    public double KademeYuksekligiM { get; set; } = 1.5;
    public double SiraAltiPayM { get; set; } = 0.5;
    public List<double> ElleKademeDerinlikleri { get; } = new();

    // Yük ve deprem.
    public double SursarjKpa { get; set; } = 10.0;
    public LoadKind SursarjTuru { get; set; } = LoadKind.Variable;
    public double SursarjMesafeM { get; set; }
    public double SursarjGenislikM { get; set; }
    public bool DepremVar { get; set; }
    public double Sds { get; set; }
    public PuskurtmeBetonKaplama Kaplama { get; set; } = new();
    public double GammaSd { get; set; } = 1.0;
    public TmaksKaynagi TmaksKaynagi { get; set; } = TmaksKaynagi.Cozucu;
    public string PlaxisKuvvetMetni { get; set; } = string.Empty;
    public ZeminDirenciKatsayisi ZeminDirenci { get; set; }
    public bool AnormalRisk { get; set; }

    // Checklist ve deplasman.
    public CiviYonetmeligi Yonetmelik { get; set; }
    public KaziKategorisi Kategori { get; set; }
    /// <summary>
    /// The NaN default keeps a distance that was never entered apart from a real zero. Code that
    /// reads it must test for NaN, since every ordered comparison with NaN is false.
    /// </summary>
    public double KomsuYapiMesafesiM { get; set; } = double.NaN;
    public bool DeplasmanaHassasYapi { get; set; }
    public KaymaDepremKipi KaymaDepremKipi { get; set; }
    public KaymaKaYontemi KaymaKaYontemi { get; set; }
    public SlsZeminSinifi? SlsSinifi { get; set; }

    // Kabarma.
    public double KaziGenisligiM { get; set; }
    public double KaziBoyuM { get; set; }
    public double SertTabakaDerinligiM { get; set; } = double.NaN;
    public KabarmaSuresi KabarmaSuresi { get; set; }
    public double KabarmaNc { get; set; } = 5.14;
    /// <summary>
    /// This starts empty rather than null, so it can be appended to or shown without a null check.
    /// </summary>
    public string KabarmaNcNotu { get; set; } = string.Empty;

    // Çekme deneyi.
    public double DeneyGammaD { get; set; } = 2.0;
    public DeneyKsiEsasi DeneyKsi { get; set; }
    public double DeneyK { get; set; } = 1.25;
    public double KbdSerbestBoyM { get; set; } = double.NaN;
    public List<CekmeDeneyiKaydi> CekmeDeneyleri { get; } = new();
    public DeneyZeminSinifi DeneyDegerlendirmeZemini { get; set; }
    public FhwaRDeseni RDeseni { get; set; }
    public double HesaplananYatayDeplasmanM { get; set; } = double.NaN;

    /// <summary>
    /// This fallback feeds EnDikParcaAcisi. With a 90 degree face and benches at 80 and unset, the
    /// sequence is 80, 90, 90, so the steepest angle is 90.
    /// </summary>
    private double PalyeAcisi(SihirbazPalye palye) =>
        palye.AltYuzAcisiDerece ?? YuzAcisiDerece;
}
