/*
 * Builds the report package for one retaining wall. Hazirla fills the thread-static fields with a
 * source ledger, the options, the wall type, an extra-block list and a check list. It then hands
 * off to HazirlaGovde and clears those fields in a finally block. HazirlaGovde may substitute an
 * adjusted clone of the wall and runs the analyses. It then calls the section methods in a fixed
 * order; they write into the token dictionary t and the tables dictionary, while Atif, AtifGizli
 * and Tahkik read the thread-static state. Template tokens that no section wrote are filled with a
 * dash and a warning before the package is assembled.
 */
using QuadeLin.Ortak;
using BrireVio.Models;

namespace BrireVio.RetainingStructures;

/// <summary>Dayanma yapıları modülü için rapor veri zarfı.</summary>
public static partial class RetainingRaporVeri
{
    /// <summary>
    /// Her rapor üretimi kendi kaynak defterini, seçeneklerini, ek bloklarını ve tahkik
    /// listesini iş parçacığına özel (ThreadStatic) alanlarda tutar.
    /// </summary>
    [ThreadStatic] private static RetainingKaynakDefteri? _defter;
    /// <summary>
    /// Atif and AtifGizli read these two fields to decide whether a table group is included in the
    /// report.
    /// </summary>
    [ThreadStatic] private static RetainingRaporSecenek? _secenek;
    [ThreadStatic] private static RetainingWallType _secenekTip;
    /// <summary>
    /// This field is assigned only around the Kayma call in HazirlaGovde and is set back to null
    /// right after it.
    /// </summary>
    [ThreadStatic] private static RetainingWallAlternative? _duvarKayma;
    [ThreadStatic] private static List<RetainingRaporEkBlok>? _ekBloklar;
    /// <summary>
    /// Each check is stored with its order number, so TahkikListesi can sort the checks no matter
    /// in which order the sections recorded them.
    /// </summary>
    [ThreadStatic] private static List<(int Sira, RetainingTahkikMaddesi Madde)>? _tahkikler;

    internal static string S(double v, int basamak = 2)
    {
        // NaN and infinite values print as a dash. Finite values use the N format with basamak
        // decimals and the Tr format provider.
        if (double.IsNaN(v) || double.IsInfinity(v)) return "—";
        return v.ToString("N" + basamak, Tr);
    }
    private static string S0(double v) => S(v, 0);
    private static string S3(double v) => S(v, 3);
    private static string EH(bool v) => v ? "Evet" : "Hayır";
    private static string VY(bool v) => v ? "Var" : "Yok";
    private static string Uygun(bool v) => v ? "UYGUN" : "UYGUN DEĞİL";
    private static string Bos(string? s, string yedek = "—") => string.IsNullOrWhiteSpace(s) ? yedek : s.Trim();
    /// <summary>
    /// Any value of 900 or more prints as a dash. For example, 950 gives "—" and 1.5 gives S(1.5,
    /// 2).
    /// </summary>
    private static string Oran(double v) => v >= 900 ? "—" : S(v, 2);

    internal static string YonetmelikMetni(string? kimlik)
    {
        // The identifier is normalized in the "dayanma" context. Only the TBDY2018 result gets the
        // combined multi-standard text; every other result uses the shared report value.
        var yon = OrtakYonetmelik.Duzelt("dayanma", kimlik);
        if (yon != "TBDY2018")
            return OrtakYonetmelik.RaporDegeri(yon, false);
        return OrtakYonetmelik.KisaAd("TBDY2018", false) + " (Bölüm 16) — TS 7994 — "
            + OrtakYonetmelik.KisaAd("TS500", false) + " — " + OrtakYonetmelik.KisaAd("EN1997_1", false);
    }

    /// <summary>Tam rapor: alanlar, tablolar, görseller, kaynaklar, ek bloklar ve tahkik listesi.</summary>
    public static RetainingRaporPaketi Hazirla(ProjectData project, RetainingWallAlternative wall, RetainingModuleSettings settings, RetainingRaporSecenek? secenek = null)
    {
        // Null options become defaults, so HazirlaGovde and the inclusion checks always receive an
        // object.
        secenek ??= new RetainingRaporSecenek();
        var uyarilar = new List<string>();
        var t = new Dictionary<string, string>(StringComparer.Ordinal);
        var tablolar = new Dictionary<string, IReadOnlyList<IReadOnlyDictionary<string, string>>>(StringComparer.Ordinal);
        var defter = new RetainingKaynakDefteri();
        // These fields must be set before HazirlaGovde runs, because the section methods record
        // citations and checks through them during that call.
        _defter = defter;
        _ekBloklar = new List<RetainingRaporEkBlok>();
        _tahkikler = new List<(int, RetainingTahkikMaddesi)>();
        _secenek = secenek;
        _secenekTip = wall.WallType;
        try { return HazirlaGovde(project, wall, settings, secenek, uyarilar, t, tablolar, defter); }
        finally { _defter = null; _ekBloklar = null; _tahkikler = null; _secenek = null; }
    }

    // --- yapısal tahkik kaydı ---
    private static void Tahkik(int sira, string adTr, string adEn, bool? saglandi, string? ayrinti)
        => _tahkikler?.Add((sira, new RetainingTahkikMaddesi(OrtakDil.Sec(adTr, adEn), saglandi, ayrinti, false)));

    /// <summary>Yöneten durum öneki; boş girdide boş döner.</summary>
    private static string YonetenDurum(string? durum)
        => string.IsNullOrWhiteSpace(durum) ? ""
            : OrtakDil.Sec("yöneten durum ", "governing case ") + OrtakDil.Metin(durum!.Trim()) + ": ";

    private static string Kiyas(bool ok, string buyukEsit = "≥", string kucuk = "<") => ok ? buyukEsit : kucuk;

    /// <summary>Kaydedilen tahkik maddeleri, sıra numarasına göre.</summary>
    private static IReadOnlyList<RetainingTahkikMaddesi> TahkikListesi()
        => (_tahkikler ?? new List<(int, RetainingTahkikMaddesi)>())
            .OrderBy(x => x.Sira).Select(x => x.Madde).ToList();

    /// <summary>
    /// Kaynak atfı: tablo grubu rapor seçeneğinde hariçse boş döner; defter etkinse atıf
    /// deftere eklenir.
    /// </summary>
    private static string Atif(string yer, string metin, string? grup = null)
    {
        // When a group is given and the options exclude it, the method returns an empty string and
        // nothing goes into the ledger. Without a group, the citation is always processed.
        if (grup != null && !RetainingRaporBolumKatalogu.TabloDahil(_secenek, _secenekTip, grup)) return "";
        // With no ledger the citation text is returned inline. Otherwise the result of the
        // ledger's Ekle is returned.
        return _defter == null ? metin : _defter.Ekle(yer, metin);
    }

    /// <summary>Hücrede görünmeyen kaynak atfı; defter yoksa metin ek olarak döner.</summary>
    private static string AtifGizli(string yer, string metin, string? grup = null)
    {
        if (grup != null && !RetainingRaporBolumKatalogu.TabloDahil(_secenek, _secenekTip, grup)) return "";
        // With no ledger, a non-blank text comes back as a " — " suffix and a blank text gives an
        // empty string. With a ledger the entry is recorded and the cell stays empty.
        if (_defter == null) return string.IsNullOrWhiteSpace(metin) ? "" : " — " + metin;
        _defter.Ekle(yer, metin);
        return "";
    }

    private static RetainingRaporPaketi HazirlaGovde(ProjectData project, RetainingWallAlternative wall, RetainingModuleSettings settings, RetainingRaporSecenek secenek,
        List<string> uyarilar, Dictionary<string, string> t, Dictionary<string, IReadOnlyList<IReadOnlyDictionary<string, string>>> tablolar,
        RetainingKaynakDefteri defter)
    {
        // The base is locked when the template is KuyuTemel and Embedment differs from
        // KuyuTemelYuksekligi by more than 1e-9.
        bool stripKapali = wall.KuyuDepremKapali(settings), tabanKilitli = wall.Template == RetainingTemplate.KuyuTemel
            && Math.Abs(wall.Embedment - wall.KuyuTemelYuksekligi) > 1e-9;
        // A clone is made only when an override actually changes something. If seismic is turned
        // off but Sds is already about zero and the base is not locked, the original wall is used
        // as is.
        if ((stripKapali && wall.Sds > 1e-9) || tabanKilitli)
        {
            // The overrides go to the object returned by DeepClone, and that object is used for
            // the rest of the report.
            wall = wall.DeepClone();
            if (stripKapali) wall.Sds = 0;
            if (tabanKilitli) wall.Embedment = wall.KuyuTemelYuksekligi;
        }
        // Ground and soil data are prepared on the wall before any analysis call reads it.
        RetainingGeometry.EnsureGround(wall);
        RetainingGeometry.ProjectSoils(wall);
        var tip = wall.WallType;
        var results = RetainingAnalysisService.AnalyzeAll(wall, settings, derzTaramasi: true);
        var gov = RetainingAnalysisService.Governing(wall, settings);
        var seis = RetainingAnalysisService.Seismic(wall.Sds, wall.R);
        // The base width and foundation base depth are computed once here and passed to Geometri
        // and Yukler.
        double baseW = RetainingGeometry.BaseWidthFromPolygon(wall), tabanD = RetainingGeometry.TemelTabanDerinligi(wall);

        Kunye(t, project, wall, tip);
        // Geometri özeti ilk deprem dışı durumu kullanır; yoksa yöneten durum.
        var geomVaka = results.FirstOrDefault(r => !r.CaseName.Contains("DEPREM", StringComparison.Ordinal)) ?? gov;
        Geometri(t, wall, settings, geomVaka, baseW, tabanD);
        TipeOzelGeometri(t, tablolar, wall, settings, tip);
        ZeminProfili(t, tablolar, wall);
        Dolgu(t, wall);
        Su(t, wall, settings, gov);
        Sursarj(t, tablolar, wall, settings);
        Deprem(t, wall, settings, seis);
        Katsayilar(t, tablolar, wall, settings, results);
        TabakaKatsayilari(tablolar, wall, settings, seis);
        BasincProfili(tablolar, wall, settings);
        Yukler(t, tablolar, wall, results, gov, baseW);
        Devrilme(t, tablolar, settings, results);
        // Kayma hesabı süresince duvar iş parçacığına özel alanda tutulur.
        _duvarKayma = wall;
        try { Kayma(t, tablolar, settings, results); }
        finally { _duvarKayma = null; }
        Tasima(t, tablolar, settings, results);
        AltTabaka(t, tablolar, wall, settings, gov, secenek, uyarilar);
        Oturma(t, tablolar, wall, settings, secenek, uyarilar);
        ToptanGocme(t, tablolar, wall, settings, secenek, uyarilar);
        Newmark(t, wall, settings, secenek, uyarilar);
        if (tip == RetainingWallType.Stone) Derz(t, tablolar, wall, results, settings);
        AnkrajBolum(t, tablolar, wall, results);
        KuyuTemelBolum(t, tablolar, wall, settings, results);
        if (tip == RetainingWallType.Gabion) GabionSira(t, tablolar, wall, results);
        if (tip == RetainingWallType.ReinforcedSoil) ToprakarmeBolum(t, tablolar, wall, settings, secenek, uyarilar);
        // Reinforced concrete gets BetonarmeBolum and stone or gabion walls get MalzemeBolum.
        // Other types get neither.
        if (tip == RetainingWallType.ReinforcedConcrete) BetonarmeBolum(t, tablolar, wall, settings, secenek, uyarilar);
        else if (tip is RetainingWallType.Stone or RetainingWallType.Gabion) MalzemeBolum(t, wall, settings, tip);
        Metraj(t, wall, settings, tip);
        EkMetraj(t, wall, settings, results);
        TurCAlanlari(t, tablolar, wall, settings);
        Denetim(t, tablolar, wall, settings);
        Kabuller(t, settings);
        // The cross-check runs after the geometry, analysis and type-specific sections and adds to
        // the same warning list. Sonuc and OzetBolumu run after it.
        CaprazDenetim(t, tablolar, uyarilar);
        Sonuc(t, wall, settings, results, tip);
        OzetBolumu(t, tablolar, settings, results);

        // Visual fields are collected from every template section of this type, duplicates are
        // removed, and the result is filtered by the options.
        var gorseller = RetainingRaporSablon.Bolumler(tip).SelectMany(b => b.GorselAlanlari).Distinct()
            .Where(g => RetainingRaporBolumKatalogu.GorselDahil(secenek, tip, g)).ToList();
        foreach (var tok in RetainingRaporSablon.TekilTokenlar(tip))
            if (!t.ContainsKey(tok)) { t[tok] = "—"; uyarilar.Add("Değer üretilmedi: " + tok); }
        // HaricBolumler is null when every section is open; otherwise it is a copy of the excluded
        // list. The ledger list, the extra blocks and the sorted checks are taken before Hazirla
        // clears the thread-static fields.
        return new RetainingRaporPaketi(tip, RetainingRaporSablon.SablonAdi(tip), t, tablolar, gorseller, uyarilar,
            defter.Liste(), _ekBloklar?.ToList(), TahkikListesi(),
            HaricBolumler: secenek.HepsiAcik ? null : secenek.Haric.ToList());
    }
}
