#nullable enable

namespace KazikTemelleri.Hesap
{
    /// <summary>Radyeye bağlı kazık: düğüm indisleri ve yay rijitlikleri.</summary>
    public sealed class RadyeKazigi
    {
        /// <summary>Düğüm x indisi.</summary>
        public int I;
        /// <summary>Düğüm y indisi.</summary>
        public int J;

        private double kv;
        /// <summary>Düşey yay rijitliği.</summary>
        public double KvKnM { get => kv; set => kv = value; }

        private double ktt;
        /// <summary>Dönme yay rijitliği.</summary>
        public double KttKnMRad { get => ktt; set => ktt = value; }

        /// <summary>
        /// Defaults to true, so a pile passes head moment unless turned off.
        /// </summary>
        private bool momentAktarir = true;
        /// <summary>Kazık başı moment aktarır mı.</summary>
        public bool MomentAktarir { get => momentAktarir; set => momentAktarir = value; }

        /// <summary>
        /// Defaults to 1, a neutral divisor.
        /// </summary>
        private double grupBolen = 1d;
        /// <summary>Grup bölen katsayısı.</summary>
        public double GrupBolen { get => grupBolen; set => grupBolen = value; }
    }
}
