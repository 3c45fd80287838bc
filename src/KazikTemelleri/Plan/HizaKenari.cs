namespace KazikTemelleri.Plan;

/// <summary>Seçili kazıkların hizalanacağı kenar ya da eksen.</summary>
public enum HizaKenari
{
    Sol,
    Sag,
    Alt,
    Ust,
    MerkezX,
    MerkezY
}
