namespace Estimating
{
    /// <summary>
    /// Clone must copy every property. A property left out there takes its initializer value in the
    /// dialog's copy.
    /// </summary>
    internal sealed class SeismicParameters
    {
        /// <summary>
        /// The PassCount initializer uses the literal 3 rather than this constant, so the two must
        /// be kept equal by hand.
        /// </summary>
        public const int DefaultPassCount = 3;

        public int PassCount { get; set; } = 3;

        public int MethodIndex { get; set; }

        public double Damping { get; set; } = 10.0;

        public double Frequency { get; set; } = 5.0;

        public double Depth { get; set; } = 1.0;

        public int LayerCount { get; set; } = 30;

        public double Tolerance { get; set; } = 0.01;

        public int IterationCount { get; set; } = 40;

        public int Seed { get; set; } = 20;

        public double Strain { get; set; } = 1.0;

        public int MaxSteps { get; set; } = 250;

        public bool UseDamping { get; set; } = true;

        public bool UseSecondary { get; set; } = true;

        public double RangeMin { get; set; } = 0.2;

        public double RangeMax { get; set; } = 1.5;

        /// <summary>
        /// Defaults come only from the property initializers. These match the designer values, such
        /// as RangeMin 0.20 and RangeMax 1.50.
        /// </summary>
        // Short accessors the analysis run reads (MainForm.DurumMakineleri), one per property in declaration
        // order: a MethodIndex, B Damping, b Frequency, hjd Depth, c LayerCount, D Tolerance,
        // d IterationCount, E Seed, e Strain, F MaxSteps, f UseDamping, G UseSecondary.
        public int a() => MethodIndex;
        public double B() => Damping;
        public double b() => Frequency;
        public double hjd() => Depth;
        public int c() => LayerCount;
        public double D() => Tolerance;
        public int d() => IterationCount;
        public int E() => Seed;
        public double e() => Strain;
        public int F() => MaxSteps;
        public bool f() => UseDamping;
        public bool G() => UseSecondary;

        public static SeismicParameters CreateDefaults() => new SeismicParameters();

        public SeismicParameters Clone() => new SeismicParameters
        {
            PassCount = this.PassCount,
            MethodIndex = this.MethodIndex,
            Damping = this.Damping,
            Frequency = this.Frequency,
            Depth = this.Depth,
            LayerCount = this.LayerCount,
            Tolerance = this.Tolerance,
            IterationCount = this.IterationCount,
            Seed = this.Seed,
            Strain = this.Strain,
            MaxSteps = this.MaxSteps,
            UseDamping = this.UseDamping,
            UseSecondary = this.UseSecondary,
            RangeMin = this.RangeMin,
            RangeMax = this.RangeMax
        };
    }
}
