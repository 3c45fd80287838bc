/*
 * Reads a table of column section forces, one row per column and load case, and turns it into
 * per-column case loads in kN and kN·m. Coz finds the header and the needed columns, sorts case
 * names into G/Q/Ex/Ey, and picks the vertical force axis from the G rows. It then fixes the sign
 * and one row per column-case, and fills a KolonHalSonucu whose Notlar explain each decision.
 * Kombinasyonla and YukSetineYaz only read that result: the first gives factored column N values,
 * the second a pile load set. Each step that cannot decide adds a note and returns early, so
 * Hesaplandi stays false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QuadeLin.Ortak;

namespace KazikTemelleri.Kopru
{
    /// <summary>
    /// Kolon kesit tesirleri dosyasından hal bazlı kolon yüklerini okur. Her hal
    /// ayrı satırdır; ad eşleme (G/Q/Ex/Ey), düşey sütun taraması (G hali
    /// ortalaması, negatifse işaret döndür) ve yük setine aktarma (G hallerinin
    /// ağırlık merkezine göre dışmerkezlik momenti).
    /// </summary>
    public static class KolonYukHalleri
    {
        /// <summary>
        /// Runs in a fixed order: header, case rows, vertical axis, sign, unsigned seismic cases,
        /// then loads. Every later step uses the axis index chosen in the middle.
        /// </summary>
        public static KolonHalSonucu Coz(IReadOnlyList<IReadOnlyList<string>> satirlar)
        {
            var s = new KolonHalSonucu();
            if (satirlar.Count == 0) { s.Notlar.Add("Kolon yük dosyası boş."); return s; }
            int basSatir = -1;
            // Only the first 20 rows are searched for a header; anything above the header row is
            // ignored.
            for (int i = 0; i < Math.Min(20, satirlar.Count); i++)
                if (KolonYukuOkuyucu.BaslikSatiriMi(satirlar[i])) { basSatir = i; break; }
            if (basSatir < 0) { s.Notlar.Add(QuadeLin.Ortak.OrtakDil.K("Kolon başlık satırı bulunamadı.")); return s; }
            var baslik = satirlar[basSatir];
            // Htest returns the leftmost column whose folded header equals or starts with any
            // given name. A broad alias such as "MY" can therefore match an earlier, unrelated
            // column.
            int iAd = Htest(baslik, "KOLON", "ELEMAN", "FRAME", "ELEMENT", "NAME");
            int iHal = Htest(baslik, "HAL", "YUK HALI", "LOAD CASE", "OUTPUTCASE", "COMBINATION", "ACIKLAMA");
            int iX = Htest(baslik, "POINT X CO-ORD");
            int iY = Htest(baslik, "POINT Y CO-ORD");
            int iIst = Htest(baslik, "ISTASYON", "STATION", "KONUM");
            int iFx = Htest(baslik, "F-X");
            int iFy = Htest(baslik, "F-Y");
            int iFz = Htest(baslik, "F-Z", "FZ", "AXIAL P");
            int iMx = Htest(baslik, "M-X");
            int iMy = Htest(baslik, "M-Y", "MY");
            int iMz = Htest(baslik, "M-Z", "MZ");
            if (iAd < 0) { s.Notlar.Add("Kolon adı sütunu bulunamadı."); return s; }
            if (iHal < 0) { s.Notlar.Add(QuadeLin.Ortak.OrtakDil.K("Hal adı sütunu bulunamadı.")); return s; }

            // 1) Hal satırları
            var halSatirlari = new List<(string Ad, string HalAdi, YukHali Hal, double Istasyon, double[] F, double[] M, double X, double Y)>();
            // Holds column indexes for the X, Y, Z force axes; the axis index 0..2, not the column
            // index, is what later code calls iz.
            int[] kuvvetSut = { iFx, iFy, iFz };
            foreach (var sat in satirlar.Skip(basSatir + 1))
            {
                string ad = Hucre(sat, iAd);
                if (ad.Length == 0) continue;
                string halAdi = Hucre(sat, iHal);
                if (halAdi.Length == 0) continue;
                // Missing or non-numeric force cells become 0, but a row is kept only if at least
                // one of the three force cells parses.
                double[] kuvvet = kuvvetSut.Select(c => Sayi(sat, c).GetValueOrDefault()).ToArray();
                if (kuvvetSut.All(c => !Sayi(sat, c).HasValue)) continue;
                double[] moment = { Sayi(sat, iMx).GetValueOrDefault(), Sayi(sat, iMy).GetValueOrDefault(), Sayi(sat, iMz).GetValueOrDefault() };
                halSatirlari.Add((ad, halAdi, HalEsle(halAdi), Sayi(sat, iIst).GetValueOrDefault(), kuvvet, moment, Sayi(sat, iX).GetValueOrDefault(), Sayi(sat, iY).GetValueOrDefault()));
            }
            if (halSatirlari.Count == 0) { s.Notlar.Add("Hal satırı okunamadı (hal adı sütunu boş veya sayı yok)."); return s; }

            // hal eşleme raporu
            foreach (var g in halSatirlari.GroupBy(h => h.HalAdi))
                s.Esleme.Add((g.Key, HalEsle(g.Key)));
            // Names that map to Bilinmeyen stay in halSatirlari but are filtered out before loads
            // are built.
            var bilinmiyor = s.Esleme.Where(e => e.Item2 == YukHali.Bilinmeyen).ToList();
            if (bilinmiyor.Count > 0) s.Notlar.Add("DİKKAT: hal adı eşlenemedi — elle düzeltin: " + string.Join(" / ", bilinmiyor.Select(e => "\"" + e.Item1 + "\"")) + ". Bunlar yük setine girmedi.");

            // 2) Düşey sütun taraması — yalnız G hallerinden
            var sabitler = halSatirlari.Where(h => h.Hal == YukHali.G).ToList();
            // Without G rows there is no basis for picking the vertical axis, so nothing is
            // computed.
            if (sabitler.Count == 0) { s.Notlar.Add(QuadeLin.Ortak.OrtakDil.K("G (sabit yük) hali bulunamadı; düşey kuvvet sütunu belirlenemedi.")); return s; }
            var duseyOrtalamalar = new List<(int Eksen, string Baslik, List<double> Degerler)>();
            // Only axes whose column exists become candidates, each with its list of G values.
            for (int e = 0; e < 3; e++)
                if (kuvvetSut[e] >= 0) duseyOrtalamalar.Add((e, Normal(baslik[kuvvetSut[e]]), sabitler.Select(k => k.F[e]).ToList()));
            var secim = DuseySutunuSec(duseyOrtalamalar);
            int iz = secim.Sutun; string zBaslik = secim.Baslik; string izSecimRapor = secim.Rapor;
            s.Notlar.Add(izSecimRapor);
            if (iz < 0) return s;
            s.DuseySutun = zBaslik;
            // aynı kolon ve hal için birden çok satır varsa istasyonlu dosya
            bool cokSatirli = halSatirlari.GroupBy(k => (k.Ad, k.HalAdi)).Any(g => g.Count() > 1);
            if (cokSatirli)
            {
                s.IstasyonKarari = iIst >= 0 ? "İstasyon sütunu var: her kolon-hal için en küçük istasyonlu satır alındı." : "İstasyon sütunu yok: her kolon-hal için en büyük |N| satırı alındı.";
                s.Notlar.Add(QuadeLin.Ortak.OrtakDil.K("Aynı kolon ve hal için birden çok satır var — {0}", s.IstasyonKarari));
            }
            // işaret konvansiyonu: G ortalaması negatifse basınç pozitif olacak şekilde çevrilir
            double duseyOrt = sabitler.Average(k => k.F[iz]);
            // Flips so that compression is positive: G values -120 and -80 give a mean of -100, so
            // the factor is -1 and N becomes 120 and 80.
            double izCarpan = duseyOrt < 0 ? -1.0 : 1.0;
            s.IsaretCevrildi = izCarpan < 0;
            if (s.IsaretCevrildi) s.Notlar.Add(QuadeLin.Ortak.OrtakDil.K("İşaret konvansiyonu: \"{0}\" sütununda G hali ortalaması {1:+0.0;-0.0} (negatif) — basınç pozitif olacak şekilde işaret çevrildi.", zBaslik, duseyOrt));
            // A seismic case should push some columns down and others up. If every column has the
            // same sign, the direction is not encoded and its vertical part is left out.
            foreach (var hal in new[] { YukHali.Ex, YukHali.Ey })
            {
                // Takes one value per column, from its lowest-station row, so station count does
                // not weight the check.
                var grup = halSatirlari.Where(h => h.Hal == hal).GroupBy(h => h.Ad).Select(g => g.OrderBy(h => h.Istasyon).First().F[iz]).ToList();
                if (grup.Count < 3) continue;
                // Needs at least three columns. Four columns all at +20 have no negative value, so
                // the case is marked unsigned with Σ N = 80.
                if (grup.Count(v => v > 1e-9) == 0 || grup.Count(v => v < -1e-9) == 0)
                {
                    s.IsaretsizHaller.Add(hal);
                    s.Notlar.Add(QuadeLin.Ortak.OrtakDil.K("{0}: {1} kolonun Σ N = {2:0.#} (tümü aynı işaretli) — yön işareti yok; bu halin düşey bileşeni yük setine katılmadı (yön belli olunca elle eklenir).", hal, grup.Count, grup.Sum()));
                }
            }
            // Station rows with several entries per case are treated as local-axis output, so only
            // N is carried forward.
            s.YerelEksen = iIst >= 0 && cokSatirli;
            if (s.YerelEksen) s.Notlar.Add(QuadeLin.Ortak.OrtakDil.K("İstasyonlu dosya: yatay kuvvet ve momentler yerel eksende olabilir — yük setine aktarılmadı, yalnız düşey N alındı."));

            // 3) Birim çarpanları ve hal yükleri
            var nkn = KolonYukuOkuyucu.BirimCoz(baslik[kuvvetSut[iz]]);
            // Moment units come from the M-Y header, else M-Z, else a factor of 1 is assumed.
            var mknCift = iMy >= 0 ? KolonYukuOkuyucu.MomentBirimCoz(baslik[iMy]) : iMz >= 0 ? KolonYukuOkuyucu.MomentBirimCoz(baslik[iMz]) : ("kN·m (varsayılan)", 1.0);
            // A non-positive force factor means the unit is unknown; stopping here keeps loads
            // with the wrong scale out of the set.
            if (nkn.Item2 <= 0) { s.Notlar.Add(QuadeLin.Ortak.OrtakDil.K("UYARI: Kuvvet birimi belirlenemedi; hesap yapılmadı. Ayarlar'dan elle seçin.")); return s; }
            // Lists the horizontal axes in ascending order: for vertical Z this is [X, Y], so Hx
            // comes from F-X and Hy from F-Y.
            int[] yatay = Enumerable.Range(0, 3).Where(e => e != iz && kuvvetSut[e] >= 0).ToArray();
            s.KonumVar = iX >= 0 && iY >= 0;
            foreach (var hal in halSatirlari.Where(h => h.Hal != YukHali.Bilinmeyen).GroupBy(h => (h.Ad, h.HalAdi)))
            {
                // Picks one row per column-case even when there is only one: the lowest station if
                // a station column exists, otherwise the largest |N|.
                var secili = iIst >= 0 ? hal.OrderBy(h => h.Istasyon).First() : hal.OrderByDescending(h => Math.Abs(h.F[iz])).First();
                // Moments follow the axis choice: vertical Z gives Mx from M-X and My from M-Y,
                // vertical X gives M-Y and M-Z, and vertical Y gives M-X and M-Z.
                s.Yukler.Add(new KolonHalYuku
                {
                    Ad = secili.Ad, Hal = secili.Hal, HalAdi = secili.HalAdi, XM = secili.X, YM = secili.Y,
                    NKn = izCarpan * secili.F[iz] * nkn.Item2,
                    HxKn = s.YerelEksen || yatay.Length < 1 ? 0 : secili.F[yatay[0]] * nkn.Item2,
                    HyKn = s.YerelEksen || yatay.Length < 2 ? 0 : secili.F[yatay[1]] * nkn.Item2,
                    MxKnM = s.YerelEksen ? 0 : secili.M[iz == 0 ? 1 : 0] * mknCift.Item2,
                    MyKnM = s.YerelEksen ? 0 : secili.M[iz == 2 ? 1 : 2] * mknCift.Item2
                });
            }
            // An empty Yukler, for example when only unknown cases were read, leaves Hesaplandi
            // false even though notes were added.
            s.Hesaplandi = s.Yukler.Count > 0;
            s.Notlar.Add(QuadeLin.Ortak.OrtakDil.K("Okunan: {0} kolon, {1} hal tipi, {2} kolon-hal satırı. Kuvvet birimi: {3}; moment birimi: {4}.", s.Yukler.Select(y => y.Ad).Distinct().Count(), s.Yukler.Select(y => y.Hal).Distinct().Count(), s.Yukler.Count, nkn.Item1, mknCift.Item1));
            foreach (var h in new[] { YukHali.G, YukHali.Q, YukHali.Ex, YukHali.Ey })
                if (s.Var(h)) s.Notlar.Add($"  {h}: N = {s.ToplamN(h):#0.##} kN");
            s.Notlar.Add(QuadeLin.Ortak.OrtakDil.K("Hal yükleri dosyadaki gibi alındı; faktörlü kombinasyon yapılmadı."));
            return s;
        }

        /// <summary>
        /// Folds case, Turkish letters, spaces and dots so header spellings such as "Yük Halı" and
        /// "YUKHALI" compare equal; hyphens are kept.
        /// </summary>
        private static string Normal(string d)
        {
            return (d ?? "").Trim().ToUpperInvariant()
                .Replace("İ", "I").Replace("Ş", "S").Replace("Ç", "C").Replace("Ü", "U").Replace("Ğ", "G").Replace("Ö", "O")
                .Replace(" ", "").Replace(".", "");
        }

        private static double? Sayi(string d) => KolonYukuOkuyucu.Sayi(d);

        /// <summary>
        /// Column order is the outer loop, so the leftmost match wins over alias order.
        /// </summary>
        private static int Htest(IReadOnlyList<string> baslik, params string[] adlar)
        {
            for (int c = 0; c < baslik.Count; c++)
            {
                var h = Normal(baslik[c]);
                foreach (var a in adlar)
                {
                    var k = Normal(a);
                    if (h == k || h.StartsWith(k, StringComparison.Ordinal)) return c;
                }
            }
            return -1;
        }

        /// <summary>
        /// Same letter folding as Normal but spaces are kept so "DEPREM X" can match. Checks run
        /// Ex, Ey, G, Q in that order, so "EX_DEAD" maps to Ex, and "G+Q" matches nothing and is
        /// Bilinmeyen.
        /// </summary>
        public static YukHali HalEsle(string ad)
        {
            string f = (ad ?? "").Trim().ToUpperInvariant()
                .Replace("İ", "I").Replace("Ş", "S").Replace("Ç", "C").Replace("Ü", "U").Replace("Ğ", "G").Replace("Ö", "O");
            if (f.Length == 0) return YukHali.Bilinmeyen;
            if (f.StartsWith("EX") || f.Contains("DEPREM_X") || f.Contains("DEPREM X") || f.Contains("_EX") || f == "X") return YukHali.Ex;
            if (f.StartsWith("EY") || f.Contains("DEPREM_Y") || f.Contains("DEPREM Y") || f.Contains("_EY") || f == "Y") return YukHali.Ey;
            if (f.Contains("OLU") || f.Contains("DEAD") || f.Contains("SABIT") || f == "G" || f.StartsWith("G_")) return YukHali.G;
            if (f.Contains("HAREKETLI") || f.Contains("LIVE") || (f.Contains("KAR") && f.Contains("YUK")) || f == "Q" || f.StartsWith("Q_")) return YukHali.Q;
            return YukHali.Bilinmeyen;
        }

        /// <summary>
        /// Ranks candidates by mean |G| and accepts the top one only if it clearly dominates. With
        /// 500 against 80, 500 ≥ 400 so it is chosen with ratio 6.25; with 300 against 80 it is
        /// reported as ambiguous.
        /// </summary>
        public static (int Sutun, string Baslik, string Rapor) DuseySutunuSec(IReadOnlyList<(int, string, List<double>)> adaylar)
        {
            var sirali = adaylar
                .Select(a => (Sutun: a.Item1, Baslik: a.Item2, Ort: a.Item3.Count > 0 ? a.Item3.Average(v => Math.Abs(v)) : 0.0))
                .OrderByDescending(x => x.Ort)
                .ToList();
            // All-zero G forces leave no basis for a choice, so -1 is returned.
            if (sirali.Count == 0 || sirali[0].Ort <= 1e-9)
                return (-1, "", "Düşey kuvvet sütunu belirlenemedi: G halinde tüm kuvvet sütunları sıfır.");
            var ilk = sirali[0];
            if (sirali.Count == 1)
                return (ilk.Sutun, ilk.Baslik, "Düşey sütun: \"" + ilk.Baslik + "\" (tek aday).");
            double ikinci = sirali[1].Ort;
            // A near-zero runner-up never blocks the top candidate.
            if (ikinci > 1e-9 && ilk.Ort < 5 * ikinci)
                return (-1, "", $"Düşey sütun belirsiz: \"{ilk.Baslik}\" ort|G| = {ilk.Ort:0.##} ile \"{sirali[1].Baslik}\" ort|G| = {ikinci:0.##} arasındaki fark 5 kattan az." + " Düşey sütunu elle seçin.");
            return (ilk.Sutun, ilk.Baslik, $"Düşey sütun: \"{ilk.Baslik}\" seçildi — ortalama |G| \"{ilk.Baslik}\" = {ilk.Ort:0.##}, ikinci \"{sirali[1].Baslik}\" = {ikinci:0.##} (oran {ilk.Ort / Math.Max(1e-9, ikinci):0.##})." + " G halinde en büyük sütun düşey kabul edildi.");
        }

        /// <summary>
        /// For each column, returns coordinates from its first row and N = g·ΣG + q·ΣQ + ex·ΣEx +
        /// ey·ΣEy. With g=1.4, q=1.6, G=100 and Q=50 this gives 140 + 80 = 220 kN.
        /// </summary>
        public static List<(string Ad, double XM, double YM, double N)> Kombinasyonla(KolonHalSonucu s, double g, double q, double ex, double ey)
        {
            var liste = new List<(string, double, double, double)>();
            foreach (var grp in s.Yukler.GroupBy(y => y.Ad))
            {
                var y0 = grp.First();
                liste.Add((grp.Key, y0.XM, y0.YM, g * HalToplamN(YukHali.G, s, grp) + q * HalToplamN(YukHali.Q, s, grp) + ex * HalToplamN(YukHali.Ex, s, grp) + ey * HalToplamN(YukHali.Ey, s, grp)));
            }
            return liste;
        }

        /// <summary>Kazık yük seti — yükler kN / kN·m; G hallerinin ağırlık merkezine göre dışmerkezlik momenti eklenir.</summary>
        public static (KazikTemelleri.Hesap.YukSeti Set, List<string> Rapor) YukSetineYaz(KolonHalSonucu s, double? refXM = null, double? refYM = null)
        {
            // Kombinasyonla and YukSetineYaz only read the result, so Coz must run first.
            var rapor = new List<string>();
            var set = new KazikTemelleri.Hesap.YukSeti();
            if (s.Yukler.Count == 0) { rapor.Add("Yük seti boş — kolon hal satırı yok."); return (set, rapor); }
            // Positions count only if X/Y columns existed and at least one column has a nonzero
            // coordinate; otherwise no eccentricity moment is added.
            bool istasyonKonumluMu = s.KonumVar && s.Yukler.Any(y => Math.Abs(y.XM) + Math.Abs(y.YM) > 1e-9);
            var dusey = s.Hal(YukHali.G).ToList();
            double agirlik = dusey.Sum(k => k.NKn);
            // Without a given reference, the point is the N-weighted centroid of the G loads. G =
            // 100 at x=0 and 300 at x=4 gives xm = 1200/400 = 3; a zero total falls back to 0.
            double xm = refXM ?? (istasyonKonumluMu && Math.Abs(agirlik) > 1e-9 ? dusey.Sum(k => k.XM * k.NKn) / agirlik : 0);
            double ym = refYM ?? (istasyonKonumluMu && Math.Abs(agirlik) > 1e-9 ? dusey.Sum(k => k.YM * k.NKn) / agirlik : 0);
            // Sums one case over all columns into a single load. Q and seismic cases also use the
            // G centroid, so only G is balanced about it.
            KazikTemelleri.Hesap.YapiYuku YazHal(YukHali h)
            {
                var y = new KazikTemelleri.Hesap.YapiYuku();
                // For unsigned cases both V and the eccentricity moment are skipped; H and M from
                // the rows are still added.
                bool duseyKonumlu = !s.Isaretsiz(h);
                foreach (var k in s.Hal(h))
                {
                    if (duseyKonumlu) y.VKn += k.NKn;
                    y.HxKn += k.HxKn; y.HyKn += k.HyKn;
                    y.MxKnM += k.MxKnM;
                    y.MyKnM += k.MyKnM;
                    // About the G centroid the G moments cancel: 100·(0−3) + 300·(4−3) = 0. A
                    // user-given reference leaves a net moment.
                    if (istasyonKonumluMu)
                    {
                        // dışmerkezlik momenti: N × (kolon konumu − referans nokta)
                        if (duseyKonumlu)
                        {
                            y.MxKnM += k.NKn * (k.YM - ym);
                            y.MyKnM += k.NKn * (k.XM - xm);
                        }
                    }
                }
                return y;
            }
            // Each of G, Q, Ex, Ey gets its own YapiYuku; a case with no rows stays all zero.
            set.G = YazHal(YukHali.G);
            set.Q = YazHal(YukHali.Q);
            set.Ex = YazHal(YukHali.Ex);
            set.Ey = YazHal(YukHali.Ey);
            rapor.Add(QuadeLin.Ortak.OrtakDil.K("Yük seti: G V={0:0.0} kN, Q V={1:0.0} kN | Ex Hx={2:0.0} kN | Ey Hy={3:0.0} kN", set.G.VKn, set.Q.VKn, set.Ex.HxKn, set.Ey.HyKn));
            rapor.Add(istasyonKonumluMu ? $"Referans nokta ({xm:0.##}, {ym:0.##}) m" + "; kolon N'leri dışmerkezlikle momente çevrildi." : "Kolon konumu yok: dışmerkezlik momenti hesaplanmadı.");
            if (s.IsaretsizHaller.Count > 0) rapor.Add("İşaretsiz haller (düşey kuvvet katılmadı): " + string.Join(", ", s.IsaretsizHaller) + ".");
            if (s.YerelEksen) rapor.Add(QuadeLin.Ortak.OrtakDil.K("Yerel eksenli dosya: yatay kuvvet ve momentler yük setine aktarılmadı."));
            if (!s.Var(YukHali.Ex) && !s.Var(YukHali.Ey)) rapor.Add(QuadeLin.Ortak.OrtakDil.K("Dikkat: Deprem hali bulunmadı — yatay kuvvet ve moment hesabı yapılmadı."));
            return (set, rapor);
        }

        // ---- hücre yardımcıları ----
        internal static string Hucre(IReadOnlyList<string> sat, int i) => i >= 0 && i < sat.Count ? sat[i].Trim() : "";
        /// <summary>
        /// A negative or out-of-range index yields an empty cell rather than an exception, so
        /// missing columns read as null.
        /// </summary>
        internal static double? Sayi(IReadOnlyList<string> sat, int i) => Sayi(Hucre(sat, i));

        /// <summary>
        /// An unsigned case adds its absolute sum, so with Σ Ex = -30 a column gets ex·30.
        /// </summary>
        private static double HalToplamN(YukHali hal, KolonHalSonucu s, IGrouping<string, KolonHalYuku> grp)
        {
            double toplam = grp.Where(y => y.Hal == hal).Sum(y => y.NKn);
            return s.Isaretsiz(hal) ? Math.Abs(toplam) : toplam;
        }
    }
}
