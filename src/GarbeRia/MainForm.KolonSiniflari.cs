using System.IO.Compression;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.Numerics;
using System.Text.Json;
using Dialogs;

namespace GarbeRia;
public partial class MainForm
{
    #region Internal support types
    private sealed class ColumnInfo
    {
        public int SampleCount { get; set; }

        public double StartTime { get; set; }

        public double EndTime { get; set; }

        public string Label { get; set; } = string.Empty;

        public ModelParameters Matrix { get; set; } = new(1.0, 0.0, 1.0, 1.0, 0.0, 1.0, 0.0, 1.0);
    }

    private readonly struct TransferMatrix
    {
        public readonly Complex Element11;

        public readonly Complex Element12;

        public readonly Complex Element21;

        public readonly Complex Element22;

        public TransferMatrix(Complex aPlus, Complex aMinus, Complex bPlus, Complex bMinus)
        {
            Element11 = aPlus;
            Element12 = aMinus;
            Element21 = bPlus;
            Element22 = bMinus;
        }

        public static TransferMatrix Identity => new(Complex.One, Complex.Zero, Complex.Zero, Complex.One);
    }

    private sealed class LayerState
    {
        public double Alpha { get; set; } = 1.0;

        public double Beta { get; set; }

        public double Gamma { get; set; }

        public double Delta { get; set; }

        public double Epsilon { get; set; }
    }

    private sealed partial class ColumnSample
    {
        public double Coefficient1
        {
            get => coefficient1;
            set => coefficient1 = value;
        }

        public double Coefficient2
        {
            get => coefficient2;
            set => coefficient2 = value;
        }

        public double Coefficient3
        {
            get => coefficient3;
            set => coefficient3 = value;
        }

        public double Coefficient4
        {
            get => coefficient4;
            set => coefficient4 = value;
        }

        public double Coefficient5
        {
            get => coefficient5;
            set => coefficient5 = value;
        }

        public double Coefficient6
        {
            get => coefficient6;
            set => coefficient6 = value;
        }

        public double Coefficient7
        {
            get => coefficient7;
            set => coefficient7 = value;
        }

        public double Coefficient8
        {
            get => coefficient8;
            set => coefficient8 = value;
        }
    }

    private sealed class AnalysisResult4
    {
        public int LayerIndex { get; set; }

        public double Thickness { get; set; }

        public double ShearModulus { get; set; }

        public double Density { get; set; }

        public double Depth { get; set; }

        public double Velocity { get; set; }

        public double Damping { get; set; }

        public double PoissonRatio { get; set; }

        public double Stiffness { get; set; }

        public double MassFactor { get; set; }

        public double Porosity { get; set; }

        public double Saturation { get; set; }

        public double YieldStrain { get; set; }

        public double PeakStrain { get; set; }

        public double StrainLimit { get; set; }

        public double ErrorRatio { get; set; }

        public double Compliance { get; set; }

        public double Confidence { get; set; }

        public double Tolerance { get; set; }

        public bool IsMeasured { get; set; }

        public double BiasOffset { get; set; }

        public double Scale { get; set; }

        public double Weight { get; set; }

        public double Bias { get; set; }

        public bool IsValid { get; set; }

        public IReadOnlyList<ColumnSample> Neighbours { get; set; } = Array.Empty<ColumnSample>();

        public bool IsLocked { get; set; }

        public bool IsAcceptable => IsValid && !IsMeasured && double.IsFinite(ErrorRatio) && ErrorRatio <= 0.05;
    }

    private sealed partial class SoilLayer
    {
        private double time;
        private SeismicRecord source = null!;
        private double energy;
        private double power;
        private double frequency;
        private double amplitude;
        private double phase;
        private double damping;
        private double depth;
        private double pressure;
        private double stress;
        private double acceleration;

        public double Time
        {
            get => time;
            set => time = value;
        }

        public SeismicRecord Source
        {
            get => source;
            set => source = value;
        }

        public double Energy
        {
            get => energy;
            set => energy = value;
        }

        public double Power
        {
            get => power;
            set => power = value;
        }

        public double Frequency
        {
            get => frequency;
            set => frequency = value;
        }

        public double Amplitude
        {
            get => amplitude;
            set => amplitude = value;
        }

        public double Phase
        {
            get => phase;
            set => phase = value;
        }

        public double Damping
        {
            get => damping;
            set => damping = value;
        }
    }

    private sealed partial class ChannelSettings
    {
        public int Channel { get; set; }

        public double Gain { get; set; }

        public double Offset { get; set; }

        public string Unit { get; set; } = string.Empty;

        public double MinValue { get; set; }

        public double MaxValue { get; set; }

        public double StepSize { get; set; }

        public double Resolution { get; set; }

        public double Threshold { get; set; }

        public double Window { get; set; }

        public double Smoothing { get; set; }

        public double Delay { get; set; }
    }

    private sealed class Event
    {
        public int Rows { get; set; }

        public int Columns { get; set; }

        public double Width { get; set; }

        public double Height { get; set; }

        public double Spacing { get; set; }

        public double Offset { get; set; }

        public double Radius { get; set; }

        public double Angle { get; set; }

        public bool IsEnabled { get; set; }
    }
    #endregion
}
