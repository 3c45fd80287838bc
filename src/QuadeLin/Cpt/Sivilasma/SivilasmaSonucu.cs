/*
 * Holds the summary of one run and its rows in input order. Satirlar and Uyarilar are get-only
 * lists created empty, so callers add to them instead of replacing them. Msf holds the global
 * factor, or the BI2014 row average.
 */
namespace QuadeLin.Cpt.Sivilasma;

/// <summary>Sıvılaşma hesabının satırları ve özet değerleri.</summary>
public sealed class SivilasmaSonucu
{
    public SivilasmaYontemi Yontem { get; set; }
    public double Msf { get; set; }
    public List<SivilasmaSatiri> Satirlar { get; } = new();
    public double FsMin { get; set; }
    public double FsMinDerinlik { get; set; }
    public double SivilasanKalinlik { get; set; }
    public double GerekliAltiKalinlik { get; set; }
    public double ToplamOturmaMm { get; set; }
    public double Lpi { get; set; }
    public string LpiRiski { get; set; } = string.Empty;
    public List<string> Uyarilar { get; } = new();
}
