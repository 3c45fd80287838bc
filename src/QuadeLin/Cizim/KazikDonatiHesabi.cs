using System;
using System.Collections.Generic;

namespace QuadeLin.Cizim;

/// <summary>
/// Kazık donatı hesabı (spiral, etriye, boyuna bindirme) — saf matematik,
/// test edilebilir. Çizim ve rapor motorları buradaki sayıları kullanır.
/// </summary>
public static class KazikDonatiHesabi
{
    /// <summary>
    /// Bir spiral turu boyu: √((π·D)² + p²), D = merkez çapı, p = adım.
    /// </summary>
    public static double SpiralTurBoyuM(double merkezCapM, double adimM)
    {
        // Unrolled length of one helix turn. Example: D = 0.8 m, p = 0.1 m gives π·0.8 ≈ 2.513 and
        // √(6.317 + 0.01) ≈ 2.515 m.
        double R = Math.PI * merkezCapM;
        return Math.Sqrt(R * R + adimM * adimM);
    }

    /// <summary>Bölge boyunu tam tur sayısına oturtar (merkez çapı sabit kalır).</summary>
    public static (int Turlar, double BoyM) SpiralBoyuM(double merkezCapM, double adimM, double bolgeBoyM)
    {
        // A zero or negative step or zone length yields no turns and no length.
        if (adimM <= 1e-9 || bolgeBoyM <= 1e-9) return (0, 0);
        // The small epsilon keeps an exact multiple from gaining a turn through rounding noise.
        // Example: 1.25 m at 0.1 m gives 13 turns. There is always at least one turn.
        int n = Math.Max(1, (int)Math.Ceiling(bolgeBoyM / adimM - 1e-10));
        return (n, n * SpiralTurBoyuM(merkezCapM, adimM));
    }

    public readonly record struct SpiralBolgesi(string Ad, double UstM, double AltM, double AdimCm)
    {
        public double BoyM => Math.Max(0, AltM - UstM);
    }

    /// <summary>
    /// 3-bölgeli spiral (kazık başı/ucu sıklaştırma): baş → gövde → uç.
    /// Sıklaştırma adımı genel adımı aşmaz; uç bölgesi baştan kalan boya sığdırılır.
    /// </summary>
    public static List<SpiralBolgesi> SpiralBolgeleri(
        double kazikBoyM, double basSikBoyM, double ucSikBoyM, double sikAdimCm, double genelAdimCm)
    {
        var liste = new List<SpiralBolgesi>();
        if (kazikBoyM <= 1e-9 || genelAdimCm <= 1e-9) return liste;
        // The tight step never exceeds the general step. A zero or negative tight step falls back
        // to the general step.
        double sikAdim = sikAdimCm > 1e-9 ? Math.Min(sikAdimCm, genelAdimCm) : genelAdimCm;
        double bas = Math.Clamp(basSikBoyM, 0, kazikBoyM);
        // The head zone takes priority. The tip zone gets only what the head leaves, so zones
        // never overlap.
        double uc = Math.Clamp(ucSikBoyM, 0, kazikBoyM - bas);
        if (bas > 1e-9) liste.Add(new SpiralBolgesi("Baş sıkı", 0, bas, sikAdim));
        if (kazikBoyM - bas - uc > 1e-9) liste.Add(new SpiralBolgesi("Gövde", bas, kazikBoyM - uc, genelAdimCm));
        if (uc > 1e-9) liste.Add(new SpiralBolgesi("Uç sıkı", kazikBoyM - uc, kazikBoyM, sikAdim));
        return liste;
    }

    /// <summary>Halka bindirmesi (cm): çubuk çapının capKati katı (mm→cm), en az enAzCm.</summary>
    public static double RingBindirmeCm(double ringCapMm, double capKati = 10d, double enAzCm = 0d)
        => Math.Max(enAzCm, capKati * ringCapMm / 10d);

    /// <summary>Halka başına telin toplam boyu (m): çevre + bindirme.</summary>
    public static double RingBoyuM(double ringCapCm, double bindirmeCm) => Math.PI * ringCapCm / 100d + bindirmeCm / 100d;

    /// <summary>
    /// Etriye adedi: ilk etriyeden sonra aralığa sığan tam adet + 1;
    /// ilk etriyenin altında boy kalmazsa 1.
    /// </summary>
    public static int RingAdedi(double kazikBoyM, double ilkM, double aralikM)
    {
        if (aralikM <= 1e-9) return 0;
        double icerde = kazikBoyM - Math.Max(0, ilkM);
        // If the first tie is at or below the pile toe, the count is still 1. Example: length 12,
        // first 0.5, spacing 1.5 gives 11.5/1.5 = 7.67, so 7 + 1 = 8.
        return icerde <= 1e-9 ? 1 : (int)Math.Floor(icerde / aralikM + 1e-10) + 1;
    }

    /// <summary>Etriyelerin üst koddaki uygulama derinlikleri (m).</summary>
    public static List<double> RingDerinlikleri(double kazikBoyM, double ilkM, double aralikM)
    {
        var liste = new List<double>();
        int n = RingAdedi(kazikBoyM, ilkM, aralikM);
        for (int i = 0; i < n; i++)
        {
            double derinlik = Math.Max(0, ilkM) + i * aralikM;
            // If ilkM is beyond the pile length, RingAdedi still returns 1 but this check drops
            // that depth, so the list can be empty.
            if (derinlik <= kazikBoyM + 1e-9) liste.Add(Math.Min(derinlik, kazikBoyM));
        }
        return liste;
    }

    /// <summary>
    /// Boyuna çubuk bindirme planı: bindirme = bindirmeCapKati × çap (mm→m);
    /// stok boy bindirmeden kısa kalırsa bindirme + 1 m alınır.
    /// </summary>
    public static (int Adet, int Bindirme, double BindirmeM, double NetBoyM) BoyunaBindirmePlani(
        double netBoyM, double capMm, double stokBoyM, double bindirmeCapKati)
    {
        double bindirmeM = bindirmeCapKati * capMm / 1000d;
        // Stock not longer than the lap becomes lap + 1 m, so the divisor below is at least 1 m.
        if (stokBoyM <= bindirmeM + 1e-9) stokBoyM = bindirmeM + 1d;
        if (netBoyM <= stokBoyM + 1e-9) return (1, 0, bindirmeM, netBoyM);
        // Each extra bar adds stock minus lap. Example: net 25 m, Ø25, factor 40 gives a 1.0 m
        // lap. With 12 m stock, 24/11 = 2.18, so 3 bars, 2 laps and 27 m total.
        int adet = Math.Max(2, (int)Math.Ceiling((netBoyM - bindirmeM) / (stokBoyM - bindirmeM)));
        return (adet, adet - 1, bindirmeM, netBoyM + (adet - 1) * bindirmeM);
    }
}
