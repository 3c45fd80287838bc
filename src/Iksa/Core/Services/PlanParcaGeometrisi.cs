using Iksa.Core.Localization;
namespace Iksa.Core.Services;

using Iksa.Core.Domain;

/// <summary>
/// Tip 5 (Plan Parçası Kazık/Jet) parçasındaki TEK bir kazık/jet lokasyonu.
/// </summary>
/// <param name="X">Global eksen X (m).</param>
/// <param name="Y">Global eksen Y (m).</param>
/// <param name="No">Görünür numara.</param>
/// <param name="GenislikM">Lokasyonun temsil ettiği cephe-yönlü genişlik (m).</param>
public readonly record struct PlanKazigi(double X, double Y, int No, double GenislikM = 0.0);

/// <summary>
/// Plan parçasının geometrik özeti: cephe orta ekseni, kazık/jet lokasyonları, aralık düzeni
/// ve temsil kesiti (<see cref="Cephe"/>).
/// </summary>
public sealed class PlanParcaGeometrisi
{
    /// <summary>Özetlenen plan parçası.</summary>
    public required PlanParcasi Parca { get; init; }

    /// <summary>Parçanın temsil (tasarım) kesiti.</summary>
    public required ShoringSection Cephe { get; init; }

    /// <summary>Eksen boyunca yerleştirilmiş kazık/jet lokasyonları.</summary>
    public List<PlanKazigi> Kaziklar { get; } = [];

    /// <summary>Cephe orta ekseni BAŞLANGIÇ X (m).</summary>
    public double EksenX1 { get; init; }

    /// <summary>Cephe orta ekseni BAŞLANGIÇ Y (m).</summary>
    public double EksenY1 { get; init; }

    /// <summary>Cephe orta ekseni BİTİŞ X (m).</summary>
    public double EksenX2 { get; init; }

    /// <summary>Cephe orta ekseni BİTİŞ Y (m).</summary>
    public double EksenY2 { get; init; }

    /// <summary>Temsil kesitin perde kalınlığı (m) — kazık çapı / jet grout kalınlığı.</summary>
    public double KalinlikM { get; init; }

    /// <summary>Temsil kesitin eleman boyu (m).</summary>
    public double ElemanBoyuM { get; init; }

    /// <summary>Eksen üzerindeki kazık/jet aralığı (m).</summary>
    public double AralikM { get; init; }

    /// <summary>Temsil kesitin perde tipi.</summary>
    public WallType Tip => Cephe.WallType;

    /// <summary>Silinen toplam kazık sayısı.</summary>
    public int SilinenKazik { get; set; }

    /// <summary>İlk kazığın görünür numarası.</summary>
    public int IlkKazikNo { get; set; } = 1;

    /// <summary>Parça etiketi — kazıklı perdede kalınlık, diğer tiplerde eleman boyu ile.</summary>
    public string Etiket => Tip == WallType.BoredPileWall
        ? Dil.C(Strings.PlanParcaGeometrisi_PlanparcasifltorPcmDakaziketiketsitemplate, Kaziklar.Count, KalinlikM * 100.0, AralikM)
        : Dil.C(Strings.PlanParcaGeometrisi_PlanparcasifltorPcmHmDakjetetiketsitemplate, Kaziklar.Count, ElemanBoyuM * 100.0, AralikM);
}
