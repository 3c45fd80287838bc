/*
 * Builds a sample pile foundation project and writes a report folder for it: a docx filled from a
 * freshly written default template, plus a plain-text summary of how the filling went. Yaz runs
 * the whole chain in dependency order: envelope and group multiplier, then the multi-pile
 * solution, then the axial, kinematic and design envelopes, then reinforcement, hook and
 * quantities. All of these feed the report fields. Kur supplies the model, and GosterimZarfi
 * supplies a synthetic depth-wise envelope used for the kinematic part. Yaz returns the paths of
 * the two files it wrote.
 */
using KazikTemelleri.Domain;
using KazikTemelleri.Proje;
using KazikTemelleri.Hesap;

namespace KazikTemelleri.Rapor;

/// <summary>
/// Örnek proje modelini kurar ve onun hesap sonuçlarıyla örnek raporu (docx + özet metni) üretir.
/// Raporun kinematik bölümü gösterim zarfıyla hesaplanır.
/// </summary>
public static class OrnekRapor
{
    /// <summary>
    /// Raporun kinematik bölümünün gerçek bir saha analizinden değil, gösterim zarfıyla
    /// hesaplandığını belirten şerh metni.
    /// </summary>
    public const string ZarfSerhi =
        "GÖSTERİM ZARFI — bu raporun kinematik bölümü, akışın çıktısı görünsün diye kurulmuş ÜÇ adet" +
        " GÖSTERİM serbest saha zarfıyla hesaplanmıştır; GERÇEK bir sahaya özel davranış analizinden" +
        " GELMEZ. Gerçek projede zarf o analizden çekilir.";

    /// <summary>Rapor klasörünü yazar: docx + özet txt. Dönüş: yazılan dosyalar.</summary>
    public static List<string> Yaz(string klasor)
    {
        Directory.CreateDirectory(klasor);
        var dosyalar = new List<string>();

        var c      = Kur();
        var hp     = c.HesapProjesi();
        // Vertical capacity is computed here once and reused later by the settlement, report-field
        // and figure steps.
        var duseyTam = DuseyKapasite.Hesapla(hp, 0, null);
        var zarf   = YukKombinasyonlari.Zarf(c.Kaziklar, c.YapiYukleri, null);
        var grup   = GrupOtomatik.Coz(c.Kaziklar, c.Kazik.CapM);
        // If the automatic group solution did not compute, a p-multiplier of 1.0 is used, meaning
        // no group reduction.
        var p      = grup.Hesaplandi ? grup.PCarpani : 1.0;
        // Each pile takes its largest N and H from the load envelope, and its label is built from
        // the name of the combination that gave the largest N.
        var yuk    = zarf.Kaziklar.Select(kz => new CokluKazikCozumu.KazikYuku2(kz.No, kz.NMaksKn, kz.HMaksKn, kz.NServisKn, Resources.KazikTemelleriCoreStringsTr.BBx() + kz.NMaksKombinasyon + Resources.KazikTemelleriCoreStringsTr.bD())).ToList();
        var grupSonuc = CokluKazikCozumu.Coz(hp, c.Kaziklar, yuk, p, null, 0, c.Ayarlar.KilKaliciOran, c.Ayarlar.KayaZKritM);

        // If the service N is effectively zero (not above 1e-9), it is estimated from the largest
        // factored N divided by 1.4. For example, 1400 kN gives 1000 kN.
        var nSer = zarf.EnBuyukServisNKn > 1e-9 ? zarf.EnBuyukServisNKn : zarf.EnBuyukNKn / 1.4;
        var eksenel = EksenelYukOturma.Hesapla(hp, nSer, c.Ayarlar.KilKaliciOran, 20, c.Ayarlar.KayaZKritM);
        var oturma   = Oturma.Hesapla(hp, nSer, duseyTam);
        var burk     = MikroBurkulma.Hesapla(hp, zarf.EnBuyukNKn);
        var zarfTak  = GosterimZarfi(c);
        var kin      = Yontem3Coklu.Kos(hp, zarfTak);
        // The kinematic angle falls back to 0 degrees when the group solution did not compute. The
        // same angle feeds both the row distribution and the design envelope.
        double kinematikAci = grup.Hesaplandi ? grup.KinematikAciDerece : 0.0;
        var dagKin = KinematikSiraDagitimi.Kur(hp, zarfTak, c.Kaziklar, kinematikAci,
                                               c.Ayarlar.KinematikBetaGCiftYonZarf);
        // The kinematic row distribution is passed on only when it exists and was computed;
        // otherwise null is passed.
        var tasz     = TasarimZarfi.Kur(grupSonuc, kin, c.Ayarlar.BirlesimKurali, c.Ayarlar.TYapiS,
                                        c.Ayarlar.TZeminS, c.Kazik.BoyM, kinematikAci,
                                        dagKin != null && dagKin.Hesaplandi ? dagKin : null);
        var betaKomb = BetaGKombinasyonu.Kur(c);
        // Reinforcement design uses the combined moment and shear only when the design envelope
        // computed; otherwise it is designed for axial load alone.
        var bet      = tasz.Hesaplandi
            ? KazikBetonarme.Coz(c.Kazik, zarf.EnBuyukNKn, tasz.EnBuyukBirlesikKnM, tasz.EnBuyukVBirlesikKn)
            : KazikBetonarme.Coz(c.Kazik, zarf.EnBuyukNKn);
        // A negative minimum N is taken as tension with its sign flipped. For example, -250 kN
        // gives 250, and a non-negative minimum gives 0.
        var cekme    = zarf.EnKucukNKn < 0 ? -zarf.EnKucukNKn : 0.0;
        var kanca    = KancaAcilimi.Coz(c, cekme, tasz.Hesaplandi ? tasz.EnBuyukBirlesikKnM : 0.0, 0, Resources.KazikTemelleriCoreStringsTr.A());
        var metraj   = KazikMetraji.Kur(c, kanca);
        // The group footprint in each direction is the span of pile centres plus one diameter.
        // Centres at x = 0 and x = 6 m with a 0.8 m diameter give 6.8 m.
        var grupKazik = GrupKazik.Hesapla(hp,
            c.Kaziklar.Max(k => k.X) - c.Kaziklar.Min(k => k.X) + c.Kazik.CapM,
            c.Kaziklar.Max(k => k.Y) - c.Kaziklar.Min(k => k.Y) + c.Kazik.CapM);

        // Model tamam — şimdi şablonu aç, doldur, yaz
        var sablonP = Path.Combine(klasor, Resources.KazikTemelleriCoreStringsTr.kC());
        // Any existing template file is deleted so the default template is written fresh on every
        // run.
        if (File.Exists(sablonP)) File.Delete(sablonP);
        KazikSablon.Varsayilan(sablonP);

        var alan = KazikRaporAlanlari.Kur(c, duseyTam, eksenel, oturma, kin, burk, yukZarfi: zarf, betonarme: bet,
                               grup: grupKazik, coklu: grupSonuc,
                               tasarimZarfi: tasz, kanca: kanca, metraj: metraj, betaG: betaKomb);
        // The list of missing tokens always starts with one fixed entry. A further entry is added
        // for each stage whose result did not compute, and the list is passed to the template
        // filler.
        var eksik = new List<string> { Resources.KazikTemelleriCoreStringsTr.hu() };
        if (!kin.Hesaplandi) eksik.Add(Resources.KazikTemelleriCoreStringsTr.Id());
        if (!tasz.Hesaplandi) eksik.Add(Resources.KazikTemelleriCoreStringsTr.IL());
        if (!betaKomb.Hesaplandi) eksik.Add(Resources.KazikTemelleriCoreStringsTr.Cy());
        if (!metraj.Hesaplandi) eksik.Add(Resources.KazikTemelleriCoreStringsTr.JP());
        if (!kanca.Hesaplandi) eksik.Add(Resources.KazikTemelleriCoreStringsTr.ca());
        // The fields are completed before the docx is generated from the template.
        alan.Tamamla();
        var docxP = Path.Combine(klasor, Resources.KazikTemelleriCoreStringsTr.kc());
        var sonuc = DocxSablon.Uret(sablonP, docxP, alan, eksikToken: eksik);
        var resimler = RaporSekilleri.Kur(c, duseyTam, grupSonuc, kin, tasz);
        // Images are added to the docx only after it has been produced from the template. The
        // shared document converter then runs on that same file.
        var eklenen = DocxResimEkle.EkleGruplu(docxP, resimler, Resources.KazikTemelleriCoreStringsTr.kD());
        QuadeLin.Ortak.OrtakBelgeCevirici.Dosya(docxP);
        dosyalar.Add(docxP);

        var ozet = Path.Combine(klasor, Resources.KazikTemelleriCoreStringsTr.kd());
        File.WriteAllText(ozet, string.Join(Environment.NewLine,
            Resources.KazikTemelleriCoreStringsTr.kE(), Resources.KazikTemelleriCoreStringsTr.A(),
            Resources.KazikTemelleriCoreStringsTr.ke() + sonuc.DoldurulanAdet + Resources.KazikTemelleriCoreStringsTr.kF(),
            Resources.KazikTemelleriCoreStringsTr.kf() + sonuc.EksikTokenlar.Count + Resources.KazikTemelleriCoreStringsTr.kF() +
                (sonuc.EksikTokenlar.Count > 0 ? Resources.KazikTemelleriCoreStringsTr.fG() + string.Join(Resources.KazikTemelleriCoreStringsTr.cf(), sonuc.EksikTokenlar.Take(40)) : Resources.KazikTemelleriCoreStringsTr.A()),
            Resources.KazikTemelleriCoreStringsTr.kG() + eklenen + Resources.KazikTemelleriCoreStringsTr.kF(),
            Resources.KazikTemelleriCoreStringsTr.kg() + string.Join(Resources.KazikTemelleriCoreStringsTr.cf(), eksik),
            Resources.KazikTemelleriCoreStringsTr.A(),
            Resources.KazikTemelleriCoreStringsTr.kH(),
            Resources.KazikTemelleriCoreStringsTr.kh(),
            Resources.KazikTemelleriCoreStringsTr.A(),
            Resources.KazikTemelleriCoreStringsTr.kI(),
            Resources.KazikTemelleriCoreStringsTr.A(),
            Resources.KazikTemelleriCoreStringsTr.ki(),
            Resources.KazikTemelleriCoreStringsTr.kJ()));
        dosyalar.Add(ozet);
        return dosyalar;
    }

    /// <summary>
    /// Örnek proje modeli: kıyaslama iskeleti üzerine 9×9 m temel alanı, rapor kimliği,
    /// yapı yükleri, periyotlar ve birim fiyatlar.
    /// </summary>
    public static KazikTemelleri.Proje.KazikProjeModeli Kur()
    {
        // The model starts from a benchmark skeleton and is overridden with the name, a 9 by 9 m
        // rectangular area and report identity fields.
        var m = KiyaslamaOrnekleri.Tbdy16CIskelet().Model;
        m.Ad      = Resources.KazikTemelleriCoreStringsTr.kj();
        m.Alan    = KazikTemelleri.Domain.TemelAlani.Dikdortgen(9, 9);
        m.Kimlik  = new RaporKimligi
        {
            ProjeAdi = Resources.KazikTemelleriCoreStringsTr.kK(), Il = Resources.KazikTemelleriCoreStringsTr.kk(), Ilce = Resources.KazikTemelleriCoreStringsTr.kL(),
            Mahalle = Resources.KazikTemelleriCoreStringsTr.kl(), Pafta = Resources.KazikTemelleriCoreStringsTr.kM(), Ada = Resources.KazikTemelleriCoreStringsTr.km(),
            Parsel = Resources.KazikTemelleriCoreStringsTr.cI(), ArsaAlaniM2 = Resources.KazikTemelleriCoreStringsTr.kN(),
            YapiKullanimi = Resources.KazikTemelleriCoreStringsTr.kn(), TasiyiciSistem = Resources.KazikTemelleriCoreStringsTr.kO(),
            Muellif = Resources.KazikTemelleriCoreStringsTr.ko(),
            Firma = Resources.KazikTemelleriCoreStringsTr.ko(),
            RaporTarihi = DateTime.Now.ToString(Resources.KazikTemelleriCoreStringsTr.Dc()), Revizyon = Resources.KazikTemelleriCoreStringsTr.kP(),
            Kaynak = Resources.KazikTemelleriCoreStringsTr.kp()
        };

        // Fixed sample loads: 18000 and 4500 kN vertical, plus two lateral sets of 2400 kN
        // horizontal with a 9000 kN·m moment, one in each plan direction.
        m.YapiYukleri = new YukSeti
        {
            G   = new YapiYuku { VKn = 18000 },
            Q   = new YapiYuku { VKn = 4500 },
            Ex  = new YapiYuku { HxKn = 2400, MyKnM = 9000 },
            Ey  = new YapiYuku { HyKn = 2400, MxKnM = 9000 },
            SdsG = 1.0,
            KolKaynagi = YatayKolKaynagi.RadyeUstu
        };

        // These settings override the skeleton's values for the two periods and the unit prices
        // used in the quantity take-off.
        m.Ayarlar.TYapiS  = 0.6;
        m.Ayarlar.TZeminS = 0.45;
        m.Ayarlar.DonatiFiyatiTlTon = 32000;
        m.Ayarlar.BetonFiyatiTlM3   = 3200;
        m.Ayarlar.DelgiFiyatiTlM    = 450;

        return m;
    }

    /// <summary>
    /// Gösterim zarfı: kazık boyunca 41 derinlik noktasında, üst kotta 0.06/0.075/0.048 olup
    /// kazık ucunda sıfıra doğrusal azalan üç kayıt.
    /// </summary>
    public static KazikTemelleri.Hesap.ZarfTakimi GosterimZarfi(KazikTemelleri.Proje.KazikProjeModeli m)
    {
        var zarf = new KazikTemelleri.Hesap.ZarfTakimi();
        zarf.KayitAdlari.Add(Resources.KazikTemelleriCoreStringsTr.kQ()); zarf.KayitAdlari.Add(Resources.KazikTemelleriCoreStringsTr.kq()); zarf.KayitAdlari.Add(Resources.KazikTemelleriCoreStringsTr.kR());
        // The same resource note also appears in the summary text file written by Yaz.
        zarf.Notlar.Add(Resources.KazikTemelleriCoreStringsTr.kh());
        double y0 = m.Kazik.UstKotM, boy = m.Kazik.BoyM;
        var katsayi = new[] { 0.06, 0.075, 0.048 };
        const int n = 41;
        for (int i = 0; i < n; i++)
        {
            // Depth runs from 0 to the full pile length in 40 equal steps. With a 20 m pile, i =
            // 10 gives z = 5 m, a factor of 0.75 and a first-record value of 0.045.
            double z = boy * i / (n - 1.0);
            var r = new double[3];
            for (int k = 0; k < 3; k++)
                r[k] = katsayi[k] * Math.Max(0.0, 1.0 - z / boy);
            // Rows are stored against elevation, which is the top level minus depth, not against
            // depth itself.
            zarf.Satirlar.Add((y0 - z, r));
        }
        // Setting this flag marks the rows as having depth values.
        zarf.DerinlikOkundu = true;
        return zarf;
    }
}
