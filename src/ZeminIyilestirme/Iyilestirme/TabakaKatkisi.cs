using System;

namespace ZeminIyilestirme.Iyilestirme;

/// <summary>
/// V0.2.4: Bir tabakanin kolon kapasitesine katkisi (ceper surtunmesi) icin sonuc satiri.
///   Ps = qs · As
/// </summary>
public sealed class TabakaKatkisi
{
    public int    Sira          { get; set; }
    public string Ad            { get; set; } = "";
    public string ZeminSinifi   { get; set; } = "";
    public double UstKotM       { get; set; }
    public double AltKotM       { get; set; }
    /// <summary>
    /// If the levels are reversed, thickness is 0 and no negative value results.
    /// </summary>
    public double EtkinKalinlikM => Math.Max(0, UstKotM - AltKotM);   // kalinlik (positive)
    public double CapM          { get; set; }
    public double SptOrt        { get; set; }
    public double CeperKpa      { get; set; }   // qs [kPa]
    public double CeperMpa      => CeperKpa / 1000.0;   // qs [MPa]
    public double CeperTonM2    => CeperKpa / 9.807;   // qs [ton/m²]
    /// <summary>
    /// Uses the stored CeperAlaniM2, not CapM and thickness, so the area must be set separately.
    /// Example: qs = 50 kPa, As = 7.54 m2 gives 377 kN, about 38.4 ton.
    /// </summary>
    public double SurtunmeKn    => CeperKpa * CeperAlaniM2;   // Ps=qs·As [kN]
    public double SurtunmeTon   => SurtunmeKn / 9.807;   // Ps [ton] (kN/g, g=9.807)
    public double FiDerece            { get; set; }
    public double CKpa          { get; set; }
    public double Alfa          { get; set; }
    public double K0            { get; set; }
    public double TanDelta      { get; set; }
    public double LcM           { get; set; }
    public bool   KritikDerinlikAktif { get; set; }
    public double SigmaVefKpa   { get; set; }
    public double CeperAlaniM2  { get; set; }
    /// <summary>
    /// 1.0 means no Idi reduction.
    /// </summary>
    public double IdiCarpani    { get; set; } = 1.0;   // Idi carpani f
    public string Not           { get; set; } = "";
}
