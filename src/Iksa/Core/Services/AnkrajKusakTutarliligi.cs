using Iksa.Core.Domain;

namespace Iksa.Core.Services;

/// <summary>
/// Her aktif ankrajın ve strutun ya kazık ekseninde olması ya da bir kuşağa bağlı olması
/// gerektiğinin denetimi. İkisi de yoksa eleman tutarsız olarak bildirilir.
/// </summary>
public static class AnkrajKusakTutarliligi
{
    public readonly record struct Bulgu(string Eleman, int No, bool Eksende, bool KusakVar, bool Tutarli, string Mesaj);

    /// <summary>Kesitteki aktif ankrajlar ve strutlar için tutarlılık bulgularını döndürür.</summary>
    public static IReadOnlyList<Bulgu> Denetle(ShoringSection section)
    {
        ArgumentNullException.ThrowIfNull(section);
        var bulgular = new List<Bulgu>();

        // Walls of type New produce no findings, so the list comes back empty.
        if (section.WallType == WallType.New)
        {
            return bulgular;
        }

        // Passive anchors are skipped, while every strut is checked.
        foreach (var a in section.Anchors.Where(a => !a.Passive))
        {
            // For anchors, being on the pile axis means IlkKonum is KazikEkseni; struts use
            // CentralPlacement instead.
            bulgular.Add(Analiz(Dil.C(aya.bcb.y()), a.Number, a.IlkKonum == IlkAnkrajKonumu.KazikEkseni, a.HasWalerBeam));
        }

        foreach (var s in section.Struts)
        {
            bulgular.Add(Analiz(Dil.C(aya.bcb.Z()), s.Number, s.CentralPlacement, s.HasWalerBeam));
        }

        return bulgular;
    }

    private static Bulgu Analiz(string tur, int no, bool eksende, bool kusakVar)
    {
        // An element fails only when it is neither on the axis nor on a waler beam.
        if (!eksende && !kusakVar)
        {
            return new Bulgu(tur, no, false, false, false, Dil.C(aya.bcb.z(), tur, no));
        }

        var konum = eksende ? (kusakVar ? aya.bcb.aB() : aya.bcb.aa()) : aya.bcb.aA();
        return new Bulgu(tur, no, eksende, kusakVar, true, $"{tur}{aya.bcb.ab()}{no}{aya.bcb.aC()}{konum}{aya.bcb.x()}");
    }
}
