/*
 * Triangulates a planar polygon outline by ear clipping and declares the DXF export's option and
 * result types. The triangulator returns a three-point outline as it is and a four-point outline
 * of type Yan as one face. Any other outline is split into triangles that are yielded lazily, one
 * per clipped ear.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QuadeLin.Cizim;

namespace BrireVio.RetainingStructures;

public static partial class RetainingDxfExport
{
    private static IEnumerable<RPoint[]> UcgenIzlekleriUret(RPoint[] xy, double[] z, UcBoyutYuzTuru tur)
    {
        _ = z;
        int n = xy.Length;

        // ÜÇGEN: zaten 3 iz.
        if (n == 3)
        {
            yield return new[] { xy[0], xy[1], xy[2] };
            yield break;
        }

        // YAN yüzde dört köşe tek yüz olarak döner.
        if (tur == UcBoyutYuzTuru.Yan && n == 4)
        {
            yield return new[] { xy[0], xy[1], xy[2], xy[3] };
            yield break;
        }

        var kalan = Enumerable.Range(0, n).ToList();
        double alan = 0;
        // Shoelace sum gives twice the signed area, so its sign records the winding. For the
        // square (0,0),(1,0),(1,1),(0,1) it is 2, so donus is 1. Multiplying by donus lets one
        // convexity test serve both clockwise and counter-clockwise input.
        for (int i = 0; i < n; i++) { int j = (i + 1) % n; alan += xy[i].X * xy[j].Y - xy[j].X * xy[i].Y; }
        double donus = alan >= 0 ? 1 : -1;

        int iterasyon = 0;
        // The 10·n cap bounds the loop even if clipping stalls without the break below being
        // reached.
        while (kalan.Count > 3 && iterasyon++ < 10 * n)
        {
            bool budandi = false;
            for (int k = 0; k < kalan.Count; k++)
            {
                // Neighbours wrap around the shrinking index list, so the first and last remaining
                // vertices count as adjacent.
                int onceki = kalan[(k + kalan.Count - 1) % kalan.Count], suan = kalan[k], sonraki = kalan[(k + 1) % kalan.Count];
                // Reflex köşe atlanır.
                if (BcUcgenAlaniIsaretli(onceki, suan, sonraki) * donus <= 1e-12)
                {
                    continue;
                }

                bool iceride = false;
                foreach (int diger in kalan)
                {
                    if (diger == onceki || diger == suan || diger == sonraki)
                    {
                        continue;
                    }

                    double a = BcUcgenAlaniIsaretli(onceki, suan, diger) * donus;
                    double b = BcUcgenAlaniIsaretli(suan, sonraki, diger) * donus;
                    double c = BcUcgenAlaniIsaretli(sonraki, onceki, diger) * donus;
                    // The tolerance is inclusive, so a vertex lying on the candidate's edge also
                    // blocks the ear.
                    if (a >= -1e-12 && b >= -1e-12 && c >= -1e-12)
                    {
                        iceride = true;
                        break;
                    }
                }

                if (iceride)
                {
                    continue;
                }

                yield return new[] { xy[onceki], xy[suan], xy[sonraki] };
                // Only the ear tip is removed, and the scan restarts from index 0 on the next
                // pass.
                kalan.RemoveAt(k);
                budandi = true;
                break;
            }

            // No ear found means the remaining outline is degenerate or self-intersecting;
            // clipping stops and a leftover of more than three vertices yields nothing.
            if (!budandi)
            {
                break;
            }
        }

        if (kalan.Count == 3)
        {
            yield return new[] { xy[kalan[0]], xy[kalan[1]], xy[kalan[2]] };
        }

        // Cross product of pq and pr, which is twice the signed triangle area and is positive when
        // p, q and r turn counter-clockwise.
        double BcUcgenAlaniIsaretli(int p, int q, int r)
            => (xy[q].X - xy[p].X) * (xy[r].Y - xy[p].Y)
             - (xy[r].X - xy[p].X) * (xy[q].Y - xy[p].Y);
    }
}

public sealed class RetainingDxfSecenek
{
    public double YaziBoyu { get; set; }

    public string Baslik { get; set; } = "DAYANMA YAPISI KESİTİ";

    public string AltBaslik { get; set; } = string.Empty;

    public bool ZeminTabakalari { get; set; } = true;

    public bool Olculer { get; set; } = true;

    public bool Drenaj { get; set; } = true;

    public bool Donati { get; set; } = true;

    public bool Metraj { get; set; } = true;

    public bool Cephe { get; set; } = true;

    public bool ToprakarmeDetay { get; set; } = true;

    public PaftaKimligi Kimlik { get; set; } = new PaftaKimligi();
}

public sealed record RetainingDxfSonucu(
    string Icerik,
    int VarlikSayisi,
    IReadOnlyList<string> Katmanlar,
    IReadOnlyList<string>? Paftalar = null);
