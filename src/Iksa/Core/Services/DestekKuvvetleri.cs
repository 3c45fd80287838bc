/*
 * Turns the results of a staged shoring analysis into per-support design forces for anchors and
 * struts. Hesapla scans every stage for each support's largest absolute horizontal reaction (SLS).
 * When the ULS setting is on and the section has an active surcharge, it also re-solves a factored
 * copy of the project and scans that too. AddSupport turns each per-metre peak into a force over
 * the support spacing and along its inclination. AnkrajTasarimYuku then takes those rows and picks
 * an anchor design load that never falls below the existing prestress.
 */
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;
using Iksa.Core.Domain;

namespace Iksa.Core.Services;

/// <summary>İksa aşama sonuçlarından payanda ve ankraj kuvvetlerini üretir.</summary>
public static class DestekKuvvetleri
{
    /// <summary>
    /// Used only for the serialize/deserialize round trip that deep-copies the project. It reads
    /// enums as strings and allows NaN/Infinity literals so such values survive the copy.
    /// </summary>
    private static readonly JsonSerializerOptions ProjectJsonOptions = new()
    {
        PropertyNameCaseInsensitive = true,
        Converters = { new JsonStringEnumConverter() },
        NumberHandling = JsonNumberHandling.AllowNamedFloatingPointLiterals,
    };

    /// <summary>
    /// Tüm aşamalar boyunca her destek için |TotalHorizontalLoad| en büyük olan değer (SLS) bulunur.
    /// Ayarlarda ÜLS çözümü açıksa ve bölümde aktif üstyük varsa, üstyükleri ÜLS katsayılarıyla
    /// artırılmış proje kopyası yeniden çözülür ve aynı tarama ÜLS için de yapılır.
    /// </summary>
    public static DestekKuvvetiSonucu Hesapla(ProjectModel project, ShoringSection section, StagedAnalysisResult? sls)
    {
        // Settings are reloaded on every call, so a change to the ULS switch or its factors
        // applies to the next calculation.
        var settings = GlobalSettings.Load();
        var recomputeUls = settings.UlsGdaCozumuYapilsin;
        // With no staged result or no stages, the result holds only this note and an empty force
        // list.
        if (sls is null || sls.Stages.Count == 0)
        {
            var bos = new DestekKuvvetiSonucu();
            bos.Notlar.Add("Henüz hesaplanmamış veya tüm aşamalar aktif değil — bu bölüm bilerek boş bırakıldı.");
            return bos;
        }
        var slsPeaks = PeakSupportForces(sls);
        StagedAnalysisResult? ulsResult = null;
        // A ULS re-solve runs only when the setting is on and this section has at least one active
        // surcharge. Otherwise ulsPeaks stays null and no axial ULS values are produced.
        if (recomputeUls && section.Surcharges.Any(surcharge => surcharge.Active))
        {
            var ulsProject = ApplyUlsSurchargeCoefficients(project, settings);
            // The factored copy is matched back by section name; if no name matches, the copy's
            // active section is solved instead.
            var ulsSection = ulsProject.Sections.FirstOrDefault(item => item.Name == section.Name)
                             ?? ulsProject.ActiveSection;
            ulsResult = StagedConstructionAnalyzer.Calculate(ulsProject, ulsSection, null);
        }
        var ulsPeaks = ulsResult is null ? null : PeakSupportForces(ulsResult);
        var result = new DestekKuvvetiSonucu
        {
            UlsCozumuYapildi = ulsPeaks is not null,
        };
        // Rows are added anchors first, then struts, each group sorted by depth, and Kuvvetler
        // keeps that order.
        foreach (var anchor in section.Anchors.OrderBy(a => a.Depth))
            AddSupport(result, "Ankraj", anchor.Number, anchor.Depth, anchor.Spacing,
                anchor.Inclination, slsPeaks, ulsPeaks);
        foreach (var strut in section.Struts.OrderBy(s => s.Depth))
            AddSupport(result, "Payanda", strut.Number, strut.Depth, strut.Spacing,
                0, slsPeaks, ulsPeaks);

        // A section with no anchors or struts returns without any notes.
        if (result.Kuvvetler.Count == 0)
            return result;
        result.Notlar.Add(
            "Eksenel yük, çalkalanmış inşaat aşamalarındaki normal kuvvetin program tarafından sınıflandırılmış en büyük karakteristik kuyruğu olarak alınır.");
        // Exactly one ULS note is added: factored re-solve done, ULS enabled but not run (no
        // active surcharge), or ULS disabled.
        if (ulsPeaks is not null)
        {
            result.Notlar.Add("ÜLS eksenel yükü, üstyükler katsayılarla artırılarak yeniden çözülen aşamalardan alınır. " + Dil.C(
                "ÜLS kolonundaki yapı sabit / geçici yükleri {0}, ortam değişken / kazı ekipman yükleri {1} katsayısıyla doğrudan etkidir; bölümde kayıtlı BS 8002:2025 wall factors uygulanmaz.",
                settings.UlsSabitEtkiKatsayisi, settings.UlsDegiskenEtkiKatsayisi));
        }
        else if (recomputeUls)
        {
            result.Notlar.Add(
                "ÜLS eksenel yükü, en az bir aktif üstyük ÜLS karakteristik/faktörsüz yük seviyesinde yeniden çözülerek normal kuvvetten gerçekten üretilir; yük seviyesi normal kuvvet türetilemeyen köprü/kemer amaçlı eleman ve çubuklar hesaptan dışlanır.");
        }
        else
        {
            result.Notlar.Add(
                "ÜLS eksenel yükü etki tarafında üretilmez; SLS karakteristik normal kuvveti kullanılır ve bu durum ayrı olarak bildirilir. Ayarlar → ÜLS GDA çözümünü etkinleştirince ÜLS eksenel kuvveti gerçekten hesaplanır.");
        }
        return result;
    }

    /// <summary>
    /// Loads in the peak tables are per metre of wall; multiplying by spacing gives the force per
    /// support. Example: a peak of 100 with spacing 2 and 30° inclination gives 200 horizontal and
    /// 200 / 0.866 ≈ 230.9 along the axis.
    /// </summary>
    private static void AddSupport(DestekKuvvetiSonucu result, string type, int number,
        double depth, double spacing, double inclinationDegrees,
        Dictionary<(string Type, int No), (double Load, string Stage)> slsPeaks,
        Dictionary<(string Type, int No), (double Load, string Stage)>? ulsPeaks)
    {
        // A support missing from the SLS table gets a default tuple, so its load is 0 and its
        // stage text becomes empty.
        _ = slsPeaks.TryGetValue((type, number), out var sls);
        var spacingAbs = Math.Max(0, spacing);
        // The angle is clamped to ±89.9° and the cosine is floored at 0.05, so the axial force is
        // at most 20 times the horizontal one. Struts pass 0°, giving a cosine of 1.
        var cosInclination = Math.Max(0.05,
            Math.Cos(Math.Clamp(inclinationDegrees, -89.9, 89.9) * Math.PI / 180.0));
        double axial = 0;
        var hasAxial = false;
        // The ULS axial value and its flag are set only when a ULS table exists and contains this
        // support.
        if (ulsPeaks is not null && ulsPeaks.TryGetValue((type, number), out var uls))
        {
            axial = uls.Load * spacingAbs;
            hasAxial = true;
        }
        result.Kuvvetler.Add(new DestekKuvveti(
            type,
            number,
            depth,
            spacingAbs,
            sls.Load,
            sls.Load * spacingAbs,
            axial,
            hasAxial,
            sls.Stage ?? string.Empty,
            sls.Load * spacingAbs / cosInclination,
            hasAxial ? axial / cosInclination : 0));
    }

    /// <summary>
    /// Ankraj tasarım yükü: mevcut ön germe kuvveti ile aşama zarfından türetilen SLS eksenel
    /// kuvveti (ve varsa ÜLS eksenel kuvveti) karşılaştırılır; büyük olan alınır, ön germe
    /// kuvveti azaltılmaz.
    /// </summary>
    public static (double DesignForceKn, bool FromFieldData, double DerivedEksenelSlsKn, string Reason)
        AnkrajTasarimYuku(AnchorModel anchor, DestekKuvvetiSonucu? kuvvetler)
    {
        ArgumentNullException.ThrowIfNull(anchor);

        // A negative prestress is treated as 0.
        var fieldForce = Math.Max(0, anchor.PrestressForce);
        var detail = kuvvetler?.Kuvvetler.FirstOrDefault(d => d.Tur == "Ankraj" && d.No == anchor.Number);
        // With no row for this anchor number, or an SLS axial force of about zero, the prestress
        // is returned unchanged and FromFieldData is false.
        if (detail is null || detail.EksenelSlsKn <= 1e-9)
        {
            return (fieldForce, false, 0,
                Dil.C("Son aşama SLS eksenel kuvveti hesaplanamadı; mevcut ön germe kuvveti {0:0.##} kN/m tasarım kuvveti olarak kullanılıyor.",
                    fieldForce));
        }

        // The ULS axial force counts only if it was actually computed. Example: prestress 150, SLS
        // 120, ULS 180 gives derived 180 and design 180. With prestress 200 the design stays 200.
        var derivedForce = Math.Max(detail.EksenelSlsKn,
            detail.UlsHesaplandi ? detail.EksenelUlsKn : 0);
        var design = Math.Max(fieldForce, derivedForce);
        var reason = derivedForce > fieldForce
            ? Dil.C("GDA ÜLS/SLS eksenel kuvveti ({0:0.##} kN/m) mevcut ön germe kuvvetini ({1:0.##} kN/m) aşıyor; artan ankraj kuvveti kullanıldı (belirleyen aşama: {2}).",
                derivedForce, fieldForce, detail.BelirleyiciAsama)
            : Dil.C("GDA eksenel kuvveti ({1:0.##} kN/m) mevcut ön germe kuvvetinden ({0:0.##} kN/m) küçük veya eşit; kural gereği ön germe kuvveti azaltılmadı.",
                fieldForce, derivedForce);
        return (design, true, derivedForce, reason);
    }

    /// <summary>Tüm aşamalar boyunca her destek için mutlak yatay reaksiyonun zirvesi ve onu veren aşama.</summary>
    private static Dictionary<(string Type, int No), (double Load, string Stage)> PeakSupportForces(
        StagedAnalysisResult result)
    {
        // Keys use the classified type plus the support number, so supports with the same number
        // but different classes are kept apart.
        var peaks = new Dictionary<(string Type, int No), (double Load, string Stage)>();
        foreach (var stageResult in result.Stages)
        {
            var supports = stageResult.Analysis?.WallSpringSolution?.Supports;
            if (supports is null) continue;
            foreach (var item in supports)
            {
                var key = (Type: ClassifySupport(item.Type), item.Number);
                var magnitude = Math.Abs(item.TotalHorizontalLoad);
                // The strict comparison keeps the earliest stage when two stages give equal
                // magnitudes.
                if (!peaks.TryGetValue(key, out var existing) || magnitude > existing.Load)
                    peaks[key] = (magnitude, stageResult.Stage.Name);
            }
        }
        return peaks;
    }

    private static string ClassifySupport(string type)
    {
        // Type names starting with "Ankraj" or "Anchor", ignoring case, count as anchors. Every
        // other type, including an unrecognised one, counts as a strut.
        return type.StartsWith("Ankraj", StringComparison.OrdinalIgnoreCase) ||
               type.StartsWith("Anchor", StringComparison.OrdinalIgnoreCase)
            ? "Ankraj"
            : "Payanda";
    }

    /// <summary>
    /// Projenin kopyası üzerinde her bölümdeki üstyükler, yapı yükü ise
    /// <see cref="GlobalSettings.UlsSabitEtkiKatsayisi"/>, değilse
    /// <see cref="GlobalSettings.UlsDegiskenEtkiKatsayisi"/> ile (en az 1) çarpılır.
    /// Asıl proje değişmez.
    /// </summary>
    private static ProjectModel ApplyUlsSurchargeCoefficients(ProjectModel source, GlobalSettings settings)
    {
        // The JSON round trip yields an independent copy, so scaling its surcharges leaves the
        // caller's project untouched.
        var copy = JsonSerializer.Deserialize<ProjectModel>(
            JsonSerializer.Serialize(source, ProjectJsonOptions), ProjectJsonOptions)!;
        // Both factors are floored at 1, so a setting below 1 never lowers a load. Example: load
        // 10 with a structural factor of 1.35 becomes 13.5.
        var directFactor = Math.Max(1, settings.UlsSabitEtkiKatsayisi);
        var variableFactor = Math.Max(1, settings.UlsDegiskenEtkiKatsayisi);
        foreach (var section in copy.Sections)
            foreach (var surcharge in section.Surcharges)
                surcharge.Load *= surcharge.YapiMi ? directFactor : variableFactor;
        return copy;
    }
}
