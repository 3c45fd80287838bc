using System;
using System.Collections.Generic;
using QuadeLin.Ortak;

namespace KazikTemelleri.Hesap;

// ---------------------------------------------------------------------
// Grup etkileşimi α çarpanı — Randolph & Wroth (1978).
//
// Etki yarıçapı rₘ = 2,5·L·(1−ν); rₘ içindeki her komşu kazık için
// α = ln(rₘ/max(s, 2r₀)) / ln(rₘ/r₀) eklenir.
// ---------------------------------------------------------------------

public static class GrupEtkilesimAlfa
{
    public sealed class Sonuc
    {
        public bool Hesaplandi;
        public double RmM; // Etki yarıçapı (m)
        public List<string> Notlar { get; } = [];

        /// <summary>
        /// Indexed in input order. It stays empty unless Hesaplandi is true.
        /// </summary>
        public double[] Bolen = []; // Her kazık için 1 + Σα
    }

    /// <summary>Tek çift için α: s ≥ rₘ, rₘ ≤ r₀ veya s ≈ 0 ise 0; aksi hâlde
    /// ln(rₘ/max(s, 2r₀)) / ln(rₘ/r₀), alttan 0 ile sınırlı.</summary>
    public static double Alfa(double sM, double r0M, double rmM)
    {
        // Coincident piles and pairs at or beyond rₘ contribute nothing.
        if (sM >= rmM || rmM <= r0M || sM <= 1e-9)
        {
            return 0.0;
        }
        // Spacings below 2r₀ count as 2r₀, which caps α. Example: rₘ=35, r₀=0.3, s=1.8 gives
        // ln(19.44)/ln(116.7)≈0.62.
        double yakin = Math.Max(sM, 2.0 * r0M);
        return Math.Max(0.0, Math.Log(rmM / yakin) / Math.Log(rmM / r0M));
    }

    /// <summary>Her kazığın α bölenlerini hesaplar; rₘ = 2,5·L·(1−ν).</summary>
    public static Sonuc Hesapla(IReadOnlyList<(double x, double y)> konumlar, double capM, double boyM, double nuZemin)
    {
        var s = new Sonuc();
        if (konumlar.Count < 2 || capM <= 1e-9 || boyM <= 1e-9)
        {
            s.Notlar.Add("baa.bdw.adp");
            return s; // Tek kazıkta grup etkisi yok
        }
        // Poisson must lie strictly between 0 and 0.5.
        if (nuZemin <= 1e-9 || nuZemin >= 0.5)
        {
            s.Notlar.Add("baa.bdw.adQ");
            return s;
        }

        // Example: L=20 m, ν=0.3 gives rₘ=35 m.
        double rmM = 2.5 * boyM * (1.0 - nuZemin);
        double r0M = capM / 2.0;
        s.RmM = rmM;
        s.Bolen = new double[konumlar.Count];
        for (int i = 0; i < konumlar.Count; i++)
        {
            // Starts at 1 for the pile itself, so a pile with no neighbour inside rₘ keeps 1.
            double bolen = 1.0;
            for (int j = 0; j < konumlar.Count; j++)
            {
                if (i == j)
                {
                    continue;
                }
                double dx = konumlar[i].x - konumlar[j].x, dy = konumlar[i].y - konumlar[j].y;
                double s2 = Math.Sqrt(dx * dx + dy * dy);
                bolen += Alfa(s2, r0M, rmM);
            }
            s.Bolen[i] = bolen;
        }
        s.Hesaplandi = true;
        return s;
    }
}
