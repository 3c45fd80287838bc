/*
 * Estimates how stone columns speed up consolidation of clay and silt layers by comparing degree
 * of consolidation with and without columns. Hesapla takes the stone-column rule and parameters
 * from the project, derives cv, influence diameter, spacing ratio n, the smear factor F and the
 * drainage path, and stores them on Sonuc. Two local functions combine vertical and radial
 * consolidation through Uv and are sampled at fixed times. ZamanBul then searches for the times to
 * 90%.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using QuadeLin.Ortak;
using ZeminIyilestirme.Birim;
using ZeminIyilestirme.Domain;
using ZeminIyilestirme.Domain.Yontemler;

namespace ZeminIyilestirme.Iyilestirme;

/// <summary>Taş kolon / düşey drenaj konsolidasyon hızlanması:
/// Barron radyal konsolidasyonu düşey konsolidasyonla birleştirilir, U = 1 − (1−Uv)(1−Uh),
/// smear etkili F katsayısı ile; kolonlu ve kolonsuz t90 zamanları.</summary>
public static class TasKolonDren
{
    /// <summary>Uv(Tv) — tek boyutlu düşey konsolidasyon, yaklaşık kapalı form.</summary>
    public static double Uv(double tv)
    {
        // Uses the square-root form while it gives at most 0.526 and the exponential form beyond
        // that. For example, Tv=0.2 gives √(0.8/π)≈0.505.
        if (tv <= 0) return 0;
        double u1 = Math.Sqrt(4 * tv / Math.PI);
        if (u1 <= 0.526) return u1;
        return 1.0 - 8.0 / (Math.PI * Math.PI) * Math.Exp(-Math.PI * Math.PI * tv / 4.0);
    }

    public sealed class Satir
    {
        public double TYil { get; set; }
        public double KolonsuzU { get; set; }
        public double KolonluU { get; set; }
    }

    public sealed class Sonuc
    {
        public bool Hesaplandi { get; set; }
        public double CvM2Yil { get; set; }
        public double ChM2Yil { get; set; }
        public double DeM { get; set; }
        public double DcM { get; set; }
        public double N { get; set; }
        public double F { get; set; }
        public double DrenajYoluM { get; set; }
        public double KilKalinligiM { get; set; }
        public double T90KolonsuzYil { get; set; }
        public double T90KolonluYil { get; set; }
        public double HizKati => T90KolonluYil > 1e-9 ? T90KolonsuzYil / T90KolonluYil : 0;
        public List<Satir> Satirlar { get; } = new();
        public List<string> Notlar { get; } = new();
    }

    public static Sonuc Hesapla(ProjeModeli p)
    {
        var r = new Sonuc();
        // Only the first TasKolon rule is used, and a missing rule or soil profile leaves
        // Hesaplandi false.
        var kural = p.Kurallar.FirstOrDefault(k => k.Yontem == IyilestirmeYontemi.TasKolon);
        if (kural == null || !p.Zemin.Var) { r.Notlar.Add(Txt.TasKolon_NotYok); return r; }
        TasKolonParametreleri tp = p.TasKolon;

        // Sorting the two rule elevations makes the result independent of the order they were
        // entered in.
        double koloonUst = Math.Max(kural.UstKotM, kural.AltKotM), kolonAlt = Math.Min(kural.UstKotM, kural.AltKotM);
        double toplamCv = 0, kalinlik = 0, kilOlmayan = 0;
        foreach (var t in p.Zemin.Tabakalar)
        {
            if (t.Durum != GerilmeDurumu.Drenajsiz || !(t.Sinif is ZeminSinifi.Kil or ZeminSinifi.Silt)) continue;
            // Overlap of the layer with the column span. For example, a layer 10–4 and columns 8–0
            // give min(10,8)−max(4,0)=4 m.
            double ort = Math.Min(t.UstKotM, koloonUst) - Math.Max(t.AltKotM, kolonAlt);
            if (ort <= 1e-6) continue;
            if (t.CvM2Yil > 1e-9) { toplamCv += t.CvM2Yil * ort; kalinlik += ort; }
            else kilOlmayan += ort;
        }
        if (kilOlmayan > 1e-6) r.Notlar.Add(OrtakDil.K(Txt.TasKolon_NotCvYok, kilOlmayan));

        // A manual cv overrides the thickness-weighted average. Only in that case are layers
        // without cv added to the clay thickness.
        r.CvM2Yil = tp.ElleCvM2Yil > 1e-9 ? tp.ElleCvM2Yil : (kalinlik > 1e-9 ? toplamCv / kalinlik : 0);
        r.KilKalinligiM = kalinlik + (tp.ElleCvM2Yil > 1e-9 ? kilOlmayan : 0);
        if (r.CvM2Yil <= 1e-9 || r.KilKalinligiM <= 1e-6) { r.Notlar.Add(OrtakDil.K(Txt.TasKolon_NotCvEksik)); return r; }

        r.DcM = kural.CapM;
        // For example, a square 2×2 m grid gives De=1.13·2=2.26 m, and with Dc=0.8 m, n≈2.83.
        r.DeM = (kural.Tip == YerlesimTipi.Ucgenleme ? 1.05 : 1.13) * (kural.Tip == YerlesimTipi.Ucgenleme ? kural.UcgenKenariM : Math.Sqrt(Math.Max(1e-9, kural.AralikXM * kural.AralikYM)));
        r.N = r.DeM / Math.Max(1e-9, r.DcM);

        double nEff = Math.Max(1.01, tp.SmearCapOrani);
        // F needs n above the smear ratio, because ln(n/nEff) would otherwise be zero or negative.
        if (r.N <= nEff) { r.Notlar.Add(OrtakDil.K(Txt.TasKolon_NotN, r.N)); return r; }
        r.F = Math.Log(r.N / nEff) + tp.KhKsOrani * Math.Log(nEff) - 0.75;  // Barron, idealize silindir gövdesi
        r.ChM2Yil = r.CvM2Yil * Math.Max(0.1, tp.KhKvOrani);
        r.DrenajYoluM = r.KilKalinligiM / (tp.CiftDrenaj ? 2.0 : 1.0);

        // UKolonlu and UKolonsuz read r's fields at call time, so ChM2Yil, DeM, F and DrenajYoluM
        // must be set before this loop.
        foreach (var tYil in new double[] { 0.05, 0.1, 0.25, 0.5, 1, 2, 5 })
            r.Satirlar.Add(new Satir { TYil = tYil, KolonluU = UKolonlu(tYil), KolonsuzU = UKolonsuz(tYil) });
        r.T90KolonluYil = ZamanBul(UKolonlu);
        r.T90KolonsuzYil = ZamanBul(UKolonsuz);
        r.Hesaplandi = true;
        r.Notlar.Add(Birimler.Not(FormattableStringFactory.Create(Txt.TasKolon_NotCerceve, r.DeM, r.N, nEff, tp.KhKsOrani, r.F, r.CvM2Yil, r.ChM2Yil, r.DrenajYoluM,
            tp.CiftDrenaj ? Txt.TasKolon_CiftDrenaj : Txt.TasKolon_TekDrenaj)));
        r.Notlar.Add(OrtakDil.K(Txt.TasKolon_NotRadyalOran));
        r.Notlar.Add(OrtakDil.K(Txt.TasKolon_NotGerilmeDagilimi));

        // Radial degree from Th=ch·t/De² is combined with the vertical degree as 1−(1−Uv)(1−Uh).
        double UKolonlu(double tYil) { double th = 1 - Math.Exp(-8 * (r.ChM2Yil * tYil / (r.DeM * r.DeM)) / r.F); double tvv = Uv(r.CvM2Yil * tYil / (r.DrenajYoluM * r.DrenajYoluM)); return 1 - (1 - tvv) * (1 - th); }
        double UKolonsuz(double tYil) => Uv(r.CvM2Yil * tYil / (r.DrenajYoluM * r.DrenajYoluM));

        return r;
    }

    /// <summary>U=0,9 ulaşan ilk zamanı ikiye bölerek bulur.</summary>
    private static double ZamanBul(Func<double, double> uFunc)
    {
        double lo = 0, hoi = 500;
        // The search range is 0–500 years. If 90% is not reached by 500 years, infinity is
        // returned and HizKati then yields 0 or infinity.
        if (uFunc(hoi) < 0.9) return double.PositiveInfinity;
        // Bisection assumes U rises with time, and 200 halvings shrink the 500-year bracket far
        // below double precision.
        for (int i = 0; i < 200; i++)
        {
            double m = (lo + hoi) / 2.0;
            if (uFunc(m) < 0.9) lo = m; else hoi = m;
        }
        return (lo + hoi) / 2.0;
    }
}
