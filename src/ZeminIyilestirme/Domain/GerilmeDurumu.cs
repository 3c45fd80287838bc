namespace ZeminIyilestirme.Domain;

/// <summary>Analiz sonuçlarındaki gerilme kabulü.</summary>
public enum GerilmeDurumu
{
    /// <summary>
    /// Implicit values start at zero, so default is Drenajli; keep order.
    /// </summary>
    Drenajli,
    Drenajsiz
}
