/*
 * Holds one sample's laboratory test values, mostly as nullable numbers where null means no value,
 * for System.Text.Json serialization. Plasticity figures are derived on the fly from LL, PL and
 * water content. Only PI among them is serialized, and unmatched JSON properties are kept in Ek.
 */
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace VeriRaporu.Model;

/// <summary>Geoteknik laboratuvar deney sonuçları.</summary>
public sealed class LabSonucu
{
    public string NumuneKimligi { get; set; } = string.Empty;
    public string LabRaporNo { get; set; } = string.Empty;
    public string DeneyTarihi { get; set; } = string.Empty;
    public double? SuMuhtevasiYuzde { get; set; }
    public double? DogalBhaTm3 { get; set; }
    public double? KuruBhaTm3 { get; set; }
    public double? OzgulAgirlik { get; set; }
    public double? BoslukOrani { get; set; }
    public double? LL { get; set; }
    public double? PL { get; set; }
    /// <summary>
    /// When true, PI and PlLldenBuyuk are both false or null whatever LL and PL hold.
    /// </summary>
    public bool NonPlastik { get; set; }
    public double? Cakil3InchUstuYuzde { get; set; }
    public double? No4KalanYuzde { get; set; }
    public double? No200GecenYuzde { get; set; }
    public double? KilYuzde { get; set; }
    public double? Cu { get; set; }
    public double? Cc { get; set; }
    public string UscsFoy { get; set; } = string.Empty;
    public double? KesmeKutusuCKpa { get; set; }
    public double? KesmeKutusuPhiDerece { get; set; }
    public string UcEksenliTur { get; set; } = string.Empty;
    public double? UcEksenliCKpa { get; set; }
    public double? UcEksenliPhiDerece { get; set; }
    public double? UcEksenliCuKpa { get; set; }
    public double? SerbestBasincQuKpa { get; set; }
    public double? KonsolidasyonCc { get; set; }
    public double? KonsolidasyonCr { get; set; }
    public double? OnKonsolidasyonKpa { get; set; }
    public double? CvM2Yil { get; set; }
    public double? SismeBasinciKpa { get; set; }
    public double? SismeYuzdesi { get; set; }
    public double? NoktaYukuIs50Mpa { get; set; }
    public double? KayaUcsMpa { get; set; }
    public double? KayaBhaTm3 { get; set; }
    public double? Ph { get; set; }
    public double? SulfatMgL { get; set; }
    public double? KlorurMgL { get; set; }
    public double? OrganikMaddeYuzde { get; set; }

    public string Aciklama { get; set; } = string.Empty;

    /// <summary>
    /// Gives LL minus PL only when both exist, the sample is not flagged non-plastic and PL does
    /// not exceed LL; for example LL 45 and PL 20 give 25.
    /// </summary>
    public double? PI => !NonPlastik && LL.HasValue && PL.HasValue && PL.Value <= LL.Value ? LL.Value - PL.Value : (double?)null;
    /// <summary>
    /// Flags exactly the case where PI is withheld because PL exceeds LL.
    /// </summary>
    [JsonIgnore] public bool PlLldenBuyuk => !NonPlastik && LL.HasValue && PL.HasValue && PL.Value > LL.Value;
    /// <summary>
    /// Computes (LL - w) / PI and needs PI above zero, so PL equal to LL yields null; w 30, LL 45,
    /// PI 25 give 0.6.
    /// </summary>
    [JsonIgnore] public double? KivamIndisi => SuMuhtevasiYuzde is { } w && LL is { } ll && PI is { } pi && pi > 0 ? (ll - w) / pi : (double?)null;
    /// <summary>
    /// Computes (w - PL) / PI; w 30, PL 20, PI 25 give 0.4.
    /// </summary>
    [JsonIgnore] public double? LikitlikIndisi => SuMuhtevasiYuzde is { } w && PL is { } pl && PI is { } pi && pi > 0 ? (w - pl) / pi : (double?)null;

    /// <summary>
    /// Collects JSON properties matching no member on read and writes them back on write.
    /// </summary>
    [JsonExtensionData]
    public Dictionary<string, JsonElement>? Ek { get; set; }
}
