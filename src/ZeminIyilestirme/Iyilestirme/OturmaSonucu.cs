namespace ZeminIyilestirme.Iyilestirme;

/// <summary>One layer piece of the settlement calculation below the foundation.</summary>
public sealed class OturmaTabakasi
{
    public string Ad { get; set; } = string.Empty;
    public double UstKotM { get; set; }
    public double AltKotM { get; set; }
    public double EsKpa { get; set; }
    /// <summary>The piece lies inside the treated (column) zone.</summary>
    public bool BolgedeMi { get; set; }
    public double DeltaSigmaKpa { get; set; }
    public double KalinlikM => Math.Max(0d, UstKotM - AltKotM);
    /// <summary>Raw elastic settlement Δσ·H/Es (m); 0 with no modulus.</summary>
    public double HamOturmaM => EsKpa > 1e-9 ? DeltaSigmaKpa * KalinlikM / EsKpa : 0d;
    /// <summary>Share of the measured untreated total settlement (cm).</summary>
    public double OncekiCm { get; set; }
    /// <summary>Settlement after treatment (cm).</summary>
    public double SonrakiCm { get; set; }
}

/// <summary>Settlement of the treated zone: per-layer split of the untreated total and the reduced values.</summary>
public sealed class OturmaSonucu
{
    public bool Hesaplandi { get; set; }
    public double QKpa { get; set; }
    public YayilimYontemi Yayilim { get; set; }
    public double EnM { get; set; }
    public double BoyM { get; set; }
    public double EtkiDerinligiM { get; set; }
    public string EtkiDerinligiNotu { get; set; } = string.Empty;
    public List<OturmaTabakasi> Tabakalar { get; } = new();
    public GerilmePaylasim? Paylasim { get; set; }
    public double OncekiToplamCm { get; set; }
    public double OncekiBolgeCm => Tabakalar.Where(t => t.BolgedeMi).Sum(t => t.OncekiCm);
    public double OncekiAltCm => Tabakalar.Where(t => !t.BolgedeMi).Sum(t => t.OncekiCm);
    public double SonrakiBolgeCm => Tabakalar.Where(t => t.BolgedeMi).Sum(t => t.SonrakiCm);
    public double SonrakiAltCm => Tabakalar.Where(t => !t.BolgedeMi).Sum(t => t.SonrakiCm);
    public double SonrakiToplamCm => Tabakalar.Sum(t => t.SonrakiCm);
    public double AniOran { get; set; } = 1d;
    public bool AniOranHesaplandi { get; set; }
    public double EsdegerModulKpa { get; set; }
    public double EsdegerAyakCm { get; set; }
    public double KolonYayiKnM { get; set; }
    public double ZeminYatagiKnM3 { get; set; }
    public double OrtalamaKsKnM3 { get; set; }
    public List<string> Notlar { get; } = new();
}
