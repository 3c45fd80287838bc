/*
 * Supplies a subgrade modulus table keyed by settlement, read from a shared table in the common
 * library, together with a note on how a value was obtained. A separate helper scales a base value
 * by γ_Rv and a pressure.
 */
namespace ZeminIyilestirme.Iyilestirme;

using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;
using QuadeLin.Ortak;

/// <summary>Oturmadan türetilmiş yatak katsayısı (Ks, kPa/m) tablosu.</summary>
public sealed class OturmaKatsayiTablosu
{
    /// <summary>
    /// Kept out of JSON because it is derived. Each read builds a new list from the shared points,
    /// converted to doubles.
    /// </summary>
    [JsonIgnore]
    public IReadOnlyList<(double oturmaCm, double ks)> Noktalar
        => global::QuadeLin.Ortak.OrtakYatakKatsayisi.Noktalar
            .Select(x => ((double)x.Item1, (double)x.Item2))
            .ToList();

    /// <summary>Verilen oturma (cm) için Ks değerini ve açıklama notunu döndürür.</summary>
    public (double ks, string not) Katsayi(double oturmaCm)
    {
        // The table must have at least one point, because n[0] is read without a check.
        IReadOnlyList<(double oturmaCm, double ks)>? n = Noktalar;
        double ks = QuadeLin.Ortak.OrtakYatakKatsayisi.T(oturmaCm);
        string not = QuadeLin.Ortak.OrtakDil.Sec(rn.sz.fB(), rn.sz.fb());
        // Below the first point or above the last one, the note reports the end point that was
        // used.
        if (oturmaCm <= n[0].oturmaCm + 1e-12)
            return (ks, QuadeLin.Ortak.OrtakDil.K(rn.sz.KA(), oturmaCm, n[0].oturmaCm, ks) + rn.sz.cR() + not);
        if (oturmaCm >= n[^1].oturmaCm - 1e-12)
            return (ks, QuadeLin.Ortak.OrtakDil.K(rn.sz.Ka(), oturmaCm, n[^1].oturmaCm, ks) + rn.sz.cR() + not);

        // Finds the first point at or above the settlement. The note then names that interval and
        // the point before it, while ks itself still comes from `T`.
        for (int i = 1; i < n.Count; i++)
        {
            if (!(oturmaCm > n[i].oturmaCm))
            {
                (double x1, double y1) = n[i - 1];
                (double x2, double y2) = n[i];
                return (ks, QuadeLin.Ortak.OrtakDil.K(rn.sz.KB(), x1, y1, x2, y2, ks) + rn.sz.cR() + not);
            }
        }
        return (ks, not);
    }

    /// <summary>
    /// There is no instance state to copy, so a new instance is equivalent.
    /// </summary>
    public OturmaKatsayiTablosu Kopyala() => new();
}

/// <summary>Yataklanma modülü hesabı (TBDY γ_Rv katsayısı ile).</summary>
public static class YataklanmaModulu
{
    public const double TbdyGamaRv = 1.4;

    /// <summary>
    /// A γ_Rv of zero or below is replaced by 1. Example: t = 0.5, γ_Rv = 1.4 and qt = 200 kPa give
    /// 140.
    /// </summary>
    public static double Ks(double t, double gamaRv, double qtKpa) =>
        t * (gamaRv > 1e-9 ? gamaRv : 1.0) * qtKpa;
}
