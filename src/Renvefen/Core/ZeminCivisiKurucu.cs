/*
 * Checks a soil-nail wall definition, splits its excavation into construction phases, and turns
 * the rows active in each phase into Anchor supports for the solver. Denetle only gathers
 * translated messages and never throws. Kademeler walks the stage levels from top to bottom and
 * calls KademeYuzeyi, with DuvarYuzeyiTaban, to build each phase's ground line. Civiler takes a
 * phase's active row numbers and fills in bond resistance and tensile capacity through
 * SiyrilmaTasarimi. That method samples the nail axis through the model layers and falls back to
 * the row's own values through Tek.
 */
namespace Renvefen.Core;

/// <summary>ZeminCivisiKurucu — bölüm 37.2: sıra ve kademelerden civilerin oluşturulması ile denetim.</summary>
public static class ZeminCivisiKurucu
{
    /// <summary>
    /// Collects every problem instead of stopping at the first one. An empty list means that no
    /// check failed.
    /// </summary>
    public static List<string> Denetle(ZeminCivisiDuvari duvar)
    {
        var t = new List<string>();
        if (duvar.Yuz.Count < 2) t.Add(Ceviri.C(
            "Zemin çivisi duvarının yüzeyi, en az 2 noktalı bir kollu ilk kaziyı belirlemelidir."));
        if (duvar.YonuCoz() == KaziYonu.Belirsiz) t.Add(Ceviri.C(
            "Duvar yüzeyi yatayda değişen koordinatlara sahip olmalıdır."));
        if (duvar.KademeKotlari.Count == 0) t.Add(Ceviri.C(
            "Zemin çivisi duvarının en az bir kazı kademesi tanımlanmalıdır."));
        if (!(duvar.Yontem is SolverChoice.WallWedge or SolverChoice.WallTwoWedge))
            t.Add(Ceviri.C(
                "Silindirik Dairesel Kayma (Bishop) ve Spencer yöntemleri henüz duvar limit-denge zincirinde uygulanmamıştır."));
        // The negated comparison also rejects a NaN depth, which a plain "<= 0" test would let
        // through.
        if (duvar.CekmeCatlagi == CekmeCatlagiKipi.Elle && !(duvar.CekmeCatlagiDerinligiM > 0))
            t.Add(Ceviri.C(
                "Manuel çekme çatlağı derinliği pozitif olmalıdır."));
        // Kademe kotları azalan olmalıdır.
        for (int i = 1; i < duvar.KademeKotlari.Count; i++)
            if (duvar.KademeKotlari[i] >= duvar.KademeKotlari[i - 1] - 1e-9)
            {
                // One message covers the whole list, and the break stops repeats. With the 1e-9
                // margin, levels -2, -4, -4 fail at the third entry, while -2, -4, -6 pass.
                t.Add(Ceviri.C(
                    "Kademe kotları üstten alta doğru azalan ve özdeş olmayan değerlerde olmalıdır."));
                break;
            }
        if (duvar.Siralar.Count == 0) t.Add(Ceviri.C(
            "En az bir zemin çivisi sırası tanımlanmalıdır."));
        foreach (var r in duvar.TabakaSurtunmeleri)
        {
            // Per-layer entries need a defined source and a positive τbu.
            if (r.Kaynak == QsKaynagi.Tanimsiz || r.TauBuKpa <= 0)
                t.Add(string.Format(Ceviri.C(
                    "{0}: pozitif ve dayanağı izlenebilir gerçek bileşik sürtünme değeri gerekir; positivity queries toprak katmanı parametreleri olarak alınamaz."),
                    string.IsNullOrWhiteSpace(r.Ad) ? r.TabakaIndeksi.ToString() : r.Ad));
            var z = duvar.Katsayilar.Zincir(r.Kaynak, r.DeneyKsi, r.DeneyZemini);
            // Chain validity is reported only for defined sources, so an undefined source does not
            // get a second, redundant message.
            if (r.Kaynak != QsKaynagi.Tanimsiz && !z.Gecerli)
                t.Add(string.Format(Diagnostics.Pick(
                    "{0}: kohezyonsuz toprak için şev açısı (dere' τ = τt tan dere'), kohezyonlu/doğal toprak için GZK eksende f_ax (EN 1537 Madde 8, Eş. 7) istenir.",
                    "{0}: for cohesionless soil the slope angle is required (dere' τ = τt tan dere'), for cohesive/natural soil f_ax is required (EN 1537 Clause 8, Eq. 7)."),
                    string.IsNullOrWhiteSpace(r.Ad) ? r.TabakaIndeksi.ToString() : r.Ad, z.Hata));
        }
        if (duvar.Kullanim == CiviKullanim.Kalici && duvar.Koruma == KorozyonKorumasi.YokVarsayimi)
            t.Add(Ceviri.C(
                "Kalıcı zemin çivisinde korozyon koruması tanımsızdır; QLL ve GEO kapasitesi hesaplanmaz."));
        foreach (var s in duvar.Siralar)
        {
            var ad = string.IsNullOrWhiteSpace(s.Ad) ? string.Format(Ceviri.C("Sıra {0}"), s.No)
                                                     : s.Ad;
            // Row-level τbu is checked only when there is no layer table, because only then do
            // SiyrilmaTasarimi and Tek fall back to the row's own value.
            if (duvar.TabakaSurtunmeleri.Count == 0)
            {
                if (s.Kaynak == QsKaynagi.Tanimsiz || s.TauBuKpa <= 0)
                    t.Add(string.Format(Ceviri.C(
                        "{0}: pozitif ve dayanağı izlenebilir gerçek bileşik sürtünme değeri gerekir; positivity queries toprak katmanı parametreleri olarak alınamaz."), ad));
            }
            if (duvar.TabakaSurtunmeleri.Count == 0
                && s.Kaynak != QsKaynagi.Tanimsiz && !s.Zincir(duvar.Katsayilar).Gecerli)
                t.Add(string.Format(
                    "{0}: şev zemini deneyi yok — {1}", ad, s.Zincir(duvar.Katsayilar).Hata));
            if (s.DonatiFyMpa < 419.999999999)
                t.Add(string.Format(Diagnostics.Pick(
                    "{0}: fyk projeyle uyumlu 490 MPa normalize değerini aşmalıdır (M17).",
                    "{0}: fyk should exceed the project-consistent 490 MPa normalized value (M17)."), ad, s.DonatiFyMpa));
            if (s.Kaynak == QsKaynagi.Elle && string.IsNullOrWhiteSpace(s.KaynakNotu))
                t.Add(string.Format(Ceviri.C(
                    "{0}: elle girilen τb değeri için deney kaynağı belirtilmelidir."), ad));
            if (s.BoyM <= 0) t.Add(string.Format(Ceviri.C("{0}: boy pozitif olmalıdır."), ad));
            if (s.YatayAralikM <= 0) t.Add(string.Format(Ceviri.C(
                "{0}: yatay sıklık pozitif olmalıdır."), ad));
            if (duvar.Kullanim == CiviKullanim.Kalici
                && duvar.Koruma == KorozyonKorumasi.FedaKalinligi && s.FedaKalinligiMm <= 0)
                t.Add(string.Format(Ceviri.C(
                    "{0}: kalıcı yapıda korozyon için düşülecek kalınlık girilmelidir."), ad));
            // The head level must lie between the wall's bottom and top levels, within 1e-9.
            if (s.BaslikKotu > duvar.TepeKotu + 1e-9 || s.BaslikKotu < duvar.TabanKotu - 1e-9)
                t.Add(string.Format(Ceviri.C(
                    "{0}: sıra çıkış kotu duvarın olası kot aralığında olmalıdır."), ad));
        }
        return t;
    }

    /// <summary>Bir kademedeki kazı yüzeyi: arazi ile kazı kotuna kadar inen duvar yüzeyinin
    /// alt zarfı.</summary>
    public static Polyline KademeYuzeyi(Polyline arazi, ZeminCivisiDuvari duvar, double kaziKotu)
    {
        var yuzey = new Polyline();
        var yon = duvar.YonuCoz();
        // With no terrain, no face or an undetermined direction, the terrain points are copied
        // into a new polyline unchanged.
        if (arazi.Count == 0 || duvar.Yuz.Count == 0 || yon == KaziYonu.Belirsiz)
        {
            foreach (var p in arazi.Points) yuzey.Add(p.X, p.Y);
            return yuzey;
        }
        // The SortedSet merges and orders the sample x values: terrain vertices, face vertices at
        // or above the excavation level, and the face x at that level. Coincident values appear
        // only once.
        var x = new SortedSet<double>();
        foreach (var p in arazi.Points) x.Add(p.X);
        foreach (var p in duvar.Yuz.Points)
            if (p.Y >= kaziKotu - 1e-9) x.Add(p.X);
        x.Add(duvar.YuzXKotta(kaziKotu));
        foreach (double xc in x)
        {
            // YuzeyKotu returns double.MaxValue outside the cut, so Min keeps the terrain there.
            double taban = System.Math.Min(arazi.YAt(xc), YuzeyKotu(xc));
            yuzey.Add(xc, taban);
        }
        yuzey.Normalize();
        return yuzey;

        // Past the face toward the excavated side, this returns the excavation level. Between the
        // crest and the face, it returns the face height, and beyond that it returns MaxValue.
        // Example with excavation on the right, face at x=10 at that level and crest at x=8: x=12
        // gives kaziKotu, x=9 gives the face height at 9, and x=5 gives MaxValue.
        double YuzeyKotu(double xk)
        {
            double tepe = duvar.TepeNoktasi.X;
            double yuz = duvar.YuzXKotta(kaziKotu);
            bool sag = yon == KaziYonu.Sagda;
            if (sag ? xk >= yuz : xk <= yuz) return kaziKotu;
            if (!(sag ? xk >= System.Math.Min(tepe, yuz) : xk <= System.Math.Max(tepe, yuz)))
                return double.MaxValue;
            return DuvarYuzeyiTaban(duvar, xk, kaziKotu);
        }
    }

    /// <summary>Duvar yüzeyinin verilen x'teki en düşük kotu (kazı kotunun altına inmez);
    /// parça yoksa double.MaxValue döner.</summary>
    private static double DuvarYuzeyiTaban(ZeminCivisiDuvari duvar, double x, double kaziKotu)
    {
        // Every face segment whose x span contains x (within 1e-9) is interpolated linearly. A
        // vertical segment contributes its lower end. Example: segment (0,10)-(2,6) at x=1 gives
        // 8, which is raised to 9 if kaziKotu is 9.
        double enDusuk = double.MaxValue;
        for (int i = 1; i < duvar.Yuz.Count; i++)
        {
            var a = duvar.Yuz.Points[i - 1];
            var b = duvar.Yuz.Points[i];
            double lo = System.Math.Min(a.X, b.X), hi = System.Math.Max(a.X, b.X);
            if (x < lo - 1e-9 || x > hi + 1e-9) continue;
            double dx = b.X - a.X;
            double y = System.Math.Abs(dx) < 1e-12 ? System.Math.Min(a.Y, b.Y)
                : a.Y + (x - a.X) / dx * (b.Y - a.Y);
            enDusuk = System.Math.Min(enDusuk, y);
        }
        // MaxValue is kept when no segment covers x, so the caller's Min falls back to the
        // terrain.
        return enDusuk == double.MaxValue ? double.MaxValue : System.Math.Max(enDusuk, kaziKotu);
    }

    /// <summary>Duvar işleminin kademelere bölünmesi (bölüm 37.6). Bir aşamalı sözleşmede her
    /// kademe için bir kazı ve bir çivi aşaması, diğerinde yalnız kazı öncesi çivi aşaması
    /// oluşturulur.</summary>
    public static List<ZeminCivisiKademesi> Kademeler(Polyline arazi, ZeminCivisiDuvari duvar)
    {
        var liste = new List<ZeminCivisiKademesi>();
        if (duvar.KademeKotlari.Count == 0) return liste;
        int no = 0;
        // Starting from the wall top makes the first phase's unsupported height equal to top minus
        // the first level.
        double onceki = duvar.TepeKotu;
        for (int k = 0; k < duvar.KademeKotlari.Count; k++)
        {
            double kod = duvar.KademeKotlari[k];
            // Önceki kademelerde kurulmuş sıralar ve bu kademede kurulacak sıralar.
            var aktif = duvar.Siralar.Where(s => s.BaslikKotu > onceki + 1e-9)
                                     .Select(s => s.No).OrderBy(n => n).ToList();
            // Rows whose head is above the previous level are already installed. Rows with heads
            // from the previous level down to just above the current one are installed now.
            // Example: top 0, levels -2 and -4, heads at -1 and -3. Stage 1 installs -1 and has
            // none active; stage 2 has -1 active and installs -3. Both lists are ordered by row
            // number.
            var civi = duvar.Siralar.Where(s => s.BaslikKotu <= onceki + 1e-9
                                             && s.BaslikKotu > kod - 1e-9)
                                    .Select(s => s.No).OrderBy(n => n).ToList();
            // Both phases of one level share this same polyline instance.
            var yuzey = KademeYuzeyi(arazi, duvar, kod);
            // In one-stage construction each level yields an excavation phase carrying only
            // earlier rows, followed by a nail phase adding this level's rows. Otherwise, each
            // level yields only the nail phase. Phase numbers run on across levels through ++no.
            if (duvar.Sozlesme == KademeSozlesmesi.BirAsama)
            {
                // The unsupported height is the drop from the previous level, clamped at 0.
                var k1 = new ZeminCivisiKademesi
                {
                    No = ++no,
                    Tur = KademeTuru.Kazi,
                    KaziKotu = kod,
                    Yuzey = yuzey,
                    DesteksizYukseklikM = System.Math.Max(0, onceki - kod),
                    Etiket = string.Format(Ceviri.C("Kademe {0} – kazı kotu {1:0.00} m"),
                                           k + 1, kod),
                };
                k1.AktifSiralar.AddRange(aktif);
                k1.Notlar.Add(Ceviri.C("Bir aşamalı inşaat: kazı, montaj ve enjeksiyon tek aşamada tamamlanır."));
                liste.Add(k1);
                var k2 = new ZeminCivisiKademesi
                {
                    No = ++no,
                    Tur = KademeTuru.Civi,
                    KaziKotu = kod,
                    Yuzey = yuzey,
                    Etiket = string.Format(Ceviri.C("Kademe {0} – sıra çıkış kotu {1:0.00} m"),
                                           k + 1, kod),
                };
                k2.AktifSiralar.AddRange(aktif);
                k2.AktifSiralar.AddRange(civi);
                liste.Add(k2);
            }
            else
            {
                var k1 = new ZeminCivisiKademesi
                {
                    No = ++no,
                    Tur = KademeTuru.Civi,
                    KaziKotu = kod,
                    Yuzey = yuzey,
                    Etiket = string.Format(Ceviri.C("Kademe {0} – sıra çıkış kotu {1:0.00} m (kazı öncesi)"),
                                           k + 1, kod),
                };
                k1.AktifSiralar.AddRange(aktif);
                k1.AktifSiralar.AddRange(civi);
                k1.Notlar.Add(Ceviri.C("İskelet kaplama, montaj ve ön enjeksiyon kazı öncesi tamamlanır; bu aşamada kazı bulunmaz."));
                liste.Add(k1);
            }
            // Advancing the previous level makes the next iteration split rows relative to this
            // level.
            onceki = kod;
        }
        return liste;
    }

    /// <summary>Çivi ekseni boyunca 100 eşit aralıklı noktada bulunan tabakaların τbu
    /// değerlerinin aritmetik ortalaması. Tabakası bulunamayan veya τbu değeri pozitif olmayan
    /// noktalar sayılmaz; hiçbiri sayılmazsa sıranın kendi tau_bu değeri döner.</summary>
    public static double AgirlikliTauBu(ZeminCivisiDuvari duvar, CiviSirasi sira,
                                        SlopeModel? model)
    {
        // Without a layer table or a model, or with a non-positive length, the row's own τbu is
        // used.
        if (duvar.TabakaSurtunmeleri.Count == 0 || model == null || sira.BoyM <= 0)
            return sira.TauBuKpa;
        // Çivi ekseni yüzeydeki başlık noktasından eğim açısıyla zemine doğru ilerler.
        var yon = duvar.YonuCoz();
        // The nail starts at the face x at its head level. ux is negative when the excavation is
        // on the right, so the axis runs into the retained soil. uy is negative because the
        // inclination is measured downward. At 15° this gives |ux|=0.966 and uy=-0.259.
        double x0 = duvar.YuzXKotta(sira.BaslikKotu);
        double uR = sira.EgimDerece * System.Math.PI / 180;
        double ux = (yon == KaziYonu.Sagda ? -1 : 1) * System.Math.Cos(uR);
        double uy = -System.Math.Sin(uR);
        double toplam = 0;
        int adet = 0;
        const int seyrek = 100;
        for (int k = 0; k < seyrek; k++)
        {
            // Samples sit at segment midpoints. For BoyM=10 they fall at 0.05, 0.15, … 9.95 m, so
            // each layer counts in proportion to the length of nail inside it.
            double ml = (k + 0.5) * sira.BoyM / seyrek;
            int idx = model.LayerIndexAt(x0 + ml * ux, sira.BaslikKotu + ml * uy);
            // If a layer index appears more than once, only its first entry is used.
            var r = duvar.TabakaSurtunmeleri.FirstOrDefault(t => t.TabakaIndeksi == idx);
            if (r != null && r.TauBuKpa > 0) { toplam += r.TauBuKpa; adet++; }
        }
        return adet > 0 ? toplam / adet : sira.TauBuKpa;
    }

    /// <summary>
    /// Samples the axis in the same way as AgirlikliTauBu, but also divides each sample's τbu by
    /// its chain's combined factor. An invalid chain adds 0 to the design sum but still counts in
    /// the average, and it clears Gecerli. Example: 60 samples at 100 kPa with factor 2 and 40 at
    /// 50 kPa with an invalid chain give TauBu 80, TauBd 30 and Gecerli false.
    /// </summary>
    public static SiyrilmaTasarimi SiyrilmaTasarimi(ZeminCivisiDuvari duvar, CiviSirasi sira,
                                                     SlopeModel? model)
    {
        if (duvar.TabakaSurtunmeleri.Count == 0 || model == null || sira.BoyM <= 0)
            return Tek(sira, duvar.Katsayilar);
        var yon = duvar.YonuCoz();
        double x0 = duvar.YuzXKotta(sira.BaslikKotu);
        double uR = sira.EgimDerece * System.Math.PI / 180;
        double ux = (yon == KaziYonu.Sagda ? -1 : 1) * System.Math.Cos(uR);
        double uy = -System.Math.Sin(uR);
        double toplam = 0, tasarim = 0; int adet = 0; bool gecerli = true;
        var zincirler = new List<string>();
        const int seyrek = 100;
        for (int k = 0; k < seyrek; k++)
        {
            double ml = (k + 0.5) * sira.BoyM / seyrek;
            int idx = model.LayerIndexAt(x0 + ml * ux, sira.BaslikKotu + ml * uy);
            var r = duvar.TabakaSurtunmeleri.FirstOrDefault(t => t.TabakaIndeksi == idx);
            if (r == null || r.TauBuKpa <= 0) continue;
            var z = duvar.Katsayilar.Zincir(r.Kaynak, r.DeneyKsi, r.DeneyZemini);
            gecerli &= z.Gecerli;
            toplam += r.TauBuKpa;
            // The 1e-9 floor keeps a zero combined factor from dividing by zero.
            tasarim += z.Gecerli ? r.TauBuKpa / System.Math.Max(z.Birlesik, 1e-9) : 0;
            adet++;
            string aciklama = (string.IsNullOrWhiteSpace(r.Ad) ? string.Empty : r.Ad + " — ")
                              + z.Metin;
            // Chain texts are deduplicated and kept in the order first seen.
            if (!zincirler.Contains(aciklama)) zincirler.Add(aciklama);
        }
        // If no sample hit a layer with positive τbu, the row's own values are used.
        if (adet == 0) return Tek(sira, duvar.Katsayilar);
        var sonuc = new SiyrilmaTasarimi
        {
            TauBuKpa = toplam / adet,
            TauBdKpa = tasarim / adet,
            Gecerli = gecerli,
        };
        sonuc.Zincirler.AddRange(zincirler);
        return sonuc;
    }
    public static double TasarimTauBdKpa(ZeminCivisiDuvari duvar, CiviSirasi sira,
                                          SlopeModel? model)
        => SiyrilmaTasarimi(duvar, sira, model).TauBdKpa;

    /// <summary>Kademede etkin sıralardan çözücüye verilecek zemin çivisi destekleri.</summary>
    public static List<Anchor> Civiler(ZeminCivisiDuvari duvar, ZeminCivisiKademesi kademe,
                                       bool tasarimDegerleri = false, double cozucuGammaA = 1.0,
                                       SlopeModel? model = null)
    {
        var liste = new List<Anchor>();
        var yon = duvar.YonuCoz();
        foreach (int no in kademe.AktifSiralar)
        {
            // Active numbers that match no row are skipped.
            var s = duvar.Siralar.FirstOrDefault(z => z.No == no);
            if (s == null) continue;
            // PointsLeft follows the same direction rule as the axis sampling. The head x is the
            // face x at the head level.
            var c = new Anchor
            {
                Number = s.No,
                Name = string.IsNullOrWhiteSpace(s.Ad) ? string.Format(Ceviri.C("Sıra {0}"), s.No)
                                                       : s.Ad,
                Kind = SupportKind.SoilNail,
                Active = true,
                PassiveApplication = Anchor.TureGorePasifMi(SupportKind.SoilNail),
                External = true,
                HeadX = duvar.YuzXKotta(s.BaslikKotu),
                HeadY = s.BaslikKotu,
                AngleDeg = s.EgimDerece,
                PointsLeft = yon == KaziYonu.Sagda,
                // Zemin çivisi sıralarının serbest boyu yoktur.
                FreeLength = 0,
                BondLength = s.BoyM,
                BondResistancePerMetre = TasarimTauBd(duvar, s, model, tasarimDegerleri,
                                                      cozucuGammaA),
                DesignForce = TasarimTopraktaCekmeKapasitesi(duvar, s, tasarimDegerleri,
                                                            cozucuGammaA),
                HorizontalSpacing = s.YatayAralikM,
                BondDiameter = s.DelgiCapiM,
            };
            liste.Add(c);
        }
        return liste;
    }

    /// <summary>
    /// Converts bond stress into resistance per metre of nail using the perimeter π·d. Example:
    /// d=0.1 m and τbu=100 kPa give 31.4 kN/m. For design values, τbd is used instead and
    /// multiplied by the solver factor, which is floored at 1e-9.
    /// </summary>
    private static double TasarimTauBd(ZeminCivisiDuvari duvar,CiviSirasi sira, SlopeModel? model,
                                      bool gemTasarim, double cozucuGammaA)
    {
        SiyrilmaTasarimi ust = SiyrilmaTasarimi(duvar, sira, model);
        double karakteristik = ust.TauBuKpa;
        double cap = sira.DelgiCapiM;
        double karakteristikDeger = karakteristik > 0 && cap > 0
            ? System.Math.PI * cap * karakteristik : 0;
        if (!gemTasarim) return karakteristikDeger;
        return (cap > 0 ? System.Math.PI * cap * ust.TauBdKpa : 0)
               * System.Math.Max(cozucuGammaA, 1e-9);
    }

    /// <summary>
    /// Example with design values: 200 kN steel capacity, effective γS 1.15 and solver factor 1.0
    /// give 173.9 kN. Without design values, the 200 kN is returned as is.
    /// </summary>
    private static double TasarimTopraktaCekmeKapasitesi(ZeminCivisiDuvari duvar,
                                                         CiviSirasi sira,
                                                         bool tasarimDegerleri,
                                                         double cozucuGammaA)
    {
        double karakteristik = sira.CelikKapasitesiKn(duvar.Kullanim, duvar.Koruma);
        return tasarimDegerleri
            ? karakteristik / System.Math.Max(duvar.Katsayilar.GammaSEtkin, 1e-9)
              * System.Math.Max(cozucuGammaA, 1e-9)
            : karakteristik;
    }

    /// <summary>
    /// Fallback built from the row's own source and τbu. Its chain list holds a single text.
    /// </summary>
    private static SiyrilmaTasarimi Tek(CiviSirasi s, CiviKismiKatsayilari katsayilar)
    {
        var z = s.Zincir(katsayilar);
        return new SiyrilmaTasarimi
        {
            TauBuKpa = s.TauBuKpa,
            TauBdKpa = z.Gecerli ? s.TauBuKpa / System.Math.Max(z.Birlesik, 1e-9) : 0,
            Gecerli = z.Gecerli,
            Zincirler = { z.Metin }
        };
    }
}
