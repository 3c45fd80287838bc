/*
 * Builds a RaporBolumu from a HesapSonucu by appending RaporBlok items to r.Bloklar, so the block
 * order in the output is exactly the order of the Add calls in Olustur. The order is: title,
 * timestamp, an optional signature notice, the input summary, user inputs, derived values, one
 * result table per group with its range summary, warnings, and sorted sources. TabanSirasi orders
 * the user inputs and BirimMetniGirdi fills their unit column. RozetMetni fills the badge column
 * of each result row.
 */
using System.Collections.Generic;
using System.Linq;
using QuadeLin.Cizim;
using QuadeLin.Ortak;


namespace QuadeLin.Korelasyon;

public static class KorelasyonRaporu
{
    /// <summary>
    /// Any Rozet other than KullaniciKaynagi and Teyitli takes the default arm. When supheli is
    /// true a suffix is appended, so a suspicious confirmed row shows both texts joined.
    /// </summary>
    public static string RozetMetni(Rozet r, bool supheli)
    {
        string m = r switch { Rozet.KullaniciKaynagi => Dil.Sec(fm.ga.Ef(), fm.ga.EG()), Rozet.Teyitli => Dil.Sec(fm.ga.Eg(), fm.ga.EH()), _ => Dil.Sec(fm.ga.Eh(), fm.ga.EI()) }; if (supheli) { m += Dil.Sec(fm.ga.Ei(), fm.ga.EJ()); } return m;
    }

    private static RaporBlok Baslik(int duzey, string metin) { return new RaporBlok { Tur = BlokTuru.Baslik, Duzey = duzey, Metin = metin }; }
    private static RaporBlok Paragraf(string metin) { return new RaporBlok { Tur = BlokTuru.Paragraf, Metin = metin }; }
    /// <summary>
    /// Column widths are optional and stored as given. Each width array passed in this file sums to
    /// 100, for example 35 + 65 or 30 + 10 + 18 + 14 + 28.
    /// </summary>
    private static RaporBlok Tablo(List<string[]> satirlar, int[] w = null) { return new RaporBlok { Tur = BlokTuru.Tablo, Satirlar = satirlar, Genislik = w }; }

    public static RaporBolumu Olustur(HesapSonucu sonuc, string guncelImza = null)
    {
        // A null result yields a null section, not an empty one, so callers must handle null.
        if (sonuc == null) return null;
        HesapGirdisi g = sonuc.Girdi;
        RaporBolumu r = new RaporBolumu { Baslik = Dil.Sec(fm.ga.Ej(), fm.ga.EK()) };
        r.Bloklar.Add(Baslik(1, r.Baslik));
        r.Bloklar.Add(Paragraf(Dil.Sec(fm.ga.Ek() + sonuc.Zaman.ToString(fm.ga.EL(), QuadeLin.Ortak.OrtakDil.Kultur) + fm.ga.El(), fm.ga.EM() + sonuc.Zaman.ToString(fm.ga.EL(), QuadeLin.Ortak.OrtakDil.Kultur) + fm.ga.Em())));
        // The stale-result paragraph is added only when a current signature is supplied and
        // differs from the stored one; passing null skips the comparison.
        if (guncelImza != null && guncelImza != sonuc.Imza)
        {
            r.Bloklar.Add(Paragraf(Dil.Sec(fm.ga.EN(), fm.ga.En())));
        }
        // Girdi ozeti
        r.Bloklar.Add(Baslik(2, Dil.Sec(fm.ga.EO(), fm.ga.Eo())));
        r.Bloklar.Add(Tablo(new List<string[]> { new[] { Dil.Sec(fm.ga.EP(), fm.ga.Ep()), Dil.Sec(fm.ga.EQ(), fm.ga.Eq()) }, new[] { Dil.Sec(fm.ga.ER(), fm.ga.Er()), ZeminBilgi.Ad(g.Zemin, g.Adlandirma) }, new[] { Dil.Sec(fm.ga.ES(), fm.ga.Es()), g.Adlandirma == AdlandirmaYontemi.Oto ? fm.ga.Et() : fm.ga.ET() }, new[] { Dil.Sec(fm.ga.EU(), fm.ga.Eu()), ZeminBilgi.DeneyAd(g.AnaDeney) }, new[] { Dil.Sec(fm.ga.EV(), fm.ga.Ev()), Birimler.Simge(g.Gerilim) }, new[] { Dil.Sec(fm.ga.EW(), fm.ga.Ew()), Birimler.Simge(g.CptBirimi) }, new[] { Dil.Sec(fm.ga.EX(), fm.ga.Ex()), ZeminBilgi.CnAd(g.Cn) } }, new[] { 35, 65 }));

        r.Bloklar.Add(Baslik(2, Dil.Sec(fm.ga.EY(), fm.ga.Ey())));
        List<string[]> t = new List<string[]> { new[] { Dil.Sec(fm.ga.EZ(), fm.ga.Ez()), Dil.Sec(fm.ga.eA(), fm.ga.ea()), Dil.Sec(fm.ga.eB(), fm.ga.eb()) } };
        // OrderBy is stable, so inputs found in Degiskenler.Taban follow its order, and unknown
        // symbols, which all get int.MaxValue, keep their original relative order at the end.
        foreach ((string k, double v) in sonuc.KullaniciGirdileri.OrderBy(x => TabanSirasi(x.Item1)))
        {
            DegiskenTanim d = Degiskenler.Bul(k);
            t.Add(new[] { d?.Ad ?? k, Bicim.Sayi(v), BirimMetniGirdi(k, g) });
        }
        // A count of 1 means only the header row exists, so a placeholder row keeps the table from
        // being empty.
        if (t.Count == 1) { t.Add(new[] { Dil.Sec(fm.ga.eC(), fm.ga.ec()), fm.ga.Ce(), fm.ga.A() }); }
        r.Bloklar.Add(Tablo(t, new[] { 60, 20, 20 }));

        // Türetilen büyüklükler
        List<TuretilenSatir> tur = sonuc.Turetilenler.ToList();
        if (tur.Count > 0)
        {
            r.Bloklar.Add(Paragraf(Dil.Sec(fm.ga.eD(), fm.ga.ed())));
            List<string[]> tgir = new List<string[]> { new[] { Dil.Sec(fm.ga.eA(), fm.ga.eE()), Dil.Sec(fm.ga.ee(), fm.ga.eF()), Dil.Sec(fm.ga.ef(), fm.ga.eG()) } };
            foreach (TuretilenSatir tr in tur) { tgir.Add(new[] { tr.Etiket, tr.Goster(g.Gerilim), tr.Aciklama }); }
            r.Bloklar.Add(Tablo(tgir, new[] { 20, 20, 60 }));
        }

        // Geçerli korelasyonlar
        r.Bloklar.Add(Baslik(2, Dil.Sec(fm.ga.eg(), fm.ga.eH())));
        int toplam = 0;
        foreach (GrupSonucu gr in sonuc.Gruplar)
        {
            // A row is shown when it is valid and either selected or non-numeric, so non-numeric
            // rows never need selecting. The sources list below applies the same filter so that
            // its entries match these tables.
            List<SonucSatiri> gecerli = gr.Satirlar.Where(s => s.Durum == SatirDurumu.Gecerli && (s.Secili || !s.Sayisal)).ToList();
            if (gecerli.Count == 0) { continue; }
            toplam += gecerli.Count;
            r.Bloklar.Add(Baslik(3, gr.Bilgi.Ad + (gr.BirimMetni.Length > 0 ? fm.ga.eh() + gr.BirimMetni + fm.ga.eI() : fm.ga.A())));
            List<string[]> gs = new List<string[]> { new[] { Dil.Sec(fm.ga.ei(), fm.ga.eJ()), Dil.Sec(fm.ga.eA(), fm.ga.ea()), Dil.Sec(fm.ga.ej(), fm.ga.eK()), Dil.Sec(fm.ga.ek(), fm.ga.eL()), Dil.Sec(fm.ga.el(), fm.ga.eM()) } };
            foreach (SonucSatiri sat in gecerli)
            {
                string deger = sat.Sayisal ? sat.Metin : sat.Metin;
                string kosul = sat.Kosul + (sat.Kol.Length > 0 ? fm.ga.eh() + sat.Kol + fm.ga.eI() : fm.ga.A());
                if (sat.AraligaUymayan.Count > 0) { kosul += Dil.Sec(fm.ga.em(), fm.ga.eN()) + string.Join(fm.ga.en(), sat.AraligaUymayan); }
                gs.Add(new[] { sat.Formul, deger, sat.Kaynak, KorelasyonRaporu.RozetMetni(sat.Rozet, sat.Supheli), kosul });
            }
            r.Bloklar.Add(Tablo(gs, new[] { 30, 10, 18, 14, 28 }));
            // The range summary is left out for groups whose Bilgi.Tur equals one specific value,
            // and also when the summary counts zero values.
            if (gr.Bilgi.Tur != fm.ga.cC())
            {
                AralikOzeti ozet = gr.Ozet();
                if (ozet.Adet > 0)
                {
                    r.Bloklar.Add(Paragraf(Dil.Sec(fm.ga.eO() + ozet.Adet + fm.ga.eo() + Bicim.Sayi(ozet.Alt) + fm.ga.eP() + Bicim.Sayi(ozet.Ortanca) + fm.ga.ep() + Bicim.Sayi(ozet.Ust) + fm.ga.Cc() + gr.BirimMetni + fm.ga.eQ(), fm.ga.eq() + ozet.Adet + fm.ga.eR() + Bicim.Sayi(ozet.Alt) + fm.ga.er() + Bicim.Sayi(ozet.Ortanca) + fm.ga.eS() + Bicim.Sayi(ozet.Ust) + fm.ga.Cc() + gr.BirimMetni + fm.ga.eQ())));
                }
            }
        }
        // toplam sums the shown rows across all groups, so this note appears only when every group
        // was skipped.
        if (toplam == 0) { r.Bloklar.Add(Paragraf(Dil.Sec(fm.ga.es(), fm.ga.eT()))); }

        // Uyarılar
        if (sonuc.Uyarilar.Count > 0)
        {
            r.Bloklar.Add(Baslik(2, Dil.Sec(fm.ga.et(), fm.ga.eU())));
            foreach (UyariSatiri u in sonuc.Uyarilar) { r.Bloklar.Add(Paragraf(fm.ga.eu() + u.Metin)); }
        }

        // Kullanilan kaynaklar
        r.Bloklar.Add(Baslik(2, Dil.Sec(fm.ga.eV(), fm.ga.ev())));
        // Distinct uses ordinal, case-sensitive equality before the case-insensitive sort, so two
        // sources that differ only by case both remain; empty sources are dropped.
        List<string> formuller = sonuc.Gruplar.SelectMany(x => x.Satirlar).Where(s => s.Durum == SatirDurumu.Gecerli && (s.Secili || !s.Sayisal)).Select(s => s.Kaynak).Where(l => l.Length > 0).Distinct().OrderBy(l => l, System.StringComparer.CurrentCultureIgnoreCase).ToList();
        // With no sources, a single placeholder paragraph stands in; the closing paragraph is
        // added in either case.
        if (formuller.Count == 0) { r.Bloklar.Add(Paragraf(fm.ga.Ce())); }
        foreach (string f in formuller) { r.Bloklar.Add(Paragraf(fm.ga.eu() + f)); }
        r.Bloklar.Add(Paragraf(Dil.Sec(fm.ga.eW(), fm.ga.ew())));
        return r;
    }

    /// Degisken sirasi: taban tablodaki degiskenler tablodaki sirasiyla, digerleri en sona.
    private static int TabanSirasi(string sembol)
    {
        // Linear scan that returns the index of the first entry whose Sembol matches; for example,
        // a match on the third entry yields 2.
        for (int j = 0; j < Degiskenler.Taban.Count; j++) { if (Degiskenler.Taban[j].Sembol == sembol) { return j; } }
        return int.MaxValue;
    }

    /// Bir girdi degiskeninin birim metni; birimi olmayan girdiler icin bos doner.
    public static string BirimMetniGirdi(string sembol, HesapGirdisi g)
    {
        // When Bul returns null, the ?. yields a null Tur, which matches only the discard arm, so
        // unknown symbols get the same result as unitless types.
        string d = Degiskenler.Bul(sembol)?.Tur switch
        {
            DegiskenTuru.Gerilim => Birimler.Simge(g.Gerilim),
            DegiskenTuru.CptDirenci => Birimler.Simge(g.CptBirimi),
            DegiskenTuru.Yuzde => fm.ga.Cl(),
            DegiskenTuru.Derece => fm.ga.CL(),
            DegiskenTuru.Metre => fm.ga.CC(),
            DegiskenTuru.Mm => fm.ga.eX(),
            DegiskenTuru.Yil => Dil.Sec(fm.ga.ex(), fm.ga.eY()),
            DegiskenTuru.KNm3 => fm.ga.CN(),
            _ => fm.ga.A(),
        };
        return d;
    }
}
