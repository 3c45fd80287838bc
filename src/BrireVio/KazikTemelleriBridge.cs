/*
 * Builds one KazikDisVeri transfer object for the pile module from a borehole, its
 * SPT/liquefaction rows, building data, foundation polygon, column reactions, u(z) envelopes and
 * optional site, report and project data. VeriKur is the single entry point. It reads the
 * borehole's AnalysisResult and the settlement settings, multiplies tf-based quantities by G to
 * get kN-based ones, and rounds most values through Yuvarla before storing them. Layer N60
 * averages draw on one list that merges caller SPT rows with the borehole's own SPT records.
 * Warnings pile up in Uyarilar as each section is filled.
 */
using System.Globalization;
using QuadeLin.Ortak;
using BrireVio.Models;
using KazikTemelleri.Kopru;

namespace BrireVio;

/// <summary>
/// Brirevio tiplerini (BoreholeData, ProjectData, FoundationPlanPoint…)
/// kazık modülünün KazikDisVeri aktarım tipine çevirir.
/// </summary>
public static class KazikTemelleriBridge
{
    /// <summary>
    /// Converts tf-based values to kN-based ones, e.g. a base pressure of 10 tf/m² becomes 98.07
    /// kPa after rounding to two digits.
    /// </summary>
    private static readonly decimal G = 9.807m;

    /// <summary>Plastisite indisi metnini sayıya çevirir; boş, "NP" ya da
    /// okunamayan değer 0 döner.</summary>
    private static double PiSayisi(string metin)
    {
        // Blank text and "NP" (any case, surrounding spaces ignored) both give 0.
        if (string.IsNullOrWhiteSpace(metin)) return 0;
        if (metin.Trim().Equals("NP", StringComparison.OrdinalIgnoreCase)) return 0;

        // Commas become dots so that "12,5" parses as 12.5 under the invariant culture. Text that
        // still fails to parse gives 0 instead of throwing.
        return decimal.TryParse(metin.Replace(',', '.'),
                   NumberStyles.Any, CultureInfo.InvariantCulture, out var d)
            ? (double)d
            : 0;
    }

    /// <summary>
    /// Converts to double before rounding, and midpoints round away from zero, so 1.25 at one digit
    /// becomes 1.3.
    /// </summary>
    private static double Yuvarla(decimal deger, int basamak) =>
        Math.Round((double)deger, basamak, MidpointRounding.AwayFromZero);

    /// <summary>
    /// Sıvılaşma tablosundan bir satır: derinlik, güvenlik sayısı, sonuç ve gerekçe.
    /// N60 verilmişse tabaka ortalamasına katılır.
    /// </summary>
    public sealed record SptSatiri(decimal DerinlikM, decimal GuvenlikSayisi,
                                    bool FsUygulanabilir, string Sonuc, string Gerekce,
                                    decimal N60 = 0m);

    /// <summary>'Sahaya Özel Davranış' analizindeki u(z) zarflarından gelen bir dizi.</summary>
    public sealed record ZarfSatiri(string Ad,
                                     IReadOnlyList<(double ZM, double UM)> Noktalar);

    /// <summary>
    /// Dereferences sondaj, its AnalysisResult, sptler, temelPoligonu, zarflar and yapi without
    /// null checks. A null kolonReaksiyonlari is treated as empty. A null arsa or raporGenel leaves
    /// those text fields untouched. A null proje skips the borehole coverage check.
    /// </summary>
    public static KazikDisVeri VeriKur(
        BoreholeData sondaj,
        IReadOnlyList<SptSatiri> sptler,
        bool suYok,
        decimal suDerinligiM,
        decimal sds,
        decimal mw,
        decimal tabanBasinciTm2,
        IReadOnlyList<FoundationPlanPoint> temelPoligonu,
        IReadOnlyList<ZarfSatiri> zarflar,
        BuildingInfo yapi,
        IReadOnlyList<TwoDStructuralReactionElement> kolonReaksiyonlari = null,
        SettlementSettings ayarlar = null,                 // null ⇒ yeni örnek
        string yerelZeminSinifi = "",
        string dts = "",
        string bys = "",
        SiteInfo arsa = null,              // il/ilçe/mahalle, pafta/ada/parsel
        ReportGeneralSettings raporGenel = null,   // hazırlayan/firma/müellif
        ProjectData proje = null)          // sondaj kapsaması denetimi için (Voronoi)
    {
        var analiz = sondaj.AnalysisResult;
        ayarlar ??= new SettlementSettings();
        // Caller rows with positive N60 go in first. Borehole records are added later only at
        // depths not already present, so at a shared depth the caller's value wins.
        var n60Kayitlari = new List<(decimal derinlik, decimal n60)>();
        foreach (var satir in sptler)
            if (satir.N60 > 0) n60Kayitlari.Add((satir.DerinlikM, satir.N60));

        // Averages the N60 values whose depth lies in [top, bottom), so a record exactly on a
        // boundary counts for the lower layer. For values 12 and 15 this gives 13.5, and a layer
        // with no records gets 0. The list is captured by reference, so the borehole records added
        // before the layer loop are included.
        double tabakaN60Ortalamasi(SoilLayer layer)
        {
            var n60Ler = n60Kayitlari
                .Where(x => x.derinlik >= layer.TopElevation && x.derinlik < layer.BottomElevation)
                .Select(x => (double)x.n60)
                .ToList();
            return n60Ler.Count > 0 ? Math.Round(n60Ler.Average(), 1, MidpointRounding.AwayFromZero) : 0;
        }

        // A blank borehole name falls back to "Sondaj". Foundation sides fall back to the building
        // sides when they are not positive. Bys becomes 0 if it is not an integer. The circular
        // diameter is set only when the trimmed type equals "Dairesel Tekil" exactly. Elastic
        // modulus goes from MPa to kPa, and immediate settlement goes from cm to m.
        var kdv = new KazikDisVeri
        {
            Kaynak = $"{(string.IsNullOrWhiteSpace(sondaj.Name) ? "Sondaj" : sondaj.Name)} · BrireVio",
            SuVar = !suYok,
            SuDerinligiM = Yuvarla(suDerinligiM, 2),
            Sds = Yuvarla(sds, 3),
            Mw = Yuvarla(mw, 2),
            YerelZeminSinifi = (yerelZeminSinifi ?? "").Trim(),
            Dts = (dts ?? "").Trim(),
            Bys = int.TryParse((bys ?? "").Trim(), out var _bys) ? _bys : 0,
            TabanBasinciKpa = Yuvarla(tabanBasinciTm2 * G, 2), // tf/m2 → kPa
            AniOturmaCm = Yuvarla(analiz.ImmediateSettlementCm, 3),
            KonsolidasyonOturmaCm = Yuvarla(analiz.ConsolidationSettlementCm, 3),
            YataklanmaKnM3 = Yuvarla(analiz.SubgradeModulus * G, 1), // tf/m3 → kN/m3
            TemelDerinligiM = Yuvarla(yapi.FoundationDepth, 2),
            TemelKalinligiM = Yuvarla(yapi.FoundationThickness, 2),
            BodrumKatAdedi = yapi.BasementCount,
            KoordinatCercevesi = "radye ağırlık merkezi (0,0)",
            TemelBM = Yuvarla(yapi.FoundationShortSide > 0m ? yapi.FoundationShortSide : yapi.ShortSide, 3),
            TemelLM = Yuvarla(yapi.FoundationLongSide > 0m ? yapi.FoundationLongSide : yapi.LongSide, 3),
            YapiAgirligiKn = Yuvarla(yapi.BuildingWeight * G, 1),
            AniOturmaM = Yuvarla(analiz.ImmediateSettlementCm / 100m, 5),
            TemelTipi = (yapi.FoundationType ?? "").Trim(),
            DaireselTemelCapM = (yapi.FoundationType ?? "").Trim() == "Dairesel Tekil"
                ? Yuvarla(yapi.CircularFoundationDiameter, 3) : 0.0,
            AniOturmaPoisson = Yuvarla(ayarlar.WeightedAveragePoissonRatio, 4),
            AniOturmaEsKpa = Yuvarla(ayarlar.WeightedAverageElasticModulus * 1000m, 1), // MPa→kPa
            SikisabilirKalinlikM = Yuvarla(ayarlar.CompressibleThickness, 3),
        };

        // Polygon vertices are kept in input order and rounded to three decimals.
        foreach (var p in temelPoligonu)
            kdv.TemelPoligonu.Add(new KazikDisNokta(Yuvarla(p.X, 3), Yuvarla(p.Y, 3)));

        // Bütün kuvvetleri sıfır olan reaksiyonlar aktarılmaz.
        foreach (var k in kolonReaksiyonlari ?? Array.Empty<TwoDStructuralReactionElement>())
        {
            // The skip checks only N, F2 and F3, so a reaction that carries only moments is
            // dropped. F2 maps to Hx and F3 maps to Hy.
            if (k.NormalForce == 0 && k.F2 == 0 && k.F3 == 0) continue;
            kdv.KolonYukleri.Add(new KazikDisKolon
            {
                Ad = string.IsNullOrWhiteSpace(k.Name) ? k.SourceName : k.Name,
                XM = Yuvarla(k.CenterX, 3),
                YM = Yuvarla(k.CenterY, 3),
                NKn = Yuvarla(k.NormalForce * G, 2),
                HxKn = Yuvarla(k.F2 * G, 2),
                HyKn = Yuvarla(k.F3 * G, 2),
                MxKnM = Yuvarla(k.AppliedMomentX * G, 2),
                MyKnM = Yuvarla(k.AppliedMomentY * G, 2),
            });
        }

        // This note is added only when at least one reaction was transferred, with the count
        // filled into {0}.
        if (kdv.KolonYukleri.Count > 0)
            kdv.Uyarilar.Add(OrtakDil.K("{0} kolon/perde reaksiyonu 2B oturma modülünden aktarıldı (tf → kN ×9,81). KONUMLAR RADYE AĞIRLIK MERKEZİNE göredir — temel alanını modülde kendi DXF'inizden yüklerseniz örtüşmezler. Bu tablo hangi KOMBİNEZONA aitse kazık modülünde de o hâle karşılık gelir — modülün YÜKLER ekranında hangi hâle yazıldığını denetleyin.",
                kdv.KolonYukleri.Count));

        // SPT tablosu listesi (kullanıcının girdiği) + ölçülen NSPT — aynı derinlik bir kez alınır.
        foreach (var spt in sondaj.SptRecords)
            if (spt.N60 > 0 && !n60Kayitlari.Any(x => x.derinlik == spt.Elevation))
                n60Kayitlari.Add((spt.Elevation, spt.N60));

        // Layers are emitted sorted by top depth. Unit weights are converted with G but undrained
        // strength is not. OCR is always 0. Double drainage is detected by the drainage text
        // containing "Çift", ignoring case.
        foreach (var tabaka in sondaj.Layers.OrderBy(l => l.TopElevation))
        {
            kdv.Tabakalar.Add(new KazikDisTabaka
            {
                Ad = string.IsNullOrWhiteSpace(tabaka.Description) ? tabaka.SoilCode : tabaka.Description,
                ZeminKodu = tabaka.SoilCode,
                UstDerinlikM = Yuvarla(tabaka.TopElevation, 2),
                AltDerinlikM = Yuvarla(tabaka.BottomElevation, 2),
                GamaDogalKnM3 = Yuvarla(tabaka.NaturalUnitWeight * G, 2),
                GamaDoygunKnM3 = Yuvarla(tabaka.SaturatedUnitWeight * G, 2),
                CuKpa = tabaka.UndrainedStrength > 0 ? Yuvarla(tabaka.UndrainedStrength, 2) : 0.0,
                PhiDerece = Yuvarla(tabaka.FrictionAngle, 2),
                EKpa = Yuvarla(tabaka.ElasticModulus * 1000m, 0),
                N60 = tabakaN60Ortalamasi(tabaka),
                Ocr = 0.0,
                CvM2Yil = Yuvarla(tabaka.ConsolidationCoefficientCvM2Year, 4),
                CiftDrenaj = (tabaka.ConsolidationDrainageCondition ?? "").Contains("Çift", StringComparison.OrdinalIgnoreCase),
                PlastisiteIndisi = PiSayisi(tabaka.PlasticityIndex),
            });
        }

        // A point counts as liquefied only when Sonuc is exactly "Sıvılaşma riski" (ordinal
        // comparison). When the safety factor does not apply it is stored as 0.
        foreach (var satir in sptler.OrderBy(s => s.DerinlikM))
        {
            kdv.SivilasmaNoktalari.Add(new KazikDisSivilasma
            {
                DerinlikM = Yuvarla(satir.DerinlikM, 2),
                Sivilasti = string.Equals(satir.Sonuc, "Sıvılaşma riski", StringComparison.Ordinal),
                Sonuc = satir.Sonuc,
                Gerekce = satir.Gerekce,
                GuvenlikSayisi = satir.FsUygulanabilir ? Yuvarla(satir.GuvenlikSayisi, 3) : 0.0,
            });
        }

        foreach (var zarf in zarflar)
        {
            // Envelopes with fewer than two points are skipped. Kept points round depth to 3
            // digits and displacement to 6.
            if (zarf.Noktalar.Count < 2) continue;
            var z = new KazikDisZarf { Ad = zarf.Ad };
            foreach (var (zM, uM) in zarf.Noktalar)
                z.Noktalar.Add(new KazikDisZarfNokta(Math.Round(zM, 3, MidpointRounding.AwayFromZero),
                                                     Math.Round(uM, 6, MidpointRounding.AwayFromZero)));
            kdv.ZarfKayitlari.Add(z);
        }

        // Added when the analysis is flagged as not calculated, because the settlement values
        // copied above may then be stale or zero.
        if (!analiz.Calculated)
            kdv.Uyarilar.Add(OrtakDil.K("Geoteknik analiz sonuçları HESAPLANMAMIŞ görünüyor — oturma değerleri (negatif sürtünme önerisinin kaynağı) eski ya da sıfır olabilir. BrireVio sekmesinde HESAPLARI GÜNCELLE deyip yeniden çekin."));

        if (arsa != null)
        {
            // Each null site field becomes an empty string, so the receiver never gets null text
            // from this block.
            kdv.ProjeAdi = arsa.ProjectName ?? "";
            kdv.Il   = arsa.City ?? "";
            kdv.Ilce = arsa.District ?? "";
            kdv.Mahalle = arsa.Neighborhood ?? "";
            kdv.Pafta = arsa.Sheet ?? "";
            kdv.Ada = arsa.Block ?? "";
            kdv.Parsel = arsa.Parcel ?? "";
            kdv.ArsaAlaniM2 = arsa.Area ?? "";
            kdv.Enlem = arsa.Latitude ?? "";
            kdv.Boylam = arsa.Longitude ?? "";
            kdv.ArsaEgimi = arsa.Slope ?? "";
        }

        if (raporGenel != null)
        {
            kdv.Muellif = raporGenel.GeotechnicalAuthor ?? "";
            kdv.Firma = raporGenel.ReportCompany ?? "";
            kdv.Isveren = raporGenel.Employer ?? "";
            kdv.Mimar = raporGenel.Architect ?? "";
            kdv.InsaatMuhendisi = raporGenel.CivilEngineer ?? "";
            kdv.JeolojiMuhendisi = raporGenel.Geologist ?? "";
            kdv.JeofizikMuhendisi = raporGenel.Geophysicist ?? "";
            // The date is always written day.month.year with literal dots.
            kdv.RaporTarihi = raporGenel.ReportDate.ToString("dd.MM.yyyy");
            kdv.YapiKullanimi = raporGenel.BuildingUse ?? "";
            kdv.TasiyiciSistem = raporGenel.StructuralSystem ?? "";
        }

        // Exactly one of the two envelope messages is always added, based on how many envelopes
        // survived the filter.
        if (kdv.ZarfKayitlari.Count == 0)
            kdv.Uyarilar.Add(OrtakDil.K("Sahaya Özel Davranış Analizinden u(z) zarfı ALINAMADI (analiz koşulmamış ya da kazık çıktı derinlikleri tanımsız). Yöntem III için ya o analizi koşup yeniden çekin, ya da kazık modülünde 'Depremli — kestirim' senaryosunu (Nikolaou) kullanın."));
        else
            kdv.Uyarilar.Add(OrtakDil.K("Yöntem III zarfları aktarıldı: {0} kayıt. Kazık modülünde kinematik hesap DOSYA İSTEMEZ.", kdv.ZarfKayitlari.Count));

        // SONDAJ KAPSAMASI (Voronoi): seçilen sondajın hücresi temel alanının tamamını
        // kapsamıyorsa, kalan alanı paylaşan sondajlarla birlikte uyarı eklenir.
        try
        {
            // The coverage check runs only when at least two boreholes have plan coordinates. Any
            // exception inside it is swallowed, and the object is returned without a coverage
            // warning.
            if (proje is not null && proje.Boreholes.Count(b => b.PlanCoordinateSet) >= 2)
            {
                var atama = SondajAtamasi.Coz(proje);
                if (atama.Basarili && atama.SinirAlani > 0)
                {
                    var kendi = atama.Hucreler.FirstOrDefault(h => string.Equals(
                        h.SondajAdi, sondaj.Name, StringComparison.OrdinalIgnoreCase));
                    // A borehole with no matching cell (name compared ignoring case) counts as 0%.
                    // A cell of 60 m² in a 200 m² boundary gives 30%.
                    var kendiOrani = kendi is null ? 0 : kendi.Alan / atama.SinirAlani * 100.0;
                    // Values below 99.5% raise the warning, so rounding noise near full coverage
                    // does not.
                    if (kendiOrani < 99.5)
                    {
                        // The other boreholes are listed largest share first, each with its
                        // whole-number percentage formatted invariantly.
                        var onceler = atama.Hucreler
                            .Where(h => !string.Equals(h.SondajAdi, sondaj.Name,
                                StringComparison.OrdinalIgnoreCase))
                            .OrderByDescending(h => h.Alan)
                            .Select(h => FormattableString.Invariant($"{h.SondajAdi} %{h.Alan / atama.SinirAlani * 100:0}"));
                        kdv.Uyarilar.Add(
                            FormattableString.Invariant($"SONDAJ KAPSAMASI: '{sondaj.Name}' temelin yalnız %{kendiOrani:0}'ini kapsıyor ") +
                            FormattableString.Invariant($"(kalanı: {string.Join(", ", onceler)}). Kazık çözümü BÜTÜN kazıkları bu profille ") +
                            FormattableString.Invariant($"koşar; farklı bölgedeki kazıkların zemini başka bir sondajdan gelir. Kritik bölgeyi ") +
                            FormattableString.Invariant($"ayrıca o sondajla koşup karşılaştırın."));
                    }
                }
            }
        }
        catch
        {
        }

        // The caller receives the fully populated object. The coverage warning may be absent if
        // the check was skipped or failed.
        return kdv;
    }
}
