/*
 * Turns each report section into the heading shown to users and exposes the full set of sections
 * for the template panel.
 */
namespace Renvefen.Core.Uygulama
{
    /// <summary>
    /// Rapor iceriginin kullaniciya gorunen bolum adlari.
    /// </summary>
    public static class ReportSectionNames
    {
        /// <summary>
        /// Any value without its own arm, including Appendix itself and undefined numeric casts,
        /// falls to the appendix title.
        /// </summary>
        public static string Of(ReportSection s) => s switch
        {
            ReportSection.ProjectInformation => R.Pick("Project Information", "Proje Bilgileri"),
            ReportSection.SiteAndGeology => R.Pick("Site and Geology", "Saha ve Jeoloji"),
            ReportSection.SoilParameters => R.Pick("Soil Parameters", "Zemin Parametreleri"),
            ReportSection.Geometry => R.Pick("Geometry", "Geometri"),
            ReportSection.Support => R.Pick("Support Structures", "Destek Yapilari"),
            ReportSection.Results => R.Pick("Analysis Results", "Analiz Sonuclari"),
            ReportSection.Assessment => R.Pick("Evaluation and Design Notes", "Degerlendirme ve Tasarim Notlari"),
            _ => R.Pick("Appendix", "Ekler"),
        };

        /// <summary>Sablon tarafindan secilebilir tum bolumler (sablon panelindeki onay kutulari icin).</summary>
        public static IEnumerable<ReportSection> All => Enum.GetValues<ReportSection>();
    }
}
