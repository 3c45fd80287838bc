/*
 * Formats numbered figure and table captions for a report: each caption method increments its own
 * counter, then passes the caption text to AddFormula, so numbering starts at 1.
 */
using QuadeLin.Cizim;
using System.Drawing.Imaging;
using Renvefen.Core.Integration;
using Iksa.Core.Domain;
namespace Iksa.Core.Services.Reporting
{
    public sealed partial class ReportBuilder
    {
        private int _figureCounter;
        private int _tableCounter;

        private readonly ProjectModel project;
        private readonly IReadOnlyList<SectionAnalysisOutcome> outcomes;
        private readonly Func<ShoringSection, ShoringStabilityResult> stabilityResolver;
        private readonly ReportOptions opts;
        private readonly Func<ShoringSection, IksaNewmarkSonucu> newmarkResolver;

        private int _sectionIdx;
        private bool _sectionTitlePageEmitted;
        private int _calcCounterInSection;


            // ─── Rendering ──────────────────────────────────────────────────────────
        private void AppendFigureCaption(int figNum, string anch)
        {
            // Incrementing first means a counter of 1 becomes 2, so figNum 3 yields
            // "3.{checksSubsection}.2 – …".
            _figureCounter++;
            AddFormula($"{figNum}.{checksSubsection}.{_figureCounter} – {Dil.C(anch)}");
        }
        private void AppendTableCaption(int tabNum, string anch)
        {
            // Tables keep a counter separate from figures and use stabilitySubsection as the
            // middle number.
            _tableCounter++;
            AddFormula($"{tabNum}.{stabilitySubsection}.{_tableCounter} – {Dil.C(anch)}");
        }
    }
}
