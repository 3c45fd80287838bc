namespace QuadeLin.Cpt.Kopru;

/// <summary>
/// CPT çıktısındaki tek bir okuma satırının taşıyıcı modeli.
/// </summary>
public sealed class CptCiktiOkuma { public double Z { get; set; } public double? QcMPa { get; set; } public double? FsKPa { get; set; } public double? U2KPa { get; set; } public double? QtKPa { get; set; } public double? Ic { get; set; } public int Sbt { get; set; } public double GammaKNm3 { get; set; } }

/// <summary>
/// CPT çıktısındaki bir sondajın taşıyıcı modeli.
/// </summary>
public sealed class CptCiktiSondaj { public string Ad { get; set; } = string.Empty; public double? Easting { get; set; } public double? Northing { get; set; } public double? ZeminKotu { get; set; } public double? YassDerinligi { get; set; } public List<CptCiktiOkuma> Okumalar { get; set; } = new(); }
