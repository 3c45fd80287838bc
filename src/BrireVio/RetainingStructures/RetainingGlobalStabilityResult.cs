using System.Collections.Generic;

#nullable enable

namespace BrireVio.RetainingStructures
{
    /// <summary>Named factors of safety for the retaining global stability model.</summary>
    public sealed record RetainingGlobalStabilityResult(
        bool Success,
        string Message,
        double FactorOfSafety,
        string GoverningCase,
        double RequiredFactor,
        bool Passed,
        IReadOnlyList<RPoint> CriticalSurface,
        IReadOnlyList<string> Diagnostics,
        string InputStamp,

        IReadOnlyDictionary<string, double>? Durumlar = null,
        IReadOnlyList<RetainingGocmeDilim>? Dilimler = null,
        IReadOnlyList<RetainingGocmeYuzey>? TumYuzeyler = null,
        IReadOnlyList<RetainingGocmeYontem>? Yontemler = null,
        double XGiris = 0,
        double XCikis = 0,
        string Uretec = "",
        IReadOnlyList<RetainingGocmeDurum>? DurumSonuclari = null,
        string YonetenYontem = "",
        double TbdyFs = double.NaN,
        IReadOnlyList<RPoint>? TbdyYuzey = null,
        bool ModelSinirinaDegiyor = false,
        string ModelSiniriYeri = "",
        string ModelSiniriUyarisi = "",
        bool TbdyYonetir = false,
        string AramaYogunlugu = "",
        int AdaySayisi = 0);
}
