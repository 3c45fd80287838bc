namespace BrireVio;

/// <summary>
/// BrireVio proje verisinden CPT raporlama modülünün DIŞ girdisini kuran köprü.
/// Proje modelini salt okuyarak <c>CptDisVeri</c> üretir. Birimler: gerilim t/m² → kPa
/// (×9,807), birim hacim ağırlık t/m³ → kN/m³ (×9,807); tabakalar üst derinliğe göre
/// sıralı verilir.
/// </summary>
public static class CptBridge
{
    /// <summary>ton-kuvvet → kN (standart yerçekimi).</summary>
    private const double G = 9.807;

    /// <summary>ProjectData'dan dış veriyi kurar; rapor sondajı yoksa veya tabakası yoksa null döner.</summary>
    public static QuadeLin.Cpt.Kopru.CptDisVeri VeriKur(BrireVio.Models.ProjectData p, string kaynak)
    {
        System.ArgumentNullException.ThrowIfNull(p);
        BrireVio.Models.BoreholeData? bh = YeraltiSuyu.RaporSondaji(p);
        // Null means there is nothing to report, either because there is no report borehole or
        // because it has no layers.
        if (bh == null || bh.Layers.Count == 0) return null;

        BrireVio.Models.SiteInfo site = p.Site ?? new();
        BrireVio.Models.BuildingInfo b = p.Building ?? new();
        BrireVio.Models.ReportGeneralSettings reportGen = p.Report?.General ?? new();
        BrireVio.Models.SoilSettings soil = p.Soil ?? new();

        // The header comes from KunyeKur, so it matches the header built on its own from the same
        // project.
        QuadeLin.Cpt.Proje.CptKunye kunye = KunyeKur(p);

        var d = new QuadeLin.Cpt.Kopru.CptDisVeri
        {
            Kaynak = kaynak, ProjeAdi = kunye.ProjeAdi, IlIlce = kunye.IlIlce, AdaParsel = kunye.AdaParsel,
            Isveren = kunye.Isveren, Muellif = kunye.Muellif,
            SondajAdi = bh.Name ?? string.Empty,
            SondajAgziKotu = (double)bh.TopElevation, // m
            YassDerinligi = (double?)YeraltiSuyu.Derinlik(p, bh), // m, yoksa null
        };
        if (d.YassDerinligi is null) d.KabukNotlari.Add(
            "GR: yeraltı suyu YOK (sondaj/proje ayarı); CPT sıvılaşma hesabı su olmadan anlamsızdır — modül uyarır.");

        int gfcElli = 0;
        // Tabakalar üst derinliğe göre sıralanarak verilir.
        foreach (BrireVio.Models.SoilLayer gl in bh.Layers.OrderBy(x => x.TopElevation))
        {
            // A fines content of zero or less becomes null, which leaves the fines estimate to the
            // CPT module.
            double? finesYm = gl.FineContent > 0 ? (double)gl.FineContent : null; // SoilLayer.FineContent
            // Only an exact 5 is counted, so a measured 5% is reported as a default too.
            if (gl.FineContent == 5m) gfcElli++; // GR varsayılan ince dane oranı (%5)
            d.Tabakalar.Add(new QuadeLin.Cpt.Yorum.ZeminTabakasi
            {
                Ad = !string.IsNullOrWhiteSpace(gl.Description) ? gl.Description!.Trim() : (gl.SoilCode ?? string.Empty), // SoilLayer.Description, SoilCode
                UstDerinlik = (double)gl.TopElevation, AltDerinlik = (double)gl.BottomElevation, // m · SoilLayer.TopElevation, BottomElevation
                GammaKNm3 = (double)gl.NaturalUnitWeight * G, // t/m³ → kN/m³ · SoilLayer.NaturalUnitWeight
                GammaSatKNm3 = (double)gl.SaturatedUnitWeight * G, // SoilLayer.SaturatedUnitWeight
                PlastisiteIndisi = Sayi(gl.PlasticityIndex), // SoilLayer.PlasticityIndex (metin) → Sayi
                InceDaneYuzdesi = finesYm, // SoilLayer.FineContent; 0 → null
            });
        } // foreach SoilLayer
        if (gfcElli > 0) d.KabukNotlari.Add(
            $"{gfcElli} tabakada ince dane oranı GR varsayılanı (%5) ile geldi; ölçülmüş FC değilse CPT'nin kendi Ic tabanlı FC kestirimi esas alınmalıdır.");

        // Sismik (AFAD) — seçili yer hareketi düzeyi
        BrireVio.Models.AfadReportSettings afad = p.Report?.Afad ?? new();
        // An unrecognised or empty level falls back to Dd2. If the chosen level's parameters are
        // null, a default instance is used, so its Pga of 0 becomes a null PgaG.
        BrireVio.Models.AfadLevelParameters lvl = afad.SelectedGroundMotionLevel switch // AFAD.DD-1..4
        {
            "DD-1" => afad.Dd1, "DD-3" => afad.Dd3, "DD-4" => afad.Dd4, _ => afad.Dd2,
        } ?? new(); // (null ise default)
        d.PgaG = lvl.Pga > 0 ? (double)lvl.Pga : null; // Pga g · AfadLevelParameters.Pga
        d.Sds = soil.Sds > 0 ? (double)soil.Sds : null; // SoilSettings.Sds
        d.Mw = soil.Mw > 0 ? (double)soil.Mw : null; // SoilSettings.Mw
        // With SDS = 0.75, the suggested amax/g is 0.4 × 0.75 = 0.3.
        if (d.PgaG is null)
            d.KabukNotlari.Add("PGA AFAD bölümünde girilmedi" + (d.Sds is not null
                ? $" (seçili düzey {afad.SelectedGroundMotionLevel}); GR sözleşmesi amax/g = 0,4·SDS = {0.4 * d.Sds.Value:0.###} kullanılabilir — CPT modülü karar verir."
                : " ve SDS yok; CPT sıvılaşması için amax elle girilmelidir."));
        else d.KabukNotlari.Add(
            $"PGA = {d.PgaG:0.###} g ({afad.SelectedGroundMotionLevel}, AFAD); GR'nin kendi SPT sıvılaşması 0,4·SDS kullanır — fark CPT raporunda belirtilmelidir.");
        if (d.Mw is null) d.KabukNotlari.Add("Mw girilmedi (Zemin ayarları).");

        // Temel / taban basıncı (plan = temel veya yapı)
        double short_ = b.FoundationShortSide > 0 ? (double)b.FoundationShortSide : (double)b.ShortSide; // BuildingInfo.FoundationShortSide, ShortSide (m)
        double long_ = b.FoundationLongSide > 0 ? (double)b.FoundationLongSide : (double)b.LongSide; // BuildingInfo.FoundationLongSide, LongSide
        // Short and long sides are sorted here, so reversed input still gives B ≤ L. For example,
        // 12 and 8 give B = 8 and L = 12.
        d.TemelB = short_ > 0 ? Math.Min(short_, long_) : null; // m · TemelB = MIN(short,long)
        d.TemelL = long_ > 0 ? Math.Max(short_, long_) : null; // m · TemelL = MAX(short,long)
        // Foundation depth is copied as given; zero stays zero and is not turned into null.
        d.TemelDf = (double)b.FoundationDepth; // m · BuildingInfo.FoundationDepth
        // Maximum pressure wins when enabled and positive, then average pressure when enabled and
        // positive, then the building average.
        decimal qd = reportGen.UseMaximumBasePressure && reportGen.MaximumBasePressure > 0 // ReportGeneralSettings.MaximumBasePressure
            ? reportGen.MaximumBasePressure // ReportGeneralSettings.MaximumBasePressure
            : reportGen.UseAverageBasePressure && reportGen.AverageBasePressure > 0 // ReportGeneralSettings.AverageBasePressure
                ? reportGen.AverageBasePressure // ReportGeneralSettings.AverageBasePressure
                : b.AveragePressure; // BuildingInfo.AveragePressure
        // Example: 15 t/m² × 9.807 = 147.105 kPa. A value of zero or less gives null.
        d.TabanBasinciKPa = qd > 0 ? (double)qd * G : null; // t/m² → kPa
        if (d.TabanBasinciKPa is null) d.KabukNotlari.Add("Taban basıncı girilmedi (Yapı bilgileri / rapor ayarı).");
        // This note appears only when both foundation sides are missing. If just one is missing,
        // the plan side fills that side with no note.
        if (b.FoundationShortSide <= 0 && b.FoundationLongSide <= 0) // (plan boyutları fallback)
            d.KabukNotlari.Add("Temel boyutu girilmedi; yapı plan boyutları (B×L) temel boyutu olarak alındı.");

        // Oturma — toplam izin verilen öncelikli, yoksa izin verilen oturma
        BrireVio.Models.SettlementSettings st = p.Settlement ?? new(); // ProjectData.Settlement
        // Total allowable settlement is used first; the plain allowable value is used only when
        // the total is not positive.
        decimal allow = st.TotalAllowableSettlementCm > 0 ? st.TotalAllowableSettlementCm : st.AllowableSettlementCm; // SettlementSettings
        // Example: 2.5 cm gives 25 mm.
        d.IzinVerilenOturmaMm = allow > 0 ? (double)allow * 10 : null; // cm → mm
        if (d.IzinVerilenOturmaMm is null) d.KabukNotlari.Add("İzin verilen oturma sınırı bulunamadı; CPT modülü kendi varsayılanını kullanır.");
        return d;
    }

    /// <summary>BrireVio proje verisinden CPT rapor künyesini kurar.</summary>
    public static QuadeLin.Cpt.Proje.CptKunye KunyeKur(BrireVio.Models.ProjectData p)
    {
        System.ArgumentNullException.ThrowIfNull(p);
        BrireVio.Models.SiteInfo site = p.Site ?? new();
        BrireVio.Models.ReportGeneralSettings settings = p.Report?.General ?? new();

        var kunye = new QuadeLin.Cpt.Proje.CptKunye();
        var projectName = (site.ProjectName ?? string.Empty).Trim(); // SiteInfo.ProjectName (→ CptKunye.ProjeAdi)
        kunye.ProjeAdi = projectName;
        kunye.IlIlce = Birlestir(" / ", site.City, site.District); // SiteInfo.City, .District
        kunye.AdaParsel = Birlestir(" / ", site.Block, site.Parcel); // SiteInfo.Block, .Parcel
        kunye.Isveren = (settings.Employer ?? string.Empty).Trim(); // ReportGeneralSettings.Employer (→ CptKunye.Isveren)
        kunye.Muellif = (settings.GeotechnicalAuthor ?? string.Empty).Trim(); // ReportGeneralSettings.GeotechnicalAuthor (→ CptKunye.Muellif)
        return kunye;
    }

    /// <summary>Metni virgülü ondalık ayraç sayarak kültürden bağımsız (InvariantCulture) okur;
    /// boş, okunamayan veya negatif değerde null döner.</summary>
    private static double? Sayi(string? metin)
    {
        if (string.IsNullOrWhiteSpace(metin)) return null;
        // Only commas become dots, so text with a thousands separator such as "1,234.5" turns into
        // "1.234.5", fails to parse and returns null.
        return double.TryParse(metin.Trim().Replace(',', '.'), System.Globalization.NumberStyles.Float,
                   System.Globalization.CultureInfo.InvariantCulture, out double v) && v >= 0 ? v : null;
    }

    /// <summary>Boş olmayan parçaları kırpıp ayraçla birleştirir; hepsi boşsa string.Empty.</summary>
    private static string Birlestir(string ayrac, params string[] parcalar)
    {
        // Empty parts are dropped, so no separator is left dangling. For example, City "Ankara"
        // with an empty District gives "Ankara".
        return string.Join(ayrac, parcalar.Where(x => !string.IsNullOrWhiteSpace(x)).Select(x => x.Trim()));
    }
}
