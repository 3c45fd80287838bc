/*
 * Holds one pile project: a name, a text value from baa.bdw, the soil profile, pile, resistance
 * coefficients and calculation settings, plus group layout values. Every nested object is created
 * up front, so none starts null.
 */
using KazikTemelleri.Proje;
using KazikTemelleri.Tbdy;

namespace KazikTemelleri.Domain;

/// <summary>
/// Bir kazık projesi: zemin profili, kazık, TBDY katsayıları ve hesap ayarları.
/// </summary>
public sealed class KazikProjesi
{
    public string Ad { get; set; } = string.Empty;
    public string Dts { get; set; } = baa.bdw.Ob();
    public ZeminProfili Zemin { get; set; } = new ZeminProfili();
    public KazikTanimi Kazik { get; set; } = new KazikTanimi();
    public DayanimKatsayilari Katsayilar { get; set; } = new DayanimKatsayilari();
    public HesapAyarlari Ayarlar { get; set; } = new HesapAyarlari();
    /// <summary>
    /// Defaults describe one pile in one row, 2.4 m apart.
    /// </summary>
    public int GrupAdet { get; set; } = 1;
    public double GrupAralikM { get; set; } = 2.4;
    public int GrupSiraNo { get; set; }
    public int GrupToplamSira { get; set; } = 1;
}
