/*
 * Plain data holders for a saved project, with every value settable. They cover a drawing segment
 * given by its two end points and a role string, and a material with unit weights, strength
 * values, stiffness values and a colour. They also cover a region assignment at a point, with a
 * kind, a material index and a surcharge. None of these classes checks the values set on it.
 */
namespace Renvefen.Core.Uygulama
{
    /// <summary>Proje kaydındaki tek bir çizim parçası.</summary>
    public sealed class ProjectSegment
    {
        public double X1 { get; set; }
        public double Y1 { get; set; }
        public double X2 { get; set; }
        public double Y2 { get; set; }
        public string Role { get; set; } = baa.bdm.aEW();
    }

    /// <summary>Proje kaydındaki bir malzeme tanımı: birim hacim ağırlıkları, dayanım
    /// parametreleri, renk ve elastisite özellikleri.</summary>
    public sealed class ProjectMaterial
    {
        public string Name { get; set; } = string.Empty;
        public string Kind { get; set; } = baa.bdm.NX();
        public double UnitWeight { get; set; }
        public double SaturatedUnitWeight { get; set; }
        public double Cohesion { get; set; }
        public double FrictionAngle { get; set; }
        public string StrengthModel { get; set; } = baa.bdm.aEw();
        public double UndrainedShearStrength { get; set; }
        public double UndrainedStrengthIncrease { get; set; }
        public bool IsImpenetrable { get; set; }
        public int ArgbColor { get; set; }
        public double ElasticModulusMpa { get; set; }
        public double PoissonRatio { get; set; }
        public double OedometricModulusMpa { get; set; }
    }

    /// <summary>Proje kaydındaki bir bölge ataması.</summary>
    public sealed class ProjectAssignment
    {
        public double X { get; set; }
        public double Y { get; set; }
        public string Kind { get; set; } = baa.bdm.NX();
        /// <summary>
        /// MaterialIndex defaults to -1, which lies outside every zero-based list position.
        /// </summary>
        public int MaterialIndex { get; set; } = -1;
        public double SurchargePressure { get; set; }
    }
}
