using System.Collections.Generic;
using KazikTemelleri.Domain;
using QuadeLin.Ortak;

namespace KazikTemelleri.Hesap;

/// <summary>
/// Zemin korelasyon önerisi: bir tabaka için Cu, φ' ve Es tahmini.
/// </summary>
public sealed class KorelasyonOnerisi
{
    public bool Var { get; set; }
    public string TabakaAdi { get; set; } = R.A;
    public double CuKpa { get; set; }
    public double PhiDerece { get; set; }
    public double EsKpa { get; set; }
    public string Kaynak { get; set; } = R.A;
    /// <summary>
    /// The list reference is fixed; callers append notes rather than replacing the list.
    /// </summary>
    public List<string> Notlar { get; } = new();
}
