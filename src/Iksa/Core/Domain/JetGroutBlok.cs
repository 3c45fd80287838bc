namespace Iksa.Core.Domain;

/// <summary>
/// Jet grout blok girdisi — zemin iyileştirme zonu.
/// </summary>
public sealed class JetGroutBlok
{
    /// <summary>
    /// `var` is a contextual keyword, so it is valid as a field name here.
    /// </summary>
    private bool var;
    /// <summary>Jet grout zonu tanımlıysa true.</summary>
    public bool Var { get => var; set => var = value; }
    /// <summary>Zon derinliği (m). Varsayılan 3.</summary>
    public double DerinlikM { get => derinlikM; set => derinlikM = value; }
    private double derinlikM = 3.0;
    /// <summary>Zon genişliği (m). Varsayılan 3.</summary>
    public double GenislikM { get => genislikM; set => genislikM = value; }
    private double genislikM = 3.0;
    /// <summary>Qu (kPa) — blok tek eksenli basınç dayanımı. Varsayılan 3000 kPa.</summary>
    public double QuKpa { get => quKpa; set => quKpa = value; }
    private double quKpa = 3000.0;
    /// <summary>A (-) — blok birim alan oranı. Varsayılan 0.8.</summary>
    public double AlanOrani { get => alanOrani; set => alanOrani = value; }
    private double alanOrani = 0.8;
    /// <summary>Eta (-) — blok tarafında etkili fraksiyon (0..1). Varsayılan 0.5.</summary>
    public double Eta { get => eta; set => eta = value; }
    /// <summary>
    /// The setter does not enforce the 0..1 range, so callers must keep Eta within it.
    /// </summary>
    private double eta = 0.5;
    /// <summary>E.Jet (kPa) — blok elastik modülü.</summary>
    public double EJetKpa { get => eJetKpa; set => eJetKpa = value; }
    /// <summary>
    /// 1,000,000 kPa equals 1 GPa.
    /// </summary>
    private double eJetKpa = 1_000_000.0;
}
