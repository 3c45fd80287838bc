/*
 * Serves bilingual help text for the MSE wall input fields, looked up by a field key string. All
 * the data sits in one static array of (key, Turkish text, English text) tuples, and nothing adds
 * to it or changes it at run time. Metin scans the array and passes the matching pair to
 * OrtakDil.Sec, returning that call's result, or an empty string for an unknown key. Ham runs the
 * same scan but hands back both texts untouched, or null, so a caller can tell a miss apart.
 * Anahtarlar exposes the keys in array order and is built once, when the class is first used.
 */
using System.Collections.Generic;
using System.Linq;
using QuadeLin.Ortak;

namespace BrireVio.RetainingStructures;

/// <summary>
/// MSE duvar Girdiler kartı için alan-başı ipucu metinleri (FHWA-NHI-10-024).
/// </summary>
public static class RetainingMseIpuclari
{
    /// <summary>Anahtarın TR/ENG ipucu metni. Bulunamazsa boş.</summary>
    public static string Metin(string anahtar)
    {
        // Scans linearly in declaration order and returns on the first tuple whose key equals the
        // argument. String == is ordinal and case-sensitive, so "mseL" matches but "msel" or "
        // mseL" does not. There is no prefix matching either: "mseRFd" hits the durability factor
        // entry, never "mseRFdYuz". A null argument equals no key and falls through to the empty
        // result. With 33 entries the cost is small, but every call repeats the scan. If a key
        // were ever duplicated, only its first entry could be reached here.
        foreach (var (k, tr, en) in _liste)
            if (k == anahtar) return OrtakDil.Sec(tr, en);
        // This is the result on a miss. Every entry in the table carries non-empty text in both
        // languages, so an empty return means the key is unknown; for example Metin("mseX") walks
        // all 33 entries, finds no match and ends here. A caller that must detect this case in
        // code, rather than just showing nothing, can call Ham and test for null instead. Because
        // a miss returns empty instead of throwing, a UI can ask for hints on fields that have no
        // entry without guarding each call.
        return string.Empty;
    }

    /// <summary>Çiftli metin; bulunamazsa null.</summary>
    public static (string Tr, string En)? Ham(string anahtar)
    {
        // Uses the same ordinal, case-sensitive, first-match scan as Metin, but deconstructs the
        // tuple and returns both texts without going through OrtakDil.Sec. The caller therefore
        // picks the language itself or shows both. For example, Ham("mseYapi") yields the pair
        // whose Turkish and English texts both state the 1.50 and 1.30 compound stability targets.
        // Keep the two lookups on the same comparison, so that they never disagree about which
        // keys exist and a key that gives text in Metin also gives a pair here.
        foreach (var (k, tr, en) in _liste)
            if (k == anahtar) return (tr, en);
        // Null is the empty value of the nullable tuple type, and no found pair can equal it, so
        // it marks an unknown key without ambiguity. Callers must check HasValue, or
        // pattern-match, before reading Tr and En; reading Value on a miss throws
        // InvalidOperationException. As in Metin, a null argument or a key that differs only in
        // letter case, such as "MSEL", also ends here.
        return null;
    }

    /// <summary>
    /// Holds every hint text, one tuple per key: 33 entries, with keys all distinct and none a case
    /// variant of another. Each text uses embedded newline characters to separate the meaning,
    /// typical values and source lines, so whatever displays the text must honour newlines. Static
    /// field initialisers run in textual order, so this array must stay declared above Anahtarlar;
    /// moved below it, Anahtarlar's initialiser would see null and the type initialiser would
    /// throw. A new entry needs a unique key: a duplicate would still appear twice in Anahtarlar,
    /// but Metin and Ham would only ever return the first one.
    /// </summary>
    private static readonly (string Nesne, string Tr, string En)[] _liste =
    [
        ("mseL",        "Donatı (şerit / hasır / geogrid) boyu L [m]. Her sırada aynıdır ve bloğun taban genişliğini belirler.\nTipik ön boyut: L ≥ 0,7·H ve L ≥ 2,4 m (FHWA-NHI-10-024, Bölüm 4).\nKaynak: ön boyutlandırma; iç stabilite 'gerekli L' değeriyle karşılaştırın.",
                        "Reinforcement (strip / grid / geogrid) length L [m]. Same at every row; sets the base width of the block.\nTypical preliminary size: L ≥ 0.7·H and L ≥ 2.4 m (FHWA-NHI-10-024, Chapter 4).\nSource: preliminary design; compare with the 'required L' of the internal stability check."),
        ("mseSv",       "Düşey donatı aralığı Sv [m]. Sıra sayısı H/Sv'den türer; ilk sıra tabandan Sv/2 yukarıdadır.\nTipik 0,6–0,8 m (1,5 m panelde 0,75 m). Her sıra bir serme tabakası kotuna denk gelir.\nKaynak: üretici sistemi / FHWA-NHI-10-024.",
                        "Vertical reinforcement spacing Sv [m]. Number of rows follows from H/Sv; the first row is Sv/2 above the base.\nTypical 0.6–0.8 m (0.75 m with 1.5 m panels). Each row coincides with a fill lift level.\nSource: manufacturer system / FHWA-NHI-10-024."),
        ("mseSh",       "Yatay donatı aralığı Sh [m] — ayrık donatıda (şerit / hasır) bir elemanın taşıdığı yatay genişlik.\nTipik 0,5–1,0 m. 3B görünümde ve metrajda da kullanılır.\nKaynak: üretici sistemi (panel başına şerit adedi).",
                        "Horizontal reinforcement spacing Sh [m] — tributary horizontal width of one discrete element (strip / grid).\nTypical 0.5–1.0 m. Also used in the 3D view and quantities.\nSource: manufacturer system (strips per panel)."),
        ("mseBatter",   "Ön yüz eğimi [°], DÜŞEYDEN geriye doğru ölçülür (0 = düşey yüz). 0–25° aralığında kullanılır.\nEğim 8°'yi aşarsa bileşik stabilite kendiliğinden hesaplanır (FHWA-NHI-10-024, 4.4.10).\nKaynak: mimari / ön yüz sistemi.",
                        "Facing batter [°], measured backwards FROM VERTICAL (0 = vertical face). Used within 0–25°.\nAbove 8° the compound stability check runs automatically (FHWA-NHI-10-024, 4.4.10).\nSource: architecture / facing system."),
        ("mseFt",       "Ön yüz elemanı kalınlığı t [m] (prekast panelde tipik 0,14 m; modüler blokta blok derinliği).\nKesit çizimi ve sonsuz sürşarj oklarının başladığı panel ARKA yüzü bununla belirlenir.\nKaynak: üretici kataloğu.",
                        "Facing element thickness t [m] (typical 0.14 m for precast panels; unit depth for modular blocks).\nSets the section drawing and the BACK face of the panel where infinite surcharge arrows start.\nSource: manufacturer catalogue."),
        ("mseFh",       "Ön yüz elemanı yüksekliği h [m] (prekast panelde tipik 1,5 m; modüler blokta ~0,2 m).\nPanel/blok sıralarının çizimi ve imalat aşamaları (KADEME paftası) bununla kurulur.\nKaynak: üretici kataloğu.",
                        "Facing element height h [m] (typical 1.5 m for precast panels; ~0.2 m for modular blocks).\nUsed for the panel/block courses in the drawings and the construction stages (STAGES sheet).\nSource: manufacturer catalogue."),
        ("mseB",        "Çelik şerit genişliği b [mm] (tipik 40–60 mm). Kopma kesiti ve sıyrılma çevresi (2b) bununla hesaplanır.\nKaynak: üretici kataloğu; FHWA-NHI-10-024, Bölüm 3.",
                        "Steel strip width b [mm] (typical 40–60 mm). Used for the rupture cross-section and the pullout perimeter (2b).\nSource: manufacturer catalogue; FHWA-NHI-10-024, Chapter 3."),
        ("mseT",        "Çelik şerit BRÜT kalınlığı t [mm] (tipik 4 mm). Tasarım kalınlığı Ec = t − korozyon payı.\nKaynak: üretici kataloğu.",
                        "Steel strip GROSS thickness t [mm] (typical 4 mm). Design thickness Ec = t − corrosion allowance.\nSource: manufacturer catalogue."),
        ("mseKor",      "Korozyon payı [mm]: tasarım ömrü boyunca kalınlıktan düşülen kayıp.\nGalvaniz ve kayıp hızları FHWA-NHI-10-024 (Bölüm 3) ile seçilir; dolgu pH 5–10, özdirenç > 3000 Ω·cm olmalıdır.\nKaynak: proje tasarım ömrü + dolgu elektrokimyasal deneyleri.",
                        "Corrosion allowance [mm]: thickness lost over the design life.\nZinc coating and loss rates per FHWA-NHI-10-024 (Chapter 3); fill pH 5–10 and resistivity > 3000 Ω·cm required.\nSource: project design life + electrochemical tests on the fill."),
        ("mseFy",       "Çelik akma dayanımı fy [MPa] (şerit tipik 235–450 MPa; hasır teli ~450 MPa).\nKaynak: malzeme sertifikası / üretici kataloğu.",
                        "Steel yield strength fy [MPa] (strip typically 235–450 MPa; grid wire ~450 MPa).\nSource: mill certificate / manufacturer catalogue."),
        ("mseCu",       "Donatılı dolgunun üniformluk katsayısı Cu = D60/D10 [–]. Nervürlü şeritte üstte F* = 1,2 + log Cu (≤ 2,0).\nKaynak: dolgu elek analizi (bilinmiyorsa 4); FHWA-NHI-10-024, Bölüm 3.",
                        "Uniformity coefficient of the reinforced fill Cu = D60/D10 [–]. For ribbed strips F* = 1.2 + log Cu (≤ 2.0) at the top.\nSource: sieve analysis of the fill (use 4 if unknown); FHWA-NHI-10-024, Chapter 3."),
        ("mseTult",     "Geosentetik nihai (kısa süreli) çekme dayanımı Tult [t/m] — üreticinin MARV değeri (ASTM D6637 / ISO 10319).\nUzun süreli dayanım Tal = Tult / (RFid · RFcr · RFd).\nKaynak: üretici teknik föyü.",
                        "Geosynthetic ultimate (short-term) tensile strength Tult [t/m] — manufacturer MARV (ASTM D6637 / ISO 10319).\nLong-term strength Tal = Tult / (RFid · RFcr · RFd).\nSource: manufacturer data sheet."),
        ("mseRFid",     "Yerleştirme hasarı azaltma katsayısı RFid [–] (≥ 1,1; dolgu dane boyuna ve ürüne göre).\nKaynak: üretici saha hasarı deneyi; FHWA-NHI-10-024, Bölüm 3.",
                        "Installation damage reduction factor RFid [–] (≥ 1.1; depends on fill gradation and product).\nSource: manufacturer installation damage tests; FHWA-NHI-10-024, Chapter 3."),
        ("mseRFcr",     "Sünme azaltma katsayısı RFcr [–] (polimere göre: PET ~1,6–2,5; PP/HDPE ~2,6–5,0).\nKaynak: üretici sünme deneyi (ASTM D5262).",
                        "Creep reduction factor RFcr [–] (by polymer: PET ~1.6–2.5; PP/HDPE ~2.6–5.0).\nSource: manufacturer creep tests (ASTM D5262)."),
        ("mseRFd",      "Dayanıklılık (kimyasal / biyolojik) azaltma katsayısı RFd [–] (≥ 1,1).\nKaynak: üretici; dolgu pH'ı ve ortam koşulları (FHWA-NHI-10-024, Bölüm 3).",
                        "Durability (chemical / biological) reduction factor RFd [–] (≥ 1.1).\nSource: manufacturer; fill pH and environment (FHWA-NHI-10-024, Chapter 3)."),
        ("mseHasirT",   "Çelik hasır ENİNE tel çapı t [mm]. Sıyrılmada F* = 10 · t / St (≤ 2,0).\nKaynak: üretici kataloğu; FHWA-NHI-10-025 Örnek E4.",
                        "Steel grid TRANSVERSE bar diameter t [mm]. Pullout uses F* = 10 · t / St (≤ 2.0).\nSource: manufacturer catalogue; FHWA-NHI-10-025 Example E4."),
        ("mseHasirSt",  "Hasır enine tel aralığı St [mm] (tipik 150–600 mm).\nKaynak: üretici kataloğu.",
                        "Grid transverse bar spacing St [mm] (typical 150–600 mm).\nSource: manufacturer catalogue."),
        ("mseGeoAlfa",  "Ölçek etkisi düzeltme katsayısı α [–]: geogrid 0,8, geotekstil 0,6 (FHWA-NHI-10-024, Ek B).\nSıyrılma direnci Pr = F* · α · σv · Le · C · Rc bağıntısındaki α.\nKaynak: ürün çekme (pullout) deneyi.",
                        "Scale effect correction factor α [–]: geogrid 0.8, geotextile 0.6 (FHWA-NHI-10-024, Appendix B).\nThe α in the pullout resistance Pr = F* · α · σv · Le · C · Rc.\nSource: product pullout test."),
        ("mseGeoFs",    "Geosentetik sıyrılma direnci çarpanı [–]: F* = çarpan · tanφr (varsayılan 0,67; FHWA-NHI-10-024, Ek B).\nSıyrılmayı etkileyen girdiler α, F* ve L'dir. Ürün çekme deneyi varsa onu girin.",
                        "Geosynthetic pullout resistance factor [–]: F* = factor · tanφr (default 0.67; FHWA-NHI-10-024, Appendix B).\nPullout is governed by α, F* and L. Enter the product pullout test value if available."),
        ("mseBag",      "Ön yüz bağlantı dayanımı [t/şerit | t/m] — üreticinin bağlantı tasarım değeri.\n0 = girilmedi (bağlantı kontrolü yapılmaz, rapor uyarır).\nKaynak: bağlantı deneyi / üretici kataloğu.",
                        "Facing connection strength [t/strip | t/m] — manufacturer connection design value.\n0 = not entered (no connection check; the report warns).\nSource: connection test / manufacturer catalogue."),
        ("msePga",      "Sismik iç stabilite için pik yer ivmesi PGA [g] (TBDY 2018 / AFAD deprem tehlike haritası).\n0 bırakılırsa SDS/2,5 yedeği kullanılır ve uyarı yazılır. kmax = Fpga · PGA (FHWA-NHI-10-024, Bölüm 7).",
                        "Peak ground acceleration PGA [g] for seismic internal stability (TBDY 2018 / AFAD hazard map).\nIf left 0 the SDS/2.5 fallback is used with a warning. kmax = Fpga · PGA (FHWA-NHI-10-024, Chapter 7)."),
        ("mseS1",       "1 sn spektral ivme S1 [g] (TBDY 2018 / AFAD haritası). Yükseklik etkisi azaltması α'nın hesabında kullanılır.\n0 = α = 1 (azaltma yok).",
                        "1-s spectral acceleration S1 [g] (TBDY 2018 / AFAD map). Used for the wall height reduction factor α.\n0 = α = 1 (no reduction)."),
        ("mseFpga",     "PGA saha katsayısı Fpga [–] (AASHTO; saha sınıfına göre). Varsayılan 1,0.\nKaynak: AASHTO LRFD / FHWA-NHI-10-024, Bölüm 7.",
                        "Site factor for PGA, Fpga [–] (AASHTO; by site class). Default 1.0.\nSource: AASHTO LRFD / FHWA-NHI-10-024, Chapter 7."),
        ("mseFv",       "1 sn saha katsayısı Fv [–] (AASHTO; saha sınıfına göre). Varsayılan 1,0.\nKaynak: AASHTO LRFD / FHWA-NHI-10-024, Bölüm 7.",
                        "Site factor for the 1-s period, Fv [–] (AASHTO; by site class). Default 1.0.\nSource: AASHTO LRFD / FHWA-NHI-10-024, Chapter 7."),
        ("mseBoyTel",   "Hasır BOYUNA tel çapı [mm]; girilirse kopma kesiti tel adedinden hesaplanır. 0 = b × t modeli.\nKaynak: üretici kataloğu.",
                        "Grid LONGITUDINAL wire diameter [mm]; if entered the rupture section is computed from the wire count. 0 = b × t model.\nSource: manufacturer catalogue."),
        ("mseCRcr",     "Uzun süreli bağlantı dayanımı oranı CRcr [–] (bağlantı deneyi). Talc = Tult · CRcr / RFd. 0 = yok.\nKaynak: üretici bağlantı deneyi (ASTM D6638); FHWA-NHI-10-024, Bölüm 4.",
                        "Long-term connection strength ratio CRcr [–] (connection test). Talc = Tult · CRcr / RFd. 0 = none.\nSource: manufacturer connection test (ASTM D6638); FHWA-NHI-10-024, Chapter 4."),
        ("mseRFdYuz",   "Bağlantı bölgesi (ön yüz) dayanıklılık katsayısı RFd [–]. 0 = zemin içi RFd kullanılır.\nKaynak: üretici (ön yüzdeki kimyasal ortam).",
                        "Durability factor RFd at the facing connection [–]. 0 = the in-soil RFd is used.\nSource: manufacturer (chemical environment at the facing)."),
        ("mseFacing",   "Ön yüz tipi: prekast panel, modüler blok veya sarmalı (wrap-around).\nÇizimlerde (kesit, uygulama detayları) ve notlarda kullanılır.",
                        "Facing type: precast panel, modular block or wrap-around.\nUsed in the drawings (section, application details) and notes."),
        ("mseDonati",   "Donatı tipi: çelik şerit / çelik hasır (uzamayan) veya geosentetik (uzayan).\nK/Ka dağılımı ve F* buna göre seçilir (FHWA-NHI-10-024, Bölüm 4). Yalnız ilgili girdiler görünür.",
                        "Reinforcement type: steel strip / steel grid (inextensible) or geosynthetic (extensible).\nThe K/Ka distribution and F* follow from it (FHWA-NHI-10-024, Chapter 4). Only the relevant inputs are shown."),
        ("mseYontem",   "İç stabilite yöntemi: ASD (izinli gerilme) veya LRFD (yük/direnç katsayıları).\nFHWA-NHI-10-024 LRFD esaslıdır; ASD çalışma oranları kitapta yoktur, uyarıyla kullanılır.",
                        "Internal stability method: ASD (allowable stress) or LRFD (load/resistance factors).\nFHWA-NHI-10-024 is LRFD based; ASD working ratios are not in the manual and are used with a warning."),
        ("msePolimer",  "Geosentetik polimer türü (PET / PP / HDPE). RF katsayılarının olağan aralık denetimi buna göre yapılır.\nKaynak: üretici teknik föyü.",
                        "Geosynthetic polymer (PET / PP / HDPE). The usual range check of the RF factors follows from it.\nSource: manufacturer data sheet."),
        ("mseAB",       "Saha sınıfı A/B (kaya) ise yükseklik etkisi katsayısı α 1,2 ile çarpılır (FHWA-NHI-10-024, Bölüm 7).",
                        "If the site class is A/B (rock), the height reduction factor α is multiplied by 1.2 (FHWA-NHI-10-024, Chapter 7)."),
        ("mseYapi",     "Duvar bir yapıyı taşıyorsa (bina temeli, köprü ayağı vb.) işaretleyin: bileşik (compound) stabilite hedefi GS ≥ 1,50 olur; işaretsizse GS ≥ 1,30 (FHWA-NHI-10-024, md. 4.4.9 / 4.4.10).",
                        "Tick if the wall supports a structure (building foundation, bridge abutment, etc.): the compound stability target becomes FS ≥ 1.50; unticked FS ≥ 1.30 (FHWA-NHI-10-024, Sect. 4.4.9 / 4.4.10).")
    ];

    /// <summary>Listedeki tüm anahtarlar (nesne adları).</summary>
    public static IReadOnlyList<string> Anahtarlar { get; } = _liste.Select(x => x.Nesne).ToList();
}
