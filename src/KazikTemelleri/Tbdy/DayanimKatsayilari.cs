using System;

namespace KazikTemelleri.Tbdy;

/// <summary>TBDY 2018 direnç (dayanım) katsayıları. Yük deneyi varsa katsayılar, isteğe bağlı
/// bölgesel azaltma (0–0.10) kadar düşürülür.</summary>
public sealed class DayanimKatsayilari
{
    /// <summary>Yük deneyi yapıldıysa açılır (varsayılan kapalı); GamaRt yalnız bu durumda tanımlıdır.</summary>
    public bool YuklemeDeneyiVar { get; set; }
    /// <summary>Yük deneyi varsa katsayılardan düşülen ek azaltma (0 = yok); 0–0.10 aralığına sınırlanır.</summary>
    public double BolgeselAzaltma { get; set; }

    /// <summary>
    /// Only with a load test is the regional reduction applied, clamped to 0–0.10; for example 1.30
    /// with a reduction of 0.15 gives 1.20.
    /// </summary>
    private double A(double a) => YuklemeDeneyiVar ? (a - Math.Clamp(BolgeselAzaltma, 0.0, 0.10)) : a;

    public double GamaRsBasinc => A(YuklemeDeneyiVar ? 1.30 : 1.50);
    public double GamaRsCekme => A(YuklemeDeneyiVar ? 1.40 : 1.60);
    public double GamaRu => A(YuklemeDeneyiVar ? 1.50 : 2.00);
    /// <summary>
    /// Without a load test this factor is NaN, so any result computed from it is also NaN.
    /// </summary>
    public double GamaRt => YuklemeDeneyiVar ? A(1.40) : double.NaN;
}
