/*
 * Holds one SPT depth's liquefaction check row. The stored resistance and earthquake stress give
 * factors of safety before and after improvement, with the demand scaled by one of several
 * reduction factors.
 */
using rc = ZeminIyilestirme.UI.Dil.Ceviriler;
namespace ZeminIyilestirme.Iyilestirme;

/// <summary>
/// Bir SPT derinliği için sıvılaşma değerlendirme satırı: iyileştirme öncesi ve
/// sonrası güvenlik sayıları ile kullanılan Kg değerleri.
/// </summary>
public sealed class SivilasmaSatiri
{
    public int SptNo { get; set; }
    public double KotM { get; set; }
    public double DerinlikM { get; set; }
    public string TabakaAdi { get; set; } = "";
    public double N { get; set; }
    public double UstKotM { get; set; }
    public double AltKotM { get; set; }
    public bool IyilestirilmisBolgede { get; set; }

    public bool KararDisi { get; set; }

    public string KararDisiNedeni { get; set; } = "";

    public string SivilasmazKodu { get; set; } = "";

    public bool DuyarsizKararDisi { get; set; }

    public double Ar { get; set; }

    public double GZeminKpa { get; set; }
    public double GJetKpa { get; set; }

    /// <summary>
    /// Shear modulus ratio of jet to soil; 0 when the soil modulus is near zero.
    /// </summary>
    public double Gr => GZeminKpa < 1e-9 ? 0 : GJetKpa / GZeminKpa;

    /// <summary>Baez ve Martin (BM) Kg değeri.</summary>
    public double KgBaez { get; set; } = 1.0;

    public double GamaR { get; set; } = 1.0;

    public double HesapGamaR { get; set; } = 1.0;

    /// <summary>Rayamajhi Kg değeri.</summary>
    public double KgRayamajhi { get; set; } = 1.0;

    /// <summary>
    /// Kg defaults to 1, so FsSonra equals FsOnce until a reduction factor is set.
    /// </summary>
    public double Kg { get; set; } = 1.0;

    public double TrKpa { get; set; }

    public double TDepremKpa { get; set; }

    public double TDepremAzaltilmisKpa => TDepremKpa * Kg;

    /// <summary>
    /// Each factor returns 0 when its demand is near zero; e.g. Tr=60 and TDeprem=80 give 0.75, and
    /// Kg=0.5 makes FsSonra 1.5.
    /// </summary>
    public double FsOnce => TDepremKpa < 1e-9 ? 0 : TrKpa / TDepremKpa;

    public double FsSonra => TDepremAzaltilmisKpa < 1e-9 ? 0 : TrKpa / TDepremAzaltilmisKpa;

    public double FsBaez => (TDepremKpa * KgBaez) < 1e-9 ? 0 : TrKpa / (TDepremKpa * KgBaez);

    public double FsRayamajhi => (TDepremKpa * KgRayamajhi) < 1e-9 ? 0 : TrKpa / (TDepremKpa * KgRayamajhi);

    public double Omega { get; set; } = 1.0;

    public double KolonKaymaKpa { get; set; }

    public bool SivilasmaVar { get; set; }

    /// <summary>
    /// A DuyarsizKararDisi row shows the out-of-scope text whatever SivilasmaVar holds.
    /// </summary>
    public string Durum => !DuyarsizKararDisi ? (SivilasmaVar ? rc.Sivillasma.SvSvRVAR : rc.Sivillasma.SvSvRYOK) : rc.Sivillasma.SvUnsvRDurVisu;

    public string Not { get; set; } = "";
}
