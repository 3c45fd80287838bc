namespace ZeminIyilestirme.Iyilestirme;

/// <summary>
/// İyileştirme hesabının sonuç nesnesi: iyileştirme öncesi ve sonrası taşıma
/// gücü, oturma, taş kolon kapasitesi, modüller ve notlar.
/// </summary>
public sealed class FinalZeminSonucu
{
    // ---- Adım 1: ham girdiler ----
    public double OncekiTasimaKpa { get; set; }
    public double OncekiOturmaCm { get; set; }
    public double Ar { get; set; }

    public ArTanimi Tanim { get; set; }

    // ---- Adım 2: taş kolon bilgileri ----
    public double KolonGuvenliKpa { get; set; }
    public double TasKolonQultKpa { get; set; }
    /// <summary>
    /// Starts empty rather than null, so it can be read before any assignment without a null check.
    /// </summary>
    public string TasKolonBelirleyici { get; set; }= string.Empty;
    public double KolonGuvenliKn { get; set; }
    public double KolonAlaniM2 { get; set; }

    // ---- Adım 3: zemin modülü + kompozit modül ----
    public double EsKpa { get; set; }
    public double EkompKpa { get; set; }
    /// <summary>E_komp/E_s; E_s 1e-9'dan küçükse 0.</summary>
    public double ModulOrani => EsKpa < 1e-9 ? 0 : EkompKpa / EsKpa;
    public bool EsElle { get; set; }
    public OturmaSonucu OturmaAyrinti { get; set; }
    public KolonYapisalSonuc YapisalKontrol { get; set; }

    // ---- Adım 4-5: iyileştirme sonrası ----
    public double FinalTasimaKpa { get; set; }
    public double FinalOturmaCm { get; set; }

    public double OncekiAniOturmaCm { get; set; }
    public double FinalAniOturmaCm { get; set; }
    public double AniOran { get; set; }
    public bool THesaplandi { get; set; }
    public bool GrupSinirladi { get; set; }

    public double KolonTekilKpa { get; set; }

    public double OncekiT { get; set; }
    public double FinalT { get; set; }
    public string OncekiTNotu { get; set; } = string.Empty;
    public string FinalTNotu { get; set; } = string.Empty;
    public double GamaRv { get; set; } = 1;
    public double OncekiKsKnM3 { get; set; }
    public double FinalKsKnM3 { get; set; }
    public bool OturmaSinirAsildi { get; set; }
    public bool Hesaplandi { get; set; } = false;
    /// <summary>
    /// The list is created once and has no setter, so notes can only be appended to this instance,
    /// never swapped for another list.
    /// </summary>
    public System.Collections.Generic.List<string> Notlar { get; } = new();

    /// <summary>
    /// Divides by 9.807 kN per tonne, so 98.07 kN gives 10 t. Negative or zero input passes
    /// straight through with no check.
    /// </summary>
    public static double Ton(double kn) => kn / 9.807;
}
