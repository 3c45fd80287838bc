/*
 * Estimates the kinematic bending moment a pile takes at a soil layer interface under earthquake
 * loading. Hesapla keeps the layers that overlap the pile, orders them top to bottom, and picks
 * the adjacent pair where the lower layer's VsMs speed most exceeds the upper one's. A critical
 * shear stress from PGA, the mean density above that interface and its height goes to
 * NikolaouKestirimi with the stiffness and Vs ratios. The result is then scaled by the group
 * factor, and each early exit leaves Hesaplandi false with one note.
 */
using KazikTemelleri.Domain;
using QuadeLin.Ortak;

namespace KazikTemelleri.Hesap;

public sealed class KestirimSonucu
{
    public bool Hesaplandi { get; set; }
    public double AraYuzeyDerinlikM { get; set; }
    public double TauCKpa { get; set; }
    public double MomentKnM { get; set; }         // β_G uygulanmış kazık momenti
    /// <summary>
    /// Recomputed from MomentKnM on each read; 250 kN·m gives 100 kN·m.
    /// </summary>
    public double TasarimMomentKnM => MomentKnM / 2.5; // kinematik tasarım momenti
    public double Vs1 { get; set; }
    public double Vs2 { get; set; }
    public double BetaG { get; set; } = 1.0;       // grup azaltma katsayısı (tek kazığa 1.0)
    public double TekKazikMomentKnM { get; set; }  // β_G = 1'de moment (bilgi)

    public List<string> Notlar { get; } = new();
}

public static class KestirimliKinematik
{
    /// <summary>Poisson ile kayma dalga hızı (m/s). Basit: Vs = sqrt(G/ρ), G = E/(2(1+ν)), ρ = γ/9.807.</summary>
    public static double VsMs(ZeminTabakasi t, double poisson = 0.35)
    {
        // γ/9.807 turns unit weight in kN/m³ into density in t/m³, so kPa divided by it yields
        // m²/s², and the density is floored at 1.0. With E = 30000 kPa, ν = 0.35 and γ = 18 kN/m³,
        // this gives G ≈ 11111 kPa, ρ ≈ 1.835 and Vs ≈ 77.8 m/s.
        double rhoKgM3 = Math.Max(1.0, t.GamaKnM3 / 9.807);
        double gKpa = t.EKpa / (2 * (1 + poisson));
        return Math.Sqrt(Math.Max(1e-9, gKpa / rhoKgM3));
    }

    /// <summary>Nikolaou 1997 uyarlaması ile tabaka ara yüzeyinde kinematik kazık momenti kestirimi.</summary>
    public static KestirimSonucu Hesapla(KazikProjesi p, double aMaksG, double betaG = 1.0)
    {
        var k = p.Kazik;
        var s = new KestirimSonucu();
        if (!p.Zemin.Var || k.BoyM <= 1e-9) { s.Notlar.Add("kst.zemin_yok_n"); return s; }
        if (aMaksG <= 1e-9) { s.Notlar.Add("kst.deprem_kapali_n7"); return s; }

        var tab = p.Zemin.Tabakalar.Where(z => z.UstKotM > k.AltKotM + 1e-9 && z.AltKotM < k.UstKotM - 1e-9)
                                   .OrderByDescending(z => z.UstKotM).ToList();   // üstten alta
        if (tab.Count < 2) { s.Notlar.Add(OrtakDil.K("kst.yuzey_islev_n7")); return s; }

        // Bitişik iki tabaka ara yüzeyini seç; Vs oranı en büyük olanı seç
        int sec = -1;
        // Starting at 1.0 means only an interface where the lower layer is faster qualifies; the
        // strict comparison keeps the upper interface on ties.
        double enBuyuk = 1.0;
        for (int i = 0; i < tab.Count - 1; i++)
        {
            var oranI = VsMs(tab[i + 1]) / Math.Max(1e-9, VsMs(tab[i]));
            if (oranI > enBuyuk) { enBuyuk = oranI; sec = i; }
        }
        if (sec < 0) { s.Notlar.Add(OrtakDil.K("kst.islev_n7")); return s; }

        var alt = tab[sec];      // Vs1'e sahip üst tabaka
        var ust = tab[sec + 1];  // Vs2'ye sahip alt tabaka
        s.Vs1 = VsMs(alt);
        s.Vs2 = VsMs(ust);
        // tab[sec] is the upper layer of the pair, so its bottom elevation is the interface; depth
        // is measured from the pile top.
        s.AraYuzeyDerinlikM = k.UstKotM - alt.AltKotM;

        // Ara yüzeyin üzerindeki tabakaların ağırlıklı ortalama yoğunluğu
        double hUst = Math.Max(0.5, p.Zemin.UstKotM - alt.AltKotM);
        double agW = 0, agH = 0;
        // Each layer whose bottom is at or above the interface is clipped to the soil surface and
        // weights density by its thickness; if none contributes, the upper layer's density is
        // used.
        foreach (var z in p.Zemin.Tabakalar.Where(z => z.AltKotM >= alt.AltKotM - 1e-9))
        {
            double h1 = Math.Min(z.UstKotM, p.Zemin.UstKotM) - Math.Max(z.AltKotM, alt.AltKotM);
            if (h1 <= 1e-9) continue;
            agW += z.GamaKnM3 / 9.807 * h1; agH += h1;                  // γ/9.807 → yoğunluk
        }
        double rhoG = agH > 1e-9 ? agW / agH : alt.GamaKnM3 / 9.807;
        double pgaMs2 = aMaksG * 9.807;

        s.TauCKpa = NikolaouKestirimi.TauCKpa(pgaMs2, rhoG, hUst);
        double eKpa = Math.Max(1000, alt.EKpa);     // zemin elastisite modülü (alt sınır 1000 kPa)
        s.TekKazikMomentKnM = NikolaouKestirimi.MomentKnM(s.TauCKpa, k.CapM, k.BoyM, k.EKpa / eKpa, s.Vs2 / s.Vs1);
        // β_G outside [0, 1] is clamped; at 1 the group-reduction notes are skipped.
        s.BetaG = Math.Clamp(betaG, 0.0, 1.0);
        s.MomentKnM = s.TekKazikMomentKnM * s.BetaG;

        s.Notlar.Add(OrtakDil.K("kst.kurul", alt.Ad, ust.Ad, s.AraYuzeyDerinlikM, s.Vs1, s.Vs2, s.Vs2 / s.Vs1));
        s.Notlar.Add($"kst.gd_hesabi: PGA = {pgaMs2:F2} m/s², ρ = {rhoG:F2} t/m³, h = {hUst:F1} m, τc = {s.TauCKpa:F1} kPa (a_maks = {aMaksG:F3} g)");
        s.Notlar.Add(s.BetaG < 1.0 - 1e-9 ? $"kst.momentio {s.TekKazikMomentKnM:F1} kN·m × β_G {s.BetaG:F2} = {s.MomentKnM:F1} kN·m" + " (grup azaltması)"
            : "kst.n7b");
        if (s.BetaG < 1.0 - 1e-9) s.Notlar.Add(OrtakDil.K("kst.moment_katsayisi", s.TekKazikMomentKnM, s.TekKazikMomentKnM / 2.5));
        s.Notlar.Add(OrtakDil.K("kst.ham_tasarimi", s.MomentKnM, s.TasarimMomentKnM));
        s.Notlar.Add(OrtakDil.K("kst.ham_agaci"));
        s.Notlar.Add(OrtakDil.K("kst.kazik_ibc_uyari"));
        s.Hesaplandi = true;
        return s;
    }
}
