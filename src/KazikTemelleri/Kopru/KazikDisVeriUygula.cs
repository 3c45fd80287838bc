/*
 * Copies a soil-analysis payload (KazikDisVeri) into the pile-foundation project model and returns
 * the warning and information lines produced along the way. Uygula works in a fixed order: report
 * identity, soil layers and water level, liquefaction marks, negative-friction marks, settlement
 * profile, foundation area, column loads and the structure load built from them, site class and
 * method decision, then raft, depth, seismic, envelope and CPT values. Later steps read what
 * earlier steps wrote. For example, negative friction uses the liquefied layers and the current
 * pile elevations, and those elevations are only reset afterwards from the foundation depth.
 * ZarfTakimiKur later rebuilds a shared depth grid from the envelope records stored here,
 * interpolating with ZarfOkuma.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using KazikTemelleri.Domain;
using KazikTemelleri.Hesap;
using KazikTemelleri.Plan;
using KazikTemelleri.Proje;
using QuadeLin.Ortak;
using GerilmeDurumu = ZeminIyilestirme.Domain.GerilmeDurumu;
using AlanKaynagi = ZeminIyilestirme.Domain.AlanKaynagi;

namespace KazikTemelleri.Kopru;

/// <summary>
/// Uygulamalar arası "Zemin Analizi → okuyan program" yolunun ORTAK uygulayıcısı
/// (bağımlılıksız çekirdek; sarmalayıcıların hepsi BUNU çağırır — tek doğruluk kaynağı).
/// Rapor kimliği/künyesi de burada doldurulur.
/// </summary>
public static class KazikDisVeriUygula
{
    /// <summary>Negatif sürtünme takibinin başladığı konsolidasyon oturması eşiği [cm].</summary>
    public const double NegatifEsikCm = 1.0;

    /// <summary>
    /// Verinin ürettiği uyarı satırlarını döndürür (yoksa boş liste). Rapor kimliğini ve
    /// künyeyi de id.Kaynak satırı dahil doldurur/tazeler + varsa dış plan poligonundan temel
    /// alanı kurar (girilmiş alanı ezmez) + negatif sürtünme takibini bayraklar.
    /// </summary>
    public static List<string> Uygula(KazikProjeModeli m, KazikDisVeri v)
    {
        var u = new List<string>();
        // With no layers nothing in the model is touched, not even the source name or the identity
        // fields, and this single warning is the whole result.
        if (v.Tabakalar.Count == 0) { u.Add("Dış veride zemin tabakası yok; zemin modeli aktarılmadı."); return u; }

        // The stored source name is reused later in the note written by ZarfTakimiKur.
        m.DisVeriKaynagi = v.Kaynak;
        // Rapor kimliği: dış veride dolu gelen alanlar yazılır, boş gelenler mevcut değeri ezmez.
        var id = m.Kimlik;
        // Each KimligiYaz call writes only a non-blank, trimmed value, so a field that arrives
        // empty keeps whatever the model already held.
        KimligiYaz(v.ProjeAdi, k => id.ProjeAdi = k);
        KimligiYaz(v.Il, k => id.Il = k);
        KimligiYaz(v.Ilce, k => id.Ilce = k);
        KimligiYaz(v.Mahalle, k => id.Mahalle = k);
        KimligiYaz(v.Pafta, k => id.Pafta = k);
        KimligiYaz(v.Ada, k => id.Ada = k);
        KimligiYaz(v.Parsel, k => id.Parsel = k);
        KimligiYaz(v.ArsaAlaniM2, k => id.ArsaAlaniM2 = k);
        KimligiYaz(v.Enlem, k => id.Enlem = k);
        KimligiYaz(v.Boylam, k => id.Boylam = k);
        KimligiYaz(v.ArsaEgimi, k => id.ArsaEgimi = k);
        KimligiYaz(v.YapiKullanimi, k => id.YapiKullanimi = k);
        KimligiYaz(v.TasiyiciSistem, k => id.TasiyiciSistem = k);
        KimligiYaz(v.Muellif, k => id.Muellif = k);
        KimligiYaz(v.Firma, k => id.Firma = k);
        KimligiYaz(v.Isveren, k => id.Isveren = k);
        KimligiYaz(v.Mimar, k => id.Mimar = k);
        KimligiYaz(v.InsaatMuhendisi, k => id.InsaatMuhendisi = k);
        KimligiYaz(v.JeolojiMuhendisi, k => id.JeolojiMuhendisi = k);
        KimligiYaz(v.JeofizikMuhendisi, k => id.JeofizikMuhendisi = k);
        KimligiYaz(v.RaporTarihi, k => id.RaporTarihi = k);

        // "Kaynak" satırı (id.Kaynak) — veri gelmiş VE en az bir anlamlı kimlik alanı
        // kaydedilmişse düşülür.
        if (new[] { v.Il, v.Ilce, v.Mahalle, v.Pafta, v.Ada, v.Parsel, v.ProjeAdi, v.Muellif, v.Firma }
                .Any(s => !string.IsNullOrWhiteSpace(s)))
        {
            // The source line and summary are written only when at least one of these nine fields
            // is non-blank. Coordinates, slope, roles such as architect, or the report date alone
            // do not trigger it.
            id.Kaynak = "Rapor kimliği dış zemin analizi verisinden alınmıştır.";
            // An empty Kunye is replaced by a fallback text, and an empty Muellif is simply left
            // out of the sentence.
            u.Add("Rapor kimliği aktarıldı: " + (id.Kunye.Length > 0 ? id.Kunye : "tanımsız künye") +
                (id.Muellif.Length > 0 ? ", müellif: " + id.Muellif : "") + ".");
        }
        else
            u.Add(OrtakDil.K("disveri.kimlik-dogrudan-aktarildi"));

        // Existing layers are discarded, so the soil profile comes wholly from the payload.
        m.Zemin.Tabakalar.Clear();
        // Tabakalar üst derinliğe göre sıralanarak aktarılır.
        foreach (var t in v.Tabakalar.OrderBy(t => t.UstDerinlikM))
        {
            // Depths are positive downward. A layer from 2.0 m to 5.5 m gives thickness 3.5 m and
            // top elevation −2.0 m. A negative thickness (bottom above top) is skipped just like a
            // zero one.
            double kalinlik = t.AltDerinlikM - t.UstDerinlikM;
            if (kalinlik <= 1e-9) continue; // sıfır kalınlıklı tabaka modele girmez

            // Natural and saturated unit weights and the modulus fall back to 18, 20 and 20000
            // when they are zero or near zero, and N60 at or below 1e-9 becomes 0. Cu, φ, OCR, Cv,
            // drainage and Ip are copied unchecked.
            m.Zemin.Tabakalar.Add(new ZeminTabakasi
            {
                // Ad boş gelirse zemin kodu kullanılır.
                Ad = string.IsNullOrWhiteSpace(t.Ad)
                    ? t.ZeminKodu
                    : t.Ad,
                Sinif = SinifEsle(t.ZeminKodu, t.CuKpa, t.PhiDerece),
                // Sondaj üst referansı kot 0'dan başlar; alttaki tabakalar daha negatif kotlardadır.
                UstKotM = -t.UstDerinlikM, KalinlikM = kalinlik,
                // Zemin analizinden okunan fiziksel & laboratuvar özellikleri modele damgalanır (girdi olduğu gibi).
                GamaKnM3 = t.GamaDogalKnM3 > 1e-9 ? t.GamaDogalKnM3 : 18.0,   // doğal birim ağırlık [kN/m³]
                GamaDoyguKnM3 = t.GamaDoygunKnM3 > 1e-9 ? t.GamaDoygunKnM3 : 20.0, // doygun birim ağırlık [kN/m³]
                KohezyonKpa = t.CuKpa, SurtunmeAcisiDerece = t.PhiDerece,
                EKpa = t.EKpa > 1e-9 ? t.EKpa : 20000.0,   // [kPa]
                Spt = t.N60 > 1e-9 ? t.N60 : 0.0,          // N60 [-]
                Ocr = t.Ocr,                               // OCR [-]
                CvM2Yil = t.CvM2Yil,                       // Cv [m²/yıl]
                CiftDrenaj = t.CiftDrenaj,                 // çift drenaj [-]
                PlastisiteIndisi = t.PlastisiteIndisi,     // Ip [-]
            });
        }
        // NaN marks no groundwater. A water depth of 3 m becomes elevation −3 m.
        m.Zemin.SuKotuM = v.SuVar ? -v.SuDerinligiM : double.NaN;

        u.Add($"{m.Zemin.Tabakalar.Count} tabaka yerel modele aktarıldı (Cu, φ, γ, N, σp' zeminden okundu). Kaynak: {v.Kaynak}. Su: " +
              (v.SuVar ? $"{v.SuDerinligiM:0.##} m" : "yok"));

        // Holds the layers marked from liquefaction points. It later sets where the second
        // negative-friction pass starts and chooses the message wording.
        var kottakiSivilasmisTabakalar = new List<ZeminTabakasi>();
        // Elevations are turned back into depths with a 1e-9 tolerance at both ends. A point
        // exactly on a boundary therefore matches both adjoining layers, and only the first
        // liquefied point found for a layer is quoted.
        foreach (var tabaka in m.Zemin.Tabakalar)
        {
            // Tabakanın derinlik aralığına düşen ilk sıvılaşmış nokta tabakayı işaretler.
            var nokta = v.SivilasmaNoktalari
                .FirstOrDefault(n => n.Sivilasti &&
                    n.DerinlikM >= -tabaka.UstKotM - 1e-9 &&
                    n.DerinlikM <= -tabaka.AltKotM + 1e-9);
            if (nokta is null) continue;
            tabaka.Sivilasmis = true;
            tabaka.SivilasmaKaynagi = $"Ayrıntılı sıvılaşma takibi {nokta.DerinlikM:0.##} m derinlikte sıvılaşmış olarak işaretledi." +
                (string.IsNullOrWhiteSpace(nokta.Sonuc) ? "" : $" Sonuç: {nokta.Sonuc}.") +
                (string.IsNullOrWhiteSpace(nokta.Gerekce) ? "" : $" Gerekçe: {nokta.Gerekce}.");
            kottakiSivilasmisTabakalar.Add(tabaka);
        }

        // If the check returns notes, the list is filtered to layers still flagged Sivilasmis, so
        // a flag the check cleared no longer counts below. With no notes the list is kept as it
        // is.
        var bekci = SivilasmaBekcisi.Denetle(m.Zemin);
        if (bekci.Notlar.Count > 0)
        {
            u.AddRange(bekci.Notlar);
            kottakiSivilasmisTabakalar.RemoveAll(t => !t.Sivilasmis);
        }

        if (kottakiSivilasmisTabakalar.Count > 0)
            u.Add($"Sıvılaşma sonucundan {string.Join(", ", kottakiSivilasmisTabakalar.Select(t => $"“{t.Ad}”"))} tabaka(lar)ı işaretlendi; bu tabakaların içindeki kazık boyu için 9.2.4.1 sıfır alanı uygulanacak, sonuçları ayrı not olarak raporlanacak.");
        else if (v.SivilasmaNoktalari.Count > 0)
            u.Add("Sıvılaşma sonucundan kazık boyunda sıvılaşmış tabaka işaretlenmedi; ayrıntılı takip sonuçları sıvılaşma bölümünde not edilecek.");

        var notlar = new List<string>();
        // The layer found 0.01 m above the pile tip elevation is taken as the tip layer. Layers
        // whose top is at or below that layer's top never get negative friction.
        double kazikTabaniKotu = m.Kazik.AltKotM;
        var kazikTaban = m.Zemin.KottakiTabaka(kazikTabaniKotu + 0.01);
        // Negatif sürtünme: kazık taban tabakasının üstünde kalan, kazık gövdesiyle örtüşen ve
        // örtüşme ortası kazık orta kotunun üstünde olan tabakalar işaretlenir.
        double kazikUstKotu = m.Kazik.UstKotM - m.Kazik.BoyM * 0.5;
        // A layer qualifies when it lies above the tip layer, overlaps the shaft between pile top
        // and tip, and the midpoint of that overlap is above kazikUstKotu, which is the pile
        // mid-elevation. Example: top −2, length 20, tip −22, so mid −12. A layer from −4 to −10
        // overlaps over that whole span, its midpoint −7 is above −12, so it qualifies.
        bool GovdedeSurtunme(ZeminTabakasi t)
        {
            if (kazikTaban is not null && t.UstKotM <= kazikTaban.UstKotM + 1e-9) return false;
            double ust = Math.Min(t.UstKotM, m.Kazik.UstKotM);
            double alt = Math.Max(t.AltKotM, m.Kazik.AltKotM);
            if (ust - alt <= 1e-9) return false;
            return (ust + alt) / 2.0 > kazikUstKotu;
        }
        // Only a consolidation settlement of at least NegatifEsikCm flags undrained shaft layers.
        // Below that threshold this pass is skipped entirely.
        if (v.KonsolidasyonOturmaCm >= NegatifEsikCm)
        {
            foreach (var tabaka in m.Zemin.Tabakalar
                .Where(t => t.Durum == GerilmeDurumu.Drenajsiz && GovdedeSurtunme(t)))
            {
                tabaka.NegatifSurtunme = true;
                notlar.Add($"“{tabaka.Ad}”");
            }
        }

        // Takes the deepest bottom elevation among liquefied layers. Every shaft layer whose top
        // is at or above it is flagged whatever its drainage state, and layers already flagged are
        // skipped so no name is listed twice.
        double aktifBaslangic = kottakiSivilasmisTabakalar.Count > 0 ? kottakiSivilasmisTabakalar.Min(t => t.AltKotM) : double.NaN;
        if (!double.IsNaN(aktifBaslangic))
        {
            foreach (var tabaka in m.Zemin.Tabakalar.Where(t => t.UstKotM > aktifBaslangic - 1e-9 && GovdedeSurtunme(t)))
            {
                if (tabaka.NegatifSurtunme) continue;
                tabaka.NegatifSurtunme = true;
                notlar.Add($"“{tabaka.Ad}”");
            }
        }

        // The sentence quotes the consolidation value even when only liquefaction caused the
        // flags.
        if (notlar.Count > 0)
            u.Add($"Kazık gövdesinde sıkışan tabakalar {string.Join(", ", notlar)} tabaka(lar)ı işaretlendi. {v.KonsolidasyonOturmaCm:0.##} cm konsolidasyon oturması" +
                  (kottakiSivilasmisTabakalar.Count > 0 ? " ve sıvılaşma sonrası oturma" : " konservatif olarak") +
                  " uygulanacak; pozitif kazık sürtünmesi aşağı sürükleme derinliğine kadar sıfırlanacak ve etkin boy " +
                  (kazikTaban?.Ad ?? "taban bölgesi") +
                  " sonunda uzunluğunu kullanacaktır.");

        // The profile is rebuilt on every call with two points. Full settlement sits at depth 0
        // and falls to zero at the deepest undrained bottom (or the deepest layer if none is
        // undrained), never shallower than 1 m. Example: 12 cm with an undrained bottom at −8 m
        // gives (0 m, 0.12 m) and (8 m, 0).
        m.ZeminOturmaProfili.Clear();
        if (v.KonsolidasyonOturmaCm > 1e-9)
        {
            var hedefTabakalar = m.Zemin.Tabakalar.Where(t => t.Durum == GerilmeDurumu.Drenajsiz).ToList();
            double boyHedef = hedefTabakalar.Count > 0 ? -hedefTabakalar.Min(t => t.AltKotM) : -m.Zemin.Tabakalar.Min(t => t.AltKotM);
            m.ZeminOturmaProfili.Add(new OturmaNokta { DerinlikM = 0.0, OturmaM = v.KonsolidasyonOturmaCm / 100.0 });
            m.ZeminOturmaProfili.Add(new OturmaNokta { DerinlikM = Math.Max(1.0, boyHedef), OturmaM = 0.0 });
            u.Add(OrtakDil.K("disveri.zeminoturmaprofili-notu", v.KonsolidasyonOturmaCm, Math.Max(1.0, boyHedef)));
        }
        if (!string.IsNullOrWhiteSpace(v.KoordinatCercevesi))
            u.Add(OrtakDil.K("disveri.koordinatcercevesi-notu", v.KoordinatCercevesi));
        // A circular diameter builds the area only when the model has none, and the message passes
        // both the built polygon's area and πD²/4. Otherwise the existing area is kept and only a
        // note is added.
        if (v.DaireselTemelCapM > 1e-9 && !m.Alan.Var)
        {
            m.Alan = TemelAlani.Daire(v.DaireselTemelCapM, 0, 0, 0);
            m.Alan.Ad = "Dış veri yuvarlak radye alanı";
            u.Add(OrtakDil.K("disveri.temelalani-dairesel", v.DaireselTemelCapM, m.Alan.Koseler.Count,
                m.Alan.AlanM2, Math.PI * v.DaireselTemelCapM * v.DaireselTemelCapM / 4.0));
        }
        else if (v.DaireselTemelCapM > 1e-9)
            u.Add(OrtakDil.K("disveri.temelpoligonu-daire-gecti", v.DaireselTemelCapM, m.Alan.AlanM2));

        // Dış çizim poligonu, modelde temel alanı yoksa temel alanı olarak kurulur;
        // mevcut alan ezilmez, yalnız karşılaştırma notu düşülür.
        if (v.TemelPoligonu.Count >= 3)
        {
            // Because the circle step runs first, a circular diameter takes precedence, and the
            // drawn polygon then only produces the comparison note.
            if (!m.Alan.Var)
            {
                m.Alan = new TemelAlani
                {
                    Koseler = v.TemelPoligonu.Select(n => new Nk(n.X, n.Y)).ToList(),
                    Kaynak = AlanKaynagi.Cizimden,
                    Ad = "Dış çizim temel poligonu (CAD/DWG)",
                };
                m.Alan.Duzelt(1e-6);
                u.Add(OrtakDil.K("disveri.pas1-temel-aktarildi", m.Alan.AlanM2, m.Alan.Koseler.Count));
            }
            else
            {
                // The absolute value is compared, so the sign of the drawn polygon's computed area
                // does not affect the note.
                double cizimAlani = Geometri.Alan(v.TemelPoligonu.Select(n => new Nk(n.X, n.Y)).ToList());
                u.Add(OrtakDil.K("disveri.pas1-temel-mevcut-mismatch",
                    m.Alan.AlanM2, m.Alan.Koseler.Count, Math.Abs(cizimAlani), v.TemelPoligonu.Count));
            }
        }

        // Column loads are replaced, not merged with earlier ones.
        m.KolonYukleri.Clear();
        foreach (var k in v.KolonYukleri)
            m.KolonYukleri.Add(new KolonYuku { Ad = k.Ad, XM = k.XM, YM = k.YM, NKn = k.NKn, HxKn = k.HxKn, HyKn = k.HyKn, MxKnM = k.MxKnM, MyKnM = k.MyKnM });

        // Kolon yükü noktalarının temel alanı içinde kalıp kalmadığı denetlenir.
        if (m.KolonYukleri.Count > 0 && m.Alan.Var)
        {
            // Columns sitting exactly at the origin are left out of the inside/outside check.
            // Notes are added only when the check was computed and found points outside.
            var konum = YukKonumDenetimi.Denetle(
                m.KolonYukleri.Where(k => Math.Abs(k.XM) + Math.Abs(k.YM) > 1e-12)
                              .Select(k => (k.XM, k.YM, N: k.NKn)).ToList(),
                m.Alan.Koseler);
            if (konum.Hesaplandi && konum.DisaridaAdet > 0)
                u.AddRange(konum.Notlar);
        }

        // Kolon yüklerinden yapı yükü: uygulama noktası kazık grubunun ortalaması,
        // kazık yoksa temel alanı kutusunun merkezidir.
        if (m.KolonYukleri.Count > 0)
        {
            // The reference point is the average pile position. Without piles it is the centre of
            // the area's bounding box (Kutu items 1 and 3 for x, 2 and 4 for y), and without an
            // area it is the origin.
            double uygX = m.Kaziklar.Count > 0 ? m.Kaziklar.Average(k => k.X) : (m.Alan.Var ? (m.Alan.Kutu().Item1 + m.Alan.Kutu().Item3) / 2.0 : 0.0);
            double uygY = m.Kaziklar.Count > 0 ? m.Kaziklar.Average(k => k.Y) : (m.Alan.Var ? (m.Alan.Kutu().Item2 + m.Alan.Kutu().Item4) / 2.0 : 0.0);

            var yapi = new YapiYuku
            {
                UygulamaX = uygX,
                UygulamaY = uygY,
            };
            foreach (var k in m.KolonYukleri)
            {
                // Each column's axial load is moved to the reference point as extra moment. A 500
                // kN column 2 m on the +y side adds 1000 kNm to Mx, and 1 m on the −x side adds
                // −500 kNm to My.
                yapi.VKn += k.NKn; yapi.HxKn += k.HxKn; yapi.HyKn += k.HyKn;
                // Kolonun kendi eksen eğilme momentleri + kolon yükünün uygulama noktasına göre dışmerkezliği.
                yapi.MxKnM += k.MxKnM + k.NKn * (k.YM - uygY);
                yapi.MyKnM += k.MyKnM + k.NKn * (k.XM - uygX);
            }
            // The summed load replaces any previous G load outright.
            m.YapiYukleri.G = yapi;
            u.Add(OrtakDil.K("disveri.kolonyukleri-uygulandi",
                m.KolonYukleri.Count, yapi.VKn, yapi.MxKnM, yapi.MyKnM, uygX, uygY));
        }

        // Yerel zemin sınıfı ve Dts dış veride varsa modele yazılır.
        var yzs = YontemKapisi.SinifOku(v.YerelZeminSinifi);
        // An unknown class leaves the model's existing class untouched.
        if (yzs != YerelZeminSinifi.Bilinmiyor) m.YerelZeminSinifi = yzs;
        if (!string.IsNullOrWhiteSpace(v.Dts)) m.Dts = v.Dts.Trim();

        // Bina yüksekliği sınıfı; bina yüksekliği verilmişse sınıf yeniden hesaplanır.
        int bys = v.Bys;
        // Only values 1 to 8 are accepted. A building height then recomputes the class through
        // BysiTazele, and a change to a previously valid value is reported.
        if (bys is >= 1 and <= 8) m.Bys = v.Bys;
        if (v.BinaYuksekligiM > 1e-9)
        {
            m.BinaYuksekligiM = v.BinaYuksekligiM;
            int bysEski = m.Bys;
            var bysNot = m.BysiTazele();
            if (bysNot.Length > 0) u.Add(bysNot);
            if (bysEski is >= 1 and <= 8 && bysEski != m.Bys)
                u.Add(OrtakDil.K("disveri.bys-rapordan-geri-alindi", bysEski, v.BinaYuksekligiM, m.Dts, m.Bys));
        }
        // The method decision is made only when the payload gave a known site class or an in-range
        // class number; otherwise no method line is added.
        bool sinifEksik = yzs == YerelZeminSinifi.Bilinmiyor;
        if (!sinifEksik || bys is >= 1 and <= 8)
        {
            var kapi = YontemKapisi.Degerlendir(m.YerelZeminSinifi, m.Dts, m.Bys);
            u.Add(!kapi.KararVerildi
                ? $"YZS {m.YerelZeminSinifi}, Dts={m.Dts}, BY{m.Bys}: yöntem kararı verilemedi." + " Zemin sınıfı ve bina yüksekliği sınıfı denetlenmelidir."
                : $"YZS {m.YerelZeminSinifi}, Dts={m.Dts}, BY{m.Bys}. Yöntem: {kapi.Gerekce}");
        }

        // Dış veri temel boyutları ile modeldeki temel alanının karşılaştırılması.
        if (v.TemelBM > 1e-9 && v.TemelLM > 1e-9 && m.Alan.Var)
        {
            // A circular diameter overrides B×L for the payload area. The ratio is larger over
            // smaller, so it is never below 1: 100 against 108 m² gives 1.08 (first band), 100
            // against 130 gives 1.30 (second band), and above 1.35 the third message is used.
            double alanDis = v.DaireselTemelCapM > 1e-9 ? Math.PI * v.DaireselTemelCapM * v.DaireselTemelCapM / 4.0 : v.TemelBM * v.TemelLM;
            double alanIc = m.Alan.AlanM2;
            if (alanDis > 1e-9 && alanIc > 1e-9)
            {
                double oran = Math.Max(alanDis, alanIc) / Math.Min(alanDis, alanIc);
                u.Add(oran <= 1.10
                    ? $"TBDY 2018 temel geometrisi: {v.TemelBM:0.##}×{v.TemelLM:0.##} m, radye {alanDis:0.##} m² ve aktif alan {alanIc:0.##} m² (fark %{100.0 * (oran - 1.0):0.#}); her yöndeki uzunluk <= %10 koşulu sağlanır."
                    : oran <= 1.35
                        ? $"Temel alan farkı {v.TemelBM:0.##}×{v.TemelLM:0.##} m ({alanDis:0.##} m²) ve aktif alan {alanIc:0.##} m² arasında %{100.0 * (oran - 1.0):0.#};" + " 2. mod T'de bir seviye yukarı öteleme uygulanamaz."
                        : $"TBDY 2018 Tablo 13.2: {v.TemelBM:0.##}×{v.TemelLM:0.##} m ({alanDis:0.##} m²) ile aktif alan {alanIc:0.##} m² arasındaki oran {oran:0.00} yüksek;" + " doğal-titreşim öteleme tablosu bu plan oranı için kullanılmaz.");
            }
        }

        // Üstyapı ağırlığı ile model yük toplamının tutarlılığı.
        if (v.YapiAgirligiKn > 1e-9)
        {
            // In KipB mode the load is the sum of the third tuple items from the service
            // combination, or from the effective combination when no service one exists. Otherwise
            // it is G plus Q vertical load. Only a difference above 10 % is reported.
            double yukKn = m.KipB
                ? m.KombinasyonTekilleri(m.GercekKombinasyonlar().FirstOrDefault(KipBKombinasyon.ServisMi) ?? m.EtkinKombinasyon(), 0.5).Sum(t => t.Item3)
                : m.YapiYukleri.G.VKn + m.YapiYukleri.Q.VKn;
            if (yukKn > 1e-9)
            {
                double oran = Math.Max(v.YapiAgirligiKn, yukKn) / Math.Min(v.YapiAgirligiKn, yukKn);
                if (oran > 1.10)
                    u.Add(OrtakDil.K("disveri.yapiagirligi-yuk-farki", v.YapiAgirligiKn, yukKn, 100.0 * (oran - 1.0)));
            }
        }
        // Ani oturma ve sıkışabilir kalınlık parametreleri veriden modele yazılır.
        m.AniOturmaPoisson = v.AniOturmaPoisson;
        // These three values are assigned unconditionally, so zeros in the payload overwrite
        // existing model values.
        m.AniOturmaEsKpa = v.AniOturmaEsKpa;
        m.SikisabilirKalinlikM = v.SikisabilirKalinlikM;
        if (v.AniOturmaPoisson > 1e-9 || v.SikisabilirKalinlikM > 1e-9)
            u.Add(OrtakDil.K("disveri.anioturma-sikisabilirkalinlik-metin", v.AniOturmaPoisson, v.AniOturmaEsKpa / 1000.0, v.SikisabilirKalinlikM));

        // Raporlanan radye sonuçları doğrulama hedefi olarak not edilir.
        if (v.YataklanmaKnM3 > 1e-9 && v.AniOturmaM > 1e-9 && v.TemelBM > 1e-9)
            u.Add(OrtakDil.K("disveri.radye-stabilite-hedef-dogrulamasi", v.YataklanmaKnM3, v.AniOturmaM * 100, v.TemelBM));
        // Rapor temel kalınlığı → radye kalınlığı.
        if (v.TemelKalinligiM > 1e-9)
        {
            // Both the report thickness and the working raft thickness take the payload value.
            m.RaporRadyeKalinligiM = v.TemelKalinligiM;
            m.RadyeKalinlikM = v.TemelKalinligiM;
            u.Add(OrtakDil.K("disveri.temelkalinligi-dis-plak-girdi", v.TemelKalinligiM));
        }
        // Temel derinliği → kazık üst/alt kotları temel tabanından ölçülür.
        if (v.TemelDerinligiM > 1e-9)
        {
            m.TemelDerinligiM = v.TemelDerinligiM;
            m.BodrumKatAdedi = Math.Max(0, v.BodrumKatAdedi);
            // The pile top is set at ground top minus foundation depth, and the tip one pile
            // length below it, keeping the existing length or 20 m when that is zero. Example:
            // ground top 0, depth 4 m, length 18 m gives top −4 and tip −22. The negative-friction
            // marks above were placed with the elevations from before this reset.
            double kazikBoyu = m.Kazik.BoyM > 1e-9 ? m.Kazik.BoyM : 20.0;
            m.Kazik.UstKotM = m.Zemin.Var ? m.Zemin.UstKotM - v.TemelDerinligiM : -v.TemelDerinligiM;
            m.Kazik.AltKotM = m.Kazik.UstKotM - kazikBoyu;
            u.Add(OrtakDil.K("disveri.temelkotu-boy-notu", v.TemelDerinligiM, m.RadyeKalinlikM,
                m.BodrumKatAdedi, v.TemelDerinligiM, kazikBoyu, v.TemelDerinligiM + kazikBoyu));
        }
        // Sds, Mw and base pressure are copied even when zero; only the subgrade modulus is
        // guarded.
        m.SdsG = v.Sds;
        m.Mw = v.Mw;
        m.TabanBasinciKpa = v.TabanBasinciKpa;
        if (v.YataklanmaKnM3 > 1e-9)
        {
            m.YataklanmaKnM3 = v.YataklanmaKnM3;
            u.Add(OrtakDil.K("disveri.yataklanma-stabilite-notu", v.YataklanmaKnM3));
        }
        if (v.TabanBasinciKpa > 1e-9)
            u.Add(OrtakDil.K("disveri.tabanbasinci-denge-notu", v.TabanBasinciKpa));
        if (v.Sds > 1e-9)
            u.Add(OrtakDil.K("disveri.sds-mw-notu", v.Sds, v.Mw, 0.4 * v.Sds));

        // Gerilme zarfı: en az iki noktalı kayıtlar derinliğe göre sıralanıp modele aktarılır.
        m.ZarfKayitlari.Clear();
        // The step is reset so an earlier value does not survive when no record is accepted.
        m.ZarfDerinlikAdimiM = 0.0;
        // Records with fewer than two points are dropped; the rest have their points sorted by
        // depth, which ZarfOkuma relies on.
        var zarflar = v.ZarfKayitlari.Where(z => z.Noktalar.Count >= 2).ToList();
        if (zarflar.Count > 0)
        {
            foreach (var z in zarflar)
                m.ZarfKayitlari.Add(new ZarfKayit
                {
                    Ad = z.Ad,
                    Noktalar = z.Noktalar.OrderBy(n => n.DerinlikM)
                        .Select(n => new ZarfNokta { DerinlikM = n.DerinlikM, UM = n.UM }).ToList(),
                });
            // The step comes from the first accepted record only. Depths 0, 0.5, 1.0 and 2.0 give
            // differences 0.5, 0.5 and 1.0, so the median is 0.5.
            m.ZarfDerinlikAdimiM = AdimCoz(m.ZarfKayitlari[0].Noktalar);
            u.Add($"Gerilme zarfı aktarıldı: {m.ZarfKayitlari.Count} kayıt, derinlik adımı {m.ZarfDerinlikAdimiM:0.##} m." +
                  " Zarf kayıtları modele işlendi." +
                  (m.ZarfKayitlari.Count >= 11 ? ""
                      : $" Beklenen kayıt sayısına ulaşılmadı ({m.ZarfKayitlari.Count} kayıt)" + "; zarf eksik olabilir."));
        }
        else if (v.ZarfKayitlari.Count > 0)
            u.Add("Gerilme zarfı kayıtlarında en az iki nokta yok; zarf aktarılmadı.");

        // CPT ham verisi modele olduğu gibi aktarılır; sondaj sayısı not edilir.
        if (v.CptJson is not null)
        {
            m.CptJson = v.CptJson;
            int sondaj = CptSondajSayisi(v.CptJson);
            u.Add(sondaj > 0
                ? $"CPT büyük ham metni: {sondaj} sondaj parse edilip modele aktarıldı (kolon/ayak sayfaları + tabaka CPT profili envanteri)."
                : "CPT ham metni modele aktarıldı, ancak sondaj kaydı bulunamadı.");
        }
        // Payload warnings come last, after every generated line.
        u.AddRange(v.Uyarilar);
        // Model Sds is copied into the load set only when the load set has none of its own.
        if (m.YapiYukleri.SdsG <= 1e-9 && m.SdsG > 1e-9)
            m.YapiYukleri.SdsG = m.SdsG;
        return u;
    }

    /// <summary>CPT-profili JSON'ındaki sondaj (kuyu) sayısı.
    /// Beklenen şekil {"izUrunuDirectoru":[...]}; okunamazsa 0.</summary>
    public static int CptSondajSayisi(string cptJson)
    {
        // Blank text, invalid JSON, a missing property or a non-array value all return 0, so they
        // cannot be told apart from an empty list.
        if (string.IsNullOrWhiteSpace(cptJson)) return 0;
        try
        {
            using var belge = System.Text.Json.JsonDocument.Parse(cptJson);
            return belge.RootElement.TryGetProperty("izUrunuDirectoru", out var dizi) && dizi.ValueKind == System.Text.Json.JsonValueKind.Array
                ? dizi.GetArrayLength() : 0;
        }
        catch { return 0; }
    }

    /// <summary>Dış veri zemin kodundan sınıf: kaya/çakıl/kum/silt/kil kod önekine göre;
    /// kod belirsizse Cu ölçülmüşse kil, değilse kum.</summary>
    public static ZeminSinifi SinifEsle(string? kod, double cuKpa, double phiDerece)
    {
        // Case and surrounding spaces are ignored, and a null code becomes empty.
        string s = (kod ?? "").Trim().ToUpperInvariant();
        // Order matters here. A code starting with "R" or "K" returns rock before the other prefixes are
        // tried. A null or blank code falls through to the Cu test.
        if (s.StartsWith("R") || s.StartsWith("K")) return ZeminSinifi.Kaya;
        if (s.StartsWith("G")) return ZeminSinifi.Cakil;  // çakıl
        // Codes starting with S other than SA or SI match none of these checks and fall to the Cu
        // test.
        if (s.StartsWith("SA")) return ZeminSinifi.Kum;   // kum
        if (s.StartsWith("SI")) return ZeminSinifi.Silt;
        if (s.StartsWith("C") || s.StartsWith("CL")) return ZeminSinifi.Kil;
        // Example: a blank code with Cu 40 kPa gives clay, and with Cu 0 it gives sand.
        return cuKpa > 1e-9 ? ZeminSinifi.Kil : ZeminSinifi.Kum;   // Cu ölçülmüşse kil, değilse kum
    }

    /// <summary>Zarf kayıtlarından ortak derinlik ızgarasında zarf takımı kurar: her kayıt
    /// bir sütun, her (4 haneye yuvarlanmış) derinlik bir satırdır (kot = zemin üst kotu − derinlik);
    /// kaydın noktası olmayan derinlikler doğrusal ara değerle doldurulur.</summary>
    public static ZarfTakimi ZarfTakimiKur(KazikProjeModeli m)
    {
        var takim = new ZarfTakimi();
        if (m.ZarfKayitlari.Count == 0) return takim;
        // Kotlu derinlik (zemin üst kotu referanslı); zemin yoksa 0
        double zemUst = m.Zemin.Var ? m.Zemin.UstKotM : 0.0;

        // Rounding to four decimals merges depths that differ only by floating-point noise, such
        // as 1.00000001 and 1.0, into one row.
        var derinlikler = m.ZarfKayitlari.SelectMany(z => z.Noktalar.Select(n => Math.Round(n.DerinlikM, 4)))
            .Distinct().OrderBy(d => d).ToList();
        foreach (var z in m.ZarfKayitlari) takim.KayitAdlari.Add(z.Ad);
        foreach (double d in derinlikler)
        {
            var degerler = new double[m.ZarfKayitlari.Count];
            for (int i = 0; i < m.ZarfKayitlari.Count; i++)
                degerler[i] = ZarfOkuma(m.ZarfKayitlari[i].Noktalar, d);
            // Elevation is ground top minus depth. With a ground top of 2 m, a depth of 3 m lands
            // at −1 m.
            takim.Satirlar.Add((zemUst - d, degerler));
        }
        // Descending elevation means the rows run from the shallowest to the deepest.
        takim.Satirlar.Sort((a, b) => b.Item1.CompareTo(a.Item1)); // üstten derine
        takim.DerinlikOkundu = true;
        takim.Notlar.Add($"Gerilme zarfı kaynağı {(string.IsNullOrEmpty(m.DisVeriKaynagi) ? "dış veri" : m.DisVeriKaynagi)}, " +
                         $"{takim.KayitAdlari.Count} kayıt, {takim.Satirlar.Count} satır, derinlik adımı {m.ZarfDerinlikAdimiM:0.##} m.");
        return takim;
    }

    /// <summary>Zarf kaydının verilen derinlikteki değeri — komşu noktalar arasında doğrusal
    /// ara değer; uçların dışında uç değer.</summary>
    private static double ZarfOkuma(List<ZarfNokta> nokta, double derinlik)
    {
        // Points must be sorted by depth, as Uygula stores them; an empty list reads as 0.
        if (nokta.Count == 0) return 0.0;
        if (derinlik <= nokta[0].DerinlikM) return nokta[0].UM;
        if (derinlik >= nokta[^1].DerinlikM) return nokta[^1].UM;
        for (int i = 0; i < nokta.Count - 1; i++)
        {
            if (derinlik >= nokta[i].DerinlikM && derinlik <= nokta[i + 1].DerinlikM)
            {
                // Example: points (1 m, 10) and (2 m, 30) at depth 1.25 give t = 0.25 and a value
                // of 15. The Math.Max keeps two points at the same depth from dividing by zero.
                double t = (derinlik - nokta[i].DerinlikM) / Math.Max(1e-9, nokta[i + 1].DerinlikM - nokta[i].DerinlikM);
                return nokta[i].UM + t * (nokta[i + 1].UM - nokta[i].UM);
            }
        }
        return nokta[^1].UM;
    }

    /// <summary>Zarf noktalarından tipik derinlik adımı (ardışık farkların medyanı).</summary>
    private static double AdimCoz(List<ZarfNokta> nokta)
    {
        if (nokta.Count < 2) return 0.0;
        var farklar = new List<double>();
        for (int i = 1; i < nokta.Count; i++)
            farklar.Add(nokta[i].DerinlikM - nokta[i - 1].DerinlikM);
        farklar.Sort();
        // For an even count the upper of the two middle values is taken: differences 0.5 and 1.0
        // give 1.0.
        return farklar[farklar.Count / 2];
    }

    /// <summary>
    /// Null, empty or whitespace-only input is ignored so the existing value survives; any other
    /// value is trimmed before the setter runs.
    /// </summary>
    internal static void KimligiYaz(string? yeni, Action<string> yaz)
    {
        if (string.IsNullOrWhiteSpace(yeni)) return;
        yaz(yeni.Trim());
    }
}
