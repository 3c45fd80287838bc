
/*
 * Holds the result of reading a wall list. There is a shared block of nullable values with its own
 * warnings, one row object per wall with geometry and load numbers plus warnings and errors, and
 * overall validity, an error text and general warnings.
 */
namespace BrireVio.RetainingStructures;

/// <summary>
/// Pairs a shared-block field with a key and label and unit texts in Tr and En forms.
/// </summary>
internal sealed record RetainingExcelOrtakTanimi(RetainingExcelOrtakAlan Alan, string Anahtar, string Tr, string En, string BirimTr, string BirimEn);

internal sealed class RetainingExcelOrtakBlok
{
    /// <summary>
    /// Nullable, so an absent shared value stays null rather than becoming zero.
    /// </summary>
    public double? Sds { get; set; }
    public double? R { get; set; }
    public double? ZeminPhi { get; set; }
    public double? ZeminC { get; set; }
    public double? ZeminE { get; set; }
    public double? ZeminMv { get; set; }
    public List<string> Uyarilar { get; } = new();
}

internal sealed class RetainingExcelDuvarSatiri
{
    public int ExcelSatir { get; set; }
    public int? No { get; set; }
    public string Ad { get; set; } = string.Empty;
    public double Yukseklik { get; set; }
    public double Kalinlik { get; set; }
    public double TemelKalinlik { get; set; }
    public double OnMin { get; set; }
    public double ArkaMin { get; set; }
    public double OnMax { get; set; }
    public double ArkaMax { get; set; }
    public double? UstKot { get; set; }
    public double GammaDolgu { get; set; }
    public double GammaZemin { get; set; }
    public double Df { get; set; }
    public double ArkaZeminDerinligi { get; set; }
    public double Boy { get; set; }
    public double DolguC { get; set; }
    public double DolguPhi { get; set; }
    public double Sursarj { get; set; }
    /// <summary>
    /// Only errors block a row; warnings never do.
    /// </summary>
    public bool Aktarilabilir => Hatalar.Count == 0;
    /// <summary>
    /// Recomputed on every read, for example 4 + 0.5 - 1 - 0.5 = 3.
    /// </summary>
    public double Hnet => Yukseklik + TemelKalinlik - Df - ArkaZeminDerinligi;
    public List<string> Uyarilar { get; } = new();
    public List<string> Hatalar { get; } = new();
}

internal sealed class RetainingExcelListeOkuma
{
    /// <summary>
    /// Set independently of Hata; nothing here keeps the two consistent.
    /// </summary>
    public bool Gecerli { get; set; }
    public string Hata { get; set; } = string.Empty;
    public RetainingExcelOrtakBlok Ortak { get; } = new();
    public List<RetainingExcelDuvarSatiri> Satirlar { get; } = new();
    public List<string> GenelUyarilar { get; } = new();
}
