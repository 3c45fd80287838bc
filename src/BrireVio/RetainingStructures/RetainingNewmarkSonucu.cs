/*
 * Immutable result record that bundles a success flag, a message, numeric results, a flag and a
 * list of notes, so one object carries the whole outcome.
 */
using System.Collections.Generic;

namespace BrireVio.RetainingStructures
{
    public sealed record RetainingNewmarkSonucu(
        bool Basarili,
        string Mesaj,
        double Kc,
        double Kmax,
        double KhTasarim,
        double Oran,
        double AmbraseysMm,
        double JibsonMm,
        double TasarimMm,
        double IzinVerilenMm,
        double KullanimOrani,
        double KcKarakteristik,
        double KarakteristikMm,
        double REnBuyuk,
        bool RAykiri,
        IReadOnlyList<string> Notlar);
}
