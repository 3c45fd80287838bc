/*
 * Holds the inputs and outputs of a per-depth acceptance check. KabulAyari carries adjustable
 * numbers with defaults. KabulSatiri records one depth's values and status text. KabulSonucu
 * gathers those rows with counts, failing depth ranges, the smallest margin and a verdict. The
 * classes contain no logic, and every scalar property is freely settable. The list properties
 * start empty and have no setter, so callers add to them rather than replace them.
 */
namespace QuadeLin.Cpt.Kabul;

public sealed class KabulAyari
{
    public double RcYuzde { get; set; } = 95.0;
    public double RcA { get; set; } = 80.0;
    public double RcB { get; set; } = 0.20;
    public double C0 { get; set; } = 157.0;
    public double C1 { get; set; } = 0.55;
    public double C2 { get; set; } = 2.41;

    public double GammaKNm3 { get; set; } = 18.5;
    public double GammaSatKNm3 { get; set; } = 20.0;
    public double GammaSuKNm3 { get; set; } = 9.81;
    public double YassDerinligi { get; set; } = 11.5;
    public double IyilestirmeDerinligi { get; set; } = 6.0;
    public double SigDerinlikSiniri { get; set; } = 0.5;

    /// <summary>
    /// These foundation values are nullable and default to null, so a caller that never sets them
    /// leaves them unspecified rather than zero.
    /// </summary>
    public double? TemelGerekliQcMPa { get; set; }
    /// <summary>Temel taban derinliği (m).</summary>
    public double? TemelTabanDerinligi { get; set; }
    public double? TemelEtkiDerinligi { get; set; }
}

/// <summary>Bir derinlikte verilen karar.</summary>
public sealed class KabulSatiri
{
    public double Z { get; set; }
    public double? QcMPa { get; set; }

    public double? BaldiQcMPa { get; set; }

    public double? HedefQcMPa { get; set; }
    public double? DrYuzde { get; set; }
    public double? RcYuzde { get; set; }

    public string Durum { get; set; } = string.Empty;

    public double? PayMPa { get; set; }
}

public sealed class KabulSonucu
{
    public double DrHedefYuzde { get; set; }

    public List<KabulSatiri> Satirlar { get; } = new();

    public int KontrolEdilen { get; set; }
    public int Saglayan { get; set; }
    public int Saglamayan { get; set; }
    public double SaglamayanKalinlik { get; set; }
    public List<(double BaslangicM, double BitisM)> SaglamayanAraliklar { get; } = new();
    /// <summary>En küçük pay (MPa) ve derinliği.</summary>
    public double? EnKucukPayMPa { get; set; }
    public double? EnKucukPayDerinligi { get; set; }

    public string Hukum { get; set; } = string.Empty;
    public List<string> Uyarilar { get; } = new();

    public int SigSayilmayan { get; set; }

    public int IyilestirmeAlti { get; set; }

    public int VeriYok { get; set; }
}
