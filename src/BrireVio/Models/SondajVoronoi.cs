using System;
using System.Collections.Generic;
using System.Linq;
using QuadeLin.Ortak;

namespace BrireVio.Models
{
    /// <summary>
    /// Sondajların bir sınır poligonu içindeki etki alanları (Voronoi hücreleri).
    ///
    /// Matematik: her sondaj için sınır poligonu, DİĞER her sondajla arasındaki orta dikmeyle
    /// kırpılır (Sutherland–Hodgman). Her nokta en yakın sondaja atanır (sert atama); tüm
    /// hücrelerin toplamı sınır alanına eşit olmalıdır.
    /// </summary>
    public static class SondajVoronoi
    {
        private const double Eps = 1e-9;

        /// <summary>Verilen noktaya Öklid uzaklığıyla en yakın sondajın dizinini verir
        /// (boş liste için -1).</summary>
        public static int EnYakin(IReadOnlyList<SondajCekirdegi> sondajlar, double x, double y)
        {
            int bulunan = -1;
            double enKisa = double.MaxValue;
            for (int i = 0; i < sondajlar.Count; i++)
            {
                double dx = sondajlar[i].X - x;
                double dy = sondajlar[i].Y - y;
                double d = dx * dx + dy * dy;
                // Beraberlikte ilk sondaj tutulur.
                if (d < enKisa - 1e-12) { enKisa = d; bulunan = i; }
            }
            return bulunan;
        }

        /// <summary>
        /// Izgara ataması: hücre (sütun, satır) = en yakın sondajın dizini; örnek
        /// noktası hücre merkezidir.
        /// </summary>
        public static int[] AtamaIzgarasi(IReadOnlyList<SondajCekirdegi> sondajlar,
            double x0, double y0, double dx, double dy, int sutunSayisi, int satirSayisi)
        {
            var sonuc = new int[Math.Max(0, sutunSayisi) * Math.Max(0, satirSayisi)];
            if (sonuc.Length == 0 || sondajlar.Count == 0)
            {
                Array.Fill(sonuc, -1);
                return sonuc;
            }
            for (int r = 0; r < satirSayisi; r++)
            {
                double y = y0 + (r + 0.5) * dy;
                for (int c = 0; c < sutunSayisi; c++)
                    sonuc[r * sutunSayisi + c] = EnYakin(sondajlar, x0 + (c + 0.5) * dx, y);
            }
            return sonuc;
        }

        /// <summary>
        /// Sınır poligonu ile sondajlardan hücreleri üretir. <paramref name="sinir"/>
        /// saat yönünde ya da tersine olabilir — fark etmez.
        /// </summary>
        public static VoronoiSonucu Hucrele(IReadOnlyList<SondajCekirdegi> sondajlar,
            IReadOnlyList<VnNokta> sinir)
        {
            var uyari = new List<string>();
            var bos = Array.Empty<VoronoiHucre>();
            var sinirP = Temizle(sinir);
            if (sinirP.Count < 3)
                return new VoronoiSonucu(false, "Sınır poligonu en az üç nokta olmalı.", bos, uyari, 0, 0);
            if (sondajlar.Count == 0)
                return new VoronoiSonucu(false, "Plan koordinatı girilmiş sondaj yok.", bos, uyari, 0, 0);
            double sinirAlan = Alan(sinirP);
            if (sinirAlan < Eps)
                return new VoronoiSonucu(false, "Sınır poligonunun alanı sıfır.", bos, uyari, 0, 0);

            // Aynı koordinatta iki sondaj: aradaki dikme tanımsız olur → ikincisi dışlanır,
            // etki alanı toplamı hâlâ sınıra eşit kalır (dışlanan sondajın alanı diğerinde).
            var sp = new List<(SondajCekirdegi S, int Idx)>();
            for (int i = 0; i < sondajlar.Count; i++)
            {
                var yinelenen = sp.FirstOrDefault(e =>
                    Math.Abs(e.S.X - sondajlar[i].X) < 1e-6 && Math.Abs(e.S.Y - sondajlar[i].Y) < 1e-6);
                if (yinelenen.S != null)
                    uyari.Add(OrtakDil.K("{0}: {1} ile AYNI plan koordinatında — hücrelemeye alınmadı.",
                        sondajlar[i].Ad, yinelenen.S.Ad));
                else
                    sp.Add((sondajlar[i], i));
            }

            var hucreler = new List<VoronoiHucre>();
            double toplam = 0;
            foreach (var (s, idx) in sp)
            {
                var h = sinirP;
                foreach (var (baska, _) in sp)
                {
                    if (ReferenceEquals(baska, s)) continue;
                    h = OrtaDikmeyleKirp(h, s, baska);
                    if (h.Count < 3) break;
                }
                if (h.Count < 3)
                {
                    uyari.Add(OrtakDil.K("{0}: sınır içinde etki alanı kalmadı (başka sondajlar tamamen kuşatmış).", s.Ad));
                    continue;
                }
                double alan = Alan(h);
                if (alan < 1e-6)
                {
                    uyari.Add(OrtakDil.K("{0}: etki alanı sayısal olarak sıfır — hücre atlandı.", s.Ad));
                    continue;
                }
                double enUzak = h.Max(p => Math.Sqrt((p.X - s.X) * (p.X - s.X) + (p.Y - s.Y) * (p.Y - s.Y)));
                hucreler.Add(new VoronoiHucre(s.Ad, idx, h, alan, enUzak));
                toplam += alan;
            }

            double eksik = Math.Abs(toplam - sinirAlan) / sinirAlan;
            if (eksik > 1e-3)
                uyari.Add(FormattableString.Invariant($"UYARI: hücrelerin toplam alanı ({toplam:0.00} m²) sınır alanından ({sinirAlan:0.00} m²) %{eksik * 100:0.00} sapıyor."));
            if (hucreler.Count == 0)
                return new VoronoiSonucu(false, "Hiçbir sondaj için etki alanı üretilemedi.", bos, uyari, sinirAlan, 0);
            foreach (var h in hucreler.OrderByDescending(h => h.EnUzakNokta).Take(1))
                uyari.Add(FormattableString.Invariant($"En uzak temsil: {h.SondajAdi} hücresinin en uzak köşesi sondajdan {h.EnUzakNokta:0.0} m ötededir."));

            return new VoronoiSonucu(true, FormattableString.Invariant($"{hucreler.Count} sondaj için etki alanı üretildi (sert atama)."),
                hucreler, uyari, sinirAlan, toplam);
        }

        /// <summary>a'ya en yakın kümeyi seçen yarım düzlemle poligonu ortadikme çizgisinden keser.</summary>
        private static List<VnNokta> OrtaDikmeyleKirp(IReadOnlyList<VnNokta> poligon, SondajCekirdegi a, SondajCekirdegi b)
        {
            double nx = 2 * (b.X - a.X);
            double ny = 2 * (b.Y - a.Y);
            double c = b.X * b.X + b.Y * b.Y - a.X * a.X - a.Y * a.Y;
            var cikti = new List<VnNokta>(poligon.Count + 4);
            if (poligon.Count == 0) return cikti;
            var ics = poligon[poligon.Count - 1];
            // f = c - n·p; p, a'ya (f≥0) daha yakın ya da eşit.
            double fIc = c - (nx * ics.X + ny * ics.Y);
            foreach (var dis in poligon)
            {
                double fDis = c - (nx * dis.X + ny * dis.Y);
                bool icIcerde = fIc >= -Eps;
                bool disIcerde = fDis >= -Eps;
                if (disIcerde)
                {
                    if (!icIcerde) cikti.Add(Kesisim(ics, dis, fIc, fDis));
                    cikti.Add(dis);
                }
                else if (icIcerde)
                    cikti.Add(Kesisim(ics, dis, fIc, fDis));
                ics = dis;
                fIc = fDis;
            }
            return Temizle(cikti);
        }

        private static VnNokta Kesisim(VnNokta p0, VnNokta p1, double d0, double d1)
        {
            double t = d0 / (d0 - d1);
            return new VnNokta(p0.X + (p1.X - p0.X) * t, p0.Y + (p1.Y - p0.Y) * t);
        }

        /// <summary>Ardışık yinelenen noktaları atar; sonda ilk noktayı tekrar eden kapanış noktalarını siler.</summary>
        public static List<VnNokta> Temizle(IReadOnlyList<VnNokta> p)
        {
            var cikti = new List<VnNokta>(p.Count);
            foreach (var q in p)
            {
                if (cikti.Count > 0 && Math.Abs(cikti[cikti.Count - 1].X - q.X) < Eps
                    && Math.Abs(cikti[cikti.Count - 1].Y - q.Y) < Eps)
                    continue;
                cikti.Add(q);
            }
            while (cikti.Count > 1 && Math.Abs(cikti[0].X - cikti[cikti.Count - 1].X) < Eps
                && Math.Abs(cikti[0].Y - cikti[cikti.Count - 1].Y) < Eps)
                cikti.RemoveAt(cikti.Count - 1);
            return cikti;
        }

        /// <summary>Çokgenin mutlak alanı (Gauss/ayakkabı bağı formülü).</summary>
        public static double Alan(IReadOnlyList<VnNokta> p)
        {
            if (p.Count < 3) return 0;
            double toplam = 0;
            for (int i = 0; i < p.Count; i++)
            {
                var a = p[i];
                var b = p[(i + 1) % p.Count];
                toplam += a.X * b.Y - b.X * a.Y;
            }
            return Math.Abs(toplam) * 0.5;
        }

        /// <summary>Noktanın çokgenin İÇİNDE olup olmadığı (ışın atma / kesişim sayımı).</summary>
        public static bool Icinde(IReadOnlyList<VnNokta> p, double x, double y)
        {
            bool ic = false;
            for (int i = 0, j = p.Count - 1; i < p.Count; j = i++)
            {
                if ((p[i].Y > y) != (p[j].Y > y)
                    && x < (p[j].X - p[i].X) * (y - p[i].Y) / (p[j].Y - p[i].Y) + p[i].X)
                    ic = !ic;
            }
            return ic;
        }

        /// <summary>
        /// Merkezi orijinde olan, b genişliğinde ve l uzunluğunda dikdörtgen.
        /// </summary>
        public static IReadOnlyList<VnNokta> Dikdortgen(double b, double l) =>
            new[] { new VnNokta(-b / 2, -l / 2), new VnNokta(b / 2, -l / 2),
                     new VnNokta(b / 2, l / 2), new VnNokta(-b / 2, l / 2) };
    }
}
