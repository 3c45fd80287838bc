/*
 * Turns a ProjeModeli into the named text values, per-row text columns and free-text notes that a
 * report template is filled from. Kur is the one public builder. It first writes identity,
 * foundation, soil, seismic, method-parameter, DSM-energy, injection-material and cost fields,
 * plus dash placeholders for every later calculated section. If the project has columns and a soil
 * profile, it then runs the group, liquefaction, column-check, composite, capacity, final-soil,
 * stone-column and Vs-target calculations and overwrites the placeholders whose results exist. The
 * private helpers blank fixed groups of keys or build the longer summary sentences, and numbers
 * are formatted with the single culture KulturInvariant.
 */
using System.Globalization;
using QuadeLin.Ortak;
using ZeminIyilestirme.Ayarlar;
using ZeminIyilestirme.Domain;
using ZeminIyilestirme.Domain.Yontemler;
using ZeminIyilestirme.Iyilestirme;

namespace ZeminIyilestirme.Rapor;

/// <summary>
/// Rapora giden denetim ve özet alanları. Her bölümün anahtarlarına önce varsayılan
/// değer yazılır; hesaplanan değerler sonra bunların üzerine yazılır.
/// </summary>
public sealed class RaporAlanlari : IRaporAlanlari
{
    /// <summary>
    /// Divisor that turns kN into tonnes-force and kPa into t/m²: 98.07 kPa / 9.807 gives 10 t/m²,
    /// and 1000 kN gives about 102 t.
    /// </summary>
    private const double KnTon = 9.807;

    /// <summary>
    /// Single-value fields keyed by RaporAnahtarlari constants. Each indexer write replaces the
    /// earlier value for the same key, which is how a later result takes the place of a
    /// placeholder.
    /// </summary>
    public Dictionary<string, string> Skaler { get; } = [];
    /// <summary>
    /// Table columns keyed by RaporAnahtarlari, with one formatted cell per row. A table with no
    /// result is stored as a one-element list holding the dash placeholder, not as an empty list.
    /// </summary>
    public Dictionary<string, List<string>> Satirlar { get; } = [];
    /// <summary>
    /// Notes are appended in order: the model's migration notes first, then either the waiting note
    /// or the final-soil note, then one line per verdict warning.
    /// </summary>
    public List<string> Notlar { get; } = [];

    /// <summary>
    /// Section keys the report is to switch off without user action; Kur adds the two fill sections
    /// when the foundation has no fill. Ordinal comparison means keys must match character for
    /// character.
    /// </summary>
    public HashSet<string> OtomatikKapaliBolumler { get; } = new(
        StringComparer.Ordinal);

    /// <summary>
    /// Culture read from RaporSablonu.Kultur and used for every number this class formats, so
    /// decimal separators follow the template setting rather than the machine running the code.
    /// </summary>
    private static readonly CultureInfo KulturInvariant = CultureInfo.GetCultureInfo(RaporSablonu.Kultur);

    /// <summary>
    /// Uses a .NET custom numeric pattern; the default "0.##" keeps at most two decimals and drops
    /// trailing zeros, so 3.14159 becomes 3.14 and 2.0 becomes 2.
    /// </summary>
    private static string Bicim(double deger, string bicim = "0.##") =>
        deger.ToString(bicim, KulturInvariant);

    /// <summary>
    /// kPa to t/m² for stresses and strengths: 150 kPa / 9.807 ≈ 15.3, formatted with BicimGenel.
    /// </summary>
    private static string TonM2(double kpa) => Bicim(kpa / KnTon, RaporSablonu.BicimGenel);

    /// <summary>
    /// kPa to MPa for moduli and compressive strengths: 25000 kPa becomes 25.
    /// </summary>
    private static string Mpa(double kpa) => Bicim(kpa / 1000.0, RaporSablonu.BicimGenel);

    /// <summary>
    /// Chooses the time unit by size. Infinity gives the fixed endless text. Under one month (1/12
    /// year ≈ 0.083), days are shown, so 0.05 year → 18.25 days. Under 1.5 years, months are shown,
    /// so 0.5 → 6. Anything else is shown in years. NaN fails both comparisons and is formatted in
    /// the year branch.
    /// </summary>
    private static string SureMetni(double yil)
    {
        if (double.IsInfinity(yil))
        {
            return RaporSablonu.SureSonsuz;
        }
        if (yil < 1.0 / 12.0)
        {
            return Bicim(yil * 365.0, RaporSablonu.BicimTam) + RaporSablonu.SureGun;
        }
        if (yil < 1.5)
        {
            return Bicim(yil * 12.0, RaporSablonu.BicimKisa) + RaporSablonu.SureAy;
        }
        return Bicim(yil, RaporSablonu.BicimKisa) + RaporSablonu.SureYil;
    }

    /// <summary>
    /// Fills every key from the model in one pass, and the order matters. Placeholders for
    /// calculated sections are written before the early return at the columns-or-soil check, so the
    /// template finds each key even when no calculation ran. Later blocks overwrite only the keys
    /// whose calculation succeeded.
    /// </summary>
    public static RaporAlanlari Kur(ProjeModeli p)
    {
        var alan = new RaporAlanlari();
        // Identity card fields are stored as given, without formatting.
        var k = p.Kunye;
        alan.Skaler[RaporAnahtarlari.Il] = k.Il;
        alan.Skaler[RaporAnahtarlari.Ilce] = k.Ilce;
        alan.Skaler[RaporAnahtarlari.Mahalle] = k.Mahalle;
        alan.Skaler[RaporAnahtarlari.Pafta] = k.Pafta;
        alan.Skaler[RaporAnahtarlari.Ada] = k.Ada;
        alan.Skaler[RaporAnahtarlari.Parsel] = k.Parsel;
        alan.Skaler[RaporAnahtarlari.Enlem] = k.Enlem;
        alan.Skaler[RaporAnahtarlari.Boylam] = k.Boylam;
        alan.Skaler[RaporAnahtarlari.AraziEgimi] = k.AraziEgimi;
        // Falls back to the model's own name and engineer when the card fields are blank or
        // whitespace.
        alan.Skaler[RaporAnahtarlari.ProjeAdi] = string.IsNullOrWhiteSpace(k.ProjeAdi)
            ? p.Ad : k.ProjeAdi;
        alan.Skaler[RaporAnahtarlari.MalSahibi] = k.MalSahibi;
        alan.Skaler[RaporAnahtarlari.GeoMuhendis] = string.IsNullOrWhiteSpace(k.GeoMuhendis)
            ? p.Muhendis : k.GeoMuhendis;
        alan.Skaler[RaporAnahtarlari.YazilimAdi] = p.Ayarlar.FirmaAdi;
        // A blank report date is replaced by the current local date in the template's date format;
        // a filled one is kept as written.
        alan.Skaler[RaporAnahtarlari.RaporTarihi] = !string.IsNullOrWhiteSpace(k.RaporTarihi)
            ? k.RaporTarihi
            : DateTime.Now.ToString(RaporSablonu.TarihBicim, KulturInvariant);
        alan.Skaler[RaporAnahtarlari.Imar] = k.Imar;
        // Builds a short identifier from the project name, province/district and block/parcel.
        // Trim('/') strips slash characters at both ends of the province-district text. The Where
        // filter drops null, empty or whitespace parts before joining, so a missing piece leaves
        // no empty slot.
        alan.Skaler[RaporAnahtarlari.RaporKimlik] = string.Join(
            OrtakDil.Aralik, new[]
            {
                !string.IsNullOrWhiteSpace(k.ProjeAdi) ? k.ProjeAdi : p.Ad,
                (k.Il + OrtakDil.AyraçA + k.Ilce).Trim('/'),
                string.IsNullOrWhiteSpace(k.Ada) ? OrtakDil.Bos : k.Ada + RaporSablonu.AdaEki + k.Parsel + RaporSablonu.ParselEki
            }.Where(s => !string.IsNullOrWhiteSpace(s)));
        // The same area value is written here and again below under the foundation-area key.
        alan.Skaler[RaporAnahtarlari.AlanM2] = Bicim(p.Alan.AlanM2, RaporSablonu.BicimGenel);
        alan.Skaler[RaporAnahtarlari.TemelTipi] = k.TemelTipi;
        alan.Skaler[RaporAnahtarlari.KatAdedi] = k.KatAdedi.ToString(KulturInvariant);
        var temel = p.Temel;
        // Width and length come from the axis-aligned bounding box of the area corners, not from
        // the polygon sides: corners spanning x 0–20 and y 0–12 give width 12 and length 20.
        // Without an area these two keys are not written at all.
        if (p.Alan.Var)
        {
            var xMin = p.Alan.Koseler.Min(n => n.X);
            var xMax = p.Alan.Koseler.Max(n => n.X);
            var yMin = p.Alan.Koseler.Min(n => n.Y);
            var yMax = p.Alan.Koseler.Max(n => n.Y);
            var kisa = Math.Min(xMax - xMin, yMax - yMin);
            var uzun = Math.Max(xMax - xMin, yMax - yMin);
            alan.Skaler[RaporAnahtarlari.TemelGenisligiM] = Bicim(kisa, RaporSablonu.BicimGenel);
            alan.Skaler[RaporAnahtarlari.TemelUzunlukM] = Bicim(uzun, RaporSablonu.BicimGenel);
        }
        alan.Skaler[RaporAnahtarlari.TemelAlaniM2] = Bicim(p.Alan.AlanM2, RaporSablonu.BicimGenel);
        // Total structure load in tonnes is the uniform load times the area: 50 kPa × 200 m² =
        // 10000 kN, and 10000 / 9.807 ≈ 1020 t.
        alan.Skaler[RaporAnahtarlari.YapiYukuTon] =
            Bicim(p.YapiYukuKpa * p.Alan.AlanM2 / KnTon, RaporSablonu.BicimTam);
        alan.Skaler[RaporAnahtarlari.EtkinGomulmeDerinligiM] = Bicim(temel.EtkinGomulmeDerinligiM, RaporSablonu.BicimGenel);
        alan.Skaler[RaporAnahtarlari.TemelAltKotuM] = Bicim(temel.TemelAltKotuM, RaporSablonu.BicimGenel);
        // Fill summary: thickness in cm (0.5 m → 50), then a placement text that depends on
        // whether the fill lies between the jets or on the surface, then optional geotextile and
        // geogrid suffixes. The geogrid layer count is shown as at least 1 even when stored as 0.
        // A foundation without fill gets a single fixed text.
        alan.Skaler[RaporAnahtarlari.DolguOzet] = temel.DolguVar
            ? OrtakDil.K(RaporSablonu.DolguOzetBicim,
                Bicim(temel.DolguKalinligiM * 100.0, RaporSablonu.BicimTam), OrtakDil.Metin(temel.DolguYerlesim
                    == DolguYerlesimi.JetlerArasinda
                    ? RaporSablonu.DolguJetlerArasinda
                    : RaporSablonu.DolguYuzeyde))
              + (temel.GeotekstilVar
                  ? OrtakDil.K(RaporSablonu.DolguGeotekstilEki,
                      Bicim(temel.GeotekstilCekmeKnM, RaporSablonu.BicimTam))
                  : OrtakDil.Bos)
              + (temel.GeogridVar
                  ? OrtakDil.K(RaporSablonu.DolguGeogridEki,
                      Math.Max(1, temel.GeogridKatAdedi).ToString(KulturInvariant), Bicim(temel.GeogridCekmeKnM, RaporSablonu.BicimTam))
                  : OrtakDil.Bos)
            : OrtakDil.Metin(RaporSablonu.DolgusuzTemel);
        // The fill sections are marked here only, and nothing later in Kur removes them from the
        // set.
        if (!temel.DolguVar)
        {
            alan.OtomatikKapaliBolumler.Add(RaporAnahtarlari.DolguBolumu);
            alan.OtomatikKapaliBolumler.Add(RaporAnahtarlari.DolguDogrulama);
        }
        alan.Skaler[RaporAnahtarlari.BodrumVar] = temel.BodrumVar
            ? temel.BodrumKatAdedi.ToString(KulturInvariant) : RaporSablonu.BicimTam;
        alan.Skaler[RaporAnahtarlari.TemelKalinligiM] = Bicim(temel.TemelKalinligiM, RaporSablonu.BicimGenel);
        // Groundwater depth is the soil top elevation minus the water elevation, clamped at zero;
        // with no soil profile the top is taken as 0. Example: top 100.0 and water 97.5 give 2.5
        // m, and water above the top gives 0. NaN marks "no water" and is never formatted, because
        // both uses check SuVar first.
        var suDerinligi = p.Zemin.SuVar
            ? Math.Max(0.0, (p.Zemin.Var ? p.Zemin.UstKotM : 0.0) - p.Zemin.SuKotuM) : double.NaN;
        alan.Skaler[RaporAnahtarlari.SuVar] = p.Zemin.SuVar ? Bicim(suDerinligi, RaporSablonu.BicimGenel) : OrtakDil.HesapsizTire;
        alan.Skaler[RaporAnahtarlari.SuNotu] = p.Zemin.SuVar
            ? RaporSablonu.SuNotuBas + Bicim(suDerinligi, RaporSablonu.BicimGenel) + RaporSablonu.SuNotuSon
            : RaporSablonu.SuNotuKapali;
        alan.Skaler[RaporAnahtarlari.DeprSds] = Bicim(p.Ayarlar.Sds, RaporSablonu.BicimGenel);
        alan.Skaler[RaporAnahtarlari.DeprSd1] = Bicim(p.Ayarlar.Sd1, RaporSablonu.BicimGenel);
        alan.Skaler[RaporAnahtarlari.DeprMw] = Bicim(p.Ayarlar.Mw, RaporSablonu.BicimGenel);
        // Duzelt receives the template's default code and the settings value, and RaporDegeri
        // turns its result into the report text.
        alan.Skaler[RaporAnahtarlari.DeprYonetmelik] = OrtakYonetmelik.RaporDegeri(
            OrtakYonetmelik.Duzelt(RaporSablonu.VarsayilanYonetmelik,
                p.Ayarlar.TasarimYonetmeligi));

        // One cell per soil layer in each column. Unit weights go from kN/m³ to t/m³ through
        // KnTon, so 18 kN/m³ → 1.84.
        var tabakalar = p.Zemin.Tabakalar;
        alan.Satirlar[RaporAnahtarlari.ZemTbNo] = tabakalar.Select((_, i) => (i + 1).ToString(KulturInvariant)).ToList();
        alan.Satirlar[RaporAnahtarlari.ZemTabakaAdi] = tabakalar.Select(t => t.Ad).ToList();
        alan.Satirlar[RaporAnahtarlari.ZemGama] = tabakalar.Select(t => Bicim(t.GamaKnM3 / KnTon, RaporSablonu.BicimGenel)).ToList();
        alan.Satirlar[RaporAnahtarlari.ZemGamaDoygun] = tabakalar.Select(t => Bicim(t.GamaDoyguKnM3 / KnTon, RaporSablonu.BicimGenel)).ToList();
        alan.Satirlar[RaporAnahtarlari.ZemFi] = tabakalar.Select(t => Bicim(t.SurtunmeAcisiDerece, RaporSablonu.BicimGenel)).ToList();
        // Cohesion is shown only for drained layers and undrained strength only for undrained
        // layers; the other column gets the Yok text. A layer in neither state gets Yok in both.
        alan.Satirlar[RaporAnahtarlari.ZemC] = tabakalar.Select(t => t.Durum
            == GerilmeDurumu.Drenajli ? TonM2(t.KohezyonKpa) : RaporSablonu.Yok).ToList();
        alan.Satirlar[RaporAnahtarlari.ZemCu] = tabakalar.Select(t => t.Durum
            == GerilmeDurumu.Drenajsiz ? TonM2(t.CuKpa) : RaporSablonu.Yok).ToList();
        alan.Satirlar[RaporAnahtarlari.ZemE] = tabakalar.Select(t => Mpa(t.EKpa)).ToList();
        alan.Satirlar[RaporAnahtarlari.ZemPoisson] = tabakalar.Select(t => Bicim(t.Poisson, RaporSablonu.BicimGenel)).ToList();
        alan.Satirlar[RaporAnahtarlari.ZemG] = tabakalar.Select(t => Mpa(t.GKpa)).ToList();

        alan.Skaler[RaporAnahtarlari.TemsilQ0] = TonM2(p.OncekiTasimaGucuKpa);
        alan.Skaler[RaporAnahtarlari.TemsilS0] = Bicim(p.OncekiOturmaCm, RaporSablonu.BicimGenel);

        // Only the first placement rule is read. With no rule, the diameter falls back to the
        // method default, the spacing to 2 m and the column length to 0. capCm and aralik are
        // already in centimetres, so 0.6 m → 60.
        var kural = p.Kurallar.FirstOrDefault();
        var capCm = (kural?.CapM ?? YontemAdlari.VarsayilanCapM(p.Yontem)) * 100.0;
        var aralik = (kural?.AralikXM ?? 2.0) * 100.0;
        var uzunluk = kural == null ? 0.0 : kural.UstKotM - kural.AltKotM;

        var jet = p.Jet;
        // Any system other than Jet1 and Jet2 is reported with the third system's text.
        alan.Skaler[RaporAnahtarlari.JetTuru] = jet.Sistem switch
        {
            JetSistemi.Jet1 => RaporSablonu.JetSistemi1,
            JetSistemi.Jet2 => RaporSablonu.JetSistemi2,
            _ => RaporSablonu.JetSistemi3
        };
        // Pressures are stored in kPa and shown in bar (kPa / 100, so 40000 kPa → 400). Air and
        // water pressures of 1e-9 or less are shown as Yok instead of 0.
        alan.Skaler[RaporAnahtarlari.JetBasinc] = Bicim(jet.EnjeksiyonBasinciKpa / 100.0, RaporSablonu.BicimTam);
        alan.Skaler[RaporAnahtarlari.JetHavaBasinc] =
            jet.HavaBasinciKpa > 1e-9 ? Bicim(jet.HavaBasinciKpa / 100.0, RaporSablonu.BicimTam) : RaporSablonu.Yok;
        alan.Skaler[RaporAnahtarlari.JetSuBasinc] =
            jet.SuBasinciKpa > 1e-9 ? Bicim(jet.SuBasinciKpa / 100.0, RaporSablonu.BicimTam) : RaporSablonu.Yok;
        // Rod pull-up speed goes from m/s to cm/min (×100 ×60 = ×6000), so 0.004 m/s → 24.
        // Rotation goes from revolutions per second to revolutions per minute.
        alan.Skaler[RaporAnahtarlari.JetHiz] = Bicim(jet.TijCekmeHiziMs * 6000.0, RaporSablonu.BicimTam);
        alan.Skaler[RaporAnahtarlari.JetDonus] = Bicim(jet.RotasyonHiziRps * 60.0, RaporSablonu.BicimTam);
        alan.Skaler[RaporAnahtarlari.JetNozul] = jet.NozulSayisi.ToString(KulturInvariant);
        // Nozzle diameter goes from m to mm: 0.0025 → 2.5.
        alan.Skaler[RaporAnahtarlari.JetNozulCap] =
            Bicim(jet.NozulCapiM * 1000.0, RaporSablonu.BicimGenel);
        alan.Skaler[RaporAnahtarlari.JetSuCim] = Bicim(jet.SuCimentoOrani, RaporSablonu.BicimGenel);
        alan.Skaler[RaporAnahtarlari.JetQu] = Mpa(jet.QuKpa);
        alan.Skaler[RaporAnahtarlari.JetPoisson] = Bicim(jet.Poisson, RaporSablonu.BicimGenel);

        var dsm = p.Dsm;
        // Only the dry method gets the first text; every other DSM method gets the second.
        alan.Skaler[RaporAnahtarlari.DsmYontem] = dsm.Yontem == DsmYontemi.Kuru
            ? RaporSablonu.DsmMarangozSistemi
            : RaporSablonu.DsmOzgunSistem;
        alan.Skaler[RaporAnahtarlari.DsmBicakSayisi] = dsm.BicakSayisi.ToString(KulturInvariant);
        alan.Skaler[RaporAnahtarlari.DsmEnjBasinc] =
            Bicim(dsm.EnjeksiyonBasinciKpa / 100.0, RaporSablonu.BicimTam);
        // Rotation speed appears twice, as rev/s and as rev/min (×60).
        alan.Skaler[RaporAnahtarlari.DsmDevirHz] = Bicim(dsm.DevirSayisiRps, RaporSablonu.BicimGenel);
        alan.Skaler[RaporAnahtarlari.DsmDevirDk] = Bicim(dsm.DevirSayisiRps * 60.0, RaporSablonu.BicimTam);
        alan.Skaler[RaporAnahtarlari.DsmTork] = Bicim(dsm.TorkKnm, RaporSablonu.BicimTam);
        alan.Skaler[RaporAnahtarlari.DsmKarMS] = Bicim(dsm.KaristirmaSuresiSnM, RaporSablonu.BicimTam);
        // This is a provisional value: it is overwritten with the energy check's BrnDevirM when
        // that check is computed further down.
        alan.Skaler[RaporAnahtarlari.DsmKarDev] = Bicim(dsm.BladeRotationNumber, RaporSablonu.BicimTam);
        alan.Skaler[RaporAnahtarlari.DsmSuCim] = Bicim(dsm.SuCimentoOrani, RaporSablonu.BicimGenel);
        alan.Skaler[RaporAnahtarlari.DsmEjiMin] = Bicim(dsm.MinEnerjiMjM3, RaporSablonu.BicimTam);
        alan.Skaler[RaporAnahtarlari.DsmEjiOzgun] = Bicim(dsm.MinEnerjiMjM3, RaporSablonu.BicimTam);
        alan.Skaler[RaporAnahtarlari.DsmCimDoz] = Bicim(dsm.CimentoDozajiKgM3, RaporSablonu.BicimTam);
        alan.Skaler[RaporAnahtarlari.DsmETasarim] = Mpa(dsm.EKpa);
        alan.Skaler[RaporAnahtarlari.DsmQuTasarim] = Mpa(dsm.QuKpa);
        // Advance speed in m/min (×60) and in cm/min (×6000): 0.01 m/s → 0.6 m/min and 60 cm/min.
        alan.Skaler[RaporAnahtarlari.DsmIlerlemeDm] =
            Bicim(dsm.IlerlemeHiziMs * 60.0, RaporSablonu.BicimGenel);
        alan.Skaler[RaporAnahtarlari.DsmIlerlemeCmDk] =
            Bicim(dsm.IlerlemeHiziMs * 100.0 * 60.0, RaporSablonu.BicimTam);
        // Column geometry comes from the first rule. Length is top minus bottom elevation, so 98 −
        // 86 = 12 m. Without a rule, both elevations are shown as 0.
        alan.Skaler[RaporAnahtarlari.DsmCapCm] = Bicim(capCm, RaporSablonu.BicimTam);
        alan.Skaler[RaporAnahtarlari.DsmUzunlukM] = Bicim(uzunluk, RaporSablonu.BicimGenel);
        alan.Skaler[RaporAnahtarlari.DsmUstKotM] = Bicim(kural?.UstKotM ?? 0.0, RaporSablonu.BicimGenel);
        alan.Skaler[RaporAnahtarlari.DsmAltKotM] = Bicim(kural?.AltKotM ?? 0.0, RaporSablonu.BicimGenel);
        alan.Skaler[RaporAnahtarlari.DsmArCm] = Bicim(aralik, RaporSablonu.BicimTam);
        alan.Skaler[RaporAnahtarlari.KolAdet] = p.Kolonlar.Count.ToString(KulturInvariant);
        // Layout type defaults to the square grid when there is no rule, so the square-grid branch
        // also produces the 2 m × 2 m default layout.
        var tip = kural?.Tip ?? YerlesimTipi.Karelaj;
        switch (tip)
        {
            // Equilateral triangular layout with side a: the height row shows a·√3/2 and the area
            // per column is a²·√3/2. With the 2 m fallback these are 200 cm, about 173 cm and
            // about 3.46 m².
            case YerlesimTipi.Ucgenleme:
                var kenar = kural?.UcgenKenariM ?? 2.0;
                var yukseklik = kenar * Math.Sqrt(3.0) / 2.0;
                alan.Skaler[RaporAnahtarlari.DsmTip] = RaporSablonu.DsmTipUcgen;
                alan.Skaler[RaporAnahtarlari.DsmKenarCm] = Bicim(kenar * 100.0, RaporSablonu.BicimTam);
                alan.Skaler[RaporAnahtarlari.DsmYukseklikCm] = Bicim(yukseklik * 100.0, RaporSablonu.BicimTam);
                alan.Skaler[RaporAnahtarlari.DsmKolonAlani] = Bicim(kenar * kenar * Math.Sqrt(3.0) / 2.0, RaporSablonu.BicimHassas);
                alan.Skaler[RaporAnahtarlari.DsmYerlesimOzeti] = RaporSablonu.UcgenOzetBas
                    + Bicim(kenar * 100.0, RaporSablonu.BicimTam) + RaporSablonu.UcgenOzetKenarSonu
                    + RaporSablonu.UcgenOzetYukseklikBas
                    + Bicim(yukseklik * 100.0, RaporSablonu.BicimTam) + RaporSablonu.UcgenOzetYukseklikSonu
                    + RaporSablonu.UcgenOzetAlanBas
                    + Bicim(kenar * kenar * Math.Sqrt(3.0) / 2.0, RaporSablonu.BicimHassas) + RaporSablonu.OzetAlanSonu;
                break;
            // Staggered injection uses the primary spacing p: the second dimension shows p/2 in cm
            // and the area per column is p². With the 4 m fallback these are 400 cm, 200 cm and 16
            // m².
            case YerlesimTipi.EnjeksiyonKademeli:
                var birincil = kural?.BirincilAralikM ?? 4.0;
                alan.Skaler[RaporAnahtarlari.DsmTip] = RaporSablonu.DsmTipKademeli;
                alan.Skaler[RaporAnahtarlari.DsmKenarCm] = Bicim(birincil * 100.0, RaporSablonu.BicimTam);
                alan.Skaler[RaporAnahtarlari.DsmYukseklikCm] = Bicim(birincil * 50.0, RaporSablonu.BicimTam);
                alan.Skaler[RaporAnahtarlari.DsmKolonAlani] = Bicim(birincil * birincil, RaporSablonu.BicimHassas);
                alan.Skaler[RaporAnahtarlari.DsmYerlesimOzeti] = RaporSablonu.KademeliOzetBas
                    + Bicim(birincil * 100.0, RaporSablonu.BicimTam) + RaporSablonu.KademeliOzetSon;
                break;
            // Rectangular grid: both spacings in cm and an area per column of x·y, so 2 m × 2.5 m
            // → 200 cm, 250 cm and 5 m².
            case YerlesimTipi.Karelaj:
                var aralikX = kural?.AralikXM ?? 2.0;
                var aralikY = kural?.AralikYM ?? 2.0;
                alan.Skaler[RaporAnahtarlari.DsmTip] = RaporSablonu.DsmTipKarelaj;
                alan.Skaler[RaporAnahtarlari.DsmKenarCm] = Bicim(aralikX * 100.0, RaporSablonu.BicimTam);
                alan.Skaler[RaporAnahtarlari.DsmYukseklikCm] = Bicim(aralikY * 100.0, RaporSablonu.BicimTam);
                alan.Skaler[RaporAnahtarlari.DsmKolonAlani] = Bicim(aralikX * aralikY, RaporSablonu.BicimHassas);
                alan.Skaler[RaporAnahtarlari.DsmYerlesimOzeti] = RaporSablonu.KarelajOzetBas
                    + Bicim(aralikX * 100.0, RaporSablonu.BicimTam) + RaporSablonu.KarelajOzetX
                    + Bicim(aralikY * 100.0, RaporSablonu.BicimTam) + RaporSablonu.KarelajOzetY
                    + RaporSablonu.KarelajOzetAra + RaporSablonu.KarelajOzetAlanBas
                    + Bicim(aralikX * aralikY, RaporSablonu.BicimHassas) + RaporSablonu.OzetAlanSonu;
                break;
            // Any other layout shows the first rule's X spacing, already in cm, for both
            // dimensions and gives no area.
            default:
                alan.Skaler[RaporAnahtarlari.DsmTip] = RaporSablonu.DsmTipDiger;
                alan.Skaler[RaporAnahtarlari.DsmKenarCm] = Bicim(aralik, RaporSablonu.BicimTam);
                alan.Skaler[RaporAnahtarlari.DsmYukseklikCm] = Bicim(aralik, RaporSablonu.BicimTam);
                alan.Skaler[RaporAnahtarlari.DsmKolonAlani] = OrtakDil.HesapsizTire;
                alan.Skaler[RaporAnahtarlari.DsmYerlesimOzeti] = RaporSablonu.DigerYerlesimOzeti;
                break;
        }

        var en = p.Enjeksiyon;
        // Any injection type other than compaction and fracturing gets the mixture text.
        alan.Skaler[RaporAnahtarlari.EnjTur] = en.Tur switch
        {
            EnjeksiyonTuru.Kompaksiyon => RaporSablonu.EnjTuruKompaksiyon,
            EnjeksiyonTuru.Catlatma => RaporSablonu.EnjTuruCatlatma,
            _ => RaporSablonu.EnjTuruKarisim
        };
        // Column diameter in mm, from the same rule-or-default diameter as capCm: 0.6 m → 600.
        alan.Skaler[RaporAnahtarlari.EnjKolonCap] = Bicim((kural?.CapM ?? YontemAdlari.VarsayilanCapM(p.Yontem)) * 1000.0, RaporSablonu.BicimTam);
        alan.Skaler[RaporAnahtarlari.EnjYaricap] = Bicim(en.EtkiYaricapiM, RaporSablonu.BicimGenel);
        alan.Skaler[RaporAnahtarlari.EnjMansetAralik] = Bicim(en.MansetAraligiM, RaporSablonu.BicimGenel);
        alan.Skaler[RaporAnahtarlari.EnjBasinc] = Bicim(en.EnjeksiyonBasinciKpa / 100.0, RaporSablonu.BicimTam);
        alan.Skaler[RaporAnahtarlari.EnjSinir] = Bicim(en.SinirBasinciKpa / 100.0, RaporSablonu.BicimTam);
        // Flow rate goes from m³/s to L/min (×1000 ×60): 0.0005 m³/s → 30.
        alan.Skaler[RaporAnahtarlari.EnjDebiMin] = Bicim(en.DebiM3S * 60_000, RaporSablonu.BicimTam);
        alan.Skaler[RaporAnahtarlari.EnjBosluk] = Bicim(en.BoslukOrani, RaporSablonu.BicimGenel);
        alan.Skaler[RaporAnahtarlari.EnjDoldurmaVerim] = Bicim(en.DoldurmaVerimi, RaporSablonu.BicimGenel);
        alan.Skaler[RaporAnahtarlari.EnjSuCim] = Bicim(en.SuCimentoOrani, RaporSablonu.BicimGenel);
        alan.Skaler[RaporAnahtarlari.EnjCimentoSinif] = en.CimentoSinifi;
        alan.Skaler[RaporAnahtarlari.EnjQu] = Mpa(en.HedefQuKpa);
        // Columns are counted per stage number 1, 2 and 3; a column with any other stage number
        // appears in none of the three counts.
        alan.Skaler[RaporAnahtarlari.KolKademe1] =
            p.Kolonlar.Count(kol => kol.Kademe == 1).ToString(KulturInvariant);
        alan.Skaler[RaporAnahtarlari.KolKademe2] =
            p.Kolonlar.Count(kol => kol.Kademe == 2).ToString(KulturInvariant);
        alan.Skaler[RaporAnahtarlari.KolKademe3] =
            p.Kolonlar.Count(kol => kol.Kademe == 3).ToString(KulturInvariant);
        var ue = EnjeksiyonUygunluk.Degerlendir(p);
        alan.Skaler[RaporAnahtarlari.EnjUygunluk] = ue.Ozet;

        // When the energy check is computed, the same BrnDevirM value fills the energy field,
        // replaces the mixing field set from the DSM settings above, and is quoted in the
        // sufficiency sentence. Otherwise the first field is a dash and the sentence is the
        // not-computed text.
        var ejiDsm = DsmEnerji.Degerlendir(p);
        alan.Skaler[RaporAnahtarlari.DsmEnerjiOzgun] = ejiDsm.Hesaplandi
            ? Bicim(ejiDsm.BrnDevirM, RaporSablonu.BicimTam) : OrtakDil.HesapsizTire;
        if (ejiDsm.Hesaplandi)
        {
            alan.Skaler[RaporAnahtarlari.DsmKarDev] = Bicim(ejiDsm.BrnDevirM, RaporSablonu.BicimTam);
        }
        // Mechanical mixing energy uses the first rule's diameter, but here the fallback is 0.8 m
        // rather than the method default used for the other diameter fields.
        alan.Skaler[RaporAnahtarlari.DsmKarMeh] = Bicim(dsm.KaristirmaEnerjisiMjM3(kural?.CapM ?? 0.8), RaporSablonu.BicimKisa);
        alan.Skaler[RaporAnahtarlari.DsmEnerjiHesap] = ejiDsm.Hesaplandi
            ? ejiDsm.Yeterli ? RaporSablonu.DsmEnerjiBas + Bicim(ejiDsm.BrnDevirM, RaporSablonu.BicimTam) + RaporSablonu.DsmEnerjiYeterli
              : RaporSablonu.DsmEnerjiBas + Bicim(ejiDsm.BrnDevirM, RaporSablonu.BicimTam) + RaporSablonu.DsmEnerjiYetersiz
            : RaporSablonu.DsmEnerjiHesapsiz;

        // Material quantities are computed only for injection. Any other method, or a result not
        // computed, leaves all six fields as dashes. The three stage volumes read the first three
        // entries of KademeSerbetM3.
        var malz = p.Yontem == IyilestirmeYontemi.Enjeksiyon
            ? MalzemeMetraji.Hesapla(p) : null;
        alan.Skaler[RaporAnahtarlari.EnjKademe1] = malz != null && malz.Hesaplandi
            ? Bicim(malz.KademeSerbetM3[0], RaporSablonu.BicimKisa) : OrtakDil.HesapsizTire;
        alan.Skaler[RaporAnahtarlari.EnjKademe2] = malz != null && malz.Hesaplandi
            ? Bicim(malz.KademeSerbetM3[1], RaporSablonu.BicimKisa) : OrtakDil.HesapsizTire;
        alan.Skaler[RaporAnahtarlari.EnjKademe3] = malz != null && malz.Hesaplandi
            ? Bicim(malz.KademeSerbetM3[2], RaporSablonu.BicimKisa) : OrtakDil.HesapsizTire;
        alan.Skaler[RaporAnahtarlari.EnjSerbetToplam] = malz != null && malz.Hesaplandi
            ? Bicim(malz.SerbetM3, RaporSablonu.BicimKisa) : OrtakDil.HesapsizTire;
        alan.Skaler[RaporAnahtarlari.EnjCimentoTon] = malz != null && malz.Hesaplandi
            ? Bicim(malz.CimentoTon, RaporSablonu.BicimKisa) : OrtakDil.HesapsizTire;
        alan.Skaler[RaporAnahtarlari.EnjKuru] = malz != null && malz.Hesaplandi
            ? (malz.SahadanKalibre ? RaporSablonu.EnjKalibreSahadan : RaporSablonu.EnjKalibreVarsayilan)
            : OrtakDil.HesapsizTire;
        // The group-effect keys start as dashes and are replaced only when GrupEtkisi returns at
        // least one group.
        foreach (var anahtar in new[]
        {
            RaporAnahtarlari.GrupEta, RaporAnahtarlari.GrupSd, RaporAnahtarlari.GrupTekilToplam,
            RaporAnahtarlari.GrupVerimli, RaporAnahtarlari.GrupBlok, RaporAnahtarlari.GrupTasarim,
            RaporAnahtarlari.GrupBelirleyici
        })
        {
            alan.Skaler[anahtar] = OrtakDil.HesapsizTire;
        }
        alan.Skaler[RaporAnahtarlari.GrupNotlari] = RaporSablonu.GrupNotuYok;
        // The column structural-check columns start as one-dash lists and are replaced only when
        // the check is computed and has rows.
        foreach (var anahtar in new[]
        {
            RaporAnahtarlari.KolGerDerinlik, RaporAnahtarlari.KolGerTabaka, RaporAnahtarlari.KolGerTDeprem,
            RaporAnahtarlari.KolGerOmega, RaporAnahtarlari.KolGerKayma, RaporAnahtarlari.KolGerCekme,
            RaporAnahtarlari.KolGerCekmeKap, RaporAnahtarlari.KolGerOran, RaporAnahtarlari.KolGerDurum
        })
        {
            alan.Satirlar[anahtar] = [OrtakDil.HesapsizTire];
        }
        alan.Skaler[RaporAnahtarlari.KolKontrolOzet] = RaporSablonu.KolKontrolYok;

        // Cost is computed for every method, before the early return. When it is computed, the
        // five columns line up item by item. The cost per m² is shown only above 1e-9; otherwise
        // it is a dash.
        var maliyet = MaliyetHesabi.Hesapla(p);
        if (maliyet.Hesaplandi)
        {
            alan.Satirlar[RaporAnahtarlari.EnjMaliyetKalem] = maliyet.Kalemler.Select(m => m.Ad).ToList();
            alan.Satirlar[RaporAnahtarlari.EnjMaliyetMiktar] = maliyet.Kalemler.Select(m => Bicim(m.Miktar, RaporSablonu.BicimGenel)).ToList();
            alan.Satirlar[RaporAnahtarlari.EnjMaliyetBirim] = maliyet.Kalemler.Select(m => m.Birim).ToList();
            alan.Satirlar[RaporAnahtarlari.EnjMaliyetFiyat] = maliyet.Kalemler.Select(m => Bicim(m.BirimFiyatTl, RaporSablonu.BicimBirimFiyat)).ToList();
            alan.Satirlar[RaporAnahtarlari.EnjMaliyetTutar] = maliyet.Kalemler.Select(m => Bicim(m.TutarTl, RaporSablonu.BicimPara)).ToList();
            alan.Skaler[RaporAnahtarlari.EnjMaliyetToplam] = Bicim(maliyet.ToplamTl, RaporSablonu.BicimPara);
            alan.Skaler[RaporAnahtarlari.EnjMaliyetM2] = maliyet.BirimTlM2 > 1e-9
                ? Bicim(maliyet.BirimTlM2, RaporSablonu.BicimPara) : OrtakDil.HesapsizTire;
        }
        else
        {
            foreach (var anahtar in new[]
            {
                RaporAnahtarlari.EnjMaliyetKalem, RaporAnahtarlari.EnjMaliyetMiktar,
                RaporAnahtarlari.EnjMaliyetBirim, RaporAnahtarlari.EnjMaliyetFiyat,
                RaporAnahtarlari.EnjMaliyetTutar
            })
            {
                alan.Satirlar[anahtar] = [OrtakDil.HesapsizTire];
            }
            alan.Skaler[RaporAnahtarlari.EnjMaliyetToplam] = OrtakDil.HesapsizTire;
            alan.Skaler[RaporAnahtarlari.EnjMaliyetM2] = OrtakDil.HesapsizTire;
        }
        // Capacity, Ar-note and settlement-explanation keys start as dashes; the capacity block
        // and the final-soil block replace them when their results exist.
        foreach (var anahtar in new[]
        {
            RaporAnahtarlari.TkGeoteknik, RaporAnahtarlari.TkYapisal,
            RaporAnahtarlari.TkBelirleyici, RaporAnahtarlari.ArTanimNotu,
            RaporAnahtarlari.OturmaAciklama
        })
        {
            alan.Skaler[anahtar] = OrtakDil.HesapsizTire;
        }
        alan.Skaler[RaporAnahtarlari.SivKritik] = OrtakDil.HesapsizTire;
        // Empty rather than a dash: it becomes a count sentence only when some settlement rows are
        // not liquefiable.
        alan.Skaler[RaporAnahtarlari.IoDuyarsizAdet] = string.Empty;
        // The required factor of safety starts as the model's TasimaGamaRv, or 1.0 when that is
        // zero or negative. A computed final-soil result replaces it with its own GamaRv.
        alan.Skaler[RaporAnahtarlari.IoGerekliFs] = Bicim(p.TasimaGamaRv > 1e-9
            ? p.TasimaGamaRv : 1.0, RaporSablonu.BicimKatsayi);
        alan.Skaler[RaporAnahtarlari.IoTasarimOzet] = OrtakDil.HesapsizTire;
        alan.Skaler[RaporAnahtarlari.IoSivEkEtiket] = OrtakDil.HesapsizTire;
        ArAlanlari(alan, p);
        alan.Skaler[RaporAnahtarlari.DepremOzeti] = DepremOzeti(p);
        alan.Skaler[RaporAnahtarlari.IoEksenelNot] = p.Ayarlar.EksenelKatkiSayilsin
            ? OrtakDil.K(RaporSablonu.EksenelKatkiVar) : OrtakDil.K(RaporSablonu.EksenelKatkiYok);
        // Production-check counts are written here so they exist on the early-return path. The
        // same helper runs again near the end and writes the same keys from the same inputs.
        ImalatKontrolAlanlari(alan, p);
        // Stays empty unless the final-soil result is computed, in which case SonucHukmu supplies
        // the text.
        alan.Skaler[RaporAnahtarlari.KolonPayi] = string.Empty;
        foreach (var g in p.GocNotlari)
        {
            alan.Notlar.Add(g);
        }
        // These become the real per-row safety factors once the liquefaction rows are written
        // below.
        alan.Satirlar[RaporAnahtarlari.SivFsBas] = [OrtakDil.HesapsizTire];
        alan.Satirlar[RaporAnahtarlari.SivFsBit] = [OrtakDil.HesapsizTire];
        // Early exit: with no columns or no soil profile, every calculation below is skipped. A
        // waiting note is added, the stone-column and Vs keys are blanked, and the verdict text
        // comes from SonucHukmu alone. Its warnings are not added on this path.
        if (p.Kolonlar.Count == 0 || !p.Zemin.Var)
        {
            alan.Notlar.Add(OrtakDil.K(RaporSablonu.IoBekleniyor));
            TasKolonAlanlariniKapat(alan, p);
            VsAlanlariniKapat(alan, p);
            alan.Skaler[RaporAnahtarlari.Sonuc] = SonucHukmu.Kur(p).Metin;
            return alan;
        }
        // When several groups come back, the one with the lowest design capacity is reported:
        // groups at 3200 kN and 2900 kN → the 2900 kN group. The notes, however, are joined from
        // all groups, not only the chosen one.
        var gruplar = GrupEtkisi.Hesapla(p);
        if (gruplar.Count > 0)
        {
            var sec = gruplar.OrderBy(g => g.GrupTasarimKn).First();
            alan.Skaler[RaporAnahtarlari.GrupEta] = Bicim(sec.Eta, RaporSablonu.BicimKatsayi);
            alan.Skaler[RaporAnahtarlari.GrupSd] = Bicim(sec.SD, RaporSablonu.BicimKatsayi);
            alan.Skaler[RaporAnahtarlari.GrupTekilToplam] = Bicim(KapasiteSonucu.Ton(sec.TekilToplamKn), RaporSablonu.BicimTam);
            alan.Skaler[RaporAnahtarlari.GrupVerimli] = Bicim(KapasiteSonucu.Ton(sec.VerimliKn), RaporSablonu.BicimTam);
            alan.Skaler[RaporAnahtarlari.GrupBlok] = Bicim(KapasiteSonucu.Ton(sec.BlokTasarimKn), RaporSablonu.BicimTam);
            alan.Skaler[RaporAnahtarlari.GrupTasarim] = Bicim(sec.GrupTasarimTon, RaporSablonu.BicimTam);
            alan.Skaler[RaporAnahtarlari.GrupBelirleyici] = OrtakDil.Metin(sec.Belirleyici);
            alan.Skaler[RaporAnahtarlari.IoSivEkEtiket] = OrtakDil.Metin(sec.EtaKaynagi);
            alan.Skaler[RaporAnahtarlari.GrupNotlari] = string.Join(RaporSablonu.SatirAyiraci, gruplar.SelectMany(g => g.Notlar));
        }
        // The liquefaction result is computed once and passed to the column structural check and
        // to the settlement calculation, so all three work from the same rows.
        var sivilasma = Sivilasma.Hesapla(p);
        var kolKontrol = KolonYapisalKontrol.Hesapla(p, sivilasma);
        if (kolKontrol.Hesaplandi && kolKontrol.Satirlar.Count > 0)
        {
            var kk = kolKontrol.Satirlar;
            alan.Satirlar[RaporAnahtarlari.KolGerDerinlik] = kk.Select(s => Bicim(s.DerinlikM, RaporSablonu.BicimGenel)).ToList();
            alan.Satirlar[RaporAnahtarlari.KolGerTabaka] = kk.Select(s => s.TabakaAdi).ToList();
            alan.Satirlar[RaporAnahtarlari.KolGerTDeprem] = kk.Select(s => TonM2(s.TDepremKpa)).ToList();
            alan.Satirlar[RaporAnahtarlari.KolGerOmega] = kk.Select(s => Bicim(s.Omega, RaporSablonu.BicimGenel)).ToList();
            alan.Satirlar[RaporAnahtarlari.KolGerKayma] = kk.Select(s => TonM2(s.KaymaKpa)).ToList();
            alan.Satirlar[RaporAnahtarlari.KolGerCekme] = kk.Select(s => TonM2(s.CekmeKpa)).ToList();
            alan.Satirlar[RaporAnahtarlari.KolGerCekmeKap] = kk.Select(s => TonM2(s.CekmeKapasitesiKpa)).ToList();
            // The ratio shown is the larger of the tension and shear ratios, so 0.62 and 0.48 →
            // 0.62.
            alan.Satirlar[RaporAnahtarlari.KolGerOran] = kk.Select(s => Bicim(Math.Max(s.CekmeOrani, s.KaymaOrani), RaporSablonu.BicimKatsayi)).ToList();
            alan.Satirlar[RaporAnahtarlari.KolGerDurum] = kk.Select(s => s.Durum).ToList();
            alan.Skaler[RaporAnahtarlari.KolKontrolOzet] = kolKontrol.Yeterli
                ? OrtakDil.K(RaporSablonu.KolKontrolYeterli) : OrtakDil.K(RaporSablonu.KolKontrolCatlak, kolKontrol.CatlayanAdet);
        }
        // Only the first entry of KolonKapasitesi.Hepsi is used. kap is null when it returns
        // nothing, and that skips the whole capacity block.
        var fin = FinalZemin.Hesapla(p);
        var komp = KompozitZemin.Hesapla(p);
        var kap = KolonKapasitesi.Hepsi(p).FirstOrDefault();
        alan.Skaler[RaporAnahtarlari.SivAlan] = Bicim(sivilasma.AlanM2, RaporSablonu.BicimGenel);
        alan.Skaler[RaporAnahtarlari.SivKolonAlani] = Bicim(sivilasma.KolonAlaniM2, RaporSablonu.BicimOran);
        alan.Skaler[RaporAnahtarlari.SivAr] = Bicim(sivilasma.Ar, RaporSablonu.BicimOran);
        alan.Skaler[RaporAnahtarlari.ArTanimNotu] =
            OrtakDil.Metin(ArTanimiAdlari.Ad(sivilasma.Tanim)) + OrtakDil.Aralik +
            OrtakDil.Metin(KgYontemiAdlari.Ad(sivilasma.Payda));
        // Settlement totals before and after improvement and the percentage reduction are dashes
        // when this calculation is not computed.
        var osel = SivilasmaOturmasi.Hesapla(p, sivilasma);
        alan.Skaler[RaporAnahtarlari.SivOturmaOnce] = osel.Hesaplandi ? Bicim(osel.ToplamOnceCm, RaporSablonu.BicimGenel) : OrtakDil.HesapsizTire;
        alan.Skaler[RaporAnahtarlari.SivOturmaSonra] = osel.Hesaplandi ? Bicim(osel.ToplamSonraCm, RaporSablonu.BicimGenel) : OrtakDil.HesapsizTire;
        alan.Skaler[RaporAnahtarlari.SivOturmaAzalma] = osel.Hesaplandi ? Bicim(osel.AzalmaYuzde, RaporSablonu.BicimTam)
            : OrtakDil.HesapsizTire;
        // An empty settlement result gives every column of the layer table a single dash.
        if (osel.Satirlar.Count == 0)
        {
            foreach (var anahtar in new[] { RaporAnahtarlari.SivTabDerinlik, RaporAnahtarlari.SivTabTabaka, RaporAnahtarlari.SivTabN, RaporAnahtarlari.SivTabKalinlik,
                RaporAnahtarlari.SivTabFsOnce, RaporAnahtarlari.SivTabEvOnce, RaporAnahtarlari.SivTabSOnce, RaporAnahtarlari.SivTabFsSonra,
                RaporAnahtarlari.SivTabEvSonra, RaporAnahtarlari.SivTabSSonra })
            {
                alan.Satirlar[anahtar] = [OrtakDil.HesapsizTire];
            }
        }
        else
        {
            alan.Satirlar[RaporAnahtarlari.SivTabDerinlik] = osel.Satirlar.Select(a => Bicim(p.Zemin.Derinlik(a.KotM), RaporSablonu.BicimGenel)).ToList();
            // A non-liquefiable row with a note shows the layer name followed by the note's text
            // up to its first parenthesis, wrapped in the template's parentheses. Other rows show
            // the layer name only.
            alan.Satirlar[RaporAnahtarlari.SivTabTabaka] = osel.Satirlar.Select(a => a.Sivilasmaz && a.Not.Length > 0
                ? a.Tabaka + RaporSablonu.ParantezAc + ParantezOncesi(a.Not) + RaporSablonu.ParantezKapa
                : a.Tabaka).ToList();
            alan.Satirlar[RaporAnahtarlari.SivTabN] = osel.Satirlar.Select(a => Bicim(a.N, RaporSablonu.BicimKisa)).ToList();
            alan.Satirlar[RaporAnahtarlari.SivTabKalinlik] = osel.Satirlar.Select(a => Bicim(a.KalinlikM, RaporSablonu.BicimGenel)).ToList();
            // Safety factor, strain (a fraction ×100, so 0.015 → 1.5) and settlement are replaced
            // by a dash on non-liquefiable rows.
            alan.Satirlar[RaporAnahtarlari.SivTabFsOnce] = osel.Satirlar.Select(a => SivilasmazsaTire(a, Bicim(a.FsOnce, RaporSablonu.BicimHassas))).ToList();
            alan.Satirlar[RaporAnahtarlari.SivTabEvOnce] = osel.Satirlar.Select(a => SivilasmazsaTire(a, Bicim(a.EvOnce
                * 100.0, RaporSablonu.BicimGenel))).ToList();
            alan.Satirlar[RaporAnahtarlari.SivTabSOnce] = osel.Satirlar.Select(a => SivilasmazsaTire(a, Bicim(a.OturmaOnceCm, RaporSablonu.BicimGenel))).ToList();
            alan.Satirlar[RaporAnahtarlari.SivTabFsSonra] = osel.Satirlar.Select(a => SivilasmazsaTire(a, Bicim(a.FsSonra, RaporSablonu.BicimHassas))).ToList();
            alan.Satirlar[RaporAnahtarlari.SivTabEvSonra] = osel.Satirlar.Select(a => SivilasmazsaTire(a, Bicim(a.EvSonra
                * 100.0, RaporSablonu.BicimGenel))).ToList();
            alan.Satirlar[RaporAnahtarlari.SivTabSSonra] = osel.Satirlar.Select(a => SivilasmazsaTire(a, Bicim(a.OturmaSonraCm, RaporSablonu.BicimGenel))).ToList();
        }
        // Non-liquefiable rows are counted for the count sentence; when there are none the key
        // stays empty.
        int kararDisi = osel.Satirlar.Count(a => a.Sivilasmaz);
        alan.Skaler[RaporAnahtarlari.IoDuyarsizAdet] = kararDisi > 0 ? OrtakDil.K(RaporSablonu.SivilasmayanDuyarsiz,
                kararDisi) : string.Empty;
        var satir = sivilasma.Satirlar;
        // Depth is derived from each row's elevation through the soil profile; the row does not
        // store a depth.
        alan.Satirlar[RaporAnahtarlari.SivDerinlik] = satir.Select(a => Bicim(p.Zemin.Derinlik(a.KotM), RaporSablonu.BicimGenel)).ToList();
        // SPT number rule: a dash when rows are not taken at SPT levels, otherwise the row's own
        // positive SptNo. Failing that, the row's elevation is matched within 1e-6 against the SPT
        // elevations sorted top-down. With SPT elevations 98, 95 and 92, a row at 95 matches index
        // 1 and shows "2"; no match shows a dash.
        var kotlar = p.Zemin.SptKayitlari.OrderByDescending(s => s.KotM).Select(s => s.KotM).ToList();
        alan.Satirlar[RaporAnahtarlari.SivSptNo] = satir.Select(a => !sivilasma.SptKotundan
            ? OrtakDil.HesapsizTire
            : a.SptNo > 0
                ? a.SptNo.ToString(KulturInvariant)
                : kotlar.FindIndex(kot => Math.Abs(kot - a.KotM) < 1e-6) switch { < 0 => OrtakDil.HesapsizTire, var i => (i + 1).ToString(KulturInvariant) }).ToList();
        alan.Satirlar[RaporAnahtarlari.SivGJet] = satir.Select(a => Mpa(a.GJetKpa)).ToList();
        alan.Satirlar[RaporAnahtarlari.SivGZemin] = satir.Select(a => Mpa(a.GZeminKpa)).ToList();
        alan.Satirlar[RaporAnahtarlari.SivGr] = satir.Select(a => Bicim(a.Gr, RaporSablonu.BicimHassas)).ToList();
        alan.Satirlar[RaporAnahtarlari.SivAr0] = satir.Select(a => Bicim(a.Ar, RaporSablonu.BicimOran)).ToList();
        alan.Satirlar[RaporAnahtarlari.SivKg] = satir.Select(a => Bicim(a.Kg, RaporSablonu.BicimOran)).ToList();
        // Kg is written under two keys from the same value, so both columns show identical
        // figures.
        alan.Satirlar[RaporAnahtarlari.SivKgTekrar] = satir.Select(a => Bicim(a.Kg, RaporSablonu.BicimOran)).ToList();
        alan.Satirlar[RaporAnahtarlari.SivTDeprem] = satir.Select(a => TonM2(a.TDepremKpa)).ToList();
        alan.Satirlar[RaporAnahtarlari.SivTAzaltilmis] = satir.Select(a => TonM2(a.TDepremAzaltilmisKpa)).ToList();
        alan.Satirlar[RaporAnahtarlari.SivTr] = satir.Select(a => TonM2(a.TrKpa)).ToList();
        // Rows excluded for insensitivity show a dash. Other rows read Evet when 0 < FsOnce <
        // required FS and Hayir otherwise, so an FsOnce of 0 reads Hayir. With a required FS of
        // 1.1, 0.85 → Evet and 1.3 → Hayir. KararNotu then appends the row's code and exclusion
        // suffix.
        alan.Satirlar[RaporAnahtarlari.SivDurumOnce] = satir.Select(a => (a.DuyarsizKararDisi ? OrtakDil.HesapsizTire
            : a.FsOnce > 1e-9 && a.FsOnce < sivilasma.GerekliFs
            ? RaporSablonu.Evet : RaporSablonu.Hayir) + KararNotu(a)).ToList();
        alan.Satirlar[RaporAnahtarlari.SivDurum] = satir.Select(a => a.Durum + KararNotu(a)).ToList();
        // These overwrite the one-dash placeholder lists written before the early-return check.
        alan.Satirlar[RaporAnahtarlari.SivFsBas] = satir.Select(a => Bicim(a.FsOnce, RaporSablonu.BicimKatsayi)).ToList();
        alan.Satirlar[RaporAnahtarlari.SivFsBit] = satir.Select(a => Bicim(a.FsSonra, RaporSablonu.BicimKatsayi)).ToList();
        alan.Skaler[RaporAnahtarlari.SivKritik] = SivilasmaOzeti(sivilasma);

        // Composite-soil table per layer: unit weights in t/m³, cohesions in t/m², angles in
        // degrees and moduli in MPa. The numbering and layer-name columns are written a second
        // time under the keys ending in 2.
        alan.Satirlar[RaporAnahtarlari.KompNo] = komp.Select((_, i) => (i + 1).ToString(KulturInvariant)).ToList();
        alan.Satirlar[RaporAnahtarlari.KompKatAdi] = komp.Select(a => a.TabakaAdi).ToList();
        alan.Satirlar[RaporAnahtarlari.KompGamaZm] = komp.Select(a => Bicim(a.GamaZeminKnM3 / KnTon, RaporSablonu.BicimGenel)).ToList();
        alan.Satirlar[RaporAnahtarlari.KompGamaKm] = komp.Select(a => Bicim(a.GamaKolonKnM3 / KnTon, RaporSablonu.BicimGenel)).ToList();
        alan.Satirlar[RaporAnahtarlari.KompAr] = komp.Select(a => Bicim(a.Ar, RaporSablonu.BicimOran)).ToList();
        alan.Satirlar[RaporAnahtarlari.KompGamaKomp] = komp.Select(a => Bicim(a.GamaKompKnM3 / KnTon, RaporSablonu.BicimGenel)).ToList();
        alan.Satirlar[RaporAnahtarlari.KompCz] = komp.Select(a => TonM2(a.CZeminKpa)).ToList();
        alan.Satirlar[RaporAnahtarlari.KompCk] = komp.Select(a => TonM2(a.CKolonKpa)).ToList();
        alan.Satirlar[RaporAnahtarlari.KompCkomp] = komp.Select(a => TonM2(a.CKompKpa)).ToList();
        alan.Satirlar[RaporAnahtarlari.KompFiz] = komp.Select(a => Bicim(a.FiZemin, RaporSablonu.BicimGenel)).ToList();
        alan.Satirlar[RaporAnahtarlari.KompFik] = komp.Select(a => Bicim(a.FiKolon, RaporSablonu.BicimGenel)).ToList();
        alan.Satirlar[RaporAnahtarlari.KompFikomp] = komp.Select(a => Bicim(a.FiKomp, RaporSablonu.BicimGenel)).ToList();
        alan.Satirlar[RaporAnahtarlari.KompBetaE] = komp.Select(a => Bicim(a.BetaE, RaporSablonu.BicimTam)).ToList();
        alan.Satirlar[RaporAnahtarlari.KompEz] = komp.Select(a => Mpa(a.EZeminKpa)).ToList();
        alan.Satirlar[RaporAnahtarlari.KompEkol] = komp.Select(a => Mpa(a.EKolonKpa)).ToList();
        alan.Satirlar[RaporAnahtarlari.KompEkomp] = komp.Select(a => Mpa(a.EKompKpa)).ToList();
        alan.Satirlar[RaporAnahtarlari.KompNo2] = komp.Select((_, i) => (i + 1).ToString(KulturInvariant)).ToList();
        alan.Satirlar[RaporAnahtarlari.KompKatAdi2] = komp.Select(a => a.TabakaAdi).ToList();
        // Per-layer shaft rows for the first capacity result. End-bearing values (area, unit and
        // total tip resistance, Nq) appear only on the last row and the other rows get Yok. With
        // three layers, rows 1 and 2 show Yok and row 3 shows the tip values.
        if (kap != null)
        {
            var et = kap.Tabakalar;
            alan.Satirlar[RaporAnahtarlari.TabCeper] = et.Select(t => TonM2(t.CeperKpa)).ToList();
            alan.Satirlar[RaporAnahtarlari.TabEtkKal] = et.Select(t => Bicim(t.EtkinKalinlikM, RaporSablonu.BicimGenel)).ToList();
            alan.Satirlar[RaporAnahtarlari.TabCap] = et.Select(t => Bicim(t.CapM, RaporSablonu.BicimGenel)).ToList();
            alan.Satirlar[RaporAnahtarlari.TabAlan] = et.Select(t => Bicim(t.CeperAlaniM2, RaporSablonu.BicimGenel)).ToList();
            alan.Satirlar[RaporAnahtarlari.TabSurt] = et.Select(t => Bicim(t.SurtunmeKn / KnTon, RaporSablonu.BicimGenel)).ToList();
            alan.Satirlar[RaporAnahtarlari.TabSonAlan] = et.Select((_, j) => j == et.Count - 1 ? Bicim(kap.AlanM2, RaporSablonu.BicimOran) : RaporSablonu.Yok).ToList();
            alan.Satirlar[RaporAnahtarlari.TabSonUcBirim] = et.Select((_, j) => j == et.Count - 1 ? TonM2(kap.UcBirimKpa) : RaporSablonu.Yok).ToList();
            alan.Satirlar[RaporAnahtarlari.TabSonUc] = et.Select((_, j) => j == et.Count - 1 ? Bicim(kap.UcKn / KnTon, RaporSablonu.BicimGenel) : RaporSablonu.Yok).ToList();
            alan.Satirlar[RaporAnahtarlari.TabNo] = et.Select((_, j) => (j + 1).ToString(KulturInvariant)).ToList();
            alan.Satirlar[RaporAnahtarlari.TabAd] = et.Select(t => t.Ad).ToList();
            alan.Satirlar[RaporAnahtarlari.TabAlfa] = et.Select(t => Bicim(t.Alfa, RaporSablonu.BicimGenel)).ToList();
            alan.Satirlar[RaporAnahtarlari.TabC] = et.Select(t => TonM2(t.CKpa)).ToList();
            alan.Satirlar[RaporAnahtarlari.TabFi] = et.Select(t => Bicim(t.FiDerece, RaporSablonu.BicimGenel)).ToList();
            alan.Satirlar[RaporAnahtarlari.TabK] = et.Select(t => Bicim(t.K0, RaporSablonu.BicimHassas)).ToList();
            alan.Satirlar[RaporAnahtarlari.TabTanDelta] = et.Select(t => Bicim(t.TanDelta, RaporSablonu.BicimHassas)).ToList();
            alan.Satirlar[RaporAnahtarlari.TabLc] = et.Select(t => Bicim(t.LcM, RaporSablonu.BicimGenel)).ToList();
            alan.Satirlar[RaporAnahtarlari.TabSigma] = et.Select(t => TonM2(t.SigmaVefKpa)).ToList();
            // Thickness, shaft area, shaft force and tip values are repeated under second keys
            // from the same values.
            alan.Satirlar[RaporAnahtarlari.TabEtkKal2] = et.Select(t => Bicim(t.EtkinKalinlikM, RaporSablonu.BicimGenel)).ToList();
            alan.Satirlar[RaporAnahtarlari.TabCeperAlan] = et.Select(t => Bicim(t.CeperAlaniM2, RaporSablonu.BicimGenel)).ToList();
            alan.Satirlar[RaporAnahtarlari.TabQsurt] = et.Select(t => Bicim(t.SurtunmeKn / KnTon, RaporSablonu.BicimGenel)).ToList();
            alan.Satirlar[RaporAnahtarlari.TabSonUcBirim2] = et.Select((_, j) => j == et.Count - 1 ? TonM2(kap.UcBirimKpa) : RaporSablonu.Yok).ToList();
            alan.Satirlar[RaporAnahtarlari.TabSonUc2] = et.Select((_, j) => j == et.Count - 1 ? Bicim(kap.UcKn / KnTon, RaporSablonu.BicimGenel) : RaporSablonu.Yok).ToList();
            alan.Satirlar[RaporAnahtarlari.TabSonNq] = et.Select((_, j) => j == et.Count - 1 ? Bicim(kap.Nq, RaporSablonu.BicimGenel) : RaporSablonu.Yok).ToList();
            // Scalar capacity results are converted from kN to tonnes, so a TasarimKn of 490 →
            // about 50 t.
            alan.Skaler[RaporAnahtarlari.TkKritik] = Bicim(kap.YapisalKirilmaKn / KnTon, RaporSablonu.BicimTam);
            alan.Skaler[RaporAnahtarlari.TkUcBirim] = TonM2(kap.UcBirimKpa);
            alan.Skaler[RaporAnahtarlari.TkUc] = Bicim(kap.UcKn / KnTon, RaporSablonu.BicimGenel);
            alan.Skaler[RaporAnahtarlari.TkToplam] = Bicim(kap.ToplamKn / KnTon, RaporSablonu.BicimGenel);
            alan.Skaler[RaporAnahtarlari.TkOran] = Bicim(kap.BoyCapOrani, RaporSablonu.BicimKisa);
            alan.Skaler[RaporAnahtarlari.TkEmniyet] = Bicim(kap.GuvenlikFaktoru, RaporSablonu.BicimGenel);
            alan.Skaler[RaporAnahtarlari.TkTasarim] = Bicim(kap.TasarimKn / KnTon, RaporSablonu.BicimGenel);
            alan.Skaler[RaporAnahtarlari.TkSurtunme] = Bicim(kap.SurtunmeKn / KnTon, RaporSablonu.BicimGenel);
            alan.Skaler[RaporAnahtarlari.TkGeoteknik] = Bicim(kap.GeoteknikKn / KnTon, RaporSablonu.BicimGenel);
            alan.Skaler[RaporAnahtarlari.TkYapisal] = Bicim(kap.YapisalTasarimKn / KnTon, RaporSablonu.BicimGenel);
            alan.Skaler[RaporAnahtarlari.TkBelirleyici] = OrtakDil.Metin(kap.Belirleyici);
            // The project total adds the design capacities of computed groups to the single-column
            // capacity of the remaining columns, and it is "sufficient" when the total is at least
            // the structure load. When the computed groups hold any columns, a note with single
            // design capacity × column count is appended, for example 50 t × 40 = 2000.
            var grupAdedi = gruplar.Where(g => g.Hesaplandi).Sum(g => g.KolonAdedi);
            var toplamTon = ToplamTasimaKn(p, kap, gruplar) / KnTon;
            alan.Skaler[RaporAnahtarlari.TkOnay] = Bicim(toplamTon, RaporSablonu.BicimTam);
            var tz = p.YapiYukuKpa * p.Alan.AlanM2 / KnTon;
            var grupNotu = grupAdedi > 0 ? OrtakDil.K(RaporSablonu.TkGrupAdediBicim, kap.TasarimKn / KnTon * p.Kolonlar.Count)
                : string.Empty;
            alan.Skaler[RaporAnahtarlari.TkSonuc] = OrtakDil.Metin(toplamTon >= tz ? RaporSablonu.KapasiteYeterli : RaporSablonu.KapasiteYetersiz) +
                grupNotu;
        }
        if (fin.Hesaplandi)
        {
            alan.Skaler[RaporAnahtarlari.FinOncekiOturma] = Bicim(fin.OncekiOturmaCm, RaporSablonu.BicimGenel);
            alan.Skaler[RaporAnahtarlari.FinOturma] = Bicim(fin.FinalOturmaCm, RaporSablonu.BicimGenel);
            alan.Skaler[RaporAnahtarlari.FinOncekiTasima] = TonM2(fin.OncekiTasimaKpa);
            alan.Skaler[RaporAnahtarlari.FinTasima] = TonM2(fin.FinalTasimaKpa);
            // When the modulus is computed, the text combines FinalT, the immediate settlement and
            // a label picked by OrtakDil.Sec; otherwise it is a dash.
            alan.Skaler[RaporAnahtarlari.IoFar] = fin.THesaplandi
                ? Bicim(fin.FinalT, RaporSablonu.BicimKisa) + OrtakDil.K(RaporSablonu.IoTAniAciklama, Bicim(fin.FinalAniOturmaCm, RaporSablonu.BicimHassas),
                    OrtakDil.Sec(RaporSablonu.AniOturmaEtiketi, RaporSablonu.AniOturmaEtiketiDiger))
                : OrtakDil.HesapsizTire;
            alan.Skaler[RaporAnahtarlari.IoBirimQ] = fin.THesaplandi
                ? Bicim(fin.FinalKsKnM3 / KnTon, RaporSablonu.BicimKisa) : OrtakDil.HesapsizTire;
            alan.Skaler[RaporAnahtarlari.IoGerekliFs] = Bicim(fin.GamaRv, RaporSablonu.BicimKatsayi);
            // One-line design summary: FinalT, GamaRv and final bearing in t/m², then the subgrade
            // modulus in t/m³ after the Ks separator.
            alan.Skaler[RaporAnahtarlari.IoTasarimOzet] = fin.THesaplandi
                ? Bicim(fin.FinalT, RaporSablonu.BicimKisa) + OrtakDil.Aralik
                    + Bicim(fin.GamaRv, RaporSablonu.BicimKatsayi) + OrtakDil.Aralik
                    + TonM2(fin.FinalTasimaKpa) + RaporSablonu.KsAyiraci
                    + Bicim(fin.FinalKsKnM3 / KnTon, RaporSablonu.BicimKisa)
                : OrtakDil.HesapsizTire;
            // The subgrade modulus before improvement comes from the final result here and from
            // the model in the branch below. In both cases a value of 1e-9 or less shows a dash.
            alan.Skaler[RaporAnahtarlari.IoYataklanma] = fin.OncekiKsKnM3 > 1e-9
                ? Bicim(fin.OncekiKsKnM3 / KnTon, RaporSablonu.BicimKisa)
                : OrtakDil.HesapsizTire;
            // The stone-column result is computed only for that method. Other methods pass null,
            // so the Priebe wording is never chosen for them.
            alan.Skaler[RaporAnahtarlari.OturmaAciklama] = OturmaAciklamasi(p, fin,
                p.Yontem == IyilestirmeYontemi.TasKolon ? TasKolonKapasitesi.Hesapla(p) : null);
            alan.Skaler[RaporAnahtarlari.KolonPayi] = SonucHukmu.KolonPayiMetni(p);
        }
        else
        {
            // When final soil is not computed, its reasons are joined into a single note and the
            // dependent keys are set to dashes.
            alan.Notlar.Add(OrtakDil.K(RaporSablonu.IoFerNotu, string.Join(RaporSablonu.SatirAyiraci, fin.Notlar)));
            foreach (var anahtar in new[]
            {
                RaporAnahtarlari.FinOncekiOturma, RaporAnahtarlari.FinOturma,
                RaporAnahtarlari.FinOncekiTasima, RaporAnahtarlari.FinTasima,
                RaporAnahtarlari.IoFar, RaporAnahtarlari.IoBirimQ, RaporAnahtarlari.OturmaAciklama
            })
            {
                alan.Skaler[anahtar] = OrtakDil.HesapsizTire;
            }
            alan.Skaler[RaporAnahtarlari.IoYataklanma] =
                p.OncekiYataklanmaKnM3 > 1e-9
                    ? Bicim(p.OncekiYataklanmaKnM3 / KnTon, RaporSablonu.BicimKisa)
                    : OrtakDil.HesapsizTire;
        }
        // Stone-column material and method inputs are always written. The calculated keys are
        // first set to dashes and filled only if TasKolonKapasitesi is computed.
        if (p.Yontem == IyilestirmeYontemi.TasKolon)
        {
            var tk = p.TasKolon;
            // Any method other than dry and wet replacement is reported with the vibratory
            // compaction text.
            alan.Skaler[RaporAnahtarlari.TkMekUyg] = tk.Yontem switch
            {
                TasKolonYontemi.KuruYerDegistirme => RaporSablonu.KuruYerDegistirme,
                TasKolonYontemi.IslakYerDegistirme => RaporSablonu.IslakYerDegistirme,
                _ => RaporSablonu.TitresimliSikistirma
            };
            alan.Skaler[RaporAnahtarlari.TkMalzemeSinif] = tk.MalzemeSinifi;
            alan.Skaler[RaporAnahtarlari.TkFi] = Bicim(tk.SurtunmeAcisiDerece, RaporSablonu.BicimGenel);
            alan.Skaler[RaporAnahtarlari.TkGamaC] = Bicim(tk.GamaKnM3 / KnTon, RaporSablonu.BicimGenel);
            alan.Skaler[RaporAnahtarlari.TkEC] = Mpa(tk.EKpa);
            alan.Skaler[RaporAnahtarlari.TkKpc] = Bicim(tk.Kpc, RaporSablonu.BicimKatsayi);
            alan.Skaler[RaporAnahtarlari.TkSariyat] = Bicim(tk.MalzemeSarfiyatKatsayisi, RaporSablonu.BicimGenel);
            alan.Skaler[RaporAnahtarlari.TkCakilYigin] = Bicim(tk.CakilYiginTonM3, RaporSablonu.BicimGenel);
            alan.Skaler[RaporAnahtarlari.TkNsc] = Bicim(tk.NscKatsayisi, RaporSablonu.BicimKisa);
            alan.Skaler[RaporAnahtarlari.TkEmnSf] = Bicim(tk.GuvenlikFaktoruSf, RaporSablonu.BicimGenel);
            foreach (var anahtar in new[]
            {
                RaporAnahtarlari.TkKesitCap, RaporAnahtarlari.TkKritikKot, RaporAnahtarlari.TkKritikKolon,
                RaporAnahtarlari.TkQsubHw, RaporAnahtarlari.TkQsubNsc, RaporAnahtarlari.TkQult,
                RaporAnahtarlari.TkBelirleyi, RaporAnahtarlari.TkQiz, RaporAnahtarlari.TkPriebe0,
                RaporAnahtarlari.TkPriebeMax, RaporAnahtarlari.TkPriebeDuz, RaporAnahtarlari.TkPriebeDelAac,
                RaporAnahtarlari.TkPriebeN
            })
            {
                alan.Skaler[anahtar] = OrtakDil.HesapsizTire;
            }
            // A computed result also overwrites the design, total, safety, approval and verdict
            // keys set in the capacity block above, so for this method the stone-column figures
            // are the ones reported.
            var tks = TasKolonKapasitesi.Hesapla(p);
            if (tks.Hesaplandi)
            {
                // The section diameter is the scan multiplier times the first rule's diameter,
                // with 1.0 m as the fallback diameter.
                alan.Skaler[RaporAnahtarlari.TkKesitCap] = Bicim(tk.SismeTaramaCapKati
                    * (kural?.CapM ?? 1.0), RaporSablonu.BicimGenel);
                alan.Skaler[RaporAnahtarlari.TkKritikKot] = Bicim(p.Zemin.Derinlik(tks.KritikKotM), RaporSablonu.BicimGenel);
                alan.Skaler[RaporAnahtarlari.TkKritikKolon] = tks.KritikTabaka;
                alan.Skaler[RaporAnahtarlari.TkQsubHw] = TonM2(tks.QultHwKpa);
                alan.Skaler[RaporAnahtarlari.TkQsubNsc] = tks.QultNscKpa > 1e-9 ? TonM2(
                    tks.QultNscKpa) : OrtakDil.HesapsizTire;
                alan.Skaler[RaporAnahtarlari.TkQult] = TonM2(tks.QultKpa);
                alan.Skaler[RaporAnahtarlari.TkBelirleyi] = tks.Belirleyici;
                alan.Skaler[RaporAnahtarlari.TkQiz] = TonM2(tks.QizinKpa);
                alan.Skaler[RaporAnahtarlari.TkPriebe0] = Bicim(tks.PriebeN0, RaporSablonu.BicimKatsayi);
                alan.Skaler[RaporAnahtarlari.TkPriebeMax] = Bicim(tks.PriebeNMax, RaporSablonu.BicimKatsayi);
                // The corrected Priebe factor and its area term are shown only when the
                // compressibility correction is on; otherwise they show a default label and a
                // dash.
                alan.Skaler[RaporAnahtarlari.TkPriebeDuz] = tk.SikisabilirlikDuzeltmesi ? Bicim(tks.PriebeN1, RaporSablonu.BicimKatsayi)
                    : RaporSablonu.Varsayilan;
                alan.Skaler[RaporAnahtarlari.TkPriebeDelAac] = tk.SikisabilirlikDuzeltmesi ? Bicim(tks.PriebeDeltaAAc, RaporSablonu.BicimAlan)
                    : OrtakDil.HesapsizTire;
                alan.Skaler[RaporAnahtarlari.TkPriebeN] = Bicim(tks.PriebeN, RaporSablonu.BicimKatsayi);
                // Per-column allowable load in tonnes times the column count gives the total,
                // which is compared with the structure load: 30 t × 120 = 3600 t against a 3000 t
                // load → sufficient.
                var tkBir = tks.QizinKn / KnTon;
                var tkTek = tkBir * p.Kolonlar.Count;
                alan.Skaler[RaporAnahtarlari.TkTasarim] = Bicim(tkBir, RaporSablonu.BicimKisa);
                // The total is shown as ultimate unit bearing × column area, so 600 kPa × 0.5 m² /
                // 9.807 ≈ 30.6 t.
                alan.Skaler[RaporAnahtarlari.TkToplam] = Bicim(tks.QultKpa * tks.AlanM2 / KnTon, RaporSablonu.BicimKisa);
                alan.Skaler[RaporAnahtarlari.TkEmniyet] = Bicim(tk.GuvenlikFaktoruSf, RaporSablonu.BicimGenel);
                alan.Skaler[RaporAnahtarlari.TkOnay] = Bicim(tkTek, RaporSablonu.BicimTam);
                var tkZemin = p.YapiYukuKpa * p.Alan.AlanM2 / KnTon;
                alan.Skaler[RaporAnahtarlari.TkSonuc] = tkTek >= tkZemin ? RaporSablonu.KapasiteYeterli : RaporSablonu.KapasiteYetersiz;
            }
            // Consolidation results are the coefficients, the drainage path and the 90% times
            // without and with columns, written through SureMetni. Each is a dash when not
            // computed, while the notes key is always set, even to an empty join.
            var drn = TasKolonDren.Hesapla(p);
            alan.Skaler[RaporAnahtarlari.TkCv] = drn.Hesaplandi ? Bicim(drn.CvM2Yil, RaporSablonu.BicimHassas) : OrtakDil.HesapsizTire;
            alan.Skaler[RaporAnahtarlari.TkCh] = drn.Hesaplandi ? Bicim(drn.ChM2Yil, RaporSablonu.BicimHassas) : OrtakDil.HesapsizTire;
            alan.Skaler[RaporAnahtarlari.TkBalZet] = drn.Hesaplandi ? Bicim(drn.DeM, RaporSablonu.BicimKatsayi) : OrtakDil.HesapsizTire;
            alan.Skaler[RaporAnahtarlari.TkBalHr] = drn.Hesaplandi ? Bicim(drn.N, RaporSablonu.BicimGenel) : OrtakDil.HesapsizTire;
            alan.Skaler[RaporAnahtarlari.TkBalF] = drn.Hesaplandi ? Bicim(drn.F, RaporSablonu.BicimHassas) : OrtakDil.HesapsizTire;
            alan.Skaler[RaporAnahtarlari.TkBalZet50] = drn.Hesaplandi ? Bicim(drn.DrenajYoluM, RaporSablonu.BicimGenel) : OrtakDil.HesapsizTire;
            alan.Skaler[RaporAnahtarlari.TkBalZet90] = drn.Hesaplandi ? SureMetni(drn.T90KolonsuzYil) : OrtakDil.HesapsizTire;
            alan.Skaler[RaporAnahtarlari.TkHizKat] = drn.Hesaplandi ? SureMetni(drn.T90KolonluYil) : OrtakDil.HesapsizTire;
            alan.Skaler[RaporAnahtarlari.TkCekmeOran] = drn.Hesaplandi ? Bicim(drn.HizKati, RaporSablonu.BicimKisa)
                : OrtakDil.HesapsizTire;
            alan.Skaler[RaporAnahtarlari.TkDrenNot] = string.Join(RaporSablonu.SatirAyiraci, drn.Notlar);
            // Consolidation-degree columns are fractions ×100, so 0.73 → 73. With no rows, each
            // column is a single dash.
            if (drn.Satirlar.Count == 0)
            {
                alan.Satirlar[RaporAnahtarlari.TkBalTablo] = [OrtakDil.HesapsizTire];
                alan.Satirlar[RaporAnahtarlari.TkBalZetSayac] = [OrtakDil.HesapsizTire];
                alan.Satirlar[RaporAnahtarlari.TkBalOrt50] = [OrtakDil.HesapsizTire];
            }
            else
            {
                alan.Satirlar[RaporAnahtarlari.TkBalTablo] = drn.Satirlar.Select(s => SureMetni(s.TYil)).ToList();
                alan.Satirlar[RaporAnahtarlari.TkBalZetSayac] = drn.Satirlar.Select(s => Bicim(s.KolonsuzU * 100.0, RaporSablonu.BicimTam)).ToList();
                alan.Satirlar[RaporAnahtarlari.TkBalOrt50] = drn.Satirlar.Select(s => Bicim(s.KolonluU * 100.0, RaporSablonu.BicimTam)).ToList();
            }
            // Gravel figures depend on Hesaplandi, while water is shown whenever it exceeds 1e-9,
            // whatever that flag says.
            var mat = MalzemeMetraji.Hesapla(p);
            alan.Skaler[RaporAnahtarlari.TkCakilHac] = mat.Hesaplandi ? Bicim(mat.CakilGevsekM3, RaporSablonu.BicimKisa) : OrtakDil.HesapsizTire;
            alan.Skaler[RaporAnahtarlari.TkCakilTon] = mat.Hesaplandi ? Bicim(mat.CakilTon, RaporSablonu.BicimKisa) : OrtakDil.HesapsizTire;
            alan.Skaler[RaporAnahtarlari.TkSu] = mat.SuM3 > 1e-9 ? Bicim(mat.SuM3, RaporSablonu.BicimKisa) : OrtakDil.HesapsizTire;
            alan.Skaler[RaporAnahtarlari.TkSuNot] = mat.SuM3 > 1e-9 ? OrtakDil.K(RaporSablonu.TkSuMizlama, Bicim(mat.SuM3, RaporSablonu.BicimKisa))
                : OrtakDil.K(RaporSablonu.TkSuYok);
        }
        else
        {
            TasKolonAlanlariniKapat(alan, p);
        }
        // vsYazildi records whether the Vs table was filled. Any other method, a null result or a
        // result with no rows falls through to VsAlanlariniKapat.
        var vsYazildi = false;
        if (p.Yontem == IyilestirmeYontemi.Enjeksiyon)
        {
            var vs = VsHedefi.Hesapla(p);
            if (vs != null && vs.Satirlar is { Count: > 0 })
            {
                alan.Satirlar[RaporAnahtarlari.EnjVsDer] = vs.Satirlar.Select(a => Bicim(a.DerinlikM, RaporSablonu.BicimDerinlik)).ToList();
                alan.Satirlar[RaporAnahtarlari.EnjVsKot] = vs.Satirlar.Select(a => Bicim(a.KotM, RaporSablonu.BicimDerinlik)).ToList();
                alan.Satirlar[RaporAnahtarlari.EnjVsTab] = vs.Satirlar.Select(a => a.Tabaka).ToList();
                alan.Satirlar[RaporAnahtarlari.EnjVsSigma] = vs.Satirlar.Select(a => TonM2(a.SigmaVefKpa)).ToList();
                // CSR is hidden only on rows without a target, and the required Vs1 and target Vs
                // appear only on rows with a target. Any state other than the two named ones is
                // labelled safe.
                alan.Satirlar[RaporAnahtarlari.EnjVsCsr] = vs.Satirlar.Select(a => a.Durum
                    != VsHedefi.SatirDurumu.Hedefsiz ? Bicim(a.Csr, RaporSablonu.BicimHassas) : OrtakDil.HesapsizTire).ToList();
                alan.Satirlar[RaporAnahtarlari.EnjVsGerVs1] = vs.Satirlar.Select(a => a.Durum
                    != VsHedefi.SatirDurumu.Hedefli ? OrtakDil.HesapsizTire : Bicim(a.GerekliVs1Ms,
                        RaporSablonu.BicimTam)).ToList();
                alan.Satirlar[RaporAnahtarlari.EnjVsHedefVs] = vs.Satirlar.Select(a => a.Durum
                    != VsHedefi.SatirDurumu.Hedefli ? OrtakDil.HesapsizTire : Bicim(a.HedefVsMs, RaporSablonu.BicimTam)).ToList();
                alan.Satirlar[RaporAnahtarlari.EnjVsDurum] = vs.Satirlar.Select(a => a.Durum switch
                {
                    VsHedefi.SatirDurumu.Hedefli => RaporSablonu.VsHedefli,
                    VsHedefi.SatirDurumu.Gosterilemez => RaporSablonu.VsGosterilemez,
                    _ => RaporSablonu.VsGuvenli
                }).ToList();
                alan.Skaler[RaporAnahtarlari.EnjVsAmaxG] = Bicim(vs.AmaxG, RaporSablonu.BicimGenel);
                alan.Skaler[RaporAnahtarlari.EnjVsMw] = Bicim(vs.Mw, RaporSablonu.BicimKisa);
                alan.Skaler[RaporAnahtarlari.EnjVsMsf] = Bicim(vs.Msf, RaporSablonu.BicimHassas);
                alan.Skaler[RaporAnahtarlari.EnjVsFs] = Bicim(vs.GerekliFs, RaporSablonu.BicimGenel);
                alan.Skaler[RaporAnahtarlari.EnjVsHedef] = Bicim(vs.HedefKatsayisi, RaporSablonu.BicimKatsayi);
                alan.Skaler[RaporAnahtarlari.EnjVsNotlar] = string.Join(RaporSablonu.SatirAyiraci, vs.Notlar);
                vsYazildi = true;
            }
        }
        if (!vsYazildi)
        {
            VsAlanlariniKapat(alan, p);
        }
        // The verdict and its warnings are taken last, after every key is written, and each
        // warning becomes one note line.
        ImalatKontrolAlanlari(alan, p);
        var hukum = SonucHukmu.Kur(p);
        alan.Skaler[RaporAnahtarlari.Sonuc] = hukum.Metin;
        foreach (var uyari in hukum.Uyarilar)
        {
            alan.Notlar.Add(OrtakDil.K(RaporSablonu.IoUyariSatiri, uyari));
        }
        return alan;
    }

    /// <summary>
    /// Sets every stone-column key to a dash and the three time-table columns to one-dash lists.
    /// The drain note names the active method when it is not stone column. For the stone-column
    /// method this runs only on the early-return path, so the fixed no-drain-result text is used.
    /// </summary>
    private static void TasKolonAlanlariniKapat(RaporAlanlari alan, ProjeModeli p)
    {
        foreach (var anahtar in new[]
        {
            RaporAnahtarlari.TkMekUyg, RaporAnahtarlari.TkMalzemeSinif, RaporAnahtarlari.TkFi,
            RaporAnahtarlari.TkGamaC, RaporAnahtarlari.TkEC, RaporAnahtarlari.TkKpc,
            RaporAnahtarlari.TkSariyat, RaporAnahtarlari.TkCakilYigin, RaporAnahtarlari.TkNsc,
            RaporAnahtarlari.TkEmnSf, RaporAnahtarlari.TkKesitCap, RaporAnahtarlari.TkKritikKot,
            RaporAnahtarlari.TkKritikKolon, RaporAnahtarlari.TkQsubHw, RaporAnahtarlari.TkQsubNsc,
            RaporAnahtarlari.TkQult, RaporAnahtarlari.TkBelirleyi, RaporAnahtarlari.TkQiz,
            RaporAnahtarlari.TkPriebe0, RaporAnahtarlari.TkPriebeMax, RaporAnahtarlari.TkPriebeDuz,
            RaporAnahtarlari.TkPriebeDelAac, RaporAnahtarlari.TkPriebeN, RaporAnahtarlari.TkCv,
            RaporAnahtarlari.TkCh, RaporAnahtarlari.TkBalZet, RaporAnahtarlari.TkBalHr,
            RaporAnahtarlari.TkBalF, RaporAnahtarlari.TkBalZet50, RaporAnahtarlari.TkBalZet90,
            RaporAnahtarlari.TkHizKat, RaporAnahtarlari.TkCekmeOran, RaporAnahtarlari.TkCakilHac,
            RaporAnahtarlari.TkCakilTon, RaporAnahtarlari.TkSu, RaporAnahtarlari.TkSuNot
        })
        {
            alan.Skaler[anahtar] = OrtakDil.HesapsizTire;
        }
        alan.Skaler[RaporAnahtarlari.TkDrenNot] = p.Yontem != IyilestirmeYontemi.TasKolon
            ? RaporSablonu.YontemDisiBas + YontemAdlari.Ad(p.Yontem) + RaporSablonu.TasKolonDisiSon
            : RaporSablonu.TasKolonDrenNotuYok;
        alan.Satirlar[RaporAnahtarlari.TkBalTablo] = [OrtakDil.HesapsizTire];
        alan.Satirlar[RaporAnahtarlari.TkBalZetSayac] = [OrtakDil.HesapsizTire];
        alan.Satirlar[RaporAnahtarlari.TkBalOrt50] = [OrtakDil.HesapsizTire];
    }

    /// <summary>
    /// Blanks the Vs target table and its scalars. The note names the active method when it is not
    /// injection. For injection this runs only when the Vs result is missing or has no rows, or on
    /// the early-return path, and then shows the not-computed text.
    /// </summary>
    private static void VsAlanlariniKapat(RaporAlanlari alan, ProjeModeli p)
    {
        foreach (var anahtar in new[]
        {
            RaporAnahtarlari.EnjVsDer, RaporAnahtarlari.EnjVsKot, RaporAnahtarlari.EnjVsTab,
            RaporAnahtarlari.EnjVsSigma, RaporAnahtarlari.EnjVsCsr, RaporAnahtarlari.EnjVsGerVs1,
            RaporAnahtarlari.EnjVsHedefVs, RaporAnahtarlari.EnjVsDurum
        })
        {
            alan.Satirlar[anahtar] = [OrtakDil.HesapsizTire];
        }
        foreach (var anahtar in new[]
        {
            RaporAnahtarlari.EnjVsAmaxG, RaporAnahtarlari.EnjVsMw, RaporAnahtarlari.EnjVsMsf,
            RaporAnahtarlari.EnjVsFs, RaporAnahtarlari.EnjVsHedef
        })
        {
            alan.Skaler[anahtar] = OrtakDil.HesapsizTire;
        }
        alan.Skaler[RaporAnahtarlari.EnjVsNotlar] = p.Yontem != IyilestirmeYontemi.Enjeksiyon
            ? RaporSablonu.YontemDisiBas + YontemAdlari.Ad(p.Yontem) + RaporSablonu.EnjeksiyonDisiSon
            : RaporSablonu.VsHesapsiz;
    }

    /// <summary>
    /// Writes production-control figures: counts come from ImalatKontrolSayilari and the
    /// percentages and limits straight from the settings. The horizontal deviation limit goes from
    /// m to cm, so 0.05 → 5.
    /// </summary>
    private static void ImalatKontrolAlanlari(RaporAlanlari alan, ProjeModeli p)
    {
        var g = p.Ayarlar;
        var sayi = ImalatKontrolSayilari.Hesapla(p);
        alan.Skaler[RaporAnahtarlari.ImDenemeAdet] = sayi.DenemeAdet.ToString(KulturInvariant);
        alan.Skaler[RaporAnahtarlari.ImDenemeNot] = RaporSablonu.DenemeNotu;
        alan.Skaler[RaporAnahtarlari.ImKarotKolonAdet] = sayi.KarotKolonAdet.ToString(KulturInvariant);
        alan.Skaler[RaporAnahtarlari.ImKarotOrani] = Bicim(g.KarotOraniYuzde, RaporSablonu.BicimGenel);
        alan.Skaler[RaporAnahtarlari.ImKolonBasinaKarot] = g.KolonBasinaKarotAdedi.ToString(KulturInvariant);
        alan.Skaler[RaporAnahtarlari.ImDuseySapma] = Bicim(g.DuseydenSapmaSiniriYuzde, RaporSablonu.BicimGenel);
        alan.Skaler[RaporAnahtarlari.ImYataySapmaCm] = Bicim(g.YataySapmaSiniriM * 100.0, RaporSablonu.BicimTam);
        alan.Skaler[RaporAnahtarlari.ImPitAdet] = sayi.PitAdet.ToString(KulturInvariant);
        alan.Skaler[RaporAnahtarlari.ImPitOrani] = Bicim(g.PitOraniYuzde, RaporSablonu.BicimGenel);
        alan.Skaler[RaporAnahtarlari.ImToplamKarot] = sayi.ToplamKarotAdet.ToString(KulturInvariant);
    }

    /// <summary>
    /// Maps the area-ratio definition to a label and a denominator. The square grid has its own
    /// denominator, while usable-area and any other definition share the area denominator. The
    /// explanation uses one template when the denominator setting is remaining soil and a plain
    /// concatenation otherwise.
    /// </summary>
    private static void ArAlanlari(RaporAlanlari alan, ProjeModeli p)
    {
        var g = p.Ayarlar;
        var (tanim, payda) = g.ArTanimi switch
        {
            ArTanimi.Karelaj => (RaporSablonu.ArTanimKarelaj, RaporSablonu.ArPaydaKarelaj),
            ArTanimi.KullanilabilirAlan => (RaporSablonu.ArTanimKullanilabilir, RaporSablonu.ArPaydaAlan),
            _ => (RaporSablonu.ArTanimDiger, RaporSablonu.ArPaydaAlan)
        };
        var kalanZemin = g.ArPaydasi == ArPaydasi.KalanZemin;
        alan.Skaler[RaporAnahtarlari.ArTanim] = tanim;
        alan.Skaler[RaporAnahtarlari.ArPayda] = payda;
        alan.Skaler[RaporAnahtarlari.ArAciklama] = kalanZemin
            ? OrtakDil.K(RaporSablonu.ArKalanZeminBicim, payda, tanim)
            : RaporSablonu.ArAciklamaBas + payda + RaporSablonu.ArAciklamaAra + tanim;
    }

    /// <summary>
    /// Returns the summed design capacities of computed groups plus the single-column design
    /// capacity for columns outside those groups. Example: 20 columns and one computed group of 12
    /// at 3000 kN, with a single-column capacity of 200 kN, give 3000 + 200 × 8 = 4600 kN. Max(0)
    /// stops the remainder going negative, and groups not computed are left out of both the sum and
    /// the count.
    /// </summary>
    public static double ToplamTasimaKn(ProjeModeli p, KapasiteSonucu kap,
        IReadOnlyList<GrupSonucu> gruplar)
    {
        int adetler = gruplar.Where(g => g.Hesaplandi).Sum(g => g.KolonAdedi);
        double ucluler = gruplar.Where(g => g.Hesaplandi).Sum(g => g.GrupTasarimKn);
        return ucluler + kap.TasarimKn * Math.Max(0, p.Kolonlar.Count - adetler);
    }

    /// <summary>
    /// Returns a single message when the check did not run or Kg cannot be evaluated. Otherwise it
    /// picks one of three verdicts: sufficient; KalanIceride zero with KalanDisarida positive; or
    /// insufficient. Counts leave out decision-excluded rows, so 14 rows with 2 excluded → 12. The
    /// excavation note, the insensitive note and the Kg line then follow, each after a line
    /// separator.
    /// </summary>
    private static string SivilasmaOzeti(SivilasmaSonucu s)
    {
        if (!s.Denetlendi)
        {
            return OrtakDil.K(RaporSablonu.SivDenetlenmedi);
        }
        if (s.KgIleDegerlendirilemez)
        {
            return OrtakDil.K(RaporSablonu.SivKgUygunsuz, s.KgUygunsuzlukNedeni);
        }
        var kaynak = OrtakDil.Metin(s.SptKotundan ? RaporSablonu.SivSptKotundan : RaporSablonu.SivTabakaOrtasindan);
        var gerekli = Bicim(s.GerekliFs, RaporSablonu.BicimKatsayi);
        // The Kg line shows the method name, Ar, the chosen Kg, and the KgBaez and KgRayamajhi
        // values side by side.
        var kg = OrtakDil.K(RaporSablonu.SivKgOzet, OrtakDil.Metin(KgYontemiAdlari.Ad(s.Yontem)),
            Bicim(s.Ar, RaporSablonu.BicimOran), Bicim(s.Kg, RaporSablonu.BicimOran),
            Bicim(s.KgBaez, RaporSablonu.BicimOran), Bicim(s.KgRayamajhi, RaporSablonu.BicimOran));
        string hukum;
        if (s.Yeterli)
        {
            hukum = OrtakDil.K(RaporSablonu.SivYeterli, s.Satirlar.Count - s.KararDisiAdet, kaynak, gerekli);
        }
        else if (s.KalanIceride == 0 && s.KalanDisarida > 0)
        {
            hukum = OrtakDil.K(RaporSablonu.SivKalanDisarida, s.KalanDisarida, kaynak, gerekli);
        }
        else
        {
            hukum = OrtakDil.K(RaporSablonu.SivYetersiz, s.Satirlar.Count - s.KararDisiAdet, kaynak, s.KalanSivilasma, gerekli);
        }
        int duyarsiz = s.DuyarsizAdet;
        var duyarsizNot = duyarsiz > 0
            ? RaporSablonu.SatirAyiraci + OrtakDil.K(RaporSablonu.SivDuyarsizNot, duyarsiz) : string.Empty;
        var yassNot = s.YassKaziKararDisiAdet > 0
            ? RaporSablonu.SatirAyiraci + OrtakDil.K(RaporSablonu.SivYassKaziNot, s.YassKaziKararDisiAdet) : string.Empty;
        return hukum + yassNot + duyarsizNot + RaporSablonu.SatirAyiraci + kg;
    }

    /// <summary>
    /// Picks the settlement wording in a fixed order: Priebe with two-layer detail, Priebe unless
    /// the approach is equivalent raft, simple ratio, equivalent raft, missing detail, and finally
    /// two-layer detail. Priebe applies only when the stone-column result is computed and PriebeN
    /// is above 1 by more than a tiny tolerance, so a factor of exactly 1.0 falls through to the
    /// modulus-based wording.
    /// </summary>
    private static string OturmaAciklamasi(ProjeModeli p, FinalZeminSonucu fin, TasKolonSonucu? tks)
    {
        var ayrinti = fin.OturmaAyrinti;
        var yaklasim = p.Ayarlar.OturmaYaklasim;
        // Modulus text: the soil and composite moduli go from kPa to MPa and are followed by their
        // ratio. A marker is added when the soil modulus was entered by hand.
        var modul = OrtakDil.K(RaporSablonu.OturmaModulBicim,
            Bicim(fin.EsKpa / 1000.0, RaporSablonu.BicimGenel),
            fin.EsElle ? OrtakDil.K(RaporSablonu.OturmaEsElle) : OrtakDil.Bos,
            Bicim(fin.EkompKpa / 1000.0, RaporSablonu.BicimGenel),
            Bicim(fin.ModulOrani, RaporSablonu.BicimHassas));
        bool priebe = tks != null && tks.Hesaplandi && tks.PriebeN > 1.000000001;
        if (priebe && yaklasim == OturmaYaklasimi.IkiKatmanli && ayrinti != null && ayrinti.Hesaplandi)
        {
            return OrtakDil.K(RaporSablonu.OturmaPriebeIkiKatman,
                Bicim(ayrinti.OncekiBolgeCm, RaporSablonu.BicimHassas), Bicim(tks!.PriebeN, RaporSablonu.BicimKatsayi),
                Bicim(ayrinti.OncekiAltCm, RaporSablonu.BicimHassas), Bicim(fin.FinalOturmaCm, RaporSablonu.BicimHassas));
        }
        if (priebe && yaklasim != OturmaYaklasimi.EsdegerRadye)
        {
            return OrtakDil.K(RaporSablonu.OturmaPriebe,
                Bicim(fin.OncekiOturmaCm, RaporSablonu.BicimGenel), Bicim(tks!.PriebeN, RaporSablonu.BicimKatsayi),
                Bicim(fin.FinalOturmaCm, RaporSablonu.BicimHassas));
        }
        if (yaklasim == OturmaYaklasimi.BasitOran)
        {
            return OrtakDil.K(RaporSablonu.OturmaBasit, modul);
        }
        if (yaklasim == OturmaYaklasimi.EsdegerRadye)
        {
            return OrtakDil.K(RaporSablonu.OturmaEsdegerRadye, Bicim(fin.FinalOturmaCm, RaporSablonu.BicimHassas), modul);
        }
        if (ayrinti == null || !ayrinti.Hesaplandi)
        {
            return OrtakDil.K(RaporSablonu.OturmaHesapsiz, modul);
        }
        return OrtakDil.K(RaporSablonu.OturmaIkiKatman,
            Bicim(ayrinti.SonrakiBolgeCm, RaporSablonu.BicimHassas), Bicim(ayrinti.SonrakiAltCm, RaporSablonu.BicimHassas),
            Bicim(fin.FinalOturmaCm, RaporSablonu.BicimHassas), modul);
    }

    /// <summary>
    /// Acceleration line with Sds, Mw and 0.4 × Sds (Sds 1.2 → 0.48). It is wrapped with the data
    /// source when one is given, or with the no-source template otherwise.
    /// </summary>
    private static string DepremOzeti(ProjeModeli p)
    {
        var g = p.Ayarlar;
        var satir = OrtakDil.K(RaporSablonu.OzetIvmeBicim, Bicim(g.Sds, RaporSablonu.BicimHassas), Bicim(g.Mw, RaporSablonu.BicimKisa),
            Bicim(0.4 * g.Sds, RaporSablonu.BicimHassas));
        return !string.IsNullOrWhiteSpace(p.VeriKaynagi)
            ? OrtakDil.K(RaporSablonu.OzetKaynak, p.VeriKaynagi!, satir)
            : OrtakDil.K(RaporSablonu.OzetYokKaynak, satir);
    }

    /// <summary>
    /// Gives the dash for non-liquefiable settlement rows and the formatted value otherwise; the
    /// caller formats the value even when it is discarded.
    /// </summary>
    internal static string SivilasmazsaTire(SivilasmaOturmasi.Satir a, string d) =>
        a.Sivilasmaz ? OrtakDil.HesapsizTire : d;

    /// <summary>
    /// Keeps the text before the first opening-parenthesis marker, found by ordinal search, so a
    /// marker at index 6 returns the first six characters. A marker at index 0, or no marker,
    /// returns the whole string, so a non-empty input never yields an empty result.
    /// </summary>
    internal static string ParantezOncesi(string a)
    {
        int paran = a.IndexOf(RaporSablonu.ParantezAc, StringComparison.Ordinal);
        return paran > 0 ? a.Substring(0, paran) : a;
    }

    /// <summary>
    /// Suffix for liquefaction rows: the row's code in parentheses when it has one, then the
    /// excluded suffix when the row is excluded for a reason other than insensitivity. Insensitive
    /// exclusions get no suffix.
    /// </summary>
    internal static string KararNotu(SivilasmaSatiri s) =>
        (s.SivilasmazKodu.Length > 0 ? RaporSablonu.ParantezAc + s.SivilasmazKodu + RaporSablonu.ParantezKapa : OrtakDil.Bos)
        + (s.KararDisi && !s.DuyarsizKararDisi ? RaporSablonu.KararDisiEki : OrtakDil.Bos);
}
