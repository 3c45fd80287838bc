/*
 * Builds report images for a shoring section by forwarding each request to the drawer held in
 * RaporGorselBaglantisi.Cizici, which may be null. StageResults requests one image per result name
 * and passes two keys: a title from Grafik built from names, and a file key built from numbers.
 */
using System;
using System.Collections.Generic;
using Iksa.Core.Domain;

namespace Iksa.Core.Services.Reporting
{
    public static class ReportImageBuilder
    {
        /// <summary>
        /// These are the default names used when StageResults gets null, and their order sets the
        /// order of the returned images.
        /// </summary>
        public static readonly string[] StageResultNames =
            { "Moment", "Kesme", "Donatı", "Deplasman", "Zeminde Sıcaklık" };

        public static readonly string[] InitialParameterNames =
            { "Zemin Emniyet Gerilmesi", "Zemin Basınç Katsayısı", "Zemin Yoğunluğu" };

        public static List<ReportImage> StageResults(ProjectModel project, ShoringSection section, StageAnalysisResult stage, IEnumerable<string> resultNames = null)
        {
            var list = new List<ReportImage>();
            // A null Cizici or a null image is skipped, so the list may be shorter than the names
            // or empty.
            foreach (string name in resultNames ?? StageResultNames)
            {
                var img = RaporGorselBaglantisi.Cizici?.SonucGrafigi(project, section, stage, name, Grafik(section, stage, name),
                    $"{section.Number}_{stage.Stage.Number}_{name}");
                if (img != null) list.Add(img);
            }

            return list;
        }

        private static string Grafik(ShoringSection section, StageAnalysisResult stage, string n)
        {
            // The match ignores case; e.g. section "S1", stage "A", name "Moment" gives
            // "S1_A_Moment".
            string t = n.Equals("Kesme", StringComparison.OrdinalIgnoreCase) ? "Donatı (Σ)" : n;
            return $"{section.Name}_{stage.Stage.Name}_{t}";
        }

        public static ReportImage SectionDrawing(ProjectModel project, ShoringSection section, bool anchorZone = false)
            => RaporGorselBaglantisi.Cizici?.KesitCizimi(project, section, anchorZone);

        public static ReportImage PerspectiveDrawing(ProjectModel project, ShoringSection section)
            => RaporGorselBaglantisi.Cizici?.PerspektifCizimi(project, section);
    }
}
