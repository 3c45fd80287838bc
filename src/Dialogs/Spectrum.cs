/*
 * Stores a spectrum's name, text lists, numeric entries and four parameters. A static helper turns
 * two wavelength inputs and a sampling frequency into one response value.
 */
using System.Collections.Generic;

namespace Dialogs;

internal sealed class Spectrum
{
    /// <summary>
    /// Each entry pairs a path with five numbers. The field is readonly, but its contents can still
    /// be changed through Entries.
    /// </summary>
    private readonly List<(string Path, double TE, double Zamak, double Agr, double Teta, double SSI)> entries =
        new List<(string, double, double, double, double, double)>();

    private string name = string.Empty;
    private string description = string.Empty;
    private readonly List<string> tags = new List<string>();
    private readonly List<string> labels = new List<string>();
    private readonly List<string> notes = new List<string>();
    private double stiffness;
    private double mass = double.NaN;
    private double damping = double.NaN;
    private double gain = double.NaN;

    public List<(string Path, double TE, double Zamak, double Agr, double Teta, double SSI)> Entries
    {
        get { return entries; }
    }

    public string Name
    {
        get { return name; }
        set { name = value; }
    }

    public string Description
    {
        get { return description; }
        set { description = value; }
    }

    public List<string> Tags
    {
        get { return tags; }
    }

    public List<string> Labels
    {
        get { return labels; }
    }

    public List<string> Notes
    {
        get { return notes; }
    }

    public double Stiffness
    {
        get { return stiffness; }
        set { stiffness = value; }
    }

    public double Mass
    {
        get { return mass; }
        set { mass = value; }
    }

    public double Damping
    {
        get { return damping; }
        set { damping = value; }
    }

    public double Gain
    {
        get { return gain; }
        set { gain = value; }
    }

    /// <summary>
    /// Counts only Labels, so a spectrum with entries, tags or notes but no labels still reports
    /// empty.
    /// </summary>
    public bool IsEmpty
    {
        get { return Labels.Count == 0; }
    }

    public static double ComputeResponse(double minWaveLength, double maxWaveLength, double samplingFrequencyHz)
    {
        // The constant is 2π, so this is the angular frequency; at 1 Hz it is about 6.2832.
        double minFrequency = 6.2831853071795862 * samplingFrequencyHz;
        // With min 2, max 1 and 1 Hz, this is 2 / 12.566 ≈ 0.159 plus 6.2832 / 2 ≈ 3.142, about
        // 3.30. At 0 Hz the first term divides by zero and gives infinity or NaN.
        return minWaveLength / (2.0 * minFrequency) + maxWaveLength * minFrequency / 2.0;
    }
}
