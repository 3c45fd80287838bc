/*
 * Holds the inputs and outcome of a jet-grout plug calculation as init-only values, with two lists
 * that start empty and are filled after construction.
 */
using System.Collections.Generic;

namespace Iksa.Core.Services.ConcreteDesign
{
    /// <summary>Jet-grout tapa hesabının sonucu.</summary>
    public sealed class JetGroutTapaSonucu
    {
        /// <summary>
        /// Defaults to true, so a result built without setting it counts as applicable, and the
        /// reason string stays empty.
        /// </summary>
        public bool UygulanabilirMi { get; init; } = true;
        public string UygulanmamaNedeni { get; init; } = string.Empty;

        public double KaziGenisligiBM { get; init; }
        public double KaziDerinligiM { get; init; }
        public double SuYuksekligiHsuM { get; init; }
        public double ZeminTabakasiHzeminM { get; init; }
        public double JgBirimAgirlikKnM3 { get; init; }
        public double JgBasincDayanimiKpa { get; init; }

        public double EtaAzaltma { get; init; }
        public double DeltaKaymaOrani { get; init; }

        /// <summary>
        /// Get-only but mutable: callers add failure-mode entries to this list instead of replacing
        /// it.
        /// </summary>
        public List<TapaGocmeTuru> GocmeTurleri { get; } = new();

        public double BelirleyiciHjgM { get; init; }
        public string BelirleyiciTur { get; init; } = string.Empty;

        public double ToplamTapaKalinligiM { get; init; }

        public List<string> Notlar { get; } = new();
    }
}
