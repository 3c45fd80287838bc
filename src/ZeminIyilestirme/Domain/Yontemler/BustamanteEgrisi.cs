namespace ZeminIyilestirme.Domain.Yontemler;

/// <summary>Bustamante yöntemi eğri seçimi (zemin türü ve IRS/IGU enjeksiyonu).</summary>
public enum BustamanteEgrisi
{
    /// <summary>
    /// Values follow declaration order from KumCakilIrs; reordering changes every numeric value.
    /// </summary>
    KumCakilIrs,
    KumCakilIgu,
    KilSiltIrs,
    KilSiltIgu,
    MarnIrs,
    MarnIgu,
    KayaIrs,
    KayaIgu
}
