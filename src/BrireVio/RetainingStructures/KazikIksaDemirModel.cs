using System;
using System.Collections.Generic;

namespace BrireVio.RetainingStructures
{
    /// <summary>
    /// Kenetlenme kiyaslamasi sonucu.
    /// </summary>
    public sealed record KenetlenmeSonucu(
        FilizKarari Karar,
        double LbM,
        double KancaliGerekenM,
        double KancaSarimGerekenM,
        double EksikYuzde);

    /// <summary>
    /// Demir listesi hesabinin tam sonucu.
    /// Satir dizisi; donati agirligi ve tedarik toplami; notlar + uyarilar.
    /// </summary>
    public sealed record DemirListesiSonucu(
        IReadOnlyList<DemirSatiri> Satirlar,
        IReadOnlyList<FilizBilgisi> Filizler,
        double NetKg,
        double FireKat,
        double ToplamKg,
        double Fck,
        double Fyk,
        IReadOnlyList<string> Notlar,
        IReadOnlyList<string> Uyarilar,
        IReadOnlyList<BindirmeBolgesi>? Bindirmeler = null)
    {
        /// <summary>
        /// Bindirmeler is optional and may be null, including in Bos; this property turns null into
        /// an empty list so callers can enumerate lap-splice zones without a null check.
        /// </summary>
        public IReadOnlyList<BindirmeBolgesi> BindirmeListesi => Bindirmeler ?? Array.Empty<BindirmeBolgesi>();

        /// <summary>
        /// Shared empty result: no rows, notes or warnings, and every weight and strength is 0, but
        /// FireKat is 1.0 rather than 0.
        /// </summary>
        public static readonly DemirListesiSonucu Bos = new(
            Array.Empty<DemirSatiri>(), Array.Empty<FilizBilgisi>(),
            0d, 1.0d, 0d, 0d, 0d,
            Array.Empty<string>(), Array.Empty<string>(), null);
    }

    /// <summary>
    /// Bir yuzdeki dusey donati bindirme bolgesi; sargi bilgisi, eksikler
    /// ve eklenen parca bilgisiyle.
    /// </summary>
    public sealed record BindirmeBolgesi(
        string Yuz,
        int DuseyPoz,
        int DuseyCapMm,
        double L0M,
        IReadOnlyList<double> BolgeAltKotlariM,
        int SargiPoz,
        int SargiCapMm,
        double SargiAralikCm,
        double KesitHM,
        IReadOnlyList<string> Eksikler,
        int EkPoz = 0,
        IReadOnlyList<double>? EkKotlarM = null,
        bool Cozuldu = false);
}
