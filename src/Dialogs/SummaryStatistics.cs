using System.Collections.Generic;

namespace Dialogs;

/// <summary>
/// One scored point of a layer fit (ChartCalculations.BuildSummary): A level, a measured value,
/// B model value, b measured ratio, C weighted integral, c fitted value, D fourth input,
/// d primary solution, E degradation. Each slot is written with X(value) and read with X().
/// </summary>
internal sealed class ModeShape
{
    private double level, measured, model, ratio, integral, fitted, fourth, primary, degradation;

    public double A() => level;
    public void A(double value) => level = value;
    public double a() => measured;
    public void a(double value) => measured = value;
    public double B() => model;
    public void B(double value) => model = value;
    public double b() => ratio;
    public void b(double value) => ratio = value;
    public double C() => integral;
    public void C(double value) => integral = value;
    public double c() => fitted;
    public void c(double value) => fitted = value;
    public double D() => fourth;
    public void D(double value) => fourth = value;
    public double d() => primary;
    public void d(double value) => primary = value;
    public double E() => degradation;
    public void E(double value) => degradation = value;
}

/// <summary>
/// Result of ChartCalculations.BuildSummary: the scored points, the base value, seven error
/// measures (RMS and maximum within the threshold, over all points, maximum beyond it, RMS and
/// maximum gap) and the coverage ratio.
/// </summary>
internal sealed class SummaryStatistics
{
    private List<ModeShape> modes = new List<ModeShape>();
    private double baseValue, measure1, measure2, measure3, measure4, measure5, measure6, measure7, coverage;

    public void A(List<ModeShape> value) => modes = value ?? new List<ModeShape>();
    public void A(double value) => baseValue = value;
    public void a(double value) => measure1 = value;
    public void B(double value) => measure2 = value;
    public void b(double value) => measure3 = value;
    public void C(double value) => measure4 = value;
    public void c(double value) => measure5 = value;
    public void D(double value) => measure6 = value;
    public void d(double value) => measure7 = value;
    public void E(double value) => coverage = value;

    public List<ModeShape> Modes() => modes;
    public double BaseValue() => baseValue;
    public double Measure1() => measure1;
    public double Measure2() => measure2;
    public double Measure3() => measure3;
    public double Measure4() => measure4;
    public double Measure5() => measure5;
    public double Measure6() => measure6;
    public double Measure7() => measure7;
    public double Coverage() => coverage;
}
