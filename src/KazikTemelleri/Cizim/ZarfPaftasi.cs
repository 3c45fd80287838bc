/*
 * Builds a DXF drawing sheet for a pile design envelope and returns it as a string. Uret declares
 * the layers, draws the frame and title block, writes a header note box and then outlines three
 * panels. If there is no computed envelope, it writes a hint in the first panel and stops.
 * Otherwise it picks the pile with the largest combined moment and passes its moment and shear
 * series to MomentPaneli. It then hands the pile list to YukHikayeleriPaneli, which draws a table.
 * F is used for all numeric text.
 */
using System.Globalization;
using System.Linq;
using QuadeLin.Cizim;
using KazikTemelleri.Hesap;
using KazikTemelleri.Proje;

namespace KazikTemelleri.Cizim;

public static class ZarfPaftasi
{
    private const double PaftaGenislik = 841, PaftaYukseklik = 594;

    /// <summary>
    /// Formats with the invariant culture and then swaps the point for a comma, so 2.5 becomes
    /// "2,5" and 3.0 becomes "3".
    /// </summary>
    private static string F(double value, string format = "0.##") =>
        value.ToString(format, CultureInfo.InvariantCulture).Replace('.', ',');

    public static string Uret(KazikProjeModeli m, TasarimZarfiSonucu? zarf)
    {
        // Runs before anything is drawn, ahead of the KazikAdi.Ad calls in the table.
        KazikAdi.Uygula(m.Ayarlar.KazikAdiOnek);
        var d = new DxfYazici();
        // Every layer that is used later is declared here first, each with the number passed to
        // Katman.
        d.Katman(TemelRapor.LTarama, 7); d.Katman(TemelRapor.LCerceve, 7); d.Katman(TemelRapor.LYazi, 7);
        d.Katman(TemelRapor.LBaslikCerceve, 6); d.Katman(TemelRapor.LBaslikYazi, 8);
        d.Katman(TemelRapor.LSerie, 5); d.Katman(TemelRapor.LSerieKin, 30); d.Katman(TemelRapor.LSerieBir, 1);
        d.Katman(TemelRapor.LDemet, 2);
        Antet.Cerceve(new DxfPaftaYuzeyi(d), Olcek.Milimetre(TemelRapor.Prb));
        var kimlik = PaftaKimlikKoprusu.Kur(m.Kimlik, "TASARIM ZARFI", "KEY PLAN", "dd.MM.yyyy",
            TemelRapor.YazilimSurum, "ZARF", ToplamPafta.KazikMalzemeMetni(m));
        // The value returned by Antet.Ciz sets the right edge of the header box, which is drawn 10
        // units to its left.
        double sag = Antet.Ciz(new DxfPaftaYuzeyi(d), kimlik, Olcek.Milimetre(TemelRapor.Prb),
            A1.CerceveSag, A1.CerceveAlt + 5);
        double lx = A1.CerceveSol + 5, rx = sag - 10;
        d.Dikdortgen(TemelRapor.LBaslikCerceve, lx, 15, rx, 124);
        d.Metin(TemelRapor.LBaslikCerceve, lx + 3, 110, 4, TemelRapor.ByEr + "  " + TemelRapor.ByArka + "000a");
        d.Metin(TemelRapor.LBaslikCerceve, lx + 3, 100, 3, TemelRapor.ByPl + "Hesap vektörü ve yük hikâyeleri korunmuştur.");
        d.Metin(TemelRapor.LBaslikCerceve, lx + 3, 93, 3, TemelRapor.ByPl + "DXF binary olarak üretilmiştir; 841 x 594 mm.");
        d.Metin(TemelRapor.LBaslikCerceve, lx + 3, 86, 3, TemelRapor.ByPl + "Yay etkisi z = P/k kuralıyla liste bazında ayrılmıştır.");

        // Panel rectangles given as (X1, Y1, X2, Y2) in sheet units; they all span y 134 to 578,
        // with widths of 245, 185 and 346.
        var a = (25.0, 134.0, 270.0, 578.0);
        var b = (285.0, 134.0, 470.0, 578.0);
        var c = (485.0, 134.0, 831.0, 578.0);
        Kutu(d, a, "MOMENT ZARFI - ET/ED - z");
        Kutu(d, b, "KESME ZARFI - V - z");
        Kutu(d, c, "SPEKTRAL / AFAD YÜK HİKÂYELERİ");
        // A null result, a result that was not computed, or one with no piles still gets the three
        // empty boxes, with a hint placed only in the moment panel.
        if (zarf is null || !zarf.Hesaplandi || zarf.Kaziklar.Count == 0)
        {
            d.MetinOrta(TemelRapor.LYazi, (a.Item1 + a.Item3) / 2, (a.Item2 + a.Item4) / 2, 6, "Moment zarfı yok — hesap gerekli");
            d.MetinOrta(TemelRapor.LYazi, (a.Item1 + a.Item3) / 2, (a.Item2 + a.Item4) / 2 - 10, 3.2,
                "Zarf üretmek için üst menüden «Tüm zarf hesabı»nı çalıştırın.");
            return d.Uret();
        }

        // First cannot fail here because the guard above ensures at least one pile; among ties,
        // the stable sort keeps the earlier pile.
        var kzk = zarf.Kaziklar.OrderByDescending(x => x.MaksBirlesikKnM).First();
        MomentPaneli(d, a, kzk.KotM,
            new[] {(TemelRapor.LSerie, "ET ataletten", kzk.MAtaletKnM), (TemelRapor.LSerieKin, "ED kinematik", kzk.MKinematikKnM),
                    (TemelRapor.LSerieBir, "BK birleşik", kzk.MBirlesikKnM)},
            TemelRapor.SM + kzk.No + " — kritik moment kazığı  ⏐M⏐maks = " +
            F(kzk.MaksBirlesikKnM) + TemelRapor.ByUku + " z=" + F(kzk.MaksBirlesikDerinlikM) + TemelRapor.Htur,
            "kNm");
        // The same plotting routine draws the shear series against the same depth array.
        MomentPaneli(d, b, kzk.KotM,
            new[] {(TemelRapor.LSerie, "ET ataletten", kzk.VAtaletKn), (TemelRapor.LSerieKin, "ED kinematik", kzk.VKinematikKn),
                    (TemelRapor.LSerieBir, "BK birleşik", kzk.VBirlesikKn)},
            TemelRapor.SM + kzk.No + " — |V|maks = " + F(kzk.MaksVBirlesikKn) + TemelRapor.Kttr,
            "kN");
        YukHikayeleriPaneli(d, c, zarf);
        return d.Uret();
    }

    private static void Kutu(DxfYazici d, (double X1, double Y1, double X2, double Y2) k, string baslik)
    {
        d.Dikdortgen(TemelRapor.LTarama, k.X1, k.Y1, k.X2, k.Y2);
        d.Metin(TemelRapor.LYazi, k.X1 + 2, k.Y2 + 3, 4, baslik);
    }

    /// <summary>
    /// The series are plotted as curves against depth, using one horizontal scale shared by every
    /// drawn series so that their sizes can be compared.
    /// </summary>
    private static void MomentPaneli(DxfYazici d, (double X1, double Y1, double X2, double Y2) kutu, double[] z,
        (string Katman, string Ad, double[] Seri)[] seriler, string baslik, string altBaslik)
    {
        var serilerLen = z;
        // A series is drawn only if it has more than one value, exactly one value per depth, and
        // at least one value whose magnitude exceeds 1e-9; the rest are only named in the legend.
        var seriList = seriler.Where(s => s.Seri.Length > 1 && s.Seri.Length == serilerLen.Length && s.Seri.Any(v => Math.Abs(v) > 1e-9)).ToArray();
        var disarida = seriler.Where(s => !seriList.Contains(s)).ToArray();
        if (serilerLen.Length < 2 || seriList.Length == 0)
        {
            d.MetinOrta(TemelRapor.LYazi, (kutu.X1 + kutu.X2) / 2, (kutu.Y1 + kutu.Y2) / 2, 5, TemelRapor.Hvt);
            return;
        }
        double maks = seriList.Max(s => s.Seri.Max(Math.Abs));
        // Both fallbacks keep Map and Zap from dividing by zero.
        if (maks < 1e-9) maks = 1;
        double zMin = serilerLen.Min(), zMax = serilerLen.Max();
        if (zMax - zMin < 1e-9) zMax = zMin + 1;
        // For panel a this gives centerX 63, span 191, topY 554 and botY 162.
        double centerX = kutu.X1 + 16 + 22, span = kutu.X2 - 16 - centerX, topY = kutu.Y2 - 16 - 8, botY = kutu.Y1 + 16 + 12;
        d.Cizgi(TemelRapor.LDemet, centerX, botY, centerX, topY);
        d.Metin(TemelRapor.LYazi, centerX - 20, topY, 2.6, F(zMax) + TemelRapor.Mt);
        d.Metin(TemelRapor.LYazi, centerX - 20, botY, 2.6, F(zMin) + TemelRapor.Mt);
        d.Metin(TemelRapor.LYazi, centerX + span - 20, botY - 5, 2.6, F(maks) + TemelRapor.ByPl + altBaslik);
        d.Metin(TemelRapor.LYazi, centerX - 6, botY - 5, 2.6, TemelRapor.Nll);
        // A value equal to maks lands span to the right of the axis, at 254 for panel a; negative
        // values go to the left of the axis.
        double Map(double v) => centerX + span * v / maks;
        // zMin maps to botY and zMax to topY; with depths from 0 to 20 in panel a, z = 10 lands at
        // 358.
        double Zap(double z) => botY + (topY - botY) * (z - zMin) / (zMax - zMin);
        foreach (var s in seriList)
        {
            var noktalar = new List<(double X, double Y)>();
            for (int i = 0; i < serilerLen.Length; i++)
                noktalar.Add((Map(s.Seri[i]), Zap(serilerLen[i])));
            d.Poligon(s.Katman, noktalar);
        }
        // The legend starts 9 units above the box bottom and steps down 4.5 per entry: drawn
        // series get a line sample in their own layer, and excluded series follow as text only.
        double rx = kutu.Y1 + 9, ry = kutu.X1 + 4;
        foreach (var s in seriList)
        {
            d.Cizgi(s.Katman, ry, rx, ry + 10, rx);
            d.Metin(TemelRapor.LYazi, ry + 12, rx - 1, 2.6, s.Ad);
            rx -= 4.5;
        }
        foreach (var e in disarida)
        {
            d.Metin(TemelRapor.LYazi, ry, rx - 1, 2.6, e.Ad + TemelRapor.BuAcidiir);
            rx -= 4.5;
        }
        d.Metin(TemelRapor.LYazi, kutu.X1 + 2, kutu.Y1 - 6, 3, baslik + " — tasarım zarfı");
    }

    private static void YukHikayeleriPaneli(DxfYazici d, (double X1, double Y1, double X2, double Y2) kutu, TasarimZarfiSonucu c)
    {
        // The table starts near the top of the panel, and the column offsets in sx line up with
        // both the header names and the eight row values.
        double x = kutu.X1 + 4, y = kutu.Y2 - 10;
        string[] sutun = [TemelRapor.UHkz, TemelRapor.Komb, TemelRapor.XMe, TemelRapor.XKat, TemelRapor.Bet, TemelRapor.Mbir, TemelRapor.Bvpm, TemelRapor.Dmm];
        double[] sx = [0, 16, 74, 100, 126, 146, 176, 206];
        for (int i = 0; i < sutun.Length; i++) d.Metin(TemelRapor.LBaslikYazi, x + sx[i], y, 3, sutun[i]);
        d.Cizgi(TemelRapor.LBaslikYazi, x, y - 1.6, kutu.X2 - 4, y - 1.6);
        d.Metin(TemelRapor.LBaslikYazi, x, y + 5, 2.4, TemelRapor.Hvzm);
        y -= 6.2;
        // Uses the same ordering as the critical pile choice, so the first row is the pile that is
        // plotted.
        var kaziklar = c.Kaziklar.OrderByDescending(k => k.MaksBirlesikKnM).ToList();
        // Rows are 5.2 apart and stop 16 units above the box bottom; for panel c, (561.8 - 134 -
        // 16) / 5.2 gives 79 rows. Even when the limit is zero or less, at least one row is shown.
        int limit = (int)Math.Floor((y - kutu.Y1 - 16) / 5.2);
        foreach (var k in kaziklar.Take(Math.Max(1, limit)))
        {
            // Combination names are cut to 22 characters, and a kinematic maximum of at most 1e-9
            // is shown as a placeholder text instead of a number.
            string[] deger = [KazikAdi.Ad(k.No), k.Kombinasyon.Length > 22 ? k.Kombinasyon[..22] : k.Kombinasyon, F(k.MaksAtaletKnM),
                              k.MaksKinematikKnM > 1e-9 ? F(k.MaksKinematikKnM) : TemelRapor.Hztr, F(k.BetaG), F(k.MaksBirlesikKnM), F(k.MaksVBirlesikKn), k.YonetenPay];
            for (int i = 0; i < deger.Length; i++) d.Metin(TemelRapor.LBaslikYazi, x + sx[i], y, 2.6, deger[i]);
            y -= 5.2;
        }
        // Counts the piles left out of the table; when there are any, a note with that count is
        // added under the last row.
        int kalan = kaziklar.Count - Math.Min(kaziklar.Count, Math.Max(1, limit));
        if (kalan > 0) d.Metin(TemelRapor.LBaslikYazi, x, y - 2, 2.6, TemelRapor.ByPls + kalan + TemelRapor.PaftaSigmaz);
        // The footer text depends on whether the combination rule is Srss.
        d.Metin(TemelRapor.LBaslikYazi, x, kutu.Y1 + 9, 2.6, TemelRapor.BitMaks + (c.Kural == BirlesimKurali.Srss ? TemelRapor.Lq : TemelRapor.LQ) + TemelRapor.t);
        d.Metin(TemelRapor.LBaslikYazi, x, kutu.Y1 + 4.5, 2.6, TemelRapor.BirleHer);
    }
}
