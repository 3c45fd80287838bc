/*
 * Builds the report's test tables as lists of string dictionaries, one dictionary per row and
 * keyed by column header. Each method walks one collection of the project or of a single Sondaj,
 * in its stored order, and formats values with the shared OrtakDil helpers. Where a value is zero
 * or negative or does not apply, the cell gets "—" or a fixed text instead. The methods keep no
 * state, and some of them do not read p.
 */
using System.Globalization;
using VeriRaporu.Hesap;
using VeriRaporu.Model;
using static QuadeLin.Ortak.OrtakDil;

namespace VeriRaporu.Rapor;

public static partial class VeriRaporuVeri
{
    /// <summary>
    /// Numuneler from every Sondaj come first, then those from every Cukur; a numune is kept only
    /// when Onayli and its own link flag are set, and Cukur rows pass null as SPT data.
    /// </summary>
    public static IReadOnlyList<DogalTablo> DogalEtiketleri(VeriRaporuProjesi p)
        => [
            .. from s in p.Sondajlar
               from n in s.Numuneler.Where(o => o.Onayli && o.SondajaBagli)
               select Etiket(p, s.Ad, n.Kimlik(s), n, s.Sptler),
            .. from c in p.Cukurlar
               from n in c.Numuneler.Where(o => o.Onayli && o.CukurBagli)
               select Etiket(p, c.Ad, n.KimlikCukur(c), n, null),
        ];

    /// <summary>
    /// Gives one row per entry in r.Sptler; the three Kademe columns pass the indices 0, 1 and 2 to
    /// SptGosterim.Kademe.
    /// </summary>
    public static IReadOnlyList<Dictionary<string, string>> SptTutanagi(VeriRaporuProjesi p, Sondaj r) => [.. r.Sptler
        .Select(sp => new Dictionary<string, string>
        {
            ["Sondaj adı"] = r.Ad,
            ["Üst (m)"] = SptGosterim.Aralik(sp),
            ["Kademe 1"] = SptGosterim.Kademe(sp, 0),
            ["Kademe 2"] = SptGosterim.Kademe(sp, 1),
            ["Kademe 3"] = SptGosterim.Kademe(sp, 2),
            ["N (>30 ise N>30)"] = SptGosterim.NMetni(sp)
        })];

    /// <summary>
    /// PlNet is shown only when it is positive; zero or a negative value becomes "—".
    /// </summary>
    public static IReadOnlyList<Dictionary<string, string>> PresiyometreTutanagi(VeriRaporuProjesi p, Sondaj r) => [.. r.Presiyometreler
        .Select(pr => new Dictionary<string, string>
        {
            ["Sondaj adı"] = r.Ad,
            ["Üst (m)"] = Bicim(pr.DerinlikM),
            ["Em"] = Sayi(pr.EmKgCm2),
            ["Pl"] = Ondalik(pr.PlKgCm2),
            ["PlNet"] = pr.PlNetKgCm2 > 0 ? Ondalik(pr.PlNetKgCm2) : "—"
        })];

    /// <summary>
    /// The depth cell shows a range only when AltM is greater than UstM: with UstM 3 and AltM 4.5
    /// it is Bicim(3) + " – " + Bicim(4.5), while equal depths give Bicim(UstM) alone.
    /// </summary>
    public static IReadOnlyList<Dictionary<string, string>> KuyuIciTutanagi(VeriRaporuProjesi p, Sondaj r) => [.. r.KuyuIciDeneyleri
        .Select(d => new Dictionary<string, string>
        {
            ["Sondaj adı"] = r.Ad,
            ["Tanım"] = d.Tur,
            ["Üst (m)"] = Bicim(d.UstM) + (d.AltM > d.UstM ? " – " + Bicim(d.AltM) : ""),
            ["Sonuç"] = d.Sonuc
        })];

    /// <summary>
    /// Flattens the layers of every series into rows, numbering layers from 1 within each series by
    /// their index k; a KalinlikM of zero or less is written as the open last layer.
    /// </summary>
    public static IReadOnlyList<Dictionary<string, string>> JeofizikTutanagi(VeriRaporuProjesi p, Sondaj r) => [..
        from s in r.JeofizikSerileri
        from tb in s.Tabakalar.Select((t, k) => new { t, k })
        select new Dictionary<string, string>
        {
            // JeofizikHesabi.Turev is evaluated separately for each of the four derived columns of
            // a layer.
            ["Seri"] = s.Ad,
            ["Tabaka"] = (tb.k + 1).ToString(),
            ["Kalınlık (m)"] = tb.t.KalinlikM > 0.0 ? Ondalik(tb.t.KalinlikM) : "Son (alttan açık)",
            ["Vp (m/s)"] = tb.t.VpMs > 0.0 ? Sayi(tb.t.VpMs) : "—",
            ["Vs (m/s)"] = tb.t.VsMs > 0.0 ? Sayi(tb.t.VsMs) : "—",
            ["Yoğunluk (t/m³)"] = tb.t.YogunlukTm3 > 0.0 ? Bicim(tb.t.YogunlukTm3) : "—",
            ["Vp/Vs"] = Sayi(JeofizikHesabi.Turev(tb.t).VpVs, "0,00"),
            ["Poisson"] = Sayi(JeofizikHesabi.Turev(tb.t).Poisson, "0,00"),
            ["Gmax (MPa)"] = Sayi(JeofizikHesabi.Turev(tb.t).GmaxMpa, "0"),
            ["Ed (MPa)"] = Sayi(JeofizikHesabi.Turev(tb.t).EdMpa, "0")
        }];

    /// <summary>
    /// When SuYok is set, the depth is replaced by the Sec("YOK", "DRY") text.
    /// </summary>
    public static IReadOnlyList<Dictionary<string, string>> GarnerexTutanagi(VeriRaporuProjesi p, Sondaj r) => [.. r.GarnerexOlcumleri
        .Select(y => new Dictionary<string, string>
        {
            ["Sondaj adı"] = r.Ad,
            ["Tarih"] = y.Tarih,
            ["Saat"] = y.Saat,
            ["Üst (m)"] = y.SuYok ? Sec("YOK", "DRY") : Bicim(y.DerinlikM),
            ["Tanım"] = y.Aciklama
        })];

    /// <summary>
    /// Gives one row for each statistic that TabakaIstatistigi.Hesapla returns for a layer, so a
    /// layer with no statistics adds no rows.
    /// </summary>
    public static IReadOnlyList<Dictionary<string, string>> SondajIstatistigi(VeriRaporuProjesi p, Sondaj s) => [..
        from t in s.Tabakalar
        from i in TabakaIstatistigi.Hesapla(s, t, p.LabSonuclari)
        select new Dictionary<string, string>
        {
            ["Sondaj"] = s.Ad,
            ["Tabaka [m]"] = Bicim(t.UstM) + " – " + Bicim(t.AltM),
            ["Parametre"] = i.Parametre,
            ["Birim"] = i.Birim,
            ["Adet"] = i.Adet.ToString(),
            ["Min"] = i.EnAz.ToString("0.###", CultureInfo.InvariantCulture),
            ["Maks"] = i.EnCok.ToString("0.###", CultureInfo.InvariantCulture),
            ["Ort"] = i.Ortalama.ToString("0.###", CultureInfo.InvariantCulture)
        }];

    /// <summary>
    /// Gives one row per lab result, in the order of p.LabSonuclari.
    /// </summary>
    public static IReadOnlyList<Dictionary<string, string>> LabKodlari(VeriRaporuProjesi p) => [.. p.LabSonuclari
        .Select(o =>
        {
            p.NumuneBul(o.NumuneKimligi);
            // A non-empty UscsFoy takes precedence; otherwise the symbol is computed by
            // UscsSiniflama.Sinifla.
            var uscsFoy = o.UscsFoy.Length > 0 ? o.UscsFoy : UscsSiniflama.Sinifla(o).Sembol;
            return new Dictionary<string, string>
            {
                ["Numune"] = o.NumuneKimligi,
                ["Numune derinliği (m)"] = p.NumuneDerinligi(o.NumuneKimligi) is { } d ? Bicim(d.Item1) + " – " + Bicim(d.Item2) : "—",
                ["Su muhtevası %"] = Sayi(o.SuMuhtevasiYuzde, "%0"),
                ["Doğal bhÄ (t/m³)"] = Sayi(o.DogalBhaTm3, "0,00"),
                ["LL %"] = o.NonPlastik ? "—" : Sayi(o.LL, "0"),
                ["PL %"] = o.NonPlastik ? "—" : Sayi(o.PL, "0"),
                ["PI %"] = o.NonPlastik ? "—" : Sayi(o.PI, "0"),
                ["No.4 kalan %"] = Sayi(o.No4KalanYuzde, "%0"),
                ["No.200 geçen %"] = Sayi(o.No200GecenYuzde, "%0"),
                ["Litoloji"] = uscsFoy,
                ["c [kPa]"] = Sayi(o.KesmeKutusuCKpa ?? o.UcEksenliCKpa, "0"),
                ["φ [°]"] = Sayi(o.KesmeKutusuPhiDerece ?? o.UcEksenliPhiDerece, "0"),
                ["Cu [kPa]"] = Sayi(o.UcEksenliCuKpa, "0"),
                ["qu [kPa]"] = Sayi(o.SerbestBasincQuKpa, "0"),
                ["Cc"] = Sayi(o.KonsolidasyonCc, "0,00"),
                ["Is50 [MPa]"] = Sayi(o.NoktaYukuIs50Mpa, "0,00"),
                ["UCS [MPa]"] = Sayi(o.KayaUcsMpa, "0")
            };
        })];
}
