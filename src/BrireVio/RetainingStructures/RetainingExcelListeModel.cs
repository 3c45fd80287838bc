/*
 * Holds the data for an Excel list of walls: a context record with the settings, the active wall,
 * the existing names and the wall count, and a mutable result that pairs one input row with its
 * wall and collects check values, messages, notes and warnings.
 */
namespace BrireVio.RetainingStructures;

internal sealed record RetainingExcelListeBaglam(
    RetainingModuleSettings Ayar,
    RetainingWallAlternative AktifDuvar,
    IReadOnlyList<string> MevcutAdlar,
    int MevcutDuvarSayisi);

internal sealed class RetainingExcelListeSonuc
{
    public RetainingExcelListeSonuc(RetainingExcelDuvarSatiri satir, RetainingWallAlternative duvar)
    {
        Satir = satir;
        Duvar = duvar;
    }

    public RetainingExcelDuvarSatiri Satir { get; }
    public RetainingWallAlternative Duvar { get; }
    public bool Cozuldu { get; set; }
    public double B { get; set; }
    public double Kayma { get; set; }
    public double Devrilme { get; set; }
    public double Tasima { get; set; }
    public double EOrani { get; set; }
    public bool AnalizKostu { get; set; }
    public string SihirbazMesaji { get; set; } = string.Empty;
    public string YonetenTahkik { get; set; } = string.Empty;
    public List<string> Notlar { get; } = new();
    public List<string> Uyarilar { get; } = new();

    /// <summary>
    /// True when either this result or its row has warnings, and always true while Cozuldu is
    /// false.
    /// </summary>
    public bool UyariVar => Uyarilar.Count > 0 || Satir.Uyarilar.Count > 0 || !Cozuldu;
}
