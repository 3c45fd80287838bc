using System.Collections.Generic;

namespace Iksa.Core.Services.ConcreteDesign
{
    /// <summary>
    /// Boyuna donatı kontrollerinin sonuçları.
    /// </summary>
    public sealed class LongitudinalReinforcementResult
    {
        /// <summary>
        /// Brüt kesit alanı.
        /// </summary>
        public double GrossArea { get; set; }

        /// <summary>
        /// Toplam boyuna donatı alanı.
        /// </summary>
        public double SteelArea { get; set; }

        /// <summary>
        /// Donatı oranı.
        /// </summary>
        public double SteelRatio { get; set; }

        /// <summary>
        /// The four ratio limits are settable defaults. Changing one does not update its satisfied
        /// flag, which is stored separately and must be set again by whoever runs the check.
        /// </summary>
        public double MinimumRatio { get; set; } = 0.01;

        public double ReducedMinimumRatio { get; set; } = 0.005;

        public double MaximumRatioNormal { get; set; } = 0.04;

        /// <summary>
        /// This is higher than MaximumRatioNormal by default (0.06 against 0.04), and each limit
        /// keeps its own flag.
        /// </summary>
        public double MaximumRatioLap { get; set; } = 0.06;

        public bool MinimumRatioSatisfied { get; set; }

        public bool ReducedMinimumRatioSatisfied { get; set; }

        public bool MaximumRatioNormalSatisfied { get; set; }

        public bool MaximumRatioLapSatisfied { get; set; }

        /// <summary>
        /// Asgari boyuna donatı çapı.
        /// </summary>
        public double MinimumBarDiameter { get; set; } = 14.0;

        public bool BarDiameterSatisfied { get; set; }

        /// <summary>
        /// Asgari donatı sayısı.
        /// </summary>
        public int MinimumBarCount { get; set; }

        public bool BarCountSatisfied { get; set; }

        /// <summary>
        /// Donatı merkez aralığı.
        /// </summary>
        public double BarCenterSpacing { get; set; }

        /// <summary>
        /// Donatı net aralığı.
        /// </summary>
        public double BarClearSpacing { get; set; }

        /// <summary>
        /// Gerekli net aralık.
        /// </summary>
        public double RequiredClearSpacing { get; set; }

        public bool ClearSpacingSatisfied { get; set; }

        public bool PlacementSatisfied { get; set; }

        /// <summary>
        /// Eksenel basınç sınırı.
        /// </summary>
        public double AxialCompressionLimit { get; set; }

        public bool AxialCompressionLimitSatisfied { get; set; }

        /// <summary>
        /// This is stored, not derived from the flags above, so a new result reads false until it
        /// is set.
        /// </summary>
        public bool FinalSatisfied { get; set; }

        /// <summary>
        /// The list is get-only and created with the object, so it is never null. Messages can be
        /// added or cleared, but the list cannot be replaced.
        /// </summary>
        public List<string> Messages { get; } = new List<string>();

        public LongitudinalReinforcementResult() { }
    }
}
