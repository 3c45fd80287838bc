/*
 * Holds quantity take-off results for pile work. MetrajKalemi is one item with diameter, count,
 * length and weight, and MetrajSonucu collects such items with totals for steel, concrete,
 * drilling, inclusions and stepped-cap adjustments; only the ton, per-m³ and cost figures are
 * derived here.
 */
using KazikTemelleri.Domain;
using QuadeLin.Ortak;

namespace KazikTemelleri.Hesap;

/// <summary>Tek metraj kalemi.</summary>
public sealed class MetrajKalemi
{
    public string PozNo { get; set; } = "";
    public string Ad { get; set; } = "";
    public double CapMm { get; set; }
    public int Adet { get; set; }
    public double ToplamBoyM { get; set; }
    public double BirimAgirlikKgM { get; set; }
    /// <summary>
    /// AgirlikKg is stored separately and is not recomputed here from BirimAgirlikKgM × ToplamBoyM,
    /// so whoever fills it must keep the two consistent.
    /// </summary>
    public double AgirlikKg { get; set; }
    public string Aciklama { get; set; } = "";
}

/// <summary>
/// Kazık imalatının metraj ve maliyet sonucu.
/// </summary>
public sealed class MetrajSonucu
{
    public bool Hesaplandi { get; set; }
    public RadyeAnkrajGeometrisi? AnkrajGeometrisi { get; set; }
    public int KazikAdedi { get; set; }
    public double ToplamKazikBoyuM { get; set; }
    /// <summary>
    /// Kalemler and Notlar are get-only lists created empty, so they are never null and are filled
    /// by adding to them.
    /// </summary>
    public List<MetrajKalemi> Kalemler { get; } = new();

    public double CelikTeorikKg { get; set; }

    public double CelikSiparisKg { get; set; }
    /// <summary>
    /// Example: 12 500 kg of order steel reads as 12.5 t.
    /// </summary>
    public double CelikSiparisTon => CelikSiparisKg / 1000.0;
    public double BetonNetM3 { get; set; }
    public double BetonSiparisM3 { get; set; }

    public double DelgiM { get; set; }
    public int InkluzyonAdedi { get; set; }
    public double InkluzyonBoyM { get; set; }
    public double InkluzyonHacimM3 { get; set; }

    /// <summary>Net beton m³ başına teorik çelik (kg/m³).</summary>
    public double KgCelikM3Beton => BetonNetM3 > 1e-9 ? CelikTeorikKg / BetonNetM3 : 0.0;

    public double CelikMaliyetTl { get; set; }
    public double BetonMaliyetTl { get; set; }
    public double DelgiMaliyetTl { get; set; }
    public double ToplamMaliyetTl => CelikMaliyetTl + BetonMaliyetTl + DelgiMaliyetTl;
    /// <summary>
    /// MaliyetVar is true only when the summed cost exceeds 1e-9, so a zero total reports no cost.
    /// </summary>
    public bool MaliyetVar => ToplamMaliyetTl > 1e-9;

    public List<string> Notlar { get; } = new();

    public double KademeEkKaziM3 { get; set; }
    public double KademeEkBetonM3 { get; set; }
    public double KademeKazikBoyFarkiM { get; set; }
    public string BindirmeOzeti { get; set; } = "";
    public List<string> BindirmeEnineSatirlari { get; } = new();
}
