namespace KazikTemelleri.Plan;

/// <summary>Üst yapı plan elemanının tipi.</summary>
public enum UstYapiPlanTipi
{
    Kolon,
    Perde
}
