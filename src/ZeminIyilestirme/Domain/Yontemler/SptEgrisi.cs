namespace ZeminIyilestirme.Domain.Yontemler;

/// <summary>Bustamante SPT eğrisinin zemin sınıfı.</summary>
public enum SptEgrisi
{
    /// <summary>
    /// Kumlu is the zero member and therefore the default value.
    /// </summary>
    Kumlu,
    Siltli,
    Killi,
    Cakilli
}
