/*
 * Describes one mesh type by its steel area per direction in mm2/m, optional bar diameters and
 * spacings, and which direction stands vertical. The vertical and horizontal areas are picked from
 * the boyuna and enine values by BoyunaDusey. Yonlu gives the opposite orientation without
 * changing the original. CapMetni builds a text for both bars only when both diameters are known.
 */
using System;
using System.Globalization;

namespace Renvefen.Core;

/// <summary>
/// Hasır tipi. Boyuna ve enine tel farklı çap olabildiği için ayrı alanlar kullanılır.
/// AsDuseyMm2PerM / AsYatayMm2PerM, <see cref="BoyunaDusey"/>'e göre hangi yönün düşey
/// geldiğini dikkate alarak verir; varsayılan BoyunaDusey=true'dur.
/// </summary>
public sealed class HasirTipi
{
    public string Ad { get; init; } = string.Empty;
    public char Seri { get; init; }

    public double AsBoyunaMm2PerM { get; init; }
    public double AsEnineMm2PerM { get; init; }

    /// <summary>
    /// Example: with AsBoyunaMm2PerM 257 and AsEnineMm2PerM 131, BoyunaDusey true gives 257
    /// vertical and 131 horizontal, and false swaps them.
    /// </summary>
    public double AsDuseyMm2PerM => BoyunaDusey ? AsBoyunaMm2PerM : AsEnineMm2PerM;
    public double AsYatayMm2PerM => BoyunaDusey ? AsEnineMm2PerM : AsBoyunaMm2PerM;

    /// <summary>
    /// Returns the same instance when the orientation already matches. Otherwise it copies every
    /// init property into a new object, so any property added to the class must also be listed
    /// here.
    /// </summary>
    public HasirTipi Yonlu(bool boyunaDusey) => boyunaDusey == BoyunaDusey ? this : new HasirTipi
    {
        Ad = Ad, Seri = Seri, AsBoyunaMm2PerM = AsBoyunaMm2PerM, AsEnineMm2PerM = AsEnineMm2PerM,
        CapBoyunaMm = CapBoyunaMm, CapEnineMm = CapEnineMm, AralikBoyunaMm = AralikBoyunaMm,
        AralikEnineMm = AralikEnineMm, Katalogda = Katalogda, BoyunaDusey = boyunaDusey
    };

    /// <summary>Yalnız 'R' serisi için yön etiketi; diğerlerinde boş.</summary>
    public string YonMetni() => Seri == 'R' ? (BoyunaDusey ? Diagnostics.Pick(baa.bdm.QD(), baa.bdm.Qd()) : Diagnostics.Pick(baa.bdm.QC(), baa.bdm.Qc())) : string.Empty;

    public double ToplamAsMm2PerM => AsBoyunaMm2PerM + AsEnineMm2PerM;

    public double? CapBoyunaMm { get; init; }
    public double? CapEnineMm { get; init; }
    public double? AralikBoyunaMm { get; init; }
    public double? AralikEnineMm { get; init; }
    public bool Katalogda { get; init; }
    public bool BoyunaDusey { get; init; } = true;
    public string CapMetni(IFormatProvider? bicim = null)
    {
        IFormatProvider? saglayici = bicim;
        // Without a format provider, numbers are written in the invariant culture.
        if (saglayici == null)
        {
            saglayici = CultureInfo.InvariantCulture;
        }

        double? capBoyunaMm = CapBoyunaMm;
        if (capBoyunaMm.HasValue)
        {
            double? capEnineMm = CapEnineMm;
            if (capEnineMm.HasValue)
            {
                return TelMetni(capBoyunaMm.GetValueOrDefault(), AralikBoyunaMm, saglayici) + baa.bdm.hN() + TelMetni(capEnineMm.GetValueOrDefault(), AralikEnineMm, saglayici);
            }
        }

        return string.Empty;
        // The spacing part is added only when that direction's spacing is present. A missing
        // spacing still leaves the diameter.
        static string TelMetni(double cap, double? aralik, IFormatProvider saglayici)
        {
            return baa.bdm.QE() + cap.ToString(baa.bdm.Dj(), saglayici) + ((!aralik.HasValue) ? string.Empty : (baa.bdm.Qe() + aralik.GetValueOrDefault().ToString(baa.bdm.BA(), saglayici)));
        }
    }
}
