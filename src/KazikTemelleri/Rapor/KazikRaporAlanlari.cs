/*
 * Builds the field set that a report template engine reads. Kur takes the project model and
 * whichever analysis results were supplied. It writes each one as formatted text under a template
 * key in Skaler, and writes table columns as lists in Satirlar. Each result block is written only
 * when its object is non-null and marked as computed, so analyses that did not run leave their
 * keys absent. Tamamla fills only the keys still missing when it runs, so it belongs after Kur.
 * SebepAciklamasi explains why such a key is empty. SonucTahkik and the YukKapasiteUyarisi pair
 * compose the closing verdict paragraph.
 */
using System.Globalization;
using QuadeLin.Ortak;
using KazikTemelleri.Domain;
using KazikTemelleri.Hesap;
using KazikTemelleri.Proje;
using GerilmeDurumu = ZeminIyilestirme.Domain.GerilmeDurumu;

namespace KazikTemelleri.Rapor;

/// <summary>
/// Rapor motorunu besleyen alan sözlüğü. Hesap sonuçları ve proje künyesi
/// burada {{anahtar}} değerlerine ve tablo satırlarına indirgenir.
/// </summary>
public sealed class KazikRaporAlanlari
{
    /// <summary>
    /// Invariant culture keeps the decimal separator a dot whatever the machine locale is, so
    /// report numbers look the same on every system.
    /// </summary>
    private static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

    /// <summary>Bir dizi anahtarına bu değer yazıldığında şablon satırı silinir.</summary>
    public const string SatirYok = "\u2063SATIR-YOK\u2063";

    /// <summary>
    /// The default "0.##" keeps at most two decimals and drops trailing zeros. For example, 3.14159
    /// gives "3.14", 12.5 gives "12.5" and 7.0 gives "7".
    /// </summary>
    private static string Sayi(double deger, string bicim = "0.##")
        => deger.ToString(bicim, Inv);

    /// <summary>
    /// Scalar template values keyed by token. Every write goes through Yaz, so a later write to the
    /// same key replaces the earlier one.
    /// </summary>
    public Dictionary<string, string> Skaler { get; } = new();

    /// <summary>Tamamla sırasında varsayılan değerle doldurulan şablon anahtarları.</summary>
    public List<string> Yedekler { get; } = new();
    /// <summary>
    /// Each list is one table column. Columns of the same table are built from one ordered
    /// sequence, so entries at the same index form one row.
    /// </summary>
    public Dictionary<string, List<string>> Satirlar { get; } = new();
    public List<string> Notlar { get; } = new();

    /// <summary>
    /// Placeholder used by Tamamla. The "qn" key gets a sentence saying negative skin friction was
    /// not computed, and every other key gets an em dash.
    /// </summary>
    private static string YedekDeger(string anahtar)
        => anahtar == "qn"
            ? "Negatif sürtünme hesaplanmadı"
            : "—";

    /// <summary>Boş kalan bir alanın neden boş olduğunu açıklar.</summary>
    public static string SebepAciklamasi(string ad) => Aciklama(ad);

    /// <summary>
    /// Exact keys are matched first, then prefix families, then a generic reason. For example,
    /// "pcr_tabaka" gives the buckling message and "zarf_n_maks" gives the load-envelope message.
    /// </summary>
    private static string Aciklama(string anahtar)
    {
        switch (anahtar)
        {
            case "oturma_basit":
            case "eksenel_oturma":
            case "uc_yuku":
                return "Oturma hesabı çalıştırılmadı.";
            case "pcr":
            case "pcr_tabaka":
                return "Burkulma hesabı çalıştırılmadı.";
            case "radye_lambda":
            case "rijit_aralik":
            case "rijit_baslik":
                return "Radye rijitlik hesabı çalıştırılmadı.";
            case "qn":
                return "Negatif sürtünmeli tabaka yok.";
            case "kinematik_adet":
            case "kinematik_ortalama":
            case "kinematik_tasarim":
            case "kinematik_en_kotu":
                return "Kinematik etkileşim hesabı çalıştırılmadı.";
        }

        // Ordinal comparison keeps culture-specific casing rules, such as Turkish dotted and
        // dotless i, out of the prefix match.
        if (anahtar.StartsWith("zarf_", StringComparison.Ordinal))
        {
            return "Yük zarfı hesaplanmadı.";
        }

        if (anahtar.StartsWith("tz_", StringComparison.Ordinal))
        {
            return "Tasarım zarfı hesaplanmadı.";
        }

        if (anahtar.StartsWith("betag_", StringComparison.Ordinal))
        {
            return "βG kombinasyon hesabı çalıştırılmadı.";
        }

        if (anahtar.StartsWith("metraj_", StringComparison.Ordinal))
        {
            return "Metraj hesabı çalıştırılmadı.";
        }

        // Any key that matches neither an exact case nor a known prefix falls through to this
        // generic reason.
        return "Bu alan için girdi veya hesap sonucu yok.";
    }

    /// <summary>
    /// Indexer assignment, so writing a key twice never throws and the last value wins.
    /// </summary>
    private void Yaz(string anahtar, string deger) => Skaler[anahtar] = deger;

    /// <summary>
    /// ToList runs the caller's lazy Select right away, so the stored column reflects the values at
    /// the moment of writing.
    /// </summary>
    private void YazSatir(string anahtar, IEnumerable<string> satirlar)
        => Satirlar[anahtar] = satirlar.ToList();

    /// <summary>
    /// Null, empty or whitespace-only input becomes an em dash; otherwise the value is trimmed.
    /// </summary>
    internal static string Bilgi(string deger)
        => !string.IsNullOrWhiteSpace(deger) ? deger.Trim() : "—";

    /// <summary>
    /// Şablonun doldurulmamış her anahtarını varsayılan değerle doldurur ve
    /// <see cref="Yedekler"/> listesine ekler.
    /// </summary>
    public void Tamamla()
    {
        // Walks every token the template defines. Keys already written by Kur are kept, so only
        // genuinely missing fields receive placeholders.
        foreach (string t in KazikSablon.TumTokenlar())
        {
            // If a token appears twice, the first pass fills it and this check skips it
            // afterwards, so Yedekler lists each key once.
            if (Skaler.ContainsKey(t))
            {
                continue;
            }
            Skaler[t] = YedekDeger(t);
            Yedekler.Add(t);
        }
    }

    /// <summary>
    /// Collects failed checks in sorun and items that were not computed in yok, then joins them
    /// into one paragraph. A missing or uncomputed concrete result counts as not computed.
    /// </summary>
    public static string SonucTahkik(BetonarmeSonucu? betonarme, KancaAcilimSonucu? kanca, DuseyKapasiteSonucu? dusey)
    {
        List<string> sorun = new(), yok = new();
        if (betonarme is not null && betonarme.Hesaplandi)
        {
            if (!betonarme.TalepVar)
            {
                yok.Add(QuadeLin.Ortak.OrtakDil.Metin("Betonarme karar talebi türetilmedi"));
            }
            else
            {
                if (!betonarme.PmSagliyor)
                {
                    sorun.Add("eksenel/moment P–M tahkiki sağlanmıyor");
                }

                // A shear failure is reported only when a non-zero shear demand exists and the
                // ratio exceeds 1.
                if (betonarme.VdKn > 1e-9 && betonarme.KesmeOrani > 1.0)
                {
                    sorun.Add("kesme tahkiki");
                }

                // A shear demand at or below 1e-9 is treated as absent, so shear is listed as not
                // computed rather than as passed.
                if (betonarme.VdKn <= 1e-9)
                {
                    yok.Add("kesme tahkiki");
                }
            }
        }
        else
        {
            yok.Add(QuadeLin.Ortak.OrtakDil.Metin("betonarme tahkiki"));
        }

        // The hook or anchorage check only adds a failure. An uncomputed hook result is not listed
        // among the missing items.
        if (kanca is not null && kanca.Hesaplandi && !kanca.Sagliyor)
        {
            sorun.Add(QuadeLin.Ortak.OrtakDil.Metin("ankraj/bindirme boyu yetersiz"));
        }

        // A computed vertical capacity of zero or less is reported as a failure in upper-case
        // text.
        if (dusey is not null && dusey.Hesaplandi && dusey.QtvKn <= 0)
        {
            sorun.Add(QuadeLin.Ortak.OrtakDil.Metin("TEMEL EKSENEL CİDAR KAPASİTESİ SIFIR"));
        }

        List<string> p = new();
        if (sorun.Count > 0)
        {
            p.Add(QuadeLin.Ortak.OrtakDil.K("Tahkik sorunu: {0}.", string.Join(", ", sorun)));
        }

        if (yok.Count > 0)
        {
            p.Add(QuadeLin.Ortak.OrtakDil.K(
                "Mevcut analiz girdilerinden hesaplanmayan ana kalemler: {0}.",
                string.Join(", ", yok)));
        }

        // With no failures and no missing items, a single positive sentence is returned. Otherwise
        // the closing sentence about final acceptance is appended.
        if (p.Count == 0)
        {
            return QuadeLin.Ortak.OrtakDil.Metin("Mevcut analiz girdilerinden temel tahkik durumu uygun.");
        }

        return string.Join(" ", p) + " " + QuadeLin.Ortak.OrtakDil.Metin("Nihai uygunluk proje bilgisi ve yerel yönetmelik tarafından değerlendirilmelidir.");
    }

    /// <summary>
    /// En büyük basınç ve çekme tasarım yüklerini kazık kapasiteleriyle
    /// karşılaştırır; aşım yoksa boş döner.
    /// </summary>
    public static string YukKapasiteUyarisi(double nMaksKn, double nMinKn, double qtvKn, double? qCekmeKn, bool radyeli, double? kazikPayiOran)
    {
        // Compression is flagged only when the capacity is positive and the maximum load exceeds
        // it by more than 1e-6. For example, 1200 kN against a QTV of 1000 kN gives a usage ratio
        // of "1.20".
        List<string> p = new();
        if (qtvKn > 1e-9 && nMaksKn > qtvKn + 1e-6)
        {
            p.Add(QuadeLin.Ortak.OrtakDil.K("en büyük tasarım yükü {0} kN, kazık QTV = {1} kN (kullanma oranı {2}); " +
                   "Bu temel biçimi etkisiz olabilir (yatak katsayısı zayıfsa bile kendi ağırlığı tek başına bile güvenli taşınamayabilir)",
                   Sayi(nMaksKn), Sayi(qtvKn), Sayi(nMaksKn / qtvKn, "0.00")));
        }

        // A negative minimum axial force means tension, compared as its absolute value. A null
        // tension capacity gives the "could not be computed" message. A capacity near zero shows
        // the ratio as "∞" instead of dividing.
        if (nMinKn < -1e-9)
        {
            double cek = System.Math.Abs(nMinKn);
            if (qCekmeKn is null)
            {
                p.Add(QuadeLin.Ortak.OrtakDil.K("en büyük çekme yükü {0} kN; çekme kapasitesi hesaplanamadı", Sayi(cek)));
            }
            else if (cek > qCekmeKn.Value + 1e-6)
            {
                p.Add(QuadeLin.Ortak.OrtakDil.K("en büyük çekme yükü {0} kN, kazık QCEKME = {1} kN (kullanma oranı {2})", Sayi(cek), Sayi(qCekmeKn.Value), qCekmeKn.Value > 1e-9 ? Sayi(cek / qCekmeKn.Value, "0.00") : "∞"));
            }
        }

        // An empty string signals no exceedance; Kur checks its length before appending it. The
        // raft sentence below is therefore added only when a warning already exists.
        if (p.Count == 0)
        {
            return "";
        }

        // The pile share is shown as a percentage when it is above 1e-9; for example, 0.65 gives
        // "%65.0". Otherwise the sentence without a share is used.
        if (radyeli)
        {
            p.Add(kazikPayiOran is > 1e-9 ? QuadeLin.Ortak.OrtakDil.K("kazık payı %{0}; taşıma davranışı kat bölge ve örgü (aralık/çap/yerleşim) ile doğrudan birlikte değişen girdiler; ne arttırma differansiyeli ne de düz zemin referansı yüzeyin tamamının aynı hareket bütünlüğünde olduğu gerçek sistemle karşılaştırmak için doğrudan uygun bir ölçüt: kazık varken radyenin tamamını zemin parçası hiç taşımıyormuş gibi (bkz. KademeBolgeOzeti'ndeki aynı enine kesitin taşıma kapasitesinin altındaki kat seçimi uyarısı); üyelerin uçlarına dayanan.", Sayi(kazikPayiOran.Value * 100, "0.0")) : QuadeLin.Ortak.OrtakDil.Metin("ne arttırma differansiyeli ne de düz zemin referansı yüzeyin tamamının aynı hareket bütünlüğünde olduğu gerçek sistemle karşılaştırmak için doğrudan uygun bir ölçüt: kazık varken radyenin tamamını zemin parçası hiç taşımıyormuş gibi (bkz. KademeBolgeOzeti'ndeki aynı enine kesitin taşıma kapasitesinin altındaki kat seçimi uyarısı); üyelerin uçlarındaki birleşim mafsal (yay) kuralıyla idealize edilir. "));
        }

        return string.Join(" ", p);
    }

    /// <summary>
    /// Yük zarfından (yoksa radye çözümünden) en büyük ve en küçük kazık
    /// yükünü alır, gerekirse çekme kapasitesini hesaplar ve
    /// <see cref="YukKapasiteUyarisi"/> metnini üretir.
    /// </summary>
    public static string YukKapasiteUyarisiKur(KazikProjeModeli m, DuseyKapasiteSonucu? dusey, ZarfSonucu? yukZarfi, RadyeKurulumSonucu? radye)
    {
        // Without a computed vertical capacity there is nothing to compare against, so no warning
        // is produced.
        if (dusey is null || !dusey.Hesaplandi)
        {
            return "";
        }

        double nMaks, nMin;
        // The load envelope takes priority when it has piles; the raft solution is the fallback.
        // If neither has pile loads, no warning is produced.
        if (yukZarfi is not null && yukZarfi.Hesaplandi && yukZarfi.Kaziklar is { Count: > 0 })
        {
            nMaks = yukZarfi.EnBuyukNKn;
            nMin = yukZarfi.EnKucukNKn;
        }
        else if (radye is not null && radye.Hesaplandi && radye.KazikYukleri is { Count: > 0 })
        {
            nMaks = radye.EnBuyukNKn;
            nMin = radye.EnKucukNKn;
        }
        else
        {
            return "";
        }

        double? nCekme = null;
        // Tension capacity is computed on demand, and only when tension actually occurs. If that
        // calculation fails, nCekme stays null and the warning says the capacity could not be
        // computed.
        if (nMin < -1e-9)
        {
            DuseyKapasiteSonucu kc = DuseyKapasite.Cekme(m.HesapProjesi());
            if (kc.Hesaplandi)
            {
                nCekme = kc.QtvKn;
            }
        }

        // The raft note applies only when the raft was solved and the soil carries more than 1e-6
        // kN. The null-forgiving operator on radye relies on this check.
        bool radyeli = radye is not null && radye.Hesaplandi && radye.ZeminPayiKn > 1e-6;
        return YukKapasiteUyarisi(nMaks, nMin, dusey.QtvKn, nCekme, radyeli, radyeli ? radye!.KazikPayiOran : null);
    }

    /// <summary>
    /// Proje modeli ve verilen hesap sonuçlarından rapor alanlarını kurar.
    /// Hesaplanmamış sonuçların alanları yazılmaz.
    /// </summary>
    public static KazikRaporAlanlari Kur(
        KazikProjeModeli m,
        DuseyKapasiteSonucu? dusey = null,
        EksenelSonuc? eksenel = null,
        OturmaSonucu? basit = null,
        CokluKinematikSonucu? kinematik = null,
        BurkulmaSonucu? burkulma = null,
        ZarfSonucu? yukZarfi = null,
        BetonarmeSonucu? betonarme = null,
        GrupSonucu? grup = null,
        RadyeKurulumSonucu? radye = null,
        CokluCozumSonucu? coklu = null,
        TasarimZarfiSonucu? tasarimZarfi = null,
        KancaAcilimSonucu? kanca = null,
        MetrajSonucu? metraj = null,
        BetaGKombinasyonSonucu? betaG = null)
    {
        // The result instance is filled step by step and returned. Keys for absent analyses are
        // left for Tamamla.
        KazikRaporAlanlari r = new();
        KazikTanimi k = m.Kazik;
        DurumZeminiSonucu dz = m.DurumZemini();

        // EtkinDurum gives the state actually used. The "(automatically selected)" suffix appears
        // only when the requested state is Otomatik.
        r.Yaz("tasarim_durumu", TasarimDurumuKurallari.Ad(m.EtkinDurum) + (m.Durum == TasarimDurumu.Otomatik ? " (otomatik seçildi)" : ""));
        // Up to four sentences are concatenated, one for each non-zero count. When all counts are
        // zero the string is empty, and the check below replaces it.
        r.Yaz("durum_zemini",
            (dz.KapatilanSivilasma > 0 ? $"{dz.KapatilanSivilasma} tabakada sıvılaşma bu durumda dikkate alınmadı. " : "")
            + (dz.KapatilanNegatif > 0 ? $"{dz.KapatilanNegatif} tabakada negatif sürtünme bu durumda dikkate alınmadı. " : "")
            + (dz.AcikSivilasma > 0 ? $"{dz.AcikSivilasma} tabakada sıvılaşma etkin. " : "")
            + (dz.AcikNegatif > 0 ? $"{dz.AcikNegatif} tabakada negatif sürtünme etkin. " : ""));
        // Reading through the indexer cannot throw here because the key was written on the
        // previous statement.
        if (string.IsNullOrWhiteSpace(r.Skaler["durum_zemini"]))
        {
            r.Yaz("durum_zemini", QuadeLin.Ortak.OrtakDil.K("Tasarım durumu zemin parametrelerini değiştirmiyor."));
        }

        r.Yaz("statik_kapsam", KazikTasarimSihirbazi.StatikKapsamParagrafi());
        // A lever arm at or below 1e-9 m is reported as undefined; otherwise it is shown with its
        // source.
        r.Yaz("yatay_kol", m.YapiYukleri.YatayKolM > 1e-9
            ? Sayi(m.YapiYukleri.YatayKolM, "0.00") + " m (" + m.YapiYukleri.KolKaynagi.ToString() + ")"
            : "Tanımlı değil");

        RaporKimligi g = m.Kimlik;
        // Only the raw length is tested here, unlike the trimmed blank check used by Bilgi.
        r.Yaz("kunye", g.Kunye.Length > 0 ? g.Kunye : "Künye girilmedi");
        r.Yaz("il", Bilgi(g.Il));
        r.Yaz("ilce", Bilgi(g.Ilce));
        r.Yaz("mahalle", Bilgi(g.Mahalle));
        r.Yaz("pafta", Bilgi(g.Pafta));
        r.Yaz("ada", Bilgi(g.Ada));
        r.Yaz("parsel", Bilgi(g.Parsel));
        r.Yaz("arsa_alani", Bilgi(g.ArsaAlaniM2));
        r.Yaz("enlem", Bilgi(g.Enlem));
        r.Yaz("boylam", Bilgi(g.Boylam));
        r.Yaz("arsa_egimi", Bilgi(g.ArsaEgimi));
        r.Yaz("yapi_kullanimi", Bilgi(g.YapiKullanimi));
        r.Yaz("tasiyici_sistem", Bilgi(g.TasiyiciSistem));
        r.Yaz("muellif", Bilgi(g.Muellif));
        r.Yaz("firma", Bilgi(g.Firma));
        r.Yaz("isveren", Bilgi(g.Isveren));
        r.Yaz("mimar", Bilgi(g.Mimar));
        r.Yaz("insaat_muhendisi", Bilgi(g.InsaatMuhendisi));
        r.Yaz("jeoloji_muhendisi", Bilgi(g.JeolojiMuhendisi));
        r.Yaz("jeofizik_muhendisi", Bilgi(g.JeofizikMuhendisi));
        // A blank report date falls back to today, in dd.MM.yyyy form.
        r.Yaz("rapor_tarihi", !string.IsNullOrWhiteSpace(g.RaporTarihi)
            ? g.RaporTarihi
            : DateTime.Now.ToString("dd.MM.yyyy", Inv));
        r.Yaz("revizyon", Bilgi(g.Revizyon));

        string altBilgi;
        // A non-blank footer is used as entered. Otherwise firm, author and project name are
        // joined with " · ", skipping blanks. For example, "A", blank and "B" gives "A · B", and
        // all blank gives an em dash.
        if (g.AltBilgi.Trim().Length > 0)
        {
            altBilgi = g.AltBilgi.Trim();
        }
        else
        {
            string birlesik = string.Join(" · ", new[]
            {
                g.Firma,
                g.Muellif,
                string.IsNullOrWhiteSpace(g.ProjeAdi) ? m.Ad : g.ProjeAdi,
            }.Where(s => !string.IsNullOrWhiteSpace(s)));
            altBilgi = birlesik is { Length: > 0 } ? birlesik : "—";
        }
        r.Yaz("alt_bilgi", altBilgi);

        // Only "Proje" and "Ayarlar" are recognised. Any other value, including empty, is reported
        // as entered manually.
        string kaynak = g.Kaynak switch
        {
            "Proje" => "Proje dosyasından",
            "Ayarlar" => "Program ayarlarından",
            _ => "Elle girildi",
        };
        r.Yaz("kimlik_kaynagi", kaynak);

        List<string> eksikler = g.Eksikler();
        // Missing items are joined with "; " and end with a period. An empty list reads "Yok".
        r.Yaz("eksik_bilgiler", eksikler.Count == 0 ? "Yok" : string.Join("; ", eksikler) + ".");
        r.Yaz("proje_adi", string.IsNullOrWhiteSpace(g.ProjeAdi) ? m.Ad : g.ProjeAdi);

        r.Yaz("kazik_tipi", k.Tip.ToString());
        // The diameter is stored in metres and shown in centimetres; for example, 0.8 m gives "80
        // cm".
        r.Yaz("kazik_capi", Sayi(k.CapM * 100) + " cm");
        r.Yaz("kazik_boyu", Sayi(k.BoyM, "0.00") + " m");
        // Micro-pipe piles use their own section summary. Otherwise area (m² ×10⁴ to cm²) and
        // inertia (m⁴ ×10⁸ to cm⁴) are converted, and EI is computed as EKpa × AtaletM4.
        r.Yaz("kazik_kesiti", k.MikroBoruMu
            ? k.MikroBoruKesiti().Ozet
            : "A = " + Sayi(k.AlanM2 * 10000, "0.0") + " cm², I = " + Sayi(k.AtaletM4 * 1e8) + " cm⁴, EA = " + Sayi(k.EaKn) + " kN, EI = " + Sayi(k.EKpa * k.AtaletM4) + " kNm²; " + k.KesitKarariSatiri());
        // Head depth is the ground top level minus the pile top level, or 0 without soil. For
        // example, 100.00 and 98.50 give "1.50 m (kot 98.50)".
        r.Yaz("baslik_derinligi", Sayi(m.Zemin.Var ? m.Zemin.UstKotM - k.UstKotM : 0, "0.00") + " m (kot " + Sayi(k.UstKotM, "0.00") + ")");
        r.Yaz("kazik_adedi", m.Kaziklar.Count.ToString(Inv));

        double aralik = m.Kural.EnKucukAralikM();
        r.Yaz("en_kucuk_aralik", Sayi(aralik, "0.00") + " m");
        // The 1e-9 floor prevents division by zero. For example, 2.40 m spacing with a 0.80 m
        // diameter gives "3.00".
        r.Yaz("aralik_cap_orani", Sayi(aralik / System.Math.Max(1e-9, m.Kural.CapM), "0.00"));
        r.Yaz("beton_sinifi", string.IsNullOrWhiteSpace(k.BetonSinifi) ? "—" : k.BetonSinifi);
        r.Yaz("radye_kalinligi", m.RadyeKalinlikM > 1e-9 ? Sayi(m.RadyeKalinlikM, "0.00") + " m" : "—");

        // Only tiers whose Var flag is set are described.
        List<RadyeKademesi> kademeler = m.RadyeKademeleri.Where(x => x.Var).ToList();
        bool ucSabit = m.KademeDavranisi == KademeKazikDavranisi.UcKotuSabit;
        r.Yaz("radye_kademeleri", kademeler.Count == 0
            ? "Kademe yok"
            : string.Join("; ", kademeler.Select(kd =>
            {
                // Counts the piles whose tier lookup returns this exact tier instance. Reference
                // equality is used, not value equality.
                int adet = m.Kaziklar.Count(p => ReferenceEquals(RadyeKademeHesabi.Kademe(m, p.Nokta), kd));
                // The tier's drop is reported either as a shorter pile (tip level fixed) or as a
                // lowered tip (pile length fixed).
                return kd.Ad + " (" + Sayi(kd.AlanM2, "0.00") + " m², düşüş " + Sayi(kd.DususM, "0.00") + " m, " + adet.ToString() + " kazık"
                    + (ucSabit
                        ? ", uç kotu sabit: kazık boyu " + Sayi(kd.DususM, "0.00") + " m kısalır)"
                        : ", kazık boyu sabit: uç kotu " + Sayi(kd.DususM, "0.00") + " m iner)");
            })) + ".");

        r.Yaz("dts", m.Dts);
        r.Yaz("uretim_tarihi", DateTime.Now.ToString("dd.MM.yyyy", Inv));

        if (m.Zemin.Var)
        {
            double ust = m.Zemin.UstKotM;
            // Layers are sorted from the top down, and every soil column uses this order. Depths
            // are measured from the ground top; for example, top 100 and a layer from 98 to 95
            // gives "2.00 – 5.00 m".
            List<ZeminTabakasi> tabakalar = m.Zemin.Tabakalar.OrderByDescending(t => t.UstKotM).ToList();
            r.YazSatir("zemin_ad", tabakalar.Select(t => t.Ad));
            r.YazSatir("zemin_derinlik", tabakalar.Select(t => Sayi(ust - t.UstKotM, "0.00") + " – " + Sayi(ust - t.AltKotM, "0.00") + " m"));
            r.YazSatir("zemin_gama", tabakalar.Select(t => Sayi(t.GamaKnM3, "0.00")));
            // Undrained layers show cu; every other stress state shows the friction angle φ.
            r.YazSatir("zemin_parametre", tabakalar.Select(t => t.Durum != GerilmeDurumu.Drenajsiz
                ? "φ = " + Sayi(t.SurtunmeAcisiDerece, "0.00") + "°"
                : "cu = " + Sayi(t.CuKpa, "0.00") + " kPa"));
            // NaN as the water level means no groundwater; otherwise its depth and level are
            // shown.
            r.Yaz("yeralti_suyu", double.IsNaN(m.Zemin.SuKotuM)
                ? "Yeraltı suyu yok"
                : Sayi(ust - m.Zemin.SuKotuM, "0.00") + " m (kot " + Sayi(m.Zemin.SuKotuM, "0.00") + ")");
        }

        if (yukZarfi is not null && yukZarfi.Hesaplandi && yukZarfi.Kaziklar is { Count: > 0 })
        {
            // Sorting by maximum axial load puts the most heavily loaded pile in the first row.
            // All zarf_ columns share this order.
            List<KazikZarfi> zarflar = yukZarfi.Kaziklar.OrderByDescending(z => z.NMaksKn).ToList();
            r.Yaz("kombinasyon_adedi", yukZarfi.Kombinasyonlar.Count.ToString(Inv));
            r.Yaz("n_maks", Sayi(yukZarfi.EnBuyukNKn) + " kN");
            // If no governing pile is set, a dash is shown instead of a combination name.
            r.Yaz("n_maks_kombinasyon", yukZarfi.EnYuklu?.NMaksKombinasyon ?? "—");
            r.Yaz("n_min", Sayi(yukZarfi.EnKucukNKn) + " kN" + (yukZarfi.CekmeVar ? " (çekme)" : ""));
            r.Yaz("n_min_kombinasyon", yukZarfi.EnCokCekilen?.NMinKombinasyon ?? "—");
            r.Yaz("h_maks", Sayi(yukZarfi.EnBuyukHKn) + " kN");
            r.Yaz("n_servis_maks", Sayi(yukZarfi.EnBuyukServisNKn) + " kN");
            r.YazSatir("zarf_kazik", zarflar.Select(z => "K" + z.No.ToString()));
            r.YazSatir("zarf_n_maks", zarflar.Select(z => Sayi(z.NMaksKn, "0.0")));
            r.YazSatir("zarf_n_maks_kombinasyon", zarflar.Select(z => z.NMaksKombinasyon));
            r.YazSatir("zarf_n_min", zarflar.Select(z => Sayi(z.NMinKn, "0.0")));
            r.YazSatir("zarf_h_maks", zarflar.Select(z => Sayi(z.HMaksKn, "0.0")));
            r.YazSatir("zarf_n_servis", zarflar.Select(z => Sayi(z.NServisKn, "0.0")));
        }

        if (betonarme is not null && betonarme.Hesaplandi)
        {
            KazikDonatisi don = k.Donati;
            r.Yaz("donati", $"{don.CubukAdedi}Ø{don.CubukCapiMm:0.##} + Ø{don.FretCapiMm:0.##}/{don.FretAraligiCm:0.0} cm");
            r.Yaz("donati_alani", Sayi(don.AsCm2, "0.0") + " cm²");
            r.Yaz("donati_orani", "ρ = %" + Sayi(betonarme.DonatiOrani * 100, "0.00"));
            r.Yaz("moment_kapasitesi", Sayi(betonarme.MrKnM, "0.0") + " kNm");
            // Three outcomes: no demand, a non-finite ratio shown as a dash, or the ratio followed
            // by a tick or a cross from PmSagliyor.
            r.Yaz("pm_orani", !betonarme.TalepVar
                ? QuadeLin.Ortak.OrtakDil.Metin("Tasarım talebi yok")
                : double.IsFinite(betonarme.PmOrani)
                    ? Sayi(betonarme.PmOrani, "0.00") + (betonarme.PmSagliyor ? " ✓" : " ✗")
                    : "—");
            r.Yaz("kesme_kapasitesi", Sayi(betonarme.VrKn, "0.0") + " kN");
            // The yield moment is taken at the design axial force. When that gives zero or less,
            // the section's stored yield moment is used instead.
            double my = KazikBetonarme.MyKnM(k, betonarme.NdKn);
            if (my <= 1e-9)
            {
                my = k.AkmaMomentiKnM;
            }
            r.Yaz("akma_momenti", Sayi(my, "0.0") + " kNm");
            r.Yaz("boyuna_donati", $"{don.CubukAdedi} adet Ø{don.CubukCapiMm:0.##} (As = {Sayi(don.AsCm2, "0.0")} cm²)");
            // The confinement zone is twice the diameter; for example, 0.80 m gives "1.60 m".
            r.Yaz("fret", $"Ø{don.FretCapiMm:0.##} spiral, adım {Sayi(don.FretAraligiCm, "0.0")} cm; sıklaştırma bölgesi {Sayi(2 * k.CapM, "0.00")} m");
            r.Yaz("paspayi", Sayi(don.PaspayiCm, "0.0") + " cm");
            r.Yaz("celik_sinifi", don.CelikSinifi);
            // No demand, or a shear demand at or below 1e-9, gives the no-shear-demand text. A
            // finite ratio gets a tick when it is at most 1.
            r.Yaz("kesme_orani", !betonarme.TalepVar || betonarme.VdKn <= 1e-9
                ? QuadeLin.Ortak.OrtakDil.Metin("Kesme talebi yok")
                : double.IsFinite(betonarme.KesmeOrani)
                    ? Sayi(betonarme.KesmeOrani, "0.00") + (betonarme.KesmeOrani <= 1 ? " ✓" : " ✗")
                    : "—");
            r.Yaz("donati_kaynagi", don.Kaynak == DonatiKaynagi.Oneri ? "Program önerisi" : "Kullanıcı tanımı");
        }

        if (tasarimZarfi is not null && tasarimZarfi.Hesaplandi && tasarimZarfi.Kaziklar is { Count: > 0 })
        {
            TasarimZarfiSonucu tz = tasarimZarfi;
            // The critical pile is the one with the largest combined moment. First cannot fail
            // because the list was checked to be non-empty.
            KazikTasarimZarfi kritik = tz.Kaziklar.OrderByDescending(x => x.MaksBirlesikKnM).First();
            r.Yaz("birlesim_kurali", tz.Kural == BirlesimKurali.Srss ? "SRSS" : "Mutlak toplam");
            r.Yaz("birlesik_moment", Sayi(tz.EnBuyukBirlesikKnM, "0.0") + " kNm");
            r.Yaz("kritik_kazik", "K" + kritik.No.ToString());
            r.Yaz("kritik_derinlik", Sayi(kritik.MaksBirlesikDerinlikM, "0.00") + " m");
            r.Yaz("yoneten_pay", kritik.YonetenPay + " (kinematik pay %" + Sayi(kritik.KinematikPayi * 100, "0.0") + ")");
            // The summary is given only when an inertial moment exists. The kinematic contribution
            // share is shown as a whole percentage.
            r.Yaz("moment_ozeti", tz.EnBuyukAtaletKnM > 1e-9
                ? $"atalet {Sayi(tz.EnBuyukAtaletKnM, "0.0")} kNm, birleşik {Sayi(tz.EnBuyukBirlesikKnM, "0.0")} kNm (kinematik katkı %{Sayi(tz.KinematikKatkiOrani * 100, "0")})"
                : "—");
            r.Yaz("birlesik_kesme", Sayi(tz.EnBuyukVBirlesikKn, "0.0") + " kN");
            r.Yaz("kinematik_sira", tz.KinematikSiraAdedi <= 0
                ? "Kinematik sıra yok"
                : tz.KinematikSiraAdedi.ToString(Inv) + " sıra");

            // Uses the same ordering as kritik, so the first row of the tz_ table is the critical
            // pile.
            List<KazikTasarimZarfi> sirali = tz.Kaziklar.OrderByDescending(x => x.MaksBirlesikKnM).ToList();
            r.YazSatir("tz_kazik", sirali.Select(x => "K" + x.No.ToString()));
            // Rows read "row/total"; a row number of zero or less is shown as a dash.
            r.YazSatir("tz_kinematik_sira", sirali.Select(x => x.KinematikSiraNo <= 0
                ? "—"
                : x.KinematikSiraNo.ToString(Inv) + "/" + x.KinematikToplamSira.ToString(Inv)));
            r.YazSatir("tz_beta_g", sirali.Select(x => Sayi(x.BetaG, "0.00")));
            r.YazSatir("tz_atalet", sirali.Select(x => Sayi(x.MaksAtaletKnM, "0.0")));
            r.YazSatir("tz_kinematik", sirali.Select(x => Sayi(x.MaksKinematikKnM, "0.0")));
            r.YazSatir("tz_birlesik", sirali.Select(x => Sayi(x.MaksBirlesikKnM, "0.0")));
            r.YazSatir("tz_kesme", sirali.Select(x => Sayi(x.MaksVBirlesikKn, "0.0")));
            r.YazSatir("tz_yoneten", sirali.Select(x => x.YonetenPay));
        }

        if (kanca is not null && kanca.Hesaplandi)
        {
            // Combines the critical pile, an optional combination name, and the tension and moment
            // demand into one line. A pile number of zero or less is shown as a dash.
            r.Yaz("kanca_kritik",
                (kanca.KritikKazikNo <= 0 ? "—" : "K" + kanca.KritikKazikNo.ToString())
                + (string.IsNullOrWhiteSpace(kanca.KritikKombinasyon) ? "" : "; " + kanca.KritikKombinasyon)
                + ": T = " + Sayi(kanca.CekmeKn, "0.0")
                + " kN, M = " + Sayi(kanca.BasMomentiKnM, "0.0")
                + " kNm");
            r.Yaz("kanca_talep_kaynagi", kanca.TalepKaynagi);
            r.Yaz("cubuk_cekmesi", Sayi(kanca.CubukCekmesiKn, "0.0") + " kN, σs = " + Sayi(kanca.CubukGerilmesiMpa, "0.0") + " MPa, fyd = " + Sayi(kanca.FydMpa, "0.0") + " MPa");
            r.Yaz("lb", Sayi(kanca.LbTamM, "0.000") + " m");
            // Values other than the three named kinds are reported as a straight bar.
            string ankraj = kanca.AnkrajTipi switch
            {
                AnkrajCozumu.Kanca90 => "90° kanca",
                AnkrajCozumu.Kanca180 => "180° kanca",
                AnkrajCozumu.BaslikliBar => "Başlıklı bar",
                _ => "Düz bar",
            };
            r.Yaz("ankraj_tipi", ankraj + ", çarpan " + Sayi(kanca.AnkrajCarpani, "0.00"));
            r.Yaz("gereken_boy", Sayi(kanca.GerekenBoyM, "0.000") + " m");
            r.Yaz("mevcut_boy", Sayi(kanca.MevcutDuzBoyM, "0.000") + " m");
            r.Yaz("ankraj_durumu", kanca.Sagliyor ? "Sağlanıyor" : "Sağlanmıyor");
            // Bend and length details appear only when a hook is required; otherwise a dash or a
            // "not required" text is shown.
            r.Yaz("bukum", kanca.KancaGerekli
                ? Sayi(kanca.BukumAcisiDerece) + "°, iç büküm çapı " + Sayi(kanca.IcBukumCapiMm) + " mm"
                : "Kanca gerekmiyor");
            r.Yaz("kanca_boylari", kanca.KancaGerekli
                ? $"{Sayi(kanca.DuzBoyCm, "0.0")} + {Sayi(kanca.YayBoyuCm, "0.0")} + {Sayi(kanca.KuyrukCm, "0.0")} cm"
                : "—");
            r.Yaz("acilim_boyu", kanca.KancaGerekli ? Sayi(kanca.AcilimBoyuCm, "0.0") + " cm" : "—");
        }

        if (metraj is not null && metraj.Hesaplandi)
        {
            // Every metraj column follows the order of Kalemler, so entries at one index describe
            // one bill item.
            r.YazSatir("metraj_poz", metraj.Kalemler.Select(x => x.PozNo));
            r.YazSatir("metraj_ad", metraj.Kalemler.Select(x => x.Ad));
            r.YazSatir("metraj_cap", metraj.Kalemler.Select(x => Sayi(x.CapMm)));
            r.YazSatir("metraj_adet", metraj.Kalemler.Select(x => x.Adet.ToString("0", Inv)));
            r.YazSatir("metraj_boy", metraj.Kalemler.Select(x => Sayi(x.ToplamBoyM, "0.0")));
            r.YazSatir("metraj_birim_agirlik", metraj.Kalemler.Select(x => Sayi(x.BirimAgirlikKgM, "0.000")));
            r.YazSatir("metraj_agirlik", metraj.Kalemler.Select(x => Sayi(x.AgirlikKg, "0")));
            r.Yaz("metraj_kazik", $"{metraj.KazikAdedi} adet, " + Sayi(metraj.ToplamKazikBoyuM, "0.0") + " m");
            r.Yaz("metraj_beton", Sayi(metraj.BetonNetM3, "0.00") + " m³ net, sipariş " + Sayi(metraj.BetonSiparisM3, "0.00") + " m³");
            r.Yaz("metraj_delgi", Sayi(metraj.DelgiM, "0.0") + " m");
            r.Yaz("metraj_celik", Sayi(metraj.CelikTeorikKg, "0") + " kg teorik, sipariş " + Sayi(metraj.CelikSiparisTon, "0.000") + " t");
            r.Yaz("metraj_celik_orani", Sayi(metraj.KgCelikM3Beton, "0.0") + " kg/m³");
            // Counts every entry of RadyeKademeleri, without the Var filter used for
            // radye_kademeleri. BoyuSabit is labelled "pile length fixed" and any other behaviour
            // "tip level fixed".
            r.Yaz("metraj_kademe", m.RadyeKademeleri.Count != 0
                ? $"{m.RadyeKademeleri.Count} kademe: ek kazı "
                    + Sayi(metraj.KademeEkKaziM3, "0.00") + " m³, ek beton "
                    + Sayi(metraj.KademeEkBetonM3, "0.00") + " m³, kazık boy farkı "
                    + Sayi(metraj.KademeKazikBoyFarkiM, "0.00") + " m ("
                    + (m.KademeDavranisi == KademeKazikDavranisi.BoyuSabit ? "kazık boyu sabit" : "uç kotu sabit")
                    + ")"
                : "Kademe yok");
            // The lap summary is followed by the transverse lines, trimmed and space-joined, when
            // there are any.
            r.Yaz("metraj_bindirme", string.IsNullOrEmpty(metraj.BindirmeOzeti)
                ? "—"
                : metraj.BindirmeOzeti + (metraj.BindirmeEnineSatirlari.Count > 0
                    ? "; " + string.Join(" ", metraj.BindirmeEnineSatirlari.Select(s => s.Trim()))
                    : ""));
            r.Yaz("metraj_inkluzyon", metraj.InkluzyonAdedi <= 0
                ? "İnklüzyon yok"
                : $"{metraj.InkluzyonAdedi} adet, " + Sayi(metraj.InkluzyonBoyM, "0.0") + " m, " + Sayi(metraj.InkluzyonHacimM3, "0.00") + " m³");
            // Cost is broken down only when MaliyetVar is set; otherwise the text says no unit
            // prices were entered.
            r.Yaz("metraj_maliyet", metraj.MaliyetVar
                ? Sayi(metraj.ToplamMaliyetTl, "0") + " TL (çelik " + Sayi(metraj.CelikMaliyetTl, "0") + " TL, beton " + Sayi(metraj.BetonMaliyetTl, "0") + " TL, delgi " + Sayi(metraj.DelgiMaliyetTl, "0") + " TL)"
                : "Birim fiyat girilmedi");
        }

        // Group results are written as they are, with no unit conversion beyond the kN suffix.
        if (grup is not null && grup.Hesaplandi)
        {
            r.Yaz("grup_tekil_toplam", Sayi(grup.ToplamTekilKn) + " kN");
            r.Yaz("grup_blok", Sayi(grup.BlokTasarimKn) + " kN");
            r.Yaz("grup_karar", Sayi(grup.KararKn) + " kN");
            r.Yaz("grup_belirleyici", grup.Belirleyici);
        }

        // Pile coordinates are always written, in model order rather than sorted by load.
        r.YazSatir("kazik_no", m.Kaziklar.Select(p => "K" + p.No.ToString()));
        r.YazSatir("kazik_x", m.Kaziklar.Select(p => Sayi(p.X, "0.00")));
        r.YazSatir("kazik_y", m.Kaziklar.Select(p => Sayi(p.Y, "0.00")));

        if (dusey is not null && dusey.Hesaplandi)
        {
            r.Yaz("qs", Sayi(dusey.QsKn) + " kN");
            r.Yaz("qu", Sayi(dusey.QuKn) + " kN");
            int negatifAdet = m.Zemin.Tabakalar.Count(t => t.NegatifSurtunme);
            // A positive drag load is shown as a number. Otherwise the text depends on the layers
            // flagged for negative friction: excluded under the earthquake state, present but
            // producing no load, or none at all.
            r.Yaz("qn", dusey.QnKn > 1e-9
                ? Sayi(dusey.QnKn) + " kN"
                : negatifAdet > 0 && m.EtkinDurum == TasarimDurumu.Deprem
                    ? QuadeLin.Ortak.OrtakDil.K("{0} tabakada negatif sürtünme deprem durumunda hesaba katılmadı.", negatifAdet)
                    : negatifAdet > 0
                        ? QuadeLin.Ortak.OrtakDil.K("{0} tabakada negatif sürtünme yükü oluşmadı.", negatifAdet)
                        : QuadeLin.Ortak.OrtakDil.Metin("Negatif sürtünmeli tabaka yok."));
            r.Yaz("qt", Sayi(dusey.QtKn) + " kN");
            r.Yaz("qtv", Sayi(dusey.QtvKn) + " kN");
            r.Yaz("kapasite_yolu", dusey.Yol);
            r.YazSatir("katki_tabaka", dusey.Katkilar.Select(x => x.Ad));
            r.YazSatir("katki_fs", dusey.Katkilar.Select(x => Sayi(x.FsKpa, "0.00") + " kPa"));
            r.YazSatir("katki_kaynak", dusey.Katkilar.Select(x => x.Kaynak));
        }

        // Settlement is converted from metres to millimetres; for example, 0.0125 m gives "12.5
        // mm".
        if (basit is not null && basit.Hesaplandi)
        {
            r.Yaz("oturma_basit", Sayi(basit.ToplamM * 1000, "0.0") + " mm");
        }

        if (eksenel is not null && eksenel.Hesaplandi)
        {
            r.Yaz("eksenel_oturma", Sayi(eksenel.OturmaBasM * 1000, "0.0") + " mm");
            r.Yaz("uc_yuku", Sayi(eksenel.UcYukuKn) + " kN");
        }

        // Always written. Kaya layer thresholds are converted from metres to millimetres whenever
        // any layer is classed as rock.
        r.Yaz("kaya", m.Zemin.Tabakalar.Any(t => t.Sinif == ZeminSinifi.Kaya)
            ? "Kaya tabakası: z_kritik = " + Sayi(m.Ayarlar.KayaZKritM * 1000, "0") + " mm, uç z = " + Sayi(m.Ayarlar.KayaUcZM * 1000, "0") + " mm"
            : "Kaya tabakası yok");

        if (kinematik is not null && kinematik.Hesaplandi)
        {
            r.Yaz("kinematik_adet", kinematik.Kayitlar.Count.ToString(Inv));
            r.Yaz("kinematik_ortalama", Sayi(kinematik.OrtalamaMaksKnM, "0.0") + " kNm");
            r.Yaz("kinematik_tasarim", Sayi(kinematik.TasarimMomentKnM, "0.0") + " kNm");
            r.Yaz("kinematik_en_kotu", Sayi(kinematik.EnKotuKnM, "0.0") + " kNm");
        }

        if (burkulma is not null && burkulma.Hesaplandi)
        {
            r.Yaz("pcr", Sayi(burkulma.PcrKn) + " kN");
            r.Yaz("pcr_tabaka", burkulma.KritikTabaka);
        }

        // When the concrete check ran, its own design demand is reported. Otherwise a demand is
        // assembled from the other results.
        if (betonarme is not null && betonarme.Hesaplandi)
        {
            r.Yaz("tasarim_talebi",
                $"Nd = {Sayi(betonarme.NdKn)} kN, Md = {Sayi(betonarme.MdKnM, "0.0")} kNm, Vd = {Sayi(betonarme.VdKn, "0.0")} kN"
                + (betonarme.TalepKaynagi.Length > 0 ? " (" + betonarme.TalepKaynagi + ")" : ""));
        }
        else
        {
            // Axial demand comes from the load envelope, then the raft, then 0.
            double nTalep = yukZarfi?.EnBuyukNKn ?? radye?.EnBuyukNKn ?? 0;
            // Moment and shear come from the design envelope when it was computed. Otherwise they
            // are the maxima over the multi-run piles, or 0.
            double mTalep = tasarimZarfi is not null && tasarimZarfi.Hesaplandi
                ? tasarimZarfi.EnBuyukBirlesikKnM
                : coklu is not null && coklu.Hesaplandi && coklu.Kaziklar is { Count: > 0 } ? coklu.Kaziklar.Max(x => x.MaksMKnM) : 0;
            double vTalep = tasarimZarfi is not null && tasarimZarfi.Hesaplandi
                ? tasarimZarfi.EnBuyukVBirlesikKn
                : coklu is not null && coklu.Hesaplandi && coklu.Kaziklar is { Count: > 0 } ? coklu.Kaziklar.Max(x => x.MaksVKn) : 0;
            // The negated comparisons also treat NaN as "no demand". A demand is reported if any
            // one of the three exceeds 1e-9.
            r.Yaz("tasarim_talebi", !(nTalep > 1e-9) && !(mTalep > 1e-9) && !(vTalep > 1e-9)
                ? "Tasarım talebi yok"
                : $"Nd = {Sayi(nTalep)} kN, Md = {Sayi(mTalep, "0.0")} kNm, Vd = {Sayi(vTalep, "0.0")} kN"
                    + (tasarimZarfi is not null && tasarimZarfi.Hesaplandi ? " (tasarım zarfından)" : " (analiz sonuçlarından)"));
        }

        // The load-capacity warning, if there is one, is appended after the verdict paragraph with
        // a single space.
        string tahkik = SonucTahkik(betonarme, kanca, dusey);
        string uyari = YukKapasiteUyarisiKur(m, dusey, yukZarfi, radye);
        if (uyari.Length > 0)
        {
            tahkik = tahkik + " " + uyari;
        }
        r.Yaz("sonuc_tahkik", tahkik);

        if (betaG is not null && betaG.Hesaplandi)
        {
            // Only combinations that contain an earthquake contribute to the count. Other rows
            // show dashes in the angle and βG columns.
            List<BetaGKombinasyonSatiri> depremli = betaG.Satirlar.Where(x => x.DepremVar).ToList();
            r.Yaz("betag_kip", betaG.Kip);
            r.Yaz("betag_deprem_adedi", depremli.Count.ToString());
            r.Yaz("betag_ayri_deger", betaG.AyriDegerAdedi.ToString());
            r.Yaz("betag_yoneten_kombinasyon", betaG.YonetenKombinasyon);
            r.Yaz("betag_yoneten", Sayi(betaG.YonetenBetaG, "0.000"));
            r.Yaz("betag_notlar", string.Join(" ", betaG.Notlar));
            r.YazSatir("betag_kombinasyon", betaG.Satirlar.Select(x => x.Kombinasyon));
            r.YazSatir("betag_aci", betaG.Satirlar.Select(x => x.DepremVar ? Sayi(x.AciDerece) : "—"));
            r.YazSatir("betag_en_kucuk", betaG.Satirlar.Select(x => x.DepremVar ? Sayi(x.BetaGEnKucuk, "0.000") : "—"));
            r.YazSatir("betag_en_buyuk", betaG.Satirlar.Select(x => x.DepremVar ? Sayi(x.BetaGEnBuyuk, "0.000") : "—"));
            r.YazSatir("betag_ortalama", betaG.Satirlar.Select(x => x.DepremVar ? Sayi(x.BetaGOrtalama, "0.000") : "—"));
            r.YazSatir("betag_sira", betaG.Satirlar.Select(x => x.DepremVar ? x.ToplamSira.ToString() : "—"));
            r.YazSatir("betag_sira_kombinasyon", betaG.Satirlar.Select(x => x.Kombinasyon));
            r.YazSatir("betag_sira_aci", betaG.Satirlar.Select(x => x.DepremVar ? Sayi(x.AciDerece) : "—"));
            // Each earthquake row joins its summary entries with "; ". An empty summary gives the
            // "no row information" text.
            r.YazSatir("betag_sira_ozeti", betaG.Satirlar.Select(x => !x.DepremVar
                ? "Deprem yok"
                : x.SiraOzeti.Count <= 0
                    ? "Sıra bilgisi yok"
                    : string.Join("; ", x.SiraOzeti.Select(SiraOzetiSatiri))));
            // A mode name starting with "Ayrı" is described as using a separate value for each
            // combination.
            r.Yaz("betag_aciklama", "βG, deprem doğrultusuna göre kazık tepkilerinin birleşim katsayısıdır; "
                + (betaG.Kip.StartsWith("Ayrı") ? "her kombinasyon için ayrı değer kullanıldı." : "tüm kombinasyonlar için tek değer kullanıldı."));
        }

        // Notes start with the code line and the side-by-side interaction line. Sec picks between
        // the Turkish and English wording.
        List<string> notlar = new();
        notlar.Add(QuadeLin.Ortak.OrtakYonetmelik.RaporSatiri(m.Ayarlar, null));
        notlar.Add(GrupGolgelenmesi.YanYanaDurumSatiri(m.Ayarlar.YanYanaEtkilesim));
        // The tolerance below 1 keeps a factor of exactly 1 from adding a stiffness-reduction
        // note.
        if (m.Ayarlar.EtkinRijitlikCarpani < 0.999999999)
        {
            notlar.Add(QuadeLin.Ortak.OrtakDil.Sec(
                $"Yatay analizde kazık eğilme rijitliği etkin rijitlik çarpanı {m.Ayarlar.EtkinRijitlikCarpani:0.00} ile azaltılmıştır.",
                $"In the lateral analysis the pile flexural stiffness is reduced by the effective stiffness factor {m.Ayarlar.EtkinRijitlikCarpani:0.00}."));
        }

        // Layers that use the Reese stiff clay p–y model are split into static and cyclic groups,
        // each named in its own note.
        List<ZeminTabakasi> reese = m.Zemin.Tabakalar.Where(t => PyEgrisi.ModelSec(t) == PyModel.ReeseKatiKil).ToList();
        if (reese.Any(t => !t.KatiKilCevrimsel))
        {
            notlar.Add(QuadeLin.Ortak.OrtakDil.Sec(
                "Reese katı kil p–y modeli statik yükleme için kullanıldı: " + string.Join(", ", reese.Where(t => !t.KatiKilCevrimsel).Select(t => t.Ad)) + ".",
                "Reese stiff clay p–y model used for static loading: " + string.Join(", ", reese.Where(t => !t.KatiKilCevrimsel).Select(t => t.Ad)) + "."));
        }

        if (reese.Any(t => t.KatiKilCevrimsel))
        {
            notlar.Add(QuadeLin.Ortak.OrtakDil.Sec(
                "Reese katı kil p–y modeli çevrimsel yükleme için kullanıldı: " + string.Join(", ", reese.Where(t => t.KatiKilCevrimsel).Select(t => t.Ad)) + ".",
                "Reese stiff clay p–y model used for cyclic loading: " + string.Join(", ", reese.Where(t => t.KatiKilCevrimsel).Select(t => t.Ad)) + "."));
        }

        // Notes from these eight results are appended in a fixed order. Results that are null are
        // skipped.
        foreach (IEnumerable<string>? ek in new IEnumerable<string>?[]
                 {
                     dusey?.Notlar, basit?.Notlar, eksenel?.Notlar, kinematik?.Notlar,
                     burkulma?.Notlar, tasarimZarfi?.Notlar, kanca?.Notlar, metraj?.Notlar,
                 })
        {
            if (ek is not null)
            {
                notlar.AddRange(ek);
            }
        }
        r.YazSatir("notlar", notlar);

        if (radye is not null && radye.Hesaplandi)
        {
            // The soil share percentage is the complement of the pile share; for example, a pile
            // share of 0.70 gives "%30.0".
            r.Yaz("radye_toplam_yuk", Sayi(radye.ToplamUygulananKn) + " kN");
            r.Yaz("radye_kazik_payi", Sayi(radye.ToplamNKn) + " kN (%" + Sayi(radye.KazikPayiOran * 100, "0.0") + ")");
            r.Yaz("radye_zemin_payi", Sayi(radye.ZeminPayiKn) + " kN (%" + Sayi((1 - radye.KazikPayiOran) * 100, "0.0") + ")");
            RadyeRijitlikSonucu? rijitlik = radye.Rijitlik;
            if (rijitlik is not null && rijitlik.Hesaplandi)
            {
                r.Yaz("radye_lambda", Sayi(rijitlik.Lambda, "0.000") + " 1/m");
                r.Yaz("rijit_aralik", Sayi(rijitlik.RijitAralikM, "0.00") + " m");
                // The rigid-cap verdict shows the actual spacing against the limiting rigid
                // spacing, using ≤ or >.
                r.Yaz("rijit_baslik", rijitlik.RijitBaslikGecerli
                    ? "Rijit başlık kabulü geçerli (aralık " + Sayi(rijitlik.AralikM, "0.00") + " m ≤ " + Sayi(rijitlik.RijitAralikM, "0.00") + " m)"
                    : "Rijit başlık kabulü geçerli değil (aralık " + Sayi(rijitlik.AralikM, "0.00") + " m > " + Sayi(rijitlik.RijitAralikM, "0.00") + " m)");
            }
        }

        if (coklu is not null && coklu.Hesaplandi && coklu.Kaziklar is { Count: > 0 })
        {
            // Multi-run rows are sorted by axial load, largest first. Settlement and Y0 are
            // converted from metres to millimetres.
            List<KazikCozumu> sirali = coklu.Kaziklar.OrderByDescending(x => x.NKn).ToList();
            r.Yaz("coklu_kosu", coklu.YanalKosuAdedi.ToString() + " yanal, " + coklu.EksenelKosuAdedi.ToString() + " eksenel çözüm");
            r.Yaz("coklu_yanal", coklu.YanalHepsiAyni ? "Tüm kazıklarda yanal çözüm aynı" : "Her kazık için ayrı yanal çözüm");
            KazikCozumu? enCokOturan = coklu.EnCokOturan;
            r.Yaz("coklu_en_cok_oturan", enCokOturan is not null
                ? "K" + enCokOturan.No.ToString() + ": " + Sayi(enCokOturan.OturmaBasM * 1000, "0.00") + " mm"
                : "—");
            r.YazSatir("coklu_kazik", sirali.Select(x => "K" + x.No.ToString()));
            r.YazSatir("coklu_n", sirali.Select(x => Sayi(x.NKn, "0.0")));
            r.YazSatir("coklu_oturma", sirali.Select(x => Sayi(x.OturmaBasM * 1000, "0.00")));
            r.YazSatir("coklu_moment", sirali.Select(x => Sayi(x.MaksMKnM, "0.0")));
            r.YazSatir("coklu_kesme", sirali.Select(x => Sayi(x.MaksVKn, "0.0")));
            r.YazSatir("coklu_y0", sirali.Select(x => Sayi(x.Y0M * 1000, "0.00")));
        }

        return r;
    }

    /// <summary>
    /// Item1 becomes the S label and Item2 is shown in parentheses. Item3 and Item4 are printed as
    /// a range when they differ by 0.0005 or more, and otherwise as one value. For example,
    /// (2,4,0.85,0.92) gives "S2: 0.85–0.92 (4)" and (1,3,0.9,0.9002) gives "S1: 0.900 (3)".
    /// </summary>
    private static string SiraOzetiSatiri((int, int, double, double) o)
    {
        // The negated comparison also sends NaN pairs to the range form.
        if (!(System.Math.Abs(o.Item4 - o.Item3) < 0.0005))
        {
            return $"S{o.Item1}: {Sayi(o.Item3, "0.00")}–{Sayi(o.Item4, "0.00")} ({o.Item2})";
        }

        return $"S{o.Item1}: {Sayi(o.Item3, "0.000")} ({o.Item2})";
    }
}
