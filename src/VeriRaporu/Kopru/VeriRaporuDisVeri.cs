/*
 * Plain mutable data classes with no logic: one record carries the header, authors, boreholes and
 * building corners, and each borehole nests its layer rows and SPT tests. Every string property
 * starts as an empty string and every list as a new empty list, so these values are non-null
 * unless a caller assigns null.
 */
using System.Collections.Generic;
using VeriRaporu.Model;

namespace VeriRaporu.Kopru;

/// <summary>
/// Dış veri dosyalarından okunan proje verisi: künye, müellifler,
/// sondajlar ve yapı köşeleri.
/// </summary>
public sealed class VeriRaporuDisVeri
{
    public string Kaynak { get; set; } = string.Empty;
    public ProjeKunyesi Kunye { get; set; } = new();
    public Muellifler Muellifler { get; set; } = new();
    public List<DisSondaj> Sondajlar { get; set; } = new();
    public List<PlanNoktasi> YapiKoseleri { get; set; } = new();
    public bool YapiKoseleriUzerineYaz { get; set; }

    public string YapiKoseleriKaynak { get; set; } = string.Empty;
}

/// <summary>
/// Sondaj başına dış veri: konum, su durumu, tabakalar ve SPT deneyleri.
/// </summary>
public sealed class DisSondaj
{
    public string Ad { get; set; } = string.Empty;
    /// <summary>Sondaj ağız kotu (m).</summary>
    public double AgizKotuM { get; set; }

    /// <summary>
    /// PlanX and PlanY are non-nullable and default to 0, so this flag is what separates a real
    /// origin point from an unset one.
    /// </summary>
    public bool PlanKoordinatVar { get; set; }
    public double PlanX { get; set; }
    public double PlanY { get; set; }
    /// <summary>
    /// Unlike the plan coordinates, these are nullable, so a missing TM3 value stays null instead
    /// of reading as 0.
    /// </summary>
    public double? Tm3Y { get; set; }
    public double? Tm3X { get; set; }
    public bool Tm3GrHesabi { get; set; }

    public bool SuYok { get; set; }
    public double SuDerinligiM { get; set; }
    public bool SptYapilmadi { get; set; }
    public bool ArastirmaCukuru { get; set; }
    public List<DisTabaka> Tabakalar { get; set; } = new();
    public List<DisSpt> Sptler { get; set; } = new();
}

/// <summary>Tabaka satırı.</summary>
public sealed class DisTabaka
{
    public double UstM { get; set; }
    public double AltM { get; set; }
    public string Uscs { get; set; } = string.Empty;
    public bool Escs { get; set; }
    public string Tanim { get; set; } = string.Empty;
    public string LejantId { get; set; } = string.Empty;
    public string LejantKodu { get; set; } = string.Empty;
    public string LejantAdi { get; set; } = string.Empty;
    public string OtomatikTanim { get; set; } = string.Empty;

    public bool KayaMi { get; set; }
    /// <summary>
    /// LL, PL and PI are kept as text, not numbers, so they default to an empty string rather than
    /// 0.
    /// </summary>
    public string LL { get; set; } = string.Empty;
    public string PL { get; set; } = string.Empty;
    public string PI { get; set; } = string.Empty;
    public double SuMuhtevasiYuzde { get; set; }
    public double InceOraniYuzde { get; set; }
    public double KilOraniYuzde { get; set; }
    public double GamaNTm3 { get; set; }

}

/// <summary>
/// SPT deneyi: 15 cm'lik üç aralıktaki vuruş sayıları
/// (0–15 / 15–30 / 30–45 cm).
/// </summary>
public sealed class DisSpt
{
    /// <summary>Deneme başlangıcı (m).</summary>
    public double DerinlikM { get; set; }
    /// <summary>
    /// Each of the three counts defaults to 0 when not set.
    /// </summary>
    public int N0_15 { get; set; }
    public int N15_30 { get; set; }
    public int N30_45 { get; set; }
    /// <summary>Refü durumu.</summary>
    public bool Refu { get; set; }
}
