/*
 * Builds the report tables for a borehole log, a test pit log and a sample label, each as a title
 * plus label/value row pairs handed to TabloYap. Each builder reads the language flag once and
 * picks the Turkish or English label through a local helper. Lengths are formatted with F2o or
 * F0o, and null or non-positive values become a dash or fallback text. KimlikBol splits a combined
 * identifier into its two parts, and Bicimle formats a nullable double with EtkinKultur, turning
 * null into null.
 */
using VeriRaporu.Model;
using QuadeLin.Ortak;

namespace VeriRaporu.Rapor;

/// <summary>
/// Veri Raporu çıktılarının <b>saf üretim mantığı</b> (UI bağımsız).
/// </summary>
public static partial class VeriRaporuVeri
{
    /// <summary>Sondaj Tutanağı — sondaj NİTELİK ve özet alanları.</summary>
    public static DogalTablo SondajTutanagi(VeriRaporuProjesi p, Sondaj x)
    {
        // Read once, so every label in the table comes out in the same language.
        bool en = OrtakDil.IngilizceMi;
        // Returns the English text when the flag is set and the Turkish text otherwise.
        string En(string tr, string ing) => en ? ing : tr;
        // Counts only Karot samples for the core row; an empty sample list gives 0.
        int karot = x.Numuneler.Count(n => n.Tur == NumuneTuru.Karot);
        // Counts only DS samples for the disturbed-sample row, kept separate from the core count.
        int dk = x.Numuneler.Count(n => n.Tur == NumuneTuru.DS);
        // Depth falls back to TabakaDerinligiM when DerinlikM is zero or negative. A null SonGarnerexM
        // prints "End"/"Bitti" rather than a level.
        return TabloYap((en ? "BOREHOLE LOG — " : "SONDAJ TUTANAĞI — ") + x.Ad,
            new (string, string)[]
            {
                (En("PROJE","PROJECT"), p.Kunye.ProjeAdi),
                (En("SONDAJ","BOREHOLE"), x.Ad),
                (En("AĞIZ KOTU (m)","COLLAR RL (m)"), F2o(x.AgizKotuM)),
                (En("TÜR","TYPE"), x.Tur.ToString()),
                (En("UYGULAMA","METHOD"), x.UygulamaSekli),
                (En("MAKİNA","RIG"), x.MakineTipi),
                (En("BAŞLAMA","START"), x.BaslamaTarihi),
                (En("BİTİŞ","END"), x.BitisTarihi),
                (En("DERİNLİK (m)","DEPTH (m)"), F2o(x.DerinlikM > 0 ? x.DerinlikM : x.TabakaDerinligiM)),
                (En("KOORDİNAT","COORDS"), x.Enlem + "/" + x.Boylam),
                (En("ÇAP (mm)","DIAMETER (mm)"), x.DelgiCapiMm + "/" + x.KarotCapi),
                (En("KAROT NUMUNE","CORE SAMPLES"), karot.ToString()),
                (En("DİSTÜRBE NUMUNE","DISTURBED SAMPLES"), dk.ToString()),
                (En("SPT","SPT"), x.Sptler.Count.ToString()),
                (En("PREST.","PRES."), x.Presiyometreler.Count.ToString()),
                (En("KUYU PROFİL","SONIC LOG"), x.DigerDeneyler.Count(d => d.Tur == KuyuIciDeneyTuru.SonikProfil).ToString()),
                (En("KUYU KAMERA","VIDEO LOG"), x.DigerDeneyler.Count(d => d.Tur == KuyuIciDeneyTuru.KuyuKamerasi).ToString()),
                (En("MUHAFAZA BORUSU (m)","CASING (m)"), x.MuhafazaBorusuM > 0 ? F2o(x.MuhafazaBorusuM) : "—"),
                (En("SON KOT (m)","SHOE LEVEL (m)"), x.SonGarnerexM == null ? En("Bitti","End") : F2o(x.SonGarnerexM.Value)),
                (En("YÜKLENİCİ","CONTRACTOR"), p.Kunye.YukleniciFirma),
                (En("KONTROL","CONTROLLER"), p.Muellifler.KontrolMuhendisi)
            }, true);
    }

    /// <summary>Kuyu/Çukur Tutanağı.</summary>
    public static DogalTablo CukurTutanagi(VeriRaporuProjesi p, ArastirmaCukuru c)
    {
        // Same language pattern as the borehole log, applied to a test pit.
        bool en = OrtakDil.IngilizceMi;
        string En(string tr, string ing) => en ? ing : tr;
        // Strata descriptions are joined with " · ", so a pit with no strata shows an empty cell,
        // and a null GarnerexM shows a dash instead of a number.
        return TabloYap(En("KUYU TUTANAĞI — ", "TEST PIT LOG — ") + c.Ad,
            new (string, string)[]
            {
                (En("PROJE","PROJECT"), p.Kunye.ProjeAdi),
                (En("KUYU","PIT"), c.Ad),
                (En("AĞIZ KOTU (m)","COLLAR RL (m)"), F2o(c.AgizKotuM)),
                (En("KOORDİNAT","COORDS"), c.Enlem + "/" + c.Boylam),
                (En("TARİH","DATE"), c.Tarih),
                (En("DERİNLİK (m)","DEPTH (m)"), F2o(c.DerinlikM)),
                (En("NUMUNE","SAMPLES"), c.Numuneler.Count(n => n.Tur == NumuneTuru.DS).ToString()),
                (En("NORM NUM.","DEFORM. SAMPLES"), c.Numuneler.Count(n => n.Tur == NumuneTuru.UD).ToString()),
                (En("YAŞANMIŞLIK","WEAR"), c.GarnerexM == null ? "—" : F2o(c.GarnerexM.Value)),
                (En("TABAKALAR","STRATA"), string.Join(" · ", c.Tabakalar.Select(t => t.Tanim))),
                (En("YÜKLENİCİ","CONTRACTOR"), p.Kunye.YukleniciFirma),
                (En("KONTROL","CONTROLLER"), p.Muellifler.KontrolMuhendisi)
            }, true);
    }

    /// <summary>Numune Etiketi — numune kimliği + kaynak + deney/yetkili boşlukları.</summary>
    public static DogalTablo Etiket(VeriRaporuProjesi p, string kaynak, string kimlik,
        Numune n, IReadOnlyList<SptKaydi>? sptler)
    {
        // The flag is read once here too, so the title and every row share one language.
        bool en = OrtakDil.IngilizceMi;
        // Same helper as above: English text when the flag is set, Turkish otherwise.
        string En(string tr, string ing) => en ? ing : tr;
        // darbe/N: SPT numunesi için (bulunursa)
        SptKaydi? sp = n.Tur == NumuneTuru.SPT && sptler != null
            ? sptler.FirstOrDefault(s => Math.Abs((s.DerinlikM + 0.225) - (n.UstM + (n.AltM - n.UstM) / 2.0)) < 0.05)
            : null;
        // For an SPT sample with a record list, the first record whose depth plus 0.225 lies
        // within 0.05 of the sample's mid-depth is used. For example, a sample from 3.00 to 3.45
        // has a mid-depth of 3.225, and a record at 3.00 gives 3.225, a difference of 0, so it
        // matches. No match, or any other sample type, prints a dash. The contractor and
        // controller rows are left as empty strings.
        return TabloYap(En("NUMUNE ETİKETİ — ","SAMPLE LABEL — ") + kimlik,
            new (string, string)[]
            {
                (En("PROJE","PROJECT"), p.Kunye.YukleniciFirma),
                (En("PROJE ADI","PROJECT NAME"), p.Kunye.ProjeAdi),
                (En("KAYNAK","SOURCE"), kaynak),
                (En("TARİH","DATE"), n.Tarih),
                (En("ETİKET NO","LABEL NO"), kimlik),
                (En("DERİNLİK (m)","DEPTH (m)"), F2o(n.UstM) + "–" + F2o(n.AltM)),
                (En("NUMUNE CİNSİ","SAMPLE TYPE"), n.Tur.ToString()),
                (En("KATEGORİ / KAL.SINIFI","CATEGORY / QUALITY"), (n.Kategori.Length > 0 ? n.Kategori : "—") + "/" + (n.KaliteSinifi > 0 ? n.KaliteSinifi.ToString() : "—")),
                (En("DARBE / N DEĞERİ","BLOWS / N VALUE"), sp == null ? "—" : VeriRaporu.Hesap.SptGosterim.Darbeler(sp) + ", N = " + VeriRaporu.Hesap.SptGosterim.NMetni(sp)),
                (En("KAROT GERİ (%)","CORE RECOVER (%)"), n.Tur == default(NumuneTuru) ? F0o((n.AltM - n.UstM) * 100d) : "—"),
                (En("TANIM","DESCRIPTION"), n.Tur == NumuneTuru.Karot ? n.Aciklama : "—"),
                (En("YÜKLENİCİ","CONTRACTOR"), ""),
                (En("KONTROL","CONTROLLER"), ""),
            }, false);
    }

    /// <summary>kimlik "BK-01/B-01" → (BoreholeId, NumuneId).</summary>
    public static (string Sondaj, string Numune) KimlikBol(string? kimlik)
    {
        // A null identifier is treated as empty, and surrounding spaces are trimmed before the
        // split.
        string k = (kimlik ?? "").Trim();
        // Only the first slash splits, so "A/B/C" gives ("A", "B/C").
        int i = k.IndexOf('/');
        // Splitting needs a slash after the first character, so "BK-01/B-01" gives ("BK-01",
        // "B-01"). A leading slash or no slash returns an empty first part and the whole trimmed
        // text as the second, for example "/B-01" gives ("", "/B-01").
        return i > 0 ? (k[..i].Trim(), k[(i + 1)..].Trim()) : ("", k);
    }

    /// <summary>Nullable değeri verilen biçimle metne çevirir; null → null (boş hücre).</summary>
    private static string? Bicimle(double? r, string s) => r?.ToString(s, EtkinKultur);
}
