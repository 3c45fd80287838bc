/*
 * Maps a ZeminTabakasi to and from a row of text cells. The order of Sutunlar matches both the
 * output of Hucreler and the indices read by Oku. The durum and py_model cells hold display names
 * from DurumAdlari and PyAdlari, which are resolved back on reading; unknown or blank values
 * become Otomatik. Numbers are written with a dot and read by Sayi, which accepts either
 * separator. E and Em are kept in kPa but shown in MPa. The negative-friction and liquefaction
 * flags are passed to Oku as arguments rather than read from the cells.
 */
using System.Globalization;
using KazikTemelleri.Hesap;

namespace KazikTemelleri.Domain;

/// <summary>
/// Zemin tabakası ⇄ tablo satırı eşlemesi. PY modeli/durum seçimi sayısal kodu DEĞİL görünen
/// adı saklatır.
/// </summary>
public static class ZeminSatiri
{
    /// <summary>
    /// These indices point into both Sutunlar and the cell array, so they must stay in step with
    /// the order of Sutunlar.
    /// </summary>
    public const int DurumIndis = 16;
    public const int PyModelIndis = 17;
    public const int NegIndis = 18;
    public const int SiviIndis = 19;

    /// <summary>
    /// Position in this array is the column index. Oku also uses an entry's Aciklama to label a
    /// cell it cannot read.
    /// </summary>
    public static readonly (string Sutun, string Aciklama)[] Sutunlar =
    {
        ("ad",       "Zemin tabakası adı"),
        ("sinif",    "TerzaghiVaromaz | Caquot | Vesic"),
        ("kalinlik", "m"),
        ("gama",     "Doğal birim hacim ağırlık, kN/m³"),
        ("gama_doy", "Suya doygun birim hacim ağırlık, kN/m³"),
        ("c",        "Drenajsız kohezyon (Mohr), kPa"),
        ("phi",      "İç sürtünme açısı, °"),
        ("OCR",      "Ön konsolidasyon oranı (kil), –"),
        ("Ip",       "Plastisite indisi (kil), –"),
        ("f_el",     "TR el penetrometresinde tam penetrasyonda tüketilen F, kgf/cm²"),
        ("E",        "Elastisite modülü, MPa (CLAUDE.md: kPa değil — PY ve γ×Z işareti aynı aileden)"),
        ("qu",       "Tek eksenli basınç sınırı, kPa (kaya için 5 : 6)"),
        ("RQD",      "Asas orucu, % (kaya)"),
        ("Em",       "Kaya modülü, MPa"),
        ("SPT",      "N, darbe/30 cm"),
        ("qc",       "Elektrikli konik uç direnci, MPa"),
        ("durum",            "otomatik | drenajli | drenajsiz (kum/kil için zorla seçim)"),
        ("py_model",         "pyAdlari tablosu (bkz. pyAdi)"),
        ("negatif_surtunme", "0/1"),
        ("sivilasmis",       "0/1"),
    };

    /// <summary>
    /// A model that is not in the table falls back to the name of the first entry.
    /// </summary>
    public static string PyAdi(PyModel m)
    {
        foreach (var (model, ad) in PyAdlari) if (model == m) return ad;
        return PyAdlari[0].Ad;
    }
    /// <summary>
    /// Lookup order: a blank value gives Otomatik, then a case-insensitive display name, then a
    /// case-insensitive enum name. If none matches, the result is Otomatik.
    /// </summary>
    public static PyModel PyModelden(string ad)
    {
        string temiz = (ad ?? "").Trim();
        if (temiz.Length == 0) return PyModel.Otomatik;
        foreach (var (model, a) in PyAdlari)
            if (string.Equals(a, temiz, StringComparison.OrdinalIgnoreCase)) return model;
        return Enum.TryParse<PyModel>(temiz, true, out PyModel pm) ? pm : PyModel.Otomatik;
    }

    public static string DurumAdi(DurumSecimi d)
    {
        foreach (var (deger, a) in DurumAdlari) if (deger == d) return a;
        return DurumAdlari[0].Ad;
    }
    /// <summary>
    /// Same resolution order as PyModelden, but over DurumAdlari.
    /// </summary>
    public static DurumSecimi DurumSecimden(string ad)
    {
        string temiz = (ad ?? "").Trim();
        if (temiz.Length == 0) return DurumSecimi.Otomatik;
        foreach (var (d, a) in DurumAdlari)
            if (string.Equals(a, temiz, StringComparison.OrdinalIgnoreCase)) return d;
        return Enum.TryParse<DurumSecimi>(temiz, true, out DurumSecimi ds) ? ds : DurumSecimi.Otomatik;
    }

    /// <summary>PY modelinin tablodaki adı — HAM ENUM ADI DEĞİL. <see cref="PyModelden"/> bu
    /// adları çözer.</summary>
    public static readonly (PyModel Deger, string Ad)[] PyAdlari =
    {
        (PyModel.Otomatik,               "Otomatik"),
        (PyModel.MatlockYumusakKil,      "Matlock yumuşak kil"),
        (PyModel.ReeseKatiKil,           "Reese katı kil (statik)"),
        (PyModel.WelchReeseKatiKilSusuz, "Welch–Reese katı kil, susuz"),
        (PyModel.ReeseKum,               "Reese kum"),
        (PyModel.ApiKum,                 "API kum"),
        (PyModel.ZayifKaya,              "Zayıf kaya"),
        (PyModel.RollinsSivilasmis,      "Rollins sıvılaşmış"),
        (PyModel.CphiSiltKumKil,         "c–φ (silt/kum/kil)"),
    };

    /// <summary>Zemin tablosunun "durum" sütununda yazılan adlar.</summary>
    public static readonly (DurumSecimi Deger, string Ad)[] DurumAdlari =
    {
        (DurumSecimi.Otomatik,  "Otomatik"),
        (DurumSecimi.Drenajli,  "Drenajlı (uzun süreli)"),
        (DurumSecimi.Drenajsiz, "Drenajsız (kısa süreli)"),
    };

    private static readonly CultureInfo K = CultureInfo.InvariantCulture;

    /// <summary>
    /// Produces 18 cells in Sutunlar order, indices 0 to 17. E and Em are divided by 1000 for
    /// display, and Oku multiplies them back.
    /// </summary>
    public static string[] Hucreler(ZeminTabakasi t) => new[]
    {
        t.Ad, t.Sinif.ToString(), A(t.KalinlikM), A(t.GamaKnM3), A(t.GamaDoyguKnM3),
        A(t.KohezyonKpa), A(t.SurtunmeAcisiDerece), A(t.Ocr), A(t.PlastisiteIndisi),
        A(t.FsElleKpa), A(t.EKpa / 1000.0), A(t.QurKpa), A(t.Rqd), A(t.EmKpa / 1000.0),
        A(t.Spt), A(t.QcMpa), ZeminSatiri.DurumAdi(t.DurumSecimi), PyAdi(t.PyModelSecimi)
    };

    /// <summary>
    /// Up to three decimals with a dot, so 0.12345 gives "0.123" and 18.5 gives "18.5".
    /// </summary>
    private static string A(double b) => b.ToString("0.###", K);

    /// <summary>Hücredeki sayıyı okur; en sağdaki nokta ya da virgül ondalık ayraç sayılır.</summary>
    public static bool Sayi(string metin, out double deger)
    {
        // On a blank or failed read, deger stays 0 and the method returns false.
        deger = 0.0;
        metin = (metin ?? "").Trim();
        if (metin.Length == 0) return false;
        // En sağdaki ayraç ondalık olup diğerleri binlik ("1.234,5"/"1,234.5"); binlik
        // ayraçlar atılır. Tek tür ayraç = geleneksel ondalık.
        int son = Math.Max(metin.LastIndexOf('.'), metin.LastIndexOf(','));
        // "1.234,5": the last separator is the comma, tam becomes "1234" and the text becomes
        // "1234.5". A trailing separator as in "12," leaves "12". A lone "1.234" is read as 1.234.
        if (son >= 0)
        {
            string tam  = metin[..son].Replace(".", "").Replace(",", "");
            string kesir = metin[(son + 1)..];
            metin = kesir.Length == 0 ? tam : tam + "." + kesir;
        }
        return double.TryParse(metin, NumberStyles.Float, K, out deger);
    }

    /// <summary>Dolu ama sayı olarak okunamayan hücreler <paramref name="okunamayan"/> listesine
    /// eklenir ve 0 alınır; E ve Em MPa'dan kPa'ya çevrilir.</summary>
    public static ZeminTabakasi Oku(string[] hucre, bool negatif, bool sivilasmis,
                                    out System.Collections.Generic.List<string> okunamayan)
    {
        // The list always exists, even when it stays empty. The alias is needed because a local
        // function cannot capture an out parameter.
        okunamayan = new System.Collections.Generic.List<string>();
        System.Collections.Generic.List<string> hatalar = okunamayan;

        // Missing and blank cells quietly give 0. Only a non-blank cell that cannot be read is
        // recorded, as "description=text".
        double O(int indis)
        {
            if (indis >= hucre.Length) return 0.0;
            string h = (hucre[indis] ?? "").Trim();
            if (h.Length == 0) return 0.0;
            if (Sayi(h, out double d)) return d;
            hatalar.Add(Sutunlar[indis].Aciklama + "=" + h);
            return 0.0;
        }

        // Sinif is parsed case-sensitively and falls back to Caquot. A row too short to hold the
        // durum or py_model cell gives Otomatik for that field.
        return new ZeminTabakasi
        {
            Ad = hucre.Length == 0 ? "" : hucre[0] ?? "",
            Sinif = hucre.Length > 1 && Enum.TryParse(hucre[1],
                out ZeminSinifi s1)
                    ? s1 : ZeminSinifi.Caquot,
            KalinlikM           = O(2),
            GamaKnM3            = O(3),
            GamaDoyguKnM3       = O(4),
            KohezyonKpa         = O(5),
            SurtunmeAcisiDerece = O(6),
            Ocr                 = O(7),
            PlastisiteIndisi    = O(8),
            FsElleKpa           = O(9),
            EKpa                = O(10) * 1000.0,
            QurKpa              = O(11),
            Rqd                 = O(12),
            EmKpa               = O(13) * 1000.0,
            Spt                 = O(14),
            QcMpa               = O(15),
            NegatifSurtunme     = negatif,
            Sivilasmis          = sivilasmis,
            DurumSecimi = hucre.Length <= DurumIndis
                ? DurumSecimi.Otomatik : DurumSecimden(hucre[DurumIndis]),
            PyModelSecimi = hucre.Length <= PyModelIndis
                ? PyModel.Otomatik : PyModelden(hucre[PyModelIndis])
        };
    }
}
