using System;
using ZeminIyilestirme.Domain;
using ZeminIyilestirme.Domain.Yontemler;
using QuadeLin.Ortak;

namespace ZeminIyilestirme.Iyilestirme;

/// <summary>
/// V0.1.16: Idi [%] degerine gore SPT carpani.
///   f = 1 - Idi/100
///   Idi >= UstSinirYuzde icin f = 0.5 (sinir degerde sabit).
/// Yalnizca ilgili SPT egrilerinde uygulanir; digerlerinde f = 1.
/// </summary>
public static class IdiAzaltmasi
{
    /// <summary>V0.3.13: Idi [%]'nin ust siniri; bu degerin uzerinde carpan 0.5'te sabit kalir.</summary>
    public const double UstSinirYuzde = 50.0;

    /// <summary>
    /// All other SPT curves get f = 1.
    /// </summary>
    public static bool Gecerli(SptEgrisi e) =>
        e is SptEgrisi.Kumlu or SptEgrisi.Cakilli;

    /// <summary>
    /// Tabakanin Idi degerinden SPT carpanini ve aciklama notunu uretir.
    /// </summary>
    public static (double Carpan, string Notu) Carpan(ZeminTabakasi t)
    {
        if (!Gecerli(t.SptEgrisi))
            return (1.0, $"SPT sinifi {SptEgrisiAdlari.Ad(t.SptEgrisi)} -> Idi cezasi uygulanmaz");
        // A negative Idi is treated as 0.
        double idi = Math.Max(0, t.Idi);
        if (idi < 1e-9) return (1.0, "Idi = 0 -> S' = S");
        // At the limit, 1 - 50/100 = 0.5, so the factor is continuous there. Example: Idi = 20
        // gives f = 0.80.
        if (idi >= UstSinirYuzde)
        {
            const double kurumakFaktor = 0.5;
            return (kurumakFaktor,
                $"Idi = {idi:0.#}%, >= %{UstSinirYuzde:0} -> Idi %{UstSinirYuzde:0} ile sinirlanir, f = {kurumakFaktor:0.0000}");
        }
        var carpan = 1.0 - idi / 100.0;
        return (carpan, $"Idi/100 = {idi / 100.0:0.0000} -> f = 1 - Idi/100 = {carpan:0.0000}");
    }
}
