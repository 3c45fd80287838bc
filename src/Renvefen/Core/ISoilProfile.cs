namespace Renvefen.Core;

/// <summary>
/// Kesitin fiziksel zemin profili: malzemeler, noktadaki malzeme, düşey sütun bantları,
/// malzeme arayüzleri, geçilemez bloklar ve taşınan yapılar. Katmanlı model için
/// <see cref="StackedLayerProfile"/>, çizilen bölgeler için <see cref="RegionProfile"/> uygular.
/// </summary>
public interface ISoilProfile
{
    /// <summary>Malzeme listesi; <see cref="MaterialAt"/> ve <see cref="ColumnBand.MaterialIndex"/> bu listeye indekslenir.</summary>
    IReadOnlyList<SoilLayer> Materials { get; }

    /// <summary>Kayma yüzeyinin geçemediği rijit bloklar.</summary>
    IReadOnlyList<Region> ImpenetrableBlocks { get; }

    /// <summary>Zemine yük aktaran yapı bölgeleri.</summary>
    IReadOnlyList<Region> SupportedStructures { get; }

    /// <summary>Geçilemez tabakanın üst sınırı; yoksa null.</summary>
    Polyline? ImpenetrableBoundary { get; }

    /// <summary><paramref name="x"/> düşeyinde malzeme değişen kotlar.</summary>
    IReadOnlyList<double> MaterialInterfaceLevelsAt(double x);

    /// <summary>Malzeme arayüzleri (zayıf tabaka araması için).</summary>
    IReadOnlyList<Polyline> MaterialInterfaces();

    /// <summary>
    /// <paramref name="x"/> düşeyinde [<paramref name="yBase"/>, <paramref name="yTop"/>] aralığındaki
    /// malzeme bantlarını yukarıdan aşağıya <paramref name="into"/> listesine yazar (liste önce boşaltılır).
    /// </summary>
    void ColumnBands(double x, double yBase, double yTop, List<ColumnBand> into);

    /// <summary>Noktadaki malzemenin indeksi; zemin dışında -1.</summary>
    int MaterialAt(double x, double y);

    /// <summary>Profilin sınır parçaları.</summary>
    IEnumerable<(Pt A, Pt B)> BoundarySegments();

    /// <summary>Profil analiz için kullanılabilir mi; değilse nedeni.</summary>
    bool Validate(out string reason);
}
