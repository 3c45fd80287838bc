/*
 * Holds an array of ints, a string-to-int dictionary and several numbers as settable properties.
 * Ratio, ClampedRatio and IsBelowOne are the only computed members, and all three are recomputed
 * from Weight and Total on every read.
 */
using System;
using System.Collections.Generic;

namespace Dialogs;

internal sealed class Statistics
{
    private int[] buckets = Array.Empty<int>();

    private double weight = 1.0;

    private double total;

    private double baseValue;

    private double exponent;

    private int capacity;

    private Dictionary<string, int> lookup = new Dictionary<string, int>();

    public int[] Buckets
    {
        get => buckets;
        set => buckets = value;
    }

    public double Total
    {
        get => total;
        set => total = value;
    }

    /// <summary>
    /// Total is raised to at least 1e-12, so a zero or negative Total never divides by zero: Weight
    /// 1.0 with Total 0 gives 1e12, and with Total 4.0 gives 0.25, making ClampedRatio 1.0 and
    /// IsBelowOne true.
    /// </summary>
    public double Ratio => Weight / Math.Max(1e-12, Total);

    public double ClampedRatio => Math.Max(1.0, Ratio);

    public bool IsBelowOne => Ratio < 1.0;

    public double Weight
    {
        get => weight;
        set => weight = value;
    }

    public double BaseValue
    {
        get => baseValue;
        set => baseValue = value;
    }

    public double Exponent
    {
        get => exponent;
        set => exponent = value;
    }

    public int Capacity
    {
        get => capacity;
        set => capacity = value;
    }

    public Dictionary<string, int> Lookup
    {
        get => lookup;
        set => lookup = value;
    }
}
