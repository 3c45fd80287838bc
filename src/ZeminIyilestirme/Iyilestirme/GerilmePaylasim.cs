namespace ZeminIyilestirme.Iyilestirme;

/// <summary>
/// Column–soil stress sharing under the foundation load: soil and column stresses, the stress
/// concentration ratio n (after any cap by the column capacity), the elastic modulus ratio, and
/// the settlement reduction factor of the treated zone.
/// </summary>
public sealed record GerilmePaylasim(double QKpa, double ZeminKpa, double KolonKpa, double N, double NElastik,
    bool Kirpildi, double OturmaAzaltimi, string Not)
{
    /// <summary>Column stress before the capacity cap.</summary>
    public double ElastikKolonKpa { get; init; }

    /// <summary>Allowable column stress from the column capacity; 0 when unknown.</summary>
    public double IzinKpa { get; init; }

    /// <summary>The elastic column share exceeds the allowable column stress.</summary>
    public bool KolonPayiKapasiteyiAsiyor => IzinKpa > 1e-9 && ElastikKolonKpa > IzinKpa + 1e-9;
}
