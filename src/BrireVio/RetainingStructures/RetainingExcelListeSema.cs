/*
 * Defines the fixed layout of a two-sheet Excel template for a list of reinforced-concrete
 * cantilever walls, and reads filled-in copies of it back. SablonSayfalari builds the main sheet
 * and a notes sheet. The main sheet holds a title, hidden key rows, a common block, the column
 * table with empty input rows and an optional sketch. Oku finds the main sheet by the version
 * marker in A2, maps table columns and common fields through their hidden keys rather than their
 * headers, and passes each non-empty data row to SatirOku, which turns it into a wall row with its
 * own errors and warnings. Sutunlar and OrtakAlanlar are shared by writing and reading, so a key
 * string changed in one place changes both sides.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QuadeLin.Ortak;

namespace BrireVio.RetainingStructures;

/// <summary>
/// Duvar listesi şablonunun taşıdığı şema (v1) — içe/dışa aktarım için tek tanım.
///
/// Yapı:
///   1. satır : başlık
///   2. satır : gizli anahtar satırı (A2 sürüm işaretçisi + ortak alan anahtarları)
///   3. satır : kullanım notu
///   4. satır : ORTAK BLOK başlıkları
///   5. satır : ortak alan birimleri
///   6. satır : ortak alan DEĞERLERİ   [ortak alanlar anahtar satırıyla aranır]
///   8. satır : tablo gizli anahtarları (sütunlar taşınabilir)
///   9. satır : tablo başlıkları
///  10. satır : tablo birimleri
///  11. satır : ilk veri satırı
///   T sütunu : kesit şeması (varsa)
/// </summary>
internal static class RetainingExcelListeSema
{
    /// <summary>Şablon sürüm işaretçisi (A2 hücresi).</summary>
    public const string SurumAnahtari = "#GPDUVAR_V1";

    /// <summary>0,20 m kuralı — 0,20 m'den küçük gövde kalınlığı 0,20 alınır.</summary>
    public const double EnAzKalinlik = 0.20;

    /// <summary>Temel plağı alt sınırı (0,35 m).</summary>
    public const double EnAzTemelKalinligi = 0.35;

    /// <summary>Hnet üst sınırı; üstünde sihirbaz konsol duvar üretmez.</summary>
    public const double EnBuyukHnet = 12.0;
    /// <summary>
    /// Sheet rows are 1-based and are used by both the writer and the reader, so renumbering one
    /// shifts the layout everywhere. Row 7 stays empty between the common values and the table
    /// keys.
    /// </summary>
    public const int BaslikSatiri = 1;
    public const int AnahtarSatiri = 2;
    public const int NotSatiri = 3;
    public const int OrtakBaslikSatiri = 4;
    public const int OrtakBirimSatiri = 5;
    public const int OrtakDegerSatiri = 6;
    public const int TabloAnahtarSatiri = 8;
    public const int TabloBaslikSatiri = 9;
    public const int TabloBirimSatiri = 10;
    public const int IlkVeriSatiri = 11;
    /// <summary>
    /// Common fields start in column B because column A holds the row labels: the version marker in
    /// the key row and the "Value" label in the value row.
    /// </summary>
    public const int OrtakIlkSutun = 2;       // B
    /// <summary>
    /// Index 19 counted from A = 0 is column T. The table fills the first Sutunlar.Count columns, A
    /// to R for the 18 entries, so column S stays free between the table and the sketch.
    /// </summary>
    public const int ResimSutun = 19;          // T — kesit şeması (0 tabanlı)

    /// <summary>
    /// Entry i is written to sheet column i + 1. The last flag marks a required column. It adds "
    /// *" to the header, and a missing key column for it makes the whole import fail. SatirOku
    /// passes its own required flags, and these currently match this list, so change both together.
    /// </summary>
    public static readonly IReadOnlyList<RetainingExcelSutunTanimi> Sutunlar = new RetainingExcelSutunTanimi[]
    {
        new(RetainingExcelSutun.No, "#NO", "Duvar No", "Wall No.", "—", "—", false),
        new(RetainingExcelSutun.Ad, "#AD", "Duvar Adı", "Wall Name", "—", "—", false),
        new(RetainingExcelSutun.Yukseklik, "#H", "Duvar Yüksekliği (temel hariç)", "Wall Height (excluding base)", "m", "m", true),
        new(RetainingExcelSutun.Kalinlik, "#C1", "Duvar Kalınlığı (min, düz)", "Stem Thickness (min, uniform)", "m", "m", true),
        new(RetainingExcelSutun.TemelKalinlik, "#TB", "Temel Kalınlığı (min)", "Base Thickness (min)", "m", "m", true),
        new(RetainingExcelSutun.OnMin, "#ONMIN", "Ön Min Ampatman", "Toe Min Projection", "m", "m", false),
        new(RetainingExcelSutun.ArkaMin, "#ARKAMIN", "Arka Min Ampatman", "Heel Min Projection", "m", "m", false),
        new(RetainingExcelSutun.OnMax, "#ONMAX", "Ön Max Ampatman (boş = sınırsız)", "Toe Max Projection (blank = unlimited)", "m", "m", false),
        new(RetainingExcelSutun.ArkaMax, "#ARKAMAX", "Arka Max Ampatman (boş = sınırsız)", "Heel Max Projection (blank = unlimited)", "m", "m", false),
        new(RetainingExcelSutun.UstKot, "#USTKOT", "Duvar Üst Kot", "Wall Top Elevation", "m", "m", false),
        new(RetainingExcelSutun.GammaDolgu, "#GDOLGU", "γ dolgu", "γ backfill", "t/m³", "t/m³", true),
        new(RetainingExcelSutun.GammaZemin, "#GZEMIN", "γ zemin (doğal; γsat = γ)", "γ soil (natural; γsat = γ)", "t/m³", "t/m³", true),
        new(RetainingExcelSutun.Df, "#DF", "Gömülme Df", "Embedment Df", "m", "m", true),
        new(RetainingExcelSutun.ArkaZemin, "#ARKAZEMIN", "Arka zemin yüksekliği (duvar üstünden)", "Retained ground level (from wall top)", "m (↓ derinlik; 0 = duvar üstünde)", "m (↓ depth; 0 = at wall top)", false),
        new(RetainingExcelSutun.Boy, "#L", "L duvar boyu", "L wall length", "m", "m", false),
        new(RetainingExcelSutun.DolguC, "#CDOLGU", "Geri dolgu c", "Backfill c", "t/m²", "t/m²", false),
        new(RetainingExcelSutun.DolguPhi, "#PHIDOLGU", "Geri dolgu φ", "Backfill φ", "°", "°", true),
        new(RetainingExcelSutun.Sursarj, "#Q", "Sonsuz sürşarj q", "Infinite surcharge q", "t/m²", "t/m²", false),
    };

    /// <summary>
    /// Each common field writes its key into hidden row 2 from column B onward and its value into
    /// row 6 of the same column. On import the key is searched for in row 2, so the order here only
    /// matters for writing.
    /// </summary>
    public static readonly IReadOnlyList<RetainingExcelOrtakTanimi> OrtakAlanlar = new RetainingExcelOrtakTanimi[]
    {
        new(RetainingExcelOrtakAlan.Sds, "#SDS", "SDS", "SDS", "—", "—"),
        new(RetainingExcelOrtakAlan.R, "#R", "r", "r", "—", "—"),
        new(RetainingExcelOrtakAlan.ZeminPhi, "#ZPHI", "Zemin φ", "Soil φ", "°", "°"),
        new(RetainingExcelOrtakAlan.ZeminC, "#ZC", "Zemin c′", "Soil c′", "t/m²", "t/m²"),
        new(RetainingExcelOrtakAlan.ZeminE, "#ZE", "Zemin E", "Soil E", "MPa", "MPa"),
        new(RetainingExcelOrtakAlan.ZeminMv, "#ZMV", "Zemin mv", "Soil mv", "cm²/kg", "cm²/kg"),
    };

    /// <summary>Şablonda ortak bloğa önceden yazılacak değerler (boş = yazılmaz).</summary>
    public sealed record OrtakVarsayilan(double? Sds, double? R, double? ZeminPhi, double? ZeminC, double? ZeminE, double? ZeminMv);

    /// <summary>
    /// The result matches the written column only while the enum value equals the entry's index in
    /// Sutunlar, e.g. index 0 gives column 1 (A).
    /// </summary>
    public static int SutunNo(RetainingExcelSutun s) => (int)s + 1;

    /// <summary>
    /// Returns the main sheet followed by the notes sheet. kesitPng == null omits both images and
    /// switches the note texts to the no-sketch wording. ortak == null leaves every common value
    /// cell blank.
    /// </summary>
    public static IReadOnlyList<RetainingXlsxSayfa> SablonSayfalari(
        int adet, bool ingilizce, byte[]? kesitPng, OrtakVarsayilan? ortak = null)
    {
        // S picks the English or Turkish text once per call, so every label on both sheets comes
        // out in the same language.
        bool En = ingilizce;
        string S(string tr, string en) => En ? en : tr;
        // The number of prepared input rows is kept between 1 and 200, e.g. 0 gives 1 row and 500
        // gives 200 rows.
        adet = Math.Clamp(adet, 1, 200);

        var ana = new RetainingXlsxSayfa(S("Duvarlar", "Walls"));
        ana.Yaz(BaslikSatiri, 1,
            S("BETONARME KONSOL DUVAR LİSTESİ — tüm birimler m / t/m² / t/m³",
              "RC CANTILEVER WALL LIST — all units m / t/m² / t/m³"), RetainingXlsxStil.Kalin);
        // The title is merged across exactly the table's width, columns 1 to Sutunlar.Count.
        ana.Birlesik.Add((BaslikSatiri, 1, BaslikSatiri, Sutunlar.Count));
        // This A2 marker is what Oku uses to recognise the template sheet. The common keys follow
        // it in the same row.
        ana.Yaz(AnahtarSatiri, 1, SurumAnahtari, RetainingXlsxStil.Anahtar);
        for (int i = 0; i < OrtakAlanlar.Count; i++)
            ana.Yaz(AnahtarSatiri, OrtakIlkSutun + i, OrtakAlanlar[i].Anahtar, RetainingXlsxStil.Anahtar);
        // The key row is hidden so users see only labels, while import still reads the keys.
        ana.GizliSatirlar.Add(AnahtarSatiri);
        ana.Yaz(NotSatiri, 1,
            S("Sarı hücreleri doldurun. Boş satırlar atlanır; eksik/geçersiz hücre o duvar için UYARI üretir, " +
              "diğer duvarlar aktarılır. " +
              (kesitPng == null ? "Kesit şeması: 'Açıklama' sayfasına bakın." : "Kesit şeması tablonun sağında (T sütunu) ve 'Açıklama' sayfasındadır."),
              "Fill the yellow cells. Empty rows are skipped; a missing/invalid cell produces a WARNING for that wall only, " +
              "the other walls are imported. " +
              (kesitPng == null ? "Section sketch: see the 'Notes' sheet." : "The section sketch is to the right of the table (column T) and on the 'Notes' sheet.")),
            RetainingXlsxStil.Normal);
        // The usage note is merged across the table width, the same span as the title.
        ana.Birlesik.Add((NotSatiri, 1, NotSatiri, Sutunlar.Count));

        // ── Ortak blok ──
        ana.Yaz(OrtakBaslikSatiri, 1,
            S("ORTAK (tüm duvarlar)", "COMMON (all walls)"), RetainingXlsxStil.Kalin);
        // Row 6 gets a "Value" label in column A. The values themselves go from column B onward,
        // below the headers and units written in the loop.
        ana.Yaz(OrtakDegerSatiri, 1, S("Değer", "Value"), RetainingXlsxStil.Birim);
        for (int i = 0; i < OrtakAlanlar.Count; i++)
        {
            RetainingExcelOrtakTanimi o = OrtakAlanlar[i];
            int sutun = OrtakIlkSutun + i;
            ana.Yaz(OrtakBaslikSatiri, sutun, En ? o.En : o.Tr, RetainingXlsxStil.Baslik);
            ana.Yaz(OrtakBirimSatiri, sutun, En ? o.BirimEn : o.BirimTr, RetainingXlsxStil.Birim);
            // Picks the matching default for this field. An unknown field, or a null ortak, gives
            // null.
            double? v = o.Alan switch
            {
                RetainingExcelOrtakAlan.Sds => ortak?.Sds,
                RetainingExcelOrtakAlan.R => ortak?.R,
                RetainingExcelOrtakAlan.ZeminPhi => ortak?.ZeminPhi,
                RetainingExcelOrtakAlan.ZeminC => ortak?.ZeminC,
                RetainingExcelOrtakAlan.ZeminE => ortak?.ZeminE,
                RetainingExcelOrtakAlan.ZeminMv => ortak?.ZeminMv,
                _ => null
            };
            // Defaults are rounded to 4 decimals, e.g. 0.123456 is written as 0.1235. A null is
            // written as an empty string so the cell stays a blank input cell.
            ana.Yaz(OrtakDegerSatiri, sutun, v == null ? "" : (object)Math.Round(v.Value, 4), RetainingXlsxStil.Girdi);
        }

        // ── Tablo: anahtar + başlık (TR/EN) + birim ──
        for (int sutun = 0; sutun < Sutunlar.Count; sutun++)
        {
            RetainingExcelSutunTanimi c = Sutunlar[sutun];
            // Table columns are 1-based, so entry 0 goes to column A.
            int s = sutun + 1;
            ana.Yaz(TabloAnahtarSatiri, s, c.Anahtar, RetainingXlsxStil.Anahtar);
            // Required columns get " *" after the localized header text.
            ana.Yaz(TabloBaslikSatiri, s, (En ? c.En : c.Tr) + (c.Zorunlu ? " *" : ""), RetainingXlsxStil.Baslik);
            ana.Yaz(TabloBirimSatiri, s, En ? c.BirimEn : c.BirimTr, RetainingXlsxStil.Birim);
            // Widths are keyed by the same 1-based column index the cells use.
            var gen = ana.SutunGenislikleri;
            int idx = s;
            gen[idx] = c.Sutun switch
            {
                RetainingExcelSutun.No => 9,
                RetainingExcelSutun.Ad => 16,
                RetainingExcelSutun.ArkaZemin => 22,
                RetainingExcelSutun.OnMax or RetainingExcelSutun.ArkaMax => 18,
                _ => 14
            };
        }

        // Table keys in row 8 are hidden like the common keys. Import locates columns through
        // them, which lets users move columns.
        ana.GizliSatirlar.Add(TabloAnahtarSatiri);

        // Prepares adet input rows starting at row 11. The No column is prefilled with 1, 2, 3… as
        // numbers, Ad gets a text input style and every other cell a numeric input style.
        for (int r = 0; r < adet; r++)
        {
            int sat = IlkVeriSatiri + r;
            for (int sutun = 0; sutun < Sutunlar.Count; sutun++)
            {
                RetainingExcelSutunTanimi c = Sutunlar[sutun];
                int s = sutun + 1;
                if (c.Sutun == RetainingExcelSutun.No)
                    ana.Yaz(sat, s, r + 1d, RetainingXlsxStil.Sayi);
                else if (c.Sutun == RetainingExcelSutun.Ad)
                    ana.Yaz(sat, s, "", RetainingXlsxStil.GirdiMetin);
                else
                    ana.Yaz(sat, s, "", RetainingXlsxStil.Girdi);
            }
        }
        // Freezes the panes at the first data row so the title, common block and table headers
        // stay visible while scrolling.
        ana.DondurSatir = IlkVeriSatiri;

        // The sketch is placed on the main sheet only when PNG bytes were supplied, anchored from
        // column T; the anchor values are passed as given.
        if (kesitPng != null)
        {
            ana.Resimler.Add(new RetainingXlsxResim(kesitPng,
                S("Kesit şeması", "Section sketch"),
                ResimSutun, 1, 29, 25));
        }

        // ── Açıklama sayfası ──
        var not = new RetainingXlsxSayfa(S("Açıklama", "Notes"));
        // satir is the shared write cursor for the local helpers Satir and Satir2. Each call
        // writes one row and moves it down by one, and a bare satir++ leaves an empty line.
        int satir = 1;
        not.SutunGenislikleri[1] = 44;
        not.SutunGenislikleri[2] = 110;

        // Writes one full-line text in column A, by default with the wrapping style.
        void Satir(string metin, RetainingXlsxStil stil = RetainingXlsxStil.Sarili)
        {
            not.Yaz(satir, 1, metin, stil);
            satir++;
        }
        // Writes a two-column row: a label in A (width 44) and its explanation in B (width 110).
        void Satir2(string sol, string sag)
        {
            not.Yaz(satir, 1, sol, RetainingXlsxStil.Sarili);
            not.Yaz(satir, 2, sag, RetainingXlsxStil.Sarili);
            satir++;
        }

        Satir(S("BETONARME KONSOL DUVAR LİSTESİ — AÇIKLAMA",
                "RC CANTILEVER WALL LIST — NOTES"), RetainingXlsxStil.Kalin);
        // Leaves an empty row after the notes title.
        satir++;
        Satir(S("Kapsam: yalnız betonarme konsol, BASİT duvar (diş, payanda, yük azaltma döşemesi, ankraj yok). " +
                "Yeraltı suyu yok (γsat = γ doğal alınır).",
                "Scope: RC cantilever, SIMPLE wall only (no shear key, buttress, relief slab or anchor). " +
                "No groundwater (γsat = γ natural)."),
            RetainingXlsxStil.Sarili);
        Satir(S("Her duvar programın ön boyutlandırma sihirbazıyla çözülür: ampatmanlar MİN değerden başlar, 5 cm " +
                "adımlarla büyür, MAKS değeri geçmez (boş/0 = o yönde sınırsız). Bütün tahkikler (eksantrisite " +
                "e ≤ B/6, kayma, devrilme, taşıma) sağlanınca durur; sonra betonarme denetimi koşar.",
                "Each wall is solved by the program's preliminary sizing wizard: projections start at the MIN value, " +
                "grow in 5 cm steps and never exceed the MAX value (blank/0 = unlimited on that side). It stops when " +
                "all checks (eccentricity e ≤ B/6, sliding, overturning, bearing) pass; then the RC check runs."),
            RetainingXlsxStil.Sarili);
        Satir(S("Duvar kalınlığı ve temel kalınlığı MİNİMUMDUR: betonarme denetimi sağlanmıyorsa ilgili kalınlık 5 cm " +
                "artırılır ve tarama baştan koşar. Gövde DÜZDÜR (c1 = c2, genişleme 0) ve büyürken düz kalır.",
                "Stem and base thicknesses are MINIMUMS: if the RC check fails, the relevant thickness is increased " +
                "by 5 cm and the scan restarts. The stem is UNIFORM (c1 = c2, no widening) and stays uniform while growing."),
            RetainingXlsxStil.Sarili);
        Satir(S("0,20 m kuralı: 0,20 m'den küçük girilen gövde kalınlığı 0,20 m alınır ve 'kesit yetersiz' uyarısı " +
                "yazılır (engel yok). Temel plağında alt sınır 0,35 m'dir (program kuralı); altı girilirse 0,35 alınır + uyarı.",
                "0.20 m rule: a stem thickness entered below 0.20 m is taken as 0.20 m and a 'section insufficient' " +
                "warning is written (no blocking). The base slab lower bound is 0.35 m (program rule); a smaller value " +
                "is taken as 0.35 + warning."),
            RetainingXlsxStil.Sarili);
        Satir(S("Çözüm aralıkta bulunamazsa duvar yine listeye eklenir (maks ampatmanla; sınırsızsa sihirbazın son adımıyla) ve uyarı verilir.",
                "If no solution is found within the limits, the wall is still added (with max projections; with the wizard's last step if unlimited) and a warning is given."),
            RetainingXlsxStil.Sarili);
        Satir(S("Excel'de olmayan değerler (beton/donatı sınıfı, pas payı, δ seçimi, zemin tabaka adları/kalınlıkları vb.) " +
                "aktif duvardan ve program varsayılanlarından alınır; notlarda yazılır. Ortak blok (SDS, r, zemin φ/c′/E/mv) " +
                "bütün duvarlara uygulanır: aktif duvarın zemin profili kopyalanıp bu değerlerle güncellenir; profil yoksa tek tabaka kurulur.",
                "Values not in Excel (concrete/steel grade, cover, δ choice, soil layer names/thicknesses etc.) come from the " +
                "active wall and program defaults; this is written in the notes. The common block (SDS, r, soil φ/c′/E/mv) " +
                "applies to all walls: the active wall's soil profile is copied and updated with these values; if there is none, a single layer is created."),
            RetainingXlsxStil.Sarili);
        Satir(S("Ondalık ayracı: virgül (1,65) ya da nokta (1.65) ikisi de okunur. Sayı yerine metin yazılan hücre uyarı üretir.",
                "Decimal separator: comma (1,65) and point (1.65) are both read. A text cell where a number is expected produces a warning."),
            RetainingXlsxStil.Sarili);
        Satir(S("İçe aktarım şablonun kendi yapısını okur, sütun başlıklarını değil; başlıkları yeniden adlandırabilirsiniz " +
                "ama satır silmeyin ve Excel biçimini bozmayın.",
                "Import reads the template's own structure, not the column headers; you may rename headers but do not " +
                "delete rows and do not break the Excel format."),
            RetainingXlsxStil.Sarili);
        // Leaves an empty row before the column glossary.
        satir++;

        // ── Sütunlar ──
        Satir2(S("SÜTUN", "COLUMN"), S("ANLAMI", "MEANING"));
        // Builds one glossary row per table column, in table order. A column not handled in the
        // switch gets an empty meaning.
        foreach (RetainingExcelSutunTanimi x in Sutunlar)
        {
            string anlam = x.Sutun switch
            {
                RetainingExcelSutun.No => S("Sıra numarası (bilgi; boş bırakılabilir).", "Sequence number (informative; may be blank)."),
                RetainingExcelSutun.Ad => S("Duvar adı; boşsa program D-n verir (mevcut numaralandırma).", "Wall name; if blank the program assigns D-n (existing numbering)."),
                RetainingExcelSutun.Yukseklik => S("Gövde yüksekliği H (temel kalınlığı HARİÇ, duvar üstünden temel üstüne). Toplam yükseklik = H + tb.",
                    "Stem height H (EXCLUDING base thickness, wall top to base top). Total height = H + tb."),
                RetainingExcelSutun.Kalinlik => S("Gövde kalınlığı c1 = c2 (düz), MİNİMUM. ≥ 0,20 m.", "Stem thickness c1 = c2 (uniform), MINIMUM. ≥ 0.20 m."),
                RetainingExcelSutun.TemelKalinlik => S("Temel plağı kalınlığı tb, MİNİMUM. ≥ 0,35 m (betonarme plak alt sınırı).",
                    "Base slab thickness tb, MINIMUM. ≥ 0.35 m (RC slab lower bound)."),
                RetainingExcelSutun.OnMin => S("Ön ampatman (a1) için taramanın BAŞLADIĞI en küçük değer (boş = 0,20 m).",
                    "Smallest toe projection (a1) the scan STARTS from (blank = 0.20 m)."),
                RetainingExcelSutun.ArkaMin => S("Arka ampatman (a2) için taramanın BAŞLADIĞI en küçük değer (boş = 0,30 m).",
                    "Smallest heel projection (a2) the scan STARTS from (blank = 0.30 m)."),
                RetainingExcelSutun.OnMax => S("Ön ampatmanın GEÇEMEYECEĞİ değer (mülkiyet/kazı sınırı). Boş/0 = sınırsız.",
                    "Value the toe projection must NOT exceed (property/excavation limit). Blank/0 = unlimited."),
                RetainingExcelSutun.ArkaMax => S("Arka ampatmanın GEÇEMEYECEĞİ değer. Boş/0 = sınırsız.",
                    "Value the heel projection must NOT exceed. Blank/0 = unlimited."),
                RetainingExcelSutun.UstKot => S("Duvar üstünün mutlak kotu (gösterim; 'Kot verilen nokta = Duvar üstü'). Boş = göreli ±0,00. Alt kot program tarafından hesaplanır.",
                    "Absolute elevation of the wall top (display; 'Elevation given at = Wall top'). Blank = relative ±0.00. Bottom elevation is computed by the program."),
                RetainingExcelSutun.GammaDolgu => S("Geri dolgunun doğal birim hacim ağırlığı.", "Natural unit weight of the backfill."),
                RetainingExcelSutun.GammaZemin => S("Temel zemininin doğal birim hacim ağırlığı; doygun ağırlık da buna eşit alınır (YASS yok).",
                    "Natural unit weight of the foundation soil; saturated weight is taken equal (no groundwater)."),
                RetainingExcelSutun.Df => S("Gömülme derinliği: ön zemin yüzeyinden temel tabanına. Sabittir (büyütülmez).",
                    "Embedment: front ground surface to base bottom. Fixed (not enlarged)."),
                RetainingExcelSutun.ArkaZemin => S("Arka zemin yüzeyinin duvar üstünden AŞAĞI derinliği. 0/boş = zemin duvar üstünde. Duvar üstünün ÜSTÜNDE zemin modellenmez (negatif → 0 + uyarı).",
                    "Depth of the retained ground surface BELOW the wall top. 0/blank = ground at wall top. Ground ABOVE the wall top is not modelled (negative → 0 + warning)."),
                RetainingExcelSutun.Boy => S("Duvarın toplam (eksen) uzunluğu; metraj ve maliyet için. Boş = toplam metraj üretilmez.",
                    "Total (axis) length of the wall; for quantities and cost. Blank = no total quantities."),
                RetainingExcelSutun.DolguC => S("Geri dolgu kohezyonu c′ (genelde 0).", "Backfill cohesion c′ (usually 0)."),
                RetainingExcelSutun.DolguPhi => S("Geri dolgu içsel sürtünme açısı φ′. Duvar–dolgu sürtünmesi δ = 2/3·φ (TBDY 16.12.2.9 üst sınırı).",
                    "Backfill friction angle φ′. Wall–backfill friction δ = 2/3·φ (TBDY 16.12.2.9 upper bound)."),
                RetainingExcelSutun.Sursarj => S("Arka zemin yüzeyinde sonsuz yayılı sürşarj q; bütün tahkiklere girer. Boş = 0.",
                    "Infinite uniform surcharge on the retained surface q; enters all checks. Blank = 0."),
                _ => ""
            };
            // The glossary marks required columns with a localized "(required)" suffix, in the
            // same way the table header marks them with " *".
            Satir2((En ? x.En : x.Tr) + (x.Zorunlu ? S(" (zorunlu)", " (required)") : ""), anlam);
        }
        // Leaves an empty row before the common-field glossary.
        satir++;

        // ── Ortak alanlar ──
        Satir2(S("ORTAK ALAN", "COMMON FIELD"), S("ANLAMI", "MEANING"));
        Satir2("SDS", S("Kısa periyot tasarım spektral ivme katsayısı (TBDY). Boş = aktif duvarın değeri.",
            "Short-period design spectral acceleration (TBDY). Blank = active wall's value."));
        Satir2("r", S("Tablo 16.7 ötelenme katsayısı (1,0 / 1,5 / 2,0). Boş = aktif duvarın değeri.",
            "Table 16.7 displacement factor (1.0 / 1.5 / 2.0). Blank = active wall's value."));
        Satir2(S("Zemin φ, c′", "Soil φ, c′"), S("Temel zemini tabakalarının φ′ ve c′ değerleri (bütün tabakalara yazılır).",
            "φ′ and c′ of the foundation soil layers (written to all layers)."));
        Satir2(S("Zemin E (MPa), mv (cm²/kg)", "Soil E (MPa), mv (cm²/kg)"), S("Oturma parametreleri. E = 0 → tabaka oturmada atlanır ve uyarılır; mv > 0 → konsolidasyon eklenir.",
            "Settlement parameters. E = 0 → layer skipped in settlement with a warning; mv > 0 → consolidation added."));

        // In both branches two rows are skipped before the sketch heading or the fallback text.
        if (kesitPng != null)
        {
            satir += 2;
            Satir(S("Kesit şeması (etiketler: H, tb, c1, a1, a2, Df, arka zemin, üst kot, q):",
                    "Section sketch (labels: H, tb, c1, a1, a2, Df, retained ground, top elevation, q):"),
                RetainingXlsxStil.Kalin);
            // The image is anchored at column 0 starting on the row just below the heading, which
            // Satir has already advanced to, and spans 24 rows down.
            not.Resimler.Add(new RetainingXlsxResim(kesitPng, S("Kesit şeması", "Section sketch"), 0, satir, 10, satir + 24));
        }
        else
        {
            satir += 2;
            Satir(S("Kesit şeması bu ortamda üretilemedi (çizim altyapısı yok). Etiketler: H gövde yüksekliği, tb temel kalınlığı, " +
                    "c1 gövde kalınlığı, a1 ön / a2 arka ampatman, Df gömülme, arka zemin derinliği, üst kot, q sürşarj.",
                    "The section sketch could not be produced in this environment (no drawing backend). Labels: H stem height, " +
                    "tb base thickness, c1 stem thickness, a1 toe / a2 heel projection, Df embedment, retained ground depth, top elevation, q surcharge."),
                RetainingXlsxStil.Sarili);
        }
        // Callers get the sheets in this order: main sheet first, notes second.
        return new[] { ana, not };
    }

    /// <summary>Yüklenmiş şablonu okur. Hatalı dosya için exception yerine
    /// <see cref="Gecerli"/>=false + anlaşılır <see cref="Hata"/>.</summary>
    public static RetainingExcelListeOkuma Oku(RetainingXlsxKitap kitap)
    {
        // Errors that stop the import go into Hata with Gecerli = false. Problems that only need
        // flagging go into GenelUyarilar, the common block's Uyarilar, or each row's own lists.
        var sonuc = new RetainingExcelListeOkuma();
        // The first sheet whose trimmed A2 equals the marker exactly, case-sensitively, is used,
        // so renamed or reordered sheets are still found.
        RetainingXlsxOkunanSayfa? sayfa =
            kitap.Sayfalar.FirstOrDefault(s => string.Equals(
                s.Hucre(AnahtarSatiri, 1).Trim(), SurumAnahtari, StringComparison.Ordinal));
        // No sheet carries the marker, so the file is rejected with a message instead of an
        // exception.
        if (sayfa == null)
        {
            sonuc.Gecerli = false;
            sonuc.Hata = OrtakDil.K("Bu dosya QuadeLin duvar listesi şablonu değil. Şablonu \"Duvar Şablonu Oluştur (Excel)…\" ile üretin ve Excel biçimini bozmayın.");
            return sonuc;
        }

        // ── Tablo sütun haritası: anahtar satırından (sütunlar taşınabilir; bilinmeyen
        // sütun YOK SAYILIR, eksik sütun varsayılan + UYARI) ──
        var harita = new Dictionary<RetainingExcelSutun, int>();
        // The scan runs up to the furthest key cell actually present in row 8, and at least up to
        // Sutunlar.Count, so columns moved to the right are still found. DefaultIfEmpty(0) keeps
        // Max from throwing on a sheet with no key cells.
        int enSonAnahtarSutun = sayfa.Metin.Keys.Where(k => k.Satir == TabloAnahtarSatiri)
            .Select(k => k.Sutun).DefaultIfEmpty(0).Max();
        for (int c = 1; c <= Math.Max(enSonAnahtarSutun, Sutunlar.Count); c++)
        {
            string ad = sayfa.Hucre(TabloAnahtarSatiri, c).Trim();
            RetainingExcelSutunTanimi? t = Sutunlar.FirstOrDefault(x => string.Equals(x.Anahtar, ad, StringComparison.Ordinal));
            // Unknown keys are ignored. If the same key appears twice, only its leftmost column is
            // used.
            if (t != null && !harita.ContainsKey(t.Sutun)) harita[t.Sutun] = c;
        }

        // Any missing required column rejects the file. Missing optional columns only add one
        // general warning that lists their names, and SatirOku then reads those cells as blank.
        var eksik = Sutunlar.Where(t => !harita.ContainsKey(t.Sutun)).ToList();
        if (eksik.Count > 0)
        {
            if (eksik.Any(t => t.Zorunlu))
            {
                sonuc.Gecerli = false;
                sonuc.Hata = OrtakDil.K("Bu dosyada QuadeLin duvar listesi şablonunun gerekli sütunları bulunamadı. " +
                              "Şablonu \"Duvar Şablonu Oluştur (Excel)…\" ile yeniden üretin ve Excel biçimini bozmayın.");
                return sonuc;
            }
            sonuc.GenelUyarilar.Add(OrtakDil.K("Şablonda bazı isteğe bağlı sütunlar bulunamadı (varsayılan alınır): {0}.",
                string.Join(", ", eksik.Select(t => OrtakDil.Sec(t.Tr, t.En)))));
        }

        RetainingExcelOrtakBlok ortak = sonuc.Ortak;
        // The common keys are searched in row 2 up to its last used cell, so they may also be
        // moved within that row.
        int enSonBaslik = sayfa.Metin.Keys.Where(k => k.Satir == AnahtarSatiri)
            .Select(k => k.Sutun).DefaultIfEmpty(0).Max();
        foreach (RetainingExcelOrtakTanimi o in OrtakAlanlar)
        {
            int col = -1;
            for (int c = 1; c <= enSonBaslik; c++)
                if (string.Equals(sayfa.Hucre(AnahtarSatiri, c).Trim(), o.Anahtar, StringComparison.Ordinal))
                { col = c; break; }
            // A field whose key is missing gets a warning and is skipped. Its value in the common
            // block is not assigned on this path.
            if (col < 0)
            {
                ortak.Uyarilar.Add(OrtakDil.K("Ortak blokta {0} bulunamadı — aktif duvardan / varsayılandan alınır.", OrtakDil.Sec(o.Tr, o.En)));
                continue;
            }
            // The value sits in row 6 of the column where the key was found.
            string ham = sayfa.Hucre(OrtakDegerSatiri, col);
            double? v = null;
            // A blank cell or non-numeric text adds a warning and leaves v null. The null is still
            // stored by the switch below, so the field reads as "not given".
            if (!string.IsNullOrWhiteSpace(ham))
            {
                if (RetainingXlsx.SayiCoz(ham, out double d)) v = d;
                else ortak.Uyarilar.Add(OrtakDil.K("Ortak blok {0} hücresi sayı değil (\"{1}\") — aktif duvardan / varsayılandan alınır.", OrtakDil.Sec(o.Tr, o.En), ham.Trim()));
            }
            else ortak.Uyarilar.Add(OrtakDil.K("Ortak blok {0} boş — aktif duvardan / varsayılandan alınır.", OrtakDil.Sec(o.Tr, o.En)));
            switch (o.Alan)
            {
                case RetainingExcelOrtakAlan.Sds: ortak.Sds = v; break;
                case RetainingExcelOrtakAlan.R: ortak.R = v; break;
                case RetainingExcelOrtakAlan.ZeminPhi: ortak.ZeminPhi = v; break;
                case RetainingExcelOrtakAlan.ZeminC: ortak.ZeminC = v; break;
                case RetainingExcelOrtakAlan.ZeminE: ortak.ZeminE = v; break;
                case RetainingExcelOrtakAlan.ZeminMv: ortak.ZeminMv = v; break;
            }
        }

        // These range checks only warn; the entered value is kept. For r, a 1e-6 tolerance is
        // used, e.g. 1.5 passes silently while 1.25 warns.
        if (ortak.Sds is { } sds && (sds < 0 || sds > 4))
            ortak.Uyarilar.Add(OrtakDil.K("SDS = {0} olağan aralığın (0–4) dışında.", sds.ToString("0.###", OrtakDil.Kultur)));
        if (ortak.R is { } rDeger && Math.Abs(rDeger - 1.0) > 1e-6 && Math.Abs(rDeger - 1.5) > 1e-6 && Math.Abs(rDeger - 2.0) > 1e-6)
            ortak.Uyarilar.Add(OrtakDil.K("r = {0}: Tablo 16.7 değerleri 1,0 / 1,5 / 2,0'dir; girilen değer aynen kullanılır.", rDeger.ToString("0.##", OrtakDil.Kultur)));
        if (ortak.ZeminPhi is { } phi && (phi < 0 || phi > 55))
            ortak.Uyarilar.Add(OrtakDil.K("Zemin φ = {0}° olağan aralığın (0–55°) dışında; model 0–55'e kırpar.", phi.ToString("0.#", OrtakDil.Kultur)));

        // The No column is left out of the blank-row test. Template rows have No prefilled, so
        // rows where only that number is present are still skipped as empty.
        var kolonlar = harita.Where(kv => kv.Key != RetainingExcelSutun.No).Select(kv => kv.Value).ToList();
        int enSon = sayfa.EnSonSatir;
        // Reads from row 11 to the sheet's last used row. Blank rows in between do not end the
        // scan.
        for (int r = IlkVeriSatiri; r <= enSon; r++)
        {
            if (kolonlar.All(c => string.IsNullOrWhiteSpace(sayfa.Hucre(r, c))))
                continue; // tamamen boş satır
            sonuc.Satirlar.Add(SatirOku(sayfa, r, harita));
        }

        // The file counts as valid even with zero wall rows; that case only adds a general
        // warning.
        sonuc.Gecerli = true;
        if (sonuc.Satirlar.Count == 0)
            sonuc.GenelUyarilar.Add(OrtakDil.K("Tabloda dolu duvar satırı yok (11. satırdan itibaren)."));
        return sonuc;
    }

    /// <summary>Sütunun etkin dildeki başlığı.</summary>
    internal static string Baslik(RetainingExcelSutun k)
    {
        // First throws if k has no entry in Sutunlar.
        RetainingExcelSutunTanimi t = Sutunlar.First(x => x.Sutun == k);
        return OrtakDil.Sec(t.Tr, t.En);
    }

    /// <summary>
    /// Parses one data row. Problems that rule the wall out go into Hatalar, and
    /// accepted-but-adjusted values go into Uyarilar. Required fields with an invalid value are
    /// left unassigned.
    /// </summary>
    private static RetainingExcelDuvarSatiri SatirOku(
        RetainingXlsxOkunanSayfa sayfa, int r, Dictionary<RetainingExcelSutun, int> harita)
    {
        var s = new RetainingExcelDuvarSatiri { ExcelSatir = r };

        // A column that is not in the map reads as an empty string, so a missing optional column
        // behaves like a blank cell.
        string Ham(RetainingExcelSutun k) =>
            harita.TryGetValue(k, out int c) ? sayfa.Hucre(r, c).Trim() : string.Empty;
        // Returns null for a blank or non-numeric cell. The problem is logged as an error when the
        // field is required, and as a "default taken" warning when it is not; a blank optional
        // cell is not logged.
        double? Sayi(RetainingExcelSutun k, bool zorunlu)
        {
            string ham = Ham(k);
            if (ham.Length == 0)
            {
                if (zorunlu) s.Hatalar.Add(OrtakDil.K("Zorunlu alan boş: {0}.", Baslik(k)));
                return null;
            }
            if (RetainingXlsx.SayiCoz(ham, out double d)) return d;
            if (zorunlu) s.Hatalar.Add(OrtakDil.K("{0} hücresi sayı değil: \"{1}\".", Baslik(k), ham));
            else s.Uyarilar.Add(OrtakDil.K("{0} hücresi sayı değil (\"{1}\") — varsayılan alındı.", Baslik(k), ham));
            return null;
        }
        // null gives the default, and a negative value gives 0 with a warning, e.g. -0.3 becomes
        // 0. Other values pass through unchanged.
        static double Negatif(RetainingExcelSutun k, double? v, double varsayilan, RetainingExcelDuvarSatiri sat)
        {
            if (v is null) return varsayilan;
            if (v < 0) { sat.Uyarilar.Add(OrtakDil.K("{0} negatif girildi ({1}) — 0 alındı.", Baslik(k), v.Value.ToString("0.###", OrtakDil.Kultur))); return 0; }
            return v.Value;
        }

        // No is read quietly: non-numeric text is ignored without a warning, and numbers are
        // rounded, e.g. 2.6 gives 3. Math.Round rounds halves to even, so 2.5 gives 2.
        if (RetainingXlsx.SayiCoz(Ham(RetainingExcelSutun.No), out double no))
            s.No = (int)Math.Round(no);

        s.Ad = Ham(RetainingExcelSutun.Ad);

        // Zero or a negative height is an error and leaves Yukseklik unassigned.
        if (Sayi(RetainingExcelSutun.Yukseklik, true) is { } h)
        {
            if (h <= 0) s.Hatalar.Add(OrtakDil.K("Duvar yüksekliği pozitif olmalı ({0}).", h.ToString("0.##", OrtakDil.Kultur)));
            else s.Yukseklik = h;
        }
        if (Sayi(RetainingExcelSutun.Kalinlik, true) is { } c)
        {
            // The 1e-9 tolerance keeps a parsed value just under 0.20 from being flagged. A real
            // shortfall, e.g. 0.15, is raised to 0.20 with a warning instead of an error.
            if (c < EnAzKalinlik - 1e-9)
            {
                s.Uyarilar.Add(OrtakDil.K("★ KESİT YETERSİZ: duvar kalınlığı {0} m < 0,20 m — 0,20 m alındı.", c.ToString("0.00", OrtakDil.Kultur)));
                s.Kalinlik = EnAzKalinlik;
            }
            else s.Kalinlik = c;
        }
        if (Sayi(RetainingExcelSutun.TemelKalinlik, true) is { } tb)
        {
            // The base follows the same pattern with its own lower bound, e.g. 0.30 becomes 0.35
            // with a warning.
            if (tb < EnAzTemelKalinligi - 1e-9)
            {
                s.Uyarilar.Add(OrtakDil.K("★ KESİT YETERSİZ: temel kalınlığı {0} m < 0,35 m — 0,35 m alındı (betonarme temel plağı alt sınırı).", tb.ToString("0.00", OrtakDil.Kultur)));
                s.TemelKalinlik = EnAzTemelKalinligi;
            }
            else s.TemelKalinlik = tb;
        }
        // All four projection limits default to 0 when blank or invalid, and negatives become 0.
        s.OnMin = Negatif(RetainingExcelSutun.OnMin, Sayi(RetainingExcelSutun.OnMin, false), 0, s);
        s.ArkaMin = Negatif(RetainingExcelSutun.ArkaMin, Sayi(RetainingExcelSutun.ArkaMin, false), 0, s);
        s.OnMax = Negatif(RetainingExcelSutun.OnMax, Sayi(RetainingExcelSutun.OnMax, false), 0, s);
        s.ArkaMax = Negatif(RetainingExcelSutun.ArkaMax, Sayi(RetainingExcelSutun.ArkaMax, false), 0, s);
        // A max of 0 counts as unlimited, so the min is compared only when max > 0, e.g. OnMin 0.8
        // with OnMax 0.6 gives OnMin 0.6 and a warning.
        if (s.OnMax > 1e-9 && s.OnMin > s.OnMax + 1e-9)
        { s.Uyarilar.Add(OrtakDil.K("Ön min ampatman ({0}) maks değerden ({1}) büyük — maks alındı.", s.OnMin.ToString("0.00", OrtakDil.Kultur), s.OnMax.ToString("0.00", OrtakDil.Kultur))); s.OnMin = s.OnMax; }
        if (s.ArkaMax > 1e-9 && s.ArkaMin > s.ArkaMax + 1e-9)
        { s.Uyarilar.Add(OrtakDil.K("Arka min ampatman ({0}) maks değerden ({1}) büyük — maks alındı.", s.ArkaMin.ToString("0.00", OrtakDil.Kultur), s.ArkaMax.ToString("0.00", OrtakDil.Kultur))); s.ArkaMin = s.ArkaMax; }

        // UstKot may stay null; blank or invalid text leaves it unset.
        s.UstKot = Sayi(RetainingExcelSutun.UstKot, false);
        // A unit weight of zero or below is an error. A value outside 1.2–2.6, e.g. 2.8, is kept
        // with a warning.
        if (Sayi(RetainingExcelSutun.GammaDolgu, true) is { } gD)
        {
            if (gD <= 0) s.Hatalar.Add(OrtakDil.K("γ dolgu pozitif olmalı."));
            else { s.GammaDolgu = gD; if (gD < 1.2 || gD > 2.6) s.Uyarilar.Add(OrtakDil.K("γ dolgu = {0} t/m³ olağan aralığın (1,2–2,6) dışında.", gD.ToString("0.00", OrtakDil.Kultur))); }
        }
        if (Sayi(RetainingExcelSutun.GammaZemin, true) is { } gZ)
        {
            if (gZ <= 0) s.Hatalar.Add(OrtakDil.K("γ zemin pozitif olmalı."));
            else { s.GammaZemin = gZ; if (gZ < 1.2 || gZ > 2.6) s.Uyarilar.Add(OrtakDil.K("γ zemin = {0} t/m³ olağan aralığın (1,2–2,6) dışında.", gZ.ToString("0.00", OrtakDil.Kultur))); }
        }
        // Df = 0 is accepted; only negative embedment is an error.
        if (Sayi(RetainingExcelSutun.Df, true) is { } df)
        {
            if (df < 0) s.Hatalar.Add(OrtakDil.K("Gömülme Df negatif olamaz."));
            else s.Df = df;
        }
        // A negative depth only adds a warning here; ArkaZeminDerinligi is assigned only for
        // values of zero or more.
        if (Sayi(RetainingExcelSutun.ArkaZemin, false) is { } zD)
        {
            if (zD < -1e-9) s.Uyarilar.Add(OrtakDil.K("Arka zemin yüksekliği negatif ({0}): duvar üstünün üstünde zemin modellenmez — 0 (duvar üstünde) alındı.", zD.ToString("0.00", OrtakDil.Kultur)));
            else s.ArkaZeminDerinligi = zD;
        }
        // Length and backfill cohesion default to 0 when blank, and negatives become 0.
        s.Boy = Negatif(RetainingExcelSutun.Boy, Sayi(RetainingExcelSutun.Boy, false), 0, s);
        s.DolguC = Negatif(RetainingExcelSutun.DolguC, Sayi(RetainingExcelSutun.DolguC, false), 0, s);
        // φ must lie in (0, 55]; 0 or 60 is an error. An accepted value below 25, e.g. 22, adds a
        // warning.
        if (Sayi(RetainingExcelSutun.DolguPhi, true) is { } phi)
        {
            if (phi <= 0 || phi > 55) s.Hatalar.Add(OrtakDil.K("Geri dolgu φ 0–55° aralığında olmalı ({0}).", phi.ToString("0.#", OrtakDil.Kultur)));
            else { s.DolguPhi = phi; if (phi < 25) s.Uyarilar.Add(OrtakDil.K("Geri dolgu φ = {0}° seçilmiş dolgu için düşük.", phi.ToString("0.#", OrtakDil.Kultur))); }
        }
        s.Sursarj = Negatif(RetainingExcelSutun.Sursarj, Sayi(RetainingExcelSutun.Sursarj, false), 0, s);

        // The cross-checks run only on rows without errors, so they combine only accepted values.
        // Hnet below 0.5 m is an error and above 12 m a warning.
        if (s.Hatalar.Count == 0)
        {
            if (s.Hnet < 0.5 - 1e-9)
                s.Hatalar.Add(OrtakDil.K("Tutulan net yükseklik Hnet = H + tb − Df − arka zemin derinliği = {0} m < 0,50 m: Df / arka zemin derinliği yükseklikle tutarsız.", s.Hnet.ToString("0.00", OrtakDil.Kultur)));
            else if (s.Hnet > 12.0 + 1e-9)
                s.Uyarilar.Add(OrtakDil.K("Hnet = {0} m > 12 m: sihirbaz konsol betonarme duvar üretmez (payandalı / ankrajlı / toprakarme / kademeli önerir); duvar maks ampatmanla eklenir.", s.Hnet.ToString("0.00", OrtakDil.Kultur)));
            // Warns when less than 0.5 m of the total height is above the embedment, e.g. with H =
            // 3 and tb = 0.4 any Df above 2.9 warns.
            if (s.Df > s.Yukseklik + s.TemelKalinlik - 0.5)
                s.Uyarilar.Add(OrtakDil.K("Df = {0} m toplam yüksekliğe çok yakın: duvarın büyük kısmı gömülü.", s.Df.ToString("0.00", OrtakDil.Kultur)));
        }
        return s;
    }
}
