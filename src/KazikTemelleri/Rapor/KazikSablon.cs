using System.IO.Compression;
using System.Text;

namespace KazikTemelleri.Rapor;

/// <summary>
/// Kazık raporunun varsayılan Word şablonu ve şablon imleçleri. İmleç biçimi |ad|; tablo
/// satırındaki dizi imleçleri (<see cref="SatirTokenlari"/>) satır satır klonlanır; bölüm
/// imleçleri |#ad| … |/ad| arasıdır (<see cref="DocxSablon"/>).
/// </summary>
public static class KazikSablon
{
    /// <summary>Tekil (skaler) imleçler — <see cref="KazikRaporAlanlari"/>'nın yazdığı anahtarlar.</summary>
    public static readonly string[] SkalerTokenlar =
    {
        "acilim_boyu", "ada", "akma_momenti", "alt_bilgi", "ankraj_durumu", "ankraj_tipi",
        "aralik_cap_orani", "arsa_alani", "arsa_egimi", "baslik_derinligi", "betag_aciklama",
        "betag_ayri_deger", "betag_deprem_adedi", "betag_kip", "betag_notlar", "betag_yoneten",
        "betag_yoneten_kombinasyon", "beton_sinifi", "birlesik_kesme", "birlesik_moment",
        "birlesim_kurali", "boylam", "boyuna_donati", "bukum", "celik_sinifi",
        "coklu_en_cok_oturan", "coklu_kosu", "coklu_yanal", "cubuk_cekmesi", "donati",
        "donati_alani", "donati_kaynagi", "donati_orani", "dts", "durum_zemini", "eksenel_oturma",
        "eksik_bilgiler", "en_kucuk_aralik", "enlem", "firma", "fret", "gereken_boy",
        "grup_belirleyici", "grup_blok", "grup_karar", "grup_tekil_toplam", "h_maks", "il", "ilce",
        "insaat_muhendisi", "isveren", "jeofizik_muhendisi", "jeoloji_muhendisi", "kanca_boylari",
        "kanca_kritik", "kanca_talep_kaynagi", "kapasite_yolu", "kaya", "kazik_adedi",
        "kazik_boyu", "kazik_capi", "kazik_kesiti", "kazik_tipi", "kesme_kapasitesi",
        "kesme_orani", "kimlik_kaynagi", "kinematik_adet", "kinematik_en_kotu",
        "kinematik_ortalama", "kinematik_sira", "kinematik_tasarim", "kombinasyon_adedi",
        "kritik_derinlik", "kritik_kazik", "kunye", "lb", "mahalle", "metraj_beton",
        "metraj_bindirme", "metraj_celik", "metraj_celik_orani", "metraj_delgi",
        "metraj_inkluzyon", "metraj_kademe", "metraj_kazik", "metraj_maliyet", "mevcut_boy",
        "mimar", "moment_kapasitesi", "moment_ozeti", "muellif", "n_maks", "n_maks_kombinasyon",
        "n_min", "n_min_kombinasyon", "n_servis_maks", "oturma_basit", "pafta", "parsel",
        "paspayi", "pcr", "pcr_tabaka", "pm_orani", "proje_adi", "qn", "qs", "qt", "qtv", "qu",
        "radye_kademeleri", "radye_kalinligi", "radye_kazik_payi", "radye_lambda",
        "radye_toplam_yuk", "radye_zemin_payi", "rapor_tarihi", "revizyon", "rijit_aralik",
        "rijit_baslik", "sonuc_tahkik", "statik_kapsam", "tasarim_durumu", "tasarim_talebi",
        "tasiyici_sistem", "uc_yuku", "uretim_tarihi", "yapi_kullanimi", "yatay_kol",
        "yeralti_suyu", "yoneten_pay",
    };

    /// <summary>Satır (dizi) imleçleri.</summary>
    public static readonly string[] SatirTokenlari =
    {
        "betag_aci", "betag_en_buyuk", "betag_en_kucuk", "betag_kombinasyon", "betag_ortalama",
        "betag_sira", "betag_sira_aci", "betag_sira_kombinasyon", "betag_sira_ozeti",
        "coklu_kazik", "coklu_kesme", "coklu_moment", "coklu_n", "coklu_oturma", "coklu_y0",
        "katki_fs", "katki_kaynak", "katki_tabaka", "kazik_no", "kazik_x", "kazik_y", "metraj_ad",
        "metraj_adet", "metraj_agirlik", "metraj_birim_agirlik", "metraj_boy", "metraj_cap",
        "metraj_poz", "notlar", "tz_atalet", "tz_beta_g", "tz_birlesik", "tz_kazik", "tz_kesme",
        "tz_kinematik", "tz_kinematik_sira", "tz_yoneten", "zarf_h_maks", "zarf_kazik",
        "zarf_n_maks", "zarf_n_maks_kombinasyon", "zarf_n_min", "zarf_n_servis", "zemin_ad",
        "zemin_derinlik", "zemin_gama", "zemin_parametre",
    };

    /// <summary>Şablonun beklediği tüm tekil imleçler.</summary>
    public static IReadOnlyList<string> TumTokenlar() => SkalerTokenlar;

    /// <summary>
    /// Önbellekteki varsayılan şablonun yolu; dosya yoksa yazılır. Klasör verilmezse geçici
    /// klasör kullanılır.
    /// </summary>
    public static string OnbellekYolu(string? klasor)
    {
        // Without a folder, the template goes to a KazikTemelleri folder under the system temp
        // path.
        string k = string.IsNullOrWhiteSpace(klasor) ? Path.Combine(Path.GetTempPath(), "KazikTemelleri") : klasor!;
        Directory.CreateDirectory(k);
        string yol = Path.Combine(k, "kazik_rapor_sablonu.docx");
        // An existing file is never rewritten. Changes to the token lists reach a cached template
        // only after the file is deleted.
        if (!File.Exists(yol)) Varsayilan(yol);
        return yol;
    }

    /// <summary>
    /// Varsayılan şablonu yazar: her tekil imleç için "ad: |ad|" paragrafı ve her dizi imleci için
    /// iki sütunlu bir tablo satırı.
    /// </summary>
    public static void Varsayilan(string yol)
    {
        var govde = new StringBuilder();
        // proje_adi appears twice: once as this bare title paragraph and again in the scalar list
        // below.
        govde.Append(Paragraf("|proje_adi|"));
        foreach (var t in SkalerTokenlar) govde.Append(Paragraf(t + ": |" + t + "|"));
        foreach (var t in SatirTokenlari)
        {
            // The caption has no bars, so it is not replaced as a token.
            govde.Append(Paragraf(t));
            // Each row token sits alone in a one-row table, which gives the renderer a row to
            // clone per item. The table width is automatic.
            govde.Append("<w:tbl><w:tblPr><w:tblW w:w=\"0\" w:type=\"auto\"/></w:tblPr><w:tr><w:tc><w:p><w:r><w:t xml:space=\"preserve\">|")
                 .Append(t).Append("|</w:t></w:r></w:p></w:tc></w:tr></w:tbl>");
        }
        string belge = "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?>"
            + "<w:document xmlns:w=\"http://schemas.openxmlformats.org/wordprocessingml/2006/main\" "
            + "xmlns:r=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships\"><w:body>"
            + govde + "<w:sectPr/></w:body></w:document>";
        // Only document.xml has an override. The .rels and .xml defaults cover the other parts.
        string tipler = "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?>"
            + "<Types xmlns=\"http://schemas.openxmlformats.org/package/2006/content-types\">"
            + "<Default Extension=\"rels\" ContentType=\"application/vnd.openxmlformats-package.relationships+xml\"/>"
            + "<Default Extension=\"xml\" ContentType=\"application/xml\"/>"
            + "<Default Extension=\"png\" ContentType=\"image/png\"/>"
            + "<Override PartName=\"/word/document.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.wordprocessingml.document.main+xml\"/>"
            + "</Types>";
        string iliskiler = "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?>"
            + "<Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\">"
            + "<Relationship Id=\"rId1\" Type=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships/officeDocument\" Target=\"word/document.xml\"/>"
            + "</Relationships>";
        // The document part has no relationships, but its empty relationships part is still
        // written.
        string belgeIliskileri = "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?>"
            + "<Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\"></Relationships>";
        string? klasor = Path.GetDirectoryName(Path.GetFullPath(yol));
        if (!string.IsNullOrEmpty(klasor)) Directory.CreateDirectory(klasor);
        // FileMode.Create truncates any existing file at this path.
        using var fs = new FileStream(yol, FileMode.Create, FileAccess.Write);
        // The using declarations dispose in reverse order, so the archive writes its central
        // directory before the stream closes.
        using var zip = new ZipArchive(fs, ZipArchiveMode.Create);
        void Yaz(string ad, string icerik)
        {
            // The writer closes the entry stream before the next CreateEntry, as Create mode
            // allows only one open entry at a time. The UTF-8 is written without a BOM.
            using var w = new StreamWriter(zip.CreateEntry(ad).Open(), new UTF8Encoding(false));
            w.Write(icerik);
        }
        Yaz("[Content_Types].xml", tipler);
        Yaz("_rels/.rels", iliskiler);
        Yaz("word/document.xml", belge);
        Yaz("word/_rels/document.xml.rels", belgeIliskileri);
    }

    private static string Paragraf(string metin)
        => "<w:p><w:r><w:t xml:space=\"preserve\">" + System.Security.SecurityElement.Escape(metin) + "</w:t></w:r></w:p>";
}
