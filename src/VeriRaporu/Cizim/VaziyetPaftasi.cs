using System.Collections.Generic;

namespace VeriRaporu.Cizim;

/// <summary>
/// Vaziyet paftası yerleşimi: sayfa, ölçek, zemin merkezi ve buna karşılık gelen
/// kağıt merkezi (mm). Zemin koordinatlarını kağıt mm'sine ve geri çevirir.
/// </summary>
public sealed record VaziyetPaftasi(
    CizimSayfasi Sayfa,
    int Olcek,
    double MerkezY,
    double MerkezX,
    double KagitMerkezX,
    double KagitMerkezY,
    IReadOnlyList<string> Uyarilar)
{
    /// <summary>
    /// Zemin y koordinatını (m) kağıt üzerindeki x konumuna (mm) çevirir.
    /// </summary>
    public double XMm(double y) =>
        KagitMerkezX
        + (y - MerkezY) * 1000.0 / Olcek;

    /// <summary>
    /// Zemin x koordinatını (m) kağıt üzerindeki y konumuna (mm) çevirir.
    /// </summary>
    public double YMm(double x) =>
        KagitMerkezY
        - (x - MerkezX) * 1000.0 / Olcek;

    /// <summary>
    /// Kağıt konumunu (mm) zemin koordinatlarına (y, x) geri çevirir.
    /// </summary>
    public (double, double) Zemin(double xMm, double yMm) =>
        (MerkezY + (xMm - KagitMerkezX) * Olcek / 1000.0,
         MerkezX - (yMm - KagitMerkezY) * Olcek / 1000.0);
}
