using System;
using System.Collections.Generic;
using System.Linq;
using QuadeLin.Ortak;
using KazikTemelleri.Domain;

namespace KazikTemelleri.Plan;

// ---------------------------------------------------------------------------
// SİRA NUMARALAMA — kazıkları plan ekseni boyunca izdüşümlerine göre dizer,
// birbirine tolerans içinde yakın kazıkları aynı sıraya (kümeye) toplar ve
// her kazığa ölçme sırası numarasını verir.
// ---------------------------------------------------------------------------

/// <summary>
/// Sıra numaralaması — plan ekseni (yön açısı, derece) boyunca kazıkları
/// soldan sağa numaralar; ardışık izdüşümler arası fark toleransı aşınca
/// yeni sıra başlar.
/// </summary>
public static class SiraNumaralama
{
    /// <summary>
    /// Kazıkları plan ekseni açısında (derece, sağa 0°=+X, CCW) dizer.
    /// Küme toleransı verilmezse en büyük kazık çapı (en az 0.1 m) alınır.
    /// </summary>
    public static SiraSonucu Numarala(IReadOnlyList<KazikYeri> kaziklar, double aciDerece,
        double kumeTolM = 0.0)
    {
        // When the list is empty, the result comes back with Hesaplandi still false, so Uygula
        // later makes no change.
        var sonuc = new SiraSonucu();
        if (kaziklar.Count == 0) { sonuc.Notlar.Add("Kazık yok."); return sonuc; }
        // The default tolerance is the largest pile diameter, with a floor of 0.1 m: if the
        // largest diameter is 0.08, the tolerance is 0.1.
        if (kumeTolM <= 1e-9)
            kumeTolM = Math.Max(0.1, kaziklar.Max(b => b.CapM)); // 1 çap tolerans
        var rad = aciDerece * Math.PI / 180.0;
        var cosT = Math.Cos(rad); var sinT = Math.Sin(rad);
        // Each pile is projected onto the unit axis (cos, sin). At 90° the projection is simply Y.
        var sirali = kaziklar
            .Select(b => (b.No, d: b.X * cosT + b.Y * sinT))
            .OrderBy(x => x.d).ToList();
        // Each gap is measured from the previous pile, not from the row start. With a tolerance of
        // 0.5, projections 0, 0.4 and 0.8 all fall in row 1.
        int kume = 1; double y = sirali[0].d;
        var kumeMerkezleri = new List<double>();
        double kumeOrtToplam = sirali[0].d; int kumeAd = 1;
        // The map is keyed by pile No, so a repeated No keeps only the last row it was given.
        sonuc.SiraNo[sirali[0].No] = 1;
        for (int i = 1; i < sirali.Count; i++)
        {
            if (sirali[i].d - y > kumeTolM)
            {
                kumeMerkezleri.Add(kumeOrtToplam / kumeAd);
                kume++; kumeOrtToplam = 0; kumeAd = 0;
            }
            sonuc.SiraNo[sirali[i].No] = kume;
            kumeOrtToplam += sirali[i].d; kumeAd++; y = sirali[i].d;
        }
        kumeMerkezleri.Add(kumeOrtToplam / kumeAd);
        sonuc.ToplamSira = kume;
        // The mean spacing spans the first to last row centre. Centres 0, 3 and 7 give (7−0)/2 =
        // 3.5.
        sonuc.OrtalamaAralikM = kumeMerkezleri.Count > 1
            ? (kumeMerkezleri[^1] - kumeMerkezleri[0]) / (kumeMerkezleri.Count - 1)
            : 0.0;
        sonuc.Notlar.Add(OrtakDil.K("Sıra numaralaması: pafta açısı {0}° boyunca " +
            "{1} küme (ölçme sırası), ortalama aralık {2:F3} m.",
            new object[] { aciDerece, sonuc.ToplamSira, sonuc.OrtalamaAralikM }));
        sonuc.Hesaplandi = true;
        return sonuc;
    }

    /// <summary>
    /// Verilen kazığın sıra numarasını projeye işler (grup sırası + toplam
    /// sıra, varsa ortalama aralık).
    /// </summary>
    public static void Uygula(KazikProjesi p, SiraSonucu s, int kazikNo)
    {
        if (!s.Hesaplandi || !s.SiraNo.TryGetValue(kazikNo, out var sira)) return;
        p.GrupSiraNo = sira; p.GrupToplamSira = s.ToplamSira;
        // With a single row the spacing is 0, and any existing GrupAralikM is kept.
        if (s.OrtalamaAralikM > 1e-9) p.GrupAralikM = s.OrtalamaAralikM;
    }
}
