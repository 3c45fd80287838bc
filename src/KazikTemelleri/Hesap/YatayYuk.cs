/*
 * Holds the data for spreading a lateral load over a pile group. Each pile has one row with its
 * force components, and each load combination has one result with totals, torsion figures, flags
 * and notes. Resultant magnitudes are computed on read from the x and y components and are not
 * stored.
 */
namespace KazikTemelleri.Hesap;

/// <summary>Yatay yük dağılımındaki bir kazık satırı.</summary>
public sealed class YatayPayKaydi
{
    public int No { get; set; }
    public double X { get; set; }            // kazık konumu
    public double Y { get; set; }
    public double VxKn { get; set; }          // x yönündeki kuvvet, kN
    public double VyKn { get; set; }          // y yönündeki kuvvet, kN
    /// <summary>
    /// The resultant of the two components is computed on each read, so Vx 3 and Vy 4 give 5 kN.
    /// </summary>
    public double HKn => Math.Sqrt(VxKn * VxKn + VyKn * VyKn);
    /// <summary>
    /// Both this ratio and the sequence number start at 1 when no value is set.
    /// </summary>
    public double YayOrani { get; set; } = 1d;
    public int SiraNo { get; set; } = 1;
}

/// <summary>Bir kazık grubu ve tabanın bir yük kombinasyonu için sonucu.</summary>
public sealed class YatayPaySonucu
{
    public bool Hesaplandi { get; set; }
    public string Kombinasyon { get; set; } = "";
    public double SigmaVxKn { get; set; }
    public double SigmaVyKn { get; set; }
    public double SigmaVKn => Math.Sqrt(SigmaVxKn * SigmaVxKn + SigmaVyKn * SigmaVyKn);
    public double BurulmaKnM { get; set; }
    public double JM2 { get; set; }
    public bool BurulmaDagitildi { get; set; }
    public bool DepremliKombinasyon { get; set; }
    public bool BurulmaTutarsiz { get; set; }
    public double AtilanBurulmaKnM { get; set; }
    public double BurulmaUstSiniriKnM { get; set; }
    public bool RijitligeGoreDagitildi { get; set; }
    public double YuklemeAcisi { get; set; }
    public double RijitlikMerkeziXM { get; set; }
    public double RijitlikMerkeziYM { get; set; }
    public bool SurtunmePayiAcik { get; set; }
    public double TabanaVerilenKn { get; set; }
    public double SurtunmeUstSiniriKn { get; set; }
    /// <summary>
    /// These lists are get-only and already created, so callers fill them and cannot replace them.
    /// </summary>
    public List<YatayPayKaydi> Kaziklar { get; } = new();
    public List<string> Notlar { get; } = new();

    /// <summary>
    /// Returns 0 for an empty list, because Max throws on an empty sequence.
    /// </summary>
    public double EnBuyukHKn => Kaziklar.Count > 0 ? Kaziklar.Max(f => f.HKn) : 0d;
}
