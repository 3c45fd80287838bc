using QuadeLin.Ortak;
using BrireVio.Models;

namespace BrireVio;

/// <summary>
/// BrireVio'daki sondaj zemin profilini ve rapor kimliğini Şev Kesiti Analizi
/// (RENVEFEN) modülünün veri modeline aktaran ince çeviri katmanı. UI'siz.
/// </summary>
public static class SlopeBridge
{
    /// <summary>
    /// Aktarımın kapsamını mühendise açıklayan not: yalnız malzemeler geçer,
    /// kesit geometrisi geçmez.
    /// </summary>
    public const string GeometriNotu =
        "Sondaj profilinden yalnızca MALZEMELER aktarılır (ad, γ, γdoygun, c′, φ′, "
      + "cu; PLAXIS için E ve ν). Kesit geometrisi ve bölge-malzeme eşleşmesi şev "
      + "modülünde çizilir: tek bir düşey sondajdan iki boyutlu kesit üretilemez.";

    /// <summary>
    /// BrireVio'daki zemin satırlarını şev kesiti zemin tabakalarına çevirir.
    /// İki modül aynı adı taşıyan iki <c>SoilLayer</c> sınıfı kullandığından burada
    /// tam ad yazılır.
    /// </summary>
    public static List<Renvefen.Core.SoilLayer> ZeminleriCevir(
        IEnumerable<Iksa.Core.Services.DisZeminTabakasi> tabakalar)
    {
        // Layers are numbered 1.. in input order. No sorting or thickness filtering is done here,
        // unlike CiviTabakalari.
        var sonuc = new List<Renvefen.Core.SoilLayer>();
        int no = 1;
        foreach (var satir in tabakalar)
        {
            // The colour index is zero-based, so the palette starts at its first entry. Zero or
            // negative E and ν outside (0, 0.5) become 0. Example: 25000 kPa becomes 25 MPa.
            sonuc.Add(new Renvefen.Core.SoilLayer
            {
                Number = no,
                Name = string.IsNullOrWhiteSpace(satir.Ad) ? $"Tabaka {no}" : satir.Ad,
                Kind = Renvefen.Core.MaterialKind.Soil,
                UnitWeight = satir.DogalBirimAgirlikKNm3,
                SaturatedUnitWeight = satir.DoygunBirimAgirlikKNm3,
                Cohesion = satir.EfektifKohezyonKPa,
                FrictionAngle = satir.IcselSurtunmeAcisiDerece,
                UndrainedShearStrength = satir.DrenajsizKaymaDayanimiKPa,
                StrengthModel = satir.Drenajsiz ? Renvefen.Core.StrengthModel.Undrained : Renvefen.Core.StrengthModel.Drained,
                ArgbColor = Renk(no - 1),
                // Rapor'da elastisite modülü kPa, Poisson oranı ise 0–0,5 aralığında
                // bir değerdir. RENVEFEN tarafında MPa ve ham oran istendiğinden dönüşüm
                // ve aralık denetimi burada yapılır; geçersiz değer 0 (aktarılmadı)
                // olur — PLAXIS'e uydurulmuş E/ν yazılmaz.
                ElasticModulusMpa = satir.ElastisiteModuluKPa > 0 ? satir.ElastisiteModuluKPa / 1000.0 : 0.0,
                PoissonRatio = satir.PoissonOrani > 0 && satir.PoissonOrani < 0.5 ? satir.PoissonOrani : 0.0,
            });
            no++;
        }
        return sonuc;
    }

    /// <summary>
    /// Sondajın zemin tabakalarını şev sihirbazı tabakalarına çevirir ve her tabakaya
    /// o derinlik aralığındaki SPT (N1)60 ortalamasını, plastisite indisini ve
    /// likitlik indisini ekler.
    /// </summary>
    /// <remarks>
    /// SPT kayıtları [ust; alt) aralığından alınır; penetrasyonu reddedilmiş
    /// (<c>Refusal</c>) ve (N1)60 değeri olmayan kayıtlar sayılmaz. SPT yapılmamış
    /// sondajda ortalama hesaplanmaz. Likitlik indisi <c>(wc − PL)/PI</c> ile bulunur.
    /// </remarks>
    public static List<Renvefen.Core.SihirbazTabakasi> CiviTabakalariSondajdan(BoreholeData sondaj)
    {
        // CiviTabakalari sorts by top depth and drops layers of thickness ≤ 1e-6. The list below
        // uses the same filter and ordering, so index k refers to the same layer in both lists.
        var turler = ShoringBridge.BuildSoilTransfer(sondaj.Layers);
        var civi = CiviTabakalari(turler);

        var tabakaSirali = turler
            .Where(x => x.AltDerinlikM - x.UstDerinlikM > 1e-6)
            .OrderBy(x => x.UstDerinlikM)
            .ToList();

        // Bounded by both counts so a mismatch cannot index past either list.
        for (int k = 0; k < civi.Count && k < tabakaSirali.Count; k++)
        {
            double ust = tabakaSirali[k].UstDerinlikM;
            double alt = tabakaSirali[k].AltDerinlikM;

            if (!sondaj.SptNotPerformed)
            {
                // Records are taken over [top − 1e-6, bottom − 1e-6). A record exactly at a
                // boundary counts for the lower layer, never for both. Records with refusal or
                // with N1_60 of zero or less are excluded.
                var n160 = sondaj.SptRecords
                    .Where(r => !r.Refusal && r.N1_60 > 0 && (double)r.Elevation >= ust - 1e-6 && (double)r.Elevation < alt - 1e-6)
                    .Select(r => (double)r.N1_60)
                    .ToList();
                // With no matching records, SptN160 and SptNotu keep their defaults.
                if (n160.Count > 0)
                {
                    civi[k].SptN160 = n160.Average();
                    // Invariant culture keeps the depths in the note formatted with a dot whatever
                    // the UI culture.
                    civi[k].SptNotu = string.Format(System.Globalization.CultureInfo.InvariantCulture,
                        OrtakDil.Sec(
                            "BrireVio, {0} sondajı: {1:0.00}–{2:0.00} m arasındaki {3} SPT kaydının (N1)60 ortalaması",
                            "Geotechnical Report, borehole {0}: mean (N1)60 of {3} SPT records between {1:0.00}–{2:0.00} m"),
                        sondaj.Name, ust, alt, n160.Count);
                }
            }

            // The source layer is matched by its top within 6 mm, and the first match wins. If
            // nothing matches, PI and LI stay unset.
            var karsilikGelenTabaka = sondaj.Layers.FirstOrDefault(l => Math.Abs((double)l.TopElevation - ust) < 0.006);
            if (karsilikGelenTabaka != null)
            {
                // PI and PL are stored as text, and empty or unparseable text becomes NaN.
                double pi = SayiOku(karsilikGelenTabaka.PlasticityIndex);
                double pl = SayiOku(karsilikGelenTabaka.PlasticLimit);
                // NaN > 0 is false, so a missing PI leaves the field unset.
                if (pi > 0.0)
                    civi[k].PlastisiteIndisi = pi;

                // pi > 0 keeps the division defined. Example: wc = 30, PL = 20, PI = 15 gives LI ≈
                // 0.67.
                if (pi > 0.0 && double.IsFinite(pl) && karsilikGelenTabaka.WaterContent > 0)
                    civi[k].LikitlikIndisi = ((double)karsilikGelenTabaka.WaterContent - pl) / pi;
            }
        }

        return civi;
    }

    /// <summary>
    /// PI/PL metninden sayı okur; virgül ondalık ayırıcı olarak kabul edilir,
    /// boş ya da geçersiz metinde <c>NaN</c> döner.
    /// </summary>
    private static double SayiOku(string metin)
    {
        if (string.IsNullOrWhiteSpace(metin))
            return double.NaN;
        // "12,5" and "12.5" both read as 12.5.
        return double.TryParse(metin.Trim().Replace(',', '.'),
            System.Globalization.NumberStyles.Float,
            System.Globalization.CultureInfo.InvariantCulture, out var v)
            ? v : double.NaN;
    }

    /// <summary>
    /// Zemin tabakalarını üst derinliğe göre sıralayıp şev sihirbazı tabakalarına
    /// çevirir. Kalınlığı sıfır olan tabakalar atlanır; Poisson oranı girilmemişse
    /// 0,3 alınır.
    /// </summary>
    public static List<Renvefen.Core.SihirbazTabakasi> CiviTabakalari(IEnumerable<Iksa.Core.Services.DisZeminTabakasi> tabakalar)
    {
        var sonuc = new List<Renvefen.Core.SihirbazTabakasi>();
        int sira = 1;
        // OrderBy is stable, so layers with equal tops keep their input order.
        foreach (var satir in tabakalar.OrderBy(x => x.UstDerinlikM))
        {
            double kalinlik = satir.AltDerinlikM - satir.UstDerinlikM;
            // Skipped layers do not advance the counter, so default names stay consecutive.
            if (kalinlik <= 1e-6)
                continue;

            sonuc.Add(new Renvefen.Core.SihirbazTabakasi
            {
                Ad = string.IsNullOrWhiteSpace(satir.Ad) ? $"Tabaka {sira}" : satir.Ad,
                KalinlikM = kalinlik,
                GammaKnM3 = satir.DogalBirimAgirlikKNm3,
                GammaDoygunKnM3 = satir.DoygunBirimAgirlikKNm3,
                KohezyonKpa = satir.EfektifKohezyonKPa,
                SurtunmeAcisiDerece = satir.IcselSurtunmeAcisiDerece,
                CuKpa = satir.DrenajsizKaymaDayanimiKPa,
                Model = satir.Drenajsiz ? Renvefen.Core.StrengthModel.Undrained : Renvefen.Core.StrengthModel.Drained,
                ElastisiteModuluKpa = satir.ElastisiteModuluKPa,
                PoissonOrani = satir.PoissonOrani > 0 ? satir.PoissonOrani : 0.3,
                TauBuKpa = 0.0,
                Kaynak = Renvefen.Core.QsKaynagi.Parametrelerden
            });
            sira++;
        }
        return sonuc;
    }

    /// <summary>Aktarım özeti — mühendise hangi tabakaların hangi parametrelerle geçtiğini anlatır.</summary>
    public static string AktarimiAnlat(IReadOnlyList<Renvefen.Core.SoilLayer> tabakalar)
    {
        // Empty input returns guidance text instead of a summary.
        if (tabakalar.Count == 0)
            return "Aktarılacak zemin tabakası yok. Önce BrireVio sekmesinde tabaka tanımlayın.";

        int drenajsiz = tabakalar.Count(x => x.StrengthModel == Renvefen.Core.StrengthModel.Undrained);
        var satirlar = new List<string>
        {
            $"{tabakalar.Count} tabaka aktarıldı ({drenajsiz} tanesi drenajsız model).",
            GeometriNotu,
            string.Empty
        };

        foreach (var s in tabakalar)
        {
            satirlar.Add(s.StrengthModel == Renvefen.Core.StrengthModel.Undrained
                ? $"  {s.Number}. {s.Name} — γ={s.UnitWeight:0.##} kN/m³, cu={s.UndrainedShearStrength:0.##} kPa (drenajsız)"
                : $"  {s.Number}. {s.Name} — γ={s.UnitWeight:0.##} kN/m³, c′={s.Cohesion:0.##} kPa, φ′={s.FrictionAngle:0.##}°");
        }

        return string.Join("\n", satirlar);
    }

    /// <summary>
    /// Rapordaki yeraltı suyunu şev kesitine YAZMAZ — iki değer farklı sistemlerde:
    /// rapor derinliği sondaj ağzından, şev kesitindeki su çizgisi ise mutlak kotla
    /// çizilir. Bu yüzden yalnız bilgi notu üretilir.
    /// </summary>
    public static string YassBilgisi((bool Yok, decimal DerinlikM) gr)
        => gr.Yok
            ? OrtakDil.K("BİLGİ — YASS: BrireVio'da yeraltı suyu YOK. Şev kesitinde su çizgisi tanımlıysa bu farkı kontrol ediniz; kesit değiştirilmedi.")
            : OrtakDil.K("BİLGİ — YASS: BrireVio'da yeraltı suyu sondaj ağzından {0:0.00} m derinlikte. Şev kesitindeki su çizgisi mutlak kotla çizilir ve otomatik kıyaslanamaz; bu değere göre kontrol ediniz. Kesit değiştirilmedi.", gr.DerinlikM);

    /// <summary>
    /// BrireVio proje bilgilerinden RENVEFEN rapor kimliğini kurar: proje adı,
    /// işveren, yer, pafta/ada/parsel, firma, hazırlayan, zemin etüdü referansı ve
    /// kapak/saha görselleri.
    /// </summary>
    public static Renvefen.Core.Uygulama.GrRaporKimligi RenvefenRaporKimligi(ProjectData proje)
    {
        // A missing Site is replaced by an empty one, so the fields below read as null instead of
        // throwing.
        var yer = proje.Site ?? new SiteInfo();
        var rapor = proje.Report?.General;
        var ekler = proje.Report?.Attachments;

        string adaParsel = Renvefen.Core.Uygulama.GrRaporKimligi.Birlestir(" / ",
            string.IsNullOrWhiteSpace(yer.Sheet) ? null : "Pafta " + yer.Sheet.Trim(),
            string.IsNullOrWhiteSpace(yer.Block) ? null : "Ada " + yer.Block.Trim(),
            string.IsNullOrWhiteSpace(yer.Parcel) ? null : "Parsel " + yer.Parcel.Trim());

        string projeAdi = (yer.ProjectName ?? "").Trim();
        // A reference is built only when there is a project name or a general report section.
        // Without a report the date part is null.
        string zeminEtuduRef = (projeAdi.Length > 0 || rapor != null)
            ? Renvefen.Core.Uygulama.GrRaporKimligi.Birlestir(", ",
                projeAdi.Length > 0 ? projeAdi + " Geoteknik Raporu" : "BrireVio",
                rapor?.ReportDate.ToString("dd.MM.yyyy"))
            : "";

        // The cover photo and site plan go to the introduction section; the site photo goes to the
        // site section.
        var gorseller = new List<(string, string, Renvefen.Core.Uygulama.ReportSection)>();
        if (ekler != null)
        {
            if (!string.IsNullOrWhiteSpace(ekler.CoverPhotoPath))
                gorseller.Add((ekler.CoverPhotoPath, "Proje alanı genel görünümü", Renvefen.Core.Uygulama.ReportSection.ProjectInformation));
            if (!string.IsNullOrWhiteSpace(ekler.SitePhotoPath))
                gorseller.Add((ekler.SitePhotoPath, "Proje alanının hava fotoğrafı", Renvefen.Core.Uygulama.ReportSection.SiteAndGeology));
            if (!string.IsNullOrWhiteSpace(ekler.SitePlanPath))
                gorseller.Add((ekler.SitePlanPath, "Vaziyet planı", Renvefen.Core.Uygulama.ReportSection.ProjectInformation));
        }

        return new Renvefen.Core.Uygulama.GrRaporKimligi
        {
            ProjeAdi = projeAdi,
            Isveren = rapor?.Employer ?? "",
            Yer = Renvefen.Core.Uygulama.GrRaporKimligi.Birlestir(" / ", yer.City, yer.District, yer.Neighborhood),
            AdaParsel = adaParsel,
            ProjeNo = "",
            Firma = rapor?.ReportCompany ?? "",
            Hazirlayan = rapor?.GeotechnicalAuthor ?? "",
            ZeminEtuduRef = zeminEtuduRef,
            Gorseller = gorseller
        };
    }

    /// <summary>Tabakaları görsel olarak ayırt etmek için sıraya göre paletten ARGB renk seçer.</summary>
    private static int Renk(int sira)
    {
        // unchecked is required because the 0xFF… literals exceed int.MaxValue as uint.
        int[] palet = { unchecked((int)0xFFC0DD97), unchecked((int)0xFFFAC775), unchecked((int)0xFFB5D4F4),
                        unchecked((int)0xFFF4C0D1), unchecked((int)0xFFD3D1C7), unchecked((int)0xFFAFA9EC),
                        unchecked((int)0xFFE8C7A0), unchecked((int)0xFF9FD6C8) };
        // The modulo wraps the palette, so layer 9 reuses the first colour.
        return palet[sira % palet.Length];
    }

    /// <summary>Şev çalışma alanını Renvefen.Core <c>ProjectStore</c> ile proje metnine yazar.</summary>
    public static string ProjeyiKaydet(Renvefen.Core.Uygulama.WorkspaceState durum, string ad)
    {
        return Renvefen.Core.Uygulama.ProjectStore.SaveToString(durum, ad);
    }

    /// <summary>
    /// Renvefen.Core <c>ProjectStore</c> ile kaydedilmiş proje metnini çalışma alanına okur.
    /// Boş metinde 0 döner; okuma hatası <c>hata</c> çıkışıyla bildirilir.
    /// </summary>
    public static int ProjeyiYukle(string json, Renvefen.Core.Uygulama.WorkspaceState durum, out string? hata)
    {
        hata = null;
        // Empty input returns 0 with hata left null; only an exception sets hata.
        if (string.IsNullOrWhiteSpace(json)) return 0;
        // Any load exception becomes a message and a 0 count instead of propagating.
        try { return Renvefen.Core.Uygulama.ProjectStore.LoadFromString(json, durum); }
        catch (Exception ex) { hata = ex.Message; return 0; }
    }
}
