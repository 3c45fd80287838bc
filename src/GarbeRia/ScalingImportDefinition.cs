/*
 * Carries the settings for one raw Excel import on the scaling screen as a mutable model whose
 * list and strings start non-null.
 */
using System.Collections.Generic;



namespace GarbeRia

{
    /// <summary>
    /// Ölçeklendirme ekranı ham Excel içe aktarma ilişki tanımına ait veri modeli.
    /// </summary>
    public sealed class ScalingImportDefinition
    {
        /// <summary>
        /// Starts as an empty list, so callers can add paths without a null check.
        /// </summary>
        public List<string> FilePaths { get; set; } = new List<string>();
        public int ImportModeIndex { get; set; }
        public string ImportModeText { get; set; } = string.Empty;
        public double TimeStep { get; set; }
        public int SkipLines { get; set; }
        public bool LastLineAutomatic { get; set; }
        public int LastLine { get; set; }
        public int TimeColumn { get; set; }
        public int AccelerationColumn { get; set; }
        public string AccelerationUnit { get; set; } = "g";
        /// <summary>
        /// Defaults to 1, a neutral factor.
        /// </summary>
        public double Multiplier { get; set; } = 1d;
    }

}
