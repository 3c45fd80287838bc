/*
 * Holds material grades with their strengths and moduli in kPa, plus a tensile strength derived
 * from the concrete strength.
 */
using System;

namespace Iksa.Core.Domain;

public sealed class MaterialSelection
{
    public string ConcreteGrade { get; set; } = "C30"; // Sinif
    public double ConcreteFck { get; set; } = 30000; // kPa
    public double ConcreteE { get; set; } = 32000000; // kPa
    /// <summary>
    /// Converts fck from kPa to MPa, applies 0.35·√fck and converts back, so 30000 kPa gives
    /// 0.35·√30 ≈ 1.917 MPa, about 1917 kPa. Max(1, …) keeps the root defined when fck is zero or
    /// negative.
    /// </summary>
    public double ConcreteFctk => 0.35 * Math.Sqrt(Math.Max(1, ConcreteFck) / 1000) * 1000;

    public string RebarGrade { get; set; } = "B420C"; // Sinif
    public double RebarFyk { get; set; } = 420000; // kPa
    public double RebarE { get; set; } = 200000000; // kPa

    public string SteelGrade { get; set; } = "S355"; // Sinif
    public double SteelFy { get; set; } = 355000; // kPa
    public double SteelE { get; set; } = 200000000; // kPa

    public double ConcreteUnitWeight { get; set; } = 25;
    public double SteelUnitWeight { get; set; } = 78.5;

}
