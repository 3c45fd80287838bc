/*
 * Builds a flat string-to-string map of single report values from a VeriRaporuProjesi. The values
 * cover project identity, authors, borehole and test counts, the drilling date range, SPT
 * settings, regulation references, suitability text, soil class, the Vs30 range and design
 * spectrum parameters. TekilDegerler reads the project's Kunye, Muellifler, Sondajlar, Cukurlar,
 * Ayarlar and Jeofizik, and writes each value under a key from aqa.ath. It then hands the map to
 * OzetDegerleriniEkle before returning it. Selector delegates are created on first use and cached
 * in static fields of Seciciler and YontemGrubuSecicileri, so later calls share them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VeriRaporu.Hesap;
using VeriRaporu.Model;
using QuadeLin.Ortak;

namespace VeriRaporu.Rapor;

public static partial class VeriRaporuVeri
{
    /// <summary>
    /// Every call builds a new dictionary. programSurumu is copied into it exactly as passed.
    /// </summary>
    public static Dictionary<string, string> TekilDegerler(VeriRaporuProjesi p, string programSurumu = "")
    {
        // Ordinal comparison means keys match only on exact character codes, with no culture or
        // case folding.
        Dictionary<string, string> tekil = new Dictionary<string, string>(StringComparer.Ordinal);
        ProjeKunyesi kunye = p.Kunye;
        Muellifler muellifler = p.Muellifler;
        // Indexer assignment is used rather than Add, so a repeated key overwrites the earlier
        // value instead of throwing.
        tekil[aqa.ath.jp()] = kunye.ProjeAdi;
        tekil[aqa.ath.pi()] = kunye.Isveren;
        tekil[aqa.ath.pj()] = kunye.YukleniciFirma;
        tekil[aqa.ath.pg()] = kunye.RaporNo;
        tekil[aqa.ath.pH()] = kunye.RaporTarihi;
        tekil[aqa.ath.sF()] = kunye.Il;
        tekil[aqa.ath.sf()] = kunye.Ilce;
        tekil[aqa.ath.sG()] = kunye.Mahalle;
        tekil[aqa.ath.sg()] = kunye.Pafta;
        tekil[aqa.ath.sH()] = kunye.Ada;
        tekil[aqa.ath.sh()] = kunye.Parsel;
        tekil[aqa.ath.sI()] = kunye.AlanM2;
        tekil[aqa.ath.si()] = kunye.Enlem;
        tekil[aqa.ath.sj()] = kunye.Boylam;
        tekil[aqa.ath.sk()] = kunye.ImarDurumu;
        tekil[aqa.ath.pk()] = OrtakDil.K(aqa.ath.VI(), new object[] { kunye.EtutKategorisi });
        tekil[aqa.ath.Qa()] = kunye.YapiKullanimi;
        tekil[aqa.ath.Qb()] = kunye.TasiyiciSistem;
        // A floor count of zero or less is written as aqa.ath.Be() rather than a number, so 0
        // gives Be() and 4 gives "4". BodrumAdedi on the next line has no such guard, so 0 is
        // written as "0".
        tekil[aqa.ath.sm()] = kunye.KatAdedi <= 0 ? aqa.ath.Be() : kunye.KatAdedi.ToString();
        tekil[aqa.ath.sn()] = kunye.BodrumAdedi.ToString();
        // Foundation depth and footprint area are formatted only when strictly positive. A value
        // of 0 or below falls back to Be().
        tekil[aqa.ath.Qe()] = kunye.TemelDerinligiM > 0d ? B(kunye.TemelDerinligiM) : aqa.ath.Be();
        tekil[aqa.ath.Qd()] = kunye.OturumAlaniM2 > 0d ? A(kunye.OturumAlaniM2) : aqa.ath.Be();
        // Geology, geophysics and civil engineer names are combined with their chamber registry
        // numbers by MuellifAdi. The remaining author fields are copied as stored.
        tekil[aqa.ath.pl()] = MuellifAdi(muellifler.JeolojiMuhendisi, muellifler.JeolojiOdaSicil);
        tekil[aqa.ath.pm()] = MuellifAdi(muellifler.JeofizikMuhendisi, muellifler.JeofizikOdaSicil);
        tekil[aqa.ath.pn()] = MuellifAdi(muellifler.InsaatMuhendisi, muellifler.InsaatOdaSicil);
        tekil[aqa.ath.po()] = muellifler.GeoteknikMuhendisi;
        tekil[aqa.ath.sR()] = muellifler.KontrolMuhendisi;
        tekil[aqa.ath.sS()] = muellifler.Laboratuvar;
        tekil[aqa.ath.ss()] = muellifler.LaboratuvarIzinBelgeNo;
        List<Sondaj> sondajlar = p.Sondajlar;
        tekil[aqa.ath.st()] = sondajlar.Count.ToString();
        // The ?? pattern creates each selector delegate once and stores it in a static field for
        // reuse. Total depth is the sum of ToplamDerinlik over all boreholes, and Sum gives 0 for
        // an empty list.
        tekil[aqa.ath.sV()] = B(sondajlar.Sum(VeriRaporuVeri.Seciciler.DerinlikSecici ?? (VeriRaporuVeri.Seciciler.DerinlikSecici = new Func<Sondaj, double>(VeriRaporuVeri.Seciciler.Ornek.ToplamDerinlik))));
        tekil[aqa.ath.Qn()] = p.Cukurlar.Count.ToString();
        tekil[aqa.ath.sW()] = sondajlar.Sum(VeriRaporuVeri.Seciciler.SptSayisiSecici ?? (VeriRaporuVeri.Seciciler.SptSayisiSecici = new Func<Sondaj, int>(VeriRaporuVeri.Seciciler.Ornek.SptSayisi))).ToString();
        tekil[aqa.ath.sX()] = sondajlar.Sum(VeriRaporuVeri.Seciciler.KarotSayisiSecici ?? (VeriRaporuVeri.Seciciler.KarotSayisiSecici = new Func<Sondaj, int>(VeriRaporuVeri.Seciciler.Ornek.KarotSayisi))).ToString();
        tekil[aqa.ath.sY()] = sondajlar.Sum(VeriRaporuVeri.Seciciler.PresiyometreSayisiSecici ?? (VeriRaporuVeri.Seciciler.PresiyometreSayisiSecici = new Func<Sondaj, int>(VeriRaporuVeri.Seciciler.Ornek.PresiyometreSayisi))).ToString();
        tekil[aqa.ath.sZ()] = sondajlar.Sum(VeriRaporuVeri.Seciciler.DigerDeneySayisiSecici ?? (VeriRaporuVeri.Seciciler.DigerDeneySayisiSecici = new Func<Sondaj, int>(VeriRaporuVeri.Seciciler.Ornek.DigerDeneySayisi))).ToString();
        // The sample total adds borehole samples to test-pit samples. For example, boreholes with
        // 4, 2 and 0 samples plus one pit with 1 sample give 7.
        int toplamNumune = sondajlar.Sum(VeriRaporuVeri.Seciciler.NumuneSayisiSecici ?? (VeriRaporuVeri.Seciciler.NumuneSayisiSecici = new Func<Sondaj, int>(VeriRaporuVeri.Seciciler.Ornek.NumuneSayisi)))
            + p.Cukurlar.Sum(VeriRaporuVeri.Seciciler.CukurNumuneSayisiSecici ?? (VeriRaporuVeri.Seciciler.CukurNumuneSayisiSecici = new Func<ArastirmaCukuru, int>(VeriRaporuVeri.Seciciler.Ornek.CukurNumuneSayisi)));
        tekil[aqa.ath.rh()] = toplamNumune.ToString();
        // Borehole names are joined in list order with the BZ() separator, and duplicates are
        // kept.
        tekil[aqa.ath.ra()] = string.Join(aqa.ath.BZ(), sondajlar.Select(VeriRaporuVeri.Seciciler.SondajAdiSecici ?? (VeriRaporuVeri.Seciciler.SondajAdiSecici = new Func<Sondaj, string>(VeriRaporuVeri.Seciciler.Ornek.SondajAdi))));
        // Start and end dates of all boreholes go into one list, filtered by TarihVar and
        // unwrapped by TarihDegeri. The earliest and latest dates may therefore come from
        // different boreholes.
        List<DateTime> tarihler = sondajlar.Select(VeriRaporuVeri.Seciciler.BaslamaTarihiSecici ?? (VeriRaporuVeri.Seciciler.BaslamaTarihiSecici = new Func<Sondaj, DateTime?>(VeriRaporuVeri.Seciciler.Ornek.BaslamaTarihi)))
            .Concat(sondajlar.Select(VeriRaporuVeri.Seciciler.BitisTarihiSecici ?? (VeriRaporuVeri.Seciciler.BitisTarihiSecici = new Func<Sondaj, DateTime?>(VeriRaporuVeri.Seciciler.Ornek.BitisTarihi))))
            .Where(VeriRaporuVeri.Seciciler.TarihVarSecici ?? (VeriRaporuVeri.Seciciler.TarihVarSecici = new Func<DateTime?, bool>(VeriRaporuVeri.Seciciler.Ornek.TarihVar)))
            .Select(VeriRaporuVeri.Seciciler.TarihDegeriSecici ?? (VeriRaporuVeri.Seciciler.TarihDegeriSecici = new Func<DateTime?, DateTime>(VeriRaporuVeri.Seciciler.Ornek.TarihDegeri)))
            .ToList();
        // When no borehole has any date, both the first and last date fields get Be(). This avoids
        // Min and Max, which throw on an empty list.
        tekil[aqa.ath.TB()] = tarihler.Count <= 0 ? aqa.ath.Be() : tarihler.Min().ToString(aqa.ath.Vi());
        tekil[aqa.ath.TC()] = tarihler.Count <= 0 ? aqa.ath.Be() : tarihler.Max().ToString(aqa.ath.Vi());
        // Method names are kept only if YontemDolu accepts them, then de-duplicated with Distinct,
        // which keeps first-seen order.
        tekil[aqa.ath.Qo()] = string.Join(aqa.ath.BQ(), sondajlar.Select(VeriRaporuVeri.Seciciler.YontemSecici ?? (VeriRaporuVeri.Seciciler.YontemSecici = new Func<Sondaj, string>(VeriRaporuVeri.Seciciler.Ornek.YontemAdi))).Where(VeriRaporuVeri.Seciciler.YontemDoluSecici ?? (VeriRaporuVeri.Seciciler.YontemDoluSecici = new Func<string, bool>(VeriRaporuVeri.Seciciler.Ornek.YontemDolu))).Distinct());
        VeriRaporuAyarlari ayarlar = p.Ayarlar;
        tekil[aqa.ath.QT()] = ayarlar.SptStandardi;
        tekil[aqa.ath.QU()] = ayarlar.SptKuyuCapiMm;
        tekil[aqa.ath.QV()] = ayarlar.SptEnerjiOrani;
        tekil[aqa.ath.Te()] = ayarlar.SptNumuneAlici;
        tekil[aqa.ath.Tf()] = ayarlar.SptKilif;
        tekil[aqa.ath.Tg()] = OrtakYonetmelik.Atif(ayarlar.TasarimYonetmeligi, (string)null, default(bool?));
        tekil[aqa.ath.Th()] = OrtakYonetmelik.Ad(aqa.ath.VJ(), default(bool?));
        // The report date comes from the local clock at call time, so two runs on the same project
        // can differ here.
        tekil[aqa.ath.Tj()] = DateTime.Now.ToString(aqa.ath.Vi());
        tekil[aqa.ath.TL()] = programSurumu;
        tekil[aqa.ath.tq()] = UygunlukAdi(kunye.YerlesimeUygunluk);
        // Area types accepted by AlanTuruDolu are passed through Kirpilmis and joined with the
        // BQ() separator.
        tekil[aqa.ath.tS()] = string.Join(aqa.ath.BQ(), kunye.OnlemliAlanTurleri.Where(VeriRaporuVeri.Seciciler.AlanTuruDoluSecici ?? (VeriRaporuVeri.Seciciler.AlanTuruDoluSecici = new Func<string, bool>(VeriRaporuVeri.Seciciler.Ornek.AlanTuruDolu))).Select(VeriRaporuVeri.Seciciler.KirpSecici ?? (VeriRaporuVeri.Seciciler.KirpSecici = new Func<string, string>(VeriRaporuVeri.Seciciler.Ornek.Kirpilmis))));
        // Only leading and trailing whitespace is removed from the suitability text.
        tekil[aqa.ath.tT()] = kunye.UygunlukAciklamasi.Trim();
        double? sifirKotu = kunye.SifirKotuDenizM;
        // A missing zero elevation gives E(), a different fallback from the Be() used for the
        // numeric Kunye fields above.
        tekil[aqa.ath.tU()] = sifirKotu.HasValue ? B(sifirKotu.GetValueOrDefault()) : aqa.ath.E();
        (string zeminSinifi, string zeminAciklamasi) = DepremSpektrumu.EtkinSinif(p);
        tekil[aqa.ath.tV()] = zeminSinifi;
        tekil[aqa.ath.tW()] = zeminAciklamasi;
        // Vs30 is computed for each geophysics line by JeofizikHesabi.Vs30. Lines without a value
        // are dropped before the range check.
        List<double> vs30Degerleri = p.Jeofizik.Select(VeriRaporuVeri.YontemGrubuSecicileri.Vs30Secici ?? (VeriRaporuVeri.YontemGrubuSecicileri.Vs30Secici = new Func<JeofizikSerimi, double?>(JeofizikHesabi.Vs30))).Where(VeriRaporuVeri.Seciciler.Vs30VarSecici ?? (VeriRaporuVeri.Seciciler.Vs30VarSecici = new Func<double?, bool>(VeriRaporuVeri.Seciciler.Ornek.Vs30Var))).Select(VeriRaporuVeri.Seciciler.Vs30DegeriSecici ?? (VeriRaporuVeri.Seciciler.Vs30DegeriSecici = new Func<double?, double>(VeriRaporuVeri.Seciciler.Ornek.Vs30Degeri))).ToList();
        // If all Vs30 values lie within 0.5 of each other, only the first is written; otherwise
        // the minimum and maximum are joined by bV(). For example, 360.2 and 360.6 differ by 0.4,
        // so 360.2 alone is shown, while 350 and 410 give both ends.
        tekil[aqa.ath.tX()] = vs30Degerleri.Count == 0 ? aqa.ath.E() : Math.Abs(vs30Degerleri.Min() - vs30Degerleri.Max()) < 0.5 ? A(vs30Degerleri[0]) : A(vs30Degerleri.Min()) + aqa.ath.bV() + A(vs30Degerleri.Max());
        // Only the first matching spectrum result is used. If none matches, spektrum is null and every
        // spectrum field below is formatted from a null value.
        SpektrumSonucu spektrum = DepremSpektrumu.Hesapla(p).FirstOrDefault(VeriRaporuVeri.Seciciler.TasarimDepremiSecici ?? (VeriRaporuVeri.Seciciler.TasarimDepremiSecici = new Func<SpektrumSonucu, bool>(VeriRaporuVeri.Seciciler.Ornek.TasarimDepremi)));
        tekil[aqa.ath.tY()] = A(spektrum?.Ss);
        tekil[aqa.ath.tZ()] = A(spektrum?.S1);
        tekil[aqa.ath.UA()] = A(spektrum?.Pga);
        double? pgv = spektrum?.PgvCmS;
        // PGV uses its own format string and the EtkinKultur provider rather than the shared helper.
        tekil[aqa.ath.UB()] = pgv.HasValue ? pgv.GetValueOrDefault().ToString(aqa.ath.cH(), EtkinKultur) : aqa.ath.E();
        tekil[aqa.ath.UC()] = A(spektrum?.Sds);
        tekil[aqa.ath.UD()] = A(spektrum?.Sd1);
        tekil[aqa.ath.UE()] = A(spektrum?.TaS);
        tekil[aqa.ath.UF()] = A(spektrum?.TbS);
        // The earthquake source text is read straight from p.Kunye and trimmed.
        tekil[aqa.ath.UG()] = p.Kunye.Deprem.Kaynak.Trim();
        // OzetDegerleriniEkle receives the same dictionary after every field above has been set.
        OzetDegerleriniEkle(p, tekil);
        return tekil;
    }
}
