#nullable disable
using System;
using System.Collections.Generic;

namespace QuadeLin.Araclar;

/// <summary>TBDY 2018 Vs30/N60/cu değerlerine dayalı yerel zemin sınıflaması (ZA…ZE ve ZF).</summary>
public static class TbdyZeminSinifi
{
    /// <summary>ZF (özel inceleme gerektiren zemin) durumu için gösterilen metin.</summary>
    public static string Durum => D.T("Özel inceleme gerektiriyor", "Requires special investigation");

    /// <summary>Vs30'a göre sınıf: Vs > 1500 → ZA; 760 < Vs ≤ 1500 → ZB; 360 < Vs ≤ 760 → ZC; 180 < Vs ≤ 360 → ZD; Vs ≤ 180 → ZE.</summary>
    public static string VsSinifi(double vs)
    {
        // Cases are tested top-down with strict ">", so a value on a boundary falls into the lower
        // class. Example: Vs = 760 gives ZC.
        switch (vs)
        {
            case > 1500.0: return "ZA";
            case > 760.0: return "ZB";
            case > 360.0: return "ZC";
            case > 180.0: return "ZD";
            default: return "ZE";
        }
    }

    /// <summary>N60'a göre sınıf: N > 50 → ZC; 15 < N ≤ 50 → ZD; N ≤ 15 → ZE.</summary>
    public static string NSinifi(double n)
    {
        return n > 50.0 ? "ZC" : n > 15.0 ? "ZD" : "ZE";
    }

    /// <summary>cu'ya göre sınıf: cu > 250 → ZC; 70 < cu ≤ 250 → ZD; cu ≤ 70 → ZE.</summary>
    public static string CuSinifi(double cu)
    {
        return cu > 250.0 ? "ZC" : cu > 70.0 ? "ZD" : "ZE";
    }

    /// <summary>Sınıfın sıra numarası (ZA=1 … ZE=5, ZF=6; tanınmayan 0).</summary>
    public static int Sira(string s) => s switch { "ZA" => 1, "ZB" => 2, "ZC" => 3, "ZD" => 4, "ZE" => 5, "ZF" => 6, _ => 0 };

    /// <summary>Üst 30 m için kalınlık ağırlıklı harmonik ortalamalar. Vs tüm tabakalar üzerinden 30 m'ye (ya da toplam kalınlığa)
    /// göre; N60 kohezyonsuz, cu kohezyonlu tabakaların kendi kalınlıklarına göre hesaplanır. İlgili tabakalardan birinde değer
    /// yoksa o ortalama <c>null</c> döner.</summary>
    public static (double? VsBar, double? N60Bar, double? CuBar, double Derinlik) Ortalamalar(
        IReadOnlyList<(double KalinlikM, double? Vs, double? N60, double? Cu, bool Kohezyonlu)> tabaka)
    {
        // "kalan" is the remaining thickness budget out of 30 m; layers past that depth are never
        // read.
        double kalan = 30.0, der = 0.0, vsTop = 0.0, nTop = 0.0, nKal = 0.0, cuTop = 0.0, cuKal = 0.0;
        bool vsEksik = false, nEksik = false, cuEksik = false;

        foreach (var (kalinlik, vs, n60, cu, kohezyonlu) in tabaka)
        {
            if (kalan <= 1e-9) break;
            // The layer that crosses 30 m is clipped. Example: layers of 20 m and 15 m contribute
            // 20 m and 10 m.
            double dz = Math.Min(kalinlik, kalan); kalan -= dz; der += dz;

            // A missing or non-positive Vs in any counted layer makes VsBar null.
            if (vs is double v && v > 0.0) vsTop += dz / v; else vsEksik = true;
            if (!kohezyonlu)
            {
                if (n60 is double nv && nv > 0.0) { nTop += dz / nv; nKal += dz; } else nEksik = true;
            }
            else
            {
                if (cu is double cv && cv > 0.0) { cuTop += dz / cv; cuKal += dz; } else cuEksik = true;
            }
        }

        // The divisor is the counted thickness, up to 30 m, not a fixed 30. Example: 10 m at 200
        // and 20 m at 400 gives 30/(0.05+0.05) = 300 m/s.
        double? vsB = vsEksik || !(vsTop > 0.0) || !(der > 0.0) ? null : der / vsTop;
        // N60 is averaged over cohesionless thickness only, and cu over cohesive thickness only.
        double? n60B = nEksik || !(nTop > 0.0) ? null : nKal / nTop;
        double? cuB = cuEksik || !(cuTop > 0.0) ? null : cuKal / cuTop;
        return (vsB, n60B, cuB, der);
    }
}
