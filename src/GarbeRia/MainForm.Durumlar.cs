using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace GarbeRia;

// State records that the workbench's methods pass by reference between their steps.
public partial class MainForm
{
    /// <summary>Working arrays of one implicit time step of the layered column (SolveSystem).</summary>
    private struct SoilInputs
    {
        public MainForm Owner;
        public double Weight;
        public double PeakGround;
        public int LayerCount;
        public int IterationCount;
        public double Height;
        public double Width;
        public double[] Frequencies;
        public double[] Amplitudes;
        public BlockItem[] Foundations;
        public double[] Strains;
        public double[] Forces;
        public double[] Damping;
        public double[] Periods;
        public double[] ShearVelocities;
        public double[] Stiffnesses;
        public double[] Thicknesses;
        public double[] Moduli;
        public double[] Stresses;
        public LayerResult[] Loads;
        public double[] Spectrum;
        public double[] Pressures;
    }

    /// <summary>Band-filter settings of DetrendSeries; Ratio receives the removed mean.</summary>
    private struct ComputeOptions
    {
        public double Ratio;
        public bool IsEnabled;
        public double RatioTop;
        public double Coefficient;
        public int Mode;
        public double CoefficientTop;
        public double Limit;
        public int Steps;
        public bool UseCache;
    }

    /// <summary>Butterworth settings: Index 0 high-pass, 1 low-pass, 2 band-pass.</summary>
    private struct FilterOptions
    {
        public int Index;
        public double Magnitude;
        public double MagnitudeTop;
        public double Distance;
        public int Kind;
    }

    /// <summary>Title and unit of each chart panel.</summary>
    private struct LabelMapState
    {
        public Dictionary<Panel, (string, string)> LabelMap;
    }

    /// <summary>What DrawPanel hands to the steps that draw one chart panel.</summary>
    private struct PaintContext
    {
        public MainForm Owner;
        public Graphics Graphics;
        public Rectangle ClipBounds;
        public string Text;
        public Font Font;
        public Brush Brush;
        public RectangleF TextBounds;
    }

    /// <summary>A pair of values.</summary>
    private sealed record class Curve<T1, T2>(T1 First, T2 Second);
}
