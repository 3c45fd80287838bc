/*
 * Decides whether a trial slip surface is acceptable beside a block of pile or wall segments.
 * Saglar first checks the surface's x ends against the block's farthest end and the optional toe
 * limit, then calls ElemanKesiyor, which samples every segment and rejects the surface if any
 * point lies outside its x range or on or below it.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Renvefen.Core;

/// <summary>
/// Eleman blogu (kazik/duvar) ile kayma yuzeyinin kesismesini engelleyen kisit.
/// </summary>
public sealed class ElemanBloguKisiti
{
    // Eleman segmentleri (ust, alt).
    public List<(Pt Ust, Pt Alt)> Elemanlar { get; } = [];
    /// <summary>+1 sag, -1 sol tutulan yon.</summary>
    public int TutulanYon { get; set; } = 1;
    public double TopukX { get; set; } = double.NaN;
    public double Tolerans { get; set; } = 1e-2;

    /// <summary>
    /// NaN for an empty list, which makes Saglar skip the reach check; with TutulanYon +1 it is the
    /// largest x of any segment end, otherwise the smallest.
    /// </summary>
    public double EnUzakUcX => Elemanlar.Count == 0 ? double.NaN :
        TutulanYon > 0 ? Elemanlar.Max(e => Math.Max(e.Ust.X, e.Alt.X))
                       : Elemanlar.Min(e => Math.Min(e.Ust.X, e.Alt.X));

    /// <summary>Yuzey elemanlarin en uzak ucunu asip topugu gecmiyor ve hicbir
    /// elemani kesmiyorsa true.</summary>
    public bool Saglar(SlipSurface yuzey, double xGiris, double xCikis)
    {
        double xLo = Math.Min(xGiris, xCikis), xHi = Math.Max(xGiris, xCikis);
        double xYon = TutulanYon > 0 ? xHi : xLo;
        double xKarsi = TutulanYon > 0 ? xLo : xHi;

        double uzak = EnUzakUcX;
        // With TutulanYon +1, uzak 10 and xHi 9.98, 1*(9.98-10) = -0.02 is below -0.01, so the
        // surface stops short of the block and fails.
        if (double.IsFinite(uzak) && TutulanYon * (xYon - uzak) < -Tolerans) return false;
        if (double.IsFinite(TopukX) && TutulanYon * (xKarsi - TopukX) > Tolerans) return false;
        return !ElemanKesiyor(yuzey, xLo, xHi);
    }

    public bool ElemanKesiyor(SlipSurface yuzey, double xLo, double xHi)
    {
        foreach (var (ust, alt) in Elemanlar)
        {
            double len = Math.Sqrt((alt.X - ust.X) * (alt.X - ust.X) + (alt.Y - ust.Y) * (alt.Y - ust.Y));
            // Roughly one sample every 0.05 units with at least two intervals: a segment 1 long
            // gives n 20, so 21 points including both ends are tested.
            int n = Math.Max(2, (int)Math.Ceiling(len / 0.05));
            for (int k = 0; k <= n; k++)
            {
                double t = (double)k / n;
                double x = ust.X + (alt.X - ust.X) * t, y = ust.Y + (alt.Y - ust.Y) * t;
                if (x < xLo - 1e-9 || x > xHi + 1e-9) return true;
                double yz = yuzey.YAt(x);
                if (!double.IsFinite(yz) || y <= yz + 1e-6) return true;
            }
        }
        return false;
    }
}
