using Iksa.Core.Localization;
namespace Iksa.Core.Services;

using Iksa.Core.Domain;

/// <summary>
/// Bir kesitin analiz sonucu. Her kesit tek basina islenir; bir kesitteki hata
/// sonraki kesitlerin analizini engellemez.
/// </summary>
public sealed class SectionAnalysisOutcome
{
    /// <summary>Analiz edilen kesit.</summary>
    public required ShoringSection Section { get; init; }

    /// <summary>Basarili ise tam asamali hesap; <see cref="Error"/> dolu ise <c>null</c>.</summary>
    public StagedAnalysisResult? Result { get; init; }

    /// <summary>Analiz hata verdiyse insan-okunur sebep; diger durumlarda bos.</summary>
    public string Error { get; init; } = string.Empty;

    /// <summary>Kesit analizi hatasiz tamamlandi mi.</summary>
    public bool Succeeded => Result != null && string.IsNullOrEmpty(Error);

    /// <summary>Tum asamalar yakinsadi mi — <see cref="StagedAnalysisResult.AllStagesConverged"/>; analiz yapilmadiysa <c>false</c>.</summary>
    public bool AllStagesConverged => Result?.AllStagesConverged ?? false;
}

/// <summary>
/// Projedeki tum kazi kesitlerinin tek seferde toplu analizi.
/// </summary>
public static class MultiSectionAnalysis
{
    /// <summary>
    /// <paramref name="project"/> icindeki tum kesitleri sirasiyla analiz eder. <paramref name="onProgress"/>:
    /// (kesit (1-tabanli), toplam kesit sayisi, hesabin iki ilerleme degeri) ilerleme raporu.
    /// Hata veren kesit icin hata mesajli bir <c>SectionAnalysisOutcome</c> eklenir.
    /// </summary>
    public static IReadOnlyList<SectionAnalysisOutcome> RunAll(
        ProjectModel project,
        Action<int, int, int, int>? onProgress = null)
    {
        ArgumentNullException.ThrowIfNull(project);

        var outcomes = new List<SectionAnalysisOutcome>();
        var sections = project.Sections;

        for (var k = 0; k < sections.Count; k++)
        {
            var isimlendirilmis = sections[k];
            // The index is copied so the progress lambda captures this iteration's value. C#
            // shares one for-loop variable across all iterations.
            var kesitIndex = k;

            try
            {
                // Progress is reported as a 1-based section number and the section total, followed
                // by the analyzer's two values unchanged.
                var sonuc = StagedConstructionAnalyzer.Calculate(
                    project,
                    isimlendirilmis,
                    (token, stageIdx) => onProgress?.Invoke(kesitIndex + 1, sections.Count, token, stageIdx));

                outcomes.Add(new SectionAnalysisOutcome
                {
                    Section = isimlendirilmis,
                    Result = sonuc,
                });
            }
            catch (Exception ex)
            {
                outcomes.Add(new SectionAnalysisOutcome
                {
                    Section = isimlendirilmis,
                    Error = Dil.C(Strings.MultiSectionAnalysis_Kesitisoykeitlemeshatasiitemplate, isimlendirilmis.Name, ex.Message),
                });
            }
        }

        return outcomes;
    }

    /// <summary>
    /// <see cref="RunAll"/> sonuclarinin ozeti: kac kesit analiz edildi, hangileri atlandi,
    /// hangileri asama yakinsamasi olmadan bitti.
    /// </summary>
    public static string Summarize(IReadOnlyList<SectionAnalysisOutcome> outcomes)
    {
        ArgumentNullException.ThrowIfNull(outcomes);

        // An empty list returns a fixed message instead of a summary.
        if (outcomes.Count == 0)
        {
            return Strings.MultiSectionAnalysis_Analizedilecekkestyok;
        }

        // Failed sections count as skipped. Non-converged ones are taken only from succeeded
        // sections, so no section appears in both lists.
        var atlanan = outcomes.Where(o => !o.Succeeded).ToList();
        var yakinsamamis = outcomes.Where(o => o.Succeeded && !o.AllStagesConverged).ToList();

        if (atlanan.Count == 0 && yakinsamamis.Count == 0)
        {
            // A single-section project gets its own message without a count.
            return outcomes.Count == 1
                ? Strings.MultiSectionAnalysis_Tekkestoykekesitanalizitamamlandi
                : Dil.C(Strings.MultiSectionAnalysis_Tumkestoykekesittumanalizitamamlandiitemplate, outcomes.Count);
        }

        // The header with the total section count always comes first, then the skipped and
        // non-converged lines, all joined with Strings.NL.
        var parcalar = new List<string>
        {
            Dil.C(Strings.MultiSectionAnalysis_Cokkestoykeanalizidenetimozetitemplate, outcomes.Count),
        };

        if (atlanan.Count > 0)
        {
            parcalar.Add($"{atlanan.Count}{Strings.MultiSectionAnalysis_Atlandiatlananadedkestisimlerisoyliste1}{string.Join(Strings.Virgul, atlanan.Select(o => o.Section.Name))}{Strings.MultiSectionAnalysis_ListeSonu}");
        }

        if (yakinsamamis.Count > 0)
        {
            parcalar.Add(Dil.C(Strings.MultiSectionAnalysis_Analizidebitsadakatamamlanamadizijninakmaktoplamitemplate, yakinsamamis.Count) + Strings.MultiSectionAnalysis_KesitListesiOnEki + string.Join(Strings.Virgul, yakinsamamis.Select(o => o.Section.Name)) + Strings.MultiSectionAnalysis_ListeSonu);
        }

        return string.Join(Strings.NL, parcalar);
    }
}
