/*
 * Holds one experiment's settings and its list of measurements as fields behind plain get/set
 * properties. Nothing in it computes or validates values.
 */
using System.Collections.Generic;

namespace Dialogs;

internal sealed class Experiment
{
    /// <summary>
    /// Created once and exposed only through a getter, so callers can add or remove measurements in
    /// place but can never replace the list itself.
    /// </summary>
    private readonly List<Measurement> samples = new List<Measurement>();
    /// <summary>
    /// Six fields start as NaN, unlike scale and delay. Any comparison with NaN is false and
    /// arithmetic with it yields NaN, so readers should test these with double.IsNaN.
    /// </summary>
    private double tolerance = double.NaN;
    private double scale = 1.0;
    private double offset = double.NaN;
    private double delay = 5.0;
    private double limit = double.NaN;
    private double gain = double.NaN;
    private string title = string.Empty;
    private double weight = double.NaN;
    private double bias = double.NaN;
    private bool isEnabled;

    public List<Measurement> Samples
    {
        get { return samples; }
    }

    public double Tolerance
    {
        get { return tolerance; }
        set { tolerance = value; }
    }

    public double Scale
    {
        get { return scale; }
        set { scale = value; }
    }

    public ResponseMode Options
    {
        get { return options; }
        set { options = value; }
    }

    public DefaultStyles Source
    {
        get { return source; }
        set { source = value; }
    }

    public double Offset
    {
        get { return offset; }
        set { offset = value; }
    }

    public double Delay
    {
        get { return delay; }
        set { delay = value; }
    }

    public double Limit
    {
        get { return limit; }
        set { limit = value; }
    }

    public double Gain
    {
        get { return gain; }
        set { gain = value; }
    }

    public string Title
    {
        get { return title; }
        set { title = value; }
    }

    public double Weight
    {
        get { return weight; }
        set { weight = value; }
    }

    public double Bias
    {
        get { return bias; }
        set { bias = value; }
    }

    public bool IsEnabled
    {
        get { return isEnabled; }
        set { isEnabled = value; }
    }

    /// <summary>
    /// Declared after the properties, but it still starts at its type's default value because
    /// nothing here assigns it.
    /// </summary>
    private ResponseMode options;

    private DefaultStyles source;
}
