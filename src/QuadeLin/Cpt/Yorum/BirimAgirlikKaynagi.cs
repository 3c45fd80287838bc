namespace QuadeLin.Cpt.Yorum;

/// <summary>
/// Birim ağırlık (γ) için kaynak seçenekleri.
/// </summary>
public enum BirimAgirlikKaynagi
{
    /// <summary> CPT korelasyonundan hesaplanır. </summary>
    CptKorelasyonu,

    /// <summary> Tabakalar sekmesindeki değerleri kullanır. </summary>
    Tabakalar
}
