/*
 * Holds a result made of a presence flag, three numeric values and a list of notes that callers
 * fill in.
 */
using System.Collections.Generic;

namespace KazikTemelleri.Hesap;

public sealed class SuruklemeSonucu
{
    public bool Var { get; set; }
    public double QnKn { get; set; }
    public double TarafsizDerinlikM { get; set; }
    public double MaksNKn { get; set; }

    public List<string> Notlar { get; } = new();
}
