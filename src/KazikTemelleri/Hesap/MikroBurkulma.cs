/*
 * Finds the lateral elastic buckling load of a pile embedded in soil. Hesapla reduces the pile to
 * one bending stiffness, then, for each soil layer the pile passes through, takes the initial p-y
 * spring stiffness at the middle of the overlap and computes P_cr. The lowest P_cr gives the
 * result and the critical layer. Hesaplandi becomes true only when at least one layer overlaps the
 * pile.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using KazikTemelleri.Domain;
using KK = KazikTemelleri.Diller.KazikKelimeler;
using GerilmeDurumu = ZeminIyilestirme.Domain.GerilmeDurumu;

namespace KazikTemelleri.Hesap;

/// <summary>Elastik zemine gömülü kazığın mikro burkulma (yanal elastik
/// burkulma) yükü hesabı sonucu.
///     <c>P_cr = 2·sqrt(E_p·I_p·K)</c>
/// Her tabaka için P_cr hesaplanır; en düşük P_cr veren tabaka kritiktir.</summary>
public sealed class BurkulmaSonucu
{
    public bool Hesaplandi { get; set; }
    public double PcrKn { get; set; }
    public string KritikTabaka { get; set; } = KK.BAA;
    public double KritikKKpa { get; set; }
    public List<(string Tabaka, double KKpa, double KolKpa)> Tabakalar { get; } = new();
    public List<string> Notlar { get; } = new();
}

public static class MikroBurkulma
{
    public static BurkulmaSonucu Hesapla(KazikProjesi p,
                                            double eksenelTasarimKn = 0)
    {
        var sonuc = new BurkulmaSonucu();
        var kaz = p.Kazik;
        // With no soil or a zero-length pile, the method returns early with Hesaplandi left false.
        if (!p.Zemin.Var || kaz.BoyM <= 1e-9)
        {
            sonuc.Notlar.Add(KK.BAD);
            return sonuc;
        }
        double eip = kaz.EKpa * kaz.AtaletM4 * p.Ayarlar.EtkinRijitlikCarpani;
        if (kaz.MikroBoruMu && kaz.AtaletElleM4 <= 1e-12)
        {
            // Boru kesitinin atalet özeti notlara eklenir.
            sonuc.Notlar.Add(kaz.MikroBoruKesiti().Ozet);
        }
        else if (kaz.Tip == KazikTipi.DelikliKazik && kaz.AtaletElleM4 <= 1e-12)
        {
            sonuc.Notlar.Add(KK.OY_Badl);
        }

        // Kazığın geçtiği her tabaka için P_cr; en düşük P_cr veren tabaka
        // kritik kabul edilir.
        foreach (var t in p.Zemin.Tabakalar.OrderByDescending(b => b.UstKotM))
        {
            // The overlap of layer and pile uses elevations, so top is the lower of the two upper
            // elevations and bottom is the higher of the two lower ones.
            double ust = Math.Min(t.UstKotM, kaz.UstKotM);
            double alt = Math.Max(t.AltKotM, kaz.AltKotM);
            if (ust - alt <= 1e-9) continue;
            double zOrta = (ust + alt) / 2.0;
            // This is the depth below ground, floored at 0.05 m so the p-y call never gets zero
            // depth.
            double kolM = Math.Max(0.05, p.Zemin.UstKotM - zOrta);
            // P-y yayı başlangıç rijitliği K0.
            double k = PyEgrisi.K0(t, kolM, p.Zemin.EfektifGerilmeKpa(zOrta), kaz.CapM);
            // K is floored at 1, so a layer with zero stiffness still gives a finite P_cr. For
            // example, EI = 10000 kN·m² and K = 4 give 2·sqrt(40000) = 400 kN. The third tuple
            // item holds this P_cr.
            double pcr = 2.0 * Math.Sqrt(eip * Math.Max(1.0, k));
            sonuc.Tabakalar.Add((t.Ad, k, pcr));
            if (t.Sinif == ZeminSinifi.Kaya && k <= 1e-9)
                sonuc.Notlar.Add(KK.KlAA(t.Ad));
            if (t.Durum == GerilmeDurumu.Drenajsiz && t.CuKpa < 15)
                sonuc.Notlar.Add(KK.KlAC(t.Ad, t.CuKpa));
        }
        if (sonuc.Tabakalar.Count == 0)
        {
            sonuc.Notlar.Add(KK.BAE);
            return sonuc;
        }
        // OrderBy is stable, so on a tie the shallower layer wins, because layers were visited
        // from the top down.
        var min = sonuc.Tabakalar.OrderBy(x => x.KolKpa).First();
        sonuc.PcrKn = min.KolKpa;
        sonuc.KritikTabaka = min.Tabaka;
        sonuc.KritikKKpa = min.KKpa;
        sonuc.Notlar.Add(KK.KlAF(sonuc.PcrKn, sonuc.KritikTabaka, sonuc.KritikKKpa, eip));
        // The warning fires when the design load exceeds P_cr/2. For example, P_cr = 400 kN and a
        // design load of 250 kN trip it, since 250 > 200.
        if (eksenelTasarimKn > 1e-9 && eksenelTasarimKn > sonuc.PcrKn / 2)
        {
            bool kayaVar = sonuc.Tabakalar.Any(x => x.KKpa <= 1e-9);
            sonuc.Notlar.Add(KK.KlAH(eksenelTasarimKn, sonuc.PcrKn / 2) +
                KK.KlAI + (kayaVar ? KK.KlAJ : KK.BAA));
        }
        sonuc.Hesaplandi = true;
        return sonuc;
    }
}
