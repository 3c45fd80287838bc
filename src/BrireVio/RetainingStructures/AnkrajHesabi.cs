/*
 * Two immutable records: one holds the inputs for an anchor calculation, and the other holds the
 * result for one anchor, with its forces, capacities, utilization and two derived pass flags.
 */
namespace BrireVio.RetainingStructures
{
    public sealed record KranzGirdi(
        double AxM,
        double AyM,
        double BxM,
        double ByM,
        double BlokAgirligiTonM,
        double PhiDerece,
        double KohezyonTonM2,
        double EaTonM,
        double DeltaDerece,
        double EaiTonM,
        double DeltaiDerece,
        double AlfaDerece,
        double DigerAnkrajYatayTonM,
        double DigerAnkrajDuseyTonM,
        double AktifKamaAcisiDerece);

    /// <summary>
    /// The two computed checks are independent. AktifUygun allows a 1e-9 tolerance on the
    /// utilization ratio, while Uygun only mirrors SerbestBoyYeterli.
    /// </summary>
    public sealed record AnkrajHukmu(
        int No,
        double TasarimKuvvetiTonM,
        double CelikKapasitesiTon,
        double KokKapasitesiTon,
        double TasarimKapasitesiTon,
        double KullanimOrani,
        bool SerbestBoyYeterli,
        double GerekenSerbestBoyM,
        bool Aktif,
        string Gerekce)
    {
        /// <summary>
        /// Optional and defaults to 0 when not set.
        /// </summary>
        public double StabiliteKuvvetiTonM { get; init; }
        public double TabanKuvvetiTonM { get; init; }
        /// <summary>
        /// NaN, not 0, marks an unset value, and any arithmetic on it also gives NaN.
        /// </summary>
        public double GovdeSiyrilmaTon { get; init; } = double.NaN;
        public double GovdeGommeBoyuM { get; init; } = double.NaN;
        /// <summary>
        /// Stays null unless set, which is different from a failed check (false).
        /// </summary>
        public bool? GovdeSiyrilmaYeterli { get; init; }

        /// <summary>Aktif ankrajın kapasitesi yeterli mi: kullanım oranı ≤ 1.</summary>
        public bool AktifUygun => KullanimOrani <= 1.0 + 1e-9;

        /// <summary>Serbest boy yeterli mi.</summary>
        public bool Uygun => SerbestBoyYeterli;
    }
}
