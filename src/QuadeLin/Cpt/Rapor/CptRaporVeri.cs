/*
 * Builds the scalar and row fields of a CPT report from a project model and one or more
 * calculation packages, and returns them with the list of suffixed keys whose section had no data.
 * Hazirla writes the project-wide fields once. It then calls SondajAlanlari for each package with
 * a 1-based suffix, so each drilling's fields sit under their own keys in the same
 * CptRaporAlanlari. SondajAlanlari writes through an AlanYazici, which appends that suffix and
 * records missing sections. Its returned notes, missing-section texts and warnings are merged by
 * Hazirla into summary fields before Tamamla runs last.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using QuadeLin.Cpt.Kabul;
using QuadeLin.Cpt.Proje;
using QuadeLin.Cpt.Sivilasma;
using QuadeLin.Cpt.Temel;
using QuadeLin.Cpt.Veri;
using QuadeLin.Cpt.Yorum;
using QuadeLin.Ortak;

namespace QuadeLin.Cpt.Rapor;

/// <summary>
/// CPT raporu için <see cref="CptRaporAlanlari"/> skaler ve satır alanlarını hazırlar;
/// çok sondajlıda her sondajın alanları kendi ekiyle yazılır.
/// </summary>
public static class CptRaporVeri
{
    /// <summary>
    /// Read on every call, so number and date text follows the thread's current culture. A Turkish
    /// culture, for example, writes 1.5 as "1,50" rather than "1.50".
    /// </summary>
    private static CultureInfo Kultur() => CultureInfo.CurrentCulture;

    /// <summary>
    /// NaN and infinity are never formatted. They give the same fallback text that Metin uses for a
    /// blank string, so report cells never show "NaN" or "∞".
    /// </summary>
    private static string Sayi(double deger, string bicim = "0.00")
    {
        return double.IsNaN(deger) || double.IsInfinity(deger) ? im.jl.H() : deger.ToString(bicim, Kultur());
    }

    /// <summary>
    /// A null value gets the same fallback as NaN. Otherwise it is formatted exactly like the
    /// non-nullable overload.
    /// </summary>
    private static string Sayi(double? deger, string bicim = "0.00")
    {
        return deger.HasValue ? Sayi(deger.Value, bicim) : im.jl.H();
    }

    /// <summary>
    /// Null, empty and whitespace-only strings all map to one fallback text, so every cell written
    /// through Metin is non-blank.
    /// </summary>
    private static string Metin(string s) => string.IsNullOrWhiteSpace(s) ? im.jl.H() : s;

    /// <summary>
    /// All fixed Turkish labels pass through OrtakDil.C before they reach a field. Any language
    /// handling done there applies uniformly to them.
    /// </summary>
    private static string Dil(string metin)
    {
        return OrtakDil.C(metin);
    }

    /// <summary>
    /// Thins a row list for report tables to at most enFazla entries, spread evenly with both ends
    /// kept. Lists at or under the limit are copied unchanged. Example: 100 rows with the default
    /// 40 give a step of 99/39 ≈ 2.54. Index i then takes row round(i·2.54), so i=0 gives row 0 and
    /// i=39 gives row 99. Only row tables are thinned; totals such as SBT thicknesses are computed
    /// from the full lists.
    /// </summary>
    private static List<T> Seyrelt<T>(IReadOnlyList<T> liste, int enFazla = 40)
    {
        if (liste.Count <= enFazla)
            return Enumerable.ToList(liste);
        double adim = (liste.Count - 1.0) / (enFazla - 1);
        List<T> sonuc = new List<T>();
        for (int i = 0; i < enFazla; i++)
            sonuc.Add(liste[(int)Math.Round(i * adim)]);
        return sonuc;
    }

    /// <summary>
    /// Single-package convenience overload. It wraps the package in a one-element array, so the
    /// result is identical to the list form with one entry.
    /// </summary>
    public static (CptRaporAlanlari, List<string>) Hazirla(CptProjeModeli p, CptHesapPaketi a) => Hazirla(p, new CptHesapPaketi[] { a });
    /// <summary>Tek veya çok sondaj CPT raporu alanları.</summary>
    public static (CptRaporAlanlari, List<string>) Hazirla(CptProjeModeli p, IReadOnlyList<CptHesapPaketi> paketler)
    {
        // Null packages are dropped before counting. If nothing is left, one empty CptHesapPaketi
        // is added, so every field is still written, mostly with fallback or missing-section text,
        // rather than the report being left without fields.
        var paketListesi = Enumerable.ToList(Enumerable.Where(paketler, paket => paket != null));
        if (paketListesi.Count == 0)
            paketListesi.Add(new CptHesapPaketi());
        // Multi-drilling mode is decided by the count after filtering. It controls the prefixed
        // sondaj names and the per-drilling heading field.
        bool cokSondajli = paketListesi.Count > 1;
        CptRaporAlanlari alanlar = new CptRaporAlanlari();
        List<string> eksikler = new List<string>();
        CptKunye kunye = p.Kunye ?? new CptKunye();
        // The first package's drilling is looked up by exact name in the project. If none matches,
        // it falls back to that package's resampled drilling, then to the project's first
        // drilling, and finally to an empty CptSondaj. The result only supplies the project name
        // fallback below.
        CptSondaj sondaj = Enumerable.FirstOrDefault(p.Sondajlar, (CptSondaj s) => s.Ad == paketListesi[0].SondajAdi) ?? paketListesi[0].Orneklenmis ?? Enumerable.FirstOrDefault(p.Sondajlar) ?? new CptSondaj();
        // The header's project name wins when present. Otherwise the name stored on the drilling
        // is used.
        string projeAdi = !string.IsNullOrWhiteSpace(kunye.ProjeAdi) ? kunye.ProjeAdi : sondaj.ProjeAdi;
        alanlar.Skaler["CptProjeAdi"] = Metin(projeAdi);
        alanlar.Skaler["CptIlIlce"] = Metin(kunye.IlIlce);
        alanlar.Skaler["CptAdaParsel"] = Metin(kunye.AdaParsel);
        alanlar.Skaler["CptIsveren"] = Metin(kunye.Isveren);
        alanlar.Skaler["CptMuellif"] = Metin(kunye.Muellif);
        alanlar.Skaler["CptBaslik"] = Metin(projeAdi);
        // Report date is the moment of generation, not the measurement date; that date is written
        // per drilling as CptSondajTarih.
        alanlar.Skaler["CptTarih"] = DateTime.Now.ToString("dd.MM.yyyy", Kultur());
        alanlar.Skaler[im.jl.BQ()] = im.jl.Bq();

        // Empty drilling names are replaced by the fallback text, so the joined list keeps one
        // entry per package.
        var sondajAdlari = Enumerable.ToList(Enumerable.Select(paketListesi, (CptHesapPaketi paket) => paket.SondajAdi.Length <= 0 ? im.jl.H() : paket.SondajAdi));
        alanlar.Skaler["CptSondaj"] = string.Join(im.jl.Br(), sondajAdlari);
        // The calculation stamp is followed by the calculation time only when HesapZamani is set;
        // the separator is appended only in that case.
        alanlar.Skaler["CptSondajListesi"] = Metin(p.HesapDamgasi) + (!p.HesapZamani.HasValue ? im.jl.I() : im.jl.i() + p.HesapZamani.Value.ToString("dd.MM.yyyy  HH:mm", Kultur()));
        // Blank parts are filtered out before joining. DefaultIfEmpty puts the fallback text in
        // the field when both the project name and the name list are blank.
        alanlar.Skaler["CptKapakAletbilgisiDiger"] = string.Join(im.jl.i(), Enumerable.DefaultIfEmpty(Enumerable.Where(new string[2] { projeAdi, string.Join(im.jl.Br(), sondajAdlari) }, (string s) => !string.IsNullOrWhiteSpace(s)), im.jl.H()));
        List<string> temizListe = new List<string>();
        List<string> eksikListe = new List<string>();
        List<string> uyariListe = new List<string>();
        for (int sira = 0; sira < paketListesi.Count; sira++)
        {
            // Suffixes are 1-based (sira + 1). Every per-drilling key written here gets
            // CptSablonCogalt.Ek of that number, and the shared eksikler list receives the
            // suffixed missing keys.
            var (temizler, eksikMetinleri, sondajUyarilari) = SondajAlanlari(alanlar, p, paketListesi[sira], CptSablonCogalt.Ek(sira + 1), cokSondajli, eksikler);
            temizListe.AddRange(temizler);
            // In multi-drilling mode each missing-section text is prefixed with its drilling name.
            // AddRange enumerates the Select at once, so the captured loop variable sira is read
            // before it changes. Making this lazy would tag every line with the wrong name.
            eksikListe.AddRange(cokSondajli ? Enumerable.Select(eksikMetinleri, delegate (string satir)
            {
                return paketListesi[sira].SondajAdi + im.jl.IO() + satir;
            }) : eksikMetinleri);
            // Warnings get the same drilling-name prefix as missing texts, evaluated eagerly for
            // the same reason.
            uyariListe.AddRange(cokSondajli ? Enumerable.Select(sondajUyarilari, delegate (string satir)
            {
                return paketListesi[sira].SondajAdi + im.jl.IO() + satir;
            }) : sondajUyarilari);
        }
        // Duplicate warnings across drillings are collapsed. With no warnings at all, the row
        // still gets one placeholder line instead of staying empty.
        alanlar.Satirlar["CptFaydaliBilgi"] = uyariListe.Count != 0 ? Enumerable.ToList(Enumerable.Distinct(uyariListe)) : new List<string>() {
            Dil("Faydalı bilgi: –")
        };
        alanlar.Skaler["CptYorumtxt"] = Dil("Arka kapak: bu satırlar Sonuçlar sekmesindeki kabul/oturma/sıvılaşma özetidir");
        // Clean-section notes are deduplicated, so four drillings with complete liquefaction data
        // add that note once.
        var tekilTemizler = Enumerable.ToList(Enumerable.Distinct(temizListe));
        alanlar.Skaler["CptAletTakViewgar"] = tekilTemizler.Count == 0 ? Dil("Uyarı ve eksik veri: –") : string.Join(im.jl.i(), tekilTemizler);
        // Both keys receive the same string. Templates using either name show identical text.
        alanlar.Skaler["CptAletTakviYorum"] = alanlar.Skaler["CptAletTakViewgar"];
        // The table comment reuses two scalars already written above, so it must stay after the
        // CptSondaj and CptAletTakViewgar assignments.
        alanlar.Skaler["CptTabloYorum"] = (cokSondajli ? OrtakDil.K("{0} sondajlı toplu çalıştırma: batch veri kaynağı (yen_eze_cpt_batch_ozet.py) → {1} → {2}", new object[3]{
            paketListesi.Count.ToString(Kultur()),
            alanlar.Skaler["CptSondaj"],
            alanlar.Skaler["CptAletTakViewgar"] }) : OrtakDil.K("Alet & Takviye bakış: {0} → {1}", new object[2]{
            alanlar.Skaler["CptSondaj"],
            alanlar.Skaler["CptAletTakViewgar"] }));
        // Stays at the empty-side value when no drilling reported a missing section. Otherwise
        // every missing text, already name-prefixed in multi mode, is joined into one format
        // argument.
        alanlar.Skaler["CptDepremHukum"] = eksikListe.Count == 0 ? im.jl.I() : OrtakDil.K(im.jl.BZ(), new object[] { string.Join(im.jl.Br(), eksikListe) });
        // Called only after all per-drilling fields exist. It receives the package count, which
        // matches the number of suffixes used.
        alanlar.Tamamla(paketListesi.Count);
        return (alanlar, eksikler);
    }

    /// <summary>
    /// Writes every field of one drilling under suffix ek. It returns three lists: notes for
    /// sections that had data, descriptions of missing sections other than the readings block, and
    /// all warnings from the package and its results. Sections are checked in order: readings,
    /// interpretation, liquefaction, foundations, acceptance. Some later lines read values an
    /// earlier section wrote for the same suffix.
    /// </summary>
    private static (List<string>, List<string>, List<string>) SondajAlanlari(CptRaporAlanlari alanlar, CptProjeModeli proje, CptHesapPaketi paket, string ek, bool cokSondajli, List<string> eksikler)
    {
        // One writer per drilling. Eksikler is fresh for this drilling and holds unsuffixed keys.
        // EksikAnahtarlar is the caller's shared list, which collects suffixed keys across all
        // drillings.
        AlanYazici yazici = new AlanYazici
        {
            Paket = paket,
            Alanlar = alanlar,
            Ek = ek,
            EksikAnahtarlar = eksikler,
            Eksikler = new List<string>()
        };
        // Same lookup chain as in Hazirla, but matched against this package's own name through
        // SondajMi.
        CptSondaj bulunan = Enumerable.FirstOrDefault(proje.Sondajlar, new Func<CptSondaj, bool>(yazici.SondajMi)) ?? paket.Orneklenmis ?? Enumerable.FirstOrDefault(proje.Sondajlar);
        if (bulunan == null)
            bulunan = new CptSondaj();
        CptSondaj sondaj = bulunan;
        // The package's drilling name takes precedence over the found drilling's name, so a
        // fallback drilling still appears under the package's label.
        string ad = Metin(paket.SondajAdi.Length > 0 ? paket.SondajAdi : sondaj.Ad);
        yazici.Yaz("CptSondaj", ad);
        yazici.Yaz("CptBasSondajAdi", cokSondajli ? im.jl.ba() + ad : string.Empty);
        // A drilling without a date gets the fallback text instead of an empty cell.
        yazici.Yaz("CptSondajTarih", sondaj.Tarih?.ToString("dd.MM.yyyy", Kultur()) ?? im.jl.H());
        yazici.Yaz("CptOperator", Metin(sondaj.Operator));
        yazici.Yaz("KONI_TIP", Metin(sondaj.KoniTipi));
        yazici.Yaz("KONI_ALAN", Sayi(sondaj.KoniAlanOrani, im.jl.bD()));
        // Easting, northing, ground level and free-text location are each added only when present.
        // With none of them, the field holds the fallback text.
        List<string> konum = new List<string>();
        if (sondaj.Easting.HasValue)
        {
            double dogu = sondaj.Easting.Value;
            konum.Add(im.jl.bd() + Sayi(dogu, im.jl.bD()));
        }
        if (sondaj.Northing.HasValue)
        {
            double kuzey = sondaj.Northing.Value;
            konum.Add(im.jl.bE() + Sayi(kuzey, im.jl.bD()));
        }
        if (sondaj.ZeminKotu.HasValue)
        {
            double kot = sondaj.ZeminKotu.Value;
            konum.Add(Dil("Z=") + im.jl.bF() + Sayi(kot, im.jl.bD()) + im.jl.n());
        }
        if (!string.IsNullOrWhiteSpace(sondaj.Konum))
            konum.Add(sondaj.Konum);
        yazici.Yaz("CptSondajKon", konum.Count == 0 ? im.jl.H() : string.Join(im.jl.i(), konum));
        yazici.Yaz("CptSondajKay", string.IsNullOrWhiteSpace(sondaj.Kaynak) ? Dil("Aletli sondaj") : sondaj.Kaynak);
        // The project-level interpretation setting overrides the drilling's own value. The
        // resulting text is reused later for CptYassderinligi.
        double? yass = proje.Yorum.YassDerinligi ?? sondaj.YassDerinligi;
        string yassMetni = yass.HasValue ? Sayi(yass.Value, im.jl.bD()) + im.jl.n() : Dil("örtü/seviye (yass derinliği)");
        int okumaSayisi = sondaj.OkumaSayisi;
        // With zero readings the whole readings block is skipped and only the CptSondajOza key is
        // marked missing. That key is later excluded from the missing-section descriptions but
        // still reaches the shared key list.
        if (okumaSayisi == 0)
        {
            yazici.Eksik("CptSondajOza");
        }
        else
        {
            // Counts readings lacking a qc value. Zero selects one note text; any other count is
            // formatted into the other.
            int qcsizSayisi = Enumerable.Count(sondaj.Okumalar, (CptOkuma okuma) => !okuma.QcVar);
            // qc is always listed as measured. fs, u2 and u are added only if at least one reading
            // carries them.
            List<string> olcumler = new List<string>
            {
                im.jl.bI()
            };
            if (Enumerable.Any(sondaj.Okumalar, (CptOkuma okuma) => okuma.FsVar))
                olcumler.Add(im.jl.bi());
            if (Enumerable.Any(sondaj.Okumalar, (CptOkuma okuma) => okuma.U2Var))
                olcumler.Add(im.jl.bJ());
            if (Enumerable.Any(sondaj.Okumalar, (CptOkuma okuma) => okuma.UVar))
                olcumler.Add(Dil("u (örnekleme–tabaka tasarımı: DMT/SPT)"));
            yazici.Yaz("CptQcOza", okumaSayisi.ToString(Kultur()));
            yazici.Yaz("CptZAr", Sayi(sondaj.HamAralik(), im.jl.J()) + im.jl.n());
            yazici.Yaz("CptZSon", Sayi(sondaj.SonDerinlik, im.jl.bD()) + im.jl.n());
            yazici.Yaz("CptZAd", Sayi(sondaj.OnDelgi, im.jl.bD()) + im.jl.n());
            yazici.Yaz("CptGarnerex", yassMetni);
            yazici.Yaz("CptVar", string.Join(im.jl.Br(), olcumler));
            CptSondaj orneklenmis = paket.Orneklenmis;
            // Resampling details are written only when the package has a resampled drilling. The
            // count shown is the resampled readings, not the raw ones.
            yazici.Yaz("CptOrn", orneklenmis != null ? OrtakDil.K(im.jl.bO(), new object[3]{
                Sayi(proje.Ornekleme.Aralik, im.jl.J()),
                YontemAdi(proje.Ornekleme.Yontem),
                orneklenmis.OkumaSayisi.ToString(Kultur()) }) : Dil("örneklenmiş ölçek oluşturulmadı"));
            yazici.Yaz("CptAta", qcsizSayisi == 0 ? Dil(im.jl.bp()) : OrtakDil.K(im.jl.bP(), new object[] { qcsizSayisi.ToString(Kultur()) }));
            yazici.Yaz("CptKonAck", OrtakDil.K(im.jl.bq(), new object[] { sondaj.Ad, Sayi(sondaj.SonDerinlik, im.jl.bD()), okumaSayisi.ToString(Kultur()) }));
        }
        YorumSonucu yorum = paket.Yorum;
        string sbtOzeti = im.jl.H();
        // A missing or empty interpretation result marks CptTrafikIsik missing. This later
        // suppresses its clean note and adds its description.
        if (yorum == null || yorum.Satirlar.Count == 0)
        {
            yazici.Eksik("CptTrafikIsik");
        }
        else
        {
            // Table rows use the thinned list. Each TL row list has the same length and order, so
            // rows line up by index.
            List<YorumSatiri> yorumSatirlari = Seyrelt<YorumSatiri>(yorum.Satirlar);
            yazici.Yaz("CptTLSira", Enumerable.ToList(Enumerable.Select(yorumSatirlari, (YorumSatiri satir) => Sayi(satir.Z, im.jl.bD()))));
            yazici.Yaz("CptTLQc", Enumerable.ToList(Enumerable.Select(yorumSatirlari, (YorumSatiri satir) => Sayi(satir.QcMPa, im.jl.bD()))));
            yazici.Yaz("CptTLFs", Enumerable.ToList(Enumerable.Select(yorumSatirlari, (YorumSatiri satir) => Sayi(satir.FsKPa, im.jl.aA()))));
            yazici.Yaz("CptTLRf", Enumerable.ToList(Enumerable.Select(yorumSatirlari, (YorumSatiri satir) => Sayi(satir.RfYuzde, im.jl.bD()))));
            yazici.Yaz("CptTLEff", Enumerable.ToList(Enumerable.Select(yorumSatirlari, (YorumSatiri satir) => Sayi(satir.Sv0EfKPa, im.jl.aA()))));
            yazici.Yaz("CptTLIc", Enumerable.ToList(Enumerable.Select(yorumSatirlari, (YorumSatiri satir) => Sayi(satir.Ic, im.jl.bD()))));
            // Rows with zone 0 or below get the fallback text instead of a zone number and name.
            yazici.Yaz("CptTLSbt", Enumerable.ToList(Enumerable.Select(yorumSatirlari, (YorumSatiri satir) => satir.SbtBolgesi <= 0 ? im.jl.H() : satir.SbtBolgesi.ToString(Kultur()) + im.jl.i() + Dil(satir.SbtAdi))));
            Dictionary<int, double> sbtKalinliklari = new Dictionary<int, double>();
            // Thickness totals use the full, unthinned rows so that thinning does not change the
            // percentages.
            List<double> derinlikler = Enumerable.ToList(Enumerable.Select(yorum.Satirlar, (YorumSatiri satir) => satir.Z));
            for (int i = 0; i < derinlikler.Count; i++)
            {
                // Each row's thickness is half the distance between its neighbours, or the
                // one-sided gap at the ends, and 0 when there is a single row. Example: depths 1,
                // 2, 4 give 1, (4−1)/2 = 1.5 and 4−2 = 2, for 4.5 m in total.
                double kalinlik = derinlikler.Count == 1 ? 0.0 : (i == 0 ? derinlikler[1] - derinlikler[0] : ((i != derinlikler.Count - 1) ? ((derinlikler[i + 1] - derinlikler[i - 1]) / 2.0) : (derinlikler[i] - derinlikler[i - 1])));
                int bolge = yorum.Satirlar[i].SbtBolgesi;
                // Thickness is accumulated per zone number, including zone 0 and below, so the
                // percentages below use the total over all rows.
                sbtKalinliklari[bolge] = (sbtKalinliklari.TryGetValue(bolge, out double onceki) ? onceki : 0.0) + kalinlik;
            }
            double toplam = Enumerable.Sum(sbtKalinliklari.Values);
            // Zones are listed in ascending number. The three SBT row lists share this order and
            // stay aligned.
            List<KeyValuePair<int, double>> sbtSirali = Enumerable.ToList(Enumerable.OrderBy(sbtKalinliklari, (KeyValuePair<int, double> kv) => kv.Key));
            yazici.Yaz("CptSBTSira", Enumerable.ToList(Enumerable.Select(sbtSirali, (KeyValuePair<int, double> kv) => kv.Key <= 0 ? Dil("(veri yok)") : kv.Key.ToString(Kultur()) + im.jl.i() + Dil(CptYorum.SbtAdi(kv.Key)))));
            yazici.Yaz("CptSBTMetre", Enumerable.ToList(Enumerable.Select(sbtSirali, (KeyValuePair<int, double> kv) => Sayi(kv.Value, im.jl.bD()))));
            yazici.Yaz("CptSBTDagilim", Enumerable.ToList(Enumerable.Select(sbtSirali, delegate (KeyValuePair<int, double> kv)
            {
                // When the total thickness is 0 (for example, a single row), percentages are
                // replaced by the fallback text instead of dividing by zero.
                return toplam > 0.0 ? Sayi(100.0 * kv.Value / toplam, im.jl.aA()) : im.jl.H();
            })));
            // The dominant zone is the thickest zone with a positive number. With no positive
            // zone, FirstOrDefault yields a pair with key 0. The check below then leaves the
            // summary at its fallback text.
            KeyValuePair<int, double> baskin = Enumerable.FirstOrDefault(Enumerable.OrderByDescending(Enumerable.Where(sbtSirali, (KeyValuePair<int, double> kv) => kv.Key > 0), (KeyValuePair<int, double> kv) => kv.Value));
            if (baskin.Key > 0)
                sbtOzeti = Dil(CptYorum.SbtAdi(baskin.Key)) + im.jl.bw() + Sayi(toplam > 0.0 ? (100.0 * baskin.Value / toplam) : 0.0, im.jl.bX()) + im.jl.bx();
            // The summary names the Ic method and the unit-weight source from the project's
            // interpretation settings, not from the result itself.
            yazici.Yaz("CptTLOzet", OrtakDil.K(im.jl.by(), new object[] { proje.Yorum.IcYontemi == IcYontemi.Robertson2009 ? "profil bant tabanlı (Robertson 2009)" : "Lunne 1997 kuvars kumu eğrisi", proje.Yorum.GammaKaynagi == BirimAgirlikKaynagi.Tabakalar ? Dil("tabaka γ") : Dil("sabit 18 kN/m³") }));
        }
        SivilasmaSonucu sivilasma = paket.Sivilasma;
        // A missing or empty liquefaction result marks the key from im.jl.CB() missing, and no SI
        // fields are written for this drilling.
        if (sivilasma == null || sivilasma.Satirlar.Count == 0)
        {
            yazici.Eksik(im.jl.CB());
        }
        else
        {
            SivilasmaAyari sivAyar = proje.Sivilasma;
            // This method name is written first because SIOzet below reads it back from alanlar
            // using the same suffix.
            yazici.Yaz(im.jl.Cb(), sivilasma.Yontem == SivilasmaYontemi.BoulangerIdriss2014 ? "Boulanger & Idriss (2014)" : "Cetin & Idriss (2004)");
            yazici.Yaz("SIPGA", Sayi(sivAyar.PgaG, im.jl.bD()) + " · kurallı %15");
            yazici.Yaz("SIMw", Sayi(sivAyar.Mw, im.jl.aA()));
            yazici.Yaz("SIMsf", Sayi(sivilasma.Msf, im.jl.CF()));
            yazici.Yaz("SIGerekliFs", Sayi(sivAyar.GerekliFs, im.jl.bD()));
            yazici.Yaz("SIIcEsigi", Sayi(sivAyar.IcEsigi, im.jl.bD()));
            yazici.Yaz("SIFsMin", Sayi(sivilasma.FsMin, im.jl.bD()) + im.jl.bw() + Sayi(sivilasma.FsMinDerinlik, im.jl.bD()) + " m");
            yazici.Yaz("SISivAlt", Sayi(sivilasma.SivilasanKalinlik, im.jl.bD()) + im.jl.n());
            yazici.Yaz("SIGerAlt", Sayi(sivilasma.GerekliAltiKalinlik, im.jl.bD()) + im.jl.n());
            yazici.Yaz("SIOturma", Sayi(sivilasma.ToplamOturmaMm, im.jl.aA()) + " mm (2012 eşdeğer)");
            yazici.Yaz("SILPI", Sayi(sivilasma.Lpi, im.jl.bD()));
            yazici.Yaz("SILPIRisk", Metin(Dil(sivilasma.LpiRiski)));
            // Liquefaction table rows are thinned independently of the interpretation rows. The
            // two tables can therefore show different depths.
            List<SivilasmaSatiri> sivSatirlari = Seyrelt<SivilasmaSatiri>(sivilasma.Satirlar);
            yazici.Yaz("SISIra", Enumerable.ToList(Enumerable.Select(sivSatirlari, (SivilasmaSatiri satir) => Sayi(satir.Z, im.jl.bD()))));
            yazici.Yaz("SIIc", Enumerable.ToList(Enumerable.Select(sivSatirlari, (SivilasmaSatiri satir) => Sayi(satir.Ic, im.jl.bD()))));
            yazici.Yaz("SIQc1", Enumerable.ToList(Enumerable.Select(sivSatirlari, (SivilasmaSatiri satir) => Sayi(satir.Qc1Ncs, im.jl.aA()))));
            yazici.Yaz("SICsr", Enumerable.ToList(Enumerable.Select(sivSatirlari, (SivilasmaSatiri satir) => Sayi(satir.Csr, im.jl.CF()))));
            yazici.Yaz("SICrr", Enumerable.ToList(Enumerable.Select(sivSatirlari, (SivilasmaSatiri satir) => Sayi(satir.Crr, im.jl.CF()))));
            yazici.Yaz("SIFs", Enumerable.ToList(Enumerable.Select(sivSatirlari, (SivilasmaSatiri satir) => Sayi(satir.Fs, im.jl.bD()))));
            yazici.Yaz("SIEv", Enumerable.ToList(Enumerable.Select(sivSatirlari, (SivilasmaSatiri satir) => Sayi(satir.EvYuzde, im.jl.bD()))));
            yazici.Yaz("SIOt", Enumerable.ToList(Enumerable.Select(sivSatirlari, (SivilasmaSatiri satir) => Sayi(satir.OturmaMm, im.jl.bD()))));
            yazici.Yaz("SIOzet", OrtakDil.K(im.jl.CP(), new object[] { alanlar.Skaler[im.jl.Cb() + ek], Sayi(sivAyar.PgaG, im.jl.bD()), Sayi(sivAyar.Mw, im.jl.aA()), Sayi(sivAyar.IcEsigi, im.jl.bD()) }));
        }
        // An empty foundation list marks the key from im.jl.Cp() missing. Every Tem row list
        // otherwise has one entry per foundation, in package order.
        if (paket.Temeller.Count == 0)
        {
            yazici.Eksik(im.jl.Cp());
        }
        else
        {
            TemelAyari temelAyar = proje.Temel;
            // Computed once and used in both the principle text and the TemTB text.
            string aralikMetni = CptTemel.QcOrtalamaAraligiMetni(temelAyar);
            yazici.Yaz("TemIlke", OrtakDil.K(im.jl.Cq(), new object[] { Sayi(temelAyar.KPhi, im.jl.bD()), Sayi(temelAyar.TasimaGs, im.jl.aA()), Sayi(temelAyar.Alpha, im.jl.aA()), Sayi(temelAyar.SureYil, im.jl.bX()), Sayi(temelAyar.GammaKNm3, im.jl.aA()), Sayi(temelAyar.GammaSatKNm3, im.jl.aA()), Sayi(temelAyar.GammaSuKNm3, im.jl.bD()), Sayi(temelAyar.YassDerinligi, im.jl.bD()), Sayi(temelAyar.AlphaMTavan, im.jl.bX()), Sayi(temelAyar.OrtalamaPenceresi, im.jl.bD()), aralikMetni }));
            yazici.Yaz("TemTB", OrtakDil.K(im.jl.Cr(), new object[] { aralikMetni, Sayi(temelAyar.KPhi, im.jl.bD()), Sayi(temelAyar.TasimaGs, im.jl.aA()) }));
            yazici.Yaz("TemSirc", Enumerable.ToList(Enumerable.Select(paket.Temeller, t => Metin(t.Item1.Ad))));
            yazici.Yaz("TemQB", Enumerable.ToList(Enumerable.Select(paket.Temeller, t => Sayi(t.Item1.QBrutKPa, im.jl.bX()))));
            yazici.Yaz("TemQc13", Enumerable.ToList(Enumerable.Select(paket.Temeller, t => Sayi(t.Item2.QcOrtalamaUst, im.jl.bD()) + im.jl.ie() + Sayi(t.Item2.QcOrtalamaAlt, im.jl.bD()))));
            yazici.Yaz("TemQcMakro", Enumerable.ToList(Enumerable.Select(paket.Temeller, t => Sayi(t.Item2.QcOrtalamaMPa, im.jl.bD()))));
            yazici.Yaz("TemQult", Enumerable.ToList(Enumerable.Select(paket.Temeller, t => Sayi(t.Item2.QultKPa, im.jl.bX()))));
            yazici.Yaz("TemQizin", Enumerable.ToList(Enumerable.Select(paket.Temeller, t => Sayi(t.Item2.QizinKPa, im.jl.bX()))));
            yazici.Yaz("TemTasimaHuk", Enumerable.ToList(Enumerable.Select(paket.Temeller, t => Dil(string.IsNullOrEmpty(t.Item2.TasimaHukmu) ? im.jl.DB() : t.Item2.TasimaHukmu))));
            yazici.Yaz("TemBoyut", Enumerable.ToList(Enumerable.Select(paket.Temeller, t => Metin(t.Item1.Ad))));
            yazici.Yaz("TemBxL", Enumerable.ToList(Enumerable.Select(paket.Temeller, t => Sayi(t.Item1.B, im.jl.bD()) + im.jl.iF() + Sayi(t.Item1.L, im.jl.bD()))));
            yazici.Yaz("TemDf", Enumerable.ToList(Enumerable.Select(paket.Temeller, t => Sayi(t.Item1.Df, im.jl.bD()))));
            yazici.Yaz("TemQBrutServis", Enumerable.ToList(Enumerable.Select(paket.Temeller, t => Sayi(t.Item1.QBrutKPa, im.jl.bX()) + (t.Item1.QServisKPa.HasValue ? im.jl.@if() + Sayi(t.Item1.QServisKPa.Value, im.jl.bX()) : im.jl.I()))));
            yazici.Yaz("TemMaxIzinsiz", Enumerable.ToList(Enumerable.Select(paket.Temeller, t => Sayi(t.Item1.IzinVerilenOturmaMm, im.jl.bX()))));
            yazici.Yaz("TemQnet", Enumerable.ToList(Enumerable.Select(paket.Temeller, t => Sayi(t.Item2.QNetKPa, im.jl.aA()))));
            yazici.Yaz("TemQcmethod", Enumerable.ToList(Enumerable.Select(paket.Temeller, t => Sayi(t.Item2.QcTasimaMPa, im.jl.bD()))));
            yazici.Yaz("TemQcschm", Enumerable.ToList(Enumerable.Select(paket.Temeller, t => Sayi(t.Item2.QcSchmertmannMPa, im.jl.bD()))));
            yazici.Yaz("TemQcmeyer", Enumerable.ToList(Enumerable.Select(paket.Temeller, t => Sayi(t.Item2.QcMeyerhofMPa, im.jl.bD()))));
            yazici.Yaz("TemQcyon", Enumerable.ToList(Enumerable.Select(paket.Temeller, t => Dil(t.Item2.Yoneten) + im.jl.bw() + Sayi(t.Item2.QcYonetenMPa, im.jl.bD()) + " MPa")));
            yazici.Yaz("TemZetki", Enumerable.ToList(Enumerable.Select(paket.Temeller, t => Sayi(t.Item2.EtkiDerinligi, im.jl.bD()))));
            // Stores the same List instance already written as TemBoyut for this suffix. Both keys
            // point to one object, and a change to one list shows in the other.
            yazici.Yaz(im.jl.cB(), alanlar.Satirlar["TemBoyut" + ek]);
            // Settlement cells show the fallback text for foundations whose settlement was not
            // calculated. The verdict rows below are written regardless.
            yazici.Yaz("TemSet", Enumerable.ToList(Enumerable.Select(paket.Temeller, t => !t.Item3.Hesaplandi ? im.jl.H() : Sayi(t.Item3.SchmertmannMm, im.jl.bD()))));
            yazici.Yaz("TemSete", Enumerable.ToList(Enumerable.Select(paket.Temeller, t => !t.Item3.Hesaplandi ? im.jl.H() : Sayi(t.Item3.ElastikMm, im.jl.bD()))));
            yazici.Yaz("TemQceq", Enumerable.ToList(Enumerable.Select(paket.Temeller, t => !t.Item3.Hesaplandi ? im.jl.H() : Sayi(t.Item3.EsdegerQcMPa, im.jl.bD()))));
            yazici.Yaz("TemKapsam", Enumerable.ToList(Enumerable.Select(paket.Temeller, t => !t.Item3.Hesaplandi ? im.jl.H() : Sayi(100.0 * t.Item3.Kapsama, im.jl.aA()))));
            yazici.Yaz("TemSetHukum", Enumerable.ToList(Enumerable.Select(paket.Temeller, t => Dil(t.Item3.SchmertmannHukmu))));
            yazici.Yaz("TemSeteHukum", Enumerable.ToList(Enumerable.Select(paket.Temeller, t => Dil(t.Item3.ElastikHukmu))));
            // Bearing and settlement warnings of each foundation are prefixed with its name. An
            // empty result selects the fixed no-warnings sentence.
            List<string> temelUyarilari = Enumerable.ToList(Enumerable.SelectMany(paket.Temeller, t => Enumerable.Select(Enumerable.Concat(t.Item2.Uyarilar, t.Item3.Uyarilar), (string u) => t.Item1.Ad + im.jl.IO() + u)));
            yazici.Yaz("TemOzet", temelUyarilari.Count == 0 ? Dil("Sınıra yaklaşan temel yok.") : string.Join(im.jl.i(), temelUyarilari));
            yazici.Yaz("TemYorum", OrtakDil.K(im.jl.cG(), new object[] { paket.Temeller.Count.ToString(Kultur()) }));
        }
        KabulSonucu kabul = paket.Kabul;
        // A missing or empty acceptance result marks the key from im.jl.cg() missing.
        if (kabul == null || kabul.Satirlar.Count == 0)
        {
            yazici.Eksik(im.jl.cg());
        }
        else
        {
            KabulAyari kabulAyar = proje.Kabul;
            yazici.Yaz("KaOzet1", im.jl.ch() + Sayi(kabulAyar.RcYuzde, im.jl.bX()));
            yazici.Yaz("KaOzet2", im.jl.ch() + Sayi(kabul.DrHedefYuzde, im.jl.aA()));
            yazici.Yaz("KaOzet3", Sayi(kabulAyar.C0, im.jl.bX()) + im.jl.i() + Sayi(kabulAyar.C1, im.jl.bD()) + im.jl.i() + Sayi(kabulAyar.C2, im.jl.bD()));
            yazici.Yaz("KaOzet4", Sayi(kabulAyar.IyilestirmeDerinligi, im.jl.bD()) + im.jl.n());
            yazici.Yaz(im.jl.cj(), Sayi(kabulAyar.SigDerinlikSiniri, im.jl.bD()) + im.jl.n());
            string temelGerekli = Dil("—");
            // The required foundation qc text is built only when that value is set. Unset base and
            // influence depths are then shown as 0 through GetValueOrDefault.
            if (kabulAyar.TemelGerekliQcMPa.HasValue)
            {
                temelGerekli = OrtakDil.K(im.jl.cL(), new object[] { Sayi(kabulAyar.TemelGerekliQcMPa.Value, im.jl.bD()), Sayi(kabulAyar.TemelTabanDerinligi.GetValueOrDefault(), im.jl.bD()), Sayi(kabulAyar.TemelEtkiDerinligi.GetValueOrDefault(), im.jl.bD()) });
            }

            yazici.Yaz("KaOzet5", temelGerekli);
            yazici.Yaz("KaOzet6", kabul.KontrolEdilen.ToString(Kultur()));
            yazici.Yaz("KaOzet7", kabul.Saglayan.ToString(Kultur()));
            yazici.Yaz("KaOzet8", kabul.Saglamayan.ToString(Kultur()));
            yazici.Yaz("KaOzet9", kabul.SigSayilmayan.ToString(Kultur()));
            yazici.Yaz("KaOzet10", kabul.IyilestirmeAlti.ToString(Kultur()));
            yazici.Yaz("KaOzet11", kabul.VeriYok.ToString(Kultur()));
            yazici.Yaz("KaOzet12", Sayi(kabul.SaglamayanKalinlik, im.jl.bD()) + im.jl.n());
            string enKucukPay = im.jl.H();
            if (kabul.EnKucukPayMPa.HasValue)
            {
                enKucukPay = Sayi(kabul.EnKucukPayMPa.Value, im.jl.bD()) + " MPa · z = " + Sayi(kabul.EnKucukPayDerinligi, im.jl.bD()) + " m";
            }

            yazici.Yaz("KaOzet13", enKucukPay);
            yazici.Yaz("KaOzet14", Dil(kabul.Hukum));
            // The three interval lists are written first from SaglamayanAraliklar. When there are
            // no intervals, the block below overwrites them with one-row lists, so that block must
            // stay after these writes.
            yazici.Yaz("KaOzet15", Enumerable.ToList(Enumerable.Select(kabul.SaglamayanAraliklar, ((double, double) x) => Sayi(x.Item1, im.jl.bD()))));
            yazici.Yaz("KaOzet16", Enumerable.ToList(Enumerable.Select(kabul.SaglamayanAraliklar, ((double, double) x) => Sayi(x.Item2, im.jl.bD()))));
            // Interval thickness is end minus start. For example, (2.0, 3.5) gives 1.50.
            yazici.Yaz("KaOzet17", Enumerable.ToList(Enumerable.Select(kabul.SaglamayanAraliklar, ((double, double) x) => Sayi(x.Item2 - x.Item1, im.jl.bD()))));
            if (kabul.SaglamayanAraliklar.Count == 0)
            {
                yazici.Yaz("KaOzet15", new List<string>() {
                    Dil(im.jl.bp())
                });
                yazici.Yaz("KaOzet16", new List<string>() {
                    im.jl.H()
                });
                yazici.Yaz("KaOzet17", new List<string>() {
                    im.jl.H()
                });
            }
            // Acceptance rows are thinned separately, and all Ka row lists share this thinned
            // order.
            List<KabulSatiri> kabulSatirlari = Seyrelt<KabulSatiri>(kabul.Satirlar);
            yazici.Yaz("KaSira", Enumerable.ToList(Enumerable.Select(kabulSatirlari, (KabulSatiri satir) => Sayi(satir.Z, im.jl.bD()))));
            yazici.Yaz("KaQc", Enumerable.ToList(Enumerable.Select(kabulSatirlari, (KabulSatiri satir) => Sayi(satir.QcMPa, im.jl.bD()))));
            yazici.Yaz("KaBaldi", Enumerable.ToList(Enumerable.Select(kabulSatirlari, (KabulSatiri satir) => Sayi(satir.BaldiQcMPa, im.jl.bD()))));
            yazici.Yaz("KaHedef", Enumerable.ToList(Enumerable.Select(kabulSatirlari, (KabulSatiri satir) => Sayi(satir.HedefQcMPa, im.jl.bD()))));
            yazici.Yaz("KaPay", Enumerable.ToList(Enumerable.Select(kabulSatirlari, (KabulSatiri satir) => Sayi(satir.PayMPa, im.jl.bD()))));
            yazici.Yaz("KaDr", Enumerable.ToList(Enumerable.Select(kabulSatirlari, (KabulSatiri satir) => Sayi(satir.DrYuzde, im.jl.aA()))));
            yazici.Yaz("KaDurum", Enumerable.ToList(Enumerable.Select(kabulSatirlari, (KabulSatiri satir) => Dil(satir.Durum))));
            yazici.Yaz("KaZpaydomLabel", OrtakDil.K(im.jl.cW(), new object[] { Sayi(kabulAyar.RcYuzde, im.jl.bX()), Sayi(kabulAyar.RcA, im.jl.bX()), Sayi(kabulAyar.RcB, im.jl.bD()), Sayi(kabul.DrHedefYuzde, im.jl.aA()) }));
        }
        // Warnings are collected from every result that exists, whatever its row count. Foundation
        // warnings get the same name prefix as in TemOzet.
        List<string> uyarilar = new List<string>();
        uyarilar.AddRange(paket.Uyarilar);
        if (yorum != null)
            uyarilar.AddRange(yorum.Uyarilar);
        if (sivilasma != null)
            uyarilar.AddRange(sivilasma.Uyarilar);
        foreach (var temel in paket.Temeller)
        {
            uyarilar.AddRange(Enumerable.Select(Enumerable.Concat(temel.Item2.Uyarilar, temel.Item3.Uyarilar), (string u) => temel.Item1.Ad + im.jl.IO() + u));
        }
        if (kabul != null)
            uyarilar.AddRange(kabul.Uyarilar);
        // A clean note is added for each of the four sections not marked missing; the readings
        // section has no note here.
        List<string> temizler = new List<string>();
        if (!yazici.Eksikler.Contains("CptTrafikIsik"))
            temizler.Add(Dil(im.jl.cw()));
        if (!yazici.Eksikler.Contains(im.jl.CB()))
            temizler.Add(Dil(im.jl.cX()));
        if (!yazici.Eksikler.Contains(im.jl.Cp()))
            temizler.Add(Dil(im.jl.cx()));
        if (!yazici.Eksikler.Contains(im.jl.cg()))
            temizler.Add(Dil(im.jl.cY()));
        // CptSondajOza is left out here, so a drilling without readings adds no description line.
        // Every other missing key is turned into a description by EksikAciklamasi.
        List<string> eksikMetinleri = Enumerable.ToList(Enumerable.Select(Enumerable.Where(yazici.Eksikler, (string anahtar) => anahtar != "CptSondajOza"), new Func<string, string>(EksikAciklamasi)));
        // These summary fields are written whether or not the readings block ran, so the template
        // always has them.
        yazici.Yaz("CptNet", Sayi(sondaj.SonDerinlik, im.jl.bD()) + im.jl.n());
        yazici.Yaz("CptKabulSatir", okumaSayisi.ToString(Kultur()));
        yazici.Yaz("CptYassderinligi", yassMetni);
        yazici.Yaz("CptSondajsiraTrafik", sbtOzeti);
        // Re-checks the liquefaction rows, so the three liquefaction summary fields fall back to
        // fixed text when no rows exist.
        bool sivilasmaVar = sivilasma != null && sivilasma.Satirlar != null && sivilasma.Satirlar.Count > 0;
        yazici.Yaz("CptTabloYorum1", sivilasmaVar ? Sayi(sivilasma.FsMin, im.jl.bD()) + im.jl.bw() + Sayi(sivilasma.FsMinDerinlik, im.jl.bD()) + " m" : Dil(im.jl.DB()));
        yazici.Yaz(im.jl.Db(), sivilasmaVar ? Sayi(sivilasma.ToplamOturmaMm, im.jl.aA()) + " mm (2012 eşdeğer)" : Dil(im.jl.DB()));
        yazici.Yaz(im.jl.DC(), sivilasmaVar ? Sayi(sivilasma.Lpi, im.jl.bD()) + im.jl.bw() + Dil(sivilasma.LpiRiski) + im.jl.K() : Dil(im.jl.DB()));
        // For each foundation the allowable pressure is shown with its verdict when it has a
        // value. Otherwise only the verdict is shown.
        yazici.Yaz("CptTabloYorum2", paket.Temeller.Count == 0 ? Dil(im.jl.DB()) : string.Join(im.jl.i(), Enumerable.Select(paket.Temeller, t => t.Item1.Ad + im.jl.IO() + (t.Item2.QizinKPa.HasValue ? im.jl.ig() + Sayi(t.Item2.QizinKPa.Value, im.jl.bX()) + im.jl.iH() + Dil(t.Item2.TasimaHukmu) + im.jl.K() : Dil(Metin(t.Item2.TasimaHukmu))))));
        // Settlement values appear only for calculated foundations; the others show only the
        // Schmertmann verdict.
        yazici.Yaz("CptTabloYorum3", paket.Temeller.Count == 0 ? Dil(im.jl.DB()) : string.Join(im.jl.i(), Enumerable.Select(paket.Temeller, t => t.Item1.Ad + im.jl.IO() + (t.Item3.Hesaplandi ? Sayi(t.Item3.SchmertmannMm, im.jl.bD()) + im.jl.@if() + Sayi(t.Item3.ElastikMm, im.jl.bD()) + im.jl.ih() + Dil(t.Item3.SchmertmannHukmu) + im.jl.K() : Dil(t.Item3.SchmertmannHukmu)))));
        // Stays at the fixed text unless an acceptance result with rows exists. Then it shows the
        // verdict and the count passing out of the count checked.
        string kabulOzeti = Dil(im.jl.DB());
        if (kabul != null)
        {
            List<KabulSatiri> satirlar = kabul.Satirlar;
            if (satirlar != null && satirlar.Count > 0)
                kabulOzeti = Dil(kabul.Hukum) + im.jl.bw() + kabul.Saglayan.ToString(Kultur()) + im.jl.DE() + kabul.KontrolEdilen.ToString(Kultur()) + im.jl.K();
        }
        yazici.Yaz("CptTabloYorum4", kabulOzeti);
        return (temizler, eksikMetinleri, uyarilar);
    }

    /// <summary>
    /// Maps the four section keys to their description texts. Any other key, such as a suffixed
    /// one, is returned unchanged.
    /// </summary>
    private static string EksikAciklamasi(string anahtar)
    {
        return anahtar == "CptTrafikIsik" ? Dil(im.jl.De()) : (anahtar == im.jl.CB() ? Dil(im.jl.DF()) : (anahtar == im.jl.Cp() ? Dil(im.jl.cx()) : ((anahtar == im.jl.cg()) ? Dil(im.jl.cY()) : anahtar)));
    }

    /// <summary>
    /// The default arm covers every method other than the two named ones.
    /// </summary>
    private static string YontemAdi(YenidenOrneklemeYontemi yontem)
    {
        return yontem switch
        {
            YenidenOrneklemeYontemi.AralikOrtalamasi => Dil("örnekleme aralığı üzerinde ortalama"),
            YenidenOrneklemeYontemi.AralikEnKucuk => Dil("örnekleme aralığındaki en küçük değer (formasyon üst sınırı)"),
            _ => Dil("derinlikte uygulama (soldan)"),
        };
    }

    /// <summary>
    /// Holds the shared state for one drilling's writes. It appends Ek to every key, so callers
    /// pass bare key names.
    /// </summary>
    private sealed class AlanYazici
    {
        public CptHesapPaketi Paket;
        public CptRaporAlanlari Alanlar;
        public string Ek;
        /// <summary>
        /// Unsuffixed keys for this drilling only. They are checked with Contains to pick clean
        /// notes and build descriptions.
        /// </summary>
        public List<string> Eksikler;
        /// <summary>
        /// The caller's list, shared across all drillings. It receives suffixed keys and is
        /// returned by Hazirla.
        /// </summary>
        public List<string> EksikAnahtarlar;

        public bool SondajMi(CptSondaj sondaj)
        {
            // Exact, case-sensitive name comparison against the package's drilling name.
            return sondaj.Ad == Paket.SondajAdi;
        }

        public void Yaz(string anahtar, string deger)
        {
            // Overwrites any earlier value for the same suffixed key. The acceptance interval rows
            // rely on this.
            Alanlar.Skaler[anahtar + Ek] = deger;
        }

        public void Yaz(string anahtar, List<string> satirlar)
        {
            Alanlar.Satirlar[anahtar + Ek] = satirlar;
        }

        /// <summary>
        /// Records the key in both lists: bare for this drilling's own checks, suffixed for the
        /// report-wide list.
        /// </summary>
        public void Eksik(string anahtar)
        {
            Eksikler.Add(anahtar);
            EksikAnahtarlar.Add(anahtar + Ek);
        }
    }
}
