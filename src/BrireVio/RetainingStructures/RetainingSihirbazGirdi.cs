using System.Collections.Generic;

namespace BrireVio.RetainingStructures;

/// <summary>İstinat sihirbazı giriş verisi.</summary>
/// <param name="DfSinir">Büyüt arama üst sınırı.</param>
/// <param name="MinKalinlik">C1 ve temel kalınlığı alt sınırları (null olabilir).</param>
/// <param name="GeriDolgu">Geri dolgu zemini (null olabilir).</param>
/// <param name="DfBaslangic">D_f başlangıç değeri (null olabilir).</param>
public sealed record RetainingSihirbazGirdi(
    RetainingWallType Tip,
    double Hnet,
    double Sds,
    double R,
    bool OnAmpatman,
    bool ArkaAmpatman,
    double OnSinir,
    double ArkaSinir,
    bool GeriDolguVar,
    bool TasTemelVar = true,
    double GabionKutuGenislik = 1.0,
    double GabionKutuYukseklik = 1.0,
    double GabionKutuUzunluk = 1.0,
    bool DfBuyut = true,
    double DfSinir = 0.0,
    IReadOnlyList<RetainingDonatiSecimi>? DonatiSecimleri = null,
    double TepeSinir = 0.0,
    double SonsuzSursarj = 0.0,
    RetainingSihirbazMinKalinlik? MinKalinlik = null,
    double OnBaslangic = 0.0,
    double ArkaBaslangic = 0.0,
    RetainingSoil? GeriDolgu = null,
    double? DfBaslangic = null,
    double ArkaZeminDerinligi = 0.0,
    bool DisOnerisi = true);

/// <summary>C1 ve temel kalınlığı alt sınırları.</summary>
public sealed record RetainingSihirbazMinKalinlik(
    double C1Min,
    double TbMin,
    bool Duz = true,
    double GovdeYuksekligi = 0.0)
{
    // Mühendislik alt sınırları.
    public const double EnAzKalinlik = 0.2;
    /// <summary>
    /// Being a const, this value is copied into every assembly that references it when that
    /// assembly is compiled, so a change here reaches those assemblies only after they are rebuilt.
    /// It is a separate floor from EnAzKalinlik and higher (0.35 against 0.2).
    /// </summary>
    public const double EnAzTemelKalinligi = 0.35;
}
