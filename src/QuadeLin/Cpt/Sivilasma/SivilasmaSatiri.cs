/*
 * A per-depth record filled by the liquefaction pass. KSigma and Msf start at 1, so an unset
 * factor leaves CRR unchanged. Sivilasiyor is derived from Fs < 1 rather than stored. Nullable
 * members stay null where a branch or an early exit does not compute them; Kc, for example, is set
 * only by the NCEER branch.
 */
namespace QuadeLin.Cpt.Sivilasma;

/// <summary>Tek bir derinlik satırı için sıvılaşma hesap sonucu.</summary>
public sealed class SivilasmaSatiri
{
    public double Z { get; set; }
    public double Dz { get; set; }
    public double? Ic { get; set; }
    public double Rd { get; set; }
    public double Csr { get; set; }
    public double? Qc1N { get; set; }
    public double? Kc { get; set; }
    public double? Qc1Ncs { get; set; }
    public double? Crr75 { get; set; }
    public double KSigma { get; set; } = 1.0;
    public double Msf { get; set; } = 1.0;
    public double? Crr { get; set; }
    public double Fs { get; set; }
    public bool Sivilasiyor => Fs < 1.0;
    public bool GerekliAltinda { get; set; }
    public bool OturmaBolgesi { get; set; }
    public double EvYuzde { get; set; }
    public double OturmaMm { get; set; }
    public double LpiArtisi { get; set; }
    public string Not { get; set; } = string.Empty;
}
