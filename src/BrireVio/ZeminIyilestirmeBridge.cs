/*
 * Converts one borehole's layers, SPT rows and analysis results, plus site, report and building
 * data, into a single DisVeri record for the ground-improvement module. VeriKur is the entry
 * point. It fills the scalar fields, attaches the header from KunyeKur and copies the foundation
 * polygon. It then adds one layer record per soil layer, sorted by top value, and one SPT record
 * per row, sorted by depth, and appends warnings last. Values stored per tf are multiplied by G,
 * and every number is rounded through Yuvarla. The class holds no state between calls.
 */
using BrireVio.Models;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace BrireVio;

/// <summary>
/// BrireVio'un sondaj + SPT + brirevio verilerini
/// "Zemin İyileştirme" modülünün ham DTO'larına dönüştüren KÖPRÜ.
///
/// Birim dönüşümleri (kritik):
/// · BrireVio.Models   : gerilmeler tf/m², birim hacim ağırlıklar tf/m³, derinlik m.
/// · Modül beklenen birimleri kPa, derinlik m, γ kN/m³.
/// · tf → kN dönüşümü: × 9.807.
/// </summary>
public static class ZeminIyilestirmeBridge
{
    /// <summary>
    /// Multiplier from tf-based units to kN-based units, for example 10 tf/m² × 9.807 = 98.07 kPa.
    /// </summary>
    private const decimal G = 9.807m; // tf ↔ kN

    /// <summary>
    /// SPT satırı açıklamasındaki belirteçlerden eleme kodu:
    /// <list type="bullet">
    ///   <item>"S" ve "PI" birlikte → "S PI"</item>
    ///   <item>yalnız "S" → "S", yalnız "PI" → "PI", hiçbiri → boş</item>
    /// </list>
    /// </summary>
    private static string ElemeKodu(string aciklama)
    {
        // Splits on single spaces only, and tokens must match exactly and case-sensitively, so "s"
        // or "SPI" set no flag; a null description yields no tokens and an empty code.
        var parcalar = (aciklama ?? string.Empty).Split(' ', System.StringSplitOptions.RemoveEmptyEntries);
        var s = parcalar.Contains("S");
        var pi = parcalar.Contains("PI");
        if (s && pi) return "S PI";
        if (s) return "S";
        return pi ? "PI" : string.Empty;
    }

    /// <summary>
    /// Tabaka eleme kodu: zemin kodu sıvılaşabilir sayılmıyorsa "S",
    /// plastisite indisi 12 veya üzerindeyse "PI"; ikisi birlikte "S PI".
    /// </summary>
    private static string TabakaElemeKodu(SoilLayer layer)
    {
        // The "S" flag is the negation of the SoilLayerRules verdict for the layer's soil code and
        // code system.
        var inceSilt = !SoilLayerRules.IsLiquefiableSoil(layer.SoilCode, layer.UseEscs);
        // The threshold is inclusive: "12" gives PI, while "11.9" or "NP" (read as 0) do not.
        var killi = PiOku(layer.PlasticityIndex) >= 12m;
        if (inceSilt && killi) return "S PI";
        if (inceSilt) return "S";
        return killi ? "PI" : string.Empty;
    }

    /// <summary>Profil girişindeki PI metni sayıya — boş, "NP" ve
    /// ayrıştırılamayan her şey sıfır.</summary>
    private static decimal PiOku(string? value)
    {
        // Blank and "NP" (any case) are both treated as zero plasticity.
        if (string.IsNullOrWhiteSpace(value) || value.Equals("NP", System.StringComparison.OrdinalIgnoreCase)) return 0m;
        // Tries the current culture first, so under a comma-decimal culture "15,5" parses directly
        // as 15.5.
        if (decimal.TryParse(value, NumberStyles.Float, CultureInfo.CurrentCulture, out var pi)) return pi;
        // Fallback: if the current culture rejects "15,5", swapping the comma for a period and
        // parsing invariantly still gives 15.5; anything else that fails becomes 0.
        return decimal.TryParse(value.Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out var p2) ? p2 : 0m;
    }

    /// <summary>Değeri double'a çevirip verilen basamağa yuvarlar (yarımlar sıfırdan uzağa).</summary>
    private static double Yuvarla(decimal deger, int basamak)
        => System.Math.Round((double)deger, basamak, System.MidpointRounding.AwayFromZero);

    /// <summary>Arsa, rapor ve yapı bilgilerinden "Dış Künye" kaydı.</summary>
    public static ZeminIyilestirme.Kopru.DisKunye KunyeKur(SiteInfo arsa, ReportGeneralSettings rapor, BuildingInfo yapi)
        => new()
        {
            Il = arsa.City, Ilce = arsa.District, Mahalle = arsa.Neighborhood,
            Pafta = arsa.Sheet, Ada = arsa.Block, Parsel = arsa.Parcel,
            Enlem = arsa.Latitude, Boylam = arsa.Longitude, AraziEgimi = arsa.Slope,
            Imar = arsa.ZoningInfo, ProjeAdi = arsa.ProjectName,
            MalSahibi = rapor.Employer,
            GeoMuhendis = rapor.GeotechnicalAuthor,
            Firma = rapor.ReportCompany,
            TemelTipi = yapi.FoundationType,
            KatAdedi = yapi.FloorCount,
        };

    /// <summary>
    /// Builds the module input for one borehole. Its parameters are water depth in m, base pressure
    /// in tf/m² and the settlement modulus in MPa. When proje is null, TasimaGamaRv stays unset and
    /// the coverage warning is skipped.
    /// </summary>
    public static ZeminIyilestirme.Kopru.DisVeri VeriKur(
        BoreholeData sondaj,
        IReadOnlyList<SptSatiri> sptler,
        bool suYok,
        decimal suDerinligiM,
        BuildingInfo yapi,
        decimal sds,
        decimal mw,
        decimal tabanBasinciTm2,
        IReadOnlyList<FoundationPlanPoint> temelPoligonu,
        SiteInfo arsa,
        ReportGeneralSettings rapor,
        decimal oturmaEsMpa,
        string kapakFotoYolu,
        ProjectData? proje = null)
    {
        // The analysis values are used even when not calculated; the missing calculation is only
        // reported as a warning further down.
        var analiz = sondaj.AnalysisResult;
        // Settlement values in cm are only rounded, while bearing capacity, subgrade modulus and
        // base pressure are scaled by G. Foundation width and length fall back to the building
        // sides when the foundation dimensions are not positive.
        var veri = new ZeminIyilestirme.Kopru.DisVeri
        {
            Kaynak = (string.IsNullOrWhiteSpace(sondaj.Name) ? "Sondaj" : sondaj.Name) + " · BrireVio",
            SuVar = !suYok,
            SuDerinligiM = Yuvarla(suDerinligiM, 2),

            // Tutulanlar tf/m² → kPa
            OncekiAniOturmaCm = Yuvarla(analiz.ImmediateSettlementCm, 3),
            OncekiKonsolidasyonOturmaCm = Yuvarla(analiz.ConsolidationSettlementCm, 3),
            OncekiTasimaGucuKpa = Yuvarla(analiz.BearingDesign * G, 2),
            OncekiYataklanmaKnM3 = Yuvarla(analiz.SubgradeModulus * G, 1),

            Sds = Yuvarla(sds, 3),
            Mw = Yuvarla(mw, 2),
            YapiYukuKpa = Yuvarla(tabanBasinciTm2 * G, 2),
            TemelDerinligiM = Yuvarla(yapi.FoundationDepth, 2),
            TemelKalinligiM = Yuvarla(yapi.FoundationThickness, 2),
            BodrumKatAdedi = yapi.BasementCount,
            TemelEnM = Yuvarla(yapi.FoundationShortSide > 0m ? yapi.FoundationShortSide : yapi.ShortSide, 2),
            TemelBoyM = Yuvarla(yapi.FoundationLongSide > 0m ? yapi.FoundationLongSide : yapi.LongSide, 2),
        };
        // oturma eşdeğer modülü MPa → kPa
        veri.OturmaEsKpa = Yuvarla(oturmaEsMpa * 1000m, 0);
        // A null photo path is stored as an empty string.
        veri.KapakFotoYolu = kapakFotoYolu ?? string.Empty;

        // "Dış Künye": arsa/rapor/yapı künyesi
        veri.Kunye = KunyeKur(arsa, rapor, yapi);

        // TBDY γ_R: BearingCapacity.UseTbdySafetyFactor TRUE ise sabit 1,4,
        // değilse kullanıcı güvenlik sayısı (en az 1)
        if (proje is not null)
            veri.TasimaGamaRv = proje.BearingCapacity.UseTbdySafetyFactor
                ? 1.4
                : Yuvarla(System.Math.Max(1m, proje.BearingCapacity.UserSafetyFactor), 3);

        // Polygon vertices keep their input order and are rounded to 3 decimals.
        foreach (var p in temelPoligonu) veri.TemelPoligonu.Add(new() { X = Yuvarla(p.X, 3), Y = Yuvarla(p.Y, 3) });

        // Layer top and bottom values are compared directly with SPT depths in metres.
        foreach (var layer in sondaj.Layers.OrderBy(x => x.TopElevation))
        {
            // The range is half-open, so with layers 0–3 and 3–6 an SPT at 3.0 counts only for the
            // second layer; a layer with no SPT rows gets TemsiliN60 = 0.
            var n60lar = sptler.Where(s => s.DerinlikM >= layer.TopElevation && s.DerinlikM < layer.BottomElevation)
                .Select(s => (double)s.N60).ToList();
            // Ad falls back to the soil code. Cohesion and unit weights are scaled by G, E by
            // 1000, and undrained strength is only rounded.
            veri.Tabakalar.Add(new()
            {
                Ad = string.IsNullOrWhiteSpace(layer.Description) ? layer.SoilCode : layer.Description,
                ZeminKodu = layer.SoilCode,
                UstDerinlikM = Yuvarla(layer.TopElevation, 2),
                AltDerinlikM = Yuvarla(layer.BottomElevation, 2),
                GamaDogalKnM3 = Yuvarla(layer.NaturalUnitWeight * G, 2),
                GamaDoygunKnM3 = Yuvarla(layer.SaturatedUnitWeight * G, 2),
                SurtunmeAcisiDerece = Yuvarla(layer.FrictionAngle, 2),
                KohezyonKpa = Yuvarla(layer.Cohesion * G, 2),
                CuKpa = Yuvarla(layer.UndrainedStrength, 2),
                EKpa = Yuvarla(layer.ElasticModulus * 1000m, 0),
                Poisson = Yuvarla(layer.PoissonRatio, 3),
                InceDaneYuzde = Yuvarla(layer.FineContent, 1),
                CvM2Yil = Yuvarla(layer.ConsolidationCoefficientCvM2Year, 3),
                SivilasmazKodu = TabakaElemeKodu(layer),
                TemsiliN60 = n60lar.Count > 0 ? System.Math.Round(n60lar.Average(), 1, System.MidpointRounding.AwayFromZero) : 0,
            });
        }

        // Every SPT row is exported once, sorted by depth, independently of the layer matching
        // above.
        foreach (var s in sptler.OrderBy(x => x.DerinlikM))
        {
            // τ_R is zeroed when CRR is not applicable; the earthquake stress is always converted.
            veri.SptKayitlari.Add(new()
            {
                DerinlikM = Yuvarla(s.DerinlikM, 2),
                N60 = Yuvarla(s.N60, 1),
                N1_60F = Yuvarla(s.N1_60F, 1),
                // CRR uygulanamadıysa τ_R sıfırlanır
                TrKpa = s.CrrUygulanabilir ? Yuvarla(s.TauRTm2 * G, 2) : 0,
                TDepremKpa = Yuvarla(s.TauDepremTm2 * G, 2),
                // Nokta başına eleme kodu
                SivilasmazKodu = ElemeKodu(s.Aciklama),
            });
        }

        // The export still goes ahead; the warning only flags that the stored analysis values may
        // be stale or zero.
        if (!analiz.Calculated)
            veri.Uyarilar.Add(QuadeLin.Ortak.OrtakDil.K("Geoteknik analiz sonuçları HESAPLANMAMIŞ görünüyor — önceki oturma/taşıma değerleri eski ya da sıfır olabilir. BrireVio sekmesinde HESAPLARI GÜNCELLE deyip yeniden çekin."));

        // Birden çok konumlu sondajda bu sondajın temel alanını ne kadar kapsadığı uyarısı
        if (proje is not null)
        {
            // Any exception in the coverage check is swallowed, so the method still returns the
            // data without that warning.
            try
            {
                // The check runs only when at least two boreholes have plan coordinates and the
                // assignment succeeds with a positive boundary area.
                if (proje.Boreholes.Count(b => b.PlanCoordinateSet) >= 2
                    && SondajAtamasi.Coz(proje) is { Basarili: true, SinirAlani: > 0 } atama)
                {
                    // The cell is matched by borehole name, ignoring case; if no cell matches,
                    // coverage is 0.
                    var buHucre = atama.Hucreler.FirstOrDefault(h => string.Equals(h.SondajAdi, sondaj.Name, System.StringComparison.OrdinalIgnoreCase));
                    // Coverage as a percentage of the boundary, for example a cell area of 30 over
                    // a boundary of 120 gives 25.
                    var oran = buHucre is null ? 0d : buHucre.Alan / atama.SinirAlani * 100d;
                    // Coverage of 99.5 or more is treated as full, so tiny area remainders raise
                    // no warning.
                    if (oran < 99.5d)
                    {
                        // Lists the other cells largest first, each with a whole-number percentage
                        // formatted in the invariant culture.
                        var diger = string.Join(", ", atama.Hucreler.Where(h => !string.Equals(h.SondajAdi, sondaj.Name, System.StringComparison.OrdinalIgnoreCase))
                            .OrderByDescending(h => h.Alan).Select(h => System.FormattableString.Invariant($"{h.SondajAdi} %{h.Alan / atama.SinirAlani * 100d:0}")));
                        // The warning is three invariant-formatted sentences joined into one
                        // message.
                        veri.Uyarilar.Add(
                            FormattableString.Invariant($"SONDAJ KAPSAMASI: '{sondaj.Name}' temelin yalnız %{oran:0}'ini kapsıyor (kalanı: {diger}). ") +
                            FormattableString.Invariant($"İyileştirme kararı (kolon boyu, aralık, ar) BÜTÜN alan için bu profile göre verilir. ") +
                            FormattableString.Invariant($"Kritik bölgeyi ayrıca o sondajla koşup karşılaştırın; gerekirse bölge bölge ayrı yerleşim kuralı kurun."));
                    }
                }
            }
            catch
            {
                // Kapsama uyarısı isteğe bağlı; hata veri aktarımını kesmez.
            }
        }

        // Returns the filled record, with the warnings collected in Uyarilar.
        return veri;
    }

    /// <summary>Düz SPT kayıt tipi
    /// (DerinlikM = m; N60/N1_60F boyutsuz; tauR/tauDeprem tf/m²).</summary>
    public sealed record SptSatiri(decimal DerinlikM, decimal N60, decimal N1_60F, decimal TauRTm2, decimal TauDepremTm2,
        bool CrrUygulanabilir, string Aciklama = "");
}
