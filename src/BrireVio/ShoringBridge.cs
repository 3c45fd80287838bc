/*
 * Carries a report's project, soil, groundwater and identity data into the shoring module's model.
 * LoadProject and SaveProject move the project to and from text through ProjectPersistence, and
 * fall back to a default structural-steel project when the text is empty or cannot be parsed.
 * BuildSoilTransfer converts and rounds each report soil layer into a DisZeminTabakasi record,
 * using TabakaAdi for its name, and DescribeTransfer turns a ZeminAktarimSonucu into text for the
 * user. YassUyarisi checks the report's groundwater against the active section's excavation, and
 * KimligiAktar copies identity values into the project dossier only where its fields are blank.
 * The class keeps no state between calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BrireVio.Models;
using QuadeLin.Araclar;
using Iksa.Core.Domain;
using Iksa.Core.Services;
using SoilLayer = BrireVio.Models.SoilLayer;

namespace BrireVio
{
    /// <summary>
    /// Rapor tarafındaki proje, zemin ve kimlik verisini iksa modülünün modeline aktaran köprü.
    /// </summary>
    public static class ShoringBridge
    {
        /// <summary>
        /// Factor applied to both unit weights and cohesion in BuildSoilTransfer; for example, a
        /// natural unit weight of 1.9 becomes 1.9 × 9.807 = 18.6333, which is stored as 18.63.
        /// </summary>
        private const double G = 9.807;
        private const string BirimNotu = "bkz. yukarıdaki tablo";

        // ==================================================================
        // PROJE DURUMU
        // ==================================================================

        /// <summary>
        /// Kayıtlı ham metinden iksa projesini yükler. Metin boşsa ya da çözülemezse
        /// varsayılan bir proje döner; çözme hatası <paramref name="hata"/>'ya yazılır.
        /// </summary>
        public static ProjectModel LoadProject(string? blok, out string? hata)
        {
            // Cleared up front so callers see null on both the empty-input path and the successful
            // parse; only the catch below sets it.
            hata = null;
            if (string.IsNullOrWhiteSpace(blok))
                return ProjectModel.CreateDefault(WallType.ConventionalStructSteel);
            // Any exception from parsing is caught here: its message goes to hata and the caller
            // gets a fresh default project instead of an exception.
            try { return ProjectPersistence.LoadFromString(blok!); }
            catch (Exception ex) { hata = ex.Message; return ProjectModel.CreateDefault(WallType.ConventionalStructSteel); }
        }

        /// <summary>ProjectModel'i kaydedilecek ham metne çevirir.</summary>
        public static string SaveProject(ProjectModel proje) => ProjectPersistence.SaveToString(proje);

        // ==================================================================
        // ZEMİN TRANSFERİ
        // ==================================================================

        /// <summary>
        /// Değeri verilen basamağa yuvarlar; yarımlar sıfırdan uzağa yuvarlanır.
        /// </summary>
        private static double Yuvarla(double deger, int basamak) => Math.Round(deger, basamak, MidpointRounding.AwayFromZero);

        /// <summary>
        /// Maps layers in input order; a null SoilCode becomes an empty string. Depths are copied
        /// from the elevations and rounded to 2 decimals. The elastic modulus is scaled by 1000 and
        /// rounded to a whole number, so 25.5 becomes 25500. Poisson's ratio keeps 3 decimals.
        /// Drenajsiz is true only when undrained strength is positive and friction angle is zero or
        /// less: Su=40 with φ=0 gives true, while Su=40 with φ=28 gives false.
        /// </summary>
        public static List<DisZeminTabakasi> BuildSoilTransfer(IEnumerable<SoilLayer> tabakalar)
        {
            return tabakalar.Select(layer => new DisZeminTabakasi
            {
                Ad = TabakaAdi(layer),
                ZeminSinifi = layer.SoilCode ?? string.Empty,

                UstDerinlikM = Yuvarla((double)layer.TopElevation, 2),
                AltDerinlikM = Yuvarla((double)layer.BottomElevation, 2),

                DogalBirimAgirlikKNm3 = Yuvarla((double)layer.NaturalUnitWeight * G, 2),
                DoygunBirimAgirlikKNm3 = Yuvarla((double)layer.SaturatedUnitWeight * G, 2),
                IcselSurtunmeAcisiDerece = Yuvarla((double)layer.FrictionAngle, 2),
                EfektifKohezyonKPa = Yuvarla((double)layer.Cohesion * G, 2),
                DrenajsizKaymaDayanimiKPa = Yuvarla((double)layer.UndrainedStrength, 2),
                ElastisiteModuluKPa = Yuvarla((double)layer.ElasticModulus * 1000.0, 0),
                PoissonOrani = Yuvarla((double)layer.PoissonRatio, 3),
                Drenajsiz = layer.UndrainedStrength > 0 && layer.FrictionAngle <= 0,
            }).ToList();
        }

        /// <summary>
        /// Tabaka açıklaması varsa onu, yoksa zemin sınıfı koduna karşılık gelen adı döner.
        /// </summary>
        public static string TabakaAdi(SoilLayer layer)
        {
            // A non-blank description takes priority over the soil code and is returned trimmed.
            if (!string.IsNullOrWhiteSpace(layer.Description)) return layer.Description.Trim();

            // The code is trimmed and upper-cased, so " sm " matches "SM". A blank or null code
            // reaches the empty-string case and yields "Tabaka". Any unlisted code is returned in
            // its normalized form, so "sm-ml" comes back as "SM-ML".
            var kod = (layer.SoilCode ?? string.Empty).Trim().ToUpperInvariant();
            return kod switch
            {
                // Çakıllı zeminler
                "GW" => "İyi derecelenmiş çakıl",
                "GP" => "Kötü derecelenmiş çakıl",
                "GM" => "Siltli çakıl",
                "GC" => "Killi çakıl",
                // Kumlu zeminler
                "SW" => "İyi derecelenmiş kum",
                "SP" => "Kötü derecelenmiş kum",
                "SM" => "Siltli kum",
                "SC" => "Killi kum",
                // Silt ve killer
                "ML" => "Düşük plastisiteli silt",
                "CL" => "Düşük plastisiteli kil",
                "MH" => "Yüksek plastisiteli silt",
                "CH" => "Yüksek plastisiteli kil",
                // Organik zeminler
                "OL" => "Düşük plastisiteli organik zemin",
                "OH" => "Yüksek plastisiteli organik zemin",
                "PT" => "Turba",
                "" => "Tabaka",
                _ => kod,
            };
        }

        /// <summary>
        /// Aktarım sonucunu kullanıcıya gösterilebilir metne çevirir.
        /// </summary>
        public static string DescribeTransfer(ZeminAktarimSonucu sonuc)
        {
            var yazi = new System.Text.StringBuilder();
            // On failure the text states that the shoring soil profile was left unchanged, then
            // lists each blocking reason.
            if (!sonuc.Basarili)
            {
                yazi.AppendLine("AKTARIM YAPILMADI — iksa modülünün zemin profili DEĞİŞMEDİ.");
                yazi.AppendLine();
                yazi.AppendLine("Engeller:");
                foreach (var engel in sonuc.Engeller) yazi.AppendLine("  • " + engel);
            }
            else
            {
                yazi.AppendLine($"{sonuc.TabakaSayisi} tabaka aktarıldı.");
            }

            // Warnings are appended in both outcomes. The heading calls them assumptions made when
            // the transfer succeeded, and additional missing items when it failed.
            if (sonuc.Uyarilar.Count > 0)
            {
                yazi.AppendLine();
                yazi.AppendLine(sonuc.Basarili ? "Eksik veriler için YAPILAN VARSAYIMLAR:" : "Ayrıca eksik olanlar:");
                foreach (var uyari in sonuc.Uyarilar) yazi.AppendLine("  • " + uyari);
            }
            return yazi.ToString();
        }

        // ==================================================================
        // GARNEREX — YERALTI SUYU FARKI
        // ==================================================================

        /// <summary>
        /// Rapordaki yeraltı suyu bilgisi (su var mı + derinlik) ile iksa kazısındaki
        /// yeraltı suyu bilgisi çelişiyorsa uyarı metni döner; kazı yoksa null döner.
        /// </summary>
        public static string? YassUyarisi(ProjectModel proje, (bool su, decimal derinlik) gr)
        {
            // A null project throws. A missing active section or excavation instead returns null
            // through the ?. chain.
            ArgumentNullException.ThrowIfNull(proje);
            var kazi = proje.ActiveSection?.Excavation;
            if (kazi is null) return null;
            // The report depth is converted from decimal to double. The comparison and the message
            // wording are left to YeraltiSuyu.FarkUyarisi, which receives "İksa" as the label for
            // the shoring side.
            return YeraltiSuyu.FarkUyarisi(gr.su, (double)gr.derinlik, kazi.HasGroundwater, kazi.BackWaterDepth, "İksa");
        }

        // ==================================================================
        // PROJE KİMLİĞİ
        // ==================================================================

        /// <summary>
        /// Arsa bilgisi ve rapor genel ayarlarındaki kimlik değerlerini iksa projesinin
        /// dosya bilgisine aktarır ve doldurulan alan sayısını döner.
        ///
        /// Yalnız boş alanlar doldurulur; kullanıcının girdiği değerlere dokunulmaz.
        /// </summary>
        public static int KimligiAktar(ProjectModel proje, SiteInfo? arsa, ReportGeneralSettings? raporGenel)
        {
            ArgumentNullException.ThrowIfNull(proje);
            ProjectDossier d = proje.Dossier;
            int dolan = 0;

            // Writes a value only when the source is non-blank and the target is still blank,
            // trimming it and counting the write. A second run over the same dossier therefore
            // changes nothing and adds nothing for fields already filled.
            void Ekle(Func<string?> oku, Action<string> yaz, string? deger)
            {
                if (string.IsNullOrWhiteSpace(deger)) return;
                if (!string.IsNullOrWhiteSpace(oku())) return;
                yaz(deger!.Trim());
                dolan++;
            }

            // Each source is optional; a null site or null report settings simply contributes no
            // fields.
            if (arsa is not null)
            {
                Ekle(() => d.ProjectTitle, v => d.ProjectTitle = v, arsa.ProjectName);
                Ekle(() => d.Province, v => d.Province = v, arsa.City);
                Ekle(() => d.District, v => d.District = v, arsa.District);
                Ekle(() => d.Neighbourhood, v => d.Neighbourhood = v, arsa.Neighborhood);
                Ekle(() => d.Sheet, v => d.Sheet = v, arsa.Sheet);
                Ekle(() => d.Block, v => d.Block = v, arsa.Block);
                Ekle(() => d.Parcel, v => d.Parcel = v, arsa.Parcel);
            }
            if (raporGenel is not null)
            {
                Ekle(() => d.Employer, v => d.Employer = v, raporGenel.Employer);
                Ekle(() => d.DesignerName, v => d.DesignerName = v, raporGenel.GeotechnicalAuthor);
                Ekle(() => d.CompanyName, v => d.CompanyName = v, raporGenel.ReportCompany);
                // The date is formatted as two-digit day and month plus four-digit year separated
                // by dots. It is still written only if the dossier's date is blank.
                Ekle(() => d.ReportDate, v => d.ReportDate = v, raporGenel.ReportDate.ToString("dd.MM.yyyy"));
            }

            // Projenin zaten girili bir adı varsa ona dokunulmaz; yoksa proje başlığı taşınır.
            if (!string.IsNullOrWhiteSpace(d.ProjectTitle) && (string.IsNullOrWhiteSpace(proje.ProjectName) || proje.ProjectName == "İsimsiz Proje" || proje.ProjectName == "Yeni İksa Projesi"))
                proje.ProjectName = d.ProjectTitle!;

            // The returned count covers only dossier fields filled by Ekle; the project-name
            // change above is not included in it.
            return dolan;
        }
    }
}
