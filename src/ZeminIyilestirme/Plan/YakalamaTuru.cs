namespace ZeminIyilestirme.Plan;

/// <summary>
/// Yok is zero, so an unset snap type means no snapping.
/// </summary>
public enum YakalamaTuru
{
    /// <summary>Yakalama yok.</summary>
    Yok = 0,
    /// <summary>Izgara noktası.</summary>
    Izgara = 1,
    /// <summary>Çizgi/polyline uç noktası.</summary>
    CizgiUcu = 2,
    /// <summary>Kolon ekseni.</summary>
    KolonEkseni = 3,
    /// <summary>Alan köşesi.</summary>
    AlanKosesi = 4
}
