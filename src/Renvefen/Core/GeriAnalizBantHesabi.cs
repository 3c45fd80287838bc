using System;
using System.Collections.Generic;
using System.Linq;

namespace Renvefen.Core
{
    /// <summary>
    /// Geri analiz eğrileri ile (φ′, c′) bandı arasındaki uyumu ölçer.
    /// <para>
    /// Her hedef için eğrinin bant φ′ aralığındaki c değerleri toplanır ve
    /// (φ, c) bandı ile kesişimi hesaplanır.
    /// </para>
    /// <para>
    /// Eğri bu aralıkta bantla kesişiyor ya da ona dokunuyorsa hedef
    /// <see cref="GeriAnalizBantDurumu.Icinde"/> sayılır; tamamen altında ise
    /// <see cref="GeriAnalizBantDurumu.Altinda"/>, tamamen üstünde ise
    /// <see cref="GeriAnalizBantDurumu.Ustunde"/> olur.
    /// </para>
    /// </summary>
    public static class GeriAnalizBantHesabi
    {
        private const double Eps = 1e-9;

        /// <summary>Hedefe göre uyum listesi.</summary>
        public static List<GeriAnalizBantUyumu> Uyum(GeriAnalizSonucu ga, GeriAnalizBandi bant)
        {
            var liste = new List<GeriAnalizBantUyumu>();
            if (ga == null || bant == null || !bant.Kullanilabilir)
            {
                return liste;
            }

            if (ga.Bilinmeyen == GeriAnalizBilinmeyen.ResidueSurtunme)
            {
                return liste;
            }

            // Each target is handled once, in ascending order.
            foreach (var h in ga.Hedefler.Distinct().OrderBy(x => x))
            {
                liste.Add(Hesapla(ga, bant, h));
            }

            return liste;
        }

        private static GeriAnalizBantUyumu Hesapla(GeriAnalizSonucu ga, GeriAnalizBandi bant, double hedef)
        {
            // Every early return keeps this default status.
            var u = new GeriAnalizBantUyumu { Hedef = hedef, Durum = GeriAnalizBantDurumu.Ortusmuyor };

            // Eğriden hedef + geçerli noktaları al
            var eg = ga.Egri(hedef).Where(p => p.Ulasildi && double.IsFinite(p.C) && double.IsFinite(p.Phi)).ToList();
            if (eg.Count == 0)
            {
                return u;
            }

            // Önce kesişimin gerekli olduğu phi aralığını bul
            double pAlt = bant.PhiVar ? Math.Max(bant.PhiAlt, eg[0].Phi) : eg[0].Phi;
            double pUst = bant.PhiVar ? Math.Min(bant.PhiUst, eg[eg.Count - 1].Phi) : eg[eg.Count - 1].Phi;
            if (pAlt > pUst + Eps)
            {
                return u; // phi aralıkları zaten örtüşmüyor
            }

            // Without a c bound the band is open in c, so only phi limits the overlap.
            double cAltBand = bant.CVar ? bant.CAlt : double.NegativeInfinity;
            double cUstBand = bant.CVar ? bant.CUst : double.PositiveInfinity;

            // Eğrinin bu aralıktaki (phi, c) noktalarını topla.
            // Aralığın başı/sonu enterpolasyonla, ortada mevcut eğri noktalarıyla.
            var pencerePts = new List<(double phi, double c)>();
            var pAltOrt = ArayerdeKesisimC(pAlt, ga, hedef, ref u);
            if (pAltOrt.HasValue)
            {
                pencerePts.Add((pAlt, pAltOrt.Value));
            }

            foreach (var p in eg)
            {
                // The interior uses strict bounds because both ends are added separately, from the
                // curve value at pAlt and at pUst.
                if (p.Phi > pAlt + Eps && p.Phi < pUst - Eps)
                {
                    pencerePts.Add((p.Phi, p.C));
                }
            }

            // When the range has shrunk to a single phi, the upper end is skipped so the same
            // point is not added twice.
            if (pUst > pAlt + Eps)
            {
                var pUstOrt = ArayerdeKesisimC(pUst, ga, hedef, ref u);
                if (pUstOrt.HasValue)
                {
                    pencerePts.Add((pUst, pUstOrt.Value));
                }
            }

            if (pencerePts.Count == 0)
            {
                return u;
            }

            double pcAlt = pencerePts.Min(x => x.c);
            double pcUst = pencerePts.Max(x => x.c);

            u.PencereCAlt = pcAlt;
            u.PencereCUst = pcUst;

            // Bant ile örtüşme yoksa → Aşağıda / Yukarıda
            if (pcUst < cAltBand - Eps) { u.Durum = GeriAnalizBantDurumu.Altinda; return u; }
            if (pcAlt > cUstBand + Eps) { u.Durum = GeriAnalizBantDurumu.Ustunde; return u; }

            // Örtüşme var; kesişim intervali = pencere ∩ bant (bu phi aralığında)
            double bPhi = double.PositiveInfinity, bPhiUst = double.NegativeInfinity;
            double bC = double.PositiveInfinity, bCUst = double.NegativeInfinity;
            // With one point the loop below does not run. The checks above have already placed
            // this c within the band, up to Eps.
            if (pencerePts.Count == 1)
            {
                // Tek nokta → kesişim tek satırda
                Birlestir(pencerePts[0].phi, pencerePts[0].c, ref bPhi, ref bPhiUst, ref bC, ref bCUst);
            }
            for (int k = 0; k + 1 < pencerePts.Count; k++)
            {
                var (ax, ayc) = pencerePts[k];
                var (bx, byc) = pencerePts[k + 1];
                // İki komşu pencere noktasını birleştiren segment ile bant dikdörtgeni kesişimi
                double t0 = 0.0, t1 = 1.0;
                if (Math.Abs(byc - ayc) < 1e-12)
                {
                    // Sabit c → kesişim aralığı segmente göre tümü ya da hiçbiri
                    if (ayc < cAltBand - Eps || ayc > cUstBand + Eps) { continue; }
                }
                else
                {
                    // These are the fractions along the segment where c reaches each band edge.
                    // For example, ayc = 10, byc = 20 and a band of 12..15 give fAlt = 0.2 and
                    // fUst = 0.5. For a falling segment the two come out reversed, and the Min/Max
                    // below puts them back in order.
                    double fAlt = (cAltBand - ayc) / (byc - ayc);
                    double fUst = (cUstBand - ayc) / (byc - ayc);
                    // An unbounded band edge must never clip the segment. So the edge is pushed to
                    // the infinity that keeps the whole segment on the band side.
                    if (double.IsInfinity(fAlt) || double.IsNaN(fAlt)) { fAlt = (byc > ayc) ? double.NegativeInfinity : double.PositiveInfinity; }
                    if (double.IsInfinity(fUst) || double.IsNaN(fUst)) { fUst = (byc > ayc) ? double.PositiveInfinity : double.NegativeInfinity; }
                    double a1 = Math.Min(fAlt, fUst), a2 = Math.Max(fAlt, fUst);
                    // Clamping to 0..1 keeps the clipped piece inside the segment. If the piece is
                    // empty, the segment does not meet the band.
                    t0 = Math.Max(0.0, a1);
                    t1 = Math.Min(1.0, a2);
                    if (t0 > t1 + Eps) { continue; }
                }
                double p0 = ax + t0 * (bx - ax), c0 = ayc + t0 * (byc - ayc);
                double p1 = ax + t1 * (bx - ax), c1 = ayc + t1 * (byc - ayc);
                Birlestir(p0, c0, ref bPhi, ref bPhiUst, ref bC, ref bCUst);
                Birlestir(p1, c1, ref bPhi, ref bPhiUst, ref bC, ref bCUst);
            }

            // This handles the case where the window overlaps the band but no segment produced a
            // clipped piece. The whole phi range and c window are then reported as the
            // intersection.
            if (!double.IsFinite(bPhi))
            {
                // Örtüşme var ama hassas bir kesişim oluşmadı
                u.Durum = GeriAnalizBantDurumu.Icinde;
                u.KesisPhiAlt = pAlt; u.KesisPhiUst = pUst;
                u.KesisCAlt = pcAlt; u.KesisCUst = pcUst;
                return u;
            }

            u.Durum = GeriAnalizBantDurumu.Icinde;
            u.KesisPhiAlt = bPhi; u.KesisPhiUst = bPhiUst;
            u.KesisCAlt = bC; u.KesisCUst = bCUst;
            return u;
        }

        /// <summary>
        /// Verilen φ'te hedef eğrisi üzerindeki c değerini döndürür;
        /// değer sonlu değilse null döner.
        /// </summary>
        private static double? ArayerdeKesisimC(double phiKesisim,
                                                GeriAnalizSonucu ga,
                                                double hedef,
                                                ref GeriAnalizBantUyumu _)
        {
            var cAt = ga.CAt(hedef, phiKesisim);
            if (!double.IsFinite(cAt))
            {
                return null;
            }

            return cAt;
        }

        private static void Birlestir(double phi, double c, ref double bPhi, ref double bPhiUst, ref double bC, ref double bCUst)
        {
            bPhi = Math.Min(bPhi, phi); bPhiUst = Math.Max(bPhiUst, phi);
            bC = Math.Min(bC, c); bCUst = Math.Max(bCUst, c);
        }
    }
}
