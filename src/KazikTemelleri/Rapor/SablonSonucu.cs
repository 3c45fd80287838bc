using System.Collections.Generic;
using System.IO.Compression;

namespace KazikTemelleri.Rapor;

/// <summary>Şablon doldurma sonucu: sayaçlar, eksik kalan tokenlar ve notlar.</summary>
public sealed class SablonSonucu
{
    public int DoldurulanAdet { get; set; }
    public int KlonlananSatir { get; set; }
    public int DegisenResim { get; set; }
    /// <summary>
    /// Get-only lists start empty and are filled in place; the list references never change.
    /// </summary>
    public List<string> EksikTokenlar { get; } = [];
    public List<string> Notlar { get; } = [];
}
