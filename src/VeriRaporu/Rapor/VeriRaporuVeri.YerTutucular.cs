/*
 * Fills a placeholder dictionary with summary text built from one report project: identity and
 * construction lines from its record, then summaries of borings, pits, cores, SPT records,
 * groundwater, geophysics, samples, laboratory tests and soil profiles. Each value is written
 * through the dictionary indexer, so a key already present is replaced, not rejected. Lists are
 * joined with the shared row separator. Sizes that are zero or negative are shown as the
 * not-specified text. The method itself assigns only into the dictionary it is given.
 */
using QuadeLin.Ortak;
using VeriRaporu.Model;
using VeriRaporu.Hesap;

namespace VeriRaporu.Rapor;

/// <summary>Normalize edilmiş <c>VeriRaporuProjesi</c>'nden yer tutucu sözlüğünü ve başlık verilerini üretir.</summary>
public static partial class VeriRaporuVeri
{
    /// <summary>
    /// Reads r and writes about thirty keys into s, each on its own, so the order of the blocks
    /// below matters only for reading.
    /// </summary>
    private static void OzetDegerleriniEkle(VeriRaporuProjesi r, Dictionary<string, string> s)
    {
        var k = r.Kunye;
        var sondajlar = r.Sondajlar;

        var kunyeSatirlari = new List<string>();
        // Each identity field is added only when non-empty, so the joined text has no blank rows;
        // if every field is empty the key gets an empty string.
        if (k.Il.Length > 0) kunyeSatirlari.Add(OrtakDil.K(AthDil.IlBicimi(), k.Il));
        if (k.Ilce.Length > 0) kunyeSatirlari.Add(OrtakDil.K(AthDil.IlceBicimi(), k.Ilce));
        if (k.Mahalle.Length > 0) kunyeSatirlari.Add(OrtakDil.K(AthDil.MahalleBicimi(), k.Mahalle));
        if (k.Pafta.Length > 0) kunyeSatirlari.Add(OrtakDil.K(AthDil.PaftaBicimi(), k.Pafta));
        if (k.Ada.Length > 0) kunyeSatirlari.Add(OrtakDil.K(AthDil.AdaBicimi(), k.Ada));
        if (k.Parsel.Length > 0) kunyeSatirlari.Add(OrtakDil.K(AthDil.ParselBicimi(), k.Parsel));
        s[AthDil.KunyeAnahtari()] = string.Join(AthDil.SatirAyiraci(), kunyeSatirlari);

        var insaatSatirlari = new List<string>();
        if (k.YapiKullanimi.Length > 0) insaatSatirlari.Add(OrtakDil.K(AthDil.YapiKullanimiBicimi(), k.YapiKullanimi));
        // A floor line appears only when KatAdedi is positive. For example, 2 basements and 5
        // floors use the basement format with (2, 5); 0 basements and 5 floors use the plain floor
        // format with 5.
        if (k.KatAdedi > 0)
            insaatSatirlari.Add(
                k.BodrumAdedi > 0
                    ? OrtakDil.K(AthDil.BodrumluKatBicimi(), k.BodrumAdedi, k.KatAdedi)
                    : OrtakDil.K(AthDil.KatBicimi(), k.KatAdedi));
        if (k.TasiyiciSistem.Length > 0) insaatSatirlari.Add(k.TasiyiciSistem);
        s[AthDil.InsaatAnahtari()] = string.Join(AthDil.SatirAyiraci(), insaatSatirlari.Select(A));
        // Zero means the size was not entered, so the placeholder text is used instead of a
        // number.
        s[AthDil.KisaKenarAnahtari()] = k.KisaKenarM > 0 ? B(k.KisaKenarM) : AthDil.Belirtilmemis();
        s[AthDil.UzunKenarAnahtari()] = k.UzunKenarM > 0 ? B(k.UzunKenarM) : AthDil.Belirtilmemis();
        s[AthDil.KaziDerinligiAnahtari()] = k.KaziDerinligiM > 0 ? B(k.KaziDerinligiM) : AthDil.Belirtilmemis();

        s[AthDil.SondajAdlariAnahtari()] = string.Join(AthDil.SatirAyiraci(), sondajlar.Select(z => z.Ad));
        // Only values greater than zero are kept, so borings without a usable depth drop out of
        // this list.
        s[AthDil.SondajDerinlikleriAnahtari()] = A(sondajlar.Select(A).Where(d => d > 0), B);
        s[AthDil.SondajTipleriAnahtari()] = A(sondajlar.Select(z => z.TipH));

        s[AthDil.CukurlarAnahtari()] = string.Join(AthDil.SatirAyiraci(),
            r.Cukurlar.Select(c => OrtakDil.K(AthDil.CukurBicimi(), c.Ad, B(c.UzunlukM), B(c.GenislikM), B(c.DerinlikM), c.ZeminProfilTablosu)));

        // Core runs from all borings are flattened in boring order, and the start and end lists
        // below come from the same sequence.
        var karotlar = sondajlar.SelectMany(z => z.KarotManevralari).ToList();
        s[AthDil.KarotBaslangicAnahtari()] = A(karotlar.Select(m => m.BaslangicM), A);
        s[AthDil.KarotBitisAnahtari()] = A(karotlar.Select(m => m.BitisM), A);

        var sptler = sondajlar.SelectMany(z => z.SptKayitlari).ToList();
        // Only records with a positive blow count contribute their N160 value; the rejection count
        // on the next line still looks at every record.
        s[AthDil.SptDegerleriAnahtari()] = A(sptler.Where(x => x.DarbeSayisi > 0).Select(y => y.N160), A);
        s[AthDil.SptRedSayisiAnahtari()] = sptler.Count(x => x.RedBilgisi).ToString();

        s[AthDil.YeraltiSuyuAnahtari()] = A(sondajlar.Where(z => z.YeraltiSuyuDerinligiM > 0).Select(z => OrtakDil.K(AthDil.YeraltiSuyuBicimi(), B(z.YeraltiSuyuDerinligiM))));
        // Grouping by test type lists each type once, in order of first appearance, and blank or
        // whitespace type names are skipped.
        s[AthDil.KuyuIciDeneyleriAnahtari()] = string.Join(AthDil.SatirAyiraci(), sondajlar.SelectMany(z => z.KuyuIciDeneyleri).GroupBy(d => d.DeneyTuru).Where(g => !string.IsNullOrWhiteSpace(g.Key)).Select(g => g.Key));
        s[AthDil.ToleransSayisiAnahtari()] = sondajlar.Sum(z => z.KuyuSonuTolereansBulunanSayisi).ToString();

        // Non-standard borings are collected once and used for both the descriptive list and the
        // depth list below.
        var uyarmalizlar = sondajlar.Where(z => z.StandartDisi).ToList();
        s[AthDil.StandartDisiSondajlarAnahtari()] = string.Join(AthDil.SatirAyiraci(), uyarmalizlar.Select(z => OrtakDil.K(AthDil.StandartDisiBicimi(), z.Ad, B(z.DerinlikM), z.TipH)));
        s[AthDil.ToleransliSondajlarAnahtari()] = string.Join(AthDil.SatirAyiraci(), sondajlar.Where(z => z.BulunanTolereans).Select(z => OrtakDil.K(AthDil.ToleransBicimi(), z.Ad, B(z.KuyuSonuDerinligiM))));
        s[AthDil.StandartDisiDerinliklerAnahtari()] = A(uyarmalizlar.Select(z => z.DerinlikM), B);

        s[AthDil.JeofizikSayisiAnahtari()] = r.Jeofizik.Count.ToString();
        s[AthDil.JeofizikSerimleriAnahtari()] = A(r.Jeofizik.Select(j => OrtakDil.K(AthDil.JeofizikBicimi(), B(j.MesafeOlcusuM), j.MesafeKaynakAciklamasi, A(j.HenuzTablaHavuzu), B(j.EkranYarisiAralikM))));
        s[AthDil.JeofizikKalinliklariAnahtari()] = A(r.Jeofizik.SelectMany(j => j.Tabakalar).Where(x => x.KalinligiM > 0).Select(x => x.KalinligiM), A);

        // Samples from borings come before samples from pits, and samples with an empty name are
        // left out of the count.
        var tumNumuneler = sondajlar.SelectMany(z => z.Numuneler).Concat(r.Cukurlar.SelectMany(c => c.Numuneler)).Where(x => x.NumuneAdi.Length > 0).ToList();
        // Types are sorted ordinally, so the order does not depend on culture; each row pairs a
        // type with its number of samples.
        s[AthDil.NumuneDagilimiAnahtari()] = string.Join(AthDil.SatirAyiraci(), tumNumuneler.GroupBy(x => x.Tip).OrderBy(g => g.Key, StringComparer.Ordinal).Select(g => OrtakDil.K(AthDil.NumuneTipiBicimi(), g.Key, g.Count())));

        var labSonuclari = r.LabSonuclari;
        s[AthDil.LabSonucuSayisiAnahtari()] = labSonuclari.Count.ToString();
        var eksikTestler = new List<string>();
        // Adds a missing-test row when the flag is false. Each check below uses Any, so with no
        // lab results at all every one of the fifteen tests is reported missing.
        void KontrolEt(bool yapildi, string testKodu, string testAdi)
        {
            if (!yapildi) eksikTestler.Add(OrtakDil.K(AthDil.EksikDeneyBicimi(), testKodu, testAdi));
        }
        KontrolEt(labSonuclari.Any(l => !l.DogalSuIcerigi.Yok), AthDil.DogalSuIcerigiKodu(), AthDil.DogalSuIcerigiAdi());
        KontrolEt(labSonuclari.Any(l => !l.ElekAnalizi.Yok), AthDil.ElekAnaliziKodu(), AthDil.ElekAnaliziAdi());
        KontrolEt(labSonuclari.Any(l => !l.HidrometreAnalizi.Yok), AthDil.HidrometreAnaliziKodu(), AthDil.HidrometreAnaliziAdi());
        KontrolEt(labSonuclari.Any(l => !l.KonUsStandartDeneyi.Yok), AthDil.KonUsStandartKodu(), AthDil.KonUsStandartAdi());
        KontrolEt(labSonuclari.Any(l => !l.KonUsTargaDeneyi.Yok), AthDil.KonUsTargaKodu(), AthDil.KonUsTargaAdi());
        KontrolEt(labSonuclari.Any(l => !l.KonUsModifiyeDeneyi.Yok), AthDil.KonUsModifiyeKodu(), AthDil.KonUsModifiyeAdi());
        KontrolEt(labSonuclari.Any(l => !l.CBRLaboratuvarDeneyi.Yok), AthDil.CbrKodu(), AthDil.CbrAdi());
        KontrolEt(labSonuclari.Any(l => !l.ARLaboratuvarDeneyi.Yok), AthDil.ArKodu(), AthDil.ArAdi());
        KontrolEt(labSonuclari.Any(l => !l.KesmeKutusuU.Yok), AthDil.KesmeKutusuKodu(), AthDil.KesmeKutusuAdi());
        KontrolEt(labSonuclari.Any(l => !l.UUTxlDeneyi.Yok), AthDil.UuTxlKodu(), AthDil.UuTxlAdi());
        KontrolEt(labSonuclari.Any(l => !l.CUTxlDeneyi.Yok), AthDil.CuTxlKodu(), AthDil.CuTxlAdi());
        KontrolEt(labSonuclari.Any(l => !l.CoDeneyi.Yok), AthDil.CoDeneyiKodu(), AthDil.CoDeneyiAdi());
        KontrolEt(labSonuclari.Any(l => !l.PotansiyelKaldirmaBasinci.Yok), AthDil.KaldirmaBasinciKodu(), AthDil.KaldirmaBasinciAdi());
        KontrolEt(labSonuclari.Any(l => !l.KirilmaGerilmesiPlaka.Yok), AthDil.KirilmaGerilmesiKodu(), AthDil.KirilmaGerilmesiAdi());
        KontrolEt(labSonuclari.Any(l => !l.EsdegerliKayma.Yok), AthDil.EsdegerliKaymaKodu(), AthDil.EsdegerliKaymaAdi());
        s[AthDil.EksikDeneylerAnahtari()] = string.Join(AthDil.SatirAyiraci(), eksikTestler);

        // Codes worked out from successful sieve analyses are joined with each result's stored
        // class, so one result can add two entries to the list.
        s[AthDil.ZeminSiniflariAnahtari()] = A(labSonuclari
            .Select(l => UscsSinifI.A(l.ElekAnalizi))
            .Where(u => u.Basarili)
            .Select(u => u.UscsKodu)
            .Concat(labSonuclari.Select(l => l.UscsSinifi))
            .OrderBy(x => x, StringComparer.Ordinal));

        // Boring layers come before pit layers; OrderBy is stable, so layers with the same start
        // depth keep that order.
        var profiller = sondajlar.SelectMany(z => z.ZeminProfili).Concat(r.Cukurlar.SelectMany(c => c.ZeminProfili)).ToList();
        s[AthDil.ZeminProfiliAnahtari()] = A(profiller.OrderBy(p => p.DerinlikBaslangicM).Select(a));
        // Thickness is summed per group and the largest total wins. For example, 2.5 m and 1.0 m
        // of one group beat 3.0 m of another. On a tie the first group met wins, and with no
        // positive thickness the result is null.
        var enUzunTabaka = profiller.Where(p => p.KalinlikM > 0).GroupBy(a).OrderByDescending(g => g.Sum(f => f.KalinlikM)).FirstOrDefault();
        s[AthDil.BaskinZeminAnahtari()] = enUzunTabaka?.Key ?? AthDil.Belirtilmemis();
        // Only layers whose bearing-capacity conflict text is non-empty are listed, by start
        // depth.
        s[AthDil.TasimaGucuAnahtari()] = A(profiller.Where(p => p.TasimaGucuCakismasi.Length > 0).OrderBy(p => p.DerinlikBaslangicM).Select(a));
    }
}
