using System;
using System.Linq;
using Iksa.Core.Domain;

namespace Iksa.Core.Services.ConcreteDesign;

/// <summary>
/// Kazık donatı tasarımı için kullanılacak yükü çıkarır.
/// </summary>
/// <remarks>
/// Duvardaki zarf değerleri birim genişlik içindir. <see cref="Scale"/> bu değerleri
/// kazık aralığı ve tasarım çarpanı ile çarparak kazığa aktarılan yükü verir.
/// Moment, kesme ve eksenel aynı şekilde ölçeklenir.
/// </remarks>
public static class PileDesignLoads
{
    /// <summary>En az tasarım çarpanı.</summary>
    public const double EnAzTasarimCarpani = 1.15;

    /// <summary>Zarf değerlerini kazık aralığı ve çarpan ile ölçekler.</summary>
    public static Forces Scale(Forces f, double spacing, double factor)
        => new(f.M * spacing * factor, f.V * spacing * factor, f.N * spacing * factor);

    /// <summary>
    /// Tam uzunluk (tek bölgeli) tasarım yükü.
    /// </summary>
    /// <remarks>
    /// Moment ve kesme, <b>duvardaki birim genişlik zarfının</b> (<c>staged.Envelope</c>)
    /// mutlak en büyük değerleridir. Eksenel N, bütün kademeler içinde en büyük momentin
    /// oluştuğu kademe ve derinlikteki değerdir.
    /// </remarks>
    public static Forces WholePile(ProjectModel project, ShoringSection section, StagedAnalysisResult staged)
    {
        // Null or stageless results give an all-zero Forces.
        if (staged == null || staged.Stages.Count == 0) return default;

        // An empty envelope yields 0 instead of an exception from Max.
        double mSaf = staged.Envelope.Count > 0 ? staged.Envelope.Max(e => Math.Abs(e.MaximumMoment)) : 0;
        double vSaf = staged.Envelope.Count > 0 ? staged.Envelope.Max(e => Math.Abs(e.MaximumShear)) : 0;

        // Eksenel: en büyük momentin oluştuğu derinlikte, o momenti veren
        // kademenin eksenelini al.
        double nSaf = MomentAtEnvelopeCrossSection(project, section, staged,
            depth => true);

        // M and V may come from different stages and depths. N always belongs to the stage and
        // depth of the peak node moment.
        return new Forces(mSaf, vSaf, nSaf);
    }

    /// <summary>
    /// Moment değerlerinin en büyük olduğu derinlikte, o momenti veren kademeden
    /// eksenel değerini okur.
    /// </summary>
    private static double MomentAtEnvelopeCrossSection(
        ProjectModel project,
        ShoringSection section,
        StagedAnalysisResult staged,
        Func<double, bool> inRange)
    {
        // Moment hangi derinlikte zirve yaptıysa, o derinlikte o kademeyi al.
        // Böylece en kritik moment ile o moment'in oluştuğu eksenel aynı kademeden gelir.
        double envZirveDepth = 0;
        StageAnalysisResult en = null;
        // Starting below zero lets the first in-range node win even when its moment is zero. The
        // strict ">" keeps the earliest stage and node on ties.
        double zirve = -1;
        foreach (var s in staged.Stages)
        {
            foreach (var n in s.Analysis.WallSpringSolution.Nodes)
            {
                if (!inRange(n.Depth)) continue;
                if (Math.Abs(n.BendingMoment) > zirve)
                {
                    zirve = Math.Abs(n.BendingMoment);
                    en = s;
                    envZirveDepth = n.Depth;
                }
            }
        }
        // No node passed the depth filter, for example an empty band, so the axial force is
        // reported as zero.
        if (en == null) return 0;

        // O kademenin eksenel dağılımında aynı derinlikteki en küçük değeri al.
        var axial = AxialForceCalculator.Calculate(project, section, en.Analysis).Nodes
            .Where(n => Math.Abs(n.Depth - envZirveDepth) <= 1e-6)
            .ToList();

        // Depth matching uses a 1e-6 tolerance. If several nodes share that depth, the smallest
        // normal force is taken. If none match, the result is 0.
        return axial.Count > 0
            ? axial.Min(n => n.NormalForce)
            : 0;
    }

    /// <summary>
    /// Çift bölgeli (kuşatılmış/kuşatılmamış) tasarım yükü.
    /// </summary>
    /// <remarks>
    /// Zarf düğümleri kuşatma bölgesinin içinde ve dışında kalanlar olarak ayrılır;
    /// her bant için moment ve kesme o bandın mutlak en büyük değeri, eksenel ise
    /// bant içinde en büyük momentin oluştuğu kademe ve derinlikteki değerdir.
    /// </remarks>
    public static (Forces Kusatilmis, Forces Kusatilmamis) Zoned(
        ProjectModel project,
        ShoringSection section,
        StagedAnalysisResult staged)
    {
        if (staged == null || staged.Stages.Count == 0) return (default, default);

        // Complementary predicates put every envelope node in exactly one band.
        var kusatilmis = staged.Envelope.Where(e => ConcreteDesignAdapter.IsInConfinementZone(project, section, e.Depth)).ToList();
        var kusatilmamis = staged.Envelope.Where(e => !ConcreteDesignAdapter.IsInConfinementZone(project, section, e.Depth)).ToList();

        // This band test runs on each stage's wall-spring node depths, not on envelope depths. It
        // uses the same predicate as the envelope split.
        double nKus = MomentAtEnvelopeCrossSection(project, section, staged, depth =>
            ConcreteDesignAdapter.IsInConfinementZone(project, section, depth));
        double nKap = MomentAtEnvelopeCrossSection(project, section, staged, depth =>
            !ConcreteDesignAdapter.IsInConfinementZone(project, section, depth));

        // An empty band gives 0 here, because Enumerable.Max would throw on an empty list.
        double Max(System.Collections.Generic.List<EnvelopeNodeResult> list, Func<EnvelopeNodeResult, double> f) =>
            list.Count > 0 ? list.Max(f) : 0;

        var kus = new Forces(
            Max(kusatilmis, e => Math.Abs(e.MaximumMoment)),
            Max(kusatilmis, e => Math.Abs(e.MaximumShear)),
            nKus);

        var kap = new Forces(
            Max(kusatilmamis, e => Math.Abs(e.MaximumMoment)),
            Max(kusatilmamis, e => Math.Abs(e.MaximumShear)),
            nKap);

        return (kus, kap);
    }

    /// <summary>Moment, kesme ve eksenel kuvvet üçlüsü.</summary>
    public readonly record struct Forces(double M, double V, double N)
    {
        public bool IsZero => Math.Abs(M) < 1e-12 && Math.Abs(V) < 1e-12 && Math.Abs(N) < 1e-12;
    }
}
