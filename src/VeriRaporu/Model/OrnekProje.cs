/*
 * Builds a complete sample geotechnical report project in memory, filled with synthetic data
 * labelled as an example. Kur fills the project header, three boreholes, lab results, a test pit,
 * a MASW line, the site plan and a synthetic topography. After all samples and core runs are
 * added, it calls NumaralariTamamla on each borehole's sample list and KarotOranlari.Hesapla on
 * each core run, so those calls must stay after the data they act on. The topography comes from a
 * plane that Duzlem fits through the three borehole collar elevations, located with
 * VaziyetHesabi.Konum, plus a Gaussian hill and a hollow. The local function f feeds both the
 * contour generator and one spot height.
 */
using VeriRaporu.Model;
using VeriRaporu.Hesap;
using VeriRaporu.Kopru;

namespace VeriRaporu.Model;

/// <summary>Örnek proje: sentetik veri. Gerçek bir arazi verisi DEĞİLDİR (etiket "ÖRNEK"); formatı/davranışı göstermek içindir.</summary>
public static class OrnekProje
{
    /// <summary>
    /// Builds and returns a new project on every call; nothing is cached or shared between calls,
    /// so callers may edit the result freely.
    /// </summary>
    public static VeriRaporuProjesi Kur()
    {
        // The header's building dimensions agree with the site plan below: the building corners
        // P1–P4 span 20 m by 32.5 m, matching KisaKenarM and UzunKenarM.
        var p = new VeriRaporuProjesi
        {
            Kunye = new ProjeKunyesi
            {
                ProjeAdi = "Örnek Konut Projesi (Örnek Veri)", Isveren = "Örnek Yatırım A.Ş.", YukleniciFirma = "GeoteknikPro",
                RaporNo = "ÖRNEK-01", RaporTarihi = "30/10/2022", Il = "Mersin", Ilce = "Tarsus", Mahalle = "Örnek Mahallesi", Pafta = "5 Ö-3 C", Ada = "003", Parsel = "077",
                AlanM2 = "650", Enlem = "37°02'X.33\"K", Boylam = "34°54'X.12\"D", ImarDurumu = "Konut alanı", EtutKategorisi = 2,
                YapiKullanimi = "Konut (7 katlı+1 bodrumlu betonarme yapı)", TasiyiciSistem = "Kirişsiz kolon döşeme sistemi (perde duvarlı asansör bloğu)",
                KatAdedi = 6, BodrumAdedi = 1, TemelDerinligiM = 3.0, OturumAlaniM2 = 650, KisaKenarM = 20, UzunKenarM = 32.5, KaziDerinligiM = 3.0,
                YerlesimeUygunluk = "Uygun", OnlemliAlanTurleri = new List<string> { "Deprem Haritası", "Diri Fay Haritası" },
                UygunlukAciklamasi = "Zemin, 7 katlı kirişsiz döşeme+perdeli konut yapısı için DD-2/Z2 sınıf (TBDY-2018) grubunda uygun bulunmuştur.",
                Deprem = new DepremVerileri { Kaynak = "TDTH (Veb.1.0.13) — Örnek",
                    Duzeyler = new List<DepremDuzeyi>
                    {
                        new() { Duzey = "DD-2", Ss = 1.052, S1 = 0.291, Pga = 0.431, PgvCmS = 28.9 },
                        new() { Duzey = "DD-3", Ss = 0.618, S1 = 0.176, Pga = 0.262, PgvCmS = 17.1 },
                        new() { Duzey = "DD-4", Ss = 0.281, S1 = 0.084, Pga = 0.118, PgvCmS = 7.4 },
                    } },
            },
            Muellifler = new Muellifler { JeolojiMuhendisi = "Müh. Jeo. Y.O.O. ÖRNEK", JeolojiOdaSicil = "9999", JeofizikMuhendisi = "Müh. Jeof. Y.O.O. ÖRNEK", JeofizikOdaSicil = "8888",
                InsaatMuhendisi = "Müh. İnş. Y.O.O. ÖRNEK", InsaatOdaSicil = "15225 Y.Y.", GeoteknikMuhendisi = "Prof. Dr. Deniz Örnekoğlu", KontrolMuhendisi = "Doç. Dr. Can Denemeci",
                Laboratuvar = "Örnek Zemin Laboratuvarı", LaboratuvarIzinBelgeNo = "ÖRNEK/2021-01" },
        };
        // Free report text is stored in the Metinler dictionary under the key "metin_dayanim";
        // assigning by key replaces any earlier entry with that key.
        p.Metinler["metin_dayanim"] = "Bu bölümde, belirlenen diğer deneyim sonuçlarından hareketle …";

        // S-01 — Zemin sondajı, 20 m: SPT/UD numuneleri, presiyometre ve kuyu suyu ölçümleri.
        var s01 = new Sondaj
        {
            Ad = "S-01", AgizKotuM = 42.00, DerinlikM = 20, Enlem = "37°02'30.7\"K", Boylam = "34°54'44.5\"D", BaslamaTarihi = "07/10/2022", BitisTarihi = "10/10/2022",
            MakineTipi = "Gyron 200", Yontem = "Karotiyer", UygulamaSekli = "Döner (darbeli olmayan) delici", Tur = SondajTuru.Zemin, Sondor = "Ali Örnekçi", SondorBelgeNo = "S-145210",
            SorumluJeolojiMuhendisi = "Müh. Jeo. Y.O.O. ÖRNEK", DelgiCapiMm = Variables.Delgi.ToprakUstuCapMm, SptSahmerdanTipi = "Karotiyer motor sistemiyle çakma",
            MuhafazaBorusuM = 3.0,
        };
        // The layers run without gaps from 0 to 20 m: each AltM equals the next UstM, and the last
        // AltM equals the borehole's DerinlikM.
        s01.Tabakalar.Add(new LogTabakasi { UstM = 0.00, AltM = 0.50, LejantId = "TOPRAK", Renk = "#8B6914" });
        // Only this layer sets Tanim with TanimElle true, giving a hand-written description; the
        // other layers in this borehole leave Tanim unset.
        s01.Tabakalar.Add(new LogTabakasi { UstM = 0.50, AltM = 2.00, LejantId = "CLAY", Uscs = "CH", Renk = "#D2691E", Tanim = "Yüksek plastisiteli kil", TanimElle = true });
        s01.Tabakalar.Add(new LogTabakasi { UstM = 2.00, AltM = 7.50, LejantId = "CLAY", Uscs = "CL", Renk = "#D2691E" });
        s01.Tabakalar.Add(new LogTabakasi { UstM = 7.50, AltM = 16.00, LejantId = "CLAY", Uscs = "CL", Renk = "#DAA520", Formasyon = "Alüvyon" });
        s01.Tabakalar.Add(new LogTabakasi { UstM = 16.00, AltM = 20.00, LejantId = "GRAVEL", Uscs = "GW", Renk = "#A0522D" });
        // Each row holds the three 15 cm blow counts of one SPT, stored as N0_15, N15_30 and
        // N30_45.
        int[][] spt1 = {new[]{3,3,6},new[]{2,2,3},new[]{3,4,5},new[]{4,5,6},new[]{5,6,8},new[]{7,9,11},new[]{8,10,12},new[]{9,11,13},new[]{10,12,14},new[]{12,15,17},new[]{14,18,22},new[]{18,24,28}};
        // Depths step by 1.5 m from 1.5 m, so the 12 rows cover 1.5 m to 18.0 m (i = 11 gives 1.5
        // + 16.5). NumuneAlindi is true only for i < 4, the tests at 1.5, 3.0, 4.5 and 6.0 m.
        for (var i = 0; i < spt1.Length; i++) s01.Sptler.Add(new SptKaydi { DerinlikM = 1.5 + 1.5*i, N0_15 = spt1[i][0], N15_30 = spt1[i][1], N30_45 = spt1[i][2], NumuneAlindi = i < 4 });
        // A refusal record at 19.5 m: the third increment is 0 and RefuPenetrasyonCm gives the 11
        // cm actually driven.
        s01.Sptler.Add(new SptKaydi { DerinlikM = 19.5, N0_15 = 25, N15_30 = 50, N30_45 = 0, Refu = true, RefuPenetrasyonCm = 11 });
        s01.Numuneler.Add(new Numune { Tur = NumuneTuru.UD, UstM = 3.0, AltM = 3.5, KaliteSinifi = 1, Kategori = KalitePreseti.UdTood, Tarih = "07/10/2022" });
        s01.Numuneler.Add(new Numune { Tur = NumuneTuru.UD, UstM = 6.0, AltM = 6.5, KaliteSinifi = 1, Kategori = KalitePreseti.UdTood, Tarih = "07/10/2022" });
        s01.Numuneler.Add(new Numune { Tur = NumuneTuru.UD, UstM = 9.0, AltM = 9.5, KaliteSinifi = 2, Kategori = KalitePreseti.UdTood, Tarih = "10/10/2022" });
        s01.Numuneler.Add(new Numune { Tur = NumuneTuru.UD, UstM = 13.5, AltM = 14.0, KaliteSinifi = 2, Kategori = KalitePreseti.UdTood, Tarih = "10/10/2022" });
        // This failed UD attempt at 12.0 m is added after the 13.5 m sample, so the list is not in
        // depth order. It carries no quality class or category, only Alinamadi and a reason.
        s01.Numuneler.Add(new Numune { Tur = NumuneTuru.UD, UstM = 12.0, AltM = 12.5, Alinamadi = true, Aciklama = "Dayanımlı zeminde ilerleyememe" });
        // These four SPT samples line up with the four SPT tests flagged NumuneAlindi. Each spans
        // 45 cm, for example i = 0 gives 1.5–1.95 m and i = 3 gives 6.0–6.45 m.
        for (var i = 0; i < 4; i++) s01.Numuneler.Add(new Numune { Tur = NumuneTuru.SPT, UstM = 1.5 + 1.5*i, AltM = 1.95 + 1.5*i, KaliteSinifi = 4, Kategori = KalitePreseti.Spt });
        // This sample sits at the 18.0 m SPT, the last one in spt1.
        s01.Numuneler.Add(new Numune { Tur = NumuneTuru.SPT, UstM = 18.0, AltM = 18.45, KaliteSinifi = 4, Kategori = KalitePreseti.Spt });
        // Each pressuremeter record holds a depth, EmKgCm2, PlKgCm2 and PlNetKgCm2; in this
        // borehole all three values rise with depth from 4 m to 13 m.
        s01.Presiyometreler.Add(new PresiyometreDeneyi { DerinlikM = 4, EmKgCm2 = 37, PlKgCm2 = 3.2, PlNetKgCm2 = 2.9 });
        s01.Presiyometreler.Add(new PresiyometreDeneyi { DerinlikM = 7, EmKgCm2 = 52, PlKgCm2 = 4.6, PlNetKgCm2 = 4.1 });
        s01.Presiyometreler.Add(new PresiyometreDeneyi { DerinlikM = 10, EmKgCm2 = 78, PlKgCm2 = 6.9, PlNetKgCm2 = 6.2 });
        s01.Presiyometreler.Add(new PresiyometreDeneyi { DerinlikM = 13, EmKgCm2 = 95, PlKgCm2 = 8.1, PlNetKgCm2 = 7.2 });
        // Water readings are kept in date order. The level rises from 5.20 m to 4.10 m, then stays
        // at 4.00 m on the last three dates.
        s01.GarnerexOlcumleri.Add(new GarnerexOlcumu { Tarih = "07/10/2022", Saat = "09:30", DerinlikM = 5.20, Aciklama = "Saat 18:00'de" });
        s01.GarnerexOlcumleri.Add(new GarnerexOlcumu { Tarih = "10/10/2022", Saat = "08:15", DerinlikM = 4.10, Aciklama = "Saat 06:30'da" });
        s01.GarnerexOlcumleri.Add(new GarnerexOlcumu { Tarih = "12/10/2022", Saat = "08:15", DerinlikM = 4.00, Aciklama = "Sondaj sonu — sabit (kuyu suyu)" });
        s01.GarnerexOlcumleri.Add(new GarnerexOlcumu { Tarih = "14/10/2022", Saat = "08:15", DerinlikM = 4.00, Aciklama = "Sondaj sonu — sabit (kuyu suyu)" });
        s01.GarnerexOlcumleri.Add(new GarnerexOlcumu { Tarih = "17/10/2022", Saat = "08:15", DerinlikM = 4.00, Aciklama = "Sondaj sonu — sabit (kuyu suyu)" });
        p.Sondajlar.Add(s01);

        // S-02 — Zemin+Kaya, 15 m, karot manevraları.
        var s02 = new Sondaj
        {
            Ad = "S-02", AgizKotuM = 41.20, DerinlikM = 15, Enlem = "37°01'38.9\"K", Boylam = "34°52'15.7\"D", BaslamaTarihi = "01/12/2022", BitisTarihi = "12/10/2022",
            MakineTipi = "Gyron 200", Yontem = "Karotiyer", UygulamaSekli = "Döner (darbeli olmayan) delici", Tur = SondajTuru.ZeminVeKaya, Sondor = "Ali Örnekçi", SondorBelgeNo = "S-145210",
            SorumluJeolojiMuhendisi = "Müh. Jeo. Y.O.O. ÖRNEK", DelgiCapiMm = Variables.Delgi.ToprakUstuCapMm, KarotCapi = "EX ≈ 3\", H2101-3010-2N (Boyutlu)",
            SptSahmerdanTipi = "Karotiyer motor sistemiyle çakma",
        };
        s02.Tabakalar.Add(new LogTabakasi { UstM = 0.00, AltM = 1.00, LejantId = "TOPRAK", Renk = "#8B6914" });
        s02.Tabakalar.Add(new LogTabakasi { UstM = 1.00, AltM = 6.00, LejantId = "CLAY", Uscs = "CL", Renk = "#D2691E" });
        // The rock layer is flagged with KayaMi and starts at 6.0 m, where the first core run
        // below begins. The runs continue in 1.5 m steps to 15.0 m, the borehole depth.
        s02.Tabakalar.Add(new LogTabakasi { UstM = 6.00, AltM = 15.00, LejantId = "LIMESTONE", KayaMi = true, Renk = "#A0A0A0", AyrismaDerecesi = 3, Dayanimlilik = 3, Formasyon = "Türkmenler Formasyonu" });
        int[][] spt2 = {new[]{2,3,4},new[]{3,4,5},new[]{4,5,7}};
        // Three SPTs at 1.5, 3.0 and 4.5 m, all in the soil above the rock layer.
        for (var i = 0; i < spt2.Length; i++) s02.Sptler.Add(new SptKaydi { DerinlikM = 1.5+1.5*i, N0_15 = spt2[i][0], N15_30 = spt2[i][1], N30_45 = spt2[i][2] });
        s02.Numuneler.Add(new Numune { Tur = NumuneTuru.UD, UstM = 3.0, AltM = 3.5, KaliteSinifi = 1, Kategori = KalitePreseti.UdTood });
        s02.Numuneler.Add(new Numune { Tur = NumuneTuru.SPT, UstM = 1.5, AltM = 1.95, KaliteSinifi = 4 });
        s02.Numuneler.Add(new Numune { Tur = NumuneTuru.SPT, UstM = 4.5, AltM = 4.95, KaliteSinifi = 4 });
        s02.Numuneler.Add(new Numune { Tur = NumuneTuru.Karot, UstM = 9.00, AltM = 9.40, Aciklama = "Tahta kutu" });
        double[][] kar = {
            new[]{6.0, 7.5, 150, 120, 90, 60, 40.0}, new[]{7.5, 9.0, 150, 135, 110, 95, 62.0}, new[]{9.0, 10.5, 150, 140, 125, 110, 73.0},
            new[]{10.5, 12.0, 150, 148, 140, 130, 87.0}, new[]{12.0, 13.5, 150, 110, 80, 45, 30.0}, new[]{13.5, 15.0, 150, 150, 145, 140, 93.0}};
        foreach (var k in kar)
            s02.Karotlar.Add(new KarotManevrasi { UstM = k[0], AltM = k[1], ToplamKarotCm = k[3], SaglamKarotCm = k[4], Rqd10CmToplamiCm = k[5], AyrismaDerecesi = 3, Dayanimlilik = 3, KirikPer30Cm = 4.0 });
        s02.Presiyometreler.Add(new PresiyometreDeneyi { DerinlikM = 4, EmKgCm2 = 41, PlKgCm2 = 3.5 });
        s02.GarnerexOlcumleri.Add(new GarnerexOlcumu { Tarih = "12/10/2022", DerinlikM = 4.80, Aciklama = "Saat 18:00'de" });
        s02.GarnerexOlcumleri.Add(new GarnerexOlcumu { Tarih = "14/10/2022", DerinlikM = 4.60 });
        s02.GarnerexOlcumleri.Add(new GarnerexOlcumu { Tarih = "17/10/2022", DerinlikM = 4.60 });
        p.Sondajlar.Add(s02);

        // S-03 — Zemin, 20 m, kuyu suyu yok.
        var s03 = new Sondaj
        {
            Ad = "S-03", AgizKotuM = 42.60, DerinlikM = 20, Enlem = "37°02'30.0\"K", Boylam = "34°54'45.7\"D", BaslamaTarihi = "05/12/2022", BitisTarihi = "14/10/2022",
            MakineTipi = "Gyron 200", Yontem = "Karotiyer", Tur = SondajTuru.Zemin, Sondor = "Ali Örnekçi", SondorBelgeNo = "S-145210",
            SorumluJeolojiMuhendisi = "Müh. Jeo. Y.O.O. ÖRNEK", DelgiCapiMm = Variables.Delgi.ToprakUstuCapMm, SptSahmerdanTipi = "Karotiyer motor sistemiyle çakma",
        };
        s03.Tabakalar.Add(new LogTabakasi { UstM = 0.00, AltM = 0.70, LejantId = "TOPRAK" });
        s03.Tabakalar.Add(new LogTabakasi { UstM = 0.70, AltM = 9.00, LejantId = "CLAY", Uscs = "CL", Renk = "#D2691E" });
        s03.Tabakalar.Add(new LogTabakasi { UstM = 9.00, AltM = 20.00, LejantId = "GRAVEL", Uscs = "GW", Renk = "#D2691E" });
        // Thirteen SPTs from 1.5 m to 19.5 m (i = 12 gives 1.5 + 18). Each count rises by one per
        // step, so the first test is 3/4/5 and the last is 15/16/17.
        for (var i = 0; i < 13; i++) s03.Sptler.Add(new SptKaydi { DerinlikM = 1.5+1.5*i, N0_15 = 3+i, N15_30 = 4+i, N30_45 = 5+i });
        s03.Numuneler.Add(new Numune { Tur = NumuneTuru.UD, UstM = 3.0, AltM = 3.5, KaliteSinifi = 1, Kategori = KalitePreseti.UdTood });
        s03.Numuneler.Add(new Numune { Tur = NumuneTuru.UD, UstM = 7.5, AltM = 8.0, KaliteSinifi = 1, Kategori = KalitePreseti.UdTood });
        s03.Numuneler.Add(new Numune { Tur = NumuneTuru.SPT, UstM = 1.5, AltM = 1.95 });
        s03.Numuneler.Add(new Numune { Tur = NumuneTuru.SPT, UstM = 12.0, AltM = 12.45 });
        // SuYok marks a dry hole, so this reading sets no DerinlikM.
        s03.GarnerexOlcumleri.Add(new GarnerexOlcumu { Tarih = "14/10/2022", SuYok = true, Aciklama = "Saat 08:15'de — Kuyu suyu yok" });
        p.Sondajlar.Add(s03);

        // Runs only after every sample of each borehole has been added, so numbering sees the
        // complete lists. The test-pit sample is not passed here; it gets No = 1 directly.
        VeriRaporuProjeDosyasi.NumaralariTamamla(s01.Numuneler);
        VeriRaporuProjeDosyasi.NumaralariTamamla(s02.Numuneler);
        VeriRaporuProjeDosyasi.NumaralariTamamla(s03.Numuneler);
        // Only S-02 has core runs in this data. The loop still visits every borehole, so core runs
        // added to any borehole later are also computed.
        foreach (var sondaj in p.Sondajlar)
            foreach (var karot in sondaj.Karotlar)
                KarotOranlari.Hesapla(karot);

        // Laboratuvar sonuçları.
        p.LabSonuclari.Add(new LabSonucu { NumuneKimligi = "S-01 / UD-1", SuMuhtevasiYuzde = 26.7, DogalBhaTm3 = 1.86, KuruBhaTm3 = 1.47, LL = 58, PL = 22, No4KalanYuzde = 0, No200GecenYuzde = 99.2,
            UscsFoy = "CL", UcEksenliTur = "UU", UcEksenliCuKpa = 80, KonsolidasyonCc = 0.21, KonsolidasyonCr = 0.03, OnKonsolidasyonKpa = 95, LabRaporNo = "ÖRNEK-LAB-01" });
        // Lab entries name their sample by borehole and a type-number label such as "UD-2".
        // Properties left unset mean that test was not reported for the sample.
        p.LabSonuclari.Add(new LabSonucu { NumuneKimligi = "S-01 / UD-2", SuMuhtevasiYuzde = 24.1, DogalBhaTm3 = 1.88, LL = 60, PL = 23, No4KalanYuzde = 0, No200GecenYuzde = 98, UcEksenliTur = "UU", UcEksenliCuKpa = 93 });
        p.LabSonuclari.Add(new LabSonucu { NumuneKimligi = "S-01 / UD-3", SuMuhtevasiYuzde = 21.6, DogalBhaTm3 = 1.92, LL = 42, PL = 19, No4KalanYuzde = 2, No200GecenYuzde = 88, KesmeKutusuCKpa = 18, KesmeKutusuPhiDerece = 22 });
        p.LabSonuclari.Add(new LabSonucu { NumuneKimligi = "S-01 / UD-4", SuMuhtevasiYuzde = 20.4, DogalBhaTm3 = 1.94, LL = 38, PL = 18, No4KalanYuzde = 3, No200GecenYuzde = 84.5 });
        // NonPlastik is set instead of LL and PL for this granular sample.
        p.LabSonuclari.Add(new LabSonucu { NumuneKimligi = "S-01 / SPT-5", SuMuhtevasiYuzde = 14, NonPlastik = true, No4KalanYuzde = 4, No200GecenYuzde = 28 });
        p.LabSonuclari.Add(new LabSonucu { NumuneKimligi = "S-03 / SPT-2", SuMuhtevasiYuzde = 18, LL = 34, PL = 16, No4KalanYuzde = 22, No200GecenYuzde = 46 });
        p.LabSonuclari.Add(new LabSonucu { NumuneKimligi = "S-02 / UD-1", SuMuhtevasiYuzde = 28.7, DogalBhaTm3 = 1.84, LL = 59, PL = 24, No4KalanYuzde = 0, No200GecenYuzde = 96, UcEksenliTur = "UU", UcEksenliCuKpa = 67 });
        // A core sample carries only rock properties (KayaUcsMpa, NoktaYukuIs50Mpa, KayaBhaTm3)
        // and no soil index values.
        p.LabSonuclari.Add(new LabSonucu { NumuneKimligi = "S-02 / Karot-1", KayaUcsMpa = 18.4, NoktaYukuIs50Mpa = 0.85, KayaBhaTm3 = 2.41 });
        p.LabSonuclari.Add(new LabSonucu { NumuneKimligi = "S-03 / UD-1", SuMuhtevasiYuzde = 27, DogalBhaTm3 = 1.85, LL = 57, PL = 23, No4KalanYuzde = 0, No200GecenYuzde = 94 });
        p.LabSonuclari.Add(new LabSonucu { NumuneKimligi = "S-03 / UD-2", SuMuhtevasiYuzde = 25, DogalBhaTm3 = 1.87, LL = 55, PL = 22, No4KalanYuzde = 1, No200GecenYuzde = 92 });
        p.LabSonuclari.Add(new LabSonucu { NumuneKimligi = "S-02 / SPT-1", SuMuhtevasiYuzde = 15, LL = 30, PL = 15, No4KalanYuzde = 8, No200GecenYuzde = 32 });

        // Araştırma çukuru.
        var ar01 = new ArastirmaCukuru { Ad = "A-01", AgizKotuM = 42.30, DerinlikM = 2.5, Tarih = "07/10/2022", KaziciTipi = "KLY-06 C", Enlem = "37°02'30.2\"K", Boylam = "34°54'44.6\"D", Kazilabilirlik = "Bobkat ile kazılabilir" };
        ar01.Tabakalar.Add(new LogTabakasi { UstM = 0.00, AltM = 0.40, LejantId = "TOPRAK" });
        ar01.Tabakalar.Add(new LogTabakasi { UstM = 0.40, AltM = 2.50, LejantId = "CLAY", Uscs = "CL", Renk = "#D2691E", Tanim = "Orta plastisiteli kil", TanimElle = true });
        // The sample number is given by hand because this list never goes through
        // NumaralariTamamla.
        ar01.Numuneler.Add(new Numune { Tur = NumuneTuru.Torba, UstM = 1.00, AltM = 1.20, No = 1 });
        p.Cukurlar.Add(ar01);

        // Jeofizik (MASW) serimi.
        var jf = new JeofizikSerimi { Ad = "J-01", Yontem = "Çok Kanallı Yüzey Dalgaları Analizi (MASW)", Cihaz = "24 kanallı sismik cihaz", Tarih = "11/10/2022", SerimBoyuM = 46, BasEnlem = "37°02'37.8\"K", BasBoylam = "34°54'44.5\"D", SonEnlem = "37°02'36.9\"K", SonBoylam = "34°54'45.6\"D" };
        // Layer thicknesses add up to 2.1 + 7.4 + 30.0 = 39.5 m, and VsMs rises from 180 to 420
        // m/s with depth.
        jf.Tabakalar.Add(new JeofizikTabaka { KalinlikM = 2.1, VpMs = 410, VsMs = 180, YogunlukTm3 = 1.75 });
        jf.Tabakalar.Add(new JeofizikTabaka { KalinlikM = 7.4, VpMs = 980, VsMs = 260, YogunlukTm3 = 1.90 });
        jf.Tabakalar.Add(new JeofizikTabaka { KalinlikM = 30.0, VpMs = 1650, VsMs = 420, YogunlukTm3 = 2.05 });
        p.Jeofizik.Add(jf);

        // DilimBoylami is set on the plan before VaziyetHesabi.Konum receives the project further
        // down.
        p.Vaziyet.DilimBoylami = 36;
        // Parsel ve yapı köşeleri.
        foreach (var (ad, y, x) in new[] { ("D1", 527638.0, 4572428.0), ("D2", 527682.0, 4572426.0), ("D3", 527684.0, 4572504.0), ("D4", 527640.0, 4572506.0) })
            p.Vaziyet.ParselKoseleri.Add(new PlanNoktasi { Ad = ad, Y = y, X = x });
        // The building corners form a rectangle 527671 − 527651 = 20 units wide and 4572482.25 −
        // 4572449.75 = 32.5 units long. It sits inside the bounds of the parcel corners D1–D4.
        foreach (var (ad, y, x) in new[] { ("P1", 527651.0, 4572449.75), ("P2", 527671.0, 4572449.75), ("P3", 527671.0, 4572482.25), ("P4", 527651.0, 4572482.25) })
            p.Vaziyet.YapiKoseleri.Add(new PlanNoktasi { Ad = ad, Y = y, X = x });

        // Örnek kesit hatları.
        p.Vaziyet.KesitHatlari.Add(new KesitHatti { Ad = "A-A", Sondajlar = new List<string> { s01.Ad, s03.Ad, s02.Ad }, UzatmaBasM = 8, UzatmaSonM = 8 });
        // Section lines refer to boreholes by name, in the listed order. This line leaves
        // UzatmaBasM and UzatmaSonM unset, while A-A sets 8 m at both ends.
        p.Vaziyet.KesitHatlari.Add(new KesitHatti { Ad = "Profil-1 (Pafta İçi)", Sondajlar = new List<string> { s01.Ad, s02.Ad } });

        // Sentetik topoğrafya: üç sondajın ağız kotlarından geçen düzlem + bir tepe ve bir çukur.
        var sonPlan = p.Sondajlar.Select(b => (Konum: VaziyetHesabi.Konum(p, b)!.Value, b.AgizKotuM)).ToList();
        // Each point is passed as (Y, X, elevation), so the plane's A multiplies the Y value and B
        // the X value. Both f and the calls below therefore take the Y-like coordinate (527…)
        // first.
        var (c0, a0, b0) = Duzlem(sonPlan[0].Konum.Y, sonPlan[0].Konum.X, sonPlan[0].AgizKotuM, sonPlan[1].Konum.Y, sonPlan[1].Konum.X, sonPlan[1].AgizKotuM, sonPlan[2].Konum.Y, sonPlan[2].Konum.X, sonPlan[2].AgizKotuM);
        // f captures c0, a0 and b0, which are assigned on the line above. The bounding box
        // 527600–527725 by 4572390–4572545 encloses all parcel corners and the ÖLÇ-1 point.
        p.Vaziyet.Topo.Egriler.AddRange(Topografya.EsYukseltiUret((x, y) => f(x, y), 527600, 4572390, 527725, 4572545, 2.0, 0.5));
        p.Vaziyet.Topo.Kaynak = "Simülasyon — Ölçüm Yok (Rules.md §4: saha defterindeki şahsi not/# sicak not)";
        // The spot height is taken from the same surface as the contours, rounded to two decimals,
        // so the point agrees with the drawn curves.
        p.Vaziyet.TopoNoktalari.Add(new TopoNoktasi { Ad = "ÖLÇ-1", Y = 527690, X = 4572520, Z = Math.Round(f(527690, 4572520), 2) });
        return p;

        // The plane alone passes through the three collar elevations. A Gaussian bump of height
        // 1.2 centred at (527655, 4572448), with denominator 128, is added, and a dip of depth 0.9
        // centred at (527675, 4572470), with denominator 98, is subtracted. Collars close to
        // either centre therefore no longer lie exactly on the surface.
        double f(double x, double y) => c0 + a0*x + b0*y + 1.2*Math.Exp(-((x-527655)*(x-527655)+(y-4572448)*(y-4572448))/128)
                                                          - 0.9*Math.Exp(-((x-527675)*(x-527675)+(y-4572470)*(y-4572470))/98);
    }

    /// <summary>
    /// Solves z = C + A·first + B·second through three points using Cramer's rule on the two edge
    /// vectors u = b − a and v = c − a. For example, (0,0,1), (1,0,3) and (0,1,4) give det = 1, A =
    /// 2, B = 3 and C = 1. If the three points are collinear, det is 0 and the double divisions
    /// give infinity or NaN rather than throwing.
    /// </summary>
    private static (double C, double A, double B) Duzlem(double ax, double ay, double az, double bx, double by, double bz, double cx, double cy, double cz)
    {
        var ux = bx - ax; var uy = by - ay; var uz = bz - az;
        var vx = cx - ax; var vy = cy - ay; var vz = cz - az;
        var det = ux*vy - uy*vx;
        var a = (uz*vy - uy*vz)/det;
        var b = (ux*vz - uz*vx)/det;
        // C is recovered from the first point once A and B are known, so the plane passes exactly
        // through point a.
        return (az - a*ax - b*ay, a, b);
    }
}
