using System;

namespace BrireVio.RetainingStructures
{
    /// <summary>
    /// En az yanal toprak basıncı: sabit değer, σ'v ile oranlı (K 0.15–0.30 bandında) ya da eşdeğer akışkan (γes·z).
    /// </summary>
    public static class RetainingMinimumYanal
    {
        /// <summary>Oran yönteminde K'nın alt sınırı.</summary>
        public const double KEnAz = 0.15;
        /// <summary>Oran yönteminde K'nın üst sınırı.</summary>
        public const double KEnCok = 0.30;
        /// <summary>Eşdeğer akışkan yöntemi için en çok γes.</summary>
        public const double GamaEsEnCok = 2.0;
        /// <summary>BS 8002 eşdeğer akışkan değeri.</summary>
        public const double GamaEsBs8002 = 0.5;

        /// <summary>
        /// K'yı 0.15..0.30 bandına sınırlar.
        /// </summary>
        public static double KSinirla(double k) => Math.Clamp(k, KEnAz, KEnCok);

        /// <summary>
        /// Seçili yönteme göre en az yanal basınç; ayar yoksa 0 döner.
        /// </summary>
        public static double Basinc(RetainingModuleSettings s, double sigmaVEtkin, double yuzeyAltiZ)
        {
            // Missing settings give no minimum pressure.
            if (s == null) return 0.0;
            return s.MinimumYanalMod switch
            {
                RetainingMinimumYanalMod.Sabit => Math.Max(0.0, s.MinimumLateralPressure),
                RetainingMinimumYanalMod.Oran => KSinirla(s.MinimumYanalK) * Math.Max(0.0, sigmaVEtkin),
                RetainingMinimumYanalMod.EsdegerAkiskan => Math.Max(0.0, s.MinimumYanalGamaEs) * Math.Max(0.0, yuzeyAltiZ),
                _ => 0.0
            };
        }

        /// <summary>En az yanal basıncın tek satır özeti.</summary>
        public static string Tanim(RetainingModuleSettings s)
        {
            // Missing settings give an empty summary.
            if (s == null) return string.Empty;
            return s.MinimumYanalMod switch
            {
                RetainingMinimumYanalMod.Sabit => FormattableString.Invariant(
                    $"sabit p_min = {Math.Max(0.0, s.MinimumLateralPressure):0.00} t/m2"),
                RetainingMinimumYanalMod.Oran => FormattableString.Invariant(
                    $"p_min = {KSinirla(s.MinimumYanalK):0.00}*sigma'v"),
                RetainingMinimumYanalMod.EsdegerAkiskan => FormattableString.Invariant(
                    $"p_min = {Math.Max(0.0, s.MinimumYanalGamaEs):0.00}*z (BS 8002 esdeger akiskan)"),
                _ => string.Empty
            };
        }
    }

    /// <summary>Gabion sepet satırı; <see cref="BoxCount"/> adet yan yana.</summary>
    public sealed class RetainingGabionRow
    {
        public int BoxCount { get; set; } = 1;
        public RetainingGabionAlignment Alignment { get; set; } = RetainingGabionAlignment.Right;
        public double BoxWidth { get; set; } = 1.0;
        public double BoxHeight { get; set; } = 0.5;
        public double BoxLength { get; set; } = 1.0;

        /// <summary>
        /// Every field is a value type, so the memberwise copy is independent of the source.
        /// </summary>
        public RetainingGabionRow Clone() => (RetainingGabionRow)MemberwiseClone();

        /// <summary>
        /// Lower bounds: at least one box and every dimension at least 0.2 m. Upper values are
        /// kept.
        /// </summary>
        public void Normalize()
        {
            BoxCount = Math.Max(1, BoxCount);
            BoxWidth = Math.Max(0.2, BoxWidth);
            BoxHeight = Math.Max(0.2, BoxHeight);
            BoxLength = Math.Max(0.2, BoxLength);
        }
    }

    /// <summary>Modül-yerel nokta.</summary>
    public sealed class RPoint
    {
        public double X { get; set; }
        public double Y { get; set; }

        public RPoint() { }
        public RPoint(double x, double y) { X = x; Y = y; }
        public RPoint Clone() => new RPoint(X, Y);
    }
}
