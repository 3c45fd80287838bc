/*
 * Builds the text reports and charts for the analysis tab's pile-head load envelope, reinforcement
 * selection, lateral spreading, pile–raft connection and group settlement steps. Each step reads
 * the shared project through bagliPlan, and some also read the stored lateral result yanalSonuc.
 * Each step then hands a summary string and its note lines to the two-argument A overload.
 * Reinforcement selection with uygula set writes the proposal into the project's pile model, and
 * later steps read that model. The spreading and settlement steps redraw egriTuvali only when they
 * produce plottable data; otherwise the canvas keeps its previous contents.
 */
using QuadeLin.Cizim;
using QuadeLin.Ortak;
using KazikTemelleri.Domain;
using KazikTemelleri.Hesap;
using KazikTemelleri.Proje;

namespace KazikTemelleri.Ui.Sekmeler;

public sealed partial class AnalizSekmesi : UserControl
{
    // ---------- kazık başı yük zarfı ----------
    private void ZarfOzeti()
    {
        ZarfSonucu? zarf = bagliPlan.SonYukZarfi;
        // A missing or empty envelope ends the method early with a fixed set of notes, so the
        // table below never runs on zero piles.
        if (zarf == null || zarf.Kaziklar.Count == 0)
        { A(bci.bni(), new[] { bci.bnj(), bci.bnf(), bci.bng(), bci.bnk() }); return; }
        List<string> notlar = new() { bci.bnj() };
        notlar.AddRange(zarf.Notlar);
        notlar.Add("");
        notlar.Add(OrtakDil.K("Kritik kazıklar (|N|maks büyükten):", Array.Empty<object?>()));
        // Piles are ranked by the magnitude of their maximum axial force, so a pile at -450 kN
        // lists above one at +300 kN. Kisalt trims long combination names to 29 characters plus an
        // ellipsis, which keeps the 30-character column aligned.
        foreach (KazikZarfi k in zarf.Kaziklar.OrderByDescending(a => Math.Abs(a.NMaksKn)))
            notlar.Add($"  {k.No,5}  {k.X,6:0.00}  {k.Y,6:0.00}  {k.NMaksKn,8:0.0} [{Kisalt(k.NMaksKombinasyon, 30),-30}  {k.NMinKn,7:0.0}  {k.HMaksKn,7:0.0}  {k.NServisKn,8:0.0}");
        string ozet = $"{zarf.Kombinasyonlar.Count} kombinasyon tarandı; kazık başı tasarım |N|maks = {zarf.EnBuyukNKn:0.0} kN, Nmin = {zarf.EnKucukNKn:0.0} kN";
        ozet += zarf.CekmeVar ? " — ÇEKME DETECTED (çekme modalı ve 30° katsayısına bakın)" : "";
        ozet += $"; H maks = {zarf.EnBuyukHKn:0.0} kN";
        A(ozet, notlar);
    }

    // ---------- eğilme / kesme / boyutlandırma ----------
    /// <summary>Metin verilen uzunluktan uzunsa kırpıp sonuna üç nokta koyar.</summary>
    private static string Kisalt(string metin, int uzunluk) => metin.Length > uzunluk ? metin[..(uzunluk - 1)] + '…' : metin;

    /// <summary>
    /// When uygula is true and a proposal exists, the proposed reinforcement is written in place
    /// into proje.Kazik.Donati. The pile's yield moment is then recomputed from it.
    /// </summary>
    private void A(bool uygula)
    {
        // -- eğilme momenti / kesme kaynağı: varsa yanal panelin zarf değerleri,
        // yoksa kullanıcı değerleri
        KazikProjeModeli proje = bagliPlan.Proje;
        // Design actions come from the lateral result when one exists. Otherwise they fall back to
        // the numeric input boxes.
        double moment = yanalSonuc != null ? yanalSonuc.MaksMomentKnM : (double)derinlikKutusu.Value;
        // The shear is the largest magnitude in the shear array regardless of sign, so [-80, 50]
        // gives 80. An empty array uses the box value instead.
        double kesme = yanalSonuc != null && yanalSonuc.KesmeKn.Length > 0
            ? Math.Abs(yanalSonuc.KesmeKn.Max(Math.Abs))
            : (double)momentKutusu.Value;
        // -- donatı seçimi
        DonatiSecimSonucu secim = DonatiSecimi.Sec(proje.Kazik, EksenelYukKn(), moment, kesme, proje.Dts, proje.Ayarlar.PaspayiCm,
            proje.Kazik.Donati.CelikSinifi, proje.Ayarlar.IcHalkaAdedi, proje.Ayarlar.IcHalkaCapiMm);
        List<string> notlar = new() { bci.bkf() };
        notlar.AddRange(secim.Notlar);
        // The candidate table is added only when the selection returned candidates.
        if (secim.Adaylar.Count > 0)
        {
            notlar.Add("");
            notlar.Add(bci.bmd());
            foreach (DonatiAdayi aday in secim.Adaylar)
                notlar.Add($"  {aday.Ad,-24}  {aday.AsCm2,8:0.0}  {aday.Oran * 100,5:0.000}  {aday.MrKnM,8:0.0}  {aday.PmOrani,6:0.000}  {aday.KesmeOrani,6:0.000}");
        }
        // -- önerilen donatıyı ÇÖZÜMLEMEDE kullan
        if (uygula && secim.Oneri != null)
        {
            KazikDonatisi donati = proje.Kazik.Donati;
            donati.Var = true;
            donati.CubukAdedi = secim.Oneri.CubukAdedi;
            donati.CubukCapiMm = secim.Oneri.CubukCapiMm;
            donati.FretCapiMm = secim.Oneri.FretCapiMm;
            donati.FretAraligiCm = secim.Oneri.FretAraligiCm;
            donati.PaspayiCm = proje.Ayarlar.PaspayiCm;
            donati.IcHalkaAdedi = secim.Oneri.IcHalkaAdedi;
            donati.IcHalkaCapiMm = secim.Oneri.IcHalkaCapiMm;
            // The inner-ring length is reset to zero first, so a value from an earlier run cannot
            // remain when IcHalkaVar is false.
            donati.IcHalkaBoyuM = 0d;
            if (donati.IcHalkaVar)
            {
                YanalSonucu? panel = yanalSonuc;
                double[]? kot = panel?.KotM;
                // The lateral profile is used only with at least two elevations and a moment array
                // of matching length. Elevations become depths below the first one, clamped at
                // zero, so KotM [10, 8, 5] gives depths [0, 2, 5].
                if (panel != null && kot != null && kot.Length > 1 && panel.MomentKnM.Length == panel.KotM.Length)
                {
                    (double boyu, _, string hNotu) = KazikBetonarme.IcHalkaBolgesi(
                        proje.Kazik, EksenelYukKn(), kot.Select(k => Math.Max(0d, panel.KotM[0] - k)).ToArray(),
                        panel.MomentKnM);
                    // If the computed zone length is effectively zero, two pile diameters are used
                    // instead, e.g. 2.4 m for a 1.2 m pile.
                    donati.IcHalkaBoyuM = boyu > 1e-6 ? boyu : 2d * proje.Kazik.CapM;
                    notlar.Add("");
                    notlar.Add(hNotu);
                    // iç halka kesim kontrolü
                    KazikBetonarme.IcHalkaKesimSonucu kesim = KazikBetonarme.IcHalkaKesimKontrolu(
                        proje.Kazik, EksenelYukKn(), kot.Select(k => Math.Max(0d, panel.KotM[0] - k)).ToArray(), panel.MomentKnM);
                    notlar.AddRange(kesim.Notlar);
                }
                else
                {
                    // Without a usable lateral profile, the default is the larger of two diameters
                    // and 3 m. A 1.0 m pile gives 3 m, and a 2.0 m pile gives 4 m.
                    donati.IcHalkaBoyuM = Math.Max(2d * proje.Kazik.CapM, 3d);
                    notlar.Add("");
                    notlar.Add(OrtakDil.K("    Yanal panel yok — iç halka bölgesi varsayılan {0} m alınır.", donati.IcHalkaBoyuM));
                }
            }
            donati.Kaynak = DonatiKaynagi.Secim;
            // MyUygula runs only after every reinforcement field is set, because the yield moment
            // reported on the next lines is read from the updated pile.
            KazikBetonarme.MyUygula(proje.Kazik, EksenelYukKn());
            notlar.Add("");
            notlar.Add(OrtakDil.K("{0} çözümleme donatısı olarak atandı. Akma momenti: {1} kN·m.", secim.Oneri.Ad, proje.Kazik.AkmaMomentiKnM));
        }
        else if (uygula)
            notlar.Add(bci.bmc());

        A(secim.Hesaplandi ? $"{secim.Oneri.Ad} önerildi. As = {secim.Oneri.AsCm2:0.0} cm²  |  PM = {secim.Oneri.PmOrani:0.000}" + (uygula ? "  — analiz momenti/kontrolü yok, atanmadı." : "") : "Kazık için önerilebilir donatı bulunamadı.", notlar);
    }

    /// <summary>Yanal yayılma (+ donatı varsa taban momentinde kesit çözümü).</summary>
    private void YanalYayilmaAnalizi()
    {
        KazikProjeModeli proje = bagliPlan.Proje;
        // The spreading calculation works on the project converted by HesapProjesi, with the
        // project's own Cs coefficient.
        YayilmaSonucu sonuc = YanalYayilma.Hesapla(proje.HesapProjesi(), proje.YayilmaCsKatsayisi);
        List<string> notlar = new() { bci.bla() };
        notlar.AddRange(sonuc.Notlar);
        if (sonuc.Satirlar.Count > 0)
        {
            notlar.Add("");
            notlar.Add(bci.bkj());
            foreach (YayilmaSatiri satir in sonuc.Satirlar)
                notlar.Add($"  {satir.DerinlikM,9:0.00}  {satir.Tabaka,-16}  {(satir.Sivilasti ? "Sıvılaşma" : "Durağan "),-9}  {satir.SigmaVKpa,8:0.0}  {satir.QKnM,8:0.0}");
        }
        // The section is solved only when the pile has reinforcement. It uses the spreading base
        // moment, passes zero in the fourth argument, and shows only the first four notes.
        if (sonuc.Hesaplandi && proje.Kazik.Donati.Var)
        {
            BetonarmeSonucu betonarme = KazikBetonarme.Coz(proje.Kazik, EksenelYukKn(), sonuc.TabanMomentiKnM, 0d, true);
            notlar.Add("");
            notlar.Add(bci.bkc());
            notlar.AddRange(betonarme.Notlar.Take(4));
        }
        A(sonuc.Hesaplandi ? $"{sonuc.ToplamKuvvetKn:0.0} kN · Taban M = {sonuc.TabanMomentiKnM:0.0} kN·m" : bci.blb(), notlar);
        // The q–depth chart is redrawn only for a successful result with rows, and depth is
        // plotted increasing downward.
        if (sonuc.Hesaplandi && sonuc.Satirlar.Count > 0)
        {   // grafik: q(derinlik)
            egriTuvali.Temizle();
            egriTuvali.BaslikX = bci.bko();
            egriTuvali.BaslikY = bci.bkp();
            egriTuvali.YAsagiPozitif = true;
            egriTuvali.SeriEkle(new EgriTuvali.Seri(bci.bkk(), sonuc.Satirlar.Select(k => (k.DerinlikM, k.QKnM)).ToList(), seriRenkleri[4], false, EgriTuvali.Bicim.Cizgi, 8f, null));
        }
    }

    /// <summary>Kazık–radye birleşimi: zımbalama ve çekme ankrajı denetimi.</summary>
    private void KazikRadyeBirlesimi()
    {
        KazikProjeModeli proje = bagliPlan.Proje;
        ZarfSonucu? zarf = bagliPlan.SonYukZarfi;
        // The envelope counts as present only when it exists and lists at least one pile.
        bool zarfVar = zarf?.Kaziklar != null && zarf.Kaziklar.Count > 0;
        // Without an envelope, the compression design load comes from EksenelYukKn() and tension is taken as
        // zero.
        double nTasarim = zarfVar ? zarf!.EnBuyukNKn : EksenelYukKn();
        // Tension is the negated minimum axial force, floored at zero. Nmin = -120 kN gives T =
        // 120 kN, and Nmin = +40 kN gives T = 0.
        double nCekme = zarfVar ? Math.Max(0d, -zarf!.EnKucukNKn) : 0d;
        BirlesimSonucu birlesim = BaslikBirlesimi.Denetle(proje.Kazik, proje.RadyeKalinlikM, proje.RadyeBetonSinifi,
            nTasarim, nCekme, 5d, 20d,
            proje.Ayarlar.Ankraj, proje.Ayarlar.KancaAzaltmaCarpani, proje.Ayarlar.BaslikliAzaltmaCarpani);
        List<string> notlar = new() { bci.bld() };
        notlar.Add(zarfVar ? $"Basınç tasarım yükü = kaziklar zarfı2 {nTasarim:0.0} kN; çekme T = {nCekme:0.0} kN yerleşimden." : bci.bmf(nTasarim));
        notlar.AddRange(birlesim.Notlar);
        // An anchorage length of effectively zero is reported as no tension rather than as pass or
        // fail.
        A(!birlesim.Hesaplandi ? bci.blc() : $"Zımbalama oranı = {birlesim.ZimbalamaOrani:0.000}" + (birlesim.ZimbalamaSagliyor ? bci.bmg() : bci.bmh()) + $". Ankraj boyu = {birlesim.AnkrajBoyuM:0.00} m" + (birlesim.AnkrajBoyuM > 1e-9 ? birlesim.AnkrajSagliyor ? bci.bmg() : bci.bmh() : " — çekme yok"), notlar);
    }

    /// <summary>Gruplu oturma ve oturmanın zamana bağlı gelişimi.</summary>
    private void GrupluOturmaAnalizi()
    {
        KazikProjeModeli proje = bagliPlan.Proje;
        KazikProjesi hesapProjesi = proje.HesapProjesi();
        List<KazikYeri> kaziklar = proje.Kaziklar;
        // Group settlement needs at least two piles. With fewer, the method reports and returns.
        if (kaziklar.Count < 2)
        { A(bci.bmj(), new[] { bci.bmi() }); return; }
        double cap = proje.Kazik.CapM;
        // Footprint widths are the span of the pile centres plus one diameter, so centres from x =
        // 0 to 3 m with D = 0.8 m give 3.8 m.
        double genislikX = kaziklar.Max(k => k.X) - kaziklar.Min(k => k.X) + cap;
        double genislikY = kaziklar.Max(k => k.Y) - kaziklar.Min(k => k.Y) + cap;
        GrupOturmasiSonucu oturma = GrupOturmasi.Hesapla(hesapProjesi, (double)grupKutusu.Value, genislikX, genislikY,
            0d, 0d);
        if (!oturma.Hesaplandi)
        { A(bci.bmk(), oturma.Notlar); return; }
        // The depth of the last settlement slice feeds the time calculation. If there are no
        // slices, zero is used.
        double sonDerinlik = oturma.Dilimler.Count > 0 ? oturma.Dilimler[^1].Item1 : 0d;
        ZamanSonucu zaman = OturmaZamani.Hesapla(proje.Zemin, proje.Kazik, oturma.OturmaM, sonDerinlik);
        List<string> notlar = new() { bci.bmn() };
        // Settlement is stored in metres and shown in millimetres.
        notlar.Add(bci.bml(oturma.OturmaM * 1000d, $"  |  " + bci.bmm(sonDerinlik)));
        notlar.AddRange(zaman.Notlar);
        if (zaman.Hesaplandi)
        {
            notlar.Add("");
            notlar.Add(bci.blf());
            // Only points at even indices are listed, which halves the length of the table.
            foreach (ZamanNoktasi nokta in zaman.Egri.Where((a, k) => k % 2 == 0))
                notlar.Add($"  {nokta.Yil,7:0.00}  {nokta.YuzdeU,9:0.0}  {nokta.OturmaM * 1000,12:0.0}");
        }
        A(!zaman.Hesaplandi ? bci.ble() : $"t50 = {zaman.T50Yil:0.00} yıl, t90 = {zaman.T90Yil:0.00} yıl. δult = {oturma.OturmaM * 1000:0.0} mm ", notlar);
        // The consolidation chart is drawn only after a successful time calculation. On failure
        // the method returns after the summary.
        if (!zaman.Hesaplandi) return;
        // grafik: konsolidasyon yüzdesi – zaman
        egriTuvali.Temizle();
        egriTuvali.BaslikX = bci.blg();
        egriTuvali.BaslikY = bci.blh();
        egriTuvali.YAsagiPozitif = true;
        egriTuvali.SeriEkle(new EgriTuvali.Seri(bci.bmp(), zaman.Egri.Select(a => (a.Yil, a.YuzdeU)).ToList(), seriRenkleri[2], false, EgriTuvali.Bicim.Cizgi, 8f, null));
    }
}
