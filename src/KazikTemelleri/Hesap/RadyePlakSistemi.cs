/*
 * Holds the data of the raft plate system: mesh counts, spacing and origin, element activity,
 * scalar constants, the stiffness matrix, load vector, fixed degrees of freedom and piles. Its
 * fields and setters are internal, so only code in the same assembly fills them. Outside code can
 * only read Hazir, Notlar, Kaziklar and CarpanlamaMs.
 */
#nullable enable
using System.Collections.Generic;

namespace KazikTemelleri.Hesap
{
    /// <summary>
    /// Adım 3 — radye plak denge denklemi Kz*W = P sisteminin verileri.
    /// </summary>
    public sealed class RadyePlakSistemi
    {
        internal int nx;
        internal int ny;

        internal int dugumSayisi;
        internal int bantGenisligi;
        internal int serbestlikSayisi;
        internal double dx;
        internal double dy;
        internal double x0;
        internal double y0;
        internal bool[,] aktifEleman;

        internal double plakRijitligi;

        /// <summary>Poisson oranı (moment hesabı için).</summary>
        internal double poisson;

        internal double yatakKatsayisi;

        /// <summary>
        /// Starts false, and the internal setter lets only same-assembly code mark the system as
        /// built.
        /// </summary>
        private bool hazir;
        /// <summary>Sistem kurulduysa <c>true</c>.</summary>
        public bool Hazir { get => hazir; internal set => hazir = value; }

        private readonly List<string> notlar = new List<string>();
        /// <summary>İterasyon bilgileri.</summary>
        public List<string> Notlar => notlar;

        /// <summary>
        /// Starts as a 0×0 matrix, and the load vector below as an empty array, so both are
        /// non-null before the system is built.
        /// </summary>
        internal double[,] rijitlik = new double[0, 0];

        internal double[] yukVektoru = System.Array.Empty<double>();

        internal List<int> sabitSerbestlikler = new List<int>();

        /// <summary>
        /// Defaults to an empty array, so Kaziklar returns an empty list rather than null before
        /// piles are assigned.
        /// </summary>
        private IReadOnlyList<RadyeKazigi> kaziklar = System.Array.Empty<RadyeKazigi>();
        /// <summary>Fiziksel kazıklar.</summary>
        public IReadOnlyList<RadyeKazigi> Kaziklar { get => kaziklar; internal set => kaziklar = value; }

        private long carpanlamaMs;
        /// <summary>Çarpanlama süresi [ms].</summary>
        public long CarpanlamaMs { get => carpanlamaMs; internal set => carpanlamaMs = value; }
    }
}
