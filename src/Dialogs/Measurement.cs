/*
 * Carries one measurement's label and four numbers as settable properties. The label starts empty
 * and the numbers start at zero, with no check that Lower stays below Upper or that Step is
 * positive.
 */
namespace Dialogs;

internal sealed class Measurement
{
    private string label = string.Empty;
    private double lower;
    private double upper;
    private double step;
    private double scale;

    public string Label
    {
        get { return label; }
        set { label = value; }
    }

    public double Lower
    {
        get { return lower; }
        set { lower = value; }
    }

    public double Upper
    {
        get { return upper; }
        set { upper = value; }
    }

    public double Step
    {
        get { return step; }
        set { step = value; }
    }

    public double Scale
    {
        get { return scale; }
        set { scale = value; }
    }
}
