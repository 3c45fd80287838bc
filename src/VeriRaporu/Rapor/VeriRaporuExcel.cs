/*
 * Turns a project model into a list of XLSX sheet objects, writing cell values and labels only.
 * TumVeri builds the full workbook in a fixed sheet order, partly by reusing SptSayfasi,
 * KarotSayfasi, PresiyometreSayfasi and LabSayfasi. Deneyler reuses the same four builders on
 * their own. LogSayfasi lays one borehole out in 0.5 m depth intervals, and Loglar runs it for
 * every borehole. Each builder reads the OrtakDil.IngilizceMi flag when it starts and picks
 * English or Turkish labels from it. Depth for wells and logs comes from the shared DerinlikM
 * fallback.
 */
using System.Linq;

using VeriRaporu.Hesap;
using VeriRaporu.Litoloji;
using VeriRaporu.Model;

namespace VeriRaporu.Rapor;

/// <summary>
/// Veri Raporu'nun ham verisini XLSX sayfaları olarak verir: künye, kuyu/sondaj,
/// litoloji, SPT, numuneler, karot, presiyometre, yeraltı suyu, laboratuvar,
/// jeofizik ve tebliğ bekçisi bulguları; ayrıca her sondaj için log sayfası.
/// </summary>
public static class VeriRaporuExcel
{
    /// <summary>
    /// Sheets appear in the order they are added to the list, so moving an Add call changes the
    /// workbook's tab order. Inside most tabular sheets, the first Satir call writes the column
    /// titles, and each data row must pass values in the same column order.
    /// </summary>
    public static List<XlsxSayfa> TumVeri(VeriRaporuProjesi p)
    {
        // The language flag is read once here, so every label and sheet name chosen in this call
        // uses the same language.
        var listEn = QuadeLin.Ortak.OrtakDil.IngilizceMi;
        var liste = new List<XlsxSayfa>();
        var kunye = new XlsxSayfa { Ad = listEn ? "Header" : "11_Kunye" };
        var k = p.Kunye;
        (string Etiket, string Deger)[] alanlar =
        [   (listEn ? "Project" : "Proje Adı", k.ProjeAdi), (listEn ? "Client" : "İşveren", k.Isveren),
            (listEn ? "Contractor" : "Yüklenici", k.YukleniciFirma), (listEn ? "Report No" : "Rapor No", k.RaporNo),
            (listEn ? "Date" : "Tarih", k.RaporTarihi), (listEn ? "Province" : "İl", k.Il),
            (listEn ? "District" : "İlçe", k.Ilce), (listEn ? "Neighbourhood" : "Mahalle", k.Mahalle),
            (listEn ? "Map sheet" : "Pafta", k.Pafta), (listEn ? "Block" : "Ada", k.Ada), (listEn ? "Parcel" : "Parsel", k.Parsel),
            (listEn ? "Latitude" : "Enlem", k.Enlem), (listEn ? "Longitude" : "Boylam", k.Boylam),
            (listEn ? "Category" : "ETÜT Kategorisi", k.EtutKategorisi.ToString())
        ];
        // The header sheet has no column-title row; each pair becomes one two-cell row of label
        // and value.
        foreach (var (Etiket, Deger) in alanlar)
        {
            kunye.Satir(Etiket, Deger);
        }
        liste.Add(kunye);
        var kuyu = new XlsxSayfa { Ad = listEn ? "Boreholes_Wells" : "01_Kuyu_Sondaj" };
        kuyu.Satir(listEn ? "Point" : "Kuyu/Sondaj", listEn ? "Surface elev. (m)" : "Ağız Kotu(m)", listEn ? "Depth (m)" : "Derinlik (m)",
            listEn ? "Bottom elev. (m)" : "Taban Kotu(m)", listEn ? "Latitude" : "Enlem", listEn ? "Longitude" : "Boylam",
            "X", "Y", listEn ? "Start date" : "Başlama",
            listEn ? "End date" : "Bitiş", listEn ? "Drilling machine" : "Makine Tipi", listEn ? "Method" : "Yöntem",
            listEn ? "Well type" : "Kuyu Türü", listEn ? "Driller" : "Sondör", listEn ? "Bit Ø (mm)" : "Delgi Çapı (mm)",
            listEn ? "Casing length (m)" : "Muhafaza Borusu(m)", listEn ? "SPT hammer" : "SPT Şahmerdan", listEn ? "Final depth (m)" : "Son Yaş(m)");
        // One row per borehole. The bottom elevation is derived as surface elevation minus depth,
        // so 100 m minus 15 m gives 85 m. Depth goes through DerinlikM, so a borehole with no
        // positive recorded depth still gets a value.
        foreach (var x in p.Sondajlar)
        {
            kuyu.Satir(x.Ad, x.AgizKotuM, DerinlikM(x), x.AgizKotuM - DerinlikM(x), x.Enlem, x.Boylam, x.X, x.Y, x.BaslamaTarihi,
                x.BitisTarihi, x.MakineTipi, x.Yontem, x.Tur.ToString(), x.Sondor, x.DelgiCapiMm, x.MuhafazaBorusuM,
                x.SptSahmerdanTipi, x.SonGarnerexM);
        }
        liste.Add(kuyu);
        var litoloji = new XlsxSayfa { Ad = listEn ? "Lithology" : "02_Litoloji" };
        litoloji.Satir(listEn ? "Point" : "Kuyu/Sondaj", listEn ? "From" : "Üst", listEn ? "To" : "Alt", listEn ? "Thickness (m)" : "Kalınlık(m)",
            listEn ? "Unit code" : "Kod", listEn ? "Unit" : "Birim", "USCS",
            listEn ? "Colour" : "Renk", listEn ? "Formation" : "Formasyon", listEn ? "Rock" : "Kaya", listEn ? "Weathering" : "Ayrışma", listEn ? "Description" : "Deskripsiyon");
        foreach (var x in p.Sondajlar)
        {
            foreach (var a in x.Tabakalar)
            {
                // Bul can return null, so the code cell falls back to an empty string. The
                // description uses the stored text unless it is null or whitespace; in that case
                // it is generated from the borehole, the layer and the project's lab results.
                var lk = Ek6Lejant.Bul(a.LejantId);
                litoloji.Satir(x.Ad, a.UstM, a.AltM, a.KalinlikM, lk?.Kod ?? "", Ek6Lejant.BirimAdi(a), a.Uscs, a.Renk,
                a.Formasyon, a.KayaMi ? 1 : 0, a.AyrismaDerecesi,
                string.IsNullOrWhiteSpace(a.Tanim) ? Deskripsiyon.Uret(x, a, p.LabSonuclari) : a.Tanim);
            }
        }
        liste.Add(litoloji);
        liste.Add(SptSayfasi(p));
        var numune = new XlsxSayfa { Ad = listEn ? "Samples" : "04_Numuneler" };
        numune.Satir(listEn ? "Sample code" : "Numune Kodu", listEn ? "Point" : "Noktası", listEn ? "Type" : "Tip",
            "No", listEn ? "From (m)" : "Üst (m)", listEn ? "To (m)" : "Alt (m)",
            listEn ? "Quality class" : "Kalite Sınıfı", listEn ? "Category" : "Kategori", listEn ? "Not taken" : "Alınamadı",
            listEn ? "Date" : "Tarih", listEn ? "Remark" : "Açıklama");
        // Borehole samples are written first and pit samples after them. The identity comes from
        // Kimlik or KimlikCukur respectively, and the point column holds the borehole or pit name.
        foreach (var y in p.Sondajlar)
        {
            foreach (var n in y.Numuneler)
            {
                numune.Satir(n.Kimlik(y), y.Ad, n.TurKisaltma, n.No, n.UstM, n.AltM, n.KaliteSinifi, n.Kategori, n.Alinamadi ? 1 : 0, n.Tarih, n.Aciklama);
            }
        }
        foreach (var c in p.Cukurlar)
        {
            foreach (var n in c.Numuneler)
            {
                numune.Satir(n.KimlikCukur(c), c.Ad, n.TurKisaltma, n.No, n.UstM, n.AltM, n.KaliteSinifi, n.Kategori, n.Alinamadi ? 1 : 0, n.Tarih, n.Aciklama);
            }
        }
        liste.Add(numune);
        liste.Add(KarotSayfasi(p));
        liste.Add(PresiyometreSayfasi(p));
        var otp = new XlsxSayfa
        {
            Ad = "10_Yeralti_Su"
        };
        otp.Satir(listEn ? "Point" : "Kuyu/Sondaj", listEn ? "Measurement date" : "Ölçüm Tarihi", listEn ? "Time" : "Saat", listEn ? "Depth (m)" : "Derinlik (m)",
            listEn ? "No water" : "Su Yok", listEn ? "Remark" : "Açıklama");
        foreach (var x in p.Sondajlar)
        {
            foreach (var y in x.GarnerexOlcumleri)
            {
                // When no water was found, the depth cell is left empty and the flag column holds
                // 1, so a stored depth is never shown for a dry reading.
                otp.Satir(x.Ad, y.Tarih, y.Saat, y.SuYok ? null : y.DerinlikM, y.SuYok ? 1 : 0, y.Aciklama);
            }
        }
        liste.Add(otp);
        liste.Add(LabSayfasi(p));
        var jeo = new XlsxSayfa
        {
            Ad = listEn ? "Geophysics" : "09_Jeofizik"
        };
        jeo.Satir(listEn ? "Series" : "Seri", listEn ? "Method" : "Yöntem", listEn ? "Instrument" : "Cihaz", listEn ? "Date" : "Tarih",
            listEn ? "Profile length (m)" : "Serim Boyu(m)", listEn ? "Layer no" : "Tabaka No", listEn ? "Thickness (m)" : "Kalınlık(m)",
            "Vp (m/s)", "Vs (m/s)", "Yoğunluk(t/m3)");
        foreach (var x in p.Jeofizik)
        {
            // The layer number is the 1-based position in the series' layer list, so the first
            // layer is written as 1.
            for (int i = 0; i < x.Tabakalar.Count; i++)
            {
                var t = x.Tabakalar[i];
                jeo.Satir(x.Ad, x.Yontem, x.Cihaz, x.Tarih, x.SerimBoyuM, i + 1, t.KalinlikM, t.VpMs, t.VsMs, t.YogunlukTm3);
            }
        }
        liste.Add(jeo);
        var teblig = new XlsxSayfa { Ad = listEn ? "Regulation_Checker" : "13_Teblig_Bekcisi" };
        teblig.Satir("Kod", listEn ? "Rule" : "Kural", listEn ? "Article" : "Madde", listEn ? "Status" : "Durum", listEn ? "Point" : "Sondaj", listEn ? "Explanation" : "Açıklama");
        // Each finding returned by the regulation check becomes one row, and its status enum is
        // written as text.
        foreach (var b in TebligBekcisi.Denetle(p))
        {
            teblig.Satir(b.Kod, b.Kural, b.Madde, b.Durum.ToString(), b.Sondaj, b.Aciklama);
        }
        liste.Add(teblig);
        return liste;
    }

    public static XlsxSayfa SptSayfasi(VeriRaporuProjesi p)
    {
        var listEn = QuadeLin.Ortak.OrtakDil.IngilizceMi;
        var spt = new XlsxSayfa { Ad = "03_SPT" };
        spt.Satir(
            listEn ? "Point" : "Kuyu/Sondaj",
            listEn ? "Depth" : "Derinlik",
            "SPT_1",
            "SPT_2",
            "SPT_3",
            "N",
            listEn ? "Refusal" : "Ret",
            listEn ? "Full penetration" : "Tam Penetra-syon(cm)",
            listEn ? "Sample taken" : "Numune Alındı");
        foreach (var x in p.Sondajlar)
        {
            // SPT rows are sorted by depth within each borehole, while the boreholes themselves
            // stay in list order. The three increment cells come from KademeHucre with index 0, 1
            // and 2.
            foreach (var s in x.Sptler.OrderBy(k => k.DerinlikM))
                spt.Satir(x.Ad, s.DerinlikM, SptGosterim.KademeHucre(s, 0),
                    SptGosterim.KademeHucre(s, 1), SptGosterim.KademeHucre(s, 2),
                    s.N, s.Refu ? 1 : 0, s.RefuPenetrasyonCm, s.NumuneAlindi ? 1 : 0);
        }
        return spt;
    }

    public static XlsxSayfa KarotSayfasi(VeriRaporuProjesi p)
    {
        var listEn = QuadeLin.Ortak.OrtakDil.IngilizceMi;
        var karot = new XlsxSayfa { Ad = listEn ? "Core_Runs" : "05_Karot_Manevra" };
        karot.Satir(
            listEn ? "Point" : "Kuyu/Sondaj",
            listEn ? "From" : "Üst",
            listEn ? "To" : "Alt",
            listEn ? "Run length (m)" : "Manevra Boyu(m)",
            listEn ? "Total core (cm)" : "Toplam Karot(cm)",
            listEn ? "Sound core (cm)" : "Sağlam Karot(cm)",
            "RQD-10cm Toplamı(cm)",
            "TCR (%)",
            "SCR (%)",
            "RQD (%)",
            listEn ? "RQD class" : "RQD Sınıfı",
            listEn ? "Broken /30 cm" : "Kırık/30 cm",
            listEn ? "Weathering" : "Ayrışma",
            listEn ? "Durability" : "Dayanım");
        foreach (var x in p.Sondajlar)
        {
            // The RQD class cell is derived from the RQD percentage through Ek5Siniflar.RqdSinifi,
            // next to the raw values.
            foreach (var k in x.Karotlar)
                karot.Satir(x.Ad, k.UstM, k.AltM, k.ManevraBoyuM, k.ToplamKarotCm, k.SaglamKarotCm,
                    k.Rqd10CmToplamiCm, k.TcrYuzde, k.ScrYuzde, k.RqdYuzde,
                    Ek5Siniflar.RqdSinifi(k.RqdYuzde), k.KirikPer30Cm, k.AyrismaDerecesi, k.Dayanimlilik);
        }

        return karot;
    }
    public static XlsxSayfa PresiyometreSayfasi(VeriRaporuProjesi p)
    {
        var listEn = QuadeLin.Ortak.OrtakDil.IngilizceMi;
        var pres = new XlsxSayfa { Ad = listEn ? "Pressuremeter" : "06_Presiyometre" };
        pres.Satir(listEn ? "Point" : "Kuyu/Sondaj", listEn ? "Depth (m)" : "Derinlik (m)", "Em (kg/cm2)", "Pl (kg/cm2)",
            "Pl-P0 (kg/cm2)", listEn ? "Type" : "Tip");
        foreach (var x in p.Sondajlar)
        {
            foreach (var d in x.Presiyometreler)
            {
                // A net limit pressure of zero or below is written as an empty cell rather than as
                // the number.
                pres.Satir(x.Ad, d.DerinlikM, d.EmKgCm2, d.PlKgCm2, d.PlNetKgCm2 > 0 ? d.PlNetKgCm2 : null, d.Tip);
            }
        }

        // The other in-situ tests are appended in a second pass, after the pressuremeter rows of
        // every borehole. Each uses its top depth as the depth, leaves the three pressure cells
        // empty, and puts the type and result text in the last column.
        foreach (var x in p.Sondajlar)
        {
            foreach (var d in x.DigerDeneyler)
            {
                pres.Satir(x.Ad, d.UstM, null, null, null, d.Tur + " — " + d.Sonuc);
            }
        }

        return pres;
    }
    
    public static XlsxSayfa LabSayfasi(VeriRaporuProjesi p)
    {
        var listEn = QuadeLin.Ortak.OrtakDil.IngilizceMi;
        var lab = new XlsxSayfa { Ad = listEn ? "Lab_Tests" : "08_Laboratuvar" };
        lab.Satir(listEn ? "Sample code" : "Numune Kodu", listEn ? "From (m)" : "Üst (m)", listEn ? "To (m)" : "Alt (m)",
            "SİU(%)", "Doğal BHA(t/m3)", "Kuru BHA(t/m3)", "Özgül Ağırlık(t/m3)",
            "Boşluk Oranı(-)", "LL (%)", "PL (%)", "PI (%)", "Non-Plastik", "No.4 Kalan(% )",
            "No.200 Geçen(% )", listEn ? "Clay (<0.002mm) (%)" : "Kil (<0.002mm)(% )", "Cu(-)", "Cc(-)", "USCS(Foy)", "USCS(ICS)",
            listEn ? "Direct shear c (kPa)" : "Kesme Kutusu c(kPa)", "Phi(deg)", listEn ? "Triaxial type" : "Üç Eksenli Tür", "c(kPa)", "Phi(deg)", "cu (kPa)",
            "qu (kPa)", "Cc(-)", "Cr", "Ön Konsolidasyon(kPa)", "Cv(m2/yıl)", listEn ? "Swell pressure (kPa)" : "Şişme Basıncı(kPa)", listEn ? "Swell (%)" : "Şişme(%)",
            "Nokta Yükü Is50(MPa)", "UCS (MPa)", "Kaya BHA(t/m3)", "pH", "Sülfat(mg/L)", "Klorür(mg/L)", listEn ? "Organic (%)" : "Organik(%)",
            listEn ? "Lab report no" : "Lab Rapor No");
        foreach (var r in p.LabSonuclari)
        {
            // The sample's depth range is looked up by its identity; when that lookup returns
            // null, the From and To cells stay empty.
            var k = p.NumuneDerinligi(r.NumuneKimligi);
            // The USCS(Foy) column is the stored value, while USCS(ICS) is computed from the
            // result itself by UscsSiniflama.Sinifla.
            lab.Satir(r.NumuneKimligi, k?.Item1, k?.Item2, r.SuMuhtevasiYuzde, r.DogalBhaTm3, r.KuruBhaTm3,
                r.OzgulAgirlik, r.BoslukOrani, r.LL, r.PL, r.PI, r.NonPlastik ? 1 : 0, r.No4KalanYuzde, r.No200GecenYuzde,
                r.KilYuzde, r.Cu, r.Cc, r.UscsFoy, UscsSiniflama.Sinifla(r).Sembol, r.KesmeKutusuCKpa, r.KesmeKutusuPhiDerece, r.UcEksenliTur,
                r.UcEksenliCKpa, r.UcEksenliPhiDerece, r.UcEksenliCuKpa, r.SerbestBasincQuKpa, r.KonsolidasyonCc,
                r.KonsolidasyonCr, r.OnKonsolidasyonKpa, r.CvM2Yil, r.SismeBasinciKpa, r.SismeYuzdesi, r.NoktaYukuIs50Mpa,
                r.KayaUcsMpa, r.KayaBhaTm3, r.Ph, r.SulfatMgL, r.KlorurMgL, r.OrganikMaddeYuzde, r.LabRaporNo);
        }
        return lab;
    }
    public static XlsxSayfa LogSayfasi(VeriRaporuProjesi p, Sondaj x)
    {
        var listEn = QuadeLin.Ortak.OrtakDil.IngilizceMi;
        // Slashes in the borehole name become hyphens, so "SK/1" gives the sheet name "Log_SK-1";
        // both language branches use the same prefix.
        var log = new XlsxSayfa { Ad = (listEn ? "Log_" : "Log_") + x.Ad.Replace('/', '-') };
        log.Satir(listEn ? "Test type" : "Deney Türü", x.Ad, p.Kunye.ProjeAdi);
        log.Satir(listEn ? "Surface elev. (m)" : "Ağız Kotu(m)", x.AgizKotuM, listEn ? "Depth (m)" : "Derinlik (m)", DerinlikM(x), listEn ? "Start / end" : "Başlama / Bitiş", x.BaslamaTarihi, x.BitisTarihi);
        log.Satir(listEn ? "Drilling machine" : "Makine Tipi", x.MakineTipi, listEn ? "Method" : "Yöntem", x.Yontem, listEn ? "Driller" : "Sondör", x.Sondor, listEn ? "Engineer" : "Mühendis", x.SorumluJeolojiMuhendisi);
        log.Satir(listEn ? "Final depth (m)" : "Son Yaş(m)", x.SonGarnerexM, listEn ? "Casing (m)" : "Muhafaza Borusu(m)", x.MuhafazaBorusuM, listEn ? "Lat/Long elev (m)" : "Enlem/Boylam elev(m)", x.Enlem, x.Boylam);
        // An empty row separates the header block from the depth table.
        log.Satir();
        log.Satir(listEn ? "Depth (m)" : "Derinlik (m)", listEn ? "Elevation (m)" : "Kot (m)", listEn ? "Sample code" : "Numune Kodu", "SPT_1", "SPT_2", "SPT_3", "N",
            "Em (kg/cm2)", "Pl (kg/cm2)", "TCR (%)", "SCR (%)", "RQD (%)",
            listEn ? "Weathering" : "Ayrışma", listEn ? "Unit code" : "Birim Kodu", "Unified Symbol", listEn ? "Description" : "Deskripsiyon");
        var toplamDerinlik = DerinlikM(x);
        // The loop walks 0.5 m intervals and clips the last one at total depth. For 1.2 m, the
        // intervals are 0–0.5, 0.5–1.0 and 1.0–1.2. The 1e-9 margin stops floating-point
        // accumulation from adding a zero-width interval at the end. A depth of 0 gives no table
        // rows.
        for (double u = 0; u < toplamDerinlik - 1e-9; u += 0.5)
        {
            var bitis = Math.Min(toplamDerinlik, u + 0.5);
            double orta = (u + bitis) / 2d;
            // The layer is taken at the interval midpoint, so the 1.0–1.2 interval looks up depth
            // 1.1.
            var t = x.TabakaBul(orta);
            var lk = Ek6Lejant.Bul(t?.LejantId);
            // An SPT is placed by its depth plus 0.225 m. An SPT at 1.3 m checks 1.525, which
            // lands in the 1.5–2.0 interval. Only the first match per interval is shown.
            var spt = x.Sptler.FirstOrDefault(k => k.DerinlikM + 0.225 >= u && k.DerinlikM + 0.225 < bitis);
            // Pressuremeter and core rows are matched by their top depth falling in [u, bitis);
            // again only the first match appears.
            var pres = x.Presiyometreler.FirstOrDefault(k => k.DerinlikM >= u && k.DerinlikM < bitis);
            var karot = x.Karotlar.FirstOrDefault(k => k.UstM >= u && k.UstM < bitis);
            // Samples are matched by the midpoint of their range, and all matches are joined as
            // "type-number" separated by commas.
            string numuneKodlari = string.Join(", ", x.Numuneler
                .Where(k => (k.UstM + k.AltM) / 2 >= u && (k.UstM + k.AltM) / 2 < bitis)
                .Select(k => k.TurKisaltma + "-" + k.No));
            // The description is written only on the row whose start lies within 0.26 m of the
            // layer top. For a layer starting at 2.3 m, the 2.0 row differs by 0.3 and is skipped,
            // while the 2.5 row differs by 0.2 and gets the text.
            bool ustBaslangic = t != null && Math.Abs(t.UstM - u) < 0.26;
            // The elevation cell is surface elevation minus interval top, so 100 minus 2.5 gives
            // 97.5. The weathering cell is shown as a Roman numeral only when the degree is above
            // zero.
            log.Satir(u, x.AgizKotuM - u, numuneKodlari,
                spt == null ? (object?)null : SptGosterim.KademeHucre(spt, 0),
                spt == null ? (object?)null : SptGosterim.KademeHucre(spt, 1),
                spt == null ? (object?)null : SptGosterim.KademeHucre(spt, 2),
                spt == null ? (object?)null : SptGosterim.NMetni(spt),
                pres?.EmKgCm2, pres?.PlKgCm2, karot?.TcrYuzde, karot?.ScrYuzde, karot?.RqdYuzde,
                karot != null && karot.AyrismaDerecesi > 0 ? Ek5Siniflar.Roma(karot.AyrismaDerecesi) : (object?)null, lk?.Kod,
                t?.Uscs, ustBaslangic && t != null ? (string.IsNullOrWhiteSpace(t.Tanim) ? Deskripsiyon.Uret(x, t, p.LabSonuclari) : t.Tanim) : null);
        }
        // A closing row repeats the total depth used for the intervals.
        log.Satir(listEn ? "Total depth" : "Toplam Derinlik", toplamDerinlik);
        return log;
    }
    /// <summary>
    /// Builds one log sheet per borehole, in borehole list order.
    /// </summary>
    public static List<XlsxSayfa> Loglar(VeriRaporuProjesi p) => p.Sondajlar.Select(x => LogSayfasi(p, x)).ToList();

    /// <summary>
    /// Saha ve laboratuvar deney sayfalarını verir: SPT, Presiyometre (diğer kuyu içi
    /// deneyler dâhil), Karot Manevra ve Laboratuvar Sonuçları.
    /// </summary>
    public static List<XlsxSayfa> Deneyler(VeriRaporuProjesi p) => [SptSayfasi(p), PresiyometreSayfasi(p), KarotSayfasi(p), LabSayfasi(p)];

    /// <summary>
    /// Uses the recorded depth when it is positive and falls back to TabakaDerinligiM otherwise.
    /// For example, a recorded 0 with TabakaDerinligiM of 12 gives 12.
    /// </summary>
    private static double DerinlikM(Sondaj c) => c.DerinlikM > 0 ? c.DerinlikM : c.TabakaDerinligiM;
}
