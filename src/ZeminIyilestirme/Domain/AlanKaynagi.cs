namespace ZeminIyilestirme.Domain;

/// <summary>Islah alanı nasıl tarif edildi?</summary>
public enum AlanKaynagi
{
    /// <summary>Çizimden seçildi.</summary>
    Cizimden,

    /// <summary>Koordinatlar elle girildi.</summary>
    ElleKoordinat,

    /// <summary>Dikdörtgen alan.</summary>
    Dikdortgen,

    /// <summary>Daire: merkez + r.</summary>
    Daire,

    /// <summary>Elle çizilmiş poligon.</summary>
    ElleCizim
}
