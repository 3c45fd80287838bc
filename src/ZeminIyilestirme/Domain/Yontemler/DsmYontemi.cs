namespace ZeminIyilestirme.Domain.Yontemler;

/// <summary>Islak (slurry) veya Kuru (dry) DSM karıştırma yöntemi.</summary>
public enum DsmYontemi
{
    /// <summary>
    /// Islak is zero, so it is the default when unset.
    /// </summary>
    Islak,
    Kuru
}
