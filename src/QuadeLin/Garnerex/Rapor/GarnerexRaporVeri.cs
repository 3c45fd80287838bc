/*
 * Fills a GarnerexRaporAlanlari from a project model and its analysis package, so report templates
 * can be populated. Single values go into the Skaler dictionary, and table columns are appended
 * through SatirEkle into Satirlar, with one list per column key. Hazirla runs through the sections
 * in a fixed order: identity, section geometry, layers, materials, boundaries, wells, flows, wall
 * profile, heave, shoring, well group, time analysis, settlement, damage, benchmark and parameter
 * sources. Several sections add a key to the skipped list instead of writing values when their
 * module did not run or did not succeed. OzetYaz and KapaliNedenleri then build summary text from
 * those results, and Tamamla is called last.
 */
using System.Globalization;
using QuadeLin.Ortak;
using QuadeLin.Garnerex.Ag;
using QuadeLin.Garnerex.Ayarlar;
using QuadeLin.Garnerex.Domain;
using QuadeLin.Garnerex.Fem;
using QuadeLin.Garnerex.Hesap;
using QuadeLin.Garnerex.Kopru;
using QuadeLin.Garnerex.Kutuphane;
using QuadeLin.Garnerex.Proje;
using wa = uj.wa;

namespace QuadeLin.Garnerex.Rapor;

/// <summary>
/// Rapor şablonlarının veri alanlarıdır.
/// Hiçbir değer hesaplanmadan uydurulmaz; modül çalışmadıysa açıkça
/// "çalıştırılmadı" denir.
/// </summary>
public static class GarnerexRaporVeri
{
    /// <summary>
    /// Builds the one culture that all number and date formatting in this class uses. If the named
    /// culture cannot be loaded, a fallback with explicit separators is built instead.
    /// </summary>
    private static CultureInfo KulturOlustur()
    {
        // GetCultureInfo throws CultureNotFoundException when the name is unknown on the running
        // system, and the catch below handles that case.
        try { return CultureInfo.GetCultureInfo(wa.bQ()); }
        catch
        {
            // InvariantCulture is read-only, so it is cloned before its NumberFormat separators
            // are changed.
            CultureInfo kultur = (CultureInfo)CultureInfo.InvariantCulture.Clone();
            kultur.NumberFormat.NumberDecimalSeparator = wa.bq();
            kultur.NumberFormat.NumberGroupSeparator = wa.I();
            return kultur;
        }
    }

    /// <summary>
    /// Created once when the class is first used. Report numbers therefore do not depend on the
    /// current thread culture.
    /// </summary>
    private static readonly CultureInfo Kultur = KulturOlustur();

    /// <summary>
    /// NaN means "no value" across the modules, so it is replaced by a fixed text rather than
    /// printed as "NaN". Other values use the given format, which by default keeps at most two
    /// decimals, e.g. 3.14159 gives 3.14 with this culture's decimal separator.
    /// </summary>
    private static string Sayi(double deger, string bicim = "0.##") => double.IsNaN(deger) ? wa.Be() : deger.ToString(bicim, Kultur);

    /// <summary>Yağış sınır koşulunun seri ve buharlaşma özeti.</summary>
    private static string YagisOzeti(SinirKosulu kosul)
    {
        // The parts are collected first so that the wrapping texts are added only when at least
        // one part exists.
        List<string> parcalar = new();
        List<YagisNoktasi> seri = kosul.YagisSerisi;
        // A null or empty rainfall series adds nothing. Otherwise the point count is embedded in
        // one of two language variants.
        if (seri != null && seri.Count > 0)
        {
            parcalar.Add(OrtakDil.Sec(string.Concat(wa.bR(), seri.Count, wa.br()), string.Concat(wa.bS(), seri.Count, wa.bs())));
        }

        // Evaporation is mentioned only for a positive rate. The surface suction limit is printed
        // only together with it.
        if (kosul.EtkinEvaporasyonMs > 0)
        {
            parcalar.Add(OrtakDil.Sec(wa.bT(), wa.bT()) + Sayi(kosul.EtkinEvaporasyonMs) + wa.bt()
                + Sayi(kosul.EtkinYuzeyEmmeSiniriM, wa.bU()) + wa.bu());
        }

        // With no parts, a single fixed text is returned. Otherwise the parts are joined with a
        // separator and wrapped between two fixed texts.
        return parcalar.Count == 0 ? wa.A() : wa.bV() + string.Join(wa.bv(), parcalar) + wa.bW();
    }

    /// <summary>
    /// Follows the same NaN rule as Sayi, but uses one fixed format string for every value. Here it
    /// is used for permeabilities, flows and storage values.
    /// </summary>
    private static string Bilimsel(double deger) => double.IsNaN(deger) ? wa.Be() : deger.ToString(wa.bw(), Kultur);

    /// <summary>Oranı "1/x" biçiminde yazar; sıfır ve eksi değerde bölme yapılmaz.</summary>
    private static string BirBolu(double deger) => double.IsNaN(deger) ? wa.Be() : deger <= 0 ? wa.bI() : wa.bX() + (1.0 / deger).ToString(wa.bI(), Kultur);

    /// <summary>
    /// Blank or whitespace-only identity fields get the same fixed text as NaN numbers.
    /// </summary>
    private static string BosIse(string metin) => string.IsNullOrWhiteSpace(metin) ? wa.Be() : metin;

    /// <summary>Geçerli dile göre iki metinden birini seçer.</summary>
    private static string Dil(string birinci, string ikinci) => OrtakDil.Sec(birinci, ikinci);

    /// <summary>
    /// Looks a text up by key through OrtakDil.C. Dil, by contrast, chooses between two texts it is
    /// given.
    /// </summary>
    internal static string Ceviri(string anahtar) => OrtakDil.C(anahtar);

    /// <summary>
    /// Ana raporun üretilmiş hesap paketinden doldurulması.
    /// İkinci öğe: hesap çalıştırılmadığı için raporda "çalıştırılmadı" denen bölümler.
    /// </summary>
    public static (GarnerexRaporAlanlari Alanlar, List<string> Atlanan) Hazirla(
        GarnerexProjeModeli p, AnalizPaketi a)
    {
        // tanim may be null. Every section-based field below checks it and falls back to the
        // no-value text.
        SizmaModeli model = p.Kesit;
        KesitTanimi? tanim = model.Tanim;
        SizmaSonucu sizma = a.Sizma;
        GarnerexRaporAlanlari alanlar = new();
        // Holds keys of sections reported as not run. The list is returned to the caller and also
        // read by KapaliNedenleri near the end.
        List<string> atlanan = new();

        // ── Proje kimliği ─────────────────────────────────────
        ProjeKimligi kimlik = p.Kimlik;
        // Joins location and parcel, skipping blank entries. If both are blank the join yields no
        // text, and the check below swaps that for the no-value text.
        alanlar.Skaler[wa.bx()] = string.Join(wa.a(), new[] { kimlik.IlIlce, kimlik.AdaParsel }
            .Where(x => !string.IsNullOrWhiteSpace(x)));
        if (alanlar.Skaler[wa.bx()] == wa.A())
        {
            alanlar.Skaler[wa.bx()] = wa.Be();
        }

        alanlar.Skaler[wa.bY()] = string.IsNullOrWhiteSpace(kimlik.ProjeAdi) ? wa.Be() : kimlik.ProjeAdi;
        // Uses the local time when the report is prepared, not the time the analysis ran.
        alanlar.Skaler[wa.by()] = DateTime.Now.ToString(wa.bZ(), Kultur);
        // Only a stamp of at least 12 characters contributes, and only its first 12 characters.
        // That length test also keeps Substring from throwing on shorter stamps.
        alanlar.Skaler[wa.bz()] = wa.CA()
            + (a.Cikti?.Damga is { Length: >= 12 } damga ? OrtakDil.K(wa.Ca(), damga.Substring(0, 12)) : wa.A());
        alanlar.Skaler[wa.CB()] = BosIse(kimlik.Muellif);
        alanlar.Skaler[wa.Cb()] = BosIse(kimlik.Isveren);
        alanlar.Skaler[wa.CC()] = BosIse(kimlik.IlIlce);
        alanlar.Skaler[wa.Cc()] = BosIse(kimlik.AdaParsel);
        alanlar.Skaler[wa.CD()] = BosIse(kimlik.Kaynak);
        // One of two texts, chosen by whether any shoring or foundation data is present.
        alanlar.Skaler[wa.Cd()] = p.Iksa != null || p.Temel != null
            ? OrtakDil.C(wa.Ce()) : OrtakDil.C(wa.CE());

        // ── Eksik kimlik bilgileri duyurulur; rapor yine üretilir ──
        List<string> eksikler = new();
        // Missing name, author and location are listed, but the report is still produced. With
        // nothing missing, one fixed text replaces the list.
        if (string.IsNullOrWhiteSpace(kimlik.ProjeAdi))
        {
            eksikler.Add(OrtakDil.C(wa.CF()));
        }

        if (string.IsNullOrWhiteSpace(kimlik.Muellif))
        {
            eksikler.Add(OrtakDil.C(wa.Cf()));
        }

        if (string.IsNullOrWhiteSpace(kimlik.IlIlce))
        {
            eksikler.Add(OrtakDil.C(wa.CG()));
        }

        alanlar.Skaler[wa.aX()] = eksikler.Count == 0 ? OrtakDil.C(wa.Cg()) : string.Join(wa.Bv(), eksikler);

        // DefaultIfEmpty inserts the no-value text when both author and project name are blank, so
        // this field is never empty.
        alanlar.Skaler[wa.CH()] = string.Join(wa.a(),
            new[] { kimlik.Muellif, kimlik.ProjeAdi }.Where(x => !string.IsNullOrWhiteSpace(x)).DefaultIfEmpty(wa.Be()));

        // Starts with one entry that is always present. Other entries are added only for modules
        // that produced results: time analysis present, heave computed, wells defined, settlement
        // successful, or at least one damage result computed.
        List<string> kapsam = new() { OrtakDil.C(wa.Ch()) };
        if (a.Zaman != null)
        {
            kapsam.Add(OrtakDil.C(wa.CI()));
        }

        if (a.Kabarma.Hesaplandi)
        {
            kapsam.Add(OrtakDil.C(wa.Ci()));
        }

        if (model.Kuyular.Count > 0)
        {
            kapsam.Add(OrtakDil.C(wa.CJ()));
        }

        if (a.Oturma?.Basarili == true)
        {
            kapsam.Add(OrtakDil.C(wa.Cj()));
        }

        if (a.Hasarlar.Any(x => x.Hesaplandi))
        {
            kapsam.Add(OrtakDil.C(wa.CK()));
        }

        alanlar.Skaler[wa.Ck()] = string.Join(wa.a(), kapsam);

        // Three cases: no section definition, a Renvefen section, or any other section type.
        alanlar.Skaler[wa.CL()] = tanim == null ? OrtakDil.C(wa.Cm())
            : tanim.Tur == KesitTuru.Renvefen ? OrtakDil.C(wa.CM()) : OrtakDil.C(wa.Cl());
        // Width is the largest minus the smallest X of the effective outer boundary nodes, e.g.
        // nodes at -5 and 45 give 50. With no nodes the no-value text is used, since Max and Min
        // throw on an empty sequence.
        alanlar.Skaler[wa.CN()] = model.EtkinDisHat.Count > 0
            ? Sayi(model.EtkinDisHat.Max(n => n.X) - model.EtkinDisHat.Min(n => n.X), wa.bU()) + wa.bu() : wa.Be();
        alanlar.Skaler[wa.Cn()] = tanim == null ? wa.Be() : Sayi(tanim.AraziKotuM, wa.bU()) + wa.bu();
        // A no-flow side is reported only for the Renvefen section type; otherwise the side's water
        // level is printed.
        alanlar.Skaler[wa.CO()] = tanim == null ? wa.Be()
            : (tanim.Tur == KesitTuru.Renvefen && tanim.SolAkissiz ? OrtakDil.Sec(wa.Co(), wa.CP()) : Sayi(tanim.SolSuKotuM, wa.bU()) + wa.bu());
        alanlar.Skaler[wa.Cp()] = tanim == null ? wa.Be()
            : (tanim.Tur == KesitTuru.Renvefen && tanim.SagAkissiz ? OrtakDil.Sec(wa.Co(), wa.CP()) : Sayi(tanim.SagSuKotuM, wa.bU()) + wa.bu());
        // Printed whether or not a section exists. A NaN level becomes the no-value text through
        // Sayi.
        alanlar.Skaler[wa.CQ()] = Sayi(p.EtkinBaslangicSuKotuM, wa.bU()) + wa.bu();
        // With an excavation: width is right X minus left X, and depth is ground minus base (e.g.
        // 100 − 92 = 8). A non-NaN inner water level gets an extra note when it lies more than
        // 1e-9 below the base. The side-face wall text is appended only in this excavation branch.
        alanlar.Skaler[wa.Cq()] = tanim == null || !tanim.KaziVar ? OrtakDil.C(wa.Ct())
            : OrtakDil.K(wa.CR(), Sayi(tanim.KaziSagXM - tanim.KaziSolXM, wa.bU()), Sayi(tanim.KaziTabanKotuM, wa.bU()), Sayi(tanim.AraziKotuM - tanim.KaziTabanKotuM, wa.bU()),
                double.IsNaN(tanim.KaziIciSuKotuM) ? OrtakDil.C(wa.CS()) : Sayi(tanim.KaziIciSuKotuM, wa.bU()) + wa.bu()
                + (tanim.KaziIciSuKotuM < tanim.KaziTabanKotuM - 1e-9 ? OrtakDil.C(wa.Cr()) : wa.A()))
            + (tanim.KaziYanYuzuPerde ? OrtakDil.C(wa.CT()) : OrtakDil.C(wa.Cs()));
        // Each impermeable line shows its name, its start X, then the larger and the smaller end
        // Y. A line drawn upward or downward therefore prints the same extent.
        List<string> gecirimsizler = model.GecirimsizCizgiler.Select(x => x.Ad + wa.Ue() + Sayi(x.Baslangic.X, wa.bU()) + wa.UF()
            + Sayi(Math.Max(x.Baslangic.Y, x.Bitis.Y), wa.bU()) + wa.cS() + Sayi(Math.Min(x.Baslangic.Y, x.Bitis.Y), wa.bU()) + wa.bu())
            .ToList();
        alanlar.Skaler[wa.CU()] = gecirimsizler.Count == 0 ? OrtakDil.C(wa.Cg()) : string.Join(wa.a(), gecirimsizler);
        // Renvefen sections report their ground point count and seepage face flag. Other types add
        // the free-wall note only when free walls exist.
        alanlar.Skaler[wa.Cu()] = tanim == null ? OrtakDil.C(wa.Cx())
            : tanim.Tur == KesitTuru.Renvefen
                ? OrtakDil.K(wa.CW(), tanim.AraziNoktalari.Count,
                    tanim.AraziSizmaYuzu ? OrtakDil.C(wa.CX()) : OrtakDil.C(wa.Cw()))
                : OrtakDil.K(wa.CV(), tanim.SerbestPerdeler.Count > 0 ? OrtakDil.C(wa.Cv()) : wa.A());
        // First throws InvalidOperationException if the model's flow regime code is not among the
        // registered options.
        Secenek rejim = AyarKaydi.AkisRejimi.Secenekler.First(x => x.Kod == model.Ayarlar.AkisRejimi);
        // The option's source is appended inside the wrapper only when it differs from wa.A().
        alanlar.Skaler[wa.CY()] = rejim.Ad + (rejim.Kaynak == wa.A() ? wa.A() : wa.bV() + rejim.Kaynak + wa.bW());
        // Mesh summary: node count, triangle count, target edge length and the PerdeyiKesenUcgen
        // value.
        alanlar.Skaler[wa.Cy()] = OrtakDil.K(wa.CZ(), sizma.Ag.Dugumler.Count, sizma.Ag.Ucgenler.Count,
            Sayi(model.Ayarlar.HedefKenarM, wa.Cz()), sizma.Ag.PerdeyiKesenUcgen);
        if (tanim != null)
        {
            // Top of the uppermost layer. For a Renvefen section with ground points this is the
            // highest point Y; otherwise it is the flat ground level.
            double ustKot = tanim.Tur == KesitTuru.Renvefen && tanim.AraziNoktalari.Count > 0
                ? tanim.AraziNoktalari.Max(n => n.Y) : tanim.AraziKotuM;
            // Layers are sorted by bottom elevation, descending, so rows run from top to bottom.
            // Each layer's top is the previous layer's bottom, carried in ustKot, e.g. ground 100
            // with bottoms 95 and 80 gives rows 100–95 and 95–80.
            foreach (KesitTabakasi tabaka in tanim.Tabakalar.OrderByDescending(x => x.AltKotuM))
            {
                // An out-of-range material index leaves malzeme null. Every material cell of that
                // row then gets the no-value text instead of throwing.
                ZeminMalzemesi? malzeme = tabaka.MalzemeIndeksi >= 0 && tabaka.MalzemeIndeksi < model.Malzemeler.Count
                    ? model.Malzemeler[tabaka.MalzemeIndeksi] : null;
                SatirEkle(alanlar, wa.cA(), tabaka.Ad);
                SatirEkle(alanlar, wa.ca(), Sayi(ustKot, wa.bU()));
                SatirEkle(alanlar, wa.cB(), Sayi(tabaka.AltKotuM, wa.bU()));
                SatirEkle(alanlar, wa.cb(), malzeme?.Ad ?? wa.Be());
                SatirEkle(alanlar, wa.cC(), malzeme == null ? wa.Be() : Bilimsel(malzeme.KxMs));
                SatirEkle(alanlar, wa.cc(), malzeme == null ? wa.Be() : Bilimsel(malzeme.KyEtkinMs));
                SatirEkle(alanlar, wa.cD(), malzeme == null ? wa.Be()
                    : Sayi(malzeme.GamaDoygunKnM3, wa.bU()) + wa.cd() + Sayi(malzeme.GamaNemliKnM3, wa.bU()));
                SatirEkle(alanlar, wa.cE(), malzeme == null ? wa.Be() : KaynakMetni(malzeme));
                ustKot = tabaka.AltKotuM;
            }
        }

        // Lists every material in the model, including ones no layer references, with its storage
        // and compression parameters.
        foreach (ZeminMalzemesi malzeme in model.Malzemeler)
        {
            SatirEkle(alanlar, wa.ce(), malzeme.Ad);
            SatirEkle(alanlar, wa.cF(), Bilimsel(malzeme.OzgulDepolama1M));
            SatirEkle(alanlar, wa.cf(), Sayi(malzeme.EtkinGozeneklilik, wa.Cz()));
            SatirEkle(alanlar, wa.cG(), Sayi(malzeme.EsKpa, wa.bI()));
            SatirEkle(alanlar, wa.cg(), Sayi(malzeme.Cc, wa.Cz()));
            SatirEkle(alanlar, wa.cH(), Sayi(malzeme.Cr, wa.Cz()));
            SatirEkle(alanlar, wa.ch(), Sayi(malzeme.E0, wa.Cz()));
            SatirEkle(alanlar, wa.cI(), Sayi(malzeme.OnKonsolidasyonKpa, wa.bI()));
        }

        // ── Sınır koşulları ───────────────────────────────────
        foreach (SinirKosulu kosul in model.SinirKosullari)
        {
            // Region and edge are printed counting from 1, while the indices count from 0, e.g.
            // BolgeIndeksi 0 and KenarIndeksi 2 print as 1 and 3.
            SatirEkle(alanlar, wa.ci(), wa.cJ() + (kosul.BolgeIndeksi + 1) + wa.cj() + (kosul.KenarIndeksi + 1) + wa.Bn()
                + OrtakDil.Metin(kosul.Aciklama));
            // Rain has two texts, chosen by whether ponding is switched off. Any type not listed
            // gets a generic text.
            SatirEkle(alanlar, wa.cn(), (kosul.Tur == SinirTuru.SabitYuk ? OrtakDil.C(wa.cK())
                : kosul.Tur == SinirTuru.SizmaYuzu ? OrtakDil.C(wa.ck())
                : kosul.Tur == SinirTuru.SabitDebi ? OrtakDil.C(wa.cL())
                : kosul.Tur == SinirTuru.Yagis ? OrtakDil.Sec(
                    kosul.GollenmeKapali ? wa.cm() : wa.cl(),
                    kosul.GollenmeKapali ? wa.cN() : wa.cM()) : OrtakDil.C(wa.Cw())));
            // Head is printed as an elevation. Flux and rain are printed in scientific format with
            // a unit text, and rain also gets YagisOzeti. Seepage faces and other types get the
            // no-value text.
            SatirEkle(alanlar, wa.cO(), kosul.Tur == SinirTuru.SabitYuk ? Sayi(kosul.Deger, wa.bU()) + wa.bu()
                : kosul.Tur == SinirTuru.SabitDebi ? Bilimsel(kosul.Deger) + wa.cP()
                : kosul.Tur == SinirTuru.Yagis ? Bilimsel(kosul.Deger) + wa.co() + YagisOzeti(kosul) : wa.Be());
        }
        // Internal fixed-head lines use the same three column keys, so they appear as extra rows
        // after the boundary conditions.
        foreach (IcSabitYukCizgisi cizgi in model.IcSabitYukCizgileri)
        {
            SatirEkle(alanlar, wa.ci(), cizgi.Ad + OrtakDil.C(wa.cp()));
            SatirEkle(alanlar, wa.cn(), OrtakDil.C(wa.cK()));
            SatirEkle(alanlar, wa.cO(), Sayi(cizgi.YukM, wa.bU()) + wa.bu());
        }

        // ── Kuyular ───────────────────────────────────────────
        if (model.Kuyular.Count == 0)
        {
            // With no wells, the well section key is marked as skipped, yet the loop below simply
            // adds no rows.
            atlanan.Add(wa.cQ());
        }

        foreach (Kuyu kuyu in model.Kuyular)
        {
            // Results are matched to wells by name, and with duplicate names the first result
            // wins. A well without a result gets no-value texts in every result column.
            Fem.KuyuSonucu? sonuc = sizma.KuyuSonuclari.FirstOrDefault(x => x.Ad == kuyu.Ad);
            SatirEkle(alanlar, wa.cq(), kuyu.Ad);
            SatirEkle(alanlar, wa.cR(), Sayi(kuyu.XM, wa.bU()));
            SatirEkle(alanlar, wa.cr(), Sayi(kuyu.FiltreUstKotM, wa.bU()) + wa.cS() + Sayi(kuyu.FiltreAltKotM, wa.bU()));
            // A given water level is shown first. Otherwise a flow is shown multiplied by 1000
            // (0.002 becomes 2). If neither is set, the no-value text is used.
            SatirEkle(alanlar, wa.cs(), !double.IsNaN(kuyu.SuKotuM) ? OrtakDil.K(wa.ct(), Sayi(kuyu.SuKotuM, wa.bU()))
                : !double.IsNaN(kuyu.DebiM3s) ? OrtakDil.K(wa.cT(),
                    Sayi(kuyu.DebiM3s * 1000, wa.bU())) : wa.Be());
            SatirEkle(alanlar, wa.cU(), Sayi(kuyu.AralikM, wa.bU()) + wa.a() + Sayi(kuyu.YaricapM, wa.Cz()));
            SatirEkle(alanlar, wa.cu(), sonuc == null ? wa.Be() : Bilimsel(sonuc.QKesitM3sM));
            SatirEkle(alanlar, wa.cV(), sonuc == null || double.IsNaN(sonuc.QKuyuM3s) ? wa.Be() : Sayi(sonuc.QKuyuM3s * 1000, wa.bU()));
            // Shows the level inside the well, or the trench level when the inside level is NaN.
            SatirEkle(alanlar, wa.cv(), sonuc == null ? wa.Be()
                : double.IsNaN(sonuc.KuyuIciSuKotuM) ? Sayi(sonuc.HendekSuKotuM, wa.bU()) : Sayi(sonuc.KuyuIciSuKotuM, wa.bU()));
        }

        // Both fields are picked from the seepage notes by searching for text markers, and the
        // first matching note is used.
        alanlar.Skaler[wa.cW()] = sizma.Notlar.FirstOrDefault(x => x.Contains(wa.Uf()) || x.Contains(wa.UG()))
            ?? wa.Be();
        alanlar.Skaler[wa.cw()] = sizma.Notlar.FirstOrDefault(x => x.Contains(wa.Ug()) || x.Contains(wa.UH()))
            ?? OrtakDil.C(wa.cX());

        // ── Debiler ───────────────────────────────────────────
        foreach ((SinirKosulu kosul, double debi) in sizma.SinirDebileri)
        {
            SatirEkle(alanlar, wa.cx(), kosul.BolgeIndeksi >= 0
                ? wa.cJ() + (kosul.BolgeIndeksi + 1) + wa.cj() + (kosul.KenarIndeksi + 1) + wa.Bn()
                  + OrtakDil.Metin(kosul.Aciklama) : OrtakDil.Metin(kosul.Aciklama));
            SatirEkle(alanlar, wa.cY(), kosul.Tur == SinirTuru.SizmaYuzu ? wa.cy() : Sayi(kosul.Deger, wa.Cz()));
            SatirEkle(alanlar, wa.cZ(), Bilimsel(debi));
        }
        // Inflow sums the positive boundary flows. Outflow negates the sum of the negative ones,
        // so both totals are non-negative.
        double giris = sizma.SinirDebileri.Where(x => x.Item2 > 0).Sum(x => x.Item2);
        double cikis = -sizma.SinirDebileri.Where(x => x.Item2 < 0).Sum(x => x.Item2);
        alanlar.Skaler[wa.cz()] = Bilimsel(giris) + wa.cP();
        alanlar.Skaler[wa.DA()] = Bilimsel(cikis) + wa.cP();
        // Balance error is |in − out| / in × 100, e.g. in 2e-5 and out 1.9e-5 give 5. With zero
        // inflow no division is made.
        alanlar.Skaler[wa.Da()] = giris > 0 ? Sayi(Math.Abs(giris - cikis) / giris * 100, wa.bH()) + wa.DB() : wa.Be();

        // Excavation inflow comes from outflowing boundaries with no region, plus region
        // boundaries whose description equals wa.qM(). E.g. flows of −3e-6 and −1e-6 give 4e-6,
        // also shown multiplied by 1000.
        List<(SinirKosulu, double)> bolgeDisi = sizma.SinirDebileri.Where(x => x.Item1.BolgeIndeksi < 0 && x.Item2 < 0).ToList();
        List<(SinirKosulu, double)> kaziCizgileri = sizma.SinirDebileri.Where(x => x.Item1.BolgeIndeksi >= 0 && x.Item1.Aciklama == wa.qM() && x.Item2 < 0)
            .ToList();
        double kaziDebisi = -(bolgeDisi.Sum(x => x.Item2) + kaziCizgileri.Sum(x => x.Item2));
        alanlar.Skaler[wa.Db()] = kaziDebisi > 0 ? Bilimsel(kaziDebisi) + wa.DC() + Sayi(kaziDebisi * 1000, wa.Cz()) + wa.Dc() : wa.Be();
        alanlar.Skaler[wa.DD()] = kaziDebisi > 0
            ? OrtakDil.K(wa.DE(), Bilimsel(kaziDebisi), Sayi(kaziDebisi * 1000, wa.Cz())) : OrtakDil.C(wa.Dd());

        // ── Perde su profili ──────────────────────────────────
        PerdeSuProfili? profil = a.Cikti?.PerdeProfilleri.FirstOrDefault(x => x.ArkaU.Count > 0);
        // Uses the first wall profile that has back-side points. No output or no such profile
        // marks this section as skipped.
        if (profil == null)
        {
            atlanan.Add(wa.De());
        }
        else
        {
            // The summary takes the last back-side value and, if front points exist, the last
            // front-side value.
            alanlar.Skaler[wa.DF()] = OrtakDil.K(wa.Df(),
                Sayi(profil.ArkaU[profil.ArkaU.Count - 1].Item2, wa.DG()),
                profil.OnU.Count > 0 ? Sayi(profil.OnU[profil.OnU.Count - 1].Item2, wa.DG()) : wa.Be());
            for (int i = 0; i < profil.ArkaU.Count; i++)
            {
                SatirEkle(alanlar, wa.Dg(), Sayi(profil.ArkaU[i].Item1, wa.bU()));
                SatirEkle(alanlar, wa.DH(), Sayi(profil.ArkaU[i].Item2, wa.DG()));
                (double, double) onNokta = profil.OnU.FirstOrDefault(x => Math.Abs(x.Item1 - profil.ArkaU[i].Item1) < 1e-6);
                // FirstOrDefault returns (0, 0) when no front point lies within 1e-6 of the back
                // point's X, so that pair is shown as the no-value text.
                SatirEkle(alanlar, wa.Dh(), onNokta.Item1 == 0 && onNokta.Item2 == 0 ? wa.Be() : Sayi(onNokta.Item2, wa.DG()));
            }
        }

        // ── Kabarma modülü ────────────────────────────────────
        if (!a.Kabarma.Hesaplandi)
        {
            atlanan.Add(wa.DI());
        }
        else
        {
            // First throws if the configured heave criterion code is not a registered option.
            alanlar.Skaler[wa.Di()] = AyarKaydi.KabarmaOlcutu.Secenekler.First(x => x.Kod == model.Ayarlar.KabarmaOlcutu).Ad;
            alanlar.Skaler[wa.DJ()] = Sayi(a.Kabarma.CikisEgimi, wa.Cz());
            alanlar.Skaler[wa.Dj()] = Sayi(a.Kabarma.KritikEgim, wa.Cz());
            alanlar.Skaler[wa.DK()] = Sayi(a.Kabarma.Guvenlik, wa.bH());
            alanlar.Skaler[wa.Dk()] = Sayi(a.Kabarma.Istenen, wa.bH());
            alanlar.Skaler[wa.DL()] = a.Kabarma.Hukum;
        }

        // ── İksa modülü ───────────────────────────────────────
        List<IksaAsamaSonucu> basariliAsamalar = a.Iksa.Where(x => x.Basarili).ToList();
        // Only successful stages are reported. With none, shoring is marked as skipped.
        if (basariliAsamalar.Count == 0)
        {
            atlanan.Add(wa.Dl());
        }
        else
        {
            KesitTanimi? kesit = model.Tanim;
            // Wall toe is the excavation base minus the embedment below it, e.g. 92 − 6 = 86.
            alanlar.Skaler[wa.DM()] = kesit == null ? wa.Be()
                : Sayi(kesit.KaziTabanKotuM - kesit.PerdeTabanAltiM, wa.bU()) + wa.bu();
            // The required safety factor is appended unless the criterion code equals wa.DN().
            alanlar.Skaler[wa.Dm()] = AyarKaydi.KabarmaOlcutu.Secenekler.First(x => x.Kod == model.Ayarlar.KabarmaOlcutu).Ad
                + (model.Ayarlar.KabarmaOlcutu == wa.DN() ? wa.A()
                    : OrtakDil.K(wa.Dn(), Sayi(model.Ayarlar.IstenenKabarmaGuvenligi, wa.bH())));
            alanlar.Skaler[wa.DO()] = OrtakDil.K(wa.Do(), Sayi(model.Ayarlar.HydGammaDst, wa.bH()), Sayi(model.Ayarlar.HydGammaStb, wa.bH()));
            foreach (IksaAsamaSonucu asama in basariliAsamalar)
            {
                // The most critical hydraulic result is the one with the lowest Terzaghi factor
                // among computed, non-NaN results. It is null when none qualify.
                HydSonucu? enKritik = asama.Hyd.Where(x => x.Hesaplandi && !double.IsNaN(x.FsTerzaghi))
                    .OrderBy(x => x.FsTerzaghi).FirstOrDefault();
                SatirEkle(alanlar, wa.DP(), asama.Asama.Ad);
                SatirEkle(alanlar, wa.Dp(), Sayi(asama.Asama.KaziTabanKotuM, wa.bU()));
                SatirEkle(alanlar, wa.DQ(), double.IsNaN(asama.Asama.KaziIciSuKotuM)
                    ? wa.Be() : Sayi(asama.Asama.KaziIciSuKotuM, wa.bU()));
                SatirEkle(alanlar, wa.Dq(), Bilimsel(asama.KaziyaDebiM3sM));
                // The maximum net value is followed by its hydrostatic counterpart in parentheses.
                // Max throws if a stage has no walls.
                SatirEkle(alanlar, wa.DR(), Sayi(asama.Perdeler.Max(x => x.EnBuyukNetKpa), wa.Bj()) + wa.bV()
                    + Sayi(asama.Perdeler.Max(x => x.EnBuyukNetHidrostatikKpa), wa.Bj()) + wa.bW());
                SatirEkle(alanlar, wa.Dr(), Sayi(asama.Perdeler.Max(x => x.NetKuvvetKnM), wa.bI()) + wa.bV()
                    + Sayi(asama.Perdeler.Max(x => x.NetKuvvetHidrostatikKnM), wa.bI()) + wa.bW());
                SatirEkle(alanlar, wa.DS(), enKritik == null ? wa.Be() : Sayi(enKritik.FsTerzaghi, wa.bH()));
                SatirEkle(alanlar, wa.Ds(), enKritik == null ? wa.Be() : Sayi(enKritik.Oran, wa.bH()));
                // Uses the most critical result's verdict. Otherwise one of two texts is chosen by
                // whether any result was computed at all.
                SatirEkle(alanlar, wa.DT(), enKritik?.Hukum ?? (asama.Hyd.Any(x => x.Hesaplandi)
                    ? OrtakDil.C(wa.DU()) : OrtakDil.C(wa.Dt())));
            }
            // Flow per metre of the last successful stage. With a known excavation length it is
            // also multiplied by length and by 1000, e.g. 2e-6 × 50 × 1000 = 0.1.
            double sonDebi = basariliAsamalar[basariliAsamalar.Count - 1].KaziyaDebiM3sM;
            alanlar.Skaler[wa.Du()] = double.IsNaN(p.KaziUzunluguM)
                ? OrtakDil.K(wa.Dv(), Bilimsel(sonDebi))
                : OrtakDil.K(wa.DV(), Bilimsel(sonDebi), Sayi(p.KaziUzunluguM, wa.Bj()), Sayi(sonDebi * p.KaziUzunluguM * 1000, wa.bU()));
            // The pressure diagram table uses only the first wall of the last successful stage.
            PerdeDiyagrami? perde = basariliAsamalar[basariliAsamalar.Count - 1].Perdeler.FirstOrDefault();
            alanlar.Skaler[wa.DW()] = perde == null ? wa.Be()
                : perde.PerdeAdi + wa.Dw() + Sayi(perde.XM, wa.bU()) + wa.DX();
            if (perde != null)
            {
                foreach (PerdeNoktasi nokta in perde.Noktalar)
                {
                    SatirEkle(alanlar, wa.Dx(), Sayi(nokta.KotM, wa.bU()));
                    SatirEkle(alanlar, wa.DY(), Sayi(nokta.UArka, wa.DG()));
                    // Front-side pressure is shown only at or below the excavation base, within
                    // 1e-9. Above it the cell gets the no-value text.
                    SatirEkle(alanlar, wa.Dy(), nokta.KotM <= perde.KaziTabanKotM + 1e-9 ? Sayi(nokta.UOn, wa.DG()) : wa.Be());
                    SatirEkle(alanlar, wa.DZ(), Sayi(nokta.UNet, wa.DG()));
                    SatirEkle(alanlar, wa.Dz(), Sayi(nokta.UNetHidrostatik, wa.DG()));
                    SatirEkle(alanlar, wa.dA(), double.IsNaN(nokta.SigmaVEtkinArka) ? wa.Be() : Sayi(nokta.SigmaVEtkinArka, wa.DG()));
                    SatirEkle(alanlar, wa.da(), double.IsNaN(nokta.SigmaVEtkinOn) ? wa.Be() : Sayi(nokta.SigmaVEtkinOn, wa.DG()));
                }
            }
        }

        // ── Kuyu grubu ────────────────────────────────────────
        KuyuGrubuSonucu? grup = p.KuyuGrubu == null ? null : KuyuGrubu.Hesapla(p.KuyuGrubu);
        // The well group is computed here by KuyuGrubu.Hesapla rather than read from the analysis
        // package. A missing definition or a failed result marks it as skipped.
        if (grup == null || !grup.Basarili)
        {
            atlanan.Add(wa.dB());
        }
        else
        {
            // This cannot be null here, because grup is only computed when p.KuyuGrubu is set.
            KuyuGrubuTanimi grupTanimi = p.KuyuGrubu!;
            bool zamanli = !double.IsNaN(grupTanimi.ZamanGun);
            // A confined aquifer picks its text by whether the analysis is time-dependent. An
            // unconfined steady case has its own text. Every other combination falls to wa.dD().
            string akiferMetni = grupTanimi.Tur == AkiferTuru.Basincli
                ? Ceviri(zamanli ? wa.dc() : wa.db())
                : grupTanimi.Tur == AkiferTuru.Serbest && !zamanli ? Ceviri(wa.dC()) : Ceviri(wa.dD());
            alanlar.Skaler[wa.dd()] = akiferMetni
                + (zamanli ? OrtakDil.K(wa.dE(), Sayi(grupTanimi.ZamanGun, wa.bU()), grupTanimi.Tur == AkiferTuru.Basincli ? wa.dF() : wa.de(),
                    Sayi(grupTanimi.Depolama, wa.df())) : wa.A());
            alanlar.Skaler[wa.dG()] = grupTanimi.Tur == AkiferTuru.Basincli
                ? OrtakDil.K(wa.dH(), Sayi(grupTanimi.UstKotuM, wa.bU()), Sayi(grupTanimi.UstKotuM - grupTanimi.TabanKotuM, wa.bU()))
                : OrtakDil.K(wa.dg(), Sayi(grupTanimi.SuKotuM - grupTanimi.TabanKotuM, wa.bU()));
            // Thickness is top minus base for a confined aquifer, and water level minus base
            // otherwise. Transmissivity is K times thickness, e.g. 1e-4 × 20 = 2e-3.
            double kalinlik = grupTanimi.Tur == AkiferTuru.Basincli ? grupTanimi.UstKotuM - grupTanimi.TabanKotuM : grupTanimi.SuKotuM - grupTanimi.TabanKotuM;
            alanlar.Skaler[wa.dh()] = Bilimsel(grupTanimi.KMs) + wa.dI() + Bilimsel(grupTanimi.KMs * kalinlik) + wa.di();
            alanlar.Skaler[wa.dJ()] = Sayi(grupTanimi.SuKotuM, wa.bU()) + wa.dj() + Sayi(grupTanimi.TabanKotuM, wa.bU()) + wa.bu();
            // When the radius of influence is NaN, only its source text is written.
            alanlar.Skaler[wa.dK()] = double.IsNaN(grup.EtkiYaricapiM)
                ? grup.EtkiYaricapiKaynagi : Sayi(grup.EtkiYaricapiM, wa.bI()) + wa.dk() + grup.EtkiYaricapiKaynagi + wa.bW();
            alanlar.Skaler[wa.dm()] = grupTanimi.SinirTuru switch
            {
                SinirTuruPlan.Besleme => OrtakDil.K(wa.dL(), Sayi(grupTanimi.SinirA.X, wa.Bj()), Sayi(grupTanimi.SinirA.Y, wa.Bj()),
                    Sayi(grupTanimi.SinirB.X, wa.Bj()), Sayi(grupTanimi.SinirB.Y, wa.Bj())),
                SinirTuruPlan.Gecirimsiz => OrtakDil.K(wa.dl(), Sayi(grupTanimi.SinirA.X, wa.Bj()), Sayi(grupTanimi.SinirA.Y, wa.Bj()),
                    Sayi(grupTanimi.SinirB.X, wa.Bj()), Sayi(grupTanimi.SinirB.Y, wa.Bj())),
                _ => Ceviri(wa.dM())
            };
            alanlar.Skaler[wa.dN()] = double.IsNaN(grupTanimi.HedefSuKotuM) ? wa.Be()
                : Sayi(grupTanimi.HedefSuKotuM, wa.bU()) + wa.dj() + Sayi(grup.HedefDusumM, wa.bU()) + wa.bu();
            // Text differs between design mode, which includes the edge distance, and given wells.
            // Both include the well count.
            alanlar.Skaler[wa.dn()] = grupTanimi.Tasarim ? OrtakDil.K(wa.@do(), grup.Kuyular.Count, Sayi(grupTanimi.TasarimKenarUzakligiM, wa.bU()))
                : OrtakDil.K(wa.dO(), grup.Kuyular.Count);
            foreach (Hesap.KuyuSonucu grupKuyusu in grup.Kuyular)
            {
                SatirEkle(alanlar, wa.dP(), grupKuyusu.Ad);
                SatirEkle(alanlar, wa.dp(), Sayi(grupKuyusu.XM, wa.bU()));
                SatirEkle(alanlar, wa.dQ(), Sayi(grupKuyusu.YM, wa.bU()));
                SatirEkle(alanlar, wa.dq(), Sayi(grupKuyusu.DebiLs, wa.bU()));
                SatirEkle(alanlar, wa.dR(), Sayi(grupKuyusu.DusumM, wa.bU()));
                SatirEkle(alanlar, wa.dr(), Sayi(grupKuyusu.KapasiteLs, wa.bU()));
                // A dry well takes precedence. Otherwise flow above capacity by more than 1e-9 is
                // flagged, e.g. 5.2 against 5.0.
                SatirEkle(alanlar, wa.dS(), grupKuyusu.Kurur ? Ceviri(wa.dt())
                    : grupKuyusu.DebiLs > grupKuyusu.KapasiteLs + 1e-9 ? Ceviri(wa.dT()) : Ceviri(wa.ds()));
            }
            foreach (KontrolNoktasi kontrol in grup.KontrolNoktalari)
            {
                SatirEkle(alanlar, wa.dU(), kontrol.Ad);
                SatirEkle(alanlar, wa.du(), Sayi(kontrol.XM, wa.bU()));
                SatirEkle(alanlar, wa.dV(), Sayi(kontrol.YM, wa.bU()));
                SatirEkle(alanlar, wa.dv(), Sayi(kontrol.DusumM, wa.bU()));
            }
            // With no control points, one row of no-value texts is written so the table still has
            // a row.
            if (grup.KontrolNoktalari.Count == 0)
            {
                SatirEkle(alanlar, wa.dU(), wa.Be());
                SatirEkle(alanlar, wa.du(), wa.Be());
                SatirEkle(alanlar, wa.dV(), wa.Be());
                SatirEkle(alanlar, wa.dv(), wa.Be());
            }

            // Notes beginning with the translated wa.Uh() text are left out, using an ordinal
            // prefix comparison.
            alanlar.Skaler[wa.dW()] = string.Join(wa.Bn(), grup.Notlar.Where(x => !x.StartsWith(
                Ceviri(wa.Uh()), StringComparison.Ordinal)));
            alanlar.Skaler[wa.dw()] = Sayi(grup.ToplamDebiLs, wa.bU()) + wa.dX();
        }

        // A water-table start uses the settings' own text. Otherwise, if any level program has
        // points, a fixed text is used. Failing both, the initial level is written.
        alanlar.Skaler[wa.dx()] = OrtakDil.K(wa.dY(), model.Ayarlar.SuTablasiBaslangici
            ? model.Ayarlar.BaslangicKosuluMetni(p.EtkinBaslangicSuKotuM)
            : model.SeviyeProgramlari.Any(x => x.Noktalar.Count > 0)
                ? OrtakDil.C(wa.dZ())
                : OrtakDil.K(wa.dy(), Sayi(p.EtkinBaslangicSuKotuM, wa.bU())));

        // ── Zaman analizi ─────────────────────────────────────
        if (a.Zaman == null || !a.Zaman.Basarili)
        {
            atlanan.Add(wa.dz());
        }
        else
        {
            ZamanSonucu zaman = a.Zaman;
            alanlar.Skaler[wa.EA()] = zaman.ToplamAdim.ToString(Kultur);
            alanlar.Skaler[wa.Ea()] = Sayi(model.Ayarlar.ZamanToplamGun, wa.bU()) + OrtakDil.C(wa.EB());
            alanlar.Skaler[wa.Eb()] = double.IsNaN(zaman.Yuzde95SuresiGun)
                ? OrtakDil.C(wa.EC()) : Sayi(zaman.Yuzde95SuresiGun, wa.bU()) + OrtakDil.C(wa.EB());
            // Up to 12 steps are all kept. Beyond that every n-th step is kept, where n = count /
            // 12, plus the last step. E.g. 30 steps give stride 2: indices 0, 2, …, 28 and 29, 16
            // rows in all.
            List<(double, List<(string, double)>)> secilenAdimlar = zaman.DebiSerisi.Count <= 12
                ? zaman.DebiSerisi
                : zaman.DebiSerisi.Where((x, i) =>
                    i % Math.Max(1, zaman.DebiSerisi.Count / 12) == 0 || i == zaman.DebiSerisi.Count - 1).ToList();
            foreach ((double gun, List<(string, double)> debiler) in secilenAdimlar)
            {
                SatirEkle(alanlar, wa.Ec(), Sayi(gun, wa.Cz()));
                // Inflow is all positive entries. Outflow counts only negative entries whose name
                // contains one of two markers or starts with a well name.
                SatirEkle(alanlar, wa.ED(), Bilimsel(debiler.Where(x => x.Item2 > 0).Sum(x => x.Item2)));
                SatirEkle(alanlar, wa.Ed(), Bilimsel(-debiler.Where(x => x.Item2 < 0
                    && (x.Item1.Contains(wa.qM()) || x.Item1.Contains(wa.UK())
                        || model.Kuyular.Any(k => x.Item1.StartsWith(k.Ad)))).Sum(x => x.Item2)));
                (double, List<double>?) izleme = zaman.IzlemeSerisi.FirstOrDefault(x => Math.Abs(x.Item1 - gun) < 1e-9);
                // Monitoring values are matched to the step by day within 1e-9. The default tuple
                // carries a null list and yields the no-value text. Values pair with monitoring
                // points by position.
                SatirEkle(alanlar, wa.EE(), izleme.Item2 == null ? wa.Be()
                    : string.Join(wa.a(), izleme.Item2.Select((deger, i) => zaman.IzlemeNoktalari[i].Item3 + wa.bh() + Sayi(deger, wa.bU()))));
            }
        }

        // ── Oturma modülü ─────────────────────────────────────
        if (a.Oturma == null || !a.Oturma.Basarili)
        {
            atlanan.Add(wa.Ee());
            // The maximum settlement field is still written when the module is skipped.
            alanlar.Skaler[wa.EF()] = wa.Be();
        }
        else
        {
            OturmaSonucu oturma = a.Oturma;
            alanlar.Skaler[wa.Ef()] = AyarKaydi.DusurmeOturmasi.Secenekler.First(x => x.Kod == model.Ayarlar.DusurmeOturmasi).Ad;
            alanlar.Skaler[wa.EF()] = Sayi(oturma.EnBuyukMm, wa.Bj()) + wa.EG();
            alanlar.Skaler[wa.Eg()] = Sayi(oturma.EnBuyukIstasyon.X, wa.Bj()) + wa.bu();
            // Keeps only settlement notes starting with one of two prefixes.
            alanlar.Skaler[wa.EH()] = string.Join(wa.Bn(), oturma.Notlar.Where(x => x.StartsWith(wa.UI()) || x.StartsWith(wa.Ui())));
            foreach (OturmaIstasyonu istasyon in oturma.Istasyonlar)
            {
                SatirEkle(alanlar, wa.Eh(), Sayi(istasyon.X, wa.Bj()));
                SatirEkle(alanlar, wa.EI(), Sayi(istasyon.UstKotM, wa.bU()));
                SatirEkle(alanlar, wa.Ei(), Sayi(istasyon.EnBuyukDeltaSigmaKpa, wa.DG()));
                SatirEkle(alanlar, wa.EJ(), Sayi(istasyon.ElastikMm, wa.Bj()));
                SatirEkle(alanlar, wa.Ej(), Sayi(istasyon.KonsolidasyonMm, wa.Bj()));
                SatirEkle(alanlar, wa.EK(), Sayi(istasyon.SecilenMm, wa.Bj()));
            }

            // Contribution rows come from the station with the largest settlement only.
            foreach ((string katkiAdi, double elastikMm, double konsolidasyonMm) in oturma.EnBuyukIstasyon.Katkilar)
            {
                SatirEkle(alanlar, wa.Ek(), katkiAdi);
                SatirEkle(alanlar, wa.EL(), Sayi(elastikMm, wa.Bj()));
                SatirEkle(alanlar, wa.El(), Sayi(konsolidasyonMm, wa.Bj()));
            }
        }

        // ── Hasar modülü ──────────────────────────────────────
        List<HasarSonucu> hasarlar = a.Hasarlar.Where(x => x.Hesaplandi).ToList();
        if (hasarlar.Count == 0)
        {
            atlanan.Add(wa.EM());
            alanlar.Skaler[wa.Em()] = wa.Be();
        }
        else
        {
            alanlar.Skaler[wa.EN()] = AyarKaydi.HasarOlcutu.Secenekler.First(x => x.Kod == model.Ayarlar.HasarOlcutu).Ad;
            // The worst building is the one with the highest category. Ties are broken by the
            // larger angular distortion.
            HasarSonucu enKotu = hasarlar
                .OrderByDescending(x => x.Kategori)
                .ThenByDescending(x => x.AcisalDistorsiyon)
                .First();
            // A negative category is reported as angular distortion in 1/x form. Otherwise the
            // category number and its name are shown.
            alanlar.Skaler[wa.Em()] = enKotu.Kategori < 0
                ? enKotu.Ad + wa.En() + BirBolu(enKotu.AcisalDistorsiyon)
                : $"{enKotu.Ad}{wa.bh()}{enKotu.Kategori}{wa.bV()}{enKotu.KategoriAdi}{wa.bW()}";
            foreach (HasarSonucu hasar in hasarlar)
            {
                SatirEkle(alanlar, wa.EO(), hasar.Ad);
                SatirEkle(alanlar, wa.Eo(), Sayi(hasar.LM, wa.Bj()) + wa.a() + Sayi(hasar.HM, wa.Bj()));
                SatirEkle(alanlar, wa.EP(), Sayi(hasar.EnBuyukOturmaMm, wa.Bj()) + wa.a() + Sayi(hasar.FarkliOturmaMm, wa.Bj()));
                // Tilt is taken as an absolute value, so the direction of tilt does not change the
                // 1/x result.
                SatirEkle(alanlar, wa.Ep(), BirBolu(Math.Abs(hasar.Tilt)));
                SatirEkle(alanlar, wa.EQ(), BirBolu(hasar.AcisalDistorsiyon));
                // The hogging ratio is used when Kip starts with wa.ER(), and the sagging ratio
                // otherwise. The mode text follows in parentheses.
                SatirEkle(alanlar, wa.Eq(), hasar.Kip == wa.A() ? wa.Be()
                    : Bilimsel(hasar.Kip.StartsWith(wa.ER()) ? hasar.SehimOraniHogging : hasar.SehimOraniSagging)
                      + wa.bV() + hasar.Kip + wa.bW());
                SatirEkle(alanlar, wa.Er(), Sayi(hasar.SinirCekmeYuzde, wa.Cz()));
                SatirEkle(alanlar, wa.ES(), hasar.Kategori >= 0 ? $"{hasar.Kategori}{wa.Bh()}{hasar.KategoriAdi}" : wa.Be());
                SatirEkle(alanlar, wa.Es(), hasar.BjerrumHukmu);
            }
        }

        // ── Doğrulama ─────────────────────────────────────────
        if (p.Benchmark == null || double.IsNaN(p.Benchmark.BeklenenDebiM3sM))
        {
            // A benchmark without an expected flow is skipped. KapaliNedenleri later drops this
            // key from its reasons.
            atlanan.Add(wa.ET());
        }
        else
        {
            // Relative difference in percent, e.g. computed 1.05e-5 against expected 1e-5 gives
            // 5.0.
            double fark = (sizma.ToplamGirisDebisi / p.Benchmark.BeklenenDebiM3sM - 1.0) * 100.0;
            alanlar.Skaler[wa.Et()] = p.Benchmark.Ad;
            alanlar.Skaler[wa.EU()] = Bilimsel(sizma.ToplamGirisDebisi) + wa.cP();
            alanlar.Skaler[wa.Eu()] = Bilimsel(p.Benchmark.BeklenenDebiM3sM) + wa.cP();
            alanlar.Skaler[wa.EV()] = fark.ToString(wa.Ev(), Kultur) + wa.DB();
            // KabulFarki is compared as a fraction times 100, e.g. 0.1 accepts differences up to
            // 10 percent, with a 1e-9 tolerance.
            alanlar.Skaler[wa.EW()] = Math.Abs(fark) <= p.Benchmark.KabulFarki * 100.0 + 1e-9
                ? OrtakDil.C(wa.EX()) : OrtakDil.C(wa.Ew());
            alanlar.Skaler[wa.Ex()] = p.Benchmark.Kaynak;
        }

        // ── Analiz sınırı tablosu ─────────────────────────────
        foreach ((string Konu, string Deger, bool Hesaplandi, string Kaynak) in
            model.Ayarlar.RaporSatirlari())
        {
            SatirEkle(alanlar, wa.EY(), Konu);
            SatirEkle(alanlar, wa.Ey(), Deger);
            SatirEkle(alanlar, wa.EZ(), Hesaplandi ? OrtakDil.C(wa.eA()) : OrtakDil.C(wa.Ez()));
            SatirEkle(alanlar, wa.ea(), Kaynak == wa.A() ? wa.Be() : Kaynak);
        }

        // User-accepted materials are listed with their permeability and marked as not computed.
        foreach (ZeminMalzemesi kabul in model.Malzemeler.Where(x => x.KullaniciKabulu))
        {
            SatirEkle(alanlar, wa.EY(), OrtakDil.K(wa.eB(), kabul.Ad));
            SatirEkle(alanlar, wa.Ey(), Bilimsel(kabul.KxMs) + wa.co());
            SatirEkle(alanlar, wa.EZ(), OrtakDil.C(wa.Ez()));
            SatirEkle(alanlar, wa.ea(), KaynakMetni(kabul));
        }

        foreach (ZeminMalzemesi zemin in model.Malzemeler)
        {
            // Library entries whose parameter is the enum default are filtered out before rows are
            // added.
            foreach ((KutuphaneParametresi parametre, ParametreKaynagi kaynak) in ParametreKutuphanesi.GecerliKaynaklar(zemin).Where(x => x.Item1 != default))
            {
                SatirEkle(alanlar, wa.EY(), ParametreKutuphanesi.ParametreAdi(parametre) + wa.Bh() + zemin.Ad);
                SatirEkle(alanlar, wa.Ey(), ParametreKutuphanesi.Sayi(kaynak.Deger, parametre) + wa.Bn() + ParametreKutuphanesi.Birim(parametre));
                SatirEkle(alanlar, wa.EZ(), OrtakDil.C(wa.eb()));
                SatirEkle(alanlar, wa.ea(), kaynak.Metin);
            }
        }

        // Seepage counts as present when excavation inflow is positive or when wells exist.
        OzetYaz(alanlar, p, a, kaziDebisi > 0 || model.Kuyular.Count > 0, grup?.Basarili == true, basariliAsamalar.Count > 0,
            hasarlar.Count > 0);
        alanlar.Skaler[wa.eC()] = KapaliNedenleri(atlanan, p, a);

        List<string> sonuclar = new();
        // These conclusions reuse fields already formatted above (Db, DK, EF, Eg, Em, dw, Eb), so
        // they must be built after those sections.
        sonuclar.Add(OrtakDil.K(wa.ec(), Bilimsel(giris), alanlar.Skaler[wa.Db()]));
        if (a.Kabarma.Hesaplandi)
        {
            sonuclar.Add(OrtakDil.K(wa.eD(), alanlar.Skaler[wa.DK()], a.Kabarma.Hukum));
        }

        if (a.Oturma?.Basarili == true)
        {
            sonuclar.Add(OrtakDil.K(wa.ed(), alanlar.Skaler[wa.EF()], alanlar.Skaler[wa.Eg()]));
        }

        if (hasarlar.Count > 0)
        {
            sonuclar.Add(OrtakDil.K(wa.eE(), alanlar.Skaler[wa.Em()]));
        }

        if (grup?.Basarili == true)
        {
            sonuclar.Add(grup.HedefSaglandi || double.IsNaN(grup.HedefDusumM)
                ? OrtakDil.K(wa.eF(), grup.Kuyular.Count, alanlar.Skaler[wa.dw()])
                : OrtakDil.K(wa.ee(), grup.Kuyular.Count, alanlar.Skaler[wa.dw()]));
        }

        if (a.Zaman?.Basarili == true)
        {
            sonuclar.Add(OrtakDil.K(wa.ef(), alanlar.Skaler[wa.Eb()]));
        }

        if (SinirEtkisiVar(a))
        {
            sonuclar.Add(SinirEtkisiCekincesi);
        }

        alanlar.Skaler[wa.eG()] = string.Join(wa.Bn(), sonuclar);

        // Seepage notes come first, then package notes, with exact duplicates removed.
        foreach (string not in sizma.Notlar.Concat(a.Notlar).Distinct())
        {
            SatirEkle(alanlar, wa.eg(), not);
        }

        // Called after every field and row has been written.
        alanlar.Tamamla();
        return (alanlar, atlanan);
    }

    /// <summary>
    /// Searches the package notes and every shoring stage's notes for one marker (ordinal) or
    /// another (case-insensitive).
    /// </summary>
    public static bool SinirEtkisiVar(AnalizPaketi a) =>
        a.Notlar.Concat(a.Iksa.SelectMany(x => x.Notlar)).Any(
            x => x.Contains(wa.UJ(), StringComparison.Ordinal)
                || x.Contains(wa.Uj(), StringComparison.OrdinalIgnoreCase));

    /// <summary>
    /// The language choice is made on each read, not cached.
    /// </summary>
    public static string SinirEtkisiCekincesi => Dil(wa.eH(), wa.eh());

    /// <summary>
    /// Builds parallel lists of scope items and sentences from module flags. It reads the bx and bY
    /// fields, so it must run after the identity fields are written.
    /// </summary>
    private static void OzetYaz(GarnerexRaporAlanlari alanlar, GarnerexProjeModeli proje, AnalizPaketi paket,
        bool sizmaVar, bool kuyuGrubuVar, bool iksaVar, bool hasarVar)
    {
        List<string> kapsam = new() { Dil(wa.eI(), wa.ei()) };
        List<string> cumleler = new() { Dil(wa.eJ(), wa.ej()) };
        if (sizmaVar || kuyuGrubuVar)
        {
            kapsam.Add(Dil(wa.eK(), wa.ek()));
            cumleler.Add(Dil(wa.eL(), wa.el()));
        }

        if (iksaVar)
        {
            kapsam.Add(Dil(wa.eM(), wa.em()));
            cumleler.Add(Dil(wa.eN(), wa.en()));
        }

        if (paket.Kabarma.Hesaplandi)
        {
            kapsam.Add(Dil(wa.DI(), wa.eO()));
            cumleler.Add(Dil(wa.eo(), wa.eP()));
        }

        if (paket.Zaman?.Basarili == true)
        {
            kapsam.Add(Dil(wa.CI(), wa.ep()));
            cumleler.Add(Dil(wa.eQ(), wa.eq()));
        }

        if (paket.Oturma?.Basarili == true)
        {
            kapsam.Add(Dil(wa.Ee(), wa.eR()));
            cumleler.Add(Dil(wa.er(), wa.eS()));
        }

        if (hasarVar)
        {
            kapsam.Add(Dil(wa.es(), wa.eT()));
            cumleler.Add(Dil(wa.et(), wa.eU()));
        }

        alanlar.Skaler[wa.eu()] = string.Join(wa.a(), kapsam);
        // A single sentence is used alone. Otherwise all but the last are joined, then a
        // connector, then the last one, e.g. A, B + connector + C.
        string liste = cumleler.Count == 1 ? cumleler[0]
            : string.Join(wa.Bv(), cumleler.Take(cumleler.Count - 1)) + Dil(wa.eV(), wa.ev()) + cumleler[cumleler.Count - 1];
        // The two language variants place location, project name and module list in a different
        // order.
        alanlar.Skaler[wa.eW()] = Dil(
            wa.ew() + alanlar.Skaler[wa.bx()] + wa.eX() + alanlar.Skaler[wa.bY()] + wa.ex() + liste + wa.eY(),
            wa.ey() + liste + wa.eZ() + alanlar.Skaler[wa.bY()] + wa.ez() + alanlar.Skaler[wa.bx()] + wa.FA());
    }

    /// <summary>
    /// Ignores the benchmark key. With nothing else skipped it returns a fixed text; otherwise each
    /// key is turned into an explanation, and unknown keys pass through as they are.
    /// </summary>
    public static string KapaliNedenleri(List<string> kapali, GarnerexProjeModeli p, AnalizPaketi a)
    {
        List<string> nedenler = kapali.Where(x => x != wa.ET()).ToList();
        if (nedenler.Count == 0)
        {
            return Dil(wa.Fa(), wa.FB());
        }

        SizmaModeli model = p.Kesit;
        List<string> metinler = new();
        foreach (string neden in nedenler)
        {
            // Several explanations depend on project state, such as whether a well group is
            // defined, the flow regime, the settlement setting, or whether neighbouring buildings
            // exist.
            metinler.Add(neden switch
            {
                _ when neden == wa.cQ() => Dil(wa.Fb(), wa.FC()),
                _ when neden == wa.De() => Dil(wa.Fc(), wa.FD()),
                _ when neden == wa.DI() => Dil(wa.Fd(), wa.FE()),
                _ when neden == wa.Dl() => Dil(wa.Fe(), wa.FF()),
                _ when neden == wa.dB() => p.KuyuGrubu == null ? Dil(wa.Fg(), wa.FH()) : Dil(wa.Ff(), wa.FG()),
                _ when neden == wa.dz() => model.Ayarlar.AkisRejimi == wa.Fh() ? Dil(wa.FJ(), wa.Fj()) : Dil(wa.FI(), wa.Fi()),
                _ when neden == wa.Ee() => model.Ayarlar.DusurmeOturmasi == wa.FK() ? Dil(wa.Fm(), wa.FN())
                    : double.IsNaN(p.EtkinBaslangicSuKotuM) ? Dil(wa.Fl(), wa.FM()) : Dil(wa.Fk(), wa.FL()),
                _ when neden == wa.EM() => p.KomsuYapilar.Count == 0 ? Dil(wa.Fo(), wa.FP()) : Dil(wa.Fn(), wa.FO()),
                _ => neden
            });
        }

        return Dil(wa.Fp(), wa.FQ()) + string.Join(wa.bv(), metinler) + wa.I();
    }

    /// <summary>
    /// Prefixes every column key and creates its list on first use. Columns stay aligned only
    /// because each loop adds exactly one value per column per row.
    /// </summary>
    private static void SatirEkle(GarnerexRaporAlanlari alanlar, string anahtar, string deger)
    {
        anahtar = wa.Fq() + anahtar;
        if (!alanlar.Satirlar.TryGetValue(anahtar, out List<string>? satirlar))
        {
            alanlar.Satirlar[anahtar] = satirlar = new();
        }

        satirlar.Add(deger);
    }

    /// <summary>
    /// Maps the permeability source type to a text and appends the free-text source when it is not
    /// blank.
    /// </summary>
    private static string KaynakMetni(ZeminMalzemesi malzeme)
    {
        string tur = malzeme.EtkinKaynakTuru switch
        {
            KKaynakTuru.AraziDeneyi => OrtakDil.C(wa.FR()),
            KKaynakTuru.Laboratuvar => OrtakDil.C(wa.Fr()),
            KKaynakTuru.Literatur => OrtakDil.C(wa.FS()),
            KKaynakTuru.GeriAnaliz => OrtakDil.C(wa.Fs()),
            KKaynakTuru.Elle => OrtakDil.C(wa.FT()),
            _ => OrtakDil.C(wa.Ft())
        };

        return string.IsNullOrWhiteSpace(malzeme.Kaynak) ? tur : tur + wa.bh() + malzeme.Kaynak;
    }
}
