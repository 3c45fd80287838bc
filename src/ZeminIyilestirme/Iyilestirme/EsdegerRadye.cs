/*
 * Estimates the settlement of an equivalent raft placed within an improved-soil column group, as
 * the sum of soil settlement and column shortening. The raft sits at two thirds of the column
 * length below the column tops, and its plan size is the column footprint. The building load is
 * spread over the raft, then reduced with depth by a 2:1 spread. It is summed in 1 m slices
 * through each layer down to the soil bottom. Each early exit leaves `Hesaplandi` false with a
 * single note.
 */
namespace ZeminIyilestirme.Iyilestirme;

using System;
using System.Collections.Generic;
using System.Linq;
using QuadeLin.Ortak;
using ZeminIyilestirme.Domain;

/// <summary>Eşdeğer radye — radye kotu, taban basıncı ve kademeli zemin + kolon oturma (yaklaşık).</summary>
public sealed class EsdegerRadyeSonucu
{
    public bool Hesaplandi { get; set; }
    public double RadyeKotM { get; set; }
    public double RadyeBM { get; set; }
    public double RadyeLM { get; set; }
    public double QKpa { get; set; }
    public double ZeminOturmasiCm { get; set; }
    public double KolonKisalmasiCm { get; set; }
    /// <summary>
    /// Computed on each read, so it reflects whichever parts were filled before an early return.
    /// </summary>
    public double ToplamCm { get => ZeminOturmasiCm + KolonKisalmasiCm; }
    public List<(string ad, double ustM, double altM, double sigKpa, double EKpa, double cm)> Satirlar { get; } = new();
    public List<string> Notlar { get; } = new();
}

public static class EsdegerRadye
{
    public static EsdegerRadyeSonucu Hesapla(ProjeModeli p)
    {
        var r = new EsdegerRadyeSonucu();
        // Columns, soil and area must all be present, and injection has no columns to form a raft.
        if (p.Kolonlar.Count == 0 || !p.Zemin.Var || !p.Alan.Var)
        {
            r.Notlar.Add(rn.sz.jw());
            return r;
        }
        if (p.Yontem == IyilestirmeYontemi.Enjeksiyon)
        {
            r.Notlar.Add(rn.sz.jX());
            return r;
        }

        double kolUst = p.Kolonlar.Max(d => d.UstKotM);
        double kolAlt = p.Kolonlar.Min(d => d.AltKotM);
        double kolH = kolUst - kolAlt;
        // Column groups shorter than 0.5 m are not treated as a raft.
        if (kolH < 0.5)
        {
            r.Notlar.Add(rn.sz.jx());
            return r;
        }

        // Example: column tops at -1 m and bottoms at -13 m give a length of 12 m, so the raft is
        // at -1 - 8 = -9 m.
        r.RadyeKotM = kolUst - (2.0 / 3.0) * kolH;
        double kolCap = p.Kurallar.FirstOrDefault()?.CapM ?? 0.6;
        double x1 = p.Kolonlar.Min(d => d.X) - kolCap / 2;
        double x2 = p.Kolonlar.Max(d => d.X) + kolCap / 2;
        double y1 = p.Kolonlar.Min(d => d.Y) - kolCap / 2;
        double y2 = p.Kolonlar.Max(d => d.Y) + kolCap / 2;
        // B is the smaller plan side and L the larger one, each at least 0.5 m. The extents add
        // half a column diameter to the outer centres, with 0.6 m used when there is no rule.
        r.RadyeBM = Math.Max(0.5, Math.Min(x2 - x1, y2 - y1));
        r.RadyeLM = Math.Max(0.5, Math.Max(x2 - x1, y2 - y1));

        double aNet = p.Alan.AlanM2;
        double gros = p.YapiYukuKpa * aNet;
        // The load on the net area is spread over the raft area, which can be smaller than the net
        // area.
        r.QKpa = gros / (r.RadyeBM * r.RadyeLM);

        double z0 = p.Zemin.AltKotM;
        // There must be more than 0.1 m of soil between the raft and the soil bottom.
        if (r.RadyeKotM <= z0 + 0.1)
        {
            r.Notlar.Add(OrtakDil.K(rn.sz.jY(), r.RadyeKotM, z0));
            return r;
        }

        // Holds the stress of the last slice computed. If no slice is computed it stays at
        // MaxValue, so the depth note below is still added.
        double sonSig = double.MaxValue;
        foreach (ZeminTabakasi t in p.Zemin.Tabakalar.OrderByDescending(d => d.UstKotM))
        {
            double yukSnr = Math.Min(t.UstKotM, r.RadyeKotM);
            double aSnr = Math.Max(t.AltKotM, z0);
            // Parts of a layer above the raft or below the soil bottom are clipped off, and layers
            // with no overlap are skipped.
            if (yukSnr - aSnr <= 1e-6)
                continue;
            if (t.EKpa < 1e-6)
            {
                r.Notlar.Add(OrtakDil.K(rn.sz.jy(), ZiDil.C(t.Ad)));
                continue;
            }
            const int kademe = 1;
            // The slices are 1 m thick from the clipped top, and the last slice is cut at the
            // clipped bottom.
            for (double yL = yukSnr; yL > aSnr + 1e-9; yL -= kademe)
            {
                double sY = Math.Max(aSnr, yL - kademe);
                double z = (yL + sY) / 2;
                double d = r.RadyeKotM - z;
                // 2:1 spread at the slice mid-depth d below the raft. Example: q = 100 kPa, B = 10
                // m, L = 20 m and d = 0.5 m give 100·200/(10.5·20.5) ≈ 92.9 kPa.
                double sig = r.QKpa * r.RadyeBM * r.RadyeLM / ((r.RadyeBM + d) * (r.RadyeLM + d));
                double delMm = sig * (yL - sY) / t.EKpa * 100;
                r.ZeminOturmasiCm += delMm;
                r.Satirlar.Add((t.Ad, yL, sY, sig, t.EKpa, delMm));
                sonSig = sig;
            }
        }
        // A note is added when the stress at the deepest slice is still above 10 % of the raft
        // pressure.
        if (sonSig > 0.1 * r.QKpa)
            r.Notlar.Add(OrtakDil.K(rn.sz.jZ()));

        // DSM and stone column use their own modulus, and every other method uses the jet grouting
        // modulus.
        double eKol = p.Yontem switch
        {
            IyilestirmeYontemi.Dsm => p.Dsm.EKpa,
            IyilestirmeYontemi.TasKolon => p.TasKolon.EKpa,
            _ => p.Jet.EKpa,
        };
        double kolAlan = p.Kolonlar.Sum(d => d.AlanM2);
        if (eKol > 1e-6 && kolAlan > 1e-9)
        {
            // The gross load is carried by the total column area over the upper two thirds of the
            // column length, and the strain is halved.
            double kolSig = gros * ((2.0 / 3.0) * kolH) / (2.0 * kolAlan * eKol);
            r.KolonKisalmasiCm = kolSig * 100;
        }

        r.Notlar.Add(QuadeLin.Ortak.OrtakDil.K(rn.sz.jz(), r.RadyeBM,
            r.RadyeLM,
            r.RadyeKotM, r.QKpa,
            r.ZeminOturmasiCm, r.KolonKisalmasiCm, r.ToplamCm));
        r.Hesaplandi = true;
        return r;
    }
}
