/*
 * Builds one report package from a project model: single values, resolved text tokens, row tables
 * made of string dictionaries, native tables, ready-made tables, images and a list of warnings.
 * Hazirla fills the package's dictionaries in a fixed order. Some tables are changed after they
 * are built: geophysics layer rows get computed values, and several tables get common identity
 * columns. Text tokens are resolved against the single-value dictionary as it fills, so earlier
 * entries can feed later ones. The small A, a and B helpers turn numbers into strings using the
 * EtkinKultur provider.
 */
namespace VeriRaporu.Rapor;

public static partial class VeriRaporuVeri
{
    /// <summary>
    /// These helpers differ only in the format string, and all use the same EtkinKultur provider.
    /// </summary>
    private static string A(double deger)
    {
        return deger.ToString(aqa.ath.bW(), EtkinKultur);
    }

    /// <summary>
    /// A missing value becomes a fixed placeholder. A present one uses the given format with the
    /// EtkinKultur provider.
    /// </summary>
    private static string A(double? deger, string bicim = "0.0")
    {
        if (!deger.HasValue)
            return aqa.ath.Be();

        // When the caller gives no format, "0.0" is used, so 2.36 becomes "2.4", with the decimal
        // separator taken from EtkinKultur. Hazirla always passes aqa.ath.au() here instead.
        return deger.Value.ToString(bicim, EtkinKultur);
    }

    private static string a(double deger)
    {
        return deger.ToString(aqa.ath.cH(), EtkinKultur);
    }

    /// <summary>
    /// B uses the same format that Hazirla passes to the nullable A for geophysics layer values. A
    /// present value therefore prints the same way through either helper.
    /// </summary>
    private static string B(double deger)
    {
        return deger.ToString(aqa.ath.au(), EtkinKultur);
    }

    /// <summary>Modelden rapor paketini oluşturur.</summary>
    public static VeriRaporuPaketi Hazirla(VeriRaporu.Model.VeriRaporuProjesi p, System.Collections.Generic.IReadOnlyDictionary<string, System.Collections.Generic.IReadOnlyList<byte[]>> logGorselleri = null, System.Collections.Generic.IReadOnlyDictionary<string, System.Collections.Generic.IReadOnlyList<byte[]>> cukurGorselleri = null, byte[] lejantGorseli = null, string programSurumu = "", System.Collections.Generic.IReadOnlyDictionary<string, string> firmaKaliplari = null, System.Collections.Generic.IReadOnlyList<RaporGorseli> planGorselleri = null, System.Collections.Generic.IReadOnlyList<RaporGorseli> kesitGorselleri = null)
    {
        // kapsam carries the project, and later Kimlikler, to its instance methods. Those methods
        // are passed below as delegates when building tables, so each delegate is bound to this
        // one kapsam object.
        HazirlaKapsami kapsam = new HazirlaKapsami();
        kapsam.Proje = p;
        VeriRaporuPaketi paket = new VeriRaporuPaketi();
        _ = kapsam.Proje.Kunye;
        _ = kapsam.Proje.Muellifler;
        // tekil is the package's own dictionary, not a copy, so every write below goes straight
        // into the result. Indexer assignment means a later write with the same key replaces the
        // earlier value.
        System.Collections.Generic.Dictionary<string, string> tekil = paket.Tekil;
        foreach (var cift in TekilDegerler(kapsam.Proje, programSurumu))
        {
            tekil[cift.Key] = cift.Value;
        }
        System.Collections.Generic.List<VeriRaporu.Model.Sondaj> sondajlar = kapsam.Proje.Sondajlar;
        // Tokens are resolved one at a time, and each result is written into tekil before the next
        // Coz call. A later token can therefore see values set by earlier ones.
        foreach (TokenTanimi tanim in VeriRaporuSablon.MetinTokenlari)
        {
            // Trim('|') removes every leading and trailing pipe, so "|X|" is looked up as "X". The
            // result is still stored under the full token with its pipes.
            VeriRaporu.Metin.CozulmusMetin cozulmus = VeriRaporu.Metin.MetinKaliplari.Coz(kapsam.Proje, tanim.Token.Trim('|'), firmaKaliplari, tekil);
            // There are three cases. An automatically sourced text becomes a fixed text picked by
            // OrtakDil.Sec. The single token equal to aqa.ath.Qi() becomes another fixed text when
            // its resolved text is blank. Any other case keeps the resolved text.
            tekil[tanim.Token] = cozulmus.Kaynak == VeriRaporu.Metin.MetinKaynagi.Otomatik ? QuadeLin.Ortak.OrtakDil.Sec(aqa.ath.uX(), aqa.ath.ux()) : tanim.Token == aqa.ath.Qi() && string.IsNullOrWhiteSpace(cozulmus.Metin) ? QuadeLin.Ortak.OrtakDil.Sec(aqa.ath.uW(), aqa.ath.uw()) : cozulmus.Metin;
            // This dictionary is keyed by the resolved Anahtar, not by the token. Two tokens that
            // resolve to the same Anahtar keep only the last result.
            paket.CozulmusMetinler[cozulmus.Anahtar] = cozulmus;
            string aciklama = QuadeLin.Ortak.OrtakDil.Metin(tanim.Aciklama);
            // One token can add up to three warnings: one for automatic source, one for empty
            // parameters and one for unknown tokens. These three checks are independent.
            if (cozulmus.Kaynak == VeriRaporu.Metin.MetinKaynagi.Otomatik)
            {
                paket.Uyarilar.Add(QuadeLin.Ortak.OrtakDil.K(aqa.ath.uY(), aciklama));
            }
            if (cozulmus.BosParametreler.Count > 0)
            {
                paket.Uyarilar.Add(QuadeLin.Ortak.OrtakDil.K(aqa.ath.uy(), aciklama, string.Join(aqa.ath.BQ(), cozulmus.BosParametreler)));
            }
            if (cozulmus.BilinmeyenTokenlar.Count > 0)
            {
                paket.Uyarilar.Add(QuadeLin.Ortak.OrtakDil.K(aqa.ath.uZ(), aciklama, string.Join(aqa.ath.BQ(), cozulmus.BilinmeyenTokenlar)));
            }
        }
        // The same findings list is used three times: for the summary counts, for the findings
        // table and for the native findings table built near the end.
        System.Collections.Generic.IReadOnlyList<VeriRaporu.Hesap.BekciBulgusu> bulgular = VeriRaporu.Hesap.TebligBekcisi.Denetle(kapsam.Proje);
        (int, int, int, int) ozet = VeriRaporu.Hesap.TebligBekcisi.Ozet(bulgular);
        // All four counts from Ozet go into a single formatted value, in Item1 to Item4 order.
        tekil[aqa.ath.SM()] = QuadeLin.Ortak.OrtakDil.K(aqa.ath.uz(), ozet.Item1, ozet.Item2, ozet.Item3, ozet.Item4);
        // Delegates stored in Seciciler are created on first use and then reused through ??=.
        // Delegates bound to kapsam are created anew on each call, because they must point at this
        // call's state.
        paket.Tablolar[aqa.ath.SN()] = System.Linq.Enumerable.ToList(System.Linq.Enumerable.Select(bulgular, Seciciler.BulguSatiriSecici ?? (Seciciler.BulguSatiriSecici = new System.Func<VeriRaporu.Hesap.BekciBulgusu, System.Collections.Generic.Dictionary<string, string>>(Seciciler.Ornek.BulguSatiri))));
        paket.Tablolar[aqa.ath.kH()] = System.Linq.Enumerable.ToList(System.Linq.Enumerable.Select(sondajlar, new System.Func<VeriRaporu.Model.Sondaj, System.Collections.Generic.Dictionary<string, string>>(kapsam.SondajBasligi)));
        // SelectMany joins the rows of all boreholes in borehole order, so rows from one borehole
        // stay together.
        paket.Tablolar[aqa.ath.kh()] = System.Linq.Enumerable.ToList(System.Linq.Enumerable.SelectMany(sondajlar, Seciciler.KarotSecici ?? (Seciciler.KarotSecici = new System.Func<VeriRaporu.Model.Sondaj, System.Collections.Generic.IEnumerable<System.Collections.Generic.Dictionary<string, string>>>(Seciciler.Ornek.KarotSatirlari))));
        paket.Tablolar[aqa.ath.ki()] = System.Linq.Enumerable.ToList(System.Linq.Enumerable.SelectMany(sondajlar, Seciciler.SptSecici ?? (Seciciler.SptSecici = new System.Func<VeriRaporu.Model.Sondaj, System.Collections.Generic.IEnumerable<System.Collections.Generic.Dictionary<string, string>>>(Seciciler.Ornek.SptSatirlari))));
        paket.Tablolar[aqa.ath.kJ()] = System.Linq.Enumerable.ToList(System.Linq.Enumerable.SelectMany(sondajlar, Seciciler.PresiyometreSecici ?? (Seciciler.PresiyometreSecici = new System.Func<VeriRaporu.Model.Sondaj, System.Collections.Generic.IEnumerable<System.Collections.Generic.Dictionary<string, string>>>(Seciciler.Ornek.PresiyometreSatirlari))));
        paket.Tablolar[aqa.ath.kj()] = System.Linq.Enumerable.ToList(System.Linq.Enumerable.SelectMany(sondajlar, Seciciler.DigerDeneySecici ?? (Seciciler.DigerDeneySecici = new System.Func<VeriRaporu.Model.Sondaj, System.Collections.Generic.IEnumerable<System.Collections.Generic.Dictionary<string, string>>>(Seciciler.Ornek.DigerDeneySatirlari))));
        paket.Tablolar[aqa.ath.ke()] = System.Linq.Enumerable.ToList(System.Linq.Enumerable.Select(kapsam.Proje.Jeofizik, Seciciler.SerimBasligiSecici ?? (Seciciler.SerimBasligiSecici = new System.Func<VeriRaporu.Model.JeofizikSerimi, System.Collections.Generic.Dictionary<string, string>>(Seciciler.Ornek.SerimBasligi))));
        // This layer table is finished only in the loop below. Its rows are dictionaries, so
        // changing them through the filter changes the package table itself.
        paket.Tablolar[aqa.ath.kF()] = System.Linq.Enumerable.ToList(System.Linq.Enumerable.SelectMany(kapsam.Proje.Jeofizik, Seciciler.SerimTabakalariSecici ?? (Seciciler.SerimTabakalariSecici = new System.Func<VeriRaporu.Model.JeofizikSerimi, System.Collections.Generic.IEnumerable<System.Collections.Generic.Dictionary<string, string>>>(Seciciler.Ornek.SerimTabakalari))));
        using (System.Collections.Generic.List<VeriRaporu.Model.JeofizikSerimi>.Enumerator serimler = kapsam.Proje.Jeofizik.GetEnumerator())
        {
            while (serimler.MoveNext())
            {
                // A new SerimKapsami is made for each spread. Its cached SatirSecici picks out
                // only the layer rows that belong to this spread.
                SerimKapsami serimKapsami = new SerimKapsami();
                serimKapsami.Serim = serimler.Current;
                VeriRaporu.Hesap.JeofizikSerimSonucu serimSonucu = VeriRaporu.Hesap.JeofizikParametreleri.Hesapla(serimKapsami.Serim);
                foreach (System.Collections.Generic.Dictionary<string, string> satir in System.Linq.Enumerable.Where(paket.Tablolar[aqa.ath.kF()], serimKapsami.SatirSecici ?? (serimKapsami.SatirSecici = new System.Func<System.Collections.Generic.Dictionary<string, string>, bool>(serimKapsami.SerimSatiriMi))))
                {
                    // The order column is 1-based, so "3" points to Katmanlar[2]. int.Parse throws
                    // on text that is not an integer.
                    int sira = int.Parse(satir[aqa.ath.qE()]) - 1;
                    // A row whose number is 0 or larger than the computed layer count keeps its
                    // original columns and gets no computed values.
                    if (sira >= 0 && sira < serimSonucu.Katmanlar.Count)
                    {
                        VeriRaporu.Hesap.JeofizikKatman katman = serimSonucu.Katmanlar[sira];
                        satir[aqa.ath.qH()] = A(katman.YogunlukVs, aqa.ath.au());
                        satir[aqa.ath.qN()] = A(katman.YogunlukVp, aqa.ath.au());
                        satir[aqa.ath.qJ()] = A(katman.GdKgCm2, aqa.ath.au());
                        satir[aqa.ath.qK()] = A(katman.EdKgCm2, aqa.ath.au());
                        satir[aqa.ath.qn()] = A(katman.KKgCm2, aqa.ath.au());
                        satir[aqa.ath.qO()] = A(katman.QuKgCm2, aqa.ath.au());
                        satir[aqa.ath.qo()] = A(katman.QeKgCm2, aqa.ath.au());
                        satir[aqa.ath.qP()] = A(katman.OturmaM, aqa.ath.au());
                        satir[aqa.ath.qp()] = A(katman.YatakKatsayisiTm3, aqa.ath.au());
                        // An empty text gets the same placeholder that the nullable A uses for a
                        // missing number.
                        satir[aqa.ath.qQ()] = katman.Sokulebilirlik.Length > 0 ? katman.Sokulebilirlik : aqa.ath.Be();
                    }
                }
            }
        }
        paket.Tablolar[aqa.ath.kL()] = System.Linq.Enumerable.ToList(System.Linq.Enumerable.SelectMany(sondajlar, Seciciler.GarnerexSecici ?? (Seciciler.GarnerexSecici = new System.Func<VeriRaporu.Model.Sondaj, System.Collections.Generic.IEnumerable<System.Collections.Generic.Dictionary<string, string>>>(Seciciler.Ornek.GarnerexSatirlari))));
        paket.Tablolar[aqa.ath.rW()] = System.Linq.Enumerable.ToList(System.Linq.Enumerable.SelectMany(sondajlar, new System.Func<VeriRaporu.Model.Sondaj, System.Collections.Generic.IEnumerable<System.Collections.Generic.Dictionary<string, string>>>(kapsam.SondajTabakalari)));
        // Borehole samples come first, then pit samples, all in one table.
        paket.Tablolar[aqa.ath.kK()] = System.Linq.Enumerable.ToList(System.Linq.Enumerable.Concat(System.Linq.Enumerable.SelectMany(sondajlar, Seciciler.NumuneSecici ?? (Seciciler.NumuneSecici = new System.Func<VeriRaporu.Model.Sondaj, System.Collections.Generic.IEnumerable<System.Collections.Generic.Dictionary<string, string>>>(Seciciler.Ornek.NumuneSatirlari))), System.Linq.Enumerable.SelectMany(kapsam.Proje.Cukurlar, Seciciler.CukurNumuneSecici ?? (Seciciler.CukurNumuneSecici = new System.Func<VeriRaporu.Model.ArastirmaCukuru, System.Collections.Generic.IEnumerable<System.Collections.Generic.Dictionary<string, string>>>(Seciciler.Ornek.CukurNumuneSatirlari)))));
        // Kimlikler is set to the borehole names followed by the pit names before the lab, log and
        // later kapsam tables are built. Those kapsam delegates therefore run after it is set.
        kapsam.Kimlikler = System.Linq.Enumerable.ToList(System.Linq.Enumerable.Concat(System.Linq.Enumerable.Select(sondajlar, Seciciler.SondajKimlikSecici ?? (Seciciler.SondajKimlikSecici = new System.Func<VeriRaporu.Model.Sondaj, string>(Seciciler.Ornek.SondajKimlikAdi))), System.Linq.Enumerable.Select(kapsam.Proje.Cukurlar, Seciciler.CukurKimlikSecici ?? (Seciciler.CukurKimlikSecici = new System.Func<VeriRaporu.Model.ArastirmaCukuru, string>(Seciciler.Ornek.CukurKimlikAdi)))));
        // Lab results are sorted by the kapsam order key, then by depth. OrderBy and ThenBy keep
        // ties stable, so two results with the same key come out as depth 1.5 before 3.0.
        paket.Tablolar[aqa.ath.rL()] = System.Linq.Enumerable.ToList(System.Linq.Enumerable.Select(System.Linq.Enumerable.ThenBy(System.Linq.Enumerable.OrderBy(kapsam.Proje.LabSonuclari, new System.Func<VeriRaporu.Model.LabSonucu, int>(kapsam.LabSirasi)), new System.Func<VeriRaporu.Model.LabSonucu, double>(kapsam.LabDerinligi)), new System.Func<VeriRaporu.Model.LabSonucu, System.Collections.Generic.Dictionary<string, string>>(kapsam.LabSatiri)));
        paket.Tablolar[aqa.ath.kG()] = System.Linq.Enumerable.ToList(System.Linq.Enumerable.Select(kapsam.Proje.Cukurlar, Seciciler.CukurBasligiSecici ?? (Seciciler.CukurBasligiSecici = new System.Func<VeriRaporu.Model.ArastirmaCukuru, System.Collections.Generic.Dictionary<string, string>>(Seciciler.Ornek.CukurBasligi))));
        paket.Tablolar[aqa.ath.av()] = System.Linq.Enumerable.ToList(System.Linq.Enumerable.Concat(System.Linq.Enumerable.SelectMany(sondajlar, new System.Func<VeriRaporu.Model.Sondaj, System.Collections.Generic.IEnumerable<System.Collections.Generic.Dictionary<string, string>>>(kapsam.LogTabakalari)), System.Linq.Enumerable.SelectMany(kapsam.Proje.Cukurlar, Seciciler.CukurTabakalariSecici ?? (Seciciler.CukurTabakalariSecici = new System.Func<VeriRaporu.Model.ArastirmaCukuru, System.Collections.Generic.IEnumerable<System.Collections.Generic.Dictionary<string, string>>>(Seciciler.Ornek.CukurTabakalari)))));
        // Each row in these seven tables has an identity column whose name is built from a prefix,
        // the table name and a suffix. That value is copied into the shared identity column. A row
        // without it throws KeyNotFoundException, and every table named here must already be in
        // Tablolar.
        string[] kimlikliTablolar = new string[]{ aqa.ath.kh(), aqa.ath.ki(), aqa.ath.kJ(), aqa.ath.kj(), aqa.ath.kL(), aqa.ath.rW(), aqa.ath.av() };
        foreach (string tabloAdi in kimlikliTablolar)
        {
            foreach (System.Collections.Generic.Dictionary<string, string> satir in paket.Tablolar[tabloAdi])
            {
                satir[aqa.ath.qW()] = satir[aqa.ath.PN() + tabloAdi + aqa.ath.VA()];
            }
        }
        // Header tables get the shared identity column from their own name column instead.
        foreach (System.Collections.Generic.Dictionary<string, string> satir in paket.Tablolar[aqa.ath.kH()])
        {
            satir[aqa.ath.qW()] = satir[aqa.ath.qX()];
        }
        foreach (System.Collections.Generic.Dictionary<string, string> satir in paket.Tablolar[aqa.ath.kG()])
        {
            satir[aqa.ath.qW()] = satir[aqa.ath.qr()];
        }
        // Both geophysics tables get the same shared column, filled from a different source column
        // in each.
        foreach (System.Collections.Generic.Dictionary<string, string> satir in paket.Tablolar[aqa.ath.kF()])
        {
            satir[aqa.ath.qD()] = satir[aqa.ath.qL()];
        }
        foreach (System.Collections.Generic.Dictionary<string, string> satir in paket.Tablolar[aqa.ath.ke()])
        {
            satir[aqa.ath.qD()] = satir[aqa.ath.QY()];
        }
        // The sample identity holds both an identity and a suffix. KimlikBol splits it, and the
        // two parts go into separate columns.
        foreach (System.Collections.Generic.Dictionary<string, string> satir in paket.Tablolar[aqa.ath.kK()])
        {
            (string kimlik, string ek) = KimlikBol(satir[aqa.ath.Ry()]);
            satir[aqa.ath.qW()] = kimlik;
            satir[aqa.ath.RU()] = ek;
        }
        // Lab rows are split the same way, but the suffix goes into a lab-specific column.
        foreach (System.Collections.Generic.Dictionary<string, string> satir in paket.Tablolar[aqa.ath.rL()])
        {
            (string kimlik, string ek) = KimlikBol(satir[aqa.ath.rl()]);
            satir[aqa.ath.qW()] = kimlik;
            satir[aqa.ath.rV()] = ek;
        }
        // LabTablolari is called twice: with true here and with false later. The two result sets
        // are stored under different keys.
        paket.DogalTablolar[aqa.ath.aX()] = LabTablolari(kapsam.Proje, true);
        System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<DogalTablo>> dogalTablolar = paket.DogalTablolar;
        string depremAnahtari = aqa.ath.QJ();
        DogalTablo deprem = DepremTablosu(kapsam.Proje);
        // When there is no earthquake table, the key still maps to an empty list, so readers can
        // look it up without a check. The distance table below is handled the same way.
        dogalTablolar[depremAnahtari] = (deprem != null) ? new System.Collections.Generic.List<DogalTablo>{ deprem } : new System.Collections.Generic.List<DogalTablo>();
        System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<DogalTablo>> mesafeTablolari = paket.DogalTablolar;
        string mesafeAnahtari = aqa.ath.Va();
        DogalTablo mesafe = MesafeTablosu(kapsam.Proje);
        mesafeTablolari[mesafeAnahtari] = (mesafe != null) ? new System.Collections.Generic.List<DogalTablo>{ mesafe } : new System.Collections.Generic.List<DogalTablo>();
        foreach (string uyari in VeriRaporu.Hesap.VeriDenetimi.Denetle(kapsam.Proje))
        {
            // Each data-check message gets a fixed language-selected prefix before it is added to
            // the warnings.
            paket.Uyarilar.Add(QuadeLin.Ortak.OrtakDil.Sec(aqa.ath.VB(), aqa.ath.Vb()) + uyari);
        }
        paket.DogalTablolar[aqa.ath.ax()] = LabTablolari(kapsam.Proje, false);
        // One native table is built per borehole, in borehole order.
        paket.DogalTablolar[aqa.ath.im()] = System.Linq.Enumerable.ToList(System.Linq.Enumerable.Select(sondajlar, new System.Func<VeriRaporu.Model.Sondaj, DogalTablo>(kapsam.SondajEk5Tablosu)));
        paket.HazirTablolar[aqa.ath.iN()] = VeriRaporuExcelStilli.Loglar(kapsam.Proje);
        // The legend key is also used for the legend image later. It lives in Gorseller, a
        // separate dictionary, so the two do not collide.
        paket.DogalTablolar[aqa.ath.Sw()] = new System.Collections.Generic.List<DogalTablo>{ LejantTablosu(kapsam.Proje) };
        paket.DogalTablolar[aqa.ath.sB()] = System.Linq.Enumerable.ToList(System.Linq.Enumerable.Select(sondajlar, new System.Func<VeriRaporu.Model.Sondaj, DogalTablo>(kapsam.SondajTutanakTablosu)));
        paket.DogalTablolar[aqa.ath.sb()] = System.Linq.Enumerable.ToList(System.Linq.Enumerable.Select(kapsam.Proje.Cukurlar, new System.Func<VeriRaporu.Model.ArastirmaCukuru, DogalTablo>(kapsam.CukurTutanakTablosu)));
        // Label tables list all borehole labels first, then all pit labels.
        paket.DogalTablolar[aqa.ath.sC()] = System.Linq.Enumerable.ToList(System.Linq.Enumerable.Concat(System.Linq.Enumerable.SelectMany(sondajlar, new System.Func<VeriRaporu.Model.Sondaj, System.Collections.Generic.IEnumerable<DogalTablo>>(kapsam.SondajEtiketleri)), System.Linq.Enumerable.SelectMany(kapsam.Proje.Cukurlar, new System.Func<VeriRaporu.Model.ArastirmaCukuru, System.Collections.Generic.IEnumerable<DogalTablo>>(kapsam.CukurEtiketleri))));
        paket.DogalTablolar[aqa.ath.SR()] = new System.Collections.Generic.List<DogalTablo>{ BekciTablosu(bulgular) };
        System.Collections.Generic.List<RaporGorseli> logListesi = new System.Collections.Generic.List<RaporGorseli>();
        foreach (VeriRaporu.Model.Sondaj sondaj in sondajlar)
        {
            System.Collections.Generic.IReadOnlyList<byte[]> gorseller;
            // A borehole with no entry, or with an empty list, gets a warning and no images. The
            // lookup uses the caller's dictionary comparer on sondaj.Ad.
            if (logGorselleri != null && logGorselleri.TryGetValue(sondaj.Ad, out gorseller) && gorseller.Count > 0)
            {
                for (int i = 0; i < gorseller.Count; i++)
                {
                    // The caption holds the borehole name, a 1-based image number and the total.
                    // The second of three images is labelled 2 of 3.
                    logListesi.Add(new RaporGorseli(gorseller[i], aqa.ath.CH(), QuadeLin.Ortak.OrtakDil.K(aqa.ath.VC(), sondaj.Ad, i + 1, gorseller.Count)));
                }
            }
            else
            {
                paket.Uyarilar.Add(QuadeLin.Ortak.OrtakDil.K(aqa.ath.Vc(), sondaj.Ad));
            }
        }
        paket.Gorseller[aqa.ath.il()] = logListesi;
        System.Collections.Generic.List<RaporGorseli> cukurListesi = new System.Collections.Generic.List<RaporGorseli>();
        foreach (VeriRaporu.Model.ArastirmaCukuru cukur in kapsam.Proje.Cukurlar)
        {
            System.Collections.Generic.IReadOnlyList<byte[]> gorseller;
            // Unlike boreholes, a pit with no images gets no warning. Every image of a pit gets
            // the same caption, built from the pit name only.
            if (cukurGorselleri != null && cukurGorselleri.TryGetValue(cukur.Ad, out gorseller))
            {
                for (int i = 0; i < gorseller.Count; i++)
                {
                    cukurListesi.Add(new RaporGorseli(gorseller[i], aqa.ath.CH(), QuadeLin.Ortak.OrtakDil.K(aqa.ath.VD(), cukur.Ad)));
                }
            }
        }
        paket.Gorseller[aqa.ath.Su()] = cukurListesi;
        paket.Gorseller[aqa.ath.ay()] = GrupGorselleri(kapsam.Proje, aqa.ath.ay());
        // This key holds three image groups joined in a fixed order.
        paket.Gorseller[aqa.ath.SY()] = System.Linq.Enumerable.ToList(System.Linq.Enumerable.Concat(System.Linq.Enumerable.Concat(GrupGorselleri(kapsam.Proje, aqa.ath.Vd()), GrupGorselleri(kapsam.Proje, aqa.ath.VE())), GrupGorselleri(kapsam.Proje, aqa.ath.Ve())));
        paket.Gorseller[aqa.ath.aW()] = GrupGorselleri(kapsam.Proje, aqa.ath.aW());
        System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<RaporGorseli>> planTablosu = paket.Gorseller;
        string planAnahtari = aqa.ath.VF();
        // ToList gives the package its own list, while the image objects themselves are shared
        // with the caller. A null argument becomes an empty list. The section images below follow
        // the same rule.
        System.Collections.Generic.List<RaporGorseli> planListesi = (planGorselleri != null) ? System.Linq.Enumerable.ToList(planGorselleri) : null;
        if (planListesi == null)
            planListesi = new System.Collections.Generic.List<RaporGorseli>();
        planTablosu[planAnahtari] = planListesi;
        System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<RaporGorseli>> kesitTablosu = paket.Gorseller;
        string kesitAnahtari = aqa.ath.Vf();
        System.Collections.Generic.List<RaporGorseli> kesitListesi = (kesitGorselleri != null) ? System.Linq.Enumerable.ToList(kesitGorselleri) : null;
        if (kesitListesi == null)
            kesitListesi = new System.Collections.Generic.List<RaporGorseli>();
        kesitTablosu[kesitAnahtari] = kesitListesi;
        // A warning is added when the project has section lines but no section images were
        // supplied.
        if (kapsam.Proje.Vaziyet.KesitHatlari.Count > 0 && paket.Gorseller[aqa.ath.Vf()].Count == 0)
        {
            paket.Uyarilar.Add(QuadeLin.Ortak.OrtakDil.Sec(aqa.ath.VG(), aqa.ath.Vg()));
        }
        // The legend image list has one entry when bytes are given and is empty otherwise.
        paket.Gorseller[aqa.ath.Sw()] = (lejantGorseli != null) ? new System.Collections.Generic.List<RaporGorseli>{ new RaporGorseli(lejantGorseli, aqa.ath.CH(), QuadeLin.Ortak.OrtakDil.Sec(aqa.ath.VH(), aqa.ath.Vh())) } : new System.Collections.Generic.List<RaporGorseli>();
        // These two calls come after all tables, warnings and images are in place, so both receive
        // the full package.
        DuzYazi.Ekle(kapsam.Proje, paket);
        JeofizikRaporu.PaketeEkle(paket, kapsam.Proje);
        return paket;
    }
}
