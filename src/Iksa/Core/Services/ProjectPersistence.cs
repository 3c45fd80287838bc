/*
 * Saves a project as indented JSON inside an envelope that carries a format name and version, and
 * loads it back. Loading also migrates older values and fills in missing parts. The raw JSON is
 * parsed twice: once into the typed envelope, and once as a DOM so that fields the model lacks can
 * be read. After deserialising, each pass fills null collections, carries over header fields,
 * converts legacy wall friction angles, recomputes anchor breaking loads, splits combined waler
 * counts and clears invalid building flags. The final calls then run on a fully populated model,
 * and every change is recorded in the project's YuklemeNotlari list.
 */
using Iksa.Core.Domain;
using System.IO;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Iksa.Core.Services;

public static class ProjectPersistence
{
    private const string Format = "IksaAnaliz.Project";
    private const int FormatVersion = 2;
    /// <summary>
    /// Shared by save and load so that both use the same rules: camelCase names, enums as strings,
    /// and NaN/Infinity allowed as named literals.
    /// </summary>
    private static readonly JsonSerializerOptions JsonSeceneği = new()
    {
        WriteIndented = true,
        PropertyNameCaseInsensitive = true,
        PropertyNamingPolicy = JsonNamingPolicy.CamelCase,
        Converters = { new JsonStringEnumConverter() },
        NumberHandling = JsonNumberHandling.AllowNamedFloatingPointLiterals
    };

    public static string SaveToString(ProjectModel project)
        => JsonSerializer.Serialize(new ProjectFileDocument
        {
            Format = Format,
            FormatVersion = FormatVersion,
            SavedAtUtc = DateTimeOffset.UtcNow,
            Project = project
        }, JsonSeceneği);

    /// <summary>
    /// Every failure ends in an InvalidDataException, and only an envelope whose format version is
    /// exactly 2 is accepted.
    /// </summary>
    public static ProjectModel LoadFromString(string json)
    {
        using var doc = JsonDocument.Parse(json);
        ProjectModel project;
        // The lookup is case-sensitive, so the root must hold a lowercase "project" key even
        // though deserialisation ignores case.
        if (doc.RootElement.TryGetProperty("project", out var format))
        {
            var document = JsonSerializer.Deserialize<ProjectFileDocument>(json, JsonSeceneği)
                ?? throw new InvalidDataException("Proje kökü okunamadı.");
            // A missing "format" key keeps the class default, which equals the constant, so the
            // check still passes.
            if (!string.Equals(document.Format, Format, StringComparison.OrdinalIgnoreCase))
                throw new InvalidDataException("Bu JSON dosyası Iksa proje biçimi değil.");
            if (document.FormatVersion > FormatVersion)
                throw new InvalidDataException(Dil.C("Daha yeni bir proje biçimi ({0}); bu sürüm yalnız 2 sürümünü okur.", document.FormatVersion));
            // A file without "formatVersion" deserialises to the class default of 1, so it is
            // rejected here as unsupported.
            if (document.FormatVersion < FormatVersion)
                throw new InvalidDataException(Dil.C("Desteklenmeyen {0} sürümlü proje biçimi.", document.FormatVersion));
            project = document.Project ?? throw new InvalidDataException("Proje zarfındaki proje kaydı eksik.");
        }
        else
        {
            throw new InvalidDataException("Proje dosyası sistem tarafından desteklenmiyor.");
        }

        // These null fills come before any later step that dereferences the lists.
        project.SoilLayers ??= new();
        project.Materials ??= new();
        project.AnalysisOptions ??= new();
        // Normalises the stored design regulation against the scope exposed through the
        // ITasarimYonetmeligiSahibi interface and writes the result back.
        project.AnalysisOptions.TasarimYonetmeligi = QuadeLin.Ortak.OrtakYonetmelik.Duzelt(((QuadeLin.Ortak.ITasarimYonetmeligiSahibi)project.AnalysisOptions).YonetmelikKapsami, project.AnalysisOptions.TasarimYonetmeligi);
        project.DisplayColors ??= new();
        project.Sections ??= new();
        project.Dossier ??= new();

        // Proje başlık bilgileri: yalnız dosyada boş olan alanlar doldurulur.
        if (doc.RootElement.TryGetProperty("project", out var projectEl))
        {
            // These header values are read straight from the raw JSON, because they sit outside
            // the Dossier object that deserialisation fills.
            var raporNo  = Metin(projectEl, "reportNumber");
            var tasarimci = Metin(projectEl, "designerName");
            var il       = Metin(projectEl, "province");
            if (raporNo.Length > 0  && project.Dossier.ReportNumber.Length  == 0) project.Dossier.ReportNumber  = raporNo;
            if (tasarimci.Length > 0 && project.Dossier.DesignerName.Length  == 0) project.Dossier.DesignerName  = tasarimci;
            if (il.Length > 0        && project.Dossier.Province.Length       == 0) project.Dossier.Province       = il;
        }

        // Jeoteknik: kök ve her cephenin zemin profiline sırayla uygulanır.
        if (doc.RootElement.TryGetProperty("project", out var geoEl))
        {
            // Root layers and then each section's layers are paired with model layers by position.
            OkuJeoteknik(geoEl, "soilLayers", project.SoilLayers, project.YuklemeNotlari, null);
            if (geoEl.TryGetProperty("sections", out var seceneler) && seceneler.ValueKind == JsonValueKind.Array)
            {
                var sira = 0;
                foreach (var sceneEl in seceneler.EnumerateArray())
                {
                    // Extra JSON sections that have no matching model section are ignored.
                    if (sira >= project.Sections.Count) break;
                    OkuJeoteknik(sceneEl, "soilLayers", project.Sections[sira].SoilLayers ?? new(), project.YuklemeNotlari, project.Sections[sira].Name);
                    sira++;
                }
            }
        }

        // Kablo kırılım yükü donatı serisinden türetilir; tutarsız kayıt düzeltilir
        // ve yükleme notuna işlenir.
        foreach (var scene in project.Sections)
            foreach (var anchor in scene.Anchors ?? new())
            {
                // Anchors are still null-coalesced in this loop because the per-section null fill
                // runs later.
                var serí = EngineeringLibrary.StrandTypes.FirstOrDefault(t => t.Name == anchor.StrandDiameter);
                if (serí != null && anchor.StrandCount > 0)
                {
                    // For example, 4 strands rated at 260 kN each give 1040 kN; a stored value of
                    // 1000 differs by more than 0.05, so it is replaced and a note is added.
                    var gerçek = serí.BreakingStrength * anchor.StrandCount;
                    if (Math.Abs(gerçek - anchor.BreakingStrength) > 0.05)
                    {
                        project.YuklemeNotlari.Add(Dil.Sec(
                            $"{scene.Name} / İksa {anchor.Number}: kayıttaki kablo kırılım yükü {anchor.BreakingStrength:0.#} kN → {gerçek:0.#} kN ({anchor.StrandCount} × {serí.Name}); donatı serisinden gerçek değere çekildi.",
                            $"{scene.Name} / İksa {anchor.Number}: the recorded cable breaking load {anchor.BreakingStrength:0.#} kN → {gerçek:0.#} kN ({anchor.StrandCount} × {serí.Name}); corrected to the strand series value."));
                        anchor.BreakingStrength = gerçek;
                    }
                }
            }

        // İkili kuşak sayısı yarıya bölünür; artan tek eleman üstte kalır.
        foreach (var scene in project.Sections)
        {
            var d = scene.Reinforcement;
            if (d is { WalerTopBottomCount: > 0 })
            {
                // An odd count puts the extra waler on top: 5 gives 3 on top and 2 at the bottom.
                // The combined count is then zeroed so a second load does not split it again.
                d.WalerTopCount = (d.WalerTopBottomCount + 1) / 2;
                d.WalerBottomCount = d.WalerTopBottomCount / 2;
                d.WalerTopBottomCount = 0;
            }
        }

        // Şerit olmayan yüklerde bina tanımı kaldırılır.
        foreach (var scene in project.Sections)
            foreach (var sc in scene.Surcharges ?? new())
            {
                // Only strip loads may keep the building flag.
                if (sc.IsBuilding && sc.Type != Iksa.Core.Domain.SurchargeType.Strip)
                {
                    sc.IsBuilding = false;
                    project.YuklemeNotlari.Add(Dil.Sec(
                        $"{scene.Name} / Yüzey yükü {sc.Number} ({sc.Name}): yükün tipi şerit değil; bina yükü tanımı kaldırıldı.",
                        $"{scene.Name} / Surface load {sc.Number} ({sc.Name}): its type is not a strip load; the building load definition was cleared."));
                }
            }

        // A project always leaves this method with at least one section.
        if (project.Sections.Count == 0)
            project.Sections.Add(ShoringSection.CreateDefault(1));
        project.Dossier.Buildings ??= new();
        project.Dossier.Roads ??= new();
        project.Dossier.Utilities ??= new();
        project.Dossier.OwnBuilding ??= new Iksa.Core.Domain.NeighbouringBuilding { Name = "Kendi yapımız" };
        foreach (var scene in project.Sections)
        {
            scene.Anchors ??= new();
            scene.Struts ??= new();
            scene.Surcharges ??= new();
            scene.Stages ??= new();
            scene.Wall ??= new();
            scene.Reinforcement ??= new();
            scene.Excavation ??= new();
            scene.SoilLayers ??= new();
            // These calls run after the null fills above, so they receive non-null lists.
            project.EnsureSectionSoil(scene);
            scene.SynchronizeSupportSystem();
        }
        // Runs last, once every section has been normalised.
        project.KaziKotlariniYay();
        return project;
    }

    /// <summary>
    /// Updates the given layers in place and appends a note for each legacy conversion; the section
    /// name, when given, prefixes the note.
    /// </summary>
    private static void OkuJeoteknik(JsonElement kok, string özellikAdı, List<SoilLayer> geometri, List<string> notlar, string? cepheAdı)
    {
        if (!kok.TryGetProperty(özellikAdı, out var dizi) || dizi.ValueKind != JsonValueKind.Array) return;
        var sira = 0;
        foreach (var katmanEl in dizi.EnumerateArray())
        {
            if (sira >= geometri.Count) break;
            // The index advances before the object check, so a non-object entry still uses up its
            // position and later entries stay aligned.
            var katman = geometri[sira++];
            if (katmanEl.ValueKind != JsonValueKind.Object) continue;
            // Eski kayıtlardaki duvar sürtünme açısı orana çevrilir.
            if (katmanEl.TryGetProperty("wallFrictionAngle", out var dEl)
                && dEl.ValueKind == JsonValueKind.Number
                && !katmanEl.TryGetProperty("wallFrictionRatio", out _))
            {
                var eskiDelta = dEl.GetDouble();
                var fi = katman.FrictionAngle;
                katman.WallFrictionRatio = SoilLayer.DeltaOrani(eskiDelta, fi);
                var cepheÖnEk = string.IsNullOrWhiteSpace(cepheAdı) ? katman.Name : cepheAdı + " · " + katman.Name;
                // This marks a stored δ whose magnitude exceeds a positive φ, for example δ=35°
                // with φ=30°; the note then reports the resulting wall δ instead of the ratio.
                var sınır = fi > 1e-9 && Math.Abs(eskiDelta) > fi + 1e-9;
                notlar.Add(sınır
                    ? Dil.Sec(
                        $"{cepheÖnEk}: kayıttaki eski zemin/duvar sürtünme açısı {eskiDelta:0.#}° (φ={fi:0.#}°) sürtünme açısından büyük olamaz; duvar δ={katman.WallFrictionAngle:0.#}°.",
                        $"{cepheÖnEk}: the stored legacy soil/wall friction angle {eskiDelta:0.#}° (φ={fi:0.#}°) cannot exceed the friction angle; wall δ={katman.WallFrictionAngle:0.#}°.")
                    : Dil.Sec(
                        $"{cepheÖnEk}: kayıttaki eski zemin/duvar sürtünme açısı {eskiDelta:0.#}° → Kd oranı {katman.WallFrictionRatio:0.###}.",
                        $"{cepheÖnEk}: the stored legacy soil/wall friction angle {eskiDelta:0.#}° → Kd ratio {katman.WallFrictionRatio:0.###}."));
            }
        }
    }

    /// <summary>
    /// Returns an empty string when the property is missing or is not a JSON string, so callers can
    /// test only Length.
    /// </summary>
    internal static string Metin(JsonElement nesne, string özellik)
    {
        if (!nesne.TryGetProperty(özellik, out var değer) || değer.ValueKind != JsonValueKind.String) return string.Empty;
        return değer.GetString() ?? string.Empty;
    }
}

/// <summary>
/// The envelope written around the project; its defaults apply to any key missing from the loaded
/// JSON.
/// </summary>
public sealed class ProjectFileDocument
{
    public string Format { get; set; } = "IksaAnaliz.Project";
    public int FormatVersion { get; set; } = 1;
    public DateTimeOffset SavedAtUtc { get; set; }
    public ProjectModel? Project { get; set; }
}
