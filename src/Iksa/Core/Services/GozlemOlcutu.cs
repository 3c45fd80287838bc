namespace Iksa.Core.Services;

/// <summary>
/// Deney süresince yapılan gözlemlerin süre (dk) ve deplasman/krip (mm) sınırları.
/// Süresi belli olmayan değerler <see cref="double.NaN"/> ile gösterilir.
/// </summary>
public sealed record GozlemOlcutu(
    double TaDk,
    double TbDk,
    double DeplasmanSiniriMm,
    double UzatilmisTaDk,
    double UzatilmisTbDk,
    double KripSiniriMm);
