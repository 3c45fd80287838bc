using QuadeLin.Cpt.Yorum;

namespace QuadeLin.Cpt.Kopru;

/// <summary>
/// Çekimden dönen değerlerin taşıyıcı modeli.
/// </summary>
public sealed class CptDisVeri
{
    /// <summary>
    /// Used only in the import summary line, and left out there when blank.
    /// </summary>
    public string Kaynak { get; set; } = string.Empty;
    public string ProjeAdi { get; set; } = string.Empty;

    /// <summary>
    /// Künye alanları — dolu gelirse projenin künyesine yazılır.
    /// </summary>
    public string IlIlce { get; set; } = string.Empty;
    public string AdaParsel { get; set; } = string.Empty;
    public string Isveren { get; set; } = string.Empty;
    public string Muellif { get; set; } = string.Empty;

    public List<ZeminTabakasi> Tabakalar { get; set; } = new();
    public string SondajAdi { get; set; } = string.Empty;
    public double? SondajAgziKotu { get; set; }
    /// <summary>
    /// Null or negative values are skipped, while zero is applied.
    /// </summary>
    public double? YassDerinligi { get; set; }
    /// <summary>
    /// Zemin yüzeyinde PGA (g). Yoksa <see cref="Sds"/> varsa <c>Sds/2.5</c> ile türetilir.
    /// </summary>
    public double? PgaG { get; set; }
    public double? Mw { get; set; }
    /// <summary>
    /// Read only when PgaG is null or non-positive.
    /// </summary>
    public double? Sds { get; set; }
    /// <summary>
    /// TemelB, TemelDf and TabanBasinciKPa must all be valid for a foundation to be applied. TemelL
    /// is optional and falls back to TemelB.
    /// </summary>
    public double? TemelB { get; set; }
    public double? TemelL { get; set; }
    public double? TemelDf { get; set; }
    public double? TabanBasinciKPa { get; set; }
    /// <summary>
    /// İzin verilen oturma (mm); varsa temel tanımına yazılır.
    /// </summary>
    public double? IzinVerilenOturmaMm { get; set; }
    public List<string> KabukNotlari { get; set; } = new();
}
