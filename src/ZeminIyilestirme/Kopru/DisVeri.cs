namespace ZeminIyilestirme.Kopru;

/// <summary>
/// Data handed to the module by the host program (borehole, SPT, earlier analysis results,
/// building and foundation geometry, title block). Units: kPa, kN/m³, m, cm; depths positive
/// downward. <see cref="DisVeriUygula"/> applies it to the project model.
/// </summary>
public sealed class DisVeri
{
    public string Kaynak { get; set; } = string.Empty;

    public List<DisTabaka> Tabakalar { get; set; } = new();
    public List<DisSpt> SptKayitlari { get; set; } = new();

    public bool SuVar { get; set; }
    public double SuDerinligiM { get; set; }

    // Earlier (untreated) state
    public double OncekiAniOturmaCm { get; set; }
    public double OncekiKonsolidasyonOturmaCm { get; set; }
    public double OncekiTasimaGucuKpa { get; set; }
    public double OncekiYataklanmaKnM3 { get; set; }

    // Design parameters; zero means not given
    public double TasimaGamaRv { get; set; }
    public double Sds { get; set; }
    public double Mw { get; set; }

    // Building and foundation
    public double YapiYukuKpa { get; set; }
    public double TemelDerinligiM { get; set; }
    public double TemelKalinligiM { get; set; }
    public int BodrumKatAdedi { get; set; }
    public double TemelEnM { get; set; }
    public double TemelBoyM { get; set; }
    public List<DisNokta> TemelPoligonu { get; set; } = new();

    /// <summary>Equivalent soil modulus for settlement (kPa); zero means not given.</summary>
    public double OturmaEsKpa { get; set; }

    public string KapakFotoYolu { get; set; } = string.Empty;
    public DisKunye Kunye { get; set; } = new();

    /// <summary>CPT data of the host as JSON; null keeps the stored one.</summary>
    public string? CptJson { get; set; }

    /// <summary>Warnings raised while the host built this data.</summary>
    public List<string> Uyarilar { get; set; } = new();
}

/// <summary>One soil layer of the host's borehole.</summary>
public sealed class DisTabaka
{
    public string Ad { get; set; } = string.Empty;
    public string ZeminKodu { get; set; } = string.Empty;
    public double UstDerinlikM { get; set; }
    public double AltDerinlikM { get; set; }
    public double GamaDogalKnM3 { get; set; }
    public double GamaDoygunKnM3 { get; set; }
    public double SurtunmeAcisiDerece { get; set; }
    public double KohezyonKpa { get; set; }
    public double CuKpa { get; set; }
    public double EKpa { get; set; }
    public double Poisson { get; set; }
    public double InceDaneYuzde { get; set; }
    public double CvM2Yil { get; set; }
    /// <summary>Screening code ("S", "PI", "S PI" or empty); null = not given.</summary>
    public string? SivilasmazKodu { get; set; }
    public double TemsiliN60 { get; set; }
}

/// <summary>One SPT record of the host's borehole.</summary>
public sealed class DisSpt
{
    public double DerinlikM { get; set; }
    public double N60 { get; set; }
    public double N1_60F { get; set; }
    public double TrKpa { get; set; }
    public double TDepremKpa { get; set; }
    public string? SivilasmazKodu { get; set; }
}

/// <summary>A plan point (m).</summary>
public sealed class DisNokta
{
    public double X { get; set; }
    public double Y { get; set; }
}

/// <summary>Title block of the host project.</summary>
public sealed class DisKunye
{
    public string Il { get; set; } = string.Empty;
    public string Ilce { get; set; } = string.Empty;
    public string Mahalle { get; set; } = string.Empty;
    public string Pafta { get; set; } = string.Empty;
    public string Ada { get; set; } = string.Empty;
    public string Parsel { get; set; } = string.Empty;
    public string Enlem { get; set; } = string.Empty;
    public string Boylam { get; set; } = string.Empty;
    public string AraziEgimi { get; set; } = string.Empty;
    public string Imar { get; set; } = string.Empty;
    public string ProjeAdi { get; set; } = string.Empty;
    public string MalSahibi { get; set; } = string.Empty;
    public string GeoMuhendis { get; set; } = string.Empty;
    public string Firma { get; set; } = string.Empty;
    public string TemelTipi { get; set; } = string.Empty;
    public int KatAdedi { get; set; }
}
