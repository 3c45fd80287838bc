/*
 * Turns a project's lab results into report tables, one per sample-id group, and also builds a
 * table of checker findings. The helpers format numbers, ranges, joined lists, depths and layer
 * names with one fixed culture. LabTablolari chooses a column set, groups and orders the results,
 * drops columns and samples that have no data, and then builds the header row, striped data rows,
 * widths and a numbered title. DegerYaz formats the depth column and KimlikBol splits each sample
 * id.
 */
namespace VeriRaporu.Rapor;

public static partial class VeriRaporuVeri
{
    /// <summary>
    /// When indeks is false the lab columns are used, otherwise the index columns; the rest of the
    /// method is the same for both. A group whose kept columns would be empty produces no table, so
    /// the result can be shorter than the number of groups.
    /// </summary>
    public static System.Collections.Generic.List<DogalTablo> LabTablolari(VeriRaporu.Model.VeriRaporuProjesi p, bool indeks)
    {
        // Each column holds a header, a function that reads its cell text from a result, a width,
        // and in some lab columns a Turetilmis flag; where a header depends on
        // OrtakDil.IngilizceMi, one of two calls is chosen.
        System.Collections.Generic.List<LabKolonu> kolonlar;
        if (!indeks)
        {
            kolonlar = new System.Collections.Generic.List<LabKolonu>();
            kolonlar.Add(new LabKolonu(QuadeLin.Ortak.OrtakDil.IngilizceMi ? aqa.ath.wZ() : aqa.ath.wy(), LabDegeri01, 7.0));
            kolonlar.Add(new LabKolonu(QuadeLin.Ortak.OrtakDil.IngilizceMi ? aqa.ath.XA() : aqa.ath.wz(), LabDegeri02, 7.0));
            kolonlar.Add(new LabKolonu(QuadeLin.Ortak.OrtakDil.IngilizceMi ? aqa.ath.XB() : aqa.ath.Xa(), LabDegeri03, 6.0));
            kolonlar.Add(new LabKolonu(QuadeLin.Ortak.OrtakDil.IngilizceMi ? aqa.ath.XC() : aqa.ath.Xb(), LabDegeri04, 6.0));
            kolonlar.Add(new LabKolonu(QuadeLin.Ortak.OrtakDil.IngilizceMi ? aqa.ath.XD() : aqa.ath.Xc(), LabDegeri05, 6.0));
            kolonlar.Add(new LabKolonu(aqa.ath.Xd(), LabDegeri06, 6.0));
            kolonlar.Add(new LabKolonu(aqa.ath.XE(), LabDegeri07, 6.0));
            // The columns from here through LabDegeri13 pass true as Turetilmis, and this changes
            // the title suffix chosen for the table.
            kolonlar.Add(new LabKolonu(aqa.ath.ns(), LabDegeri08, 6.0, true));
            kolonlar.Add(new LabKolonu(aqa.ath.ny(), LabDegeri09, 6.0, true));
            kolonlar.Add(new LabKolonu(aqa.ath.Xe(), LabDegeri10, 6.0, true));
            kolonlar.Add(new LabKolonu(aqa.ath.XF(), LabDegeri11, 6.0, true));
            kolonlar.Add(new LabKolonu(QuadeLin.Ortak.OrtakDil.IngilizceMi ? aqa.ath.XG() : aqa.ath.Xf(), LabDegeri12, 6.0, true));
            kolonlar.Add(new LabKolonu(QuadeLin.Ortak.OrtakDil.IngilizceMi ? aqa.ath.XH() : aqa.ath.Xg(), LabDegeri13, 6.0, true));
            kolonlar.Add(new LabKolonu(aqa.ath.Xh(), LabDegeri14, 6.0));
            kolonlar.Add(new LabKolonu(QuadeLin.Ortak.OrtakDil.IngilizceMi ? aqa.ath.Xi() : aqa.ath.XI(), LabDegeri15, 6.0));
            kolonlar.Add(new LabKolonu(QuadeLin.Ortak.OrtakDil.IngilizceMi ? aqa.ath.Xj() : aqa.ath.XJ(), LabDegeri16, 6.0));
        }
        else
        {
            kolonlar = new System.Collections.Generic.List<LabKolonu>();
            kolonlar.Add(new LabKolonu(aqa.ath.XK(), IndeksDegeri01, 6.0));
            kolonlar.Add(new LabKolonu(aqa.ath.Xk(), IndeksDegeri02, 6.0));
            kolonlar.Add(new LabKolonu(aqa.ath.XL(), IndeksDegeri03, 6.0));
            kolonlar.Add(new LabKolonu(aqa.ath.nO(), IndeksDegeri04, 5.0));
            kolonlar.Add(new LabKolonu(aqa.ath.eH(), IndeksDegeri05, 5.0));
            kolonlar.Add(new LabKolonu(aqa.ath.Xl(), IndeksDegeri06, 5.0));
            kolonlar.Add(new LabKolonu(aqa.ath.XM(), IndeksDegeri07, 5.0));
            kolonlar.Add(new LabKolonu(aqa.ath.Xm(), IndeksDegeri08, 5.0));
            kolonlar.Add(new LabKolonu(aqa.ath.XN(), IndeksDegeri09, 5.0));
            kolonlar.Add(new LabKolonu(aqa.ath.Xn(), IndeksDegeri10, 5.0));
            kolonlar.Add(new LabKolonu(QuadeLin.Ortak.OrtakDil.IngilizceMi ? aqa.ath.Xo() : aqa.ath.XO(), IndeksDegeri11, 8.0));
            kolonlar.Add(new LabKolonu(QuadeLin.Ortak.OrtakDil.IngilizceMi ? aqa.ath.Xp() : aqa.ath.XP(), IndeksDegeri12, 7.0));
            kolonlar.Add(new LabKolonu(QuadeLin.Ortak.OrtakDil.IngilizceMi ? aqa.ath.Xq() : aqa.ath.XQ(), IndeksDegeri13, 7.0));
            kolonlar.Add(new LabKolonu(QuadeLin.Ortak.OrtakDil.IngilizceMi ? aqa.ath.Xr() : aqa.ath.XR(), IndeksDegeri14, 5.0));
            kolonlar.Add(new LabKolonu(aqa.ath.De(), IndeksDegeri15, 6.0));
            kolonlar.Add(new LabKolonu(aqa.ath.ET(), IndeksDegeri16, 5.0));
            kolonlar.Add(new LabKolonu(QuadeLin.Ortak.OrtakDil.IngilizceMi ? aqa.ath.Xs() : aqa.ath.XS(), IndeksDegeri17, 6.0));
            kolonlar.Add(new LabKolonu(QuadeLin.Ortak.OrtakDil.IngilizceMi ? aqa.ath.Xt() : aqa.ath.XT(), IndeksDegeri18, 6.0));
            kolonlar.Add(new LabKolonu(QuadeLin.Ortak.OrtakDil.IngilizceMi ? aqa.ath.Xu() : aqa.ath.XU(), IndeksDegeri19, 6.0));
        }
        System.Collections.Generic.List<DogalTablo> tablolar = new System.Collections.Generic.List<DogalTablo>();
        // Results are grouped by the first part of the split sample id, so every sample sharing
        // that part goes into one table.
        System.Collections.Generic.IEnumerable<System.Linq.IGrouping<string, VeriRaporu.Model.LabSonucu>> gruplar = System.Linq.Enumerable.GroupBy(p.LabSonuclari, (VeriRaporu.Model.LabSonucu x) => KimlikBol(x.NumuneKimligi).Item1);
        // Borehole ids come before pit ids, and a key's place in this list sets the table order.
        System.Collections.Generic.List<string> kimlikler = System.Linq.Enumerable.ToList(System.Linq.Enumerable.Concat(System.Linq.Enumerable.Select(p.Sondajlar, SondajKimligi), System.Linq.Enumerable.Select(p.Cukurlar, CukurKimligi)));
        foreach (System.Linq.IGrouping<string, VeriRaporu.Model.LabSonucu> grup in System.Linq.Enumerable.ThenBy(System.Linq.Enumerable.OrderBy(gruplar, delegate (System.Linq.IGrouping<string, VeriRaporu.Model.LabSonucu> g)
        {
            // A key missing from the list gets 1000, so it sorts after the known ones; keys with
            // the same rank are then ordered by ordinal comparison. For example, with ids [SK-1,
            // SK-2, A-1], the groups SK-1, X and A-1 get 0, 1000 and 2, so the order is SK-1, A-1,
            // X.
            int sira = kimlikler.IndexOf(g.Key);
            if (sira < 0)
            {
                return 1000;
            }
            return sira;
        }), (System.Linq.IGrouping<string, VeriRaporu.Model.LabSonucu> x) => x.Key, System.StringComparer.Ordinal))
        {
            // A column is kept only if at least one result in this group gives it non-empty text,
            // so empty columns never appear.
            System.Collections.Generic.List<LabKolonu> tutulanKolonlar = System.Linq.Enumerable.ToList(System.Linq.Enumerable.Where(kolonlar, (LabKolonu k) => System.Linq.Enumerable.Any(grup, (VeriRaporu.Model.LabSonucu s) => k.Deger(s).Length > 0)));
            if (tutulanKolonlar.Count == 0)
            {
                continue;
            }
            // Samples with a depth are ordered by the start of their depth. Samples with no depth
            // get 1e9 plus their index in LabSonuclari, so they go after the samples with a depth
            // below 1e9 and keep their original order.
            System.Collections.Generic.List<(VeriRaporu.Model.LabSonucu s, System.ValueTuple<double, double>? h)> numuneler = System.Linq.Enumerable.ToList(System.Linq.Enumerable.OrderBy(System.Linq.Enumerable.Select(grup, (VeriRaporu.Model.LabSonucu s) => (s, h: p.NumuneDerinligi(s.NumuneKimligi))), ((VeriRaporu.Model.LabSonucu s, System.ValueTuple<double, double>? h) k) => (!k.h.HasValue) ? (1E+09 + (double)p.LabSonuclari.IndexOf(k.s)) : k.h.Value.Item1));
            // Samples that have no text in any kept column are removed, so no row is made up of
            // blanks only.
            numuneler = System.Linq.Enumerable.ToList(System.Linq.Enumerable.Where(numuneler, ((VeriRaporu.Model.LabSonucu s, System.ValueTuple<double, double>? h) e) => System.Linq.Enumerable.Any(tutulanKolonlar, (LabKolonu k) => k.Deger(e.s).Length > 0)));
            string baslikDolgusu = aqa.ath.iW();
            System.Collections.Generic.List<System.Collections.Generic.IReadOnlyList<DogalHucre>> satirlar = new System.Collections.Generic.List<System.Collections.Generic.IReadOnlyList<DogalHucre>>();
            System.Collections.Generic.List<DogalHucre> baslikSatiri = new System.Collections.Generic.List<DogalHucre>
            {
                new DogalHucre(QuadeLin.Ortak.OrtakDil.IngilizceMi ? aqa.ath.nA() : aqa.ath.Nz(), baslikDolgusu, true, null, 1, true),
                new DogalHucre(QuadeLin.Ortak.OrtakDil.IngilizceMi ? aqa.ath.Xv() : aqa.ath.XV(), baslikDolgusu, true, null, 1, true)
            };
            // The header row always starts with two fixed cells, the sample and the depth, and
            // then has one cell per kept column, in the same order as the data cells.
            baslikSatiri.AddRange(System.Linq.Enumerable.Select(tutulanKolonlar, (LabKolonu k) => new DogalHucre(k.Baslik, baslikDolgusu, true, null, 1, true)));
            satirlar.Add(baslikSatiri);
            // The first data row gets a null fill and the second gets the bs() fill, and from then
            // on they alternate, which gives the rows their stripes.
            bool seritli = false;
            foreach (var (numune, derinlik) in numuneler)
            {
                string dolgu = seritli ? aqa.ath.bs() : null;
                seritli = !seritli;
                System.Collections.Generic.List<DogalHucre> hucreler = new System.Collections.Generic.List<DogalHucre>
                {
                    new DogalHucre(KimlikBol(numune.NumuneKimligi).Item2, dolgu, false, null, 1, true),
                    new DogalHucre((!derinlik.HasValue) ? aqa.ath.Be() : (DegerYaz(derinlik.Value.Item1) + aqa.ath.bV() + DegerYaz(derinlik.Value.Item2)), dolgu, false, null, 1, true)
                };
                hucreler.AddRange(System.Linq.Enumerable.Select(tutulanKolonlar, (LabKolonu k) => new DogalHucre(k.Deger(numune), dolgu, false, null, 1, true)));
                satirlar.Add(hucreler);
            }
            // The 9 and 11 are the widths of the two fixed columns, so this list has one entry per
            // header cell.
            System.Collections.Generic.List<double> genislikler = new System.Collections.Generic.List<double> { 9.0, 11.0 };
            genislikler.AddRange(System.Linq.Enumerable.Select(tutulanKolonlar, (LabKolonu k) => k.Genislik));
            // When the key is empty, one of two fallback texts is used as the group name.
            string grupAdi = ((grup.Key.Length > 0) ? grup.Key : (QuadeLin.Ortak.OrtakDil.IngilizceMi ? aqa.ath.Xw() : aqa.ath.XW()));
            // The number comes from the count of tables already added, so skipped groups leave no
            // gaps in the numbering.
            int tabloNo = tablolar.Count + 1;
            string baslik;
            if (!indeks)
            {
                // In lab mode the title also gets one of two suffixes, chosen by whether any kept
                // column is marked Turetilmis.
                baslik = (QuadeLin.Ortak.OrtakDil.IngilizceMi ? (aqa.ath.XY() + tabloNo + aqa.ath.Br() + grupAdi + aqa.ath.Xy()) : (aqa.ath.XX() + tabloNo + aqa.ath.Br() + grupAdi + aqa.ath.Xx()))
                    + (System.Linq.Enumerable.Any(tutulanKolonlar, (LabKolonu k) => k.Turetilmis) ? (QuadeLin.Ortak.OrtakDil.IngilizceMi ? aqa.ath.xa() : aqa.ath.xA()) : (QuadeLin.Ortak.OrtakDil.IngilizceMi ? aqa.ath.Xz() : aqa.ath.XZ()));
            }
            else
            {
                baslik = QuadeLin.Ortak.OrtakDil.IngilizceMi ? (aqa.ath.xC() + tabloNo + aqa.ath.Br() + grupAdi + aqa.ath.xc()) : (aqa.ath.xB() + tabloNo + aqa.ath.Br() + grupAdi + aqa.ath.xb());
            }
            // The last argument falls from 8.0 to 7.0 when more than 12 columns are kept, so 13
            // lab columns give 7.0.
            tablolar.Add(new DogalTablo(baslik, genislikler, satirlar, false, (tutulanKolonlar.Count > 12) ? 7.0 : 8.0));
        }
        return tablolar;
    }

    /// <summary>
    /// Builds one table with a fixed five-cell header row and then one row per finding, in input
    /// order. If the list is empty, the table has only the header row.
    /// </summary>
    public static DogalTablo BekciTablosu(System.Collections.Generic.IReadOnlyList<VeriRaporu.Hesap.BekciBulgusu> bulgular)
    {
        bool ingilizce = QuadeLin.Ortak.OrtakDil.IngilizceMi;
        System.Collections.Generic.List<System.Collections.Generic.IReadOnlyList<DogalHucre>> satirlar = new System.Collections.Generic.List<System.Collections.Generic.IReadOnlyList<DogalHucre>>
        {
            new System.Collections.Generic.List<DogalHucre>
            {
                new DogalHucre(aqa.ath.Nt(), aqa.ath.iW(), true, null, 1, false),
                new DogalHucre(ingilizce ? aqa.ath.Nu() : aqa.ath.NU(), aqa.ath.iW(), true, null, 1, false),
                new DogalHucre(ingilizce ? aqa.ath.xD() : aqa.ath.So(), aqa.ath.iW(), true, null, 1, false),
                new DogalHucre(ingilizce ? aqa.ath.CX() : aqa.ath.Cw(), aqa.ath.iW(), true, null, 1, false),
                new DogalHucre(ingilizce ? aqa.ath.Cc() : aqa.ath.CC(), aqa.ath.iW(), true, null, 1, false)
            }
        };
        foreach (VeriRaporu.Hesap.BekciBulgusu bulgu in bulgular)
        {
            // Each status, Uygun, Uyari or Hata, gets its own fill for the status cell, and any
            // other value falls through to xF().
            string durum = ((bulgu.Durum == VeriRaporu.Hesap.BekciDurumu.Uygun) ? aqa.ath.xd() : ((bulgu.Durum == VeriRaporu.Hesap.BekciDurumu.Uyari) ? aqa.ath.xE() : ((bulgu.Durum == VeriRaporu.Hesap.BekciDurumu.Hata) ? aqa.ath.xe() : aqa.ath.xF())));
            satirlar.Add(new System.Collections.Generic.List<DogalHucre>
            {
                new DogalHucre(bulgu.Kod, null, false, null, 1, false),
                new DogalHucre(QuadeLin.Ortak.OrtakDil.Metin(bulgu.Kural), null, false, null, 1, false),
                new DogalHucre(QuadeLin.Ortak.OrtakDil.Metin(bulgu.Madde), null, false, null, 1, false),
                new DogalHucre(BekciAdi(bulgu.Durum), durum, true, null, 1, true),
                new DogalHucre(bulgu.Aciklama, null, false, null, 1, false)
            });
        }
        // The five widths add up to 100, and the description column gets the largest share.
        return new DogalTablo(ingilizce ? aqa.ath.xG() : aqa.ath.xf(), new double[5] { 6.0, 20.0, 16.0, 12.0, 46.0 }, satirlar, false, 8.0);
    }

    /// <summary>
    /// A single culture is loaded once and used by SayiYaz and DegerYaz, so number formatting does
    /// not follow the culture of the machine it runs on.
    /// </summary>
    private static readonly System.Globalization.CultureInfo Kultur = System.Globalization.CultureInfo.GetCultureInfo(aqa.ath.DC());

    /// <summary>
    /// A null value gives E(); any other value is formatted with du() and Kultur.
    /// </summary>
    internal static string SayiYaz(double? r)
    {
        if (!r.HasValue)
        {
            return aqa.ath.E();
        }
        return r.Value.ToString(aqa.ath.du(), Kultur);
    }

    /// <summary>
    /// Null and empty strings are dropped, duplicates are removed with the first occurrence kept,
    /// and the rest are joined with BQ(). If nothing is left, the result is an empty string.
    /// </summary>
    internal static string BirlesikYaz(System.Collections.Generic.IEnumerable<string> r)
    {
        return string.Join(aqa.ath.BQ(), System.Linq.Enumerable.Distinct(System.Linq.Enumerable.Where(r, (string s) => !string.IsNullOrEmpty(s))));
    }

    /// <summary>
    /// The input is read only once into a list. An empty list gives E(). Otherwise s is applied to
    /// the minimum and the maximum, and they are joined by bV(). For example, [3.5, 1.2, 3.5] gives
    /// s(1.2), bV(), s(3.5).
    /// </summary>
    internal static string AralikYaz(System.Collections.Generic.IEnumerable<double> r, System.Func<double, string> s)
    {
        System.Collections.Generic.List<double> t = System.Linq.Enumerable.ToList(r);
        if (t.Count == 0)
        {
            return aqa.ath.E();
        }
        double u = System.Linq.Enumerable.Min(t);
        double v = System.Linq.Enumerable.Max(t);
        // A minimum and maximum within 1e-9 of each other count as one value and are written only
        // once.
        if (!(System.Math.Abs(u - v) < 1E-09))
        {
            return s(u) + aqa.ath.bV() + s(v);
        }
        return s(u);
    }

    /// <summary>
    /// DerinlikM is used only when it is greater than zero. Zero, negative values and NaN all fall
    /// back to TabakaDerinligiM.
    /// </summary>
    internal static double SondajNumuneToplamDerinligi(VeriRaporu.Model.Sondaj r)
    {
        if (!(r.DerinlikM > 0.0))
        {
            return r.TabakaDerinligiM;
        }
        return r.DerinlikM;
    }

    /// <summary>
    /// The legend unit name is tried first, then the USCS name when the layer has a USCS code, and
    /// E() is the last resort.
    /// </summary>
    internal static string TabakaAdi(VeriRaporu.Model.LogTabakasi r)
    {
        string text = VeriRaporu.Litoloji.Ek6Lejant.BirimAdi(r);
        if (text.Length > 0)
        {
            return text;
        }
        if (r.Uscs.Length > 0)
        {
            return VeriRaporu.Hesap.UscsSiniflama.Ad(r.Uscs);
        }
        return aqa.ath.E();
    }

    /// <summary>
    /// The default format always gives two decimals, so 2.5 becomes the digits 2 and 50 with
    /// Kultur's decimal separator. A null value gives Be().
    /// </summary>
    internal static string DegerYaz(double? r, string s = "0.00")
    {
        if (!r.HasValue)
        {
            return aqa.ath.Be();
        }
        return r.Value.ToString(s, Kultur);
    }

    private sealed partial record LabKolonu(string Baslik, System.Func<VeriRaporu.Model.LabSonucu, string> Deger, double Genislik, bool Turetilmis = false);
}
