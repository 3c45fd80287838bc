namespace ZeminIyilestirme.Domain;

/// <summary>Kolonun karelaj hücresi içindeki konumu.</summary>
public enum KolonDayanagi
{
    /// <summary>
    /// Izgara is zero and the default; inserting members renumbers later ones.
    /// </summary>
    Izgara,
    SolAlt,
    SolUst,
    SagAlt,
    SagUst,
    Merkez
}
