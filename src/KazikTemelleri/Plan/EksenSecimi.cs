namespace KazikTemelleri.Plan;

/// <summary>Eşit aralıklama / aynalama ekseni.</summary>
public enum EksenSecimi
{
    X,
    Y
}
