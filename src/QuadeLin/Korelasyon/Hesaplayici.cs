/*
 * Runs the correlation calculation. Hesapla converts the user's values to kPa, fills in defaults
 * and derived values, then evaluates every library formula and class table that suits the chosen
 * test and soil type, collecting the rows into groups. UygunSayisi and GirdiAlanlari apply the
 * same test and soil filters without computing anything, to count eligible entries and to list the
 * input fields they need. Formulas and class tables are read from KorelasyonKutuphanesi.Ornek.
 * Groups are keyed by code and reported in Gruplar order, each with a unit text from BirimMetni.
 */
using System.Globalization;

namespace QuadeLin.Korelasyon;

public static class Hesaplayici
{
    public const double Pa = 100; public const double Gw = 9.81;
    /// <summary>
    /// Fixed group catalogue. Its order sets the order of groups in each HesapSonucu, and a group's
    /// Tur decides how its values are converted and labelled.
    /// </summary>
    public static readonly IReadOnlyList<GrupBilgi> Gruplar = new List<GrupBilgi>
    {
        Yeni(Lang.Cs.Grup01Kod(), Lang.Cs.Grup01Tr(), Lang.Cs.Grup01En(), Lang.Cs.TurD()), Yeni(Lang.Cs.Grup02Kod(), Lang.Cs.Grup02Tr(), Lang.Cs.Grup02En(), Lang.Cs.TurGerilim()), Yeni(Lang.Cs.Grup03Kod(), Lang.Cs.Grup03Tr(), Lang.Cs.Grup03En(), Lang.Cs.TurGerilim()),
        Yeni(Lang.Cs.Grup04Kod(), Lang.Cs.Grup04Tr(), Lang.Cs.Grup04En(), Lang.Cs.TurP()), Yeni(Lang.Cs.SinifGrupKod(), Lang.Cs.SinifGrupTr(), Lang.Cs.SinifGrupEn(), Lang.Cs.TurSinif()), Yeni(Lang.Cs.Grup06Kod(), Lang.Cs.Grup06Tr(), Lang.Cs.Grup06En(), Lang.Cs.TurGerilim()), Yeni(Lang.Cs.Grup07Kod(), Lang.Cs.Grup07Tr(), Lang.Cs.Grup07En(), Lang.Cs.TurGerilim()),
        Yeni(Lang.Cs.Grup08Kod(), Lang.Cs.Grup08Tr(), Lang.Cs.Grup08En(), Lang.Cs.TurGerilim()), Yeni(Lang.Cs.Grup09Kod(), Lang.Cs.Grup09Tr(), Lang.Cs.Grup09En(), Lang.Cs.TurGerilim()), Yeni(Lang.Cs.Grup10Kod(), Lang.Cs.Grup10Tr(), Lang.Cs.Grup10En(), Lang.Cs.TurM()), Yeni(Lang.Cs.Grup11Kod(), Lang.Cs.Grup11Tr(), Lang.Cs.Grup11En(), Lang.Cs.TurBirimsiz()),
        Yeni(Lang.Cs.Grup12Kod(), Lang.Cs.Grup12Tr(), Lang.Cs.Grup12En(), Lang.Cs.TurGerilim()), Yeni(Lang.Cs.Grup13Kod(), Lang.Cs.Grup13Tr(), Lang.Cs.Grup13En(), Lang.Cs.TurBirimsiz()), Yeni(Lang.Cs.Grup14Kod(), Lang.Cs.Grup14Tr(), Lang.Cs.Grup14En(), Lang.Cs.TurBirimsiz()), Yeni(Lang.Cs.Grup15Kod(), Lang.Cs.Grup15Tr(), Lang.Cs.Grup15En(), Lang.Cs.TurBirimsiz()),
        Yeni(Lang.Cs.Grup16Kod(), Lang.Cs.Grup16Tr(), Lang.Cs.Grup16En(), Lang.Cs.TurBirimsiz()), Yeni(Lang.Cs.Grup17Kod(), Lang.Cs.Grup17Tr(), Lang.Cs.Grup17En(), Lang.Cs.TurBirimsiz()), Yeni(Lang.Cs.Grup18Kod(), Lang.Cs.Grup18Tr(), Lang.Cs.Grup18En(), Lang.Cs.TurTersGerilim()), Yeni(Lang.Cs.Grup19Kod(), Lang.Cs.Grup19Tr(), Lang.Cs.Grup19En(), Lang.Cs.TurC()),
        Yeni(Lang.Cs.Grup20Kod(), Lang.Cs.Grup20Tr(), Lang.Cs.Grup20En(), Lang.Cs.TurBirimsiz()), Yeni(Lang.Cs.Grup21Kod(), Lang.Cs.Grup21Tr(), Lang.Cs.Grup21En(), Lang.Cs.TurP()), Yeni(Lang.Cs.Grup22Kod(), Lang.Cs.Grup22Tr(), Lang.Cs.Grup22En(), Lang.Cs.TurK()), Yeni(Lang.Cs.Grup23Kod(), Lang.Cs.Grup23Tr(), Lang.Cs.Grup23En(), Lang.Cs.TurK()),
    };
    private static GrupBilgi Yeni(string c, string d, string e, string f) => new GrupBilgi { Kod = c, AdTr = d, AdEn = e, Tur = f };
    /// <summary>
    /// Returns null when no group has the code; the string comparison is exact and case-sensitive.
    /// </summary>
    public static GrupBilgi? GrupBul(string kod) => Gruplar.FirstOrDefault(g => g.Kod == kod);
    /// <summary>
    /// Values whose output unit equals Lang.Cs.Mpa() are scaled by 1000, so 0.25 becomes 250; every
    /// other output is taken as already canonical.
    /// </summary>
    public static double Kanonik(double yerel, string cikis) => cikis == Lang.Cs.Mpa() ? yerel * 1000 : yerel;
    /// <summary>
    /// Stress groups go from canonical kPa to the chosen unit through Birimler.KPadan.
    /// Inverse-stress groups are multiplied by the kPa factor instead, and any other group type
    /// passes the value through.
    /// </summary>
    public static double GosterimeCevir(double kanonik, string grupTuru, GerilimBirimi g)
      => grupTuru == Lang.Cs.TurGerilim() ? Birimler.KPadan(kanonik, g) : grupTuru == Lang.Cs.TurTersGerilim() ? kanonik * Birimler.KPaCarpani(g) : kanonik;
    /// <summary>
    /// Stress and inverse-stress labels depend on the chosen unit; every other known type has a
    /// fixed label, and an unknown type gets Lang.Cs.Bos().
    /// </summary>
    public static string BirimMetni(string grupTuru, GerilimBirimi g) => grupTuru switch
    {
        _ when grupTuru == Lang.Cs.TurGerilim() => Birimler.Simge(g), _ when grupTuru == Lang.Cs.TurTersGerilim() => Birimler.TersSimge(g), _ when grupTuru == Lang.Cs.TurD() => Lang.Cs.BirimD(), _ when grupTuru == Lang.Cs.TurP() => Lang.Cs.BirimP(),
        _ when grupTuru == Lang.Cs.TurM() => Lang.Cs.BirimM(), _ when grupTuru == Lang.Cs.TurC() => Lang.Cs.BirimC(), _ when grupTuru == Lang.Cs.TurK() => Lang.Cs.BirimK(), _ => Lang.Cs.Bos()
    };
    /// <summary>
    /// Counts the entries Hesapla would treat as eligible, using the same badge, test and soil
    /// filters. pi is left null here, so a Karisik soil is judged only by the soil lists.
    /// </summary>
    public static int UygunSayisi(ZeminTipi z, Deney ana, bool teyitsizGizle = false)
    {
        int n = 0; foreach (var t in KorelasyonKutuphanesi.Ornek.Formuller) if (!teyitsizGizle || t.Rozet != Rozet.Teyitsiz) if (UyarEsle(t.Deney, ana)) if (ZeminUygun(t.Zeminler, z, null, out _)) n++;
        // Class tables count for every main test except Indeks.
        foreach (var s in KorelasyonKutuphanesi.Ornek.Siniflar) if (ana != Deney.Indeks && ZeminUygun(s.Zeminler, z, null, out _)) n++;
        return n;
    }
    /// <summary>
    /// Collects the base source symbols of every eligible formula and class input, then adds the
    /// main test's own fields and soil-specific extras. The main fields are returned as entered and
    /// the rest as derived.
    /// </summary>
    public static (IReadOnlyList<string>, IReadOnlyList<string>) GirdiAlanlari(ZeminTipi z, Deney ana, bool teyitsizGizle = false)
    {
        var k = new HashSet<string>(StringComparer.Ordinal);
        foreach (var t in KorelasyonKutuphanesi.Ornek.Formuller)
            if (!teyitsizGizle || t.Rozet != Rozet.Teyitsiz) if (UyarEsle(t.Deney, ana)) if (ZeminUygun(t.Zeminler, z, null, out _))
                        foreach (var g in t.Girdiler) foreach (var b in Degiskenler.TabanKaynaklari(g)) k.Add(b);
        if (ana != Deney.Indeks)
            foreach (var s in KorelasyonKutuphanesi.Ornek.Siniflar)
                if (ZeminUygun(s.Zeminler, z, null, out _)) foreach (var b in Degiskenler.TabanKaynaklari(s.Girdi)) k.Add(b);
        // The main test decides which fields the user enters directly; for any other test the set
        // depends on whether ZeminBilgi.Granuler reports the soil as granular.
        string[] ana1 = ana switch { Deney.Spt => [Lang.Cs.DegSpt()], Deney.Cpt => [Lang.Cs.DegQc(), Lang.Cs.DegSig()],
            _ => ZeminBilgi.Granuler(z) ? [Lang.Cs.DegGamma(), Lang.Cs.DegRelD(), Lang.Cs.DegPhi()] : [Lang.Cs.DegSuMod(), Lang.Cs.DegCu(), Lang.Cs.DegGamma()] };
        foreach (var a in ana1) k.Add(a);
        // These soil types always expose DegSuMod, DegCu and DegGamma, and the two mixed types
        // also add DegPi.
        if (z is ZeminTipi.Kil or ZeminTipi.Silt or ZeminTipi.NormalKonsolide or ZeminTipi.AsiriKonsolide) { k.Add(Lang.Cs.DegSuMod()); k.Add(Lang.Cs.DegCu()); k.Add(Lang.Cs.DegGamma()); }
        if (z is ZeminTipi.KumSiltliKilli or ZeminTipi.Karisik) k.Add(Lang.Cs.DegPi());
        var ana2 = new HashSet<string>(ana1, StringComparer.Ordinal);
        // Both lists follow the order of Degiskenler.Taban, and symbols missing from Taban are
        // dropped from either list.
        var girilen = Degiskenler.Taban.Where(d => ana2.Contains(d.Sembol)).Select(d => d.Sembol).ToList();
        var turetilen = Degiskenler.Taban.Where(d => k.Contains(d.Sembol) && !ana2.Contains(d.Sembol)).Select(d => d.Sembol).ToList();
        return (girilen, turetilen);
    }
    /// <summary>
    /// An Indeks formula applies under any main test other than Indeks; any other formula needs an
    /// exact match. For example, an Indeks formula is used in an Spt run, but an Spt formula is not
    /// used in a Cpt run.
    /// </summary>
    private static bool UyarEsle(Deney c, Deney d) => c == d || (c == Deney.Indeks && d != Deney.Indeks);
    /// <summary>
    /// Decides whether a soil list covers z and, for Karisik, reports through kol which branch was
    /// used.
    /// </summary>
    private static bool ZeminUygun(IReadOnlyList<ZeminTipi> aralik, ZeminTipi z, double? pi, out string kol)
    {
        kol = Lang.Cs.Bos();
        // Only Karisik gets the branch logic; every other soil needs an exact entry in the list.
        if (z != ZeminTipi.Karisik) return aralik.Contains(z);
        if (aralik.Contains(ZeminTipi.Karisik)) return true;
        bool ks = aralik.Contains(ZeminTipi.KumSiltliKilli), kil = aralik.Contains(ZeminTipi.KilDusuk) || aralik.Contains(ZeminTipi.KilYuksek);
        // A known pi keeps one side: below 35 keeps the KumSiltliKilli side, and 35 or more keeps
        // the Kil side. With pi 20 and both sides listed, only ks survives and kol gets the
        // KolKumSiltliKil text.
        if (pi.HasValue) { if (pi < 35) kil = false; else ks = false; }
        if (ks && !kil) { kol = Dil.Sec(Lang.Cs.KolKumSiltliKilTr(), Lang.Cs.KolKumSiltliKilEn()); return true; }
        if (kil && !ks) { kol = Dil.Sec(Lang.Cs.KolKilTr(), Lang.Cs.KolKilEn()); return true; }
        // With no pi and both sides present, the entry is still accepted and is labelled with the
        // KolBelirsiz text.
        if (ks && kil) { kol = Dil.Sec(Lang.Cs.KolBelirsizTr(), Lang.Cs.KolBelirsizEn()); return true; }
        return false;
    }
    /// <summary>
    /// Order matters here. Inputs are converted first, defaults fill only the gaps, derivations run
    /// on the combined map, and pi is read after OnIslem.Turet so that a derived value can steer
    /// the Karisik branch choice.
    /// </summary>
    public static HesapSonucu Hesapla(HesapGirdisi g)
    {
        var kut = KorelasyonKutuphanesi.Ornek;
        var s = new HesapSonucu { Girdi = g, Imza = g.Imza() };
        var deger = new Dictionary<string, double>(StringComparer.Ordinal);
        foreach (var kv in g.Degerler)
        {
            // Non-finite inputs are dropped entirely, so they neither count as given nor block
            // defaults.
            if (!double.IsFinite(kv.Value)) continue;
            var tanim = Degiskenler.Bul(kv.Key); double v = kv.Value;
            // Stress values and CPT resistance values are each converted to kPa with their own
            // unit, while KullaniciGirdileri keeps the raw value as typed.
            if (tanim is not null && tanim.Tur == DegiskenTuru.Gerilim) v = Birimler.GerilimdenKPa(v, g.Gerilim);
            else if (tanim?.Tur == DegiskenTuru.CptDirenci) v = Birimler.GerilimdenKPa(v, g.CptBirimi);
            deger[kv.Key] = v; s.KullaniciGirdileri.Add((kv.Key, kv.Value));
        }
        foreach (var d in Degiskenler.Taban)
            if (d.Varsayilan is { } v && !deger.ContainsKey(d.Sembol)) deger[d.Sembol] = v;
        OnIslem.Turet(deger, g.Cn, s.Turetilenler);
        double? pi = deger.TryGetValue(Lang.Cs.DegPi(), out var pv) ? pv : null;
        var gmap = new Dictionary<string, GrupSonucu>(StringComparer.Ordinal);
        foreach (var form in kut.Formuller)
        {
            if (g.TeyitsizGizle && form.Rozet == Rozet.Teyitsiz) continue;
            if (!UyarEsle(form.Deney, g.AnaDeney) || !ZeminUygun(form.Zeminler, g.Zemin, pi, out var kol)) continue;
            s.UygunSayisi++;
            var gr = Grup(form.Grup, ref gmap, g.Gerilim);
            var satir = new SonucSatiri { Tanim = form, GrupKodu = form.Grup, Kol = kol };
            // Any missing input marks the row EksikGirdi and skips evaluation.
            foreach (var gir in form.Girdiler) if (!deger.ContainsKey(gir)) satir.Eksik.Add(Degiskenler.Kisa(gir));
            if (satir.Eksik.Count > 0) satir.Durum = SatirDurumu.EksikGirdi;
            else
            {
                var bh = form.Ifade.Hesapla(deger);
                // NaN or infinite results mark the row Tanimsiz; the range checks below still run
                // for it.
                if (!double.IsFinite(bh)) satir.Durum = SatirDurumu.Tanimsiz;
                else
                {
                    satir.Durum = SatirDurumu.Hesaplandi;
                    satir.Deger = Kanonik(bh, form.Cikis); satir.Gosterim = GosterimeCevir(satir.Deger, gr.Bilgi.Tur, g.Gerilim);
                    satir.Metin = Bicim.Sayi(satir.Gosterim); s.HesaplananSayisi++;
                }
                foreach (var (deg, mn, mx) in form.Araliklar)
                    if (deger.TryGetValue(deg, out var x) && (mn is { } lo && x < lo || mx is { } hi && x > hi))
                        satir.AraligaUymayan.Add(AraligaAnlat(deg, x, mn, mx));
            }
            // Only rows that computed and fit every range are selected by default.
            satir.Secili = satir.Durum == SatirDurumu.Hesaplandi && satir.AraligaUymayan.Count == 0;
            gr.Satirlar.Add(satir);
        }
        if (g.AnaDeney != Deney.Indeks)
            foreach (var sn in kut.Siniflar)
            {
                if (g.TeyitsizGizle && sn.Rozet == Rozet.Teyitsiz) continue;
                // Class tables are skipped for Cpt runs as well as Indeks runs.
                if (!ZeminUygun(sn.Zeminler, g.Zemin, pi, out var kol) || g.AnaDeney == Deney.Cpt) continue;
                s.UygunSayisi++;
                var gr = Grup(Lang.Cs.SinifGrupKod(), ref gmap, g.Gerilim);
                var satir = new SonucSatiri { Sinif = sn, GrupKodu = Lang.Cs.SinifGrupKod(), Kol = kol };
                if (!deger.TryGetValue(sn.Girdi, out var gv)) { satir.Eksik.Add(Degiskenler.Kisa(sn.Girdi)); satir.Durum = SatirDurumu.EksikGirdi; }
                else
                {
                    // The band index from sn.Indeks picks the label. When EkTr has that index, an
                    // extra text follows in parentheses, prefixed by the EkAd text when that is
                    // non-empty.
                    int i = sn.Indeks(gv);
                    string etiket = Dil.Sec(sn.EtiketTr[i], sn.EtiketEn[i]);
                    string ek = sn.EkTr.Length > i ? Dil.Sec(sn.EkTr[i], sn.EkEn[i]) : Lang.Cs.Bos();
                    string gerek = Dil.Sec(sn.EkAdTr, sn.EkAdEn);
                    satir.Metin = ek.Length > 0 ? etiket + Lang.Cs.AcPar() + (gerek.Length > 0 ? gerek + Lang.Cs.EsitBosluk() : Lang.Cs.Bos()) + ek + Lang.Cs.Kapa() : etiket;
                    satir.Durum = SatirDurumu.Hesaplandi; s.HesaplananSayisi++;
                }
                // Class rows are never selected by default.
                satir.Secili = false; gr.Satirlar.Add(satir);
            }
        // Rows sort by Rank, then ordinally by Id, so equal ranks keep a fixed order.
        foreach (var gr in gmap.Values) gr.Satirlar.Sort((a, b) => { int ra = Rank(a), rb = Rank(b); return ra != rb ? ra.CompareTo(rb) : string.CompareOrdinal(a.Id, b.Id); });
        // Groups are emitted in Gruplar order; a group whose code is not in Gruplar stays out of
        // the result.
        foreach (var def in Gruplar) if (gmap.TryGetValue(def.Kod, out var gr)) s.Gruplar.Add(gr);
        Uyarilar.Uret(g, deger, s); return s;
    }
    /// <summary>
    /// Returns 0 for computed and in range, 1 for computed but out of range, and 2 for missing
    /// input or undefined.
    /// </summary>
    private static int Rank(SonucSatiri c) => c.Durum != SatirDurumu.Hesaplandi ? 2 : c.AraligaUymayan.Count > 0 ? 1 : 0;
    /// <summary>
    /// Builds the out-of-range note for one input. It is called only when a bound was broken, so at
    /// least one of mn and mx is set. With both it shows mn, a dash and mx; otherwise it shows
    /// EnCok with mx or EnAz with mn, so mn 10 alone gives EnAz followed by 10. Stress-type inputs
    /// and the two stress symbols get a kPa suffix, matching the converted value held in deger.
    /// </summary>
    private static string AraligaAnlat(string d, double v, double? mn, double? mx)
    {
        string kisa = Degiskenler.Kisa(d);
        bool gerilim = Degiskenler.Bul(d)?.Tur is DegiskenTuru.Gerilim or DegiskenTuru.CptDirenci || d == Lang.Cs.GerilimSembolu1() || d == Lang.Cs.GerilimSembolu2();
        string br = gerilim ? Lang.Cs.KpaBosluk() : Lang.Cs.Bos();
        string aralik = (mn?.ToString(CultureInfo.InvariantCulture)) + Lang.Cs.Tire() + (mx?.ToString(CultureInfo.InvariantCulture));
        if (mn == null) aralik = Lang.Cs.EnCok() + mx.Value.ToString(CultureInfo.InvariantCulture);
        else if (mx == null) aralik = Lang.Cs.EnAz() + mn.Value.ToString(CultureInfo.InvariantCulture);
        return kisa + Lang.Cs.Esit() + Bicim.Sayi(v) + br + Dil.Sec(Lang.Cs.AralikDisiTr(), Lang.Cs.AralikDisiEn()) + aralik + br + Lang.Cs.Kapa();
    }
    private static GrupSonucu Grup(string k, ref Dictionary<string, GrupSonucu> d, GerilimBirimi gerilim)
    {
        // Creates a group on first use. If the code is not in Gruplar, it falls back to a
        // GrupBilgi named after the code, without setting Tur.
        if (!d.TryGetValue(k, out var gr)) { var b = GrupBul(k) ?? new GrupBilgi { Kod = k, AdTr = k, AdEn = k }; gr = new GrupSonucu { Bilgi = b, BirimMetni = BirimMetni(b.Tur, gerilim) }; d[k] = gr; }
        return gr;
    }
}
