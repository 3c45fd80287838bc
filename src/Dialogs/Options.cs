/*
 * Holds settings as plain properties: seven nullable doubles that start as null and ten values
 * that start with fixed defaults. Every setter stores what it is given without range checks, so
 * any limits must be enforced by the code that reads these values. No property depends on another,
 * so they can be assigned in any order.
 */
namespace Dialogs;

internal sealed class Options
{
    /// <summary>
    /// The seven nullable fields start as null, which keeps "not set" apart from a set value of
    /// 0.0.
    /// </summary>
    private double? cutoff;

    private double? ceiling;

    private double? floor;

    private double? baseline;

    private double? offset;

    private double? scale;

    private double? limit;

    /// <summary>
    /// Of the non-nullable fields, epsilon, lineSpacing, threshold, multiplier and maxLength are
    /// doubles, and columnWidth, decimals and padding are ints.
    /// </summary>
    private double epsilon = 0.01;

    private int columnWidth = 11;

    private double lineSpacing = 1.0;

    private int decimals = 3;

    private bool showHeader = true;

    private double threshold = 0.5;

    private double multiplier = 2.0;

    private bool autoScale = true;

    private double maxLength = 10.0;

    private int padding = 5;

    /// <summary>
    /// Zero or negative widths are stored as given.
    /// </summary>
    public int ColumnWidth
    {
        get => columnWidth;
        set => columnWidth = value;
    }

    public double LineSpacing
    {
        get => lineSpacing;
        set => lineSpacing = value;
    }

    /// <summary>
    /// Not clamped, so a negative count is kept as is.
    /// </summary>
    public int Decimals
    {
        get => decimals;
        set => decimals = value;
    }

    public bool ShowHeader
    {
        get => showHeader;
        set => showHeader = value;
    }

    public double Threshold
    {
        get => threshold;
        set => threshold = value;
    }

    public double Multiplier
    {
        get => multiplier;
        set => multiplier = value;
    }

    public double? Cutoff
    {
        get => cutoff;
        set => cutoff = value;
    }

    public double? Ceiling
    {
        get => ceiling;
        set => ceiling = value;
    }

    public double? Floor
    {
        get => floor;
        set => floor = value;
    }

    public double? Baseline
    {
        get => baseline;
        set => baseline = value;
    }

    public double? Offset
    {
        get => offset;
        set => offset = value;
    }

    public double? Scale
    {
        get => scale;
        set => scale = value;
    }

    public double? Limit
    {
        get => limit;
        set => limit = value;
    }

    public double Epsilon
    {
        get => epsilon;
        set => epsilon = value;
    }

    public bool AutoScale
    {
        get => autoScale;
        set => autoScale = value;
    }

    public double MaxLength
    {
        get => maxLength;
        set => maxLength = value;
    }

    public int Padding
    {
        get => padding;
        set => padding = value;
    }
}
