/*
 * Fills two controls of the improvement tab from a project model: a grid with one row of composite
 * soil values per entry from KompozitZemin.Hesapla, and a list of checks and method-specific
 * warnings. The list method first runs a fixed set of pass/fail checks through KontrolSatiri, all
 * sharing one counter passed by ref. It then appends optional sections chosen by the improvement
 * method, the cap-guard setting, the last liquefaction result and whether columns and soil exist.
 * The summary line is inserted at index 0 last, so it appears first but reflects every check above
 * it.
 */
using ZeminIyilestirme.Domain;
using ZeminIyilestirme.Iyilestirme;
using ZeminIyilestirme.Plan;

namespace ZeminIyilestirme.Ui.Sekmeler;

public sealed partial class IyilestirmeSekmesi : UserControl
{
    /// <summary>
    /// Kompozit zemin sonuçlarını DataGridView'e yazar.
    /// </summary>
    private void KompozitTablosunuDoldur(ProjeModeli p)
    {
        // Rows are cleared first so each refill replaces the grid instead of appending to the
        // previous results.
        alt2Tablo3.Rows.Clear();

        foreach (var k in KompozitZemin.Hesapla(p))
        {
            var r = BosSatir(alt2Tablo3);
            r.Cells[Ceviri.SutunTabaka].Value        = k.TabakaAdi;
            r.Cells[Ceviri.SutunSinif].Value         = k.ZeminSinifi;
            r.Cells[Ceviri.SutunAr].Value            = Goster(k.Ar, Ceviri.ArBicimi);
            // Unit weights in kN/m³ are divided by g = 9.807 to show mass-based units; for example
            // 19.6 kN/m³ appears as about 2.0.
            r.Cells[Ceviri.SutunGamaZemin].Value     = Goster(k.GamaZeminKnM3 / 9.807, Ceviri.SayiBicimi);
            r.Cells[Ceviri.SutunGamaKolon].Value     = Goster(k.GamaKolonKnM3 / 9.807, Ceviri.SayiBicimi);
            r.Cells[Ceviri.SutunGamaKomp].Value      = Goster(k.GamaKompKnM3 / 9.807,  Ceviri.KompBicimi);
            // Cohesion in kPa is scaled by the same 9.807 factor, so 98.07 kPa is shown as 10.
            r.Cells[Ceviri.SutunCZemin].Value        = Goster(k.CZeminKpa / 9.807,     Ceviri.SayiBicimi);
            r.Cells[Ceviri.SutunCKolon].Value        = Goster(k.CKolonKpa / 9.807,     Ceviri.SayiBicimi);
            r.Cells[Ceviri.SutunCKomp].Value         = Goster(k.CKompKpa  / 9.807,     Ceviri.KompBicimi);
            r.Cells[Ceviri.SutunFiZemin].Value       = Goster(k.FiZemin,               Ceviri.HassasBicim);
            r.Cells[Ceviri.SutunFiKolon].Value       = Goster(k.FiKolon,               Ceviri.HassasBicim);
            r.Cells[Ceviri.SutunFiKomp].Value        = Goster(k.FiKomp,                Ceviri.SayiBicimi);
            // Moduli are stored in kPa and shown divided by 1000, so 25000 kPa appears as 25.
            r.Cells[Ceviri.SutunEZemin].Value        = Goster(k.EZeminKpa / 1000.0,    Ceviri.SayiBicimi);
            r.Cells[Ceviri.SutunEKolon].Value        = Goster(k.EKolonKpa / 1000.0,    Ceviri.HassasBicim);
            r.Cells[Ceviri.SutunEKomp].Value         = Goster(k.EKompKpa  / 1000.0,    Ceviri.SayiBicimi);
            r.Cells[Ceviri.SutunBetaE].Value         = Goster(k.BetaE,                 Ceviri.HassasBicim);
            r.Cells[Ceviri.SutunModulerOran].Value   = Goster(k.ModulerOran,           Ceviri.HassasBicim);
            r.Cells[Ceviri.SutunModulArtisi].Value   = Goster(k.ModulArtisi,           Ceviri.SayiBicimi);

            // Çok yüksek modüler oran (>100): vurgulayıp görünür kıl.
            if (k.ModulerOran > 100)
            {
                r.Cells[Ceviri.SutunModulerOran].Style.ForeColor = Tema.Uyari;
            }
        }
    }
    private void UyariListesiniDoldur(ProjeModeli p)
    {
        // The list is rebuilt from scratch, and uyariSayisi is only changed through the ref
        // argument of the KontrolSatiri calls below.
        ustListe.Items.Clear();
        int uyariSayisi = 0;

        if (p.Yontem == IyilestirmeYontemi.Enjeksiyon)
        {
            // The grout suitability block is placed before the general checks so it appears
            // directly under the summary line inserted at the end.
            var uygunluk = EnjeksiyonUygunluk.Degerlendir(p);
            // The prefix follows the suitability status, and any unlisted status falls back to
            // Belirsiz.
            string durumSeridi = uygunluk.Durum switch
            {
                UygunlukDurumu.Uygun    => Tamam,
                UygunlukDurumu.Sinirda  => Uyari,
                UygunlukDurumu.Uygunsuz => Hata,
                _                       => Belirsiz,
            };
            ustListe.Items.Add(Ceviri.KontrolEnjeksiyonBaslik);
            ustListe.Items.Add(Ceviri.Girinti + durumSeridi + uygunluk.Ozet);
            foreach (string mesaj in uygunluk.Mesajlar)
                ustListe.Items.Add(Ceviri.AkisSembol + mesaj);
            // An extra line is added only for the Uygunsuz status; Sinirda gets just its prefix.
            if (uygunluk.Durum == UygunlukDurumu.Uygunsuz)
                ustListe.Items.Add(Ceviri.KontrolEnjeksiyonUygunsuz);
            ustListe.Items.Add(BaslikMetni);
        }

        KontrolSatiri(p.Alan.Var,
            Ceviri.KontrolAlan + p.Alan.AlanM2.ToString(Ceviri.SayiBicimi) + Ceviri.KontrolAlanSon, ref uyariSayisi);
        KontrolSatiri(p.Zemin.Var,
            Ceviri.KontrolZemin + p.Zemin.Tabakalar.Count + Ceviri.KontrolZeminSon, ref uyariSayisi);
        KontrolSatiri(p.Zemin.SuVar,
            !p.Zemin.SuVar
                ? Ceviri.KontrolSuYok
                : Ceviri.KontrolSu + ((p.Zemin.Var ? p.Zemin.UstKotM : 0) - p.Zemin.SuKotuM).ToString(Ceviri.SayiBicimi) + Ceviri.KontrolSuSon,
            ref uyariSayisi);
        KontrolSatiri(p.Kurallar.Count > 0,
            Ceviri.KontrolKural + p.Kurallar.Count + Ceviri.Kapanis, ref uyariSayisi);
        KontrolSatiri(p.Kolonlar.Count > 0,
            Ceviri.KontrolKolon + p.Kolonlar.Count + Ceviri.KontrolKolonSon, ref uyariSayisi);
        KontrolSatiri(p.Zemin.SptKayitlari.Count > 0,
            p.Zemin.SptKayitlari.Count <= 0
                ? Ceviri.KontrolSptYok
                : p.Zemin.SptKayitlari.Count + Ceviri.KontrolSptSon,
            ref uyariSayisi);
        // This check passes if at least one SPT record or at least one layer satisfies its
        // usability predicate.
        KontrolSatiri(p.Zemin.SptKayitlari.Any(SptKaydiKullanilir) || p.Zemin.Tabakalar.Any(TabakaKullanilir),
            Ceviri.KontrolZeminVerisi, ref uyariSayisi);
        // A small tolerance is used instead of zero, so loads of 1e-9 kPa or less fail this check.
        KontrolSatiri(p.YapiYukuKpa > 1e-9,
            Ceviri.KontrolYapiYuku + p.YapiYukuKpa.ToString(Ceviri.HassasBicim) + Ceviri.KontrolYapiYukuSon, ref uyariSayisi);

        // Only the first rule's minimum net clearance is used as the spacing for the overlap
        // search, and 0 is used when there are no rules.
        double kenar = p.Kurallar.Count > 0 ? p.Kurallar[0].EnAzNetAciklikM : 0;
        var cakisan = Yerlesim.CakismalariBul(p.Kolonlar, kenar);
        KontrolSatiri(cakisan.Count == 0,
            cakisan.Count != 0 ? cakisan.Count + Ceviri.KontrolCakismaSon : Ceviri.KontrolCakismaYok,
            ref uyariSayisi);
        // At most ten overlap messages are listed, while the check line above still reports the
        // full count.
        foreach (string cakisma in cakisan.Take(10))
            ustListe.Items.Add(Ceviri.AkisSembol + cakisma);

        // Küçük çap rehavetini ÖNLE.
        if (p.Ayarlar.CapBekcisiAcik && p.Zemin.Var)
        {
            // The diameter guard runs only when the setting is on, soil data exists and at least
            // one rule is active; an empty result adds no section.
            if (p.Kurallar.Any(kr => kr.Aktif))
            {
                var capSonuclari = CapBekcisi.Degerlendir(p);
                if (capSonuclari.Count > 0)
                {
                    ustListe.Items.Add(BaslikMetni);
                    ustListe.Items.Add(Ceviri.KontrolCapBaslik + CapBekcisi.SistemAdi(p.Jet.Sistem) + Ceviri.KontrolCapBaslikSon);
                    foreach (var c in capSonuclari)
                    {
                        string serit = c.Durum == CapBekcisiDurumu.Yeterli ? Tamam
                                     : c.Durum == CapBekcisiDurumu.Sinirda   ? Uyari
                                     : Hata;
                        // Multi-line messages are split on newlines, and each part is trimmed at
                        // its end to remove a trailing carriage return.
                        foreach (var satir in c.Mesaj.Split('\n'))
                        {
                            ustListe.Items.Add(Ceviri.Girinti + serit + satir.TrimEnd());
                            // After the first line the prefix becomes a plain indent, so only the
                            // first line of each message shows the status marker.
                            serit = Ceviri.Girinti;
                        }
                    }
                }
            }
        }

        if (p.Yontem == IyilestirmeYontemi.JetGrout)
        {
            ustListe.Items.Add(BaslikMetni);
            ustListe.Items.Add(Ceviri.KontrolBetonKolonNot);
            ustListe.Items.Add(Ceviri.KontrolTasKolonNot);
        }

        // Grup etkisi.
        var gruplar = GrupEtkisi.Hesapla(p);
        if (gruplar.Count > 0)
        {
            ustListe.Items.Add(BaslikMetni);
            ustListe.Items.Add(Ceviri.KontrolGrupBaslik);
            foreach (var g in gruplar)
            {
                // A group whose determining case equals the design label gets the Uyari prefix,
                // and every other group gets Tamam.
                string serit = g.Belirleyici == Ceviri.KontrolGrupBelirleyiciTasarim ? Uyari : Tamam;
                ustListe.Items.Add(Ceviri.Girinti + serit + ZiDil.K(Ceviri.KontrolGrupAyrinti,
                    g.KuralNo, g.KolonAdedi, g.SD, g.Eta, g.GrupTasarimTon, g.Belirleyici));
                foreach (var not in g.Notlar)
                    ustListe.Items.Add(Ceviri.AkisSembol + not);
            }
        }

        if (p.Yontem == IyilestirmeYontemi.Dsm)
        {
            var enerji = DsmEnerji.Degerlendir(p);
            ustListe.Items.Add(BaslikMetni);
            ustListe.Items.Add(Ceviri.KontrolDsmBaslik);
            // Belirsiz is used when the energy check could not be computed; otherwise the prefix
            // is Tamam or Hata depending on Yeterli. Only the first message line carries it.
            string serit = !enerji.Hesaplandi ? Belirsiz : enerji.Yeterli ? Tamam : Hata;
            foreach (string mesaj in enerji.Mesajlar)
            {
                ustListe.Items.Add(Ceviri.Girinti + serit + mesaj);
                serit = Ceviri.Girinti;
            }
        }

        if (p.Yontem == IyilestirmeYontemi.Enjeksiyon)
        {
            // The Vs target section needs an active rule and a computed result; otherwise nothing
            // is added.
            if (p.Kurallar.Any(kr => kr.Aktif))
            {
                var vs = VsHedefi.Hesapla(p);
                if (vs.Hesaplandi)
                {
                    ustListe.Items.Add(BaslikMetni);
                    ustListe.Items.Add(Ceviri.KontrolVsBaslik);
                    foreach (string not in vs.Notlar) ustListe.Items.Add(Ceviri.Girinti + not);
                    foreach (var satir in vs.Satirlar)
                    {
                        // Each depth row is formatted by its status: a target row shows CSR and
                        // required and target Vs, and any other status shows its note.
                        string metin = satir.Durum switch
                        {
                            VsHedefi.SatirDurumu.Hedefli
                                => ZiDil.K(Ceviri.KontrolVsHedef, satir.DerinlikM, ZiDil.C(satir.Tabaka),
                                    satir.Csr, satir.GerekliVsMs, satir.HedefVsMs, vs.HedefKatsayisi),
                            VsHedefi.SatirDurumu.Gosterilemez
                                => ZiDil.K(Ceviri.KontrolVsSinirDisi, satir.DerinlikM, ZiDil.C(satir.Tabaka), satir.Not),
                            _ => ZiDil.K(Ceviri.KontrolVsOlcumYok, satir.DerinlikM, ZiDil.C(satir.Tabaka), satir.Not),
                        };
                        ustListe.Items.Add(Ceviri.Girinti + metin);
                    }
                }
            }
        }

        // The last liquefaction result is read once; when it is null, both the liquefaction and
        // the settlement sections are skipped.
        var sivilasma = SonSivilasma;
        if (sivilasma is not null)
        {
            ustListe.Items.Add(BaslikMetni);
            ustListe.Items.Add(Ceviri.KontrolSivilasmaBaslik);
            foreach (var not in sivilasma.Notlar)
                ustListe.Items.Add(Ceviri.Girinti + not);

            // Settlement is computed from the same liquefaction result, so before/after values
            // match the notes listed above.
            var oturma = SivilasmaOturmasi.Hesapla(p, sivilasma);
            if (oturma.Hesaplandi)
            {
                ustListe.Items.Add(BaslikMetni);
                ustListe.Items.Add(Ceviri.KontrolOturmaBaslik);
                foreach (string not in oturma.Notlar) ustListe.Items.Add(Ceviri.Girinti + not);
                // Only rows accepted by OturmaSatiriGosterilir are listed.
                foreach (var satir in oturma.Satirlar.Where(OturmaSatiriGosterilir))
                {
                    string metin =
                        $"{Ceviri.OturmaSatirBasi}{(-satir.KotM).ToString(Ceviri.KotBicimi),5}{Ceviri.Ayrac}{satir.Tabaka,-12}{Ceviri.SutunAyraci}" +
                        $"{Ceviri.OturmaFs}{satir.FsOnce.ToString(Ceviri.SayiBicimi)}{Ceviri.Ok}{satir.FsSonra.ToString(Ceviri.SayiBicimi)}{Ceviri.SutunAyraci}" +
                        $"{Ceviri.OturmaEv}{(satir.EvOnce * 100).ToString(Ceviri.SayiBicimi)}{Ceviri.OturmaEvOk}{(satir.EvSonra * 100).ToString(Ceviri.SayiBicimi)}{Ceviri.SutunAyraci}" +
                        $"{Ceviri.OturmaCm}{satir.OturmaOnceCm.ToString(Ceviri.SayiBicimi)}{Ceviri.Ok}{satir.OturmaSonraCm.ToString(Ceviri.SayiBicimi)}{Ceviri.OturmaCmSon}";
                    // A row with a note gets it in brackets; otherwise BaslikMetni is appended.
                    ustListe.Items.Add(metin + (satir.Not.Length > 0 ? Ceviri.NotAc + satir.Not + Ceviri.Kapanis : BaslikMetni));
                }
            }
        }

        if (p.Yontem == IyilestirmeYontemi.TasKolon)
        {
            if (p.Kurallar.Any(kr => kr.Aktif))
            {
                var kr = TasKolonDren.Hesapla(p);
                ustListe.Items.Add(BaslikMetni);
                ustListe.Items.Add(Ceviri.KontrolDrenBaslik);
                // Notes are listed even when the drainage calculation was not completed; times and
                // the speed factor follow only when Hesaplandi is true.
                foreach (string not in kr.Notlar) ustListe.Items.Add(Ceviri.Girinti + not);
                if (kr.Hesaplandi)
                {
                    ustListe.Items.Add(
                        Ceviri.DrenKolonsuz + kr.T90KolonsuzYil.ToString(Ceviri.SayiBicimi) + Ceviri.DrenYil +
                        Ceviri.DrenKolonlu + kr.T90KolonluYil.ToString(Ceviri.KompBicimi) + Ceviri.DrenYil +
                        Ceviri.DrenHizKati + kr.HizKati.ToString(Ceviri.HassasBicim) + Ceviri.DrenHizKatiSon);
                    // Each time step shows its year, right-aligned to 5 characters, and both
                    // degrees of consolidation times 100; for example 0.9 becomes 90.
                    foreach (var satir in kr.Satirlar)
                        ustListe.Items.Add(
                            $"{Ceviri.DrenSatirBasi}{satir.TYil.ToString(Ceviri.YilBicimi),5}{Ceviri.DrenKolonsuzU}" +
                            $"{(satir.KolonsuzU * 100).ToString(Ceviri.YuzdeBicimi)}{Ceviri.SutunAyraci}" +
                            $"{Ceviri.DrenKolonluU}{(satir.KolonluU * 100).ToString(Ceviri.YuzdeBicimi)}");
                }
            }
        }

        // Capacity needs both columns and soil data, because KolonKapasitesi.Hepsi works on the
        // project's columns and layers.
        if (p.Kolonlar.Count > 0 && p.Zemin.Var)
        {
            ustListe.Items.Add(BaslikMetni);
            ustListe.Items.Add(Ceviri.KontrolKapasiteBaslik);
            foreach (var kapasite in KolonKapasitesi.Hepsi(p))
            {
                ustListe.Items.Add(
                    Ceviri.KapasiteCap + (kapasite.CapM * 100).ToString(Ceviri.YuzdeBicimi) +
                    Ceviri.KapasiteBoy + kapasite.BoyM.ToString(Ceviri.SayiBicimi) +
                    Ceviri.Ayrac + ZiDil.C(YontemAdlari.Ad(kapasite.Yontem)));
                foreach (var tabaka in kapasite.Tabakalar)
                    ustListe.Items.Add(Ceviri.AkisSembol + tabaka.Ad + Ceviri.KapasiteTabakaAyrac + tabaka.Not);
                // The tip note line is added only when the note is not empty.
                if (kapasite.UcNotu.Length > 0)
                    ustListe.Items.Add(Ceviri.KapasiteUcNotu + kapasite.UcNotu);
                foreach (string not in kapasite.Notlar)
                    ustListe.Items.Add(Ceviri.AkisSembol + not);
            }
        }

        // The summary is inserted last at index 0, after all counted checks have run: KontrolTemiz
        // when the count is 0, otherwise the count placed between KontrolUyari and
        // KontrolUyariSon.
        ustListe.Items.Insert(0, uyariSayisi == 0
            ? Ceviri.KontrolTemiz
            : Ceviri.KontrolUyari + uyariSayisi + Ceviri.KontrolUyariSon);
    }
}
