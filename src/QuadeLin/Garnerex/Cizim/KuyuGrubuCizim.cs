/*
 * Draws the well-group plan twice from the same definition and result: once as a PNG raster for
 * preview and once as a layered DXF drawing. Both outputs share the world box from Gorunum, which
 * also folds in the boundary point chosen by SinirYakinNoktasi, so the two views frame the same
 * area. Png maps metres to pixels with one uniform scale and keeps a list of occupied boxes so
 * text does not overlap wells or other labels. Dxf stays in world metres and sizes all text from
 * the box span. DxfYaz wraps Dxf and writes the result to disk.
 */
using System.Globalization;
using System.Text;
using QuadeLin.Cizim;
using QuadeLin.Ortak;
using QuadeLin.Garnerex.Ag;
using QuadeLin.Garnerex.Hesap;
using LT = QuadeLin.Ortak.OrtakDil;

namespace QuadeLin.Garnerex.Cizim;

/// <summary>Kuyu Grubu Tasarimi planı: kaziyla birlikte kuyular, es düşüm
/// conları, kontrol noktalari ve sinir.
/// PNG (UI önizleme) ve fenni DXF (katmanli) üretir.</summary>
public static class KuyuGrubuCizim
{
    /// <summary>
    /// Layer names for the DXF; each entity group in Dxf goes onto one of these so it can be
    /// switched on and off separately.
    /// </summary>
    public const string KKazi = "KUYU-KAZI";
    public const string KKuyu = "KUYU-KUYU";
    public const string KEsDusum = "KUYU-ESDUSUM";
    public const string KSinir = "KUYU-SINIR";
    public const string KKontrol = "KUYU-KONTROL";
    public const string KYazi = "KUYU-YAZI";

    /// <summary>Plan dünya kutucusu: kaziyle sinir noktalari sigar.</summary>
    public static (double minX, double minY, double maxX, double maxY) Gorunum(KuyuGrubuTanimi t, KuyuGrubuSonucu s)
    {
        var pts = new List<Nk>(t.KaziCokgeni);
        pts.AddRange(s.Kuyular.Select(q => new Nk(q.XM, q.YM)));
        // With no excavation corners and no wells there is nothing to frame, so a unit box is
        // returned.
        if (pts.Count == 0) return (0, 0, 1, 1);
        var y = SinirYakinNoktasi(t, pts);
        if (y != null) pts.Add(y.Value);
        // cx0/cy0 hold min and max X, and cy1/cy2 hold min and max Y.
        double cx0 = pts.Min(p => p.X), cy0 = pts.Max(p => p.X), cy1 = pts.Min(p => p.Y), cy2 = pts.Max(p => p.Y);
        // The margin is 45% of the larger span but never under 15 m; a 100 m span gives 45 m on
        // each side.
        double pay = Math.Max(15.0, 0.45 * Math.Max(cy0 - cx0, cy2 - cy1));
        return (cx0 - pay, cy1 - pay, cy0 + pay, cy2 + pay);
    }

    /// <summary>Sinira en yakin plan noktasi.
    /// Gorunum ve cizimlerde ayni seçimi kullanmak için açık yüzey.</summary>
    public static Nk? SinirYakinNoktasi(KuyuGrubuTanimi t, IReadOnlyList<Nk> pts) =>
        KuyuGrubu.SinirYakinNoktasi(t, pts);

    /// <summary>
    /// Metre label text: values under 1 keep up to two decimals (0.25 m), larger ones keep one
    /// (12.5 m).
    /// </summary>
    private static string Si(double a, CultureInfo k) =>
        a.ToString(a < 1 ? "0.##" : "0.#", k) + " m";

    public static byte[] Png(KuyuGrubuTanimi t, KuyuGrubuSonucu s, int genislik = 1000)
    {
        var k = OrtakDil.Kultur;
        var (mnx, mny, mxx, mxy) = Gorunum(t, s);
        // The width sets the first scale, leaving 80 px of margin; a 200 m span at 1000 px gives
        // 920/200 = 4.6 px/m.
        double olcek = (genislik - 80) / Math.Max(1e-9, mxx - mnx);
        // The height follows from that scale but is clamped to 360–1100 px, so the scale is
        // reduced below whenever the clamp makes the picture too short.
        int yukseklik = Math.Clamp((int)Math.Ceiling((mxy - mny) * olcek) + 80, 360, 1100);
        olcek = Math.Min(olcek, (yukseklik - 80) / Math.Max(1e-9, mxy - mny));
        // The offsets centre the drawing on whichever axis has spare room.
        double ox = (genislik - (mxx - mnx) * olcek) / 2, oy = (yukseklik - (mxy - mny) * olcek) / 2;
        int Px(double x) => (int)Math.Round(ox + (x - mnx) * olcek);
        // Y is flipped because raster rows grow downward while world Y grows north.
        int Py(double y) => (int)Math.Round(yukseklik - oy - (y - mny) * olcek);
        var ras = new GrafikRaster(genislik, yukseklik);
        var yaziKutular = new List<(int x0, int y0, int x1, int y1)>();
        bool Cakisiyor((int x0, int y0, int x1, int y1) d) =>
            yaziKutular.Any(b => d.x0 < b.x1 && b.x0 < d.x1 && d.y0 < b.y1 && b.y0 < d.y1);
        // Places a label by trying vertical shifts of 0, +9, −9, +18 and −18 px. It takes the
        // first box that stays inside the image and touches no recorded box, paints it white and
        // records it. If every try fails, a zorunlu label is still written at the unshifted spot,
        // without a background and without being recorded.
        void Sakli(int x, int y, string yazi, byte r, byte g, byte b, bool zorunlu = false)
        {
            int w = GrafikRaster.YaziGenisligi(yazi, 1);
            int[] aralar = { 0, 9, -9, 18, -18 };
            foreach (var araKayik in aralar)
            {
                var d = (x - 1, y + araKayik - 1, x + w + 1, y + araKayik + 8);
                if (d.Item1 < 0 || d.Item3 > genislik || d.Item2 < 0 || d.Item4 > yukseklik || Cakisiyor(d))
                    continue;
                ras.Dikdortgen(d.Item1, d.Item2, d.Item3, d.Item4, 255, 255, 255, true);
                ras.Yaz(x, y + araKayik, yazi, r, g, b);
                yaziKutular.Add(d);
                return;
            }
            if (zorunlu) ras.Yaz(x, y, yazi, r, g, b);
        }

        // kazi cokgeni
        if (t.KaziCokgeni.Count >= 3)
            ras.Cokgen(t.KaziCokgeni.Select(p => (Px(p.X), Py(p.Y))).ToList(), 240, 232, 214, false);

        // sinir
        if (t.SinirTuru != SinirTuruPlan.Yok)
        {
            var d = new Nk(t.SinirB.X - t.SinirA.X, t.SinirB.Y - t.SinirA.Y);
            double dl = Math.Sqrt(d.X * d.X + d.Y * d.Y);
            if (dl > 1e-9)
            {
                // The boundary is extended twice the larger span each way from SinirA, so it
                // crosses the whole picture whatever the length of A–B.
                double uzat = 2 * Math.Max(mxx - mnx, mxy - mny);
                var p1 = new Nk(t.SinirA.X - d.X / dl * uzat, t.SinirA.Y - d.Y / dl * uzat);
                var p2 = new Nk(t.SinirA.X + d.X / dl * uzat, t.SinirA.Y + d.Y / dl * uzat);
                if (t.SinirTuru == SinirTuruPlan.Besleme)
                    ras.Cizgi(Px(p1.X), Py(p1.Y), Px(p2.X), Py(p2.Y), 40, 110, 200, 4);
                else
                {
                    // The other boundary type is dashed: of 200 equal pieces only the even ones
                    // are drawn, which gives 100 dashes.
                    int seg = 200;
                    for (int i = 0; i < seg; i += 2)
                    {
                        double tA = (double)i / seg, tB = (double)(i + 1) / seg;
                        ras.Cizgi(Px(p1.X + (p2.X - p1.X) * tA), Py(p1.Y + (p2.Y - p1.Y) * tA),
                            Px(p1.X + (p2.X - p1.X) * tB), Py(p1.Y + (p2.Y - p1.Y) * tB), 90, 90, 96, 4);
                    }
                }
            }
        }

        // es düşüm conları + kot etiketi
        var esEtiketleri = new List<(int x, int y, string yazi)>();
        // Contour labels are only collected here and placed later, after the well numbers, so the
        // numbers win any overlap.
        foreach (var (kot, segs) in s.EsDusumler)
        {
            foreach (var (a, b) in segs)
                ras.Cizgi(Px(a.X), Py(a.Y), Px(b.X), Py(b.Y), 30, 90, 170, 1);
            // The label goes at the segment midpoint inside the view whose direction from the view
            // centre is closest to 45°, the upper right.
            var etiketPlani = segs.Select(sg => new Nk((sg.Item1.X + sg.Item2.X) / 2, (sg.Item1.Y + sg.Item2.Y) / 2))
                .Where(m => m.X > mnx && m.X < mxx && m.Y > mny && m.Y < mxy)
                .OrderBy(m => Math.Abs(Math.Atan2(m.Y - (mny + mxy) / 2, m.X - (mnx + mxx) / 2) - Math.PI / 4))
                .FirstOrDefault();
            // When no midpoint lies inside the view, FirstOrDefault yields the default point, and
            // the zero test drops the label.
            if (segs.Count > 0 && (etiketPlani.X != 0 || etiketPlani.Y != 0))
                esEtiketleri.Add((Px(etiketPlani.X) + 3, Py(etiketPlani.Y) - 4, Si(kot, k)));
        }

        // kazi cokgeni kenarlari
        if (t.KaziCokgeni.Count >= 3)
        {
            for (int i = 0; i < t.KaziCokgeni.Count; i++)
            {
                var a = t.KaziCokgeni[i]; var b = t.KaziCokgeni[(i + 1) % t.KaziCokgeni.Count];
                ras.Cizgi(Px(a.X), Py(a.Y), Px(b.X), Py(b.Y), 120, 90, 40, 2);
            }
        }

        // kuyular + etiketler + sira numarasi
        for (int i = 0; i < s.Kuyular.Count; i++)
        {
            var q = s.Kuyular[i];
            int x = Px(q.XM), y = Py(q.YM);
            // Wells with Kurur set are drawn in a darker red.
            ras.Dikdortgen(x - 3, y - 3, x + 3, y + 3, q.Kurur ? (byte)120 : (byte)210, 30, 30, true);
            // A well's square is recorded as occupied so that no label is placed on top of it.
            yaziKutular.Add((x - 4, y - 4, x + 4, y + 4));
        }
        for (int i = 0; i < s.Kuyular.Count; i++)
            Sakli(Px(s.Kuyular[i].XM) + 6, Py(s.Kuyular[i].YM) - 3, (i + 1).ToString(k), 170, 20, 20, true);
        foreach (var (x, y, yazi) in esEtiketleri)
            Sakli(x, y, yazi, 20, 70, 150);

        foreach (var q in s.KontrolNoktalari)
        {
            int x = Px(q.XM), y = Py(q.YM);
            ras.Cizgi(x - 3, y, x + 3, y, 90, 90, 90, 1);
            ras.Cizgi(x, y - 3, x, y + 3, 90, 90, 90, 1);
        }

        // kuzey oku
        {
            int x = genislik - 30, y = 18;
            ras.Cizgi(x, y + 26, x, y + 8, 40, 40, 40, 2);
            ras.Cizgi(x, y + 8, x - 5, y + 15, 40, 40, 40, 2);
            ras.Cizgi(x, y + 8, x + 5, y + 15, 40, 40, 40, 2);
            ras.Yaz(x - 2, y - 2, "K", 40, 40, 40);
        }
        // olcek cubugu (ekranda ~120 px'e karsilik gelen "yuvarlak" uzunluk)
        {
            // The bar gets the largest round length not over about 120 px. At 4.6 px/m the target
            // is ≈26 m, so 25 m is chosen and the bar is 115 px; below 1 m the step stays 1.
            double hedef = 120.0 / olcek, adim = 1;
            foreach (var a in new[] { 1, 2, 5, 10, 20, 25, 50, 100, 200, 250, 500, 1000, 2000, 5000 })
                if (a <= hedef) adim = a;
            int x0 = 16, y0 = yukseklik - 16;
            int x1 = x0 + (int)Math.Round(adim * olcek);
            ras.Dikdortgen(x0 - 2, y0 - 12, x1 + 40, y0 + 4, 255, 255, 255, true);
            ras.Cizgi(x0, y0, x1, y0, 30, 30, 30, 2);
            ras.Cizgi(x0, y0 - 4, x0, y0 + 2, 30, 30, 30, 1);
            ras.Cizgi(x1, y0 - 4, x1, y0 + 2, 30, 30, 30, 1);
            ras.Yaz(x1 + 4, y0 - 5, adim.ToString("0", k) + " m", 30, 30, 30);
        }

        return ras.Png();
    }

    /// <summary>Fenni çizim DXF'i (katmanli).</summary>
    public static string Dxf(KuyuGrubuTanimi t, KuyuGrubuSonucu s, out string ozet)
    {
        // A DXF is refused for an unsuccessful result.
        if (!s.Basarili)
            throw new InvalidOperationException(LT.C(LP.FenDxfIcinKabul));
        var k = OrtakDil.Kultur;
        var (mnx, mny, mxx, mxy) = Gorunum(t, s);
        // Text height is 1/160 of the larger box span, rounded to 0.01 and at least 0.25; a 200 m
        // span gives 1.25.
        double yaz = Math.Max(0.25, Math.Round(Math.Max(mxx - mnx, mxy - mny) / 160.0, 2));

        var d = new DxfYazici();
        if (t.KaziCokgeni.Count >= 3)
            d.Poli(KKazi, t.KaziCokgeni.Select(p => (p.X, p.Y)).ToList(), true, 0, 30);

        foreach (var (kot, segs) in s.EsDusumler)
        {
            foreach (var (a, b) in segs)
                d.Cizgi(KEsDusum, a.X, a.Y, b.X, b.Y);
            // The same midpoint and 45° rule as the PNG picks the contour label position.
            var lab = segs.Select(sg => new Nk((sg.Item1.X + sg.Item2.X) / 2, (sg.Item1.Y + sg.Item2.Y) / 2))
                .Where(m => m.X > mnx && m.X < mxx && m.Y > mny && m.Y < mxy)
                .OrderBy(m => Math.Abs(Math.Atan2(m.Y - (mny + mxy) / 2, m.X - (mnx + mxx) / 2) - Math.PI / 4))
                .ToList();
            if (lab.Count > 0)
                d.Yazi(KEsDusum, lab[0].X, lab[0].Y, yaz, "es düşüm " + Si(kot, k), 0, 5);
        }

        for (int i = 0; i < s.Kuyular.Count; i++)
        {
            var q = s.Kuyular[i];
            // Design mode uses one radius for all wells. Otherwise the defined well at the same
            // index supplies it, with 0.15 as a fallback when the result has more wells than the
            // definition.
            double r = t.Tasarim ? t.TasarimYaricapM : (i < t.Kuyular.Count ? t.Kuyular[i].YaricapM : 0.15);
            // The circle is at least a third of the text height so that it stays visible.
            d.Daire(KKuyu, q.XM, q.YM, Math.Max(r, yaz / 3));
            d.Yazi(KKuyu, q.XM + yaz, q.YM + yaz * 0.4, yaz, q.Ad);
            d.Yazi(KYazi, q.XM + yaz, q.YM - yaz * 1.1, yaz * 0.7,
                string.Format(k, "D~{0:0}L/s Dp~{1:0.#}m", q.DebiLs, q.DusumM));
        }
        foreach (var q in s.KontrolNoktalari)
        {
            d.Cizgi(KKontrol, q.XM - yaz / 2, q.YM, q.XM + yaz / 2, q.YM);
            d.Cizgi(KKontrol, q.XM, q.YM - yaz / 2, q.XM, q.YM + yaz / 2);
        }
        if (t.SinirTuru != SinirTuruPlan.Yok)
        {
            d.Cizgi(KSinir, t.SinirA.X, t.SinirA.Y, t.SinirB.X, t.SinirB.Y);
            d.Yazi(KSinir, (t.SinirA.X + t.SinirB.X) / 2 + yaz, (t.SinirA.Y + t.SinirB.Y) / 2, yaz,
                LT.C(t.SinirTuru == SinirTuruPlan.Besleme ? "besleme" : "tahliye"));
        }

        // The notes are one fixed line plus at most two result notes, and a target-drawdown line
        // when that value is not NaN.
        var notlar = new List<string> { LT.C(LP.GpsKaynakli) }.Concat(s.Notlar.Take(2)).ToList();
        if (!double.IsNaN(s.HedefDusumM))
            notlar.Add(LT.K(LP.SonucOzetSeditman, s.HedefDusumM, s.EnAzKaziDusumuM));
        for (int i = 0; i < notlar.Count; i++)
            d.Yazi(KYazi, mnx, mxy + yaz * (1.8 * (notlar.Count - i)), i == 0 ? yaz * 1.4 : yaz, notlar[i]);

        ozet = LT.K(LP.DxfOzetiKuyuGrubu, s.Kuyular.Count, s.EsDusumler.Count);
        return d.Bitir();
    }

    public static string DxfYaz(string yol, KuyuGrubuTanimi t, KuyuGrubuSonucu s)
    {
        string dxf = Dxf(t, s, out string ozet);
        // The file is written with ASCII encoding, and the summary from Dxf is returned to the
        // caller.
        OrtakDosyaYaz.Metin(yol, dxf, Encoding.ASCII);
        return ozet;
    }
}
