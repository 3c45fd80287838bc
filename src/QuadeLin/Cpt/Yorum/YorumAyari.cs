/*
 * Holds the settings that Hesapla reads. Non-positive pressure and weight values fall back to
 * built-in defaults, and a non-null YassDerinligi overrides the sounding's value.
 */
using System.Collections.Generic;

namespace QuadeLin.Cpt.Yorum;

/// <summary>CPT yorum hesabı ayarları.</summary>
public sealed class YorumAyari
{
    public double PaKPa { get; set; } = 100.0;

    public double GammaSuKNm3 { get; set; } = 10.0;

    public double VarsayilanGammaKNm3 { get; set; } = 18.0;

    public BirimAgirlikKaynagi GammaKaynagi { get; set; }

    public IcYontemi IcYontemi { get; set; }

    public double? YassDerinligi { get; set; }

    public List<ZeminTabakasi> Tabakalar { get; set; } = new();
}
