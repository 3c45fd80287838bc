namespace ZeminIyilestirme.Domain;

/// <summary>Karelaj ızgarasının doğrultusu.</summary>
public enum KarelajDogrultusu
{
    /// <summary>Grid çizgileri X eksenine paralel.</summary>
    XYeParalel,

    /// <summary>Grid çizgileri alan kenarına paralel.</summary>
    KenaraParalel
}
