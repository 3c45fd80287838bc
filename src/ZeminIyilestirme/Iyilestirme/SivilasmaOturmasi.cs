/*
 * Estimates liquefaction-induced settlement of each liquefaction result row before and after
 * ground improvement, and totals the two. Hesapla filters and sorts the rows of a SivilasmaSonucu
 * by elevation and assigns each a thickness. It then calls Ev twice per row, with the factor of
 * safety before and after improvement, and Ev uses GamaLim and FAlfa for its strain limits. Satir
 * keeps the per-row values, and Sonuc collects the rows, the before/after totals in cm and the
 * notes.
 */
using System;
using System.Linq;
using QuadeLin.Ortak;
using ZeminIyilestirme.Domain;

namespace ZeminIyilestirme.Iyilestirme;

/// <summary>Sıvılaşma kaynaklı oturma.
/// Ev (hacimsel birim deformasyon) → tabaka oturması → iyileştirme sonrası Fs ile azalma oranı.</summary>
public static class SivilasmaOturmasi
{
    /// <summary>
    /// Limiting shear strain from N; the result falls as N rises and is clamped to zero. For
    /// example, N=0 gives t=1.1 and 1.859·1.331≈2.47, while N=46 gives t=0.1 and ≈0.0019.
    /// </summary>
    public static double GamaLim(double n)
    {
        double c = Math.Sqrt(Math.Max(0, n) / 46.0);
        double t = 1.1 - c;
        return t > 0 ? 1.859 * t * t * t : 0;
    }

    /// <summary>
    /// N below 7 is raised to 7 before evaluation. For example, N=7 gives ≈0.948 and N=25 gives
    /// 0.032+3.45−3.25=0.232.
    /// </summary>
    public static double FAlfa(double n)
    {
        double n2 = Math.Max(7.0, n);
        return 0.032 + 0.69 * Math.Sqrt(n2) - 0.13 * n2;
    }

    /// <summary>Tek tabaka için volümetrik oturma (m/m).</summary>
    public static double Ev(double n, double fs)
    {
        // A zero or negative factor of safety means the row was not evaluated, so it contributes
        // no strain.
        if (fs <= 1e-9) return 0;
        n = Math.Max(0, Math.Min(46, n));
        double gamaLim = GamaLim(n), fA = FAlfa(n);
        double gama;
        // Fs≥2 gives no strain, and Fs at or below FAlfa takes the full limit. For example, N=16
        // and Fs=1.0 give FAlfa=0.712, so the middle branch yields 0.035·1·0.288/0.288=0.035,
        // below GamaLim≈0.247.
        if (fs >= 2.0) gama = 0.0;
        else if (fs > fA) gama = Math.Min(gamaLim, 0.035 * (2.0 - fs) * (1.0 - fA) / (fs - fA));
        else gama = gamaLim;
        // The shear strain is capped at 0.08 before conversion. Continuing N=16 and Fs=1.0 gives
        // 1.5·e^(−1.476)·0.035≈0.012 m/m.
        double epsV = 1.5 * Math.Exp(-0.369 * Math.Sqrt(n)) * Math.Min(0.08, gama);
        return epsV;
    }

    public sealed class Satir
    {
        public double KotM { get; set; }
        public string Tabaka { get; set; } = string.Empty;
        public double N { get; set; }
        public double KalinlikM { get; set; }
        public double FsOnce { get; set; }
        public double EvOnce { get; set; }
        public double FsSonra { get; set; }
        public double EvSonra { get; set; }
        /// <summary>
        /// Ev is a strain in m/m, so multiplying by thickness in m and by 100 gives cm.
        /// </summary>
        public double OturmaOnceCm => EvOnce * KalinlikM * 100.0;
        public double OturmaSonraCm => EvSonra * KalinlikM * 100.0;
        public bool BolgeIcinde { get; set; }
        public bool Sivilasmaz { get; set; }
        /// <summary>Tabakaya özel açıklama.</summary>
        public string Not { get; set; } = string.Empty;
    }

    public sealed class Sonuc
    {
        public bool Hesaplandi { get; set; }
        public double ToplamOnceCm { get; set; }
        public double ToplamSonraCm { get; set; }
        /// <summary>
        /// For example, 10 cm before and 4 cm after give 60%; a zero "before" total returns 0 to
        /// avoid division.
        /// </summary>
        public double AzalmaYuzde => ToplamOnceCm > 1e-9 ? (1.0 - ToplamSonraCm / ToplamOnceCm) * 100.0 : 0;
        public System.Collections.Generic.List<Satir> Satirlar { get; } = new();
        public System.Collections.Generic.List<string> Notlar { get; } = new();
    }

    public static Sonuc Hesapla(ProjeModeli p, SivilasmaSonucu sv)
    {
        var r = new Sonuc();
        // Karar dışı satırlar, bilinçli duyarsız karar verilenler dışında es geçilir.
        var katmanlar = sv.Satirlar
            .Where(c => c.FsOnce > 1e-9 && (!c.KararDisi || c.DuyarsizKararDisi))
            .OrderByDescending(c => c.KotM).ToList();
        // Returns with Hesaplandi still false, so callers can tell an empty result from a computed
        // one.
        if (katmanlar.Count == 0) { r.Notlar.Add(Txt.OturmaYok_NotKatmanYok); return r; }

        // The upper bound is the lower of the foundation base and the water table when a water
        // level is set. Rows are later clipped to it, so nothing above it counts.
        double zeminUst = p.Temel.TemelAltKotuM;
        if (!double.IsNaN(p.Zemin.SuKotuM)) zeminUst = Math.Min(zeminUst, p.Zemin.SuKotuM);

        for (int i = 0; i < katmanlar.Count; i++)
        {
            var sv2 = katmanlar[i];
            var t = p.Zemin.Tabakalar.FirstOrDefault(x => x.Icinde(sv2.KotM));
            double ust, alt;
            if (sv.SptKotundan)
            {
                // Each row spans halfway to its neighbours. With elevations 10, 8 and 5 this gives
                // 11–9, 9–6.5 and 6.5–3.5. The first and last rows reuse their only neighbour
                // spacing, and a single row uses 1.5 m, i.e. ±0.75 m.
                double yukari = i > 0 ? katmanlar[i - 1].KotM - sv2.KotM : (katmanlar.Count > 1 ? katmanlar[0].KotM - katmanlar[1].KotM : 1.5);
                double asagi = i < katmanlar.Count - 1 ? sv2.KotM - katmanlar[i + 1].KotM : yukari;
                ust = sv2.KotM + yukari / 2.0; alt = sv2.KotM - asagi / 2.0;
            }
            else { ust = t?.UstKotM ?? (sv2.KotM + 0.5); alt = t?.AltKotM ?? (sv2.KotM - 0.5); }
            // The span is then clipped to the stratum that contains the row's elevation, when one
            // exists.
            if (t != null) { ust = Math.Min(ust, t.UstKotM); alt = Math.Max(alt, t.AltKotM); }
            ust = Math.Min(ust, zeminUst);
            // Thickness never drops below 0.1 m, even when clipping inverts the span.
            double kal = Math.Max(0.1, ust - alt);

            var satir = new Satir { KotM = sv2.KotM, Tabaka = sv2.TabakaAdi, N = sv2.N, KalinlikM = kal,
                FsOnce = sv2.FsOnce, FsSonra = sv2.FsSonra, BolgeIcinde = sv2.IyilestirilmisBolgede,
                EvOnce = Ev(sv2.N, sv2.FsOnce), EvSonra = Ev(sv2.N, sv2.FsSonra) };
            // Non-liquefiable rows stay in the table with zero strain but are never added to the
            // totals.
            if (sv2.SivilasmazKodu.Length > 0)
            {
                satir.Sivilasmaz = true; satir.EvOnce = 0; satir.EvSonra = 0;
                satir.Not = SivilasmaDuyarliligi.Not(sv2.SivilasmazKodu);
                r.Satirlar.Add(satir);
            }
            else
            {
                if (sv2.N < 7) satir.Not = OrtakDil.K(Txt.EzmeliOturmaOlcutDisi_Not);
                // The outside-zone note is appended only when there is settlement before
                // improvement, and it is joined to any existing N<7 note.
                if (!sv2.IyilestirilmisBolgede && satir.EvOnce > 1e-9)
                    satir.Not = (satir.Not.Length > 0 ? satir.Not + Txt.HarfNoktaBosluk : Txt.Bos) + Txt.SivilasmaMerkezDisi_NotParca;
                r.Satirlar.Add(satir);
                r.ToplamOnceCm += satir.OturmaOnceCm; r.ToplamSonraCm += satir.OturmaSonraCm;
            }
        }
        r.Hesaplandi = true;
        r.Notlar.Add(OrtakDil.K(Txt.OturmaYontem_Not));
        int silinemez = r.Satirlar.Count(s => s.Sivilasmaz);
        if (silinemez > 0) r.Notlar.Add(OrtakDil.K(Txt.OturmaSilinemez_Not, silinemez));
        r.Notlar.Add(OrtakDil.K(Txt.OturmaToplam_Not, r.ToplamOnceCm, r.ToplamSonraCm, r.AzalmaYuzde));
        return r;
    }
}
