namespace Iksa.Core.Services.ConcreteDesign
{
    /// <summary>
    /// Enine donatı kontrollerinin sonuçları.
    /// </summary>
    public sealed class TransverseReinforcementResult
    {
        /// <summary>
        /// Bölge.
        /// </summary>
        public string Region { get; set; } = aya.bcb.aCZ();

        /// <summary>
        /// Kol sayısı.
        /// </summary>
        public int LegCount { get; set; }

        /// <summary>
        /// Çekirdek çapı.
        /// </summary>
        public double CoreDiameter { get; set; }

        /// <summary>
        /// Tek çubuk alanı.
        /// </summary>
        public double OneBarArea { get; set; }

        public double Ash { get; set; }

        public double RhoSh { get; set; }

        public double RhoSActual { get; set; }

        /// <summary>
        /// Region is filled from aya.bcb.aCZ() on every construction, and the numeric fields start
        /// at zero.
        /// </summary>
        public TransverseReinforcementResult() { }
    }

    /// <summary>
    /// Sargı donatısı kontrollerinin sonuçları.
    /// </summary>
    public sealed class ConfinementResult
    {
        /// <summary>
        /// Kod.
        /// </summary>
        public string Code { get; set; } = aya.bcb.aPA();

        /// <summary>
        /// Brüt kesit alanı.
        /// </summary>
        public double GrossArea { get; set; }

        /// <summary>
        /// Çekirdek alanı.
        /// </summary>
        public double CoreArea { get; set; }

        /// <summary>
        /// Çekirdek çapı.
        /// </summary>
        public double CoreDiameter { get; set; }

        /// <summary>
        /// Tek çubuk alanı.
        /// </summary>
        public double OneBarArea { get; set; }

        /// <summary>
        /// Toplam enine donatı alanı.
        /// </summary>
        public double AshTotal { get; set; }

        public double Fck { get; set; }

        public double Fywk { get; set; }

        public double RhoSActual { get; set; }

        public double RhoSLimit1 { get; set; }

        public double RhoSLimit2 { get; set; }

        public double RhoSRequired { get; set; }

        public double AdequacyRatio { get; set; }

        /// <summary>
        /// Eksenel kuvvet.
        /// </summary>
        public double AxialForce { get; set; }

        /// <summary>
        /// Eksenel kuvvet sınırı.
        /// </summary>
        public double AxialForceLimit { get; set; }

        /// <summary>
        /// These are independent flags. Nothing here ties RhoCheckRequired to ConfinementRequired,
        /// so the check must set both.
        /// </summary>
        public bool ConfinementRequired { get; set; }

        public bool RhoCheckRequired { get; set; }

        public bool RhoCheckSatisfied { get; set; }

        /// <summary>
        /// This is stored, not computed from RhoCheckSatisfied or the spacing values, so it reads
        /// false until it is set.
        /// </summary>
        public bool FinalSatisfied { get; set; }

        /// <summary>
        /// Nothing here compares these two spacings; the check that fills them decides the outcome.
        /// </summary>
        public double RequiredMaximumSpacing { get; set; }

        public double ActualSpacing { get; set; }

        /// <summary>
        /// Bölge.
        /// </summary>
        public string Region { get; set; } = aya.bcb.aCZ();

        /// <summary>
        /// Durum.
        /// </summary>
        public string Status { get; set; } = string.Empty;

        /// <summary>
        /// Code and Region come from aya.bcb calls at construction, while Status starts empty
        /// rather than null.
        /// </summary>
        public ConfinementResult() { }
    }
}
