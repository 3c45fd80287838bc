/*
 * Result containers for an excavation support stage. HydSonucu holds the numbers and verdict of
 * one hydraulic heave (HYD) check. IksaAsamaSonucu gathers a stage's seepage model and result,
 * heave result, wall diagrams, the HYD checks, flow figures and notes. These classes only hold
 * data and do no calculation.
 */
using QuadeLin.Cizim;
using System.Collections.Generic;
using System.IO.Compression;
using System.Text.Json;
using System.Text.Json.Serialization;
using QuadeLin.Garnerex.Domain;

namespace QuadeLin.Garnerex.Hesap
{
    /// <summary>
    /// Hidrolik taban kabarması (HYD) kontrol sonucu.
    /// </summary>
    public sealed class HydSonucu
    {
        /// <summary>
        /// Starts false, so a newly created result reads as not calculated until a caller sets
        /// Hesaplandi.
        /// </summary>
        private bool _hesaplandi;

        public bool Hesaplandi
        {
            get => _hesaplandi;
            set => _hesaplandi = value;
        }
        public string Perde { get; set; } = "";
        /// <summary>
        /// NaN marks a value that has not been filled in. Any comparison with NaN is false, so code
        /// that reads these fields should test double.IsNaN rather than compare against thresholds.
        /// </summary>
        public double GenislikM { get; set; } = double.NaN;
        public double GommeM { get; set; } = double.NaN;
        public double OrtalamaAsiriUKpa { get; set; } = double.NaN;
        public double SKnM { get; set; } = double.NaN;
        public double GEtkinKnM { get; set; } = double.NaN;
        public double FsTerzaghi { get; set; } = double.NaN;
        /// <summary>
        /// Defaults are 1.35 for GammaDst and 0.9 for GammaStb, and they stay so unless a caller
        /// overwrites them.
        /// </summary>
        public double GammaDst { get; set; } = 1.35;
        public double GammaStb { get; set; } = 0.9;
        public double Oran { get; set; } = double.NaN;
        public string Hukum { get; set; } = "";
        public string Satir { get; set; } = "";
    }

    /// <summary>
    /// İksa aşamasının tüm çıktısı (sızma + kabarma + perde diyagramları).
    /// </summary>
    public sealed class IksaAsamaSonucu
    {
        /// <summary>
        /// Starts as a new instance rather than null, so Asama can be read straight after
        /// construction.
        /// </summary>
        private IksaAsamasi _asama = new IksaAsamasi();
        public IksaAsamasi Asama { get => _asama; set => _asama = value; }

        public bool Basarili { get; set; }
        public SizmaModeli Model { get; set; } = new SizmaModeli();

        public QuadeLin.Garnerex.Fem.SizmaSonucu Sizma { get; set; } =
            new QuadeLin.Garnerex.Fem.SizmaSonucu();

        public KabarmaSonucu Kabarma { get; set; } = new KabarmaSonucu();
        /// <summary>
        /// Lists start empty rather than null, so callers can iterate or add without a null check
        /// unless a setter assigns null.
        /// </summary>
        public List<PerdeDiyagrami> Perdeler { get; set; } = new List<PerdeDiyagrami>();
        public List<HydSonucu> Hyd { get; set; } = new List<HydSonucu>();
        /// <summary>
        /// Stays NaN until a calculation stores a flow value.
        /// </summary>
        public double KaziyaDebiM3sM { get; set; } = double.NaN;
        public List<string> Notlar { get; set; } = new List<string>();

        /// <summary>Zamanlı mod mu?</summary>
        public bool Zamanli { get; set; }

        /// <summary>Kararlı durum debisi m³/sn/m.</summary>
        public double KararliDebiM3sM { get; set; } = double.NaN;

        /// <summary>Çizim için (saat, Q) zaman serisi.</summary>
        public List<(double SaatAdim, double DebiM3sM)> DebiSerisi { get; set; } = new List<(double, double)>();
    }
}
