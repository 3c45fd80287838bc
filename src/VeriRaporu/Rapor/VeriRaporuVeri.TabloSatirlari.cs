/*
 * Turns drilling, test-pit, geophysics and finding records into report table rows, each row a
 * dictionary keyed by column name with every value already formatted as text. Most collections are
 * sorted by top depth before projection, so rows appear in depth order. The geophysical layers and
 * Garnerex measurements keep their input order. Numbers use FormatM, FormatDerinlik, Tam or an
 * invariant "0" format, and absent optional values become an empty string or a dash. The methods
 * keep no shared state; each reads only its argument and static helpers.
 */
using System.Globalization;
using QuadeLin.Ortak;
using VeriRaporu.Hesap;
using VeriRaporu.Model;

namespace VeriRaporu.Rapor;

public static partial class VeriRaporuVeri
{
    /// <summary>
    /// One row per finding: kural and madde are passed through OrtakDil.Metin, and durum through
    /// Durum.
    /// </summary>
    private static Dictionary<string, string> Carpanlar(BekciBulgusu b) => new()
    {
        ["kod"] = b.Kod, ["kural"] = OrtakDil.Metin(b.Kural), ["madde"] = OrtakDil.Metin(b.Madde),
        ["durum"] = Durum(b.Durum), ["aciklama"] = b.Aciklama
    };

    /// <summary>
    /// Rows are ordered by UstM. The rec column is 100 minus KayipYuzde, rounded to an integer:
    /// 12.6 gives 87.4, which becomes "87". A null KayipYuzde leaves the cell empty.
    /// </summary>
    private static IEnumerable<Dictionary<string, string>> KarotSatirlari(Sondaj son) =>
        son.Karotlar.OrderBy(k => k.UstM).Select(k => new Dictionary<string, string>
        {
            ["no"] = k.No, ["baslangic_m"] = FormatM(k.UstM), ["bitis_m"] = FormatM(k.AltM),
            ["tonaj_m"] = FormatM(k.TonajBoyuM), ["metraj_m"] = FormatM(k.MetrajM),
            ["rec_yuzde"] = k.KayipYuzde is { } rec ? ((int)Math.Round(100 - rec)).ToString() : ""
        });
    /// <summary>
    /// Rows are ordered by DerinlikM. Penetration is printed with no decimals in invariant culture,
    /// so 15.6 becomes "16".
    /// </summary>
    private static IEnumerable<Dictionary<string, string>> SptSatirlari(Sondaj son) =>
        son.Sptler.OrderBy(s => s.DerinlikM).Select(s => new Dictionary<string, string>
        {
            ["no"] = s.No, ["derinlik_m"] = FormatM(s.DerinlikM), ["geri_tepme"] = s.GeriTepme.ToString(),
            ["toplam"] = s.Toplam, ["penetrasyon_cm"] = s.PenetrasyonCm.ToString("0", CultureInfo.InvariantCulture)
        });
    /// <summary>
    /// Rows are ordered by depth. Em and Pf are rounded to whole numbers with the invariant "0"
    /// format.
    /// </summary>
    private static IEnumerable<Dictionary<string, string>> PresiyometreSatirlari(Sondaj son) =>
        son.Presiyometreler.OrderBy(p => p.DerinlikM).Select(p => new Dictionary<string, string>
        {
            ["no"] = p.No, ["derinlik_m"] = FormatM(p.DerinlikM), ["em_kpa"] = p.Em.ToString("0", CultureInfo.InvariantCulture),
            ["pf_kpa"] = p.Pf.ToString("0", CultureInfo.InvariantCulture)
        });
    /// <summary>
    /// Rows are ordered by UstM. Tur, Belirti, Aciklama and Veriler are copied unchanged.
    /// </summary>
    private static IEnumerable<Dictionary<string, string>> DigerDeneySatirlari(Sondaj son) =>
        son.DigerDeneyler.OrderBy(d => d.UstM).Select(d => new Dictionary<string, string>
        {
            ["no"] = d.No, ["tur"] = d.Tur, ["ust_m"] = FormatM(d.UstM), ["alt_m"] = FormatM(d.AltM),
            ["belirti"] = d.Belirti, ["aciklama"] = d.Aciklama, ["veriler"] = d.Veriler
        });

    /// <summary>
    /// The length shows a dash unless SerimBoyuM is positive. Vs30 is computed separately for the
    /// value and the class, and both show a dash when it returns null.
    /// </summary>
    private static Dictionary<string, string> JeoSerimBaslik(JeofizikSerimi s) => new()
    {
        ["ad"] = s.Ad, ["yontem"] = s.Yontem, ["cihaz"] = s.Cihaz,
        ["boy_m"] = s.SerimBoyuM > 0 ? FormatM(s.SerimBoyuM) : "—", ["tarih"] = s.Tarih,
        ["vs30"] = JeofizikHesabi.Vs30(s) is { } vsm ? FormatM(vsm) : "—",
        ["vs_sinifi"] = JeofizikHesabi.Vs30(s) is { } vs ? DepremSpektrumu.Vs30Sinifi(vs) : "—"
    };

    /// <summary>
    /// Layers keep input order and are numbered from 1 by position. Every row gets the same
    /// line-wide Vs30, and only when Vs30Pozitif is true (null counts as false) and Vs30 returns a
    /// value. Otherwise the cell is empty.
    /// </summary>
    private static IEnumerable<Dictionary<string, string>> JeoSerimTabakalar(JeofizikSerimi s) =>
        s.Tabakalar.Select((t, i) => new Dictionary<string, string>
        {
            ["no"] = (i + 1).ToString(), ["ust_m"] = FormatM(t.UstM), ["alt_m"] = FormatM(t.AltM),
            ["vp_mps"] = t.Vp.ToString("0", CultureInfo.InvariantCulture),
            ["vs_mps"] = t.Vs.ToString("0", CultureInfo.InvariantCulture),
            ["vs30_mps"] = (JeofizikHesabi.Vs30Pozitif ?? false) && JeofizikHesabi.Vs30(s) is { } v30 ? Tam(v30) : "",
            ["vp_vs"] = t.VpVsOrani is { } oran ? FormatM(oran) : ""
        });

    /// <summary>
    /// Input order is kept with no sort. Each nullable measurement becomes an empty cell when
    /// missing.
    /// </summary>
    private static IEnumerable<Dictionary<string, string>> GarnerexOlcumleri(Sondaj son) =>
        son.GarnerexOlcumleri.Select(y => new Dictionary<string, string>
        {
            ["metod"] = y.Metod, ["no"] = y.No, ["ust_m"] = FormatM(y.UstM), ["alt_m"] = FormatM(y.AltM),
            ["basinc_kPa"] = y.RolikBasinciKPa is { } bas ? Tam(bas) : "", ["tas_cm"] = y.AgizTasKaliniKm is { } tas ? Tam(tas) : "",
            ["garnerex"] = y.ZeminYasi ?? "", ["sicaklik_c"] = y.SicaklikC is { } sic ? FormatM(sic) : ""
        });

    /// <summary>
    /// Samples with Alinamadi set stay in the table, marked by text in the alinmadi column rather
    /// than dropped.
    /// </summary>
    private static IEnumerable<Dictionary<string, string>> NumuneSatirlari(Sondaj son) =>
        son.Numuneler.OrderBy(n => n.UstM).Select(n => new Dictionary<string, string>
        {
            ["no"] = n.No, ["tur"] = n.Tur, ["ust_m"] = FormatM(n.UstM), ["alt_m"] = FormatM(n.AltM),
            ["alinmadi"] = n.Alinamadi ? "Fırlatılan numune" : ""
        });

    /// <summary>
    /// Same ordering and columns as NumuneSatirlari, but without the alinmadi marker.
    /// </summary>
    private static IEnumerable<Dictionary<string, string>> KuyuNumuneleri(ArastirmaCukuru c) =>
        c.Numuneler.OrderBy(n => n.UstM).Select(n => new Dictionary<string, string>
        {
            ["no"] = n.No, ["tur"] = n.Tur, ["ust_m"] = FormatM(n.UstM), ["alt_m"] = FormatM(n.AltM)
        });

    private static string Tesis(Sondaj s) => s.Ad;
    private static string Tesis(ArastirmaCukuru c) => c.Ad;
    /// <summary>
    /// Keys are the results of Al.Kodlu calls. A null GarnerexM shows the Al.Kodlu("Be") text in
    /// place of a depth.
    /// </summary>
    private static Dictionary<string, string> KuyuBaslik(ArastirmaCukuru c) => new()
    {
        [Al.Kodlu("qr")] = c.Ad, [Al.Kodlu("qS")] = FormatDerinlik(c.AgizKotuM), [Al.Kodlu("qs")] = FormatDerinlik(c.DerinlikM),
        [Al.Kodlu("qT")] = c.Tarih, [Al.Kodlu("qU")] = c.GarnerexM is null ? Al.Kodlu("Be") : FormatDerinlik(c.GarnerexM.Value),
        [Al.Kodlu("qV")] = c.KaziciTipi
    };

    private static double TabakaUstM(LogTabakasi t) => t.UstM;

    /// <summary>
    /// Missing text fields become empty. Ifade falls back to the text that LogCetvel.IfadeVeRenk
    /// derives from the layer.
    /// </summary>
    private static IEnumerable<Dictionary<string, string>> KuyuLoglariSatirlari(ArastirmaCukuru c) =>
        c.Tabakalar.OrderBy(t => t.UstM).Select(t => new Dictionary<string, string>
        {
            ["ust_m"] = FormatM(t.UstM), ["alt_m"] = FormatM(t.AltM),
            ["renk"] = t.Renk ?? "", ["dayanim"] = t.Dayanim ?? "", ["ayrisma"] = t.Ayrisma ?? "",
            ["sinif"] = t.KayacSinifi ?? "", ["ifade"] = t.Ifade ?? LogCetvel.IfadeVeRenk(t).Ifade
        });

    /// <summary>
    /// Counts only samples whose Alinamadi is false.
    /// </summary>
    private static int SondajNumuneSayisi(Sondaj s) => s.Numuneler.Count(n => !n.Alinamadi);
    private static bool NumuneAlindi(Numune n) => !n.Alinamadi;
    private static bool KuyuNumunesiAlindi(Numune n) => !n.Alinamadi;
    /// <summary>
    /// Uses DerinlikM when positive and otherwise TabakaDerinligiM, so a depth of 0 reports the
    /// layer depth.
    /// </summary>
    private static double SondajDerinlik(Sondaj s) => s.DerinlikM > 0 ? s.DerinlikM : s.TabakaDerinligiM;
    private static int SondajSptSayisi(Sondaj s) => s.Sptler.Count;

    /// <summary>
    /// Pairs a column code with a function that reads that column's text from a LabSonucu, plus a
    /// width and a flag.
    /// </summary>
    private sealed record LabSutunu(string Kod, Func<LabSonucu, string> Deger, double Genislik, bool Satir);
}
