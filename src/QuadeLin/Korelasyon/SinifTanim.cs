using QuadeLin.Cizim;

namespace QuadeLin.Korelasyon;

/// <summary>
/// Eşik tabanlı sınıflandırma: bir girdinin değerini sınırlarla karşılaştırıp
/// sınıf etiketine eşler.
/// </summary>
public sealed class SinifTanim
{
    /// <summary>Kısa kimlik.</summary>
    public string Id { get; init; } = "";

    /// <summary>Sınıflanan girdinin adı.</summary>
    public string Girdi { get; init; } = "";

    /// <summary>Küçük→büyük sınırlar; <c>n</c> eşik → <c>n+1</c> sınıf.</summary>
    public double[] Esikler { get; init; } = [];

    /// <summary>Etiket (TR), <c>n+1</c> adet.</summary>
    public string[] EtiketTr { get; init; } = [];

    /// <summary>Etiket (EN).</summary>
    public string[] EtiketEn { get; init; } = [];

    /// <summary>Sınıf başına ek bilgi (TR).</summary>
    public string[] EkTr { get; init; } = [];

    /// <summary>Sınıf başına ek bilgi (EN).</summary>
    public string[] EkEn { get; init; } = [];

    /// <summary>Ek bilginin adı (TR).</summary>
    public string EkAdTr { get; init; } = "";

    /// <summary>Ek bilginin adı (EN).</summary>
    public string EkAdEn { get; init; } = "";

    /// <summary>İlgili zemin tipleri.</summary>
    public IReadOnlyList<ZeminTipi> Zeminler { get; init; } = [];

    /// <summary>Kaynak (TR).</summary>
    public string KaynakTr { get; init; } = "";

    /// <summary>Kaynak (EN).</summary>
    public string KaynakEn { get; init; } = "";

    /// <summary>Koşul (TR).</summary>
    public string KosulTr { get; init; } = "";

    /// <summary>Koşul (EN).</summary>
    public string KosulEn { get; init; } = "";

    /// <summary>Rozet.</summary>
    public Rozet Rozet { get; init; }

    /// <summary>Şüpheli.</summary>
    public bool Supheli { get; init; }

    /// <summary>
    /// Sınıf indeksi. <c>x</c> bir eşiği aşmıyorsa (<c>x ≤ eşik</c>) o eşiğin
    /// sınıfına düşer; tüm eşiklerin üstündeyse son sınıfa.
    /// </summary>
    public int Indeks(double x)
    {
        // Counts the thresholds that x is strictly above, so a value equal to a threshold stays in
        // the lower class. With thresholds [10, 30]: 10 → 0, 10.5 → 1, 31 → 2. With no thresholds
        // the result is always 0, and NaN also gives 0 because every comparison with it is false.
        var i = 0;
        while (i < Esikler.Length && x > Esikler[i]) i++;
        return i;
    }
}
