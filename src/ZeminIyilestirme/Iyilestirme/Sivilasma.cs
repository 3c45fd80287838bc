/*
 * Produces the post-improvement liquefaction report from a project model. It copies the settings
 * into the result and takes the area ratio Ar from AlanDegistirme.Hesapla. It then returns early
 * with a note when the earthquake effect is off, there are no columns or soil, the area was not
 * computed, the method is injection or the layout is a box. Otherwise it derives Gr from the
 * improvement material's G over the soil's thickness-weighted G in the column zone and computes Kg
 * by each method. SatirOlustur then builds one row per checked SPT record, or per checked layer
 * when none exists, repeating the Kg calculation with each row's own values. Finally rows above
 * the foundation base or water level, or with a non-liquefiable code, are excluded from the
 * decision before the verdict note is added.
 */
using System;
using System.Linq;
using QuadeLin.Ortak;
using ZeminIyilestirme.Domain;
namespace ZeminIyilestirme.Iyilestirme
{
/// <summary>
/// Islah sonrasında sıvılaşmaya karşı güvenlik sayısının yeterliliğinin denetlenmesi. Kayma gerilmesi
/// azaltma katsayısı Kg seçilen yönteme göre (Baez-Martin, Rayamajhi, ara değer) hesaplanır; satırlar
/// SPT kayıtlarından ya da tabaka ortalarından oluşturulur.
/// </summary>
public static class Sivilasma
{
    /// <summary>Proje modeli üzerinden sıvılaşma raporunu verir.</summary>
    public static SivilasmaSonucu Hesapla(ProjeModeli proje)
    {
        // AzaltmaKapali is the negation of the setting, so true means Kg is forced to 1.0 both
        // here and in every in-zone row.
        var sonuc = new SivilasmaSonucu
        {
            Tanim = proje.Ayarlar.ArTanimi,
            Payda = proje.Ayarlar.ArPaydasi,
            Yontem = proje.Ayarlar.KgYontemi,
            RayamajhiBelirleyici = proje.Ayarlar.IkisiDeIkenRayamajhiBelirleyici,
            Lambda = proje.Ayarlar.KgAraDegerLambda,
            GerekliFs = proje.Ayarlar.SivilasmaGerekliFs,
            AzaltmaKapali = !proje.Ayarlar.KaymaGerilmesiAzaltmasiUygulansin
        };

        // The area values are set before any early return, so even a report that stops early
        // carries AlanM2, KolonAlaniM2 and Ar.
        var alan = AlanDegistirme.Hesapla(proje);
        sonuc.AlanM2 = alan.AlanM2; sonuc.KolonAlaniM2 = alan.KolonAlaniM2; sonuc.Ar = alan.Ar;

        // The exits run in order: earthquake off, no columns, no soil. Each adds one note and
        // returns before any Kg or rows exist.
        if (!proje.Ayarlar.DepremEtkisiHesabaKatilsin)
        {
            sonuc.Notlar.Add(OrtakDil.K(ZiAnahtarlar.SivilasmaKapali));
            return sonuc;
        }
        if (proje.Kolonlar.Count == 0) { sonuc.Notlar.Add(ZiAnahtarlar.SivilasmaKolonsuz); return sonuc; }
        if (!proje.Zemin.Var) { sonuc.Notlar.Add(ZiAnahtarlar.SivilasmaZeminsiz); return sonuc; }

        // The area notes are only added once the three checks above pass. A failed area
        // calculation then ends the report with those notes alone.
        sonuc.Notlar.AddRange(alan.Notlar);
        if (!alan.Hesaplandi) return sonuc;

        // Enjeksiyonda ve kutu (kapalı ızgara) düzeninde Kg ile değerlendirme yapılmaz.
        if (proje.Yontem == IyilestirmeYontemi.Enjeksiyon)
        {
            sonuc.KgIleDegerlendirilemez = true;
            sonuc.KgUygunsuzlukNedeni = ZiAnahtarlar.KgEnjeksiyonUygulanmaz;
            sonuc.Notlar.Add(sonuc.KgUygunsuzlukNedeni);
            return sonuc;
        }
        if (alan.KutuDuzen)
        {
            sonuc.KgIleDegerlendirilemez = true;
            sonuc.KgUygunsuzlukNedeni = AlanDegistirme.KutuNotu();
            sonuc.Notlar.Add(sonuc.KgUygunsuzlukNedeni);
            return sonuc;
        }

        // Islah malzemesinin kayma modülü (kPa)
        sonuc.GJetKpa = proje.Yontem switch
        {
            IyilestirmeYontemi.JetGrout => proje.Jet.GKpa,
            IyilestirmeYontemi.Dsm => proje.Dsm.GKpa,
            IyilestirmeYontemi.TasKolon => proje.TasKolon.GKpa,
            _ => 0.0
        };
        // A missing material G only adds a note and does not stop the calculation. Gr then becomes
        // 0, so the Baez-Martin Kg is 1/(1-Ar), for example 1.25 when Ar is 0.2.
        if (sonuc.GJetKpa <= 1e-9) sonuc.Notlar.Add(ZiAnahtarlar.KgGjetYok);

        // Islah bölgesi maksimum üst kotu ve minimum alt kotu
        double bolgeUst = proje.Kolonlar.Max(k => k.UstKotM);
        // The zone spans from the highest column top to the lowest column bottom, even if
        // individual columns are shorter.
        double bolgeAlt = proje.Kolonlar.Min(k => k.AltKotM);

        // Bölgedeki zeminin ortalama kayma modülü G_mevcut (kPa)
        double kalinlik = 0, gTop = 0;
        foreach (var t in proje.Zemin.Tabakalar)
        {
            // Each layer is clipped to the zone. For a layer from 10 to 2 and a zone from 8 to 4,
            // only 4 m contribute 4·G to the weighted sum; layers fully outside are skipped.
            double ust = Math.Min(t.UstKotM, bolgeUst), alt = Math.Max(t.AltKotM, bolgeAlt);
            if (ust <= alt) continue;
            kalinlik += ust - alt;
            gTop += (ust - alt) * t.GKpa;
        }
        sonuc.GZeminKpa = kalinlik > 1e-9 ? gTop / kalinlik : 0.0;
        // A zero average G, meaning no layer overlaps the zone or the layers have no G, ends the
        // report before Gr is formed, so nothing divides by zero.
        if (sonuc.GZeminKpa <= 1e-9) { sonuc.Notlar.Add(ZiAnahtarlar.KgGzeminYok); return sonuc; }

        sonuc.Gr = sonuc.GJetKpa / sonuc.GZeminKpa;
        // This is the Baez-Martin denominator Ar·Gr + (1-Ar). For example, Ar=0.25 and Gr=20 give
        // 5.75, so Kg≈0.174.
        double paydaKg = sonuc.Ar * sonuc.Gr + (1.0 - sonuc.Ar);
        if (paydaKg <= 1e-9) { sonuc.Notlar.Add(ZiAnahtarlar.SivilasmaPaydaSifir); return sonuc; }

        sonuc.KgBaez = 1.0 / paydaKg;
        double gamaR = KgYontemiAdlari.GamaR(sonuc.Gr);
        // Rayamajhi scales Gr by GamaR(Gr). Unlike the Baez-Martin form above, this denominator is
        // not checked against zero here.
        sonuc.KgRayamajhi = 1.0 / (sonuc.Ar * gamaR * sonuc.Gr + (1.0 - sonuc.Ar));
        sonuc.HesapGamaR = KgYontemiAdlari.HesapGamaR(sonuc.Yontem, sonuc.Gr, sonuc.Lambda, sonuc.RayamajhiBelirleyici);
        double kgAra = 1.0 / (sonuc.Ar * sonuc.HesapGamaR * sonuc.Gr + (1.0 - sonuc.Ar));

        sonuc.Kg = sonuc.Yontem switch
        {
            KgYontemi.BaezMartin => sonuc.KgBaez,
            KgYontemi.Rayamajhi => sonuc.KgRayamajhi,
            KgYontemi.AraDeger => kgAra,
            _ => sonuc.RayamajhiBelirleyici ? sonuc.KgRayamajhi : sonuc.KgBaez  // Otomatik
        };
        // Azaltma kapalıysa Kg = 1.0: kayma gerilmesi azaltılmadan değerlendirilir.
        if (sonuc.AzaltmaKapali) sonuc.Kg = 1.0;

        sonuc.Notlar.Add(string.Format(ZiAnahtarlar.SivilasmaKgEs, sonuc.GJetKpa, sonuc.GZeminKpa, sonuc.Gr));
        sonuc.Notlar.Add(OrtakDil.K(ZiAnahtarlar.SivilasmaKgBaez));
        sonuc.Notlar.Add(string.Format(ZiAnahtarlar.SivilasmaKgBaezKrl, sonuc.Ar, sonuc.Gr, 1.0 - sonuc.Ar, sonuc.KgBaez));
        sonuc.Notlar.Add(string.Format(ZiAnahtarlar.SivilasmaKgRayamajhi, gamaR, sonuc.KgRayamajhi));
        sonuc.Notlar.Add(!sonuc.AzaltmaKapali
            ? sonuc.Yontem is KgYontemi.AraDeger
                ? string.Format(ZiAnahtarlar.SivilasmaKgAraDeger, sonuc.Lambda, sonuc.HesapGamaR, gamaR, sonuc.Kg)
                : string.Format(ZiAnahtarlar.SivilasmaKgSecilmis, KgYontemiAdlari.Ad(sonuc.Yontem), sonuc.Kg)
            : ZiAnahtarlar.SivilasmaKgAzaltilmaz);
        // Reductions above 30% add a warning. For example, Kg=0.6 gives 40%, and 0.7 and 0.9 are
        // passed to the note as fixed values.
        double kgAzalma = 1.0 - sonuc.Kg;
        if (kgAzalma > 0.30 + 1e-9)
            sonuc.Notlar.Add(OrtakDil.K(ZiAnahtarlar.SivilasmaKgCvHata, kgAzalma * 100.0, 0.7, 0.9));
        if (sonuc.Yontem is KgYontemi.BaezMartin && sonuc.Gr > 10.0)
            sonuc.Notlar.Add(OrtakDil.K(ZiAnahtarlar.SivilasmaKgBaezSinir));
        // The Gr>10 note is added under every method, and Baez-Martin gets its extra note above as
        // well.
        if (sonuc.Gr > 10.0) sonuc.Notlar.Add(OrtakDil.K(ZiAnahtarlar.SivilasmaKgGrSinir, sonuc.Gr));

        // Satırlar SPT kayıtlarından ya da tabakalardan oluşturulur
        sonuc.SptKotundan = proje.Zemin.SptKayitlari.Any(s => s.Denetlenir);
        // A single checked SPT record is enough to switch all rows to SPT elevations; layers then
        // provide only name, G and code.
        if (sonuc.SptKotundan)
        {
            // SPT kotundan: her denetlenen SPT kaydı için, yukarıdan aşağı bir satır
            foreach (SptKaydi spt in proje.Zemin.SptKayitlari.Where(s => s.Denetlenir).OrderByDescending(s => s.KotM))
            {
                ZeminTabakasi tabaka = proje.Zemin.KottakiTabaka(spt.KotM);
                // Zone membership is inclusive at both ends within 1e-9.
                bool bolgede = spt.KotM <= bolgeUst + 1e-9 && spt.KotM >= bolgeAlt - 1e-9;
                // When no layer is found at the SPT elevation, the row uses the average-layer name
                // key and the zone's averaged G.
                SivilasmaSatiri s = SatirOlustur(spt.No, spt.KotM, proje.Zemin.Derinlik(spt.KotM),
                    tabaka?.Ad ?? ZiAnahtarlar.SivilasmaOrtalamaTabaka, spt.N, spt.KotM, spt.KotM,
                    tabaka?.GKpa ?? sonuc.GZeminKpa, bolgede, spt.TrKpa, spt.TDepremKpa, sonuc, bolgeUst, bolgeAlt);
                s.SivilasmazKodu = SivilasmaDuyarliligi.Kod(spt, tabaka);
                sonuc.Satirlar.Add(s);
            }
        }
        else
        {
            // Tabakalı tip: her tabakanın üstten aşağı, dikey ortasındaki bir nokta
            foreach (ZeminTabakasi t in proje.Zemin.Tabakalar.OrderByDescending(t => t.UstKotM))
            {
                if (!t.SivilasmaDenetlenir) continue;
                double orta = (t.UstKotM + t.AltKotM) / 2.0;
                bool bolgede = orta <= bolgeUst + 1e-9 && orta >= bolgeAlt - 1e-9;
                // Layer rows use SPT number 0, the layer midpoint as elevation, and the layer's
                // average SPT as N.
                SivilasmaSatiri s = SatirOlustur(0, orta, proje.Zemin.Derinlik(orta), t.Ad, proje.Zemin.OrtalamaSpt(t),
                    t.UstKotM, t.AltKotM, t.GKpa, bolgede, t.TrKpa, t.TDepremKpa, sonuc, bolgeUst, bolgeAlt);
                s.SivilasmazKodu = SivilasmaDuyarliligi.Kod(null, t);
                sonuc.Satirlar.Add(s);
            }
        }

        // With no checked SPT records or layers there is nothing to decide, so the report ends
        // with a note.
        if (sonuc.Satirlar.Count == 0) { sonuc.Notlar.Add(OrtakDil.K(ZiAnahtarlar.SivilasmaSatirsiz)); return sonuc; }

        // Temel alt kotunun ya da su seviyesinin üstündeki ve sıvılaşmaz kodlu satırlar karar dışı tutulur.
        bool suSeviyesiTanimli = !double.IsNaN(proje.Zemin.SuKotuM);
        double temelAltKot = proje.Temel.TemelAltKotuM;
        // The checks are exclusive and ordered: foundation base first, then water level, then the
        // code. Each row therefore gets one reason only.
        foreach (SivilasmaSatiri s in sonuc.Satirlar)
        {
            if (s.KotM > temelAltKot + 1e-9)
            {
                s.KararDisi = true;
                s.KararDisiNedeni = ZiDil.C(ZiAnahtarlar.SivilasmaKkpDisi);
            }
            else if (suSeviyesiTanimli && s.KotM > proje.Zemin.SuKotuM + 1e-9)
            {
                s.KararDisi = true;
                s.KararDisiNedeni = ZiDil.C(ZiAnahtarlar.SivilasmaSuDisi);
            }
            else if (!string.IsNullOrWhiteSpace(s.SivilasmazKodu))
            {
                s.KararDisi = true;
                s.DuyarsizKararDisi = true;
                s.KararDisiNedeni = SivilasmaDuyarliligi.Not(s.SivilasmazKodu);
                // Code-excluded rows have their note replaced rather than extended, and continue
                // skips the suffix added below.
                s.Not = s.KararDisiNedeni + ZiDil.C(ZiAnahtarlar.SivilasmaDuyarsizEk);
                continue;
            }

            // The exclusion reason is appended to the note that SatirOlustur already wrote for the
            // row.
            if (s.KararDisi) s.Not = s.Not + ZiDil.C(ZiAnahtarlar.SivilasmaKararDisiEk) + s.KararDisiNedeni;
        }

        if (!suSeviyesiTanimli)
            sonuc.Notlar.Add(OrtakDil.K(ZiAnahtarlar.SivilasmaSuYok));
        if (sonuc.YassKaziKararDisiAdet > 0)
            sonuc.Notlar.Add(OrtakDil.K(ZiAnahtarlar.SivilasmaKararDisiSayisi, sonuc.YassKaziKararDisiAdet));
        if (sonuc.DuyarsizAdet > 0)
            sonuc.Notlar.Add(OrtakDil.K(ZiAnahtarlar.SivilasmaDuyarsizSayisi, sonuc.DuyarsizAdet));

        sonuc.Notlar.Add(sonuc.SptKotundan
            ? string.Format(ZiAnahtarlar.SivilasmaSptYontem, sonuc.Satirlar.Count)
            : string.Format(ZiAnahtarlar.SivilasmaTabakaYontem, sonuc.Satirlar.Count) + ZiAnahtarlar.SivilasmaTabakaYontemBolge);

        string kaynak = sonuc.SptKotundan ? ZiAnahtarlar.SivilasmaKaynakSptEk : ZiAnahtarlar.SivilasmaKaynakTabakaEk;
        sonuc.Notlar.Add(sonuc.Yeterli
            ? string.Format(ZiAnahtarlar.SivilasmaSonucYeterli, sonuc.Satirlar.Count, kaynak, sonuc.GerekliFs)
            : string.Format(ZiAnahtarlar.SivilasmaSonucYetersiz, sonuc.KalanSivilasma, kaynak.TrimEnd('ı', 'n', 'u', 'i'), sonuc.GerekliFs) + ZiAnahtarlar.SivilasmaYetersizEk);

        return sonuc;
    }

    /// <summary>
    /// Builds one row and sets its Kg, Omega and column shear in one of three ways. An in-zone row
    /// with reduction off has Kg=1 and column shear equal to the earthquake shear. An in-zone row
    /// with soil G is computed by the chosen method. Every other row has Kg=1 and no column shear.
    /// </summary>
    private static SivilasmaSatiri SatirOlustur(int sptNo, double kotM, double derinlikM, string tabakaAdi, double n,
        double ustKot, double altKot, double gZeminKpa, bool bolgede, double trKpa, double tDepremKpa, SivilasmaSonucu sonuc,
        double bolgeUst, double bolgeAlt)
    {
        var s = new SivilasmaSatiri
        {
            SptNo = sptNo, KotM = kotM, DerinlikM = derinlikM, TabakaAdi = tabakaAdi, N = n,
            UstKotM = ustKot, AltKotM = altKot, IyilestirilmisBolgede = bolgede, Ar = sonuc.Ar,
            GZeminKpa = gZeminKpa, GJetKpa = sonuc.GJetKpa, TrKpa = trKpa, TDepremKpa = tDepremKpa
        };

        // Islah bölgesinde azaltma kapalıysa Kg = 1.0; kolon kayma gerilmesi deprem kayma gerilmesine eşittir.
        if (bolgede && sonuc.AzaltmaKapali)
        {
            s.KgBaez = 1.0;
            s.KgRayamajhi = 1.0;
            s.GamaR = 1.0;
            s.HesapGamaR = 1.0;
            s.Kg = 1.0;
            s.Omega = 1.0;
            s.KolonKaymaKpa = s.TDepremKpa;
        }
        else if (bolgede && gZeminKpa > 1e-9)
        {
            double kgPayda = sonuc.Ar * s.Gr + (1.0 - sonuc.Ar);
            // Each denominator falls back to Kg=1.0 when it is not positive, so a degenerate row
            // is left unreduced instead of failing.
            s.KgBaez = kgPayda > 1e-9 ? 1.0 / kgPayda : 1.0;

            s.GamaR = KgYontemiAdlari.GamaR(s.Gr);
            double kgPaydaR = sonuc.Ar * s.GamaR * s.Gr + (1.0 - sonuc.Ar);
            s.KgRayamajhi = kgPaydaR > 1e-9 ? 1.0 / kgPaydaR : 1.0;

            s.HesapGamaR = KgYontemiAdlari.HesapGamaR(sonuc.Yontem, s.Gr, sonuc.Lambda, sonuc.RayamajhiBelirleyici);
            double kgParaA = sonuc.Ar * s.HesapGamaR * s.Gr + (1.0 - sonuc.Ar);
            double kgAra = kgParaA > 1e-9 ? 1.0 / kgParaA : 1.0;

            s.Kg = sonuc.Yontem switch
            {
                KgYontemi.BaezMartin => s.KgBaez,
                KgYontemi.Rayamajhi => s.KgRayamajhi,
                KgYontemi.AraDeger => kgAra,
                _ => sonuc.RayamajhiBelirleyici ? s.KgRayamajhi : s.KgBaez
            };
            // Omega is the column's shear multiplier Kg·HesapGamaR·Gr. For example, Kg=0.2,
            // HesapGamaR=1 and Gr=20 give 4, so the column carries four times the earthquake
            // shear.
            s.Omega = s.Kg * s.HesapGamaR * s.Gr;
            s.KolonKaymaKpa = s.TDepremKpa * s.Omega;
        }
        else
        {
            // Islah bölgesi dışında ya da zemin G'si yoksa Kg = 1.0, kolona kayma aktarılmaz.
            s.KgBaez = 1.0;
            s.KgRayamajhi = 1.0;
            s.GamaR = 1.0;
            s.HesapGamaR = 1.0;
            s.Kg = 1.0;
            s.Omega = 1.0;
            s.KolonKaymaKpa = 0.0;
        }
        // A row is marked liquefying only when FsSonra falls below the required value by more than
        // 1e-9.
        s.SivilasmaVar = s.FsSonra < sonuc.GerekliFs - 1e-9;
        // The note template depends on the case: no reduction, outside the zone (quoting its
        // limits), or the full Kg breakdown.
        s.Not = bolgede && sonuc.AzaltmaKapali
            ? ZiDil.K(ZiAnahtarlar.SivilasmaSatirAzaltmasiz, s.FsSonra)
            : !bolgede
                ? ZiDil.K(ZiAnahtarlar.SivilasmaSatirDisEs, bolgeUst, bolgeAlt, s.FsSonra)
                : string.Format(ZiAnahtarlar.SivilasmaSatirKg, s.GJetKpa, s.GZeminKpa, s.Gr, s.Kg, tDepremKpa, s.TDepremAzaltilmisKpa, s.FsSonra);
        if (s.SivilasmaVar) s.Not += ZiDil.K(ZiAnahtarlar.SivilasmaSatirYetersiz, sonuc.GerekliFs);
        return s;
    }
}
}
