/*
 * Turns a pile foundation project model into two DXF drawings: a plan and a vertical section. Each
 * public method creates its own DxfYazici, registers layers, adds geometry and labels taken from
 * the model, and returns the result of Uret(). Plan also needs KazikAdi.Uygula to run before it
 * builds any pile names. Kesit calls RadyeKademeHesabi.Uygula before it reads the pile head drops.
 * Every number shown on the drawings goes through Sayi.
 */
using System.Globalization;
using System.Linq;
using QuadeLin.Cizim;
using KazikTemelleri.Domain;
using KazikTemelleri.Hesap;
using KazikTemelleri.Plan;
using KazikTemelleri.Proje;

namespace KazikTemelleri.Cizim;

public static class KazikPafta
{
    /// <summary>
    /// Formats with the invariant culture, then swaps the decimal point for a comma. For example,
    /// 3.5 with "0.##" becomes "3,5". The default pattern has no group separator, so only the
    /// decimal point is affected.
    /// </summary>
    private static string Sayi(double deger, string bicim = "0.##")
    {
        return deger.ToString(bicim, CultureInfo.InvariantCulture).Replace('.', ',');
    }

    public static string Plan(KazikProjeModeli m, IReadOnlyList<Nk>? kullanilabilir = null)
    {
        // Runs with the project's name prefix before any KazikAdi.Ad call below builds a pile
        // label.
        KazikAdi.Uygula(m.Ayarlar.KazikAdiOnek);
        var dxf = new DxfYazici();
        dxf.Katman(Per.GoturmePlani, 2);
        dxf.Katman(Per.KazikLimit, 8);
        dxf.Katman(Per.KazikSayisi, 4);
        dxf.Katman(Per.Yazi, 7);
        dxf.Katman(Per.Eksen, 1);
        dxf.Katman(Per.InkluzyonCizgi, 6);
        // Text heights are multiplied by this factor. If StandartOlcek.Plan were 100, a 2.5 height
        // would become 0.25.
        double olcek = StandartOlcek.Plan / 1000.0;
        if (m.Alan.DaireselMi)
        {
            dxf.Daire(Per.GoturmePlani, m.Alan.DaireMerkezXM, m.Alan.DaireMerkezYM, m.Alan.DaireCapiM / 2.0);
            // A ring area is drawn as a second, inner circle with the same centre.
            if (m.Alan.HalkaMi)
            {
                dxf.Daire(Per.GoturmePlani, m.Alan.DaireMerkezXM, m.Alan.DaireMerkezYM, m.Alan.DaireIcCapM / 2.0);
            }
        }
        else if (m.Alan.Var)
        {
            dxf.Poligon(Per.GoturmePlani, m.Alan.Koseler.Select((Nk p) => (X: p.X, Y: p.Y)), true);
        }

        if (m.Kural.Tip == KazikYerlesimTipi.Halka)
        {
            dxf.Katman(Per.HalkaEkseni, 6);
            Nk merkez = KazikYerlesim.HalkaMerkezi(m.Alan);
            // Rings with a near-zero radius or no piles are skipped, which also keeps the 360 /
            // AdetBul() angle from dividing by zero. For example, 8 piles give a label of 45
            // degrees.
            foreach (KazikHalkasi halka in m.Kural.Halkalar.Where((KazikHalkasi z) => z.YaricapM > 1E-09 && z.AdetBul() >= 1))
            {
                dxf.KesikDaire(Per.HalkaEkseni, merkez.X, merkez.Y, halka.YaricapM);
                dxf.Metin(Per.Yazi, merkez.X + halka.YaricapM + 0.1, merkez.Y + 0.1, 1.8 * olcek, $"{Etk.HalkaHesaplanan}{Sayi(halka.YaricapM, Etk.F)}{Etk.Etiket}{halka.AdetBul()}{Etk.Adet}{Sayi(360.0 / halka.AdetBul(), Etk.F)}{Etk.Derece}");
            }
        }

        // The usable boundary is drawn only as a closed polygon, so fewer than three points draws
        // nothing.
        if (kullanilabilir != null && kullanilabilir.Count >= 3)
        {
            for (int i = 0; i < kullanilabilir.Count; i++)
            {
                Nk p1 = kullanilabilir[i];
                // The modulo wraps the last vertex back to the first, which closes the outline.
                Nk p2 = kullanilabilir[(i + 1) % kullanilabilir.Count];
                dxf.KesikCizgi(Per.KazikLimit, p1.X, p1.Y, p2.X, p2.Y);
            }
        }

        // The raft layer is registered only when at least one step exists.
        if (m.RadyeKademeleri.Any((RadyeKademesi k) => k.Var))
        {
            dxf.Katman(Per.Radye, 30);
            foreach (RadyeKademesi kademe in m.RadyeKademeleri.Where((RadyeKademesi x) => x.Var))
            {
                dxf.Poligon(Per.Radye, kademe.Koseler.Select((Nk p) => (X: p.X, Y: p.Y)), true);
                // The hatch lines come from RadyeKademeHesabi.Tarama, which is passed 0.3 as its
                // second argument.
                foreach (var (q, r) in RadyeKademeHesabi.Tarama(kademe.Koseler, 0.3))
                {
                    dxf.Cizgi(Per.Radye, q.X, q.Y, r.X, r.Y);
                }

                // The label is anchored just above the top-left corner of the step's bounding box.
                double minX = kademe.Koseler.Min((Nk p) => p.X);
                double maxY = kademe.Koseler.Max((Nk p) => p.Y);
                dxf.Metin(Per.Yazi, minX + 0.1, maxY + 0.15, 1.8 * olcek, RadyeKademeHesabi.Etiket(kademe, m.RadyeKalinlikM));
            }
        }

        foreach (KazikYeri kazik in m.Kaziklar)
        {
            dxf.Daire(Per.KazikSayisi, kazik.X, kazik.Y, kazik.CapM / 2.0);
            // Each name sits 0.15 above the pile's circle.
            dxf.MetinOrta(Per.Yazi, kazik.X, kazik.Y + kazik.CapM / 2.0 + 0.15, 2.5 * olcek, KazikAdi.Ad(kazik.No));
        }

        foreach (RijitInkluzyon rijitInkluzyon in m.Inkluzyonlar)
        {
            // Inclusions use a broken circle so they read differently from the solid pile circles.
            NoktaliDaire(dxf, Per.InkluzyonCizgi, rijitInkluzyon.X, rijitInkluzyon.Y, rijitInkluzyon.CapM / 2.0);
            dxf.MetinOrta(Per.Yazi, rijitInkluzyon.X, rijitInkluzyon.Y - rijitInkluzyon.CapM / 2.0 - 0.32, 1.8 * olcek, $"{Etk.Ripa}{rijitInkluzyon.No}");
        }

        if (m.Alan.Var)
        {
            var (kutuX, kutuY, _, _) = m.Alan.Kutu();
            double capM = m.Kural.CapM;
            double aralik = m.Kural.EnKucukAralikM();
            // Math.Max guards the spacing-to-diameter ratio against a zero diameter. Multiplying
            // capM by 100 gives the centimetre figure shown.
            dxf.Metin(Per.Yazi, kutuX, kutuY - 1.0, 3.5 * olcek, $"{m.Kaziklar.Count}{Etk.Cap}{Sayi(capM * 100.0, Etk.F0)}{Etk.Cm2}{Etk.MinAralik}{Sayi(aralik, Etk.F)}{Etk.AralikOrani}{Sayi(aralik / Math.Max(1E-09, capM), Etk.F)}{Etk.ParantezKapa}", 0, 0.0);
            if (m.Inkluzyonlar.Count > 0)
            {
                // The summary line takes its diameter, length and type from the first inclusion
                // only.
                double capM2 = m.Inkluzyonlar[0].CapM;
                double boyM = m.Inkluzyonlar[0].BoyM;
                string tur = m.Inkluzyonlar[0].Tur;
                dxf.Metin(Per.Yazi, kutuX, kutuY - 1.5, 2.5 * olcek, $"{Etk.INKLUZYON_ADET}{m.Inkluzyonlar.Count}{Etk.Tur}{tur}{Etk.InkluzyonCap}{Sayi(capM2 * 100.0, Etk.F0)}{Etk.Cm}{Etk.Boy}{Sayi(boyM, Etk.F)}{Etk.InkluzyonMetre}");
                dxf.Metin(Per.Yazi, kutuX, kutuY - 1.9, 1.8 * olcek, Etk.IkincilEleman);
            }
        }

        if (m.Kaziklar.Count > 0)
        {
            // The scale note is placed 2.6 below the lowest pile, at the smallest pile X.
            dxf.Metin(Per.Yazi, m.Kaziklar.Min((KazikYeri p) => p.X), m.Kaziklar.Min((KazikYeri p) => p.Y) - 2.6, 3.5 * olcek, $"{Etk.OlcekYazi}{StandartOlcek.Metin(StandartOlcek.Plan)}{Etk.OlcekSonu}");
        }

        return dxf.Uret();
    }

    /// <summary>
    /// Draws 18 short chords, each spanning 10 degrees with a 10-degree gap after it. For example,
    /// i = 0 draws from 0 to 10 degrees and i = 2 from 20 to 30.
    /// </summary>
    private static void NoktaliDaire(DxfYazici yazici, string katman, double x, double y, double r)
    {
        for (int i = 0; i < 36; i += 2)
        {
            double aci1 = (Math.PI * 2.0 * (double)i / 36.0);
            double aci2 = (Math.PI * 2.0 * (double)(i + 1) / 36.0);
            yazici.Cizgi(katman, x + r * Math.Cos(aci1), y + r * Math.Sin(aci1), x + r * Math.Cos(aci2), y + r * Math.Sin(aci2));
        }
    }

    public static string Kesit(KazikProjeModeli m, double genislikM = 12.0)
    {
        var dxf = new DxfYazici();
        dxf.Katman(Per.KesitZemin, 8);
        dxf.Katman(Per.KazikSayisi, 4);
        dxf.Katman(Per.KesitSuyu, 5);
        dxf.Katman(Per.KesitCizgi, 7);
        dxf.Katman(Per.Yazi, 7);
        ZeminProfili zemin = m.Zemin;
        // With no soil profile, the layers are still registered but the output holds no geometry.
        if (!zemin.Var)
        {
            return dxf.Uret();
        }

        double ustKotM = zemin.UstKotM;
        double olcek = StandartOlcek.Kesit / 1000.0;
        double yaziBoyu = 2.5 * olcek;
        dxf.Metin(Per.Yazi, 0.0, ustKotM + 1.0, 3.5 * olcek, $"{Etk.DikmeKesiti}{StandartOlcek.Metin(StandartOlcek.Kesit)}{Etk.OlcekSonu}");
        // Layers are drawn from the highest top elevation down. Depths are measured from the
        // profile top ustKotM. For example, with ustKotM 0, a layer from 0 to -3,5 shows thickness
        // 3,5 and depth 3,5.
        foreach (ZeminTabakasi item in zemin.Tabakalar.OrderByDescending((ZeminTabakasi k) => k.UstKotM))
        {
            dxf.Dikdortgen(Per.KesitZemin, 0.0, item.AltKotM, genislikM, item.UstKotM);
            double kalinlik = item.UstKotM - item.AltKotM;
            dxf.Metin(Per.KesitCizgi, genislikM + 0.4, (item.UstKotM + item.AltKotM) / 2.0, yaziBoyu, $"{item.Ad}{Etk.Kalin}{Sayi(kalinlik, Etk.F)}{Etk.Derinlik}{Sayi(ustKotM - item.AltKotM, Etk.F)}{Etk.MetreSonu}{Etk.Kot}{Sayi(item.UstKotM, Etk.F)}{Etk.Bolu}{Sayi(item.AltKotM, Etk.F)}{Etk.ParantezKapa}");
        }

        // NaN marks "no groundwater", so the water line is skipped.
        if (!double.IsNaN(zemin.SuKotuM))
        {
            dxf.KesikCizgi(Per.KesitSuyu, 0.0, zemin.SuKotuM, genislikM, zemin.SuKotuM);
            dxf.Metin(Per.KesitSuyu, 0.2, zemin.SuKotuM + 0.15, yaziBoyu, $"{Etk.YerAlti}{Sayi(ustKotM - zemin.SuKotuM, Etk.F)}{Etk.KotAyrac}{Sayi(zemin.SuKotuM, Etk.F)}{Etk.ParantezKapa}");
        }

        KazikTanimi kazik = m.Kazik;
        // Centres the reference pile horizontally within the section width.
        double kazikX = genislikM / 2.0 - kazik.CapM / 2.0;
        dxf.Dikdortgen(Per.KazikSayisi, kazikX, kazik.AltKotM, kazikX + kazik.CapM, kazik.UstKotM);
        dxf.Metin(Per.Yazi, genislikM / 2.0 + kazik.CapM, kazik.AltKotM - 0.5, yaziBoyu, $"{Etk.KazikBoyu}{Sayi(ustKotM - kazik.AltKotM, Etk.F)}{Etk.KotAyrac}{Sayi(kazik.AltKotM, Etk.F)}{Etk.ToLine}{Etk.Toplam}{Sayi(kazik.BoyM, Etk.F)}{Etk.Metre}");
        // Must run before BasDususuM and KazikKotlari are read below.
        RadyeKademeHesabi.Uygula(m);
        // Piles with a head drop are grouped by their top and bottom elevations, rounded to three
        // decimals, plus the step name. Near-equal elevations therefore share one drawn pile.
        // Groups are ordered from the highest top elevation down.
        var gruplar = m.Kaziklar
            .Where((KazikYeri k) => k.BasDususuM > 1E-09)
            .Select((KazikYeri k) => (Kazik: k, Kotlar: RadyeKademeHesabi.KazikKotlari(k, kazik.UstKotM, kazik.BoyM)))
            .GroupBy(x => (Math.Round(x.Kotlar.Item1, 3), Math.Round(x.Kotlar.Item2, 3), x.Kazik.KademeAdi))
            .OrderByDescending(g => g.Key.Item1)
            .ToList();
        if (gruplar.Count > 0)
        {
            dxf.Katman(Per.Radye, 30);
            // Lays out the grouped piles to the right of the reference pile. For example, a 0,8
            // diameter gives a step of 2,4, so the first group's centre is at 6 + 2,4 = 8,4 for a
            // width of 12.
            double adim = Math.Max(1.5, 3.0 * kazik.CapM);
            double konumX = genislikM / 2.0 + adim;
            // Dashed line marking the reference pile's top elevation, running out to the section
            // edge.
            dxf.KesikCizgi(Per.Radye, genislikM / 2.0 - kazik.CapM, kazik.UstKotM, genislikM, kazik.UstKotM);
            foreach (var grup in gruplar)
            {
                var (ustKot, altKot, kademeAdi) = grup.Key;
                double x = (konumX - kazik.CapM / 2.0);
                dxf.Dikdortgen(Per.KazikSayisi, x, altKot, x + kazik.CapM, ustKot);
                dxf.KesikCizgi(Per.Radye, x - 0.6, ustKot, x + kazik.CapM + 0.6, ustKot);
                // At most six pile names are listed, and Etk.DahaFazla is appended when the group
                // has more.
                dxf.Metin(Per.Yazi, x + kazik.CapM + 0.2, ustKot - 0.4, yaziBoyu, $"{kademeAdi}{Etk.KademeKot}{Sayi(ustKotM - ustKot, Etk.F)}{Etk.KotAyrac}{Sayi(ustKot, Etk.F)}{Etk.ToLine}" + string.Join(Etk.Ayrac, grup.Select(k => KazikAdi.Ad(k.Kazik.No)).Take(6)) + ((grup.Count() > 6) ? Etk.DahaFazla : ""));
                // The trailing note depends on whether the step behaviour keeps the pile tip
                // elevation fixed.
                dxf.Metin(Per.Yazi, x + kazik.CapM + 0.2, altKot - 0.5, yaziBoyu, $"{Etk.TasimaUc}{Sayi(ustKotM - altKot, Etk.F)}{Etk.KotAyrac}{Sayi(altKot, Etk.F)}{Etk.KademeBoyu}{Sayi(ustKot - altKot, Etk.F)}{Etk.MetreSonu}" + ((m.KademeDavranisi == KademeKazikDavranisi.UcKotuSabit) ? Etk.KazikSonSabit : Etk.BuSeviyedeSonlandir));
                konumX += adim;
            }
        }

        return dxf.Uret();
    }
}
