using System;
using System.Collections.Generic;
using System.Linq;

namespace BrireVio.Tkgm
{
    /// <summary>
    /// TKGM parsel sınırından geometri için saf matematik yardımcısı.
    /// Birim-testlenebilir.
    ///
    /// Sınır WGS84 (boylam, enlem) derece noktaları olarak verilir; ortalama nokta
    /// çevresinde yerel düzleme çevrim içeride yapılır.
    /// </summary>
    public static class TkgmParselGeometri
    {
        private const double R = 6371008.8; // WGS84 ortalama yarıçap (m)

        /// <summary>
        /// Sınırdan alan, merkez (ağırlık merkezi, geri WGS84), en küçük sarıcı dikdörtgeni
        /// ve TKGM alanına farkı hesaplar.
        /// </summary>
        /// <param name="poligonlar">Sınır parçaları (WGS84 derece noktaları — x: boylam, y: enlem).</param>
        /// <param name="tkgmAlanM2">TKGM'nin dokümana yazdığı alan (karşılaştırma için; null olabilir).</param>
        public static TkgmGeometriSonucu Hesapla(IReadOnlyList<IReadOnlyList<(double x, double y)>> poligonlar,
            double? tkgmAlanM2 = null)
        {
            var s = new TkgmGeometriSonucu();
            try
            {
                if (poligonlar == null || poligonlar.Count == 0)
                {
                    s.Uyarilar.Add(QuadeLin.Ortak.OrtakDil.Sec("geometri yok", "no geometry"));
                    return s;
                }
                s.ParcaSayisi = poligonlar.Count;

                // Birden fazla parça varsa en büyük dış sınırı kullan (kontrol amaçlı)
                IReadOnlyList<(double x, double y)>? anaPoly = null;
                double anaAlan = -1;
                foreach (var p in poligonlar)
                {
                    var temiz = Temizle(p);
                    if (temiz.Count < 3) continue;
                    var poly = YerelDuzlem(temiz);
                    var a = System.Math.Abs(Shoelace(poly.X, poly.Y));
                    // Strict > keeps the first part when two parts have equal area.
                    if (a > anaAlan) { anaAlan = a; anaPoly = temiz; }
                }
                // Parts with fewer than three cleaned points never become candidates, so an
                // all-degenerate input lands here.
                if (anaPoly == null || anaAlan <= 1e-6)
                {
                    s.Uyarilar.Add(QuadeLin.Ortak.OrtakDil.Sec("geometri dejenere (alan sıfır / üçten az nokta)", "degenerate geometry (zero area / fewer than three points)"));
                    return s;
                }
                // This counts every part given, including any dropped as degenerate.
                if (poligonlar.Count > 1)
                    s.Uyarilar.Add(QuadeLin.Ortak.OrtakDil.Sec("çok parçalı sınır: en büyük parça kullanıldı", "multi-part boundary: largest part used"));

                // Ortalama noktaya göre yerel düzlem
                var z = YerelDuzlem(anaPoly);
                var X = z.X; var Y = z.Y; var lat0 = z.Lat0; var lon0 = z.Lon0; var cosLat = z.CosLat;

                // Alan (Shoelace) — birim: m²
                var signed = Shoelace(X, Y);
                s.AlanM2 = System.Math.Abs(signed);

                // Ağırlık merkezi (centroid) Cx,Cy — düzlemde
                double cx = 0, cy = 0;
                for (int i = 0, n = X.Length; i < n; i++)
                {
                    int j = (i + 1) % n;
                    var cross = X[i] * Y[j] - X[j] * Y[i];
                    cx += (X[i] + X[j]) * cross;
                    cy += (Y[i] + Y[j]) * cross;
                }
                // Dividing by the signed area, not its absolute value, makes the centroid come out
                // the same whether the ring runs clockwise or counterclockwise. It cannot be zero
                // here because this ring passed the 1e-6 m² check.
                cx /= 6.0 * signed;
                cy /= 6.0 * signed;

                // Düzlemden enlem/boylama geri çevir
                s.MerkezEnlem = lat0 + cy / R * (180.0 / System.Math.PI);
                s.MerkezBoylam = lon0 + cx / (R * cosLat) * (180.0 / System.Math.PI);

                // En küçük dikdörtgen: Döndürülmüş sarıcı (rotating calipers, konveks zarf üzerinde)
                var zarf = KonveksZarf(X, Y);
                var rot = EnKucukDikdortgen(zarf);
                s.KisaKenar = rot.Kisa;
                s.UzunKenar = rot.Uzun;
                s.DonmeAcisiDerece = rot.Aci;

                // TKGM alanı ile kıyas
                if (tkgmAlanM2.HasValue && tkgmAlanM2.Value > 0)
                {
                    // Example: 1060 m² computed against 1000 registered gives +6%, which warns.
                    // 1050 m² gives exactly 5%, which does not.
                    var fark = (s.AlanM2 - tkgmAlanM2.Value) / tkgmAlanM2.Value * 100.0;
                    s.TkgmAlanFarkiYuzde = fark;
                    if (System.Math.Abs(fark) > 5.0)
                        s.Uyarilar.Add(QuadeLin.Ortak.OrtakDil.K("sınırdan hesaplanan alan ({0:0.#} m²) TKGM alanından ({1:0.#} m²) %{2:0.#} farklı", s.AlanM2, tkgmAlanM2.Value, System.Math.Abs(fark)));
                }

                // The result is only marked valid once area, centroid latitude and short side are
                // all finite.
                if (!double.IsFinite(s.AlanM2) || !double.IsFinite(s.MerkezEnlem) || !double.IsFinite(s.KisaKenar))
                {
                    s.Uyarilar.Add(QuadeLin.Ortak.OrtakDil.Sec("sayısal hata", "numerical error"));
                    return s;
                }

                s.Gecerli = true;
                return s;
            }
            catch (System.Exception ex)
            {
                // Any failure is returned as an invalid result with a warning, never thrown to the
                // caller.
                s.Gecerli = false;
                s.Uyarilar.Add(QuadeLin.Ortak.OrtakDil.Sec("geometri hesaplanamadı: ", "geometry could not be computed: ") + ex.Message);
                return s;
            }
        }

        /// <summary>Sonlu olmayan ve art arda duplicate noktaları at; ilk nokta ile son aynı ise son noktayı at.</summary>
        private static List<(double x, double y)> Temizle(IReadOnlyList<(double x, double y)> p)
        {
            var list = new List<(double x, double y)>();
            foreach (var q in p)
            {
                if (double.IsNaN(q.x) || double.IsNaN(q.y) || double.IsInfinity(q.x) || double.IsInfinity(q.y))
                    continue;
                // Repeated consecutive points are dropped within 1e-12 degrees, far below survey
                // precision.
                if (list.Count > 0 && System.Math.Abs(list[^1].x - q.x) < 1e-12 && System.Math.Abs(list[^1].y - q.y) < 1e-12)
                    continue;
                list.Add(q);
            }
            // kapanış duplicate
            while (list.Count > 1 && System.Math.Abs(list[0].x - list[^1].x) < 1e-12 && System.Math.Abs(list[0].y - list[^1].y) < 1e-12)
                list.RemoveAt(list.Count - 1);
            return list;
        }

        /// <summary>(x,y) derece → yerel düzleme ENH metrik çevir.</summary>
        private static (double[] X, double[] Y, double Lat0, double Lon0, double CosLat) YerelDuzlem(IReadOnlyList<(double x, double y)> p)
        {
            double latLer = p.Average(q => q.y);
            double lonLer = p.Average(q => q.x);
            double cosLat = System.Math.Cos(latLer * System.Math.PI / 180.0);
            // Clamped because the backward conversion divides by R·cosLat; near a pole the
            // unclamped value would approach zero and the centroid longitude would blow up.
            if (cosLat < 1e-6) cosLat = 1e-6;

            var X = new double[p.Count];
            var Y = new double[p.Count];
            for (int i = 0; i < p.Count; i++)
            {
                // Flat-earth conversion around the mean point, good only for parcel-sized extents.
                // Example: 0.00001° of longitude at 40° latitude is 0.00001·π/180·6371008.8·0.766
                // ≈ 0.85 m.
                X[i] = (p[i].x - lonLer) * System.Math.PI / 180.0 * R * cosLat;
                Y[i] = (p[i].y - latLer) * System.Math.PI / 180.0 * R;
            }
            return (X, Y, latLer, lonLer, cosLat);
        }

        /// <summary>Signed Shoelace; pozitif = saat yönünün tersi. Mutlak değer alan (m²).</summary>
        private static double Shoelace(double[] X, double[] Y)
        {
            double sum = 0;
            for (int i = 0, n = X.Length; i < n; i++)
            {
                int j = (i + 1) % n;
                sum += X[i] * Y[j] - X[j] * Y[i];
            }
            return sum / 2.0;
        }

        /// <summary>
        /// Tüm noktaların konveks zarfı (Andrew monotone chain). Rotating calipers için gereksiz noktaları eler.
        /// </summary>
        internal static List<(double x, double y)> KonveksZarf(double[] X, double[] Y)
        {
            // Distinct uses exact equality; near-equal points stay and are absorbed by the hull.
            var p = Enumerable.Range(0, X.Length)
                .Select(i => (x: X[i], y: Y[i]))
                .Distinct()
                .OrderBy(t => t.x).ThenBy(t => t.y)
                .ToList();
            if (p.Count < 3) return p;

            // Alt zarf
            var alt = new List<(double x, double y)>();
            foreach (var q in p)
            {
                while (alt.Count >= 2 && Capraz(alt[^2], alt[^1], q) <= 0) alt.RemoveAt(alt.Count - 1);
                alt.Add(q);
            }
            // Üst zarf
            var ust = new List<(double x, double y)>();
            for (int idx = p.Count - 1; idx >= 0; idx--)
            {
                var q = p[idx];
                while (ust.Count >= 2 && Capraz(ust[^2], ust[^1], q) <= 0) ust.RemoveAt(ust.Count - 1);
                ust.Add(q);
            }
            // Her zarfın son elemanı diğerinin başlangıcı ile aynı — temizle
            alt.RemoveAt(alt.Count - 1);
            ust.RemoveAt(ust.Count - 1);
            alt.AddRange(ust);
            return alt;
        }

        /// <summary>En küçük 2B dıştan sarıcı dikdörtgeni (zarfın her kenarına hizalanarak denenir).</summary>
        internal static (double Kisa, double Uzun, double Aci) EnKucukDikdortgen(List<(double x, double y)> zarf)
        {
            if (zarf.Count == 0) return (0, 0, 0);
            if (zarf.Count == 1) return (0, 0, 0);
            // Only collinear input gives a two-point hull: the short side is zero and the long
            // side is the segment length.
            if (zarf.Count == 2)
            {
                var d = System.Math.Sqrt(System.Math.Pow(zarf[1].x - zarf[0].x, 2) + System.Math.Pow(zarf[1].y - zarf[0].y, 2));
                return (0, d, Aci(zarf[0], zarf[1]));
            }

            var en = (Kisa: 0.0, Uzun: 0.0, Aci: 0.0);
            double enAlan = double.MaxValue;

            // Each hull edge is tried as one rectangle side, since the smallest rectangle always
            // has a side lying on a hull edge.
            for (int i = 0; i < zarf.Count; i++)
            {
                var e0 = zarf[i];
                var e1 = zarf[(i + 1) % zarf.Count];
                var dx = e1.x - e0.x;
                var dy = e1.y - e0.y;
                double len = System.Math.Sqrt(dx * dx + dy * dy);
                if (len < 1e-9) continue;
                double cosT = dx / len;
                double sinT = dy / len;

                double minU = double.MaxValue, maxU = double.MinValue;
                double minV = double.MaxValue, maxV = double.MinValue;
                foreach (var cv in zarf)
                {
                    // Koordinat dönüşümü: R(-θ) · v  (kenarı eksene hizala)
                    var u = cv.x * cosT + cv.y * sinT;
                    var v = -cv.x * sinT + cv.y * cosT;
                    if (u < minU) minU = u;
                    if (u > maxU) maxU = u;
                    if (v < minV) minV = v;
                    if (v > maxV) maxV = v;
                }
                var dikU = maxU - minU;
                var dikV = maxV - minV;
                var alan = dikU * dikV;
                // The 1e-9 margin keeps the first edge found among rectangles of equal area, so
                // the angle does not flip on rounding.
                if (alan < enAlan - 1e-9)
                {
                    enAlan = alan;
                    double aci = System.Math.Atan2(sinT, cosT) * 180.0 / System.Math.PI;
                    // Uzun kenar yönü, [0, 180) aralığına normalize
                    double normAci = dikU >= dikV ? aci : aci + 90.0;
                    // C# % keeps the sign of the dividend, so -30° stays -30° and is shifted to
                    // 150°.
                    normAci %= 180.0;
                    if (normAci < 0) normAci += 180.0;
                    en = (System.Math.Min(dikU, dikV), System.Math.Max(dikU, dikV), normAci);
                }
            }
            return en;
        }

        /// <summary>İki nokta arasındaki doğrultu açısı, [0, 180) derece.</summary>
        private static double Aci(in (double x, double y) a, in (double x, double y) b)
        {
            var aci = System.Math.Atan2(b.y - a.y, b.x - a.x) * 180.0 / System.Math.PI;
            aci %= 180.0;
            if (aci < 0) aci += 180.0;
            return aci;
        }

        /// <summary>Çarpan skaleri (2B çapraz çarpım, pozitif = sol dönüş).</summary>
        internal static double Capraz(in (double x, double y) o, in (double x, double y) a, in (double x, double y) b)
            => (a.x - o.x) * (b.y - o.y) - (a.y - o.y) * (b.x - o.x);
    }
}
