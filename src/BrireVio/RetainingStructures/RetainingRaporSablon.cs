/*
 * Lays out the fixed structure of the retaining-wall calculation report: an ordered list of
 * sections with their value rows, repeated tables and |token| placeholders, each section tagged
 * with the wall types it belongs to. Bolumler filters the single-wall list by type and keeps list
 * order. TekilTokenlar and TekrarliTokenlar build their lists from that filtered result:
 * single-value tokens come from row token slots and from tokens embedded in labels and headers
 * (found by MetinTokenlari), and starred per-row tokens come from table columns. A second list,
 * never filtered, describes the combined report for all walls of a project. JsonDok writes either
 * list, together with a type key, template file name and title, into a hand-built JSON string.
 * Both section lists are built once during static initialization, in field order, and the shown
 * code never changes them afterwards.
 */
using System.Collections.Generic;
using System.Linq;

namespace BrireVio.RetainingStructures;

/// <summary>
/// Istinat duvari rapor SABLONU. Iki parcadan olusur:
///   1) Ortak ana bolumler — dort yapi tipinde de ayni konumda bulunur,
///   2) Tipe ozgu bolumler — rapora yalnizca secili yapinin tipiyle eklenir.
///
/// Burada degerleri degil, duzeni belirliyoruz: hangi bolumun hangi yapida,
/// hangi sirayla, hangi tabloyla yer alacagi.
/// </summary>
public static class RetainingRaporSablon
{
    /// <summary>
    /// Every section meant for all four wall types carries this array, so Bolumler includes it
    /// whatever type is requested. Each type array in this class holds only these four values, so a
    /// RetainingWallType value outside them matches no section and Bolumler returns an empty list
    /// for it, while SablonAdi and TipAdi still return their fallback names. These arrays must stay
    /// declared above _bolumler and _birlesik, because static field initializers run in textual
    /// order and a later declaration would still be null when the section lists are built.
    /// </summary>
    private static readonly RetainingWallType[] Hepsi =
    {
        RetainingWallType.ReinforcedConcrete,
        RetainingWallType.Stone,
        RetainingWallType.Gabion,
        RetainingWallType.ReinforcedSoil
    };

    /// <summary>
    /// Tag for reinforced-concrete-only content: section 2.1 BETONARME KESİT, 8.1 anchors, 15
    /// design and 15.1 relief slab, plus that type's own metraj section.
    /// </summary>
    private static readonly RetainingWallType[] Betonarme = { RetainingWallType.ReinforcedConcrete };
    /// <summary>
    /// Tag for stone-only content: section 2.1 TAŞ DUVAR KESİT, 14 joint sliding and the stone
    /// metraj section with its capping-beam rows.
    /// </summary>
    private static readonly RetainingWallType[] Tas = { RetainingWallType.Stone };
    /// <summary>
    /// Tag for gabion-only content: section 2.1 GABION KESİT, 14 course interface check and the
    /// gabion metraj section with the basket count.
    /// </summary>
    private static readonly RetainingWallType[] GabionT = { RetainingWallType.Gabion };
    /// <summary>
    /// Used by the shared "15. GÖVDE MALZEMESİ" section only, so stone and gabion reports both show
    /// that section at the same position in the list.
    /// </summary>
    private static readonly RetainingWallType[] TasVeGabion =
        { RetainingWallType.Stone, RetainingWallType.Gabion };
    /// <summary>
    /// Tag for reinforced-soil-only content: section 2.1 TOPRAKARME KESİT, 15 internal stability
    /// and the metraj section with strip and facing rows.
    /// </summary>
    private static readonly RetainingWallType[] Toprakarme = { RetainingWallType.ReinforcedSoil };

    // ---------------------------------------------------------------------
    // Bolum kurma kolaylastiricilari
    // ---------------------------------------------------------------------
    private static RaporSatir D(string etiket, string sembol, string token, string birim = "") =>
        new RaporSatir(RaporSatirCinsi.Deger, etiket, sembol, token, birim);

    /// <summary>
    /// Row of kind Metin. Like N, it puts the text in the label slot and leaves symbol, token and
    /// unit empty. In the shown layout it is used only for rows whose whole label is a placeholder:
    /// |d_tgaSerh| in 10.A and |d_sonucMetni| and |d_oneriMetni| in 19.
    /// </summary>
    private static RaporSatir M(string metin) =>
        new RaporSatir(RaporSatirCinsi.Metin, metin, "", "", "");

    /// <summary>
    /// Row of kind Not, with the text in the label slot and no token. A note holds fixed prose, a
    /// token alone such as |d_kranzNot|, or a leading token followed by prose such as
    /// |d_drenajParagraf| in 3.2. In each case the placeholder is found only when MetinTokenlari
    /// scans the label.
    /// </summary>
    private static RaporSatir N(string metin) =>
        new RaporSatir(RaporSatirCinsi.Not, metin, "", "", "");

    /// <summary>
    /// Column factory for a RaporTablo. It takes a header, the starred per-row token such as
    /// |*d_mt_ad| that TekrarliTokenlar collects, and an optional unit that defaults to empty. A
    /// header may itself contain a plain token, as "Miktar |d_mtL|" does. That token is gathered by
    /// TekilTokenlar through MetinTokenlari, not as a column token.
    /// </summary>
    private static RaporKolon K(string baslik, string token, string birim = "") =>
        new RaporKolon(baslik, token, birim);

    // Metraj bolumu — yapiya gore sepet, hatil, payanda ve serit satirlari eklenir.
    private static RaporBolum MetrajBolumu(
        RetainingWallType[] tipler,
        bool sepet, bool mse, bool hatil = false, bool payanda = false)
    {
        // These four rows open every metraj section, whatever the flags: body, base slab,
        // excavation and backfill volumes. They are D rows, so their placeholders sit in the token
        // slot where TekilTokenlar reads them directly. The optional groups follow in the fixed
        // order sepet, hatil, payanda, mse, then the common tail. Row counts for the four calls
        // below: gabion gets 4 + 1 + 10 = 15 rows, stone 4 + 3 + 10 = 17, and reinforced concrete
        // and reinforced soil 4 + 2 + 10 = 16 each.
        var sat = new System.Collections.Generic.List<RaporSatir>
        {
            D("Gövde Hacmi", "", "|d_metrajGovde|", "m³/m"),
            D("Betonarme Taban / Plak Hacmi", "", "|d_metrajBeton|", "m³/m"),
            D("Kazı Hacmi (yaklaşık)", "", "|d_metrajKazi|", "m³/m"),
            D("Arka Dolgu Hacmi", "", "|d_metrajDolgu|", "m³/m"),
        };
        // Only the gabion call passes sepet = true, so only gabion reports list a basket count per
        // metre.
        if (sepet) sat.Add(D("Sepet Adedi", "", "|d_metrajSepet|", "adet/m"));
        // Only the stone call sets this flag (fourth argument true). The parameters are declared
        // as sepet, mse, hatil, payanda, which is not the order the rows are added, so the
        // positional calls below must be read against the signature, not against the row order.
        if (hatil)
        {
            // Capping-beam concrete per metre followed by its formwork area; the formwork label
            // covers both the front and rear faces in one value.
            sat.Add(D("Hatıl Betonu", "", "|d_hatilMetrajBeton|", "m³/m"));
            sat.Add(D("Hatıl Kalıbı (ön + arka yüz)", "", "|d_hatilMetrajKalip|", "m²/m"));
            // This note's label is only a token, so its text comes entirely from the program.
            // TekilTokenlar finds |d_hatilMetrajNot| only by scanning the label, because N leaves
            // the token slot empty.
            sat.Add(N("|d_hatilMetrajNot|"));
        }
        // Only the reinforced-concrete call sets this flag, passing true as the fifth argument.
        // Its counterfort rows come after any capping-beam rows and before any strip rows.
        if (payanda)
        {
            // Each counterfort row reports rear and front together in a single placeholder, for
            // concrete volume and formwork area respectively.
            sat.Add(D("Payanda Betonu (arka / ön)", "", "|d_payandaMetrajBeton|", "m³/m"));
            sat.Add(D("Payanda Kalıbı (arka / ön)", "", "|d_payandaMetrajKalip|", "m²/m"));
        }
        // Only the reinforced-soil call sets this flag (third argument true). It adds total strip
        // length and facing area after every other optional row.
        if (mse)
        {
            sat.Add(D("Donatı Şeridi / Geosentetik Toplam Boyu", "", "|d_metrajSerit|", "m/m"));
            sat.Add(D("Ön Yüz Eleman Alanı", "", "|d_metrajYuzAlani|", "m²/m"));
        }
        // Common tail of ten entries for every type. It holds grout, formwork and reinforcement
        // quantities, the note with |d_metrajNot| ahead of a fixed disclaimer, total wall length
        // L, and cost per metre and in total, with token-only notes after length and after cost.
        // Rows appear in the report in exactly this order.
        sat.AddRange(new[]
        {
            D("Grobeton Hacmi", "", "|d_metrajGrobeton|", "m³/m"),
            D("Kalıp Alanı", "", "|d_metrajKalip|", "m²/m"),
            D("Donatı Ağırlığı", "", "|d_metrajDonati|", "kg/m"),
            D("Donatı Oranı", "", "|d_metrajDonatiOran|", "kg/m³"),
            N("|d_metrajNot| Metraj değerleri kesit geometrisinden türetilmiş yaklaşık değerlerdir; keşif ve ihale metrajı yerine geçmez."),
            D("Duvar Toplam Uzunluğu", "L", "|d_duvarUzunluk|", "m"),
            N("|d_metrajToplamNot|"),
            D("Maliyet — 1 m Duvar Şeridi", "", "|d_maliyetMetre|", ""),
            D("Maliyet — Toplam", "", "|d_maliyetToplam|", ""),
            N("|d_maliyetNot|"),
        });
        // Every type's metraj section has this same title, and each call is tagged with one type,
        // so each single-wall report gets exactly one "16. METRAJ". The tables use group keys d_mt
        // and d_ml. Their quantity and amount headers embed |d_mtL|, the only token carried by any
        // column header in the single-wall layout. No visual keys are attached, as the empty
        // string list shows.
        return new RaporBolum("16. METRAJ", 
            "Kesitten türetilen yaklaşık imalat miktarları; metraj ve maliyet tabloları duvarın toplam uzunluğu (L) içindir.",
            sat,
            new List<RaporTablo>
            {
                new RaporTablo("Toplam Metraj", "d_mt", new List<RaporKolon>
                {
                    K("Kalem","|*d_mt_ad|"), K("Birim","|*d_mt_birim|"), K("Miktar |d_mtL|","|*d_mt_miktar|"),
                }, "Metraj üretilemedi."),
                new RaporTablo("Maliyet", "d_ml", new List<RaporKolon>
                {
                    K("Kalem","|*d_ml_kalem|"), K("Birim","|*d_ml_birim|"), K("Miktar |d_mtL|","|*d_ml_miktar|"),
                    K("Birim Fiyat","|*d_ml_fiyat|"), K("Tutar |d_mtL|","|*d_ml_tutar|"),
                }, "Birim fiyat girilmediği için maliyet üretilmedi."),
            }, new List<string>(), tipler);
    }

    /// <summary>Secili yapiya ait rapor dosya adi.</summary>
    public static string SablonAdi(RetainingWallType tip) => tip switch
    {
        RetainingWallType.ReinforcedConcrete => "AADayanmaBetonarme.docx",
        RetainingWallType.Stone => "AADayanmaTasDuvar.docx",
        RetainingWallType.Gabion => "AADayanmaGabion.docx",
        RetainingWallType.ReinforcedSoil => "AADayanmaToprakarme.docx",
        _ => "AADayanmaBetonarme.docx"
    };

    /// <summary>Raporda gorunecek yapi adi.</summary>
    public static string TipAdi(RetainingWallType tip) => tip switch
    {
        RetainingWallType.ReinforcedConcrete => "Betonarme İstinat Duvarı",
        RetainingWallType.Stone => "Taş (Ağırlık) İstinat Duvarı",
        RetainingWallType.Gabion => "Gabion (Tel Kafes) İstinat Duvarı",
        RetainingWallType.ReinforcedSoil => "Donatılı Zemin (Toprakarme) Duvarı",
        _ => "Dayanma Yapısı"
    };

    /// <summary>Istenen yapiya gore cikti icin filtrelenmis bolumler.</summary>
    public static IReadOnlyList<RaporBolum> Bolumler(RetainingWallType tip) =>
        _bolumler.Where(b => b.Tipler.Contains(tip)).ToList();

    /// <summary>
    /// Programin doldurdugu tum token'lar — kutuphanenin cikti sonrasi denetimi icin.
    /// </summary>
    public static IReadOnlyList<string> TekilTokenlar(RetainingWallType tip)
    {
        // Duplicates are collected freely here and removed only in the final step.
        var cikti = new List<string>();
        // Skips null or empty tokens, which is what M and N rows carry. Text and note rows
        // therefore add nothing through this path; their placeholders come in through EkMetinden.
        void Ek(string? token) { if (!string.IsNullOrEmpty(token)) cikti.Add(token); }
        // Adds every bar-delimited token that MetinTokenlari finds in a text, in the order found,
        // with no de-duplication at this stage.
        void EkMetinden(string metin)
        {
            // A text without any valid pair, such as a plain label like "Proje Adı", adds nothing.
            foreach (var t in MetinTokenlari(metin)) cikti.Add(t);
        }

        // Walks only the sections for the requested type, so the result depends on tip. For Stone
        // it includes |d_tasGama| but not |d_govdeUst|, which only the reinforced-concrete 2.1
        // section lists.
        foreach (var bolum in Bolumler(tip))
        {
            foreach (var s in bolum.Satirlar)
            {
                // The row's own placeholder, for example |d_H| from section 2, or nothing for M
                // and N rows.
                Ek(s.Token);
                // This picks up notes such as |d_drenajParagraf| in 3.2 and the M rows
                // |d_sonucMetni| and |d_oneriMetni| in section 19, which the token slot never
                // holds.
                EkMetinden(s.Etiket);   // etiket icindeki token'lar da toplanir
            }
            // Only headers are scanned here; the starred column tokens are left to
            // TekrarliTokenlar. In the shown layout only the metraj headers "Miktar |d_mtL|" and
            // "Tutar |d_mtL|" contain a token.
            foreach (var t in bolum.Tablolar)
                foreach (var k in t.Kolonlar) EkMetinden(k.Baslik);
        }
        // Distinct collapses tokens shared by several sections, such as |d_duvarAdi| in ÖZET and
        // section 1, or |d_mtL| taken from three headers. Ordinal sorting compares UTF-16 code
        // units, so capitals come before lowercase: |d_H| sorts before |d_adaparsel| because 'H'
        // (72) is below 'a' (97). The order does not depend on the current culture.
        return cikti.Distinct().OrderBy(x => x, System.StringComparer.Ordinal).ToList();
    }

    /// <summary>Birden fazla satirin tekrarlandigi tablolarin kolon token'lari.</summary>
    public static IReadOnlyList<string> TekrarliTokenlar(RetainingWallType tip) =>
        Bolumler(tip).SelectMany(b => b.Tablolar).SelectMany(t => t.Kolonlar.Select(k => k.Token))
            .Distinct().OrderBy(x => x, System.StringComparer.Ordinal).ToList();

    /// <summary>Bir metnin icindeki '|token|' dizgilerini cikarir.</summary>
    internal static IEnumerable<string> MetinTokenlari(string metin)
    {
        // Search start. It always moves past the closing bar of the last pair examined, so each
        // bar is used at most once.
        int i = 0;
        // The loop ends only through the yield break statements, once no opening bar or no
        // matching closing bar remains.
        while (true)
        {
            // Opening bar of the next candidate, searched from the current start position.
            int a = metin.IndexOf('|', i);
            // A text with no bar at all, or with nothing left after the last pair, ends here
            // without yielding.
            if (a < 0) yield break;
            // The closing bar is the very next '|' after the opening one, so tokens cannot nest. A
            // single unmatched bar ends the scan.
            int b = metin.IndexOf('|', a + 1);
            if (b < 0) yield break;
            // The candidate keeps both bars. Trace for "Miktar |d_mtL|": a = 7, b = 13, and
            // Substring(7, 13 - 7 + 1) gives "|d_mtL|".
            var aday = metin.Substring(a, b - a + 1);
            // Rejects "||" (length 2) and any pair whose content contains a space. Bars pair up
            // strictly in order, so a rejected pair still consumes its closing bar. In "x | y
            // |z|", the pair at 2 and 6 is dropped, the search resumes at 7, the bar at 8 has no
            // partner, and |z| is not returned. A note such as "|d_metrajNot| Metraj ..." yields
            // its leading token and then stops because no further bar follows.
            if (aday.Length > 2 && !aday.Contains(' ')) yield return aday;
            // Resumes right after the closing bar. For "|a| b |c|" it yields |a| from 0–2,
            // restarts at 3 and then yields |c| from 6–8.
            i = b + 1;
        }
    }

    /// <summary>
    /// Layout of the single-wall report. List order is report order, and Bolumler keeps it when
    /// filtering. Sections tagged Hepsi appear for every type and typed ones only for their type,
    /// so for Stone the sequence runs ÖZET, 1, 2, 2.1 TAŞ, 3 through 13, 14 DERZ, 15 GÖVDE
    /// MALZEMESİ, the stone 16 METRAJ, then 17, 18 and 19. Each type gets exactly one 2.1 section
    /// and one metraj section. TumBolumler returns this same list without filtering.
    /// </summary>
    private static readonly List<RaporBolum> _bolumler = new()
    {
        // --- ORTAK ANA BOLUMLER ---
        #region Ortak ana bolumler
        // ---- ÖZET (Hepsi)
        new RaporBolum("ÖZET",
            "Bu dayanma yapısının güvenlik katsayıları ve bütün tahkiklerin hükmü; ayrıntı ilgili bölümlerdedir.",
            new List<RaporSatir>
            {
                D("Dayanma Yapısı", "", "|d_duvarAdi|"),
                D("Hüküm", "", "|d_ozetGenel|"),
            },
            new List<RaporTablo>
            {
                new RaporTablo("Güvenlik Katsayıları (Yükleme Durumuna Göre)", "d_oz",
                    new List<RaporKolon>
                    {
                        K("Yükleme Durumu","|*d_oz_durum|"),
                        K("Devrilme  Mr/Md","|*d_oz_dev|"), K("Gerekli","|*d_oz_devH|"),
                        K("Kayma  Rd/Hd","|*d_oz_kay|"), K("Gerekli","|*d_oz_kayH|"),
                        K("Taşıma Kullanım Oranı","|*d_oz_tas|"), K("Sonuç","|*d_oz_sonuc|"),
                    }, "Özet üretilemedi."),
                new RaporTablo("Tahkik Listesi", "d_ozk", new List<RaporKolon>
                {
                    K("Tahkik","|*d_ozk_ad|"), K("Hüküm","|*d_ozk_hukum|"), K("Ayrıntı","|*d_ozk_ayrinti|"),
                }, "Tahkik listesi üretilemedi."),
            },
            new List<string>(), Hepsi),

        // ---- 1 GENEL BİLGİLER (Hepsi)
        new RaporBolum("1. GENEL BİLGİLER",
            "Bu bölüm raporun künyesini ve dayanma yapısının kimliğini verir.",
            new List<RaporSatir>
            {
                D("Proje Adı", "", "|d_proje|"), D("İl / İlçe", "", "|d_ililce|"),
                D("Mahalle / Mevkii", "", "|d_mahalle|"), D("Ada / Parsel", "", "|d_adaparsel|"),
                D("Rapor Tarihi", "", "|d_tarih|"), D("Raporu Düzenleyen", "", "|d_firma|"),
                D("Geoteknik Sorumlusu", "", "|d_geo|"), D("İşveren", "", "|d_isveren|"),
                D("Dayanma Yapısı Adı", "", "|d_duvarAdi|"), D("Dayanma Yapısı Tipi", "", "|d_duvarTipi|"),
                D("Kesit Şablonu", "", "|d_sablon|"), D("Esas Alınan Yönetmelik", "", "|d_yonetmelik|"),
                D("Hesap Birim Sistemi", "", "|d_birimSistemi|"),
                N("Bu rapor QuadeLin Studio — Dayanma Yapıları modülü ile üretilmiştir. Hesaplar TBDY 2018 Bölüm 16 ve TS 7994 / EN 1997-1 esaslarına göre 1 m'lik duvar şeridi için yapılmıştır."),
            }, new List<RaporTablo>(), new List<string>(), Hepsi),

        // ---- 2 KESİT GEOMETRİSİ (Hepsi) — ortak ölçüler; tipe özel ölçüler "2.1" alt bölümündedir
        new RaporBolum("2. KESİT GEOMETRİSİ", "Duvarın ölçüleri ve türetilmiş kesit büyüklükleri.",
            new List<RaporSatir>
            {
                D("Toplam Duvar Yüksekliği","H","|d_H|","m"), D("Taban Genişliği","B","|d_B|","m"),
                D("Duvar Üst Genişliği","Bü","|d_Bust|","m"), D("Gömme Derinliği","Df","|d_Df|","m"),
                D("Temel Taban Derinliği (duvar üstünden)","Ht","|d_tabanDerinlik|","m"),
                D("Arka Zemin Yüzeyi Derinliği","Hs","|d_arkaYuzeyDerinlik|","m"),
                D("Basınç Uygulanan Yükseklik","Hr","|d_basincYuksekligi|","m"),
                D("Arka Dolgu Şev Açısı","β","|d_beta|","°"), D("Arazi Biçimi","","|d_araziBicimi|"),
                D("Kesite Dik Uzunluk (görsel)","L","|d_derinlik3B|","m"),
                D("Kesit Alanı","A","|d_duvarAlan|","m²/m"),
                D("Gövdenin Kendi Ağırlığı","Wg","|d_govdeAgirligi|","t/m"),
                D("Gövde Üstündeki Zemin Ağırlığı","Wz","|d_zeminAgirligi|","t/m"),
                D("Toplam Duvar + Zemin Ağırlığı","W","|d_duvarAgirlik|","t/m"),
            }, new List<RaporTablo>{}, new List<string>{"kesit","model3b"}, Hepsi),

        // ---- 2.1 BETONARME KESİT (SADECE Betonarme)
        new RaporBolum("2.1 BETONARME KESİT PARAMETRELERİ",
            "Konsol kesitin gövde ve pabuç ölçüleri; B = a1 + c2 + a2 bağıntısıyla türetilir.",
            new List<RaporSatir>
            {
                D("Gövde Üst Kalınlığı","c1","|d_govdeUst|","m"), D("Gövde Alt Kalınlığı","c2","|d_govdeAlt|","m"),
                D("Gövde Alt Genişlemesi — Öne","c2-1","|d_govdeOnGenisleme|","m"),
                D("Gövde Alt Genişlemesi — Arkaya","c2-2","|d_govdeArkaGenisleme|","m"),
                D("Ön Pabuç (Burun) Genişliği","a1","|d_onPabuc|","m"), D("Arka Pabuç (Ökçe) Genişliği","a2","|d_arkaPabuc|","m"),
                D("Taban Plağı Kalınlığı","hd","|d_tabanKalinlik|","m"), D("Gövde Ön Yüz Eğimi","θf","|d_govdeOnEgim|","°"),
                D("Taban Dişi","","|d_disVar|"), D("Taban Dişi Genişliği","bd","|d_disGenislik|","m"),
                D("Taban Dişi Derinliği","hk","|d_disDerinlik|","m"),
                D("Ön Payanda","","|d_onPayanda|"), D("Arka Payanda","","|d_arkaPayanda|"),
                D("Yük Azaltma Döşemesi","","|d_azaltmaDosemesi|"),
            }, new List<RaporTablo>(), new List<string>{"betonarmekesit"}, Betonarme),

        // ---- 2.1 TAŞ DUVAR KESİT (SADECE Tas)
        new RaporBolum("2.1 TAŞ DUVAR KESİT PARAMETRELERİ",
            "Ağırlık duvarının yüz eğimleri ve — seçilmişse — Karayolları abak değerleri.",
            new List<RaporSatir>
            {
                D("Ön Yüz Eğimi (düşeyden)","θf","|d_tasOnEgim|","°"), D("Arka Yüz Eğimi (düşeyden)","θr","|d_tasArkaEgim|","°"),
                D("Taban Eğimi (arkaya doğru alçalan)","η","|d_tasTabanEgimi|","°"),
                D("Kesit Kaynağı","","|d_tasKesitKaynagi|"), D("KGM Abağı","","|d_kgmAbak|"),
                D("Abaktan Okunan Katsayı","K","|d_kgmK|"),
                D("Abaktaki Duvar Yüksekliği (hT veya görünen h)","h","|d_kgmH|","m"),
                D("Duvar Üstü Şev/Dolgu Yüksekliği (1:1 çizgiden hesaplanan)","H","|d_kgmRenvefenYuksekligi|","m"),
                D("Basamak Yüksekliği","hb","|d_basamakYuksekligi|","m"), D("Basamak Genişliği","bb","|d_basamakGenisligi|","m"),
                D("Taş Birim Hacim Ağırlığı","γt","|d_tasGama|","t/m³"),
                D("Betonarme Taban Plağı","","|d_betonTemelVar|"), D("Plak Kalınlığı","hp","|d_betonTemelKalinlik|","m"),
                D("Plağın Öne Taşması","","|d_betonTemelOn|","m"), D("Plağın Arkaya Taşması","","|d_betonTemelArka|","m"),
                D("Temel Türü","","|d_betonTemelDonati|"), D("Temel Çıkma / Konsol Tahkiki","","|d_betonTemelCikma|"),
            }, new List<RaporTablo>(), new List<string>(), Tas),

        // ---- 2.1 GABION KESİT (SADECE Gabion)
        new RaporBolum("2.1 GABION KESİT PARAMETRELERİ",
            "Sepet ölçüleri ve sıra düzeni. Duvar profili sıraların hizalanmasıyla oluşur.",
            new List<RaporSatir>
            {
                D("Sepet Genişliği","b","|d_kutuGenislik|","m"), D("Sepet Yüksekliği","h","|d_kutuYukseklik|","m"),
                D("Sepet Uzunluğu","l","|d_kutuUzunluk|","m"), D("Sıra Sayısı","n","|d_siraSayisi|","adet"),
                D("Toplam Sepet Sayısı (1 m şeritte)","N","|d_sepetSayisi|","adet"),
                D("Profil Düzeni","","|d_gabionProfil|"),
                D("Dolgu Taşı Birim Hacim Ağırlığı","γg","|d_gabionGama|","t/m³"),
            }, new List<RaporTablo>
            {
                new RaporTablo("Sıra Düzeni Tablosu","d_gr", new List<RaporKolon>
                {
                    K("Sıra","|*d_gr_no|"), K("Sepet Adedi","|*d_gr_adet|"), K("Genişlik","|*d_gr_genislik|","m"),
                    K("Yükseklik","|*d_gr_yukseklik|","m"), K("Hizalama","|*d_gr_hizalama|"),
                }, "Sıra tanımı bulunmuyor."),
            }, new List<string>(), GabionT),

        // ---- 2.1 TOPRAKARME KESİT (SADECE Toprakarme)
        new RaporBolum("2.1 TOPRAKARME (DONATILI ZEMİN) KESİT PARAMETRELERİ",
            "Donatılı dolgu bloğu dış stabilitede tek parça bir ağırlık duvarı gibi davranır; bloğun genişliğini şerit boyu belirler.",
            new List<RaporSatir>
            {
                D("Şerit / Donatı Boyu","L","|d_mseSeritBoyu|","m"), D("Düşey Şerit Aralığı","Sv","|d_mseSv|","m"),
                D("Yatay Şerit Aralığı","Sh","|d_mseSh|","m"), D("Donatı Sırası Sayısı","n","|d_mseSiraSayisi|","adet"),
                D("Ön Yüz Elemanı","","|d_mseYuzTipi|"), D("Ön Yüz Eğimi (düşeyden)","","|d_mseYuzEgimi|","°"),
                D("Ön Yüz Eleman Kalınlığı","","|d_mseYuzKalinlik|","m"), D("Ön Yüz Eleman Yüksekliği","","|d_mseYuzYukseklik|","m"),
                D("Donatılı Dolgu Birim Hacim Ağırlığı","γr","|d_mseDolguGama|","t/m³"),
                D("Donatılı Dolgu Kayma Direnci Açısı","φr","|d_mseDolguPhi|","°"),
                N("Donatılı dolgu SEÇİLMİŞ malzemedir: en büyük dane 100 mm'yi, 0,075 mm elekten geçen oran %15'i aşmamalı; pH 5–10 aralığında ve elektrik direnci 3000 Ω·cm üzerinde olmalıdır (çelik donatıda korozyon payı bu koşula göre belirlenmiştir)."),
            }, new List<RaporTablo>(), new List<string>(), Toprakarme),

        // ---- 3 ZEMİN PROFİLİ (Hepsi)
        new RaporBolum("3. ZEMİN PROFİLİ VE PARAMETRELER",
            "Duvarın önünde ve arkasında aynı profil geçerlidir; derinlikler duvar üst kotundan aşağı pozitiftir.",
            new List<RaporSatir>
            {
                D("Tabaka Sayısı","","|d_tabakaSayisi|","adet"), D("Profil Derinliği","","|d_profilDerinligi|","m"),
                D("Taban Zemini","","|d_tabanZemini|"),
            },
            new List<RaporTablo>
            {
                new RaporTablo("Zemin Tabakaları","d_z", new List<RaporKolon>
                {
                    K("No","|*d_z_no|"), K("Tabaka","|*d_z_ad|"), K("Sınıf","|*d_z_kod|"),
                    K("Üst","|*d_z_ust|","m"), K("Alt","|*d_z_alt|","m"),
                    K("γ","|*d_z_gama|","t/m³"), K("γsat","|*d_z_gamadoy|","t/m³"),
                    K("φ","|*d_z_phi|","°"), K("c","|*d_z_c|","t/m²"), K("cu","|*d_z_cu|","t/m²"),
                    K("δ","|*d_z_delta|","°"), K("Es","|*d_z_es|","MPa"), K("OCR","|*d_z_ocr|"),
                }, "Zemin tabakası tanımlanmamış."),
            }, new List<string>{"zeminprofili"}, Hepsi),

        // ---- 3.1 SEÇİLMİŞ DOLGU (Hepsi)
        new RaporBolum("3.1 SEÇİLMİŞ DOLGU",
            "Duvar arkasına konan seçilmiş dolgu, doğal profilin bir tabakası değildir; ayrı malzemedir.",
            new List<RaporSatir>
            {
                D("Seçilmiş Dolgu","","|d_dolguVar|"), D("Malzeme","","|d_dolguAd|"), D("Zemin Sınıfı","","|d_dolguKod|"),
                D("Birim Hacim Ağırlığı","γ","|d_dolguGama|","t/m³"), D("Kayma Direnci Açısı","φ","|d_dolguPhi|","°"),
                D("Kohezyon","c","|d_dolguC|","t/m²"), D("Duvar–Dolgu Sürtünme Açısı","δ","|d_dolguDelta|","°"),
                D("Arka Kazı Şevi Eğimi","","|d_dolguRenvefenAcisi|","°"), D("En Küçük Dolgu Genişliği","","|d_dolguMinGenislik|","m"),
                D("Aktif Kama – Kazı Şevi Denetimi","","|d_dolguKama|"),
                N("Dolgu, duvar arkasında en az 1/2 H genişliğinde ve tabakalar hâlinde en çok 30 cm kalınlıkta serilerek standart Proctor'un %95'i (yol dolgularında %97) sıkılığında sıkıştırılmalıdır."),
            }, new List<RaporTablo>(), new List<string>(), Hepsi),

        // ---- 3.2 GARNEREX DRENAJ (Hepsi)
        new RaporBolum("3.2 YERALTI SUYU VE DRENAJ", "Su tablası konumu ve duvarın drenaj düzeni.",
            new List<RaporSatir>
            {
                D("Yeraltı Suyu","","|d_yassVar|"), D("Arka YASS Derinliği (arka yüzeyden)","","|d_yassArka|","m"),
                D("Ön YASS Derinliği (ön yüzeyden)","","|d_yassOn|","m"), D("Suyun Birim Hacim Ağırlığı","γw","|d_gamaSu|","t/m³"),
                D("Dinamik Geçirimlilik Kabulü","","|d_dinamikGecirimlilik|"),
                D("Taban Zemini Drenaj Durumu","","|d_tabanDrenaji|"),
                D("Çekme Çatlağı Derinliği","zc","|d_cekmeCatlagi|","m"),
                D("Çekme Çatlağı Suyla Dolu Kabulü","","|d_catlakSulu|"),
                D("Barbakan","","|d_barbakan|"), D("Drenaj Borusu","","|d_drenajBorusu|"), D("Barbakan Arkası Filtre","","|d_barbakanFiltre|"),
                N("|d_drenajParagraf| Drenaj çalışmadığında duvara gelen itki bu raporda hesaplanan değerin iki katına çıkabilir; drenaj sistemi işletme boyunca bakımlı tutulmalıdır."),
            }, new List<RaporTablo>(), new List<string>(), Hepsi),

        // ---- 4 SÜRŞARJ (Hepsi) — degisken satir sayili tablo
        new RaporBolum("4. SÜRŞARJ VE DIŞ YÜKLER", "Duvar arkasındaki yayılı, şerit, çizgisel ve tekil yükler.",
            new List<RaporSatir>
            {
                D("Tanımlı Yük Sayısı","","|d_sursarjSayisi|","adet"),
                D("Minimum yatay tasarım basıncı","","|d_minYanalBasinc|"),
                D("Bu tabandan gelen itki payı","","|d_minTabanPayi|","t/m"),
                D("Çizgisel Yük Eşdeğer Genişliği","","|d_cizgiselGenislik|","m"),
                D("Tekil Yük Etki Uzunluğu","","|d_tekilUzunluk|","m"),
            }, new List<RaporTablo>
            {
                new RaporTablo("Sürşarj Tablosu","d_s", new List<RaporKolon>
                {
                    K("No","|*d_s_no|"), K("Tanım","|*d_s_ad|"), K("Tip","|*d_s_tip|"), K("Değer","|*d_s_deger|"),
                    K("Birim","|*d_s_birim|"), K("Duvara Uzaklık","|*d_s_mesafe|","m"), K("Genişlik","|*d_s_genislik|","m"),
                    K("Kot (duvar üstünden)","|*d_s_derinlik|","m"),
                }, "Tanımlı sürşarj yükü bulunmuyor."),
            }, new List<string>{}, Hepsi),

        // ---- 5 DEPREM (Hepsi)
        new RaporBolum("5. DEPREM PARAMETRELERİ", "TBDY 2018 Bölüm 16.22 uyarınca eşdeğer sismik katsayılar.",
            new List<RaporSatir>
            {
                D("Kısa Periyot Tasarım Spektral İvme Katsayısı","SDS","|d_sds|"),
                D("Duvar Yer Değiştirme Katsayısı (Tablo 16.7)","r","|d_r|"),
                D("Eşdeğer Yatay Deprem Katsayısı  kh = 0,40·SDS / r","kh","|d_kh|"),
                D("Eşdeğer Düşey Deprem Katsayısı  kv = 0,50·kh","kv","|d_kv|"),
                D("İvme Açısı  θ = arctan[kh/(1−kv)]","θ(1−kv)","|d_thetaEksi|","°"),
                D("İvme Açısı  θ = arctan[kh/(1+kv)]","θ(1+kv)","|d_thetaArti|","°"),
                D("Tablo 16.7 — r = 1,5 İçin İzin Verilen Ötelenme Katsayısı (δ = katsayı × SDS)","","|d_tablo167_15|","mm"),
                D("Tablo 16.7 — r = 2,0 İçin İzin Verilen Ötelenme Katsayısı (δ = katsayı × SDS)","","|d_tablo167_20|","mm"),
                D("İzin Verilen En Büyük r (16.12.2.2)","rmaks","|d_rEnBuyuk|"),
                D("Seçilen r Sınırı Aşıyor mu","","|d_rAykiri|"),
                N("r katsayısı duvarın ötelenebilme iznine bağlıdır; seçimin doğruluğu bu raporun Newmark bölümünde hesaplanan kalıcı yer değiştirme ile ayrıca denetlenmiştir."),
            }, new List<RaporTablo>(), new List<string>(), Hepsi),

        // ---- 6 YANAL BASINÇ (Hepsi)
        new RaporBolum("6. YANAL ZEMİN BASINCI KATSAYILARI VE İTKİLER",
            "Aktif ve pasif basınç katsayıları Coulomb/Mononobe-Okabe bağıntılarıyla; üç yükleme durumu için ayrı ayrı.",
            new List<RaporSatir>
            {
                D("Sükûnet Basıncı Katsayısı  K0 = (1−sinφ)·OCR^sinφ","K0","|d_k0|"),
                D("Gövde Kesit Kuvvetleri Sükûnet Basıncıyla mı","","|d_k0Modu|"),
                D("Pasif Direnç Hesaba Katıldı mı","","|d_pasifKatilsin|"),
                D("Duvar–Zemin Sürtünme Açısı Seçimi","δ","|d_deltaSecimi|"),
            }, new List<RaporTablo>
            {
                new RaporTablo("Basınç Katsayıları ve İtkiler","d_k", new List<RaporKolon>
                {
                    K("Yükleme Durumu","|*d_k_durum|"), K("Ka","|*d_k_ka|"), K("Kp","|*d_k_kp|"),
                    K("Statik Aktif İtki  Pa","|*d_k_pa|","t/m"), K("Dinamik Ek İtki  ΔPae","|*d_k_pad|","t/m"),
                    K("Sürşarj İtkisi  Pq","|*d_k_pq|","t/m"), K("Su İtkisi  Pw","|*d_k_pw|","t/m"),
                    K("Pasif Direnç  Pp","|*d_k_pp|","t/m"),
                }, "Analiz sonucu üretilemedi."),
                new RaporTablo("Tabaka Bazlı Aktif ve Pasif Basınç Katsayıları","d_ktk", new List<RaporKolon>
                {
                    K("Taraf","|*d_ktk_taraf|"), K("Tabaka","|*d_ktk_ad|"), K("Derinlik","|*d_ktk_z|","m"),
                    K("γ","|*d_ktk_gama|","t/m³"), K("φ′","|*d_ktk_phi|","°"), K("c′","|*d_ktk_c|","t/m²"),
                    K("δ","|*d_ktk_delta|","°"), K("ψ","|*d_ktk_psi|","°"),
                    K("Kas","|*d_ktk_kas|"), K("Kat","|*d_ktk_kat|"), K("Kad = Kat − Kas","|*d_ktk_kad|"),
                    K("K0","|*d_ktk_k0|"), K("Kp (statik / sismik)","|*d_ktk_kp|"),
                }, "Tabaka verisi yok."),
            }, new List<string>{"basincdiyagrami","basincdiyagrami_deprem"}, Hepsi),

        // ---- 6.1 BASINÇ DAĞILIMI (Hepsi) — 8 sütun tablosu
        new RaporBolum("6.1 DERİNLİĞE GÖRE BASINÇ DAĞILIMI", "Duvar arkasındaki yatay basıncın bileşenlerine ayrılmış dağılımı.",
            new List<RaporSatir>{},
            new List<RaporTablo>
            {
                new RaporTablo("Basınç Profili","d_p", new List<RaporKolon>
                {
                    K("Derinlik z","|*d_p_z|","m"), K("Zemin","|*d_p_zemin|","t/m²"), K("Su","|*d_p_su|","t/m²"),
                    K("Sürşarj","|*d_p_sursarj|","t/m²"), K("Dinamik","|*d_p_dinamik|","t/m²"),
                    K("Çatlak Suyu","|*d_p_catlak|","t/m²"), K("Dinamik Su ΔPsu","|*d_p_dinsu|","t/m²"),
                    K("Toplam","|*d_p_toplam|","t/m²"),
                }, "Basınç profili üretilemedi."),
            }, new List<string>{}, Hepsi),

        // ---- 7 KUVVETLER (Hepsi)
        new RaporBolum("7. YATAY VE DÜŞEY YÜKLER", "Yöneten yükleme durumundaki kuvvetler, uygulama noktaları ve moment kolları.",
            new List<RaporSatir>
            {
                D("Yöneten Yükleme Durumu","","|d_yonetenDurum|"),
            }, new List<RaporTablo>
            {
                new RaporTablo("Kuvvet Tablosu","d_y", new List<RaporKolon>
                {
                    K("No","|*d_y_no|"), K("Kuvvetin Tanımı","|*d_y_ad|"), K("Yön","|*d_y_yon|"),
                    K("Kuvvet","|*d_y_deger|","t/m"), K("Uygulama x","|*d_y_x|","m"), K("Uygulama y","|*d_y_y|","m"),
                    K("Taban Ucuna Göre Kol","|*d_y_kol|","m"),
                }, "Kuvvet dökümü üretilemedi."),
                new RaporTablo("Kuvvet Bilançosu","d_b", new List<RaporKolon>
                {
                    K("Yükleme Durumu","|*d_b_durum|"), K("Yatay İstem  ΣH","|*d_b_yatay|","t/m"),
                    K("Düşey Toplam  ΣV","|*d_b_dusey|","t/m"), K("İtki Düşeyi + Ankraj/Üst Yapı  Pv","|*d_b_pv|","t/m"),
                    K("Kaldırma  U","|*d_b_kaldirma|","t/m"), K("Düşey Net  N' = ΣV + Pv − U","|*d_b_duseyNet|","t/m"),
                    K("Devirici Moment","|*d_b_devirici|","t·m/m"), K("Koruyucu Moment","|*d_b_koruyucu|","t·m/m"),
                }, "Bilanço üretilemedi."),
            }, new List<string>{"kuvvetdiyagrami"}, Hepsi),

        // ---- 8 DEVRİLME (Hepsi)
        new RaporBolum("8. DEVRİLME GÜVENLİĞİ",
            "Taban ön ucuna göre moment dengesi. Direnç, kısmi katsayı ile azaltılır.",
            new List<RaporSatir>
            {
                D("Statik Durum Kısmi Katsayısı","γRdev","|d_gRdevStatik|"),
                D("Depremli Durum Kısmi Katsayısı","γRdev","|d_gRdev|"),
                D("Pasif Direnç Devrilmede Hesaba Katıldı mı","","|d_devrilmedePasif|"),
                D("Devrilme Pivotu","","|d_devrilmePivot|"),
            }, new List<RaporTablo>
            {
                new RaporTablo("Devrilme Tahkiki","d_dv", new List<RaporKolon>
                {
                    K("Yükleme Durumu","|*d_dv_durum|"), K("Devirici  Md","|*d_dv_devirici|","t·m/m"),
                    K("Koruyucu  Mr","|*d_dv_koruyucu|","t·m/m"), K("Oran  Mr/Md","|*d_dv_oran|"),
                    K("Gerekli","|*d_dv_hedef|"), K("Sonuç","|*d_dv_sonuc|"),
                }, "Devrilme tahkiki üretilemedi."),
            }, new List<string>{}, Hepsi),

        // ---- 8.1 ANKRAJ (SADECE Betonarme) — ankraj tablosu + kranz tablosu
        new RaporBolum("8.1 ANKRAJ VE KRANZ BLOK TAHKİKİ",
            "Ankraj kapasitesi: çelik As·fyk/γs ve kök sıyrılması Rk = π·D·τ·Lkök/γa (τ birim alan başına, kPa); kök aktif kamanın gerisinde başlamalıdır. Kranz: duvar + ankraj + aradaki zemin birlikte kayar.",
            new List<RaporSatir>
            {
                D("Ankraj","","|d_ankrajVar|"), D("Ankraj Sıra Sayısı","","|d_ankrajAdet|","adet"),
                D("En Küçük Kranz Güvenlik Sayısı","GS","|d_kranzGs|"),
                D("Gerekli Kranz Güvenlik Sayısı","","|d_kranzGerekli|"),
                D("Kranz Sonucu","","|d_kranzSonuc|"),
                N("|d_kranzNot|"),
            }, new List<RaporTablo>
            {
                new RaporTablo("Ankraj Tahkiki","d_an", new List<RaporKolon>
                {
                    K("No","|*d_an_no|"), K("Tip","|*d_an_tip|"), K("Halat / Çelik","|*d_an_halat|"),
                    K("Delgi Çapı","|*d_an_delgi|","m"), K("Sıyrılma Direnci τ","|*d_an_tau|","kPa"),
                    K("Çelik Kapasitesi","|*d_an_celik|","t"), K("Kök Kapasitesi","|*d_an_kok|","t"),
                    K("Tasarım Kapasitesi","|*d_an_tasarim|","t"),
                    K("Duvara Kuvvet","|*d_an_kuvvet|","t/m"), K("Kullanım Oranı","|*d_an_oran|"),
                    K("Gerekli Serbest Boy","|*d_an_lfGereken|","m"), K("Serbest Boy","|*d_an_lfSonuc|"), K("Not","|*d_an_not|"),
                }, "Ankraj yok."),
                new RaporTablo("Kranz Blok Analizi","d_kz", new List<RaporKolon>
                {
                    K("No","|*d_kz_no|"), K("Blok Taban Açısı","|*d_kz_teta|","°"), K("İzin Verilen Fi","|*d_kz_fi|","t/m"),
                    K("Reaksiyon Qi","|*d_kz_qi|","t/m"), K("GS","|*d_kz_gs|"), K("Sonuç","|*d_kz_sonuc|"), K("Not","|*d_kz_not|"),
                }, "Kranz analizi yok."),
            }, new List<string>{}, Betonarme),

        // ---- 9 KAYMA (Hepsi)
        new RaporBolum("9. TABANDA KAYMA GÜVENLİĞİ",
            "Taban arayüzünde sürtünme ve adezyon direnci; pasif direnç azaltılmış olarak katılır.",
            new List<RaporSatir>
            {
                D("Taban Arayüzü","","|d_tabanArayuzu|"),
                D("Arayüz Sürtünme Katsayısı","tanδb","|d_tabanTanDelta|"),
                D("Adezyon Oranı (ca/cu)","","|d_adezyonOrani|"),
                D("Statik Durum Kısmi Katsayısı","γRh","|d_gRkaymaStatik|"),
                D("Depremli Durum Kısmi Katsayısı","γRh","|d_gRkayma|"),
                D("Pasif Direnç Kısmi Katsayısı","γRp","|d_gRpasif|"),
            }, new List<RaporTablo>
            {
                new RaporTablo("Kayma Tahkiki","d_ky", new List<RaporKolon>
                {
                    K("Yükleme Durumu","|*d_ky_durum|"), K("Kaydırıcı  ΣH","|*d_ky_istem|","t/m"),
                    K("Taban Direnci  Rth","|*d_ky_taban|","t/m"), K("Pasif Katkı  0,3·Rp/γRp","|*d_ky_pasif|","t/m"),
                    K("Toplam Direnç  Rd","|*d_ky_direnc|","t/m"), K("Oran","|*d_ky_oran|"), K("Gerekli","|*d_ky_hedef|"),
                    K("Sonuç","|*d_ky_sonuc|"),
                }, "Kayma tahkiki üretilemedi."),
            }, new List<string>{}, Hepsi),

        // ---- 10 TAŞIMA + TABAN GERİLMESİ (Hepsi) — ikisi de tek tablodan beslenir
        new RaporBolum("10. ZEMİN TAŞIMA GÜCÜ VE TABAN GERİLMELERİ",
            "Taşıma gücü bu raporda KULLANICI GİRDİSİ DEĞİLDİR; taban zemini parametrelerinden eğiklik, eksantrisite, derinlik ve su düzeltmeleriyle hesaplanır.",
            new List<RaporSatir>
            {
                D("Taşıma Gücü Yöntemi","","|d_tasimaYontemi|"),
                D("Derinlik Faktörleri Kullanıldı mı","","|d_derinlikFaktoru|"),
                D("Eğiklik Faktörleri Kullanıldı mı","","|d_egimFaktoru|"),
                D("Eğiklik Statik Yüklerle mi Kuruldu","","|d_egiklikStatik|"),
                D("Net Taşıma Kontrolü","","|d_netKontrol|"),
                D("Taşıma Gücü Kısmi Katsayısı","γRv","|d_gRtasima|"),
                D("Karakteristik Taşıma Gücü","qk","|d_qk|","t/m²"),
                D("Tasarım Taşıma Gücü  qt = qk/γRv","qt","|d_qt|","t/m²"),
                D("Depremli Durum Eksantrisite Sınırı","","|d_eksantrisiteSiniri|"),
            }, new List<RaporTablo>
            {
                new RaporTablo("Taban Gerilmesi ve Taşıma Tahkiki","d_tg", new List<RaporKolon>
                {
                    K("Yükleme Durumu","|*d_tg_durum|"), K("Düşey Net  N'","|*d_tg_n|","t/m"),
                    K("Eksantrisite  e","|*d_tg_e|","m"), K("Sınır","|*d_tg_esinir|","m"), K("Etkin Genişlik  B'","|*d_tg_bef|","m"),
                    K("qmaks","|*d_tg_qmax|","t/m²"), K("qmin","|*d_tg_qmin|","t/m²"), K("qort","|*d_tg_qort|","t/m²"),
                    K("qt","|*d_tg_qt|","t/m²"), K("Kullanım","|*d_tg_oran|"), K("Sonuç","|*d_tg_sonuc|"),
                }, "Taşıma tahkiki üretilemedi."),
            }, new List<string>{"tabangerilmesi"}, Hepsi),

        // ---- 10.A TAŞIMA GÜCÜ AÇILIMI — TERİM TERİM (Hepsi)
        //      Her satır bir katsayı ailesidir; sütunlar üç terime karşılık gelir.
        new RaporBolum("10.A TAŞIMA GÜCÜ AÇILIMI — TERİM TERİM",
            "TBDY 16.8a'nın üç terimi ve her terimi çarpan beş katsayı ailesi (şekil s · derinlik d · eğiklik i · arazi eğimi g · taban eğimi b). Tablodaki her satır bir KATSAYI AİLESİDİR; sütunlar üç terime karşılık gelir. Değerler hesabın kendi çarpanlarıdır; burada yeniden hesaplanmamıştır.",
            new List<RaporSatir>
            {
                D("Yöneten Durum","","|d_tgaDurum|"),
                D("Taşıma Gücü Yöntemi","","|d_tgaYontem|"),
                D("Taban Zemini İçsel Sürtünme Açısı","φ","|d_tgaPhi|","°"),
                D("Taban Zemini Kohezyonu","c","|d_tgaC|","t/m²"),
                D("Örtü Yükü (efektif)","q","|d_tgaQ|","t/m²"),
                D("Etkin Taban Genişliği","B'","|d_tgaBef|","m"),
                D("Yük Eğikliği  θ = atan(H/V)","θ","|d_tgaTeta|","°"),
                D("Nγ Teriminde Kullanılan Birim Hacim Ağırlık","γ","|d_tgaGamaNg|","t/m³"),
                D("Düzeltmesiz Toplam","Σ","|d_tgaQultHam|","t/m²"),
                D("Nihai Taşıma Gücü","qult","|d_tgaQult|","t/m²"),
                D("Kısmi Katsayı","γRv","|d_tgaGammaR|"),
                D("Tasarım Taşıma Gücü  qt = qult/γRv","qt","|d_tgaQt|","t/m²"),
                M("|d_tgaSerh|"),
                N("Düzeltmesiz toplam ile qult arasındaki farkın TAMAMI aşağıdaki çarpanlardandır."),
            }, new List<RaporTablo>
            {
                new RaporTablo("Taşıma Gücü Katsayıları ve Düzeltme Çarpanları", "d_tga", new List<RaporKolon>
                {
                    K("Katsayı Ailesi", "|*d_tga_aile|"), K("Sembol", "|*d_tga_sembol|"),
                    K("c terimi", "|*d_tga_c|"), K("q terimi", "|*d_tga_q|"), K("γ terimi", "|*d_tga_g|"),
                    K("Açıklama", "|*d_tga_not|"),
                }, "Taşıma gücü açılımı üretilmedi."),
            }, new List<string>{}, Hepsi),

        // ---- 10.1 ALT TABAKA (Hepsi)
        new RaporBolum("10.1 ZAYIF ALT TABAKA VE ZIMBALAMA KONTROLÜ",
            "Taban altındaki her tabakada, yayılan gerilme o tabakanın taşıma gücüyle kıyaslanır.",
            new List<RaporSatir>
            {
                D("Kontrol Durumu","","|d_altDurum|"),
                D("Gerilme Yayılma Oranı","","|d_altYayilma|"),
                D("En Kritik Tabaka","","|d_altEnKritikTabaka|"),
                D("En Kritik Derinlik","z","|d_altEnKritikZ|","m"),
                D("En Kritik Kullanım Oranı","","|d_altEnKritikOran|"),
            }, new List<RaporTablo>
            {
                new RaporTablo("Alt Tabaka Tahkiki","d_at", new List<RaporKolon>
                {
                    K("Tabaka","|*d_at_tabaka|"), K("z","|*d_at_z|","m"), K("Kot","|*d_at_kot|","m"),
                    K("B eşdeğer","|*d_at_bef|","m"), K("Df eşdeğer","|*d_at_df|","m"), K("Örtü Yükü","|*d_at_ortu|","t/m²"),
                    K("Δσ","|*d_at_dsigma|","t/m²"), K("σ brüt","|*d_at_sigma|","t/m²"), K("qt","|*d_at_qt|","t/m²"),
                    K("qt net","|*d_at_qtnet|","t/m²"), K("Oran","|*d_at_oran|"),
                }, "Alt tabaka kontrolü yapılmadı."),
            }, new List<string>{}, Hepsi),

        // ---- 11 OTURMA (Hepsi)
        new RaporBolum("11. OTURMA HESABI",
            "Taban gerilmesinin altındaki tabakalarda elastik ve konsolidasyon oturması; burun–ökçe farkından duvarın dönmesi türetilir.",
            new List<RaporSatir>
            {
                D("Hesap Durumu","","|d_oturmaDurum|"),
                D("Taban Basıncı — En Büyük","qmaks","|d_oturmaQmaks|","t/m²"),
                D("Taban Basıncı — En Küçük","qmin","|d_oturmaQmin|","t/m²"),
                D("Ortalama NET Basınç (ön örtü düşülmüş)","qnet","|d_oturmaQnet|","t/m²"),
                D("Hesabın Kesildiği Derinlik (taban altı)","z","|d_oturmaKesme|","m"),
                D("Burun (Ön Uç) Oturması","","|d_oturmaBurun|","mm"),
                D("Taban Ortası Oturması","","|d_oturmaOrta|","mm"),
                D("Ökçe (Arka Uç) Oturması","","|d_oturmaOkce|","mm"),
                D("Duvar Dönmesi","θ","|d_oturmaDonme|","rad"),
                D("Duvar Dönmesi (1/n)","","|d_oturmaDonme1n|"),
                D("Dönme Değerlendirmesi","","|d_oturmaDegerlendirme|"),
                N("Hesabın kabulleri: |d_oturmaNotlar|"),
            }, new List<RaporTablo>
            {
                new RaporTablo("Tabaka Katkıları","d_ot", new List<RaporKolon>
                {
                    K("Tabaka","|*d_ot_tabaka|"), K("Üst","|*d_ot_ust|","m"), K("Alt","|*d_ot_alt|","m"),
                    K("Δσ ortalama","|*d_ot_dsigma|","t/m²"), K("Elastik","|*d_ot_elastik|","mm"), K("Konsolidasyon","|*d_ot_konsolidasyon|","mm"),
                }, "Oturma hesabı yapılmadı."),
            }, new List<string>{"oturma"}, Hepsi),

        // ---- 12 TOPTAN GÖÇME (Hepsi)
        new RaporBolum("12. TOPTAN GÖÇME (GENEL STABİLİTE)",
            "Duvarı içine alan dairesel kayma yüzeyleri dilim yöntemleriyle taranır.",
            new List<RaporSatir>
            {
                D("Hesap Durumu","","|d_tgsDurum|"), D("Yöneten Durum","","|d_tgsYonetenDurum|"),
                D("Güvenlik Sayısı (yöneten yöntem)","Fs","|d_tgsFs|"), D("Gerekli Güvenlik Sayısı","","|d_tgsHedef|"),
                D("Sonuç","","|d_tgsSonuc|"),
                D("Statik Gerekli Fs (ayar)","","|d_globalFsStatik|"), D("Depremli Gerekli Fs (ayar)","","|d_globalFsSismik|"),
                D("Kritik Yüzey Giriş / Çıkış x","","|d_tgsGirisCikis|","m"),
            }, new List<RaporTablo>
            {
                new RaporTablo("Yükleme Durumlarına Göre Güvenlik Sayıları (Statik · +kv · −kv)","d_tdu", new List<RaporKolon>
                {
                    K("Yükleme Durumu","|*d_tdu_ad|"), K("Fs","|*d_tdu_fs|"), K("Gerekli Fs","|*d_tdu_gerekli|"),
                    K("Sonuç","|*d_tdu_sonuc|"), K("Kritik Yüzey Giriş / Çıkış x","|*d_tdu_xgc|","m"),
                }, "Durum bazlı sonuç bulunmuyor."),
                new RaporTablo("Yöntem Karşılaştırması","d_ty", new List<RaporKolon>
                {
                    K("Yöntem","|*d_ty_yontem|"), K("Denge","|*d_ty_denge|"), K("Yakınsadı","|*d_ty_yakinsadi|"),
                    K("Uygulanabilir","|*d_ty_uygulanabilir|"), K("Fs","|*d_ty_fs|"),
                }, "Toptan göçme analizi yapılmadı."),
                new RaporTablo("Kritik Yüzey Dilim Dökümü","d_td", new List<RaporKolon>
                {
                    K("No","|*d_td_no|"), K("x1","|*d_td_x1|","m"), K("x2","|*d_td_x2|","m"),
                    K("Ağırlık","|*d_td_agirlik|","t"), K("α","|*d_td_alpha|","°"), K("Taban Boyu","|*d_td_taban|","m"),
                    K("c","|*d_td_c|","t/m²"), K("tanφ","|*d_td_tanphi|"), K("u","|*d_td_u|","t/m²"),
                    K("Kaydırıcı","|*d_td_kaydirici|","t"), K("Koruyucu","|*d_td_koruyucu|","t"),
                }, "Dilim dökümü bulunmuyor."),
            }, new List<string>{"toptangocme"}, Hepsi),

        // ---- 13 NEWMARK (Hepsi)
        new RaporBolum("13. NEWMARK KALICI YER DEĞİŞTİRMESİ",
            "Seçilen r katsayısının karşılığı olan ötelenmenin kayan blok yöntemiyle denetimi. TBDY 16.12.2.2 sınırıyla kıyaslanır.",
            new List<RaporSatir>
            {
                D("Hesap Durumu","","|d_nwDurum|"), D("Kritik İvme Katsayısı (tasarım)","kc","|d_nwKc|"),
                D("Kritik İvme Katsayısı (karakteristik)","kc,k","|d_nwKcKarakteristik|"),
                D("Tepe Yatay İvme Katsayısı","kmaks","|d_nwKmax|"), D("Tasarım Yatay Katsayı","kh","|d_nwKh|"),
                D("Oran  kc/kmaks","","|d_nwOran|"), D("Ambraseys–Menu Ötelenmesi","","|d_nwAmbraseys|","mm"),
                D("Jibson Ötelenmesi","","|d_nwJibson|","mm"), D("Tasarım Ötelenmesi","","|d_nwTasarim|","mm"), D("Karakteristik Ötelenme","","|d_nwKarakteristik|","mm"),
                D("İzin Verilen Ötelenme","","|d_nwIzin|","mm"), D("Kullanım Oranı","","|d_nwKullanim|"), D("Sonuç","","|d_nwSonuc|"),
            }, new List<RaporTablo>{}, new List<string>{}, Hepsi),

        // ---- 14 DERZ KAYMASI (SADECE Tas)
        new RaporBolum("14. DERZ KAYMASI KONTROLÜ",
            "Taş duvarda her yatay derz olası bir kayma düzlemidir; üstteki itki derz direnciyle kıyaslanır.",
            new List<RaporSatir>
            {
                D("Derz Sürtünme Katsayısı","tanδ","|d_derzTanDelta|"), D("Derz Kohezyonu","c","|d_derzKohezyon|","t/m²"),
                D("En Kritik Derz Derinliği","z","|d_derzDerinlik|","m"), D("En Küçük Derz Güvenlik Oranı","","|d_derzOran|"), D("Sonuç","","|d_derzSonuc|"),
            }, new List<RaporTablo>
            {
                new RaporTablo("Derz Taraması","d_dz", new List<RaporKolon>
                {
                    K("Derinlik z","|*d_dz_z|","m"), K("Güvenlik Oranı","|*d_dz_oran|"),
                }, "Derz taraması üretilemedi."),
            }, new List<string>{"derztaramasi"}, Tas),

        // ---- 14 SIRA ARAYÜZÜ (SADECE Gabion)
        new RaporBolum("14. SIRA ARAYÜZÜ KONTROLÜ",
            "Gabion duvarda her sepet sırasının üst arayüzü ayrı bir kayma ve devrilme düzlemi olarak sınanır.",
            new List<RaporSatir>
            {
                D("Arayüz Sürtünme Katsayısı","tanδ","|d_gabionTanDelta|"), D("Arayüz Kohezyonu","c","|d_gabionKohezyon|","t/m²"),
                D("En Küçük Kayma Oranı","","|d_gabionKaymaOrani|"), D("En Küçük Devrilme Oranı","","|d_gabionDevrilmeOrani|"), D("Sonuç","","|d_gabionSonuc|"),
            }, new List<RaporTablo>
            {
                new RaporTablo("Sıra Arayüzü Tahkiki","d_gs", new List<RaporKolon>
                {
                    K("Sıra","|*d_gs_sira|"), K("Kot","|*d_gs_kot|","m"), K("Genişlik","|*d_gs_genislik|","m"),
                    K("Üst Ağırlık","|*d_gs_agirlik|","t/m"), K("N'","|*d_gs_n|","t/m"), K("İtki","|*d_gs_itki|","t/m"),
                    K("Kayma Oranı","|*d_gs_kayma|"), K("Devrilme Oranı","|*d_gs_devrilme|"),
                }, "Sıra taraması üretilemedi."),
            }, new List<string>{}, GabionT),

        // ---- 15 RC TASARIM (SADECE Betonarme)
        new RaporBolum("15. BETONARME TASARIM",
            "Kesit kuvvetleri, donatı hesabı ve kesme tahkiki. Gövde ve pabuç kesit kuvvetleri — ayar açıksa — sükûnet basıncı ile kurulur.",
            new List<RaporSatir>
            {
                D("Hesap Durumu","","|d_rcDurum|"),
                D("Beton Sınıfı","fck","|d_fck|","MPa"), D("Donatı Sınıfı","fyk","|d_fyk|","MPa"), D("Beton Tasarım Basınç Dayanımı","fcd","|d_fcd|","MPa"),
                D("Beton Tasarım Çekme Dayanımı","fctd","|d_fctd|","MPa"), D("Donatı Tasarım Akma Dayanımı","fyd","|d_fyd|","MPa"), D("Paspayı","","|d_pasPayi|","cm"),
                D("Beton Birim Hacim Ağırlığı","γc","|d_betonGama|","t/m³"), D("Statik Yük Katsayısı","","|d_yukKatStatik|"),
                D("Depremli Yük Katsayısı","","|d_yukKatDeprem|"),
            }, new List<RaporTablo>
            {
                new RaporTablo("Kesit Tasarımı","d_rc", new List<RaporKolon>
                {
                    K("Eleman","|*d_rc_eleman|"), K("Durum","|*d_rc_durum|"), K("Md","|*d_rc_md|","t·m/m"),
                    K("Vd","|*d_rc_vd|","t/m"), K("b","|*d_rc_b|","m"), K("d","|*d_rc_d|","m"), K("As gerekli","|*d_rc_as|","cm²/m"),
                    K("As min","|*d_rc_asmin|","cm²/m"), K("ρ","|*d_rc_ro|"), K("Vcr","|*d_rc_vcr|","t/m"), K("Kesme","|*d_rc_kesme|"),
                    K("Donatı","|*d_rc_donati|"),
                }, "Betonarme tasarım yapılmadı."),
                new RaporTablo("Gövde Kesit Kuvvetleri Zarfı","d_rz", new List<RaporKolon>
                {
                    K("Derinlik z","|*d_rz_z|","m"), K("Vd","|*d_rz_vd|","t/m"), K("Md","|*d_rz_md|","t·m/m"),
                }, "Zarf üretilemedi."),
                new RaporTablo("Donatı Yerleşim Özeti","d_rd", new List<RaporKolon>
                {
                    K("Eleman","|*d_rd_eleman|"), K("Doğrultu","|*d_rd_dogrultu|"), K("Yüz","|*d_rd_yuz|"), K("Rol","|*d_rd_rol|"),
                    K("As gerekli","|*d_rd_as|","cm²/m"), K("As min","|*d_rd_asmin|","cm²/m"), K("Donatı","|*d_rd_donati|"), K("Gerekçe","|*d_rd_gerekce|"),
                }, "Donatı detayı üretilemedi."),
                new RaporTablo("Donatı Pozları ve Denetimi","d_rp", new List<RaporKolon>
                {
                    K("Poz","|*d_rp_poz|"), K("Eleman / Yüz","|*d_rp_yer|"), K("Donatı","|*d_rp_donati|"), K("Kaynak","|*d_rp_kaynak|"),
                    K("As sağlanan","|*d_rp_assag|","cm²/m"), K("As gerekli","|*d_rp_asger|","cm²/m"), K("As min","|*d_rp_asmin|","cm²/m"),
                    K("Boy","|*d_rp_boy|","m"), K("Ağırlık","|*d_rp_kg|","kg/m"), K("Denetim","|*d_rp_denetim|"),
                }, "Donatı pozu üretilemedi."),
                new RaporTablo("Payanda Aralığı Taraması","d_ra", new List<RaporKolon>
                {
                    K("Aralık S","|*d_ra_s|","m"), K("Panel Md","|*d_ra_panelmd|","t·m/m"), K("Panel As","|*d_ra_panelas|","cm²/m"),
                    K("Payanda Md","|*d_ra_payandamd|","t·m"), K("Payanda As","|*d_ra_payandaas|","cm²"), K("Panel Kesme","|*d_ra_kesme|"),
                }, "Payanda taraması yapılmadı."),
            }, new List<string>{"donatikroki","pabucsema"}, Betonarme),

        // ---- 15.1 YÜK AZALTMA DÖŞEMESİ (SADECE Betonarme)
        new RaporBolum("15.1 YÜK AZALTMA DÖŞEMESİ KONSOL TAHKİKİ",
            "Döşeme gövdeye ankastre bir konsoldur: üstündeki örtü, sonsuz sürşarj ve öz ağırlık altında Md = γ·w·Lp²/2 ve Vd = γ·w·Lp ile eğilme (TS 500, tek sıra donatı sınırı K < 0,425) ve kesmede (Vd ≤ Vcr) tahkik edilir. Konsol açıklığı Lp ≤ 10·t ile sınırlıdır. Toptan göçmede döşeme duvarla birlikte rijit bloktur.",
            new List<RaporSatir>
            {
                D("Yük Azaltma Döşemesi","","|d_dosemeVar|"), D("Döşeme Uzunluğu","Lp","|d_dosemeLp|","m"), D("Döşeme Kalınlığı","t","|d_dosemeT|","m"),
                D("Açıklık / Kalınlık","Lp/t","|d_dosemeLpT|"), D("Lp ≤ 10·t Şartı","","|d_dosemeOranSonuc|"), D("Gerekli Uzunluk (aktif kama)","","|d_dosemeGerekliL|","m"),
                D("Döşeme Yükü","w","|d_dosemeW|","t/m²"), D("Tasarım Momenti","Md","|d_dosemeMd|","t·m/m"), D("Tasarım Kesme Kuvveti","Vd","|d_dosemeVd|","t/m"),
                D("Kesme Dayanımı","Vcr","|d_dosemeVcr|","t/m"), D("Eğilme Katsayısı","K","|d_dosemeK|"), D("Eğilme","","|d_dosemeEgilme|"), D("Kesme","","|d_dosemeKesme|"),
                N("|d_dosemeNot|"),
            }, new List<RaporTablo>{}, new List<string>{}, Betonarme),

        // ---- 15 İÇ STABİLİTE (SADECE Toprakarme)
        new RaporBolum("15. TOPRAKARME İÇ STABİLİTESİ",
            "Her donatı sırası iki ayrı göçme biçimine karşı sınanır: KOPMA (donatının çekme dayanımı) ve SIYRILMA (aktif kamanın dışında kalan ankraj boyunun sürtünme direnci). Bu kontrol, dış stabilitenin sağlanmış olmasından bağımsızdır.",
            new List<RaporSatir>
            {
                D("Hesap Durumu","","|d_mseDurum|"),
                D("Donatı Tipi","","|d_mseDonatiTipi|"), D("Şerit Genişliği","b","|d_mseSeritGenislik|","m"), D("Şerit Brüt Kalınlığı","","|d_mseSeritKalinlik|","mm"),
                D("Korozyon (Feda) Payı","","|d_mseKorozyon|","mm"), D("Tasarım Ömrü Sonunda Kalan Kalınlık","","|d_mseKalanKalinlik|","mm"),
                D("Çelik Akma Dayanımı","fy","|d_mseFy|","MPa"), D("Çelikte İzin Verilen Çalışma Oranı","","|d_mseCalismaOrani|"),
                D("Geosentetik Kopma Dayanımı","Tult","|d_mseTult|","t/m"),
                D("Azaltma — Montaj Hasarı","RFid","|d_mseRFid|"), D("Azaltma — Sünme","RFcr","|d_mseRFcr|"), D("Azaltma — Dayanıklılık","RFd","|d_mseRFd|"),
                D("Dolgu Üniformluk Katsayısı","Cu","|d_mseCu|"),
                D("Sıyrılma Güvenlik Sayısı","γpo","|d_mseGammaSiyrilma|"), D("Kopma Güvenlik Sayısı","γT","|d_mseGammaKopma|"),
                D("En Kritik Kopma Oranı","","|d_mseEnKritikKopma|"), D("En Kritik Sıyrılma Oranı","","|d_mseEnKritikSiyrilma|"),
                D("İç Stabilite İçin Gerekli En Küçük Şerit Boyu","Lgerekli","|d_mseGerekliL|","m"), D("Sonuç","","|d_mseSonuc|"),
                N("Aktif kama sınırı, uzayamayan donatıda (çelik) TBDY/AASHTO'nun iki parçalı kırık yüzeyiyle, uzayabilen donatıda (geosentetik) Rankine düzlemiyle alınır; kama İÇİNDE kalan boy (La) sıyrılma direncine SAYILMAZ."),
            }, new List<RaporTablo>
            {
                new RaporTablo("Sıra Sıra İç Stabilite Tahkiki","d_ms", new List<RaporKolon>
                {
                    K("Sıra","|*d_ms_sira|"), K("z","|*d_ms_z|","m"), K("σv","|*d_ms_sv|","t/m²"), K("K/Ka","|*d_ms_koran|"),
                    K("σh","|*d_ms_sh|","t/m²"), K("Tmaks","|*d_ms_tmax|"), K("Ta","|*d_ms_ta|"), K("Kopma Oranı","|*d_ms_kopma|"),
                    K("La","|*d_ms_la|","m"), K("Le","|*d_ms_le|","m"), K("f*","|*d_ms_f|"), K("Pr","|*d_ms_pr|"), K("Sıyrılma Oranı","|*d_ms_siyrilma|"),
                }, "İç stabilite hesabı yapılmadı."),
            }, new List<string>{"mseic"}, Toprakarme),

        // ---- 15 MALZEME VE İŞÇİLİK (SADECE Tas ve Gabion)
        new RaporBolum("15. GÖVDE MALZEMESİ VE İŞÇİLİK KOŞULLARI",
            "Ağırlık duvarında dayanım gövdenin kütlesinden gelir; malzeme ve örgü kalitesi hesabın kabulüdür.",
            new List<RaporSatir>
            {
                D("Gövde Birim Hacim Ağırlığı","γ","|d_govdeGama|","t/m³"), D("Betonarme Taban Plağı Varsa Beton Sınıfı","fck","|d_fck|","MPa"),
                N("Taş duvarda kullanılacak taşların tek eksenli basınç dayanımı en az 50 MPa, don kaybı %5'ten küçük olmalı; harçlı örgüde harç en az C16/20 dayanımında olmalıdır. Gabion sepetlerde tel çapı en az 2,7 mm, çinko + PVC kaplamalı; dolgu taşı boyutu sepet göz açıklığının 1,5–2 katı ve boşluk oranı %30'u geçmeyecek biçimde yerleştirilmelidir."),
            }, new List<RaporTablo>{}, new List<string>{}, TasVeGabion),
        #endregion

        // ---- Metraj — yapıya göre değişir
        MetrajBolumu(Betonarme, false, false, false, true),
        MetrajBolumu(Tas, false, false, true),
        MetrajBolumu(GabionT, true, false),
        MetrajBolumu(Toprakarme, false, true),

        // ---- GİRDİ DENETİMİ BULGULARI (Hepsi)
        new RaporBolum("17. GİRDİ DENETİMİ BULGULARI",
            "Program, hesaptan önce girdileri mühendislik tutarlılığı açısından denetler.",
            new List<RaporSatir>
            {
                D("Bulgu Sayısı","","|d_bulguSayisi|","adet"), D("Denetim Özeti","","|d_bulguOzet|"),
            }, new List<RaporTablo>
            {
                new RaporTablo("Denetim Bulguları","d_bg", new List<RaporKolon>
                {
                    K("Düzey","|*d_bg_duzey|"), K("Alan","|*d_bg_alan|"), K("Bulgu","|*d_bg_mesaj|"),
                }, "Girdi denetiminde bulgu yok."),
            }, new List<string>{}, Hepsi),

        // ---- KABULLER (Hepsi)
        new RaporBolum("18. KABULLER VE KISMİ KATSAYILAR",
            "Raporun tüm sayıları aşağıdaki kabuller altında üretilmiştir.",
            new List<RaporSatir>
            {
                D("Devrilme — Statik / Depremli","γRdev","|d_ozetDevrilme|"), D("Kayma — Statik / Depremli","γRh","|d_ozetKayma|"),
                D("Pasif Direnç","γRp","|d_gRpasif|"), D("Taşıma Gücü","γRv","|d_gRtasima|"), D("Toptan Göçme — Statik / Depremli","Fs","|d_ozetToptan|"),
                D("Çekme Çatlağı Hesaba Katıldı mı","","|d_cekmeCatlagiAcik|"), D("Duvar Ataleti (kh·W) Hesaba Katıldı mı","","|d_ataletDahil|"),
                D("İtkinin Düşey Bileşeni Hesaba Katıldı mı","","|d_itkiDusey|"), D("Gömülü Yükler Toptan Göçmede","","|d_gomuluYuk|"),
            }, new List<RaporTablo>{}, new List<string>{}, Hepsi),

        // ---- SONUÇ (Hepsi)
        new RaporBolum("19. SONUÇ VE ÖNERİLER", "",
            new List<RaporSatir>
            {
                D("Genel Değerlendirme","","|d_genelSonuc|"), M("|d_sonucMetni|"), M("|d_oneriMetni|"),
                N("Bu rapordaki hesaplar verilen geometri ve zemin parametreleri için geçerlidir. Sahada farklı zemin koşuluyla karşılaşılması, drenajın öngörüldüğü gibi teşkil edilmemesi ya da dolgu sıkıştırma koşullarının sağlanmaması hâlinde hesaplar yenilenmelidir."),
            }, new List<RaporTablo>(), new List<string>{}, Hepsi),
    };

    // =====================================================================
    // BİRLEŞİK RAPOR — tek belge, proje duvarlarının tamamı
    // ---------------------------------------------------------------------
    public const string BirlesikSablonAdi = "AADayanmaBirlesik.docx";

    /// <summary>
    /// Section list for the combined report covering every wall of a project: three sections, all
    /// tagged Hepsi. It is never passed through the type filter, because BirlesikBolumler,
    /// BirlesikJsonDok and BirlesikTekilTokenlar read it directly. Several placeholders here, such
    /// as |d_proje|, |d_gRpasif| and |d_ozetKayma|, use the same names as the single-wall sections.
    /// Like _bolumler, it depends on Hepsi being initialized first.
    /// </summary>
    private static readonly List<RaporBolum> _birlesik = new()
    {
        // ---------------- 1. GENEL BİLGİLER ----------------
        new RaporBolum(
            "1. GENEL BİLGİLER",
            "Bu rapor projedeki bütün dayanma yapılarını tek belgede toplar. Her yapının tam hesabı kendi bölümünde, bu özetin ardındadır.",
            new List<RaporSatir>
            {
                D("Proje Adı", "", "|d_proje|"),
                D("İl / İlçe", "", "|d_ililce|"),
                D("Mahalle / Mevkii", "", "|d_mahalle|"),
                D("Ada / Parsel", "", "|d_adaparsel|"),
                D("Rapor Tarihi", "", "|d_tarih|"),
                D("Raporu Düzenleyen", "", "|d_firma|"),
                D("Geoteknik Sorumlusu", "", "|d_geo|"),
                D("İşveren", "", "|d_isveren|"),
                D("Dayanma Yapısı Sayısı", "", "|d_duvarSayisi|", "adet"),
                D("Esas Alınan Yönetmelik", "", "|d_yonetmelik|"),
                D("Hesap Birim Sistemi", "", "|d_birimSistemi|"),
                N("Hesaplar TBDY 2018 Bölüm 16 ve TS 7994 / EN 1997-1 esaslarına göre, her yapı için 1 m'lik duvar şeridi üzerinden yapılmıştır."),
            }, new List<RaporTablo>(), new List<string>(), Hepsi),

        // ---------------- 2. YAPILAR ÖZETİ ----------------
        new RaporBolum(
            "2. DAYANMA YAPILARI KARŞILAŞTIRMA ÖZETİ",
            "Her satır bir yapının en kritik sonuçlarıdır. Ayrıntılar ilgili bölümdedir.",
            new List<RaporSatir>
            {
                D("Tahkiki Sağlamayan Yapı Sayısı", "", "|d_sagramayanSayisi|", "adet"),
                D("Genel Değerlendirme", "", "|d_toplulukSonuc|"),
                N("|d_kmNot|"),
            },
            new List<RaporTablo>
            {
                new RaporTablo("Yapı Karşılaştırma Tablosu", "d_ko", new List<RaporKolon>
                {
                    K("Yapı","|*d_ko_ad|"), K("Tip","|*d_ko_tip|"),
                    K("H","|*d_ko_h|","m"), K("B","|*d_ko_b|","m"), K("Df","|*d_ko_df|","m"),
                    K("En Küçük Devrilme Oranı","|*d_ko_devrilme|"),
                    K("En Küçük Kayma Oranı","|*d_ko_kayma|"),
                    K("En Büyük Taşıma Kullanımı","|*d_ko_tasima|"),
                    K("Toptan Göçme Fs","|*d_ko_fs|"),
                    K("Ötelenme","|*d_ko_otelenme|","mm"),
                    K("Sonuç","|*d_ko_sonuc|"),
                }, "Projede tanımlı dayanma yapısı bulunmuyor."),

                new RaporTablo("Genel Toplam Metraj ve Maliyet", "d_km", new List<RaporKolon>
                {
                    K("Yapı","|*d_km_ad|"),
                    K("L","|*d_km_l|","m"),
                    K("Beton","|*d_km_beton|","m³"),
                    K("Kalıp","|*d_km_kalip|","m²"),
                    K("Donatı","|*d_km_donati|","kg"),
                    K("Taş / Sepet Dolgu","|*d_km_tas|","m³"),
                    K("Sepet","|*d_km_sepet|","adet"),
                    K("Maliyet","|*d_km_maliyet|"),
                }, "Metraj üretilemedi."),
            }, new List<string>(), Hepsi),

        // ---------------- 3. GENEL KABULLER ----------------
        new RaporBolum(
            "3. ORTAK KABULLER",
            "Aşağıdaki kabuller projedeki BÜTÜN dayanma yapıları için ortaktır; yapıya özel kabuller kendi bölümlerinde verilmiştir.",
            new List<RaporSatir>
            {
                D("Devrilme — Statik / Depremli","γRdev","|d_ozetDevrilme|"),
                D("Kayma — Statik / Depremli","γRh","|d_ozetKayma|"),
                D("Pasif Direnç","γRp","|d_gRpasif|"),
                D("Taşıma Gücü","γRv","|d_gRtasima|"),
                D("Taşıma Gücü Yöntemi","","|d_tasimaYontemi|"),
                D("Toptan Göçme — Statik / Depremli","Fs","|d_ozetToptan|"),
                D("Taban Arayüzü","","|d_tabanArayuzu|"),
                D("Suyun Birim Hacim Ağırlığı","γw","|d_gamaSu|","t/m³"),
                D("Çekme Çatlağı Hesaba Katıldı mı","","|d_cekmeCatlagiAcik|"),
                D("Duvar Ataleti (kh·W) Hesaba Katıldı mı","","|d_ataletDahil|"),
            },
            new List<RaporTablo>(), new List<string>(), Hepsi),
    };

    /// <summary>Tek yapi raporunun tum bolumleri (tip suzgeci uygulanmadan).</summary>
    public static IReadOnlyList<RaporBolum> TumBolumler() => _bolumler;

    /// <summary>Birlesik raporda yer alan bolumler.</summary>
    public static IReadOnlyList<RaporBolum> BirlesikBolumler() => _birlesik;

    /// <summary>Birlesik raporun bolum + token cetveli; ayni gorsel anahtarlariyla.</summary>
    public static string BirlesikJsonDok() =>
        JsonDok("Birlesik", BirlesikSablonAdi, "Dayanma Yapıları", _birlesik);

    /// <summary>Birlesik raporda kullanilan tekil token listesi.</summary>
    public static IReadOnlyList<string> BirlesikTekilTokenlar()
    {
        // Builds the same kind of list as TekilTokenlar, but over _birlesik without a type filter,
        // with the null-or-empty check written inline.
        var cikti = new List<string>();
        // Sections in declaration order; the order does not matter for the result because it is
        // sorted at the end.
        foreach (var bolum in _birlesik)
        {
            foreach (var s in bolum.Satirlar)
            {
                // Row tokens such as |d_duvarSayisi|. Note rows add nothing here because their
                // token slot is empty.
                if (!string.IsNullOrEmpty(s.Token)) cikti.Add(s.Token);
                // Tokens inside labels, for example |d_kmNot| from the note in section 2.
                foreach (var t in MetinTokenlari(s.Etiket)) cikti.Add(t);
            }
            // Scans column headers the same way TekilTokenlar does. None of the shown
            // combined-report headers contains a bar, so this loop adds nothing for the current
            // layout. Starred column tokens such as |*d_ko_ad| are never part of this result.
            foreach (var t in bolum.Tablolar)
                foreach (var k in t.Kolonlar)
                    foreach (var tk in MetinTokenlari(k.Baslik)) cikti.Add(tk);
        }
        // Same de-duplication and ordinal ordering as TekilTokenlar, so both lists follow one
        // sorting rule; |d_proje|, for example, appears once even if repeated.
        return cikti.Distinct().OrderBy(x => x, System.StringComparer.Ordinal).ToList();
    }

    /// <summary>
    /// Secili yapinin bolum + token cetvelini JSON olarak verir.
    /// </summary>
    public static string JsonDok(RetainingWallType tip)
        => JsonDok(tip.ToString(), SablonAdi(tip), TipAdi(tip), Bolumler(tip));

    /// <summary>
    /// Builds the JSON by hand with a StringBuilder. It serves the typed overload (enum name,
    /// template file, display title, filtered sections) and BirlesikJsonDok ("Birlesik", the
    /// combined template, the unfiltered combined list). Resulting shape:
    /// {"tip","sablon","baslik","bolumler":[{"baslik","aciklama","satirlar":[{"cins","etiket","sembol","token","birim"}],"tablolar":[{"baslik","grup","bos","kolonlar":[{"baslik","token","birim"}]}],"gorseller":[...]}]}.
    /// Renaming a key or moving a bracket changes this shape for every reader of the string.
    /// </summary>
    private static string JsonDok(string tip, string sablon, string baslik,
                                   IReadOnlyList<RaporBolum> bolumler)
    {
        // Escapes backslash first, then double quote; in the other order, the backslashes added
        // for quotes would be doubled again. Example: a"b\c becomes a\"b\\c. A newline becomes a
        // space, not an escape sequence, so multi-line text ends up on one line inside the value.
        string Esc(string s) => s.Replace("\\", "\\\\").Replace("\"", "\\\"").Replace("\n", " ");

        // Single buffer for the whole document, returned as one string at the end.
        var b = new System.Text.StringBuilder();
        // The type and template name are appended without Esc. The values passed here (an enum
        // name, "Birlesik", and the .docx names from SablonAdi or BirlesikSablonAdi) contain no
        // quote or backslash.
        b.Append("{\"tip\":\"").Append(tip).Append("\",\"sablon\":\"").Append(sablon).Append("\",");
        // The display title is escaped, since it is free text such as the result of TipAdi or
        // "Dayanma Yapıları".
        b.Append("\"baslik\":\"").Append(Esc(baslik)).Append("\",");
        // Opens the sections array; it is closed by the final append after the loop.
        b.Append("\"bolumler\":[");
        // First-element flag for the comma separator. The same pattern repeats with si, ti and ki
        // for rows, tables and columns.
        bool ilk = true;
        // Sections in the order given, which for the typed overload is the filtered report order.
        foreach (var bolum in bolumler)
        {
            // Two statements on one line: the comma is written only when an earlier element
            // exists, and the flag is cleared on every pass. Three sections give {...},{...},{...}
            // with no trailing comma, and an empty list leaves "bolumler":[].
            if (!ilk) b.Append(','); ilk = false;
            // Section title and description are escaped. Characters such as ·, ≤ or ³ pass through
            // unchanged, since only backslash, quote and newline are touched.
            b.Append("{\"baslik\":\"").Append(Esc(bolum.Baslik)).Append("\",");
            b.Append("\"aciklama\":\"").Append(Esc(bolum.Aciklama)).Append("\",");
            // Opens the rows array of this section; the next append after the row loop closes it.
            b.Append("\"satirlar\":[");
            bool si = true;
            // Rows keep their declared order, so the JSON preserves the order shown in the report.
            foreach (var s in bolum.Satirlar)
            {
                // Same comma-before-all-but-first rule as for sections, applied per row.
                if (!si) b.Append(','); si = false;
                // Cins is an enum, so Append writes its member name (Deger, Metin or Not for rows
                // built by D, M and N), unquoted by Esc.
                b.Append("{\"cins\":\"").Append(s.Cins).Append("\",");
                // The label carries the full text of M and N rows, including any embedded |token|
                // placeholders.
                b.Append("\"etiket\":\"").Append(Esc(s.Etiket)).Append("\",");
                b.Append("\"sembol\":\"").Append(Esc(s.Sembol)).Append("\",");
                // Empty for M and N rows, which gives "token":"".
                b.Append("\"token\":\"").Append(Esc(s.Token)).Append("\",");
                // The unit is often empty, for example for yes/no rows such as |d_disVar|, and is
                // then written as "birim":"".
                b.Append("\"birim\":\"").Append(Esc(s.Birim)).Append("\"}");
            }
            // Closes the rows array and opens the tables array in one append. A section with no
            // rows, like 6.1, emits "satirlar":[].
            b.Append("],\"tablolar\":[");
            // Separator flag for tables, reset for each section.
            bool ti = true;
            // Tables in declaration order. ÖZET has two, section 12 three, the reinforced-concrete
            // design section five, and many sections none.
            foreach (var t in bolum.Tablolar)
            {
                if (!ti) b.Append(','); ti = false;
                // Table title, escaped because it is free text.
                b.Append("{\"baslik\":\"").Append(Esc(t.Baslik)).Append("\",");
                // Group key such as d_mt, appended without Esc; the shown keys contain only
                // letters and underscores.
                b.Append("\"grup\":\"").Append(t.Grup).Append("\",");
                // The empty-table message goes under "bos", and the columns array is opened in the
                // same append.
                b.Append("\"bos\":\"").Append(Esc(t.BosMesaj)).Append("\",\"kolonlar\":[");
                // Separator flag for columns, reset for each table.
                bool ki = true;
                // Columns in declaration order, one object per K call.
                foreach (var k in t.Kolonlar)
                {
                    // Same comma-before-all-but-first rule, applied per column.
                    if (!ki) b.Append(','); ki = false;
                    // Header text is escaped and may carry an embedded token, as "Miktar |d_mtL|"
                    // does.
                    b.Append("{\"baslik\":\"").Append(Esc(k.Baslik)).Append("\",");
                    // Starred column token such as |*d_gr_no|, not escaped; the shown tokens hold
                    // only bars, an asterisk, letters and underscores.
                    b.Append("\"token\":\"").Append(k.Token).Append("\",");
                    // The column unit is written empty when K received no unit argument.
                    b.Append("\"birim\":\"").Append(Esc(k.Birim)).Append("\"}");
                }
                // Closes the columns array and the table object.
                b.Append("]}");
            }
            // Closes the tables array and opens the visual-key array of the section.
            b.Append("],\"gorseller\":[");
            // Each visual key is quoted without escaping and joined by commas: {"kesit","model3b"}
            // becomes "kesit","model3b". An empty list writes nothing, leaving [].
            b.Append(string.Join(",", bolum.GorselAlanlari.Select(g => "\"" + g + "\"")));
            // Closes the visual array and the section object.
            b.Append("]}");
        }
        // Closes the sections array and the root object, completing the document begun above.
        b.Append("]}");
        return b.ToString();
    }
}
