using Iksa.Core.Models.ConcreteDesign;
using System;

namespace Iksa.Core.Services;

public sealed class MaterialEngine
{
    public double ConcreteStress(MaterialModel material, double strain)
    {
        // Equivalent rectangular stress block. Compression is positive;
        // concrete carries no tensile stress.
        if (strain <= 0.0 || strain < material.EpsilonCu * (1.0 - material.K1) - 1e-15)
            return 0.0;
        return material.Fcd;
    }

    /// <summary>
    /// The steel is elastic up to ±Fyd and keeps the sign of the strain.
    /// </summary>
    public double SteelStress(MaterialModel material, double strain)
        => Math.Clamp(material.Es * strain, -material.Fyd, material.Fyd);
}
