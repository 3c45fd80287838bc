using System;
using System.Collections.Generic;
using System.Linq;

namespace QuadeLin.Cpt.Veri;

/// <summary>CPT (statik penetrasyon) sondajı ve okumaları.</summary>
public sealed class CptSondaj
{
    public string Ad { get; set; } = Metinler.SondajAdiDefault;
    public string? ProjeAdi { get; set; }
    public string? Konum { get; set; }
    public string? KoniTipi { get; set; }
    public string? Operator { get; set; }
    public DateTime? Tarih { get; set; }
    public string Kaynak { get; set; } = string.Empty;

    public double? Easting { get; set; }
    public double? Northing { get; set; }
    public double? ZeminKotu { get; set; }

    /// <summary>Ön delgi derinliği (m).</summary>
    public double OnDelgi { get; set; }

    /// <summary>Yeraltı su seviyesi derinliği (m); null: bilinmiyor.</summary>
    public double? YassDerinligi { get; set; }

    /// <summary>Qt hesabında kullanılan koni alan oranı. Varsayılan 0.8.</summary>
    public double KoniAlanOrani { get; set; } = 0.8;

    /// <summary>
    /// Readings are expected in increasing depth; a decreasing step contributes no stress interval.
    /// </summary>
    public List<CptOkuma> Okumalar { get; set; } = new();

    /// <summary>Son okumanın derinliği (m); okuma yoksa 0.</summary>
    public double SonDerinlik => Okumalar.Count > 0 ? Okumalar[^1].Z : 0;

    public int OkumaSayisi => Okumalar.Count;

    /// <summary>Komşu okumalar arası en sık görülen pozitif derinlik aralığı (m); yoksa 0.</summary>
    public double HamAralik()
    {
        if (Okumalar.Count < 2) return 0;
        var sayac = new Dictionary<double, int>();
        for (int i = 1; i < Okumalar.Count; i++)
        {
            // Rounding to the millimetre keeps floating-point noise from splitting equal steps.
            double d = Math.Round(Okumalar[i].Z - Okumalar[i - 1].Z, 3);
            // Zero and negative steps are ignored.
            if (d > 0) sayac[d] = sayac.GetValueOrDefault(d) + 1;
        }
        if (sayac.Count == 0) return 0;
        return sayac.MaxBy(kv => kv.Value).Key;
    }
}
