namespace QuadeLin.Cpt.Veri;

/// <summary>
/// CPT okuması.
/// Null = bu sensörün bu satırdaki ölçümü yok; 0 = sıfır ölçüm. Asla karıştırılmaz.
/// </summary>
public sealed class CptOkuma
{
    /// <summary>Zemin yüzeyinden mutlak düşey derinlik (m).</summary>
    public double Z { get; set; }

    /// <summary>Koni ucu direnci (MPa).</summary>
    public double? QcMPa { get; set; }

    /// <summary>Sürtünme direnci (kPa).</summary>
    public double? FsKPa { get; set; }

    /// <summary>Piyezokoni basıncı (kPa); yalnız CPTu.</summary>
    public double? U2KPa { get; set; }

    /// <summary>Sondaj eğimi (derece).</summary>
    public double? EgimDeg { get; set; }

    /// <summary>Koni ucu direnci geçerli değer taşıyor mu? (>0)</summary>
    public bool QcVar => QcMPa is > 0;

    /// <summary>Çevre direnci geçerli değer taşıyor mu? (≥0)</summary>
    public bool FsVar => FsKPa is >= 0;

    /// <summary>Piyezokoni basıncı ölçülmüş mü? (null değil; 0 da ölçümdür)</summary>
    public bool U2Var => U2KPa.HasValue;

    /// <summary>Sıfırdan farklı boşluk suyu basıncı okunmuş mu?</summary>
    public bool UVar => U2KPa is double u && u != 0;
}
