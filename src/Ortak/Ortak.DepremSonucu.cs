/*
 * Immutable record bundling a success flag and message, coefficients, displacement values, pass
 * and violation flags, and read-only notes.
 */
using System.Collections.Generic;

namespace Ortak;
public sealed record OrtakDepremSonucu(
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
    bool Gecti,
    double REnBuyuk,
    bool RAykiri,
    IReadOnlyList<string> Notlar);
