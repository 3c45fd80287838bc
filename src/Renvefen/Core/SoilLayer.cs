namespace Renvefen.Core;

public sealed class SoilLayer
{
    private int number;
    public int Number { get => number; set => number = value; }

    private string name = string.Empty;
    public string Name { get => name; set => name = value; }

    private MaterialKind kind;
    public MaterialKind Kind { get => kind; set => kind = value; }

    public Polyline TopBoundary { get; set; } = new();

    private double unitWeight = 18.0;
    public double UnitWeight { get => unitWeight; set => unitWeight = value; }

    private double saturatedUnitWeight = 20.0;
    public double SaturatedUnitWeight { get => saturatedUnitWeight; set => saturatedUnitWeight = value; }

    private double cohesion;
    public double Cohesion { get => cohesion; set => cohesion = value; }

    private double frictionAngle = 30.0;
    public double FrictionAngle { get => frictionAngle; set => frictionAngle = value; }

    private double undrainedShearStrength;
    public double UndrainedShearStrength { get => undrainedShearStrength; set => undrainedShearStrength = value; }

    private StrengthModel strengthModel = StrengthModel.MohrCoulomb;
    public StrengthModel StrengthModel { get => strengthModel; set => strengthModel = value; }

    private bool isImpenetrable;
    public bool IsImpenetrable { get => isImpenetrable; set => isImpenetrable = value; }

    private int argbColor = unchecked((int)0xFFC5B394);
    public int ArgbColor { get => argbColor; set => argbColor = value; }

    private double elasticModulusMpa;
    /// <summary>
    /// Elastik (Young) modülü [MPa]; 0 = girilmemiş.
    /// </summary>
    public double ElasticModulusMpa { get => elasticModulusMpa; set => elasticModulusMpa = value; }

    public const double VarsayilanPoissonExport = 0.3;

    private double poissonRatio;
    /// <summary>
    /// Poisson oranı; 0 = girilmemiş → ihraçta <see cref="VarsayilanPoissonExport"/> (0,30) kullanılır.
    /// </summary>
    public double PoissonRatio { get => poissonRatio; set => poissonRatio = value; }

    private double oedometricModulusMpa;
    /// <summary>
    /// Edometrik modül [MPa]. ≤ 0 ise ihraçta <see cref="ElasticModulusMpa"/> ve
    /// <see cref="PoissonRatio"/>'ndan Eoed = E(1-ν)/((1+ν)(1-2ν)) ile hesaplanır.
    /// </summary>
    public double OedometricModulusMpa { get => oedometricModulusMpa; set => oedometricModulusMpa = value; }

    private double dilatancyAngle;
    /// <summary>
    /// Dilatasyon (ψ) açısı [°]; 0 → ihraçta max(φ−30°, 0) kullanılır.
    /// </summary>
    public double DilatancyAngle { get => dilatancyAngle; set => dilatancyAngle = value; }

    /// <summary>
    /// İhraçta yazılan dilatasyon açısı: girilmişse o, yoksa max(φ−30°, 0).
    /// </summary>
    public double DilatancyForExport() =>
        DilatancyAngle > 1e-9 ? DilatancyAngle : Math.Max(FrictionAngle - 30.0, 0.0);

    /// <summary>Young modülü tanımlı mı?</summary>
    public bool HasElasticModulus => ElasticModulusMpa > 1e-9;

    /// <summary>Poisson oranı gerçek aralıkta tanımlı mı (0 &lt; ν &lt; 0,5)?</summary>
    public bool HasPoissonRatio => PoissonRatio > 1e-9 && PoissonRatio < 0.5;

    /// <summary>Hem E hem ν girilmiş mi?</summary>
    public bool HasElasticStiffness => HasElasticModulus && HasPoissonRatio;

    /// <summary>
    /// Edometrik modül: Eoed = E(1-ν)/((1+ν)(1-2ν)). ν, 0..0,49 aralığına sınırlanır;
    /// 0,49'un üstündeyse <paramref name="clipped"/> true olur. E ≤ 0 ise 0 döner.
    /// </summary>
    public static double OedometricFromYoung(double youngModulus, double poissonRatio, out bool clipped)
    {
        // Values above 0.49 are clamped so that (1-2ν) stays positive. At ν = 0.49 the denominator
        // is 1.49·0.02 = 0.0298, so Eoed ≈ 17.1·E.
        clipped = poissonRatio > 0.49;
        double nu = Math.Clamp(poissonRatio, 0.0, 0.49);
        double paydaNu = (1 + nu) * (1 - 2 * nu);
        if (youngModulus <= 0 || paydaNu <= 1e-9)
            return 0.0;
        // Example: E = 10000 kPa and ν = 0.3 give 10000·0.7 / (1.3·0.4) ≈ 13462 kPa.
        return youngModulus * (1 - nu) / paydaNu;
    }

    /// <summary>
    /// İhraçta kullanılan Eoed [kPa]: girilmiş OedometricModulusMpa; yoksa E ve ν'den
    /// hesaplanan değer; E de yoksa 0.
    /// </summary>
    public double OedometricForExportKpa(out bool derived, out bool clipped)
    {
        derived = false;
        clipped = false;
        // An entered Eoed takes precedence and is converted from MPa to kPa (×1000). In that case,
        // derived and clipped stay false.
        if (OedometricModulusMpa > 1e-9)
            return OedometricModulusMpa * 1000.0;
        if (! HasElasticModulus)
            return 0.0;
        // If ν is missing or outside (0, 0.5), 0.30 is used. An entered ν between 0.49 and 0.5 is
        // clamped and reported through clipped.
        derived = true;
        return OedometricFromYoung(ElasticModulusMpa * 1000.0,
            HasPoissonRatio ? PoissonRatio : VarsayilanPoissonExport, out clipped);
    }

    public SoilLayer Clone()
    {
        // MemberwiseClone copies the scalar fields. TopBoundary is cloned separately so that
        // editing the copy's boundary leaves the original unchanged.
        SoilLayer clone = (SoilLayer)MemberwiseClone();
        clone.TopBoundary = TopBoundary.Clone();
        return clone;
    }

    /// <summary>
    /// Under the undrained model, cu replaces c and φ is taken as 0 (see EffectiveFrictionAngle).
    /// </summary>
    public double EffectiveCohesion =>
        StrengthModel == StrengthModel.Undrained ? UndrainedShearStrength : Cohesion;

    private double undrainedStrengthIncrease;
    /// <summary>Bu katmana özel derinlikle artan drenajsız kayma dayanımı gradyanı [kPa/m].</summary>
    public double UndrainedStrengthIncrease { get => undrainedStrengthIncrease; set => undrainedStrengthIncrease = value; }

    /// <summary>Artış yalnız drenajsız killerde (φ≈0) uygulanır; zemin dışı ve geçilemez katmanlarda KULLANILMAZ.</summary>
    public bool CuArtisiUygulanir =>
        Kind == MaterialKind.Soil && !IsImpenetrable &&
        (StrengthModel == StrengthModel.Undrained || (FrictionAngle <= 0.01 && Cohesion > 0.0));

    /// <summary>Bu katmanın etkin derinlik-artışı gradyanı [kPa/m]: katman değeri, yoksa
    /// ayar varsayılanı.</summary>
    public double CuArtisiEtkin(AnalysisSettings ayar)
        => CuArtisiUygulanir
            ? (UndrainedStrengthIncrease > 0 ? UndrainedStrengthIncrease : Math.Max(0.0, ayar.CuArtisiVarsayilan))
            : 0.0;

    /// <summary>True ise etkin artış AYAR'dan geliyor (UI'da bilgi notu için).</summary>
    public bool CuArtisiAyardan => CuArtisiUygulanir && !(UndrainedStrengthIncrease > 0);

    /// <summary>
    /// Undrained layers always report φ = 0, whatever FrictionAngle holds.
    /// </summary>
    public double EffectiveFrictionAngle =>
        StrengthModel == StrengthModel.Undrained ? 0.0 : FrictionAngle;
}
