namespace Dialogs;

/// <summary>
/// The eight fitted parameters of a layer's modulus-reduction model, in the order the grid and
/// the channel settings give them. The calculations read them by position (a() … E()).
/// </summary>
internal sealed record class ModelParameters(
    double ShearModulus,
    double Density,
    double Depth,
    double Velocity,
    double Damping,
    double Porosity,
    double Saturation,
    double YieldStrain)
{
    public double a() => ShearModulus;
    public double B() => Density;
    public double b() => Depth;
    public double C() => Velocity;
    public double c() => Damping;
    public double D() => Porosity;
    public double d() => Saturation;
    public double E() => YieldStrain;
    public double Coefficient1() => ShearModulus;
    public double Coefficient2() => Density;
    public double Coefficient3() => Depth;
    public double Coefficient4() => Velocity;
    public double Coefficient5() => Damping;
    public double Coefficient6() => Porosity;
    public double Coefficient7() => Saturation;
    public double Coefficient8() => YieldStrain;
}

/// <summary>Names a parameter of <see cref="ModelParameters"/>, in the same order.</summary>
internal enum ParameterKey
{
    ShearModulus,
    Density,
    Depth,
    Velocity,
    Damping,
    Porosity,
    Saturation,
    YieldStrain
}

/// <summary>A problem found in a parameter set, with its Turkish and English text.</summary>
internal sealed class ValidationIssue(ParameterKey[] parameters, string textTr, string textEn)
{
    public ParameterKey[] Parameters() => parameters;
    public string TextTr() => textTr;
    public string TextEn() => textEn;
    public string Title() => Lang.IsEnglish ? textEn : textTr;
}
