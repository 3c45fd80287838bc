namespace ZeminIyilestirme.Domain;

/// <summary>
/// Temelin düşey geometrisi (kesit): kotlar, gömülme derinliği, temel kalınlığı,
/// bodrum, dolgu, geotekstil/geogrid ve ampatman ölçüleri.
/// </summary>
public sealed class TemelGeometrisi
{
    public double AraziKotuM { get; set; }
    /// <summary>
    /// With AraziKotuM 0, this default matches the default embedment depth of 3.0.
    /// </summary>
    public double TemelAltKotuM { get; set; } = -3.0;

    /// <summary>0 ya da negatif girilirse AraziKotu − TemelAltKotu olarak türetilir.</summary>
    public double GomulmeDerinligiM { get; set; } = 3.0;

    public double TemelKalinligiM { get; set; } = 0.80;

    public bool BodrumVar { get; set; }
    public bool DolguVar { get; set; }
    public double DolguKalinligiM { get; set; } = 0.50;
    public DolguYerlesimi DolguYerlesim { get; set; }

    public bool GeotekstilVar { get; set; }

    /// <summary>Geotekstil çekme dayanımı (kN/m).</summary>
    public double GeotekstilCekmeKnM { get; set; } = 20;

    public bool GeogridVar { get; set; }
    public int GeogridKatAdedi { get; set; } = 2;
    public double GeogridCekmeKnM { get; set; } = 40;

    public double BodrumKatYuksekligiM { get; set; } = 3.0;
    public int BodrumKatAdedi { get; set; } = 1;

    /// <summary>Sol/sağ ampatman genişliği (m).</summary>
    public double AmpatmanSolM { get; set; }
    public double AmpatmanSagM { get; set; }

    /// <summary>Ampatman uzun/kısa kenar ölçüsü (m).</summary>
    public double AmpatmanUzunKenarM { get; set; }
    public double AmpatmanKisaKenarM { get; set; }

    /// <summary>
    /// With the defaults, -3.0 + 0.80 gives a top level of -2.20.
    /// </summary>
    public double TemelUstKotuM => TemelAltKotuM + TemelKalinligiM;

    /// <summary>Gömülme derinliği: girilmediyse AraziKotu − TemelAltKotu.</summary>
    public double EtkinGomulmeDerinligiM =>
        GomulmeDerinligiM > 1e-9 ? GomulmeDerinligiM : Math.Max(0d, AraziKotuM - TemelAltKotuM);

    /// <summary>
    /// Uses the same 1e-9 threshold as EtkinGomulmeDerinligiM; the two must stay in step.
    /// </summary>
    public bool GomulmeElleGirildi => GomulmeDerinligiM > 1e-9;

    /// <summary>
    /// A shallow copy is independent because every member is a value type.
    /// </summary>
    public TemelGeometrisi Kopyala() => (TemelGeometrisi)MemberwiseClone();
}
