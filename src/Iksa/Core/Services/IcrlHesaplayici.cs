namespace Iksa.Core.Services;

/// <summary>
/// Plan quantities of a diaphragm-wall panel from its length L and thickness t (m): the trench's
/// plan area, its volume per metre of depth with flat stop-ends and with round stop-ends pulled
/// early (a half circle of diameter t at each end), and the length of the strip along its rim.
/// </summary>
public static class IcrlHesaplayici
{
    /// <summary>Plan area L·t, m².</summary>
    public static double PanoAlani(double uzunluk, double kalinlik) => Math.Max(0, uzunluk) * Math.Max(0, kalinlik);

    /// <summary>Volume per metre of depth with flat stop-ends, m³/m.</summary>
    public static double HacmiStandart(double uzunluk, double kalinlik) => PanoAlani(uzunluk, kalinlik);

    /// <summary>Volume per metre of depth with the two round ends, L·t + π·t²/4, m³/m.</summary>
    public static double HacmiHizliCekim(double uzunluk, double kalinlik)
        => PanoAlani(uzunluk, kalinlik) + Math.PI * Math.Pow(Math.Max(0, kalinlik), 2) / 4.0;

    /// <summary>Rim of the panel in plan, 2·(L + t), m.</summary>
    public static double SeritUzunlugu(double uzunluk, double kalinlik) => 2.0 * (Math.Max(0, uzunluk) + Math.Max(0, kalinlik));
}
