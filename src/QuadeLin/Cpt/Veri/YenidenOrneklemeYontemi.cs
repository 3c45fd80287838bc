namespace QuadeLin.Cpt.Veri;

/// <summary>
/// Düzey ölçümlerinin yeniden örnekleme (resample) yöntemlerini belirtir.
/// Veri noktaları, mevcut aralığa denk gelmediğinde bu yöntemlerle yeniden örneklenir.
/// </summary>
public enum YenidenOrneklemeYontemi
{
    /// <summary>
    /// Belirtilen noktadaki en yakın veri noktasının değerini döndürür.
    /// </summary>
    NoktaAraDegeri,

    /// <summary>
    /// Belirtilen aralığın ortalama değerini döndürür.
    /// </summary>
    AralikOrtalamasi,

    /// <summary>
    /// Belirtilen aralıktaki minimum değeri döndürür.
    /// </summary>
    AralikEnKucuk,
}
