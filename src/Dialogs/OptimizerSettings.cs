/*
 * Holds optimiser tuning values as plain settable properties with fixed defaults and no
 * validation, so any value a caller assigns, including zero or negative, is kept as is.
 */
namespace Dialogs
{
    internal sealed class OptimizerSettings
    {
        /// <summary>
        /// BaseIndex and Offset have no initializer, so both start at zero.
        /// </summary>
        public int BaseIndex { get; set; }
        public double InitialStep { get; set; } = 1.0;
        public double MaxStep { get; set; } = 10.0;
        public double MinStep { get; set; } = 5.0;
        public int DegenerateLimit { get; set; } = 30;
        public double ConvergenceTolerance { get; set; } = 0.01;
        public int PopulationSize { get; set; } = 40;
        public int BatchSize { get; set; } = 20;
        public double Weight { get; set; } = 1.0;
        public int MaxEvaluations { get; set; } = 250;
        public bool EnableLogging { get; set; } = true;
        public double LearningRate { get; set; } = 0.06;
        public int WarmupCount { get; set; } = 50;
        public bool UseCache { get; set; } = true;
        public double Offset { get; set; }
        public double Multiplier { get; set; } = 2.0;
        public int RetryCount { get; set; } = 3;
    }
}
