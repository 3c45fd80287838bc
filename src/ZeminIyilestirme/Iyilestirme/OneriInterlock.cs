/*
 * Declares plain data holders for the recommendation step. OneriGirdisi carries the requested
 * criteria, their targets and the spacing search range. OneriSatiri records one outcome per
 * criterion. MaliyetAdayi records one cost candidate per diameter, optionally with its diameter
 * check and full result. The only logic is the derived minimum spacing.
 */
using ZeminIyilestirme.Domain;

namespace ZeminIyilestirme.Iyilestirme;

public sealed class OneriGirdisi
{
    public bool SivilasmaIstendi { get; set; }
    public bool OturmaIstendi { get; set; }
    public bool TasimaIstendi { get; set; }
    public bool ByPassIstendi { get; set; }
    public double HedefOturmaCm { get; set; } = 2;    // cm
    public double HedefTasimaKpa { get; set; } = 200; // kPa
    public int ByPassTabakaSira { get; set; } = -1;

    public IyilestirmeYontemi Yontem { get; set; }
    public double CapM { get; set; } = 0.6;
    public YerlesimTipi Tip { get; set; }
    public double EnBuyukAralikM { get; set; } = 5;
    public double AdimM { get; set; } = 0.05;
    public double EnKucukAralikM { get; set; }
    /// <summary>
    /// An unset minimum (at or below 1e-9) falls back to diameter plus 0.3 m; the default 0.6 m
    /// diameter gives 0.9 m.
    /// </summary>
    public double EtkinEnKucukM => EnKucukAralikM > 1e-9 ? EnKucukAralikM : CapM + 0.3;
    public double? HesaplananAltKotM { get; set; }
}

public sealed class OneriSatiri
{
    public OneriOlcutu Olcut { get; set; }
    public string Ad { get; set; } = string.Empty;
    public bool Basarili { get; set; }
    public double AralikM { get; set; }
    public double Ar { get; set; }
    public int ElemanAdedi { get; set; }
    public string Not { get; set; } = string.Empty;
}

public sealed class MaliyetAdayi
{
    public double CapM { get; set; }
    public bool Basarili { get; set; }
    public double AralikM { get; set; }
    public int ElemanAdedi { get; set; }
    public double ToplamImalatM { get; set; }
    public double ToplamTl { get; set; }
    public bool EnUcuz { get; set; }
    /// <summary>
    /// May be null when no diameter check was attached to the candidate.
    /// </summary>
    public CapBekcisiDurumu? Bekci { get; set; }
    public string Not { get; set; } = string.Empty;
    /// <summary>
    /// May be null when no full result was kept for the candidate.
    /// </summary>
    public OneriSonucu? Sonuc { get; set; }
}
