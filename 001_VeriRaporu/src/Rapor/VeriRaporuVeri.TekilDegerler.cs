using System;
using System.Collections.Generic;
using System.Linq;
using VeriRaporu.Hesap;
using VeriRaporu.Model;
using QuadeLin.Ortak;

namespace VeriRaporu.Rapor;

public static partial class VeriRaporuVeri
{
    public static Dictionary<string, string> TekilDegerler(VeriRaporuProjesi p, string programSurumu = "")
    {
        // Keys are matched exactly and case-sensitively.
        Dictionary<string, string> r = new Dictionary<string, string>(StringComparer.Ordinal);
        ProjeKunyesi s = p.Kunye;
        Muellifler t = p.Muellifler;
        r[aqa.ath.jp()] = s.ProjeAdi;
        r[aqa.ath.pi()] = s.Isveren;
        r[aqa.ath.pj()] = s.YukleniciFirma;
        r[aqa.ath.pg()] = s.RaporNo;
        r[aqa.ath.pH()] = s.RaporTarihi;
        r[aqa.ath.sF()] = s.Il;
        r[aqa.ath.sf()] = s.Ilce;
        r[aqa.ath.sG()] = s.Mahalle;
        r[aqa.ath.sg()] = s.Pafta;
        r[aqa.ath.sH()] = s.Ada;
        r[aqa.ath.sh()] = s.Parsel;
        r[aqa.ath.sI()] = s.AlanM2;
        r[aqa.ath.si()] = s.Enlem;
        r[aqa.ath.sj()] = s.Boylam;
        r[aqa.ath.sk()] = s.ImarDurumu;
        r[aqa.ath.pk()] = OrtakDil.K(aqa.ath.VI(), new object[] { s.EtutKategorisi });
        r[aqa.ath.Qa()] = s.YapiKullanimi;
        r[aqa.ath.Qb()] = s.TasiyiciSistem;
        // Zero or negative floor counts show the placeholder rather than "0"; depth and area below
        // follow the same rule.
        r[aqa.ath.sm()] = s.KatAdedi <= 0 ? aqa.ath.Be() : s.KatAdedi.ToString();
        r[aqa.ath.sn()] = s.BodrumAdedi.ToString();
        r[aqa.ath.Qe()] = s.TemelDerinligiM > 0d ? B(s.TemelDerinligiM) : aqa.ath.Be();
        r[aqa.ath.Qd()] = s.OturumAlaniM2 > 0d ? A(s.OturumAlaniM2) : aqa.ath.Be();
        r[aqa.ath.pl()] = MuellifAdi(t.JeolojiMuhendisi, t.JeolojiOdaSicil);
        r[aqa.ath.pm()] = MuellifAdi(t.JeofizikMuhendisi, t.JeofizikOdaSicil);
        r[aqa.ath.pn()] = MuellifAdi(t.InsaatMuhendisi, t.InsaatOdaSicil);
        r[aqa.ath.po()] = t.GeoteknikMuhendisi;
        r[aqa.ath.sR()] = t.KontrolMuhendisi;
        r[aqa.ath.sS()] = t.Laboratuvar;
        r[aqa.ath.ss()] = t.LaboratuvarIzinBelgeNo;
        List<Sondaj> u = p.Sondajlar;
        r[aqa.ath.st()] = u.Count.ToString();
        // Each selector delegate is created on first use and cached in a static field for later
        // calls.
        r[aqa.ath.sV()] = B(u.Sum(VeriRaporuVeri.Seciciler.DerinlikSecici ?? (VeriRaporuVeri.Seciciler.DerinlikSecici = new Func<Sondaj, double>(VeriRaporuVeri.Seciciler.Ornek.ToplamDerinlik))));
        r[aqa.ath.Qn()] = p.Cukurlar.Count.ToString();
        r[aqa.ath.sW()] = u.Sum(VeriRaporuVeri.Seciciler.SptSayisiSecici ?? (VeriRaporuVeri.Seciciler.SptSayisiSecici = new Func<Sondaj, int>(VeriRaporuVeri.Seciciler.Ornek.SptSayisi))).ToString();
        r[aqa.ath.sX()] = u.Sum(VeriRaporuVeri.Seciciler.KarotSayisiSecici ?? (VeriRaporuVeri.Seciciler.KarotSayisiSecici = new Func<Sondaj, int>(VeriRaporuVeri.Seciciler.Ornek.KarotSayisi))).ToString();
        r[aqa.ath.sY()] = u.Sum(VeriRaporuVeri.Seciciler.PresiyometreSayisiSecici ?? (VeriRaporuVeri.Seciciler.PresiyometreSayisiSecici = new Func<Sondaj, int>(VeriRaporuVeri.Seciciler.Ornek.PresiyometreSayisi))).ToString();
        r[aqa.ath.sZ()] = u.Sum(VeriRaporuVeri.Seciciler.DigerDeneySayisiSecici ?? (VeriRaporuVeri.Seciciler.DigerDeneySayisiSecici = new Func<Sondaj, int>(VeriRaporuVeri.Seciciler.Ornek.DigerDeneySayisi))).ToString();
        // The sample total counts samples from both boreholes and test pits.
        int toplamNumune = u.Sum(VeriRaporuVeri.Seciciler.NumuneSayisiSecici ?? (VeriRaporuVeri.Seciciler.NumuneSayisiSecici = new Func<Sondaj, int>(VeriRaporuVeri.Seciciler.Ornek.NumuneSayisi)))
            + p.Cukurlar.Sum(VeriRaporuVeri.Seciciler.CukurNumuneSayisiSecici ?? (VeriRaporuVeri.Seciciler.CukurNumuneSayisiSecici = new Func<ArastirmaCukuru, int>(VeriRaporuVeri.Seciciler.Ornek.CukurNumuneSayisi)));
        r[aqa.ath.rh()] = toplamNumune.ToString();
        r[aqa.ath.ra()] = string.Join(aqa.ath.BZ(), u.Select(VeriRaporuVeri.Seciciler.SondajAdiSecici ?? (VeriRaporuVeri.Seciciler.SondajAdiSecici = new Func<Sondaj, string>(VeriRaporuVeri.Seciciler.Ornek.SondajAdi))));
        // Each borehole contributes two optional dates, and missing ones are dropped before the
        // earliest and latest are taken across all of them.
        List<DateTime> v = u.Select(VeriRaporuVeri.Seciciler.BaslamaTarihiSecici ?? (VeriRaporuVeri.Seciciler.BaslamaTarihiSecici = new Func<Sondaj, DateTime?>(VeriRaporuVeri.Seciciler.Ornek.BaslamaTarihi)))
            .Concat(u.Select(VeriRaporuVeri.Seciciler.BitisTarihiSecici ?? (VeriRaporuVeri.Seciciler.BitisTarihiSecici = new Func<Sondaj, DateTime?>(VeriRaporuVeri.Seciciler.Ornek.BitisTarihi))))
            .Where(VeriRaporuVeri.Seciciler.TarihVarSecici ?? (VeriRaporuVeri.Seciciler.TarihVarSecici = new Func<DateTime?, bool>(VeriRaporuVeri.Seciciler.Ornek.TarihVar)))
            .Select(VeriRaporuVeri.Seciciler.TarihDegeriSecici ?? (VeriRaporuVeri.Seciciler.TarihDegeriSecici = new Func<DateTime?, DateTime>(VeriRaporuVeri.Seciciler.Ornek.TarihDegeri)))
            .ToList();
        // Min and Max throw on an empty sequence, so with no start or end dates both fields get
        // the placeholder instead.
        r[aqa.ath.TB()] = v.Count <= 0 ? aqa.ath.Be() : v.Min().ToString(aqa.ath.Vi());
        r[aqa.ath.TC()] = v.Count <= 0 ? aqa.ath.Be() : v.Max().ToString(aqa.ath.Vi());
        // Empty entries are filtered out and repeats dropped, keeping first-seen order.
        r[aqa.ath.Qo()] = string.Join(aqa.ath.BQ(), u.Select(VeriRaporuVeri.Seciciler.YontemSecici ?? (VeriRaporuVeri.Seciciler.YontemSecici = new Func<Sondaj, string>(VeriRaporuVeri.Seciciler.Ornek.YontemAdi))).Where(VeriRaporuVeri.Seciciler.YontemDoluSecici ?? (VeriRaporuVeri.Seciciler.YontemDoluSecici = new Func<string, bool>(VeriRaporuVeri.Seciciler.Ornek.YontemDolu))).Distinct());
        VeriRaporuAyarlari w = p.Ayarlar;
        r[aqa.ath.QT()] = w.SptStandardi;
        r[aqa.ath.QU()] = w.SptKuyuCapiMm;
        r[aqa.ath.QV()] = w.SptEnerjiOrani;
        r[aqa.ath.Te()] = w.SptNumuneAlici;
        r[aqa.ath.Tf()] = w.SptKilif;
        r[aqa.ath.Tg()] = OrtakYonetmelik.Atif(w.TasarimYonetmeligi, (string)null, default(bool?));
        r[aqa.ath.Th()] = OrtakYonetmelik.Ad(aqa.ath.VJ(), default(bool?));
        // Uses the local clock at generation time, so repeated calls can differ.
        r[aqa.ath.Tj()] = DateTime.Now.ToString(aqa.ath.Vi());
        r[aqa.ath.TL()] = programSurumu;
        r[aqa.ath.tq()] = UygunlukAdi(s.YerlesimeUygunluk);
        r[aqa.ath.tS()] = string.Join(aqa.ath.BQ(), s.OnlemliAlanTurleri.Where(VeriRaporuVeri.Seciciler.AlanTuruDoluSecici ?? (VeriRaporuVeri.Seciciler.AlanTuruDoluSecici = new Func<string, bool>(VeriRaporuVeri.Seciciler.Ornek.AlanTuruDolu))).Select(VeriRaporuVeri.Seciciler.KirpSecici ?? (VeriRaporuVeri.Seciciler.KirpSecici = new Func<string, string>(VeriRaporuVeri.Seciciler.Ornek.Kirpilmis))));
        r[aqa.ath.tT()] = s.UygunlukAciklamasi.Trim();
        double? sifirKotu = s.SifirKotuDenizM;
        r[aqa.ath.tU()] = sifirKotu.HasValue ? B(sifirKotu.GetValueOrDefault()) : aqa.ath.E();
        (string zeminSinifi, string zeminAciklamasi) = DepremSpektrumu.EtkinSinif(p);
        r[aqa.ath.tV()] = zeminSinifi;
        r[aqa.ath.tW()] = zeminAciklamasi;
        List<double> aa = p.Jeofizik.Select(VeriRaporuVeri.YontemGrubuSecicileri.Vs30Secici ?? (VeriRaporuVeri.YontemGrubuSecicileri.Vs30Secici = new Func<JeofizikSerimi, double?>(JeofizikHesabi.Vs30))).Where(VeriRaporuVeri.Seciciler.Vs30VarSecici ?? (VeriRaporuVeri.Seciciler.Vs30VarSecici = new Func<double?, bool>(VeriRaporuVeri.Seciciler.Ornek.Vs30Var))).Select(VeriRaporuVeri.Seciciler.Vs30DegeriSecici ?? (VeriRaporuVeri.Seciciler.Vs30DegeriSecici = new Func<double?, double>(VeriRaporuVeri.Seciciler.Ornek.Vs30Degeri))).ToList();
        // Vs30 values within 0.5 of each other print as one number (the first in the list),
        // otherwise as a min–max range. For example, 360.2 and 360.6 print once, while 300 and 420
        // print as a range.
        r[aqa.ath.tX()] = aa.Count == 0 ? aqa.ath.E() : Math.Abs(aa.Min() - aa.Max()) < 0.5 ? A(aa[0]) : A(aa.Min()) + aqa.ath.bV() + A(aa.Max());
        // Only the first matching spectrum result is used. If none matches, ab is null and every
        // spectrum field below is formatted from a null value.
        SpektrumSonucu ab = DepremSpektrumu.Hesapla(p).FirstOrDefault(VeriRaporuVeri.Seciciler.TasarimDepremiSecici ?? (VeriRaporuVeri.Seciciler.TasarimDepremiSecici = new Func<SpektrumSonucu, bool>(VeriRaporuVeri.Seciciler.Ornek.TasarimDepremi)));
        r[aqa.ath.tY()] = A(ab?.Ss);
        r[aqa.ath.tZ()] = A(ab?.S1);
        r[aqa.ath.UA()] = A(ab?.Pga);
        double? pgv = ab?.PgvCmS;
        // PGV uses its own format string and the bmr provider rather than the shared helper.
        r[aqa.ath.UB()] = pgv.HasValue ? pgv.GetValueOrDefault().ToString(aqa.ath.cH(), (IFormatProvider)bmr) : aqa.ath.E();
        r[aqa.ath.UC()] = A(ab?.Sds);
        r[aqa.ath.UD()] = A(ab?.Sd1);
        r[aqa.ath.UE()] = A(ab?.TaS);
        r[aqa.ath.UF()] = A(ab?.TbS);
        r[aqa.ath.UG()] = p.Kunye.Deprem.Kaynak.Trim();
        // Runs last on the same dictionary, so any key it writes replaces the value set above.
        OzetDegerleriniEkle(p, r);
        return r;
    }
}
