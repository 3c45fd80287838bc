namespace QuadeLin.Garnerex.Hesap;

using QuadeLin.Ortak;

/// <summary>İksa (kazı) aşaması.</summary>
public sealed class IksaAsamasi
{
    /// <summary>Kazı tabanı kotu.</summary>
    public double KaziTabanKotuM { get; set; }

    /// <summary>Kazı içi su kotu.</summary>
    public double KaziIciSuKotuM { get; set; } = double.NaN;

    /// <summary>Bu evrede geçen süre (gün).</summary>
    public double SureGun { get; set; } = double.NaN;

    /// <summary>Aşama adı.</summary>
    public string Ad { get; set; } = OG.of();
}

/// <summary>Düşey perde üzerindeki bir nokta: gerilmeler ve su basınçları.</summary>
public sealed class PerdeNoktasi
{
    /// <summary>Nokta kotu (m).</summary>
    public double KotM { get; set; }

    /// <summary>Nokta derinliği (m).</summary>
    public double DerinlikM { get; set; }

    /// <summary>
    /// Effective vertical stresses default to NaN, while the pore pressures below default to zero.
    /// </summary>
    public double SigmaVEtkinArka { get; set; } = double.NaN;

    public double SigmaVEtkinOn { get; set; } = double.NaN;

    /// <summary>Arka taraf boşluk (su) basıncı (kPa).</summary>
    public double UArka { get; set; }

    /// <summary>Ön taraf boşluk (su) basıncı (kPa).</summary>
    public double UOn { get; set; }

    /// <summary>Arka taraf hidrostatik su basıncı (kPa).</summary>
    public double UArkaHidrostatik { get; set; }

    /// <summary>Ön taraf hidrostatik su basıncı (kPa).</summary>
    public double UOnHidrostatik { get; set; }

    /// <summary>Net su basıncı (kPa).</summary>
    public double UNet => UArka - UOn;

    /// <summary>Net hidrostatik su basıncı (kPa).</summary>
    public double UNetHidrostatik => UArkaHidrostatik - UOnHidrostatik;
}

/// <summary>Bir perdenin tüm derinlik diyagramı.</summary>
public sealed class PerdeDiyagrami
{
    /// <summary>Perde adı.</summary>
    public string PerdeAdi { get; set; } = OG.A();

    /// <summary>Perdenin x konumu (m).</summary>
    public double XM { get; set; }

    /// <summary>Sol perde ise true.</summary>
    public bool SolPerde { get; set; }

    /// <summary>Perde üst (başlangıç) kotu.</summary>
    public double UstKotM { get; set; }

    /// <summary>Perde ucu kotu.</summary>
    public double UcKotM { get; set; }

    /// <summary>Kazı tabanının kotu.</summary>
    public double KaziTabanKotM { get; set; }

    /// <summary>
    /// Points must be listed in level order, in either direction, because Alan pairs neighbours. An
    /// empty list makes the maxima NaN instead of letting Max throw.
    /// </summary>
    public List<PerdeNoktasi> Noktalar { get; set; } = new();

    /// <summary>En büyük net su basıncı (kPa).</summary>
    public double EnBuyukNetKpa =>
        Noktalar.Count == 0 ? double.NaN : Noktalar.Max(c => c.UNet);

    /// <summary>En büyük net hidrostatik su basıncı (kPa).</summary>
    public double EnBuyukNetHidrostatikKpa =>
        Noktalar.Count == 0 ? double.NaN : Noktalar.Max(c => c.UNetHidrostatik);

    /// <summary>Net su basıncı diyagramının (trapez) alanı (net kuvvet, kN/m).</summary>
    public double NetKuvvetKnM => Alan(c => c.UNet);

    /// <summary>Net hidrostatik su basıncı diyagramının (trapez) alanı (net kuvvet, kN/m).</summary>
    public double NetKuvvetHidrostatikKnM => Alan(c => c.UNetHidrostatik);

    /// <summary>
    /// Applies the trapezoid rule over neighbouring points. The absolute level difference keeps the
    /// sign independent of list direction, and fewer than two points give 0. Example: net pressures
    /// of 0 and 20 kPa two metres apart contribute 20 kN/m.
    /// </summary>
    private double Alan(Func<PerdeNoktasi, double> c)
    {
        double b = 0;
        for (int i = 0; i + 1 < Noktalar.Count; i++)
        {
            b += ((c(Noktalar[i]) + c(Noktalar[i + 1])) / 2.0) * Math.Abs(Noktalar[i].KotM - Noktalar[i + 1].KotM);
        }
        return b;
    }
}
