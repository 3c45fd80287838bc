/*
 * Writes pile-related rows and blocks of the design report on the partial ReportBuilder, using its
 * shared writers such as Satir, Paragraf, Uyari and GorselEkle. KazikSatır is the main path. It
 * prints the pile forces and runs a concrete section analysis with ConcreteDesignAdapter and
 * SectionAnalysisEngine. When that succeeds, it adds a result table, a utilization message and an
 * interaction diagram, and then always ends with the shear and minimum reinforcement report. A
 * KazikBaglami passed by reference carries the section, reinforcement settings and geometry
 * factors for each pile.
 */
using Iksa.Core.Models.ConcreteDesign;
using Iksa.Core.Domain;
using Iksa.Core.Services.ConcreteDesign;
using Renvefen.Core.Integration;

namespace Iksa.Core.Services.Reporting;

public sealed partial class ReportBuilder
{
    /// <summary>
    /// Builds one table row for a section from its name, excavation height, the two values returned
    /// by IzlemeDuzeni.AgbGenisligi, and the count of surface points.
    /// </summary>
    private IReadOnlyList<string> BossluklariOlustur(ShoringSection section)
    {
        var (fronTable, ev2) = IzlemeDuzeni.AgbGenisligi(this.project, section);
        var noktalar = IzlemeDuzeni.YuzeyNoktalari(this.project, section);
        return Satir(new[]
        {
            section.Name,
            section.Excavation.Height.ToString(aya.bcb.Ib()),
            fronTable.ToString(aya.bcb.Ib()),
            ev2,
            $"{noktalar.Count}"
        });
    }

    /// <summary>
    /// An infinite value gets a fixed text instead of a formatted number, so a ratio divided by
    /// zero still prints readably.
    /// </summary>
    internal static string SayiBicimi(double deger) => double.IsInfinity(deger)
        ? aya.bcb.vB()
        : deger.ToString(aya.bcb.uu());

    private void KazikSatır(string name, PileDesignLoads.Forces an, bool isGradeBeam,
        double helixContactAreaPerLegM2, string bicim, ref KazikBaglami ctx)
    {
        AltBaslik(name);
        // The first argument is the moment divided by spacing times multiplier, e.g. M=60,
        // Aralik=1.5, Carpan=2 gives 20.
        Paragraf(Dil.C(aya.bcb.aCf(),
            an.M / (ctx.Aralik * ctx.Carpan), ctx.Aralik, ctx.Carpan, an.M));
        Paragraf(Dil.C(aya.bcb.aCG(), an.V, an.N));
        AnalysisResult? analysis = null;
        // Any exception while building the model or analysing only adds a note, leaving analysis
        // null so the result table and diagram are skipped.
        try
        {
            MaterialModel material = ConcreteDesignAdapter.BuildMaterial(this.project);
            SectionModel section = ConcreteDesignAdapter.BuildCircularSection(this.project, ctx.Kesit, ctx.Ayarlar.PileCoverCm,
                ctx.Ayarlar.PileBarDiameterMm, ctx.Ayarlar.PileBarCount, ctx.Ayarlar.PileStirrupDiameterMm, helixContactAreaPerLegM2,
                ctx.Ayarlar.PileStirrupLegCount, isGradeBeam);
            analysis = new SectionAnalysisEngine().Analyze(section, material,
                ConcreteDesignAdapter.BuildLoad(an.M, an.V, an.N));
        }
        catch
        {
            AddNote(aya.bcb.aCg());
        }
        if (analysis != null)
        {
            double momentCapacity = analysis.MomentCapacityAtNd;
            // A capacity at or below 1e-9 gives utilization 0 instead of dividing by zero; e.g.
            // M=120 and capacity=400 gives 0.3.
            double utilization = momentCapacity > 1e-9 ? an.M / momentCapacity : 0.0;
            BosluksuzTablo(Satir(new[] { aya.bcb.mp(), aya.bcb.mQ(), aya.bcb.mq() }),
                new IReadOnlyList<string>[]
                {
                    Satir(new[] { aya.bcb.aCH(), analysis.Load.Nd.ToString(aya.bcb.au()), aya.bcb.nj() }),
                    Satir(new[] { aya.bcb.WI(), an.M.ToString(aya.bcb.au()), aya.bcb.Nm() }),
                    Satir(new[] { aya.bcb.Wi(), analysis.NeutralAxisSolution.Point.NeutralAxis.ToString(aya.bcb.Ib()), aya.bcb.vN() }),
                    Satir(new[] { aya.bcb.aCh(), analysis.NeutralAxisSolution.Iterations.ToString(), aya.bcb.pq() }),
                    Satir(new[] { aya.bcb.aCI(), analysis.NeutralAxisSolution.ResidualAxialForce.ToString(aya.bcb.at()), aya.bcb.nj() }),
                    Satir(new[] { aya.bcb.WJ(), momentCapacity.ToString(aya.bcb.au()), aya.bcb.Nm() }),
                    Satir(new[] { aya.bcb.aCi(), utilization.ToString(aya.bcb.mW()), aya.bcb.t() }),
                    Satir(new[] { aya.bcb.mX(), momentCapacity >= an.M ? aya.bcb.mx() : aya.bcb.ig(), aya.bcb.t() })
                },
                aya.bcb.al());
            Paragraf(aya.bcb.WL() + an.M.ToString(aya.bcb.au()) + aya.bcb.Ia() + momentCapacity.ToString(aya.bcb.au()) + aya.bcb.OV() + utilization.ToString(aya.bcb.mW()));
            // Capacity below M raises a warning. Otherwise, utilization under 0.35 (0.3 in the
            // example above) adds an info note.
            if (momentCapacity < an.M)
                Uyari(aya.bcb.iK(),
                    Dil.C(aya.bcb.aCJ(), momentCapacity, an.M));
            else if (utilization < 0.35)
                Bilgi(aya.bcb.aCj(),
                    Dil.C(aya.bcb.aCK(), utilization));
            AnalysisResult effective = analysis;
            string caption = Dil.C(aya.bcb.aCk(), ctx.Kesit.Name, bicim) + aya.bcb.aCL() + (ctx.Cap * 100.0).ToString(aya.bcb.CD()) + aya.bcb.Ia() + ctx.Ayarlar.PileBarCount + aya.bcb.Wb() + ctx.Ayarlar.PileBarDiameterMm.ToString(aya.bcb.au()) + aya.bcb.HZ();
            // The image identifier joins the section number with bicim after two substrings are
            // removed from it.
            GorselEkle(InteractionDiagramRenderer.Render(effective, caption,
                $"{aya.bcb.aCl()}{ctx.Kesit.Number}{bicim.Replace(aya.bcb.ab(), string.Empty).Replace(aya.bcb.t(), string.Empty)}"));
        }
        // Runs whether or not the analysis succeeded, passing the diameter and 0.85 times the
        // diameter.
        KesmeVeMinDonatiRaporu(an.V, ctx.Cap, 0.85 * ctx.Cap, ctx.Ayarlar.PileStirrupDiameterMm, ctx.Ayarlar.PileStirrupLegCount,
            helixContactAreaPerLegM2, Dil.C(isGradeBeam ? aya.bcb.aCm() : aya.bcb.aCM()));
    }

    /// <summary>
    /// Combines four bytes big-endian, e.g. 00 00 01 02 gives 258. The first byte at 0x80 or higher
    /// makes the result negative, and offset+3 must lie inside the array.
    /// </summary>
    private static int Int32Oku(int offset, ref VeriBlogu md) => md.Baytlar[offset] << 24 | md.Baytlar[offset + 1] << 16 | md.Baytlar[offset + 2] << 8 | md.Baytlar[offset + 3];

    /// <summary>
    /// Joins layer names with a fixed separator; no layers yields an empty string.
    /// </summary>
    internal static string ZemintemayizBelirle(IEnumerable<SoilLayer> layers) => string.Join(aya.bcb.aCN(), layers.Select(layer => layer.Name));

    /// <summary>Values one pile row of the design report is written with.</summary>
    private struct KazikBaglami
    {
        public ShoringSection Kesit;
        public SectionReinforcement Ayarlar;
        /// <summary>
        /// Multiplied by 100 for the caption and passed to the shear report.
        /// </summary>
        public double Cap;
        /// <summary>
        /// Aralik times Carpan divides the moment in the first force paragraph.
        /// </summary>
        public double Aralik;
        public double Carpan;
    }

    /// <summary>A block of raw bytes read big-endian by <see cref="Int32Oku"/>.</summary>
    private struct VeriBlogu
    {
        public byte[] Baytlar;
    }
}
