namespace ZeminIyilestirme.Domain.Yontemler;

/// <summary>Jet grout sistemi.</summary>
public enum JetSistemi
{
    /// <summary>
    /// Implicit numbering makes Jet1 the default; Jet2 and Jet3 follow.
    /// </summary>
    Jet1,
    Jet2,
    Jet3
}
