/*
 * Computes a group capacity for each TasKolon or JetGrout rule that has at least two columns; with
 * no soil data the list stays empty. The group efficiency is the smaller of a Converse-Labarre
 * value and a linear S/D value. The efficiency-reduced sum of single-column design loads is then
 * compared with a block-failure design load on an envelope drawn around the columns, and the
 * smaller of the two governs. GridBoyutlari supplies the row and column counts for
 * Converse-Labarre. DisZarf supplies the hull that the envelope perimeter and area are built from.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZeminIyilestirme.Birim;
using ZeminIyilestirme.Domain;
using ZeminIyilestirme.Plan;
using QuadeLin.Ortak;
using Nk = KazikTemelleri.Plan.Nk;
using Geometri = KazikTemelleri.Plan.Geometri;

namespace ZeminIyilestirme.Iyilestirme;

/// <summary>
/// One result per qualifying rule; Hesapla fills the fields in order and sets Hesaplandi only once
/// every step has completed.
/// </summary>
public sealed class GrupSonucu
{
    public int KuralNo { get; set; }
    public int KolonAdedi { get; set; }
    public double SD { get; set; }
    public double Eta { get; set; }
    public double EtaConverseLabarre { get; set; }
    public double EtaAashto { get; set; }
    public string EtaKaynagi { get; set; } = "";
    public double TekilToplamKn { get; set; }
    public double VerimliKn { get; set; }
    public double ZarfAlaniM2 { get; set; }
    public double ZarfCevresiM { get; set; }
    public double BlokSurtunmeKn { get; set; }
    public double BlokUcKn { get; set; }
    public double BlokToplamKn { get; set; }
    public double BlokTasarimKn { get; set; }
    public double GrupTasarimKn { get; set; }
    public string Belirleyici { get; set; } = "";
    /// <summary>
    /// Divides by 9.807 to turn kN into ton, the same conversion used in TabakaKatkisi.
    /// </summary>
    public double GrupTasarimTon => GrupTasarimKn / 9.807;
    public double GuvenlikFaktoru { get; set; }
    public List<string> Notlar { get; } = new();
    /// <summary>
    /// V0.3.8: Hesaplandi = kolon sayisi >= 2 ve S/D gecerli ise true.
    /// </summary>
    public bool Hesaplandi { get; set; }
}

/// <summary>
/// Grup etkisi: grup verimi (eta), Converse-Labarre bagintisi ile S/D'ye bagli
/// AASHTO benzeri bagintinin kucugu olarak alinir. Verimli tekil toplam, kolon
/// grubunu saran zarfin blok kirilma tasarim yuku ile karsilastirilir ve kucugu
/// grup tasarim yuku olur.
/// </summary>
public static class GrupEtkisi
{
    public static List<GrupSonucu> Hesapla(ProjeModeli p)
    {
        var liste = new List<GrupSonucu>();
        if (!p.Zemin.Var) return liste;

        foreach (var kural in p.Kurallar.Where(k => k.Yontem == IyilestirmeYontemi.TasKolon || k.Yontem == IyilestirmeYontemi.JetGrout))
        {
            var kg = p.Kolonlar.Where(x => x.KuralNo == kural.No).ToList();
            // Rules with fewer than two columns produce no entry in the list at all.
            if (kg.Count < 2) continue;

            var s = new GrupSonucu { KuralNo = kural.No, KolonAdedi = kg.Count };
            double cap = kural.CapM;
            // V0.3.9: UcgenKenari de S adayi (dugum-dugum mesafesi).
            double aralik = kural.Tip == YerlesimTipi.Ucgenleme ? kural.UcgenKenariM : Math.Min(kural.AralikXM, kural.AralikYM);
            // A zero spacing or diameter would make S/D divide by zero, so that rule is skipped.
            if (aralik < 1e-6 || cap < 1e-6) continue;
            s.SD = aralik / cap;

            // The diameter is passed as the tolerance for merging nearby coordinates.
            var (sx, sy, duzgun) = GridBoyutlari(kg, cap);

            double angleDeg = Math.Atan2(cap, aralik) * 180.0 / Math.PI;
            // Example: D=0.6, S=1.5 gives angle atan(0.4)=21.8°; with a 3x3 grid the factor is
            // (2·3+2·3)/9=1.333, so eta=1-0.242·1.333≈0.677, clamped to 0.30..1.00.
            double etaConverse = Math.Clamp(1.0 - (angleDeg / 90.0) * ((sy - 1) * sx + (sx - 1) * sy) / (sx * sy), 0.30, 1.00);
            // Linear from 0.65 at S/D=2.5 to 1.0 at S/D=6; for S/D=2.5 it gives 0.65, so with the
            // example above Eta=0.65.
            double etaAashto = Math.Clamp(0.65 + 0.35 * (s.SD - 2.5) / 3.5, 0.65, 1.00);

            s.EtaConverseLabarre = etaConverse;
            s.EtaAashto = etaAashto;
            s.Eta = Math.Min(etaConverse, etaAashto);
            // On a tie the Converse-Labarre label is recorded.
            s.EtaKaynagi = etaConverse <= etaAashto ? rn.sz.kJ() : rn.sz.ki();
            if (!duzgun)
            {
                s.Notlar.Add(OrtakDil.K(rn.sz.kj(), kg.Count, sx));
            }

            // Only the first column's capacity is computed, and it is scaled by the column count.
            var sonuc = KolonKapasitesi.Hesapla(kg[0], p.Zemin, p);
            s.GuvenlikFaktoru = sonuc.GuvenlikFaktoru;
            s.TekilToplamKn = sonuc.TasarimKn * kg.Count;
            s.VerimliKn = s.TekilToplamKn * s.Eta;

            var disZarf = DisZarf(kg.Select(k => new Nk(k.X, k.Y)).ToList());
            double kolonCapYarim = cap / 2.0;
            double cevre = Geometri.Cevre(disZarf);
            double alan = Geometri.Alan(disZarf);
            s.ZarfCevresiM = cevre + 2 * Math.PI * kolonCapYarim;
            // Offsets the hull outward by the column radius. Example: a 3x3 m square with r=0.3
            // gives perimeter 12+1.885=13.885 m and area 9+3.6+0.283=12.883 m².
            s.ZarfAlaniM2 = alan + cevre * kolonCapYarim + Math.PI * kolonCapYarim * kolonCapYarim;

            double pustUst = Math.Max(kural.UstKotM, kural.AltKotM);
            // Sorting the two elevations lets the rule give top and bottom in either order.
            double pustAlt = Math.Min(kural.UstKotM, kural.AltKotM);
            foreach (var t in p.Zemin.Tabakalar)
            {
                double ust = Math.Min(t.UstKotM, pustUst);
                double alt = Math.Max(t.AltKotM, pustAlt);
                double kalinlik = ust - alt;
                // Each layer is clipped to the rule's elevation range; layers lying outside it
                // contribute nothing.
                if (kalinlik <= 1e-6) continue;
                double birimFs;
                if (t.Durum == GerilmeDurumu.Drenajsiz)
                {
                    // Undrained layers use cu directly as the unit shaft resistance.
                    birimFs = t.CuKpa;
                }
                else
                {
                    double phiRad = t.SurtunmeAcisiDerece * Math.PI / 180.0;
                    double ka = 1.0 - Math.Sin(phiRad);
                    double sigV = p.Zemin.EfektifGerilmeKpa((ust + alt) / 2.0, p.Ayarlar.SuBirimAgirligiKnM3);
                    // Drained layers use c + K·σv'·tanφ with K=1-sinφ, where σv' is taken at the
                    // mid-height of the clipped slice; for φ=30° this gives K=0.5 and tanφ=0.577.
                    birimFs = t.KohezyonKpa + ka * sigV * Math.Tan(phiRad);
                }
                s.BlokSurtunmeKn += birimFs * s.ZarfCevresiM * kalinlik;
            }

            // The block base uses the single column's unit end bearing over the whole envelope
            // area.
            s.BlokUcKn = sonuc.UcBirimKpa * s.ZarfAlaniM2;
            s.BlokToplamKn = s.BlokSurtunmeKn + s.BlokUcKn;
            // Applies the single-column safety factor, with a floor of 1e-9 to prevent division by
            // zero.
            s.BlokTasarimKn = s.BlokToplamKn / Math.Max(1e-9, s.GuvenlikFaktoru);

            // On a tie, the efficiency-reduced total is chosen.
            if (s.VerimliKn <= s.BlokTasarimKn)
            {
                s.GrupTasarimKn = s.VerimliKn;
                s.Belirleyici = rn.sz.kK();
            }
            else
            {
                s.GrupTasarimKn = s.BlokTasarimKn;
                s.Belirleyici = rn.sz.kk();
            }

            s.Notlar.Add(OrtakDil.K(rn.sz.kL(),
                Birimler.Not(s.SD, rn.sz.Cg()), Birimler.Not(s.Eta, rn.sz.Cg()), Birimler.Not(s.EtaConverseLabarre, rn.sz.Cg()), sx, sy,
                Birimler.Not(s.EtaAashto, rn.sz.Cg()), OrtakDil.Metin(s.EtaKaynagi),
                KapasiteSonucu.Ton(s.TekilToplamKn), KapasiteSonucu.Ton(s.VerimliKn), KapasiteSonucu.Ton(s.BlokTasarimKn),
                Birimler.Not(s.GuvenlikFaktoru, rn.sz.h()), s.GrupTasarimTon, OrtakDil.Metin(s.Belirleyici)));
            // From S/D 6 upward the linear efficiency is already capped at 1.0.
            if (s.SD >= 6.0)
            {
                s.Notlar.Add(OrtakDil.K(rn.sz.kl()));
            }
            if (s.Belirleyici == rn.sz.kk())
            {
                s.Notlar.Add(OrtakDil.K(rn.sz.kM()));
            }
            s.Hesaplandi = true;
            liste.Add(s);
        }
        return liste;
    }

    /// <summary>
    /// V0.4.2: Kolon merkezlerindeki benzersiz X ve Y koordinat sayisi (sx x sy).
    /// sx x sy kolon adedinin %80..%125 araliginda degilse yerlesim duzensiz sayilir
    /// ve kenari karekok(kolon adedi) olan kare grid varsayilir.
    /// </summary>
    private static (int sx, int sy, bool duzgun) GridBoyutlari(IEnumerable<Kolon> kolonlar, double tolerans)
    {
        // The merge step is half the diameter, but never below 0.05.
        double adim = Math.Max(0.05, tolerans / 2.0);
        int sx = BenzersizSay(kolonlar.Select(k => k.X), adim);
        int sy = BenzersizSay(kolonlar.Select(k => k.Y), adim);
        int sxAbs = Math.Max(1, sx);
        int syAbs = Math.Max(1, sy);
        int n = kolonlar.Count();
        // Counts whose product lies within 80%..125% of n are accepted; 9 columns forming 3x3
        // pass. Otherwise a square grid is assumed, so 10 columns give round(√10)=3, i.e. 3x3,
        // with a minimum of 2.
        bool duzgun = (sxAbs * syAbs >= n * 0.8) && (sxAbs * syAbs <= n * 1.25);
        if (!duzgun)
        {
            int k = Math.Max(2, (int)Math.Round(Math.Sqrt(n)));
            return (k, k, false);
        }
        return (sxAbs, syAbs, duzgun);
    }

    private static int BenzersizSay(IEnumerable<double> degerler, double tolerans)
    {
        var sirali = degerler.OrderBy(d => d).ToList();
        int sayi = 0; double sonDeger = double.MinValue;
        foreach (var d in sirali)
        {
            // Values are sorted, and a new one is counted only when its gap from the previous
            // value exceeds the tolerance. Because sonDeger always moves forward, a chain of close
            // values merges: 0, 0.02, 0.04 with tolerance 0.03 counts as 1. An empty input gives
            // 0.
            if (d - sonDeger > tolerans) { sayi++; sonDeger = d; }
            else sonDeger = d;
        }
        return sayi;
    }

    /// <summary>
    /// Builds the lower and upper hull chains over points sorted by X then Y. Turns with Cross ≤ 0
    /// are popped, so collinear points drop out. Two or fewer distinct points are returned
    /// unchanged.
    /// </summary>
    public static List<Nk> DisZarf(List<Nk> noktalar)
    {
        var sirali = noktalar.Distinct().OrderBy(n => n.X).ThenBy(n => n.Y).ToList();
        if (sirali.Count <= 2) return sirali;
        var alt = new List<Nk>();
        foreach (var nokta in sirali)
        {
            while (alt.Count >= 2 && Cross(alt[^2], alt[^1], nokta) <= 0) alt.RemoveAt(alt.Count - 1);
            alt.Add(nokta);
        }
        var ust = new List<Nk>();
        for (int i = sirali.Count - 1; i >= 0; i--)
        {
            var nokta = sirali[i];
            while (ust.Count >= 2 && Cross(ust[^2], ust[^1], nokta) <= 0) ust.RemoveAt(ust.Count - 1);
            ust.Add(nokta);
        }
        // The last point of each chain repeats the first point of the other chain, so it is
        // removed before the two chains are joined.
        alt.RemoveAt(alt.Count - 1);
        ust.RemoveAt(ust.Count - 1);
        alt.AddRange(ust);
        return alt;
    }

    /// <summary>
    /// Gives the z component of (b−a)×(c−a); it is positive when a→b→c turns counterclockwise.
    /// </summary>
    internal static double Cross(Nk a, Nk b, Nk c) => (b.X - a.X) * (c.Y - a.Y) - (b.Y - a.Y) * (c.X - a.X);
}
