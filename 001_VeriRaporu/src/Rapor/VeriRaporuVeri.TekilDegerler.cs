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
        r[aqa.ath.pl()] = A(t.JeolojiMuhendisi, t.JeolojiOdaSicil);
        r[aqa.ath.pm()] = A(t.JeofizikMuhendisi, t.JeofizikOdaSicil);
        r[aqa.ath.pn()] = A(t.InsaatMuhendisi, t.InsaatOdaSicil);
        r[aqa.ath.po()] = t.GeoteknikMuhendisi;
        r[aqa.ath.sR()] = t.KontrolMuhendisi;
        r[aqa.ath.sS()] = t.Laboratuvar;
        r[aqa.ath.ss()] = t.LaboratuvarIzinBelgeNo;
        List<Sondaj> u = p.Sondajlar;
        r[aqa.ath.st()] = u.Count.ToString();
        // Each selector delegate is created on first use and cached in a static field for later
        // calls.
        r[aqa.ath.sV()] = B(u.Sum(VeriRaporuVeri.arm.bnx ?? (VeriRaporuVeri.arm.bnx = new Func<Sondaj, double>(VeriRaporuVeri.arm.bmy.d))));
        r[aqa.ath.Qn()] = p.Cukurlar.Count.ToString();
        r[aqa.ath.sW()] = u.Sum(VeriRaporuVeri.arm.bny ?? (VeriRaporuVeri.arm.bny = new Func<Sondaj, int>(VeriRaporuVeri.arm.bmy.E))).ToString();
        r[aqa.ath.sX()] = u.Sum(VeriRaporuVeri.arm.boa ?? (VeriRaporuVeri.arm.boa = new Func<Sondaj, int>(VeriRaporuVeri.arm.bmy.e))).ToString();
        r[aqa.ath.sY()] = u.Sum(VeriRaporuVeri.arm.bob ?? (VeriRaporuVeri.arm.bob = new Func<Sondaj, int>(VeriRaporuVeri.arm.bmy.F))).ToString();
        r[aqa.ath.sZ()] = u.Sum(VeriRaporuVeri.arm.boc ?? (VeriRaporuVeri.arm.boc = new Func<Sondaj, int>(VeriRaporuVeri.arm.bmy.f))).ToString();
        // The sample total counts samples from both boreholes and test pits.
        int toplamNumune = u.Sum(VeriRaporuVeri.arm.boe ?? (VeriRaporuVeri.arm.boe = new Func<Sondaj, int>(VeriRaporuVeri.arm.bmy.G)))
            + p.Cukurlar.Sum(VeriRaporuVeri.arm.bog ?? (VeriRaporuVeri.arm.bog = new Func<ArastirmaCukuru, int>(VeriRaporuVeri.arm.bmy.C)));
        r[aqa.ath.rh()] = toplamNumune.ToString();
        r[aqa.ath.ra()] = string.Join(aqa.ath.BZ(), u.Select(VeriRaporuVeri.arm.boh ?? (VeriRaporuVeri.arm.boh = new Func<Sondaj, string>(VeriRaporuVeri.arm.bmy.g))));
        // Each borehole contributes two optional dates, and missing ones are dropped before the
        // earliest and latest are taken across all of them.
        List<DateTime> v = u.Select(VeriRaporuVeri.arm.boi ?? (VeriRaporuVeri.arm.boi = new Func<Sondaj, DateTime?>(VeriRaporuVeri.arm.bmy.H)))
            .Concat(u.Select(VeriRaporuVeri.arm.boj ?? (VeriRaporuVeri.arm.boj = new Func<Sondaj, DateTime?>(VeriRaporuVeri.arm.bmy.h))))
            .Where(VeriRaporuVeri.arm.bok ?? (VeriRaporuVeri.arm.bok = new Func<DateTime?, bool>(VeriRaporuVeri.arm.bmy.A)))
            .Select(VeriRaporuVeri.arm.bol ?? (VeriRaporuVeri.arm.bol = new Func<DateTime?, DateTime>(VeriRaporuVeri.arm.bmy.a)))
            .ToList();
        // Min and Max throw on an empty sequence, so with no start or end dates both fields get
        // the placeholder instead.
        r[aqa.ath.TB()] = v.Count <= 0 ? aqa.ath.Be() : v.Min().ToString(aqa.ath.Vi());
        r[aqa.ath.TC()] = v.Count <= 0 ? aqa.ath.Be() : v.Max().ToString(aqa.ath.Vi());
        // Empty entries are filtered out and repeats dropped, keeping first-seen order.
        r[aqa.ath.Qo()] = string.Join(aqa.ath.BQ(), u.Select(VeriRaporuVeri.arm.bom ?? (VeriRaporuVeri.arm.bom = new Func<Sondaj, string>(VeriRaporuVeri.arm.bmy.I))).Where(VeriRaporuVeri.arm.bon ?? (VeriRaporuVeri.arm.bon = new Func<string, bool>(VeriRaporuVeri.arm.bmy.A))).Distinct());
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
        r[aqa.ath.tS()] = string.Join(aqa.ath.BQ(), s.OnlemliAlanTurleri.Where(VeriRaporuVeri.arm.boo ?? (VeriRaporuVeri.arm.boo = new Func<string, bool>(VeriRaporuVeri.arm.bmy.a))).Select(VeriRaporuVeri.arm.bop ?? (VeriRaporuVeri.arm.bop = new Func<string, string>(VeriRaporuVeri.arm.bmy.B))));
        r[aqa.ath.tT()] = s.UygunlukAciklamasi.Trim();
        double? sifirKotu = s.SifirKotuDenizM;
        r[aqa.ath.tU()] = sifirKotu.HasValue ? B(sifirKotu.GetValueOrDefault()) : aqa.ath.E();
        (string zeminSinifi, string zeminAciklamasi) = DepremSpektrumu.EtkinSinif(p);
        r[aqa.ath.tV()] = zeminSinifi;
        r[aqa.ath.tW()] = zeminAciklamasi;
        List<double> aa = p.Jeofizik.Select(VeriRaporuVeri.arl.A ?? (VeriRaporuVeri.arl.A = new Func<JeofizikSerimi, double?>(JeofizikHesabi.Vs30))).Where(VeriRaporuVeri.arm.boq ?? (VeriRaporuVeri.arm.boq = new Func<double?, bool>(VeriRaporuVeri.arm.bmy.A))).Select(VeriRaporuVeri.arm.bor ?? (VeriRaporuVeri.arm.bor = new Func<double?, double>(VeriRaporuVeri.arm.bmy.a))).ToList();
        // Vs30 values within 0.5 of each other print as one number (the first in the list),
        // otherwise as a min–max range. For example, 360.2 and 360.6 print once, while 300 and 420
        // print as a range.
        r[aqa.ath.tX()] = aa.Count == 0 ? aqa.ath.E() : Math.Abs(aa.Min() - aa.Max()) < 0.5 ? A(aa[0]) : A(aa.Min()) + aqa.ath.bV() + A(aa.Max());
        // Only the first matching spectrum result is used. If none matches, ab is null and every
        // spectrum field below is formatted from a null value.
        SpektrumSonucu ab = DepremSpektrumu.Hesapla(p).FirstOrDefault(VeriRaporuVeri.arm.bot ?? (VeriRaporuVeri.arm.bot = new Func<SpektrumSonucu, bool>(VeriRaporuVeri.arm.bmy.A)));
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
        A(p, r);
        return r;
    }
}
