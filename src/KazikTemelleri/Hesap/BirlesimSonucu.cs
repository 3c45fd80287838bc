/*
 * Holds the results of a column-raft-pile joint check: punching values, pile head anchorage values
 * and a list of notes.
 */
using QuadeLin.Ortak;
using KazikTemelleri.Proje;

namespace KazikTemelleri.Hesap;

/// <summary>
/// Birlesim (kolon-radye-kazik) kontrolleri: zimbalama, kazik basi ankraji
/// </summary>
public sealed class BirlesimSonucu
{
    public bool Hesaplandi { get; set; }
    public double FaydaliYukseklikM { get; set; }
    public double KritikCevreM { get; set; }
    public double ZimbalamaDayanimiKn { get; set; }
    public double ZimbalamaOrani { get; set; }
    /// <summary>
    /// Derived, not stored: a ratio of exactly 1.0 passes, while 1.02 fails.
    /// </summary>
    public bool ZimbalamaSagliyor => ZimbalamaOrani <= 1.0;
    public double AnkrajBoyuM { get; set; }
    public double GerekenKalinlikM { get; set; }
    public bool AnkrajSagliyor { get; set; }
    public double DuzAnkrajBoyuM { get; set; }
    /// <summary>
    /// Defaults to 1.0 rather than 0 when never set.
    /// </summary>
    public double AnkrajCarpani { get; set; } = 1.0;
    public AnkrajCozumu AnkrajTipi { get; set; }
    public List<string> Notlar { get; } = [];
}
