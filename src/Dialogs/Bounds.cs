/*
 * Holds a title, a subtitle, an array of values and four optional numbers. Every property is a
 * plain get and set over its field, and nothing here computes or validates them.
 */
using Resources = GarbeRia.Resources;
using System;

namespace Dialogs;

internal sealed class Bounds
{
    private string subtitle = Resources.Messages.ai();

    /// <summary>
    /// Starts as an empty array instead of null, so readers can take Length before anything is
    /// assigned. The setter still accepts null.
    /// </summary>
    private double[] values = Array.Empty<double>();

    private string title = Resources.Messages.ai();

    /// <summary>
    /// Null means no value has been stored. Nothing in this class derives Minimum, Maximum, Average
    /// or Spread from Values, so they can disagree with it.
    /// </summary>
    private double? minimum;

    private double? maximum;

    private double? average;

    private double? spread;

    public string Title
    {
        get => title;
        set => title = value;
    }

    public string Subtitle
    {
        get => subtitle;
        set => subtitle = value;
    }

    public double[] Values
    {
        get => values;
        set => values = value;
    }

    public double? Minimum
    {
        get => minimum;
        set => minimum = value;
    }

    public double? Maximum
    {
        get => maximum;
        set => maximum = value;
    }

    public double? Average
    {
        get => average;
        set => average = value;
    }

    public double? Spread
    {
        get => spread;
        set => spread = value;
    }
}
