namespace Iksa.Core.Services;

public static partial class IzlemeDuzeni
{
    /// <summary>
    /// Bir inklinometre (yatay deplasman, §12.6.1). <c>XM</c> cephe başından uzaklık; <c>DerinlikM</c>
    /// ölçü derinliği; <c>Not</c> açıklama.
    /// </summary>
    public readonly record struct Inklinometre(int No, double XM, double DerinlikM, string Not);

    /// <summary>Yüzey noktası (§12.6.2): <c>XM</c> cephe boyunca konum; <c>GeriM</c> kazı kenarından geriye uzaklık (AGB genişliği × oran).</summary>
    public readonly record struct YuzeyNoktasi(int No, double XM, double GeriM, string Not);

    /// <summary>
    /// Gözlem bölgesi: <c>X1M</c>–<c>X2M</c> aralığı, <c>MerkezXM</c> inklinometre konumu,
    /// <c>Aletler</c> bölgedeki ölçüm aletleri.
    /// </summary>
    public readonly record struct GozlemBolgesi(int No, double X1M, double X2M, double MerkezXM, string Aletler);
}
