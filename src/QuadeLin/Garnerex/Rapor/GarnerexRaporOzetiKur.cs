/*
 * Builds a seepage report summary from a Garnerex output for one of two targets. It copies
 * material permeabilities, notes and per-stage wall values, then attaches PNG figures chosen by
 * target. The figures are drawn with GrafikRaster: either wall pressure curves, or a shaded
 * triangle mesh with a phreatic line and a colour bar. Both figure builders pass their PNG through
 * PngSikistir, which rewrites it as three chunks and keeps the result only if it is smaller. Two
 * helpers read project text and return its current stamp or staleness message, falling back to
 * null or empty on any failure.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using QuadeLin.Ortak;
using QuadeLin.Garnerex.Cizim;
using QuadeLin.Garnerex.Domain;
using QuadeLin.Garnerex.Hesap;
using QuadeLin.Garnerex.Kopru;
using QuadeLin.Garnerex.Proje;
namespace QuadeLin.Garnerex.Rapor
{
    /// <summary>
    /// YAŞ çıktısından rapor/aktarma özetini kuran yardımcı. Renvefen ve İksa hedefleri aynı özeti kullanır;
    /// İksa hedefine boşluk suyu alanı şekli, Renvefen hedefine perde su basıncı profilleri eklenir.
    /// </summary>
    public static partial class GarnerexRaporOzetiKur
    {
        public const string HedefRenvefen = "Renvefen";
        public const string HedefIksa = "Iksa";
        /// <summary>
        /// Upper limit on wall pressure figures added in the non-Iksa branch; further qualifying
        /// profiles get no figure.
        /// </summary>
        private const int EnCokSekil = 8;
        /// <summary>
        /// Upper limit on plain notes; later unmarked notes are dropped silently, while marked user
        /// acceptances are not limited.
        /// </summary>
        private const int EnCokNot = 60;

        /// <summary>
        /// Malzemeler and PerdeProfilleri are enumerated without a null check, so they must be
        /// non-null; Notlar, Kaynak, Damga and KesitAdi may be null.
        /// </summary>
        public static SizmaRaporOzeti Kur(GarnerexCikti c, string hedef)
        {
            var oz = new SizmaRaporOzeti { Hedef = hedef, Kaynak = c.Kaynak ?? string.Empty,
                Damga = c.Damga ?? string.Empty, KesitAdi = c.KesitAdi ?? string.Empty, AktarimZamani = DateTime.Now };
            foreach (var m in c.Malzemeler)
                oz.KDegerleri.Add(new SizmaRaporK { Ad = m.Ad, KxMs = m.KxMs, KyMs = m.KyMs, Durum = m.Durum, Kaynak = m.Kaynak });
            // İşaretli notlar kullanıcı kabulü olarak ayrı alana, diğerleri (en çok 60) not olarak yazılır.
            const string kabulIsareti = ";Kullanıcı";
            foreach (var n in c.Notlar ?? new List<string>())
                if (!string.IsNullOrWhiteSpace(n))
                {
                    // The marker is removed and the two sides are joined, e.g. "Kabul
                    // edildi;Kullanıcı onaylı" becomes "Kabul edildi onaylı" after trimming.
                    var idx = n.IndexOf(kabulIsareti, StringComparison.Ordinal);
                    if (idx >= 0) oz.KullaniciKabulleri.Add((n.Substring(0, idx) + n.Substring(idx + kabulIsareti.Length)).Trim());
                    else if (oz.Notlar.Count < EnCokNot) oz.Notlar.Add(n.Trim());
                }
            foreach (var p in c.PerdeProfilleri)
            {
                // EnBuyukNetKpa stays null when the profile has no net points, rather than
                // defaulting to zero.
                var a = new SizmaRaporAsama { Ad = p.Asama, KaziDerinligiM = p.KaziDerinligiM,
                    CikisHidrolikEgimi = p.CikisHidrolikEgimi, KritikEgim = p.KritikEgim,
                    KabarmaGuvenlikSayisi = p.KabarmaGuvenlikSayisi, HydOrani = p.HydOrani,
                    EnBuyukNetKpa = p.NetU.Count > 0 ? (double?)p.NetU.Max(n => n.U) : null };
                // Stages are kept only when BilgiVar is true, so Asamalar can be shorter than
                // PerdeProfilleri.
                if (a.BilgiVar) oz.Asamalar.Add(a);
            }
            // Any target other than "Iksa", including null, takes the Renvefen branch.
            if (hedef == "Iksa")
            {
                // Boşluk suyu alanı varsa onun şekli eklenir.
                var alanPng = c.Alan is { } al ? AlanSekli(al) : null;
                // AlanSekli returns null for too few nodes, no triangles or a pressure count that
                // differs from the node count; no figure is added then.
                if (alanPng is not null)
                    oz.Sekiller.Add(new SizmaRaporSekil { Tur = "Boşluk suyu basıncı (alan)", Png = alanPng,
                        EnBuyukKpa = c.Alan.UKpa.Count > 0 ? c.Alan.UKpa.Max() : (double?)null });
            }
            else
            {
                // RENVEFEN: arka yüz profili olan ilk sekiz perde profilinin şekli eklenir.
                foreach (var p in c.PerdeProfilleri.Where(f => f.ArkaU.Count > 1).Take(EnCokSekil))
                    oz.Sekiller.Add(new SizmaRaporSekil { Tur = "Boşluk suyu basıncı", Ad = string.IsNullOrWhiteSpace(p.Asama) ? p.Perde : string.IsNullOrWhiteSpace(p.Perde) ? p.Asama : p.Asama + " · " + p.Perde,
                        EnBuyukKpa = p.NetU.Count > 0 ? p.NetU.Max(n => n.U) : p.ArkaU.Max(n => n.U), Png = PerdeSekli(p) });
            }
            return oz;
        }

        /// <summary>Projenin güncel damgası; metin boşsa veya okunamazsa null.</summary>
        public static string GuncelDamga(string projeMetni)
        {
            if (string.IsNullOrWhiteSpace(projeMetni)) return null;
            try
            {
                var m = GarnerexProjeDosyasi.MetindenOku(projeMetni).Proje;
                return m is null ? null : AnalizPaketi.GuncelDamga(m);
            }
            catch { return null; }
        }

        /// <summary>Eski sürümle üretilmiş pakette uyarılacak metin. Girdi yoksa veya okunamazsa boş döner.</summary>
        public static string EskimeIletisi(string projeMetni)
        {
            if (string.IsNullOrWhiteSpace(projeMetni)) return string.Empty;
            try
            {
                var m = GarnerexProjeDosyasi.MetindenOku(projeMetni).Proje;
                return m is null ? string.Empty : AnalizPaketi.EskimeIletisi(m);
            }
            catch { return string.Empty; }
        }

        /// <summary>
        /// Perde su basıncı profili şekli: yatayda U, düşeyde derinlik (aşağı). Arka yüz basıncı,
        /// varsa ön yüz ve net basınç serileri çizilir.
        /// </summary>
        public static byte[] PerdeSekli(PerdeSuProfili p)
        {
            // Z is negated for the vertical axis, so points with larger Z plot lower. The
            // back-face series is always included, even if short.
            var seriler = new List<(string Ad, IReadOnlyList<(double X, double U)> P, (byte R, byte G, byte B) Renk)>
            {
                ("Perde arka yüz (aktif)", p.ArkaU.Select(n => (n.U, 0 - n.Z)).ToList(), (28, 86, 148)),
            };
            // Front-face and net series need at least two points to form a line.
            if (p.OnU.Count > 1) seriler.Add(("Perde ön yüz (pasif)", p.OnU.Select(n => (n.U, 0 - n.Z)).ToList(), (40, 140, 80)));
            if (p.NetU.Count > 1) seriler.Add(("Net (arka+)", p.NetU.Select(n => (n.U, 0 - n.Z)).ToList(), (200, 40, 30)));
            return PngSikistir(GrafikRaster.XyEgrisi(seriler, 620, 440));
        }

        /// <summary>
        /// Boşluk suyu alanı şekli: üçgenler düğüm basınçlarının ortalamasıyla boyanır; freatik çizgi
        /// ve sağda renk skalası çizilir. Veri yetersizse null döner.
        /// </summary>
        public static byte[] AlanSekli(BoslukSuyuAlani a, int genislik = 900)
        {
            // With any of these shortfalls the method returns null, which callers treat as "no
            // figure".
            if (a.Dugumler.Count < 3 || a.Ucgenler.Count < 1 || a.UKpa.Count != a.Dugumler.Count) return null;
            double minX = a.Dugumler.Min(n => n.X), maxX = a.Dugumler.Max(n => n.X);
            double minZ = a.Dugumler.Min(n => n.Z), maxZ = a.Dugumler.Max(n => n.Z);
            // The 1e-9 floor keeps the scale finite when all nodes share one X or one Z.
            double en = Math.Max(1e-9, maxX - minX), boy = Math.Max(1e-9, maxZ - minZ);
            const int kenar = 24, sag = 80, alt = 18, etiketAlti = 14, boyMax = 700, boyMin = 200;
            // One metre maps to the same pixel count on both axes. For example, width 900 and a 50
            // m span give (900-48-80)/50 = 15.44 px/m.
            double olcek = (genislik - 2 * kenar - sag) / en;
            // Continuing that example, a 20 m depth gives ceil(308.8) + 48 + 18 = 375 px.
            int yukseklik = (int)Math.Ceiling(boy * olcek) + 2 * kenar + alt;
            // Tuval en çok boyMax piksele sığdırılır; ölçek buna göre küçültülür.
            if (yukseklik > boyMax) { olcek *= (boyMax - 2 * kenar - alt) / (boy * olcek); yukseklik = boyMax; }
            // The 200 px floor can leave empty space at the top, because PtY measures from the
            // bottom edge.
            yukseklik = Math.Max(boyMin, yukseklik);
            var g = new GrafikRaster(genislik, yukseklik);
            int PtX(double v) => kenar + (int)Math.Round((v - minX) * olcek);
            int PtY(double v) => yukseklik - kenar - alt - (int)Math.Round((v - minZ) * olcek);
            // Keeps Renk's division finite; if no pressure is positive, every triangle gets the
            // off-white colour.
            double uMax = Math.Max(1e-6, a.UKpa.Max());
            (byte R, byte G, byte B) Renk(double u)
            {
                if (u <= 0) return (240, 236, 226);
                double t = Math.Clamp(u / uMax, 0, 1);   // 0=beyazımsı, 1=koyu mavi
                // Linear blend by share of the maximum. At t = 0.5 the colour is (117, 145, 194).
                return ((byte)Math.Round(214 - 194 * t), (byte)Math.Round(230 - 170 * t), (byte)Math.Round(248 - 108 * t));
            }
            foreach (var (i, j, k) in a.Ucgenler)
            {
                // Triangles with an out-of-range node index are skipped rather than throwing.
                if (i < 0 || j < 0 || k < 0 || i >= a.Dugumler.Count || j >= a.Dugumler.Count || k >= a.Dugumler.Count) continue;
                var ort = (a.UKpa[i] + a.UKpa[j] + a.UKpa[k]) / 3;
                var (r, gr, bl) = Renk(ort);
                g.Cokgen(new[] { (PtX(a.Dugumler[i].X), PtY(a.Dugumler[i].Z)),
                    (PtX(a.Dugumler[j].X), PtY(a.Dugumler[j].Z)), (PtX(a.Dugumler[k].X), PtY(a.Dugumler[k].Z)) },
                    r, gr, bl);
            }
            // Freatik çizgisi: x sırasına göre bağlı.
            var frt = a.Freatik.OrderBy(n => n.X).ToList();
            // Fewer than two phreatic points draw nothing.
            for (int i = 1; i < frt.Count; i++)
                g.Cizgi(PtX(frt[i - 1].X), PtY(frt[i - 1].Z), PtX(frt[i].X), PtY(frt[i].Z), 20, 40, 100, 2);
            // Renk skalası (sağda dikey bar) + uç etiketleri.
            int barX = genislik - sag + 14, barUst = kenar, barAlt = yukseklik - kenar - alt;
            for (int s = 0; s < barAlt - barUst; s++)
            {
                // Row 0 at the top gets uMax and the last row gets 0, which falls into Renk's
                // off-white case.
                var (r, gr, bl) = Renk(uMax * (1.0 - s / (double)Math.Max(1, barAlt - barUst - 1)));
                g.Cizgi(barX, barUst + s, barX + 16, barUst + s, r, gr, bl);
            }
            g.Dikdortgen(barX, barUst, barX + 16, barAlt, 90, 96, 104);
            for (int s = 0; s <= 4; s++)
            {
                // Five ticks from the bar bottom (0) to the top (uMax), labelled in quarter steps.
                int y = barAlt - (barAlt - barUst) * s / 4;
                g.Cizgi(barX + 16, y, barX + 19, y, 90, 96, 104);
                g.Yaz(barX + 22, y - 3, (uMax * s / 4.0).ToString("0.#", System.Globalization.CultureInfo.InvariantCulture), 50, 54, 60);
            }
            var tr = System.Globalization.CultureInfo.InvariantCulture;
            g.Yaz(PtX(minX), yukseklik - etiketAlti, minX.ToString("0.#", tr), 60, 66, 74);
            // Shifted left so the right-hand label stays inside the canvas.
            g.Yaz(PtX(maxX) - 30, yukseklik - etiketAlti, maxX.ToString("0.#", tr), 60, 66, 74);
            g.Yaz(2, PtY(maxZ), maxZ.ToString("0.#", tr), 60, 66, 74);
            g.Yaz(2, PtY(minZ) - 8, minZ.ToString("0.#", tr), 60, 66, 74);
            return PngSikistir(g.Png());
        }

        /// <summary>PNG; IHDR, en yüksek seviyede yeniden sıkıştırılmış tek IDAT ve IEND parçasıyla
        /// yeniden yazılır. Diğer parçalar atılır.</summary>
        /// <returns>Kısa girdi, IHDR veya IDAT yoksa, hata olursa ya da sonuç küçülmezse GİRDİ AYNEN.</returns>
        public static byte[] PngSikistir(byte[] png)
        {
            try
            {
                // 33 bytes is the 8-byte signature plus one chunk's 12-byte frame plus the 13-byte
                // IHDR body; anything shorter is returned unchanged.
                if (png.Length < 8 + 12 + 13) return png;
                byte[] ihdr = null;
                using var ms = new MemoryStream(); // birleşik IDAT verisi
                int p = 8;
                while (p + 12 <= png.Length)
                {
                    // Chunk frame: 4-byte big-endian data length, 4-byte type, data, then 4-byte
                    // CRC, so the next chunk starts 12 + len bytes on.
                    int len = (png[p] << 24) | (png[p + 1] << 16) | (png[p + 2] << 8) | png[p + 3];
                    string tur = System.Text.Encoding.ASCII.GetString(png, p + 4, 4);
                    if (tur == "IHDR") ihdr = png.AsSpan(p + 8, len).ToArray();
                    else if (tur == "IDAT") ms.Write(png, p + 8, len);
                    p += 12 + len;
                }
                if (ihdr is null || ms.Length == 0) return png;
                // Rewinds the collected IDAT data so decompression reads from its start.
                ms.Position = 0;
                byte[] ham;
                using (var acma = new System.IO.Compression.ZLibStream(ms, System.IO.Compression.CompressionMode.Decompress))
                {
                    using var onayli = new MemoryStream();
                    acma.CopyTo(onayli);
                    ham = onayli.ToArray();
                }
                using var sikisik = new MemoryStream();
                // leaveOpen keeps sikisik usable after the zlib stream is disposed, and disposing
                // it first flushes the compressed data.
                using (var z = new System.IO.Compression.ZLibStream(sikisik, System.IO.Compression.CompressionLevel.Optimal, leaveOpen: true))
                    z.Write(ham, 0, ham.Length);
                using var son = new MemoryStream();
                son.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
                YaziParcasi(son, "IHDR", ihdr);
                YaziParcasi(son, "IDAT", sikisik.ToArray());
                YaziParcasi(son, "IEND", Array.Empty<byte>());
                // The rewritten PNG is kept only if it is strictly smaller.
                return son.Length < png.Length ? son.ToArray() : png;
            }
            catch
            {
                return png; // sıkıştırılamazsa özgün PNG döner
            }
        }

        /// <summary>
        /// Writes one chunk: length, type, data and a CRC-32 computed over type and data only.
        /// </summary>
        private static void YaziParcasi(Stream s, string tur, byte[] veri)
        {
            Yaz(s, veri.Length);
            var turB = System.Text.Encoding.ASCII.GetBytes(tur);
            s.Write(turB);
            s.Write(veri);
            uint crc = 0xFFFFFFFFu;
            foreach (var b in turB.Concat(veri))
            {
                crc ^= b;
                // Bitwise CRC-32 with the reflected polynomial, starting from all ones and
                // inverted at the end.
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320u : crc >> 1;
            }
            Yaz(s, unchecked((int)~crc));
        }

        /// <summary>
        /// Writes the int as four big-endian bytes, as PNG lengths and CRCs require.
        /// </summary>
        private static void Yaz(Stream s, int d) { s.WriteByte((byte)(d >> 24)); s.WriteByte((byte)(d >> 16)); s.WriteByte((byte)(d >> 8)); s.WriteByte((byte)d); }
    }
}
