/*
 * Builds one DXF drawing sheet for a pile foundation: a plan of pile positions, two elevation
 * sections, an optional longitudinal cage elevation, a cross-section with developed bar parts and
 * bar shapes, and a quantity list beside the title block. Uret is the entry point. It registers
 * the layers, measures every panel from the model, chooses the sheet with PaftaBoyu.Sec, lays out
 * the boxes and calls one drawing method per box before returning the DXF text. KesitVerisiKur
 * feeds both the sizing of the section boxes and their drawing. BoyunaPlan is shared by
 * AcilimBoyutu and AcilimCiz, so the elevation is sized with the same depth windows it is drawn
 * with. KesitPencereleri maps pile depths to paper Y through a list of visible windows separated
 * by break gaps.
 */
using System.Globalization;
using QuadeLin.Cizim;
using QuadeLin.Ortak;
using KazikTemelleri.Domain;
using KazikTemelleri.Hesap;
using KazikTemelleri.Plan;
using KazikTemelleri.Proje;

namespace KazikTemelleri.Cizim;

/// <summary>
/// Temel planı + kesitler + donatı ayrıntısı + metraj listesi + antet — hepsi tek pafta.
/// </summary>
public static partial class ToplamPafta
{
    private const double A1En = 841;
    private const double A1Boy = 594;
    private const double CerceveSol = 15;
    private const double CerceveUst = 20;
    private const double AntetYukseklik = 45;
    private const double OlcuBandiY = 12;
    /// <summary>
    /// Fixed size of the lower-left box that holds the cross-section, the cage parts, the hook
    /// detail and the bar shapes. Unlike the upper panels it does not depend on the project;
    /// DonatiKutuBoy also sets the minimum height of the lower band.
    /// </summary>
    private const double DonatiKutuEn = 375;
    private const double DonatiKutuBoy = 285;
    /// <summary>
    /// Width of the quantity box, which is placed flush with the right frame edge. 375 + 15 + 416
    /// gives the fixed 806 used as the lower band width in Uret.
    /// </summary>
    private const double MetrajKutuEn = 416;
    /// <summary>
    /// Height of the quantity box. It also enters the lower band height as antetBandi + 171 - 10,
    /// so the box sitting above the title block fits inside that band.
    /// </summary>
    private const double AciklamaBandi = 171;
    private const double KafesListeEn = 120;
    /// <summary>
    /// Lower bound on each section box width in KesitEni, and the column width handed to
    /// KazikDonatiDetayi.CubukSekilleri for the bar shape list.
    /// </summary>
    private const double MetrajEn = 95;
    /// <summary>
    /// Minimum width of the longitudinal elevation box; AcilimBoyutu falls back to it when there is
    /// no reinforcement to draw.
    /// </summary>
    private const double DetayEn = 176;
    /// <summary>
    /// Minimum size used in several places: the plan box when there are no piles, both plan
    /// dimensions, and the height of the elevation box.
    /// </summary>
    private const double DonatiEn = 120;

    /// <summary>
    /// Layer set handed to the KazikDonatiDetayi drawing routines (spiral, ring, Z and bar shape
    /// details), so those parts land on the same layers Uret registers.
    /// </summary>
    private static readonly DonatiKatmanlari Katmanlar = new DonatiKatmanlari(DxfKatmanlari.Donati, DxfKatmanlari.Spiral, DxfKatmanlari.Ring, DxfKatmanlari.Yazi, DxfKatmanlari.Olcu, null);

    /// <summary>
    /// Builds the material line for the title block. The pipe steel class is passed only when the
    /// pile is a steel pipe or micro pipe, and null otherwise; the bar steel class is null when the
    /// pile has no Donati object.
    /// </summary>
    public static string KazikMalzemeMetni(KazikProjeModeli m)
    {
        KazikTanimi kazik = m.Kazik;
        string? boruCeligi = kazik.CelikBoruMu || kazik.MikroBoruMu ? kazik.CelikSinifi : null;
        return PaftaKimligi.MalzemeMetni(kazik.BetonSinifi, kazik.Donati?.CelikSinifi, boruCeligi);
    }

    /// <summary>
    /// Turns a length in metres into centimetres as text, using a format string looked up by key
    /// and the invariant culture. For example, 1.25 m becomes 125 before formatting.
    /// </summary>
    private static string CmMetni(double metre)
    {
        return (metre * 100).ToString(DilKatmani.Metin("bicimTam"), CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Formats with the invariant culture and then replaces '.' with ',', so every number on the
    /// sheet uses a comma as its decimal mark. With the default "0.##", 2.5 becomes "2,5" and 2.456
    /// becomes "2,46". The result is then passed through KotBayragi.SifirIsaretsiz.
    /// </summary>
    private static string Sayi(double deger, string bicim = "0.##")
    {
        return KotBayragi.SifirIsaretsiz(deger.ToString(bicim, CultureInfo.InvariantCulture).Replace('.', ','));
    }

    /// <summary>
    /// Factor that every length in metres is multiplied by to get drawing units at the given scale.
    /// It is taken from StandartOlcek.KagitMm for one metre.
    /// </summary>
    private static double OlcekCarpani(int olcek)
    {
        return StandartOlcek.KagitMm(1, olcek);
    }

    /// <summary>
    /// Produces the whole sheet as DXF text. The optional arguments supply precomputed results:
    /// kullanilabilir is an outline drawn in the plan, metraj fills the quantity list, kanca drives
    /// the hook geometry, and birlesim adds the punching line. With donatiOtomatik, reinforcement
    /// may be applied to the model for the duration of the call.
    /// </summary>
    public static string Uret(KazikProjeModeli m, IReadOnlyList<Nk>? kullanilabilir = null, MetrajSonucu? metraj = null, KancaAcilimSonucu? kanca = null, BirlesimSonucu? birlesim = null, bool donatiOtomatik = false)
    {
        // Sets the pile name prefix before anything is drawn, because the plan labels, section
        // lists and hook notes all call KazikAdi.Ad, which depends on this call.
        KazikAdi.Uygula(m.Ayarlar.KazikAdiOnek);
        // Declared outside the using block because the local functions KesitEni and KesitBoyu
        // capture it. They are first called after it is assigned further down.
        int kesitOlcek;
        // When automatic reinforcement is requested, Otomatik returns a disposable object. Because
        // the return statement sits inside this block, whatever it applied stays in effect until
        // yazici.Uret() has produced the text.
        using (PaftaDonatiHazirligi.Gecici? gecici = donatiOtomatik ? PaftaDonatiHazirligi.Otomatik(m, 0, 0, 0) : null)
        {
            // If automatic reinforcement was applied, the caller's hook result is discarded and
            // the quantities are rebuilt with KazikMetraji.Kur(m, null). This keeps the list and
            // the detail consistent with the reinforcement now on the model.
            if (gecici != null && gecici.Uygulandi)
            {
                kanca = null;
                metraj = KazikMetraji.Kur(m, kanca);
            }

            // The missing-reinforcement warning is raised only when the project has piles; an
            // empty project gets no warning.
            bool donatiTanimsiz = PaftaDonatiHazirligi.Tanimsiz(m) && m.Kaziklar.Count > 0;
            string? otomatikNotu = gecici != null && gecici.Uygulandi ? OrtakDil.Metin(gecici.Not) + DilKatmani.Metin("otomatikDonatiOn") + gecici.DonatiAdi + DilKatmani.Metin("otomatikDonatiSon") : null;
            // Reserves 12 drawing units at the top of the frame for a single warning line. The
            // value is added to the sheet height and subtracted from the top of the upper band, so
            // the panels move down to make room.
            double uyariBandi = donatiTanimsiz || otomatikNotu != null ? 12 : 0;

            // Layers are registered before any entity is written. Each call passes a layer name
            // and a colour number.
            DxfYazici yazici = new DxfYazici();
            yazici.Katman(DxfKatmanlari.Uyari, 1);
            yazici.Katman(DxfKatmanlari.Cerceve, 7);
            yazici.Katman(DxfKatmanlari.Antet, 7);
            yazici.Katman(DxfKatmanlari.Yazi, 7);
            yazici.Katman(DxfKatmanlari.Bilgi, 6);
            yazici.Katman(DxfKatmanlari.Tablo, 8);
            yazici.Katman(DxfKatmanlari.Beton, 8);
            yazici.Katman(DxfKatmanlari.Donati, 1);
            yazici.Katman(DxfKatmanlari.Spiral, 4);
            yazici.Katman(DxfKatmanlari.Ring, 3);
            yazici.Katman(DxfKatmanlari.Olcu, 2);
            yazici.Katman(DxfKatmanlari.Kanca, 5);
            // Registers the soil layers except ZeminYazi.
            foreach ((string ad, int renk) in ZeminKatmani.Hepsi)
            {
                if (ad != DxfKatmanlari.ZeminYazi)
                {
                    yazici.Katman(ad, renk);
                }
            }

            yazici.Katman(DxfKatmanlari.Kot, 3);
            yazici.Katman(DxfKatmanlari.Grobeton, 8);
            yazici.Katman(DxfKatmanlari.SuYalitimi, 4);
            // The axis and hatch layers are registered only when their options are on. HalkaCiz
            // and PlanCiz also register AksHatti and Aks themselves when they draw on them.
            if (m.Ayarlar.PaftaAkslar)
            {
                yazici.Katman(DxfKatmanlari.AksHatti, 6);
            }

            if (m.Ayarlar.PaftaBetonTaramasi)
            {
                yazici.Katman(DxfKatmanlari.Tarama, 9);
            }

            int planOlcek = StandartOlcek.Plan;
            kesitOlcek = StandartOlcek.Kesit;
            int detayOlcek = StandartOlcek.Detay;
            bool boyunaAcilim = m.Ayarlar.PaftaBoyunaAcilim;
            (double planEn, double planBoy) = PlanBoyutu(m, planOlcek);
            // The true call orients the first section along the direction in which the piles
            // spread more; the false call takes the other direction (see KesitVerisiKur). Either
            // may be null, which gives a minimum-width box.
            KesitVerisi? kesitX = KesitVerisiKur(m, true);
            KesitVerisi? kesitY = KesitVerisiKur(m, false);
            double kesitXEn = KesitEni(kesitX);
            double kesitYEn = KesitEni(kesitY);
            // Both section boxes share one height, the taller of the two, so they stay top-aligned
            // and equal in the upper band.
            double kesitBoy = Math.Max(KesitBoyu(kesitX), KesitBoyu(kesitY));
            double acilimEn, acilimBoy;
            // With the elevation turned off its size is zero. The upper width below then also
            // leaves out its 15-unit gap.
            if (!boyunaAcilim)
            {
                acilimEn = 0;
                acilimBoy = 0;
            }
            else
            {
                (acilimEn, acilimBoy) = AcilimBoyutu(m, kanca, detayOlcek);
            }

            // Lists the distinct scales from largest number to smallest, joined by a separator. If
            // two of the three scales are equal, that scale appears only once.
            string olcekler = string.Join(DilKatmani.Metin("ayrac"), new[] { planOlcek, kesitOlcek, detayOlcek }.Distinct().OrderByDescending(o => o).Select(o => DilKatmani.Metin("olcekOnEki") + o.ToString())) + DilKatmani.Metin("olcekSonEki");
            // The drawing name falls back to the model name when the project name is blank.
            PaftaKimligi kimlik = PaftaKimlikKoprusu.Kur(m.Kimlik, DilKatmani.Metin("paftaBasligi"), DilKatmani.Metin("paftaAltBasligi"), string.IsNullOrWhiteSpace(m.Kimlik.ProjeAdi) ? m.Ad : DilKatmani.Metin("cizimAdi"), DilKatmani.Metin("paftaTuru"), olcekler, KazikMalzemeMetni(m));
            double antetYuksekligi = Antet.YukseklikMm(kimlik);
            // The upper band must fit the tallest of the plan, the sections and the elevation.
            double ustBoyGerekli = Math.Max(planBoy, Math.Max(kesitBoy, acilimBoy));
            // Space reserved at the bottom for the title block: a 5-unit offset, the block's own
            // height, and a 10-unit gap above it.
            double antetBandi = 5 + antetYuksekligi + 10;
            // The lower band is the taller of the detail box and the quantity box stacked above
            // the title block. For example, a title block 40 high gives 55 + 171 - 10 = 216, so
            // the detail box height of 285 wins.
            double altBant = Math.Max(DonatiKutuBoy, antetBandi + AciklamaBandi - 10);
            // Upper band width: plan, section X and section Y, plus the elevation when enabled,
            // with 15-unit gaps between them.
            double ustEn = planEn + 15 + kesitXEn + 15 + kesitYEn + (boyunaAcilim ? 15 + acilimEn : 0);
            double altEn = 806;
            // Sheet size request. The width adds a 5-unit left margin. The height stacks the same
            // amounts used for placement below: 10 under the lower band, the band itself, a
            // 20-unit gap, the upper band, 6 under the top frame, and the warning band. For
            // example, 285 + 300 with no warning needs 621.
            PaftaBoyu pafta = PaftaBoyu.Sec(5 + Math.Max(ustEn, altEn), 10 + altBant + 20 + ustBoyGerekli + 6 + uyariBandi);
            DxfPaftaYuzeyi yuzey = new DxfPaftaYuzeyi(yazici);
            Antet.Cerceve(yuzey, Olcek.Milimetre(DilKatmani.Metin("bosMetin")), pafta);
            // The title block is anchored at the frame's right edge, 5 units above its bottom
            // edge; the quantity box position later depends on this.
            Antet.Ciz(yuzey, kimlik, Olcek.Milimetre(DilKatmani.Metin("bosMetin")), pafta.CerceveSag, pafta.CerceveAlt + 5);
            double solX = pafta.CerceveSol + 5;
            double altY = pafta.CerceveAlt + 10;
            double ustBantAlt = altY + altBant + 20;
            // The top of the upper band sits 6 units below the frame top, lowered further by the
            // warning band when one is present.
            double ustBantUst = pafta.CerceveUst - 6 - uyariBandi;
            // The warning text goes 9 units under the frame top, inside the reserved band. The
            // missing-reinforcement warning takes precedence over the automatic-reinforcement
            // note.
            if (donatiTanimsiz)
            {
                yazici.Metin(DxfKatmanlari.Uyari, solX, pafta.CerceveUst - 9, 5, DilKatmani.Metin("donatiTanimsizUyarisi"));
            }
            else if (otomatikNotu != null)
            {
                yazici.Metin(DxfKatmanlari.Uyari, solX, pafta.CerceveUst - 9, 4, otomatikNotu);
            }

            // If the chosen sheet is taller than required, the upper panels stretch to fill the
            // available height instead of leaving empty space.
            double ustBoy = Math.Max(ustBoyGerekli, ustBantUst - ustBantAlt);
            // Width left over on the chosen sheet is shared among the plan and both sections in
            // proportion to their widths, while the elevation keeps its size. For example, 60
            // spare with widths 200, 100 and 100 gives +30, +15 and +15. The divisor cannot be
            // zero, since the plan is at least 120 wide and each section at least 95.
            double fazlaEn = Math.Max(0, pafta.CerceveSag - solX - ustEn);
            double toplamEn = planEn + kesitXEn + kesitYEn;
            planEn += fazlaEn * planEn / toplamEn;
            kesitXEn += fazlaEn * kesitXEn / toplamEn;
            kesitYEn += fazlaEn * kesitYEn / toplamEn;

            (double, double, double, double) planKutusu = (solX, ustBantUst - ustBoy, solX + planEn, ustBantUst);
            KutuCiz(yazici, planKutusu, DilKatmani.Metin("planBasligi"));
            bool planCizildi = PlanCiz(yazici, m, kullanilabilir, planKutusu, OlcekCarpani(planOlcek));
            // The caption goes under the box: a failure text when PlanCiz returned false (no
            // piles), otherwise the scale and the pile count.
            yazici.Metin(DxfKatmanlari.Yazi, planKutusu.Item1 + 2, planKutusu.Item2 - 6, 3.2, !planCizildi ? DilKatmani.Metin("planCizilemedi") : StandartOlcek.Metin(planOlcek) + DilKatmani.Metin("planOlcekAyraci") + m.Kaziklar.Count + DilKatmani.Metin("kazikSonEki"));

            (double, double, double, double) kesitXKutusu = (planKutusu.Item3 + 15, ustBantUst - ustBoy, planKutusu.Item3 + 15 + kesitXEn, ustBantUst);
            KutuCiz(yazici, kesitXKutusu, DilKatmani.Metin("kesitXBasligi"));
            bool kesitXCizildi = KesitCiz(yazici, m, kesitXKutusu, kesitX, OlcekCarpani(kesitOlcek));
            yazici.Metin(DxfKatmanlari.Yazi, kesitXKutusu.Item1 + 2, kesitXKutusu.Item2 - 5, 2.8, kesitXCizildi ? StandartOlcek.Metin(kesitOlcek) : DilKatmani.Metin("kesitCizilemedi"));

            (double, double, double, double) kesitYKutusu = (kesitXKutusu.Item3 + 15, ustBantUst - ustBoy, kesitXKutusu.Item3 + 15 + kesitYEn, ustBantUst);
            KutuCiz(yazici, kesitYKutusu, DilKatmani.Metin("kesitYBasligi"));
            bool kesitYCizildi = KesitCiz(yazici, m, kesitYKutusu, kesitY, OlcekCarpani(kesitOlcek));
            yazici.Metin(DxfKatmanlari.Yazi, kesitYKutusu.Item1 + 2, kesitYKutusu.Item2 - 5, 2.8, kesitYCizildi ? StandartOlcek.Metin(kesitOlcek) : DilKatmani.Metin("kesitCizilemedi"));

            // The elevation box exists only with the option on. It uses the same width that
            // AcilimBoyutu measured.
            if (boyunaAcilim)
            {
                (double, double, double, double) acilimKutusu = (kesitYKutusu.Item3 + 15, ustBantUst - ustBoy, kesitYKutusu.Item3 + 15 + acilimEn, ustBantUst);
                KutuCiz(yazici, acilimKutusu, DilKatmani.Metin("acilimBasligi"));
                AcilimCiz(yazici, m, kanca, metraj, acilimKutusu, detayOlcek);
                yazici.Metin(DxfKatmanlari.Yazi, acilimKutusu.Item1 + 2, acilimKutusu.Item2 - 5, 2.8, StandartOlcek.Metin(detayOlcek) + DilKatmani.Metin("acilimOlcekNotu"));
            }

            (double, double, double, double) detayKutusu = (solX, altY, solX + DonatiKutuEn, altY + DonatiKutuBoy);
            KutuCiz(yazici, detayKutusu, DilKatmani.Metin("detayBasligi"));
            EnKesitCiz(yazici, m, kanca, birlesim, metraj, detayKutusu, detayOlcek);
            yazici.Metin(DxfKatmanlari.Yazi, detayKutusu.Item1 + 2, detayKutusu.Item2 - 5, 2.8, StandartOlcek.Metin(detayOlcek) + DilKatmani.Metin("detayOlcekNotu"));

            // The quantity box is right-aligned to the frame and starts just above the title band,
            // so its bottom lies 10 units above the top of the title block.
            double metrajAlt = pafta.CerceveAlt + antetBandi;
            (double, double, double, double) metrajKutusu = (pafta.CerceveSag - MetrajKutuEn, metrajAlt, pafta.CerceveSag, metrajAlt + AciklamaBandi);
            KutuCiz(yazici, metrajKutusu, DilKatmani.Metin("metrajBasligi"));
            MetrajCiz(yazici, m, metraj, kanca, metrajKutusu);
            // Returns inside the using block, so any temporary reinforcement is still applied
            // while the text is generated.
            return yazici.Uret();
        }

        // Section box width is the scaled horizontal span plus 24 of margin, and never less than
        // MetrajEn. A null section gives MetrajEn.
        double KesitEni(KesitVerisi? q)
        {
            return Math.Max(MetrajEn, q is null ? 0 : (q.XMax - q.XMin) * OlcekCarpani(kesitOlcek) + 24);
        }

        // Section box height is the scaled level range plus 24 of margin. A null section
        // contributes 0, so the other panels decide the band height.
        double KesitBoyu(KesitVerisi? q)
        {
            if (q is not null)
            {
                return (q.YMax - q.YMin) * OlcekCarpani(kesitOlcek) + 24;
            }

            return 0;
        }
    }

    /// <summary>
    /// Draws the panel outline on the frame layer and puts its title 3 units above the top edge,
    /// outside the box.
    /// </summary>
    private static void KutuCiz(DxfYazici d, (double, double, double, double) kutu, string baslik)
    {
        d.Dikdortgen(DxfKatmanlari.Cerceve, kutu.Item1, kutu.Item2, kutu.Item3, kutu.Item4);
        d.Metin(DxfKatmanlari.Yazi, kutu.Item1 + 2, kutu.Item4 + 3, 4, baslik);
    }

    /// <summary>
    /// Draws the plan view into the box and returns false only when there are no piles. Model X/Y
    /// in metres is scaled and centred with Ortala. The order is: area outline, ring guides, usable
    /// outline, axes and dimensions, then the piles, so the pile circles are drawn last.
    /// </summary>
    internal static bool PlanCiz(DxfYazici d, KazikProjeModeli m, IReadOnlyList<Nk>? kullanilabilir, (double, double, double, double) kutu, double olcek)
    {
        if (m.Kaziklar.Count == 0)
        {
            return false;
        }

        double cap = m.Kazik.CapM;
        (double xMin, double xMax, double yMin, double yMax) = PlanSinirlari(m);
        Ortala(xMin, xMax, yMin, yMax, kutu, olcek, out double x0, out double y0);
        bool daire = m.Alan.DaireselMi;
        bool halka = m.Kural.Tip == KazikYerlesimTipi.Halka;
        // A circular area is drawn as one circle, plus an inner circle when it is annular.
        // Otherwise a polygon is drawn, but only when the area has at least three corners.
        if (daire)
        {
            Nk merkez = m.Alan.DaireMerkezi;
            d.Daire(DxfKatmanlari.Beton, x0 + merkez.X * olcek, y0 + merkez.Y * olcek, m.Alan.DaireCapiM / 2 * olcek);
            if (m.Alan.HalkaMi)
            {
                d.Daire(DxfKatmanlari.Beton, x0 + merkez.X * olcek, y0 + merkez.Y * olcek, m.Alan.DaireIcCapM / 2 * olcek);
            }
        }
        else if (m.Alan.Var && m.Alan.Koseler.Count > 2)
        {
            d.Poligon(DxfKatmanlari.Beton, m.Alan.Koseler.Select(p => (x0 + p.X * olcek, y0 + p.Y * olcek)), true);
        }

        if (halka)
        {
            HalkaCiz(d, m, x0, y0, olcek);
        }

        // The usable outline from the caller is drawn on the dimension layer, and only when it has
        // at least three points.
        if (kullanilabilir != null && kullanilabilir.Count > 2)
        {
            d.Poligon(DxfKatmanlari.Olcu, kullanilabilir.Select(p => (x0 + p.X * olcek, y0 + p.Y * olcek)), true);
        }

        // Pile coordinates are merged into axis lines with a tolerance of half the diameter, but
        // at least 0.15 m. For example, with a 0.8 m pile the tolerance is 0.4, and X values 0,
        // 0.1, 3.0, 3.05 give two axes at 0.05 and 3.025.
        List<double> xAkslari = Kumele(m.Kaziklar.Select(k => k.X), Math.Max(0.15, cap * 0.5));
        List<double> yAkslari = Kumele(m.Kaziklar.Select(k => k.Y), Math.Max(0.15, cap * 0.5));
        // Axes and dimensions are skipped when either direction has more than 12 lines, or when
        // the layout is a ring. This also keeps AksHarfi's index small.
        bool akslarAtlandi = (xAkslari.Count > 12 || yAkslari.Count > 12) | halka;
        // Plotted extents of the pile group, padded by 0.6 pile diameters. The axis lines, bubbles
        // and dimension rows are placed relative to these.
        double alt = y0 + (yMin - 0.6 * cap) * olcek;
        double ust = y0 + (yMax + 0.6 * cap) * olcek;
        double sol = x0 + (xMin - 0.6 * cap) * olcek;
        double sag = x0 + (xMax + 0.6 * cap) * olcek;
        // X axes are numbered from 1 with bubbles 26 units above the extents. Y axes take letters
        // from AksHarfi with bubbles 26 units to the left. Both lines overshoot the extents by 8
        // on the opposite side.
        if (m.Ayarlar.PaftaAkslar && !akslarAtlandi)
        {
            for (int i = 0; i < xAkslari.Count; i++)
            {
                double x = x0 + xAkslari[i] * olcek;
                d.KesikCizgi(DxfKatmanlari.AksHatti, x, alt - 8, x, ust + 26, 2);
                d.Daire(DxfKatmanlari.AksHatti, x, ust + 26 + 3.4, 3.4);
                d.MetinOrta(DxfKatmanlari.AksHatti, x, ust + 26 + 3.4, 2.6, (i + 1).ToString(CultureInfo.InvariantCulture));
            }

            for (int i = 0; i < yAkslari.Count; i++)
            {
                double y = y0 + yAkslari[i] * olcek;
                d.KesikCizgi(DxfKatmanlari.AksHatti, sol - 26, y, sag + 8, y, 2);
                d.Daire(DxfKatmanlari.AksHatti, sol - 26 - 3.4, y, 3.4);
                d.MetinOrta(DxfKatmanlari.AksHatti, sol - 26 - 3.4, y, 2.6, AksHarfi(i));
            }
        }
        else if (m.Ayarlar.PaftaAkslar && !halka)
        {
            d.Metin(DxfKatmanlari.Yazi, kutu.Item1 + 4, kutu.Item2 + 4, 2.4, DilKatmani.Metin("aksAtlandiOn") + xAkslari.Count + DilKatmani.Metin("aksAtlandiAyrac") + yAkslari.Count + DilKatmani.Metin("ekAyrac") + DilKatmani.Metin("aksAtlandiNotu"));
        }

        // Dimensions follow the same skip rule as the axes. They chain the gaps between
        // consecutive clustered axis positions, then add an overall dimension one row further out
        // when there are at least two axes.
        if (m.Ayarlar.PaftaOlculer && !akslarAtlandi)
        {
            double olcuY = ust + 8;
            for (int i = 1; i < xAkslari.Count; i++)
            {
                d.Olcu(DxfKatmanlari.Olcu, x0 + xAkslari[i - 1] * olcek, x0 + xAkslari[i] * olcek, olcuY, 3, CmMetni(xAkslari[i] - xAkslari[i - 1]), 2.4);
            }

            if (xAkslari.Count > 1)
            {
                d.Olcu(DxfKatmanlari.Olcu, x0 + xAkslari[0] * olcek, x0 + xAkslari[xAkslari.Count - 1] * olcek, olcuY + 9, 3, OrtakDil.K(DilKatmani.Metin("olcuYatayToplam"), CmMetni(xAkslari[xAkslari.Count - 1] - xAkslari[0])), 2.6);
            }

            double olcuX = sol - 8;
            for (int i = 1; i < yAkslari.Count; i++)
            {
                d.OlcuHizali(DxfKatmanlari.Olcu, olcuX, y0 + yAkslari[i - 1] * olcek, olcuX, y0 + yAkslari[i] * olcek, 0, CmMetni(yAkslari[i] - yAkslari[i - 1]), 2.4);
            }

            if (yAkslari.Count > 1)
            {
                d.OlcuHizali(DxfKatmanlari.Olcu, olcuX - 9, y0 + yAkslari[0] * olcek, olcuX - 9, y0 + yAkslari[yAkslari.Count - 1] * olcek, 0, OrtakDil.K(DilKatmani.Metin("olcuYatayToplam"), CmMetni(yAkslari[yAkslari.Count - 1] - yAkslari[0])), 2.6);
            }

            // The note goes just above the bubble row: 26 to the bubble centre, 6.8 for its
            // diameter, plus 3.
            d.Metin(DxfKatmanlari.Yazi, sol, ust + 26 + 6.8 + 3, 2.6, DilKatmani.Metin("olcuNotu"));
        }

        // Pile hatching needs the option on, a pattern that DxfYazici recognises, and no more than
        // 200 piles.
        bool tara = m.Ayarlar.PaftaBetonTaramasi && DxfYazici.DesenVar(m.Ayarlar.PaftaBetonDeseni) && !(m.Kaziklar.Count > 200);

        foreach (KazikYeri kazik in m.Kaziklar)
        {
            // Each pile uses its own diameter when it has one, and the project diameter otherwise.
            // The paper radius is at least 0.6 so very small piles still show.
            double r = Math.Max(0.6, (kazik.CapM > 1e-09 ? kazik.CapM : cap) / 2 * olcek);
            if (tara)
            {
                d.TaramaDaire(DxfKatmanlari.Tarama, x0 + kazik.X * olcek, y0 + kazik.Y * olcek, r, m.Ayarlar.PaftaBetonDeseni, m.Ayarlar.PaftaTaramaOlcegi, 0);
            }

            d.Daire(DxfKatmanlari.Donati, x0 + kazik.X * olcek, y0 + kazik.Y * olcek, r);
            // A centre cross is added only when the circle is at least 2 units in radius; its arms
            // reach 1.5 beyond the circle.
            if (r >= 2)
            {
                double mx = x0 + kazik.X * olcek;
                double my = y0 + kazik.Y * olcek;
                double kol = r + 1.5;
                d.Katman(DxfKatmanlari.Aks, 6);
                d.Cizgi(DxfKatmanlari.Aks, mx - kol, my, mx + kol, my);
                d.Cizgi(DxfKatmanlari.Aks, mx, my - kol, mx, my + kol);
            }

            // Pile names are written only for layouts of up to 40 piles.
            if (m.Kaziklar.Count <= 40)
            {
                d.Metin(DxfKatmanlari.Yazi, x0 + kazik.X * olcek + r + 0.6, y0 + kazik.Y * olcek - 1.2, 2.2, KazikAdi.Ad(kazik.No));
            }
        }

        // When hatching was requested but skipped, a note gives the reason: too many piles, or an
        // unrecognised pattern name.
        if (m.Ayarlar.PaftaBetonTaramasi && !tara)
        {
            d.Metin(DxfKatmanlari.Yazi, kutu.Item1 + 4, kutu.Item2 + 8, 2.4, m.Kaziklar.Count > 200 ? DilKatmani.Metin("taramaKazikCok") : DilKatmani.Metin("taramaAtlandi") + m.Ayarlar.PaftaBetonDeseni + DilKatmani.Metin("taramaAtlandiSon"));
        }

        return true;
    }

    /// <summary>
    /// Draws the ring layout guides: a cross at the ring centre, then one dashed circle per ring
    /// with a radius dimension and a label showing ring order, pile count and angular pitch. Rings
    /// with no radius or no piles are left out, and the rest are taken from largest to smallest.
    /// </summary>
    private static void HalkaCiz(DxfYazici d, KazikProjeModeli m, double x0, double y0, double olcek)
    {
        Nk merkez = KazikYerlesim.HalkaMerkezi(m.Alan);
        double x = x0 + merkez.X * olcek;
        double y = y0 + merkez.Y * olcek;

        // Registers the axis layer here as well, because Uret adds it only when the axes option is
        // on.
        d.Katman(DxfKatmanlari.AksHatti, 6);
        d.KesikCizgi(DxfKatmanlari.AksHatti, x - 4, y, x + 4, y, 0);
        d.KesikCizgi(DxfKatmanlari.AksHatti, x, y - 4, x, y + 4, 0);

        double ilkAci = m.Kural.HalkaIlkAciDerece;
        int sira = 0;
        foreach (KazikHalkasi halka in m.Kural.Halkalar.Where(t => t.YaricapM > 1e-09 && t.AdetBul() >= 1).OrderByDescending(t => t.YaricapM))
        {
            sira++;
            double r = halka.YaricapM * olcek;
            d.KesikDaire(DxfKatmanlari.AksHatti, x, y, r);
            int adet = halka.AdetBul();
            // The direction of the radius dimension is the start angle, plus half the pitch
            // (180/adet) when there are at least two piles, plus 7 degrees per ring order. For
            // example, start 0, 6 piles, second ring: 0 + 30 + 7 = 37 degrees.
            double aci = (ilkAci + (adet >= 2 ? 180d / adet : 0) + 7 * (sira - 1)) * Math.PI / 180;
            d.OlcuHizali(DxfKatmanlari.Olcu, x, y, x + r * Math.Cos(aci), y + r * Math.Sin(aci), 0, DilKatmani.Metin("yaricapSimge") + CmMetni(halka.YaricapM), 2.2);
            // Angular pitch between piles on the ring, for example 45 degrees for 8 piles.
            double aciAraligi = adet >= 1 ? 360d / adet : 0;
            d.Metin(DxfKatmanlari.Olcu, x + r * Math.Cos(aci) + 1, y + r * Math.Sin(aci) + 1, 2, DilKatmani.Metin("katKisa") + sira + DilKatmani.Metin("bolumAyrac") + adet + DilKatmani.Metin("aciAraligiOn") + Sayi(aciAraligi, DilKatmani.Metin("bicimKot")) + DilKatmani.Metin("derece"));
        }

        d.Metin(DxfKatmanlari.Olcu, x + 1.2, y - 3.2, 2.2, DilKatmani.Metin("baslangicAciSimge") + Sayi(ilkAci, DilKatmani.Metin("bicimKot")) + DilKatmani.Metin("baslangicAciSon"));
        d.Metin(DxfKatmanlari.Yazi, x + 1.2, y - 6, 2.2, DilKatmani.Metin("halkaKenarNotu"));
    }

    /// <summary>
    /// Groups sorted values into clusters and returns each cluster's mean. A value joins the
    /// current cluster when it is within tol of the previous value, not of the first one, so a
    /// cluster can span more than tol. For example, with tol 0.4 the values 0, 0.3 and 0.6 form one
    /// cluster averaging 0.3. Empty input gives an empty list.
    /// </summary>
    private static List<double> Kumele(IEnumerable<double> degerler, double tol)
    {
        List<double> sirali = degerler.OrderBy(e => e).ToList();
        List<double> kumeler = new();
        int n = 0;
        while (n < sirali.Count)
        {
            int son = n;
            while (son + 1 < sirali.Count && sirali[son + 1] - sirali[son] <= tol)
            {
                son++;
            }

            kumeler.Add(sirali.Skip(n).Take(son - n + 1).Average());
            n = son + 1;
        }

        return kumeler;
    }

    /// <summary>
    /// Picks axis labels from the character string stored under "aksHarfleri". Past its length L,
    /// it uses two characters: the one at sira/L - 1, then the one at sira % L. So index L gives
    /// the first character twice, and L + 1 gives the first then the second.
    /// </summary>
    private static string AksHarfi(int sira)
    {
        if (sira >= DilKatmani.Metin("aksHarfleri").Length) return DilKatmani.Metin("aksHarfleri")[sira / DilKatmani.Metin("aksHarfleri").Length - 1] + DilKatmani.Metin("aksHarfleri")[sira % DilKatmani.Metin("aksHarfleri").Length].ToString();
        return DilKatmani.Metin("aksHarfleri")[sira].ToString();
    }

    /// <summary>
    /// Plan box size is the scaled extent of PlanSinirlari plus 90 of margin for axes and
    /// dimensions, with DonatiEn as the minimum on each side. Without piles it returns a DonatiEn
    /// square and skips PlanSinirlari, which needs at least one pile for Min/Max.
    /// </summary>
    internal static (double W, double H) PlanBoyutu(KazikProjeModeli m, int olcek)
    {
        if (m.Kaziklar.Count == 0) return (DonatiEn, DonatiEn);
        (double xMin, double xMax, double yMin, double yMax) = PlanSinirlari(m);
        return (Math.Max(DonatiEn, (xMax - xMin) * OlcekCarpani(olcek) + 90), Math.Max(DonatiEn, (yMax - yMin) * OlcekCarpani(olcek) + 90));
    }

    /// <summary>
    /// Bounding box of pile centres and, when the area has at least three corners, those corners
    /// too, grown on every side by one project pile diameter. Callers check first that there is at
    /// least one pile.
    /// </summary>
    private static (double XMin, double XMax, double YMin, double YMax) PlanSinirlari(KazikProjeModeli m)
    {
        List<double> xler = m.Kaziklar.Select(k => k.X).ToList();
        List<double> yler = m.Kaziklar.Select(k => k.Y).ToList();
        if (m.Alan.Var && m.Alan.Koseler.Count > 2)
        {
            xler.AddRange(from p in m.Alan.Koseler
                         select p.X);
            yler.AddRange(from p in m.Alan.Koseler
                          select p.Y);
        }

        double cap = m.Kazik.CapM;
        return (xler.Min() - cap, xler.Max() + cap, yler.Min() - cap, yler.Max() + cap);
    }

    /// <summary>
    /// Collects what one elevation section needs. It returns null with no piles or with a zero pile
    /// diameter.
    /// </summary>
    private static KesitVerisi? KesitVerisiKur(KazikProjeModeli m, bool ust)
    {
        if (m.Kaziklar.Count == 0) return null;
        KazikTanimi kazik = m.Kazik;
        if (kazik.CapM <= 1e-09) return null;
        double xYayilimi = m.Kaziklar.Max((KazikYeri k) => k.X) - m.Kaziklar.Min((KazikYeri k) => k.X);
        double yYayilimi = m.Kaziklar.Max((KazikYeri k) => k.Y) - m.Kaziklar.Min((KazikYeri k) => k.Y);
        // For ust = true the section runs along X when the X spread is at least the Y spread; for
        // false the choice is reversed. The two sections therefore always take different
        // directions, and a square layout puts X first.
        bool xEkseni = ust ? xYayilimi >= yYayilimi : xYayilimi < yYayilimi;
        // Piles whose position along the section direction is within 35% of the diameter (but at
        // least 5 cm) of a group's anchor collapse into one drawn shaft.
        double tolerans = Math.Max(0.05, kazik.CapM * 0.35);
        List<(double Aks, List<KazikYeri> Kaziklar)> gruplar = new List<(double Aks, List<KazikYeri> Kaziklar)>();
        foreach (KazikYeri item in m.Kaziklar.OrderBy(k => xEkseni ? k.X : k.Y))
        {
            double konum = xEkseni ? item.X : item.Y;
            (double Aks, List<KazikYeri> Kaziklar) grup = gruplar.FirstOrDefault(g => Math.Abs(g.Aks - konum) <= tolerans);
            // FirstOrDefault on a value tuple returns a default tuple whose list is null, which
            // signals that no group matched.
            if (grup.Kaziklar == null)
            {
                gruplar.Add((konum, new List<KazikYeri> { item }));
            }
            else
            {
                // The tuple is a copy, but its list is shared with the entry in gruplar, so this adds
                // to the stored group.
                grup.Kaziklar.Add(item);
            }
        }

        if (gruplar.Count == 0) return null;
        double ustKot = kazik.UstKotM;
        // Ground top comes from the soil profile when one exists; otherwise it is the pile top
        // plus the foundation depth.
        double zeminUst = m.Zemin.Var ? m.Zemin.UstKotM : ustKot + m.TemelDerinligiM;
        // Called ahead of the KazikKotlari reads below, which also happen again during drawing in
        // KesitCiz.
        RadyeKademeHesabi.Uygula(m);
        // Deepest pile tip across all piles, taken from the second value of KazikKotlari.
        double enAltKot = m.Kaziklar.Min((KazikYeri k) => RadyeKademeHesabi.KazikKotlari(k, ustKot, kazik.BoyM).Item2);
        // Drawing bounds: one diameter beyond the outermost groups horizontally, and vertically
        // from 1.2 m under the deepest tip to 1.2 m over the higher of ground top and raft top.
        return new KesitVerisi(xEkseni, gruplar, ustKot, zeminUst, enAltKot,
            gruplar.Min(g => g.Aks) - kazik.CapM,
            gruplar.Max(g => g.Aks) + kazik.CapM,
            enAltKot - 1.2,
            Math.Max(zeminUst, ustKot + m.RadyeKalinlikM) + 1.2);
    }

    /// <summary>
    /// Draws one elevation section into the box and returns false only for a null section.
    /// Positions along the section use X() and levels use Y(), both at the same scale and centred
    /// by Ortala. Soil goes first, then raft, blinding, waterproofing, steps, shafts, level flags
    /// and notes.
    /// </summary>
    private static bool KesitCiz(DxfYazici P, KazikProjeModeli m, (double, double, double, double) kutu, KesitVerisi? veri, double olcek)
    {
        if (veri is null)
        {
            return false;
        }

        KazikTanimi kazik = m.Kazik;
        Ortala(veri.XMin, veri.XMax, veri.YMin, veri.YMax, kutu, olcek, out double x0, out double y0);
        List<(double Aks, List<KazikYeri> Kaziklar)> gruplar = veri.Gruplar;
        double ustKot = veri.UstKotM;
        double zeminUst = veri.ZeminUstKotM;
        double altKot = veri.AltKotM;
        bool xEkseni = veri.XEkseni;
        double xMin = veri.XMin;
        double xMax = veri.XMax;
        double yari = kazik.CapM / 2 * olcek;
        // Paper x ranges of the shafts, sorted left to right. They are passed to the soil drawing
        // and used by the blinding and waterproofing lines to leave gaps where shafts pass.
        List<(double, double)> govdeAraliklari = gruplar.Select(g => (X(g.Aks) - yari, X(g.Aks) + yari)).OrderBy(x => x.Item1).ToList();
        // Blinding thickness in metres, from a centimetre setting with negative values clamped to
        // zero.
        double grobetonM = Math.Max(0, m.Ayarlar.PaftaGrobetonCm) / 100;
        ZeminProfili zemin = m.Zemin;
        // Soil layers are drawn only when a profile exists and has at most 16 layers; otherwise an
        // empty list is passed.
        List<ZeminTabakaCizimi> tabakalar = zemin.Var && zemin.Tabakalar.Count <= 16 ? zemin.Tabakalar.Select((ZeminTabakasi t) => new ZeminTabakaCizimi(t.Ad, t.UstKotM, t.AltKotM, ZeminDeseni(t.Sinif))).ToList() : new List<ZeminTabakaCizimi>();
        DxfPaftaYuzeyi izleyici = new DxfPaftaYuzeyi(P);
        // The soil cross-section goes through the shared OrtakZeminKesiti routine. The blinding
        // band is excluded from it when there is blinding, and it reaches one metre below the
        // section's lower bound.
        OrtakZeminKesiti.Ciz(izleyici, new ZeminKesitiGirdisi
        {
            XSol = X(xMin),
            XSag = X(xMax),
            KotY = Y,
            ZeminUstKot = zeminUst,
            AltKot = altKot - 1,
            Tabakalar = tabakalar,
            GovdeAraliklari = govdeAraliklari,
            HaricKotlar = grobetonM > 1e-09 ? new (double, double)[] { (ustKot - grobetonM, ustKot) } : Array.Empty<(double, double)>(),
            SuKotu = zemin.SuKotuM,
            KotMetni = v => Sayi(v, DilKatmani.Metin("bicimKot"))
        });
        double radye = m.RadyeKalinlikM;
        // The raft rectangle sits on the pile top level and rises by the raft thickness.
        if (radye > 1e-09)
        {
            P.Dikdortgen(DxfKatmanlari.Beton, X(xMin), Y(ustKot), X(xMax), Y(ustKot + radye));
        }

        if (radye > 1e-09 && m.Ayarlar.PaftaBetonTaramasi && DxfYazici.DesenVar(m.Ayarlar.PaftaBetonDeseni))
        {
            P.Tarama(DxfKatmanlari.Tarama, X(xMin), Y(ustKot), X(xMax), Y(ustKot + radye), m.Ayarlar.PaftaBetonDeseni, m.Ayarlar.PaftaTaramaOlcegi, 0);
        }

        // Waterproofing and blinding are drawn only when there is a raft.
        bool suYalitimiVar = radye > 1e-09 && m.Ayarlar.PaftaSuYalitimi;
        bool grobetonVar = radye > 1e-09 && grobetonM > 1e-09;
        // Blinding is a band of the given thickness under the pile top, extended 0.1 m past both
        // section ends. The gravel hatch is drawn only in the gaps between shafts wider than 1
        // unit.
        if (grobetonVar)
        {
            double solX = X(xMin - 0.1);
            double sagX = X(xMax + 0.1);
            double grobetonAltY = Y(ustKot - grobetonM);
            double grobetonUstY = Y(ustKot);
            P.Cizgi(DxfKatmanlari.Grobeton, solX, grobetonAltY, solX, grobetonUstY);
            P.Cizgi(DxfKatmanlari.Grobeton, sagX, grobetonAltY, sagX, grobetonUstY);
            BoslukluCizgi(DxfKatmanlari.Grobeton, grobetonAltY, solX, sagX);
            double bas = solX;
            // A zero-width sentinel at sagX is appended so the last gap, up to the right end, is
            // also processed. bas advances to each shaft's right edge and never moves backwards.
            foreach ((double, double) govde in govdeAraliklari.Append((sagX, sagX)))
            {
                if (govde.Item1 - bas > 1)
                {
                    P.Tarama(DxfKatmanlari.Grobeton, bas, grobetonAltY, Math.Min(govde.Item1, sagX), grobetonUstY, DilKatmani.Metin("cakilDeseni"), 0.3, 0);
                }

                bas = Math.Max(bas, govde.Item2);
            }
        }

        if (suYalitimiVar)
        {
            double yalitimY = Y(ustKot);
            BoslukluCizgi(DxfKatmanlari.SuYalitimi, yalitimY, X(xMin - 0.1), X(xMax + 0.1));
            BoslukluCizgi(DxfKatmanlari.SuYalitimi, yalitimY + 0.5, X(xMin - 0.1), X(xMax + 0.1));
        }

        // Each active raft step is outlined as a recess DususM deep below the pile top, spanning
        // the step corners projected onto the section direction.
        int kademeSira = 0;
        foreach (RadyeKademesi kademe in m.RadyeKademeleri.Where((RadyeKademesi k) => k.Var))
        {
            double kademeMin = kademe.Koseler.Min(p => xEkseni ? p.X : p.Y);
            double kademeMax = kademe.Koseler.Max(p => xEkseni ? p.X : p.Y);
            double kademeAltKot = ustKot - kademe.DususM;
            double kademeKalinligi = radye;
            P.Cizgi(DxfKatmanlari.Beton, X(kademeMin), Y(ustKot), X(kademeMin), Y(kademeAltKot));
            P.Cizgi(DxfKatmanlari.Beton, X(kademeMin), Y(kademeAltKot), X(kademeMax), Y(kademeAltKot));
            P.Cizgi(DxfKatmanlari.Beton, X(kademeMax), Y(kademeAltKot), X(kademeMax), Y(ustKot));
            // Inset for the dashed inner outline. It is capped by the raft thickness and by half
            // the step width less 5 cm, and is zero for steps narrower than 10 cm.
            double icPay = Math.Min(radye, Math.Max(0.0, (kademeMax - kademeMin) / 2 - 0.05));
            double kesikCizgiY = kademeAltKot + kademeKalinligi;
            // The dashed outline is drawn one raft thickness above the step bottom, and only when
            // that level is still below the raft top and the inset is positive.
            if (icPay > 1e-06 && kademeKalinligi > 1e-09 && kesikCizgiY < ustKot + radye - 1e-06)
            {
                P.KesikCizgi(DxfKatmanlari.Beton, X(kademeMin + icPay), Y(kesikCizgiY), X(kademeMax - icPay), Y(kesikCizgiY), 1.5);
                P.KesikCizgi(DxfKatmanlari.Beton, X(kademeMin + icPay), Y(kesikCizgiY), X(kademeMin + icPay), Y(ustKot + radye), 1.5);
                P.KesikCizgi(DxfKatmanlari.Beton, X(kademeMax - icPay), Y(kesikCizgiY), X(kademeMax - icPay), Y(ustKot + radye), 1.5);
            }

            // Step labels alternate between two rows 2.6 units apart so neighbouring steps do not
            // overwrite each other.
            P.Metin(DxfKatmanlari.Yazi, X(kademeMin), Y(kademeAltKot) - 3 - kademeSira++ % 2 * 2.6, 1.8, RadyeKademeHesabi.Etiket(kademe, radye) + DilKatmani.Metin("kademeKotOn") + Sayi(kademeAltKot, DilKatmani.Metin("bicimKot")) + DilKatmani.Metin("kademeKotSon"));
        }

        int grupSira = 0;
        foreach ((double aks, List<KazikYeri> kaziklar) in gruplar)
        {
            // Within one shaft group, piles are split by their (top, tip) level pair rounded to
            // the millimetre and ordered from the highest top down. Each distinct pair draws its
            // own overlapping shaft rectangle and tip label.
            List<IGrouping<(double, double), (KazikYeri Kazik, (double, double) Kotlar)>> kotGruplari = kaziklar
                .Select(k => (Kazik: k, Kotlar: RadyeKademeHesabi.KazikKotlari(k, ustKot, kazik.BoyM)))
                .GroupBy(x => (Math.Round(x.Kotlar.Item1, 3), Math.Round(x.Kotlar.Item2, 3)))
                .OrderByDescending(g => g.Key.Item1)
                .ToList();
            int etiketSira = 0;
            foreach (IGrouping<(double, double), (KazikYeri Kazik, (double, double) Kotlar)> kotGrubu in kotGruplari)
            {
                (double top, double bottom) = kotGrubu.Key;
                P.Dikdortgen(DxfKatmanlari.Beton, X(aks) - yari, Y(bottom), X(aks) + yari, Y(top));
                GovdeDonatisiCiz(P, m, X(aks), yari, Y(bottom), Y(top), olcek);
                if (m.Ayarlar.PaftaBetonTaramasi && DxfYazici.DesenVar(m.Ayarlar.PaftaBetonDeseni))
                {
                    P.Tarama(DxfKatmanlari.Tarama, X(aks) - yari, Y(bottom), X(aks) + yari, Y(top), m.Ayarlar.PaftaBetonDeseni, m.Ayarlar.PaftaTaramaOlcegi, 0);
                }

                // Tip level labels of the same group stack downward 2.6 units apart.
                P.MetinOrta(DxfKatmanlari.Yazi, X(aks), Y(bottom) - 3 - etiketSira++ * 2.6, 2, Sayi(bottom, DilKatmani.Metin("bicimKot")) + DilKatmani.Metin("metre"));
                // A top level label, with the pile names it applies to, is added only for shafts
                // whose top is below the common pile top level.
                if (top < ustKot - 1e-06)
                {
                    P.MetinOrta(DxfKatmanlari.Yazi, X(aks), Y(top) - 2.6, 1.8, DilKatmani.Metin("ustKotOn") + Sayi(top, DilKatmani.Metin("bicimKot")) + DilKatmani.Metin("kazikListesiOn") + string.Join(DilKatmani.Metin("listeAyraci"), kotGrubu.OrderBy(x => x.Kazik.No).Select(x => KazikAdi.Ad(x.Kazik.No))));
                }
            }

            string kazikAdlari = string.Join(DilKatmani.Metin("listeAyraci"), kaziklar.OrderBy((KazikYeri k) => k.No).Select((KazikYeri k) => KazikAdi.Ad(k.No)));
            // Pile name lists sit just above the pile top level, with every other group raised 3
            // units to reduce overlap between neighbours.
            double y = Y(ustKot) + 2 + grupSira++ % 2 * 3.0;
            P.MetinOrta(DxfKatmanlari.Yazi, X(aks), y, 2.2, kazikAdlari);
        }

        // Level flags go at the pile top, the lower bound of the section, and the raft top when
        // there is a raft.
        KotIsareti(Y(ustKot), ustKot, DilKatmani.Metin("kazikUstKotu"));
        KotIsareti(Y(altKot), altKot, DilKatmani.Metin("kazikAltKotu"));
        if (radye > 1e-09)
        {
            KotIsareti(Y(ustKot + radye), ustKot + radye, DilKatmani.Metin("radyeUstKotu"));
        }

        // Notes are aligned in a column 3 units right of the section's right bound. Each is placed
        // at the height of the element it describes.
        double notX = X(xMax) + 3;
        if (radye > 1e-09)
        {
            NotYaz(Y(ustKot + radye / 2), DilKatmani.Metin("radyeNotuOn") + m.RadyeBetonSinifi + DilKatmani.Metin("radyeKalinlikOn") + Sayi(radye, DilKatmani.Metin("bicimKot")) + DilKatmani.Metin("metre"));
        }

        if (suYalitimiVar)
        {
            NotYaz(Y(ustKot) + 0.8, OrtakDil.Metin(DilKatmani.Metin("suYalitimiNotu")));
        }

        if (grobetonVar)
        {
            NotYaz(Y(ustKot - grobetonM / 2), OrtakDil.K(DilKatmani.Metin("grobetonNotu"), Sayi(grobetonM * 100, DilKatmani.Metin("bicimCm")), Sayi(ustKot - grobetonM, DilKatmani.Metin("bicimKot"))));
        }

        double notY = Y((ustKot + altKot) / 2);
        string kazikNotu = OrtakDil.K(DilKatmani.Metin("kazikNotu"), Sayi(kazik.CapM * 100, DilKatmani.Metin("bicimTam")), kazik.BetonSinifi);
        // The reinforcement part of the pile note is appended only when the pile has
        // reinforcement.
        string donatiNotu = !kazik.Donati.Var
            ? DilKatmani.Metin("bosMetin")
            : DilKatmani.Metin("ayrac") + kazik.Donati.CubukAdedi + DilKatmani.Metin("donatiAdetAyrac") + Sayi(kazik.Donati.CubukCapiMm, DilKatmani.Metin("bicimTam")) + DilKatmani.Metin("fretOn") + Sayi(kazik.Donati.FretCapiMm, DilKatmani.Metin("bicimTam")) + DilKatmani.Metin("fretAralikOn") + Sayi(kazik.Donati.FretAraligiCm, DilKatmani.Metin("bicimCm"));
        NotYaz(notY, kazikNotu + donatiNotu);
        P.Metin(DxfKatmanlari.Yazi, X(xMin), Y(altKot) - 7, 2.4, (xEkseni ? DilKatmani.Metin("kesitXAdi") : DilKatmani.Metin("kesitYAdi")) + DilKatmani.Metin("kesitNotuOn") + gruplar.Count + DilKatmani.Metin("kesitNotuAyrac") + m.Kaziklar.Count + DilKatmani.Metin("kesitCapOn") + Sayi(kazik.CapM * 100, DilKatmani.Metin("bicimTam")) + DilKatmani.Metin("cmSonEki"));
        return true;

        // Maps a position along the section direction to paper x.
        double X(double deger) => x0 + deger * olcek;

        // Maps a level in metres to paper y, so higher levels appear higher on the sheet.
        double Y(double kot) => y0 + kot * olcek;

        // Draws a horizontal line from x1 to x2 broken wherever a shaft crosses it. It walks the
        // sorted shaft ranges with a cursor and a sentinel at x2, and skips pieces 0.3 units or
        // shorter.
        void BoslukluCizgi(string katman, double cizgiY, double x1, double x2)
        {
            double bas = x1;
            foreach ((double, double) govde in govdeAraliklari.Append((x2, x2)))
            {
                if (govde.Item1 - bas > 0.3)
                {
                    P.Cizgi(katman, bas, cizgiY, Math.Min(govde.Item1, x2), cizgiY);
                }

                bas = Math.Max(bas, govde.Item2);
            }
        }

        // Level flags are placed 36 units left of the section's left bound; the last argument
        // passes that bound to KotBayragi.Ciz.
        void KotIsareti(double isaretY, double kot, string anahtar)
        {
            double isaretX = X(xMin) - 36;
            KotBayragi.Ciz(izleyici, DxfKatmanlari.Kot, isaretX, isaretY, OrtakDil.Metin(anahtar) + DilKatmani.Metin("ekAyrac") + KotBayragi.Yaz(kot, false), 2, 2, X(xMin));
        }

        // Writes a note with a short leader tick centred on notX, with the text starting 4 units
        // to its right.
        void NotYaz(double yaziY, string metin)
        {
            P.Cizgi(DxfKatmanlari.Olcu, notX - 3, yaziY, notX + 3, yaziY);
            P.Metin(DxfKatmanlari.Yazi, notX + 4, yaziY - 0.8, 2, metin);
        }
    }

    /// <summary>
    /// Draws the schematic cage inside a shaft: two vertical bars at cover depth and horizontal
    /// ticks at the spiral pitch. It does nothing when there is no reinforcement, when the shaft is
    /// shorter than 2 units on paper, or when the inner half-width is under 0.4 units.
    /// </summary>
    private static void GovdeDonatisiCiz(DxfYazici P, KazikProjeModeli m, double x, double yari, double altY, double ustY, double olcek)
    {
        KazikDonatisi donati = m.Kazik.Donati;
        if (!donati.Var || ustY - altY < 2)
        {
            return;
        }

        double paspayi = donati.PaspayiCm / 100 * olcek;
        double icYari = yari - paspayi;
        if (icYari < 0.4)
        {
            return;
        }

        // The bars start one cover above the shaft bottom and stop half a cover below its top.
        P.Cizgi(DxfKatmanlari.Donati, x - icYari, altY + paspayi, x - icYari, ustY - paspayi / 2);
        P.Cizgi(DxfKatmanlari.Donati, x + icYari, altY + paspayi, x + icYari, ustY - paspayi / 2);
        // The pitch is at least 2.5 drawing units, so dense spirals at small scales stay legible.
        // For example, a 10 cm pitch at a factor of 10 per metre would be 1 unit and is drawn as
        // 2.5.
        double aralik = Math.Max(donati.FretAraligiCm / 100 * olcek, 2.5);
        double y = altY + paspayi + aralik;
        while (y < ustY - paspayi)
        {
            P.Cizgi(DxfKatmanlari.Spiral, x - icYari, y, x + icYari, y);
            y += aralik;
        }
    }

    /// <summary>
    /// Works out how the longitudinal bars are spliced and which depth windows the elevation shows.
    /// Depths are measured down from the pile top, and negative depths are inside the raft. The
    /// plan tuple is used with Item1 as the piece count and Item3 as the lap length in metres.
    /// </summary>
    private static (KesitPencereleri Pencereler, List<(double, double)> Bindirmeler, (int, int, double, double) Plan) BoyunaPlan(KazikProjeModeli m, double ustY, double olcek, KancaAcilimSonucu? kanca)
    {
        KazikTanimi kazik = m.Kazik;
        KazikDonatisi donati = kazik.Donati;
        // A zero or negative pile length is treated as 0.1 m.
        double kazikBoyu = Math.Max(0.1, kazik.BoyM);
        double ustRadye = m.RadyeKalinlikM > 1e-09 ? m.RadyeKalinlikM : 0;
        double capKati = KazikMetraji.BoyunaBindirmeCapKati(m.Ayarlar, kazik).Item1;
        (int, int, double, double) plan = KazikDonatiHesabi.BoyunaBindirmePlani(AnkrajGeometrisi(m, kanca).NetBoyM(kazikBoyu), donati.CubukCapiMm, m.Ayarlar.StokCubukBoyuM, capKati);
        // Pieces are spaced at the stock length, or at the lap plus one metre if that is longer.
        // For example, 12 m stock with a 1 m lap gives 12 m.
        double parcaAraligi = Math.Max(plan.Item3 + 1, m.Ayarlar.StokCubukBoyuM);

        List<(double, double)> bindirmeler = new List<(double, double)>();
        for (int parca = 1; parca < plan.Item1; parca++)
        {
            // Bars are laid from the toe upward, each piece spanning parcaAraligi and overlapping the next
            // by the lap. Example: pile 20 m, stock 12 m, lap 1 m gives a lap from depth 8 to 9.
            double bindirmeBas = kazikBoyu - parca * parcaAraligi + (parca - 1) * plan.Item3;
            // Laps whose start would fall at or above the pile top are left out, and lap ends are
            // clipped to the pile length.
            if (bindirmeBas > 0)
            {
                double bindirmeSon = bindirmeBas + plan.Item3;
                bindirmeler.Add((bindirmeBas, Math.Min(kazikBoyu, bindirmeSon)));
            }
        }

        List<(double, double)> pencereler = new List<(double, double)>();
        // Piles of 4 m or less are shown whole, from the raft top down to the toe. Longer piles
        // show three windows: the raft and the top metre, the shallowest lap with 10 cm either
        // side, and the bottom 0.6 m. KesitPencereleri merges windows that touch or nearly touch.
        if (kazikBoyu <= 4)
        {
            pencereler.Add((-ustRadye, kazikBoyu));
        }
        else
        {
            pencereler.Add((-ustRadye, Math.Min(kazikBoyu, 1)));
            if (bindirmeler.Count > 0)
            {
                var (ilkBas, ilkSon) = bindirmeler.OrderBy(((double, double) p) => p.Item1).First();
                pencereler.Add((Math.Max(0, ilkBas - 0.1), Math.Min(kazikBoyu, ilkSon + 0.1)));
            }

            pencereler.Add((Math.Max(0, kazikBoyu - 0.6), kazikBoyu));
        }

        return (new KesitPencereleri(pencereler, ustY, olcek), bindirmeler, plan);
    }

    /// <summary>
    /// The hook geometry from the caller is used only when it was computed and carries geometry;
    /// otherwise it is built from the model.
    /// </summary>
    private static RadyeAnkrajGeometrisi AnkrajGeometrisi(KazikProjeModeli m, KancaAcilimSonucu? kanca)
    {
        if (kanca == null || !kanca.Hesaplandi || kanca.Geometri == null)
        {
            return RadyeAnkrajGeometrisi.Kur(m);
        }

        return kanca.Geometri;
    }

    /// <summary>
    /// Measures the elevation box. Without reinforcement or pile length it returns the minimum
    /// size. The 58 and 22 here match the axis offset and top offset that AcilimCiz uses.
    /// BoyunaPlan runs with ustY 0 because only the window height is needed.
    /// </summary>
    private static (double w, double h) AcilimBoyutu(KazikProjeModeli m, KancaAcilimSonucu? h, int olcek)
    {
        KazikTanimi d = m.Kazik;
        if (!d.Donati.Var || d.BoyM <= 1e-09)
        {
            return (DetayEn, DonatiEn);
        }

        KesitPencereleri pencereler = BoyunaPlan(m, 0, OlcekCarpani(olcek), h).Pencereler;
        double w = 58 + d.CapM * OlcekCarpani(olcek) + 98;
        double h2 = 22 + pencereler.Yukseklik + 50;
        return (Math.Max(DetayEn, w), Math.Max(DonatiEn, h2));
    }

    private static void AcilimCiz(DxfYazici P, KazikProjeModeli m, KancaAcilimSonucu? kanca, MetrajSonucu? metraj, (double, double, double, double) kutu, int olcek)
    {
        KazikTanimi kazik = m.Kazik;
        KazikDonatisi donati = kazik.Donati;
        // Without reinforcement or pile length, the box gets only a message.
        if (!donati.Var || kazik.BoyM <= 1e-09)
        {
            P.Metin(DxfKatmanlari.Yazi, kutu.Item1 + 5, (kutu.Item2 + kutu.Item4) / 2, 3, DilKatmani.Metin("donatiYokDetay"));
            return;
        }

        double olcekCarpani = OlcekCarpani(olcek);
        double cmCarpani = olcekCarpani / 100;
        RadyeAnkrajGeometrisi ankraj = AnkrajGeometrisi(m, kanca);
        double kirilmaCm = ankraj.KirilmaDerinligiCm;
        double radye = m.RadyeKalinlikM;
        bool timsahPabuclu = ankraj.Kanca;
        double kuyrukCm = ankraj.KuyrukCm;
        double yayCm = ankraj.YayCm;
        double duzCm = ankraj.RadyeIciDuzCm;
        // The pile axis sits 58 units right of the box edge and the raft top 22 units below its
        // top edge, the same offsets AcilimBoyutu allowed for.
        double eksenX = kutu.Item1 + 58;
        double radyeUstY = kutu.Item4 - 22;
        (KesitPencereleri pencereler, List<(double, double)> bindirmeler, (int, int, double, double) plan) = BoyunaPlan(m, radyeUstY, olcekCarpani, kanca);
        double kazikBoyu = kazik.BoyM;
        double yari = kazik.CapM / 2 * olcekCarpani;
        KafesDuzeni kafes = KafesDuzeni.Kur(m, null);
        // Window depth -raft thickness maps to radyeUstY, so depth 0 falls one raft thickness lower, at
        // the pile top.
        double kazikUstY = pencereler.Y(0);
        // The raft is drawn 8 units wider than the pile on each side, from the pile top up to the
        // raft top.
        if (radye > 1e-09)
        {
            P.Dikdortgen(DxfKatmanlari.Beton, eksenX - yari - 8, kazikUstY, eksenX + yari + 8, radyeUstY);
            if (m.Ayarlar.PaftaBetonTaramasi && DxfYazici.DesenVar(m.Ayarlar.PaftaBetonDeseni))
            {
                P.Tarama(DxfKatmanlari.Tarama, eksenX - yari - 8, kazikUstY, eksenX + yari + 8, radyeUstY, m.Ayarlar.PaftaBetonDeseni, m.Ayarlar.PaftaTaramaOlcegi, 0);
            }
        }

        // The raft top bar line sits one cover plus half a top bar diameter below the raft top;
        // mm/20 is half the diameter in cm. For example, 5 cm cover and a 16 mm bar give 5.8 cm.
        double radyeDonatiY = radyeUstY - (m.Ayarlar.RadyePaspayiCm + m.Ayarlar.RadyeUstDonatiCapiMm / 20) * cmCarpani;
        P.Cizgi(DxfKatmanlari.Donati, eksenX - yari - 8, radyeDonatiY, eksenX + yari + 8, radyeDonatiY);
        P.Metin(DxfKatmanlari.Yazi, eksenX + yari + 10, radyeDonatiY - 1, 2, DilKatmani.Metin("radyeUstDonatiOn") + Sayi(m.Ayarlar.RadyeUstDonatiCapiMm, DilKatmani.Metin("bicimTam")));
        // Kink line kirilmaCm below the raft top; the hook is drawn at this level.
        double kirilmaY = radyeUstY - kirilmaCm * cmCarpani;
        P.KesikCizgi(DxfKatmanlari.Olcu, eksenX - yari - 12, kirilmaY, eksenX + yari + 12, kirilmaY, 1.5);
        // Shaft sides are drawn per window, starting no higher than the pile top, so the raft part
        // of the first window has no shaft lines.
        foreach (var (top, bottom) in pencereler.Liste)
        {
            double ustY = pencereler.Y(Math.Max(0, top));
            double altY = pencereler.Y(bottom);
            if (!(bottom <= 0))
            {
                P.Cizgi(DxfKatmanlari.Beton, eksenX - yari, altY, eksenX - yari, ustY);
                P.Cizgi(DxfKatmanlari.Beton, eksenX + yari, altY, eksenX + yari, ustY);
            }
        }

        P.Cizgi(DxfKatmanlari.Beton, eksenX - yari, pencereler.Y(kazikBoyu), eksenX + yari, pencereler.Y(kazikBoyu));
        // Break symbols are drawn at both ends of every gap between windows: a straight line with
        // a small zigzag across the shaft.
        foreach (var (oncekiAltY, sonrakiUstY) in pencereler.Kiriklar())
        {
            foreach (double y in new[] { oncekiAltY, sonrakiUstY })
            {
                P.Poligon(DxfKatmanlari.Olcu, new List<(double, double)>
                {
                    (eksenX - yari - 4, y),
                    (eksenX - yari / 3, y),
                    (eksenX - yari / 6, y + 1.6),
                    (eksenX + yari / 6, y - 1.6),
                    (eksenX + yari / 3, y),
                    (eksenX + yari + 4, y)
                }, false);
            }
        }

        double paspayiM = donati.PaspayiCm / 100;
        // Bar centre line offset from the axis: the shaft half-width less cover, spiral diameter
        // and half a bar diameter, all scaled.
        double cubukYariCapi = yari - (paspayiM + donati.FretCapiMm / 1000 + donati.CubukCapiMm / 2000) * olcekCarpani;
        // Sideways shift for lapped pieces: 1.6 bar diameters on paper, but at least 0.8 units.
        double bindirmeKaymasi = Math.Max(0.8, donati.CubukCapiMm / 1000 * olcekCarpani * 1.6);
        // Top end of the uppermost bars as a depth: negative inside the raft, kirilmaCm below raft
        // top.
        double ustUcDerinlik = -radye + kirilmaCm / 100;
        double parcaBoyu = Math.Max(plan.Item3 + 1, m.Ayarlar.StokCubukBoyuM);
        List<(double, double)> parcalar = new List<(double, double)>();
        // Pieces start at the toe less cover. Each next piece starts one lap length above the
        // previous start, and the last piece runs up to ustUcDerinlik inside the raft.
        double parcaBasi = kazikBoyu - paspayiM;
        for (int parca = 0; parca < plan.Item1; parca++)
        {
            // Every piece but the last spans one piece length upward. The last runs up to
            // ustUcDerinlik whatever its length. For example, a 20 m pile with 5 cm cover, 12 m
            // pieces and a 1 m lap gives (7.95, 19.95), then a second piece from ustUcDerinlik to
            // 8.95.
            double parcaSonu = parca == plan.Item1 - 1 ? ustUcDerinlik : parcaBasi - parcaBoyu;
            // Stored as (upper depth, lower depth), the same order as the windows.
            parcalar.Add((parcaSonu, parcaBasi));
            parcaBasi = parcaSonu + plan.Item3;
        }

        foreach (double taraf in new double[2] { -1, 1 })
        {
            for (int j = 0; j < parcalar.Count; j++)
            {
                (double parcaUst, double parcaAlt) = parcalar[j];
                // Alternate pieces are pulled inward by bindirmeKaymasi so lapped bars sit side by side.
                // taraf mirrors the pattern to both faces.
                double cubukX = eksenX + taraf * (cubukYariCapi - j % 2 * bindirmeKaymasi);
                // Each piece is clipped against every window, and only the visible overlaps are
                // drawn.
                foreach (var (pencereUst, pencereAlt) in pencereler.Liste)
                {
                    double gorunurUst = Math.Max(parcaUst, pencereUst);
                    double gorunurAlt = Math.Min(parcaAlt, pencereAlt);
                    if (gorunurAlt > gorunurUst)
                    {
                        P.Cizgi(DxfKatmanlari.Donati, cubukX, pencereler.Y(gorunurUst), cubukX, pencereler.Y(gorunurAlt));
                    }
                }

                // A short end tick marks the lower end of every piece, and the upper end of every
                // piece except the last, which continues into the hook.
                if (pencereler.Gorunur(parcaAlt))
                {
                    P.Cizgi(DxfKatmanlari.Donati, cubukX - 0.8, pencereler.Y(parcaAlt), cubukX + 0.8, pencereler.Y(parcaAlt));
                }

                if (j < parcalar.Count - 1 && pencereler.Gorunur(parcaUst))
                {
                    P.Cizgi(DxfKatmanlari.Donati, cubukX - 0.8, pencereler.Y(parcaUst), cubukX + 0.8, pencereler.Y(parcaUst));
                }
            }
        }

        // The hook is drawn from the left bar at the kink level. Its tail runs horizontally toward
        // the axis, with a small corner mark 1.2 to 2.4 units in size. A bend of 179 degrees or
        // more is labelled as a 180-degree hook.
        double kancaX = eksenX - cubukYariCapi;
        if (timsahPabuclu)
        {
            P.Cizgi(DxfKatmanlari.Kanca, kancaX, kirilmaY, kancaX + kuyrukCm * cmCarpani, kirilmaY);
            double dis = Math.Min(2.4, Math.Max(1.2, kuyrukCm * cmCarpani * 0.12));
            P.Cizgi(DxfKatmanlari.Kanca, kancaX, kirilmaY - dis, kancaX + dis, kirilmaY - dis);
            P.Cizgi(DxfKatmanlari.Kanca, kancaX + dis, kirilmaY - dis, kancaX + dis, kirilmaY);
            P.Metin(DxfKatmanlari.Yazi, kancaX + dis + 1, kirilmaY - dis - 3, 2, ankraj.BukumAcisiDerece >= 179 ? DilKatmani.Metin("kanca180Notu") : DilKatmani.Metin("kanca90Notu"));
            // With the 360 option, a mirrored tail is also drawn from the right bar.
            if (m.Ayarlar.KancaYonu360)
            {
                P.Cizgi(DxfKatmanlari.Kanca, eksenX + cubukYariCapi, kirilmaY, eksenX + cubukYariCapi - kuyrukCm * cmCarpani, kirilmaY);
            }
        }

        // Each spiral zone is drawn as a zigzag: one diagonal per pitch, alternating sides. A
        // diagonal is drawn only when both its ends are inside a window, and the pitch is at least
        // 2 cm.
        foreach (KazikDonatiHesabi.SpiralBolgesi bolge in kafes.Bolgeler)
        {
            double adim = Math.Max(0.02, bolge.AdimCm / 100);
            bool soldan = true;
            double derinlik = bolge.UstM;
            while (derinlik < bolge.AltM - 1e-09)
            {
                double sonraki = Math.Min(bolge.AltM, derinlik + adim);
                if (pencereler.Gorunur(derinlik) && pencereler.Gorunur(sonraki))
                {
                    P.Cizgi(DxfKatmanlari.Spiral, eksenX + (soldan ? -cubukYariCapi : cubukYariCapi), pencereler.Y(derinlik), eksenX + (soldan ? cubukYariCapi : -cubukYariCapi), pencereler.Y(sonraki));
                }

                soldan = !soldan;
                derinlik += adim;
            }
        }

        // Rings are drawn at their visible depths, inset on both sides by the lap shift.
        foreach (double ringDerinligi in kafes.RingDerinlikleriM.Where(pencereler.Gorunur))
        {
            P.Cizgi(DxfKatmanlari.Ring, eksenX - cubukYariCapi + bindirmeKaymasi, pencereler.Y(ringDerinligi), eksenX + cubukYariCapi - bindirmeKaymasi, pencereler.Y(ringDerinligi));
            P.Metin(DxfKatmanlari.Yazi, eksenX + yari + 1.5, pencereler.Y(ringDerinligi) - 1, 2, DilKatmani.Metin("ringEtiketi"));
        }

        P.Metin(DxfKatmanlari.Yazi, eksenX - yari - 30, radyeUstY + 4, 2.4, OrtakDil.Metin(DilKatmani.Metin("radyeUstKotu")) + DilKatmani.Metin("ekAyrac") + KotBayragi.Yaz(kazik.UstKotM + radye, false));
        P.OlcuHizali(DxfKatmanlari.Olcu, eksenX - yari - 14, radyeUstY, eksenX - yari - 14, kirilmaY, 0, Sayi(kirilmaCm, DilKatmani.Metin("bicimCm")) + DilKatmani.Metin("cmSonEki"), 2.2);
        // A lap is dimensioned only when both its ends are inside a window.
        foreach ((double bindirmeBas, double bindirmeSon) in bindirmeler.Where(b => pencereler.Gorunur(b.Item1) && pencereler.Gorunur(b.Item2)))
        {
            P.OlcuHizali(DxfKatmanlari.Olcu, eksenX - yari - 6, pencereler.Y(bindirmeSon), eksenX - yari - 6, pencereler.Y(bindirmeBas), 0, DilKatmani.Metin("bindirmeOn") + CmMetni(plan.Item3), 2);
        }

        // The first ring's depth is dimensioned up to the pile top when it is visible.
        if (kafes.RingAdedi > 0 && pencereler.Gorunur(kafes.RingDerinlikleriM[0]))
        {
            P.OlcuHizali(DxfKatmanlari.Olcu, eksenX - yari - 24, pencereler.Y(kafes.RingDerinlikleriM[0]), eksenX - yari - 24, pencereler.Y(0), 0, DilKatmani.Metin("ringBaslangicOn") + CmMetni(kafes.RingDerinlikleriM[0]), 2);
        }

        // Each spiral zone gets a bracket 7 units right of the shaft, with its name, length,
        // spiral diameter and pitch written beside it.
        foreach (KazikDonatiHesabi.SpiralBolgesi bolge in kafes.Bolgeler)
        {
            double bolgeUst = pencereler.Y(bolge.UstM);
            double bolgeAlt = pencereler.Y(bolge.AltM);
            P.Cizgi(DxfKatmanlari.Olcu, eksenX + yari + 7, bolgeAlt, eksenX + yari + 7, bolgeUst);
            P.Cizgi(DxfKatmanlari.Olcu, eksenX + yari + 5.5, bolgeUst, eksenX + yari + 8.5, bolgeUst);
            P.Cizgi(DxfKatmanlari.Olcu, eksenX + yari + 5.5, bolgeAlt, eksenX + yari + 8.5, bolgeAlt);
            P.Metin(DxfKatmanlari.Yazi, eksenX + yari + 10, (bolgeUst + bolgeAlt) / 2 - 1, 2, OrtakDil.Metin(bolge.Ad) + DilKatmani.Metin("bolumAyrac") + CmMetni(bolge.BoyM) + DilKatmani.Metin("spiralOn") + Sayi(donati.FretCapiMm, DilKatmani.Metin("bicimTam")) + DilKatmani.Metin("fretAralikOn") + Sayi(bolge.AdimCm, DilKatmani.Metin("bicimCm")));
        }

        // The overall length dimension spans from the toe to the pile top through the broken
        // windows, so its label, not its drawn length, shows the true pile length.
        P.OlcuHizali(DxfKatmanlari.Olcu, kutu.Item3 - 6, pencereler.Y(kazikBoyu), kutu.Item3 - 6, pencereler.Y(0), 0, DilKatmani.Metin("kazikBoyuOn") + Sayi(kazik.BoyM, DilKatmani.Metin("bicimKot")) + DilKatmani.Metin("metre"), 2.4);
        if (kafes.RingVar)
        {
            P.Metin(DxfKatmanlari.Yazi, eksenX + yari + 10, pencereler.Y(kazikBoyu) - 4, 2, OrtakDil.K(DilKatmani.Metin("ringNotu"), Sayi(kafes.RingCapMm, DilKatmani.Metin("bicimTam")), CmMetni(kafes.RingAraligiM), kafes.RingAdedi));
        }

        // The longitudinal note adds a lap count and lap length when the plan reports laps (Item2
        // above zero), and a single-piece note otherwise.
        P.Metin(DxfKatmanlari.Yazi, eksenX + yari + 10, pencereler.Y(kazikBoyu) - 7.5, 2, OrtakDil.K(DilKatmani.Metin("boyunaNotu"), donati.CubukAdedi, Sayi(donati.CubukCapiMm, DilKatmani.Metin("bicimTam")), plan.Item1)
            + (plan.Item2 > 0
                ? OrtakDil.K(DilKatmani.Metin("bindirmeNotu"), plan.Item2, CmMetni(plan.Item3)) + DilKatmani.Metin("parantezAc") + OrtakDil.Metin(KazikMetraji.BindirmeEtiketi(m.Ayarlar, kazik)) + DilKatmani.Metin("parantezKapa")
                : OrtakDil.K(DilKatmani.Metin("tekParcaNotu"))));
        double semaY = kutu.Item2 + 30;
        double semaX = kutu.Item1 + 12;
        // The developed bar schematic is scaled so that the straight, arc and tail lengths in cm
        // fit within the box width less 30, and it is never enlarged. For example, a 176-wide box
        // and 300 cm in total give 146/300, about 0.49. The Math.Max guards against a zero total.
        double semaOlcek = Math.Min(1, (kutu.Item3 - kutu.Item1 - 30) / Math.Max(1, duzCm + yayCm + kuyrukCm));
        double duzUzunluk = duzCm * semaOlcek;
        double yayUzunluk = yayCm * semaOlcek;
        double kuyrukUzunluk = kuyrukCm * semaOlcek;
        P.Cizgi(DxfKatmanlari.Donati, semaX, semaY, semaX + duzUzunluk, semaY);
        P.Cizgi(DxfKatmanlari.Kanca, semaX + duzUzunluk, semaY, semaX + duzUzunluk + yayUzunluk, semaY);
        P.Cizgi(DxfKatmanlari.Kanca, semaX + duzUzunluk + yayUzunluk, semaY, semaX + duzUzunluk + yayUzunluk + kuyrukUzunluk, semaY);
        P.Cizgi(DxfKatmanlari.Olcu, semaX + duzUzunluk, semaY - 2, semaX + duzUzunluk, semaY + 2);
        P.Cizgi(DxfKatmanlari.Olcu, semaX + duzUzunluk + yayUzunluk, semaY - 2, semaX + duzUzunluk + yayUzunluk, semaY + 2);
        P.Olcu(DxfKatmanlari.Olcu, semaX, semaX + duzUzunluk + yayUzunluk + kuyrukUzunluk, semaY - 8, 2.5, OrtakDil.K(DilKatmani.Metin("acilimToplam"), Sayi(duzCm + yayCm + kuyrukCm, DilKatmani.Metin("bicimCm"))), 2.4);
        P.Metin(DxfKatmanlari.Yazi, semaX, semaY + 5, 2.2, DilKatmani.Metin("acilimRadyeIciOn") + Sayi(duzCm, DilKatmani.Metin("bicimCm")) + DilKatmani.Metin("acilimYayOn") + Sayi(yayCm, DilKatmani.Metin("bicimCm")) + DilKatmani.Metin("acilimAyrac") + DilKatmani.Metin("acilimKuyrukOn") + Sayi(kuyrukCm, DilKatmani.Metin("bicimCm")) + DilKatmani.Metin("acilimCapOn") + Sayi(donati.CubukCapiMm, DilKatmani.Metin("bicimTam")));
        P.Metin(DxfKatmanlari.Yazi, semaX, semaY - 14, 2.2, OrtakDil.K(DilKatmani.Metin("kirilmaNotu"), Sayi(kirilmaCm, DilKatmani.Metin("bicimCm")), Sayi(ankraj.MevcutDuzBoyM, DilKatmani.Metin("bicimOran"))));
        P.Metin(DxfKatmanlari.Yazi, semaX, semaY - 18, 2.2, m.Ayarlar.KancaYonu360 ? DilKatmani.Metin("kancaYonu360") : DilKatmani.Metin("kancaTekYon"));
        if (!timsahPabuclu)
        {
            P.Metin(DxfKatmanlari.Yazi, semaX, semaY - 22, 2.2, OrtakDil.Metin(DilKatmani.Metin("kancasizNot")));
        }

        // Lap positions are listed only when there is more than one. The shallowest is skipped
        // from the list.
        if (bindirmeler.Count > 1)
        {
            P.Metin(DxfKatmanlari.Yazi, semaX, semaY - 26, 2, DilKatmani.Metin("bindirmeListesiOn") + string.Join(DilKatmani.Metin("listeAyraci"), bindirmeler.OrderBy(b => b.Item1).Skip(1).Select(b => CmMetni(b.Item1) + DilKatmani.Metin("araligi") + CmMetni(b.Item2))) + DilKatmani.Metin("bindirmeListesiSon"));
        }
    }

    /// <summary>
    /// Fills the lower-left box: the cross-section with bars and hooks, the developed spiral, ring
    /// and Z parts, the hook detail with anchorage notes, the bar shape list and the punching
    /// result. Without reinforcement or pile diameter it writes only a message.
    /// </summary>
    private static void EnKesitCiz(DxfYazici P, KazikProjeModeli m, KancaAcilimSonucu? kanca, BirlesimSonucu? birlesim, MetrajSonucu? metraj, (double, double, double, double) kutu, int olcek)
    {
        KazikTanimi kazik = m.Kazik;
        KazikDonatisi donati = kazik.Donati;
        if (!donati.Var || kazik.CapM <= 1e-09)
        {
            P.Metin(DxfKatmanlari.Yazi, kutu.Item1 + 6, (kutu.Item2 + kutu.Item4) / 2, 5, DilKatmani.Metin("donatiYokKesit"));
            return;
        }

        double olcekCarpani = OlcekCarpani(olcek);
        double cmCarpani = olcekCarpani / 100;
        double yari = kazik.CapM / 2 * olcekCarpani;
        // The section centre is placed so that at least 30 units of space is kept left of it for
        // text, and so that its top clears the box by 24.
        double mx = kutu.Item1 + 14 + Math.Max(yari, 30);
        double my = kutu.Item4 - 24 - yari;
        KafesDuzeni kafes = KafesDuzeni.Kur(m, null);
        if (m.Ayarlar.PaftaBetonTaramasi && DxfYazici.DesenVar(m.Ayarlar.PaftaBetonDeseni))
        {
            P.TaramaDaire(DxfKatmanlari.Tarama, mx, my, yari, m.Ayarlar.PaftaBetonDeseni, m.Ayarlar.PaftaTaramaOlcegi, 0);
        }

        P.Daire(DxfKatmanlari.Beton, mx, my, yari);
        double paspayiYari = yari - donati.PaspayiCm / 100 * olcekCarpani;
        P.Daire(DxfKatmanlari.Olcu, mx, my, Math.Max(1, paspayiYari));
        // The bar circle radius comes from DaireKesitPM in centimetres and is converted to drawing
        // units.
        double cubukYaricap = DaireKesitPM.CubukYaricapCm(kazik.CapM, donati.PaspayiCm, donati.FretCapiMm, donati.CubukCapiMm) / 100 * olcekCarpani;
        // The spiral circle passes outside the bars, at bar radius plus half a bar and half a
        // spiral diameter.
        double spiralYaricap = cubukYaricap + donati.CubukCapiMm / 2000 * olcekCarpani + donati.FretCapiMm / 2000 * olcekCarpani;
        P.Daire(DxfKatmanlari.Spiral, mx, my, Math.Max(1, spiralYaricap));
        if (kafes.RingVar)
        {
            P.Daire(DxfKatmanlari.Ring, mx, my, Math.Max(0.8, kafes.RingMerkezCapCm / 2 * cmCarpani));
        }

        // At least one bar is drawn even when the count is zero.
        int adet = Math.Max(1, donati.CubukAdedi);
        double cubukR = Math.Max(0.35, donati.CubukCapiMm / 2000 * olcekCarpani);
        // Hook length is the computed tail when the hook result says a hook is needed; otherwise
        // it is 12 bar diameters (mm/10 is cm). For example, a 16 mm bar gives 19.2 cm.
        double kancaBoyu = (kanca != null && kanca.Hesaplandi && kanca.KancaGerekli ? kanca.KuyrukCm : 12 * donati.CubukCapiMm / 10) / 100 * olcekCarpani;
        for (int l = 0; l < adet; l++)
        {
            // Bars are spaced evenly, starting at angle 0 on the right. With the 360 option each
            // hook points radially toward the centre; otherwise every hook points left.
            double aci = 2 * Math.PI * l / adet;
            double cx = mx + cubukYaricap * Math.Cos(aci);
            double cy = my + cubukYaricap * Math.Sin(aci);
            P.DoluDaire(DxfKatmanlari.Donati, cx, cy, cubukR);
            if (m.Ayarlar.KancaYonu360)
            {
                P.Cizgi(DxfKatmanlari.Kanca, cx, cy, cx - kancaBoyu * Math.Cos(aci), cy - kancaBoyu * Math.Sin(aci));
            }
            else
            {
                P.Cizgi(DxfKatmanlari.Kanca, cx, cy, cx - kancaBoyu, cy);
            }
        }

        double yaziX = mx - Math.Max(yari, 30);
        // The label converts the paper hook length back to centimetres.
        P.Metin(DxfKatmanlari.Yazi, yaziX, my + yari + 5, 2.4, m.Ayarlar.KancaYonu360 ? DilKatmani.Metin("kanca360On") + Sayi(kancaBoyu / olcekCarpani * 100, DilKatmani.Metin("bicimCm")) + DilKatmani.Metin("cmSonEki") : DilKatmani.Metin("kancaTekYonKesit"));
        string? uyari = donati.YerlesimUyarisi(kazik.CapM, 4);
        P.Metin(DxfKatmanlari.Yazi, yaziX, my - yari - 7, 3, DilKatmani.Metin("enKesitBaslikOn") + StandartOlcek.Metin(olcek) + DilKatmani.Metin("enKesitCapOn") + Sayi(kazik.CapM * 100, DilKatmani.Metin("bicimTam")) + DilKatmani.Metin("enKesitAyrac") + donati.Ad);
        P.Metin(DxfKatmanlari.Yazi, yaziX, my - yari - 12, 2.6, DilKatmani.Metin("asOn") + Sayi(donati.AsCm2, DilKatmani.Metin("bicimCm")) + DilKatmani.Metin("oranOn") + Sayi(donati.Oran(kazik.CapM) * 100, DilKatmani.Metin("bicimOran")) + DilKatmani.Metin("paspayiOn") + Sayi(donati.PaspayiCm, DilKatmani.Metin("bicimCm")) + DilKatmani.Metin("enKesitAyrac") + donati.CelikSinifi + (kafes.RingVar ? DilKatmani.Metin("ringOn") + Sayi(kafes.RingCapMm, DilKatmani.Metin("bicimTam")) : DilKatmani.Metin("bosMetin")));
        P.Metin(uyari == null ? DxfKatmanlari.Yazi : DxfKatmanlari.Kanca, yaziX, my - yari - 17, 2.6, uyari == null ? DilKatmani.Metin("yerlesimUygun") : DilKatmani.Metin("yerlesimUyarisiOn") + uyari);

        KazikDonatiKalemi kalem = new KazikDonatiKalemi(P, 1);
        double acilimY = my - yari - 34;
        double acilimX = kutu.Item1 + 30;
        double spiralCapCm = kafes.SpiralMerkezCapM * 100;
        // The spiral development uses the largest zone pitch, or the plain spiral spacing when
        // there are no zones.
        double enBuyukAdimCm = kafes.Bolgeler.Count > 0 ? kafes.Bolgeler.Max((KazikDonatiHesabi.SpiralBolgesi p) => p.AdimCm) : donati.FretAraligiCm;
        List<string> spiralSatirlari = new List<string>();
        // BolgeSpiralleri is read with the same index as Bolgeler, so the two lists are expected
        // to line up.
        for (int b = 0; b < kafes.Bolgeler.Count; b++)
        {
            KazikDonatiHesabi.SpiralBolgesi spiralBolgesi = kafes.Bolgeler[b];
            spiralSatirlari.Add(OrtakDil.Metin(spiralBolgesi.Ad) + DilKatmani.Metin("bolumAyrac") + CmMetni(spiralBolgesi.UstM) + DilKatmani.Metin("araligi") + CmMetni(spiralBolgesi.AltM) + DilKatmani.Metin("bolgeAdimOn") + Sayi(spiralBolgesi.AdimCm, DilKatmani.Metin("bicimCm")) + DilKatmani.Metin("satirAyrac")
                + OrtakDil.K(DilKatmani.Metin("bolgeSpiralNotu"), kafes.BolgeSpiralleri[b].Item1, Sayi(kafes.BolgeSpiralleri[b].Item2, DilKatmani.Metin("bicimOran"))));
        }

        spiralSatirlari.Add(OrtakDil.K(DilKatmani.Metin("spiralNotu"), Sayi(donati.FretCapiMm, DilKatmani.Metin("bicimTam")), kafes.SpiralTur) + DilKatmani.Metin("spiralCapOn") + Sayi(kafes.SpiralMerkezCapM, DilKatmani.Metin("bicimMetre")) + DilKatmani.Metin("spiralBoyOn") + Sayi(kafes.SpiralBoyuM, DilKatmani.Metin("bicimOran")) + DilKatmani.Metin("metreSon"));
        KazikDonatiDetayi.SpiralAcilimi(kalem, Katmanlar, acilimX, acilimY, spiralCapCm, enBuyukAdimCm, donati.FretCapiMm, cmCarpani, 6, spiralSatirlari);
        if (kafes.RingVar)
        {
            // The ring development sits right of the spiral by its diameter plus 32. The Z detail
            // goes further right, past the ring when there is one.
            double ringX = acilimX + spiralCapCm * cmCarpani + 32;
            double ringY = KazikDonatiDetayi.RingAcilimi(kalem, Katmanlar, ringX, acilimY, kafes.RingMerkezCapCm, kafes.RingCapMm, kafes.RingBindirmeCm, kafes.RingAraligiM * 100, cmCarpani, DilKatmani.Metin("ringEtiketi"));
            P.Metin(DxfKatmanlari.Yazi, ringX, ringY - 52, 2, kafes.RingAdedi + DilKatmani.Metin("ringAdetOn") + CmMetni(m.Ayarlar.RingBaslangicM) + DilKatmani.Metin("satirAyrac") + DilKatmani.Metin("aralikOn") + CmMetni(kafes.RingAraligiM) + DilKatmani.Metin("bindirmeCmOn") + Sayi(kafes.RingBindirmeCm, DilKatmani.Metin("bicimTam")) + DilKatmani.Metin("cmSonEki"));
        }

        if (kafes.ZVar && kafes.ZBolgeSayisi > 0)
        {
            double zX = acilimX + spiralCapCm * cmCarpani + 32 + (kafes.RingVar ? kafes.RingMerkezCapCm * cmCarpani + 32 : 0);
            double zAralikCm = kafes.ZAraligiM * 100;
            // The Z arm length is the smaller of the Z spacing and 55% of the cage diameter in cm.
            double zKol = Math.Min(zAralikCm, kafes.ZKafesCapM * 100 * 0.55);
            double zY = KazikDonatiDetayi.ZRotAcilimi(kalem, Katmanlar, zX, acilimY, kafes.ZKafesCapM * 100, zAralikCm, kafes.ZKolCm, kafes.ZCapMm, zKol, cmCarpani, DilKatmani.Metin("zEtiketi"), kafes.ZBolgeBasiAdet);
            P.Metin(DxfKatmanlari.Yazi, zX, zY - 52, 2, kafes.ZBolgeSayisi + DilKatmani.Metin("zAdetOn") + CmMetni(kafes.ZBaslangicM) + DilKatmani.Metin("satirAyrac") + DilKatmani.Metin("aralikOn") + CmMetni(kafes.ZAraligiM) + DilKatmani.Metin("satirAyrac") + Sayi(kafes.ZBoyKazikM, DilKatmani.Metin("bicimOran")) + DilKatmani.Metin("metreSon"));
        }

        // The hook detail uses a fixed anchor inside the box, 215 right and 160 up from the
        // lower-left corner.
        double kx = kutu.Item1 + 215;
        double ky = kutu.Item2 + 160;
        P.Metin(DxfKatmanlari.Yazi, kx - 15, ky + 70, 3.2, OrtakDil.K(DilKatmani.Metin("kancaDetayBasligi"), OrtakDil.Metin(StandartOlcek.Metin(olcek))));
        RadyeAnkrajGeometrisi ankraj = AnkrajGeometrisi(m, kanca);
        if (ankraj.Kanca)
        {
            // Straight part and tail are at least 4 and 2 units, so short hooks remain visible at
            // small scales.
            double duz = Math.Max(4, ankraj.RadyeIciDuzCm * cmCarpani);
            double kuyruk = Math.Max(2, ankraj.KuyrukCm * cmCarpani);
            P.Cizgi(DxfKatmanlari.Kanca, kx, ky + duz / 2, kx, ky - duz / 2);
            // Bends of 179 degrees or more are drawn as a U-turn around the inner bend diameter.
            // Smaller bends get a right-angle tail with a corner mark.
            if (ankraj.BukumAcisiDerece >= 179)
            {
                double icBukum = Math.Max(1.5, ankraj.IcBukumCapiMm / 10 * cmCarpani);
                P.Cizgi(DxfKatmanlari.Kanca, kx, ky - duz / 2, kx - icBukum, ky - duz / 2);
                P.Cizgi(DxfKatmanlari.Kanca, kx - icBukum, ky - duz / 2, kx - icBukum, ky - duz / 2 + kuyruk);
                P.Metin(DxfKatmanlari.Yazi, kx - icBukum - 2, ky - duz / 2 - 5, 2.2, DilKatmani.Metin("kanca180Notu"));
            }
            else
            {
                P.Cizgi(DxfKatmanlari.Kanca, kx, ky - duz / 2, kx + kuyruk, ky - duz / 2);
                double dis = Math.Min(2.4, Math.Max(1, kuyruk * 0.12));
                P.Cizgi(DxfKatmanlari.Kanca, kx, ky - duz / 2 + dis, kx + dis, ky - duz / 2 + dis);
                P.Cizgi(DxfKatmanlari.Kanca, kx + dis, ky - duz / 2 + dis, kx + dis, ky - duz / 2);
                P.Metin(DxfKatmanlari.Yazi, kx + dis + 1, ky - duz / 2 - 4, 2.2, DilKatmani.Metin("kanca90KesitNotu"));
            }

            P.OlcuHizali(DxfKatmanlari.Olcu, kx - 4, ky - duz / 2, kx - 4, ky + duz / 2, 0, Sayi(ankraj.RadyeIciDuzCm, DilKatmani.Metin("bicimCm")), 2);
            double cubukCapi = donati.CubukCapiMm;
            List<string> ankrajNotlari = new List<string>();
            ankrajNotlari.Add(DilKatmani.Metin("donatiAdetAyrac") + Sayi(cubukCapi, DilKatmani.Metin("bicimTam")) + DilKatmani.Metin("bukumAciOn") + Sayi(ankraj.BukumAcisiDerece, DilKatmani.Metin("bicimTam")) + DilKatmani.Metin("derece"));
            ankrajNotlari.Add(DilKatmani.Metin("icBukumOn") + Sayi(ankraj.IcBukumCapiMm, DilKatmani.Metin("bicimTam")) + DilKatmani.Metin("mmSonEki") + DilKatmani.Metin("capKatiOn") + Sayi(KancaAcilimi.IcBukumCapiCapKati(cubukCapi), DilKatmani.Metin("bicimTam")) + DilKatmani.Metin("capKatiSon"));
            ankrajNotlari.Add(DilKatmani.Metin("radyeIciDuzOn") + Sayi(ankraj.RadyeIciDuzCm, DilKatmani.Metin("bicimCm")) + DilKatmani.Metin("cmSonEki"));
            ankrajNotlari.Add(DilKatmani.Metin("yayOn") + Sayi(ankraj.YayCm, DilKatmani.Metin("bicimCm")) + DilKatmani.Metin("yaySon"));
            ankrajNotlari.Add(DilKatmani.Metin("kuyrukOn") + Sayi(ankraj.KuyrukCm, DilKatmani.Metin("bicimCm")) + DilKatmani.Metin("cmSonEki"));
            ankrajNotlari.Add(DilKatmani.Metin("acilimOn") + Sayi(ankraj.AcilimCm, DilKatmani.Metin("bicimCm")) + DilKatmani.Metin("cmSonEki"));
            ankrajNotlari.Add(DilKatmani.Metin("bosMetin"));
            ankrajNotlari.Add(OrtakDil.K(DilKatmani.Metin("mevcutDuzBoyNotu"), Sayi(ankraj.MevcutDuzBoyM, DilKatmani.Metin("bicimMetre")), Sayi(ankraj.KirilmaDerinligiCm, DilKatmani.Metin("bicimCm"))));
            // Anchorage check lines are added only when a hook result was computed. The critical
            // pile line appears only when a pile number is set.
            if (kanca != null && kanca.Hesaplandi)
            {
                ankrajNotlari.Add(OrtakDil.K(DilKatmani.Metin("ankrajNotu"), Sayi(kanca.LbTamM, DilKatmani.Metin("bicimMetre")), Sayi(kanca.AnkrajCarpani, DilKatmani.Metin("bicimOran")), Sayi(kanca.GerekenBoyM, DilKatmani.Metin("bicimMetre")), OrtakDil.Metin(kanca.Sagliyor ? DilKatmani.Metin("oranYeterli") : DilKatmani.Metin("oranYetersiz"))));
                if (kanca.KritikKazikNo > 0)
                {
                    ankrajNotlari.Add(OrtakDil.K(DilKatmani.Metin("kritikKazikNotu"), KazikAdi.Ad(kanca.KritikKazikNo)) + (string.IsNullOrWhiteSpace(kanca.KritikKombinasyon) ? DilKatmani.Metin("bosMetin") : DilKatmani.Metin("ayrac") + kanca.KritikKombinasyon));
                }

                ankrajNotlari.Add(OrtakDil.K(DilKatmani.Metin("cubukCekmesiNotu"), OrtakDil.Metin(kanca.TalepKaynagi), Sayi(kanca.CubukCekmesiKn, DilKatmani.Metin("bicimCm"))));
            }

            // Every note line goes through OrtakDil.Metin before writing, and the lines are
            // stacked 5 units apart from ky + 58 downward.
            string[] satirlar = ankrajNotlari.Select(s => OrtakDil.Metin(s)).ToArray();
            double satirY = ky + 58;
            foreach (string satir in satirlar)
            {
                P.Metin(DxfKatmanlari.Yazi, kx + 30, satirY, 2.6, satir);
                satirY -= 5;
            }
        }
        else
        {
            P.Metin(DxfKatmanlari.Yazi, kx - 15, ky + 40, 3, OrtakDil.Metin(DilKatmani.Metin("kancasizDetayNotu")));
        }

        double capKati = KazikMetraji.BoyunaBindirmeCapKati(m.Ayarlar, kazik).Item1;
        RadyeAnkrajGeometrisi geometri = AnkrajGeometrisi(m, kanca);
        double kuyrukCm = geometri.KuyrukCm;
        double netBoyCm = geometri.NetBoyM(kazik.BoyM) * 100;
        (int, int, double, double) plan = KazikDonatiHesabi.BoyunaBindirmePlani(netBoyCm / 100, donati.CubukCapiMm, m.Ayarlar.StokCubukBoyuM, capKati);
        List<KazikDonatiDetayi.CubukSekli> sekiller = new List<KazikDonatiDetayi.CubukSekli>();
        // A single piece is listed as straight length plus tail. Otherwise the stock pieces are
        // listed together, and the last piece takes what remains of the total. For example, Item4
        // of 20.5 m with two 12 m pieces gives 2050 - 1200 = 850 cm, less the tail.
        if (plan.Item1 <= 1)
        {
            sekiller.Add(new KazikDonatiDetayi.CubukSekli(DilKatmani.Metin("boyunaPoz"), DilKatmani.Metin("tekParcaCubuk"), donati.CubukCapiMm, donati.CubukAdedi, netBoyCm - kuyrukCm, kuyrukCm, geometri.Kanca ? DilKatmani.Metin("kancaliSekil") + Sayi(geometri.YayCm, DilKatmani.Metin("bicimCm")) + DilKatmani.Metin("kancaliSekilSon") : DilKatmani.Metin("duzSekil")));
        }
        else
        {
            double parcaBoyuCm = Math.Max(plan.Item3 + 1, m.Ayarlar.StokCubukBoyuM) * 100;
            double sonParcaBoyuCm = plan.Item4 * 100 - (plan.Item1 - 1) * parcaBoyuCm;
            sekiller.Add(new KazikDonatiDetayi.CubukSekli(DilKatmani.Metin("boyunaPoz"), DilKatmani.Metin("ekCubukOn") + (plan.Item1 - 1), donati.CubukCapiMm, donati.CubukAdedi * (plan.Item1 - 1), parcaBoyuCm, 0, DilKatmani.Metin("stokCubuk")));
            sekiller.Add(new KazikDonatiDetayi.CubukSekli(DilKatmani.Metin("boyunaPoz"), DilKatmani.Metin("sonParca"), donati.CubukCapiMm, donati.CubukAdedi, sonParcaBoyuCm - kuyrukCm, kuyrukCm, DilKatmani.Metin("bindirmeliSekilOn") + CmMetni(plan.Item3) + DilKatmani.Metin("cmSonEki") + (geometri.Kanca ? DilKatmani.Metin("kancaEki") + Sayi(geometri.YayCm, DilKatmani.Metin("bicimCm")) + DilKatmani.Metin("kancaliSekilSon") : DilKatmani.Metin("bosMetin"))));
        }

        // IcHalka bars are listed only when enabled with a positive length, which is capped at the
        // pile length.
        if (donati.IcHalkaVar && donati.IcHalkaBoyuM > 1e-6)
        {
            sekiller.Add(new KazikDonatiDetayi.CubukSekli(DilKatmani.Metin("icHalkaPoz"), DilKatmani.Metin("icHalkaAdi"), donati.IcHalkaCapiEtkin, donati.IcHalkaAdedi, geometri.NetBoyM(Math.Min(kazik.BoyM, donati.IcHalkaBoyuM), kazik.BoyM) * 100 - kuyrukCm, kuyrukCm, DilKatmani.Metin("icHalkaSekli")));
        }

        KazikDonatiDetayi.CubukSekilleri(kalem, Katmanlar, kx - 15, kutu.Item2 + 75, MetrajEn, sekiller);
        // The punching result line is written only when a joint result was computed.
        if (birlesim != null && birlesim.Hesaplandi)
        {
            P.Metin(DxfKatmanlari.Yazi, kutu.Item1 + 4, kutu.Item2 + 4, 2.4, DilKatmani.Metin("zimbalamaOn") + Sayi(birlesim.ZimbalamaDayanimiKn, DilKatmani.Metin("bicimTam")) + DilKatmani.Metin("knSonEki") + DilKatmani.Metin("zimbalamaOranOn") + Sayi(birlesim.ZimbalamaOrani, DilKatmani.Metin("bicimOran")) + DilKatmani.Metin("ekAyrac") + (birlesim.ZimbalamaSagliyor ? DilKatmani.Metin("zimbalamaYeterli") : DilKatmani.Metin("zimbalamaYetersiz")));
        }
    }

    /// <summary>
    /// Writes the quantity list top-down inside the box, one row every 6 units through Satir.
    /// Without a computed quantity result it writes a single line and stops. Rules are drawn 3
    /// units above the current row to separate the header and the total.
    /// </summary>
    private static void MetrajCiz(DxfYazici P, KazikProjeModeli m, MetrajSonucu? metraj, KancaAcilimSonucu? kanca, (double, double, double, double) kutu)
    {
        double satirX = kutu.Item1 + 4;
        double satirY = kutu.Item4 - 10;
        if (metraj == null || !metraj.Hesaplandi)
        {
            Satir(DilKatmani.Metin("metrajYok"), 3.2);
            return;
        }

        Satir(DilKatmani.Metin("donatiListesiBasligi"), 3.6);
        P.Cizgi(DxfKatmanlari.Tablo, satirX, satirY + 3, kutu.Item3 - 4, satirY + 3);
        Satir(string.Format(CultureInfo.InvariantCulture, DilKatmani.Metin("metrajSatirBicimi"), DilMetni(DilKatmani.Metin("pozBaslik")), DilMetni(DilKatmani.Metin("adBaslik")), DilKatmani.Metin("capBaslik"), DilMetni(DilKatmani.Metin("adetBaslik")), DilMetni(DilKatmani.Metin("boyBaslik")), DilKatmani.Metin("birimAgirlikBaslik"), DilMetni(DilKatmani.Metin("agirlikBaslik"))), 2.8);
        foreach (MetrajKalemi item in metraj.Kalemler)
        {
            // Item names are cut to 27 characters so they fit the fixed column format.
            Satir(string.Format(CultureInfo.InvariantCulture, DilKatmani.Metin("metrajSatirBicimi"), item.PozNo, Kisalt(DilMetni(item.Ad), 27), Sayi(item.CapMm, DilKatmani.Metin("bicimTam")), item.Adet.ToString(CultureInfo.InvariantCulture), Sayi(item.ToplamBoyM, DilKatmani.Metin("bicimCm")), Sayi(item.BirimAgirlikKgM, DilKatmani.Metin("bicimTon")), Sayi(item.AgirlikKg, DilKatmani.Metin("bicimTam"))), 2.8);
        }

        P.Cizgi(DxfKatmanlari.Tablo, satirX, satirY + 3, kutu.Item3 - 4, satirY + 3);
        Satir(string.Format(CultureInfo.InvariantCulture, DilKatmani.Metin("metrajSatirBicimi"), DilKatmani.Metin("bosMetin"), DilMetni(DilKatmani.Metin("toplamCelik")), DilKatmani.Metin("bosMetin"), DilKatmani.Metin("bosMetin"), DilKatmani.Metin("bosMetin"), DilKatmani.Metin("bosMetin"), Sayi(metraj.CelikTeorikKg, DilKatmani.Metin("bicimTam"))), 2.8);
        satirY -= 2;
        // The hook table appears only when the hook result was computed and says a hook is needed.
        if (kanca != null && kanca.Hesaplandi && kanca.KancaGerekli)
        {
            Satir(DilKatmani.Metin("kancaBasligi"), 3.6);
            Satir(string.Format(CultureInfo.InvariantCulture, DilKatmani.Metin("kancaSatirBicimi"), DilMetni(DilKatmani.Metin("pozBaslik")), DilKatmani.Metin("capBaslik"), DilMetni(DilKatmani.Metin("duzBoyBaslik")), DilMetni(DilKatmani.Metin("aciBaslik")), DilMetni(DilKatmani.Metin("icCapBaslik")), DilMetni(DilKatmani.Metin("yayBaslik")), DilMetni(DilKatmani.Metin("kuyrukBaslik")), DilMetni(DilKatmani.Metin("acilimBaslik"))), 2.8);
            Satir(string.Format(CultureInfo.InvariantCulture, DilKatmani.Metin("kancaSatirBicimi"), DilKatmani.Metin("boyunaPoz"), Sayi(kanca.CubukCapiMm, DilKatmani.Metin("bicimTam")), Sayi(kanca.DuzBoyCm, DilKatmani.Metin("bicimCm")), Sayi(kanca.BukumAcisiDerece, DilKatmani.Metin("bicimTam")), Sayi(kanca.IcBukumCapiMm, DilKatmani.Metin("bicimTam")), Sayi(kanca.YayBoyuCm, DilKatmani.Metin("bicimCm")), Sayi(kanca.KuyrukCm, DilKatmani.Metin("bicimCm")), Sayi(kanca.AcilimBoyuCm, DilKatmani.Metin("bicimCm"))), 2.8);
            satirY -= 2;
        }

        Satir(DilKatmani.Metin("ozetBasligi"), 3.6);
        Satir(DilKatmani.Metin("kazikAdediOn") + metraj.KazikAdedi, 2.8);
        Satir(DilKatmani.Metin("toplamBoyOn") + Sayi(metraj.ToplamKazikBoyuM, DilKatmani.Metin("bicimCm")) + DilKatmani.Metin("metre"), 2.8);
        Satir(DilKatmani.Metin("betonOn") + Sayi(metraj.BetonNetM3, DilKatmani.Metin("bicimKot")) + DilKatmani.Metin("betonAyrac") + Sayi(metraj.BetonSiparisM3, DilKatmani.Metin("bicimKot")) + DilKatmani.Metin("betonSon"), 2.8);
        Satir(DilKatmani.Metin("delgiOn") + Sayi(metraj.DelgiM, DilKatmani.Metin("bicimCm")) + DilKatmani.Metin("metre"), 2.8);
        Satir(DilKatmani.Metin("celikOn") + Sayi(metraj.CelikTeorikKg, DilKatmani.Metin("bicimTam")) + DilKatmani.Metin("celikAyrac") + Sayi(metraj.CelikSiparisTon, DilKatmani.Metin("bicimTon")) + DilKatmani.Metin("celikSon"), 2.8);
        Satir(DilKatmani.Metin("celikOraniOn") + Sayi(metraj.KgCelikM3Beton, DilKatmani.Metin("bicimCm")) + DilKatmani.Metin("celikOraniSon"), 2.8);
        // The cost lines appear only when the quantities include costs; otherwise a single line
        // says so.
        if (metraj.MaliyetVar)
        {
            Satir(DilKatmani.Metin("maliyetOn") + Sayi(metraj.ToplamMaliyetTl, DilKatmani.Metin("bicimTam")) + DilKatmani.Metin("maliyetSon"), 3);
            Satir(DilKatmani.Metin("maliyetDetayOn") + Sayi(metraj.CelikMaliyetTl, DilKatmani.Metin("bicimTam")) + DilKatmani.Metin("maliyetAyrac1") + Sayi(metraj.BetonMaliyetTl, DilKatmani.Metin("bicimTam")) + DilKatmani.Metin("maliyetAyrac2") + Sayi(metraj.DelgiMaliyetTl, DilKatmani.Metin("bicimTam")) + DilKatmani.Metin("maliyetSon2"), 2.4);
            Satir(DilKatmani.Metin("maliyetNotu"), 2.4);
        }
        else
        {
            Satir(DilKatmani.Metin("maliyetYok"), 2.6);
        }

        Satir(DilKatmani.Metin("bosMetin"), 2.8);
        Satir(DilKatmani.Metin("genelNot1"), 2.4);
        Satir(DilKatmani.Metin("genelNot2"), 2.4);

        // Captures satirY, so every call moves the next row down and rows appear in call order.
        void Satir(string yazi, double boy = 2.8)
        {
            P.Metin(DxfKatmanlari.Tablo, satirX, satirY, boy, yazi);
            satirY -= 6;
        }
    }

    /// <summary>
    /// Text longer than the limit keeps its first uzunluk - 1 characters and gains a cut marker.
    /// For example, 30 characters with a limit of 27 keep 26.
    /// </summary>
    private static string Kisalt(string metin, int uzunluk)
    {
        if (!(metin.Length > uzunluk))
        {
            return metin;
        }

        return metin.Substring(0, uzunluk - 1) + DilKatmani.Metin("kesmeIsareti");
    }

    /// <summary>
    /// Offsets that put the midpoint of the model bounds at the centre of the box at the given
    /// scale. For example, a box from 0 to 200 with bounds 10 to 20 m at a factor of 10 gives x0 =
    /// 100 - 150 = -50.
    /// </summary>
    private static void Ortala(double xMin, double xMax, double yMin, double yMax, (double, double, double, double) K, double olcek, out double x0, out double y0)
    {
        x0 = (K.Item1 + K.Item3) / 2 - (xMin + xMax) / 2 * olcek;
        y0 = (K.Item2 + K.Item4) / 2 - (yMin + yMax) / 2 * olcek;
    }

    /// <summary>
    /// Picks a hatch pattern name per soil class; any class not listed gets the default pattern.
    /// </summary>
    internal static string ZeminDeseni(ZeminSinifi s)
    {
        return s switch
        {
            ZeminSinifi.Kum => DilKatmani.Metin("kumDeseni"),
            ZeminSinifi.Kil => DilKatmani.Metin("kilDeseni"),
            ZeminSinifi.Silt => DilKatmani.Metin("siltDeseni"),
            ZeminSinifi.Cakil => DilKatmani.Metin("cakilDeseni"),
            _ => DilKatmani.Metin("varsayilanDesen"),
        };
    }

    internal static string DilMetni(string yazi)
    {
        return OrtakDil.Metin(yazi);
    }

    /// <summary>
    /// Section data built by KesitVerisiKur. XMin and XMax are positions along the section
    /// direction, and YMin and YMax are levels, all in metres. They are used both to size the box
    /// and to centre the drawing.
    /// </summary>
    private sealed record KesitVerisi(
        bool XEkseni,
        List<(double Aks, List<KazikYeri> Kaziklar)> Gruplar,
        double UstKotM,
        double ZeminUstKotM,
        double AltKotM,
        double XMin,
        double XMax,
        double YMin,
        double YMax);

    private sealed partial class KesitPencereleri
    {
        /// <summary>
        /// Paper gap between consecutive windows, where the break symbols go.
        /// </summary>
        public const double Aralik = 8;
        /// <summary>
        /// Visible depth ranges as (upper depth, lower depth), sorted and merged.
        /// </summary>
        private readonly List<(double, double)> liste;
        /// <summary>
        /// Paper y of the first window's upper end; greater depths move downward from it.
        /// </summary>
        private readonly double ustY;
        private readonly double olcek;

        public List<(double, double)> Liste => liste;

        /// <summary>
        /// Drops empty or inverted windows, sorts the rest by upper depth, and merges a window into
        /// the previous one when it starts less than 0.5 m after the previous end or overlaps it.
        /// For example, (0, 1) and (1.3, 2) become (0, 2).
        /// </summary>
        public KesitPencereleri(IEnumerable<(double, double)> pencereler, double ustY, double olcek)
        {
            liste = new List<(double, double)>();
            this.ustY = ustY;
            this.olcek = olcek;
            foreach ((double, double) pencere in pencereler.Where(p => p.Item2 > p.Item1 + 1e-06).OrderBy(p => p.Item1))
            {
                if (Liste.Count > 0 && pencere.Item1 - Liste[Liste.Count - 1].Item2 < 0.5)
                {
                    Liste[Liste.Count - 1] = (Liste[Liste.Count - 1].Item1, Math.Max(Liste[Liste.Count - 1].Item2, pencere.Item2));
                    continue;
                }

                Liste.Add(pencere);
            }
        }

        /// <summary>
        /// Total paper height: the scaled window lengths plus one gap per break. For example,
        /// windows of 1.5, 1.2 and 0.6 m at a factor of 20 give 66 + 2 × 8 = 82.
        /// </summary>
        public double Yukseklik => Liste.Sum(p => (p.Item2 - p.Item1) * olcek) + Math.Max(0, Liste.Count - 1) * Aralik;

        /// <summary>
        /// True when the depth lies inside any window, within 1e-9.
        /// </summary>
        public bool Gorunur(double derinlik)
        {
            return Liste.Any(p => derinlik >= p.Item1 - 1e-09 && derinlik <= p.Item2 + 1e-09);
        }

        /// <summary>
        /// Walks the windows and moves y down by each window's scaled length plus a gap. A depth
        /// inside a window maps linearly. A depth inside a gap maps to the middle of that gap, 4
        /// above the next window. Depths above the first window or below the last are extrapolated
        /// at the same scale.
        /// </summary>
        public double Y(double derinlik)
        {
            double y = ustY;
            for (int i = 0; i < Liste.Count; i++)
            {
                (double bas, double son) = Liste[i];
                if (derinlik < bas)
                {
                    if (i != 0)
                    {
                        return y + 4;
                    }

                    return ustY + (bas - derinlik) * olcek;
                }

                if (derinlik <= son)
                {
                    return y - (derinlik - bas) * olcek;
                }

                y -= (son - bas) * olcek + (i < Liste.Count - 1 ? Aralik : 0);
            }

            return y - (derinlik - Liste[Liste.Count - 1].Item2) * olcek;
        }
    }
}
